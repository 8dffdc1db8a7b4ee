/*
 * Holds a static signal filter read from a custom option. When the option is absent, every signal
 * counts as selected; otherwise only signals named in its comma-separated list do. Initialize must
 * run before the lookups, and each call resets the enabled flag.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVFilter
    {
        private static Dictionary<string, bool> m_sigmap;
        private static bool m_isEnabled = false;

        public static void Initialize(CyOptions options)
        {
            string sigFilter = options.GetCustomArgValue(CyP3FitOptions.FT_BV_SIG_F);
            if (sigFilter == null)
            {
                m_isEnabled = false;
                return;
            }

            m_isEnabled = true;
                        
            string[] sigNames = sigFilter.Split(',');
            m_sigmap = new Dictionary<string, bool>();
            // Names are trimmed, so "a, b" selects a and b. Dictionary.Add throws on a repeated
            // name, including two empty entries.
            for (int i = 0; i < sigNames.Length; i++)
            {
                m_sigmap.Add(sigNames[i].Trim(), true);
            }            
        }

        public static bool IsEnabled
        {
            get { return m_isEnabled; }
        }

       
        public static bool IsSignalSelected(string signalName)
        {
            if (IsEnabled)
            {
                bool exists = false;
                // Matching uses the dictionary's default case-sensitive comparison, and a missing
                // name leaves exists false.
                m_sigmap.TryGetValue(signalName, out exists);
                return exists;            
            }
            return true;
        }

        public static bool IsSignalSelected(CySignal signal)
        {
            if (IsEnabled)
            {
                // A null signal counts as not selected, but only while filtering is on.
                if (signal != null)
                {
                    string signalName = signal.Name.ToString();
                    return IsSignalSelected(signalName);
                }
                return false;
            }
            return true;
        }
    }
}
