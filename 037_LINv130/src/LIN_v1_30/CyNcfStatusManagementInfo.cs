using System.ComponentModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines status management section
    /// </summary>
    public class CyNcfStatusManagementInfo
    {
        ///<summary>
        /// Response error
        /// </summary>
        [DescriptionAttribute("response_error")]
        public string ResponseError;
    }
}
