/*
 * Holds shared tuner colors, display strings, buffer sizes and sample limits, and defines the GUI
 * tab list. The colors and many strings and ints are plain static fields, so a change at run time
 * reaches every reader, while the const members are fixed when compiled.
 */
using System.Drawing;

namespace CapSense.Tuner
{
    public class CyTunerConst
    {
        #region Fields

        // Touch Color of the sensors that are Touched
        public static Color SensorSelectedColor = Color.Salmon;
        /// <summary>
        /// Same Salmon as SensorSelectedColor, so a touched sensor and a selected one look alike
        /// unless one of them is changed at run time.
        /// </summary>
        public static Color TouchedSensorColor = Color.Salmon;
        public static Color UntouchedSensorColor = Color.LightGreen;
        public static Color DisabledSensorColor = Color.Gainsboro;

        public static Color CSDSensorColor = Color.Green;

        public static Color SensorTextColor = Color.DarkGreen;

        public static Color SensorOutlineColor = Color.DarkGray;

        public static Color WI_POSITION_TEXT_COLOR = Color.Gray;

        public static string ZERO_VALUE = "0";

        public static string NONE = "**None**";

        public static string WIDGET_DIAGONAL_TEXT = "GO TO TOUCHPAD VIEW TO SEE LIVE TOUCHES";
        public static string TOUCHPAD_VIEW_NAME = "Touchpad View";

        public static string LOGGING_VIEW_NAME = "Logging View";

        /// <summary>
        /// Built from the three sample constants below in default, minimum, maximum order: 500
        /// within 20 to 10000; the consts can be used before their declaration because they are
        /// compile-time values.
        /// </summary>
        public static readonly CyRange NUMBER_OF_SAMPLES_RANGE = new CyRange(NUMBER_OF_SAMPLES_DEFAULT, MIN_NUMBER_OF_SAMPLES_VALUE, MAX_NUMBER_OF_SAMPLES_VALUE);
        /// <summary>
        /// Default 300 within 0 to 65535, the full span of an unsigned 16-bit value.
        /// </summary>
        public static readonly CyRange HEATMAP_COLOR_RANGE = new CyRange(300, 0, 65535);
        public static readonly Color DefaultTraceColor = Color.OrangeRed;

        #endregion


        #region Constants

        /// <summary>
        /// The graph and log buffers each hold up to 500 points, the same as the default sample
        /// count.
        /// </summary>
        public const int MAX_POINTS_GRAPH_BUFFER = 500;
        public const int MAX_POINTS_LOG_BUFFER = 500;
        public const int MAX_GESTURE_BUFFER = 100;
        public const int MAX_WIDGET_BUFFER = 100;
        public const int CSD_DASHED_LINE_WIDTH = 1;
        public const int CSD_TRIANGLE_LINE_WIDTH = 2;
        public const int CSD_SENSOR_LINE_WIDTH = 6;
        public const int CSD_TOUCH_TRIANGLE_SIZE = 7;

        /// <summary>
        /// Default height of the sensor
        /// </summary>
        public const int DEFAULT_SENSOR_HEIGHT = 50;

        /// <summary>
        /// Default width of the sensor
        /// </summary>
        public const int DEFAULT_SENSOR_WIDTH = 52;

        /// <summary>
        /// Number of samples by default
        /// </summary>
        public const int NUMBER_OF_SAMPLES_DEFAULT = 500;

        public const int MIN_NUMBER_OF_SAMPLES_VALUE = 20;

        public const int MAX_NUMBER_OF_SAMPLES_VALUE = 10000;

        public const string DEFAULT_CSX_AXIS_LABEL = "Rx00";

        public const int CSD_AND_CSX_DEFAULT_OFFSET = 5;
        public const int C_DEFAULT_TRACE_WIDTH = 4;

        public static int WIDGET_VIEW_PANEL_SPLITTER_DISTANCE = 550;

        public static int SCAN_COUNTS_AFTER_RESET = 50;

        #endregion
    }
}

namespace CapSense.Tuner.Utils.DataStructures
{
    /// <summary>
    /// All GUI elements.
    /// </summary>
    public enum CyEGuiTabs
    {
        /// <summary>
        /// WidgetView.
        /// </summary>
        WidgetView,

        /// <summary>
        /// GraphView.
        /// </summary>
        GraphView,

        /// <summary>
        /// SnrView.
        /// </summary>
        SnrView,

        /// <summary>
        /// TouchpadView.
        /// </summary>
        TouchpadView,

        /// <summary>
        /// GestureView comes last, so its underlying value is 4, after the four tab values before
        /// it.
        /// </summary>
        GestureView
    }
}
