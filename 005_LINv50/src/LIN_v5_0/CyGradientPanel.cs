/*
 * Paints a panel's background as a linear gradient from StartColor to EndColor in the chosen
 * direction. By default it runs from blue to transparent along the forward diagonal. Each setter
 * repaints only when its value changes, and the panel also repaints on resize and scroll so the
 * gradient spans the current client area.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace LIN_v5_0
{
    public class CyGradientPanel : Panel
    {
        public Color StartColor
        {
            get { return _StartColor; }
            set
            {
                if (_StartColor == value) return;
                _StartColor = value;
                this.Invalidate();
            }
        }
        private Color _StartColor = Color.Blue;


        public Color EndColor
        {
            get { return _EndColor; }
            set
            {
                if (_EndColor == value) return;
                _EndColor = value;
                this.Invalidate();
            }
        }
        private Color _EndColor = Color.Transparent;


        public LinearGradientMode GradientMode
        {
            get { return _GradientMode; }
            set
            {
                if (_GradientMode == value) return;
                _GradientMode = value;
                this.Invalidate();
            }
        }
        private LinearGradientMode _GradientMode = LinearGradientMode.ForwardDiagonal;

        public CyGradientPanel()
        {
            // ResizeRedraw repaints the whole panel on resize so the gradient stretches to the new
            // size. UserPaint with AllPaintingInWmPaint draws the background through
            // OnPaintBackground during the paint message.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Does not call the base method, so handlers attached to the Paint event are not raised.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (Brush BrushGrad = new LinearGradientBrush(this.ClientRectangle, _StartColor, _EndColor, _GradientMode))
                e.Graphics.FillRectangle(BrushGrad, this.ClientRectangle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            base.Dispose(disposing);
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            // Repaints the whole client area so the gradient is redrawn rather than shifted with
            // the contents.
            this.Invalidate();
            base.OnScroll(se);
        }        
    }
}
