/*
 * Draws a progress bar itself. When visual styles are supported, it paints a themed bar with a
 * chunk area sized to the completion; otherwise it draws only a border. It then centres the
 * percentage text on top.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo.Gde.ComponentUpdateTool
{
    public class CyProgressBar : ProgressBar
    {
        public CyProgressBar()
        {
            SetStyle(ControlStyles.UserPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var rec = new Rectangle(0, 0, Width, Height);

            if (ProgressBarRenderer.IsSupported)
            {
                ProgressBarRenderer.DrawHorizontalBar(e.Graphics, rec);
                // Chunk width scales the full width by the percentage, e.g. 40 % of a 200-pixel
                // bar gives 80 pixels.
                var chunkRec = new Rectangle(rec.X, rec.Y, (int)(rec.Width * ((double)PercentComplete / 100)), rec.Height);
                ProgressBarRenderer.DrawHorizontalChunks(e.Graphics, chunkRec);
            }
            else
            {
                ControlPaint.DrawBorder(e.Graphics, rec, SystemColors.ActiveBorder, ButtonBorderStyle.Solid);
            }

            var format = new StringFormat
                         {
                             LineAlignment = StringAlignment.Center,
                             Alignment = StringAlignment.Center
                         };

            e.Graphics.DrawString(string.Format("{0} %", PercentComplete), SystemFonts.DefaultFont, SystemBrushes.WindowText, rec, format);

            base.OnPaint(e);
        }

        private int PercentComplete
        {
            // Maps Value to 0–100 relative to Minimum and Maximum and truncates, e.g. Minimum 10,
            // Maximum 60, Value 35 gives 25/50, which is 50.
            get { return (int)(100d * ((double)(Value - Minimum) / (double)(Maximum - Minimum))); }
        }
    }
}
