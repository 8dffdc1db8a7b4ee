using System.ComponentModel;
using System.Xml.Serialization;

namespace LIN_v5_0
{
    /// <summary>
    /// Defines the transmission type of a frame.
    /// </summary>
    public enum CyFrameType
    {
        /// <summary>
        /// The XmlEnum names are stored in saved settings, so keep this text stable.
        /// </summary>
        [Description("Unconditional")]
        [XmlEnum("Unconditional")]
        UNCONDITIONAL,
        [Description("Event-triggered")]
        [XmlEnum("Event-triggered")]
        EVENT_TRIGGERED
    }
}
