/*
 * Holds a node's general data: the protocol version, nullable supplier, function and variant
 * numbers, a bitrate description and the wake-up setting.
 */
using System.ComponentModel;

namespace LIN_v5_0
{
    public class CyNcfGeneralInfo
    {
        [Description("LIN_protocol_version")]
        public string ProtocolVersion;

        [Description("supplier")]
        public int? Supplier;

        [Description("function")]
        public int? Function; 

        [Description("variant")]
        public int? Variant;

        [Description("bitrate")]
        public CyNcfBitrateInfo Bitrate;

        /// <summary>
        /// The wake-up setting is kept as a string rather than a bool.
        /// </summary>
        [Description("sends_wake_up_signal")]
        public string SendsWakeupSignal;
    }
}
