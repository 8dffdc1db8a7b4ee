/*
 * Wraps file reading, file writing and the WinForms open and save dialogs so that failures come
 * back as CyCustErr values instead of exceptions. Each method returns CyCustErr.Ok on success, and
 * out or ref parameters carry the content or chosen path.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using NorleNo.Extensions.Common;

namespace CapSense
{
    public static class CyFileUtils
    {
        public static CyCustErr ReadFromFile(string fileName, out string content)
        {
            // Assigned before the try so the out value is an empty string, not unset, when reading
            // fails.
            content = String.Empty;
            try
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    content = sr.ReadToEnd();
                }

                return CyCustErr.Ok;
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing file or a denied access, is wrapped rather than
                // rethrown.
                return new CyCustErr(ex);
            }
        }

        public static CyCustErr WriteToFile(string fileName, string content)
        {
            try
            {
                // The false argument overwrites any existing file, and Encoding.Unicode writes
                // UTF-16 little-endian text with a byte-order mark.
                using (StreamWriter sr = new StreamWriter(fileName, false, Encoding.Unicode))
                {
                    sr.Write(content);
                }

                return CyCustErr.Ok;
            }
            catch (Exception ex)
            {
                return new CyCustErr(ex);
            }
        }

        public static CyCustErr TryOpenFileDialog(string filter, out string fileName)
        {
            using (OpenFileDialog openfileDialog = new OpenFileDialog())
            {
                openfileDialog.Filter = filter;
                openfileDialog.AddExtension = true;

                if (openfileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The path is still returned when the existence check below fails, together
                    // with the error.
                    fileName = openfileDialog.FileName;
                    if (!File.Exists(fileName))
                        return new CyCustErr("File doesn't exist");
                }
                else
                {
                    // Only the cancel path sets fileName to null; callers should check the
                    // returned error before using it.
                    fileName = null;
                    return new CyCustErr("User cancelled");
                }
            }

            return CyCustErr.Ok;
        }

        public static CyCustErr TrySaveFileDialog(string filter, ref string fileName)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = filter;
                saveFileDialog.AddExtension = true;
                saveFileDialog.RestoreDirectory = true;
                // The incoming ref value pre-fills the dialog, and it is left unchanged if the
                // user cancels.
                saveFileDialog.FileName = fileName;                

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    fileName = saveFileDialog.FileName;
                    if (string.IsNullOrEmpty(fileName))
                        return new CyCustErr("Empty file name");
                }
                else
                {
                    return new CyCustErr("User cancelled");
                }
            }

            return CyCustErr.Ok;
        }
    }
}
