/*
 * Moves component configuration between the designer and disk. It reads and writes text and binary
 * files, and it drives open and save dialogs whose default extension and filter come from the kind
 * of object being loaded or saved. LoadXmlObject and SaveXmlObject each pair a dialog with CyUtils
 * deserialization or serialization, and both use GetFileExtForType to build a multi-part extension
 * ending in ".xml". ImportReport builds an HID report descriptor from a named resource or from a
 * file given by path or chosen in a dialog. It picks an XML, .dat, .h or binary .hid parser from
 * the file's extension. Failures are shown to the user in message boxes rather than thrown.
 */
namespace BLE_v2_0
{
    using BLE_v2_0.Profiles;
    using System;
    using System.Text;
    using System.Windows.Forms;
    using System.IO;
    using NorleNo.Extensions.Common;

    public class CyImportExport
    {
        /// <summary>
        /// This filter is appended after a per-type filter entry, so the dialog lists the specific
        /// type first, then plain XML, then all files.
        /// </summary>
        private const String FILTER_XML = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        private const String FILE_EXTENSION_XML = ".xml";
        private const String FILTER_HID_XML = "HID Template files (*.hid.xml)|*.hid.xml|";
        /// <summary>
        /// In this format string {0} is the display text and {1} the extension. The trailing pipe
        /// lets FILTER_XML be concatenated directly after it.
        /// </summary>
        private const String FILTER_TEMPLATE = "{0} files (*{1})|*{1}|";
        private const String DEFAULT_FILE_NAME_FULL_CONFIG = "BELMERIX_Configuration";
        private const String DEFAULT_FILE_NAME_HIDREPORT_CONFIG = "HidReportMap";

        /// <summary>
        /// Tags which parser ImportReport uses. LoadHidTemplateFromFile sets it from the file
        /// extension.
        /// </summary>
        private enum CyEHidFileExt
        {
            XML = 0,
            HID = 1,
            DAT = 2, // windows binary file
            H = 3    // C code
        }

        /// <summary>
        /// GetFileExtForType indexes this array by the integer value of the config file type, so
        /// the entries must stay in the same order as that enum's numbering.
        /// </summary>
        private static readonly String[] m_bleFileExtensions = new[]
        {
            "", // dummy for indexing 
            ".ble",
            ".profile",
            ".service",
            ".char",
            ".desc",
            ".hid"
        };

        #region File reading
        // Read file to string
        public static String ReadFile(String fileName)
        {
            // Each line is read and re-appended with AppendLine, so line endings become
            // Environment.NewLine and non-empty content ends with a newline.
            StringBuilder strBuilder = new StringBuilder();

            try
            {
                using (StreamReader reader = new StreamReader(fileName))
                {
                    String line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        strBuilder.AppendLine(line);
                    }
                }
            }
            catch (Exception)
            {
                // On any read failure the user is told and any partial content is discarded, so
                // the caller gets an empty string instead of an exception.
                MessageBox.Show(ResourceGen.ErrorReadFile, 
                    ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                strBuilder = new StringBuilder();
            }

            return strBuilder.ToString();
        }

