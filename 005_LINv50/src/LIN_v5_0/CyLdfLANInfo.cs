/*
 * Gathers the general settings of one LIN network along with its lists of slaves, signals, frames,
 * node attributes and event-triggered frames. Each list holds instances of the other Ldf info
 * classes.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v5_0
{
    public class CyLdfLANInfo
    {
        #region General

        [Description("LIN_protocol_version")]
        public string LINProtocolVersion;

        [Description("LIN_language_version")]
        public string LIN_language_version;

        [Description("LDF_file_revision")]
        public string FileRevision;

        [Description("LIN_speed")]
        public decimal? LINSpeed;

        /// <summary>
        /// This field is not nullable, so an unset value reads as false, unlike the nullable speed.
        /// </summary>
        [Description("LIN_sig_byte_order_big_endian")]
        public bool LINByteOrderBigEndian;

        [Description("Master")]
        public string Master;

        /// <summary>
        /// Collection fields stay null until they are filled, so readers must check for null before
        /// iterating.
        /// </summary>
        [Description("Slaves")]
        public Collection<string> Slaves;

        [Description("Signals")]
        public Collection<CyLdfSignalInfo> Signals;

        [Description("Frames")]
        public Collection<CyLdfFrameInfo> Frames;

        [Description("Node_attributes")]
        public Collection<CyLdfNodeInfo> NodesAttributes;
 
        [Description("Event_triggered_frames")]
        public Collection<CyLdfEventTriggeredFrameInfo> EventTriggeredFrames;

        #endregion
    }
}
