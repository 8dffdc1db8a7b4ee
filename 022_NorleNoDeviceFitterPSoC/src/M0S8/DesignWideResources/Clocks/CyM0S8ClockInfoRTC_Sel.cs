/*
 * Selector clock whose legal sources are a None entry with an empty ID plus three fixed IDs, and
 * which starts out set to None. It reuses the mux's solving and cloning, overriding the clone to
 * keep its own type. DRCs run only when a source is chosen: then the base mux checks run, followed
 * by two warnings, one when a fixed clock looked up in the model has a source other than a fixed
 * ID, and one when the chosen source is in DISABLED or WATCHDOG mode.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8ClockInfoRTC_Sel : CyM0S8ClockInfoMux
    {
        #region statics
        public const string GUID = "94835B23-A1C6-4386-9A1F-A6C9073F9668";
        internal const string NAME = @"RTC_Sel";
        internal const string NONE_ID = "";
        internal const string NONE_NAME = @"None";

        /// <summary>
        /// Unlike the mux defaults, the default source is NONE_ID named None rather than IMO, so a
        /// new instance skips every DRC.
        /// </summary>
        private static CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(
                        NAME,
                        NAME,
                        true,
                        CyClockScope.M0S8,
                        CyClockDeriveType.FROM,
                        0,
                        0,
                        0,
                        NONE_ID,
                        NONE_NAME,
                        0,
                        0,
                        false);
        #endregion statics
        #region constructors
        public CyM0S8ClockInfoRTC_Sel()
            : base(GUID, NAME, InitLegalClkSrcs(), DEFAULTS)
        {
        }

        public CyM0S8ClockInfoRTC_Sel(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, config, InitLegalClkSrcs(), DEFAULTS)
        {
        }

        private CyM0S8ClockInfoRTC_Sel(CyM0S8ClockInfoRTC_Sel src)
            : base(src)
        {
        }
        #endregion constructors
        #region sequenced legal souce ids

        private static CyVector<string> InitLegalClkSrcs()
        {
            CyVector<string> legalSrcIds = new CyVector<string>();
            // The empty NONE_ID is listed as a legal source alongside the three fixed IDs.
            legalSrcIds.Add(CyM0S8ClockInfoRTC_Sel.NONE_ID);
            legalSrcIds.Add("D09AF12C-2C44-4974-99B3-662843C5DC35");
            legalSrcIds.Add("002F1065-3E80-4855-857A-F0028A50C622");
            legalSrcIds.Add("6237B83A-0D23-454D-B9E0-FDDE55BDD181");

            return legalSrcIds;
        }

        #endregion sequenced legal souce ids
        #region methods overrides
        #region Cloneable methods overrides

        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoRTC_Sel(this);
        }
        #endregion
        #region DRC checking

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (NONE_ID != SrcClkID) // In other words, if we aren't NONE
            {
                // The base chain may stop early on its first error, but both warning checks below
                // still run whenever a source is set.
                base.CheckDRCs(model, info);
                DRC_DerivedFromWCO(model);
                DRC_ReferenceInValidMode(model);
            }
        }

        private void DRC_DerivedFromWCO(CyHobtoClockModel model)
        {
            // The second ID is tried only when the first is absent from the model.
            ICyHobtoClockInfoQuery wco = model.GetClockInfo2QueryByID("6FEFBF8B-CD68-4A03-9B3B-AF12F4DEFE3F");
            if (wco == null)
            {
                wco = model.GetClockInfo2QueryByID("9A908CA6-5BB3-4db0-B098-959E5D90882B");
            }

            if (wco.SrcClkID != "238B4C77-851C-44d4-8040-C396F09E3440")
            {
                model.AddClockLevelWarning(this, string.Format(cyp3fit.DWR_Warning_RtcShouldUseWco, SrcClkName, DisplayName));
                // Besides the warning, the solution is cleared as for an illegal reference, so no
                // accuracy or reference solution remains.
                ClearSolution(CyHobtoClockInfo.CyClkSolutionParts.ACCURACY_AND_REFERENCE_SOLUTION);
            }
        }

        private void DRC_ReferenceInValidMode(CyHobtoClockModel model)
        {
            if (SrcClkID != NONE_ID)
            {
                // The cast takes the chosen source to be a CyM0S8ClockInfoWDT, whose OperationMode
                // is then read.
                CyM0S8ClockInfoWDT wdt = (CyM0S8ClockInfoWDT)model.GetClockInfo2QueryByID(SrcClkID);
                // Only DISABLED and WATCHDOG trigger the warning; any other mode passes.
                if ((wdt.OperationMode == CyM0S8ClockInfoWDT.WDTMode.DISABLED) ||
                     (wdt.OperationMode == CyM0S8ClockInfoWDT.WDTMode.WATCHDOG))
                {
                    model.AddClockLevelWarning(this, string.Format(cyp3fit.DWR_Warning_WdtModeNotValidForRtcUse, wdt.DisplayName));
                }
            }
        }
        #endregion
        #endregion methods overrides
    }
}
