/*
 * Reads, from an XML file list, which generated API files each BLE service needs and which files
 * every build shares, and uses that list to filter a set of API customizers. CyApiFileList is the
 * XML root and holds the common file names plus one CyApiServiceFileList per service. Filter and
 * FilterSharing both build a set of allowed file names from the common files and the selected
 * services, then keep each customizer whose file name is in that set. FilterSharing also narrows
 * the common files according to the sharing mode. CommonFiles must be assigned, for example by
 * XmlSerializer, before any of these methods run.
 */
namespace BLE_v3_64
{
    using NorleNo.Extensions.Common;
    using BLE_v3_64.Profiles;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;
    
    /// <summary>
    /// Root object of the API file list XML; the common file names come from a "Common" array of
    /// "File" items and the per-service entries from repeated "Service" elements.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("ApiFileList")]
    public class CyApiFileList
    {
        
        /// <summary>
        /// Created empty by the constructor, so the service loops work even when the XML has no
        /// Service elements.
        /// </summary>
        private List<CyApiServiceFileList> m_serviceFileList;
        
        /// <summary>
        /// The constructor does not create this list, so it stays null until it is assigned; the
        /// methods below read it with no null check.
        /// </summary>
        private List<string> m_commonFiles;
        
        [System.Xml.Serialization.XmlElementAttribute("Service")]
        public List<CyApiServiceFileList> ServiceFileList
        {
            get
            {
                return m_serviceFileList;
            }
            set
            {
                m_serviceFileList = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("Common")]
        [System.Xml.Serialization.XmlArrayItemAttribute("File")]
        public List<string> CommonFiles
        {
            get
            {
                return m_commonFiles;
            }
            set
            {
                m_commonFiles = value;
            }
        }

        public CyApiFileList()
        {
            //constructor
            this.m_serviceFileList = new List<CyApiServiceFileList>();
        }

        /// <summary>
        /// Puts the common files first, then each service's files in list order, and keeps
        /// duplicates; for example, common [a.c] with services [x.c] and [y.c] gives [a.c, x.c,
        /// y.c].
        /// </summary>
        public List<string> GetAllApiFiles()
        {
            List<string> returnFilesList = new List<string>();

            // Fill in the files list
            returnFilesList.AddRange(this.CommonFiles);

            for (int i = 0; i < this.ServiceFileList.Count; i++)
            {
                returnFilesList.AddRange(this.ServiceFileList[i].FilesInclude);
            }

            return returnFilesList;
        }

        /// <summary>
        /// Returns the customizers, in their input order, whose file name is either a common file
        /// or a file of a selected service; each input customizer appears at most once in the
        /// result.
        /// </summary>
        public List<CyAPICustomizer> Filter(List<CyAPICustomizer> inputCustomizers, List<CyProfileTreeItem> selectedServices)
        {
            List<CyAPICustomizer> returnCustomizers = new List<CyAPICustomizer>();
            List<string> correctFiles = new List<string>();
            List<string> errorFiles = new List<string>();

            errorFiles = this.GetAllApiFiles();
           
            // Fill in the files list and include comman part
            for (int i = 0; i < this.CommonFiles.Count; i++)
            {
                correctFiles.Add(this.CommonFiles[i]);
            }

            for (int i = 0; i < selectedServices.Count; i++)
            {
                for (int j = 0; j < this.ServiceFileList.Count; j++)
                {
                    // Check whether a given service may have some standard GATT service UUID
                    if (CyProfileData.ServiceUuidStringIdEqual(selectedServices[i]))
                    {
                        if (selectedServices[i].StringID == ServiceFileList[j].ServiceID)
                        {
                            correctFiles.AddRange(ServiceFileList[j].FilesInclude);

                            break;
                        }
                    }
                    else
                    {
                        if (ServiceFileList[j].ServiceID == "org.bluetooth.service.custom")
                        {
                            correctFiles.AddRange(ServiceFileList[j].FilesInclude);

                            break;
                        }
                    }
                }
            }

            foreach (CyAPICustomizer inputCustomizer in inputCustomizers)
            {
                // Path.GetFileName drops the directory, so "src/x_gatt.c" is compared as
                // "x_gatt.c"; Contains then needs an exact, case-sensitive match.
                string currentFile = Path.GetFileName(inputCustomizer.OriginalName);

                if (correctFiles.Contains(currentFile))
                {
                    returnCustomizers.Add(inputCustomizer);
                }
            }

            return returnCustomizers;
        }

        /// <summary>
        /// Works like Filter, except that the sharing mode limits which common files are allowed;
        /// service files are selected the same way in every mode.
        /// </summary>
        public List<CyAPICustomizer> FilterSharing(List<CyAPICustomizer> inputCustomizers, 
            List<CyProfileTreeItem> selectedServices, CyESharingMode sharingMode)
        {
            List<CyAPICustomizer> returnCustomizers = new List<CyAPICustomizer>();
            List<string> correctFiles = new List<string>();
            List<string> errorFiles = new List<string>();

            errorFiles = this.GetAllApiFiles();

            // fill in the files list and include comman part
            for (int i = 0; i < this.CommonFiles.Count; i++)
            {
                // if sharing mode Host, add only "_gatt.c" and "_gatt.h" 
                if (sharingMode == CyESharingMode.ExportSharing ||
                        this.CommonFiles[i].ToLower().EndsWith("_gatt.c") ||
                        this.CommonFiles[i].ToLower().EndsWith("_gatt.h"))
                {
                    correctFiles.Add(this.CommonFiles[i]);
                }
            }

            for (int i = 0; i < selectedServices.Count; i++)
            {
                for (int j = 0; j < this.ServiceFileList.Count; j++)
                {
                    // Check whether a given service may have some standard GATT service UUID
                    if (CyProfileData.ServiceUuidStringIdEqual(selectedServices[i]))
                    {
                        if (selectedServices[i].StringID == this.ServiceFileList[j].ServiceID)
                        {
                            correctFiles.AddRange(ServiceFileList[j].FilesInclude);

                            break;
                        }
                    }
                    else
                    {
                        if (this.ServiceFileList[j].ServiceID == "org.bluetooth.service.custom")
                        {
                            correctFiles.AddRange(ServiceFileList[j].FilesInclude);

                            break;
                        }
                    }
                }
            }

            foreach (CyAPICustomizer inputCustomizer in inputCustomizers)
            {
                string currentFile = Path.GetFileName(inputCustomizer.OriginalName);

                if (correctFiles.Contains(currentFile))
                {
                    returnCustomizers.Add(inputCustomizer);
                }
            }

            return returnCustomizers;
        }
    }
    
    /// <summary>
    /// One service entry: the service ID from the "ID" attribute and its files from repeated "File"
    /// elements.
    /// </summary>
    public class CyApiServiceFileList
    {
        
        private string m_serviceID;
        
        private List<string> m_filesInclude;
        
        [System.Xml.Serialization.XmlAttributeAttribute("ID")]
        public string ServiceID
        {
            get
            {
                return m_serviceID;
            }
            set
            {
                m_serviceID = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("File")]
        public List<string> FilesInclude
        {
            get
            {
                return m_filesInclude;
            }
            set
            {
                m_filesInclude = value;
            }
        }

        /// <summary>
        /// The file list starts empty, so a Service element with no File children still gives a
        /// usable, empty list.
        /// </summary>
        public CyApiServiceFileList()
        {
            // constructor
            this.m_filesInclude = new List<string>();
        }
    }
}
