using System;
using System.Xml.Serialization;

using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
    /// <summary>
    /// Serializable tuner preferences; each XmlElement name is the key in the saved XML, so
    /// renaming one drops the stored value on the next load.
    /// </summary>
    [Serializable]
    public class CyTunerProperties
    {
        #region Validation mode properties
        /// <summary>
        /// Optimal value of signal-to-noise ratio. Green indicator appears when SNR 
        /// is greater than or equal to the value assigned here.
        /// </summary>
        [XmlElement("OptimalSnrValue")]
        public double m_optimalSnrValue = QuameRaConst.C_OPTIMAL_SNR_VALUE.m_value;

        /// <summary>
        /// Sufficient value of signal-to-noise ratio. Yellow indicator appears when SNR 
        /// is less than optimal, but greater than or equal to the value assigned here.
        /// </summary>
        [XmlElement("SufficientSnrValue")]
        public double m_sufficientSnrValue = QuameRaConst.C_SUFFICIENT_SNR_VALUE.m_value;

        /// <summary>
        /// The crosstalk threshold of any sensor.
        /// </summary>
        [XmlElement("CrosstalkThresholdPercentage")]
        public byte m_crosstalkThresholdPercentage = (byte)QuameRaConst.C_CROSSTALK_THRESHOLD_PERCENTAGE.m_value;

        /// <summary>
        /// Worst case crosstalk threshold of any sensor.
        /// </summary>
        [XmlElement("WorstCaseCrosstalkThresholdPercentage")]
        public byte m_worstCaseCrosstalkThresholdPercentage = (byte)QuameRaConst.C_WORSTCASE_CROSSTALK_THRESHOLD_PERCENTAGE.m_value;

        /// <summary>
        /// Minimum number of sensors that form the worst case crosstalk.
        /// </summary>
        [XmlElement("WorstCaseCrosstalkSensorCount")]
        public int m_worstCaseCrosstalkSensorCount = (int)QuameRaConst.C_WORSTCASE_CROSSTALK_SENSOR_COUNT.m_value;

        /// <summary>
        /// Worst case crosstalk value.
        /// </summary>
        [XmlIgnore()]
        public double m_worstCaseCrosstalk = Double.MaxValue;
        #endregion       

        #region Log file properties

        /// <summary>
        /// Log raw data duration in seconds.
        /// </summary>
        [XmlElement("LoggingDuration")]
        public decimal m_logDuration = 10;

        /// <summary>
        /// CSV file used to save log data.
        /// </summary>
        [XmlElement("LogFileName")]
        public string m_logFileName = string.Empty;

        /// <summary>
        /// If true the log data is appended to existing log file. 
        /// If false, existing log data is overwritten with new log data.
        /// </summary>
        [XmlElement("LogFileAppend")]
        public bool m_logFileAppend = false;
        #endregion


        /// <summary>
        /// CSV file used to save validation data
        /// </summary>
        [XmlElement("LogValFileName")]
        public string m_logValFileName = string.Empty;

        /// <summary>
        /// Append to log file the validation data formed by measuring sensor properties in a defined time frame
        /// and average their values after time expiration. Empty lines indicate sensor was 
        /// touched.
        /// </summary>
        [XmlElement("LogValEnabled")]
        public bool m_logValEnabled = false;

        /// <summary>
        /// If true the val data is appended to existing log file. 
        /// If false, existing val data is overwritten with new log data.
        /// </summary>
        [XmlElement("LogValFileAutoAppend")]
        public bool m_logValFileAutoAppend = true;

        #region Sensors tab properties

        /// <summary>
        /// If true SNR will be displayed on the Sensors tab.
        /// </summary>
        [XmlElement("ShowSensorsSNR")]
        public bool m_showSensorsSNR = true;

        /// <summary>
        /// If true SNR warnings will be displayed on the Sensors tab.
        /// </summary>
        [XmlElement("ShowSensorsSNRWarnings")]
        public bool m_showSensorsSNRWarnings = true;
        #endregion

        #region Crosstalk tab properties

        /// <summary>
        /// If true crosstalk warnings will be displayed on the Crosstalk tab.
        /// </summary>
        [XmlElement("ShowCrosstalkWarnings")]
        public bool m_showCrosstalkWarnings = true;
        #endregion

        #region Flashingline tab properties

        /// <summary>
        /// If true flashingline warnings will be displayed on the Flashinline tab
        /// </summary>
        [XmlElement("ShowFlashinglineWarnings")]
        public bool m_showFlashinglineWarnings = true;
        #endregion
        #region Log section
        /// <summary>
        /// Runtime-only state below is excluded from XML so saved preferences hold just the user
        /// settings.
        /// </summary>
        [XmlIgnore()]
        public uint m_logValFileIndex = 0;

       
        /// <summary>
        /// Sensor currently under validation; null when none is selected.
        /// </summary>
        [XmlIgnore()]
        public CySensorControl m_sensorValidated = null;
        [XmlIgnore()]
        public bool m_isFlashed = false;
        /// <summary>
        /// Not persisted, so each load starts outside validation mode.
        /// </summary>
        [XmlIgnore()]
        public bool m_isValidationMode = false; 
        #endregion
    }
}
