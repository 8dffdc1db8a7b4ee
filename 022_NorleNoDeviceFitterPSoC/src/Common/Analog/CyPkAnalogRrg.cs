/*
 * Builds and maintains the analog routing graph for one chip. InitializeRRG drives the sequence:
 * it loads the analog graph description from the chip's configured file. BuildRRG then turns each
 * switch, mux, terminal, SIO reference, wire and permute into a node in a name-keyed dictionary,
 * links them with bidirectional edges and groups nodes under shared DSI and FW use counters.
 * PostProcessRRG disables unavailable GPIOs, creates port-wide constraints and adds user IO and
 * SIO reference nodes wired to the GPIOs they may occupy. AugmentGraph finally drops DSI control
 * from switches whose port has no DSI output location. Subclasses supply port-wide constraints and
 * can adjust costs and restricted terminals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using CyAnalogMsgs = NorleNo.Device.FitterPSoC.Common.Analog.apr;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// Structure used to store an unrouted analog design, consisting of switches, omuxes, and wires
    /// </summary>
    internal abstract class CyPkAnalogRrg
    {
        /// <summary>
        /// Source of the mapped design, chip parameters, options and pin availability queried
        /// throughout graph construction.
        /// </summary>
        protected CyPkAnalogMgr m_mgr;

        /// <summary>
        /// Called once per port index, both when growing the constraint list and when resetting it,
        /// so each port owns its own constraint object.
        /// </summary>
        protected abstract CyPkPortWideConstraint CreatePortWideConstraint(int idx);

        /// <summary>
        /// Indexed by port number; CreateUserIO and UpdatePortValidity index it directly with a
        /// GPIO's port, so it must cover every GPIO port first.
        /// </summary>
        private readonly List<CyPkPortWideConstraint> m_portWideConstraints = new List<CyPkPortWideConstraint>();
        /// <summary>
        /// Outer index is the port and inner index is the pin; pins with no IO terminal stay null.
        /// </summary>
        private readonly List<List<CyPkRtrGPIONode>> m_ports = new List<List<CyPkRtrGPIONode>>();
        private readonly Dictionary<string, CyPkRtrNode> m_nodesDict = new Dictionary<string, CyPkRtrNode>();
        /// <summary>
        /// Same nodes as m_nodesDict but keyed by CyPkAnalogResultsDB.ConvertName of each name.
        /// </summary>
        private readonly Dictionary<string, CyPkRtrNode> m_advNameDict = new Dictionary<string, CyPkRtrNode>();
        private readonly List<CyPkRtrNode> m_dsiSwitches = new List<CyPkRtrNode>();
        private readonly List<CyPkRtrNode> m_sarSeqSwitches = new List<CyPkRtrNode>();

        internal CyPkAnalogRrg(CyPkAnalogMgr mgr)
        {
            m_mgr = mgr;
        }

        public IEnumerable<CyPkRtrNode> Nodes
        {
            get { return m_nodesDict.Values; }
        }

        /// <summary>
        /// Wraps the live list rather than a snapshot, so later RemoveDsiSwitch calls show through
        /// an already returned collection.
        /// </summary>
        public ReadOnlyCollection<CyPkRtrNode> DsiSwitches
        {
            get { return new ReadOnlyCollection<CyPkRtrNode>(m_dsiSwitches); }
        }

        public Dictionary<string, CyPkRtrNode> AdvNameDict
        {
            get { return m_advNameDict; }
        }

        public ReadOnlyCollection<CyPkPortWideConstraint> PortWideConstraints
        {
            get { return new ReadOnlyCollection<CyPkPortWideConstraint>(m_portWideConstraints); }
        }

        public ReadOnlyCollection<List<CyPkRtrGPIONode>> Ports
        {
            get { return new ReadOnlyCollection<List<CyPkRtrGPIONode>>(m_ports); }
        }

        /// <summary>
        /// Maps each DSI control field name to the counter shared by every switch or mux under that
        /// field; assigned in BuildRRG.
        /// </summary>
        public Dictionary<string, CyUseCounter> DsiCounters
        {
            get; private set;
        }

        /// <summary>
        /// Lists, for every DSI and FW counter, the nodes that share it; DisableWiresForGPIO uses
        /// it to reach all GPIOs grouped under one FW counter.
        /// </summary>
        public Dictionary<CyUseCounter, List<CyPkRtrNode>> NodesForCounter
        {
            get; private set;
        }

        public CyErr InitializeRRG()
        {
            // Each later stage runs only if the previous one succeeded, and AugmentGraph relies on
            // the counters and nodes already built.
            CyRsltOrErr<CyAnalogGraph> result = LoadAnalogGraph(m_mgr);

            if (result.IsOk)
            {
                CyErr error = BuildRRG(result.Value, out List<CyPkRtrGPIONode> gpios, out List<CyPkRtrSIORefNode> sioRefs);

                if (error.IsOk)
                {
                    error = PostProcessRRG(gpios, sioRefs);
                }

                if (error.IsOk)
                {
                    AugmentGraph();
                }
            }

            return result.Error;
        }

        #region Graph Initialization

        /// <summary>
        /// Get a node in the Rrg by name; returns false if node not found
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        internal bool TryGetNode(string name, out CyPkRtrNode node)
        {
            return m_nodesDict.TryGetValue(name, out node);
        }

        /// <summary>
        /// Read the analog graph from its xml file
        /// </summary>
        /// <param name="mgr"></param>
        /// <returns></returns>
        protected virtual CyRsltOrErr<CyAnalogGraph> LoadAnalogGraph(CyPkAnalogMgr mgr)
        {
            // Uses the file named by the chip's AnalogRRGFile parameter.
            return LoadAnalogGraph(mgr.MappedDesign.Chip.Params.AnalogRRGFile, mgr);
        }

        /// <summary>
        /// Read the analog graph from its xml file
        /// </summary>
        /// <param name="xmlFile"></param>
        /// <returns></returns>
        public static CyRsltOrErr<CyAnalogGraph> LoadAnalogGraph(string xmlFile, CyPkAnalogMgr mgr)
        {
            CyAnalogGraph retVal = null;
            CyErr err;

            // GarbeRiaFile.ReadFile reports failure through err; the stream is then parsed only
            // when the read succeeded.
            using (Stream stream = GarbeRiaFile.ReadFile(xmlFile, out err))
            {
                if (err.IsOk)
                {
                    using (var sr = new StreamReader(stream))
                    {
                        if (err.IsOk)
                        {
                            retVal = CyAnalogGraph.Parse(sr, out err);
                        }
                    }
                }
            }

            if (err.IsNotOk)
            {
                // A failure is reported to the fitter message manager and returned as an error
                // only when there is no manager or it is not quiet.
                if (mgr == null || !mgr.IsQuiet)
                {
                    CyAnalogMsgs.InvalidGraph(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, err.Message);
                    return new CyRsltOrErr<CyAnalogGraph>(err);
                }
            }

            return new CyRsltOrErr<CyAnalogGraph>(retVal);
        }

        private void AddNodeToList(CyPkRtrNode node)
        {
            // Dictionary.Add throws on a repeated key, so two nodes with the same name, or names
            // that convert to the same advanced name, cannot both be added.
            m_nodesDict.Add(node.Name, node);
            m_advNameDict.Add(CyPkAnalogResultsDB.ConvertName(node.Name), node);
        }

        private CyErr BuildRRG(CyAnalogGraph graph, out List<CyPkRtrGPIONode> gpios, out List<CyPkRtrSIORefNode> sioRefs)
        {
            // Temporary groupings from control name to nodes; SetSharedCounters later turns each
            // key into one shared use counter.
            var tempDsiSwitchDict = new Dictionary<string, List<CyPkRtrNode>>();
            var tempFwSwitchDict = new Dictionary<string, List<CyPkRtrNode>>();
            var tempFwDict = new Dictionary<string, List<CyPkRtrNode>>();

            CyBlockRegMap map = m_mgr.MappedDesign.Chip.DeviceNode.RegisterMap;
            // Numbers unnamed DSI-controlled switches so each gets a distinct field name and
            // therefore its own counter.
            int dsiCount = 0;
            gpios = new List<CyPkRtrGPIONode>();
            sioRefs = new List<CyPkRtrSIORefNode>();

            // Create switch nodes
            foreach (CyAnalogGraphSwitch switchNode in graph.Switches.Values)
            {
                var switchObj = new CyPkRtrSwitchNode(switchNode, map, m_mgr.UseStructWritesAtCodegen);
                SetCustomSwitchCost(switchObj);
                AddNodeToList(switchObj);

                if (switchNode.IsDSIControlled)
                {
                    string fieldName = switchNode.DsiControl;
                    if (string.IsNullOrEmpty(fieldName))
                    {
                        // For example, the first two switches with no DsiControl become
                        // "dsi_auto_ctrl[0]" and "dsi_auto_ctrl[1]".
                        fieldName = $"dsi_auto_ctrl[{dsiCount++}]";
                    }
                    tempDsiSwitchDict.AddToList(fieldName, switchObj);
                    m_dsiSwitches.Add(switchObj);
                }

                if (switchObj.IsSarSeqControlled)
                {
                    m_sarSeqSwitches.Add(switchObj);
                }

                if (!string.IsNullOrEmpty(switchNode.FwControl))
                {
                    tempFwSwitchDict.AddToList(switchNode.FwControl, switchObj);
                }
            }

            // Create mux nodes
            foreach (CyAnalogGraphMux muxNode in graph.Muxes.Values)
            {
                CyPkRtrNode muxObj = new CyPkRtrMuxNode(muxNode);
                AddNodeToList(muxObj);

                if (muxNode.IsHwControlled)
                {
                    // Hardware-controlled muxes are keyed by register and bit joined with an
                    // underscore, so muxes on the same register bit share a DSI counter.
                    tempDsiSwitchDict.AddToList(muxNode.HwRegister + "_" + muxNode.HwBit, muxObj);
                    m_dsiSwitches.Add(muxObj);
                }
            }

            {
                CyPinPackage ppkg = m_mgr.MappedDesign.Chip.DeviceNode.PinPackage;

                // Create term nodes
                foreach (CyAnalogGraphTerm termNode in graph.Terms.Values)
                {
                    CyPkRtrNode termObj;

                    if (termNode.BlockName == "IO") // IO block
                    {
                        string name = termNode.Name;

                        // Port and pin come from the terminal name and index m_ports.
                        CyPkRtrGPIONode.ParsePortPin(name, out int port, out int pin);

                        // make sure it is filled in, since edges will need the port pins
                        // there might be some ports for blocks that don't exist
                        while (m_ports.Count <= port)
                        {
                            m_ports.Add(new List<CyPkRtrGPIONode>());
                        }

                        // add extra nodes for starting at an offset
                        while (m_ports[port].Count <= pin)
                        {
                            m_ports[port].Add(null);
                        }

                        termObj = m_ports[port][pin] = new CyPkRtrGPIONode(termNode, port, pin);
                        gpios.Add(termObj as CyPkRtrGPIONode);

                        CyPad pad = ppkg.GetPad(port, pin);
                        CyPin master = m_mgr.GetMasterPin(pad);

                        // GPIOs whose pads map to the same master pin are grouped by its name so
                        // they later share one FW counter.
                        if (master != null)
                        {
                            tempFwDict.AddToList(master.Name, termObj);
                        }
                    }
                    else
                    {
                        termObj = new CyPkRtrNode(termNode, CyPkRtrNodeType.TERM, termNode.Direction);
                    }

                    AddNodeToList(termObj);
                }

                // Create SIORef nodes
                foreach (CyAnalogGraphSIORef refNode in graph.SIORefs.Values)
                {
                    CyPkRtrSIORefNode sioRefObj = new CyPkRtrSIORefNode(refNode);
                    sioRefs.Add(sioRefObj);
                    AddNodeToList(sioRefObj);
                }

                /*********************************************/
                /***   Create wire and permute nodes       ***/
                /*********************************************/
                foreach (CyAnalogGraphWire wireNode in graph.Wires.Values)
                {
                    CyPkRtrNode wireObj = new CyPkRtrNode(wireNode, CyPkRtrNodeType.WIRE);
                    SetCustomWireCost(wireObj);
                    AddNodeToList(wireObj);
                }

                foreach (CyAnalogGraphPermute permuteNode in graph.Permutes.Values)
                {
                    CyPkRtrPermuteNode permuteObj = new CyPkRtrPermuteNode(permuteNode);
                    AddNodeToList(permuteObj);
                }

                /*********************************************/
                /***   Create edges                        ***/
                /*********************************************/
                foreach (CyAnalogGraphEdge edgeIter in graph.Edges)
                {
                    CyPkRtrNode node1Obj = m_nodesDict[edgeIter.Node1.Name];
                    CyPkRtrNode node2Obj = m_nodesDict[edgeIter.Node2.Name];

                    // Create a bidirectional CyPkRtrEdge tied to the two nodes
                    CyPkRtrEdge.Create(node1Obj, node2Obj, true);
                }

                // Must be created before SetSharedCounters, which records every group into it.
                NodesForCounter = new Dictionary<CyUseCounter, List<CyPkRtrNode>>();
                DsiCounters = SetSharedCounters(tempDsiSwitchDict, CyUseCounterType.DSI);
                // Only the DSI counter map is kept; the FW maps are reachable only through node
                // counters and NodesForCounter.
                SetSharedCounters(tempFwSwitchDict, CyUseCounterType.FW);
                SetSharedCounters(tempFwDict, CyUseCounterType.FW);

                return CyErr.Ok;
            }
        }

        // ok, so more explanation in here won't hurt - is a catch-all for things we can't get by running
        // dsiNameMapper after this.  The problem is where RRG is assuming that all connection points have a muxbus
        // associated with, when actually some can simply be miscellaneous nets.  eventually, this could be where an
        // analogGlobal route is.  If one of these things is connected to an unconnected point, then it should be
        // marked disabled for pathfinding.
        /// <summary>
        /// Augment Graph - which gets values after the DsiNameMapper gets executed
        /// </summary>
        protected virtual void AugmentGraph()
        {
            // Removing a switch only changes m_dsiSwitches and the switch itself, so iterating the
            // node dictionary here is unaffected.
            foreach (CyPkRtrNode node in Nodes)
            {
                if (node is CyPkRtrSwitchNode switchNode && switchNode.IsDsiControlled)
                {
                    m_mgr.PortPinForDSI(switchNode, out int port, out int pin);
                    // A negative port means the switch has no port pin mapping and is left alone.
                    if (port >= 0)
                    {
                        // For pin 5 this gives "out<5>", the DSI location name looked up on the IO
                        // block of that port.
                        string expected = "out<" + pin + ">";

                        // check to see if it can actually be connected up
                        if (m_mgr.MappedDesign.Chip.Params.LocationOnDSI("IO", port, expected) == null)
                        {
                            RemoveDsiSwitch(switchNode);
                        }
                    }
                }
            }
        }

        private void CreatePortWideConstraints(IEnumerable<CyPkRtrGPIONode> gpios)
        {
            foreach (CyPkRtrGPIONode gpioNode in gpios)
            {
                // Grows the list up to the highest port seen; GPIOs on ports 0 and 2 yield
                // constraints for indices 0, 1 and 2.
                while (m_portWideConstraints.Count <= gpioNode.Port)
                {
                    m_portWideConstraints.Add(CreatePortWideConstraint(m_portWideConstraints.Count));
                }
            }
        }

        internal void ResetPortWideConstraints()
        {
            for (int i = 0; i < m_portWideConstraints.Count; i++)
            {
                // Replaces each constraint with a fresh one without changing how many there are.
                m_portWideConstraints[i] = CreatePortWideConstraint(i);
            }
        }

        private CyErr PostProcessRRG(List<CyPkRtrGPIONode> gpios, List<CyPkRtrSIORefNode> sioRefs)
        {
            CyErr error = CyErr.Ok;

            // Runs after BuildRRG because DisableWiresForGPIO reads node FW counters and
            // NodesForCounter, and before MarkGPIOWires, which only marks wires of GPIOs still
            // enabled.
            DisableUsedGPIOs(m_mgr);
            MarkGPIOWires(gpios);
            // Must come before CreateUserIO and UpdatePortValidity, which index
            // m_portWideConstraints by GPIO port.
            CreatePortWideConstraints(gpios);
            HookupSIOReferences();
            MarkRestrictedWires();

            var ioCells = new List<CyPkIOCell>();
            var sios = new List<CyPkSIORef>();

            foreach (CyComp comp in m_mgr.MappedDesign.CompMgr)
            {
                var ioCell = comp as CyPkIOCell;
                var sio = comp as CyPkSIORef;
                if (ioCell != null)
                {
                    ioCells.Add(ioCell);
                }

                if (sio != null)
                {
                    sios.Add(sio);
                }
            }

            // put fixed components first
            ioCells.Sort((item1, item2) => item2.IsFixed.CompareTo(item1.IsFixed));
            sios.Sort((item1, item2) => item2.IsFixed.CompareTo(item1.IsFixed));

            foreach (CyPkIOCell ioCell in ioCells)
            {
                CreateUserIO(gpios, ioCell);
            }

            foreach (CyPkSIORef sioRef in sios)
            {
                CreateUserSIOVref(sioRefs, sioRef);
            }

            // Passing null applies the constraints without recording locked edges.
            foreach (List<CyPkRtrGPIONode> port in m_ports)
            {
                UpdatePortValidity(port, null);
            }

            return error;
        }

        private void CreateUserSIOVref(List<CyPkRtrSIORefNode> sioRefs, CyPkSIORef sioRef)
        {
            var userSIORef = new CyPkRtrUSERSIORefNode(sioRef);
            AddNodeToList(userSIORef);

            // Only a fixed SIO reference gets edges; an unfixed one is added as a node with no
            // connections.
            foreach (CyPkRtrSIORefNode vrefNode in sioRefs)
            {
                if (sioRef.IsFixed)
                {
                    CyPkIOCell io1 = sioRef.GetIO(0);
                    CyPkIOCell io2 = sioRef.GetIO(1);

                    CyPkRtrGPIONode gpio1 = vrefNode.GPIO0;
                    CyPkRtrGPIONode gpio2 = vrefNode.GPIO1;

                    // Connects when both IOs match the vref's two GPIOs, or, for a reference with
                    // a single IO, when that IO matches the vref's second GPIO.
                    if ((m_mgr.PlacementMatchesGPIO(gpio1, io1) && m_mgr.PlacementMatchesGPIO(gpio2, io2)) ||
                        (io2 == null && m_mgr.PlacementMatchesGPIO(gpio2, io1)))
                    {
                        CyPkRtrEdge.Create(userSIORef, vrefNode, true);
                    }
                }
            }
        }

        private void CreateUserIO(List<CyPkRtrGPIONode> gpios, CyPkIOCell ioCell)
        {
            CyPkRtrNode ioObj = new CyPkRtrUSERIONode(ioCell);
            AddNodeToList(ioObj);

            // A fixed cell connects only to its own GPIO unless the no-fixed-pins option is set,
            // in which case it is treated like an unfixed cell.
            if (ioCell.IsFixed && !m_mgr.Options.IsCustomArgSet(CyP3FitOptions.DS_NO_FIXED_PINS))
            {
                var loc = (CyPkIOBoxLocation)ioCell.Location;

                string gpioName = CyAnalogGraphTerm.MakeGPIOName(loc.RealPortId, loc.IoId);

                // Search through gpios for match to name and connect to it
                for (int i = 0; i < gpios.Count; i++)
                {
                    if (gpios[i].Name == gpioName)
                    {
                        CyPkRtrNode gpio = gpios[i];
                        CyPkRtrEdge.Create(ioObj, gpios[i], true);
                        // Removing the matched GPIO from the shared list keeps cells processed
                        // later from gaining an edge to it.
                        gpios.RemoveAt(i);
                        // by default want to disable wires
                        // if one wire needs it (multiple terminal case), that'll come through on hookupSIORefs code
                        CyPkRtrGPIONode gpioNode = (CyPkRtrGPIONode)gpio;
                        // Wires stay enabled only when the cell's analog terminal has two or more
                        // targets.
                        if (ioCell.AnalogTerminal == null || ioCell.AnalogTerminal.NumTargets < 2)
                        {
                            DisableWiresForGPIO(gpioNode.Port, gpioNode.Pin);
                        }
                        // Registers the cell at its pin in its port's constraint so later CanAdd
                        // checks see the occupied pin.
                        m_portWideConstraints[gpioNode.Port].Add(ioCell, gpioNode.Pin);
                        return;
                    }
                }

                // the fixed location names a GPIO that doesn't exist on this part - nothing to connect
                return;
            }

            CyPinPackage pkg = m_mgr.MappedDesign.Chip.DeviceNode.PinPackage;
            // An unfixed cell gets an edge to every remaining GPIO whose pad has the required IO
            // capabilities, or to any GPIO whose pad the package lacks.
            foreach (CyPkRtrGPIONode gpio in gpios)
            {
                CyPad p = pkg.GetPad(gpio.Port, gpio.Pin);
                if (p != null)
                {
                    if (p.HasIoCapability(ioCell.RequiredCapabilities))
                    {
                        CyPkRtrEdge.Create(ioObj, gpio, true);
                    }
                }
                else
                {
                    CyPkRtrEdge.Create(ioObj, gpio, true);
                }
            }
        }

        /// <summary>
        /// For certain table special cases this can be called in base classes implementing CyPkAnalogRrg
        /// </summary>
        /// <param name="switchNode"></param>
        /// <returns>true if the switch node was removed from the DSI switch list otherwise false</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool RemoveDsiSwitch(CyPkRtrSwitchNode switchNode)
        {
            // Clears the switch's own DSI flag as well as dropping it from the list; the return
            // value reports only the list removal.
            switchNode.RemoveDsiControlled();
            return m_dsiSwitches.Remove(switchNode);
        }

        #endregion

        public Dictionary<KeyValuePair<int, int>, CyPkIOCell> GatherIOCellsByPort(out Dictionary<CyCompDef, List<CyPkCell>> otherCells)
        {
            // Convenience overload that discards the set of unfixed pins.
            return GatherIOCellsByPort(out otherCells, out ISet<CyPkIOCell> unfixedPins);
        }

        public Dictionary<KeyValuePair<int, int>, CyPkIOCell> GatherIOCellsByPort(out Dictionary<CyCompDef, List<CyPkCell>> otherCells, out ISet<CyPkIOCell> unfixedPins)
        {
            var retVal = new Dictionary<KeyValuePair<int, int>, CyPkIOCell>();
            otherCells = new Dictionary<CyCompDef, List<CyPkCell>>();
            unfixedPins = new HashSet<CyPkIOCell>();

            // Non-IO cells are grouped by component definition; unfixed IO cells go only into
            // unfixedPins.
            foreach (CyPkCell cell in m_mgr.MappedDesign.CompMgr)
            {
                var ioCell = cell as CyPkIOCell;
                if (ioCell == null)
                {
                    otherCells.AddToList(cell.CompDef, cell);
                }
                else
                {
                    if (!ioCell.IsFixed)
                    {
                        unfixedPins.Add(ioCell);
                        continue;
                    }

                    var loc = (CyPkIOBoxLocation)ioCell.Location;
                    var port = new KeyValuePair<int, int>(loc.RealPortId, loc.IoId);

                    // Keyed by real port and IO id; a later fixed cell at the same location
                    // replaces an earlier one.
                    retVal[port] = ioCell;
                }
            }

            return retVal;
        }

        private void DisableUsedGPIOs(CyPkAnalogMgr mgr)
        {
            // Disable all the used ones
            foreach (CyPkRtrNode node in Nodes)
            {
                if (node is CyPkRtrGPIONode gpio)
                {
                    CyPkAnalogUtils.PinState pinState = mgr.GetGPIOAvailability(gpio.Port, gpio.Pin);
                    // Any state other than AVAIL disables the GPIO node, but only BURNED also cuts
                    // its wires.
                    if (pinState != CyPkAnalogUtils.PinState.AVAIL)
                    {
                        gpio.Enabled = false;

                        // BURNED gpios are not allowed to run to inputs or outputs
                        if (pinState == CyPkAnalogUtils.PinState.BURNED)
                        {
                            DisableWiresForGPIO(gpio.Port, gpio.Pin);
                        }
                    }
                }
            }
        }

        internal void DisableWiresForGPIO(int portNum, int pinNum)
        {
            CyPad pad = m_mgr.MappedDesign.Chip.DeviceNode.PinPackage.GetPad(portNum, pinNum);

            if (pad != null)
            {
                foreach (CyPad otherPad in m_mgr.GetConnectedPads(pad))
                {
                    if (pad.IsPortPin)
                    {
                        string name = CyAnalogGraphTerm.MakeGPIOName(pad.Port, pad.PortPin);
                        // The indexer throws if the pad's GPIO node was not created.
                        CyPkRtrNode node = m_nodesDict[name];

                        // When the GPIO's FW counter has a node group, every GPIO in that group
                        // has its wires cut; otherwise only this one does.
                        if (!NodesForCounter.TryGetValue(node.Counters[CyUseCounterType.FW], out List<CyPkRtrNode> list))
                        {
                            list = new List<CyPkRtrNode>(new[] { node });
                        }

                        foreach (CyPkRtrNode gpio in list)
                        {
                            foreach (CyPkRtrEdge edge in gpio.BidirEdges)
                            {
                                CyPkRtrNode testWire = CyPkRtrEdge.GetOtherNode(edge, gpio);
                                // Only edges leading to wire nodes are disabled, together with the
                                // wire node itself; edges to other node kinds stay.
                                if (testWire.IsWire)
                                {
                                    edge.Enabled = false;
                                    testWire.Enabled = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        private static void MarkGPIOWires(IEnumerable<CyPkRtrGPIONode> gpios)
        {
            // Mark any wires that touch GPIOs so that we can warn the user if they try to radically
            // relocate a pin across halves of the analog muxbus
            foreach (CyPkRtrGPIONode gpio in gpios)
            {
                if (gpio.Enabled)
                {
                    // Only the first wire found among a GPIO's outgoing edges is marked, because
                    // of the break below.
                    for (int i = 0; i < gpio.NumEdgesOut; i++)
                    {
                        CyPkRtrEdge edge = gpio.GetEdgeOut(i);
                        CyPkRtrNode node = CyPkRtrEdge.GetOtherNode(edge, gpio);
                        if (node.IsWire)
                        {
                            node.IsGPIOWire = true;
                            break;
                        }
                    }
                }
            }
        }

        private void HookupSIOReferences()
        {
            foreach (CyPkRtrNode node in Nodes)
            {
                if (node is CyPkRtrSIORefNode sioRefNode)
                {
                    // Each SIO reference node resolves its GPIO nodes by name from the full node
                    // dictionary.
                    sioRefNode.HookupGPIONodes(m_nodesDict);
                }
            }
        }

        private void MarkRestrictedWires()
        {
            // Mark any wires that are on restricted terminals.  Those restricted nodes will
            // govern when they are turned off
            foreach (CyPkRtrNode node in Nodes)
            {
                // IsRestrictedTerm is false in this class, so only subclasses that override it
                // mark any wires.
                if (node.IsATerminal && IsRestrictedTerm(node))
                {
                    CyPkRtrNode wire = CyPkRtrNode.FindWireOnTerminal(node);
                    ProcessRestrictedTerm(wire, node);
                }
            }
        }

        internal void UpdatePortValidity(List<CyPkRtrGPIONode> port, ISet<CyPkRtrEdge> lockedEdgesPerIter)
        {
            // UpdatePortValidity gets called post routing, every time post routing.
            // Edges from user IOs to GPIOs that the port wide constraint can't accept are disabled,
            // so applying a port constraint here pre-fills the container with the error you want.
            foreach (CyPkRtrGPIONode gpioObj in port)
            {
                // Examines every edge of each GPIO, ignoring the edges to non-user-IO nodes.
                foreach (CyPkRtrEdge edgeObj in gpioObj.AllEdges)
                {
                    CyPkRtrNode otherObj = CyPkRtrEdge.GetOtherNode(edgeObj, gpioObj);

                    // no-op for not user ioobjs
                    if (otherObj.IsUserIO)
                    {
                        var userIOObj = otherObj as CyPkRtrUSERIONode;
                        CyPkIOCell iocell = userIOObj.IoCell;

                        // Asks the GPIO's port constraint whether this IO cell may take this pin;
                        // a refusal disables the edge so routing cannot use it.
                        CyErr err = m_portWideConstraints[gpioObj.Port].CanAdd(iocell, gpioObj.Pin, null);

                        if (err.IsNotOk)
                        {
                            if (lockedEdgesPerIter != null)
                            {
                                // Lets a post-routing caller collect the edges disabled in this
                                // pass.
                                lockedEdgesPerIter.Add(edgeObj);
                            }
                            edgeObj.Enabled = false;
                        }
                    }
                }
            }
        }

        protected virtual void ProcessRestrictedTerm(CyPkRtrNode termWire, CyPkRtrNode outputTerm)
        {
            // Created lazily so a wire without restricted terminals keeps a null set.
            if (termWire.AssociatedTerminals == null)
            {
                termWire.AssociatedTerminals = new HashSet<CyPkRtrNode>();
            }

            termWire.AssociatedTerminals.Add(outputTerm);
        }

        protected virtual bool IsRestrictedTerm(CyPkRtrNode node)
        {
            return false;
        }

        /// <summary>
        /// Hook for subclasses, called on each wire before it is added; it does nothing here.
        /// </summary>
        protected virtual void SetCustomWireCost(CyPkRtrNode wire)
        {
        }

        /// <summary>
        /// Hook for subclasses, called on each switch before it is added; it does nothing here.
        /// </summary>
        protected virtual void SetCustomSwitchCost(CyPkRtrNode switchNode)
        {
        }

        private Dictionary<string, CyUseCounter> SetSharedCounters(Dictionary<string, List<CyPkRtrNode>> dict, CyUseCounterType counterType)
        {
            var retVal = new Dictionary<string, CyUseCounter>();

            foreach (KeyValuePair<string, List<CyPkRtrNode>> tempDsiSwitchPair in dict)
            {
                string name = tempDsiSwitchPair.Key;
                List<CyPkRtrNode> nodes = tempDsiSwitchPair.Value;

                // One counter per key, set on each node of that key's group for the given counter
                // type, so every node under the same control name shares one counter.
                var counter = new CyUseCounter(name, counterType);
                retVal[name] = counter;

                foreach (CyPkRtrNode node in nodes)
                {
                    node.Counters[counterType] = counter;
                }

                // Stores the same list object built in BuildRRG, so NodesForCounter shares it.
                NodesForCounter[counter] = nodes;
            }

            return retVal;
        }

        public static string GetBlockName(string nodeName)
        {
            // Returns the second-to-last dot-separated segment: "a.b.c" gives "b", "a.b" gives
            // "a", and a name without dots gives an empty string.
            string[] ary = nodeName.Split('.');
            if (ary.Length <= 1)
            {
                return string.Empty;
            }
            return ary[ary.Length - 2];
        }
    }
}
