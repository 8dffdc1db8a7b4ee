using System.Text;
using System.ComponentModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines a singal section
    /// </summary>
    public class CyNcfSignalInfo
    {
        /// <summary>
        /// Name of the signal
        /// </summary>
        [Description("signalname")]
        public string Name;

        ///<summary>
        /// size of the signal
        /// </summary>
        [Description("size")]
        public int? Size;

        /// <summary>
        /// InitValue of the signal
        /// </summary>
        [Description("init_value")]
        public CyNcfInitValueInfo InitValue;

        /// <summary>
        /// Offset
        /// </summary>
        [Description("offset")]
        public int? Offset;

        /// <summary>
        /// Encoding name
        /// </summary>
        [Description("encodingname")]
        public string EncodingName;

        /// <summary>
        /// Signal description 
        /// </summary>
        [Description("description")]
        public string Description;
    }
}
