/*
 * Static numeric helpers: rounding to a number of decimal places, distance and angle between
 * System.Drawing points, degree/radian conversion, folding an angle into 0 to 360, ppm/percent
 * conversion, and rotation matrices that use exact entries at right angles. Clamp overloads cover
 * each built-in numeric type. No method keeps state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Class for custom math functions. Put your new functions here.
    /// </summary>
    public static class CyMath
    {
        /// <summary>The decimal places that values shown to the user are rounded to.</summary>
        public const int ROUNDING_PRECISION = 3;

        /// <summary>
        /// Math.Floor with control over decimal places
        /// </summary>
        public static double Floor(double d, int decimals)
        {
            // Example: Floor(2.3456, 2) gives mult 100, then floor(234.56) = 234, then 2.34. For a
            // negative value it moves away from zero: -2.341 becomes -2.35.
            double mult = Math.Pow(10, decimals);
            return Math.Floor(d * mult) / mult;
        }

        /// <summary>
        /// Math.Ceiling with control over decimal places
        /// </summary>
        public static double Ceiling(double d, int deciamls)
        {
            // Example: Ceiling(2.341, 2) gives ceil(234.1) = 235, then 2.35.
            double mult = Math.Pow(10, deciamls);
            return Math.Ceiling(d * mult) / mult;
        }

        public static double Distance(PointF pt1, PointF pt2)
        {
            float xdist = pt2.X - pt1.X;
            float ydist = pt2.Y - pt1.Y;

            return Math.Sqrt((xdist * xdist) + (ydist * ydist));
        }

        public static double RadiansToDegrees(double radians)
        {
            return radians * (180.0 / Math.PI);
        }

        public static double DegreesToRadians(double degrees)
        {
            return degrees * (Math.PI / 180.0);
        }

        public static double GetPointAngleRadians(PointF point, PointF center)
        {
            double delta_x = point.X - center.X;
            double delta_y = point.Y - center.Y;

            // Atan2 returns a value from -π to π, measured from the positive X axis; for example,
            // a point 1 unit above center in Y gives π/2.
            double radians = Math.Atan2(delta_y, delta_x);
            return radians;
        }

        public static double GetPointAngleDegrees(PointF point, PointF center)
        {
            return RadiansToDegrees(GetPointAngleRadians(point, center));
        }

        public static float ConvertAngle(float angle)
        {
            // Folds the angle into [0, 360) while keeping its fraction. Example: -30.5 gives floor
            // -31, fraction 0.5, and remainder -31, which becomes 329, so the result is 329.5.
            // Likewise, 725.25 gives 5.25.
            int floorAngle = (int)Math.Floor(angle);
            float fraction = angle - floorAngle;
            int rem;
            int div = Math.DivRem(floorAngle, 360, out rem);
            if (rem < 0)
                rem += 360;

            return rem + fraction;
        }

        public static double ConvertPPMToPercent(double ppm)
        {
            // 1 percent is 10000 ppm, so 250 ppm becomes 0.025.
            return ppm / 10000.0;
        }

        public static double ConvertPercentToPPM(double percent)
        {
            return percent * 10000.0;
        }

        public static Matrix GetMatrixRotateAt(float degrees, PointF pt)
        {
            Matrix result = null;
            // The C# remainder keeps the sign, so -450 becomes -90, which the branches below treat
            // the same as 270.
            degrees %= 360;
            if (degrees == 0.0f)
            {
                // Right angles use exact 0/±1 entries, which avoids the small sine/cosine errors
                // that RotateAt would add.
                result = new Matrix(1, 0, 0, 1, pt.X, pt.Y);
            }
			else if (degrees == 90.0f || degrees == -270.0f)
			{
				// 90 degrees, rotate clockwise
				result = new Matrix(0, 1, -1, 0, pt.X, pt.Y);
			}
			else if (degrees == 180.0f || degrees == -180.0f)
			{
				// 180 degrees
				result = new Matrix(-1, 0, 0, -1, pt.X, pt.Y);
			}
			else if (degrees == 270.0f || degrees == -90.0f)
			{
				// 270 degrees, rotate counter-clockwise
				result = new Matrix(0, -1, 1, 0, pt.X, pt.Y);
			}
            if (result != null)
            {
                // Translate prepends by default, so the result is translate(-pt), then rotate,
                // then translate(pt): a rotation about pt, matching RotateAt below.
                result.Translate(-pt.X, -pt.Y);
            }
            else
            {
                result = new Matrix();
                result.RotateAt(degrees, pt);
            }

            return result;
        }

		/// <summary>
		/// If min is greater than max, the result is max, because Max(min, value) is at least min
		/// and Min then returns max.
		/// </summary>
		public static SByte Clamp(SByte value, SByte min, SByte max)
		{
			return Math.Min(max, Math.Max(min, value));
		}

        public static Byte Clamp(Byte value, Byte min, Byte max)
		{
			return Math.Min(max, Math.Max(min, value));
		}
		
        public static Int16 Clamp(Int16 value, Int16 min, Int16 max) 
		{
			return Math.Min(max, Math.Max(min, value));
		}
		
        public static UInt16 Clamp(UInt16 value, UInt16 min, UInt16 max) 
		{
			return Math.Min(max, Math.Max(min, value));
		}
		
        public static Int32 Clamp(Int32 value, Int32 min, Int32 max) 
		{
			return Math.Min(max, Math.Max(min, value));
		}
		
        public static UInt32 Clamp(UInt32 value, UInt32 min, UInt32 max) 
		{
			return Math.Min(max, Math.Max(min, value));
		}
		
        public static Int64 Clamp(Int64 value, Int64 min, Int64 max) 
		{
			return Math.Min(max, Math.Max(min, value));
		}
		
        public static UInt64 Clamp(UInt64 value, UInt64 min, UInt64 max) 
		{
			return Math.Min(max, Math.Max(min, value));
		}
		
        public static Single Clamp(Single value, Single min, Single max) 
		{
			// A NaN value passes through unchanged, because both Math.Max and Math.Min return NaN
			// for it.
			return Math.Min(max, Math.Max(min, value));
		}
		
        public static Double Clamp(Double value, Double min, Double max) 
		{
			return Math.Min(max, Math.Max(min, value));
		}
		
        public static Decimal Clamp(Decimal value, Decimal min, Decimal max) 
		{
			return Math.Min(max, Math.Max(min, value));
		}
	}
}
