/*
 * Defines shared constants for the rest of the program: one static class of constant strings, and
 * a set of enums. The strings name property categories, properties and their help descriptions.
 * Many enum members also carry a System.ComponentModel.Description display text. Nothing here
 * holds state or runs logic, so there is no call order to keep. Other code can match a property by
 * its exact text or store an enum by its integer, so editing a string or renumbering a member
 * changes what matches or what a stored number means. A single delegate type fixes the signature
 * for reporting a sensor count change.
 */
namespace CapSense_CSD_P4_v2_40
{
    #region Types
    /// <summary>
    /// Holds only public const strings. C# copies a const's value into each referencing assembly at
    /// compile time, so callers built elsewhere keep the old text until they are recompiled. Every
    /// string is exact text, including leading tabs and trailing spaces, so any comparison against
    /// these names must match character for character.
    /// </summary>
    public static class CyCsText
    {
        /// <summary>
        /// Category names start with zero to four tab characters. A tab (U+0009) sorts before every
        /// letter under ordinal comparison, so in an ordinal sort General (four tabs) comes first
        /// and the untabbed Edge Accuracy Settings and Tuning come last. Adding or removing a tab
        /// changes both that order and the exact text.
        /// </summary>
        public const string CATEGORY_GENERAL = "\t\t\t\tGeneral";
        /// <summary>
        /// Column and row tuning both carry three tabs, so under ordinal sorting their relative
        /// order falls to the text after the tabs: "Column" before "Row".
        /// </summary>
        public const string CATEGORY_COL_TUNING = "\t\t\tColumn Tuning";
        public const string CATEGORY_ROW_TUNING = "\t\t\tRow Tuning";
        public const string CATEGORY_POSITION_NOISE_FILTERS = "\t\tPosition Noise Filters";
        public const string CATEGORY_ADAPTIVE_IIR_FILTER_SETTINGS = "\tAdaptive IIR Filter Settings";
        public const string CATEGORY_BALLISTIC_MULTIPLIER_SETTINGS = "\tBallistic Multiplier Settings";
        /// <summary>
        /// The text does not echo the constant's name; code that looks this category up by value
        /// must use "Edge Accuracy Settings".
        /// </summary>
        public const string CATEGORY_ADV_CENTROID_SETTINGS = "Edge Accuracy Settings";
        public const string CATEGORY_TUNING = "Tuning";


#region General Gesture Parameters page

        // Page names
        public const string CATEGORY_GENERAL_GESTURE_PARAMETERS = "\t\t\t\t\t\t\tGeneral Gesture Parameters";
        /// <summary>
        /// Tab counts run from seven on General Gesture Parameters down to none on Rotate
        /// Parameters. The two-finger scroll pair repeats the four and three tabs of the one-finger
        /// pair, so those pairs share a tab count and differ only in the words that follow.
        /// </summary>
        public const string CATEGORY_CLICK_PARAMETERS = "\t\t\t\t\t\tClick Parameters";
        public const string CATEGORY_ZOOM_PARAMETERS = "\t\t\t\t\tZoom Parameters";
        public const string CATEGORY_ONE_FINGER_SCROLL_PARAMETERS = "\t\t\t\tOne Finger Scroll Parameters";
        public const string CATEGORY_ONE_FINGER_INERTIAL_SCROLL_PARAMETERS = "\t\t\tOne Finger Inertial Scroll Parameters";
        public const string CATEGORY_TWO_FINGER_SCROLL_PARAMETERS = "\t\t\t\tTwo Finger Scroll Parameters";
        public const string CATEGORY_TWO_FINGER_INERTIAL_SCROLL_PARAMETERS = "\t\t\tTwo Finger Inertial Scroll Parameters";
        public const string CATEGORY_EDGE_SWIPE_PARAMETERS = "\t\tEdge Swipe Parameters";
        public const string CATEGORY_FLICK_PARAMETERS = "\tFlick Parameters";
        public const string CATEGORY_ROTATE_PARAMETERS = "Rotate Parameters";

        // General Parameters        
        public const string P_ROW = "Row";
        /// <summary>
        /// Short labels for the two touchpad axes, kept as plain text with no leading tabs.
        /// </summary>
        public const string P_COL = "Column";

        public const string PROPS_DEDICATED_SENSORS = "Number of dedicated sensor elements"; //for GUI trace
        /// <summary>
        /// The column and row counts and the dedicated-sensor count above have no matching
        /// PROPS_DESC_ constant; only some names in this class are paired with a description.
        /// </summary>
        public const string PROPS_NAME_COL_COUNT = "Number of sensor columns";
        public const string PROPS_NAME_ROW_COUNT = "Number of sensor rows";

        public const string PROPS_NAME_DIPLEXING     = "Diplexing";
        public const string PROPS_NAME_SENSORS_NUM   = "Number of Sensor Elements";
        public const string PROPS_NAME_HYSTERESIS    = "Hysteresis";
        public const string PROPS_NAME_DEBOUNCE      = "Debounce";
        public const string PROPS_NAME_RESOLUTION    = "Scan resolution";
        public const string PROPS_NAME_API_RESOLUTION = "API resolution";
        public const string PROPS_NAME_FINGER_THRESHOLD = "Finger threshold (FT)";
        public const string PROPS_NAME_NOISE_THRESHOLD = "Noise threshold";
        public const string PROPS_NAME_IDAC1_VALUE   = "Modulation IDAC";
        /// <summary>
        /// Differs from PROPS_NAME_IDAC1_VALUE only by one trailing space. The two are distinct
        /// strings and distinct keys in any exact-text lookup. Trimming whitespace before comparing
        /// would make them collide.
        /// </summary>
        public const string PROPS_NAME_IDAC1_SINGLE_VALUE = "Modulation IDAC ";
        public const string PROPS_NAME_IDAC2_VALUE   = "Compensation IDAC";
        public const string PROPS_NAME_IDAC_RANGE   = "IDAC range";

