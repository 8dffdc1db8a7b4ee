/*
 * Pairs an enum type with an integer value and a display name; when no name is given, the
 * constructor asks the type for the key that matches the value. ToString returns that name, and
 * equality looks only at the integer value.
 */
using System;

namespace NorleNo.Common.Base
{
    public class CyExprEnumValue : IEquatable<CyExprEnumValue>
    {
        private string m_name;

        private CyExprTypeEnum m_type;

        private int m_value;

        public CyExprEnumValue(CyExprTypeEnum type, int value)
            : this(null, type, value)
        {
        }

        public CyExprEnumValue(string name, CyExprTypeEnum type, int value)
        {
            // A null name is filled from the type's key lookup, so the second constructor, which
            // passes null, still gets a display name.
            if (name == null)
            {
                name = type.GetKeyForValue(value);
            }

            m_name = name;
            m_type = type;
            m_value = value;
        }

        public string Name
        {
            get
            {
                return m_name;
            }
        }

        public CyExprTypeEnum Type
        {
            get
            {
                return m_type;
            }
        }

        public int Value
        {
            get
            {
                return m_value;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Name and Type are ignored here, so two values from different enum types that share an
        /// integer compare equal.
        /// </summary>
        public bool Equals(CyExprEnumValue other)
        {
            return this.m_value == other.m_value;
        }
    }
}
