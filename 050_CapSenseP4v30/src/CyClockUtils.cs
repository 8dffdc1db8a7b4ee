/*
 * Computes clock dividers that bring a source frequency near a requested one while keeping the
 * output within a min/max range, checks a frequency against a range and formats kHz values with
 * units. Integer and power-of-two searches both start from the raw source-to-target ratio, round
 * it, then step the divider up while the output is above max, or down while it is below min. Every
 * bound comparison allows CyClock.CLK_EPSILON of slack.
 */
using System.Collections.Generic;

namespace CapSense_P4_v3_0
{
    public static class CyClockUtils
    {
        private static double GetRawDivider(double freq, double sysFreq)
        {
            // A target near zero, or one above the source, gives 1 so the source passes through;
            // otherwise the ratio, e.g. 24000 / 3000 = 8.
            return ((freq < CyClock.CLK_EPSILON) || (freq > sysFreq + CyClock.CLK_EPSILON)) ? 1.0 : sysFreq / freq;
        }

        #region Exact integer divider
        public static int GetClosestIntegerDivider(double freq, double sysFreq, double minFreq, double maxFreq)
        {
            var rawDivider = GetRawDivider(freq, sysFreq);
            // Rounds to the nearest integer, e.g. a raw ratio of 7.6 becomes 8.
            var intDivider = (int)System.Math.Round(rawDivider);
            if (intDivider < 1)
            {
                // A divider that rounds below 1 is returned as 1 without any range check.
                return 1;
            }

            // Divider too small
            var clkFreq = sysFreq / intDivider;
            if (clkFreq > maxFreq + CyClock.CLK_EPSILON)
            {
                // Divider too small: each step adds 1 until the output is at or below max. For
                // example, source 48000 with max 300 stops at 160, because 48000 / 160 = 300.
                do
                {
                    intDivider++;
                    clkFreq = sysFreq / intDivider;
                } while (clkFreq > maxFreq + CyClock.CLK_EPSILON);
            }
            else if(clkFreq < minFreq - CyClock.CLK_EPSILON)
            {
            // Divider too big
                do
                {
                    // Never goes below 1, so the result can still give an output under min when
                    // even the undivided source is too slow.
                    if (intDivider <= 1)
                    {
                        break;
                    }

                    intDivider--;
                    clkFreq = sysFreq / intDivider;
                } while (clkFreq < minFreq - CyClock.CLK_EPSILON);
            }
            return intDivider;
        }
        #endregion
        
        #region Power of Two Divider
        public static int GetClosestPowerOfTwoDivider(double freq, double sysFreq, double minFreq, double maxFreq)
        {
            var rawDivider = GetRawDivider(freq, sysFreq);
            // Rounds in log space, so raw 6 gives log2 2.58, which rounds to 3, and the divider
            // becomes 8. Raw 5.5 gives 2.46, which rounds to 2, and the divider becomes 4.
            var logBase2 = (int)System.Math.Round(System.Math.Log(rawDivider, 2));
            var intDivider = (int)System.Math.Round(System.Math.Pow(2, logBase2));
            if (intDivider < 1)
            {
                // Returns 1 when the power of two rounds below 1, skipping the range checks.
                return 1;
            }
            var clkFreq = sysFreq / intDivider;
            // Divider too small
            if (clkFreq > maxFreq + CyClock.CLK_EPSILON)
            {
                do
                {
                    // Doubling and halving keep the result a power of two.
                    intDivider *= 2;
                    clkFreq = sysFreq / intDivider;
                } while (clkFreq > maxFreq + CyClock.CLK_EPSILON);
            }
            else if(clkFreq < minFreq - CyClock.CLK_EPSILON)
            {
            // Divider too big
                do
                {
                    if (intDivider <= 1)
                    {
                        // Stops at 1, so an output below min can still be returned.
                        break;
                    }

                    intDivider /= 2;
                    clkFreq = sysFreq / intDivider;
                } while (clkFreq < minFreq - CyClock.CLK_EPSILON);
            }
            return intDivider;
        }

        /// <summary>
        /// Yields dividers 1, 2, 4, ... in ascending order, but only those whose output lies within
        /// range. For example, source 24000 with a range of 1000 to 6000 yields 4, 8 and 16, and
        /// stops at 32 because 750 is below min.
        /// </summary>
        public static IEnumerable<int> GetPowerOfTwoDividers(double sysFreq, double minFreq, double maxFreq)
        {
            // A source at or below epsilon yields nothing.
            if (sysFreq <= CyClock.CLK_EPSILON) yield break;
            var divider = 1;
            while (true)
            {
                var freq = sysFreq / divider;
                // Dividers whose output is still above max are skipped without being yielded.
                if (freq > maxFreq + CyClock.CLK_EPSILON)
                {
                    divider *= 2;
                    continue;
                }
                // Larger dividers only lower the output, so the first one below min ends the
                // sequence.
                if (freq < minFreq - CyClock.CLK_EPSILON) break;
                yield return divider;
                divider *= 2;
            }
        }
        #endregion            
        
        #region Utility methods
        /// <summary>
        /// Check if the give clock frequency is withing the range.
        /// </summary>
        /// <remarks> Both frequencies prameters are inclusive.</remarks>
        /// <param name="freq">Clock Frequency to check.</param>
        /// <param name="clockName">The name of the clock or property being validated.</param>
        /// <param name="minFreq">Smallest possible value for the given clock.</param>
        /// <param name="maxFreq">Largest possible value for the given clock.</param>
        /// <returns>An empty error strictly if both freqencies are withing the range.</returns>
        public static NorleNo.Extensions.Common.CyCustErr CheckValidFreq(double freq, string clockName, double minFreq, double maxFreq)
        {
            if (minFreq > maxFreq)
            {
                // A reversed range is reported as an invalid clock before the frequency itself is
                // checked.
                return new NorleNo.Extensions.Common.CyCustErr(ResourceGen.InvalidClockFmt, clockName);
            }

            if (freq < minFreq - CyClock.CLK_EPSILON || freq > maxFreq + CyClock.CLK_EPSILON)
            {
                // The bounds in the message go through FormatClockFrequency, so they carry kHz or
                // MHz units.
                return new NorleNo.Extensions.Common.CyCustErr(ResourceGen.ClockRangeFmt, clockName, FormatClockFrequency(minFreq), FormatClockFrequency(maxFreq));
            }

            return NorleNo.Extensions.Common.CyCustErr.Ok;
        }

        /// <summary>
        /// Format the clock frequency with units.
        /// </summary>
        /// <param name="clkFreq">Clock frequency in kHz.</param>
        /// <returns>Clock frequency with units.</returns>
        public static string FormatClockFrequency(double clkFreq)
        {
            // Values from 999.99 upward are shown in MHz, e.g. 24000 becomes "24 MHz".
            if (clkFreq >= CyClock.KHZ_IN_1_MHZ - 0.01)
            {
                // The "#.##" format keeps at most two decimals and drops trailing zeros.
                var clkHzDouble = System.Math.Round(clkFreq / CyClock.KHZ_IN_1_MHZ, 5);
                return string.Format("{0:#.##} MHz", clkHzDouble);
            }
            else
            {
                return string.Format("{0:#.##} kHz", clkFreq);
            }
        }
        #endregion
    }
}
