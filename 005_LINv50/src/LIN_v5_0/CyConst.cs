namespace LIN_v5_0
{
    /// <summary>
    /// Limits used for range checks in the setup tool.
    /// </summary>
    public struct CyConst
    {
        /// <summary>
        /// The Min module clock divider value.
        /// </summary>
        public const int INT_MIN_CLOCK_DIVIDER_VALUE = 75;
        /// <summary>
        /// The min baudrate value.
        /// </summary>
        public const int INT_MIN_BAUD_RATE_VALUE = 1000;
        /// <summary>
        /// The max baudrate value.
        /// </summary>
        public const int INT_MAX_BAUD_RATE_VALUE = 20000;
        /// <summary>
        /// The min Frame Length value.
        /// </summary>
        public const int INT_MIN_FRAME_LENGTH = 1;
        /// <summary>
        /// The max Frame Length value.
        /// </summary>
        public const int INT_MAX_FRAME_LENGTH = 8;
        /// <summary>
        /// The min supplier id.
        /// </summary>
        public const int INT_MIN_SUPPLIER_ID = 0;
        /// <summary>
        /// The max supplier id.
        /// </summary>
        public const int INT_MAX_SUPPLIER_ID = 0x7FFF;//32767
        /// <summary>
        /// The min function id.
        /// </summary>
        public const int INT_MIN_FUNCTION_ID = 0;
        /// <summary>
        /// The max function id.
        /// </summary>
        public const int INT_MAX_FUNCTION_ID = 0xFFFF;//65535
        /// <summary>
        /// The min variant.
        /// </summary>
        public const int INT_MIN_VARIANT = 0;
        /// <summary>
        /// The max variant.
        /// </summary>
        public const int INT_MAX_VARIANT = 0xFF;//255
        /// <summary>
        /// The min nad.
        /// </summary>
        public const int INT_NAD_MIN = 0x01;    //1
        /// <summary>
        /// The max nad.
        /// </summary>
        public const int INT_NAD_MAX = 0x7F;    //127
        /// <summary>
        /// The min frame ID.
        /// </summary>
        public const int INT_MIN_FRAME_ID = 0;
        /// <summary>
        /// The max frame ID.
        /// </summary>
        public const int INT_MAX_FRAME_ID = 59;
        /// <summary>
        /// The min message buffer value.
        /// </summary>
        public const int INT_MIN_MESSAGE_BUFF_VALUE = 6;
        /// <summary>
        /// The max message buffer value.
        /// </summary>
        public const int INT_MAX_MESSAGE_BUFF_VALUE = 4095;
    }
}
