/*
 * Turns device information and the configured modulator clocks into allowed ranges for the
 * modulator, sense and Tx clocks, all in kHz. Setting DeviceId refreshes the feature flags and
 * every limit. SetCsdClockParams and SetCsxClockParams recompute only the sense or Tx limits,
 * which depend on the modulator clock and clock source. Pin counts start at -1 and change only
 * through a subclass override of QueryPinCounts.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CapSense_P4_v3_0
{
    public abstract class CyToolQueryBase : ICyToolQuery
    {
        /// <summary>
        /// GetAvailablePinsCount returns these values as they are, including -1.
        /// </summary>
        protected int m_csd0PinCount = -1;
        protected int m_csd1PinCount = -1;

        /// <summary>
        /// A value of -1 means not set, and the limit getters use these clocks only when they are
        /// positive.
        /// </summary>
        protected double m_csdModClk = -1;
        protected double m_csxModClk = -1;
        protected CyEClockSource m_snsClkSrc = CyEClockSource.Direct;
        protected CyEClockSource m_txClkSrc = CyEClockSource.Direct;

        protected CyDeviceInfo m_devInfo = new CyDeviceInfo();
        
        public ushort DeviceId
        {
            get { return m_devInfo.GetDeviceID(); }
            set
            {
                m_devInfo.SetDeviceID(value);
                // Changing the device overwrites all six limits, including any values set through
                // the public setters.
                UpdateDeviceInfo();
            }
        }

        public int BlockCount
        {
            get { return m_devInfo.BlockCount; }
        }

        public bool IsCsdV2
        {
            get { return m_devInfo.IsCsdV2; }
        }

        public double HfClkFreq
        {
            get { return m_devInfo.HfClkFreq; }
        }

        public bool IsSenseClockChained
        {
            get;
            set;
        }

        public bool IsCsxSupported
        {
            get;
            set;
        }

        public bool IsCsdV2SSC6to10
        {
            get;
            set;
        }

        #region Clock Limits
        internal const double CLKFREQ_UNKNOWN        = -1;
        internal const double MOD_CLK_FREQ_MIN       =  1000;    //  1   MHz
        internal const double MOD_CLK_FREQ_MAX_S0    = 16000;    // 16   MHz
        internal const double MOD_CLK_FREQ_MAX_CSDV1 = 24000;    // 24   MHz
        internal const double MOD_CLK_FREQ_MAX_CSDV2 = 48000;    // 48   MHz

        /// <summary>
        /// On CSDv2 this gives the sense clock floor; for example, 48000 / 128 = 375 kHz.
        /// </summary>
        internal const int SNS_CLK_DIV_MAX = 128;

        internal const double SNS_CLK_FREQ_MIN       =   100;    //  100 kHz
        internal const double SNS_CLK_FREQ_MAX_CSDV1 = 12000;    //   12 MHz
        internal const double SNS_CLK_FREQ_MAX_CSDV2 =  6000;    //    6 MHz

        /// <summary>
        /// For example, a 48000 kHz CSDv2 modulator gives a Tx floor of 48000 / 255 ≈ 188.2 kHz.
        /// </summary>
        internal const int TX_CLK_DIV_MAX = 255;

        internal const double TX_CLK_FREQ_MIN        = 100;
        internal const double TX_CLK_FREQ_MAX_CSDV1  = 300;      // 0.30 MHz
        internal const double TX_CLK_FREQ_MAX_CSDV2  = 3000;     // 3.00 MHz
        #endregion

        // VDDA value is used to calculate vref with configured vref_external.
        // This value is directly used for N12 cypinit validation and calculating 
        // maxVinp/minVinp value, but we do not have access to the schematic macro
        // to find out the VDDA value, so we have assumed VDDA to be 5 V.
        internal const double VDDA_FALLBACK = 5;
        public double VDDA { get; set; }

        public virtual void QueryPinCounts()
        {
        }

        /// <summary>
        /// On CSDv2 an unlisted sense source makes GetMinSenseClockDivider throw from this method.
        /// </summary>
        public void SetCsdClockParams(double csdModClk, CyEClockSource snsClkSrc)
        {
            m_csdModClk = csdModClk;
            m_snsClkSrc = snsClkSrc;

            MinSenseClockFreq = GetMinSenseClockFreq();
            MaxSenseClockFreq = GetMaxSenseClockFreq();
        }
        public void SetCsxClockParams(double csxModClk, CyEClockSource txClkSrc)
        {
            m_csxModClk = csxModClk;
            m_txClkSrc = txClkSrc;

            MinTxClockFreq = GetMinTxClockFreq();
            MaxTxClockFreq = GetMaxTxClockFreq();
        }

        public double MinModClockFreq { get; set; }
        public double MaxModClockFreq { get; set; }
        public double MinSenseClockFreq { get; set; }
        public double MaxSenseClockFreq { get; set; }
        public double MinTxClockFreq { get; set; }
        public double MaxTxClockFreq { get; set; }

        public int GetAvailablePinsCount(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0: return m_csd0PinCount;
                case CyECsdBlock.CSD1: return m_csd1PinCount;
                default: throw new ArgumentException("block");
            }
        }

        public virtual string GetComponentDirectory()
        {
            // Returns the directory of the assembly that defines CyCustomizer; subclasses may
            // override it.
            string dllPath = Assembly.GetAssembly(typeof(CyCustomizer)).Location;
            return Path.GetDirectoryName(dllPath);
        }

        #region private internal functions
        protected void UpdateDeviceInfo()
        {
            IsSenseClockChained = m_devInfo.IsPSoC4A || m_devInfo.IsCsdV2;
            IsCsxSupported      = !m_devInfo.IsPSoC4100;
            IsCsdV2SSC6to10     = m_devInfo.IsCsdV2_REF9P6UA_EN;

            MinModClockFreq     = GetMinModClockFreq();
            MaxModClockFreq     = GetMaxModClockFreq();
            MinSenseClockFreq   = GetMinSenseClockFreq();
            MaxSenseClockFreq   = GetMaxSenseClockFreq();
            MinTxClockFreq      = GetMinTxClockFreq();
            MaxTxClockFreq      = GetMaxTxClockFreq();
        }

        double GetMinModClockFreq()
        {
            return MOD_CLK_FREQ_MIN;
        }

        /// <summary>
        /// The ceiling depends on the device, with CSDv2 checked before S0, and is then capped by
        /// HfClkFreq divided by 2 on PSoC4A or by 1 otherwise. For example, CSDv2 with HfClkFreq
        /// 24000 gives min(48000, 24000) = 24000. An HfClkFreq of 0 or below leaves the ceiling
        /// unchanged.
        /// </summary>
        double GetMaxModClockFreq()
        {
            double maxModClkFreq;

            if (IsCsdV2)
            {
                maxModClkFreq = MOD_CLK_FREQ_MAX_CSDV2;
            }
            else if (m_devInfo.IsPSoC4S0)
            {
                maxModClkFreq = MOD_CLK_FREQ_MAX_S0;
            }
            else
            {
                maxModClkFreq = MOD_CLK_FREQ_MAX_CSDV1;
            }

            if (HfClkFreq > 0)
            {
                int prescaler = m_devInfo.IsPSoC4A ? 2 : 1;
                maxModClkFreq = Math.Min(maxModClkFreq, HfClkFreq / prescaler);
            }

            return maxModClkFreq;
        }

        /// <summary>
        /// Only CSDv2 raises the 100 kHz floor, to modClk / 128.
        /// </summary>
        double GetMinSenseClockFreq()
        {
            double outMinClkFreq = SNS_CLK_FREQ_MIN;

            if (IsCsdV2 && (m_csdModClk > 0))
            {
                outMinClkFreq = Math.Max(outMinClkFreq, m_csdModClk / SNS_CLK_DIV_MAX);
            }

            return outMinClkFreq;
        }

        /// <summary>
        /// The device ceiling is capped by modClk divided by the smallest divider for the source.
        /// For example, CSDv2 at 16000 kHz with a Direct source gives min(6000, 4000) = 4000.
        /// </summary>
        double GetMaxSenseClockFreq()
        {
            double outMaxClkFreq = IsCsdV2 ? SNS_CLK_FREQ_MAX_CSDV2 : SNS_CLK_FREQ_MAX_CSDV1;
            double outMaxClkFreqEx = CLKFREQ_UNKNOWN;

            if (m_csdModClk > 0)
            {
                outMaxClkFreqEx = m_csdModClk / GetMinSenseClockDivider(IsCsdV2, m_snsClkSrc);
            }

            if (outMaxClkFreqEx > 0)
            {
                outMaxClkFreq = Math.Min(outMaxClkFreq, outMaxClkFreqEx);
            }

            return outMaxClkFreq;
        }

        /// <summary>
        /// On CSDv2 an unlisted source throws ArgumentException; CSDv1 always returns 2.
        /// </summary>
        static int GetMinSenseClockDivider(bool isCsdV2, CyEClockSource snsClkSrc)
        {
            if (isCsdV2)
            {
                switch (snsClkSrc)
                {
                    case CyEClockSource.Direct: 
                    case CyEClockSource.PrsAuto: 
                    case CyEClockSource.Ssc2:
                    case CyEClockSource.Ssc3:
                    case CyEClockSource.Ssc4:
                    case CyEClockSource.Ssc5:
                    case CyEClockSource.Ssc6:
                    case CyEClockSource.Ssc7:
                    case CyEClockSource.Ssc9:
                    case CyEClockSource.Ssc10:
                        return 4;
                    case CyEClockSource.Prs8:
                    case CyEClockSource.Prs12:
                        return 2;
                    default: throw new ArgumentException("snsClkSrc");
                }
            }
            else
            {
                return 2;
            }
        }

        double GetMinTxClockFreq()
        {
            double outMinClkFreq = TX_CLK_FREQ_MIN;

            if (IsCsdV2 && (m_csxModClk > 0))
            {
                outMinClkFreq = Math.Max(outMinClkFreq, m_csxModClk / TX_CLK_DIV_MAX);
            }

            return outMinClkFreq;
        }

        /// <summary>
        /// Uses the same scheme as the sense maximum; for example, CSDv1 at 24000 kHz gives
        /// min(300, 12000) = 300.
        /// </summary>
        double GetMaxTxClockFreq()
        {
            double outMaxClkFreq = IsCsdV2 ? TX_CLK_FREQ_MAX_CSDV2 : TX_CLK_FREQ_MAX_CSDV1;
            double outMaxClkFreqEx = CLKFREQ_UNKNOWN;

            if (m_csxModClk > 0)
            {
                outMaxClkFreqEx = m_csxModClk / GetMinTxClockDivider(IsCsdV2, m_txClkSrc);
            }

            if (outMaxClkFreqEx > 0)
            {
                outMaxClkFreq = Math.Min(outMaxClkFreq, outMaxClkFreqEx);
            }

            return outMaxClkFreq;
        }

        static int GetMinTxClockDivider(bool isCsdV2, CyEClockSource txClkSrc)
        {
            if (isCsdV2)
            {
                return 4;
            }
            else
            {
                return 2;
            }
        }
        #endregion
    }
}
