/*
 * Clock info for a selector clock that takes its period from one chosen source clock out of a
 * fixed list of legal source IDs. Static factory methods build the Direct, PLL0, PLL1 and DPLL
 * selectors, each with a list made by InitLegalHfClkSrcs, and the config overloads restore a saved
 * configuration. Configure sets the source, the DRC chain checks it against the legal list, and
 * PerformSolve copies the source's actual period as both actual and desired period. CloneForEditor
 * and DidDWREditorChange support editing on a copy, which compares only the source ID and name.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8ClockInfoMux : CyHobtoClockInfo
    {
        public const string DIRECT_SEL_GUID = "13A80296-70D5-4f89-B0D3-510602484A50";
        internal const string DIRECT_SEL_NAME = @"Direct_Sel";

        public const string PLL1_SEL_GUID = "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2";
        internal const string PLL1_SEL_NAME = @"PLL1_Sel";

        public const string PLL0_SEL_GUID = "25052E45-97E1-4618-A621-47712D88CDFB";
        internal const string PLL0_SEL_NAME = @"PLL0_Sel";

        public const string DPLL_SEL_GUID = "E08F1AEE-48D4-466e-B1C4-06141E81C5F4";
        internal const string DPLL_SEL_NAME = @"DPLL_Sel";

        // The names the clock model gives the selects (each drives one DSI mux slot).
        public const string DSI_MUX_DIRECT_SEL_GUID = DIRECT_SEL_GUID;
        /// <summary>
        /// These aliases carry the same GUID strings as the select constants above, so either name
        /// finds the same clock.
        /// </summary>
        public const string DSI_MUX_PLL0_SEL_GUID = PLL0_SEL_GUID;
        public const string DSI_MUX_PLL1_SEL_GUID = PLL1_SEL_GUID;
        public const string DSI_MUX_DPLL_SEL_GUID = DPLL_SEL_GUID;

        /// <summary>
        /// Legal source IDs for this selector; DRC_IsReferenceLegal reports an error when SrcClkID
        /// is not among them.
        /// </summary>
        private CyVector<string> m_validSrcIds = null;

        #region constructors
        /// <summary>
        /// Shared defaults named after the selector, derived FROM a source, with IMO as the default
        /// source and zero periods.
        /// </summary>
        private static CyClockInfoDefaults CreateDefaults(string name)
        {
            return new CyClockInfoDefaults(
                        name,
                        name,
                        true,
                        CyClockScope.M0S8,
                        CyClockDeriveType.FROM,
                        0,
                        0,
                        0,
                        CyM0S8ClockInfoIMO.GUID,
                        "IMO",
                        0,
                        0,
                        false);
        }

        protected CyM0S8ClockInfoMux(string clkID, string name, CyVector<string> legalSrcIds)
            : base(clkID, name, name, 0, 0, CreateDefaults(name))
        {
            m_validSrcIds = legalSrcIds;
        }

        protected CyM0S8ClockInfoMux(string clkID, string name, CyDictionary<string, CyResourceEntry> config, CyVector<string> legalSrcIds)
            : base(clkID, name, name, config, CreateDefaults(name))
        {
            m_validSrcIds = legalSrcIds;
        }

        /// <summary>
        /// The overloads taking explicit defaults let a subclass such as RTC_Sel replace the
        /// IMO-based defaults from CreateDefaults.
        /// </summary>
        protected CyM0S8ClockInfoMux(string clkID, string name, CyVector<string> legalSrcIds, CyClockInfoDefaults defaults)
            : base(clkID, name, name, 0, 0, defaults)
        {
            m_validSrcIds = legalSrcIds;
        }

        protected CyM0S8ClockInfoMux(string clkID, string name, CyDictionary<string, CyResourceEntry> config, CyVector<string> legalSrcIds, CyClockInfoDefaults defaults)
            : base(clkID, name, name, config, defaults)
        {
            m_validSrcIds = legalSrcIds;
        }

        protected CyM0S8ClockInfoMux(CyM0S8ClockInfoMux src)
            : base(src)
        {
            // The clone gets its own vector built from the source's list rather than sharing the
            // original reference.
            m_validSrcIds = new CyVector<string>(src.m_validSrcIds);
        }

        #endregion constructors
        #region sequenced legal source ids

        /// <summary>
        /// Order is IMO, ECO, the fixed third ID unless isSRSSLiteWithPLL is set, then each
        /// additional ID in the given order; with three additional IDs the list holds six entries,
        /// or five when the flag is set.
        /// </summary>
        protected static CyVector<string> InitLegalHfClkSrcs(string[] additionalLegalSrcIds, bool isSRSSLiteWithPLL = false)
        {
            CyVector<string> legalSrcIds = new CyVector<string>();
            legalSrcIds.Add(CyM0S8ClockInfoIMO.GUID);
            legalSrcIds.Add(CyM0S8ClockInfoECO.GUID);

            if (!isSRSSLiteWithPLL)
            {
                legalSrcIds.Add("1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5"); // XTAL cannot drive the HFCLK if PLL exists in M0S8SRSSLite design.
            }

            foreach (string guid in additionalLegalSrcIds)
            {
                legalSrcIds.Add(guid);
            }

            return legalSrcIds;
        }

        #endregion sequenced legal souce ids
        #region clock info methods, overrides
        #region DRC checking

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            CyM0S8ClockModel m0s8model = (CyM0S8ClockModel)model;
            // Either query may be null when the model has no such clock; the null checks below
            // treat that as not enabled.
            ICyClockInfoQuery ecoQuery = model.GetClockInfoQueryByID(CyM0S8ClockInfoIMO.GUID);
            ICyClockInfoQuery mcwoQuery = model.GetClockInfoQueryByID(CyM0S8ClockInfoECO.GUID);

            // On an SRSSLite model the DRCs run only when the IMO or ECO clock is enabled, e.g.
            // with both disabled no check runs and no error is reported; on any other model they
            // always run.
            bool isEcoOrMcwoEnabled = (m0s8model.IsSRSSLite && (((ecoQuery != null) && ecoQuery.Enabled) || ((mcwoQuery != null) && mcwoQuery.Enabled)));
            if (!m0s8model.IsSRSSLite || isEcoOrMcwoEnabled)
            {
                // Each check returns true once it has reported a problem, so the chain stops at
                // the first failure and later checks never see an invalid reference.
                if (DRC_Enabled(model)) return;
                if (DRC_ReferenceExists(model)) return;
                if (DRC_IsReferenceLegal(model)) return;
                if (DRC_ReferenceEnabled(model)) return;
                if (DRC_ReferenceHasError(model)) return;
            }
        }

        private bool DRC_IsReferenceLegal(CyHobtoClockModel model)
        {
            if (!m_validSrcIds.Contains(SrcClkID))
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_ReferenceIllegal);
                // Clearing the solution keeps a period taken from an illegal source out of the
                // results.
                ClearSolution(CyClkSolutionParts.ACCURACY_AND_REFERENCE_SOLUTION);
                return true;
            }
            return false;
        }

        #endregion

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.ACCURACY_AND_REFERENCE_SOLUTION);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // When the source is missing, this method leaves the previous solution unchanged.
            ICyClockInfoQuery source = model.GetClockInfoQueryByID(SrcClkID);
            if (source != null)
            {
                SetSolution(SrcClkID, SrcClkName, 0, source.ActualPeriod, CyClockWaveform.UNDEFINED);
                // Copying the just-set actual period into the desired period keeps the selector
                // from differing from what it asks for, e.g. a source at period P gives actual and
                // desired P, with no division applied.
                DesiredPeriod = ActualPeriod;
            }
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        #endregion clock info methods, overrides
        public void Configure(string srcID, string srcName)
        {
            SrcClkID = srcID;
            SrcClkName = srcName;
        }

        #region Cloneable methods overrides

        /// <summary>
        /// Only the source ID and name are compared, so a change to any other field of the clock is
        /// not reported as an editor change.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            bool isDidNotChange = ((SrcClkID == clk.SrcClkID) &&
                                   (SrcClkName == clk.SrcClkName));

            return !isDidNotChange;
        }

        #endregion

        public override CyClockInfo CloneForEditor()
        {
            // Builds a plain mux through the copy constructor; RTC_Sel overrides this to keep its
            // own type.
            return new CyM0S8ClockInfoMux(this);
        }

        #region factory methods
        /// <summary>
        /// Direct_Sel gets only the base sources, IMO, ECO and the third fixed ID, with no
        /// additional IDs.
        /// </summary>
        public static CyM0S8ClockInfoMux CreateDirect_Sel()
        {
            return new CyM0S8ClockInfoMux(
                DIRECT_SEL_GUID,
                DIRECT_SEL_NAME,
                InitLegalHfClkSrcs(new string[0])
                );
        }


        public static CyM0S8ClockInfoMux CreateDirect_Sel(CyDictionary<string, CyResourceEntry> config)
        {
            return new CyM0S8ClockInfoMux(
                DIRECT_SEL_GUID,
                DIRECT_SEL_NAME,
                config,
                InitLegalHfClkSrcs(new string[0])
                );
        }
        /// <summary>
        /// The PLL and DPLL selectors also accept every ID in CyM0S8ClockInfoDigSig.GUIDS after the
        /// base sources.
        /// </summary>
        public static CyM0S8ClockInfoMux CreatePll1_Sel()
        {
            return new CyM0S8ClockInfoMux(
                PLL1_SEL_GUID,
                PLL1_SEL_NAME,
                InitLegalHfClkSrcs(CyM0S8ClockInfoDigSig.GUIDS));
        }

        public static CyM0S8ClockInfoMux CreatePll1_Sel(CyDictionary<string, CyResourceEntry> config)
        {
            return new CyM0S8ClockInfoMux(
                PLL1_SEL_GUID,
                PLL1_SEL_NAME,
                config,
                InitLegalHfClkSrcs(CyM0S8ClockInfoDigSig.GUIDS));
        }
        /// <summary>
        /// Only PLL0 passes isSRSSLiteWithPLL, so only its list can omit the third fixed ID.
        /// </summary>
        public static CyM0S8ClockInfoMux CreatePll0_Sel(bool isSRSSLiteWithPLL)
        {
            return new CyM0S8ClockInfoMux(
                PLL0_SEL_GUID,
                PLL0_SEL_NAME,
                InitLegalHfClkSrcs(CyM0S8ClockInfoDigSig.GUIDS, isSRSSLiteWithPLL));
        }

        public static CyM0S8ClockInfoMux CreatePll0_Sel(CyDictionary<string, CyResourceEntry> config, bool isSRSSLiteWithPLL)
        {
            return new CyM0S8ClockInfoMux(
                PLL0_SEL_GUID,
                PLL0_SEL_NAME,
                config,
                InitLegalHfClkSrcs(CyM0S8ClockInfoDigSig.GUIDS, isSRSSLiteWithPLL));
        }
        public static CyM0S8ClockInfoMux CreateDpll_Sel()
        {
            return new CyM0S8ClockInfoMux(
                DPLL_SEL_GUID,
                DPLL_SEL_NAME,
                InitLegalHfClkSrcs(CyM0S8ClockInfoDigSig.GUIDS));
        }

        public static CyM0S8ClockInfoMux CreateDpll_Sel(CyDictionary<string, CyResourceEntry> config)
        {
            return new CyM0S8ClockInfoMux(
                DPLL_SEL_GUID,
                DPLL_SEL_NAME,
                config,
                InitLegalHfClkSrcs(CyM0S8ClockInfoDigSig.GUIDS));
        }
        #endregion

    }
}
