// Written from its callers (026's graphical editor, the Properties command): a dialog that edits an
// object's properties in a property grid.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Dialogs
{
    public class CyPropertyGridDialog : Form
    {
        public CyPropertyGridDialog(object properties, string helpTopic)
        {
            HelpTopic = helpTopic;
            Text = "Properties";
            ClientSize = new Size(400, 460);
            PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = properties };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The help page of the dialog.</summary>
        public string HelpTopic { get; private set; }
    }
}