        // Read binary file
        public static byte[] ReadBinaryFile(String fileName)
        {
            // The array starts empty, so a missing file or a read error returns a zero-length
            // array rather than null. Callers cannot tell these cases from an empty file.
            byte[] byteArray = new byte[] { };
            if (File.Exists(fileName))
            {
                try
                {
                    byteArray = File.ReadAllBytes(fileName);
                }
                catch
                {
                    MessageBox.Show(ResourceGen.ErrorReadFile, 
                        ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            
            return byteArray;
        }
        
        // Generic load function. If dialog was canceled null is returned
        public static T LoadXmlObject<T>(CyEConfigFileType fileType)
        {
            // The result stays default(T) when the dialog is canceled or deserialization yields
            // null, so callers must check it.
            T obj = default(T);

            using (OpenFileDialog openFile = new OpenFileDialog())
            {
                String fileFilter;
                openFile.Title = ResourceGen.LoadDialogHeader;
                openFile.FileName = String.Empty;
                openFile.CheckFileExists = true;
                openFile.CheckPathExists = true;
                // GetFileExtForType fills in the filter and returns the default extension for the
                // requested config kind.
                openFile.DefaultExt = GetFileExtForType(fileType, out fileFilter);
                openFile.Filter = fileFilter;
                openFile.FilterIndex = 1;
                openFile.RestoreDirectory = true;
                openFile.Multiselect = false;

                if (openFile.ShowDialog() == DialogResult.OK)
                {
                    String fileContent = ReadFile(openFile.FileName);
                    
                    // Convert BDS file to the component's format
                    if (CyBdsImport.IsBdsFormat(fileContent))
                    {
                        fileContent = CyBdsImport.ProcessBdsFormat(fileContent);
                    }

                    obj = CyUtils.Deserialize<T>(fileContent);
                    if (obj == null)
                    {
                        MessageBox.Show(ResourceGen.MsgFileLoadError,
                            ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            return obj;
        }

        // used for saving to file full BLE_v2_0 configuration or BLE_v2_0 tree item : profile, service, characteristic, descriptor.
        public static void SaveXmlObject<T>(T obj)
        {
            using (SaveFileDialog saveFile = new SaveFileDialog())
            {
                String fileFilter;
                String fileDefaultName;
                saveFile.Title = ResourceGen.SaveDialogHeader;
                // The object's runtime type picks the extension, the filter and the suggested file
                // name.
                saveFile.DefaultExt = GetFileExtForObject<T>(obj, out fileFilter, out fileDefaultName);
                saveFile.Filter = fileFilter;
                saveFile.FilterIndex = 1;
                saveFile.RestoreDirectory = true;
                // This makes a type prefix plus ".xml" count as one extension, instead of only the
                // final ".xml" part.
                saveFile.SupportMultiDottedExtensions = true;
                saveFile.FileName = fileDefaultName;

                if (saveFile.ShowDialog() == DialogResult.OK)
                {
                    // Serialization happens only after the user confirms, so canceling writes
                    // nothing.
                    String fileContent = CyUtils.Serialize<T>(obj);
                    SaveToFile(saveFile.FileName, fileContent);
                }
            }
        }
        
        // Write file content from string
        public static void SaveToFile(String fileName, String fileContent)
        {
            try
            {
                // Opening a StreamWriter on a path overwrites any existing file. Write errors are
                // shown to the user and not rethrown, so the caller gets no failure signal.
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.Write(fileContent);
                }
            }
            catch
            {
                MessageBox.Show(String.Format(ResourceGen.FileWriteError, fileName), 
                    ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Get file extension and file content for type and object
        private static String GetFileExtForObject<T>(T obj, out String fileFilter, out String defaultFileName)
        {
            // The checks run in this order and the first match wins. An unmatched type keeps NONE
            // and gets an empty default file name.
            CyEConfigFileType fileType = CyEConfigFileType.NONE;
            if (obj is BelmeRixConfiguration)
            {
                fileType = CyEConfigFileType.FULL_CONFIG;
                defaultFileName = DEFAULT_FILE_NAME_FULL_CONFIG;
            }
            else if (obj is CyProfileExt)
            {
                fileType = CyEConfigFileType.PROFILE;
                // Tree items are suggested under their display name, which is read through
                // CyProfileTreeItem.
                defaultFileName = (obj as CyProfileTreeItem).DisplayName;
            }
            else if (obj is CyServiceExt)
            {
                fileType = CyEConfigFileType.SERVICE;
                defaultFileName = (obj as CyProfileTreeItem).DisplayName;
            }
            else if (obj is CyCharacteristicExt)
            {
                fileType = CyEConfigFileType.CHARACTERISTIC;
                defaultFileName = (obj as CyProfileTreeItem).DisplayName;
            }
            else if (obj is CyDescriptorExt)
            {
                fileType = CyEConfigFileType.DESCRIPTOR;
                defaultFileName = (obj as CyProfileTreeItem).DisplayName;
            }
            else if (obj is CyReportTemplate)
            {
                fileType = CyEConfigFileType.HID;
                defaultFileName = DEFAULT_FILE_NAME_HIDREPORT_CONFIG;
            }
            else
            {
                defaultFileName = String.Empty;
            }
        
            return GetFileExtForType(fileType, out fileFilter);
        }

        // Get file extension and file content for type
        private static String GetFileExtForType(CyEConfigFileType fileType, out String fileFilter)
        {
            // This text stays empty for NONE or any unlisted type, so the filter entry has no
            // display text.
            String fileType_Txt = "";
            switch (fileType)
            {
                case CyEConfigFileType.FULL_CONFIG:
                    fileType_Txt = "BLE config";
                    break;
                case CyEConfigFileType.PROFILE:
                    fileType = CyEConfigFileType.PROFILE;
                    fileType_Txt = "Profile config";
                    break;
                case CyEConfigFileType.SERVICE:
                    fileType = CyEConfigFileType.SERVICE;
                    fileType_Txt = "Service config";
                    break;
                case CyEConfigFileType.CHARACTERISTIC:
                    fileType = CyEConfigFileType.CHARACTERISTIC;
                    fileType_Txt = "Characteristic config";
                    break;
                case CyEConfigFileType.DESCRIPTOR:
                    fileType = CyEConfigFileType.DESCRIPTOR;
                    fileType_Txt = "Descriptor config";
                    break;
                case CyEConfigFileType.HID:
                    fileType = CyEConfigFileType.HID;
                    fileType_Txt = "HID template";
                    break;
                default:
                    break;
            }

            // Example: if the type's value selects ".service", fileExt is ".service.xml". The
            // filter then becomes "Service config files (*.service.xml)|*.service.xml|XML files
            // (*.xml)|*.xml|All files (*.*)|*.*".
            String fileExt = m_bleFileExtensions[(int)fileType] + FILE_EXTENSION_XML;

            // Write filter name before first pipe  and filter after last pipe
            fileFilter = String.Format(FILTER_TEMPLATE + FILTER_XML, fileType_Txt, fileExt);

            return fileExt;
        }
        #endregion


        #region HID Report Descriptor
        /// <summary>
        /// On success it returns CyCustErr.OK with hidReport set. hidReport stays null when nothing
        /// was loaded or no parser branch matched the file kind.
        /// </summary>
        public static CyCustErr ImportReport(String fileName, bool resource, out CyHidReportDescriptor  hidReport)
        {
            CyCustErr err = CyCustErr.OK;
            hidReport = null;

            try
            {
                // Open file            
                Byte[] byteRetArray = null;
                CyEHidFileExt fileType = CyEHidFileExt.XML;
                // A non-empty name with resource true is read through CyUtils.GetXml. An empty
                // name, or resource false, goes to the file loader, which opens a dialog when the
                // name is empty. In the resource case fileType stays XML, so the content is
                // deserialized as a report template.
                String stringRet = String.IsNullOrEmpty(fileName) || !resource ? 
                    LoadHidTemplateFromFile(fileName, out fileType, out byteRetArray) : CyUtils.GetXml(fileName);

                // Generate hid report from string: used for <file_name>.xml, hid.dat, hid.h
                if (!String.IsNullOrEmpty(stringRet))
                {
                    // Text results are dispatched by the extension recorded in fileType. A .hid
                    // file yields no text and falls through to the byte-array branch.
                    if (fileType == CyEHidFileExt.DAT)
                    {
                        hidReport = CyHidReportDescriptor.ParseDATFormat(stringRet);
                    }
                    else if (fileType == CyEHidFileExt.H)
                    {
                        hidReport = CyHidReportDescriptor.ParseHFormat(stringRet);
                    }
                    else if (fileType == CyEHidFileExt.XML)
                    {
                        // Convert to report and return HID report in BLE format
                        CyReportTemplate reportTemplate = CyUtils.Deserialize<CyReportTemplate>(stringRet);
                        hidReport = reportTemplate.ConvertToHidReportDescriptor();
                    }
                }
                // Generate hid report from byte array: used for *.hid
                else if (byteRetArray != null)
                {
                    if (fileType == CyEHidFileExt.HID)
                    {
                        hidReport = CyHidReportDescriptor.ParseHIDFormat(byteRetArray);
                    }
                }
                else
                {
                    // This is reached when neither text nor bytes were produced, for example after
                    // a canceled dialog or an unrecognized extension.
                    err = new CyCustErr(ResourceGen.ErrorImportHidReport);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from parsing or deserialization are stored in the returned error and
                // also shown with the full exception text.
                err = new CyCustErr(ex);
                MessageBox.Show(
                    String.Format("{0}{2}{1}", ResourceGen.ErrorImportHidReport, ex, Environment.NewLine), // this line cannot be localized
                    ResourceGen.ErrorWindowTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            return err;
        }

        // Load Hid Template from file : <file_name>.xml, hid.dat, hid.h, *.hid
        private static String LoadHidTemplateFromFile(String fileName, out CyEHidFileExt eHidFileExt, out Byte[] byteArray)
        {
            const String FILE_EXTENSION_HID = ".hid";
            const String FILE_EXTENSION_HID_XML_OLD = ".dat";
            const String FILE_EXTENSION_HID_C = ".h";
            
            // With these defaults, a canceled dialog or an unknown extension returns an empty
            // string with byteArray null, which ImportReport treats as an import error.
            eHidFileExt = CyEHidFileExt.XML;
            byteArray = null; 
            String fileString = "";

            if (String.IsNullOrEmpty(fileName))
            {
                using (OpenFileDialog openFile = new OpenFileDialog())
                {
                    // The dialog starts in the HID template folder and lists template files first.
                    String templateDirectory = CyHidReportDescriptor.GetHIDTemplateFilesDir();
                    openFile.Filter = FILTER_HID_XML + FILTER_XML;
                    openFile.InitialDirectory = templateDirectory;
                    openFile.Title = ResourceGen.LoadDialogHeader;

                    if (openFile.ShowDialog() == DialogResult.OK)
                    {
                        fileName = openFile.FileName;
                    }
                }
            }                

            if (!String.IsNullOrEmpty(fileName))
            {              
                // Path.GetExtension returns only the last part, so "report.hid.xml" is read as
                // XML. Matching is case-sensitive, so ".XML" falls to the default case and nothing
                // is read.
                switch (Path.GetExtension(fileName))
                {
                    case FILE_EXTENSION_XML:
                        eHidFileExt = CyEHidFileExt.XML;
                        fileString = ReadFile(fileName);
                        break;
                    case FILE_EXTENSION_HID:
                        eHidFileExt = CyEHidFileExt.HID;
                        byteArray = ReadBinaryFile(fileName);
                        break;
                    case FILE_EXTENSION_HID_XML_OLD:
                        eHidFileExt = CyEHidFileExt.DAT;
                        fileString = ReadFile(fileName);
                        break;
                    case FILE_EXTENSION_HID_C:
                        eHidFileExt = CyEHidFileExt.H;
                        fileString = ReadFile(fileName);
                        break;
                    default:
                        break;
                }

                // A message appears here only when a name was given or chosen but produced neither
                // text nor bytes. A canceled dialog returns silently.
                if (String.IsNullOrEmpty(fileString) && byteArray == null)
                {
                    MessageBox.Show(
                        ResourceGen.ErrorImportHidReport,
                        ResourceGen.ErrorWindowTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }            
            return fileString;
        }
        #endregion
    }
}
