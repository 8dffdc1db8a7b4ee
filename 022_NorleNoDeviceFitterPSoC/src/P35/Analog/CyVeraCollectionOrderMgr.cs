/*
 * Controls the order in which the analog router sees the routing graph, components, nets, muxes,
 * boxes and signal targets. Sorting happens only when the FT_VERA_STABLE_ROUTE_RESULT custom
 * option was set at construction; otherwise each collection keeps the order it was given.
 * Components and nets are copied into lists owned by this class and exposed through SortedComps
 * and SortedVeraNets. SortComponents or SortVeraNets must run before the matching property is
 * enumerated, because until then the backing list is null.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    internal class CyVeraCollectionOrderMgr
    {
        private List<CyComp> m_comps;
        private List<CyVeraNet> m_nets;

        #region Properties

        /// <summary>
        /// Yields lazily from the current list. A later call to SortComponents replaces the list,
        /// but does not change one that is already being enumerated.
        /// </summary>
        public IEnumerable<CyComp> SortedComps
        {
            get
            {
                foreach (CyComp comp in m_comps)
                {
                    yield return comp;
                }
            }
        }

        public IEnumerable<CyVeraNet> SortedVeraNets
        {
            get
            {
                foreach (CyVeraNet net in m_nets)
                {
                    yield return net;
                }
            }
        }

        public bool RequireSorting
        {
            get;
            private set;
        }

        #endregion

        public CyVeraCollectionOrderMgr(CyOptions options)
        {
            ProcessOption(options);
        }

        /// <summary>
        /// Reorders the graph in place by edge name and node name. When sorting is off, the graph
        /// is left untouched.
        /// </summary>
        public void SortARG(CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> arg)
        {
            if (RequireSorting)
            {
                arg.OrderNodesEdges(
                    CompareEdges,
                    CompareNodes);
            }
        }

        /// <summary>
        /// Always copies the components. When sorting is on, it orders them with the
        /// culture-sensitive string CompareTo on their names.
        /// </summary>
        public void SortComponents(CyCompMgr compMgr)
        {
            m_comps = new List<CyComp>(compMgr);

            if (RequireSorting)
                m_comps.Sort(CompareComps);
        }

        public void SortVeraNets(ICollection<CyVeraNet> veraNets)
        {
            m_nets = new List<CyVeraNet>(veraNets);

            if (RequireSorting)
                m_nets.Sort(CompareNets);
        }

        /// <summary>
        /// Unlike components and nets, the caller's mux list is sorted in place and is not copied.
        /// </summary>
        public void SortVeraMuxes(List<CyVeraMux> veraMuxes)
        {
            if (RequireSorting)
                veraMuxes.Sort(CompareMuxes);
        }

        /// <summary>
        /// When sorting is on, it returns a new insertion-sorted list. When sorting is off, it
        /// returns the same sequence it was given.
        /// </summary>
        public IEnumerable<CyBox> SortBoxes(IEnumerable<CyBox> boxes)
        {
            if (RequireSorting)
            {
                IList<CyBox> boxeList = new List<CyBox>(boxes);

                InsertionSort(boxeList, CompareBoxes);

                return boxeList;
            }
            else
            {
                return boxes;
            }
        }

        public IList<CyPort> SortSignalTargets(IList<CyPort> targets)
        {
            if (RequireSorting)
            {
                List<CyPort> sorted = new List<CyPort>(targets);
                sorted.Sort(CompareTargets);
                return sorted;
            }
            else
                return targets;
        }

        /// <summary>
        /// Works in place. Each element from index 1 onward is compared backward: earlier elements
        /// that it is less than or equal to shift up one slot, and it lands just after the first
        /// smaller one, or at index 0. For example, [3,1,2] becomes [1,3,2] and then [1,2,3]. An
        /// element equal to an earlier one ends up before it.
        /// </summary>
        public static void InsertionSort<T>(IList<T> tobeSorted, Comparison<T> comparison)
        {
            //Idea from http://www.algolist.net/Algorithms/Sorting/Insertion_sort
            for (int i = 1; i < tobeSorted.Count; i++)
            {
                T value = tobeSorted[i];
                for (int j = i - 1; j >= 0; j--)
                {
                    if (comparison(value, tobeSorted[j]) <= 0)
                    {
                        tobeSorted[j + 1] = tobeSorted[j];
                        if (j == 0)
                            tobeSorted[j] = value;
                    }
                    else
                    {
                        tobeSorted[j + 1] = value;
                        break;
                    }
                }
            }
        }

        private static int CompareNodes(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node1, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node2)
        {
            return node1.Data.Name.CompareTo(node2.Data.Name);
        }

        private static int CompareEdges(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge1, CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge2)
        {
            return edge1.Data.Name.CompareTo(edge2.Data.Name);
        }

        private static int CompareComps(CyComp comp1, CyComp comp2)
        {
            return comp1.Name.CompareTo(comp2.Name);
        }

        private static int CompareNets(CyVeraNet net1, CyVeraNet net2)
        {
            return net1.Name.CompareTo(net2.Name);
        }

        private static int CompareMuxes(CyVeraMux mux1, CyVeraMux mux2)
        {
            return mux1.Name.CompareTo(mux2.Name);
        }
        
        private static int CompareBoxes(CyBox box1, CyBox box2)
        {
            return box1.CompareTo(box2);
        }

        private static int CompareTargets(CyPort target1, CyPort target2)
        {
            return target1.CompareTo(target2);
        }

        private void ProcessOption(CyOptions options)
        {
            // The option is read once here, so changing options later does not affect this
            // instance.
            RequireSorting = options.IsCustomArgSet((CyOptions.CustomOption)CyP3FitOptions.FT_VERA_STABLE_ROUTE_RESULT);
        }
    }
}
