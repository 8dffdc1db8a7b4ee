/*
 * Builds a fixed-size yes/no dialog whose answer the caller reads from ShowDialog. Yes returns
 * DialogResult.Yes and is pressed by Enter. No returns DialogResult.No and is pressed by Escape.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LIN_v5_0
{
    /// <summary>Asks whether every signal's ID is renumbered in order; Yes renumbers.</summary>
    public class CyRenumberSignalsDialog : Form
    {
        public CyRenumberSignalsDialog()
        {
            Text = "Renumber signals";
            Size = new Size(360, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Label question = new Label { Dock = DockStyle.Fill, Text = "Renumber the IDs of all signals in frame order?", TextAlign = ContentAlignment.MiddleCenter };
            Button yes = new Button { Text = "Yes", DialogResult = DialogResult.Yes, AutoSize = true };
            Button no = new Button { Text = "No", DialogResult = DialogResult.No, AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // The panel lays out right to left, so No, added first, sits at the far right with Yes
            // to its left.
            buttons.Controls.Add(no);
            buttons.Controls.Add(yes);
            Controls.Add(question);
            Controls.Add(buttons);
            AcceptButton = yes;
            CancelButton = no;
        }
    }
}
