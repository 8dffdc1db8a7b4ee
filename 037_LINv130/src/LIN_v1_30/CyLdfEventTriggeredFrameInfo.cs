using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines event triggered frame.
    /// </summary>
    public class CyLdfEventTriggeredFrameInfo
    {
        /// <summary>
        /// Name
        /// </summary>
        [Description("Name")]
        public string Name;

        /// <summary>
        /// Collision resolving schedule table
        /// </summary>
        [Description("SCHEDULE_TABLE")]
        public string CollisionResolvingScheduleTable;

        /// <summary>
        /// Frame id
        /// </summary>
        [Description("FRAME_ID")]
        public int? Frame_Id;

        /// <summary>
        /// Collection of frames
        /// </summary>
        [Description("FRAMES")]
        public Collection<string> Frames;

    }
}
