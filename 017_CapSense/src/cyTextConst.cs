/*
 * Holds the fixed texts and small lookups that a CapSense configuration editor works with:
 * instance and component names, tab titles, file-dialog filters, property-grid category names with
 * their priority numbers, property display names, and prebuilt gesture views. Two static methods
 * turn widget data into text. GetSensingElementLabel picks a label for one kind of a widget's
 * electrodes from the widget's sensing mode, type and dual flag. GetWidgetBaseName gives a fixed
 * base name for a widget type. The gesture views are readonly static references built during type
 * initialization and shared by every caller.
 */
namespace CapSense
{
    /// <summary>
    /// A static class, so it is never instantiated and every member is reached through the type
    /// name.
    /// </summary>
    public static class CyTextConst
    {
        #region Module names
        /// <summary>
        /// These const strings are compile-time constants that get copied into each caller's
        /// compiled code, so a changed value reaches other assemblies only after they are rebuilt.
        /// INSTANCE_NAME_CAPSENSE and COMP_NAME_CAPSENSE hold the same text, so a comparison by
        /// text alone cannot tell an instance name from a component name.
        /// </summary>
        public const string INSTANCE_NAME_CAPSENSE = "CapSense";
        public const string INSTANCE_NAME_ADC = "ADC";
        /// <summary>
        /// INSTANCE_NAME_ISX holds the text "MagSense", the same text as COMP_NAME_MAGSENSE, and
        /// not a text built from its own constant name.
        /// </summary>
        public const string INSTANCE_NAME_ISX = "MagSense";
		public const string INSTANCE_NAME_SENZEI = "Senzei";
        /// <summary>
        /// INSTANCE_NAME_CAPSENSE_ADC and COMP_NAME_CAPSENSE_ADC are equal strings.
        /// COMP_NAME_CAPSENSE_ADC_CSD does not repeat the "CapSense_" prefix.
        /// </summary>
        public const string INSTANCE_NAME_CAPSENSE_ADC = "CapSense_ADC";
        public const string COMP_NAME_CAPSENSE = "CapSense";
        public const string COMP_NAME_CAPSENSE_ADC = "CapSense_ADC";
        public const string COMP_NAME_CAPSENSE_ADC_CSD = "ADC_CSD";
        public const string COMP_NAME_MAGSENSE = "MagSense";
        public const string COMP_NAME_SENZEI = "Senzei";
        #endregion

        #region Widget
        /// <summary>
        /// This is an ordinary string, so nothing in this class stops a user-named widget from
        /// carrying the same text.
        /// </summary>
        public const string DUMMY_WIDGET_NAME = "DummyWidget";
        #endregion

        #region Tabs
        /// <summary>
        /// Tab titles are used exactly as written. TAB_NAME_ADC has the same text as
        /// INSTANCE_NAME_ADC, and "Built-in" contains a hyphen.
        /// </summary>
        public const string TAB_NAME_BASIC = "Basic";
        public const string TAB_NAME_ADVANCED = "Advanced";
        public const string TAB_NAME_GESTURES = "Gestures";
        public const string TAB_NAME_ADC = "ADC";
        public const string TAB_NAME_BUILTIN = "Built-in";
        #endregion

        #region Dialog
        /// <summary>
        /// Each filter alternates a description and a wildcard pattern separated by '|', so every
        /// string must split into an even number of parts. Each one here has four parts: the
        /// specific type first, then an "All files" pair as the fallback.
        /// </summary>
        public const string FILEDIALOG_FILTER_XML = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        public const string FILEDIALOG_FILTER_PDF = "PDF files (*.pdf)|*.pdf|All files (*.*)|*.*";
        public const string FILEDIALOG_FILTER_RTF = "RTF files (*.rtf)|*.rtf|All files (*.*)|*.*";
        #endregion

        #region Category
        /// <summary>
        /// Widget parameter categories. Each one has a PRIORITY constant in the next region, listed
        /// in the same order, that goes with it.
        /// </summary>
        public const string CATEGORY_GENERAL = "Widget General Parameters";
        public const string CATEGORY_HARDWARE = "Widget Hardware Parameters";
        public const string CATEGORY_THRESHOLD = "Widget Threshold Parameters";
        public const string CATEGORY_FILTER = "Position Filter Parameters";
        public const string CATEGORY_AIIR = "Adaptive IIR Filter Parameters";
        public const string CATEGORY_BALLISTIC_MULTIPLIER = "Ballistic Multiplier Parameters";
        public const string CATEGORY_CENTROID = "Centroid Parameters";
        public const string CATEGORY_SENSOR = "Sensor Parameters";
        public const string CATEGORY_GANGING = "Sensor Connections / Ganging";

