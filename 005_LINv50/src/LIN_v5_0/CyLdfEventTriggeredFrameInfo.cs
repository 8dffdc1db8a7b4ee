/*
 * Describes one event-triggered frame by name, with a collision-resolving schedule table name, a
 * nullable frame id and a list of frame names.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v5_0
{
    public class CyLdfEventTriggeredFrameInfo
    {
        [Description("Name")]
        public string Name;

        [Description("SCHEDULE_TABLE")]
        public string CollisionResolvingScheduleTable;

        [Description("FRAME_ID")]
        public int? Frame_Id;

        [Description("FRAMES")]
        public Collection<string> Frames;
    }
}
