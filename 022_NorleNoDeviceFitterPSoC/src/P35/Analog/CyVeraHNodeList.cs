/*
 * Holds graph nodes as the sites of one routing step and implements the site-list operations on
 * them. GatherNodes builds the list from a signal's target ports. The coloring methods write a
 * brand id into each node's data. AcquireAt moves an entry to another list and leaves a null hole,
 * which Burp later compacts. MaybeStripRestrictions clears the per-routing barrier tags that
 * MaybeApplyRestrictions set.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Extensions.Common;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Analog;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    [CLSCompliant(false)]
    internal class CyVeraHNodeList : List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>, ICyVeraSiteList, ICyCacheable<CyVeraHNodeList>
    {
        private const int INIT_SIZE = 7;

        public CyVeraHNodeList()
            : base(INIT_SIZE)
        {}

        public CyVeraHNodeList(int size)
            : base(size)
        {}

        internal CyVeraHNodeList(IEnumerable<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> collection)
            : base(collection)
        {}


        #region ICyCacheable Members

        public void RecycleClean(CyVeraCache cache)
        {
            Clear();
        }

        CyVeraHNodeList m_next = null;
        public CyVeraHNodeList RecycleNext 
        {
            get { return m_next; }
            set { m_next = value; }
        }

        #endregion


        #region ICyVeraSiteList Members

        public bool IsEmpty { get { return (Count == 0); } }

        public List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> Items { get { return this; } }

        /// <summary>
        /// Adds each distinct non-null node to nodeList, using the node's IsVisited flag as the
        /// seen marker. It then clears that flag on every node in nodeList. Flags must be false on
        /// entry, and a node already in nodeList is not skipped. Example: entries A, null, B, A add
        /// A and B.
        /// </summary>
        public void GetUniqueNodes(ICollection<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> nodeList)
        {
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in Items)
            {
                if (node != null)
                {
                    if (!node.Data.IsVisited)
                    {
                        nodeList.Add(node);
                        node.Data.IsVisited = true;
                    }
                }
            }

            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in nodeList)
            {
                node.Data.IsVisited = false;
            }
        }

        public void AcquireAt(ICyVeraSiteList _provider, int index)
        {
            // provider must be a CyVeraHNodeList, or the cast gives null and indexing throws. The
            // null left behind keeps the provider's indexes stable until Burp.
            CyVeraHNodeList provider = _provider as CyVeraHNodeList;
            this.Add(provider[index]);
            provider[index] = null;
        }

        public bool IsNotNull(int index)
        {
            return (this[index] != null);
        }

        public bool IsBackStop(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            if (node.Data.IsSource  ) return true;
            if (node.Data.IsGathered) return true;
            return false;
        }

        public void Burp()
        {
            // Walks backward so that RemoveAt does not shift the indexes still to be visited.
            for (int index = Count - 1; index >= 0; index--)
            {
                if (this[index] == null) this.RemoveAt(index);
            }
        }

        public void BringOutYourDead(ICyVeraSiteList harvest) {}

        /// <summary>
        /// A brandIdToTry of 0 gives each node its own index as its brand, so three nodes get 0, 1
        /// and 2. Any other value is written to every node. Entries must not be null.
        /// </summary>
        public void ColorAsNeeded(int brandIdToTry)
        {
            for (int index = 0; index < Count; index++)
            {
                int brandId = (brandIdToTry == 0) ? index : brandIdToTry;

                this[index].Data.BrandId = brandId;
            }
        }

        public void ColorAsSources()
        {
            ColorAsNeeded(-1);
        }

        public void UnColorAsSources()
        {
            ColorAsNeeded(-2);
        }
        public void ColorAsTargets(CyVeraRoute mainRoute, CyVeraRoute sideRoute, ICyVeraSiteList harvest, CyVeraRouter router)
        {
            ColorAsNeeded(0);
        }

        public void UnColorAsTargets()
        {
            ColorAsNeeded(-2);
        }

        /// <summary>
        /// Collects the distinct graph nodes behind a signal's target ports, taking the list from
        /// cache when one is given. A port counts only when its component's carrier is an
        /// ICyAnalogBox. When that box has no node for the port name, the port is passed to
        /// apr.InvalidGraph with a message naming the port and box, and nothing is added for it.
        /// </summary>
        internal static CyVeraHNodeList GatherNodes(CySignal signal, CyVeraCache cache)
        {
            CyVeraHNodeList retval = (cache != null)
                                       ? cache.GrabHNodeList()
                                       : new CyVeraHNodeList();

            // The list is empty here, so the new capacity cannot fall below Count. Duplicates and
            // skipped ports can leave it larger than needed.
            retval.Capacity = signal.Targets.Count;

            // Remembers nodes already added, so a node shared by several target ports appears only
            // once.
            Dictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, bool> scrub =
                new Dictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, bool>();

            foreach (CyPort port in signal.Targets)
            {
                ICyAnalogBox box = port.Comp.Carrier as ICyAnalogBox;

                if (box != null)
                {
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = box.GetVeraNode(port.Name);

                    if (node != null)
                    {
                        if (!scrub.ContainsKey(node))
                        {
                            retval.Add(node);
                            scrub.Add(node, true);
                        }
                    }
                    else
                    {
                        apr.InvalidGraph(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName,
                                         String.Format("No node for port \"{0}\" on box \"{1}\"",
                                                       port.QualifiedName,
                                                       port.Comp.Carrier.Name));
                    }
                }
                else
                {
                    NorleNo.Device.FitterPSoC.Common.Arch.CyPkCell pkCell = port.Comp as NorleNo.Device.FitterPSoC.Common.Arch.CyPkCell;

                    if (pkCell != null)
                    {
                        bool zero = pkCell.IsVeraAnalogControl;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Concatenates each node's leg text with no separator.
        /// </summary>
        public string GetLegs()
        {
            StringBuilder buffer = new StringBuilder();
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in this)
            {
                buffer.Append(CyVeraNodeData.GetLeg(node));
            }

            return buffer.ToString();
        }

        /// <summary>
        /// Tags each node that has no barrier tag. Each entry whose node already had a tag is
        /// replaced with null, and this includes a second occurrence of a node tagged earlier in
        /// this loop. Example: untagged entries A, B, A leave A, B, null. Entries must be non-null.
        /// </summary>
        internal void MaybeApplyRestrictions()
        {
            for (int index = 0; index < Count; index++)
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = this[index];

                if (node.Data.AsBarrierNow == null) node.Data.AsBarrierNow = "[ConditionalBarrier]";
                else this[index] = null;        // Invalidate this node for this routing
            }
        }

        /// <summary>
        /// Skips the null holes left by MaybeApplyRestrictions. A node behind a hole loses its tag
        /// here only if another entry still points at it.
        /// </summary>
        internal void MaybeStripRestrictions()
        {
            for (int index = 0; index < Count; index++)
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = this[index];

                if (node != null) node.Data.AsBarrierNow = null;    // clear per routing restriction
            }
        }
        #endregion
    }
}
