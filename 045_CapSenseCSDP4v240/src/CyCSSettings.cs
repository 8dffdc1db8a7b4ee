/*
 * Holds the CapSense CSD configuration, which is edited, saved and restored in two ways. Plain
 * public fields are written by XmlSerializer under fixed element names, and GetParams and
 * SetParams copy them from and to the instance parameters. Properties read and write instance
 * parameters directly through the inherited GetValue and SetValue with the Edit object. The query
 * fields must be assigned before the clock, device and part-number helpers are used; without them
 * those helpers return -1, false or an empty string. The remaining methods derive register values
 * from the sense and modulator clock dividers and check widget and slider settings against
 * device-dependent rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// Serializable covers binary copies, while XML layout is set by the XmlElement and XmlIgnore
    /// attributes on each member. An element string must stay unchanged for XML written earlier to
    /// map back onto the same member.
    /// </summary>
    [Serializable]
    public class CyCSSettings : CyParamInteraction, ICyPropertiesWrapper
    {

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; it builds the gestures without a
        /// parameters object, unlike the overload below.
        /// </summary>
        public CyCSSettings()
        {
            m_gestures = new CyGestures();
        }

        /// <summary>
        /// The parameter object is handed only to the gestures; every other setting starts from its
        /// field initializer or type default in both constructors.
        /// </summary>
        public CyCSSettings(CyCSParameters parameters)
        {
            m_gestures = new CyGestures(parameters);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Parameter keys used with GetValue, SetValue and SetParamExpr; several also serve as XML
        /// element names through the attributes below, so one string may name both the component
        /// parameter and the saved element.
        /// </summary>
        internal const string P_CURRENT_SOURCE = "CurrentSource";
        internal const string P_PRS_OPTIONS = "PrsOptions";
        internal const string P_SHIELD_ENABLE = "ShieldEnable";
        internal const string P_SHIELD_DELAY = "ShieldDelay";
        internal const string P_SHIELD_TANK_ENABLE = "ShieldTankEnable";
        internal const string P_GUARD_SENSOR_ENABLE = "GuardSensorEnable";
        internal const string P_SCAN_SPEED = "ScanSpeed";
        internal const string P_SENSOR_AUTO_RESET = "SensorAutoReset";
        internal const string P_WIDGET_RESOLUTION = "WidgetResolution";
        internal const string P_IDAC_RANGE = "IDACRange";
        internal const string P_IDAC_COUNT = "IDACsCount";
        internal const string P_CONNECT_INACTIVE_SENSORS = "ConnectInactiveSensors";
        internal const string P_ANALOG_SWITCH_DIVIDER = "AnalogSwitchDivider";
        internal const string P_MODULATOR_DIVIDER = "ModulatorClkDivider";
        /// <summary>
        /// This parameter key differs from the XML element name "MultipleAnalogSwitchDivider" used
        /// on m_multipleASD, so the two names are independent and both must be kept.
        /// </summary>
        internal const string P_MULTIPLE_ANALOG_SWITCH_DIVIDER = "SensorsFreqSettingsInd";
        internal const string P_RAW_DATA_FILTER_TYPE = "RawDataFilterType";
        internal const string P_WATER_PROOFING_ENABLED = "WaterProofingEnabled";
        internal const string P_TUNING_METHOD = "TuningMethod";
        internal const string P_ENABLE_TUNE_HELPER = "EnableTuneHelper";
        internal const string P_EZI2C_INSTANCE_NAME = "CustomEzI2CInstanceName";
        internal const string P_NEGATIVE_NOISE_THRESHOLD = "NegativeNoiseThreshold";
        internal const string P_LOW_BASELINE_RESET = "LowBaselineReset";
        internal const string P_IMMUNITY_LEVEL = "ImmunityLevel";
        internal const string P_THRESHOLD_MODE = "ThresholdMode";
        internal const string P_ENABLE_BIST = "EnableBIST";
        internal const string P_CMOD_PRECHARGE = "CmodPrecharge";
        internal const string P_CSH_TANK_PRECHARGE = "CshTankPrecharge";
        internal const string P_VREF_OPTIONS = "VrefOptions";
        internal const string P_VREF_VALUE = "VrefValue";
        internal const string P_EMC_SENSOR_NUMBER = "EmcSensorNumber";
        internal const string P_ENABLE_AUTO_CALIBRATION = "EnableAutoCalibration";
        internal const string PRT_REG_NAME_REPLACEMENT_STRING = "PrtRegNameReplacementString";

        /// <summary>
        /// NOTE! Gestures definitions start
        /// </summary>
        internal const string P_CLICKS_ENABLED = "Gestures_ClicksEnabled";
        /// <summary>
        /// Every gesture key carries the "Gestures_" prefix, which sets them apart from the sensing
        /// keys above.
        /// </summary>
        internal const string P_ZOOM_ENABLED = "Gestures_ZoomEnabled";
        internal const string P_SCROLLS_ENABLED = "Gestures_ScrollsEnabled";
        internal const string P_ONE_FINGER_SCROLLS_ENABLED = "Gestures_OneFingerScrollsEnabled";
        internal const string P_TWO_FINGER_SCROLLS_ENABLED = "Gestures_TwoFingerScrollsEnabled";
        internal const string P_PANS_ENABLED = "Gestures_PansEnabled";
        internal const string P_FLICKS_ENABLED = "Gestures_FlicksEnabled";
        internal const string P_ROTATE_ENABLED = "Gestures_RotateEnabled";
        internal const string P_EDGE_SWIPES_ENABLED = "Gestures_EdgeSwipesEnabled";

        internal const string P_TWO_FINGER_SETTLING_COUNT = "Gestures_TwoFingerSettlingCount";
        internal const string P_SINGLE_CLICK_MIN_TIMEOUT = "Gestures_SingleClickMinTimeout";
        internal const string P_SINGLE_CLICK_MAX_TIMEOUT = "Gestures_SingleClickMaxTimeout";
        internal const string P_DOUBLE_CLICK_MIN_TIMEOUT = "Gestures_DoubleClickMinTimeout";
        internal const string P_DOUBLE_CLICK_MAX_TIMEOUT = "Gestures_DoubleClickMaxTimeout";
        internal const string P_TWO_FINGER_CLICK_MIN_TIMEOUT = "Gestures_TwoFingerClickMinTimeout";
        internal const string P_TWO_FINGER_CLICK_MAX_TIMEOUT = "Gestures_TwoFingerClickMaxTimeout";
        internal const string P_DOUBLE_CLICK_MAX_RADIUS = "Gestures_DoubleClickMaxRadius";
        internal const string P_CLICK_X_RADIUS_PIXELS = "Gestures_ClickXRadiusPixels";
        internal const string P_CLICK_Y_RADIUS_PIXELS = "Gestures_ClickYRadiusPixels";
        internal const string P_ZOOM_ACTIVE_DISTANCE_THRESHOLD_X = "Gestures_ZoomActiveDistanceThresholdX";
        internal const string P_ZOOM_ACTIVE_DISTANCE_THRESHOLD_Y = "Gestures_ZoomActiveDistanceThresholdY";
        internal const string P_DEBOUNCE_ZOOM_COUNT = "Gestures_DebounceZoomCount";
        internal const string P_DEBOUNCE_TWO_FINGER_SCROLL_TO_ZOOM_COUNT = "Gestures_DebounceTwoFingerScrollToZoomCount";

        internal const string P_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X = "Gestures_OneFingerInertialScrollActiveDistanceThresholdX";
        internal const string P_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y = "Gestures_OneFingerInertialScrollActiveDistanceThresholdY";
        internal const string P_ONE_FINGER_INERTIAL_SCROLL_COUNT_LEVEL = "Gestures_OneFingerInertialScrollCountLevel";
        internal const string P_ONE_FINGER_SCROLL_DEBOUNCE_COUNT = "Gestures_OneFingerScrollDebounceCount";
        internal const string P_ONE_FINGER_SCROLL_STEP_1 = "Gestures_OneFingerScrollStep1";
        internal const string P_ONE_FINGER_SCROLL_STEP_2 = "Gestures_OneFingerScrollStep2";
        internal const string P_ONE_FINGER_SCROLL_STEP_3 = "Gestures_OneFingerScrollStep3";
        internal const string P_ONE_FINGER_SCROLL_STEP_4 = "Gestures_OneFingerScrollStep4";
        internal const string P_ONE_FINGER_SCROLL_THRESHOLD_1_X = "Gestures_OneFingerScrollThreshold1X";
        internal const string P_ONE_FINGER_SCROLL_THRESHOLD_1_Y = "Gestures_OneFingerScrollThreshold1Y";
        internal const string P_ONE_FINGER_SCROLL_THRESHOLD_2_X = "Gestures_OneFingerScrollThreshold2X";
        internal const string P_ONE_FINGER_SCROLL_THRESHOLD_2_Y = "Gestures_OneFingerScrollThreshold2Y";
        internal const string P_ONE_FINGER_SCROLL_THRESHOLD_3_X = "Gestures_OneFingerScrollThreshold3X";
        internal const string P_ONE_FINGER_SCROLL_THRESHOLD_3_Y = "Gestures_OneFingerScrollThreshold3Y";
        internal const string P_ONE_FINGER_SCROLL_THRESHOLD_4_X = "Gestures_OneFingerScrollThreshold4X";
        internal const string P_ONE_FINGER_SCROLL_THRESHOLD_4_Y = "Gestures_OneFingerScrollThreshold4Y";

        internal const string P_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X = "Gestures_TwoFingerInertialScrollActiveDistanceThresholdX";
        internal const string P_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y = "Gestures_TwoFingerInertialScrollActiveDistanceThresholdY";
        internal const string P_TWO_FINGER_INERTIAL_SCROLL_COUNT_LEVEL = "Gestures_TwoFingerInertialScrollCountLevel";
        internal const string P_TWO_FINGER_SCROLL_DEBOUNCE_COUNT = "Gestures_TwoFingerScrollDebounceCount";
        internal const string P_TWO_FINGER_SCROLL_STEP_1 = "Gestures_TwoFingerScrollStep1";
        internal const string P_TWO_FINGER_SCROLL_STEP_2 = "Gestures_TwoFingerScrollStep2";
        internal const string P_TWO_FINGER_SCROLL_STEP_3 = "Gestures_TwoFingerScrollStep3";
        internal const string P_TWO_FINGER_SCROLL_STEP_4 = "Gestures_TwoFingerScrollStep4";
        internal const string P_TWO_FINGER_SCROLL_THRESHOLD_1_X = "Gestures_TwoFingerScrollThreshold1X";
        internal const string P_TWO_FINGER_SCROLL_THRESHOLD_1_Y = "Gestures_TwoFingerScrollThreshold1Y";
        internal const string P_TWO_FINGER_SCROLL_THRESHOLD_2_X = "Gestures_TwoFingerScrollThreshold2X";
        internal const string P_TWO_FINGER_SCROLL_THRESHOLD_2_Y = "Gestures_TwoFingerScrollThreshold2Y";
        internal const string P_TWO_FINGER_SCROLL_THRESHOLD_3_X = "Gestures_TwoFingerScrollThreshold3X";
        internal const string P_TWO_FINGER_SCROLL_THRESHOLD_3_Y = "Gestures_TwoFingerScrollThreshold3Y";
        internal const string P_TWO_FINGER_SCROLL_THRESHOLD_4_X = "Gestures_TwoFingerScrollThreshold4X";
        internal const string P_TWO_FINGER_SCROLL_THRESHOLD_4_Y = "Gestures_TwoFingerScrollThreshold4Y";
        internal const string P_ACTIVE_EDGE_SWIPE_THRESHOLD = "Gestures_ActiveEdgeSwipeThreshold";
        internal const string P_TOP_ANGLE_THRESHOLD = "Gestures_TopAngleThreshold";
        internal const string P_BOTTOM_ANGLE_THRESHOLD = "Gestures_BottomAngleThreshold";
        internal const string P_WIDTH_OF_DISAMBIGUATION_REGION = "Gestures_WidthOfDisambiguationRegion";
        internal const string P_GESTURES_EDGE_SWIPE_TIME = "Gestures_EdgeSwipeTime";
        internal const string P_GESTURES_EDGE_SWIPE_COMPLETE_TIMEOUT = "Gestures_EdgeSwipeCompleteTimeout";
        internal const string P_FLICK_ACTIVE_DISTANCE_THRESHOLD_X = "Gestures_FlickActiveDistanceThresholdX";
        internal const string P_FLICK_ACTIVE_DISTANCE_THRESHOLD_Y = "Gestures_FlickActiveDistanceThresholdY";
        internal const string P_FLICK_SAMPLE_TIME = "Gestures_FlickSampleTime";
        internal const string P_ROTATE_ACTIVE_ANGLE_THRESHOLD = "Gestures_RotateActiveAngleThreshold";
        internal const string P_ROTATE_DEBOUNCE_LIMIT = "Gestures_RotateDebounceLimit";

        /// <summary>
        /// NOTE! Gestures definitions end
        /// </summary>

        internal const string P_BALLISTIC_MULTIPLIER_ENABLED = "BallisticMultiplierEnabled";
        /// <summary>
        /// The trackpad and ballistic keys back XmlIgnore properties, so their values live only in
        /// the instance parameters and are never written into the settings XML.
        /// </summary>
        internal const string P_TRACKPAD_API_RESOLUTION_COL = "TrackpadApiResolutionCol";
        internal const string P_TRACKPAD_API_RESOLUTION_ROW = "TrackpadApiResolutionRow";
        internal const string P_TRACKPAD_EXISTS = "TrackpadExists";
        internal const string P_IS_TRACKPAD_SUPPORTED = "IsTrackpadSupported";
        /// <summary>
        /// Value of the M0S8CSD_BLOCK_VER parameter that IsCsdIpBlockVer0 compares against; that
        /// test selects the divider arithmetic in the analog switch methods.
        /// </summary>
        private const int M0S8_CSD_IP_BLOCK_VER_0 = 0;
        /// <summary>
        /// Clock name that GetInternalClockFrequencyInKHz passes to GetClockFrequencyInKHz.
        /// </summary>
        private const string INT_CLK = "or_sclk2";

        /// <summary>
        /// The query interfaces and the mode are NonSerialized and XmlIgnore, so after any
        /// deserialization they are null until the caller sets them again. GetClockFrequencyInKHz
        /// and GetIMOClockFrequency catch the resulting exception and return -1, and the device
        /// checks test m_deviceQuery for null.
        /// </summary>
        [NonSerialized, XmlIgnore]
        public NorleNo.Extensions.Gde.ICyTerminalQuery_v1 m_termQuery;
        [NonSerialized, XmlIgnore]
        public NorleNo.Extensions.Gde.IDralaLixQuery_v1 m_designQuery;
        [NonSerialized, XmlIgnore]
        public NorleNo.Extensions.Gde.ICyDeviceQuery_v1 m_deviceQuery;
        [NonSerialized, XmlIgnore]
        public JalvaLortate m_mode;

        /// <summary>
        /// Fields from here down are written by XmlSerializer under the given names. Most are also
        /// filled by GetParams and written back by SetParams. Prs_12bits, Res8 and Normal are the
        /// starting values when neither source supplies one.
        /// </summary>
        [XmlElement(P_CURRENT_SOURCE)]
        public CyCurrentSourceOptions m_currentSource;

        /// <summary>
        /// The element name "Prs" differs from the parameter key P_PRS_OPTIONS used for the same
        /// value in GetParams and SetParams.
        /// </summary>
        [XmlElement("Prs")]
        public CyPrsOptions m_prs = CyPrsOptions.Prs_12bits;

        [XmlElement(P_SHIELD_ENABLE)]
        public bool m_shieldEnable;

        [XmlElement(P_SHIELD_DELAY)]
        public CyShieldDelayOptions m_shieldDelay;

        [XmlElement(P_SHIELD_TANK_ENABLE)]
        public bool m_shieldTankEnable;

        /// <summary>
        /// The Vref option and value are kept out of XML and are not exchanged by GetParams or
        /// SetParams. m_vrefVdacValue starts from the constant's m_value narrowed to a byte.
        /// </summary>
        [XmlIgnore]
        public CyVrefOptions m_vrefOption;

        [XmlIgnore]
        public byte m_vrefVdacValue = (byte)CyCsConst.C_VREF_VALUE.m_value;

        [XmlElement(P_WIDGET_RESOLUTION)]
        public CyWidgetResolution m_widgetResolution = CyWidgetResolution.Res8;

        [XmlElement(P_SCAN_SPEED)]
        public CyScanSpeedOptions m_scanSpeed = CyScanSpeedOptions.Normal;

        [XmlElement("MultipleAnalogSwitchDivider")]
        public bool m_multipleASD;

        [XmlElement("GuardSensorEnable")]
        public bool m_guardSensorEnable;

        [XmlElement("SensorAutoReset")]
        public bool m_sensorAutoReset;

        [XmlElement("ConnectInactiveSensors")]
        public CyConnectInactiveSensorsOptions m_connectInactiveSensors;

        /// <summary>
        /// Serialized here as "IdacRange"; the IdacRange property below is XmlIgnore, so the value
        /// appears once in the XML. GetIdac1Range reads this field.
        /// </summary>
        [XmlElement("IdacRange")]
        public CyIdacRangeOptions m_idacRange;

        /// <summary>
        /// Saved in XML but not copied by GetParams or SetParams, so it travels only through
        /// serialization.
        /// </summary>
        [XmlElement("MeasureType")]
        public CyMeasureTypeOptions m_measureType;

        [XmlElement("CmodPrecharge")]
        public CyCapacitorPrechargeOptions m_cmodPrecharge;

        [XmlElement("Csh_tankPrecharge")]
        public CyCapacitorPrechargeOptions m_cshTankPrecharge;

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from trying to write the delegate.
        /// </summary>
        [XmlIgnore]
        public System.EventHandler m_configurationChanged;
        /// <summary>
        /// Private, so XmlSerializer reaches it only through the public Gestures property, which
        /// has no XmlIgnore and is therefore written as a Gestures element. Binary serialization
        /// stores the field itself.
        /// </summary>
        private CyGestures m_gestures;

        #endregion

        #region Properties

        /// <summary>
        /// Uses the single-argument GetValue overload, and only when Edit is set; without an Edit
        /// it yields an empty string instead of querying.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public virtual string InstanceName
        {
            get
            {
                if (Edit != null)
                {
                    return GetValue<string>("INSTANCE_NAME");
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Properties in this style have no backing field. Each get and set goes straight to the
        /// named instance parameter through Edit, so the value reflects the parameter store rather
        /// than this object. XmlIgnore keeps them out of the XML.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool BallisticMultiplierEnabled
        {
            get { return GetValue<bool>(Edit, P_BALLISTIC_MULTIPLIER_ENABLED); }
            set { SetValue(P_BALLISTIC_MULTIPLIER_ENABLED, value); }
        }

        [Browsable(false)]
        [XmlIgnore]
        public ushort TrackpadApiResolutionCol
        {
            get { return GetValue<ushort>(Edit, P_TRACKPAD_API_RESOLUTION_COL); }
            set { SetValue(P_TRACKPAD_API_RESOLUTION_COL, value); }
        }

        [Browsable(false)]
        [XmlIgnore]
        public ushort TrackpadApiResolutionRow
        {
            get { return GetValue<ushort>(Edit, P_TRACKPAD_API_RESOLUTION_ROW); }
            set { SetValue(P_TRACKPAD_API_RESOLUTION_ROW, value); }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool TrackpadExists
        {
            get { return GetValue<bool>(Edit, P_TRACKPAD_EXISTS); }
            set { SetValue(P_TRACKPAD_EXISTS, value); }
        }

        /// <summary>
        /// A parameter-backed property marked XmlElement is still saved from its getter. On
        /// deserialization XmlSerializer calls the setter, which forwards the loaded value to
        /// SetValue.
        /// </summary>
        [XmlElement(P_TUNING_METHOD)]
        [Browsable(false)]
        public CyTuningMethodOptions TuningMethod
        {
            get { return GetValue<CyTuningMethodOptions>(Edit, P_TUNING_METHOD); }
            set { SetValue(P_TUNING_METHOD, value); }
        }

        [Browsable(false)]
        [XmlElement(P_RAW_DATA_FILTER_TYPE)]
        public CyRawDataFilterOptions RawDataFilterType
        {
            get { return GetValue<CyRawDataFilterOptions>(Edit, P_RAW_DATA_FILTER_TYPE); }
            set { SetValue(P_RAW_DATA_FILTER_TYPE, value); }
        }

        /// <summary>
        /// Backed by the P_IDAC_COUNT parameter but saved under the element name "IdacCount".
        /// </summary>
        [Browsable(false)]
        [XmlElement("IdacCount")]
        public byte IdacCount
        {
            get { return GetValue<byte>(Edit, P_IDAC_COUNT); }
            set { SetValue(P_IDAC_COUNT, value); }
        }

        [XmlElement(P_IMMUNITY_LEVEL)]
        [Browsable(false)]
        public CyImmunityLevelOptions ImmunityLevel
        {
            get { return GetValue<CyImmunityLevelOptions>(Edit, P_IMMUNITY_LEVEL); }
            set { SetValue(P_IMMUNITY_LEVEL, value); }
        }

        [XmlElement(P_THRESHOLD_MODE)]
        [Browsable(false)]
        public bool ThresholdMode
        {
            get 
            {
                // With any tuning method other than Tuning_Auto, the getter reports true whatever
                // is stored. The setter always writes the parameter, so a false written during
                // manual tuning stays hidden until TuningMethod becomes Tuning_Auto.
                if (TuningMethod != CyTuningMethodOptions.Tuning_Auto)
                {
                    return true;
                }
                return GetValue<bool>(Edit, P_THRESHOLD_MODE);
            }
            set { SetValue(P_THRESHOLD_MODE, value); }
        }

        [Browsable(false)]
        [XmlElement("WaterProofing")]
        public bool WaterProofing
        {
            get { return GetValue<bool>(Edit, P_WATER_PROOFING_ENABLED); }
            set { SetValue(P_WATER_PROOFING_ENABLED, value); }
        }

        [XmlElement(P_ENABLE_BIST)]
        [Browsable(false)]
        public bool EnableBist
        {
            get { return GetValue<bool>(Edit, P_ENABLE_BIST); }
            set { SetValue(P_ENABLE_BIST, value); }
        }

        /// <summary>
        /// Read-only and XmlIgnore, so its value only ever comes from the parameter store.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string PrtRegNameReplacementString
        {
            get { return GetValue<string>(Edit, PRT_REG_NAME_REPLACEMENT_STRING); }
        }

        [Browsable(false)]
        [XmlIgnore]
        public byte EmcSensorNumber
        {
            get { return GetValue<byte>(Edit, P_EMC_SENSOR_NUMBER); }
            set { SetValue(P_EMC_SENSOR_NUMBER, value); }
        }

        [Browsable(false)]
        [XmlElement(P_ENABLE_AUTO_CALIBRATION)]
        public bool EnableAutoCalibration
        {
            get { return GetValue<bool>(Edit, P_ENABLE_AUTO_CALIBRATION); }
            set { SetValue(P_ENABLE_AUTO_CALIBRATION, value); }
        }

        /// <summary>
        /// Wraps the m_idacRange field instead of a parameter, so a change stays local until
        /// SetParams writes it. It is shown in a property grid under this display name.
        /// </summary>
        [XmlIgnore]
        [DisplayName("IDAC range")]
        public CyIdacRangeOptions IdacRange
        {
            get { return m_idacRange; }
            set { m_idacRange = value; }
        }

        /// <summary>
        /// RefreshProperties.All makes a property grid re-read every property after this divider
        /// changes. This divider and ModulatorDivider are combined by GetAnalogSwitchRegValue.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [XmlElement(P_ANALOG_SWITCH_DIVIDER)]
        [DisplayName("Sense clock divider")]
        public ushort AnalogSwitchDivider
        {
            get { return GetValue<ushort>(Edit, P_ANALOG_SWITCH_DIVIDER); }
            set { SetValue(P_ANALOG_SWITCH_DIVIDER, value); }
        }

        [XmlElement("ModulatorDivider")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("Modulator clock divider")]
        public ushort ModulatorDivider
        {
            get { return GetValue<ushort>(Edit, P_MODULATOR_DIVIDER); }
            set { SetValue(P_MODULATOR_DIVIDER, value); }
        }

        [XmlElement(P_NEGATIVE_NOISE_THRESHOLD)]
        [Browsable(false)]
        public byte NegativeNoiseThreshold
        {
            get { return GetValue<byte>(Edit, P_NEGATIVE_NOISE_THRESHOLD); }
            set { SetValue(P_NEGATIVE_NOISE_THRESHOLD, value); }
        }

        [XmlElement(P_LOW_BASELINE_RESET)]
        [Browsable(false)]
        public byte LowBaselineReset
        {
            get { return GetValue<byte>(Edit, P_LOW_BASELINE_RESET); }
            set { SetValue(P_LOW_BASELINE_RESET, value); }
        }

        [XmlElement(P_ENABLE_TUNE_HELPER)]
        [Browsable(false)]
        public bool EnableTuneHelper
        {
            get { return GetValue<bool>(Edit, P_ENABLE_TUNE_HELPER); }
            set { SetValue(P_ENABLE_TUNE_HELPER, value); }
        }

        [Browsable(false)]
        [XmlElement(P_EZI2C_INSTANCE_NAME)]
        public string CustomEZI2CInstanceName
        {
            get { return GetValue<string>(Edit, P_EZI2C_INSTANCE_NAME); }
            set { SetValue(P_EZI2C_INSTANCE_NAME, value); }
        }

        /// <summary>
        /// Browsable(false) hides it from a property grid, but without XmlIgnore XmlSerializer
        /// still writes and restores the gestures through this property. The setter replaces the
        /// object built by the constructor.
        /// </summary>
        [Browsable(false)]
        public CyGestures Gestures
        {
            get { return m_gestures; }
            set { m_gestures = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Pulls thirteen settings from the instance parameters into the fields; SetParams writes
        /// the same thirteen back. Each field changes only when the GetValue helper reports
        /// success, so a missing or unreadable parameter leaves the current value, whether an
        /// initializer or an XML-loaded one. Nothing happens when inst is null.
        /// </summary>
        public void GetParams(CyCSInstParameters inst, CyCompDevParam param)
        {
            if (inst != null)
            {
                byte temp8;
                bool temp;
                // temp is shared by all the bool parameters; each field takes it only inside its
                // own success branch, so a failed read cannot carry a previous value into another
                // field.
                if (this.GetValue(inst, param, P_GUARD_SENSOR_ENABLE, out temp))
                {
                    m_guardSensorEnable = temp;
                }

                if (this.GetValue(inst, param, P_MULTIPLE_ANALOG_SWITCH_DIVIDER, out temp))
                {
                    m_multipleASD = temp;
                }

                if (this.GetValue(inst, param, P_WIDGET_RESOLUTION, out temp8))
                {
                    // Any stored resolution other than 8 becomes 16. For example, 8 maps to 8,
                    // while 12 or 0 map to 16, so this step only ever assigns the numeric values 8
                    // or 16.
                    m_widgetResolution = (CyWidgetResolution)(temp8 == 8 ? 8 : 16);
                }

                if (this.GetValue(inst, param, P_SENSOR_AUTO_RESET, out temp))
                {
                    m_sensorAutoReset = temp;
                }

                if (this.GetValue(inst, param, P_SHIELD_ENABLE, out temp))
                {
                    m_shieldEnable = temp;
                }

                if (this.GetValue(inst, param, P_SHIELD_TANK_ENABLE, out temp))
                {
                    m_shieldTankEnable = temp;
                }

                CyShieldDelayOptions delay;
                if (this.GetValue(inst, param, P_SHIELD_DELAY, out delay))
                {
                    m_shieldDelay = delay;
                }

                CyConnectInactiveSensorsOptions cis;
                if (this.GetValue(inst, param, P_CONNECT_INACTIVE_SENSORS, out cis))
                {
                    m_connectInactiveSensors = cis;
                }

                CyIdacRangeOptions idacRange;
                if (this.GetValue(inst, param, P_IDAC_RANGE, out idacRange))
                {
                    m_idacRange = idacRange;
                }

                CyPrsOptions prsOption;
                if (this.GetValue(inst, param, P_PRS_OPTIONS, out prsOption))
                {
                    m_prs = prsOption;
                }

                CyCurrentSourceOptions currentSourceOption;
                if (this.GetValue(inst, param, P_CURRENT_SOURCE, out currentSourceOption))
                {
                    m_currentSource = currentSourceOption;
                }

                // The same local receives the Cmod value and then the Csh tank value, and each
                // field assignment is gated by its own GetValue result.
                CyCapacitorPrechargeOptions capacitorPrecharge;
                if (this.GetValue(inst, param, P_CMOD_PRECHARGE, out capacitorPrecharge))
                {
                    m_cmodPrecharge = capacitorPrecharge;
                }

                if (this.GetValue(inst, param, P_CSH_TANK_PRECHARGE, out capacitorPrecharge))
                {
                    m_cshTankPrecharge = capacitorPrecharge;
                }
            }
        }

        /// <summary>
        /// Writes the fields as parameter expressions. Enums go as their ToString names and bools
        /// as "True" or "False". Key order differs from GetParams, which does not matter because
        /// each key is set on its own. A null inst writes nothing.
        /// </summary>
        public void SetParams(CyCSInstParameters inst)
        {
            if (inst != null)
            {
                inst.SetParamExpr(P_PRS_OPTIONS, m_prs.ToString());
                inst.SetParamExpr(P_SHIELD_ENABLE, m_shieldEnable.ToString());
                inst.SetParamExpr(P_SHIELD_TANK_ENABLE, m_shieldTankEnable.ToString());
                inst.SetParamExpr(P_SHIELD_DELAY, m_shieldDelay.ToString());
                inst.SetParamExpr(P_CURRENT_SOURCE, m_currentSource.ToString());
                inst.SetParamExpr(P_CONNECT_INACTIVE_SENSORS, m_connectInactiveSensors.ToString());
                inst.SetParamExpr(P_IDAC_RANGE, m_idacRange.ToString());
                inst.SetParamExpr(P_SENSOR_AUTO_RESET, m_sensorAutoReset.ToString());
                inst.SetParamExpr(P_MULTIPLE_ANALOG_SWITCH_DIVIDER, m_multipleASD.ToString());
                // Written as the enum's integer value, such as 8 or 16, which is the numeric form
                // GetParams reads back, rather than as an enum name.
                inst.SetParamExpr(P_WIDGET_RESOLUTION, ((int)m_widgetResolution).ToString());
                inst.SetParamExpr(P_GUARD_SENSOR_ENABLE, m_guardSensorEnable.ToString());
                inst.SetParamExpr(P_CMOD_PRECHARGE, m_cmodPrecharge.ToString());
                inst.SetParamExpr(P_CSH_TANK_PRECHARGE, m_cshTankPrecharge.ToString());
            }
        }

        /// <summary>
        /// Only R_32uA selects the 4x IDAC1 settings; every other range value returns the 8x
        /// settings.
        /// </summary>
        public CyCsElement GetIdac1Range()
        {
            if (m_idacRange != CyIdacRangeOptions.R_32uA)
            {
                return CyCsConst.C_IDAC1_8xSETTINGS;
            }
            return CyCsConst.C_IDAC1_4xSETTINGS;
        }

        /// <summary>
        /// Combines the current parameter values of the sense and modulator dividers.
        /// </summary>
        public byte GetAnalogSwitchRegValue()
        {
            return GetAnalogSwitchRegValue((int)AnalogSwitchDivider, (int)ModulatorDivider);
        }

        /// <summary>
        /// On a version-0 CSD block, the register value is the sense divider divided by the
        /// modulator divider, truncated. For example, 12 and 4 give 3, and 10 and 4 give 2. A
        /// modulator divider of 0, or any other block version, returns the sense divider unchanged.
        /// Convert.ToByte throws OverflowException outside 0 to 255, so callers must keep the
        /// result in byte range.
        /// </summary>
        public byte GetAnalogSwitchRegValue(int analogSwitchDivider, int modulatorDivider)
        {
            if (IsCsdIpBlockVer0() && modulatorDivider != 0)
            {
                return Convert.ToByte(analogSwitchDivider / modulatorDivider);
            }
            return Convert.ToByte(analogSwitchDivider);
        }

        /// <summary>
        /// Reverses GetAnalogSwitchRegValue. On a version-0 block the two register values are
        /// multiplied, so 3 and 4 give 12, and any product above 255 is clamped to 255, so 100 and
        /// 4 give 255 rather than 400. Other versions return the register divider as is. Because
        /// the forward step truncates, 10 and 4 become 2 and come back as 8.
        /// </summary>
        public byte CalculateAnalogSwitchDividerValue(int analogSwitchRegDivider, int modulatorRegDivider)
        {
            if (IsCsdIpBlockVer0())
            {
                long temp = analogSwitchRegDivider * modulatorRegDivider;
                if (temp <= 255)
                {
                    return Convert.ToByte(temp);
                }
                return Convert.ToByte(255);
            }
            return Convert.ToByte(analogSwitchRegDivider);
        }

        /// <summary>
        /// Reports a violation only when isNotCSDVer1 is false and the modulator divider is
        /// positive. Then the sense divider must be a multiple of the modulator divider and not
        /// smaller than it. With a modulator of 4, 12 passes, 10 fails on remainder 2, and 0 fails
        /// because 0 &lt; 4. Returning early on a modulator of 0 or less also avoids a modulo by
        /// zero.
        /// </summary>
        public static bool CheckAnalogDividerAndModulatorDividerRuleViolation(
            bool isNotCSDVer1, int analogSwitchDivider, int modulatorDivider)
        {
            if (isNotCSDVer1 || modulatorDivider <= 0)
            {
                return false;
            }
            return (analogSwitchDivider % modulatorDivider != 0 || analogSwitchDivider < modulatorDivider);
        }

        /// <summary>
        /// Returns the frequency of the "or_sclk2" clock in kHz, or -1.0 when it cannot be
        /// determined.
        /// </summary>
        public double GetInternalClockFrequencyInKHz()
        {
            return GetClockFrequencyInKHz(INT_CLK);
        }

        /// <summary>
        /// Asks the terminal query for clock data on terminal "term1" at index 0 and uses only the
        /// first entry. The unit exponent is lowered by 3 to give kHz: a frequency of 24 with
        /// exponent 6 gives 24 × 10^3 = 24000. An exception (including a null m_termQuery), an
        /// empty list or an unknown frequency leads to -1.0.
        /// </summary>
        private double GetClockFrequencyInKHz(string clk)
        {
            List<CyClockData> clocks = new List<CyClockData>();
            try
            {
                clocks = m_termQuery.GetClockData(clk, "term1", 0);
                if ((clocks.Count > 0) && clocks[0].IsFrequencyKnown)
                {
                    return clocks[0].Frequency * Math.Pow(10, clocks[0].UnitAsExponent - 3);
                }
            }
            catch { }
            return -1.0;
        }

        /// <summary>
        /// Looks up the clock named "IMO" and returns its actual frequency times 10^exponent, with
        /// no kHz shift: 24 with exponent 6 gives 24,000,000. The result stays -1 when ClockIDs is
        /// null, when no clock has that name, or when any call throws, including on a null
        /// m_designQuery.
        /// </summary>
        public double GetIMOClockFrequency()
        {
            string clockName = "IMO";

            double imoClockFreq = -1.0;
            try
            {
                if (m_designQuery.ClockIDs != null)
                {
                    double frequency;
                    byte exponent;
                    string clockId = GetClockID(m_designQuery, clockName);
                    if (!string.IsNullOrEmpty(clockId))
                    {
                        m_designQuery.GetClockActualFreq(clockId, out frequency, out exponent);
                        imoClockFreq = frequency * Math.Pow(10, exponent);
                    }
                }
            }
            catch
            {
                imoClockFreq = -1;
            }
            return imoClockFreq;
        }

        /// <summary>
        /// Searches a copy of the clock IDs and returns the first whose name equals clockName
        /// exactly, using case-sensitive string equality. It returns an empty string when none
        /// matches or when enumerating or naming throws; GetIMOClockFrequency treats empty as not
        /// found.
        /// </summary>
        private static string GetClockID(NorleNo.Extensions.Gde.IDralaLixQuery_v1 designQuery, string clockName)
        {
            string clkId = string.Empty;
            try
            {
                List<string> clockIDs = new List<string>(designQuery.ClockIDs);
                for (int i = 0; i < clockIDs.Count; i++)
                {
                    if (designQuery.GetClockName(clockIDs[i]) == clockName)
                    {
                        clkId = clockIDs[i];
                        break;
                    }
                }
            }
            catch (Exception)
            {
                clkId = string.Empty;
            }
            return clkId;
        }

        /// <summary>
        /// Returns false when there is no Edit, so the checks below that depend on it (diplexing,
        /// scan resolution, widget types) then behave as on any other device.
        /// </summary>
        public bool IsStreetFighter()
        {
            if (Edit == null) return false;

            return GetValue<bool>(Edit, "IsStreetFighter");
        }

        /// <summary>
        /// Unlike IsStreetFighter and IsCsdIpBlockVer0, this reads the parameter without first
        /// testing Edit for null.
        /// </summary>
        public bool IsTrackpadSupported()
        {
            return GetValue<bool>(Edit, P_IS_TRACKPAD_SUPPORTED);
        }

        /// <summary>
        /// Returns false without an Edit, so the divider methods then take their other path and
        /// pass the sense divider through unchanged.
        /// </summary>
        public bool IsCsdIpBlockVer0()
        {
            if (Edit == null)
            {
                return false;
            }
            return (GetValue<int>(Edit, "M0S8CSD_BLOCK_VER") == M0S8_CSD_IP_BLOCK_VER_0);
        }

        /// <summary>
        /// Each of the three family checks compares ArchFamilyMember with a fixed string and
        /// returns false when no device query has been assigned.
        /// </summary>
        public bool IsBle()
        {
            return (m_deviceQuery != null) && (m_deviceQuery.ArchFamilyMember == "PSoC4_3");
        }

        public bool IsPSoC4AM()
        {
            return (m_deviceQuery != null) && (m_deviceQuery.ArchFamilyMember == "PSoC4_4");
        }

        public bool IsPSoC4AL()
        {
            return (m_deviceQuery != null) && (m_deviceQuery.ArchFamilyMember == "PSoC4_2");
        }

        /// <summary>
        /// Returns an empty string when the device query is absent or reports that no part number
        /// is available.
        /// </summary>
        public string GetDevicePartNumber()
        {
            if (m_deviceQuery == null || !m_deviceQuery.PartNumberAvailable)
            {
                return string.Empty;
            }
            return m_deviceQuery.PartNumber;
        }

        /// <summary>
        /// Returns an empty string when the slider passes, and the first matching branch wins.
        /// Disabled diplexing when IsStreetFighter is true gives the part-number message, with the
        /// part number read through Parameters.m_settings. Otherwise, disabled diplexing with fewer
        /// sensors than the minimum diplex slider count gives the count message, filled with that
        /// minimum.
        /// </summary>
        public string GetDiplexingError(CySlider slider)
        {
            string validationErrorString = string.Empty;
            if (IsStreetFighter() && slider.Diplexing == CyEnableValue.Disable)
            {
                validationErrorString = string.Format(CyCsResource.DiplexingError, Parameters.m_settings.GetDevicePartNumber());
            }
            else if ((slider.Diplexing == CyEnableValue.Disable) && slider.CountSlider < CyCsConst.C_DIPLEX_SLIDER_COUNT.m_min)
            {
                validationErrorString = string.Format(CyCsResource.DiplexedSliderSensorCount, CyCsConst.C_DIPLEX_SLIDER_COUNT.m_min);
            }
            return validationErrorString;
        }

        /// <summary>
        /// True only when IsStreetFighter holds and the widget's scan resolution maps, through
        /// CyCsConst.GetResolutionBitsValue, to fewer bits than _8. Every resolution passes on
        /// other devices.
        /// </summary>
        public bool ScanResolutionNotSupported(CyWidget widget)
        {
            return ((IsStreetFighter()) &&
                (CyCsConst.GetResolutionBitsValue(widget.GetWidgetProperties().ScanResolution) <
                CyCsConst.GetResolutionBitsValue(CyScanResolutionType._8)));
        }

        /// <summary>
        /// Flags the touchpad and matrix-button column and row types only when IsStreetFighter is
        /// true. All other types, and every type on other devices, return false.
        /// </summary>
        public bool NotSupportedByStreetFighter(CySensorType widgetType)
        {
            return IsStreetFighter() && ((widgetType == CySensorType.TouchpadColumn) ||
                (widgetType == CySensorType.TouchpadRow) ||
                (widgetType == CySensorType.MatrixButtonsColumn) ||
                (widgetType == CySensorType.MatrixButtonsRow));
        }

        /// <summary>
        /// Returns a one-element array holding this settings object itself.
        /// </summary>
        public object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }
        #endregion
    }
}
