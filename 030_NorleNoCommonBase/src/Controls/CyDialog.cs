using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>A modal dialog with the project's defaults: centered on its parent, no taskbar entry, F1 help.</summary>
    public class CyDialog : Form
    {
        private CyApp.CyHelpProvider m_help;

        public CyDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
        }

        /// <summary>The help that AddHelp set up (null before, or with no application).</summary>
        protected CyApp.CyHelpProvider HelpProvider
        {
            get { return m_help; }
        }

        /// <summary>F1 (the help button) shows topic; with no application there is no help.</summary>
        protected void AddHelp(string topic)
        {
            if (m_help != null)
            {
                m_help.Dispose();
            }
            HelpButton = true;
            m_help = CyApp.CreateHelpProvider(this, topic, (s, e) => { ShowHelpTopic(); e.Handled = true; });
        }

        private void ShowHelpTopic()
        {
            if (m_help != null)
            {
                m_help.ShowHelp();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_help != null)
            {
                m_help.Dispose();
                m_help = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A large dialog: resizable, with F1 help on its topic.</summary>
    public class CyBigDialog : CyDialog
    {
        public CyBigDialog(string helpTopic)
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = true;
            AddHelp(helpTopic);
        }
    }

    /// <summary>Edits a text of several lines: OK keeps it, Cancel drops it.</summary>
    public class CySyntaxDialog : CyDialog
    {
        private readonly TextBox m_text = new TextBox { Name = "m_text", Multiline = true, AcceptsReturn = true, AcceptsTab = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

        public CySyntaxDialog()
        {
            Text = "Edit Text";
            ClientSize = new System.Drawing.Size(480, 320);
            FormBorderStyle = FormBorderStyle.Sizable;
            var ok = new CyOkButton { Name = "ok", DialogResult = DialogResult.OK };
            var cancel = new CyCancelButton { Name = "cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(m_text);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        public string DocumentText
        {
            get { return m_text.Text; }
            set { m_text.Text = value; }
        }

        public System.Drawing.Font DocumentFont
        {
            get { return m_text.Font; }
            set { m_text.Font = value; }
        }
    }
}
