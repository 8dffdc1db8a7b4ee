/*
 * Models an internal oscillator that has no source clock and whose only editable setting is
 * Enabled. Solving publishes its desired period unchanged, and its accuracy is always the fixed
 * ACCURACY value on both sides.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8ClockInfoRCOSC : CyHobtoClockInfo
    {
        public const string GUID = "A988FB7B-1255-4A40-B5F5-04A4C5EA66AE";
        internal const string NAME = "RCOSC";

        private static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(
            NAME,
            NAME,
            true,
            CyClockScope.Global,

            CyClockDeriveType.PredefinedFrequencyInMhz,

            0U, 32768,

            0,

            string.Empty,
            string.Empty,
            0.0,
            0.0,
            false
            );

        /// <summary>
        /// The same constant is used in the constructor and in UpdateCalculatedAccuracy, so each
        /// recalculation restores it even if the accuracy was changed in between.
        /// </summary>
        private const double ACCURACY = 0.025;

        public CyM0S8ClockInfoRCOSC()
            : base(GUID, NAME, NAME, ACCURACY, ACCURACY, DEFAULTS)
        {
        }

        /// <summary>
        /// RCOSC has no config properties of its own, so the base constructor restores everything
        /// from config.
        /// </summary>
        public CyM0S8ClockInfoRCOSC(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, config, DEFAULTS)
        {
        }

        public CyM0S8ClockInfoRCOSC(CyM0S8ClockInfoRCOSC src)
            : base(src)
        {
        }

        /// <summary>
        /// No design rules are checked, since the oscillator has no source to validate.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
        }

        #region Solving

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.Source);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // The source ID and name are empty because there is no upstream clock, and the output
            // period is simply DesiredPeriod.
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, CyClockWaveform.SquareWave);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            PlusAccuracyPercent = ACCURACY;
            MinusAccuracyPercent = ACCURACY;
        }
        #endregion

        #region Configuration

        public void Configure(bool enabled)
        {
            Enabled = enabled;
        }

        /// <summary>
        /// Enabled is the only setting Configure can change, so it is the only value compared, and
        /// no cast to RCOSC is needed.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            return !(Enabled == clk.Enabled);
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoRCOSC(this);
        }

        #endregion
    }
}
