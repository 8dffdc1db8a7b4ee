/*
 * Tags a property with a CyEPropertyId so converters can map a property descriptor back to its
 * identifier.
 */
using System;
using System.ComponentModel;

namespace CapSense_P4_v3_0
{
    public sealed class CyPropertyIdAttribute : Attribute
    {
        private readonly CyEPropertyId m_id;

        public CyPropertyIdAttribute(CyEPropertyId id) { m_id = id; }

        public CyEPropertyId Id { get { return m_id; } }

        /// <summary>
        /// Returns CyEPropertyId.None when the descriptor carries no such attribute, which
        /// CyListConverter treats as having no value list.
        /// </summary>
        public static CyEPropertyId GetPropertyId(PropertyDescriptor pd)
        {
            CyPropertyIdAttribute attr = pd.Attributes[typeof(CyPropertyIdAttribute)] 
                as CyPropertyIdAttribute;

            if (attr != null)
            {
                return attr.Id;
            }

            return CyEPropertyId.None;
        }
    }
}
