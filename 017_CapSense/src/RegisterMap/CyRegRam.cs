/*
 * Builds the RAM part of a register map. Registers, bit fields, arrays and sub-structures are
 * appended one by one in Collect, and that order fixes their layout. Each optional entry is added
 * only when a settings or parameter flag asks for it. SetValues then writes configuration values
 * taken from the settings, the tool query and the clock query into those entries. GetValues and
 * GetSnsStatus copy status bits back into the widget's sensor objects. A global CRC is computed
 * over the items lying between the CSD0_CONFIG offset and the GLB_CRC offset.
 */
using System;
using System.Collections.Generic;

namespace CapSense.RegisterMap
{
    /// <summary>
    /// Register group placed in RAM; its entries are created by Collect and filled or read by
    /// SetValues and GetValues, optionally cascading into the widget, sensor, gesture and ballistic
    /// sub-structures.
    /// </summary>
    public class CyRegRam : CyRegGroup
    {
        /// <summary>
        /// Decides CapSense support before anything is laid out, because Collect and the CRC area
        /// helpers read that flag.
        /// </summary>
        public CyRegRam(CyParameters parameters)
            : base(parameters)
        {
            // With a standalone ADC, every CapSense block in Collect is skipped, leaving only ADC
            // and custom-data entries, and the widget and sensor dictionaries stay empty.
            m_isCapSenseSupported = !m_parameters.IsAdcStandalone;

            BaseName = "RAM_STRUCT";
            // For an instance named "CapSense" this gives "CapSense_dsRam", and the next line
            // gives the API type "CapSense_RAM_STRUCT".
            FieldName = string.Format("{0}_dsRam", m_instanceName);
            ApiType = string.Format("{0}_{1}", m_instanceName, "RAM_STRUCT");
            HostAccess = CyEAccess.RW;
            // The loops below read WdgtList and SnsList, which are only assigned in Collect, so
            // this call has to come before them.
            Initialize();

            // Both dictionaries are always created, so name lookups on an ADC-only instance simply
            // find nothing rather than hitting a null reference.
            WidgetDict = new Dictionary<string, CyRegRamWidget>();
            SensorDict = new Dictionary<string, CyRegRamSensor>();

            if (m_isCapSenseSupported)
            {
                foreach (CyRegRamWidget widget in WdgtList)
                {
                    // Keyed by widget name; Dictionary.Add throws ArgumentException if two entries
                    // share a name, so names must be unique.
                    WidgetDict.Add(widget.Widget.Name, widget);
                }

                foreach (CyRegRamSensor sensor in SnsList)
                {
                    // Same rule for sensors: each sensor name may appear once, or construction
                    // fails here.
                    SensorDict.Add(sensor.Sensor.Name, sensor);
                }
            }
        }

        #region Public Members

        /// <summary>
        /// Lets callers reach a widget's RAM sub-structure by the widget's name instead of scanning
        /// WdgtList.
        /// </summary>
        public Dictionary<string, CyRegRamWidget> WidgetDict { get; private set; }
        public Dictionary<string, CyRegRamSensor> SensorDict { get; private set; }

        #endregion

        #region Public Members - RAM Registers

        /* ConfigID */
        public CyRegister ConfigId { get; private set; }

        /* DeviceID */
        public CyRegister DeviceId { get; private set; }

        /* HWClock */
        public CyRegister HwClock { get; private set; }

        /* TunerCmd */
        public CyRegister TunerCmd { get; private set; }

        /* CMD */
        public CyRegBitField Cmd { get; private set; }

        /* COMPLETE */
        public CyRegBitField Complete { get; private set; }

        /* ScanCounter */
        public CyRegister ScanCounter { get; private set; }

        /* Status */
        public CyRegister Status { get; private set; }

        /* Status - WDGT0 */
        public CyRegBitField Wdgt0 { get; private set; }

        /* Status - CSD0 */
        public CyRegBitField Csd0 { get; private set; }

        /* Status - WDGT1 */
        public CyRegBitField Wdgt1 { get; private set; }

        /* Status - CSD1 */
        public CyRegBitField Csd1 { get; private set; }
        
        /// <summary>
        /// Busy flag for the first CSD block; it sits right after STATUS_CSD1 in the Status word.
        /// </summary>
        public CyRegBitField Wdgt0Busy { get; private set; }

        /// <summary>
        /// Busy flag for the second CSD block, placed after Wdgt0Busy and before the reserved bits.
        /// </summary>
        public CyRegBitField Wdgt1Busy { get; private set; }
        
        /* Status - ERROR */
        public CyRegBitField Err { get; private set; }

        /* WDGT_Enable */
        public CyRegBitArray WdgtEnable { get; private set; }

        /* WDGT_Working */
        public CyRegBitArray WdgtWorking { get; private set; }

        /* WDGT_Status */
        public CyRegBitArray WdgtStatus { get; private set; }

        /* SNS_Status */
        public CyRegJaggedBitArray SnsStatus { get; private set; }

        /* CSD0_Config */
        public CyRegister Csd0Config { get; private set; }

        /* CSD0_Config.MULTI_FREQ_EN */
        public CyRegBitField Csd0MultiFreqEn { get; private set; }

        /* CSD0_Config.SNS_ARST */
        public CyRegBitField Csd0SnsArst { get; private set; }

        /* CSD0_Config.IDAC_RANGE */
        public CyRegBitField Csd0IdacRange { get; private set; }

        /* CSD0_Config.SHLD_EN */
        public CyRegBitField Csd0ShldEn { get; private set; }

        /* CSD0_Config.SHLD_DLY */
        public CyRegBitField Csd0ShldDly { get; private set; }

