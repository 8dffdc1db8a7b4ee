using System.Collections.Generic;
using System;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.ProjMgmt.Model;
using System.Xml.XPath;
using System.IO;
using System.Linq;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// Manager of analog hardware routing for PSoC4
    /// </summary>
    internal abstract class CyPkAnalogMgr : ICyAnalogCgNetMgr, ICyPlaceAndRoute
    {
        protected CyPkAnalogRrg    m_graph;
        protected CyPkAnalogPlacer m_placer;
        protected CyPkAnalogRouter m_router;
        protected CyPkCodeGen      m_codeGen;

        protected Dictionary<CyPad, CyPin>      m_padToMaster;
        protected Dictionary<CyPin, HashSet<CyPad>> m_masterToPads;
        internal CyUnusedBondedIOsOption        UnusedBondedIOsOptions { get; private set; }

        internal bool                           IsQuiet { get; set; }
        internal bool                           VerboseLogging { get; private set; }

        internal CyOptions                      Options          { get; private set; }
        internal TextWriter                     RptOutput        { get; private set; }
        internal CyPkDesignMapped               MappedDesign     { get; private set; }

        IEnumerable<ICyAnalogCgNet> m_staticNets = null;
        public IEnumerable<ICyAnalogCgNet> StaticNets
        {
            // A null backing field reads as a new empty list, so callers never receive null.
            get { return m_staticNets ?? new List<ICyAnalogCgNet>(); }
            set { m_staticNets = value; }
        }

        IEnumerable<ICyAnalogCgMux> m_muxes = null;
        public IEnumerable<ICyAnalogCgMux> Muxes
        {
            get { return m_muxes ?? new List<ICyAnalogCgMux>(); }
            set { m_muxes = value; }
        }

        internal CyPkAnalogMgr(CyPkDesignMapped mapped, TextWriter rptOutput, CyOptions options)
        {
            MappedDesign = mapped;
            RptOutput    = rptOutput;
            Options      = options;
        }

        protected abstract CyPkAnalogRrg CreateRrg();
        protected abstract CyPkAnalogPlacer CreatePlacer();
        protected abstract CyPkAnalogRouter CreateRouter();
        protected abstract CyPkCodeGen CreateCodeGenerator();
        public abstract void GetPumpSettings();

        public virtual CyErr Init()
        {
            var sysModel = MappedDesign.DB.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.CYRESOURCE_SYSTEM);
            UnusedBondedIOsOptions = sysModel.GetUnusedBondedIosOptions();

            PopulateMasterPins();

            m_graph = CreateRrg();
            // The placer, router and code generator are created only if the graph initializes.
            // Callers must check the returned error before calling Place, Route or Generate.
            CyErr result = m_graph.InitializeRRG();

            //  if the graph could not be generated give up
            if (result.IsOk)
            {
                m_placer    = CreatePlacer();
                m_router    = CreateRouter();
                m_codeGen   = CreateCodeGenerator();
            }

            IsQuiet = false;
            String verbose = Options.GetCustomArgValue((CyOptions.CustomOption)CyP3FitOptions.FT_P4A_VERBOSE);
            // Verbose logging depends only on whether the option is present, not on its value.
            VerboseLogging = ( verbose != null );

            return result;
        }

        private void PopulateMasterPins()
        {
            CyPinPackage package = MappedDesign.Chip.DeviceNode.PinPackage;

            m_padToMaster   = new Dictionary<CyPad, CyPin>();
            m_masterToPads  = new Dictionary<CyPin, HashSet<CyPad>>();

            // Pins that share a pad are grouped under the first pin seen that owns one of those
            // pads. Each of that pin's pads then points to the group's master, and the master owns
            // all of them.
            foreach (var pin in package.Pins)
            {
                CyPin master = null;
                foreach (var pad in pin.Pads)
                {
                    if (m_padToMaster.TryGetValue(pad, out master))
                    {
                        break;
                    }
                }

                // No pad of this pin was seen before, so the pin becomes its own master.
                if (master == null)
                {
                    master = pin;
                }

                foreach (var pad in pin.Pads)
                {
                    m_padToMaster[pad] = master;
                    m_masterToPads.AddToList(master, pad);
                }
            }
        }

        internal CyPin GetMasterPin(CyPad pad)
        {
            if (pad == null)
            {
                return null;
            }
            
            CyPin pin;
            m_padToMaster.TryGetValue(pad, out pin);

            return pin;
        }

        internal IEnumerable<CyPad> GetConnectedPads(CyPad pad)
        {
            CyPin pin;
            HashSet<CyPad> pkgPins;
            if (m_padToMaster.TryGetValue(pad, out pin) && m_masterToPads.TryGetValue(pin, out pkgPins))
            {
                return pkgPins;
            }

            // A pad that is unknown or has no group yields an empty sequence, never null.
            return new CyPad[] { };
        }

        public bool Place()
        {
            if (!IsAnalogPlaceAndRouteNeeded)
            {
                return true;
            }

            return m_placer.Place();
        }

        public virtual bool Route()
        {
            if (!IsAnalogPlaceAndRouteNeeded)
            {
                return true;
            }

            bool result = InvokeRouter();

            if (!result)
            {
                apr.UnableToRoute(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName);
            }

            return result;
        }

        /// <summary>
        /// Generate output data structures
        /// </summary>
        /// <param name="writeMinimumDataDueToErrors">true if we are generating output data with error(s)</param>
        /// <returns>true if generation was successful and false if generation was unsuccessful</returns>
        public bool Generate(bool writeMinimumDataDueToErrors, out CyAnalogRoutingResultsDB routingDB)
        {
            bool genResult = true;

            if (IsAnalogPlaceAndRouteNeeded)
            {
                // The routing results for the viewer are written even when errors are present.
                // Only the placement update and code generation are skipped in that case.
                routingDB = BuildADVResultsDB();

                if ( !writeMinimumDataDueToErrors )
                {
                    //  Handle IO placement changes due to PAK constraint
                    //  Must also handle PAK constraint in code gen.

                    Dictionary<CyPkIOCell, CyPkIOBoxLocation> ioPlacements
                        = m_router.GatherIOPlacements();
                    // Router IO placements must be applied before the arch DB is populated and
                    // before code generation, because both read the final IO locations.
                    m_placer.ApplyPlacementsFromRouter(ioPlacements);

                    Dictionary<CyPkIOBox, CyPkRtrNet> NetFromGPIO
                        = m_router.GetConsumedGPIOs();
                    m_placer.PopulateArchDB(NetFromGPIO);

                    genResult = DoCodeGeneration();
                }
                // Port remapping runs after code generation, so code generation still sees the
                // original chip-side signals.
                SubstitutePortMappings();
            }
            else
            {
                routingDB = null;
            }

            return genResult;
        }
        
        ICyAnalogCodeGen ICyPlaceAndRoute.CodeGen
        {
            get { return m_codeGen; }
        }

        protected bool IsAnalogPlaceAndRouteNeeded
        {
            get 
            {
                String fakeHw = Options.GetCustomArgValue((CyOptions.CustomOption)CyP3FitOptions.DS_PSOC4);

                // When the option is present, the flow runs even on chips without analog hardware.
                return ( fakeHw != null || MappedDesign.Chip.HasAnalog );
            }
        }

        protected bool InvokeRouter()
        {
            bool result = m_router.Initialize();

            if (result)
            {
                result = m_router.RouteAll();
            }

            return result;
        }

        protected virtual bool DoCodeGeneration()
        {
            m_router.PopulateCgNetMgr();

            m_codeGen.GenerateAll(this);

            m_router.HookupHwControl();

            return true;
        }

        private CyAnalogRoutingResultsDB BuildADVResultsDB()
        {
            CyDictionary<string,string> remappedNames;
            CyVector<CyPkADVNet> nets = m_router.GatherRouterResultsForADV( out remappedNames );
            var vertices = new CyDictionary<string, CyPkLocation>();
            var locs = new CyDictionary<CyPkLocation, string>();
            foreach (var slot in m_placer.SlotDict.Values)
            {
                vertices.Add(slot.Name, slot.Location);
                locs.Add(slot.Location, slot.Name);
            }

            ICyPkAnalogRoutingResultsDB dbase;
            String switchesFileName = Options.GetCustomArgValue((CyOptions.CustomOption)CyP3FitOptions.DS_P4_HIGHLIGHT);

            if ( switchesFileName == null )
            {
                //  Create results DB for entire design
                dbase = CyPkAnalogResultsDB.Create(nets, vertices, locs, remappedNames);
            }
            else
            {
                //  Create results DB for overlay design
                LanlaToProjectPSoCExe genProj = MappedDesign.DB.TopProject;
                // The file name given by the option is relative to the top project's directory. If
                // the file is missing, the overlay is built with no highlighted switches.
                switchesFileName = Path.Combine(genProj.VirtualDirectoryName, switchesFileName);
                CyVector<String> switchesToHighlight = new CyVector<string>();
                if (File.Exists(switchesFileName))
                {
                    using (StreamReader sReader = new StreamReader(switchesFileName))
                    {
                        String switchName;
                        while ((switchName = sReader.ReadLine()) != null)
                        {
                            switchName = CyPkAnalogResultsDB.ConvertName(switchName.Trim());
                            switchesToHighlight.Add(switchName);
                        }
                    }
                }
                String overlayTopName = "";
                // The overlay is named after the first net, or after an empty name if there are no
                // nets.
                foreach (var net in nets)
                {
                    overlayTopName = net.Name;
                    break;
                }
                dbase = new CyPkSwitchOverlayRoutingResultsDB(overlayTopName, switchesToHighlight, vertices, locs);
            }

            CyPkFitFile.WriteAnalogRouting(Options.FitterDataFileName, dbase);

            return dbase as CyAnalogRoutingResultsDB;

        }

        private void SubstitutePortMappings()
        {
            foreach (CyComp comp in MappedDesign.CompMgr)
            {
                foreach (CyPort chipPort in comp.Ports)
                {
                    if (chipPort == null ||
                        chipPort.Signal == null ||
                        chipPort.SignalType != CySignalType.Analog)
                    {
                        continue;
                    }

                    CyPort masterPort = MapPort(chipPort);
                    CySignal masterSignal = masterPort != null ? masterPort.Signal : null;

                    // If the mapped port carries a different signal, every other target of the
                    // chip signal moves to the master signal, which is null if there is no mapped
                    // port, and the chip port is detached.
                    if (masterSignal != chipPort.Signal)
                    {
                        // The targets are copied first because setting tgt.Signal changes the
                        // signal's target collection during the loop.
                        List<CyPort> targets = new List<CyPort>(chipPort.Signal.Targets);
                        targets.RemoveAll(p => p == chipPort);
                        
                        foreach (CyPort tgt in targets)
                        {
                            tgt.Signal = masterSignal;
                        }

                        chipPort.Signal = null;
                    }
                }
            }
        }

        internal bool VerifyLockedRoutes( out Dictionary<CyPkRtrNode,CySignal> terminalsUsed )
        {
            // terminalsUsed stays null unless the overuse check is reached.
            terminalsUsed = null;

            // These steps must run in this order. Each step depends on the design built by the
            // previous one, and the first failure stops the checks.
            if (!m_router.ConstructDesign())
            {
                return false;
            }

            if (!m_router.InitLockedRoutes())
            {
                return false;
            }

            if (!m_router.CheckLockedRouteOveruse( out terminalsUsed ))
            {
                return false;
            }

            return true;
        }

        internal bool PlacementMatchesGPIO(CyPkRtrGPIONode gpio, CyPkIOCell io)
        {
            // Unfixed or null IO cells always match. A fixed cell with no GPIO never matches.
            if (io != null && io.IsFixed)
            {
                if (gpio == null)
                {
                    return false;
                }

                CyPkIOBoxLocation loc
                    = CyPkAnalogUtils.GetIOLocation(gpio.Port, gpio.Pin, MappedDesign.Chip);

                return (loc.CompareTo(io.Location) == 0);
            }

            return true;
        }

        internal CyHierarchicalFFBLocation NearestOfType(int searchDepth,
                                                           CyLocation startLoc,
                                                           CyPortDef startPort,
                                                           CyPkFFBLocation.FFBType destType,
                                                           CyPortDef destPort = null)
        {
            startPort = MapPort(startPort);
            destPort  = MapPort(destPort);
            // A null destPort maps to null here and so returns null, even though destPort is
            // optional.
            if (startPort == null || destPort == null)
            {
                return null;
            }

            String nodeName;
            CyPkIOBoxLocation gpioLoc = startLoc as CyPkIOBoxLocation;
            if (gpioLoc != null)
            {
                nodeName = CyAnalogGraphTerm.MakeGPIOName(gpioLoc.RealPortId, gpioLoc.IoId);
            }
            else
            {
                CyHierarchicalFFBLocation ffbLoc = startLoc as CyHierarchicalFFBLocation;
                // Any start location that is not a GPIO is assumed to be a hierarchical block
                // location. Any other type would make ffbLoc null.
                nodeName = ffbLoc.LocationForName + "." + startPort.Name;
            }

            CyPkRtrNode start;
            if (!m_graph.TryGetNode(nodeName, out start))
            {
                return null;
            }

            string endName = (destPort != null) ? destPort.Name : null;
            CyHierarchicalFFBLocation result = NearestOfType(destType, start, endName, searchDepth);

            return result;
        }

        internal CyHierarchicalFFBLocation NearestOfType(int searchDepth,
                                                           CyPkIOBoxLocation start,
                                                           CyPkFFBLocation.FFBType destType,
                                                           CyPortDef destPort = null)
        {
            String nodeName = CyAnalogGraphTerm.MakeGPIOName(start.RealPortId, start.IoId);
            
            CyPkRtrNode startNode;
            if (!m_graph.TryGetNode(nodeName, out startNode))
            {
                return null;
            }

            string endName = (destPort != null) ? destPort.Name : null;
            CyHierarchicalFFBLocation result = NearestOfType(destType, startNode, endName, searchDepth);

            return result;
        }

        private CyHierarchicalFFBLocation NearestOfType(CyPkFFBLocation.FFBType type,
                                                          CyPkRtrNode start,
                                                          string end,
                                                          int searchDepth)
        {
            CyHierarchicalFFBLocation result = null;

            // Search outward from the start.  The depth of the search is constrained by searchDepth.
            //  At each likely destination, we'll check to see if it's nested within the correct type.
            RunBFS(start, new HashSet<string>(), true, IncrementSwitchCount,
                   (other, prevSwitchCount) =>
                   {
                       // Terminals are end points. A matching block is recorded, but the search
                       // never continues through a terminal, and user IO terminals are skipped as
                       // destinations.
                       if (other.IsATerminal && !other.IsUserIO)
                       {
                           // If we've found a valid block (and we're checking matches), record it and stop this branch.
                           string portName = other.Name;
                           // Terminal names have the form slot.port. For example, "blk.vplus"
                           // gives the slot name "blk" and the port name "vplus". This assumes a
                           // period is present, because LastIndexOf would return -1 and
                           // Substring(0, -1) would throw.
                           int periodIndex = portName.LastIndexOf('.');
                           string endPortName = portName.Substring(periodIndex+1);
                           portName = portName.Substring(0, periodIndex);
                           CyPkPlcSlot slot;
                           if (m_placer.SlotDict.TryGetValue(portName, out slot))
                           {
                               var ffb = slot.Location as CyHierarchicalFFBLocation;
                               if (ffb.BlkType == type)
                               {
                                   if ( end == null || endPortName == end )
                                   {
                                       // Any later match found in the search overwrites this one,
                                       // so the result is the last matching block extracted, not
                                       // necessarily the nearest.
                                       result = ffb;
                                   }
                               }
                           }

                           return false;
                       }
                       else if (other.IsSwitch && prevSwitchCount > searchDepth)
                       {
                           // If we've gone deeper than the search depth, give up.
                           return false;
                       }

                       return true;
                   });

            return result;
        }


        internal CyPkIOBoxLocation FindNearestPin(CyPkFFBLocation ffbLoc, CyPortDef portDef, int switchDepth)
        {
            portDef = MapPort(portDef);
            if (portDef == null)
            {
                return null;
            }

            CyPkPlcSlot slot;
            if (m_placer.LocToSlot.TryGetValue(ffbLoc, out slot))
            {
                string topName = slot.Name;
                string nodeName = topName + "." + portDef.Name;
                CyPkRtrNode startNode;
                if (m_graph.TryGetNode(nodeName, out startNode))
                {
                    CyPkIOBoxLocation loc = null;
                    // If we've already been placed, we can also run a BFS outward.
                    // The difference is that we can be a bit more restrictive.  We should only
                    // be allowed to be right next to the IO (i.e., 1 switch along the outgoing path).
                    RunBFS(startNode, new HashSet<string>(), true, IncrementSwitchCount,
                           (maybeGPIO, switchCount) =>
                           {
                               var gpio = maybeGPIO as CyPkRtrGPIONode;
                               if (gpio != null)
                               {
                                   // gpio.Port is passed for both the port and the real port id
                                   // arguments.
                                   loc = new CyPkIOBoxLocation(ffbLoc.ChipId,
                                                               gpio.Port, gpio.Port, (byte)gpio.Pin);
                                   return false;
                               }

                               // Expansion continues only while the switch count stays within
                               // switchDepth. With a switchDepth of 1, only pins one switch away
                               // from the port are found.
                               return switchCount <= switchDepth && loc == null;
                           });

                    return loc;
                }
            }

            return null;
        }

        /// <summary>
        /// Gathers a map from pin to switch count
        /// when ffbCell's port portDef is connected to each pin
        /// </summary>
        /// <param name="ffbCell">the ffb cell to look for connections from</param>
        /// <param name="portDef">the port to look for connections from</param>
        /// <returns>a dictionary from Cy_GPIO pins
        /// to the number of switches that must
        /// be passed through to route from ffbCell's portDef
        /// to that pin</returns>
        internal virtual Dictionary<CyPad, int> GetSwitchesToPins(CyPkFFBCell ffbCell, int index, CyPortDef portDef)
        {
            var result = new Dictionary<CyPad, int>();
            // An unplaced cell is placed temporarily at each candidate location so that the
            // capability query sees that location. It is reset to null afterwards. A fixed cell
            // keeps its own location throughout.
            bool unplaced = !ffbCell.IsFixed;

            CyPortDef mappedPortDef = MapPort(portDef);
            if (mappedPortDef == null)
            {
                return new Dictionary<CyPad, int>();
            }

            foreach (var kvPair in m_placer.LocToSlot)
            {
                var location = kvPair.Key as CyPkFFBLocation;
                var slot = kvPair.Value;
                if (location != null && location.BlkType == ffbCell.FFBType)
                {
                    // A negative index allows every block of the matching type, while a
                    // non-negative index restricts the search to that block id.
                    if( index >= 0 && location.BlkId != index )
                        continue;

                    if (!slot.Enabled)
                    {
                        continue;
                    }

                    string startNodeName = slot.Name + "." + mappedPortDef.Name;

                    CyPkRtrNode start;
                    if (m_graph.TryGetNode(startNodeName, out start))
                    {
                        if (unplaced)
                        {
                            ffbCell.Location = location;
                        }
                        var capsRequired = GetCapabilitiesForPort(ffbCell.GetPort(portDef));

                        var resultForLocation = GetSwitchesToPins(start, capsRequired);
                        // When several locations reach the same pad, the smallest switch count is
                        // kept.
                        result = MergeSwitchCountDicts(result, resultForLocation);
                    }
                }
            }

            if (unplaced)
            {
                ffbCell.Location = null;
            }

            return result;
        }

        internal virtual ISet<string> GetCapabilitiesForPort(CyPort port)
        {
            var analogRequirer = port.Comp as ICyPkAnalogModeRequired;
            var result = new HashSet<string>();
            if (analogRequirer != null)
            {
                result.UnionWith(analogRequirer.RoutingCapabilities(port.PortDef));
            }

            return result;
        }

        internal virtual CyPort MapPort(CyPort port)
        {
            if (port == null)
            {
                return null;
            }

            // The cell's port is looked up again under the mapped definition, at the same offset.
            return port.Comp.GetPort(MapPort(port.PortDef), port.Offset);
        }

        internal virtual CyPortDef MapPort(CyPortDef portDef)
        {
            return portDef;
        }

        /// <summary>
        /// Only physical switches add to the cost. Terminals, wires and virtual switches keep the
        /// previous count, so a path through two real switches and one virtual switch costs 2.
        /// </summary>
        private double IncrementSwitchCount(CyPkRtrNode node, double prevSwitchCount)
        {
            if (!node.IsSwitch || ((CyPkRtrSwitchNode)node).IsVirtual)
            {
                return prevSwitchCount;
            }

            return prevSwitchCount + 1;
        }

        private Dictionary<CyPad, int> GetSwitchesToPins(CyPkRtrNode start, ISet<string> capsRequired)
        {
            var result = new Dictionary<CyPad, int>();

            RunBFS(start, capsRequired, /*allowDisabled*/false, IncrementSwitchCount, (node, switchCount) =>
                {
                    var gpio = node as CyPkRtrGPIONode;
                    if (gpio != null && gpio.Enabled)
                    {
                        var pad = GetPadFromGPIO(gpio);
                        if (pad != null)
                        {
                            // Dictionary.Add throws if two GPIO nodes map to the same pad in one
                            // search. Because each node is queued only once, this needs two
                            // distinct nodes with the same port and pin.
                            result.Add(pad, (int)switchCount);
                        }

                        // The search stops at a pin, so routes that pass through one pin to reach
                        // another are not counted.
                        return false;
                    }

                    return true; // Proceed as usual
                });

            return result;
        }

        /// <summary>
        /// Converts a port name for an ffb into the name the ffb uses internally.
        /// The default implementation returns the port unchanged.
        /// </summary>
        /// <param name="ffb">the ffb</param>
        /// <param name="portDef">the port name.</param>
        /// <returns></returns>
        internal virtual CyPortDef GetPortForGuidance(CyPkFFBCell ffb, CyPortDef portDef)
        {
            return portDef;
        }

        private void RunBFS(CyPkRtrNode start, ISet<string> capsRequired, bool allowDisabled,
            Func<CyPkRtrNode, double, double> computeNodeCost,
            Func<CyPkRtrNode, double, bool> processNode)
        {
            RunBFS(new CyPkRtrNode[] { start }, capsRequired, allowDisabled, computeNodeCost, processNode);
        }

        /// <summary>
        /// If capsRequired is null, all ports are considered estrange, and there will be nothing found.
        /// Don't do that.
        /// </summary>
        protected virtual void RunBFS(IEnumerable<CyPkRtrNode> startNodes, ISet<string> capsRequired, bool allowDisabled,
            Func<CyPkRtrNode, double, double> computeNodeCost,
            Func<CyPkRtrNode, double, bool> processNode)
        {
            var que = new CyFibonacciHeap<CyPkRtrNode>();
            var inQue = new HashSet<CyPkRtrNode>();
            var visitedLogicals = new HashSet<CyPkRtrNode>();

                        foreach (var start in startNodes)
            {
                // Every start node has cost 0, so several starts act as one multi-source search.
                que.AddNode(0.0, start);

                if (start.IsLogicalNode)
                {
                    visitedLogicals.Add(start);
                }
            }

            while (que.Count > 0)
            {
                var min = que.ExtractMin();
                var key = min.Key;
                var node = min.Data;

                // A node's callback always runs, but its neighbours are expanded only when the
                // callback returns true. A logical node is expanded only if it was one of the
                // start nodes, so a search never passes through a logical node it reached from
                // elsewhere.
                bool shouldProcess = processNode(node, key) && (!node.IsLogicalNode || visitedLogicals.Contains(node));
                if (!shouldProcess)
                    continue;

                // Both outgoing and bidirectional edges are followed. Union also drops an edge
                // listed in both collections, so it is not visited twice.
                foreach (var edgeBase in node.OutEdges.Union(node.BidirEdges))
                {
                    var other = CyPkRtrEdge.GetOtherNode(edgeBase, node);

                    // When allowDisabled is false, a disabled edge or a disabled neighbour blocks
                    // the step. Callers that route real signals pass false, and proximity queries
                    // pass true.
                    if (!allowDisabled && (!edgeBase.Enabled || !other.Enabled))
                    {
                        continue;
                    }

                    // A node is marked when it is first queued, not when it is extracted. A later,
                    // cheaper path to the same node is therefore ignored, so costs are the
                    // first-found path's cost rather than a strict minimum.
                    if (inQue.Contains(other))
                    {
                        continue;
                    }

                    inQue.Add(other);

                    var otherswitch = other as CyPkRtrSwitchNode;
                    // The cost is computed before the capability check. A rejected switch has
                    // already been added to inQue, so no other path can reach it later in this
                    // search.
                    double costForOther = computeNodeCost(other, key);
                    // Non-virtual switches are entered only if they offer every required
                    // capability. An empty capsRequired passes every switch, while a null
                    // capsRequired throws here.
                    if (otherswitch != null && !otherswitch.IsVirtual && !capsRequired.IsSubsetOf(otherswitch.Capabilities))
                        continue;

                    que.AddNode(costForOther, other);
                }
            }
        }

        /// <summary>
        /// Checks to see if constructing a route from from start to any element in targets
        /// would <i>necessarily</i> pass through chokePoint.  This is <i>distinct</i> from
        /// "is chokePoint a member of every path from start to any element of targets."
        /// In the former case, chokePoint would need to be a required waypoint on <i>any</i>
        /// paths from start to targets -- the existence of a path from start to any member of
        /// targets that did <i>not</i> pass through chokePoint would be a violation.
        /// </summary>
        /// <param name="start">the node from which to start</param>
        /// <param name="chokePoint">the node that we are verifying is a necessary member of all paths from start to targets</param>
        /// <param name="capsRequired">the set of capabilities that must be present for us to pass through any switches</param>
        /// <param name="targets">the set of terminal nodes that must not be reachable</param>
        /// <param name="allowedTerminals">the set of terminal nodes that are allowed to be passed through (e.g., a GPIO pad)</param>
        /// <returns></returns>
        public bool IsOnlyRouteToTargets(IEnumerable<CyPkRtrNode> start,
                                           CyPkRtrNode chokePoint,
                                           ISet<string> capsRequired,
                                           ICollection<CyPkRtrNode> targets,
                                           ISet<CyPkRtrNode> allowedTerminals)
        {
            bool result = true;

            RunBFS(start, capsRequired, false, IncrementSwitchCount, (node, prevCost) =>
            {
                // Reaching any target means a path bypassed the choke point. The result is then
                // false, and the return below stops all further expansion.
                if (targets.Contains(node))
                {
                    result = false;
                }

                // Terminal wires are dead ends unless they belong to an allowed terminal such as a
                // pad. The choke point itself is never expanded, so targets are reached only
                // through paths that avoid it.
                bool continueSearch = !node.IsTerminalWire || node.AssociatedWithTarget(allowedTerminals);

                return result && node != chokePoint && continueSearch;
            });

            return result;
        }

        /// <summary>
        /// This method returns the CyPad corresponding to a port/pin combination
        /// </summary>
        /// <param name="gpio"></param>
        /// <returns></returns>
        private CyPad GetPadFromGPIO(CyPkRtrGPIONode gpio)
        {
            int portNum   = gpio.Port;
            int pinNum    = gpio.Pin;
            CyPinPackage pinPackage = MappedDesign.Chip.DeviceNode.PinPackage;   
            
            var pad = pinPackage.GetPad(portNum, pinNum);
            return pad;
        }

        /// <summary>
        /// Merges two dictionaries, using the lesser value in the case both are present with mismatching counts.
        /// E.g., GUR says we might be connected to some input with 3 switches or 2 switches, in which case it would returnd 2.
        /// </summary>
        /// <param name="dict0">the first dictionary</param>
        /// <param name="dict1">the second dictionary</param>
        /// <returns></returns>
        protected Dictionary<CyPad, int> MergeSwitchCountDicts(Dictionary<CyPad, int> dict0,
                                                                     Dictionary<CyPad, int> dict1)
        {
            Dictionary<CyPad, int> ret = new Dictionary<CyPad, int>();

            foreach (CyPad key in dict0.Keys.Union(dict1.Keys))
            {
                int count;
                int count0;
                int count1;
                // If a key is in both dictionaries, the smaller count wins. If it is in only one,
                // that count is used. For example, {A:3} merged with {A:2, B:4} gives {A:2, B:4}.
                if (dict0.TryGetValue(key, out count0) && dict1.TryGetValue(key, out count1))
                {
                    count = Math.Min(count0, count1);
                }
                else if (!dict0.TryGetValue(key, out count)) // There's no pair, take the count that is present
                {
                    count = dict1[key];
                }

                ret[key] = count;
            }

            return ret;
        }

        /// <summary>
        /// Probes to see if the desired port,pin is available on this chip for IO.
        /// </summary>
        /// <param name="portNum"></param>
        /// <param name="pinNum"></param>
        /// <returns></returns>
        internal CyPkAnalogUtils.PinState GetGPIOAvailability(int portNum, int pinNum)
        {
            CyPinPackage pinPackage = MappedDesign.Chip.DeviceNode.PinPackage;
            CyPad pad = pinPackage.GetPad(portNum, pinNum);
            var pins = pinPackage.GetPins(pad);
            // A pad with no bonded pins is reported as not bonded before the IO box is examined.
            if (pins.Count == 0)
            {
                return CyPkAnalogUtils.PinState.NOTBONDED;
            }

            CyPkIOPort port = MappedDesign.Chip.GetPortAt(portNum);
            CyPkIOBox io = port.GetIo(pinNum);

            if (io.Burned != CyPkIOBox.BurnReason.NotBurned || io.IsDisabled)
            {
                return CyPkAnalogUtils.PinState.BURNED;
            }
            else
            {
                return CyPkAnalogUtils.PinState.AVAILABLE;
            }
        }

        internal bool PortPinForDSI(CyPkRtrSwitchNode hwSwitch, 
                                                     out int port,
                                                     out int pin)
        {
            string dsiControl = hwSwitch.GraphNode.DsiControl;
            bool addOEFromDig = false;

            if (dsiControl == null)
            {
                // A -1 port means there is no DSI control. Other negative ports are fixed codes
                // for special blocks, and -2 is the switch control.
                port = pin = -1;
                return false; 
            }

            string signal;
            string block;
            ParseDsiSignal(dsiControl, out signal, out block, out pin);

            if (!string.IsNullOrEmpty(block))
            {                
                if (signal.Contains("dsi_out") || signal.Contains("dsi_oe"))                
                {                    
                    if(block.StartsWith("ART"))        
                    {            
                        port = -3;    
                    }    
                    else if(block.StartsWith("CTB0"))    
                    {            
                        port = -4;    
                    }    
                    else if(block.StartsWith("CTB1"))    
                    {            
                        port = -5;    
                    }    
                    else    
                    {            
                        // Any other block name must be a decimal port number, or int.Parse throws.
                        port = int.Parse(block);    
                    }

                    addOEFromDig = signal.Contains("dsi_oe");
                }
                else if (dsiControl.Contains("dsi_swctrl"))
                {
                    port = -2;
                }
                else
                {
                    port = pin = -1;
                }                
            }
            else
            {
                // A signal with no block part still keeps the index parsed from the brackets, and
                // only the port is set to -1.
                port = -1;
            }

            // The method returns true only for output-enable signals that have a block part.
            return addOEFromDig;
        }

        /// <summary>
        /// Separates out a DSI signal into its componenet block.signal[index]
        /// 
        /// </summary>
        /// <param name="dsiName"></param>
        /// <param name="block"></param>
        /// <param name="sigName"></param>
        /// <param name="idx"></param>
        internal static void ParseDsiSignal(string dsiName, out string sigName, out string block, out int idx)
        {
            // For example, "blk.sig[3]" gives the block "blk", the name "sig" and the index 3.
            // "sig" alone gives a null block and index -1. An empty or all-dot name throws.
            string[] splitSec = dsiName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            string str2;
            if (splitSec.Length >= 2)
            {
                block = splitSec[0];
                str2 = splitSec[1];
            }
            else
            {
                block = null;
                str2 = splitSec[0];
            }
            string[] indexBrackets = str2.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
            sigName = indexBrackets[0];
            if (indexBrackets.Length > 1)
            {
                idx = int.Parse(indexBrackets[1]);
            }
            else
            {
                idx = -1;
            }
        } 

        /// <summary>
        /// Reports whether or not a particular switch has been flagged
        /// as requiring a (non-analog-related) signal of some kind.
        /// 
        /// This is to work around the inability in PK of
        /// attaching security messages to nets or switches
        /// post-GUR, without overhauling significant parts
        /// of routing and code gen.  This means it should
        /// be the implementor's choice how to skirt around
        /// these security violations if they cannot be
        /// predicted.
        /// </summary>
        /// <param name="switchNode"></param>
        /// <returns></returns>
        internal virtual bool StaticSwitchNeedsDigital(CyPkRtrSwitchNode switchNode)
        {
            return false;
        }

        /// <summary>
        /// If true, code gen dictates that writes to fields within structs use a precomposed
        /// full 32-bit word rather than using a read-modify-write on the bitfield.
        /// This is sometimes possible when the recomp sets the values of the enable and selection
        /// (if applicable) on its own.
        /// </summary>
        internal virtual bool UseStructWritesAtCodegen
        {
            get { return false; }
        }


        /// <summary>
        /// Attempts to find the node in the graph with the given name.  If such a node exists,
        /// and is of the appropriate type, the result is returned and the method succeeds.
        /// Otherwise, it fails.
        /// </summary>
        /// <typeparam name="T">the expected type of the result</typeparam>
        /// <param name="nodeName">the name of the node</param>
        /// <param name="result">the desired result</param>
        /// <returns></returns>
        internal bool TryGetNode<T>(String nodeName, out T result) where T : CyPkRtrNode
        {
            CyPkRtrNode pkNode;
            if (m_graph.TryGetNode(nodeName, out pkNode))
            {
                // A node of the wrong type fails in the same way as a missing node, with result
                // left null.
                result = pkNode as T;
                return result != null;
            }
            else
            {
                result = default(T);
                return false;
            }
        }

        internal virtual CyPkIOCell CreateIOCell(CyName cellName)
        {
            return 
                    new CyPkIOCell(MappedDesign, 
                                    cellName, 
                                    CySignalType.Analog, 
                                    (CyPkLogicalPort)null);
        }

        public void DisableWiresForGPIO(int port, byte pin)
        {
            m_graph.DisableWiresForGPIO(port, pin);
        }

        internal virtual bool IsValidPlacement(CyPkFFBCell cell, CyPkFFBLocation ffbLoc)
        {
            return true;
        }
    }

    /// <summary>
    /// The search depths CyPkAnalogMgr.NearestOfType takes: Gpio, a block one switch away from the
    /// pin; Any, a block at any depth.
    /// </summary>
    static class CyPkLocationType
    {
        public const int Gpio = 1;
        public const int Any = int.MaxValue;
    }
}
