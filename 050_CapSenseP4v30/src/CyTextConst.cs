/*
 * Holds shared string constants for instance names, tab titles, file-dialog filters and
 * property-grid labels, plus two helpers that turn widget data into text. GetSensingElementLabel
 * picks a resource label for a widget's electrodes from its sensing mode, type and electrode kind.
 * GetWidgetBaseName maps a widget type to a fixed base name. Both read only their arguments and
 * resource strings, so they can be called in any order.
 */
using System;

namespace CapSense_P4_v3_0
{
    public static class CyTextConst
    {
        #region File names, directories and strings

        public const string INSTANCE_NAME_CAPSENSE = "CapSense";
        public const string INSTANCE_NAME_ADC = "ADC";
        public const string INSTANCE_NAME_CAPSENSE_ADC = "CapSense_ADC";
        public const string DUMMY_WIDGET_NAME = "DummyWidget";

        public const string TAB_NAME_BASIC = "Basic";
        public const string TAB_NAME_ADVANCED = "Advanced";
        public const string TAB_NAME_ADC = "ADC";
        public const string TAB_NAME_BUILTIN = "Built-in";

        #endregion
        #region FileDialog filter and extension

        /// <summary>
        /// Each filter is made of description and pattern pairs separated by '|', the format
        /// FileDialog.Filter expects; the second pair lets the user see every file.
        /// </summary>
        public const string FILEDIALOG_FILTER_XML = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        public const string FILEDIALOG_FILTER_PDF = "PDF files (*.pdf)|*.pdf|All files (*.*)|*.*";
        public const string FILEDIALOG_FILTER_RTF = "RTF files (*.rtf)|*.rtf|All files (*.*)|*.*";

        #endregion
        #region Property Grid

        #region categories

        /// <summary>
        /// Under plain string ordering, leading tab characters put these names ahead of untabbed
        /// ones, because a tab sorts before any letter. General, with two tabs, comes first; the
        /// single-tab Sensor and Hardware come next; the untabbed Ganging and Threshold names come
        /// last.
        /// </summary>
        public const string CATEGORY_GENERAL = "\t\tWidget General Parameters";
        public const string CATEGORY_HARDWARE = "\tWidget Hardware Parameters";
        public const string CATEGORY_THRESHOLD = "Widget Threshold Parameters";
        public const string CATEGORY_SENSOR = "\tSensor Parameters";
        public const string CATEGORY_GANGING = "Sensor Connections / Ganging";

        #endregion
        #region properties

        public const string PROPS_FINGER_CAP = "Finger capacitance (pF)";
        public const string PROPS_DIPLEXING = "Diplexing";
        public const string PROPS_MAX_POS = "Maximum position";
        public const string PROPS_MAX_X_POS = "Maximum X-Axis position";
        public const string PROPS_MAX_Y_POS = "Maximum Y-Axis position";
        public const string PROPS_POSITION_FILTER = "Position filter";
        public const string PROPS_MULTIPHASE_TX = "Multiphase Tx";

