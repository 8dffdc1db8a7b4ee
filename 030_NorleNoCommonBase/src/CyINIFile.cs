using System.Runtime.InteropServices;
using System.Text;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Wraps the Win32 private-profile calls for one INI file path; every read and write goes
    /// straight to disk with no caching.
    /// </summary>
    public class CyINIFile
    {
        private string m_path;
 
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public CyINIFile(string path)
        {
            m_path = path;
        }

        /// <summary>
        /// Write Data to the INI Key
        /// </summary>
        /// <param name="section">Section of the INI file</param>
        /// <param name="key">Key to write to</param>
        /// <param name="value">Key value to write</param>
        public bool WriteValue(string section, string key, string value)
        {
            return WritePrivateProfileString(section, key, value, m_path);
        }

        /// <summary>
        /// Read Data from the INI Key
        /// </summary>
        /// <param name="section">Section of the INI file</param>
        /// <param name="key">Key to read from</param>
        /// <returns>Key value</returns>
        public string GetValue(string section, string key)
        {
            // A missing key or section reads back as an empty string rather than null.
            return GetValue(section, key, "");
        }

        public string GetValue(string section, string key, string defaultValue)
        {
            // Values longer than 1023 characters are cut off, since the buffer and the size passed
            // both allow 1024 characters including the terminator.
            StringBuilder temp = new StringBuilder(1024);
            GetPrivateProfileString(section, key, defaultValue, temp, 1024, m_path);
            return temp.ToString();
        }
    }

}
