// Written from its callers (part 022's clock mux panels): the error or warning icon beside a clock's title.
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>An icon that shows while it has an error text, with the text (under its title) as its tooltip.</summary>
    public class CyErrControl : Control
    {
        private readonly ToolTip m_toolTip = new ToolTip();
        private string m_errorText = string.Empty;
        private Image m_imageIcon;

        public CyErrControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            Size = new Size(16, 16);
        }

        /// <summary>The message; an empty one hides the icon.</summary>
        public string ErrorText
        {
            get { return m_errorText; }
            set
            {
                m_errorText = value ?? string.Empty;
                m_toolTip.SetToolTip(this, m_errorText);
                Visible = m_errorText.Length > 0;
            }
        }

        public string ToolTipTitle
        {
            get { return m_toolTip.ToolTipTitle; }
            set { m_toolTip.ToolTipTitle = value; }
        }

        public Image ImageIcon
        {
            get { return m_imageIcon; }
            set
            {
                m_imageIcon = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_imageIcon != null)
            {
                e.Graphics.DrawImage(m_imageIcon, ClientRectangle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
