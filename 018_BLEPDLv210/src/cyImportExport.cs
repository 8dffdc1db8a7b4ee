/*
 * Loads and saves designer configuration files and imports HID report descriptors, using Windows
 * Forms dialogs and reporting failures through message boxes rather than exceptions. LoadXmlObject
 * shows an open dialog filtered by config file type and reads the text with ReadFile. A full
 * configuration whose root is BelmeRixConfiguration goes through the P4 conversion; anything else
 * goes to CyUtils.Deserialize. SaveXmlObject picks the extension, filter and default name from the
 * object's runtime type, then serializes it to the chosen path. ImportReport takes report text or
 * bytes from a resource or a file and picks a parser from the file extension.
 */
using System;
using System.Text;
using NorleNo.Extensions.Common;
using System.Windows.Forms;
using System.IO;
using BLE_PDL_v2_10.Profiles;
using System.Xml;

namespace BLE_PDL_v2_10
{
    /// <summary>
    /// Every member shown is static, and the only shared data is the read-only extension table, so
    /// calls carry no state between each other.
    /// </summary>
    public class CyImportExport
    {
        #region Public methods

        /// <summary>
        /// Reads the whole text file line by line. AppendLine adds Environment.NewLine after every
        /// line, so line endings become the platform's and non-empty results always end with a
        /// newline. Callers treat an empty string as failure.
        /// </summary>
        public static string ReadFile(string fileName)
        {
            StringBuilder sb = new StringBuilder();

            string fileContent;
            try
            {
                //Open the file for reading
                using (StreamReader file = new StreamReader(fileName))
                {
                    while ((fileContent = file.ReadLine()) != null)
                    {
                        sb.AppendLine(fileContent);
                    }
                }
            }
            catch (Exception)
            {
                //problems opening the file for reading - return nothing
                MessageBox.Show(ResourceGen.ErrorReadFile, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK,
                                                                                        MessageBoxIcon.Hand);
                // Discards any lines read before the failure, so the caller gets an empty string
                // rather than a truncated file.
                sb = new StringBuilder();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns an empty array, never null. A missing file gives the empty array silently; only
        /// a read that throws shows the message box.
        /// </summary>
        public static byte[] ReadBinaryFile(string fileName)
        {
            var fileContent = new byte[0];
                if (File.Exists(fileName))
                {
                    try
                    {
                        fileContent = File.ReadAllBytes(fileName);
                    }
                    catch
                    {
                        MessageBox.Show(ResourceGen.ErrorReadFile, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK,
                                      MessageBoxIcon.Hand);
                    }
                }

            return fileContent;
        }

        /// <summary>
        /// Overwrites any existing file. The StreamWriter's default encoding is UTF-8 without a
        /// byte order mark, and write failures are reported with the file name instead of being
        /// thrown.
        /// </summary>
        public static void SaveToFile(string fileName, string fileContent)
        {
            try
            {
                //Save to the file
                using (StreamWriter file = new StreamWriter(fileName))
                {
                    file.Write(fileContent);
                }
            }
            catch
            {
                //problems opening the file for writing
                MessageBox.Show(String.Format(ResourceGen.FileWriteError, fileName),
                                                                        ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Returns default(T) in two cases: silently when the dialog is cancelled, and with an
        /// error message when the chosen file cannot be read or deserialized.
        /// </summary>
        public static T LoadXmlObject<T>(CyEConfigFileType fileType)
        {
            string fileFilter;
            T returnValue = default(T);
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = ResourceGen.LoadDialogHeader;
                openFileDialog.FileName = string.Empty;
                openFileDialog.CheckFileExists = true;
                openFileDialog.CheckPathExists = true;
                // This call must come before the Filter assignment because it fills fileFilter
                // through its out parameter.
                openFileDialog.DefaultExt = GetFileExtForType(fileType, out fileFilter);
                openFileDialog.Filter = fileFilter;
                openFileDialog.FilterIndex = 1;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.Multiselect = false;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    //loads the file
                    var fileContent = CyImportExport.ReadFile(openFileDialog.FileName);

                    // The older format is only recognised for a full configuration whose root
                    // element is BelmeRixConfiguration; every other file, including malformed XML,
                    // goes to the normal deserializer.
                    if (IsP4XmlFormat(fileContent, fileType))
                    {
                       returnValue = LoadP4XmlObject<T>(fileContent, fileType);
                    }
                    else
                    {
                        //deserialize content
                        returnValue = CyUtils.Deserialize<T>(fileContent);
                    }

                    // Cancelling never reaches this block, so the message appears only for a file
                    // that was chosen but yielded no object.
                    if (returnValue == null)
                    {
                        MessageBox.Show(ResourceGen.MsgFileLoadError, ResourceGen.ErrorWindowTitle,
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Nothing is written if the dialog is cancelled. The extension, filter and suggested name
        /// all follow from the runtime type of obj.
        /// </summary>
        public static void SaveXmlObject<T>(T obj)
        {
            string fileFilter;
            string fileName;

            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Title = ResourceGen.SaveDialogHeader;
                saveFileDialog.DefaultExt = GetFileExtForObject(obj, out fileFilter, out fileName);
                saveFileDialog.Filter = fileFilter;
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;
                // The generated extensions have two dots, such as ".ble.xml", so the dialog must
                // treat the whole double extension as the file's extension.
                saveFileDialog.SupportMultiDottedExtensions = true;
                saveFileDialog.FileName = fileName;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    var obj1 = CyUtils.Serialize(obj);

                    //saves file
                    CyImportExport.SaveToFile(saveFileDialog.FileName, obj1);
                }
            }
        }

        #endregion

        #region Common
        /// <summary>
        /// Returns file extension based on object type and sets File filter and default
        /// file name depending on the object.
        /// </summary>
        private static string GetFileExtForObject<T>(T obj,  out string fileFilter, out string defaultFileName)
        {
            // If no type test matches, the type stays NONE and the name stays empty, so the
            // extension is just ".xml".
            var eConfig = CyEConfigFileType.NONE;

            if (obj is BelmeRixConfiguration)
            {
                eConfig = CyEConfigFileType.FULL_CONFIG;
                defaultFileName = DEFAULT_FILE_NAME_FULL_CONFIG;
            }
            else if (obj is CyProfileExt)
            {
                eConfig = CyEConfigFileType.PROFILE;
                // Profile, service, characteristic and descriptor objects are saved under their
                // tree display name. For example, a service shown as "Battery" is suggested as
                // "Battery" with extension ".service.xml".
                defaultFileName = ((obj as CyProfileTreeItem).DisplayName);
               
            }
            else if (obj is CyServiceExt)
            {
                eConfig = CyEConfigFileType.SERVICE;
                defaultFileName = ((obj as CyProfileTreeItem).DisplayName);
            }
            else if (obj is CyCharacteristicExt)
            {
                eConfig = CyEConfigFileType.CHARACTERISTIC;
                defaultFileName = ((obj as CyProfileTreeItem).DisplayName);
            }
            else if (obj is CyDescriptorExt)
            {
                eConfig = CyEConfigFileType.DESCRIPTOR;
                defaultFileName = ((obj as CyProfileTreeItem).DisplayName);
            }
            else if (obj is CyReportTemplate)
            {
                eConfig = CyEConfigFileType.HID;
                defaultFileName = DEFAULT_FILE_NAME_HIDREPORT_CONFIG;
            }
            else
            {
                defaultFileName = string.Empty;
            }

            return GetFileExtForType(eConfig, out fileFilter);
        }

        /// <summary>
        /// Returns file extension and sets File filter depending on the ConfigFileType.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        /// <param name="fileFilter">The file filter.</param>
        private static string GetFileExtForType(CyEConfigFileType fileType, out string fileFilter)
        {
            // NONE leaves the prefix empty, so its filter reads " files (*.xml)|*.xml|" followed
            // by the plain XML filters.
            var fileFilterPrefix = "";
            switch (fileType)
            {
                case CyEConfigFileType.FULL_CONFIG:
                    fileFilterPrefix = "BLE config";
                    break;
                case CyEConfigFileType.PROFILE:
                    fileFilterPrefix = "Profile config";
                    break;
                case CyEConfigFileType.SERVICE:
                    fileFilterPrefix = "Service config";
                    break;
                case CyEConfigFileType.CHARACTERISTIC:
                    fileFilterPrefix = "Characteristic config";
                    break;
                case CyEConfigFileType.DESCRIPTOR:
                    fileFilterPrefix = "Descriptor config";
                    break;
                case CyEConfigFileType.HID:
                    fileFilterPrefix = "HID template";
                    break;
                case CyEConfigFileType.NONE:
                    break;
            }
            // The table is indexed by the enum's integer value, so its entry order must follow
            // CyEConfigFileType. A value past the end of the array throws
            // IndexOutOfRangeException.
            var fileExt = m_bleFileExtensions[(int)fileType] + FILE_EXTENSION_XML;
            // For FULL_CONFIG this gives "BLE config files (*.ble.xml)|*.ble.xml|XML files
            // (*.xml)|*.xml|All files (*.*)|*.*". FilterIndex 1 therefore selects the
            // type-specific pair.
            fileFilter = String.Format(FILTER_TEMPLATE, fileFilterPrefix, fileExt) + FILTER_XML;

            return fileExt;
        }

        /// <summary>
        /// Reads only as far as the root element through MoveToContent and does not parse the rest.
        /// A document that is malformed after its root start tag can still return true.
        /// </summary>
        private static bool IsP4XmlFormat(string fileContent, CyEConfigFileType fileType)
        {
            if (string.IsNullOrEmpty(fileContent))
            {
                return false;
            }

            try
            {
                using (var stringReader = new StringReader(fileContent))
                {
                    using (var reader = new XmlTextReader(stringReader))
                    {
                        // MoveToContent skips the XML declaration, comments and whitespace, so
                        // LocalName is the root element's name without any prefix.
                        reader.MoveToContent();
                        var localName = reader.LocalName;
                        if ((fileType == CyEConfigFileType.FULL_CONFIG) &&
                            (localName == "BelmeRixConfiguration"))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (XmlException)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Deserializes the text into BelmeRixConfigurationP4 and builds a BelmeRixConfiguration
        /// from it, passing the raw text to the constructor as well. Any failure in either step
        /// yields default(T), which the caller reports as a load error.
        /// </summary>
        private static T LoadP4XmlObject<T>(string fileContent, CyEConfigFileType fileType)
        {
            T returnValue = default(T);

            if (fileType == CyEConfigFileType.FULL_CONFIG)
            {
                try
                {
                    var bleConfigurationP4 = CyUtils.Deserialize<BelmeRixConfigurationP4>(fileContent);
                    var bleConfiguration = new BelmeRixConfiguration(bleConfigurationP4, fileContent);
                    // The double cast compiles for any T; it only succeeds at runtime when T
                    // accepts a BelmeRixConfiguration, otherwise the catch yields default(T).
                    returnValue = (T)((object)bleConfiguration);
                }
                catch (Exception)
                {
                    returnValue = default(T);
                }
            }
            return returnValue;
        }
        #endregion

        #region HID report

        /// <summary>
        /// Returns CyCustErr.OK with hidReport set, or an error object with hidReport left null.
        /// When resource is true and the name is non-empty, the text comes from CyUtils.GetXml and
        /// is always parsed as an XML template.
        /// </summary>
        public static CyCustErr ImportReport(string fileName, bool resource, out CyHidReportDescriptor hidReport)
        {
            var res = CyCustErr.OK;
            hidReport = null;

            try
            {
                byte[] fileContentBinary = null;
                CyEHidFileExt eHidFileExt = CyEHidFileExt.XML;

                // The conditional operator binds looser than ||, so the test is (empty name ||
                // !resource). An empty name always goes to the file path and dialog, even when
                // resource is true.
                var fileContent = string.IsNullOrEmpty(fileName) || !resource ? 
                    LoadHidTemplateFromFile(fileName, out eHidFileExt, out fileContentBinary) :
                    CyUtils.GetXml(fileName);

                // Text formats take priority. Only the .hid branch fills fileContentBinary and
                // leaves the text empty, so the binary branch is reached only for .hid files.
                if (!string.IsNullOrEmpty(fileContent))
                {
                    // parse HID files
                    if (eHidFileExt == CyEHidFileExt.DAT)
                    {
                            hidReport = CyHidReportDescriptor.ParseDATFormat(fileContent);
                    }
                    else if (eHidFileExt == CyEHidFileExt.H)
                    {
                        hidReport = CyHidReportDescriptor.ParseHFormat(fileContent);
                    }
                    // parse XML template file
                    else if (eHidFileExt == CyEHidFileExt.XML)
                    {
                        var template = CyUtils.Deserialize<CyReportTemplate>(fileContent);
                        hidReport = template.ConvertToHidReportDescriptor();
                    }
                } else if (fileContentBinary != null)
                {
                    // parse binary HID format
                    if (eHidFileExt == CyEHidFileExt.HID)
                    {
                            hidReport = CyHidReportDescriptor.ParseHIDFormat(fileContentBinary);
                    }
                }
                else
                {
                    // This is reached when the dialog is cancelled, or when the extension is not
                    // recognised. In that case fileContent is "" and no byte array exists. Only
                    // the second case has already shown a message.
                    res = new CyCustErr(ResourceGen.ErrorImportHidReport);
                }
            }
            catch (Exception ex)
            {
                res = new CyCustErr(ex);
                // The format puts the resource error text first, then a newline, then the
                // exception's full ToString text.
                MessageBox.Show(String.Format("{0}{2}{1}", ResourceGen.ErrorImportHidReport, ex, Environment.NewLine),
                                ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return res;
        }

        /// <summary>
        /// Shows an open dialog in the HID template folder when no name is given. It returns the
        /// file's text for .xml, .dat and .h files. For .hid it returns "" and passes the bytes
        /// through byteArray, and eHidFileExt tells the caller which applies.
        /// </summary>
        private static string LoadHidTemplateFromFile(string fileName, out CyEHidFileExt eHidFileExt, out byte[] byteArray)
        {
            eHidFileExt = CyEHidFileExt.XML;
            byteArray = null;
            var fileContent = "";

            if (string.IsNullOrEmpty(fileName))
            {
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    var dir = CyHidReportDescriptor.GetHIDTemplateFilesDir();
                    openFileDialog.Filter = FILTER_HID_XML + FILTER_XML;
                    openFileDialog.InitialDirectory = dir;
                    openFileDialog.Title = ResourceGen.LoadDialogHeader;

                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        fileName = openFileDialog.FileName;
                    }
                }
            }

            if (!string.IsNullOrEmpty(fileName))
            {
                // Path.GetExtension returns only the last extension, so "Mouse.hid.xml" is treated
                // as an XML template. The match is case-sensitive, so ".XML" or ".HID" falls to
                // the default branch.
                switch (Path.GetExtension(fileName))
                {
                    case FILE_EXTENSION_XML:
                        eHidFileExt = CyEHidFileExt.XML;
                        fileContent = CyImportExport.ReadFile(fileName);
                        break;
                    case ".hid":
                        eHidFileExt = CyEHidFileExt.HID;
                        byteArray = CyImportExport.ReadBinaryFile(fileName);
                        break;
                    case ".dat":
                        eHidFileExt = CyEHidFileExt.DAT;
                        fileContent = CyImportExport.ReadFile(fileName);
                        break;
                    case ".h":
                        eHidFileExt = CyEHidFileExt.H;
                        fileContent = CyImportExport.ReadFile(fileName);
                        break;
                    default:
                        break;
                }

                // Fires for an unknown extension and also for a text file that failed to read,
                // which has already shown ReadFile's message. A .hid read never fires it, because
                // ReadBinaryFile returns an empty array, not null.
                if (string.IsNullOrEmpty(fileContent) && (byteArray == null))
                {
                    MessageBox
                        .Show(ResourceGen.ErrorImportHidReport, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK,
                              MessageBoxIcon.Hand);
                }
            }
            return fileContent;
        }
        #endregion

        #region Constants

        /// <summary>
        /// Filter strings are combined by appending this one. Every other filter ends with "|", so
        /// the pipe-separated description and pattern pairs stay aligned.
        /// </summary>
        public const string FILTER_XML = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        public const string FILE_EXTENSION_XML = ".xml";

        private const string FILTER_HID_XML = "HID Template files (*.hid.xml)|*.hid.xml|";
        /// <summary>
        /// {0} is the type prefix and {1} the extension including its leading dot, and {1} appears
        /// twice: once for the visible description and once for the match pattern.
        /// </summary>
        private const string FILTER_TEMPLATE = "{0} files (*{1})|*{1}|";

        /// <summary>
        /// Records which parser ImportReport should use. LoadHidTemplateFromFile sets it from the
        /// file extension, with XML as the default.
        /// </summary>
        private enum CyEHidFileExt
        {
            XML,
            HID,
            DAT,
            H
        }

        /// <summary>
        /// Entry 0 is the empty extension used when no file type matches. The remaining entries are
        /// prefixed to ".xml" by GetFileExtForType.
        /// </summary>
        private static readonly string[] m_bleFileExtensions =
                                        new[] 
                                        {
                                            "" /*no file*/, 
                                            ".ble", 
                                            ".profile", 
                                            ".service", 
                                            ".char", 
                                            ".desc",
                                            ".hid" 
                                        };

        /// <summary>
        /// These are the suggested names in the save dialog for full configurations and HID report
        /// templates. The dialog adds the extension.
        /// </summary>
        private const string DEFAULT_FILE_NAME_FULL_CONFIG = "BELMERIX_Configuration";
        private const string DEFAULT_FILE_NAME_HIDREPORT_CONFIG = "HidReportMap";
        #endregion
    }
}
