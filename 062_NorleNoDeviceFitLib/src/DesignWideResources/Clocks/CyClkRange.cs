// Written from its callers (part 022's clock models and PLL solver): a clock's period with the
// accuracy of its frequency, as the range of periods the clock may run at.
using System;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>
    /// A nominal period (femtoseconds, as <see cref="CyFrequency.ToPeriodfs"/> gives) and the
    /// percentages by which the frequency may run slower (minus) or faster (plus).
    /// </summary>
    public class CyClkRange
    {
        public CyClkRange(double period, double minusPercent, double plusPercent)
        {
            Period = period;
            MinusPercent = minusPercent;
            PlusPercent = plusPercent;
        }

        public double Period { get; private set; }

        public double MinusPercent { get; private set; }

        public double PlusPercent { get; private set; }

        /// <summary>The period at the fastest frequency (nominal frequency plus PlusPercent).</summary>
        public double MinPeriod
        {
            get { return Period / (1.0 + PlusPercent / 100.0); }
        }

        /// <summary>The period at the slowest frequency (nominal frequency less MinusPercent).</summary>
        public double MaxPeriod
        {
            get { return Period / (1.0 - MinusPercent / 100.0); }
        }

        /// <summary>True when the period lies in the range.</summary>
        public bool Contains(double period)
        {
            return period >= MinPeriod && period <= MaxPeriod;
        }

        /// <summary>The nominal period is shorter than the limit (the clock runs faster than it).</summary>
        public bool IsFasterThanNominal(double period)
        {
            return Period < period;
        }

        /// <summary>The nominal period is longer than the limit.</summary>
        public bool IsSlowerThanNominal(double period)
        {
            return Period > period;
        }

        /// <summary>Only the fast edge of the range (nominal plus PlusPercent) crosses the limit.</summary>
        public bool IsFasterThanMin(double period)
        {
            return MinPeriod < period;
        }

        /// <summary>Only the slow edge of the range (nominal less MinusPercent) crosses the limit.</summary>
        public bool IsSlowerThanMax(double period)
        {
            return MaxPeriod > period;
        }

        /// <summary>
        /// Keeps the range's slowest and fastest periods and moves the nominal period so that the minus side
        /// becomes <paramref name="minusPercent"/> (the plus side takes the rest).
        /// </summary>
        public void AdjustFromMinus(double minusPercent)
        {
            double minPeriod = MinPeriod;
            Period = MaxPeriod * (1.0 - minusPercent / 100.0);
            MinusPercent = minusPercent;
            PlusPercent = (Period / minPeriod - 1.0) * 100.0;
        }

        /// <summary>As <see cref="AdjustFromMinus"/>, the plus side becoming <paramref name="plusPercent"/>.</summary>
        public void AdjustFromPlus(double plusPercent)
        {
            double maxPeriod = MaxPeriod;
            Period = MinPeriod * (1.0 + plusPercent / 100.0);
            PlusPercent = plusPercent;
            MinusPercent = (1.0 - Period / maxPeriod) * 100.0;
        }

        /// <summary>True when every period of the other range lies in this one.</summary>
        public bool Contains(CyClkRange other)
        {
            return other.MinPeriod >= MinPeriod && other.MaxPeriod <= MaxPeriod;
        }

        public bool IntersectsWith(CyClkRange other)
        {
            return other.MinPeriod <= MaxPeriod && other.MaxPeriod >= MinPeriod;
        }

        /// <summary>
        /// True when the range lies between the slowest period of <paramref name="min"/> and the
        /// fastest period of <paramref name="max"/>.
        /// </summary>
        public static bool RangeContains(CyClkRange min, CyClkRange max, CyClkRange range)
        {
            return range.MaxPeriod <= min.MaxPeriod && range.MinPeriod >= max.MinPeriod;
        }

        /// <summary>Of two upper limits, the one whose fastest frequency is the lower.</summary>
        public static CyClkRange Min(CyClkRange a, CyClkRange b)
        {
            return a.MinPeriod >= b.MinPeriod ? a : b;
        }

        /// <summary>
        /// The widest range around <paramref name="freq"/> that stays between the slowest period of
        /// <paramref name="min"/> and the fastest period of <paramref name="max"/>.
        /// </summary>
        public static CyClkRange CreateMaxLegalRange(CyFrequency freq, CyClkRange min, CyClkRange max)
        {
            double period = freq.ToPeriodfs();
            double minusPercent = (1.0 - period / min.MaxPeriod) * 100.0;
            double plusPercent = (period / max.MinPeriod - 1.0) * 100.0;
            return new CyClkRange(period, minusPercent, plusPercent);
        }

        /// <summary>The frequencies from the slowest of <paramref name="min"/> to the fastest of <paramref name="max"/>.</summary>
        public static string RangeToString(CyClkRange min, CyClkRange max)
        {
            return string.Format("{0} - {1}", CyFrequency.PeriodToFreq(min.MaxPeriod), CyFrequency.PeriodToFreq(max.MinPeriod));
        }

        /// <summary>The nominal frequency and its accuracy: one figure when both sides are equal.</summary>
        public string ToStringSimple()
        {
            if (MinusPercent == PlusPercent && MinusPercent != 0.0)
            {
                return string.Format("{0} \u00b1{1}%", CyFrequency.PeriodToFreq(Period), PlusPercent.ToString("0.###"));
            }
            return ToString();
        }

        /// <summary>The range as the clock messages give it (the frequency with its minus and plus percentages).</summary>
        public string ToStringErrMsgFormat()
        {
            return ToStringSimpleErrorMsgFormat("0.###", "0.###");
        }

        /// <summary>The nominal frequency in <paramref name="freqFormat"/> and the percentages in <paramref name="percentFormat"/>.</summary>
        public string ToStringSimpleErrorMsgFormat(string freqFormat, string percentFormat)
        {
            return string.Format("{0} (-{1}%, +{2}%)", FormatFreq(Period, freqFormat),
                MinusPercent.ToString(percentFormat), PlusPercent.ToString(percentFormat));
        }

        /// <summary>The slowest to fastest frequency of the range.</summary>
        public string ToStringRangeOnly()
        {
            return string.Format("{0} - {1}", FormatFreq(MaxPeriod, "0.###"), FormatFreq(MinPeriod, "0.###"));
        }

        /// <summary>The nominal frequency and the slowest to fastest frequency of the range.</summary>
        public string ToStringFreqAndRangeOnly(string freqFormat, string rangeFormat)
        {
            return string.Format("{0} ({1} - {2})", FormatFreq(Period, freqFormat), FormatFreq(MaxPeriod, rangeFormat),
                FormatFreq(MinPeriod, rangeFormat));
        }

        private static string FormatFreq(double period, string format)
        {
            CyFrequency freq = CyFrequency.PeriodToFreq(period);
            string unit;
            CyFrequency.TryConvertUnitToString(freq.Unit, out unit);
            return freq.FreqValue.ToString(format) + " " + unit;
        }

        public override string ToString()
        {
            CyFrequency freq = CyFrequency.PeriodToFreq(Period);
            if (MinusPercent == 0.0 && PlusPercent == 0.0)
            {
                return freq.ToString();
            }
            return string.Format("{0} (-{1}%, +{2}%)", freq, MinusPercent.ToString("0.###"), PlusPercent.ToString("0.###"));
        }
    }
}