        /// <summary>
        /// The two clock divider names are separate properties; neither string contains the other,
        /// so a prefix or substring search on one does not match the other.
        /// </summary>
        public const string PROPS_NAME_SENSE_CLOCK_DIVIDER = "Sense clock divider";
        public const string PROPS_NAME_MODULATOR_DIVIDER = "Modulator clock divider";

        public const string PROPS_NAME_SS_NAME  = "Sensor Name";

        //Custom Filter Settings Page Specific

        public const string PROPS_NAME_POSITION_NOISE_FILTER = "Position Noise Filter";
        /// <summary>
        /// Threshold names for the advanced settings group; like all names here they carry no
        /// leading tabs, unlike the category strings.
        /// </summary>
        public const string PROPS_NAME_ADV_CROSS_COUPLING_THRESHOLD = "Cross coupling threshold";
        public const string PROPS_NAME_ADV_VIRTUAL_SENSOR_THRESHOLD = "Virtual sensor threshold";
        public const string PROPS_NAME_ADV_PENULTIMATE_THRESHOLD = "Penultimate threshold";

        //Description Paramters

        public const string PROPS_DESC_API_RESOLUTION = "Widget API resolution";
        /// <summary>
        /// PROPS_NAME_ constants are short labels and PROPS_DESC_ constants are longer help
        /// sentences. A description is matched to its label only by naming convention; nothing in
        /// this class links the two.
        /// </summary>
        public const string PROPS_DESC_POSITION_NOISE_FILTER = "Determines position noise filter.";
        
        // Position Noise filter descriptions
        public const string PROPS_NAME_XY_JITTER_FILTER = "XY jitter filter";
        /// <summary>
        /// The four filter labels have one PROPS_DESC_ sentence each, declared just below in the
        /// same order.
        /// </summary>
        public const string PROPS_NAME_FIRST_ORDER_IIR_FILTER = "First order IIR filter";        
        public const string PROPS_NAME_ADAPTIVE_IIR_FILTER = "Adaptive IIR filter";
        public const string PROPS_NAME_BALLISTIC_MULTIPLIER = "Ballistic multiplier";

        public const string PROPS_DESC_XY_JITTER_FILTER = "This filter eliminates noise in the XY coordinate that toggles between two values (jitter).";
        /// <summary>
        /// Help text only. By its wording, with a fraction of 1/4, a current value of 100 and a
        /// previous filter value of 60, the result would be 25 + 45 = 70.
        /// </summary>
        public const string PROPS_DESC_FIRST_ORDER_IIR_FILTER = "Returns fraction of the most current centroid value added to (1 – fraction) of the previous filter value.";
        public const string PROPS_DESC_ADAPTIVE_IIR_FILTER = "Adaptive filter is a IIR filter that changes the co-efficient according to the speed of finger movement.";
        public const string PROPS_DESC_BALLISTIC_MULTIPLIER = "Ballistic multiplier is used to provide better user experience of pointer movement for the user. Fast movement will move the cursor by more pixels.";

        //Adaptive IIR Filter Settings
        public const string PROPS_NAME_ADAPTIVE_FILTER_COEFF_MAX = "Max filter coefficient";
        /// <summary>
        /// The six adaptive IIR names are each followed by a description with the same suffix, for
        /// example ..._COEFF_MIN with PROPS_DESC_ADAPTIVE_FILTER_COEFF_MIN.
        /// </summary>
        public const string PROPS_NAME_ADAPTIVE_FILTER_COEFF_MIN = "Min filter coefficient";
        public const string PROPS_NAME_ADAPTIVE_FILTER_LARGE_MOVEMENT_THRESHOLD = "Large movement threshold";
        public const string PROPS_NAME_ADAPTIVE_FILTER_LITTLE_MOVEMENT_THRESHOLD = "Little movement threshold";
        public const string PROPS_NAME_ADAPTIVE_FILTER_NO_MOVEMENT_THRESHOLD = "No movement threshold";
        public const string PROPS_NAME_ADAPTIVE_FILTER_DIVISOR = "Divisor";

        public const string PROPS_DESC_ADAPTIVE_FILTER_COEFF_MAX = "This is the maximum possible value of filter co-efficient.";
        public const string PROPS_DESC_ADAPTIVE_FILTER_COEFF_MIN = "This is the minimum possible value of the filter co-effcient.";
        /// <summary>
        /// The three movement thresholds are worded in pixels, and their descriptions split
        /// movement into bands by comparing against them.
        /// </summary>
        public const string PROPS_DESC_ADAPTIVE_FILTER_LARGE_MOVEMENT_THRESHOLD = "This is a threshold expressed in pixels. Any movement (measured in terms of pixels) greater than this threshold, is considered as a significant movement.";
        public const string PROPS_DESC_ADAPTIVE_FILTER_LITTLE_MOVEMENT_THRESHOLD = "This is a threshold expressed in pixels. Any movement (measured in terms of pixels) less than this threshold and greater than Significant Move threshold, is considered as a little movement.";
        public const string PROPS_DESC_ADAPTIVE_FILTER_NO_MOVEMENT_THRESHOLD = "This is a threshold expressed in pixels. Any movement (measured in terms of pixels) less than this threshold is not considered as a movement.";
        public const string PROPS_DESC_ADAPTIVE_FILTER_DIVISOR = "This is the divisor used in the filter.";

