using System;

using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines bitrate section
    /// </summary>
    public class CyNcfBitrateInfo
    {

        /// <summary>
        /// Type of the bitrate
        /// </summary>
        [Description("BITRATETYPE")]
        public string Type;

        /// <summary>
        /// min value
        /// </summary>
        [Description("Min")]
        public string MinValue;

        /// <summary>
        /// max value
        /// </summary>
        [Description("Max")]
        public string MaxValue;


        /// <summary>
        /// Collection of bitrates
        /// </summary>
        [Description("Bitrate")]
        public Collection<string> Birates;
    }
}
