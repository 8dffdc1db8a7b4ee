using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>
    /// A group whose header (a +/- button with the displayed text) hides or shows its contents.
    /// Collapsed leaves the header only; with CollapseParentWithGroup the parent gives up the height too.
    /// </summary>
    public class CyCollapsibleGroup : Panel
    {
        private readonly CheckBox m_header = new CheckBox();
        private bool m_collapsed;
        private int m_expandedHeight;

        public CyCollapsibleGroup()
        {
            m_header.Appearance = Appearance.Button;
            m_header.FlatStyle = FlatStyle.Flat;
            m_header.TextAlign = ContentAlignment.MiddleLeft;
            m_header.Dock = DockStyle.Top;
            m_header.Height = 18;
            m_header.Checked = true;
            m_header.CheckedChanged += (sender, e) => Collapsed = !m_header.Checked;
            Controls.Add(m_header);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Docked first, so the header keeps the top and a filled child takes the rest.
            m_header.SendToBack();
        }

        public string DisplayedText
        {
            get { return m_header.Text; }
            set { m_header.Text = value; }
        }

        public bool CollapseParentWithGroup { get; set; }

        public bool Collapsed
        {
            get { return m_collapsed; }
            set
            {
                if (m_collapsed == value)
                {
                    return;
                }
                m_collapsed = value;
                m_header.Checked = !value;
                foreach (Control child in Controls)
                {
                    if (child != m_header)
                    {
                        child.Visible = !value;
                    }
                }
                if (value)
                {
                    m_expandedHeight = Height;
                }
                int change = value ? m_header.Height - m_expandedHeight : m_expandedHeight - m_header.Height;
                // A filled group takes its height from its parent's layout.
                if (Dock != DockStyle.Fill)
                {
                    Height += change;
                }
                if (CollapseParentWithGroup && Parent != null)
                {
                    Form form = FindForm();
                    if (form != null)
                    {
                        form.Height += change;
                    }
                }
            }
        }
    }
}
