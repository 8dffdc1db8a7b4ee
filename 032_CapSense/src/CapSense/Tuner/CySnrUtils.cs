/*
 * Statistics over raw counts used by CySnrData: mean, peak-to-peak range, RMS deviation and spike
 * trimming. Each statistic gives 0 for empty input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CapSense.Tuner
{
    public static class CySnrUtils
    {
        public static double CalculateMeanValue(IEnumerable<ushort> values)
        {
            double sum = 0;
            int count = 0;

            foreach (ushort raw in values)
            {
                sum += raw;
                count++;
            }

            if (count > 0)
            {
                return sum / count;
            }
            else
            {
                return 0;
            }
        }
        public static double CalculatePeakToPeakValue(IEnumerable<ushort> noiseRawCounts)
        {
            bool isSet = false;

            ushort min = 65535;
            ushort max = 0;

            foreach (ushort raw in noiseRawCounts)
            {
                isSet = true;

                if (raw < min)
                {
                    min = raw;
                }

                if (raw > max)
                {
                    max = raw;
                }
            }

            // The ushort operands are promoted to int, so the difference cannot wrap; {100, 103,
            // 98} gives 5.
            return isSet ? (max - min) : 0;
        }

        public static double CalculateRmsValue(IEnumerable<ushort> values, double mean)
        {
            double sumSquares = 0;
            int count = 0;

            foreach (ushort raw in values)
            {
                double pow = raw - mean;
                sumSquares += pow * pow;
                count++;
            }

            if (count > 0)
            {
                // Divides by the sample count, not the count minus one: {1, 3} around a mean of 2
                // gives 1.
                return Math.Sqrt(sumSquares / count);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Removes the spikeLimit largest and the spikeLimit smallest samples and keeps the order
        /// of the rest; {5, 1, 9, 3} with a limit of 1 gives {5, 3}. An input shorter than twice
        /// the limit passes through unchanged, and an input of exactly twice the limit leaves
        /// nothing.
        /// </summary>
        public static IEnumerable<ushort> FilterSpikes(IEnumerable<ushort> signal, int spikeLimit)
        {
            LinkedList<ushort> liked = new LinkedList<ushort>(signal);

            if (liked.Count >= spikeLimit * 2)
            {
                for (int i = 0; i < spikeLimit; i++)
                {
                    ushort max = liked.Max();
                    // Remove drops only the first occurrence, so duplicate extremes are removed
                    // one per pass.
                    liked.Remove(max);

                    ushort min = liked.Min();
                    liked.Remove(min);
                }
            }

            return liked;
        }
    }
}
