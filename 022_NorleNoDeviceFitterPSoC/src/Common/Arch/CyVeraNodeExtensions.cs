// Written from its caller (the fixed-function block box): the analog routing graph node's edges as the box marks
// them unusable for routes once a block is placed (the reasons add up as flags).
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.P35.Analog;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    internal static class CyVeraNodeExtensions
    {
        public static CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> SoleEdge(this CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            return CyVeraMgr.SoleEdge(node);
        }

        public static void InvalidateSoleEdge(this CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, CyVeraNotValidForRouteReason reason)
        {
            Invalidate(node.SoleEdge(), reason);
        }

        public static void InvalidateLocalEdges(this CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, CyVeraNotValidForRouteReason reason)
        {
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in node.Edges)
            {
                Invalidate(edge, reason);
            }
        }

        private static void Invalidate(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge, CyVeraNotValidForRouteReason reason)
        {
            edge.Data.SetIsNotValidForRoute(edge.Data.NotValidForRouteReason | reason);
        }
    }
}
