/*
 * Maps a design onto this chip family: it builds the chip-wide resource cells, checks the netlist
 * against platform rules, rewires global interrupt references, burns pins reserved by system or
 * clock settings, and builds and assigns clock signals. The SRSS, CPUSS, IOSS, LPCOMP and PASS
 * cells are created on first property access and then reused, so AssignGlobalSignals,
 * CheckSystemDWR and CreateGlobalClockCell all attach signals to the same cell objects.
 * CreateGlobalClockCell must run before CreateGlobalClocks. It sets m_clkGenCell and the clock
 * block cell and records clock infos with AddClockInfo. CreateGlobalClocks then reads m_clkInfos,
 * spreads each clock's targets over fixed-function, digital and analog destination signals, and
 * passes groups of related clocks to ClockBlockCell.AssignClock. Each verification override runs
 * the base checks first and reports problems through the mpr and fit message helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapper;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.GlobalSignals;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

using DriveModes = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell.DriveModes;
using mpr = NorleNo.Device.FitterPSoC.Common.Mapper.mpr;
using fit = NorleNo.Device.FitLib.fit;
using CyComp = NorleNo.Common.Db.DeviceDb.Arch.CyComp;
using CyPin = NorleNo.Common.Db.DeviceDb.Catalog.CyPin;
using CyPad = NorleNo.Common.Db.DeviceDb.Catalog.CyPad;
using CyCompDef = NorleNo.Common.Db.DeviceDb.Arch.CyCompDef;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;
using CyName = NorleNo.Common.Db.DeviceDb.Arch.CyName;
using CyPort = NorleNo.Common.Db.DeviceDb.Arch.CyPort;
using CyPortDef = NorleNo.Common.Db.DeviceDb.Arch.CyPortDef;
using CyPrintStyle = NorleNo.Common.Base.CyPrintStyle;
using CyBasic = NorleNo.Common.Base.CyBasic;
using CyClockWrap = NorleNo.Device.FitLib.DesignWideResources.Clocks.ICyClockInfoQuery;
using CyApp = NorleNo.Common.Base.CyApp;
using CyStsMsgMgr = NorleNo.Common.Base.CyStsMsgMgr;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapper
{
    /// <summary>
    /// Overrides the base mapper's hooks for verification, global signal assignment, burned pins,
    /// IO cell construction and clock creation, keeping the chip-level cells it creates in the
    /// fields below.
    /// </summary>
    class CyMxS40MapInternal : CyPkMapInternalHobto
    {
        #region Constructors

        /// <summary>
        /// Adds no state of its own; every cell field starts null and is filled later by the lazy
        /// properties or by CreateGlobalClockCell.
        /// </summary>
        public CyMxS40MapInternal(DralaLixRtl rtl, TextWriter rptout, CyOptions options,
            CyDictionary<string, object> archParamSubs, ICyDcDevice devNode)
            : base(rtl, rptout, options, archParamSubs, devNode)
        {
        }

        #endregion Constructors

        #region Design Wide Resource and Clock Helpers

        /// <summary>
        /// Set only in CreateGlobalClockCell, so ClockGenBlockCell and CreateClockBlockCell see
        /// null until that method has run.
        /// </summary>
        private CyMxS40ClockGenBlockCell m_clkGenCell;

        /// <summary>
        /// The `as` cast returns null while m_clkCell is unset or holds another cell type;
        /// CreateGlobalClockCell stores a CyMxS40ClockBlockCell there, so after that call this is
        /// non-null.
        /// </summary>
        public CyMxS40ClockBlockCell ClockBlockCell
        {
            get { return m_clkCell as CyMxS40ClockBlockCell; }
        }
        /// <summary>
        /// Exposes the platform generator cell through the base type, so base code that works with
        /// generic clock generation reaches this same instance.
        /// </summary>
        public override CyM0S8ClockGenBlockCell ClockGenBlockCell
        {
            get { return m_clkGenCell; }
        }

        /// <summary>
        /// Hands the new block cell the current m_clkGenCell, so the generator cell must already
        /// exist; CreateGlobalClockCell creates it first for that reason.
        /// </summary>
        private CyMxS40ClockBlockCell CreateClockBlockCell()
        {
            return new CyMxS40ClockBlockCell(m_mapped, CreateUniqueName(null, "ClockBlock"), m_clkGenCell);
        }

        #region Design Wide Resource Wrappers

        /// <summary>
        /// Backing field for the lazily created SRSS cell; stays null until SrssCell is first read.
        /// </summary>
        private CyMxS40SrssCell m_srssCell;
        /// <summary>
        /// The first read creates the cell with a unique name; later reads return that same object,
        /// so the interrupt and burned-pin signals attached in different methods all end up on one
        /// cell.
        /// </summary>
        private CyMxS40SrssCell SrssCell
        {
            get
            {
                if (null == m_srssCell)
                {
                    m_srssCell = new CyMxS40SrssCell(m_mapped, CreateUniqueName(null, "SRSS"));
                }

                return m_srssCell;
            }
        }

        /// <summary>
        /// Backing field for the lazily created CPUSS cell; null until CpussCell is first read.
        /// </summary>
        private CyMxS40CpussCell m_cpussCell;
        /// <summary>
        /// Same lazy pattern as SrssCell: created once, then shared by the CPUSS interrupt cases
        /// and the debug and trace burned pins.
        /// </summary>
        private CyMxS40CpussCell CpussCell
        {
            get
            {
                if (null == m_cpussCell)
                {
                    m_cpussCell = new CyMxS40CpussCell(m_mapped, CreateUniqueName(null, "CPUSS"));
                }
                return m_cpussCell;
            }
        }

        /// <summary>
        /// Backing field for the lazily created IOSS cell; null until IossCell is first read.
        /// </summary>
        private CyMxS40IossCell m_iossCell;
        /// <summary>
        /// Created on first use. AssignGlobalSignals hangs the ganged and per-port PICU interrupt
        /// signals and the IO VDD interrupt on this one instance.
        /// </summary>
        private CyMxS40IossCell IossCell
        {
            get
            {
                if (null == m_iossCell)
                {
                    m_iossCell = new CyMxS40IossCell(m_mapped, CreateUniqueName(null, "IOSS"));
                }

                return m_iossCell;
            }
        }

        /// <summary>
        /// Backing field for the lazily created LPCOMP block cell.
        /// </summary>
        private CyMxS40LPCompBlockCell m_lpcompBlockCell;
        /// <summary>
        /// Only AssignGlobalSignals reaches this cell in the shown code, so the cell exists only
        /// when its interrupt reference is present.
        /// </summary>
        private CyMxS40LPCompBlockCell LPCompBlockCell
        {
            get
            {
                if (null == m_lpcompBlockCell)
                {
                    m_lpcompBlockCell = new CyMxS40LPCompBlockCell(m_mapped, CreateUniqueName(null, "LPCOMP_BLOCK"));
                }

                return m_lpcompBlockCell;
            }
        }

        /// <summary>
        /// Backing field for the lazily created PASS block cell.
        /// </summary>
        private CyMxS40PassBlockCell m_passBlockCell;
        /// <summary>
        /// Reached by the CTB and DAC interrupt cases and by the pump clock hookup in
        /// CreateGlobalClockCell; whichever runs first creates it.
        /// </summary>
        private CyMxS40PassBlockCell PassBlockCell
        {
            get
            {
                if (null == m_passBlockCell)
                {
                    m_passBlockCell = new CyMxS40PassBlockCell(m_mapped, CreateUniqueName(null, "PASS_BLOCK"));
                }

                return m_passBlockCell;
            }
        }

        #endregion
        #endregion Design Wide Resource and Clock Helpers

        /// <summary>
        /// Accepts the four listed definition names and every fixed-function block definition
        /// without further checks; any other definition is left to the base rule.
        /// </summary>
        protected override bool IsCompTypeVerified(CyCompDef def)
        {
            switch (def.Name)
            {
                case "SRSS":
                case "m0s8scbcell":
                case "m0s8lcdcell":
                case "interrupt":
                    return true;
            }

            if (def is CyPkFFBCompDef)
                return true;

            return base.IsCompTypeVerified(def);
        }

        /// <summary>
        /// Runs the base checks first, then the platform checks. Each check tied to a component
        /// type runs only when compLists has an entry for that definition, so a design without such
        /// components skips it. The clock checks and VerifyFFBTargets run every time.
        /// </summary>
        protected override void RunPlatformVerification(CyDictionary<CyCompDef, CyVector<CyComp>> compLists)
        {
            base.RunPlatformVerification(compLists);
            // All three interrupt checks get the same list of interrupt cells, each looking at a
            // different property of the cell.
            if (compLists.ContainsKey(CompDefInterruptCell))
            {
                VerifyFfbInterrupts(compLists[CompDefInterruptCell]);
                VerifyDsiInterrupts(compLists[CompDefInterruptCell]);
                VerifyDeepSleepInterrupts(compLists[CompDefInterruptCell]);
            }

            if (compLists.ContainsKey(CompDefDrqCell))
            {
                VerifyDrqMode(compLists[CompDefDrqCell]);
            }

            // Runs with no component list; it works from the clock state the mapper already holds.
            VerifyUDBClockDividers();

            if (compLists.ContainsKey(CompDefP4ScbCell))
            {
                VerifyFFBIOConnections(compLists[CompDefP4ScbCell]);//MXS40-472 Error for using pio_overlay without connecting scb pins
                VerifySCBMode(compLists[CompDefP4ScbCell]);
            }

            // TryGetValue does the lookup and the fetch in one step; LCD cells get the shared FFB
            // IO check and then their own connection check.
            CyVector<CyComp> lcds;
            if (compLists.TryGetValue(CompDefP4LcdCell, out lcds))
            {
                VerifyFFBIOConnections(lcds);
                VerifyLcdConnections(lcds);
            }

            VerifyClockTargets();
            VerifyClockSources();
            VerifyPinClocking();
            VerifyFFBTargets(compLists);

            // The SmartIO definition is looked up by name in the definition manager rather than
            // through a cached field, and its list is checked only when the design uses it.
            var smartComp = m_mapped.CompDefMgr.Locate("SmartIO");
            CyVector<CyComp> comps;
            if (compLists.TryGetValue(smartComp, out comps))
            {
                VerifySmartIoTargets(comps);
            }
        }
        /// <summary>
        /// For each interrupt that must work in deep sleep and is driven by a fixed-function block,
        /// finds where that block signal sits in the chip's IRQ location table. Only the first
        /// positions count as deep-sleep wake-up sources.
        /// </summary>
        private void VerifyDeepSleepInterrupts(CyVector<CyComp> comps)
        {
            CyPkChipParams _params = m_mapped.Chip.Params;
            CyMxS40InterruptModel intModel = m_mapped.DB.DWRMgr.GetResourceModel<CyMxS40InterruptModel>(CyResourceType.CyDWR_RESRCTYE_INTRPT);
            foreach (CyComp comp in comps)
            {
                CyPkInterruptCell cell = comp as CyPkInterruptCell;
                // Interrupt cells with no interrupt, no source or no deep-sleep need are skipped.
                // The `as` cast also skips any element that is not an interrupt cell.
                if (cell != null && cell.DeepsleepRequired && cell.Interrupt != null && cell.Interrupt.Source != null)
                {
                    if (cell.Interrupt.Source.Comp is CyPkFFBCell)
                    {
                        CyPort port = cell.Interrupt.Source;
                        CyPkFFBCell ffb = port.Comp as CyPkFFBCell;
                        // Stays -1 when no table entry matches, and -1 never passes the check
                        // below, so an unlisted source raises no message.
                        int index = -1;
                        for (int i = 0; i < _params.IrqLocations.Count; i++)
                        {
                            CyIrqConnectionInfo info = _params.IrqLocations[i];
                            // The FFB entry only has to start with the block type text, while the
                            // signal name must match exactly; the first matching entry in table
                            // order wins.
                            if (info.FFB.StartsWith(ffb.FFBType.ToString()) && info.FFBSig == port.Name)
                            {
                                index = i;
                                break;
                            }
                        }
                        // Example: with 8 wake-up sources, a match at index 10 is reported, while
                        // a match at index 3 is accepted.
                        if (index >= intModel.NumDeepSleepWakeupSources)
                        {
                            mpr.IsrDeepSleepWakeupUnsupported(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, ffb.Name, cell.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Edge-type DRQs are reported only on devices that have no m0s8udb hardware blocks; if the
        /// device has any, the method returns with no check.
        /// </summary>
        private void VerifyDrqMode(ICollection<CyComp> drqs)
        {
            if (0 != ChipParams.Device.IpBlocks.GetIPBlockInfo("m0s8udb").HwCount)
            {
                return;
            }

            CyApp _app = CyApp.Current;
            CyStsMsgMgr _msgMgr = CyFitter.DsFitMsgMgr;
            string _execName = _app.ExecutableName;

            // The foreach casts each element to CyPkDrqCell, so the collection must hold only DRQ
            // cells.
            foreach (CyPkDrqCell drq in drqs)
            {
                if (drq.DrqType == CyPkDrqCell.DrqEdgeType.EDGE)
                    mpr.DrqEdgeNotSupported(_msgMgr, _execName, drq.Name);
            }
        }
        #region Clock Verification

        /// <summary>
        /// Skips the check when clk is null, when it is the SC boost pump clock, or when it is the
        /// UDB clock itself. Otherwise it reports when clk's period is below twice udbClk's period,
        /// i.e. clk runs faster than half the UDB clock.
        /// </summary>
        protected override void VerifyClockForUdbs(ICyClockModel clockModel, CyClockWrap udbClk, CyClockWrap clk)
        {
            if (clk != null && !clockModel.IsScBoostPumpClk(clk.Id) && udbClk != clk)
            {
                // Example: udbClk period 10 ns (100 MHz) and clk period 15 ns; 15 is below 20, so
                // the message is raised and shows the UDB clock as 100 MHz.
                if (CyBasic.CompareDoubles(clk.ActualPeriod, udbClk.ActualPeriod * 2) < 0)
                {
                    CyApp _app = CyApp.GetCurrentApp();
                    CyFrequency _freq = CyFrequency.PeriodToFreq(udbClk.ActualPeriod);

                    mpr.MxS40UDBClockTooFast(CyFitter.DsFitMsgMgr, _app.ExecutableName, clk.DisplayName, _freq.ToString());
                }
            }
        }

        /// <summary>
        /// For each root clock i, looks at every target of the block's HFCLK signal i. Targets that
        /// are not fixed-function block cells count as valid. An FFB target is valid if its signal
        /// has a DSI location. If not, the port must be a clock port and must appear in root clock
        /// i's fixed-function connection list. The base checks run afterwards.
        /// </summary>
        protected override void VerifyClockTargets()
        {
            CyMxS40ClockBlockCell clockBlock = (CyMxS40ClockBlockCell)ClockCell;
            CyPkChipParams _params = DB.MappedDesign.Chip.Params;
            for (int i = 0; i < _params.ClockDistribution.RootClockCount; i++)
            {
                // The fixed-function connection list of root clock i, used only for FFB ports that
                // have no DSI route.
                IList<CyFixedFunction> fixes = _params.ClockDistribution.GetRootClockConnections(i);

                CySignal sig = ((CyComp)clockBlock).GetSignal(clockBlock.MyCompDef.ClkHFCLK, i);
                foreach (CyPort port in sig.Targets)
                {
                    CyPortDef _portDef = port.PortDef;
                    CyPkFFBCell cell = port.Comp as CyPkFFBCell;
                    bool valid = true;
                    if (cell != null)
                    {
                        // A port whose name matches its definition uses the plain definition name.
                        // Any other port gets its bit offset appended: definition "clk" at offset
                        // 2 becomes "clk<2>".
                        string sigName = port.PortDef.Name == port.Name.Value ? port.PortDef.Name : port.PortDef.Name + "<" + port.Offset + ">";
                        // Looks up the DSI location for instance 0 of the block type; a non-null
                        // result means the signal can be routed and counts as valid.
                        CyDSILocation loc = _params.LocationOnDSI(cell.FFBType.ToString(), 0, sigName);
                        if (loc == null)
                        {
                            valid = _portDef.IsClockPort;
                            if (valid)
                            {
                                bool foundSig = false;
                                foreach (CyFixedFunction fix in fixes)
                                {
                                    // Ors over the whole list with no early exit, so one matching
                                    // block type and signal name is enough.
                                    foundSig |= cell.FFBType.ToString() == fix.FFB && _portDef.Name == fix.Signal;
                                }
                                valid = foundSig;
                            }
                        }
                    }
                    if (!valid)
                    {
                        CyMxS40ClockModel clkModel = DB.DWRMgr.GetResourceModel<CyMxS40ClockModel>(CyResourceType.CyDWR_RESRCTYE_CLOCKS);
                        // GUIDS is indexed by the root clock number, so the message names the
                        // HFCLK that matches loop index i.
                        CyClockWrap _clock = clkModel.GetClockInfoQueryByID(CyMxS40ClockInfoHFCLK.GUIDS[i]);
                        mpr.InvalidMxS40ClockConn(CyFitter.DsFitMsgMgr, m_appName, _clock.DisplayName, port.Comp.Name.Value, _portDef.Name);
                    }
                }
            }

            base.VerifyClockTargets();
        }

        #endregion Clock Verification

        #region Clock Assignment
        /// <summary>
        /// Goes through each referenced global signal key. A known key maps to one interrupt output
        /// on one of the lazily created cells; any other key may map to a per-port PICU interrupt.
        /// Every target of each referencing signal is then moved onto that destination. A key that
        /// matches nothing leaves its references as they were.
        /// </summary>
        protected override void AssignGlobalSignals()
        {
            foreach (string global in m_globalSignalRefs.Keys)
            {
                bool assigned = false;
                CySignal destSig = null;

                switch (global)
                {
                    // Every known-key case has the same shape: create the cell's signal only if it
                    // is missing, under a unique name, so any later use of the same output reuses
                    // that first signal.
                    case "F6FE8012-9DE3-4570-93F9-DA5FFB29BBD9":
                        assigned = true;
                        if (null == SrssCell.LvdInterrupt)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("PM_INT_OUT");
                            SrssCell.LvdInterrupt = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = SrssCell.LvdInterrupt;
                        break;

                    case "B240CAAC-CB2F-485E-AC95-88DA0BF8A1AA":
                        assigned = true;
                        if (null == SrssCell.BackupInterrupt)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("BACK_INT_OUT");
                            SrssCell.BackupInterrupt = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = SrssCell.BackupInterrupt;
                        break;

                    case "8B1C52E8-24D9-4f49-85F1-A0F232A9EAD9":
                        assigned = true;
                        if (null == CpussCell.FmInterrupt)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("FM_INT_OUT");
                            CpussCell.FmInterrupt = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = CpussCell.FmInterrupt;
                        break;

                    case "EA5413E2-4FF7-4158-8D60-09DC3ACF3C3C":
                        assigned = true;
                        if (null == CpussCell.CtiCm0Interrupt0)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("CTI_CM0_0_INT");
                            CpussCell.CtiCm0Interrupt0 = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = CpussCell.CtiCm0Interrupt0;
                        break;

                    case "CE0DC252-5904-46D7-8822-64CC06295D72":
                        assigned = true;
                        if (null == CpussCell.CtiCm0Interrupt1)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("CTI_CM0_1_INT");
                            CpussCell.CtiCm0Interrupt1 = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = CpussCell.CtiCm0Interrupt1;
                        break;

                    case "062C0C4D-5DC9-400A-81E5-3C64EFA26686":
                        assigned = true;
                        if (null == CpussCell.CtiCm4Interrupt0)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("CTI_CM4_0_INT");
                            CpussCell.CtiCm4Interrupt0 = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = CpussCell.CtiCm4Interrupt0;
                        break;

                    case "80340024-AE32-4F81-9A5C-8F665CAD0601":
                        assigned = true;
                        if (null == CpussCell.CtiCm4Interrupt1)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("CTI_CM4_1_INT");
                            CpussCell.CtiCm4Interrupt1 = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = CpussCell.CtiCm4Interrupt1;
                        break;

                    case "DA590356-CB16-4C37-8273-E7354928CB90":
                        assigned = true;
                        if (null == CpussCell.FaultInterrupt0)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("FAULT0_INT_OUT");
                            CpussCell.FaultInterrupt0 = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = CpussCell.FaultInterrupt0;
                        break;

                    case "9642063C-B5F1-498F-8299-22350397274C":
                        assigned = true;
                        if (null == CpussCell.FaultInterrupt1)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("FAULT1_INT_OUT");
                            CpussCell.FaultInterrupt1 = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = CpussCell.FaultInterrupt1;
                        break;

                    case "E13172CA-1BE9-4749-8DFE-60554B72AF87":
                        assigned = true;
                        if (null == IossCell.InterruptGpio)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("GANGED_PICU_OUT");
                            IossCell.InterruptGpio = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = IossCell.InterruptGpio;
                        break;

                    case "E84CA995-5B63-498B-9DC3-8351A4D16AFB":
                        assigned = true;
                        if (null == IossCell.InterruptVdd)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("IO_VDD_OUT");
                            IossCell.InterruptVdd = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = IossCell.InterruptVdd;
                        break;

                    case "C8E58364-D9E8-4b54-A65E-DECBB1C89736":
                        assigned = true;
                        if (null == LPCompBlockCell.Interrupt)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("LPCOMP_INT_OUT");
                            LPCompBlockCell.Interrupt = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = LPCompBlockCell.Interrupt;
                        break;

                    case "2DA17229-2DBE-4028-94E8-28BEFC935140":
                        assigned = true;
                        if (null == PassBlockCell.InterruptCtbs)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("CTB_INT_OUT");
                            PassBlockCell.InterruptCtbs = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = PassBlockCell.InterruptCtbs;
                        break;

                    case "67373773-A8EC-4E91-9CBE-FA0D4C5BD8C3":
                        assigned = true;
                        if (null == PassBlockCell.InterruptDacs)
                        {
                            var uniqueName = m_mapped.NameMgr.GetUniqueName("DAC_INT_OUT");
                            PassBlockCell.InterruptDacs = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        }
                        destSig = PassBlockCell.InterruptDacs;
                        break;

                    default:
                        // The helper returns -1 when the key is not a per-port PICU key; otherwise
                        // it returns the bit index of InterruptPicu used for that port.
                        int foundGSR = CyMxS40GSRHelper.FindIDFromPICUGuid(m_devNode, global);
                        if (-1 != foundGSR)
                        {
                            CySignal gsr = IossCell.GetSignal(IossCell.MyCompDef.InterruptPicu, foundGSR);
                            // Each PICU bit gets its signal only once; any later key that resolves
                            // to the same index reuses the signal already set on the IOSS cell.
                            if (null == gsr)
                            {
                                var uniqueName = m_mapped.NameMgr.GetUniqueName("INDIVIDUAL_PICU_OUT_" + foundGSR);
                                CySignal individualPICU_Out = m_mapped.SigMgr.Create(uniqueName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                                IossCell.SetSignal(individualPICU_Out, IossCell.MyCompDef.InterruptPicu, foundGSR);
                                gsr = individualPICU_Out;
                            }
                            destSig = gsr;
                            assigned = true;
                        }
                        break;
                }

                // Skipped for unknown keys, so their original signals stay connected.
                if (assigned == true)
                {
                    foreach (CySignal sig in m_globalSignalRefs[global].NonNull)
                    {
                        // Copies the target list first, because reconnecting a port removes it
                        // from sig.Targets, which would otherwise change the collection while it
                        // is being looped over.
                        CyVector<CyPort> ports = new CyVector<CyPort>(sig.Targets);
                        foreach (CyPort port in ports.NonNull)
                        {
                            // Macro cells are rewired through ReplaceInput so the cell updates its
                            // own input record; every other port is reassigned directly.
                            if (port.Comp is CyPkMacroCell)
                            {
                                var cell = port.Comp as CyPkMacroCell;
                                cell.ReplaceInput(sig, destSig);
                            }
                            else
                            {
                                port.Signal = destSig;
                            }
                        }
                    }
                }
            }
        }
        #endregion Clock Assignment
        #region External Support

        /// <summary>
        /// For each bonded pad, collects every reason the pad is reserved: a system function, a
        /// clock, or the analog reference. Each reason burns or creates a pin as it is found. If
        /// more than one reason applies, a pin-burned-twice error names the pad and the first two
        /// reasons.
        /// </summary>
        protected override void CheckSystemDWR()
        {
            CyDWRMgr dwr = DB.DWRMgr;
            CyMxS40SystemModel sysModel = dwr.GetResourceModel<CyMxS40SystemModel>(CyResourceType.CyDWR_RESRCTYE_SYSTEM);
            CyHobtoPinModel pins = dwr.GetResourceModel<CyHobtoPinModel>(CyResourceType.CyDWR_RESRCTYE_PIN);
            CyMxS40ClockModel clkModel = dwr.GetResourceModel<CyMxS40ClockModel>(CyResourceType.CyDWR_RESRCTYE_CLOCKS);

            foreach (CyPad pad in pins.PinPackage.BondedPads)
            {
                // Reset for each pad, so conflicts are counted per pad only.
                List<string> assigned = new List<string>();

                string sysName;
                CyFixedFunction burnedFunction;
                // At most one system function per pad is burned: debug (swj) first, then trace,
                // then PMIC. The assignment inside each condition keeps whichever lookup
                // succeeded.
                if (sysModel.IsReservedForSystem(pad, out sysName))
                {
                    if (null != (burnedFunction = GetFunctionForBurnedPin(pad, CyPkFFBLocation.FFBType.CPUSS, "swj_")))
                    {
                        // Debug pins get a drive mode that depends on the signal, from
                        // GetDriveModeForDebugPin; trace pins below always use strong CMOS output.
                        DriveModes drive = GetDriveModeForDebugPin(burnedFunction);
                        CreateBurnedPin(pad.Port, pad.PortPin, burnedFunction, CpussCell, drive, true);
                        assigned.Add(burnedFunction.ToString());
                    }
                    else if (null != (burnedFunction = GetFunctionForBurnedPin(pad, CyPkFFBLocation.FFBType.CPUSS, "trace_")))
                    {
                        CreateBurnedPin(pad.Port, pad.PortPin, burnedFunction, CpussCell, DriveModes.CMOS_OUT, true);
                        assigned.Add(burnedFunction.ToString());
                    }
                    else if (null != (burnedFunction = GetFunctionForBurnedPin(pad, CyPkFFBLocation.FFBType.SRSS, "pmic_")))
                    {
                        // A pad with port -1 is not on a GPIO port. If its package pin has exactly
                        // two pads, the other pad on that pin is burned instead. In any other case
                        // the original pad, and its -1 port, is used.
                        CyPad modPad = pad;
                        if (-1 == pad.Port)
                        {
                            IList<CyPin> pins2 = pins.PinPackage.GetPins(pad);
                            if (1 == pins2.Count)
                            {
                                if (2 == pins2[0].Pads.Count)
                                {
                                    modPad = (pins2[0].Pads[0] == pad ? pins2[0].Pads[1] : pins2[0].Pads[0]);
                                }
                            }
                        }
                        // Passes false for connectSignal, so the PMIC pin is placed and burned as
                        // high-impedance analog but no signal joins it to the SRSS cell.
                        CreateBurnedPin(modPad.Port, modPad.PortPin, burnedFunction, SrssCell, DriveModes.HI_Z_ANALOG, false);
                        assigned.Add(burnedFunction.ToString());
                    }
                }
                string clockName;
                if (clkModel.ReservedForClockUse(pad, out clockName))
                {
                    // The clock name counts toward conflicts even when no matching SRSS function
                    // is found and no pin gets created.
                    assigned.Add(clockName);
                    CyFixedFunction clkFunction = GetFunctionForBurnedPin(pad, CyPkFFBLocation.FFBType.SRSS, clockName);
                    if (null != clkFunction)
                    {
                        CreateBurnedPin(pad.Port, pad.PortPin, clkFunction, SrssCell, DriveModes.HI_Z_ANALOG, true);
                    }
                }
                // The analog reference pad is burned directly on the chip model; no logical port
                // or signal is made for it.
                if (sysModel.IsReservedForAref(pad))
                {
                    assigned.Add("Analog Reference");
                    m_mapped.Chip.BurnPad(pad, CyPkIOBox.BurnReason.ExtAref);
                }

                // Three or more reasons still give one message, which names only the first two in
                // the order they were added: system, clock, analog reference.
                if (1 < assigned.Count)
                {
                    string conflict = string.Format(cyp3fit.DRC_PinBurnedTwice, pad.Name, assigned[0], assigned[1]);
                    fit.PinErrorMsg(CyFitter.DsFitMsgMgr, m_appName, conflict);
                }
            }
        }

        /// <summary>
        /// Only the CPUSS swj signals listed here get pull modes (pull-up, or pull-down for the
        /// clock line). Any other signal or block falls back to CMOS_OUT.
        /// </summary>
        private DriveModes GetDriveModeForDebugPin(CyFixedFunction func)
        {
            if(func.FFB ==CyPkFFBLocation.FFBType.CPUSS.ToString())
            {
                switch(func.Signal)
                {
                    case "swj_swo_tdo":
                        return DriveModes.CMOS_OUT;
                    case "swj_trstn":
                        return DriveModes.RES_PULL_UP;
                    case "swj_swdio_tms":
                        return DriveModes.RES_PULL_UP;
                    case "swj_swclk_tclk":
                        return DriveModes.RES_PULL_DOWN;
                    case "swj_swdoe_tdi":
                        return DriveModes.RES_PULL_UP;
                }
            }
            return DriveModes.CMOS_OUT;
        }

        /// <summary>
        /// Lowercases both names, strips underscores and tests whether the pad's signal contains
        /// the requested text within the given block type. Example: "swj_" becomes "swj", which
        /// "swj_swclk_tclk" (as "swjswclktclk") contains. The loop does not stop early, so the last
        /// match in pad order is returned, or null if there is none.
        /// </summary>
        private CyFixedFunction GetFunctionForBurnedPin(CyPad pad, CyPkFFBLocation.FFBType ffbType, string name)
        {
            CyFixedFunction func = null;
            string nameNoUnderscore = name.ToLower().Replace("_","");
            foreach (CyFixedFunction test in pad.FixedFunctions)
            {
                string testNoUnderscore = test.Signal.ToLower().Replace("_","");

                if (test.FFB == ffbType.ToString() && testNoUnderscore.Contains(nameNoUnderscore))
                {
                    func = test;
                }
            }

            return func;
        }

        /// <summary>
        /// Builds a one-bit logical port with default pin properties and places its pin at the
        /// given port and pin, marked as burned by the user. Only when connectSignal is true does
        /// it also create a signal joining the block's function terminal to the pin.
        /// </summary>
        private void CreateBurnedPin(int portNum, int pinNum, CyFixedFunction func, CyPkFFBCell ffbCell, DriveModes driveMode, bool connectSignal = true)
        {
            string nameNoWire = "CY_" + func.FFB.ToUpper() + "_" + func.Signal.ToUpper();
            // Example: block "ab", signal "sig" and wire 2 give "CY_AB_SIG2"; wire -1 leaves out
            // the suffix and gives "CY_AB_SIG".
            string name = nameNoWire + (func.Wire != -1 ? func.Wire.ToString() : "");

            // The unique name becomes the component name, while the plain name is still used below
            // for the GUID.
            CyName newName = m_mapped.NameMgr.GetUniqueName(name);

            CyPkIOBox box = m_mapped.Chip.GetBoxForIO(portNum, pinNum);
            // The function's signal name must resolve to a port definition on the block cell,
            // because def is read without a null check.
            CyPortDef def = ffbCell.GetPortDef(m_mapped.NameMgr.FindName(func.Signal));

            // Analog functions and pins driven as CMOS outputs disable the digital input buffer;
            // this one flag sets both ibuf_enabled and DisableInput.
            bool hizDigital = def.IsAnalog || (driveMode == DriveModes.CMOS_OUT);
            // A name-based GUID built from the plugin GUID and the plain pin name, so the same
            // function always gets the same id.
            Guid lineGuid = Logos.Utility.GuidUtility.Create(CyFitterPSoCPlugin.GetAppPlugin().PluginInfo.Guid, name);

            CyPkLogicalPort port = ConstructLogicalPort(newName, 1);
            // Defaults for every pin property the port expects. Keys are turned into name objects
            // on insert, and pin_mode itself holds a name object rather than a string.
            Dictionary<string, object> portDefaults = new Dictionary<string, object>
            {
                { "cy_registers", "" },
                { "drive_mode", "000" },
                { "drive_strength", "0" },
                { "hotswap_needed", "0" },
                { "i2c_mode", "0" },
                { "ibuf_enabled", (hizDigital ? "0" : "1") },
                { "id", lineGuid.ToString() },
                { "init_dr_st", "0" },
                { "input_sync", "0" },
                { "intr_mode", "00" },
                { "io_voltage", "" },
                { "max_frequency", "100" },
                { "oe_conn", "0" },
                { "oe_sync", "0" },
                { "output_conn", "0" },
                { "output_current_cap", "8" },
                { "output_sync", "0" },
                { "pin_aliases", "" },
                { "pin_mode", m_mapped.NameMgr.FindName("I") },
                { "sio_grp_cnt", 0 },
                { "slew_rate", "0" },
                { "use_annotation", "0" },
                { "vtrip", "00" },
                { "width", 1 },
            };
            port.PropSet = new NorleNo.Common.Db.DeviceDb.Arch.CyPropSet();
            foreach (KeyValuePair<string, object> setting in portDefaults)
            {
                port.PropSet.Insert(m_mapped.NameMgr.FindName(setting.Key), setting.Value);
            }
            // Applying the property set gives the port its pin; Pins[0] is read next and relies on
            // the width of 1.
            port.ApplyPinsPropSet();

            {
                CyPkIOCell pin = port.Pins[0];
                pin.DriveMode = driveMode;
                pin.DisableInput = hizDigital;

                // The port number fills both port fields of the location, and the pin number is
                // narrowed to a byte.
                pin.Location = new CyPkIOBoxLocation(m_mapped.Chip.Location.ChipId, portNum, portNum, (byte)pinNum);
                pin.FixedByUserBurned = true;
                pin.Carrier = box;

                // Chooses the pin terminal: analog functions use analog_term, block inputs
                // (direction IN) use fb, and anything else uses pin_input.
                var portDef = (def.IsAnalog ? pin.GetPortDef(m_mapped.NameMgr.FindName("analog_term"))
                    : ((def.Direction == CyDirection.IN) ? pin.GetPortDef(m_mapped.NameMgr.FindName("fb"))
                    : pin.GetPortDef(m_mapped.NameMgr.FindName("pin_input"))));

                // When this is false, the pin is placed and burned but left without any signal.
                if (connectSignal)
                {
                    // Analog functions get an analog-typed signal; all others get an undefined
                    // type.
                    NorleNo.Common.Db.DeviceDb.Arch.CySignalType signalType = def.IsAnalog ? NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Analog : NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined;
                    CyName destName = DB.NameMgr.GetUniqueName(func.FFB + "_" + func.Signal);
                    CySignal destSig = DB.MappedDesign.SigMgr.Create(destName, signalType);

                    // The wire number selects which bit of a bus terminal on the block gets the
                    // signal.
                    ffbCell.SetSignal(destSig, def, func.Wire);
                    pin.SetSignal(destSig, portDef);
                }
            }
        }

        #endregion
        /// <summary>
        /// Intentionally empty for this platform; no design-wide reference component is created.
        /// </summary>
        protected override void CreateDesignWideReference()
        {
        }

        #region IO Support

        /// <summary>
        /// Factory hook so the base IO code builds platform logical ports, including the burned
        /// pins made above.
        /// </summary>
        protected override CyPkLogicalPort ConstructLogicalPort(CyName compName, int groupWidth)
        {
            return new CyMxS40LogicalPort(m_mapped, compName, groupWidth);
        }

        /// <summary>
        /// Factory hook so the base mapper creates platform IO cells; the last constructor argument
        /// is passed as null.
        /// </summary>
        protected override CyPkIOCell MakeIOCell(CyName ioName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType sigType)
        {
            return new CyMxS40IOCell(m_mapped, ioName, sigType, null);
        }

        #endregion IO Support

        #region Clock Implementation

        /// <summary>
        /// Creates the clock generator and clock block cells, then a signal for each enabled
        /// chip-level clock. Next it gives each local (divided) clock a signal, in an order where a
        /// clock's source is handled before the clock itself. Project and routed clocks are not
        /// handled here.
        /// </summary>
        protected override void CreateGlobalClockCell()
        {
            // Runs before any cell is created, using the mapper's existing clock state.
            GatherAndCreateClockDriverSignals();

            m_clkGenCell = new CyMxS40ClockGenBlockCell(m_mapped, CreateUniqueName(null, "ClockGenBlock"));

            m_clkGenCell.Owner = null;
            // The generator cell has no owner and is placed on CLK_ROOT block 0.
            m_clkGenCell.Carrier = m_mapped.Chip.GetFFBAt(CyPkFFBLocation.FFBType.CLK_ROOT, 0);

            m_clkCell = CreateClockBlockCell();
            // Registers the block cell with the mapped design before any clock signals are
            // attached to it.
            m_mapped.RegisterClockBlock(ClockCell);


            CyDWRMgr dwr = DB.DWRMgr;
            CyMxS40ClockModel clkModel = dwr.GetResourceModel<CyMxS40ClockModel>(CyResourceType.CyDWR_RESRCTYE_CLOCKS);
            IEnumerable<string> Ids = clkModel.ClockIDs;
            CyMxS40ClockBlockCell clk = ClockBlockCell;
            CyMxS40CompDefClockBlockCell compDef = clk.MyCompDef;

            foreach (string ID in Ids)
            {
                CyClockWrap clockInfo = clkModel.GetClockInfoQueryByID(ID);

                switch (clockInfo.Scope)
                {
                    case CyClockScope.Chip:
                        {
                            CyName name = CreateUniqueName(null, ClockCell.Name.Value + "_" + clockInfo.NetlistName);
                            // A signal is made for every chip-level clock, even one that no case
                            // below attaches to a terminal; AddClockInfo still records it with
                            // that signal.
                            CySignal sig = m_mapped.SigMgr.Create(name, CySignalType.Undefined);
                            switch (clockInfo.Id)
                            {
                                case "0A08FE05-F885-497B-A02E-BF29CD90D1E9":
                                    clk.ImoInfo = clockInfo as CyMxS40ClockInfoIMO;
                                    clk.SetSignal(sig, compDef.ClkIMO);
                                    break;

                                case "82BF9508-65AC-4E3C-A121-369F517EB9A1":
                                    clk.ExtInfo = clockInfo as CyMxS40ClockInfoEXTCLK;
                                    clk.SetSignal(sig, compDef.ClkEXT);
                                    break;

                                case "E7D3001A-7972-446E-BD84-625E3AAB61E9":
                                    clk.EcoInfo = clockInfo as CyMxS40ClockInfoECO;
                                    clk.SetSignal(sig, compDef.ClkECO);
                                    break;

                                case "ADA77A51-2EDA-49E0-9358-E7A5F2860024":
                                    clk.AltHFInfo = clockInfo as CyMxS40ClockInfoAltHF;
                                    clk.SetSignal(sig, compDef.ClkAltHF);
                                    break;

                                case "343F3593-1AA2-4B14-BFF9-C9A56BDE27C9":
                                    clk.FllInfo = clockInfo as CyMxS40ClockInfoFLL;
                                    clk.SetSignal(sig, compDef.ClkFLL);
                                    break;

                                case "86410BAB-C607-4C16-A245-8987C7D5B200":
                                    clk.IloInfo = clockInfo as CyMxS40ClockInfoILO;
                                    clk.SetSignal(sig, compDef.ClkILO);
                                    break;

                                case "3A033BA1-EB59-48AA-A483-E956063B58F7":
                                    clk.WcoInfo = clockInfo as CyMxS40ClockInfoWCO;
                                    clk.SetSignal(sig, compDef.ClkWCO);
                                    break;

                                case "63BF4BA1-4624-4B9D-AEA0-72DC726D25DD":
                                    clk.AltLFInfo = clockInfo as CyMxS40ClockInfoAltLF;
                                    clk.SetSignal(sig, compDef.ClkAltLF);
                                    break;

                                case "1BBDCBF8-BEDC-475F-91D6-B7000D3ACFC0":
                                    clk.LFCLKInfo = clockInfo as CyMxS40ClockInfoLFCLK;
                                    clk.SetSignal(sig, compDef.ClkLFCLK);
                                    break;

                                case "6EACA723-B6E0-41AC-AE21-41E3ED0E6CA7":
                                    clk.FastClkInfo = clockInfo as CyMxS40ClockInfoFastClk;
                                    clk.SetSignal(sig, compDef.ClkFast);
                                    break;

                                case "2FB4EC85-8328-4C5A-9ED9-8B63060178EB":
                                    clk.PeriClkInfo = clockInfo as CyMxS40ClockInfoPeriClk;
                                    clk.SetSignal(sig, compDef.ClkPeri);
                                    sig.MakeGlobalClock();
                                    break;

                                case "BAE5EB24-1ECF-44AC-90E5-F6AE7E694F04":
                                    clk.SlowClkInfo = clockInfo as CyMxS40ClockInfoSlowClk;
                                    clk.SetSignal(sig, compDef.ClkSlow);
                                    break;

                                default:
                                    // PLLs, HFCLKs and digital signal clocks are attached only
                                    // when their source id resolves in the model and their own id
                                    // is found in the class's GUIDS table; the table index is the
                                    // bus index.
                                    if (clockInfo is CyMxS40ClockInfoPLL)
                                    {
                                        if (null != (clkModel.GetClockInfoQueryByID(clockInfo.SrcClkID ?? "")))
                                        {
                                            int indexPLL = Array.IndexOf(CyMxS40ClockInfoPLL.GUIDS, clockInfo.Id);
                                            if (-1 != indexPLL)
                                            {
                                                clk.PllInfo[indexPLL] = clockInfo as CyMxS40ClockInfoPLL;
                                                clk.SetSignal(sig, compDef.ClkPLL, indexPLL);
                                            }
                                        }
                                    }
                                    else if (clockInfo is CyMxS40ClockInfoHFCLK)
                                    {
                                        if (null != (clkModel.GetClockInfoQueryByID(clockInfo.SrcClkID ?? "")))
                                        {
                                            int indexHFCLK = Array.IndexOf(CyMxS40ClockInfoHFCLK.GUIDS, clockInfo.Id);
                                            if (-1 != indexHFCLK)
                                            {
                                                clk.HFCLKInfo[indexHFCLK] = clockInfo as CyMxS40ClockInfoHFCLK;
                                                clk.SetSignal(sig, compDef.ClkHFCLK, indexHFCLK);
                                            }
                                        }
                                    }
                                    else if (clockInfo is CyMxS40ClockInfoDigSig)
                                    {
                                        if (null != (clkModel.GetClockInfoQueryByID(clockInfo.SrcClkID ?? "")))
                                        {
                                            // A digital signal clock does not drive its own new
                                            // signal. Instead, the source clock's source-only
                                            // signal goes to DsiIn at the clock's table index.
                                            var srcSig = GetSourceOnlySig(clkModel.GetClockInfoQueryByID(clockInfo.SrcClkID ?? ""));
                                            if (null != srcSig)
                                            {
                                                int indexDigSig = Array.IndexOf(CyMxS40ClockInfoDigSig.GUIDS, clockInfo.Id);
                                                if (-1 != indexDigSig)
                                                {
                                                    clk.SetSignal(srcSig, compDef.DsiIn, indexDigSig);
                                                    // This break leaves only the inner switch, so the
                                                    // unknown-source report is skipped while
                                                    // AddClockInfo below still runs.
                                                    break;
                                                }
                                            }
                                        }

                                        // Reached when the source or index cannot be resolved;
                                        // only enabled clocks are reported.
                                        if (clockInfo.Enabled)
                                        {
                                            CyApp app = CyApp.Current;
                                            mpr.UnknownClockSource(CyFitter.DsFitMsgMgr, app.ExecutableName, clockInfo.SrcClkName, clockInfo.DisplayName);
                                        }
                                    }
                                    break;
                            }
                            AddClockInfo(clockInfo, sig, null, null);
                        }
                        break;

                    case CyClockScope.Local:
                        break;

                    case CyClockScope.Project:
                        break;

                    case CyClockScope.Routed:
                        break;

                    default:
                        Trace.Fail("unknown clock scope");
                        break;
                }
            }

            // Runs between the chip-level and local passes, so the local clocks are built on top
            // of the chip-level clock sources just set up.
            ReEstablishClockSources();
            //Create Clocks for Divided Clocks
            {
                // Collects every local clock, enabled or not; disabled ones are removed later
                // without getting a signal.
                List<CyClockWrap> oldClks = new List<ICyClockInfoQuery>();

                foreach (string ID in Ids)
                {
                    CyClockWrap clockInfo = clkModel.GetClockInfoQueryByID(ID);
                    if (clockInfo.Scope == CyClockScope.Local)
                    {
                        oldClks.Add(clockInfo);
                    }
                }

                // Each pass scans from the front for the first clock whose source is not itself a
                // pending local clock. Example: A is sourced by B, B by chip clock C, and the list
                // is [A, B]. A is skipped because B is pending, B is created, and A follows on the
                // next pass.
                while (oldClks.Count != 0)
                {
                    int i = 0;
                    CyClockWrap clkInfo = oldClks[i];
                    CyClockWrap previous = null;
                    if (clkInfo.HasSrcClk)
                    {
                        previous = clkModel.GetClockInfoQueryByID(clkInfo.SrcClkID);
                    }
                    while (clkInfo.HasSrcClk && null != previous)
                    {
                        if (oldClks.Contains(previous))
                        {
                            i++;
                            if (i < oldClks.Count)
                            {
                                clkInfo = oldClks[i];
                                if (clkInfo.HasSrcClk)
                                {
                                    previous = clkModel.GetClockInfoQueryByID(clkInfo.SrcClkID);
                                }
                                else
                                {
                                    previous = null;
                                }
                            }
                            else
                            {
                                clkInfo = null;
                                previous = null;
                            }
                        }
                        else
                        {
                            previous = null;
                        }
                    }

                    // A null clkInfo means every remaining clock's source was still pending, and
                    // nothing is removed on that pass.
                    if (clkInfo != null)
                    {
                        oldClks.Remove(clkInfo);
                        if (clkInfo.Enabled)
                        {
                            CyName name = CreateUniqueName(null, ClockCell.Name.Value + "_" + clkInfo.NetlistName);
                            CySignal sig = m_mapped.SigMgr.Create(name, CySignalType.Undefined);
                            AddClockInfo(clkInfo, sig, null, null);

                            //MXS40-566 Connecting PUMP_PERI to PASS clock
                            if (clkInfo.Id == "8AF878A3-9701-44BB-864C-92E241DEEFC9")
                            {
                                PassBlockCell.SetSignal(sig, PassBlockCell.MyCompDef.ClockPumpPeri);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Cleans up the clock network and then selects global clocks inside a report bookmark.
        /// Existing-clock infos are tied to generator slots. Other non-chip, non-routed clocks are
        /// grouped with the clocks that derive from them, and each group is assigned through the
        /// clock block cell.
        /// </summary>
        protected override void CreateGlobalClocks()
        {
            CyPrintStyle style = new CyPrintStyle();
            style.IncrIndent();

            // The order matters: sources are re-linked before direct clocks are removed, and
            // absorption at clock, enable and reset terminals comes before unused cells are
            // removed.
            ReEstablishClockSources();
            EliminateDirectClocks();
            ReorderClocks();
            AbsorbAtClockTerminals();
            AbsorbAtClockEnableTerminals();
            AbsorbAtResetTerminals();
            RemoveUnusedCells(true);

            var globaleClkSelecBookmark = new CyBookmarkWriter(m_rpt);
            globaleClkSelecBookmark.WriteStart("Global Clock Selection");

            List<CyMapperClockInfo> clks = new List<CyMapperClockInfo>();
            foreach (CyMapperClockInfo info in m_clkInfos)
            {
                // Existing clocks go to a generator slot whose input already carries this clock's
                // input signal, and only when the synchronous settings of the two agree.
                if (info.Info is CyClockInfo2Existing)
                {
                    CyDWRMgr dwr = DB.DWRMgr;
                    CyMxS40ClockModel clkModel = dwr.GetResourceModel<CyMxS40ClockModel>(CyResourceType.CyDWR_RESRCTYE_CLOCKS);
                    bool hookedUp = false;
                    for (int i = 0; i < DB.MappedDesign.Chip.Params.NumDigitalClocks; i++)
                    {
                        if (((CyComp)ClockGenBlockCell).GetSignal(m_clkGenCell.MyCompDef.GenClkIn, i) == info.InSignal)
                        {
                            if (ClockGenBlockCell.GetClockInfo(i).IsSynchronous(clkModel) == info.Info.IsSynchronous(clkModel))
                            {
                                hookedUp = true;
                                CySignal destSig = ((CyComp) m_clkGenCell).GetSignal(m_clkGenCell.MyCompDef.GenClkOut, i);
                                // Each reassignment takes the port off OutSignal's targets, which
                                // is why the loop always reads entry 0 until no targets remain.
                                while (info.OutSignal.NumTargets > 0)
                                {
                                    CyPort port = (info.OutSignal.Targets)[0];
                                    if (port.Comp is CyPkMacroCell)
                                    {
                                        (port.Comp as CyPkMacroCell).ReplaceInput(info.OutSignal, destSig, true);
                                    }
                                    else
                                    {
                                        port.Signal = destSig;
                                    }
                                }
                            }
                            else
                            {
                                // Found a matching slot with different synchronous settings:
                                // reported, and hookedUp stays false for that slot.
                                mpr.ClkGenNonmatchingSync(CyFitter.DsFitMsgMgr, m_appName, info.InSignal.Name, info.Info.NetlistName, ClockGenBlockCell.GetClockInfo(i).NetlistName);
                            }
                        }
                    }

                    // When the clock comes from an input pin, every other PA output pin on the
                    // same logical port is reported as a second source.
                    if (info.InSignal != null && info.InSignal.Source != null)
                    {
                        CyPkIOCell clkIn = info.InSignal.Source.Comp as CyPkIOCell;
                        if (clkIn != null && clkIn.LogicalPort != null)
                        {
                            foreach (CyPkIOCell cell in clkIn.LogicalPort.PaOutputPins)
                            {
                                if (cell != clkIn)
                                {
                                    mpr.PinInputClockInputMultipleSources(CyFitter.DsFitMsgMgr, m_appName, clkIn.LogicalPort.Name, cell.Name, info.Info.DisplayName);
                                }
                            }
                        }
                    }

                    // No slot matched, so the generator cell connects the input and output signals
                    // itself.
                    if (!hookedUp)
                    {
                        ClockGenBlockCell.HookUpClockSigs(info.InSignal, info.OutSignal, info.Info as CyHobtoClockInfo);
                    }
                }
                else if (info.Info.Scope != CyClockScope.Chip && info.Info.Scope != CyClockScope.Routed)
                {
                    clks.Add(info);
                }
            }

            CyMapperClockInfo csdClk = null;
            // Only on devices without m0s8peri hardware: the clock feeding CSDv1 Clk2 is moved to
            // the front, and the Clk1 clock is remembered so it joins the first group assigned.
            if (0 ==m_devNode.IpBlocks.GetIPBlockInfo("m0s8peri").HwCount)
            {
                //Must come before CSD
                CyMapperClockInfo mfclk = null;
                foreach (CyMapperClockInfo item in clks)
                {
                    switch (GetCSDv1ClockInput(item))
                    {
                        case CSDv1_Clock.CLOCK1:
                            csdClk = item;
                            break;
                        case CSDv1_Clock.CLOCK2:
                            mfclk = item;
                            break;
                        case CSDv1_Clock.INVALID:
                            break;
                    }
                }
                if (null != mfclk)
                {
                    clks.Remove(mfclk);
                    clks.Insert(0, mfclk);
                }
            }

            // Builds a group from the first clock and then each later clock whose source id equals
            // the current chain end's id, or which is the CSD clock. Example: [X, Z sourced by Y,
            // Y sourced by X] groups X with Y; Z's source Y is not the chain end when Z is
            // scanned, so Z is left for a later group.
            while (clks.Count != 0)
            {
                int k = 0;
                CyMapperClockInfo clk = clks[k];
                List<CyM0S8ClockSignalInfo> sigInfos = new List<CyM0S8ClockSignalInfo>();
                sigInfos.Add(GetSignalsForClock(clk));
                for (++k; k < clks.Count; k++)
                {
                    if (clks[k].Info.SrcClkID == clk.Info.Id || clks[k] == csdClk)
                    {
                        clk = clks[k];
                        sigInfos.Add(GetSignalsForClock(clk));
                    }
                }

                //------------------------------------------------
                // Select and assign the clocks to the target clocks.
                //------------------------------------------------
                bool success = ClockBlockCell.AssignClock(sigInfos, m_mapped, m_rpt);
                // On failure the method returns at once, leaving m_clkInfos as it is and skipping
                // the UDB clock-enable remap, routed-clock handling and the bookmark end.
                if (!success)
                {
                    return;
                }
                else
                {
                    foreach (NorleNo.Device.FitterPSoC.M0S8.Mapped.CyM0S8ClockSignalInfo info in sigInfos)
                    {
                        // Assigned clocks leave the work list and their clock cells are destroyed,
                        // so the outer loop ends once every clock has been grouped.
                        clks.Remove(info.ClockInfo);
                        DestroyComp(info.ClockInfo.ClkCell);
                    }
                }
            }

            // Cleared only after every clock has been assigned.
            m_clkInfos.Clear();

            // Remap the clock enable cells for blocks that support clock gate enable
            RemapUDBClockEnableCells();

            //handle routed clocks created when doing clock sources
            ResolveUDBRoutedClocks();
            globaleClkSelecBookmark.WriteEnd();
        }

        /// <summary>
        /// Moves every target of the clock's output signal onto a destination: a per-index signal
        /// for fixed-function clock slots, one shared digital signal, or one shared analog signal.
        /// Invalid targets are reported and disconnected. It returns the destinations, plus a flag
        /// saying whether a divided clock is aligned to this clock.
        /// </summary>
        private CyM0S8ClockSignalInfo GetSignalsForClock(CyMapperClockInfo clk)
        {
            NorleNo.Common.Db.DeviceDb.Arch.CySignal source = clk.OutSignal;
            NorleNo.Common.Db.DeviceDb.Arch.CySignal digitalDest = null;
            NorleNo.Common.Db.DeviceDb.Arch.CySignal analogDest = null;
            CyDictionary<int, NorleNo.Common.Db.DeviceDb.Arch.CySignal> fixedFuncDest = new CyDictionary<int, NorleNo.Common.Db.DeviceDb.Arch.CySignal>();
            CySet<CyPkFFBLocation.FFBType> complainedFFBTypes = new CySet<CyPkFFBLocation.FFBType>();

            // Maps block type plus signal name to the list of block indices with a fixed-function
            // clock. Example: type "AB" and signal "clk" give the key "ABclk". The map is built
            // fresh for each call.
            IEnumerable<CyPClkLocation> clocks = m_mapped.Chip.Params.ClockDistribution.GetFFClockLocations(CyPClkDistribution.ClockType.FIXED_FUNCTION);
            Dictionary<string, List< int>> fixedFunctionLocations = new Dictionary<string, List<int>>();
            foreach (CyPClkLocation loc in clocks)
            {
                string nameLoc = loc.BlockType + loc.SignalName;
                List<int> list;
                if (!fixedFunctionLocations.TryGetValue(nameLoc, out list))
                {
                    fixedFunctionLocations[nameLoc] = list = new List<int>();
                }
                list.Add((int)loc.BlockIndex);
            }

            // Every branch detaches the port from source, either by reassigning it or by setting
            // it to null, which is what lets this loop end.
            while (source.NumTargets > 0)
            {
                CyPort port = (source.Targets)[0];
                CyPkFFBCompDef p4ffbDef = port.Comp.CompDef as CyPkFFBCompDef;
                // Ports on components that are not fixed-function blocks get the empty key, which
                // matches no location.
                string key = null != p4ffbDef ? p4ffbDef.FFBType + "" + port.PortDef.Name : "";
                List<int> ffbLocs;
                if (fixedFunctionLocations.TryGetValue(key, out ffbLocs))
                {
                    int location, index;
                    bool canAssign;
                    // canAssign is true when the slot is already taken, either by an existing
                    // fixed-function clock or earlier in this call. Locations are popped until a
                    // free slot turns up or the list runs out. Example: locations [0, 1] where 0
                    // maps to a taken index 5 and 1 to a free index 6 give an "_ff6" signal.
                    do
                    {
                        location = ffbLocs[0];
                        ffbLocs.RemoveAt(0);

                        if (0 == ffbLocs.Count)
                        {
                            // Once a key's locations are all used up it is removed, so later ports
                            // with that key fall through to the digital, analog or invalid
                            // branches.
                            fixedFunctionLocations.Remove(key);
                        }

                        index = m_mapped.Chip.Params.GetFFClockIdx(p4ffbDef.FFBType, location, port.PortDef.Name);
                        canAssign = 0 <= index && ((null != ClockBlockCell.GetFixedFunctionClockInfo(index)) || fixedFuncDest.ContainsKey(index));
                    }
                    while (0 < ffbLocs.Count && (true == canAssign));

                    if ((false == canAssign))
                    {
                        CyName destName = CreateUniqueName(source, "_ff" + index);
                        fixedFuncDest[index] = m_mapped.SigMgr.Create(destName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                        port.Signal = fixedFuncDest[index];
                    }
                    else
                    {
                        // Every location was taken: the message is raised once per block type in
                        // this call, and the port is disconnected.
                        if (!complainedFFBTypes.Contains(p4ffbDef.FFBType))
                        {
                            complainedFFBTypes.Add(p4ffbDef.FFBType);
                            mpr.TooManyFFBClocks(CyFitter.DsFitMsgMgr, m_appName, p4ffbDef.FFBType.ToString());
                        }
                        port.Signal = null;
                    }

                    continue;
                }
                else if (port.PortDef.IsDigitalClockPort)
                {
                    // One digital destination is shared by every digital clock port of this clock,
                    // created on first need.
                    if (null == digitalDest)
                    {
                        CyName destName = CreateUniqueName(source, "_digital");
                        digitalDest = m_mapped.SigMgr.Create(destName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                    }
                    if (port.Comp is CyPkMacroCell)
                    {
                        (port.Comp as CyPkMacroCell).ReplaceInput(source, digitalDest, true);
                    }
                    else
                    {
                        port.Signal = digitalDest;
                    }
                }
                else if (port.PortDef.IsAnalogClockPort)
                {
                    // Same as the digital case: all analog clock ports of this clock share one
                    // destination signal.
                    if (null == analogDest)
                    {
                        CyName destName = CreateUniqueName(source, "_analog");
                        analogDest = m_mapped.SigMgr.Create(destName, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.Undefined);
                    }
                    if (port.Comp is CyPkMacroCell)
                    {
                        (port.Comp as CyPkMacroCell).ReplaceInput(source, analogDest, true);
                    }
                    else
                    {
                        port.Signal = analogDest;
                    }
                }
                else
                {
                    mpr.InvalidClockConn(CyFitter.DsFitMsgMgr, m_appName, clk.Info.DisplayName, port.Comp.Name.Value, port.PortDef.Name);
                    port.Signal = null;
                }
            }

            // Checks every recorded clock info for a divided clock aligned to this clock's id; the
            // first match sets the flag.
            bool divided = false;
            foreach (var test in m_clkInfos)
            {
                var div = test.Info as CyClockInfo2DividedClk;
                if (null != div && div.AlignedClkID == clk.Info.Id)
                {
                    divided = true;
                    break;
                }
            }
            return new CyM0S8ClockSignalInfo(clk, fixedFuncDest, digitalDest, analogDest, divided);
        }

        /// <summary>
        /// Says which CSDv1 clock input, if any, a clock drives.
        /// </summary>
        private enum CSDv1_Clock { CLOCK1, CLOCK2, INVALID };
        /// <summary>
        /// Returns the input of the first CSDv1 target whose Clk1 or Clk2 is this output signal; a
        /// null output or no such target gives INVALID.
        /// </summary>
        private static CSDv1_Clock GetCSDv1ClockInput(CyMapperClockInfo clockInfo)
        {
            if (null != clockInfo.OutSignal)
            {
                foreach (var target in clockInfo.OutSignal.Targets)
                {
                    CyP4CSDv1Cell cell = target.Comp as CyP4CSDv1Cell;
                    if (null != cell)
                    {
                        if (cell.Clk1 == clockInfo.OutSignal)
                        {
                            return CSDv1_Clock.CLOCK1;
                        }
                        else if (cell.Clk2 == clockInfo.OutSignal)
                        {
                            return CSDv1_Clock.CLOCK2;
                        }
                    }
                }
            }
            return CSDv1_Clock.INVALID;
        }
        #endregion Clock Implementation
        #region Analog Support


        /// <summary>
        /// Intentionally empty: no analog pump is created on this platform.
        /// </summary>
        protected override void CreateAnalogPump()
        {
        }
        #endregion Analog Support
    }
}
