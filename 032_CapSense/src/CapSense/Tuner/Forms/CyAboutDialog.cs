/*
 * About box that appends the component version to its title, with underscores shown as dots, so
 * "2_10" becomes "2.10". The OK button or a plain Escape closes it.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace CapSense.Tuner.Forms
{
    public partial class CyAboutDialog : Form
    {
        #region Ctors
        public CyAboutDialog()
        {
            InitializeComponent();

            String ver = CyParameters.GetComponentVersion().Replace('_', '.');
            m_lblTitle.Text = string.Format("{0} {1}", m_lblTitle.Text, ver);
        }
        #endregion

        #region Private handlers

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Escape with any modifier held falls through to the default handling; returning true
            // marks the key as handled.
            if (ModifierKeys == Keys.None && keyData == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }
        #endregion
    }
}