        /// <summary>
        /// Gesture parameter categories. Their PRIORITY partners run from 9 down to 0 in the order
        /// listed here.
        /// </summary>
        public const string CATEGORY_CLICK = "Click";
        public const string CATEGORY_ZOOM = "Zoom";
        public const string CATEGORY_F1_SCROLL = "One-finger Scroll";
        public const string CATEGORY_F1_SCROLL_INT = "One-finger Scroll Inertial";
        public const string CATEGORY_F2_SCROLL = "Two-finger Scroll";
        public const string CATEGORY_F2_SCROLL_INT = "Two-finger Scroll Inertial";
        public const string CATEGORY_F1_FLICK = "One-finger Flicks";
        public const string CATEGORY_F1_ROTATE = "Rotate";
        public const string CATEGORY_F1_EDGE_SWIPE = "One-finger Edge Swipe";
        #endregion

        #region Category Priority
        /// <summary>
        /// The widget category priorities fall by one per category in declaration order, from
        /// GENERAL at 24 to GANGING at 16. Reordering the categories therefore means renumbering
        /// these values so that the sequence still matches.
        /// </summary>
        public const int PRIORITY_GENERAL = 24;
        public const int PRIORITY_HARDWARE = 23;
        public const int PRIORITY_THRESHOLD = 22;
        public const int PRIORITY_FILTER = 21;
        public const int PRIORITY_AIIR = 20;
        public const int PRIORITY_BALLISTIC_MULTIPLIER = 19;
        public const int PRIORITY_CENTROID = 18;
        public const int PRIORITY_SENSOR = 17;
        public const int PRIORITY_GANGING = 16;

        /// <summary>
        /// CLICK is 9 and ZOOM is 7, so 8 is unused. Every gesture value from 0 to 9 sits below the
        /// lowest widget value of 16, which means an ordering by these numbers never mixes a widget
        /// category with a gesture category.
        /// </summary>
        public const int PRIORITY_CLICK = 9;
        public const int PRIORITY_ZOOM = 7;
        public const int PRIORITY_F1_SCROLL = 6;
        public const int PRIORITY_F1_SCROLL_INT = 5;
        public const int PRIORITY_F2_SCROLL = 4;
        public const int PRIORITY_F2_SCROLL_INT = 3;
        public const int PRIORITY_F1_FLICK = 2;
        public const int PRIORITY_F1_ROTATE = 1;
        public const int PRIORITY_F1_EDGE_SWIPE = 0;
        #endregion

        #region Properties
        /// <summary>
        /// Display names for properties. Several entries below share one text, for example the
        /// widget and sensor scan times and the one- and two-finger scroll thresholds. Code that
        /// maps a shown name back to a constant therefore cannot tell those entries apart.
        /// </summary>
        public const string PROPS_FINGER_CAP = "Finger capacitance (pF)";
        public const string PROPS_DIPLEXING = "Diplexing";
        public const string PROPS_MAX_POS = "Maximum position";
        public const string PROPS_MAX_X_POS = "Maximum X-Axis position";
        public const string PROPS_MAX_Y_POS = "Maximum Y-Axis position";
        public const string PROPS_POSITION_FILTER = "Position filter";
        public const string PROPS_MULTIPHASE_TX = "Multiphase Tx";

        public const string PROPS_NUM_TARGETS = "Number of targets";

        /// <summary>
        /// Each configured frequency is paired with an "Actual" name. For PRS the actual value is
        /// given as a maximum and an average instead of a single number. Every text carries its
        /// unit in "(kHz)".
        /// </summary>
        public const string PROPS_SENSE_CLOCK_FREQ = "Sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_SENSE_CLOCK_FREQ = "Actual sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_MAX_PRS_SENSE_CLOCK_FREQ = "Actual maximum sense clock frequency (kHz)"; 
        public const string PROPS_ACTUAL_AVG_PRS_SENSE_CLOCK_FREQ = "Actual average sense clock frequency (kHz)";

        /// <summary>
        /// Column and row clock names mirror the single sense clock pair above, one configured and
        /// one actual name per axis.
        /// </summary>
        public const string PROPS_COL_SENSE_CLOCK_FREQ = "Column sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_COL_SENSE_CLOCK_FREQ = "Actual column sense clock frequency (kHz)";

        public const string PROPS_ROW_SENSE_CLOCK_FREQ = "Row sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_ROW_SENSE_CLOCK_FREQ = "Actual row sense clock frequency (kHz)";

        public const string PROPS_CSX_TX_CLOCK_FREQ = "Tx clock frequency (kHz)";
        /// <summary>
        /// The ISX names use "Lx" where the CSX names use "Tx". This matches
        /// GetSensingElementLabel, which gives the Lx label for ISX rows and the Tx label for CSX
        /// rows.
        /// </summary>
        public const string PROPS_ISX_TX_CLOCK_FREQ = "Lx clock frequency (kHz)";
        public const string PROPS_ACTUAL_CSX_TX_CLOCK_FREQ = "Actual Tx clock frequency (kHz)";
        public const string PROPS_ACTUAL_ISX_TX_CLOCK_FREQ = "Actual Lx clock frequency (kHz)";

