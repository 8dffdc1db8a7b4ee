using System;
using System.Collections.Generic;
using System.Diagnostics;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    // A container for the gain buckets and movable cells.
    // Move operations happen on a per-cell instead of per-partition
    // basis so a lot of this code may appear complex.
    internal class CyP3FMGainContainer<N, E>
    {
        CyVector<ICyP3FMPartition<N, E>> m_partitioning;
        CyHyperGraph<N, E> m_graph;
        CyDictionary<CyHGraphNode<N, E>, CyPair<int, CyP3FMGainCell<N, E>>> m_nodeToPartGainMap;
        CyVector<CyP3FMGainCell<N, E>> m_gainCells;   // Cells that can be moved; sort of like the four linked-lists
        CyP3FMGainBktArray<N, E> m_gainBktArray;      // gain bucket array
        int m_maxGain;                                // The gain cell with the highest gain

        public CyP3FMGainContainer()
        {

        }

        public bool IsUncut(CyHGraphEdge<N, E> e)
        {
            // Needs at least one pin, since Nodes[0] is read unconditionally.
            bool retVal = true;
            int firstPartId = m_nodeToPartGainMap[e.Nodes[0]].First;
            for (int nodeI = 1; nodeI < e.Nodes.Count; nodeI++)
            {
                if (m_nodeToPartGainMap[e.Nodes[nodeI]].First != firstPartId)
                {
                    retVal = false;
                    break;
                }
            }

            return retVal;
        }
        // This method returns the partition that owns a cell.
        public ICyP3FMPartition<N, E> GetOwningPartition(CyHGraphNode<N, E> cell)
        {
            return m_partitioning[m_nodeToPartGainMap[cell].First];
        }

        // Chooses the best move from the mopve buckets, given Pmax.
        // Most of the time this is a trivial operation, as most of the time
        // the first move without the InfeasibleInPass flag set should be valid,
        // but there are situations in practice where we have to look harder.
        public CyP3FMMove<N, E> ChooseBestMove(int passId, CyBitSet locked)
        {
            CyP3FMMove<N, E> bestMove = GetMaxGainFeasibleMove(passId);
            if (bestMove == null)
                return null;

            // Each rejected move is flagged with passId, so the next scan skips it. The loop ends
            // because every iteration flags one more move, and the scan returns null once none are
            // left.
            while ((!bestMove.IsFeasible(GetOwningPartition(bestMove.GainCell.Vertex), m_partitioning)) ||
                    locked[bestMove.GainCell.Vertex.Id])
            {
                bestMove.InfeasibleInPass = passId;
                bestMove = GetMaxGainFeasibleMove(passId);

                if (bestMove == null)
                    return null;
            }
            return bestMove;
        }

        protected CyP3FMMove<N, E> GetMaxGainFeasibleMove(int passId)
        {
            // Scanning starts at m_maxGain, so that value must stay at or above the highest
            // non-empty bucket, or better moves are never seen.
            int idx = m_maxGain;

            CyLinkedList<CyP3FMMove<N, E>> curBucket;
            do
            {
                // Null means every remaining move has been flagged for this pass.
                if (idx < -m_gainBktArray.Pmax)
                    return null;

                curBucket = m_gainBktArray[idx];
                foreach (CyP3FMMove<N, E> move in curBucket)
                {
                    // Moves already flagged with this pass id are skipped, not removed, so they
                    // stay in their bucket for the next pass.
                    if (move.InfeasibleInPass != passId)
                        return move;
                }

                idx--;
            }
            while (true);

            // Not reached.
        }

        // Adds a new partitioning to the container and initializes the state of
        // the underlying move buckets.
        public void Init(CyHyperGraph<N, E> graph, CyVector<ICyP3FMPartition<N, E>> partitioning)
        {
            m_graph = graph;
            m_partitioning = partitioning;
            m_nodeToPartGainMap = new CyDictionary<CyHGraphNode<N, E>, CyPair<int, CyP3FMGainCell<N, E>>>();
            m_gainCells = new CyVector<CyP3FMGainCell<N, E>>();

            int maxDegree = 0, maxWeight = 0;
            // Initialize node to partition map.
            foreach (CyHGraphNode<N, E> cell in m_graph.Nodes)
            {
                // Null slots in the node collection are skipped and get no gain cell or moves.
                if (cell == null)
                    continue;

                if (cell.Edges.Count > maxDegree)
                    maxDegree = cell.Edges.Count;

                foreach (CyHGraphEdge<N, E> e in cell.Edges)
                {
                    if (e.Weight > maxWeight)
                        maxWeight = e.Weight;
                }

                // Assumes every cell is in some partition. The assignment two lines below reads
                // the map entry set here.
                for (int i = 0; i < m_partitioning.Count; i++)
                {
                    if (m_partitioning[i].Contains(cell))
                    {
                        m_nodeToPartGainMap[cell] = new CyPair<int, CyP3FMGainCell<N,E>>(i, null);
                        break;
                    }
                }

                CyP3FMGainCell<N, E> curGainCell = new CyP3FMGainCell<N, E>(cell);
                // Gain cells are kept in graph node order, which fixes the order moves enter
                // bucket 0.
                m_nodeToPartGainMap[cell].Second = curGainCell;

                // Need to maintain our own list of gain cells to be generic.
                m_gainCells.Add(curGainCell);
            }

            {
                // No single move can change by more than degree times heaviest weight. For
                // example, degree 4 and max weight 3 give Pmax = 12 and 25 buckets. Weights of
                // zero or less count as 1, matching the weight rule used in the gain updates.
                int pmax = maxDegree * (maxWeight > 0 ? maxWeight : 1); // weighted edges can swamp normal edges, so we factor it in
                m_gainBktArray = new CyP3FMGainBktArray<N, E>(pmax);
                // Moves start at gain 0. InitPass computes real gains later.
                m_maxGain = 0;

                GenerateInitialMoves();
            }
        }

        // Collapses all moves into buckets for gains 0, 1 and -1
        // In our hypergraph model, the initial gain is often distributed 
        // among all buckets for gains ranging from -maxDegree up to +maxDegree.
        // Per aldec's paper, we can improve the running time by squashing all these
        // moves into buckets for gain 0, 1 and -1.
        protected void CollapseMoves()
        {
            // Relies on m_maxGain being the highest non-empty bucket. Positive buckets above it
            // are assumed empty.
            for (int i = 1; i <= m_maxGain; i++)
            {
                while (m_gainBktArray[i].Count > 0)
                {
                    LinkedListNode<CyP3FMMove<N, E>> n = m_gainBktArray[i].First;
                    m_gainBktArray[i].RemoveFirst();
                    // Positive moves go to the front of bucket 0 and negative ones to the back.
                    // Moves that had higher gains are then still tried first.
                    m_gainBktArray[0].AddFirst(n);
                    n.Value.Gain = 0;
                }
            }

            for (int i = -1; i >= -m_gainBktArray.Pmax; i--)
            {
                while (m_gainBktArray[i].Count > 0)
                {
                    LinkedListNode<CyP3FMMove<N, E>> n = m_gainBktArray[i].First;
                    m_gainBktArray[i].RemoveFirst();
                    m_gainBktArray[0].AddLast(n);
                    n.Value.Gain = 0;
                }
            }

            // Every move now sits in bucket 0 with gain 0.
            m_maxGain = 0;
        }

        // Resets the container for another pass.
        // In this base class, that involves setting all statuses
        // to unlocked,etc.
        public void InitPass(int passId)
        {
            // Gains are rebuilt from zero each pass. Collapsing first keeps the buckets consistent
            // with the zeroed Gain fields.
            CollapseMoves();

            CyVector<int> partIdCounts = new CyVector<int>(); // for every net, counts how many nodes are in a part. 
            for (int i = 0; i < m_partitioning.Count; i++)
                partIdCounts.Add(0);

            // For every net
            foreach (CyHGraphEdge<N, E> e in m_graph.Edges.NonNull)
            {
                // The counts are reused per net and must be cleared, or counts from the previous
                // net leak in.
                for (int i = 0; i < m_partitioning.Count; i++)
                    partIdCounts[i] = 0;

                // Each node will have an Id to differentiate
                // partitions. We'll count how many nodes in each
                // partition...
                foreach (CyHGraphNode<N, E> n in e.Nodes)
                    partIdCounts[m_nodeToPartGainMap[n].First]++;

                foreach (int count in partIdCounts)
                {
                    // The net lies wholly in one partition. Moving any of its pins would cut it,
                    // so every move of every pin loses the weight.
                    if (count == e.Nodes.Count)
                    {
                        int weight = e.Weight > 0 ? e.Weight : 1;
                        foreach (CyHGraphNode<N, E> n in e.Nodes)
                            UpdateGain(passId, m_nodeToPartGainMap[n].Second, -weight);
                    }
                }

                // Then update the gain for moving the unique (or 'critical') cell.
                for (int partIdx = 0; partIdx < partIdCounts.Count; partIdx++)
                {
                    // Exactly one pin sits in partIdx. If all the other pins share one partition
                    // p, moving the lone pin to p uncuts the net, so only that move gains.
                    if (partIdCounts[partIdx] == 1)
                    {
                        CyHGraphNode<N, E> alone = e.Nodes.Find(n => m_nodeToPartGainMap[n].First == partIdx);
                        // Skips the lone pin when taking the reference partition from the first
                        // node.
                        int start = (e.Nodes[0] == alone ? 1 : 0);
                        int p = m_nodeToPartGainMap[e.Nodes[start]].First;
                        for (int k = start; k < e.Nodes.Count; k++)
                        {
                            CyHGraphNode<N, E> n = e.Nodes[k];
                            if (n != alone)
                            {
                                int p2 = m_nodeToPartGainMap[n].First;
                                if (p2 != p)
                                {
                                    p = -1;
                                    break;
                                }
                            }
                        }
                        if (p >= 0)
                        {
                            // uncut
                            int weight = e.Weight > 0 ? e.Weight : 1;
                            // Only the move toward p is credited. Moves of the lone pin to other
                            // partitions keep their gain.
                            UpdateGain(passId, m_nodeToPartGainMap[alone].Second, weight, p);
                        }
                    }
                }
            }
        }

        // Updates the gain bucket structures to reflect the (most recent)
        // given move. This incorporates the Fiduccia Mattheyses optimizations.
        public void UpdateForMove(CyP3FMMove<N, E> move, int passId)
        {
            // Must run before ApplyMove, because fromPartIdx is read from the map, which ApplyMove
            // overwrites.
            int fromPartIdx = m_nodeToPartGainMap[move.GainCell.Vertex].First;
            int toPartIdx = move.DestPartIdx;
            CyHGraphNode<N, E> v = move.GainCell.Vertex;

            // before ApplyMove, we're in the from state (not yet updated to the to state)
            foreach (CyHGraphEdge<N, E> net in move.GainCell.Vertex.Edges)
            {
                int weight = net.Weight > 0 ? net.Weight : 1;
                // The counts come from the partition objects, and the branches below assume they
                // still describe the state before the move.
                int fromOldPart = CountIncidentVerticesInPartition(net, m_partitioning[fromPartIdx]);
                int toOldPart = CountIncidentVerticesInPartition(net, m_partitioning[toPartIdx]);

                if (fromOldPart == net.Nodes.Count) // edge was all in the old part (fromPart)
                {
                    // Prior to this move, every pin of net n was in the same partition so we know
                    // that all modules belonging to net n have previously been transitioned to 
                    // a New_Part state. We now need to update all modules on net n that are also in a New_Part state
                    foreach (CyHGraphNode<N, E> p in net.Nodes)
                    {
                        if (p != v)
                            UpdateGain(passId, m_nodeToPartGainMap[p].Second, weight);
                    }
                }
                else if (fromOldPart == (net.Nodes.Count-1)) // edge is in part fromPartIdx
                {
                    // Although we don't store any explicit state, this step effectively
                    // results in the transition of the only move on net n with a To_Part
                    // state to a Critical state. So we need to find this move on net n that
                    // was previously marked as To_Part and update it now.
                    CyHGraphNode<N, E> other = null;
                    foreach (CyHGraphNode<N,E> p in net.Nodes) 
                    {
                        // Exactly one pin is outside fromPart in this case; the first one found is
                        // taken.
                        if (m_nodeToPartGainMap[p].First != fromPartIdx)
                        {
                            other = p;
                            break;
                        }
                    }
                    UpdateGain(passId, m_nodeToPartGainMap[other].Second, -weight, fromPartIdx);
                }

                if (toOldPart == (net.Nodes.Count - 1)) // edge is sole member of toParts part
                {
                    // Prior to this move, there was 1 pin of n in partition To 
                    // and all the other pins were in partitions not equal to To 
                    // this marked the module containing the lone pin as a critical 
                    // module which could be uncut without affecting the partitioning 
                    // of any other edges.
                    // it now marks the transition of all modules that belong to net n 
                    // to the To_Part or Critical states.  (paraphrasing aldec's paper.)
                    foreach (CyHGraphNode<N, E> p in net.Nodes)
                    {
                        if (p != v)
                            UpdateGain(passId, m_nodeToPartGainMap[p].Second, -weight);
                    }
                }

                int toNewPart = toOldPart + 1;
                // After the move, toPart holds all pins but one, so moving that last pin into
                // toPart would uncut the net. Only its move toward toPartIdx gains.
                if (toNewPart == net.Nodes.Count - 1)
                {
                    CyHGraphNode<N, E> other = null;
                    foreach (CyHGraphNode<N, E> p in net.Nodes)
                    {
                        // At most one node matches here, so keeping the last match is the same as
                        // keeping the only one.
                        if (p != v && m_nodeToPartGainMap[p].First != toPartIdx)
                            other = p;
                    }
                    UpdateGain(passId, m_nodeToPartGainMap[other].Second, weight, toPartIdx);
                }
            }
        }

        // Applies the given move to a move structure.
       public void ApplyMove(CyP3FMMove<N, E> move, int passId)
        {
            // Flagging every move of the moved cell stops further selection and gain updates for
            // it in this pass. UpdateGain ignores flagged moves.
            CyP3FMGainCell<N, E> gainCell = move.GainCell;
            foreach (LinkedListNode<CyP3FMMove<N, E>> n in gainCell.Moves)
            {
                n.Value.InfeasibleInPass = passId;
            }

            // Swaps the destination with the current partition. The chosen move now points back to
            // where the cell came from, ready for a later pass, and the map records the new
            // partition.
            int tmp = move.DestPartIdx;
            move.DestPartIdx = m_nodeToPartGainMap[gainCell.Vertex].First;
            m_nodeToPartGainMap[gainCell.Vertex].First = tmp;
        }

        protected int CountIncidentVerticesInPartition(CyHGraphEdge<N, E> e, ICyP3FMPartition<N, E> part)
        {
            int count = 0;
            foreach (CyHGraphNode<N, E> v in e.Nodes)
            {
                if (part.Contains(v))
                    count++;
            }

            return count;
        }

        public void UpdateGain(int passId, CyP3FMGainCell<N, E> gainCell, int gainDelta)
        {
            UpdateGain(passId, gainCell, gainDelta, -1);
        }

        public void UpdateGain(int passId, CyP3FMGainCell<N, E> gainCell, int gainDelta, int destPartIdx)
        {
            // Each cell holds its own list nodes, so a move is unlinked and relinked in constant
            // time without searching the bucket.
            foreach (LinkedListNode<CyP3FMMove<N, E>> m in gainCell.Moves)
            {
                if (m.Value.InfeasibleInPass != passId)
                {
                    // destPartIdx below zero applies the delta to every destination of the cell.
                    // Otherwise only the move to that partition changes.
                    if (destPartIdx < 0 || destPartIdx == m.Value.DestPartIdx)
                    {
                        // Remove it from the current bucket.
                        int oldGain = m.Value.Gain;
                        CyLinkedList<CyP3FMMove<N, E>> oldBucket = m_gainBktArray[oldGain];
                        oldBucket.Remove(m);

                        // Add it to the list for the new gain
                        int newGain = m.Value.Gain = oldGain + gainDelta;
                        // The new gain must lie within -Pmax..Pmax or the bucket lookup fails.
                        m_gainBktArray[newGain].AddFirst(m);

                        // Update the Pmax if we went greater than the previous Pmax...
                        if (newGain > m_maxGain)
                            m_maxGain = newGain;
                        else if (m_gainBktArray[m_maxGain].Count == 0)
                        {
                            // Go down until we find the new Pmax...
                            for (int i = m_maxGain - 1; i >= -m_gainBktArray.Pmax; i--)
                            {
                                if (m_gainBktArray[i].Count > 0)
                                {
                                    m_maxGain = i;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        // This is not intended to be fast.
        public void DumpPartitions()
        {
            System.Console.WriteLine("=== Partition Dump ===");

            CyVector<CyVector<CyHGraphNode<N,E>>> nodesInPartition = new CyVector<CyVector<CyHGraphNode<N,E>>>();
            for (int i = 0; i < m_partitioning.Count; i++)
                nodesInPartition.Add(new CyVector<CyHGraphNode<N,E>>());

            foreach (KeyValuePair<CyHGraphNode<N, E>, CyPair<int, CyP3FMGainCell<N, E>>> pair in m_nodeToPartGainMap)
            {
                nodesInPartition[pair.Value.First].Add(pair.Key);
            }

            // Dump out all the partitions
            for (int i =0; i < nodesInPartition.Count; i++)
            {
                // Only cells present in the map are listed, so null graph slots never appear.
                if (nodesInPartition[i].Count == 0)
                    System.Console.WriteLine("Partition {0} is empty.", i);
                else
                {
                    System.Console.WriteLine("Partition {0} contains {1} nodes:", i, nodesInPartition[i].Count);
                    foreach (CyHGraphNode<N,E> node in nodesInPartition[i])
                    {
                        System.Console.WriteLine("\tNodeId={0}, Data={1}", node.Id, node.Data.ToString());
                    }
                }
            }

            System.Console.WriteLine("=== End Partition Dump ===");
        }

        public void Dump(int passId)
        {
            System.Console.WriteLine("Gain bucket array -pmax,pmax = {0},{1}", -m_gainBktArray.Pmax, m_gainBktArray.Pmax);
            System.Console.WriteLine("Bucket dump:");
            for (int i = -m_gainBktArray.Pmax; i <= m_gainBktArray.Pmax; i++)
            {
                if (m_gainBktArray[i].Count > 0)
                {
                    System.Console.WriteLine("Gain Bucket Array[{0}] moves: ", i);
                    foreach (CyP3FMMove<N,E> move in m_gainBktArray[i])
                    {
                        move.Dump(passId);
                    }
                }
            }
        }

        public void DumpMovesFor(int vertexId, int passId)
        {
            for (int i = -m_gainBktArray.Pmax; i <= m_gainBktArray.Pmax; i++)
            {
                if (m_gainBktArray[i].Count > 0)
                {
                    System.Console.WriteLine("Gain Bucket Array[{0}] moves: ", i);
                    foreach (CyP3FMMove<N,E> move in m_gainBktArray[i])
                    {
                        if (move.GainCell.Vertex.Id == vertexId)
                        {
                            move.Dump(passId);
                        }
                    }
                }
            }
        }

        // Generates the initial set of moves
        protected void GenerateInitialMoves()
        {
            foreach (CyP3FMGainCell<N,E> gainCell in m_gainCells)
            {
                int curPartIdx = m_nodeToPartGainMap[gainCell.Vertex].First;

                // With k partitions, each cell gets k-1 moves, one per other partition.
                for (int i = 0; i < m_partitioning.Count; i++)
                {
                    if (curPartIdx != i)
                    {
                        CyP3FMMove<N, E> move = new CyP3FMMove<N,E>(gainCell, i, m_maxGain);
                        m_gainBktArray[m_maxGain].AddFirst(move);
                        // Stores the list node, not the move, so UpdateGain can unlink it
                        // directly.
                        gainCell.Moves.Add(m_gainBktArray[m_maxGain].First); // Allows fast gain updates
                    }
                }
            }
        }
    }

    // A movable cell. Doesn't represent the move, itself.
    internal class CyP3FMGainCell<N,E>
    {
        CyHGraphNode<N, E> m_vertex;
        CyVector<LinkedListNode<CyP3FMMove<N, E>>> m_moves;

        public CyP3FMGainCell(CyHGraphNode<N, E> vertex)
        {
            m_vertex = vertex;
            m_moves = new CyVector<LinkedListNode<CyP3FMMove<N, E>>>();
        }

        public CyHGraphNode<N, E> Vertex
        {
            get
            {
                return m_vertex;
            }
        }

        public CyVector<LinkedListNode<CyP3FMMove<N, E>>> Moves
        {
            get
            {
                return m_moves;
            }
        }
    }

    // Our array of move-buckets
    // Buckets range from -Pmax <= x <= Pmax
    internal class CyP3FMGainBktArray<N,E>
    {
        int m_pmax;
        CyVector<CyLinkedList<CyP3FMMove<N, E>>> m_buckets;

        public CyP3FMGainBktArray(int pmax)
        {
            m_pmax = pmax;
            m_buckets = new CyVector<CyLinkedList<CyP3FMMove<N, E>>>();

            // 2*Pmax + 1 buckets, one per gain value including zero. Pmax = 0 still gives a single
            // bucket for gain 0.
            for (int i = 0; i < (2*pmax + 1); i++)
                m_buckets.Add(new CyLinkedList<CyP3FMMove<N, E>>());
        }

        /// <summary>
        /// Gains run from -Pmax to +Pmax and are shifted by Pmax to index the vector. For example,
        /// with Pmax = 6 gain -6 is slot 0 and gain +6 is slot 12. A gain outside that range fails
        /// in the CyVector indexer.
        /// </summary>
        public CyLinkedList<CyP3FMMove<N, E>> this[int bkt]
        {
            get
            {
                return m_buckets[bkt + m_pmax];
            }
        }

        public int Pmax
        {
            get
            {
                return m_pmax;
            }
        }
    }

    [DebuggerDisplay("Vertex={m_gainCell.Vertex.Data.ToString()},DestPartIdx={DestPartIdx}")]
    internal class CyP3FMMove<N,E>
    {
        CyP3FMGainCell<N, E> m_gainCell;
        int m_destPartIdx;
        int m_currGain;
        int m_infeasibleInPass;

        public CyP3FMMove(CyP3FMGainCell<N, E> gainCell, int destPartIdx, int gain)
        {
            m_gainCell = gainCell;
            m_destPartIdx = destPartIdx;
            m_currGain = gain;
            // -1 means the move is not flagged in any pass, provided pass ids are not negative.
            m_infeasibleInPass = -1;
        }

        public bool IsFeasible(ICyP3FMPartition<N, E> srcPart, CyVector<ICyP3FMPartition<N, E>> partitioning) 
        {
            ICyP3FMPartition<N, E> destPart = partitioning[DestPartIdx];

            // Both sides must agree: the source must release the vertex and the destination must
            // accept it.
            return srcPart.CanRemove(m_gainCell.Vertex) && destPart.CanAdd(m_gainCell.Vertex);
        }

        public void Dump(int passId)
        {
            System.Console.WriteLine("\t{0}(move id={1} to {2}) ",
                passId == m_infeasibleInPass ? "[not feasible] " : "",
                GainCell.Vertex.Id, "partition_" + DestPartIdx.ToString());
        }

        public CyP3FMGainCell<N, E> GainCell
        {
            get
            {
                return m_gainCell;
            }
        }

        public int DestPartIdx
        {
            get
            {
                return m_destPartIdx;
            }

            set
            {
                m_destPartIdx = value;
            }
        }

        public int Gain
        {
            get
            {
                return m_currGain;
            }

            set
            {
                m_currGain = value;
            }
        }

        public int InfeasibleInPass
        {
            get
            {
                return m_infeasibleInPass;
            }

            set
            {
                m_infeasibleInPass = value;
            }
        }
    }
}
