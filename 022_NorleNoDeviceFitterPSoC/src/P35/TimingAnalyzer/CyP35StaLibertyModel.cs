/*
 * Writes the P35 timing library entry for IO cells. IoCell emits a Liberty cell with the logical
 * port inputs, the pin_input, output-enable, pad and feedback pins, and timing arcs. The arc
 * delays depend on the pin's real port, its IO index, supply conditions and whether input or
 * output synchronization is used. Drq setup and hold checking is delegated to CyP35StaModel.
 */
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.P35.TimingAnalyzer
{
    class CyP35StaLibertyModel : CyPkStaLibertyModel
    {
        public CyP35StaLibertyModel(ICyLibertyGenerator libGen, CyStaDesign design, CyPkChipParams chipParams, CyStaTimingInfo timingParams)
            : base(libGen, design, chipParams, timingParams)
        {
        }

        protected override void IoCell(CyStaComp comp)
        {
            // Here IO_PerPin is only checked for being non-empty, while the IO table supplies the
            // fixed out_setup and USBIO output-enable entries used below.
            var ioPerPinList = TimingParams.GetParamDict<CyP3IOPerPinParam>("IO_PerPin");
            var ioList = TimingParams.GetParamDict<CyP3IOParam>("IO");
            CyPkIOBoxLocation loc = (comp.Location as CyPkIOBoxLocation);
            CyPkIOCell ioCell = (CyPkIOCell)comp.MappedComp;
            CyPkCompDefIOCell cd = ioCell.MyCompDef;
            CyPkCompDefLogicalPort ldef = (CyPkCompDefLogicalPort)ioCell.DB.MappedDesign.CompDefMgr.Locate("logicalport");

            // Nothing is emitted, and comp.LibCellName is left unset, unless the component has an
            // IO box location, per-pin parameters exist and GetIOModelInfo succeeds.
            if (loc != null && ioPerPinList != null && ioPerPinList.Count != 0)
            {
                double pullupXmin;
                bool vccIoxLargerThan3;
                bool vccd1Is1_65vUsbio;
                // Supplies the pull-up value and the two supply flags that select the delay values
                // used below.
                if (CyPkStaModel.GetIOModelInfo((CyPkDB)ioCell.DB, loc, out pullupXmin, out vccIoxLargerThan3, out vccd1Is1_65vUsbio).IsOk)
                {
                    var chip = (CyPkChip)ioCell.Chip;
                    // Delays are looked up by the chip's real port id, mapped from the location's
                    // port id, together with the pin index within the port.
                    int realPortId = chip.GetRealPortId(loc.PortId);
                    int ioCnt = loc.IoId;
    
                    // A unique cell name is generated and stored on the component before the cell
                    // group is opened under that name.
                    comp.LibCellName = Design.CompMgr.UniqueCompDefName("iocell");
                    LibGen.BeginGroup("cell", comp.LibCellName);
                    // do not output constant inputs
                    foreach (NorleNo.Common.Db.DeviceDb.Arch.CyPortDef p in ldef.PortDefs)
                    {
                        if (p.Direction == NorleNo.Common.Db.DeviceDb.Arch.CyDirection.Input && p != ldef.Precharge)
                        {
                            LibGen.BeginGroup("pin", p.Name);
                            LibGen.AttrRaw("direction", "input");
                            if (p.IsClockPort)
                            {
                                LibGen.AttrBool("clock", true);
                            }
                            LibGen.EndGroup();
                        }
                    }
    
    
                    LibGen.BeginGroup("pin", "pin_input");
                    LibGen.AttrRaw("direction", "input");
                    {
                        // When the output is synchronized, pin_input gets setup and hold checks
                        // against the OutClock pin. Setup is the DSI-to-output-register delay plus
                        // the out_setup parameter, and hold is zero.
                        if (ioCell.OutSyncNeeded)
                        {
                            var dsiReg = CyP35StaModel.GetIODsiToOutRegDelay(TimingParams, realPortId, ioCnt, pullupXmin);
                            var setupTime =  dsiReg.Add(ioList[CyP3IOParam.out_setup]);
                            CyLibertyGenerator.GenTimingArc(LibGen, "setup_rising", ldef.OutClock.Name, setupTime, setupTime, null);
                            CyLibertyGenerator.GenTimingArc(LibGen, "hold_rising", ldef.OutClock.Name, CyStaDelay.Zero, CyStaDelay.Zero, null);
                        }
                        LibGen.EndGroup(); // pin pin_input
                        
                        LibGen.BeginGroup("pin", cd.PaOut.Name);
                        LibGen.AttrRaw("direction", "output");
                        LibGen.EndGroup();
    
                        LibGen.BeginGroup("pin", cd.Oe.Name);
                        LibGen.AttrRaw("direction", "input");
                        LibGen.EndGroup();
                         
                        LibGen.BeginGroup("pin", "pad_in");
                        LibGen.AttrRaw("direction", "input");
                        LibGen.EndGroup(); // pin pad_in
    
                        LibGen.BeginGroup("pin", "pad_out");
                        LibGen.AttrRaw("direction", "output");
                        {
                            // Output-enable delay is the fixed IO table entry when the USBIO
                            // supply is at 1.65 V, otherwise it is computed per pin. The same
                            // value serves both the negative-unate disable arc and the
                            // positive-unate enable arc from Oe.
                            var oeDelay = vccd1Is1_65vUsbio ? ioList[CyP3IOParam.oe_opad_usbio_1_65v] : CyP35StaModel.GetIOOutputEnableDelay(TimingParams, realPortId, ioCnt, vccIoxLargerThan3, vccd1Is1_65vUsbio, pullupXmin);
                            CyLibertyGenerator.GenTimingArc(LibGen, "three_state_disable", cd.Oe.Name, oeDelay, oeDelay, "negative_unate");
                            CyLibertyGenerator.GenTimingArc(LibGen, "three_state_enable", cd.Oe.Name, oeDelay, oeDelay, "positive_unate");
    
                            {
                                // A synchronized output gives pad_out a rising-edge arc from
                                // OutClock; otherwise pad_out follows pin_input combinationally.
                                if (ioCell.OutSyncNeeded)
                                {
                                    var ioDelay = CyP35StaModel.GetIOClkOutDelay(TimingParams, realPortId, ioCnt, pullupXmin);
                                    CyLibertyGenerator.GenTimingArc(LibGen, "rising_edge", ldef.OutClock.Name, ioDelay, ioDelay, null);
                                }
                                else
                                {
                                    var ioDelay = CyP35StaModel.GetIOCombOutputDelay(TimingParams, realPortId, ioCnt, vccIoxLargerThan3, vccd1Is1_65vUsbio, pullupXmin);
                                    CyLibertyGenerator.GenTimingArc(LibGen, "combinational", "pin_input", ioDelay, ioDelay, "positive_unate");
                                }
                            }
                            LibGen.EndGroup(); // pin pad_out
                        }
                        
    
                        LibGen.BeginGroup("pin", cd.FB.Name);
                        LibGen.AttrRaw("direction", "output");
                        // input delays...
                        {
                            // The feedback pin mirrors the output side: a rising-edge arc from
                            // InClock when input is synchronized, otherwise a combinational arc
                            // from pad_in.
                            if (ioCell.InSyncNeeded)
                            {
                                var ioDelay = CyP35StaModel.GetIOSyncToDsiDelay(TimingParams, realPortId, ioCnt, pullupXmin);
                                CyLibertyGenerator.GenTimingArc(LibGen, "rising_edge", ldef.InClock.Name, ioDelay, ioDelay, null);
                        }
                            else
                        {
                                var ioDelay = CyP35StaModel.GetIOCombInputDelay(TimingParams, realPortId, ioCnt, pullupXmin);
                                CyLibertyGenerator.GenTimingArc(LibGen, "combinational", "pad_in", ioDelay, ioDelay, "positive_unate");
                            }
                        }
                        LibGen.EndGroup();
                    }
    
                    LibGen.EndGroup(); // cell iocell
                }
            }
        }

        public override bool GetNeedToCheckDrqSetupHold(CyPkDrqCell drqCell)
        {
            // Delegates to the shared P35 static timing model, so this class adds no rule of its
            // own.
            return CyP35StaModel.GetNeedToCheckDrqSetupHold(drqCell);
        }
    }
}