        public const string PROPS_SCAN_RESOLUTION = "Scan resolution";
        public const string PROPS_NUM_CONVERSIONS = "Number of sub-conversions";

        /// <summary>
        /// Column and row modulator IDAC names follow the same per-axis split as the clock
        /// frequencies.
        /// </summary>
        public const string PROPS_IDAC_MOD = "Modulator IDAC";
        public const string PROPS_COL_IDAC_MOD = "Column modulator IDAC";
        public const string PROPS_ROW_IDAC_MOD = "Row modulator IDAC";
        /// <summary>
        /// PROPS_WIDGET_SCAN_TIME has the same text as PROPS_SENSOR_SCAN_TIME.
        /// </summary>
        public const string PROPS_WIDGET_SCAN_TIME = "Scan time (ms)";
        public const string PROPS_IDAC_GAIN = "Gain IDAC";

        public const string PROPS_FINGER_TH = "Finger threshold";
        public const string PROPS_PROX_TH = "Proximity threshold";
		/// <summary>
		/// PROPS_PROX_TOUCH_TH is shown as "Touch threshold", so its text differs from both
		/// PROPS_FINGER_TH and PROPS_PROX_TH.
		/// </summary>
		public const string PROPS_PROX_TOUCH_TH = "Touch threshold";

        public const string PROPS_NOISE_TH = "Noise threshold";
        public const string PROPS_NEG_NOISE_TH = "Negative noise threshold";
        public const string PROPS_LOW_BASELINE_RESET = "Low baseline reset";
        public const string PROPS_BASELINE_RESET = "Baseline reset";
        public const string PROPS_BASELINE_UPDATE_TH = "Baseline update threshold";
        public const string PROPS_HYSTERESIS = "Hysteresis";
        public const string PROPS_ON_DEBOUNCE = "ON debounce";
        public const string PROPS_OFF_DEBOUNCE = "OFF debounce";
        public const string PROPS_ALP_ON_THRESHOLD = "ALP ON threshold";
        public const string PROPS_ALP_OFF_THRESHOLD = "ALP OFF threshold";
        public const string PROPS_VELOCITY ="Velocity";

        /// <summary>
        /// Filter names. PROPS_IIR_FILTER_COEFF goes with PROPS_IIR_FILTER, and the adaptive IIR
        /// names follow in their own group.
        /// </summary>
        public const string PROPS_IIR_FILTER = "IIR filter";
        public const string PROPS_IIR_FILTER_COEFF = "IIR filter coefficient";
        public const string PROPS_MEDIAN_FILTER = "Median filter";
        public const string PROPS_AVERAGE_FILTER = "Average filter";
        public const string PROPS_JITTER_FILTER = "Jitter filter";

        public const string PROPS_BALLISTIC_MULTIPLIER = "Ballistic multiplier";

        /// <summary>
        /// Adaptive IIR names. There are three movement thresholds: general, slow and fast. The
        /// coefficient limits are a maximum and a minimum together with a divisor.
        /// </summary>
        public const string PROPS_AIIR_FILTER = "Adaptive IIR filter";
        public const string PROPS_AIIR_POS_MOVE_TH = "Position movement threshold";
        public const string PROPS_AIIR_POS_SLOW_MOVE_TH = "Position slow movement threshold";
        public const string PROPS_AIIR_POS_FAST_MOVE_TH = "Position fast movement threshold";
        public const string PROPS_AIIR_COEFF_MAX_LIMIT = "IIR coefficient maximum limit";
        public const string PROPS_AIIR_COEFF_MIN_LIMIT = "IIR coefficient minimum limit";
        public const string PROPS_AIIR_COEFF_DIVISOR = "IIR coefficient divisor";

        /// <summary>
        /// Centroid and edge-correction names. The virtual-sensor and penultimate thresholds sit
        /// under PROPS_EDGE_CORRECTION.
        /// </summary>
        public const string PROPS_CENTROID_TYPE = "Centroid type";
        public const string PROPS_CROSS_COUPLING_POS_TH = "Cross-coupling position threshold";
        public const string PROPS_EDGE_CORRECTION = "Edge correction";
        public const string PROPS_EDGE_VIRTUAL_SNS_POS = "Virtual sensor threshold";
        public const string PROPS_EDGE_PENULTIMATE = "Penultimate threshold";
        public const string PROPS_TWO_FINGER_DETECTION = "Two finger detection";