        #endregion


        #region Touchpad Gestures page

        //Click Parameters

        public const string PROPS_NAME_SINGLE_CLICK_MIN_TIMEOUT = "Single click min timeout";
        /// <summary>
        /// Click timeouts come in min/max pairs for single, double and two-finger clicks; the
        /// radius names that follow are in pixels per their descriptions.
        /// </summary>
        public const string PROPS_NAME_SINGLE_CLICK_MAX_TIMEOUT = "Single click max timeout";
        public const string PROPS_NAME_DOUBLE_CLICK_MIN_TIMEOUT = "Double click min timeout";
        public const string PROPS_NAME_DOUBLE_CLICK_MAX_TIMEOUT = "Double click max timeout";
        public const string PROPS_NAME_TWO_FINGER_CLICK_MIN_TIMEOUT = "Two finger click min timeout";
        public const string PROPS_NAME_TWO_FINGER_CLICK_MAX_TIMEOUT = "Two finger click max timeout";
        public const string PROPS_NAME_DOUBLE_CLICK_MAX_RADIUS = "Double click max radius";
        public const string PROPS_NAME_CLICK_X_RADIUS_PX = "Click X radius pixels";
        public const string PROPS_NAME_CLICK_Y_RADIUS_PX = "Click Y radius pixels";

        public const string PROPS_DESC_SINGLE_CLICK_MIN_TIMEOUT = "This parameter sets the maximum duration that a finger can be on the trackpad for a single click event is considered to be valid.";
        public const string PROPS_DESC_SINGLE_CLICK_MAX_TIMEOUT = "This parameter sets the maximum duration that a finger can be on the trackpad for a single click event is considered to be valid.";
        public const string PROPS_DESC_DOUBLE_CLICK_MIN_TIMEOUT = "This parameter sets the minimum duration between two sequential clicks before a double click operation is considered valid.";
        public const string PROPS_DESC_DOUBLE_CLICK_MAX_TIMEOUT = "This parameter is the maximum time allowed between two sequential clicks such that a double click gesture will be reported.";
        public const string PROPS_DESC_TWO_FINGER_CLICK_MIN_TIMEOUT = "This parameter sets the minimum duration two fingers need to be on the trackpad before a two finger click event is registered.";
        public const string PROPS_DESC_TWO_FINGER_CLICK_MAX_TIMEOUT = "This parameter sets the maximum time two fingers can be placed on the trackpad before being disqualified as a two finger click event.";
        public const string PROPS_DESC_DOUBLE_CLICK_MAX_RADIUS = "This parameter sets the maximum pixel radius that the second click in a double click sequence can extend.";
        public const string PROPS_DESC_CLICK_X_RADIUS_PX = "This parameter sets the maximum X-Axis displacement for click gestures.";
        public const string PROPS_DESC_CLICK_Y_RADIUS_PX = "This parameter sets the maximum Y-Axis displacement for click gestures.";

        //Zoom Parameters

        public const string PROPS_NAME_ZOOM_ACTIVE_DISTANCE_THRESHOLD_X = "Zoom active distance threshold X";
        /// <summary>
        /// X and Y zoom thresholds share identical description text; only the constant names tell
        /// the axes apart.
        /// </summary>
        public const string PROPS_NAME_ZOOM_ACTIVE_DISTANCE_THRESHOLD_Y = "Zoom active distance threshold Y";
        public const string PROPS_NAME_DEBOUNCE_ZOOM_COUNT = "Debounce zoom count";
        /// <summary>
        /// The two debounce counts are separate properties: one for zoom alone and one for zoom
        /// that follows a scroll without lifting fingers, per their descriptions.
        /// </summary>
        public const string PROPS_NAME_DEBOUNCE_SCROLL_TO_ZOOM_COUNT = "Debounce scroll to zoom count";

        public const string PROPS_DESC_ZOOM_ACTIVE_DISTANCE_THRESHOLD_X = "This parameter sets the minimum active step distance (in pixels) that has to be cleared before a motion is considered an active zoom (in or out).";
        public const string PROPS_DESC_ZOOM_ACTIVE_DISTANCE_THRESHOLD_Y = "This parameter sets the minimum active step distance (in pixels) that has to be cleared before a motion is considered an active zoom (in or out).";
        public const string PROPS_DESC_DEBOUNCE_ZOOM_COUNT = "This parameter sets the number of sequential zoom gestures in a particular direction (in or out) that have to be observed before the zoom gesture is deemed valid.";
        public const string PROPS_DESC_DEBOUNCE_SCROLL_TO_ZOOM_COUNT = "This parameter sets the number of zoom gestures that need to be triggered for a valid zoom after a scroll gesture has been observed without removing fingers from the trackpad.";

        //One Finger Scroll Parameters

