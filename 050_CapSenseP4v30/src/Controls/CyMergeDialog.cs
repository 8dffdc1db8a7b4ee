/*
 * Builds a check-box tree that mirrors the diff tree passed to SetRootNode. Each tree node keeps
 * its diff object in Tag. Ticking a box writes the state straight to that object, and nothing is
 * merged until the dialog closes. Closing with OK calls Merge on the root, which acts on whatever
 * check flags are set at that moment.
 */
using System.Windows.Forms;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Shows the differences between the values the tuner saved and the current ones as a tree of
    /// widgets, sensors and parameters with check boxes; OK merges the checked ones.
    /// </summary>
    public class CyMergeDialog : Form
    {
        private readonly TreeView m_tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true };
        private CyDiffRootNode m_rootNode;

        public CyMergeDialog()
        {
            Text = ResourceGen.TunerMergeWidgetParamsHeader;
            Width = 500;
            Height = 400;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(m_tree);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            // Only the node that was clicked changes. A parent's tick is not passed on to its
            // children here.
            m_tree.AfterCheck += delegate(object sender, TreeViewEventArgs e) { ((CyDiffItemBase)e.Node.Tag).IsChecked = e.Node.Checked; };
        }

        public void SetRootNode(CyDiffRootNode rootNode)
        {
            m_rootNode = rootNode;
            m_tree.Nodes.Clear();
            m_tree.Nodes.Add(CreateNode(rootNode));
            m_tree.ExpandAll();
        }

        private static TreeNode CreateNode(CyDiffNodeBase node)
        {
            TreeNode treeNode = new TreeNode(node.DisplayName) { Tag = node, Checked = node.IsChecked };
            // Only active sub-nodes and items appear, built recursively down the diff tree.
            foreach (CyDiffNodeBase subNode in node.ActiveSubNodes)
                treeNode.Nodes.Add(CreateNode(subNode));
            foreach (CyDiffItem item in node.ActiveSubItems)
                treeNode.Nodes.Add(new TreeNode(string.Format("{0}: {1} -> {2}", item.DisplayName, item.DestValue, item.SrcValue))
                    { Tag = item, Checked = item.IsChecked });
            return treeNode;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Merge runs before the base close handling. Any other DialogResult, or having no
            // root, merges nothing.
            if (DialogResult == DialogResult.OK && m_rootNode != null)
                m_rootNode.Merge();
            base.OnFormClosing(e);
        }
    }
}
