/*
 * Holds the XML-read mapping between services and the API file names they need, plus file names
 * needed in every case, and uses it to pick which customizers to keep. The XML root is
 * ApiFileList, with Service elements for ServiceFileList and a Common element of File items for
 * CommonFiles. Filter and FilterSharing both build a list of included file names, common ones
 * first and then one service entry per selected service. They keep each input customizer whose
 * OriginalName file-name part is in that list, in input order. FilterSharing differs only in which
 * common files it admits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BLE_v3_10.Profiles;
using NorleNo.Extensions.Common;
using System.IO;

namespace BLE_v3_10
{
    [XmlRoot("ApiFileList")]
    public class CyApiFileList
    {

        private List<CyApiServiceFileList> m_serviceFileList;
        private List<string> m_commonFiles;

        [XmlElement("Service")]
        public  List<CyApiServiceFileList> ServiceFileList
        {
            get { return m_serviceFileList; }
            set { m_serviceFileList = value; }
        }

        /// <summary>
        /// Gets or sets the common files.
        /// </summary>
        /// <value>A collection of file names that need to update regardless of service selected.</value>
        [XmlArray("Common"), XmlArrayItem("File")]
        public List<string> CommonFiles
        {
            get { return m_commonFiles; }
            set { m_commonFiles = value; }
        }

        /// <summary>
        /// Only the service list is created; CommonFiles stays null until it is assigned, and
        /// GetAllApiFiles, Filter and FilterSharing all read it directly.
        /// </summary>
        public CyApiFileList()
        {
            m_serviceFileList = new List<CyApiServiceFileList>();

        }


        /// <summary>
        /// Merges the common api files and the api files of every service.
        /// </summary>
        public List<string> GetAllApiFiles()
        {
            // Concatenates the common files and then every service's files in list order;
            // duplicates are kept.
            List<string> allCustomizers = new List<string>();

            allCustomizers.AddRange(CommonFiles);

            for (int i = 0; i < ServiceFileList.Count; i++)
            {
                allCustomizers.AddRange(ServiceFileList[i].FilesInclude);
            }

            return allCustomizers;
        }

        /// <summary>
        /// Filters the list of customizers to include customizers for a particular service.
        /// </summary>
        public List<CyAPICustomizer> Filter(List<CyAPICustomizer> inputCustomizers, List<CyProfileTreeItem> selectedServices)
        {
            // Matching uses the bare file name, so any directory in OriginalName is ignored, and a
            // name listed more than once counts only once.
            List<CyAPICustomizer> filteredCustomizer = new List<CyAPICustomizer>();
            List<string> included = new List<string>();
            List<string> allCustomizers = GetAllApiFiles();

            for (int commonIndex = 0; commonIndex < CommonFiles.Count; commonIndex++)
            {
                included.Add(CommonFiles[commonIndex]);
            }

            for (int selectedServicesIdx = 0; selectedServicesIdx < selectedServices.Count; selectedServicesIdx++)
            {
                for (int serviceIndex = 0; serviceIndex < ServiceFileList.Count; serviceIndex++)
                {
                    // When ServiceUuidStringIdEqual is false for the selected service, its own
                    // entry is not looked up; instead the first entry with the custom-service ID
                    // supplies the files, and nothing is added if there is no such entry. The
                    // check does not depend on serviceIndex, so every pass of the inner loop gets
                    // the same answer.
                    if (!CyProfileData.ServiceUuidStringIdEqual(selectedServices[selectedServicesIdx]))
                    {
                        if (ServiceFileList[serviceIndex].ServiceID == "org.bluetooth.service.custom")
                        {
                            included.AddRange(ServiceFileList[serviceIndex].FilesInclude);
                            break;
                        }

                        continue;
                    }

                    // Otherwise the first entry whose ServiceID equals the service's StringID is
                    // used; a service without a matching entry adds nothing.
                    if (selectedServices[selectedServicesIdx].StringID == ServiceFileList[serviceIndex].ServiceID)
                    {
                        included.AddRange(ServiceFileList[serviceIndex].FilesInclude);
                        break;
                    }
                }
            }

            foreach (CyAPICustomizer customizer in inputCustomizers)
            {
                string fileName = Path.GetFileName(customizer.OriginalName);

                if (included.Contains(fileName))
                {
                    filteredCustomizer.Add(customizer);
                }
            }

            return filteredCustomizer;
        }

        /// <summary>
        /// Filters the list of customizers to include customizers for a particular service.
        /// </summary>
        public List<CyAPICustomizer> FilterSharing(List<CyAPICustomizer> inputCustomizers, List<CyProfileTreeItem> selectedServices, CyESharingMode sharingMode)
        {
            List<CyAPICustomizer> filteredCustomizer = new List<CyAPICustomizer>();
            List<string> included = new List<string>();
            List<string> allCustomizers = GetAllApiFiles();

            for (int commonIndex = 0; commonIndex < CommonFiles.Count; commonIndex++)
            {
                // Outside ExportSharing mode, only common files ending in _gatt.c or _gatt.h, in
                // any letter case, are kept; ExportSharing keeps all of them. Service files are
                // chosen just as in Filter.
                if (sharingMode == CyESharingMode.ExportSharing || 
                    CommonFiles[commonIndex].ToLower().EndsWith("_gatt.c")||
                    CommonFiles[commonIndex].ToLower().EndsWith("_gatt.h"))
                {
                    included.Add(CommonFiles[commonIndex]);
                }
            }

            for (int selectedServicesIdx = 0; selectedServicesIdx < selectedServices.Count; selectedServicesIdx++)
            {
                for (int serviceIndex = 0; serviceIndex < ServiceFileList.Count; serviceIndex++)
                {
                    if (!CyProfileData.ServiceUuidStringIdEqual(selectedServices[selectedServicesIdx]))
                    {
                        if (ServiceFileList[serviceIndex].ServiceID == "org.bluetooth.service.custom")
                        {
                            included.AddRange(ServiceFileList[serviceIndex].FilesInclude);
                            break;
                        }

                        continue;
                    }

                    if (selectedServices[selectedServicesIdx].StringID == ServiceFileList[serviceIndex].ServiceID)
                    {
                        included.AddRange(ServiceFileList[serviceIndex].FilesInclude);
                        break;
                    }
                }
            }

            foreach (CyAPICustomizer customizer in inputCustomizers)
            {
                string fileName = Path.GetFileName(customizer.OriginalName);

                if (included.Contains(fileName))
                {
                    filteredCustomizer.Add(customizer);
                }
            }

            return filteredCustomizer;
        }
    }
}
