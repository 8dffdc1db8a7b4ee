/*
 * Checks a clock-measurement request and converts it into three counter values: the
 * supervising-clock cycles that span the measurement time, and the lowest and highest pulse counts
 * the measured clock may produce in that time. Solve validates its inputs and computes each count
 * as time in μs times frequency in MHz. It rejects any count above 65535, any time below a
 * recommended minimum, and any count window narrower than ten pulses. It returns the first error
 * it meets with data left null, or CyErr.Ok with a filled SolvedData. MeasurementTimeTooLong
 * builds the message for both overflow cases.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal static class CyFreqCsvSolver
    {
        /// <summary>
        /// Each minimum is ten cycles. The first two set the shortest allowed measurement time, and
        /// the third sets the narrowest allowed pulse-count window.
        /// </summary>
        private const int RECOMMENDED_MIN_SUPERVISOR_CYCLES = 10;
        private const int RECOMMENDED_MIN_MEASURED_CYCLES = 10;
        private const int RECOMMENDED_MIN_TOLERANCE_CYCLES = 10;

        /// <summary>
        /// Solves counter 1 and 2 values.
        /// </summary>
        /// <param name="supervisingClkFreq">Supervising clock frequency. Period of this clock is used as a reference for measurement.</param>
        /// <param name="measureTimeUs">How long clock should be measured in microseconds. Must be bigger than 0.</param>
        /// <param name="measuredClkDesiredRange">Frequency range of measured clock.
        /// Tolerance of this value (MinusPercent and PlusPercent) can't be 0.</param>
        /// <param name="data">
        /// Outputs computed values on success; null if solving fails.
        /// </param>
        /// <returns>Whether frequency of measured clock can be determined.</returns>
        public static CyErr Solve(CyFrequency supervisingClkFreq, double measureTimeUs,
                                  CyClkRange measuredClkDesiredRange, out SolvedData data)
        {
            // Set first so that every early error return leaves the out value null.
            data = null;
            if (supervisingClkFreq.Undefined)
            {
                return new CyErr("Supervisor frequency is undefined.");
            }
            if (double.IsNaN(measureTimeUs))
            {
                return new CyErr("Measurement time is invalid.");
            }
            if (measureTimeUs <= 0)
            {
                return new CyErr("Measurement time should be bigger than 0.");
            }
            // A range is rejected only when both sides are zero; one nonzero side is enough to
            // proceed.
            if (measuredClkDesiredRange.MinusPercent == 0 && measuredClkDesiredRange.PlusPercent == 0)
            {
                return new CyErr(string.Format(
                    "Tolerance of measured clock can't be 0 percent."));
            }

            double dividend;
            uint measuredClkCyclesPerTime;
            uint lowerLimit;
            uint upperLimit;

            // Microseconds times MHz gives a cycle count, rounded up when fractional: 100 μs at 8
            // MHz gives 800 supervising cycles.
            dividend = measureTimeUs * supervisingClkFreq.GetFrequencyIn(CyFrequency.UNIT_MHZ);
            measuredClkCyclesPerTime = (uint)Math.Ceiling(dividend);
            // Counts must fit in 16 bits. The reported maximum time is 65535 divided by the
            // frequency in MHz, so at 8 MHz it is about 8191.875 μs before flooring.
            if (measuredClkCyclesPerTime > ushort.MaxValue)
            {
                return MeasurementTimeTooLong(
                    ushort.MaxValue / supervisingClkFreq.GetFrequencyIn(CyFrequency.UNIT_MHZ),
                    measureTimeUs);
            }

            // MaxPeriod is the slowest allowed measured clock, so this gives the lower pulse
            // count, truncated toward zero: 100 μs at 0.9 MHz gives 90.
            dividend = measureTimeUs *
                       CyFrequency.PeriodToFreq(measuredClkDesiredRange.MaxPeriod).GetFrequencyIn(
                           CyFrequency.UNIT_MHZ);
            lowerLimit = (uint)dividend;

            // MinPeriod is the fastest allowed clock, so this gives the upper pulse count, rounded
            // up: 100 μs at 1.1 MHz gives 110. Truncating the lower count and rounding up the
            // upper one widens the window.
            dividend = measureTimeUs *
                       CyFrequency.PeriodToFreq(measuredClkDesiredRange.MinPeriod).GetFrequencyIn(
                           CyFrequency.UNIT_MHZ);
            upperLimit = (uint)Math.Ceiling(dividend);
            // The overflow limit for the measured clock is taken from its fastest allowed rate,
            // the same rate that produced upperLimit.
            if (upperLimit > ushort.MaxValue)
            {
                return MeasurementTimeTooLong(
                    ushort.MaxValue / CyFrequency.PeriodToFreq(measuredClkDesiredRange.MinPeriod)
                                                .GetFrequencyIn(CyFrequency.UNIT_MHZ),
                    measureTimeUs);
            }

            {
                // The recommended minimum time is ten periods of whichever clock is slower. Ten
                // supervising cycles at 8 MHz take 1.25 μs, and ten measured cycles at 0.9 MHz
                // take about 11.11 μs, so the larger value, 11.11 μs, is used after rounding up.
                var minFreqForSC = RECOMMENDED_MIN_SUPERVISOR_CYCLES / supervisingClkFreq.GetFrequencyIn(CyFrequency.UNIT_MHZ);
                var minFreqForCLK = RECOMMENDED_MIN_MEASURED_CYCLES / CyFrequency.PeriodToFreq(measuredClkDesiredRange.MaxPeriod).GetFrequencyIn(
                           CyFrequency.UNIT_MHZ);
                var minFreqForMCU = Math.Max(minFreqForSC, minFreqForCLK);
                var recommendedMinimumMeasurementTimeInUs = CyMath.Ceiling(minFreqForMCU, CyMath.ROUNDING_PRECISION);
                if (measureTimeUs < recommendedMinimumMeasurementTimeInUs)
                {
                        return new CyErr(
                            string.Format("Measurement time {0} μs is shorter than recommended minimum {1} μs.",
                                measureTimeUs,
                                recommendedMinimumMeasurementTimeInUs));
                }
            }

            // In the example above, 110 − 90 = 20 pulses, so the window passes; a window under ten
            // pulses is rejected.
            if (upperLimit - lowerLimit < RECOMMENDED_MIN_TOLERANCE_CYCLES)
            {
                return new CyErr(string.Format(
                    "Tolerance {0} is too small to be measured. Increase tolerance or measurement time.",
                    measuredClkDesiredRange.ToStringSimple()));
            }

            data = new SolvedData(measuredClkCyclesPerTime, lowerLimit, upperLimit);
            return CyErr.Ok;
        }

        /// <summary>
        /// Flooring keeps the reported limit at or below the largest time whose count still fits,
        /// rather than rounding it up past that time.
        /// </summary>
        private static CyErr MeasurementTimeTooLong(double maxUs, double measureTimeUs)
        {
            maxUs = CyMath.Floor(maxUs, CyMath.ROUNDING_PRECISION);

            return new CyErr(string.Format(
                "Measurement time {0} μs is longer than allowable maximum {1} μs.", measureTimeUs, maxUs));
        }

        /// <summary>
        /// Results of a successful solve.
        /// </summary>
        public class SolvedData
        {
            /// <summary>
            /// Solve builds this only after checking the supervising and upper counts against
            /// 65535. The constructor checks no range itself.
            /// </summary>
            public readonly uint SupervisingClkCycles;
            public readonly uint MeasuredClkPulseCountLower;
            public readonly uint MeasuredClkPulseCountUpper;

            /// <summary>
            /// Creates new instance.
            /// </summary>
            /// <param name="freqWindow">Number of supervising clock cycles.</param>
            /// <param name="lowerLimit">Lower pulse count limit.</param>
            /// <param name="upperLimit">Upper pulse count limit.</param>
            public SolvedData(uint freqWindow, uint lowerLimit, uint upperLimit)
            {
                SupervisingClkCycles = freqWindow;
                MeasuredClkPulseCountLower = lowerLimit;
                MeasuredClkPulseCountUpper = upperLimit;
            }
        }
    }
}
