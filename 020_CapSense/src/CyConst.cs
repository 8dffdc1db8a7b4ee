/*
 * Holds the fixed defaults and allowed ranges for CapSense widget settings: plain constants,
 * shared CyRange objects, and small selector methods that pick a range or default from the widget
 * type, sensing mode, electrode kind, tuning mode, threshold width or IDAC generation. Every
 * member is static, so one set of instances is shared by all callers. Static readonly fields are
 * initialized in textual order, so a range that refers to another readonly field must come after
 * it; the current ranges refer only to compile-time constants. Selector methods can refer to
 * fields declared below them because they run only after type initialization.
 */
using System;
using System.Collections.Generic;

namespace CapSense
{
    public static class CyConst
    {
        #region Const numbers

        public const double EPSILON = 1e-5;

        public const int NUM_SCAN_FREQS = 3;

        // Position at no touch
        public const UInt16 NO_TOUCH              = 0xFFFF;
        /// <summary>
        /// Each no-touch marker is the all-ones value of its field's width: 0xFFFF (65535) for
        /// 16-bit positions and 0xFF (255) for byte-sized fields.
        /// </summary>
        public const byte MB_NO_TOUCH             = 0xFF;
        public const UInt16 CSX_X_NO_TOUCH        = 0xFFFF;
        public const UInt16 CSX_Y_NO_TOUCH        = 0xFFFF;
        public const byte CSX_Z_NO_TOUCH          = 0xFF;

        public const int ROW_SENSORS_ANGLE_DEF = 270;
        public const int UNDEFINED_TOUCH_ID = 40;

        public const int C_IIR_RAW_COUNT_DEF = 128;
        public const int C_IIR_BASELINE_DEF = 1;
        public const int C_ALP_COEFF_DEF = 2;
        public const int C_CSX_FINGERS_DEF = 1;
        public const int C_CSX_FINGERS_MIN = 1;
        public const int C_CSX_FINGERS_MAX = 3;
        public const int C_CSX_TOUCHPAD_UNDEFINED = 128;

        // v13.90
        public const double C_ISX_MODCLOCK_MIN = 24000;

        /// <summary>
        /// These three kHz values are the default, lower bound and upper bound for R_ISX_LX_CLOCK
        /// below, so the allowed span is 45 to 3000 with 1000 as the default.
        /// </summary>
        public const double C_ISX_LX_CLOCK_MIN_KHZ = 45;

        public const double C_ISX_LX_CLOCK_DEF_KHZ = 1000;

        public const double C_ISX_LX_CLOCK_MAX_KHZ = 3000;

        /// <summary>
        /// The transmit clock defaults further down reuse two of these values: CSX defaults to 300
        /// and ISX defaults to 1000.
        /// </summary>
        public const double C_TX_FREQ_100KHZ = 100;
        public const double C_TX_FREQ_300KHZ = 300;
        public const double C_TX_FREQ_1000KHZ = 1000;
        public const double C_TX_FREQ_3000KHZ = 3000;

        public const int ADVANCED_CENTROID_MAX_TOUCHES = 2;
        public const UInt16 ADVANCED_CENTROID_POSITION_NONE = 0xFFFF;

        // Generic Widget
        public const string C_WIDGET_NAME_DEF = "WD";
        /// <summary>
        /// Widget names are limited to 16 characters. The default name "WD" fits well within that
        /// limit.
        /// </summary>
        public const int C_WIDGET_NAME_MAX_LENGTH = 16;
        public const CyEWidgetType C_WIDGET_TYPE_DEF = CyEWidgetType.None;
        public const CyESensingMode C_SENSING_MODE_DEF = CyESensingMode.CSD;
        public const CyECsdBlock C_CSD_BLOCK_DEF = CyECsdBlock.CSD0;
        public const int C_WIDGET_COUNT_MAX = 126;
        public const int C_CSX_MATRIX_BUTTONS_NODES_MAX = 32;
        public const int C_MULTIPHASE_TX_COUNT_MIN = 4;
        /// <summary>
        /// 0.16f is a float literal widened to double, so the stored value is about 0.1599999964
        /// rather than exactly 0.16. The difference, about 3.6e-9, is far below EPSILON. The 0.1f
        /// minimum is widened the same way.
        /// </summary>
        public const double C_FINGER_CAP_DEF = 0.16f;
        public const double C_FINGER_CAP_MIN = 0.1f;
        public const double C_FINGER_CAP_MAX = 1.0;
        public const double C_FINGER_CAP_FACTOR = 50;
        /// <summary>
        /// Factor from pF to fF, since 1 pF equals 1000 fF. For example, the 0.16 pF default
        /// becomes 160 fF.
        /// </summary>
        public const int C_FINGER_CAP_PF_IN_FF = 1000;
        public const bool C_DIPLEXING_DEF = false;
        public const int C_MAX_POS_DEF = 100;
        public const int C_MAX_X_POS_DEF = 100;
        public const int C_MAX_Y_POS_DEF = 100;
        public const CyEPositionFilter C_POSITION_FILTER_DEF = CyEPositionFilter.None;
        public const bool C_MULTIPHASE_TX_DEF = false;
        public const int C_NUM_TARGETS_DEF = 4;
        public const double C_SENSE_CLOCK_FREQ_DEF = -1;
        /// <summary>
        /// Both transmit clock defaults are in kHz and equal the C_TX_FREQ_300KHZ and
        /// C_TX_FREQ_1000KHZ values above.
        /// </summary>
        public const double C_CSX_TX_CLOCK_FREQ_DEF = 300;
        public const double C_ISX_TX_CLOCK_FREQ_DEF = 1000;
        public const CyEScanResolution C_SCAN_RESOLUTION_DEF = CyEScanResolution._12;

