// Written from its callers (part 022): the fitter's code-generation dictionary, the defines (names and values)
// that the fitter hands to the API generator and the header, read-only once made.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.Models
{
    public class CyReadonlyCodeGenDict : ReadOnlyDictionary<string, string>
    {
        public CyReadonlyCodeGenDict(IEnumerable<KeyValuePair<string, string>> entries)
            : base(ToDictionary(entries, new KeyValuePair<string, string>[0]))
        {
        }

        /// <summary>The entries of a dictionary with more entries; a later entry replaces one of the same name.</summary>
        public CyReadonlyCodeGenDict(IEnumerable<KeyValuePair<string, string>> entries, IEnumerable<KeyValuePair<string, string>> moreEntries)
            : base(ToDictionary(entries, moreEntries))
        {
        }

        private static Dictionary<string, string> ToDictionary(IEnumerable<KeyValuePair<string, string>> entries,
                                                               IEnumerable<KeyValuePair<string, string>> moreEntries)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (IEnumerable<KeyValuePair<string, string>> list in new[] { entries, moreEntries })
            {
                foreach (KeyValuePair<string, string> entry in list)
                {
                    dict[entry.Key] = entry.Value;
                }
            }
            return dict;
        }

        /// <summary>The define of an instance's register: the instance's RTL name as a C name, "__", the register,
        /// e.g. "\Timer_1:u0\" and "A0_REG" give "Timer_1_u0__A0_REG".</summary>
        public static string PerformNameFixup(string name, string suffix)
        {
            return CyRTLUtils.ConvertRTLNameToHierName(name) + "__" + suffix;
        }
    }
}
