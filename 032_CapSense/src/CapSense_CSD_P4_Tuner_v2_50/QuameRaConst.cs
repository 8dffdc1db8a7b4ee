using System.Windows.Forms;
using System.Drawing; //Point, Size...

using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    // Defines constant values used on SNR form and CfgStatusStrip and other...
    public class QuameRaConst
    {
        #region Constants and Colors

        public const double MAX_SNR_CALC_IN_SEC = 2.5;  // Time to calculate SNR (seconds)
        public const uint MAX_SNR_PACKETS_COUNT = 100; // Number of accumulated raw data packets before SNR calculation

        public const int MAX_POINTS_GRAPH_BUFFER = 500;
        public const int MAX_POINTS_LOG_BUFFER = 500; // Max points to be identified in graph
        public const int MAX_GESTURE_BUFFER = 100; // buffer to store CyGestureResource Gesture data.
        public const int MAX_WIDGET_BUFFER = 100; // Consttant to increment CyGestureResource widget buffer.

        #region Colors
        public static Color CNT_SELECTED_COLOR = Color.Salmon;
        public static Color CNT_NONSELECTED_COLOR = Color.Gray;

        public static Color SNS_TOUCHED_COLOR = Color.Salmon; // The color when the finger touch is detected on sensor
        public static Color SNS_UNTOUCHED_COLOR = Color.LightGreen; // The color when the finger touch is not detected on sensor
        public static Color SNS_TEXT_COLOR = Color.DarkGreen; // The color of touchpad text label e.g.: TP0
        public static Color SNS_OUTLINE_COLOR = Color.DarkGray;     // The color of line between the sensors 
        public static Color SNS_SNR_COLOR = Color.Black;            // The color of SNR on a sensor 

        public static Color WI_POSITION_TEXT_COLOR = Color.Gray;   // The color of text "Press here to calibrate sensors" on touchpad widget

        public static Color CNT_PRESSHERE_COLOR_H = Color.Gray;     // Highlighted color of rectangle that contains text "Press here to calibrate sensors" for normal button
        public static Color CNT_PRESSHERE_COLOR = Color.Salmon;     // Regular color of rectangle that contains text "Press here to calibrate sensors" for normal button

        public static Color PN_VALIDATION_PRE_COLOR = Color.Orange;   // Status panel info when before validation
        public static Color PN_VALIDATION_SCANING_COLOR = Color.LightGreen;     // Status panel info when validation in progress
        public static Color PN_VALIDATION_POST_COLOR = Color.Salmon;  // Status panel info when validation is complete
        #endregion Colors


        #region Constants
        /// <summary>
        /// Each element holds a default value then limits, for example default 7 within 0 to 100.
        /// </summary>
        public static CyCsElement C_OPTIMAL_SNR_VALUE = new CyCsElement(7, 0, 100);
        public static CyCsElement C_SUFFICIENT_SNR_VALUE = new CyCsElement(5, 0, 100);
        public static CyCsElement C_CROSSTALK_THRESHOLD_PERCENTAGE = new CyCsElement(20, 0, 100);
        public static CyCsElement C_WORSTCASE_CROSSTALK_THRESHOLD_PERCENTAGE = new CyCsElement(30, 0, 100);
        /// <summary>
        /// Minimum is 1, so at least one sensor is always counted.
        /// </summary>
        public static CyCsElement C_WORSTCASE_CROSSTALK_SENSOR_COUNT = new CyCsElement(2, 1, 100);
        #endregion

        #endregion

        #region Methods

        public static Point GetLocationOnBase(Point pt, Control host, Control newHost)
        {
            Point screenLocation = host.PointToScreen(pt);
            Point hostLocation = newHost.PointToClient(screenLocation);
            return hostLocation;
        }

        /// <summary>
        /// Coordinates are truncated to whole pixels before mapping, e.g. 10.9 becomes 10.
        /// </summary>
        public static PointF GetLocationOnBase(PointF pt, Control host, Control newHost)
        {
            Point ipt = new Point((int)pt.X, (int)pt.Y);
            return GetLocationOnBase(ipt, host, newHost);
        }

        /// <summary>
        /// Steps the shift up as the threshold rises. For example, 200 gives 200 &gt;&gt; 3 = 25,
        /// and 240 gives 240 &gt;&gt; 5 = 7. Thresholds of 254 and above give 0, and negative input
        /// gives a negative result.
        /// </summary>
        public static int GetHisteresisCoefficient(int fingerThreshold)
        {
            if (fingerThreshold < 220)
            {
                return fingerThreshold >> 3;
            }
            else if (fingerThreshold < 237)
            {
                return fingerThreshold >> 4;
            }
            else if (fingerThreshold < 245)
            {
                return fingerThreshold >> 5;
            }
            else if (fingerThreshold < 254)
            {
                return fingerThreshold >> 6;
            }
            return 0;
        }
        #endregion
    }
}
