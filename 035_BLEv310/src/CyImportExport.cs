/*
 * Moves configuration data between the editor and disk through Windows Forms file dialogs. Generic
 * XML load and save pick a type-specific file extension and dialog filter, then hand the text to
 * CyUtils to serialize or deserialize. Low-level read and write helpers report failures in a
 * message box instead of throwing. HID report descriptors are imported separately: a name is
 * either passed to CyUtils.GetXml when the resource flag is set or read from disk (asking the user
 * when no name is given), and the file extension decides which CyHidReportDescriptor parser runs,
 * with the outcome returned as a CyCustErr status.
 */
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace BLE_v3_10
{
    /// <summary> Public class CyImportExport: Handles exporting resource object to xml file. </summary>
    public class CyImportExport
    {
        #region Constants
        /// <summary>
        /// Always appended after the type-specific entry, so the user can still switch to any XML
        /// file or any file at all.
        /// </summary>
        public const string FILTER_XML = "XML files (*.xml)|*.xml|All files (*.*)|*.*";        
        public const string FILE_EXTENSION_XML = ".xml";

        /// <summary>
        /// Ends with "|" so FILTER_XML can be concatenated straight after it to form a valid filter
        /// string.
        /// </summary>
        private const string FILTER_HID_XML = "HID Template files (*.hid.xml)|*.hid.xml|";
        /// <summary>
        /// {0} is the description and {1} the extension, used twice; "Profile config" with
        /// ".profile.xml" gives "Profile config files (*.profile.xml)|*.profile.xml|".
        /// </summary>
        private const string FILTER_TEMPLATE = "{0} files (*{1})|*{1}" + "|";
        
        private const string DEFAULT_FILE_NAME_FULL_CONFIG = "BELMERIX_Configuration";
        private const string DEFAULT_FILE_NAME_HIDREPORT_CONFIG = "HidReportMap";
  
        /// <summary>
        /// Indexed by the integer value of CyEConfigFileType in GetFileExtForType, so the entry
        /// order has to line up with the enum values; each entry is prefixed to ".xml" to give a
        /// multi-dotted extension such as ".service.xml", and the empty first entry yields plain
        /// ".xml" for the enum value 0.
        /// </summary>
        private static readonly string[] m_bleFileExtensions = { string.Empty, 
                                                                 ".ble",
                                                                 ".profile",
                                                                 ".service",
                                                                 ".char",
                                                                 ".desc",
                                                                 ".hid"
                                                               };

        /// <summary>
        /// Records which format was loaded so ImportReport can pick the matching parser.
        /// </summary>
        private enum CyEHidFileExt { XML, HID, DAT, H }

        #endregion

        /// <summary> read the content of the file</summary>
        /// <param name="fileName">file to read</param>
        /// <returns>content of a file</returns>
        public static string ReadFile(string fileName)
        {
            StringBuilder builder = new StringBuilder();

            try
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    string line;
                    // Lines are re-appended with AppendLine, so every line break becomes
                    // Environment.NewLine and a trailing newline is added even if the file had
                    // none.
                    while ((line = sr.ReadLine()) != null)
                    {
                        builder.AppendLine(line);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show(ResourceGen.ErrorReadFile, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Partial content is discarded, so on any failure callers get an empty string, the
                // same as for an empty file.
                builder = new StringBuilder();
            }

            return builder.ToString();
        }

        public static byte[] ReadBinaryFile(string fileName)
        {
            // A missing file returns this non-null empty array with no message; only a failed read
            // of an existing file shows the error.
            byte[] arr = new byte[0];
            if (File.Exists(fileName))
            {
                try
                {
                    arr = File.ReadAllBytes(fileName);
                }
                catch
                {
                    MessageBox.Show(ResourceGen.ErrorReadFile, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return arr;
        }

        /// <summary> save string to file</summary>
        /// <param name="fileName">name of a file to save</param>
        /// <param name="fileContent">content to save</param>
        public static void SaveToFile(string fileName, string fileContent)
        {
            try
            {
                // StreamWriter(string) creates or overwrites the file; a failure is only shown to
                // the user, and the caller gets no indication.
                using (StreamWriter outfile = new StreamWriter(fileName))
                {
                    outfile.Write(fileContent);
                }
            }
            catch
            {
                MessageBox.Show(string.Format(ResourceGen.FileWriteError, fileName), ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary> Load xml object from file</summary>
        /// <typeparam name="T">type to deserialize the xml</typeparam>
        /// <returns> deserialized object or null</returns>
        public static T LoadXmlObject<T>(CyEConfigFileType fileType)
        {
            string fileFilter;
            
            // Stays default (null for reference types) when the user cancels the dialog.
            T xmlObj = default(T);
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Title = ResourceGen.LoadDialogHeader;
                fileDialog.FileName = string.Empty;
                fileDialog.CheckFileExists = true;
                fileDialog.CheckPathExists = true;
                // Returns the extension and fills the filter; FilterIndex 1 below selects the
                // type-specific entry, which comes first.
                fileDialog.DefaultExt = GetFileExtForType(fileType, out fileFilter);
                fileDialog.Filter = fileFilter;
                fileDialog.FilterIndex = 1;
                fileDialog.RestoreDirectory = true;
                fileDialog.Multiselect = false;

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    //file already checked in dialog => do not check once more
                    string fileContent = CyImportExport.ReadFile(fileDialog.FileName);

                    // If ReadFile failed it has already shown its own message and passes an empty
                    // string here, so a null result can add a second message.
                    xmlObj = CyUtils.Deserialize<T>(fileContent);

                    if (xmlObj == null)
                        // xml file is wrong
                        MessageBox.Show(ResourceGen.MsgFileLoadError, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return xmlObj;
        }


        /// <summary> save the object to xml file</summary>
        /// <typeparam name="T">type to serialize the xml</typeparam>
        /// <param name="obj">object to save</param>
        public static void SaveXmlObject<T>(T obj)
        {
            string fileFilter;
            string defaultFileName;
            
            using (SaveFileDialog fileDialog = new SaveFileDialog())
            {
                fileDialog.Title = ResourceGen.SaveDialogHeader;
                // Derives the extension, filter and suggested file name from the runtime type of
                // obj, not from T.
                fileDialog.DefaultExt = CyImportExport.GetFileExtForObject<T>(obj, out fileFilter, out defaultFileName);
                fileDialog.Filter = fileFilter;
                fileDialog.FilterIndex = 1;
                fileDialog.RestoreDirectory = true;
                // Lets the dialog treat ".profile.xml" as one extension when matching and
                // appending DefaultExt.
                fileDialog.SupportMultiDottedExtensions = true;
                fileDialog.FileName = defaultFileName;

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    //file already checked in dialog => do not check once more

                    string xml = CyUtils.Serialize<T>(obj);
                    // Any write error is reported inside SaveToFile; nothing is returned to the
                    // caller.
                    CyImportExport.SaveToFile(fileDialog.FileName, xml);
                }
            }
        }

        /// <summary> file extension for serialized object </summary>
        /// <typeparam name="T">type to serialize the xml</typeparam>
        /// <param name="obj">object to save</param>
        /// <param name="fileFilter">defines which files will be displayed in dialog for selected type</param>
        /// <param name="defaultFileName">defines default file name for file save dialog</param>
        private static string GetFileExtForObject<T>(T obj, out string fileFilter, out string defaultFileName)
        {
            // NONE remains for unrecognised types, giving an empty description, the extension for
            // that enum value and an empty suggested name.
            CyEConfigFileType eFileType = CyEConfigFileType.NONE;
            if (obj is Profiles.BelmeRixConfiguration)
            {
                eFileType = CyEConfigFileType.FULL_CONFIG;
                defaultFileName = DEFAULT_FILE_NAME_FULL_CONFIG;
            }
            else if (obj is Profiles.CyProfileExt)
            {
                eFileType = CyEConfigFileType.PROFILE;
                // The tree item's display name becomes the suggested file name; the dialog adds
                // the extension.
                defaultFileName = (obj as Profiles.CyProfileTreeItem).DisplayName;
            }
            else if (obj is Profiles.CyServiceExt)
            {
                eFileType = CyEConfigFileType.SERVICE;
                defaultFileName = (obj as Profiles.CyProfileTreeItem).DisplayName;
            }
            else if (obj is Profiles.CyCharacteristicExt)
            {
                eFileType = CyEConfigFileType.CHARACTERISTIC;
                defaultFileName = (obj as Profiles.CyProfileTreeItem).DisplayName;
            }
            else if (obj is Profiles.CyDescriptorExt)
            {
                eFileType = CyEConfigFileType.DESCRIPTOR;
                defaultFileName = (obj as Profiles.CyProfileTreeItem).DisplayName;
            }
            else if (obj is CyReportTemplate)
            {
                eFileType = CyEConfigFileType.HID;
                defaultFileName = DEFAULT_FILE_NAME_HIDREPORT_CONFIG;
            }
            else
            {
                defaultFileName = string.Empty;
            }

            return GetFileExtForType(eFileType,  out fileFilter);
        }
        
        /// <summary> file extension for serialized object </summary>
        /// <param name="fileType">object to save</param>
        /// <param name="fileFilter">defines which files will be displayed in dialog for selected type</param>
        private static string GetFileExtForType(CyEConfigFileType fileType, out string fileFilter)
        {
            string desc = "";
            switch (fileType)
            {
                case  CyEConfigFileType.FULL_CONFIG:
                    desc = "BLE config";
                    break;
                case  CyEConfigFileType.PROFILE:
                    desc = "Profile config";
                    break;
                case  CyEConfigFileType.SERVICE:
                    desc = "Service config";
                    break;
                case CyEConfigFileType.CHARACTERISTIC:
                    desc = "Characteristic config";
                    break;
                case CyEConfigFileType.DESCRIPTOR:
                    desc = "Descriptor config";
                    break;                  
                case CyEConfigFileType.HID:
                    desc = "HID template";
                    break;
                case CyEConfigFileType.NONE:
                    break;
            };
            // For SERVICE this yields m_bleFileExtensions[(int)SERVICE] + ".xml", so every
            // supported type returns a multi-dotted XML extension.
            string fileExt = m_bleFileExtensions[(int)fileType] + FILE_EXTENSION_XML;
            // The result holds three entries: the type-specific one, then "XML files" and "All
            // files" from FILTER_XML.
            fileFilter = string.Format(FILTER_TEMPLATE, desc, fileExt) + FILTER_XML;

            return fileExt;
        }

        

        /// <summary>
        /// Imports HID report descriptor from file.
        /// </summary>
        /// <param name="hidReport">The parameter returns CyHidReportDescriptor parsed object if no errors occur </param>
        /// <returns>The function returns an error status of operation</returns>
        public static CyCustErr ImportReport(string fileName, bool resource, out CyHidReportDescriptor hidReport)
        {
            // Stays OK unless one of the branches below fails; hidReport stays null on failure.
            CyCustErr ret = CyCustErr.OK;
            hidReport = null;
            try
            {
                byte[] byteArray = null;
                CyEHidFileExt eHidFileExt = CyEHidFileExt.XML;
                // A blank name or resource == false reads from disk (opening a dialog when blank);
                // otherwise the name goes to CyUtils.GetXml and eHidFileExt keeps its XML value.
                string fileData = (string.IsNullOrEmpty(fileName) || !resource) ? LoadHidTemplateFromFile(fileName, out eHidFileExt, out byteArray) : CyUtils.GetXml(fileName);
                
                if (!string.IsNullOrEmpty(fileData))
                {//text file has been loaded
                    //read HID report from file 
                    if (eHidFileExt == CyEHidFileExt.DAT)
                    {
                        hidReport = CyHidReportDescriptor.ParseDATFormat(fileData);
                    }
                    else if (eHidFileExt == CyEHidFileExt.H)
                    {
                        hidReport = CyHidReportDescriptor.ParseHFormat(fileData);
                    }
                    else if (eHidFileExt == CyEHidFileExt.XML)
                    {
                            // If Deserialize yields null, the call on template throws and is
                            // handled by the catch below as an import error.
                            CyReportTemplate template = CyUtils.Deserialize<CyReportTemplate>(fileData);
                            hidReport = template.ConvertToHidReportDescriptor();
                    }
                }
                else if(byteArray != null)
                {//binary file has been loaded
                    if (eHidFileExt == CyEHidFileExt.HID)
                    {
                        hidReport = CyHidReportDescriptor.ParseHIDFormat(byteArray);
                    }
                }
                else
                {
                    // Covers a cancelled dialog and an unsupported extension; no message box is
                    // shown from this branch.
                    ret = new CyCustErr(ResourceGen.ErrorImportHidReport);
                }
            }
            catch (Exception e)
            {
                ret = new CyCustErr(e);

                // Argument {2} places a newline between the error header and the exception text.
                MessageBox.Show(string.Format("{0}{2}{1}", ResourceGen.ErrorImportHidReport, e, Environment.NewLine),
                    ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return ret;
        }

        /// <summary>
        /// Leaves byteArray null unless a ".hid" file was chosen, and returns text only for ".xml",
        /// ".dat" and ".h" files.
        /// </summary>
        private static string LoadHidTemplateFromFile(string fileName, out CyEHidFileExt eHidFileExt, out byte[] byteArray)
        {
            eHidFileExt = CyEHidFileExt.XML;
            byteArray = null;
            string fileData = "";

            // A blank name opens a dialog in the HID template directory; cancelling leaves
            // fileName blank, so nothing is loaded and no message is shown.
            if (string.IsNullOrEmpty(fileName))
            {
                using (OpenFileDialog fileDialog = new OpenFileDialog())
                {
                    string dirName = CyHidReportDescriptor.GetHIDTemplateFilesDir();
                    fileDialog.Filter = FILTER_HID_XML + FILTER_XML;
                    fileDialog.InitialDirectory = dirName;
                    fileDialog.Title = ResourceGen.LoadDialogHeader;

                    if (fileDialog.ShowDialog() == DialogResult.OK)
                    {
                        fileName = fileDialog.FileName;
                    }
                }
            }
            if (!string.IsNullOrEmpty(fileName))
            {
                // Matching is case-sensitive, so ".XML" falls to default; "mouse.hid.xml" has
                // extension ".xml" and is read as an XML template.
                switch (Path.GetExtension(fileName))
                {
                    case FILE_EXTENSION_XML:
                        eHidFileExt = CyEHidFileExt.XML;
						fileData = CyImportExport.ReadFile(fileName);
                        break;
                    case ".hid":
                        eHidFileExt = CyEHidFileExt.HID;
                        byteArray = ReadBinaryFile(fileName);
                        break;
                    case ".dat":
                        eHidFileExt = CyEHidFileExt.DAT;
						fileData = CyImportExport.ReadFile(fileName);
                        break;
                    case ".h":
                        eHidFileExt = CyEHidFileExt.H;
						fileData = CyImportExport.ReadFile(fileName);
                        break;
                    // An unsupported extension loads nothing, so the check below shows the import
                    // error.
                    default:
                        break;
                }
                // An empty or unreadable text file shows this message in addition to any message
                // from ReadFile.
                if (String.IsNullOrEmpty(fileData) && byteArray == null)
                {
                    MessageBox.Show(ResourceGen.ErrorImportHidReport, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return fileData;
        }
    }
}
