using System.Xml.Serialization;

namespace LIN_v5_0
{
    /// <summary>
    /// LDF details for one frame: its message ID and the node that publishes it.
    /// </summary>
    struct CyFrameLDFInfo
    {
        /// <summary>
        /// LIN message ID
        /// </summary>
        public int MessageID;

        /// <summary>
        /// A string specifying which node publishes the LIN frame, "Master" or the
        /// "Slave_Name" as defined in the LDF file
        /// </summary>
        public string PublishedBy;
    }
}
