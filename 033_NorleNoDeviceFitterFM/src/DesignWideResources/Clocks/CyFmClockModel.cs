/*
 * Keeps the configuration of a fixed set of system clocks and turns it into register values for
 * generated headers. On a data reload, the clocks are rebuilt from stored design-wide data under
 * the "SystemClks" key, falling back to defaults. They are then solved and a change event is
 * raised. Each Configure method changes one clock, re-solves the whole set and publishes the
 * result. GetHeaders reads the solved clocks and packs enables, source selects, divider indexes,
 * wait cycles and PLL factors into hexadecimal macro values. The device catalog's FmClockRange and
 * FmMainPllInOutRange strings are parsed to give clock limits, CLKHC accuracy and PLL ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterFM.DesignWideResources.Systems;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Framework;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    /// <summary>
    /// All clocks live in the inherited m_clocks dictionary keyed by clock id; most methods here
    /// cast entries to their concrete clock types, so each id must map to the matching class.
    /// </summary>
    internal class CyFmClockModel : CyClockModel<CyClockInfo>
    {
        /// <summary>
        /// Created empty by the main constructor and handed to the CyDictionary constructor from
        /// the source model when copying.
        /// </summary>
        private CyDictionary<string, string> m_localNameIdMap;

        public CyFmClockModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework) 
        {
            m_localNameIdMap = new CyDictionary<string, string>();
        }

        /// <summary>
        /// Builds the editor working copy. Default-scoped clocks (EACDefault and
        /// FixedFunctionDefault) are not cloned here; every other clock is added as its own
        /// CloneForEditor result under its Id. Every entry is cast to CyFmClockInfo by the foreach.
        /// </summary>
        public CyFmClockModel(CyFmClockModel model)
            : base(model)
        {
            m_localNameIdMap = new CyDictionary<string, string>(model.m_localNameIdMap);

            foreach (CyFmClockInfo clockInfo in model.m_clocks.Values)
            {
                if (clockInfo.Scope == CyClockScope.EACDefault 
                    || clockInfo.Scope == CyClockScope.FixedFunctionDefault)
                {
                    continue;
                }

                var clk = clockInfo.CloneForEditor();
                m_clocks.Add(clk.Id, clk);
            }

            // Each notice of the source is wrapped in a new CyStsMsg, so the copy reports the same
            // errors and warnings as the model it came from.
            foreach (var notice in model.NoticeSet.Msgs)
            {
                NoticeSet.Insert(new CyStsMsg(notice));
            }
        }

        /// <summary>
        /// Divided clocks in this model take CLKMASTER as their source clock.
        /// </summary>
        public override string DividerSourceClockId
        {
            get
            {
                return CyFmClocks.ClockCLKMASTER;
            }
        }

        /// <summary>
        /// An empty id means this model has no boost clock.
        /// </summary>
        protected override string BoostClockId
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// This model runs no design rule checks of its own.
        /// </summary>
        protected override void CheckDRCs(CyElabInfo info)
        {
        }

        /// <summary>
        /// Reports whether a pad is held by a clock: only fixed functions of block "fm_clock" are
        /// looked at. clkName is set only on a true result and is empty otherwise. When the MO or
        /// SO clock is disabled, the search stops at once with false, and later fixed functions on
        /// the pad are not checked.
        /// </summary>
        public override bool ReservedForClockUse(CyPad pad, out string clkName)
        {
            clkName = String.Empty;

            foreach (var ff in pad.FixedFunctions )
            {
                if (ff.FFB != "fm_clock")
                {
                    continue;
                }

                if (ff.Signal == "FRCK")
                {
                    // The FRCK pad counts as reserved only when the FRCK clock is enabled and its
                    // port number and offset equal the pad's port and pin.
                    var frClk = (CyFMClockInfoFRCK)m_clocks[CyFmClocks.ClockFRCK];
                    if (frClk.Enabled &&
                        frClk.PortNumber == pad.Port &&
                        frClk.PortOffset == pad.PortPin)
                    {
                        clkName = frClk.DisplayName;
                        return true;
                    }
                }

                if (ff.Signal == "X0" || ff.Signal == "X1")
                {
                    var ecoClk = (CyFMClockInfoCLKMO)m_clocks[CyFmClocks.ClockCLKMO];
                    if (!ecoClk.Enabled)
                    {
                        return false;
                    }

                    // In oscillator mode both pins are in use and are named after the signal, e.g.
                    // signal X1 gives "MO_X1".
                    if (ecoClk.UseEco)
                    {
                        clkName = "MO_" + ff.Signal;
                        return true;
                    }

                    // Without the oscillator, only X0 carries the external clock. For X1 this
                    // branch falls through to false, so the pin stays free.
                    if (ff.Signal == "X0")
                    {
                        clkName = "MO_EXTCLK";
                        return true;
                    }

                    return false;
               }

                if (ff.Signal == "X0A" || ff.Signal == "X1A")
                {
                    var wcoClk = (CyFMClockInfoCLKSO)m_clocks[CyFmClocks.ClockCLKSO];
                    if (!wcoClk.Enabled)
                    {
                        return false;
                    }

                    // Same rule as for MO: in oscillator mode X0A and X1A give "SO_X0A" and
                    // "SO_X1A"; otherwise only X0A is reserved, as "SO_EXTCLK".
                    if (wcoClk.UseWco)
                    {
                        clkName = "SO_" + ff.Signal;
                        return true;
                    }

                    if (ff.Signal == "X0A")
                    {
                        clkName = "SO_EXTCLK";
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Device info is taken from the stored data, so a device change is handled as a full
        /// DataChanged reload.
        /// </summary>
        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
            ReloadDWRInfo(CyDWRChangeType.DataChanged);
        }

        /// <summary>
        /// A null design skips only the instance update; the clocks are still solved and listeners
        /// are still notified.
        /// </summary>
        protected override void ReloadDesignInfo(CyFullDesign design) 
        {
         
            //if there is a change in the design, then reload design info
            if (design != null)
            {
                // An instance counts as a system clock instance when its component name is a valid
                // component of the FM system set.
                Predicate<CyInst> isInstSystemClock = 
                    (inst) => CySystemComponents.IsValidSystemComponent(inst.ComponentName,
                            CySystemComponents.Set.Comp_System_FM_System
                            );
              

                UpdateKnownInstances(design, isInstSystemClock);
            }

            SolveClocks();

            OnModelChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Adds this family's macros to the base headers. The values are derived from the solved
        /// clocks, so SolveClocks has to have run since the last change.
        /// </summary>
        public override System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<string, string>> GetHeaders()
        {
            var ret = base.GetHeaders();

            // These casts need all nine clocks to exist; LoadOrCreateSystemClocks always creates
            // each of them, whether from stored data or defaults.
            var mo = (CyFMClockInfoCLKMO)m_clocks[CyFmClocks.ClockCLKMO];
            var so = (CyFMClockInfoCLKSO)m_clocks[CyFmClocks.ClockCLKSO];
            var hc = (CyFMClockInfoCLKHC)m_clocks[CyFmClocks.ClockCLKHC];
            var pll = (CyFMClockInfoCLKPLL)m_clocks[CyFmClocks.ClockCLKPLL];
            var master = (CyFMClockInfoCLKMaster)m_clocks[CyFmClocks.ClockCLKMASTER];
            var bus = (CyFMClockInfoCLKBase)m_clocks[CyFmClocks.ClockCLKBASE];
            var busAPB0 = (CyFMClockInfoCLKAPB0)m_clocks[CyFmClocks.ClockCLKAPB0];
            var busAPB1 = (CyFMClockInfoCLKAPB1)m_clocks[CyFmClocks.ClockCLKAPB1];
            var swdog = (CyFMClockInfoCLKSWDOGCLK)m_clocks[CyFmClocks.ClockCLKSWDOGCLK];

            string macroValue = null;
            if (mo.Enabled)
            {
                // The frequency is converted to hertz and truncated to an int with a "ul" suffix,
                // e.g. 4 MHz gives "4000000ul". The macro is left out while the clock is disabled.
                macroValue = String.Format("{0}ul", (int)mo.DesiredFrequency.GetFrequencyIn(CyWUIFreqUnits.HertzUnit));
                ret.Add(new KeyValuePair<string, string>("__CLKMO", macroValue));
            }

            if (so.Enabled)
            {
                macroValue = String.Format("{0}ul", (int)so.DesiredFrequency.GetFrequencyIn(CyWUIFreqUnits.HertzUnit));
                ret.Add(new KeyValuePair<string, string>("__CLKSO", macroValue));
            }

            uint value = 0;
            // The master clock's source supplies a source-select code placed from bit 5 upward; a
            // negative code means no field is written.
            var src = (CyFmClockInfo)GetClockInfoQueryByID(master.SrcClkID);
            int rcs = src.ScmCtlRcs;
            if (rcs >= 0)
            {
                value |= ((uint) rcs << 5);
            }

            // Each enabled configurable clock with a non-negative ScmCtlBitOffset sets its own
            // bit. For example, code 2 plus enabled clocks at offsets 1 and 3 gives 0x40 | 0x2 |
            // 0x8 = 0x4a, written "0x0000004aul".
            foreach (string clkId in ConfigurableClockIDs)
            {
                var clk = (CyFmClockInfo)GetClockInfoQueryByID(clkId);
                
                int offset = clk.ScmCtlBitOffset;
                if (offset < 0 || !clk.Enabled)
                {
                    continue;
                }

                value |= (1u << (int)offset);
            }

            macroValue = String.Format("0x{0:x8}ul", value);
            ret.Add(new KeyValuePair<string, string>("SCM_CTL_Val", macroValue));

            CyFmClockInfo[] dividerClocks = new CyFmClockInfo[]
                {
                    bus,
                    busAPB0,
                    swdog
                };

            foreach (var dividerClk in dividerClocks)
            {
                // The macro holds the position of the chosen divider in the clock's Dividers
                // array, not the divider itself. With Dividers {1, 2, 4, 8} and Divider 4 the
                // value is "2". A divider not in the array gives -1, which the uint cast turns
                // into 4294967295.
                uint divider = (uint)Array.IndexOf(dividerClk.Dividers, dividerClk.Divider);
            
                ret.Add(new KeyValuePair<string, string>(dividerClk.DividerValueMacro,
                                                        divider.ToString()));
            }

            // APB1 uses the same index encoding plus bit 7 when enabled. For example, index 1 with
            // APB1 enabled gives 0x81, written "0x00000081ul".
            uint busSelectDivider = (uint)Array.IndexOf(busAPB1.Dividers, busAPB1.Divider);
            if (busAPB1.Enabled)
            {
                busSelectDivider |= 0x00000080;
            }

            macroValue = String.Format("0x{0:x8}ul", busSelectDivider);
            ret.Add(new KeyValuePair<string, string>(busAPB1.DividerValueMacro, macroValue));

            // The SO wait-cycle setting goes from bit 4 up and the MO setting in the low bits; SO
            // 3 and MO 5 give 0x35.
            uint cwTmr = 0;
            cwTmr |= (uint)so.OscStabilizationWaitCycles << 4;
            cwTmr |= (uint)mo.OscStabilizationWaitCycles;

            macroValue = String.Format("0x{0:x8}ul", cwTmr);
            ret.Add(new KeyValuePair<string, string>("CSW_TMR_Val", macroValue));

            // Bit 4 marks CLKHC as the PLL source; the PLL wait-cycle setting fills the low bits.
            uint pswTmr = 0;
            if (pll.SrcClkID == CyFmClocks.ClockCLKHC)
            {
                pswTmr |= 0x00000010;
            }

            pswTmr |= (uint)pll.OscStabilizationWaitCycles;

            macroValue = String.Format("0x{0:x8}ul", pswTmr);
            ret.Add(new KeyValuePair<string, string>("PSW_TMR_Val", macroValue));

            // The registers store each PLL factor minus one. For example, K=2 and M=10 give (1 <<
            // 4) | 9 = 0x19 in CTL1, and N=5 gives 4 in CTL2. Both macros are left out while the
            // PLL is disabled.
            if (pll.Enabled)
            {
                uint pllCtl1 = 0, pllCtl2 = 0;
                pllCtl1 |= (((uint)pll.K - 1) << 4);
                pllCtl1 |= (uint)(pll.M - 1);
                pllCtl2 |= (uint)(pll.N - 1);

                macroValue = String.Format("0x{0:x8}ul", pllCtl1);
                ret.Add(new KeyValuePair<string, string>("PLL_CTL1_Val", macroValue));

                macroValue = String.Format("0x{0:x8}ul", pllCtl2);
                ret.Add(new KeyValuePair<string, string>("PLL_CTL2_Val", macroValue));
            }

             // This macro is always emitted: "1" when CR trimming is enabled on CLKHC, else "0".
             ret.Add(new KeyValuePair<string, string>("CR_TRIM_SETUP", hc.CrTrimEnable ? "1" : "0"));            
            return ret;
        }

        /// <summary>
        /// Drops every clock whose scope is not EACDefault, then rebuilds the system clocks from
        /// the stored data. Ids are gathered first because m_clocks cannot be changed while it is
        /// being enumerated. Solving runs before the change event, so listeners see solved values.
        /// </summary>
        protected override void ReloadDWRInfo(CyDWRChangeType changeType)
        {
            var data = GetStoredData(CyResourceDWRKey.ID_System_Clocks);

            List<string> toRemove = new List<string>();
            foreach (CyClockInfo info in m_clocks.Values)
            {
                if (info.Scope != CyClockScope.EACDefault)
                {
                    toRemove.Add(info.Id);
                }
            }

            foreach (string id in toRemove)
            {
                m_clocks.Remove(id);
            }

            LoadOrCreateSystemClocks(data);
            SolveClocks();
            OnModelChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Each system clock is read from its entry under "SystemClks". When no entry exists, the
        /// clock gets default settings. Assignment by indexer replaces any clock already stored
        /// under the same id. CLKHC also receives the accuracy from GetAccuracy, and the PLL
        /// receives the ranges from GetPLLInOutRange, so the selected device must be available.
        /// </summary>
        private void LoadOrCreateSystemClocks(CyDictionary<string, CyResourceEntry> data)
        {
            CyClockInfo system;
            CyDWRDataEdit edit = new CyDWRDataEdit(data);

            var dict = 
                CyClockModel<CyClockInfo>.GetSystemClkConfigDict(
                    CyFmClocks.ClockCLKLC,
                    "SystemClks",
                    edit);
            system = dict != null 
                        ? new CyFMClockInfoCLKLC(dict) 
                        : new CyFMClockInfoCLKLC();
            m_clocks[CyFmClocks.ClockCLKLC] = system;

            dict =
                CyClockModel<CyClockInfo>.GetSystemClkConfigDict(
                    CyFmClocks.ClockCLKMO,
                    "SystemClks",
                    edit);
            system = dict != null 
                        ? new CyFMClockInfoCLKMO(dict)
                        : new CyFMClockInfoCLKMO();
            m_clocks[CyFmClocks.ClockCLKMO] = system;

            dict =
                CyClockModel<CyClockInfo>.GetSystemClkConfigDict(
                    CyFmClocks.ClockCLKHC,
                    "SystemClks",
                    edit);
            system = dict != null 
                        ? new CyFMClockInfoCLKHC(GetAccuracy(), dict)
                        : new CyFMClockInfoCLKHC(GetAccuracy());
            m_clocks[CyFmClocks.ClockCLKHC] = system;

            dict = 
                CyClockModel<CyClockInfo>.GetSystemClkConfigDict(
                    CyFmClocks.ClockCLKSO,
                    "SystemClks",
                    edit);
            system = dict != null 
                        ? new CyFMClockInfoCLKSO(dict) 
                        : new CyFMClockInfoCLKSO();
            m_clocks[CyFmClocks.ClockCLKSO] = system;

            dict = 
                CyClockModel<CyClockInfo>.GetSystemClkConfigDict(
                    CyFmClocks.ClockCLKPLL,
                    "SystemClks",
                    edit);
            system = dict != null 
                        ? new CyFMClockInfoCLKPLL(GetPLLInOutRange(), dict)
                        : new CyFMClockInfoCLKPLL(GetPLLInOutRange());
            m_clocks[CyFmClocks.ClockCLKPLL] = system;

            dict = 
                CyClockModel<CyClockInfo>.GetSystemClkConfigDict(
                    CyFmClocks.ClockCLKMASTER,
                    "SystemClks",
                    edit);
            system = dict != null 
                        ? new CyFMClockInfoCLKMaster(dict)
                        : new CyFMClockInfoCLKMaster();
            m_clocks[CyFmClocks.ClockCLKMASTER] = system;

            dict = 
                CyClockModel<CyClockInfo>.GetSystemClkConfigDict(
                    CyFmClocks.ClockCLKBASE,
                    "SystemClks",
                    edit);
            system = dict != null 
                        ? new CyFMClockInfoCLKBase(dict) 
                        : new CyFMClockInfoCLKBase();
            m_clocks[CyFmClocks.ClockCLKBASE] = system;

            dict = 
                CyClockModel<CyClockInfo>.GetSystemClkConfigDict(
                    CyFmClocks.ClockCLKAPB0,
                    "SystemClks",
                    edit);
            system = dict != null 
                        ? new CyFMClockInfoCLKAPB0(dict) 
                        : new CyFMClockInfoCLKAPB0();
            m_clocks[CyFmClocks.ClockCLKAPB0] = system;

            dict = 
                CyClockModel<CyClockInfo>.GetSystemClkConfigDict(
                    CyFmClocks.ClockCLKAPB1,
                    "SystemClks",
                    edit);
            system = dict != null 
                        ? new CyFMClockInfoCLKAPB1(dict) 
                        : new CyFMClockInfoCLKAPB1();
            m_clocks[CyFmClocks.ClockCLKAPB1] = system;

            dict = 
                CyClockModel<CyClockInfo>.GetSystemClkConfigDict(
                    CyFmClocks.ClockCLKSWDOGCLK,
                    "SystemClks",
                    edit);
            system = dict != null 
                        ? new CyFMClockInfoCLKSWDOGCLK(dict) 
                        : new CyFMClockInfoCLKSWDOGCLK();
            m_clocks[CyFmClocks.ClockCLKSWDOGCLK] = system;

            // FRCK is bound to the first bonded pad that offers the FRCK function. If the device
            // has no such pad, no FRCK entry is created, and ConfigureFRCK and the FRCK branch of
            // ReservedForClockUse need that entry.
            CyPad pad = PossibleFRClkPads.FirstOrDefault();
            if (pad != null)
            {
                dict =
                    CyClockModel<CyClockInfo>.GetSystemClkConfigDict(
                        CyFmClocks.ClockFRCK,
                        "SystemClks",
                        edit);
                system = dict != null 
                            ? new CyFMClockInfoFRCK(pad, dict) 
                            : new CyFMClockInfoFRCK(pad);
                m_clocks[CyFmClocks.ClockFRCK] = system;
            }
        }

        /// <summary>
        /// The copy constructor builds the editor copy, so default-scoped clocks are not part of
        /// it.
        /// </summary>
        public override CyClockModel<CyClockInfo> CloneForEditor()
        {
            return new CyFmClockModel(this);
        }

        /// <summary>
        /// This model has no clock domains, so the domain and divider-count queries below report
        /// None and zero.
        /// </summary>
        public override CyClockDomains GetClockDomain(string clkID)
        {
            return CyClockDomains.None;
        }

        public override bool GetClockIsDirectConnect(string clkID)
        {
            return false;
        }

        /// <summary>
        /// True only when the clock's direct source is CLKMASTER; the clock must exist, because its
        /// SrcClkID is read without a check.
        /// </summary>
        public override bool GetClockSyncWithMasterClk(string clkID)
        {
            var clk = GetClockInfoQueryByID(clkID);

            return clk.SrcClkID == CyFmClocks.ClockCLKMASTER;
        }

        public override int GetCurrentDividerCountByDomain(CyClockDomains domain)
        {
            return 0;
        }

        public override int GetMaxDividersByDomain(CyClockDomains domain)
        {
            return 0;
        }

        /// <summary>
        /// Joins the model's errors whose agent text equals id, numbered from 1 with one per line,
        /// for example "Error 1: summary". Trim drops the final newline; with no match the result
        /// is empty.
        /// </summary>
        public override String GetErrorMsg(string id)
        {
            String sOutput = String.Empty;
            int errors = 0;
            foreach (var Msg in NoticeSet.Msgs)
            {
                if (Msg.MsgType == CyStsMsgType.Error && (Msg.Agent.ToString() == id))
                {
                    errors++;
                    sOutput += String.Format("{0} {1}: {2}{3}", cyfitlib.Error, errors, Msg.MsgSummary, System.Environment.NewLine);
                }
            }
            return sOutput.Trim();
        }

        /// <summary>
        /// Same format as GetErrorMsg but for warnings of the given agent.
        /// </summary>
        public override String GetWarningMsg(string id)
        {
            String sOutput = String.Empty;
            int warnings = 0;
            foreach (var Msg in NoticeSet.Msgs)
            {
                if (Msg.MsgType == CyStsMsgType.Warning && (Msg.Agent.ToString() == id))
                {
                    warnings++;
                    sOutput += String.Format("{0} {1}: {2}{3}", cyfitlib.Warning, warnings, Msg.MsgSummary, System.Environment.NewLine);                    
                }
            }
            return sOutput.Trim();  
        }
        
        public override bool IsPreservedClockName(string clkname)
        {
            return false;
        }

        /// <summary>
        /// Sends the clock log to the application's current message manager.
        /// </summary>
        protected override void LogClocks()
        {
            LogClocks(CyApp.CurrentMsgMgr);
        }

        /// <summary>
        /// Rewrites instance GUID paths inside the stored system clock data. The data is written
        /// back only when something changed, with an empty set of extra values. The return value
        /// tells the caller whether a write happened.
        /// </summary>
        public override bool UpdateInstGuidKey(string oldInstGuidPath, string newInstGuidPath)
        {
            var val = GetStoredData(CyResourceDWRKey.ID_System_Clocks);
            CyDWRDataEdit edit = new CyDWRDataEdit(val);

            var hasModified = CyClockModel<CyClockInfo>._updateInstGuidKey(
                                        oldInstGuidPath, 
                                        newInstGuidPath, 
                                        edit, 
                                        "SystemClks");	

            if (hasModified)
            {
                SetDataInDWRMgr(CyResourceDWRKey.ID_System_Clocks,
                        edit.Data,
                        new Dictionary<string, string>());
            }

            return hasModified;
        }

        /// <summary>
        /// Every Configure method below follows the same order: change one clock, re-solve all
        /// clocks, then publish, so dependent clocks are updated before the new settings are
        /// published.
        /// </summary>
        protected internal void ConfigureCLKMO(bool enabled, CyFrequency freq, bool useEco, 
            CyFMClockInfoCLKMO.CyOscStabilizationCycles oscStabilizationWaitCycles,
            bool oscStabilizationWaitTimeSourceInternal)
        {
            var clk = (CyFMClockInfoCLKMO)m_clocks[CyFmClocks.ClockCLKMO];

            clk.Configure(enabled, freq, useEco, oscStabilizationWaitCycles, 
                oscStabilizationWaitTimeSourceInternal);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureCLKHC(bool enabled, bool crTrimEnabled)
        {
            var clk = (CyFMClockInfoCLKHC)m_clocks[CyFmClocks.ClockCLKHC];

            clk.Configure(enabled, crTrimEnabled);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureCLKSO(bool enabled, CyFrequency freq, bool useWco,
            CyFMClockInfoCLKSO.CyOscStabilizationCycles oscStabilizationWaitCycles,
            bool oscStabilizationWaitTimeSourceInternal)
        {
            var clk = (CyFMClockInfoCLKSO)m_clocks[CyFmClocks.ClockCLKSO];

            clk.Configure(enabled, freq, useWco, oscStabilizationWaitCycles,
                oscStabilizationWaitTimeSourceInternal);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureCLKPLL(bool enabled, string srcId, string srcName,
            CyFrequency desiredFreq, int k, int n, int m, bool manual,
            CyFMClockInfoCLKPLL.CyOscStabilizationCycles oscStabilizationWaitCycles)
        {
            var clk = (CyFMClockInfoCLKPLL)m_clocks[CyFmClocks.ClockCLKPLL];

            clk.Configure(enabled, srcId, srcName, desiredFreq, k, n, m, 
                manual, oscStabilizationWaitCycles);

            SolveClocks();
            PublishDwrClockInfo();
        }

        /// <summary>
        /// A new master source changes every clock fed from CLKMASTER, which is why the full solve
        /// follows.
        /// </summary>
        protected internal void ConfigureMastrerClk(string srcId, string srcName)
        {
            var clk = (CyFMClockInfoCLKMaster)m_clocks[CyFmClocks.ClockCLKMASTER];

            clk.Configure(srcId, srcName);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureBaseClk(uint divider)
        {
            var clk = (CyFMClockInfoCLKBase)m_clocks[CyFmClocks.ClockCLKBASE];

            clk.Configure(divider);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureAPB0(uint divider)
        {
            var clk = (CyFMClockInfoCLKAPB0)m_clocks[CyFmClocks.ClockCLKAPB0];

            clk.Configure(divider);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureSWDOGCLK(uint divider )
        {
            var clk = (CyFMClockInfoCLKSWDOGCLK)m_clocks[CyFmClocks.ClockCLKSWDOGCLK ];

            clk.Configure(divider);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureAPB1(bool enabled, uint divider)
        {
            var clk = (CyFMClockInfoCLKAPB1)m_clocks[CyFmClocks.ClockCLKAPB1];

            clk.Configure(enabled, divider);
            SolveClocks();
            PublishDwrClockInfo();
        }

        /// <summary>
        /// The clock's own Configure takes the values in a different order (frequency, port,
        /// offset, accuracy, enabled) from this method's parameters.
        /// </summary>
        protected internal void ConfigureFRCK(bool enabled, CyFrequency freq,
            CyAccuracyData accuracy, int portNumber, int portOffset)
        {
            var clk = (CyFMClockInfoFRCK)m_clocks[CyFmClocks.ClockFRCK];

            clk.Configure(freq, portNumber, portOffset, accuracy, enabled);
            SolveClocks();
            PublishDwrClockInfo();
        }

        /// <summary>
        /// True when CLKMASTER runs from the sub clock (CLKSO) or from CLKLC.
        /// </summary>
        internal bool IsSubclockOrLowspeedCRMode()
        {
            var master = (CyFMClockInfoCLKMaster)m_clocks[CyFmClocks.ClockCLKMASTER];
            return master.SrcClkID == CyFmClocks.ClockCLKSO ||
                   master.SrcClkID == CyFmClocks.ClockCLKLC;
        }

        /// <summary>
        /// True only when CLKMASTER is fed by CLKHC.
        /// </summary>
        internal bool IsHighspeedCRMode()
        {
            var master = (CyFMClockInfoCLKMaster)m_clocks[CyFmClocks.ClockCLKMASTER];
            if (master.SrcClkID == CyFmClocks.ClockCLKHC)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Filters the selected device's bonded pads to those exposing signal FRCK of block
        /// "fm_clock". The query is deferred, so it is evaluated again each time it is enumerated.
        /// </summary>
        internal IEnumerable<CyPad> PossibleFRClkPads
        {
            get
            {
                return DeviceQuery.SelectedDevice.PinPackage.BondedPads
                    .Where(pad =>
                    {
                        var ff = pad.GetFFBFromPad("fm_clock", "FRCK", true, -1);
                        return !(null == ff);
                    });
            }
        }

        /// <summary>
        /// Devices without a CAN_Count resource report zero.
        /// </summary>
        public static uint GetCanCount( ICyDcDevice device)
        {
            if (!device.HasResource(CyDevCatRsc.CAN_Count))
            {
                return 0;
            }
            return device.GetResource(CyDevCatRsc.CAN_Count).UintValue;
        }

        /// <summary>
        /// Uses the owning project's resource manager when there is one. Returns two accuracy
        /// values and the default CLKHC frequency, which is null when the catalog gives no default.
        /// With trimming, the result comes from the first row, except the last, whose limits hold
        /// the supply voltage and the device's whole temperature range. Both values are then Item5
        /// of that row, and no match gives NaN, NaN and null. Without trimming, Item5 and Item6 of
        /// the last row are used.
        /// </summary>
        internal Tuple<double, double, CyFrequency> GetAccuracy(bool crTrimEnable = true)
        {
            var queryMgr = OwningPrj != null ? OwningPrj.DWRMgr : DWRMgr;
            CyFmSystemModel sysModel = queryMgr.GetResourceModel<CyFmSystemModel>(CyResourceType.SystemResources);
            ICyDcDevice device = queryMgr.SelectedDevice;

            int minTemp = device.GetResource(CyDevCatRsc.FM_Temperature_Min).IntValue;
            int maxTemp = device.GetResource(CyDevCatRsc.FM_Temperature_Max).IntValue;
            
            double voltage = sysModel.GetVCCVoltage();

            List<Tuple<string, string, string, string, string, string>> clkhcRange =
                ParseClkhcRanges(device.DeviceParams.FmData.FmClockRange,
                                 out string defaultValue);
            CyFrequency defaultFrequency = defaultValue != String.Empty ?
                                             new CyFrequency(Double.Parse(defaultValue), CyWUIFreqUnits.HertzUnit) :
                                             null;

            if (crTrimEnable)
            {
                // "NA" turns off a limit. A row fits when its low voltage is at most VCC, its high
                // voltage at least VCC, its low temperature at most the device minimum and its
                // high temperature at least the device maximum. For example, 2.7, 3.6, -40, 85
                // fits VCC 3.3 on a -40 to 85 device.
                for (int i = 0; i < clkhcRange.Count - 1; ++i)
                {
                    if (clkhcRange[i].Item1 != "NA" && CyBasic.CompareDoubles(Double.Parse(clkhcRange[i].Item1, System.Globalization.CultureInfo.InvariantCulture), voltage) > 0)
                    {
                        continue;
                    }
                    if (clkhcRange[i].Item2 != "NA" && CyBasic.CompareDoubles(Double.Parse(clkhcRange[i].Item2, System.Globalization.CultureInfo.InvariantCulture), voltage) < 0)
                    {
                        continue;
                    }
                    if (clkhcRange[i].Item3 != "NA" && Int32.Parse(clkhcRange[i].Item3, System.Globalization.CultureInfo.InvariantCulture) > minTemp)
                    {
                        continue;
                    }
                    if (clkhcRange[i].Item4 != "NA" && Int32.Parse(clkhcRange[i].Item4, System.Globalization.CultureInfo.InvariantCulture) < maxTemp)
                    {
                        continue;
                    }
                    return new Tuple<double, double, CyFrequency>(
                        Double.Parse(clkhcRange[i].Item5),
                        Double.Parse(clkhcRange[i].Item5),
                        defaultFrequency);
                }
                return new Tuple<double, double, CyFrequency>(Double.NaN, Double.NaN, null);
            }
            return new Tuple<double, double, CyFrequency>(
                Double.Parse(clkhcRange[clkhcRange.Count - 1].Item5),
                Double.Parse(clkhcRange[clkhcRange.Count - 1].Item6),
                defaultFrequency);
        }

        /// <summary>
        /// The space-separated entries are scanned, and the last one containing "CLKHC" is used, or
        /// entry 0 if none does. Field 0 of that entry is the name, the fields then come in groups
        /// of six, and the field after the last group is the default value. With fewer than seven
        /// fields, the list is empty and the default stays empty.
        /// </summary>
        private List<Tuple<string, string, string, string, string, string>> ParseClkhcRanges(
            string clkRange,out string defaultVal)
        {
            List<Tuple<string, string, string, string, string, string>> clkhcValues =
                new List<Tuple<string, string, string, string, string, string>>();
            string[] clkRangeStr = clkRange.Split(' ');
            int tempNum = 0;
            defaultVal = String.Empty;

            for (int index = 0; index < clkRangeStr.Length; index++)
            {
                if (clkRangeStr[index].Contains("CLKHC"))
                {
                    tempNum = index;
                }
            }
            string[] Clk = clkRangeStr[tempNum].Split(',');
            if (Clk.Length >= 7)
            {
                int j = 1;
                // For example, 14 fields give rows from indexes 1 and 7; the loop stops at 13
                // because 13 < 13 fails, so Clk[13] becomes the default.
                for (; j < Clk.Length - 1; j += 6)
                {
                    clkhcValues.Add(Tuple.Create<string, string, string, string, string, string>(Clk[j], Clk[j + 1], Clk[j + 2],
                                                                                                    Clk[j + 3], Clk[j + 4], Clk[j + 5]));
                }
                defaultVal = Clk[j];
            }
            return clkhcValues;
        }

        /// <summary>
        /// Returns the limits from the first range entry whose text contains clkName and yields
        /// both a min and a max; entries without both are skipped. Matching is by substring, so any
        /// entry containing clkName anywhere counts. A missing range string or no usable entry
        /// gives NaN, NaN.
        /// </summary>
        internal Tuple<double, double> GetClockRange(string clkName)
        {
            var queryMgr = OwningPrj != null ? OwningPrj.DWRMgr : DWRMgr;
            CyFmSystemModel sysModel = queryMgr.GetResourceModel<CyFmSystemModel>(CyResourceType.SystemResources);
            string clkRange = queryMgr.SelectedDevice.DeviceParams.FmData.FmClockRange;
            if (!string.IsNullOrEmpty(clkRange))
            {
                string[] clkRanges = clkRange.Split(' ');
                for (int index = 0; index < clkRanges.Length; index++)
                {
                    if (clkRanges[index].Contains(clkName))
                    {
                        GetValue(clkRanges[index], clkName, sysModel, out string name, out string minValue, out string maxValue);
                        if (!string.IsNullOrEmpty(minValue) && !string.IsNullOrEmpty(maxValue))
                        {
                            double min = Double.Parse(minValue);
                            double max = Double.Parse(maxValue);

                            return new Tuple<double, double>(min, max);
                        }
                    }
                }
            }

            return new Tuple<double, double>(Double.NaN, Double.NaN);
        }

        //The values in cyFmClock.dat for FmClockRange are different for CLKMO compared to other clocks.
        //If the clock is CLKMO get the values based on the voltage else Min and Max value is at expected location of string index.
        private static void GetValue(string nameValueString, string clkname,
                    CyFmSystemModel sysmodel, out string name, out string min, out string max)
        {
            min = string.Empty;
            max = string.Empty;
            var parts = nameValueString.Split(',');
            name = parts[0].Trim();
            // The six-field layout applies only when clkname is exactly "CLKMO". A supply voltage
            // equal to the reference takes the fields at index 4 and 5, because CompareDoubles
            // must return below zero for the lower pair. The CLKMO values are not trimmed; the
            // other clocks' values are.
            if (clkname == "CLKMO" && parts.Length == 6)
            {
                double vddVoltage = sysmodel.GetVCCVoltage();
                double refValue = Double.Parse(parts[1], global::System.Globalization.NumberFormatInfo.InvariantInfo);
                if (CyBasic.CompareDoubles(vddVoltage, refValue) < 0)
                {
                    //Min and Max value at index 2 and 3 for CLKMO, when voltage is less than refValue.
                    min = parts[2];
                    max = parts[3];
                }
                else
                {
                    //Min and Max value at index 4 and 5 for CLKMO, when voltage is greater than refValue.
                    min = parts[4];
                    max = parts[5];
                }
            }
            else if (parts.Length >= 3)
            {
                //Min and Max value at index 1 and 2 for remaining clks.
                min = parts[1].Trim();
                max = parts[2].Trim();
            }
        }


        /// <summary>
        /// Each space-separated entry with at least five comma fields adds a range keyed by its
        /// first field, built from the next four parsed numbers; shorter entries are ignored.
        /// Dictionary.Add throws ArgumentException on a repeated key. A null or empty catalog
        /// string yields an empty dictionary.
        /// </summary>
        private IDictionary<string, CyPLLInOutRange> GetPLLInOutRange()
        {
            var queryMgr = OwningPrj != null ? OwningPrj.DWRMgr : DWRMgr;
            string pllInOutRange = queryMgr.SelectedDevice.DeviceParams.FmData.FmMainPllInOutRange;

            Dictionary<string, CyPLLInOutRange> dict = new Dictionary<string, CyPLLInOutRange>();
            if (!string.IsNullOrEmpty(pllInOutRange))
            {
                string[] arrRange = pllInOutRange.Split(' ');
                foreach (string r in arrRange)
                {
                    var items = r.Split(',');
                    if (items.Length >= 5)
                    {
                        dict.Add(items[0],
                                    new CyPLLInOutRange(Double.Parse(items[1]), Double.Parse(items[2]),
                                                        Double.Parse(items[3]), Double.Parse(items[4])));
                    }
                }
            }
            return dict;
        }
    }
}
