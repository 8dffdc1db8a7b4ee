/*
 * Turns a CyECommError code into a user-facing description taken from TunerResources. Each listed
 * code has its own resource string. Any value not listed, such as a code added to the enum later,
 * falls back to the generic communication error text instead of failing, so callers always get a
 * string to show.
 */
using System;
using CapSense.Tuner.Communication;

namespace CapSense.Tuner.Utils
{
    /// <summary>
    /// Enum utils implementation.
    /// </summary>
    internal static class CyEnumUtils
    {
        /// <summary>
        /// Returns communication error description.
        /// </summary>
        /// <param name="errorCode">Communication error.</param>
        /// <returns>Error description.</returns>
        public static string GetCommErrorDescription(CyECommError errorCode)
        {
            // The switch is the only mapping between error codes and text, so a new CyECommError
            // member needs its own case here or it shows only the generic message.
            switch (errorCode)
            {
                case CyECommError.SUCCESS:
                    return TunerResources.CommErrorSuccess;

                case CyECommError.ERR_CONFIGURE:
                    return TunerResources.CommErrorConfigure;

                case CyECommError.ERR_CONNECT:
                    return TunerResources.CommErrorConnect;

                case CyECommError.ERR_DISCONNECT:
                    return TunerResources.CommErrorDisconnect;

                case CyECommError.ERR_NOT_CONFIGURED:
                    return TunerResources.CommErrorNotConfigured;

                case CyECommError.ERR_NOT_CONNECTED:
                    return TunerResources.CommErrorNotConnected;

                case CyECommError.ERR_READ_DATA:
                    return TunerResources.CommErrorReadData;

                case CyECommError.ERR_WRITE_DATA:
                    return TunerResources.CommErrorWriteData;

                case CyECommError.ERR_FAILED_ACK:
                    return TunerResources.CommErrorFailedAck;

                case CyECommError.ERR_PORT_NOT_FOUND:
                    return TunerResources.CommErrorPortNotFound;

                case CyECommError.ERR_PACKET_NOT_FOUND:
                    return TunerResources.CommErrorPacketNotFound;

                case CyECommError.UNKNOWN:
                    return TunerResources.CommErrorUnknown;

                case CyECommError.NO_RESPONSE:
                    return TunerResources.CommErrorNoResponse;

                // Unlisted values return the generic message rather than throwing, unlike the
                // formatters in CyTunerFormat, so error reporting never raises an exception of its
                // own.
                default:
                    return TunerResources.CommunicationError;
            }
        }
    }
}
