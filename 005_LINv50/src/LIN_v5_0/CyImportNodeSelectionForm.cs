/*
 * Builds a list-box chooser in code: the caller sets the title through setWindowHeader, shows the
 * form and, on OK, reads the chosen node by index or by name.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace LIN_v5_0
{
    /// <summary>
    /// Asks which node of an LDF/NCF file to import; OK is enabled once a node is chosen. The
    /// first node is chosen at the start.
    /// </summary>
    public class CyImportNodeSelectionForm : Form
    {
        private readonly ListBox m_nodes = new ListBox { Dock = DockStyle.Fill };
        private readonly Button m_ok = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };

        public CyImportNodeSelectionForm(Collection<string> nodeNames)
        {
            Size = new Size(320, 280);
            StartPosition = FormStartPosition.CenterParent;
            // A null collection leaves the list empty, so no node can be chosen and OK stays
            // disabled.
            if (nodeNames != null)
                foreach (string name in nodeNames)
                    m_nodes.Items.Add(name);
            // The handler is attached before the first item is selected so that this initial
            // selection already enables OK. OK is switched off before that, so an empty list
            // leaves it disabled.
            m_nodes.SelectedIndexChanged += (s, e) => m_ok.Enabled = m_nodes.SelectedIndex >= 0;
            m_ok.Enabled = false;
            if (m_nodes.Items.Count > 0)
                m_nodes.SelectedIndex = 0;
            // Double-clicking closes the form with OK, as the button does; with nothing selected
            // the double-click does nothing.
            m_nodes.DoubleClick += (s, e) => { if (m_nodes.SelectedIndex >= 0) { DialogResult = DialogResult.OK; } };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(m_ok);
            Controls.Add(m_nodes);
            Controls.Add(buttons);
            // Enter presses OK and Esc presses Cancel.
            AcceptButton = m_ok;
            CancelButton = cancel;
        }

        public string setWindowHeader { set { Text = value; } }

        /// <summary>
        /// Gives -1 when no node is selected; the name below is then null.
        /// </summary>
        public int getSelectedNodeIndex { get { return m_nodes.SelectedIndex; } }

        public string getSelectedNodeName { get { return (string)m_nodes.SelectedItem; } }
    }
}
