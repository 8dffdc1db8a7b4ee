namespace CapSense
{
    public abstract class CyToolQuery
    {
        /// <summary>
        /// All frequencies here are in kHz. The -1 fields below mean "not set yet" and are ignored
        /// by the range calculations until a positive value is supplied.
        /// </summary>
        internal const double CLKFREQ_UNKNOWN = -1.0;
        internal const double MOD_CLK_FREQ_MIN = 1000.0;
        internal const double MOD_CLK_FREQ_ISX_MIN = 24000.0;
        internal const double MOD_CLK_FREQ_MAX_S0 = 16000.0;
        internal const double MOD_CLK_FREQ_MAX_CSDV1 = 24000.0;
        internal const double MOD_CLK_FREQ_MAX_S8CSDV2 = 48000.0;
        internal const double MOD_CLK_FREQ_MAX_S40CSDV2 = 50000.0;
        internal const int SNS_CLK_DIV_MAX = 1024;
        internal const double SNS_CLK_FREQ_MIN = 45.0;
        internal const double SNS_CLK_FREQ_MAX_CSDV1 = 12000.0;
        internal const double SNS_CLK_FREQ_MAX_CSDV2 = 6000.0;
        internal const int CSX_TX_CLK_DIV_MAX = 1024;
        internal const double CSX_TX_CLK_FREQ_MIN = 45.0;
        internal const double CSX_TX_CLK_FREQ_MAX_CSDV1 = 300.0;
        internal const double CSX_TX_CLK_FREQ_MAX_CSDV2 = 3000.0;
        internal const int ISX_TX_CLK_DIV_MAX = 1024;
        internal const double ISX_TX_CLK_FREQ_MIN = 45.0;
        internal const double ISX_TX_CLK_FREQ_MAX_CSDV1 = 300.0;
        internal const double ISX_TX_CLK_FREQ_MAX_CSDV2 = 3000.0;
        internal const double VDDA_FALLBACK = 5.0;

        protected CyDeviceInfo m_devInfo = new CyDeviceInfo();
        protected int m_csd0PinCount = -1;
        protected int m_csd1PinCount = -1;
        protected double m_csdModClk = -1.0;
        protected double m_csxModClk = -1.0;
        protected double m_isxModClk = -1.0;
        protected CyEClockSource m_snsClkSrc;
        protected CyEClockSource m_csxTxClkSrc;

        /// <summary>
        /// Gets the directory of the component.
        /// </summary>
        /// <returns>Component directory.</returns>
        public abstract string GetComponentDirectory();

        /// <summary>
        /// Device ID.
        /// </summary>
        public ushort DeviceId { get { return m_devInfo.GetDeviceID(); } }
        /// <summary>
        /// Native clock frequency of the device.
        /// </summary>
        public ushort HwClock { get { return m_devInfo.GetHwClock(); } }
        /// <summary>
        /// Gets available number of blocks for the device.
        /// </summary>
        public int BlockCount { get { return m_devInfo.BlockCount; } }
       /// <summary>
        /// Gets whether this is CSDv2 device.
        /// </summary>
        public bool IsCsdV2 { get { return m_devInfo.IsCsdV2; } }
        /// <summary>
        /// Gets whether this is CSDv2 die (223187).
        /// </summary>
        public bool IsCsdv2Die { get { return m_devInfo.IsCsdV2Die; } }
       /// <summary>
        /// Gets whether this is CSDv1.
        /// </summary>
        public bool IsCsdV1Ver1 { get { return m_devInfo.IsPSoC4A; } }
        /// <summary>
        /// Gets whether this is PSoC4A-S3 device.
        /// </summary>
        public bool IsPSoC4AS3 { get { return m_devInfo.IsPSoC4AS3; } }

        public double HfClkFreq { get { return m_devInfo.HfClkFreq; } }

        /// <summary>
        /// Gets wether Sense clock source, referring to Pin1 in dual-C mode in CSDv1, 
        /// and referring to the Secondary slots in CSDv2 is chained to the Primary.
        /// </summary>
        public bool IsSenseClockChained { get; set; }
        /// <summary>
        /// Gets wether the device supports CSD mode (useful to identify MAXDET Only PSoC4IND Herald part mode).
        /// </summary>
        public bool IsCsdSupported { get; set; }
        /// <summary>
        /// Gets wether the device supports CSX mode.
        /// </summary>
        public bool IsCsxSupported { get; set; }
        /// <summary>
        /// Gets wether the device supports ISX mode.
        /// </summary>
        public bool IsIsxSupportedByDevice { get; set; }

        public int MaxIsxSensors { get; set; }
        /// <summary>
        /// Gets whether the device supports (SSC3 | IS1_4 | CAL_CSD2_1P2UA_EN) feature mode.
        /// </summary>
        public bool IsCsdV2SSC6to10 { get; set; }
        public bool IsGestureSupported { get; set; }
        /// <summary>
        /// Gets min Ext. Mod Clock Frequency in kHz.
        /// </summary>
        public double MinModClockFreq{get; set;}
        /// <summary>
        /// Gets max Ext. Mod. Clock Frequency in kHz allowed by the device.
        /// </summary>
        public double MaxModClockFreq { get; set; }
        /// <summary>
        /// Gets min Ext. Mod Clock Frequency in kHz for ISX mode.
        /// </summary>
        public double MinIsxModClockFreq { get; set; }
        /// <summary>
        /// Gets min PRS|HFOSC Clock Frequency in kHz.
        /// </summary>
        public double MinSenseClockFreq { get; set; }
        /// <summary>
        /// Gets max PRS|HFOSC Clock Frequency in kHz allowed by the device.
        /// </summary>
        public double MaxSenseClockFreq { get; set; }
        /// <summary>
        /// Gets min TX Clock Frequency in kHz.
        /// </summary>
        public double MinCsxTxClockFreq { get; set; }
        /// <summary>
        /// Gets max TX Clock Frequency in kHz allowed by the device.
        /// </summary>
        public double MaxCsxTxClockFreq { get; set; }
        /// <summary>
        /// Gets min TX Clock Frequency in kHz for ISX mode.
        /// </summary>
        public double MinIsxTxClockFreq { get; set; }
        /// <summary>
        /// Gets max TX Clock Frequency in kHz allowed by the device for ISX mode.
        /// </summary>
        public double MaxIsxTxClockFreq { get; set; }

        /// <summary>
        /// Gets device VDDA in V.
        /// </summary>
        public double VDDA { get; set; }
        
        /// <summary>
        /// Sets CSD clock parameters.
        /// </summary>
        /// <param name="csdModClk">CSD mod clock frequency in kHz.</param>
        /// <param name="snsClkSrc">CSD sense clock source.</param>
        public void SetCsdClockParams(double csdModClk, CyEClockSource snsClkSrc)
        {
            m_csdModClk = csdModClk;
            m_snsClkSrc = snsClkSrc;
            // The sense clock limits depend on the mod clock and its source, so they must be
            // recomputed after every change to either.
            MinSenseClockFreq = GetMinSenseClockFreq();
            MaxSenseClockFreq = GetMaxSenseClockFreq();
        }

        /// <summary>
        /// Sets CSX clock parameters.
        /// </summary>
        /// <param name="csxModClk">CSX mod clock frequency in kHz.</param>
        /// <param name="txClkSrc">CSX TX clock source.</param>
        public void SetCsxClockParams(double csxModClk, CyEClockSource txClkSrc)
        {
            m_csxModClk = csxModClk;
            m_csxTxClkSrc = txClkSrc;
            MinCsxTxClockFreq = GetMinCsxTxClockFreq();
            MaxCsxTxClockFreq = GetMaxCsxTxClockFreq();
        }

        /// <summary>
        /// Sets ISX clock parameters.
        /// </summary>
        /// <param name="isxModClk">ISX mod clock frequency in kHz.</param>
        public void SetIsxClockParams(double isxModClk)
        {
            m_isxModClk = isxModClk;
            MinIsxTxClockFreq = GetMinIsxTxClockFreq();
            MaxIsxTxClockFreq = GetMaxIsxTxClockFreq();
        }

        #region Pin Counts

        /// <summary>
        /// Queries available pin counts of the device blocks.
        /// </summary>
        public abstract void QueryPinCounts();

        /// <summary>
        /// Gets available number of pins in a given block.
        /// </summary>
        /// <param name="block">CSD block.</param>
        /// <returns>Available number of pins in a given block.</returns>
        public int GetAvailablePinsCount(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0: return m_csd0PinCount;
                case CyECsdBlock.CSD1: return m_csd1PinCount;
                default: throw new System.ArgumentException("block");
            }
        }

        #endregion

        #region Clock calculations

        /// <summary>
        /// Updates current device information.
        /// </summary>
        protected void UpdateDeviceInfo()
        {
            // UpdateDeviceInfo must run after m_devInfo is filled in, because every limit it
            // computes reads the device flags.
            IsSenseClockChained = m_devInfo.IsPSoC4A || m_devInfo.IsCsdV2;
            IsCsdSupported = true; // we do not have the MAXDET only device
            IsCsxSupported = !m_devInfo.IsPSoC4100;
            IsIsxSupportedByDevice = m_devInfo.IsPSoC4IND;
            MaxIsxSensors = m_devInfo.GetIsxMaxSensors;
            IsCsdV2SSC6to10 = m_devInfo.IsCsdV2_REF9P6UA_EN;
            IsGestureSupported = m_devInfo.IsGestureSupported;// dependent on SSC
            MinModClockFreq = GetMinModClockFreq();
            MaxModClockFreq = GetMaxModClockFreq();
            MinIsxModClockFreq = GetMinIsxModClockFreq();
            MinSenseClockFreq = GetMinSenseClockFreq();
            MaxSenseClockFreq = GetMaxSenseClockFreq();
            MinCsxTxClockFreq = GetMinCsxTxClockFreq();
            MaxCsxTxClockFreq = GetMaxCsxTxClockFreq();
            MinIsxTxClockFreq = GetMinIsxTxClockFreq();
            MaxIsxTxClockFreq = GetMaxIsxTxClockFreq();
        }

        private double GetMinModClockFreq()
        {
            // Returns min Ext. Mod Clock Frequency in kHz
            return MOD_CLK_FREQ_MIN;
        }

        private double GetMinIsxModClockFreq()
        {
            // Returns min ISX Ext. Mod Clock Frequency in kHz
            return MOD_CLK_FREQ_ISX_MIN;
        }

        private double GetMaxModClockFreq()
        {
            // Returns max Ext. Mod Clock Frequency in kHz allowed by the device
            double maxModClock;
            // The device family picks the ceiling first. HFCLK can only lower it further, never
            // raise it.
            if (IsCsdV2)
            {
                maxModClock = CyParameters.IsP4 ? MOD_CLK_FREQ_MAX_S8CSDV2 : MOD_CLK_FREQ_MAX_S40CSDV2;
            }
            else if (m_devInfo.IsPSoC4S0)
            {
                maxModClock = MOD_CLK_FREQ_MAX_S0;
            }
            else
            {
                maxModClock = MOD_CLK_FREQ_MAX_CSDV1;
            }

            // Each mod clock period needs at least 2 HFCLK cycles on PSoC4A and 1 elsewhere. For
            // example, a 24 MHz HFCLK caps PSoC4A at 12000 kHz. An unknown HFCLK of 0 or less
            // leaves the family ceiling in place.
            if (HfClkFreq > 0)
            {
                // dc min Tmod is 2 HFClk cycles in psoc4a,
                // dc min Tmod is 1 HFClk cycles in psoc4AS3 & so
                int multiplier = m_devInfo.IsPSoC4A ? 2 : 1;
                maxModClock = System.Math.Min(maxModClock, HfClkFreq / multiplier);
            }

            return CyClockUtils.UpperClock(maxModClock);
        }

        private double GetMinSenseClockFreq()
        {
            // Returns min PRS|HFOSC Clock Frequency in kHz.
            double minSenseClock = SNS_CLK_FREQ_MIN;
            if (IsCsdV2 && m_csdModClk > 0.0)
            {
                // The sense divider cannot go above SNS_CLK_DIV_MAX, so the slowest reachable
                // clock is modClk/1024. For example, 48000/1024 = 46.875 kHz, which beats the 45
                // kHz floor.
                minSenseClock = System.Math.Max(minSenseClock, m_csdModClk / SNS_CLK_DIV_MAX);
            }

            return CyClockUtils.LowerClock(minSenseClock);
        }

        private double GetMaxSenseClockFreq()
        {
            // Returns max PRS|HFOSC Clock Frequency in kHz allowed by the device.
            double maxSenseClock = IsCsdV2 ? SNS_CLK_FREQ_MAX_CSDV2 : SNS_CLK_FREQ_MAX_CSDV1;

            double calcMaxSenseClk = -1.0;
            if (m_csdModClk > 0.0)
            {
                // The fastest sense clock is the mod clock divided by the smallest divider. For
                // example, 48000/4 = 12000 kHz is still clamped to 6000 on CSDv2.
                calcMaxSenseClk = m_csdModClk / GetMinSenseClockDivider(IsCsdV2, m_snsClkSrc);
            }

            if (calcMaxSenseClk > 0.0)
            {
                maxSenseClock = System.Math.Min(maxSenseClock, calcMaxSenseClk);
            }

            return CyClockUtils.UpperClock(maxSenseClock);
        }

        private static int GetMinSenseClockDivider(bool isCsdV2, CyEClockSource snsClkSrc)
        {
            if (isCsdV2)
            {
                // Both the CSDv2 result and the CSDv1 result of 2 ignore snsClkSrc.
                return 4; // CSD_SENSE_DIV is 2-bit, divider = 1/(4, 8, 16, 32)
            }
            return 2;
        }

        private double GetMinCsxTxClockFreq()
        {
            // Returns min TX Clock Frequency in kHz.
            double minTxClock = CSX_TX_CLK_FREQ_MIN;
            if (IsCsdV2 && m_csxModClk > 0.0)
            {
                // This mirrors the sense clock floor: at most a 1024 divide, so the floor is
                // modClk/1024 whenever that is above 45 kHz.
                minTxClock = System.Math.Max(minTxClock, m_csxModClk / CSX_TX_CLK_DIV_MAX);
            }

            return  CyClockUtils.LowerClock(minTxClock);
        }

        private double GetMaxCsxTxClockFreq()
        {
            // Returns max TX Clock Frequency in kHz allowed by the device.
            double maxTxClock = IsCsdV2 ? CSX_TX_CLK_FREQ_MAX_CSDV2 : CSX_TX_CLK_FREQ_MAX_CSDV1;

            double calcMaxTxClk = -1.0;
            if (m_csxModClk > 0.0)
            {
                // For example, CSDv2 with a 12000 kHz mod clock gives 12000/4 = 3000, which equals
                // the CSDv2 ceiling.
                calcMaxTxClk = m_csxModClk / GetMinCsxTxClockDivider(IsCsdV2, m_csxTxClkSrc);
            }
            if (calcMaxTxClk > 0.0)
            {
                maxTxClock = System.Math.Min(maxTxClock, calcMaxTxClk);
            }

            return CyClockUtils.UpperClock(maxTxClock);
        }

        private double GetMinIsxTxClockFreq()
        {
            // Returns min TX Clock Frequency in kHz.
            double minTxClock = ISX_TX_CLK_FREQ_MIN;
            if (IsCsdV2 && m_isxModClk > 0.0)
            {
                minTxClock = System.Math.Max(minTxClock, m_isxModClk / ISX_TX_CLK_DIV_MAX);
            }

            return CyClockUtils.LowerClock(minTxClock);
        }

        private double GetMaxIsxTxClockFreq()
        {
            // Returns max TX Clock Frequency in kHz allowed by the device.
            double maxTxClock = IsCsdV2 ? ISX_TX_CLK_FREQ_MAX_CSDV2 : ISX_TX_CLK_FREQ_MAX_CSDV1;

            double calcMaxTxClk = -1.0;
            if (m_isxModClk > 0.0)
            {
                // This uses the same divider rule as CSX, but ISX has its own mod clock and no TX
                // source parameter.
                calcMaxTxClk = m_isxModClk / GetMinIsxTxClockDivider(IsCsdV2);
            }

            if (calcMaxTxClk > 0.0)
            {
                maxTxClock = System.Math.Min(maxTxClock, calcMaxTxClk);
            }

            return CyClockUtils.UpperClock(maxTxClock);
        }

        private static int GetMinCsxTxClockDivider(bool isCsdV2, CyEClockSource txClkSrc)
        {
            if (isCsdV2)
            {
                // CSX_CX_CLK is 2-bit divider, only 4,8,16,32 (comapred to 1-16)
                return 4;
            }

            return 2;
        }

        private static int GetMinIsxTxClockDivider(bool isCsdV2)
        {
            if (isCsdV2)
            {
                // CSX_CX_CLK is 2-bit divider, only 4,8,16,32 (comapred to 1-16)
                return 4;
            }

            return 2;
        }

        #endregion
    }
}
