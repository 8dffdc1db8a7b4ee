using System.Collections.Generic;
using System.Diagnostics;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// HFCLK-based clock divider and frequency calculator. All frequencies here are in kHz; for
    /// example, SENSE_CLK_FREQ_TARGET of 3e3 is 3 MHz.
    /// </summary>
    [DebuggerDisplay("HFCLK={HfClk}")]
    public class CyClock
    {
        #region Constants

        /// <summary>
        /// A very small number used in floating point to determine the maximum
        /// diference between two floats to be considered equal.
        /// </summary>
        public const double CLK_EPSILON = 1e-5;

        /// <summary>
        /// 1MHz is 1000kHz.
        /// </summary>
        public const double KHZ_IN_1_MHZ = 1000d;

        /// <summary>
        /// 1 millisecond is 1000 microseconds.
        /// </summary>
        public const int USEC_IN_MSEC = 1000;

        /// <summary>
        /// An invalid clock frequency.
        /// </summary>
        public const int CLK_FREQ_UNKNOWN = -1;

        /// <summary>
        /// The possible number of modulator clocks can be between 1 and 4.
        /// </summary>
        public const int MOD_CLK_FREQ_COUNT = 4;

        /// <summary>
        /// The number of digits after decimal separator.
        /// </summary>
        public const int FREQ_ROUND_DIGITS = 2;

        /// <summary>
        /// CSDv1 always has a 2x chain divider before sense clocks.
        /// </summary>
        private const int CLK_CHAIN_DIVIDER_V1 = 2;

        /// <summary>
        /// CSDv2 always has a 1x chain divider before sense clocks.
        /// </summary>
        private const int CLK_CHAIN_DIVIDER_V2 = 1;

        /// <summary>
        /// Minimum divider allowed for sense clocks in CSDv1 widgets.
        /// </summary>
        public const int MIN_SNS_CLK_DIVIDER_CSDV1 = 2;

        /// <summary>
        /// Minimum divider allowed for sense clocks in widgets with CSDv2 pipeline or CSDv2
        /// and Spread Spectrum disabled.
        /// </summary>
        public const int MIN_SNS_CLK_DIVIDER_CSDV2_PRS = 2;

        /// <summary>
        /// Minimum divider allowed for sense clocks in widgets with CSDv2 and Spread
        /// Spectrum enabled.
        /// </summary>
        public const int MIN_SNS_CLK_DIVIDER_CSDV2_SSC = 4;

        /// <summary>
        /// Minimum divider allowed for tx clocks in CSDV1 widgets.
        /// </summary>
        public const int MIN_TX_CLK_DIVIDER_CSDV1 = 2;

        /// <summary>
        /// Minimum divider allowed for tx clocks in CSDV2 widgets.
        /// </summary>
        public const int MIN_TX_CLK_DIVIDER_CSDV2 = 4;

        /// <summary>
        /// Default sense clock frequency.
        /// </summary>
        public const double SENSE_CLK_FREQ_TARGET = 3e3;

        #region Fallback Divider values

        /// <summary>
        /// These dividers are returned when HFCLK is unknown or the requested frequency is not
        /// positive, so callers always get a usable divider.
        /// </summary>
        public const int MOD_CLK_DIV_FALLBACK = 2;
        public const int SNS_CLK_DIV_FALLBACK = 4;
        public const int TX_CLK_DIV_FALLBACK = 40;

        #endregion Fallback Divider values

        #endregion Constants

        #region Private members

        /// <summary>
        /// Tool query instance.
        /// </summary>
        private readonly ICyToolQuery m_toolQuery;

        /// <summary>
        /// The frequency of the HFCLK.
        /// </summary>
        private readonly double m_hfClk;

        #endregion Private members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CyClock class.
        /// </summary>
        /// <param name="query">Reference to the tool query instance.</param>
        public CyClock(ICyToolQuery query)
        {
            m_toolQuery = query;
            // HFCLK is rounded to 2 decimals once, so every derived frequency and every equality
            // check uses the same value.
            m_hfClk = System.Math.Round(query.HfClkFreq, FREQ_ROUND_DIGITS);
        }

        #endregion Constructor

        #region Properties
        
        /// <summary>
        /// Gets the HFCLK.
        /// </summary>
        public double HfClk
        {
            get 
            { 
                return m_hfClk; 
            }
        }

        /// <summary>
        /// Gets a value indicating whether HFCLK is known.
        /// </summary>
        public bool IsHfClkKnown
        {
            get 
            { 
                // A zero or negative HFCLK, including CLK_FREQ_UNKNOWN, counts as unknown.
                return m_hfClk > 0; 
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the chain divider before sense clocks for sense frequency calculation.
        /// </summary>
        public static int GetChainDivider(bool isCsdV2)
        {
            // Since the clock tree can only output clocks up
            // to 67 MHz, if we chain the sense clocks, then
            // CSD V1 always have a 2x chain divider, while
            // CSD V2 always has 1x.
            if (isCsdV2)
            {
                return CLK_CHAIN_DIVIDER_V2;
            }
            return CLK_CHAIN_DIVIDER_V1;
        }

        /// <summary>
        /// Gets the chain divider before sense clocks for sense frequency calculation.
        /// </summary>
        public int GetChainDivider()
        {   
            // This reads IsCsdV2 from the tool query on each call instead of caching it.
            return GetChainDivider(m_toolQuery.IsCsdV2);
        }

        /// <summary>
        /// Gets the chain divider before sense clocks for sense frequency calculation.
        /// </summary>
        public int GetModClockChainDivider(double modClockFreq)
        {
            // When sense clocks are chained after the modulator clock, the effective divider is
            // the base chain divider times the modulator divider. For example, CSDv1 with 2 and a
            // modulator divider of 4 gives 8.
            var chainDivider = this.GetChainDivider();
            if (m_toolQuery.IsSenseClockChained)
            {
                // Chain modulator clock to sense clock for calculating
                var modClkDivider = GetModClockDivider(modClockFreq);
                chainDivider *= modClkDivider;
            }
            return chainDivider;
        }

        #region Divider calculation routines

        /// <summary>
        /// Calculate modulator clock frequency from input modulator clock.
        /// </summary>
        /// <param name="modClkFreq">Target Modulator clock input frequency.</param>
        /// <returns>Modulator clock divider.</returns>
        public int GetModClockDivider(double modClkFreq)
        {
            if (IsHfClkKnown && modClkFreq > 0)
            {
                return CyClockUtils.GetClosestPowerOfTwoDivider(modClkFreq, m_hfClk,
                    m_toolQuery.MinModClockFreq, m_toolQuery.MaxModClockFreq);
            }
            // Return fallback default modulator clock divider
            return MOD_CLK_DIV_FALLBACK;
        }

        /// <summary>
        /// Calculate sense clock frequency.
        /// </summary>
        /// <param name="snsClkFreq">Input Sense clock frequency.</param>
        /// <param name="chainDivider">Divider before sense clock divider.</param>
        /// <returns>Sense clock divider.</returns>
        public int GetSenseClockDivider(double snsClkFreq, int chainDivider)
        {
            // The sense clock can be chained or not. In the case of clocks chained this
            // divider applies on top of the modulator clock divider.
            if (IsHfClkKnown && snsClkFreq > 0 && chainDivider >= CLK_CHAIN_DIVIDER_V2)
            {
                // The sense divider is computed against the already-divided clock. For example, an
                // HFCLK of 24000 with a chain divider of 8 gives 3000 kHz as the source.
                var chainSysFreq = m_hfClk / chainDivider;
                return CyClockUtils.GetClosestPowerOfTwoDivider(snsClkFreq, chainSysFreq,
                    m_toolQuery.MinSenseClockFreq, m_toolQuery.MaxSenseClockFreq);
            }
            // Return fallback default sense clock divider
            return SNS_CLK_DIV_FALLBACK;
        }

        /// <summary>
        /// Calculate TX clock frequency.
        /// </summary>
        /// <param name="txClkFreq">Target Tx clock frequency.</param>
        /// <param name="chainDivider">Divider before sense clock divider.</param>
        /// <returns>Tx clock divider.</returns>
        public int GetTxClockDivider(double txClkFreq, int chainDivider)
        {
            // The tx clock can be chained or not. In the case of clocks chained this
            // divider applies on top of the modulator clock divider.
            if (IsHfClkKnown && txClkFreq > 0 && chainDivider >= CLK_CHAIN_DIVIDER_V2)
            {
                var chainSysFreq = m_hfClk / chainDivider;
                // Unlike the sense clock, the TX divider may be any integer, not only a power of
                // two.
                return CyClockUtils.GetClosestIntegerDivider(txClkFreq, chainSysFreq,
                    m_toolQuery.MinTxClockFreq, m_toolQuery.MaxTxClockFreq);
            }
            // Return fallback default TX clock divider
            return TX_CLK_DIV_FALLBACK;
        }
        #endregion

        
         #region Modulator clock methods

        /// <summary>
        /// Gets the prefered CSD sense clock frequency.
        /// </summary>
        /// <remarks>If the HFCLK is unknown or the dontcares are contradictory the return value is -1</remarks>
        /// <returns>The default CSD sense clock frequency otherwise -1.</returns>
        public double GetDefaultSenseClockFreq()
        {
            // This keeps -1 when HFCLK is unknown or no suggested frequency falls within range.
            double defaultSnsFreq = CLK_FREQ_UNKNOWN;
            if (IsHfClkKnown)
            {
                var minDiff = double.MaxValue;
                // We don't use the dividers to enumerare because we need the actual frequency.
                // This function doesn't have a BuildPropertyInfo (NorleNo) parameter to
                // calculate the actual clock frequencies like other methods.
                foreach (var snsFreq in GetSuggestedSenseClockFreqs())
                {
                    var freq = (double)snsFreq;
                    var dv = System.Math.Abs(freq - CyClock.SENSE_CLK_FREQ_TARGET);
                    // Using <= means that on a tie, the later candidate wins. Later dividers are
                    // larger, so the lower frequency is chosen.
                    if (dv <= minDiff)
                    {
                        minDiff = dv;
                        defaultSnsFreq = freq;
                    }
                }
            }
            return defaultSnsFreq;
        }

        /// <summary>
        /// Gets a list of suggested modulator clock frequencies that paired with the
        /// HFCLK frequency produce clock dividers that are a power of 2 and satisfy
        /// modulator clock frequency requirements for gargage filtering.
        /// </summary>
        /// <returns>A list of suggested modulator clock frequencies.</returns>
        public IEnumerable<double> GetSuggestedModClockFreqs()
        {
            // This yields at most MOD_CLK_FREQ_COUNT frequencies, the highest ones within range,
            // because the dividers are enumerated in ascending order.
            var dividers = CyClockUtils.GetPowerOfTwoDividers(m_hfClk,
                m_toolQuery.MinModClockFreq, m_toolQuery.MaxModClockFreq);
            var retCount = 0;
            foreach (var divider in dividers)
            {
                if (divider >= CLK_CHAIN_DIVIDER_V2)
                {
                    var modClkFreq = m_hfClk / divider;
                    // This is rounded to 2 decimals to match the rounded HFCLK. For example, 24000
                    // / 8 gives 3000.
                    yield return System.Math.Round(modClkFreq, FREQ_ROUND_DIGITS);                    
                    // The count only advances for dividers that passed the filter.
                    if (++retCount >= MOD_CLK_FREQ_COUNT)
                    {
                        break;
                    }
                }
            }
        }
        #endregion

        #region Sense clock methods
        /// <summary>
        /// Gets a list of suggested sense clock frequencies that paired with the check
        /// clock frequency produce clock dividers that are a power of 2 and satisfy sense
        /// clock frequency requirements.
        /// </summary>
        /// <returns>A list of suggested sense clock frequencies.</returns>
        public IEnumerable<double> GetSuggestedSenseClockFreqs()
        {
            var dividers = CyClockUtils.GetPowerOfTwoDividers(m_hfClk,
                m_toolQuery.MinSenseClockFreq, m_toolQuery.MaxSenseClockFreq);
            foreach (var divider in dividers)
            {
                if (divider >= CLK_CHAIN_DIVIDER_V2)
                {
                    var snsClkFreq = m_hfClk / divider;
                    yield return System.Math.Round(snsClkFreq, FREQ_ROUND_DIGITS);
                }
            }
        }
        #endregion

        #region TX clock methods
        /// <summary>
        /// Generator method to get suggested TX clock frequencies.
        /// This method will in guarantee that when these frequencies will be chained with the
        /// sense clock, the resulting TX clock divider would be a nice integer number greater
        /// or equal than 2.
        /// </summary> 
        /// <remarks> This method doesn't check if the value is within the acceptable range.
        /// It's up to the client code to do that.</remarks>       
        /// <returns>A list of suggested TX clock frequencies.</returns>
        private IEnumerable<double> GetSuggestedTxClockFreqsInternal()
        {
            // Candidates are in kHz. The last one reuses SENSE_CLK_FREQ_TARGET as the 3000 kHz
            // value.
            yield return 100.0; // 100 KHz - Default value
            yield return 300.0; // 300 KHz
            
            // CSDv2 supports higher sense clock frequency
            if (m_toolQuery.IsCsdV2)
            {
                yield return KHZ_IN_1_MHZ; // 1000 KHz
                yield return SENSE_CLK_FREQ_TARGET; // 3000 KHz (3MHZ)
            }
        }

        /// <summary>
        /// Generator method to enumerate TX clock suggested values.
        /// This method only returns frequency values withing the TX clock frequency range.
        /// </summary>
        /// <returns>The next valid Tx clock frequency.</returns>
        public IEnumerable<double> GetSuggestedTxClockFreqs()
        {
            foreach (var itemTxFreq in GetSuggestedTxClockFreqsInternal())
            {
                var txFreq = (double)itemTxFreq;
                // The range is inclusive, with an epsilon tolerance so that rounded bounds still
                // match.
                if (txFreq >= m_toolQuery.MinTxClockFreq - CLK_EPSILON &&
                    txFreq <= m_toolQuery.MaxTxClockFreq + CLK_EPSILON)
                {
                    yield return txFreq;
                }
            }
        }
        #endregion TX clock methods

        #endregion
    }
}