        /// <summary>
        /// Ballistic multiplier names, with separate X and Y speed thresholds but a single
        /// acceleration coefficient, speed coefficient and divisor.
        /// </summary>
        public const string PROPS_BALLISTIC_ACCELERATON_COEFF = "Acceleration coefficient";
        public const string PROPS_BALLISTIC_SPEED_COEFF = "Speed coefficient";
        public const string PROPS_BALLISTIC_DIVISOR_VALUE = "Divisor value";
        public const string PROPS_BALLISTIC_SPEED_TH_X = "X-axis speed threshold";
        public const string PROPS_BALLISTIC_SPEED_TH_Y = "Y-axis speed threshold";

        public const string PROPS_IDAC_COMP = "Compensation IDAC";

        /// <summary>
        /// IDAC names. The three channel names count from "Channel 0" to "Channel 2".
        /// </summary>
        public const string PROPS_IDACS = "IDAC values";
        public const string PROPS_SELECTED_PINS = "Selected pins";
        public const string PROPS_SENSOR_SCAN_TIME = "Scan time (ms)";
        public const string PROPS_IDAC_VALUE = "IDAC value";
        public const string PROPS_IDAC0 = "Channel 0";
        public const string PROPS_IDAC1 = "Channel 1";
        public const string PROPS_IDAC2 = "Channel 2";

        /// <summary>
        /// Click gesture names. The X, Y and single-axis displacement variants have separate
        /// constants. Intervals and durations state "(ms)" in their text, and the two-finger
        /// durations carry a "Two-finger" prefix that keeps them apart from the one-finger ones.
        /// </summary>
        public const string PROPS_F1_Click_XMaxPosDisplacement = "Maximum X-axis position displacement";
        public const string PROPS_F1_Click_YMaxPosDisplacement = "Maximum Y-axis position displacement";
        public const string PROPS_F1_Click_MaxPosDisplacement = "Maximum position displacement";
        public const string PROPS_F1_Click_MaxRadius = "Maximum radius for the second click";
        public const string PROPS_F1_Click_MaxDisplacement = "Maximum displacement for the second click";
        public const string PROPS_F1_Click_MinTouchInterval = "Minimum interval between touches (ms)";
        public const string PROPS_F1_Click_MaxTouchInterval = "Maximum interval between touches (ms)";
        public const string PROPS_F1_Click_MinTouchDuration = "One-finger minimum touch duration (ms)";
        public const string PROPS_F1_Click_MaxTouchDuration = "One-finger maximum touch duration (ms)";
        public const string PROPS_F2_Click_MinTouchDuration = "Two-finger minimum touch duration (ms)";
        public const string PROPS_F2_Click_MaxTouchDuration = "Two-finger maximum touch duration (ms)";

        /// <summary>
        /// Only the debounce text carries "(One-finger Scroll)". The four numbered threshold and
        /// step texts are the same strings as the two-finger set below.
        /// </summary>
        public const string PROPS_F1_Scroll_Debounce = "Debounce (One-finger Scroll)";
        public const string PROPS_F1_Scroll_XPosThreshold1 = "X-axis position threshold 1";
        public const string PROPS_F1_Scroll_YPosThreshold1 = "Y-axis position threshold 1";
        public const string PROPS_F1_Scroll_PosThreshold1 = "Position threshold 1";
        public const string PROPS_F1_Scroll_ScrollStep1 = "Scroll step 1";
        public const string PROPS_F1_Scroll_XPosThreshold2 = "X-axis position threshold 2";
        public const string PROPS_F1_Scroll_YPosThreshold2 = "Y-axis position threshold 2";
        public const string PROPS_F1_Scroll_PosThreshold2 = "Position threshold 2";
        public const string PROPS_F1_Scroll_ScrollStep2 = "Scroll step 2";
        public const string PROPS_F1_Scroll_XPosThreshold3 = "X-axis position threshold 3";
        public const string PROPS_F1_Scroll_YPosThreshold3 = "Y-axis position threshold 3";
        public const string PROPS_F1_Scroll_PosThreshold3 = "Position threshold 3";
        public const string PROPS_F1_Scroll_ScrollStep3 = "Scroll step 3";
        public const string PROPS_F1_Scroll_XPosThreshold4 = "X-axis position threshold 4";
        public const string PROPS_F1_Scroll_YPosThreshold4 = "Y-axis position threshold 4";
        public const string PROPS_F1_Scroll_PosThreshold4 = "Position threshold 4";
        public const string PROPS_F1_Scroll_ScrollStep4 = "Scroll step 4";

        /// <summary>
        /// Inertial scroll names. The one- and two-finger sets are identical strings, "Count level"
        /// included.
        /// </summary>
        public const string PROPS_F1_ScrollInt_XPosThreshold = "X-axis position inertial threshold";
        public const string PROPS_F1_ScrollInt_YPosThreshold = "Y-axis position inertial threshold";
        public const string PROPS_F1_ScrollInt_PosThreshold = "Position inertial threshold";
        public const string PROPS_F1_ScrollInt_CountLevel = "Count level";

