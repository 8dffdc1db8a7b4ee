/*
 * Holds the nodes that lie between a source node and a sink node of a timing graph, as a bit set
 * computed lazily from fan-in and fan-out. Callers read Source, Sink and NodeSet to restrict path
 * searches.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// This class represent a NodeSet. Begin in source node and finish in sink node.
    /// </summary>
    internal class CyStaNodeSet
    {
        public CyStaNodeSet(CyStaGraph graph, CyGraphNode<CyStaNode, CyStaEdge> source, CyGraphNode<CyStaNode, CyStaEdge> sink, bool throughClocks)
            : this(throughClocks)
        {
            m_graph = graph;
            m_source = source;
            m_sink = sink;
        }

        /// <summary>
        /// Here the endpoints are obtained from the graph for the given node kinds instead of being
        /// passed in.
        /// </summary>
        public CyStaNodeSet(CyStaGraph graph, CyStaNodeKind sourceKind, CyStaNodeKind sinkKind, bool throughClocks)
            : this(throughClocks)
        {
            m_graph = graph;
            m_source = graph.CreateKindSource(sourceKind);
            m_sink = graph.CreateKindSink(sinkKind);
        }

        protected CyStaNodeSet(bool throughClocks)
        {
            m_throughClocks = throughClocks;
        }

        public CyGraphNode<CyStaNode, CyStaEdge> Source
        {
            get
            {
                return m_source;
            }
        }

        public CyGraphNode<CyStaNode, CyStaEdge> Sink
        {
            get
            {
                return m_sink;
            }
        }

        public CyBitSet NodeSet
        {
            get
            {
                // The set is built on first read and rebuilt whenever the graph's node count has
                // changed since the last build. The object returned is the cached set itself, so a
                // caller's in-place narrowing lasts until the next rebuild.
                if (m_nodeSet == null || m_nodeCount != m_graph.Nodes.Count)
                {
                    BuildNodeSet();
                }
                return m_nodeSet;
            }
        }

        public bool IsThroughClocks
        {
            get
            {
                return m_throughClocks;
            }
        }

        protected void BuildNodeSet()
        {
            // Fan-in of the sink intersected with fan-out of the source leaves the nodes on some
            // source-to-sink path; both endpoints are then forced into the set.
            CyBitSet fanin = m_graph.ComputeFanin(m_sink, m_throughClocks);
            CyBitSet fanout = m_graph.ComputeFanout(m_source, m_throughClocks);
            fanin.And(fanout);
            fanin[m_source.Id] = true;
            fanin[m_sink.Id] = true;
            m_nodeSet = fanin;
            m_nodeCount = m_graph.Nodes.Count;
        }

        private CyStaGraph m_graph;
        private CyGraphNode<CyStaNode, CyStaEdge> m_source;
        private CyGraphNode<CyStaNode, CyStaEdge> m_sink;
        private CyBitSet m_nodeSet;
        private int m_nodeCount;
        private bool m_throughClocks;
    }
}
