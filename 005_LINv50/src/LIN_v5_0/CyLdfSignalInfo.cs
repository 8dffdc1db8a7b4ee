/*
 * Describes one signal: its name, a nullable size, an initial value, the publishing node name and
 * the names of subscribing nodes.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v5_0
{
    public class CyLdfSignalInfo
    {
        [Description("SignalName")]
        public string SignalName;

        [Description("SIGNAL_SIZE")]
        public int? SignalSize;

        /// <summary>
        /// Holds a reference to a CyLdfInitValueInfo, which stays null until assigned.
        /// </summary>
        [Description("INIT_VALUE")]
        public CyLdfInitValueInfo InitValue;

        [Description("PUBLISHED_BY")]
        public string PublishedBy;

        [Description("SUBSCRIBED_BY")]
        public Collection<string> SubscribedBy;
    }
}
