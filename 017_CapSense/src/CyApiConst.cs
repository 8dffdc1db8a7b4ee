/*
 * Maps the component's widget types, sensing modes and scan resolution onto fixed string keys, and
 * holds a large set of public string constants used as keys elsewhere. Nearly every public
 * constant's value is its own name; the exceptions are ADC_PREFIX, ADC_PREFIX_MACRO and
 * RAM_TMG_BALLISTIC_MULT. The public methods each switch on an enum and return either a private
 * constant or a string built from a format and GetSensingModeString. Any enum value a switch does
 * not list throws ArgumentException instead of returning a fallback, so a new enum member needs a
 * case added to each method that should accept it.
 */
using System;
using System.Text;

namespace CapSense
{
    /// <summary>
    /// Static holder of constants and lookups with no state, so the methods can be called in any
    /// order. The fields are C# const, so their values are compiled into every assembly that reads
    /// them, and changing one means rebuilding those callers too.
    /// </summary>
    public static class CyApiConst
    {
        /// <summary>
        /// Counts and structure keys; each value is identical to its field name, so the field can
        /// be used wherever the literal key text is expected.
        /// </summary>
        public const string TOTAL_WIDGETS = "TOTAL_WIDGETS";
        public const string TOTAL_SENSORS = "TOTAL_SENSORS";
        public const string WDGT_STATUS_WORDS = "WDGT_STATUS_WORDS";
        public const string SNS_STS_TYPE = "SNS_STS_TYPE";
        public const string THRESHOLD_TYPE = "THRESHOLD_TYPE";
        public const string NUM_SCAN_FREQS = "NUM_SCAN_FREQS";
        public const string NUM_CENTROIDS = "NUM_CENTROIDS";
        public const string CSD_5X5_MAX_FINGERS = "CSD_5X5_MAX_FINGERS";
        public const string SIZE_8BITS = "SIZE_8BITS";
        public const string SIZE_16BITS = "SIZE_16BITS";
        public const string ADVANCED_CENTROID_POSITION_STRUCT = "ADVANCED_CENTROID_POSITION_STRUCT";
        public const string ADVANCED_CENTROID_TOUCH_STRUCT = "ADVANCED_CENTROID_TOUCH_STRUCT";
        public const string ADVANCED_CENTROID_MAX_TOUCHES = "ADVANCED_CENTROID_MAX_TOUCHES";
        public const string ADAPTIVE_FILTER_CONFIG_STRUCT = "ADAPTIVE_FILTER_CONFIG_STRUCT";
        public const string LOW_BSLN_RST_TYPE = "LOW_BSLN_RST_TYPE";
        /// <summary>
        /// CSD-related keys, including numbered variants and shield and clock options;
        /// GetSensingModeString returns CSD for CyESensingMode.CSD, so its value also becomes part
        /// of the formatted structure keys and descriptions below.
        /// </summary>
        public const string CSD = "CSD";
        public const string CSD0 = "CSD0";
        public const string CSD1 = "CSD1";
        public const string CSD_SS_DIS = "CSD_SS_DIS";
        public const string CSD_SS_HW_EN = "CSD_SS_HW_EN";
        public const string CSD_SS_HWTH_EN = "CSD_SS_HWTH_EN";
        public const string CSD_SNS_CLK_DIVIDER = "CSD_SNS_CLK_DIVIDER";
        public const string SNS_CONNECTION_GROUND = "SNS_CONNECTION_GROUND";
        public const string SNS_CONNECTION_HIGHZ = "SNS_CONNECTION_HIGHZ";
        public const string SNS_CONNECTION_SHIELD = "SNS_CONNECTION_SHIELD";
        /// <summary>
        /// IDAC direction and gain keys; the gain options appear both as multipliers and as
        /// LOW/MEDIUM/HIGH levels.
        /// </summary>
        public const string IDAC_SOURCING = "IDAC_SOURCING";
        public const string IDAC_SINKING = "IDAC_SINKING";
        public const string IDAC_GAIN = "IDAC_GAIN";
        public const string IDAC_GAIN_4X = "IDAC_GAIN_4X";
        public const string IDAC_GAIN_8X = "IDAC_GAIN_8X";
        public const string IDAC_GAIN_LOW = "IDAC_GAIN_LOW";
        public const string IDAC_GAIN_MEDIUM = "IDAC_GAIN_MEDIUM";
        public const string IDAC_GAIN_HIGH = "IDAC_GAIN_HIGH";
        /// <summary>
        /// Shield enable, precharge source and delay option keys, followed by the reference
        /// selection keys.
        /// </summary>
        public const string SHIELD_EN = "SHIELD_EN";
        public const string SHIELD_TANK_EN = "SHIELD_TANK_EN";
        public const string CSH_PRECHARGE_SRC = "CSH_PRECHARGE_SRC";
        public const string CSH_PRECHARGE_VREF = "CSH_PRECHARGE_VREF";
        public const string CSH_PRECHARGE_IO_BUF = "CSH_PRECHARGE_IO_BUF";
        public const string SHIELD_DELAY = "SHIELD_DELAY";
        public const string NO_DELAY = "NO_DELAY";
        public const string SH_DELAY_5NS = "SH_DELAY_5NS";
        public const string SH_DELAY_10NS = "SH_DELAY_10NS";
        public const string SH_DELAY_20NS = "SH_DELAY_20NS";
        public const string SH_DELAY_50NS = "SH_DELAY_50NS";
        public const string SH_DELAY_1CYCLES = "SH_DELAY_1CYCLES";
        public const string SH_DELAY_2CYCLES = "SH_DELAY_2CYCLES";
        public const string VREF_SRSS = "VREF_SRSS";
        public const string VREF_PASS = "VREF_PASS";
        public const string IREF_SRSS = "IREF_SRSS";
        public const string IREF_PASS = "IREF_PASS";
        /// <summary>
        /// Shield count and shield IO structure keys.
        /// </summary>
        public const string TOTAL_SHIELD_COUNT = "TOTAL_SHIELD_COUNT";
        public const string SHIELD_IO_STRUCT = "SHIELD_IO_STRUCT";
        /// <summary>
        /// CSX keys; CSX itself is also returned by GetSensingModeString for CyESensingMode.CSX and
        /// then appears in formatted keys such as RAM_WD_CSX_TOUCHPAD_STRUCT.
        /// </summary>
        public const string CSX = "CSX";
        public const string CSX0 = "CSX0";
        public const string CSX1 = "CSX1";
        public const string CSX_TX_CLK_DIVIDER = "CSX_TX_CLK_DIVIDER";
        public const string CSX_MAX_FINGERS = "CSX_MAX_FINGERS";
        public const string CSX_MAX_LOCAL_PEAKS = "CSX_MAX_LOCAL_PEAKS";
        public const string CSX_TOUCHPAD_PEAK_STRUCT = "CSX_TOUCHPAD_PEAK_STRUCT";
        public const string CSX_TOUCHPAD_DATA_STRUCT = "CSX_TOUCHPAD_DATA_STRUCT";
        public const string CSX_TOUCHPAD_TOUCH_STRUCT = "CSX_TOUCHPAD_TOUCH_STRUCT";
        public const string CSX_TOUCHPAD_UNDEFINED = "CSX_TOUCHPAD_UNDEFINED";
        /// <summary>
        /// ISX keys; ISX is returned by GetSensingModeString for CyESensingMode.ISX.
        /// </summary>
        public const string ISX = "ISX";
        public const string ISX0 = "ISX0";
        public const string ISX1 = "ISX1";
        /// <summary>
        /// Clock source option keys.
        /// </summary>
        public const string CLK_SOURCE_DIRECT = "CLK_SOURCE_DIRECT";
        public const string CLK_SOURCE_PRSAUTO = "CLK_SOURCE_PRSAUTO";
        public const string CLK_SOURCE_PRS8 = "CLK_SOURCE_PRS8";
        public const string CLK_SOURCE_PRS12 = "CLK_SOURCE_PRS12";
        public const string CLK_SOURCE_SSC1 = "CLK_SOURCE_SSC1";
        public const string CLK_SOURCE_SSC2 = "CLK_SOURCE_SSC2";
        public const string CLK_SOURCE_SSC3 = "CLK_SOURCE_SSC3";
        public const string CLK_SOURCE_SSC4 = "CLK_SOURCE_SSC4";
        /// <summary>
        /// Switch-resistance option keys, grouped by init, scan and shield phase; the shield groups
        /// carry an extra LOW_EMI level that the init and scan groups lack.
        /// </summary>
        public const string INIT_SW_RES_LOW = "INIT_SW_RES_LOW";
        public const string INIT_SW_RES_MEDIUM = "INIT_SW_RES_MEDIUM";
        public const string INIT_SW_RES_HIGH = "INIT_SW_RES_HIGH";
        public const string SCAN_SW_RES_LOW = "SCAN_SW_RES_LOW";
        public const string SCAN_SW_RES_MEDIUM = "SCAN_SW_RES_MEDIUM";
        public const string SCAN_SW_RES_HIGH = "SCAN_SW_RES_HIGH";
        public const string SHIELD_SW_RES_LOW = "SHIELD_SW_RES_LOW";
        public const string SHIELD_SW_RES_MEDIUM = "SHIELD_SW_RES_MEDIUM";
        public const string SHIELD_SW_RES_HIGH = "SHIELD_SW_RES_HIGH";
        public const string SHIELD_SW_RES_LOW_EMI = "SHIELD_SW_RES_LOW_EMI";
        public const string INIT_SHIELD_SW_RES_LOW = "INIT_SHIELD_SW_RES_LOW";
        public const string INIT_SHIELD_SW_RES_MEDIUM = "INIT_SHIELD_SW_RES_MEDIUM";
        public const string INIT_SHIELD_SW_RES_HIGH = "INIT_SHIELD_SW_RES_HIGH";
        public const string INIT_SHIELD_SW_RES_LOW_EMI = "INIT_SHIELD_SW_RES_LOW_EMI";
        public const string SCAN_SHIELD_SW_RES_LOW = "SCAN_SHIELD_SW_RES_LOW";
        public const string SCAN_SHIELD_SW_RES_MEDIUM = "SCAN_SHIELD_SW_RES_MEDIUM";
        public const string SCAN_SHIELD_SW_RES_HIGH = "SCAN_SHIELD_SW_RES_HIGH";
        public const string SCAN_SHIELD_SW_RES_LOW_EMI = "SCAN_SHIELD_SW_RES_LOW_EMI";
        /// <summary>
        /// Scan slot count and structure keys.
        /// </summary>
        public const string TOTAL_SCAN_SLOTS = "TOTAL_SCAN_SLOTS";
        public const string SCAN_SLOT_STRUCT = "SCAN_SLOT_STRUCT";
        /// <summary>
        /// Unlike the other constants, these two values are not the field name: one is the
        /// mixed-case text Adc and the other the ADC_ text with a trailing underscore.
        /// </summary>
        public const string ADC_PREFIX = "Adc";
        public const string ADC_PREFIX_MACRO = "ADC_";
        /// <summary>
        /// ADC channel count, resolution and mode keys.
        /// </summary>
        public const string ADC_TOTAL_CHANNELS = "ADC_TOTAL_CHANNELS";
        public const string ADC_RES8BIT = "ADC_RES8BIT";
        public const string ADC_RES10BIT = "ADC_RES10BIT";
        public const string ADC_FULLRANGE_MODE = "ADC_FULLRANGE_MODE";
        public const string ADC_VREF_MODE = "ADC_VREF_MODE";
        /// <summary>
        /// Baseline type, IIR filter variant, filter length and filter structure keys.
        /// </summary>
        public const string IIR_BASELINE = "IIR_BASELINE";
        public const string BUCKET_BASELINE = "BUCKET_BASELINE";
        public const string IIR_FILTER_STANDARD = "IIR_FILTER_STANDARD";
        public const string IIR_FILTER_PERFORMANCE = "IIR_FILTER_PERFORMANCE";
        public const string IIR_FILTER_MEMORY = "IIR_FILTER_MEMORY";
        public const string AVERAGE_FILTER_LEN = "AVERAGE_FILTER_LEN";
        public const string REGULAR_MEDIAN_LEN = "REGULAR_MEDIAN_LEN";
        public const string REGULAR_AVERAGE_LEN = "REGULAR_AVERAGE_LEN";
        public const string PROX_MEDIAN_LEN = "PROX_MEDIAN_LEN";
        public const string PROX_AVERAGE_LEN = "PROX_AVERAGE_LEN";
        public const string REGULAR_FLTR_CHANNEL_STRUCT = "REGULAR_FLTR_CHANNEL_STRUCT";
        public const string PROX_FLTR_CHANNEL_STRUCT = "PROX_FLTR_CHANNEL_STRUCT";
        public const string REGULAR_FLTR_STRUCT = "REGULAR_FLTR_STRUCT";
        public const string PROX_FLTR_STRUCT = "PROX_FLTR_STRUCT";
        public const string ALP_FLTR_CHANNEL_STRUCT = "ALP_FLTR_CHANNEL_STRUCT";
        public const string ALP_FLTR_STRUCT = "ALP_FLTR_STRUCT";
        public const string PTR_FILTER_VARIANT = "PTR_FILTER_VARIANT";
        /// <summary>
        /// RAM data structure keys for widget and sensor lists.
        /// </summary>
        public const string RAM_STRUCT = "RAM_STRUCT";
        public const string RAM_WD_LIST_STRUCT = "RAM_WD_LIST_STRUCT";
        public const string RAM_SNS_STRUCT = "RAM_SNS_STRUCT";
        public const string RAM_SNS_LIST_STRUCT = "RAM_SNS_LIST_STRUCT";
        /// <summary>
        /// The field name carries a RAM_ prefix that the value does not, so code that builds keys
        /// from field names would not match this value.
        /// </summary>
        public const string RAM_TMG_BALLISTIC_MULT = "TMG_BALLISTIC_MULT";
        public const string TMG_CONFIG_STRUCT = "TMG_CONFIG_STRUCT";
        /// <summary>
        /// Flash structure keys, followed by self-test and noise-envelope structure keys.
        /// </summary>
        public const string FLASH_STRUCT = "FLASH_STRUCT";
        public const string FLASH_WD_STRUCT = "FLASH_WD_STRUCT";
        public const string FLASH_SNS_STRUCT = "FLASH_SNS_STRUCT";
        public const string FLASH_SNS_LIST_STRUCT = "FLASH_SNS_LIST_STRUCT";
        public const string FLASH_IO_STRUCT = "FLASH_IO_STRUCT";
        public const string RAM_SELF_TEST_STRUCT = "RAM_SELF_TEST_STRUCT";
        public const string RAM_TST_CONFIG_STRUCT = "RAM_TST_CONFIG_STRUCT";
        public const string RAM_SNS_CP_STRUCT = "RAM_SNS_CP_STRUCT";
        public const string SMARTSENSE_CSD_NOISE_ENVELOPE_STRUCT = "SMARTSENSE_CSD_NOISE_ENVELOPE_STRUCT";

