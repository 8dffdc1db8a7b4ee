/*
 * Shows a text file in an editable monospaced box, with a list of parse errors below it and a Save
 * button above. A caller loads the file with LoadTextFromFile and fills the list with
 * SetErrorList. Selecting an error selects its line in the text. Save writes the box's text back
 * to the loaded file or, when none was loaded, to a file picked in a save dialog. The readOnly
 * flag locks the text and disables Save.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LIN_v5_0
{
    /// <summary>
    /// Plain editor for an LDF/NCF file that failed to import: the text with the file's errors
    /// listed below it (a click on an error selects its line); Save writes the file back so the
    /// caller can parse it again. (developerVersion, readOnly) as the caller passes them.
    /// </summary>
    public class GarlaBexEnhancedTextEditorForm : Form
    {
        private readonly TextBox m_text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9) };
        private readonly ListBox m_errors = new ListBox { Dock = DockStyle.Bottom, Height = 100 };
        private readonly Button m_save = new Button { Text = "Save", AutoSize = true };
        private string m_fileName;

        public GarlaBexEnhancedTextEditorForm()
            : this(false, false)
        {
        }

        public GarlaBexEnhancedTextEditorForm(bool developerVersion, bool readOnly)
        {
            Text = "LIN file editor";
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            m_text.ReadOnly = readOnly;
            m_save.Enabled = !readOnly;
            m_save.Click += (s, e) => SaveTextToFile();
            m_errors.SelectedIndexChanged += (s, e) => SelectErrorLine();
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttons.Controls.Add(m_save);
            // Docked controls are laid out in reverse order of adding, so the top panel and bottom
            // list take their edges first and the Fill text box gets the rest.
            Controls.Add(m_text);
            Controls.Add(m_errors);
            Controls.Add(buttons);
        }

        public void LoadTextFromFile(string fileName)
        {
            m_fileName = fileName;
            Text = "LIN file editor - " + Path.GetFileName(fileName);
            m_text.Text = File.ReadAllText(fileName);
        }

        public void SetErrorList(List<GarlaBexFileError> errors)
        {
            m_errors.Items.Clear();
            foreach (GarlaBexFileError error in errors)
                m_errors.Items.Add(error);
            m_errors.Format += (s, e) =>
            {
                GarlaBexFileError error = (GarlaBexFileError)e.ListItem;
                e.Value = error.m_lineNumber < 0 ? error.m_message : string.Format("Line {0}, column {1}: {2}", error.m_lineNumber, error.m_charPositionInLine, error.m_message);
            };
            m_errors.FormattingEnabled = true;
        }

        private void SaveTextToFile()
        {
            if (m_fileName == null)
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = GarlaBexFileFilters.LDF_NCF_FILE_FILTER })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    m_fileName = dialog.FileName;
                }
            }
            File.WriteAllText(m_fileName, m_text.Text);
        }

        private void SelectErrorLine()
        {
            if (m_errors.SelectedItem == null)
                return;
            int line = ((GarlaBexFileError)m_errors.SelectedItem).m_lineNumber - 1;
            if (line < 0 || line >= m_text.Lines.Length)
                return;
            m_text.Select(m_text.GetFirstCharIndexFromLine(line), m_text.Lines[line].Length);
            m_text.ScrollToCaret();
            m_text.Focus();
        }
    }
}