        /* CSD1_Config */
        public CyRegister Csd1Config { get; private set; }

        /* CSD1_Config.MULTI_FREQ_EN */
        public CyRegBitField Csd1MultiFreqEn { get; private set; }

        /* CSD1_Config.SNS_ARST */
        public CyRegBitField Csd1SnsArst { get; private set; }

        /* CSD1_Config.IDAC_RANGE */
        public CyRegBitField Csd1IdacRange { get; private set; }

        /* CSD1_Config.SHLD_EN */
        public CyRegBitField Csd1ShldEn { get; private set; }

        /* CSD1_Config.SHLD_DLY */
        public CyRegBitField Csd1ShldDly { get; private set; }

        /* ModCsdClk */
        public CyRegister ModCsdClk { get; private set; }

        /* ModCsxClk */
        public CyRegister ModCsxClk { get; private set; }

        /* ModIsxClk */
        public CyRegister ModIsxClk { get; private set; }

        /* SnsCsdClk */
        public CyRegister SnsCsdClk { get; private set; }

        /* SnsCsxClk */
        public CyRegister SnsCsxClk { get; private set; }

        /* SnsIsxClk */
        public CyRegister SnsIsxClk { get; private set; }

        /* ADC_Result */
        public CyRegArray AdcResult { get; private set; }

        /* ADC_Code */
        public CyRegArray AdcCode { get; private set; }

        /* ADC_Status */
        public CyRegister AdcStatus { get; private set; }

        /* ADC_Resolution */
        public CyRegister AdcResolution { get; private set; }

        /* ADC_Idac */
        public CyRegister AdcIdac { get; private set; }

        /* ADC_ActiveCh */
        public CyRegister AdcActiveCh { get; private set; }

        /* ADC_AZTime */
        public CyRegister AdcAzTime { get; private set; }

        /* GLB_CRC */
        public CyRegister GlbCrc { get; private set; }

        /* WidgetList[] */
        public CyRegRamWidgetList WdgtList { get; private set; }

        /* SensorList[] */
        public CyRegRamSensorList SnsList { get; private set; }

        /* Gestures */
        public CyRegRamGestures Gestures { get; private set; }

        /* BallisticConfig */
        public CyRegRamTmgBallisticMult BallisticConfig { get; private set; }

        /* TimestampInterval */
        public CyRegister TimestampInterval { get; private set; }

        /* Timestamp */
        public CyRegister Timestamp { get; private set; }

        /* SelfTest */
        public CyRegRamSelfTest SelfTest { get; private set; }

        /* SelfTestConfig */
        public CyRegRamSelfTestConfig SelfTestConfig { get; private set; }

        /* SnsCp */
        public CyRegRamSnsCp SnsCp { get; private set; }

        /* SNR_Test_WidgetId */
        public CyRegister SnrTestWidgetId { get; private set; }

        /* SNR_Test_SensorId */
        public CyRegister SnrTestSensorId { get; private set; }

        /* SNR_Test_ScanCounter*/
        public CyRegister SnrTestScanCounter { get; private set; }

        /* SNR_Test_RawCount[] */
        public CyRegArray SnrTestRawCount { get; private set; }

        /* CustomData[] */
        public CyRegArray CustomData { get; private set; }

        /* Csd ISC_Current */
        public CyRegister ScanCsdISC { get; private set; }

        /*  Csx ISC_Current */
        public CyRegister ScanCsxISC { get; private set; }

        /* ISC_Current */
        public CyRegister ScanCurrentISC { get; private set; }
        #endregion
        #region Public Members - Properties

        /// <summary>
        /// WDGT_WORKING is laid out only when self test is enabled; otherwise the property stays
        /// null.
        /// </summary>
        public bool HasWdgtWorking
        {
            get { return m_settings.SelfTestEnable; }
        }

        /// <summary>
        /// A CSD1_CONFIG register exists only when the second CSD block is enabled.
        /// </summary>
        public bool HasCsd1Config
        {
            get { return m_settings.Csd2xEnable; }
        }

        public bool HasModCsdClk
        {
            get { return m_settings.HasCsdWidgets; }
        }

        public bool HasModCsxClk
        {
            get { return m_settings.HasCsxWidgets; }
        }

        public bool HasSnsCsxClk
        {
            // In doxygen mode this entry is forced in whatever the widget setup, so every register
            // gets described; the same applies to the two properties below.
            get { return (m_settings.HasCsxWidgets && m_settings.CsxCommonTxClockEnable) || m_doxygenMode; }
        }

        public bool HasModIsxClk
        {
            get { return m_settings.HasModIsxClk || m_doxygenMode; }
        }

        public bool HasSnsCsdClk
        {
            get { return (m_settings.HasCsdWidgets && m_settings.CsdCommonSenseClockEnable) || m_doxygenMode; }
        }

        public bool HasAdcAzTime
        {
            get { return m_settings.AdcAzEnable; }
        }

        public bool HasGlbCrc
        {
            get { return m_settings.SelfTestEnable; }
        }

        public bool HasSelfTest
        {
            get { return m_settings.SelfTestEnable; }
        }

        public bool HasGestures
        {
            get { return m_parameters.HasGestures; }
        }

        public bool HasBallisticMultiplier
        {
            get { return m_parameters.HasBallisticMultiplier; }
        }

        public bool HasTimestampInterval
        {
            // Timestamps are needed by both gestures and the ballistic multiplier, so either
            // feature brings in TIMESTAMP_INTERVAL; HasTimestamp uses the same test.
            get { return m_parameters.HasGestures || m_parameters.HasBallisticMultiplier; }
        }

        public bool HasTimestamp
        {
            get { return m_parameters.HasGestures || m_parameters.HasBallisticMultiplier; }
        }

