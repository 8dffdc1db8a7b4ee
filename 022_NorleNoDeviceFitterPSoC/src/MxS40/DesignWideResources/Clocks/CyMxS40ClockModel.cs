/*
 * Builds and edits the clock tree model of an MxS40 device. _loadOrCreateSystemClocks reads counts
 * and presence flags from the "mxs40srss" IP block parameters and creates one clock info object
 * per clock in the inherited m_clocks map, keyed by Id. Each clock is built from its saved
 * "SystemClks" configuration when there is one and from defaults otherwise. The Configure methods
 * change one clock, then call SolveClocks and PublishDwrClockInfo. Clock path 0 belongs to the FLL
 * and paths 1 to NumPll to the PLLs. The pad checks for WCO, ECO and EXTCLK serve both
 * ReservedForClockUse and the DRC_MuxOveruse rule check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Systems;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using NorleNo.Extensions.Gde;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40ClockModel : CyHobtoClockModel
    {
        /// <summary>
        /// Path numbering rules: there is one FLL, which is why NumDirPath subtracts 1. The FLL
        /// sits on path 0, and PLL n sits on path n + 1, as ConfigurePLL passes to
        /// UpdateHFClkMuxSource.
        /// </summary>
        internal const int NUM_FLL = 1;
        internal const int FLL_PATHMUX_INDEX = 0;
        internal const int FIRSTPLL_PATHMUX_INDEX = 1;

        #region PROPERTIES

        /// <summary>
        /// Specifies whether half-regulated low power mode ("Ultra Low Power") is the only mode supported.
        /// </summary>
        private bool m_ULPOrHT;

        /// <summary>
        /// True when the HTLINREG_PRESENT parameter parses to 0. It is set once in the device
        /// constructor and copied by the editor clone.
        /// </summary>
        internal bool ULPOrHT
        {
            get { return m_ULPOrHT; }
        }

        /// <summary>
        /// Returns the number of PLLs - excludes the FLL
        /// </summary>
        internal int NumPll
        {
            // Zero until _loadOrCreateSystemClocks has read NUM_PLL.
            get { return m_numPll; }
        }

        //-1 for FLL
        internal int NumDirPath
        {
            // Counts the paths driven by neither the FLL nor a PLL. Example: NUM_CLKPATH 5 and
            // NUM_PLL 2 give 5 - 1 - 2 = 2.
            get { return m_numClkPath - 1 - m_numPll; }
        }

        /// <summary>
        /// Read from NUM_HFROOT at load. It bounds the HFCLK loops here and in
        /// UpdateHFClkMuxSource.
        /// </summary>
        internal int NumHfRoot
        {
            get { return m_numHfRoot; }
        }

        /// <summary>
        /// Read from NUM_CLKPATH at load. GetClockPaths returns this many entries.
        /// </summary>
        internal int NumClkPath
        {
            get { return m_numClkPath; }
        }

        /// <summary>
        /// Read from NUM_DSI only when HasRoutedInputClocks is true. Otherwise it keeps its prior
        /// value, which is 0 for a freshly built model.
        /// </summary>
        internal int NumDigSig
        {
            get { return m_numDigSig; }
        }
    
        /// <summary>
        /// Taken from WCOCSV_PRESENT and passed into the WCO constructor at load.
        /// </summary>
        internal bool IsWCOCsvPresent
        {
            get
            {
                return m_wcoCsvPresent;
            }
        }

        /// <summary>
        /// Returns whether the specified HFCLK has a CSV block associated with it
        /// </summary>
        /// <param name="hfclkIdx">hfclk index</param>
        /// <returns></returns>
        internal bool IsHFClkCsvPresent(int hfclkIdx)
        {
            // Tests bit hfclkIdx of the MASK_HFCSV value. Example: mask 5 (binary 101) gives true
            // for HFCLK 0 and HFCLK 2, and false for HFCLK 1.
            return (m_maskHFCsv & (1 << hfclkIdx)) > 0;
        }

        internal IList<string> HFClkTargets
        {
            get
            {
                // Holds one string per HF root, each a comma-separated list of "FFB.Signal"
                // connections. It stays empty when the device has no clock distribution data, so
                // callers must not assume it has NumHfRoot entries.
                return m_hfclkTargets;
            }
        }

        internal bool HFClkDisablable(int hfclkIndex)
        {
            // Only HFCLK 0 is reported as not disablable. The load step passes this flag to every
            // HFCLK constructor.
            return hfclkIndex != 0;
        }

        /// <summary>
        /// These counts and flags come from the IP block parameters in _loadOrCreateSystemClocks
        /// and are copied field by field by the editor clone.
        /// </summary>
        private int m_numPll;
        private int m_numHfRoot;
        private int m_numClkPath;
        private int m_numDigSig;

        private bool m_wcoCsvPresent;
        private uint m_maskHFCsv;
        /// <summary>
        /// The editor clone assigns this same list reference, so a clone and its source share one
        /// list.
        /// </summary>
        private IList<string> m_hfclkTargets;

        private bool m_backupDomainPresent;

        internal bool BackupDomainPresent
        {
            get
            {
                return m_backupDomainPresent;
            }
        }

        /// <summary>
        /// Readonly: set only by the constructors. It is true only when the device's power mode
        /// resource is the ULTRA_LP enum value.
        /// </summary>
        private readonly bool m_isUltraLowPowerOnlyPart;
        internal bool IsUltraLowPowerOnlyPart
        {
            get
            {
                return m_isUltraLowPowerOnlyPart;
            }
        }

        internal override CyFrequency MaxCPUSpeed
        {
            get
            {
                // The power mode is read on each get, so a change in the system model's power mode
                // selection is reflected without reloading clocks.
                CyMxS40SystemModel.CyPowerMode powerMode = GetSystemPowerMode();
                // A device maximum of 0 or less yields UndefinedFreq instead of a limit.
                if (m_deviceMaxCPUSpeedInMhz > 0)
                {
                    if (!CyMxS40SystemModel.IsUltraLowPower(powerMode))
                    {
                        return new CyFrequency(m_deviceMaxCPUSpeedInMhz, 6, 1.3);
                    }
                    else
                    {
                        // Ultra-low-power modes cap the speed at 50 MHz. Example: a 150 MHz device
                        // in ULP gives 50, while a 25 MHz device stays at 25.
                        return new CyFrequency(Math.Min(m_deviceMaxCPUSpeedInMhz, 50), 6, 3);
                    }
                }
                
                return CyFrequency.UndefinedFreq;
            }
        }
        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Clock counts are not read here. They are filled later by _loadOrCreateSystemClocks.
        /// int.Parse throws if HTLINREG_PRESENT is not an integer string.
        /// </summary>
        public CyMxS40ClockModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
            ICyDcIpBlocks ipBlockInfo = DeviceQuery.SelectedDevice.IpBlocks;
            ICyHardwareIPBlock mxs40SrssIPBlock = ipBlockInfo.GetIPBlockInfo("mxs40srss");
            m_ULPOrHT = int.Parse(mxs40SrssIPBlock.GetParameterValue(0, "HTLINREG_PRESENT"), CultureInfo.InvariantCulture) == 0;
            var PowerModeResource = DeviceQuery.SelectedDevice.GetResource(CyDevCatRsc.PowerModeEnum);

            //By default, this will be false
            if (PowerModeResource != null && PowerModeResource.IsEnum<CyDcPowerMode>())
            {
                var resourcePowerModeEnum = PowerModeResource.EnumValue<CyDcPowerMode>();
                m_isUltraLowPowerOnlyPart = (CyDcPowerMode.ULTRA_LP == resourcePowerModeEnum);
            }
        }

        /// <summary>
        /// Copy constructor used by CloneForEditor. The counts and flags must be copied here,
        /// because this instance does not rerun the parameter-reading load step.
        /// </summary>
        public CyMxS40ClockModel(CyMxS40ClockModel model)
            : base(model)
        {
            this.m_ULPOrHT = model.m_ULPOrHT;

            this.m_numPll = model.m_numPll;
            this.m_numHfRoot = model.m_numHfRoot;
            this.m_numClkPath = model.m_numClkPath;
            this.m_numDigSig = model.m_numDigSig;

            this.m_wcoCsvPresent = model.m_wcoCsvPresent;
            this.m_maskHFCsv = model.m_maskHFCsv;
            this.m_hfclkTargets = model.m_hfclkTargets;

            this.m_backupDomainPresent = model.m_backupDomainPresent;
            this.m_isUltraLowPowerOnlyPart = model.m_isUltraLowPowerOnlyPart;

            // The boost clock, stored under BoostClockId, is cloned from the source model's entry
            // and added to this model's map separately.
            var boost = model.m_clocks[BoostClockId];
            var clonedBoost = (CyHobtoClockInfo)boost.CloneForEditor();
            m_clocks.Add(clonedBoost.Id, clonedBoost);
        }

        public override CyClockModel<CyHobtoClockInfo> CloneForEditor()
        {
            // Makes the editable copy through the copy constructor above.
            return new CyMxS40ClockModel(this);
        }

        #endregion

        public override string DividerSourceClockId
        {
            // The peripheral clock is the reference that GetClockSyncWithMasterClk walks toward.
            get { return CyMxS40ClockInfoPeriClk.ID; }
        }

        #region OVERRIDE METHODS
        /// <summary>
        /// Determines whether a Pad is connected an oscillator, in which case it cannot be used as digital data pad
        /// </summary>
        /// <param name="pad"></param>
        /// <param name="clkName"></param>
        /// <returns></returns>
        public override bool ReservedForClockUse(CyPad pad, out string clkName)
        {
            // The checks run in the order WCO, ECO, EXTCLK and stop at the first match. clkName
            // therefore names that first clock, and it stays "" when the pad is free.
            clkName = "";
            bool ret = false;

            if (!ret)
                ret = IsReservedForWco(pad, ref clkName);

            if (!ret)
                ret = IsReservedForEco(pad, ref clkName);

            if (!ret)
                ret = IsReservedForExtClk(pad, ref clkName);

            return ret;
        }

        /// <summary>
        /// Returns true only when a WCO exists in the model, is enabled, and the pad is a kHz
        /// crystal pad. Otherwise clkName is left as it was passed in.
        /// </summary>
        private bool IsReservedForWco(CyPad pad, ref string clkName)
        {
            var wco = GetClockInfo<CyMxS40ClockInfoWCO> (CyMxS40ClockInfoWCO.ID);
            if (wco != null)
            {
                if (wco.Enabled)
                {
                    if (pad.IsKhzXtal)
                    {
                        clkName = wco.DisplayName;
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Same test as the WCO check, but for an enabled ECO on a MHz crystal pad.
        /// </summary>
        private bool IsReservedForEco(CyPad pad, ref string clkName)
        {
            var eco = GetClockInfo<CyMxS40ClockInfoECO>(CyMxS40ClockInfoECO.ID);

            if (eco != null)
            {
                if (eco.Enabled)
                {
                    if (pad.IsMhzXtal)
                    {
                        clkName = eco.DisplayName;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Matches on the EXTCLK's configured port number and pin offset, not on a pad type flag.
        /// </summary>
        private bool IsReservedForExtClk(CyPad pad, ref string clkName)
        {
            var extClk = GetClockInfo<CyMxS40ClockInfoEXTCLK>(CyMxS40ClockInfoEXTCLK.ID);
            if (extClk != null)
            {
                if (extClk.Enabled)
                {
                    if ((pad.Port == extClk.PortNumber) && (pad.PortPin == extClk.PortOffset))
                    {
                        clkName = extClk.DisplayName;
                        return true;
                    }
                }
            }

            return false;
        }

        public override bool GetClockSyncWithMasterClk(string clkID)
        {
            // Reaching the peripheral clock ends the walk with true. Example: if clock A's source
            // is B and B's source is the peripheral clock, A returns true after two steps.
            if (clkID == DividerSourceClockId)
            {
                return true;
            }

            // recursively call back to this method until we find a clock that
            // is not a divider from the master - or else immediately abort if
            // we find a non-divider, which is a simple case to consider as a sync module
            CyHobtoClockInfo clk;
            // An empty id or an id missing from m_clocks ends the walk with false. The chain of
            // SrcClkID links must end at one of these stops for the recursion to finish.
            if (!string.IsNullOrEmpty(clkID) && m_clocks.TryGetValue (clkID, out clk))
            {
                string srcID = clk.SrcClkID;
                return GetClockSyncWithMasterClk(srcID);
            }

            return false;
        }

        public override bool IsPreservedClockName(string clkname)
        {
            return false;
        }

        public override string GetDesignWideClockCompName()
        {
            // Returns the name of the latest "SysClk_PDL" component in the owning project's
            // library, or an empty string when the library returns none.
            ICyComponentManager manager = DWRMgr.GetOwningProject<ICyComponentManager>();
            CyCompName clkCompName = manager.Library.GetLastestComponent("SysClk_PDL");

            return (clkCompName != null) ? clkCompName.ComponentName : string.Empty;
        }

        internal override bool SupportsPinAsClockSource
        {
            get { return false; }
        }

        protected override string BoostClockId
        {
            // Fixed key under which the boost clock is stored in m_clocks. The copy constructor
            // uses it to clone that entry.
            get { return "8AF878A3-9701-44BB-864C-92E241DEEFC9"; }
        }

        public override CyErr GetPumpClockMode(out CyPumpClockMode_v1 clockMode)
        {
            CyMxS40ClockInfoPumpClk pumpInfo = GetClockInfo<CyMxS40ClockInfoPumpClk>(CyMxS40ClockInfoPumpClk.ID);

            // When the pump clock exists, the result is always Ok, even if its mode maps to
            // Undefined. When it is missing, the base implementation decides.
            if (pumpInfo != null)
            {
                switch (pumpInfo.SelectionMode)
                {
                    case CyMxS40ClockInfoPumpClk.PumpClockMode.HighPerformance:
                        {
                            clockMode = CyPumpClockMode_v1.HighPerformance;
                            break;
                        }
                    case CyMxS40ClockInfoPumpClk.PumpClockMode.LowPower:
                        {
                            clockMode = CyPumpClockMode_v1.LowPower;
                            break;
                        }
                    default:
                        {
                            clockMode = CyPumpClockMode_v1.Undefined;
                            break;
                        }
                }

                return CyErr.Ok;
            }

            return base.GetPumpClockMode(out clockMode);
        }
        #endregion

        protected override void DRC_MuxOveruse()
        {
            // Unlike ReservedForClockUse, this runs all three pad checks on every bonded pad, so
            // it can see two clocks claiming the same pad. The shared clkName is overwritten by
            // each check and only the flags are used.
            foreach (var pad in DeviceQuery.SelectedDevice.PinPackage.BondedPads)
            {
                string clkName = "";

                bool isReservedForWCO = IsReservedForWco(pad, ref clkName);
                bool isReservedForECO = IsReservedForEco(pad, ref clkName);
                bool isReservedForEXTCLK = IsReservedForExtClk(pad, ref clkName);

                List<CyDocLoc> pinLocs = new List<CyDocLoc>();

                // At most one error is raised per pad, and the pairs are tested in the order
                // WCO+ECO, WCO+EXTCLK, ECO+EXTCLK. A pad claimed by all three reports only the
                // WCO/ECO pair. The GetClockInfo lookups in each branch find the clock, because a
                // check returns true only when its clock exists.
                if(isReservedForWCO && isReservedForECO != false)
                {
                    CyMxS40ClockInfoWCO wco = GetClockInfo<CyMxS40ClockInfoWCO>(CyMxS40ClockInfoWCO.ID);
                    CyMxS40ClockInfoECO eco = GetClockInfo<CyMxS40ClockInfoECO>(CyMxS40ClockInfoECO.ID);
                    pinLocs.AddRange(CreateDocLoc(wco.Id));
                    pinLocs.AddRange(CreateDocLoc(eco.Id));
                    AddModelLevelError(string.Format(cyp3fit.DRC_PinBurnedTwice, pad.Name, wco.DisplayName, eco.DisplayName), pinLocs);
                }
                else if(isReservedForWCO && isReservedForEXTCLK != false)
                {
                    CyMxS40ClockInfoWCO wco = GetClockInfo<CyMxS40ClockInfoWCO>(CyMxS40ClockInfoWCO.ID);
                    CyMxS40ClockInfoEXTCLK extclk = GetClockInfo<CyMxS40ClockInfoEXTCLK>(CyMxS40ClockInfoEXTCLK.ID);
                    pinLocs.AddRange(CreateDocLoc(wco.Id));
                    pinLocs.AddRange(CreateDocLoc(extclk.Id));
                    AddModelLevelError(string.Format(cyp3fit.DRC_PinBurnedTwice, pad.Name, wco.DisplayName, extclk.DisplayName), pinLocs);
                }
                else if(isReservedForECO != false && isReservedForEXTCLK != false)
                {
                    CyMxS40ClockInfoECO eco = GetClockInfo<CyMxS40ClockInfoECO>(CyMxS40ClockInfoECO.ID);
                    CyMxS40ClockInfoEXTCLK extclk = GetClockInfo<CyMxS40ClockInfoEXTCLK>(CyMxS40ClockInfoEXTCLK.ID);
                    pinLocs.AddRange(CreateDocLoc(eco.Id));
                    pinLocs.AddRange(CreateDocLoc(extclk.Id));
                    AddModelLevelError(string.Format(cyp3fit.DRC_PinBurnedTwice, pad.Name, eco.DisplayName, extclk.DisplayName), pinLocs);
                }
            }
        }

        internal override bool DRC_NotFasterThanSYSCLK(CyClockInfo2DividedClk clk)
        {
            //Not required for MxS40 clock tree
            return false;
        }

        protected override void _loadOrCreateSystemClocks(CyDictionary<string, CyResourceEntry> data)
        {
            CultureInfo invariant = CultureInfo.InvariantCulture;
            // Every clock below follows one pattern: look up its saved entry under "SystemClks" by
            // id, build it from that entry or from defaults, and store it under its Id, replacing
            // any existing entry. The order matters where a count or flag must be read before the
            // loop or constructor that uses it.
            CyDWRDataEdit dataEdit = new CyDWRDataEdit(data);

            var configData = GetSystemClkConfigDict(CyMxS40ClockInfoIMO.ID, "SystemClks", dataEdit);
            var imo = (configData != null) ? new CyMxS40ClockInfoIMO(configData) : new CyMxS40ClockInfoIMO();
            m_clocks[imo.Id] = imo;

            // EXTCLK is created only when the ECO optional clock is available, using the device's
            // default external clock pin.
            if (IsOptionalClockAvailable(CyOptionalClocks.ECO))
            {
                var pad = GetDefaultExtClkPin();
                configData = GetSystemClkConfigDict(CyMxS40ClockInfoEXTCLK.ID, "SystemClks", dataEdit);
                var extclk = (configData != null) ? new CyMxS40ClockInfoEXTCLK(pad, configData) : new CyMxS40ClockInfoEXTCLK(pad);
                m_clocks[extclk.Id] = extclk;
            }
            // The alternate clock definitions are parsed only when the device names a definition
            // file. A null result stops both ALTHF and ALTLF from being created.
            IDictionary<CyMxS40ClockInfoAltClk.CyAltClockInfo.AltClk, CyMxS40ClockInfoAltClk.CyAltClockInfo> altClks = string.IsNullOrEmpty(DeviceQuery.SelectedDevice.DeviceParams.AltClockInfoDefFile) ? null : CyMxS40ClockInfoAltClk.CyAltClockInfo.Parse(DeviceQuery.SelectedDevice.DeviceParams.AltClockInfoDefFile);

            ICyDcIpBlocks ipBlockInfo = DeviceQuery.SelectedDevice.IpBlocks;
            ICyHardwareIPBlock mxs40SrssIPBlock = ipBlockInfo.GetIPBlockInfo("mxs40srss");

            CyMxS40ClockInfoAltClk.CyAltClockInfo info_hf;
            // ALTHF needs three things: ALTHF_PRESENT nonzero, an HF entry in the parsed
            // definitions, and its required resource.
            if (int.Parse(mxs40SrssIPBlock.GetParameterValue(0, "ALTHF_PRESENT"), invariant) != 0 &&
                altClks != null && altClks.TryGetValue(CyMxS40ClockInfoAltClk.CyAltClockInfo.AltClk.HF, out info_hf))
            {
                bool requiredResourcePresent = false;
                // An empty SourceResourceType means no resource is required. Otherwise the name
                // must parse as a CyDevCatRsc and the device must report a count above 0. An
                // unknown name leaves the flag false, so ALTHF is skipped.
                if (!string.IsNullOrEmpty(info_hf.SourceResourceType))
                {
                    CyDevCatRsc resourceType;
                    if (Enum.TryParse<CyDevCatRsc>(info_hf.SourceResourceType, out resourceType))
                    {
                        var deviceResource = DeviceQuery.SelectedDevice.GetResource(resourceType);
                        if (0 < CyResourceMap.GetCount(deviceResource))
                        {
                            requiredResourcePresent = true;
                        }
                    }
                }
                else
                {
                    requiredResourcePresent = true;
                }

               if (requiredResourcePresent)
               {
                   configData = GetSystemClkConfigDict(CyMxS40ClockInfoAltHF.ID, "SystemClks", dataEdit);
                   var mxs40Clock = (configData != null) ? new CyMxS40ClockInfoAltHF(info_hf, configData) : new CyMxS40ClockInfoAltHF(info_hf);
                   m_clocks[mxs40Clock.Id] = mxs40Clock;
               }
            }

            if (int.Parse(mxs40SrssIPBlock.GetParameterValue(0, "ECO_PRESENT"), invariant) != 0)
            {
                configData = GetSystemClkConfigDict(CyMxS40ClockInfoECO.ID, "SystemClks", dataEdit);
                var eco = (configData != null) ? new CyMxS40ClockInfoECO(configData) : new CyMxS40ClockInfoECO();
                m_clocks[eco.Id] = eco;
            }

            if (HasRoutedInputClocks)
            {
                // The DSI inputs are created only when routed input clocks exist. The GUIDS table
                // must hold at least NUM_DSI ids.
                m_numDigSig = int.Parse(mxs40SrssIPBlock.GetParameterValue(0, "NUM_DSI"), invariant);
                for (int idx = 0; idx < m_numDigSig; ++idx)
                {
                    configData = GetSystemClkConfigDict(CyMxS40ClockInfoDigSig.GUIDS[idx], "SystemClks", dataEdit);
                    var clock = (configData != null) ? new CyMxS40ClockInfoDigSig(idx, configData) : new CyMxS40ClockInfoDigSig(idx);
                    m_clocks[clock.Id] = clock;
                }
            }

            // One path mux is created per clock path. The muxes, FLL, PLLs and HFCLKs receive this
            // model in their constructors.
            m_numClkPath = int.Parse(mxs40SrssIPBlock.GetParameterValue(0, "NUM_CLKPATH"), invariant);
            for (int idx = 0; idx < m_numClkPath; ++idx)
            {
                configData = GetSystemClkConfigDict(CyMxS40ClockInfoPathMux.GUIDS[idx], "SystemClks", dataEdit);
                var clock = (configData != null) ? new CyMxS40ClockInfoPathMux(this, idx, configData) : new CyMxS40ClockInfoPathMux(this, idx);
                m_clocks[clock.Id] = clock;
            }

            // The FLL is always created, with no presence parameter, matching the fixed FLL slot
            // at path 0.
            configData = GetSystemClkConfigDict(CyMxS40ClockInfoFLL.ID, "SystemClks", dataEdit);
            var fll = (configData != null) ? new CyMxS40ClockInfoFLL(this, configData) : new CyMxS40ClockInfoFLL(this);
            m_clocks[fll.Id] = fll;

            // m_numPll must be set before this loop and before GetFLLPLL is used.
            m_numPll = int.Parse(mxs40SrssIPBlock.GetParameterValue(0, "NUM_PLL"), invariant);
            for (int idx = 0; idx < m_numPll; ++idx)
            {
                configData = GetSystemClkConfigDict(CyMxS40ClockInfoPLL.GUIDS[idx], "SystemClks", dataEdit);
                var pll = (configData != null) ? new CyMxS40ClockInfoPLL(idx, configData, this) : new CyMxS40ClockInfoPLL(idx, this);
                m_clocks[pll.Id] = pll;
            }

            m_numHfRoot = int.Parse(mxs40SrssIPBlock.GetParameterValue(0, "NUM_HFROOT"), invariant);            

            // The mask is read before the HFCLK loop, because each HFCLK's CSV flag is derived
            // from it.
            m_maskHFCsv = uint.Parse(mxs40SrssIPBlock.GetParameterValue(0, "MASK_HFCSV"), invariant);

            for (int idx = 0; idx < m_numHfRoot; ++idx)
            {
                configData = GetSystemClkConfigDict(CyMxS40ClockInfoHFCLK.GUIDS[idx], "SystemClks", dataEdit);
                // This is the same bit test as IsHFClkCsvPresent, applied while building HFCLK
                // idx.
                bool hasCsv = (m_maskHFCsv & (1 << idx)) > 0;
                var clock = (configData != null) ? 
                    new CyMxS40ClockInfoHFCLK(this, idx, HFClkDisablable(idx), hasCsv, configData) :
                    new CyMxS40ClockInfoHFCLK(this, idx, HFClkDisablable(idx), hasCsv);

                m_clocks[clock.Id] = clock;
            }

            // The list is rebuilt on each load, one string per HF root, and only when clock
            // distribution data exists.
            m_hfclkTargets = new List<string>();
            var clkDist = DeviceQuery.SelectedDevice.DeviceParams.ClockDistribution;
            if (clkDist != null)
            {
                for (int idx = 0; idx < NumHfRoot; ++idx)
                {
                    IList<CyFixedFunction> conlist = clkDist.GetRootClockConnections(idx);

                    var sb = new StringBuilder();
                    bool first = true;
                    // Joins the root's connections with ", ". Example: two connections A/x and B/y
                    // give "A.x, B.y". A root with no connections gives "".
                    foreach (CyFixedFunction ff in conlist)
                    {
                        if (!first)
                            sb.Append(", ");

                        sb.Append(string.Format("{0}.{1}", ff.FFB, ff.Signal));
                        first = false;
                    }

                    m_hfclkTargets.Add(sb.ToString());
                }
            }

            // The fast, peripheral and slow clocks are always created, whatever the IP parameters
            // say.
            configData = GetSystemClkConfigDict(CyMxS40ClockInfoFastClk.ID, "SystemClks", dataEdit);
            var fastClk = (configData != null) ? new CyMxS40ClockInfoFastClk(configData) : new CyMxS40ClockInfoFastClk();
            m_clocks[fastClk.Id] = fastClk;

            configData = GetSystemClkConfigDict(CyMxS40ClockInfoPeriClk.ID, "SystemClks", dataEdit);
            var periClk = (configData != null) ? new CyMxS40ClockInfoPeriClk(configData) : new CyMxS40ClockInfoPeriClk();
            m_clocks[periClk.Id] = periClk;

            configData = GetSystemClkConfigDict(CyMxS40ClockInfoSlowClk.ID, "SystemClks", dataEdit);
            var slowClk = (configData != null) ? new CyMxS40ClockInfoSlowClk(configData) : new CyMxS40ClockInfoSlowClk();
            m_clocks[slowClk.Id] = slowClk;

            // The backup domain flag is only stored here. No clock creation below depends on it.
            m_backupDomainPresent = (int.Parse(mxs40SrssIPBlock.GetParameterValue(0, "BACKUP_PRESENT"), invariant) != 0);

            configData = GetSystemClkConfigDict(CyMxS40ClockInfoILO.ID, "SystemClks", dataEdit);
            var ilo = (configData != null) ? new CyMxS40ClockInfoILO(configData) : new CyMxS40ClockInfoILO();
            m_clocks[ilo.Id] = ilo;

            // The ILO is always created. The PILO is created only when PILO_PRESENT is nonzero.
            if (int.Parse(mxs40SrssIPBlock.GetParameterValue(0, "PILO_PRESENT"), invariant) != 0)
            {
                configData = GetSystemClkConfigDict(CyMxS40ClockInfoPILO.ID, "SystemClks", dataEdit);
                var pilo = (configData != null) ? new CyMxS40ClockInfoPILO(configData) : new CyMxS40ClockInfoPILO();
                m_clocks[pilo.Id] = pilo;
            }

            // The WCO CSV flag is read before the WCO is built, because the WCO constructor takes
            // it. The WCO itself depends on optional clock availability, not on this flag.
            m_wcoCsvPresent = (int.Parse(mxs40SrssIPBlock.GetParameterValue(0, "WCOCSV_PRESENT"), invariant) != 0);
            if (IsOptionalClockAvailable(CyOptionalClocks.WCO))
            {
                configData = GetSystemClkConfigDict(CyMxS40ClockInfoWCO.ID, "SystemClks", dataEdit);
                var wco = (configData != null) ? new CyMxS40ClockInfoWCO(m_wcoCsvPresent, configData) : new CyMxS40ClockInfoWCO(m_wcoCsvPresent);
                m_clocks[wco.Id] = wco;
            }

            CyMxS40ClockInfoAltClk.CyAltClockInfo info_lf;
            // ALTLF uses the same gating as ALTHF, a presence parameter plus an LF definition, but
            // has no resource requirement.
            if (int.Parse(mxs40SrssIPBlock.GetParameterValue(0, "ALTLF_PRESENT"), invariant) != 0 &&
                altClks != null && altClks.TryGetValue(CyMxS40ClockInfoAltClk.CyAltClockInfo.AltClk.LF, out info_lf))
            {
                configData = GetSystemClkConfigDict(CyMxS40ClockInfoAltLF.ID, "SystemClks", dataEdit);
                var mxs40Clock = (configData != null) ? new  CyMxS40ClockInfoAltLF(info_lf, configData) : new CyMxS40ClockInfoAltLF(info_lf);
                m_clocks[mxs40Clock.Id] = mxs40Clock;
            }

            // The LFCLK, backup, alternate SysTick, timer and pump clocks are always created.
            configData = GetSystemClkConfigDict(CyMxS40ClockInfoLFCLK.ID, "SystemClks", dataEdit);
            var lfClk = (configData != null) ? new CyMxS40ClockInfoLFCLK(configData) : new CyMxS40ClockInfoLFCLK();
            m_clocks[lfClk.Id] = lfClk;

            configData = GetSystemClkConfigDict(CyMxS40ClockInfoBakClk.ID, "SystemClks", dataEdit);
            var bakClk = (configData != null) ? new CyMxS40ClockInfoBakClk(configData) : new CyMxS40ClockInfoBakClk();
            m_clocks[bakClk.Id] = bakClk;

            configData = GetSystemClkConfigDict(CyMxS40ClockInfoAltSysTickClk.ID, "SystemClks", dataEdit);
            var altSysTick = (configData != null) ? new CyMxS40ClockInfoAltSysTickClk(configData) : new CyMxS40ClockInfoAltSysTickClk();
            m_clocks[altSysTick.Id] = altSysTick;

            configData = GetSystemClkConfigDict(CyMxS40ClockInfoTimerClk.ID, "SystemClks", dataEdit);
            var timerClk = (configData != null) ? new CyMxS40ClockInfoTimerClk(configData) : new CyMxS40ClockInfoTimerClk();
            m_clocks[timerClk.Id] = timerClk;

            configData = GetSystemClkConfigDict(CyMxS40ClockInfoPumpClk.ID, "SystemClks", dataEdit);
            var pumpClk = (configData != null) ? new CyMxS40ClockInfoPumpClk(configData) : new CyMxS40ClockInfoPumpClk();
            m_clocks[pumpClk.Id] = pumpClk;

            // For System Clock Model - we expect a Hardware UserPump
            // and the PumpClk will map to it
            var pumpPeri = new CyMxS40ClockInfoPumpPeri();
            // Unlike the other clocks, this one takes no saved configuration, so it is rebuilt
            // with defaults on every load.
            m_clocks[pumpPeri.Id] = pumpPeri;
        }

        #region UI/CONFIGURATION BLOCK

        internal List<NorleNo.Device.FitLib.DesignWideResources.Clocks.ICyClockInfoQuery> GetClockPaths()
        {
            // Returns one entry per path index, in path order. Each entry is either the enabled
            // FLL/PLL on that path or the path mux itself.
            var results = new List<NorleNo.Device.FitLib.DesignWideResources.Clocks.ICyClockInfoQuery>();

            for (int i = 0; i < NumClkPath; ++i)
            {
                NorleNo.Device.FitLib.DesignWideResources.Clocks.ICyClockInfoQuery clkPath = GetClkPath(i);
                results.Add(clkPath);
            }

            return results;
        }

        private NorleNo.Device.FitLib.DesignWideResources.Clocks.ICyClockInfoQuery GetClkPath(int pathIndex)
        {
            // An FLL or PLL that is absent or disabled falls back to the path mux. Example: path 0
            // with the FLL disabled returns path mux GUIDS[0].
            var fllpll = GetFLLPLL(pathIndex);
            if (fllpll != null && fllpll.Enabled)
            {
                return fllpll;
            }

            return GetClockInfoQueryByID(CyMxS40ClockInfoPathMux.GUIDS[pathIndex]);
        }

        /// <summary>
        /// Gets FLL or PLL corresonding to the specified pathIndex
        /// </summary>
        /// <param name="pathIndex">index between [0, NumClkPath-1]</param>
        /// <returns></returns>
        internal NorleNo.Device.FitLib.DesignWideResources.Clocks.ICyClockInfoQuery GetFLLPLL(int pathIndex)
        {
            // Any index below 1, including a negative one, maps to the FLL. Indices 1 to NumPll
            // map to PLL GUIDS[index - 1]. Anything higher returns null. Example: with NumPll 2,
            // index 2 gives PLL GUIDS[1] and index 3 gives null.
            if (pathIndex < FIRSTPLL_PATHMUX_INDEX)
            {
                return GetClockInfoQueryByID(CyMxS40ClockInfoFLL.ID);
            }
            else if (0 < NumPll && pathIndex <= NumPll)
            {
                return GetClockInfoQueryByID(CyMxS40ClockInfoPLL.GUIDS[pathIndex - 1]);
            }

            return null;
        }

        public int GetPathIndex(string id)
        {
            // Path mux ids are matched first and return their path index.
            for (int i = 0; i < NumClkPath; ++i)
            {
                if (id == CyMxS40ClockInfoPathMux.GUIDS[i])
                {
                    return i;
                }
            }

            if (id == CyMxS40ClockInfoFLL.ID)
                return FLL_PATHMUX_INDEX;

            // A PLL id returns its zero-based PLL index, so PLL GUIDS[1] gives 1. An id matching
            // nothing returns -1.
            for (int i = 0; i < NumPll; ++i)
            {
                if (id == CyMxS40ClockInfoPLL.GUIDS[i])
                {
                    return i;
                }
            }

            return -1;
        }

        private void UpdateHFClkMuxSource(NorleNo.Device.FitLib.DesignWideResources.Clocks.ICyClockInfoQuery fllpll, int pathMuxIndex)
        {
            // Only HFCLKs whose source is this FLL/PLL or its path mux are touched. An enabled
            // FLL/PLL becomes their source, and a disabled one sends them back to the path mux
            // under its default name. Divider and enabled state are kept. Example: after PLL 0 is
            // disabled, an HFCLK fed by it moves to path mux 1.
            for (int idx = 0; idx < NumHfRoot; ++idx)
            {
                var hfclk = GetClockInfo<CyMxS40ClockInfoHFCLK>(CyMxS40ClockInfoHFCLK.GUIDS[idx]);
                string pathID = CyMxS40ClockInfoPathMux.GUIDS[pathMuxIndex];
                if (hfclk.SrcClkID == fllpll.Id || hfclk.SrcClkID == pathID)
                {
                    if (fllpll.Enabled)
                    {
                        hfclk.Configure(fllpll.Id, fllpll.DisplayName, hfclk.Divider, hfclk.Enabled);
                    }
                    else
                    {
                        string defaultPath = CyMxS40ClockInfoPathMux.GetName(pathMuxIndex);
                        hfclk.Configure(pathID, defaultPath, hfclk.Divider, hfclk.Enabled);
                    }
                }
            }
        }

        protected internal void ConfigureIMO(bool enabled, CyMxS40ClockInfoIMO.TrimWith trimmedWith)
        {
            // Every Configure method here ends the same way: SolveClocks re-derives the tree after
            // the change, then PublishDwrClockInfo is called.
            var imo = (CyMxS40ClockInfoIMO)m_clocks[CyMxS40ClockInfoIMO.ID];
            imo.Configure(enabled, trimmedWith);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureECO(CyFrequency freq, CyAccuracyData accuracy, int cLoad, int c0, int esr, int driveLevel, bool enabled)
        {
            // The ECO must have been created at load, which requires ECO_PRESENT to be nonzero.
            var eco = (CyMxS40ClockInfoECO)m_clocks[CyMxS40ClockInfoECO.ID];
            eco.Configure(freq, accuracy, cLoad, c0, esr, driveLevel, enabled);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureEXTCLK(CyFrequency freq, int portNumber, int portOffset, CyAccuracyData accuracy, bool enabled)
        {
            // The EXTCLK exists only when the ECO optional clock was available at load.
            var extclk = (CyMxS40ClockInfoEXTCLK)m_clocks[CyMxS40ClockInfoEXTCLK.ID];
            extclk.Configure(freq, portNumber, portOffset, accuracy, enabled);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureAltHf(bool enabled, Dictionary<int, object> parameterValues, CyAccuracyData accuracyData = null)
        {
            // ALTHF exists only when all of its load conditions held.
            var althf = (CyMxS40ClockInfoAltHF)m_clocks[CyMxS40ClockInfoAltHF.ID];
            althf.Configure(enabled, parameterValues, accuracyData);

            SolveClocks();
            PublishDwrClockInfo();
        }

        public override void ConfigureDigSig(ICyReferenceSignal[] references)
        {
            // Passes the DSI count and id table to the base overload.
            ConfigureDigSig(references, NumDigSig, CyMxS40ClockInfoDigSig.GUIDS);
        }

        protected internal void ConfigurePathMux(int idx, string srcID, string srcName)
        {
            // idx must lie within 0 to NumClkPath - 1. The path mux is configured through its mux
            // base type.
            CyMxS40ClockInfoMux clk = (CyMxS40ClockInfoMux)m_clocks[CyMxS40ClockInfoPathMux.GUIDS[idx]];
            clk.Configure(srcID, srcName);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureFLL(bool enteredManually, CyFrequency desiredFreq, int mult, int divRef, bool useDivOutput, int lockTolerance, bool enabled)
        {
            var fll = (CyMxS40ClockInfoFLL)m_clocks[CyMxS40ClockInfoFLL.ID];
            fll.Configure(enteredManually, desiredFreq, mult, divRef, useDivOutput, lockTolerance, enabled);
            // HFCLK sources are updated before solving, so the solve sees HFCLKs already moved
            // onto or off the FLL.
            UpdateHFClkMuxSource(fll, FLL_PATHMUX_INDEX);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigurePLL(int pllIndex, CyFrequency desiredFreq, int divFb, int divRef, int divOut, bool lowFrequency, CyMxS40ClockInfoPLL.CyPLLSolverOptimization optimization, bool enteredManually, bool enabled)
        {
            var pll = (CyMxS40ClockInfoPLL)m_clocks[CyMxS40ClockInfoPLL.GUIDS[pllIndex]];
            pll.Configure(desiredFreq, divFb, divRef, divOut, lowFrequency, optimization, enteredManually, enabled);
            // Example: pllIndex 0 updates HFCLKs on path 1.
            UpdateHFClkMuxSource(pll, 1 + pllIndex); //multisourced are only "after", first is FLL

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureHfClk(int hfclkIndex, string srcID, string srcName, uint divider, bool enabled)
        {
            var hfclkinfo = (CyMxS40ClockInfoHFCLK) m_clocks[CyMxS40ClockInfoHFCLK.GUIDS[hfclkIndex]];
            hfclkinfo.Configure(srcID, srcName, divider, enabled);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureHfClk(int hfclkIndex, int sourcePathIndex, uint divider, bool enabled)
        {
            // The source is resolved through GetClkPath, so it is the enabled FLL/PLL on that path
            // or else the path mux.
            var path = GetClkPath(sourcePathIndex);
            var hfclkinfo = (CyMxS40ClockInfoHFCLK)m_clocks[CyMxS40ClockInfoHFCLK.GUIDS[hfclkIndex]];
            hfclkinfo.Configure(path.Id, path.DisplayName, divider, enabled);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureHfClk(int hfclkIndex, CyMxS40ClockInfoHFCLK.CsvConfig csvConfig)
        {
            var hfclkinfo = (CyMxS40ClockInfoHFCLK)m_clocks[CyMxS40ClockInfoHFCLK.GUIDS[hfclkIndex]];
            // Changes only the CSV settings of HFCLK hfclkIndex.
            hfclkinfo.Configure(csvConfig);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureFastClk(uint divider)
        {
            var fastclk = (CyMxS40ClockInfoFastClk)m_clocks[CyMxS40ClockInfoFastClk.ID];
            fastclk.Configure(divider);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigurePeriClk(uint divider)
        {
            var periclk = (CyMxS40ClockInfoPeriClk)m_clocks[CyMxS40ClockInfoPeriClk.ID];
            periclk.Configure(divider);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureSlowClk(uint divider)
        {
            var slowclk = (CyMxS40ClockInfoSlowClk)m_clocks[CyMxS40ClockInfoSlowClk.ID];
            slowclk.Configure(divider);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureILO(bool enabled, bool runInHibernation)
        {
            var ilo = (CyMxS40ClockInfoILO)m_clocks[CyMxS40ClockInfoILO.ID];
            ilo.Configure(enabled, runInHibernation);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigurePILO(bool enabled)
        {
            // The PILO exists only when PILO_PRESENT was nonzero at load.
            var pilo = (CyMxS40ClockInfoPILO)m_clocks[CyMxS40ClockInfoPILO.ID];
            pilo.Configure(enabled);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureWCO(CyAccuracyData accuracy, bool bypass, CyMxS40ClockInfoWCO.CsvConfig csvConfig, bool enabled)
        {
            // The WCO exists only when the WCO optional clock was available at load.
            var wco = (CyMxS40ClockInfoWCO)m_clocks[CyMxS40ClockInfoWCO.ID];
            wco.Configure(accuracy, bypass, csvConfig, enabled);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureAltLf(bool enabled, Dictionary<int, object> parameterValues, CyAccuracyData accuracyData = null)
        {
            // ALTLF exists only when ALTLF_PRESENT was nonzero and an LF definition was parsed.
            var altlf = (CyMxS40ClockInfoAltLF)m_clocks[CyMxS40ClockInfoAltLF.ID];
            altlf.Configure(enabled, parameterValues, accuracyData);

            SolveClocks();
            PublishDwrClockInfo();
        }
        protected internal void ConfigureLfClk(string srcID, string srcName)
        {
            var lfclk = (CyMxS40ClockInfoLFCLK)m_clocks[CyMxS40ClockInfoLFCLK.ID];
            lfclk.Configure(srcID, srcName);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureBakClk(string srcID, string srcName)
        {
            var bakclk = (CyMxS40ClockInfoBakClk)m_clocks[CyMxS40ClockInfoBakClk.ID];
            bakclk.Configure(srcID, srcName);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureSysTick(string srcID, string srcName)
        {
            // The alternate SysTick clock is configured through its mux base type with a source id
            // and name.
            var srcclk = (CyMxS40ClockInfoMux)m_clocks[CyMxS40ClockInfoAltSysTickClk.ID];
            srcclk.Configure(srcID, srcName);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureTimerClk(bool enabled, string srcID, string srcName, uint hf0Div, uint timerDiv)
        {
            var timerClk = (CyMxS40ClockInfoTimerClk)m_clocks[CyMxS40ClockInfoTimerClk.ID];
            timerClk.Configure(enabled, srcID, srcName, hf0Div, timerDiv);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigurePumpClk(string srcID, string srcName, uint divider)
        {
            var pumpClk = (CyMxS40ClockInfoPumpClk)m_clocks[CyMxS40ClockInfoPumpClk.ID];
            pumpClk.Configure(srcID, srcName, divider);

            SolveClocks();
            PublishDwrClockInfo();
        }

        /// <summary>
        /// Configure the PumpClock to use one of the high power / low power modes
        /// </summary>
        /// <param name="mode"></param>
        protected internal void ConfigurePumpClk(CyMxS40ClockInfoPumpClk.PumpClockMode mode)
        {
            var pumpClk = (CyMxS40ClockInfoPumpClk)m_clocks[CyMxS40ClockInfoPumpClk.ID];
            // Sets only the pump clock's selection mode, which GetPumpClockMode later maps to the
            // pump mode.
            pumpClk.Configure(mode);

            SolveClocks();
            PublishDwrClockInfo();
        }
        #endregion

        #region HELPERS

        internal static int GetIndex(string baseName, string name)
        {
            // Parses whatever follows the first baseName.Length characters, without checking that
            // name starts with baseName. Example: base "Path" with "Path12" gives 12, and "PathX"
            // gives -1. Substring throws when name is shorter than baseName.
            string numericPart = name.Substring(baseName.Length);

            int value;
            if (!int.TryParse(numericPart, out value))
            {
                return -1;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Falls back to the 0.9V buck for ULP-only parts and the 1.1V LDO otherwise (the system model's defaults) when there
        /// is no resource manager. With a manager present, the system model's CYDEV_POWER_MODE
        /// selection always wins.
        /// </summary>
        internal CyMxS40SystemModel.CyPowerMode GetSystemPowerMode()
        {
            CyMxS40SystemModel.CyPowerMode mode = IsUltraLowPowerOnlyPart ? CyMxS40SystemModel.CyPowerMode.SIMO_BUCK_0_9V : CyMxS40SystemModel.CyPowerMode.LDO_LINEAR_REG_1_1V;
            if (DWRMgr != null)
            {
                var systemModel = DWRMgr.GetResourceModel<CyMxS40SystemModel>(CyResourceType.System);
                string value = "";
                mode = systemModel.GetSelectedEnumValue<CyMxS40SystemModel.CyPowerMode>("CYDEV_POWER_MODE", out value);
            }
            return mode;
        }

        protected override ICyAutoDwrCategory CreateAutoModel()
        {
            // Creates the automation category bound to this model and the framework.
            return new CyAutoDwrCategoryClockMxS40(Framework, this);
        }
        
        #endregion
    }
}
