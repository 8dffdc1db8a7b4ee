/*
 * Shows the tuner's about box: the title gets the component version appended, and the dialog
 * closes on OK or on an Escape press with no modifier keys.
 */
using System;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Tuner.Forms
{
    public partial class CyAboutDialog : Form
    {
        public CyAboutDialog()
        {
            InitializeComponent();

            // Underscores become dots, so a version "3_0" is shown as "3.0".
            var version = CyParameters.GetComponentVersion().Replace('_', '.');
            m_lblTitle.Text = string.Format("{0} {1}", m_lblTitle.Text, version);
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (ModifierKeys == Keys.None && keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

    }
}
