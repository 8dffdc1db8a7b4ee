/*
 * Forms the inner nodes of the diff tree. Each node holds property diff items and child nodes, and
 * it works out activity, mergeability and checked state by searching both lists recursively. Merge
 * walks the tree, applying each selected item and recursing into every child.
 */
using System;
using System.Collections.Generic;

namespace CapSense
{
    public abstract class CyDiffNodeBase : CyDiffItemBase
    {
        #region Fields

        protected readonly List<CyDiffItem> m_subItems;
        /// <summary>
        /// This field is not readonly, so a subclass constructor can replace the list.
        /// </summary>
        protected List<CyDiffNodeBase> m_subNodes;

        #endregion Fields

        #region CyDiffView Constructors

        protected CyDiffNodeBase()
        {
            m_subItems = new List<CyDiffItem>();
            m_subNodes = new List<CyDiffNodeBase>();
        }
        #endregion CyDiffView Constructors

        #region CyDiffView Properties

        public override Boolean IsActive
        {
            get
            {
                // A node is active when any of its items or any descendant node differs. With no
                // items and no children it is inactive.
                if (m_subItems.Exists(item => item.IsActive))
                    return true;
                return m_subNodes.Exists(node => node.IsActive);
            }
        }

        public IEnumerable<CyDiffItem> SubItems
        {
            get { return this.m_subItems; }
        }

        public IEnumerable<CyDiffItem> UserSubItems
        {
            // Both User filters return new lists that hold only the entries with user-side
            // differences.
            get { return m_subItems.FindAll(item => item.HasUserDiff); }
        }

        public IEnumerable<CyDiffNodeBase> SubNodes
        {
            get { return this.m_subNodes; }
        }

        public IEnumerable<CyDiffNodeBase> UserSubNodes
        {
            get { return m_subNodes.FindAll(node => node.HasUserDiff); }
        }

        public Boolean HasSubElements
        {
            get { return (m_subItems.Count > 0 || m_subNodes.Count > 0); }
        }

        public Boolean HasCheckedItems
        {
            get
            {
                // Searches the node's own items first, then descends into child nodes. The first
                // checked item found anywhere ends the search.
                if (m_subItems.Find(item => item.IsSelected) != null)
                    return true;

                return m_subNodes.Find(node => node.HasCheckedItems) != null;
            }
        }

        #endregion CyDiffView Properties

        #region CyDiffView Methods

        public override Boolean IsMergeable(CyEMergeStrategy strategy)
        {
            return (m_subItems.Find(item => item.IsMergeable(strategy)) != null ||
                    m_subNodes.Find(node => node.IsMergeable(strategy)) != null);
        }

        public override void Merge(CyEMergeStrategy strategy)
        {
            foreach (var item in m_subItems)
            {
                // Only selected items are merged, and each one is still filtered by the strategy
                // inside its own Merge.
                if (item.IsSelected)
                    item.Merge(strategy);
            }

            foreach (var node in m_subNodes)
            {
                // Child nodes are entered regardless of their own selection, because their items
                // apply the selection check themselves.
                node.Merge(strategy);
            }
        }
        #endregion CyDiffView Methods
    }
}
