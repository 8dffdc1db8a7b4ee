/*
 * Chooses clock dividers that bring a system frequency inside a [minFreq, maxFreq] window, and
 * rounds, checks and formats frequencies for display. GetRawDivider gives the ideal ratio sysFreq
 * / freq. The integer and power-of-two searches round that ratio to a starting divider, then step
 * it until sysFreq / divider falls inside the window. Every range comparison allows a tolerance of
 * EPSILON, so a value within 1e-5 of a bound counts as inside. No units are converted, but
 * FormatClockFrequency reads its input as kHz and switches to MHz from 999.99 upward.
 */
namespace CapSense
{
    using System;
    using System.Collections.Generic;
    using NorleNo.Extensions.Common;
    using System.Globalization;

    public static class CyClockUtils
    {
        private const int FREQ_ROUND_DIGITS = 2;
        private const double FREQ_ROUND_COEFF = 100.0; // 10 ^ FREQ_ROUND_DIGITS
        /// <summary>
        /// Tolerance used by every bound comparison in this class, so floating-point error in
        /// sysFreq / divider does not push an exact fit outside the window.
        /// </summary>
        private const double EPSILON = 1e-05;

        /// <summary>
        /// Method determines the closest divider
        /// </summary>
        /// <param name="freq">Frequency</param>
        /// <param name="sysFreq">System clock frequency</param>
        /// <returns>Returns closest possible divider for given frequency value</returns>
        private static double GetRawDivider(double freq, double sysFreq)
        {
            double divClk = freq;

            // Falls back to a divider of 1 when the requested frequency is essentially zero, which
            // also avoids dividing by zero, or when it is above sysFreq, since no divider below 1
            // exists. For example, freq = 0 gives 1.0, and freq = 50 with sysFreq = 24 also gives
            // 1.0.
            if (divClk < EPSILON || divClk > sysFreq + EPSILON)
            {
                return 1.0;
            }

            return sysFreq / divClk;
        }

        /// <summary>
        /// Rounds clock frequency to indicate value
        /// </summary>
        /// <param name="freq">Clock value</param>
        /// <returns>Rounded frequency value</returns>
        public static double RoundClock(double freq)
        {
            // Math.Round with a digit count uses round-half-to-even by default, unlike LowerClock
            // and UpperClock, which always round in one direction.
            return Math.Round(freq, FREQ_ROUND_DIGITS);
        }

        /// <summary>
        /// Truncates toward negative infinity at two decimals, e.g. 12.349 -&gt; 1234.9 -&gt; 1234
        /// -&gt; 12.34; UpperClock does the opposite, so 12.341 becomes 12.35.
        /// </summary>
        public static double LowerClock(double freq)
        {
            return Math.Floor(freq * FREQ_ROUND_COEFF) / FREQ_ROUND_COEFF;
        }

        public static double UpperClock(double freq)
        {
            return Math.Ceiling(freq * FREQ_ROUND_COEFF) / FREQ_ROUND_COEFF;
        }

        public static int GetClosestIntegerDivider(
            double freq,
            double sysFreq,
            double minFreq,
            double maxFreq)
        {
            // Rounds the ideal ratio to the nearest integer, then walks it. For example, sysFreq =
            // 24000 and freq = 7000 give 3.43, rounded to 3, which yields 8000. With maxFreq =
            // 6000 the loop raises the divider to 4, giving 6000, which passes within EPSILON, so
            // 4 is returned.
            int divider = (int) Math.Round(GetRawDivider(freq, sysFreq));
            if (divider < 1)
            {
                return 1;
            }

            double clkFreq = sysFreq / divider;

            // Go up
            if (clkFreq > maxFreq + EPSILON)
            {
                // The upward walk does not re-check minFreq, so when no integer divider fits a
                // narrow window the result lands below minFreq.
                do
                {
                    divider++;
                    clkFreq = sysFreq / divider;
                } 
                while (clkFreq > maxFreq + EPSILON);
            }

            // Go down
            else if(minFreq - EPSILON > clkFreq)
            {
                do
                {
                    // Stops at divider 1 even if sysFreq is still below minFreq, so the result can
                    // remain outside the window.
                    if (divider <= 1) break;

                    divider--;
                    clkFreq = sysFreq / divider;
                } 
                while(minFreq - EPSILON > clkFreq);
            }

            return divider;
        }

