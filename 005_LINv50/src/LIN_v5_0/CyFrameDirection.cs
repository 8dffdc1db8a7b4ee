using System.ComponentModel;
using System.Xml.Serialization;

namespace LIN_v5_0
{
    /// <summary>
    /// Defines whether a frame is published or subscribed.
    /// </summary>
    public enum CyFrameDirection
    {
        /// <summary>
        /// The XmlEnum names are the text written to saved settings, so renaming them breaks
        /// loading of existing files.
        /// </summary>
        [Description("Publish")]
        [XmlEnum("Publish")]
        PUBLISH,
        [Description("Subscribe")]
        [XmlEnum("Subscribe")]
        SUBSCRIBE
    }
}
