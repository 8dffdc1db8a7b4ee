using System.Diagnostics;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    using NorleNo.Common.Base;
    using NorleNo.Device.FitterPSoC.Common.Analog;

    // Helpers are supposed to be statically behaved
    // There is no instance specific data held here
    internal class CyADVentHelper
    {
        /// <summary>
        /// Matching ids are compared against this in PropagateADVentNames to trigger a debugger
        /// break. Graph edge ids are not expected to be negative, so normally it never matches.
        /// </summary>
        const int BREAK_ON_LABEL_EDGE = -1;

        // Checks each "edge" for validity with regards to the current label
        //   valid edges can be any ADVent name, including __open__
        //   using this, an existing open name is changed to the parents name
        //   or an open name is changed to the current label
        // Function returns false when an invalid label is detected
        static private bool FindGoodLabel(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge, ref string label)
        {
            if (!CyADVentHelper.ResolveLabel(edge, ref label))
            {
                return false;
            }

            // The visited mark stops the search from looping through cycles in the graph. Because
            // it is set during the search, it must be cleared before the next search starts.
            if (edge.Data.IsVisited)
            {
                return true;
            }

            edge.Data.IsVisited = true;

            // A canonical edge supplies the label but the search does not go past it, so each
            // region ends at a named wire.
            if (edge.Data.IsADVentCanon)
            {
                return true;
            }

            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in edge.Nodes)
            {
                if (!CyADVentHelper.FindGoodLabel(node, ref label))
                {
                    return false;
                }
            }

            return true;
        }

        #region FindGoodLabel(node)

        /// <summary>
        ///   Checks each "edge" for validity with regards to the current label
        ///   valid edges can be any ADVent name, including __open__
        ///   using this, an existing open name is changed to the parents name
        ///   or an open name is changed to the current label
        /// </summary>
        /// <param name="node">
        ///   The node.
        /// </param>
        /// <param name="label">
        ///   The label.
        /// </param>
        static private bool FindGoodLabel(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, ref string label)
        {
            if (node.Data.IsVisited)
            {
                return true;
            }

            node.Data.IsVisited = true;

            // Barriers and API-able switch nodes end a region, so a label never spreads across a
            // switch.
            if (node.Data.IsBarrier)
            {
                return true;
            }

            if (node.Data.IsApiAble)
            {
                return true;
            }

            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in node.Edges)
            {
                if (!CyADVentHelper.FindGoodLabel(edge, ref label))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        // Labels the "edges" as "Gathered" when they are not
        // then labels those edges with the specified ADVent names
        // until a barrier or switch is encountered
        static private void ApplyLabel(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge, string label)
        {
            if (edge.Data.IsGathered)
            {
                return;
            }

            edge.Data.IsGathered = true;

            // An edge that already has a real name keeps it, and the labelling does not pass
            // beyond it.
            if (!edge.Data.IsADVentOpen)
            {
                return;
            }

            edge.Data.ADVentName = label;

            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in edge.Nodes)
            {
                if (node.Data.IsBarrier)
                {
                    // This returns rather than continuing, so once one end node is a barrier or
                    // switch, any other end nodes of this edge are not visited from here.
                    return;
                }

                if (node.Data.IsApiAble)
                {
                    return;
                }

                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> subEdge in node.Edges)
                {
                    CyADVentHelper.ApplyLabel(subEdge, label);
                }
            }
        }

        // This is the resolution step of the "Labeling" functions.
        // It is called on similarly labeled serial edges and resolves
        // differences between open and true ADVent names.
        // Returns false when some labeled ADVent names differ (bogus label).
        static private bool ResolveLabel(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge, ref string label)
        {
            if (edge.Data.IsADVentCanon)
            {
                if (CyADVentName.IsOpen(label))
                {
                    label = edge.Data.ADVentName;
                    return true;
                }
                else if (label == edge.Data.ADVentName)
                {
                    return true;
                }
                else
                {
                    // Bail flag - possibly nets are sharing wires
                    label = "__bogus__";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The steps run in order: placeholder names first, then region labelling, then clearing
        /// the visited marks, then naming the nodes. Switch names are built from the edge labels,
        /// so the edges must be labelled before the nodes.
        /// </summary>
        static public void PropagateADVentNames(CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> myARG)
        {
            // Set default name on all open edges
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in myARG.Edges)
            {
                if (string.IsNullOrEmpty(edge.Data.ADVentName))
                {
                    edge.Data.ADVentName = "__open__";
                }
            }

            // Label all named edges (and multinodes)
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in myARG.Edges)
            {
                if (edge.Id == CyADVentHelper.BREAK_ON_LABEL_EDGE)
                {
                    Debugger.Break();
                }

                if (edge.Data.IsADVentOpen)
                {
                    string label = "__open__";
                    // Both flag sets stay set during the whole loop, so edges that an earlier
                    // search or labelling pass already reached are skipped, and each region is
                    // labelled just once.
                    CyADVentHelper.FindGoodLabel(edge, ref label);

                    // Check for bogus "high-confidence" paths, and drop them
                    if (CyADVentName.IsNotOpen(label))
                    {
                        CyADVentHelper.ApplyLabel(edge, label);
                    }
                }
            }

            // Clears the visit and gather flags so that later searches over this graph start
            // fresh.
            CyVeraMgr.CleanARGNodesEdges(myARG);

            // Label all switches, and block interface nodes
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in myARG.Nodes)
            {
                if (node.Data.IsApiAble)
                {
                    // Every API-able node is assumed to have at least two edges. Only the first
                    // two are used to name the switch.
                    CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> lhsEdge = node.Edges[0];
                    CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> rhsEdge = node.Edges[1];
                    string lhsLabel = lhsEdge.Data.ADVentName;
                    string rhsLabel = rhsEdge.Data.ADVentName;

                    // Both sides of switch use the "same" Advent name switch label
                    // We order them lexicographically for canonical representation.
                    if (string.Compare(lhsLabel, rhsLabel) > 0)
                    {
                        string swap = lhsLabel;
                        lhsLabel = rhsLabel;
                        rhsLabel = swap;
                    }

                    string switchLabel = string.Format("{0}_x_{1}", lhsLabel, rhsLabel);
                    node.Data.ADVentName = switchLabel;
                }
                else if (node.Data.IsBlock)
                {
                    CyAspNodeData block = node.Data.AspNodeData;

                    if (block.AdventName != null)
                    {
                        node.Data.ADVentName = block.AdventName;
                    }
                    else
                    {
                        node.Data.ADVentName = "__open__";
                    }
                }
                else
                {
                    node.Data.ADVentName = "__open__";
                }
            }
        }
    }
}
