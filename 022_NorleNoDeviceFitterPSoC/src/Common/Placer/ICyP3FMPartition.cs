/*
 * Declares what a placement partition offers for hypergraph cells: checks for membership, whether
 * a cell can be added or removed, adding with or without a given slot id, and removal that returns
 * an int.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    internal interface ICyP3FMPartition<N, E>
    {
        bool Contains(CyHGraphNode<N, E> cell);
        bool CanAdd(CyHGraphNode<N, E> cell);
        bool CanRemove(CyHGraphNode<N, E> cell);
        void Add(CyHGraphNode<N, E> cell);
        void Add(CyHGraphNode<N, E> cell, int slotId);
        int Remove(CyHGraphNode<N, E> cell);
    }
}
