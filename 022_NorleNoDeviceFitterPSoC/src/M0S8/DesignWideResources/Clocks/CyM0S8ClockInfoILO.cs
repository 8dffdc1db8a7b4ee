// Written from its callers (the PSoC 4 clock model, its ILO control and automation, the clock block cell and the
// bitstream): the internal low-speed oscillator.
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    /// <summary>
    /// Internal low-speed oscillator: 32 kHz (40 kHz on SRSS-Lite parts), a rough clock that may run from half to
    /// twice that. Only the enabled flag can be edited.
    /// </summary>
    internal class CyM0S8ClockInfoILO : CyHobtoClockInfo
    {
        public const string GUID = "D231CDB6-1E83-48bf-9FBA-0584D07512BE";
        internal const string NAME = "ILO";

        private const int FREQ_KHZ = 32;
        private const int FREQ_KHZ_SRSS_LITE = 40;
        private const double PLUS_ACCURACY = 100.0;
        private const double MINUS_ACCURACY = 50.0;

        private static CyClockInfoDefaults CreateDefaults(bool isSRSSLite)
        {
            return new CyClockInfoDefaults(NAME, NAME, true, CyClockScope.Global,
                CyClockDeriveType.PredefinedFrequencyInMhz, 0U, GetDefaultFrequency(isSRSSLite), CyFrequency.KHZ_UNIT,
                string.Empty, string.Empty, 0.0, 0.0, false);
        }

        /// <summary>The oscillator's frequency in kHz.</summary>
        public static int GetDefaultFrequency(bool isSRSSLite)
        {
            return isSRSSLite ? FREQ_KHZ_SRSS_LITE : FREQ_KHZ;
        }

        public CyM0S8ClockInfoILO(bool isSRSSLite)
            : base(GUID, NAME, NAME, PLUS_ACCURACY, MINUS_ACCURACY, CreateDefaults(isSRSSLite))
        {
        }

        /// <summary>The stored frequency and accuracy are overwritten by the solve: only the enabled flag is kept.</summary>
        public CyM0S8ClockInfoILO(bool isSRSSLite, CyDictionary<string, CyResourceEntry> config)
            : base(GUID, config, CreateDefaults(isSRSSLite))
        {
            DesiredFrequency = new CyFrequency(GetDefaultFrequency(isSRSSLite), CyFrequency.KHZ_UNIT);
        }

        private CyM0S8ClockInfoILO(CyM0S8ClockInfoILO src)
            : base(src)
        {
        }

        public override bool IsValidExistingLocalClkSrc
        {
            get { return true; }
        }

        public override bool IsValidNewDividedLocalClkSrc
        {
            get { return true; }
        }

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
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, CyClockWaveform.SquareWave);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            PlusAccuracyPercent = PLUS_ACCURACY;
            MinusAccuracyPercent = MINUS_ACCURACY;
        }

        #endregion

        #region Configuration

        public void Configure(bool enabled)
        {
            Enabled = enabled;
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            return Enabled != clk.Enabled;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoILO(this);
        }

        #endregion
    }
}
