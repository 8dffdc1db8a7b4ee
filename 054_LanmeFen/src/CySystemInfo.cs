using System;
using System.Globalization;
using System.IO;

namespace LanmeFen
{
    /// <summary>
    /// Machine facts sent with usage data. Read from /proc and /etc/os-release where the system
    /// has them; a value that cannot be read is empty or 0.
    /// </summary>
    public static class CySystemInfo
    {
        public static string CPUDescription
        {
            get { return ReadField("/proc/cpuinfo", "model name", ':') ?? String.Empty; }
        }

        /// <summary>Clock speed in MHz.</summary>
        public static UInt32 CPUSpeed
        {
            get
            {
                double mhz;
                string value = ReadField("/proc/cpuinfo", "cpu MHz", ':');
                return (value != null && Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out mhz))
                    ? (UInt32)Math.Round(mhz) : 0;
            }
        }

        /// <summary>Physical memory in MB.</summary>
        public static UInt64 Memory
        {
            get
            {
                UInt64 kb;
                string value = ReadField("/proc/meminfo", "MemTotal", ':');
                return (value != null && UInt64.TryParse(value.Split(' ')[0], out kb)) ? kb / 1024 : 0;
            }
        }

        public static string OSName
        {
            get { return ReadField("/etc/os-release", "PRETTY_NAME", '=') ?? Environment.OSVersion.Platform.ToString(); }
        }

        public static string OSInfo
        {
            get { return Environment.OSVersion.VersionString; }
        }

        public static string OSLanguage
        {
            get { return CultureInfo.InstalledUICulture.Name; }
        }

        public static string ActiveDotNetVersion
        {
            get { return Environment.Version.ToString(); }
        }

        /// <summary>
        /// The value of the first line "key SEP value" of a text file, unquoted; null when the
        /// file or the key is missing.
        /// </summary>
        private static string ReadField(string path, string key, char separator)
        {
            try
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int sep = line.IndexOf(separator);
                    if (sep > 0 && line.Substring(0, sep).Trim() == key)
                    {
                        return line.Substring(sep + 1).Trim().Trim('"');
                    }
                }
            }
            catch (Exception e)
            {
                CyUtils.LogError(e.ToString());
            }
            return null;
        }
    }
}
