/*
 * Builds the RAM register block for one sensor and moves values between that block and the
 * CySensor object. The constructor sets the naming fields, API type and read-only host access,
 * then calls Initialize. Collect appends the registers in a fixed order, and the optional ones are
 * added only when their Has* property holds. SetValues writes IDAC values from the sensor into
 * IdacComp. GetValues and GetRuntimeValues copy IdacComp and Diff back into the sensor. The
 * helpers read the shared m_settings, m_parameters and m_widgets state from the base group.
 */
using System;

namespace CapSense.RegisterMap
{
    public class CyRegRamSensor : CyRegGroup
    {
        public CyRegRamSensor(CyParameters parameters, CySensor sensor)
            : base(parameters)
        {
            Sensor = sensor;

            // The upper-case sensor name is both the macro and the register name prefix. For
            // example, a sensor named "Button0_Sns0" gives BaseName "BUTTON0_SNS0_RAM_STRUCT" and
            // FieldName "button0_sns0".
            Macro = Sensor.Name.ToUpperInvariant();
            m_regNamePrefix = Macro;
            m_regGenericNamePrefix = "SNS";
            BaseName = string.Format("{0}_RAM_STRUCT", Macro);
            FieldName = Sensor.Name.ToLowerInvariant();
            ApiType = string.Format("{0}_{1}", m_instanceName, "RAM_SNS_STRUCT");
            HostAccess = CyEAccess.RO;

            // Sensor is assigned before Initialize because the register-building code reads
            // Sensor.Widget through IsIdacCompEnabled and GetIdacTunerAccess.
            Initialize();
        }

        public CySensor Sensor { get; private set; }

        public CyRegArray Raw { get; private set; }

        public CyRegArray Bsln { get; private set; }

        public CyRegArray BslnInv { get; private set; }

        public CyRegister SubConvNum { get; private set; }

        public CyRegArray BslnExt { get; private set; }

        public CyRegister Diff { get; private set; }

        public CyRegArray NegBslnRstCnt { get; private set; }

        public CyRegArray PosBslnRstCnt { get; private set; }

        public CyRegArray IdacComp { get; private set; }

        public bool HasBslnInv { get { return m_parameters.IsSelfTestBaselineDuplicationEnabled; } }

        /// <summary>
        /// SubConvNum exists when CSX widgets use skip-and-oversample, or when ISX widgets do.
        /// </summary>
        public bool HasSubConvNum
        {
            get
            {
                return (m_settings.HasCsxWidgets && m_settings.CsxSkipAndOversampleNodes) ||
                    (m_settings.HasIsxWidgets && m_settings.IsxSkipAndOversampleNodes);
            }
        }

        public bool HasBslnExt { get { return HasBaselineExt(); } }

        public bool HasPosBslnRstCnt { get { return m_settings.SensorAutoResetEnable; } }

        /// <summary>
        /// The array exists when any CSX widget is present, even if CSD compensation is off. For
        /// that reason a CSD sensor can own an IdacComp array whose compensation is disabled.
        /// </summary>
        public bool HasIdacComp
        {
            get { return m_settings.HasCsxWidgets || m_settings.CsdIdacCompEnable; }
        }

        /// <summary>
        /// Non-CSD sensors always report enabled. CSD sensors follow the CsdIdacCompEnable setting.
        /// </summary>
        public bool IsIdacCompEnabled
        {
            get
            {
                if (!Sensor.Widget.IsCsd)
                {
                    // Self-Cap is always Enabled.
                    return true;
                }
                return m_settings.CsdIdacCompEnable;
            }
        }

