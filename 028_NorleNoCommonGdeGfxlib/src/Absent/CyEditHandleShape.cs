using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// The grab handles the editor puts on the foreground layer around the selected shapes: a
    /// small square at each corner and side midpoint of their joint edit bounds, placed on the
    /// grid through the editor's point adjuster.
    /// </summary>
    public class CyEditHandleShape : CyShape
    {
        private const float HandleSize = 6f;
        private readonly CyShape[] m_shapes;

        public CyEditHandleShape(CyShape[] shapes, Color backColor, Func<PointF, PointF> adjustPoint, Func<SizeF, SizeF> adjustSize)
        {
            m_shapes = shapes;
            RectangleF bounds = RectangleF.Empty;
            foreach (CyShape shape in shapes)
            {
                bounds = Union(bounds, shape.EditBounds);
            }
            m_gpath = new GraphicsPath();
            float[] xs = { bounds.Left, bounds.Left + bounds.Width / 2, bounds.Right };
            float[] ys = { bounds.Top, bounds.Top + bounds.Height / 2, bounds.Bottom };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (i != 1 || j != 1)
                    {
                        PointF pt = adjustPoint(new PointF(xs[i], ys[j]));
                        m_gpath.AddRectangle(new RectangleF(pt.X - HandleSize / 2, pt.Y - HandleSize / 2, HandleSize, HandleSize));
                    }
                }
            }
            CyStyle style = new CyStyle(new CyPen(Color.Black, 1f), new CySolidBrush(backColor));
            SetAllStyles(style, style, style, style, style, false);
            pvt_SetBoundsAndRefresh();
        }

        /// <summary>The shapes the handles were made for.</summary>
        public CyShape[] Shapes { get { return m_shapes; } }
    }
}
