using System;
using System.Drawing;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>Rectangle helpers the shapes and the canvas call as members of RectangleF.</summary>
    public static class CyRectangleExtensions
    {
        /// <summary>Location and size rounded to the given number of decimals.</summary>
        public static string ToString(this RectangleF rect, int decimals)
        {
            return string.Format("X={0}, Y={1}, Width={2}, Height={3}",
                Math.Round(rect.X, decimals), Math.Round(rect.Y, decimals),
                Math.Round(rect.Width, decimals), Math.Round(rect.Height, decimals));
        }

        /// <summary>The rectangle's middle point.</summary>
        public static PointF Center(this RectangleF rect)
        {
            return new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        public static bool Contains(this Rectangle outer, RectangleF inner)
        {
            return ((RectangleF)outer).Contains(inner);
        }
    }
}