        /// <summary>
        /// Every array gets one item per scan frequency. With 3 frequencies, for example, Raw holds
        /// three UInt16 items. Diff and NegBslnRstCnt take their widths from configured byte sizes
        /// through GetRegSize, which accepts only 1, 2 or 4 and throws otherwise.
        /// </summary>
        protected override void Collect()
        {
            int numArrayItems = m_settings.GetNumScanFreqs();
            string formatArrayItems = string.Format("{0}_{1}", m_instanceName, "NUM_SCAN_FREQS");
            CyERegSize diffRegSize = CyRegUtils.GetRegSize(m_settings.GetThresholdByteSize());
            string diffApiType = string.Format("{0}_{1}", m_instanceName, "THRESHOLD_TYPE");
            CyERegSize negBslnRegSize = CyRegUtils.GetRegSize(m_settings.GetBaselineResetByteSize());
            string negBslnApiType = string.Format("{0}_{1}", m_instanceName, "LOW_BSLN_RST_TYPE");

            Raw = new CyRegArray(CyERegSize.UInt16, numArrayItems, "RAW", "raw", formatArrayItems);
            Raw.SkipMacro = true;
            Append(Raw);

            Bsln = new CyRegArray(CyERegSize.UInt16, numArrayItems, "BSLN", "bsln", formatArrayItems);
            Bsln.SkipMacro = true;
            Append(Bsln);

            if (HasBslnInv)
            {
                BslnInv = new CyRegArray(CyERegSize.UInt16, numArrayItems, "BSLN_INV", "bslnInv", formatArrayItems);
                BslnInv.SkipMacro = true;
                Append(BslnInv);
            }

            if (HasSubConvNum)
            {
                SubConvNum = new CyRegister(CyERegSize.UInt16, "SUB_CONV_NUM", "subConvNum");
                SubConvNum.SkipMacro = true;
                Append(SubConvNum);
            }

            if (HasBslnExt)
            {
                BslnExt = new CyRegArray(CyERegSize.UInt8, numArrayItems, "BSLN_EXT", "bslnExt", formatArrayItems);
                BslnExt.SkipMacro = true;
                Append(BslnExt);
            }

            Diff = new CyRegister(diffRegSize, "DIFF", "diff");
            Diff.ApiType = diffApiType;
            Diff.SkipMacro = true;
            Append(Diff);

            NegBslnRstCnt = new CyRegArray(negBslnRegSize, numArrayItems, "NEG_BSLN_RST_CNT", "negBslnRstCnt", formatArrayItems);
            NegBslnRstCnt.ApiType = negBslnApiType;
            NegBslnRstCnt.SkipMacro = true;
            Append(NegBslnRstCnt);

            if (HasIdacComp)
            {
                IdacComp = new CyRegArray(CyERegSize.UInt8, numArrayItems, "IDAC_COMP", "idacComp", formatArrayItems);
                IdacComp.HostAccess = GetIdacTunerAccess();
                // Macros for IdacComp are skipped whenever compensation is disabled for this
                // sensor's widget type.
                IdacComp.SkipMacro = !IsIdacCompEnabled;
                IdacComp.MultiMacro = true;
                Append(IdacComp);
            }
        }

        /// <summary>
        /// When auto-calibration is on for the widget's mode, the default IDACs are written instead
        /// of the sensor's configured ones.
        /// </summary>
        protected override void SetValues(bool recursive)
        {
            if (m_settings.IsIdacAutoCalibrateEnabled(Sensor.Widget.Mode))
            {
                IdacComp.SetValues(Sensor.Idac.GetDefaultIdacs());
            }
            else
            {
                IdacComp.SetValues(Sensor.Idac.GetIdacs());
            }
        }

        protected override void GetValues(bool recursive)
        {
            GetIdacValues();
            GetSignalValue();
        }

        /// <summary>
        /// With RW tuner access, the sensor's IDAC values are left unchanged and only the signal
        /// value is refreshed. With any other access, the IDACs are read back as well.
        /// </summary>
        public void GetRuntimeValues()
        {
            if (GetIdacTunerAccess() != CyEAccess.RW)
            {
                GetIdacValues();
            }

            GetSignalValue();
        }

        private void GetIdacValues()
        {
            Sensor.Idac.SetValues(IdacComp.GetValues<int>(null));
        }

        private void GetSignalValue()
        {
            // The GetValue extension converts the register value to the signal's type. It throws
            // CyRegisterValueException if that conversion fails.
            Sensor.SignalValue = Diff.GetValue(Sensor.SignalValue);
        }

        /// <summary>
        /// The result is used both as IdacComp's host access and as the gate in GetRuntimeValues.
        /// It is RO under auto-calibration or for CSD with SmartSense, and RW otherwise.
        /// </summary>
        private CyEAccess GetIdacTunerAccess()
        {
            if (m_settings.IsIdacAutoCalibrateEnabled(Sensor.Widget.Mode))
            {
                // If automatic calibration is enabled, the tuning tab can't update the sensor's IDAC values.
                return CyEAccess.RO;
            }
            if (Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                // If smart sense is enabled, tuning tab can't update the sensor's IDAC value.
                return CyEAccess.RO;
            }
            return CyEAccess.RW;
        }

        /// <summary>
        /// For IIR baselines, the result is true if some non-proximity widget exists and the
        /// regular filter is BaselinePerformance. It is also true if some proximity widget exists
        /// and the proximity filter is BaselinePerformance. Bucket baselines always return true,
        /// and any other baseline type throws ArgumentException.
        /// </summary>
        private bool HasBaselineExt()
        {
            CyEBaselineType baselineType = m_settings.BaselineType;
            switch (baselineType)
            {
                case CyEBaselineType.Iir:

                    // List.Find returns null when no widget matches, so each side is false when no
                    // widget of that kind exists.
                    bool usedByRegularIirSensors = (m_widgets.Find(widget => !widget.IsProximity) != null) &&
                        (m_settings.RegularIirFilterBaselineType == CyEIirBaselineFilter.BaselinePerformance);

                    bool usedByProxIirSensors = (m_widgets.Find(widget => widget.IsProximity) != null) &&
                        (m_settings.ProxIirFilterBaselineType == CyEIirBaselineFilter.BaselinePerformance);

                    return usedByRegularIirSensors || usedByProxIirSensors;

                case CyEBaselineType.Bucket:

                    // Bucket baseline always uses the extended baseline.
                    return true;

                default:
                    throw new ArgumentException("BaselineType");
            }
        }
    }
}