        public const string PROPS_NAME_ONE_FINGER_SCROLL_THRESHOLD_1_X = "One finger scroll threshold 1 X";
        /// <summary>
        /// Scroll level n pairs threshold n X/Y with step n, for n from 1 to 4. The two-finger
        /// group below repeats the same pattern with its own names.
        /// </summary>
        public const string PROPS_NAME_ONE_FINGER_SCROLL_THRESHOLD_2_X = "One finger scroll threshold 2 X";
        public const string PROPS_NAME_ONE_FINGER_SCROLL_THRESHOLD_3_X = "One finger scroll threshold 3 X";
        public const string PROPS_NAME_ONE_FINGER_SCROLL_THRESHOLD_4_X = "One finger scroll threshold 4 X";
        public const string PROPS_NAME_ONE_FINGER_SCROLL_THRESHOLD_1_Y = "One finger scroll threshold 1 Y";
        public const string PROPS_NAME_ONE_FINGER_SCROLL_THRESHOLD_2_Y = "One finger scroll threshold 2 Y";
        public const string PROPS_NAME_ONE_FINGER_SCROLL_THRESHOLD_3_Y = "One finger scroll threshold 3 Y";
        public const string PROPS_NAME_ONE_FINGER_SCROLL_THRESHOLD_4_Y = "One finger scroll threshold 4 Y";
        public const string PROPS_NAME_ONE_FINGER_SCROLL_STEP_1 = "One finger scroll step 1";
        public const string PROPS_NAME_ONE_FINGER_SCROLL_STEP_2 = "One finger scroll step 2";
        public const string PROPS_NAME_ONE_FINGER_SCROLL_STEP_3 = "One finger scroll step 3";
        public const string PROPS_NAME_ONE_FINGER_SCROLL_STEP_4 = "One finger scroll step 4";
        public const string PROPS_NAME_ONE_FINGER_SCROLL_DEBOUNCE_COUNT = "One finger scroll debounce count";

        /// <summary>
        /// These two labels spell "Inertial" with a capital I, while the two-finger labels use
        /// lower case. Ordinal comparison is case sensitive, so the exact spelling matters for
        /// lookups.
        /// </summary>
        public const string PROPS_NAME_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X = "One finger Inertial scroll active distance threshold X";
        public const string PROPS_NAME_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y = "One finger Inertial scroll active distance threshold Y";
        public const string PROPS_NAME_ONE_FINGER_INERTIAL_SCROLL_COUNT_LEVEL = "One finger Inertial scroll count level";
        
        public const string PROPS_NAME_TWO_FINGER_SCROLL_THRESHOLD_1_X = "Two finger scroll threshold 1 X";
        public const string PROPS_NAME_TWO_FINGER_SCROLL_THRESHOLD_2_X = "Two finger scroll threshold 2 X";
        public const string PROPS_NAME_TWO_FINGER_SCROLL_THRESHOLD_3_X = "Two finger scroll threshold 3 X";
        public const string PROPS_NAME_TWO_FINGER_SCROLL_THRESHOLD_4_X = "Two finger scroll threshold 4 X";
        public const string PROPS_NAME_TWO_FINGER_SCROLL_THRESHOLD_1_Y = "Two finger scroll threshold 1 Y";
        public const string PROPS_NAME_TWO_FINGER_SCROLL_THRESHOLD_2_Y = "Two finger scroll threshold 2 Y";
        public const string PROPS_NAME_TWO_FINGER_SCROLL_THRESHOLD_3_Y = "Two finger scroll threshold 3 Y";
        public const string PROPS_NAME_TWO_FINGER_SCROLL_THRESHOLD_4_Y = "Two finger scroll threshold 4 Y";

        /// <summary>
        /// The step names mirror the one-finger step names word for word, except for the "Two
        /// finger" prefix.
        /// </summary>
        public const string PROPS_NAME_TWO_FINGER_SCROLL_STEP_1 = "Two finger scroll step 1";
        public const string PROPS_NAME_TWO_FINGER_SCROLL_STEP_2 = "Two finger scroll step 2";
        public const string PROPS_NAME_TWO_FINGER_SCROLL_STEP_3 = "Two finger scroll step 3";
        public const string PROPS_NAME_TWO_FINGER_SCROLL_STEP_4 = "Two finger scroll step 4";
        public const string PROPS_NAME_TWO_FINGER_SCROLL_DEBOUNCE_COUNT = "Two finger scroll debounce count";

        public const string PROPS_NAME_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X = "Two finger inertial scroll active distance threshold X";
        public const string PROPS_NAME_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y = "Two finger inertial scroll active distance threshold Y";
        public const string PROPS_NAME_TWO_FINGER_INERTIAL_SCROLL_COUNT_LEVEL = "Two finger inertial scroll count level";
        
        /// <summary>
        /// One description per level and axis serves both the one-finger and two-finger threshold
        /// names; there is no separate two-finger description set.
        /// </summary>
        public const string PROPS_DESC_SCROLL_THRESHOLD_1_X = "This parameter sets the active distance in X direction that has to be exceeded to trigger first level scroll and updates scroll step value parameter to scroll step 1.";
        public const string PROPS_DESC_SCROLL_THRESHOLD_2_X = "This parameter sets the active distance in X direction that has to be exceeded to trigger second level scroll and update scroll step value parameter to scroll step 2.";
        public const string PROPS_DESC_SCROLL_THRESHOLD_3_X = "This parameter sets the active distance in X direction that has to be exceeded to trigger third level scroll and updates scroll step value parameter to scroll step 3. ";
        public const string PROPS_DESC_SCROLL_THRESHOLD_4_X = "This parameter sets the active distance in X direction that has to be exceeded to trigger fourth level scroll and updates scroll step value parameter to scroll step 4.";
        public const string PROPS_DESC_SCROLL_THRESHOLD_1_Y = "This parameter sets the active distance in Y direction that has to be exceeded to trigger first level scroll and updates scroll step value parameter to scroll step 1.";
        public const string PROPS_DESC_SCROLL_THRESHOLD_2_Y = "This parameter sets the active distance in Y direction that has to be exceeded to trigger second level scroll and update scroll step value parameter to scroll step 2.";
        public const string PROPS_DESC_SCROLL_THRESHOLD_3_Y = "This parameter sets the active distance in Y direction that has to be exceeded to trigger third level scroll and updates scroll step value parameter to scroll step 3.";
        public const string PROPS_DESC_SCROLL_THRESHOLD_4_Y = "This parameter sets the active distance in Y direction that has to be exceeded to trigger fourth level scroll and updates scroll step value parameter to scroll step 4.";

