using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines a frame section
    /// </summary>
    public class CyNcfFrameInfo
    {
        ///<summary>
        /// Kind of the frame
        /// </summary>
        [Description("framekind")]
        public CyFrameDirection Kind;

        /// <summary>
        /// Name of the frame
        /// </summary>
        [Description("framename")]
        public string Name;

        /// <summary>
        /// Length of the frame
        /// </summary>
        [Description("length")]
        public int? Length;

        ///<summary>
        /// Min period value
        /// </summary>
        [Description("min_period")]
        public int? MinPeriod;

        ///<summary>
        /// Max period value
        /// </summary>
        [Description("max_period")]
        public int? MaxPeriod;

        ///<summary>
        /// Event triggered frame
        /// </summary>
        [Description("event_triggered_frame")]
        public string EventTriggeredFrame;

        ///<summary>
        /// Collection of singals defined in a frame
        /// </summary>
        [Description("signals")]
        public Collection<CyNcfSignalInfo> Signals;
    }
}
