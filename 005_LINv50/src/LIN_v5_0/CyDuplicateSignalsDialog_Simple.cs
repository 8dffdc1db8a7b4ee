/*
 * Builds a modal question form in code: a question label at the top, the list of duplicate signals
 * filling the middle, and a Yes/No row at the bottom. The answer comes back as the form's
 * DialogResult, which the pressed button sets.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LIN_v5_0.Properties;

namespace LIN_v5_0
{
    /// <summary>
    /// Shows the signals that share the edited signal's name (the same list the resolving dialog
    /// shows) and asks whether to keep the name anyway: Yes keeps it.
    /// </summary>
    public class CyDuplicateSignalsDialog_Simple : Form
    {
        public CyDuplicateSignalsDialog_Simple(CySignal editingSignal, List<CySignal> duplicateSignals)
        {
            Text = "Duplicate signals";
            Size = new Size(520, 360);
            StartPosition = FormStartPosition.CenterParent;
            // The number in brackets is how many duplicates were passed in. For example, a signal
            // named Speed with two duplicates reads "<AskDuplicatesFound1>: Speed (2).
            // <AskDuplicatesFound2>", with the two resource texts filled in.
            Label question = new Label { Dock = DockStyle.Top, Height = 40, Text = string.Format("{0}: {1} ({2}). {3}", Resources.AskDuplicatesFound1, editingSignal.Name, duplicateSignals.Count, Resources.AskDuplicatesFound2) };
            CyDuplicatesExtendedGUI list = new CyDuplicatesExtendedGUI { Dock = DockStyle.Fill };
            list.Initialize(editingSignal, duplicateSignals);
            Button yes = new Button { Text = "Yes", DialogResult = DialogResult.Yes, AutoSize = true };
            Button no = new Button { Text = "No", DialogResult = DialogResult.No, AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // A right-to-left flow puts the first added button at the right, so No sits at the
            // right edge and Yes to its left.
            buttons.Controls.Add(no);
            buttons.Controls.Add(yes);
            // The filling list is added before the docked label and button row because WinForms
            // docks the last-added controls first, so the list gets only the space those two
            // leave.
            Controls.Add(list);
            Controls.Add(question);
            Controls.Add(buttons);
            // Pressing Esc clicks No.
            CancelButton = no;
        }
    }
}