        /// <summary>
        /// Step descriptions are also shared across finger counts, each referring to the threshold
        /// of the same level for both axes.
        /// </summary>
        public const string PROPS_DESC_SCROLL_STEP_1 = "This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 1 X/Y.";
        public const string PROPS_DESC_SCROLL_STEP_2 = "This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 2 X/Y.";
        public const string PROPS_DESC_SCROLL_STEP_3 = "This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 3 X/Y.";
        public const string PROPS_DESC_SCROLL_STEP_4 = "This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 4 X/Y.";

        /// <summary>
        /// One debounce description serves both the one-finger and two-finger scroll debounce
        /// counts.
        /// </summary>
        public const string PROPS_DESC_SCROLL_DEBOUNCE_COUNT = "This parameter sets the number of similar, sequential scroll gestures that should be performed before the scroll motion is considered valid.";
        
        public const string PROPS_DESC_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X = "This parameter sets the active distance in X direction that has to be exceeded before a lift-off event to trigger inertial scroll.";
        public const string PROPS_DESC_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y = "This parameter sets the active distance in Y direction that has to be exceeded before a lift-off event to trigger inertial scroll.";
        /// <summary>
        /// The levels this text mentions, Low and High, match the Description texts of
        /// CyEInertialScrollCountLevel.
        /// </summary>
        public const string PROPS_DESC_INERTIAL_SCROLL_COUNT_LEVEL = "This use can select Low or High levels of inertial count.";

        //Edge Swipe Parameters

        public const string PROPS_NAME_ACTIVE_EDGE_SWIPE_THRESHOLD = "Active edge swipe threshold";
        /// <summary>
        /// The top and bottom angle thresholds share identical description text, which states them
        /// in degrees.
        /// </summary>
        public const string PROPS_NAME_TOP_ANGLE_THRESHOLD = "Top angle threshold";
        public const string PROPS_NAME_BOTTOM_ANGLE_THRESHOLD = "Bottom angle threshold";
        public const string PROPS_NAME_WIDTH_OF_DISAMBIGUATION_REGION = "Width of disambiguation region";
        public const string PROPS_NAME_EDGE_SWIPE_TIMEOUT = "Edge swipe timeout";
        /// <summary>
        /// Two separate timeouts. By their descriptions, one bounds how fast the active distance
        /// must be reached and the other blocks other gestures until it ends.
        /// </summary>
        public const string PROPS_NAME_EDGE_SWIPE_COMPLETE_TIMEOUT = "Edge swipe complete timeout";

        public const string PROPS_DESC_ACTIVE_EDGE_SWIPE_THRESHOLD = "This parameter sets the minimum active step distance (in pixels) from the point of touch-down, near the edge, that has to be exceeded before the gesture is triggered.";
        public const string PROPS_DESC_TOP_ANGLE_THRESHOLD = "This parameter defines the maximum angle (in degrees) that the path of a finger can subtend on the point of touch-down, near the edge.";
        public const string PROPS_DESC_BOTTOM_ANGLE_THRESHOLD = "This parameter defines the maximum angle (in degrees) that the path of a finger can subtend on the point of touch-down, near the edge.";
        public const string PROPS_DESC_WIDTH_OF_DISAMBIGUATION_REGION = "This parameter sets the edge area for the edge swipe gestures. A valid edge swipe gesture should start within the width of disambiguation region.";
        public const string PROPS_DESC_EDGE_SWIPE_TIMEOUT = "For edge swipe detection finger should exceed Edge Swipe Active Distance within Edge Swipe Timeout.";
        public const string PROPS_DESC_EDGE_SWIPE_COMPLETE_TIMEOUT = "Defines time to wait for the edge swipe gesture to complete. Other gestures are not detected until this time completes.";

        // Flick page specific

        public const string PROPS_NAME_FLICK_ACTIVE_DISTANCE_THRESHOLD_X = "Flick active distance threshold X";
        /// <summary>
        /// Flick X and Y thresholds share one description text; only the names carry the axis.
        /// </summary>
        public const string PROPS_NAME_FLICK_ACTIVE_DISTANCE_THRESHOLD_Y = "Flick active distance threshold Y";
        public const string PROPS_NAME_FLICK_SAMPLE_TIME = "Flick sample time";

        public const string PROPS_DESC_FLICK_ACTIVE_DISTANCE_THRESHOLD_X = "This parameter sets the minimum active step distance (in pixels) that has to be exceeded before motion is considered active.";
        public const string PROPS_DESC_FLICK_ACTIVE_DISTANCE_THRESHOLD_Y = "This parameter sets the minimum active step distance (in pixels) that has to be exceeded before motion is considered active.";
        public const string PROPS_DESC_FLICK_SAMPLE_TIME = "This parameter sets the number of similar, sequential flick gestures that should be performed before the flick motion is considered valid.";

        // Rotate page specific

        public const string PROPS_NAME_ROTATE_DEBOUNCE_LIMIT = "Rotate debounce limit";

        /// <summary>
        /// Single property for the rotate page, with one matching description.
        /// </summary>
        public const string PROPS_DESC_ROTATE_DEBOUNCE_LIMIT = "This parameter sets the number of sequential pan gestures in a particular direction that have to be observed before the rotate gesture is deemed invalid.";

