using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Controls
{
    /// <summary>
    /// Tree view of the widget tab that keeps several selected nodes of one level: a Ctrl+click
    /// adds or removes a node of the selected level, a plain click selects that node alone.
    /// </summary>
    public class CyTreeView : TreeView
    {
        private List<TreeNode> m_selected = new List<TreeNode>();
        private bool m_toggle;

        /// <summary>The selected nodes in the order they were picked (null or empty: none).</summary>
        public List<TreeNode> SelectedNodes
        {
            get { return m_selected; }
            set
            {
                PaintSelection(false);
                m_selected = value ?? new List<TreeNode>();
                PaintSelection(true);
            }
        }

        /// <summary>Level of the selected nodes, -1 when nothing is selected.</summary>
        public int SelectedLevel
        {
            get { return m_selected.Count > 0 ? m_selected[0].Level : -1; }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            m_toggle = (ModifierKeys & Keys.Control) == Keys.Control && e.Node != null &&
                m_selected.Count > 0 && e.Node.Level == m_selected[0].Level;
            base.OnBeforeSelect(e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            PaintSelection(false);
            if (!m_toggle)
                m_selected.Clear();
            if (e.Node != null)
            {
                if (m_toggle && m_selected.Contains(e.Node) && m_selected.Count > 1)
                    m_selected.Remove(e.Node);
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
