/*
 * Runs the initial mapping stage for a family of devices, and holds the design rule checks and
 * fixups that go with it. InitialMapping calls shared base-class steps in a fixed order and fits
 * in subclass hooks for the system design-wide resources and the analog pump.
 * PostInitialMappingFixup does the same for the design-wide reference. Most Verify and Check
 * methods walk the mapped netlist in m_mapped and raise a message for each bad connection, clock,
 * pin or mode they find, and then go on. A few methods change the netlist: EliminateDirectClocks,
 * RemoveDedicatedSarPin and the location updates in VerifySmartIoTargets. Subclasses also supply
 * ClockGenBlockCell, which the clock checks read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Placer;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;
using IoRoutingCapabilities = NorleNo.Common.Db.DeviceDb.Catalog.CyIOCapability;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapper {
    abstract class CyPkMapInternalHobto : CyPkMapInternal {
        /// <summary>
        /// Clock-gen block cell whose ClockOutputs VerifyClockTargets scans; its CompDef is also
        /// left out of the output checks in VerifyFFBTargets.
        /// </summary>
        public abstract CyM0S8ClockGenBlockCell ClockGenBlockCell { get; }

        /// <summary>
        /// Hook that InitialMapping runs after buffers and constants are pruned and before the
        /// initial IO cells are made.
        /// </summary>
        protected abstract void CheckSystemDWR();
        /// <summary>
        /// Hook that InitialMapping runs right before RemoveDedicatedSarPin, in the order the
        /// comment at that call requires.
        /// </summary>
        protected abstract void CreateAnalogPump();
        /// <summary>
        /// Hook that PostInitialMappingFixup runs after CollapseVrefs and before
        /// CleanAnalogConnectors.
        /// </summary>
        protected abstract void CreateDesignWideReference();

        /// <summary>
        /// Passes every argument unchanged to the base mapper and sets up no state of its own.
        /// </summary>
        public CyPkMapInternalHobto(DralaLixRtl rtl,
                                    TextWriter rptout,
                                    CyOptions options,
                                    CyDictionary<string, Object> archParamSubs,
                                    ICyDcDevice devNode) : base(rtl, rptout, options, archParamSubs, devNode) {
        }

        // Initial Mapping
        protected override void InitialMapping() {
            // The bookmark opened here is closed by WriteEnd at the end of the method, so every
            // stage's report output falls between the two.
            CyBookmarkWriter bookmarkWriter = new CyBookmarkWriter(m_rpt);
            bookmarkWriter.WriteStart("Initial Mapping");

            // Remove Trivial Inputs
            CoutStatus("Eliminating trivial wires...");
            // Buffers and then constants are pruned before any cells are built, so every later
            // step works on the reduced netlist.
            PruneBuffers();
            PruneConstants();

            CheckSystemDWR();

            // Initial IO cells are created before carry chains and macrocells are built.
            MakeInitialIOCells();

            // Handle Carry chains needs to run before we absorb the PLD flops/pterms
            CoutStatus("Creating carry chains...");
            HandleCarryChains();

            // CleanUp the unused EqnInputUse that may be indexed off the signal
            ((DralaLix) m_rtl).EqnMgr.CleanUp();
            ((DralaLix) m_mapped).EqnMgr.CleanUp();

            // Create initial macro cells. Should this be done before any collapses??
            CoutStatus("Creating initial macrocells...");
            // The analog, clock, cleanup and absorption steps below all work on the macrocells
            // created here.
            DoInitialMap();

            // Analog pump needs to be done before we check for the
            // unused DummySar with dedicated pin
            CreateAnalogPump();
            RemoveDedicatedSarPin();

            CoutStatus("Creating global clocks...");
            // Global clocks are created before the unused-cell sweep, so the sweep runs on a
            // netlist that already has them.
            CreateGlobalClocks();

           
            RemoveUnusedCells(true); //remove unused before absorbing

            // Apply workarounds for known ASYNC bugs
            ApplyAsyncWorkarounds();

            // Design rule checks close the first half, which FinishedStage marks; the second half
            // folds logic into the macrocells built above.
            PerformDRCChecks();
            FinishedStage("macrocells, clocks, io registers");

            // Absorb all input OR terms into PLD (inputs, set/reset, enable, clock)
            // Absorb all output DFF directly into macrocell
            CoutStatus("Eliminating trivial wires...");
            AbsorbAllInputs();

            // Create enable terms
            CoutStatus("Mapping enabled registers into macrocells...");
            CollapseRemainingDFFEnables();

            // the Carry In for the outermost macrocell must be connected to a source
            // because it is currently only driven by the macrocell on the LSB side
            CoutStatus("Connecting carry chains to registers...");
            AbsorbRegForCarryChains();

            CoutStatus("Creating global controls...");
            CreateGlobalControls();

            CoutStatus("Removing duplicate macrocells...");
            // Duplicates are removed only after inputs, enables, carry chains and global controls
            // have been folded into the macrocells.
            RemoveDuplicateMacrocells();

            CoutStatus("Categorizing IOs...");
            DiscoverIOCapabilities();

            FinishedStage("absorb fan-in/out, dsrffe, control, remove dup MC");
            bookmarkWriter.WriteEnd();
        }


        /// <summary>
        /// Collects into one set the clock signals that can reach UDB logic: those gathered by
        /// clocked UDB content cells, each IO cell's input and output clocks, and the analog clock
        /// ports of any other cell. The set is then handed to VerifyUdbClockFrequencies.
        /// </summary>
        protected void VerifyUDBClockDividers() {
            var clockModel = DB.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clocks);
            CySet<CySignal> clocks = new CySet<CySignal>();

            foreach (var comp in m_mapped.CompMgr) {
                ICyPkClkdItem clkd = comp as ICyPkClkdItem;
                CyPkIOCell ioCell = comp as CyPkIOCell;

                // If this is a Pm, Pt, Uc, Ud, Np, Sc, Sp, we need to check to make sure the clock they go through is correct if not a global clock
                if (comp is ICyPkUdbContent && clkd != null) {
                    // The clock signals are added directly to the shared set.
                    clkd.GatherClockSignals(clocks, false);
                } else if (ioCell != null) {  // If this is an iocell, check input/output clocks
                    CyPolarity clkPol;
                    // The polarity output is required by the call but not read; a null result
                    // means the pin has no clock on that side.
                    var inClk = ioCell.GetInClock(out clkPol);
                    if (inClk != null) {
                        clocks.Add(inClk);
                    }

                    var outClk = ioCell.GetOutClock(out clkPol);
                    if (outClk != null) {
                        clocks.Add(outClk);
                    }
                } else {
                    // Handle analog cells that need to run through UDBs
                    foreach (var port in comp.Ports) {
                        string compDef = comp.CompDef.Name;
                        // Connected analog clock ports on p4csdcell components are left out of the
                        // set.
                        if (port.Signal != null && port.PortDef.IsAnalogClockPort && compDef != "p4csdcell") {
                            if (port.Signal != null) {
                                clocks.Add(port.Signal);
                            }
                        }
                    }
                }
            }

            VerifyUdbClockFrequencies(clocks);
        }

        /// <summary>
        /// Only global clocks are checked. Each one is looked up through ClockCell by its source
        /// signal and compared with the clock model's divider source clock.
        /// </summary>
        protected virtual void VerifyUdbClockFrequencies(CySet<CySignal> clocks) {
            var clockModel = DB.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clocks);
            var dividerSource = clockModel.GetClockInfoQueryByID(clockModel.DividerSourceClockId);
            foreach (CySignal clock in clocks) {
                if (clock.IsGlobalClock) {
                    var clockInfo = ClockCell.GetClockInfo(clock.Source);
                    VerifyClockForUdbs(clockModel, dividerSource, clockInfo);
                }
            }
        }

        /// <summary>
        /// Skips null info, clocks the model flags as SC boost pump clocks, and the divider source
        /// itself. Any other clock whose actual period CompareDoubles ranks below twice the source
        /// period is reported. Example: a source period of 10 gives a limit of 20, so a clock with
        /// period 15 is reported, while clocks with period 20 or 40 are not.
        /// </summary>
        protected virtual void VerifyClockForUdbs(ICyClockModel clockModel, ICyClockInfoQuery udbClk, ICyClockInfoQuery clk) {
            if (clk != null && !clockModel.IsScBoostPumpClk(clk.Id) && udbClk != clk) {
                if (NorleNo.Common.Base.CyBasic.CompareDoubles(clk.ActualPeriod, udbClk.ActualPeriod * 2) < 0) {
                    var app = CyApp.GetCurrentApp();
                    mpr.M0S8UDBClockDividerGreaterThanOne(CyFitter.DsFitMsgMgr, app.ExecutableName, clk.DisplayName);
                }
            }
        }

        /// <summary>
        /// Checks divider outputs: every target of a ClockCell divider output must be a clock port
        /// that can take a global clock, and each target that fails is reported with the divider
        /// clock's display name.
        /// </summary>
        protected virtual void VerifyClockTargets() {
            foreach (CySignal sig in ClockCell.DividerOutputs) {
                foreach (CyPort port in sig.Targets) {
                    CyPortDef portDef = port.PortDef;
                    if (!portDef.IsClockPort || !portDef.CanHaveGlobalClock) {
                        ICyClockInfoQuery divOutClkInfo = ClockCell.GetClockInfo(sig.Source);
                        mpr.InvalidP4ClockConnGlobal(CyFitter.DsFitMsgMgr, m_appName, divOutClkInfo.DisplayName, port.Comp.Name.Value, portDef.Name);
                    }
                }
            }
            // Checks clock-gen block outputs: any target on a fixed-function block cell is
            // reported, whatever port it is.
            foreach (CySignal sig in ClockGenBlockCell.ClockOutputs) {
                foreach (CyPort port in sig.Targets) {
                    if (port.Comp is CyPkFFBCell) {
                        CyPortDef portDef = port.PortDef;
                        ICyClockInfoQuery clkgenOutClkInfo = ClockCell.GetClockInfo(sig.Source);
                        mpr.InvalidP4ClockConnGenerated(CyFitter.DsFitMsgMgr, m_appName, clkgenOutClkInfo.DisplayName, port.Comp.Name.Value, portDef.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Looks for digital clock inputs driven by a signal that has a source and is not a global
        /// clock, on ports whose definition doesn't allow non-global clocks.
        /// </summary>
        protected void VerifyClockSources() {
            var compMgr = m_mapped.CompMgr;
            foreach (CyComp comp in compMgr) {
                foreach (CyPort port in comp.Ports) {
                    if (port.SignalType == CySignalType.DIGITAL && port.Direction == CyDirection.IN && port.PortDef.IsClockPort &&
                        port.Signal != null && port.Signal.Source != null && !port.Signal.IsGlobalClock && !port.PortDef.CanHaveNonGlobalClock) {

                        // A signal held constant low is let through; a constant-high signal or any
                        // real non-global driver is reported.
                        if (!port.Signal.IsConstant || port.Signal.ConstantValue) {
                            mpr.InvalidHobtoClockInput(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value, port.Name.Value, port.Signal.Source.Comp.Name.Value, port.Signal.Source.Name.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// compLists groups components by definition. Only fixed-function block definitions are
        /// checked, leaving out the clock cell, the clock-gen block and both Smart IO definitions.
        /// </summary>
        protected void VerifyFFBTargets(CyDictionary<CyCompDef, CyVector<CyComp>> compLists) {
            CyPkChipParams ChipParams = m_mapped.Chip.Params;

            foreach (CyCompDef def in compLists.Keys) {
                // Check its an FFB
                if (def is CyPkFFBCompDef && def != ((CyComp)ClockCell).CompDef && def != ((CyComp)ClockGenBlockCell).CompDef && def != CompDefP4SmartIoCell && !(def is NorleNo.Device.FitterPSoC.MxS40.Mapped.CyCompDefMxS40SmartioV1_0)) {
                    foreach (var comp in compLists[def]) {
                        CyPkFFBCell cell = comp as CyPkFFBCell;
                        foreach (CyPort port in comp.Ports) {
                            // Make sure we're checking an output port
                            if (port.SignalType == CySignalType.DIGITAL && port.Direction == CyDirection.OUT && port.Signal != null && port.Signal.NumTargets > 0) {
                                // A port whose name differs from its definition name is looked up
                                // as name plus offset. Example: definition tr with offset 2
                                // becomes tr<2>. A port whose name matches the definition uses the
                                // bare name.
                                string name = port.PortDef.Name == port.Name.Value ? port.PortDef.Name : port.PortDef.Name + "<" + port.Offset + ">";
                                // When the output has a DSI location, both target checks in this
                                // branch are skipped.
                                CyDSILocation dsiLoc = ChipParams.LocationOnDSI(cell.FFBType.ToString(), 0, name);
                                if (dsiLoc == null) {
                                    var ffbInIRQ = ChipParams.LocateFFBinIRQ(cell.FFBType, 0, port.PortDef.Name, port.Offset);
                                    bool isTriggerInput = ChipParams.IsValidTriggerInput(cell.FFBType, port.PortDef.Name, port.Offset);
                                    // Both conditions must hold: a negative IRQ index, meaning no
                                    // IRQ slot, and no trigger input for this output.
                                    if (ffbInIRQ < 0 && !isTriggerInput) {
                                        // Without a DSI, IRQ or trigger route the output may only drive pins, Smart IO or direct connections
                                        foreach (CyPort target in port.Signal.Targets) {
                                            if (!(target.Comp is CyPkIOCell) && !(target.Comp is ICyPkSmartIOCell) && !(m_mapped.Chip.IsValidDirectInternalConnection(port, target))) {
                                                mpr.InvalidP4FFBOutput(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value, port.Name.Value, target.Comp.Name.Value, target.Name.Value);
                                            }
                                        }
                                    } else {
                                        // With an IRQ or trigger route, the output's interrupt and
                                        // ARM cell targets are counted.
                                        int intrTargets = 0;
                                        foreach (CyPort target in port.Signal.Targets) {
                                            if (target.Comp is CyPkInterruptCell || target.Comp is CyPkArmCell) {
                                                ++intrTargets;
                                            }
                                        }
                                        if (intrTargets > 1) { // If more than one IRQ use it, DSI mapping needs to fail
                                            mpr.InvalidP4FFBTooManyIRQ(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value, port.Name.Value);
                                        }
                                    }
                                }
                                // This trigger check runs whether or not a DSI location was found.
                                // If the output has a non-DBUS trigger type, each FFB target whose
                                // own trigger definition is also non-DBUS must have the same type,
                                // or it is reported. Targets with no trigger definition, or of
                                // DBUS type, pass.
                                var outDef = ChipParams.GetTriggerInput(cell.FFBType, port.PortDef.Name, port.Offset);
                                if (outDef != null) {
                                    if (outDef.Item2 != CyTriggerGroup.TriggerType.DBUS) {
                                        // Verify that the signals targets are valid outputs
                                        foreach (CyPort target in port.Signal.Targets) {
                                            CyPkFFBCell tgtCell = target.Comp as CyPkFFBCell;
                                            if (tgtCell != null) {
                                                var inDef = ChipParams.GetTriggerOutput(tgtCell.FFBType, target.PortDef.Name, target.Offset);
                                                if (inDef != null && inDef.Item2 != CyTriggerGroup.TriggerType.DBUS && inDef.Item2 != outDef.Item2) {
                                                    mpr.InvalidP4FFBOutput(CyFitter.DsFitMsgMgr, m_appName, comp.Name.Value, port.Name.Value, target.Comp.Name.Value, target.Name.Value);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports rising-edge interrupt cells driven by a fixed-function block output that has no
        /// DSI location. Interrupts of other types, and those driven by other cells, are not
        /// checked.
        /// </summary>
        protected void VerifyFfbInterrupts(CyVector<CyComp> comps) {
            foreach (var comp in comps) {
                var cell = comp as CyPkInterruptCell;
                if (cell != null && cell.IntType == CyPkInterruptCell.InterruptType.RISING_EDGE &&
                    cell.Interrupt != null && cell.Interrupt.Source != null &&
                    cell.Interrupt.Source.Comp is CyPkFFBCell) {

                    var chipParams = m_mapped.Chip.Params;
                    var ffbCell = cell.Interrupt.Source.Comp as CyPkFFBCell;
                    var name = cell.Interrupt.Source.Name.ToString();
                    var dsiLoc = chipParams.LocationOnDSI(ffbCell.FFBType.ToString(), 0, name);

                    if (dsiLoc == null) {
                        var app = CyApp.GetCurrentApp();
                        var targMacroName = cell.Interrupt.Source.Comp.Name;
                        mpr.InvalidIrqConnection(CyFitter.DsFitMsgMgr, app.ExecutableName, cell.Name, targMacroName, name);
                    }
                }
            }
        }

        /// <summary>
        /// Each component is cast to ICyPkSmartIOCell and checked. Its port_id property gives
        /// aPortId, the package port used for pads and IO boxes. nPortId starts equal to it and may
        /// be replaced by a Smart IO block instance.
        /// </summary>
        protected void VerifySmartIoTargets(IList<CyComp> smartIoComps) {
            foreach (var comp in smartIoComps) {
                var smartIoCell = (ICyPkSmartIOCell)comp;
                var aPortNameProp = ((DralaLix)m_mapped).NameMgr.FindName("port_id");
                int aPortId = GetIntPropVal(comp, aPortNameProp, -1); // if this doesn't exist, the user needs a big error
                int nPortId = aPortId;

                // Lets handle multi-port setting of Smartio machine and verify that all of the pads/pins are valid IO
                var pkg = m_mapped.Chip.DeviceNode.PinPackage;
                // If several pads of the port carry a SmartIO fixed function, the last one scanned
                // sets nPortId. If none do, nPortId stays equal to aPortId.
                for (int ioId = 0; ioId < m_mapped.Chip.Params.NumIoBoxesPerPort; ++ioId) {
                    CyPad pad = pkg.GetPad(aPortId, ioId);
                    if (pad != null) {
                        CyFixedFunction ff = pad.GetFFBFromPad(CyPkFFBLocation.FFBType.SmartIO.ToString());

                        if(ff != null) {
                            nPortId = ff.Inst;
                        }
                    }

                }

                var ffbBox = m_mapped.Chip.GetFFBAt(CyPkFFBLocation.FFBType.SmartIO, nPortId);
                // A missing Smart IO block is reported, but the cell still gets a location and its
                // bits are still checked.
                if (ffbBox == null) {
                    var app = CyApp.Current;
                    mpr.SmartIoInvalidPort(CyFitter.DsFitMsgMgr, app.ExecutableName, smartIoCell.Name, aPortId);
                }

                // The cell is placed at the resolved block instance and marked FixedByUser.
                smartIoCell.Location = new CyPkFFBLocation(0, CyPkFFBLocation.FFBType.SmartIO, nPortId);
                smartIoCell.FixedByUser = true;

                // Eight data-path bits are checked for each cell, whatever NumIoBoxesPerPort is.
                for (byte dpBit = 0; dpBit < 8; ++dpBit) {
                    CySignal sigDataIn = smartIoCell.GetDataIn(dpBit);
                    CySignal sigDataOut = smartIoCell.GetDataOut(dpBit);
                    CySignal sigGpioIn = smartIoCell.GetGpioIn(dpBit);
                    CySignal sigGpioOut = smartIoCell.GetGpioOut(dpBit);

                    // One bit can't carry both directions on the same side, so data in with data
                    // out, or GPIO in with GPIO out, is reported.
                    if ((sigDataIn != null && sigDataOut != null) || (sigGpioIn != null && sigGpioOut != null)) {
                        var app = CyApp.Current;
                        mpr.SmartIoInvalidConnection(CyFitter.DsFitMsgMgr, app.ExecutableName, smartIoCell.Name, dpBit);
                    }

                    if (sigGpioIn != null || sigGpioOut != null) {
                        CySignal[] sigs = {sigGpioIn, sigGpioOut};  // Duplicate code handling significant pin analysis, however contains enough logic that it didn't seem wise to refactor yet

                        foreach (var sig in sigs) {
                            if (sig != null) {
                                if (sig.Targets.Count == 1) {
                                    // For the GPIO input the pin drives the signal, so its source
                                    // is used; for the GPIO output the single target is used.
                                    var sigTgt = sig == sigGpioIn ? sig.Source : sig.Targets[0];
                                    var iocell = sigTgt.Comp as CyPkIOCell;
                                    if (iocell != null) {
                                        // The pad is looked up by the package port id and the bit,
                                        // not by the block instance in nPortId.
                                        var pad = m_mapped.Chip.DeviceNode.PinPackage.GetPad(aPortId, dpBit);
                                        if (pad == null) {
                                            var app = CyApp.Current;
                                            mpr.SmartIoUnbondedPad(CyFitter.DsFitMsgMgr, app.ExecutableName, iocell.Name, aPortId, dpBit);
                                        } else {
                                            var ioBoxLoc = iocell.Location as CyPkIOBoxLocation;
                                            if (iocell.IsFixed && ioBoxLoc != null) {
                                                // A pin fixed somewhere else is reported and left
                                                // there; continue goes on to the other GPIO signal
                                                // of this bit.
                                                if (ioBoxLoc.RealPortId != aPortId || ioBoxLoc.IoId != dpBit) {
                                                    var app = CyApp.Current;
                                                    mpr.SmartIoWrongFixedPlacement(CyFitter.DsFitMsgMgr, app.ExecutableName, iocell.Name, aPortId, dpBit, ioBoxLoc.RealPortId, ioBoxLoc.IoId);
                                                    continue;
                                                }
                                            }
                                            // An unfixed pin, or one already fixed at the right
                                            // place, is placed at bit dpBit of port aPortId and
                                            // marked FixedBySmartIo.
                                            iocell.Location = new CyPkIOBoxLocation(0, aPortId, aPortId, dpBit);

                                            iocell.FixedBySmartIo = true;
                                        }
                                    } else {
                                        var app = CyApp.Current;
                                        mpr.SmartIoInvalidComponent(CyFitter.DsFitMsgMgr, app.ExecutableName, smartIoCell.Name, sig.Source.Name, sigTgt.Comp.Name, sigTgt.Name);
                                    }
                                } else if (sig.Targets.Count > 1) {
                                    var app = CyApp.Current;
                                    mpr.SmartIoTooManyConnections(CyFitter.DsFitMsgMgr, app.ExecutableName, smartIoCell.Name, sig.Source.Name, sig.Targets.Count);
                                }
                            }
                        }
                    } else if (sigDataIn != null || sigDataOut != null) {
                        // Lock the pad as not usable if its displayed
                        var ioBox = m_mapped.Chip.GetPortAt(aPortId).GetIo(dpBit);
                        // Unlike GPIO bits, data-only bits place no IO cell; the pad's IO box is
                        // marked with the SmartIoRouting burn reason.
                        ioBox.Burned = CyPkIOBox.BurnReason.SmartIoRouting;
                    }
                }
            }
        }

        /// <summary>
        /// Decides once, for the whole chip, whether any enabled interrupt box at any interrupt hod
        /// has a DSI location under either the Interrupt intr or the UDB interrupts naming.
        /// </summary>
        protected void VerifyDsiInterrupts(IEnumerable<CyComp> interrupts) {
            bool hasCorrectIrqMode = false;
            foreach (var box in m_mapped.Chip.Interrupts) {
                var intrHodId = ((CyPkIntrHodLocation)box.Location).IntrHodId;
                // Once one qualifying box is found, the loop condition stops this inner scan and
                // every later one, although the outer loop still steps through the remaining hods.
                for (int iBoxId = 0; iBoxId < box.InterruptBoxCount && !hasCorrectIrqMode; ++iBoxId) {
                    var iBox = box.GetInterruptBox(iBoxId);
                    if (iBox != null && !iBox.IsDisabled) {
                        if (ChipParams.LocationOnDSI("Interrupt", intrHodId, "intr", iBoxId) != null ||
                            ChipParams.LocationOnDSI("UDB", intrHodId, "interrupts", iBoxId) != null) {
                            hasCorrectIrqMode = true;
                        }
                    }
                }
            }

            // Without such a box, each rising-edge interrupt in the list is reported; interrupts
            // of other types pass.
            if (!hasCorrectIrqMode) {
                foreach (var comp in interrupts) {
                    var intr = comp as CyPkInterruptCell;
                    if (intr.IntType == CyPkInterruptCell.InterruptType.RISING_EDGE) {
                        var app = CyApp.Current;
                        mpr.InvalidIrqMode(CyFitter.DsFitMsgMgr, app.ExecutableName, comp.Name);
                    }
                }
            }
        }

        /// <summary>
        /// For fixed-function block ports that have no DSI location, finds the pin at the other end
        /// and reports it if it needs input sync, output sync or an output enable. Ports must be
        /// digital or vector, and their signals must have a source.
        /// </summary>
        protected void VerifyFFBIOConnections(CyVector<CyComp> comps) {
            CyPkChipParams ChipParams = m_mapped.Chip.Params;
            foreach (CyComp c in comps) {
                foreach (CyPort port in c.Ports) {
                    if (port.SignalType == CySignalType.DIGITAL || port.SignalType == CySignalType.VECTOR) {
                        if (port.Signal != null && port.Signal.Source != null) {
                            // This uses the LocationOnDSI overload that takes the block type and
                            // port name; ports that do have a location are skipped.
                            CyDSILocation loc = ChipParams.LocationOnDSI((c as CyPkFFBCell).FFBType.ToString(), port.Name);
                            if (loc == null) {
                                bool syncNeeded = false;
                                CyPkIOCell cell = port.Signal.Source.Comp as CyPkIOCell;
                                // When the block is not driven by a pin, its targets are scanned
                                // instead, and the first pin that needs a routed feature ends the
                                // scan.
                                if (cell == null) {
                                    foreach (CyPort targ in port.Signal.Targets) {
                                        cell = targ.Comp as CyPkIOCell;
                                        if (cell != null) {
                                            bool isOutSyncVal = false;
                                            // The polarity flag returned by GetOE is not used;
                                            // only whether an output enable signal exists counts.
                                            syncNeeded |= (cell.OutSyncNeeded || cell.InSyncNeeded || cell.GetOE(out isOutSyncVal) != null);
                                            if (syncNeeded) {
                                                break;
                                            }
                                        }
                                    }
                                } else {
                                    bool isOutSyncVal = false;
                                    syncNeeded = (cell.OutSyncNeeded || cell.InSyncNeeded || cell.GetOE(out isOutSyncVal) != null);
                                }

                                // cell is used for the message only when syncNeeded is true, so at
                                // that point it holds the pin that caused the problem.
                                if (syncNeeded) {
                                    var app = CyApp.GetCurrentApp();
                                    mpr.InvalidIoFeature(CyFitter.DsFitMsgMgr, app.ExecutableName, cell.Name, c.Name, port.Name);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each common or segment port that has targets must drive exactly one target, and that
        /// target must be a pin. An extra target and a non-pin target both raise the TooManyPins
        /// message, and ports with no targets pass.
        /// </summary>
        protected void VerifyLcdConnections(ICollection<CyComp> lcds) {
            var app = CyApp.Current;
            foreach (CyP4LcdCell lcd in lcds) {
                var def = lcd.MyCompDef;
                foreach (CyPort port in lcd.Ports) {
                    if (port.PortDef == def.Common || port.PortDef == def.Segment) {
                        if (port.Signal != null && port.Signal.Targets.Count != 0) {
                            if (port.Signal.Targets.Count > 1 || !(port.Signal.Targets[0].Comp is CyPkIOCell)) {
                                mpr.TooManyPins(CyFitter.DsFitMsgMgr, app.ExecutableName, port.QualifiedName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks each SCB cell's mode against the m0s8scb IP block parameters read from die 0;
        /// other components in the list are skipped.
        /// </summary>
        protected void VerifySCBMode(CyVector<CyComp> scbs) {
            foreach (CyComp c in scbs) {
                var scb = c as CyP4ScbCell;

                if (scb != null) {
                    ICyHardwareIPBlock scbDwrModel = m_devNode.IpBlocks.GetIPBlockInfo("m0s8scb");
                    // If the IP block reports no hardware instances, the mode check is skipped for
                    // that cell.
                    if (scbDwrModel.HwCount != 0) {
                        bool isValidMode;
                        switch (scb.IOMode) {
                            case CyP4ScbCell.ScbMode.I2C:
                                isValidMode = IsNonZeroInt(scbDwrModel.GetParameterValueDie(0, "I2C"));
                                break;
                            case CyP4ScbCell.ScbMode.SPI:
                            // An unconfigured SCB is checked the same way as SPI.
                            case CyP4ScbCell.ScbMode.UNCONFIGURED:
                                isValidMode = IsNonZeroInt(scbDwrModel.GetParameterValueDie(0, "SPI"));
                                break;
                            case CyP4ScbCell.ScbMode.UART:
                                isValidMode = IsNonZeroInt(scbDwrModel.GetParameterValueDie(0, "UART"));
                                break;
                            case CyP4ScbCell.ScbMode.EZI2C:
                                // On version 0 blocks EZI2C is checked against the I2C parameter;
                                // later versions use I2C_S_EZ.
                                var isOlder = scbDwrModel.Version == 0;
                                isValidMode = IsNonZeroInt(scbDwrModel.GetParameterValueDie(0, isOlder ? "I2C" : "I2C_S_EZ"));
                                break;
                            case CyP4ScbCell.ScbMode.EZSPI:
                                var isOlderSpi = scbDwrModel.Version == 0;
                                // For M0S8 we removed the bit in IP block from the Spi for addressing mode on slave
                                // versions greater than V0_
                                isValidMode = IsNonZeroInt(scbDwrModel.GetParameterValueDie(0, isOlderSpi ? "SPI" : "SPI_S_EZ"));
                                break;
                            // Any other mode is accepted without a parameter lookup.
                            default:
                                isValidMode = true;
                                break;
                        }
                        if (!isValidMode) {
                            var app = CyApp.GetCurrentApp();
                            mpr.InvalidSCBMode(CyFitter.DsFitMsgMgr, app.ExecutableName, c.Name, scb.IOMode.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A parameter counts as enabled only if it is a plain run of digits that parses to a value
        /// other than zero. NumberStyles.None allows no sign, spaces or prefix, so "1" and "12"
        /// give true, while "0", "-1", " 1" and null give false.
        /// </summary>
        private static bool IsNonZeroInt(string value) {
            if (value == null) {
                return false;
            }

            int resultingValue;
            var isInt = Int32.TryParse(value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out resultingValue);
            return isInt && resultingValue != 0;
        }

        protected void VerifyPinClocking() {
            // This check applies only on chips without DSI columns.
            if (m_mapped.Chip.Params.NumDSIColumns == 0) {
                foreach (CyComp comp in ((DralaLix)m_mapped).CompMgr) {
                    var pCell = comp as CyPkIOCell;
                    if (pCell != null) {
                        CyPolarity inPol, outPol;

                        CySignal inClockSig = pCell.GetInClock(out inPol);
                        CySignal outClockSig = pCell.GetOutClock(out outPol);

                        bool badPinClocking = false;

                        // A pin clocked from the global clock bus may not use input sync. Any
                        // other input clock that has a source is always bad.
                        if (inClockSig == ClockCell.GetClkBusGlb()) {
                            badPinClocking |= pCell.InSyncMode != CyPkIOCell.InSyncModeSetting.NONE;
                        } else {
                            badPinClocking |= (inClockSig != null && inClockSig != ClockCell.GetClkBusGlb() && inClockSig.Source != null);
                        }
                        // The output side follows the same rule: the global clock bus with output
                        // sync needed is bad, and any other sourced output clock is bad. A null
                        // clock passes on either side.
                        if (outClockSig == ClockCell.GetClkBusGlb()) {
                            badPinClocking |= pCell.OutSyncNeeded;
                        } else {
                            badPinClocking |= (outClockSig != null && outClockSig != ClockCell.GetClkBusGlb() && outClockSig.Source != null);
                        }

                        if (badPinClocking) {
                            var app = CyApp.GetCurrentApp();
                            mpr.InvalidP4PinClocking(CyFitter.DsFitMsgMgr, app.ExecutableName, comp.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base checks run first, then the per-pin IO capability checks.
        /// </summary>
        protected override void PostMapDRC() {
            base.PostMapDRC();

            CheckIOCapabilityRequirements();
        }

        private void CheckIOCapabilityRequirements() {
            var pinModel = DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pins);
            bool hasRouteableOvt, hasSio;

            // OVT and SIO presence is worked out once for the package and shared by every pin
            // check below.
            DetermineOVTAndSIOPresence(out hasRouteableOvt, out hasSio);

            foreach (var comp in ((DralaLix)m_mapped).CompMgr) {
                var iocell = comp as CyPkIOCell;
                if (iocell != null) {
                    RunSinglePinDRCs(iocell, hasRouteableOvt, hasSio, pinModel);
                }
            }
        }

        /// <summary>
        /// Runs the OVT check and then the non-routable port check for one IO cell.
        /// </summary>
        protected virtual void RunSinglePinDRCs(CyPkIOCell iocell, bool hasRouteableOvt, bool hasSio, CyPkPinModel pinModel) {
            CheckOVTRequiresRoutable(iocell, hasRouteableOvt, hasSio);
            CheckInNonRoutablePort(iocell, pinModel);
        }

        /// <summary>
        /// Only pins that need a port adapter are checked, and only when the package has no pad
        /// with routable OVT. Such a pin is reported if it needs OVT routing, or if it needs an SIO
        /// comparator and the package has no SIO pad.
        /// </summary>
        private void CheckOVTRequiresRoutable(CyPkIOCell iocell, bool hasRouteableOvt, bool hasSio) {
            if ((iocell.RequiredCapabilities & IoRoutingCapabilities.PortAdapter) == IoRoutingCapabilities.PortAdapter) {
                if (!hasRouteableOvt) {
                    if (((iocell.RequiredCapabilities & IoRoutingCapabilities.OVTRoutable) == IoRoutingCapabilities.OVTRoutable) ||
                        (!hasSio && ((iocell.RequiredCapabilities & IoRoutingCapabilities.SIOComp) == IoRoutingCapabilities.SIOComp))) {
                        var app = CyApp.Current;
                        mpr.OVTCannotUsePortAdapter(CyFitter.DsFitMsgMgr, app.ExecutableName, iocell.Name.Value);
                    }
                }
            }
        }

        /// <summary>
        /// hasRouteableOvt is set when any bonded pad has both OvtEnableExtCtlSel and
        /// ReferenceVoltageA; hasSio is set when any bonded pad reports IoTtlEnHvSel.
        /// </summary>
        private void DetermineOVTAndSIOPresence(out bool hasRouteableOvt, out bool hasSio) {
            hasRouteableOvt = hasSio = false;
            var pkg = m_mapped.Chip.DeviceNode.PinPackage;
            foreach (var pad in pkg.BondedPads) {
                if (pad.HasIoCapability(CyIOCapability.OvtEnableExtCtlSel) && pad.HasIoCapability(CyIOCapability.ReferenceVoltageA)) {
                    hasRouteableOvt = true;
                }

                if (pad.HasIoCapability(CyIOCapability.IoTtlEnHvSel) && pad.HasIoCapability(CyIOCapability.IoTtlEnHvSel)) {
                    hasSio = true;
                }
            }
        }

        /// <summary>
        /// For a fixed pin that needs a port adapter but whose pad lacks ReferenceVoltageA, reports
        /// why the adapter is needed. The location string reads like P2[3].
        /// </summary>
        private void CheckInNonRoutablePort(CyPkIOCell iocell, CyPkPinModel pinModel) {
            if (iocell.IsFixed) {
                if ((iocell.RequiredCapabilities & IoRoutingCapabilities.PortAdapter) == IoRoutingCapabilities.PortAdapter) {
                    var loc = (CyPkIOBoxLocation)iocell.Location;
                    string locStr = "P" + loc.PortId + "[" + loc.IoId + "]";
                    var pad = pinModel.GetPadFromPackageOrFitter(loc.PortId, loc.IoId);
                    if (pad != null) {
                        if (!pad.HasIoCapability(CyIOCapability.ReferenceVoltageA)) {
                            bool portIsBrokenOut = true;
                            // portIsBrokenOut stays true only if no pad of the port has
                            // ReferenceVoltageA; the loop stops at the first pad that does.
                            for (int pinIndex = 0; pinIndex < m_mapped.Chip.Params.NumIoBoxesPerPort && portIsBrokenOut != false; ++pinIndex) {
                                var potentialPinInPort = pinModel.GetPadFromPackageOrFitter(loc.PortId, pinIndex);
                                if (potentialPinInPort != null && potentialPinInPort.HasIoCapability(CyIOCapability.ReferenceVoltageA) == true) {
                                    portIsBrokenOut = false;
                                }
                            }

                            // Only the first reason that applies is reported, in this order: input
                            // sync, output sync, PA output pin (reported as Clocking), and
                            // otherwise the general non-routable message.
                            if (iocell.InSyncNeeded) {
                                var app = CyApp.Current;
                                mpr.PinNeedsPA(CyFitter.DsFitMsgMgr, app.ExecutableName, iocell.Name, locStr, "Input Sync");
                            } else if (iocell.OutSyncNeeded) {
                                var app = CyApp.Current;
                                mpr.PinNeedsPA(CyFitter.DsFitMsgMgr, app.ExecutableName, iocell.Name, locStr, "Output Sync");
                            } else if (iocell.IsPaOutputPin) {
                                var app = CyApp.Current;
                                mpr.PinNeedsPA(CyFitter.DsFitMsgMgr, app.ExecutableName, iocell.Name, locStr, "Clocking");
                            } else {
                                // When no pad of the port has ReferenceVoltageA, the requirement
                                // names the whole port, such as P2; otherwise it names the pin,
                                // such as P2[3].
                                string reqStr = portIsBrokenOut ? "P" + loc.PortId : locStr;
                                var app = CyApp.Current;
                                mpr.NonRoutablePin(CyFitter.DsFitMsgMgr, app.ExecutableName, iocell.Name, locStr, reqStr);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the fixups in a fixed order: global signals, vref collapse, the subclass
        /// design-wide reference, analog connector cleanup, net join checks, location information,
        /// then per-component fixups.
        /// </summary>
        protected override void PostInitialMappingFixup(CyDictionary<Guid, CyVector<CyPkVrefCell>> vrefTrack,
                                                        CyDictionary<Guid, CyVector<CyPkVrefCell>> autoVrefTrack,
                                                        CyDictionary<string, CyVector<CyPkAnalogLocationCell>> analogConstraintTrack) {
            AssignGlobalSignals();
            CollapseVrefs(vrefTrack);
            CreateDesignWideReference();
            CleanAnalogConnectors();
            HandleNetJoins();
            ApplyLocationInformation();
            PerformComponentFixups();
        }

        private void PerformComponentFixups() {
            // A snapshot array is walked, so changes a fixup makes to the component manager don't
            // disturb the loop, and components added during it are not visited.
            foreach (var comp in m_mapped.CompMgr.ToArray()) {
                var postFixup = comp as ICyPostMappingFixup;
                if (postFixup != null) {
                    postFixup.PerformFixup();
                }
            }
        }

        /// <summary>
        /// Checks each connector cell with VerifyWellDefined; each failure is reported inside that
        /// call.
        /// </summary>
        private void HandleNetJoins() {
            foreach (CyComp comp in ((DralaLix)m_mapped).CompMgr) {
                CyPkConnectorCell cell = comp as CyPkConnectorCell;
                if (cell != null) {
                    VerifyWellDefined(cell);
                }
            }
        }

        /// <summary>
        /// Warns when a fixed pin sits on a pad with a special function whose block type the design
        /// uses, but the pin doesn't connect to a block of that type.
        /// </summary>
        protected override void WarnSpecialFunctionBlockages(IEnumerable<CyPkIOCell> fixedIOs, ICollection<CyPkFFBLocation.FFBType> ffbsUsed) {
            var pinModel = DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pins);
            foreach (var iocell in fixedIOs) {
                var loc = iocell.Location as CyPkIOBoxLocation;
                var pad = pinModel.GetPadFromPackageOrFitter(loc.PortId, loc.IoId);
                if (pad != null) {
                    // Every pin bonded to this pad, and every pad of those pins, is examined, so a
                    // fixed function on any pad sharing a pin counts.
                    var pins = pinModel.PinPackage.GetPins(pad);
                    foreach (var pin in pins) {
                        foreach (var pin_pad in pin.Pads) {
                            foreach (var ff in pin_pad.FixedFunctions) {
                                bool specialFunctionNotNecessary = true;
                                CyPkFFBLocation.FFBType ffT;
                                // Fixed-function names that don't parse as an FFBType, or whose
                                // type is not in ffbsUsed, are skipped.
                                if (Enum.TryParse(ff.FFB, out ffT) && ffbsUsed.Contains(ffT)) {
                                    foreach (var port in iocell.Ports) {
                                        // Any unconnected port on the pin is enough to hold back
                                        // the warning.
                                        if (port.Signal == null) {
                                            specialFunctionNotNecessary = false;
                                        } else {
                                            foreach (var target in port.Signal.Targets) {
                                                var ffCell = target.Comp as CyPkFFBCell;
                                                if (ffCell != null) {
                                                    // A SARMUX target also counts as using a SARADC
                                                    // function.
                                                    if (ffCell.FFBType == ffT || (ffCell.FFBType == CyPkFFBLocation.FFBType.SARMUX && ffT == CyPkFFBLocation.FFBType.SARADC)) {
                                                        specialFunctionNotNecessary = false;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (port.Signal.Source != null) {
                                                CyPkFFBCell ffCell = port.Signal.Source.Comp as CyPkFFBCell;
                                                if (ffCell != null) {
                                                    if (ffCell.FFBType == ffT) {
                                                        specialFunctionNotNecessary = false;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Example: a pin fixed at port 1, bit 0 shares a pad with a
                                    // function of type T, T is in use, and every port of the pin
                                    // connects only to cells other than T blocks; then the warning
                                    // names P1[0].
                                    if (specialFunctionNotNecessary) {
                                        var app = CyApp.Current;
                                        var locStr = "P" + loc.RealPortId + "[" + loc.IoId + "]";
                                        var intStr = ff.ToString();
                                        plm.SpecialPinBlocked(CyFitter.DsFitMsgMgr, app.ExecutableName, iocell.Name, locStr, intStr);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and reports each port whose signal reaches no physical component.
        /// </summary>
        private bool VerifyWellDefined(CyPkConnectorCell cell) {
            bool retVal = true;
            foreach (CyPort port in cell.Ports) {
                bool signalHasTargets = false;
                // port.Signal is dereferenced without a check, so every connector port must be
                // connected.
                foreach (CyPort target in port.Signal.Targets) {
                    if (IsPhysicalComp(target.Comp)) {
                        signalHasTargets = true;
                        break;
                    }
                }
                if (!signalHasTargets) {
                    apr.NetJoinNoNodes(CyFitter.DsFitMsgMgr, m_appName, cell.Name, port.Signal.Name);
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns false for connector, analog location, analog no-connect, terminal reserve, SAR
        /// mux, amux and stay-awake cells, and true for every other component.
        /// </summary>
        private static bool IsPhysicalComp(CyComp comp) {
            if (comp is CyPkConnectorCell ||
                comp is CyPkAnalogLocationCell ||
                comp is CyPkAnalogNoconnectCell ||
                comp is CyPkTerminalReserveCell ||
                comp is CyP4SarMuxCell ||
                comp is CyPkAmuxCell ||
                comp is CyPkStayAwakeCell) {
                return false;
            }

            return true;
        }

        protected override CyPkFFBLocation ParseFFBLocation(string loc, byte chipId) {
            // The hierarchical location form is tried first; only when it returns null is the flat
            // form parsed.
            return CyHierarchicalFFBLocation.CreateFromString(loc, chipId) ?? (CyPkFFBLocation) CyPkFFBLocation.CreateFromString(loc, chipId);
        }

        /// <summary>
        /// True when any enabled clock with local scope names clockId as its source clock.
        /// </summary>
        protected bool IsClkReferencedByLocalClk(CyHobtoClockModel clockModel, string clockId) {
            foreach (String otherClkId in clockModel.ClockIDs) {
                if (clockModel.GetClockEnabled(otherClkId) &&
                    clockModel.GetClockScope(otherClkId) == CyClockScope.Local &&
                    clockModel.GetSourceClockId(otherClkId) == clockId) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks m_clkInfos for clocks carried through a cell whose info is an existing-clock
        /// entry, and handles each by the scope of its source clock.
        /// </summary>
        protected override void EliminateDirectClocks() {
            CyDWRMgr dwrMgr = DB.DWRMgr;
            CyHobtoClockModel clockModel = dwrMgr.GetResourceModel<CyHobtoClockModel>(CyResourceType.Clocks);

            bool eliminatedOne = true;
            while (eliminatedOne) {
                // Check for direct clock use.  If we find use of a direct clock
                // without also having the base clock, add a base clock useage.
                // We add this here rather than in the API ClockFitAPI because
                // direct clocks are device specific.
                int index = -1;
                eliminatedOne = false;
                foreach (CyMapperClockInfo clockInfo in m_clkInfos) {
                    index++;
                    if (clockInfo.ClkCell != null) {
                        ICyClockInfoQuery info = clockInfo.Info;
                        CyClockInfo2Existing info2 = info as CyClockInfo2Existing;
                        if (info2 != null) {
                            ICyClockInfoQuery srcClockInfo = clockModel.GetClockInfoQueryByID(info2.SrcClkID);
                            switch (srcClockInfo.Scope) {
                                // A virtual source is eliminated only if the model accepts it as
                                // an existing local clock source; otherwise it is reported as an
                                // invalid direct clock.
                                case CyClockScope.Virtual:
                                    if (clockModel.IsValidExistingLocalClkSrc(srcClockInfo.Id)) {
                                        eliminatedOne |= _eliminateDirectClock(eliminatedOne, index, clockInfo, info2, srcClockInfo);
                                    } else {
                                        mpr.InvalidM0S8DirectClock(CyFitter.DsFitMsgMgr, m_appName, info2.DisplayName);
                                    }
                                    break;
                                case CyClockScope.Global:
                                    eliminatedOne |= _eliminateDirectClock(eliminatedOne, index, clockInfo, info2, srcClockInfo);
                                    break;
                                // Clocks with a local or pin source are left as they are.
                                case CyClockScope.Local:
                                    break;
                                case CyClockScope.Pin:
                                    break;
                            }
                            // After any elimination the foreach is abandoned and the while loop
                            // starts a new pass from the first entry; the method ends after a full
                            // pass that eliminates nothing.
                            if (eliminatedOne) {
                                break;
                            }
                        }  // if travelling through a cell
                    }
                }  // foreach clockInfo
            } // while
        } // eliminateDirectClocks

        /// <summary>
        /// Acts only when the chip has a SARADC block and GetFixedIosForSAR for the first block's
        /// BlkId reports IsNotOk. In that case the IO cells on each SAR cell's external reference
        /// net are removed.
        /// </summary>
        protected void RemoveDedicatedSarPin() {
            var chip = m_mapped.Chip;
            var ffbs = new List<CyPkFixedFunctionBlockBox>(chip.GetFFBsOfType(CyPkFFBLocation.FFBType.SARADC));

            if (ffbs.Count != 0 && chip.GetFixedIosForSAR(ffbs[0].Location.BlkId).IsNotOk) {
                var moddedIocells = new HashSet<CyComp>();

                foreach (var sarCellComp in ((DralaLix)m_mapped).CompMgr) {
                    if (sarCellComp.CompDef.Name == CompDefP4SarCell.Name) {
                        var sarCell = (CyP4SarCell)sarCellComp;
                        if (sarCell.ExtVref != null) {
                            // The targets are copied first, so the loop works from a fixed list.
                            foreach (var port in sarCell.ExtVref.Targets.ToArray()) {
                                if (port.Comp.CompDef.Name == CompDefIOCell.Name) {
                                    var iocell = (CyPkIOCell)port.Comp;

                                    if (iocell.IsFixed) {
                                        var app = CyApp.Current;
                                        // The error names the first package pin with an
                                        // ExternalVref pad, formatted as the quoted pin name
                                        // followed by its number in parentheses, or
                                        // "(unavailable)" when there is none.
                                        string locStr = "(unavailable)";
                                        foreach (var pin in chip.DeviceNode.PinPackage.Pins) {
                                            if (pin.Pads.Any(pad => pad.HasIoCapability(CyIOCapability.ExternalVref))) {
                                                locStr = string.Format("\"{0}\" ({1})", pin.Name, pin.Number);
                                                break;
                                            }
                                        }
                                        apr.SarExtpinLocationInvalid(CyFitter.DsFitMsgMgr, app.ExecutableName, iocell.Name, locStr, iocell.Location.LocationForName);
                                    }

                                    // Every IO cell on the external reference net is collected,
                                    // fixed or not; fixed ones were also reported above.
                                    moddedIocells.Add(port.Comp);
                                }
                            }
                        }
                    }
                }

                // Cells are destroyed only after the component scan ends, so CompMgr is not
                // changed while it is being walked, and the set keeps any IO cell from being
                // destroyed twice.
                foreach (var iocell in moddedIocells) {
                    DestroyComp(iocell);
                }
            }
        }

        /// <summary>
        /// Finds the signal for a source-only clock. Pin sources are looked up under the netlist
        /// name with the __PA suffix, and others under the plain netlist name.
        /// </summary>
        protected override CySignal GetSourceOnlySig(ICyClockInfoQuery srcClkInfo) {
            CyName name;
            if (srcClkInfo is CyClockInfo2SourceOnlyPin) {
                name = DB.NameMgr.FindName(srcClkInfo.NetlistName + "__PA");
            } else {
                name = DB.NameMgr.FindName(srcClkInfo.NetlistName);
            }
            // A driver already recorded for this clock id takes priority over the name lookup.
            if (m_clockDrivers.ContainsKey(srcClkInfo.Id)) {
                return m_clockDrivers[srcClkInfo.Id];
            }
            var sig = ((DralaLix) m_mapped).SigMgr.FindDigitalSignal(name);

            return sig;
        }
    }
}