        /// <summary>
        /// Only this debounce text names the two-finger scroll. Thresholds 1 to 4 and steps 1 to 4
        /// repeat the one-finger texts exactly.
        /// </summary>
        public const string PROPS_F2_Scroll_Debounce = "Debounce (Two-finger Scroll)";
        public const string PROPS_F2_Scroll_XPosThreshold1 = "X-axis position threshold 1";
        public const string PROPS_F2_Scroll_YPosThreshold1 = "Y-axis position threshold 1";
        public const string PROPS_F2_Scroll_PosThreshold1 = "Position threshold 1";
        public const string PROPS_F2_Scroll_ScrollStep1 = "Scroll step 1";
        public const string PROPS_F2_Scroll_XPosThreshold2 = "X-axis position threshold 2";
        public const string PROPS_F2_Scroll_YPosThreshold2 = "Y-axis position threshold 2";
        public const string PROPS_F2_Scroll_PosThreshold2 = "Position threshold 2";
        public const string PROPS_F2_Scroll_ScrollStep2 = "Scroll step 2";
        public const string PROPS_F2_Scroll_XPosThreshold3 = "X-axis position threshold 3";
        public const string PROPS_F2_Scroll_YPosThreshold3 = "Y-axis position threshold 3";
        public const string PROPS_F2_Scroll_PosThreshold3 = "Position threshold 3";
        public const string PROPS_F2_Scroll_ScrollStep3 = "Scroll step 3";
        public const string PROPS_F2_Scroll_XPosThreshold4 = "X-axis position threshold 4";
        public const string PROPS_F2_Scroll_YPosThreshold4 = "Y-axis position threshold 4";
        public const string PROPS_F2_Scroll_PosThreshold4 = "Position threshold 4";
        public const string PROPS_F2_Scroll_ScrollStep4 = "Scroll step 4";

        public const string PROPS_F2_ScrollInt_XPosThreshold = "X-axis position inertial threshold";
        public const string PROPS_F2_ScrollInt_YPosThreshold = "Y-axis position inertial threshold";
        public const string PROPS_F2_ScrollInt_PosThreshold = "Position inertial threshold";
        public const string PROPS_F2_ScrollInt_CountLevel = "Count level";

        /// <summary>
        /// The "(Flick)" suffix keeps these texts distinct from the scroll position thresholds,
        /// which have no suffix.
        /// </summary>
        public const string PROPS_F1_Flick_XPosThreshold = "X-axis position threshold (Flick)";
        public const string PROPS_F1_Flick_YPosThreshold = "Y-axis position threshold (Flick)";
        public const string PROPS_F1_Flick_PosThreshold = "Position threshold (Flick)";
        public const string PROPS_F1_Flick_MaxSampleInterval = "Maximum sample interval (ms)";

        /// <summary>
        /// The "(Edge Swipe)" suffix keeps this threshold text distinct. The detection time states
        /// "(ms)", while the timeout interval text names no unit.
        /// </summary>
        public const string PROPS_F1_EdgeSwipe_PosThreshold = "Position threshold (Edge Swipe)";
        public const string PROPS_F1_EdgeSwipe_DetectionTime = "Detection time (ms)";
        public const string PROPS_F1_EdgeSwipe_TimeoutInterval = "Timeout interval";
        public const string PROPS_F1_EdgeSwipe_TopAngleThreshold = "Top angle threshold (degrees)";
        public const string PROPS_F1_EdgeSwipe_BottomAngleThreshold = "Bottom angle threshold (degrees)";
        public const string PROPS_F1_EdgeSwipe_DisamRegionWidth = "Disambiguation region width";

        /// <summary>
        /// Zoom names. Debounce and the thresholds carry "(Zoom)", and the scroll-to-zoom debounce
        /// has a text of its own.
        /// </summary>
        public const string PROPS_F2_Zoom_ScrollZoomDebounce = "Scroll to zoom debounce";
        public const string PROPS_F2_Zoom_Debounce = "Debounce (Zoom)";
        public const string PROPS_F2_Zoom_XPosThreshold = "X-axis position threshold (Zoom)";
        public const string PROPS_F2_Zoom_YPosThreshold = "Y-axis position threshold (Zoom)";
        public const string PROPS_F2_Zoom_PosThreshold = "Position threshold (Zoom)";

        /// <summary>
        /// Rotate names carry "(Rotate)", which sets them apart from the other debounce and
        /// position threshold texts.
        /// </summary>
        public const string PROPS_F1_Rotate_RotateDebounce = "Debounce (Rotate)";
        public const string PROPS_F1_Rotate_PosThreshold = "Position threshold (Rotate)";
        #endregion

