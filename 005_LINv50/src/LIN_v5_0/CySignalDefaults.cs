/*
 * Constant defaults for new signals and per-type length limits. The three lookups map Scalar and
 * ByteArray to their default, minimum and maximum lengths and return 0 for any other SignalTypes
 * value.
 */
namespace LIN_v5_0 {
    public struct CySignalDefaults
    {
        public const string SignalName   = "Signal";
        public const string UnplacedGroupName   = "Unplaced";
        public const string Response_Error_SignalName = "Response_Error";

        public const SignalTypes SigType = SignalTypes.Scalar;
        public const int ScalarSignalLength  = 8;
        public const int MinScalarSignalLength = 1;
        public const int MaxScalarSignalLength = 16;
        public const int ScalarSignalInitialValue = 0; 
        
        public const int ByteArraySignalLength = 64;
        public const int MinByteArraySignalLength = 1;
        public const int MaxByteArraySignalLength = 64;
        public const int ByteArraySignalInitialValue = 0;
        
        public const int StartSignulIDNumber = 1;
        public const int MaxSignalNameLength = 126;

        public const int ToolTipDelay = 6000;

        /// <summary>
        /// Returns 8 for Scalar and 64 for ByteArray.
        /// </summary>
        public static int GetSignalDefaultLength(SignalTypes signalType)
        {
            switch (signalType)
            {
                case SignalTypes.Scalar:
                    return ScalarSignalLength;
                case SignalTypes.ByteArray:
                    return ByteArraySignalLength;
            }
            return 0;
        }

        public static int GetSignalDefaultMinLength(SignalTypes signalType)
        {
            switch (signalType)
            {
                case SignalTypes.Scalar:
                    return MinScalarSignalLength;
                case SignalTypes.ByteArray:
                    return MinByteArraySignalLength;
            }
            return 0;
        }

        /// <summary>
        /// As in the two lookups above, 0 marks a type outside the two handled cases, not a real
        /// length.
        /// </summary>
        public static int GetSignalDefaultMaxLength(SignalTypes signalType)
        {
            switch (signalType)
            {
                case SignalTypes.Scalar:
                    return MaxScalarSignalLength;
                case SignalTypes.ByteArray:
                    return MaxByteArraySignalLength;
            }
            return 0;
        }

        /// <summary>
        /// These colors are static fields, not constants, because C# allows no Color const; they
        /// can be reassigned at run time.
        /// </summary>
        public static System.Drawing.Color ETFramesColor = System.Drawing.Color.Gray;
        public static System.Drawing.Color SignalColor = System.Drawing.Color.SkyBlue;
    }
}
