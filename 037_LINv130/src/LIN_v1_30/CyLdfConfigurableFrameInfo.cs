using System.ComponentModel;



namespace LIN_v1_30
{
    /// <summary>
    /// This class defines ConfigurableFrameInfo in LDF
    /// </summary>
     public class CyLdfConfigurableFrameInfo
    {

        /// <summary>
        /// Name of the frame.
        /// </summary>
        [Description("frame_name")]
        public string FrameName;

        /// <summary>
        /// Message.
        /// </summary>
        [Description("message_id")]
        public int? MessageId;

     }
}
