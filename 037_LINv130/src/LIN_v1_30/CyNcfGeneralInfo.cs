using System.ComponentModel;


namespace LIN_v1_30
{
    /// <summary>
    /// This class defines general section
    /// </summary>
    public class CyNcfGeneralInfo
    {

        /// <summary>
        /// Protocol version
        /// </summary>
        [DescriptionAttribute("LIN_protocol_version")]
        public string ProtocolVersion;

        ///<summary>
        /// Supplier
        /// </summary>
        [DescriptionAttribute("supplier")]
        public int? Supplier;


        /// <summary>
        /// Function
        /// </summary>
        [DescriptionAttribute("function")]
        public int? Function;

        /// <summary>
        /// Variant
        /// </summary>
        [DescriptionAttribute("variant")]
        public int? Variant;

        /// <summary>
        /// Bitrate
        /// </summary>
        [DescriptionAttribute("bitrate")]
        public CyNcfBitrateInfo Bitrate;


        /// <summary>
        /// Sends wake up signal
        /// </summary>
        [DescriptionAttribute("sends_wake_up_signal")]
        public string SendsWakeupSignal;

    }
}
