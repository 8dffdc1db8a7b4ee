/*
 * Holds the fixed English display text for component, tab, category and property labels, the
 * numeric priority paired with each category, and two lookup methods that turn a widget's sensing
 * mode, widget type and electrode kind into a label or base name. Labels come either from string
 * constants here or from the Resources class. Gesture views pair each gesture's resource text with
 * its image and are built once, when the type is first initialized. Nothing here holds mutable
 * state, so the methods can be called in any order.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde.Controls;

namespace CapSense
{
    /// <summary>
    /// The const members are compiled into every caller as literal values, so a caller in another
    /// assembly keeps the old text or number until it is rebuilt. The readonly gesture views, by
    /// contrast, are real fields created once by the type initializer and shared by all callers.
    /// </summary>
    public static class CyTextConst
    {
        /// <summary>
        /// INSTANCE_NAME_CAPSENSE and COMP_NAME_CAPSENSE hold the same text, as do
        /// INSTANCE_NAME_CAPSENSE_ADC and COMP_NAME_CAPSENSE_ADC. A string comparison therefore
        /// cannot tell which of the two constants produced a value.
        /// </summary>
        public const string INSTANCE_NAME_CAPSENSE      = "CapSense";
        public const string INSTANCE_NAME_ADC           = "ADC";
        /// <summary>
        /// The inductive-sensing instance name is "IndSense", the same text as COMP_NAME_INDSENSE,
        /// not a derivation of the ISX suffix in the constant's name.
        /// </summary>
        public const string INSTANCE_NAME_ISX           = "IndSense";
        public const string INSTANCE_NAME_CAPSENSE_ADC  = "CapSense_ADC";    
        
        /// <summary>
        /// Component names kept apart from the instance names above, so that either set can change
        /// without touching the other.
        /// </summary>
        public const string COMP_NAME_CAPSENSE          = "CapSense";
        public const string COMP_NAME_CAPSENSE_ADC      = "CapSense_ADC";
        /// <summary>
        /// "ADC_CSD" differs from COMP_NAME_CAPSENSE_ADC ("CapSense_ADC"). Code matching component
        /// names must pick the right one of the two.
        /// </summary>
        public const string COMP_NAME_CAPSENSE_ADC_CSD  = "ADC_CSD";
        public const string COMP_NAME_INDSENSE          = "IndSense";

        /// <summary>
        /// Name used for a placeholder widget. Any real widget given this exact text would be
        /// indistinguishable from it by name.
        /// </summary>
        public const string DUMMY_WIDGET_NAME           = "DummyWidget";

        /// <summary>
        /// Tab captions. TAB_NAME_ADC has the same text as INSTANCE_NAME_ADC, so the two are equal
        /// if compared as strings.
        /// </summary>
        public const string TAB_NAME_BASIC              = "Basic";
        public const string TAB_NAME_ADVANCED           = "Advanced";
        public const string TAB_NAME_GESTURES           = "Gestures";
        public const string TAB_NAME_ADC                = "ADC";
        /// <summary>
        /// The caption contains a hyphen ("Built-in"), so any lookup by tab text must match it
        /// exactly.
        /// </summary>
        public const string TAB_NAME_BUILTIN            = "Built-in";

        /// <summary>
        /// Each filter follows the WinForms FileDialog.Filter format of description|pattern pairs
        /// joined by '|'. Every string here has two pairs, the typed files and "*.*", giving three
        /// '|' characters; an even count would break the pairing and the dialog would reject the
        /// filter.
        /// </summary>
        public const string FILEDIALOG_FILTER_XML       = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        public const string FILEDIALOG_FILTER_PDF       = "PDF files (*.pdf)|*.pdf|All files (*.*)|*.*";
        public const string FILEDIALOG_FILTER_RTF       = "RTF files (*.rtf)|*.rtf|All files (*.*)|*.*";

        /// <summary>
        /// Widget-parameter category headings. Each CATEGORY_X has a PRIORITY_X with the same
        /// suffix further down, so adding or renaming a category means doing the same to its
        /// priority.
        /// </summary>
        public const string CATEGORY_GENERAL            = "Widget General Parameters";
        public const string CATEGORY_HARDWARE           = "Widget Hardware Parameters";
        public const string CATEGORY_THRESHOLD          = "Widget Threshold Parameters";
        public const string CATEGORY_FILTER             = "Position Filter Parameters";
        public const string CATEGORY_AIIR               = "Adaptive IIR Filter Parameters";
        public const string CATEGORY_BALLISTIC_MULTIPLIER = "Ballistic Multiplier Parameters";
        public const string CATEGORY_CENTROID           = "Centroid Parameters";
        public const string CATEGORY_SENSOR             = "Sensor Parameters";
        /// <summary>
        /// The slash is part of the heading text, not a separator.
        /// </summary>
        public const string CATEGORY_GANGING            = "Sensor Connections / Ganging";

        /// <summary>
        /// Gesture category headings. CLICK and ZOOM carry no finger-count prefix, while the
        /// scroll, flick, rotate and edge-swipe headings use the F1/F2 prefixes that match their
        /// text ("One-finger" or "Two-finger").
        /// </summary>
        public const string CATEGORY_CLICK              = "Click";
        public const string CATEGORY_ZOOM               = "Zoom";
        public const string CATEGORY_F1_SCROLL          = "One-finger Scroll";
        public const string CATEGORY_F1_SCROLL_INT      = "One-finger Scroll Inertial";
        public const string CATEGORY_F2_SCROLL          = "Two-finger Scroll";
        public const string CATEGORY_F2_SCROLL_INT      = "Two-finger Scroll Inertial";
        public const string CATEGORY_F1_FLICK           = "One-finger Flicks";
        public const string CATEGORY_F1_ROTATE          = "Rotate";
        public const string CATEGORY_F1_EDGE_SWIPE      = "One-finger Edge Swipe";

        /// <summary>
        /// Widget-parameter priorities fall by exactly one in the same order as the category
        /// headings, from 0x18 for general down to 0x10 for ganging. A new category placed between
        /// two of them needs the neighbours renumbered to keep all values distinct.
        /// </summary>
        public const int PRIORITY_GENERAL               = 0x18;
        public const int PRIORITY_HARDWARE              = 0x17;
        public const int PRIORITY_THRESHOLD             = 0x16;
        public const int PRIORITY_FILTER                = 0x15;
        public const int PRIORITY_AIIR                  = 0x14;
        public const int PRIORITY_BALLISTIC_MULTIPLIER  = 0x13;
        public const int PRIORITY_CENTROID              = 0x12;
        public const int PRIORITY_SENSOR                = 0x11;
        public const int PRIORITY_GANGING               = 0x10;

        /// <summary>
        /// Gesture priorities run from 0x9 down to 0x0 and all sit below the smallest
        /// widget-parameter priority, 0x10, so the two groups never share or interleave values. No
        /// constant here uses 0x8, the value between Click (0x9) and Zoom (0x7).
        /// </summary>
        public const int PRIORITY_CLICK                 = 0x9;
        public const int PRIORITY_ZOOM                  = 0x7;
        public const int PRIORITY_F1_SCROLL             = 0x6;
        public const int PRIORITY_F1_SCROLL_INT         = 0x5;
        public const int PRIORITY_F2_SCROLL             = 0x4;
        public const int PRIORITY_F2_SCROLL_INT         = 0x3;
        public const int PRIORITY_F1_FLICK              = 0x2;
        public const int PRIORITY_F1_ROTATE             = 0x1;
        /// <summary>
        /// Edge swipe has the lowest value, 0x0. A category ranked below it would need a negative
        /// value or a shift of every gesture priority.
        /// </summary>
        public const int PRIORITY_F1_EDGE_SWIPE         = 0x0;

        /// <summary>
        /// Property display labels. Units in parentheses, such as "(pF)", "(kHz)" and "(ms)", are
        /// part of the text, so a lookup keyed on these strings must include them.
        /// </summary>
        public const string PROPS_FINGER_CAP            = "Finger capacitance (pF)";
        public const string PROPS_DIPLEXING             = "Diplexing";
        /// <summary>
        /// PROPS_MAX_POS is the single-axis label, and the X and Y variants label the two axes
        /// separately; the three texts differ, so each needs its own key.
        /// </summary>
        public const string PROPS_MAX_POS               = "Maximum position";
        public const string PROPS_MAX_X_POS             = "Maximum X-Axis position";
        public const string PROPS_MAX_Y_POS             = "Maximum Y-Axis position";

        /// <summary>
        /// Labels for the position filter on/off choice and for multiphase Tx.
        /// </summary>
        public const string PROPS_POSITION_FILTER       = "Position filter";
        public const string PROPS_MULTIPHASE_TX         = "Multiphase Tx";
        
        /// <summary>
        /// Each configured frequency has an "Actual" counterpart with its own label, so requested
        /// and achieved values can be shown side by side. The PRS pair splits the actual value into
        /// a maximum and an average.
        /// </summary>
        public const string PROPS_SENSE_CLOCK_FREQ                  = "Sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_SENSE_CLOCK_FREQ           = "Actual sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_MAX_PRS_SENSE_CLOCK_FREQ   = "Actual maximum sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_AVG_PRS_SENSE_CLOCK_FREQ   = "Actual average sense clock frequency (kHz)";

        /// <summary>
        /// Column and row variants of the sense clock, each with its own requested and actual
        /// label, for widgets that clock the two axes separately.
        /// </summary>
        public const string PROPS_COL_SENSE_CLOCK_FREQ              = "Column sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_COL_SENSE_CLOCK_FREQ       = "Actual column sense clock frequency (kHz)";
        public const string PROPS_ROW_SENSE_CLOCK_FREQ              = "Row sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_ROW_SENSE_CLOCK_FREQ       = "Actual row sense clock frequency (kHz)";

        /// <summary>
        /// The CSX constants say "Tx" and the ISX constants say "Lx". Both are in kHz and each has
        /// an "Actual" counterpart.
        /// </summary>
        public const string PROPS_CSX_TX_CLOCK_FREQ                 = "Tx clock frequency (kHz)";
        public const string PROPS_ISX_TX_CLOCK_FREQ                 = "Lx clock frequency (kHz)";
        public const string PROPS_ACTUAL_CSX_TX_CLOCK_FREQ          = "Actual Tx clock frequency (kHz)";
        public const string PROPS_ACTUAL_ISX_TX_CLOCK_FREQ          = "Actual Lx clock frequency (kHz)";

        /// <summary>
        /// Labels for scan resolution, sub-conversion count and the modulator IDAC.
        /// </summary>
        public const string PROPS_SCAN_RESOLUTION       = "Scan resolution";
        public const string PROPS_NUM_CONVERSIONS       = "Number of sub-conversions";
        public const string PROPS_IDAC_MOD              = "Modulator IDAC";
        /// <summary>
        /// Column and row versions of the modulator IDAC label, parallel to the column and row
        /// sense clock labels.
        /// </summary>
        public const string PROPS_COL_IDAC_MOD          = "Column modulator IDAC";
        public const string PROPS_ROW_IDAC_MOD          = "Row modulator IDAC";
        /// <summary>
        /// PROPS_WIDGET_SCAN_TIME has the same text as PROPS_SENSOR_SCAN_TIME, so the widget-level
        /// and sensor-level scan times look identical when shown.
        /// </summary>
        public const string PROPS_WIDGET_SCAN_TIME      = "Scan time (ms)";

        /// <summary>
        /// Threshold and debounce labels. Finger, proximity and touch thresholds are separate
        /// strings, so a widget that shows both proximity and touch keeps them apart.
        /// </summary>
        public const string PROPS_FINGER_TH             = "Finger threshold";
        public const string PROPS_PROX_TH               = "Proximity threshold";
        public const string PROPS_PROX_TOUCH_TH         = "Touch threshold";
        public const string PROPS_NOISE_TH              = "Noise threshold";
        public const string PROPS_NEG_NOISE_TH          = "Negative noise threshold";
        /// <summary>
        /// "Low baseline reset" and "Baseline reset" are distinct labels, and neither is a prefix
        /// match for the other's full text.
        /// </summary>
        public const string PROPS_LOW_BASELINE_RESET    = "Low baseline reset";
        public const string PROPS_BASELINE_RESET        = "Baseline reset";
        public const string PROPS_BASELINE_UPDATE_TH    = "Baseline update threshold";
        public const string PROPS_HYSTERESIS            = "Hysteresis";
        public const string PROPS_ON_DEBOUNCE           = "ON debounce";
        public const string PROPS_OFF_DEBOUNCE          = "OFF debounce";
        /// <summary>
        /// The ALP ON and OFF thresholds are a separate pair from the general finger threshold and
        /// hysteresis labels.
        /// </summary>
        public const string PROPS_ALP_ON_THRESHOLD      = "ALP ON threshold";
        public const string PROPS_ALP_OFF_THRESHOLD     = "ALP OFF threshold";

        /// <summary>
        /// Position filter labels. The plain IIR filter has a separate coefficient label, while the
        /// adaptive IIR settings below use their own movement-threshold and coefficient-limit
        /// labels.
        /// </summary>
        public const string PROPS_VELOCITY              = "Velocity";
        public const string PROPS_IIR_FILTER            = "IIR filter";
        public const string PROPS_IIR_FILTER_COEFF      = "IIR filter coefficient";
        public const string PROPS_MEDIAN_FILTER         = "Median filter";
        public const string PROPS_AVERAGE_FILTER        = "Average filter";
        public const string PROPS_JITTER_FILTER         = "Jitter filter";
        public const string PROPS_BALLISTIC_MULTIPLIER  = "Ballistic multiplier";
        public const string PROPS_AIIR_FILTER           = "Adaptive IIR filter";
        /// <summary>
        /// Adaptive IIR labels: three movement thresholds, then the maximum, minimum and divisor of
        /// the coefficient.
        /// </summary>
        public const string PROPS_AIIR_POS_MOVE_TH      = "Position movement threshold";
        public const string PROPS_AIIR_POS_SLOW_MOVE_TH = "Position slow movement threshold";
        public const string PROPS_AIIR_POS_FAST_MOVE_TH = "Position fast movement threshold";
        public const string PROPS_AIIR_COEFF_MAX_LIMIT  = "IIR coefficient maximum limit";
        public const string PROPS_AIIR_COEFF_MIN_LIMIT  = "IIR coefficient minimum limit";
        public const string PROPS_AIIR_COEFF_DIVISOR    = "IIR coefficient divisor";

        /// <summary>
        /// Centroid labels. The two edge-correction thresholds follow the edge correction switch.
        /// </summary>
        public const string PROPS_CENTROID_TYPE         = "Centroid type";
        public const string PROPS_CROSS_COUPLING_POS_TH = "Cross-coupling position threshold";
        public const string PROPS_EDGE_CORRECTION       = "Edge correction";
        public const string PROPS_EDGE_VIRTUAL_SNS_POS  = "Virtual sensor threshold";
        public const string PROPS_EDGE_PENULTIMATE      = "Penultimate threshold";
        /// <summary>
        /// Two-finger detection is kept with the centroid labels rather than with the gesture
        /// labels.
        /// </summary>
        public const string PROPS_TWO_FINGER_DETECTION  = "Two finger detection";
        
        /// <summary>
        /// Ballistic multiplier labels. The speed thresholds are per axis, with no single-axis
        /// variant, unlike most gesture thresholds.
        /// </summary>
        public const string PROPS_BALLISTIC_ACCELERATON_COEFF   = "Acceleration coefficient";
        public const string PROPS_BALLISTIC_SPEED_COEFF         = "Speed coefficient";
        public const string PROPS_BALLISTIC_DIVISOR_VALUE       = "Divisor value";
        public const string PROPS_BALLISTIC_SPEED_TH_X          = "X-axis speed threshold";
        public const string PROPS_BALLISTIC_SPEED_TH_Y          = "Y-axis speed threshold";

        /// <summary>
        /// Sensor-level labels. PROPS_IDACS names a group, and the three channel labels below name
        /// its entries by index 0 to 2.
        /// </summary>
        public const string PROPS_IDAC_COMP             = "Compensation IDAC";
        public const string PROPS_IDACS                 = "IDAC values";
        public const string PROPS_SELECTED_PINS         = "Selected pins";
        public const string PROPS_SENSOR_SCAN_TIME      = "Scan time (ms)";
        public const string PROPS_IDAC_VALUE            = "IDAC value";
        /// <summary>
        /// The channel labels carry only an index, with no "IDAC" word, so they rely on their
        /// parent label for context.
        /// </summary>
        public const string PROPS_IDAC0                 = "Channel 0";
        public const string PROPS_IDAC1                 = "Channel 1";
        public const string PROPS_IDAC2                 = "Channel 2";

        /// <summary>
        /// Click gesture labels. One-finger and two-finger touch durations are told apart only by
        /// the "One-finger"/"Two-finger" prefix in the text, while the displacement and interval
        /// labels have no finger count.
        /// </summary>
        public const string PROPS_F1_Click_XMaxPosDisplacement  = "Maximum X-axis position displacement";
        public const string PROPS_F1_Click_YMaxPosDisplacement  = "Maximum Y-axis position displacement";
        public const string PROPS_F1_Click_MaxPosDisplacement   = "Maximum position displacement";
        public const string PROPS_F1_Click_MaxRadius            = "Maximum radius for the second click";
        public const string PROPS_F1_Click_MaxDisplacement      = "Maximum displacement for the second click";
        public const string PROPS_F1_Click_MinTouchInterval     = "Minimum interval between touches (ms)";
        public const string PROPS_F1_Click_MaxTouchInterval     = "Maximum interval between touches (ms)";
        public const string PROPS_F1_Click_MinTouchDuration     = "One-finger minimum touch duration (ms)";
        public const string PROPS_F1_Click_MaxTouchDuration     = "One-finger maximum touch duration (ms)";
        public const string PROPS_F2_Click_MinTouchDuration     = "Two-finger minimum touch duration (ms)";
        public const string PROPS_F2_Click_MaxTouchDuration     = "Two-finger maximum touch duration (ms)";

        /// <summary>
        /// One-finger scroll has four numbered steps. Each step has X-axis, Y-axis and single-axis
        /// position thresholds plus a scroll step, so adding a fifth step means adding four labels.
        /// </summary>
        public const string PROPS_F1_Scroll_Debounce            = "Debounce";
        public const string PROPS_F1_Scroll_XPosThreshold1      = "X-axis position threshold 1";
        public const string PROPS_F1_Scroll_YPosThreshold1      = "Y-axis position threshold 1";
        public const string PROPS_F1_Scroll_PosThreshold1       = "Position threshold 1";
        public const string PROPS_F1_Scroll_ScrollStep1         = "Scroll step 1";
        public const string PROPS_F1_Scroll_XPosThreshold2      = "X-axis position threshold 2";
        public const string PROPS_F1_Scroll_YPosThreshold2      = "Y-axis position threshold 2";
        public const string PROPS_F1_Scroll_PosThreshold2       = "Position threshold 2";
        public const string PROPS_F1_Scroll_ScrollStep2         = "Scroll step 2";
        public const string PROPS_F1_Scroll_XPosThreshold3      = "X-axis position threshold 3";
        public const string PROPS_F1_Scroll_YPosThreshold3      = "Y-axis position threshold 3";
        public const string PROPS_F1_Scroll_PosThreshold3       = "Position threshold 3";
        public const string PROPS_F1_Scroll_ScrollStep3         = "Scroll step 3";
        public const string PROPS_F1_Scroll_XPosThreshold4      = "X-axis position threshold 4";
        public const string PROPS_F1_Scroll_YPosThreshold4      = "Y-axis position threshold 4";
        public const string PROPS_F1_Scroll_PosThreshold4       = "Position threshold 4";
        public const string PROPS_F1_Scroll_ScrollStep4         = "Scroll step 4";
        
        /// <summary>
        /// The inertial scroll uses "inertial threshold" in its text, which keeps it apart from the
        /// numbered scroll thresholds above.
        /// </summary>
        public const string PROPS_F1_ScrollInt_XPosThreshold    = "X-axis position inertial threshold";
        public const string PROPS_F1_ScrollInt_YPosThreshold    = "Y-axis position inertial threshold";
        public const string PROPS_F1_ScrollInt_PosThreshold     = "Position inertial threshold";
        public const string PROPS_F1_ScrollInt_CountLevel       = "Count level";

        /// <summary>
        /// Every two-finger scroll label has the same text as its one-finger counterpart, so only
        /// the enclosing category heading tells the two gestures apart on screen.
        /// </summary>
        public const string PROPS_F2_Scroll_Debounce            = "Debounce";
        public const string PROPS_F2_Scroll_XPosThreshold1      = "X-axis position threshold 1";
        public const string PROPS_F2_Scroll_YPosThreshold1      = "Y-axis position threshold 1";
        public const string PROPS_F2_Scroll_PosThreshold1       = "Position threshold 1";
        public const string PROPS_F2_Scroll_ScrollStep1         = "Scroll step 1";
        public const string PROPS_F2_Scroll_XPosThreshold2      = "X-axis position threshold 2";
        public const string PROPS_F2_Scroll_YPosThreshold2      = "Y-axis position threshold 2";
        public const string PROPS_F2_Scroll_PosThreshold2       = "Position threshold 2";
        public const string PROPS_F2_Scroll_ScrollStep2         = "Scroll step 2";
        public const string PROPS_F2_Scroll_XPosThreshold3      = "X-axis position threshold 3";
        public const string PROPS_F2_Scroll_YPosThreshold3      = "Y-axis position threshold 3";
        public const string PROPS_F2_Scroll_PosThreshold3       = "Position threshold 3";
        public const string PROPS_F2_Scroll_ScrollStep3         = "Scroll step 3";
        public const string PROPS_F2_Scroll_XPosThreshold4      = "X-axis position threshold 4";
        public const string PROPS_F2_Scroll_YPosThreshold4      = "Y-axis position threshold 4";
        public const string PROPS_F2_Scroll_PosThreshold4       = "Position threshold 4";
        public const string PROPS_F2_Scroll_ScrollStep4         = "Scroll step 4";

        /// <summary>
        /// The two-finger inertial labels also repeat the one-finger inertial texts exactly.
        /// </summary>
        public const string PROPS_F2_ScrollInt_XPosThreshold    = "X-axis position inertial threshold";
        public const string PROPS_F2_ScrollInt_YPosThreshold    = "Y-axis position inertial threshold";
        public const string PROPS_F2_ScrollInt_PosThreshold     = "Position inertial threshold";
        public const string PROPS_F2_ScrollInt_CountLevel       = "Count level";

        /// <summary>
        /// Flick labels. The maximum sample interval is in milliseconds, and the thresholds have X,
        /// Y and single-axis forms like the scroll labels.
        /// </summary>
        public const string PROPS_F1_Flick_XPosThreshold        = "X-axis position threshold";
        public const string PROPS_F1_Flick_YPosThreshold        = "Y-axis position threshold";
        public const string PROPS_F1_Flick_PosThreshold         = "Position threshold";
        public const string PROPS_F1_Flick_MaxSampleInterval    = "Maximum sample interval (ms)";

        /// <summary>
        /// Edge-swipe labels. "Detection time (ms)" states a unit but "Timeout interval" does not,
        /// and the two angle thresholds are in degrees.
        /// </summary>
        public const string PROPS_F1_EdgeSwipe_PosThreshold     = "Position threshold";
        public const string PROPS_F1_EdgeSwipe_DetectionTime    = "Detection time (ms)";
        public const string PROPS_F1_EdgeSwipe_TimeoutInterval  = "Timeout interval";
        public const string PROPS_F1_EdgeSwipe_TopAngleThreshold = "Top angle threshold (degrees)";
        public const string PROPS_F1_EdgeSwipe_BottomAngleThreshold = "Bottom angle threshold (degrees)";
        public const string PROPS_F1_EdgeSwipe_DisamRegionWidth = "Disambiguation region width";

        /// <summary>
        /// Zoom labels. "Debounce" here has the same text as the scroll and rotate debounce labels,
        /// so the category again carries the distinction.
        /// </summary>
        public const string PROPS_F2_Zoom_ScrollZoomDebounce    = "Scroll to zoom debounce";
        public const string PROPS_F2_Zoom_Debounce              = "Debounce";
        public const string PROPS_F2_Zoom_XPosThreshold         = "X-axis position threshold";
        public const string PROPS_F2_Zoom_YPosThreshold         = "Y-axis position threshold";
        public const string PROPS_F2_Zoom_PosThreshold          = "Position threshold";

		/// <summary>
		/// Rotate has only a debounce and a position threshold, both with texts shared by other
		/// gestures.
		/// </summary>
		public const string PROPS_F1_Rotate_RotateDebounce      = "Debounce";
		public const string PROPS_F1_Rotate_PosThreshold        = "Position threshold";

        /// <summary>
        /// Picks the label for one electrode group of a widget, first by the widget's Mode, then by
        /// Type or by the electrode kind. It returns an empty string, a Resources label, or throws
        /// ArgumentException for combinations it does not handle. For example, a dual CSX widget
        /// asked for Row gets Resources.SensingElementTx.
        /// </summary>
        public static string GetSensingElementLabel(CyWidget widget, CyEElectrodeKind kind)
        {
            // A widget that is not dual only gets a label for its Column kind; every other kind
            // yields an empty string before Mode is read. For example, a non-dual CSD Button asked
            // for Row returns "".
            if (!widget.IsDual && kind != CyEElectrodeKind.Column)
            {
                // Returning empty rather than throwing lets callers hide the label for the group a
                // non-dual widget does not show.
                return string.Empty;
            }
            // Past the guard, the widget is either dual or the kind is Column. An unhandled Mode
            // falls to the default case and throws.
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    // For buttons, sliders and proximity the kind is never checked, so a dual
                    // Button asked for Row still gets the buttons label.
                    switch (widget.Type)
                    {
                        case CyEWidgetType.Button:
                            return Resources.SensingElementButtons;

                        // Linear and radial sliders share the segments label.
                        case CyEWidgetType.LinearSlider:
                        case CyEWidgetType.RadialSlider:
                            return Resources.SensingElementSegments;

                        case CyEWidgetType.Proximity:
                            return Resources.SensingElementProximity;

                        // Only matrix buttons and touchpads split the label by kind into columns
                        // and rows. Any other kind throws here rather than falling back.
                        case CyEWidgetType.MatrixButtons:
                        case CyEWidgetType.Touchpad:
                            switch (kind)
                            {
                                case CyEElectrodeKind.Column:
                                    return Resources.SensingElementColumns;

                                case CyEElectrodeKind.Row:
                                    return Resources.SensingElementRows;

                                default:
                                    // The message names Touchpad even when the widget is
                                    // MatrixButtons, because both share this branch.
                                    throw new ArgumentException("GetSensingElementLabel Touchpad kind");
                            }

                        default:
                            // Any CSD widget type not listed above throws, so a new widget type
                            // must be added here before it reaches this method in CSD mode.
                            throw new ArgumentException("GetSensingElementLabel CSD type");
                    }

                // In CSX mode the widget type is ignored: Column maps to Rx and Row to Tx for
                // every type, and any other kind throws.
                case CyESensingMode.CSX:
                    switch (kind)
                    {
                        case CyEElectrodeKind.Column:
                            return Resources.SensingElementRx;

                        case CyEElectrodeKind.Row:
                            return Resources.SensingElementTx;

                        default:
                            throw new ArgumentException("GetSensingElementLabel CSX kind");
                    }

                // ISX maps Column to Rx and Row to Lx, the same Rx label as CSX but Lx in place of
                // Tx.
                case CyESensingMode.ISX:
                    switch (kind)
                    {
                        case CyEElectrodeKind.Column:
                            return Resources.SensingElementRx;

                        case CyEElectrodeKind.Row:
                            return Resources.SensingElementLx;

                        // Unlike the CSD and CSX branches, an unlisted kind in ISX mode returns
                        // the proximity label instead of throwing.
                        default:
                            return Resources.SensingElementProximity;
                    }

                default:
                    // Reached only for a Mode other than CSD, CSX or ISX.
                    throw new ArgumentException("GetSensingElementLabel mode");
            }
        }
        /// <summary>
        /// Maps a widget type to a fixed base-name string that matches the enum member's
        /// identifier, for example RadialSlider to "RadialSlider". Any type not listed yields an
        /// empty string, never an exception.
        /// </summary>
        public static string GetWidgetBaseName(CyEWidgetType widgetType)
        {
            // Uses literal strings rather than widgetType.ToString(), so renaming an enum member
            // does not change the base name produced here.
            switch (widgetType)
            {
                case CyEWidgetType.Button:
                    return "Button";

                case CyEWidgetType.LinearSlider:
                    return "LinearSlider";

                case CyEWidgetType.RadialSlider:
                    return "RadialSlider";

                case CyEWidgetType.MatrixButtons:
                    return "MatrixButtons";

                case CyEWidgetType.Touchpad:
                    return "Touchpad";

                case CyEWidgetType.Proximity:
                    return "Proximity";

                // An empty result is the only signal of an unknown type, so callers that build
                // names from it must check for "".
                default:
                    return string.Empty;
            }
        }
        #region Gesture resources and images

        /// <summary>
        /// One finger single click
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_SINGLE_CLICK =
            new CyGestureView(GestureResources.OneFingerSingleClick, GestureImages.OneFingerSingleClick);
        /// <summary>
        /// One finger double click
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_DOUBLE_CLICK = 
            new CyGestureView(GestureResources.OneFingerDoubleClick, GestureImages.OneFingerDoubleClick);
        /// <summary>
        /// One finger click drag
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_CLICK_AND_DRAG =
            new CyGestureView(GestureResources.OneFingerClickDrag, GestureImages.OneFingerClickDrag);
        /// <summary>
        /// One finger touch down
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_TOUCH_DOWN = 
            new CyGestureView(GestureResources.OneFingerTouchDown, GestureImages.OneFingerTouchdown);
        /// <summary>
        /// One finger lift off
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_LIFT_OFF = 
            new CyGestureView(GestureResources.OneFingerLiftOff, GestureImages.OneFingerLiftOff);
        /// <summary>
        /// Two finger single click
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_SINGLE_CLICK = 
            new CyGestureView(GestureResources.TwoFingerSingleClick, GestureImages.TwoFingerSingleClick);
        /// <summary>
        /// Two finger double click
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_DOUBLE_CLICK = 
            new CyGestureView(GestureResources.TwoFingerDoubleClick, GestureImages.TwoFingerDoubleClick);
        /// <summary>
        /// Two finger click drag
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_CLICK_AND_DRAG =
            new CyGestureView(GestureResources.TwoFingerClickDrag, GestureImages.TwoFingerClickDrag);
        /// <summary>
        /// Two finger touch down
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_TOUCH_DOWN =
            new CyGestureView(GestureResources.TwoFingerTouchDown, GestureImages.TwoFingerTouchdown);
        /// <summary>
        /// Two finger lift off
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_LIFT_OFF =
            new CyGestureView(GestureResources.TwoFingerLiftOff, GestureImages.TwoFingerLiftOff);

        /// <summary>
        /// One finger scroll left
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_LEFT = 
            new CyGestureView(GestureResources.OneFingerScrollLeft, GestureImages.OneFingerScrollLeft);
        /// <summary>
        /// One finger scroll right
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_RIGHT =
            new CyGestureView(GestureResources.OneFingerScrollRight, GestureImages.OneFingerScrollRight);
        /// <summary>
        /// One finger scroll up
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_UP =
            new CyGestureView(GestureResources.OneFingerScrollUp, GestureImages.OneFingerScrollUp);
        /// <summary>
        /// One finger scroll down
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_DOWN =
            new CyGestureView(GestureResources.OneFingerScrollDown, GestureImages.OneFingerScrollDown);
        /// <summary>
        /// One finger scroll inertial left
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_INT_LEFT =
            new CyGestureView(GestureResources.OneFingerScrollInertialLeft, GestureImages.OneFingerScrollInertialLeft);
        /// <summary>
        /// One finger scroll inertial right
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_INT_RIGHT =
            new CyGestureView(GestureResources.OneFingerScrollInertialRight, GestureImages.OneFingerScrollInertialRight);
        /// <summary>
        /// One finger scroll inertial up
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_INT_UP =
            new CyGestureView(GestureResources.OneFingerScrollInertialUp, GestureImages.OneFingerScrollInertialUp);
        /// <summary>
        /// One finger scroll inertial down
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_INT_DOWN =
            new CyGestureView(GestureResources.OneFingerScrollInertialDown, GestureImages.OneFingerScrollInertialDown);

        /// <summary>
        /// Two finger scroll left
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_LEFT = 
            new CyGestureView(GestureResources.TwoFingerScrollLeft, GestureImages.TwoFingerScrollLeft);
        /// <summary>
        /// Two finger scroll right
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_RIGHT =
            new CyGestureView(GestureResources.TwoFingerScrollRight, GestureImages.TwoFingerScrollRight);
        /// <summary>
        /// Two finger scroll up
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_UP =
            new CyGestureView(GestureResources.TwoFingerScrollUp, GestureImages.TwoFingerScrollUp);
        /// <summary>
        /// Two finger scroll down
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_DOWN =
            new CyGestureView(GestureResources.TwoFingerScrollDown, GestureImages.TwoFingerScrollDown);
        /// <summary>
        /// Two finger scroll inertial left
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_INT_LEFT =
            new CyGestureView(GestureResources.TwoFingerScrollInertialLeft, GestureImages.TwoFingerScrollInertialLeft);
        /// <summary>
        /// Two finger scroll inertial right
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_INT_RIGHT =
            new CyGestureView(GestureResources.TwoFingerScrollInertialRight, GestureImages.TwoFingerScrollInertialRight);
        /// <summary>
        /// Two finger scroll inertial up
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_INT_UP =
            new CyGestureView(GestureResources.TwoFingerScrollInertialUp, GestureImages.TwoFingerScrollInertialUp);
        /// <summary>
        /// Two finger scroll inertial down
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_INT_DOWN =
            new CyGestureView(GestureResources.TwoFingerScrollInertialDown, GestureImages.TwoFingerScrollInertialDown);

        /// <summary>
        /// One finger flick left
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_LEFT =
            new CyGestureView(GestureResources.OneFingerFlickLeft, GestureImages.OneFingerFlickLeft);
        /// <summary>
        /// One finger flick right
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_RIGHT =
            new CyGestureView(GestureResources.OneFingerFlickRight, GestureImages.OneFingerFlickRight);
        /// <summary>
        /// One finger flick up
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_UP =
            new CyGestureView(GestureResources.OneFingerFlickUp, GestureImages.OneFingerFlickUp);
        /// <summary>
        /// One finger flick down
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_DOWN =
            new CyGestureView(GestureResources.OneFingerFlickDown, GestureImages.OneFingerFlickDown);
        /// <summary>
        /// One finger flick up left
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_UP_LEFT =
            new CyGestureView(GestureResources.OneFingerFlickUpLeft, GestureImages.OneFingerFlickUpLeft);
        /// <summary>
        /// One finger flick up right
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_UP_RIGHT =
            new CyGestureView(GestureResources.OneFingerFlickUpRight, GestureImages.OneFingerFlickUpRight);
        /// <summary>
        /// One finger flick down left
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_DOWN_LEFT =
            new CyGestureView(GestureResources.OneFingerFlickDownLeft, GestureImages.OneFingerFlickDownLeft);
        /// <summary>
        /// One finger flick down right
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_DOWN_RIGHT =
            new CyGestureView(GestureResources.OneFingerFlickDownRight, GestureImages.OneFingerFlickDownRight);

        /// <summary>
        /// Two finger flick left
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_LEFT =
            new CyGestureView(GestureResources.TwoFingerFlickLeft, GestureImages.TwoFingerFlickLeft);
        /// <summary>
        /// Two finger flick right
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_RIGHT =
            new CyGestureView(GestureResources.TwoFingerFlickRight, GestureImages.TwoFingerFlickRight);
        /// <summary>
        /// Two finger flick up
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_UP =
            new CyGestureView(GestureResources.TwoFingerFlickUp, GestureImages.TwoFingerFlickUp);
        /// <summary>
        /// Two finger flick down
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_DOWN =
            new CyGestureView(GestureResources.TwoFingerFlickDown, GestureImages.TwoFingerFlickDown);
        /// <summary>
        /// Two finger flick up left
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_UP_LEFT =
            new CyGestureView(GestureResources.TwoFingerFlickUpLeft, GestureImages.TwoFingerFlickUpLeft);
        /// <summary>
        /// Two finger flick up right
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_UP_RIGHT =
            new CyGestureView(GestureResources.TwoFingerFlickUpRight, GestureImages.TwoFingerFlickUpRight);
        /// <summary>
        /// Two finger flick down left
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_DOWN_LEFT =
            new CyGestureView(GestureResources.TwoFingerFlickDownLeft, GestureImages.TwoFingerFlickDownLeft);
        /// <summary>
        /// Two finger flick down right
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_DOWN_RIGHT =
            new CyGestureView(GestureResources.TwoFingerFlickDownRight, GestureImages.TwoFingerFlickDownRight);

        /// <summary>
        /// One finger edge swipe left
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_EDGE_SWIPE_LEFT =
            new CyGestureView(GestureResources.OneFingerEdgeSwipeLeft, GestureImages.OneFingerEdgeSwipeLeft);
        /// <summary>
        /// One finger edge swipe right
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_EDGE_SWIPE_RIGHT =
            new CyGestureView(GestureResources.OneFingerEdgeSwipeRight, GestureImages.OneFingerEdgeSwipeRight);
        /// <summary>
        /// One finger edge swipe top
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_EDGE_SWIPE_TOP =
            new CyGestureView(GestureResources.OneFingerEdgeSwipeTop, GestureImages.OneFingerEdgeSwipeTop);
        /// <summary>
        /// One finger edge swipe bottom
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_EDGE_SWIPE_BOTTOM =
            new CyGestureView(GestureResources.OneFingerEdgeSwipeBottom, GestureImages.OneFingerEdgeSwipeBottom);

        /// <summary>
        /// Two finger zoom in
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_ZOOM_IN =
            new CyGestureView(GestureResources.TwoFingerZoomIn, GestureImages.TwoFingerZoomIn);
        /// <summary>
        /// Two finger zoom out
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_ZOOM_OUT =
            new CyGestureView(GestureResources.TwoFingerZoomOut, GestureImages.TwoFingerZoomOut);

        /// <summary>
        /// One finger rotate clock wise
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_ROTATE_CW =
            new CyGestureView(GestureResources.OneFingerRotateCW, GestureImages.OneFingerRotateCW);
        /// <summary>
        /// One finger rotate counter clock wise
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_ROTATE_CCW =
            new CyGestureView(GestureResources.OneFingerRotateCCW, GestureImages.OneFingerRotateCCW);
        #endregion
    }
}
