/*
 * Improves a partitioning of a hypergraph's nodes to lower the total weight of cut edges. Each
 * pass re-initializes the move manager, scores the partitioning, and moves unlocked vertices one
 * at a time by best gain, locking each one it moves. It then rolls back to the best point of the
 * pass. Passes repeat while the cut is nonzero and the last pass improved on its start.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
  internal class CyP3FMSolver<N, E>
  {
    private const int MAX_PASS_COUNT = 100;
    private CyHyperGraph<N, E> m_graph;
    private CyVector<ICyP3FMPartition<N, E>> m_partitioning;

    public CyP3FMSolver(CyHyperGraph<N, E> graph, CyVector<ICyP3FMPartition<N, E>> initialPartitioning)
    {
      m_graph = graph;
      m_partitioning = initialPartitioning;
    }

    public void Solve()
    {
      Solve(true);
    }

    public void Solve(bool quiet)
    {
      CyP3FMMoveManager<N, E> moveManager = new CyP3FMMoveManager<N, E>();
      CyP3FMGainContainer<N, E> gainContainer = moveManager.GainContainer;
      // Indexed by vertex Id, so ids are expected to be below the node count.
      CyBitSet lockedNodes = new CyBitSet(m_graph.Nodes.Count);
      int passId = 0;
      int moveCount = 0;
      int startSolnValue = 0;
      int currSolnValue = 0;
      do
      {
        moveManager.Init(m_graph, m_partitioning, passId);
        startSolnValue = currSolnValue = ComputeSolnValue(gainContainer);
        moveManager.BestSolnValue = startSolnValue;
        lockedNodes.Clear();
        moveCount = 0;
        if (!quiet && passId == 0)
        {
          CyPrintStyle.CoutStatus("Cut size of initial partitioning is {0}.", new object[] { -currSolnValue });
        }

        // At most one move per node per pass; the loop also ends as soon as no move is offered.
        while (moveCount < m_graph.Nodes.Count)
        {
          CyP3FMMove<N, E> move = gainContainer.ChooseBestMove(passId, lockedNodes);
          if (move == null)
          {
            break;
          }
          moveCount++;
          lockedNodes[move.GainCell.Vertex.Id] = true;
          moveManager.MakeMove(move, -1, ref currSolnValue, m_partitioning, passId, false);
        }

        moveManager.RollBack(m_partitioning, ref currSolnValue);
        if (!quiet)
        {
          CyPrintStyle.CoutStatus("Cut size at end of pass {0} is {1}.", new object[] { passId, -currSolnValue });
        }
        passId++;
      } while (currSolnValue < 0 && currSolnValue > startSolnValue);

      if (!quiet)
      {
        CyPrintStyle.CoutStatus("Final cut size is {0}.", new object[] { -currSolnValue });
      }
    }

    protected int ComputeSolnValue(CyP3FMGainContainer<N, E> gc)
    {
      int cutSize = 0;
      foreach (CyHGraphEdge<N, E> edge in m_graph.Edges.NonNull)
      {
        if (!gc.IsUncut(edge))
        {
          // Edges with zero or negative weight count as 1: cut edges of weight 3, 0 and 2 give a
          // cut size of 6, and the method returns -6.
          cutSize += edge.Weight > 0 ? edge.Weight : 1;
        }
      }
      return -cutSize;
    }
  }
}
