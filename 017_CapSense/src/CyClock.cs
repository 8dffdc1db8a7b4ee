using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace CapSense
{
    /// <summary>
    /// CyClock class has helper methods for clocks and clock dividers.
    /// </summary>
    [DebuggerDisplay("HFCLK={HfClk}")]
    public class CyClock
    {
        // Common constants
        public const double CLK_EPSILON = 1E-5;
        /// <summary>
        /// Frequencies in this class are in kHz; this converts 1 MHz to kHz.
        /// </summary>
        public const double KHZ_IN_1_MHZ = 1E3;
        public const int USEC_IN_MSEC = 1000;
        public const int CLK_FREQ_UNKNOWN = -1;
        public const int MOD_CLK_FREQ_COUNT = 4;  // Number of MODCLK frequencies supported

        // The chain divider constants
        private const int CLK_CHAIN_DIVIDER_V1 = 2;
        private const int CLK_CHAIN_DIVIDER_V2 = 1;

        // The divider for Sense clock = 2 is not intuitive (Sense clock should work mostly with dividers <= 4). 
        // Keep same behavior in CDT-76775.
        public const int MIN_SNS_CLK_DIVIDER_CSDV1 = 2;
        public const int MIN_SNS_CLK_DIVIDER_CSDV2 = 4;

        public const int MIN_CSX_TX_CLK_DIVIDER_CSDV1 = 2;
        public const int MIN_CSX_TX_CLK_DIVIDER_CSDV2 = 4;

        public const int MIN_ISX_TX_CLK_DIVIDER_CSDV1 = 2;
        public const int MIN_ISX_TX_CLK_DIVIDER_CSDV2 = 4;

        public const double SENSE_CLK_FREQ_TARGET = 3000; // Target Sense Clock frequency, in kHz

        public const int MOD_CLK_DIV_FALLBACK = 2;
        public const int SNS_CLK_DIV_FALLBACK = 4;
        // Fallback TX clock divider used to get fallback TX clock frequency
        public const int TX_CLK_DIV_FALLBACK = 40;

        readonly CyToolQuery m_toolQuery;
        readonly double m_hfClk;

        /// <summary>
        /// Initializes a new instance of the CyClock class.
        /// </summary>
        /// <param name="query">The CyToolQuery object used to get information about
        /// current device and clocking.</param>
        public CyClock(CyToolQuery query)
        {
            m_toolQuery = query;
            // Rounding once here keeps all derived frequencies and dividers consistent; a zero or
            // negative result marks the clock as unknown.
            m_hfClk = CyClockUtils.RoundClock(query.HfClkFreq); // [CDT-86660] rounding
        }

        /// <summary>
        /// Gets the frequency of the HF Clock, in kHz
        /// </summary>
        public double HfClk { get { return m_hfClk; } }

        /// <summary>
        /// Gets whether the HF Clock is known or not.
        /// </summary>
        public bool IsHfClkKnown { get { return m_hfClk > 0; } }

        /// <summary>
        /// Gets the chain divider.
        /// </summary>
        /// <param name="isCsdV2">if set to <c>true</c>, the CSD V2 divider is returned.</param>
        /// <returns></returns>
        public static int GetChainDivider(bool isCsdV2)
        {
            return isCsdV2
                ? CLK_CHAIN_DIVIDER_V2
                : CLK_CHAIN_DIVIDER_V1;
        }

        /// <summary>
        /// Gets the chain divider.
        /// </summary>
        /// <returns>An integer value</returns>
        public int GetChainDivider()
        {
            return GetChainDivider(m_toolQuery.IsCsdV2);
        }

        /// <summary>
        /// When the sense clock is chained, the modulator divider multiplies in; for example, a
        /// chain divider of 2 and a modulator divider of 4 give 8.
        /// </summary>
        public int GetModClockChainDivider(double modClockFreq)
        {
            // Common divider
            int chainDivider = GetChainDivider();

            // Optional modulator clock divider
            if (m_toolQuery.IsSenseClockChained == true)
            {
                int modClockDivider = GetModClockDivider(modClockFreq);
                chainDivider *= modClockDivider;
            }

            return chainDivider;
        }

        public int GetModClockDivider(double modClkFreq)
        {
            // Without a known HF clock or a positive request, the fixed fallback divider is used.
            if (IsHfClkKnown && modClkFreq > 0)
            {
                return CyClockUtils.GetClosestPowerOfTwoDivider(modClkFreq, m_hfClk, m_toolQuery.MinModClockFreq, m_toolQuery.MaxModClockFreq);
            }

            return MOD_CLK_DIV_FALLBACK;
        }

        public int GetSenseClockDivider(double snsClkFreq, int chainDivider)
        {
            // The sense clock is derived from HF clock divided by the chain divider; for example,
            // 24000 kHz with chain divider 2 gives a 12000 kHz reference.
            if (IsHfClkKnown && snsClkFreq > 0 && chainDivider >= 1)
            {
                double fRef = m_hfClk / chainDivider;
                return CyClockUtils.GetClosestPowerOfTwoDivider(snsClkFreq, fRef, m_toolQuery.MinSenseClockFreq, m_toolQuery.MaxSenseClockFreq);
            }

            return SNS_CLK_DIV_FALLBACK;
        }

        /// <summary>
        /// Gets the CSX clock divider.
        /// </summary>
        /// <param name="txClkFreq">The TX clock frequency, in kHz.</param>
        /// <param name="chainDivider">The chain divider.</param>
        /// <returns></returns>
        public int GetCsxTxClockDivider(double txClkFreq, int chainDivider)
        {
            // TX dividers may be any integer, unlike the sense and modulator dividers, which are
            // powers of two.
            if (IsHfClkKnown && txClkFreq > 0 && chainDivider >= 1)
            {
                double fRef = m_hfClk / chainDivider;

                return CyClockUtils.GetClosestIntegerDivider(txClkFreq, fRef, m_toolQuery.MinCsxTxClockFreq, m_toolQuery.MaxCsxTxClockFreq);
            }

            return TX_CLK_DIV_FALLBACK;
        }

        /// <summary>
        /// Gets the ISX clock divider.
        /// </summary>
        /// <param name="txClkFreq">The TX clock frequency, in kHz.</param>
        /// <param name="chainDivider">The chain divider.</param>
        /// <returns></returns>
        public int GetIsxTxClockDivider(double txClkFreq, int chainDivider)
        {
            if (IsHfClkKnown && txClkFreq > 0 && chainDivider >= 1)
            {
                double fRef = m_hfClk / chainDivider;

                return CyClockUtils.GetClosestIntegerDivider(txClkFreq, fRef, m_toolQuery.MinIsxTxClockFreq, m_toolQuery.MaxIsxTxClockFreq);
            }

            return TX_CLK_DIV_FALLBACK;
        }

        /// <summary>
        /// Gets the default Sense clock frequency.
        /// </summary>
        /// <returns></returns>
        public double GetDefaultSenseClockFreq()
        {
            // Stays at -1 when the HF clock is unknown or no divider fits the limits.
            double ret = CLK_FREQ_UNKNOWN;

            if (IsHfClkKnown == true)
            {
                double minDiff = Double.MaxValue;
                foreach (double freq in GetSuggestedSenseClockFreqs())
                {
                    double diff = Math.Abs(freq - SENSE_CLK_FREQ_TARGET);
                    // Using <= means that on a tie, the later frequency in the list wins; for
                    // example, with both 2000 and 4000 one kHz away from 3000... the last one
                    // checked is kept.
                    if (diff <= minDiff)
                    {
                        minDiff = diff;
                        ret = freq;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the suggested modulator clock frequencies.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<double> GetSuggestedModClockFreqs()
        {
            // Only the first MOD_CLK_FREQ_COUNT valid dividers are turned into suggestions.
            IEnumerable<int> frequencyDividers = CyClockUtils.GetPowerOfTwoDividers(m_hfClk, m_toolQuery.MinModClockFreq, m_toolQuery.MaxModClockFreq);
            int count = 0;
            foreach (int div in frequencyDividers)
            {
                // Dividers below 1 are skipped so the result never exceeds the HF clock and never
                // divides by zero.
                if (div >= 1)
                {
                    double unRoundedValue = m_hfClk / div;
                    // Rounding removes division noise, so that 24000/3 shows a clean value instead
                    // of a long decimal.
                    yield return CyClockUtils.RoundClock(unRoundedValue); // [CDT-86473] Round suggested frequency values to remove epsilon errors

                    count++;
                    if (count >= MOD_CLK_FREQ_COUNT)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the suggested sense clock frequencies.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<double> GetSuggestedSenseClockFreqs()
        {
            // Loop through each power of 2 divider within the sense clock limits.
            IEnumerable<int> frequencyDividers = CyClockUtils.GetPowerOfTwoDividers(m_hfClk, m_toolQuery.MinSenseClockFreq, m_toolQuery.MaxSenseClockFreq);
            foreach (int div in frequencyDividers)
            {
                if (div >= 1)
                {
                    double unRoundedValue = m_hfClk / div;
                    yield return CyClockUtils.RoundClock(unRoundedValue);  // [CDT-86473] Round suggested frequency values to remove epsilon errors
                }
            }
        }

        /// <summary>
        /// Returns the internal list of suggested CSX clock frequencies, in kHz.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<double> GetSuggestedCsxTxClockFreqsInternal()
        {
            // Fixed TX candidates in kHz; the 1 MHz and 3 MHz options are only offered on CSD V2.
            yield return 100.0;
            yield return 300.0;
            if (m_toolQuery.IsCsdV2 == true)
            {
                yield return KHZ_IN_1_MHZ;
                yield return SENSE_CLK_FREQ_TARGET;
            }
        }

        /// <summary>
        /// Returns the suggested CSX clock frequencies.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<double> GetSuggestedCsxTxClockFreqs()
        {
            // Get internal values
            IEnumerable<double> internalValues = GetSuggestedCsxTxClockFreqsInternal();

            // Apply limits
            foreach (double val in internalValues)
            {
                // The epsilon allows a candidate that is equal to a limit but differs from it only
                // by floating-point noise.
                bool isWithinMinMax = (val >= (m_toolQuery.MinCsxTxClockFreq - CLK_EPSILON) &&
                    val <= (m_toolQuery.MaxCsxTxClockFreq + CLK_EPSILON));

                if (isWithinMinMax == true)
                {
                    yield return val;
                }
            }

            yield break;
        }

        /// <summary>
        /// Returns the internal list of suggested ISX clock frequencies, in kHz.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<double> GetSuggestedIsxTxClockFreqsInternal()
        {
            yield return 100.0;
            yield return 300.0;
            if (m_toolQuery.IsCsdV2 == true)
            {
                yield return KHZ_IN_1_MHZ;
                yield return SENSE_CLK_FREQ_TARGET;
            }
        }

        /// <summary>
        /// Returns the suggested ISX clock frequencies.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<double> GetSuggestedIsxTxClockFreqs()
        {
            // Get internal values
            IEnumerable<double> internalValues = GetSuggestedIsxTxClockFreqsInternal();

            // Apply limits
            foreach (double val in internalValues)
            {
                // Same tolerance rule as the CSX list, checked against the ISX limits.
                bool isWithinMinMax = (val >= (m_toolQuery.MinIsxTxClockFreq - CLK_EPSILON) &&
                    val <= (m_toolQuery.MaxIsxTxClockFreq + CLK_EPSILON));

                if (isWithinMinMax == true)
                {
                    yield return val;
                }
            }

            yield break;
        }
    }
}