        /// <summary>
        /// Private keys, reachable only through the lookup methods below, so callers get them only
        /// by passing an enum value.
        /// </summary>
        const string SLIDER_POS_HISTORY_STRUCT = "SLIDER_POS_HISTORY_STRUCT";
        const string TOUCHPAD_POS_HISTORY_STRUCT = "TOUCHPAD_POS_HISTORY_STRUCT";
        /// <summary>
        /// Format with one placeholder, filled in by RESOLUTION with the resolution's integer
        /// value.
        /// </summary>
        const string RESOLUTION_FMT = "RES{0}BIT";
        /// <summary>
        /// Widget type keys returned by WD_TYPE_E.
        /// </summary>
        const string WD_BUTTON_E = "WD_BUTTON_E";
        const string WD_LINEAR_SLIDER_E = "WD_LINEAR_SLIDER_E";
        const string WD_RADIAL_SLIDER_E = "WD_RADIAL_SLIDER_E";
        const string WD_MATRIX_BUTTON_E = "WD_MATRIX_BUTTON_E";
        const string WD_TOUCHPAD_E = "WD_TOUCHPAD_E";
        const string WD_PROXIMITY_E = "WD_PROXIMITY_E";
        const string WD_ENCODERDIAL_E = "WD_ENCODERDIAL_E";
        /// <summary>
        /// Sensing method keys returned by SENSE_METHOD_E; these are distinct from the CSD/CSX/ISX
        /// keys that GetSensingModeString returns.
        /// </summary>
        const string SENSE_METHOD_CSD_E = "SENSE_METHOD_CSD_E";
        const string SENSE_METHOD_CSX_E = "SENSE_METHOD_CSX_E";
        const string SENSE_METHOD_ISX_E = "SENSE_METHOD_ISX_E";
        /// <summary>
        /// RAM widget structure keys returned by RAM_WD_STRUCT; the two FMT entries take the
        /// sensing-mode string as their single placeholder.
        /// </summary>
        const string RAM_WD_BASE_STRUCT = "RAM_WD_BASE_STRUCT";
        const string RAM_WD_BUTTON_STRUCT = "RAM_WD_BUTTON_STRUCT";
        const string RAM_WD_SLIDER_STRUCT = "RAM_WD_SLIDER_STRUCT";
        const string RAM_WD_MATRIX_STRUCT_FMT = "RAM_WD_{0}_MATRIX_STRUCT";
        const string RAM_WD_TOUCHPAD_STRUCT_FMT = "RAM_WD_{0}_TOUCHPAD_STRUCT";
        const string RAM_WD_PROXIMITY_STRUCT = "RAM_WD_PROXIMITY_STRUCT";
        const string RAM_WD_ENCODERDIAL_STRUCT = "RAM_WD_ENCODERDIAL_STRUCT";