        /// <summary>
        /// Each CyRange takes three numbers, passed in the order of default, minimum and maximum,
        /// as the named constants in R_CSX_FINGERS_AVAIL show. For example, this range defaults to
        /// 128 and allows values from 1 to 128.
        /// </summary>
        public static readonly CyRange R_IIR_RAW_COUNT_N    = new CyRange(C_IIR_RAW_COUNT_DEF, 1, 128);
        public static readonly CyRange R_IIR_BASELINE_N    = new CyRange(C_IIR_BASELINE_DEF, 1, 255);
        public static readonly CyRange R_ALP_COEFF    = new CyRange(C_ALP_COEFF_DEF, 1, 128);
        /// <summary>
        /// Built from the named finger constants, so it allows 1 to 3 fingers with 1 as the
        /// default.
        /// </summary>
        public static readonly CyRange R_CSX_FINGERS_AVAIL = new CyRange(C_CSX_FINGERS_DEF, C_CSX_FINGERS_MIN, C_CSX_FINGERS_MAX);
        // v13.90
        public static readonly CyRange R_ISX_LX_CLOCK = new CyRange(C_ISX_LX_CLOCK_DEF_KHZ, C_ISX_LX_CLOCK_MIN_KHZ, C_ISX_LX_CLOCK_MAX_KHZ);

        // CSD v2: Analog Coprocessor and Additional CPU HW parameters
        public static CyRange R_ADC_TOTAL_CHANNELS(bool isCapSenseSupported)
        {
            // The two ranges differ only in their minimum. When CapSense is supported, zero ADC
            // channels are allowed; otherwise at least one channel is required. Both ranges allow
            // at most 10 channels and default to 1.
            return isCapSenseSupported
                ? R_CAPSENSE_ADC_TOTAL_CHANNELS
                : R_ADC_CSD_TOTAL_CHANNELS;
        }
        private static readonly CyRange R_ADC_CSD_TOTAL_CHANNELS      = new CyRange(1, 1, 10);
        private static readonly CyRange R_CAPSENSE_ADC_TOTAL_CHANNELS = new CyRange(1, 0, 10);

        /// <summary>
        /// Electrode-count ranges per widget type, returned by R_ELTD_COUNT. The CSX button Tx
        /// range has its minimum equal to its maximum, so it allows exactly one electrode.
        /// </summary>
        public static readonly CyRange  R_BT_COUNT          = new CyRange(1, 1, 32);
        public static readonly CyRange  R_CSX_BT_TX_COUNT   = new CyRange(1, 1, 1);
        public static readonly CyRange  R_LS_RS_COUNT       = new CyRange(5, 3, 32);
        public static readonly CyRange  R_MB_COUNT          = new CyRange(2, 2, 16);
        public static readonly CyRange  R_TP_COUNT          = new CyRange(6, 3, 16);

        /** ISX Widget Type minimum and maximum definitions. */
        // Proximity Sensor
        public static readonly CyRange R_ISX_PROX_TX_COUNT = new CyRange(1, 1, 1);
        /// <summary>
        /// Each ISX range has its minimum equal to its maximum, so only one count is accepted: one
        /// Tx and one Rx for proximity and buttons, and two of each for the encoder.
        /// </summary>
        public static readonly CyRange R_ISX_PROX_RX_COUNT = new CyRange(1, 1, 1);
        // RE Dial and Symmetric Slider - no tunable parameters in master.c
        public static readonly CyRange R_ISX_ENC_TX_COUNT = new CyRange(2, 2, 2);
        public static readonly CyRange R_ISX_ENC_RX_COUNT = new CyRange(2, 2, 2);
        // Button
        public static readonly CyRange R_ISX_BUT_TX_COUNT = new CyRange(1, 1, 1);
        public static readonly CyRange R_ISX_BUT_RX_COUNT = new CyRange(1, 1, 1);

