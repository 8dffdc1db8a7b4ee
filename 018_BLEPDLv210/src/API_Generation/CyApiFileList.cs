/*
 * Decides which generated API source files a BLE component instance keeps, using a file list read
 * from XML. CyApiFileList holds the common, profile and HCI file names plus one
 * CyApiServiceFileList per service ID. Filter combines the parts that apply to the chosen mode and
 * services into an allowed-name list, then keeps only the customizers whose original file name is
 * in that list. GetAllApiFiles returns the common files and all service files, whatever the mode.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BLE_PDL_v2_10.Profiles;
using NorleNo.Extensions.Common;
using System.IO;

namespace BLE_PDL_v2_10.API_Generation
{
    [XmlRoot("ApiFileList")]
    public class CyApiFileList
    {
        private List<CyApiServiceFileList> m_serviceFileList;
        [XmlElement("Service")]
        public List<CyApiServiceFileList> ServiceFileList
        {
            get { return m_serviceFileList; }
            set { m_serviceFileList = value; }
        }

        /// <summary>
        /// The constructor creates only ServiceFileList. This list and the profile and HCI lists
        /// stay null unless the XML supplies them, and Filter and GetAllApiFiles read them without
        /// a null check.
        /// </summary>
        private List<String> m_commonFiles;
        [XmlArrayItem("File")]
        [XmlArray("Common")]
        public List<String> CommonFiles
        {
            get { return m_commonFiles; }
            set { m_commonFiles = value; }
        }

        private List<String> m_profileFiles;
        [XmlArray("Profile")]
        [XmlArrayItem("File")]
        public List<String> ProfileFiles
        {
            get { return m_profileFiles; }
            set { m_profileFiles = value; }
        }

        private List<String> m_hciFiles;
        [XmlArrayItem("File")]
        [XmlArray("Hci")]
        public List<String> HciFiles
        {
            get { return m_hciFiles; }
            set { m_hciFiles = value; }
        }

        public CyApiFileList()
        {
            m_serviceFileList = new List<CyApiServiceFileList>();
        }

        /// <summary>
        /// Gets all .c and .h files name for this component
        /// </summary>
        public List<String> GetAllApiFiles()
        {
            // Profile and HCI files are not included here, and a file named by several services
            // appears once for each of them.
            List<String> output = new List<string>();

            output.AddRange(this.CommonFiles);
            for (int ind = 0; ind < this.ServiceFileList.Count; ++ind)
            {
                output.AddRange(this.ServiceFileList[ind].FilesInclude);
            }

            return output;
        }

        /// <summary>
        /// The allowed names are the common files, the profile files when profile is true, the HCI
        /// files when hci is true, and the files of one service entry per selected service. For
        /// example, with profile true, hci false and one selected service matching entry S, the
        /// allowed names are Common + Profile + S. A customizer with OriginalName "dir/x.c" is then
        /// kept only if "x.c" is among them, and input order is preserved.
        /// </summary>
        public List<CyAPICustomizer> Filter(List<CyAPICustomizer> inputCustomizers, List<CyProfileTreeItem> selectedServices, Boolean profile, Boolean hci)
        {
            List<CyAPICustomizer> filteredCustomizers = new List<CyAPICustomizer>();

            List<String> allowedApiFiles = new List<String>();

            // Add all Common components to allowed list
            for (int i = 0; i < this.CommonFiles.Count; ++i)
            {
                allowedApiFiles.Add(this.CommonFiles[i]);
            }

            // Add all profile files to allowed list
            if (profile == true)
            {
                for (int i = 0; i < this.ProfileFiles.Count; ++i)
                {
                    allowedApiFiles.Add(this.ProfileFiles[i]);
                }
            }

            // Add all hci files to allowed list
            if (hci == true)
            {
                for (int i = 0; i < this.HciFiles.Count; ++i)
                {
                    allowedApiFiles.Add(this.HciFiles[i]);
                }
            }

            // Add all services from selectedServices
            for (int selectInd = 0; selectInd < selectedServices.Count; ++selectInd)
            {
                // Only the first matching entry is used for each selected service, and a selected
                // service with no matching entry adds nothing.
                for (int i = 0; i < this.ServiceFileList.Count; ++i)
                {
                    if (CyProfileData.ServiceUuidStringIdEqual(selectedServices[selectInd]) == false)
                    {// Custom service: use the custom service files
                        if (this.ServiceFileList[i].ServiceID == "org.bluetooth.service.custom")
                        {
                            allowedApiFiles.AddRange(this.ServiceFileList[i].FilesInclude);
                            break;
                        }
                    }
                    else
                    {// Known service: compare by service ID
                        // IDs are compared with ordinal, case-sensitive string equality.
                        if (selectedServices[selectInd].StringID == this.ServiceFileList[i].ServiceID)
                        {
                            allowedApiFiles.AddRange(this.ServiceFileList[i].FilesInclude);
                            break;
                        }
                    }
                }
            }

            // Keep only files that are allowed
            foreach (CyAPICustomizer customizer in inputCustomizers)
            {
                // Only the name part is compared, so directory parts of OriginalName are ignored,
                // and the match against allowed names is exact and case-sensitive.
                String filename = System.IO.Path.GetFileName(customizer.OriginalName);
                if (allowedApiFiles.Contains(filename) == true)
                {
                    filteredCustomizers.Add(customizer);
                }
            }

            return filteredCustomizers;
        }
    }

    public class CyApiServiceFileList
    {
        private String m_serviceID;
        [XmlAttribute("ID")]
        public String ServiceID
        {
            get { return m_serviceID; }
            set { m_serviceID = value; }
        }

        /// <summary>
        /// Filled from the repeated File elements of a Service element. The constructor makes it
        /// empty, so a service with no File elements adds nothing.
        /// </summary>
        private List<String> m_filesInclude;
        [XmlElement("File")]
        public List<String> FilesInclude
        {
            get { return m_filesInclude; }
            set { m_filesInclude = value; }
        }

        public CyApiServiceFileList()
        {
            m_filesInclude = new List<string>();
        }
    }
}
