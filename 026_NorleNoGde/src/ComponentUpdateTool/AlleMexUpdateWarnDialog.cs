/*
 * Shows an information notice with an info icon, link text from the form's resources and an OK
 * button that returns OK; pressing Escape closes it with Cancel instead.
 */
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Gde.Common.Properties;

namespace NorleNo.Gde.ComponentUpdateTool
{
    public partial class AlleMexUpdateWarnDialog : CyDialog
    {
        public AlleMexUpdateWarnDialog()
        {
            InitializeComponent();
            m_iconPicBox.Image = ValleRixResource.InfoImage;
            ShowInTaskbar = true;
            HelpButton = false;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is handled before any control sees it, so the dialog returns Cancel and the
            // key counts as handled.
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
