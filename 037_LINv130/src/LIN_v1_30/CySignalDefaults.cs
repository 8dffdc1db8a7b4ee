/*
 * Default values and limits for signals: names, colours, the default type, an ID start number, a
 * name length limit, a tooltip delay, and length ranges for scalar and byte-array signals. The
 * three lookups return the default, minimum or maximum length for a SignalTypes value, and 0 for
 * any type other than Scalar and ByteArray.
 */
using System.Drawing;

namespace LIN_v1_30
{
    public struct CySignalDefaults
    {
        public const string SignalName = "Signal";
        public const string UnplacedGroupName = "Unplaced";
        public const string Response_Error_SignalName = "Response_Error";
        /// <summary>
        /// These colours are static fields rather than const, because Color cannot be const; they
        /// can be reassigned at run time.
        /// </summary>
        public static Color ETFramesColor = Color.Gray;
        public static Color SignalColor = Color.SkyBlue;
        public const SignalTypes SigType = SignalTypes.Scalar;
        
        /// <summary>
        /// Scalar signals default to 8 and may range from 1 to 16.
        /// </summary>
        public const int ScalarSignalLength = 8;
        public const int MinScalarSignalLength = 1;
        public const int MaxScalarSignalLength = 16;
        public const int ScalarSignalInitialValue = 0;
        
        /// <summary>
        /// Byte-array signals default to 64, which is also their maximum; the range is 1 to 64.
        /// </summary>
        public const int ByteArraySignalLength = 64;
        public const int MinByteArraySignalLength = 1;
        public const int MaxByteArraySignalLength = 64;
        public const int ByteArraySignalInitialValue = 0;
        
        public const int StartSignulIDNumber = 1;

        public const int MaxSignalNameLength = 126;

        public const int ToolTipDelay = 6000;

        /// <summary>
        /// Example: SignalTypes.ByteArray gives 64, SignalTypes.Scalar gives 8.
        /// </summary>
        public static int GetSignalDefaultLength(SignalTypes signalType)
        {
            switch (signalType)
            {
                case SignalTypes.Scalar: return CySignalDefaults.ScalarSignalLength;
                case SignalTypes.ByteArray: return CySignalDefaults.ByteArraySignalLength;
                default: return 0;
            }
        }

        public static int GetSignalDefaultMinLength(SignalTypes signalType)
        {
            switch (signalType)
            {
                case SignalTypes.Scalar: return CySignalDefaults.MinScalarSignalLength;
                case SignalTypes.ByteArray: return CySignalDefaults.MinByteArraySignalLength;
                default: return 0;
            }
        }

        public static int GetSignalDefaultMaxLength(SignalTypes signalType)
        {
            switch (signalType)
            {
                case SignalTypes.Scalar: return CySignalDefaults.MaxScalarSignalLength;
                case SignalTypes.ByteArray: return CySignalDefaults.MaxByteArraySignalLength;
                default: return 0;
            }
        }
    }
}
