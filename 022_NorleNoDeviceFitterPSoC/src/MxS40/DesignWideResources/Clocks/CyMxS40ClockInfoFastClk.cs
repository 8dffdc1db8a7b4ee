/*
 * Describes the fast clock as a divided copy of the HFCLK entry at INDEX_HFCLK, with an integer
 * divider from 1 to 256 and a default of 1. Design-rule checks run in a fixed order and stop at
 * the first one that returns true. Solving sets the actual period to the source's actual period
 * times the divider, and accuracy follows the source clock. A private copy constructor backs
 * CloneForEditor, and DidDWREditorChange compares only the divider, which is the only value
 * Configure sets.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	internal class CyMxS40ClockInfoFastClk
        : CyMxS40ClockInfo
    {
        #region Constants

        public const string GUID = "6EACA723-B6E0-41AC-AE21-41E3ED0E6CA7";
        /// <summary>
        /// ID equals GUID, so a lookup by either constant finds the same entry.
        /// </summary>
        public const string ID = GUID; // the name the model gives it
        public const string NAME = "Clk_Fast";
        private const string NETLIST_NAME = "FastClk";
        public const uint MIN_DIV = 1;
        public const uint MAX_DIV = 256;

        #endregion

        #region Constructors

        /// <summary>
        /// The default divider is MIN_DIV, so a new fast clock runs at its source's rate until the
        /// divider is changed.
        /// </summary>
        private static CyClockInfoDefaults CreateDefaults()
        {
            return new CyClockInfoDefaults(
                    NAME,
                    NETLIST_NAME,
                    true,
                    CyClockScope.Local,
                    CyClockDeriveType.New,
                    MIN_DIV,
                    0.0,
                    0,
                    CyMxS40ClockInfoHFCLK.GUIDS[CyMxS40ClockInfoHFCLK.INDEX_HFCLK],
                    CyMxS40ClockInfoHFCLK.GetName(CyMxS40ClockInfoHFCLK.INDEX_HFCLK),
                    0.0,
                    0.0);
        }

        public CyMxS40ClockInfoFastClk()
            : base(
                    GUID,
                    NAME,
                    NETLIST_NAME,
                    0.0,
                    0.0,
                    CreateDefaults())
        {
        }

        public CyMxS40ClockInfoFastClk(CyDictionary<string, CyResourceEntry> config)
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

        private CyMxS40ClockInfoFastClk(CyMxS40ClockInfoFastClk src)
            : base(src)
        {
        }

        #endregion

        #region CyMxS40ClockInfo

        /// <summary>
        /// Each check that returns true ends the chain. The divider is checked only after the
        /// reference checks, and the power-mode frequency check runs only when every earlier check
        /// returned false.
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
            // stays as it was.
            var refClk = model.GetClockInfoQueryByID(SrcClkID);
            if (null != refClk)
            {
                // A 10 ns source period (100 MHz) with divider 2 gives 20 ns, which is 50 MHz.
                SetSolution(SrcClkID, SrcClkName, Divider, refClk.ActualPeriod * Divider, CyClockWaveform.Unknown);
                // Copying the result back keeps the desired period equal to the solved one, since
                // this clock's rate is fixed by its source and divider.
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
            return new CyMxS40ClockInfoFastClk(this);
        }
        #endregion

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipFastClk;
        }
    }
}
