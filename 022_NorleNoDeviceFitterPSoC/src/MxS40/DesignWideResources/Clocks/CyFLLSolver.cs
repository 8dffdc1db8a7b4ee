using System;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    /// <summary>
    ///     Solver for FLL clock parameters.
    /// </summary>
    internal static class CyFLLSolver
    {
        #region Fixed Constants
        /// <summary>
        ///     Targeted accuracy to the desired output frequency.
        /// </summary>
        private const double CCO_ACCURACY = 0.0025;

        /// <summary>
        ///     Lock tolerance safety margin
        /// </summary>
        private const double PSTD = 0.004;

        /// <summary>
        ///     Base frequency for minimum CCO ranges 0 - 4
        /// </summary>
        private static readonly double[] FMIN_PLUS_MARGIN = {43.6, 58.1, 77.2, 103.0, 132.0};

        /// <summary>
        ///     Base frequency for maximum CCO ranges 0 - 4
        /// </summary>
        private static readonly double[] FMAX_PLUS_MARGIN = {76.6, 102.0, 136.0, 180.0, 240.0};

        /// <summary>
        ///     Maximum expected output frequency for CCO ranges 0 - 4
        /// </summary>
        private static readonly double[] FMAX = {63.8556, 84.9487, 113.00938, 150.3392, 200.0};
        #endregion

        #region Search Constraints
        /// <summary>
        ///     Legal minimum for the multiplier
        /// </summary>
        public const int MULT_MIN = 1;

        /// <summary>
        ///     Legal maximum for the multiplier
        /// </summary>
        public const int MULT_MAX = 262143; // 0x3ffff

        /// <summary>
        ///     Legal minimum for the reference divider
        /// </summary>
        public const int REF_MIN = 1;

        /// <summary>
        ///     Legal maximum for the reference divider
        /// </summary>
        public const int REF_MAX = 8191; // 0x1fff

        /// <summary>
        ///     Legal minimum for the lock tolerance
        /// </summary>
        public const int LOCK_MIN = 0;

        /// <summary>
        ///     Legal maximum for the lock tolerance
        /// </summary>
        public const int LOCK_MAX = 511; // 0x1ff
        #endregion

        private const int CCO_RANGE_MAX = 4;
        private const int GAIN_I_P_SHIFT = 8;

        /// <summary>
        ///     Frequency unit (MHz) used for all calculations.
        /// </summary>
        private const byte FREQ_UNIT_MHZ = 6;

        /// <summary>
        ///     Error id of a range check failure that does not stop the solve.
        /// </summary>
        private const int FIT_RANGE_CHECK_ERROR_ID = 10;


        /// <summary>
        ///     Automatically solves for the parameters of the FLL.
        /// </summary>
        /// <param name="desiredFreq">Desired target frequency to solve for.</param>
        /// <param name="srcRange">Reference clock source range.</param>
        /// <param name="legalRange">Legal input ranges.</param>
        /// <param name="isWco">True if WCO is the source.</param>
        /// <param name="data">Populated data if the solve succeeds.</param>
        /// <returns>The error status of the solve.</returns>
        public static CyErr SolveAutomatic(CyFrequency desiredFreq, CyClkRange srcRange, LegalRange legalRange,
                                           bool isWco,
                                           out CyFLLSolvedData data)
        {
            CyErr err = CyErr.Ok;
            data = null;
            bool useDivOutput = true;


            // Both solvers always use the divided output. The CCO therefore runs at twice the
            // requested frequency, and output limits come from the divided range.
            Tuple<CyClkRange, CyClkRange> range = GetLegalRangeBasedOnOutputDivided(useDivOutput, legalRange);
            err = CyFLLPLLSolverHelper.DrcCheckInput(srcRange, legalRange.InputMin, legalRange.InputMax);
            if (err.IsNotOk)
            {
                return err;
            }
            err = CyFLLPLLSolverHelper.DrcCheckDesiredOutput(desiredFreq, range.Item1, range.Item2, legalRange.DeviceMax);
            if (err.IsNotOk)
            {
                return err;
            }

            double desiredFreqMHz = desiredFreq.GetFrequencyIn(FREQ_UNIT_MHZ);
            double divider = (useDivOutput ? 2 : 1); /*FLL_OUTPUT_DIV*/
            double srcPeriod = CyFrequency.PeriodToFreq(srcRange.Period).GetFrequencyIn(FREQ_UNIT_MHZ);
            // The worse of the plus and minus tolerance, converted from percent to a fraction.
            double srcAccuracy = Math.Max(srcRange.PlusPercent, srcRange.MinusPercent) / 100;

            double targetCcoFreq = desiredFreqMHz * divider;
            int ccoRangeTrim = GetCcoRangeTrim(targetCcoFreq);
            double trimStep = GetTrimStep(ccoRangeTrim);

            // For a non-WCO source refDiv is chosen so that the sampling frequency sits near
            // desiredFreqMHz / 250. Example: 8 MHz in, 100 MHz wanted gives ceil(8 / 100 * 250) =
            // 20, so sampling runs at 0.4 MHz. For a WCO source it is fixed at 19.
            int refDiv = isWco ? 19 : (int)Math.Ceiling(srcPeriod / desiredFreqMHz * 250);
            // Despite its name, srcPeriod holds the reference frequency in MHz, so dividing by
            // refDiv gives the sampling frequency in MHz.
            double samplingFreq = srcPeriod / refDiv;
            // The ceiling keeps the CCO at or just above target rather than below it. Example: 200
            // MHz CCO / 0.4 MHz sampling gives mult 500.
            int mult = (int)Math.Ceiling(targetCcoFreq / samplingFreq);
            int lockTolerance = GetLockTolerance(srcAccuracy, mult);

            // The range checks run after mult and tolerance are derived because the formulas can
            // produce out-of-range values for extreme inputs.
            err = DrcCheckMultRef(mult, refDiv);
            if (err.IsNotOk)
            {
                return err;
            }
            err = DrcCheckLockTolerance(lockTolerance);
            if (err.IsNotOk)
            {
                return err;
            }

            double accuracy = CalculateFLLAccuracyPercent(targetCcoFreq, srcPeriod, trimStep, refDiv, lockTolerance);
            // NOTE: this does not take into account the variance left by lock_tolerance
            double actualFreqMHz = (srcPeriod * mult / refDiv / divider);
            err = CyFLLPLLSolverHelper.DrcCheckActualOutput(
                new CyFrequency(actualFreqMHz, FREQ_UNIT_MHZ, accuracy),
                range.Item1, range.Item2, legalRange.DeviceMax);
            // Error id FIT_RANGE_CHECK_ERROR_ID is a soft out-of-range result. The solve continues
            // with that error kept in err, so it is returned together with the filled data.
            if (err.IsNotOk && err.ErrorId != FIT_RANGE_CHECK_ERROR_ID)
            {
                return err;
            }

            int settlingCount = GetSettlingCount(isWco, srcPeriod, targetCcoFreq, refDiv);
            // Range index from GetCcoRangeTrim is always 0-4, so this table lookup stays in
            // bounds.
            double fMin = FMIN_PLUS_MARGIN[ccoRangeTrim];
            double kcco = trimStep * fMin;
            double samplingPeriod = 1.0 / samplingFreq;

            double k_ip = GetK_ip(kcco, samplingPeriod);
            int gainI = GetGainI(k_ip);
            // With a WCO source each gain is lowered by one step, but never below zero. GainP is
            // computed from the already lowered gainI.
            if (isWco && gainI > 0)
            {
                --gainI;
            }
            int gainP = GetGainP(k_ip, gainI);
            if (isWco && gainP > 0)
            {
                --gainP;
            }

            int ffTrim = GetFfTrim(targetCcoFreq, fMin, trimStep);
            data = new CyFLLSolvedData(mult, refDiv, useDivOutput, lockTolerance, gainI, gainP, ccoRangeTrim,
                                       settlingCount,
                                       ffTrim,
                                       actualFreqMHz,
                                       accuracy);
            return err;
        }

        /// <summary>
        ///     Solve for the FLL parameters manually.
        /// </summary>
        /// <param name="srcRange">Reference clock source range.</param>
        /// <param name="mult">Feedback multiplier.</param>
        /// <param name="refDiv">Reference divider.</param>
        /// <param name="lockTolerance">Lock tolerance.</param>
        /// <param name="legalRange">Legal ranges..</param>
        /// <param name="isWco">True if WCO is the source.</param>
        /// <param name="data">Populated data if the solve succeeds.</param>
        /// <returns>The error status of the solve.</returns>
        public static CyErr SolveManual(CyClkRange srcRange, int mult, int refDiv, int lockTolerance,
                                        LegalRange legalRange, bool isWco, out CyFLLSolvedData data)
        {
            CyErr err = CyErr.Ok;
            data = null;
            bool useDivOutput = true;

            Tuple<CyClkRange, CyClkRange> range = GetLegalRangeBasedOnOutputDivided(useDivOutput, legalRange);
            err = CyFLLPLLSolverHelper.DrcCheckInput(srcRange, legalRange.InputMin, legalRange.InputMax);
            if (err.IsNotOk)
            {
                return err;
            }
            // Mult and refDiv are checked before they are used as divisors and multipliers below.
            // A refDiv of zero would otherwise divide by zero.
            err = DrcCheckMultRef(mult, refDiv);
            if (err.IsNotOk)
            {
                return err;
            }
            err = DrcCheckLockTolerance(lockTolerance);
            if (err.IsNotOk)
            {
                return err;
            }

            double divider = (useDivOutput ? 2 : 1);
            double srcPeriod = CyFrequency.PeriodToFreq(srcRange.Period).GetFrequencyIn(FREQ_UNIT_MHZ);
            double samplingFreq = srcPeriod / refDiv;
            double actualFreqMHz = (srcPeriod * mult / refDiv / divider);
            // The CCO target is recomputed from the user's mult and refDiv, so the range trim and
            // gains follow the actual frequency.
            double targetCcoFreq = actualFreqMHz * divider;
            int settlingCount = GetSettlingCount(isWco, srcPeriod, targetCcoFreq, refDiv);

            int ccoRangeTrim = GetCcoRangeTrim(targetCcoFreq);
            double trimStep = GetTrimStep(ccoRangeTrim);
            double accuracy = CalculateFLLAccuracyPercent(targetCcoFreq, srcPeriod, trimStep, refDiv, lockTolerance);

            err = CyFLLPLLSolverHelper.DrcCheckActualOutput(
                new CyFrequency(actualFreqMHz, FREQ_UNIT_MHZ, accuracy),
                range.Item1, range.Item2, legalRange.DeviceMax);
            // As in the automatic solve, a soft range error still yields data and is returned to
            // the caller.
            if (err.IsNotOk && err.ErrorId != FIT_RANGE_CHECK_ERROR_ID)
            {
                return err;
            }

            double fMin = FMIN_PLUS_MARGIN[ccoRangeTrim];
            double kcco = trimStep * fMin;
            double samplingPeriod = 1.0 / samplingFreq;

            double k_ip = GetK_ip(kcco, samplingPeriod);
            int gainI = GetGainI(k_ip);
            if (isWco && gainI > 0)
            {
                --gainI;
            }
            int gainP = GetGainP(k_ip, gainI);
            if (isWco && gainP > 0)
            {
                --gainP;
            }

            int ffTrim = GetFfTrim(targetCcoFreq, fMin, trimStep);
            data = new CyFLLSolvedData(mult, refDiv, useDivOutput, lockTolerance, gainI, gainP, ccoRangeTrim,
                                       settlingCount,
                                       ffTrim,
                                       actualFreqMHz,
                                       accuracy);
            return err;
        }

        /// <summary>
        ///     Is the fast FLL multiplier setting in range?
        /// </summary>
        /// <param name="mult">Proposed FF multiplier setting to be validated.</param>
        /// <returns>True if within the legal range, false otherwise.</returns>
        public static bool MultInRange(int mult)
        {
            return !(mult < MULT_MIN || mult > MULT_MAX);
        }

        /// <summary>
        ///     Is the reference divider setting in range of the legal levels set by the FLL hardware?
        /// </summary>
        /// <param name="refDiv">Proposed reference port divider to be validated.</param>
        /// <returns>True if within the legal range, false otherwise.</returns>
        public static bool RefDivInRange(int refDiv)
        {
            return !(refDiv < REF_MIN || refDiv > REF_MAX);
        }

        /// <summary>
        ///     Is the tolerance setting in range of the legal levels set by the FLL hardware?
        /// </summary>
        /// <param name="tolerance">Proposed lock tolerance to be validated.</param>
        /// <returns>
        ///     True if within the legal range, false otherwise.
        /// </returns>
        public static bool LockToleranceInRange(int tolerance)
        {
            return !(tolerance < LOCK_MIN || tolerance > LOCK_MAX);
        }

        /// <summary>
        ///     Is the proposed multiplier and reference divider combination valid?
        /// </summary>
        /// <param name="mult">CCO feedback multiplier.</param>
        /// <param name="refDiv">Reference divider.</param>
        /// <returns>Error if the proposed values are bad.</returns>
        private static CyErr DrcCheckMultRef(int mult, int refDiv)
        {
            if (!MultInRange(mult))
            {
                return new CyErr("{0} is outside of the legal range of {1} - {2}.", "Multiplier", MULT_MIN,
                                 MULT_MAX);
            }
            if (!RefDivInRange(refDiv))
            {
                return new CyErr("{0} is outside of the legal range of {1} - {2}.", "Reference divider", REF_MIN,
                                 REF_MAX);
            }

            return CyErr.Ok;
        }

        /// <summary>
        ///     Is the proposed lock tolerance valid?
        /// </summary>
        /// <param name="lockTolerance">Lock toleranece.</param>
        /// <returns>Error if the proposed values are bad.</returns>
        private static CyErr DrcCheckLockTolerance(int lockTolerance)
        {
            // check the range and not just the value
            if (!LockToleranceInRange(lockTolerance))
            {
                return new CyErr("{0} is outside of the legal range of {1} - {2}.",
                                 "Lock Tolerance", LOCK_MIN,
                                 LOCK_MAX);
            }

            return CyErr.Ok;
        }

        /// <summary>
        ///     Checks the DRCs of a pre-solved FLL solution.
        /// </summary>
        /// <param name="srcRange">Reference clock source range.</param>
        /// <param name="mult">Feedback multiplier.</param>
        /// <param name="refDiv">Reference divider.</param>
        /// <param name="lockTolerance">Lock tolerance.</param>
        /// <param name="outputFreq">Desired output frequency.</param>
        /// <param name="useDivOutput">Should the divider be included in this check? Use 2x range if not.</param>
        /// <param name="legalRange">Legal ranges.</param>
        /// <returns>Legal options, ranges, and status.</returns>
        public static CyErr CheckDRCs(CyClkRange srcRange, int mult, int refDiv, int lockTolerance,
                                      CyFrequency outputFreq,
                                      bool useDivOutput,
                                      LegalRange legalRange)
        {
            CyErr err;
            Tuple<CyClkRange, CyClkRange> range = GetLegalRangeBasedOnOutputDivided(useDivOutput, legalRange);
            if ((err = CyFLLPLLSolverHelper.DrcCheckInput(srcRange, legalRange.InputMin, legalRange.InputMax)).IsNotOk)
            {
                return err;
            }
            if ((err = DrcCheckMultRef(mult, refDiv)).IsNotOk)
            {
                return err;
            }
            if ((err = DrcCheckLockTolerance(lockTolerance)).IsNotOk)
            {
                return err;
            }
            // Unlike the solvers, this check treats every output-range failure, including the soft
            // id, as fatal.
            if ((err = CyFLLPLLSolverHelper.DrcCheckActualOutput(outputFreq, range.Item1, range.Item2,
                                                                 legalRange.DeviceMax)).IsNotOk)
            {
                return err;
            }

            return CyErr.Ok;
        }

        /// <summary>
        ///     Equation found in FLL reference.
        /// </summary>
        /// <param name="k_ip">Gain multipler calculted as a function of the CCO frequency and sampling period.</param>
        /// <returns>I gain multiplier value.</returns>
        private static int GetGainI(double k_ip)
        {
            // Floor of log2(k_ip), shifted by 8 and clamped at 0. Example: k_ip 0.3 gives
            // floor(-1.74) + 8 = 6.
            return Math.Max((int)Math.Floor(Math.Log(k_ip, 2)) + GAIN_I_P_SHIFT, 0);
        }

        /// <summary>
        ///     Calculates the proportional gain value, GAIN_P.
        ///     Equation found in FLL reference.
        /// </summary>
        /// <param name="k_ip">Gain multipler calculted as a function of the CCO frequency and sampling period.</param>
        /// <param name="gainI">Calculated I gain value</param>
        /// <returns>P gain multiplier value.</returns>
        private static int GetGainP(double k_ip, int gainI)
        {
            double twoPowGainI = Math.Pow(2, (gainI - GAIN_I_P_SHIFT));
            // k_ip - 2^(gainI-8) is the part of k_ip that gainI does not cover. If it is zero or
            // negative, Log gives -Infinity or NaN, and the int cast of that value is not a
            // meaningful gain before Math.Max is applied.
            int gainP = Math.Max((int)Math.Floor(Math.Log(k_ip - twoPowGainI, 2)) + GAIN_I_P_SHIFT, 0);
            return gainP;
        }

        /// <summary>
        ///     Calculates the integral gain value, K_IP.
        ///     Equation found in FLL reference.
        /// </summary>
        /// <param name="kcco">(Frequency per step) * (Minimum frequency).</param>
        /// <param name="samplingPeriod">Sampling period of the FLL.</param>
        /// <returns>Integral gain value, K_IP.</returns>
        private static double GetK_ip(double kcco, double samplingPeriod)
        {
            // samplingPeriod is 1 / samplingFreq, so this equals 0.85 * samplingFreq / kcco.
            return 0.85 / kcco / samplingPeriod;
        }

        /// <summary>
        ///     Calculate the trim step, KCCO / FMIN, from the found solution.
        ///
        ///     Note that for ranges [0, 1, 4], due to how the CCO works, we are forced to take two measurements of the
        ///     minimum and maximum frequencies to calculate the trim step.
        /// </summary>
        /// <param name="ccoRangeTrim">CCO range.</param>
        /// <returns>KCCO / FMIN.</returns>
        private static double GetTrimStep(int ccoRangeTrim)
        {
            double trimStep;

            switch (ccoRangeTrim)
            {
                case 0:
                case 1:
                case 4:
                    // Geometric per-step ratio across 511 trim steps, from the range's minimum to
                    // its maximum. Example: range 0 gives (76.6 / 43.6)^(1/511) - 1, about 0.0011.
                    trimStep = ((Math.Pow((FMAX_PLUS_MARGIN[ccoRangeTrim] / FMIN_PLUS_MARGIN[ccoRangeTrim]),
                                          (1.0 / 511.0))) - 1);
                    break;
                case 2:
                case 3:
                    trimStep = 0.0011;
                    break;
                default:
                    // This branch is reachable only for an index outside 0-4. A zero step makes
                    // GetFfTrim divide by zero.
                    trimStep = 0;
                    break;
            }
            return trimStep;
        }

        /// <summary>
        ///     Calculates the number of steps FF_TRIM is ahead of the number of steps CCO_TRIM would have to reach the frequency
        ///     obtained by FFTrim alone.
        /// </summary>
        /// <param name="ccoFreq">Target CCO frequency in MHz.</param>
        /// <param name="baseFreq">
        ///     Frequency produced at the start of the CCO range, generally the minimum frequency of the CCO range
        ///     times a margin factor.
        /// </param>
        /// <param name="stepSize">Average frequency step size per trim step, in percentage.</param>
        /// <returns>Number of trim steps FF_TRIM provides the CCO at its lowest trim value (10'b0).</returns>
        private static int GetFfTrim(double ccoFreq, double baseFreq, double stepSize)
        {
            // The number of whole steps of size (1 + stepSize) needed to go from baseFreq up to
            // ccoFreq. Example: ccoFreq 200, base 132, step 0.0008 gives roughly 519.
            double ffSpeedup = Math.Log10(ccoFreq / baseFreq);
            double stepping = Math.Log10(1.0 + stepSize);
            return (int)Math.Floor(ffSpeedup / stepping);
        }

        /// <summary>
        ///     Calculates the legal CCO_RANGE_TRIM value that is able to hit the target CCO frequency.
        /// </summary>
        /// <param name="targetCcoFreq">Target CCO value in MHz to hit.</param>
        /// <returns>Integer in the range of [0, 4] inclusive.</returns>
        private static int GetCcoRangeTrim(double targetCcoFreq)
        {
            // Picks the first range whose FMAX covers the target, so the tables must stay
            // ascending. Anything above 200 MHz is clamped to range 4.
            for (int i = 0; i < FMAX.Length; i++)
            {
                if (targetCcoFreq <= FMAX[i])
                {
                    return i;
                }
            }
            return CCO_RANGE_MAX;
        }

        /// <summary>
        ///     Calculates the lock to lock tolerance, in sample rate periods, that guarantees that the PLL will experience a lock
        ///     dropout event from any of the allowed CCO_TRIM values.
        /// </summary>
        /// <param name="srcAccuracy">Reference clock source accuracy as a percentage.</param>
        /// <param name="mult">Chosen CCO multiplier.</param>
        /// <returns>Integer in sample periods.</returns>
        private static int GetLockTolerance(double srcAccuracy, int mult)
        {
            // The multiplier scaled by the worst-case ratio of CCO accuracy to reference accuracy,
            // minus one. Example: mult 500 with 0.5% source gives 500 * (1.0025 / 0.995 - 1),
            // about 3.77.
            double tolerancePeriodsLockLoss = mult * (((1 + CCO_ACCURACY) / (1 - srcAccuracy)) - 1);
            int tolerancePeriodsLockExact = (int)Math.Ceiling(mult * 0.005);

            // Use the more liberal estimator, assuming that the reference deviation is variable between lock losses.
            // And that its average value is constant.  As long as total lock losses are guaranteed below an
            // acceptable limit, it should behave as "always we're in lock" ideally in that the lock_tolerance gets
            // set to catch but not flag normal reference jitter as out of lock until | freq - ref_frequency | /
            // ( ref_frequency / 2^18 ) > lock_tolerance + 2
            if (srcAccuracy == 0)
            {
                return tolerancePeriodsLockExact;
            }
            // The 1.5 margin gives ceil(1.5 * 3.77) = 6 in that example. Large mult or poor source
            // accuracy can exceed LOCK_MAX, which the caller's range check rejects.
            return (int)Math.Ceiling(1.5 * tolerancePeriodsLockLoss);
        }

        /// <summary>
        ///     Calculates the integer that informs the PLL of the target amount to wait.
        /// </summary>
        /// <param name="isWco">Is the source WCO?</param>
        /// <param name="sourceFreq">Reference source frequency.</param>
        /// <param name="ccoFreq">CCO frequency.</param>
        /// <param name="refDiv">Reference divider.</param>
        /// <returns>Integer that would engulf the entire settling period.</returns>
        private static int GetSettlingCount(bool isWco, double sourceFreq, double ccoFreq, int refDiv)
        {
            if (isWco)
            {
                // Recommended setting for WCO.
                return 200;
            }
            double samplingPeriod = (refDiv / sourceFreq);
            // When one sampling period is longer than 6 CCO cycles, the count is the reference
            // frequency in MHz, rounded up.
            if (samplingPeriod > (6 / ccoFreq))
            {
                return (int)Math.Ceiling(sourceFreq);
            }
            // ReSharper disable PossibleLossOfFraction
            return (Math.Max((int)Math.Ceiling(sourceFreq), (int)Math.Ceiling((6 / ccoFreq) / samplingPeriod + 1)));
            // ReSharper restore PossibleLossOfFraction
        }

        /// <summary>
        ///     Calculates the FLL's frequency accuracy
        /// </summary>
        /// <param name="targetCcoFreq">Proposed CCO frequency in MHz.</param>
        /// <param name="sourceRefFreq">Source reference frequency in MHz.</param>
        /// <param name="trimStep">Steps available at the target CCO frequency.</param>
        /// <param name="refDiv">Reference divider.</param>
        /// <param name="lockTolerance">Lock tolerance.</param>
        /// <returns>CCO Frequency's error from the target, in percent.</returns>
        private static double CalculateFLLAccuracyPercent(double targetCcoFreq, double sourceRefFreq,
                                                          double trimStep, int refDiv, int lockTolerance)
        {
            // The quantization error is the larger of one multiplier count relative to output, and
            // half a trim step. It is scaled by lockTolerance + 2 and expressed in percent.
            // Example: refDiv 20, 8 MHz ref, 200 MHz CCO gives 0.002 * (6 + 2) * 100 = 1.6%.
            double frefFoutRatio = (1.0 / refDiv) * (sourceRefFreq / targetCcoFreq);
            // ReSharper disable PossibleLossOfFraction
            double maxSteppingGranularity = trimStep / 2;
            // ReSharper restore PossibleLossOfFraction
            double quantizationError = Math.Max(frefFoutRatio, maxSteppingGranularity);
            return quantizationError * (lockTolerance + 2) * 100;
        }

        /// <summary>
        ///     Based on the current output divider shift, this function produces the legal range based on the shifted
        ///     divider.
        ///     If the divider is off, the range provided is based on the undivided range.
        ///     If the divider is on, the range provided is based on the divided range.
        /// </summary>
        /// <param name="useDivOutput">True if divider is on, false if divider is off.</param>
        /// <param name="range">The legal ranges.</param>
        /// <returns>The legal range based on divider's state.</returns>
        internal static Tuple<CyClkRange, CyClkRange> GetLegalRangeBasedOnOutputDivided(bool useDivOutput,
                                                                                        LegalRange range)
        {
            if (!useDivOutput)
            {
                return new Tuple<CyClkRange, CyClkRange>(range.UndividedOutputMin, range.UndividedOutputMax);
            }

            return new Tuple<CyClkRange, CyClkRange>(range.DividedOutputMin, range.DividedOutputMax);
        }

        #region Public Types
        /// <summary>
        ///     Data class to organize the legal input and output ranges.
        /// </summary>
        public class LegalRange
        {
            public readonly CyClkRange InputMin;
            public readonly CyClkRange InputMax;
            public readonly CyClkRange DividedOutputMin;
            public readonly CyClkRange DividedOutputMax;
            public readonly CyClkRange UndividedOutputMin;
            public readonly CyClkRange UndividedOutputMax;
            public readonly CyClkRange DeviceMax;

            public LegalRange(CyClkRange inputMin, CyClkRange inputMax, CyClkRange dividedOutputMin,
                              CyClkRange dividedOutputMax, CyClkRange undividedOutputMin,
                              CyClkRange undividedOutputMax, CyClkRange deviceMax)
            {
                InputMin = inputMin;
                InputMax = inputMax;
                DividedOutputMin = dividedOutputMin;
                DividedOutputMax = dividedOutputMax;
                UndividedOutputMin = undividedOutputMin;
                UndividedOutputMax = undividedOutputMax;
                DeviceMax = deviceMax;
            }
        }

        /// <summary>
        ///     Immutable data class for the FLL solver.
        /// </summary>
        public class CyFLLSolvedData
        {
            public readonly int Mult;
            public readonly int DivRef;
            public readonly bool UseDivOutput;
            public readonly int LockTolerance;
            public readonly int GainI;
            public readonly int GainP;
            public readonly int CcoRangeTrim;
            public readonly int SettlingCount;
            public readonly int FfTrim;
            public readonly double ActualFreqMHz;
            public readonly double ActualPeriod;
            public readonly double Accuracy;

            public CyFLLSolvedData(
                int mult,
                int divRef,
                bool useDivOutput,
                int lockTolerance,
                int gainI,
                int gainP,
                int ccoRangeTrim,
                int settlingCount,
                int ffTrim,
                double actualFreqMHz,
                double accuracy)
            {
                Mult = mult;
                DivRef = divRef;
                UseDivOutput = useDivOutput;
                LockTolerance = lockTolerance;
                GainI = gainI;
                GainP = gainP;
                CcoRangeTrim = ccoRangeTrim;
                SettlingCount = settlingCount;
                FfTrim = ffTrim;
                ActualFreqMHz = actualFreqMHz;
                // The period is derived once here, so it stays consistent with ActualFreqMHz.
                ActualPeriod = CyFrequency.FreqToPeriod(ActualFreqMHz, FREQ_UNIT_MHZ);
                Accuracy = accuracy;
            }
        }

        #endregion
    }
}
