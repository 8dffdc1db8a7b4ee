using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace LIN_v5_0
{
    /// <summary>
    /// Holds information about NCF file.
    /// </summary>
    public class CyNcfInfo
    {
        /// <summary>
        /// General equals LIN_language_version = "x.x". x.x is the definition of LIN language version.
        /// </summary>
        [Description("LIN_language_version")]
        public string LanguageVersion;

        /// <summary>
        /// Content of file revision field.
        /// </summary>
        [Description("NCF_file_revision")]
        public string FileRevision;

        /// <summary>
        /// If the LIN network is Big-endian or not.
        /// </summary>
        [Description("LIN_sig_byte_order_big_endian")]
        public bool LINByteOrderBigEndian;

        /// <summary>
        /// List of CyNcfNodeInfo with all node frames.
        /// NCF only have one node.
        /// </summary>
        [Description("Nodes")]
        public Collection<CyNcfNodeInfo> Nodes;
    }

    /// <summary>
    /// Holds information about the single node.
    /// </summary>
    public class CyNcfNodeInfo
    {
        /// <summary>
        /// Node name.
        /// </summary>
        [Description("nodename")]
        public string Name;

        /// <summary>
        /// Information about the node.
        /// </summary>
        [Description("general")]
        public CyNcfGeneralInfo General;
        
        /// <summary>
        /// Information about the diagnostic attributes.
        /// </summary>
        [Description("diagnostic")]
        public CyNcfDiagnosticInfo Diagnostic;

        /// <summary>
        /// A list with all frames definitions.
        /// </summary>
        [Description("frames")]
        public Collection<CyNcfFrameInfo> Frames;

        /// <summary>
        /// A list with all encoding types definitions.
        /// </summary>
        [Description("encoding")]
        public Collection<CyNcfEncodingInfo> Encodings;

        /// <summary>
        /// Information about the Status Management.
        /// </summary>
        [Description("status_management")]
        public CyNcfStatusManagementInfo StatusManagement;

        /// <summary>
        /// Information about the free text attributes.
        /// </summary>
        [Description("free_text")]
        public string FreeText;
    }
}
