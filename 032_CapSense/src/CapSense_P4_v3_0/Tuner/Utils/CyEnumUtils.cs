/*
 * Maps enumeration values and display labels to resource strings and chart types.
 * GetCommErrorDescription turns a communication error code into its resource text, and
 * GetThresholdTypeByName turns a threshold label into a chart line type. Each method has a
 * fallback for input it does not recognize.
 */
namespace CapSense_P4_v3_0.Tuner.Utils
{
    using System;
    using CapSense_P4_v3_0.Tuner.Communication;
    using CapSense_P4_v3_0.Tuner.Controls.Charts;

    /// <summary>
    /// Provides support for enumeration types, such as message related compositions
    /// </summary>
    internal static class CyEnumUtils
    {
        #region methods

        /// <summary>
        /// Gets human-readable error description by a communication subsystem error
        /// </summary>
        /// <param name="errorCode">Communication error code</param>
        /// <returns>Error description</returns>
        public static String GetCommErrorDescription(CyECommError errorCode)
        {
            // Each listed code returns its own resource string; any other value, such as an
            // integer cast to CyECommError, gets the generic communication error text instead of
            // an exception.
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
                case CyECommError.UNKNOWN:
                    return TunerResources.CommErrorUnknown;
                case CyECommError.NO_RESPONSE:
                    return TunerResources.CommErrorNoResponse;
                default:
                    return TunerResources.CommunicationError;
            }
        }

        #endregion
        /// <summary>
        /// Matching is exact and case-sensitive, so "finger threshold" or a trailing space gives
        /// None, as does null.
        /// </summary>
        public static CyEThresholdLineType GetThresholdTypeByName(string name)
        {
            switch (name)
            {
                case "Finger threshold": return CyEThresholdLineType.FingerThreshold;
                case "Noise threshold": return CyEThresholdLineType.NoiseThreshold;
                // The label "Hysteresis" maps to the MinusHysteresis line type.
                case "Hysteresis": return CyEThresholdLineType.MinusHysteresis;
                default: return CyEThresholdLineType.None;
            }

        }
    }
}
