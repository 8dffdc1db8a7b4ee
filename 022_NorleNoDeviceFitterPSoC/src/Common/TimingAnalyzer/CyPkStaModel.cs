/*
 * Builds a static-timing graph from a mapped design, then joins its nodes with routing-delay
 * edges. Build creates the timing design and graph and lets a design transform expand components.
 * It then creates clock nodes through the abstract CreateClocks and passes each component to a
 * builder chosen by its component-definition name. The builders add port nodes, register nodes and
 * delay edges, taking delays from the parameter tables. AddSignalRoutes runs last, after every
 * builder, so that signals can be wired between nodes that already exist, with delays looked up
 * from a route model's jack map. The delay tables are never assigned in this class, so they must
 * be filled before Build runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitLib.DesignWideResources.Systems;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Subclasses supply CreateClocks and fill the delay tables, which the component builders read
    /// by direct indexing.
    /// </summary>
    internal abstract class CyPkStaModel : CyStaModel
    {
        /// <summary>
        /// Compared against a signal source's component-definition name in AddSignalRoutes, so that
        /// unmapped signals inside a clock/reset cell still get zero-delay edges.
        /// </summary>
        protected const string COMPDEF_CLOCKRESET = "clockresetcell";

        /// <summary>
        /// Each table maps a timing parameter to a delay. The builders use the indexer, so a
        /// parameter missing from a table throws KeyNotFoundException instead of giving a default.
        /// </summary>
        protected IDictionary<CyPkMcParam, CyStaDelay> m_mcParam;
        protected IDictionary<CyPkDrqParam, CyStaDelay> m_drqParam;
        protected IDictionary<CyPkStatParam, CyStaDelay> m_statParam;
        protected IDictionary<CyPkCtlParam, CyStaDelay> m_ctlParam;
        protected IDictionary<CyPkClkRstParam, CyStaDelay> m_clkRstParam;
        /// <summary>
        /// The carry-out and carry-in port definitions held here let ConnectUnroutedSignal
        /// recognise a macrocell carry link.
        /// </summary>
        protected CyPkCompDefMacroCell m_cdMacroCell;
        /// <summary>
        /// The chain-out and chain-in port definitions held here let ConnectUnroutedSignal
        /// recognise datapath chaining.
        /// </summary>
        protected CyPkCompDefDatapathCell m_cdDatapathCell;
        /// <summary>
        /// Backing field for Params. It is handed to the route model in CreateRouteModel, so it
        /// must be set before Build reaches AddSignalRoutes.
        /// </summary>
        protected CyStaTimingInfo m_params;

        /// <summary>
        /// Called by Build with the clock cell, and again by CreateComponent for any component
        /// whose definition name is "clockblockcell".
        /// </summary>
        protected abstract void CreateClocks(CyStaComp staComp);

        #region Propeties
        /// <summary>
        /// Chooses which route model CreateRouteModel builds; the value goes unchanged to
        /// CyPkStaRouteModelBase.CreateRouteModel.
        /// </summary>
        public CyPkStaRouteModelName RouteModel
        {
            get;
            set;
        }
        public CyStaTimingInfo Params
        {
            get { return m_params; }
        }
        /// <summary>
        /// Only subclasses can set this; nothing in this class reads or writes it.
        /// </summary>
        public CyGraphNode<CyStaNode, CyStaEdge> ClkBus
        {
            get;
            protected set;
        }
        protected CyPkDB DB
        {
            get;
            private set;
        }
        #endregion Properties


        /// <summary>
        /// Caches the macrocell and datapath definitions once, so that ConnectUnroutedSignal can
        /// compare port definitions by reference without going through the mapped design each time.
        /// </summary>
        protected CyPkStaModel(CyPkDB db, CyStaCondition condition, TextWriter rptFile)
            : base(db, condition, rptFile)
        {
            DB = db;
            m_cdMacroCell = db.MappedDesign.CompDefMacroCell;
            m_cdDatapathCell = db.MappedDesign.CompDefDPCell;
        }

        /// <summary>
        /// The order of steps matters. Clocks and component nodes must exist before the clock
        /// edges, the internal edges and the signal routes are added, because each of those steps
        /// looks up nodes that the earlier steps created.
        /// </summary>
        public override CyErr Build()
        {
            CyErr err;
            // Creates a fresh design and graph on every call, so calling Build again discards the
            // previous graph.
            CyStaDesign design = new CyPkStaDesign(DB.MappedDesign);
            Graph = new CyStaGraph(design);
            CyStaDesignTransform transformer = CreateDesignTransform(design);
            // If the transform fails, the error is returned before any clocks or nodes are
            // created.
            if ((err = transformer.TransformComponents()).IsNotOk)
            {
                return err;
            }

            // Looks up the clock cell by name and passes it to both CreateClocks and
            // CreateFFBClockEdges.
            CyStaComp clkCell = Graph.CompMgr.GetComp(DB.MappedDesign.ClkCell.Name);
            CreateClocks(clkCell);

            // The custom timing option is a comma-separated list. Only the exact token "dumpdpcfg"
            // is checked, and Array.IndexOf returns -1 when the token is absent.
            string timingOptions = DB.Options.GetCustomArgValue((CyOptions.CustomOption)CyP3FitOptions.FT_TIMING);
            if (timingOptions != null)
            {
                string[] options = timingOptions.Split(',');
                bool dumpdpcfg = (-1 != Array.IndexOf(options, "dumpdpcfg"));
                if (dumpdpcfg)
                {
                    // With dumpdpcfg set, writes the static configuration of every datapath cell
                    // to the report before any component nodes are built.
                    foreach (var c in Graph.StaDesign.CompMgr)
                    {
                        if (c.CompDefName == "datapathcell")
                        {
                            ReportFile.Write(CyPkStaDpStaticConfig.DumpDatapathConfig((CyPkDatapathCell)c.MappedComp));
                        }
                    }
                }
            }

            // Loops over a copied list, so the loop is not broken if building a component changes
            // the manager's collection.
            foreach (CyStaComp comp in new List<CyStaComp>(Graph.CompMgr))
            {
                CreateComponent(comp);
            }
            // Runs after every component has been built, because it links existing port nodes to
            // their signal targets.
            CreateFFBClockEdges(clkCell);
            if ((err = transformer.CreateInternalEdges(Graph)).IsNotOk)
            {
                return err;
            }
            // Signal routing comes last. Its error value becomes the result of Build;
            // AddSignalRoutes as written always returns CyErr.Ok.
            err = AddSignalRoutes();
            return err;
        }

        /// <summary>
        /// For each clock-cell port that has a mapped port, GetFFBClockName may name another port
        /// on the same cell. Edges of zero delay are then drawn from that port's node to the node
        /// of every target of its signal. Ports with no name, or a name that matches no port, are
        /// skipped.
        /// </summary>
        private void CreateFFBClockEdges(CyStaComp clkCell)
        {
            foreach (CyStaPort port in clkCell.Ports.Values)
            {
                if (port.MappedPort != null)
                {
                    string name = GetFFBClockName(port.MappedPort);
                    if (name != null)
                    {
                        CyStaPort destPort = clkCell.GetPort(name);
                        if (destPort != null)
                        {
                            foreach (var targetPort in destPort.Signal.Targets.Keys)
                            {
                                Graph.CreateEdge(destPort.Node, targetPort.Node, 0, targetPort);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The transform receives this model and the database, so its TransformComponents and
        /// CreateInternalEdges calls in Build can reach back into the model.
        /// </summary>
        public override CyStaDesignTransform CreateDesignTransform(CyStaDesign design)
        {
            return new CyPkStaDesignTransform(this, design, DB);
        }

        /// <summary>
        /// Virtual, so a subclass can supply a different route model; the default chooses one from
        /// RouteModel and uses Params.
        /// </summary>
        protected virtual CyPkStaRouteModelBase CreateRouteModel()
        {
            return CyPkStaRouteModelBase.CreateRouteModel(RouteModel, Params, DB.MappedDesign, ReportFile);
        }

        /// <summary>
        /// Goes through every timing signal and adds a source-to-target edge for each target that
        /// does not already have one. Delays come from the route model's jack delays, and the
        /// method falls back to 1 or 0 and logs warnings when no delay can be found.
        /// </summary>
        protected override CyErr AddSignalRoutes()
        {
            CyPkStaRouteModelBase routeModel = CreateRouteModel();
            // The route model is given the same verbosity and cycle-warning setting as this model.
            routeModel.VerboseLevel = VerboseLevel;
            routeModel.EnableRouteCycleWarning = EnableRouteCycleWarning;

            // Used as the default set of source jacks when the signal is missing from the jack
            // map. Its zero count later sends each target into the branch that does not use jacks.
            var EMPTY_JACK_LIST = new List<CyJack>().AsReadOnly();

            foreach (CyStaSignal staSignal in Graph.StaDesign.SigMgr)
            {
                CySignal signal = staSignal.MappedSignal;
                // Signals with no mapped signal are never routed through the route model. Only
                // those whose source lies in a clock/reset cell get edges, and only for targets
                // with no existing edge where both nodes exist.
                if (signal == null)
                {
                    // Could be a global signal.
                    if (staSignal.Source != null && staSignal.Source.Comp.CompDefName == COMPDEF_CLOCKRESET)
                    {
                        // Handle internal signals for clockreset.
                        foreach (var pair in staSignal.Targets) // pair.Key is a target and pair.Value is the edge in the list.
                        {
                            CyStaPort targetPort = pair.Key;
                            IList<CyGraphEdge<CyStaNode, CyStaEdge>> edgeList = pair.Value;
                            // if there are no edges, then this must be an internal non-mapped connection.
                            if (edgeList.Count == 0 && staSignal.Source.Node != null && targetPort.Node != null)
                            {
                                Graph.CreateEdge(staSignal.Source.Node, targetPort.Node, 0, targetPort);
                            }
                        }
                    }
                    continue;
                }
                // At verbose level 3 or higher, each mapped signal is written out with its source,
                // its targets and their jacks before it is routed.
                if (VerboseLevel >= 3)
                {
                    DumpSignal(routeModel, signal);
                }
                // Skips any signal that is not digital, global or an analog clock. It also skips
                // constants, external pins and signals with no targets. For example, a digital
                // signal that is also constant is still skipped.
                if (!(signal.IsDigital || signal.IsGlobalSignal || signal.IsAnalogClock) ||
                    (signal.IsConstant || signal.IsExternalPin || signal.Targets.Count == 0))
                {
                    // Only route Digital signals.
                    // Ignore global signals that aren't digital or analog (those created in CyPkStaDesign.CreateGlobals). The logical route model doesn't handle them.
                    // Ignore analog clock network signals too.
                    if (VerboseLevel >= 3)
                    {
                        ReportFile.WriteLine("Ignoring signal \"{0}\"", signal.Name);
                    }
                    continue;
                }
                // A signal with no source is skipped; a no-source message is sent unless the
                // mapped signal is constant.
                if (staSignal.Source == null || signal.Source == null)
                {
                    if (!(staSignal.MappedSignal != null && staSignal.MappedSignal.IsConstant))
                    {
                        MsgMgr.SignalNoSource(ExeName, signal.Name);
                    }
                    continue;
                }
                // Uses the source port's own node first and falls back to a graph lookup by the
                // mapped source port.
                CyGraphNode<CyStaNode, CyStaEdge> sourceNode = staSignal.Source.Node ?? Graph.GetNodeByPort(signal.Source);
                if (sourceNode == null)
                {
                    if (!IsIgnoredPort(signal.Source))
                    {
                        MsgMgr.InternalWarning(ExeName, string.Format("Warning: no source node for \"{0}\" (\"{1}\")", signal.Name, signal.Source.QualifiedName));
                    }
                    continue;
                }
                // Indexes the existing outgoing edges of the source node by their sink port. A
                // target found in this map is treated as already routed and gets no new edge.
                var outgoingPortMap = new Dictionary<CyStaPort, CyGraphEdge<CyStaNode, CyStaEdge>>();
                foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in staSignal.Source.Node.OutEdges)
                {
                    if (edge.Sink.Data.Port != null)
                    {
                        outgoingPortMap[edge.Sink.Data.Port] = edge;
                    }
                }
                // The loop stops at the first unrouted target. As a result, ignoreAllTargetNodes
                // only reflects the targets checked up to that point. If the first target is both
                // ignored and unrouted, the flag stays true even when later targets are not
                // ignored.
                bool allTargetNodesRouted = true;
                bool ignoreAllTargetNodes = true;
                foreach (CyStaPort targetPort in staSignal.Targets.Keys)
                {
                    if (!IsIgnoredPort(targetPort))
                    {
                        ignoreAllTargetNodes = false;
                    }
                    if (!outgoingPortMap.ContainsKey(targetPort))
                    {
                        allTargetNodesRouted = false;
                        break;
                    }
                }
                // When every target already has an edge, nothing is added for this signal.
                if (!allTargetNodesRouted)
                {
                    // There are some target nodes that don't have pre-existing edges.
                    ICollection<CyJack> sourceJacks = EMPTY_JACK_LIST;
                    Dictionary<CyJack, IDictionary<CyJack, double>> sourceJackDelayMap = new Dictionary<CyJack, IDictionary<CyJack, double>>();
                    CyVector<CyJack> sourceSigJacks;
                    // The jack vector found here only tells whether the signal is known to the
                    // route model. The jacks actually used are the ones owned by the source port.
                    if (routeModel.JacksMap.TryGetValue(signal, out sourceSigJacks))
                    {
                        // We need the args for GetOwnedJacksForPort to find out if the jack is owned by the carrier
                        // or not.
                        sourceJacks = GetOwnedJacksForPort(staSignal.Source);
                        // Global signals may have no source jacks without a warning; for any other
                        // signal, a missing source jack is reported.
                        if (sourceJacks.Count == 0 && !signal.IsGlobalSignal)
                        {
                            MsgMgr.InternalWarning(ExeName, string.Format(cystares.CantFindSourceJackFor, signal.Source.QualifiedName));
                        }
                        foreach (CyJack sourceJack in sourceJacks)
                        {
                            // Each source jack's delay map is computed at most once. A jack that
                            // carries a different signal gets an empty map, so every later lookup
                            // for it finds no delay.
                            if (!sourceJackDelayMap.ContainsKey(sourceJack))
                            {
                                if ((signal != sourceJack.Signal))
                                {
                                    MsgMgr.InternalWarning(ExeName, string.Format(cystares.Expected0On1Got2, signal, sourceJack.Name, (sourceJack.Signal != null) ? sourceJack.Signal.Name : "<null>"));
                                    sourceJackDelayMap[sourceJack] = new Dictionary<CyJack, double>();
                                }
                                else
                                {
                                    IDictionary<CyJack, double> delayMapForJack = routeModel.ComputeJackDelays(sourceJack);
                                    sourceJackDelayMap[sourceJack] = delayMapForJack;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A signal missing from the jack map is first offered to
                        // ConnectUnroutedSignal. If that succeeds, the rest of this signal's
                        // handling is skipped.
                        if (ConnectUnroutedSignal(signal))
                        {
                            continue;
                        }
                        // We might not be able to find the signal in some cases such as a global for timing arrivals
                        // on clock networks.
                        if (!signal.IsGlobalSignal)
                        {
                            if (!ignoreAllTargetNodes)
                            {
                                MsgMgr.InternalWarning(ExeName, string.Format(cystares.CantFindSignalInJackMap, signal.Name));
                            }
                        }
                    }
                    // Create additional edges for targets that don't have vectors as well as target nodes that do.
                    List<string> unroutedTargetSignals = new List<string>();
                    // Every target without an existing edge gets an edge as long as its node can
                    // be found, whatever its delay turns out to be.
                    foreach (CyStaPort port in staSignal.Targets.Keys)
                    {
                        if (!outgoingPortMap.ContainsKey(port))
                        {
                            CyPort targetPort = port.MappedPort;
                            CyGraphNode<CyStaNode, CyStaEdge> targetNode = port.Node ?? Graph.GetNodeByPort(targetPort);
                            if (targetNode != null)
                            {
                                // The delay starts at 1. An ignored port keeps that value, and so
                                // does a non-global target whose delay cannot be found.
                                double delay = 1;

                                if (IsIgnoredPort(port))
                                {
                                    delay = 1;
                                }
                                else if (sourceJacks.Count != 0)
                                {
                                    IEnumerable<CyJack> targetJacks = GetOwnedJacksForPort(port);
                                    int delayCount = 0;
                                    // Keeps the largest delay over all matching
                                    // source-jack/target-jack pairs and counts the matches. For
                                    // example, pairs giving 2.5 then 3.1 leave delay at 3.1 with
                                    // delayCount 2; pairs giving 2.5 then 2.0 leave it at 2.5.
                                    foreach (CyJack sourceJack in sourceJacks)
                                    {
                                        foreach (CyJack targetJack in targetJacks)
                                        {
                                            double tmpDelay;
                                            if (sourceJackDelayMap[sourceJack].TryGetValue(targetJack, out tmpDelay))
                                            {
                                                if (delayCount == 0 || delay <= tmpDelay)
                                                {
                                                    delay = tmpDelay;
                                                }
                                                delayCount++;
                                            }
                                        }
                                    }
                                    // No matching pair: global signals and the clock bus get delay
                                    // 0. Any other target is queued for a no-path warning but
                                    // still gets an edge with delay 1.
                                    if (delayCount == 0)
                                    {
                                        if (signal.IsGlobalSignal || signal == DB.MappedDesign.ClkBus)
                                        {
                                            // Action - Ignore.
                                            delay = 0;
                                        }
                                        else
                                        {
                                            // Action - Warning.
                                            unroutedTargetSignals.Add(port.QualifiedName);
                                        }
                                    }
                                    // More than one matching pair is reported as a duplicate path,
                                    // and every matching pair with its delay is then written to
                                    // the report.
                                    if (delayCount > 1)
                                    {
                                        MsgMgr.InternalWarning(ExeName, string.Format(cystares.WarningDuplicatePath, signal.Source.QualifiedName, port.QualifiedName));
                                        foreach (CyJack sourceJack in sourceJacks)
                                        {
                                            foreach (CyJack targetJack in targetJacks)
                                            {
                                                double tmpDelay;
                                                if (sourceJackDelayMap[sourceJack].TryGetValue(targetJack, out tmpDelay))
                                                {
                                                    ReportFile.WriteLine("   {0} => {1}   delay={2}", sourceJack.Name, targetJack.Name, tmpDelay);
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (signal.IsGlobalSignal || signal == DB.MappedDesign.ClkBus)
                                {
                                    // Action - Ignore.
                                    delay = 0;
                                }
                                else
                                {
                                    // Action - Warning.
                                    MsgMgr.InternalWarning(ExeName, string.Format(cystares.WarningCantFindDelayNoJackForSource, signal.Source.QualifiedName, port.QualifiedName));
                                }
                                // The edge records the target port so that it can be matched to
                                // that port later, as outgoingPortMap does here.
                                Graph.CreateEdge(sourceNode, targetNode, delay, port);
                            }
                            else if (!IsIgnoredPort(port))
                            {
                                MsgMgr.InternalWarning(ExeName, string.Format(cystares.WarningNoNodeForTarget, port.QualifiedName, signal.Name));
                            }
                        } // if(!outgoingPortMap....)
                    }

                    // Targets queued as having no path are reported only if ConnectUnroutedSignal
                    // cannot connect the signal after the edges above have been created.
                    if (unroutedTargetSignals.Count != 0 &&
                        !ConnectUnroutedSignal(signal))
                    {
                        foreach (string targetSignal in unroutedTargetSignals)
                        {
                            MsgMgr.InternalWarning(ExeName, string.Format(cystares.WarningSignalNoPathFound, signal.Name, signal.Source.QualifiedName, targetSignal));
                        }
                    }
                } // if(!allTargetNodesRouted ...)
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Writes one report block per signal: the source, then each target, each with the name of
        /// its graph node or "null". The owned jacks are added only when the signal is in the route
        /// model's jack map.
        /// </summary>
        protected void DumpSignal(CyPkStaRouteModelBase routeModel, CySignal signal)
        {
            CyVector<CyJack> vector;
            bool ret = routeModel.JacksMap.TryGetValue(signal, out vector);

            ReportFile.WriteLine("Signal: \"{0}\"", signal.Name);
            CyGraphNode<CyStaNode, CyStaEdge> sourceNode = Graph.GetNodeByPort(signal.Source);
            ReportFile.Write("   Source: \"{0}\" (node: \"{1}\") ", (signal.Source != null) ? signal.Source.QualifiedName : "null",
                (sourceNode != null) ? sourceNode.Data.FullName : "null");
            if (ret)
            {
                PrintJacks(signal.Source, ReportFile);
            }
            ReportFile.WriteLine();
            foreach (CyPort port in signal.Targets)
            {
                CyGraphNode<CyStaNode, CyStaEdge> sinkNode = Graph.GetNodeByPort(port);
                ReportFile.Write("   Target: \"{0}\" (node: \"{1}\") ", port.QualifiedName, (sinkNode != null) ? sinkNode.Data.FullName : "null");
                if (ret)
                {
                    PrintJacks(port, ReportFile);
                }
                ReportFile.WriteLine();
            }
            ReportFile.WriteLine();
        }

        /// <summary>
        /// Writes the owned jack names between braces. The braces are written even when the port is
        /// null or its carrier is not a CyBox, so an empty pair shows that no jacks were found.
        /// </summary>
        private static void PrintJacks(CyPort port, TextWriter writer)
        {
            writer.Write("{");
            if (port != null)
            {
                CyBox box = CyStaGraph.FindCarrier(port.Comp) as CyBox;
                if (box != null)
                {
                    foreach (CyJack jack in box.GetOwnedJacksForPort(port))
                    {
                        writer.Write(" {0} ", jack.Name);
                    }
                }
            }
            writer.Write("}");
        }

        #region Creating Components

        /// <summary>
        /// CreateComponent - Create appropriate edges and graph nodes to model the specified CyStaComp.
        /// </summary>
        /// <param name="comp"></param>
        protected override void CreateComponent(CyStaComp comp)
        {
            // Known definition names are handled first. Any remaining FFB cell gets generic nodes,
            // and other cells with no ports are skipped silently. Cells that have ports but an
            // unknown definition get a warning and plain port nodes.
            switch (comp.CompDefName)
            {
                case "macrocell":
                    CreateMacroCell(comp);
                    return;
                case "logicalport":
                    CreateLogicalPort(comp);
                    return;
                case "statuscell":
                    CreateStatus(comp);
                    return;
                case "statusicell":
                    CreateStatusI(comp);
                    return;
                case "controlcell":
                    CreateControl(comp);
                    return;
                case "synccell":
                    CreateSync(comp);
                    return;
                case "count7cell":
                    CreateCount7(comp);
                    return;
                case "clockblockcell":
                    CreateClocks(comp);
                    return;
            }


            if (comp.MappedComp is CyPkFFBCell)
            {
                CreateGenericFFB(comp);
                return;
            }

            // Warn that this component is unknown in the timing code.
            if (comp.Ports.Count == 0)
            {
                // Ignore cells that don't have any mapped ports.
                return;
            }
            MsgMgr.InternalWarning(ExeName, string.Format(cystares.WarningUnknownComponent, comp.Name, comp.CompDefName));
            CreatePortsOnly(comp);
        }

        /// <summary>
        /// Creates nodes only for ports that have a signal and are not ignored, and reuses a port's
        /// existing node. InOut ports are marked as inputs; all other directions are marked as
        /// outputs.
        /// </summary>
        protected void CreateGenericFFB(CyStaComp staComp)
        {
            foreach (CyStaPort port in staComp.Ports.Values)
            {
                if (port.Signal != null && !IsIgnoredPort(port))
                {
                    CyGraphNode<CyStaNode, CyStaEdge> node = port.Node ?? Graph.CreateNode(staComp, port, "." + port.Name);
                    if (port.Direction == CyDirection.Input || port.Direction == CyDirection.InOut)
                    {
                        node.Data.Kind = CyStaNodeKind.Input;
                    }
                    else
                    {
                        node.Data.Kind = CyStaNodeKind.Output;
                    }
                }
            }
        }

        /// <summary>
        /// The clock ports go into the map with null entries by way of CreateScClock.
        /// Graph.CreateSync then builds the input and output nodes, using the sync_clk_out delay
        /// and the clock node, and these are filed under the In and Out port names before
        /// CreatePortNodes handles the rest.
        /// </summary>
        protected void CreateSync(CyStaComp staComp)
        {
            CyPkSyncCell syncCell = (CyPkSyncCell)staComp.MappedComp;
            CyPkCompDefSyncCell syncCellDef = syncCell.MyCompDef;
            CyGraphNode<CyStaNode, CyStaEdge> sycNode;
            CyGraphNode<CyStaNode, CyStaEdge> syNode;
            Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> portNodeMap =
                new Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>>();
            CyGraphNode<CyStaNode, CyStaEdge> clockNode = CreateScClock(m_clkRstParam, Graph, staComp, portNodeMap);
            Graph.CreateSync(staComp, "sync", m_statParam[CyPkStatParam.sync_clk_out], clockNode, out sycNode, out syNode);
            portNodeMap[syncCellDef.In.Name] = sycNode;
            portNodeMap[syncCellDef.Out.Name] = syNode;
            CreatePortNodes(Graph, portNodeMap, staComp);
        }

        /// <summary>
        /// A status cell has 8 bits. Each connected bit becomes a node. Bits whose ModeSelect flag
        /// is set feed a register clocked by the cell clock, with the setup delay. The other bits
        /// are marked as outputs.
        /// </summary>
        protected void CreateStatus(CyStaComp staComp)
        {
            CyPkStatusCell status = (CyPkStatusCell)staComp.MappedComp;
            CyPkCompDefStatusCell statusCDef = status.MyCompDef;
            CyGraphNode<CyStaNode, CyStaEdge> clockNode = CreateScClock(m_clkRstParam, Graph, staComp, null);
            CyStaPort port;

            // The reset node is created only when the cell has a reset port; no edges are attached
            // to it here.
            if (staComp.Ports.TryGetValue(statusCDef.Reset.Name, out port))
            {
                CyGraphNode<CyStaNode, CyStaEdge> portNode = Graph.CreateNode(staComp, port, "." + statusCDef.Reset.Name);
                portNode.Data.Kind = CyStaNodeKind.Reset;
            }

            for (int i = 0; i < 8; i++)
            {
                CyPort status_port = status.GetPort(statusCDef.Status, i);
                if (status_port != null && status_port.Signal != null)
                {
                    CyStaPort staPort = Graph.CompMgr.LookupPort(status_port);
                    CyGraphNode<CyStaNode, CyStaEdge> statusNode = Graph.CreateNode(staComp, staPort, "." + status_port.Name);
                    if (status.ModeSelect[i])
                    {
                        // A registered bit with no clock signal is reported, but its register is
                        // still built on the clock node that CreateScClock returned.
                        if (status.GetSignal(statusCDef.Clock) == null)
                        {
                            MsgMgr.UnconnectedClock(ExeName, status_port.QualifiedName, statusCDef.Clock.Name);
                        }
                        CyGraphNode<CyStaNode, CyStaEdge> regNode = Graph.CreateRegNode(staComp, null,
                                                                 ".regd" + i, clockNode,
                                                                 false, m_statParam[CyPkStatParam.setup].Late);
                        regNode.Data.Kind = CyStaNodeKind.Reg;
                        Graph.CreateEdge(statusNode, regNode, 0);
                    }
                    else
                    {
                        statusNode.Data.Kind = CyStaNodeKind.Output;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the 7-bit status cell variant that has an interrupt output. Bit handling follows
        /// CreateStatus, with interrupt routing added on top.
        /// </summary>
        protected void CreateStatusI(CyStaComp staComp)
        {
            CyPkStatusICell status = (CyPkStatusICell)staComp.MappedComp;
            CyPkCompDefStatusICell statusCDef = status.MyCompDef;
            CyGraphNode<CyStaNode, CyStaEdge> clockNode = CreateScClock(m_clkRstParam, Graph, staComp, null);
            CyGraphNode<CyStaNode, CyStaEdge> reset_node = null;
            CyStaPort port;

            if (staComp.Ports.TryGetValue(statusCDef.Reset.Name, out port))
            {
                reset_node = Graph.CreateNode(staComp, port, "." + port.Name);
                reset_node.Data.Kind = CyStaNodeKind.Reset;
            }

            CyGraphNode<CyStaNode, CyStaEdge> interrupt_node = null;
            CyGraphNode<CyStaNode, CyStaEdge> interrupt_reg = null;

            // The interrupt register is clocked by the cell clock. It is driven from the clock
            // with the clock_interrupt delay and, when there is a reset port, from reset with
            // reset_interrupt.
            if (staComp.Ports.TryGetValue(statusCDef.Interrupt.Name, out port))
            {
                if (port.Signal != null)
                {
                    interrupt_node = Graph.CreateNode(staComp, port, "." + port.Name);
                    interrupt_reg = Graph.CreateRegNode(staComp, null, ".q", clockNode, false);
                    interrupt_reg.Data.Kind = CyStaNodeKind.RegO;
                    Graph.CreateEdge(clockNode, interrupt_reg, m_statParam[CyPkStatParam.clock_interrupt]);
                    if (reset_node != null)
                    {
                        Graph.CreateEdge(reset_node, interrupt_reg, m_statParam[CyPkStatParam.reset_interrupt]);
                    }
                }
            }

            for (int i = 0; i < 7; i++)
            {
                CyPort statusPort = status.GetPort(statusCDef.Status, i);
                if (statusPort != null && statusPort.Signal != null)
                {
                    CyStaPort staPort = Graph.CompMgr.LookupPort(statusPort);
                    CyGraphNode<CyStaNode, CyStaEdge> statusNode = Graph.CreateNode(staComp, staPort, "." + statusPort.Name);

                    if (status.ModeSelect[i])
                    {
                        if (status.GetSignal(statusCDef.Clock) == null)
                        {
                            MsgMgr.UnconnectedClock(ExeName, statusPort.Name, statusCDef.Clock.Name);
                        }
                        CyGraphNode<CyStaNode, CyStaEdge> regNode = Graph.CreateRegNode(staComp, null,
                                                                 ".regd" + i, clockNode,
                                                                 false, m_statParam[CyPkStatParam.setup].Late);
                        regNode.Data.Kind = CyStaNodeKind.Reg;
                        Graph.CreateEdge(statusNode, regNode, 0);

                        // Create edge from regnode to interrupt.
                        if (interrupt_node != null && interrupt_reg.OutEdges.Count == 0)
                        {
                            Graph.CreateEdge(interrupt_reg, interrupt_node, 0);
                        }

                    }
                    else
                    {
                        // A non-registered bit that is unmasked in m_int_mask drives the interrupt
                        // node directly with the input_interrupt delay. A masked-out bit is marked
                        // as an output instead.
                        if (interrupt_node != null && status.m_int_mask[i])
                        {
                            Graph.CreateEdge(statusNode, interrupt_node, m_statParam[CyPkStatParam.input_interrupt]);
                        }
                        else
                        {
                            statusNode.Data.Kind = CyStaNodeKind.Output;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each connected control bit becomes an output register. It is clocked by the bus clock in
        /// mode 0 and by the cell clock in any other mode. A reset edge is added when the mode is
        /// not 0 or when external reset is set.
        /// </summary>
        protected void CreateControl(CyStaComp staComp)
        {
            CyPkControlCell control = (CyPkControlCell)staComp.MappedComp;
            CyPkCompDefControlCell controlCDef = control.MyCompDef;
            CyGraphNode<CyStaNode, CyStaEdge> clockNode = CreateScClock(m_clkRstParam, Graph, staComp, null);
            CyGraphNode<CyStaNode, CyStaEdge> reset_node = null;
            CyStaPort port;

            if (staComp.Ports.TryGetValue(controlCDef.Reset.Name, out port))
            {
                reset_node = Graph.CreateNode(staComp, port, "." + port.Name);
                reset_node.Data.Kind = CyStaNodeKind.Reset;
            }

            bool extRes = control.ExtRes;
            // The "busclk" port is looked up and used without a null check, and its node is fed
            // from DefaultClock with zero delay.
            CyStaPort busclkPort = staComp.GetPort("busclk");
            CyGraphNode<CyStaNode, CyStaEdge> busclkNode = Graph.CreateNode(staComp, busclkPort, "." + busclkPort.Name);
            busclkNode.Data.Kind = CyStaNodeKind.Clock;
            Graph.CreateEdge(DefaultClock, busclkNode, 0, busclkPort);

            for (int i = 0; i < 8; ++i)
            {
                CyPort controlPort = control.GetPort(controlCDef.Control, i);
                if (controlPort != null && controlPort.Signal != null)
                {
                    // The mode is made from two bits, with Mode1 as the high bit. For example,
                    // Mode1 true and Mode0 false gives 2, which is folded to 1. Mode 3 stays 3.
                    // Only mode 0 selects the bus clock.
                    int mode = (control.Mode1[i] ? 2 : 0) | (control.Mode0[i] ? 1 : 0);
                    if (mode == 2)
                    {
                        mode = 1;
                    }
                    CyStaPort staPort = Graph.CompMgr.LookupPort(controlPort);
                    CyGraphNode<CyStaNode, CyStaEdge> controlNode = Graph.CreateRegNode(staComp, staPort, "." + controlPort.Name, (mode == 0) ? busclkNode : clockNode, false,
                                                               0, 0);
                    controlNode.Data.Kind = CyStaNodeKind.RegO;
                    // The clock-to-output delay runs from whichever clock the register was given,
                    // read back through AssociatedClock.
                    Graph.CreateEdge(controlNode.Data.AssociatedClock, controlNode, m_ctlParam[CyPkCtlParam.clk_control_out]);

                    if (mode != 0 || extRes)
                    {
                        if (reset_node != null)
                        {
                            Graph.CreateEdge(reset_node, controlNode, m_ctlParam[CyPkCtlParam.reset_routed_control_out]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Create ports that we don't understand the nature of
        /// </summary>
        /// <param name="staComp"></param>
        protected void CreatePortsOnly(CyStaComp staComp)
        {
            foreach (CyStaPort port in staComp.Ports.Values)
            {
                if (port.Node == null)
                {
                    Graph.CreateNode(staComp, port, "." + port.Name);
                }
            }
        }

        /// <summary>
        /// Builds the 7-bit counter. The terminal-count output and the count outputs are registers
        /// with reset and clock delays. Load and enable each feed a setup register through a
        /// routing delay. Port names already handled are given null map entries before
        /// CreatePortNodes runs.
        /// </summary>
        protected void CreateCount7(CyStaComp staComp)
        {
            CyPkCount7Cell count = (CyPkCount7Cell)staComp.MappedComp;
            CyPkCompDefCount7Cell countCDef = count.MyCompDef;
            Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> portNodeMap =
                                        new Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>>();
            CyGraphNode<CyStaNode, CyStaEdge> clockNode = CreateScClock(m_clkRstParam, Graph, staComp, portNodeMap);
            CyGraphNode<CyStaNode, CyStaEdge> reset_node = CreateInternalPortNode(Graph, staComp, countCDef.Reset.Name, portNodeMap);
            reset_node.Data.Kind = CyStaNodeKind.Reset;
            CyGraphNode<CyStaNode, CyStaEdge> load_in = CreateInternalPortNode(Graph, staComp, countCDef.Load.Name, portNodeMap);
            CyGraphNode<CyStaNode, CyStaEdge> enable_in = CreateInternalPortNode(Graph, staComp, countCDef.Enable.Name, portNodeMap);
            CyStaPort port;

            if (staComp.Ports.TryGetValue(countCDef.TC.Name, out port))
            {
                CyGraphNode<CyStaNode, CyStaEdge> tc_node = Graph.CreateRegNode(staComp, port, "." + port.Name, clockNode, false, 0, 0);
                tc_node.Data.Kind = CyStaNodeKind.RegO;
                Graph.CreateEdge(reset_node, tc_node, m_ctlParam[CyPkCtlParam.reset_routed_tc]);
                // In alternate mode the clock-to-terminal-count delay comes from clock_tc_alt;
                // otherwise it comes from clock_tc.
                Graph.CreateEdge(clockNode, tc_node, count.AlternateMode ? m_ctlParam[CyPkCtlParam.clock_tc_alt] : m_ctlParam[CyPkCtlParam.clock_tc]);
            }
            // Set even when the terminal-count port is absent, so the map always holds this name.
            portNodeMap[countCDef.TC.Name] = null;

            for (int i = 0; i < 7; ++i)
            {
                CyPort cnt_port = count.GetPort(countCDef.Count, i);
                if (cnt_port != null && cnt_port.Signal != null)
                {
                    CyStaPort staPort = Graph.CompMgr.LookupPort(cnt_port);
                    CyGraphNode<CyStaNode, CyStaEdge> cntNode = Graph.CreateRegNode(staComp, staPort, "." + cnt_port.Name,
                                                           clockNode, false, 0, 0);
                    cntNode.Data.Kind = CyStaNodeKind.RegO;
                    Graph.CreateEdge(reset_node, cntNode, m_ctlParam[CyPkCtlParam.reset_routed_count]);
                    Graph.CreateEdge(clockNode, cntNode, m_ctlParam[CyPkCtlParam.clock_count]);
                }
            }
            portNodeMap[countCDef.Count.Name] = null;

            // The load and enable registers have no port and use the late route setup values; the
            // matching route delays lead into them.
            CyGraphNode<CyStaNode, CyStaEdge> routeldNode = Graph.CreateRegNode(staComp, null, ".d_ld", clockNode, false, m_ctlParam[CyPkCtlParam.route_ld_setup].Late);
            routeldNode.Data.Kind = CyStaNodeKind.Reg;
            CyGraphNode<CyStaNode, CyStaEdge> routeenNode = Graph.CreateRegNode(staComp, null, ".d_en", clockNode, false, m_ctlParam[CyPkCtlParam.route_en_setup].Late);
            routeenNode.Data.Kind = CyStaNodeKind.Reg;
            Graph.CreateEdge(load_in, routeldNode, m_ctlParam[CyPkCtlParam.route_ld_delay]);
            Graph.CreateEdge(enable_in, routeenNode, m_ctlParam[CyPkCtlParam.route_en_delay]);

            CreatePortNodes(Graph, portNodeMap, staComp);
        }

        /// <summary>
        /// Builds a macrocell from its internal port nodes. Its register mode picks combinational
        /// or registered output, and carry-chain membership adds the carry-out paths.
        /// </summary>
        protected void CreateMacroCell(CyStaComp staComp)
        {
            CyPkMacroCell macro = (CyPkMacroCell)staComp.MappedComp;
            IDictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> portNodeMap = new Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>>();
            CyPkCompDefMacroCell cdef = macro.MyCompDef;
            CyGraphNode<CyStaNode, CyStaEdge> cout_node = CreateInternalPortNode(Graph, staComp, cdef.Cout.Name, portNodeMap);
            cout_node.Data.Kind = CyStaNodeKind.MCCout;
            CyGraphNode<CyStaNode, CyStaEdge> f_node = CreateInternalPortNode(Graph, staComp, cdef.Q.Name, portNodeMap);
            // The output node is also stored under the Q name plus "_fixed", so both names resolve
            // to the same node.
            portNodeMap[cdef.Q.Name + "_fixed"] = f_node;
            CyGraphNode<CyStaNode, CyStaEdge> sum_node = CreateInternalPortNode(Graph, staComp, cdef.Main.Name, portNodeMap);
            CyGraphNode<CyStaNode, CyStaEdge> cpt0_node = CreateInternalPortNode(Graph, staComp, cdef.Cpt0.Name, portNodeMap);
            CyGraphNode<CyStaNode, CyStaEdge> cpt1_node = CreateInternalPortNode(Graph, staComp, cdef.Cpt1.Name, portNodeMap);
            CyGraphNode<CyStaNode, CyStaEdge> cin_node = CreateInternalPortNode(Graph, staComp, cdef.Cin.Name, portNodeMap);
            cin_node.Data.Kind = CyStaNodeKind.MCCin;
            CyGraphNode<CyStaNode, CyStaEdge> ar_node = CreateInternalPortNode(Graph, staComp, cdef.AR.Name, portNodeMap);
            ar_node.Data.Kind = CyStaNodeKind.Reset;
            CyGraphNode<CyStaNode, CyStaEdge> ap_node = CreateInternalPortNode(Graph, staComp, cdef.AP.Name, portNodeMap);
            ap_node.Data.Kind = CyStaNodeKind.Reset;
            // The clock comes from clock port index 0 and the clock-enable port. Both names are
            // then given null map entries before CreatePortNodes runs.
            CyGraphNode<CyStaNode, CyStaEdge> clock_node = CreateUdbClock(m_clkRstParam, Graph, staComp, staComp.GetPort(cdef.Clk.Name, 0), staComp.GetPort(cdef.ClkEnable.Name));
            portNodeMap[cdef.Clk.Name] = null;
            portNodeMap[cdef.ClkEnable.Name] = null;
            CreatePortNodes(Graph, portNodeMap, staComp);
            CyGraphNode<CyStaNode, CyStaEdge> macro_reg_node = null;
            CyGraphNode<CyStaNode, CyStaEdge> selout_node = null;
            switch (macro.RegMode)
            {
                // In combinational mode the output follows the sum with the sum_out delay.
                // Carry-in also drives the output when the cell is the first or a middle member of
                // a carry chain.
                case CyPkMacroCell.RegisterMode.COMB:
                    f_node.Data.Extension = ".cmb";
                    Graph.CreateEdge(sum_node, f_node, m_mcParam[CyPkMcParam.sum_out]);
                    if (macro.IsCCModeFirst || macro.IsCCModeNext)
                    {
                        Graph.CreateEdge(cin_node, f_node, m_mcParam[CyPkMcParam.selin_out]);
                    }
                    break;
                // In D and T modes CreateRegister builds a register node and a select-output node.
                // The output follows the select-output with zero delay. Both asynchronous reset
                // and preset drive the select-output with the rst_out delay.
                case CyPkMacroCell.RegisterMode.DTYPE:
                case CyPkMacroCell.RegisterMode.TTYPE:
                    CyStaDelay clk_margin = m_mcParam[CyPkMcParam.clk_out];
                    CyStaDelay rst_margin = m_mcParam[CyPkMcParam.rst_out];
                    Graph.CreateRegister(staComp, "mc_", clk_margin, clock_node, m_mcParam[CyPkMcParam.dff_setup].Late,
                        m_mcParam[CyPkMcParam.dff_hold].Early,
                        out macro_reg_node, out selout_node);
                    Graph.CreateEdge(selout_node, f_node, 0);
                    f_node.Data.Extension = ".q";
                    Graph.CreateEdge(ar_node, selout_node, rst_margin);
                    Graph.CreateEdge(ap_node, selout_node, rst_margin);
                    Graph.CreateEdge(sum_node, macro_reg_node, m_mcParam[CyPkMcParam.sum_DFF]);
                    // Carry-in feeds the register only for middle or last chain members, while the
                    // combinational case uses first or middle.
                    if (macro.IsCCModeNext || macro.IsCCModeLast)
                    {
                        Graph.CreateEdge(cin_node, macro_reg_node, m_mcParam[CyPkMcParam.selin_DFF]);
                    }
                    break;
                default:
                    break;
            }
            // For first and middle chain members, both carry product terms and carry-in drive
            // carry-out. The product-term and carry-in delays each add an adjustment, which is the
            // PMOD value only at logic block 1, macrocell 3, and the EVEN value everywhere else.
            if (macro.IsCCModeFirst || macro.IsCCModeNext)
            {
                CyPkMacroCellLocation loc = macro.Location;
                bool isPmOdd = loc != null && loc.LogBlkId == 1 && loc.MacroCellId == 3;
                CyStaDelay pmDelta = m_mcParam[(isPmOdd ?
                    CyPkMcParam.cpt_selout_PMOD : CyPkMcParam.cpt_selout_EVEN)];
                CyStaDelay c0CompDelay = m_mcParam[CyPkMcParam.cpt_selout].Add(pmDelta);
                Graph.CreateEdge(cpt0_node, cout_node, c0CompDelay);
                Graph.CreateEdge(cpt1_node, cout_node, c0CompDelay);
                Graph.CreateEdge(cin_node, cout_node, m_mcParam[CyPkMcParam.selin_selout].Add(pmDelta));
            }
        }
        #endregion

        /// <summary>
        /// Chooses the clock port in this order: "clock", "clock_n", "extclk", "extclk_n". For
        /// example, a cell that has only "extclk_n" is clocked from it. When a map is given, all
        /// five clock-related names get null entries, so they are recorded as already handled.
        /// </summary>
        private static CyGraphNode<CyStaNode, CyStaEdge> CreateScClock(IDictionary<CyPkClkRstParam, CyStaDelay> crParam, CyStaGraph graph, CyStaComp comp,
            IDictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> portMap)
        {
            CyStaPort clockPort = comp.GetPort("clock");
            CyStaPort clockInPort = comp.GetPort("clock_n");
            CyStaPort extClkPort = comp.GetPort("extclk");
            CyStaPort extClknPort = comp.GetPort("extclk_n");
            CyStaPort enablePort = comp.GetPort("clk_en");
            if (portMap != null)
            {
                portMap["clock"] = null;
                portMap["clock_n"] = null;
                portMap["extclk"] = null;
                portMap["extclk_n"] = null;
                portMap["clk_en"] = null;
            }
            clockPort = clockPort ?? clockInPort ?? extClkPort ?? extClknPort;
            return CreateUdbClock(crParam, graph, comp, clockPort, enablePort);
        }

        /// <summary>
        /// Returns the internal clock node that callers use to clock their registers. With no clock
        /// port, it returns a lone ".clk" clock node with no edges. Otherwise the mapped component
        /// must implement ICyPkUdbContent, because the cast is not checked.
        /// </summary>
        internal static CyGraphNode<CyStaNode, CyStaEdge> CreateUdbClock(IDictionary<CyPkClkRstParam, CyStaDelay> crParam,
            CyStaGraph graph, CyStaComp comp, CyStaPort clockPort, CyStaPort enablePort)
        {
            if (clockPort == null)
            {
                CyGraphNode<CyStaNode, CyStaEdge> dummyClk = graph.CreateNode(comp, ".clk");
                dummyClk.Data.Kind = CyStaNodeKind.Clock;
                return dummyClk;
            }
            ICyPkUdbContent udb = (ICyPkUdbContent)comp.MappedComp;
            CyPolarity clkPolarity;
            udb.GetClock(out clkPolarity);
            bool extClk = udb.RoutedClockUsed;

            CyGraphNode<CyStaNode, CyStaEdge> udbClkNode = graph.CreateNode(comp, clockPort, "." + clockPort.Name);
            CyGraphNode<CyStaNode, CyStaEdge> udbRegNode = graph.CreateRegNode(comp, null, "._" + clockPort.Name, null, false);
            udbRegNode.Data.Kind = CyStaNodeKind.Clock;
            // Any polarity other than Noninverting marks the internal clock as inverted.
            udbRegNode.Data.IsClockInverted = clkPolarity != CyPolarity.Noninverting;
            // The port-to-internal-clock edge costs extclk_clk only when a routed clock is used;
            // otherwise it has zero delay.
            graph.CreateEdge(udbClkNode, udbRegNode, extClk ? crParam[CyPkClkRstParam.extclk_clk] : CyStaDelay.Zero);
            if (enablePort != null)
            {
                CyGraphNode<CyStaNode, CyStaEdge> enablePortNode = graph.CreateNode(comp, enablePort, "." + enablePort.Name);
                CyGraphNode<CyStaNode, CyStaEdge> statusPortNode = graph.CreateRegNode(comp, null, ".clk_en_reg", udbRegNode, false);
                statusPortNode.Data.Kind = CyStaNodeKind.Reg;
                // The enable path delay is the late edge-detect time. With a routed clock, the
                // early extclk_edgeclk value is subtracted and the result floored at 0. For
                // example, 1.2 - 0.5 gives 0.7, while 0.3 - 0.5 gives 0.
                double edgedetTime = crParam[CyPkClkRstParam.in_edgedet].Late;
                if (extClk)
                {
                    edgedetTime = Math.Max(0, edgedetTime - crParam[CyPkClkRstParam.extclk_edgeclk].Early);
                }
                graph.CreateEdge(enablePortNode, statusPortNode, edgedetTime);
            }
            return udbRegNode;
        }

        /// <summary>
        /// Each stage that succeeds replaces the error with the next failure reason. The result is
        /// CyErr.Ok only when a supply voltage string is found and parsed. The SIO and USBIO flags
        /// are still set whenever the pad is found, even if the voltage is missing.
        /// </summary>
        public static CyErr GetIOModelInfo(CyPkDB db, CyPkIOBoxLocation ioLoc,
                            out double voltage, out bool isSio, out bool isUsbio)
        {
            CyErr err = new CyErr(cystares.UnableToFindSystemModelAndPinModel);
            voltage = double.NaN;
            isSio = false;
            isUsbio = false;

            // If either resource model is missing, the first error is returned and the outputs
            // keep their defaults: NaN voltage and both flags false.
            CySystemModel systemModel = db.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.SystemModel);
            CyPkPinModel pinModel = db.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.PinModel);
            if (systemModel != null && pinModel != null)
            {
                if (ioLoc != null)
                {
                    err = new CyErr(cystares.UnableToFindPin);
                    CyPkChip chip = db.MappedDesign.Chip;
                    CyPad pad = pinModel.GetPadFromPackageOrFitter(chip.GetRealPortId(ioLoc.PortId), ioLoc.IoId);
                    if (pad != null)
                    {
                        err = new CyErr(cystares.UnableToFindPinSupplyVoltage);
                        string voltageStr = systemModel.PinSupplyVoltage(pad);
                        if (!string.IsNullOrEmpty(voltageStr))
                        {
                            // The voltage is parsed with the invariant culture, so a decimal point
                            // is read the same way under any locale; a non-numeric string makes
                            // double.Parse throw.
                            voltage = double.Parse(voltageStr, NumberFormatInfo.InvariantInfo);
                            err = CyErr.Ok;
                        }
                        if (pad.IsSIO)
                        {
                            isSio = true;
                        }
                        if (pad.IsUSBIO)
                        {
                            isUsbio = true;
                        }
                    }
                }
                else
                {
                    err = new CyErr(cystares.PinLocationIsNull);
                }
            }
            return err;
        }

        /// <summary>
        /// Only the interrupt port is modelled, and only when its signal has a source; that port
        /// becomes an input node.
        /// </summary>
        protected void CreateLogicalPort(CyStaComp staComp)
        {
            CyPkLogicalPort logicalPort = (CyPkLogicalPort)staComp.MappedComp;
            CyPkCompDefLogicalPort logicalPortDef = (CyPkCompDefLogicalPort)logicalPort.CompDef;
            CyStaPort port;

            if (staComp.Ports.TryGetValue(logicalPortDef.Interrupt.Name, out port) && port.Signal != null && port.Signal.Source != null)
            {
                CyGraphNode<CyStaNode, CyStaEdge> interruptNode = Graph.CreateNode(staComp, port, "." + port.Name);
                interruptNode.Data.Kind = CyStaNodeKind.Input;
            }
        }

        /// <summary>
        ///  Encapsulate legacy PSoC3/5 specific signal hookups. It prevents illegal sta warnings that rely
        ///  on internal CyComp name strings.
        /// </summary>
        /// <param name="signal"></param>
        /// <returns></returns>
        protected virtual bool ConnectUnroutedSignal(CySignal signal)
        {
            // Returns true when it either creates a link or decides that a direct chain needs no
            // edge. AddSignalRoutes treats true as "handled" and then skips its warnings.
            if (signal.Source == null || signal.Targets.Count == 0)
            {
                return false;
            }

            // Hook up C0 to C1 for ccolint.
            // Hook up C0 to C1 or C1 to C0 for ccomb.
            if (signal.Source.PortDef == m_cdMacroCell.Cout &&
                signal.Targets.Count == 1 && signal.Targets[0].PortDef == m_cdMacroCell.Cin)
            {
                CyPkLabLocation sourceLoc = signal.Source.Comp.Owner.Carrier.Location as CyPkLabLocation;
                CyPkLabLocation targetLoc = signal.Source.Comp.Owner.Carrier.Location as CyPkLabLocation;
                CyGraphNode<CyStaNode, CyStaEdge> sourceNode = Graph.GetNodeByPort(signal.Source);
                CyGraphNode<CyStaNode, CyStaEdge> targetNode = Graph.GetNodeByPort(signal.Targets[0]);
                if (sourceNode != null && targetNode != null && sourceLoc != null && targetLoc != null)
                {
                    CyGraphEdge<CyStaNode, CyStaEdge> edge = Graph.CreateEdge(sourceNode, targetNode, CyStaDelay.Zero);
                    CyStaPort staPort = Graph.CompMgr.LookupPort(signal.Targets[0]);
                    CyStaSignal staSignal = Graph.StaDesign.SigMgr.GetSignal(signal.Name);
                    if (staPort != null && staSignal != null)
                    {
                        // Registering the edge on the timing signal's target list makes later code
                        // that reads the signal's edges see this connection.
                        staSignal.AddEdge(staPort, edge);
                    }

                    return true;
                }
            }

            // Hook up C0 to C1 for dpintchain.
            if (signal.Source.PortDef == m_cdDatapathCell.ChainOut &&
                signal.Targets.Count == 1 && signal.Targets[0].PortDef == m_cdDatapathCell.ChainIn)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A port is ignored when its component definition is in IGNORED_COMPS, or when it is a
        /// datapath cell's chain-out port, compared by name.
        /// </summary>
        protected override bool IsIgnoredPort(CyPort port)
        {
            if (IsIgnoredComp(port.Comp.CompDef.Name))
            {
                return true;
            }
            if (port.Comp.CompDef.Name == "datapathcell")
            {
                var cellDef = (CyPkCompDefDatapathCell)port.Comp.CompDef;
                return port.PortDef.Name == cellDef.ChainOut.Name;
            }
            return false;
        }

        /// <summary>
        /// On an IO cell, the pad_in and pad_out ports are always ignored. A timing port with no
        /// mapped port is also ignored; otherwise the mapped-port check decides.
        /// </summary>
        public override bool IsIgnoredPort(CyStaPort staPort)
        {
            if (staPort.Comp.CompDefName == "iocell")
            {
                if ((staPort.PortDef == "pad_in") || (staPort.PortDef == "pad_out"))
                {
                    return true;
                }
            }

            CyPort port = staPort.MappedPort;
            return port == null || IsIgnoredPort(port);
        }


        /// <summary>
        /// Only the key set is exposed; the bool values are never read here.
        /// </summary>
        public override IEnumerable<string> IgnoredCompDefs()
        {
            return IGNORED_COMPS.Keys;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, using the default comparer of the
        /// Dictionary.
        /// </summary>
        public override bool IsIgnoredComp(string compDefName)
        {
            return IGNORED_COMPS.ContainsKey(compDefName);
        }

        /// <summary>
        /// Component definitions in this set get no timing nodes from IsIgnoredPort's callers and
        /// suppress the related warnings; every value is true, and only key membership is checked.
        /// </summary>
        private static IDictionary<string, bool> IGNORED_COMPS = new Dictionary<string, bool>()
        {
            { "amuxcell", true },
            { "analoglocationcell", true },
            { "analognoconnectcell", true },
            { "annotationuniversalcell", true },
            { "annotationnoconnectcell", true },
            { "carrycell", true },
            { "clockctrlcell", true },
            { "connectorcell", true },
            { "controlpocell", true },
            { "siorefcell", true },
            { "statusc7cell", true },
            { "statuspicell", true },
            { "stayawakecell", true },
            { "terminalreservecell", true },
            { "vrefcell", true }
        };
    }
}
