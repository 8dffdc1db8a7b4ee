/*
 * Pairs a frame name with a message id that stays null when unset.
 */
using System.ComponentModel;

namespace LIN_v5_0
{
    public class CyLdfConfigurableFrameInfo
    {
        [Description("frame_name")]
        public string FrameName;

        [Description("message_id")]
        public int? MessageId;
    }
}
