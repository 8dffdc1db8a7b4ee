/*
 * Runs the M0S8-specific mapping pass: it checks component types and platform design rules, wires
 * special system signals, replaces one voltage reference, and builds and assigns the clock tree.
 * CreateGlobalClockCell sets m_clkGenCell and the clock block behind ClockBlockCell, and in this
 * class only it does so. CreateGlobalClocks, GetSignalsForClock and the clock verifiers then read
 * those cells. Clock records passed to AddClockInfo end up in m_clkInfos. CreateGlobalClocks works
 * through that list and empties it at the end, and CreateAnalogPump also reads it. System cells
 * such as SRSS, CPUSS and the PASS blocks are created only on first use, through the lazy
 * properties at the end of the class, and are then shared by every step that touches them.
 */
#region using

using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;

#endregion using

namespace NorleNo.Device.FitterPSoC.M0S8.Mapper
{
    /// <summary>
    /// Adds M0S8 behaviour to the shared mapper base through overrides, plus private helpers for
    /// clock signal splitting and lazily created system cells.
    /// </summary>
    internal class CyM0S8MapInternal: CyPkMapInternalHobto
    {
        /// <summary>
        /// Says which clock pin of a CSDv1 cell a mapper clock drives. INVALID means neither pin,
        /// or no CSDv1 target at all.
        /// </summary>
        enum CSDv1_Clock  { CLOCK1, CLOCK2, INVALID };

        /// <summary>
        /// Each backing field here stays null until its lazy property below first creates the cell,
        /// except m_clkGenCell.
        /// </summary>
        private CyM0S8SrssCell m_srssCell;
        private CyM0S8CpussCell m_cpussCell;
        private CyM0S8IossCell m_iossCell;
        /// <summary>
        /// Set only by CreateGlobalClockCell and read through ClockGenBlockCell, so it is null
        /// before that method runs.
        /// </summary>
        private CyM0S8ClockGenBlockCell m_clkGenCell;
        private CyP4LPCompBlockCell m_lpcompBlockCell;
        private CyP4PassBlockCell m_passBlock0Cell;
        private CyP4PassBlockCell m_passBlock1Cell;
        private CyP4WcoCell m_wcoCell;
        private CyP4ExcoCell m_excoCell;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CyM0S8MapInternal(DralaLixRtl rtl, TextWriter rptout, CyOptions options, CyDictionary<string, object> archParamSubs, ICyDcDevice devNode)
            : base(rtl, rptout, options, archParamSubs, devNode)
        {
        }
        #endregion Constructor

        #region Verification

        /// <summary>
        /// Verify component types.  
        /// </summary>
        protected override bool IsCompTypeVerified(CyCompDef def)
        {
            // Names listed below are accepted directly, and any FFB component definition is
            // accepted in the default branch. Everything else is left to the base class.
            switch (def.Name)
            {
                case "ssccell":
                case "m0s8srsscell":
                case "m0s8tsscell":
                case "m0s8scbcell":
                case "m0s8lcdcell":
                case "interrupt":
                    return true;
                default:
                    {
                        // Is it a components configurable?
                        if (def is CyPkFFBCompDef)
                            return true;
                    }
                    // A definition that is not an FFB falls out of the switch to the base check.
                    break;
            }

            return base.IsCompTypeVerified(def);
        }

        protected override void RunPlatformVerification(CyDictionary<CyCompDef, CyVector<CyComp>> compLists)
        {
            // Base checks run first, and the M0S8 checks below are added on top of them.
            base.RunPlatformVerification(compLists);
            // Each check runs only when the design has at least one component of that definition,
            // so a missing key simply skips it.
            if (compLists.ContainsKey(M0S8CompDefSrssCell))
            {
                VerifyFssClock(compLists[M0S8CompDefSrssCell]);
            }

            if (compLists.ContainsKey(M0S8CompDefTssCell))
            {
                VerifyTssClock(compLists[M0S8CompDefTssCell]);
            }
            
            if (compLists.ContainsKey(CompDefInterruptCell))
            {
                VerifyFfbInterrupts(compLists[CompDefInterruptCell]);
                // Both interrupt checks read the same interrupt cell list.
                VerifyDsiInterrupts(compLists[CompDefInterruptCell]);
            }

            if (compLists.ContainsKey(CompDefDrqCell))
            {
                VerifyDrqMode(compLists[CompDefDrqCell]);
            }

            // Runs whether or not the design has any UDB components.
            VerifyUDBClockDividers();
            
            //Verify SCB IO connections
            if (compLists.ContainsKey(CompDefP4ScbCell))
            {
                // SCB cells get both the FFB pin connection check and the mode check.
                VerifyFFBIOConnections(compLists[CompDefP4ScbCell]);
                VerifySCBMode(compLists[CompDefP4ScbCell]);
            }

            // Verify FFB connection to LCD
            CyVector<CyComp> comps;
            // TryGetValue reuses comps for the LCD list and again for the SmartIO list further
            // down.
            if (compLists.TryGetValue(CompDefP4LcdCell, out comps))
            {
                VerifyFFBIOConnections(comps);
                VerifyLcdConnections(comps);
            }

            // Verify clock connections
            VerifyClockTargets();
            // Source checks follow the target checks so that both directions of each clock
            // connection are covered.
            VerifyClockSources();
            VerifyPinClocking();

            //Verify FFB connections
            VerifyFFBTargets(compLists);

            // Verify SmartIO Connections
            if (compLists.TryGetValue(CompDefP4SmartIoCell, out comps))
            {
                // Runs only when SmartIO cells exist.
                VerifySmartIoTargets(comps);
            }
        }
        /// <summary>
        /// Every port on the global clock bus must be a clock port that can take a system clock.
        /// Each port that is not gets an error, and then the base checks run.
        /// </summary>
        protected override void VerifyClockTargets()
        {
            var clkModel = DB.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.CLOCK);
            // The root divider source clock is looked up only so the error message can show its
            // display name.
            var rootClock = clkModel.GetClockInfoQueryByID(clkModel.DividerSourceClockId);
            var clkSig = ClockCell.GetClkBusGlb();
            foreach (var port in clkSig.Targets)
            {
                var def = port.PortDef;
                if (!def.IsClockPort || !def.CanHaveSystemClock)
                {
                    // One message is issued per offending port. The loop does not stop at the
                    // first one.
                    mpr.InvalidP4ClockConn(CyFitter.DsFitMsgMgr, m_appName, rootClock.DisplayName, port.Comp.Name.Value, def.Name);
                }
            }

            // Base target checks run after the M0S8 bus check.
            base.VerifyClockTargets();            
        }

        protected override void RunSinglePinDRCs(CyPkIOCell iocell, bool hasRouteableOvt, bool hasSio, CyPkPinModel pinModel)
        {
            // Base single-pin DRCs run first, then the M0S8 pull-resistor check.
            base.RunSinglePinDRCs(iocell, hasRouteableOvt, hasSio, pinModel);

            CheckResistivePullUpDownSupported(iocell);
        }