        public static int GetClosestPowerOfTwoDivider(
            double freq,
            double sysFreq,
            double minFreq,
            double maxFreq)
        {
            // Rounds in the log2 domain, so the exponent closest to the ideal ratio is chosen. For
            // example, sysFreq = 24000 and freq = 5000 give 4.8, log2 of that is about 2.26, pow =
            // 2, and the divider is 4, giving 6000. Rounding in this domain picks 4 rather than 8.
            double rawResult = Math.Log(GetRawDivider(freq, sysFreq), 2.0);
            int pow = (int) Math.Round(rawResult);

            int divider = (int) Math.Round(Math.Pow(2.0, pow));

            // prevent invalid values
            if (divider < 1 || minFreq > maxFreq)
            {
                return 1;
            }

            double clkFreq = sysFreq / divider;

            // Go up
            if (clkFreq > maxFreq + EPSILON)
            {
                do
                {
                    divider *= 2;
                    clkFreq = sysFreq / divider;
                } 
                while (clkFreq > maxFreq + EPSILON);
            }

            // Go down
            else if(clkFreq < minFreq - EPSILON)
            {
                do
                {
                    if (divider <= 1) break;

                    // Halving uses integer division on a power of two, so the divider stays a
                    // power of two; the walk stops at 1.
                    divider /= 2;
                    clkFreq = sysFreq / divider;
                }
                while (clkFreq < minFreq - EPSILON);
            }

            return divider;
        }

        public static IEnumerable<int> GetPowerOfTwoDividers(
            double sysFreq, 
            double minFreq, 
            double maxFreq)
        {
            // Yields a lazy ascending sequence of powers of two whose quotient lies in the window.
            // It yields nothing when sysFreq is at most EPSILON. For example, sysFreq = 48000,
            // minFreq = 5000 and maxFreq = 20000 skip 1 and 2 (48000 and 24000), yield 4 and 8
            // (12000 and 6000), and stop at 16 (3000).
            if (sysFreq > EPSILON)
            {
                // The loop has no bound of its own; it ends only when the quotient drops below
                // minFreq - EPSILON.
                for (int divider = 0x1; ; divider <<= 1)
                {
                    double cur = sysFreq / divider;
                    if (cur > maxFreq + EPSILON)
                    {
                        continue;
                    }

                    if (cur < minFreq - EPSILON)
                    {
                        break;
                    }

                    yield return divider;
                }
            }
        }

        public static CyCustErr CheckValidFreq(double freq, string clockName, double minFreq, double maxFreq)
        {
            // An inverted window is reported with its own message before the value itself is
            // checked.
            if (minFreq > maxFreq)
            {
                return new CyCustErr(Resources.InvalidClockFmt, clockName);
            }

            if (freq < minFreq - EPSILON || freq > maxFreq + EPSILON)
            {
                // The out-of-range message shows both bounds through FormatClockFrequency, e.g.
                // "1.5 MHz" and "500 kHz".
                return new CyCustErr(Resources.ClockRangeFmt, clockName, 
                                     FormatClockFrequency(minFreq), FormatClockFrequency(maxFreq));
            }

            return CyCustErr.Ok;
        }

        public static string FormatClockFrequency(double clkFreq)
        {
            // From 999.99 upward the value is shown in MHz after rounding to 5 decimals, e.g.
            // 24000 -> "24 MHz" and 1500 -> "1.5 MHz". The "#.##" format drops trailing zeros and
            // a zero integer part, so 0.5 shows as ".5 kHz".
            if (clkFreq >= 999.99)
            {
                double mHzFreq = Math.Round(clkFreq / 1000.0, 5);

                return string.Format(CultureInfo.InvariantCulture, "{0:#.##} MHz", mHzFreq);
            }

            return string.Format(CultureInfo.InvariantCulture, "{0:#.##} kHz", clkFreq);
        }
    }
}
