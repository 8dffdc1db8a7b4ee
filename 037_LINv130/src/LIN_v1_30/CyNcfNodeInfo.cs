using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// This class defines a LIN ncf node
    /// </summary>
    public class CyNcfNodeInfo
    {
        /// <summary>
        /// Node Name
        /// </summary>
        [DescriptionAttribute("nodename")]
        public string Name;

        ///<summary>
        /// General
        /// </summary>
        [DescriptionAttribute("general")]
        public CyNcfGeneralInfo General;

        ///<summary>
        /// Diagnostic
        /// </summary>
        [DescriptionAttribute("diagnostic")]
        public CyNcfDiagnosticInfo Diagnostic;

        ///<summary>
        /// Frames
        /// </summary>

        [DescriptionAttribute("frames")]
        public Collection<CyNcfFrameInfo> Frames;

        ///<summary>
        /// Encodings
        /// </summary>
        [DescriptionAttribute("encoding")]
        public Collection<CyNcfEncodingInfo> Encodings;


        ///<summary>
        /// StatusManagement info
        /// </summary>
        [DescriptionAttribute("status_management")]
        public CyNcfStatusManagementInfo StatusManagement;

        ///<summary>
        /// Free Text
        /// </summary>
        [DescriptionAttribute("free_text")]
        public string FreeText;
    }
}
