/*
 * Captures the view state of a WinForms TreeView as lists of string ids: the selected node, the
 * expanded nodes and the rows currently on screen. It then reapplies that state to a tree that may
 * have been rebuilt. Ids come from two caller-supplied delegates: one for root nodes, and one that
 * also takes the parent's id. Only the expansion walks use the parent-aware delegate; selection
 * and visibility use the first delegate at every depth. The state can be written to and read from
 * XML, but the delegates are not stored. After reading, they must be set through DeserializeFixup
 * before Restore, which invokes them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// CyTypeMapper registers this class under this GUID when it scans an assembly marked with
    /// CyTypeMapperAssembly. A second mapped type with the same GUID makes the scan throw.
    /// </summary>
    [CyTypeMapper]
    [Guid("3D96125F-AFDF-4b7c-AF21-DB2CC52C1BE5")]
    public class CyTreeState : IXmlSerializable
    {
        // saving
        public delegate string MakeUniqueIdDelegate(TreeNode node);
        /// <summary>
        /// Builds a descendant's id from the node and the id already computed for its parent, so
        /// ids can be chained down the tree during a walk.
        /// </summary>
        public delegate string MakeUniqueIdwithParentIdDelegate(TreeNode node, string parentNodeId);

        /// <summary>
        /// Used before reading from XML; both delegates and the selected id stay null until set.
        /// </summary>
        public CyTreeState() : this(null, null) { }
        public CyTreeState(MakeUniqueIdDelegate idMaker, MakeUniqueIdwithParentIdDelegate idMakerWithParentId)
        {
            m_selectedPath = null;
            m_expandedNodes = new List<string>();
            m_visibleNodes = new List<string>();

            m_idMaker = idMaker;
            m_idMakerWithParentId = idMakerWithParentId;
        }

        /// <summary>
        /// With no selection, String.Empty is stored; SetSelectedNode later treats that as nothing
        /// to select.
        /// </summary>
        private CyTreeState(TreeView tree, MakeUniqueIdDelegate idMaker, MakeUniqueIdwithParentIdDelegate idMakerWithParentId)
        {
            m_idMaker = idMaker;
            m_idMakerWithParentId = idMakerWithParentId;
            m_selectedPath = tree.SelectedNode != null ? m_idMaker(tree.SelectedNode) : String.Empty;

            m_expandedNodes = new List<string>();
            GetExpanedNodes(tree, m_expandedNodes);

            m_visibleNodes = new List<string>();
            GetVisibleNodes(tree, m_visibleNodes);
        }

        internal string SelectedNodeId
        {
            get { return m_selectedPath; }
        }

        internal IEnumerable<string> ExpandedNodes
        {
            get { return m_expandedNodes; }
        }

        internal IEnumerable<string> VisibleNodes
        {
            get { return m_visibleNodes; }
        }

        public static CyTreeState Save(TreeView tree, MakeUniqueIdDelegate idMaker, MakeUniqueIdwithParentIdDelegate idMakerWithParentNodeId)
        {
            return new CyTreeState(tree, idMaker, idMakerWithParentNodeId);
        }

        /// <summary>
        /// Selection is made first. Expansion then sets or clears every node. Scrolling runs last,
        /// once expansion has settled where each row sits.
        /// </summary>
        public static void Restore(TreeView tree, CyTreeState state)
        {
            SetSelectedNode(tree, state);
            SetExpanedNodes(tree, state);
            tree.EndUpdate();
            SetVisibleNodes(tree, state);
        }

        /// <summary>
        /// Supplies the root-level id maker, which is lost in XML. Every restore step calls it.
        /// </summary>
        public void DeserializeFixup(MakeUniqueIdDelegate idMaker)
        {
            m_idMaker = idMaker;
        }

        /// <summary>
        /// Supplies the parent-aware id maker. Restore calls it once any root node has children.
        /// </summary>
        public void DeserializeFixup(MakeUniqueIdwithParentIdDelegate idMakerWithParentNodeId)
        {
            m_idMakerWithParentId = idMakerWithParentNodeId;
        }

        // expanded nodes
        private void GetExpanedNodes(TreeView tree, List<string> expandedNodes)
        {
            expandedNodes.Clear();
            foreach (TreeNode node in tree.Nodes)
            {
                _getExpandedNodes(node, expandedNodes);
            }
        }

        /// <summary>
        /// The root's id comes from m_idMaker and is handed down, so descendants are named by the
        /// parent-aware delegate. Children are visited even when their parent is collapsed, so a
        /// nested expanded node is recorded under a collapsed ancestor.
        /// </summary>
        private void _getExpandedNodes(TreeNode node, List<string> expandedNodes)
        {
            string nodeId = m_idMaker(node);
            if (node.IsExpanded)
            {
                expandedNodes.Add(nodeId);
            }
            foreach (TreeNode childNode in node.Nodes)
            {
                _getExpandedNodes(childNode, nodeId, expandedNodes);
            }
        }

        private void _getExpandedNodes(TreeNode node, string parentNodeId, List<string> expandedNodes)
        {
            string nodeId = m_idMakerWithParentId(node, parentNodeId);
            if (node.IsExpanded)
            {
                expandedNodes.Add(nodeId);
            }
            foreach (TreeNode childNode in node.Nodes)
            {
                _getExpandedNodes(childNode, nodeId, expandedNodes);
            }
        }

        private static void SetExpanedNodes(TreeView tree, CyTreeState state)
        {
            foreach (TreeNode node in tree.Nodes)
            {
                _setExpandedNodes(node, state);
            }
        }

        private static void CheckTreesExpandedNodes(TreeNode node, CyTreeState state)
        {
            if (!state.m_expandedNodes.Contains(state.m_idMaker(node)))
            {
                CollapseNode(node);
            }
            foreach (TreeNode childNode in node.Nodes)
            {
                CheckTreesExpandedNodes(childNode, state);
            }
        }

        private static void CollapseNode(TreeNode node)
        {
            // A node that implements ICyTreeNode and reports IsCollapsible false stays expanded.
            // Collapse(true) leaves the descendants' own state untouched, and the recursive walk
            // then sets each of them.
            if (!(node is ICyTreeNode) || ((ICyTreeNode)node).IsCollapsible)
            {
                node.Collapse(true);
            }
        }

        /// <summary>
        /// Mirrors the save walk, using the same delegate at each depth, so the computed ids match
        /// the saved ones. Each lookup is a linear List.Contains.
        /// </summary>
        private static void _setExpandedNodes(TreeNode node, CyTreeState state)
        {
            string nodeId = state.m_idMaker(node);
            if (state.m_expandedNodes.Contains(nodeId))
            {
                node.Expand();
            }
            else
            {
                CollapseNode(node);
            }
            foreach (TreeNode childNode in node.Nodes)
            {
                _setExpandedNodes(childNode, nodeId, state);
            }
        }

        private static void _setExpandedNodes(TreeNode node, string parentNodeId, CyTreeState state)
        {
            string nodeId = state.m_idMakerWithParentId(node, parentNodeId);
            if (state.m_expandedNodes.Contains(nodeId))
            {
                node.Expand();
            }
            else
            {
                CollapseNode(node);
            }
            foreach (TreeNode childNode in node.Nodes)
            {
                _setExpandedNodes(childNode, nodeId, state);
            }
        }

        // selected node
        private static void SetSelectedNode(TreeView tree, CyTreeState state)
        {
            // A null or empty id means nothing was selected, and the current selection is left
            // alone. The search is depth-first and stops at the first match. With the FullPath
            // makers, two children "X" under root "A" both give "A\X", so the first one wins.
            if (!String.IsNullOrEmpty(state.m_selectedPath))
            {
                foreach (TreeNode node in tree.Nodes)
                {
                    if (_setSelectedNode(node, state))
                    {
                        return;
                    }
                }
            }
        }

        private static bool _setSelectedNode(TreeNode node, CyTreeState state)
        {
            if (state.m_idMaker(node) == state.m_selectedPath)
            {
                // Sets the selection on the tree that owns the node.
                node.TreeView.SelectedNode = node;
                return true;
            }
            foreach (TreeNode child in node.Nodes)
            {
                if (_setSelectedNode(child, state))
                {
                    return true;
                }
            }
            return false;
        }

        // visible nodes making
        private void GetVisibleNodes(TreeView tree, List<string> visibleNodes)
        {
            visibleNodes.Clear();
            // Starts at TopNode, the first row shown, and steps in display order through
            // NextVisibleNode until a node reports it isn't visible, i.e. it lies past the bottom
            // of the view. An empty tree has no TopNode and yields an empty list.
            for (TreeNode node = tree.TopNode; node != null && node.IsVisible; node = node.NextVisibleNode)
            {
                visibleNodes.Add(m_idMaker(node));
            }
        }

        private static void SetVisibleNodes(TreeView tree, CyTreeState state)
        {
            // Collects, in depth-first order, every node whose id was on screen when saved. The
            // last one is brought into view before the first. Example: with saved rows C to H,
            // EnsureVisible(H) scrolls down to H, then EnsureVisible(C) scrolls back only if C is
            // off screen. If the view is as tall as at save time, both ends of the range are
            // shown.
            List<TreeNode> shouldBeVisible = new List<TreeNode>();
            foreach (TreeNode node in tree.Nodes)
            {
                GetNodesInTreeToMakeVisible(node, state, shouldBeVisible);
            }
            if (shouldBeVisible.Count > 0)
            {
                TreeNode lastNode = shouldBeVisible[shouldBeVisible.Count - 1];
                lastNode.EnsureVisible();
                TreeNode firstNode = shouldBeVisible[0];
                firstNode.EnsureVisible();
            }
        }

        private static void GetNodesInTreeToMakeVisible(TreeNode node, CyTreeState state, List<TreeNode> shouldBeVisible)
        {
            if (state.m_visibleNodes.Contains(state.m_idMaker(node)))
            {
                shouldBeVisible.Add(node);
            }
            foreach (TreeNode child in node.Nodes)
            {
                GetNodesInTreeToMakeVisible(child, state, shouldBeVisible);
            }
        }

        // id makers
        public static string pvt_FullPathIdMaker(TreeNode node)
        {
            return node.FullPath;
        }

        /// <summary>
        /// Ignores the parent id and returns the same FullPath, so ids match those of the
        /// one-argument maker at every depth.
        /// </summary>
        public static string pvt_FullPathIdMakerWithParentId(TreeNode node, string dummyParentNodeId)
        {
            dummyParentNodeId = string.Empty;
            return node.FullPath;
        }

        // unit testing
        public bool pvt_UnitTestEquivalencyCheck(CyTreeState state)
        {
            if (m_selectedPath != state.m_selectedPath)
            {
                return false;
            }
            if (m_expandedNodes.Count != state.m_expandedNodes.Count)
            {
                return false;
            }
            foreach (string nodeId in m_expandedNodes)
            {
                if (!state.m_expandedNodes.Contains(nodeId))
                {
                    return false;
                }
            }
            if (m_visibleNodes.Count != state.m_visibleNodes.Count)
            {
                return false;
            }
            foreach (string nodeId in m_visibleNodes)
            {
                if (!state.m_visibleNodes.Contains(nodeId))
                {
                    return false;
                }
            }
            if (m_idMaker != state.m_idMaker)
            {
                return false;
            }
            return true;
        }

        public List<string> pvt_VisibleNodesForUnitTesting
        {
            get { return m_visibleNodes; }
            // The setter stores a copy of the incoming list; the getter returns the live list.
            set { m_visibleNodes = new List<string>(value); }
        }

        // xml serialization
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// ReadTypeStartElement supplies the element name and version. Content is parsed only when
        /// it returns true, and only version 1 is known; any other version throws
        /// CyXmlUnknownVersion with the reader depth. The end-element check and advance run in
        /// either case. Neither delegate is set here.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            int version;
            string elementName;
            if (CyXmlSerializableTools.ReadTypeStartElement(reader, typeof(CyTreeState), out elementName, out version))
            {
                switch (version)
                {
                    case 1:
                        DeserializeVersion1(reader);
                        break;
                    default:
                        throw new CyXmlUnknownVersion(typeof(CyTreeState).ToString(), version, reader.Depth);
                }
            }
            CyXmlSerializableTools.CheckEndElement(reader, elementName);
            CyXmlSerializableTools.ReadToContent(reader);
        }

        public void WriteXml(XmlWriter writer)
        {
            // The selected id goes as an attribute on the type element, followed by the expanded
            // and visible lists. DeserializeVersion1 reads them back in this same order.
            CyXmlSerializableTools.WriteTypeStartElement(writer, typeof(CyTreeState), m_version);

            writer.WriteAttributeString(m_selectedPathName, m_selectedPath);
            CyXmlSerializableTools.WriteStringListNoCount(writer, m_expandedNodesName, m_expandedNodes);
            CyXmlSerializableTools.WriteStringListNoCount(writer, m_visibleNodesName, m_visibleNodes);

            writer.WriteEndElement();
        }

        private void DeserializeVersion1(XmlReader reader)
        {
            // The attribute must be read while the reader is still on the start element;
            // ReadToContent moves it on.
            m_selectedPath = reader[m_selectedPathName];
            CyXmlSerializableTools.ReadToContent(reader);

            m_expandedNodes = new List<string>(CyXmlSerializableTools.ReadStringListNoCount(reader, m_expandedNodesName));
            CyXmlSerializableTools.ReadToContent(reader);

            m_visibleNodes = new List<string>(CyXmlSerializableTools.ReadStringListNoCount(reader, m_visibleNodesName));
            CyXmlSerializableTools.ReadToContent(reader);
        }

        #endregion

        /// <summary>
        /// Written into every element. ReadXml accepts only this version, so changing it needs a
        /// matching case there.
        /// </summary>
        private static int m_version = 1;
        private const string m_selectedPathName = "SelectedPath";
        private const string m_expandedNodesName = "ExpandedNodes";
        private const string m_visibleNodesName = "VisibleNodes";
        /// <summary>
        /// Id of the selected node, or String.Empty when a saved tree had no selection.
        /// </summary>
        private string m_selectedPath;
        /// <summary>
        /// Root ids come from m_idMaker; deeper ids come from m_idMakerWithParentId.
        /// </summary>
        private List<string> m_expandedNodes;
        /// <summary>
        /// Ids of the rows on screen at save time, from the top down.
        /// </summary>
        private List<string> m_visibleNodes;
        private MakeUniqueIdDelegate m_idMaker;
        private MakeUniqueIdwithParentIdDelegate m_idMakerWithParentId;
    }
}
