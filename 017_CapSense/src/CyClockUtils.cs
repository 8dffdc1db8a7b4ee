/*
 * Picks clock dividers and checks, rounds and formats clock frequencies in kHz. Each divider
 * method starts from the ratio GetRawDivider gives, rounds it to an integer or a power of two,
 * then steps it until the divided clock lies in [minFreq, maxFreq]. Every limit check widens the
 * range by FREQUENCY_TOLERANCE on both sides, so floating-point noise does not reject a value that
 * sits exactly on a bound. CheckValidFreq builds its range error text with FormatClockFrequency.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense
{
    public static class CyClockUtils
    {
        private const int FREQ_ROUND_DIGITS = 2; // kHz
        /// <summary>
        /// Must stay 10 raised to FREQ_ROUND_DIGITS, so that LowerClock and UpperClock cut at the
        /// same decimal place where RoundClock rounds.
        /// </summary>
        private const double FREQ_ROUND_COEFF = 100;
        private const double FREQUENCY_TOLERANCE = 1e-05;

        /// <summary>
        /// Uses Math.Round's default midpoint-to-even mode, whereas LowerClock and UpperClock
        /// always move down or up.
        /// </summary>
        public static double RoundClock(double freq)
        {
            return Math.Round(freq, FREQ_ROUND_DIGITS);
        }

        public static double LowerClock(double freq)
        {
            // Scales, floors and scales back, so 12.345 becomes 1234.5, then 1234, then 12.34.
            return Math.Floor(freq * FREQ_ROUND_COEFF) / FREQ_ROUND_COEFF;
        }

        public static double UpperClock(double freq)
        {
            // Scales, takes the ceiling and scales back, so 12.341 becomes 1234.1, then 1235, then
            // 12.35.
            return Math.Ceiling(freq * FREQ_ROUND_COEFF) / FREQ_ROUND_COEFF;
        }

        private static double GetRawDivider(double freq, double sysFreq)
        {
            // A target near zero or above the system clock falls back to a ratio of 1, which
            // avoids dividing by almost nothing.
            if (freq < FREQUENCY_TOLERANCE || freq > sysFreq + FREQUENCY_TOLERANCE)
            {
                return 1;
            }
            return sysFreq / freq;
        }

        public static int GetClosestIntegerDivider(double freq, double sysFreq, double minFreq, double maxFreq)
        {
            // Example: sysFreq 24000 and freq 7000 give a ratio of 3.43, which rounds to 3 and
            // yields 8000. With maxFreq 6000 the loop raises the divider to 4, giving 6000, and
            // returns 4.
            int divider = (int)Math.Round(GetRawDivider(freq, sysFreq));
            if (divider < 1)
                return 1;

            double rawFreq = sysFreq / divider;
            if (rawFreq > maxFreq + FREQUENCY_TOLERANCE)
            {
                // Frequency is over limit - increase divider
                do
                {
                    ++divider;
                    rawFreq = sysFreq / divider;
                } while (rawFreq > maxFreq + FREQUENCY_TOLERANCE);
            }
            else if (rawFreq < minFreq - FREQUENCY_TOLERANCE)
            {
                // Frequency is under limit - decrease divider
                do
                {
                    // Stops at 1, so the result can still be below minFreq when even the undivided
                    // clock is too slow.
                    if (divider <= 1)
                        break;
                    --divider;
                    rawFreq = sysFreq / divider;
                } while (rawFreq < minFreq - FREQUENCY_TOLERANCE);
            }
            return divider;
        }

        public static int GetClosestPowerOfTwoDivider(double freq, double sysFreq, double minFreq, double maxFreq)
        {
            // Rounds in log2 space, so a ratio of 3.43 gives a log of 1.78, which rounds to 2 and
            // yields a divider of 4.
            int power = (int)Math.Round(Math.Log(GetRawDivider(freq, sysFreq), 2));
            int divider = (int)Math.Round(Math.Pow(2, power));
            // An empty range (minFreq above maxFreq) has no valid divider, so 1 is returned at
            // once.
            if (divider < 1 || minFreq > maxFreq)
                return 1;

            double rawFreq = sysFreq / divider;
            if (rawFreq > maxFreq + FREQUENCY_TOLERANCE)
            {
                // Frequency is over max limit - increase divider
                do
                {
                    // increasing power of two
                    divider *= 2;
                    rawFreq = sysFreq / divider;
                } while (rawFreq > maxFreq + FREQUENCY_TOLERANCE);
            }
            else if (rawFreq < minFreq - FREQUENCY_TOLERANCE)
            {
                // Frequency is under limit - decrease divider
                do
                {
                    // decreasing power of two
                    if (divider <= 1)
                        break;
                    // Halving a power of two keeps it a power of two, and the check above stops it
                    // at 1.
                    divider /= 2;
                    rawFreq = sysFreq / divider;
                } while (rawFreq < minFreq - FREQUENCY_TOLERANCE);
            }
            return divider;
        }

        /// <summary>
        /// Lazily yields 1, 2, 4, … in ascending order. It skips dividers whose clock is still
        /// above maxFreq and stops at the first one below minFreq. For example, sysFreq 48000 with
        /// a range of 1000 to 12000 yields 4, 8, 16 and 32, then stops at 64 because 750 is too
        /// low.
        /// </summary>
        public static IEnumerable<int> GetPowerOfTwoDividers(double sysFreq, double minFreq, double maxFreq)
        {
            if (sysFreq <= FREQUENCY_TOLERANCE)
                yield break;

            //return allowed dividers
            for (int div = 1; ; div *= 2)
            {
                double rawFreq = sysFreq / div;
                if (rawFreq > maxFreq + FREQUENCY_TOLERANCE)
                    continue; //too big clock
                if (rawFreq < minFreq - FREQUENCY_TOLERANCE)
                    yield break; //too small clock
                yield return div;
            }
        }

        /// <summary>
        /// The range itself is checked first, so an inverted range reports the invalid-clock error
        /// even when freq would fit.
        /// </summary>
        public static CyCustErr CheckValidFreq(double freq, string clockName, double minFreq, double maxFreq)
        {
            if (minFreq > maxFreq)
            {
                return new CyCustErr(Resources.InvalidClockFmt, clockName);
            }
            if (freq < minFreq - FREQUENCY_TOLERANCE
                || freq > maxFreq + FREQUENCY_TOLERANCE)
            {
                return new CyCustErr(
                        Resources.ClockRangeFmt,
                        clockName,
                        CyClockUtils.FormatClockFrequency(minFreq),
                        CyClockUtils.FormatClockFrequency(maxFreq));
            }
            return CyCustErr.Ok;
        }

        public static String FormatClockFrequency(double clkFreq)
        {
            if (clkFreq >= 999.99) // This is rounded to NN.NN MHz and compared for >= 1000 kHz
            {
                // The value is rounded to five decimals in MHz before the "#.##" format is
                // applied, so 999.99 kHz becomes 0.99999 and prints as "1 MHz".
                double tempFreq = Math.Round(clkFreq / 1000, 5); //1 MHz = 1000 kHz
                    return string.Format(CultureInfo.InvariantCulture, "{0:#.##} MHz", tempFreq);
            }
            // The "#.##" format drops trailing zeros and a zero integer part, so 0.5 prints as ".5
            // kHz".
            return string.Format(CultureInfo.InvariantCulture, "{0:#.##} kHz", clkFreq);
        }
    }
} //namespace CapSense
