/*
 * Collects the fixed values the configuration tabs use to bound and label user input: clock source
 * names, divider and baud-rate slider limits, frame ID, length and message ID ranges, the frames
 * grid column order and cell texts, and transport-layer buffer sizes and NAD choice lists. The
 * structs hold only const and static members. Colours and arrays are static readonly because a
 * Color or an array cannot be a C# const; readonly stops the reference being replaced but not an
 * array's contents being edited.
 */
using System.Drawing;

namespace LIN_v5_0
{
    #region CONSTANTS
    public struct CyClockConstants
    {
        #region public VC3_Src_Values
        /// <summary>
        /// (VC3:: VC3_Src value == VC1 or not).
        /// </summary>
        public const string CMX_VC3_SRC_SYSCLK_DIV_1 = "SysClk/1";
        #endregion

        #region public System clock values
        public const string STR_SYS_CLK_SOURCE_INTERNAL = "Internal 24_MHz";
        public const string STR_SYS_CLK_SOURCE_EXTERNAL = "External P1[4]";
        #endregion

        #region Values for System clock slider
        /// <summary>
        /// VC3 slider limits depend on the sync setting: 100 to 222 when used, 1 to 256 when not.
        /// </summary>
        public const int INT_VC3_MAX_AUTO_BR_SYNC_USED = 222;
        public const int INT_VC3_MAX_AUTO_BR_SYNC_NOT_USED = 256;
        public const int INT_VC3_MIN_AUTO_BR_SYNC_USED = 100;
        public const int INT_VC3_MIN_AUTO_BR_SYNC_NOT_USED = 1;
        public const int INT_VC1_MIN_VALUE = 2;
        public const int INT_VC1_MAX_VALUE = 16;
        public const int INT_MIN_BAUD_RATE_VALUE = 1000;
        public const int INT_MAX_BAUD_RATE_VALUE = 20000;// Assuming 20Kbits is the max. And break is optional. And its a maximum usage scenario.
        public const int INT_SERVICE_FRAMES_COUNT = 2;
        public const int INT_BUS_INACTIVITY_TIME = 7;
        #endregion

