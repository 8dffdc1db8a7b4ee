namespace LIN_v5_0
{
    /// <summary>
    /// This constant structure defines the J2602 compliance baudrate and the maximum baudrate
    /// inaccuracy from the set baudrate to the baudrate that is actually being used.
    /// </summary>
    public struct CyBaudRateConstants
    {
        /// <summary>
        /// The int bit rate for the J2602 protocol
        /// </summary>
        public const int INT_J2602_COMPLIANCE_BAUD_RATE = 10417;
        /// <summary>
        /// The baudrate inaccuracy float.
        /// </summary>
        public const float FLOAT_BAUD_RATE_INACCURACY = 0.02f;
    }
}
