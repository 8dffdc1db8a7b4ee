/*
 * Declares two contracts for splitting hypergraph nodes into partitions. ICyPkFMGrouped gives an
 * item a group name. ICyPkFMPartition<N, E> is one partition whose membership can be tested,
 * changed cell by cell or by swapping a pair, and printed.
 */
using System;
using System.CodeDom.Compiler;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Xml;
using NorleNo.Common.Db;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyPkFMGrouped
    {
        String Group { get; }
    }

    interface ICyPkFMPartition<N, E>
    {
        /// <summary>
        /// TrySwap and MoveWith each return a vector of nodes rather than a single node.
        /// </summary>
        CyVector<CyHGraphNode<N, E>> TrySwap(CyHGraphNode<N, E> cell);

        Boolean CanSwap(CyHGraphNode<N, E> toAdd, CyHGraphNode<N, E> toRemove);
        void Swap(CyHGraphNode<N, E> toAdd, CyHGraphNode<N, E> toRemove);

        Boolean Contains(CyHGraphNode<N, E> cell);
        Boolean CanAdd(CyHGraphNode<N, E> cell);
        Boolean CanRemove(CyHGraphNode<N, E> cell);
        void Add(CyHGraphNode<N, E> cell);
        void Remove(CyHGraphNode<N, E> cell);

        CyVector<CyHGraphNode<N, E>> MoveWith(CyHGraphNode<N, E> primary);

        void Print(IndentedTextWriter writer);
    }
}
