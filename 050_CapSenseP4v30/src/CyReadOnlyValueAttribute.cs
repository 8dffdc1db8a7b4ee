/*
 * Attribute holding the fixed value CyCustomPropertyDescriptor shows for a read-only property
 * instead of its real value.
 */
using System;

namespace CapSense_P4_v3_0
{
    public sealed class CyReadOnlyValueAttribute : Attribute
    {
        private readonly Object m_value;

        public CyReadOnlyValueAttribute(Object value) { m_value = value; }

        public Object Value { get { return m_value; } }
    }
}
