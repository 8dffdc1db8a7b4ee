/*
 * Records and replays vertex moves between partitions during one improvement pass. Init prepares
 * the gain container, doing the full setup only on the first call, and empties the move history.
 * The caller then sets BestSolnValue, applies moves with MakeMove, and calls RollBack to return to
 * the best prefix of the pass. Values are negated cut sizes, so larger is better.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
  internal class CyP3FMMoveManager<N, E>
  {
    private CyP3FMGainContainer<N, E> m_gainContainer;
    private CyLinkedList<CyPair<CyP3FMMove<N, E>, int>> m_movesThisPass;
    private int m_bestSolnValue;
    /// <summary>
    /// History node of the move that last raised m_bestSolnValue; null means no move in this pass
    /// beat the starting value.
    /// </summary>
    private LinkedListNode<CyPair<CyP3FMMove<N, E>, int>> m_bestSolnTerminator;
    private bool m_bInitialized;

    public CyP3FMMoveManager()
    {
      m_gainContainer = new CyP3FMGainContainer<N, E>();
      m_movesThisPass = new CyLinkedList<CyPair<CyP3FMMove<N, E>, int>>();
    }

    public void Init(CyHyperGraph<N, E> graph, CyVector<ICyP3FMPartition<N, E>> partitioning, int passId)
    {
      if (!m_bInitialized)
      {
        m_gainContainer.Init(graph, partitioning);
        m_bInitialized = true;
      }
      m_gainContainer.InitPass(passId);
      m_bestSolnTerminator = null;
      m_movesThisPass.Clear();
    }

    public void RollBack(CyVector<ICyP3FMPartition<N, E>> partitioning, ref int currSolnValue)
    {
      // Walks the history backwards and stops at the best node, so only later moves are replayed
      // in rolling-back mode; with a null terminator, every move is walked.
      for (LinkedListNode<CyPair<CyP3FMMove<N, E>, int>> node = m_movesThisPass.Last;
           node != m_bestSolnTerminator;
           node = node.Previous)
      {
        CyP3FMMove<N, E> move = node.Value.First;
        int slotId = node.Value.Second;
        MakeMove(move, slotId, ref currSolnValue, partitioning, -1, true);
      }
      currSolnValue = m_bestSolnValue;
    }

    public void MakeMove(CyP3FMMove<N, E> move, int slotId, ref int currSolnValue,
                         CyVector<ICyP3FMPartition<N, E>> partitioning, int passId, bool rollingBack)
    {
      if (!rollingBack)
      {
        m_gainContainer.UpdateForMove(move, passId);
      }

      CyHGraphNode<N, E> vertex = move.GainCell.Vertex;
      ICyP3FMPartition<N, E> srcPartition = m_gainContainer.GetOwningPartition(vertex);
      ICyP3FMPartition<N, E> destPartition = partitioning[move.DestPartIdx];
      // The slot freed here is stored in the history and passed back as slotId when RollBack
      // replays the move.
      int oldSlotId = srcPartition.Remove(vertex);
      destPartition.Add(vertex, slotId);

      if (!rollingBack)
      {
        currSolnValue = currSolnValue + move.Gain;
        m_movesThisPass.AddLast(new CyPair<CyP3FMMove<N, E>, int>(move, oldSlotId));
        // Only a strict improvement moves the terminator, so a tie keeps the earlier, shorter
        // prefix. From -10 with gains +3, -2 and +2, the values are -7, -9 and -7, and the best
        // stays after the first move.
        if (currSolnValue > m_bestSolnValue)
        {
          m_bestSolnValue = currSolnValue;
          m_bestSolnTerminator = m_movesThisPass.Last;
        }
      }
      m_gainContainer.ApplyMove(move, passId);
    }

    public CyP3FMGainContainer<N, E> GainContainer
    {
      get { return m_gainContainer; }
    }

    public int BestSolnValue
    {
      set { m_bestSolnValue = value; }
    }
  }
}
