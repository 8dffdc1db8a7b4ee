#region

using System;
using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    [DebuggerDisplay("node = {Node.Id}, dest = {m_destPartIdx}")]
    internal class CyPkFMMove<N, E>
    {
        /// <summary>
        /// Starts infeasible so Init performs the full feasibility check and swap search.
        /// </summary>
        public CyPkFMMove(CyHGraphNode<N, E> node, int dest, CyPkFMSolver<N, E> solver) 
            : this(node, dest, null, 0, solver)
        {
            IsFeasible = false; // This is a speculative move
        }

        /// <summary>
        /// Moves built here are treated as already feasible, so Init does nothing for them.
        /// </summary>
        private CyPkFMMove(CyHGraphNode<N, E> node, int dest, CyHGraphNode<N, E> swap, int src, CyPkFMSolver<N, E> solver)
        {
            m_destPartIdx = dest;
            m_srcPartIdx = src;
            Node = node;
            SwapNode = swap;
            IsFeasible = true;
            m_solver = solver;
        }

        /// <summary>
        /// Perform feasibility check, find possible swaps if required.
        /// </summary>
        public void Init()
        {
            // If the move is feasible, no further initialization is necessary
            if (IsFeasible)
            {
                return;
            }

            CyVector<ICyPkFMPartition<N, E>> partitioning = m_solver.Partitioning;

            // Find the source partition, its now required since we didnt record it previously
            m_srcPartIdx = m_solver.NodeToPartMap[Node];

            // If we move the node out of the partition does is satisfy the source partitions remove constraint.
            if (!partitioning[m_srcPartIdx].CanRemove(Node))
            {
                IsFeasible = false;
                return;
            }

            // If we could add the node to the dst partition then a simple one way move is possible
            if (partitioning[m_destPartIdx].CanAdd(Node))
            {
                IsFeasible = true;
                return;
            }

            // Find any node in the destination partition that we could swap with

            CyVector<CyHGraphNode<N, E>> swapCandidates = partitioning[m_destPartIdx].TrySwap(Node);
            CyHGraphNode<N, E> toRemove = Node;

            if (swapCandidates != null)
            {
                // Keeps only candidates the source partition accepts in exchange for this node.
                swapCandidates.RemoveAll((toAdd) => !(partitioning[m_srcPartIdx].CanSwap(toAdd, toRemove)));
            }
            

            if (swapCandidates == null || swapCandidates.Count == 0)
            {
                IsFeasible = false;
                return;
            }

            // Pick the best swap node
            SwapNode = GetBestSwap(swapCandidates);
            IsFeasible = true;
        }

        #region CyPkFMMove

        /// <summary>
        /// Move information.
        /// </summary>
        public CyHGraphNode<N, E> Node { get; private set; }
        public CyHGraphNode<N, E> SwapNode { get; private set; }

        public int SrcPartIdx
        {
            get { return m_srcPartIdx; }
        }

        public int DestPartIdx
        {
            get { return m_destPartIdx; }
        }

        #endregion

        /// <summary>
        /// Final check if this move is feasible or not.
        /// </summary>
        public bool IsFeasible { get; private set; }

        /// <summary>
        /// If this move is a swap then we need to both move our Node to the dst partition
        /// and move the other node (@link SwapNode) to the source partion;
        /// </summary>
        public bool IsSwap
        {
            get { return SwapNode != null; }
        }

        /// <summary>
        ///  Commit to this move, updating our solver state and partition data structures.
        /// </summary>
        public void Apply()
        {
            // The map is updated before the partitions, while MoveWith still reads the source
            // partition.
            UpdatePartitionMap(false);
            CyVector<ICyPkFMPartition<N, E>> partitioning = m_solver.Partitioning;

            if (!IsSwap)
            {
                partitioning[m_srcPartIdx].Remove(Node);
                partitioning[m_destPartIdx].Add(Node);
            }
            else
            {
                // Each partition swaps in both directions, so a swap never needs a plain add that
                // would fail capacity checks.
                partitioning[m_destPartIdx].Swap(Node, SwapNode);
                partitioning[m_srcPartIdx].Swap(SwapNode, Node);
            }
        }

        /// <summary>
        /// Update the partition mapping to either reflect our move, or undo it, without
        /// actually manipulting the partitions themselves.
        /// </summary>
        /// <param name="revert">False for applying the move, true for undoing the move.</param>
        private void UpdatePartitionMap(bool revert)
        {
            CyDictionary<CyHGraphNode<N, E>, int> partitionMap = m_solver.NodeToPartMap;
            CyVector<ICyPkFMPartition<N, E>> partitioning = m_solver.Partitioning;

            // Every node linked to this one is remapped with it, so gain and cost treat the linked
            // group as one unit.
            CyVector<CyHGraphNode<N, E>> moveWith = partitioning[SrcPartIdx].MoveWith(Node);
            
            // Move all nodes that are linked to this one to our new partition.
            int newPart, oldPart;
            if (revert)
            {
                newPart = m_srcPartIdx;
                oldPart = m_destPartIdx;
            }
            else
            {
                newPart = m_destPartIdx;
                oldPart = m_srcPartIdx;
            }

            foreach (CyHGraphNode<N, E> link in moveWith)
            {
                partitionMap[link] = newPart;
            }

            //Handle swap if this is one
            {
                if (IsSwap)
                {
                    // The swap node's group is taken from the source partition; the partitions
                    // have not changed yet, so this lookup runs before the swap.
                    moveWith = partitioning[SrcPartIdx].MoveWith(SwapNode);
                    foreach (CyHGraphNode<N, E> link in moveWith)
                    {
                        partitionMap[link] = oldPart;
                    }
                }
            }
        }

        private CyHGraphNode<N, E> GetBestSwap(CyVector<CyHGraphNode<N, E>> candidates)
        {
            CyHGraphNode<N, E> retVal = null;
            int bestGain = Int32.MinValue;
            foreach (CyHGraphNode<N, E> node in candidates)
            {
                // Each candidate is scored as a complete swap move with its gain measured
                // directly.
                var swap = new CyPkFMMove<N, E>(Node, m_destPartIdx, node, m_srcPartIdx, m_solver);
                int swapGain = swap.ComputeGain();
                if (swapGain > bestGain)
                {
                    bestGain = swapGain;
                    retVal = node;
                }
            }
            return retVal;
        }

        #region Metrics

        /// <summary>
        /// Calculates the gain of moving this node to the target partition.
        /// </summary>
        /// <returns>The total number of edges connected to the moved node
        /// either entering or leaving its new partition.
        /// </returns>
        public int ComputeGain()
        {
            // First compute the cost for the current solution
            int startCost = m_solver.ComputeSolnCost();

            // Now apply the move
            UpdatePartitionMap(false);

            // Find the difference from this new solution to our original solution
            int endCost = m_solver.ComputeSolnCost();

            // Revert the move
            UpdatePartitionMap(true);

            return startCost - endCost;
        }

        #endregion

        #region Utility
        /// <summary>
        /// Compute the opposite side of this move. For example, if this move moved
        /// node x from partition a to partition b then this function would produce a move
        /// that moves node x from partition b to partition a.
        /// </summary>
        /// <returns></returns>
        public CyPkFMMove<N, E> GetInverse()
        {
            if (!IsSwap)
            {
                // The inverse sends the node back and swaps the source and destination indexes.
                return new CyPkFMMove<N, E>(Node, m_srcPartIdx, null, m_destPartIdx, m_solver);
            }
            else
            {
                // For a swap the inverse moves the swap node back out of the source partition,
                // swapping it with the original node, so both return.
                return new CyPkFMMove<N, E>(SwapNode, m_destPartIdx, Node, m_srcPartIdx, m_solver);
            }
        }

        public void Dump(TextWriter log)
        {
            log.WriteLine("Move {0} from {1} to {2}", Node.Id, m_srcPartIdx, m_destPartIdx);
            log.Write("     Swap With: ");
            if (SwapNode != null)
            {
                log.Write("" + SwapNode.Id + "  ");
            }
            else
            {
                log.Write("nothing");
            }
            log.WriteLine();
        }

        #endregion

        #region Instance fields

        private CyPkFMSolver<N, E> m_solver;
        private int m_srcPartIdx;
        private int m_destPartIdx;

        #endregion
    }
}
