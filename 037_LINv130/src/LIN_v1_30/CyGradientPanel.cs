/*
 * Fills a panel's client area with a linear gradient drawn in OnPaintBackground, while OnPaint is
 * left empty so nothing is drawn over it. Each of the three appearance setters returns early when
 * the value is unchanged and otherwise invalidates the panel, so a repaint happens only on a real
 * change. Resizing and scrolling also trigger a repaint, so the gradient always spans the current
 * client rectangle.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LIN_v1_30
{
    /// <summary>
    /// Custom Gradient Panel.
    /// </summary>
    public class CyGradientPanel : Panel
    {
        /// <summary>
        /// Get or Set Start Color for Gradient Panel.
        /// </summary>
        public Color StartColor
        {
            get
            {
                return (_StartColor);
            }
            set
            {
                if (_StartColor == value)
                {
                    return;
                }

                _StartColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Get or Set End Color for Gradient Panel.
        /// </summary>
        public Color EndColor
        {
            get
            {
                return (_EndColor);
            }
            set
            {
                if (_EndColor == value)
                {
                    return;
                }

                _EndColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gradient Mode of fill gradient.
        /// </summary>
        public LinearGradientMode GradientMode
        {
            get
            {
                return _GradientMode;
            }
            set
            {
                if (_GradientMode == value)
                {
                    return;
                }

                _GradientMode = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The defaults give a blue-to-transparent fill running from the top-left corner toward the
        /// bottom-right.
        /// </summary>
        private Color _StartColor = Color.Blue;
        private Color _EndColor = Color.Transparent;
        private LinearGradientMode _GradientMode = LinearGradientMode.ForwardDiagonal;

        public CyGradientPanel()
        {
            // ResizeRedraw repaints the whole area on resize, because the gradient stretches
            // across the full client rectangle rather than only the newly exposed strip.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            // With UserPaint and AllPaintingInWmPaint, background and foreground are painted in
            // one WM_PAINT pass, so there is no separate erase step.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Do noting.
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (Brush backgroundBrush = new LinearGradientBrush(
                                                   this.ClientRectangle,
                                                   _StartColor,
                                                   _EndColor,
                                                   _GradientMode))
            {
                e.Graphics.FillRectangle(backgroundBrush, this.ClientRectangle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            // Invalidating on scroll repaints the gradient against the client rectangle instead of
            // keeping scrolled pixels.
            this.Invalidate();
            base.OnScroll(se);
        }
    }
}
