using System.Text;
using System.ComponentModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines encoding info
    /// </summary>
    public class CyNcfEncodingInfo
    {
        ///<summary>
        /// Encoding name
        /// </summary>
        [Description("encodingname")]
        public string Name;

        /// <summary>
        /// Encoding value
        /// </summary>
        [Description("encodingvalue")]
        public string Value;
    }
}
