/*
 * Specializes the shared analog place-and-route manager for one device family. Before routing, it
 * remaps capsense and opamp port definitions, drops IDAC ports that already reach a capsense
 * block, and turns resistor-string and SAR mux endpoints into pin switch counts. It also reverses
 * UAB switches around the breadth-first search. After routing, it derives charge-pump flags from
 * the placed components and the supply voltage and writes them onto the chip. Helpers turn HSIOM
 * register switches and SIO reference switches into port/pin pairs and I/O cells, creating a fixed
 * I/O cell and package pin when none exists. A pin-to-capsense-block table is built once in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;

using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.Tools;

using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;

namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
	/// <summary>
	/// Subclasses supply CTB_PREFIX and HasPASS; CTB_PREFIX is used as a string.Format pattern,
	/// with the part index as its argument, in CTBHasDSI.
	/// </summary>
	internal abstract class CyM0S8AnalogMgr : CyPkAnalogMgr
    {
        internal abstract string CTB_PREFIX { get; }
        internal abstract bool HasPASS { get; }

        /// <summary>
        /// The router and graph are held by the base class; these casts throw InvalidCastException
        /// if the factory methods built other types.
        /// </summary>
        internal CyM0S8AnalogRouter MyRouter { get { return (CyM0S8AnalogRouter)m_router; } }
        internal CyM0S8AnalogRrg MyGraph { get { return (CyM0S8AnalogRrg)m_graph; } }
        /// <summary>
        /// Index passed to base GetSwitchesToPins when the switches of every tap of a port def are
        /// wanted, rather than one switch.
        /// </summary>
        internal const int INVALID_CSD = -1;
        internal const string DESIGN_WIDE_VOLTAGE_REFERENCE_NAME = "DralaLixWideVoltageReference";
        /// <summary>
        /// Maps a (port, pin) pair to a capsense block number; filled once in the constructor and
        /// only read afterwards.
        /// </summary>
        private Dictionary<KeyValuePair<int, int>, int> m_csdSenseForPins;
        private IEnumerable<CyP4RtrSarMuxNet> m_sarMuxes;

        internal IEnumerable<CyP4RtrSarMuxNet> SarMuxes
        {
            // Returns an empty array while unset, so callers can enumerate without a null check.
            get { return m_sarMuxes ?? new CyP4RtrSarMuxNet[0]; }
            set { m_sarMuxes = value; }
        }

        internal CyM0S8AnalogMgr(CyPkDesignMapped mapped, TextWriter rptOutput, CyOptions options)
            : base(mapped, rptOutput, options)
        {
            // Only bonded pads with a CSD_SENSE function get an entry; GetCapSenseForPin returns
            // -1 for every other pin.
            m_csdSenseForPins = GatherCapSenseForPins(CyM0S8HsiomSel.CSD_SENSE.ToString());
        }

        /// <summary>
        /// Determine the capabilities needed for a port.
        /// </summary>
        /// <param name="port">Port mapped to stage 0 of verilog expression routing</param>
        /// <returns>The set of capabilities needed for the port</returns>
        internal override ISet<string> GetCapabilitiesForPort(CyPort port)
        {
            // Starts from the base capabilities and adds "Firmware" when CanUseCapsenseControls
            // returns false for the port's signal.
            var result = base.GetCapabilitiesForPort(port);

            var component = port.Comp;
            if (!CanUseCapsenseControls(port.Signal))
            {
                result.Add("Firmware");
            }
            return result;
        }

        internal override CyPortDef MapPort(CyPortDef portDef)
        {
            // The v2 cell is a subtype, so this cast is null on other parts and only the shared
            // mappings below apply there.
            var m0psoc4CSDCell = MappedDesign.CompDefP4CSDCell;
            var psoc4v2CSDCell = m0psoc4CSDCell as CyHOBTOCompDefCSDv2Cell;

            // AMuxA, Rx and Tx route as Sense, and AMuxB as Shield; on v2 cells AdcChannel also
            // routes as Shield and DedicatedIO as Sense; any other port def falls through to the
            // base mapping.
            if (portDef == m0psoc4CSDCell.AMuxA || portDef == m0psoc4CSDCell.Rx || portDef == m0psoc4CSDCell.Tx)
                return m0psoc4CSDCell.Sense;
            if (portDef == m0psoc4CSDCell.AMuxB) return m0psoc4CSDCell.Shield;
            if (psoc4v2CSDCell != null)
            {
                if (portDef == psoc4v2CSDCell.AMuxA || portDef == psoc4v2CSDCell.Rx || portDef == psoc4v2CSDCell.Tx)
                    return psoc4v2CSDCell.Sense;
                if (portDef == psoc4v2CSDCell.AMuxB || portDef == psoc4v2CSDCell.AdcChannel)
                    return psoc4v2CSDCell.Shield;
                if (portDef == psoc4v2CSDCell.DedicatedIO)
                    return psoc4v2CSDCell.Sense;
            }
            return base.MapPort(portDef);
        }

            /// <summary>
            /// Eliminate unwanted ports
            /// </summary>
            /// <param name="port">The port of a component</param>
            /// <returns>Null to exclude or a port to transform</returns>
        internal override CyPort MapPort(CyPort port)
        {
            // At this point, if the signal is connected to a capsense block, then it shouldn't be transformed.
            if (port.Comp is CyP4CsIdac7Cell && port.Signal != null
            && port.Signal.Targets.Exists(p => p.Comp is CyHobtoCSDCell))
                return null;
            // Ports of other components, and IDAC ports whose signal reaches no CSD cell, take the
            // base mapping.
            return base.MapPort(port);
        }

        /// <summary>
        /// We only want to consider adding a CapSense block if the signal
        /// is connected to one or more capsense related components that
        /// don't use control ports.
        /// </summary>
        /// <param name="signal">Signal derived from a switch.</param>
        /// <returns>True if the signal is <i>only</i> connected to capsense components.</returns>
        protected virtual bool CanUseCapsenseControls(CySignal signal)
        {
            // Targets are scanned in order. Any v2 CSD target gives true at once. A v1 CSD target
            // gives true only when it is a capsense block and the signal is its Shield, or its
            // Sense or Tx without ganged CSX; otherwise the scan continues. The first amux cell
            // ends the scan with its IsCapsenseSenseShieldMux flag, ignoring later targets. An
            // empty target list gives false.
            foreach (var p in signal.Targets)
            {
                var csd = p.Comp as CyHobtoCSDCell;
                var amuxOrBitsel = p.Comp as CyPkAmuxCell;
                if (csd != null)
                {
                    // These are the ports that requre firmware
                    bool isInvalidSignal = (p.Signal == csd.Shield) ||
                                            (!csd.GangedCsx && (p.Signal == csd.Sense || p.Signal == csd.Tx));
                    // If any of the signals are invalid, return false
                    if (csd is CyHOBTOCSDv2Cell || (csd.IsCapSense && isInvalidSignal))
                    {
                        return true;
                    }
                }
                else if (amuxOrBitsel != null)
                {
                    return amuxOrBitsel.IsCapsenseSenseShieldMux;
                }
            }
            return false;
        }

        internal override Dictionary<CyPad, int> GetSwitchesToPins(CyPkFFBCell ffbCell, int index, CyPortDef portDef)
        {
            // A SAR mux is counted through the first SAR cell its VoutPlus drives, using that
            // cell's port def and the same index.
            var sarMux = ffbCell as CyP4SarMuxCell;
            if (sarMux != null && sarMux.VoutPlus != null)
            {
                CyP4SarCell sarCell = null;
                foreach (var port in sarMux.VoutPlus.Targets)
                {
                    sarCell = port.Comp as CyP4SarCell;
                    if (sarCell != null)
                    {
                        return base.GetSwitchesToPins(sarCell, index, port.PortDef);
                    }
                }
                // Reached when VoutPlus drives no SAR cell, so there are no pin switches to
                // report.
                return new Dictionary<CyPad, int>();
            }

            var abuf = ffbCell as CyP4AbufCell;
            if (abuf != null && portDef == abuf.MyCompDef.RsBot)
            {
                // A temporary resistor-string cell is attached to the opamp's RsBot signal so the
                // base logic can walk its switches; it is destroyed before returning on both
                // branches.
                CyName compName = MappedDesign.NameMgr.GetUniqueName(abuf.Name + "_Resistor");
                var resString = new CyP4ResistorStringCell(MappedDesign, compName);
                if (index >= 0)
                {
                    // Two taps share each switch: an even index picks R0_bot and an odd one
                    // R1_bot, and index/2 selects the switch. Example: index 5 gives switch 2 on
                    // R1_bot; index 4 gives switch 2 on R0_bot.
                    int mySwitch = index / 2;

                    var r_to_gnd = (index % 2 == 0) 
                        ? resString.MyCompDef.R0_bot 
                        : resString.MyCompDef.R1_bot;
                    resString.SetSignal(abuf.RsBot, r_to_gnd);
                    var mergedR = base.GetSwitchesToPins(resString, mySwitch, r_to_gnd);
                    CyComp.Destroy(resString);
                    return mergedR;
                }
                else
                {
                    // For a negative index, both taps are attached and counted with INVALID_CSD,
                    // and the two counts are merged into one dictionary.
                    resString.SetSignal(abuf.RsBot, resString.MyCompDef.R0_bot);
                    resString.SetSignal(abuf.RsBot, resString.MyCompDef.R1_bot);

                    // In this case we need to get all of the pins for the portdef.
                    var mergedR0_bot = base.GetSwitchesToPins(resString, INVALID_CSD, resString.MyCompDef.R0_bot);
                    var mergedR1_bot = base.GetSwitchesToPins(resString, INVALID_CSD, resString.MyCompDef.R1_bot);
                    var mergedR = MergeSwitchCountDicts(mergedR0_bot, mergedR1_bot);

                    CyComp.Destroy(resString);
                    return mergedR;
                }
            }

            return base.GetSwitchesToPins(ffbCell, index, portDef);
        }

        /// <summary>
        /// For routing guidance, takes the ff block and the portDef that we want to do guidance for
        /// If FF is opamp and portDef is vminus, return vout10 instead to do guidance for vminus as if it was vminus10
        /// </summary>
        /// <param name="ffb"></param>
        /// <param name="portDef"></param>
        /// <returns></returns>
        internal override CyPortDef GetPortForGuidance(CyPkFFBCell ffb, CyPortDef portDef)
        {
            // This needs a Vminus port with a connected signal; for any other port, or when Vout10
            // is not among that signal's targets, the base choice stands.
            var opamp = ffb as CyP4AbufCell;
            if (opamp != null && portDef == opamp.MyCompDef.Vminus)
            {
                var port = opamp.GetPort(portDef);
                if (port != null && port.Signal != null)
                {
                    var targetsVirtualVminus = port.Signal.Targets;
                    if (targetsVirtualVminus.Any(p => p.PortDef == opamp.MyCompDef.Vout10))
                    {
                        return opamp.MyCompDef.Vout10;
                    }
                }
            }
            return base.GetPortForGuidance(ffb, portDef);
        }

        protected override void RunBFS(IEnumerable<CyPkRtrNode> startNodes, ISet<string> capsRequired, bool allowDisabled,
            Func<CyPkRtrNode, double, double> computeNodeCost, Func<CyPkRtrNode, double, bool> processNode)
        {
            // Only the first start node that is a UAB input is handled. The second reversal undoes
            // the first, so the graph is back in its normal orientation after the search; the two
            // calls must stay paired.
            var uabNode = startNodes.FirstOrDefault(node => node.IsUABInput);
            if (uabNode != null)
            {
                MyGraph.ReverseUABSwitches(uabNode);
            }
            base.RunBFS(startNodes, capsRequired, allowDisabled,
                computeNodeCost, processNode);

            if (uabNode != null)
            {
                MyGraph.ReverseUABSwitches(uabNode);
            }
        }

        #region Override logic specific to psoc4

        /// <summary>
        /// The pump is needed when a component is valid for analog place and route and either a
        /// static switch or mux exists, or that component is neither a low-power comparator nor an
        /// I/O cell. PumpSel is needed unless an opamp or SAR cell is present.
        /// </summary>
        public override void GetPumpSettings()
        {
            bool SARPumpNeeded = false;
            bool autoStart = false;

            var chip = MappedDesign.Chip as CyM0S8Chip;

            bool isPumpNeeded = false;
            bool anyStaticSwitch = false;
            // Stops at the first static router net that has any switch.
            foreach (var net in StaticNets)
            {
                var rtrNet = net as CyPkRtrNet;
                if (rtrNet != null && rtrNet.GetSwitches(false).Any())
                {
                    anyStaticSwitch = true;
                    break;
                }
            }

            // Any mux also counts as a static switch for the pump decision.
            anyStaticSwitch |= Muxes.Any();

            // Cleared by any opamp or SAR cell, even when the pump turns out not to be needed.
            bool isPumpSelNeeded = true;
            CyM0S8ClockBlockCell clockBlock = null;
            foreach (CyPkCell comp in MappedDesign.CompMgr)
            {
                var routingInfo = comp as ICyPkAnalogRoutingInfo;
                if (routingInfo != null && routingInfo.IsValidForAnalogPlaceAndRoute)
                {
                    if (anyStaticSwitch || (!(comp is CyP4LPCompCell) && !(comp is CyPkIOCell)))
                    {
                        isPumpNeeded = true;
                    }
                }
                if (comp is CyP4AbufCell || comp is CyP4SarCell)
                {
                    isPumpSelNeeded = false;
                }
                // If several clock-block cells exist, the last one seen is kept.
                if (comp is CyHOBTOClockBlockCell)
                {
                    clockBlock = comp as CyM0S8ClockBlockCell;
                }
            }

            if (isPumpNeeded == true)
            {
                CySystemModel systemResourceModel =
                    this.MappedDesign.DB.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.System);
                Double vdda = systemResourceModel.GetVoltageConfigurationVdda();
                // Below the chip's DisableAnalogGlobalPumpVoltage, both auto-start and the SAR
                // pump are set. At or above it, a variable VDDA sets only the SAR pump, and
                // otherwise both stay false.
                if (vdda < MappedDesign.Chip.Params.DisableAnalogGlobalPumpVoltage)
                {
                    autoStart = true;
                    SARPumpNeeded = true;
                }
                else if (IsVariableVDDA())
                {
                    SARPumpNeeded = true;
                }
                if (clockBlock != null)
                {
                    CyErr err;
                    // PumpSelVal is written whenever a clock block exists, but its error produces
                    // a message only when the SAR pump is needed.
                    chip.PumpSelVal = clockBlock.GetPumpSelValue(out err);
                    if (SARPumpNeeded && err.IsNotOk)
                    {
                        pft.CannotDisableIMO(CyFitter.DsFitMsgMgr);
                    }
                }
            }

            // The three flags are written on every call, so a design that needs no pump leaves SAR
            // pump and auto-start false.
            chip.IsSarPumpNeeded = SARPumpNeeded;
            chip.IsPumpSelNeeded = isPumpSelNeeded;
            chip.IsPumpAutoStart = autoStart;
        }

        /// <summary>
        /// Only pin AMUXBUS switches qualify, and only on devices with UDB columns in the chop and
        /// an m0s8ioss block of version 1 or lower. There, a switch needs digital when it is
        /// DSI-controlled or the device is a PSoC4A.
        /// </summary>
        internal override bool StaticSwitchNeedsDigital(CyPkRtrSwitchNode switchNode)
        {
            if (!switchNode.IsPinAmuxbusSwitch) return false;
            var chip = MappedDesign.Chip;
            var ioss = chip.Params;
            var dev = MappedDesign.Chip.DeviceNode;
            bool hasCtdac7 = dev.DeviceParams.UDBColumnsInChop > 0;
            if (!hasCtdac7) return false;

            var ioBlock = chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8ioss");

            // version 1 is affected adversely by an extra stage discovered in PSOC4-3409
            if (ioBlock.Version > 1) return false;

            return (switchNode.IsDsiControlled ||
                    (CyDcUtils.IsPSoC4A(chip.DeviceNode)));
        }

        #endregion // Override logic specific to psoc4

        /// <summary>
        /// An absent CYDEV_VARIABLE_VDDA setting means false; bool.Parse accepts only "true" or
        /// "false" in any letter case and throws FormatException otherwise.
        /// </summary>
        public bool IsVariableVDDA()
        {
            var dwrSystem = MappedDesign.DB.DWRMgr.GetResourceModel<CyPkSystemModel>(CyResourceType.System);
            var variableVddaInfo = dwrSystem.GetSystemData("CYDEV_VARIABLE_VDDA");
            if (variableVddaInfo != null)
            {
                var isVariable = bool.Parse(variableVddaInfo.Value);
                return isVariable;
            }
            return false;
        }

        /// <summary>
        /// Pin AMUX connections are populated before base code generation. Both steps run even if
        /// the first fails, and the result is true only if both succeed.
        /// </summary>
        protected override bool DoCodeGeneration()
        {
            bool result = MyRouter.PopulatePinAmuxConnections();
            result &= base.DoCodeGeneration();
            return result;
        }

        /// <summary>
        /// Fix the I/O port to which a register is mapped.
        /// </summary>
        /// <param name="switchNode"></param>
        /// <param name="ioBox"></param>
        /// <returns></returns>
        internal void LocateIOBoxForHSIOMSwitch(CyPkRtrSwitchNode switchNode,
            out CyPkIOBox ioBox, out int portNum, out int pinNum)
        {
            // On m0s8ioss version 2 or later, port and pin come back as -1 and are passed to
            // GetBoxForIO unchanged.
            GetPortPinFromHSIOMRegister(switchNode.Info, out portNum, out pinNum);
            ioBox = MappedDesign.Chip.GetBoxForIO(portNum, pinNum);
        }

        /// <summary>
        /// Find the I/O cells connected to an SIO reference switch.
        /// </summary>
        /// <param name="switchNode"></param>
        /// <returns></returns>
        internal IEnumerable<CyPkIOCell> LocateIOCellsForSIORefSwitch(CyPkRtrSwitchNode switchNode)
        {
            // Either pin may stay -1, and a box only yields a cell when it carries an I/O cell, so
            // zero, one or two cells come back.
            int port; int pin0; int pin1;
            GetPortPinFromSIORef(switchNode, out port, out pin0, out pin1);
            if (port >= 0 && pin0 >= 0)
            {
                var ioBox = MappedDesign.Chip.GetBoxForIO(port, pin0);
                var io = ioBox.Carrying as CyPkIOCell;
                if (io != null)
                    yield return io;
            }
            if (port >= 0 && pin1 >= 0)
            {
                var ioBox = MappedDesign.Chip.GetBoxForIO(port, pin1);
                var io = ioBox.Carrying as CyPkIOCell;
                if (io != null)
                    yield return io;
            }
        }

        private void GetPortPinFromSIORef(CyPkRtrSwitchNode switchNode, out int port, out int pin0, out int pin1)
        {
            // All three start at -1, meaning not found. The walk goes from the switch to each
            // neighbouring wire, then to an SIO reference node on that wire. GPIO0 sets port and
            // pin0; GPIO1 overwrites port and sets pin1. A later wire edge can overwrite earlier
            // values.
            pin0 = pin1 = port = -1;
            // the sio switch has a wire on its bot node
            foreach (var edge in switchNode.AllEdges)
            {
                var bot = CyPkRtrEdge.GetOtherNode(edge, switchNode);
                if (!bot.IsWire)
                    continue;

                // Look at other end of wire
                foreach (var wireEdge in bot.AllEdges)
                {
                    var other = CyPkRtrEdge.GetOtherNode(wireEdge, bot) as CyPkRtrSIORefNode;
                    if (other != null)
                    {
                        if (other.GPIO0 != null)
                        {
                            port = other.GPIO0.Port;
                            pin0 = other.GPIO0.Pin;
                        }
                        if (other.GPIO1 == null)
                            break;
                        port = other.GPIO1.Port;
                        pin1 = other.GPIO1.Pin;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For m0s8ioss versions below 2, the port is the register name with the port-select prefix
        /// removed, and the pin is Bit / 4. Example: if "3" remains after stripping and Bit is 12,
        /// the result is port 3, pin 3. A name that does not parse leaves port 0.
        /// </summary>
        public virtual void GetPortPinFromHSIOMRegister(CyAnalogInfoBase regInfo,
            out int portNum, out int pinNum)
        {
            var io = MappedDesign.Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8ioss");
            if (io.Version < 2)
            {
                var regName = regInfo.RegName.Replace(MyGraph.PortSelRegPrefix, "");
                int.TryParse(regName, out portNum);
                pinNum = regInfo.Bit / 4;
                return;
            }
            // Later ioss versions are not decoded here; the method is virtual so a subclass can
            // supply its own decoding.
            portNum = pinNum = -1;
        }

        /// <summary>
        /// The box found for the switch is marked not burned so it stays usable. When it carries no
        /// I/O cell, a new one is created there: its name is the switch name with dots turned into
        /// underscores plus "ctrl", and it is located at that port/pin and fixed by analog place
        /// and route.
        /// </summary>
        public void GetGPIOForSwitch(CyPkRtrSwitchNode switchNode,
            out CyPkIOBox ioBox, out CyPkIOCell ioCell)
        {
            ioCell = null;

            int port; int pin;
            LocateIOBoxForHSIOMSwitch(switchNode, out ioBox, out port, out pin);
            if (ioBox == null) return;
            ioBox.Burned = CyPkIOBox.BurnReason.NotBurned;

            ioCell = ioBox.Carrying as CyPkIOCell;
            if (ioCell == null)
            {
                var newName = MappedDesign.NameMgr.FindName(switchNode.Name.Replace('.','_') + "ctrl");
                ioCell = CreateIOCell(newName);
                ioCell.Location = new CyPkIOBoxLocation(MappedDesign.Chip.Location.ChipId,
                    port, port, (byte)pin);
                ioCell.FixedByAnalogPR = true;
                ioCell.Carrier = ioBox;

                CyPkPinModel pins = MappedDesign.DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Package);
                CyPinPackage pinPackage = pins.PinPackage;
                CyPad pad = pinPackage.GetPad(port, pin);
                // When the package has no pad at that port/pin, a fitter pin is added with
                // hardware, DSI and CMOD capabilities. It uses the IO supply of the first bonded
                // I/O pad, or VDDD if the package has none.
                if (pad == null)
                {
                    string supply = "VDDD";
                    foreach (CyPad pad2 in pinPackage.BondedPads)
                    {
                        if (pad2.IsIoPinPad)
                        {
                            supply = pad2.IOSupply;
                            break;
                        }
                    }
                    pins.AddPinFromFitter(port, pin,
                        CyIOCapability.CyIOCap_Hardware |
                        CyIOCapability.CyIOCap_DSI |
                        CyIOCapability.CyIOCap_CSDCMod,
                        supply);
                }
            }
        }

        internal bool DSIAvailableForAmuxbus(CyPkIOCell ioCell)
        {
            // DSI is free when the cell's input is unconnected or tied to the constant-one signal.
            return ioCell.Input == null || ioCell.Input == MappedDesign.SigMgr.One;
        }

        Dictionary<KeyValuePair<int, int>, int> GatherCapSenseForPins(string csdType)
        {
            var chip = MappedDesign.Chip;
            Dictionary<KeyValuePair<int, int>, int> result = new Dictionary<KeyValuePair<int, int>, int>();
            CyPkPinModel pins = MappedDesign.DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Package);
            var pinPackage = pins.PinPackage;
            foreach (var pad in pinPackage.BondedPads)
            {
                // Pads with a negative CSD number are skipped; if two pads share a port/pin, the
                // later pad's number wins.
                int csdNum = CyDeviceQuery.FindCSDNumFromPad(pad.Number, csdType, MappedDesign.Chip.DeviceNode);
                if (csdNum >= 0)
                {
                    var key = new KeyValuePair<int, int>(pad.Port, pad.PortPin);
                    result[key] = csdNum;
                }
            }
            return result;
        }

        internal int GetCapSenseForPin(int port, int pin)
        {
            var key = new KeyValuePair<int, int>(port, pin);
            int csSenseBlock;
            // Returns -1 when the pin has no capsense block.
            if (m_csdSenseForPins.TryGetValue(key, out csSenseBlock))
            {
                return csSenseBlock;
            }
            return -1;
        }

        internal bool IsCSDv2CmodCshPinSwitch(CyPkRtrSwitchNode switchNode)
        {
            // If not a v2 CSD, return fast
            if (MappedDesign.Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount == 0) return false;

            // True only for pin AMUXBUS switches whose pad, taken from the package or from
            // fitter-added pins, has the CSD cmod or csh function.
            if (switchNode != null && switchNode.IsPinAmuxbusSwitch)
            {
                int port; int pin;
                GetPortPinFromHSIOMRegister(switchNode.Info, out port, out pin);

                CyPkPinModel pins = MappedDesign.DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Package);
                return ((pins.GetPadFromPackageOrFitter(port, pin) is CyPad pad) &&
                    (pad.HasRequiredFunctions("CSD", "cmod") || pad.HasRequiredFunctions("CSD", "csh")));
            }

            return false;

        }

        internal bool CTBHasDSI(int ctbNum)
        {
            int pass = 0;
            int part = CyPkAnalogUtils.GetPassIndex(MappedDesign.Chip.DeviceNode, ctbNum, out pass);
            // Example: with CTB_PREFIX "CTB", which has no placeholder, the part index is dropped
            // and pass 1 gives node "CTB1.D51". A missing node, or a node that is not a switch,
            // gives false.
            var modName = string.Format(CTB_PREFIX, part) + pass +
                         ".D51";

            CyPkRtrNode node;
            m_graph.TryGetNode(modName, out node);
            var n = node as CyPkRtrSwitchNode;
            return (n != null) && n.IsDsiControlled;
        }
    }
}
