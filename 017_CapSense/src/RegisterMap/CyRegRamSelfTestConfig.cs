/*
 * Lays out the RAM self-test configuration structure as twenty registers. All of them have
 * SkipMacro set and all are created regardless of parameter flags. Collect appends them in the
 * order of the numbered list above it, and widths only decrease along that order: one 32-bit
 * register, six 16-bit registers, then thirteen 8-bit registers, 29 bytes of register data in all.
 * SetValues and GetValues are empty, so no value is filled from or written back to the parameters
 * here.
 */
using System;
using System.Xml.Serialization;

namespace CapSense.RegisterMap
{
    public class CyRegRamSelfTestConfig : CyRegGroup
    {
        #region Types

        #endregion

        #region Fields

        private CyRegRamWidgetList m_regWidgets;

        #endregion

        #region Constructors
        public CyRegRamSelfTestConfig(CyParameters parameters, CyRegRamWidgetList regWidgets)
            : base(parameters)
        {
            m_regWidgets = regWidgets;
            // BaseName and the API type share a suffix, and the API type adds the instance name in
            // front. For instance CS, the API type is CS_RAM_TST_CONFIG_STRUCT.
            BaseName = "RAM_TST_CONFIG_STRUCT";
            FieldName = "selfTestConfig";
            ApiType = string.Format("{0}_{1}", m_instanceName, "RAM_TST_CONFIG_STRUCT");
            SkipMacro = true;
            Initialize();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Register properties are null until Collect has run. After that every one is set, because
        /// none of them is conditional.
        /// </summary>
        public CyRegister SnsShortTimeUs
        {
            get;
            private set;
        }

        public CyRegister SnsCapModClkKHz
        {
            get;
            private set;
        }

        public CyRegister SnsCapModClkDivider
        {
            get;
            private set;
        }

        public CyRegister SnsCapSnsClkHz
        {
            get;
            private set;
        }

        public CyRegister SnsCapSnsClkDivider
        {
            get;
            private set;
        }

        public CyRegister SnsCapVrefVoltage
        {
            get;
            private set;
        }

        public CyRegister SnsCapVrefGain
        {
            get;
            private set;
        }

        public CyRegister SnsCapResolution
        {
            get;
            private set;
        }

        public CyRegister FineInitTime
        {
            get;
            private set;
        }

        public CyRegister BistCsdSnsCapISC
        {
            get;
            private set;
        }

        public CyRegister BistCsxSnsCapISC
        {
            get;
            private set;
        }

        public CyRegister BistCsdShCapISC
        {
            get;
            private set;
        }

        public CyRegister StartupDelay
        {
            get;
            private set;
        }

        public CyRegister ExtCapVrefVoltage
        {
            get;
            private set;
        }

        public CyRegister ExtCapVrefGain
        {
            get;
            private set;
        }

        public CyRegister VddaModClkDivider
        {
            get;
            private set;
        }

        public CyRegister VddaVrefVoltage
        {
            get;
            private set;
        }

        public CyRegister VddaVrefGain
        {
            get;
            private set;
        }

        public CyRegister VddaResolution
        {
            get;
            private set;
        }

        public CyRegister VddaIdacDefault
        {
            get;
            private set;
        }

        /// <summary>
        /// Each Has property only reports the matching self-test flag from the parameters.
        /// </summary>
        public bool HasExtCap
        {
            get { return m_parameters.IsSelfTestExtCapEnabled; }
        }

        public bool HasIntCap
        {
            get { return m_parameters.IsSelfTestIntCapEnabled; }
        }

        public bool HasVddaVoltage
        {
            get { return m_parameters.IsSelfTestVddaEnabled; }
        }

        public bool HasShieldCap
        {
            get { return m_parameters.IsSelfTestShCapEnabled; }
        }

        #endregion

        #region Methods
        //(01) Sns_Cap_SnsClk_Hz
        //(02) Sns_Cap_SnsClk_Divider
        //(03) Sns_Cap_ModClk_KHz
        //(04) Sns_Cap_ModClk_Divider  
        //(05) Sns_Cap_VrefVoltage_Value
        //(06) Vdda_VrefVoltage_Value
        //(07) ExtCap_VrefVoltage_Value
        //(08) Vdda_Mod_Clk_Divider
        //(09) Vdda_VrefVoltage_Gain
        //(10) Vdda_Resolution
        //(11) Vdda_IdacDefault
        //(12) Sns_Cap_Resolution
        //(13) Sns_Cap_VrefVoltage_Gain
        //(14) Bist_SnsCap_CSDScan_Isc
        //(15) Bist_SnsCap_CSXScan_Isc
        //(16) Bist_ShCap_CSDScan_Isc
        //(17) ExtCap_VrefVoltage_Gain
        //(18) Startup_Delay
        //(19) Fine_Init_Time
        //(20) Sns_Short_Time
        protected override void Collect()
        {
            // This is item (01). It is the only 32-bit register and comes first. The six 16-bit
            // registers follow, from SNS_CAP_SNS_CLK_DIVIDER to EXT_CAP_VREF_VOLTAGE. Adding a
            // wider register after a narrower one would break the descending width order.
            SnsCapSnsClkHz = new CyRegister(CyERegSize.UInt32, "SNS_CAP_SNS_CLK_HZ", "snsCapSnsClkHz");
            SnsCapSnsClkHz.SkipMacro = true;
            Append(SnsCapSnsClkHz);

            // The sensor clock divider is 16-bit, although the frequency it pairs with needs 32
            // bits in Hz.
            SnsCapSnsClkDivider = new CyRegister(CyERegSize.UInt16, "SNS_CAP_SNS_CLK_DIVIDER", "snsCapSnsClkDivider");
            SnsCapSnsClkDivider.SkipMacro = true;
            Append(SnsCapSnsClkDivider);

            // The modulator clock is stored in kHz, which fits in 16 bits, unlike the sensor clock
            // stored in Hz.
            SnsCapModClkKHz = new CyRegister(CyERegSize.UInt16, "SNS_CAP_MOD_CLK_KHZ", "snsCapModClkKHz");
            SnsCapModClkKHz.SkipMacro = true;
            Append(SnsCapModClkKHz);

            SnsCapModClkDivider = new CyRegister(CyERegSize.UInt16, "SNS_CAP_MOD_CLK_DIVIDER", "snsCapModClkDivider");
            SnsCapModClkDivider.SkipMacro = true;
            Append(SnsCapModClkDivider);

            SnsCapVrefVoltage = new CyRegister(CyERegSize.UInt16, "SNS_CAP_VREF_VOLTAGE", "snsCapVrefVoltage");
            SnsCapVrefVoltage.SkipMacro = true;
            Append(SnsCapVrefVoltage);

            // The three reference voltage values sit together as 16-bit registers. Their gains
            // (VDDA_VREF_GAIN, SNS_CAP_VREF_GAIN, EXT_CAP_VREF_GAIN) are 8-bit and come later.
            VddaVrefVoltage = new CyRegister(CyERegSize.UInt16, "VDDA_VREF_VOLTAGE", "vddaVrefVoltage");
            VddaVrefVoltage.SkipMacro = true;
            Append(VddaVrefVoltage);

            ExtCapVrefVoltage = new CyRegister(CyERegSize.UInt16, "EXT_CAP_VREF_VOLTAGE", "extCapVrefVoltage");
            ExtCapVrefVoltage.SkipMacro = true;
            Append(ExtCapVrefVoltage);

            // From here to the end, every register is one byte wide.
            VddaModClkDivider = new CyRegister(CyERegSize.UInt8, "VDDA_MOD_CLK_DIVIDER", "vddaModClkDivider");
            VddaModClkDivider.SkipMacro = true;
            Append(VddaModClkDivider);

            VddaVrefGain = new CyRegister(CyERegSize.UInt8, "VDDA_VREF_GAIN", "vddaVrefGain");
            VddaVrefGain.SkipMacro = true;
            Append(VddaVrefGain);

            VddaResolution = new CyRegister(CyERegSize.UInt8, "VDDA_RESOLUTION", "vddaResolution");
            VddaResolution.SkipMacro = true;
            Append(VddaResolution);

            VddaIdacDefault = new CyRegister(CyERegSize.UInt8, "VDDA_IDAC_DEFAULT", "vddaIdacDefault");
            VddaIdacDefault.SkipMacro = true;
            Append(VddaIdacDefault);

            SnsCapResolution = new CyRegister(CyERegSize.UInt8, "SNS_CAP_RESOLUTION", "snsCapResolution");
            SnsCapResolution.SkipMacro = true;
            Append(SnsCapResolution);

            SnsCapVrefGain = new CyRegister(CyERegSize.UInt8, "SNS_CAP_VREF_GAIN", "snsCapVrefGain");
            SnsCapVrefGain.SkipMacro = true;
            Append(SnsCapVrefGain);

            // Three 8-bit BIST ISC settings follow: CSD sensor, CSX sensor and CSD shield, items
            // (14) to (16).
            BistCsdSnsCapISC = new CyRegister(CyERegSize.UInt8, "BIST_CSD_SNS_CAP_ISC", "bistCsdSnsCapISC");
            BistCsdSnsCapISC.SkipMacro = true;
            Append(BistCsdSnsCapISC);

            BistCsxSnsCapISC = new CyRegister(CyERegSize.UInt8, "BIST_CSX_SNS_CAP_ISC", "bistCsxSnsCapISC");
            BistCsxSnsCapISC.SkipMacro = true;
            Append(BistCsxSnsCapISC);

            BistCsdShCapISC = new CyRegister(CyERegSize.UInt8, "BIST_CSD_SH_CAP_ISC", "bistCsdShCapISC");
            BistCsdShCapISC.SkipMacro = true;
            Append(BistCsdShCapISC);

            ExtCapVrefGain = new CyRegister(CyERegSize.UInt8, "EXT_CAP_VREF_GAIN", "extCapVrefGain");
            ExtCapVrefGain.SkipMacro = true;
            Append(ExtCapVrefGain);

            StartupDelay = new CyRegister(CyERegSize.UInt8, "STARTUP_DELAY", "startupDelay");
            StartupDelay.SkipMacro = true;
            Append(StartupDelay);

            FineInitTime = new CyRegister(CyERegSize.UInt8, "FINE_INIT_TIME", "fineInitTime");
            FineInitTime.SkipMacro = true;
            Append(FineInitTime);

            // This is the last member, item (20). The register name is SNS_SHORT_TIME while the
            // field is snsShortTimeUs.
            SnsShortTimeUs = new CyRegister(CyERegSize.UInt8, "SNS_SHORT_TIME", "snsShortTimeUs");
            SnsShortTimeUs.SkipMacro = true;
            Append(SnsShortTimeUs);
        }

        /// <summary>
        /// The recursive flag has no effect here, because this group holds only plain registers and
        /// assigns none of their values.
        /// </summary>
        protected override void SetValues(bool recursive)
        {

        }

        protected override void GetValues(bool recursive)
        {

        }

        /// <summary>
        /// Uses the same count as the self-test result group: one for CSD, one more when CSD,
        /// shield and tank are all on, and two for CSX. Examples: CSD alone gives 1, CSD with
        /// shield but no tank also gives 1, everything enabled gives 4.
        /// </summary>
        private int GetExtCapArraySize()
        {
            int size = 0;
            if (m_settings.CsdEnable)
            {
                size++;
            }

            if (m_settings.CsdEnable && m_settings.Csd0ShieldEnable && m_settings.Csd0ShieldTankEnable)
            {
                size++;
            }

            if (m_settings.CsxEnable)
            {
                size++;
                size++;
            }

            return size;
        }


        #endregion
    }
}
