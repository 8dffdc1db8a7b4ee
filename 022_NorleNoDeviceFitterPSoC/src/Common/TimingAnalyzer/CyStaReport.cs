/*
 * Runs static timing queries over a CyStaGraph and turns the predecessor chains left by its
 * arrival computations into timing paths for reports. The constructor adds virtual source and sink
 * nodes and ties each real node to one of them by kind, so each query can start at a source and
 * end at a sink. CreateClockArrivalMap then records early and late clock arrival times. It must
 * run before FetchTSU, FetchRecoveryOrRemoval or FetchTSCS, because these read that map through
 * GetClockSources. Each Fetch method computes arrivals from a start node and calls FindPath at
 * once. Every arrival computation on the shared graph replaces the predecessor links that the
 * previous one left.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Tools;

#endregion // Using directives

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Holds one graph, one clock finder, one fallback clock and one report writer. Constructing a
    /// report changes the graph it is given, so each instance adds its own eight virtual nodes.
    /// </summary>
    internal sealed class CyStaReport
    {
        #region Fields

        /// <summary>
        /// Receives the verbose arrival lines from CreateClockArrivalMap.
        /// </summary>
        private TextWriter m_rptFile;
        /// <summary>
        /// Answers whether two clock signals can be combined; a null answer marks a path ASYNC in
        /// FetchTSU and FindViolations.
        /// </summary>
        private ICyPkClockFinder m_clkFinder;
        /// <summary>
        /// Stands in as the only clock source, with zero early and late arrival, for a clock whose
        /// arrival map entry is empty.
        /// </summary>
        private CyGraphNode<CyStaNode, CyStaEdge> m_defaultClock;
        /// <summary>
        /// Outer key is a CLK-kind node feeding SinkClock; inner key is a PI or GCLK node that
        /// reaches it, with its early and late arrival there. It stays null until
        /// CreateClockArrivalMap runs.
        /// </summary>
        private IDictionary<CyGraphNode<CyStaNode, CyStaEdge>, IDictionary<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime>> m_clockArrivalMap;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Graph has to be set before CreateSourcesAndSinks runs, because that method creates nodes
        /// and edges on it.
        /// </summary>
        public CyStaReport(CyStaGraph graph, ICyPkClockFinder clkFinder, CyGraphNode<CyStaNode, CyStaEdge> defaultClock, TextWriter rptFile)
        {
            Graph = graph;
            m_rptFile = rptFile;
            m_clkFinder = clkFinder;
            m_defaultClock = defaultClock;
            CreateSourcesAndSinks();
        }

        /// <summary>
        /// With the no-op finder every clock pair counts as uncombinable, and the report writer is
        /// TextWriter.Null, so verbose output is discarded.
        /// </summary>
        public CyStaReport(CyStaGraph graph, CyGraphNode<CyStaNode, CyStaEdge> defaultClock)
            :
            this(graph, new CyStaReport.CyNoopClockFinder(), defaultClock, TextWriter.Null)
        { }
        #endregion // Constructors

        #region Properties

        public CyGraphNode<CyStaNode, CyStaEdge> SinkClock
        {
            get;
            private set;
        }

        public CyGraphNode<CyStaNode, CyStaEdge> SourcePi
        {
            get;
            private set;
        }

        public CyGraphNode<CyStaNode, CyStaEdge> SinkPo
        {
            get;
            private set;
        }

        public CyGraphNode<CyStaNode, CyStaEdge> SinkRst
        {
            get;
            private set;
        }

        public CyGraphNode<CyStaNode, CyStaEdge> SinkRegD
        {
            get;
            private set;
        }

        public CyGraphNode<CyStaNode, CyStaEdge> SourceRegQ
        {
            get;
            private set;
        }

        /// <summary>
        /// Node to connect "real" nodes to whose arrival information you want to record. Create sources and sinks doesn't add connections from this node.
        /// </summary>
        public CyGraphNode<CyStaNode, CyStaEdge> SinkTco
        {
            get;
            private set;
        }

        public CyGraphNode<CyStaNode, CyStaEdge> SinkOe
        {
            get;
            private set;
        }

        /// <summary>
        /// Filter used to keep output-enable turn-on and turn-off nodes out of clock fanin, so
        /// clock arrivals are not traced through them.
        /// </summary>
        public CyBitSet SetAllExceptOe
        {
            get;
            private set;
        }

        /// <summary>
        /// Set by CreateClockArrivalMap: the PI and GCLK nodes that reached at least one clock
        /// node, in ordinal FullName order.
        /// </summary>
        public ReadOnlyCollection<CyGraphNode<CyStaNode, CyStaEdge>> AllClocks
        {
            get;
            private set;
        }

        private CyStaGraph Graph
        {
            get;
            set;
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// All eight virtual nodes are created before the loop below, so they are part of
        /// Graph.Nodes when it runs. Their VIRTUAL kind falls to the default case, so no edges are
        /// added to them here.
        /// </summary>
        private void CreateSourcesAndSinks()
        {
            SinkClock = Graph.CreateNode();
            SinkClock.Data.Extension = "SINK";
            SinkClock.Data.Kind = CyStaNodeKind.VIRTUAL;

            SourcePi = Graph.CreateNode();
            SourcePi.Data.Extension = "SOURCE";
            SourcePi.Data.Kind = CyStaNodeKind.VIRTUAL;

            SinkPo = Graph.CreateNode();
            SinkPo.Data.Extension = "SINK";
            SinkPo.Data.Kind = CyStaNodeKind.VIRTUAL;

            SinkRst = Graph.CreateNode();
            SinkRst.Data.Extension = "SINK";
            SinkRst.Data.Kind = CyStaNodeKind.VIRTUAL;

            SinkRegD = Graph.CreateNode();
            SinkRegD.Data.Extension = "SINK";
            SinkRegD.Data.Kind = CyStaNodeKind.VIRTUAL;

            SourceRegQ = Graph.CreateNode();
            SourceRegQ.Data.Extension = "SOURCE";
            SourceRegQ.Data.Kind = CyStaNodeKind.VIRTUAL;

            // Note: The sinkTco is used to build graphs which you would like to run simple report commands on.
            SinkTco = Graph.CreateNode();
            SinkTco.Data.Extension = "SINK";
            SinkTco.Data.Kind = CyStaNodeKind.VIRTUAL;

            SinkOe = Graph.CreateNode();
            SinkOe.Data.Extension = "SINK";
            SinkOe.Data.Kind = CyStaNodeKind.VIRTUAL;

            // Each edge has zero delay, so the virtual endpoints add no time to any arrival. Edges
            // go from a source node to the real node, or from the real node to a sink node.
            foreach (CyGraphNode<CyStaNode, CyStaEdge> node in Graph.Nodes)
            {
                switch (node.Data.Kind)
                {
                    case CyStaNodeKind.CLK:
                        Graph.CreateEdge(node, SinkClock, 0.0);
                        break;
                    case CyStaNodeKind.CTL:
                        Graph.CreateEdge(node, SinkRst, 0.0);
                        break;
                    // PI nodes become the start points for clock arrival computation in
                    // CreateClockArrivalMap, which walks SourcePi.OutEdges.
                    case CyStaNodeKind.PI:
                        Graph.CreateEdge(SourcePi, node, 0.0);
                        break;
                    // An output port feeds both SinkPo and SinkTco, so PO nodes are the only nodes
                    // SinkTco receives edges from here.
                    case CyStaNodeKind.PO:
                        Graph.CreateEdge(node, SinkPo, 0.0);
                        Graph.CreateEdge(node, SinkTco, 0.0);
                        break;
                    case CyStaNodeKind.REGD:
                        Graph.CreateEdge(node, SinkRegD, 0.0);
                        break;
                    case CyStaNodeKind.REGQ:
                        Graph.CreateEdge(SourceRegQ, node, 0.0);
                        break;
                    // GCLK nodes hang off SourcePi like primary inputs, so clock arrivals are also
                    // traced from them.
                    case CyStaNodeKind.GCLK:
                        Graph.CreateEdge(SourcePi, node, 0.0);
                        break;
                    case CyStaNodeKind.OE_TURNON:
                    case CyStaNodeKind.OE_TURNOFF:
                        Graph.CreateEdge(node, SinkOe, 0.0);
                        break;
                    default:
                        break;
                }
            }

            // Built after the virtual nodes exist, so the set includes them and every real node
            // except the two output-enable kinds.
            SetAllExceptOe = Graph.GetNodeSet( n => n.Data.Kind != CyStaNodeKind.OE_TURNON && n.Data.Kind != CyStaNodeKind.OE_TURNOFF);
        }

        /// <summary>
        /// Fills m_clockArrivalMap and AllClocks. FetchTSU, FetchRecoveryOrRemoval and FetchTSCS
        /// depend on both, so this must be called before any of them.
        /// </summary>
        public void CreateClockArrivalMap(bool verbose)
        {
            Dictionary<CyGraphNode<CyStaNode, CyStaEdge>, bool> sortMap = new Dictionary<CyGraphNode<CyStaNode, CyStaEdge>, bool>();
            // Nodes that can reach a CLK node, traced through clock edges, with output-enable
            // nodes then removed. Arrivals below are only computed inside this set.
            CyBitSet clockFanin = Graph.ComputeFanin(SinkClock, true);
            clockFanin.And(SetAllExceptOe);
            m_clockArrivalMap = new Dictionary<CyGraphNode<CyStaNode, CyStaEdge>, IDictionary<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime>>();

            // Every CLK node gets an inner map, even one no source reaches. GetClockSources relies
            // on this: an empty map, not a missing key, marks a clock with no source.
            foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in SinkClock.InEdges)
            {
                m_clockArrivalMap[edge.Source] = new CyDictionary<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime>();
            }

            // SourcePi.OutEdges lead to every PI and GCLK node. Only those in the clock fanin are
            // traced.
            foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in SourcePi.OutEdges)
            {
                CyGraphNode<CyStaNode, CyStaEdge> clock = edge.Sink;
                if (clockFanin[clock.Id])
                {
                    // First compute late arrivals
                    Graph.ComputeLateArrivals(clockFanin, clock, true);

                    // A finite arrival means this PI or GCLK node reaches the CLK node. The entry
                    // starts with the late arrival as both early and late, and the early pass
                    // below overwrites Early.
                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> clockEdge in SinkClock.InEdges)
                    {
                        CyGraphNode<CyStaNode, CyStaEdge> clockSource = clockEdge.Source;
                        if (!Double.IsInfinity(clockSource.Data.ArrivalTime))
                        {
                            m_clockArrivalMap[clockSource][clock] = new CyClockArrivalTime(clockSource.Data.ArrivalTime, clockSource.Data.ArrivalTime);
                            sortMap[clock] = true;
                            if (verbose)
                            {
                                m_rptFile.WriteLine("{0,7:##0.000} \"{1}\" => \"{2}\"", clockSource.Data.ArrivalTime, clock.Data.FullName, clockSource.Data.FullName);
                            }
                        }
                    }

                    // Recomputing replaces the arrival times of the late pass, which is why the
                    // late values were stored first.
                    Graph.ComputeEarlyArrivals(clockFanin, clock, true);

                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> clockEdge in SinkClock.InEdges)
                    {
                        CyGraphNode<CyStaNode, CyStaEdge> clockSource = clockEdge.Source;
                        if (!Double.IsInfinity(clockSource.Data.ArrivalTime))
                        {
                            // A null lookup is treated as no late entry for this pair, so a new
                            // entry is created from the early time alone.
                            if (m_clockArrivalMap[clockSource][clock] == null)
                            {
                                m_clockArrivalMap[clockSource][clock] = new CyClockArrivalTime(clockSource.Data.ArrivalTime, clockSource.Data.ArrivalTime);
                            }
                            else
                            {
                                m_clockArrivalMap[clockSource][clock].Early = clockSource.Data.ArrivalTime;
                            }
                            sortMap[clock] = true;
                            if (verbose)
                            {
                                m_rptFile.WriteLine("max {0,7:##0.000} \"{1}\" => \"{2}\"", clockSource.Data.ArrivalTime, clock.Data.FullName, clockSource.Data.FullName);
                            }
                        }
                    }
                }

                // Built from sortMap keys, which holds each PI or GCLK node that reached a clock.
                // The ordinal comparison gives the same order on any culture.
                List<CyGraphNode<CyStaNode, CyStaEdge>> allClocks = new List<CyGraphNode<CyStaNode, CyStaEdge>>(sortMap.Keys);
                allClocks.Sort((a, b) => string.CompareOrdinal(a.Data.FullName, b.Data.FullName));
                AllClocks = new ReadOnlyCollection<CyGraphNode<CyStaNode, CyStaEdge>>(allClocks);
            }
        }

        /// <summary>
        /// Returns FindPath(source, sink), which reads only the predecessor links left by the most
        /// recent arrival computation.
        /// </summary>
        public static CyStaPath FindLongestPath(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> source, CyGraphNode<CyStaNode, CyStaEdge> sink, bool throughClocks)
        {
            return FindPath(source, sink);
        }

        /// <summary>
        /// Worst case O(n^2), n = # path elements. This is a heuristic.
        /// </summary>
        public static CyStaPath FindPath(CyGraphNode<CyStaNode, CyStaEdge> source, CyGraphNode<CyStaNode, CyStaEdge> sink)
        {
            // The path is built from predecessor links. The caller must have just computed
            // arrivals from source, or the links belong to some other start node.
            CyStaPath path = new CyStaPath();

            if (source == sink)
            {
                path.Add(source, null);
                return path;
            }

            // This is the case where the sink is a clock node. It turns out that combinational loops can cause
            // a clock node to have no predecessor beause the only path into it is via a boundary-crossing edge
            // to the clock.
            if (sink.Data.Predecessor == null)
            {
                // A sink with no predecessor cannot be traced back to source.
                return null;
            }

            // Walks backward from sink along predecessor links with a slow and a fast pointer. The
            // fast pointer moves two steps each turn, so a loop in the links makes the two meet,
            // and the method gives up with null.
            List<CyGraphNode<CyStaNode, CyStaEdge>> tmpPath = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
            CyGraphNode<CyStaNode, CyStaEdge> slow = sink;
            CyGraphNode<CyStaNode, CyStaEdge> fast = sink.Data.Predecessor.Source;
            bool found = false;
            do
            {
                // We should check for a cyclic path before exiting.
                if (slow == fast)
                {
                    // The pointers met, so the predecessor chain is cyclic and no path is
                    // returned.
                    return null;
                }
                tmpPath.Add(slow);
                if (slow == source) // Found the path from the reverse-path along path specified in the nodes
                {
                    found = true;
                }

                // Move forward one since we bail out the second we hit since that is considered a cycle.
                // Move forward one for the fast one since we both move forward at the same rate and we need to
                // end up at fast being one less to tell the later processing to treat this as a cycle vs a path.
                slow = slow.Data.Predecessor != null ? slow.Data.Predecessor.Source : null;
                // Example with chain source B -> A -> sink S. The walk starts with slow=S and
                // fast=A, then moves to slow=A and fast=null past B. Next turn it has slow=B,
                // fast=null and B is added and found. The loop stops with tmpPath = S, A, B.
                fast = fast != null && fast.Data.Predecessor != null ? fast.Data.Predecessor.Source : null;
                fast = fast != null && fast.Data.Predecessor != null ? fast.Data.Predecessor.Source : null; 
            } while (slow != null && !found);

            // tmpPath runs from sink back to source. Reading it backward gives the forward order,
            // and each node is added with the predecessor edge that reached it.
            if (found)
            {
                for (int j = tmpPath.Count - 1; j >= 0; --j)
                {
                    path.Add(tmpPath[j], tmpPath[j].Data.Predecessor);
                }

                return path;
            }

            // The chain ran out before reaching source, so source does not lead to sink along
            // these links.
            return null;
        }

        /// <summary>
        /// Longest-path form: FetchSimple with shortest false.
        /// </summary>
        public void FetchSimple(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode, bool throughClocks, ICollection<CyStaPath> pathList)
        {
            FetchSimple(nodeSet, sourceNode, sinkNode, throughClocks, false, pathList);
        }

        /// <summary>
        /// For each node that sourceNode feeds inside nodeSet, computes arrivals from it, then
        /// traces a path to each node that feeds sinkNode with a finite arrival. shortest selects
        /// early (min) instead of late (max) arrivals. No setup, hold or clock data is added.
        /// </summary>
        public void FetchSimple(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode, bool throughClocks, bool shortest, ICollection<CyStaPath> pathList)
        {
            foreach (CyGraphEdge<CyStaNode, CyStaEdge> firstEdge in sourceNode.OutEdges)
            {
                CyGraphNode<CyStaNode, CyStaEdge> firstNode = firstEdge.Sink;

                // Start nodes outside nodeSet are skipped, and terminals below must also be in
                // nodeSet.
                if (nodeSet[firstNode.Id])
                {
                    if (shortest)
                    {
                        Graph.ComputeEarlyArrivals(nodeSet, firstNode, throughClocks);
                    }
                    else
                    {
                        Graph.ComputeLateArrivals(nodeSet, firstNode, throughClocks);
                    }

                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> terminalEdge in sinkNode.InEdges)
                    {
                        CyGraphNode<CyStaNode, CyStaEdge> terminalNode = terminalEdge.Source;

                        // An infinite arrival means the computation from firstNode never reached
                        // this terminal.
                        if (nodeSet[terminalNode.Id] && !Double.IsInfinity(terminalNode.Data.ArrivalTime))
                        {
                            // FindPath must run before the next start node's arrival computation,
                            // which replaces these predecessor links.
                            CyStaPath path = FindPath(firstNode, terminalNode);
                            if (path != null)
                            {
                                pathList.Add(path);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>The setup paths, as a list (FetchTSU into a new list).</summary>
        public IEnumerable<CyStaPath> FetchTSU(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode)
        {
            // Collects the setup (late) paths into a new list and returns it.
            List<CyStaPath> paths = new List<CyStaPath>();
            FetchTSU(nodeSet, sourceNode, sinkNode, paths);
            return paths;
        }

        public void FetchTSU(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode, ICollection<CyStaPath> pathList)
        {
            FetchTSU(nodeSet, sourceNode, sinkNode, false, pathList);
        }

        /// <summary>
        /// Same search as FetchSimple, but it never traces through clocks. Each traced path is then
        /// copied once for every clock source of the terminal's associated clock, and each copy
        /// gets a check node and a clock node.
        /// </summary>
        public void FetchTSU(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode, bool shortest, ICollection<CyStaPath> pathList)
        {
            foreach (CyGraphEdge<CyStaNode, CyStaEdge> firstEdge in sourceNode.OutEdges)
            {
                CyGraphNode<CyStaNode, CyStaEdge> firstNode = firstEdge.Sink;

                if (nodeSet[firstNode.Id])
                {
                    if (shortest)
                    {
                        Graph.ComputeEarlyArrivals(nodeSet, firstNode, false);
                    }
                    else
                    {
                        Graph.ComputeLateArrivals(nodeSet, firstNode, false);
                    }

                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> terminalEdge in sinkNode.InEdges)
                    {
                        CyGraphNode<CyStaNode, CyStaEdge> terminalNode = terminalEdge.Source;

                        if (nodeSet[terminalNode.Id] && !Double.IsInfinity(terminalNode.Data.ArrivalTime))
                        {
                            CyStaPath path = FindPath(firstNode, terminalNode);
                            if (path != null)
                            {
                                // GetClockSources needs AssociatedClock to be a key in
                                // m_clockArrivalMap. An empty entry yields the default clock with
                                // zero arrival.
                                foreach (KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime> kvp in GetClockSources(terminalNode.Data.AssociatedClock))
                                {
                                    CyGraphNode<CyStaNode, CyStaEdge> clockSource = kvp.Key;
                                    CyClockArrivalTime arrivalTimes = kvp.Value;

                                    // Copies are built from the shared path object, so the same
                                    // traced nodes appear once for each clock source.
                                    CyStaPathTsu newPath = new CyStaPathTsu(path);
                                    newPath.SinkClock = clockSource;
                                    newPath.IsSinkClockInverted = terminalNode.Data.AssociatedClock.Data.IsClockInverted;
                                    string instName = string.Empty;
                                    if (terminalNode.Data.Comp != null)
                                    {
                                        instName = terminalNode.Data.Comp.Name + ":" + terminalNode.Data.Comp.CompDefName;
                                    }
                                    // The check node's time comes from the terminal's arrival. For
                                    // hold it is the arrival minus Hold, and for setup it is the
                                    // arrival plus Setup, for example 4.2 + 0.3 = 4.5.
                                    if (shortest)
                                    {
                                        newPath.NodeList.Add(new CyStaPathNode(instName, ".hold", path.NodeList[path.NodeList.Count - 1].ArrivalTime - terminalNode.Data.Hold, CyStaNodeKind.SEPARATOR));
                                    }
                                    else
                                    {
                                        newPath.NodeList.Add(new CyStaPathNode(instName, ".setup", path.NodeList[path.NodeList.Count - 1].ArrivalTime + terminalNode.Data.Setup, CyStaNodeKind.SEPARATOR));
                                    }
                                    // The clock edge is paired against the data for the worst
                                    // case: Late for hold (shortest) and Early for setup.
                                    newPath.NodeList.Add(new CyStaPathNode(instName, ".clock", shortest ? arrivalTimes.Late : arrivalTimes.Early, CyStaNodeKind.CLK));

                                    // Test for asynchronous for all paths that end in a REGD and starts at a GCLK
                                    
                                    if (path.NodeList[0].Kind == CyStaNodeKind.GCLK &&
                                        path.NodeList[0].StaNode.Data.Signal != null &&
                                        terminalNode.Data.Kind != CyStaNodeKind.SYNC &&
                                        clockSource.Data.Signal != null)  
                                    {
                                        // Only paths launched from a GCLK with a signal and
                                        // captured by a non-SYNC terminal are checked. If the two
                                        // clock signals cannot be combined, the path is marked
                                        // ASYNC. The no-op finder always returns null, so with it
                                        // every such path is marked ASYNC.
                                        if (m_clkFinder.CombineClocks(false, new CyStaSignal[] { path.NodeList[0].StaNode.Data.Signal, clockSource.Data.Signal }, Graph.StaDesign) == null)
                                        {
                                            newPath.Violation = CyStaViolationType.ASYNC;
                                        }
                                    }
                                    
                                    pathList.Add(newPath);                          
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like FetchTSU, but it collects capture clocks from control-like terminals and adds
        /// a recovery or removal check node in place of setup or hold.
        /// </summary>
        public void FetchRecoveryOrRemoval(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode, bool shortest, ICollection<CyStaPath> pathList)
        {
            foreach (CyGraphEdge<CyStaNode, CyStaEdge> firstEdge in sourceNode.OutEdges)
            {
                CyGraphNode<CyStaNode, CyStaEdge> firstNode = firstEdge.Sink;

                if (nodeSet[firstNode.Id])
                {
                    if (shortest)
                    {
                        Graph.ComputeEarlyArrivals(nodeSet, firstNode, false);
                    }
                    else
                    {
                        Graph.ComputeLateArrivals(nodeSet, firstNode, false);
                    }

                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> terminalEdge in sinkNode.InEdges)
                    {
                        CyGraphNode<CyStaNode, CyStaEdge> terminalNode = terminalEdge.Source;

                        // Keyed by node Id, so a clock reached through several out-edges of a CTL
                        // node is listed once.
                        IDictionary<int, CyGraphNode<CyStaNode, CyStaEdge>> clocks = new Dictionary<int, CyGraphNode<CyStaNode, CyStaEdge>>();

                        // Special case controls that may toggle asynchronously.
                        // T303 (doc date 2010/04) suggests that generic configurable resets, clears, and presets must be synchronous or ring based.
                        switch (terminalNode.Data.Kind)
                        {
                            case CyStaNodeKind.REGD:
                            case CyStaNodeKind.SYNC:
                                // A register or SYNC input without an associated clock yields no
                                // clocks, so no paths are added for it.
                                if (terminalNode.Data.AssociatedClock != null)
                                {
                                    clocks[terminalNode.Data.AssociatedClock.Id] = terminalNode.Data.AssociatedClock;
                                }
                                break;
                            case CyStaNodeKind.CTL:
                                {
                                    // A CTL node has no clock of its own, so it takes the clocks
                                    // of the real nodes it drives. Virtual sinks such as SinkRst
                                    // are skipped.
                                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> outEdge in terminalNode.OutEdges)
                                    {
                                        CyGraphNode<CyStaNode, CyStaEdge> sink = outEdge.Sink;
                                        if (sink.Data.Kind != CyStaNodeKind.VIRTUAL && sink.Data.AssociatedClock != null)
                                        {
                                            clocks[sink.Data.AssociatedClock.Id] = sink.Data.AssociatedClock;
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }

                        // Terminals outside nodeSet or with infinite arrival are skipped, even
                        // though their clocks were already collected above.
                        if (nodeSet[terminalNode.Id] && !Double.IsInfinity(terminalNode.Data.ArrivalTime))
                        {
                            CyStaPath path = FindPath(firstNode, terminalNode);
                            if (path != null)
                            {
                                foreach (CyGraphNode<CyStaNode, CyStaEdge> clockNode in clocks.Values)
                                {
                                    foreach (KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime> kvp in GetClockSources(clockNode))
                                    {
                                        CyGraphNode<CyStaNode, CyStaEdge> clockSource = kvp.Key;
                                        CyClockArrivalTime arrivalTimes = kvp.Value;

                                        CyStaPathTsu newPath = new CyStaPathTsu(path);
                                        newPath.SinkClock = clockSource;
                                        string instName = string.Empty;
                                        if (terminalNode.Data.Comp != null)
                                        {
                                            instName = terminalNode.Data.Comp.Name + ":" + terminalNode.Data.Comp.CompDefName;
                                        }
                                        // When shortest, Recovery is subtracted under the
                                        // ".recovery" label; otherwise Removal is added under
                                        // ".removal".
                                        if (shortest)
                                        {
                                            newPath.NodeList.Add(new CyStaPathNode(instName, ".recovery", path.NodeList[path.NodeList.Count - 1].ArrivalTime - terminalNode.Data.Recovery, CyStaNodeKind.SEPARATOR));
                                        }
                                        else
                                        {
                                            newPath.NodeList.Add(new CyStaPathNode(instName, ".removal", path.NodeList[path.NodeList.Count - 1].ArrivalTime + terminalNode.Data.Removal, CyStaNodeKind.SEPARATOR));
                                        }
                                        // Clock time pairs with the data the same way as in
                                        // FetchTSU: Late when shortest, Early otherwise.
                                        newPath.NodeList.Add(new CyStaPathNode(instName, ".clock", shortest ? arrivalTimes.Late : arrivalTimes.Early, CyStaNodeKind.CLK));
                                        pathList.Add(newPath);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetch the STA paths between a flop and clock output.
        /// </summary>
        public void FetchTCO(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode, ICollection<CyStaPath> pathList)
        {
            FetchTCO(nodeSet, sourceNode, sinkNode, false, pathList);
        }

        /// <summary>
        /// Fetch the STA paths between a flop and clock output.
        /// </summary>
        public void FetchTCO(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode, bool shortest, ICollection<CyStaPath> pathList)
        {
            // Limits arrivals to nodes that reach a clock node without tracing through clocks,
            // inside nodeSet. If sourceNode is not among them, no path can reach a clock and
            // nothing is added.
            CyBitSet fanin = Graph.ComputeFanin(SinkClock, false);
            fanin.And(nodeSet);
            if (!fanin[sourceNode.Id])
            {
                return;
            }

            if (shortest)
            {
                Graph.ComputeEarlyArrivals(fanin, sourceNode, false);
            }
            else
            {
                Graph.ComputeLateArrivals(fanin, sourceNode, false);
            }
            // Maps a clock node's Id to the paths from sourceNode's direct successors into that
            // clock.
            Dictionary<int, List<CyStaPath>> sourceOutPaths = new Dictionary<int, List<CyStaPath>>();

            // The first stage uses the arrivals computed once from sourceNode. Each reachable
            // clock node gets a list, even if no path to it is found.
            foreach (CyGraphEdge<CyStaNode, CyStaEdge> terminalEdge in SinkClock.InEdges)
            {
                CyGraphNode<CyStaNode, CyStaEdge> clockNode = terminalEdge.Source;
                if (!Double.IsInfinity(clockNode.Data.ArrivalTime))
                {

                    List<CyStaPath> pathListForNode = new List<CyStaPath>();
                    sourceOutPaths.Add(clockNode.Id, pathListForNode);

                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> firstEdge in sourceNode.OutEdges)
                    {
                        CyGraphNode<CyStaNode, CyStaEdge> firstNode = firstEdge.Sink;

                        // sourceNode's successors are not filtered by nodeSet here, only by having
                        // a finite arrival from sourceNode.
                        if (!Double.IsInfinity(firstNode.Data.ArrivalTime))
                        {
                            CyStaPath path = FindPath(firstNode, clockNode);
                            if (path != null)
                            {
                                pathListForNode.Add(path);
                            }
                        }
                    }
                }
            }

            // The second stage traces from each clock's REGQ outputs to sinkNode and joins each
            // result after every inbound path.
            foreach (KeyValuePair<int, List<CyStaPath>> srcPath in sourceOutPaths)
            {
                {
                    CyGraphNode<CyStaNode, CyStaEdge> clockNode = Graph.Nodes[srcPath.Key];
                    List<CyStaPath> inboundPaths = srcPath.Value;
                    List<CyGraphNode<CyStaNode, CyStaEdge>> regqNodes = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
                    List<CyGraphEdge<CyStaNode, CyStaEdge>> outEdges = new List<CyGraphEdge<CyStaNode, CyStaEdge>>();
                    // Only out-edges to REGQ nodes count; each edge is kept so its delay can be
                    // added later.
                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in clockNode.OutEdges)
                    {
                        if (edge.Sink.Data.Kind == CyStaNodeKind.REGQ)
                        {
                            regqNodes.Add(edge.Sink);
                            outEdges.Add(edge);
                        }
                    }
                    // The search set is the REGQ fanout, traced through clocks, intersected with
                    // the nodes that reach sinkNode inside nodeSet.
                    CyBitSet fanout = Graph.ComputeFanout(regqNodes, true);

                    CyBitSet nodesFromTerminal = Graph.ComputeFanin(sinkNode, true);
                    nodesFromTerminal.And(nodeSet);

                    fanout.And(nodesFromTerminal);

                    // The REGQ nodes are put back into the set so each can serve as a start node
                    // after the intersection.
                    foreach (CyGraphNode<CyStaNode, CyStaEdge> regq in regqNodes)
                    {
                        fanout[regq.Id] = true;
                    }

                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> outEdge in outEdges)
                    {
                        CyGraphNode<CyStaNode, CyStaEdge> regqNode = outEdge.Sink;

                        // Recomputing arrivals for each REGQ replaces the earlier links, so
                        // FindPath below reads the links from this regqNode.
                        if (shortest)
                        {
                            Graph.ComputeEarlyArrivals(fanout, regqNode, true);
                        }
                        else
                        {
                            Graph.ComputeLateArrivals(fanout, regqNode, true);
                        }

                        foreach (CyGraphEdge<CyStaNode, CyStaEdge> terminalEdge in sinkNode.InEdges)
                        {
                            CyGraphNode<CyStaNode, CyStaEdge> terminalNode = terminalEdge.Source;

                            if (!Double.IsInfinity(terminalNode.Data.ArrivalTime))
                            {
                                CyStaPath path = FindPath(regqNode, terminalNode);
                                if (path != null)
                                {
                                    // One output path joins with each inbound path into the same
                                    // clock, so 2 inbound and 3 outbound paths give 6 results.
                                    foreach (CyStaPath pathIn in inboundPaths)
                                    {
                                        CyStaPathTco pathOut = new CyStaPathTco(pathIn);
                                        // The joined path keeps the inbound nodes first and adds
                                        // the REGQ-to-terminal nodes after them.
                                        pathOut.Concat(path);

                                        // regq -> terminal -> Default to simple delay (not computed) we know this would be the max delay
                                        int outStart = pathOut.NodeList.Count;
                                        // The last path.NodeList.Count entries are the appended
                                        // part. With 7 nodes after joining and 4 appended, indices
                                        // 3 to 6 are shifted by the clock-to-REGQ edge's MaxDelay.
                                        // This edge delay is used whether shortest is set or not.
                                        int outBegin = outStart - path.NodeList.Count;
                                        for (int k = outBegin; k < outStart; ++k)
                                        {
                                            pathOut.NodeList[k].ArrivalTime += outEdge.Data.MaxDelay;
                                        }

                                        // The source clock is the first node of the inbound path,
                                        // i.e. a direct successor of sourceNode.
                                        pathOut.SourceClock = pathIn.NodeList[0].StaNode;
                                        pathOut.IsSourceClockInverted = clockNode.Data.IsClockInverted;
                                        pathList.Add(pathOut);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void FetchTSCS(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode, ICollection<CyStaPath> pathList)
        {
            FetchTSCS(nodeSet, sourceNode, sinkNode, false, pathList);
        }

        /// <summary>
        /// Traces register-to-register paths between clock domains. Each path is paired with every
        /// source-clock and sink-clock arrival, and its violations are classified.
        /// </summary>
        public void FetchTSCS(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode, bool shortest, ICollection<CyStaPath> pathList)
        {
            foreach (CyGraphEdge<CyStaNode, CyStaEdge> edgeOut in sourceNode.OutEdges)
            {
                CyGraphNode<CyStaNode, CyStaEdge> nodeOut = edgeOut.Sink;
                // Both ends' associated clocks are used below without a null check, so a node that
                // starts or ends a path needs an associated clock.
                CyGraphNode<CyStaNode, CyStaEdge> sourceClock = nodeOut.Data.AssociatedClock;
                if (nodeSet[nodeOut.Id])
                {
                    if (shortest)
                    {
                        Graph.ComputeEarlyArrivals(nodeSet, nodeOut, false);
                    }
                    else
                    {
                        Graph.ComputeLateArrivals(nodeSet, nodeOut, false);
                    }

                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> edgeIn in sinkNode.InEdges)
                    {
                        CyGraphNode<CyStaNode, CyStaEdge> nodeIn = edgeIn.Source;
                        CyGraphNode<CyStaNode, CyStaEdge> sinkClock = nodeIn.Data.AssociatedClock;

                        if (nodeSet[nodeIn.Id] && !Double.IsInfinity(nodeIn.Data.ArrivalTime))
                        {
                            CyStaPath path = FindPath(nodeOut, nodeIn);
                            if (path != null)
                            {
                                // Expects nodeOut to have at least one in-edge from a CLK node;
                                // only the first one found is used.
                                List<CyGraphEdge<CyStaNode, CyStaEdge>> clockEdges = nodeOut.InEdges.FindAll(delegate(CyGraphEdge<CyStaNode, CyStaEdge> e)
                                { return e.Source.Data.Kind == CyStaNodeKind.CLK; });
                                double delay = shortest ? clockEdges[0].Data.MinDelay : clockEdges[0].Data.MaxDelay;
                                // Puts the clock node at time zero in front of the path and shifts
                                // every later node by the clock edge delay. Example: delay 1.5 and
                                // arrivals 0 and 2 become 0, 1.5 and 3.5.
                                path.NodeList.Insert(0, new CyStaPathNode(clockEdges[0].Source));
                                path.NodeList[0].ArrivalTime = 0.0;
                                for (int j = 1; j < path.NodeList.Count; ++j)
                                {
                                    path.NodeList[j].ArrivalTime += delay;
                                }
                                // The setup or hold node is added to the path once, before it is
                                // copied for each clock pairing below.
                                if (shortest)
                                {
                                    path.NodeList.Add(new CyStaPathNode(nodeIn.Data.Comp != null ? nodeIn.Data.Comp.Name : string.Empty, ".hold", path.NodeList[path.NodeList.Count - 1].ArrivalTime - nodeIn.Data.Hold, CyStaNodeKind.SEPARATOR));
                                }
                                else
                                {
                                    path.NodeList.Add(new CyStaPathNode(nodeIn.Data.Comp != null ? nodeIn.Data.Comp.Name : string.Empty, ".setup", path.NodeList[path.NodeList.Count - 1].ArrivalTime + nodeIn.Data.Setup, CyStaNodeKind.SEPARATOR));
                                }
                                // Every source-clock arrival is paired with every sink-clock
                                // arrival, so 2 and 3 entries give 6 paths.
                                foreach (KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime> kvp in GetClockSources(nodeOut.Data.AssociatedClock))
                                {
                                    CyGraphNode<CyStaNode, CyStaEdge> sourceClockSource = kvp.Key;
                                    CyClockArrivalTime sourceArrivalTimes = kvp.Value;

                                    IEnumerable<KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime>> myClocks = GetClockSources(nodeIn.Data.AssociatedClock);
                                    foreach (KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime> kvpSink in myClocks)
                                    {
                                        CyGraphNode<CyStaNode, CyStaEdge> sinkClockSource = kvpSink.Key;
                                        CyClockArrivalTime sinkArrivalTimes = kvpSink.Value;

                                        // Each pairing gets its own CyStaPathTscs built from the
                                        // one shifted path.
                                        CyStaPathTscs pathTcsc = new CyStaPathTscs(path);
                                        pathTcsc.SourceClock = sourceClockSource;
                                        pathTcsc.SinkClock = sinkClockSource;
                                        pathTcsc.IsSourceClockInverted = sourceClock.Data.IsClockInverted;
                                        pathTcsc.IsSinkClockInverted = sinkClock.Data.IsClockInverted;
                                        //
                                        // S1.D -> S1.Q -> combinatorial logic -> S2.D
                                        // ClockToD is the delay from S1.D to S1.Q to S2.D
                                        //
                                        pathTcsc.ClockToD = pathTcsc.NodeList[pathTcsc.NodeList.Count - 1].ArrivalTime;
                                        //
                                        // Skew is setup or hold skew (see CyStaViolationType.SETUP, CyStaViolationType.HOLD, and CyStaViolationType.SKEW, for a definition of these skew time).
                                        //
                                        pathTcsc.Skew = shortest ? (sourceArrivalTimes.Early - sinkArrivalTimes.Late) : sourceArrivalTimes.Late - sinkArrivalTimes.Early;

                                        string instName = string.Empty;
                                        if (nodeIn.Data.Comp != null)
                                        {
                                            instName = nodeIn.Data.Comp.Name + ":" + nodeIn.Data.Comp.CompDefName;
                                        }
                                        // The skew node's time is the last arrival plus Skew.
                                        // Example without shortest: source Late 2.0 and sink Early
                                        // 0.5 give skew 1.5, so a last arrival of 4.0 becomes 5.5.
                                        CyStaPathNode skewNode = new CyStaPathNode(instName, ".skew", pathTcsc.NodeList[pathTcsc.NodeList.Count - 1].ArrivalTime + pathTcsc.Skew, CyStaNodeKind.SEPARATOR);
                                        pathTcsc.NodeList.Add(skewNode);
                                        // Classifies the path after clocks, ClockToD and Skew are
                                        // set, because FindViolations reads all of them.
                                        FindViolations(pathTcsc, shortest);

                                        pathList.Add(pathTcsc);
                                    }
                                }
                            }                           
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads m_clockArrivalMap, so CreateClockArrivalMap must have run. clockNode has to be a
        /// CLK node that feeds SinkClock, or the dictionary lookup throws.
        /// </summary>
        private IEnumerable<KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime>> GetClockSources(CyGraphNode<CyStaNode, CyStaEdge> clockNode)
        {
            ICollection<KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime>> clockSources = m_clockArrivalMap[clockNode];
            // An empty entry means no PI or GCLK reached this clock. A warning is issued, and the
            // default clock with zero early and late arrival is used in its place.
            if (clockSources.Count == 0)
            {
                CyApp app = CyApp.GetCurrentApp();
                sta.InternalWarning(CyFitter.DsFitMsgMgr, app.ExecutableName, String.Format(cystares.NoSourcesForClock, clockNode.Data.FullName, m_defaultClock.Data.FullName));
                clockSources = new List<KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime>>();
                clockSources.Add(new KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, CyClockArrivalTime>(m_defaultClock, new CyClockArrivalTime(0, 0)));
            }

            return clockSources;
        }

        /// <summary>
        /// Sets at most one violation kind on the path. ASYNC returns early, and a later check
        /// overwrites an earlier one, so SKEW wins over HOLD or SETUP.
        /// </summary>
        private void FindViolations(CyStaPathTscs path, bool shortest)
        {
            CyGraphNode<CyStaNode, CyStaEdge> source = path.SourceClock;
            CyStaSignal sourceSignal = source.Data.Signal;
            CyGraphNode<CyStaNode, CyStaEdge> sink = path.SinkClock;
            CyStaSignal sinkSignal = sink.Data.Signal;

            // The two clock signals are combined to find one effective clock, whose period the
            // checks use.
            CyStaSignal combinedSignal = m_clkFinder.CombineClocks(false, new List<CyStaSignal> { sourceSignal, sinkSignal }, Graph.StaDesign);
            ICyClockInfoQuery clockInNs = null;
            if (combinedSignal != null)
            {
                path.EffectiveClock = combinedSignal.Source.Node;
                clockInNs = path.EffectiveClock.Data.ClockInfo;
            }

            // -1 stays when no clock info is available, which fails the period test below and
            // skips all checks.
            double clockPeriod = -1;
            if (clockInNs != null)
            {
                clockPeriod = clockInNs.ActualPeriod * 1e-6; //ns to ms
            }

            // if this is configured as a clock domain crossing (async path) we need to test for violation differently
            if (combinedSignal == null)
            {
                // Clocks that cannot be combined mark the path ASYNC and skip the period-based
                // checks.
                path.Violation = CyStaViolationType.ASYNC;
                return;
            }

            // Checks run only for a period above this tiny threshold, so a zero or missing period
            // yields no violation.
            if (clockPeriod > 1e-6)
            {
                // When exactly one of the two clocks is inverted, the edges are half a period
                // apart, so a period of 10 gives 5.
                double period = (path.IsSourceClockInverted == path.IsSinkClockInverted) ? clockPeriod : (clockPeriod / 2);
                if (shortest)
                {
                    // Hold check: ClockToD plus the hold skew must not go below zero.
                    double hold = path.ClockToD + path.Skew;
                    // hold < 0
                    if (CyBasic.CompareDoubles(hold, 0.0) < 0)
                    {
                        path.Violation = CyStaViolationType.HOLD;
                    }
                }
                else
                {
                    // Setup check: the path's arrival, clamped to at least zero, must fit within
                    // the usable period.
                    double dataArrival = Math.Max(0, path.ArrivalTime);
                    // T < D 
                    if (period < dataArrival)
                    {
                        path.Violation = CyStaViolationType.SETUP;
                    }
                }
                // skew > period
                if (CyBasic.CompareDoubles(Math.Abs(path.Skew), period) > 0)
                {
                    // A skew larger in size than the period is reported even when setup or hold
                    // was already flagged.
                    path.Violation = CyStaViolationType.SKEW;
                }
            }
        }

        #endregion // Methods

        /// <summary>
        /// Early and late arrival of one PI or GCLK node at one clock node. A new entry starts with
        /// the same value for both.
        /// </summary>
        private class CyClockArrivalTime
        {
            public double Early
            {
                get;
                set;
            }

            public double Late
            {
                get;
                set;
            }

            public CyClockArrivalTime(double early, double late)
            {
                Early = early;
                Late = late;
            }
        }

        #region Nested Types

        /// <summary>
        /// Used by the two-argument constructor. Every query answers false or null, so no two
        /// clocks ever combine.
        /// </summary>
        private class CyNoopClockFinder : ICyPkClockFinder
        {
            #region ICyPkClockFinder Members

            public bool IsClockedBy(CyPort port, CySignal clock)
            {
                return false;
            }

            public CySignal CommonClock(CyPort port)
            {
                return null;
            }

            public CySignal CombineClocks(bool allowSync, params CySignal[] srcClocks)
            {
                return null;
            }

            public CySignal CombineClocks(bool allowSync, IEnumerable<CySignal> srcClocks)
            {
                return null;
            }

            public CyStaSignal CombineClocks(bool allowSync, IEnumerable<CyStaSignal> srcClocks, CyStaDesign design)
            {
                return null;
            }
            #endregion
        }

        #endregion // Nested Types

        #region TCOE STA report
        /// <summary>
        /// Runs the TCO search, then keeps only paths whose last node drives an output port in
        /// nodeSet and extends each of them to that port.
        /// </summary>
        public void FetchTCOE(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode, ICollection<CyStaPath> pathList)
        {
            //
            //Convert the reported nodes into combinational nodes. Recall that TCO is defined as the path from QFFnMaster to DQFFnMaster
            // Since combinational nodes must be extended to that node, perform TCO like reporting here.
            //

            FetchTCO(nodeSet, sourceNode, sinkNode, pathList);

            ConvertPathsForToe(nodeSet, pathList);
        }

        /// <summary>
        /// Same as FetchTCOE, but it starts from FetchSimple longest paths, traced without going
        /// through clocks.
        /// </summary>
        public void FetchToe(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> sourceNode, CyGraphNode<CyStaNode, CyStaEdge> sinkNode, ICollection<CyStaPath> pathList)
        {
            FetchSimple(nodeSet, sourceNode, sinkNode, false, pathList);

            ConvertPathsForToe(nodeSet, pathList);
        }

        /// <summary>
        /// Changes the paths in place. Each output-port successor of the last node is appended with
        /// its edge's MaxDelay added, so a node driving two ports gets both appended to the same
        /// path.
        /// </summary>
        private static void ConvertPathsForToe(CyBitSet nodeSet, ICollection<CyStaPath> pathList)
        {
            // Removal waits until the loop ends, because changing a collection while enumerating
            // it makes the standard collection enumerators throw.
            List<CyStaPath> badPaths = new List<CyStaPath>();
            foreach (CyStaPath path in pathList)
            {
                // Empty paths are neither extended nor removed.
                if (path.NodeList.Count >= 1)
                {
                    CyStaPathNode last = path.NodeList[path.NodeList.Count - 1];
                    bool okay = false;
                    foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in last.StaNode.OutEdges)
                    {
                        CyGraphNode<CyStaNode, CyStaEdge> poNode = edge.Sink;
                        //if at least 1 output port on path (i.e. is sink is a PO)
                        if (poNode.Data.Kind == CyStaNodeKind.PO && nodeSet[poNode.Id])
                        {
                            okay = true;
                            CyStaPathNode pathNode = new CyStaPathNode(poNode);
                            // Example: last arrival 3.0 and edge MaxDelay 0.8 give the port an
                            // arrival of 3.8.
                            pathNode.ArrivalTime = last.ArrivalTime + edge.Data.MaxDelay;
                            path.Add(pathNode);
                        }
                    }
                    // Paths that reach no output port in nodeSet are dropped from the list.
                    if (!okay)
                    {
                        badPaths.Add(path);
                    }
                }
            }
            foreach (CyStaPath cyStaPath in badPaths)
            {
                pathList.Remove(cyStaPath);
            }
        }
        #endregion
    }
}
