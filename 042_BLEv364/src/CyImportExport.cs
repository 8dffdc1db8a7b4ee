/*
 * Reads and writes the editor's configuration files: plain text and binary file helpers, open and
 * save dialogs that turn XML into objects and back, and the import of a HID report descriptor from
 * an XML template, a .dat or .h text file, or a binary .hid file. Saving chooses the dialog's
 * default extension, filter and suggested file name from the object's runtime type. Loading
 * chooses them from a CyEConfigFileType value. Both paths end in GetFileExtForType, which indexes
 * m_bleFileExtensions by that enum's integer value. The low-level read and write helpers report
 * failures in a message box instead of throwing. ImportReport either reads a named resource or
 * calls LoadHidTemplateFromFile, which may show a dialog, and then hands the content to the parser
 * for the detected format.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

using NorleNo.Extensions.Common;
using BLE_v3_64.Profiles;

namespace BLE_v3_64
{
    /// <summary>
    /// Class for working with ".xml" configuration files
    /// </summary>
    public class CyImportExport
    {
        /// <summary>
        /// Formats ImportReport can parse; LoadHidTemplateFromFile maps the extensions .xml, .hid,
        /// .dat and .h onto these values.
        /// </summary>
        private enum CyEHidFileExt
        {
            XML, HID, DAT, H
        };

        /// <summary>
        /// Indexed by the integer value of CyEConfigFileType, so the entry order must line up with
        /// that enum; a value past the last entry throws IndexOutOfRangeException. ".xml" is
        /// appended to the entry, so the empty first entry yields a bare ".xml".
        /// </summary>
        private static readonly string[] m_bleFileExtensions = { "", ".ble", ".profile", ".service", ".char", ".desc", ".hid" };
        /// <summary>
        /// The ".xml" extension used to import/export configuration files
        /// </summary>
        public const string FILE_EXTENSION_XML = ".xml";
        /// <summary>
        /// General XML filter for configuration files
        /// </summary>
        public const string FILTER_XML = "XML files (*.xml)|*.xml|All files (*.*)|*.*";

        /// <summary>
        /// General HID template filter for configuration files
        /// </summary>
        private const string FILTER_HID_XML = "HID Template files (*.hid.xml)|*.hid.xml|";

        /// <summary>
        /// File type filter template
        /// </summary>
        private const string FILTER_TEMPLATE = "{0} files (*{1})|*{1}|";

        /// <summary>
        /// Suggested default file name for the full configuration (*.ble)
        /// </summary>
        private const string DEFAULT_FILE_NAME_FULL_CONFIG = "BELMERIX_Configuration";
        /// <summary>
        /// Suggested default file name for the HID Report Map configuration (*.hid)
        /// </summary>
        private const string DEFAULT_FILE_NAME_HIDREPORT_CONFIG = "HidReportMap";

        /// <summary>
        /// Try to read text from a file
        /// </summary>
        /// <param name="fileName">Name of the file, including path</param>
        /// <returns>Text inside the file</returns>
        public static string ReadFile(string fileName)
        {
            // AppendLine rewrites every line ending as Environment.NewLine and adds one after the
            // last line, even when the file had none.
            StringBuilder sb = new StringBuilder();
            try
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        sb.AppendLine(line);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or denied access, discards partly read text,
                // so callers get an empty string; LoadHidTemplateFromFile treats that as a failed
                // load.
                MessageBox.Show(ResourceGen.ErrorReadFile, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                sb = new StringBuilder();
            }
            return sb.ToString();
        }
        /// <summary>
        /// Try to read binary data from a file.
        /// </summary>
        /// <param name="fileName">Name of the file, including path.</param>
        /// <returns>Raw binary.</returns>
        /// <remarks>It will return an empty byte array if the file does not exist.</remarks>
        public static Byte[] ReadBinaryFile(string fileName)
        {
            // Starts empty rather than null, so a missing file returns zero bytes without any
            // message; only a failed read of an existing file shows an error.
            Byte[] byteData = new Byte[] { };
            if (File.Exists(fileName))
            {
                try
                {
                    byteData = File.ReadAllBytes(fileName);
                }
                catch
                {
                    MessageBox.Show(ResourceGen.ErrorReadFile, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return byteData;
        }

        /// <summary>
        /// Try to save a string to a file
        /// </summary>
        /// <param name="fileName">Name of the file, including path</param>
        /// <param name="fileContent">A string of text to save to the file</param>
        public static void SaveToFile(string fileName, string fileContent)
        {
            try
            {
                // This StreamWriter constructor overwrites an existing file and writes UTF-8.
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.Write(fileContent);
                }
            }
            catch
            {
                // The failure is only shown to the user; the caller gets no result telling it the
                // save failed.
                MessageBox.Show(string.Format(ResourceGen.FileWriteError, fileName), ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Display a form to load an xml format configuration file to import.
        /// </summary>
        public static T LoadXmlObject<T>(CyEConfigFileType fileType)
        {
            string filter;
            // Stays default(T) when the dialog is cancelled, so callers must handle null for
            // reference types.
            T t = default(T);

            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = ResourceGen.LoadDialogHeader;
                dlg.FileName = string.Empty;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                // DefaultExt and Filter come from the same call, so the suggested extension always
                // matches the first filter entry chosen by FilterIndex 1.
                dlg.DefaultExt = GetFileExtForType(fileType, out filter);
                dlg.Filter = filter;
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                dlg.Multiselect = false;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // A read error has already shown a message inside ReadFile; a null result here
                    // adds a second, load-specific message.
                    t = CyUtils.Deserialize<T>(ReadFile(dlg.FileName));

                    if (t == null)
                    {
                        MessageBox.Show(ResourceGen.MsgFileLoadError, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            return t;
        }

        /// <summary>
        /// Display a form to save the current configuration to an xml format configuration file.
        /// Files have a ".xml" extension by default.
        /// </summary>
        public static void SaveXmlObject<T>(T obj)
        {
            string filter;
            string defaultFileName;

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title = ResourceGen.SaveDialogHeader;
                // The file type is decided by the runtime type of obj, not by T.
                dlg.DefaultExt = GetFileExtForObject<T>(obj, out filter, out defaultFileName);
                dlg.Filter = filter;
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                // Keeps a multi-part extension such as ".profile.xml" whole instead of treating
                // only ".xml" as the extension.
                dlg.SupportMultiDottedExtensions = true;
                dlg.FileName = defaultFileName;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Serialization happens only after the user confirms a file name.
                    string output = CyUtils.Serialize<T>(obj);
                    SaveToFile(dlg.FileName, output);
                }
            }
        }

        private static string GetFileExtForObject<T>(T obj, out string fileFilter, out string defaultFileName)
        {
            CyEConfigFileType fileType = CyEConfigFileType.NONE;

            // Checked in order and the first match wins; any other type falls to NONE with an
            // empty suggested name.
            if (obj is BelmeRixConfiguration)
            {
                fileType = CyEConfigFileType.FULL_CONFIG;
                defaultFileName = DEFAULT_FILE_NAME_FULL_CONFIG;
            }
            else if (obj is CyProfileExt)
            {
                fileType = CyEConfigFileType.PROFILE;
                // The as-cast needs each of these Ext types to derive from CyProfileTreeItem; the
                // tree item's display name becomes the suggested file name.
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
                defaultFileName = string.Empty;
            }

            return GetFileExtForType(fileType, out fileFilter);
        }

        private static string GetFileExtForType(CyEConfigFileType fileType, out string fileFilter)
        {
            // NONE and unlisted values leave the name empty, so the first filter reads " files
            // (*.xml)|*.xml|".
            string displayName = "";
            switch (fileType)
            {
                case CyEConfigFileType.FULL_CONFIG: displayName = "BLE config"; break;
                case CyEConfigFileType.PROFILE: displayName = "Profile config"; break;
                case CyEConfigFileType.SERVICE: displayName = "Service config"; break;
                case CyEConfigFileType.CHARACTERISTIC: displayName = "Characteristic config"; break;
                case CyEConfigFileType.DESCRIPTOR: displayName = "Descriptor config"; break;
                case CyEConfigFileType.HID: displayName = "HID template"; break;
                case CyEConfigFileType.NONE: break;
                default: break;
            }

            string bleFileExt = m_bleFileExtensions[(int)fileType] + FILE_EXTENSION_XML;

            // For a type whose entry is ".service" with name "Service config", this gives "Service
            // config files (*.service.xml)|*.service.xml|" followed by the general XML and
            // All-files pairs, which makes three filter pairs.
            fileFilter = string.Format(FILTER_TEMPLATE + FILTER_XML, displayName, bleFileExt);
            return bleFileExt;
        }

        /// <summary>
        /// Returns CyCustErr.OK with hidReport set on success. A cancelled dialog or unreadable
        /// content returns an error, and any exception is both shown and returned; hidReport stays
        /// null unless a parser ran.
        /// </summary>
        public static CyCustErr ImportReport(string fileName, bool resource, out CyHidReportDescriptor hidReport)
        {
            CyCustErr err = CyCustErr.OK;
            hidReport = null;
            try
            {
                // The enum's zero value is XML; both branches below overwrite it anyway.
                CyEHidFileExt eHidFileExt = new CyEHidFileExt();
                String       xml          = null;
                Byte[]       byteArray    = null;

                // The resource flag only counts when a name is given; resource with an empty name
                // still opens the file dialog.
                if(!String.IsNullOrEmpty(fileName) && resource)
                {
                    //
                    // Case for import default template.
                    //
                    eHidFileExt = CyEHidFileExt.XML;
                    xml         = CyUtils.GetXml(fileName);
                }
                else
                {
                    //
                    // Load template from file.
                    //
                    xml = LoadHidTemplateFromFile(fileName, out eHidFileExt, out byteArray);
                }                

                //
                // Parse Hid Report Template.
                //
                if (!String.IsNullOrEmpty(xml))
                {
                    // The .dat and .h formats are text, so they are parsed from the same string
                    // variable even though they are not XML.
                    if (eHidFileExt == CyEHidFileExt.DAT)
                    {
                        //
                        // Read .dat content and Parse.
                        //
                        hidReport = CyHidReportDescriptor.ParseDATFormat(xml);
                    }
                    else if (eHidFileExt == CyEHidFileExt.H)
                    {
                        //
                        // Read .H content and Parse.
                        //
                        hidReport = CyHidReportDescriptor.ParseHFormat(xml);
                    }
                    else if (eHidFileExt == CyEHidFileExt.XML)
                    {
                        //
                        // Deserialize template content.
                        //
                        CyReportTemplate reportTemplate = CyUtils.Deserialize<CyReportTemplate>(xml);
                        hidReport = reportTemplate.ConvertToHidReportDescriptor();
                    }
                }
                else if (byteArray != null)
                {
                    //
                    // Parse Descriptor Map content.
                    //
                    if (eHidFileExt == CyEHidFileExt.HID)
                    {
                        //
                        // Read .hid binary file.
                        //
                        hidReport = CyHidReportDescriptor.ParseHIDFormat(byteArray);
                    }
                }
                else
                {
                    // Reached when the dialog was cancelled, the extension was not recognized, or
                    // a text file was empty.
                    err = new CyCustErr(ResourceGen.ErrorImportHidReport);
                }
            }
            catch (Exception ex)
            {
                err = new CyCustErr(ex);
                // Arguments are placed as message, newline, then the exception's full text.
                MessageBox.Show(string.Format("{0}{2}{1}", ResourceGen.ErrorImportHidReport, ex, Environment.NewLine), ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return err;
        }

        private static string LoadHidTemplateFromFile(string fileName, out CyEHidFileExt eHidFileExt, out Byte[] byteArray)
        {
            // Defaults used when the dialog is cancelled or the extension matches no case below.
            eHidFileExt = CyEHidFileExt.XML;
            byteArray = null;
            string xml = "";
            if (String.IsNullOrEmpty(fileName))
            {
                //
                // Show load file dialog.
                //
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    // The dialog opens in the HID template directory and lists *.hid.xml templates
                    // first.
                    string templateFilesLocation = CyHidReportDescriptor.GetHIDTemplateFilesDir();
                    dlg.Filter          = FILTER_HID_XML + FILTER_XML;
                    dlg.InitialDirectory = templateFilesLocation;
                    dlg.Title           = ResourceGen.LoadDialogHeader;

                    // On cancel fileName stays empty, so the method returns "" without showing a
                    // message.
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        fileName = dlg.FileName;
                    }
                }
            }

            //
            // Load template from file.
            //
            if (!String.IsNullOrEmpty(fileName))
            {
                // The switch compares extensions with exact case, so ".XML" or ".H" falls to
                // default; "x.hid.xml" yields ".xml" and loads as an XML template.
                switch (Path.GetExtension(fileName))
                {
                    case CyImportExport.FILE_EXTENSION_XML:
                        {
                            eHidFileExt = CyEHidFileExt.XML;
                            xml = CyImportExport.ReadFile(fileName);
                            break;
                        }

                    case ".hid":
                        {
                            eHidFileExt = CyEHidFileExt.HID;
                            // ReadBinaryFile never returns null, so any .hid file sets byteArray
                            // and passes the empty check below.
                            byteArray = CyImportExport.ReadBinaryFile(fileName);
                            break;
                        }

                    case ".dat":
                        {
                            eHidFileExt = CyEHidFileExt.DAT;
                            xml = CyImportExport.ReadFile(fileName);
                            break;
                        }

                    case ".h":
                        {
                            eHidFileExt = CyEHidFileExt.H;
                            xml = CyImportExport.ReadFile(fileName);
                            break;
                        }
                    default:
                        break;
                }

                // Covers unrecognized extensions and empty or unreadable text files; ImportReport
                // then also returns an error.
                if (String.IsNullOrEmpty(xml) && byteArray == null)
                {
                    MessageBox.Show(ResourceGen.ErrorImportHidReport, ResourceGen.ErrorWindowTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return xml;
        }
    }
}
