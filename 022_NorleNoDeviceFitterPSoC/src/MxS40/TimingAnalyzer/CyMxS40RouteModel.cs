/*
 * Computes early and late routing delays for each routed net in the MxS40 timing analyzer. For
 * each net it rebuilds a tree of route-graph nodes from the net's switches. It then copies that
 * tree, collapsing each stretch inside a UDB or DSI route block into single edges whose delays
 * come from that block's Verilog timing graph. Edges whose names match IO pin patterns get per-pin
 * HSIOM delays from the timing parameters. Arrival times are summed from the driver down, and each
 * non-root node with a terminal yields one destination delay. The port-name maps filled by the
 * constructor translate switch names into block-model port names and must exist before any block
 * lookup.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer.Verilog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.MxS40.Arch;
using System;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.MxS40.TimingAnalyzer
{
    internal class CyMxS40RouteModel
    {
        #region Regular expressions
        /// <summary>
        /// Group 1 is the block kind and group 2 its decimal index; the leading ':' and '^' mean
        /// only fullnames that start at the UDB array match.
        /// </summary>
        private const string PATTERN_UDB = "^:UDB_Array:(UDBroute|DSI_new)([0-9]+):";

        private const string IOPORT = "ioport";
        private const string HSIOMOUT = "hsiomOut";
        private const string HSIOMIN = "hsiomIn";
        private const string UDBARRAY = "UDB_Array";
        private const string PORTADAPTER = "PortAdapter";
        private const string OEMUX = "oeMux";


        /// <summary>
        /// Matches the tail of an edge that ends on an HSIOM output of an IO port; the named groups
        /// give the port and pin used to build the per-pin parameter key.
        /// </summary>
        private static readonly Regex PATTERN_OUT = new Regex(
            $"==>:{IOPORT}(?<port>[0-9]+):{HSIOMOUT}(?<pin>[0-9]+).fixedIn[0-9]+_DSI_GPIO$",
            RegexOptions.Compiled);
        /// <summary>
        /// Anchored at the start, unlike the other two: it matches edges that leave an IO
        /// input-permute output, with port and pin taken from the first IO[..]_out[..] pair.
        /// </summary>
        private static readonly Regex PATTERN_IN = new Regex(
            @"^:IO\[(?<port>[0-9]+)\]_out\[(?<pin>[0-9]+)\]_input_permute.IO\[[0-9]+\]_out\[[0-9]+\]==>",
        RegexOptions.Compiled);
        /// <summary>
        /// Matches edges that end on a pin's output-enable input, giving port and pin for the oe
        /// delay key.
        /// </summary>
        private static readonly Regex PATTERN_OE = new Regex(
            $"==>:{IOPORT}(?<port>[0-9]+):pin(?<pin>[0-9]+).oe$",
            RegexOptions.Compiled);


        /// <summary>
        /// GetUdbRouteLocation returns Unknown together with index -1 for any name that PATTERN_UDB
        /// does not match.
        /// </summary>
        public enum CalroLiaRouteLocationType
        {
            Unknown = 0,
            UDB = 1,
            DSI = 2
            
        }
        #endregion

        private CyDcDeviceParams m_devParams;
        private CySjRouterOutput m_routes;
        private CyRouteGraph m_rrg;
        private CyMxS40GraphModel m_udbRouteModel;
        private CyStaTimingInfo m_timingParams;
        private TextWriter m_log;

        /// <summary>
        /// Shared map consulted before the half-specific maps, so an entry here wins for UDB and
        /// DSI blocks alike.
        /// </summary>
        private Dictionary<string, string> m_routePortMap;
        /// <summary>
        /// UDB maps are split by half: EdgeToUdbPort uses the B maps for odd UDB indices or DSI
        /// columns that IsHvb reports true for, and the A maps otherwise.
        /// </summary>
        private Dictionary<string, string> m_routePortMapUdbA;
        private Dictionary<string, string> m_routePortMapUdbB;
        private Dictionary<string, string> m_routePortMapDsiA;
        private Dictionary<string, string> m_routePortMapDsiB;

        // hsiom out oe references: [hsiomOut0.hsiomOut41.fixedIn0_DSI_GPIO:ioport0:hsiomOut41==>:ioport0:pin41.oe]
        // hsiom out references: [hsiomOut0.hsiomOut40.fixedIn0_DSI_GPIO:ioport0:hsiomOut40==>:ioport0:pin40]                 
        // hsiom in references: [:IO[0]_out[40]_input_permute.IO[15]_out[6]==>hsiomIn8.hsiomIn8.connect7:ioport0:8.connect7]   
        public CyMxS40RouteModel(CySjRouterOutput routes, CyRouteGraph rrg, CyMxS40GraphModel udbRouteModel,
            CyDcDeviceParams devParams, CyStaTimingInfo timingParams)
        {
            m_routes = routes;
            m_rrg = rrg;
            m_udbRouteModel = udbRouteModel;
            m_devParams = devParams;
            m_timingParams = timingParams;
            // The maps are built once here and then only read by EdgeToUdbPort.
            InitRoutePortMap();
        }

        /// <summary>
        /// Result for one net: the driver terminal plus every terminal reached, each with its
        /// accumulated early and late delay.
        /// </summary>
        public class CyRouteDelays
        {
            public readonly CyRouteGraph.CyTerminal Source;
            public readonly string Net;
            /// <summary>
            /// Filled in depth-first order by ComputeDelaysRecursive, so destinations follow the
            /// tree walk rather than any sorting.
            /// </summary>
            public IList<Tuple<CyRouteGraph.CyTerminal, CyStaDelay>> Destinations = new List<Tuple<CyRouteGraph.CyTerminal, CyStaDelay>>();

            public CyRouteDelays(string netName, CyRouteGraph.CyTerminal srcTerm)
            {
                Source = srcTerm;
                Net = netName;
            }

            internal void Add(CyRouteGraph.CyTerminal dest, CyStaDelay delay)
            {
                Destinations.Add(Tuple.Create(dest, delay));
            }

            public override string ToString()
            {
                return $"{Net} src={Source}";
            }
        }

        /// <summary>
        /// Mutable node of a per-net routing tree; the delay stored on a node belongs to the edge
        /// from its parent.
        /// </summary>
        private class CySjRouteTreeNode
        {
            public CyRouteGraph.CyNode RrgNode;
            public CySjRouteTreeNode Parent;
            public CyRouteGraph.CyEdge InEdge;
            public CyStaDelay Delay;
            public List<CySjRouteTreeNode> Children;
            /// <summary>
            /// Arrivals start at opposite infinities so an unset value is visible; the root is set
            /// to zero and the rest are written top-down.
            /// </summary>
            public double EarlyArrival = double.PositiveInfinity;
            public double LateArrival = double.NegativeInfinity;

            public CySjRouteTreeNode(CyRouteGraph.CyNode rrgNode)
            {
                RrgNode = rrgNode;
                Children = new List<CySjRouteTreeNode>();
            }

            /// <summary>
            /// Overwrites the child's Parent, InEdge and Delay, so a node added under a second
            /// parent keeps only the last link.
            /// </summary>
            public void AddChild(CySjRouteTreeNode child, CyRouteGraph.CyEdge edge = null, CyStaDelay delay = null)
            {
                Children.Add(child);
                child.Parent = this;
                child.InEdge = edge;
                child.Delay = delay;
            }

            public override string ToString()
            {
                // RrgNode may be null, so the text form falls back to a fixed label instead of
                // throwing.
                if (RrgNode == null)
                    return "<non_rrg_node>";
                else
                    return RrgNode.Name;
            }
        }

        /// <summary>
        /// Return order matches m_routes.RoutedNets, one CyRouteDelays per net.
        /// </summary>
        public IList<CyRouteDelays> ComputeDelays()
        {
            List<CyRouteDelays> results = new List<CyRouteDelays>();

            foreach (CySjRoutedNet net in m_routes.RoutedNets)
            {
                // Keyed by route-graph node id so that a node shared by several switches becomes
                // one tree node with all its children.
                Dictionary<int, CySjRouteTreeNode> rrNodes = new Dictionary<int, CySjRouteTreeNode>();
                foreach (CySjRoutedSwitch sw in net.Switches)
                {
                    CyRouteGraph.CyEdge edge = m_rrg.GetEdge(sw.Fullname);
                    CySjRouteTreeNode fromNode, toNode;
                    if (!rrNodes.TryGetValue(edge.SourceId, out fromNode))
                        rrNodes[edge.SourceId] = fromNode = new CySjRouteTreeNode(m_rrg.Nodes[edge.SourceId]);
                    if (!rrNodes.TryGetValue(edge.DestId, out toNode))
                        rrNodes[edge.DestId] = toNode = new CySjRouteTreeNode(m_rrg.Nodes[edge.DestId]);
                    fromNode.AddChild(toNode, edge);
                }

                // The driver must have appeared in at least one switch; for a net with no switches
                // the dictionary has no such key and the indexer throws.
                CySjRouteTreeNode srcNode = rrNodes[m_rrg.GetNode(net.Driver.Fullname).Id];
                // Replaces the tree with a rebuilt copy carrying delays, so arrival times are set
                // on the copy's root, not on the original node.
                srcNode = SubstituteUdbRouteTrees(srcNode);
                srcNode.EarlyArrival = 0.0;
                srcNode.LateArrival = 0.0;

                CyRouteDelays routeReq = new CyRouteDelays(net.Name, srcNode.RrgNode.Terminal);
                results.Add(routeReq);
                ComputeDelaysRecursive(srcNode, routeReq);
            }

            return results;
        }

        /// <summary>
        /// Pre-order walk: a parent's arrivals are final before its children add their own edge
        /// delays. Example: parent at early 1.0 and late 1.5 with an edge delay of 0.2/0.3 gives
        /// the child 1.2 and 1.8.
        /// </summary>
        private static void ComputeDelaysRecursive(CySjRouteTreeNode node, CyRouteDelays result)
        {
            if (node.Parent != null)
            {
                // Needs a non-null Delay on every non-root node, which SubstituteUdbRouteTrees
                // supplies on both of its branches.
                node.EarlyArrival = node.Parent.EarlyArrival + node.Delay.Early;
                node.LateArrival = node.Parent.LateArrival + node.Delay.Late;
                if (node.RrgNode != null && node.RrgNode.Terminal != null)
                    result.Add(node.RrgNode.Terminal, new CyStaDelay(node.EarlyArrival, node.LateArrival));
            }

            foreach (CySjRouteTreeNode child in node.Children)
            {
                ComputeDelaysRecursive(child, result);
            }
        }

        /*
         * mxs40cy5404 timing enhancements
         */
        private CySjRouteTreeNode SubstituteUdbRouteTrees(CySjRouteTreeNode node, int depth = 1)
        {
            // Builds a new node rather than editing in place; the input tree only guides the copy.
            CySjRouteTreeNode result = new CySjRouteTreeNode(node.RrgNode);
            if (IsUdbOrDsiRouteBlock(node.RrgNode.Name))
            {
                // The in-edge's destination is this node itself, so the location is parsed from
                // its own name, e.g. "UDBroute3" gives (UDB, 3).
                Tuple<CalroLiaRouteLocationType, int> loc = GetUdbRouteLocation(m_rrg.Nodes[node.InEdge.DestId].Name);
                CyVerilogStaGraph udb = m_udbRouteModel.GetBlockModel(loc.Item1, loc.Item2);

                // The in-edge's "to" side names the block's input port, which is the start point
                // for the block-model delay search.
                string inName = EdgeToUdbInPort(node.InEdge.Name);
                IDictionary<string, CyStaDelay> delays = udb.ComputeDelays(inName);

                List<CySjRouteTreeNode> targets = new List<CySjRouteTreeNode>();
                // Skips every node still inside the same block, so each target is the first node
                // past the block boundary.
                FindUdbBlockOutEdges(node, targets);
                foreach (CySjRouteTreeNode cNode in targets)
                {
                    string outName = EdgeToUdbOutPort(cNode.InEdge.Name);
                    CyStaDelay delay;
                    // When the block model reports no delay for that output port, a fixed 999.999
                    // delay is used instead.
                    if (!delays.TryGetValue(outName, out delay))
                        delay = new CyStaDelay(999.999);
                    // Added without an edge: the block's internal path from entry to exit replaces
                    // all the switches inside the block with one delay.
                    result.AddChild(SubstituteUdbRouteTrees(cNode, depth + 1), delay: delay);
                }
            }
            else
            {
                // add in or out delays if they exist.
                IDictionary<string, CyStaDelay> hsiomTimings = m_timingParams.GetParamDict<string>("M0S8IO_PerPin");
                foreach (CySjRouteTreeNode child in node.Children)
                {
                    // add in and out delays.
                    NumberFormatInfo nf = NumberFormatInfo.InvariantInfo;
                    CyStaDelay newDelay = CyStaDelay.Zero;
                    // A child without an edge or a route-graph node keeps a zero delay.
                    if (child.InEdge != null && child.RrgNode != null)
                    {
                        // Starts from the router's own edge delay, which a matching pin pattern
                        // then replaces with the per-pin parameter.
                        newDelay = child.InEdge.RrgDelay;
                        string name = child.InEdge.Name;
                        Match m = PATTERN_OUT.Match(name);
                        if (m.Success)
                        {
                            int port = int.Parse(m.Groups["port"].Value, nf);
                            int pin = int.Parse(m.Groups["pin"].Value, nf);
                            // Example: an edge ending in "==>:ioport2:hsiomOut5.fixedIn0_DSI_GPIO"
                            // gives port 2, pin 5 and the key "HSIOM_out_p2_5".
                            newDelay = hsiomTimings[$"HSIOM_out_p{port}_{pin}"];
                        }
                        else if ((m = PATTERN_IN.Match(name)).Success)
                        {
                            int port = int.Parse(m.Groups["port"].Value, nf);
                            int pin = int.Parse(m.Groups["pin"].Value, nf);
                            newDelay = hsiomTimings[$"HSIOM_in_p{port}_{pin}"];
                        }
                        else if ((m = PATTERN_OE.Match(name)).Success)
                        {
                            int port = int.Parse(m.Groups["port"].Value, nf);
                            int pin = int.Parse(m.Groups["pin"].Value, nf);
                            newDelay = hsiomTimings[$"HSIOM_oe_p{port}_{pin}"];
                        }
                    }
                    // The recursion continues below every child, so UDB blocks deeper in the net
                    // are collapsed too.
                    result.AddChild(SubstituteUdbRouteTrees(child, depth + 1), child.InEdge, newDelay);
                }
            }
            return result;
        }

        /// <summary>
        /// Calls to these methods are removed from any build that does not define DEBUG_MXS40_STA,
        /// and then m_log stays null.
        /// </summary>
        [Conditional("DEBUG_MXS40_STA")]
        private void Log(int indent, string fmt, params object[] args)
        {
            if (m_log != null)
            {
                StringBuilder buf = new StringBuilder(new string(' ', indent));
                buf.AppendFormat(fmt, args);
                m_log.WriteLine(buf.ToString());
            }
        }

        [Conditional("DEBUG_MXS40_STA")]
        private void InitLog()
        {
            m_log = new StreamWriter("mxroute.log");
        }

        [Conditional("DEBUG_MXS40_STA")]
        private void CloseLog()
        {
            if (m_log != null)
            {
                m_log.Close();
                m_log = null;
            }
        }
        /// <summary>
        /// Find all edges that leave the UDB route block of the source node.
        /// Such an edge is recognized by the child node not being inside the
        /// same UDB block as the driver node.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="targets"></param>
        private static void FindUdbBlockOutEdges(CySjRouteTreeNode src, List<CySjRouteTreeNode> targets)
        {
            // A source outside any UDB or DSI block adds no targets.
            Tuple<CalroLiaRouteLocationType, int> loc = GetUdbRouteLocation(src.RrgNode.Name);
            if (loc.Item1 == CalroLiaRouteLocationType.Unknown)
                return;
            foreach (CySjRouteTreeNode child in src.Children)
            {
                Tuple<CalroLiaRouteLocationType, int> cLoc = GetUdbRouteLocation(child.RrgNode.Name);
                // Tuples compare by value, so a child counts as inside the block only when both
                // the kind and the index match.
                if (cLoc.Equals(loc))
                    FindUdbBlockOutEdges(child, targets);
                else
                    targets.Add(child);
            }
        }

        private static bool IsUdbOrDsiRouteBlock(string name)
        {
            Match m = Regex.Match(name, PATTERN_UDB);
            // Excludes names whose text after the block prefix begins with "sc_io_", so those
            // nodes are copied like ordinary nodes and keep their edge delays.
            return m.Success && GetUdbRouteLocation(name).Item1 != CalroLiaRouteLocationType.Unknown && !name.Substring(m.Length).StartsWith("sc_io_", StringComparison.Ordinal);
        }

        private static Tuple<CalroLiaRouteLocationType, int> GetUdbRouteLocation(string name)
        {
            Match m = Regex.Match(name, PATTERN_UDB);
            if (m.Success)
            {
                string type = m.Groups[1].Value;
                int loc = int.Parse(m.Groups[2].Value, NumberFormatInfo.InvariantInfo);

                if (type == "UDBroute")
                    return Tuple.Create(CalroLiaRouteLocationType.UDB, loc);
                else if (type == "DSI_new")
                    return Tuple.Create(CalroLiaRouteLocationType.DSI, loc);
            }
            return Tuple.Create(CalroLiaRouteLocationType.Unknown, -1);
        }

        internal string Test_EdgeToUdbInPort(string edge)
        {
            // Trace.Assert fails outside unit test runs, so these wrappers are only meant for
            // tests.
            Trace.Assert(CyApp.Current.IsUnitTest);
            return EdgeToUdbInPort(edge);
        }
        private string EdgeToUdbInPort(string edge)
        {
            CySjRoutedSwitch swt = new CySjRoutedSwitch(edge);
            // For an entry edge the block port is on the edge's "to" side, and for an exit edge it
            // is on the "from" side.
            return EdgeToUdbPort(swt.ToPath, swt.To);
        }

        internal string Test_EdgeToUdbOutPort(string edge)
        {
            Trace.Assert(CyApp.Current.IsUnitTest);
            return EdgeToUdbOutPort(edge);
        }

        private string EdgeToUdbOutPort(string edge)
        {
            CySjRoutedSwitch swt = new CySjRoutedSwitch(edge);
            return EdgeToUdbPort(swt.FromPath, swt.From);
        }

        private string EdgeToUdbPort(string[] path, string name)
        {
            // Rebuilt in the ":"-separated fullname form so PATTERN_UDB can read the block kind
            // and index from it.
            string fullnameFragment = ":" + string.Join(":", path) + "." + name;
            Tuple<CalroLiaRouteLocationType, int> loc = GetUdbRouteLocation(fullnameFragment);

            // Map keys are "element.pin", so only the last path element is kept, e.g. path ending
            // "LVO_Sel5" and name "vo5" give "LVO_Sel5.vo5".
            if (path.Length > 0)
                name = path[path.Length - 1] + "." + name;
            bool isDSI = loc.Item1 == CalroLiaRouteLocationType.DSI;
            bool isHvbHalf; // is it half of full hvb? (make a nice array from hvb0a, hvb0b) or (make a nice array from hvb1a, hvb0b, hvb0a)
            if (isDSI)
            {
                // The DSI columns are indexed in two runs: indices below NumDSIColumns are read in
                // reverse order on row topDSIRow - 1, and the rest in reverse order on row 0.
                // Example with 4 columns: index 1 maps to column 2 of that row, and index 5 maps
                // to column 2 of row 0.
                int topDSIRow = m_devParams.UDBRowsInChop / 2 + (m_devParams.UsesTopDSIRow ? 1 : 0) + (m_devParams.UsesBottomDSIRow ? 1 : 0);
                isHvbHalf = loc.Item2 < m_devParams.NumDSIColumns
                    ? CyMxS40UdbArray.IsHvb(m_devParams, topDSIRow - 1, m_devParams.NumDSIColumns - loc.Item2 - 1)
                    : CyMxS40UdbArray.IsHvb(m_devParams, 0, m_devParams.NumDSIColumns * 2 - loc.Item2 - 1);
            }
            else
            {
                // For UDBs the half comes from parity: UDBroute3 uses the B map and UDBroute2 the
                // A map.
                isHvbHalf = loc.Item2 % 2 == 1;
            }
            Dictionary<string, string> dict = isDSI ? (isHvbHalf ? m_routePortMapDsiB : m_routePortMapDsiA) : (isHvbHalf ? m_routePortMapUdbB : m_routePortMapUdbA);
            string portName;
            // Returns null when neither the shared map nor the chosen half map knows the name.
            if (!m_routePortMap.TryGetValue(name, out portName))
                dict.TryGetValue(name, out portName);
            return portName;
        }
        private void InitRoutePortMap()
        {
            //
            // Based on the file that explains the ROUTE_PORT_MAP
            //
            m_routePortMap = new Dictionary<string, string>();
            m_routePortMapUdbA = new Dictionary<string, string>();
            m_routePortMapUdbB = new Dictionary<string, string>();
            m_routePortMapDsiA = new Dictionary<string, string>();
            m_routePortMapDsiB = new Dictionary<string, string>();

            // 32 vertical tracks; each vertical selector i also has a right-hand twin whose port
            // index is i + 16, e.g. i = 3 gives "RVO_Sel3.31" -> "ext_route_vert_in[19]".
            for (int i = 0; i < 32; i++)
            {
                string iStr = i.ToString(NumberFormatInfo.InvariantInfo);
                string ip16Str = (i + 16).ToString(NumberFormatInfo.InvariantInfo);
                // vertical routing side
                m_routePortMap["TOP_V_BOT" + iStr + ".0"] = "ext_route_bot_vert_in[" + iStr + "]";
                m_routePortMap["TOP_V_BOT" + iStr + ".1"] = "ext_route_top_vert_in[" + iStr + "]";
                m_routePortMapDsiA["LVO_Sel" + iStr + ".15"] = "ext_route_vert_in[" + iStr + "]";
                m_routePortMapDsiB["LVO_Sel" + iStr + ".15"] = "ext_route_vert_in[" + iStr + "]";
                m_routePortMapDsiA["RVO_Sel" + iStr + ".31"] = "ext_route_vert_in[" + ip16Str + "]";
                m_routePortMapDsiB["RVO_Sel" + iStr + ".31"] = "ext_route_vert_in[" + ip16Str + "]";
                m_routePortMapUdbA["LVO_Sel" + iStr + ".vo" + iStr] = "udbpair_route_vert_out[" + iStr + "]";
                m_routePortMapUdbA["RVO_Sel" + iStr + ".vo" + ip16Str] = "udbpair_route_vert_out[" + ip16Str + "]";
                m_routePortMapUdbB["LVO_Sel" + iStr + ".vo" + iStr] = "udbpair_route_vert_out[" + iStr + "]";
                m_routePortMapUdbB["RVO_Sel" + iStr + ".vo" + ip16Str] = "udbpair_route_vert_out[" + ip16Str + "]";
                m_routePortMapDsiA["LVO_Sel" + iStr + ".vo" + iStr] = "dsi_route_vert_out[" + iStr + "]";
                m_routePortMapDsiA["RVO_Sel" + iStr + ".vo" + ip16Str] = "dsi_route_vert_out[" + ip16Str + "]";
                m_routePortMapDsiB["LVO_Sel" + iStr + ".vo" + iStr] = "dsi_route_vert_out[" + iStr + "]";
                m_routePortMapDsiB["RVO_Sel" + iStr + ".vo" + ip16Str] = "dsi_route_vert_out[" + ip16Str + "]";

                // Right-side selector inputs from horizontal tracks are numbered from 8 upward,
                // one per track j whose adjacency list contains vertical track i, counted
                // separately for the A and B adjacency tables.
                int rIdxA = 8;
                int rIdxB = 8;
                for (int j = 0; j < 96; j++)
                {
                    if (CyPkHVSwitch.ADJ_LIST[j].Contains(i))
                    {
                        m_routePortMapUdbA["RVO_Sel" + iStr + "." + rIdxA] = "ext_route_right_horz_in[" + j + "]";
                        m_routePortMapDsiA["RVO_Sel" + iStr + "." + rIdxA] = "ext_route_right_horz_in[" + j + "]";
                        rIdxA++;
                    }
                    if (CyPkHVSwitch.ADJ_LIST_REVERSED[j].Contains(i))
                    {
                        m_routePortMapUdbB["RVO_Sel" + iStr + "." + rIdxB] = "ext_route_right_horz_in[" + j + "]";
                        m_routePortMapDsiB["RVO_Sel" + iStr + "." + rIdxB] = "ext_route_right_horz_in[" + j + "]";
                        rIdxB++;
                    }
                }
            }

            // 96 horizontal tracks: input 0 and input 15 of each left selector are the left and
            // right external inputs, and inputs 1 upward come from the adjacency list.
            for (int i = 0; i < 96; i++)
            {
                string iStr = i.ToString(NumberFormatInfo.InvariantInfo);
                // horizontal tracks side
                m_routePortMap["LHO_Sel" + iStr + ".0"] = "ext_route_left_horz_in[" + iStr + "]";
                m_routePortMap["LHO_Sel" + iStr + ".15"] = "ext_route_right_horz_in[" + iStr + "]";
                string lhoPort = "LHO_Sel" + iStr + ".lho" + iStr;
                string rhoPort = "RHO_Sel" + iStr + ".rho" + iStr;
                string udbLPort = "udbpair_route_left_horz_out[" + iStr + "]";
                string udbRPort = "udbpair_route_right_horz_out[" + iStr + "]";
                string dsiLPort = "dsi_route_left_horz_out[" + iStr + "]";
                string dsiRPort = "dsi_route_right_horz_out[" + iStr + "]";
                m_routePortMapUdbA[lhoPort] = udbLPort;         // Unlike the hvb that connects either to A or B
                m_routePortMapUdbB[lhoPort] = udbLPort;         // the hozchan can connext to both. For example
                m_routePortMapUdbA[rhoPort] = udbRPort;         // hozchan0 can connect to cols 0, 4, 32, and 36 (top and bottom)
                m_routePortMapUdbB[rhoPort] = udbRPort;         // Therefore to make it simple the hozchan is connected to A and B.
                m_routePortMapDsiA[lhoPort] = dsiLPort;
                m_routePortMapDsiB[lhoPort] = dsiLPort;
                m_routePortMapDsiA[rhoPort] = dsiRPort;
                m_routePortMapDsiB[rhoPort] = dsiRPort;
                int j = 1;
                foreach (int rIdx in CyPkHozChanSwitch.ADJ_LIST[i])
                {
                    // odd ones are on the bottom and even ones are on the top
                    string sidePrefix = rIdx % 2 == 0 ? "top_udb_" : "bot_udb_";
                    // Both sides share one 64-entry table at rIdx / 2; e.g. rIdx 25 is odd, so it
                    // is the bottom side, and entry 12 gives "bot_udb_pld0_out[0]".
                    string rPath = udb_out_terms[rIdx / 2];
                    if (rPath != null)                  // for the dsic row ignore
                    {
                        m_routePortMapUdbA["LHO_Sel" + iStr + "." + j] = sidePrefix + rPath;
                        m_routePortMapUdbB["LHO_Sel" + iStr + "." + j] = sidePrefix + rPath;
                    }

                    // Continuing rIdx 25: sIdx is 6 and dIdx is 6 * 2 + 1 = 13, giving
                    // "dsi_in_p[13]" for both DSI halves.
                    int sIdx = rIdx / 4;                // get dsi port index 0,1,4,5,8,9 ...
                    int dIdx = sIdx * 2 + rIdx % 2;     // the index * dsi is double because there's reset (always odd)
                    m_routePortMapDsiA["LHO_Sel" + iStr + "." + j] = "dsi_in_p[" + dIdx + "]";
                    m_routePortMapDsiB["LHO_Sel" + iStr + "." + j] = "dsi_in_p[" + dIdx + "]";
                    j++;
                }
            }

            // route outputs to UDBs 
            for (int i = 0; i < 16; i++)
            {
                // 16 output selectors each for the p and t outputs, kept in the shared map for
                // every block.
                m_routePortMap["DOP_Sel" + i + ".op" + i] = "dsi_out_p[" + i + "]";
            }
            for (int i = 0; i < 16; i++)
            {
                m_routePortMap["DOT_Sel" + i + ".ot" + i] = "dsi_out_t[" + i + "]";
            }

            // route inputs from UDBs
            for (int i = 0; i < 42; i++)
            {
                // 42 selectors each for the bottom and top UDB inputs, also kept in the shared
                // map.
                m_routePortMap["BUI_Sel" + i + ".bui" + i] = "route_bot_udb_in[" + i + "]";
                m_routePortMap["TUI_Sel" + i + ".tui" + i] = "route_top_udb_in[" + i + "]";
            }
        }

        /// <summary>
        /// Indexed by rIdx / 2 from the horizontal adjacency lists; a null entry means no UDB
        /// output for that index, so no UDB map entry is made.
        /// </summary>
        private static readonly string[] udb_out_terms = new[]
        {
            null, null, null, null, null, null, null, null, null, null, null, null,
            "pld0_out[0]", "pld0_out[1]", "pld0_out[2]", "pld0_out[3]",
            "pld1_out[3]", "pld1_out[2]", "pld1_out[1]", "pld1_out[0]",
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            "dpath_out[0]", "dpath_out[1]", "dpath_out[2]", "dpath_out[3]", "dpath_out[4]", "dpath_out[5]",
            null, null, null, null,
            "sc_io_out[0]", "sc_io_out[1]", "sc_io_out[2]", "sc_io_out[3]",
            "sc_out[0]", "sc_out[1]", "sc_out[2]", "sc_out[3]", "sc_out[4]", "sc_out[5]", "sc_out[6]", "sc_out[7]",
            null, null, null, null
        };


    }
}
