/*
 * Integer result codes for tuner operations. Zero means success, and each failure has its own
 * nonzero value.
 */
namespace NorleNo.Gde.Tuner
{
    public static class CyTunerErrorCodes
    {
        public const int SUCCESS = 0;
        public const int ERR_CONFIGURE = 1;
        public const int ERR_CONNECT = 2;
        public const int ERR_DISCONNECT = 3;
        public const int ERR_NOT_CONFIGURED = 4;
        public const int ERR_NOT_CONNECTED = 5;
        public const int ERR_READ_DATA = 6;
        public const int ERR_WRITE_DATA = 7;
        public const int ERR_FAILED_ACK = 8;
        public const int ERR_PORT_NOT_FOUND = 9;
        /// <summary>
        /// Values run from 0 to 10 with no gaps or repeats.
        /// </summary>
        public const int ERR_PACKET_NOT_FOUND = 10;
    }
}