        //
        // methods
        //

        public static string POS_HISTORY_STRUCT(CyEWidgetType type)
        {
            // Both slider kinds share one history key while touchpads get their own; every other
            // widget type, including buttons and None, throws.
            switch (type)
            {
                case CyEWidgetType.LinearSlider:
                case CyEWidgetType.RadialSlider:
                    return SLIDER_POS_HISTORY_STRUCT;
                case CyEWidgetType.Touchpad:
                    return TOUCHPAD_POS_HISTORY_STRUCT;
                default:
                    throw new ArgumentException("type");
            }
        }

        /// <summary>
        /// Casts the enum to its underlying integer and puts it into the format, so an enum member
        /// whose value is 10 yields RES10BIT; the enum member's name plays no part.
        /// </summary>
        public static string RESOLUTION(CyEScanResolution resolution)
        {
            int value = (int)resolution;
            return string.Format(RESOLUTION_FMT, value);
        }

        /// <summary>
        /// Covers every widget type except None, which falls through to the exception, whereas
        /// RAM_WD_STRUCT and GetWidgetDescription accept None.
        /// </summary>
        public static string WD_TYPE_E(CyEWidgetType type)
        {
            switch (type)
            {
                case CyEWidgetType.Button:
                    return WD_BUTTON_E;
                case CyEWidgetType.LinearSlider:
                    return WD_LINEAR_SLIDER_E;
                case CyEWidgetType.RadialSlider:
                    return WD_RADIAL_SLIDER_E;
                case CyEWidgetType.MatrixButtons:
                    return WD_MATRIX_BUTTON_E;
                case CyEWidgetType.Touchpad:
                    return WD_TOUCHPAD_E;
                case CyEWidgetType.Proximity:
                    return WD_PROXIMITY_E;
                case CyEWidgetType.EncoderDial:
                    return WD_ENCODERDIAL_E;
                default:
                    throw new ArgumentException("type");
            }
        }

