using System.ComponentModel;

using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines SignalInfo in LDF
    /// </summary>
    public class CyLdfSignalInfo
    {
        ///<summary>
        /// Singal Name
        /// </summary>
        [Description("SignalName")]
        public string SignalName;

        /// <summary>
        /// Singal size
        /// </summary>
        [Description("SIGNAL_SIZE")]
        public int? SignalSize;

  
        /// <summary>
        /// Initial value could be a single value or an array
        /// </summary>

        [Description("INIT_VALUE")]
        public CyLdfInitValueInfo InitValue;

        /// <summary>
        /// Published by node
        /// </summary>

        [Description("PUBLISHED_BY")]
        public string PublishedBy;


        /// <summary>
        /// Collection of subscribed nodes
        /// </summary>

        [Description("SUBSCRIBED_BY")]
        public Collection<string> SubscribedBy;


    }
}
