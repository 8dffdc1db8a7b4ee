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
}
