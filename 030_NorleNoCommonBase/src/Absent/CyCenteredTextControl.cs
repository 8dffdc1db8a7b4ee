// Written from its callers (026's design-wide resources editor and component update tool, 022's editors): a
// control that shows one message in its middle, in place of a view that has nothing to show.
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    public class CyCenteredTextControl : Control
    {
        public CyCenteredTextControl()
        {
            Dock = DockStyle.Fill;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>Whether the text stands in the middle of the height too (else at the top).</summary>
        public bool CenterVertically
        {
            get { return m_centerVertically; }
            set
            {
                m_centerVertically = value;
                Invalidate();
            }
        }

        private bool m_centerVertically = true;

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | (m_centerVertically ? TextFormatFlags.VerticalCenter : TextFormatFlags.Top) | TextFormatFlags.WordBreak);
        }
    }
}
