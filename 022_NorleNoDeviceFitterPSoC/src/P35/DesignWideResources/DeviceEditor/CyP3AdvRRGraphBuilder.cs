/*
 * Turns an analog system picture into a routing-resource graph. The constructor converts the input
 * graph into a hypergraph of nodes and nets, names its parts, and sizes two visited bit sets.
 * BuildAdvRRGraph then runs a breadth-first search from each qualifying unvisited node. Each
 * search alternates between a node queue, which emits block and switch vertices, and an edge
 * queue, which emits wire vertices and the links from each wire to nodes or other wires. The
 * visited marks persist after BuildAdvRRGraph returns, so a second call starts no search from a
 * node already reached.
 */
using System;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Device.FitterPSoC.P35.Analog;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.DeviceEditor
{
    internal class CyP3AdvRRGraphBuilder
    {
        #region Constructor and private member variables

        /// <summary>
        /// Name propagation runs before any traversal, because every vertex and link added later is
        /// keyed by ADVent name.
        /// </summary>
        public CyP3AdvRRGraphBuilder(CyHyperGraph<CyAspNodeData, CyAspEdgeData> analogGraph, ICyAdvRRGraphAdapter adapter)
        {
            m_builder = new CyAdvRRGraphBuilder(adapter);
            m_arg = AnalogGraphTransform.TransformAnalogSystemPicture(analogGraph);
            CyADVentHelper.PropagateADVentNames(m_arg);

            m_argNodeQueue = new Queue<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
            m_argEdgeQueue = new Queue<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>>();

            // Both bit sets are indexed by node or edge Id, so they are sized from the graph's
            // counts.
            m_argNodesVisited = new CyBitSet(m_arg.Nodes.Count);
            m_argEdgesVisited = new CyBitSet(m_arg.Edges.Count);
        }

        #endregion Constructor and private member variables

        #region Public methods

        public CyAdvRRGraph BuildAdvRRGraph()
        {
            // Each pass starts a new search only from a node that no earlier search reached, so
            // disconnected parts of the graph are also covered.
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in m_arg.Nodes)
            {
                if (false == m_argNodesVisited[node.Id])
                {
                    // A seed must be outside any actual switch or be API-able, and it must be
                    // neither ADVent-open nor pass-through.
                    if ((false == node.Data.IsPartOfActualSwitch) || node.Data.IsApiAble)
                    {
                        if ((false == node.Data.IsADVentOpen ) && (false == node.Data.IsPassThru))
                        {
                            // discard switch components not associated with routes (i.e. not an actual switch)
                            if (node.Data.IsPartOfActualSwitch)
                            {
                                // An API-able switch part that touches any ADVent-open edge is not
                                // used as a seed. A later search can still mark it, but the same
                                // open-edge test keeps it out there too.
                                bool foundOpen = false;
                                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in node.Edges)
                                {
                                    if (edge.Data.IsADVentOpen)
                                    {
                                        foundOpen = true;
                                        break;
                                    }
                                }
                                if (foundOpen)
                                {
                                    continue;
                                }
                            }

                            // Enqueueing marks the node visited at once, so no edge can enqueue it
                            // again.
                            EnqueueArgNode(node);

                            // The node side and the edge side can each refill the other, so the
                            // search ends only when both queues are empty.
                            while (m_argNodeQueue.Count > 0)
                            {
                                while (m_argNodeQueue.Count > 0)
                                {
                                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> argNode = m_argNodeQueue.Dequeue();
                                    // Each unvisited edge of a dequeued node becomes a wire to
                                    // process and is marked visited when enqueued.
                                    foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> argEdge in argNode.Edges)
                                    {
                                        // ensure that the edge hasn't already been visited
                                        if (false == m_argEdgesVisited[argEdge.Id])
                                        {
                                            EnqueueArgEdge(argEdge);
                                        }
                                    }
                                    // Switch groups get an unnamed switch vertex, mux groups get
                                    // one named after the ASP node, and blocks get a block vertex.
                                    // Other types add no vertex, although their edges were still
                                    // queued above.
                                    switch (argNode.Data.AspNodeData.Type)
                                    {
                                        case CyAspNodeData.CyAspNodeDataType.SwitchGroup:
                                            m_builder.AddSwitchVertex(argNode.Data.ADVentName, null, argNode);
                                            break;
                                        case CyAspNodeData.CyAspNodeDataType.MuxGroup:
                                            m_builder.AddSwitchVertex(argNode.Data.ADVentName, argNode.Data.AspNodeData.Name, argNode);
                                            break;
                                        case CyAspNodeData.CyAspNodeDataType.Block:
                                            m_builder.AddBlockVertex(argNode.Data.ADVentName, argNode);
                                            break;
                                    }
                                }

                                while (m_argEdgeQueue.Count > 0)
                                {
                                    CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> argEdge = m_argEdgeQueue.Dequeue();

                                    // do a2a and m2m routes by 'walking' thru all passthru AND intrinsic nodes on our way
                                    Queue<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> q = new Queue<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>(argEdge.Nodes);
                                    // q starts with the nodes of the current edge and can grow
                                    // with nodes reached past switch internals, so one wire can
                                    // link to nodes beyond its own ends.
                                    while (q.Count > 0)
                                    {
                                        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> argTrav = q.Dequeue();
                                        // A node is marked visited on first reach even when it is
                                        // then skipped as ADVent-open, so later wires reach it
                                        // only through the else branch.
                                        if (false == m_argNodesVisited[argTrav.Id])
                                        {
                                            m_argNodesVisited[argTrav.Id] = true;
                                            // Example: wire W ends at block A and pass-through P,
                                            // and P also touches wire W2. A is enqueued and linked
                                            // from W, P queues W2 and links W to W2, and W then
                                            // gets its wire vertex. The next round emits A's block
                                            // vertex and processes W2.
                                            if (argTrav.Data.IsPassThru)
                                            {
                                                // walk the edges that lead away from this node
                                                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edgeTrav in argTrav.Edges)
                                                {
                                                    if ((edgeTrav != argEdge) && (false == m_argEdgesVisited[edgeTrav.Id]))
                                                    {
                                                        EnqueueArgEdge(edgeTrav);
                                                        // Pass-through segments that share one ADVent name
                                                        // count as one wire, so no link is added between
                                                        // them.
                                                        if (argEdge.Data.ADVentName != edgeTrav.Data.ADVentName)
                                                        {
                                                            m_builder.AddEdge(argEdge.Data.ADVentName, edgeTrav.Data.ADVentName);
                                                        }
                                                    }
                                                }
                                                continue; // we want to skip the part about building a route b/c we want to continue our passthru traversal
                                            }
                                            // Non-API switch internals get no vertex; the search
                                            // hops past them through their edge that has a birth
                                            // parent.
                                            if (argTrav.Data.IsPartOfActualSwitch && !argTrav.Data.IsApiAble)
                                            {
                                                // find the feeder edge; if no feeder edge exists, then there can't be any neighbors -- this is okay
                                                CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> feederEdge = null;
                                                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edgeTrav in argTrav.Edges)
                                                {
                                                    // If several edges have a birth parent, the last one
                                                    // in the node's edge list is used.
                                                    if (edgeTrav.Data.BirthParent != null)
                                                        feederEdge = edgeTrav;
                                                }
                                                if (feederEdge != null)
                                                {
                                                    // don't pass muxs another chance -- it creates unintended edges in some cases
                                                    foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> neighbor in feederEdge.Nodes)
                                                    {
                                                        // Only nodes outside actual switches or API-able
                                                        // ones are pushed, so the hop does not continue
                                                        // through further switch internals.
                                                        if ((false == neighbor.Data.IsPartOfActualSwitch) || neighbor.Data.IsApiAble)
                                                        {
                                                            q.Enqueue(neighbor);
                                                        }
                                                    }
                                                }
                                                continue;
                                            }

                                            if ((false == argTrav.Data.IsADVentOpen))
                                            {
                                                // This is the same open-edge test used for seeds, so
                                                // such a switch part gets neither a queue entry nor
                                                // a link.
                                                if (argTrav.Data.IsPartOfActualSwitch)
                                                {
                                                    bool foundOpen = false;
                                                    foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edgeTrav in argTrav.Edges)
                                                    {
                                                        if (edgeTrav.Data.IsADVentOpen)
                                                        {
                                                            foundOpen = true;
                                                            break;
                                                        }
                                                    }
                                                    if (foundOpen)
                                                    {
                                                        continue;
                                                    }
                                                }
                                                // The node is queued so that it gets its vertex in a
                                                // later round, and it is linked to the current wire
                                                // now.
                                                EnqueueArgNode(argTrav);
                                                m_builder.AddEdge(argEdge.Data.ADVentName, argTrav.Data.ADVentName);
                                            }
                                        }
                                        else
                                        {
                                            // A node reached earlier gets no second vertex, but
                                            // this wire is still linked to it when it is neither
                                            // ADVent-open nor pass-through and the switch test
                                            // holds.
                                            if ((false == argTrav.Data.IsADVentOpen) &&
                                                ((false == node.Data.IsPartOfActualSwitch) || argTrav.Data.IsApiAble) &&
                                                (false == argTrav.Data.IsPassThru))
                                            {
                                                m_builder.AddEdge(argEdge.Data.ADVentName, argTrav.Data.ADVentName);
                                            }
                                        }
                                    }
                                    // Each edge is dequeued only once, so its wire vertex is added
                                    // once, after all of its links.
                                    m_builder.AddWireVertex(argEdge.Data.ADVentName);
                                }
                            }
                        }
                    }
                }
            }
            // The builder collects everything found across all searches and builds the graph once
            // at the end.
            return m_builder.BuildGraph();
        }

        #region Properties

        /// <summary>
        /// Exposes the transformed graph, which already carries the propagated ADVent names.
        /// </summary>
        public CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> ARG
        {
            get { return m_arg; }
        }

        #endregion Properties

        #endregion Public methods

        #region Private methods and member variables

        /// <summary>
        /// Marking at enqueue time, not at dequeue, keeps a node from being queued twice before it
        /// is processed.
        /// </summary>
        private void EnqueueArgNode(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            m_argNodeQueue.Enqueue(node);
            m_argNodesVisited[node.Id] = true;
        }

        private void EnqueueArgEdge(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge)
        {
            m_argEdgeQueue.Enqueue(edge);
            m_argEdgesVisited[edge.Id] = true;
        }

        #endregion Private methods and member variables
        #region Member variables

        private readonly CyAdvRRGraphBuilder m_builder;
        private readonly CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> m_arg;
        private readonly Queue<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> m_argNodeQueue;
        private readonly Queue<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> m_argEdgeQueue;
        private readonly CyBitSet m_argNodesVisited;
        private readonly CyBitSet m_argEdgesVisited;

        #endregion Member variables
    }
}
