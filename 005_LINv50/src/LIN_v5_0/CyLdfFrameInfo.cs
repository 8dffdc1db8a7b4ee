/*
 * Describes one frame: its name, a nullable id and size, the name of the publishing node, and the
 * names and offsets of its signals.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v5_0
{
    public class CyLdfFrameInfo
    {
        [Description("FrameName")]
        public string FrameName;
        
		[Description("FRAME_ID")]
        public int? FrameId;
        
		[Description("PUBLISHED_BY")]
        public string PublishedBy;
        
		[Description("FRAME_SIZE")]
        public int? FrameSize;
        
		/// <summary>
		/// Names and offsets are kept in two separate collections, and nothing here keeps their
		/// lengths equal.
		/// </summary>
		[Description("SIGNAL_NAME")]
        public Collection<string> SignalName;
        
		[Description("SIGNAL_OFFSET")]
        public Collection<int> SignalOffset;
    }
}
