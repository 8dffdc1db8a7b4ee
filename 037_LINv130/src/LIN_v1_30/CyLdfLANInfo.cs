using System.ComponentModel;

using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines LIN_description_file
    /// </summary>
    public class CyLdfLANInfo
    {
        /// <summary>
        /// Protocol version
        /// </summary>
        [Description("LIN_protocol_version")]
        public string LINProtocolVersion;

        /// <summary>
        /// Language version
        /// </summary>
        [Description("LIN_language_version")]
        public string LIN_language_version;

        

        /// <summary>
        /// LIN speed in kbps
        /// </summary>
        [Description("LIN_speed")]
        public decimal? LINSpeed;

        /// <summary>
        /// Master Node name
        /// </summary>
        [Description("Master")]
        public string Master;

        /// <summary>
        /// Slave Node Collection.
        /// </summary>
        [Description("Slaves")]
        public Collection<string> Slaves;

        /// <summary>
        /// Singals Collection.
        /// </summary>
        [Description("Signals")]
        public Collection<CyLdfSignalInfo> Signals;

        /// <summary>
        /// Frames Collection.
        /// </summary>
        [Description("Frames")]
        public Collection<CyLdfFrameInfo> Frames;

        /// <summary>
        /// Nodes Collection.
        /// </summary>
        [Description("Node_attributes")]
        public Collection<CyLdfNodeInfo> NodesAttributes;

        /// <summary>
        /// Event triggered Frame Collection.
        /// </summary>
        [Description("Event_triggered_frames")]
        public Collection<CyLdfEventTriggeredFrameInfo> EventTriggeredFrames;

    }
}