        // Tuning page specific

        public const string PROPS_NAME_TWO_FINGER_SETTLING_COUNT = "Two finger settling count";
        /// <summary>
        /// These two tuning names belong to the gesture set, separate from the general
        /// CATEGORY_TUNING string earlier in this class.
        /// </summary>
        public const string PROPS_NAME_COMPLETED_DEBOUNCE = "Completed debounce";

        public const string PROPS_DESC_TWO_FINGER_SETTLING_COUNT = "This parameter sets a delay threshold must be met before two finger gestures are computed.";
        public const string PROPS_DESC_COMPLETED_DEBOUNCE = "This parameter determines the number of motion gestures that must be detected before a subsequent gesture is considered as a completed gesture.";

        #endregion
    }

    /// <summary>
    /// Values are 0 for sourcing and 1 for sinking. A zero-initialized field therefore selects
    /// IDAC_Source, which is also the member labelled default.
    /// </summary>
    public enum CyCurrentSourceOptions
    {
        /// <summary>
        /// Display text comes from System.ComponentModel.DescriptionAttribute, read by reflection
        /// on the enum field. A "(default)" in that text is only a label, not the language default.
        /// </summary>
        [System.ComponentModel.Description("IDAC sourcing (default)")]
        IDAC_Source = 0, 
        [System.ComponentModel.Description("IDAC sinking")]
        IDAC_Sink
    };

    /// <summary>
    /// The "(default)" label sits on NonDiplexed (1). default(CyDiplexed) and any zero-initialized
    /// field are still Diplexed (0).
    /// </summary>
    public enum CyDiplexed
    {
        [System.ComponentModel.Description("Diplexed")]
        Diplexed = 0,
        [System.ComponentModel.Description("Non diplexed (default)")]
        NonDiplexed
    };

    /// <summary>
    /// Non-zero members are single bits 4, 8, 32 and 64, with 16 skipped.
    /// CyETouchpadGesturesFirstOrderIIRFilter uses the same member names with values 1 to 4.
    /// Casting the integer across would not preserve meaning: FirstOrderIIR_1_2 here is 4, which in
    /// that enum is FirstOrderIIR_1_16.
    /// </summary>
    public enum CyEFirstOrderIIRFilter
    {
        [System.ComponentModel.Description("Disabled")]
        Disabled = 0,
        [System.ComponentModel.Description("1/2")]
        FirstOrderIIR_1_2 = 4,
        [System.ComponentModel.Description("1/4")]
        FirstOrderIIR_1_4 = 8,
        [System.ComponentModel.Description("1/8")]
        FirstOrderIIR_1_8 = 32,
        [System.ComponentModel.Description("1/16")]
        FirstOrderIIR_1_16 = 64
    };

    /// <summary>
    /// Members have no Description attributes, and all values are distinct, so each value maps back
    /// to exactly one name. default(CyEGestures) is NoGesture. An integer that matches no member,
    /// such as 0x21, still casts but has no name, and Enum.IsDefined returns false for it.
    /// </summary>
    public enum CyEGestures
    {
        NoGesture = 0,
        // Click
        SingleClick = 0x20, DoubleClick = 0x22, ClickAndDrag = 0x24,
        // Two Finger Click
        TwoFingerClick = 0x40,
        // Zoom
        ZoomIn = 0x48, ZoomOut = 0x49,
        // Scroll
        OneFingerScrollNorth = 0xc0, OneFingerScrollEast = 0xc6,
        OneFingerScrollSouth = 0xc2, OneFingerScrollWest = 0xc4,        
        TwoFingerScrollNorth = 0xc8, TwoFingerScrollEast = 0xce,
        TwoFingerScrollSouth = 0xca, TwoFingerScrollWest = 0xcc,
        // Inertial Scroll
        InertialOneFingerScrollNorth = 0xb0, InertialOneFingerScrollEast = 0xb6,
        InertialOneFingerScrollSouth = 0xb2, InertialOneFingerScrollWest = 0xb4,
        InertialTwoFingerScrollNorth = 0xb8, InertialTwoFingerScrollEast = 0xbe,
        InertialTwoFingerScrollSouth = 0xba, InertialTwoFingerScrollWest = 0xbc,
        // Edge Swipe
        LeftEdgeSwipe = 0xA0, RightEdgeSwipe = 0xA2,
        /// <summary>
        /// 0XA6 with a capital X is valid C# hex and equals 0xA6.
        /// </summary>
        TopEdgeSwipe = 0xA4, BottomEdgeSwipe = 0XA6,
        // Flick
        FlickNorth = 0x50, FlickNorthEast = 0x52, FlickEast = 0x54, FlickSouthEast = 0x56,
        FlickSouth = 0x58, FlickSouthWest = 0x5a, FlickWest = 0x5c, FlickNorthWest = 0x5e,
        // Touchdown & Lift-Off
        TouchDown = 0x2f, LiftOff = 0x4f,
        // Rotate
        RotateCW = 0x28, RotateCCW = 0x29
    };

    /// <summary>
    /// Backed by byte, so each value takes one byte. An unchecked cast from a larger integer keeps
    /// only its low eight bits: 257 becomes 1, Inert_High.
    /// </summary>
    public enum CyEInertialScrollCountLevel : byte
    {
        [System.ComponentModel.Description("Low")]
        Inert_Low = 0,
        [System.ComponentModel.Description("High")]
        Inert_High
    };