        #region Sensing Element Label
        /// <summary>
        /// Returns a label for a widget's electrodes of the given kind, or an empty string when no
        /// label is needed. A widget that is not dual gets a label only for Column, so the Row
        /// branches below are reached only for dual widgets. Example: a non-dual CSD Button gives
        /// SensingElementButtons for Column and an empty string for Row. A dual CSX widget asked
        /// for Row gives SensingElementTx.
        /// </summary>
        public static string GetSensingElementLabel(CyWidget widget, CyEElectrodeKind kind)
        {
            // Every widget passes this gate for Column, and a dual widget passes it for any kind.
            if (widget.IsDual || (kind == CyEElectrodeKind.Column))
            {
                // The sensing mode picks the branch. A mode other than CSD, CSX or ISX throws, and
                // it throws even when the kind is Column.
                switch (widget.Mode)
                {
                    case CyESensingMode.CSD:
                        {
                            // For CSD, buttons, sliders and proximity widgets return one label
                            // whatever the kind. Only matrix buttons and touchpads split by column
                            // and row.
                            switch (widget.Type)
                            {
                                case CyEWidgetType.Button:
                                    {
                                        return Resources.SensingElementButtons;
                                    }
                                case CyEWidgetType.LinearSlider:
                                // Linear and radial sliders share the segments label.
                                case CyEWidgetType.RadialSlider:
                                    {
                                        return Resources.SensingElementSegments;
                                    }
                                case CyEWidgetType.Proximity:
                                    {
                                        return Resources.SensingElementProximity;
                                    }
                                case CyEWidgetType.MatrixButtons:
                                // Matrix buttons and touchpads share this branch. A dual one gets
                                // the columns label for Column and the rows label for Row.
                                case CyEWidgetType.Touchpad:
                                    {
                                        switch (kind)
                                        {
                                            case CyEElectrodeKind.Column:
                                                {
                                                    return Resources.SensingElementColumns;
                                                }
                                            case CyEElectrodeKind.Row:
                                                {
                                                    return Resources.SensingElementRows;
                                                }
                                            default:
                                                {
                                                    // A kind that is neither Column nor Row throws here.
                                                    // Only a dual widget can reach this point with such
                                                    // a kind, because a non-dual widget always arrives
                                                    // with Column.
                                                    throw new System.ArgumentException("GetSensingElementLabel Touchpad kind");
                                                }
                                        }
                                    }
                                default:
                                    {
                                        // Any other CSD widget type, for example EncoderDial,
                                        // throws instead of returning an empty label.
                                        throw new System.ArgumentException("GetSensingElementLabel CSD type");
                                    }
                            }
                        }
                    case CyESensingMode.CSX:
                        {
                            // CSX labels depend only on the kind: Column gets the Rx label and Row
                            // gets the Tx label. The widget type plays no part here.
                            switch (kind)
                            {
                                case CyEElectrodeKind.Column:
                                    {
                                        return Resources.SensingElementRx;
                                    }
                                case CyEElectrodeKind.Row:
                                    {
                                        return Resources.SensingElementTx;
                                    }
                                default:
                                    {
                                        // An unknown kind throws for CSX, unlike ISX below.
                                        throw new System.ArgumentException("GetSensingElementLabel CSX kind");
                                    }
                            }
                        }
                    case CyESensingMode.ISX:
                        {
                            // ISX gives Column the same Rx label that CSX does, but gives Row the
                            // Lx label.
                            switch (kind)
                            {
                                case CyEElectrodeKind.Column:
                                    {
                                        return Resources.SensingElementRx;
                                    }
                                case CyEElectrodeKind.Row:
                                    {
                                        return Resources.SensingElementLx;
                                    }
                                default:
                                    {
                                        // Unlike CSX, an unlisted kind under ISX falls back to the
                                        // proximity label instead of throwing.
                                        return Resources.SensingElementProximity;
                                    }
                            }
                        }
                    default:
                        {
                            throw new System.ArgumentException("GetSensingElementLabel mode");
                        }
                }
            }
            else
            {
                // This is reached for a widget that is not dual when asked about any kind other
                // than Column, whatever its mode or type.
                return string.Empty;
            }
        }
        #endregion

