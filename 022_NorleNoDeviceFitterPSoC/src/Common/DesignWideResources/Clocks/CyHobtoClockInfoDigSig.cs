/*
 * Abstract base for clocks driven by a digital signal. Each clock is named "DigSig" plus a 1-based
 * index and takes its ID from a guid array at that same index. Nothing is derived: PerformSolve
 * reports DesiredPeriod as the actual period, with divider 0 and no waveform. Configure sets that
 * period, the source and the accuracy. CheckDRCs runs only for enabled clocks, stops at the first
 * reference check that reports an error, and checks that the signal exists in the design only when
 * none did.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    //
    // Clock driven by a digital signal
    //
    internal abstract class CyHobtoClockInfoDigSig : CyHobtoClockInfo
    {
        internal const string BASENAME = "DigSig";

        /// <summary>
        /// i indexes both the guid array and the name. For example, i = 0 gives guids[0] and the
        /// name "DigSig1"; an i outside the array throws IndexOutOfRangeException.
        /// </summary>
        public CyHobtoClockInfoDigSig(int i, string[] guids)
            : base(guids[i], GetName(i), GetName(i), 0.0, 0.0, CreateDefaults(GetName(i)))
        {
        }

        public CyHobtoClockInfoDigSig(int i, string[] guids, CyDictionary<string, CyResourceEntry> config)
            : base(guids[i], config, CreateDefaults(GetName(i)))
        {
        }

        //
        // Copy init constructor
        //

        protected CyHobtoClockInfoDigSig(CyHobtoClockInfoDigSig src)
            : base(src)
        {
        }

        internal static string GetName(int idx)
        {
            // 1-based naming: idx 0 gives "DigSig1", idx 2 gives "DigSig3".
            return BASENAME + (idx + 1);
        }

        protected static CyClockInfoDefaults CreateDefaults(string name)
        {
            // The name serves as both display and netlist name, with System scope and the
            // Dependent derive type.
            return new CyClockInfoDefaults(name, name, false, CyClockScope.System, CyClockDeriveType.Dependent,
                0u, 0.0, 0, string.Empty, string.Empty, 0.0, 0.0, false);
        }

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (Enabled)
            {
                // The || chain short-circuits, so the checks run in this order and stop at the
                // first one that returns true, that is, the first one that logged an error.
                if (DRC_ReferenceExists(model) ||
                    DRC_ReferenceEnabled(model) ||
                    DRC_ReferenceHasError(model) ||
                    DRC_NotFasterThanDevice(model) ||
                    DRC_IsAutoStartedSrcAutoStarted(model))
                {
                    return;
                }
                DRC_RefSignalExistsInDesign(model, info);
            }
        }

        //
        // implement abstract inherited methods
        //

        public override void ResetSolution()
        {
            // Only the frequency part of the solution is cleared.
            ClearSolution(CyClkSolutionParts.Frequency);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            SetSolution(SrcClkID, SrcClkName, 0, DesiredPeriod, CyClockWaveform.None);
        }

        /// <summary>
        /// Empty override, so the accuracy percentages passed to Configure are not recalculated
        /// here.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
        }

        public void Configure(bool enabled, CyFrequency freq, string srcId, string srcName, double plusAccuracyPercent, double minusAccuracyPercent)
        {
            this.Enabled = enabled;
            // The frequency is read in Hz and converted back to a period, so any input unit gives
            // the same DesiredPeriod.
            this.DesiredPeriod = CyFrequency.FreqToPeriod(freq.GetFrequencyIn(CyFrequency.FreqUnit.Hz), CyFrequency.FreqUnit.Hz);
            this.SrcClkID = srcId;
            this.SrcClkName = srcName;
            this.PlusAccuracyPercent = plusAccuracyPercent;
            this.MinusAccuracyPercent = minusAccuracyPercent;
        }

        public override bool DidDWREditorChange(NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo clk)
        {
            // Frequency value and unit are compared as separate fields. Unlike the named-source
            // clock, the source name is not compared, but enable state and both accuracy bounds
            // are.
            bool same = (SrcClkID == clk.SrcClkID &&
                         DesiredFrequency.FreqValue == clk.DesiredFrequency.FreqValue &&
                         DesiredFrequency.Unit == clk.DesiredFrequency.Unit &&
                         PlusAccuracyPercent == clk.PlusAccuracyPercent &&
                         MinusAccuracyPercent == clk.MinusAccuracyPercent &&
                         Enabled == clk.Enabled);
            return !same;
        }
    }
}
