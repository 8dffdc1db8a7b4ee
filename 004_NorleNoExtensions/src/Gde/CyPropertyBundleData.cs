using System.Collections.Generic;

namespace NorleNo.Extensions.Gde
{
    /// <summary>
    /// A named bundle of values an instance offers to the rest of the design.
    /// </summary>
    public class CyPropertyBundleData
    {
        private readonly string m_bundleID;
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public CyPropertyBundleData(string bundleID)
        {
            m_bundleID = bundleID;
        }

        public string BundleID
        {
            get { return m_bundleID; }
        }

        /// <summary>
        /// Adds a value; a name already in the bundle throws.
        /// </summary>
        public void Add(string name, object value)
        {
            m_values.Add(name, value);
        }

        public IDictionary<string, object> Values
        {
            get { return new Dictionary<string, object>(m_values); }
        }
    }
}
