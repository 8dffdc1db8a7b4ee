/*
 * Converts an analog system picture hypergraph, whose nodes are asp nodes joined by wire edges,
 * into a hypergraph of vera nodes and edges. A first pass handles each asp node by its type. Mux
 * and switch groups become pairs of nodes, one pair per connection, joined by a two-node edge.
 * WireCost nodes only add up extra costs per wire. PassThru, Block and RoutingLocation nodes each
 * become one node. Every node created is recorded against the asp wires it touches, and a second
 * pass turns each recorded wire into one hyperedge over those nodes, costed at 1 plus any extra
 * cost.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Device;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    /// <summary>
    /// Stateless helper: all working data lives in locals of the single transform call.
    /// </summary>
    class AnalogGraphTransform
    {
        /// <summary>
        /// Returns null, and drops everything built so far, as soon as a mux or switch group has no
        /// common or stub net. Otherwise it returns the new graph. Asp node types not named in the
        /// switch are ignored.
        /// </summary>
        public static CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> TransformAnalogSystemPicture(
                CyHyperGraph<CyAspNodeData, CyAspEdgeData> aspGraph)
        {
            // Extra cost per asp wire. WireCost nodes add their Cost to it. A pass-thru stub sets
            // it to -1 only when no entry exists yet or the current entry is negative. The final
            // value therefore depends on node order: a WireCost node visited after the stub still
            // adds to that -1.
            CyDictionary<CyAspEdgeData, double>
                extraWireCosts =
                new CyDictionary<CyAspEdgeData, double>();
            // For each asp wire, the vera nodes to join with one hyperedge in the second pass. It
            // is filled only through AddNodeToWireNodeDict.
            CyDictionary<CyAspEdgeData, List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>>
                wireToNodesDict =
                new CyDictionary<CyAspEdgeData,List<CyHGraphNode<CyVeraNodeData,CyVeraEdgeData>>>();

            CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> veraNodeGraph
                = new CyHyperGraph<CyVeraNodeData, CyVeraEdgeData>();
            // Create the verilog graph by iterating over the picture graph.
            foreach (CyHGraphNode<CyAspNodeData, CyAspEdgeData> aspNode in aspGraph.Nodes)
            {
                switch (aspNode.Data.Type)
                {
                    case CyAspNodeData.CyAspNodeDataType.MuxGroup:
                    case CyAspNodeData.CyAspNodeDataType.SwitchGroup:
                        {
                            bool isMux = (aspNode.Data.Type == CyAspNodeData.CyAspNodeDataType.MuxGroup);
                            // The impedance cost is shared by every internal switch edge created
                            // for this group.
                            int wireCost = CyAspNodeData.GetImpedanceCost(aspNode.Data.Imped);

                            CyAspEdgeData aspStubNet = aspNode.Data.CommonOrStub;

                            // A group without a common or stub net aborts the whole transform, not
                            // just this node.
                            if (null == aspStubNet)
                                return null;

                            // Counts only the non-stub connections. A group "X" with a stub and
                            // two other nets yields X__0a, X__0b, X__0c, then X__1a, X__1b, X__1c.
                            int index = 0;
                            foreach (CyHGraphEdge<CyAspNodeData, CyAspEdgeData> aspNetEdge in aspNode.Edges)
                            {
                                // The stub connection is the shared side of every pair, so it gets
                                // no pair of its own.
                                if (aspNetEdge.Data != aspStubNet)
                                {
                                    string portName = aspNode.Data.Name;
                                    // Each net connection to the mux/switch is split into two wires -
                                    // one on each side of the mux/switch. To do that, we create
                                    // three graph nodes: one in the middle of each wire, and a third
                                    // that is the actual switch or mux.
                                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> nodeA
                                        = veraNodeGraph.AddNode(new CyVeraNodeData(portName + "__"
                                            + index.ToString() + "a",
                                            aspNode.Data));
                                    // nodeC is the net side of the pair and nodeA the stub side.
                                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> nodeC
                                        = veraNodeGraph.AddNode(new CyVeraNodeData(portName + "__"
                                            + index.ToString() + "c",
                                            aspNode.Data));

                                    // Edge "b" models the switch itself between nodeA and nodeC,
                                    // and it carries the asp net it connects to.
                                    CyVeraEdgeData edgeBdata = new CyVeraEdgeData(portName +"__"
                                        + index.ToString() + "b",
                                        aspNetEdge.Data);
                                    nodeC.Data.CommonApiEdge = aspNetEdge.Data;
                                    edgeBdata.BirthParent = aspNode.Data;
                                    if (isMux)
                                        edgeBdata.MuxNode = aspNode;

                                    // A plain two-node edge. It uses the impedance cost instead of
                                    // the wire cost computed in the second pass.
                                    CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edgeB
                                        = veraNodeGraph.AddEdge(edgeBdata, nodeA, nodeC);

                                    edgeB.Data.WireCost = wireCost;

                                    // connect up the two halfs of the stub.
                                    nodeA.Data.PairedNode = nodeC;
                                    nodeC.Data.PairedNode = nodeA;

                                    // Every nodeA of the group lands on the stub wire, so the
                                    // stub's hyperedge later joins all stub-side halves. Each
                                    // nodeC lands only on its own net.
                                    AddNodeToWireNodeDict(wireToNodesDict, aspStubNet, nodeA);
                                    AddNodeToWireNodeDict(wireToNodesDict, aspNetEdge.Data, nodeC);

                                    index++;
                                }
                            }
                        }
                        break;
                    // WireCost nodes create no vera node. They only feed extraWireCosts.
                    case CyAspNodeData.CyAspNodeDataType.WireCost:
                        // Check mapping between wire and cost
                        foreach (CyHGraphEdge<CyAspNodeData, CyAspEdgeData> aspNetEdge in aspNode.Edges)
                        {
                            if (extraWireCosts.ContainsKey(aspNetEdge.Data))
                                extraWireCosts[aspNetEdge.Data] += aspNode.Data.Cost;
                            else
                                extraWireCosts[aspNetEdge.Data] = aspNode.Data.Cost;
                        }
                        break;
                    // A pass-thru becomes a single node registered on every wire it touches,
                    // including its stub.
                    case CyAspNodeData.CyAspNodeDataType.PassThru:
                        {
                            // Stub (or pseudo-stub) to the net on either side
                            string stubName = aspNode.Data.Name;
                            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = null;
                            node = veraNodeGraph.AddNode(new CyVeraNodeData(stubName, aspNode.Data));

                            foreach (CyHGraphEdge<CyAspNodeData, CyAspEdgeData> aspNetEdge in aspNode.Edges)
                            {
                                if (aspNode.Data.CommonOrStub == aspNetEdge.Data)
                                {
                                    // Writes the flag onto the input graph's edge data, so the asp
                                    // graph is changed by this call.
                                    aspNetEdge.Data.IsPassThruStub = true;

                                    // If we get mixed usage, play it safe and no penalty with impedance.
                                    if (!extraWireCosts.ContainsKey(aspNetEdge.Data)
                                            || (extraWireCosts[aspNetEdge.Data] < 0))
                                        extraWireCosts[aspNetEdge.Data] = -1;
                                }

                                AddNodeToWireNodeDict(wireToNodesDict, aspNetEdge.Data, node);
                            }
                        }
                        break;

                    case CyAspNodeData.CyAspNodeDataType.Block:
                        {
                            // Add node for a specific IO
                            string portName = aspNode.Data.Name;

                            // Create a new net node to represent the given IO port.
                            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node
                                = veraNodeGraph.AddNode(new CyVeraNodeData(portName, aspNode.Data));

                            // Register ourselves with each of our connected wires.
                            foreach (CyHGraphEdge<CyAspNodeData, CyAspEdgeData> aspNetEdge in aspNode.Edges)
                                AddNodeToWireNodeDict(wireToNodesDict, aspNetEdge.Data, node);
                        }
                        break;
                    // Routing locations are marked as hard barriers, unlike Block nodes, which are
                    // otherwise handled the same way.
                    case CyAspNodeData.CyAspNodeDataType.RoutingLocation:
                        {
                            // location that can have routing on it but not placement
                            string bumpName = aspNode.Data.Name;

                            // Create a new net node to represent the given location.
                            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node
                                = veraNodeGraph.AddNode(new CyVeraNodeData(bumpName, aspNode.Data));
                            node.Data.IsHardBarrier = true;
                            
                            // Register ourselves with each of our connected wires.
                            foreach (CyHGraphEdge<CyAspNodeData, CyAspEdgeData> aspNetEdge in aspNode.Edges)
                                AddNodeToWireNodeDict(wireToNodesDict, aspNetEdge.Data, node);
                        }
                        break;
                }
            }
            
            // second pass, to add Verilog edges
            foreach (CyAspEdgeData aspWire in wireToNodesDict.Keys)
            {
                // Base cost of 1 plus any extra. Two WireCost nodes of 2 and 3 on a wire give 6,
                // and a pass-thru stub with no other cost gives 1 + (-1) = 0.
                double cost = 1;

                double extraCost;
                if (extraWireCosts.TryGetValue(aspWire, out extraCost))
                    cost += extraCost;

                CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge
                    = veraNodeGraph.AddEdge(new CyVeraEdgeData(aspWire.Name, aspWire), 
                    wireToNodesDict[aspWire]);

                // AddEdge may return null, in which case the cost and ADVent name are not set.
                if(null!=edge)
                {
                    edge.Data.WireCost = cost;
                    edge.Data.ADVentName = aspWire.ADVentName;
                }
            }

            return veraNodeGraph;
        }

        /// <summary>
        /// Creates a wire's list on first use, then appends. The same node is appended again if it
        /// is registered twice for one wire.
        /// </summary>
        private static void AddNodeToWireNodeDict(
                CyDictionary<CyAspEdgeData, List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>>
                    wireToNodeList,
                CyAspEdgeData wire,
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            if (false == wireToNodeList.ContainsKey(wire))
                wireToNodeList.Add(wire, 
                    new List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>());
            wireToNodeList[wire].Add(node);
        }

    }
}
