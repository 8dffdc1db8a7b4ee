using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Tuner
{
    /// <summary>
    /// Asks what to do about invalid packets: Ignore (the rest of the session), Retry (this time) or Abort
    /// (stop reading).
    /// </summary>
    public class CyIgnoreDialog : Form
    {
        public CyIgnoreDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(380, 110);
            var label = new Label { Text = TunerResources.ResourceManager.GetString("CommErrorPacketNotFound"), Location = new Point(12, 12), Size = new Size(356, 48) };
            Controls.Add(label);
            int x = 120;
            foreach (DialogResult result in new[] { DialogResult.Ignore, DialogResult.Retry, DialogResult.Abort })
            {
                Controls.Add(new Button { Text = result.ToString(), DialogResult = result, Location = new Point(x, 72), Size = new Size(78, 26) });
                x += 84;
            }
        }
    }
}
