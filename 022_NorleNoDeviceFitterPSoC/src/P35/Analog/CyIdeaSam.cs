/*
 * Links the routing graph MyARG to the cloned SNL graph by name, so later code can go from a
 * routing node to its matching SNL pin node or resistor edge. Map fills one name map from each
 * side and then matches names. For each match it stores the SNL object in the routing node's
 * SNLNode or SNLEdge field. Routing nodes whose ADVent is open, or that touch an open edge, are
 * left out and get no link.
 */
namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;

    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb;
    using NorleNo.Common.Db.DeviceDb.Parasitics;
    using NorleNo.Device.FitterPSoC;

    internal class CyIdeaSam
    {
        #region Accessors

        private CyVeraMgr MyVeraMgr { get; set; }
        private CyRCGraph MySNL { get; set; }

        #endregion Accessors

        #region Members

        /// <summary>
        /// Routing nodes keyed by ADVentName, and SNL pin nodes and resistor edges keyed by name.
        /// </summary>
        private Dictionary<string, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> m_argMap;
        private Dictionary<string, CyGraphComponent> m_snlMap;

        #endregion Members

        #region Infrastructure

        public CyIdeaSam(CyVeraMgr myMgr, CyRCGraph snl)
        {
            MyVeraMgr = myMgr;
            MySNL = snl;

            m_snlMap = new Dictionary<string, CyGraphComponent>();
            m_argMap = new Dictionary<string, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
        }

        #endregion

        #region Methods

        public void Map()
        {
            FillARGMap();
            FillSNLMap();
            MapGraph();
        }

        /// <summary>
        /// Dictionary.Add throws if two included routing nodes share an ADVentName.
        /// </summary>
        private void FillARGMap()
        {
            foreach (var node in MyVeraMgr.MyARG.Nodes)
            {
                if (!node.Data.IsADVentOpen && !IsAnyEdgeOpen(node))
                {
                    m_argMap.Add(node.Data.ADVentName, node);
                }
            }
        }

        /// <summary>
        /// Returns at the first open edge; a node with no edges counts as not open.
        /// </summary>
        private static bool IsAnyEdgeOpen(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            foreach (var edge in node.Edges)
            {
                if(edge.Data.IsADVentOpen)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Pin nodes and resistor edges share one dictionary, so a duplicate name among them,
        /// including a pin and a resistor with the same name, makes Add throw.
        /// </summary>
        private void FillSNLMap()
        {
            foreach (CyHGraphNode<NodeData,EdgeData> node in MySNL.Nodes)
            {
                if (node.Data.Type == NodeData.NodeType.pin)
                {
                    m_snlMap.Add(node.Data.Name, node);
                }
            }

            foreach (CyHGraphEdge<NodeData,EdgeData> edge in MySNL.Edges)
            {
                if (edge.Data.Type == EdgeData.EdgeType.resistor)
                {
                    m_snlMap.Add(edge.Data.Name, edge);
                }
            }
        }

        /// <summary>
        /// For each name found in both maps, a matched SNL node sets SNLNode and a matched resistor
        /// edge sets SNLEdge, both on the routing node's data. Names found on one side only are
        /// skipped, leaving those fields as they were; GatherRouteInfo tests SNLEdge for null
        /// before use.
        /// </summary>
        private void MapGraph()
        {
            foreach (var snlName in m_snlMap.Keys)
            {
                if (m_argMap.ContainsKey(snlName))
                {
                    var node = m_snlMap[snlName] as CyHGraphNode<NodeData, EdgeData>;
                    if (node != null)
                    {
                        var argNode = m_argMap[snlName];
                        argNode.Data.SNLNode = node;
                    }
                    else
                    {
                        var edge = m_snlMap[snlName] as CyHGraphEdge<NodeData, EdgeData>;
                        var argEdge = m_argMap[snlName];
                        argEdge.Data.SNLEdge = edge;
                    }
                }
            }
        }

        #endregion Methods
    }
}