        #region System clock source values
        public const string CMX_VC3_SRC_VC1 = "VC1";
        #endregion
        /// <summary>
        /// Declared decimal, so they combine with other decimal values in clock arithmetic without
        /// casts.
        /// </summary>
        public const decimal ULONG_SYS_CLK_89063HZ = 89063;
        public const decimal ULONG_SYS_CLK_25200000HZ = 25200000;
        public const decimal ULONG_SYS_CLK_24MHZ = 24000000;
        public const decimal ULONG_SYS_CLK_6MHZ = 6000000;
        public const string CMX_VC3_PARAM_NAME = "VC3 Divider";
        public const string CMX_VC1_PARAM_NAME = "VC1= SysClk/N";
        public const string CMX_VC3_SOURCE_PARAM_NAME = "VC3 Source";
    } // struct CyClockConstants
    /*************************************************************************************************************/
    //****Constants for frames and signals messages display
    /*************************************************************************************************************/
    public struct CyFramesConstants
    {
        public const int DEFAULT_ID_MIN = 0;
        /// <summary>
        /// Default IDs 0 to 59 give 60 values, matching LIN_FRAMES_MAX_COUNT; the broadcast range
        /// 56 to 59 is the last four of them.
        /// </summary>
        public const int DEFAULT_ID_MAX = 59;
        public const int BROADCAST_ID_MIN = 56;
        public const int BROADCAST_ID_MAX = 59;
        public const int MESSAGE_ID_MIN = 0;
        /// <summary>
        /// The range 0 to 65535 fits a 16-bit unsigned value, and CyFrameInfo stores the message ID
        /// as uint.
        /// </summary>
        public const int MESSAGE_ID_MAX = 65535;
        public const int FRAME_LENGTH_MIN = 1;
        public const int FRAME_LENGTH_MAX = 8;
        public const string DEFAULT_FRAME_NAME = "Frame_N";
        public const string HEX_PREFIX = "0x";
        public const int LIN_FRAMES_MAX_COUNT = 60;
        public const int INT_MIN_FRAME_LENGTH = 1;
        public const int INT_MAX_FRAME_LENGTH = 8;
        public const int DEFAULT_FRAME_LEN_VALUE = 8;
        public const int INT_FRAME_CONFIG_SIZE = 3;
        public static readonly Color INVALID_CELL_COLOR = Color.Bisque;
        public static readonly Color READ_ONLY_CELL_COLOR = SystemColors.Control;
        /// <summary>
        /// Color.Empty is the value meaning no colour has been set.
        /// </summary>
        public static readonly Color DEFAULT_CELL_COLOR = Color.Empty;
        public static readonly Color CELL_TEXT_COLOR_BLACK = Color.Black;
        public static readonly Color CELL_TEXT_COLOR_RED = Color.Red;
        public static readonly Color FRAME_NAME_TEXT_ERR_COLOR = Color.Red;
        // Frames grid columns (CyFramesDataGrid.Designer order) and the cell texts CyFramesTab reads.
        public const int GRID_COLUMN_CREATE_NUMBER = 0;
        /// <summary>
        /// Each index must match the grid's column position; inserting a column shifts every index
        /// after it.
        /// </summary>
        public const int GRID_COLUMN_FRAME_NAME = 1;
        public const int GRID_COLUMN_DEF_ID = 2;
        public const int GRID_COLUMN_MSG_ID = 3;
        public const int GRID_COLUMN_DIRECTION = 4;
        public const int GRID_COLUMN_LENGTH = 5;
        public const int GRID_COLUMN_FRAME_TYPE = 6;
        public const int GRID_COLUMN_ASSOCIATION = 7;
        public const string PUBLISH_FRAME_TYPE = "Publish";
        public const string SUBSCRIBE_FRAME_TYPE = "Subscribe";
        public const string FRAME_TYPE_RAWJ5_STRING = "Unconditional";
        public const string FRAME_TYPE_ETSTAMP_STRING = "Event-Triggered";
        public const string ASSOCIATED_FRAME_NONE = "None";
        /// <summary>
        /// Alias of BROADCAST_ID_MIN, so it follows that value (56) if it changes.
        /// </summary>
        public const int J2602_BROADCAST_FIRST_ID = BROADCAST_ID_MIN;
        public const int MAX_FRAME_NAME_LENGTH = 64;
    }
    /*************************************************************************************************************/

    /*************************************************************************************************************/
    //****Constants for TL only!
    /*************************************************************************************************************/
    public struct CyTransportLayerConstants
    {
        public const ushort INT_MIN_LEN_RAW_TL_API_QUEUE_DATA_BUFF = 8;
        public const int INT_MIN_LEN_ALL_TL_API_DATA_BUFF = 6;
        /// <summary>
        /// Static and not readonly, so it starts null and any code may assign it; readers must
        /// handle null until then.
        /// </summary>
        public static string[] INT_ARRAY_INIT_NAD_NORMAL_RANGE = null;

        public const string STR_COOKED_TRANSPOR_LAYER_API = "Cooked Transport Layer API";

        /// <summary>
        /// NAD lists are kept as hex text for display; they shrink from 16 entries (0x60 to 0x6F in
        /// steps of one) to 9, 5 and 3, each beginning with 0x60 and ending with 0x6F.
        /// </summary>
        public static readonly string[] INT_ARRAY_INIT_NAD_RANGE_TO_4_FRAMES = { "0x60", "0x61", "0x62", "0x63", 
                                                                                 "0x64", "0x65", "0x66", "0x67", 
                                                                                 "0x68", "0x69", "0x6A", "0x6B", 
                                                                                 "0x6C", "0x6D", "0x6E", "0x6F" };
        /// <summary>
        /// Steps by two from 0x60 to 0x6E, then adds 0x6F.
        /// </summary>
        public static readonly string[] INT_ARRAY_INIT_NAD_RANGE_TO_8_FRAMES = { "0x60", "0x62", "0x64", "0x66", "0x68", "0x6A", "0x6C", "0x6E", "0x6F" };
        public static readonly string[] INT_ARRAY_INIT_NAD_RANGE_TO_16_FRAMES = { "0x60", "0x64", "0x68", "0x6E", "0x6F" };
        public static readonly string[] INT_ARRAY_INIT_NAD_RANGE_FROM_16_FRAMES = { "0x60", "0x6E", "0x6F" };
    }
    /*************************************************************************************************************/
    #endregion
}