        /// <summary>
        /// Frequency labels come in requested and 'Actual' pairs: one pair for the whole widget,
        /// one for columns, one for rows and one for the Tx clock.
        /// </summary>
        public const string PROPS_SENSE_CLOCK_FREQ = "Sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_SENSE_CLOCK_FREQ = "Actual sense clock frequency (kHz)";
        public const string PROPS_COL_SENSE_CLOCK_FREQ = "Column sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_COL_SENSE_CLOCK_FREQ = "Actual column sense clock frequency (kHz)";
        public const string PROPS_ROW_SENSE_CLOCK_FREQ = "Row sense clock frequency (kHz)";
        public const string PROPS_ACTUAL_ROW_SENSE_CLOCK_FREQ = "Actual row sense clock frequency (kHz)";
        public const string PROPS_TX_CLOCK_FREQ = "Tx clock frequency (kHz)";
        public const string PROPS_ACTUAL_TX_CLOCK_FREQ = "Actual Tx clock frequency (kHz)";
        public const string PROPS_SCAN_RESOLUTION = "Scan resolution";
        public const string PROPS_NUM_CONVERSIONS = "Number of sub-conversions";
        public const string PROPS_IDAC_MOD = "Modulator IDAC";
        public const string PROPS_COL_IDAC_MOD = "Column modulator IDAC";
        public const string PROPS_ROW_IDAC_MOD = "Row modulator IDAC";
        public const string PROPS_FINGER_TH = "Finger threshold";
        public const string PROPS_PROX_TH = "Proximity threshold";
        public const string PROPS_PROX_TOUCH_TH = "Touch threshold";
        public const string PROPS_NOISE_TH = "Noise threshold";
        public const string PROPS_NEG_NOISE_TH = "Negative noise threshold";
        public const string PROPS_LOW_BASELINE_RESET = "Low baseline reset";
        public const string PROPS_BASELINE_RESET = "Baseline reset";
        public const string PROPS_BASELINE_UPDATE_TH = "Baseline update threshold";
        public const string PROPS_HYSTERESIS = "Hysteresis";
        public const string PROPS_ON_DEBOUNCE = "ON debounce";
        public const string PROPS_OFF_DEBOUNCE = "OFF debounce";
        public const string PROPS_VELOCITY = "Velocity";
        public const string PROPS_IDAC_COMP = "Compensation IDAC";

        public const string PROPS_IDAC = "IDAC values";
        public const string PROPS_SELECTED_PINS = "Selected pins";
        public const string PROPS_IDAC_VALUE = "IDAC value";
        public const string PROPS_IDAC0 = "Channel 0";
        public const string PROPS_IDAC1 = "Channel 1";
        public const string PROPS_IDAC2 = "Channel 2";

        #endregion

        #endregion
        #region CyWidget

        /// <summary>
        /// Returns the heading for a widget's electrodes of the given kind. A non-dual widget has
        /// only one list, so it gets a label only when asked for Column and an empty string for any
        /// other kind. A dual widget passes the check for any kind, and must then name Column or
        /// Row wherever the label depends on it.
        /// </summary>
        public static string GetSensingElementLabel(CyWidget widget, CyEElectrodeKind kind)
        {
            if (!widget.IsDual && kind != CyEElectrodeKind.Column)
            {
                return String.Empty;
            }

            // CSD labels follow the widget type, while CSX labels follow only the electrode kind.
            // A CSX button is dual, so like a CSX matrix it gets Rx for columns and Tx for rows.
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    switch (widget.Type)
                    {
                        case CyEWidgetType.Button:
                            return ResourceGen.SensingElementButtons;

                        case CyEWidgetType.LinearSlider:
                        case CyEWidgetType.RadialSlider:
                            return ResourceGen.SensingElementSegments;

                        case CyEWidgetType.Proximity:
                            return ResourceGen.SensingElementProximity;

                        case CyEWidgetType.MatrixButtons:
                        case CyEWidgetType.Touchpad:
                            // Example: a CSD touchpad asked for kind None is dual, so it passes
                            // the first check and then throws in the default case below.
                            switch (kind)
                            {
                                case CyEElectrodeKind.Column:
                                    return ResourceGen.SensingElementColumns;
                                case CyEElectrodeKind.Row:
                                    return ResourceGen.SensingElementRows;
                                default:
                                    throw new ArgumentException("kind");
                            } // switch
                        // Widgets of type None, and any other unlisted type, are rejected with an
                        // ArgumentException.
                        default:
                            throw new ArgumentException("type");
                    } // switch

                case CyESensingMode.CSX:
                    switch (kind)
                    {
                        case CyEElectrodeKind.Column:
                            return ResourceGen.SensingElementRx;
                        case CyEElectrodeKind.Row:
                            return ResourceGen.SensingElementTx;
                        default:
                            throw new ArgumentException("kind");
                    } // switch

                default:
                    throw new ArgumentException("mode");
            } // switch
        }

        /// <summary>
        /// Extension method that returns a fixed base name for a widget type. Each listed type
        /// returns its enum member's name as text; every other value, including None, returns an
        /// empty string.
        /// </summary>
        public static string GetWidgetBaseName(this CyEWidgetType widgetType)
        {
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
                default:
                    return String.Empty;
            }
        }

        #endregion
    }
}
