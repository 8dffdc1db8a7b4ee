/*
 * Shows a fixed-size modal dialog that warns about a voltage above 3.6 V and closes with OK or
 * Cancel as its dialog result. It also carries an optional "don't show again" box, whose state the
 * caller can read through GetDontShowOption.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PP_PC_Wrapper
{
    /// <summary>
    /// Asks the user to confirm a voltage above 3.6 V; OK accepts it. The "don't show" box lets
    /// the user skip the warnings that follow.
    /// </summary>
    public class frmWarningVoltage : Form
    {
        private readonly CheckBox cbDontShow;

        public frmWarningVoltage(bool hideDontShowOption)
        {
            Text = "Voltage warning";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(360, 120);
            Label message = new Label
            {
                Text = "The selected voltage is above 3.6 V and can damage a device that is not made for it. Apply it?",
                Location = new Point(12, 12), Size = new Size(336, 40)
            };
            cbDontShow = new CheckBox { Text = "Don't show this warning again", Location = new Point(12, 56), AutoSize = true };
            // With DialogResult set to OK, a click closes the form and ShowDialog returns OK.
            // AcceptButton and CancelButton below bind Enter and Esc to the two buttons.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 86) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(276, 86) };
            Controls.AddRange(new Control[] { message, cbDontShow, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            // Called last, once cbDontShow exists, because the method dereferences it.
            HideDontShowOption(hideDontShowOption);
        }

        public void HideDontShowOption(bool hide)
        {
            cbDontShow.Visible = !hide;
            // A hidden box is also unchecked, so GetDontShowOption returns false while it is
            // hidden, even if it was checked before.
            if (hide)
                cbDontShow.Checked = false;
        }

        public bool GetDontShowOption()
        {
            return cbDontShow.Checked;
        }
    }
}
