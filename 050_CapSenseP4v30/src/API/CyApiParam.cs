/*
 * Collects parameter keys as string constants in one static class that holds no state and no
 * methods. Each constant's value is a distinct PascalCase key, so no two constants name the same
 * key. Because they are const, their values are copied into every assembly that uses them at
 * compile time, so a changed value only takes effect in callers after they are rebuilt. The
 * constants are grouped by topic, from widget counts through filters, scan settings and the ADC to
 * RAM and flash layout entries.
 */
namespace CapSense_P4_v3_0.API
{
    /// <summary>
    /// Static parameter definitions.
    /// </summary>
    public static class CyApiParam
    {
        /// <summary>
        /// Count keys for widgets, sensors, nodes, I/O and electrodes, split between the CSD and
        /// CSX groups where both exist.
        /// </summary>
        public const string TOTAL_WIDGETS = "TotalWidgets";
        public const string TOTAL_CSD_WIDGETS = "TotalCsdWidgets";
        public const string TOTAL_CSD_SENSORS = "TotalCsdSensors";
        public const string TOTAL_CSX_WIDGETS = "TotalCsxWidgets";
        public const string TOTAL_CSX_NODES = "TotalCsxNodes";
        /// <summary>
        /// The identifier says CNT but the key is spelled out as TotalIoCount, so search by the
        /// value rather than the name when tracing this key.
        /// </summary>
        public const string TOTAL_IO_CNT = "TotalIoCount";
        public const string TOTAL_ELECTRODES = "TotalElectrodes";

        /// <summary>
        /// Enable keys for each widget kind and, for matrix, touchpad and ganged sensors, for the
        /// CSD and CSX variants as well.
        /// </summary>
        public const string BUTTON_WIDGET_EN = "ButtonWidgetEnable";
        public const string SLIDER_WIDGET_EN = "SliderWidgetEnable";
        public const string MATRIX_WIDGET_EN = "MatrixWidgetEnable";
        public const string TOUCHPAD_WIDGET_EN = "TouchpadWidgetEnable";
        public const string PROXIMITY_WIDGET_EN = "ProximityWidgetEnable";
        public const string CSD_MATRIX_WIDGET_EN = "CsdMatrixWidgetEnable";
        public const string CSX_MATRIX_WIDGET_EN = "CsxMatrixWidgetEnable";
        public const string CSD_TOUCHPAD_WIDGET_EN = "CsdTouchpadWidgetEnable";
        public const string CSX_TOUCHPAD_WIDGET_EN = "CsxTouchpadWidgetEnable";
        public const string REGULAR_SENSOR_EN = "RegularSensorEnable";
        /// <summary>
        /// The value spells out Proximity although the identifier uses PROX.
        /// </summary>
        public const string PROX_SENSOR_EN = "ProximitySensorEnable";
        public const string CSD_GANGED_SNS_EN = "CsdGangedSensorEnable";
        public const string CSX_GANGED_SNS_EN = "CsxGangedSensorEnable";

        /// <summary>
        /// Keys for the sensor limit, the status type, the centroid enable and the slider and
        /// touchpad totals for each kind.
        /// </summary>
        public const string MAX_SENSORS_PER_WIDGET = "MaxSensorsPerWidget";
        public const string SNS_STS_TYPE = "SensorStatusType";
        public const string CENTROID_ENABLE = "CentroidEnable";
        public const string TOTAL_DIPLEXED_SLIDERS = "TotalDiplexedSliders";
        public const string TOTAL_LINEAR_SLIDERS = "TotalLinearSliders";
        public const string TOTAL_RADIAL_SLIDERS = "TotalRadialSliders";
        public const string TOTAL_TOUCHPADS = "TotalTouchpads";
        public const string MAX_CENTROID_LENGTH = "MaxCentroidLength";

        /// <summary>
        /// Position filter enables; the CSX touchpad median key is separate from the general median
        /// key.
        /// </summary>
        public const string POS_IIR_FILTER_EN = "PosIirFilterEnable";
        public const string POS_MEDIAN_FILTER_EN = "PosMedianFilterEnable";
        public const string POS_AVERAGE_FILTER_EN = "PosAverageFilterEnable";
        public const string POS_JITTER_FILTER_EN = "PosJitterFilterEnable";
        public const string CSX_TOUCHPAD_POS_MEDIAN_FILTER_EN = "CsxTouchpadPosMedianFilterEnable";

        /// <summary>
        /// I/O setup keys, split into shield and ADC variants, each with Var and Init forms.
        /// </summary>
        public const string IO_INIT = "IoInit";
        public const string SHIELD_IO_STRUCT = "ShieldIoStruct";
        public const string SHIELD_IO_VAR = "ShieldIoVar";
        public const string SHIELD_IO_INIT = "ShieldIoInit";
        public const string ADC_IO_VAR = "AdcIoVar";
        public const string ADC_IO_INIT = "AdcIoInit";

        public const string THRESHOLD_TYPE = "ThresholdType";
        public const string LOW_BASELINE_RESET_TYPE = "LowBaselineResetType";
        public const string CSDV2_REF9P6_EN = "CsdV2Ref9P6Enable";
        
