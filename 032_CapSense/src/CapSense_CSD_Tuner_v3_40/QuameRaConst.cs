/*
 * Holds shared tuner settings: limits for SNR measurement and graph and log buffers, threshold
 * elements for SNR and crosstalk checks, drawing colors for sensors and validation states, and
 * helpers that re-express a point from one control's coordinates in another's. The coordinate
 * helpers route every point through screen coordinates, so the two controls need not be parent and
 * child.
 */
using System;
using CapSense_CSD_v3_40;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense_CSD_Tuner_v3_40
{
    // new positioning util functions

    // returned coordinates are base on [newHost] Control which should be the member of [host]'s hierachy
    // functions return converted [pt] - which was defined on [host] coordinates

    public class QuameRaConst
    {
        // CapSense TouchBar constants

        public const double MAX_SNR_CALC_IN_SEC = 2.5;

        public const uint MAX_SNR_PACKETS_COUNT = 100;

        public const int MAX_POINTS_GRAPH_BUFFER = 500; // points

        public const int MAX_POINTS_LOG_BUFFER = 500;

        public const int MAX_ERROR_VALUE = 100;

        // emc and optimization constants 

        public static CyCsElement C_OPTIMAL_SNR_VALUE            = new CyCsElement(7, 0, 100);
        public static CyCsElement C_SUFFICIENT_SNR_VALUE         = new CyCsElement(5, 0, 100);
        public static CyCsElement C_CROSSTALK_THRESHOLD_PERCENTAGE = new CyCsElement(20, 0, 100);
        public static CyCsElement C_WORSTCASE_CROSSTALK_THRESHOLD_PERCENTAGE = new CyCsElement(30, 0, 100);
        public static CyCsElement C_WORSTCASE_CROSSTALK_SENSOR_COUNT = new CyCsElement(2, 1, 100);

        public static String SNS_ERROR_TXT = "C";

        // sensor and addition objects for drawing

        public static Color CNT_SELECTED_COLOR = Color.Salmon;
        public static Color CNT_NONSELECTED_COLOR = Color.Gray;
        public static Color SNS_TOUCHED_COLOR = Color.Salmon;
        public static Color SNS_UNTOUCHED_COLOR = Color.LightGreen;
        public static Color SNS_TEXT_COLOR = Color.DarkGreen;
        public static Color SNS_OUTLINE_COLOR = Color.DarkGray;
        public static Color SNS_SNR_COLOR = Color.Black;

        public static Color WI_POSITION_TEXT_COLOR = Color.Gray;
        public static Color CNT_PRESSHERE_COLOR_H = Color.Gray;
        public static Color CNT_PRESSHERE_COLOR = Color.Salmon;

        // validation tab constants
        public static Color PN_VALIDATION_PRE_COLOR = Color.Orange;
        public static Color PN_VALIDATION_SCANING_COLOR = Color.LightGreen;
        public static Color PN_VALIDATION_POST_COLOR = Color.Salmon;      
  
        /// <summary>
        /// Maps host client coordinates to screen and then into newHost client coordinates. For
        /// example, pt (10,10) on a host whose client origin sits at screen (100,50) becomes screen
        /// (110,60); if newHost's origin is at screen (80,40), the result is (30,20).
        /// </summary>
        public static Point GetLocationOnBase(Point pt, Control host, Control newHost)
        {
            return newHost.PointToClient(host.PointToScreen(pt));
        }

        public static PointF GetLocationOnBase(PointF pt, Control host, Control newHost)
        {
            // The casts truncate toward zero, so (3.7,-1.2) becomes (3,-1) and any fraction is
            // lost before conversion.
            Point loc = new Point((int)pt.X, (int)pt.Y);
            // The integer result is widened back to PointF, so the returned coordinates are always
            // whole numbers.
            return (PointF)GetLocationOnBase(loc, host, newHost);
        }
    }
}
