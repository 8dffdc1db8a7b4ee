/*
 * Builds one Liberty cell for each M0S8 I/O component, for static timing analysis, by overriding
 * the base model's IoCell. IoCell first reads two delay tables from the timing parameters: one
 * keyed by CyM0S8IOParam and one keyed by per-pin strings. It then works out the pin's voltage,
 * SIO flag and 0-based port and pin, and derives the input and output clock-path delays, which
 * most later constraints add or subtract. After that it opens a cell group and writes pin groups
 * through LibGen in a fixed order. Small helpers turn clock polarity into Liberty edge, setup,
 * hold, recovery and removal keywords. Each BeginGroup is closed by a matching EndGroup, so the
 * cell/pin nesting depends on keeping these calls paired.
 */
using System.Collections.Generic;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.TimingAnalyzer
{
    /// <summary>
    /// This class generates the Liberty model for static timing analysis for the
    /// M0S8 family of parts.
    /// </summary>
    internal class CyM0S8StaLibertyModel : CyPkStaLibertyModel
    {
        /// <summary>
        /// Supply voltage at or above which the high-voltage ("hv") delay entries are chosen over
        /// the low-voltage ("lv") ones in the three pad-delay helpers.
        /// </summary>
        private const double THRESHOLD_3V = 3.0;

        /// <summary>
        /// Passes all collaborators to the base model; LibGen, Design and TimingParams used below
        /// come from it.
        /// </summary>
        public CyM0S8StaLibertyModel(ICyLibertyGenerator libGen, CyStaDesign design, CyPkChipParams chipParams, 
                                        CyStaTimingInfo timingParams) : base(libGen, design, chipParams, timingParams)
        {
        }

        /// <summary>
        /// Writes the complete cell for one I/O component, including clock, enable, reset, data,
        /// output-enable and feedback pins with their timing arcs. The cell is closed at the end,
        /// so a thrown lookup leaves the group unbalanced.
        /// </summary>
        protected override void IoCell(CyStaComp comp)
        {
            // Both tables are read with the indexer, so any parameter or per-pin key missing from
            // them throws instead of defaulting to zero.
            IDictionary<CyM0S8IOParam, CyStaDelay> ioParams = TimingParams.GetParamDict<CyM0S8IOParam>("M0S8IO");
            IDictionary<string, CyStaDelay> ioPerParams = TimingParams.GetParamDict<string>("M0S8IO_PerPin");

            // The location may be null (not a CyPkIOBoxLocation); the placement-based overrides
            // and the port/pin numbering below are then skipped.
            CyPkIOBoxLocation loc = comp.Location as CyPkIOBoxLocation;

            CyPkIOCell io = (CyPkIOCell)comp.MappedComp;

            CyPkCompDefIOCell ioDef = io.MyCompDef;
            CyPkCompDefLogicalPort lpDef = (CyPkCompDefLogicalPort)io.DB.MappedDesign.CompDefMgr.Locate("logicalport");


            double voltage = io.IOVoltage;

            // Default SIO flag taken from one bit of the required capabilities; it is kept only
            // when there is no placed location.
            bool isSio = (0 != ((ulong)io.RequiredCapabilities & 32));

            if (loc != null)
            {
                bool isAnalog;
                // For a placed cell, voltage and isSio are replaced by the values the placement
                // database reports; isAnalog is not used afterwards.
                CyErr err = CyPkStaModel.GetIOModelInfo((CyPkDB)io.DB, loc, out voltage, out isSio, out isAnalog);
            }

            CyPkChip chip = (CyPkChip)io.Chip;

            // count 0 based port, and 0 based pin from first for PorTID, and IO type (need to skip holes)
            int portId = 0;
            // Without a location both ids stay 0, so the per-pin lookups use keys such as
            // "HSIOM_in_p0_0".
            int pinId = 0;

            if (loc != null)
            {
                // GetRealPortId maps the location's port id to the real 0-based index used in the
                // per-pin keys, for example port 2 pin 5 gives "p2_5".
                portId = chip.GetRealPortId(loc.PortId);            // 0 based port
                pinId = loc.IoId;                                   // 0 based pin start on port
            }

            // get input params
            CyPolarity polarity;
            CyPolarity outPolarity;
            // Both clock delays and their polarities are computed before any pin is written,
            // because the enable, reset, sync and register arcs all offset their values by them.
            CyStaDelay inClkDelay = GetClkDelay(ioParams, io, CyDirection.INPUT, out polarity);
            CyStaDelay outClkDelay = GetClkDelay(ioParams, io, CyDirection.OUTPUT, out outPolarity);

            // A unique cell name is needed because every I/O instance gets its own cell with
            // instance-specific delays.
            comp.LibCellName = Design.CompMgr.UniqueCompDefName("iocell");

            // Opens the cell group; it is closed by the final EndGroup of this method.
            LibGen.BeginGroup("cell", comp.LibCellName);

            //---- input clock ----
            LibGen.BeginGroup("pin", lpDef.InClock.Name);
            // The input clock pin is written with only direction and clock attributes; the
            // constraints that reference it are written on the other pins.
            LibGen.AttrRaw("direction", "input");
            LibGen.AttrBool("clock", true);
            LibGen.EndGroup(); // pin

            LibGen.BeginGroup("pin", lpDef.InClkEnable.Name);
            LibGen.AttrRaw("direction", "input");
            // The arrival of the clock-enable signal at the flip-flop: a port-routed source uses
            // the port entry, any other driven source uses the DSI entry, and an unconnected
            // enable contributes zero.
            CyStaDelay clkEnSetup = GetInputDelay(ioParams, lpDef.InClkEnable, io, 
                                        CyM0S8IOParam.clkmux_port_to_FF_D, CyM0S8IOParam.clkmux_dsi_to_FF_D);
            // The first argument passed to GenerateSetupHold as the setup value is built from the
            // level or edge clken_setup entry, plus the enable arrival, minus the clock delay. For
            // example, 2 + 3 - 1 = 4 before clamping.
            CyStaDelay inClkEnHold = (io.InEnableMode == CyEnableType.LEVEL ? ioParams[CyM0S8IOParam.clkmux_clken_setup_level]
                                                                            : ioParams[CyM0S8IOParam.clkmux_clken_setup_edge]);
            inClkEnHold = inClkEnHold.Add(clkEnSetup).SubtractAndClamp(inClkDelay);

            // The hold value is built the opposite way: the level or edge clken_hold entry plus
            // the clock delay, minus the enable arrival, so a later clock widens hold and a later
            // enable narrows it.
            CyStaDelay inInClkEnSetup = (io.InEnableMode == CyEnableType.LEVEL ? ioParams[CyM0S8IOParam.clkmux_clken_hold_level]
                                                                               : ioParams[CyM0S8IOParam.clkmux_clken_hold_edge]);
            inInClkEnSetup = inInClkEnSetup.Add(inClkDelay).SubtractAndClamp(clkEnSetup);

            GenerateSetupHold(inClkEnHold, inInClkEnSetup, lpDef.InClock.Name, polarity);

            LibGen.EndGroup(); // pin

            LibGen.BeginGroup("pin", lpDef.InReset.Name);
            LibGen.AttrRaw("direction", "input");
            // Reset arrival to the input synchronizer. Recovery and removal below follow the same
            // pattern as setup and hold: the recovery term adds the reset arrival and subtracts
            // the clock delay, while the removal term does the reverse.
            CyStaDelay inRstSetup = GetInputDelay(ioParams, lpDef.InReset, io,
                                       CyM0S8IOParam.port_to_sync_rst, CyM0S8IOParam.dsi_to_sync_rst);
            CyStaDelay inRecoveryM = ioParams[CyM0S8IOParam.sync0_recovery].Add(inRstSetup).SubtractAndClamp(inClkDelay);
            CyStaDelay inRemovalM = ioParams[CyM0S8IOParam.sync0_removal].Add(inClkDelay).SubtractAndClamp(inRstSetup);
            GenerateRemovalRecovery(inRecoveryM, inRemovalM, lpDef.InClock.Name, polarity);
            LibGen.EndGroup(); // pin

            //---- output clock ----
            LibGen.BeginGroup("pin", lpDef.OutClock.Name);
            LibGen.AttrRaw("direction", "input");
            LibGen.AttrBool("clock", true);
            LibGen.EndGroup(); // pin

            LibGen.BeginGroup("pin", lpDef.OutClkEnable.Name);
            LibGen.AttrRaw("direction", "input");
            // The output clock-enable uses the same clkmux port/DSI entries as the input side, but
            // it is timed against the output clock delay and polarity.
            CyStaDelay outClkEnSetup = GetInputDelay(ioParams, lpDef.OutClkEnable, io, 
                                        CyM0S8IOParam.clkmux_port_to_FF_D, CyM0S8IOParam.clkmux_dsi_to_FF_D);
            // GetClkEnSetup chooses by the output enable mode in the same way as the inline
            // conditional used for the input side.
            CyStaDelay outClkEnHold = GetClkEnSetup(ioParams, io.OutEnableMode);
            outClkEnHold = outClkEnHold.Add(outClkEnSetup).SubtractAndClamp(outClkDelay);

            CyStaDelay outOutClkEnSetup = (io.OutEnableMode == CyEnableType.LEVEL ? ioParams[CyM0S8IOParam.clkmux_clken_hold_level]
                                                                                  : ioParams[CyM0S8IOParam.clkmux_clken_hold_edge]);
            outOutClkEnSetup = outOutClkEnSetup.Add(outClkDelay).SubtractAndClamp(outClkEnSetup);

            GenerateSetupHold(outClkEnHold, outOutClkEnSetup, lpDef.OutClock.Name, outPolarity);


            LibGen.EndGroup(); // pin

            LibGen.BeginGroup("pin", lpDef.OutReset.Name);
            LibGen.AttrRaw("direction", "input");
            // Output reset is timed against the data register's recovery and removal entries and
            // the output clock, not against the input synchronizer.
            CyStaDelay outRstSetup = GetInputDelay(ioParams, lpDef.OutReset, io,
                                       CyM0S8IOParam.port_to_datareg_rst, CyM0S8IOParam.dsi_to_datareg_rst);
            CyStaDelay outRecoveryM = ioParams[CyM0S8IOParam.datareg_recovery].Add(outRstSetup).SubtractAndClamp(outClkDelay);
            CyStaDelay outRemovalM = ioParams[CyM0S8IOParam.datareg_removal].Add(outClkDelay).SubtractAndClamp(outRstSetup);
            GenerateRemovalRecovery(outRecoveryM, outRemovalM, lpDef.OutClock.Name, outPolarity);
            LibGen.EndGroup(); // pin

            //---- external output ----
            CyStaDelay outputDelay = IoOutputDelay(ioParams, ioPerParams, isSio, portId, pinId, voltage);

            //---- input ---- 
            CyStaDelay inputDelay = IoInputDelay(ioParams, ioPerParams, isSio, portId, pinId, voltage);
            // pin_input is the data the design drives toward the pad; it gets constraints only
            // when the output is registered.
            LibGen.BeginGroup("pin", "pin_input");
            LibGen.AttrRaw("direction", "input");

            //output sync model
            if (io.OutSyncNeeded)
            {
                // When the output is registered, the data goes from the DSI to the data register.
                // Setup is the register setup plus that route minus the output clock delay, and
                // hold is the register hold plus the clock delay minus the route.
                CyStaDelay dsiOutSync = ioParams[CyM0S8IOParam.dsiout_to_datareg];
                CyStaDelay dsiOutSetup = ioParams[CyM0S8IOParam.datareg_setup].Add(dsiOutSync);
                dsiOutSetup = dsiOutSetup.SubtractAndClamp(outClkDelay);
                CyStaDelay dsiOutHold = ioParams[CyM0S8IOParam.datareg_hold].Add(outClkDelay);
                dsiOutHold = dsiOutHold.SubtractAndClamp(dsiOutSync);

                CyPolarity dsiOutPolarity;
                // The returned signal is discarded; the call is used only to read the output clock
                // polarity for the check edge.
                io.GetOutClock(out dsiOutPolarity);

                GenerateSetupHold(dsiOutSetup, dsiOutHold, lpDef.OutClock.Name, dsiOutPolarity);
            }

            LibGen.EndGroup(); // pin

            // output path
            LibGen.BeginGroup("pin", ioDef.PaOut.Name);
            LibGen.AttrRaw("direction", "output");
            // The PaOut pin shows the pad input combinationally, with the pad-to-DSI input delay
            // as both rise and fall values.
            CyLibertyGenerator.GenTimingArc(LibGen, "combinational", "pad_in", inputDelay, inputDelay, "positive_unate");
            LibGen.EndGroup(); // pin

            // oe path
            LibGen.BeginGroup("pin", ioDef.Oe.Name);
            // OE constraints against the output clock are written only when the output-enable
            // register is synchronous.
            LibGen.AttrRaw("direction", "input");

            // output enable reg sync
            if (io.OESyncOption == CyPkIOCell.SyncSetting.SYNC)
            {
                CyStaDelay oeRegSync = ioParams[CyM0S8IOParam.dsiout_to_oereg];
                CyStaDelay oeRegSetup = ioParams[CyM0S8IOParam.oereg_setup].Add(oeRegSync).SubtractAndClamp(outClkDelay);
                CyStaDelay oeRegHold = ioParams[CyM0S8IOParam.oereg_hold].Add(outClkDelay).SubtractAndClamp(oeRegSync);
                GenerateSetupHold(oeRegSetup, oeRegHold, lpDef.OutClock.Name, outPolarity);
            }

            LibGen.EndGroup(); // pin

            // input path
            LibGen.BeginGroup("pin", "pad_in");
            // pad_in is the external pad input; a setup/hold check on it is written only in
            // single-synchronizer input mode.
            LibGen.AttrRaw("direction", "input");

            // input generate sync model
            if (io.InSyncMode == CyPkIOCell.InSyncModeSetting.SINGLE)
            {
                // In single-synchronizer input mode, the pad data must meet the first synchronizer
                // stage: its route and the clock delay shift the sync0 setup and hold entries, and
                // the check is taken on the input clock edge.
                CyStaDelay syncIn = ioParams[CyM0S8IOParam.input_to_sync0];
                CyStaDelay inSyncSetup = ioParams[CyM0S8IOParam.sync0_setup].Add(syncIn).SubtractAndClamp(outClkDelay);
                CyStaDelay inSyncHold = ioParams[CyM0S8IOParam.sync0_hold].Add(outClkDelay).SubtractAndClamp(syncIn);
                GenerateSetupHold(inSyncSetup, inSyncHold, lpDef.InClock.Name, polarity);
            }

            LibGen.EndGroup(); // pin

            // oe delay
            CyStaDelay oeEnDelay, oeDisDelay;
            // Enable and disable pad delays are computed separately, but both include the same
            // per-pin "HSIOM_oe" entry.
            IoOutputEnableDelay(ioParams, ioPerParams, portId, pinId, isSio, voltage, out oeEnDelay, out oeDisDelay);

            // digital internal oe input
            LibGen.BeginGroup("pin", "oe_internal");
            // oe_internal is the internal node that the synchronous OE arcs below start from.
            LibGen.AttrRaw("direction", "input");
            LibGen.EndGroup(); // pin

            // digital oe feedback
            LibGen.BeginGroup("pin", "oe_reg");
            LibGen.AttrRaw("direction", "output");
            // With a synchronous OE register, oe_reg is driven from the output clock edge, with
            // the output clock delay as its arc value.
            if (io.OESyncOption == CyPkIOCell.SyncSetting.SYNC)
            {
                string outClkEdge = GetEdgeType(outPolarity);
                CyLibertyGenerator.GenTimingArc(LibGen, outClkEdge, lpDef.OutClock.Name, outClkDelay, outClkDelay);
            }

            LibGen.EndGroup(); // pin

            // pad output
            LibGen.BeginGroup("pin", "pad_out");
            LibGen.AttrRaw("direction", "output");

            // The three-state arcs start from oe_internal after the OE register and use the
            // register-to-pad entry. The else branch instead starts from the OE pin directly and
            // uses the DSI-to-pad entry.
            if (io.OESyncOption == CyPkIOCell.SyncSetting.SYNC)
            {
                CyStaDelay syncOe = ioParams[CyM0S8IOParam.oereg_to_output_oe];
                CyStaDelay oeSyncDelayEn = syncOe.Add(oeEnDelay);
                CyStaDelay oeSyncDelayDis = syncOe.Add(oeDisDelay);
                // Disable is negative_unate and enable is positive_unate, and each adds its own
                // pad enable or disable delay.
                CyLibertyGenerator.GenTimingArc(LibGen, "three_state_disable",
                                        "oe_internal", oeSyncDelayDis, oeSyncDelayDis, "negative_unate");
                CyLibertyGenerator.GenTimingArc(LibGen, "three_state_enable",
                                        "oe_internal", oeSyncDelayEn, oeSyncDelayEn, "positive_unate");
            }
            else
            {
                CyStaDelay syncOe = ioParams[CyM0S8IOParam.dsiout_to_output_oe];
                CyStaDelay oeSyncDelayEn = syncOe.Add(oeEnDelay);
                CyStaDelay oeSyncDelayDis = syncOe.Add(oeDisDelay);
                CyLibertyGenerator.GenTimingArc(LibGen, "three_state_disable",
                                                ioDef.Oe.Name, oeSyncDelayDis, oeSyncDelayDis, "negative_unate");
                CyLibertyGenerator.GenTimingArc(LibGen, "three_state_enable",
                                                ioDef.Oe.Name, oeSyncDelayEn, oeSyncDelayEn, "positive_unate");
            }

            if (io.OutSyncNeeded)
            {
                // Registered output: clock-to-pad equals register-to-output, plus the pad output
                // delay, plus the output clock delay, all started from the output clock edge.
                CyStaDelay clkAsyncOutDelay = ioParams[CyM0S8IOParam.datareg_to_output].Add(outputDelay).Add(outClkDelay);
                string eType = GetEdgeType(outPolarity);
                CyLibertyGenerator.GenTimingArc(LibGen, eType,
                                        lpDef.OutClock.Name, clkAsyncOutDelay, clkAsyncOutDelay);
            }
            else
            {
                // Unregistered output: a combinational path from pin_input, adding the
                // DSI-to-output entry to the pad output delay.
                CyStaDelay outsyncOutDelay = ioParams[CyM0S8IOParam.dsiout_to_output].Add(outputDelay);
                CyLibertyGenerator.GenTimingArc(LibGen, "combinational",
                                        "pin_input", outsyncOutDelay, outsyncOutDelay, "positive_unate");
            }

            LibGen.EndGroup(); // pin

            // digital input
            LibGen.BeginGroup("pin", ioDef.FB.Name);
            // The FB pin is the digital input toward the design; it is either clocked out of a
            // synchronizer or passed combinationally from the pad.
            LibGen.AttrRaw("direction", "output");

            // input generate sync model
            if (io.InSyncNeeded)
            {
                // A single-stage synchronizer reads sync0_to_dsiin, and any other mode reads
                // sync1_to_dsiin. The input clock delay is then added, and the arc starts from
                // that clock's edge.
                CyStaDelay inSync = (io.InSyncMode == CyPkIOCell.InSyncModeSetting.SINGLE ? ioParams[CyM0S8IOParam.sync0_to_dsiin]
                                                                                          : ioParams[CyM0S8IOParam.sync1_to_dsiin]);
                inSync = inSync.Add(inClkDelay);

                string inEdge = GetEdgeType(polarity);
                CyLibertyGenerator.GenTimingArc(LibGen, inEdge, lpDef.InClock.Name, inSync, inSync);
            }
            else
            {
                // Unsynchronized input: the pad input delay plus the route from the input stage to
                // the DSI, combinational from pad_in.
                CyStaDelay inSync = inputDelay.Add(ioParams[CyM0S8IOParam.input_to_dsiin]);
                CyLibertyGenerator.GenTimingArc(LibGen, "combinational",
                                                "pad_in", inSync, inSync,
                                                "positive_unate");
            }

            LibGen.EndGroup(); // pin

            // Closes the cell group opened after the cell name was assigned.
            LibGen.EndGroup(); // cell
        }

        /// <summary>
        /// Writes a pair of constraint arcs against clkName. The edge keywords are chosen by
        /// polarity, and the same value is used for both rise and fall.
        /// </summary>
        private void GenerateSetupHold(CyStaDelay setup, CyStaDelay hold, string clkName, CyPolarity clkPol)
        {
            string setupType = GetSetupType(clkPol);
            string holdType = GetHoldType(clkPol);
            CyLibertyGenerator.GenTimingArc(LibGen, setupType, clkName, setup, setup);
            CyLibertyGenerator.GenTimingArc(LibGen, holdType, clkName, hold, hold);
        }

        /// <summary>
        /// Same pattern as GenerateSetupHold, but for reset-style recovery and removal keywords.
        /// </summary>
        private void GenerateRemovalRecovery(CyStaDelay recovery, CyStaDelay removal, string clkName, CyPolarity clkPol)
        {
            string recoveryType = GetRecoveryType(clkPol);
            string removalType = GetRemovalType(clkPol);
            CyLibertyGenerator.GenTimingArc(LibGen, recoveryType, clkName, recovery, recovery);
            CyLibertyGenerator.GenTimingArc(LibGen, removalType, clkName, removal, removal);
        }

        /// <summary>
        /// Non-inverting polarity selects the rising edge; every other polarity value selects
        /// falling.
        /// </summary>
        private static string GetEdgeType(CyPolarity clkPol)
        {
            return (clkPol == CyPolarity.NONINVERTING ? "rising_edge" : "falling_edge");
        }

        /// <summary>
        /// Chooses the level or edge clken_setup entry by enable mode; any mode other than LEVEL
        /// takes the edge entry.
        /// </summary>
        private static CyStaDelay GetClkEnSetup(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, CyEnableType enType)
        {
            return (enType == CyEnableType.LEVEL ? ioParams[CyM0S8IOParam.clkmux_clken_setup_level]
                                                 : ioParams[CyM0S8IOParam.clkmux_clken_setup_edge]);
        }

        private static string GetRemovalType(CyPolarity clkPol)
        {
            return (clkPol == CyPolarity.NONINVERTING ? "removal_rising" : "removal_falling");
        }

        private static string GetRecoveryType(CyPolarity clkPol)
        {
            return (clkPol == CyPolarity.NONINVERTING ? "recovery_rising" : "recovery_falling");
        }

        private static string GetHoldType(CyPolarity clkPol)
        {
            return (clkPol == CyPolarity.NONINVERTING ? "hold_rising" : "hold_falling");
        }

        private static string GetSetupType(CyPolarity clkPol)
        {
            return (clkPol == CyPolarity.NONINVERTING ? "setup_rising" : "setup_falling");
        }

        /// <summary>
        /// Returns the routing delay to a logical port's input. The delay is zero when the port has
        /// no signal or the signal has no source; a source on the cell's own PaOut uses
        /// portParamType, and any other source uses dsiParamType.
        /// </summary>
        private static CyStaDelay GetInputDelay(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, CyPortDef port, CyPkIOCell io, CyM0S8IOParam portParamType, CyM0S8IOParam dsiParamType)
        {
            CyStaDelay delay = CyStaDelay.Zero;
            // The signal is looked up on the I/O cell first and falls back to its logical port
            // only when the cell has none.
            CySignal sig = io.GetSignal(port) ?? (io.LogicalPort != null ? io.LogicalPort.GetSignal(port) : null);
            if (sig != null && sig.Source != null)
            {
                delay = (sig.Source.PortDef == io.MyCompDef.PaOut ? ioParams[portParamType] : ioParams[dsiParamType]);
            }
            return delay;
        }

        /// <summary>
        /// Returns the clock delay for the input or output register and, as a side output, the
        /// clock polarity. Polarity is set even when the delay falls back to zero.
        /// </summary>
        private CyStaDelay GetClkDelay(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, CyPkIOCell io, CyDirection dir, out CyPolarity polarity)
        {
            CyStaDelay delay;

            CyPolarity clkPolarity;
            CySignal sig = (dir == CyDirection.INPUT ? io.GetInClock(out clkPolarity) : io.GetOutClock(out clkPolarity));
            polarity = clkPolarity;

            // With no clock signal or source there is no clock path, so the delay is zero and the
            // clock-to-latch entry is not added.
            if (sig == null || sig.Source == null)
            {
                return CyStaDelay.Zero;                                 // same as zero wire load
            }

            CyPkDesignMapped mappedDesign = (CyPkDesignMapped)io.Design;

            // Sources are checked in priority order: the high-frequency clock port of the clock
            // block, then global clocks, then the cell's own pad, then any other (DSI) source.
            if (sig.Source.PortDef == mappedDesign.M0S8CompDefClockBlockCell.ClkHFCLK)
            {
                delay = ioParams[CyM0S8IOParam.clkmux_busclk_app_to_Latch_clk];
            }
            else if (sig.IsGlobalClock)
            {
                delay = ioParams[CyM0S8IOParam.clkmux_gclk_to_Latch_clk];
            }
            else if (sig.Source.PortDef == io.MyCompDef.PaOut)
            {
                delay = ioParams[CyM0S8IOParam.clkmux_port_to_Latch_clk];
            }
            else
            {
                delay = ioParams[CyM0S8IOParam.clkmux_dsi_to_Latch_clk];
            }
            // Every routed clock also pays the latch-to-output stage, so the result is the mux
            // entry plus clkmux_Latch_to_output.
            delay = delay.Add(ioParams[CyM0S8IOParam.clkmux_Latch_to_output]);

            return delay;
        }

        /// <summary>
        /// Pad-to-DSI input delay: a base entry chosen by SIO or regular pad and by voltage class,
        /// plus the pin's "HSIOM_in" entry.
        /// </summary>
        public static CyStaDelay IoInputDelay(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, IDictionary<string, CyStaDelay> perPinParams,
                                                bool isSio, int portId, int pinId, double voltage)
        {
            // Voltage at or above THRESHOLD_3V counts as high voltage, for example 3.3 selects hv
            // and 1.8 selects lv.
            bool atVoltage = (CyBasic.CompareDoubles(voltage, THRESHOLD_3V) >= 0);

            CyStaDelay portDelay = (isSio ? ioParams[atVoltage ? CyM0S8IOParam.sio_vddio_hv_port_to_dsiin : CyM0S8IOParam.sio_vddio_lv_port_to_dsiin]
                                          : ioParams[atVoltage ? CyM0S8IOParam.iom_vddio_hv_port_to_dsiin : CyM0S8IOParam.iom_vddio_lv_port_to_dsiin]);

            // The key is built from the 0-based port and pin, such as "HSIOM_in_p1_4". A pin
            // absent from the per-pin table throws.
            return portDelay.Add(perPinParams["HSIOM_in_p" + portId + "_" + pinId]);
        }

        /// <summary>
        /// DSI-to-pad output delay, built the same way as the input delay but with the dsiout_to
        /// entries and the "HSIOM_out" per-pin key.
        /// </summary>
        private CyStaDelay IoOutputDelay(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, IDictionary<string, CyStaDelay> perPinParams,
                                            bool isSio, int portId, int pinId, double voltage)
        {
            bool atVoltage = (CyBasic.CompareDoubles(voltage, THRESHOLD_3V) >= 0);

            CyStaDelay portDelay = (isSio ? ioParams[atVoltage ? CyM0S8IOParam.dsiout_to_sio_vddio_hv_port : CyM0S8IOParam.dsiout_to_sio_vddio_lv_port]
                                          : ioParams[atVoltage ? CyM0S8IOParam.dsiout_to_iom_vddio_hv_port : CyM0S8IOParam.dsiout_to_iom_vddio_lv_port]);

            return portDelay.Add(perPinParams["HSIOM_out_p" + portId + "_" + pinId]);
        }

        /// <summary>
        /// Computes pad output-enable and output-disable delays together. The base entries differ
        /// by SIO flag and voltage class, while the same per-pin "HSIOM_oe" entry is added to both.
        /// </summary>
        private void IoOutputEnableDelay(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, IDictionary<string, CyStaDelay> perPinParams,
                                            int portId, int pinId, bool isSio, double voltage, out CyStaDelay enableDelay, out CyStaDelay disableDelay)
        {
            bool atVoltage = (CyBasic.CompareDoubles(voltage, THRESHOLD_3V) >= 0);

            CyStaDelay enPortDelay = (isSio ? ioParams[atVoltage ? CyM0S8IOParam.dsiout_to_sio_vddio_hv_oe_en : CyM0S8IOParam.dsiout_to_sio_vddio_lv_oe_en]
                                            : ioParams[atVoltage ? CyM0S8IOParam.dsiout_to_iom_vddio_hv_oe_en : CyM0S8IOParam.dsiout_to_iom_vddio_lv_oe_en]);

            CyStaDelay disPortDelay = (isSio ? ioParams[atVoltage ? CyM0S8IOParam.dsiout_to_sio_vddio_hv_oe_dis : CyM0S8IOParam.dsiout_to_sio_vddio_lv_oe_dis]
                                             : ioParams[atVoltage ? CyM0S8IOParam.dsiout_to_iom_vddio_hv_oe_dis : CyM0S8IOParam.dsiout_to_iom_vddio_lv_oe_dis]);

            CyStaDelay paramDelay = perPinParams["HSIOM_oe_p" + portId + "_" + pinId];
            enableDelay = enPortDelay.Add(paramDelay);
            disableDelay = disPortDelay.Add(paramDelay);
        }
    }
}
