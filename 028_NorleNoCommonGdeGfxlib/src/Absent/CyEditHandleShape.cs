using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// The grab handles the editor puts on the foreground layer around the selected shapes: a
    /// small square at each corner and side midpoint of their joint edit bounds, placed on the
    /// grid through the editor's point adjuster. Dragging a handle resizes the shapes about the
    /// opposite handle (an edit session of each shape); releasing it hands the previewed change to
    /// the ChangeCommitter, which commits it.
    /// </summary>
    public class CyEditHandleShape : CyShape
    {
        private const float HandleSize = 6f;
        private readonly CyShape[] m_shapes;
        private readonly Func<PointF, PointF> m_adjustPoint;
        private CyCanvas m_dragCanvas;
        private PointF m_grabbed;
        private PointF m_fixed;

        public CyEditHandleShape(CyShape[] shapes, Color backColor, Func<PointF, PointF> adjustPoint, Func<SizeF, SizeF> adjustSize)
        {
            m_shapes = shapes;
            m_adjustPoint = adjustPoint;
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

        /// <summary>Commits the resize the handles previewed on the shapes.</summary>
        public Action ChangeCommitter { get; set; }

        /// <summary>Whether a handle is being dragged.</summary>
        public bool IsEditing { get; private set; }

        /// <summary>A press on a handle starts resizing the shapes about the opposite handle.</summary>
        public override void pvt_OnMouseDown(MouseEventArgs e)
        {
            base.pvt_OnMouseDown(e);
            CyCanvas canvas = Canvas;
            if (e.Button != MouseButtons.Left || canvas == null || IsEditing)
            {
                return;
            }
            // The handles' centers lie on the joint bounds, half a handle inside the path's bounds.
            RectangleF bounds = EditBounds;
            bounds.Inflate(-HandleSize / 2, -HandleSize / 2);
            PointF world = canvas.ClientToWorld(new PointF(e.X, e.Y));
            float[] xs = { bounds.Left, bounds.Left + bounds.Width / 2, bounds.Right };
            float[] ys = { bounds.Top, bounds.Top + bounds.Height / 2, bounds.Bottom };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if ((i != 1 || j != 1) && Math.Abs(world.X - xs[i]) <= HandleSize / 2 && Math.Abs(world.Y - ys[j]) <= HandleSize / 2)
                    {
                        m_grabbed = new PointF(xs[i], ys[j]);
                        m_fixed = new PointF(xs[2 - i], ys[2 - j]);
                        IsEditing = true;
                        m_dragCanvas = canvas;
                        foreach (CyShape shape in m_shapes)
                        {
                            shape.EditStart(false);
                        }
                        canvas.MouseMove += Canvas_MouseMove;
                        canvas.MouseUp += Canvas_MouseUp;
                        return;
                    }
                }
            }
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            PointF world = m_adjustPoint(m_dragCanvas.ClientToWorld(new PointF(e.X, e.Y)));
            float scaleX = Ratio(world.X, m_grabbed.X, m_fixed.X);
            float scaleY = Ratio(world.Y, m_grabbed.Y, m_fixed.Y);
            foreach (CyShape shape in m_shapes)
            {
                shape.EditScaleTo(scaleX, scaleY, m_fixed);
            }
        }

        /// <summary>How far the dragged side now lies from the fixed one, against how far it lay; 1 for a side not dragged.</summary>
        private static float Ratio(float now, float grabbed, float fixedAt)
        {
            float before = grabbed - fixedAt;
            float ratio = Math.Abs(before) < 0.001f ? 1f : (now - fixedAt) / before;
            return Math.Abs(ratio) < 0.001f ? 0.001f : ratio;
        }

        private void Canvas_MouseUp(object sender, MouseEventArgs e)
        {
            Release();
            if (ChangeCommitter != null)
            {
                ChangeCommitter();
            }
        }

        private void Release()
        {
            m_dragCanvas.MouseMove -= Canvas_MouseMove;
            m_dragCanvas.MouseUp -= Canvas_MouseUp;
            m_dragCanvas = null;
            IsEditing = false;
        }

        /// <summary>Ends a drag still in progress: the shapes' previews are dropped.</summary>
        public void EndEdit()
        {
            if (IsEditing)
            {
                Release();
                foreach (CyShape shape in m_shapes)
                {
                    if (shape.Editing)
                    {
                        shape.EditCancel();
                    }
                }
            }
        }
    }
}
