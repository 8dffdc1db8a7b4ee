/*
 * Shows an upward arrow with the text "Apply Finger" beneath it and makes it flash. The
 * constructor sizes the control to the text and builds the arrow outline and the text glyphs into
 * one path. That path becomes the Region, so the control's BackColor shows only inside those
 * shapes. UpdateFlashing then swaps BackColor between two QuameRaConst colours based on
 * accumulated elapsed time.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class GaldeNiaHerePointer : UserControl
    {

        public int m_dl = 20;
        private int m_lastFlashed = 0;
        private int m_lineWidth = 8;
        private int m_flashingInterval =300;

        private int m_arrowHeight = 40;
        /// <summary>
        /// Read only in the constructor, so changing it afterwards does not alter the shape.
        /// </summary>
        public int m_arrowCapWindth = 20;

        private string m_showString = "Apply Finger";


        public GaldeNiaHerePointer()
        {
            InitializeComponent();

            Font m_showFont = new Font(Font.FontFamily, 25);

            using (Graphics g = CreateGraphics())
            {
                SizeF texsize = g.MeasureString(m_showString, m_showFont);
                // The arrow takes the top m_arrowHeight units and the 25-point text sits below it,
                // so the height adds both while the width follows the text.
                Height = (int)(m_arrowHeight + texsize.Height);
                Width = (int)texsize.Width;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                
            }
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.StartFigure();

                // With d0=20, d1=8, d2=9 and d3=40, the tip is at (20,0), the barbs reach x=0 and
                // x=40 at y=20, and the shaft runs from x=16 to x=24 down to y=40. CloseFigure
                // joins the last point back to the tip.
                int d0 = m_arrowCapWindth, d1 = m_lineWidth, d2 = (int)(m_lineWidth * 1.2), d3 = m_arrowHeight;
            Point offset = new Point(0, 0);

            graphicsPath.AddLine(new Point(d0 + offset.X, offset.Y), new Point(offset.X, d0 + offset.Y));
            graphicsPath.AddLine(new Point(offset.X, d0 + offset.Y), new Point(d2 + offset.X, d0 + offset.Y));
            graphicsPath.AddLine(new Point(d0 - d1/2 + offset.X, d2 + d1/2 + offset.Y), new Point(d0 - d1/2 + offset.X, d3 + offset.Y));
            graphicsPath.AddLine(new Point(d0 - d1/2 + offset.X, d3 + offset.Y), new Point(d0 + d1/2 + offset.X, d3 + offset.Y));
            graphicsPath.AddLine(new Point(d0 + d1/2 + offset.X, d2 + d1/2 + offset.Y), new Point(2 * d0 - d2 + offset.X, d0 + offset.Y));
            graphicsPath.AddLine(new Point(2 * d0 + offset.X, d0 + offset.Y), new Point(2 * d0 + offset.X, d0 + offset.Y));

            graphicsPath.CloseFigure();

                StringFormat stringFormat = new StringFormat();
                // The text glyphs are added to the same path below the arrow, so they become part
                // of the visible region.
                graphicsPath.AddString(m_showString, Font.FontFamily, (int)Font.Style, m_showFont.Size, new PointF(0, m_arrowHeight), stringFormat);

                Region region = new Region(graphicsPath);
                Region = new Region(region.GetRegionData());
                this.BackColor = QuameRaConst.CNT_PRESSHERE_COLOR;
                graphicsPath.Dispose();
        }

        public void UpdateFlashing(int miliseconds)
        {
            // While the control is hidden, no time accumulates.
            if (!Visible) return;
            // The colour toggles once the count exceeds 300 ms, which is every fifth call at 100
            // ms ticks. Any colour other than CNT_PRESSHERE_COLOR is replaced by
            // CNT_PRESSHERE_COLOR.
            if (m_lastFlashed > m_flashingInterval)
            {
                BackColor = (BackColor == QuameRaConst.CNT_PRESSHERE_COLOR) ? QuameRaConst.CNT_PRESSHERE_COLOR_H : QuameRaConst.CNT_PRESSHERE_COLOR;
                m_lastFlashed = 0;
            }
            else
            {
                m_lastFlashed += miliseconds; 
            }
        }

    }
}
