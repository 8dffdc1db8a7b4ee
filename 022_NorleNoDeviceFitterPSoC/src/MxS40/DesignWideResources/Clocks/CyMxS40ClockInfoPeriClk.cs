/*
 * Describes the peripheral clock as a divided copy of the HFCLK entry at INDEX_HFCLK, with a
 * divider from 1 to 256 and a default of 2. Its five IsValid overrides all return true, allowing
 * it as a source for phase-aligned clocks and for new divided or existing clocks, local or
 * design-wide. Design-rule checks stop at the first one that returns true, and they add a 100 MHz
 * cap on the solved rate ahead of the power-mode check. Solving sets the actual period to the
 * source period times the divider. The config constructor replaces an out-of-range stored divider
 * with 2.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	internal class CyMxS40ClockInfoPeriClk
        : CyMxS40ClockInfo
    {
        #region Constants

        public const string GUID = "2FB4EC85-8328-4C5A-9ED9-8B63060178EB";
        public const string ID = GUID; // the name the model gives it
        public const string NAME = "Clk_Peri";
        private const string NETLIST_NAME = "PeriClk";
        public const uint MIN_DIV = 1;
        public const uint MAX_DIV = 256;

        /// <summary>
        /// With the default of 2, an HFCLK at 150 MHz gives 75 MHz, which is under the 100 MHz cap.
        /// </summary>
        private const uint DEFAULT_DIV = 2;
        #endregion

        #region Constructors

        /// <summary>
        /// These match the fast clock's defaults except for the divider, which is DEFAULT_DIV
        /// rather than MIN_DIV.
        /// </summary>
        private static CyClockInfoDefaults CreateDefaults()
        {
            return new CyClockInfoDefaults(
                    NAME,
                    NETLIST_NAME,
                    true,
                    CyClockScope.Local,
                    CyClockDeriveType.New,
                    DEFAULT_DIV,
                    0.0,
                    0,
                    CyMxS40ClockInfoHFCLK.GUIDS[CyMxS40ClockInfoHFCLK.INDEX_HFCLK],
                    CyMxS40ClockInfoHFCLK.GetName(CyMxS40ClockInfoHFCLK.INDEX_HFCLK),
                    0.0,
                    0.0);
        }

        /// <summary>
        /// This and the next four overrides return true, so this clock is accepted as a source in
        /// every role they cover.
        /// </summary>
        public override bool IsValidPhaseAlignClkSrc
        {
            get { return true; }
        }

        public override bool IsValidNewDividedLocalClkSrc 
        {
            get { return true; }
        }

        public override bool IsValidNewDividedDesignWideClkSrc
        {
            get { return true; }
        }

        public override bool IsValidExistingLocalClkSrc
        {
            get { return true; }
        }

        public override bool IsValidExistingDesignWideClkSrc
        {
            get { return true; }
        }

        public CyMxS40ClockInfoPeriClk()
            : base(
                    GUID,
                    NAME,
                    NETLIST_NAME,
                    0.0,
                    0.0,
                    CreateDefaults())
        {
        }

        public CyMxS40ClockInfoPeriClk(CyDictionary<string, CyResourceEntry> config)
            : base(
                    GUID,
                    config,
                    CreateDefaults())
        {
            // Name and netlist name are written after loading, so stored configuration cannot
            // change them.
            m_name.Value = NAME;
            m_netlistName.Value = NETLIST_NAME;

            // A stored divider of 0 or above 256 becomes 2, so a loaded design starts from a legal
            // value.
            if (MIN_DIV > Divider || Divider > MAX_DIV)
            {
                Divider = DEFAULT_DIV;
            }
        }

        private CyMxS40ClockInfoPeriClk(CyMxS40ClockInfoPeriClk src)
            : base(src)
        {
        }

        #endregion

        #region CyMxS40ClockInfo

        /// <summary>
        /// Checks run in this order: enabled, reference, divider, the 100 MHz cap, then power mode.
        /// Any check that returns true stops the chain.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (DRC_Enabled(model))
            {
                return;
            }

            if (DRC_ReferenceExists(model))
            {
                return;
            }

            if (DRC_ReferenceEnabled(model))
            {
                return;
            }

            if (DRC_ReferenceHasError(model))
            {
                return;
            }

            if (DRC_LegalClkDivider(model, MIN_DIV, MAX_DIV))
            {
                return;
            }

            // DRC for Peri Clk Frequency
            if (DRC_IsFreqLegal(model))
            {
                return;
            }

            DRC_LegalDesiredFreqForPowerMode(model);
        }

        // DRC for Peri Clock
        private bool DRC_IsFreqLegal(CyHobtoClockModel model)
        {
            var refFreqMHz =
                model.GetClockActualFreq(CyMxS40ClockInfoHFCLK.GUIDS[CyMxS40ClockInfoHFCLK.INDEX_HFCLK])
                    .GetFrequencyIn(CyFrequency.UNIT_MHZ);
            // The rate comes from this clock's own solved period. An HFCLK at 150 MHz with divider
            // 1 gives 150 MHz and fails, while divider 2 gives 75 MHz and passes.
            var actualRateMHz = (CyFrequency.PeriodToFreq(ActualPeriod)).GetFrequencyIn(CyFrequency.UNIT_MHZ);

            // The comparison is strictly greater than, so exactly 100 MHz passes.
            if (actualRateMHz > 100.0)
            {
                model.AddClockLevelError(
                    this,
                    string.Format(cyp3fit.DWR_ERROR_FasterThanLegalMax,
                        NAME,
                        CyFrequency.CreateMHz(actualRateMHz).ToString(),
                        CyFrequency.CreateMHz(100).ToString()));
                // The error is reported and the clock solution is cleared. Returning true skips
                // the power-mode check.
                ClearSolution(CyClkSolutionParts.Clk);
                return true;
            }
            return false;
        }

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.Clk);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // If no clock with SrcClkID is found, nothing is set and the existing solution state
            // stays.
            var refClk = model.GetClockInfoQueryByID(SrcClkID);
            if (null != refClk)
            {
                // An 8 ns source period (125 MHz) with divider 2 gives 16 ns, which is 62.5 MHz.
                SetSolution(SrcClkID, SrcClkName, Divider, refClk.ActualPeriod * Divider, CyClockWaveform.Unknown);
                // Copying the result back keeps the desired period equal to the solved one for
                // this fixed-ratio clock.
                DesiredPeriod = ActualPeriod;
            }
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Configures a clock element to use the specified values.
        /// </summary>
        /// <param name="divider"></param>
        public void Configure(uint divider)
        {
            Divider = divider;
        }

        #endregion

        #region Editor

        /// <summary>
        /// Check if the clock's tuning values have changed.
        /// </summary>
        /// <param name="clk">The clock info instance being compared to.</param>
        /// <returns>True if a tuning value has change; otherwise false.</returns>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // Only the divider is compared, so a difference in any other setting reports no
            // change.
            var isEqual = (Divider == clk.Divider);

            return !isEqual;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoPeriClk(this);
        }
        #endregion

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipPeriClk;
        }
    }
}
