using System.ComponentModel;

using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines FrameInfo in LDF
    /// </summary>
    public class CyLdfFrameInfo
    {
        ///<summary>
        /// Name of the frame
        /// </summary>
        [Description("FrameName")]
        public string FrameName;

        /// <summary>
        /// Id of the frame
        /// </summary>
        [Description("FRAME_ID")]
        public int? FrameId;


        ///<summary>
        /// Description of publisher of this frame
        /// </summary>
        [Description("PUBLISHED_BY")]
        public string PublishedBy;

        ///<summary>
        /// Size of the frame frame
        /// </summary>
        [Description("FRAME_SIZE")]
        public int? FrameSize;

        /// <summary>
        /// Collection of signals name
        /// </summary>
        [Description("SIGNAL_NAME")]
        public Collection<string> SignalName;

        /// <summary>
        /// Collection of offset values
        /// </summary>
        [Description("SIGNAL_OFFSET")]
        public Collection<int> SignalOffset;
    

    }
}
