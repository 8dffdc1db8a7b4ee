namespace CapSense.API {
    /// <summary>
    ///   Names of the parameters used for API generation.
    /// </summary>
    public static class CyApiParam {
        
        /// <summary>
        /// Gets the Widget total number
        /// </summary>
        public const string TOTAL_WIDGETS = "TotalWidgets";
        
        /// <summary>
        /// Gets the CSD widgets total number.
        /// </summary>
        public const string TOTAL_CSD_WIDGETS = "TotalCsdWidgets";
        
        /// <summary>
        /// Gets the CSD widget total sensor number.
        /// </summary>
        public const string TOTAL_CSD_SENSORS = "TotalCsdSensors";
        
        /// <summary>
        /// Gets the CSX widget total number.
        /// </summary>
        public const string TOTAL_CSX_WIDGETS = "TotalCsxWidgets";
        
        /// <summary>
        /// Gets the CSX widget total sensor number.
        /// </summary>
        public const string TOTAL_CSX_NODES = "TotalCsxNodes";
        
        /// <summary>
        /// Gets the ISX widget total number.
        /// </summary>
        public const string TOTAL_ISX_WIDGETS = "TotalIsxWidgets";
        
        /// <summary>
        /// Gets the ISX widget total sensor number.
        /// </summary>
        public const string TOTAL_ISX_NODES = "TotalIsxNodes";
        
        /// <summary>
        /// Gets the CapSense I/O total number.
        /// </summary>
        public const string TOTAL_IO_CNT = "TotalIoCount";
        
        /// <summary>
        /// Gets the CapSense electrodes total number.
        /// </summary>
        public const string TOTAL_ELECTRODES = "TotalElectrodes";
        
        /// <summary>
        /// Gets the Button widget enable.
        /// </summary>
        public const string BUTTON_WIDGET_EN = "ButtonWidgetEnable";
        
        /// <summary>
        /// Gets the Slider widget enable.
        /// </summary>
        public const string SLIDER_WIDGET_EN = "SliderWidgetEnable";
        
        /// <summary>
        /// Gets the Matrix buttons widget enable.
        /// </summary>
        public const string MATRIX_WIDGET_EN = "MatrixWidgetEnable";
        
        /// <summary>
        /// Gets the Touchpad widget enable.
        /// </summary>
        public const string TOUCHPAD_WIDGET_EN = "TouchpadWidgetEnable";
        
        /// <summary>
        /// Gets the Proximity widget enable.
        /// </summary>
        public const string PROXIMITY_WIDGET_EN = "ProximityWidgetEnable";
        
        /// <summary>
        /// Gets the Encoder dial widget enable.
        /// </summary>
        public const string ENCODERDIAL_WIDGET_EN = "EncoderDialWidgetEnable";
        
        /// <summary>
        /// Gets the CSD matrix buttons widget enable.
        /// </summary>
        public const string CSD_MATRIX_WIDGET_EN = "CsdMatrixWidgetEnable";
        
        /// <summary>
        /// Gets the CSX matrix buttons widget enable.
        /// </summary>
        public const string CSX_MATRIX_WIDGET_EN = "CsxMatrixWidgetEnable";
        
        /// <summary>
        /// Gets the CSD touchpad widget enable.
        /// </summary>
        public const string CSD_TOUCHPAD_WIDGET_EN = "CsdTouchpadWidgetEnable";
        
        /// <summary>
        /// Gets the CSX touchpad widget enable.
        /// </summary>
        public const string CSX_TOUCHPAD_WIDGET_EN = "CsxTouchpadWidgetEnable";
        
        /// <summary>
        /// Gets the Regular sensor enable.
        /// </summary>
        public const string REGULAR_SENSOR_EN = "RegularSensorEnable";
        
        /// <summary>
        /// Gets the Proximity sensor enable.
        /// </summary>
        public const string PROX_SENSOR_EN = "ProximitySensorEnable";
        
        /// <summary>
        /// Gets the Ganged sensor enable.
        /// </summary>
        public const string GANGED_SNS_EN = "GangedSensorEnable";
        
        /// <summary>
        /// Gets the CSD Ganged sensor enable.
        /// </summary>
        public const string CSD_GANGED_SNS_EN = "CsdGangedSensorEnable";
        
        /// <summary>
        /// Gets the CSX Ganged sensor enable.
        /// </summary>
        public const string CSX_GANGED_SNS_EN = "CsxGangedSensorEnable";
        
        /// <summary>
        /// Gets the ISX Ganged sensor enable.
        /// </summary>
        public const string ISX_GANGED_SNS_EN = "IsxGangedSensorEnable";
        
        /// <summary>
        /// Gets the CSD 5x5 touchpad max fingers number.
        /// </summary>
        public const string CSD_5X5_MAX_FINGERS = "Csd5x5maxFingers";
        
        /// <summary>
        /// Gets the max sensors per widget
        /// </summary>
        public const string MAX_SENSORS_PER_WIDGET = "MaxSensorsPerWidget";
        
        /// <summary>
        /// Gets the max sensors in 5x5 touchpad
        /// </summary>
        public const string MAX_SENSORS_PER_5X5_TOUCHPAD = "MaxSensorsPer5x5Touchpad";
        
        /// <summary>
        /// Gets the how sensor status stored type.
        /// </summary>
        public const string SNS_STS_TYPE = "SensorStatusType";
        
        /// <summary>
        /// Gets the gesture enable for widget.
        /// </summary>
        public const string GESTURE_EN_WIDGET = "GestureEnWidget";
        
        /// <summary>
        /// Gets the ballistic multiplier enable for widget.
        /// </summary>
        public const string BALLISTIC_EN_WIDGET = "BallisticEnWidget";
        
        /// <summary>
        /// Gets the Centroid Calculation is Enabled
        /// </summary>
        public const string CENTROID_ENABLE = "CentroidEnable";
        
        /// <summary>
        /// Gets the Total Diplexed Sliders
        /// </summary>
        public const string TOTAL_DIPLEXED_SLIDERS = "TotalDiplexedSliders";
        
        /// <summary>
        /// Gets the Total Linear Sliders
        /// </summary>
        public const string TOTAL_LINEAR_SLIDERS = "TotalLinearSliders";
        
        /// <summary>
        /// Gets the Total Radial Sliders
        /// </summary>
        public const string TOTAL_RADIAL_SLIDERS = "TotalRadialSliders";
        
        /// <summary>
        /// Gets the Total Touchpads
        /// </summary>
        public const string TOTAL_TOUCHPADS = "TotalTouchpads";
        
        /// <summary>
        /// Gets the Maximum Centroid Length
        /// </summary>
        public const string MAX_CENTROID_LENGTH = "MaxCentroidLength";
        
        /// <summary>
        /// Gets the Position IIR filter is enabled
        /// </summary>
        public const string POS_IIR_FILTER_EN = "PosIirFilterEnable";
        
        /// <summary>
        /// Gets the Position Median filter is enabled
        /// </summary>
        public const string POS_MEDIAN_FILTER_EN = "PosMedianFilterEnable";
        
        /// <summary>
        /// Gets the Position Average filter is enabled
        /// </summary>
        public const string POS_AVERAGE_FILTER_EN = "PosAverageFilterEnable";
        
        /// <summary>
        /// Gets the Position Jitter filter is enabled
        /// </summary>
        public const string POS_JITTER_FILTER_EN = "PosJitterFilterEnable";
        
        /// <summary>
        /// Gets the CSX Median filter for position is enabled
        /// </summary>
        public const string CSX_TOUCHPAD_POS_MEDIAN_FILTER_EN = "CsxTouchpadPosMedianFilterEnable";
        
        /// <summary>
        /// Gets the 3x3 CSD Centroid is enabled
        /// </summary>
        public const string CENTROID_3X3_CSD_EN = "Centroid3x3CsdEnable";
        
        /// <summary>
        /// Gets the 5x5 CSD Centroid is enabled
        /// </summary>
        public const string CENTROID_5X5_CSD_EN = "Centroid5x5CsdEnable";
        
        /// <summary>
        /// Gets the Position Adaptive IIR filter is enabled
        /// </summary>
        public const string POS_ADAPTIVE_IIR_FILTER_EN = "PosAdaptiveIirFilterEnable";
        
        /// <summary>
        /// Gets the Position filter enable
        /// </summary>
        public const string POSITION_FILTER_EN = "PositionFilterEnable";
        
        /// <summary>
        /// Gets the I/O PC to pointer value.
        /// </summary>
        public const string IO_PC2PTR = "IoPc2Ptr";
        
        /// <summary>
        /// Gets the I/O init.
        /// </summary>
        public const string IO_INIT = "IoInit";
        
        /// <summary>
        /// Gets the Shield I/O structure.
        /// </summary>
        public const string SHIELD_IO_STRUCT = "ShieldIoStruct";
        
        /// <summary>
        /// Gets the Shield I/O variable.
        /// </summary>
        public const string SHIELD_IO_VAR = "ShieldIoVar";
        
        /// <summary>
        /// Gets the Shield I/O initialization.
        /// </summary>
        public const string SHIELD_IO_INIT = "ShieldIoInit";
        
        /// <summary>
        /// Gets the ADC I/O variable.
        /// </summary>
        public const string ADC_IO_VAR = "AdcIoVar";
        
        /// <summary>
        /// Gets the ADC I/O initialization.
        /// </summary>
        public const string ADC_IO_INIT = "AdcIoInit";
        
        /// <summary>
        /// Gets the Threshold variable size type.
        /// </summary>
        public const string THRESHOLD_TYPE = "ThresholdType";
        
        /// <summary>
        /// Gets the Low baseline reset type.
        /// </summary>
        public const string LOW_BASELINE_RESET_TYPE = "LowBaselineResetType";
        
        /// <summary>
        /// Gets the CSDv2 Ref 9.6% is enabled
        /// </summary>
        public const string CSDV2_REF9P6_EN = "CsdV2Ref9P6Enable";
        
        /// <summary>
        /// Gets the CSD Config.
        /// </summary>
        public const string CSD_CONFIG = "CsdConfig";
        
        /// <summary>
        /// Gets the CSD scan speed divider.
        /// </summary>
        public const string CSD_SCAN_SPEED_DIVIDER = "CsdScanSpeedDivider";
        
        /// <summary>
        /// Gets the CSD sense clock divider
        /// </summary>
        public const string CSD_SENSE_CLOCK_DIVIDER = "CsdSenseClockDivider";
        
        /// <summary>
        /// Gets the CSD Vref value.
        /// </summary>
        public const string CSD_VREF_MV = "CsdVrefMv";
        
        /// <summary>
        /// Gets the CSD Gain value.
        /// </summary>
        public const string CSD_GAIN = "CsdGain";
        
        /// <summary>
        /// Gets the CSD Gain index value.
        /// </summary>
        public const string CSD_GAIN_INDEX = "CsdGainIndex";
        
        /// <summary>
        /// Gets the CSX Config.
        /// </summary>
        public const string CSX_CONFIG = "CsxConfig";
        
        /// <summary>
        /// Gets the CSX scan speed divider.
        /// </summary>
        public const string CSX_SCAN_SPEED_DIVIDER = "CsxScanSpeedDivider";
        
        /// <summary>
        /// Gets the CSX Tx clock divider.
        /// </summary>
        public const string CSX_TX_CLOCK_DIVIDER = "CsxTxClockDivider";
        
        /// <summary>
        /// Gets the CSX IDAC width.
        /// </summary>
        public const string CSX_IDAC_BITS_USED = "CsxIdacBitsUsed";
        
        /// <summary>
        /// Gets the CSX Tx phase length.
        /// </summary>
        public const string CSX_MAX_TX_PHASE_LENGTH = "CsxMaxTxPhaseLength";
        
        /// <summary>
        /// Gets the ISX Config.
        /// </summary>
        public const string ISX_CONFIG = "IsxConfig";
        
        /// <summary>
        /// Gets the ISX scan speed divider.
        /// </summary>
        public const string ISX_SCAN_SPEED_DIVIDER = "IsxScanSpeedDivider";
        
        /// <summary>
        /// Gets the ISX Tx clock divider.
        /// </summary>
        public const string ISX_TX_CLOCK_DIVIDER = "IsxTxClockDivider";
        
        /// <summary>
        /// Gets the ISX IDAC width.
        /// </summary>
        public const string ISX_IDAC_BITS_USED = "IsxIdacBitsUsed";
        
        /// <summary>
        /// Gets the ISX Tx phase length.
        /// </summary>
        public const string ISX_MAX_TX_PHASE_LENGTH = "IsxMaxTxPhaseLength";
        
        /// <summary>
        /// Gets the Total Scan Slots.
        /// </summary>
        public const string TOTAL_SCAN_SLOTS = "TotalScanSlots";
        
        /// <summary>
        /// Gets the Scan Slot list variable.
        /// </summary>
        public const string SCAN_SLOT_LIST_VAR = "ScanSlotListVar";
        
        /// <summary>
        /// Gets the Scan Slot list initialization.
        /// </summary>
        public const string SCAN_SLOT_LIST_INIT = "ScanSlotListInit";
        
        /// <summary>
        /// Gets the Number of iterations for Regular IIR filter baseline
        /// </summary>
        public const string REGULAR_IIR_BL_SHIFT = "RegularIirFilterBaselineShift";
        
        /// <summary>
        /// Gets the Number of iterations for Proximity IIR filter baseline
        /// </summary>
        public const string PROX_IIR_BL_SHIFT = "ProxIirFilterBaselineShift";
        
        /// <summary>
        /// Gets the Regular filter is enabled
        /// </summary>
        public const string REGULAR_RC_FILTER_EN = "RegularFilterEnable";
        
        /// <summary>
        /// Gets the Proximity filter is enabled
        /// </summary>
        public const string PROX_RC_FILTER_EN = "ProxFilterEnable";
        
        /// <summary>
        /// Gets the Number of iterations for Regular IIR filter raw count
        /// </summary>
        public const string REGULAR_IIR_RC_SHIFT = "RegularIirFilterRawCountShift";
        
        /// <summary>
        /// Gets the Number of iterations for Proximity IIR filter raw count
        /// </summary>
        public const string PROX_IIR_RC_SHIFT = "ProxIirFilterRawCountShift";
        
        /// <summary>
        /// Gets the Regular average filter length
        /// </summary>
        public const string REGULAR_AVERAGE_FILTER_LENGTH = "RegularAverageFilterLength";
        
        /// <summary>
        /// Gets the Proximity average filter length
        /// </summary>
        public const string PROX_AVERAGE_FILTER_LENGTH = "ProxAverageFilterLength";
        
        /// <summary>
        /// Gets the ALP Filter is enabled
        /// </summary>
        public const string ALP_FILTER_EN = "AlpFilterEnable";
        
        /// <summary>
        /// Gets the Filter History.
        /// </summary>
        public const string FILTER_STRUCT = "FilterStruct";
        
        /// <summary>
        /// Gets the Self test mask #define's.
        /// </summary>
        public const string SELF_TEST_MASK_DEFINES = "SelfTestMaskDefines";
        
        /// <summary>
        /// Gets the Self test #define's.
        /// </summary>
        public const string SELF_TEST_DEFINES = "SelfTestDefines";
        
        /// <summary>
        /// Gets the Flash sensor External Capacitor mapping variable.
        /// </summary>
        public const string FLASH_EXT_CAP_MAPPING_VAR = "FlashExtCapMappingVar";
        
        /// <summary>
        /// Gets the Flash sensor External Capacitor mapping init.
        /// </summary>
        public const string FLASH_EXT_CAP_MAPPING_INIT = "FlashExtCapMappingInit";
        
        /// <summary>
        /// Gets the Extended Cap state during self test sensors for CSD widgets.
        /// </summary>
        public const string SELF_TEST_SNS_CAP_CSD_INACTIVE_STATE = "SelfTestSnsCapCsdInactiveState";
        
        /// <summary>
        /// Gets the Extended Cap state during self test sensors for CSX widgets.
        /// </summary>
        public const string SELF_TEST_SNS_CAP_CSX_INACTIVE_STATE = "SelfTestSnsCapCsxInactiveState";
        
        /// <summary>
        /// Gets the Module name prefix for ADC.
        /// </summary>
        public const string ADC_MODULE_PREFIX = "AdcModulePrefix";
        
        /// <summary>
        /// Gets the Module name prefix macro for ADC.
        /// </summary>
        public const string ADC_MODULE_PREFIX_MACRO = "AdcModulePrefixMacro";
        
        /// <summary>
        /// Gets the CapSense prefix for ADC.
        /// </summary>
        public const string ADC_CAPSENSE_PREFIX = "AdcCapSensePrefix";
        
        /// <summary>
        /// Gets the Standalone ADC is enabled
        /// </summary>
        public const string ADC_STANDALONE_EN = "AdcStandaloneEnable";
        
        /// <summary>
        /// Gets the ADC Vref value.
        /// </summary>
        public const string ADC_VREF_MV = "AdcVrefMv";
        
        /// <summary>
        /// Gets the ADC Gain value.
        /// </summary>
        public const string ADC_GAIN = "AdcGain";
        
        /// <summary>
        /// Gets the ADC IDAC value.
        /// </summary>
        public const string ADC_IDAC_DEFAULT = "AdcIdacDefault";
        
        /// <summary>
        /// Gets the ADC HSIOM divider value.
        /// </summary>
        public const string ADC_MODCLK_DIV_DEFAULT = "AdcModClkDivDefault";
        
        /// <summary>
        /// Gets the RAM global #define's.
        /// </summary>
        public const string RAM_GLOBAL_DEFINES = "RamGlobalDefines";
        
        /// <summary>
        /// Gets the Widget #define's.
        /// </summary>
        public const string WIDGET_DEFINES = "WidgetDefines";
        
        /// <summary>
        /// Gets the Sensor #define's.
        /// </summary>
        public const string SENSOR_DEFINES = "SensorDefines";
        
        /// <summary>
        /// Gets the Gestures #define's.
        /// </summary>
        public const string GESTURES_DEFINES = "GesturesDefines";
        
        /// <summary>
        /// Gets the Widget alias defines.
        /// </summary>
        public const string WIDGET_ALIAS = "WidgetAlias";
        
        /// <summary>
        /// Gets the Sensor alias defines.
        /// </summary>
        public const string SENSOR_ALIAS = "SensorAlias";
        
        /// <summary>
        /// Gets the Slot alias defines.
        /// </summary>
        public const string SLOT_ALIAS = "SlotAlias";
        
        /// <summary>
        /// Gets the ADC channel alias defines.
        /// </summary>
        public const string ADC_CHANNEL_ALIAS = "AdcChannelAlias";
        
        /// <summary>
        /// Gets the RAM widget structure.
        /// </summary>
        public const string RAM_WIDGET_STRUCT = "RamWidgetStruct";
        
        /// <summary>
        /// Gets the RAM Widget list structure
        /// </summary>
        public const string RAM_WIDGET_LIST_STRUCT = "RamWidgetListStruct";
        
        /// <summary>
        /// Gets the RAM sensor structure.
        /// </summary>
        public const string RAM_SENSOR_STRUCT = "RamSensorStruct";
        
        /// <summary>
        /// Gets the RAM Sensor list structure
        /// </summary>
        public const string RAM_SENSOR_LIST_STRUCT = "RamSensorListStruct";
        
        /// <summary>
        /// Gets the RAM self test variable.
        /// </summary>
        public const string RAM_SELF_TEST_STRUCT = "RamSelfTestStruct";
        
        /// <summary>
        /// Gets the RAM auxiliary structure.
        /// </summary>
        public const string RAM_AUX_STRUCT = "RamAuxStruct";
        
        /// <summary>
        /// Gets the RAM structure.
        /// </summary>
        public const string RAM_STRUCT = "RamStruct";
        
        /// <summary>
        /// Gets the Flash sensor list structure.
        /// </summary>
        public const string FLASH_SENSOR_LIST_STRUCT = "FlashSensorListStruct";
        
        /// <summary>
        /// Gets the Flash widget variable.
        /// </summary>
        public const string FLASH_WIDGET_STRUCT = "FlashWidgetStruct";
        
        /// <summary>
        /// Gets the Flash structure.
        /// </summary>
        public const string FLASH_STRUCT = "FlashStruct";
        
        /// <summary>
        /// Gets the CSD proprietary bits.
        /// </summary>
        public const string CSD_CONFIG_BIT_FIELD = "CsdConfigBitField";
        
        /// <summary>
        /// Gets the Widget/Sensor status bits.
        /// </summary>
        public const string STATUS_BIT_FIELD = "StatusBitField";
        
        /// <summary>
        /// Gets the Static configuration bits.
        /// </summary>
        public const string STATIC_CONFIG_BIT_FIELD = "StaticConfigBitField";
        
        /// <summary>
        /// Gets the Debounce counter initialization.
        /// </summary>
        public const string DEBOUNCE_INIT = "DebounceInit";
        
        /// <summary>
        /// Gets the RAM auxiliary variable initialization.
        /// </summary>
        public const string RAM_AUX_INIT = "RamAuxInit";
        
        /// <summary>
        /// Gets the Flash widget variable initialization.
        /// </summary>
        public const string FLASH_WIDGET_INIT = "FlashWidgetInit";
        
        /// <summary>
        /// Gets the Flash sensor list variable initialization
        /// </summary>
        public const string FLASH_SENSOR_INIT = "FlashSensorInit";
        
        /// <summary>
        /// Gets the RAM widget structure initialization.
        /// </summary>
        public const string RAM_WIDGET_INIT = "RamWidgetInit";
        
        /// <summary>
        /// Gets the RAM IDAC variable.
        /// </summary>
        public const string RAM_IDAC_VAR = "RamIdacVar";
        
        /// <summary>
        /// Gets the RAM IDAC initialization.
        /// </summary>
        public const string RAM_IDAC_INIT = "RamIdacInit";
        
        /// <summary>
        /// Gets the RAM Gestures variable
        /// </summary>
        public const string RAM_GESTURES_VAR = "RamGesturesVar";
        
        /// <summary>
        /// Gets the RAM Gestures initialization
        /// </summary>
        public const string RAM_GESTURES_INIT = "RamGesturesInit";
        
        /// <summary>
        /// Gets the RAM Ballistic variable
        /// </summary>
        public const string RAM_BALLISTIC_VAR = "RamBallisticVar";
        
        /// <summary>
        /// Gets the RAM Ballistic initialization
        /// </summary>
        public const string RAM_BALLISTIC_INIT = "RamBallisticInit";
        
        /// <summary>
        /// Gets the RAM Register Map variable
        /// </summary>
        public const string RAM_REGISTER_MAP = "RamRegisterMap";
        
        /// <summary>
        /// Gets the Flash register map structure
        /// </summary>
        public const string FLASH_REGISTER_MAP = "FlashRegisterMap";
    }
}
