// Written from its callers (the device viewer's blocks and switch boxes in 022): light shapes that
// are on no canvas. The shape that owns them draws them inside its own drawing, each in one style
// (the viewer restyles a wire or switch as it is used or selected), and reads their bounds to find
// the wire under a point.
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>A shape drawn by the shape that owns it, in one style, at the zoom its owner gives.</summary>
    public abstract class CyVirtualShape
    {
        protected CyVirtualShape(CyStyle style)
        {
            Style = style;
        }

        public CyStyle Style { get; set; }

        /// <summary>The world rectangle the shape covers (a straight wire's has no width or no height).</summary>
        public abstract RectangleF Bounds { get; }

        /// <summary>
        /// Draws the shape in its style. An outline that would be thinner than one device pixel at the
        /// zoom given (device pixels per world unit) is drawn one pixel wide, so thin wires stay seen.
        /// </summary>
        public void Draw(PaintEventArgs e, float zoom)
        {
            if (Style == null)
            {
                return;
            }
            Brush fill = Style.Fill;
            Pen outline = Style.Outline;
            if (outline == null)
            {
                DrawShape(e.Graphics, null, fill);
                return;
            }
            using (Pen pen = (Pen)outline.Clone())
            {
                if (pen.Width * zoom < 1f)
                {
                    pen.Width = 0f;
                }
                DrawShape(e.Graphics, pen, fill);
            }
        }

        /// <summary>Draws the shape with the pen (null: no outline) and the fill (null: none).</summary>
        protected abstract void DrawShape(Graphics g, Pen pen, Brush fill);
    }

    /// <summary>Lines joining the points in order (a wire).</summary>
    public class CyVirtualPolyLineShape : CyVirtualShape
    {
        private readonly PointF[] m_points;

        public CyVirtualPolyLineShape(CyStyle style, params PointF[] points)
            : base(style)
        {
            m_points = (PointF[])points.Clone();
        }

        public override RectangleF Bounds
        {
            get
            {
                float left = m_points[0].X, top = m_points[0].Y, right = left, bottom = top;
                foreach (PointF pt in m_points)
                {
                    left = System.Math.Min(left, pt.X);
                    top = System.Math.Min(top, pt.Y);
                    right = System.Math.Max(right, pt.X);
                    bottom = System.Math.Max(bottom, pt.Y);
                }
                return RectangleF.FromLTRB(left, top, right, bottom);
            }
        }

        protected override void DrawShape(Graphics g, Pen pen, Brush fill)
        {
            if (pen != null && m_points.Length > 1)
            {
                g.DrawLines(pen, m_points);
            }
        }
    }

    /// <summary>An ellipse in a rectangle, filled with the style's brush when asked (a switch).</summary>
    public class CyVirtualEllipseShape : CyVirtualShape
    {
        private readonly RectangleF m_bounds;
        private readonly bool m_filled;

        public CyVirtualEllipseShape(CyStyle style, bool filled, RectangleF bounds)
            : base(style)
        {
            m_filled = filled;
            m_bounds = bounds;
        }

        public override RectangleF Bounds { get { return m_bounds; } }

        protected override void DrawShape(Graphics g, Pen pen, Brush fill)
        {
            if (m_filled && fill != null)
            {
                g.FillEllipse(fill, m_bounds);
            }
            if (pen != null)
            {
                g.DrawEllipse(pen, m_bounds.X, m_bounds.Y, m_bounds.Width, m_bounds.Height);
            }
        }
    }

    /// <summary>A small ellipse shape drawn quickly on the canvas (a jack of the device viewer).</summary>
    public class CyQDEllipseShape : CyEllipseShape
    {
        public CyQDEllipseShape(PointF center, float width, float height)
            : base(center, width, height)
        {
        }
    }

    /// <summary>A small closed polygon shape drawn quickly on the canvas (a terminal of the device viewer).</summary>
    public class CyQDPolygonShape : CyPolygonShape
    {
        public CyQDPolygonShape(params PointF[] points)
            : base(points)
        {
        }
    }

    /// <summary>
    /// The render states a shape's five styles are kept for, by their places in the array that
    /// CyShape.SetAllStyles(CyStyle[]) takes (active, disabled, editing, normal, selected): hovering is
    /// the active style, a stacked card (the copy drawn over the original while it is edited) the
    /// editing style, and the selected highlight the selected style.
    /// </summary>
    public enum enumShapeRenderStyle : byte
    {
        HoveringHighlight = 0,
        StackedCard = 2,
        SelectedHighlight = 4,
    }
}
