/*
 * Describes the slow clock as a divided copy of the peripheral clock, with a divider from 1 to 256
 * and a default of 1. Its design-rule checks stop at the first one that returns true and end with
 * the power-mode frequency check. Solving reads the source's current actual period from the model
 * and multiplies it by the divider, so this clock's rate stacks on the peripheral clock's own
 * division from HFCLK. Configure sets only the divider, which is the one value DidDWREditorChange
 * compares.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	internal class CyMxS40ClockInfoSlowClk
        : CyMxS40ClockInfo
    {
        #region Constants

        public const string GUID = "BAE5EB24-1ECF-44AC-90E5-F6AE7E694F04";
        public const string ID = GUID; // the name the model gives it
        public const string NAME = "Clk_Slow";
        private const string NETLIST_NAME = "SlowClk";
        public const uint MIN_DIV = 1;
        public const uint MAX_DIV = 256;

        #endregion

        #region Constructors

        /// <summary>
        /// The default divider is MIN_DIV, so the slow clock matches the peripheral clock's rate
        /// until the divider is changed.
        /// </summary>
        private static CyClockInfoDefaults CreateDefaults()
        {
            // Slow_Clk takes its source clock from Peri_Clk
            return new CyClockInfoDefaults(
                    NAME,
                    NETLIST_NAME,
                    true,
                    CyClockScope.Local,
                    CyClockDeriveType.New,
                    MIN_DIV,
                    0.0,
                    0,
                    CyMxS40ClockInfoPeriClk.GUID,
                    CyMxS40ClockInfoPeriClk.NAME,
                    0.0,
                    0.0);
        }

        public CyMxS40ClockInfoSlowClk()
            : base(
                    GUID,
                    NAME,
                    NETLIST_NAME,
                    0.0,
                    0.0,
                    CreateDefaults())
        {
        }

        public CyMxS40ClockInfoSlowClk(CyDictionary<string, CyResourceEntry> config)
            : base(
                    GUID,
                    config,
                    CreateDefaults())
        {
            // Name and netlist name are written after loading, so stored configuration cannot
            // change them.
            m_name.Value = NAME;
            m_netlistName.Value = NETLIST_NAME;
        }

        private CyMxS40ClockInfoSlowClk(CyMxS40ClockInfoSlowClk src)
            : base(src)
        {
        }

        #endregion

        #region CyMxS40ClockInfo

        /// <summary>
        /// Each check that returns true ends the chain, so the power-mode check runs only after the
        /// enabled, reference and divider checks all return false.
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

            DRC_LegalDesiredFreqForPowerMode(model);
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
                // For example, HFCLK at 100 MHz with a peripheral divider of 2 gives 20 ns. A slow
                // divider of 2 then gives 40 ns, which is 25 MHz.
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
            return new CyMxS40ClockInfoSlowClk(this);
        }
        #endregion

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipSlowClk;
        }
    }
}
