/*
 * Describes one frame: its direction, name, nullable length, minimum and maximum period, an
 * event-triggered frame name and its signals.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v5_0
{
    public class CyNcfFrameInfo
    {
        /// <summary>
        /// This field is not nullable, so an unset kind holds the zero value of CyFrameDirection.
        /// </summary>
        [Description("framekind")]
        public CyFrameDirection Kind;

        [Description("framename")]
        public string Name;

        [Description("length")]
        public int? Length;

        [Description("min_period")]
        public int? MinPeriod;

        [Description("max_period")]
        public int? MaxPeriod;

        [Description("event_triggered_frame")]
        public string EventTriggeredFrame;

        [Description("signals")]
        public Collection<CyNcfSignalInfo> Signals;
    }
}
