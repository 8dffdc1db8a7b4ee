/*
 * Pairs a graph node with an optional color node as the payload of a heap entry. CyVeraHeap treats
 * a null color as the plain search and a non-null color as a per-color search.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    internal class CyColorNode
    {
        private CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> m_color;
        private CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> m_node;

        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> Color { get { return m_color; } }
        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> Node { get { return m_node; } }

        public CyColorNode(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> color, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            m_color = color;
            m_node = node;
        }
    }
}