        /// <summary>
        /// Same three modes as GetSensingModeString but returns the SENSE_METHOD_*_E keys instead
        /// of the bare mode names.
        /// </summary>
        public static string SENSE_METHOD_E(CyESensingMode mode)
        {
            switch (mode)
            {
                case CyESensingMode.CSD:
                    return SENSE_METHOD_CSD_E;
                case CyESensingMode.CSX:
                    return SENSE_METHOD_CSX_E;
                case CyESensingMode.ISX:
                    return SENSE_METHOD_ISX_E;
                default:
                    throw new ArgumentException("SENSE_METHOD_E CyESensingMode mode");
            }
        }

        /// <summary>
        /// The mode argument is read only for matrix buttons and touchpads, so an unsupported mode
        /// throws only for those two types. For example, Touchpad with CSX gives
        /// RAM_WD_CSX_TOUCHPAD_STRUCT, while Button returns RAM_WD_BUTTON_STRUCT whatever the mode.
        /// </summary>
        public static string RAM_WD_STRUCT(CyEWidgetType type, CyESensingMode mode)
        {
            switch (type)
            {
                case CyEWidgetType.None:
                    return RAM_WD_BASE_STRUCT;
                case CyEWidgetType.Button:
                    return RAM_WD_BUTTON_STRUCT;
                case CyEWidgetType.LinearSlider:
                case CyEWidgetType.RadialSlider:
                    return RAM_WD_SLIDER_STRUCT;
                case CyEWidgetType.MatrixButtons:
                    return string.Format(
                        RAM_WD_MATRIX_STRUCT_FMT, GetSensingModeString(mode));
                case CyEWidgetType.Touchpad:
                    return string.Format(
                        RAM_WD_TOUCHPAD_STRUCT_FMT, GetSensingModeString(mode));
                case CyEWidgetType.Proximity:
                    return RAM_WD_PROXIMITY_STRUCT;
                case CyEWidgetType.EncoderDial:
                    return RAM_WD_ENCODERDIAL_STRUCT;
                default:
                    throw new ArgumentException("type");
            }
        }

