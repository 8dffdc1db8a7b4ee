/*
 * Forms the common base for this family's clocks. The constructors pass the name as both name and
 * display name along with fixed accuracy strings, and by default a clock solves to its own desired
 * period with no source or divider. The public CheckDRCs casts the model and calls the protected
 * overload that subclasses override, which use the DRC_ helpers. Each helper returns true once it
 * has recorded an error, and SetError both adds a clock-level error and clears the named solution
 * parts. Virtual hardware values default to -1 or null for subclasses to override.
 */
#region Using Directives

using System;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Common.Base.Controls;

using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal abstract class CyFmClockInfo : CyClockInfo
    {
        #region Constructors

        protected CyFmClockInfo(string clkID, string name, double plusAccuracyPercent, double minusAccuracyPercent
            , CyClockInfoDefaults defaults)
            : base(clkID, name, name, plusAccuracyPercent, minusAccuracyPercent, defaults
                    , "plus_accuracy", "minus_accuracy")
        {}

        protected CyFmClockInfo(string clkID, string name, double plusAccuracyPercent, double minusAccuracyPercent
            , CyDictionary<string, CyResourceEntry> config, CyClockInfoDefaults defaults)
            : base(clkID, name, name, plusAccuracyPercent, minusAccuracyPercent, config, defaults
                    , "plus_accuracy", "minus_accuracy")
        {}

        protected CyFmClockInfo(CyClockInfo src)
            : base(src)
        {}

        #endregion

        #region Properties

        /// <summary>
        /// These clocks may serve as existing local sources and phase-align sources, but never as
        /// design-wide sources or new divided sources.
        /// </summary>
        public override bool IsValidExistingLocalClkSrc { get { return true; } }
        public override bool IsValidExistingDesignWideClkSrc { get { return false; } }
        public override bool IsValidPhaseAlignClkSrc { get { return true; } }
        public override bool IsValidNewDividedLocalClkSrc { get { return false; } }
        public override bool IsValidNewDividedDesignWideClkSrc { get { return false; } }

        internal virtual int ScmCtlRcs { get { return -1; } }

        internal virtual int ScmCtlBitOffset { get { return -1; } }

        internal virtual uint[] Dividers { get { return null; } }

        internal virtual string DividerValueMacro { get { return null; } }

        #endregion

        #region Methods

        public override void CheckDRCs(ICyClockModel model, CyElabInfo info)
        {
            // Throws InvalidCastException if the model is not a CyFmClockModel.
            CheckDRCs((CyFmClockModel)model, info);
        }

        protected virtual void CheckDRCs(CyFmClockModel model, CyElabInfo info)
        { }

        protected bool DRC_DisabledInSubclockOrLowspeedCRMode(CyFmClockModel model)
        {
            // Only an enabled clock gets the error; a disabled clock passes even in that mode.
            if (model.IsSubclockOrLowspeedCRMode() && this.Enabled)
            {
                SetError(model,
                    string.Format(
                        valreza.DRC_ClkStoppedByHardware,
                        this.DisplayName),
                        CyClkSolutionParts.Frequency);
                return true;
            }

            return false;
        }


        protected bool DRC_ValidSource(CyFmClockModel model)
        {
            // A disabled clock is not checked. The source-disabled test comes first, so a disabled
            // source produces one error rather than both.
            if (!this.Enabled)
            { return false; }

            ICyClockInfoQuery srcClk = model.GetClockInfoQueryByID(SrcClkID);
            if (!model.GetClockEnabled(srcClk.Id))
            {
                SetError(model,
                    string.Format(
                        valreza.DRC_ClkSrcDisabled,
                        this.DisplayName,
                        srcClk.DisplayName),
                        CyClkSolutionParts.Frequency);
                return true;
            }

            if (model.ContainsError(SrcClkID))
            {
                SetError(model,
                    string.Format(
                        valreza.DRC_ClkSrcHasError,
                        this.DisplayName,
                        srcClk.DisplayName),
                        CyClkSolutionParts.Frequency);
                return true;
            }

            return false;
        }


        internal bool DRC_InRange(CyFmClockModel model, Tuple<double, double> freqRange)
        {
            if (!this.Enabled)
            { return false; }

            // The actual period, not the desired one, is converted to Hz. Item1 of the range is
            // the minimum and Item2 the maximum.
            CyFrequency freq = CyFrequency.PeriodToFreq(this.ActualPeriod);

            if (this.CheckRange(model, this.DisplayName,
                    freq.GetFrequencyIn(CyFrequency.CyFreqUnits.HZ),
                    freqRange.Item1, freqRange.Item2))
            { return true; }

            return false;
        }

        protected bool CheckRange(CyFmClockModel model, string clkName,
            double hz, double minHz, double maxHz)
        {
            // check the dependent freq if in range.

            if (CyBasic.CompareDoubles(hz, minHz) < 0 ||
                CyBasic.CompareDoubles(hz, maxHz) > 0)
            {
                // Example: 50e6 Hz against a range of 4e6 to 48e6 compares above the maximum, so
                // the message shows the value with both bounds. A value that compares equal to a
                // bound passes.
                SetError(model,
                    string.Format(
                        valreza.DRC_IllegalFreq,
                        clkName,
                        CyFrequency.Create(hz),
                        CyFrequency.Create(minHz),
                        CyFrequency.Create(maxHz)),
                        CyClkSolutionParts.Frequency
                        );

                return true;
            }
            
            return false;
        }

        protected override void SetError(ICyClockModel model, string msg, CyClkSolutionParts partsToClear)
        {
            ((CyFmClockModel)model).AddClockLevelError(this, msg);
            // The DRC helpers above all pass CyClkSolutionParts.Frequency, the same part
            // ResetSolution clears.
            ClearSolution(partsToClear);
        }

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.Frequency);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // Default solution: no source or phase-align id, divider 0 and the desired period;
            // CLKLC overrides this with a fixed period.
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, CyClockWaveform.Invalid);
        }

        /// <summary>
        /// Does nothing here, so no accuracy is calculated during a solve.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        { }

        #endregion

    }
}
