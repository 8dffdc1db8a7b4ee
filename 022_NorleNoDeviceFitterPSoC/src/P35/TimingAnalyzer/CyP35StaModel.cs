/*
 * Builds the P35 static timing graph: InitTimingParams loads the delay tables, then
 * CreateComponent turns each mapped cell into graph nodes and edges according to its kind.
 * CreateClocks stores the global clock bus node in ClkBus, and the interrupt, DRQ and IO builders
 * feed their clock pins from that node with zero delay. IO delays come from a per-pin table when
 * it has an entry for the pin. Otherwise they come from the global IO table, where a voltage
 * threshold of 3 picks one of two corner values. CreateLibertyModel asserts that the loaded
 * parameters exist, so InitTimingParams has to succeed before it is called.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Globalization;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.P35.Mapped;

namespace NorleNo.Device.FitterPSoC.P35.TimingAnalyzer
{
    /// <summary>
    /// Adds device-specific cell builders and IO delay lookups on top of CyPkStaModel, which is the
    /// base that supplies Graph, Params, DB and ClkBus.
    /// </summary>
    internal class CyP35StaModel : CyPkStaModel
    {
        /// <summary>
        /// Global IO delay table, keyed by IO parameter and filled by InitTimingParams; it stays
        /// unset if loading fails.
        /// </summary>
        IDictionary<CyP3IOParam, CyStaDelay> m_ioParam;
        /// <summary>
        /// Per-pin IO delays; InitTimingParams swaps a missing table for an empty one, so later
        /// code can test its Count without a null check.
        /// </summary>
        IDictionary<CyP3IOPerPinParam, CyStaDelay> m_ioPerPinParam;

        public CyP35StaModel(CyPkDB db, CyStaCondition condition, TextWriter rptFile)
            : base(db, condition, rptFile)
        {
            
        }

        /// <summary>
        /// The global clock bus node serves as the default clock, so this is null until
        /// CreateClocks has matched that port.
        /// </summary>
        public override CyGraphNode<CyStaNode, CyStaEdge> DefaultClock
        {
            get { return ClkBus; }
        }

        public override string MasterClockId
        {
            get { return "61737EF6-3B74-48f9-8B91-F7473A442AE7"; }
        }

        /// <summary>
        /// Loads the timing file for the current operating condition and the device, then pulls
        /// each named parameter group out of it.
        /// </summary>
        public override CyErr InitTimingParams()
        {
            string fileFound;
            CyErr err = CyStaParamUtil.LoadTimingInfo(OperatingCondition, DB.MappedDesign.Chip.DeviceNode,
                out fileFound, out m_params);

            // On failure it returns before any table is filled, so every m_*Param field keeps its
            // previous value.
            if (err.IsNotOk)
            {
                return err;
            }

            // The loaded file decides the effective condition, which replaces the one passed to
            // the constructor.
            OperatingCondition = this.m_params.Condition;

            m_mcParam = Params.GetParamDict<CyPkMcParam>("Macrocell");
            m_drqParam = Params.GetParamDict<CyPkDrqParam>("Drq");
            m_statParam = Params.GetParamDict<CyPkStatParam>("Status");
            m_ctlParam = Params.GetParamDict<CyPkCtlParam>("Control");
            m_ioParam = Params.GetParamDict<CyP3IOParam>("IO");
            m_ioPerPinParam = Params.GetParamDict<CyP3IOPerPinParam>("IO_PerPin");
            // Only the per-pin group gets an empty default; the other groups are stored exactly as
            // GetParamDict returns them.
            if (m_ioPerPinParam == null)
            {
                m_ioPerPinParam = new Dictionary<CyP3IOPerPinParam, CyStaDelay>();
            }
            m_clkRstParam = Params.GetParamDict<CyPkClkRstParam>("ClockReset");
            
            return err;
        }

        public override ICyStaLibertyModel CreateLibertyModel(ICyLibertyGenerator libFile, CyStaDesign design)
        {
            // Params is set only by a successful InitTimingParams, so this assertion enforces that
            // call order.
            Trace.Assert(Params != null);
            return new CyP35StaLibertyModel(libFile, design, DB.MappedDesign.Chip.Params, Params);
        }

        /// <summary>
        /// Sends each cell to its builder by component definition name; names not listed here go to
        /// the base class.
        /// </summary>
        protected override void CreateComponent(CyStaComp comp)
        {
            switch (comp.CompDefName)
            {
                case "iocell":
                    CreateIO(comp);
                    break;
                case "datapathcell":
                    // The datapath builder receives the DP and ClockReset groups, fetched again
                    // from Params for each cell, and adds its own nodes to the shared Graph.
                    CyPkStaDatapathModel datapathModel =
                        new CyPkStaDatapathModel(Params.GetParamDict<CyPkDpParam>("DP"),
                                                  Params.GetParamDict<CyPkClkRstParam>("ClockReset"),
                                                  Graph,
                                                  comp);
                    datapathModel.Generate();
                    break;
                case "interrupt":
                    CreateInterrupt(comp);
                    break;
                case "drqcell":
                    {
                        CreateDrq(comp);
                        break;
                    }
                case "dsmodcell":
                    {
                        CreateDsmod(comp);
                        break;
                    }
                case "decimatorcell":
                    {
                        CreateDecimator(comp);
                        break;
                    }
                // Nothing is built for clock block cells here; the CreateClocks override builds
                // their nodes.
                case "clockblockcell":
                    break;
                default:
                    base.CreateComponent(comp);
                    break;
            }
        }

        /// <summary>
        /// Builds the generic fixed-function block and then adds zero-delay edges for the
        /// modulator's decimator clock fan-out, its four data outputs and its reset input.
        /// </summary>
        private void CreateDsmod(CyStaComp staComp)
        {
            CreateGenericFFB(staComp);

            CyPkDsModCell dsModCell = staComp.MappedComp as CyPkDsModCell;
            CyStaPort decClock = staComp.GetPort(dsModCell.MyCompDef.DecClock.Name);
            // A target gets an edge only when its entry in the signal's Targets map is empty, and
            // its node is created first if it does not exist yet.
            foreach (CyStaPort target in decClock.Signal.Targets.Keys)
            {
                if (decClock.Signal.Targets[target].Count == 0)
                {
                    CyGraphNode<CyStaNode, CyStaEdge> toNode = target.Node ?? Graph.CreateNode(target.Comp,
                                                                                               target,
                                                                                               ("." + target.Name));
                    Graph.CreateEdge(decClock.Node, toNode, 0, 0, target);
                }
            }

            // The four data ports are looked up by the data port name followed by "_0" to "_3".
            for (int i = 0; i < 4; i++)
            {
                CyStaPort moddat = staComp.GetPort(dsModCell.MyCompDef.Moddat.Name + "_" + i);
                foreach (CyStaPort target in moddat.Signal.Targets.Keys)
                {
                    if (moddat.Signal.Targets[target].Count == 0)
                    {
                        CyGraphNode<CyStaNode, CyStaEdge> toNode = target.Node ?? Graph.CreateNode(target.Comp,
                                                                                                target,
                                                                                                ("." + target.Name));
                        Graph.CreateEdge(moddat.Node, toNode, 0, 0, target);
                    }
                }
            }

            CyStaPort resetDec = staComp.GetPort(dsModCell.MyCompDef.ResetDec.Name);
            // Reset is an input, so the edge runs from the driving signal's source into this port,
            // and only when a signal is attached.
            if (resetDec.Signal != null)
            {
                if (resetDec.Signal.Targets[resetDec].Count == 0)
                {
                    CyStaPort parent = resetDec.Signal.Source;
                    CyGraphNode<CyStaNode, CyStaEdge> fromNode = parent.Node ?? Graph.CreateNode(parent.Comp, parent,
                                                                                              ("." + parent.Name));
                    Graph.CreateEdge(fromNode, resetDec.Node, 0, 0, resetDec);
                }
            }
        }

        /// <summary>
        /// Builds the generic fixed-function block, then adds zero-delay edges: out of the reset
        /// output to its targets, and into the four data inputs and the analog clock input from
        /// their sources.
        /// </summary>
        private void CreateDecimator(CyStaComp staComp)
        {
            CreateGenericFFB(staComp);

            CyPkDecimatorCell decimator = staComp.MappedComp as CyPkDecimatorCell;
            CyStaPort modReset = staComp.GetPort(decimator.MyCompDef.Modreset.Name);
            foreach (CyStaPort target in modReset.Signal.Targets.Keys)
            {
                if (modReset.Signal.Targets[target].Count == 0)
                {
                    CyGraphNode<CyStaNode, CyStaEdge> toNode = target.Node ?? Graph.CreateNode(target.Comp,
                                                                                               target,
                                                                                               ("." + target.Name));
                    Graph.CreateEdge(modReset.Node, toNode, 0, 0, target);
                }
            }

            for (int i = 0; i < 4; i++)
            {
                CyStaPort moddat = staComp.GetPort(decimator.MyCompDef.Moddat.Name + "_" + i);
                // Inputs look up their own entry in Targets, and an edge from the source node is
                // added only when that entry is empty.
                if (moddat.Signal.Targets[moddat].Count == 0)
                {
                    CyStaPort parent = moddat.Signal.Source;
                    CyGraphNode<CyStaNode, CyStaEdge> fromNode = parent.Node ?? Graph.CreateNode(parent.Comp,
                                                                                              parent,
                                                                                              ("." + parent.Name));
                    Graph.CreateEdge(fromNode, moddat.Node, 0, 0, moddat);
                }
            }

            CyStaPort aClock = staComp.GetPort(decimator.MyCompDef.Aclock.Name);
            if (aClock.Signal.Targets[aClock].Count == 0)
            {
                CyStaPort parent = aClock.Signal.Source;
                CyGraphNode<CyStaNode, CyStaEdge> fromNode = parent.Node ?? Graph.CreateNode(parent.Comp,
                                                                                          parent,
                                                                                          ("." + parent.Name));
                Graph.CreateEdge(fromNode, aClock.Node, 0, 0, aClock);
            }
        }

        /// <summary>
        /// Creates one node per clock block port: unmapped ports get a plain node, outputs become
        /// clock sources and inputs are marked Output.
        /// </summary>
        protected override void CreateClocks(CyStaComp staComp)
        {
            CyPkClockBlockCell mappedClock = staComp.MappedComp as CyPkClockBlockCell;
            CyP3CompDefClockBlockCell compDef = (CyP3CompDefClockBlockCell)((CyComp)mappedClock).CompDef;
            CyPortDef clkBusGlb = compDef.ClkBusGlb;
            foreach (CyStaPort port in staComp.Ports.Values)
            {
                string nodeName = "." + port.Name;
                if (port.MappedPort == null)
                {
                    Graph.CreateNode(staComp, port, nodeName);
                    continue;
                }

                if (port.Direction == CyDirection.Output)
                {
                    CyGraphNode<CyStaNode, CyStaEdge> n = Graph.CreateClockSourceNode(staComp,
                                                                port,
                                                                (CyP35ClockInfo)mappedClock.GetClockInfo(port.MappedPort),
                                                                nodeName);
                    // An output with no clock info is treated as an Input node and not as a clock
                    // source.
                    n.Data.Kind = n.Data.ClockInfo != null ? CyStaNodeKind.ClockSource : CyStaNodeKind.Input;
                    n.Data.Signal = port.Signal;
                    // The output whose port definition is the global clock bus is stored in
                    // ClkBus, which later builders use as the source of their clock edges.
                    if (port.PortDef == clkBusGlb.Name)
                    {
                        ClkBus = n;
                    }
                }
                else
                {
                    CyGraphNode<CyStaNode, CyStaEdge> n = Graph.CreateClockSourceNode(staComp,
                                                                port,
                                                                (CyP35ClockInfo)mappedClock.GetClockInfo(port.MappedPort),
                                                                nodeName);
                    n.Data.Kind = CyStaNodeKind.Output;
                    n.Data.Signal = port.Signal;
                }
            }
            // When no output matched the global bus, the bus port is created as an output and
            // given a node marked Input.
            if (ClkBus == null)
            {
                CyStaPort port = staComp.GetOrCreatePort(compDef.ClkBusGlb.Name, CyDirection.Output);
                CyGraphNode<CyStaNode, CyStaEdge> n = Graph.CreateNode(staComp, port, "." + port.Name);
                n.Data.Kind = CyStaNodeKind.Input;
            }
        }

        /// <summary>
        /// Gives the interrupt cell a clock pin driven by ClkBus with zero delay and, when its
        /// interrupt port carries a signal, a register node clocked by that pin.
        /// </summary>
        private void CreateInterrupt(CyStaComp staComp)
        {
            CyPkInterruptCell interrupt = staComp.MappedComp as CyPkInterruptCell;
            CyPkCompDefInterruptCell compDef = interrupt.MyCompDef;
            
            CyStaPort clock = staComp.GetOrCreatePort("clock", CyDirection.Input);
                
            CyGraphNode<CyStaNode, CyStaEdge> clockPin = Graph.CreateNode(staComp, clock, "." + clock.Name);
            clockPin.Data.Kind = CyStaNodeKind.ClockPin;
                
            // ClkBus must already be set by CreateClocks, because this edge starts from it.
            Graph.CreateEdge(ClkBus, clockPin, 0, clock);
                
            CyStaPort interruptPort;
            if (staComp.Ports.TryGetValue(compDef.Interrupt.Name, out interruptPort) && interruptPort.Signal != null)
            {
                // The register node has zero setup and hold and is tagged Interrupt, with the
                // clock pin recorded as its associated clock.
                CyGraphNode<CyStaNode, CyStaEdge> interruptNode = Graph.CreateRegNode(staComp, interruptPort, ".interrupt",
                                                                                      clockPin, false, 0, 0);
                interruptNode.Data.Kind = CyStaNodeKind.Interrupt;
                interruptNode.Data.AssociatedClock = clockPin;
            }
        }

        /// <summary>
        /// Builds the DRQ cell's timing: the clock pin comes from ClkBus, the DRQ input reaches a
        /// register or sync stage through a per-channel delay, and the termination input ends at an
        /// interrupt-style register node.
        /// </summary>
        private void CreateDrq(CyStaComp staComp)
        {
            CyPkDrqCell drq = staComp.MappedComp as CyPkDrqCell;
            CyPkCompDefDrqCell compDef = drq.MyCompDef;

            // Create Nodes
            Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> drqNodes =
                        new Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>>();


            // The IDMUX configuration bits decide whether the DRQ stage is modelled as a register
            // with setup checking or as a sync stage.
            bool checkSetupandHoldTimeFortermination_out = GetNeedToCheckDrqSetupHold(drq);

            int id = ((CyPkDrqBox)drq.Carrier).Location.DrqId;

            CyStaPort clockPort = staComp.GetOrCreatePort("clock", CyDirection.Input);
            // The clock port entry is set to null here, because its node is created directly below
            // and is not taken from the map.
            drqNodes[clockPort.Name] = null;


            CyGraphNode<CyStaNode, CyStaEdge> clockPin = Graph.CreateNode(staComp, clockPort, ".clock");
            clockPin.Data.Kind = CyStaNodeKind.ClockPin;
            CyGraphNode<CyStaNode, CyStaEdge> drqDataIn = CreateInternalPortNode(Graph, staComp,
                                                                                    compDef.Drq.Name, drqNodes);
            CyGraphNode<CyStaNode, CyStaEdge> terminationIn = CreateInternalPortNode(Graph, staComp,
                                                                                      compDef.Termin.Name, drqNodes);
            Graph.CreateEdge(ClkBus, clockPin, 0, clockPort);
            

            CyGraphNode<CyStaNode, CyStaEdge> drqDataOut;
            CyGraphNode<CyStaNode, CyStaEdge> terminationout;
            if (checkSetupandHoldTimeFortermination_out)
            {
                // Register mode uses clk_out as clock-to-output, the late value of drq_setup as
                // setup and zero hold; both outputs come back through out parameters.
                Graph.CreateRegister(staComp, "drq",
                   m_drqParam[CyPkDrqParam.clk_out],
                   clockPin,
                   m_drqParam[CyPkDrqParam.drq_setup].Late,
                   0, out drqDataOut, out terminationout);
            }
            else
            {
                Graph.CreateSync(staComp, "drq",
                   m_drqParam[CyPkDrqParam.clk_out],
                   clockPin,
                   out drqDataOut, out terminationout);
            }

            // The per-channel delay name is built from the DRQ id, so id 3 gives "dsi_drq3";
            // Enum.Parse throws ArgumentException if the enum has no such member.
            CyPkDrqParam drqDelay = (CyPkDrqParam)Enum.Parse(typeof(CyPkDrqParam), string.Format("dsi_drq{0}", id));
            CyStaDelay d = m_drqParam[drqDelay];
            Graph.CreateEdge(drqDataIn, drqDataOut, d);

            CyGraphNode<CyStaNode, CyStaEdge> terminIn =
                    Graph.CreateRegNode(staComp, null, ".termind",
                    clockPin, false, 0, 0);
            terminIn.Data.Kind = CyStaNodeKind.Interrupt;
            // The termination input reaches its ".termind" register node with zero delay, and that
            // node is tagged Interrupt.
            Graph.CreateEdge(terminationIn, terminIn, 0);

            // Termination out is mapped to the stage's second output, so CreatePortNodes wires
            // that port to it.
            drqNodes[compDef.Termout.Name] = terminationout;

            CreatePortNodes(Graph, drqNodes, staComp);
        }

        /// <summary>
        /// Reads the two-bit sync mode of this DRQ channel from the IDMUX section of the owner's
        /// regenerated bitstream; it returns true only when that field equals 1.
        /// </summary>
        public static bool GetNeedToCheckDrqSetupHold(CyPkDrqCell drqCell)
        {
            bool checkSetupandHoldTimeFortermination_out = false;
            CyPkDrqBox drqBox = (CyPkDrqBox)drqCell.Carrier;
            // A cell with no carrier box gives false.
            if (drqBox != null)
            {
                CyP3DrqHod hod = (CyP3DrqHod)drqBox.Owner;
                CyConfigBits configBits = hod.GeneratePhysicalBitstream();
                CyConfigBitsSection section = configBits.GetSectionByName("IDMUX");
                int drqId = drqBox.Location.DrqId;
                // Each 32-bit word holds four 2-bit fields. For DRQ id 6 that is word 1 with shift
                // 4, so bits 4 and 5 of word 1 are tested.
                int index = drqId/4;
                int shift = 2*(drqId%4);
                uint encodedSyncMode = (section.GetWord(index) >> shift) & 3;
                if (encodedSyncMode == 1)
                {
                    checkSetupandHoldTimeFortermination_out = true;
                }
            }
            return checkSetupandHoldTimeFortermination_out;
        } 

        /// <summary>
        /// Builds an IO cell's timing paths: the output path runs from DSI to pad_out, the feedback
        /// path runs from pad_in to DSI, and output enable gets turn-on and turn-off arcs into
        /// pad_out.
        /// </summary>
        private void CreateIO(CyStaComp staComp)
        {
            CyPkIOCell zCell = staComp.MappedComp as CyPkIOCell;
            CyPkCompDefIOCell compDef = zCell.MyCompDef;

            CyPkIOBoxLocation location = (CyPkIOBoxLocation)zCell.Carrier.Location;
            // Per-pin delay names use the real port id, which the chip maps from the location's
            // port id, together with the IO index in the port.
            int realPortId = DB.MappedDesign.Chip.GetRealPortId(location.PortId);
            int pinIdx = location.IoId;
            // When Input is present the output-to-pad path is built; when FB is present the
            // pad-to-feedback path is built.
            bool inputUsed = zCell.Input != null;
            bool fbUsed = zCell.FB != null;

            // Create Nodes
            Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> IONodes =
                        new Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>>();

            CyGraphNode<CyStaNode, CyStaEdge> oeDataIn =
                CreateInternalPortNode(Graph, staComp, compDef.Oe.Name, IONodes);
            CyGraphNode<CyStaNode, CyStaEdge> opadIn =
                CreateInternalPortNode(Graph, staComp, compDef.FB.Name, IONodes);
            CyGraphNode<CyStaNode, CyStaEdge> pAmpOut =
                CreateInternalPortNode(Graph, staComp, compDef.PaOut.Name, IONodes);

            // A pin_input node is created only when the output path is used; the other presets are
            // null entries handed to CreatePortNodes together with the real nodes.
            if (inputUsed)
            {
                IONodes["pin_input"] = CreateInternalPortNode(Graph, staComp, "pin_input", IONodes);
            }
            else
            {
                IONodes["pin_input"] = null;
            }

            IONodes["pad_in"] = null;
            IONodes["pad_out"] = null;
            CyPkCompDefLogicalPort compDefLogicalPort = DB.MappedDesign.CompDefLogicalPortCell;
            foreach (CyPortDef portDef in compDefLogicalPort.PortDefs)
            {
                // Every input port of the logical port definition except Precharge is added as a
                // null entry.
                if (portDef.Direction == CyDirection.Input && portDef != compDefLogicalPort.Precharge)
                    IONodes[portDef.Name] = null;
            }

            CreatePortNodes(Graph, IONodes, staComp);


            CyStaPort pinInput = staComp.GetPort("pin_input");
            CyGraphNode<CyStaNode, CyStaEdge> iDsiNode = null;
            if (pinInput != null)
            {
                iDsiNode = pinInput.Node;
            }

            CyGraphNode<CyStaNode, CyStaEdge> fromNode = null;
            CyGraphNode<CyStaNode, CyStaEdge> toNode = null;
            // pad_in is a source node of kind Input, created with CreateNodeWithSignal and a null
            // signal.
            if (fbUsed)
            {
                CyStaPort padInPort = staComp.GetPort("pad_in");
                fromNode = Graph.CreateNodeWithSignal(staComp, padInPort, null, ".pad_in");
                fromNode.Data.Kind = CyStaNodeKind.Input;
            }

            if (inputUsed)
            {
                CyStaPort padOutPort = staComp.GetPort("pad_out");
                toNode = Graph.CreateNode(staComp, padOutPort, ".pad_out");
                toNode.Data.Kind = CyStaNodeKind.Output;
            }

            CyGraphNode<CyStaNode, CyStaEdge> clockIn = null;
            CyStaPort clkPort = staComp.GetPort(compDefLogicalPort.InClock.Name);
            // The input and output clock pins are both named ".clock" and are built only when
            // their port has a signal; each is driven from ClkBus with zero delay.
            if (clkPort != null && clkPort.Signal != null)
            {
                clockIn = Graph.CreateNode(staComp, clkPort, ".clock");
                clockIn.Data.Kind = CyStaNodeKind.ClockPin;
                Graph.CreateEdge(ClkBus, clockIn, 0, clkPort);
            }

            CyGraphNode<CyStaNode, CyStaEdge> clockOut = null;
            clkPort = staComp.GetPort(compDefLogicalPort.OutClock.Name);
            if (clkPort != null && clkPort.Signal != null)
            {
                clockOut = Graph.CreateNode(staComp, clkPort, ".clock");
                clockOut.Data.Kind = CyStaNodeKind.ClockPin;
                Graph.CreateEdge(ClkBus, clockOut, 0, clkPort);
            }

            // Get delay values
            CyStaDelay inDsiToZ;
            CyStaDelay inOpadIn;
            CyStaDelay inToZ;
            CyStaDelay oeToZ;

            bool isSio;
            bool isUsbio;
            double voltage;
            // A failed pin query is only reported, and the delay lookups below still run with the
            // voltage and IO-type flags this call returned.
            CyErr err = GetIOModelInfo(DB, (CyPkIOBoxLocation)zCell.Carrier.Location, out voltage, out isSio, out isUsbio);
            if (err.IsNotOk)
            {
                ReportFile.WriteLine(cystares.UnableToQueryPin, zCell.Name, err.Message);
            }

            if (inputUsed)
            {
                // A synchronized output goes DSI to the output register input (dsi_outregd), then
                // register to pad (clk_opad); the register uses clk_outregq, the late value of
                // out_setup and zero hold.
                if (zCell.OutSyncNeeded)
                {
                    CyGraphNode<CyStaNode, CyStaEdge> outRegIn;
                    CyGraphNode<CyStaNode, CyStaEdge> outRegOut;
                    inDsiToZ = GetIOClkOutDelay(Params, realPortId, pinIdx, voltage);
                    Graph.CreateRegister(staComp, "out",
                                               m_ioParam[CyP3IOParam.clk_outregq],
                                               clockOut,
                                               m_ioParam[CyP3IOParam.out_setup].Late,
                                               0,
                                               out outRegIn,
                                               out outRegOut);
                    Graph.CreateEdge(iDsiNode, outRegIn, GetIODsiToOutRegDelay(Params, realPortId, pinIdx, voltage));
                    Graph.CreateEdge(outRegOut, toNode, inDsiToZ);
                }
                else
                {
                    // An unregistered output uses the combinational DSI-to-pad delay, which
                    // depends on whether the pin is SIO, USBIO or GPIO.
                    inToZ = GetIOCombOutputDelay(Params, realPortId, pinIdx, isSio, isUsbio, voltage);
                    Graph.CreateEdge(iDsiNode, toNode, inToZ);
                }
            }

            if (fbUsed)
            {
                // A synchronized input goes pad to sync with zero delay and then sync to DSI with
                // sync_regq_dsi; the sync stage is clocked by the input clock pin.
                if (zCell.InSyncNeeded)
                {
                    CyGraphNode<CyStaNode, CyStaEdge> syncIn;
                    CyGraphNode<CyStaNode, CyStaEdge> syncOut;
                    Graph.CreateSync(staComp, "in",
                                               m_ioParam[CyP3IOParam.sync_clk_fb],
                                               clockIn,
                                               out syncIn,
                                               out syncOut);
                    Graph.CreateEdge(fromNode, syncIn, CyStaDelay.Zero);
                    Graph.CreateEdge(syncOut, opadIn, GetIOSyncToDsiDelay(Params, realPortId, pinIdx, voltage));
                }
                else
                {
                    inOpadIn = GetIOCombInputDelay(Params, realPortId, pinIdx, voltage);
                    Graph.CreateEdge(fromNode, opadIn, inOpadIn);
                    // On the combinational input path, pad_in takes on the FB signal by name.
                    fromNode.Data.Signal = Graph.StaDesign.SigMgr.GetSignal(zCell.FB.Name);
                }
            }

            bool isComplementary;
            CySignal oeSigIn = zCell.GetOE(out isComplementary);
            // Output-enable arcs are built only for a non-constant OE signal on a pin whose output
            // path is used, since they end at pad_out.
            if (oeSigIn != null && !oeSigIn.IsConstant)
            {
                if (inputUsed)
                {
                    oeToZ = GetIOOutputEnableDelay(Params, realPortId, pinIdx, isSio, isUsbio, voltage);
                    // Turn-on and turn-off use the same oe_opad delay; each has its own node,
                    // reached from the OE input with zero delay.
                    CyStaDelay turnOn = oeToZ;
                    CyStaDelay turnOff = oeToZ;
                    
                    CyGraphNode<CyStaNode, CyStaEdge> turnOnOut = Graph.CreateNode(staComp, ".oe_turnon");
                    turnOnOut.Data.Kind = CyStaNodeKind.TurnOn;
                    CyGraphNode<CyStaNode, CyStaEdge> turnOffOut = Graph.CreateNode(staComp, ".oe_turnoff");
                    turnOffOut.Data.Kind = CyStaNodeKind.TurnOff;

                    Graph.CreateEdge(oeDataIn, turnOnOut, 0);
                    Graph.CreateEdge(oeDataIn, turnOffOut, 0);

                    Graph.CreateEdge(turnOnOut, toNode, turnOn);
                    Graph.CreateEdge(turnOffOut, toNode, turnOff);
                }
            }
        }

        /// <summary>
        /// Names the flip-flop clock for a clock block port. The global bus and sync ports give
        /// "&lt;name&gt;_ff", and the digital, analog and analog-digital global ports give
        /// "&lt;port def name&gt;_ff_&lt;offset&gt;", so offset 2 gives "..._ff_2". Any other port
        /// is named by the base class, and null gives null.
        /// </summary>
        public override string GetFFBClockName(CyPort clock)
        {
            if (clock == null) return null;
            CyP3ClockBlockCell p3Clock = DB.MappedDesign.ClkCell as CyP3ClockBlockCell;
            CyP3CompDefClockBlockCell p3Compdef = ((CyP3ClockBlockCell)p3Clock).MyCompDef;
            if (clock.PortDef == p3Compdef.ClkBusGlb) return clock.Name + "_ff";
            if (clock.PortDef == p3Compdef.ClkSync) return clock.Name + "_ff";
            if (clock.PortDef == p3Compdef.DclkGlb ||
                clock.PortDef == p3Compdef.AclkGlb ||
                clock.PortDef == p3Compdef.ClkADigGlb )
                return string.Format("{0}_ff_{1}", clock.PortDef.Name, clock.Offset);
            return base.GetFFBClockName(clock);
        }

        /// <summary>
        /// These member names are the prefixes of the per-pin parameter names looked up in
        /// GetIOPerPinDelay.
        /// </summary>
        private enum CyIODelay
        {
            dsi_opad,
            ipad_dsi,
            clk_opad,
            oe_opad,
            dsi_outregd,
            sync_regq_dsi,
        }
        
        /// <summary>
        /// Voltage-dependent delay types have two per-pin entries with voltage suffixes; the other
        /// two types have a single entry with no suffix.
        /// </summary>
        private static bool IsIODelayVoltageDependent(CyIODelay type)
        {
            switch (type)
            {
                case CyIODelay.dsi_outregd:
                case CyIODelay.sync_regq_dsi:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a per-pin delay, or null so that the caller falls back to the global IO table.
        /// It returns null when the table is null or empty, when the name is not an enum member, or
        /// when an entry is missing from the table; the last two cases also log a warning.
        /// </summary>
        private static CyStaDelay GetIOPerPinDelay(IDictionary<CyP3IOPerPinParam, CyStaDelay> ioPerPinParam,
            CyIODelay type, int realPortId, int pinIdx, double voltage)
        {
            if (ioPerPinParam == null || ioPerPinParam.Count == 0)
            {
                return null;
            }

            // For example, dsi_opad on real port 2, pin 5 gives "dsi_opad_p2_5", and a
            // voltage-dependent type gets a suffix added.
            string paramName = String.Format(CultureInfo.InvariantCulture, "{0}_p{1}_{2}", type.ToString(), realPortId, pinIdx);

            string late = String.Empty;
            string early = String.Empty;
            if (IsIODelayVoltageDependent(type))
            {
                late = "_1_65v";
                early = "_3_0v";
            }

            CyP3IOPerPinParam earlyDelay;
            CyP3IOPerPinParam lateDelay;
            try
            {
                 // min is read from the "_1_65v" entry and max from the "_3_0v" entry. With no
                 // suffix both names are the same, so min equals max and voltage has no effect.
                 earlyDelay = (CyP3IOPerPinParam)Enum.Parse(typeof(CyP3IOPerPinParam), paramName + late);
                 lateDelay = (CyP3IOPerPinParam)Enum.Parse(typeof(CyP3IOPerPinParam), paramName + early);
            }
            catch (ArgumentException)
            {
                CyApp currentApp = CyApp.GetCurrentApp();
                sta.InternalWarning(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, string.Format(cystares.PerPinDelayNotAvailable, realPortId, pinIdx, type));
                return null;
            }

            CyStaDelay min, max;
            if (!ioPerPinParam.TryGetValue(earlyDelay, out min) || !ioPerPinParam.TryGetValue(lateDelay, out max))
            {
                CyApp currentApp = CyApp.GetCurrentApp();
                sta.InternalWarning(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, string.Format(cystares.PerPinDelayNotInFile, realPortId, pinIdx, type));
                return null;
            }

            // Voltage below 3 selects min for both early and late; voltage of 3 or above selects
            // max, so 2.5 picks min and 3.3 picks max.
            return new CyStaDelay(InterpThreshold(voltage, 3,
                                                  min.Early, max.Early),
                                  InterpThreshold(voltage, 3,
                                                  min.Late, max.Late));
        }


        /// <summary>
        /// Per-pin dsi_opad is used when available. Otherwise the SIO, USBIO or GPIO entry pair is
        /// chosen, in that order of precedence, and each bound is stepped by voltage and clamped at
        /// zero.
        /// </summary>
        public static CyStaDelay GetIOCombOutputDelay(CyStaTimingInfo timingParams, 
            int realPortId, int pinIdx, bool isSio, bool isUsbio, double voltage)
        {
            CyStaDelay config0Min;
            CyStaDelay config0Max;

            IDictionary<CyP3IOParam, CyStaDelay> ioParam = timingParams.GetParamDict<CyP3IOParam>("IO");
            IDictionary<CyP3IOPerPinParam, CyStaDelay> ioPerPinParam = timingParams.GetParamDict<CyP3IOPerPinParam>("IO_PerPin");

            CyStaDelay perPinDelay;
            if ((perPinDelay = GetIOPerPinDelay(ioPerPinParam, CyIODelay.dsi_opad, realPortId, pinIdx, voltage)) != null)
            {
                return perPinDelay;
            }

            if (isSio)
            {
                config0Min = ioParam[CyP3IOParam.dsi_opad_sio_1_65v];
                config0Max = ioParam[CyP3IOParam.dsi_opad_sio_3_0v];
            }
            else if (isUsbio)
            {
                config0Min = ioParam[CyP3IOParam.dsi_opad_usbio_1_65v];
                config0Max = ioParam[CyP3IOParam.dsi_opad_usbio_3_0v];
            }
            else
            {
                config0Min = ioParam[CyP3IOParam.dsi_opad_gpio_1_65v];
                config0Max = ioParam[CyP3IOParam.dsi_opad_gpio_3_0v];
            }
            return new CyStaDelay(Math.Max(0, InterpThreshold(voltage, 3, config0Min.Early, config0Max.Early)),
                                  Math.Max(0, InterpThreshold(voltage, 3, config0Min.Late, config0Max.Late)));
        }


        /// <summary>
        /// Clock-to-pad delay for registered outputs, taken per-pin when available and otherwise
        /// from the clk_opad pair selected by voltage and clamped at zero.
        /// </summary>
        public static CyStaDelay GetIOClkOutDelay(CyStaTimingInfo timingParams, int realPortId, int pinIdx, 
            double voltage)
        {
            CyStaDelay config0Min;
            CyStaDelay config0Max;

            IDictionary<CyP3IOParam, CyStaDelay> ioParam = timingParams.GetParamDict<CyP3IOParam>("IO");
            IDictionary<CyP3IOPerPinParam, CyStaDelay> ioPerPinParam = timingParams.GetParamDict<CyP3IOPerPinParam>("IO_PerPin");

            CyStaDelay perPinDelay;
            if ((perPinDelay = GetIOPerPinDelay(ioPerPinParam, CyIODelay.clk_opad, realPortId, pinIdx, voltage)) != null)
            {
                return perPinDelay;
            }

            config0Min = ioParam[CyP3IOParam.clk_opad_1_65v];
            config0Max = ioParam[CyP3IOParam.clk_opad_3_0v];

            return new CyStaDelay(Math.Max(0, InterpThreshold(voltage, 3, config0Min.Early, config0Max.Early)),
                                  Math.Max(0, InterpThreshold(voltage, 3, config0Min.Late, config0Max.Late)));
        }
        /// <summary>
        /// Output-enable-to-pad delay; it picks SIO, USBIO or GPIO entries the same way as the
        /// combinational output delay, with the same zero clamp.
        /// </summary>
        public static CyStaDelay GetIOOutputEnableDelay(CyStaTimingInfo timingParams, int realPortId, int pinIdx, bool isSio, bool isUsbio, double voltage)
        {
            CyStaDelay config0Min;
            CyStaDelay config0Max;

            IDictionary<CyP3IOParam, CyStaDelay> ioParam = timingParams.GetParamDict<CyP3IOParam>("IO");
            IDictionary<CyP3IOPerPinParam, CyStaDelay> ioPerPinParam = timingParams.GetParamDict<CyP3IOPerPinParam>("IO_PerPin");

            CyStaDelay perPinDelay;
            if ((perPinDelay = GetIOPerPinDelay(ioPerPinParam, CyIODelay.oe_opad, realPortId, pinIdx, voltage)) != null)
            {
                return perPinDelay;
            }

            if (isSio)
            {
                config0Min = ioParam[CyP3IOParam.oe_opad_sio_1_65v];
                config0Max = ioParam[CyP3IOParam.oe_opad_sio_3_0v];
            }
            else if (isUsbio)
            {
                config0Min = ioParam[CyP3IOParam.oe_opad_usbio_1_65v];
                config0Max = ioParam[CyP3IOParam.oe_opad_usbio_3_0v];
            }
            else
            {
                config0Min = ioParam[CyP3IOParam.oe_opad_gpio_1_65v];
                config0Max = ioParam[CyP3IOParam.oe_opad_gpio_3_0v];
            }

            return new CyStaDelay(Math.Max(0, InterpThreshold(voltage, 3, config0Min.Early, config0Max.Early)),
                                  Math.Max(0, InterpThreshold(voltage, 3, config0Min.Late, config0Max.Late)));
        }

        /// <summary>
        /// Pad-to-DSI delay for unsynchronized inputs, taken per-pin when available and otherwise
        /// from the ipad_dsi pair selected by voltage and clamped at zero.
        /// </summary>
        public static CyStaDelay GetIOCombInputDelay(CyStaTimingInfo timingParams, int realPortId, int pinIdx,
            double voltage)
        {
            CyStaDelay config0Min;
            CyStaDelay config0Max;

            IDictionary<CyP3IOParam, CyStaDelay> ioParam = timingParams.GetParamDict<CyP3IOParam>("IO");
            IDictionary<CyP3IOPerPinParam, CyStaDelay> ioPerPinParam = timingParams.GetParamDict<CyP3IOPerPinParam>("IO_PerPin");

            CyStaDelay perPinDelay;
            if ((perPinDelay = GetIOPerPinDelay(ioPerPinParam, CyIODelay.ipad_dsi, realPortId, pinIdx, voltage)) != null)
            {
                return perPinDelay;
            }

            config0Min = ioParam[CyP3IOParam.ipad_dsi_1_65v];
            config0Max = ioParam[CyP3IOParam.ipad_dsi_3_0v];

            return new CyStaDelay(Math.Max(0, InterpThreshold(voltage, 3,
                                                              config0Min.Early, config0Max.Early)),
                                  Math.Max(0, InterpThreshold(voltage, 3,
                                                              config0Min.Late, config0Max.Late)));
        }

        /// <summary>
        /// DSI-to-output-register delay; it does not depend on voltage, so the voltage argument
        /// matters only for the per-pin name lookup path.
        /// </summary>
        public static CyStaDelay GetIODsiToOutRegDelay(CyStaTimingInfo timingParams, int realPortId, int pinIdx, double voltage)
        {
            IDictionary<CyP3IOParam, CyStaDelay> ioParam = timingParams.GetParamDict<CyP3IOParam>("IO");
            IDictionary<CyP3IOPerPinParam, CyStaDelay> ioPerPinParam = timingParams.GetParamDict<CyP3IOPerPinParam>("IO_PerPin");

            CyStaDelay perPinDelay;
            if ((perPinDelay = GetIOPerPinDelay(ioPerPinParam, CyIODelay.dsi_outregd, realPortId, pinIdx, voltage)) != null)
            {
                return perPinDelay;
            }

            return ioParam[CyP3IOParam.dsi_outregd];
        }

        /// <summary>
        /// Delay from the input sync register to DSI; it also does not depend on voltage and falls
        /// back to the single global entry.
        /// </summary>
        public static CyStaDelay GetIOSyncToDsiDelay(CyStaTimingInfo timingParams, int realPortId, int pinIdx, double voltage)
        {
            IDictionary<CyP3IOParam, CyStaDelay> ioParam = timingParams.GetParamDict<CyP3IOParam>("IO");
            IDictionary<CyP3IOPerPinParam, CyStaDelay> ioPerPinParam = timingParams.GetParamDict<CyP3IOPerPinParam>("IO_PerPin");

            CyStaDelay perPinDelay;
            if ((perPinDelay = GetIOPerPinDelay(ioPerPinParam, CyIODelay.sync_regq_dsi, realPortId, pinIdx, voltage)) != null)
            {
                return perPinDelay;
            }

            return ioParam[CyP3IOParam.sync_regq_dsi];
        }
        
        /// <summary>
        /// A step choice and not a linear interpolation: x below the threshold returns y1, and x at
        /// or above it returns y2, so x = 3 with threshold 3 returns y2.
        /// </summary>
        private static double InterpThreshold(double x, double threshold, double y1, double y2)
        {
            return x < threshold ? y1 : y2;
        }
    }
}
