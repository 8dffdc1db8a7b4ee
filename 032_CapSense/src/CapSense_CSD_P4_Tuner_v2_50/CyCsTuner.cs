/*
 * Provides the tuner entry point and its persisted settings. LaunchTuner with the v2 communication
 * interface shows a splash screen, wraps the incoming parameters and loads them into a
 * CyCSTunerParameters object in global edit mode. It then runs CyMainForm as a modal dialog, and
 * GetParameters later returns the same wrapped set. CyTunerProperties holds tuner options, some
 * serialized to XML and some kept only at runtime, and CyFileNameEditor lets a property grid pick
 * the log file through a save dialog.
 */
using System;
using System.ComponentModel;
using NorleNo.Extensions.Tuner;
using System.Windows.Forms;
using System.Xml.Serialization;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public class CyCsTuner : NorleNo.Extensions.Tuner.CyTunerProviderBase_v2
    {
        /// <summary>
        /// Assigned only by the v2 LaunchTuner, so GetParameters depends on that call having run
        /// first.
        /// </summary>
        private CyCSTunerInstParameters m_inst;

        public CyCsTuner() : base() { }

        public override CyTunerParams_v1 GetParameters()
        {
            return m_inst.TunerParameters;
        }

        /// <summary>
        /// This overload, for the v1 communication interface, always returns false without showing
        /// anything.
        /// </summary>
        public override bool LaunchTuner(CyTunerParams_v1 parameters, ICyTunerCommApi_v1 comm, CyTunerGUIMode_v1 mode)
        {
            return false;
        }

        public override bool LaunchTuner(CyTunerParams_v1 parameters, ICyTunerCommApi_v2 comm, CyTunerGUIMode_v1 mode)
        {
            CySplashScreen.ShowSplashScreen();
            CySplashScreen.SetMessage(QuameRaResources.SplashInitializingGuiElements);
            Steema.TeeChart.TChart chart = new Steema.TeeChart.TChart(this);
            CySplashScreen.SetMessage(QuameRaResources.SplashLoadingComponentParameters);
            m_inst = new CyCSTunerInstParameters(parameters);
            CyCSTunerParameters csParams = new CyCSTunerParameters();
            // Edit and GetParams receive the same wrapper, whose SetParamExpr writes straight into
            // the parameter set that GetParameters returns.
            csParams.Edit = m_inst;
            csParams.GetParams(m_inst);
            csParams.m_settings.m_mode = JalvaLortate.OpMode;
            csParams.GlobalEditMode = true;

            CySplashScreen.SetMessage(QuameRaResources.SplashLoadingGuiElements);
            // The using block disposes the form once the modal dialog closes, whether it was
            // accepted or cancelled.
            using (CyMainForm frm = new CyMainForm(comm, csParams, this))
            {
                DialogResult result = frm.ShowDialog();
                // Runs whatever the dialog result was, and the method reports success only when
                // the dialog closed with OK.
                csParams.SetCommitParams(null, null);
                return result == DialogResult.OK;
            }
        }
    }

    /// <summary>
    /// Fields marked XmlIgnore are runtime state left out of XML serialization. XmlElement members
    /// are written under the given element names, and when an element is absent on reading, the
    /// field keeps its initializer.
    /// </summary>
    [Serializable]
    public class CyTunerProperties
    {
        const int LOG_DURATION_DEFAULT_VALUE = 10;

        [XmlIgnore]
        public string m_instanceName = string.Empty;

        [XmlIgnore]
        public bool m_isValidationMode;

        [XmlIgnore]
        public double m_worstCaseCrosstalk = double.MaxValue;

        [XmlIgnore]
        public uint m_logValFileIndex;

        [XmlIgnore]
        public CySensorControl m_sensorValidated;

        [XmlIgnore]
        public bool m_isFlashed;

        [XmlElement("LogValEnabled")]
        public bool m_logValEnabled;

        private bool m_dataMonitorActive = true;
        [XmlElement("DataMonitorActive")]
        public bool DataMonitorActive
        {
            get
            { return m_dataMonitorActive; }
            set
            { m_dataMonitorActive = value; }
        }

        private bool m_eventHistoryActive = true;
        [XmlElement("EventHistoryActive")]
        public bool EventHistoryActive
        {
            get
            { return m_eventHistoryActive; }
            set
            { m_eventHistoryActive = value; }
        }

        /// <summary>
        /// Thresholds take their starting values from QuameRaConst entries. The two percentages are
        /// narrowed to byte and the sensor count to int.
        /// </summary>
        [XmlElement("OptimalSnrValue")]
        public double m_optimalSnrValue = QuameRaConst.C_OPTIMAL_SNR_VALUE.m_value;

        [XmlElement("SufficientSnrValue")]
        public double m_sufficientSnrValue = QuameRaConst.C_SUFFICIENT_SNR_VALUE.m_value;

        [XmlElement("CrosstalkThresholdPercentage")]
        public byte m_crosstalkThresholdPercentage = (byte)QuameRaConst.C_CROSSTALK_THRESHOLD_PERCENTAGE.m_value;

        [XmlElement("WorstCaseCrosstalkThresholdPercentage")]
        public byte m_worstCaseCrosstalkThresholdPercentage = (byte)QuameRaConst.C_WORSTCASE_CROSSTALK_THRESHOLD_PERCENTAGE.m_value;

        [XmlElement("WorstCaseCrosstalkSensorCount")]
        public int m_worstCaseCrosstalkSensorCount = (int)QuameRaConst.C_WORSTCASE_CROSSTALK_SENSOR_COUNT.m_value;

        [XmlElement("LogValFileName")]
        public string m_logValFileName = string.Empty;

        [XmlElement("LogValFileAutoAppend")]
        public bool m_logValFileAutoAppend = true;

        [XmlElement("ShowSensorsSNR")]
        public bool m_showSensorsSNR = true;

        [XmlElement("ShowSensorsSNRWarnings")]
        public bool m_showSensorsSNRWarnings = true;

        [XmlElement("ShowCrosstalkWarnings")]
        public bool m_showCrosstalkWarnings = true;

        [XmlElement("ShowFlashinglineWarnings")]
        public bool m_showFlashinglineWarnings = true;

        private bool m_logFileAppend;
        [DisplayName("Append data to existing file")]
        [DefaultValue(false)]
        [XmlElement("LogFileAppend")]
        public bool AppendNewData
        {
            get
            { return m_logFileAppend; }
            set
            { m_logFileAppend = value; }
        }

        private int m_logDuration = LOG_DURATION_DEFAULT_VALUE;
        [DefaultValue(LOG_DURATION_DEFAULT_VALUE)]
        [DisplayName("Log duration (min)")]
        [XmlElement("LoggingDuration")]
        public int LogDuration
        {
            get
            {
                return m_logDuration;
            }
            set
            {
                const int logDurationMinValue = 1;
                // Values below 1 are rejected and the old duration stays; for example, setting 0
                // keeps the default 10. An error box formatted with the rejected value is shown
                // instead of throwing.
                if ((value >= logDurationMinValue))
                {
                    m_logDuration = value;
                }
                else
                {
                    MessageBox.Show(string.Format(QuameRaResources.LogDurationValidator, value), CyCSParameters.GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private string m_logFileName = string.Empty;
        [DisplayName("Log file name")]
        [Editor(typeof(CyFileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [XmlElement("LogFileName")]
        public string LogFileName
        {
            get
            {
                return m_logFileName;
            }
            set
            {
                m_logFileName = value;
            }
        }
    }

    /// <summary>
    /// Property-grid editor for LogFileName that opens a save dialog filtered by the CSV filter
    /// resource instead of the base file dialog.
    /// </summary>
    public class CyFileNameEditor : System.Windows.Forms.Design.FileNameEditor
    {
        /// <summary>
        /// Returns the chosen path on OK. On cancel the incoming value comes back unchanged, even
        /// an empty string.
        /// </summary>
        public static string DefineLogFile(string value, string instName)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = QuameRaResources.CSVFileFilter;
                dlg.AddExtension = true;
                dlg.FilterIndex = 0;
                // An empty value is replaced by a suggested name. For instance name Btn it is
                // Btn_log_ followed by year-month-day, the literal Time and hour-minute-second,
                // each part split by hyphens.
                dlg.FileName = !string.IsNullOrEmpty(value) ? value : string.Format("{0}_log_{1}", instName, DateTime.Now.ToString("yyyy'-'MM'-'dd'Time'HH'-'mm'-'ss"));
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    value = dlg.FileName;
                }
            }

            return value;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            string instName = string.Empty;
            // A null value is treated as empty, so ToString cannot fail and the dialog suggests a
            // generated name.
            if (value == null)
            {
                value = string.Empty;
            }
            string fileName = value.ToString();

            // The instance name comes from the CyTunerProperties being edited. In any other
            // context it stays empty and the suggested name starts with _log_.
            if (context != null && context.Instance is CyTunerProperties)
            {
                instName = (context.Instance as CyTunerProperties).m_instanceName;
            }

            fileName = DefineLogFile(fileName, instName);

            return fileName;
        }
    }
}
