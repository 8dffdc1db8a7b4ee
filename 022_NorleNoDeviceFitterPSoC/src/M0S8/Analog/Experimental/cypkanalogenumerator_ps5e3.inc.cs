using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog.Experimental
{
    /// <summary>
    /// Experimental PSoC 4 analog router that adds text logging of per-iteration conflicts and
    /// final switch paths, and can run a terminal connectivity check in place of routing.
    /// </summary>
    class CyPSoC4ExperimentalAnalogRouter : CyM0S8AnalogRouter
    {
        private readonly CyDictionary<CyPkRtrNet, int> m_conflictsByNet = new CyDictionary<CyPkRtrNet, int>();
        /// <summary>
        /// Stays -1 unless the connectivity option parses as an integer; DoRoute runs the
        /// connectivity analysis instead of routing only when this is zero or more.
        /// </summary>
        private readonly int m_threshold = -1;
        /// <summary>
        /// Keyed by (source name, destination name); filled only by AnalyzeRRGConnectivity, with -1
        /// marking a pair for which no route was found.
        /// </summary>
        private Dictionary<KeyValuePair<string, string>, int> m_switchCounts;

        // Maps starting path endpoints to the entire path (end-to-end)
        private readonly Dictionary<CyPkRtrNode, List<CyPkRtrNode>> m_precedingPaths = new Dictionary<CyPkRtrNode, List<CyPkRtrNode>>();

        #region Construction
        public CyPSoC4ExperimentalAnalogRouter(CyPSoC4ExperimentalAnalogMgr mgr, CyPSoC4ExperimentalAnalogRrg rrg,
                                        CyPkAnalogPlacer placer)
            : base(mgr, rrg, placer)
        {
            string threshold = m_mgr.Options.GetCustomArgValue(CyP3FitOptions.DS_P4_CONNECTIVITY);
            // If not null or empty, we want to analyze connectivity and 
            // report data, not route anything
            if (!string.IsNullOrEmpty(threshold))
            {
                // A value that does not parse sets this to 0, which still selects connectivity
                // analysis, so any count above zero is then reported as over the threshold.
                int.TryParse(threshold, out m_threshold);
            }
        }
        #endregion

        #region Analog architecture visualization hooks
        private TextWriter m_archLog; // Initialized in DoRoute(bool, TextWriter, TextWriter)

        protected override void DoArchSpecificPreIter(int iter)
        {
            // Preceding paths belong to one routing iteration, so they are cleared before each one
            // starts.
            m_precedingPaths.Clear();
        }

        protected override void DoArchSpecificPostIter(int iter)
        {
            if (m_mgr.VerboseLogging && m_archLog != null)
            {
                PrintArchCompPerIteration(m_archLog, iter);
            }
        }

        protected override void DoArchSpecificPostRouting(bool success)
        {
            if (m_mgr.VerboseLogging)
            {
                if (success && m_archLog != null)
                {
                    PrintArchCompFinal(m_archLog);
                }
                if (m_archLog != null)
                {
                    // The conflict tally is printed whether or not routing succeeded, since it is
                    // most useful when routing failed.
                    PrintMostConflicted(3, m_archLog);
                }
            }
        }

        /// <summary>
        /// Prints necessary info during each iteration of mgr.VerboseLogging
        /// Sets the conflicted nets in m_conflictsByNet dictionary
        /// </summary>
        private void PrintArchCompPerIteration(TextWriter writer, int iter)
        {
            var failed      = new List<CyPkRtrNet>();
            var conflicted  = new List<CyPkRtrNet>();
            foreach (CyPkRtrNet net in m_nets)
            {
                // Single-connection non-mux nets have nothing to route, so they are not checked
                // for overuse.
                if (net.Connections.Count >= 2 || net.IsMux)
                {
                    // A negative result counts the net as failed and a positive one as conflicted;
                    // zero means the net is neither.
                    int result = net.OverusedNodes();
                    if (result < 0)
                    {
                        failed.Add(net);
                    }
                    else if (result > 0)
                    {
                        int count;
                        // TryGetValue leaves count at 0 for a net not seen yet, so the first
                        // conflict stores 1.
                        m_conflictsByNet.TryGetValue(net, out count);
                        m_conflictsByNet[net] = count + 1;
                        conflicted.Add(net);
                    }
                }
            }
            writer.WriteLine("Iteration {0}, OverUsed Nets: {1}", iter, conflicted.Count);
            PrintConflictedFailed(writer, failed, conflicted);
        }

        /// <summary>
        /// Prints out the failed and conflicted nets 
        /// </summary>
        private void PrintConflictedFailed(TextWriter writer,
                                           IEnumerable<CyPkRtrNet> failed,
                                           IEnumerable<CyPkRtrNet> conflicted)
        {
            
            writer.WriteLine();
            writer.WriteLine("Failed Routes: ");
            foreach (CyPkRtrNet net in failed)
            {
                writer.WriteLine(net.Name);
            }
            
            writer.WriteLine();                        
            writer.WriteLine("Conflicted Routes: ");
            foreach (CyPkRtrNet net in conflicted)
            {
                writer.WriteLine(net.Name);
            }
            writer.WriteLine();
            writer.Flush();
        }

        /// <summary>
        /// Prints necessary build info when starting architecture comparison for PSoC 4
        /// </summary>
        /// <param name="writer">writer to use when writing data</param>
        public void PrintArchCompInit(TextWriter writer)
        {
            writer.WriteLine("Build Started: {0} Project: {1}, Arch: {2}", DateTime.Now,
                                              m_mgr.MappedDesign.DB.TopProject.DisplayName,
                                              m_mgr.MappedDesign.DB.Options.GetCustomArgValue(CyP3FitOptions.DS_PSOC4));
            writer.Write("Arguments: ");
            foreach (var arg in m_mgr.MappedDesign.DB.Options.ArgArray)
            {
                // Arguments containing this marker are left out of the log header.
                if (!arg.Contains("-.fftpsoc4"))
                {
                    writer.Write(arg + " ");
                }
            }
            writer.WriteLine();
            writer.WriteLine();
        }

        /// <summary>
        /// Walks back from the reached node through the previous edges, locks the nodes it passes,
        /// optionally saves the path as a solution, and lowers the cost of newly locked nodes.
        /// </summary>
        protected override void BackTrace (CyPkRtrNode curNode, bool saveSolution, CyPkRtrLockedMode lockedMode, CyPkRtrNet net)
        {
            CyPkRtrNode toNode = curNode;
            CyPkRtrEdge edge = GetPrevious(curNode);
            var solution = new List<CyPkRtrNode>();
            bool lockedPath=false;

            // Track nodes we marked as locked in this loop so we can decrement their cost to
            // try to prefer shorter distance routes over longer ones if we have to try again.
            var justLockedNodes = new List<CyPkRtrNode>();

            CyPkRtrTargetStatus targetStatus = GetTargetStatus(curNode);
            // Target nodes are treated differently that nodes on a locked path
            ISet<CyPkRtrNode> nodesSet = targetStatus == CyPkRtrTargetStatus.TARGET ? Reached : LockedPath;

            do
            {
                // Only create lock near the USERIO once on the trace back
                if (curNode.IsUserIO && (lockedPath == false))
                {
                    HandleIO(curNode as CyPkRtrUSERIONode, edge);
                }

                solution.Add(curNode);

                // The first node is the endpoint itself, so there is no hop to check for a
                // locked-route extension yet.
                if (toNode != curNode)
                {
                    if (lockedMode == CyPkRtrLockedMode.WARN &&
                        !net.LockedNodes.Contains(curNode) &&
                        !(curNode.IsGPIO || curNode.IsUserIO) &&
                        !net.LockedNodes.Contains(toNode))
                    {
                        // This was locked as part of the path, so generate the error message.
                        apr.LockedRouteNeedsExtension(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName,
                                                      net.Name, toNode.Name);
                    }
                }


                if (nodesSet.Contains(curNode))
                {
                    // Without full back-trace the walk stops at the first node already in the set;
                    // with it, the walk goes on to the start but adds no more nodes.
                    if (!m_enableFullBackTrace)
                    {
                        break;
                    }
                    lockedPath = true;
                            // Stop tracing back, but add the rest of the nodes to the locked path
                            // Preferring locked paths means that we don't have to deal with
                            // locked conflicts and minimizes impact on timing closure
                            // We need to do this in order to distinguish between routes which were
                            // preserved and new routes when exporting solutions
                }
                else
                {
                    // Prevent adding redundant nodes
                    nodesSet.Add(curNode);
                    justLockedNodes.Add(curNode);
                }
                edge = GetPrevious(curNode);
                curNode = CyPkRtrEdge.GetOtherNode(edge, curNode);

            } while (curNode != null);

            // Nodes were collected from the end back to the start, so reversing puts the solution
            // in source-to-sink order.
            solution.Reverse();

            if (saveSolution)
            {
                // Add the sub path onto the previous solution if the two solutions connect
                List<CyPkRtrNode> prevSolution = null;
                if (Solutions.Count > 0)
                {
                    prevSolution = Solutions[Solutions.Count - 1];
                }

                // When the last saved solution ends where this one begins, the shared node is
                // dropped and the two are joined, e.g. [A,B] plus [B,C] becomes [A,B,C].
                if (prevSolution != null && prevSolution[prevSolution.Count - 1] == solution[0])
                {
                    solution.RemoveAt(0);
                    prevSolution.AddRange(solution);
                }
                else
                {
                    Solutions.Add(solution);
                }
            }

            // Calculate the cost for each added node along the route since the end of 
            // the locked part of the route to help it to avoid conflicts
            justLockedNodes.Reverse();
            double cost = EPSILON_COST;
            foreach (CyPkRtrNode node in justLockedNodes)
            {
                SetCurPathCost(node, GetCurPathCost(node) - cost);
                cost += EPSILON_COST;
            }
        }

        /// <summary>
        /// Tries to route every driving terminal to every analog or GPIO destination one pair at a
        /// time, then writes failures and counts to cypkconnectivity.log. Any pair listed in
        /// whitelist.txt is compared with its expected count.
        /// </summary>
        protected void AnalyzeRRGConnectivity()
        {
            // Create a destination of all the analog terminals and a source for each digital terminal
            // Put analog resources on exclusions list
            var exclusions = new Dictionary<KeyValuePair<string, string>, int>();
            var ignoreTerminals = new HashSet<string>();
            if (File.Exists("whitelist.txt"))
            {
                using (var input = new StreamReader("whitelist.txt"))
                {
                    string line;
                    while ((line = input.ReadLine()) != null)
                    {
                        // A line with one word names a terminal to skip. A line with three or more
                        // words is source, destination and expected switch count. A two-word line
                        // makes splits[2] throw.
                        if (!line.StartsWith("#"))
                        {
                            string[] splits = line.Split(' ');
                            if (splits.Length == 1)
                            {
                                // This is a terminal which should be skipped
                                ignoreTerminals.Add(splits[0]);
                            }
                            else
                            {
                                int switches;
                                bool result = int.TryParse(splits[2], out switches);
                                if (result)
                                {
                                    // Add throws if a source-destination pair appears twice in the
                                    // whitelist.
                                    exclusions.Add(new KeyValuePair<string, string>(splits[0], splits[1]), switches);
                                }
                            }
                        }
                    }
                }
            }


            m_switchCounts = new Dictionary<KeyValuePair<string, string>, int>();
            foreach (CyPkRtrNode analogSource in m_rrg.Nodes)
            {
                CyPkRtrNode src = analogSource;
                if (!ignoreTerminals.Contains(src.Name))
                {
                    if (src.IsGPIO || src.IsATerminal)
                    {
                        // Only terminals that can drive act as sources; pure inputs are skipped.
                        if (!src.IsUserIO && src.Direction != CyDirection.INPUT)
                        {
                            // We'll need to add a USERIO to drive a digital net from
                            CyPkRtrEdge edge = null;
                            if (src.IsGPIO)
                            {
                                // A GPIO cannot start a net on its own, so a temporary USERIO node
                                // with an edge into it becomes the source. The edge is destroyed
                                // after all destinations are tried.
                                var UIO = new CyPkRtrNode(src.Name + "_USERIO",
                                                          CyPkRtrNodeType.USERIO);
                                UIO.Enabled = true;
                                edge = CyPkRtrEdge.Create(UIO, src, true);
                                src = UIO;
                            }

                            foreach (CyPkRtrNode analogDest in m_rrg.Nodes)
                            {
                                if (!ignoreTerminals.Contains(analogDest.Name) && src != analogDest)
                                {
                                    if (!analogDest.IsUserIO)
                                    {
                                        if (analogDest.IsATerminal || analogDest.IsGPIO)
                                        {
                                            // Skip digital to digital
                                            if ((!src.IsGPIO && !src.IsUserIO) || !analogDest.IsGPIO)
                                            {
                                                if (analogDest.Direction != CyDirection.OUTPUT)
                                                {
                                                    // Create a net from src to destination analog                                
                                                    InitRouterData();
                                                    SetTargetStatus(analogDest, CyPkRtrTargetStatus.TARGET);

                                                    // Temporarily add an edge. 
                                                    // We can't call net.AddConnection since CyPkRtrEdge.Net won't be initialized outside of a valid edge
                                                    AddInitialNodeToWavefront(src, true);

                                                    // m_nets[0] is reused as a scratch net, so its
                                                    // connections are replaced for each pair.
                                                    m_nets[0].ClearConnections();
                                                    m_nets[0].AddConnection(src);
                                                    m_nets[0].AddConnection(analogDest);

                                                    bool success = DoMazeRoute(1, 0, m_nets[0], m_nets[0], false, null,
                                                                        CyPkRtrLockedMode.ALLOW, false);

                                                    // Per-net locks and the target mark are undone right
                                                    // away so the next pair starts on a clean graph.
                                                    UnlockPerNetEdges(true);
                                                    SetTargetStatus(analogDest, CyPkRtrTargetStatus.NONE);

                                                    if (!success)
                                                    {
                                                        // Only failed pairs are stored here (as -1);
                                                        // successful routes add no entry, so later checks
                                                        // for zero or over-threshold counts find nothing to
                                                        // report.
                                                        m_switchCounts.Add(new KeyValuePair<string, string>(src.Name, analogDest.Name), -1);
                                                    }
                                                }
                                            }
                                        }
                                    }  
                                }
                            }
                            if (edge != null)
                            {
                               edge.Destroy();
                            }
                        }
                    }
                }
            }
            
            // Compare the switch counts against known results
            var failReport = new List<string>();
            var report = new List<string>();
            foreach (var item in m_switchCounts)
            {
                string src = item.Key.Key;
                string dest = item.Key.Value;
                int count = item.Value;
                
                string reportStr = src + " " + dest + " " + count;
                report.Add(reportStr);

                int knownSwitchCount;
                // A whitelisted pair is judged only against its expected count and never against
                // the generic failure rules.
                if (exclusions.TryGetValue(item.Key, out knownSwitchCount))
                {
                    if (knownSwitchCount != item.Value)
                    {
                        string failStr = string.Format("Mismatch from whitelist for {0} to {1}: was {2}, expected {3}",
                                                       src, dest, count, knownSwitchCount);
                        failReport.Add(failStr);
                    }
                }
                else if (count < 0)
                {
                    string failStr = "No path found: " + reportStr;
                    failReport.Add(failStr);
                }
                else if (count == 0)
                {
                    string failStr = "Terminals shorted: " + reportStr;
                    failReport.Add(failStr);
                }
                else if (count > m_threshold)
                {
                    string failStr = "Threshold exceeded: " + reportStr;
                    failReport.Add(failStr);
                }
            }

            // Write out the log information
            using (var memLog = new StreamWriter("cypkconnectivity.log"))
            {
                foreach (var line in failReport)
                {
                    memLog.WriteLine(line);
                }
                foreach (var line in report)
                {
                    memLog.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Prints necessary post route data to the given writer
        /// </summary>
        /// <param name="writer">The text writer to use</param>
        public void PrintArchCompFinal(TextWriter writer)
        {
            writer.WriteLine();
            writer.WriteLine("Success - Final Results:");
            writer.WriteLine();
            // Inputs printed under a mux go in this set so the plain-net pass further down does
            // not print them again.
            var routedMuxes = new HashSet<CyPkRtrNet>();
            // Print out all mux paths A
            foreach (CyPkRtrNet net in m_nets)
            {
                if (net.IsMux)
                {
                    var mux = (CyPkRtrMuxNet)net;
                    // Skip running any of this if the mux isn't being used
                    if ((mux.StaticSolutions != null && mux.StaticSolutions.Count != 0)
                        || (mux.MuxedSolutions != null && mux.MuxedSolutions.Count != 0))
                    {
                        List<List<CyPkRtrNode>> muxOutputSegs = mux.StaticP2PSegments();
                        // Print out mux output segments
                        if (muxOutputSegs.Count > 0)
                        {
                            writer.WriteLine("Switches for mux output fanout");
                            mux.PrintStaticSwitchAnalysis(writer);
                            foreach (List<CyPkRtrNode> path in muxOutputSegs)
                            {
                                string src = path[0].Name;
                                string dst = path[path.Count - 1].Name;
                                var empty = new Dictionary<CyPkRtrNode, double>();
                                writer.WriteLine("Mux {0}, Output: {1} to {2}", mux.Name, src, dst);
                                CyPkRtrNet.PrintOnePath(writer, empty, path);
                                writer.WriteLine();
                            }
                        }

                        // Print out mux input data
                        List<List<CyPkRtrSwitchNode>> muxSegments;
                        mux.GetStaticMuxSwitches(out muxSegments);

                        var allSwitches = new List<CyPkRtrSwitchNode>();
                        foreach (List<CyPkRtrSwitchNode> switchList in muxSegments)
                        {
                            allSwitches.AddRange(switchList);
                        }

                        for (int i = 0; i < mux.NumMuxInputs; i++)
                        {
                            CyPkRtrNet input = mux.GetMuxInput(i);
                            routedMuxes.Add(input);
                            writer.WriteLine("Mux {0} Input {1}: ", mux.Name, input.Name);
                            mux.PrintMuxSwitchAnalysis(writer, input, allSwitches);
                            
                            List<List<CyPkRtrNode>> inputSegments = input.StaticP2PSegments();

                            foreach (List<CyPkRtrNode> path in inputSegments)
                            {
                                // Ignore fanout paths starting at the mux
                                // to avoid redundant printing
                                CyPkRtrNode dest = path[path.Count - 1];
                                // Only segments that end at a terminal or GPIO are printed here;
                                // fanout that ends back at the mux is covered by the mux output
                                // section.
                                if (dest.IsATerminal || dest.IsGPIO)
                                {
                                    string src = path[0].Name;
                                    string dst = path[path.Count - 1].Name;
                                    writer.WriteLine("P2P Path (Mux {0}, input {1} Fanout): {2} to {3}",
                                                     mux.Name, input.Name, src, dst);
                                    var empty = new Dictionary<CyPkRtrNode, double>();
                                    CyPkRtrNet.PrintOnePath(writer, empty, path);
                                    writer.WriteLine();
                                }
                            }

                            // Output each segment to each fanout destination
                            // Setup the print path
                            List<CyPkRtrNode> wrPath = mux.MuxP2PSegments(input);

                            // If the node isn't already first on the list, link it to the path which is already there
                            if (!wrPath[0].IsATerminal && m_precedingPaths.ContainsKey(wrPath[0]))
                            {
                                List<CyPkRtrNode> pathList = m_precedingPaths[wrPath[0]];
                                pathList.AddRange(wrPath);
                                wrPath = pathList;
                            }

                            // If this has been migrated add on that solution (in reverse) as well
                            if (mux.MigratedPath != null)
                            {
                                var migratedPath = new List<CyPkRtrNode>(mux.MigratedPath);
                                migratedPath.Reverse();
                                wrPath.AddRange(migratedPath);
                            }

                            string psrc = wrPath[0].Name;
                            string pdst = wrPath[wrPath.Count - 1].Name;
                            writer.WriteLine("P2P Path (Mux {0}, input {1}) Route: {2} to {3}",
                                             mux.Name, input.Name, psrc, pdst);
                            var emp = new Dictionary<CyPkRtrNode, double>();
                            CyPkRtrNet.PrintOnePath(writer, emp, wrPath);
                            writer.WriteLine();

                        }
                    }
                }
            }

            foreach (CyPkRtrNet net in m_nets)
            {
                if (!net.IsMux && !routedMuxes.Contains(net))
                {
                    // Now do the rest of the shorts as well
                    writer.WriteLine("Net " + net.Name);
                    net.PrintStaticSwitchAnalysis(writer);

                    List<List<CyPkRtrNode>> netSegs = net.StaticP2PSegments();

                    foreach (List<CyPkRtrNode> path in netSegs)
                    {
                        string src = path[0].Name;
                        string dst = path[path.Count - 1].Name;
                        var empty = new Dictionary<CyPkRtrNode, double>();
                        writer.WriteLine("P2P Path: {0} to {1}", src, dst);
                        CyPkRtrNet.PrintOnePath(writer, empty, path);
                        writer.WriteLine();
                    }
                }
            }
        }

        /// <summary>
        /// Prints out the most conflicted nets over all iterations (by net)
        /// <remarks>Used in conjunction with PrintArchCompPerIteration</remarks>
        /// </summary>
        /// <param name="count">The number of conflicted nets to print out</param>
        /// <param name="writer">The writer to use</param>
        private void PrintMostConflicted(int count, TextWriter writer)
        {
            if (writer == null)
            {
                return;            
            }
            writer.WriteLine();
            // Limits the count to the number of nets that were ever conflicted, so fewer than
            // three entries still print without error.
            if (m_conflictsByNet.Count < count)
            {
                count = m_conflictsByNet.Count;
            }
            writer.WriteLine("Most Conflicted Nets Across All Iterations:");
            var conflictSort = new List<KeyValuePair<CyPkRtrNet, int>>(m_conflictsByNet);
            // Sorts by descending conflict count, so the most often conflicted nets come first.
            conflictSort.Sort(delegate(KeyValuePair<CyPkRtrNet, int> x, KeyValuePair<CyPkRtrNet, int> y){
                                  return y.Value.CompareTo(x.Value);                                                                
                              });
            for (int i = 0; i < count; i++)
            {
                KeyValuePair<CyPkRtrNet, int> net = conflictSort[i];
                writer.WriteLine("{0} : {1}", net.Value, net.Key.Name);
            }
        }
        #endregion
        #region Routing
        /// <summary>
        /// Wrapper which doesn't have logging pathways
        /// </summary>
        protected override bool DoRoute(bool bailOnFailure, TextWriter log)
        {
            return DoRoute(bailOnFailure, log, null);
        }
        
        /// <summary>
        /// Does any initializations before calling base.DoRoute
        /// </summary>
        protected bool DoRoute(bool bailOnFailure, TextWriter log, TextWriter archLog)
        {
            m_archLog = archLog;
            // If an option is set, analyze the connectivity and do not try to route any nets
            if (m_threshold >= 0)
            {       
                AnalyzeRRGConnectivity();
                return true; // The architecture test is meant to run always return success
            }   

            if (archLog != null)
            {
                PrintArchCompInit(archLog);    
            }            
            return base.DoRoute(bailOnFailure, log);
        }

        /// <summary>
        /// Wrapper which abstracts away the details of setting properties
        /// </summary>
        protected override bool DoRoute(bool bailOnFailure)
        {   
            if (m_mgr.VerboseLogging)
            {
                // Verbose mode writes both logs to fixed file names in the working directory and
                // overwrites them on each run.
                using (var log = new StreamWriter("cyp4arouter.log"))
                {
                    using (var archLog = new StreamWriter("cyp4archcomp.log"))
                    {
                        m_routingComplete = DoRoute(bailOnFailure, log, archLog);
                    }
                }
            }
            else
            {
                m_routingComplete = DoRoute(bailOnFailure, null);
            }

            return m_routingComplete;
        }
        #endregion
    }
}