        /// <summary>
        /// CSD scan settings; the CSX group below keeps the Config and ScanSpeedDivider pattern but
        /// swaps sense clock, Vref and gain for Tx clock, IDAC bits and Tx phase length.
        /// </summary>
        public const string CSD_CONFIG = "CsdConfig";
        public const string CSD_SCAN_SPEED_DIVIDER = "CsdScanSpeedDivider";
        public const string CSD_SENSE_CLOCK_DIVIDER = "CsdSenseClockDivider";
        public const string CSD_VREF_MV = "CsdVrefMv";
        public const string CSD_GAIN = "CsdGain";

        public const string CSX_CONFIG = "CsxConfig";
        public const string CSX_SCAN_SPEED_DIVIDER = "CsxScanSpeedDivider";
        public const string CSX_TX_CLOCK_DIVIDER = "CsxTxClockDivider";
        public const string CSX_IDAC_BITS_USED = "CsxIdacBitsUsed";
        public const string CSX_MAX_TX_PHASE_LENGTH = "CsxMaxTxPhaseLength";

        /// <summary>
        /// Scan slot count, plus Var and Init keys for the slot list.
        /// </summary>
        public const string TOTAL_SCAN_SLOTS = "TotalScanSlots";
        public const string SCAN_SLOT_LIST_VAR = "ScanSlotListVar";
        public const string SCAN_SLOT_LIST_INIT = "ScanSlotListInit";

        /// <summary>
        /// Baseline and raw count filter keys, each given once for regular sensors and once for
        /// proximity sensors.
        /// </summary>
        public const string REGULAR_IIR_BL_SHIFT = "RegularIirFilterBaselineShift";
        public const string PROX_IIR_BL_SHIFT = "ProxIirFilterBaselineShift";
        /// <summary>
        /// The identifiers include RC but the values do not: they are RegularFilterEnable and
        /// ProxFilterEnable.
        /// </summary>
        public const string REGULAR_RC_FILTER_EN = "RegularFilterEnable";
        public const string PROX_RC_FILTER_EN = "ProxFilterEnable";
        public const string REGULAR_IIR_RC_SHIFT = "RegularIirFilterRawCountShift";
        public const string PROX_IIR_RC_SHIFT = "ProxIirFilterRawCountShift";
        public const string REGULAR_AVERAGE_FILTER_LENGTH = "RegularAverageFilterLength";
        public const string PROX_AVERAGE_FILTER_LENGTH = "ProxAverageFilterLength";
        public const string FILTER_STRUCT = "FilterStruct";

        /// <summary>
        /// ADC keys; the Vref and gain keys parallel the CSD ones above.
        /// </summary>
        public const string ADC_MODULE_PREFIX = "AdcModulePrefix";
        public const string ADC_VREF_MV = "AdcVrefMv";
        public const string ADC_GAIN = "AdcGain";
        public const string ADC_IDAC_VAL = "AdcIdacVal";

        /// <summary>
        /// Keys for the define, alias, struct and list struct entries of the RAM and flash layouts.
        /// </summary>
        public const string RAM_GLOBAL_DEFINES = "RamGlobalDefines";
        public const string WIDGET_DEFINES = "WidgetDefines";
        public const string SENSOR_DEFINES = "SensorDefines";
        public const string WIDGET_ALIAS = "WidgetAlias";
        public const string SENSOR_ALIAS = "SensorAlias";
        public const string RAM_WIDGET_STRUCT = "RamWidgetStruct";
        public const string RAM_WIDGET_LIST_STRUCT = "RamWidgetListStruct";
        public const string RAM_SENSOR_STRUCT = "RamSensorStruct";
        public const string RAM_SENSOR_LIST_STRUCT = "RamSensorListStruct";
        public const string RAM_AUX_STRUCT = "RamAuxStruct";
        public const string RAM_STRUCT = "RamStruct";
        public const string FLASH_SENSOR_LIST_STRUCT = "FlashSensorListStruct";
        public const string FLASH_WIDGET_STRUCT = "FlashWidgetStruct";
        public const string FLASH_STRUCT = "FlashStruct";

        public const string CSD_CONFIG_BIT_FIELD = "CsdConfigBitField";
        public const string STATUS_BIT_FIELD = "StatusBitField";
        public const string STATIC_CONFIG_BIT_FIELD = "StaticConfigBitField";       

        /// <summary>
        /// Init keys for debounce, the aux and IDAC data, and the RAM and flash widget and sensor
        /// tables.
        /// </summary>
        public const string DEBOUNCE_INIT = "DebounceInit";
        public const string RAM_AUX_INIT = "RamAuxInit";
        public const string FLASH_WIDGET_INIT = "FlashWidgetInit";
        public const string FLASH_SENSOR_INIT = "FlashSensorInit";
        public const string RAM_WIDGET_INIT = "RamWidgetInit";
        public const string RAM_IDAC_INIT = "RamIdacInit";

        /// <summary>
        /// Register map keys, one for RAM and one for flash.
        /// </summary>
        public const string RAM_REGISTER_MAP = "RamRegisterMap";
        public const string FLASH_REGISTER_MAP = "FlashRegisterMap";
    } // CyApiParam
} // CapSense_P4_v3_0.API
