/*
 * Builds a Liberty library cell that gives the timing of one M0S8 IO cell. IoCell reads the shared
 * "M0S8IO" parameter table and a per-pin table, takes voltage and SIO status from the cell or from
 * its placed location, and computes the input and output clock delays once. It then writes one
 * "cell" group with a "pin" group per port: clock pins, enable and reset pins with setup/hold or
 * recovery/removal checks, and data, output-enable and feedback pins with combinational or
 * clock-edge arcs. Helpers turn clock polarity into Liberty timing-type strings, and they add base
 * delays to per-pin entries whose enum names are built from the port and pin numbers. LibGen
 * groups must open and close in nested order.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.M0S8.TimingAnalyzer
{
    /// <summary>
    /// PerPinParamType must be an enum whose members are named like HSIOM_in_p2_5, HSIOM_out_p2_5
    /// and HSIOM_oe_p2_5, or Enum.Parse throws.
    /// </summary>
    internal class CyM0S8StaLibertyModel<PerPinParamType> : CyPkStaLibertyModel
    {
        /// <summary>
        /// A voltage that CyPkSta.CompareDoubles finds not below 3 picks the "high" parameter
        /// entries; for example, 3.3 gives high and 1.8 gives low.
        /// </summary>
        private const double THRESHOLD_3V = 3d;
        /// <summary>
        /// Bit mask tested against RequiredCapabilities to set the SIO flag before a location is
        /// known.
        /// </summary>
        private const long SIO_CAPABILITY = 32;

        public CyM0S8StaLibertyModel(ICyLibertyGenerator libGen, CyStaDesign design, CyPkChipParams chipParams, CyStaTimingInfo timingParams)
            : base(libGen, design, chipParams, timingParams)
        {
        }

        protected override void IoCell(CyStaComp comp)
        {
            IDictionary<CyM0S8IOParam, CyStaDelay> ioParams = TimingParams.GetParamDict<CyM0S8IOParam>("M0S8IO");
            IDictionary<PerPinParamType, CyStaDelay> perPinParams = TimingParams.GetParamDict<PerPinParamType>("M0S8IO_PerPin");
            CyPkIOBoxLocation location = comp.Location as CyPkIOBoxLocation;
            CyPkIOCell ioCell = (CyPkIOCell)comp.MappedComp;
            CyPkCompDefIOCell ioDef = ioCell.MyCompDef;
            // The logical-port definition supplies the pin names used for the clock, enable and
            // reset pins below.
            CyPkCompDefLogicalPort portDef = (CyPkCompDefLogicalPort)((DralaLix)ioCell.DB.MappedDesign).CompDefMgr.Locate("logicalport");

            double voltage = ioCell.IOVoltage;
            bool isSio = ((long)ioCell.RequiredCapabilities & SIO_CAPABILITY) != 0;
            bool unusedFlag;
            // Once placed, values from the location replace the cell's own voltage and SIO flag.
            if (location != null)
            {
                CyPkStaModel.GetIOModelInfo((CyPkDB)ioCell.DB, location, out voltage, out isSio, out unusedFlag);
            }

            CyPkChip chip = (CyPkChip)ioCell.Chip;
            // An unplaced cell uses port 0, pin 0, so its per-pin keys become names like
            // "HSIOM_in_p0_0".
            int portId = 0;
            int pinId = 0;
            if (location != null)
            {
                portId = chip.GetRealPortId(location.PortId);
                pinId = location.IoId;
            }

            CyPolarity inClkPol, outClkPol;
            // Each clock delay and polarity is computed once and reused as the clock-side term in
            // every check and arc below.
            CyStaDelay inClkDelay = GetClkDelay(ioParams, ioCell, CyDirection.Input, out inClkPol);
            CyStaDelay outClkDelay = GetClkDelay(ioParams, ioCell, CyDirection.Output, out outClkPol);

            // Stores a new cell name on comp before the cell group opens, so the same name is used
            // for the cell and the component.
            comp.LibCellName = Design.CompMgr.UniqueCompDefName("iocell");
            LibGen.BeginGroup("cell", comp.LibCellName);

            LibGen.BeginGroup("pin", portDef.InClock.Name);
            LibGen.AttrRaw("direction", "input");
            LibGen.AttrBool("clock", true);
            LibGen.EndGroup();

            LibGen.BeginGroup("pin", portDef.InClkEnable.Name);
            LibGen.AttrRaw("direction", "input");
            CyStaDelay inEnDelay = GetInputDelay(ioParams, portDef.InClkEnable, ioCell, CyM0S8IOParam.clkmux_port_to_FF_D, CyM0S8IOParam.clkmux_dsi_to_FF_D);
            CyStaDelay inEnSetup = ioCell.InEnableMode == CyEnableType.Level
                ? ioParams[CyM0S8IOParam.clkmux_clken_setup_level]
                : ioParams[CyM0S8IOParam.clkmux_clken_setup_edge];
            // Setup is the base setup plus the enable path delay minus the clock delay, passed
            // through SubtractAndClamp; for example, 1.0 + 0.5 - 0.8 = 0.7. A later data path
            // widens setup, and a later clock narrows it.
            inEnSetup = inEnSetup.Add(inEnDelay).SubtractAndClamp(inClkDelay);
            CyStaDelay inEnHold = ioCell.InEnableMode == CyEnableType.Level
                ? ioParams[CyM0S8IOParam.clkmux_clken_hold_level]
                : ioParams[CyM0S8IOParam.clkmux_clken_hold_edge];
            // Hold is the mirror of setup: base hold plus the clock delay minus the enable path
            // delay; for example, 0.2 + 0.8 - 0.5 = 0.5.
            inEnHold = inEnHold.Add(inClkDelay).SubtractAndClamp(inEnDelay);
            GenerateSetupHold(inEnSetup, inEnHold, portDef.InClock.Name, inClkPol);
            LibGen.EndGroup();

            LibGen.BeginGroup("pin", portDef.InReset.Name);
            LibGen.AttrRaw("direction", "input");
            // The reset path delay depends on whether the reset comes from the pad or from DSI. It
            // is zero when the reset pin has no driven signal.
            CyStaDelay inResetDelay = GetInputDelay(ioParams, portDef.InReset, ioCell, CyM0S8IOParam.port_to_sync_rst, CyM0S8IOParam.dsi_to_sync_rst);
            // Recovery and removal follow the same pattern as setup and hold, using the sync0
            // parameters against the input clock.
            CyStaDelay inRecovery = ioParams[CyM0S8IOParam.sync0_recovery].Add(inResetDelay).SubtractAndClamp(inClkDelay);
            CyStaDelay inRemoval = ioParams[CyM0S8IOParam.sync0_removal].Add(inClkDelay).SubtractAndClamp(inResetDelay);
            GenerateRemovalRecovery(inRecovery, inRemoval, portDef.InClock.Name, inClkPol);
            LibGen.EndGroup();

            LibGen.BeginGroup("pin", portDef.OutClock.Name);
            LibGen.AttrRaw("direction", "input");
            LibGen.AttrBool("clock", true);
            LibGen.EndGroup();

            LibGen.BeginGroup("pin", portDef.OutClkEnable.Name);
            LibGen.AttrRaw("direction", "input");
            CyStaDelay outEnDelay = GetInputDelay(ioParams, portDef.OutClkEnable, ioCell, CyM0S8IOParam.clkmux_port_to_FF_D, CyM0S8IOParam.clkmux_dsi_to_FF_D);
            // The same level/edge choice as the input enable, made through GetClkEnSetup.
            CyStaDelay outEnSetup = GetClkEnSetup(ioParams, ioCell.OutEnableMode);
            outEnSetup = outEnSetup.Add(outEnDelay).SubtractAndClamp(outClkDelay);
            CyStaDelay outEnHold = ioCell.OutEnableMode == CyEnableType.Level
                ? ioParams[CyM0S8IOParam.clkmux_clken_hold_level]
                : ioParams[CyM0S8IOParam.clkmux_clken_hold_edge];
            outEnHold = outEnHold.Add(outClkDelay).SubtractAndClamp(outEnDelay);
            GenerateSetupHold(outEnSetup, outEnHold, portDef.OutClock.Name, outClkPol);
            LibGen.EndGroup();

            LibGen.BeginGroup("pin", portDef.OutReset.Name);
            LibGen.AttrRaw("direction", "input");
            // The output reset is checked against the output clock, using data-register
            // parameters.
            CyStaDelay outResetDelay = GetInputDelay(ioParams, portDef.OutReset, ioCell, CyM0S8IOParam.port_to_datareg_rst, CyM0S8IOParam.dsi_to_datareg_rst);
            CyStaDelay outRecovery = ioParams[CyM0S8IOParam.datareg_recovery].Add(outResetDelay).SubtractAndClamp(outClkDelay);
            CyStaDelay outRemoval = ioParams[CyM0S8IOParam.datareg_removal].Add(outClkDelay).SubtractAndClamp(outResetDelay);
            GenerateRemovalRecovery(outRecovery, outRemoval, portDef.OutClock.Name, outClkPol);
            LibGen.EndGroup();

            // Pad delays depend on SIO versus GPIO, on high versus low voltage, and on the per-pin
            // entry.
            CyStaDelay outputDelay = IoOutputDelay(ioParams, perPinParams, isSio, portId, pinId, voltage);
            CyStaDelay inputDelay = IoInputDelay(ioParams, perPinParams, isSio, portId, pinId, voltage);

            LibGen.BeginGroup("pin", "pin_input");
            LibGen.AttrRaw("direction", "input");
            // pin_input is checked against the output clock only when the output is registered.
            // Otherwise it feeds pad_out combinationally below.
            if (ioCell.OutSyncNeeded)
            {
                CyStaDelay dataDelay = ioParams[CyM0S8IOParam.dsiout_to_datareg];
                CyStaDelay dataSetup = ioParams[CyM0S8IOParam.datareg_setup].Add(dataDelay);
                dataSetup = dataSetup.SubtractAndClamp(outClkDelay);
                CyStaDelay dataHold = ioParams[CyM0S8IOParam.datareg_hold].Add(outClkDelay);
                dataHold = dataHold.SubtractAndClamp(dataDelay);
                CyPolarity dataClkPol;
                ioCell.GetOutClock(out dataClkPol);
                GenerateSetupHold(dataSetup, dataHold, portDef.OutClock.Name, dataClkPol);
            }
            LibGen.EndGroup();

            LibGen.BeginGroup("pin", ioDef.PaOut.Name);
            LibGen.AttrRaw("direction", "output");
            // The feedback-side pad output follows pad_in with just the pad input delay.
            CyLibertyGenerator.GenTimingArc(LibGen, "combinational", "pad_in", inputDelay, inputDelay, "positive_unate");
            LibGen.EndGroup();

            LibGen.BeginGroup("pin", ioDef.Oe.Name);
            LibGen.AttrRaw("direction", "input");
            // The OE pin gets setup and hold checks only when output enable is registered.
            if (ioCell.OESyncOption == CyPkIOCell.SyncSetting.SYNC)
            {
                CyStaDelay oeDelay = ioParams[CyM0S8IOParam.dsiout_to_oereg];
                CyStaDelay oeSetup = ioParams[CyM0S8IOParam.oereg_setup].Add(oeDelay).SubtractAndClamp(outClkDelay);
                CyStaDelay oeHold = ioParams[CyM0S8IOParam.oereg_hold].Add(outClkDelay).SubtractAndClamp(oeDelay);
                GenerateSetupHold(oeSetup, oeHold, portDef.OutClock.Name, outClkPol);
            }
            LibGen.EndGroup();

            LibGen.BeginGroup("pin", "pad_in");
            LibGen.AttrRaw("direction", "input");
            // pad_in gets sync0 setup and hold checks only in SINGLE input sync mode.
            if (ioCell.InSyncMode == CyPkIOCell.InSyncModeSetting.SINGLE)
            {
                CyStaDelay syncDelay = ioParams[CyM0S8IOParam.input_to_sync0];
                CyStaDelay syncSetup = ioParams[CyM0S8IOParam.sync0_setup].Add(syncDelay).SubtractAndClamp(inClkDelay);
                CyStaDelay syncHold = ioParams[CyM0S8IOParam.sync0_hold].Add(inClkDelay).SubtractAndClamp(syncDelay);
                GenerateSetupHold(syncSetup, syncHold, portDef.InClock.Name, inClkPol);
            }
            LibGen.EndGroup();

            CyStaDelay oeEnableDelay, oeDisableDelay;
            IoOutputEnableDelay(ioParams, perPinParams, portId, pinId, isSio, voltage, out oeEnableDelay, out oeDisableDelay);

            // oe_internal has no arcs of its own. In the registered-OE case, pad_out's three-state
            // arcs refer to it.
            LibGen.BeginGroup("pin", "oe_internal");
            LibGen.AttrRaw("direction", "input");
            LibGen.EndGroup();

            LibGen.BeginGroup("pin", "oe_reg");
            LibGen.AttrRaw("direction", "output");
            // A registered OE gives oe_reg a clock-edge arc whose delay is the output clock delay
            // alone.
            if (ioCell.OESyncOption == CyPkIOCell.SyncSetting.SYNC)
            {
                string edgeType = GetEdgeType(outClkPol);
                CyLibertyGenerator.GenTimingArc(LibGen, edgeType, portDef.OutClock.Name, outClkDelay, outClkDelay, null);
            }
            LibGen.EndGroup();

            LibGen.BeginGroup("pin", "pad_out");
            LibGen.AttrRaw("direction", "output");
            // Registered OE: the three-state arcs start at oe_internal and add the OE register
            // delay. Otherwise they start at the Oe pin and add the DSI delay. Disable is negative
            // unate and enable is positive unate.
            if (ioCell.OESyncOption == CyPkIOCell.SyncSetting.SYNC)
            {
                CyStaDelay oeRegDelay = ioParams[CyM0S8IOParam.oereg_to_output_oe];
                CyStaDelay enableDelay = oeRegDelay.Add(oeEnableDelay);
                CyStaDelay disableDelay = oeRegDelay.Add(oeDisableDelay);
                CyLibertyGenerator.GenTimingArc(LibGen, "three_state_disable", "oe_internal", disableDelay, disableDelay, "negative_unate");
                CyLibertyGenerator.GenTimingArc(LibGen, "three_state_enable", "oe_internal", enableDelay, enableDelay, "positive_unate");
            }
            else
            {
                CyStaDelay oeDsiDelay = ioParams[CyM0S8IOParam.dsiout_to_output_oe];
                CyStaDelay enableDelay = oeDsiDelay.Add(oeEnableDelay);
                CyStaDelay disableDelay = oeDsiDelay.Add(oeDisableDelay);
                CyLibertyGenerator.GenTimingArc(LibGen, "three_state_disable", ioDef.Oe.Name, disableDelay, disableDelay, "negative_unate");
                CyLibertyGenerator.GenTimingArc(LibGen, "three_state_enable", ioDef.Oe.Name, enableDelay, enableDelay, "positive_unate");
            }
            // A registered output adds the register-to-pad, pad and clock delays on a clock-edge
            // arc; for example, 1.0 + 2.0 + 0.5 = 3.5. Otherwise pin_input drives pad_out
            // combinationally.
            if (ioCell.OutSyncNeeded)
            {
                CyStaDelay regOutDelay = ioParams[CyM0S8IOParam.datareg_to_output].Add(outputDelay).Add(outClkDelay);
                string edgeType = GetEdgeType(outClkPol);
                CyLibertyGenerator.GenTimingArc(LibGen, edgeType, portDef.OutClock.Name, regOutDelay, regOutDelay, null);
            }
            else
            {
                CyStaDelay combOutDelay = ioParams[CyM0S8IOParam.dsiout_to_output].Add(outputDelay);
                CyLibertyGenerator.GenTimingArc(LibGen, "combinational", "pin_input", combOutDelay, combOutDelay, "positive_unate");
            }
            LibGen.EndGroup();

            LibGen.BeginGroup("pin", ioDef.FB.Name);
            LibGen.AttrRaw("direction", "output");
            // A synchronized input uses the sync0 delay in SINGLE mode and the sync1 delay
            // otherwise, plus the input clock delay, on an arc from the input clock.
            // Unsynchronized feedback is pad_in plus the pad input delay plus input_to_dsiin.
            if (ioCell.InSyncNeeded)
            {
                CyStaDelay syncOutDelay = ioCell.InSyncMode == CyPkIOCell.InSyncModeSetting.SINGLE
                    ? ioParams[CyM0S8IOParam.sync0_to_dsiin]
                    : ioParams[CyM0S8IOParam.sync1_to_dsiin];
                syncOutDelay = syncOutDelay.Add(inClkDelay);
                string edgeType = GetEdgeType(inClkPol);
                CyLibertyGenerator.GenTimingArc(LibGen, edgeType, portDef.InClock.Name, syncOutDelay, syncOutDelay, null);
            }
            else
            {
                CyStaDelay fbDelay = inputDelay.Add(ioParams[CyM0S8IOParam.input_to_dsiin]);
                CyLibertyGenerator.GenTimingArc(LibGen, "combinational", "pad_in", fbDelay, fbDelay, "positive_unate");
            }
            LibGen.EndGroup();

            // Closes the cell group opened after the cell name was set.
            LibGen.EndGroup();
        }

        /// <summary>
        /// Writes a setup arc and then a hold arc against clkName, each with the same value for
        /// rise and fall and with no timing sense.
        /// </summary>
        private void GenerateSetupHold(CyStaDelay setup, CyStaDelay hold, string clkName, CyPolarity clkPol)
        {
            string setupType = GetSetupType(clkPol);
            string holdType = GetHoldType(clkPol);
            CyLibertyGenerator.GenTimingArc(LibGen, setupType, clkName, setup, setup, null);
            CyLibertyGenerator.GenTimingArc(LibGen, holdType, clkName, hold, hold, null);
        }

        /// <summary>
        /// Writes recovery before removal against the given clock. Note that the argument order is
        /// recovery, then removal.
        /// </summary>
        private void GenerateRemovalRecovery(CyStaDelay recovery, CyStaDelay removal, string clkName, CyPolarity clkPol)
        {
            string recoveryType = GetRecoveryType(clkPol);
            string removalType = GetRemovalType(clkPol);
            CyLibertyGenerator.GenTimingArc(LibGen, recoveryType, clkName, recovery, recovery, null);
            CyLibertyGenerator.GenTimingArc(LibGen, removalType, clkName, removal, removal, null);
        }

        private static string GetEnableTimingSense(CyPolarity clkPol)
        {
            return clkPol == CyPolarity.Positive ? "positive_unate" : "negative_unate";
        }

        /// <summary>
        /// Any polarity other than Positive is treated as falling.
        /// </summary>
        private static string GetEdgeType(CyPolarity clkPol)
        {
            return clkPol == CyPolarity.Positive ? "rising_edge" : "falling_edge";
        }

        private static CyStaDelay GetClkEnSetup(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, CyEnableType enType)
        {
            return enType == CyEnableType.Level
                ? ioParams[CyM0S8IOParam.clkmux_clken_setup_level]
                : ioParams[CyM0S8IOParam.clkmux_clken_setup_edge];
        }

        private static string GetRemovalType(CyPolarity clkPol)
        {
            return clkPol == CyPolarity.Positive ? "removal_rising" : "removal_falling";
        }

        private static string GetRecoveryType(CyPolarity clkPol)
        {
            return clkPol == CyPolarity.Positive ? "recovery_rising" : "recovery_falling";
        }

        private static string GetHoldType(CyPolarity clkPol)
        {
            return clkPol == CyPolarity.Positive ? "hold_rising" : "hold_falling";
        }

        private static string GetSetupType(CyPolarity clkPol)
        {
            return clkPol == CyPolarity.Positive ? "setup_rising" : "setup_falling";
        }

        /// <summary>
        /// Looks up the port's signal on the cell first and then on its logical port. The delay is
        /// zero with no signal or no source. A source on this cell's PaOut pin (the pad) selects
        /// the port parameter, and any other source selects the DSI parameter.
        /// </summary>
        private static CyStaDelay GetInputDelay(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, CyPortDef port, CyPkIOCell io, CyM0S8IOParam portParamType, CyM0S8IOParam dsiParamType)
        {
            CyStaDelay delay = CyStaDelay.Zero;
            CySignal signal = io.GetSignal(port) ?? (io.LogicalPort != null ? io.LogicalPort.GetSignal(port) : null);
            if (signal != null && signal.Source != null)
            {
                delay = signal.Source.PortDef == io.MyCompDef.PaOut ? ioParams[portParamType] : ioParams[dsiParamType];
            }
            return delay;
        }

        /// <summary>
        /// Chooses the first matching case in this order: the HFCLK output of the clock block, any
        /// global clock, the pad, and then DSI. It adds the latch-to-output delay; for example, 0.4
        /// + 0.3 = 0.7. With no clock or no source it returns zero, but polarity is still set by
        /// the clock lookup.
        /// </summary>
        private CyStaDelay GetClkDelay(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, CyPkIOCell io, CyDirection dir, out CyPolarity polarity)
        {
            CySignal clock = dir == CyDirection.Input ? io.GetInClock(out polarity) : io.GetOutClock(out polarity);
            if (clock == null || clock.Source == null)
            {
                return CyStaDelay.Zero;
            }

            CyPkDesignMapped design = (CyPkDesignMapped)io.Design;
            CyStaDelay delay;
            if (clock.Source.PortDef == design.M0S8CompDefClockBlockCell.ClkHFCLK)
            {
                delay = ioParams[CyM0S8IOParam.clkmux_busclk_app_to_Latch_clk];
            }
            else if (clock.IsGlobalClock)
            {
                delay = ioParams[CyM0S8IOParam.clkmux_gclk_to_Latch_clk];
            }
            else if (clock.Source.PortDef == io.MyCompDef.PaOut)
            {
                delay = ioParams[CyM0S8IOParam.clkmux_port_to_Latch_clk];
            }
            else
            {
                delay = ioParams[CyM0S8IOParam.clkmux_dsi_to_Latch_clk];
            }
            delay = delay.Add(ioParams[CyM0S8IOParam.clkmux_Latch_to_output]);
            return delay;
        }

        /// <summary>
        /// The SIO/GPIO and high/low base delay plus the per-pin entry: port 2 pin 5 reads
        /// "HSIOM_in_p2_5". An undefined name makes Enum.Parse throw, and a name missing from the
        /// dictionary makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static CyStaDelay IoInputDelay<T>(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, IDictionary<T, CyStaDelay> perPinParams, bool isSio, int portId, int pinId, double voltage)
        {
            bool highVoltage = CyPkSta.CompareDoubles(voltage, THRESHOLD_3V) >= 0;
            CyStaDelay delay = isSio
                ? ioParams[highVoltage ? CyM0S8IOParam.sio_input_high : CyM0S8IOParam.sio_input_low]
                : ioParams[highVoltage ? CyM0S8IOParam.gpio_input_high : CyM0S8IOParam.gpio_input_low];
            T pinKey = (T)Enum.Parse(typeof(T), "HSIOM_in_p" + portId + '_' + pinId);
            return delay.Add(perPinParams[pinKey]);
        }

        /// <summary>
        /// Same as IoInputDelay but with output entries and the "HSIOM_out_p" key prefix.
        /// </summary>
        private CyStaDelay IoOutputDelay<T>(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, IDictionary<T, CyStaDelay> perPinParams, bool isSio, int portId, int pinId, double voltage)
        {
            bool highVoltage = CyPkSta.CompareDoubles(voltage, THRESHOLD_3V) >= 0;
            CyStaDelay delay = isSio
                ? ioParams[highVoltage ? CyM0S8IOParam.sio_output_high : CyM0S8IOParam.sio_output_low]
                : ioParams[highVoltage ? CyM0S8IOParam.gpio_output_high : CyM0S8IOParam.gpio_output_low];
            T pinKey = (T)Enum.Parse(typeof(T), "HSIOM_out_p" + portId + '_' + pinId);
            return delay.Add(perPinParams[pinKey]);
        }

        /// <summary>
        /// One per-pin OE entry, such as "HSIOM_oe_p2_5", is added to both the enable delay and the
        /// disable delay.
        /// </summary>
        private void IoOutputEnableDelay<T>(IDictionary<CyM0S8IOParam, CyStaDelay> ioParams, IDictionary<T, CyStaDelay> perPinParams, int portId, int pinId, bool isSio, double voltage, out CyStaDelay enableDelay, out CyStaDelay disableDelay)
        {
            bool highVoltage = CyPkSta.CompareDoubles(voltage, THRESHOLD_3V) >= 0;
            CyStaDelay enable = isSio
                ? ioParams[highVoltage ? CyM0S8IOParam.sio_oe_enable_high : CyM0S8IOParam.sio_oe_enable_low]
                : ioParams[highVoltage ? CyM0S8IOParam.gpio_oe_enable_high : CyM0S8IOParam.gpio_oe_enable_low];
            CyStaDelay disable = isSio
                ? ioParams[highVoltage ? CyM0S8IOParam.sio_oe_disable_high : CyM0S8IOParam.sio_oe_disable_low]
                : ioParams[highVoltage ? CyM0S8IOParam.gpio_oe_disable_high : CyM0S8IOParam.gpio_oe_disable_low];
            T pinKey = (T)Enum.Parse(typeof(T), "HSIOM_oe_p" + portId + '_' + pinId);
            CyStaDelay pinDelay = perPinParams[pinKey];
            enableDelay = enable.Add(pinDelay);
            disableDelay = disable.Add(pinDelay);
        }
    }
}
