/*
 * Routes analog nets over the node-and-edge graph held in ty by repeatedly ripping up and
 * rerouting every net while congested nodes grow more expensive. Initialize builds router nets
 * from the mapped design's analog signals, matches their ports to graph nodes and precomputes
 * locked mux routes; RouteAll then runs passes until no node is overused or the pass limit is
 * reached. Each net is routed first as a static tree from its first connection, then, for mux
 * nets, with one path per mux input. The searches use two wavefront states in RtrInfoSet, selected
 * by RtrInfoIx, and nodes keep their Previous edge, path cost and target status per state. Pin
 * choices lock edges in per-net, pending and per-iteration sets, each released at a different
 * point. After routing, the Gather*, Hookup* and PopulateCgNetMgr methods read the stored
 * solutions to report nets, IO placements, consumed GPIOs and hardware mux controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.CodeDom.Compiler;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using MsgMgr = NorleNo.Device.FitterPSoC.Common.Analog.apr;
using MapperMsgMgr = NorleNo.Device.FitterPSoC.Common.Mapper.mpr;
using CyPkADVNodeType = NorleNo.Device.FitterPSoC.Common.Analog.CyPkRtrNodeType;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    class CyPkAnalogRouter
    {
        protected readonly CyPkAnalogMgr tx;
        /// <summary>
        /// Used only to turn a fixed cell's location into a placer slot in
        /// CorrelateWithPlacerResults.
        /// </summary>
        protected readonly CyPkAnalogPlacer m_placer;
        protected readonly CyPkAnalogRrg ty;

        protected bool m_routingComplete = false;
        /// <summary>
        /// True unless tx.UnusedBondedIOsOptions is TRIM; when false, DoMazeRoute will not leave a
        /// GPIO wire that was entered from a non-GPIO node toward a switch or a non-GPIO terminal.
        /// </summary>
        private readonly bool m_allowGPIOTrackJump;

        /// <summary>
        /// Edges disabled for the rest of the current pass: pending locks move here when a net
        /// routes successfully, and UnlockPerIterEdges re-enables them at the start of the next
        /// pass.
        /// </summary>
        private HashSet<CyPkRtrEdge> m_lockedEdgesPerIter;
        /// <summary>
        /// Edges destroyed by UnlockPerNetEdges after a failed route; ResetAllUse recreates each
        /// one from its endpoints and direction and then empties the set.
        /// </summary>
        private HashSet<CyPkRtrEdge> m_removedEdges;
        /// <summary>
        /// Edges disabled by LockUserNode while the current net is routed; they join
        /// m_lockedEdgesPerIter if the net succeeds and are re-enabled if it fails.
        /// </summary>
        private HashSet<CyPkRtrEdge> m_pendingLockedEdgesPerIter;
        /// <summary>
        /// Edges disabled only for the current net; UnlockPerNetEdges re-enables all of them after
        /// every attempt, whether it succeeded or not.
        /// </summary>
        private HashSet<CyPkRtrEdge> m_lockedEdgesPerNet;
        /// <summary>
        /// User IO or SIO reference node mapped to the edge chosen for it during the current net's
        /// backtraces; reset to null once the net's attempt is settled.
        /// </summary>
        private Dictionary<CyPkRtrNode, CyPkRtrEdge> m_lockedUserNodes;
        /// <summary>
        /// Path per mux input index for the mux net being routed; DoMazeRoute writes entry inputId,
        /// and DoRouteNetInnerLoop hands the whole list to the mux net as MuxedSolutions.
        /// </summary>
        private List<List<CyPkRtrNode>> m_muxInputSolutions;
        /// <summary>
        /// Set together with m_skipLockPinsOnBacktrace only during the first search of
        /// PrepareForHWControlledMux: backtraces then walk through already reached nodes up to the
        /// root, and Previous edges of start and reached nodes are kept instead of cleared.
        /// </summary>
        protected bool m_enableFullBackTrace;
        /// <summary>
        /// While set, BackTrace does not call HandleIO or HandleSIOVref, so no pin is chosen and no
        /// edge is locked.
        /// </summary>
        protected bool m_skipLockPinsOnBacktrace;

        /// <summary>
        /// Tiny cost step: BackTrace lowers path costs by multiples of it, and DoMazeRoute adds it
        /// to the per-iteration base cost of non-GPIO nodes on a saved solution.
        /// </summary>
        public const Double EPSILON_COST = 0.000000001;

        /// <summary>
        /// Each node keeps Previous, CurPathCost and TargetStatus in arrays indexed by RtrInfoIx,
        /// so the two CyPkRtrInfo entries created here let two searches hold separate state on the
        /// same graph.
        /// </summary>
        public CyPkAnalogRouter(CyPkAnalogMgr mgr, CyPkAnalogRrg rrg, CyPkAnalogPlacer placer)
        {
            tx = mgr;
            ty = rrg;
            m_placer = placer;
            m_allowGPIOTrackJump = tx.UnusedBondedIOsOptions != CyUnusedBondedIOsOption.TRIM;
            NetsDict = new Dictionary<CySignal, CyPkRtrNet>();
            RtrInfoSet = new CyPkRtrInfo[2] { new CyPkRtrInfo(), new CyPkRtrInfo() };
        }

        /// <summary>
        /// Builds the router's nets and fixes their graph terminals, returning false if any stage
        /// fails; it must run before RouteAll.
        /// </summary>
        public Boolean Initialize()
        {
            // Counters, costs and edge locks return to their base state, and edges removed in an
            // earlier run are recreated before any net is built.
            ResetAllUse();
            Boolean success = ConstructDesign();
            // The &= operator still evaluates InitLockedRoutes when ConstructDesign failed; the
            // final correlation below runs only when both succeeded.
            success &= InitLockedRoutes();
            if (success)
            {
                // This non-tentative pass replaces the connections found by the tentative pass
                // inside InitLockedRoutes, because CorrelateWithPlacerResults clears each net's
                // connections first, and here a port with no matching graph node makes it fail.
                success = CorrelateWithPlacerResults(false);
                PopulateSubnets();
            }
            return success;
        }

        /// <summary>
        /// For each port of each net in m_nets whose tx.MapPort result is a different, non-null
        /// port, the net becomes a subnet of the net of the mapped port's signal and takes that net
        /// as NetForUsage. UpdateStaticOccupancy later charges non-GPIO nodes of a parent and its
        /// subnets to the parent. Nets in m_singleTermNets are not scanned and never become subnets
        /// here.
        /// </summary>
        protected virtual void PopulateSubnets()
        {
            foreach (CyPkRtrNet net in m_nets)
            {
                foreach (CyPort dbPort in net.DbPorts)
                {
                    CyPort mappedPort = tx.MapPort(dbPort);
                    if(mappedPort != dbPort && mappedPort != null)
                    {
                        // The mapped port's signal must have an entry in NetsDict, which holds
                        // only analog signals with at least one target.
                        CyPkRtrNet parentNet = NetsDict[mappedPort.Signal];
                        parentNet.Subnets.Add(net);
                        net.NetForUsage = parentNet;
                    }
                }
            }
        }

        /// <summary>
        /// Passes bailOnFailure true, so a net that fails in any pass makes routing return false
        /// once that pass over the nets ends.
        /// </summary>
        public bool RouteAll()
        {
            return DoRoute(true);
        }

        /// <summary>
        /// Walks every signal in the mapped design and creates one router net per analog signal
        /// with a target, putting it in m_nets when it has several targets or m_singleTermNets when
        /// it has one. Nets driven by a mux or connector output are left out of both here and are
        /// appended to m_nets later by CreateMuxInputs. Returns false only when ProcessPort rejects
        /// a port.
        /// </summary>
        internal virtual Boolean ConstructDesign()
        {
            // Traverse the design nets
            m_nets.Clear();
            m_singleTermNets.Clear();

            // Mux and connector output ports, kept so their inputs are wired only after every
            // signal has its final net in NetsDict.
            var dsiConsumingPorts = new List<CyPort>();
            // Shared across all signals so each connector-cell tie gets a distinct numbered name.
            var netTieCount = 0;

            foreach (CySignal sig in tx.MappedDesign.SigMgr)
            {
                // Ignoring non-analog signals and those with no targets
                if (!CyPkAnalogUtils.IsAnalogSignal(sig) || sig.NumTargets < 1)
                {
                    continue;
                }

                // A plain net is entered before the targets are scanned, so ProcessPort can detect
                // a second mux output on the same signal and may replace this entry with a mux or
                // tie net.
                NetsDict[sig] = new CyPkRtrNet(sig);

                var hasMuxOutput = false;
                var dbPorts = new List<CyPort>();
                foreach (CyPort port in sig.Targets)
                {
                    bool muxOutput;
                    var success = ProcessPort(port, out muxOutput, ref netTieCount);
                    if (!success)
                    {
                        return false;
                    }

                    var ra = port.Comp as ICyPkAnalogRoutingInfo;
                    // A port that drives a mux or tie net is not a terminal of the net; only
                    // concrete ports of components that implement ICyPkAnalogRoutingInfo and are
                    // valid for analog place and route become DbPorts.
                    if (muxOutput)
                    {
                        hasMuxOutput = true;
                        dsiConsumingPorts.Add(port);
                    }
                    else if (CyPkAnalogUtils.IsConcretePort(port) &&
                             ra != null && ra.IsValidForAnalogPlaceAndRoute)
                    {
                        dbPorts.Add(port);
                    }
                }

                var net = NetsDict[sig];
                // Mux-driven nets skip both lists here because CreateMuxInputs appends them to
                // m_nets.
                if (!hasMuxOutput)
                {
                    if (sig.NumTargets > 1)
                    {
                        m_nets.Add(net);
                    }
                    else
                    {
                        var firstTarget = sig.Targets[0];
                        // A single-target net whose only target is a port named pad is left out of
                        // both lists and never gets DbPorts or capabilities, though it stays in
                        // NetsDict.
                        if (firstTarget.Name == "pad")
                        {
                            continue;
                        }
                        m_singleTermNets.Add(net);
                    }
                }

                // Runs for mux-driven nets too, so their DbPorts and required capabilities are
                // filled even though they join m_nets later.
                ReorderForSource(dbPorts);
                net.DbPorts = dbPorts;

                PostProcessNet(net);
            }

            // Every signal now has its final NetsDict entry, so each mux input can be looked up by
            // its signal.
            foreach (CyPort port in dsiConsumingPorts)
            {
                CreateMuxInputs(port);
            }

            ProcessDsiConsumingPins();

            return true;
        }

        /// <summary>
        /// A net's required capabilities are the union over all its ports; IsValidForExpansion
        /// later refuses any non-virtual switch whose capabilities do not cover this whole set.
        /// </summary>
        protected virtual void PostProcessNet(CyPkRtrNet net)
        {
            foreach (CyPort port in net.DbPorts)
            {
                net.CapabilitiesRequired.UnionWith(tx.GetCapabilitiesForPort(port));
            }
        }

        /// <summary>
        /// For each IO cell fixed by the user whose input signal is not constant, adds one forced
        /// use to the counter in ty.DsiCounters named after the cell's port and pin, before any
        /// routing; a cell with no such counter is ignored.
        /// </summary>
        private void ProcessDsiConsumingPins()
        {
            foreach (CyComp comp in tx.MappedDesign.CompMgr)
            {
                var pkIOCell = comp as CyPkIOCell;
                if (pkIOCell != null && pkIOCell.FixedByUser)
                {
                    if (pkIOCell.Input != null && !pkIOCell.Input.IsConstant)
                    {
                        var loc = (CyPkIOBoxLocation)pkIOCell.Location;
                        String counterName = CyUseCounter.MakeDsiControlName(loc.RealPortId, loc.IoId);
                        CyUseCounter port;
                        if (ty.DsiCounters.TryGetValue(counterName, out port))
                        {
                            port.IncrementForcedUse();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a target port is a mux or tie output and, if so, replaces the signal's
        /// entry in NetsDict: an amuxcell vout becomes a firmware or hardware mux net depending on
        /// IsHardwareControl, and a connectorcell signal2 becomes a tie net with a generated name.
        /// Any other port only sets isMuxOutput false. Returns false, after a message, only when
        /// the signal already holds a mux net.
        /// </summary>
        protected virtual bool ProcessPort(CyPort port, out bool isMuxOutput, ref int netTieCount)
        {
            CyComp comp = port.Comp;
            CySignal sig = port.Signal;
            if (comp.CompDef.Name == "amuxcell")
            {
                if (port.PortDef.Name == "vout")
                {
                    isMuxOutput = true;
                    var amuxCell = comp as CyPkAmuxCell;
                    CyPkRtrNet net;
                    CyPkRtrMuxNet muxNet;
                    if (!amuxCell.IsHardwareControl)
                    {
                        muxNet = new CyPkRtrFwMuxNet(sig);
                    }
                    else
                    {
                        muxNet = new CyPkRtrHwMuxNet(sig);
                    }
                    // IsMux can only be true here when an earlier target of this same signal
                    // already replaced the plain net that ConstructDesign entered.
                    if (NetsDict.TryGetValue(sig, out net) && net.IsMux)
                    {
                        MsgMgr.MuxIsInterconnected(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName,
                                                    (net as CyPkRtrMuxNet).MuxInstName,
                                                    (comp as CyComp).Name, sig.Name);
                        return false;
                    }
                    NetsDict[sig] = muxNet;
                    muxNet.MuxInst = comp as ICyPkAnalogMuxCell;
                    muxNet.MuxInstName = comp.Name;
                }
                else
                {
                    isMuxOutput = false;
                }
            }
            else if (comp.CompDef.Name == "connectorcell")
            {
                if (port.PortDef.Name == "signal2")
                {
                    isMuxOutput = true;

                    const String NET_TIE = "__net_tie__";
                    // The name is the __net_tie__ prefix followed by the running count, so the
                    // third tie found in the design gets count 2.
                    var muxInstName = NET_TIE + (netTieCount++);
                    var muxNet = new CyPkRtrTieNet(sig);
                    NetsDict[sig] = muxNet;
                    muxNet.MuxInstName = muxInstName;
                }
                else
                {
                    isMuxOutput = false;
                }
            }
            else
            {
                isMuxOutput = false;
            }
            return true;
        }

        /// <summary>
        /// Fixes what it can of each net's terminals with a tentative correlation, resolves each
        /// net's locked nodes by name through ty.AdvNameDict, and only if every net resolved does
        /// it precompute the locked routes of mux nets.
        /// </summary>
        internal Boolean InitLockedRoutes()
        {
            Boolean success = true;
            // In tentative mode, ports whose cell has no usable location or no graph node are
            // skipped rather than failing the pass.
            CorrelateWithPlacerResults(true);
            foreach (CyPkRtrNet net in m_nets)
            {
                // The &= keeps going after a failure so every net's locked nodes are processed
                // before the result is checked.
                success &= net.PopulateLockedNodes(ty.AdvNameDict);
            }
            
            if (!success)
            {
                return false;
            }

            foreach (CyPkRtrNet net in m_nets)
            {
                var muxNet = net as CyPkRtrMuxNet;
                if (muxNet != null)
                {
                    success &= PrecomputeLockedRoutes(muxNet);
                }
            }
            return success;
        }

        /// <summary>
        /// For each mux input that has locked nodes, routes from the mux net's locked nodes to
        /// those locked nodes and to the input net's locked nodes in DISALLOW mode, and stores the
        /// resulting path in MuxedSolutions at that input's index. Occupancy for the mux net is
        /// added once at the end, and only if some input was locked.
        /// </summary>
        private bool PrecomputeLockedRoutes(CyPkRtrMuxNet muxNet)
        {
            Boolean success = true;
            if (muxNet.MuxedSolutions == null)
            {
                muxNet.MuxedSolutions = new List<List<CyPkRtrNode>>();
            }
            var hasLockedMuxInput = false;
            for (int i = 0; i < muxNet.LockedMuxInputs.Count; i++)
            {
                if (muxNet.LockedMuxInputs[i] != null)
                {
                    hasLockedMuxInput = true;
                    // A locked input on a mux that is not itself locked drops every locked input
                    // of this mux and ends with success.
                    if (!muxNet.IsLocked)
                    {
                        if (!tx.IsQuiet)
                        {
                            MsgMgr.UnlockedMuxNet(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName,
                                                  muxNet.Name, muxNet.MuxCell.Name);
                        }
                        muxNet.LockedMuxInputs = null;
                        return true;
                    }
                    var inputNet = muxNet.GetMuxInput(i);
                    // An input net that is not locked only loses its own locked entry; the other
                    // inputs are still processed.
                    if (!inputNet.IsLocked)
                    {
                        if (!tx.IsQuiet)
                        {
                            MsgMgr.UnlockedMuxNet(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName,
                                                  inputNet.Name, muxNet.MuxCell.Name);
                        }
                        muxNet.LockedMuxInputs[i] = null;
                        continue;
                    }
                    // Starts a fresh search whose sources are the mux net's locked nodes, each
                    // with its path cost reset to zero.
                    InitRouterData();
                    foreach (CyPkRtrNode node in muxNet.LockedNodes)
                    {
                        AddInitialNodeToWavefront(node, true);
                    }
                    // Example: locked mux-input nodes {a,b,c} and input-net locked nodes {c,d}
                    // give numTargetsLeft 3, then 2 because c was already LOCKED; c and d become
                    // TARGET, so the search must reach a and b as locked nodes plus one target.
                    var numTargetsLeft = 0;
                    foreach (CyPkRtrNode target in muxNet.LockedMuxInputs[i])
                    {
                        SetTargetStatus(target, CyPkRtrTargetStatus.LOCKED);
                        ++numTargetsLeft;
                    }
                    foreach (CyPkRtrNode target in inputNet.LockedNodes)
                    {
                        if (GetTargetStatus(target) == CyPkRtrTargetStatus.LOCKED)
                        {
                            // Don't count common nodes twice
                            --numTargetsLeft;
                        }
                        SetTargetStatus(target, CyPkRtrTargetStatus.TARGET);
                    }
                    success &= DoMazeRoute(1, numTargetsLeft, muxNet, inputNet, true, i, CyPkRtrLockedMode.DISALLOW, muxNet.IsHwMux);
                    if (!success)
                    {
                        MsgMgr.LockedRouteMissed(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName,
                                                 i, muxNet.MuxInstName, inputNet.Name);
                        continue;
                    }

                    // This is the list DoMazeRoute stored from Solutions[0], so splicing the other
                    // branches into it also fills the stored entry.
                    var solutions = m_muxInputSolutions[i];
                    // Each further branch is merged into the main list: its first node is looked
                    // up there, dropped from the branch, and the rest inserted at that index.
                    // Example: main [m,x,y] and branch [x,p,q] give [m,p,q,x,y].
                    while (Solutions.Count > 1)
                    {
                        var sol = Solutions[1];
                        Solutions.RemoveAt(1);
                        var k = solutions.IndexOf(sol[0]);
                        sol.RemoveAt(0);
                        solutions.InsertRange(k, sol);
                    }
                    // Nodes that belong to the mux net's own locked set are removed, so only the
                    // remaining nodes of the route are stored for this input.
                    for (int j = solutions.Count - 1; j >= 0; j--)
                    {
                        CyPkRtrNode n = solutions[j];
                        if (muxNet.LockedNodes.Contains(n))
                        {
                            solutions.RemoveAt(j);
                        }
                    }
                    // Pads with nulls so index i exists; inputs that have no locked route keep
                    // null entries.
                    while (muxNet.MuxedSolutions.Count <= i)
                    {
                        muxNet.MuxedSolutions.Add(null);
                    }
                    muxNet.MuxedSolutions[i] = solutions;

                    // Target statuses go back to NONE so the next input's search, and later
                    // routing, start clean.
                    foreach (CyPkRtrNode target in inputNet.LockedNodes)
                    {
                        SetTargetStatus(target, CyPkRtrTargetStatus.NONE);
                    }
                    foreach (CyPkRtrNode target in muxNet.LockedMuxInputs[i])
                    {
                        SetTargetStatus(target, CyPkRtrTargetStatus.NONE);
                    }

                    success &= muxNet.PreprocessLockedMuxRoute(i);
                }
            }
            if (!hasLockedMuxInput)
            {
                return true;
            }
            // Reached only when some input had locked nodes; the mux net's usage is added here
            // once for all of them.
            UpdateOccupancy(muxNet, true);
            return success;
        }

        /// <summary>
        /// Temporarily adds a static firmware-counter use for every locked node of every net,
        /// reports overused nodes and overused switches of locked mux nets, collects for each used
        /// wire with an associated net the terminal found on it, and then removes the same uses so
        /// the counters end as they began. Returns false if any node or switch was overused.
        /// </summary>
        internal bool CheckLockedRouteOveruse(out Dictionary<CyPkRtrNode, CySignal> terminals)
        {
            bool success = true;

            terminals = new Dictionary<CyPkRtrNode, CySignal>();

            var type = CyUseCounterType.FW;
            // Locked nodes are grouped by net so exactly the same net and node pairs can be added
            // here and removed at the end.
            var allLocked = new Dictionary<CyPkRtrNet, List<CyPkRtrNode>>();
            foreach (var net in m_nets)
            {
                foreach (var node in net.LockedNodes)
                {
                    List<CyPkRtrNode> list;
                    if (!allLocked.TryGetValue(net, out list))
                    {
                        list = new List<CyPkRtrNode>();
                        allLocked.Add(net, list);
                    }
                    list.Add(node);
                }
            }
            foreach (var entry in allLocked)
            {
                var net = entry.Key;
                var nodes = entry.Value;
                foreach (var node in nodes)
                {
                    ApplyToCounter(type, node, net,
                        counter => counter.Add(net, net, node, CyUseCounterExclusivity.STATIC));
                }
            }
            foreach (var node in ty.Nodes)
            {
                if (node.IsOverused) // => one or more nets in packets use this node
                {
                    // A short is named only when at least two primary nets share the node; overuse
                    // from a single net still fails the check, without that message.
                    var packetNets = new List<CyPkRtrNet>(node.Counters[type].PrimaryNets);
                    if (packetNets.Count > 1)
                    {
                        string name0 = packetNets[0].Name, name1 = packetNets[1].Name;
                        MsgMgr.LockedRouteShort(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, name0, name1);
                    }
                    success = false;
                }
                else if (node.Counters[CyUseCounterType.FW].GetUsage() > 0 && node.IsWire)
                {
                    var net = node.AssocNet;
                    if (net != null)
                    {
                        var terminal = CyPkRtrNode.FindTerminalOnWire(node);
                        if (terminal != null)
                        {
                            terminals.Add(terminal, node.AssocNet.Signal);
                        }
                    }
                }
            }

            foreach (var net in m_nets)
            {
                if (net.IsLocked && net.IsMux)
                {
                    var muxNet = net as CyPkRtrMuxNet;
                    List<CyPkRtrSwitchNode> switches;
                    // The switches checked depend on the mux kind: every hardware switch for a
                    // hardware mux, none when only one input is active, and the LastSwitch entries
                    // for a firmware mux.
                    if (muxNet.IsHwMux)
                    {
                        switches = new List<CyPkRtrSwitchNode>((muxNet as CyPkRtrHwMuxNet).AllHwSwitches);
                    }
                    else if (muxNet.OnlyOneInputActive)
                    {
                        switches = new List<CyPkRtrSwitchNode>();
                    }
                    else
                    {
                        switches = new List<CyPkRtrSwitchNode>((muxNet as CyPkRtrFwMuxNet).LastSwitch);
                    }
                    foreach (var node in switches)
                    {
                        if (node != null && node.IsOverused)
                        {
                            MsgMgr.LockedMuxNotTree(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName,
                                                    muxNet.Name, node.Name, muxNet.MuxInst.Name);
                            success = false;
                        }
                    }
                }
            }

            // Mirrors the additions above with the same net, node and exclusivity.
            foreach (var entry in allLocked)
            {
                var net = entry.Key;
                var nodes = entry.Value;
                foreach (var node in nodes)
                {
                    ApplyToCounter(type, node, net,
                        counter => counter.Remove(net, net, node, CyUseCounterExclusivity.STATIC));
                }
            }

            return success;
        }

        /// <summary>
        /// Connects a mux or tie net to its inputs: a connector cell has one input, the net of its
        /// signal1 at index 0, while an amux cell gets one input per muxin index, with a warning
        /// for a muxin signal with fewer than two targets unless tx.IsQuiet. Because the net is
        /// appended to m_nets here, every mux net comes after all nets added during the signal scan
        /// and is routed after them in each pass.
        /// </summary>
        protected virtual void CreateMuxInputs(CyPort muxOutput)
        {
            CySignal sig = muxOutput.Signal;
            CyComp comp = muxOutput.Comp;
            var muxNet = NetsDict[sig] as CyPkRtrMuxNet;
            var muxCell = comp as CyPkAmuxCell;
            if (muxCell == null)
            {
                var connectorCell = comp as CyPkConnectorCell;
                if (connectorCell == null)
                {
                    // A component that is neither an amux nor a connector cell leaves the net out
                    // of m_nets.
                    return;
                }
                var netTieSignal = connectorCell.GetSignal1(0);
                var inputNet = NetsDict[netTieSignal];
                muxNet.AddMuxInput(inputNet, 0);
            }
            else
            {
                for (int i = 0; i < muxCell.MuxinWidth; i++)
                {
                    CySignal inputSig = muxCell.GetMuxin(i);
                    CyPkRtrNet inputNet = NetsDict[inputSig];
                    if (inputSig.NumTargets < 2 && !tx.IsQuiet)
                    {
                        MsgMgr.UnconnectedAnalogWire(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, inputNet.Name);
                    }
                    muxNet.AddMuxInput(inputNet, i);
                }
            }
            m_nets.Add(muxNet);
        }

        // Operation does nothing in base class, order is from the MPN.
        protected virtual void ReorderForSource(List<CyPort> targets)
        {
        }

        /// <summary>
        /// Rebuilds the connections of every net in m_nets and m_singleTermNets by turning each
        /// port into a graph node name and looking it up with ty.TryGetNode. With tentative true,
        /// ports whose cell has no usable location or whose node is missing are skipped; otherwise
        /// a missing node gives a message and false. Ports for which tx.MapPort returns null are
        /// ignored, and a component that is not a CyPkCell makes the whole call return false at
        /// once.
        /// </summary>
        protected virtual bool CorrelateWithPlacerResults(bool tentative)
        {
            bool success = true;

            var allNets = new List<CyPkRtrNet>(m_nets);
            allNets.AddRange(m_singleTermNets);
            foreach (CyPkRtrNet p in allNets)
            {
                // Before connecting the net's nodes, make sure it's bone-dry.
                p.ClearConnections();
                foreach (CyPort port in p.DbPorts)
                {
                    CyComp comp = port.Comp;
                    CyPort filteredPort = tx.MapPort(port);
                    if (filteredPort != null)
                    {
                        var pkCell = comp as CyPkCell;
                        if (pkCell == null)
                        {
                            return false;
                        }
                        // A locked net on a cell that is not fixed only gets a message; the port
                        // is still matched.
                        if (!pkCell.IsFixed && p.IsLocked)
                        {
                            MsgMgr.NotFixedLocation(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, p.Name, pkCell.Name);
                        }
                        String nodeName = "";
                        if (pkCell is CyPkIOCell)
                        {
                            var ioCell = comp as CyPkIOCell;
                            nodeName = CyPkRtrUSERIONode.MakeName(ioCell);
                        }
                        else if (pkCell is CyPkSIORef)
                        {
                            var refCell = pkCell as CyPkSIORef;
                            nodeName = CyPkRtrUSERSIORefNode.MakeName(refCell);
                        }
                        else if (pkCell.IsFixed && (pkCell as CyPkCell).Location != null)
                        {
                            CyPkPlcSlot slot = m_placer.LocToSlot[pkCell.Location];
                            nodeName = slot.Name;
                            nodeName += "." + filteredPort.PortDef.Name;
                        }
                        else
                        {
                            if (tentative)
                            {
                                continue;
                            }
                        }
                        CyPkRtrNode node;
                        if (!ty.TryGetNode(nodeName, out node))
                        {
                            if (tentative)
                            {
                                continue;
                            }
                            if (!tx.IsQuiet)
                            {
                                MsgMgr.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName,
                                                    "Could not find RRG node for " + nodeName);
                            }
                            return false;
                        }
                        // Ports are visited in DbPorts order, which therefore sets the order of
                        // AddConnection calls; InitRoutingForNet treats Connections[0] as the
                        // source.
                        p.AddConnection(node);
                    }
                }
            }
            foreach (CyPkRtrNet p in allNets)
            {
                if (!tentative)
                {
                    // Connections are checked only in the final pass, while terminal wires are
                    // marked in both passes.
                    success &= p.CheckForValidConnections(tx.IsQuiet);
                }
                p.MarkTerminalWires();
            }
            return success;
        }

        /// <summary>
        /// Hooks that DoRoute calls before and after each pass and once after the whole run, and
        /// that DoMazeRoute calls for each node taken from the wavefront; all are empty in this
        /// class.
        /// </summary>
        protected virtual void DoArchSpecificPreIter(int iter)
        {
        }

        protected virtual void DoArchSpecificPostIter(int iter)
        {
        }

        protected virtual void DoArchSpecificPostRouting(bool success)
        {
        }

        /// <summary>
        /// first is true only for the first node a DoMazeRoute call expands.
        /// </summary>
        protected virtual void DoArchSpecificMazeRoute(CyPkRtrNode node, bool first)
        {
        }

        /// <summary>
        /// Cost scaling used by UpdateNodeCosts and UpdateOccupancyCosts; InitRouter resets all
        /// three at the start of every DoRoute run.
        /// </summary>
        private double PresentFactor { get; set; }
        private double AccumulationFactor { get; set; }
        private double PresentFactorBoost { get; set; }

        /// <summary>
        /// With these values, nets in pass k &gt;= 1 are routed with PresentFactor 0.5 * 2^(k-1)
        /// and node costs at the end of pass k use 0.5 * 2^k, because DoRoute doubles the factor
        /// after each pass but the first; pass 0 uses 0.5 throughout.
        /// </summary>
        private void InitRouter()
        {
            PresentFactor = 0.5;
            AccumulationFactor = 0.5;
            PresentFactorBoost = 2;
        }

        /// <summary>
        /// Wraps a routing run with a log file that is opened only when tx.VerboseLogging is set,
        /// and records the result in m_routingComplete.
        /// </summary>
        protected virtual bool DoRoute(bool bailOnFailure)
        {
            bool success;
            if (tx.VerboseLogging)
            {
                using (var log = new StreamWriter("CyPkArouter.log"))
                {
                    success = DoRoute(bailOnFailure, log);
                }
            }
            else
            {
                success = DoRoute(bailOnFailure, null);
            }
            m_routingComplete = success;
            return success;
        }

        /// <summary>
        /// Runs the passes: each one releases the previous pass's edge locks and port-wide pin
        /// constraints, reroutes every net in m_nets in list order, and recomputes node costs.
        /// Success is declared at the first pass that leaves no overused node; otherwise the loop
        /// ends after numIters passes with false. log is written only under tx.VerboseLogging, the
        /// one case in which the caller opens it.
        /// </summary>
        protected virtual bool DoRoute(bool bailOnFailure, TextWriter log)
        {
            var writer = new CyBookmarkWriter(tx.RptOutput);
            writer.WriteStart("Analog Routing");

            var p4rtr = new CyProfTimer("p4rtr");
            const int DEFAULT_NUM_ITERS = 100;
            var numIters = DEFAULT_NUM_ITERS;
            // A custom option can replace the default of 100 passes; a missing or non-integer
            // value keeps the default, and a value of zero or less skips the loop, so the result
            // is false.
            var p4wireIterCustomValue = tx.Options.GetCustomArgValue((CyOptions.CustomOption)CyP3FitOptions.DS_P4_MAX_ITER);
            int p4wireIterValue;
            if (!string.IsNullOrEmpty(p4wireIterCustomValue) && int.TryParse(p4wireIterCustomValue, out p4wireIterValue))
            {
                numIters = p4wireIterValue;
            }
            var success = false;
            p4rtr.Start();

            InitRouter();

            HashSet<CyPkRtrNet> failedAtIter0 = new HashSet<CyPkRtrNet>();

            int currentIter;
            for (currentIter = 0; currentIter < numIters; currentIter++)
            {
                DoArchSpecificPreIter(currentIter);
                var success1 = false;

                // Locks and pin constraints from the previous pass are released before any net
                // routes, so every pass remakes pin choices and edge locks from scratch.
                UnlockPerIterEdges();

                ty.ResetPortWideConstraints();
                foreach (var net in m_nets)
                {
                    if (!net.IsRoutedByAnotherNet // Multiple signals were merged into one analog net
                            && !DoRouteNetOuterLoop(net))
                    {
                        net.RouteFailed(tx.IsQuiet);
                        // A failure in pass 0 with bailOnFailure false only records the net for
                        // removal; in every other case the flag makes DoRoute return false once
                        // this pass over the nets ends, before the summary and
                        // DoArchSpecificPostRouting run.
                        if (currentIter == 0 && !bailOnFailure)
                        {
                            success1 = false;
                            failedAtIter0.Add(net);
                        }
                        else
                        {
                            success1 = true;
                        }
                    }
                }
                // Nets that failed in pass 0 leave m_nets for the rest of the run, and the set is
                // nulled so this removal happens only once.
                if (currentIter == 0 && failedAtIter0 != null && failedAtIter0.Count > 0)
                {
                    foreach (var netToRemove in failedAtIter0)
                    {
                        m_nets.Remove(netToRemove);
                    }
                    failedAtIter0 = null;
                }
                if (success1)
                {
                    return false;
                }
                // Pass 0 keeps PresentFactor at 0.5; each later pass doubles it before costs are
                // updated, so congestion grows steadily more expensive.
                if (currentIter > 0)
                {
                    PresentFactor *= PresentFactorBoost;
                }
                // Returns the number of overused nodes; zero means every net fits and routing is
                // done.
                var overUsed = UpdateNodeCosts();
                if (overUsed == 0)
                {
                    success = true;
                    break;
                }
                var elapsed = p4rtr.LatchTimeString("").Trim();
                if (tx.VerboseLogging)
                {
                    // The timer is suspended while writing so logging time is not counted in the
                    // elapsed figure.
                    p4rtr.Suspend();
                    PrintSolutions(log);
                    log.WriteLine("Route success={0}, Iter#={1} OverUsed={2}: {3}", success, currentIter, overUsed, elapsed);
                    tx.RptOutput.WriteLine("Route success={0}, Iter#={1} OverUsed={2}: {3}", success, currentIter, overUsed, elapsed);
                    log.Flush();
                    p4rtr.Resume();

                    Console.Out.WriteLine("Route success={0}, Iter#={1} OverUsed={2}", success, currentIter, overUsed);
                }
                DoArchSpecificPostIter(currentIter);
            }

            p4rtr.Latch();
            var secs = p4rtr.LatchTimeString("").Trim();
            if (tx.VerboseLogging)
            {
                if (success)
                {
                    PrintSolutions(Console.Out);
                    PrintSolutions(log);
                }
            }

            DoArchSpecificPostRouting(success);

            // Iterations is the number of passes run: a break in pass 3 reports 4, and running to
            // the end reports numIters.
            var resultMsg = String.Format("Route success={0}, Iterations={1}", success, Math.Min(currentIter+1, numIters));
            if (tx.VerboseLogging)
            {
                log.WriteLine("{0} Elapsed={1} secs", resultMsg, secs);
                log.Flush();
                Console.WriteLine(resultMsg);
            }
            tx.RptOutput.WriteLine("{0} Elapsed={1} secs", resultMsg, secs);

            writer.WriteEnd();

            return success;
        }

        /// <summary>
        /// Prepares a static route: Connections[0] is the single source at cost zero, the other
        /// connections become TARGET, and locked nodes become LOCKED. Locked statuses are set last,
        /// so a node that is both a connection and locked counts as LOCKED.
        /// </summary>
        private void InitRoutingForNet(CyPkRtrNet net)
        {
            var connections = net.Connections;
            var source = connections[0];
            InitRouterData();
            AddInitialNodeToWavefront(source, true);
            for (int i = 1; i < connections.Count; i++)
            {
                var target = connections[i];
                SetTargetStatus(target, CyPkRtrTargetStatus.TARGET);
            }
            foreach (CyPkRtrNode target in net.LockedNodes)
            {
                SetTargetStatus(target, CyPkRtrTargetStatus.LOCKED);
            }
        }

        /// <summary>
        /// Index of the active search state; NextNodeInWaveFront switches it to the state that owns
        /// the node it returns, and the accessors below read and write through it.
        /// </summary>
        protected int RtrInfoIx { get; set; }
        protected CyPkRtrInfo[] RtrInfoSet { get; set; }

        protected CyFibonacciHeap<CyPkRtrNode> WaveFront { get { return RtrInfoSet[RtrInfoIx].WaveFront; } }
        protected ISet<CyPkRtrNode> Visited { get { return RtrInfoSet[RtrInfoIx].Visited; } }
        protected ISet<CyPkRtrNode> Reached { get { return RtrInfoSet[RtrInfoIx].Reached; } }
        protected ISet<CyPkRtrNode> LockedPath { get { return RtrInfoSet[RtrInfoIx].LockedPath; } }
        protected List<List<CyPkRtrNode>> Solutions { get { return RtrInfoSet[RtrInfoIx].Solutions; } }

        /// <summary>
        /// Previous, CurPathCost and TargetStatus are per-node arrays with one slot per search
        /// state; these helpers use the slot selected by RtrInfoIx.
        /// </summary>
        protected CyPkRtrEdge GetPrevious(CyPkRtrNode node)
        {
            return node.Previous[RtrInfoIx];
        }

        protected void SetPrevious(CyPkRtrNode node, CyPkRtrEdge val)
        {
            node.Previous[RtrInfoIx] = val;
        }

        protected double GetCurPathCost(CyPkRtrNode node)
        {
            return node.CurPathCost[RtrInfoIx];
        }

        protected void SetCurPathCost(CyPkRtrNode node, double val)
        {
            // A negative cost is stored as zero, so the small amounts BackTrace subtracts can
            // never push a path cost below zero.
            if (val < 0) val = 0;
            node.CurPathCost[RtrInfoIx] = val;
        }

        protected CyPkRtrTargetStatus GetTargetStatus(CyPkRtrNode node)
        {
            return node.TargetStatus[RtrInfoIx];
        }

        protected void SetTargetStatus(CyPkRtrNode node, CyPkRtrTargetStatus val)
        {
            node.TargetStatus[RtrInfoIx] = val;
        }

        /// <summary>
        /// Returns the cheapest node across both states' wavefronts and makes its state current, or
        /// null when both are empty. When both hold nodes, both minima are extracted and the one
        /// not chosen is put back; on equal keys state 1 wins, so keys 2.5 and 2.5 return the node
        /// from state 1.
        /// </summary>
        private CyPkRtrNode NextNodeInWaveFront()
        {
            if (RtrInfoSet[0].WaveFront.Count != 0 && RtrInfoSet[1].WaveFront.Count == 0)
            {
                RtrInfoIx = 0;
                return RtrInfoSet[0].WaveFront.ExtractMin().Data;
            }
            if (RtrInfoSet[0].WaveFront.Count == 0 && RtrInfoSet[1].WaveFront.Count == 0)
            {
                return null;
            }
            if (RtrInfoSet[0].WaveFront.Count == 0 && RtrInfoSet[1].WaveFront.Count != 0)
            {
                RtrInfoIx = 1;
                return RtrInfoSet[1].WaveFront.ExtractMin().Data;
            }

            var n0 = RtrInfoSet[0].WaveFront.ExtractMin();
            var n1 = RtrInfoSet[1].WaveFront.ExtractMin();
            if (n0.Key < n1.Key)
            {
                RtrInfoIx = 0;
                RtrInfoSet[1].WaveFront.Insert(n1);
                return n0.Data;
            }

            RtrInfoIx = 1;
            RtrInfoSet[0].WaveFront.Insert(n0);
            return n1.Data;
        }

        /// <summary>
        /// Rips up and reroutes one net: its usage is removed first so it does not compete with its
        /// own previous route, then its stored routes are cleared and the inner loop runs. After a
        /// failure, UnlockPerNetEdges decides whether to retry; a failure that locked no user node
        /// gives up at once. On success the new route's usage is added back.
        /// </summary>
        protected virtual bool DoRouteNetOuterLoop(CyPkRtrNet net)
        {
            UpdateOccupancyCosts(net, false);
            Boolean success;
            while (true)
            {
                ClearRoutingForNet(net);
                if (net.IsHwMux)
                {
                    (net as CyPkRtrHwMuxNet).ClearHwControlledSwitches();
                }
                // Cleared so the inner loop builds a fresh per-input list for this attempt.
                m_muxInputSolutions = null;
                success = DoRouteNetInnerLoop(net);
                var perNetGiveUp = UnlockPerNetEdges(success);
                if (!success)
                {
                    if (!perNetGiveUp) continue;
                    return false;
                }
                break;
            }
            UpdateOccupancyCosts(net, true);
            return true;
        }

        /// <summary>
        /// Routes a net's static part, if it has more than one connection or is locked, from
        /// Connections[0] to the other connections and its locked nodes; for a mux net it then
        /// routes each input in index order and stores the per-input paths in MuxedSolutions.
        /// Returns false at the first search that fails.
        /// </summary>
        protected virtual bool DoRouteNetInnerLoop(CyPkRtrNet net)
        {
            Boolean success;
            if ((net.Connections.Count > 1) || net.IsLocked)
            {
                InitRoutingForNet(net);
                int nLocked = net.LockedNodes.Count;
                // Locked nets search in ALLOW mode and others in DISALLOW mode; DoMazeRoute
                // describes what DISALLOW filters.
                success = DoMazeRoute(net.Connections.Count - 1, nLocked, net, net, true, default(int?),
                    net.IsLocked ? CyPkRtrLockedMode.ALLOW : CyPkRtrLockedMode.DISALLOW);
                if (!success)
                {
                    MarkNetAsTarget(net, false);
                    return false;
                }
            }
            if (net.IsMux)
            {
                var muxNet = net as CyPkRtrMuxNet;
                List<CyPkRtrNode> prevNetPath = null;
                // Maps each input net to the first index that routed it, so an input net used at
                // several indexes is searched once and its path copied to the others.
                var netsSeen = new Dictionary<CyPkRtrNet, int>();
                if (m_muxInputSolutions == null)
                {
                    m_muxInputSolutions = new List<List<CyPkRtrNode>>();
                }
                for (int i = 0; i < muxNet.NumMuxInputs; i++)
                {
                    var inputNet = muxNet.GetMuxInput(i);
                    while (m_muxInputSolutions.Count <= i)
                    {
                        m_muxInputSolutions.Add(new List<CyPkRtrNode>());
                    }
                    if (!MuxInputNeedsRouting(inputNet, muxNet, netsSeen))
                    {
                        int j;
                        if (netsSeen.TryGetValue(inputNet, out j))
                        {
                            m_muxInputSolutions[i] = new List<CyPkRtrNode>(m_muxInputSolutions[j]);
                        }
                        continue;
                    }

                    netsSeen.Add(inputNet, i);
                    // A locked input reuses the route PrecomputeLockedRoutes found instead of
                    // searching again.
                    if (muxNet.IsLockedMuxInput(i))
                    {
                        m_muxInputSolutions[i] = new List<CyPkRtrNode>(muxNet.MuxedSolutions[i]);
                        continue;
                    }
                    else if (muxNet.IsHwMux)
                    {
                        // A hardware input first picks candidate DSI switches, then searches from
                        // those switches to the mux with switches not controlled by DSI made ten
                        // times dearer.
                        PrepareForHWControlledMux(i, muxNet);
                        success = DoMazeRoute(1, 0, muxNet, inputNet, true, i, CyPkRtrLockedMode.ALLOW, isHwMuxInput: true);
                        MarkNetAsTarget(muxNet, false);
                        if (!success)
                        {
                            return false;
                        }
                        var solution = m_muxInputSolutions[i];
                        CyPkRtrNode swtch = null;
                        foreach (var node in solution)
                        {
                            if (node.IsSwitch && (node as CyPkRtrSwitchNode).IsDsiControlled)
                            {
                                swtch = node;
                                break;
                            }
                        }
                        // The search ran from the switch side toward the mux, so reversing puts
                        // the mux end first, the same order as firmware input paths, which are
                        // searched from the mux toward the input.
                        solution.Reverse();
                        (muxNet as CyPkRtrHwMuxNet).SetHwControlledSw(i, swtch as CyPkRtrSwitchNode);
                    }
                    else
                    {
                        // A firmware input searches from the mux net's start nodes, which are its
                        // static tree's wires and switches when it has one, toward the input net's
                        // targets.
                        InitRoutingForMuxInput(muxNet, inputNet, prevNetPath, true);
                        success = DoMazeRoute(1, 0, muxNet, inputNet, true, i, CyPkRtrLockedMode.ALLOW);
                        MarkNetAsTarget(inputNet, false);
                    }
                    if (!success)
                    {
                        return false;
                    }

                    // Nodes from the mux end up to, but not including, the last switch get a small
                    // per-net base cost cut, so later inputs of this mux find that shared part
                    // slightly cheaper; with only one input active there is no last switch and the
                    // whole path is discounted.
                    var solutions = m_muxInputSolutions[i];
                    CyPkRtrNode lastSwitch = null;
                    if (muxNet.IsHwMux)
                    {
                        lastSwitch = (muxNet as CyPkRtrHwMuxNet).GetHwControlledSwitch(i);
                    }
                    else if (!muxNet.OnlyOneInputActive)
                    {
                        lastSwitch = FindLastSwitch(solutions);
                    }
                    else
                    {
                        lastSwitch = null;
                    }
                    foreach (CyPkRtrNode node in solutions)
                    {
                        if (node == lastSwitch)
                        {
                            break;
                        }
                        node.AdjBaseCostPerNet(-5e-9);
                    }
                }
                // Every index up to the last input now has an entry, empty for inputs that needed
                // no routing.
                muxNet.MuxedSolutions = m_muxInputSolutions;
            }
            return true;
        }

        /// <summary>
        /// Expands the wavefronts in cost order from the sources the caller seeded until nTargets
        /// TARGET nodes and nLocked LOCKED nodes are reached, restarting from the grown tree after
        /// each hit; returns whether all were reached. With saveResults, solution nodes and nodes
        /// sharing their firmware counters become slightly dearer for the next pass, and the result
        /// is stored as the primary net's static route or, when inputId is given, as that mux
        /// input's path. inputId also switches on the mux-input rules below.
        /// </summary>
        protected virtual Boolean DoMazeRoute(int nTargets, int nLocked, CyPkRtrNet primary, CyPkRtrNet secondary, Boolean saveResults,
                                              int? inputId, CyPkRtrLockedMode lockedMode, bool isHwMuxInput = false)
        {
            #region DEBUG logging
            IndentedTextWriter itw = null;
            #endregion
            var isRoutingMuxInputs = inputId.HasValue;

            // Cache this so we don't have to keep computing it over and over in DoMazeRoute
            var srcAndTarget = new HashSet<CyPkRtrNode>();
            // Terminals of both nets, used to decide which terminal wires may be entered.
            var primaryTargetsSmallerFirst = new List<CyPkRtrNode>(primary.Connections);
            if (primary != secondary)
            {
                primaryTargetsSmallerFirst.AddRange(secondary.Connections);
            }

            Boolean done = false;
            bool firstInvocation = true;
            while (!done)
            {
                var prevNode = NextNodeInWaveFront();
                if (itw != null && prevNode != null)
                {
                    itw.WriteLine("Expanding from " + prevNode.Name);
                    itw.Indent++;
                }
                // A null node means both wavefronts are exhausted; the search then ends with done
                // still false.
                if (prevNode == null)
                {
                    break; // nothing more to do
                }

                DoArchSpecificMazeRoute(prevNode, firstInvocation);
                firstInvocation = false;

                // Node from which prevNode was reached, or null for a source.
                var prevNodeParent = CyPkRtrEdge.GetOtherNode(GetPrevious(prevNode), prevNode);

                // A GPIO or SIO vref node entered from a logical node may not go on into another
                // logical node, so no path runs from one user pin through a physical pin to a
                // second user pin.
                var isUserIoInvalidDest = ((prevNode.IsGPIO || prevNode.IsSIOVref) && (prevNodeParent != null) &&
                                           prevNodeParent.IsLogicalNode);
                // A partial path node from SnoopGPIO carries the switch, wire and GPIO steps to a
                // target user IO; their Previous edges and costs are written in one go and the
                // user IO is finished directly.
                if (prevNode.IsPartialPath) // handle gpio jump a little bit differently
                {
                    var gpiopath = prevNode as CyPkRtrPartialPathNode;
                    foreach (var pair in gpiopath.Path)
                    {
                        var node = pair.First;
                        var edge = pair.Second;
                        var other = CyPkRtrEdge.GetOtherNode(edge, node);
                        SetPrevious(node, edge);
                        var incrementalCost = node.AdjustedBaseCost;
                        SetCurPathCost(pair.First,
                            ComputePathCost(node, other, incrementalCost));
                    }
                    FinishRoute(CyPkRtrEdge.GetOtherNode(gpiopath.FinalEdge, gpiopath.FinalDestination),
                        gpiopath.FinalEdge, gpiopath.FinalDestination, primary, lockedMode);
                    done = TargetReached(ref nTargets, ref nLocked, gpiopath.FinalDestination, srcAndTarget);
                    continue;
                }

                    // Enumerate all valid out edges
                foreach (CyPkRtrEdge edge in prevNode.GetValidOutEdges(GetPrevious(prevNode)))
                {
                    if (!edge.Enabled)
                    {
                        continue;
                    }
                    var nextNode = CyPkRtrEdge.GetOtherNode(edge, prevNode);
                    // In DISALLOW mode only GPIO nodes and nodes with a target status can be
                    // entered.
                    if (lockedMode == CyPkRtrLockedMode.DISALLOW && !nextNode.IsGPIO &&
                        GetTargetStatus(nextNode) == CyPkRtrTargetStatus.NONE)
                    {
                        continue;
                    }
                    if (isUserIoInvalidDest && nextNode.IsLogicalNode)
                    {
                        continue;
                    }
                    if (!nextNode.Enabled)
                    {
                        continue;
                    }
                    // A terminal wire is entered from a non-terminal only when it belongs to one
                    // of the two nets' connections.
                    if (nextNode.IsTerminalWire && 
                        !(prevNode.IsATerminal || prevNode.IsATerminal) &&
                        !nextNode.AssociatedWithTarget(primaryTargetsSmallerFirst))
                    {
                        continue;
                    }
                    // For nets of unfixed IOs and hardware mux inputs, a switch that leads over a
                    // GPIO wire and a GPIO to a target user IO becomes a single heap entry for the
                    // whole jump.
                    if ((primary.IsAllUnfixedIOs || isHwMuxInput)
                            && SnoopGPIO(edge, nextNode, primary, isRoutingMuxInputs) is CyPkRtrPartialPathNode gpiopath)
                    {
                        WaveFront.Insert(new CyPkRtrHeapNode(this, gpiopath));
                        continue;
                    }
                    // Visited nodes are never entered again. With m_allowGPIOTrackJump false, a
                    // GPIO wire entered from a non-GPIO node cannot lead on to a switch or to a
                    // non-GPIO terminal.
                    if (Visited.Contains(nextNode)
                            || (prevNode.IsGPIOWire && GetPrevious(prevNode) != null
                                    && (nextNode.IsSwitch
                                            || nextNode.IsATerminal && !nextNode.IsGPIO)
                                    && (CyPkRtrEdge.GetOtherNode(GetPrevious(prevNode), prevNode) is var v
                                            && !v.IsGPIO
                                    && !m_allowGPIOTrackJump)))
                    {
                        continue;
                    }
                    // Checks pin compatibility for user IO candidates and switch capabilities
                    // against the whole path that ends at prevNode.
                    if (!IsValidForExpansion(GetBacktrace(prevNode), nextNode, primary, isRoutingMuxInputs))
                        continue;
                    if (nextNode.IsATerminal || GetTargetStatus(nextNode) != CyPkRtrTargetStatus.NONE)
                    {
                        var endCondition = false;
                        var targetStatus = GetTargetStatus(nextNode);

                        // If the next node is a target, it's not actually a candidate for expansion if we overtraverse it.
                        if (targetStatus == CyPkRtrTargetStatus.NONE ||
                            (targetStatus == CyPkRtrTargetStatus.TARGET &&
                             isRoutingMuxInputs &&
                             !BacktraceContainsSwitch(prevNode) &&
                             !isHwMuxInput &&
                             !primary.IsNetTie))
                            continue;

                        var ch = edge;
                        // This code causes the router to throw away partial routes that were locked on hotspots, ck_25
                        if (targetStatus == CyPkRtrTargetStatus.LOCKED)
                        {
                            foreach (CyPkRtrEdge ce in nextNode.GetValidOutEdges(edge))
                            {
                                if (ce.Enabled)
                                {
                                    CyPkRtrNode swtch = CyPkRtrEdge.GetOtherNode(ce, nextNode);
                                    if (swtch.Enabled && !Visited.Contains(swtch))
                                    {
                                        var swtchStatus = GetTargetStatus(swtch);
                                        if (swtchStatus == CyPkRtrTargetStatus.TARGET
                                                || swtchStatus == CyPkRtrTargetStatus.LOCKED)
                                        {
                                            endCondition = true;
                                        }
                                    }
                                }
                            }
                            if (!endCondition)
                            {
                                SetTargetStatus(nextNode, CyPkRtrTargetStatus.TARGET);
                                nLocked--;
                                nTargets++;
                            }
                        }

                        // Switches reached as ordinary targets join the restart skip set.
                        if (nextNode.IsSwitch && targetStatus != CyPkRtrTargetStatus.LOCKED) srcAndTarget.Add(nextNode);

                        FinishRoute(prevNode, ch, nextNode, primary, lockedMode);
                        done = TargetReached(ref nTargets, ref nLocked, nextNode, srcAndTarget);
                        if (itw != null)
                        {
                            itw.WriteLine("Found target " + nextNode.Name);
                            itw.Indent--;
                        }
                        // TargetReached has rebuilt the wavefront after a hit, so the remaining
                        // edges of prevNode are abandoned.
                        break;
                    }

                    if (isHwMuxInput)
                    {
                        // Hardware mux inputs never step onto a node already on the current
                        // backtrace.
                        if (PreviouslyInPath(prevNode, nextNode)) // bypass this expansion
                        {
                            continue;
                        }
                    }
                    var nextPrevNodeParent = CyPkRtrEdge.GetOtherNode(GetPrevious(prevNode), prevNode);
                    if (CyPkRtrNode.ControlsAreEqual(nextPrevNodeParent, nextNode, CyUseCounterType.FW))
                    {
                        continue;
                    }
                    SetPrevious(nextNode, edge);
                    double baseCost = nextNode.AdjustedBaseCost;
                    if (isRoutingMuxInputs)
                    {
                        if (nextNode.IsSwitch)
                        {
                            // On hardware mux inputs a switch not controlled by DSI costs ten
                            // times its base, so 0.3 becomes 3.0, which steers the path toward
                            // DSI-controlled switches.
                            if (isHwMuxInput && nextNode.IsSwitch && !(nextNode as CyPkRtrSwitchNode).IsDsiControlled)
                            {
                                baseCost *= 10;
                            }
                        }
                    }
                    // No special casing for locked mux inputs
                    double newPathCost = ComputePathCost(nextNode, prevNode, baseCost);
                    // Firmware mux inputs add 1/NumEdgesOut for each wire, so a wire with 4
                    // outgoing edges adds 0.25 and one with a single edge adds 1.0, favouring
                    // well-connected wires.
                    if (isRoutingMuxInputs && !isHwMuxInput && nextNode.IsWire)
                    {
                        newPathCost += 1.0 / nextNode.NumEdgesOut;
                    }
                    SetCurPathCost(nextNode, newPathCost);
                    if (itw != null)
                    {
                        itw.WriteLine(($"Adding {nextNode.Name}, base cost {nextNode.AdjustedBaseCost}, path cost {newPathCost}, accum cost {nextNode.AccumCost}"));
                    }
                    // Marked visited when inserted, so each node enters the wavefront at most once
                    // between restarts.
                    Visited.Add(nextNode);
                    WaveFront.Insert(new CyPkRtrHeapNode(this, nextNode));
                }
                #region DEBUG tracing
                if (itw != null)
                {
                    itw.Indent--;
                }
                #endregion
            }
            if (done && saveResults)
            {
                // Each solution node and every node sharing its firmware counter in
                // ty.NodesForCounter get 4e-9 added to their per-iteration base cost when the
                // solution node is a GPIO, or EPSILON_COST otherwise.
                foreach (List<CyPkRtrNode> solution in Solutions)
                {
                    foreach (CyPkRtrNode node in solution)
                    {
                        var adjNodes = new HashSet<CyPkRtrNode>();
                        adjNodes.Add(node);

                        var FWType = CyUseCounterType.FW;
                        if (node.Counters[FWType] != null && ty.NodesForCounter.TryGetValue(node.Counters[FWType], out var counterNodes))
                        {
                            foreach (var node2 in counterNodes)
                            {
                                adjNodes.Add(node2);
                            }
                        }

                        foreach (var cst in adjNodes)
                        {
                            cst.AdjBaseCostPerIter(node.IsGPIO ? 4e-9 : EPSILON_COST);
                        }
                    }
                }
                // A static search stores the current state's solution list and reached set on the
                // net; a mux-input search keeps only Solutions[0].
                if (!isRoutingMuxInputs)
                {
                    primary.StaticSolutions = Solutions;
                    primary.AllStaticNodes = Reached;
                }
                else
                {
                    if(m_muxInputSolutions == null)
                    {
                        m_muxInputSolutions = new List<List<CyPkRtrNode>>();
                    }

                    // Pads with nulls so inputId is a valid index.
                    while (m_muxInputSolutions.Count <= inputId)
                    {
                        m_muxInputSolutions.Add(null);
                    }

                    m_muxInputSolutions[inputId.Value] = Solutions[0];
                }
            }
            #region DEBUG logging
            if (itw != null)
            {
                itw.Close();
                itw.Dispose();
            }
            #endregion
            return done;
        }

        /// <summary>
        /// Cost of reaching node from previous: previous's current cost, plus base times
        /// accumulated times present cost of node, plus 0.1 per hop so fewer hops win among equal
        /// costs. Example: previous at 2.0 and a node with base 1.0, accumulated 1.5 and present
        /// 2.0 give 2.0 + 3.0 + 0.1 = 5.1. An SIO reference node also adds the cheaper of its two
        /// GPIOs' incremental costs.
        /// </summary>
        internal double ComputePathCost(CyPkRtrNode node, CyPkRtrNode previous, double baseCost)
        {
            var incrCost = ComputeIncrCost(node, baseCost);
            var cost = GetCurPathCost(previous) + incrCost + 0.1f;
            var refNode = node as CyPkRtrSIORefNode;
            if (refNode != null)
            {
                var cost1 = ComputeIncrCost(refNode.GPIO0, refNode.GPIO0.AdjustedBaseCost);
                var cost2 = ComputeIncrCost(refNode.GPIO1, refNode.GPIO1.AdjustedBaseCost);
                cost += Math.Min(cost1, cost2);
            }
            return cost;
        }

        /// <summary>
        /// A node with base cost zero adds nothing, whatever its congestion, because the product is
        /// zero.
        /// </summary>
        internal static double ComputeIncrCost(CyPkRtrNode node, double baseCost)
        {
            return baseCost * node.AccumCost * node.PresentCost;
        }

        /// <summary>
        /// Joins dstNode to the tree through edge and backtraces it; the cost is computed from
        /// prevNode before BackTrace runs and written after it, so dstNode keeps its full path cost
        /// instead of the small reduction BackTrace applies. The path is saved as a solution only
        /// when dstNode is a TARGET.
        /// </summary>
        private void FinishRoute(CyPkRtrNode prevNode, CyPkRtrEdge edge, CyPkRtrNode dstNode,
                                 CyPkRtrNet net, CyPkRtrLockedMode lockedMode)
        {
            var pathCost = ComputePathCost(dstNode, prevNode, dstNode.AdjustedBaseCost);
            SetPrevious(dstNode, edge);
            var status = GetTargetStatus(dstNode);
            BackTrace(dstNode, status == CyPkRtrTargetStatus.TARGET, lockedMode, net);
            SetCurPathCost(dstNode, pathCost);
        }

        /// <summary>
        /// Clears dstNode's status and counts it off nTargets or nLocked; when both reach zero the
        /// search is done, otherwise the wavefront restarts from everything reached. Example:
        /// nTargets 2 and nLocked 0, a TARGET hit leaves 1 and 0, restarts and returns false.
        /// </summary>
        private bool TargetReached(ref int nTargets, ref int nLocked, CyPkRtrNode dstNode, ICollection<CyPkRtrNode> skipSet)
        {
            var beginStatus = GetTargetStatus(dstNode);
            SetTargetStatus(dstNode, CyPkRtrTargetStatus.NONE);
            if (beginStatus == CyPkRtrTargetStatus.TARGET)
            {
                nTargets--;
            }
            else if (beginStatus == CyPkRtrTargetStatus.LOCKED)
            {
                nLocked--;
            }
            if (nTargets == 0 && nLocked == 0)
            {
                return true;
            }
            RestartMazeRoute(skipSet, beginStatus);
            // LockedPath is emptied after it has been merged into the restart, so each locked
            // segment seeds the wavefront once.
            LockedPath.Clear();
            return false;
        }

        /// <summary>
        /// Looks ahead from a switch reached over prevEdge for the chain switch, GPIO wire, GPIO,
        /// user IO, with every edge and node enabled and each step passing IsValidForExpansion, and
        /// returns a partial path node for the first user IO that is a TARGET, else null. The jump
        /// is refused when the node before the switch is a GPIO wire or user IO, or when the switch
        /// is already on that node's backtrace.
        /// </summary>
        private CyPkRtrPartialPathNode SnoopGPIO(CyPkRtrEdge prevEdge, CyPkRtrNode node, CyPkRtrNet primary, bool routingMuxInputs)
        {
            if (!node.IsSwitch)
            {
                return null;
            }
            var switchNode = node as CyPkRtrSwitchNode;
            var otherNode = CyPkRtrEdge.GetOtherNode(prevEdge, node);
            if (otherNode.IsGPIOWire || otherNode.IsUserIO)
            {
                return null;
            }
            while (otherNode != null)
            {
                if (otherNode == switchNode)
                {
                    return null; // no loops.
                }
                otherNode = CyPkRtrEdge.GetOtherNode(GetPrevious(otherNode), otherNode);
            }

            // Crossing the switch from prevEdge gives the edge on its far side.
            var switchEdge = switchNode.TraverseSwitch(prevEdge);
            var wireNode = CyPkRtrEdge.GetOtherNode(switchEdge, switchNode);
            if (!wireNode.IsGPIOWire || !switchEdge.Enabled || !wireNode.Enabled)
            {
                return null;
            }
            for (int i = 0, numOut = wireNode.NumEdgesOut; i < numOut; i++)
            {
                var wireEdge = wireNode.GetEdgeOut(i);
                if (wireEdge == switchEdge || !wireEdge.Enabled)
                {
                    continue;
                }
                var gpioNode = CyPkRtrEdge.GetOtherNode(wireEdge, wireNode);
                if (!gpioNode.Enabled || !gpioNode.IsGPIO)
                {
                    continue;
                }
                for (int j = 0, numOut2 = gpioNode.NumEdgesOut; j < numOut2; j++)
                {
                    var gpioEdge = gpioNode.GetEdgeOut(j);
                    if (gpioEdge == wireEdge || !gpioEdge.Enabled)
                    {
                        continue;
                    }
                    var userIoNode = CyPkRtrEdge.GetOtherNode(gpioEdge, gpioNode);
                    if (!userIoNode.Enabled || !userIoNode.IsUserIO)
                    {
                        continue;
                    }

                    var parent = CyPkRtrEdge.GetOtherNode(prevEdge, switchNode);
                    var newPath = GetBacktrace(parent);
                    if (!IsValidForExpansion(newPath, switchNode, primary, routingMuxInputs))
                    {
                        continue;
                    }
                    newPath.Add(switchNode);
                    if (!IsValidForExpansion(newPath, wireNode, primary, routingMuxInputs))
                    {
                        continue;
                    }
                    newPath.Add(wireNode);
                    if (!IsValidForExpansion(newPath, gpioNode, primary, routingMuxInputs))
                    {
                        continue;
                    }
                    newPath.Add(gpioNode);
                    if (!IsValidForExpansion(newPath, userIoNode, primary, routingMuxInputs))
                    {
                        continue;
                    }
                    if (GetTargetStatus(userIoNode) == CyPkRtrTargetStatus.TARGET)
                    {
                        // Steps are listed from the GPIO back to the switch, each with the edge it
                        // is reached through; DoMazeRoute sets these as Previous edges.
                        var path = new List<CyPair<CyPkRtrNode, CyPkRtrEdge>>
                        {
                            new CyPair<CyPkRtrNode, CyPkRtrEdge>(gpioNode, wireEdge),
                            new CyPair<CyPkRtrNode, CyPkRtrEdge>(wireNode, switchEdge),
                            new CyPair<CyPkRtrNode, CyPkRtrEdge>(switchNode, prevEdge)
                        };

                        return new CyPkRtrPartialPathNode(userIoNode, gpioEdge, path, parent);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the wavefront from every node reached so far plus the current locked path. Each
        /// such node with outgoing edges is marked visited and reinserted unless it is disabled, in
        /// skipSet, a permute node, or marked DoNotReinsert (this last rule is lifted after a
        /// locked hit and with full backtrace). After a TARGET hit nodes re-enter at their own path
        /// cost and, without full backtrace, lose their Previous edge so each becomes a root; after
        /// a LOCKED hit the key adjustment cancels the cost and every node re-enters at key 0.
        /// </summary>
        private void RestartMazeRoute(ICollection<CyPkRtrNode> skipSet, CyPkRtrTargetStatus targetStatus)
        {
            var newtargets = targetStatus == CyPkRtrTargetStatus.TARGET;
            WaveFront.Clear();
            Visited.Clear();

            var allReached = new HashSet<CyPkRtrNode>(Reached);
            allReached.UnionWith(LockedPath);

            foreach (CyPkRtrNode node in allReached)
            {
                if(node.NumEdgesOut == 0)
                {
                    continue;
                }
                
                if(!m_enableFullBackTrace && targetStatus == CyPkRtrTargetStatus.TARGET)
                {
                    SetPrevious(node, null);
                }
                Visited.Add(node);
                var curCost = newtargets ? 0 : -GetCurPathCost(node);
                var insert = node.Enabled && !skipSet.Contains(node) && !node.IsPermute;
                if (node.DoNotReinsert && targetStatus != CyPkRtrTargetStatus.LOCKED && !m_enableFullBackTrace)
                {
                    insert = false;
                }
                if (insert)
                {
                    WaveFront.Insert(new CyPkRtrHeapNode(this, node, curCost));
                }
            }
        }

        /// <summary>
        /// Walks Previous edges from curNode toward the source, adding each node to Reached after a
        /// TARGET hit or LockedPath otherwise, and stops at the first node already there unless
        /// full backtrace continues to the root. User IO and SIO reference nodes met before that
        /// point choose and lock their pins. The reversed path becomes a new solution or extends
        /// the last one, and the newly added nodes get their costs lowered step by step.
        /// </summary>
        protected virtual void BackTrace(CyPkRtrNode curNode, Boolean saveSolution, CyPkRtrLockedMode lockedMode,
                                         CyPkRtrNet net)
        {
            var startNode = curNode;
            var edge = GetPrevious(curNode);
            var solution = new List<CyPkRtrNode>();
            var gpioPath = new List<CyPkRtrNode>();
            var contVisit = false;
            var pathUpdateNodes = new List<CyPkRtrNode>();
            var targetStatus = GetTargetStatus(curNode);
            
            ISet<CyPkRtrNode> nodeSet = targetStatus == CyPkRtrTargetStatus.TARGET ? Reached : LockedPath;
            do
            {
                // contVisit stays true once the walk enters the known tree, so pins already chosen
                // there are not handled again.
                if (!contVisit && !m_skipLockPinsOnBacktrace)
                {
                    var userioNode = curNode as CyPkRtrUSERIONode;
                    var userSiorefNode = curNode as CyPkRtrUSERSIORefNode;
                    if (userioNode != null)
                    {
                        HandleIO(userioNode, edge);
                    }
                    else if (userSiorefNode != null)
                    {
                        HandleSIOVref(userSiorefNode, edge, gpioPath);
                    }
                }
                solution.Add(curNode);
                // In WARN mode a message is given when the path from an unlocked start passes
                // through a node outside the net's locked set, other than GPIO and user IO nodes.
                if (curNode != startNode && lockedMode == CyPkRtrLockedMode.WARN &&
                    !net.LockedNodes.Contains(curNode) &&
                    !curNode.IsGPIO &&
                    !curNode.IsUserIO &&
                    !net.LockedNodes.Contains(startNode))
                {
                    MsgMgr.LockedRouteNeedsExtension(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName,
                                                     net.Name, startNode.Name);
                }

                if (nodeSet.Contains(curNode))
                {
                    if (!m_enableFullBackTrace)
                    {
                        break;
                    }
                    contVisit = true;
                }
                else
                {
                    nodeSet.Add(curNode);
                    pathUpdateNodes.Add(curNode);
                }
                edge = GetPrevious(curNode);
                curNode = CyPkRtrEdge.GetOtherNode(edge, curNode);
            }
            while (curNode != null);

            solution.Reverse();
            if (saveSolution)
            {
                List<CyPkRtrNode> lastSolution = null;
                if (Solutions.Count > 0)
                {
                    lastSolution = Solutions[Solutions.Count - 1];
                }
                if (lastSolution != null && lastSolution[lastSolution.Count - 1] == solution[0])
                {
                    // not duplicate segment.  Important for when solution
                    // is a segment that starts from source.
                    solution.RemoveAt(0);
                    lastSolution.AddRange(solution);
                }
                else
                {
                    Solutions.Add(solution);
                }

                // The GPIOs of an SIO reference are kept as a solution list of their own.
                if (gpioPath.Count > 0)
                {
                    Solutions.Add(gpioPath);
                }
            }
            // Nodes new to the tree are lowered by 1, 2, 3 times EPSILON_COST counted from the end
            // nearest the source: new nodes a, b, c from tree to destination drop by 1e-9, 2e-9
            // and 3e-9, so nodes further along the segment sort slightly earlier after the
            // restart.
            pathUpdateNodes.Reverse();
            var inc = EPSILON_COST;
            foreach (CyPkRtrNode node in pathUpdateNodes)
            {
                SetCurPathCost(node, GetCurPathCost(node) - inc);
                inc += EPSILON_COST;
                // Without full backtrace, every other switch sharing this node's firmware counter
                // gets 500 added to its per-net base cost, making it far dearer for the rest of
                // this net; UpdateOccupancyCosts calls RestoreBaseCostPerNet on every node once
                // the net is settled.
                if (!m_enableFullBackTrace && node.Counters[CyUseCounterType.FW] != null)
                {
                    if (ty.NodesForCounter.TryGetValue(node.Counters[CyUseCounterType.FW], out var nodeSet1))
                    {
                        foreach (CyPkRtrNode n in nodeSet1)
                        {
                            if (n.IsSwitch && n != node) // Only collapse other nodes
                            {
                                n.AdjBaseCostPerNet(500.0);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// An input needs its own search only if it exists, is not the mux net itself, has at least
        /// one connection and was not already routed for an earlier index of this mux.
        /// </summary>
        internal static bool MuxInputNeedsRouting(CyPkRtrNet mxInput, CyPkRtrNet muxNet, Dictionary<CyPkRtrNet, int> netsSeen)
        {
            if(mxInput == null || mxInput == muxNet)
            {
                return false;
            }

            if(mxInput.Connections.Count < 1)
            {
                return false; // We're not handling locked nets here (ck_47/49)
            }

            if (netsSeen.ContainsKey(mxInput))
            {
                return false; // Don't route a net twice.
            }
            return true;
        }

        /// <summary>
        /// Two checks on adding candidate after prevPath. For a user IO ending a path of at least
        /// four nodes that starts with a user IO and a GPIO and ends on a GPIO of the same port, a
        /// copy of that port's constraints takes the first user IO on the first GPIO's pin, and the
        /// candidate is refused if it can then not go on the last GPIO's pin. A non-virtual switch
        /// is refused unless its capabilities cover all the net's required capabilities; tie nets
        /// routed as mux inputs skip this.
        /// </summary>
        protected virtual bool IsValidForExpansion(List<CyPkRtrNode> prevPath, CyPkRtrNode candidate, CyPkRtrNet net,
                                                   bool routingMuxInputs)
        {
            if (candidate.IsUserIO)
            {
                if (prevPath.Count < 4)
                { // minimum path length is USERIO - switch - wire - gpio - USERIO, totalling 5 nodes.
                    return true;
                }
                // ((user ioA) - - - - (switch) - (wire) - (Gpio) - (ioB)): ioA is already locked, so check whether
                // ioB can still be placed on this port alongside it.
                var usrioB = candidate as CyPkRtrUSERIONode;
                var gpioParent = prevPath[prevPath.Count - 1];
                var gpio1 = gpioParent as CyPkRtrGPIONode;
                // The first and second prev path entries are labelled A and gpio1, respectively, above.
                CyPkRtrGPIONode gpio0 = null;
                CyPkRtrUSERIONode ioA = null;
                if (prevPath[0].IsUserIO)
                {
                    ioA = prevPath[0] as CyPkRtrUSERIONode;
                }
                if (prevPath[1].IsGPIO)
                {
                    gpio0 = prevPath[1] as CyPkRtrGPIONode;
                }
                if (gpio0 != null && ioA != null && gpio0.Port == gpio1.Port)
                {
                    var localConstraints = ty.PortWideConstraints[gpio0.Port].Clone();
                    localConstraints.Add(ioA.IoCell, gpio0.Pin);
                    if (localConstraints.CanAdd(usrioB.IoCell, gpio1.Pin, null).IsNotOk)
                    {
                        return false;
                    }
                }
            }
            var routingMuxMuxInputs = routingMuxInputs && (net is CyPkRtrTieNet);
            if (!routingMuxMuxInputs && candidate.IsSwitch && !(candidate as CyPkRtrSwitchNode).IsVirtual)
            {
                var csn = candidate as CyPkRtrSwitchNode;
                if (!net.CapabilitiesRequired.IsSubsetOf(csn.Capabilities))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Chooses the start switches for a hardware mux input. A first search, unsaved, with full
        /// backtrace and no pin locking, runs from the input net toward every DSI switch, and each
        /// solution is keyed by the first DSI switch on it. Switches ending a solution for which
        /// tx.IsOnlyRouteToTargets holds on the wire beyond them are removed, and the remaining
        /// switches become the start nodes of the real search toward the mux net.
        /// </summary>
        private void PrepareForHWControlledMux(int inputId, CyPkRtrMuxNet muxNet)
        {
            var inputNet = muxNet.GetMuxInput(inputId);
            var swToDsiMap = ty.DsiSwitches;
            // Find what switch we end up using by routing to the set of DSI switches.
            // Purposely keep expansion local to this maze run.
            var swToSolution = new Dictionary<CyPkRtrNode, List<CyPkRtrNode>>();
            foreach (CyPkRtrNode sw in swToDsiMap)
            {
                SetTargetStatus(sw, CyPkRtrTargetStatus.TARGET);
            }
            InitRoutingForMuxInput(inputNet, null, null, false);
            // The flags are cleared only after the start nodes are added below, so
            // AddInitialNodeToWavefront does not clear those switches' Previous edges from this
            // first search, and resetCost false keeps their path costs.
            m_enableFullBackTrace = m_skipLockPinsOnBacktrace = true;
            DoMazeRoute(swToDsiMap.Count, 0, muxNet, inputNet, false, inputId, CyPkRtrLockedMode.ALLOW, isHwMuxInput: true);
            foreach (var solution in Solutions)
            {
                CyPkRtrNode sw = null;
                foreach (var el in solution)
                {
                    if (swToDsiMap.Contains(el))
                    {
                        sw = el;
                        break;
                    }
                }
                swToSolution.Add(sw, solution);
            }
            foreach (var sw in swToDsiMap) // clear target status
            {
                SetTargetStatus(sw, CyPkRtrTargetStatus.NONE);
            }

            var banned = new HashSet<CyPkRtrNode>();
            foreach (var solution in swToSolution.Values)
            {
                var bnned = (CyPkRtrSwitchNode)solution.Last();
                var bnnedOtherSide = solution[solution.Count - 2];
                var otherWire = bnned.TraverseSwitch(bnnedOtherSide);
                if (tx.IsOnlyRouteToTargets(new CyPkRtrNode[] { otherWire }, bnnedOtherSide, muxNet.CapabilitiesRequired,
                        new HashSet<CyPkRtrNode>(GetTargetsFromNet(muxNet)),
                        new HashSet<CyPkRtrNode>(muxNet.Connections.Union(inputNet.Connections))))
                {
                    banned.Add(bnned);
                }
            }
            foreach (var bannedNode in banned)
            {
                swToSolution.Remove(bannedNode);
            }
            InitRoutingForMuxInput(inputNet, muxNet, swToSolution.Keys, false);
            m_enableFullBackTrace = m_skipLockPinsOnBacktrace = false;
        }

        // Prepare the wavefront for a routing from a mux input to it's mux.
        protected void InitRoutingForMuxInput(CyPkRtrNet source, CyPkRtrNet dest,
                                              IEnumerable<CyPkRtrNode> specialStartNodes, bool resetCost)
        {
            // Uses search state 0, resets both states, seeds the given start nodes or those from
            // GetStartNodesFromNet, and, when dest is given, marks dest's targets as TARGET.
            RtrInfoIx = 0;
            InitRouterData();
            IEnumerable<CyPkRtrNode> startNodes = specialStartNodes ?? GetStartNodesFromNet(source);
            foreach (CyPkRtrNode node in startNodes)
            {
                AddInitialNodeToWavefront(node, resetCost);
            }
            if (dest != null)
            {
                MarkNetAsTarget(dest, true);
            }
        }

        // If a net has already been routed, the wires and switches typically form a tree.
        // Only allow expansion from these nodes for the merge result
        private static IEnumerable<CyPkRtrNode> GetStartNodesFromNet(CyPkRtrNet net)
        {
            // Disabled nodes are left out; a net with no static tree starts from its connections
            // instead.
            if (net.AllStaticNodes != null && net.AllStaticNodes.Count > 0)
            {
                return net.AllStaticNodes.Where(node => node.Enabled && (node.IsWire || node.IsSwitch));
            }
            return net.Connections;
        }

        /// <summary>
        /// Empties a net's stored static route and, for an unlocked mux, its per-input routes; a
        /// locked mux keeps the routes precomputed by PrecomputeLockedRoutes.
        /// </summary>
        protected static void ClearRoutingForNet(CyPkRtrNet net)
        {
            if (net.AllStaticNodes != null)
            {
                net.AllStaticNodes.Clear();
            }
            if (net.StaticSolutions != null)
            {
                net.StaticSolutions.Clear();
            }
            if (net.IsMux && !net.IsLocked)
            {
                var muxNet = net as CyPkRtrMuxNet;
                if (muxNet.MuxedSolutions != null)
                {
                    muxNet.MuxedSolutions.Clear();
                }
            }
        }

        /// <summary>
        /// Commits a user IO to the GPIO across chosenEdge: the pin is added to that GPIO port's
        /// constraints, ty.UpdatePortValidity gets the port and the pending per-iteration lock set,
        /// and the user node's other edges are locked.
        /// </summary>
        protected void HandleIO(CyPkRtrUSERIONode userioNode, CyPkRtrEdge chosenEdge)
        {
            var gpioNode = CyPkRtrEdge.GetOtherNode(chosenEdge, userioNode) as CyPkRtrGPIONode;
            var localConstraint = ty.PortWideConstraints[gpioNode.Port];
            var ioCell = userioNode.IoCell;
            localConstraint.Add(ioCell, gpioNode.Pin);
            var chosenPort = ty.Ports[gpioNode.Port];
            ty.UpdatePortValidity(chosenPort, m_pendingLockedEdgesPerIter);
            LockUserNode(userioNode, gpioNode, chosenEdge);
        }

        /// <summary>
        /// Locks the user SIO reference to its physical reference node and appends the GPIO nodes
        /// it occupies to path: both GPIOs when the reference has two IO cells, else the one
        /// PickGPIOForRef picks.
        /// </summary>
        protected void HandleSIOVref(CyPkRtrUSERSIORefNode userRefNode, CyPkRtrEdge chosenEdge, List<CyPkRtrNode> path)
        {
            var sioVref = CyPkRtrEdge.GetOtherNode(chosenEdge, userRefNode) as CyPkRtrSIORefNode;
            LockUserNode(userRefNode, sioVref, chosenEdge);

            var userSioRef = userRefNode.SioRef;
            var ioCell0 = userSioRef.GetIO(0);
            var ioCell1 = userSioRef.GetIO(1);
            if (ioCell0 != null && ioCell1 != null)
            {
                path.Add(sioVref.GPIO0);
                path.Add(sioVref.GPIO1);
            }
            else
            {
                path.Add(PickGPIOForRef(sioVref, userSioRef));
            }
        }

        /// <summary>
        /// A fixed first IO takes GPIO0 when tx.PlacementMatchesGPIO says it matches and GPIO1
        /// otherwise. An unfixed IO takes the only GPIO that exists, or the one with the lower
        /// incremental cost, GPIO0 on a tie.
        /// </summary>
        private CyPkRtrGPIONode PickGPIOForRef(CyPkRtrSIORefNode refNode, CyPkSIORef userRef)
        {
            var io = userRef.GetIO(0);
            if (io.IsFixed)
            {
                return tx.PlacementMatchesGPIO(refNode.GPIO0, io) ? refNode.GPIO0 : refNode.GPIO1;
            }
            CyPkRtrGPIONode retValue = refNode.GPIO0;
            if (retValue == null)
            {
                retValue = refNode.GPIO1;
            }
            else if (refNode.GPIO1 != null)
            {
                var cost0 = ComputeIncrCost(refNode.GPIO0, refNode.GPIO0.AdjustedBaseCost);
                var cost1 = ComputeIncrCost(refNode.GPIO1, refNode.GPIO1.AdjustedBaseCost);
                retValue = cost0 <= cost1 ? refNode.GPIO0 : refNode.GPIO1;
            }
            return retValue;
        }

        /// <summary>
        /// Records chosenEdge for the user node and disables its other edges as pending
        /// per-iteration locks, so for the rest of the pass the user node can only be entered
        /// through chosenEdge. Edges of the physical node other than chosenEdge that lead to nodes
        /// other than wires and GPIO wires, and are not already locked for the pass, are disabled
        /// for the current net only.
        /// </summary>
        protected void LockUserNode(CyPkRtrNode userNode, CyPkRtrNode physicalNode, CyPkRtrEdge chosenEdge)
        {
            if (m_lockedUserNodes == null)
            {
                m_lockedUserNodes = new Dictionary<CyPkRtrNode, CyPkRtrEdge>();
            }
            m_lockedUserNodes[userNode] = chosenEdge;
            foreach (CyPkRtrEdge edge in userNode.AllEdges)
            {
                if (edge != chosenEdge)
                {
                    // Removed from the per-net set first so UnlockPerNetEdges does not re-enable
                    // it when this net ends.
                    m_lockedEdgesPerNet.Remove(edge);
                    LockEdge(edge, m_pendingLockedEdgesPerIter);
                }
            }
            foreach (CyPkRtrEdge edge in physicalNode.AllEdges)
            {
                if (edge != chosenEdge)
                {
                    if (!m_pendingLockedEdgesPerIter.Contains(edge) && !m_lockedEdgesPerIter.Contains(edge))
                    {
                        var other = CyPkRtrEdge.GetOtherNode(edge, physicalNode);
                        if (!other.IsWire && !other.IsGPIOWire)
                        {
                            LockEdge(edge, m_lockedEdgesPerNet);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets both search states; null entries are skipped.
        /// </summary>
        protected void InitRouterData()
        {
            for (int i = 0; i < RtrInfoSet.Length; i++)
            {
                if (RtrInfoSet[i] != null)
                {
                    RtrInfoSet[i].Init();
                }
            }
        }

        // Reset all nodes current, accumulative and present use counters to their base states.
        private void ResetAllUse()
        {
            foreach (CyPkRtrNode node in ty.Nodes)
            {
                node.CurPathCost[0] = 0;
                node.CurPathCost[1] = 0;
                // Nodes with base cost zero also get accumulated and present costs of zero; all
                // others start at 1.
                node.PresentCost = node.AccumCost = node.BaseCost > 0 ? 1.0f : 0.0f;
                foreach (var counter in node.Counters.Values)
                {
                    counter.Clear();
                }
            }
            ty.ResetPortWideConstraints();
            m_lockedEdgesPerIter = new HashSet<CyPkRtrEdge>();
            m_lockedEdgesPerNet = new HashSet<CyPkRtrEdge>();
            m_pendingLockedEdgesPerIter = new HashSet<CyPkRtrEdge>();
            if (m_removedEdges == null)
            {
                m_removedEdges = new HashSet<CyPkRtrEdge>();
            }
            // Edges destroyed after failed routes in an earlier run are recreated before the set
            // is cleared.
            foreach (var edge in m_removedEdges)
            {
                CyPkRtrEdge.Create(edge.Node1, edge.Node2, edge.IsBidir);
            }
            m_removedEdges.Clear();
        }

        // Updates node occupancies after a routing path is complete.
        // Existing paths continue to be penalized with each iteration,
        // while free nodes have the present penalty removed
        private int UpdateNodeCosts()
        {
            // Runs before counting so the overuse seen here reflects nodes already moved from mux
            // paths onto their input nets.
            MigrateCommonToMuxInputs();
            int numOverused = 0;
            foreach (CyPkRtrNode node in ty.Nodes)
            {
                node.RestoreBaseCostPerIter();
                int overuse = node.OveruseCount;
                if (overuse > 0)
                {
                    numOverused++;
                    // Example with AccumulationFactor 0.5 and PresentFactor 1.0: overuse 2 adds
                    // 1.0 to the accumulated cost and sets present cost to 1 + 3 * 1.0 = 4.0,
                    // while a node exactly at capacity gets 2.0. Accumulated cost is only raised
                    // here, so past congestion keeps its price.
                    node.AccumCost += (overuse * AccumulationFactor);
                    node.PresentCost = 1.0f + ((overuse + 1) * PresentFactor);
                }
                else if (node.AtCapacity)
                {
                    node.PresentCost = 1.0f + PresentFactor;
                }
            }
            return numOverused;
        }

        // Update used/overused count for a route once it has been verified
        // as complete and non-conflicting. When the range of the count goes
        // > 0, it is considered a "hit" for backtracing later, when used/unused are (0,>0]
        protected void UpdateOccupancyCosts(CyPkRtrNet net, Boolean add)
        {
            UpdateOccupancy(net, add);

            // Present cost is recomputed on every node after each change: 1 + (overuse + 1) *
            // PresentFactor for overused or full nodes, so 1.5 for a full node at PresentFactor
            // 0.5, and 1 otherwise.
            foreach (CyPkRtrNode node in ty.Nodes)
            {
                node.RestoreBaseCostPerNet();
                int overused = node.OveruseCount;
                node.PresentCost = node.IsOverused || node.AtCapacity ? 1.0f + ((overused + 1) * PresentFactor) : 1.0f;
            }
        }

        /// <summary>
        /// Charges a net's usage to its NetForUsage.
        /// </summary>
        private void UpdateOccupancy(CyPkRtrNet net, Boolean add)
        {
            UpdateOccupancy(net, net.NetForUsage, add);
        }

        /// <summary>
        /// For a mux net being added, MigrateCommonToMuxOut runs first; static nodes are counted
        /// next, then the per-input mux paths if any exist.
        /// </summary>
        private void UpdateOccupancy(CyPkRtrNet net, CyPkRtrNet netForUsage, Boolean add)
        {
            if (net.IsMux)
            {
                if (add)
                {
                    (net as CyPkRtrMuxNet).MigrateCommonToMuxOut();
                }
            }
            UpdateStaticOccupancy(net, netForUsage, add);
            if (net.IsMux && (net as CyPkRtrMuxNet).MuxedSolutions != null)
            {
                UpdateMuxedInputOccupancy(net as CyPkRtrMuxNet, add);
            }
        }

        // If all inputs to a mux have a solution with a node that is common in every solution up until some point, migrate that
        // node and all the ones after it to the mux node itself (s.t. it doesn't get double counted)
        // Also migrate any overlap between the input nets themselves (we consider merging locked mux inputs..but they'll be marked as locked to the mux node itself)
        private void MigrateCommonToMuxInputs()
        {
            // Only nets that feed at least one mux are handled; the usage of the input net and of
            // its muxes is removed before paths are edited and added back at the end, so counters
            // match the edited paths.
            foreach (var mxInput in m_nets)
            {
                var muxes = mxInput.InputForMuxes;
                if (muxes == null || muxes.Count == 0)
                {
                    continue;
                }
                var common = new List<CyPkRtrNode>();
                UpdateOccupancyCosts(mxInput, false);

                // For each mux and input index, the first switch in list order on its path; it is
                // kept out of the common nodes.
                var lastSwitch = new Dictionary<KeyValuePair<CyPkRtrMuxNet, int>, CyPkRtrNode>();
                foreach (var mux in muxes)
                {
                    foreach (var i in mux.GetInputIds(mxInput))
                    {
                        foreach (var node in mux.MuxedSolutions[i])
                        {
                            if (node.IsSwitch)
                            {
                                lastSwitch[new KeyValuePair<CyPkRtrMuxNet, int>(mux, i)] = node;
                                break;
                            }
                        }
                    }

                }
                // All the nodes used by the input's main net until the first time a mux uses the wire..after that all are candidates to move onto mux
                var inputAllSet = (mxInput.NetForUsage != mxInput && mxInput.NetForUsage.AllStaticNodes != null ?
                    mxInput.NetForUsage.AllStaticNodes : new HashSet<CyPkRtrNode>());
                foreach (var mux in muxes)
                {
                    UpdateOccupancyCosts(mux, false);
                    foreach (var i in mux.GetInputIds(mxInput))
                    {
                        var solution = mux.MuxedSolutions[i];
                        // Nodes of each path that belong to the input net's static nodes, or to
                        // its parent's when it has a different NetForUsage, are collected,
                        // skipping that recorded switch.
                        for (int j = solution.Count - 1; j >= 0; j--)
                        {
                            var node = solution[j];
                            if (lastSwitch.TryGetValue(new KeyValuePair<CyPkRtrMuxNet, int>(mux, i), out var sw) && node == sw)
                            {
                                continue;
                            }
                            if ((mxInput.AllStaticNodes != null && mxInput.AllStaticNodes.Contains(node))
                                || inputAllSet.Contains(node))
                            {
                                if (!common.Contains(node))
                                {
                                    common.Add(node);
                                }
                            }
                        }
                    }
                }
                // All the nodes used by every input going to this mux
                if (muxes.Count > 1)
                {
                    bool foundCommon = true;
                    var j = 1;
                    while (foundCommon)
                    {
                        CyPkRtrNode initialSolutionAtPos = null;
                        foreach (var mux in muxes)
                        {
                            foreach (int i in mux.GetInputIds(mxInput))
                            {
                                var solution = mux.MuxedSolutions[i];
                                if (solution.Count > j)
                                {
                                    if (initialSolutionAtPos == null)
                                    {
                                        initialSolutionAtPos = solution[solution.Count - j];
                                    }
                                    else
                                    {
                                        if (initialSolutionAtPos != solution[solution.Count - j]
                                            || initialSolutionAtPos == lastSwitch[new KeyValuePair<CyPkRtrMuxNet, int>(mux, i)])
                                        {
                                            foundCommon = false;
                                        }
                                    }
                                }
                                else
                                {
                                    foundCommon = false;
                                }
                            }
                        }
                        if (foundCommon)
                        {
                            common.Add(initialSolutionAtPos);
                        }
                        j++;
                    }
                }
                if (common.Count > 0)
                {
                    if (mxInput.AllStaticNodes == null)
                    {
                        mxInput.AllStaticNodes = new HashSet<CyPkRtrNode>();
                    }
                    if (mxInput.StaticSolutions == null)
                    {
                        mxInput.StaticSolutions = new List<List<CyPkRtrNode>>();
                    }
                    // Common nodes not already in one of the input net's static solutions form a
                    // new static solution, and all common nodes join its static node set.
                    var listForStaticSol = common.FindAll(node => 
                        !mxInput.StaticSolutions.Exists(list => list.Contains(node)));
                    var newStaticOption = new List<CyPkRtrNode>(listForStaticSol);
                    if (newStaticOption.Count > 0)
                    {
                        mxInput.StaticSolutions.Add(newStaticOption);
                    }

                    // Every common node except the last one collected is removed from each of
                    // these muxes' paths for this input.
                    for (int i = 0; i < common.Count; i++)
                    {
                        var commonNode = common[i];
                        mxInput.AllStaticNodes.Add(commonNode);
                        foreach (var mux in muxes)
                        {
                            if (i != common.Count - 1)
                            {
                                foreach (var j in mux.GetInputIds(mxInput))
                                {
                                    mux.MuxedSolutions[j].Remove(commonNode);
                                }
                            }
                        }
                    }
                }
                UpdateOccupancyCosts(mxInput, true);
                foreach (var mux in muxes)
                {
                    UpdateOccupancyCosts(mux, true);
                }
            }
        }

        /// <summary>
        /// Extra counter types that ApplyToCounter also updates for a node; this class yields none.
        /// </summary>
        protected virtual IEnumerable<CyUseCounterType> GetSecondaryCounters(CyUseCounterType counterType, CyPkRtrNode node, CyPkRtrNet primary)
        {
            // Nothing
            yield break;
        }

        /// <summary>
        /// Runs action once on each distinct counter type the node actually has among counterType
        /// and its secondary types; types the node lacks are skipped.
        /// </summary>
        protected void ApplyToCounter(CyUseCounterType counterType, CyPkRtrNode node, CyPkRtrNet primary, Action<CyUseCounter> action)
        {
            var typesToCheck = new HashSet<CyUseCounterType>();
            typesToCheck.Add(counterType);
            typesToCheck.UnionWith(GetSecondaryCounters(counterType, node, primary));
            
            CyUseCounter counter;
            foreach (var type in typesToCheck)
            {
                if (node.Counters.TryGetValue(type, out counter))
                {
                    action(counter);
                }
            }
        }

        /// <summary>
        /// Adds or removes static firmware-counter uses for the static nodes of parentNet and its
        /// subnets. A node that is neither GPIO nor GPIO wire is counted once and charged to
        /// parentNet even when several of these nets hold it; a GPIO or GPIO wire node is counted
        /// only when it comes from net itself and is charged to net.
        /// </summary>
        private void UpdateStaticOccupancy(CyPkRtrNet net, CyPkRtrNet parentNet, Boolean add)
        {
            HashSet<CyPkRtrNode> seen = new HashSet<CyPkRtrNode>();
            List<Tuple<CyPkRtrNode, CyPkRtrNet, CyPkRtrNet>> allNodesToSubtract = new List<Tuple<CyPkRtrNode, CyPkRtrNet, CyPkRtrNet>>();
            List<CyPkRtrNet> netsToCheck = new List<CyPkRtrNet>() { parentNet };
            netsToCheck.AddRange(parentNet.Subnets);
            foreach(var currNet in netsToCheck)
            {
                foreach (CyPkRtrNode node in currNet.AllStaticNodes ?? new HashSet<CyPkRtrNode>())
                {
                    var gpio = node.IsGPIO || node.IsGPIOWire;
                    if (!seen.Contains(node) && !gpio || gpio && currNet == net)
                    {
                        seen.Add(node);
                        var netToUse = gpio ? currNet : parentNet;
                        allNodesToSubtract.Add(Tuple.Create(node, netToUse, currNet));
                    }
                }
            }
            foreach (var nodePair in allNodesToSubtract)
            {
                var node = nodePair.Item1;
                var usageNet = nodePair.Item2;
                var parent = nodePair.Item3;
                if (add)
                {
                    ApplyToCounter(CyUseCounterType.FW, node, parent, counter => counter.Add(usageNet, usageNet, node, CyUseCounterExclusivity.STATIC));
                }
                else
                {
                    ApplyToCounter(CyUseCounterType.FW, node, parent, counter => counter.Remove(usageNet, usageNet, node, CyUseCounterExclusivity.STATIC));
                }
            }
        }

        /// <summary>
        /// Adds or removes the usage of a mux net's per-input paths. For each input it decides
        /// which nodes are exclusive to that input, under which counter type, and which nodes count
        /// at all; UpdateMuxNodeUsage and HandleExclusiveNodeOveruse then apply the changes.
        /// </summary>
        protected virtual void UpdateMuxedInputOccupancy(CyPkRtrMuxNet muxNet, Boolean add)
        {
            var nodesToUpdate = new Dictionary<CyPkRtrNet, ISet<CyPkRtrNode>>();
            var exclusiveNodes = new Dictionary<CyPkRtrNet, Dictionary<CyPkRtrNode, CyUseCounterType>>();
            for (int i = 0; i < muxNet.MuxedSolutions.Count; i++)
            {
                CyPkRtrNet inputNet = muxNet.GetMuxInput(i);
                List<CyPkRtrNode> muxedSolution = muxNet.MuxedSolutions[i];
                if (muxedSolution == null)
                {
                    continue;
                }
                if (!exclusiveNodes.ContainsKey(inputNet))
                {
                    exclusiveNodes[inputNet] = new Dictionary<CyPkRtrNode, CyUseCounterType>();
                }
                if (!nodesToUpdate.ContainsKey(inputNet))
                {
                    nodesToUpdate[inputNet] = new HashSet<CyPkRtrNode>();
                }
                // Reallocated when missing or when the number of inputs changed, which clears
                // every remembered flag.
                if (muxNet.LastWireAbsorbed == null || muxNet.LastWireAbsorbed.Length != muxNet.MuxedSolutions.Count)
                {
                    muxNet.LastWireAbsorbed = new bool[muxNet.MuxedSolutions.Count];
                }
                CyPkRtrNode firstButSkipped = null;
                // As a convention, our Mux Routing maintains that a wire can be shared between a mux input and output, or between an integral input and locked/snooped output.
                // If we don't "skip" this first wire in the count, we'll self-intersect and fail.
                bool addOrLastAdded;
                // On add, the last wire scanned from the input end is skipped if it is one of the
                // input net's static nodes or the input net is locked with no static nodes;
                // whether a wire was skipped is stored in LastWireAbsorbed so removal skips the
                // same last wire.
                if (add)
                {
                    addOrLastAdded = inputNet.AllStaticNodes != null || inputNet.IsLocked;
                }
                else
                {
                    addOrLastAdded = muxNet.LastWireAbsorbed[i];
                }
                if (addOrLastAdded)
                {
                    for (int j = muxedSolution.Count - 1; j >= 0; j--)
                    {
                        CyPkRtrNode candidate = muxedSolution[j];
                        if (candidate.IsWire)
                        {
                            if (inputNet.AllStaticNodes != null && !inputNet.AllStaticNodes.Contains(candidate))
                            {
                                if (add)
                                {
                                    break; // A new wire from a mux usage, just absorb it normally.
                                }
                            }
                            firstButSkipped = candidate;
                            break;
                        }
                    }
                    if (add)
                    {
                        muxNet.LastWireAbsorbed[i] = firstButSkipped != null;
                    }
                }

                // A hardware mux input without a hardware switch adds nothing. Otherwise its
                // switch is exclusive under the mux's control type and every node after it on the
                // path, except the skipped wire, is exclusive under the firmware type.
                if (muxNet is CyPkRtrHwMuxNet hwMuxNet)
                {
                    var hwSwitch = hwMuxNet.GetHwControlledSwitch(i);
                    if (hwSwitch == null)
                    {
                        continue;
                    }
                    else
                    {
                        exclusiveNodes[inputNet][hwSwitch] = muxNet.MuxControlType;
                    }
                    var swInd = muxedSolution.IndexOf(hwSwitch);
                    for (int j = swInd + 1 /*frontend switchedge*/; j < muxedSolution.Count; j++)
                    {
                        if (!exclusiveNodes[inputNet].ContainsKey(muxedSolution[j]) && muxedSolution[j] != firstButSkipped)
                        {
                            exclusiveNodes[inputNet].Add(muxedSolution[j], CyUseCounterType.FW);
                        }
                    }
                }
                else
                {
                    // A firmware or tie path's exclusive node is its last non-virtual switch.
                    // Without one, a tie net adds nothing, and any other mux only gets a forced
                    // use on the first wire of the path.
                    CyPkRtrSwitchNode lastSwitch = FindLastSwitch(muxedSolution);
                    if (lastSwitch == null)
                    {
                        if (muxNet.IsNetTie)
                        {
                            continue;
                        }
                        foreach (var node in muxedSolution)
                        {
                            if (node.IsWire)
                            {
                                if (add)
                                {
                                    ApplyToCounter(CyUseCounterType.FW, node, muxNet, counter => counter.IncrementForcedUse());
                                    break;
                                }
                                ApplyToCounter(CyUseCounterType.FW, node, muxNet, counter => counter.DecrementForcedUse());
                                break;
                            }
                        }
                        continue;
                    }
                    else
                    {
                        // Ticket #288103:
                        // A MUX with a single input only has a power supply common mode buffer that can only be configured to "no", that has no dynamic switches and therefore must not hold
                        // any exlusive uses of static nodes..treat it as if it's secondary for counting (i.e. add no exlusive static uses)
                        if (muxNet.MuxControlType == CyUseCounterType.FW && muxNet.MuxCell is CyPkAmuxCell amuxCell && amuxCell.ApiType == (int)CyAmuxCommonApiType.PSOC5)
                        {
                            // The continue skips the rest of this input, so none of its nodes are
                            // added to nodesToUpdate either.
                            continue;
                        }
                        exclusiveNodes[inputNet][lastSwitch] = CyUseCounterType.FW;
                    }
                }
                // Terminals and the skipped wire stay out of the shared usage.
                foreach (var node in muxedSolution)
                {
                    if (!node.IsATerminal && node != firstButSkipped)
                    {
                        nodesToUpdate[inputNet].Add(node);
                    }
                }
            }
            // Add counts usage before checking overuse; remove checks overuse first, while the
            // usage being removed is still counted, so both directions see the same state.
            if (add)
            {
                UpdateMuxNodeUsage(nodesToUpdate, exclusiveNodes, muxNet, add);
                HandleExclusiveNodeOveruse(exclusiveNodes, muxNet, add);
            }
            else
            {
                HandleExclusiveNodeOveruse(exclusiveNodes, muxNet, add);
                UpdateMuxNodeUsage(nodesToUpdate, exclusiveNodes, muxNet, add);
            }
        }

        /// <summary>
        /// Returns the last non-virtual switch on the path, or null; on paths stored from the mux
        /// end this is the switch nearest the input.
        /// </summary>
        private CyPkRtrSwitchNode FindLastSwitch(List<CyPkRtrNode> path)
        {
            for (int i = path.Count - 1; i >= 0; i--)
            {
                if (path[i].IsSwitch)
                {
                    var sw = path[i] as CyPkRtrSwitchNode;
                    if (!sw.IsVirtual)
                    {
                        return sw;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Applies each input's node set to the counters, charged to the mux's NetForUsage (or the
        /// mux) as primary and the input's NetForUsage (or the input) as secondary. Exclusive nodes
        /// are counted under their own counter type with FW exclusivity for a firmware mux with one
        /// input active and INPUT otherwise. Nodes that are not exclusive, and exclusive nodes of a
        /// non-FW type whose secondary counters leave out FW, are also counted on the FW counter
        /// with OMUX exclusivity, or NONE when only one input is active.
        /// </summary>
        private void UpdateMuxNodeUsage(Dictionary<CyPkRtrNet, ISet<CyPkRtrNode>> nodesToUpdate,
                                  Dictionary<CyPkRtrNet, Dictionary<CyPkRtrNode, CyUseCounterType>> exclusiveNodes,
                                                CyPkRtrMuxNet muxNet, Boolean add)
        {
            foreach (var entry in nodesToUpdate)
            {
                CyPkRtrNet primary = muxNet;
                primary = primary.NetForUsage ?? primary;
                var inputNet = entry.Key;
                var secondary = inputNet.NetForUsage ?? inputNet;
                var nodes = entry.Value;
                var muxExclusivity = muxNet.OnlyOneInputActive ? CyUseCounterExclusivity.NONE : CyUseCounterExclusivity.OMUX;
                foreach (var node in nodes)
                {
                    var exclusiveNodeType = muxNet.OnlyOneInputActive && (muxNet is CyPkRtrFwMuxNet)
                        ? CyUseCounterExclusivity.FW
                        : CyUseCounterExclusivity.INPUT;
                    var hadOneForInput = exclusiveNodes[inputNet].TryGetValue(node, out var exclusiveNodeCounterType);
                    if (hadOneForInput)
                    {
                        if (add)
                        {
                            ApplyToCounter(exclusiveNodeCounterType, node, primary,
                                counter => counter.Add(primary, secondary, node, exclusiveNodeType));
                        }
                        else
                        {
                            ApplyToCounter(exclusiveNodeCounterType, node, primary,
                                counter => counter.Remove(primary, secondary, node, exclusiveNodeType));
                        }
                    }
                    
                    var secondaries = GetSecondaryCounters(exclusiveNodeCounterType, node, muxNet);
                    var sameFW = hadOneForInput && exclusiveNodeCounterType != CyUseCounterType.FW
                                                && !new HashSet<CyUseCounterType>(secondaries).Contains(CyUseCounterType.FW);
                    if (!hadOneForInput || sameFW) // fetch the overloaded sw counter
                    {
                        if (add)
                        {
                            ApplyToCounter(CyUseCounterType.FW, node, primary,
                                counter => counter.Add(primary, secondary, node, muxExclusivity));
                        }
                        else
                        {
                            ApplyToCounter(CyUseCounterType.FW, node, primary,
                                counter => counter.Remove(primary, secondary, node, muxExclusivity));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For a firmware mux whose exclusive node is overused with more than one use by this mux,
        /// and whose input net has a single connection, the first GPIO or terminal from that node
        /// onward on each of the input's paths gets a forced use on add and loses it on remove.
        /// </summary>
        private void HandleExclusiveNodeOveruse(Dictionary<CyPkRtrNet, Dictionary<CyPkRtrNode, CyUseCounterType>> exclusiveNodes, CyPkRtrMuxNet mux, Boolean add)
        {
            foreach (var entry in exclusiveNodes)
            {
                CyPkRtrNet parent = entry.Key;
                IEnumerable<CyPkRtrNode> nodes = entry.Value.Keys;
                foreach (CyPkRtrNode node in nodes)
                {
                    // If nodes are overused and one of the uses is a FW MUX, take true ownership of the node
                    if (mux is CyPkRtrFwMuxNet && node.IsOverused && node.Counters[CyUseCounterType.FW].GetMuxUse(mux).Count > 1 && parent.Connections.Count == 1)
                    {
                        HashSet<CyPkRtrNode> common = new HashSet<CyPkRtrNode>();
                        foreach (int i in mux.GetInputIds(parent))
                        {
                            var muxedSolution = mux.MuxedSolutions[i];
                            for (int j = muxedSolution.IndexOf(node); j < muxedSolution.Count; j++)
                            {
                                var cand = muxedSolution[j];
                                if (cand.IsGPIO || cand.IsATerminal)
                                {
                                    common.Add(cand);
                                    break;
                                }
                            }
                        }
                        foreach (CyPkRtrNode candidate in common)
                        {
                            if (add)
                            {
                                ApplyToCounter(CyUseCounterType.FW, candidate, mux, counter => counter.IncrementForcedUse());
                            }
                            else
                            {
                                ApplyToCounter(CyUseCounterType.FW, candidate, mux, counter => counter.DecrementForcedUse());
                            }
                        }
                    }
                }
            }
        }

        public void PrintSolutions(TextWriter writer)
        {
            foreach (CyPkRtrNet p in m_nets)
            {
                p.PrintSolution(writer);
            }
            writer.Flush();
        }

        /// <summary>
        /// True for a subnet whose parent has more than one connection and which has a port that
        /// tx.MapPort maps to a different port; such nets are reported inside their parent's entry
        /// instead of on their own.
        /// </summary>
        private Boolean ShouldADVShowSubnetAsParent(CyPkRtrNet net)
        {
            return net.NetForUsage != net // for one of few Ultra Nets...
                && net.NetForUsage.Connections.Count > 1 // That has multiple signals
                && net.DbPorts.Exists(port => tx.MapPort(port) != port); // and the port is in a common mode signal
        }

        /// <summary>
        /// Builds the report list of routed nets. Each net not shown under a parent gets an entry
        /// with its own nodes and those of such subnets; a tie net also adds a combined entry named
        /// after the tie with the nodes of the tie and all its inputs and maps every involved net
        /// name to it, and other muxes get a mux entry with dynamic switches, arms and side. Plain
        /// nets with no nodes are completed afterwards with the last switch of the mux arm that
        /// carries their name.
        /// </summary>
        public CyVector<CyPkADVNet>
            GatherRouterResultsForADV(out CyDictionary<String, String> mapNetToUltraNet)
        {
            CyVector<CyPkADVNet> retValue = new CyVector<CyPkADVNet>();
            var pending = new List<CyPkADVNet>();
            var muxMap = new Dictionary<String, CyPkADVMuxNet>();
            mapNetToUltraNet = new CyDictionary<String, String>();

            foreach (var net in m_nets)
            {
                if (ShouldADVShowSubnetAsParent(net))
                {
                    continue;
                }
                net.GatherRouterResults(out var tmpNodeVec, out var tmpPathVec);
                foreach (var subNet in net.Subnets)
                {
                    if (!ShouldADVShowSubnetAsParent(subNet))
                    {
                        continue;
                    }
                    subNet.GatherRouterResults(out var tmpNodeVec2, out var tmpPathVec2);
                    tmpNodeVec.AddRange(tmpNodeVec2);
                    tmpPathVec.AddRange(tmpPathVec2);
                }
                if (!(net is CyPkRtrMuxNet mxNet))
                {
                    var adv = new CyPkADVNet(net.Name, tmpNodeVec);
                    if (tmpNodeVec.Count == 0) // If the net is locked to a mux..we'll fix it up later..
                    {
                        pending.Add(adv);
                    }
                    retValue.Add(adv);
                    continue;
                }
                if (mxNet.IsNetTie)
                {
                    var adv = new CyPkADVNet(net.Name, tmpNodeVec);

                    var netsSeen = new List<String>();
                    var accumNodes = new CyVector<CyPkADVNode>();
                    netsSeen.Add(mxNet.Name);

                    mxNet.GatherRouterResults(out tmpNodeVec, out tmpPathVec);
                    accumNodes.AddRange(tmpNodeVec);
                    for (var i = 0; i < mxNet.NumMuxInputs; i++)
                    {
                        var inputNet = mxNet.GetMuxInput(i);
                        netsSeen.Add(inputNet.Name);
                        inputNet.GatherRouterResults(out tmpNodeVec, out tmpPathVec);
                        accumNodes.AddRange(tmpNodeVec);
                    }
                    foreach (var netName in netsSeen)
                    {
                        mapNetToUltraNet.Add(netName, mxNet.MuxInstName);
                    }
                    var netTie = new CyPkADVNet(mxNet.MuxInstName, accumNodes);
                    retValue.Add(netTie);
                    retValue.Add(adv);
                }
                else
                {
                    var dynSwPaths = mxNet.GetDynamicSwitchesForADV();
                    var muxSide = GetMuxSide(mxNet);
                    var armList = mxNet.GetADVArmList();

                    var expectAmuxDischarges = !(mxNet.MuxInst.MuxSwitchType ==
                        CyPkAmuxCell.SwitchType.DOUBLE_DYNAMIC);

                    var adv = new CyPkADVMuxNet(mxNet.Name, mxNet.MuxInstName, tmpNodeVec, tmpPathVec, dynSwPaths,
                       armList, mxNet.OnlyOneInputActive, muxSide, mxNet.MuxInst.Name, mxNet is CyPkRtrHwMuxNet, expectAmuxDischarges);
                    for (var i = 0; i < mxNet.NumMuxInputs; ++i)
                    {
                        muxMap[mxNet.GetMuxInput(i).Name] = adv as CyPkADVMuxNet;
                    }
                    retValue.Add(adv);
                }
            }
            // The arm's path is scanned from its end, and only its last SWITCH node is added.
            foreach (var adv in pending)
            {
                if (muxMap.TryGetValue(adv.Name, out var mux))
                {
                    for (var i = 0; i < mux.ArmList.Count; i++)
                    {
                        if (mux.ArmList[i] == adv.Name)
                        {
                            var pathsPerArm = mux.MuxedRoute[i];
                            for (var j = pathsPerArm.Count - 1; j >= 0; --j)
                            {
                                var node = pathsPerArm[j];
                                if (node.Type != CyPkADVNodeType.SWITCH) continue;
                                adv.StaticRoute.Add(node);
                                break;
                            }
                            break;
                        }
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Derives final IO locations from routed paths: in every static and mux solution, each
        /// adjacent pair of one logical and one physical node assigns the user IO cell to that
        /// GPIO's location, or the SIO reference's IO cells to both GPIOs or to the one
        /// PickGPIOForRef picks. A later pair for the same cell overwrites an earlier one.
        /// </summary>
        internal Dictionary<CyPkIOCell, CyPkIOBoxLocation> GatherIOPlacements()
        {
            var retValue = new Dictionary<CyPkIOCell, CyPkIOBoxLocation>();
            var staticNetList = new List<List<CyPkRtrNode>>();
            foreach (var net in m_nets)
            {
                if (net.StaticSolutions != null)
                {
                    staticNetList.AddRange(net.StaticSolutions);
                }
                if (net is CyPkRtrMuxNet muxNet)
                {
                    staticNetList.AddRange(muxNet.MuxedSolutions);
                }
            }
            staticNetList.RemoveAll(list => list == null);
            foreach (var netPath in staticNetList)
            {
                for (var i = 0; i < netPath.Count - 1; i++)
                {
                    CyPkRtrNode logicalNode = null;
                    CyPkRtrNode physicalNode = null;
                    if (netPath[i].IsLogicalNode && !netPath[i+1].IsLogicalNode)
                    {
                        logicalNode = netPath[i];
                        physicalNode = netPath[i + 1];
                    }
                    else if (!netPath[i].IsLogicalNode && netPath[i+1].IsLogicalNode)
                    {
                        logicalNode = netPath[i+1];
                        physicalNode = netPath[i];
                    }

                    if (logicalNode != null)
                    {
                        if (logicalNode.IsUserIO)
                        {
                            var userIo = logicalNode as CyPkRtrUSERIONode;
                            var gpioNode = physicalNode as CyPkRtrGPIONode;

                            var userCell = userIo.IoCell;
                            var location = GetGPIOLoc(gpioNode);

                            retValue[userCell] = location;
                        }
                        else if (logicalNode.IsUserSIOVRef)
                        {
                            var userRef = logicalNode as CyPkRtrUSERSIORefNode;
                            var refNode = physicalNode as CyPkRtrSIORefNode;

                            var userRefCell = userRef.SioRef;

                            var ioCell0 = userRefCell.GetIO(0);
                            var ioCell1 = userRefCell.GetIO(1);

                            if (ioCell0 != null && ioCell1 != null)
                            {
                                retValue[ioCell0] = GetGPIOLoc(refNode.GPIO0);
                                retValue[ioCell1] = GetGPIOLoc(refNode.GPIO1);
                            }
                            else
                            {
                                retValue[ioCell0] = GetGPIOLoc(PickGPIOForRef(refNode, userRefCell));
                            }

                        }
                        // The physical node of a matched pair is skipped so it is not paired again
                        // with the node after it.
                        i++; // Skip next node.
                    }
                }
            }
            return retValue;
        }

        private CyPkIOBoxLocation GetGPIOLoc(CyPkRtrGPIONode gpio)
        {
            return CyPkAnalogUtils.GetIOLocation(gpio.Port, gpio.Pin, tx.MappedDesign.Chip);
        }

        protected virtual CyAMuxSide GetMuxSide(CyPkRtrMuxNet muxNet)
        {
            return CyAMuxSide.NA;
        }

        /// <summary>
        /// Maps the IO box of the GPIO on each used GPIO wire to the wire's associated net; wires
        /// on which no GPIO is found are skipped.
        /// </summary>
        public Dictionary<CyPkIOBox, CyPkRtrNet> GetConsumedGPIOs()
        {
            var retValue = new Dictionary<CyPkIOBox, CyPkRtrNet>();
            foreach(var node in ty.Nodes)
            {
                if (!(node.IsGPIOWire && node.IsUsed))
                {
                    continue;
                }
                var wire = node;
                var gpioNode = CyPkRtrNode.FindGPIOOnWire(wire);
                if (gpioNode != null)
                {
                    CyPkIOBox box = tx.MappedDesign.Chip.GetBoxForIO(gpioNode.Port, gpioNode.Pin);
                    retValue.Add(box, wire.AssocNet);
                }
            }
            return retValue;
        }

        // Works ok-ish, but only for hardware controls on routed nets
        public void HookupHwControl()
        {
            Dictionary<CyCompDef, List<CyPkCell>> cDefsToCellsMap;
            // IO cells are grouped by port and pin so control pins already in the design are
            // reused rather than created again.
            var ordIoLoc = ty.GatherIOCellsByPort(out cDefsToCellsMap);
            foreach (var net in m_nets)
            {
                var hwMux = net as CyPkRtrHwMuxNet;
                if (hwMux != null)
                {
                    HandleMuxHwControls(hwMux, ordIoLoc, cDefsToCellsMap);
                }
            }
        }

        // WYSIWYG
        protected virtual void HandleMuxHwControls(CyPkRtrHwMuxNet mux, Dictionary<KeyValuePair<int, int>,
                                                 CyPkIOCell> iocellsByPort, Dictionary<CyCompDef, List<CyPkCell>> otherCells)
        {
            // Only DSI-controlled muxes are wired here; for each input with a chosen switch, its
            // control signal is attached to a pin and then removed from the mux cell.
            if (mux.MuxControlType != CyUseCounterType.DSI)
            {
                return;
            }
            var rMux = mux.MuxInst as CyPkAmuxCell;
            for (var i = 0; i < rMux.MuxinWidth; i++)
            {
                var hwSwitch = mux.GetHwControlledSwitch(i);
                if (hwSwitch != null)
                {
                    var muxCtrl = rMux.GetHWCtrl(i);
                    HookupHwMuxSignal(hwSwitch, muxCtrl, iocellsByPort, otherCells);
                    rMux.SetHWCtrl(null, i);
                }
            }
        }

        /// <summary>
        /// tx.PortPinForDSI gives the port and pin for the switch and whether the OE input is used;
        /// a negative port sends the control to ConfigureNonIOForHwMux, which is empty in this
        /// class.
        /// </summary>
        protected virtual void HookupHwMuxSignal(CyPkRtrSwitchNode hwSwitch, CySignal ctrlSig, 
                                                    Dictionary<KeyValuePair<int, int>, CyPkIOCell> iocellsByPort,
                                                    Dictionary<CyCompDef, List<CyPkCell>> otherCells)
        {
            int portNum, pinNum;
            var useOE = tx.PortPinForDSI(hwSwitch, out portNum, out pinNum);
            if (portNum >= 0)
            {
                ConfigureIOForHwMux(portNum, pinNum, useOE, ctrlSig, hwSwitch, iocellsByPort);
            }
            else
            {
                ConfigureNonIOForHwMux(portNum, pinNum, useOE, ctrlSig, hwSwitch, otherCells);
            }
        }

        /// <summary>
        /// Finds the IO cell at the port and pin, or creates one fixed there by analog placement
        /// and named from the switch name with dots turned into underscores plus ctrl, so switch
        /// a.b gives a_bctrl before FindName. A message is given when the needed input, OE or the
        /// plain input, is already driven; the control signal is then assigned to it and the cell's
        /// routed analog control flags updated.
        /// </summary>
        protected virtual void ConfigureIOForHwMux(int portNum, int pinNum, bool useOe, CySignal muxCtrl, CyPkRtrSwitchNode hwSwitch, IDictionary<KeyValuePair<int,int>, CyPkIOCell> iocellsByPort)
        {
            var key = new KeyValuePair<int, int>(portNum, pinNum);
            CyPkIOCell ioCell;
            if (!iocellsByPort.TryGetValue(key, out ioCell))
            {
                var unique = tx.MappedDesign.NameMgr.FindName(hwSwitch.Name.Replace('.', '_') + "ctrl");
                ioCell = tx.CreateIOCell(unique);
                var loc = String.Format("PORT({0},{1})", portNum, pinNum);
                ioCell.Location = CyPkIOBoxLocation.CreateFromString(loc, tx.MappedDesign.Chip);
                ioCell.FixedByAnalogPR = true;
                iocellsByPort.Add(key, ioCell);
            }
            Boolean invsel;
            if ((!useOe && ioCell.Input != null) || (useOe && ioCell.GetOE(out invsel) != null))
            {
                MapperMsgMgr.InvalidGPIOConfig(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, ioCell.Name);
            }
            if (useOe)
            {
                ioCell.SetOE(muxCtrl);
                ioCell.HasRoutedAnalogControl |= CyPkIOCell.AnalogControl.OE;
            }
            else
            {
                ioCell.Input = muxCtrl;
                ioCell.HasRoutedAnalogControl |= CyPkIOCell.AnalogControl.OUTPUT;
            }
        }

        protected virtual void ConfigureNonIOForHwMux(int portNum, int pinNum, bool useOe, CySignal muxCtrl,
                                                        CyPkRtrSwitchNode hwSwitch, IDictionary<CyCompDef, List<CyPkCell>> otherCells)
        {
        }

        // Base routing ends
        // VM/CG API calls
        protected internal virtual void PopulateCgNetMgr()
        {
            // Splits m_nets for tx: mux nets other than tie nets go to Muxes, and all others, tie
            // nets included, to StaticNets.
            var nets = new List<ICyAnalogCgNet>();
            var muxes = new List<ICyAnalogCgMux>();
            foreach (var net in m_nets)
            {
                if (net.IsMux && !net.IsNetTie)
                {
                    muxes.Add(net as CyPkRtrMuxNet);
                }
                else
                {
                    nets.Add(net);
                }
            }
            tx.Muxes = muxes;
            tx.StaticNets = nets;
        }

        /// <summary>
        /// Walks Previous edges from node to its root and reports whether nxtNode lies on that
        /// chain.
        /// </summary>
        bool PreviouslyInPath(CyPkRtrNode node, CyPkRtrNode nxtNode)
        {
            while (node != null)
            {
                if (node == nxtNode)
                {
                    return true;
                }
                node = CyPkRtrEdge.GetOtherNode(GetPrevious(node), node);
            }
            return false;
        }

        /// <summary>
        /// Disables edge and records it in lockedList; an edge already in that list is left as it
        /// is.
        /// </summary>
        void LockEdge(CyPkRtrEdge edge, ISet<CyPkRtrEdge> lockedList)
        {
            if (!lockedList.Contains(edge))
            {
                edge.Enabled = false;
                lockedList.Add(edge);
            }
        }

        /* Re-enables the edges locked for the current net. On a failed route the pending per-iteration
         * locks are released and the user node edges are removed; returns false if the route should be
         * retried, true otherwise.
         */
        protected bool UnlockPerNetEdges(bool routeSuccessful)
        {
            foreach (var edge in m_lockedEdgesPerNet)
            {
                edge.Enabled = true;
            }
            m_lockedEdgesPerNet.Clear();
            if (!routeSuccessful)
            {
                foreach (var edge in m_pendingLockedEdgesPerIter)
                {
                    edge.Enabled = true;
                }
                m_pendingLockedEdgesPerIter.Clear();
                // A failure that locked no user node falls through to return true, so the caller
                // gives up on the net.
                if (m_lockedUserNodes != null)
                {
                    var retValue = false;
                    foreach (var edge in m_lockedUserNodes.Values)
                    {
                        m_removedEdges.Add(edge);
                        edge.Destroy();
                        // Gives up only if destroying an edge left one of its nodes empty;
                        // otherwise the caller retries without the destroyed edges.
                        retValue |= edge.Node1.IsEmpty || edge.Node2.IsEmpty;
                    }
                    m_lockedUserNodes = null;
                    return retValue;
                }
            }
            else
            {
                m_lockedEdgesPerIter.UnionWith(m_pendingLockedEdgesPerIter);
                m_pendingLockedEdgesPerIter.Clear();
                m_lockedUserNodes = null;
            }
            return true;
        }

        /// <summary>
        /// Re-enables every edge locked during the previous pass; DoRoute calls it at the start of
        /// each pass.
        /// </summary>
        private void UnlockPerIterEdges()
        {
            foreach (CyPkRtrEdge edge in m_lockedEdgesPerIter)
            {
                edge.Enabled = true;
            }
            m_lockedEdgesPerIter.Clear();
        }

        /// <summary>
        /// Seeds a search with node at its current cost, zero when resetCost, marks it visited and,
        /// unless full backtrace is on, makes it a root by clearing its Previous edge.
        /// </summary>
        protected void AddInitialNodeToWavefront(CyPkRtrNode node, bool resetCost)
        {
            if (resetCost)
            {
                SetCurPathCost(node, 0);
            }
            WaveFront.Insert(new CyPkRtrHeapNode(this, node));
            Visited.Add(node);

            if(!m_enableFullBackTrace)
            {
                SetPrevious(node, null);
            }
        }

        /// <summary>
        /// Sets the net's targets to TARGET or NONE; clearing also resets its locked nodes to NONE.
        /// </summary>
        protected void MarkNetAsTarget(CyPkRtrNet net, bool val)
        {
            CyPkRtrTargetStatus status = val ? CyPkRtrTargetStatus.TARGET : CyPkRtrTargetStatus.NONE;
            foreach (CyPkRtrNode node in GetTargetsFromNet(net))
            {
                SetTargetStatus(node, status);
            }
            if (!val)
            {
                foreach (CyPkRtrNode node in net.LockedNodes)
                {
                    SetTargetStatus(node, CyPkRtrTargetStatus.NONE);
                }
            }
        }

        /// <summary>
        /// A routed static net is targeted through the wires of its existing route, so a mux path
        /// can join that tree at any of its wires; otherwise its connections are the targets.
        /// </summary>
        protected IEnumerable<CyPkRtrNode> GetTargetsFromNet(CyPkRtrNet net)
        {
            if (net.Connections.Count > 1 || net.IsLocked)
            {
                if (net.AllStaticNodes != null && net.AllStaticNodes.Count > 0)
                {
                    return net.AllStaticNodes.Where(node => node.IsWire);
                }
            }
            return net.Connections;
        }

        /// <summary>
        /// Returns the chain from the search root to start, root first.
        /// </summary>
        private List<CyPkRtrNode> GetBacktrace(CyPkRtrNode start)
        {
            var retValue = new List<CyPkRtrNode>();
            while (start != null)
            {
                retValue.Add(start);
                var prevEdge = GetPrevious(start);
                start = CyPkRtrEdge.GetOtherNode(prevEdge, start);
            }
            retValue.Reverse();
            return retValue;
        }

        /// <summary>
        /// True if any node from node back to its root is a switch.
        /// </summary>
        private bool BacktraceContainsSwitch(CyPkRtrNode node)
        {
            while (node != null)
            {
                if (node.IsSwitch)
                {
                    return true;
                }
                var prevEdge = GetPrevious(node);
                node = CyPkRtrEdge.GetOtherNode(prevEdge, node);
            }
            return false;
        }

        /// <summary>
        /// Calls Reverse on every out and in edge of node.
        /// </summary>
        public static void ReverseEdgesOnSwitch(CyPkRtrNode node)
        {
            // Make copy, since reversing edge changes underlying lists
            var edgeCopy = new List<CyPkRtrEdge>();
            foreach (List<CyPkRtrEdge> edgeList in new List<CyPkRtrEdge>[] { node.OutEdges, node.InEdges })
            {
                foreach (CyPkRtrEdge edge in edgeList)
                {
                    edgeCopy.Add(edge);
                }
            }
            foreach (CyPkRtrEdge edge in edgeCopy)
            {
                edge.Reverse();
            }
        }

        /// <summary>
        /// Replaces each edge of node with a new bidirectional edge between the same two nodes.
        /// </summary>
        public static void MakeAllEdgesBidirectional(CyPkRtrNode node)
        {
            // Make copy, since making edge bidir changes underlying lists
            var edgeCopy = new List<CyPkRtrEdge>();
            foreach (List<CyPkRtrEdge> edgeList in new List<CyPkRtrEdge>[] { node.OutEdges, node.InEdges })
            {
                foreach (CyPkRtrEdge edge in edgeList)
                {
                    edgeCopy.Add(edge);
                }
            }
            foreach (CyPkRtrEdge edge in edgeCopy)
            {
                var node1 = edge.Node1;
                var node2 = edge.Node2;
                edge.Destroy();
                CyPkRtrEdge.Create(node1, node2, true);
            }
        }

        /// <summary>
        /// Heap entry whose key is the node's current path cost in the active search state plus
        /// adjust, read once when the entry is built.
        /// </summary>
        private class CyPkRtrHeapNode : CyFibHeapNode<CyPkRtrNode>
        {
            public CyPkRtrHeapNode(CyPkAnalogRouter client, CyPkRtrNode node)
                : this(client, node, 0.0)
            {
            }


            public CyPkRtrHeapNode(CyPkAnalogRouter client, CyPkRtrNode node, double adjust)
            {
                Key = client.GetCurPathCost(node) + adjust;
                Data = node;
            }
        }

        /// <summary>
        /// Router net per analog signal with a target; ProcessPort may replace an entry with a mux
        /// or tie net.
        /// </summary>
        protected Dictionary<CySignal, CyPkRtrNet> NetsDict { get; private set; }
        /// <summary>
        /// Nets routed in each pass, in this order; mux and tie nets are appended after the signal
        /// scan.
        /// </summary>
        protected List<CyPkRtrNet> m_nets = new List<CyPkRtrNet>();
        /// <summary>
        /// Single-target nets: their ports are matched to graph nodes, but they are not routed.
        /// </summary>
        private readonly List<CyPkRtrNet> m_singleTermNets = new List<CyPkRtrNet>();
    }

    /// <summary>
    /// An analog mux cell's api_type (CyPkAmuxCell.ApiType) under the analog router's names. PSOC5 is
    /// the mux that firmware drives through no API of its own (api_type 2, as the mapper makes the
    /// CapSense shield mux): its switches stay as routed.
    /// </summary>
    enum CyAmuxCommonApiType
    {
        /// <summary>
        /// UpdateMuxedInputOccupancy compares this value with an amux cell's ApiType to leave such
        /// firmware muxes out of the per-input usage count.
        /// </summary>
        PSOC5 = CyPkAmuxCell.APITYPE_HARDWARE,
    }
}
