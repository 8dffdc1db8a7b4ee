using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// Geometry helpers shared by the canvas and the shapes: mapping points and rectangles through
    /// matrices, refresh rectangles and grid snapping.
    /// </summary>
    public static class CyGfxMethods
    {
        private static CyStyle m_defaultStyle;

        /// <summary>A new identity matrix on each read, so a caller may change it freely.</summary>
        public static Matrix IdentityMatrix
        {
            get { return new Matrix(); }
        }

        /// <summary>The style used when a shape has none: a one unit black outline, no fill.</summary>
        public static CyStyle DefaultStyle
        {
            get
            {
                if (m_defaultStyle == null)
                {
                    m_defaultStyle = new CyStyle(new CyPen(Color.Black, 1f), null);
                }
                return m_defaultStyle;
            }
        }

        /// <summary>What stands for a symbol that can't be drawn: a red box with the message.</summary>
        public static CyShape GetErrorSymbolShape(string message)
        {
            var box = new CyRectangleShape(0, 0, 120, 40) { StyleNormal = new CyStyle(new CyPen(Color.Red, 1f), null) };
            var text = new CyTextShape(message ?? string.Empty, new RectangleF(4, 4, 112, 32), 8f, FontFamily.GenericSansSerif, FontStyle.Regular, new StringFormat());
            return new CyCompositeShape(box, text);
        }

        public static PointF ApplyTransform(Matrix m, PointF pt)
        {
            PointF[] pts = { pt };
            m.TransformPoints(pts);
            return pts[0];
        }

        /// <summary>The bounding box of the rectangle's four corners after the transform.</summary>
        public static RectangleF ApplyTransform(Matrix m, RectangleF rect)
        {
            PointF[] pts = Corners(rect);
            m.TransformPoints(pts);
            return BoundsOf(pts);
        }

        /// <summary>Maps a vector (no translation) through the matrix.</summary>
        public static PointF ApplyTransformVector(Matrix m, PointF vector)
        {
            PointF[] pts = { vector };
            m.TransformVectors(pts);
            return pts[0];
        }

        /// <summary>Maps location and size as vectors, so only scale and rotation apply.</summary>
        public static RectangleF ApplyTransformVector(Matrix m, RectangleF rect)
        {
            PointF[] pts = Corners(rect);
            m.TransformVectors(pts);
            return BoundsOf(pts);
        }

        public static PointF UndoTransform(Matrix m, PointF pt)
        {
            using (Matrix inverse = m.Clone())
            {
                inverse.Invert();
                return ApplyTransform(inverse, pt);
            }
        }

        public static RectangleF UndoTransform(Matrix m, RectangleF rect)
        {
            using (Matrix inverse = m.Clone())
            {
                inverse.Invert();
                return ApplyTransform(inverse, rect);
            }
        }

        /// <summary>
        /// The smallest whole-pixel rectangle holding rect, grown by one pixel on each side so
        /// anti-aliased edges are repainted too.
        /// </summary>
        public static Rectangle ExpandForRefresh(RectangleF rect)
        {
            Rectangle r = Rectangle.FromLTRB((int)Math.Floor(rect.Left), (int)Math.Floor(rect.Top),
                (int)Math.Ceiling(rect.Right), (int)Math.Ceiling(rect.Bottom));
            r.Inflate(1, 1);
            return r;
        }

        /// <summary>Turns a rectangle with a negative width or height (after a flip) around.</summary>
        public static RectangleF MakeWidthHeightPositive(RectangleF rect)
        {
            return RectangleF.FromLTRB(Math.Min(rect.Left, rect.Right), Math.Min(rect.Top, rect.Bottom),
                Math.Max(rect.Left, rect.Right), Math.Max(rect.Top, rect.Bottom));
        }

        /// <summary>Rounds each side of the rectangle to the nearest whole pixel.</summary>
        public static Rectangle RoundRectSides(RectangleF rect)
        {
            return Rectangle.FromLTRB((int)Math.Round(rect.Left), (int)Math.Round(rect.Top),
                (int)Math.Round(rect.Right), (int)Math.Round(rect.Bottom));
        }

        public static bool IsOnGrid(float x, float y, float gridUnit)
        {
            return Math.IEEERemainder(x, gridUnit) == 0 && Math.IEEERemainder(y, gridUnit) == 0;
        }

        public static PointF GetNearestGridPoint(float gridUnit, PointF pt)
        {
            return SnapToGrid(pt, gridUnit, CySnapMode.Normal);
        }

        /// <summary>
        /// Snaps each coordinate to a multiple of gridUnit: NEGATIVE rounds down, POSITIVE rounds
        /// up, every other mode rounds to the nearest multiple.
        /// </summary>
        public static PointF SnapToGrid(PointF pt, float gridUnit, CySnapMode mode)
        {
            return new PointF(Snap(pt.X, gridUnit, mode), Snap(pt.Y, gridUnit, mode));
        }

        /// <summary>Moves the matrix' translation onto the nearest grid point.</summary>
        public static void MoveToGridUnit(float gridUnit, Matrix m)
        {
            PointF snapped = GetNearestGridPoint(gridUnit, new PointF(m.OffsetX, m.OffsetY));
            m.Translate(snapped.X - m.OffsetX, snapped.Y - m.OffsetY, MatrixOrder.Append);
        }

        private static float Snap(float value, float gridUnit, CySnapMode mode)
        {
            double steps = value / gridUnit;
            switch (mode)
            {
                case CySnapMode.NEGATIVE:
                    steps = Math.Floor(steps);
                    break;
                case CySnapMode.POSITIVE:
                    steps = Math.Ceiling(steps);
                    break;
                default:
                    steps = Math.Round(steps, MidpointRounding.AwayFromZero);
                    break;
            }
            return (float)(steps * gridUnit);
        }

        private static PointF[] Corners(RectangleF rect)
        {
            return new PointF[]
            {
                new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top),
                new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom)
            };
        }

        private static RectangleF BoundsOf(PointF[] pts)
        {
            float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
            foreach (PointF p in pts)
            {
                left = Math.Min(left, p.X);
                top = Math.Min(top, p.Y);
                right = Math.Max(right, p.X);
                bottom = Math.Max(bottom, p.Y);
            }
            return RectangleF.FromLTRB(left, top, right, bottom);
        }

        /// <summary>The rectangle with float noise taken off: each side rounded to 1/64.</summary>
        public static RectangleF DeFuzzRectangle(RectangleF rect)
        {
            return RectangleF.FromLTRB(DeFuzz(rect.Left), DeFuzz(rect.Top), DeFuzz(rect.Right), DeFuzz(rect.Bottom));
        }

        private static float DeFuzz(float value)
        {
            return (float)Math.Round(value * 64f) / 64f;
        }

        /// <summary>The rectangle with its corners on the nearest grid points.</summary>
        public static RectangleF SnapToGrid(RectangleF rect, float gridUnit)
        {
            PointF topLeft = GetNearestGridPoint(gridUnit, rect.Location);
            PointF bottomRight = GetNearestGridPoint(gridUnit, new PointF(rect.Right, rect.Bottom));
            return RectangleF.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
        }

        public static PointF Center(RectangleF rect)
        {
            return new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>The center of the bounds, snapped to the grid as the mode says.</summary>
        public static PointF GetSnappedCenterPoint(RectangleF bounds, float gridUnit, CySnapMode mode)
        {
            return SnapToGrid(Center(DeFuzzRectangle(bounds)), gridUnit, mode);
        }

        /// <summary>The mean of the shapes' centers; the origin when there are none.</summary>
        public static PointF GetCentroid(IEnumerable<CyShape> shapes)
        {
            float x = 0, y = 0;
            int count = 0;
            foreach (CyShape shape in shapes)
            {
                PointF center = Center(shape.EditBounds);
                x += center.X;
                y += center.Y;
                count++;
            }
            return count == 0 ? PointF.Empty : new PointF(x / count, y / count);
        }
    }
}