        /// <summary>
        /// Reports a pin that needs an HSIOM pull but gets no help from a UDB. All of these must
        /// hold: the device has no UDB IP block, the pin drive mode is resistive, the pin input is
        /// unconnected, and its FB output feeds an FFB cell. Example: no UDB blocks, mode
        /// RES_PULL_UP, Input null, FB targets a macro cell and then an SCB cell; the SCB cell
        /// gives one message.
        /// </summary>
        private void CheckResistivePullUpDownSupported(CyPkIOCell ioCell )
        {
            // Any one of the three UDB IP block names with a hardware count above zero counts as
            // UDB use and disables the whole check.
            var xUdbsUsage = this.GetHwIPBlockCount("m0s8udbif") > 0 || this.GetHwIPBlockCount("m0s8udb") > 0 || this.GetHwIPBlockCount("mxudb") > 0;
            var pinResistive = ioCell.DriveMode == CyPkIOCell.DriveModes.RES_PULL_DOWN || ioCell.DriveMode == CyPkIOCell.DriveModes.RES_PULL_UP || ioCell.DriveMode == CyPkIOCell.DriveModes.RES_PULL_UP_DOWN;
            // The input counts as unconnected when there is no input signal or when that signal
            // has no source.
            bool pinInputNotConnected = ioCell.Input == null || ioCell.Input.Source == null;
            
            if (!xUdbsUsage)
            {
                if (pinResistive)
                {
                    // Without an FB signal there are no targets to inspect, so nothing is
                    // reported.
                    if (pinInputNotConnected && ioCell.FB != null)
                    {
                        foreach (var pt in ioCell.FB.Targets)
                        {
                            if (pt.Comp is CyPkFFBCell)
                            {
                                mpr.HSIOMNoPullUpDown(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, ioCell.Name, CyPkIOCell.UserFriendlyName(ioCell.DriveMode), pt.Comp.Name);
                                // Only the first FFB target is named, so each pin produces at most
                                // one message.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Edge-type DRQs are reported only on devices without m0s8udb hardware. When that block
        /// exists the check returns at once.
        /// </summary>
        private void VerifyDrqMode(ICollection<CyComp> drqs)
        {
            if (ChipParams.Device.IpBlocks.GetIPBlockInfo("m0s8udb").HwCount > 0)
            {
                return;
            }
            
            CyApp app = CyApp.Current;
            CyStsMsgMgr mgr = CyFitter.DsFitMsgMgr;
            string execName = app.ExecutableName;
            // The foreach casts each element to CyPkDrqCell, so the list must contain only DRQ
            // cells.
            foreach (CyPkDrqCell drq in drqs)
            {
                // Only EDGE-type requests are reported; any other type passes.
                if (drq.DrqType == CyPkDrqCell.DrqEdgeType.EDGE)
                {
                    mpr.DrqEdgeNotSupported(
                        mgr,
                        execName,
                        drq.Name
                        );
                }
            }            
        }

        /// <summary>
        /// Each SRSS cell's SsClk must come from a fixed divider of the clock block. Components
        /// that are not SRSS cells are skipped by the as-cast.
        /// </summary>
        private void VerifyFssClock(CyVector<CyComp> srsss)
        {
            foreach (CyComp comp in srsss)
            {
                CyM0S8SrssCell srssCell = comp as CyM0S8SrssCell;
                if (srssCell != null)
                {
                    var src = srssCell.SsClk;
                    // Nothing is reported when there is no clock cell or the SRSS clock input is
                    // unconnected.
                    if (ClockCell != null && src != null && !ClockBlockCell.IsFixedDivider(src))
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        mpr.InvalidFssClk(
                            CyFitter.DsFitMsgMgr,
                            app.ExecutableName,
                            src.Source.Name,
                            src.Source.Comp.Name, srssCell.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Checks three clock inputs of each TSS cell against the clock block's divider kinds. A
        /// missing clock cell or an unconnected input skips that input.
        /// </summary>
        private void VerifyTssClock(CyVector<CyComp> tsss)
        {
            foreach (CyComp comp in tsss)
            {
                var tssCell = comp as CyM0S8TssCell;
                if (tssCell != null)
                {
                    var seqSrc = tssCell.ClkSeq;
                    // The sequencer clock must come from a fixed divider.
                    if (ClockCell != null && seqSrc != null && !ClockBlockCell.IsFixedDivider(seqSrc))
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        mpr.InvalidTssSeqClk(
                            CyFitter.DsFitMsgMgr,
                            app.ExecutableName,
                            seqSrc.Source.Name,
                            seqSrc.Source.Comp.Name, tssCell.Name);
                    }

                    var adcSrc = tssCell.ClkAdc;
                    // The ADC clock follows the same rule as the sequencer clock.
                    if (ClockCell != null && adcSrc != null && !ClockBlockCell.IsFixedDivider(adcSrc))
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        mpr.InvalidTssAdcClk(
                            CyFitter.DsFitMsgMgr,
                            app.ExecutableName,
                            adcSrc.Source.Name,
                            adcSrc.Source.Comp.Name, tssCell.Name);
                    }

                    var txSrc = tssCell.TxSync;
                    if (ClockCell != null && txSrc != null && !ClockBlockCell.IsFixedDivider(txSrc))
                    {
                        // TxSync is looser than the other two inputs: a non-fixed source is
                        // rejected only when it is a UDB or UAB divider, and any other non-fixed
                        // source passes.
                        if (ClockBlockCell.IsUdbDivider(txSrc) || ClockBlockCell.IsUabDivider(txSrc))
                        {
                            CyApp app = CyApp.GetCurrentApp();
                            mpr.InvalidTssTxSyncClk(
                                CyFitter.DsFitMsgMgr,
                                app.ExecutableName,
                                txSrc.Source.Name,
                                txSrc.Source.Comp.Name, tssCell.Name);
                        }
                    }
                }
            }
        }
        #endregion Verification

        #region HW Mapping

        #region Special Signals

        /// <summary>
        /// Each recognised key in m_globalSignalRefs is mapped to one internal signal owned by a
        /// system cell. That signal is created once and reused for every later reference. All
        /// targets of the design signals listed under the key are then moved onto it. Keys not
        /// listed below are ignored.
        /// </summary>
        protected override void AssignGlobalSignals()
        {
            foreach (string key in m_globalSignalRefs.Keys)
            {
                // signalIsValid stays false for unknown keys, which skips the rewiring step for
                // them.
                bool signalIsValid = false;
                CySignal assignSignal = null;

                switch (key)
                {
                    case "F6FE8012-9DE3-4570-93F9-DA5FFB29BBD9": // PINT_OUT
                        signalIsValid = true;
                        // Reading SrssCell creates the SRSS cell on first use, so a system cell
                        // exists only when one of its signals is referenced.
                        if (SrssCell.PwrInterrupt == null)
                        {
                            // GetUniqueName keeps the requested name from clashing with existing
                            // names. The signal is INTERNAL because no pin drives it.
                            CyName name = m_mapped.NameMgr.GetUniqueName("PM_INT_OUT");
                            SrssCell.PwrInterrupt = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        }
                        assignSignal = SrssCell.PwrInterrupt;
                        break;
                    case "1563FAA8-0748-4a1c-9785-CED309984BE3": // WDT_INT_OUT
                        signalIsValid = true;
                        if (SrssCell.WdtInterrupt == null)
                        {
                            CyName name = m_mapped.NameMgr.GetUniqueName("WDT_INT_OUT");
                            SrssCell.WdtInterrupt = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        }
                        assignSignal = SrssCell.WdtInterrupt;
                        break;
                    case "8B1C52E8-24D9-4f49-85F1-A0F232A9EAD9": // SPCIF_INT_OUT
                        signalIsValid = true;
                        if (CpussCell.SpcifInterrupt == null)
                        {
                            CyName name = m_mapped.NameMgr.GetUniqueName("SPCIF_INT_OUT");
                            CpussCell.SpcifInterrupt = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        }
                        assignSignal = CpussCell.SpcifInterrupt;
                        break;
                    case "DC586B87-FEC3-48AA-B2AE-2993C7E7B16F": // DMA_OUT
                        signalIsValid = true;
                        if (CpussCell.DmaInterrupt == null)
                        {
                            CyName name = m_mapped.NameMgr.GetUniqueName("DMA_OUT");
                            CpussCell.DmaInterrupt = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        }
                        assignSignal = CpussCell.DmaInterrupt;
                        break;
                    case "C8E58364-D9E8-4b54-A65E-DECBB1C89736": // LPCOMP_INT_OUT
                        signalIsValid = true;
                        if (LPCompBlockCell.Interrupt == null)
                        {
                            CyName name = m_mapped.NameMgr.GetUniqueName("LPCOMP_INT_OUT");
                            LPCompBlockCell.Interrupt = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        }
                        assignSignal = LPCompBlockCell.Interrupt;
                        break;
                    case "2DA17229-2DBE-4028-94E8-28BEFC935140": // CTB_INT_OUT
                        signalIsValid = true;
                        // The CTB and UAB interrupt keys both attach to PASS block 0. The CTBm key
                        // further down uses PASS block 1.
                        if (PassBlock0Cell.InterruptCtbs == null)
                        {
                            CyName name = m_mapped.NameMgr.GetUniqueName("CTB_INT_OUT");
                            PassBlock0Cell.InterruptCtbs = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        }
                        assignSignal = PassBlock0Cell.InterruptCtbs;
                        break;
                    case "E13172CA-1BE9-4749-8DFE-60554B72AF87": // GANGED_PICU_OUT
                        signalIsValid = true;
                        if (IossCell.Interrupt == null)
                        {
                            CyName name = m_mapped.NameMgr.GetUniqueName("GANGED_PICU_OUT");
                            IossCell.Interrupt = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        }
                        assignSignal = IossCell.Interrupt;
                        break;
                    case "2811FB11-39BA-4428-B32C-B81D30913CBE": // UAB_INT_OUT
                        signalIsValid = true;
                        if (PassBlock0Cell.InterruptUabs == null)
                        {
                            CyName name = m_mapped.NameMgr.GetUniqueName("UAB_INT_OUT");
                            PassBlock0Cell.InterruptUabs = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        }
                        assignSignal = PassBlock0Cell.InterruptUabs;
                        break;
                    case "7B2E145C-E366-4278-8F1E-F71F55A2C199": // WCO_INT_OUT
                        signalIsValid = true;
                        if (WcoCell.Interrupt == null)
                        {
                            CyName name = m_mapped.NameMgr.GetUniqueName("WCO_INT_OUT");
                            WcoCell.Interrupt = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        }
                        assignSignal = WcoCell.Interrupt;
                        break;
                    case "8A5D328C-7128-4AAA-8E13-20993AD0776E": // EXCO_INT_OUT
                        signalIsValid = true;
                        if (ExcoCell.Interrupt == null)
                        {
                            CyName name = m_mapped.NameMgr.GetUniqueName("EXCO_INT_OUT");
                            ExcoCell.Interrupt = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        }
                        assignSignal = ExcoCell.Interrupt;
                        break;
                    case "88F3F3B6-0A64-4849-B7B6-FC8ADA1C3746": // CTBm_PASS1_INT_OUT
                        signalIsValid = true;
                        if (PassBlock1Cell.InterruptCtbs == null)
                        {
                            CyName name = m_mapped.NameMgr.GetUniqueName("CTBm_PASS1_INT_OUT");
                            PassBlock1Cell.InterruptCtbs = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        }
                        assignSignal = PassBlock1Cell.InterruptCtbs;
                        break;
                    default:
                        break;
                }

                // Rewiring happens once per key, after the switch has chosen the target signal.
                if (signalIsValid)
                {
                    // NonNull skips null entries in the reference list.
                    foreach (CySignal oldSignal in m_globalSignalRefs[key].NonNull)
                    {
                        // Targets are copied first because the rewiring below moves ports off
                        // oldSignal, which would change the list being iterated.
                        CyVector<CyPort> targets = new CyVector<CyPort>(oldSignal.Targets);
                        foreach (CyPort port in targets.NonNull)
                        {
                            // Macro cells must swap the input inside their own logic through
                            // ReplaceInput, not just have a port reassigned.
                            if (port.Comp is CyPkMacroCell)
                            {
                                CyPkMacroCell macro = port.Comp as CyPkMacroCell;

                                //M0S8 has some special signals that are consumed by logic but don't match up to any existing hardware.
                                //We need to create a special source to represent these.
                                macro.ReplaceInput(oldSignal, assignSignal);
                            }
                            else
                            {
                                // Any other component just has its port repointed at the shared
                                // signal.
                                port.Signal = assignSignal;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks every bonded pad of the package. A pad is burned when the system model reserves
        /// it, and it can be burned again with the clock model's reason when clocks also reserve
        /// it.
        /// </summary>
        protected override void CheckSystemDWR()
        {
            CyDWRMgr dwrSystem = DB.DWRMgr;
            var systemModel = dwrSystem.GetResourceModel<CyM0S8SystemModel>(CyResourceType.SYSTEM_RESOURCES);
            var pinModel = dwrSystem.GetResourceModel<CyHobtoPinModel>(CyResourceType.PINS);
            var clockModel = dwrSystem.GetResourceModel<CyM0S8ClockModel>(CyResourceType.CLOCK);
            foreach (CyPad pad in pinModel.PinPackage.BondedPads)
            {
                string systemReason;
                // systemReason is an out value here and is overwritten by the clock query below.
                if (systemModel.IsReservedForSystem(pad, out systemReason))
                {
                    // Whatever the system model's reason text says, this pad is burned with the
                    // SWDDebugEnabled reason.
                    m_mapped.Chip.BurnPad(pad, CyPkIOBox.BurnReason.SWDDebugEnabled);
                }
                CyPkIOBox.BurnReason clockReason;
                // The clock model returns its own BurnReason, and that reason is passed to BurnPad
                // as given.
                if (clockModel.ReservedForClockUse(pad, out systemReason, out clockReason))
                {
                    m_mapped.Chip.BurnPad(pad, clockReason);
                }
            }
        }
        #endregion Special Signals

        #region Design Wide References
        /// <summary>
        /// Finds the first VREF cell whose GUID matches the literal below. It puts a newly named
        /// CyP4PRefCell in its place that takes over its output signal, then destroys the original.
        /// With no match the design is left unchanged.
        /// </summary>
        protected override void CreateDesignWideReference()
        {
            CyPkVrefCell circuit = null;
            foreach (CyComp c in m_mapped.CompMgr)
            {
                CyPkVrefCell vRef = c as CyPkVrefCell;
                if (vRef != null)
                {
                    // The GUID is compared as text, ignoring case, so the case in which
                    // Guid.ToString writes hex digits does not matter.
                    if (vRef.Id.Guid.ToString().Equals(
                        "8033E1AF-BF3E-4071-8785-2960FD1E3424",
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        circuit = vRef;
                        // Only the first matching cell is replaced, and any later match is left in
                        // place.
                        break;
                    }
                }
            }

            if (circuit != null)
            {
                CyName name = DB.NameMgr.GetUniqueName("DralaLixWideVoltageReference");
                CyP4PRefCell c = new CyP4PRefCell(m_mapped, name);
                // The output signal is given to the new cell before DestroyComp removes the old
                // one, so the consumers of Out keep a driver.
                c.Vout = circuit.Out;
                DestroyComp(circuit);
            }
        }
        #endregion Design Wide References

        #region Clocks

        /// <summary>
        /// Returns null when the base clock cell is missing or is not an M0S8 clock block, because
        /// of the as-cast.
        /// </summary>
        public CyM0S8ClockBlockCell ClockBlockCell
        {
            get { return m_clkCell as CyM0S8ClockBlockCell; }
        }

        /// <summary>
        /// Null until CreateGlobalClockCell has run.
        /// </summary>
        public override CyM0S8ClockGenBlockCell ClockGenBlockCell
        {
            get { return m_clkGenCell; }
        }

        /// <summary>
        /// Pre-Hobto devices get the SRSS-based clock block and all other devices get the
        /// PERI-based one. Both take m_clkGenCell, so the generator must exist before this is
        /// called.
        /// </summary>
        private CyM0S8ClockBlockCell CreateClockBlockCell()
        {
            if( CyDcUtils.IsPreHobto(m_mapped.Chip.DeviceNode) )
                return new CyM0S8SrssClockBlockCell(m_mapped, CreateUniqueName(null, "ClockBlock"), m_clkGenCell);

            return new CyM0S8PeriClockBlockCell(m_mapped, CreateUniqueName(null, "ClockBlock"), m_clkGenCell);
        }

        /// <summary>
        /// Builds the generator and clock block cells, then walks every clock in the DWR clock
        /// model. Broadcast and routed clocks are skipped. Each LOCAL clock gets an internal
        /// signal, is tied to a clock block port by its ID, and is passed to AddClockInfo. Any
        /// other scope fails a trace assertion. Digital broadcast clocks get their signals at the
        /// end, parent before child.
        /// </summary>
        protected override void CreateGlobalClockCell()
        {
            // Create the signals that we will use to drive the clock networks.
            GatherAndCreateClockDriverSignals();

            // The generator is created before CreateClockBlockCell, which receives it.
            m_clkGenCell = new CyM0S8ClockGenBlockCell(m_mapped, CreateUniqueName(null, "ClockGenBlock"), "m0s8clockgenblockcell");
            // The generator has no owner and is carried by PERI FFB 0.
            m_clkGenCell.Owner = null;
            m_clkGenCell.Carrier = m_mapped.Chip.GetFFBAt(CyPkFFBLocation.FFBType.PERI, 0);

            m_clkCell = CreateClockBlockCell();
            // Hard cast: if the clock block's definition is not the M0S8 one, this throws an
            // InvalidCastException.
            CyM0S8CompDefClockBlockCell compDef = (CyM0S8CompDefClockBlockCell)ClockBlockCell.MyCompDef;
            // Registers the block through the base ClockCell property, the same object that
            // ClockBlockCell returns cast.
            m_mapped.RegisterClockBlock(ClockCell);
            CyDWRMgr dwr = DB.DWRMgr;
            CyM0S8ClockModel clockModel = dwr.GetResourceModel<CyM0S8ClockModel>(CyResourceType.CLOCK);
            IEnumerable<string> ids = clockModel.ClockIDs;
            CyM0S8ClockBlockCell cell = ClockBlockCell;
            foreach (var clock in ids)
            {
                var info = clockModel.GetClockInfoQueryByID(clock);

                // When the model treats HALFSYSCLK as a buffer, only its info is stored: it gets
                // no signal and no AddClockInfo entry. Otherwise, if its scope is LOCAL, it
                // reaches the HALFSYSCLK case below and is wired like the other clocks.
                if (info.Id == "F0E37851-1284-42a2-B1DB-9D4E0792717A" && clockModel.HalfSysClkIsBuffer) // HALFSYSCLK
                {
                    cell.HALFSYSCLKInfo = (CyM0S8ClockInfoHALFSYSCLK)info;
                    continue;
                }

                switch (info.Scope)
                {
                    case CyClockScope.ANALOG_BROADCAST:
                    case CyClockScope.DIGITAL_BROADCAST:
                    case CyClockScope.ROUTE:
                        {
                            // continue also skips AddClockInfo and the trace failure at the end of
                            // the loop body.
                            continue;
                        }
                    case CyClockScope.LOCAL:
                    {
                        // The signal name is the clock cell name, an underscore, then the clock's
                        // netlist name. For a cell named ClockBlock and netlist name IMO the
                        // request is ClockBlock_IMO, made unique.
                        CyName name = CreateUniqueName(null, ClockCell.Name.Value + "_" + info.NetlistName);
                        // A signal is created for every LOCAL clock, even those below that never
                        // connect it to a port.
                        var sig = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        switch (info.Id)
                        {
                            case "A8C3204D-9BE8-4092-97CC-B0B247063044": // IMO
                                cell.ImoInfo = info as CyM0S8ClockInfoIMO;
                                cell.SetSignal(sig, compDef.ClkIMO);
                                break;
                            case "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5": // EXTCLK
                                cell.ExtInfo = info as CyM0S8ClockInfoEXTCLK;
                                cell.SetSignal(sig, compDef.ClkEXT);
                                break;
                            case "AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171": // ECO
                                cell.EcoInfo = info as CyM0S8ClockInfoECO;
                                cell.SetSignal(sig, compDef.ClkECO);
                                break;
                            case "4A9DE5A6-9EF0-42af-BC8C-37DA5E390898": // PLL0
                                cell.Pll0Info = info as CyM0S8ClockInfoPLL0;
                                cell.SetSignal(sig, compDef.ClkPLL0);
                                break;
                            case "3CF048D2-8DE2-48ce-836E-C46FE3B10287": // PLL1
                                cell.Pll1Info = info as CyM0S8ClockInfoPLL1;
                                cell.SetSignal(sig, compDef.ClkPll1);
                                break;
                            case "FB066572-3C6A-4af1-9D7F-D812A1E61DCD": // DPLL
                                cell.DpllInfo = info as CyM0S8ClockInfoDPLL;
                                cell.SetSignal(sig, compDef.ClkDPLL);
                                break;
                            // The four mux selector cases only store their info and give the new
                            // signal no port on the clock block.
                            case "13A80296-70D5-4f89-B0D3-510602484A50": // DIRECTSEL
                                cell.DirectSelInfo = info as CyM0S8ClockInfoMux;
                                break;
                            case "25052E45-97E1-4618-A621-47712D88CDFB": // PLL0SEL
                                cell.Pll0SelInfo = info as CyM0S8ClockInfoMux;
                                break;
                            case "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2": // PLL1SEL
                                cell.Pll1SelInfo = info as CyM0S8ClockInfoMux;
                                break;
                            case "E08F1AEE-48D4-466e-B1C4-06141E81C5F4": // DPLLSEL
                                cell.DpllSelInfo = info as CyM0S8ClockInfoMux;
                                break;
                            case "D231CDB6-1E83-48bf-9FBA-0584D07512BE": // ILO
                                cell.IloInfo = info as CyM0S8ClockInfoILO;
                                cell.SetSignal(sig, compDef.ClkILO);
                                break;
                            case "238B4C77-851C-44d4-8040-C396F09E3440": // WCO
                                cell.WcoInfo = info as CyM0S8ClockInfoWCO;
                                cell.SetSignal(sig, compDef.ClkWCO);
                                break;
                            case "9A908CA6-5BB3-4db0-B098-959E5D90882B": // LFCLK
                                cell.LFCLKInfo = info as CyM0S8ClockInfoLFCLK;
                                cell.SetSignal(sig, compDef.ClkLFCLK);
                                break;
                            case "413DE2EF-D9F2-4233-A808-DFAF137FD877": // HFCLK
                                // HFCLK is the one clock here whose signal is promoted to a global
                                // clock before being connected.
                                sig.MakeGlobalClock();
                                cell.HFCLKInfo = info as CyM0S8ClockInfoHFCLK;
                                cell.SetSignal(sig, compDef.ClkHFCLK);
                                break;
                            case "5A84F528-323D-4eda-8141-58D504D70A4B": // SYSCLK
                                cell.SYSCLKInfo = info as CyM0S8ClockInfoSYSCLK;
                                cell.SetSignal(sig, compDef.ClkSYSCLK);
                                break;
                            case "F0E37851-1284-42a2-B1DB-9D4E0792717A": // HALFSYSCLK
                                cell.HALFSYSCLKInfo = info as CyM0S8ClockInfoHALFSYSCLK;
                                cell.SetSignal(sig, compDef.ClkHALFSYSCLK);
                                break;
                            default:
                                // A digital-signal clock reuses its parent's source-only signal,
                                // not the new one. That signal goes on DsiOut at the position of
                                // the clock's ID in CyM0S8ClockInfoDigSig.GUIDS; an ID at GUIDS[2]
                                // lands on DsiOut index 2. Three things are needed: the parent is
                                // found, the parent has a source-only signal, and the ID is in the
                                // table.
                                if (info is CyM0S8ClockInfoDigSig)
                                {
                                    ICyClockInfoQuery parent;
                                    CySignal source;
                                    // A null SrcClkID becomes an empty-string lookup, which avoids
                                    // passing null to the query.
                                    if ((parent = clockModel.GetClockInfoQueryByID(info.SrcClkID ?? "")) != null
                                        && (source = GetSourceOnlySig(parent)) != null 
                                        && -1 != Array.IndexOf(CyM0S8ClockInfoDigSig.GUIDS, info.Id))
                                    {
                                        cell.SetSignal(source, compDef.DsiOut, Array.IndexOf(CyM0S8ClockInfoDigSig.GUIDS, info.Id));
                                    }
                                    else if (info.Enabled)
                                    {
                                        CyApp app = CyApp.Current;
                                        mpr.UnknownClockSource(CyFitter.DsFitMsgMgr, app.ExecutableName, info.SrcClkName, info.DisplayName); 
                                    }
                                }
                                else if (DB.DWRMgr.GetResourceModel<CyM0S8ClockModel>(CyResourceType.CLOCK).HasRoutedOutputClocks)
                                {
                                    // Routed DSI inputs are wired only on devices with m0s8srssv2
                                    // hardware. DSI direct goes to DsiIn 0, PLL1 to 1, PLL0 to 2
                                    // and DPLL to 3. The three PLL variants also require that some
                                    // local clock references them.
                                    if( m_devNode.IpBlocks.GetIPBlockInfo( "m0s8srssv2" ).HwCount > 0 )
                                    {
                                        if (info is CyM0S8ClockInfoDsiDirect)
                                        {
                                            cell.DsiInfoSrssDirect = info as CyM0S8ClockInfoDsiDirect;
                                            cell.SetSignal(sig, compDef.DsiIn, 0);
                                        }
                                        else if (info is CyM0S8ClockInfoDsiPLL1 && IsClkReferencedByLocalClk(clockModel, info.Id))
                                        {
                                            cell.DsiInfoSrssPll1 = info as CyM0S8ClockInfoDsiPLL1;
                                            cell.SetSignal(sig, compDef.DsiIn, 1);
                                        }
                                        else if (info is CyM0S8ClockInfoDsiPLL0 && IsClkReferencedByLocalClk(clockModel, info.Id))
                                        {
                                            cell.DsiInfoSrssPll0 = info as CyM0S8ClockInfoDsiPLL0;
                                            cell.SetSignal(sig, compDef.DsiIn, 2);
                                        }
                                        else if (info is CyM0S8ClockInfoDsiDPLL && IsClkReferencedByLocalClk(clockModel, info.Id))
                                        {
                                            cell.DsiInfoSrssDpll = info as CyM0S8ClockInfoDsiDPLL;
                                            cell.SetSignal(sig, compDef.DsiIn, 3);
                                        }
                                    }
                                }
                                break;
                        }
                        // Every LOCAL clock reaches this point, including mux selectors and
                        // unresolved digital-signal clocks, and is recorded with the signal
                        // created above.
                        AddClockInfo(info, sig);
                        continue;
                    }
                }
                // Reached only for a scope value that none of the switch cases handle.
                System.Diagnostics.Trace.Fail("unknown clock scope");                
            }  //foreach (var clock in ids)
            
            // Runs after every local clock signal exists, so source links can be rebuilt against
            // them.
            ReEstablishClockSources();

            {
                // Collects the digital broadcast clocks and creates their signals in dependency
                // order. Each pass scans from the front for the first pending clock whose source
                // is not itself pending, then creates its signal and removes it. Example: pending
                // [A, B] with A sourced from B, and B with no source. Pass 1 skips A because B is
                // pending and picks B. Pass 2 picks A.
                var localClkIDs = new List<ICyClockInfoQuery>();
                foreach (var c in ids)
                {
                    var k = clockModel.GetClockInfoQueryByID(c);
                    if (k.Scope == CyClockScope.DIGITAL_BROADCAST)
                        localClkIDs.Add(k);
                }
                while (localClkIDs.Count != 0)
                {
                    // Despite its name, numResolved is the index of the candidate being examined
                    // in this pass.
                    int numResolved = 0;
                    var clk = localClkIDs[numResolved];
                    ICyClockInfoQuery parent = null;
                    if (clk.HasSrcClk)
                        parent = clockModel.GetClockInfoQueryByID(clk.SrcClkID);
                    // The inner loop moves to the next candidate each time the current one's
                    // parent is still pending.
                    while (clk.HasSrcClk && parent != null)
                    {
                        if (localClkIDs.Contains(parent))
                        {
                            numResolved++;
                            if (numResolved < localClkIDs.Count)
                            {
                                clk = localClkIDs[numResolved];
                                parent = clk.HasSrcClk ? clockModel.GetClockInfoQueryByID(clk.SrcClkID) : null;
                            }
                            else
                            {
                                // Every remaining candidate had a pending parent, so nothing is
                                // chosen in this pass.
                                clk = null;
                                parent = null;
                            }
                        }
                        else
                        {
                            // The parent is outside the pending list, either already given a
                            // signal or not a digital broadcast clock, so this candidate is
                            // accepted.
                            parent = null;
                        }
                    }
                    if (clk != null)
                    {
                        CyName name = CreateUniqueName(null, ClockCell.Name.Value + "_" + clk.NetlistName);
                        var sig = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        AddClockInfo(clk, sig);
                        // Removing the chosen clock lets its children qualify on the next pass.
                        localClkIDs.Remove(clk);
                    }
                }
            }
        }

        /// <summary>
        /// Cleans up the clock netlist, then binds clocks to hardware. Existing clocks are matched
        /// to clock generator slots or hooked up through the generator. Remaining clocks not scoped
        /// LOCAL or ROUTE are grouped and assigned on the clock block. Each assigned group's clock
        /// cell is destroyed. Finally UDB clock-enable and routed-clock fixups run inside a report
        /// bookmark section.
        /// </summary>
        protected override void CreateGlobalClocks()
        {
            CyPrintStyle style = new CyPrintStyle();
            style.IncrIndent();

            // Source links are rebuilt again because earlier passes may have changed the netlist
            // since CreateGlobalClockCell.
            ReEstablishClockSources();

            // Cleanup logic removing dummy links to route clock
            EliminateDirectClocks();

            // Reorder the clocks, specifically to ensure flop barriers.
            ReorderClocks();

            // Get rid of divided clocks with non-divided clocks on clock terminals.
            AbsorbAtClockTerminals();

            // Get rid of divided clocks with non-divided clocks on clock enable terminals.
            AbsorbAtClockEnableTerminals();

            // Reset terminals are absorbed after the clock and clock-enable passes.
            AbsorbAtResetTerminals();

            // Unused cells are removed before selection so that dead clock targets are not
            // assigned hardware.
            RemoveUnusedCells(true);
            // Opens the Global Clock Selection section of the report; WriteEnd closes it at the
            // end of the method.
            CyBookmarkWriter writer = new CyBookmarkWriter(m_rpt);
            writer.WriteStart("Global Clock Selection");

            List<CyMapperClockInfo> invalidClocks = new List<CyMapperClockInfo>();
            foreach (CyMapperClockInfo clock in m_clkInfos)
            {
                ICyClockInfoQuery clockInfo = clock.Info;

                // Existing clocks are tied to the clock generator; other clocks go through divider
                // assignment further down.
                if (clockInfo is CyClockInfo2Existing)
                {
                    CyPkIOCell clkOut;

                    var clkModel = DB.DWRMgr.GetResourceModel<CyM0S8ClockModel>(CyResourceType.CLOCK);
                    bool genMatched = false;

                    // Every generator slot is compared, so more than one slot can match the same
                    // input signal.
                    for (int i = 0; i < DB.MappedDesign.Chip.Params.NumDigitalClocks; i++)
                    {
                        CySignal genClkSig = ClockGenBlockCell.GetSignal(m_clkGenCell.MyCompDef.GenClkIn, i);

                        if (genClkSig == clock.InSignal)
                        {
                            // Make syncs match
                            if (ClockGenBlockCell.GetClockInfo(i).IsSynchronous(clkModel) == clockInfo.IsSynchronous(clkModel))
                            {
                                genMatched = true;

                                CySignal genClkOut = ((CyComp)ClockGenBlockCell).GetSignal(m_clkGenCell.MyCompDef.GenClkOut,
                                                                                           i);

                                // Each reassignment takes the port off OutSignal, so the loop
                                // always handles Targets[0] until no targets are left.
                                while (clock.OutSignal.NumTargets > 0)
                                {
                                    CyPort port = clock.OutSignal.Targets[0];

                                    if (port.Comp is CyPkMacroCell)
                                    {
                                        (port.Comp as CyPkMacroCell).ReplaceInput(clock.OutSignal, genClkOut, true);
                                    }
                                    else
                                    {
                                        // Non-macro ports are moved straight onto the generator
                                        // output.
                                        port.Signal = genClkOut;
                                    }
                                }
                            }
                            else
                            {
                                mpr.ClkGenNonmatchingSync(CyFitter.DsFitMsgMgr, m_appName, clock.InSignal.Name, clockInfo.NetlistName, ClockGenBlockCell.GetClockInfo(i).NetlistName);
                            }
                        }
                    }

                    // If the clock comes from an IO cell with a logical port, every other output
                    // pin of that port is reported as a second source of the clock input.
                    if ((clkOut = clock.InSignal.Source.Comp as CyPkIOCell) != null
                        && clkOut.LogicalPort != null)
                    {
                        foreach (CyPkIOCell ioCell in clkOut.LogicalPort.PaOutputPins)
                        {
                            if (ioCell != clkOut)
                                mpr.PinInputClockInputMultipleSources(CyFitter.DsFitMsgMgr, m_appName,
                                    clkOut.LogicalPort.Name, ioCell.Name, clockInfo.DisplayName);
                        }
                    }

                    // Without a matching slot, the generator connects the clock's input and output
                    // signals itself.
                    if (!genMatched)
                    {
                        ClockGenBlockCell.HookUpClockSigs(clock.InSignal, clock.OutSignal, clockInfo as CyHobtoClockInfo);
                    }
                }
                else if (clockInfo.Scope != CyClockScope.LOCAL && clockInfo.Scope != CyClockScope.ROUTE)
                {
                    // Clocks that are neither existing, LOCAL nor ROUTE must get a clock block
                    // divider in the loop below.
                    invalidClocks.Add(clock);
                }
            }

            // Declared outside the check below so the grouping loop can use it; it stays null on
            // devices where the check is skipped.
            CyMapperClockInfo csd1ClockRef = null;

            // HW peripheral is absent on M0S8.
            if (!(m_devNode.IpBlocks.GetIPBlockInfo("m0s8peri").HwCount > 0))
            {
                CyMapperClockInfo csd2ClockRef = null;


                // find the csd clocks (if they exist)
                foreach (var mapperClockInfo in invalidClocks)
                {
                    // If several clocks drive CSD pins, the last one found for each pin is kept.
                    switch (GetCSDv1ClockInput(mapperClockInfo))
                    {
                        case CSDv1_Clock.CLOCK1:
                            csd1ClockRef = mapperClockInfo;
                            break;
                        case CSDv1_Clock.CLOCK2:
                            csd2ClockRef = mapperClockInfo;
                            break;
                        default:
                            // continue and break behave the same here, since the switch is the
                            // last statement in the loop.
                            continue;
                    }
                }

                // put the csd clocks to the beginning of the list if they exist (as we want them to have
                // lower clock indices)
                if (csd2ClockRef != null)
                {
                    // Only the CLOCK2 clock moves to the front. The CLOCK1 clock joins its group
                    // through the csd1ClockRef test in the grouping loop. Example: [X, C1, C2]
                    // becomes [C2, X, C1], and the first group is C2 plus C1.
                    invalidClocks.Remove(csd2ClockRef);
                    invalidClocks.Insert(0, csd2ClockRef);
                }
            }

            //Assign chip clocks to clock inputs to the clkCell
            while (invalidClocks.Count > 0)
            {
                // Each pass starts a group from the first unassigned clock.
                int i = 0;
                CyMapperClockInfo clock = invalidClocks[i];
                List<CyM0S8ClockSignalInfo> clocks = new List<CyM0S8ClockSignalInfo>();
            
                clocks.Add(GetSignalsForClock(clock));
                i++;

                //Group related clocks together. We will need to allocate space for sync->async sources. These clocks need to be assigned together.
                for (; i < invalidClocks.Count; i++)
                {
                    // A clock joins the group when its source is the clock most recently added, or
                    // when it is the CSD CLOCK1 clock.
                    if (invalidClocks[i].Info.SrcClkID == clock.Info.Id ||
                        (object) invalidClocks[i] == csd1ClockRef) //also group csd1 clock (if exist) with the others
                    {
                        // Moving clock forward makes the group a chain, where each later member
                        // must be sourced from the previous member, not from the first.
                        clock = invalidClocks[i];
                        clocks.Add(GetSignalsForClock(clock));
                    }
                }

                // The whole group is assigned at once. On failure the method returns immediately
                // and none of the steps below run.
                if (!ClockBlockCell.AssignClock(clocks, m_mapped, m_rpt))
                {
                    return;
                }

                foreach (CyM0S8ClockSignalInfo signalInfo in clocks)
                {
                    // Removing every group member guarantees the outer loop moves forward.
                    invalidClocks.Remove(signalInfo.ClockInfo);

                    //This clock has been resolved. We don't need the clockCell anymore since it will go to waste and
                    //just generate analog DRCs.
                    DestroyComp(signalInfo.ClockInfo.ClkCell);
                }
            }

            // All clock records have been handled here, so the list is emptied.
            m_clkInfos.Clear();

            RemapUDBClockEnableCells();
            ResolveUDBRoutedClocks();

            writer.WriteEnd();
        }
        
        /// <summary>
        /// Splits clk's output signal by target type. FFB clock ports get their own signals keyed
        /// by hardware clock index, all digital clock ports share one signal, and all analog clock
        /// ports share another. Any other port is reported and disconnected. The result also flags
        /// whether a divided clock is aligned to this clock.
        /// </summary>
        private CyM0S8ClockSignalInfo GetSignalsForClock(CyMapperClockInfo clk)
        {
            CySignal sig = clk.OutSignal;
            CySignal dig = null;
            CySignal anlg = null;
            CyDictionary<int, CySignal> hw = new CyDictionary<int, CySignal>();

            var clockDist = m_mapped.Chip.Params.ClockDistribution;

            // Records FFB types already reported as short of clocks, so each type gives only one
            // message.
            CySet<CyPkFFBLocation.FFBType> complainedAbout = new CySet<CyPkFFBLocation.FFBType>();

            // Only feedback-type fixed-function clock locations are used to build the lookup.
            IEnumerable<CyPClkLocation> ffClocks = m_mapped.Chip.Params.ClockDistribution.GetFFClockLocations(CyPClkDistribution.ClockType.Feedback);

            // dictionary of blockType + signalName -> list of block indices
            // each list of block indices can be structured as a queue (ie. can poll from the front of the list).
            Dictionary<string, List<int>> signalNameToBlockIdx = new Dictionary<string, List<int>>();
            // Builds a queue of block indices for each key, in the order the locations are
            // enumerated.
            foreach (var location in ffClocks)
            {
                // The key is the block type followed directly by the signal name. This must match
                // the key built below from an FFB port's type and port name.
                var key = location.BlockType + location.SignalName;
                List<int> blockIndices;

                if (signalNameToBlockIdx.TryGetValue(key, out blockIndices) == false)
                {
                    signalNameToBlockIdx[key] = blockIndices = new List<int>();
                }

                blockIndices.Add((int)location.BlockIndex);
            }

            // Every branch below moves the port off sig, which is what lowers NumTargets and ends
            // the loop.
            while (sig.NumTargets > 0)
            {
                var port = sig.Targets[0];
                var ffbPortDef = port.Comp.CompDef as CyPkFFBCompDef;

                // Ports on components that are not FFBs get string.Empty as their key.
                var key = ffbPortDef == null ? string.Empty : ffbPortDef.FFBType + port.PortDef.Name;

                List<int> blockIndices;
                if (signalNameToBlockIdx.TryGetValue(key, out blockIndices))
                {
                    int index;
                    bool inUse;

                    // Blocks are taken from the front of the queue until one maps to a clock index
                    // that is neither a fixed-function clock already on the clock block nor
                    // already claimed in hw. Example: queue [0, 1] where block 0's index is taken;
                    // block 1 is tried next and, if free, is used.
                    do
                    {
                        // index on the current FFB instance
                        int blockIdx = blockIndices[0];
                        blockIndices.RemoveAt(0);

                        // if that was the last existing FFB instance we remove the key from the dict
                        if (blockIndices.Count == 0)
                        {
                            // Once a key's queue is empty it is dropped, so later ports with that
                            // key fall to the digital or analog branches.
                            signalNameToBlockIdx.Remove(key);
                        }

                        // convert the block index to a clock index (effectively deviceInfo clk resources)
                        index = m_mapped.Chip.Params.GetFFClockIdx(ffbPortDef.FFBType, blockIdx, port.PortDef.Name);

                        // A negative index is never treated as in use; only indices of zero and
                        // above are checked.
                        inUse = (index >= 0) && (ClockBlockCell.GetFixedFunctionClockInfo(index) != null || hw.ContainsKey(index));
                    } while (blockIndices.Count > 0 && inUse);

                    // Even the last candidate was taken: the FFB type is reported once and the
                    // port is disconnected.
                    if (!inUse)
                    {
                        // The name adds _ff and the clock index to the base signal's name, so
                        // index 3 gives an _ff3 suffix.
                        var name = CreateUniqueName(sig, "_ff" + index);
                        hw[index] = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                        port.Signal = hw[index];
                    }
                    else
                    {
                        if (!complainedAbout.Contains(ffbPortDef.FFBType))
                        {
                            complainedAbout.Add(ffbPortDef.FFBType);

                            mpr.TooManyFFBClocks(CyFitter.DsFitMsgMgr, m_appName, ffbPortDef.FFBType.ToString());
                        }

                        port.Signal = null;
                    }
                }
                else if (port.PortDef.IsDigitalClockPort)
                {
                    // A single digital signal is created on first need and shared by every digital
                    // clock port of this clock.
                    if (dig == null)
                    {
                        var name = CreateUniqueName(sig, "_digital");
                        dig = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                    }

                    if (port.Comp is CyPkMacroCell)
                    {
                        (port.Comp as CyPkMacroCell).ReplaceInput(sig, dig, true);
                    }
                    else
                    {
                        port.Signal = dig;
                    }
                }
                else if (port.PortDef.IsAnalogClockPort)
                {
                    // Analog clock ports share one signal in the same way.
                    if (anlg == null)
                    {
                        var name = CreateUniqueName(sig, "_analog");
                        anlg = m_mapped.SigMgr.Create(name, CySignalType.INTERNAL);
                    }

                    if (port.Comp is CyPkMacroCell)
                    {
                        (port.Comp as CyPkMacroCell).ReplaceInput(sig, anlg, true);
                    }
                    else
                    {
                        port.Signal = anlg;
                    }
                }
                else
                {
                    // A port that is neither an FFB clock nor a digital or analog clock port
                    // cannot take this clock. It is reported and cut off.
                    mpr.InvalidClockConn(CyFitter.DsFitMsgMgr, m_appName, clk.Info.DisplayName,
                        port.Comp.Name.Value, port.PortDef.Name);    
                    
                    port.Signal = null;
                }
            }


            bool haveDeriveClock = false;
            // Any divided clock record in m_clkInfos that is aligned to this clock sets the flag,
            // and the search stops at the first one.
            foreach (CyMapperClockInfo mapperClockInfo in m_clkInfos)
            {
                var i = mapperClockInfo.Info as CyClockInfo2DividedClk;

                if (i != null)
                {
                    if (i.AlignedClkID == clk.Info.Id)
                    {
                        haveDeriveClock = true;

                        break;
                    }
                }
            }

            return new CyM0S8ClockSignalInfo(clk, hw, dig, anlg, haveDeriveClock);
        }

        /// <summary>
        /// Looks for the first CSDv1 target that has the signal on one of its clock pins. CLOCK1 is
        /// tested before CLOCK2, and a null output signal or no match gives INVALID.
        /// </summary>
        private static CSDv1_Clock GetCSDv1ClockInput(CyMapperClockInfo clockInfo)
        {
            if (clockInfo.OutSignal != null)
            {
                foreach (var port in clockInfo.OutSignal.Targets)
                {
                    // Targets that are not CSDv1 cells are skipped.
                    CyP4CSDv1Cell csd1 = port.Comp as CyP4CSDv1Cell;

                    if (csd1 != null)
                    {
                        // check if connected to CLOCK1 pin
                        if (csd1.Clk1 == clockInfo.OutSignal)
                        {
                            return CSDv1_Clock.CLOCK1;
                        }

                        // or CLOCK2 pin...
                        if (csd1.Clk2 ==  clockInfo.OutSignal)
                        {
                            return CSDv1_Clock.CLOCK2;
                        }
                    }
                }
            }

            return CSDv1_Clock.INVALID;
        }

        /// <summary>
        /// Gives the SRSS cell's PumpClock the output signal of the first mapper clock that the
        /// model names as the switched-capacitor boost pump clock. When none matches, the SRSS cell
        /// is not touched or created.
        /// </summary>
        protected override void CreateAnalogPump()
        {
            CyDWRMgr dwrSystem = DB.DWRMgr;
            var clockModel = dwrSystem.GetResourceModel<CyM0S8ClockModel>(CyResourceType.CLOCK);

            foreach (CyMapperClockInfo clk in m_clkInfos)
            {
                // Only the first match is used, because the loop breaks.
                if (clockModel.IsScBoostPumpClk(clk.Info.Id))
                {
                    CySignal sig = clk.OutSignal;
                    SrssCell.PumpClock = sig;
                    break;
                }
            }
        }
        #endregion Clocks

        #region Global Macro Cells

        /// <summary>
        /// Each lazy property below works the same way: the first read creates the cell with a
        /// unique-name request and caches it, and later reads return the cached cell.
        /// </summary>
        private CyM0S8SrssCell SrssCell
        {
            get
            {
                if (m_srssCell == null)
                {
                    m_srssCell = new CyM0S8SrssCell(m_mapped, CreateUniqueName(null, "SRSS"));
                }
                return m_srssCell;
            }
        }

        private CyM0S8CpussCell CpussCell
        {
            get
            {
                if (m_cpussCell == null)
                {
                    m_cpussCell = new CyM0S8CpussCell(m_mapped, CreateUniqueName(null, "CPUSS"));
                }
                return m_cpussCell;
            }
        }

        private CyM0S8IossCell IossCell
        {
            get
            {
                if (m_iossCell == null)
                {
                    m_iossCell = new CyM0S8IossCell(m_mapped, CreateUniqueName(null, "IOSS"));
                }
                return m_iossCell;
            }
        }

        private CyP4LPCompBlockCell LPCompBlockCell
        {
            get
            {
                if (m_lpcompBlockCell == null)
                {
                    m_lpcompBlockCell = new CyP4LPCompBlockCell(m_mapped, CreateUniqueName(null, "LPCOMP_INT"));
                }
                return m_lpcompBlockCell;
            }
        }

        private CyP4PassBlockCell PassBlock0Cell
        {
            get
            {
                if (m_passBlock0Cell == null)
                {
                    // PASS block 0 is given a fixed location at PASS index 0 and marked as fixed
                    // by the user.
                    m_passBlock0Cell = new CyP4PassBlockCell(m_mapped, CreateUniqueName(null, "PASS_BLOCK"));
                    m_passBlock0Cell.Location = new CyPkFFBLocation(m_mapped.Chip.Location.ChipId, CyPkFFBLocation.FFBType.PASS, 0);
                    m_passBlock0Cell.FixedByUser = true;
                }
                return m_passBlock0Cell;
            }
        }

        private CyP4PassBlockCell PassBlock1Cell
        {
            get
            {
                if (m_passBlock1Cell == null)
                {
                    m_passBlock1Cell = new CyP4PassBlockCell(m_mapped, CreateUniqueName(null, "PASS_BLOCK"));
                    // PASS block 1 requests the same base name as block 0 but is placed at PASS
                    // index 1.
                    m_passBlock1Cell.Location = new CyPkFFBLocation(m_mapped.Chip.Location.ChipId, CyPkFFBLocation.FFBType.PASS, 1);
                    m_passBlock1Cell.FixedByUser = true;
                }
                return m_passBlock1Cell;
            }
        }

        private CyP4WcoCell WcoCell
        {
            get
            {
                if (m_wcoCell == null)
                {
                    m_wcoCell = new CyP4WcoCell(m_mapped, CreateUniqueName(null, "WCO_INT"));
                }
                return m_wcoCell;
            }
        }

        private CyP4ExcoCell ExcoCell
        {
            get
            {
                if (m_excoCell == null)
                {
                    m_excoCell = new CyP4ExcoCell(m_mapped, CreateUniqueName(null, "EXCO_INT"));
                }
                return m_excoCell;
            }
        }
        #endregion Global Macro Cells

        #endregion HW Mapping
    }
}
