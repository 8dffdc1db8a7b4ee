/*
 * Attribute holding a default value object that CyCustomPropertyDescriptor compares against when
 * deciding serialization.
 */
using System;

namespace CapSense_P4_v3_0
{
    public sealed class CyDefaultValueAttribute : Attribute
    {
        private readonly Object m_value;

        public CyDefaultValueAttribute(Object value) { m_value = value; }

        public Object Value { get { return m_value; } }
    }
}
