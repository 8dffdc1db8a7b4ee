/*
 * Builds a read-only report form in code. After construction the caller sets the header, the edit
 * button's visibility and the details through write-only properties, then shows the form. OK from
 * its DialogResult means the caller should open the file for editing; Cancel means it was closed.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LIN_v5_0
{
    /// <summary>
    /// Reports the result of an LDF/NCF import or export: a header line, then the notes or the
    /// file errors (line:column message). With ShowEditButton, "Edit file" closes it with OK so
    /// the caller opens the file in the text editor.
    /// </summary>
    public class CyImportExportStatusWindow : Form
    {
        private readonly Label m_header = new Label { Dock = DockStyle.Top, Height = 40 };
        private readonly TextBox m_details = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        private readonly Button m_edit = new Button { Text = "Edit file", DialogResult = DialogResult.OK, Visible = false, AutoSize = true };
        private readonly Button m_close = new Button { Text = "Close", DialogResult = DialogResult.Cancel, AutoSize = true };

        public CyImportExportStatusWindow(bool isError, bool isImport, GarlaBexFileType fileType)
        {
            // The title joins the direction, the file type (shown by its enum name) and the
            // outcome. For example, a failed import reads "Import <type> file failed", and any
            // case without an error ends in "file status".
            Text = string.Format("{0} {1} file {2}", isImport ? "Import" : "Export", fileType, isError ? "failed" : "status");
            Size = new Size(560, 360);
            StartPosition = FormStartPosition.CenterParent;
            m_header.ForeColor = isError ? Color.Red : SystemColors.ControlText;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // In the right-to-left row, Close is at the right edge and the Edit button, hidden
            // until ShowEditButton is set, sits to its left.
            buttons.Controls.Add(m_close);
            buttons.Controls.Add(m_edit);
            // The filling details box goes in first so it is docked last, after the header and the
            // button row have taken their space.
            Controls.Add(m_details);
            Controls.Add(m_header);
            Controls.Add(buttons);
            CancelButton = m_close;
        }

        public string SetStatusHeaderText { set { m_header.Text = value; } }

        public bool ShowEditButton { set { m_edit.Visible = value; } }

        public List<string> SetInfoCollection
        {
            // Both collection setters write the same text box, so whichever is set last wins. A
            // null list clears the box, and lines are joined with CR LF, the line break a
            // multiline TextBox displays.
            set { m_details.Text = value == null ? string.Empty : string.Join("\r\n", value); }
        }

        public List<GarlaBexFileError> SetFileErrorsColl
        {
            set
            {
                List<string> lines = new List<string>();
                foreach (GarlaBexFileError error in value)
                    lines.Add(error.m_lineNumber < 0 ? error.m_message : string.Format("{0}:{1} {2}", error.m_lineNumber, error.m_charPositionInLine, error.m_message));
                m_details.Text = string.Join("\r\n", lines);
            }
        }
    }
}
