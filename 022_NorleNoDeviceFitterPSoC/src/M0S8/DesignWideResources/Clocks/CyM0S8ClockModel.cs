/*
 * Models the clock tree of one device family and keeps every clock as an entry in the inherited
 * m_clocks dictionary, keyed by clock GUID. The constructor reads the selected device's DSI
 * locations and IP-block catalog into flags: DSI bits, SRSS-lite, ECO inside a BLE block, BLE2,
 * half-sysclk buffer. _loadOrCreateSystemClocks uses those flags to decide which system clock
 * entries exist and restores each from its saved config dictionary or builds it with defaults;
 * _loadSourceClocks then adds entries from the source-clocks section. Each Configure* method
 * changes one entry (plus dependents such as LFCLK or a DSI output) and then calls SolveClocks
 * followed by PublishDwrClockInfo. Pin reservation, the two design-rule checks and header
 * generation all read the same dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Chip;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    /// <summary>
    /// Device-family clock model built on CyHobtoClockModel; it adds the device-derived flags and
    /// the creation, checking and configuration of this family's system clocks.
    /// </summary>
    internal class CyM0S8ClockModel : CyHobtoClockModel
    {
        #region Constructors

        /// <summary>
        /// Collects DSI presence as a bit set and derives the other flags from the IP-block
        /// catalog. For example, if only "sysclk" and dsi_out 2 have DSI locations,
        /// m_isClkPresentOnDsi ends as 0x100 | 0x40 = 0x140.
        /// </summary>
        public CyM0S8ClockModel(
            ICyResourceModelMgr dwrMgr,
            NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
            // Requires dwrMgr to also implement ICySelectedDeviceQuery; if it does not, the cast
            // throws InvalidCastException.
            var devParams = ((ICySelectedDeviceQuery)dwrMgr).SelectedDevice.DeviceParams;

            // A non-null location ORs in one bit; a null location ORs in 0, which leaves the set
            // unchanged.
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "sysclk") != null) ? ClkDsiSignal.SYSCLK : 0;
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "lfclk") != null) ? ClkDsiSignal.LFCLK : 0;
            // These named inputs share bit values with the dsi_in indices below, for example
            // DSI_IN0_DIRECT and DSI_IN0_LITE_HF are both 0x1. Either lookup sets the same bit,
            // and later tests cannot tell which one set it.
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "hfclk") != null) ? ClkDsiSignal.DSI_IN0_DIRECT : 0;
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "imo") != null) ? ClkDsiSignal.DSI_IN1_PLL1 : 0;
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "ext") != null) ? ClkDsiSignal.DSI_IN2_PLL0 : 0;
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "eco") != null) ? ClkDsiSignal.DSI_IN3_DPLL : 0;

            // Lite-style inputs are looked up by the "dsi_in" name plus an index from 0 to 3,
            // using the overload that takes an index.
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "dsi_in", 0) != null) ? ClkDsiSignal.DSI_IN0_LITE_HF : 0;
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "dsi_in", 1) != null) ? ClkDsiSignal.DSI_IN1_LITE_IMO : 0;
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "dsi_in", 2) != null) ? ClkDsiSignal.DSI_IN2_LITE_EXT : 0;
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "dsi_in", 3) != null) ? ClkDsiSignal.DSI_IN3_LITE_ECO : 0;

            // Routed outputs occupy bits 0x10 through 0x80, one bit per output index.
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "dsi_out", 0) != null) ? ClkDsiSignal.DSI_OUT0 : 0;
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "dsi_out", 1) != null) ? ClkDsiSignal.DSI_OUT1 : 0;
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "dsi_out", 2) != null) ? ClkDsiSignal.DSI_OUT2 : 0;
            m_isClkPresentOnDsi |= (devParams.LocationOnDSI("Clock", 0, "dsi_out", 3) != null) ? ClkDsiSignal.DSI_OUT3 : 0;

            var catalog = ((ICySelectedDeviceQuery)dwrMgr).SelectedDevice.IpBlocks;

// The device counts as SRSS-lite when either of the two lite block kinds has a nonzero hardware
// count.
m_isSRSSLite = catalog.GetIPBlockInfo(CyIPBlockNames.LIGHT_SRSS).HwCount != 0 || catalog.GetIPBlockInfo(CyIPBlockNames.LIGHT_SRSS_UNIFIED_PWR).HwCount != 0;
// The ECO is treated as part of a BLE block whenever at least one BLE block is present.
m_isEcoInternalToBleBlock = !(catalog.GetIPBlockInfo(CyIPBlockNames.BLE).HwCount == 0);
// A BLE block version of 3 or higher selects the BLE2 ECO model. HwCount is not consulted on this
// line.
m_isBLE2Block = catalog.GetIPBlockInfo(CyIPBlockNames.BLE).Version >= 3 ? true : false;

// even though ipblock for ecorev2 and ecorev4 is same (S8 srss = version 1)., ecorev2 has bug that does not
// divide HALFSYSCLK for the USB. so for ecorev2, need to set this flag to false.
// Ecorev2 mask id [u454-10-lf] has srss version = 0
m_isInternallyRegulated = IsInternallyRegulated;

// Lite devices always get a buffered half-sysclk. Otherwise the SRSS and then SRSS_ECOREV2 blocks
// decide. If neither exists, the field keeps its initializer value of true.
if (m_isSRSSLite)
{
    // only old srss-lite device is xfab01 which has half_sysclk = sysclk.
    m_halfSysClkIsBuffer = true;
}
else
{
    // Looks up the regular SRSS block first; its version decides the flag only when that block is
    // actually present.
    ICyHardwareIPBlock blockInfo = catalog.GetIPBlockInfo(CyIPBlockNames.SRSS);
    if (blockInfo.HwCount != 0)
    {
        // SRSS version 0 makes half-sysclk a real divider (false); version 1 or higher makes it a
        // buffer (true).
        m_halfSysClkIsBuffer = (blockInfo.Version >= 1) ? true : false;
    }
    else
    {
        // Consulted only when no regular SRSS block exists.
        blockInfo = catalog.GetIPBlockInfo(CyIPBlockNames.SRSS_ECOREV2);
        if (blockInfo.HwCount != 0)
        {
            // An SRSS_ECOREV2 block forces the buffer mode regardless of its version.
            m_halfSysClkIsBuffer = true;
        }
    }
}
        }

        ///<summary>
        /// copy constructor. This is a Deep copy. Used for editor.
        ///</summary>
        public CyM0S8ClockModel(CyM0S8ClockModel model)
            : base(model)
        {
            // Copies every device-derived flag so the editor clone behaves like the model it was
            // taken from.
            m_isSRSSLite = model.m_isSRSSLite;
            m_isClkPresentOnDsi = model.m_isClkPresentOnDsi;
            m_halfSysClkIsBuffer = model.m_halfSysClkIsBuffer;
            m_isEcoInternalToBleBlock = model.m_isEcoInternalToBleBlock;
            m_isBLE2Block = model.m_isBLE2Block;
            // This reads the IsInternallyRegulated property rather than the field, so the value
            // may be refreshed from the system model during the copy.
            m_isInternallyRegulated = model.IsInternallyRegulated;
            // Copies the reference to the IMO frequency vector held by the source model.
            m_imoFrequencies = model.m_imoFrequencies;
        }

        /// <summary>
        /// Produces the editor copy through the copy constructor, so edits to the clone do not
        /// touch this model's flags.
        /// </summary>
        public override CyClockModel<CyHobtoClockInfo> CloneForEditor()
        {
            return new CyM0S8ClockModel(this);
        }

        #endregion

        #region Clock API

        /// <summary>
        /// Clock dividers in this family are fed from HFCLK.
        /// </summary>
        public override string DividerSourceClockId
        {
            get
            {
                return CyM0S8ClockInfoHFCLK.GUID;
            }
        }

        /// <summary>
        /// Convenience overload; it discards the burn reason and returns only the reserving clock's
        /// name.
        /// </summary>
        public override bool ReservedForClockUse(CyPad pad, out string clkName)
        {
            CyPkIOBox.BurnReason reason;
            return ReservedForClockUse(pad, out clkName, out reason);
        }

        /// <summary>
        /// Checks EXTCLK, then WCO, then ECO, and the first match wins. A pad that is not an I/O
        /// pin, or that no enabled clock claims, returns false with NotBurned and an empty name.
        /// </summary>
        public bool ReservedForClockUse(CyPad pad, out string clkName, out CyPkIOBox.BurnReason burnReason)
        {
            // Every reservation rule below applies only to I/O pin pads.
            if (pad.IsIoPinPad)
            {
                // If EXTCLK driving the pin...
                if (m_clocks.ContainsKey(CyM0S8ClockInfoEXTCLK.GUID) && GetClockEnabled(CyM0S8ClockInfoEXTCLK.GUID))
                {
                    var extClk = (CyM0S8ClockInfoEXTCLK)m_clocks[CyM0S8ClockInfoEXTCLK.GUID];
                    // EXTCLK reserves only the single pad whose port and pin equal its configured
                    // PortNumber and PortOffset.
                    if (extClk.PortNumber == pad.Port && extClk.PortOffset == pad.PortPin)
                    {
                        burnReason = CyPkIOBox.BurnReason.ExtClkEnabled;
                        clkName = extClk.DisplayName;
                        return true;
                    }
                }

                //  If WCO and we're driving the pin...
                if (m_clocks.ContainsKey(CyM0S8ClockInfoWCO.GUID) && GetClockEnabled(CyM0S8ClockInfoWCO.GUID))
                {
                    var timer = (CyM0S8ClockInfoWCO)m_clocks[CyM0S8ClockInfoWCO.GUID];
                    // An enabled WCO reserves every kHz-crystal pad, except in one case: the WCO
                    // is bypassed and the pad can take an external clock input. In that case the
                    // pad stays free and the ECO check runs next.
                    if (pad.IsKhzXtal && !(timer.Bypass && pad.HasIoCapability(CyIOCapability.EXTERNAL_CLOCK_INPUT)))
                    {
                        burnReason = CyPkIOBox.BurnReason.KhzXtalEnabled;
                        clkName = timer.DisplayName;
                        return true;
                    }
                }

                //  If ECO and we're driving the pin...
                if (m_clocks.ContainsKey(CyM0S8ClockInfoECO.GUID) && GetClockEnabled(CyM0S8ClockInfoECO.GUID))
                {
                    CyM0S8ClockInfoECO eco = (CyM0S8ClockInfoECO)m_clocks[CyM0S8ClockInfoECO.GUID];
                    // An enabled ECO reserves any MHz-crystal pad; no further settings are
                    // checked.
                    if (pad.IsMhzXtal)
                    {
                        burnReason = CyPkIOBox.BurnReason.MhzXtalEnabled;
                        clkName = eco.DisplayName;
                        return true;
                    }
                }
            }

            // Both out parameters must be set on every return path; these values mean that no
            // clock owns the pad.
            burnReason = CyPkIOBox.BurnReason.NotBurned;
            clkName = string.Empty;
            return false;
        }

        /// <summary>
        /// Decides recursively whether a clock runs in step with the master clock. HFCLK is true
        /// and SYSCLK is false. For other clocks the code follows SrcClkID up the chain. For
        /// example, a divider fed by another divider fed by HFCLK recurses twice and returns true.
        /// </summary>
        public override bool GetClockSyncWithMasterClk(string clkID)
        {
            if (clkID == CyM0S8ClockInfoHFCLK.GUID)
            {
                return true;
            }

            if (clkID == CyM0S8ClockInfoSYSCLK.GUID)
            {
                return false;
            }

            // Null, empty or unknown ids end the recursion with false.
            if (!string.IsNullOrEmpty(clkID) && m_clocks.ContainsKey(clkID))
            {
                string srcClkId = m_clocks[clkID].SrcClkID;

                // The as-cast yields null for any entry that is not an existing-clock type, so
                // only existing clocks can take the digital-signal branch.
                var clk = m_clocks[clkID] as CyClockInfo2Existing;
                // An existing clock fed directly by a source-only digital signal reports its own
                // SyncToHFClock setting instead of recursing further.
                if (clk != null && m_clocks.ContainsKey(srcClkId) && m_clocks[srcClkId] is CyClockInfo2SourceOnlyDigSig)
                {
                    return clk.SyncToHFClock;
                }

                // For any other source, the answer is inherited from the source clock.
                return GetClockSyncWithMasterClk(srcClkId);
            }
            return false;
        }

        public override bool IsPreservedClockName(string clkname)
        {
            // Names reserved for pump clocks are treated as preserved clock names.
            return CyClockInfo2PumpClk.IsReservedName(clkname);
        }

        /// <summary>
        /// Appends this family's header name/value pairs to the list from the base class. Values
        /// are formatted with the invariant culture so generated headers do not depend on the
        /// user's locale.
        /// </summary>
        public override IList<KeyValuePair<string, string>> GetHeaders()
        {
            var ci = CultureInfo.InvariantCulture;
            var headers = base.GetHeaders();

            #region RTC_SOURCE

            // -1 means no WDT feeds the RTC. A real WDT raw index found here is matched against
            // each WDT in the divider loop below.
            int srcWDTRaw = -1;
            if (m_clocks.ContainsKey(CyM0S8ClockInfoRTC_Sel.GUID))
            {
                var rtcSelCI = m_clocks[CyM0S8ClockInfoRTC_Sel.GUID];
                // The RTC source counts only when RTC_Sel's source is one of the WDT GUIDs; the
                // dictionary value is that WDT's raw index.
                if (CyM0S8ClockInfoWDT.GUIDS_FULL.TryGetValue(rtcSelCI.SrcClkID, out srcWDTRaw))
                {
                    headers.Add(new KeyValuePair<string, string>("CYDEV_RTC_SOURCE_WDT", string.Format(ci, "{0}u", srcWDTRaw)));
                }
                else
                {
                    // A failed TryGetValue writes 0 into the out variable. That 0 would match WDT
                    // raw index 0 below, so the sentinel is restored.
                    srcWDTRaw = -1;
                }
            }
            #endregion

            #region WDT divider

            // The header name pattern depends on the SRSS variant; the WDT raw index is
            // substituted into its {0} placeholder.
            string wdtHeaderInstance = m_isSRSSLite ? CyC8ClockHeaderNames.TIMERi_DIV : CyC8ClockHeaderNames.WDTi_DIV;
            foreach (var wdt in CyM0S8ClockInfoWDT.GUIDS_FULL)
            {
                var id = wdt.Key;
                var raw = wdt.Value;
                CyHobtoClockInfo wdtCloclInfo;

                // Only WDT entries that exist and are enabled produce a divider header.
                if (m_clocks.TryGetValue(id, out wdtCloclInfo) && wdtCloclInfo.Enabled)
                {
                    string divider = wdtCloclInfo.Divider.ToString(ci);

                    var headerKey = string.Format(ci, wdtHeaderInstance, raw);
                    headers.Add(new KeyValuePair<string, string>(headerKey, divider));

                    // The WDT chosen as RTC source also publishes its divider under the RTC source
                    // divider header.
                    if (raw == srcWDTRaw)
                    {
                        headers.Add(new KeyValuePair<string, string>(CyC8ClockHeaderNames.RTC_SOURCE_DIV, divider));
                    }
                }
            }

            #endregion

            #region RTC_DIV

            CyHobtoClockInfo wdtClockInfo;
            // The lite WDT always publishes under the WDT index-0 header name, whichever SRSS
            // variant is present.
            if (m_clocks.TryGetValue(CyM0S8ClockInfoWDT.LITE_WDT_FULL_ID, out wdtClockInfo) && wdtClockInfo.Enabled)
            {
                string wdt0Divider = wdtClockInfo.Divider.ToString(ci);
                var wdt0HeaderInstance = string.Format(ci, CyC8ClockHeaderNames.WDTi_DIV, 0);
                headers.Add(new KeyValuePair<string, string>(wdt0HeaderInstance, wdt0Divider));
            }

            #endregion

            #region WDT_GENERATE_ISR

            // A missing WDT ISR entry counts as no ISR, so U_ZERO is written.
            bool wdtGenerateIsr = m_clocks.ContainsKey(CyM0S8ClockInfoWdtIsr.GUID) && ((CyM0S8ClockInfoWdtIsr)m_clocks[CyM0S8ClockInfoWdtIsr.GUID]).GenerateIsr;
            headers.Add(new KeyValuePair<string, string>(
                 CyC8ClockHeaderNames.WDT_GENERATE_ISR, wdtGenerateIsr ? CyHeaderNames.U_ONE : CyHeaderNames.U_ZERO));

            #endregion

            #region IMO_TRIMMED_BY_WCO

            {
                // Uses the indexer, so it relies on the IMO entry that _loadOrCreateSystemClocks
                // creates on every device.
                var imoInfo = (CyM0S8ClockInfoIMO)m_clocks[CyM0S8ClockInfoIMO.GUID];
                headers.Add(new KeyValuePair<string, string>(
                    CyC8ClockHeaderNames.IMO_TRIMMED_BY_WCO, imoInfo.TrimWithWCO ? CyHeaderNames.U_ONE : CyHeaderNames.U_ZERO));

                #endregion

                #region IMO_TRIMMED_BY_USB

                headers.Add(new KeyValuePair<string, string>(
                    CyC8ClockHeaderNames.IMO_TRIMMED_BY_USB, imoInfo.TrimWithUSB ? CyHeaderNames.U_ONE : CyHeaderNames.U_ZERO));

                #endregion
            }

            #region ECO_CLK_MHZ and RCB_RBUS_RF_DCXO_CAP_TRIM for best2 ECO.

            // Expects the ECO entry to be the BLE2 kind, which _loadOrCreateSystemClocks creates
            // when the ECO is available, lies inside a BLE block, and IsBLE2Block holds.
            if (IsBLE2Block)
            {
                var eco = (CyM0S8ClockInfoBle2ECO)m_clocks[CyM0S8ClockInfoECO.GUID];
                headers.Add(new KeyValuePair<string, string>(
                    CyC8ClockHeaderNames.ECO_CLK_MHZ, eco.UndividedFrequencyMhz.ToString()));
                // The register value is written as "0x" followed by two uppercase hex digits; for
                // example, a register value of 10 becomes "0x0A".
                headers.Add(new KeyValuePair<string, string>(
                    CyC8ClockHeaderNames.RCB_RBUS_RF_DCXO_CAP_TRIM, string.Format("0x{0}", CyM0S8ClockInfoBle2ECO.GetCapTrimRegValue(eco.CapacitanceTrim).ToString("X2"))));
            }
            #endregion

            return headers;
        }

        /// <summary>
        /// Runs only on devices with an SRSS_ECOREV2 block. For each of the four DSI muxes it
        /// collects the distinct sources used by enabled HFCLK or existing clocks. Any mux with
        /// more than one distinct source gets a model-level conflict error.
        /// </summary>
        protected override void DRC_MuxOveruse()
        {
            if (DeviceQuery.SelectedDevice.IpBlocks.GetIPBlockInfo(CyIPBlockNames.SRSS_ECOREV2).HwCount == 0)
            {
                return;
            }

            // Maps each source to its mux index. A PLL and its mux select share an index, so using
            // both at once is a conflict. For example, one clock on PLL0 and another on the PLL0
            // select both land on index 2.
            var clk_mux_mapping = new Dictionary<string, int>()
            {
                { CyM0S8ClockInfoMux.DSI_MUX_DIRECT_SEL_GUID, 0 },
                { CyM0S8ClockInfoMux.DSI_MUX_PLL0_SEL_GUID, 2 },
                { CyM0S8ClockInfoPLL0.GUID, 2 },
                { CyM0S8ClockInfoMux.DSI_MUX_PLL1_SEL_GUID, 1 },
                { CyM0S8ClockInfoPLL1.GUID, 1 },
                { CyM0S8ClockInfoMux.DSI_MUX_DPLL_SEL_GUID, 3 },
                { CyM0S8ClockInfoDPLL.GUID, 3 }
            };

            // One list of distinct source ids per mux index 0..3.
            var ids = new List<string>[4];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = new List<string>();
            }

            foreach (CyHobtoClockInfo clk in m_clocks.Values)
            {
                string srcClkId = GetSourceClockId(clk.Id);
                if (clk.Enabled)
                {
                    // Only existing or HFCLK are muxed.
                    if (clk.Id == CyM0S8ClockInfoHFCLK.GUID || clk is CyClockInfo2Existing)
                    {
                        int mux;
                        // Sources outside the mapping are ignored. The Contains check makes
                        // several clocks on the same source count once, so sharing one source
                        // never raises an error.
                        if (clk_mux_mapping.TryGetValue(srcClkId, out mux) && !ids[mux].Contains(srcClkId))
                        {
                            ids[mux].Add(srcClkId);
                        }
                    }
                }
            }

            for (int i = 0; i < ids.Length; i++)
            {
                // More than one distinct source on one mux cannot be satisfied, so that mux gets
                // an error.
                if (ids[i].Count > 1)
                {
                    // The names are joined with the current culture's list separator plus a space,
                    // so the message follows the user's locale.
                    string separator = CyApp.Current.CurrentCulture.TextInfo.ListSeparator + " ";
                    var names = new StringBuilder();
                    var locs = new List<CyDocLoc>();
                    for (int j = 0; j < ids[i].Count; j++)
                    {
                        if (j != 0)
                        {
                            names.Append(separator);
                        }

                        names.Append(GetClockDisplayName(ids[i][j]));
                        // Document locations for every conflicting clock are gathered so the
                        // single error points at all of them.
                        locs.AddRange(CreateDocLoc(ids[i][j]));
                    }

                    AddModelLevelError(string.Format(cyp3fit.DRC_ClockConflict, names.ToString()), locs);
                }
            }
        }

        /// <summary>
        /// Returns true and adds a clock-level error when a local divided clock can run faster than
        /// SYSCLK. Global clocks, and existing clocks whose source is neither HFCLK nor SYSCLK,
        /// return false without checking.
        /// </summary>
        internal override bool DRC_NotFasterThanSYSCLK(CyClockInfo2DividedClk clk)
        {
            CyClockScope scope = clk.Scope;
            if (scope == CyClockScope.Global)
            {
                return false;
            }

            // Only check IMO, PLL, HFCLK, ECO and EXTCLK or clocks derived from them...

            // If clock source is a digsig or something else, then skip...
            if (clk is CyClockInfo2Existing && clk.SrcClkID != CyM0S8ClockInfoHFCLK.GUID && clk.SrcClkID != CyM0S8ClockInfoSYSCLK.GUID)
            {
                return false;
            }

            double sysClkActualPeriod = GetClockInfo<CyM0S8ClockInfoSYSCLK>(CyM0S8ClockInfoSYSCLK.GUID).ActualPeriod;
            // The range widens the clock's actual period by its minus/plus accuracy percentages,
            // so the comparison uses the worst case rather than the nominal value.
            var clkRange = new CyClkRange(clk.ActualPeriod, clk.MinusAccuracyPercent, clk.PlusAccuracyPercent);

            if (clkRange.IsFasterThanNominal(sysClkActualPeriod))
            {
                CyFrequency.PeriodToFreq(sysClkActualPeriod);

                AddClockLevelError(clk, String.Format(cyp3fit.DWR_ERROR_FasterThanSysClk, clk.DisplayName));

                return true;
            }

            return false;
        }

        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
            // Builds the list of valid IMO frequencies from the keys of the chip model's IMO
            // table, converting each uint key to int.
            var imo_freqs = new List<int>();
            var pkModel = ((ICyResourceModelMgr)DWRMgr).GetResourceModel<CyPkChipModel>(CyResourceType.CyChipResource);
            foreach (uint raw_freq in pkModel.DeviceParams.ImoFreqencies.Keys)
            {
                int freq = (int)raw_freq;
                imo_freqs.Add(freq);
            }

            // Stored for _loadOrCreateSystemClocks, which passes this list to the IMO entry.
            m_imoFrequencies = new CyVector<int>(imo_freqs);

            // The frequency list is filled before the base initialisation runs.
            base.InitializeDeviceInfo(device);
        }

        protected override void PerformReloadFixup()
        {
            // After reload, LFCLK's enable flag is brought back in line with its oscillators.
            FixupLfclkEnable();
        }

        /// <summary>
        /// LFCLK is enabled exactly when ILO or WCO is enabled. A missing query counts as disabled,
        /// and LFCLK keeps its current source.
        /// </summary>
        private void FixupLfclkEnable()
        {
            ICyHobtoClockInfoQuery ilo = GetClockInfo2QueryByID(CyM0S8ClockInfoILO.GUID);
            ICyHobtoClockInfoQuery wco = GetClockInfo2QueryByID(CyM0S8ClockInfoWCO.GUID);
            bool en = (ilo != null && ilo.Enabled) || (wco != null && wco.Enabled);

            var lfClk = GetClockInfo<CyM0S8ClockInfoLFCLK>(CyM0S8ClockInfoLFCLK.GUID);
            lfClk.Configure(lfClk.SrcClkID, lfClk.SrcClkName, en);
        }

        /// <summary>
        /// Get system clocks.
        /// </summary>
        /// <param name="data"></param>
        protected override void _loadOrCreateSystemClocks(CyDictionary<string, CyResourceEntry> data)
        {
            // Every block below follows one pattern: fetch the saved config for a GUID, use the
            // restoring constructor when it is non-null and the default one otherwise, and store
            // the result in m_clocks. Storing replaces any entry already held under that key.
            var edit = new CyDWRDataEdit(data);
            CyHobtoClockInfo info;
            CyDictionary<string, CyResourceEntry> config;

            #region HFClk & IMO

            // The CPU_Clock resource gives the highest allowed CPU frequency, which bounds the
            // default IMO and HFCLK setup.
            CyDcResource devParam = DeviceQuery.SelectedDevice.GetResource(CyDevCatRsc.CPU_Clock);
            // Max ratings frequency (based on desired vdd level)
            uint mcuFreq = devParam.UintValue;
            // IMO frequency (can be min of defaultIMOFreq and mcuFreq).
            // If defaultIMOFreq is not specified, default to mcuFreq.
            uint defaultImoFreq = GetDefaultImoFreq(mcuFreq);

            // IMO don't exist in DSI.
            bool clockOnDSI = (!m_isSRSSLite) || (m_isSRSSLite && this.IsClkPresentOnDsi(ClkDsiSignal.DSI_IN0_LITE_HF));
            // HFCLK is on the DSI for every non-lite device, and on lite devices only when bit 0x1
            // is set. Its divider is 2 only when the default IMO exceeds the CPU limit. Non-lite
            // devices take the minimum, so they always get 1. A lite device with an IMO of 48 and
            // a limit of 24 gets 2.
            uint hfClkDivider = (uint)((defaultImoFreq > mcuFreq) ? 2 : 1);
            //hfclk
            config = GetSystemClkConfigDict(CyM0S8ClockInfoHFCLK.GUID, CyHobtoConstants.SystemClocksSection, edit);
            info = (config != null)
                ? new CyM0S8ClockInfoHFCLK(m_isSRSSLite, hfClkDivider, clockOnDSI, config)
                : new CyM0S8ClockInfoHFCLK(m_isSRSSLite, hfClkDivider, clockOnDSI);
            m_clocks[CyM0S8ClockInfoHFCLK.GUID] = info;

            // IMO is on the DSI only on lite devices with bit 0x2 set.
            clockOnDSI = (m_isSRSSLite) && this.IsClkPresentOnDsi(ClkDsiSignal.DSI_IN1_LITE_IMO);
            config = GetSystemClkConfigDict(CyM0S8ClockInfoIMO.GUID, CyHobtoConstants.SystemClocksSection, edit);
            // The IMO receives the default frequency and the allowed frequency list gathered in
            // InitializeDeviceInfo.
            info = (config != null)
                ? new CyM0S8ClockInfoIMO(defaultImoFreq, m_isSRSSLite, clockOnDSI, m_imoFrequencies, config)
                : new CyM0S8ClockInfoIMO(defaultImoFreq, m_isSRSSLite, clockOnDSI, m_imoFrequencies);
            m_clocks[CyM0S8ClockInfoIMO.GUID] = info;

            #endregion

            #region EXTCLK

            // EXTCLK exists only when the device offers it, and starts on the default
            // external-clock pad.
            if (IsOptionalClockAvailable(CyOptionalClocks.SYS_EXTCLK))
            {
                CyPad pad = GetDefaultExtClkPin();
                clockOnDSI = (m_isSRSSLite) && this.IsClkPresentOnDsi(ClkDsiSignal.DSI_IN2_LITE_EXT);
                config = GetSystemClkConfigDict(CyM0S8ClockInfoEXTCLK.GUID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? new CyM0S8ClockInfoEXTCLK(pad, m_isSRSSLite, clockOnDSI, config)
                    : new CyM0S8ClockInfoEXTCLK(pad, m_isSRSSLite, clockOnDSI);
                m_clocks[CyM0S8ClockInfoEXTCLK.GUID] = info;
            }

            #endregion

            #region DSI-in

            // Four digital-signal input clocks are created only when routed inputs exist, which is
            // never on lite devices.
            if (HasRoutedInputClocks)
            {
                for (int i = 0; i < 4; i++)
                {
                    config = GetSystemClkConfigDict(CyM0S8ClockInfoDigSig.GUIDS[i], CyHobtoConstants.SystemClocksSection, edit);
                    info = (config != null)
                        ? new CyM0S8ClockInfoDigSig(i, config)
                        : new CyM0S8ClockInfoDigSig(i);
                    m_clocks[CyM0S8ClockInfoDigSig.GUIDS[i]] = info;
                }
            }

            //sysclk
            config = GetSystemClkConfigDict(CyM0S8ClockInfoSYSCLK.GUID, CyHobtoConstants.SystemClocksSection, edit);
            // SYSCLK is created on every device; it needs to know about routed outputs and the
            // lite variant.
            info = (config != null)
                ? new CyM0S8ClockInfoSYSCLK(config, HasRoutedOutputClocks, IsSRSSLite)
                : new CyM0S8ClockInfoSYSCLK(HasRoutedOutputClocks, IsSRSSLite);
            m_clocks[CyM0S8ClockInfoSYSCLK.GUID] = info;
            //half_sysclk
            config = GetSystemClkConfigDict(CyM0S8ClockInfoHALFSYSCLK.GUID, CyHobtoConstants.SystemClocksSection, edit);
            // HALFSYSCLK gets the buffer flag decided in the constructor.
            info = (config != null)
                ? new CyM0S8ClockInfoHALFSYSCLK(HalfSysClkIsBuffer, config)
                : new CyM0S8ClockInfoHALFSYSCLK(HalfSysClkIsBuffer);
            m_clocks[CyM0S8ClockInfoHALFSYSCLK.GUID] = info;

            #endregion

            #region ECO

            // The ECO class depends on the hardware: BLE2 ECO, older BLE ECO, or SRSS ECO. All
            // three are stored under the same ECO GUID. The ConfigureBleECO, ConfigureBle2ECO and
            // ConfigureSrssECO casts therefore only work on the matching kind.
            if (IsOptionalClockAvailable(CyOptionalClocks.HIGH_FREQUENCY_ECO_OSC))
            {
                clockOnDSI = (m_isSRSSLite) && this.IsClkPresentOnDsi(ClkDsiSignal.DSI_IN3_LITE_ECO);
                config = GetSystemClkConfigDict(CyM0S8ClockInfoECO.GUID, CyHobtoConstants.SystemClocksSection, edit);
                if (m_isEcoInternalToBleBlock)
                {
                    if (IsBLE2Block)
                    {
                        info = (config != null)
                            ? new CyM0S8ClockInfoBle2ECO(clockOnDSI, config)
                            : new CyM0S8ClockInfoBle2ECO(clockOnDSI);
                    }
                    else
                    {
                        info = (config != null)
                            ? new CyM0S8ClockInfoBleECO(this.DeviceQuery.SelectedDevice, clockOnDSI, config)
                            : new CyM0S8ClockInfoBleECO(this.DeviceQuery.SelectedDevice, clockOnDSI);
                    }
                }
                else
                {
                    info = (config != null)
                        ? new CyM0S8ClockInfoSrssECO(clockOnDSI, config)
                        : new CyM0S8ClockInfoSrssECO(clockOnDSI);
                }

                m_clocks[CyM0S8ClockInfoECO.GUID] = info;
            }

            #endregion

            #region PLL0

            // Only PLL0 is handed a DSI mux select GUID; the PLL1 and DPLL constructors below take
            // no such argument.
            if (IsOptionalClockAvailable(CyOptionalClocks.PLL0))
            {
                config = GetSystemClkConfigDict(CyM0S8ClockInfoPLL0.GUID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? new CyM0S8ClockInfoPLL0(config, HasRoutedOutputClocks, CyM0S8ClockInfoMux.DSI_MUX_PLL0_SEL_GUID)
                    : new CyM0S8ClockInfoPLL0(HasRoutedOutputClocks, CyM0S8ClockInfoMux.DSI_MUX_PLL0_SEL_GUID);
                m_clocks[CyM0S8ClockInfoPLL0.GUID] = info;
            }

            #endregion

            #region PLL1

            if (IsOptionalClockAvailable(CyOptionalClocks.PLL1))
            {
                config = GetSystemClkConfigDict(CyM0S8ClockInfoPLL1.GUID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? new CyM0S8ClockInfoPLL1(config, HasRoutedOutputClocks)
                    : new CyM0S8ClockInfoPLL1(HasRoutedOutputClocks);
                m_clocks[CyM0S8ClockInfoPLL1.GUID] = info;
            }

            #endregion

            #region DPLL0

            if (IsOptionalClockAvailable(CyOptionalClocks.DPLL0))
            {
                config = GetSystemClkConfigDict(CyM0S8ClockInfoDPLL.GUID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? new CyM0S8ClockInfoDPLL(config, HasRoutedOutputClocks)
                    : new CyM0S8ClockInfoDPLL(HasRoutedOutputClocks);
                m_clocks[CyM0S8ClockInfoDPLL.GUID] = info;
            }

            #endregion

            #region ILO

            // ILO is created on every device.
            config = GetSystemClkConfigDict(CyM0S8ClockInfoILO.GUID, CyHobtoConstants.SystemClocksSection, edit);
            info = (config != null)
                ? new CyM0S8ClockInfoILO(m_isSRSSLite, config)
                : new CyM0S8ClockInfoILO(m_isSRSSLite);
            m_clocks[CyM0S8ClockInfoILO.GUID] = info;

            #endregion

            #region LFCLK

            // LFCLK is created on every device and is told whether the ECO sits inside a BLE
            // block.
            config = GetSystemClkConfigDict(CyM0S8ClockInfoLFCLK.GUID, CyHobtoConstants.SystemClocksSection, edit);
            info = (config != null)
                ? new CyM0S8ClockInfoLFCLK(m_isEcoInternalToBleBlock, config, HasRoutedOutputClocks)
                : new CyM0S8ClockInfoLFCLK(m_isEcoInternalToBleBlock, HasRoutedOutputClocks);
            m_clocks[CyM0S8ClockInfoLFCLK.GUID] = info;

            #endregion

            #region WCO

            // Records whether a WCO block exists; this also decides the WCO power default and
            // whether the timer select is created.
            bool wcoSupplied = DeviceQuery.SelectedDevice.IpBlocks.GetIPBlockInfo(CyIPBlockNames.WCO).HwCount > 0 ? true : false;
            bool supportsWDTCell = CyP4CompDefWcoCell.SupportsWDT(((ICySelectedDeviceQuery)DWRMgr).SelectedDevice);

            if (IsOptionalClockAvailable(CyOptionalClocks.WATCH_CRYSTAL_OSC))
            {
                // High power defaults to on only when the device has no WCO block.
                bool highPower = !wcoSupplied;
                config = GetSystemClkConfigDict(CyM0S8ClockInfoWCO.GUID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? new CyM0S8ClockInfoWCO(m_isEcoInternalToBleBlock, highPower, config)
                    : new CyM0S8ClockInfoWCO(m_isEcoInternalToBleBlock, highPower);
                m_clocks[CyM0S8ClockInfoWCO.GUID] = info;
            }

            #endregion

            #region RCOSC

            // RCOSC exists only with the BLE2 block; ConfigureRCOSC relies on it being present.
            if (IsBLE2Block)
            {
                config = GetSystemClkConfigDict(CyM0S8ClockInfoRCOSC.GUID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? new CyM0S8ClockInfoRCOSC(config)
                    : new CyM0S8ClockInfoRCOSC();
                m_clocks[CyM0S8ClockInfoRCOSC.GUID] = info;
            }

            #endregion

            #region WDTLite

            // Lite devices get the lite WDT, keyed by the entry's own Id, plus a timer select when
            // a WCO block exists.
            if (m_isSRSSLite)
            {
                config = GetSystemClkConfigDict(CyM0S8ClockInfoWDT.LITE_WDT_FULL_ID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? CyM0S8ClockInfoWDT.CreateWDTLite(config)
                    : CyM0S8ClockInfoWDT.CreateWDTLite(null);
                m_clocks[info.Id] = info;

                if (wcoSupplied)
                {
                    config = GetSystemClkConfigDict(CyM0S8ClockInfoTimer_Sel.GUID, CyHobtoConstants.SystemClocksSection, edit);
                    info = (config != null)
                        ? new CyM0S8ClockInfoTimer_Sel(config)
                        : new CyM0S8ClockInfoTimer_Sel();
                    m_clocks[info.Id] = info;
                }
            }

            #endregion

            #region WDT0/1/2

            // There are three outcomes. A lite device with a WDT cell gets Timer0..2, a non-lite
            // device gets WDT0..2, and a lite device without the cell gets neither. The WDT ISR
            // entry is made right after the first timer, and that timer's saved config is passed
            // so an older save can seed the ISR setting.
            if (supportsWDTCell && m_isSRSSLite)
            {
                config = GetSystemClkConfigDict(CyM0S8ClockInfoWDT.WDTi_FULL_WDT0_ID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? CyM0S8ClockInfoWDT.CreateTimer0(config)
                    : CyM0S8ClockInfoWDT.CreateTimer0(null);
                m_clocks[info.Id] = info;
                // true makes the ISR entry timer-only, matching the lite timers.
                LoadOrCreateIsrWdtClk(true, config, edit);

                config = GetSystemClkConfigDict(CyM0S8ClockInfoWDT.WDTi_FULL_WDT1_ID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? CyM0S8ClockInfoWDT.CreateTimer1(config)
                    : CyM0S8ClockInfoWDT.CreateTimer1(null);
                m_clocks[info.Id] = info;

                config = GetSystemClkConfigDict(CyM0S8ClockInfoWDT.WDTi_FULL_WDT2_ID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? CyM0S8ClockInfoWDT.CreateTimer2(config)
                    : CyM0S8ClockInfoWDT.CreateTimer2(null);
                m_clocks[info.Id] = info;
            }
            else if (!m_isSRSSLite)
            {
                config = GetSystemClkConfigDict(CyM0S8ClockInfoWDT.WDTi_FULL_WDT0_ID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? CyM0S8ClockInfoWDT.CreateWDT0(config)
                    : CyM0S8ClockInfoWDT.CreateWDT0(null);
                m_clocks[info.Id] = info;
                // false makes the ISR entry a full WDT ISR, matching the non-lite WDTs.
                LoadOrCreateIsrWdtClk(false, config, edit);

                config = GetSystemClkConfigDict(CyM0S8ClockInfoWDT.WDTi_FULL_WDT1_ID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? CyM0S8ClockInfoWDT.CreateWDT1(config)
                    : CyM0S8ClockInfoWDT.CreateWDT1(null);
                m_clocks[info.Id] = info;

                config = GetSystemClkConfigDict(CyM0S8ClockInfoWDT.WDTi_FULL_WDT2_ID, CyHobtoConstants.SystemClocksSection, edit);
                info = (config != null)
                    ? CyM0S8ClockInfoWDT.CreateWDT2(config)
                    : CyM0S8ClockInfoWDT.CreateWDT2(null);
                m_clocks[info.Id] = info;
            }

            #endregion

            #region Watch Crystal

            // The RTC select exists only with the watch crystal available, and only on non-lite
            // devices or lite devices with a WDT cell; GetHeaders reads it for the RTC source.
            if (IsOptionalClockAvailable(CyOptionalClocks.WATCH_CRYSTAL_OSC))
            {
                if (!m_isSRSSLite || supportsWDTCell)
                {
                    config = GetSystemClkConfigDict(CyM0S8ClockInfoRTC_Sel.GUID, CyHobtoConstants.SystemClocksSection, edit);
                    info = (config != null)
                        ? new CyM0S8ClockInfoRTC_Sel(config)
                        : new CyM0S8ClockInfoRTC_Sel();
                    m_clocks[CyM0S8ClockInfoRTC_Sel.GUID] = info;
                }
            }

            #endregion

            #region MUX

            ICyDcIpBlocks catalog = DeviceQuery.SelectedDevice.IpBlocks;
            // A hardware DSI mux exists when either SRSS_ECOREV2 or a regular SRSS block is
            // present.
            bool hasMux = (catalog.GetIPBlockInfo(CyIPBlockNames.SRSS_ECOREV2).HwCount != 0 ||
                catalog.GetIPBlockInfo(CyIPBlockNames.SRSS).HwCount != 0);

            //Only Create DsiMux_sel and DsiMux_dsiOut sels if
            // (srss mux exist and srss is not lite)
            //  OR
            // (it is lite)
            bool createLiteSel = IsSRSSLite && IsOptionalClockAvailable(CyOptionalClocks.PLL0);
            // Mux and DSI output entries are built either for a hardware mux or for a lite device
            // that offers PLL0.
            if (hasMux || createLiteSel)
            {
                // When a saved Direct_Sel config exists, it serves as a fallback template for the
                // PLL0, PLL1 and DPLL selects that have no saved config of their own.
                CyDictionary<string, CyResourceEntry> template = null;
                if (hasMux)
                {
                    config = GetSystemClkConfigDict(CyM0S8ClockInfoMux.DSI_MUX_DIRECT_SEL_GUID, CyHobtoConstants.SystemClocksSection, edit);
                    info = (config != null)
                        ? CyM0S8ClockInfoMux.CreateDirect_Sel(config)
                        : CyM0S8ClockInfoMux.CreateDirect_Sel();

                    m_clocks[CyM0S8ClockInfoMux.DSI_MUX_DIRECT_SEL_GUID] = info;

                    if (config != null)
                    {
                        // A shallow clone, so renaming its entries below leaves the Direct_Sel
                        // config untouched.
                        template = config.ShallowClone();
                    }
                }

                // PLL0_Sel exists when PLL0 is available or DSI bit 0x4 is set. createLiteSel
                // tells it whether it is the lite form.
                if (IsOptionalClockAvailable(CyOptionalClocks.PLL0) || this.IsClkPresentOnDsi(ClkDsiSignal.DSI_IN2_PLL0))
                {
                    if(template != null)
                    {
                        // Before the template is used as a fallback, its name and netlist name are
                        // set to this select's own name.
                        template["netlist_name"] = template["name"] = new CyResourceEntry("PLL0_Sel");
                    }

                    // A saved config always takes priority over the template.
                    config = GetSystemClkConfigDict(CyM0S8ClockInfoMux.DSI_MUX_PLL0_SEL_GUID, CyHobtoConstants.SystemClocksSection, edit) ?? template;
                    info = (config != null)
                        ? CyM0S8ClockInfoMux.CreatePll0_Sel(config, createLiteSel)
                        : CyM0S8ClockInfoMux.CreatePll0_Sel(createLiteSel);
                    m_clocks[CyM0S8ClockInfoMux.DSI_MUX_PLL0_SEL_GUID] = info;
                }

                // PLL1_Sel follows the same rule, using the PLL1 option or DSI bit 0x2.
                if (IsOptionalClockAvailable(CyOptionalClocks.PLL1) || IsClkPresentOnDsi(ClkDsiSignal.DSI_IN1_PLL1))
                {
                    if(template != null)
                    {
                        template["netlist_name"] = template["name"] = new CyResourceEntry("PLL1_Sel");
                    }

                    config = GetSystemClkConfigDict(CyM0S8ClockInfoMux.DSI_MUX_PLL1_SEL_GUID, CyHobtoConstants.SystemClocksSection, edit) ?? template;
                    info = (config != null)
                        ? CyM0S8ClockInfoMux.CreatePll1_Sel(config)
                        : CyM0S8ClockInfoMux.CreatePll1_Sel();
                    m_clocks[CyM0S8ClockInfoMux.DSI_MUX_PLL1_SEL_GUID] = info;
                }

                // DPLL_Sel follows the same rule, using the DPLL0 option or DSI bit 0x8.
                if (IsOptionalClockAvailable(CyOptionalClocks.DPLL0) || IsClkPresentOnDsi(ClkDsiSignal.DSI_IN3_DPLL))
                {
                    if(template != null)
                    {
                        template["netlist_name"] = template["name"] = new CyResourceEntry("DPLL_Sel");
                    }
                    config = GetSystemClkConfigDict(CyM0S8ClockInfoMux.DSI_MUX_DPLL_SEL_GUID, CyHobtoConstants.SystemClocksSection, edit) ?? template;
                    info = (config != null)
                        ? CyM0S8ClockInfoMux.CreateDpll_Sel(config)
                        : CyM0S8ClockInfoMux.CreateDpll_Sel();
                    m_clocks[CyM0S8ClockInfoMux.DSI_MUX_DPLL_SEL_GUID] = info;
                }

                // The four DSI-routed output entries below are created only when their DSI bit is
                // set. ConfigurePLL looks these up with TryGetValue, so they are optional there.
                if (IsClkPresentOnDsi(ClkDsiSignal.DSI_IN0_DIRECT))
                {
                    config = GetSystemClkConfigDict(CyM0S8ClockInfoDsiDirect.GUID, CyHobtoConstants.SystemClocksSection, edit);
                    info = (config != null)
                        ? new CyM0S8ClockInfoDsiDirect(config)
                        : new CyM0S8ClockInfoDsiDirect();
                    m_clocks[CyM0S8ClockInfoDsiDirect.GUID] = info;
                }

                if (IsClkPresentOnDsi(ClkDsiSignal.DSI_IN2_PLL0))
                {
                    config = GetSystemClkConfigDict(CyM0S8ClockInfoDsiPLL0.GUID, CyHobtoConstants.SystemClocksSection, edit);
                    info = (config != null)
                        ? new CyM0S8ClockInfoDsiPLL0(config)
                        : new CyM0S8ClockInfoDsiPLL0();
                    m_clocks[CyM0S8ClockInfoDsiPLL0.GUID] = info;
                }

                if (IsClkPresentOnDsi(ClkDsiSignal.DSI_IN1_PLL1))
                {
                    config = GetSystemClkConfigDict(CyM0S8ClockInfoDsiPLL1.GUID, CyHobtoConstants.SystemClocksSection, edit);
                    info = (config != null)
                        ? new CyM0S8ClockInfoDsiPLL1(config)
                        : new CyM0S8ClockInfoDsiPLL1();
                    m_clocks[CyM0S8ClockInfoDsiPLL1.GUID] = info;
                }

                if (IsClkPresentOnDsi(ClkDsiSignal.DSI_IN3_DPLL))
                {
                    config = GetSystemClkConfigDict(CyM0S8ClockInfoDsiDPLL.GUID, CyHobtoConstants.SystemClocksSection, edit);
                    info = (config != null)
                        ? new CyM0S8ClockInfoDsiDPLL(config)
                        : new CyM0S8ClockInfoDsiDPLL();
                    m_clocks[CyM0S8ClockInfoDsiDPLL.GUID] = info;
                }
            }

            #endregion
        }

        /// <summary>
        /// A saved ISR config is restored directly. Without one, a default entry is created for the
        /// current data version. If the matching WDT had a saved config, PerformGenerateIsrFixup
        /// derives the ISR setting from it.
        /// </summary>
        private void LoadOrCreateIsrWdtClk(bool isTimerOnly, CyDictionary<string, CyResourceEntry> oldWdtIsrConfig, CyDWRDataEdit dataEdit)
        {
            var wdtIsrConfig = GetSystemClkConfigDict(CyM0S8ClockInfoWdtIsr.GUID,
                    CyHobtoConstants.SystemClocksSection, dataEdit);
            CyM0S8ClockInfoWdtIsr wdtClk;
            if (wdtIsrConfig != null)
            {
                wdtClk = CyM0S8ClockInfoWdtIsr.Create(isTimerOnly, base.DWRMgr.DataVersion, wdtIsrConfig);
            }
            else
            {
                wdtClk = CyM0S8ClockInfoWdtIsr.Create(isTimerOnly, base.DWRMgr.DataVersion, null);
                if (oldWdtIsrConfig != null)
                {
                    wdtClk.PerformGenerateIsrFixup(oldWdtIsrConfig);
                }
            }
            m_clocks[wdtClk.Id] = wdtClk;
        }

        /// <summary>
        /// Returns the CPU limit when the device states no default IMO. Otherwise a lite device
        /// uses the device default as-is, and a non-lite device caps it at the limit. With a limit
        /// of 24 and a default of 48, non-lite returns 24 and lite returns 48.
        /// </summary>
        private uint GetDefaultImoFreq(uint mcuFreq)
        {
            var imoFreq = DeviceQuery.SelectedDevice.DeviceParams.DefaultImoFreq;
            uint defaultImoFreq = mcuFreq;

            if (imoFreq > 0)
            {
                if (IsSRSSLite)
                {
                    defaultImoFreq = imoFreq;
                }
                else
                {
                    defaultImoFreq = Math.Min(imoFreq, mcuFreq);
                }
            }
            return defaultImoFreq;
        }

        /// <summary>
        /// Get source clocks.
        /// </summary>
        /// <param name="data"></param>
        protected override void _loadSourceClocks(CyDictionary<string, CyResourceEntry> data)
        {
            // Reads the source-clocks section; if it cannot be opened, no source clocks are added.
            CyDWRDataEdit edit = new CyDWRDataEdit(data);

            CyErr err = edit.GoTo(CyHobtoConstants.SourceClocksSection);
            if (err.IsOk)
            {
                // The keys are copied into a list before the loop, so iteration does not run over
                // the editor's live key collection.
                var keys = new List<string>(edit.Keys);
                var keyMap = new Dictionary<string, string>();

                // On non-lite devices the four DSI mux ids are skipped, because
                // _loadOrCreateSystemClocks already creates them as system clocks.
                if (!m_isSRSSLite)
                {
                    //non-lite device will support all clocks as non source
                    keyMap.Add(CyM0S8ClockInfoMux.DSI_MUX_DIRECT_SEL_GUID, null);
                    keyMap.Add(CyM0S8ClockInfoMux.DSI_MUX_PLL0_SEL_GUID, null);
                    keyMap.Add(CyM0S8ClockInfoMux.DSI_MUX_PLL1_SEL_GUID, null);
                    keyMap.Add(CyM0S8ClockInfoMux.DSI_MUX_DPLL_SEL_GUID, null);
                }

                foreach (var key in keys)
                {
                    CyResourceEntry entry;
                    // Only keys not in the skip set and holding a dictionary value are turned into
                    // clocks.
                    if (!keyMap.ContainsKey(key) &&
                        ((err = edit.GetValue(key, out entry)).IsOk) &&
                         entry.IsType<CyDictionary<string, CyResourceEntry>>())
                    {
                        var config = entry.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                        var emptyClock = CyClockInfo2SourceOnly.CreateClk(key, config);
                        // CreateClk can return null for an entry it does not recognise; such keys
                        // are ignored.
                        if (emptyClock != null)
                        {
                            // A source clock replaces any entry already stored under the same key.
                            m_clocks[key] = emptyClock;
                        }
                    }
                }
            }
        }

        #endregion

        #region psoc4 specific properties

        public bool IsSRSSLite
        {
            get
            {
                return m_isSRSSLite;
            }
        }

        internal override bool HasRoutedInputClocks
        {
            get
            {
                // Routed input clocks are switched off for every lite device, whatever the base
                // class reports.
                return base.HasRoutedInputClocks && !m_isSRSSLite;
            }
        }

        internal bool IsClkPresentOnDsi(ClkDsiSignal signal)
        {
            // Tests one bit. Because aliases share values, asking for DSI_IN2_PLL0 is also true
            // when only the lite "dsi_in" 2 location exists.
            return (m_isClkPresentOnDsi & signal) != 0;
        }

        /// <summary>
        /// The getter also updates the cached field. When the manager and system model are
        /// available, it copies the system model's value; otherwise it returns the last cached
        /// value, which starts as true.
        /// </summary>
        public bool IsInternallyRegulated
        {
            get
            {

                //System Clock is interrelated with Sleep config (REGULATOR_OFF vs. ULTRA-LOW  AND 32_LFCLK.
                if (DWRMgr != null)
                {
                    var sysMdl = ((ICyResourceModelMgr)DWRMgr).GetResourceModel<CyM0S8SystemModel>(CyResourceType.CySystemResource);
                    if (sysMdl != null)
                    {
                        m_isInternallyRegulated = sysMdl.IsInternallyRegulated;
                    }
                }
                return m_isInternallyRegulated;
            }
        }

        public bool IsECOInternalToBLEBlock
        {
            get
            {
                return m_isEcoInternalToBleBlock;
            }
        }

        public bool IsBLE2Block
        {
            get
            {
                return m_isBLE2Block;
            }
        }

        public bool HalfSysClkIsBuffer
        {
            get { return m_halfSysClkIsBuffer; }
        }

        #endregion

        #region Set clock parameters.

        /// <summary>
        /// Configure HFCLK's divider
        /// </summary>
        /// <param name="divider">new divider</param>
        protected internal void ConfigureHFCLK(string srcID, uint divider)
        {
            // HFCLK takes the new source id with that source's current display name and the
            // divider. SolveClocks then recomputes frequencies before PublishDwrClockInfo
            // publishes them.
            var info = (CyM0S8ClockInfoHFCLK)m_clocks[CyM0S8ClockInfoHFCLK.GUID];
            info.Configure(srcID, GetClockDisplayName(srcID), divider);
            SolveClocks();
            PublishDwrClockInfo();
        }

        /// <summary>
        /// Configure SYSCLK's divider
        /// </summary>
        /// <param name="divider">new divider</param>
        protected internal void ConfigureSYSCLK(uint divider)
        {
            // Only the divider changes; the rest of SYSCLK is left as it is. Solving then
            // publishing pushes the new rate to every clock derived from it.
            var info = (CyM0S8ClockInfoSYSCLK)m_clocks[CyM0S8ClockInfoSYSCLK.GUID];
            info.Configure(divider);
            SolveClocks();
            PublishDwrClockInfo();
        }

        /// <summary>
        /// Configure Half-SYSCLK's whether to have a divide by 2.
        /// </summary>
        /// <param name="dividerSYSCLKBy2">new value.</param>
        protected internal void ConfigureHALFSYSCLK(bool dividerSYSCLKBy2)
        {
            // Sets whether half-sysclk divides SYSCLK by 2. The same solve-then-publish order is
            // required here.
            var info = (CyM0S8ClockInfoHALFSYSCLK)m_clocks[CyM0S8ClockInfoHALFSYSCLK.GUID];
            info.Configure(dividerSYSCLKBy2);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureIMO(CyFrequency freq, bool enabled, CyM0S8ClockInfoIMO.TrimWith trimWith)
        {
            // The trim source is set together with frequency and enable; GetHeaders later reports
            // the IMO trim flags.
            var info = (CyM0S8ClockInfoIMO)m_clocks[CyM0S8ClockInfoIMO.GUID];
            info.Configure(freq, enabled, trimWith);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureBleECO(
            uint freq,
            uint divider,
            CyAccuracyData accuracy,
            uint capTrimIn,
            uint capTrimOut,
            bool enabled)
        {
            // Valid only when the ECO entry is the older BLE kind; the other ECO kinds fail this
            // cast.
            var info = (CyM0S8ClockInfoBleECO)m_clocks[CyM0S8ClockInfoECO.GUID];
            info.Configure(freq, divider, accuracy, capTrimIn, capTrimOut, enabled);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureBle2ECO(
            uint freq,
            uint divider,
            uint capTrim,
            bool enabled)
        {
            // Valid only when the ECO entry is the BLE2 kind. Its cap trim later feeds the trim
            // header in GetHeaders.
            var info = (CyM0S8ClockInfoBle2ECO)m_clocks[CyM0S8ClockInfoECO.GUID];
            info.Configure(freq, divider, capTrim, enabled);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureSrssECO(
            CyFrequency freq,
            CyAccuracyData accuracy,
            int driveLevel,
            int esr,
            int cLoad,
            bool enabled)
        {
            // Valid only when the ECO entry is the SRSS kind, created when the ECO is not inside a
            // BLE block.
            var info = (CyM0S8ClockInfoSrssECO)m_clocks[CyM0S8ClockInfoECO.GUID];
            info.Configure(freq, accuracy, driveLevel, esr, cLoad, enabled);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureEXTCLK(
            CyFrequency freq,
            int portNumber,
            int portOffset,
            CyAccuracyData accuracy,
            bool enabled)
        {
            // The port and offset set here are what ReservedForClockUse compares against a pad's
            // port and pin.
            var info = (CyM0S8ClockInfoEXTCLK)m_clocks[CyM0S8ClockInfoEXTCLK.GUID];
            info.Configure(freq, portNumber, portOffset, accuracy, enabled);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigurePLL(
            string pllClkID,
            CyFrequency desiredFreq,
            int p,
            int q,
            bool pQEnteredManually,
            bool enabled)
        {
            // pllClkID selects which PLL entry to change. The PLL's DSI-routed output, if one
            // exists under its DsiClkID, is switched on or off together with the PLL.
            var info = (CyM0S8ClockInfoPLL)m_clocks[pllClkID];
            info.Configure(desiredFreq, p, q, pQEnteredManually, enabled);

            CyHobtoClockInfo infoDsi;
            if (m_clocks.TryGetValue(info.DsiClkID, out infoDsi))
            {
                var muxOut = (CyM0S8ClockInfoDsiRouted)infoDsi;
                muxOut.Configure(enabled);
            }

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureDPLL(CyFrequency freq, bool enabled)
        {
            // configure dpll info.
            var dpllInfo = (CyM0S8ClockInfoDPLL)m_clocks[CyM0S8ClockInfoDPLL.GUID];
            // The DPLL and its DSI output are enabled together. This method reads the DSI DPLL
            // entry by indexer, so it expects that entry, which is created only when DSI bit 0x8
            // is set.
            dpllInfo.Configure(freq, enabled);

            // configure the DSI mux out
            var muxOut = (CyM0S8ClockInfoDsiDPLL)m_clocks[CyM0S8ClockInfoDsiDPLL.GUID];
            muxOut.Configure(enabled);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureMux(string muxID, string srcID, string srcName)
        {
            // muxID must name a mux select entry; srcName is taken from the caller rather than
            // looked up here.
            var info = (CyM0S8ClockInfoMux)m_clocks[muxID];
            info.Configure(srcID, srcName);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureLFCLK(string srcID, bool enabled)
        {
            var info = (CyM0S8ClockInfoLFCLK)m_clocks[CyM0S8ClockInfoLFCLK.GUID];
            // Unlike the WCO, ILO and RCOSC setters, this call takes the enable state directly
            // from the caller.
            info.Configure(srcID, GetClockDisplayName(srcID), enabled);
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureWCO(
            CyAccuracyData accuracy, bool enabled, bool highPower, bool bypass)
        {
            var info = (CyM0S8ClockInfoWCO)m_clocks[CyM0S8ClockInfoWCO.GUID];
            // After the WCO changes, LFCLK is re-enabled exactly when WCO or ILO is enabled,
            // keeping the rule that FixupLfclkEnable also applies.
            info.Configure(accuracy, enabled, highPower, bypass);

            var lfClk = (CyM0S8ClockInfoLFCLK)m_clocks[CyM0S8ClockInfoLFCLK.GUID];
            var ilo = (CyM0S8ClockInfoILO)m_clocks[CyM0S8ClockInfoILO.GUID];
            lfClk.Configure(lfClk.SrcClkID, lfClk.SrcClkName, info.Enabled | ilo.Enabled);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureILO(bool enabled)
        {
            var info = (CyM0S8ClockInfoILO)m_clocks[CyM0S8ClockInfoILO.GUID];
            info.Configure(enabled);

            var lfClk = (CyM0S8ClockInfoLFCLK)m_clocks[CyM0S8ClockInfoLFCLK.GUID];
            bool newEnabled = info.Enabled;
            CyHobtoClockInfo wco;
            // The WCO may be absent on some devices, so it is looked up with TryGetValue and
            // counts as disabled when missing.
            if (m_clocks.TryGetValue(CyM0S8ClockInfoWCO.GUID, out wco))
            {
                newEnabled = newEnabled || wco.Enabled;
            }
            lfClk.Configure(lfClk.SrcClkID, lfClk.SrcClkName, newEnabled);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureRCOSC(bool enabled)
        {
            var info = (CyM0S8ClockInfoRCOSC)m_clocks[CyM0S8ClockInfoRCOSC.GUID];
            // LFCLK is enabled when RCOSC, WCO or ILO is enabled. This method reads the WCO by
            // indexer, so it expects that entry to exist.
            info.Configure(enabled);

            var lfClk = (CyM0S8ClockInfoLFCLK)m_clocks[CyM0S8ClockInfoLFCLK.GUID];
            var ilo = (CyM0S8ClockInfoILO)m_clocks[CyM0S8ClockInfoILO.GUID];
            var wco = (CyM0S8ClockInfoWCO)m_clocks[CyM0S8ClockInfoWCO.GUID];
            lfClk.Configure(lfClk.SrcClkID, lfClk.SrcClkName, info.Enabled | wco.Enabled | ilo.Enabled);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureWDT(string id, bool enabled,
            CyM0S8ClockInfoWDT.WDTMode mode, uint config)
        {
            var info = (CyM0S8ClockInfoWDT)m_clocks[id];
            // id names one of the WDT or timer entries; the mode and config value are passed
            // through unchanged.
            info.Configure(enabled, mode, config);

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureWdtSel(string srcId)
        {
            var info = (CyM0S8ClockInfoTimer_Sel)m_clocks[CyM0S8ClockInfoTimer_Sel.GUID];
            // The timer select takes the new source with that source's display name, then the tree
            // is solved and published.
            info.Configure(srcId, GetClockDisplayName(srcId));

            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureWdtIsr(bool generateIsr)
        {
            var wdtIsr = (CyM0S8ClockInfoWdtIsr)m_clocks[CyM0S8ClockInfoWdtIsr.GUID];
            // Sets the ISR flag that GetHeaders writes as the WDT ISR header.
            wdtIsr.GenerateIsr = generateIsr;
            SolveClocks();
            PublishDwrClockInfo();
        }

        public override void ConfigureDigSig(ICyReferenceSignal[] references)
        {
            // Binds the references to the four digital-signal input clocks, in GUIDS order.
            ConfigureDigSig(references, 4, CyM0S8ClockInfoDigSig.GUIDS);
        }

        #endregion

        #region CyAutomation logic

        protected override ICyAutoDwrCategory CreateAutoModel()
        {
            // The automation category wraps this model together with the framework.
            return new CyAutoDwrCategoryClockM0S8(Framework, this);
        }

        #endregion

        #region Data Members

        /// <summary>
        /// True when either lite SRSS block exists. It decides WDT variants, DSI placement, IMO
        /// defaults and header names.
        /// </summary>
        private bool m_isSRSSLite;

        //clocks on DSI (in 61880 format)
        [Flags]
        internal enum ClkDsiSignal
        {
            /// <summary>
            /// Each DSI input index has a non-lite and a lite name with the same value, so the
            /// meaning of bits 0x1 to 0x8 depends on the SRSS variant.
            /// </summary>
            NONE = 0x0,
            DSI_IN0_DIRECT = 0x00001,
            DSI_IN0_LITE_HF = 0x00001,
            DSI_IN1_PLL1 = 0x00002,
            DSI_IN1_LITE_IMO = 0x00002,
            DSI_IN2_PLL0 = 0x00004,
            DSI_IN2_LITE_EXT = 0x00004,
            DSI_IN3_DPLL = 0x00008,
            DSI_IN3_LITE_ECO = 0x00008,
            /// <summary>
            /// Routed output bits, one per output index 0..3.
            /// </summary>
            DSI_OUT0 = 0x00010,
            DSI_OUT1 = 0x00020,
            DSI_OUT2 = 0x00040,
            DSI_OUT3 = 0x00080,
            /// <summary>
            /// SYSCLK and LFCLK have their own bits because they are looked up by name, not by
            /// index.
            /// </summary>
            SYSCLK = 0x00100,
            LFCLK = 0x00200,
        };

        /// <summary>
        /// Combined presence bits filled by the constructor and tested only through
        /// IsClkPresentOnDsi.
        /// </summary>
        private ClkDsiSignal m_isClkPresentOnDsi;
        /// <summary>
        /// Starts true, so a device with neither SRSS block keeps a buffered half-sysclk.
        /// </summary>
        private bool m_halfSysClkIsBuffer = true;
        /// <summary>
        /// Decides which ECO class is created and is also passed to the LFCLK and WCO constructors.
        /// </summary>
        private bool m_isEcoInternalToBleBlock;
        /// <summary>
        /// Selects the BLE2 ECO, the RCOSC entry and the extra ECO headers.
        /// </summary>
        private bool m_isBLE2Block;
        /// <summary>
        /// Cached value behind IsInternallyRegulated; it starts true until the system model
        /// supplies a value.
        /// </summary>
        private bool m_isInternallyRegulated = true;
        /// <summary>
        /// Allowed IMO frequencies from the chip model, passed to the IMO entry when system clocks
        /// are built.
        /// </summary>
        private CyVector<int> m_imoFrequencies;

        #endregion

    }
}
