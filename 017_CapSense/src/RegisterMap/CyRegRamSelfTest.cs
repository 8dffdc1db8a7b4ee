/*
 * Lays out the RAM self-test result structure, and every member has SkipMacro set. Collect appends
 * registers in a fixed order. Many of them exist only when a matching parameter flag is on: the
 * external and internal capacitance arrays, shield capacitance, the inverted-baseline and
 * shorted-sensor id pairs, and the IDAC gain index and sensor clock. The result mask, VDDA voltage
 * and the three CRC registers are added unconditionally. SetValues and GetValues are empty, so no
 * values are set from or read back into the parameters.
 */
using System;
using System.Xml.Serialization;

namespace CapSense.RegisterMap
{
    public class CyRegRamSelfTest : CyRegGroup
    {
        #region Types

        #endregion

        #region Fields

        private CyRegRamWidgetList m_regWidgets;

        #endregion

        #region Constructors
        public CyRegRamSelfTest(CyParameters parameters, CyRegRamWidgetList regWidgets)
            : base(parameters)
        {
            m_regWidgets = regWidgets;
            BaseName = "RAM_SELF_TEST_STRUCT";
            FieldName = "selfTest";
            ApiType = string.Format("{0}_{1}", m_instanceName, "RAM_SELF_TEST_STRUCT");
            SkipMacro = true;
            Initialize();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Every register property stays null until Collect runs. An optional one stays null for
        /// good when its Has flag is false.
        /// </summary>
        public CyRegister TestResultMask
        {
            get;
            private set;
        }

        public CyRegArray ExtCap
        {
            get;
            private set;
        }

        public CyRegArray IntCap
        {
            get;
            private set;
        }

        public CyRegister VddaVoltage
        {
            get;
            private set;
        }

        public CyRegister ShieldCap
        {
            get;
            private set;
        }

        public CyRegister GlbCrcCalc
        {
            get;
            private set;
        }

        public CyRegister WdgtCrcCalc
        {
            get;
            private set;
        }

        public CyRegister WdgtCrcId
        {
            get;
            private set;
        }

        public CyRegister InvBslnWdgtId
        {
            get;
            private set;
        }

        public CyRegister InvBslnSnsId
        {
            get;
            private set;
        }

        public CyRegister ShortedWdgtId
        {
            get;
            private set;
        }

        public CyRegister ShortedSnsId
        {
            get;
            private set;
        }

        public CyRegister P2pWdgtId
        {
            get;
            private set;
        }

        public CyRegister P2pSnsId
        {
            get;
            private set;
        }

        public CyRegister IdacGainIndex
        {
            get;
            private set;
        }

        public CyRegister SnsClk
        {
            get;
            private set;
        }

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

        /// <summary>
        /// Both inverted-baseline ids use the same flag, so they are added together or not at all.
        /// </summary>
        public bool HasInvBslnWdgtId
        {
            get { return m_parameters.IsSelfTestBaselineDuplicationEnabled; }
        }

        public bool HasInvBslnSnsId
        {
            get { return m_parameters.IsSelfTestBaselineDuplicationEnabled; }
        }

        /// <summary>
        /// Both shorted-sensor ids use the same flag, so they always appear as a pair.
        /// </summary>
        public bool HasShortedWdgtId
        {
            get { return m_parameters.IsSelfTestSnsShortEnabled; }
        }

        public bool HasShortedSnsId
        {
            get { return m_parameters.IsSelfTestSnsShortEnabled; }
        }

        /// <summary>
        /// These return false outright, so the P2P id registers are never created and their
        /// properties stay null.
        /// </summary>
        public bool HasP2pWdgtId
        {
            get { return false; }
        }

        public bool HasP2pSnsId
        {
            get { return false; }
        }

        /// <summary>
        /// The IDAC gain index and the sensor clock follow the global SelfTestEnable switch in
        /// Settings, not a per-test parameter flag.
        /// </summary>
        public bool HasIdacGainIndex
        {
            get { return m_parameters.Settings.SelfTestEnable; }
        }

        public bool HasSnsClk
        {
            get { return m_parameters.Settings.SelfTestEnable; }
        }

        #endregion

        #region Methods
        protected override void Collect()
        {
            // Registers are appended in the order they should appear. Inserting or moving one
            // changes the position of every member after it.
            TestResultMask = new CyRegister(CyERegSize.UInt32, "TEST_RESULT_MASK", "testResultMask");
            TestResultMask.SkipMacro = true;
            Append(TestResultMask);

            if (HasExtCap)
            {
                // The array length ranges from zero to four depending on the enabled sensing
                // modes. Its length macro is the instance name plus TST_EXT_CAPS_NUM.
                int arraySize = GetExtCapArraySize();
                string arrayMacro = string.Format("{0}_{1}", m_instanceName, "TST_EXT_CAPS_NUM");
                ExtCap = new CyRegArray(CyERegSize.UInt16, arraySize, "EXT_CAP", "extCap", arrayMacro);
                ExtCap.SkipMacro = true;
                Append(ExtCap);
            }

            if (HasIntCap)
            {
                // The internal capacitance array always has two 16-bit entries and passes no size
                // macro.
                IntCap = new CyRegArray(CyERegSize.UInt16, 2, "INT_CAP", "intCap", null);
                IntCap.SkipMacro = true;
                Append(IntCap);
            }

            VddaVoltage = new CyRegister(CyERegSize.UInt16, "VDDA_VOLTAGE", "vddaVoltage");
            VddaVoltage.SkipMacro = true;
            Append(VddaVoltage);

            if (HasShieldCap)
            {
                ShieldCap = new CyRegister(CyERegSize.UInt32, "SHIELD_CAP", "shieldCap");
                ShieldCap.SkipMacro = true;
                Append(ShieldCap);
            }

            // The three CRC registers are added whatever the flags: a 16-bit global result, a
            // 16-bit widget result and an 8-bit widget id.
            GlbCrcCalc = new CyRegister(CyERegSize.UInt16, "GLB_CRC_CALC", "glbCrcCalc");
            GlbCrcCalc.SkipMacro = true;
            Append(GlbCrcCalc);

            WdgtCrcCalc = new CyRegister(CyERegSize.UInt16, "WDGT_CRC_CALC", "wdgtCrcCalc");
            WdgtCrcCalc.SkipMacro = true;
            Append(WdgtCrcCalc);

            WdgtCrcId = new CyRegister(CyERegSize.UInt8, "WDGT_CRC_ID", "wdgtCrcId");
            WdgtCrcId.SkipMacro = true;
            Append(WdgtCrcId);

            if (HasInvBslnWdgtId)
            {
                InvBslnWdgtId = new CyRegister(CyERegSize.UInt8, "INV_BSLN_WDGT_ID", "invBslnWdgtId");
                InvBslnWdgtId.SkipMacro = true;
                Append(InvBslnWdgtId);
            }

            if (HasInvBslnSnsId)
            {
                InvBslnSnsId = new CyRegister(CyERegSize.UInt8, "INV_BSLN_SNS_ID", "invBslnSnsId");
                InvBslnSnsId.SkipMacro = true;
                Append(InvBslnSnsId);
            }

            if (HasShortedWdgtId)
            {
                ShortedWdgtId = new CyRegister(CyERegSize.UInt8, "SHORTED_WDGT_ID", "shortedWdgtId");
                ShortedWdgtId.SkipMacro = true;
                Append(ShortedWdgtId);
            }

            if (HasShortedSnsId)
            {
                ShortedSnsId = new CyRegister(CyERegSize.UInt8, "SHORTED_SNS_ID", "shortedSnsId");
                ShortedSnsId.SkipMacro = true;
                Append(ShortedSnsId);
            }

            if (HasP2pWdgtId)
            {
                P2pWdgtId = new CyRegister(CyERegSize.UInt8, "P2P_WDGT_ID", "p2pWdgtId");
                P2pWdgtId.SkipMacro = true;
                Append(P2pWdgtId);
            }

            if (HasP2pSnsId)
            {
                P2pSnsId = new CyRegister(CyERegSize.UInt8, "P2P_SNS_ID", "p2pSnsId");
                P2pSnsId.SkipMacro = true;
                Append(P2pSnsId);
            }

            if (HasIdacGainIndex)
            {
                IdacGainIndex = new CyRegister(CyERegSize.UInt8, "IDAC_GAIN_INDEX", "idacGainIndex");
                IdacGainIndex.SkipMacro = true;
                Append(IdacGainIndex);
            }

            if (HasSnsClk)
            {
                SnsClk = new CyRegister(CyERegSize.UInt16, "SNS_CLK", "snsClk");
                SnsClk.SkipMacro = true;
                Append(SnsClk);
            }

        }

        protected override void SetValues(bool recursive)
        {

        }

        protected override void GetValues(bool recursive)
        {

        }

        /// <summary>
        /// Counts one entry for CSD, one more when CSD, shield and shield tank are all enabled, and
        /// two for CSX. Examples: all of them enabled gives 1 + 1 + 2 = 4; CSX alone gives 2; CSD
        /// with shield but no tank gives 1; neither mode gives 0.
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
