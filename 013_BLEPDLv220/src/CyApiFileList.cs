/*
 * Describes, as an XML-serializable list, which API source files belong to the common, profile,
 * HCI and per-service groups, and uses that list to pick which customizer files to keep. Filter
 * gathers the allowed file names for the given mode flags and selected services. It then keeps
 * only the input customizers whose original file name is in that set. The constructor leaves the
 * common, profile and HCI lists null, so they must be assigned, as XML deserialization does from
 * the matching elements, before GetAllApiFiles or Filter enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Extensions.Common;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using BLE_PDL_v2_20.Profiles;

namespace BLE_PDL_v2_20
{
    [XmlRoot("ApiFileList")]
    public class CyApiFileList
    {
        private List<CyApiServiceFileList> m_serviceFileList;
        private List<string> m_commonFiles;
        private List<string> m_profileFiles;
        private List<string> m_hciFiles;

        /// <summary>
        /// Each Service element maps one service ID to the file names that service contributes.
        /// </summary>
        [XmlElement("Service")]
        public List<CyApiServiceFileList> ServiceFileList
        {
            get { return m_serviceFileList; }
            set { m_serviceFileList = value; } 
        }

        [XmlArray("Common"), XmlArrayItem("File")]
        public List<string> CommonFiles
        {
            get { return m_commonFiles; }
            set { m_commonFiles = value; }
        }

        [XmlArray("Profile"), XmlArrayItem("File")]
        public List<string> ProfileFiles
        {
            get { return m_profileFiles; }
            set { m_profileFiles = value; }
        }

        [XmlArray("Hci"), XmlArrayItem("File")]
        public List<string> HciFiles
        {
            get { return m_hciFiles; }
            set { m_hciFiles = value; }
        }

        public CyApiFileList()
        {
            m_serviceFileList = new List<CyApiServiceFileList>();
        }

        /// <summary>
        /// This function will create the list with all patterns.
        /// </summary>
        public List<string> GetAllApiFiles()
        {
            // Common files come first, then each service's files in list order; profile and HCI
            // files are not included.
            List<string> allApis = new List<string>();
            
            allApis.AddRange(CommonFiles);
            for (int i = 0; i < ServiceFileList.Count; i++)
            {
                allApis.AddRange(ServiceFileList[i].FilesInclude);
            }

            return allApis;
        }

        public List<CyAPICustomizer> Filter(List<CyAPICustomizer> inputCustomizers, List<CyProfileTreeItem> selectedServices, bool profile, bool hci)
        {
            List<CyAPICustomizer> returnApi = new List<CyAPICustomizer>();
            List<string> validPattern = new List<string>();

            List<string> allApis = GetAllApiFiles();
            
            for (int i = 0; i < CommonFiles.Count; i++)
            {
                validPattern.Add(CommonFiles[i]);
            }

            // Profile and HCI files join the allowed set only when their flag is set. For example,
            // profile true and hci false gives the common files, the profile files and the service
            // files.
            if (profile)
            {
                for (int i = 0; i < ProfileFiles.Count; i++)
                {
                    validPattern.Add(ProfileFiles[i]);
                }
            }

            if (hci)
            {
                for (int i = 0; i < HciFiles.Count; i++)
                {
                    validPattern.Add(HciFiles[i]);
                }
            }

            // For each selected service, at most one service entry is added. It is the first entry
            // whose ID equals the service's StringID, or, when ServiceUuidStringIdEqual is false
            // for that service, the first entry with the custom service ID. A service with no
            // matching entry adds nothing. Repeats may put the same name in the list twice, which
            // does not change the Contains check.
            for (int j = 0; j < selectedServices.Count; j++)
            {
                for (int k = 0; k < ServiceFileList.Count; k++)
                {
                    if (!CyProfileData.ServiceUuidStringIdEqual(selectedServices[j]))
                    {
                        if (ServiceFileList[k].ServiceID == "org.bluetooth.service.custom")
                        {
                            validPattern.AddRange(ServiceFileList[k].FilesInclude);
                            break;
                        }
                    }
                    else if (selectedServices[j].StringID == ServiceFileList[k].ServiceID)
                    {
                        validPattern.AddRange(ServiceFileList[k].FilesInclude);
                        break;
                    }
                }
            }

            foreach (CyAPICustomizer item in inputCustomizers)
            {
                // Matching is by bare file name, so a customizer whose OriginalName is a path such
                // as dir/name.c is kept when name.c is allowed, whatever its directory.
                string file = Path.GetFileName(item.OriginalName);
                if (validPattern.Contains(file))
                {
                    returnApi.Add(item);
                }
            }
            
            return returnApi;
        }
    }

    public class CyApiServiceFileList
    {
        private string m_serviceID;
        private List<string> m_filesInclude;

        [XmlAttribute("ID")]
        public string ServiceID
        {
            get { return m_serviceID; }
            set { m_serviceID = value; }
        }

        [XmlElement("File")]
        public List<string> FilesInclude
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
