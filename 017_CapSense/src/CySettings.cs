/*
 * Holds the component's configuration as a flat set of named parameters and exposes each one as a
 * typed property. Every keyed property forwards to the inherited GetValue and SetValue using a
 * string constant. Those constants are therefore the storage keys and, wherever a property carries
 * XmlElement, also the XML element names used by XmlSerializer. A smaller group of values lives in
 * plain fields or auto-properties and is excluded from XML: reference selections, the low-power
 * flag, widget-presence flags and transient dividers. Three pin-count setters rewrite a zero to
 * one depending on counts already stored, so the order of assignments matters. The methods at the
 * end pick per-mode or per-block values, apply derived rules such as the forced 16-bit threshold,
 * and several of them throw ArgumentException for enum values they do not handle.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

using NorleNo.Extensions.Common;

namespace CapSense
{
    /// <summary>
    /// Derives from CyParamInteraction, whose GetValue and SetValue carry every keyed property
    /// below. For those values this class adds no storage of its own. It supplies only the key
    /// string and the target type for each read and write, so a property's type here must agree
    /// with how the base converts the stored value.
    /// </summary>
    public class CySettings : CyParamInteraction
    {
        #region General

        #region Parameter Names

        /// <summary>
        /// Each constant's string value is the real identity of a parameter: it is the key handed
        /// to GetValue and SetValue and, on properties marked XmlElement, the element name
        /// XmlSerializer writes and reads. Changing a string therefore changes both the lookup key
        /// and the saved XML, while renaming only the C# constant changes neither.
        /// </summary>
        public const string INSTANCE_NAME = "INSTANCE_NAME";
		public const string CY_COMMENT = "CY_COMMENT";
        public const string DOXYGEN_MODE = "DoxygenMode";
        public const string REGISTER_MAP_SELF_TEST = "RegisterMapSelfTest";
        public const string IS_CAPSENSE_SUPPORTED = "IsCapSenseSupported";
        public const string IS_ADC_SUPPORTED = "IsAdcSupported";
        public const string IS_CSD_SUPPORTED = "IsCsdSupportedBySymbol";
        public const string IS_CSX_SUPPORTED = "IsCsxSupportedBySymbol";
        public const string IS_ISX_SUPPORTED = "IsIsxSupportedBySymbol";
        /// <summary>
        /// The key string here is IndSenseCount, not the constant's own name; the MagSenseCount
        /// property reads and writes under this string, so stored data and lookups follow the
        /// string value.
        /// </summary>
        public const string MagSense_SENSOR_COUNT = "IndSenseCount";
        public const string DeviceModeSupport = "ModeSupport";

        /// <summary>
        /// Key for the tuning mode. IsSmartSenseEnabled, IsSmartSenseAutoEnabled and
        /// ActualThresholdSize near the end of the class all derive their results from the value
        /// stored under it.
        /// </summary>
        public const string CSD_TUNING_MODE = "CsdTuningMode";

        public const string WIDGET_DATA = "WidgetData";
        public const string TUNER_WIDGET_DATA = "TunerWidgetData";

        public const string CSD_ENABLE = "CsdEnable";
        public const string CSX_ENABLE = "CsxEnable";
        public const string ISX_ENABLE = "IsxEnable";

        /// <summary>
        /// Pin-count keys back int properties. The Csd0, IsxLx1 and IsxRx setters read other counts
        /// from this group before storing, so their results depend on which counts were written
        /// first.
        /// </summary>
        public const string CSD0_PIN_COUNT = "Csd0PinCount";
        public const string CSD1_PIN_COUNT = "Csd1PinCount";
        public const string CSX_PIN_COUNT_TX = "CsxPinCountTx";
        public const string CSX_PIN_COUNT_RX = "CsxPinCountRx";
        /// <summary>
        /// The constant is named with TX1, but its string is IsxPinCountLx1 and the IsxPinCountLx1
        /// property uses it; storage goes by the string.
        /// </summary>
        public const string ISX_PIN_COUNT_TX1 = "IsxPinCountLx1";
        public const string ISX_PIN_COUNT_RX = "IsxPinCountRx";
        public const string CSX0_PIN_COUNT_RX = "Csx0PinCountRx";
        public const string CSX1_PIN_COUNT_RX = "Csx1PinCountRx";
        public const string CSX_PIN_COUNT_MPTX = "CsxPinCountMptx";

        public const string CSD0_PIN_ALIAS = "Csd0PinAlias";
        public const string CSD1_PIN_ALIAS = "Csd1PinAlias";
        public const string CSX_PIN_ALIAS_TX = "CsxPinAliasTx";
        public const string CSX_PIN_ALIAS_RX = "CsxPinAliasRx";
        public const string ISX_PIN_ALIAS_LX1 = "IsxPinAliasLx1";
        public const string ISX_PIN_ALIAS_RX = "IsxPinAliasRx";
        public const string CSX0_PIN_ALIAS_RX = "Csx0PinAliasRx";
        public const string CSX1_PIN_ALIAS_RX = "Csx1PinAliasRx";
        public const string CSX_PIN_ALIAS_MPTX = "CsxPinAliasMptx";

        public const string DUMMY_STATUS = "DummyStatus";

        /// <summary>
        /// The Regular and Prox filter keys come in matching sets of nine. IsAnyFilterEnabled and
        /// IsAlpFilterEnabled(bool) choose between the two sets with their isProx argument.
        /// </summary>
        public const string REGULAR_IIR_FILTER_ENABLE = "RegularIirFilterEnable";
        public const string REGULAR_IIR_FILTER_RAW_COUNT_N = "RegularIirFilterRawCountN";
        public const string REGULAR_IIR_FILTER_RAW_COUNT_TYPE = "RegularIirFilterRawCountType";
        public const string REGULAR_MEDIAN_FILTER_ENABLE = "RegularMedianFilterEnable";
        public const string REGULAR_AVERAGE_FILTER_ENABLE = "RegularAverageFilterEnable";
        public const string REGULAR_AVERAGE_FILTER_SAMPLE_SIZE = "RegularAverageFilterSampleSize";
        public const string REGULAR_ALP_FILTER_ENABLE = "RegularAlpFilterEnable";
        public const string REGULAR_ALP_FILTER_COEFF = "RegularAlpFilterCoeff";
        public const string REGULAR_CUSTOM_FILTER_ENABLE = "RegularCustomFilterEnable";

        public const string PROX_IIR_FILTER_ENABLE = "ProxIirFilterEnable";
        public const string PROX_IIR_FILTER_RAW_COUNT_N = "ProxIirFilterRawCountN";
        public const string PROX_IIR_FILTER_RAW_COUNT_TYPE = "ProxIirFilterRawCountType";
        public const string PROX_MEDIAN_FILTER_ENABLE = "ProxMedianFilterEnable";
        public const string PROX_AVERAGE_FILTER_ENABLE = "ProxAverageFilterEnable";
        public const string PROX_AVERAGE_FILTER_SAMPLE_SIZE = "ProxAverageFilterSampleSize";
        public const string PROX_ALP_FILTER_ENABLE = "ProxAlpFilterEnable";
        public const string PROX_ALP_FILTER_COEFF = "ProxAlpFilterCoeff";
        public const string PROX_CUSTOM_FILTER_ENABLE = "ProxCustomFilterEnable";

        /// <summary>
        /// Baseline IIR keys are kept apart from the raw-count IIR keys above, again with one
        /// Regular and one Prox pair.
        /// </summary>
        public const string REGULAR_IIR_FILTER_BASELINE_TYPE = "RegularIirFilterBaselineType";
        public const string REGULAR_IIR_FILTER_BASELINE_N = "RegularIirFilterBaselineN";

        public const string PROX_IIR_FILTER_BASELINE_TYPE = "ProxIirFilterBaselineType";
        public const string PROX_IIR_FILTER_BASELINE_N = "ProxIirFilterBaselineN";

        /// <summary>
        /// MULTI_FREQ_SCAN_ENABLE feeds GetNumScanFreqs, and SENSOR_AUTO_RESET_METHOD decides which
        /// branch GetBaselineResetByteSize takes.
        /// </summary>
        public const string MULTI_FREQ_SCAN_ENABLE = "MultiFreqScanEnable";
        public const string SENSOR_AUTO_RESET_ENABLE = "SensorAutoResetEnable";
        public const string SENSOR_AUTO_RESET_METHOD = "SensorAutoResetMethod";
        public const string SENSOR_AUTO_RESET_SAMPLES_COUNT = "SensorAutoResetSamplesCount";
        public const string BLOCK_OFF_AFTER_SCAN_ENABLE = "BlockOffAfterScanEnable";
        public const string CUSTOM_DATA_STRUCT_SIZE = "CustomDataStructSize";

        /// <summary>
        /// THRESHOLD_SIZE holds only the requested size; ActualThresholdSize can override it, so
        /// byte-size calculations go through the derived property rather than this raw value.
        /// </summary>
        public const string THRESHOLD_SIZE = "ThresholdSize";
        public const string OFF_DEBOUNCE_ENABLE = "OffDebounceEnable";
        public const string NUM_CENTROIDS = "NumCentroids";
        public const string CENTROID_4PTS_ENABLE = "Centroid4PtsEnable";
        public const string POS_IIR_FILTER_COEFF = "PosIirFilterCoeff";

        /// <summary>
        /// LOW_BASELINE_RESET_SIZE is consulted by GetBaselineResetByteSize only when the
        /// auto-reset method is the baseline-based one.
        /// </summary>
        public const string BASELINE_TYPE = "BaselineType";
        public const string LOW_BASELINE_RESET_SIZE = "LowBaselineResetSize";
        public const string WIDGET_BASELINE_COEFF_ENABLE = "WidgetBaselineCoeffEnable";
        public const string CSDV2_ANALOG_WAKEUP_DELAY_US = "CsdV2AnalogWakeupDelayUs";
        public const string LP_MODE_EN = "LpModeEn";

        public const string TOUCH_PROX_THRESHOLD_COEFF = "TouchProxThresholdCoeff";
        public const string SLIDER_MULTIPLIER_METHOD = "SliderMultiplierMethod";
        public const string TOUCHPAD_MULTIPLIER_METHOD = "TouchpadMultiplierMethod";
        public const string SECOND_FINGER_5X5_FILTER_ENABLE = "SecondFinger5x5FilterEnable";
        public const string RADIAL_SLIDER_POS_IIR_RESET_TH = "RadialSliderPosIirResetThr";

        public const string VREF_SEL = "VrefSel";
        public const string IREF_SEL = "IrefSel";

        #endregion
        #region Self Test Parameter Names

        /// <summary>
        /// Self-test keys. All of their properties are serialized except the two SnsCap clock
        /// "Actual" strings, which are XmlIgnore.
        /// </summary>
        public const string SELF_TEST_ENABLE = "SelfTestEnable";
        public const string SELF_TEST_GLOBAL_CRC_ENABLE = "SelfTestGlobalCrcEnable";
        public const string SELF_TEST_WDGT_CRC_ENABLE = "SelfTestWidgetCrcEnable";
        public const string SELF_TEST_BSLN_DUPLICATION_ENABLE = "SelfTestBaselineDuplicationEnable";
        public const string SELF_TEST_BSLN_RAW_OUT_RANGE_EN = "SelfTestBaselineRawCountRangeEnable";
        public const string SELF_TEST_SNS_SHORT_ENABLE = "SelfTestSnsShortEnable";
        public const string SELF_TEST_SNS_CAP_ENABLE = "SelfTestSnsCapEnable";
        public const string SELF_TEST_SH_CAP_ENABLE = "SelfTestShCapEnable";
        public const string SELF_TEST_EXTERNAL_CAP_ENABLE = "SelfTestExtCapEnable";
        public const string SELF_TEST_INTERNAL_CAP_ENABLE = "SelfTestIntCapEnable";
        public const string SELF_TEST_VDDA_ENABLE = "SelfTestVddaEnable";
        public const string SELF_TEST_ANALOG_STARTUP_DELAY_US = "SelfTestAnalogStartupDelayUs";
        public const string SELF_TEST_FINE_INIT_CYCLES = "SelfTestFineInitCycles";
        public const string SELF_TEST_SNS_SHORT_TIME = "SelfTestSnsShortTime";

        public const string SELF_TEST_AUTO_GAIN_EN = "SelfTestAutoGainEn";
        public const string SELF_TEST_EXT_CAP_VREF = "SelfTestExtCapVref";
        public const string SELF_TEST_IDAC_GAIN_INDEX_DEFAULT = "SelfTestIdacGainIndexDefault";
        public const string SELF_TEST_RAW_COUNT_TARGET = "SelfTestRawCountTarget";
        public const string SELF_TEST_SHIELD_CAP_INACTIVE_STATE = "SelfTestShieldCapInactiveState";
        public const string SELF_TEST_SNS_CAP_CSD_INACTIVE_STATE = "SelfTestSnsCapCsdInactiveState";
        public const string SELF_TEST_SNS_CAP_CSX_INACTIVE_STATE = "SelfTestSnsCapCsxInactiveState";
        public const string SELF_TEST_SNS_CAP_MOD_CLK = "SelfTestSnsCapModClk";
        public const string SELF_TEST_SNS_CAP_MOD_CLK_ACTUAL = "SelfTestSnsCapModClkActual";
        public const string SELF_TEST_SNS_CAP_SNS_CLK_ACTUAL = "SelfTestSnsCapSnsClkActual";
        public const string SELF_TEST_SNS_CAP_RESOLUTION = "SelfTestSnsCapResolution";
        public const string SELF_TEST_SNS_CAP_SNS_CLK = "SelfTestSnsCapSnsClk";
        public const string SELF_TEST_SNS_CAP_VREF = "SelfTestSnsCapVref";
        public const string SELF_TEST_SNS_CLK_DIVIDER_DEFAULT = "SelfTestSnsClkDividerDefault";
        public const string SELF_TEST_VDDA_VREF = "SelfTestVddaVref";
		public const string SELF_TEST_VDDA_RESOLUTION = "SelfTestVddaResolution";

        #endregion
        #region CSD Parameter Names

        /// <summary>
        /// CSD keys with a 0 or 1 after the prefix pair with CyECsdBlock.CSD0 and CSD1 in the
        /// per-block getters at the end. The V1, V1Ver1 and V2 suffixes select different enum types
        /// for the same setting.
        /// </summary>
        public const string CSD_MOD_CLOCK_FREQ = "CsdModClockFreq";
        public const string CSD_SENSE_CLOCK_SOURCE = "CsdSenseClockSource";
        public const string CSD_COMMON_SENSE_CLOCK_ENABLE = "CsdCommonSenseClockEnable";
        public const string CSD_SENSE_CLOCK_FREQ = "CsdSenseClockFreq";
        public const string CSD_INACTIVE_SENSOR_CONNECTION = "CsdInactiveSensorConnection";
        public const string CSD_IDAC_AUTO_CALIBRATE_ENABLE = "CsdIdacAutoCalibrateEnable";
        public const string CSD_IDAC_COMP_ENABLE = "CsdIdacCompEnable";
        public const string CSD2X_ENABLE = "Csd2xEnable";

        public const string CSD0_SHIELD_ENABLE = "Csd0ShieldEnable";
        public const string CSD0_SHIELD_TANK_ENABLE = "Csd0ShieldTankEnable";
        public const string CSD0_SHIELD_PRECHARGE_SOURCE = "Csd0ShieldPrechargeSource";
        public const string CSD0_SHIELD_DELAY_V1 = "Csd0ShieldDelayV1";
        public const string CSD0_SHIELD_DELAY_V1_VER1 = "Csd0ShieldDelayV1Ver1";
        public const string CSD0_SHIELD_DELAY_V2 = "Csd0ShieldDelayV2";
        public const string CSD0_TOTAL_SHIELD_COUNT = "Csd0TotalShieldCount";

        public const string CSD1_SHIELD_ENABLE = "Csd1ShieldEnable";
        public const string CSD1_SHIELD_TANK_ENABLE = "Csd1ShieldTankEnable";
        public const string CSD1_SHIELD_PRECHARGE_SOURCE = "Csd1ShieldPrechargeSource";
        public const string CSD1_SHIELD_DELAY_V1 = "Csd1ShieldDelayV1";
        public const string CSD1_SHIELD_DELAY_V1_VER1 = "Csd1ShieldDelayV1Ver1";
        public const string CSD1_SHIELD_DELAY_V2 = "Csd1ShieldDelayV2";
        public const string CSD1_TOTAL_SHIELD_COUNT = "Csd1TotalShieldCount";

        /// <summary>
        /// CSD_IDAC_GAIN_INDEX_DEFAULT, declared below, is stored as sbyte so that -1 can be kept;
        /// GetCsdGainIndex treats that -1 as "use the computed default".
        /// </summary>
        public const string CSD_IDAC_CONFIG = "CsdIdacConfig";
        public const string CSD_RAWCOUNT_CALIBRATION_LEVEL = "CsdRawCountCalibrationLevel";
        public const string CSD_DUALIDAC_LEVEL = "CsdDualIdacLevel";
        public const string CSD_PRESCAN_SETTLING_TIME = "CsdPrescanSettlingTime";

        public const string CSD_SNS_CLOCK_CONSTANT_R = "CsdSnsClockConstantR";
        public const string CSD0_IDAC_GAIN_V1 = "Csd0IdacGainV1";
        public const string CSD0_IDAC_GAIN_V2 = "Csd0IdacGainV2";
        public const string CSD1_IDAC_GAIN_V1 = "Csd1IdacGainV1";
        public const string CSD1_IDAC_GAIN_V2 = "Csd1IdacGainV2";
        public const string CSD_CALIBRATION_ERROR = "CsdCalibrationError";

        public const string CSD_IDAC_AUTO_GAIN_EN = "CsdIdacAutoGainEnable";
        public const string CSD_IDAC_GAIN_INDEX_DEFAULT = "CsdIdacGainIndexDefault";
        public const string CSD_IDAC_MIN = "CsdIdacMin";
        public const string CSD_COL_ROW_IDAC_ALIGNMENT_EN = "CsdColRowIdacAlignmentEn";
        public const string CSD_VREF_V2 = "CsdVrefV2";
        public const string CSD_DEDICATED_IDAC_COMP_ENABLE = "CsdDedicatedIdacCompEnable";

        public const string CSD_AUTO_ZERO_ENABLE = "CsdAutoZeroEnable";
        public const string CSD_AUTO_ZERO_TIME = "CsdAutoZeroTime";
        public const string CSD_NOISE_METRIC_ENABLE = "CsdNoiseMetricEnable";
        public const string CSD_NOISE_METRIC_THRESHOLD = "CsdNoiseMetricThreshold";
        public const string CSD_INIT_SWITCH_RES = "CsdInitSwitchRes";
        public const string CSD_SHIELD_SWITCH_RES = "CsdShieldSwitchRes";

        public const string CSD_MFS_DIVIDER_OFFSET_F1 = "CsdMFSDividerOffsetF1";
        public const string CSD_MFS_DIVIDER_OFFSET_F2 = "CsdMFSDividerOffsetF2";

        public const string CSD_ANALOG_STARTUP_DELAY_US = "CsdAnalogStartupDelayUs";

        public const string CSD_SENSING_METHOD = "CsdSensingMethod";

        /// <summary>
        /// The string here is CsdFineInitCycles, and the CsdFineInitCycles property stores and
        /// serializes under that string regardless of how the constant itself is spelled.
        /// </summary>
        public const string CSD_FILE_INIT_CYCLES = "CsdFineInitCycles";

        #endregion
        #region CSX Parameter Names

        /// <summary>
        /// CSX keys mirror the CSD ones. The 0 and 1 gain keys feed GetIdacGainV1 and GetIdacGainV2
        /// when the mode is CSX.
        /// </summary>
        public const string CSX_MOD_CLOCK_FREQ = "CsxModClockFreq";
        public const string CSX_TX_CLOCK_SOURCE = "CsxTxClockSource";
        public const string CSX_COMMON_TX_CLOCK_ENABLE = "CsxCommonTxClockEnable";
        /// <summary>
        /// This key backs the property CsxCommonTxClockFreq, so that property's XML element is
        /// CsxTxClockFreq rather than the property name.
        /// </summary>
        public const string CSX_TX_CLOCK_FREQ = "CsxTxClockFreq";
        public const string CSX_MAX_FINGERS = "CsxMaxFingers";
        public const string CSX_IDAC_AUTO_CALIBRATE_ENABLE = "CsxIdacAutoCalibrateEnable";
        public const string CSX2X_ENABLE = "Csx2xEnable";
        public const string CSX_RAWCOUNT_CALIBRATION_LEVEL = "CsxRawCountCalibrationLevel";

        public const string CSX_IDAC_BITS_USED_V1 = "CsxIdacBitsUsedV1";
        public const string CSX_IDAC_BITS_USED_V2 = "CsxIdacBitsUsedV2";
        public const string CSX0_IDAC_GAIN_V1 = "Csx0IdacGainV1";
        public const string CSX0_IDAC_GAIN_V2 = "Csx0IdacGainV2";
        public const string CSX1_IDAC_GAIN_V1 = "Csx1IdacGainV1";
        public const string CSX1_IDAC_GAIN_V2 = "Csx1IdacGainV2";

        public const string CSX_MAX_LOCAL_PEAKS = "CsxMaxLocalPeaks";
        public const string CSX_SKIP_AND_OVERSAMPLE_NODES = "CsxSkipAndOversampleNodes";
        public const string CSX_MULTIPHASE_TX_ENABLE = "CsxMultiphaseTxEnable";
        public const string CSX_ANALOG_STARTUP_DELAY_US = "CsxAnalogStartupDelayUs";
        public const string CSX_CALIBRATION_ERROR = "CsxCalibrationError";
        public const string CSX_INACTIVE_SENSOR_CONNECTION = "CsxInactiveSensorConnection";

        public const string CSX_AUTO_ZERO_ENABLE = "CsxAutoZeroEnable";
        public const string CSX_AUTO_ZERO_TIME = "CsxAutoZeroTime";

        public const string CSX_FINE_INIT_CYCLES = "CsxFineInitCycles";
        public const string CSX_NOISE_METRIC_ENABLE = "CsxNoiseMetricEnable";
        public const string CSX_NOISE_METRIC_THRESHOLD = "CsxNoiseMetricThreshold";
        public const string CSX_INIT_SWITCH_RES = "CsxInitSwitchRes";
        public const string CSX_SCAN_SWITCH_RES = "CsxScanSwitchRes";
        public const string CSX_INIT_SHIELD_SWITCH_RES = "CsxInitShieldSwitchRes";
        public const string CSX_SCAN_SHIELD_SWITCH_RES = "CsxScanShieldSwitchRes";

        public const string CSX_MFS_DIVIDER_OFFSET_F1 = "CsxMFSDividerOffsetF1";
        public const string CSX_MFS_DIVIDER_OFFSET_F2 = "CsxMFSDividerOffsetF2";

        #endregion
        #region ISX Parameter Names

        /// <summary>
        /// ISX keys cover a single block: only one gain key, Isx0IdacGainV2, exists. GetIdacGainV2
        /// accepts only CSD0 for ISX mode as a result.
        /// </summary>
        public const string ISX_MOD_CLOCK_FREQ = "IsxModClockFreq";
        public const string ISX_TX_CLOCK_FREQ = "IsxTxClockFreq";
        public const string ISX_IDAC_AUTO_CALIBRATE_ENABLE = "IsxIdacAutoCalibrateEnable";
        public const string ISX_RAWCOUNT_CALIBRATION_LEVEL = "IsxRawCountCalibrationLevel";

        public const string ISX_IDAC_BITS_USED_V2 = "IsxIdacBitsUsedV2";
        public const string ISX0_IDAC_GAIN_V2 = "Isx0IdacGainV2";
        public const string ISX_SKIP_AND_OVERSAMPLE_NODES = "IsxSkipAndOversampleNodes";

        public const string ISX_AUTO_ZERO_ENABLE = "IsxAutoZeroEnable";
        public const string ISX_AUTO_ZERO_TIME = "IsxAutoZeroTime";

        public const string ISX_FINE_INIT_CYCLES = "IsxFineInitCycles";
        public const string ISX_NOISE_METRIC_ENABLE = "IsxNoiseMetricEnable";
        public const string ISX_NOISE_METRIC_THRESHOLD = "IsxNoiseMetricThreshold";
        public const string ISX_INIT_SWITCH_RES = "IsxInitSwitchRes";
        public const string ISX_SCAN_SWITCH_RES = "IsxScanSwitchRes";
        public const string ISX_INIT_SHIELD_SWITCH_RES = "IsxInitShieldSwitchRes";
        public const string ISX_SCAN_SHIELD_SWITCH_RES = "IsxScanShieldSwitchRes";
        public const string ISX_FIRST_PORT3_WIDGET_SENSOR = "IsxFirstPort3WidgetSensor";

        #endregion
        #region Param Names CapSense v3.0 (Gesture and Touch Recognition Mode)

        /// <summary>
        /// Only part of this group is serialized. The two gesture enables, the settling time and
        /// the timestamp interval carry XmlElement, while the individual gesture toggles and the
        /// edge swipe timeout are XmlIgnore.
        /// </summary>
        public const string GESTURE_GLOBAL_ENABLE = "GestureGlobalEnable";
        public const string GESTURE_ENABLE = "GestureEnable";
        public const string TWO_FINGER_SETTLING_TIME =  "TwoFingerSettlingTime";
        public const string CLICK_ENABLE = "ClickEnable";
        public const string ONE_FINGER_SCROLL_ENABLE = "OneFingerScrollEnable";
        public const string TWO_FINGER_SCROLL_ENABLE = "TwoFingerScrollEnable";
        public const string ONE_FINGER_FLICK_ENABLE =  "OneFingerFlickEnable";
        public const string ONE_FINGER_EDGE_SWIPE_ENABLE =  "OneFingerEdgeSwipeEnable";
        public const string TWO_FINGER_ZOOM_ENABLE = "TwoFingerZoomEnable";
        public const string ONE_FINGER_ROTATE_ENABLE = "OneFingerRotateEnable";
        public const string ONE_FINGER_EDGE_SWIPE_TIMEOUT_INTERVAL = "OneFingerEdgeSwipeTimeoutInterval";
        public const string BALLISTIC_MULTIPLIER_ENABLE = "BallisticMultiplierEnable";
        public const string TIMESTAMP_INTERVAL = "TimestampInterval";

        #endregion
        #region ADC Parameter Names

        /// <summary>
        /// ADC keys. AdcTotalChannels combines with IsAdcSupported in AdcEnable, and AdcPinAlias is
        /// kept out of XML.
        /// </summary>
        public const string ADC_TOTAL_CHANNELS = "AdcTotalChannels";
        public const string ADC_RESOLUTION = "AdcResolution";
        public const string ADC_AMUXB_INPUT_ENABLE = "AdcAmuxbInputEnable";
        public const string ADC_SELECT_AMUXBUS_CHANNEL = "AdcSelectAmuxBusChannel";
        public const string ADC_AZ_ENABLE = "AdcAzEnable";
        public const string ADC_AZ_TIME = "AdcAzTime";
        public const string ADC_VREF = "AdcVref";
        public const string ADC_PIN_ALIAS = "AdcPinAlias";
        public const string ADC_MEASURE_MODE = "AdcMeasureMode";
        public const string ADC_ANALOG_STARTUP_DELAY_US = "AdcAnalogStartupDelayUs";

        #endregion
        #region Transient Parametrs

        /// <summary>
        /// Plain public field, not routed through GetValue, and excluded from XML. Its value exists
        /// only in this object for as long as it lives and starts at zero on construction.
        /// </summary>
        [XmlIgnore]
        public int SelfTestSnsCapModClkActualDivider;
        /// <summary>
        /// Same handling as the field above: an int kept in the object itself, skipped by
        /// XmlSerializer, with no key in the parameter store.
        /// </summary>
        [XmlIgnore]
        public int SelfTestSnsCapSnsClkActualDivider;

        #endregion

        #endregion

        /// <summary>
        /// With this constructor private, code outside the class can only build a settings object
        /// through the constructor that takes an ICyInstParameters.
        /// </summary>
        private CySettings()
        {
        }

        /// <summary>
        /// Passes the parameter source to CyParamInteraction before any property is touched,
        /// because every keyed getter and setter relies on the base being set up first.
        /// </summary>
        public CySettings(ICyInstParameters inst)
            : base(inst)
        {
            // Written through the same SetValue path the property uses, so it must run after
            // base(inst). It overwrites whatever value was stored under SelfTestVddaVref with -1
            // each time an object is built this way.
            this.SelfTestVddaVref = -1;
        }

        #region General Parameters Properties

        /// <summary>
        /// Excluded from XML; like every XmlIgnore keyed property, its value is reached only
        /// through GetValue and SetValue under the INSTANCE_NAME key.
        /// </summary>
        [XmlIgnore]
        public string InstanceName
        {
            get { return GetValue<string>(INSTANCE_NAME); }
            set { SetValue<string>(INSTANCE_NAME, value); }
        }

		/// <summary>
		/// Serialized under CY_COMMENT with no DefaultValue, so XmlSerializer writes the element
		/// for every non-null string.
		/// </summary>
		[XmlElement(CY_COMMENT)]
		public string CyComment
		{
			get { return GetValue<string>(CY_COMMENT); }
			set { SetValue<string>(CY_COMMENT, value); }
		}

        /// <summary>
        /// DefaultValue(false) makes XmlSerializer leave the element out when the value is false.
        /// When reading XML that lacks the element, the setter is not called, and the value stays
        /// whatever GetValue already returns.
        /// </summary>
        [XmlElement(DOXYGEN_MODE)]
        [DefaultValue(false)]
        public bool DoxygenMode
        {
            get { return GetValue<bool>(DOXYGEN_MODE); }
            set { SetValue<bool>(DOXYGEN_MODE, value); }
        }

        /// <summary>
        /// Same DefaultValue(false) handling as DoxygenMode: a false value produces no element in
        /// the saved XML.
        /// </summary>
        [XmlElement(REGISTER_MAP_SELF_TEST)]
        [DefaultValue(false)]
        public bool RegisterMapSelfTest
        {
            get { return GetValue<bool>(REGISTER_MAP_SELF_TEST); }
            set { SetValue<bool>(REGISTER_MAP_SELF_TEST, value); }
        }

        /// <summary>
        /// Support flags are kept out of XML and live only in the parameter store.
        /// IsSenseModeSupported, the pin-count setters and GetDefaultInstNamePrefixP4 read them.
        /// </summary>
        [XmlIgnore]
        public bool IsCapSenseSupported
        {
            get { return GetValue<bool>(IS_CAPSENSE_SUPPORTED); }
            set { SetValue<bool>(IS_CAPSENSE_SUPPORTED, value); }
        }

        [XmlIgnore]
        public bool IsAdcSupported
        {
            get { return GetValue<bool>(IS_ADC_SUPPORTED); }
            set { SetValue<bool>(IS_ADC_SUPPORTED, value); }
        }

        /// <summary>
        /// Besides IsSenseModeSupported, the Csd0PinCount setter reads this flag to decide whether
        /// a zero count is raised to one.
        /// </summary>
        [XmlIgnore]
        public bool IsCsdSupported
        {
            get { return GetValue<bool>(IS_CSD_SUPPORTED); }
            set { SetValue<bool>(IS_CSD_SUPPORTED, value); }
        }

        [XmlIgnore]
        public bool IsCsxSupported
        {
            get { return GetValue<bool>(IS_CSX_SUPPORTED); }
            set { SetValue<bool>(IS_CSX_SUPPORTED, value); }
        }

        /// <summary>
        /// Read by both ISX pin-count setters. When it is false, those setters store the given
        /// value unchanged, zero included.
        /// </summary>
        [XmlIgnore]
        public bool IsIsxSupported
        {
            get { return GetValue<bool>(IS_ISX_SUPPORTED); }
            set { SetValue<bool>(IS_ISX_SUPPORTED, value); }
        }

        /// <summary>
        /// Stored under the IndSenseCount key string, so the property name and the key do not
        /// match.
        /// </summary>
        [XmlIgnore]
        public int MagSenseCount
        {
            get { return GetValue<int>(MagSense_SENSOR_COUNT); }
            set { SetValue<int>(MagSense_SENSOR_COUNT, value); }
        }

        /// <summary>
        /// Maps a sensing mode to its support flag. Unlike the mode switches near the end of the
        /// class, an unhandled mode returns false here instead of throwing, so callers can pass any
        /// value safely.
        /// </summary>
        public bool IsSenseModeSupported(CyESensingMode senseType)
        {
            switch( senseType )
            {
            case CyESensingMode.CSD:
                return IsCsdSupported;
            case CyESensingMode.CSX:
                return IsCsxSupported;
            case CyESensingMode.ISX:
                return IsIsxSupported;
            default:
                return false;
            }
        }

        /// <summary>
        /// Drives the derived SmartSense properties; changing it to SmartSenseAuto also forces
        /// ActualThresholdSize to 16 bits.
        /// </summary>
        [XmlElement(CSD_TUNING_MODE)]
        public CyECsdTuningMode CsdTuningMode
        {
            get { return GetValue<CyECsdTuningMode>(CSD_TUNING_MODE); }
            set { SetValue<CyECsdTuningMode>(CSD_TUNING_MODE, value); }
        }

        /// <summary>
        /// Widget data is held as a single string, excluded from XML; any parsing of it happens
        /// outside this class.
        /// </summary>
        [XmlIgnore]
        public string WidgetData
        {
            get { return GetValue<string>(WIDGET_DATA); }
            set { SetValue<string>(WIDGET_DATA, value); }
        }

        [XmlIgnore]
        public string TunerWidgetData
        {
            get { return GetValue<string>(TUNER_WIDGET_DATA); }
            set { SetValue<string>(TUNER_WIDGET_DATA, value); }
        }

        /// <summary>
        /// Distinct from IsCsdSupported: the support flag comes from the symbol, while this is a
        /// separate stored flag. Neither is derived from the other in this class.
        /// </summary>
        [XmlIgnore]
        public bool CsdEnable
        {
            get { return GetValue<bool>(CSD_ENABLE); }
            set { SetValue<bool>(CSD_ENABLE, value); }
        }

        [XmlIgnore]
        public bool CsxEnable
        {
            get { return GetValue<bool>(CSX_ENABLE); }
            set { SetValue<bool>(CSX_ENABLE, value); }
        }

        [XmlIgnore]
        public bool IsxEnable
        {
            get { return GetValue<bool>(ISX_ENABLE); }
            set { SetValue<bool>(ISX_ENABLE, value); }
        }

        /// <summary>
        /// Getter returns the stored value as is; only the setter applies the zero-to-one rule.
        /// </summary>
        [XmlIgnore]
        public int Csd0PinCount
        {
            get { return GetValue<int>(CSD0_PIN_COUNT); }
            // The conditional covers the whole && chain, so 1 is stored only when CSD is
            // supported, the stored CsxPinCountTx is 0 and the incoming value is 0. Example:
            // supported, Tx 0, value 0 stores 1; Tx 3, value 0 stores 0; value 5 always stores 5.
            // Because Tx is read at assignment time, setting Tx after this property does not
            // revisit the stored count.
            set { SetValue<int>(CSD0_PIN_COUNT, ((IsCsdSupported && CsxPinCountTx == 0) && (value == 0) ? 1 : value)); }
        }

        [XmlIgnore]
        public int Csd1PinCount
        {
            get { return GetValue<int>(CSD1_PIN_COUNT); }
            set { SetValue<int>(CSD1_PIN_COUNT, value); }
        }

        /// <summary>
        /// Other setters read this value: Csd0PinCount and IsxPinCountLx1 raise a zero only while
        /// it is 0. Assign it before them if their results should reflect it.
        /// </summary>
        [XmlIgnore]
        public int CsxPinCountTx
        {
            get { return GetValue<int>(CSX_PIN_COUNT_TX); }
            set { SetValue<int>(CSX_PIN_COUNT_TX, value); }
        }

        /// <summary>
        /// IsxPinCountRx checks this count, not the Tx one, when deciding whether to raise a zero
        /// to one.
        /// </summary>
        [XmlIgnore]
        public int CsxPinCountRx
        {
            get { return GetValue<int>(CSX_PIN_COUNT_RX); }
            set { SetValue<int>(CSX_PIN_COUNT_RX, value); }
        }

        /// <summary>
        /// The key string is IsxPinCountLx1 even though the constant's name says TX1.
        /// </summary>
        [XmlIgnore]
        public int IsxPinCountLx1
        {
            get { return GetValue<int>(ISX_PIN_COUNT_TX1); }
            // Stores 1 instead of 0 only when ISX is supported and both Csd0PinCount and
            // CsxPinCountTx currently read 0. Example: supported, Csd0 0, Tx 0, value 0 gives 1;
            // Csd0 2 with the same inputs gives 0. Csd0PinCount may itself have been raised to 1
            // earlier, which then blocks this rule.
            set { SetValue<int>(ISX_PIN_COUNT_TX1, ((IsIsxSupported && (Csd0PinCount == 0) && (CsxPinCountTx == 0)) && (value == 0) ? 1 : value)); }
        }

        [XmlIgnore]
        public int IsxPinCountRx
        {
            get { return GetValue<int>(ISX_PIN_COUNT_RX); }
            // Mirrors the Lx1 setter but checks CsxPinCountRx in place of CsxPinCountTx. Example:
            // supported, Csd0 0, Rx 0, value 0 stores 1; Rx 4, value 0 stores 0.
            set { SetValue<int>(ISX_PIN_COUNT_RX, ((IsIsxSupported && (Csd0PinCount == 0) && (CsxPinCountRx == 0)) && (value == 0) ? 1 : value)); }
        }

        /// <summary>
        /// Plain per-block receive counts with no adjustment rule; a zero is stored as zero.
        /// </summary>
        [XmlIgnore]
        public int Csx0PinCountRx
        {
            get { return GetValue<int>(CSX0_PIN_COUNT_RX); }
            set { SetValue<int>(CSX0_PIN_COUNT_RX, value); }
        }

        [XmlIgnore]
        public int Csx1PinCountRx
        {
            get { return GetValue<int>(CSX1_PIN_COUNT_RX); }
            set { SetValue<int>(CSX1_PIN_COUNT_RX, value); }
        }

        /// <summary>
        /// Stored without adjustment; nothing in this class reads it apart from its own getter.
        /// </summary>
        [XmlIgnore]
        public int CsxPinCountMptx
        {
            get { return GetValue<int>(CSX_PIN_COUNT_MPTX); }
            set { SetValue<int>(CSX_PIN_COUNT_MPTX, value); }
        }

        /// <summary>
        /// Pin aliases are strings kept out of XML; this class passes them through unchanged and
        /// never splits or checks them.
        /// </summary>
        [XmlIgnore]
        public string Csd0PinAlias
        {
            get { return GetValue<string>(CSD0_PIN_ALIAS); }
            set { SetValue<string>(CSD0_PIN_ALIAS, value); }
        }

        [XmlIgnore]
        public string Csd1PinAlias
        {
            get { return GetValue<string>(CSD1_PIN_ALIAS); }
            set { SetValue<string>(CSD1_PIN_ALIAS, value); }
        }

        [XmlIgnore]
        public string CsxPinAliasTx
        {
            get { return GetValue<string>(CSX_PIN_ALIAS_TX); }
            set { SetValue<string>(CSX_PIN_ALIAS_TX, value); }
        }

        [XmlIgnore]
        public string CsxPinAliasRx
        {
            get { return GetValue<string>(CSX_PIN_ALIAS_RX); }
            set { SetValue<string>(CSX_PIN_ALIAS_RX, value); }
        }

        [XmlIgnore]
        public string IsxPinAliasLx1
        {
            get { return GetValue<string>(ISX_PIN_ALIAS_LX1); }
            set { SetValue<string>(ISX_PIN_ALIAS_LX1, value); }
        }

        [XmlIgnore]
        public string IsxPinAliasRx
        {
            get { return GetValue<string>(ISX_PIN_ALIAS_RX); }
            set { SetValue<string>(ISX_PIN_ALIAS_RX, value); }
        }

        [XmlIgnore]
        public string Csx0PinAliasRx
        {
            get { return GetValue<string>(CSX0_PIN_ALIAS_RX); }
            set { SetValue<string>(CSX0_PIN_ALIAS_RX, value); }
        }

        [XmlIgnore]
        public string Csx1PinAliasRx
        {
            get { return GetValue<string>(CSX1_PIN_ALIAS_RX); }
            set { SetValue<string>(CSX1_PIN_ALIAS_RX, value); }
        }

        [XmlIgnore]
        public string CsxPinAliasMptx
        {
            get { return GetValue<string>(CSX_PIN_ALIAS_MPTX); }
            set { SetValue<string>(CSX_PIN_ALIAS_MPTX, value); }
        }

        /// <summary>
        /// One of three flags IsAnyFilterEnabled(false) ORs together, with average and median.
        /// </summary>
        [XmlElement(REGULAR_IIR_FILTER_ENABLE)]
        public bool RegularIirFilterEnable
        {
            get { return GetValue<bool>(REGULAR_IIR_FILTER_ENABLE); }
            set { SetValue<bool>(REGULAR_IIR_FILTER_ENABLE, value); }
        }

        /// <summary>
        /// Stored as int with no range check here; any limit on N is applied by whoever assigns it.
        /// </summary>
        [XmlElement(REGULAR_IIR_FILTER_RAW_COUNT_N)]
        public int RegularIirFilterRawCountN
        {
            get { return GetValue<int>(REGULAR_IIR_FILTER_RAW_COUNT_N); }
            set { SetValue<int>(REGULAR_IIR_FILTER_RAW_COUNT_N, value); }
        }

        /// <summary>
        /// The raw-count filter type is a CyEIirRawCountFilter, a different enum from the baseline
        /// filter type further down.
        /// </summary>
        [XmlElement(REGULAR_IIR_FILTER_RAW_COUNT_TYPE)]
        public CyEIirRawCountFilter RegularIirFilterRawCountType
        {
            get { return GetValue<CyEIirRawCountFilter>(REGULAR_IIR_FILTER_RAW_COUNT_TYPE); }
            set { SetValue<CyEIirRawCountFilter>(REGULAR_IIR_FILTER_RAW_COUNT_TYPE, value); }
        }

        [XmlElement(REGULAR_MEDIAN_FILTER_ENABLE)]
        public bool RegularMedianFilterEnable
        {
            get { return GetValue<bool>(REGULAR_MEDIAN_FILTER_ENABLE); }
            set { SetValue<bool>(REGULAR_MEDIAN_FILTER_ENABLE, value); }
        }

        [XmlElement(REGULAR_AVERAGE_FILTER_ENABLE)]
        public bool RegularAverageFilterEnable
        {
            get { return GetValue<bool>(REGULAR_AVERAGE_FILTER_ENABLE); }
            set { SetValue<bool>(REGULAR_AVERAGE_FILTER_ENABLE, value); }
        }

        /// <summary>
        /// The sample size is kept as an enum value, not a count; any conversion to a number
        /// happens outside this class.
        /// </summary>
        [XmlElement(REGULAR_AVERAGE_FILTER_SAMPLE_SIZE)]
        public CyEAverageFilterSampleSize RegularAverageFilterSampleSize
        {
            get { return GetValue<CyEAverageFilterSampleSize>(REGULAR_AVERAGE_FILTER_SAMPLE_SIZE); }
            set { SetValue<CyEAverageFilterSampleSize>(REGULAR_AVERAGE_FILTER_SAMPLE_SIZE, value); }
        }

        /// <summary>
        /// The ALP flags sit outside IsAnyFilterEnabled and are checked by the IsAlpFilterEnabled
        /// overloads instead.
        /// </summary>
        [XmlElement(REGULAR_ALP_FILTER_ENABLE)]
        public bool RegularAlpFilterEnable
        {
            get { return GetValue<bool>(REGULAR_ALP_FILTER_ENABLE); }
            set { SetValue<bool>(REGULAR_ALP_FILTER_ENABLE, value); }
        }

        /// <summary>
        /// Held as byte, so only 0 to 255 can be stored; callers must narrow wider values before
        /// assigning.
        /// </summary>
        [XmlElement(REGULAR_ALP_FILTER_COEFF)]
        public byte RegularAlpFilterCoeff
        {
            get { return GetValue<byte>(REGULAR_ALP_FILTER_COEFF); }
            set { SetValue<byte>(REGULAR_ALP_FILTER_COEFF, value); }
        }

        /// <summary>
        /// Not part of IsAnyFilterEnabled, so enabling only the custom filter leaves that method
        /// returning false.
        /// </summary>
        [XmlElement(REGULAR_CUSTOM_FILTER_ENABLE)]
        public bool RegularCustomFilterEnable
        {
            get { return GetValue<bool>(REGULAR_CUSTOM_FILTER_ENABLE); }
            set { SetValue<bool>(REGULAR_CUSTOM_FILTER_ENABLE, value); }
        }

        /// <summary>
        /// Prox counterpart of RegularIirFilterEnable; IsAnyFilterEnabled(true) reads this set
        /// instead of the Regular one.
        /// </summary>
        [XmlElement(PROX_IIR_FILTER_ENABLE)]
        public bool ProxIirFilterEnable
        {
            get { return GetValue<bool>(PROX_IIR_FILTER_ENABLE); }
            set { SetValue<bool>(PROX_IIR_FILTER_ENABLE, value); }
        }

        [XmlElement(PROX_IIR_FILTER_RAW_COUNT_N)]
        public int ProxIirFilterRawCountN
        {
            get { return GetValue<int>(PROX_IIR_FILTER_RAW_COUNT_N); }
            set { SetValue<int>(PROX_IIR_FILTER_RAW_COUNT_N, value); }
        }

        [XmlElement(PROX_IIR_FILTER_RAW_COUNT_TYPE)]
        public CyEIirRawCountFilter ProxIirFilterRawCountType
        {
            get { return GetValue<CyEIirRawCountFilter>(PROX_IIR_FILTER_RAW_COUNT_TYPE); }
            set { SetValue<CyEIirRawCountFilter>(PROX_IIR_FILTER_RAW_COUNT_TYPE, value); }
        }

        [XmlElement(PROX_MEDIAN_FILTER_ENABLE)]
        public bool ProxMedianFilterEnable
        {
            get { return GetValue<bool>(PROX_MEDIAN_FILTER_ENABLE); }
            set { SetValue<bool>(PROX_MEDIAN_FILTER_ENABLE, value); }
        }

        [XmlElement(PROX_AVERAGE_FILTER_ENABLE)]
        public bool ProxAverageFilterEnable
        {
            get { return GetValue<bool>(PROX_AVERAGE_FILTER_ENABLE); }
            set { SetValue<bool>(PROX_AVERAGE_FILTER_ENABLE, value); }
        }

        [XmlElement(PROX_AVERAGE_FILTER_SAMPLE_SIZE)]
        public CyEAverageFilterSampleSize ProxAverageFilterSampleSize
        {
            get { return GetValue<CyEAverageFilterSampleSize>(PROX_AVERAGE_FILTER_SAMPLE_SIZE); }
            set { SetValue<CyEAverageFilterSampleSize>(PROX_AVERAGE_FILTER_SAMPLE_SIZE, value); }
        }

        [XmlElement(PROX_ALP_FILTER_ENABLE)]
        public bool ProxAlpFilterEnable
        {
            get { return GetValue<bool>(PROX_ALP_FILTER_ENABLE); }
            set { SetValue<bool>(PROX_ALP_FILTER_ENABLE, value); }
        }

        /// <summary>
        /// Byte like the Regular coefficient, with the same 0 to 255 range.
        /// </summary>
        [XmlElement(PROX_ALP_FILTER_COEFF)]
        public byte ProxAlpFilterCoeff
        {
            get { return GetValue<byte>(PROX_ALP_FILTER_COEFF); }
            set { SetValue<byte>(PROX_ALP_FILTER_COEFF, value); }
        }

        [XmlElement(PROX_CUSTOM_FILTER_ENABLE)]
        public bool ProxCustomFilterEnable
        {
            get { return GetValue<bool>(PROX_CUSTOM_FILTER_ENABLE); }
            set { SetValue<bool>(PROX_CUSTOM_FILTER_ENABLE, value); }
        }

        /// <summary>
        /// Baseline IIR type for regular sensors, stored separately from the raw-count IIR type
        /// above.
        /// </summary>
        [XmlElement(REGULAR_IIR_FILTER_BASELINE_TYPE)]
        public CyEIirBaselineFilter RegularIirFilterBaselineType
        {
            get { return GetValue<CyEIirBaselineFilter>(REGULAR_IIR_FILTER_BASELINE_TYPE); }
            set { SetValue<CyEIirBaselineFilter>(REGULAR_IIR_FILTER_BASELINE_TYPE, value); }
        }

        [XmlElement(REGULAR_IIR_FILTER_BASELINE_N)]
        public int RegularIirFilterBaselineN
        {
            get { return GetValue<int>(REGULAR_IIR_FILTER_BASELINE_N); }
            set { SetValue<int>(REGULAR_IIR_FILTER_BASELINE_N, value); }
        }

        [XmlElement(PROX_IIR_FILTER_BASELINE_TYPE)]
        public CyEIirBaselineFilter ProxIirFilterBaselineType
        {
            get { return GetValue<CyEIirBaselineFilter>(PROX_IIR_FILTER_BASELINE_TYPE); }
            set { SetValue<CyEIirBaselineFilter>(PROX_IIR_FILTER_BASELINE_TYPE, value); }
        }

        [XmlElement(PROX_IIR_FILTER_BASELINE_N)]
        public int ProxIirFilterBaselineN
        {
            get { return GetValue<int>(PROX_IIR_FILTER_BASELINE_N); }
            set { SetValue<int>(PROX_IIR_FILTER_BASELINE_N, value); }
        }

        /// <summary>
        /// GetNumScanFreqs() turns this flag into a frequency count of 3 when true and 1 when
        /// false.
        /// </summary>
        [XmlElement(MULTI_FREQ_SCAN_ENABLE)]
        public bool MultiFreqScanEnable
        {
            get { return GetValue<bool>(MULTI_FREQ_SCAN_ENABLE); }
            set { SetValue<bool>(MULTI_FREQ_SCAN_ENABLE, value); }
        }

        [XmlElement(SENSOR_AUTO_RESET_ENABLE)]
        public bool SensorAutoResetEnable
        {
            get { return GetValue<bool>(SENSOR_AUTO_RESET_ENABLE); }
            set { SetValue<bool>(SENSOR_AUTO_RESET_ENABLE, value); }
        }

        /// <summary>
        /// Selects the branch in GetBaselineResetByteSize; only the baseline-based method looks at
        /// LowBaselineResetSize.
        /// </summary>
        [XmlElement(SENSOR_AUTO_RESET_METHOD)]
        public CyESensorAutoResetMethod SensorAutoResetMethod
        {
            get { return GetValue<CyESensorAutoResetMethod>(SENSOR_AUTO_RESET_METHOD); }
            set { SetValue<CyESensorAutoResetMethod>(SENSOR_AUTO_RESET_METHOD, value); }
        }

        /// <summary>
        /// Unsigned, so negative sample counts cannot be stored.
        /// </summary>
        [XmlElement(SENSOR_AUTO_RESET_SAMPLES_COUNT)]
        public uint SensorAutoResetSamplesCount
        {
            get { return GetValue<uint>(SENSOR_AUTO_RESET_SAMPLES_COUNT); }
            set { SetValue<uint>(SENSOR_AUTO_RESET_SAMPLES_COUNT, value); }
        }

        [XmlElement(BLOCK_OFF_AFTER_SCAN_ENABLE)]
        public bool BlockOffAfterScanEnable
        {
            get { return GetValue<bool>(BLOCK_OFF_AFTER_SCAN_ENABLE); }
            set { SetValue<bool>(BLOCK_OFF_AFTER_SCAN_ENABLE, value); }
        }
        
        /// <summary>
        /// Kept as an auto-property on the object rather than through GetValue, and excluded from
        /// XML. Its value does not reach the parameter store through this class, and a new object
        /// starts with the enum's zero value.
        /// </summary>
        [XmlIgnore]
        public CyEArefSrcType VrefSel { get; set; }

        /// <summary>
        /// Same storage as VrefSel: a field-backed auto-property, not serialized and not keyed.
        /// </summary>
        [XmlIgnore]
        public CyEArefSrcType IrefSel { get; set; }
        
        /// <summary>
        /// True only when CyParameters.IsP4 is false and VrefSel is Srss; on a platform where IsP4
        /// is true it returns false whatever VrefSel holds.
        /// </summary>
        public bool IsSrssReference
        {
            get { return !CyParameters.IsP4 && this.VrefSel == CyEArefSrcType.Srss; }
        }

        /// <summary>
        /// Byte-sized, limiting the value to 0 to 255.
        /// </summary>
        [XmlElement(CUSTOM_DATA_STRUCT_SIZE)]
        public byte CustomDataStructSize
        {
            get { return GetValue<byte>(CUSTOM_DATA_STRUCT_SIZE); }
            set { SetValue<byte>(CUSTOM_DATA_STRUCT_SIZE, value); }
        }

        /// <summary>
        /// Raw user choice; GetThresholdByteSize() uses ActualThresholdSize, which ignores this
        /// value while SmartSense auto tuning is on.
        /// </summary>
        [XmlElement(THRESHOLD_SIZE)]
        public CyEThresholdSize ThresholdSize
        {
            get { return GetValue<CyEThresholdSize>(THRESHOLD_SIZE); }
            set { SetValue<CyEThresholdSize>(THRESHOLD_SIZE, value); }
        }

        [XmlElement(OFF_DEBOUNCE_ENABLE)]
        public bool OffDebounceEnable
        {
            get { return GetValue<bool>(OFF_DEBOUNCE_ENABLE); }
            set { SetValue<bool>(OFF_DEBOUNCE_ENABLE, value); }
        }

        /// <summary>
        /// Converted to 1, 2 or 3 by GetNumCentroids(); any other enum value makes that method
        /// throw.
        /// </summary>
        [XmlElement(NUM_CENTROIDS)]
        public CyENumCentroids NumCentroids
        {
            get { return GetValue<CyENumCentroids>(NUM_CENTROIDS); }
            set { SetValue<CyENumCentroids>(NUM_CENTROIDS, value); }
        }

        [XmlElement(CENTROID_4PTS_ENABLE)]
        public bool Centroid4PtsEnable
        {
            get { return GetValue<bool>(CENTROID_4PTS_ENABLE); }
            set { SetValue<bool>(CENTROID_4PTS_ENABLE, value); }
        }

        [XmlElement(POS_IIR_FILTER_COEFF)]
        public int PosIirFilterCoeff
        {
            get { return GetValue<int>(POS_IIR_FILTER_COEFF); }
            set { SetValue<int>(POS_IIR_FILTER_COEFF, value); }
        }

        /// <summary>
        /// Stored as CyEBaselineType; nothing in this class derives other values from it.
        /// </summary>
        [XmlElement(BASELINE_TYPE)]
        public CyEBaselineType BaselineType
        {
            get { return GetValue<CyEBaselineType>(BASELINE_TYPE); }
            set { SetValue<CyEBaselineType>(BASELINE_TYPE, value); }
        }

        /// <summary>
        /// Mapped to a byte size only when SensorAutoResetMethod is BaselineBased; with other
        /// methods it has no effect on GetBaselineResetByteSize.
        /// </summary>
        [XmlElement(LOW_BASELINE_RESET_SIZE)]
        public CyEBaselineResetSize LowBaselineResetSize
        {
            get { return GetValue<CyEBaselineResetSize>(LOW_BASELINE_RESET_SIZE); }
            set { SetValue<CyEBaselineResetSize>(LOW_BASELINE_RESET_SIZE, value); }
        }

        [XmlElement(WIDGET_BASELINE_COEFF_ENABLE)]
        public bool WidgetBaselineCoeffEnable
        {
            get { return GetValue<bool>(WIDGET_BASELINE_COEFF_ENABLE); }
            set { SetValue<bool>(WIDGET_BASELINE_COEFF_ENABLE, value); }
        }

        /// <summary>
        /// Unsigned microsecond count, serialized under its CsdV2 key.
        /// </summary>
        [XmlElement(CSDV2_ANALOG_WAKEUP_DELAY_US)]
        public uint CsdV2AnalogWakeupDelayUs
        {
            get { return GetValue<uint>(CSDV2_ANALOG_WAKEUP_DELAY_US); }
            set { SetValue<uint>(CSDV2_ANALOG_WAKEUP_DELAY_US, value); }
        }

        /// <summary>
        /// Auto-property outside the parameter store and excluded from XML, starting false on each
        /// new object.
        /// </summary>
        [XmlIgnore]
        public bool LpModeEn { get; set; }

        /// <summary>
        /// Stored as int without checks; nothing here interprets it as a ratio or scales it.
        /// </summary>
        [XmlElement(TOUCH_PROX_THRESHOLD_COEFF)]
        public int TouchProxThresholdCoeff
        {
            get { return GetValue<int>(TOUCH_PROX_THRESHOLD_COEFF); }
            set { SetValue<int>(TOUCH_PROX_THRESHOLD_COEFF, value); }
        }

        /// <summary>
        /// Returned by GetWidgetMultiplierType for LinearSlider widgets only.
        /// </summary>
        [XmlElement(SLIDER_MULTIPLIER_METHOD)]
        public CyECentroidMultiplierType SliderMultiplierMethod
        {
            get { return GetValue<CyECentroidMultiplierType>(SLIDER_MULTIPLIER_METHOD); }
            set { SetValue<CyECentroidMultiplierType>(SLIDER_MULTIPLIER_METHOD, value); }
        }

        /// <summary>
        /// Returned by GetWidgetMultiplierType for Touchpad widgets.
        /// </summary>
        [XmlElement(TOUCHPAD_MULTIPLIER_METHOD)]
        public CyECentroidMultiplierType TouchpadMultiplierMethod
        {
            get { return GetValue<CyECentroidMultiplierType>(TOUCHPAD_MULTIPLIER_METHOD); }
            set { SetValue<CyECentroidMultiplierType>(TOUCHPAD_MULTIPLIER_METHOD, value); }
        }

        [XmlElement(SECOND_FINGER_5X5_FILTER_ENABLE)]
        public bool SecondFinger5x5FilterEnable
        {
            get { return GetValue<bool>(SECOND_FINGER_5X5_FILTER_ENABLE); }
            set { SetValue<bool>(SECOND_FINGER_5X5_FILTER_ENABLE, value); }
        }

        /// <summary>
        /// An int threshold held as stored, with no range enforced in this class.
        /// </summary>
        [XmlElement(RADIAL_SLIDER_POS_IIR_RESET_TH)]
        public int RadialSliderPosIirResetThr
        {
            get { return GetValue<int>(RADIAL_SLIDER_POS_IIR_RESET_TH); }
            set { SetValue<int>(RADIAL_SLIDER_POS_IIR_RESET_TH, value); }
        }

        #endregion

        #region Self Test Params Properties

        /// <summary>
        /// Master self-test flag; the per-test flags below are stored independently, and this class
        /// does not clear them when it is false.
        /// </summary>
        [XmlElement(SELF_TEST_ENABLE)]
        public bool SelfTestEnable
        {
            get { return GetValue<bool>(SELF_TEST_ENABLE); }
            set { SetValue<bool>(SELF_TEST_ENABLE, value); }
        }

        [XmlElement(SELF_TEST_GLOBAL_CRC_ENABLE)]
        public bool SelfTestGlobalCrcEnable
        {
            get { return GetValue<bool>(SELF_TEST_GLOBAL_CRC_ENABLE); }
            set { SetValue<bool>(SELF_TEST_GLOBAL_CRC_ENABLE, value); }
        }

        [XmlElement(SELF_TEST_WDGT_CRC_ENABLE)]
        public bool SelfTestWidgetCrcEnable
        {
            get { return GetValue<bool>(SELF_TEST_WDGT_CRC_ENABLE); }
            set { SetValue<bool>(SELF_TEST_WDGT_CRC_ENABLE, value); }
        }

        [XmlElement(SELF_TEST_BSLN_DUPLICATION_ENABLE)]
        public bool SelfTestBaselineDuplicationEnable
        {
            get { return GetValue<bool>(SELF_TEST_BSLN_DUPLICATION_ENABLE); }
            set { SetValue<bool>(SELF_TEST_BSLN_DUPLICATION_ENABLE, value); }
        }

        [XmlElement(SELF_TEST_BSLN_RAW_OUT_RANGE_EN)]
        public bool SelfTestBaselineRawCountRangeEnable
        {
            get { return GetValue<bool>(SELF_TEST_BSLN_RAW_OUT_RANGE_EN); }
            set { SetValue<bool>(SELF_TEST_BSLN_RAW_OUT_RANGE_EN, value); }
        }

        [XmlElement(SELF_TEST_SNS_SHORT_ENABLE)]
        public bool SelfTestSnsShortEnable
        {
            get { return GetValue<bool>(SELF_TEST_SNS_SHORT_ENABLE); }
            set { SetValue<bool>(SELF_TEST_SNS_SHORT_ENABLE, value); }
        }

        [XmlElement(SELF_TEST_SNS_CAP_ENABLE)]
        public bool SelfTestSnsCapEnable
        {
            get { return GetValue<bool>(SELF_TEST_SNS_CAP_ENABLE); }
            set { SetValue<bool>(SELF_TEST_SNS_CAP_ENABLE, value); }
        }

        [XmlElement(SELF_TEST_SH_CAP_ENABLE)]
        public bool SelfTestShCapEnable
        {
            get { return GetValue<bool>(SELF_TEST_SH_CAP_ENABLE); }
            set { SetValue<bool>(SELF_TEST_SH_CAP_ENABLE, value); }
        }

        /// <summary>
        /// The property name and its key string both read SelfTestIntCapEnable, although the
        /// constant is spelled SELF_TEST_INTERNAL_CAP_ENABLE.
        /// </summary>
        [XmlElement(SELF_TEST_INTERNAL_CAP_ENABLE)]
        public bool SelfTestIntCapEnable
        {
            get { return GetValue<bool>(SELF_TEST_INTERNAL_CAP_ENABLE); }
            set { SetValue<bool>(SELF_TEST_INTERNAL_CAP_ENABLE, value); }
        }

        [XmlElement(SELF_TEST_EXTERNAL_CAP_ENABLE)]
        public bool SelfTestExtCapEnable
        {
            get { return GetValue<bool>(SELF_TEST_EXTERNAL_CAP_ENABLE); }
            set { SetValue<bool>(SELF_TEST_EXTERNAL_CAP_ENABLE, value); }
        }

        [XmlElement(SELF_TEST_VDDA_ENABLE)]
        public bool SelfTestVddaEnable
        {
            get { return GetValue<bool>(SELF_TEST_VDDA_ENABLE); }
            set { SetValue<bool>(SELF_TEST_VDDA_ENABLE, value); }
        }

        /// <summary>
        /// Each new object constructed from an ICyInstParameters starts with -1 here, as the
        /// constructor writes it after base initialization.
        /// </summary>
        [XmlElement(SELF_TEST_VDDA_VREF)]
        public double SelfTestVddaVref
        {
            get { return GetValue<double>(SELF_TEST_VDDA_VREF); }
            set { SetValue<double>(SELF_TEST_VDDA_VREF, value); }
        }

        [XmlElement(SELF_TEST_ANALOG_STARTUP_DELAY_US)]
        public uint SelfTestAnalogStartupDelayUs
        {
            get { return GetValue<uint>(SELF_TEST_ANALOG_STARTUP_DELAY_US); }
            set { SetValue<uint>(SELF_TEST_ANALOG_STARTUP_DELAY_US, value); }
        }

        [XmlElement(SELF_TEST_FINE_INIT_CYCLES)]
        public int SelfTestFineInitCycles
        {
            get { return GetValue<int>(SELF_TEST_FINE_INIT_CYCLES); }
            set { SetValue<int>(SELF_TEST_FINE_INIT_CYCLES, value); }
        }

        /// <summary>
        /// Byte storage restricts the short-test time to 0 to 255.
        /// </summary>
        [XmlElement(SELF_TEST_SNS_SHORT_TIME)]
        public byte SelfTestSnsShortTime
        {
            get { return GetValue<byte>(SELF_TEST_SNS_SHORT_TIME); }
            set { SetValue<byte>(SELF_TEST_SNS_SHORT_TIME, value); }
        }

        [XmlElement(SELF_TEST_AUTO_GAIN_EN)]
        public bool SelfTestAutoGainEn
        {
            get { return GetValue<bool>(SELF_TEST_AUTO_GAIN_EN); }
            set { SetValue<bool>(SELF_TEST_AUTO_GAIN_EN, value); }
        }

        [XmlElement(SELF_TEST_RAW_COUNT_TARGET)]
        public byte SelfTestRawCountTarget
        {
            get { return GetValue<byte>(SELF_TEST_RAW_COUNT_TARGET); }
            set { SetValue<byte>(SELF_TEST_RAW_COUNT_TARGET, value); }
        }

        /// <summary>
        /// Held as int; unlike CsdIdacGainIndexDefault, no method in this class treats -1 specially
        /// for this value.
        /// </summary>
        [XmlElement(SELF_TEST_IDAC_GAIN_INDEX_DEFAULT)]
        public int SelfTestIdacGainIndexDefault
        {
            get { return GetValue<int>(SELF_TEST_IDAC_GAIN_INDEX_DEFAULT); }
            set { SetValue<int>(SELF_TEST_IDAC_GAIN_INDEX_DEFAULT, value); }
        }

        [XmlElement(SELF_TEST_EXT_CAP_VREF)]
        public double SelfTestExtCapVref
        {
            get { return GetValue<double>(SELF_TEST_EXT_CAP_VREF); }
            set { SetValue<double>(SELF_TEST_EXT_CAP_VREF, value); }
        }

        /// <summary>
        /// Uses the CSD connection enum; the CSX inactive state below uses a different enum,
        /// CyESensorCsxConnection.
        /// </summary>
        [XmlElement(SELF_TEST_SHIELD_CAP_INACTIVE_STATE)]
        public CyESensorCsdConnection SelfTestShieldCapInactiveState
        {
            get { return GetValue<CyESensorCsdConnection>(SELF_TEST_SHIELD_CAP_INACTIVE_STATE); }
            set { SetValue< CyESensorCsdConnection >(SELF_TEST_SHIELD_CAP_INACTIVE_STATE, value); }
        }

        [XmlElement(SELF_TEST_SNS_CAP_CSD_INACTIVE_STATE)]
        public CyESensorCsdConnection SelfTestSnsCapCsdInactiveState
        {
            get { return GetValue<CyESensorCsdConnection>(SELF_TEST_SNS_CAP_CSD_INACTIVE_STATE); }
            set { SetValue<CyESensorCsdConnection>(SELF_TEST_SNS_CAP_CSD_INACTIVE_STATE, value); }
        }

        [XmlElement(SELF_TEST_SNS_CAP_CSX_INACTIVE_STATE)]
        public CyESensorCsxConnection SelfTestSnsCapCsxInactiveState
        {
            get { return GetValue<CyESensorCsxConnection>(SELF_TEST_SNS_CAP_CSX_INACTIVE_STATE); }
            set { SetValue< CyESensorCsxConnection >(SELF_TEST_SNS_CAP_CSX_INACTIVE_STATE, value); }
        }

        [XmlElement(SELF_TEST_SNS_CAP_MOD_CLK)]
        public double SelfTestSnsCapModClk
        {
            get { return GetValue<double>(SELF_TEST_SNS_CAP_MOD_CLK); }
            set { SetValue<double>(SELF_TEST_SNS_CAP_MOD_CLK, value); }
        }

        /// <summary>
        /// Kept out of XML and stored as a string, not a number. Its divider counterpart is the
        /// SelfTestSnsCapModClkActualDivider field, which is also not serialized.
        /// </summary>
        [XmlIgnore]
        public string SelfTestSnsCapModClkActual
        {
            get { return GetValue<string>(SELF_TEST_SNS_CAP_MOD_CLK_ACTUAL); }
            set { SetValue<string>(SELF_TEST_SNS_CAP_MOD_CLK_ACTUAL, value); }
        }

        /// <summary>
        /// String value stored under its own key and excluded from XML, paired with the
        /// SelfTestSnsCapSnsClkActualDivider field.
        /// </summary>
        [XmlIgnore]
        public string SelfTestSnsCapSnsClkActual
        {
            get { return GetValue<string>(SELF_TEST_SNS_CAP_SNS_CLK_ACTUAL); }
            set { SetValue<string>(SELF_TEST_SNS_CAP_SNS_CLK_ACTUAL, value); }
        }

        [XmlElement(SELF_TEST_SNS_CAP_RESOLUTION)]
        public byte SelfTestSnsCapResolution
        {
            get { return GetValue<byte>(SELF_TEST_SNS_CAP_RESOLUTION); }
            set { SetValue<byte>(SELF_TEST_SNS_CAP_RESOLUTION, value); }
        }

        /// <summary>
        /// Sense clock for the capacitance test stored as int, while the modulator clock above is a
        /// double.
        /// </summary>
        [XmlElement(SELF_TEST_SNS_CAP_SNS_CLK)]
        public int SelfTestSnsCapSnsClk
        {
            get { return GetValue<int>(SELF_TEST_SNS_CAP_SNS_CLK); }
            set { SetValue<int>(SELF_TEST_SNS_CAP_SNS_CLK, value); }
        }

        [XmlElement(SELF_TEST_SNS_CAP_VREF)]
        public double SelfTestSnsCapVref
        {
            get { return GetValue<double>(SELF_TEST_SNS_CAP_VREF); }
            set { SetValue<double>(SELF_TEST_SNS_CAP_VREF, value); }
        }

        [XmlElement(SELF_TEST_SNS_CLK_DIVIDER_DEFAULT)]
        public int SelfTestSnsClkDividerDefault
        {
            get { return GetValue<int>(SELF_TEST_SNS_CLK_DIVIDER_DEFAULT); }
            set { SetValue<int>(SELF_TEST_SNS_CLK_DIVIDER_DEFAULT, value); }
        }

        [XmlElement(SELF_TEST_VDDA_RESOLUTION)]
        public byte SelfTestVddaResolution
        {
            get { return GetValue<byte>(SELF_TEST_VDDA_RESOLUTION); }
            set { SetValue<byte>(SELF_TEST_VDDA_RESOLUTION, value); }
        }
        #endregion

        #region CSD Params Properties

        /// <summary>
        /// Stored as double; whatever unit the frequency uses is settled outside this class.
        /// </summary>
        [XmlElement(CSD_MOD_CLOCK_FREQ)]
        public double CsdModClockFreq
        {
            get { return GetValue<double>(CSD_MOD_CLOCK_FREQ); }
            set { SetValue<double>(CSD_MOD_CLOCK_FREQ, value); }
        }

        /// <summary>
        /// CyEClockSource is shared with CsxTxClockSource, so both modes draw their clock-source
        /// choices from the same enum.
        /// </summary>
        [XmlElement(CSD_SENSE_CLOCK_SOURCE)]
        public CyEClockSource CsdSenseClockSource
        {
            get { return GetValue<CyEClockSource>(CSD_SENSE_CLOCK_SOURCE); }
            set { SetValue<CyEClockSource>(CSD_SENSE_CLOCK_SOURCE, value); }
        }

        /// <summary>
        /// Returned by IsCommonClockEnabled for CSD mode.
        /// </summary>
        [XmlElement(CSD_COMMON_SENSE_CLOCK_ENABLE)]
        public bool CsdCommonSenseClockEnable
        {
            get { return GetValue<bool>(CSD_COMMON_SENSE_CLOCK_ENABLE); }
            set { SetValue<bool>(CSD_COMMON_SENSE_CLOCK_ENABLE, value); }
        }

        [XmlElement(CSD_SENSE_CLOCK_FREQ)]
        public double CsdSenseClockFreq
        {
            get { return GetValue<double>(CSD_SENSE_CLOCK_FREQ); }
            set { SetValue<double>(CSD_SENSE_CLOCK_FREQ, value); }
        }

        /// <summary>
        /// CSD uses CyESensorConnection for its inactive-sensor setting, whereas CSX uses
        /// CyCsxEltdConnection.
        /// </summary>
        [XmlElement(CSD_INACTIVE_SENSOR_CONNECTION)]
        public CyESensorConnection CsdInactiveSensorConnection
        {
            get { return GetValue<CyESensorConnection>(CSD_INACTIVE_SENSOR_CONNECTION); }
            set { SetValue<CyESensorConnection>(CSD_INACTIVE_SENSOR_CONNECTION, value); }
        }

        [XmlElement(CSD_IDAC_AUTO_CALIBRATE_ENABLE)]
        public bool CsdIdacAutoCalibrateEnable
        {
            get { return GetValue<bool>(CSD_IDAC_AUTO_CALIBRATE_ENABLE); }
            set { SetValue<bool>(CSD_IDAC_AUTO_CALIBRATE_ENABLE, value); }
        }

        [XmlElement(CSD_IDAC_COMP_ENABLE)]
        public bool CsdIdacCompEnable
        {
            get { return GetValue<bool>(CSD_IDAC_COMP_ENABLE); }
            set { SetValue<bool>(CSD_IDAC_COMP_ENABLE, value); }
        }

        /// <summary>
        /// Returned by IsDualChannelEnabled(CSD). GetCsdTotalShieldPinCount also requires it before
        /// counting any CSD1 shield pins.
        /// </summary>
        [XmlElement(CSD2X_ENABLE)]
        public bool Csd2xEnable
        {
            get { return GetValue<bool>(CSD2X_ENABLE); }
            set { SetValue<bool>(CSD2X_ENABLE, value); }
        }

        /// <summary>
        /// Gates the CSD0 shield helpers: GetCsdShieldTankEnable and GetCsdTotalShieldPinCount both
        /// return false or 0 for CSD0 while this is false.
        /// </summary>
        [XmlElement(CSD0_SHIELD_ENABLE)]
        public bool Csd0ShieldEnable
        {
            get { return GetValue<bool>(CSD0_SHIELD_ENABLE); }
            set { SetValue<bool>(CSD0_SHIELD_ENABLE, value); }
        }

        /// <summary>
        /// The raw tank flag can be true while the shield is off; GetCsdShieldTankEnable masks it
        /// with Csd0ShieldEnable.
        /// </summary>
        [XmlElement(CSD0_SHIELD_TANK_ENABLE)]
        public bool Csd0ShieldTankEnable
        {
            get { return GetValue<bool>(CSD0_SHIELD_TANK_ENABLE); }
            set { SetValue<bool>(CSD0_SHIELD_TANK_ENABLE, value); }
        }

        [XmlElement(CSD0_SHIELD_PRECHARGE_SOURCE)]
        public CyEShieldPrechargeSource Csd0ShieldPrechargeSource
        {
            get { return GetValue<CyEShieldPrechargeSource>(CSD0_SHIELD_PRECHARGE_SOURCE); }
            set { SetValue<CyEShieldPrechargeSource>(CSD0_SHIELD_PRECHARGE_SOURCE, value); }
        }

        [XmlElement(CSD0_SHIELD_DELAY_V1)]
        public CyEShieldDelayV1 Csd0ShieldDelayV1
        {
            get { return GetValue<CyEShieldDelayV1>(CSD0_SHIELD_DELAY_V1); }
            set { SetValue<CyEShieldDelayV1>(CSD0_SHIELD_DELAY_V1, value); }
        }

        [XmlElement(CSD0_SHIELD_DELAY_V1_VER1)]
        public CyEShieldDelayV1Ver1 Csd0ShieldDelayV1Ver1
        {
            get { return GetValue<CyEShieldDelayV1Ver1>(CSD0_SHIELD_DELAY_V1_VER1); }
            set { SetValue<CyEShieldDelayV1Ver1>(CSD0_SHIELD_DELAY_V1_VER1, value); }
        }

        [XmlElement(CSD0_SHIELD_DELAY_V2)]
        public CyEShieldDelayV2 Csd0ShieldDelayV2
        {
            get { return GetValue<CyEShieldDelayV2>(CSD0_SHIELD_DELAY_V2); }
            set { SetValue<CyEShieldDelayV2>(CSD0_SHIELD_DELAY_V2, value); }
        }

        /// <summary>
        /// The raw count is returned by GetCsdTotalShieldCount no matter the enable flags;
        /// GetCsdTotalShieldPinCount reports it only when the shield is on.
        /// </summary>
        [XmlElement(CSD0_TOTAL_SHIELD_COUNT)]
        public int Csd0TotalShieldCount
        {
            get { return GetValue<int>(CSD0_TOTAL_SHIELD_COUNT); }
            set { SetValue<int>(CSD0_TOTAL_SHIELD_COUNT, value); }
        }

        /// <summary>
        /// CSD1 shield flag. It counts toward shield pins only when Csd2xEnable is also true.
        /// </summary>
        [XmlElement(CSD1_SHIELD_ENABLE)]
        public bool Csd1ShieldEnable
        {
            get { return GetValue<bool>(CSD1_SHIELD_ENABLE); }
            set { SetValue<bool>(CSD1_SHIELD_ENABLE, value); }
        }

        [XmlElement(CSD1_SHIELD_TANK_ENABLE)]
        public bool Csd1ShieldTankEnable
        {
            get { return GetValue<bool>(CSD1_SHIELD_TANK_ENABLE); }
            set { SetValue<bool>(CSD1_SHIELD_TANK_ENABLE, value); }
        }

        [XmlElement(CSD1_SHIELD_PRECHARGE_SOURCE)]
        public CyEShieldPrechargeSource Csd1ShieldPrechargeSource
        {
            get { return GetValue<CyEShieldPrechargeSource>(CSD1_SHIELD_PRECHARGE_SOURCE); }
            set { SetValue<CyEShieldPrechargeSource>(CSD1_SHIELD_PRECHARGE_SOURCE, value); }
        }

        [XmlElement(CSD1_SHIELD_DELAY_V1)]
        public CyEShieldDelayV1 Csd1ShieldDelayV1
        {
            get { return GetValue<CyEShieldDelayV1>(CSD1_SHIELD_DELAY_V1); }
            set { SetValue<CyEShieldDelayV1>(CSD1_SHIELD_DELAY_V1, value); }
        }

        [XmlElement(CSD1_SHIELD_DELAY_V1_VER1)]
        public CyEShieldDelayV1Ver1 Csd1ShieldDelayV1Ver1
        {
            get { return GetValue<CyEShieldDelayV1Ver1>(CSD1_SHIELD_DELAY_V1_VER1); }
            set { SetValue<CyEShieldDelayV1Ver1>(CSD1_SHIELD_DELAY_V1_VER1, value); }
        }

        [XmlElement(CSD1_SHIELD_DELAY_V2)]
        public CyEShieldDelayV2 Csd1ShieldDelayV2
        {
            get { return GetValue<CyEShieldDelayV2>(CSD1_SHIELD_DELAY_V2); }
            set { SetValue<CyEShieldDelayV2>(CSD1_SHIELD_DELAY_V2, value); }
        }

        /// <summary>
        /// For CSD1 the pin-count helper also checks Csd2xEnable. A stored count here can therefore
        /// still yield 0 pins.
        /// </summary>
        [XmlElement(CSD1_TOTAL_SHIELD_COUNT)]
        public int Csd1TotalShieldCount
        {
            get { return GetValue<int>(CSD1_TOTAL_SHIELD_COUNT); }
            set { SetValue<int>(CSD1_TOTAL_SHIELD_COUNT, value); }
        }

        /// <summary>
        /// Stored as a CyEIdacConfig enum with no interaction with the gain properties inside this
        /// class.
        /// </summary>
        [XmlElement(CSD_IDAC_CONFIG)]
        public CyEIdacConfig CsdIdacConfig
        {
            get { return GetValue<CyEIdacConfig>(CSD_IDAC_CONFIG); }
            set { SetValue<CyEIdacConfig>(CSD_IDAC_CONFIG, value); }
        }

        [XmlElement(CSD_RAWCOUNT_CALIBRATION_LEVEL)]
        public int CsdRawCountCalibrationLevel
        {
            get { return GetValue<int>(CSD_RAWCOUNT_CALIBRATION_LEVEL); }
            set { SetValue<int>(CSD_RAWCOUNT_CALIBRATION_LEVEL, value); }
        }

        [XmlElement(CSD_DUALIDAC_LEVEL)]
        public int CsdDualIdacLevel
        {
            get { return GetValue<int>(CSD_DUALIDAC_LEVEL); }
            set { SetValue<int>(CSD_DUALIDAC_LEVEL, value); }
        }

        [XmlElement(CSD_PRESCAN_SETTLING_TIME)]
        public int CsdPrescanSettlingTime
        {
            get { return GetValue<int>(CSD_PRESCAN_SETTLING_TIME); }
            set { SetValue<int>(CSD_PRESCAN_SETTLING_TIME, value); }
        }

        [XmlElement(CSD_SNS_CLOCK_CONSTANT_R)]
        public int CsdSnsClockConstantR
        {
            get { return GetValue<int>(CSD_SNS_CLOCK_CONSTANT_R); }
            set { SetValue<int>(CSD_SNS_CLOCK_CONSTANT_R, value); }
        }

        /// <summary>
        /// Per-block V1 gains for CSD, selected by GetIdacGainV1 with mode CSD and the matching
        /// block.
        /// </summary>
        [XmlElement(CSD0_IDAC_GAIN_V1)]
        public CyEIdacGainV1 Csd0IdacGainV1
        {
            get { return GetValue<CyEIdacGainV1>(CSD0_IDAC_GAIN_V1); }
            set { SetValue<CyEIdacGainV1>(CSD0_IDAC_GAIN_V1, value); }
        }

        /// <summary>
        /// Per-block V2 gains for CSD, chosen by GetIdacGainV2.
        /// </summary>
        [XmlElement(CSD0_IDAC_GAIN_V2)]
        public CyEIdacGainV2 Csd0IdacGainV2
        {
            get { return GetValue<CyEIdacGainV2>(CSD0_IDAC_GAIN_V2); }
            set { SetValue<CyEIdacGainV2>(CSD0_IDAC_GAIN_V2, value); }
        }

        [XmlElement(CSD1_IDAC_GAIN_V1)]
        public CyEIdacGainV1 Csd1IdacGainV1
        {
            get { return GetValue<CyEIdacGainV1>(CSD1_IDAC_GAIN_V1); }
            set { SetValue<CyEIdacGainV1>(CSD1_IDAC_GAIN_V1, value); }
        }

        [XmlElement(CSD1_IDAC_GAIN_V2)]
        public CyEIdacGainV2 Csd1IdacGainV2
        {
            get { return GetValue<CyEIdacGainV2>(CSD1_IDAC_GAIN_V2); }
            set { SetValue<CyEIdacGainV2>(CSD1_IDAC_GAIN_V2, value); }
        }

        /// <summary>
        /// Byte value, so the stored error is limited to 0 to 255.
        /// </summary>
        [XmlElement(CSD_CALIBRATION_ERROR)]
        public byte CsdCalibrationError
        {
            get { return GetValue<byte>(CSD_CALIBRATION_ERROR); }
            set { SetValue<byte>(CSD_CALIBRATION_ERROR, value); }
        }

        [XmlElement(CSD_IDAC_AUTO_GAIN_EN)]
        public bool CsdIdacAutoGainEnable
        {
            get { return GetValue<bool>(CSD_IDAC_AUTO_GAIN_EN); }
            set { SetValue<bool>(CSD_IDAC_AUTO_GAIN_EN, value); }
        }

        /// <summary>
        /// sbyte storage allows -1, which GetCsdGainIndex reads as a request for the computed
        /// default instead of a fixed index.
        /// </summary>
        [XmlElement(CSD_IDAC_GAIN_INDEX_DEFAULT)]
        public sbyte CsdIdacGainIndexDefault
        {
            get { return GetValue<sbyte>(CSD_IDAC_GAIN_INDEX_DEFAULT); }
            set { SetValue<sbyte>(CSD_IDAC_GAIN_INDEX_DEFAULT, value); }
        }

        /// <summary>
        /// Also sbyte, so values from -128 to 127 can be held.
        /// </summary>
        [XmlElement(CSD_IDAC_MIN)]
        public sbyte CsdIdacMin
        {
            get { return GetValue<sbyte>(CSD_IDAC_MIN); }
            set { SetValue<sbyte>(CSD_IDAC_MIN, value); }
        }

        [XmlElement(CSD_COL_ROW_IDAC_ALIGNMENT_EN)]
        public bool CsdColRowIdacAlignmentEn
        {
            get { return GetValue<bool>(CSD_COL_ROW_IDAC_ALIGNMENT_EN); }
            set { SetValue<bool>(CSD_COL_ROW_IDAC_ALIGNMENT_EN, value); }
        }

        [XmlElement(CSD_VREF_V2)]
        public double CsdVrefV2
        {
            get { return GetValue<double>(CSD_VREF_V2); }
            set { SetValue<double>(CSD_VREF_V2, value); }
        }

        [XmlElement(CSD_DEDICATED_IDAC_COMP_ENABLE)]
        public bool CsdDedicatedIdacCompEnable
        {
            get { return GetValue<bool>(CSD_DEDICATED_IDAC_COMP_ENABLE); }
            set { SetValue<bool>(CSD_DEDICATED_IDAC_COMP_ENABLE, value); }
        }

        [XmlElement(CSD_AUTO_ZERO_ENABLE)]
        public bool CsdAutoZeroEnable
        {
            get { return GetValue<bool>(CSD_AUTO_ZERO_ENABLE); }
            set { SetValue<bool>(CSD_AUTO_ZERO_ENABLE, value); }
        }

        /// <summary>
        /// Unsigned time value; the matching enable flag is stored separately and not checked here.
        /// </summary>
        [XmlElement(CSD_AUTO_ZERO_TIME)]
        public uint CsdAutoZeroTime
        {
            get { return GetValue<uint>(CSD_AUTO_ZERO_TIME); }
            set { SetValue<uint>(CSD_AUTO_ZERO_TIME, value); }
        }

        [XmlElement(CSD_NOISE_METRIC_ENABLE)]
        public bool CsdNoiseMetricEnable
        {
            get { return GetValue<bool>(CSD_NOISE_METRIC_ENABLE); }
            set { SetValue<bool>(CSD_NOISE_METRIC_ENABLE, value); }
        }

        [XmlElement(CSD_NOISE_METRIC_THRESHOLD)]
        public uint CsdNoiseMetricThreshold
        {
            get { return GetValue<uint>(CSD_NOISE_METRIC_THRESHOLD); }
            set { SetValue<uint>(CSD_NOISE_METRIC_THRESHOLD, value); }
        }

        [XmlElement(CSD_INIT_SWITCH_RES)]
        public CyEInitSwitchRes CsdInitSwitchRes
        {
            get { return GetValue<CyEInitSwitchRes>(CSD_INIT_SWITCH_RES); }
            set { SetValue<CyEInitSwitchRes>(CSD_INIT_SWITCH_RES, value); }
        }

        [XmlElement(CSD_SHIELD_SWITCH_RES)]
        public CyEShieldSwitchRes CsdShieldSwitchRes
        {
            get { return GetValue<CyEShieldSwitchRes>(CSD_SHIELD_SWITCH_RES); }
            set { SetValue<CyEShieldSwitchRes>(CSD_SHIELD_SWITCH_RES, value); }
        }

        /// <summary>
        /// Byte offsets, 0 to 255 each, stored independently for the two extra frequencies.
        /// </summary>
        [XmlElement(CSD_MFS_DIVIDER_OFFSET_F1)]
        public byte CsdMFSDividerOffsetF1
        {
            get { return GetValue<byte>(CSD_MFS_DIVIDER_OFFSET_F1); }
            set { SetValue<byte>(CSD_MFS_DIVIDER_OFFSET_F1, value); }
        }

        [XmlElement(CSD_MFS_DIVIDER_OFFSET_F2)]
        public byte CsdMFSDividerOffsetF2
        {
            get { return GetValue<byte>(CSD_MFS_DIVIDER_OFFSET_F2); }
            set { SetValue<byte>(CSD_MFS_DIVIDER_OFFSET_F2, value); }
        }

        [XmlElement(CSD_ANALOG_STARTUP_DELAY_US)]
        public uint CsdAnalogStartupDelayUs
        {
            get { return GetValue<uint>(CSD_ANALOG_STARTUP_DELAY_US); }
            set { SetValue<uint>(CSD_ANALOG_STARTUP_DELAY_US, value); }
        }

        [XmlElement(CSD_SENSING_METHOD)]
        public CyESensingMethodType CsdSensingMethod
        {
            get { return GetValue<CyESensingMethodType>(CSD_SENSING_METHOD); }
            set { SetValue<CyESensingMethodType>(CSD_SENSING_METHOD, value); }
        }

        /// <summary>
        /// Stored under the CsdFineInitCycles key string, which matches the property name even
        /// though the constant is named CSD_FILE_INIT_CYCLES.
        /// </summary>
        [XmlElement(CSD_FILE_INIT_CYCLES)]
        public int CsdFineInitCycles
        {
            get { return GetValue<int>(CSD_FILE_INIT_CYCLES); }
            set { SetValue<int>(CSD_FILE_INIT_CYCLES, value); }
        }

        #endregion

        #region CSX Params Properties

        /// <summary>
        /// CSX modulator clock stored as double, like the CSD and ISX ones.
        /// </summary>
        [XmlElement(CSX_MOD_CLOCK_FREQ)]
        public double CsxModClockFreq
        {
            get { return GetValue<double>(CSX_MOD_CLOCK_FREQ); }
            set { SetValue<double>(CSX_MOD_CLOCK_FREQ, value); }
        }

        [XmlElement(CSX_TX_CLOCK_SOURCE)]
        public CyEClockSource CsxTxClockSource
        {
            get { return GetValue<CyEClockSource>(CSX_TX_CLOCK_SOURCE); }
            set { SetValue<CyEClockSource>(CSX_TX_CLOCK_SOURCE, value); }
        }

        /// <summary>
        /// Returned by IsCommonClockEnabled for CSX mode.
        /// </summary>
        [XmlElement(CSX_COMMON_TX_CLOCK_ENABLE)]
        public bool CsxCommonTxClockEnable
        {
            get { return GetValue<bool>(CSX_COMMON_TX_CLOCK_ENABLE); }
            set { SetValue<bool>(CSX_COMMON_TX_CLOCK_ENABLE, value); }
        }

        /// <summary>
        /// Note the name mismatch: XML and storage use CsxTxClockFreq, so a saved file shows that
        /// name rather than CsxCommonTxClockFreq.
        /// </summary>
        [XmlElement(CSX_TX_CLOCK_FREQ)]
        public double CsxCommonTxClockFreq
        {
            get { return GetValue<double>(CSX_TX_CLOCK_FREQ); }
            set { SetValue<double>(CSX_TX_CLOCK_FREQ, value); }
        }

        [XmlElement(CSX_MAX_FINGERS)]
        public int CsxMaxFingers
        {
            get { return GetValue<int>(CSX_MAX_FINGERS); }
            set { SetValue<int>(CSX_MAX_FINGERS, value); }
        }

        [XmlElement(CSX_IDAC_AUTO_CALIBRATE_ENABLE)]
        public bool CsxIdacAutoCalibrateEnable
        {
            get { return GetValue<bool>(CSX_IDAC_AUTO_CALIBRATE_ENABLE); }
            set { SetValue<bool>(CSX_IDAC_AUTO_CALIBRATE_ENABLE, value); }
        }

        /// <summary>
        /// Returned by IsDualChannelEnabled(CSX); unlike Csd2xEnable, no shield helper here reads
        /// it.
        /// </summary>
        [XmlElement(CSX2X_ENABLE)]
        public bool Csx2xEnable
        {
            get { return GetValue<bool>(CSX2X_ENABLE); }
            set { SetValue<bool>(CSX2X_ENABLE, value); }
        }

        [XmlElement(CSX_RAWCOUNT_CALIBRATION_LEVEL)]
        public int CsxRawCountCalibrationLevel
        {
            get { return GetValue<int>(CSX_RAWCOUNT_CALIBRATION_LEVEL); }
            set { SetValue<int>(CSX_RAWCOUNT_CALIBRATION_LEVEL, value); }
        }

        /// <summary>
        /// Two bit-count settings, one per gain version; they are stored side by side and neither
        /// is derived from the other here.
        /// </summary>
        [XmlElement(CSX_IDAC_BITS_USED_V1)]
        public int CsxIdacBitsUsedV1
        {
            get { return GetValue<int>(CSX_IDAC_BITS_USED_V1); }
            set { SetValue<int>(CSX_IDAC_BITS_USED_V1, value); }
        }

        [XmlElement(CSX_IDAC_BITS_USED_V2)]
        public int CsxIdacBitsUsedV2
        {
            get { return GetValue<int>(CSX_IDAC_BITS_USED_V2); }
            set { SetValue<int>(CSX_IDAC_BITS_USED_V2, value); }
        }

        /// <summary>
        /// CSX per-block V1 gains read by GetIdacGainV1 when the mode is CSX.
        /// </summary>
        [XmlElement(CSX0_IDAC_GAIN_V1)]
        public CyEIdacGainV1 Csx0IdacGainV1
        {
            get { return GetValue<CyEIdacGainV1>(CSX0_IDAC_GAIN_V1); }
            set { SetValue<CyEIdacGainV1>(CSX0_IDAC_GAIN_V1, value); }
        }

        /// <summary>
        /// CSX per-block V2 gains read by GetIdacGainV2 when the mode is CSX.
        /// </summary>
        [XmlElement(CSX0_IDAC_GAIN_V2)]
        public CyEIdacGainV2 Csx0IdacGainV2
        {
            get { return GetValue<CyEIdacGainV2>(CSX0_IDAC_GAIN_V2); }
            set { SetValue<CyEIdacGainV2>(CSX0_IDAC_GAIN_V2, value); }
        }

        [XmlElement(CSX1_IDAC_GAIN_V1)]
        public CyEIdacGainV1 Csx1IdacGainV1
        {
            get { return GetValue<CyEIdacGainV1>(CSX1_IDAC_GAIN_V1); }
            set { SetValue<CyEIdacGainV1>(CSX1_IDAC_GAIN_V1, value); }
        }

        [XmlElement(CSX1_IDAC_GAIN_V2)]
        public CyEIdacGainV2 Csx1IdacGainV2
        {
            get { return GetValue<CyEIdacGainV2>(CSX1_IDAC_GAIN_V2); }
            set { SetValue<CyEIdacGainV2>(CSX1_IDAC_GAIN_V2, value); }
        }

        [XmlElement(CSX_MAX_LOCAL_PEAKS)]
        public int CsxMaxLocalPeaks
        {
            get { return GetValue<int>(CSX_MAX_LOCAL_PEAKS); }
            set { SetValue<int>(CSX_MAX_LOCAL_PEAKS, value); }
        }

        [XmlElement(CSX_SKIP_AND_OVERSAMPLE_NODES)]
        public bool CsxSkipAndOversampleNodes
        {
            get { return GetValue<bool>(CSX_SKIP_AND_OVERSAMPLE_NODES); }
            set { SetValue<bool>(CSX_SKIP_AND_OVERSAMPLE_NODES, value); }
        }

        [XmlElement(CSX_MULTIPHASE_TX_ENABLE)]
        public bool CsxMultiphaseTxEnable
        {
            get { return GetValue<bool>(CSX_MULTIPHASE_TX_ENABLE); }
            set { SetValue<bool>(CSX_MULTIPHASE_TX_ENABLE, value); }
        }

        [XmlElement(CSX_ANALOG_STARTUP_DELAY_US)]
        public uint CsxAnalogStartupDelayUs
        {
            get { return GetValue<uint>(CSX_ANALOG_STARTUP_DELAY_US); }
            set { SetValue<uint>(CSX_ANALOG_STARTUP_DELAY_US, value); }
        }

        [XmlElement(CSX_CALIBRATION_ERROR)]
        public byte CsxCalibrationError
        {
            get { return GetValue<byte>(CSX_CALIBRATION_ERROR); }
            set { SetValue<byte>(CSX_CALIBRATION_ERROR, value); }
        }

        /// <summary>
        /// CSX uses its own connection enum, CyCsxEltdConnection, so values cannot be copied
        /// directly from the CSD setting.
        /// </summary>
        [XmlElement(CSX_INACTIVE_SENSOR_CONNECTION)]
        public CyCsxEltdConnection CsxInactiveSensorConnection
        {
            get { return GetValue<CyCsxEltdConnection>(CSX_INACTIVE_SENSOR_CONNECTION); }
            set { SetValue<CyCsxEltdConnection>(CSX_INACTIVE_SENSOR_CONNECTION, value); }
        }

        [XmlElement(CSX_AUTO_ZERO_ENABLE)]
        public bool CsxAutoZeroEnable
        {
            get { return GetValue<bool>(CSX_AUTO_ZERO_ENABLE); }
            set { SetValue<bool>(CSX_AUTO_ZERO_ENABLE, value); }
        }

        [XmlElement(CSX_AUTO_ZERO_TIME)]
        public uint CsxAutoZeroTime
        {
            get { return GetValue<uint>(CSX_AUTO_ZERO_TIME); }
            set { SetValue<uint>(CSX_AUTO_ZERO_TIME, value); }
        }

        [XmlElement(CSX_FINE_INIT_CYCLES)]
        public int CsxFineInitCycles
        {
            get { return GetValue<int>(CSX_FINE_INIT_CYCLES); }
            set { SetValue<int>(CSX_FINE_INIT_CYCLES, value); }
        }

        [XmlElement(CSX_NOISE_METRIC_ENABLE)]
        public bool CsxNoiseMetricEnable
        {
            get { return GetValue<bool>(CSX_NOISE_METRIC_ENABLE); }
            set { SetValue<bool>(CSX_NOISE_METRIC_ENABLE, value); }
        }

        [XmlElement(CSX_NOISE_METRIC_THRESHOLD)]
        public uint CsxNoiseMetricThreshold
        {
            get { return GetValue<uint>(CSX_NOISE_METRIC_THRESHOLD); }
            set { SetValue<uint>(CSX_NOISE_METRIC_THRESHOLD, value); }
        }

        [XmlElement(CSX_INIT_SWITCH_RES)]
        public CyEInitSwitchRes CsxInitSwitchRes
        {
            get { return GetValue<CyEInitSwitchRes>(CSX_INIT_SWITCH_RES); }
            set { SetValue<CyEInitSwitchRes>(CSX_INIT_SWITCH_RES, value); }
        }

        [XmlElement(CSX_SCAN_SWITCH_RES)]
        public CyEScanSwitchRes CsxScanSwitchRes
        {
            get { return GetValue<CyEScanSwitchRes>(CSX_SCAN_SWITCH_RES); }
            set { SetValue<CyEScanSwitchRes>(CSX_SCAN_SWITCH_RES, value); }
        }

        [XmlElement(CSX_INIT_SHIELD_SWITCH_RES)]
        public CyEInitShieldSwitchRes CsxInitShieldSwitchRes
        {
            get { return GetValue<CyEInitShieldSwitchRes>(CSX_INIT_SHIELD_SWITCH_RES); }
            set { SetValue<CyEInitShieldSwitchRes>(CSX_INIT_SHIELD_SWITCH_RES, value); }
        }

        [XmlElement(CSX_SCAN_SHIELD_SWITCH_RES)]
        public CyEScanShieldSwitchRes CsxScanShieldSwitchRes
        {
            get { return GetValue<CyEScanShieldSwitchRes>(CSX_SCAN_SHIELD_SWITCH_RES); }
            set { SetValue<CyEScanShieldSwitchRes>(CSX_SCAN_SHIELD_SWITCH_RES, value); }
        }

        [XmlElement(CSX_MFS_DIVIDER_OFFSET_F1)]
        public byte CsxMFSDividerOffsetF1
        {
            get { return GetValue<byte>(CSX_MFS_DIVIDER_OFFSET_F1); }
            set { SetValue<byte>(CSX_MFS_DIVIDER_OFFSET_F1, value); }
        }

        [XmlElement(CSX_MFS_DIVIDER_OFFSET_F2)]
        public byte CsxMFSDividerOffsetF2
        {
            get { return GetValue<byte>(CSX_MFS_DIVIDER_OFFSET_F2); }
            set { SetValue<byte>(CSX_MFS_DIVIDER_OFFSET_F2, value); }
        }

        #endregion

        #region ISX Params Properties

        /// <summary>
        /// ISX modulator clock, stored as double like the other modes.
        /// </summary>
        [XmlElement(ISX_MOD_CLOCK_FREQ)]
        public double IsxModClockFreq
        {
            get { return GetValue<double>(ISX_MOD_CLOCK_FREQ); }
            set { SetValue<double>(ISX_MOD_CLOCK_FREQ, value); }
        }

        /// <summary>
        /// Returned by IsIdacAutoCalibrateEnabled for ISX mode.
        /// </summary>
        [XmlElement(ISX_IDAC_AUTO_CALIBRATE_ENABLE)]
        public bool IsxIdacAutoCalibrateEnable
        {
            get { return GetValue<bool>(ISX_IDAC_AUTO_CALIBRATE_ENABLE); }
            set { SetValue<bool>(ISX_IDAC_AUTO_CALIBRATE_ENABLE, value); }
        }

        [XmlElement(ISX_RAWCOUNT_CALIBRATION_LEVEL)]
        public int IsxRawCountCalibrationLevel
        {
            get { return GetValue<int>(ISX_RAWCOUNT_CALIBRATION_LEVEL); }
            set { SetValue<int>(ISX_RAWCOUNT_CALIBRATION_LEVEL, value); }
        }

        /// <summary>
        /// ISX keeps only a V2 bit count; there is no V1 counterpart for this mode.
        /// </summary>
        [XmlElement(ISX_IDAC_BITS_USED_V2)]
        public int IsxIdacBitsUsedV2
        {
            get { return GetValue<int>(ISX_IDAC_BITS_USED_V2); }
            set { SetValue<int>(ISX_IDAC_BITS_USED_V2, value); }
        }

        /// <summary>
        /// The only stored ISX gain. GetIdacGainV2 returns it for block CSD0 and throws for any
        /// other block, and GetIdacGainV1 ignores it entirely.
        /// </summary>
        [XmlElement(ISX0_IDAC_GAIN_V2)]
        public CyEIdacGainV2 Isx0IdacGainV2
        {
            get { return GetValue<CyEIdacGainV2>(ISX0_IDAC_GAIN_V2); }
            set { SetValue<CyEIdacGainV2>(ISX0_IDAC_GAIN_V2, value); }
        }

        [XmlElement(ISX_SKIP_AND_OVERSAMPLE_NODES)]
        public bool IsxSkipAndOversampleNodes
        {
            get { return GetValue<bool>(ISX_SKIP_AND_OVERSAMPLE_NODES); }
            set { SetValue<bool>(ISX_SKIP_AND_OVERSAMPLE_NODES, value); }
        }

        [XmlElement(ISX_AUTO_ZERO_ENABLE)]
        public bool IsxAutoZeroEnable
        {
            get { return GetValue<bool>(ISX_AUTO_ZERO_ENABLE); }
            set { SetValue<bool>(ISX_AUTO_ZERO_ENABLE, value); }
        }

        [XmlElement(ISX_AUTO_ZERO_TIME)]
        public uint IsxAutoZeroTime
        {
            get { return GetValue<uint>(ISX_AUTO_ZERO_TIME); }
            set { SetValue<uint>(ISX_AUTO_ZERO_TIME, value); }
        }

        [XmlElement(ISX_FINE_INIT_CYCLES)]
        public int IsxFineInitCycles
        {
            get { return GetValue<int>(ISX_FINE_INIT_CYCLES); }
            set { SetValue<int>(ISX_FINE_INIT_CYCLES, value); }
        }

        [XmlElement(ISX_NOISE_METRIC_ENABLE)]
        public bool IsxNoiseMetricEnable
        {
            get { return GetValue<bool>(ISX_NOISE_METRIC_ENABLE); }
            set { SetValue<bool>(ISX_NOISE_METRIC_ENABLE, value); }
        }

        [XmlElement(ISX_NOISE_METRIC_THRESHOLD)]
        public uint IsxNoiseMetricThreshold
        {
            get { return GetValue<uint>(ISX_NOISE_METRIC_THRESHOLD); }
            set { SetValue<uint>(ISX_NOISE_METRIC_THRESHOLD, value); }
        }

        [XmlElement(ISX_INIT_SWITCH_RES)]
        public CyEInitSwitchRes IsxInitSwitchRes
        {
            get { return GetValue<CyEInitSwitchRes>(ISX_INIT_SWITCH_RES); }
            set { SetValue<CyEInitSwitchRes>(ISX_INIT_SWITCH_RES, value); }
        }

        [XmlElement(ISX_SCAN_SWITCH_RES)]
        public CyEScanSwitchRes IsxScanSwitchRes
        {
            get { return GetValue<CyEScanSwitchRes>(ISX_SCAN_SWITCH_RES); }
            set { SetValue<CyEScanSwitchRes>(ISX_SCAN_SWITCH_RES, value); }
        }

        [XmlElement(ISX_INIT_SHIELD_SWITCH_RES)]
        public CyEInitShieldSwitchRes IsxInitShieldSwitchRes
        {
            get { return GetValue<CyEInitShieldSwitchRes>(ISX_INIT_SHIELD_SWITCH_RES); }
            set { SetValue<CyEInitShieldSwitchRes>(ISX_INIT_SHIELD_SWITCH_RES, value); }
        }

        [XmlElement(ISX_SCAN_SHIELD_SWITCH_RES)]
        public CyEScanShieldSwitchRes IsxScanShieldSwitchRes
        {
            get { return GetValue<CyEScanShieldSwitchRes>(ISX_SCAN_SHIELD_SWITCH_RES); }
            set { SetValue<CyEScanShieldSwitchRes>(ISX_SCAN_SHIELD_SWITCH_RES, value); }
        }

        #endregion

        #region CapSense v3.0 Params Properties

        /// <summary>
        /// Serialized gesture settings begin here; the per-gesture toggles further down are
        /// XmlIgnore and stay only in the parameter store.
        /// </summary>
        [XmlElement(GESTURE_GLOBAL_ENABLE)]
        public bool GestureGlobalEnable
        {
            get { return GetValue<bool>(GESTURE_GLOBAL_ENABLE); }
            set { SetValue<bool>(GESTURE_GLOBAL_ENABLE, value); }
        }

        [XmlElement(GESTURE_ENABLE)]
        public bool GestureEnable
        {
            get { return GetValue<bool>(GESTURE_ENABLE); }
            set { SetValue<bool>(GESTURE_ENABLE, value); }
        }

        /// <summary>
        /// Byte, so the settling time is limited to 0 to 255.
        /// </summary>
        [XmlElement(TWO_FINGER_SETTLING_TIME)]
        public byte TwoFingerSettlingTime
        {
            get { return GetValue<byte>(TWO_FINGER_SETTLING_TIME); }
            set { SetValue<byte>(TWO_FINGER_SETTLING_TIME, value); }
        }

        /// <summary>
        /// Individual gesture toggles are excluded from XML; GetValue and SetValue alone carry
        /// them.
        /// </summary>
        [XmlIgnore]
        public bool ClickEnable
        {
            get { return GetValue<bool>(CLICK_ENABLE); }
            set { SetValue<bool>(CLICK_ENABLE, value); }
        }

        [XmlIgnore]
        public bool OneFingerScrollEnable
        {
            get { return GetValue<bool>(ONE_FINGER_SCROLL_ENABLE); }
            set { SetValue<bool>(ONE_FINGER_SCROLL_ENABLE, value); }
        }

        [XmlIgnore]
        public bool TwoFingerScrollEnable
        {
            get { return GetValue<bool>(TWO_FINGER_SCROLL_ENABLE); }
            set { SetValue<bool>(TWO_FINGER_SCROLL_ENABLE, value); }
        }

        [XmlIgnore]
        public bool OneFingerFlickEnable
        {
            get { return GetValue<bool>(ONE_FINGER_FLICK_ENABLE); }
            set { SetValue<bool>(ONE_FINGER_FLICK_ENABLE, value); }
        }

        [XmlIgnore]
        public bool OneFingerEdgeSwipeEnable
        {
            get { return GetValue<bool>(ONE_FINGER_EDGE_SWIPE_ENABLE); }
            set { SetValue<bool>(ONE_FINGER_EDGE_SWIPE_ENABLE, value); }
        }

        [XmlIgnore]
        public bool TwoFingerZoomEnable
        {
            get { return GetValue<bool>(TWO_FINGER_ZOOM_ENABLE); }
            set { SetValue<bool>(TWO_FINGER_ZOOM_ENABLE, value); }
        }

        [XmlIgnore]
        public bool OneFingerRotateEnable
        {
            get { return GetValue<bool>(ONE_FINGER_ROTATE_ENABLE); }
            set { SetValue<bool>(ONE_FINGER_ROTATE_ENABLE, value); }
        }

        /// <summary>
        /// ushort storage limits the timeout to 0 to 65535.
        /// </summary>
        [XmlIgnore]
        public ushort OneFingerEdgeSwipeTimeoutInterval
        {
            get { return GetValue<ushort>(ONE_FINGER_EDGE_SWIPE_TIMEOUT_INTERVAL); }
            set { SetValue<ushort>(ONE_FINGER_EDGE_SWIPE_TIMEOUT_INTERVAL, value); }
        }

        [XmlIgnore]
        public bool BallisticMultiplierEnable
        {
            get { return GetValue<bool>(BALLISTIC_MULTIPLIER_ENABLE); }
            set { SetValue<bool>(BALLISTIC_MULTIPLIER_ENABLE, value); }
        }

        /// <summary>
        /// Unsigned interval, serialized even though most gesture toggles are not.
        /// </summary>
        [XmlElement(TIMESTAMP_INTERVAL)]
        public uint TimestampInterval
        {
            get { return GetValue<uint>(TIMESTAMP_INTERVAL); }
            set { SetValue<uint>(TIMESTAMP_INTERVAL, value); }
        }

        #endregion
        #region ADC Params Properties

        /// <summary>
        /// AdcEnable treats any count above zero as enabled, provided the ADC is supported.
        /// </summary>
        [XmlElement(ADC_TOTAL_CHANNELS)]
        public int AdcTotalChannels
        {
            get { return GetValue<int>(ADC_TOTAL_CHANNELS); }
            set { SetValue<int>(ADC_TOTAL_CHANNELS, value); }
        }

        [XmlElement(ADC_RESOLUTION)]
        public CyEAdcResolution AdcResolution
        {
            get { return GetValue<CyEAdcResolution>(ADC_RESOLUTION); }
            set { SetValue<CyEAdcResolution>(ADC_RESOLUTION, value); }
        }

        [XmlElement(ADC_AMUXB_INPUT_ENABLE)]
        public bool AdcAmuxbInputEnable
        {
            get { return GetValue<bool>(ADC_AMUXB_INPUT_ENABLE); }
            set { SetValue<bool>(ADC_AMUXB_INPUT_ENABLE, value); }
        }

        [XmlElement(ADC_SELECT_AMUXBUS_CHANNEL)]
        public int AdcSelectAmuxBusChannel
        {
            get { return GetValue<int>(ADC_SELECT_AMUXBUS_CHANNEL); }
            set { SetValue<int>(ADC_SELECT_AMUXBUS_CHANNEL, value); }
        }

        [XmlElement(ADC_AZ_ENABLE)]
        public bool AdcAzEnable
        {
            get { return GetValue<bool>(ADC_AZ_ENABLE); }
            set { SetValue<bool>(ADC_AZ_ENABLE, value); }
        }

        [XmlElement(ADC_AZ_TIME)]
        public int AdcAzTime
        {
            get { return GetValue<int>(ADC_AZ_TIME); }
            set { SetValue<int>(ADC_AZ_TIME, value); }
        }

        [XmlElement(ADC_VREF)]
        public double AdcVref
        {
            get { return GetValue<double>(ADC_VREF); }
            set { SetValue<double>(ADC_VREF, value); }
        }

        /// <summary>
        /// Kept out of XML like the sensing pin aliases.
        /// </summary>
        [XmlIgnore]
        public string AdcPinAlias
        {
            get { return GetValue<string>(ADC_PIN_ALIAS); }
            set { SetValue<string>(ADC_PIN_ALIAS, value); }
        }

        /// <summary>
        /// Stored as a CyEAdcMeasureModeType enum; the ADC_ANALOG_STARTUP_DELAY_US constant does
        /// not back a keyed property here.
        /// </summary>
        [XmlElement(ADC_MEASURE_MODE)]
        public CyEAdcMeasureModeType AdcMeasureMode
        {
            get { return GetValue<CyEAdcMeasureModeType>(ADC_MEASURE_MODE); }
            set { SetValue<CyEAdcMeasureModeType>(ADC_MEASURE_MODE, value); }
        }

        /// <summary>
        /// Auto-property rather than a keyed value, so it is neither in the parameter store nor
        /// serialized and starts at 0.
        /// </summary>
        [XmlIgnore]
        public uint AdcAnalogStartupDelayUs { get; set; }

        #endregion

        #region Transfer params Properties

        /// <summary>
        /// Widget-presence flags held only in the object, not keyed and not serialized; each new
        /// object starts with all four false.
        /// </summary>
        [XmlIgnore]
        public bool HasCsdWidgets { get; set; }

        [XmlIgnore]
        public bool HasCsxWidgets { get; set; }

        [XmlIgnore]
        public bool HasIsxWidgets { get; set; }

        [XmlIgnore]
        public bool HasModIsxClk { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// True for either SmartSense tuning mode, auto or manual; any other tuning mode gives
        /// false.
        /// </summary>
        [XmlIgnore]
        public bool IsSmartSenseEnabled
        {
            get { return ((CsdTuningMode == CyECsdTuningMode.SmartSenseAuto) || (CsdTuningMode == CyECsdTuningMode.SmartSenseManual)); }
        }

        /// <summary>
        /// Narrower than IsSmartSenseEnabled: only the auto mode counts.
        /// </summary>
        [XmlIgnore]
        public bool IsSmartSenseAutoEnabled
        {
            get { return CsdTuningMode == CyECsdTuningMode.SmartSenseAuto; }
        }

        /// <summary>
        /// Requires both ADC support and a positive channel count. Example: supported with 0
        /// channels gives false, and unsupported with 4 channels also gives false.
        /// </summary>
        [XmlIgnore]
        public bool AdcEnable
        {
            get { return IsAdcSupported && (AdcTotalChannels > 0); }
        }

        /// <summary>
        /// Under SmartSense auto tuning the stored ThresholdSize is ignored and 16 bits is
        /// reported. Example: ThresholdSize 8 bits with auto tuning gives 16 bits; the same setting
        /// with manual tuning gives 8 bits.
        /// </summary>
        [XmlIgnore]
        public CyEThresholdSize ActualThresholdSize
        {
            get { return IsSmartSenseAutoEnabled ? CyEThresholdSize.ThresholdSize_16bits : ThresholdSize; }
        }

        /// <summary>
        /// Static so callers can ask about a flag that is not stored yet. True yields 3 scan
        /// frequencies and false yields 1.
        /// </summary>
        public static int GetNumScanFreqs(bool multiFreqScanEnabled)
        {
            return (multiFreqScanEnabled ? 3 : 1);
        }

        /// <summary>
        /// Applies the static rule to the stored MultiFreqScanEnable.
        /// </summary>
        public int GetNumScanFreqs()
        {
            return GetNumScanFreqs(MultiFreqScanEnable);
        }

        /// <summary>
        /// Maps the 8-bit size to 1 byte and the 16-bit size to 2 bytes. Any other value throws
        /// ArgumentException whose message is the parameter name.
        /// </summary>
        private static int GetThresholdByteSize(CyEThresholdSize thSize)
        {
            switch (thSize)
            {
                case CyEThresholdSize.ThresholdSize_8bits:
                    return 1;
                case CyEThresholdSize.ThresholdSize_16bits:
                    return 2;
                default:
                    throw new ArgumentException("thSize");
            }
        }

        /// <summary>
        /// Goes through ActualThresholdSize, so with SmartSense auto tuning the result is always 2
        /// even if 8 bits was chosen.
        /// </summary>
        public int GetThresholdByteSize()
        {
            return GetThresholdByteSize(ActualThresholdSize);
        }

        /// <summary>
        /// Returns the byte width of the auto-reset value. The result depends first on the reset
        /// method and, for the baseline-based method, on LowBaselineResetSize.
        /// </summary>
        public int GetBaselineResetByteSize()
        {
            switch (SensorAutoResetMethod)
            {
                case CyESensorAutoResetMethod.BaselineBased:
                    // Baseline-based reset: 8 bits gives 1 and 16 bits gives 2. Any other size
                    // falls back to 1 rather than throwing.
                    switch (LowBaselineResetSize )
                    {
                        case CyEBaselineResetSize.BaselineResetSize_8bits:
                            return 1;
                        
                        case CyEBaselineResetSize.BaselineResetSize_16bits:
                            return 2;
                        
                        default:
                            return 1;
                    }
                    
                // Sample-based reset always takes 2 bytes, and so does every method not listed,
                // through the default branch.
                case CyESensorAutoResetMethod.SampleBased:
                    return 2;

                default:
                    return 2;
            }
        }

        /// <summary>
        /// Converts the enum to a count of 1, 2 or 3; any other enum value throws
        /// ArgumentException.
        /// </summary>
        private static int GetNumCentroids(CyENumCentroids numCentroids)
        {
            switch (numCentroids)
            {
                case CyENumCentroids.NumCentroids_1:
                    return 1;
                case CyENumCentroids.NumCentroids_2:
                    return 2;
                case CyENumCentroids.NumCentroids_3:
                    return 3;
                default:
                    throw new ArgumentException("numCentroids");
            }
        }

        /// <summary>
        /// Applies the conversion to the stored NumCentroids, so a stored value outside the three
        /// cases makes this throw.
        /// </summary>
        public int GetNumCentroids()
        {
            return GetNumCentroids(this.NumCentroids);
        }

        /// <summary>
        /// Linear sliders and touchpads each use their own stored method. Every other widget type
        /// gets SnsNum without reading any stored value.
        /// </summary>
        public CyECentroidMultiplierType GetWidgetMultiplierType(CyEWidgetType type)
        {
            switch (type)
            {
                case CyEWidgetType.LinearSlider:
                    return SliderMultiplierMethod;
                case CyEWidgetType.Touchpad:
                    return TouchpadMultiplierMethod;
                default:
                    return CyECentroidMultiplierType.SnsNum;
            }
        }

        /// <summary>
        /// Picks a V1 gain by mode and block. Both CSD and CSX accept block CSD0 or CSD1 and throw
        /// for any other block.
        /// </summary>
        public CyEIdacGainV1 GetIdacGainV1(CyESensingMode mode, CyECsdBlock block)
        {
            switch (mode)
            {
                case CyESensingMode.CSD:
                    switch (block)
                    {
                        case CyECsdBlock.CSD0:
                            return Csd0IdacGainV1;
                        case CyECsdBlock.CSD1:
                            return Csd1IdacGainV1;
                        default:
                            throw new ArgumentException("block");
                    }
                case CyESensingMode.CSX:
                    switch (block)
                    {
                        case CyECsdBlock.CSD0:
                            return Csx0IdacGainV1;
                        case CyECsdBlock.CSD1:
                            return Csx1IdacGainV1;
                        default:
                            throw new ArgumentException("block");
                    }
                // ISX always returns IdacGain4x, ignoring the block and every stored gain. Modes
                // other than the three handled ones throw.
                case CyESensingMode.ISX:
                    return CyEIdacGainV1.IdacGain4x;
                default:
                    throw new ArgumentException("GetIdacGainV1 CyESensingMode mode");
            }
        }

        /// <summary>
        /// V2 variant of the lookup. It reads stored gains for all three modes, but ISX has only
        /// one block to choose.
        /// </summary>
        public CyEIdacGainV2 GetIdacGainV2(CyESensingMode mode, CyECsdBlock block)
        {
            switch (mode)
            {
                case CyESensingMode.CSD:
                    switch (block)
                    {
                        case CyECsdBlock.CSD0:
                            return Csd0IdacGainV2;
                        case CyECsdBlock.CSD1:
                            return Csd1IdacGainV2;
                        default:
                            throw new ArgumentException("block");
                    }
                case CyESensingMode.CSX:
                    switch (block)
                    {
                        case CyECsdBlock.CSD0:
                            return Csx0IdacGainV2;
                        case CyECsdBlock.CSD1:
                            return Csx1IdacGainV2;
                        default:
                            throw new ArgumentException("block");
                    }
                // For ISX only CSD0 is valid and returns Isx0IdacGainV2; passing CSD1 throws
                // ArgumentException.
                case CyESensingMode.ISX:
                    switch (block)
                    {
                        case CyECsdBlock.CSD0:
                            return Isx0IdacGainV2;
                        default:
                            throw new ArgumentException("block");
                    }
                default:
                    throw new ArgumentException(" GetIdacGainV2 CyESensingMode mode"); 
            }
        }

        /// <summary>
        /// A stored -1 asks CyConst for a default based on the query's IsCsdV2 and IsPSoC4AS3 flags
        /// and CSD mode. Any other stored value is returned as is, so 2 gives 2 and the query is
        /// not used.
        /// </summary>
        public int GetCsdGainIndex(CyToolQuery toolQuery)
        {
            return (CsdIdacGainIndexDefault == -1) ? CyConst.GetDefaultIdacGainIndex(toolQuery.IsCsdV2, toolQuery.IsPSoC4AS3, CyESensingMode.CSD) : CsdIdacGainIndexDefault;
        }

        /// <summary>
        /// Selects the shield flag for a block. A block other than CSD0 or CSD1 throws.
        /// </summary>
        public bool GetCsdShieldEnable(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return Csd0ShieldEnable;
                case CyECsdBlock.CSD1:
                    return Csd1ShieldEnable;
                default:
                    throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// Tank counts only when the shield itself is enabled. Example: Csd1ShieldEnable false with
        /// Csd1ShieldTankEnable true gives false.
        /// </summary>
        public bool GetCsdShieldTankEnable(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return Csd0ShieldEnable && Csd0ShieldTankEnable;
                case CyECsdBlock.CSD1:
                    return Csd1ShieldEnable && Csd1ShieldTankEnable;
                default:
                    throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// Per-block precharge source read straight from the stored value, with no check of the
        /// shield enable flag.
        /// </summary>
        public CyEShieldPrechargeSource GetCsdShieldPrechargeSource(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return Csd0ShieldPrechargeSource;
                case CyECsdBlock.CSD1:
                    return Csd1ShieldPrechargeSource;
                default:
                    throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// Returns the V1 delay for the block without consulting shield enables; other blocks
        /// throw.
        /// </summary>
        public CyEShieldDelayV1 GetShieldDelayV1(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return Csd0ShieldDelayV1;
                case CyECsdBlock.CSD1:    
                    return Csd1ShieldDelayV1;
                default:
                    throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// Same selection as GetShieldDelayV1 but for the Ver1 enum type stored under separate
        /// keys.
        /// </summary>
        public CyEShieldDelayV1Ver1 GetShieldDelayV1Ver1(CyECsdBlock block)
        {
            
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return Csd0ShieldDelayV1Ver1;
                case CyECsdBlock.CSD1:  
                    return Csd1ShieldDelayV1Ver1;
                default:
                    throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// V2 delay per block, again returned regardless of whether the shield is enabled.
        /// </summary>
        public CyEShieldDelayV2 GetShieldDelayV2(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return Csd0ShieldDelayV2;
                case CyECsdBlock.CSD1:    
                    return Csd1ShieldDelayV2;
                default:
                    throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// Returns the raw stored count, even for a block whose shield is disabled;
        /// GetCsdTotalShieldPinCount is the gated version.
        /// </summary>
        public int GetCsdTotalShieldCount(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return Csd0TotalShieldCount;
                case CyECsdBlock.CSD1:
                    return Csd1TotalShieldCount;
                default:
                    throw new ArgumentException("block");
            }
        }
        
        /// <summary>
        /// Counts shield pins only for shields that are actually on. CSD0 needs just its shield
        /// flag.
        /// </summary>
        public int GetCsdTotalShieldPinCount(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return Csd0ShieldEnable ? Csd0TotalShieldCount : 0;
                case CyECsdBlock.CSD1:
                    // CSD1 also needs dual-channel mode. Example: Csd2xEnable false,
                    // Csd1ShieldEnable true and a count of 4 gives 0; with Csd2xEnable true it
                    // gives 4.
                    return Csd2xEnable && Csd1ShieldEnable ? Csd1TotalShieldCount : 0;
                default:
                    throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// ORs the IIR, median and average flags of the chosen set. ALP and custom filters are not
        /// included, so a set with only ALP enabled gives false.
        /// </summary>
        public bool IsAnyFilterEnabled(bool isProx)
        {
            return isProx ? (ProxIirFilterEnable || ProxMedianFilterEnable || ProxAverageFilterEnable) : (RegularIirFilterEnable || RegularAverageFilterEnable || RegularMedianFilterEnable);
        }

        /// <summary>
        /// Returns the ALP flag of the set chosen by isProx.
        /// </summary>
        public bool IsAlpFilterEnabled(bool isProx)
        {
            return isProx ? ProxAlpFilterEnable : RegularAlpFilterEnable;
        }

        /// <summary>
        /// True when ALP is enabled in either set, regardless of the other filters.
        /// </summary>
        public bool IsAlpFilterEnabled()
        {
            return (RegularAlpFilterEnable || ProxAlpFilterEnable);
        }

        /// <summary>
        /// ISX has no common-clock setting and always returns false. Modes outside the three
        /// handled ones throw.
        /// </summary>
        public bool IsCommonClockEnabled(CyESensingMode mode)
        {
            switch (mode)
            {
                case CyESensingMode.CSD:
                    return CsdCommonSenseClockEnable;
                case CyESensingMode.CSX:
                    return CsxCommonTxClockEnable;
                case CyESensingMode.ISX:
                    return false;
                default:
                    throw new ArgumentException("IsCommonClockEnabled CyESensingMode mode");
            }
        }

        /// <summary>
        /// Each handled mode returns its own auto-calibrate flag; any other mode throws
        /// ArgumentException.
        /// </summary>
        public bool IsIdacAutoCalibrateEnabled(CyESensingMode mode)
        {
            switch (mode)
            {
                case CyESensingMode.CSD:
                    return CsdIdacAutoCalibrateEnable;
                case CyESensingMode.CSX:
                    return CsxIdacAutoCalibrateEnable;
                case CyESensingMode.ISX:
                    return IsxIdacAutoCalibrateEnable;
                default:
                    throw new ArgumentException("IsIdacAutoCalibrateEnabled CyESensingMode mode");
            }
        }

        /// <summary>
        /// Only CSD and CSX have a dual-channel flag. ISX reports false, and unknown modes throw.
        /// </summary>
        public bool IsDualChannelEnabled(CyESensingMode mode)
        {
            switch( mode )
            {
                case CyESensingMode.CSD:
                    return Csd2xEnable;
                case CyESensingMode.CSX:
                    return Csx2xEnable;
                case CyESensingMode.ISX:
                    return false;
                default:
                    throw new ArgumentException("IsDualChannelEnabled CyESensingMode mode");
            }
        }

        /// <summary>
        /// Asks CyCsUtils for a symbol type from the three support flags and true. Each handled
        /// type maps to a prefix spelled like its enum member, and any other result falls back to
        /// the same prefix as the first case, so the method never returns null.
        /// </summary>
        public string GetDefaultInstNamePrefixP4()
        {
            switch(CyCsUtils.GetSymbolType(IsCapSenseSupported, IsAdcSupported, IsIsxSupported, true))
            {
                case CyESymbolType.CapSense:    
                    return "CapSense";
                case CyESymbolType.CapSense_ADC:
                    return "CapSense_ADC";
                case CyESymbolType.ADC:
                    return "ADC";
                case CyESymbolType.MagSense:
                    return "MagSense";
                case CyESymbolType.Senzei:
                    return "Senzei";
                default:   
                    return "CapSense";
             }
        }

        #endregion
    }
}
