using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Controls
{
    /// <summary>
    /// Tree view that keeps several selected nodes of one level: a Ctrl+click adds or removes a
    /// node of the first node's level, a plain click selects that node alone.
    /// </summary>
    public class CyMultiTreeView : CyTreeView
    {
        private readonly List<TreeNode> m_selected = new List<TreeNode>();
        private bool m_toggle;

        public bool MultiSelect { get; set; }

        /// <summary>
        /// The selected nodes, in the order they were picked; null when nothing is selected.
        /// </summary>
        public IList<TreeNode> SelectedNodes
        {
            get { return m_selected.Count > 0 ? m_selected.AsReadOnly() : null; }
        }

        /// <summary>
        /// Level of the selected nodes, -1 when nothing is selected.
        /// </summary>
        public int SelectedLevel
        {
            get { return m_selected.Count > 0 ? m_selected[0].Level : -1; }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            m_toggle = MultiSelect && (ModifierKeys & Keys.Control) == Keys.Control && e.Node != null &&
                m_selected.Count > 0 && e.Node.Level == m_selected[0].Level;
            base.OnBeforeSelect(e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            if (!m_toggle)
            {
                PaintSelection(false);
                m_selected.Clear();
            }
            if (e.Node != null)
            {
                if (m_toggle && m_selected.Contains(e.Node) && m_selected.Count > 1)
                {
                    m_selected.Remove(e.Node);
                    e.Node.BackColor = BackColor;
                    e.Node.ForeColor = ForeColor;
                }
                else if (!m_selected.Contains(e.Node))
                    m_selected.Add(e.Node);
            }
            m_toggle = false;
            PaintSelection(true);
            base.OnAfterSelect(e);
        }

        private void PaintSelection(bool selected)
        {
            foreach (TreeNode node in m_selected)
            {
                node.BackColor = selected ? SystemColors.Highlight : BackColor;
                node.ForeColor = selected ? SystemColors.HighlightText : ForeColor;
            }
        }
    }
}