        public bool HasSnsCp
        {
            get { return m_parameters.IsSelfTestSnsCapEnabled; }
        }

        public bool HasCustomData
        {
            // Zero or negative custom data size means no CUSTOM_DATA array is appended.
            get { return m_settings.CustomDataStructSize > 0; }
        }

        #endregion

        #region Public Overrides

        public override CyERegLocation Location
        {
            // Every item in this group is reported as living in RAM.
            get { return CyERegLocation.Ram; }
        }

        /// <summary>
        /// Append order here is the memory layout. CapSense blocks and ADC blocks interleave so
        /// that the ADC registers come right after the status area. ADC_RESOLUTION and ADC_AZTIME
        /// fall between the clock registers and GLB_CRC, which puts them inside the CRC-covered
        /// span.
        /// </summary>
        protected override void Collect()
        {
            /* Number Widgets */
            int numWidgets = m_widgets.Count;

            /* Widget status words */
            string snsStatsSizeMacroName = string.Format("{0}_WDGT_STATUS_WORDS", m_instanceName);
            // Status element width comes from the widest per-widget bit count. For example, if the
            // largest is a proximity widget with 6 sensors, that is 12 bits, passed to
            // GetRegSizeForBitCount.
            CyERegSize snsStatsSize = GetSnsStatusSize();

            /* Sns status type */
            string snsSstsTypeName = string.Format("{0}_SNS_STS_TYPE", m_instanceName);

            /* Total widgets */
            string totalSensors = string.Format("{0}_TOTAL_WIDGETS", m_instanceName);

            // Number of scan frequencies, used as the length of the SNR raw count array.
            int numScanFreqs = m_settings.GetNumScanFreqs();
            string numScanFreqsSizeMacroName = string.Format("{0}_NUM_SCAN_FREQS", m_instanceName);

            /* Total ADC channels */
            int totalChannels = m_settings.AdcTotalChannels;
            // Macro names like this one are handed to array registers as the symbolic size used
            // for their length.
            string totalChannelsSizeMacroName = string.Format("{0}_ADC_TOTAL_CHANNELS", m_instanceName);

            /***********************************************************
             * ADD CAPSENSE REGISTERS
             * *********************************************************/
            if (m_isCapSenseSupported)
            {
                /* ConfigID */
                ConfigId = new CyRegister(CyERegSize.UInt16, "CONFIG_ID", "configId", CyEAccess.RO);
                // Prints the value as four upper-case hex digits with a u suffix; 0x1A2 becomes
                // "(0x01A2u)".
                ConfigId.ValueFormat = "(0x{0:X4}u)";
                Append(ConfigId);

                /* DeviceId */
                DeviceId = new CyRegister(CyERegSize.UInt16, "DEVICE_ID", "deviceId", CyEAccess.RO);
                DeviceId.ValueFormat = "(0x{0:X4}u)";
                Append(DeviceId);

                /* HWClock */
                HwClock = new CyRegister(CyERegSize.UInt16, "HW_CLOCK", "hwClock", CyEAccess.RO);
                HwClock.ValueFormat = "(0x{0:X4}u)";
                Append(HwClock);

                /* TunerCmd */
                TunerCmd = new CyRegister(CyERegSize.UInt16, "TUNER_CMD", "tunerCmd");
                // The tuner only reads this register, while HostAccess stays at the constructor
                // default.
                TunerCmd.TunerAccess = CyEAccess.RO;
                TunerCmd.SkipMacro = true;
                Append(TunerCmd);

                /* TunerCmd - CMD */
                Cmd = new CyRegBitField(15, "CMD");
                // CMD takes 15 bits and COMPLETE takes 1, filling the 16-bit TunerCmd exactly.
                TunerCmd.Append(Cmd);

                /* TunerCmd - COMPLETE */
                Complete = new CyRegBitField(1, "COMPLETE");
                TunerCmd.Append(Complete);

                /* ScanCounter */
                ScanCounter = new CyRegister(CyERegSize.UInt16, "SCAN_COUNTER", "scanCounter", CyEAccess.RO);
                ScanCounter.SkipMacro = true;
                Append(ScanCounter);

                /* Status */
                Status = new CyRegister(CyERegSize.UInt32, "STATUS", "status", CyEAccess.RO);
                // The generated API type is declared volatile uint32 instead of the plain
                // size-derived type.
                Status.ApiType = "volatile uint32";
                Status.SkipMacro = true;
                Append(Status);

                /* Status - WDGT0 */
                Wdgt0 = new CyRegBitField(7, "STATUS_WDGT0");
                // Bit fields are packed in append order, so WDGT0 starts at the lowest bits of
                // Status.
                Status.Append(Wdgt0);

                /* Status - CSD0 */
                Csd0 = new CyRegBitField(1, "STATUS_CSD0");
                Status.Append(Csd0);

                /* Status - WDGT1 */
                Wdgt1 = new CyRegBitField(7, "STATUS_WDGT1");
                Status.Append(Wdgt1);

                /* Status - CSD1 */
                Csd1 = new CyRegBitField(1, "STATUS_CSD1");
                Status.Append(Csd1);

                // Running total: WDGT0 7 + CSD0 1 + WDGT1 7 + CSD1 1 + two busy bits = 18 bits.
                Wdgt0Busy = new CyRegBitField(1, "STATUS_WDGT0_BUSY");
                Status.Append(Wdgt0Busy);

                Wdgt1Busy = new CyRegBitField(1, "STATUS_WDGT1_BUSY");
                Status.Append(Wdgt1Busy);

                /* Status - Reserved */
                Status.AppendReservedBits(6);
                // After 6 reserved bits (24 total), the 8-bit ERR field brings the total to 32,
                // filling the UInt32 Status register.
                Err = new CyRegBitField(8, "STATUS_ERR");
                Status.Append(Err);

                /* Widget Enable status */
                WdgtEnable = new CyRegBitArray(CyERegSize.UInt32, numWidgets, "WDGT_ENABLE", "wdgtEnable", snsStatsSizeMacroName);
                WdgtEnable.TunerAccess = CyEAccess.RO;
                WdgtEnable.SkipMacro = true;
                Append(WdgtEnable);

                /* Widget working status */
                if (HasWdgtWorking)
                {
                    WdgtWorking = new CyRegBitArray(CyERegSize.UInt32, numWidgets, "WDGT_WORKING", "wdgtWorking", snsStatsSizeMacroName);
                    WdgtWorking.HostAccess = CyEAccess.RO;
                    WdgtWorking.SkipMacro = true;
                    Append(WdgtWorking);
                }

                /* Widget status */
                WdgtStatus = new CyRegBitArray(CyERegSize.UInt32, numWidgets, "WDGT_STATUS", "wdgtStatus", snsStatsSizeMacroName);
                WdgtStatus.HostAccess = CyEAccess.RO;
                WdgtStatus.SkipMacro = true;
                Append(WdgtStatus);

                /* Sensors/Finger status */
                SnsStatus = new CyRegJaggedBitArray(snsStatsSize, numWidgets, "SNS_STATUS", "snsStatus", totalSensors);
                SnsStatus.HostAccess = CyEAccess.RO;
                SnsStatus.ApiType = snsSstsTypeName;
                SnsStatus.SkipMacro = true;

                // Row i must match widget i in m_widgets, because GetSnsStatus later indexes
                // SnsStatus with the same i.
                for (int i = 0; i < numWidgets; ++i)
                {
                    CyWidget widget = m_widgets[i];
                    int bitCount = GetSnsStatusBitCount(widget);
                    // For example, a proximity widget with 3 sensors gets 6 bits, and a CSX
                    // touchpad gets CsxMaxFingers bits regardless of its sensor count.
                    SnsStatus.SetBitCount(i, bitCount);
                }
                Append(SnsStatus);
            }

            /***********************************************************
             * ADD ADC REGISTERS
             * *********************************************************/
            if (m_settings.AdcEnable)
            {
                /* ADC_Result */
                AdcResult = new CyRegArray(CyERegSize.UInt16, totalChannels, "ADC_RESULT", "adcResult", totalChannelsSizeMacroName);
                AdcResult.HostAccess = CyEAccess.RO;
                AdcResult.SkipMacro = true;
                Append(AdcResult);

                /* ADC_Code */
                AdcCode = new CyRegArray(CyERegSize.UInt16, totalChannels, "ADC_CODE", "adcCode", totalChannelsSizeMacroName);
                AdcCode.HostAccess = CyEAccess.RO;
                AdcCode.SkipMacro = true;
                Append(AdcCode);

                /* ADC_Status */
                AdcStatus = new CyRegister(CyERegSize.UInt8, "ADC_STATUS", "adcStatus", CyEAccess.RO);
                // Declared volatile uint8 in the generated API, like Status.
                AdcStatus.ApiType = "volatile uint8";
                AdcStatus.SkipMacro = true;
                Append(AdcStatus);

                /* ADC_Idac */
                AdcIdac = new CyRegister(CyERegSize.UInt8, "ADC_IDAC", "adcIdac", CyEAccess.RO);
                AdcIdac.SkipMacro = true;
                Append(AdcIdac);

                /* ADC_ActiveCh */
                AdcActiveCh = new CyRegister(CyERegSize.UInt8, "ADC_ACTIVE_CH", "adcActiveCh", CyEAccess.RO);
                AdcActiveCh.SkipMacro = true;
                Append(AdcActiveCh);
            }

            if (m_isCapSenseSupported)
            {
                /* CSD0_Config */
                Csd0Config = new CyRegister(CyERegSize.UInt16, "CSD0_CONFIG", "csd0Config");
                Csd0Config.TunerAccess = CyEAccess.RO;
                // AffectsCrc marks items whose values feed into the global CRC; every
                // configuration register from here to ADC_AZTIME sets it.
                Csd0Config.AffectsCrc = true;
                Csd0Config.ValueFormat = "(0x{0:X4}u)";
                Append(Csd0Config);

                /* CSD0_Config.MULTI_FREQ_EN */
                Csd0MultiFreqEn = new CyRegBitField(1, "MULTI_FREQ_EN");
                // Packed from the low bits: MULTI_FREQ_EN bit 0, SNS_ARST bit 1, IDAC_RANGE bits
                // 2–3, 4 reserved bits 4–7, SHLD_EN bit 8, SHLD_DLY bits 9–10.
                Csd0Config.Append(Csd0MultiFreqEn);

                /* CSD0_Config.SNS_ARST */
                Csd0SnsArst = new CyRegBitField(1, "SNS_ARST");
                Csd0Config.Append(Csd0SnsArst);

                /* CSD0_Config.IDAC_RANGE */
                Csd0IdacRange = new CyRegBitField(2, "IDAC_RANGE");
                Csd0Config.Append(Csd0IdacRange);

                /* CSD0_Config.Reserved */
                Csd0Config.AppendReservedBits(4);

                /* CSD0_Config.SHLD_EN */
                Csd0ShldEn = new CyRegBitField(1, "SHLD_EN");
                Csd0Config.Append(Csd0ShldEn);

                /* CSD0_Config.SHLD_DLY */
                Csd0ShldDly = new CyRegBitField(2, "SHLD_DLY");
                Csd0Config.Append(Csd0ShldDly);

                /* CSD1_Config */
                if (HasCsd1Config)
                {
                    // Same 11-bit layout as CSD0_CONFIG, appended directly after it when the
                    // second CSD block is enabled.
                    Csd1Config = new CyRegister(CyERegSize.UInt16, "CSD1_CONFIG", "csd1Config");
                    Csd1Config.TunerAccess = CyEAccess.RO;
                    Csd1Config.AffectsCrc = true;
                    Csd1Config.ValueFormat = "(0x{0:X4}u)";
                    Append(Csd1Config);

                    /* CSD1_Config.MULTI_FREQ_EN */
                    Csd1MultiFreqEn = new CyRegBitField(1, "MULTI_FREQ_EN");
                    Csd1Config.Append(Csd1MultiFreqEn);

                    /* CSD1_Config.SNS_ARST */
                    Csd1SnsArst = new CyRegBitField(1, "SNS_ARST");
                    Csd1Config.Append(Csd1SnsArst);

                    /* CSD1_Config.IDAC_RANGE */
                    Csd1IdacRange = new CyRegBitField(2, "IDAC_RANGE");
                    Csd1Config.Append(Csd1IdacRange);

                    /* CSD1_Config.Reserved */
                    Csd1Config.AppendReservedBits(4);

                    /* CSD1_Config.SHLD_EN */
                    Csd1ShldEn = new CyRegBitField(1, "SHLD_EN");
                    Csd1Config.Append(Csd1ShldEn);

                    /* CSD1_Config.SHLD_DLY */
                    Csd1ShldDly = new CyRegBitField(2, "SHLD_DLY");
                    Csd1Config.Append(Csd1ShldDly);
                }

                /* ModCsdClk */
                if (HasModCsdClk)
                {
                    // Clock divider registers are 8 bits for modulator clocks and 16 bits for
                    // sense/TX clocks; each is present only when its sensing mode is used.
                    ModCsdClk = new CyRegister(CyERegSize.UInt8, "MOD_CSD_CLK", "modCsdClk");
                    ModCsdClk.TunerAccess = CyEAccess.RO;
                    ModCsdClk.AffectsCrc = true;
                    ModCsdClk.SkipMacro = true;
                    Append(ModCsdClk);
                }

                /* ModCsxClk */
                if (HasModCsxClk)
                {
                    ModCsxClk = new CyRegister(CyERegSize.UInt8, "MOD_CSX_CLK", "modCsxClk");
                    ModCsxClk.TunerAccess = CyEAccess.RO;
                    ModCsxClk.AffectsCrc = true;
                    ModCsxClk.SkipMacro = true;
                    Append(ModCsxClk);
                }

                /* ModIsxClk */
                if (HasModIsxClk)
                {
                    ModIsxClk = new CyRegister(CyERegSize.UInt8, "MOD_ISX_CLK", "modIsxClk");
                    ModIsxClk.TunerAccess = CyEAccess.RO;
                    ModIsxClk.AffectsCrc = true;
                    ModIsxClk.SkipMacro = true;
                    Append(ModIsxClk);
                }

                /* SnsCsdClk */
                if (HasSnsCsdClk)
                {
                    SnsCsdClk = new CyRegister(CyERegSize.UInt16, "SNS_CSD_CLK", "snsCsdClk");
                    SnsCsdClk.TunerAccess = CyEAccess.RO;
                    SnsCsdClk.AffectsCrc = true;
                    SnsCsdClk.SkipMacro = true;
                    Append(SnsCsdClk);
                }

                /* SnsCsxClk */
                if (HasSnsCsxClk)
                {
                    SnsCsxClk = new CyRegister(CyERegSize.UInt16, "SNS_CSX_CLK", "snsCsxClk");
                    SnsCsxClk.TunerAccess = CyEAccess.RO;
                    SnsCsxClk.AffectsCrc = true;
                    SnsCsxClk.SkipMacro = true;
                    Append(SnsCsxClk);
                }
            }

            // Second ADC block, after the CapSense clocks, so ADC_RESOLUTION and ADC_AZTIME end up
            // inside the CRC span when CapSense is present.
            if (m_settings.AdcEnable)
            {
                /* ADC_Resolution */
                AdcResolution = new CyRegister(CyERegSize.UInt8, "ADC_RESOLUTION", "adcResolution", CyEAccess.RO);
                AdcResolution.AffectsCrc = true;
                AdcResolution.SkipMacro = true;
                Append(AdcResolution);

                /* ADC_AZTime */
                if (HasAdcAzTime)
                {
                    AdcAzTime = new CyRegister(CyERegSize.UInt8, "ADC_AZTIME", "adcAzTime", CyEAccess.RO);
                    AdcAzTime.AffectsCrc = true;
                    AdcAzTime.SkipMacro = true;
                    Append(AdcAzTime);
                }
            }

            if (m_isCapSenseSupported)
            {
                if (HasGlbCrc)
                {
                    // GLB_CRC marks the end of the CRC area, so everything appended after it is
                    // outside the checksum.
                    GlbCrc = new CyRegister(CyERegSize.UInt16, "GLB_CRC", "glbCrc", CyEAccess.RO);
                    GlbCrc.ValueFormat = "(0x{0:X4}u)";
                    Append(GlbCrc);
                }

                /* WidgetList[] */
                WdgtList = new CyRegRamWidgetList(m_parameters);
                Append(WdgtList);

                /* SensorList[] */
                SnsList = new CyRegRamSensorList(m_parameters);
                Append(SnsList);

                /* Gestures */
                if (HasGestures)
                {
                    // List.Find returns the first widget with gestures enabled, or null if none
                    // matches.
                    CyWidget gestureWidget = m_widgets.Find(delegate(CyWidget w) { return w.Gestures.Enabled; });
                    Gestures = new CyRegRamGestures(m_parameters, gestureWidget);
                    Append(Gestures);
                }

                /* BallisticConfig */
                if (HasBallisticMultiplier)
                {
                    CyWidget ballisticWidget =
                        m_widgets.Find(delegate(CyWidget w) { return w.Properties.BallisticMultiplier; });
                    // No ballistic config is appended unless a widget actually has the multiplier
                    // enabled.
                    if (ballisticWidget != null)
                    {
                        BallisticConfig = new CyRegRamTmgBallisticMult(m_parameters, ballisticWidget);
                        Append(BallisticConfig);
                    }
                }


                /* TimestampInterval */
                if (HasTimestampInterval)
                {
                    /* TimestampInterval */
                    TimestampInterval = new CyRegister(CyERegSize.UInt32, "TIMESTAMP_INTERVAL",
                                                       "timestampInterval");
                    TimestampInterval.HostAccess = CyEAccess.RO;
                    TimestampInterval.SkipMacro = true;
                    Append(TimestampInterval);
                }

                /* Timestamp */
                if (HasTimestamp)
                {
                    Timestamp = new CyRegister(CyERegSize.UInt32, "TIMESTAMP", "timestamp");
                    Timestamp.HostAccess = CyEAccess.RO;
                    Timestamp.SkipMacro = true;
                    Append(Timestamp);
                }

                /* SelfTest/SelfTestConfig register */
                if (HasSelfTest)
                {
                    // SelfTest and SelfTestConfig are appended together, back to back.
                    SelfTest = new CyRegRamSelfTest(m_parameters, WdgtList);
                    Append(SelfTest);

                    SelfTestConfig = new CyRegRamSelfTestConfig(m_parameters, WdgtList);
                    Append(SelfTestConfig);
                }

                if (HasSnsCp)
                {
                    SnsCp = new CyRegRamSnsCp(m_parameters, WdgtList);
                    Append(SnsCp);
                }

                /* SNR_Test_WidgetId */
                SnrTestWidgetId = new CyRegister(CyERegSize.UInt8, "SNR_TEST_WIDGET_ID", "snrTestWidgetId");
                SnrTestWidgetId.TunerAccess = CyEAccess.RO;
                SnrTestWidgetId.SkipMacro = true;
                Append(SnrTestWidgetId);

                /* SNR_Test_SensorId */
                SnrTestSensorId = new CyRegister(CyERegSize.UInt8, "SNR_TEST_SENSOR_ID", "snrTestSensorId");
                SnrTestSensorId.TunerAccess = CyEAccess.RO;
                SnrTestSensorId.SkipMacro = true;
                Append(SnrTestSensorId);

                /* SNR_Test_ScanCounter */
                SnrTestScanCounter = new CyRegister(CyERegSize.UInt16, "SNR_TEST_SCAN_COUNTER", "snrTestScanCounter");
                SnrTestScanCounter.HostAccess = CyEAccess.RO;
                SnrTestScanCounter.SkipMacro = true;
                Append(SnrTestScanCounter);

                /* SNR_Test_RawCount[] */
                SnrTestRawCount = new CyRegArray(CyERegSize.UInt16, numScanFreqs,
                    "SNR_TEST_RAW_COUNT", "snrTestRawCount", numScanFreqsSizeMacroName);
                SnrTestRawCount.HostAccess = CyEAccess.RO;
                SnrTestRawCount.SkipMacro = true;
                Append(SnrTestRawCount);

                /* Csd ISC_Current */
                if (m_settings.HasCsdWidgets)
                {
                    ScanCsdISC = new CyRegister(CyERegSize.UInt8, "SCAN_CSD_ISC", "scanCsdISC");
                    ScanCsdISC.HostAccess = CyEAccess.RO;
                    ScanCsdISC.SkipMacro = true;
                    Append(ScanCsdISC);
                }

                /* Csx ISC_Current */
                if (m_settings.HasCsxWidgets)
                {
                    ScanCsxISC = new CyRegister(CyERegSize.UInt8, "SCAN_CSX_ISC", "scanCsxISC");
                    ScanCsxISC.HostAccess = CyEAccess.RO;
                    ScanCsxISC.SkipMacro = true;
                    Append(ScanCsxISC);
                }

                /* ISC_Current */
                ScanCurrentISC = new CyRegister(CyERegSize.UInt8, "SCAN_CURRENT_ISC", "scanCurrentISC");
                ScanCurrentISC.HostAccess = CyEAccess.RO;
                ScanCurrentISC.SkipMacro = true;
                Append(ScanCurrentISC);
            }

            /* CustomData[] */
            if (HasCustomData)
            {
                // Custom data is appended last, after all CapSense entries, and is not gated by
                // CapSense support.
                string customDataSizeMacroName = string.Format("{0}_CUSTOM_DS_RAM_SIZE", m_instanceName);
                CustomData = new CyRegArray(CyERegSize.UInt8, m_settings.CustomDataStructSize, "CUSTOM_DATA",
                    "customData", customDataSizeMacroName);
                CustomData.SkipMacro = true;
                Append(CustomData);
            }
        }