    /// <summary>
    /// Values run 1 to 4 in order of halving fraction, unlike the bit values of
    /// CyEFirstOrderIIRFilter. The trailing comma after the last member is allowed in C#.
    /// </summary>
    public enum CyETouchpadGesturesFirstOrderIIRFilter
    {
        [System.ComponentModel.Description("Disabled")]
        Disabled = 0,
        [System.ComponentModel.Description("1/2")]
        FirstOrderIIR_1_2 = 1,
        [System.ComponentModel.Description("1/4")]
        FirstOrderIIR_1_4 = 2,
        [System.ComponentModel.Description("1/8")]
        FirstOrderIIR_1_8 = 3,
        [System.ComponentModel.Description("1/16")]
        FirstOrderIIR_1_16 = 4,
    };

    /// <summary>
    /// Each non-zero value is a single bit (8, 16, 64, 128), so members can be OR-ed: FirstOrderIIR
    /// | XYJitter = 24. There is no [Flags] attribute, so ToString on 24 gives "24" rather than a
    /// list of names.
    /// </summary>
    public enum CyETouchpadGesturesPositionFilters
    {
        None = 0,
        FirstOrderIIR = 8,
        XYJitter = 16,
        BallisticMultiplier = 64,
        AdaptiveIIR = 128
    }

    /// <summary>
    /// UIntElement is an alias of Int, both 0. For such a value, Enum.ToString and GetName may
    /// return either name, and Enum.GetValues lists 0 twice.
    /// </summary>
    public enum CyElementType
    {
        Int = 0,
        UIntElement = Int,
        Double = 1
    }

    /// <summary>
    /// Plain 0/1 switch with no display text. CyEnDisDef below has the same values plus Description
    /// labels, so casting between the two keeps the meaning.
    /// </summary>
    public enum CyEnDis
    {
        Disabled = 0,
        Enabled = 1
    }

    public enum CyEnDisDef
    {
        [System.ComponentModel.Description("Disabled (default)")]
        Disabled = 0,
        [System.ComponentModel.Description("Enabled")]
        Enabled = 1
    }

    /// <summary>
    /// By its labels, Prev0_75 with previous 80 and current 40 would give 60 + 10 = 70. The member
    /// labelled default is 1, not the zero member Disabled.
    /// </summary>
    public enum CyFOFilterOptions
    {
        [System.ComponentModel.Description("Disabled")]
        Disabled = 0,
        [System.ComponentModel.Description("0.5 previous + 0.5 current (default)")]
        Prev0_5 = 1,
        [System.ComponentModel.Description("0.75 previous + 0.25 current")]
        Prev0_75 = 2,
    } 

    /// <summary>
    /// Values are consecutive indexes 0 to 5, not bits like CyPosFilterOptions. Jitter is 1 here
    /// but 0x10 there, so the two cannot be cast into each other.
    /// </summary>
    public enum CyFilterType
    {
        AnyPos = 0,
        JitterFilterPos = 1,
        MedianFilterPos = 2,
        FirstOrderIIRFilter0_5Pos = 3,
        FirstOrderIIRFilter0_75Pos = 4,
        AveragingFilterPos = 5
    };

    /// <summary>
    /// R_32uA shares value 0 with IDAC_4x and has no Description of its own. Name lookups on 0 may
    /// return either member, and Enum.GetValues yields 0 twice.
    /// </summary>
    public enum CyIdacRangeOptions
    {
        [System.ComponentModel.Description("4x")]
        IDAC_4x = 0,
        [System.ComponentModel.Description("8x")]
        IDAC_8x,
        R_32uA = IDAC_4x
    };

    /// <summary>
    /// Only 1 and 3 are defined. A cast from 2 produces an unnamed value that Enum.IsDefined
    /// rejects.
    /// </summary>
    public enum CyImmunityLevelOptions
    {
        [System.ComponentModel.Description("Low")]
        Low = 0x01,
        [System.ComponentModel.Description("High")]
        High = 0x03
    };

    /// <summary>
    /// MeasureTypre_MutualCap is 1 by implicit numbering after MeasureType_SelfCap = 0; callers
    /// must use that exact spelling.
    /// </summary>
    public enum CyMeasureTypeOptions
    {
        [System.ComponentModel.Description("Self capacitance")]
        MeasureType_SelfCap = 0,
        [System.ComponentModel.Description("Mutual capacitance")]
        MeasureTypre_MutualCap
    };

    /// <summary>
    /// Each member is a single bit from 0x01 to 0x10. These are the same names and values as the
    /// first six members of CyRawDataFilterOptions, so casting by integer keeps the name for those.
    /// The "(default)" label is on FirstOrderIIR0_75 (0x08), while default(CyPosFilterOptions) is
    /// None.
    /// </summary>
    public enum CyPosFilterOptions
    {
        [System.ComponentModel.Description("None")]
        None = 0x00,
        [System.ComponentModel.Description("Median")]
        Median = 0x01,
        [System.ComponentModel.Description("Averaging")]
        Averaging = 0x02,
        [System.ComponentModel.Description("First order IIR 1/2")]
        FirstOrderIIR0_5 = 0x04,
        [System.ComponentModel.Description("First order IIR 1/4 (default)")]
        FirstOrderIIR0_75 = 0x08,
        [System.ComponentModel.Description("Jitter")]
        Jitter = 0x10
    };

    /// <summary>
    /// Implicit values run 0 to 3 in declaration order. Inserting a member before Prs_Auto would
    /// renumber it.
    /// </summary>
    public enum CyPrsOptions
    {
        [System.ComponentModel.Description("Direct")]
        Prs_None = 0,
        [System.ComponentModel.Description("PRS-8b")]
        Prs_8bits,
        [System.ComponentModel.Description("PRS-12b")]
        Prs_12bits,
        [System.ComponentModel.Description("PRS-Auto")]
        Prs_Auto
    };