        /// <summary>
        /// Builds display text. Buttons, matrix buttons, touchpads and proximity widgets are
        /// prefixed with the mode string, so Button with CSD gives CSD Button. Sliders, encoder
        /// dials and None return fixed text, and for them the mode argument is ignored.
        /// </summary>
        public static string GetWidgetDescription(CyEWidgetType type, CyESensingMode mode)
        {
            switch (type)
            {
                case CyEWidgetType.None:
                    return "Generic";
                case CyEWidgetType.Button:
                    return string.Format("{0} Button", GetSensingModeString(mode));
                case CyEWidgetType.LinearSlider:
                case CyEWidgetType.RadialSlider:
                    return "Slider";
                case CyEWidgetType.MatrixButtons:
                    return string.Format("{0} Matrix Buttons", GetSensingModeString(mode));
                case CyEWidgetType.Touchpad:
                    return string.Format("{0} Touchpad", GetSensingModeString(mode));
                case CyEWidgetType.Proximity:
                    return string.Format("{0} Proximity", GetSensingModeString(mode));
                case CyEWidgetType.EncoderDial:
                    return "Encoder Dial";
                default:
                    throw new ArgumentException("type");
            }
        }

        //
        // private methods
        //

        private static string GetSensingModeString(CyESensingMode mode)
        {
            // Shared by RAM_WD_STRUCT and GetWidgetDescription; its exception for an unlisted mode
            // reaches their callers unchanged.
            switch (mode)
            {
                case CyESensingMode.CSD:
                    return CSD;
                case CyESensingMode.CSX:
                    return CSX;
                case CyESensingMode.ISX:
                    return ISX;
                default:
                    throw new ArgumentException("GetSensingModeString CyESensingMode mode");
            }
        }

    }//class CyApiConst

}//CapSense