        /// <summary>
        /// Writes configuration values into the registers created by Collect. Each SHLD_DLY source
        /// is picked by the CSD hardware version. With recursive set, it also pushes values into
        /// the widget and sensor lists, and then into gestures and ballistic config when those
        /// features are on.
        /// </summary>
        protected override void SetValues(bool recursive)
        {
            /* CONFIG_ID */
            CyRegisterExt.SetValue(ConfigId, m_parameters.ConfigId);

            /* DEVICE_ID */
            CyRegisterExt.SetValue(DeviceId, m_parameters.ToolQuery.DeviceId);

            /* HW_CLOCK */
            CyRegisterExt.SetValue(HwClock, m_parameters.ToolQuery.HwClock);

            /* CSD0_Config.MULTI_FREQ_EN */
            CyRegBitFieldExt.SetValue(Csd0MultiFreqEn, (uint)(m_settings.MultiFreqScanEnable ? 1 : 0));

            /* CSD0_Config.SNS_ARST */
            CyRegBitFieldExt.SetValue(Csd0SnsArst, (uint)(m_settings.SensorAutoResetEnable ? 1 : 0));

            /* CSD0_Config.IDAC_RANGE */
            CyRegBitFieldExt.SetValue(Csd0IdacRange, GetCsdIdacGainValue(CyECsdBlock.CSD0));

            /* CSD0_Config.SHLD_EN */
            CyRegBitFieldExt.SetValue(Csd0ShldEn, (uint)(m_settings.Csd0ShieldEnable ? 1 : 0));

            /* CSD0_Config.SHLD_DLY */
            if (m_parameters.ToolQuery.IsCsdV2)
            {
                CyRegBitFieldExt.SetValue(Csd0ShldDly, m_settings.Csd0ShieldDelayV2);
            }
            else if (m_parameters.ToolQuery.IsCsdV1Ver1)
            {
                CyRegBitFieldExt.SetValue(Csd0ShldDly, m_settings.Csd0ShieldDelayV1Ver1);
            }
            else 
            {
                CyRegBitFieldExt.SetValue(Csd0ShldDly, m_settings.Csd0ShieldDelayV1);
            }

            /* CSD1_Config.MULTI_FREQ_EN */
            CyRegBitFieldExt.SetValue(Csd1MultiFreqEn, (uint)(m_settings.MultiFreqScanEnable ? 1 : 0));

            /* CSD1_Config.SNS_ARST */
            CyRegBitFieldExt.SetValue(Csd1SnsArst, (uint)(m_settings.SensorAutoResetEnable ? 1 : 0));

            /* CSD1_Config.IDAC_RANGE */
            CyRegBitFieldExt.SetValue(Csd1IdacRange, GetCsdIdacGainValue(CyECsdBlock.CSD1));

            /* CSD1_Config.SHLD_EN */
            CyRegBitFieldExt.SetValue(Csd1ShldEn, (uint)(m_settings.Csd1ShieldEnable ? 1 : 0));

            /* CSD1_Config.SHLD_DLY */
            if (m_parameters.ToolQuery.IsCsdV2)
            {
                CyRegBitFieldExt.SetValue(Csd1ShldDly, m_settings.Csd1ShieldDelayV2);
            }
            else if (m_parameters.ToolQuery.IsCsdV1Ver1)
            {
                CyRegBitFieldExt.SetValue(Csd1ShldDly, m_settings.Csd1ShieldDelayV1Ver1);
            }
            else 
            {
                CyRegBitFieldExt.SetValue(Csd1ShldDly, m_settings.Csd1ShieldDelayV1);
            }

            /* MOD_CSD_CLK */
            CyRegisterExt.SetValue(ModCsdClk, m_parameters.ClockQuery.GetCsdModClockDivider());

            /* MOD_CSX_CLK */
            CyRegisterExt.SetValue(ModCsxClk, m_parameters.ClockQuery.GetCsxModClockDivider());
            
            /* MOD_ISX_CLK */
            CyRegisterExt.SetValue(ModIsxClk, m_parameters.ClockQuery.GetIsxModClockDivider());

            /* SNS_CSD_CLK */
            CyRegisterExt.SetValue(SnsCsdClk, m_parameters.ClockQuery.GetCsdSenseClockDivider());

            /* SNS_CSX_CLK */
            CyRegisterExt.SetValue(SnsCsxClk, m_parameters.ClockQuery.GetCsxTxClockDivider());
            
            /* SNS_ISX_CLK */
            CyRegisterExt.SetValue(SnsIsxClk, m_parameters.ClockQuery.GetIsxTxClockDivider());

            /* ADC_Resolution */
            CyRegisterExt.SetValue(AdcResolution, m_settings.AdcResolution);

            /* GLB_CRC */
            CyRegisterExt.SetValue(GlbCrc, GetGlobalCrcValue());

            // Sub-structures are set only on request, widgets before sensors, then the optional
            // features.
            if (recursive)
            {
                SetWidgetValues();
                SetSensorValues();

                if (HasGestures)
                {
                    Gestures.SetValues();
                }

                if (HasBallisticMultiplier)
                {
                    BallisticConfig.SetValues();
                }
            }
        }

