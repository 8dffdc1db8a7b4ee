using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines the node capability file
    /// </summary>
    public class CyNcfInfo
    {
        /// <summary>
        /// Language version
        /// </summary>
        [Description("LIN_language_version")]
        public string LanguageVersion;

        /// <summary>
        /// Collection of nodes
        /// </summary>
        [Description("Nodes")]
        public Collection<CyNcfNodeInfo> Nodes;

            
    }
}
