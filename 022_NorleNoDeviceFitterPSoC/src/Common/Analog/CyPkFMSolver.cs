#region

using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// Iterative improvement partitioner: each pass moves every node at most once, then keeps only
    /// the prefix of moves that reached the lowest cost.
    /// </summary>
    internal class CyPkFMSolver<N, E>
    {
        /// <summary>
        /// Hard cap on passes, so Solve ends even if cost keeps dropping.
        /// </summary>
        private const Int32 MAX_PASS_COUNT = 100;
        
        /// <summary>
        /// The partitioning that this solver will act upon.
        /// </summary>
        internal CyVector<ICyPkFMPartition<N, E>> Partitioning
        { get { return m_partitioning; } }

        /// <summary>
        /// Map from node to partition for fast lookup.
        /// </summary>
        internal CyDictionary<CyHGraphNode<N, E>, int> NodeToPartMap { get; private set; }

        /// <summary>
        /// Trace and profile output goes here.
        /// </summary>
        private TextWriter m_rptOutput;

        /// <summary>
        /// Our data structures.
        /// </summary>
        private CyHyperGraph<N, E> m_graph;
        private CyVector<ICyPkFMPartition<N, E>> m_partitioning;

        public CyPkFMSolver(CyHyperGraph<N, E> graph, CyVector<ICyPkFMPartition<N, E>> initialPartitioning, TextWriter rptOutput)
        {
            m_graph = graph; 
            m_partitioning = initialPartitioning;
            m_rptOutput = rptOutput;
            // The map must be built before any move is evaluated; a node found in no partition
            // gets no entry and later lookups on it throw.
            InitNodeToPartMap();
        }

        /// <summary>
        /// Solve the partition problem by moving nodes between partitions.
        /// </summary>
        public void Solve()
        {
            // The parameterless overload always writes the debug trace.
            Solve(true);
        }

        public void Solve(bool debug)
        {
            CyBookmarkWriter writer = null;
            if (debug)
            {
                 writer = new CyBookmarkWriter(m_rptOutput);
                 writer.WriteStart("Partitioning");
            }
            var movesThisPass = new CyLinkedList<CyPkFMMove<N, E>>();
            LinkedListNode<CyPkFMMove<N, E>> bestSolnTerminator = null;
            // Serves as the set of nodes locked this pass, indexed by node Id, so Ids are expected
            // to run from 0 to Nodes.Count - 1.
            var bestSoln = new CyBitSet(m_graph.Nodes.Count);
            int passCount = 0;

            int oldCost = 0;
            int newCost = 0;
            int prevCost = 0;

            do
            {
                if (debug)
                {
                    m_rptOutput.WriteLine();
                    m_rptOutput.WriteLine("Starting Pass " + passCount);
                    m_rptOutput.Flush();
                }
                bestSoln.Clear();
                movesThisPass.Clear();
                bestSolnTerminator = null;
                // prevCost stays as the cost at pass start so the loop condition can tell whether
                // the pass helped; oldCost tracks the best seen within the pass.
                oldCost = prevCost = ComputeSolnCost();

                #region Per pass initialization, loop until all nodes are locked

                // Each applied move locks one node, so a pass runs at most Nodes.Count moves.
                while (bestSoln.Count < m_graph.Nodes.Count)
                {
                    // Find and apply the best move
                    CyPkFMMove<N, E> best = ChooseBestMove(bestSoln);
                    if (debug && best != null)
                    {
                        m_rptOutput.WriteLine("Moving {0} from {1} to {2}, gain {3} swapping: {4}", best.Node.Data.ToString(),
                                              best.SrcPartIdx, best.DestPartIdx, best.ComputeGain(), best.IsSwap ? "yes" : "no");
                        if (best.IsSwap)
                        {
                            m_rptOutput.WriteLine();
                            m_rptOutput.Write(best.SwapNode.Data.ToString() + " ");
                        }
                        m_rptOutput.Flush();
                    }

                    // No more moves (could occur if partitions have constraints that cannot be resolved).
                    if (best == null)
                    {
                        break;
                    }

                    // The move changes the map and partitions at once, so the cost computed below
                    // reflects it.
                    best.Apply();

                    // Lock the node we just moved, so we don't try to move it again this pass
                    bestSoln[best.Node.Id] = true;

                    // Record the move, we might revert to a prior state later
                    movesThisPass.AddLast(best.GetInverse());

                    // If this is the best we've seen all pass, record it
                    newCost = ComputeSolnCost();
                    // Strict less-than keeps the earliest point of a tie, so fewer moves survive
                    // rollback.
                    if (newCost < oldCost)
                    {
                        // If no move improved the cost this stays null and rollback undoes the
                        // whole pass.
                        bestSolnTerminator = movesThisPass.Last;
                        oldCost = newCost;
                    }
                }
                #endregion

                // If we never moved any node, then there is no point in continuing
                if (movesThisPass.Count == 0)
                {
                    break;
                }

                // Roll back state as far as necessary to get to the best the pass had to offer
                RollbackToBest(movesThisPass, bestSolnTerminator);
                newCost = ComputeSolnCost();
                if (debug)
                {
                    m_rptOutput.WriteLine("Cost at end of pass {0} is {1}.", passCount, newCost);
                }
                ++passCount;
            } while (newCost < prevCost && passCount < MAX_PASS_COUNT);

            newCost = ComputeSolnCost();
            if (debug)
            {
                m_rptOutput.WriteLine("Final cut size is {0}.", newCost);
                var depthWriter = new CyBookmarkWriter(m_rptOutput);
                // A separate writer closes the section; the opening writer stays null when debug
                // is false.
                depthWriter.WriteEnd();
            }
        }

        /// <summary>
        /// Undo any moves we've made since the the last best
        /// solution was discovered.
        /// </summary>
        /// <param name="movesThisPass">List of moves previously applied that should be rolled back.</param>
        /// <param name="bestSolnTerminator">
        /// Last move that should be kept, all move applied after this will be
        /// rolled back.
        /// </param>
        private void RollbackToBest(CyLinkedList<CyPkFMMove<N, E>> movesThisPass,
            LinkedListNode<CyPkFMMove<N, E>> bestSolnTerminator)
        {
            LinkedListNode<CyPkFMMove<N, E>> cur = movesThisPass.Last;
            int count = 0;
            // Walks backwards from the last move to the terminator, applying each inverse; a null
            // terminator undoes every move in the pass.
            while (cur != bestSolnTerminator)
            {
                count++;
                cur.Value.Apply();
                cur = cur.Previous;
            }


        }

        /// <summary>
        /// Initialize the data structure that allows fast lookup of 
        /// our current partitioning solution from nodes.
        /// </summary>
        private void InitNodeToPartMap()
        {
            NodeToPartMap = new CyDictionary<CyHGraphNode<N, E>, int>();
            foreach (var node in m_graph.Nodes)
            {
                // A node in several partitions is mapped only to the first one that contains it.
                for (int i = 0; i < m_partitioning.Count; ++i)
                {
                    if (m_partitioning[i].Contains(node))
                    {
                        NodeToPartMap[node] = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Pick the best move from the list of un-locked nodes.
        /// </summary>
        /// <param name="locked">
        /// A bit set indicating which nodes cannot be moved.
        /// </param>
        /// <returns>
        /// The best of the available moves.
        /// </returns>
        private CyPkFMMove<N, E> ChooseBestMove(CyBitSet locked)
        {
            CyPkFMMove<N, E> ret = null;
            // Starting at Int32.MinValue lets a move with negative gain still be picked, which
            // lets a pass climb out of local minima.
            int maxGain = Int32.MinValue;
            foreach (var node in m_graph.Nodes)
            {
                if (!locked[node.Id])
                {
                    for (int j = 0; j < m_partitioning.Count; ++j)
                    {
                        // Only targets other than the node's current partition are tried; ties
                        // keep the first candidate found.
                        if (j != NodeToPartMap[node])
                        {
                            //Try a simple move
                            var candidate = new CyPkFMMove<N, E>(node, j, this);
                            candidate.Init();
                            if (candidate.IsFeasible)
                            {
                                int gain = candidate.ComputeGain();
                                if (gain > maxGain)
                                {
                                    maxGain = gain;
                                    ret = candidate;
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Updates the solver with a new graph and partitions. This can be called between
        /// calls to Solve to continue FM Solve, for example when some node contraints have changed. 
        /// </summary>       
        /// <param name="graph">New hypergraph data for the FM solver.</param>
        /// <param name="partitions">New hyper graph partitions for the FM solver.</param>
       public void UpdateGraphAndPartitions(CyHyperGraph<N, E> graph, CyVector<ICyPkFMPartition<N, E>> partitions)
       {
           m_graph = graph;
           m_partitioning = partitions;
           InitNodeToPartMap();
       }


       /// <summary>
       /// Cost of the solution is the number of edges crossing partitions.
       /// </summary>
       public int ComputeSolnCost()
       {
           var counted = new CySet<KeyValuePair<string, int>>();
           int retVal = 0;
           // Each edge adds its weight (or 1 when the weight is zero or negative) once per
           // partition it touches, unless grouped.
           foreach (var edge in m_graph.Edges.NonNull)
           {
               var partsOnEdge = PartitionsOnEdge(edge);
               foreach (var part in partsOnEdge)
               {
                   // Grouped edges count once per group and partition pair across all edges, so
                   // parallel edges in one group do not inflate the cost.
                   if (edge.Data is ICyPkFMGrouped)
                   {
                       var grouped = edge.Data as ICyPkFMGrouped;
                       var groupAndPart = new KeyValuePair<string, int>(grouped.Group, part);
                       if (!counted.Contains(groupAndPart))
                       {
                           retVal += edge.Weight > 0 ? edge.Weight : 1;
                           counted.Add(groupAndPart);
                       }
                   }
                   else
                   {
                       // Adds weight times partition count for each partition, so an edge of
                       // weight 2 over 3 partitions adds 2*3*3 = 18.
                       retVal += edge.Weight > 0 ? (edge.Weight * partsOnEdge.Count) : partsOnEdge.Count;
                   }
               }
           }
           return retVal;
       }

       private CySet<int> PartitionsOnEdge(CyHGraphEdge<N, E> e)
       {
           var retVal = new CySet<int>();

           foreach (var node in e.Nodes)
           {
               // Throws if a node on the edge has no map entry.
               retVal.Add(NodeToPartMap[node]);
           }

           return retVal;
       }

    }
}