        /// <summary>
        /// Used only for CSD proximity widgets; R_ELTD_COUNT returns the fixed ISX ranges for ISX
        /// proximity widgets.
        /// </summary>
        public static readonly CyRange R_PROX_COUNT = new CyRange(1, 1, 16);

        /// <summary>
        /// Returns the allowed electrode count by branching first on the widget type, then on the
        /// sensing mode, then on the electrode kind. For example, (Button, CSX, Row) returns
        /// R_CSX_BT_TX_COUNT, which allows exactly 1. Combinations that have no range throw an
        /// ArgumentException instead of returning null.
        /// </summary>
        public static CyRange R_ELTD_COUNT(CyEWidgetType type, CyESensingMode mode, CyEElectrodeKind kind)
        {
            switch (type)
            {
                case CyEWidgetType.Button:
                    // CSD and CSX buttons share one branch. None and Column both map to the 1 to
                    // 32 button range; only Row maps to the single-Tx range.
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                        case CyESensingMode.CSX:
                            switch (kind)
                            {
                                case CyEElectrodeKind.None:
                                case CyEElectrodeKind.Column:
                                    return R_BT_COUNT;
                                case CyEElectrodeKind.Row:
                                    return R_CSX_BT_TX_COUNT;
                                default:
                                    throw new ArgumentException("R_ELTD_COUNT Button kind");
                            }
                        // The default label joins ISX, so any mode other than CSD or CSX is
                        // treated as ISX here.
                        case CyESensingMode.ISX:
                        default:
                            // Unlike the CSD/CSX branch, kind None is not accepted here and
                            // throws.
                            switch (kind)
                            {
                                case CyEElectrodeKind.Column:
                                    return R_ISX_BUT_RX_COUNT;
                                case CyEElectrodeKind.Row:
                                    return R_ISX_BUT_TX_COUNT;
                                default:
                                    throw new ArgumentException("R_ELTC_COUNT button kind");
                            }
                    }
                // Sliders, matrix buttons and touchpads ignore both mode and kind, so every
                // sensing mode gets the same range.
                case CyEWidgetType.LinearSlider:
                case CyEWidgetType.RadialSlider:
                    return R_LS_RS_COUNT;
                case CyEWidgetType.MatrixButtons:
                    return R_MB_COUNT;
                case CyEWidgetType.Touchpad:
                    return R_TP_COUNT;
                // Proximity accepts CSD, which returns R_PROX_COUNT whatever the kind, and ISX.
                // CSX and any unlisted mode throw.
                case CyEWidgetType.Proximity:
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return R_PROX_COUNT;
                        // The position of the default label does not matter in C#, so an unlisted
                        // mode still reaches this throw rather than the ISX case below.
                        case CyESensingMode.CSX:
                        default:
                            throw new ArgumentException("R_ELTD_COUNT mode");
                        case CyESensingMode.ISX:
                            switch (kind)
                            {
                                case CyEElectrodeKind.None:
                                case CyEElectrodeKind.Column:
                                    return R_ISX_PROX_RX_COUNT;
                                case CyEElectrodeKind.Row:
                                    return R_ISX_PROX_TX_COUNT;
                                default:
                                    throw new ArgumentException("R_ELTD_COUNT Proximity kind");
                            }
                    }
                // The default label here covers every other widget type, including None, so all of
                // them get the fixed two-electrode ISX encoder ranges.
                case CyEWidgetType.EncoderDial:
                default:
                    switch (kind)
                    {
                        case CyEElectrodeKind.None:
                        case CyEElectrodeKind.Column:
                            return R_ISX_ENC_RX_COUNT;
                        case CyEElectrodeKind.Row:
                            return R_ISX_ENC_TX_COUNT;
                        default:
                            throw new ArgumentException("R_ELTD_COUNT Proximity kind");
                    }
            }
        }

        
        // v13.90
        private static readonly List<double> C_FINGER_CAP_VALUES_HW = new List <double> { 0.02, 0.04, 0.08, 0.16, 0.32, 0.64, 1.28, 2.56, 5.12, 10.24, 20.48 };
        /// <summary>
        /// Threshold-style list of ten values from 0.1 to 1.0 in steps of 0.1. The list above
        /// instead holds eleven values, each double the one before, from 0.02 to 20.48.
        /// </summary>
        private static readonly List <double> C_FINGER_CAP_VALUES_TH = new List <double> { 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0 };
        /// <summary>
        /// Manual and SmartSenseAuto get the 0.1-step list, and SmartSenseManual gets the doubling
        /// list. Any other mode throws. Each call returns the same shared List instance, so any
        /// change one caller makes to it is seen by every later caller.
        /// </summary>
        public static List<double> C_FINGER_CAP_VALUES (CyECsdTuningMode mode)
        {
            switch (mode)
            {
                case CyECsdTuningMode.Manual:
                case CyECsdTuningMode.SmartSenseAuto:
                    return C_FINGER_CAP_VALUES_TH;
                case CyECsdTuningMode.SmartSenseManual:
                    return C_FINGER_CAP_VALUES_HW;
                default:
                    throw new ArgumentException("C_FINGER_CAP_VALUES mode");
            }
        }

        /// <summary>
        /// The minimum is 2 rather than 1, while the default is 4.
        /// </summary>
        public static readonly CyRange R_NUM_TARGETS = new CyRange(C_NUM_TARGETS_DEF, 2, 1024);
        public static readonly CyRange R_MAX_POS = new CyRange(C_MAX_POS_DEF, 1, 1024);
        /// <summary>
        /// X and Y maximums allow up to 16383 (2^14 - 1), well above the 1024 limit on the
        /// single-axis R_MAX_POS.
        /// </summary>
        public static readonly CyRange R_MAX_X_POS = new CyRange(C_MAX_X_POS_DEF, 1, 16383);
        public static readonly CyRange R_MAX_Y_POS = new CyRange(C_MAX_Y_POS_DEF, 1, 16383);
        public static readonly CyRange R_NUM_CENTROIDS = new CyRange(1, 1, 3);
        public static readonly CyIdac C_IDAC_DEF = new CyIdac();

        #endregion

        #region Resolution

        public const int C_NUM_CONVERSIONS = 100;
        /// <summary>
        /// The upper bound 65535 is the largest value an unsigned 16-bit field can hold.
        /// </summary>
        public static readonly CyRange R_NUM_CONVERSIONS =  new CyRange(C_NUM_CONVERSIONS, 1, 65535);

        #endregion

        #region Sensitivity

        public const int C_FINGER_TH_DEF = 100;
        public const int C_PROX_TH_DEF = 100;
        public const int C_PROX_TOUCH_TH_DEF = 200;
        public const int C_NOISE_TH_DEF = 40;
        public const int C_NEG_NOISE_TH_DEF = 40;
        public const int C_LOW_BSLN_RESET_DEF = 30;
        public const int C_BSLN_RESET_DEF = 1000;
        public const int C_BSLN_UPDATE_TH_DEF = 100;
        /// <summary>
        /// R_HYSTERESIS uses the regular value as its default; proximity sensors get the larger
        /// value through C_HYSTERESIS_DEF.
        /// </summary>
        public const int C_HYSTERESIS_REGULAR_DEF = 10;
        public const int C_HYSTERESIS_PROX_DEF = 15;
        public const int C_ON_DEBOUNCE_DEF = 3;
        public const int C_OFF_DEBOUNCE_DEF = 3;
        public const int C_ALP_ON_THRESHOLD_DEF = 60;
        public const int C_ALP_OFF_THRESHOLD_DEF = 20;
        public const uint C_VELOCITY_DEF = 2500;

        /// <summary>
        /// Proximity sensors get 15; every other sensor kind gets 10.
        /// </summary>
        public static int C_HYSTERESIS_DEF(CyESensorProxKind kind)
        {
            return ((kind == CyESensorProxKind.Proximity) ? C_HYSTERESIS_PROX_DEF : C_HYSTERESIS_REGULAR_DEF);
        }

        public static CyRange R_FINGER_TH(CyEThresholdSize thSize)
        {
            // Only the 8-bit size selects 0 to 255; every other size value gets 0 to 65535. Both
            // ranges default to 100, which fits either width.
            return (thSize == CyEThresholdSize.ThresholdSize_8bits) ? R_FINGER_TH_8BIT : R_FINGER_TH_16BIT;
        }
        public static CyRange R_PROX_TOUCH_TH(CyEThresholdSize thSize)
        {
            // The default of 200 still fits the 8-bit maximum of 255.
            return (thSize == CyEThresholdSize.ThresholdSize_8bits) ? R_PROX_TOUCH_TH_8BIT : R_PROX_TOUCH_TH_16BIT;
        }
        public static CyRange R_LOW_BSLN_RESET(CyEBaselineResetSize resetSize)
        {
            // Same width-based choice as the threshold selectors, with 30 as the default in both
            // ranges.
            return (resetSize == CyEBaselineResetSize.BaselineResetSize_8bits) ? R_LOW_BSLN_RESET_8BIT : R_LOW_BSLN_RESET_16BIT;
        }
        public static readonly CyRange R_FINGER_TH_8BIT  = new CyRange(C_FINGER_TH_DEF, 0, 255);
        public static readonly CyRange R_FINGER_TH_16BIT = new CyRange(C_FINGER_TH_DEF, 0, 65535);
        public static readonly CyRange R_PROX_TOUCH_TH_8BIT  = new CyRange(C_PROX_TOUCH_TH_DEF, 0, 255);
        public static readonly CyRange R_PROX_TOUCH_TH_16BIT = new CyRange(C_PROX_TOUCH_TH_DEF, 0, 65535);
        public static readonly CyRange R_NOISE_TH = new CyRange(C_NOISE_TH_DEF, 0, 255);
        public static readonly CyRange R_NEG_NOISE_TH = new CyRange(C_NEG_NOISE_TH_DEF, 0, 255);
        public static readonly CyRange R_LOW_BSLN_RESET_8BIT = new CyRange(C_LOW_BSLN_RESET_DEF, 0, 255);
        public static readonly CyRange R_LOW_BSLN_RESET_16BIT = new CyRange(C_LOW_BSLN_RESET_DEF, 0, 65535);
        public static readonly CyRange R_BSLN_RESET = new CyRange(C_BSLN_RESET_DEF, 1, 65535);
        // v2.0(Dsp) - from R_BSLN_RESET
        public static int REG_LOW_BSLN_RESET_DEF(CyESensorAutoResetMethod method)
            {
            // BaselineBased returns 30 and SampleBased returns 1000; any other method returns 0.
            // The value 1000 fits R_BSLN_RESET (1 to 65535) but would exceed the 8-bit
            // low-baseline range of 0 to 255.
            switch (method)
            {
            case CyESensorAutoResetMethod.BaselineBased:
                return C_LOW_BSLN_RESET_DEF;
            case CyESensorAutoResetMethod.SampleBased:
                return C_BSLN_RESET_DEF;
            default:
                return 0;
            }
		}
        public static readonly CyRange R_BSLN_UPDATE_TH = new CyRange(C_BSLN_UPDATE_TH_DEF, 0, 255);
        public static readonly CyRange R_HYSTERESIS = new CyRange(C_HYSTERESIS_REGULAR_DEF, 0, 255);
        /// <summary>
        /// Debounce ranges start at 1, so a debounce of 0 is rejected, while thresholds above are
        /// allowed to be 0.
        /// </summary>
        public static readonly CyRange R_ON_DEBOUNCE = new CyRange(C_ON_DEBOUNCE_DEF, 1, 255);
        public static readonly CyRange R_OFF_DEBOUNCE = new CyRange(C_OFF_DEBOUNCE_DEF, 1, 255);
        // Median Filter
        public const bool C_MEDIAN_FILTER_DEF = false;
        // IIR Filter
        public const bool C_IIR_FILTER_DEF = false;
        public const int C_IIR_FILTER_COEFF_DEF = 128;

        /// <summary>
        /// The default coefficient of 128 lies in the middle of the allowed 1 to 255 range.
        /// </summary>
        public static readonly CyRange R_IIR_FILTER_COEFF = new CyRange(C_IIR_FILTER_COEFF_DEF, 1, 255);
        // Average and Jitter Filters
        public const bool C_AVERAGE_FILTER_DEF = false;
        public const bool C_JITTER_FILTER_DEF = false;
        // Centroid
        public const CyECentroidType C_CENTROID_TYPE_DEF = CyECentroidType.Csd3x3;
        // Advanced Adaptive IIR Filter
        public const bool C_AIIR_FILTER_DEF = false;
        /// <summary>
        /// The movement thresholds rise from 3 to 7 to 12. The coefficient is bounded by a minimum
        /// of 1 and a maximum of 60, with 64 as the divisor.
        /// </summary>
        public const int C_AIIR_POS_MOVE_TH_DEF = 3;
        public const int C_AIIR_POS_SLOW_MOVE_TH_DEF = 7;
        public const int C_AIIR_POS_FAST_MOVE_TH_DEF = 12;
        public const int C_AIIR_COEFF_MAX_LIMIT_DEF = 60;
        public const int C_AIIR_COEFF_MIN_LIMIT_DEF = 1;
        public const int C_AIIR_COEFF_DIVISOR_DEF = 64;

        /// <summary>
        /// All six adaptive-filter ranges share the bounds 1 to 255 and differ only in their
        /// defaults.
        /// </summary>
        public static readonly CyRange R_AIIR_POS_MOVE_TH = new CyRange(C_AIIR_POS_MOVE_TH_DEF, 1, 255);
        public static readonly CyRange R_AIIR_POS_SLOW_MOVE_TH = new CyRange(C_AIIR_POS_MOVE_TH_DEF, 1, 255);
        public static readonly CyRange R_AIIR_POS_FAST_MOVE_TH = new CyRange(C_AIIR_POS_SLOW_MOVE_TH_DEF, 1, 255);
        public static readonly CyRange R_AIIR_COEFF_MAX_LIMIT = new CyRange(C_AIIR_COEFF_MAX_LIMIT_DEF, 1, 255);
        public static readonly CyRange R_AIIR_COEFF_MIN_LIMIT = new CyRange(C_AIIR_COEFF_MIN_LIMIT_DEF, 1, 255);
        public static readonly CyRange R_AIIR_COEFF_DIVISOR = new CyRange(C_AIIR_COEFF_DIVISOR_DEF, 1, 255);

        // Cross-coupling
        public const int C_CROSS_COUPLING_POS_TH_DEF = 5;
        /// <summary>
        /// Zero is allowed here, unlike in most ranges in this section, which start at 1.
        /// </summary>
        public static readonly CyRange R_CROSS_COUPLING_POS_TH = new CyRange(C_CROSS_COUPLING_POS_TH_DEF, 0, 255);
        // Edge correction
        public const bool C_EDGE_CORRECTION_DEF = true;
        public const int C_EDGE_VIRTUAL_SNS_POS_DEF = 100;
        public const int C_EDGE_PENULTIMATE_DEF = 100;
        /// <summary>
        /// Both edge-correction ranges default to 100 and allow 1 to 65535.
        /// </summary>
        public static readonly CyRange R_EDGE_VIRTUAL_SNS_POS = new CyRange(C_EDGE_VIRTUAL_SNS_POS_DEF, 1, 65535);
        public static readonly CyRange R_EDGE_PENULTIMATE = new CyRange(C_EDGE_PENULTIMATE_DEF, 1, 65535);
        // Two Finger Detection
        public const bool C_TWO_FINGER_DETECTION_DEF = false;

        // Ballistic Multiplier
        public const bool C_BALLISTIC_MULTIPLIER_DEF = false;
        public const byte C_BALLISTIC_ACCELERATION_COEFF = 9;
        public const byte C_BALLISTIC_SPEED_COEFF = 2;
        public const byte C_BALLISTIC_DIVISOR_VALUE_DEF = 4;
        /// <summary>
        /// The ballistic ranges all allow 1 to 255; the defaults are 9 for acceleration, 2 for
        /// speed and 4 for the divisor.
        /// </summary>
        public static readonly CyRange R_BALLISTIC_ACCELERATION_COEFF = new CyRange(C_BALLISTIC_ACCELERATION_COEFF, 1, 255);
        public static readonly CyRange R_BALLISTIC_SPEED_COEFF = new CyRange(C_BALLISTIC_SPEED_COEFF, 1, 255);
        public static readonly CyRange R_BALLISTIC_DIVISOR_VALUE = new CyRange(C_BALLISTIC_DIVISOR_VALUE_DEF, 1, 255);

        public const byte C_BALLISTIC_SPEED_TH_X_DEF = 3;
        public const byte C_BALLISTIC_SPEED_TH_Y_DEF = 4;
        /// <summary>
        /// Separate speed thresholds for each axis, 3 for X and 4 for Y, both within 1 to 255.
        /// </summary>
        public static readonly CyRange R_BALLISTIC_SPEED_TH_X = new CyRange(C_BALLISTIC_SPEED_TH_X_DEF, 1, 255);
        public static readonly CyRange R_BALLISTIC_SPEED_TH_Y = new CyRange(C_BALLISTIC_SPEED_TH_Y_DEF, 1, 255);

        #endregion

        #region Scan Channels

        /// <summary>
        /// Shared default for every IDAC range below. Its value of 32 fits the tightest upper
        /// bound, which is 127.
        /// </summary>
        public const int C_IDAC_VALUE_DEF = 32;


        /// <summary>
        /// R_IDAC does not return this range. CSD mode maps to R_IDAC_COMP, which allows 0 to 127.
        /// </summary>
        public static readonly CyRange R_IDAC_MOD  = new CyRange(C_IDAC_VALUE_DEF, 1, 250);
        public static readonly CyRange R_IDAC_COMP = new CyRange(C_IDAC_VALUE_DEF, 0, 127);
        private static readonly CyRange R_IDAC_CSX_V1= new CyRange(C_IDAC_VALUE_DEF, 0, 255);
        private static readonly CyRange R_IDAC_CSX_V2= new CyRange(C_IDAC_VALUE_DEF, 0, 127);
        /// <summary>
        /// The older block allows 0 to 255 and CSD v2 allows 0 to 127. Both ranges default to 32.
        /// </summary>
        public static CyRange R_IDAC_CSX(bool isCsdV2)
            {
            return isCsdV2 ? R_IDAC_CSX_V2 : R_IDAC_CSX_V1;
        }
        // v13.90
        public static readonly CyRange R_IDAC_ISX = new CyRange(C_IDAC_VALUE_DEF, 0, 127);

        /// <summary>
        /// isCsdV2 only affects CSX mode. CSD and ISX both allow 0 to 127 whatever the flag, and
        /// any other mode throws.
        /// </summary>
        public static CyRange R_IDAC(CyESensingMode mode, bool isCsdV2)
        {
            switch (mode)
            {
                case CyESensingMode.CSD:
                    return R_IDAC_COMP;
                case CyESensingMode.CSX:
                    return R_IDAC_CSX(isCsdV2);
                case CyESensingMode.ISX:
                    return R_IDAC_ISX;
                default:
                    throw new ArgumentException("R_IDAC mode");
            }
        }

        #endregion

        #region Gestures
        // Click
        public const int F1_Click_XMaxPosDisplacement_DEF = 30;
        /// <summary>
        /// The click defaults repeat the same limit for X, Y and combined displacement, and the
        /// same 10 to 1000 span for touch interval and duration.
        /// </summary>
        public const int F1_Click_YMaxPosDisplacement_DEF = 30;
        public const int F1_Click_MaxPosDisplacement_DEF = 30;
        public const int F1_Click_MaxRadius_DEF = 20;
        public const int F1_Click_MaxDisplacement_DEF = 20;
        public const int F1_Click_MinTouchInterval_DEF = 10;
        public const int F1_Click_MaxTouchInterval_DEF = 1000;
        public const int F1_Click_MinTouchDuration_DEF = 10;
        public const int F1_Click_MaxTouchDuration_DEF = 1000;

        /// <summary>
        /// The second group's click duration starts at 100, higher than the first group's 10, and
        /// has the same maximum of 1000.
        /// </summary>
        public const int F2_Click_MinTouchDuration_DEF = 100;
        public const int F2_Click_MaxTouchDuration_DEF = 1000;

        // Scroll single
        public const int F1_Scroll_Debounce_DEF = 3;
        /// <summary>
        /// The four scroll levels pair rising X/Y thresholds (20, 24, 30, 40) with rising steps (3,
        /// 5, 7, 9). In this group the combined thresholds stay at 20 for every level.
        /// </summary>
        public const int F1_Scroll_XPosThreshold1_DEF = 20;
        public const int F1_Scroll_YPosThreshold1_DEF = 20;
        public const int F1_Scroll_PosThreshold1_DEF = 20;
        public const int F1_Scroll_ScrollStep1_DEF = 3;
        public const int F1_Scroll_XPosThreshold2_DEF = 24;
        public const int F1_Scroll_YPosThreshold2_DEF = 24;
        public const int F1_Scroll_PosThreshold2_DEF = 20;
        public const int F1_Scroll_ScrollStep2_DEF = 5;
        public const int F1_Scroll_XPosThreshold3_DEF = 30;
        public const int F1_Scroll_YPosThreshold3_DEF = 30;
        public const int F1_Scroll_PosThreshold3_DEF = 20;
        public const int F1_Scroll_ScrollStep3_DEF = 7;
        public const int F1_Scroll_XPosThreshold4_DEF = 40;
        public const int F1_Scroll_YPosThreshold4_DEF = 40;
        public const int F1_Scroll_PosThreshold4_DEF = 20;
        public const int F1_Scroll_ScrollStep4_DEF = 9;
        // Inertial scroll single
        public const int F1_ScrollInt_XPosThreshold_DEF = 50;
        public const int F1_ScrollInt_YPosThreshold_DEF = 50;
        public const int F1_ScrollInt_PosThreshold_DEF = 50;
        public const CyEInertialScrollCountLevelOptions F1_ScrollInt_CountLevel_DEF = CyEInertialScrollCountLevelOptions.Inert_Low;

        // Scroll dual
        public const int F2_Scroll_Debounce_DEF = 3;
        /// <summary>
        /// Same levels as the first scroll group, except that the combined thresholds here rise as
        /// well (20, 24, 30, 40).
        /// </summary>
        public const int F2_Scroll_XPosThreshold1_DEF = 20;
        public const int F2_Scroll_YPosThreshold1_DEF = 20;
        public const int F2_Scroll_PosThreshold1_DEF = 20;
        public const int F2_Scroll_ScrollStep1_DEF = 3;
        public const int F2_Scroll_XPosThreshold2_DEF = 24;
        public const int F2_Scroll_YPosThreshold2_DEF = 24;
        public const int F2_Scroll_PosThreshold2_DEF = 24;
        public const int F2_Scroll_ScrollStep2_DEF = 5;
        public const int F2_Scroll_XPosThreshold3_DEF = 30;
        public const int F2_Scroll_YPosThreshold3_DEF = 30;
        public const int F2_Scroll_PosThreshold3_DEF = 30;
        public const int F2_Scroll_ScrollStep3_DEF = 7;
        public const int F2_Scroll_XPosThreshold4_DEF = 40;
        public const int F2_Scroll_YPosThreshold4_DEF = 40;
        public const int F2_Scroll_PosThreshold4_DEF = 40;
        public const int F2_Scroll_ScrollStep4_DEF = 9;
        // Inertial scroll dual
        public const int F2_ScrollInt_XPosThreshold_DEF = 50;
        public const int F2_ScrollInt_YPosThreshold_DEF = 50;
        public const int F2_ScrollInt_PosThreshold_DEF = 50;
        public const CyEInertialScrollCountLevelOptions F2_ScrollInt_CountLevel_DEF = CyEInertialScrollCountLevelOptions.Inert_Low;

        // Flick
        public const int F1_Flick_XPosThreshold_DEF = 20;
        public const int F1_Flick_YPosThreshold_DEF = 20;
        public const int F1_Flick_PosThreshold_DEF = 20;
        /// <summary>
        /// The flick defaults use a movement threshold of 20 on each axis and a maximum sample
        /// interval of 80.
        /// </summary>
        public const int F1_Flick_MaxSampleInterval_DEF = 80;

        // Edge swipe
        public const int F1_EdgeSwipe_PosThreshold_DEF = 100;
        public const int F1_EdgeSwipe_DetectionTime_DEF = 100;
        /// <summary>
        /// The timeout of 2000 is twenty times the detection time of 100.
        /// </summary>
        public const int F1_EdgeSwipe_TimeoutInterval_DEF = 2000;
        /// <summary>
        /// The 45-degree defaults fall inside R_GES_EDGE_SWIPE_ANGLE, which allows 1 to 90.
        /// </summary>
        public const int F1_EdgeSwipe_TopAngleThreshold_DEF = 45;
        public const int F1_EdgeSwipe_BottomAngleThreshold_DEF = 45;
        public const int F1_EdgeSwipe_DisamRegionWidth_DEF = 5;

        // Zoom
        public const int F2_Zoom_XPosThreshold_DEF = 8;
        public const int F2_Zoom_YPosThreshold_DEF = 8;
        public const int F2_Zoom_PosThreshold_DEF = 8;
        /// <summary>
        /// The zoom debounce is 3, and the scroll-to-zoom debounce is slightly longer at 5.
        /// </summary>
        public const int F2_Zoom_Debounce_DEF = 3;
        public const int F2_Zoom_ScrollZoomDebounce_DEF = 5;

        // Rotate
        public const int F1_Rotate_RotateDebounce_DEF = 0;
        public const int F1_Rotate_PosThreshold_DEF = 8;

        // GES Widget Limits
        public static readonly CyRange R_GES_0_255 = new CyRange(0, 0, 255);
        public static readonly CyRange R_GES_1_255 = new CyRange(1, 1, 255);
        public static readonly CyRange R_GES_1_65535 = new CyRange(1, 1, 65535);
        public static readonly CyRange R_GES_EDGE_SWIPE_ANGLE = new CyRange(1, 1, 90);
        /// <summary>
        /// Unlike the generic ranges above, this one defaults to 3 rather than to its minimum of 1.
        /// </summary>
        public static readonly CyRange R_GES_F2_SETTLING_TIME = new CyRange(3, 1, 255);

        #endregion
    }
}
