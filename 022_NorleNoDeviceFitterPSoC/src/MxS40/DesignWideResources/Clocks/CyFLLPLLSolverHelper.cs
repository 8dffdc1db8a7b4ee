/*
 * Design-rule checks shared by the FLL and PLL clock solvers, plus the default target frequency
 * for automatic solving. Each check returns CyErr.Ok or the first violation it meets, so callers
 * chain them and stop at the first result whose IsNotOk is true. The desired-output check reports
 * only errors and compares against the legal ranges' nominal Period. The actual-output check
 * compares against their MinPeriod and MaxPeriod and can also return a result whose ErrorId is
 * WARNING, which callers such as CyPLLSolver accept.
 */
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Core.Device.Database;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    static class CyFLLPLLSolverHelper
    {
        private const int DEFAULT_DESIRED_FREQ_MHZ = 100; //the default clk frequency most often used
        private const string ACTUAL = "actual";
        private const string DESIRED = "desired";

        /// <summary>
        /// Format string taking the divider name for {0} and the inclusive lower and upper limits
        /// for {1} and {2}; CyPLLSolver.DrcCheckDividers supplies these values.
        /// </summary>
        internal const string RANGE_ERROR = "{0} is outside of the legal range of {1} - {2}.";
        /// <summary>
        /// Custom numeric format that keeps at most one decimal digit, so 12.34 is shown as 12.3
        /// and 99.96 as 100.
        /// </summary>
        internal const string FLLPLL_DISPLAY_PRECISION = "0.#";

        /// <summary>
        /// Returns the smaller of the model's MaxCPUSpeed in MHz and 100 MHz: a 50 MHz part gets
        /// 50, and a 150 MHz part gets 100.
        /// </summary>
        internal static double GetDefaultDesiredFrequencyMHz(CyMxS40ClockModel model)
        {
            double maxFreqInMHz = model.MaxCPUSpeed.GetFrequencyIn((byte)(CyParamRange.FREQ_UNITS.MHz));
            if (maxFreqInMHz < DEFAULT_DESIRED_FREQ_MHZ)
                return maxFreqInMHz;
            else
                return DEFAULT_DESIRED_FREQ_MHZ;
        }

        internal static CyErr DrcCheckInput(CyClkRange srcRange, CyClkRange legalInputMin, CyClkRange legalInputMax)
        {
            // The whole source range, not just its nominal value, must lie within the span from
            // legalInputMin to legalInputMax.
            if (!CyClkRange.RangeContains(legalInputMin, legalInputMax, srcRange))
            {
                return new CyErr("The source clock is running at {0}, which is outside the valid range of {1}.", srcRange.ToString(), CyClkRange.RangeToString(legalInputMin, legalInputMax));
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Only nominal-period comparisons are made here, so a desired value can never produce a
        /// warning. The first matching branch wins, so a value past the device maximum is reported
        /// as that even if it also breaks the output maximum.
        /// </summary>
        internal static CyErr DrcCheckDesiredOutput(CyFrequency desiredFreq, CyClkRange legalOutputMin, CyClkRange legalOutputMax, CyClkRange legalDeviceMax)
        {
            // The frequency's accuracy percent is applied to both sides, as the plus and the minus
            // tolerance of the range being tested.
            CyClkRange calcOutputRange = new CyClkRange(desiredFreq.ToPeriodfs(), desiredFreq.AccuracyPercent, desiredFreq.AccuracyPercent);
            // check for device speed first because always want to solve max device speed error
            // in desired stage is faster than device max = error
            if (calcOutputRange.IsFasterThanNominal(legalDeviceMax.Period))
            {
                return new CyErr(string.Format(cyp3fit.DRC_FLL_PLLOutputMaxDeviceOperatingError, DESIRED,
                                                calcOutputRange.ToStringSimple(),
                                                CyFrequency.PeriodToFreq(legalDeviceMax.Period)));
            }
            // slower than min legal PLL output = error
            else if (calcOutputRange.IsSlowerThanNominal(legalOutputMin.Period))
            {
                return new CyErr(string.Format(cyp3fit.DRC_FLL_PLLOutputMinError, DESIRED,
                                                calcOutputRange.ToStringSimple(),
                                                CyFrequency.PeriodToFreq(legalOutputMin.Period)));
            }
            // faster than max legal PLL output = error
            else if (calcOutputRange.IsFasterThanNominal(legalOutputMax.Period))
            {
                return new CyErr(string.Format(cyp3fit.DRC_FLL_PLLOutputMaxError, DESIRED,
                                                calcOutputRange.ToStringSimple(),
                                                CyFrequency.PeriodToFreq(legalOutputMax.Period)));
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Six ordered tests against the limits' MinPeriod or MaxPeriod. Each limit gets an error
        /// test on the nominal value, followed by a looser IsFasterThanMin or IsSlowerThanMax test
        /// that yields a warning with ErrorId WARNING. The order sets precedence: the device limit
        /// comes first, then the output minimum, then the output maximum.
        /// </summary>
        internal static CyErr DrcCheckActualOutput(CyFrequency actualFreq, CyClkRange legalOutputMin, CyClkRange legalOutputMax, CyClkRange legalDeviceMax)
        {
            // In SolveAutomatic and SolveManual, the accuracy percent carried by actualFreq is the
            // source range's PlusPercent.
            CyClkRange calcOutputRange = new CyClkRange(actualFreq.ToPeriodfs(), actualFreq.AccuracyPercent, actualFreq.AccuracyPercent);
            // check for device speed first because always want to solve max device speed error
            // faster than device max = error
            if (calcOutputRange.IsFasterThanNominal(legalDeviceMax.MinPeriod))
            {
                // Error messages use ToStringSimpleErrorMsgFormat with the "actual" stage word.
                // Warning messages use ToStringFreqAndRangeOnly and omit that word; both use the
                // one-decimal display format.
                return new CyErr(string.Format(cyp3fit.DRC_FLL_PLLOutputMaxDeviceOperatingError, ACTUAL,
                                                calcOutputRange.ToStringSimpleErrorMsgFormat(FLLPLL_DISPLAY_PRECISION, FLLPLL_DISPLAY_PRECISION),
                                                CyFrequency.PeriodToFreq(legalDeviceMax.MinPeriod)));
            }
            // faster than device max - ppm = warning
            else if (calcOutputRange.IsFasterThanMin(legalDeviceMax.MinPeriod))
            {
                return new CyErr((int)CyCompDevParam.ERR_RTRNS.WARNING, string.Format(cyp3fit.DRC_FLL_PLLOutputMaxDeviceOperatingWarning,
                                                calcOutputRange.ToStringFreqAndRangeOnly(FLLPLL_DISPLAY_PRECISION, FLLPLL_DISPLAY_PRECISION),
                                                CyFrequency.PeriodToFreq(legalDeviceMax.MinPeriod)));
            }
            // slower than min legal PLL output = error
            else if (calcOutputRange.IsSlowerThanNominal(legalOutputMin.MaxPeriod))
            {
                return new CyErr(string.Format(cyp3fit.DRC_FLL_PLLOutputMinError, ACTUAL,
                                                calcOutputRange.ToStringSimpleErrorMsgFormat(FLLPLL_DISPLAY_PRECISION, FLLPLL_DISPLAY_PRECISION),
                                                CyFrequency.PeriodToFreq(legalOutputMin.MaxPeriod)));
            }
            // slower than min legal PLL output + ppm = warning
            else if (calcOutputRange.IsSlowerThanMax(legalOutputMin.MaxPeriod))
            {
                return new CyErr((int)CyCompDevParam.ERR_RTRNS.WARNING, string.Format(cyp3fit.DRC_FLL_PLLOutputMinWarning,
                                                calcOutputRange.ToStringFreqAndRangeOnly(FLLPLL_DISPLAY_PRECISION, FLLPLL_DISPLAY_PRECISION),
                                                CyFrequency.PeriodToFreq(legalOutputMin.MaxPeriod)));
            }
            // faster than max legal PLL output = error
            else if (calcOutputRange.IsFasterThanNominal(legalOutputMax.MinPeriod))
            {
                return new CyErr(string.Format(cyp3fit.DRC_FLL_PLLOutputMaxError, ACTUAL,
                                                calcOutputRange.ToStringSimpleErrorMsgFormat(FLLPLL_DISPLAY_PRECISION, FLLPLL_DISPLAY_PRECISION),
                                                CyFrequency.PeriodToFreq(legalOutputMax.MinPeriod)));
            }
            // faster than max legal PLL output + ppm = warning
            else if (calcOutputRange.IsFasterThanMin(legalOutputMax.MinPeriod))
            {
                return new CyErr((int)CyCompDevParam.ERR_RTRNS.WARNING, string.Format(cyp3fit.DRC_FLL_PLLOutputMaxWarning,
                                                calcOutputRange.ToStringFreqAndRangeOnly(FLLPLL_DISPLAY_PRECISION, FLLPLL_DISPLAY_PRECISION),
                                                CyFrequency.PeriodToFreq(legalOutputMax.MinPeriod)));
            }
            // Ok is returned only when none of the six conditions holds.
            return CyErr.Ok;
        }
    }
}
