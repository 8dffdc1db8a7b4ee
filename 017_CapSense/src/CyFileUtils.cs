/*
 * Wraps file reads, file writes and the standard open and save dialogs so that failures come back
 * as CyCustErr values instead of exceptions. Callers check the result against CyCustErr.Ok before
 * using the returned content or file name.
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
            // Set first so that callers see an empty string when reading fails.
            content = string.Empty;
            try
            {
                // StreamReader takes the encoding from a byte-order mark and otherwise reads
                // UTF-8.
                using (StreamReader streamReader = new StreamReader(fileName))
                {
                    content = streamReader.ReadToEnd();
                }
                return CyCustErr.Ok;
            }
            catch (Exception ex)
            {
                return new CyCustErr(ex);
            }
        }
        public static CyCustErr WriteToFile(string fileName, string content)
        {
            try
            {
                // Overwrites any existing file and writes UTF-16 little-endian text with a
                // byte-order mark.
                using (StreamWriter streamWriter = new StreamWriter(fileName, false, Encoding.Unicode))
                {
                    streamWriter.Write(content);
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
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = filter;
                openFileDialog.AddExtension = true;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    fileName = openFileDialog.FileName;
                    // fileName stays set to the chosen path even when this error is returned.
                    if (!File.Exists(fileName))
                    {
                        return new CyCustErr("File doesn't exist");
                    }
                }
                else
                {
                    // On cancel the out name is null.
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
                // Puts the process's current directory back after the dialog closes.
                saveFileDialog.RestoreDirectory = true;
                // The ref value seeds the dialog's initial name and is left untouched when the
                // user cancels.
                saveFileDialog.FileName = fileName;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    fileName = saveFileDialog.FileName;
                    if (string.IsNullOrEmpty(fileName))
                    {
                        return new CyCustErr("Empty file name");
                    }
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
