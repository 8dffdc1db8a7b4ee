using System.Collections.Generic;
using System.Xml.Serialization;

namespace BLE_v3_10
{
    /// <summary>
    /// One "Service" element of the file list: an ID attribute and repeated "File" children, each a
    /// bare file name.
    /// </summary>
    public class CyApiServiceFileList
    {
        private string m_serviceID;
        private List<string> m_filesInclude;

        /// <summary>
        /// Gets or sets the ID of the service.  The ID is almost always equivalent to the service's string ID. 
        /// </summary>
        [XmlAttribute("ID")]
        public string ServiceID
        {
            get { return m_serviceID; }
            set { m_serviceID = value; }
        }

        /// <summary>
        /// Gets or sets all of the files needed for a particular service. 
        /// </summary>
        [XmlElement("File")]
        public List<string> FilesInclude
        {
            get { return m_filesInclude; }
            set { m_filesInclude = value; }
        }

        /// <summary>
        /// FilesInclude starts empty, so a Service element with no File children still gives an
        /// empty list rather than null.
        /// </summary>
        public CyApiServiceFileList()
        {
            m_filesInclude = new List<string>();
        }
    }
}
