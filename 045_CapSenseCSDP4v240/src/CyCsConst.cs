/*
 * Holds default values, display strings and value bounds for the configuration code, plus a few
 * stateless helpers that classify sensor types and scan resolutions. Plain consts carry the raw
 * defaults. Static CyCsElement fields wrap those defaults with two further numbers, mostly 1 and
 * either the 8-bit limit 255 or the 16-bit limit 65535. Several methods choose between a pair of
 * such fields, either by widget resolution or by a CSD_v1 flag, and return the matching static
 * field. The remaining helpers answer questions about CySensorType, CyWidget and
 * CyScanResolutionType values without keeping any state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// The class is static, so it is never instantiated. Every CyCsElement field is a non-readonly
    /// static shared by all code in the process, so assigning a new element to one changes what
    /// every later reader of that field gets.
    /// </summary>
    public static class CyCsConst
    {
        #region Label consts
        /// <summary>
        /// Declared static readonly rather than const because C# allows const only for primitive,
        /// enum and string types, and Color is a struct.
        /// </summary>
        public static readonly Color DEFAULT_TRACE_COLOR = Color.OrangeRed;
        public const int C_DEFAULT_TRACE_WIDTH = 4;
        /// <summary>
        /// Both dialog filters use the standard file-dialog format of description|pattern pairs,
        /// offering XML files first and all files second. The two strings are identical but
        /// separate, so editing one leaves the other unchanged.
        /// </summary>
        public const string P_SAVED_GENERAL_FILTER = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        public const string P_SAVED_WIDGETST_FILTER = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        public const string P_WIDGETS_DATA = "WidgetsData";
        public const string P_TUNER_PROPERTIES = "TunerProperties";
        public const string P_SENSOR_NUMBER = "SensorNumber";

        /// <summary>
        /// These are exact text values, so any code that matches on them depends on their spelling,
        /// case and spaces. The trackpad-gestures name contains spaces and mixed case, unlike the
        /// guard-sensor name.
        /// </summary>
        public const string C_WIDGET_NAME_GUARD_SENSOR = "GuardSensor";
        public const string C_WIDGET_NAME_TOUCHPAD_GESTURES = "Trackpad With Gestures";
        public const string P_SCAN_ORDER_TAB_NAME = "Scan Order";
        public const string P_ADVANCED_TAB_NAME = "Advanced";
        /// <summary>
        /// CHANNEL_LABEL and LOGGING_DIVIDER start with a comma and end with a space. Joining
        /// "Sensor" and "SNR" with LOGGING_DIVIDER therefore gives "Sensor, SNR" with no extra
        /// padding needed.
        /// </summary>
        public const string CHANNEL_LABEL = ", channel ";
        public const string LOGGING_DIVIDER = ", ";
        public const string LOGGING_INDEX = "Index";
        public const string LOGGING_TIME_STAMP = "Time-stamp";
        public const string LOGGING_SENSOR = "Sensor";
        public const string LOGGING_SNR = "SNR";
        public const string LOGGING_POSITION = "Position";
        /// <summary>
        /// L_DEFAULT begins with a space, so appending it to a label such as "Sensitivity" gives
        /// "Sensitivity (default)".
        /// </summary>
        public const string L_DEFAULT = " (default)";
        #endregion

        #region value constants
        /// <summary>
        /// CLOCK_DIVIDER is 255, the largest byte value, and C_RES_MULT is 256, one more than that.
        /// </summary>
        public const byte CLOCK_DIVIDER = 255;
        public const int C_RES_MULT = 256;
        /// <summary>
        /// NO_TOUCH and MB_NO_TOUCH are the all-ones values of a ushort and a byte, 65535 and 255.
        /// Each is the maximum of its own type, so NO_TOUCH cannot be stored in a byte without
        /// loss.
        /// </summary>
        public const ushort NO_TOUCH = 0xFFFF;
        public const byte MB_NO_TOUCH = 0xFF;

        /// <summary>
        /// These are raw per-widget and per-sensor defaults. Many CyCsElement fields further down
        /// pass them as their first argument, so changing a default here also changes the default
        /// carried by that element.
        /// </summary>
        public const ushort C_RB_COUNT_DEF = 1;
        /// <summary>
        /// IDAC1 and IDAC2 share the default 80. This value is not above any of the third
        /// arguments, 250, 125 and 127, given to the IDAC elements below.
        /// </summary>
        public const ushort C_IDAC1_SETTINGS_DEF = 80;
        public const ushort C_IDAC2_SETTINGS_DEF = 80;
        public const ushort C_SENSITIVITY_DEF = 2;
        public const ushort C_HYSTERESIS_DEF = 10;
        public const ushort C_DEBOUNCE_DEF = 5;
        /// <summary>
        /// The finger threshold default 100 and noise threshold default 20 both fit under the 8-bit
        /// limit of 255. This lets one default serve both the 8-bit and the 16-bit elements.
        /// </summary>
        public const ushort C_FINGER_THRESHOLD_DEF = 100;
        public const ushort C_NOISE_THRESHOLD_DEF = 20;
        public const int C_WIDGET_COUNT_DEF = 5;
        public const int C_API_RESOLUTION_DEF = 100;
        public const bool C_SHIELD_ENABLE = false;
        public const bool C_SHIELD_TANK_ENABLE = false;
        public const bool C_GUARD_SENSOR_ENABLE = false;
        public const bool C_MULTIPLE_ASD = false;
        public const bool C_SENSOR_AUTO_RESET = false;
        public const double C_VOLTAGE_POWER_3 = 3.3;

        /// <summary>
        /// Each of these three defaults is shared by both resolution variants of its advanced
        /// threshold. The _8BIT and _16BIT fields below differ only in their third argument.
        /// </summary>
        public const ushort C_ADV_CROSS_COUPLING_THRESHOLD_DEF = 5;
        public const ushort C_ADV_VIRTUAL_SENSOR_THRESHOLD_DEF = 100;
        public const ushort C_ADV_PENULTIMATE_THRESHOLD_DEF = 100;

        /// <summary>
        /// Every adaptive-filter default fits in a byte, and the matching elements all pass the
        /// 8-bit limit 255 as their third argument.
        /// </summary>
        public const byte C_ADAPTIVE_FILTER_COEFF_MAX_DEF = 60;
        public const byte C_ADAPTIVE_FILTER_COEFF_MIN_DEF = 1;
        public const byte C_ADAPTIVE_FILTER_LARGE_MOVE_DEF = 12;
        public const byte C_ADAPTIVE_FILTER_LITTLE_MOVE_DEF = 7;
        public const byte C_ADAPTIVE_FILTER_NO_MOVE_DEF = 3;
        public const byte C_ADAPTIVE_FILTER_DIVISOR_DEF = 64;

        /// <summary>
        /// The ballistic defaults are bytes, but their elements pass 50 as the third argument
        /// rather than a byte or ushort limit.
        /// </summary>
        public const byte C_BALLISTIC_ACCEL_LEVEL_DEF = 9;
        public const byte C_BALLISTIC_SPEED_LEVEL_DEF = 2;
        public const byte C_BALLISTIC_DIVISOR_DEF = 4;
        public const byte C_BALLISTIC_SPEED_THRESHOLD_X_DEF = 3;
        public const byte C_BALLISTIC_SPEED_THRESHOLD_Y_DEF = 3;

        /// <summary>
        /// Timeout defaults are ushort and pair with the 16-bit limit in their elements. Radius
        /// defaults are byte and pair with the 8-bit limit.
        /// </summary>
        public const ushort C_SINGLE_CLICK_MIN_TIMEOUT_DEF = 20;
        public const ushort C_SINGLE_CLICK_MAX_TIMEOUT_DEF = 1000;
        public const ushort C_DOUBLE_CLICK_MIN_TIMEOUT_DEF = 10;
        public const ushort C_DOUBLE_CLICK_MAX_TIMEOUT_DEF = 1000;
        public const ushort C_TWO_FINGER_CLICK_MIN_TIMEOUT_DEF = 100;
        public const ushort C_TWO_FINGER_CLICK_MAX_TIMEOUT_DEF = 1000;
        public const byte C_DOUBLE_CLICK_MAX_RADIUS_DEF = 20;
        public const byte C_CLICK_X_RADIUS_PX_DEF = 30;
        public const byte C_CLICK_Y_RADIUS_PX_DEF = 30;

        public const byte C_ZOOM_ACTIVE_DISTANCE_THRESHOLD_X_DEF = 8;
        public const byte C_ZOOM_ACTIVE_DISTANCE_THRESHOLD_Y_DEF = 8;
        public const byte C_DEBOUNCE_ZOOM_COUNT_DEF = 3;
        public const byte C_DEBOUNCE_SCROLL_TO_ZOOM_COUNT_DEF = 5;

        #region One_Two_Finger_SCROLL
        public const byte C_DEBOUNCE_SCROLL_COUNT_DEF = 3;
        public const byte C_INERTIAL_SCROLL_ACTIVE_DIST_THRESHOLD_X_DEF = 5;
        public const byte C_INERTIAL_SCROLL_ACTIVE_DIST_THRESHOLD_Y_DEF = 5;

        /// <summary>
        /// The four X and Y threshold levels rise 5, 7, 9, 11, while the four step values rise 1,
        /// 3, 5, 7. For level n the threshold is 2n+3 and the step is 2n-1, so level 3 gives 9 and
        /// 5.
        /// </summary>
        public const byte C_ONE_FINGER_SCROLL_THRESHOLD_1_X_DEF = 5;
        public const byte C_ONE_FINGER_SCROLL_THRESHOLD_2_X_DEF = 7;
        public const byte C_ONE_FINGER_SCROLL_THRESHOLD_3_X_DEF = 9;
        public const byte C_ONE_FINGER_SCROLL_THRESHOLD_4_X_DEF = 11;
        public const byte C_ONE_FINGER_SCROLL_THRESHOLD_1_Y_DEF = 5;
        public const byte C_ONE_FINGER_SCROLL_THRESHOLD_2_Y_DEF = 7;
        public const byte C_ONE_FINGER_SCROLL_THRESHOLD_3_Y_DEF = 9;
        public const byte C_ONE_FINGER_SCROLL_THRESHOLD_4_Y_DEF = 11;
        public const byte C_ONE_FINGER_SCROLL_STEP_1_DEF = 1;
        public const byte C_ONE_FINGER_SCROLL_STEP_2_DEF = 3;
        public const byte C_ONE_FINGER_SCROLL_STEP_3_DEF = 5;
        public const byte C_ONE_FINGER_SCROLL_STEP_4_DEF = 7;
        public const byte C_ONE_FINGER_SCROLL_DEBOUNCE_COUNT_DEF = 3;
        public const byte C_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X_DEF = 5;
        public const byte C_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y_DEF = 5;

        /// <summary>
        /// The two-finger scroll defaults repeat the one-finger values one for one. They are
        /// separate constants, so each set can be changed on its own.
        /// </summary>
        public const byte C_TWO_FINGER_SCROLL_THRESHOLD_1_X_DEF = 5;
        public const byte C_TWO_FINGER_SCROLL_THRESHOLD_2_X_DEF = 7;
        public const byte C_TWO_FINGER_SCROLL_THRESHOLD_3_X_DEF = 9;
        public const byte C_TWO_FINGER_SCROLL_THRESHOLD_4_X_DEF = 11;
        public const byte C_TWO_FINGER_SCROLL_THRESHOLD_1_Y_DEF = 5;
        public const byte C_TWO_FINGER_SCROLL_THRESHOLD_2_Y_DEF = 7;
        public const byte C_TWO_FINGER_SCROLL_THRESHOLD_3_Y_DEF = 9;
        public const byte C_TWO_FINGER_SCROLL_THRESHOLD_4_Y_DEF = 11;
        public const byte C_TWO_FINGER_SCROLL_STEP_1_DEF = 1;
        public const byte C_TWO_FINGER_SCROLL_STEP_2_DEF = 3;
        public const byte C_TWO_FINGER_SCROLL_STEP_3_DEF = 5;
        public const byte C_TWO_FINGER_SCROLL_STEP_4_DEF = 7;
        public const byte C_TWO_FINGER_SCROLL_DEBOUNCE_COUNT_DEF = 3;
        public const byte C_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X_DEF = 5;
        public const byte C_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y_DEF = 5;
        #endregion One_Two_Finger_SCROLL

        #region TRACK_PAD_GESTURES

        public const byte C_ACTIVE_EDGE_SWIPE_THRESHOLD_DEF = 10;

        /// <summary>
        /// Both angle defaults of 45 are half of the 90 passed as the third argument of their
        /// elements below.
        /// </summary>
        public const byte C_TOP_ANGLE_THRESHOLD_DEF = 45;
        public const byte C_BOTTOM_ANGLE_THRESHOLD_DEF = 45;

        public const byte C_WIDTH_OF_DISAMBIGUATION_REGION_DEF = 5;

        /// <summary>
        /// The complete-swipe timeout of 2000 exceeds a byte, which is why both timeouts are ushort
        /// and pair with the 16-bit limit.
        /// </summary>
        public const ushort C_EDGE_SWIPE_TIMEOUT_DEF = 100;
        public const ushort C_EDGE_SWIPE_COMPLETE_TIMEOUT_DEF = 2000;

        public const byte C_PAN_ACTIVE_DISTANCE_THRESHOLD_X_DEF = 8;
        public const byte C_PAN_ACTIVE_DISTANCE_THRESHOLD_Y_DEF = 8;
        public const byte C_DEBOUNCE_PAN_COUNT_DEF = 3;

        public const byte C_FLICK_ACTIVE_DISTANCE_THRESHOLD_X_DEF = 30;
        public const byte C_FLICK_ACTIVE_DISTANCE_THRESHOLD_Y_DEF = 30;
        public const byte C_DEBOUNCE_FLICK_COUNT_DEF = 3;

        public const byte C_ROTATE_DEBOUNCE_LIMIT_DEF = 20;

        public const byte C_TWO_FINGER_SETTLING_COUNT_DEF = 3;
        #endregion TRACK_PAD_GESTURES

        /// <summary>
        /// The autosense default converts to 12 through GetResolutionBitsValue. That lies between
        /// the general default of 10 bits and the proximity default of 16.
        /// </summary>
        public const CyScanResolutionType C_DEF_AUTOSENSE_SCAN_RESOLUTION = CyScanResolutionType._12;

        /// <summary>
        /// 255 and 65535 are the largest byte and ushort values. C_HYSTERESIS_AND_FT_LIMIT picks
        /// between them, and most CyCsElement fields below pass one of them as their third
        /// argument.
        /// </summary>
        public const int C_HYSTERESIS_AND_FT_8BIT_LIMIT = 255;
        public const int C_HYSTERESIS_AND_FT_16BIT_LIMIT = 65535;

        public const CyPosFilterOptions C_WIDGET_POS_FILTER_DEF = CyPosFilterOptions.FirstOrderIIR0_75;

        /// <summary>
        /// The general default converts to 10 bits and the proximity default to 16. SF_MIN and
        /// SF_MAX convert to 8 and 16 through GetResolutionBitsValue.
        /// </summary>
        public const CyScanResolutionType C_SCAN_RESOLUTION_DEF = CyScanResolutionType._10;
        public const CyScanResolutionType C_SCAN_RESOLUTION_PROXIMITY_DEF = CyScanResolutionType._16;
        public const CyScanResolutionType C_SCAN_RESOLUTION_SF_MIN = CyScanResolutionType._8;
        public const CyScanResolutionType C_SCAN_RESOLUTION_SF_MAX = CyScanResolutionType._16;

        public const double VDAC_VREF_KOEF = 0.016;
        /// <summary>
        /// TUNER_INTF_OVERSAMPLING, QUEUE_TAIL and MAX_WIDGET_BUFFER are declared here but not used
        /// by this class itself.
        /// </summary>
        public const int TUNER_INTF_OVERSAMPLING = 16;
        public const byte QUEUE_TAIL = 5;
        public const int MAX_WIDGET_BUFFER = 100;
        #endregion value constants

        #region Constants that doesn't exported to HW and can be changed after deployement
        /// <summary>
        /// Each of these three accessors returns the 8-bit element only for
        /// CyWidgetResolution.Res8. Every other resolution value gets the 16-bit element, and in
        /// both cases the result is the matching static field.
        /// </summary>
        public static CyCsElement C_ADV_CROSS_COUPLING_THRESHOLD(CyWidgetResolution res8bit)
        {
            return res8bit == CyWidgetResolution.Res8? C_ADV_CROSS_COUPLING_THRESHOLD_8BIT:C_ADV_CROSS_COUPLING_THRESHOLD_16BIT;
        }
        public static CyCsElement C_ADV_VIRTUAL_SENSOR_THRESHOLD(CyWidgetResolution res8bit)
        {
            return res8bit == CyWidgetResolution.Res8 ? C_ADV_VIRTUAL_SENSOR_THRESHOLD_8BIT : C_ADV_VIRTUAL_SENSOR_THRESHOLD_16BIT;
        }
        public static CyCsElement C_ADV_PENULTIMATE_THRESHOLD(CyWidgetResolution res8bit)
        {
            return res8bit == CyWidgetResolution.Res8 ? C_ADV_PENULTIMATE_THRESHOLD_8BIT : C_ADV_PENULTIMATE_THRESHOLD_16BIT;
        }

        /// <summary>
        /// Each 8-bit and 16-bit pair shares its default and the second argument 1. Only the third
        /// argument differs, 255 against 65535.
        /// </summary>
        public static CyCsElement C_ADV_CROSS_COUPLING_THRESHOLD_8BIT = new CyCsElement(C_ADV_CROSS_COUPLING_THRESHOLD_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ADV_CROSS_COUPLING_THRESHOLD_16BIT = new CyCsElement(C_ADV_CROSS_COUPLING_THRESHOLD_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);
        public static CyCsElement C_ADV_VIRTUAL_SENSOR_THRESHOLD_8BIT = new CyCsElement(C_ADV_VIRTUAL_SENSOR_THRESHOLD_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ADV_VIRTUAL_SENSOR_THRESHOLD_16BIT = new CyCsElement(C_ADV_VIRTUAL_SENSOR_THRESHOLD_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);
        public static CyCsElement C_ADV_PENULTIMATE_THRESHOLD_8BIT = new CyCsElement(C_ADV_PENULTIMATE_THRESHOLD_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ADV_PENULTIMATE_THRESHOLD_16BIT = new CyCsElement(C_ADV_PENULTIMATE_THRESHOLD_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);

        public static CyCsElement C_ADAPTIVE_FILTER_COEFF_MAX = new CyCsElement(C_ADAPTIVE_FILTER_COEFF_MAX_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ADAPTIVE_FILTER_COEFF_MIN = new CyCsElement(C_ADAPTIVE_FILTER_COEFF_MIN_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        /// <summary>
        /// The three move elements pass 0 as their second argument, whereas the coefficient and
        /// divisor elements pass 1.
        /// </summary>
        public static CyCsElement C_ADAPTIVE_FILTER_LARGE_MOVE = new CyCsElement(C_ADAPTIVE_FILTER_LARGE_MOVE_DEF, 0, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ADAPTIVE_FILTER_LITTLE_MOVE = new CyCsElement(C_ADAPTIVE_FILTER_LITTLE_MOVE_DEF, 0, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ADAPTIVE_FILTER_NO_MOVE = new CyCsElement(C_ADAPTIVE_FILTER_NO_MOVE_DEF, 0, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ADAPTIVE_FILTER_DIVISOR = new CyCsElement(C_ADAPTIVE_FILTER_DIVISOR_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);

        /// <summary>
        /// All ballistic elements pass 50 as the third argument. Accel level, speed level and both
        /// speed thresholds pass 0 as their second argument, while the divisor passes 1.
        /// </summary>
        public static CyCsElement C_BALLISTIC_ACCEL_LEVEL = new CyCsElement(C_BALLISTIC_ACCEL_LEVEL_DEF, 0, 50);
        public static CyCsElement C_BALLISTIC_SPEED_LEVEL = new CyCsElement(C_BALLISTIC_SPEED_LEVEL_DEF, 0, 50);
        public static CyCsElement C_BALLISTIC_DIVISOR = new CyCsElement(C_BALLISTIC_DIVISOR_DEF, 1, 50);
        public static CyCsElement C_BALLISTIC_SPEED_THRESHOLD_X = new CyCsElement(C_BALLISTIC_SPEED_THRESHOLD_X_DEF, 0, 50);
        public static CyCsElement C_BALLISTIC_SPEED_THRESHOLD_Y = new CyCsElement(C_BALLISTIC_SPEED_THRESHOLD_Y_DEF, 0, 50);

        public static CyCsElement C_SINGLE_CLICK_MIN_TIMEOUT = new CyCsElement(C_SINGLE_CLICK_MIN_TIMEOUT_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);
        public static CyCsElement C_SINGLE_CLICK_MAX_TIMEOUT = new CyCsElement(C_SINGLE_CLICK_MAX_TIMEOUT_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);
        public static CyCsElement C_DOUBLE_CLICK_MIN_TIMEOUT = new CyCsElement(C_DOUBLE_CLICK_MIN_TIMEOUT_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);
        public static CyCsElement C_DOUBLE_CLICK_MAX_TIMEOUT = new CyCsElement(C_DOUBLE_CLICK_MAX_TIMEOUT_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_CLICK_MIN_TIMEOUT = new CyCsElement(C_TWO_FINGER_CLICK_MIN_TIMEOUT_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_CLICK_MAX_TIMEOUT = new CyCsElement(C_TWO_FINGER_CLICK_MAX_TIMEOUT_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);
        public static CyCsElement C_DOUBLE_CLICK_MAX_RADIUS = new CyCsElement(C_DOUBLE_CLICK_MAX_RADIUS_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_CLICK_X_RADIUS_PX = new CyCsElement(C_CLICK_X_RADIUS_PX_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_CLICK_Y_RADIUS_PX = new CyCsElement(C_CLICK_Y_RADIUS_PX_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);

        public static CyCsElement C_ZOOM_ACTIVE_DISTANCE_THRESHOLD_X = new CyCsElement(C_ZOOM_ACTIVE_DISTANCE_THRESHOLD_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ZOOM_ACTIVE_DISTANCE_THRESHOLD_Y = new CyCsElement(C_ZOOM_ACTIVE_DISTANCE_THRESHOLD_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_DEBOUNCE_ZOOM_COUNT = new CyCsElement(C_DEBOUNCE_ZOOM_COUNT_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_DEBOUNCE_SCROLL_TO_ZOOM_COUNT = new CyCsElement(C_DEBOUNCE_SCROLL_TO_ZOOM_COUNT_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);

        #region One_Two_Finger_SCROLL
        public static CyCsElement C_DEBOUNCE_SCROLL_COUNT = new CyCsElement(C_DEBOUNCE_SCROLL_COUNT_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_INERTIAL_SCROLL_ACTIVE_DIST_THRESHOLD_X = new CyCsElement(C_INERTIAL_SCROLL_ACTIVE_DIST_THRESHOLD_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_INERTIAL_SCROLL_ACTIVE_DIST_THRESHOLD_Y = new CyCsElement(C_INERTIAL_SCROLL_ACTIVE_DIST_THRESHOLD_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);

        public static CyCsElement C_ONE_FINGER_SCROLL_THRESHOLD_1_X = new CyCsElement(C_ONE_FINGER_SCROLL_THRESHOLD_1_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_THRESHOLD_2_X = new CyCsElement(C_ONE_FINGER_SCROLL_THRESHOLD_2_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_THRESHOLD_3_X = new CyCsElement(C_ONE_FINGER_SCROLL_THRESHOLD_3_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_THRESHOLD_4_X = new CyCsElement(C_ONE_FINGER_SCROLL_THRESHOLD_4_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_THRESHOLD_1_Y = new CyCsElement(C_ONE_FINGER_SCROLL_THRESHOLD_1_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_THRESHOLD_2_Y = new CyCsElement(C_ONE_FINGER_SCROLL_THRESHOLD_2_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_THRESHOLD_3_Y = new CyCsElement(C_ONE_FINGER_SCROLL_THRESHOLD_3_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_THRESHOLD_4_Y = new CyCsElement(C_ONE_FINGER_SCROLL_THRESHOLD_4_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_STEP_1 = new CyCsElement(C_ONE_FINGER_SCROLL_STEP_1_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_STEP_2 = new CyCsElement(C_ONE_FINGER_SCROLL_STEP_2_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_STEP_3 = new CyCsElement(C_ONE_FINGER_SCROLL_STEP_3_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_STEP_4 = new CyCsElement(C_ONE_FINGER_SCROLL_STEP_4_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_SCROLL_DEBOUNCE_COUNT = new CyCsElement(C_ONE_FINGER_SCROLL_DEBOUNCE_COUNT_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X = new CyCsElement(C_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y = new CyCsElement(C_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);

        public static CyCsElement C_TWO_FINGER_SCROLL_THRESHOLD_1_X = new CyCsElement(C_TWO_FINGER_SCROLL_THRESHOLD_1_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_THRESHOLD_2_X = new CyCsElement(C_TWO_FINGER_SCROLL_THRESHOLD_2_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_THRESHOLD_3_X = new CyCsElement(C_TWO_FINGER_SCROLL_THRESHOLD_3_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_THRESHOLD_4_X = new CyCsElement(C_TWO_FINGER_SCROLL_THRESHOLD_4_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_THRESHOLD_1_Y = new CyCsElement(C_TWO_FINGER_SCROLL_THRESHOLD_1_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_THRESHOLD_2_Y = new CyCsElement(C_TWO_FINGER_SCROLL_THRESHOLD_2_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_THRESHOLD_3_Y = new CyCsElement(C_TWO_FINGER_SCROLL_THRESHOLD_3_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_THRESHOLD_4_Y = new CyCsElement(C_TWO_FINGER_SCROLL_THRESHOLD_4_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_STEP_1 = new CyCsElement(C_TWO_FINGER_SCROLL_STEP_1_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_STEP_2 = new CyCsElement(C_TWO_FINGER_SCROLL_STEP_2_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_STEP_3 = new CyCsElement(C_TWO_FINGER_SCROLL_STEP_3_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_STEP_4 = new CyCsElement(C_TWO_FINGER_SCROLL_STEP_4_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_SCROLL_DEBOUNCE_COUNT = new CyCsElement(C_TWO_FINGER_SCROLL_DEBOUNCE_COUNT_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X = new CyCsElement(C_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y = new CyCsElement(C_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        #endregion One_Two_Finger_SCROLL

        #region TRACK_PAD_GESTURES
        public static CyCsElement C_ACTIVE_EDGE_SWIPE_THRESHOLD = new CyCsElement(C_ACTIVE_EDGE_SWIPE_THRESHOLD_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);

        public static CyCsElement C_TOP_ANGLE_THRESHOLD = new CyCsElement(C_TOP_ANGLE_THRESHOLD_DEF, 1, 90);
        public static CyCsElement C_BOTTOM_ANGLE_THRESHOLD = new CyCsElement(C_BOTTOM_ANGLE_THRESHOLD_DEF, 1, 90);

        public static CyCsElement C_WIDTH_OF_DISAMBIGUATION_REGION = new CyCsElement(C_WIDTH_OF_DISAMBIGUATION_REGION_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);

        /// <summary>
        /// Both edge-swipe timeouts use the 16-bit limit, because the complete-timeout default of
        /// 2000 would not fit under 255.
        /// </summary>
        public static CyCsElement C_EDGE_SWIPE_TIMEOUT = new CyCsElement(C_EDGE_SWIPE_TIMEOUT_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);
        public static CyCsElement C_EDGE_SWIPE_COMPLETE_TIMEOUT = new CyCsElement(C_EDGE_SWIPE_COMPLETE_TIMEOUT_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);

        public static CyCsElement C_PAN_ACTIVE_DISTANCE_THRESHOLD_X = new CyCsElement(C_PAN_ACTIVE_DISTANCE_THRESHOLD_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_PAN_ACTIVE_DISTANCE_THRESHOLD_Y = new CyCsElement(C_PAN_ACTIVE_DISTANCE_THRESHOLD_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        /// <summary>
        /// The pan debounce count passes 0 as its second argument, unlike the two pan distance
        /// thresholds, which pass 1.
        /// </summary>
        public static CyCsElement C_DEBOUNCE_PAN_COUNT = new CyCsElement(C_DEBOUNCE_PAN_COUNT_DEF, 0, C_HYSTERESIS_AND_FT_8BIT_LIMIT);

        public static CyCsElement C_FLICK_ACTIVE_DISTANCE_THRESHOLD_X = new CyCsElement(C_FLICK_ACTIVE_DISTANCE_THRESHOLD_X_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_FLICK_ACTIVE_DISTANCE_THRESHOLD_Y = new CyCsElement(C_FLICK_ACTIVE_DISTANCE_THRESHOLD_Y_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        /// <summary>
        /// The flick debounce count passes 0 and the 16-bit limit. The two flick distance
        /// thresholds pass 1 and the 8-bit limit.
        /// </summary>
        public static CyCsElement C_DEBOUNCE_FLICK_COUNT = new CyCsElement(C_DEBOUNCE_FLICK_COUNT_DEF, 0, C_HYSTERESIS_AND_FT_16BIT_LIMIT);

        public static CyCsElement C_ROTATE_DEBOUNCE_LIMIT = new CyCsElement(C_ROTATE_DEBOUNCE_LIMIT_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);

        public static CyCsElement C_TWO_FINGER_SETTLING_COUNT = new CyCsElement(C_TWO_FINGER_SETTLING_COUNT_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        #endregion TRACK_PAD_GESTURES

        /// <summary>
        /// Debounce is a single element with the 8-bit limit. Hysteresis and the finger and noise
        /// thresholds below come instead in resolution-selected pairs.
        /// </summary>
        public static CyCsElement C_DEBOUNCE = new CyCsElement(C_DEBOUNCE_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);

        /// <summary>
        /// These use the same Res8-or-other choice as the advanced-threshold accessors above. Any
        /// resolution other than Res8 gets the 16-bit element.
        /// </summary>
        public static CyCsElement C_HYSTERESIS(CyWidgetResolution res8bit)
        {
            return res8bit == CyWidgetResolution.Res8 ? C_HYSTERESIS_8BIT : C_HYSTERESIS_16BIT;
        }
        public static CyCsElement C_FINGER_THRESHOLD(CyWidgetResolution res8bit)
        {
            return res8bit == CyWidgetResolution.Res8 ? C_FINGER_THRESHOLD_8BIT : C_FINGER_THRESHOLD_16BIT;
        }
        public static CyCsElement C_NOISE_THRESHOLD(CyWidgetResolution res8bit)
        {
            return res8bit == CyWidgetResolution.Res8 ? C_NOISE_THRESHOLD_8BIT : C_NOISE_THRESHOLD_16BIT;
        }

        /// <summary>
        /// This returns the plain limit number rather than an element. Res8 gives 255, and any
        /// other resolution gives 65535.
        /// </summary>
        public static int C_HYSTERESIS_AND_FT_LIMIT(CyWidgetResolution res8bit)
        {
            return res8bit == CyWidgetResolution.Res8 ? C_HYSTERESIS_AND_FT_8BIT_LIMIT : C_HYSTERESIS_AND_FT_16BIT_LIMIT;
        }
        public static CyCsElement C_HYSTERESIS_8BIT = new CyCsElement(C_HYSTERESIS_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_HYSTERESIS_16BIT = new CyCsElement(C_HYSTERESIS_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);
        public static CyCsElement C_FINGER_THRESHOLD_8BIT = new CyCsElement(C_FINGER_THRESHOLD_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_FINGER_THRESHOLD_16BIT = new CyCsElement(C_FINGER_THRESHOLD_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);
        public static CyCsElement C_NOISE_THRESHOLD_8BIT = new CyCsElement(C_NOISE_THRESHOLD_DEF, 1, C_HYSTERESIS_AND_FT_8BIT_LIMIT);
        public static CyCsElement C_NOISE_THRESHOLD_16BIT = new CyCsElement(C_NOISE_THRESHOLD_DEF, 1, C_HYSTERESIS_AND_FT_16BIT_LIMIT);

        /// <summary>
        /// Widget count and diplex slider count share the default 5 and the third argument 32. The
        /// diplex element's second argument is 5, equal to its default, while the widget count's is
        /// 2.
        /// </summary>
        public static CyCsElement C_WIDGET_COUNT = new CyCsElement(C_WIDGET_COUNT_DEF, 2, 32);
        public static CyCsElement C_DIPLEX_SLIDER_COUNT = new CyCsElement(C_WIDGET_COUNT_DEF, 5, 32); 
        public static CyCsElement C_API_RESOLUTION = new CyCsElement(C_API_RESOLUTION_DEF, 1, 255);
        /// <summary>
        /// The trackpad-gesture API resolution passes 4000 as its third argument, against 255 for
        /// the plain API resolution. Both use the default 100.
        /// </summary>
        public static CyCsElement C_API_RESOLUTION_TPG = new CyCsElement(C_API_RESOLUTION_DEF, 1, 4000);
        public static CyCsElement C_RB_COUNT = new CyCsElement(C_RB_COUNT_DEF, 1, 3);
        /// <summary>
        /// The two IDAC1 elements differ only in their third argument: 250 for 4x and 125 for 8x,
        /// exactly half.
        /// </summary>
        public static CyCsElement C_IDAC1_4xSETTINGS = new CyCsElement(C_IDAC1_SETTINGS_DEF, 0, 250);
        public static CyCsElement C_IDAC1_8xSETTINGS = new CyCsElement(C_IDAC1_SETTINGS_DEF, 0, 125);
        public static CyCsElement C_IDAC2_SETTINGS = new CyCsElement(C_IDAC2_SETTINGS_DEF, 0, 127);
        public static CyCsElement C_SENSITIVITY = new CyCsElement(C_SENSITIVITY_DEF, 1, 10);

        /// <summary>
        /// This returns the CSD_V1 element when the flag is true and the CSD_V2 element otherwise.
        /// Both share the default 2, but V1 passes 2 as its second argument and V2 passes 1.
        /// C_MODULATOR_DIVIDER follows the same pattern.
        /// </summary>
        public static CyCsElement C_SENSE_CLOCK_DIVIDER(bool CSD_v1)
        {
            return CSD_v1 ? C_SENSE_CLOCK_DIVIDER_CSD_V1 : C_SENSE_CLOCK_DIVIDER_CSD_V2;
        }
        public static CyCsElement C_MODULATOR_DIVIDER(bool CSD_v1)
        {
            return CSD_v1 ? C_MODULATOR_DIVIDER_CSD_V1 : C_MODULATOR_DIVIDER_CSD_V2;
        }

        /// <summary>
        /// Unlike most elements above, these pass literal numbers rather than named *_DEF
        /// constants, so their defaults exist only here. The tuner address default 8 equals its
        /// second argument, and the data-rate default 400 equals its third.
        /// </summary>
        public static CyCsElement C_NEGATIVE_NOISE_THRESHOLD = new CyCsElement(20, 5, 255);
        public static CyCsElement C_LOW_BASELINE_RESET = new CyCsElement(5, 1, 255);
        public static CyCsElement C_TUNER_INTF_ADDRESS = new CyCsElement(8, 8, 120);
        public static CyCsElement C_TUNER_INTF_DATA_RATE = new CyCsElement(400, 1, 400);
        public static CyCsElement C_VREF_VALUE = new CyCsElement(64, 0, 255);

        #endregion Constants that doesn't exported to HW and can be changed after deployement
         
        #region Constants which can't be changed after deployement to chip
        /// <summary>
        /// These fields are declared after the accessors that return them. This ordering does not
        /// matter, because the methods read the fields only when called, after type initialization
        /// has run.
        /// </summary>
        public static CyCsElement C_SENSE_CLOCK_DIVIDER_CSD_V2 = new CyCsElement(2, 1, 255);
        public static CyCsElement C_SENSE_CLOCK_DIVIDER_CSD_V1 = new CyCsElement(2, 2, 255); 

        public static CyCsElement C_MODULATOR_DIVIDER_CSD_V2 = new CyCsElement(2, 1, 255);
        public static CyCsElement C_MODULATOR_DIVIDER_CSD_V1 = new CyCsElement(2, 2, 255); 
        #endregion Constants which can't be changed after deployement to chip

        /// <summary>
        /// This is true only for Generic and Proximity. Every other type, including all touchpad
        /// and matrix-button parts, returns false.
        /// </summary>
        public static bool HasComplexScanSlot(CySensorType type)
        {
            return (type == CySensorType.Generic || type == CySensorType.Proximity);
        }

        /// <summary>
        /// This checks whether the type comes first in GetBothParts. It is true for unpaired types
        /// and for column parts, and false for row parts. For TouchpadRow, the list is
        /// [TouchpadColumn, TouchpadRow], whose first item differs, so the result is false.
        /// </summary>
        public static bool IsMainPartOfWidget(CySensorType type)
        {
            return (CyCsConst.GetBothParts(type)[0] == type);
        }
        /// <summary>
        /// Builds a new list on every call. An unpaired type yields a one-item list holding that
        /// type. A matrix-button or touchpad part yields both parts of its widget.
        /// </summary>
        public static List<CySensorType> GetBothParts(CySensorType type)
        {
            List<CySensorType> res = new List<CySensorType>();
            res.Add(type);
            if (type == CySensorType.MatrixButtonsRow || type == CySensorType.MatrixButtonsColumn)
            {
                // Clear drops the type added above, so the pair always comes out column first,
                // then row, whichever part was passed in.
                res.Clear();
                res.Add(CySensorType.MatrixButtonsColumn);
                res.Add(CySensorType.MatrixButtonsRow);
            }
            // The two ifs test disjoint sets of types, so at most one of them replaces the list.
            if (type == CySensorType.TouchpadColumn || type == CySensorType.TouchpadRow)
            {
                res.Clear();
                res.Add(CySensorType.TouchpadColumn);
                res.Add(CySensorType.TouchpadRow);
            }
            return res;
        }

        /// <summary>
        /// Returns "col" for column parts and "row" for row parts of matrix buttons and touchpads.
        /// Any other type gets an empty string, never null.
        /// </summary>
        public static string GetDWidgetPrefix(CySensorType type)
        {
            if (type == CySensorType.MatrixButtonsColumn || type == CySensorType.TouchpadColumn)
                return "col";
            if (type == CySensorType.MatrixButtonsRow || type == CySensorType.TouchpadRow)
                return "row";
            else
                return string.Empty;
        }
        /// <summary>
        /// Matrix-button parts are not listed, so they count as non-centroid, while both touchpad
        /// parts and the two slider types count as centroid.
        /// </summary>
        public static bool IsCentroid(CySensorType type)
        {
            return (type == CySensorType.SliderLinear || type == CySensorType.SliderRadial || type == CySensorType.TouchpadColumn || type == CySensorType.TouchpadRow);
        }

        /// <summary>
        /// A null widget gives false without throwing, because &amp;&amp; stops at the first false
        /// operand.
        /// </summary>
        public static bool IsTrackpadGesture(CyWidget widget)
        {
            // The GetType comparison matches the exact class only, so an instance of a class
            // derived from CyTouchPad returns false. Once that test passes, the as cast cannot
            // yield null.
            return widget != null &&
                    widget.GetType() == typeof(CyTouchPad) &&
                    (widget as CyTouchPad).IsTrackpadGesture;
            
        }

        /// <summary>
        /// Maps each named resolution from _6 through _16 to its bit count. For example,
        /// C_SCAN_RESOLUTION_DEF, which is _10, gives 10.
        /// </summary>
        public static int GetResolutionBitsValue(CyScanResolutionType res)
        {
            switch (res)
            {
                case CyScanResolutionType._6:
                    return 6;
                case CyScanResolutionType._7:
                    return 7;
                case CyScanResolutionType._8:
                    return 8;
                case CyScanResolutionType._9:
                    return 9;
                case CyScanResolutionType._10:
                    return 10;
                case CyScanResolutionType._11:
                    return 11;
                case CyScanResolutionType._12:
                    return 12;
                case CyScanResolutionType._13:
                    return 13;
                case CyScanResolutionType._14:
                    return 14;
                case CyScanResolutionType._15:
                    return 15;
                case CyScanResolutionType._16:
                    return 16;
                // Any enum value outside the listed cases, such as an arbitrary integer cast to
                // CyScanResolutionType, falls back to 8, the same result as _8.
                default:
                    return 8;
            }
        }
    }
}