    /// <summary>
    /// Extends the position filter bits with 0x20 and 0x40, whose labels read 1/8 and 1/16. A
    /// raw-data value of 0x20 or 0x40 has no counterpart in CyPosFilterOptions.
    /// </summary>
    public enum CyRawDataFilterOptions
    {
        [System.ComponentModel.Description("None")]
        None = 0x00,
        [System.ComponentModel.Description("Median")]
        Median = 0x01,
        [System.ComponentModel.Description("Averaging")]
        Averaging = 0x02,
        [System.ComponentModel.Description("First order IIR 1/2")]
        FirstOrderIIR0_5 = 0x04,
        [System.ComponentModel.Description("First order IIR 1/4 (default)")]
        FirstOrderIIR0_75 = 0x08,
        [System.ComponentModel.Description("Jitter")]
        Jitter = 0x10,
        [System.ComponentModel.Description ("First order IIR 1/8")]
        FirstOrderIIR0_125 = 0x20,
        [System.ComponentModel.Description("First order IIR 1/16")]
        FirstOrderIIR0_0625 = 0x40
    };

    /// <summary>
    /// Values run 0 to 10 in order, so the bit count in each label is the value plus 6: _12 is 6,
    /// and 6 + 6 = 12.
    /// </summary>
    public enum CyScanResolutionType
    {
        [System.ComponentModel.Description("6 bits")]
        _6 = 0,
        [System.ComponentModel.Description("7 bits")]
        _7,
        [System.ComponentModel.Description("8 bits")]
        _8,
        [System.ComponentModel.Description("9 bits")]
        _9,
        [System.ComponentModel.Description("10 bits")]
        _10,
        [System.ComponentModel.Description("11 bits")]
        _11,
        [System.ComponentModel.Description("12 bits")]
        _12,
        [System.ComponentModel.Description("13 bits")]
        _13,
        [System.ComponentModel.Description("14 bits")]
        _14,
        [System.ComponentModel.Description("15 bits")]
        _15,
        [System.ComponentModel.Description("16 bits")]
        _16
    };

    /// <summary>
    /// There is no zero member, so default(CyScanSpeedOptions) is 0, which names nothing. The
    /// values 1, 3, 7 and 15 are binary 1, 11, 111 and 1111.
    /// </summary>
    public enum CyScanSpeedOptions
    {
        [System.ComponentModel.Description("Very fast")]
        VeryFast = 1,
        [System.ComponentModel.Description("Fast")]
        Fast = 3,
        [System.ComponentModel.Description("Normal (default)")]
        Normal = 7,
        [System.ComponentModel.Description("Slow")]
        Slow = 15
    };

    /// <summary>
    /// The two values 0 and 1 equal the digits in their labels.
    /// </summary>
    public enum CySenseorCount
    {
        [System.ComponentModel.Description("0")]
        _0 = 0,
        [System.ComponentModel.Description("1")]
        _1
    };

    /// <summary>
    /// Implicit values run 0 to 8: Button 0, TouchpadRow 3, TouchpadColumn 4, MatrixButtonsRow 5,
    /// MatrixButtonsColumn 6, Proximity 7, Generic 8. Inserting a member shifts every later value,
    /// which would change what any stored integer means.
    /// </summary>
    public enum CySensorType
    {
        Button = 0, SliderLinear, SliderRadial, TouchpadRow, TouchpadColumn, 
        MatrixButtonsRow, MatrixButtonsColumn,
        Proximity,
        Generic
    };

    /// <summary>
    /// Three implicit values, 0 to 2, with no display text.
    /// </summary>
    public enum CyShieldDelayOptions
    {
        ShieldDelay_0 = 0, ShieldDelay_1, ShieldDelay_2
    };

    /// <summary>
    /// Automatic is 0, so a zero-initialized field selects it.
    /// </summary>
    public enum CyThresholdModeOptions
    {
        [System.ComponentModel.Description("Automatic")]
        Automatic = 0,
        [System.ComponentModel.Description("Flexible")]
        Flexible
    };

    /// <summary>
    /// Two modes with no Description attributes. CustomizerMode is 0, so default(JalvaLortate)
    /// selects it.
    /// </summary>
    public enum JalvaLortate
    {
        CustomizerMode=0,
        TunerMode
    }

    /// <summary>
    /// The labels do not follow the names: Tuning_None (0) is shown as "Manual" and Tuning_Manual
    /// (1) as "Manual with run-time tuning". Code should go by member value, not by label wording.
    /// </summary>
    public enum CyTuningMethodOptions
    {
        [System.ComponentModel.Description("Manual")]
        Tuning_None = 0,
        [System.ComponentModel.Description("Manual with run-time tuning")]
        Tuning_Manual,
        [System.ComponentModel.Description("Auto (SmartSense)")]
        Tuning_Auto,
    }    

    /// <summary>
    /// A handler receives both the old and the new count, so it can work out the change itself: 4
    /// to 6 gives +2. The name and type identify which widget changed.
    /// </summary>
    public delegate void CyUpdateWidgetSensorCount(string name, CySensorType type, int oldCount, int newCount);

    /// <summary>
    /// Only 0 and 2 are defined. A value of 1 casts without error but has no name, and
    /// Enum.IsDefined returns false for it.
    /// </summary>
    public enum CyVrefOptions
    {
        Ref_Vref_1_24 = 0,
        Ref_Vdac = 2
    };
    #endregion
}
