/*
 * Draws a page as a rectangle with a fixed drop shadow, a grid clipped to the page, and a margin
 * outline. Its display bounds are widened by the shadow offset. While computing them, it also
 * records the exact page rectangle that the shadow and grid clipping use. Replacing the grid or
 * changing its visibility refreshes the shape with the identity matrix.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace NorleNo.Common.GdeGfxlib
{
    public class CyPageShape: CyRectangleShape
    {
        /// <summary>
        /// The shadow is shifted 5 units right and down from the page.
        /// </summary>
        const float m_vShadowOffset = 5;
        const float m_hShadowOffset = 5;

        /// <summary>
        /// The page rectangle without the shadow, updated only by pvt_CalcDisplayBounds.
        /// </summary>
        private RectangleF m_exactBounds;
        private CyGrid m_grid;
        private RectangleF m_margin;
        private Color m_marginColor;

        #region Properties
        public CyGrid Grid
        {
            get
            {
                return m_grid;
            }
            set
            {
                m_grid = value;
                this.pvt_Refresh(CyGfxMethods.IdentityMatrix);
            }
        }

        public bool GridVisible
        {
            get { return m_grid.Visible; }
            set
            {
                m_grid.Visible = value;
                this.pvt_Refresh(CyGfxMethods.IdentityMatrix);
            }
        }

        public void SetGrid(CyGrid grid)
        {
            Grid = grid;
        }

        public Color MarginColor
        {
            get { return m_marginColor; }
            set { m_marginColor = value; }
        }

        public RectangleF Margin
        {
            get { return m_margin; }
        }
        #endregion

        public CyPageShape(RectangleF rect, RectangleF margin)
            : base(rect)
        {
            m_grid = new CyGrid();
            m_grid.Visible = false;
            m_margin = margin;
            m_marginColor = Color.DarkBlue;
            this.pvt_SetBoundsAndRefresh();
        }

        #region Methods
        public override RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            RectangleF ret = base.pvt_CalcDisplayBounds(style);
            // A rectangle path holds its corners in order top-left, top-right, bottom-right,
            // bottom-left, so points 0 and 2 are opposite corners; a path with any other point
            // count keeps the previous value.
            if (this.m_gpath.PointCount == 4)
            {
                this.m_exactBounds = RectangleF.FromLTRB(
                    this.m_gpath.PathPoints[0].X,
                    this.m_gpath.PathPoints[0].Y,
                    this.m_gpath.PathPoints[2].X,
                    this.m_gpath.PathPoints[2].Y);
            }

            // Widening the bounds by the offset keeps the shadow inside the area that is
            // invalidated and hit-tested.
            ret.Width += m_hShadowOffset;
            ret.Height += m_vShadowOffset;

            return ret;
        }

        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            if (Visible)
            {
                // The shadow is filled first so that the page body drawn by the base class covers
                // all of it except the offset strip.
                using (Brush bgBrushShadow = new SolidBrush(Color.FromArgb(105, 105, 105)))
                {
                    e.Graphics.FillRectangle(bgBrushShadow, m_exactBounds.X + m_hShadowOffset, m_exactBounds.Y + m_vShadowOffset, m_exactBounds.Width, m_exactBounds.Height);
                }
                base.pvt_Draw(e, style);
                // The grid is limited to the part of the repaint area that lies on the page, and
                // it receives the canvas zoom so it can choose its level of detail.
                this.m_grid.Draw(e.Graphics, RectangleF.Intersect((RectangleF)e.ClipRectangle, this.m_exactBounds), Canvas.ZoomScale);
                this.DrawMargin(e);
            }
        }

        public void DrawMargin(PaintEventArgs e)
        {
            // An empty margin draws no outline; the pen width of 0 gives a one-pixel line.
            if (Margin != RectangleF.Empty)
            {
                using (Pen p = new Pen(m_marginColor, 0))
                {
                    e.Graphics.DrawRectangle(p, Margin.X, Margin.Y, Margin.Width, Margin.Height);
                }
            }
        }
        #endregion
    }
}