        #region Widget Name
        /// <summary>
        /// Maps a widget type to a fixed base name. Every listed type returns its enum member's
        /// name, except EncoderDial, which returns "Dial". Any other value returns an empty string
        /// instead of throwing, unlike GetSensingElementLabel.
        /// </summary>
        public static string GetWidgetBaseName(CyEWidgetType widgetType)
        {
            switch (widgetType)
            {
                case CyEWidgetType.Button:
                    {
                        return "Button";
                    }
                case CyEWidgetType.LinearSlider:
                    {
                        return "LinearSlider";
                    }
                case CyEWidgetType.RadialSlider:
                    {
                        return "RadialSlider";
                    }
                case CyEWidgetType.MatrixButtons:
                    {
                        return "MatrixButtons";
                    }
                case CyEWidgetType.Touchpad:
                    {
                        return "Touchpad";
                    }
                case CyEWidgetType.Proximity:
                    {
                        return "Proximity";
                    }
                case CyEWidgetType.EncoderDial:
                    {
                        return "Dial";
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }
        #endregion

        #region Gestures
        /// <summary>
        /// Each view pairs a text resource with an image resource. These static readonly references
        /// are created once during type initialization and shared by every caller, so changing one
        /// view's state would show everywhere it is used. An exception thrown while one is being
        /// built surfaces as a TypeInitializationException when these fields are accessed.
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_SINGLE_CLICK = new CyGestureView(GestureResources.OneFingerSingleClick, GestureImages.OneFingerSingleClick);
        public static readonly CyGestureView GESTURE_VIEW_F1_DOUBLE_CLICK = new CyGestureView(GestureResources.OneFingerDoubleClick, GestureImages.OneFingerDoubleClick);
        public static readonly CyGestureView GESTURE_VIEW_F1_CLICK_AND_DRAG = new CyGestureView(GestureResources.OneFingerClickDrag, GestureImages.OneFingerClickDrag);
        public static readonly CyGestureView GESTURE_VIEW_F1_TOUCH_DOWN = new CyGestureView(GestureResources.OneFingerTouchDown, GestureImages.OneFingerTouchdown);
        public static readonly CyGestureView GESTURE_VIEW_F1_LIFT_OFF = new CyGestureView(GestureResources.OneFingerLiftOff, GestureImages.OneFingerLiftOff);
        /// <summary>
        /// The two-finger click, drag, touch-down and lift-off views mirror the five one-finger
        /// views above, resource for resource.
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_SINGLE_CLICK = new CyGestureView(GestureResources.TwoFingerSingleClick, GestureImages.TwoFingerSingleClick);
        public static readonly CyGestureView GESTURE_VIEW_F2_DOUBLE_CLICK = new CyGestureView(GestureResources.TwoFingerDoubleClick, GestureImages.TwoFingerDoubleClick);
        public static readonly CyGestureView GESTURE_VIEW_F2_CLICK_AND_DRAG = new CyGestureView(GestureResources.TwoFingerClickDrag, GestureImages.TwoFingerClickDrag);
        public static readonly CyGestureView GESTURE_VIEW_F2_TOUCH_DOWN = new CyGestureView(GestureResources.TwoFingerTouchDown, GestureImages.TwoFingerTouchdown);
        public static readonly CyGestureView GESTURE_VIEW_F2_LIFT_OFF = new CyGestureView(GestureResources.TwoFingerLiftOff, GestureImages.TwoFingerLiftOff);

        /// <summary>
        /// Scroll views cover four directions, left, right, up and down. There is a plain set and
        /// an inertial set for each finger count, which makes sixteen views in all.
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_LEFT = new CyGestureView(GestureResources.OneFingerScrollLeft, GestureImages.OneFingerScrollLeft);
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_RIGHT = new CyGestureView(GestureResources.OneFingerScrollRight, GestureImages.OneFingerScrollRight);
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_UP = new CyGestureView(GestureResources.OneFingerScrollUp, GestureImages.OneFingerScrollUp);
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_DOWN = new CyGestureView(GestureResources.OneFingerScrollDown, GestureImages.OneFingerScrollDown);
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_INT_LEFT = new CyGestureView(GestureResources.OneFingerScrollInertialLeft, GestureImages.OneFingerScrollInertialLeft);
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_INT_RIGHT = new CyGestureView(GestureResources.OneFingerScrollInertialRight, GestureImages.OneFingerScrollInertialRight);
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_INT_UP = new CyGestureView(GestureResources.OneFingerScrollInertialUp, GestureImages.OneFingerScrollInertialUp);
        public static readonly CyGestureView GESTURE_VIEW_F1_SCROLL_INT_DOWN = new CyGestureView(GestureResources.OneFingerScrollInertialDown, GestureImages.OneFingerScrollInertialDown);
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_LEFT = new CyGestureView(GestureResources.TwoFingerScrollLeft, GestureImages.TwoFingerScrollLeft);
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_RIGHT = new CyGestureView(GestureResources.TwoFingerScrollRight, GestureImages.TwoFingerScrollRight);
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_UP = new CyGestureView(GestureResources.TwoFingerScrollUp, GestureImages.TwoFingerScrollUp);
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_DOWN = new CyGestureView(GestureResources.TwoFingerScrollDown, GestureImages.TwoFingerScrollDown);
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_INT_LEFT = new CyGestureView(GestureResources.TwoFingerScrollInertialLeft, GestureImages.TwoFingerScrollInertialLeft);
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_INT_RIGHT = new CyGestureView(GestureResources.TwoFingerScrollInertialRight, GestureImages.TwoFingerScrollInertialRight);
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_INT_UP = new CyGestureView(GestureResources.TwoFingerScrollInertialUp, GestureImages.TwoFingerScrollInertialUp);
        public static readonly CyGestureView GESTURE_VIEW_F2_SCROLL_INT_DOWN = new CyGestureView(GestureResources.TwoFingerScrollInertialDown, GestureImages.TwoFingerScrollInertialDown);

        /// <summary>
        /// Flick views cover eight directions, the four axes and four diagonals, for both one and
        /// two fingers.
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_LEFT = new CyGestureView(GestureResources.OneFingerFlickLeft, GestureImages.OneFingerFlickLeft);
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_RIGHT = new CyGestureView(GestureResources.OneFingerFlickRight, GestureImages.OneFingerFlickRight);
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_UP = new CyGestureView(GestureResources.OneFingerFlickUp, GestureImages.OneFingerFlickUp);
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_DOWN = new CyGestureView(GestureResources.OneFingerFlickDown, GestureImages.OneFingerFlickDown);
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_UP_LEFT = new CyGestureView(GestureResources.OneFingerFlickUpLeft, GestureImages.OneFingerFlickUpLeft);
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_UP_RIGHT = new CyGestureView(GestureResources.OneFingerFlickUpRight, GestureImages.OneFingerFlickUpRight);
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_DOWN_LEFT = new CyGestureView(GestureResources.OneFingerFlickDownLeft, GestureImages.OneFingerFlickDownLeft);
        public static readonly CyGestureView GESTURE_VIEW_F1_FLICK_DOWN_RIGHT = new CyGestureView(GestureResources.OneFingerFlickDownRight, GestureImages.OneFingerFlickDownRight);
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_LEFT = new CyGestureView(GestureResources.TwoFingerFlickLeft, GestureImages.TwoFingerFlickLeft);
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_RIGHT = new CyGestureView(GestureResources.TwoFingerFlickRight, GestureImages.TwoFingerFlickRight);
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_UP = new CyGestureView(GestureResources.TwoFingerFlickUp, GestureImages.TwoFingerFlickUp);
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_DOWN = new CyGestureView(GestureResources.TwoFingerFlickDown, GestureImages.TwoFingerFlickDown);
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_UP_LEFT = new CyGestureView(GestureResources.TwoFingerFlickUpLeft, GestureImages.TwoFingerFlickUpLeft);
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_UP_RIGHT = new CyGestureView(GestureResources.TwoFingerFlickUpRight, GestureImages.TwoFingerFlickUpRight);
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_DOWN_LEFT = new CyGestureView(GestureResources.TwoFingerFlickDownLeft, GestureImages.TwoFingerFlickDownLeft);
        public static readonly CyGestureView GESTURE_VIEW_F2_FLICK_DOWN_RIGHT = new CyGestureView(GestureResources.TwoFingerFlickDownRight, GestureImages.TwoFingerFlickDownRight);

        /// <summary>
        /// Edge swipe views exist only for one finger and cover four edges: left, right, top and
        /// bottom.
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_EDGE_SWIPE_LEFT = new CyGestureView(GestureResources.OneFingerEdgeSwipeLeft, GestureImages.OneFingerEdgeSwipeLeft);
        public static readonly CyGestureView GESTURE_VIEW_F1_EDGE_SWIPE_RIGHT = new CyGestureView(GestureResources.OneFingerEdgeSwipeRight, GestureImages.OneFingerEdgeSwipeRight);
        public static readonly CyGestureView GESTURE_VIEW_F1_EDGE_SWIPE_TOP = new CyGestureView(GestureResources.OneFingerEdgeSwipeTop, GestureImages.OneFingerEdgeSwipeTop);
        public static readonly CyGestureView GESTURE_VIEW_F1_EDGE_SWIPE_BOTTOM = new CyGestureView(GestureResources.OneFingerEdgeSwipeBottom, GestureImages.OneFingerEdgeSwipeBottom);

        /// <summary>
        /// Zoom views exist only for two fingers, one for zooming in and one for zooming out.
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F2_ZOOM_IN = new CyGestureView(GestureResources.TwoFingerZoomIn, GestureImages.TwoFingerZoomIn);
        public static readonly CyGestureView GESTURE_VIEW_F2_ZOOM_OUT = new CyGestureView(GestureResources.TwoFingerZoomOut, GestureImages.TwoFingerZoomOut);

        /// <summary>
        /// Rotate views exist only for one finger, one for each rotation direction, CW and CCW.
        /// </summary>
        public static readonly CyGestureView GESTURE_VIEW_F1_ROTATE_CW = new CyGestureView(GestureResources.OneFingerRotateCW, GestureImages.OneFingerRotateCW);
        public static readonly CyGestureView GESTURE_VIEW_F1_ROTATE_CCW = new CyGestureView(GestureResources.OneFingerRotateCCW, GestureImages.OneFingerRotateCCW);
        #endregion
    }
}
