/*
 * Describes a root clock with no source or divider that defaults to disabled at 32.768 kHz. The
 * parameterless constructor sets plus and minus accuracy to 2 percent. Solving copies the desired
 * period into the solution, and neither the design-rule check nor the accuracy update does
 * anything. Configure sets only the enabled state, which is also the only value DidDWREditorChange
 * compares.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	internal class CyMxS40ClockInfoPILO
        : CyMxS40ClockInfo
    {
        #region Constants
        public const string GUID = "5B1637F6-006C-4FD5-94A0-99A2269F6E18";
        public const string ID = GUID; // the name the model gives it
        internal const string NAME = "PILO";

        /// <summary>
        /// Accuracy here is zero. Only the parameterless constructor passes 2 percent explicitly.
        /// </summary>
        private static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(
            NAME,
            NAME,                 // netlistName
            false,                // enabled
            CyClockScope.Local,
            CyClockDeriveType.New,
            0,                      // divider
            32.768,
            CyFrequency.KHZ_UNIT,
            String.Empty,           // refClkGuid
            String.Empty,           // refClkName
            0.0,                    // plusAccuracy
            0.0);                   // minusAccuracy
       
        private const int ACCURACY = 2; // Default 2%
        // 2%, unless the PILO is calibrated then 0.025%
        private const double ACCURACY_CALIBRATED = 0.025;
        #endregion

        #region Constructors

        public CyMxS40ClockInfoPILO()
            : base(
                    GUID,
                    NAME,
                    NAME,
                    ACCURACY,
                    ACCURACY,
                    DEFAULTS)
        {
        }

        /// <summary>
        /// No accuracy is set here, so it comes from whatever the base constructor reads from
        /// config or DEFAULTS.
        /// </summary>
        public CyMxS40ClockInfoPILO(CyDictionary<string, CyResourceEntry> config)
            : base(
                    GUID,
                    config,
                    DEFAULTS)
        {
        }

        private CyMxS40ClockInfoPILO(CyMxS40ClockInfoPILO src)
            : base(src)
        {
        }

        #endregion

        #region CyMxS40ClockInfo

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            //  Nothing to check.
        }

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.Clk);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // The actual period equals the desired one, so 32.768 kHz solves to 32.768 kHz with no
            // source and a zero divider.
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, default(CyClockWaveform));
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Configures a clock element to use the specified values.
        /// </summary>
        public void Configure(bool enabled)
        {
            Enabled = enabled;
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
            // clk must be a PILO instance, because the cast throws otherwise.
            var xclk = (CyMxS40ClockInfoPILO)clk;
            // Only the enabled state is compared.
            var isEqual = (Enabled == clk.Enabled);

            return !isEqual;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoPILO(this);
        }
        #endregion

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipPILO;
        }
    }
}