        /// <summary>
        /// Always refreshes sensor status bits first; the widget, sensor, gesture and ballistic
        /// readbacks run only when recursive is set.
        /// </summary>
        protected override void GetValues(bool recursive)
        {
            /* SensorStatus[] */
            GetSnsStatus();
            if (recursive)
            {
                GetWidgetValues();
                GetSensorValues();

                if (HasGestures)
                {
                    Gestures.GetValues();
                }

                if (HasBallisticMultiplier)
                {
                    BallisticConfig.GetValues();
                }
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Copies SnsStatus bits into the sensor objects, widget by widget, in m_widgets order.
        /// Widget i reads row i.
        /// </summary>
        public void GetSnsStatus()
        {
            for (int i = 0; i < m_widgets.Count; ++i)
            {
                CyWidget widget = m_widgets[i];
                // CSX touchpad rows hold per-finger bits (CsxMaxFingers of them), not per-sensor
                // bits, so those widgets are left untouched.
                if (!widget.IsCsxTouchpad)
                {
                    for (int j = 0; j < widget.SensorCount; ++j)
                    {
                        CySensor sensor = widget.Sensors[j];
                        if (widget.IsProximity)
                        {
                            // Proximity sensors use two bits each: bit 2j is proximity and bit
                            // 2j+1 is touch. Sensor 1, for example, reads bits 2 and 3.
                            sensor.IsProxActive = SnsStatus[i][2*j];
                            sensor.IsActive = SnsStatus[i][2*j + 1];
                        }
                        else
                        {
                            // Other widgets use one bit per sensor, indexed directly by sensor
                            // number.
                            sensor.IsActive = SnsStatus[i][j];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lighter refresh: status bits plus the lists' runtime values, without the full GetValues
        /// readback.
        /// </summary>
        public void GetRuntimeValues()
        {
            GetSnsStatus();
            WdgtList.GetRuntimeValues();
            SnsList.GetRuntimeValues();
        }

        /// <summary>
        /// Refresh used for charts: status bits plus a full value read from both lists.
        /// </summary>
        public void GetChartValues()
        {
            GetSnsStatus();
            WdgtList.GetValues();
            SnsList.GetValues();
        }

        /// <summary>
        /// These four wrappers forward to the widget and sensor lists and are the calls SetValues
        /// and GetValues make when recursive is set.
        /// </summary>
        public void SetWidgetValues()
        {
            WdgtList.SetValues();
        }

        public void GetWidgetValues()
        {
            WdgtList.GetValues();
        }

        public void SetSensorValues()
        {
            SnsList.SetValues();
        }

        public void GetSensorValues()
        {
            SnsList.GetValues();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Bit budget for one widget's SNS_STATUS row. It starts at the sensor count, is replaced
        /// by the finger limit for CSX touchpads, and is doubled for proximity widgets.
        /// </summary>
        private int GetSnsStatusBitCount(CyWidget widget)
        {
            int bits = widget.SensorCount;

            if (widget.IsCsxTouchpad)
            {
                bits = m_settings.CsxMaxFingers;
            }
            else if(widget.IsProximity)
            {
                /* Additional proximity bits */
                bits *= 2;
            }

            return bits;
        }

        /// <summary>
        /// Largest row width over all widgets, or 0 when there are no widgets.
        /// </summary>
        public int GetSnsStatusMaxBitSize()
        {
            int maxBitSize = 0;
            foreach (CyWidget widget in m_widgets)
            {
                int bitSize = GetSnsStatusBitCount(widget);
                if (bitSize > maxBitSize)
                {
                    maxBitSize = bitSize;
                }
            }
            return maxBitSize;
        }

        private CyERegSize GetSnsStatusSize()
        {
            // Turns the widest row into a register size, so a single element type fits every
            // widget's status.
            return CyRegUtils.GetRegSizeForBitCount(GetSnsStatusMaxBitSize());
        }

        /// <summary>
        /// Maps the configured CSD IDAC gain of one block to the IDAC_RANGE field code. For v2,
        /// low, medium and high give 0, 1 and 2. For v1, 4x and 8x give 0 and 1. Any other value
        /// throws ArgumentException.
        /// </summary>
        private uint GetCsdIdacGainValue(CyECsdBlock block)
        {
            if (m_parameters.ToolQuery.IsCsdV2)
            {
                switch (m_settings.GetIdacGainV2(CyESensingMode.CSD, block))
                {
                    case CyEIdacGainV2.IdacGainLow: return 0;
                    case CyEIdacGainV2.IdacGainMedium: return 1;
                    case CyEIdacGainV2.IdacGainHigh: return 2;
                    default: throw new ArgumentException("idacGain");
                }
            }
            else
            {
                switch (m_settings.GetIdacGainV1(CyESensingMode.CSD, block))
                {
                    case CyEIdacGainV1.IdacGain4x: return 0;
                    case CyEIdacGainV1.IdacGain8x: return 1;
                    default: throw new ArgumentException("idacGain");
                }
            }
        }

        public int GetGlobalCrcAreaSize()
        {
            // Difference of the two offsets. For example, with CSD0_CONFIG at offset 40 and
            // GLB_CRC at 52 the area is 12; it is 0 for ADC-only instances.
            return GetGlobalCrcAreaEnd() - GetGlobalCrcAreaStart();
        }

        public int GetGlobalCrcAreaStart()
        {
            // Without CapSense both bounds are 0, giving an empty area.
            if (m_isCapSenseSupported)
            {
                return Csd0Config.Offset;
            }
            return 0;
        }

        public int GetGlobalCrcAreaEnd()
        {
            if (m_isCapSenseSupported)
            {
                // The end bound is GLB_CRC's own offset, so the CRC register is not part of the
                // data it checks.
                return GlbCrc.Offset;
            }
            return 0;
        }

        private ushort GetGlobalCrcValue()
        {
            // Returns 0 when self test (and so GLB_CRC) is disabled, without touching the area
            // bounds.
            if (!HasGlbCrc)
            {
                return 0;
            }

            int start = GetGlobalCrcAreaStart();
            int end = GetGlobalCrcAreaEnd();
            // CRC16 over the items in m_regList that fall between the start and end offsets.
            return CyRegUtils.GetRegItemsCrc16(m_regList, start, end);
        }

        #endregion
        #region Private Members

        /// <summary>
        /// Fixed at construction from the ADC standalone flag; Collect, the dictionary fill and the
        /// CRC area helpers all read it.
        /// </summary>
        private readonly bool m_isCapSenseSupported;

        #endregion
    }
}
