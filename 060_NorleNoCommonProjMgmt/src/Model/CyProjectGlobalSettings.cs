// Written from its callers (022's PSoC 4 analog device models read the fitter's custom options from it,
// "-.fdspsoc4=<arch>" for an analog architecture of the project's own).
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.ProjMgmt.Model
{
    /// <summary>
    /// The pages of a project's settings that no build configuration changes. PATHS_ASSEMBLER is the name
    /// an older analog device model gives the page of the fitter's custom options.
    /// </summary>
    public enum CyPropertyPagesEnums
    {
        eCPP_FITTER,
        PATHS_ASSEMBLER = eCPP_FITTER,
    }

    /// <summary>A project's settings that no build configuration changes, by page and name, as its project file keeps them.</summary>
    public class CyProjectGlobalSettings
    {
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        private static string Key(CyPropertyPagesEnums page, string name)
        {
            return page + "/" + name;
        }

        /// <summary>The setting's value; empty when it is not set.</summary>
        public CyRsltOrErr<string> GetPropertyAsString(CyPropertyPagesEnums page, string name)
        {
            string value;
            return new CyRsltOrErr<string>(m_values.TryGetValue(Key(page, name), out value) ? value : string.Empty);
        }

        internal void Set(CyPropertyPagesEnums page, string name, string value)
        {
            m_values[Key(page, name)] = value;
        }

        /// <summary>Each setting as page, name, value.</summary>
        internal IEnumerable<string[]> All
        {
            get
            {
                foreach (KeyValuePair<string, string> pair in m_values)
                {
                    int slash = pair.Key.IndexOf('/');
                    yield return new[] { pair.Key.Substring(0, slash), pair.Key.Substring(slash + 1), pair.Value };
                }
            }
        }
    }
}
