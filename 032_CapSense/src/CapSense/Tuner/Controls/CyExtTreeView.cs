/*
 * Wraps a CyCheckedTreeView under a toolbar whose buttons expand or collapse every node and check
 * or uncheck every node. Check All and Uncheck All walk the whole node tree with
 * SuspendCheckedEvent raised, then lower it and raise AfterCheckAll once. Selecting a single node
 * paints it with highlight colors and restores the tree's own colors on the node painted before.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CapSense.Tuner.Controls
{
    public partial class CyExtTreeView : UserControl
    {
        #region Constructors
        public CyExtTreeView()
        {
            InitializeComponent();
            // m_treeView exists only after InitializeComponent, so the handler is attached
            // afterwards.
            m_treeView.AfterSelect += new TreeViewEventHandler(m_treeView_AfterSelect);
        }
        #endregion

        #region Properties
        public CyCheckedTreeView TreeView
        {
            get { return this.m_treeView; }
        }

        public bool SuspendCheckedEvent { get; private set; }
        #endregion

        #region Events handling
        private void m_tsbExpandAll_Click(object sender, EventArgs e)
        {
            m_treeView.ExpandAll();
        }

        private void m_tsbCollapseAll_Click(object sender, EventArgs e)
        {
            m_treeView.CollapseAll();
        }

        private void m_tsbCheckAll_Click(object sender, EventArgs e)
        {
            // SuspendCheckedEvent stays true only for the recursive walk, and AfterCheckAll is
            // raised after it is lowered again.
            SuspendCheckedEvent = true;
            ChangeCheckedState(m_treeView.Nodes, true);
            SuspendCheckedEvent = false;

            // trigger event
            OnAfterCheckAllEvent();
        }

        private void m_tsbUncheckAll_Click(object sender, EventArgs e)
        {
            SuspendCheckedEvent = true;
            ChangeCheckedState(m_treeView.Nodes, false);
            SuspendCheckedEvent = false;

            // trigger event
            OnAfterCheckAllEvent();
        }

        /// <summary>
        /// Occurs after a Check All/Uncheck All button click on the <see cref="CyCheckedTreeView"/> object
        /// </summary>
        public TreeViewEventHandler AfterCheckAll;

        private void OnAfterCheckAllEvent()
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null call.
            TreeViewEventHandler handler = AfterCheckAll;
            if (handler != null)
            {
                // No single node applies to a check-all, so the argument carries a null node.
                handler(this, new TreeViewEventArgs(null));
            }
        }

        private void ChangeCheckedState(TreeNodeCollection nodes,
            bool checkState)
        {
            // Each node is set before its children, depth first, and an empty collection does
            // nothing.
            foreach (TreeNode node in nodes)
            {
                node.Checked = checkState;
                if (node.Nodes.Count > 0)
                {
                    ChangeCheckedState(node.Nodes, checkState);
                }
            }
        }

        public TreeNode m_previousSelectedNode;
        private void m_treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // With no node or several nodes selected, the colors are left as they are.
            if (m_treeView.SelectedNodes.Count != 1)
            {
                return;
            }

            if (m_previousSelectedNode != null)
            {
                m_previousSelectedNode.BackColor = m_treeView.BackColor;
                m_previousSelectedNode.ForeColor = m_treeView.ForeColor;
            }

            e.Node.BackColor = SystemColors.Highlight;
            e.Node.ForeColor = Color.White;
            m_previousSelectedNode = m_treeView.SelectedNode;
        }
        #endregion
    }
}
