/*
 * Defines a named variable type whose allowed values are a list of identifier strings. The name
 * and each value are checked against a C identifier pattern before being stored. The type is
 * serialized behind a type header and version; equality goes by name alone, while AreEquivalent
 * also compares the values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Extensions.Common;

namespace NorleNo.Extensions.Gde
{
    [DebuggerDisplay("{ToString()}")]
    [GuidAttribute("DE4262CE-065D-4a6b-A5CC-55BD522BCBAB")]
    public sealed class CyVarType : ICyStorable
    {
        /// <summary>
        /// Names of the standard C fixed-width integer types, kept as public string constants.
        /// </summary>
        public const String Int8Name = "int8_t";
        public const String Int16Name = "int16_t";
        public const String Int32Name = "int32_t";

        public const String UInt8Name = "uint8_t";
        public const String UInt16Name = "uint16_t";
        public const String UInt32Name = "uint32_t";

        /// <summary>
        /// Name stays null until SetName succeeds.
        /// </summary>
        public CyVarType()
        {
            m_name = null;
            m_values = new CyStorableStringList();
        }

        /// <summary>
        /// The values compare like a set: the counts must match and every value must appear in the
        /// other list, so ["A","B"] and ["B","A"] are equivalent. other must not be null.
        /// </summary>
        public Boolean AreEquivalent(CyVarType other)
        {
            if (m_name != other.m_name)
            {
                return false;
            }

            if (m_values.Count != other.m_values.Count)
            {
                return false;
            }

            foreach (String val in m_values)
            {
                if (!other.m_values.Contains(val))
                {
                    return false;
                }
            }

            return true;
        }

        public String Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// An illegal name returns an error and keeps the previous name.
        /// </summary>
        public CyCustErr SetName(String name)
        {
            if (!IsLegalCIdentifier(name))
            {
                return new CyCustErr("'{0}' is not a legal identifier name.", name);
            }

            m_name = name;

            return CyCustErr.Ok;
        }

        public Int32 ValueCount
        {
            get
            {
                return m_values.Count;
            }
        }

        public IEnumerable<String> Values
        {
            get
            {
                return m_values;
            }
        }

        public Boolean IsValidValue(string valueName)
        {
            return m_values.Contains(valueName);
        }

        /// <summary>
        /// Duplicate values are not rejected.
        /// </summary>
        public CyCustErr AddValue(string valueName)
        {
            if (!IsLegalCIdentifier(valueName))
            {
                return new CyCustErr("'{0}' is not a legal identifier name.", valueName);
            }

            m_values.Add(valueName);

            return CyCustErr.Ok;
        }

        /// <summary>
        /// Matches a letter or underscore followed by letters, digits or underscores: "_a1" passes,
        /// "1a" and "a-b" fail. Regex.IsMatch throws ArgumentNullException for null.
        /// </summary>
        public static Boolean IsLegalCIdentifier(String value)
        {
            return m_cIdentifer.IsMatch(value);
        }

        /// <summary>
        /// The order is type header, version, name, then the value list's own serialized form;
        /// FromBytes reads them back in this order.
        /// </summary>
        public CyCustErr ToBytes(CyBinaryWriter bWriter)
        {
            CyCustErr err = bWriter.WriteTypeHeader(GetType());
            if(err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(m_version);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(m_name);
            if (err.IsNotOK)
            {
                return err;
            }
            err = m_values.ToBytes(bWriter);
            if (err.IsNotOK)
            {
                return err;
            }
            return CyCustErr.Ok;
        }

        public CyCustErr FromBytes(CyBinaryReader bReader)
        {
            CyCustErr err = bReader.CheckTypeHeader(GetType());
            if (err.IsNotOK)
            {
                return err;
            }

            int fileVersion;
            err = bReader.ReadInt32(out fileVersion);
            if (err.IsNotOK)
            {
                return err;
            }

            if (fileVersion >= 1)
            {
                err = bReader.ReadString(out m_name);
                if (err.IsNotOK)
                {
                    return err;
                }
                // A fresh list replaces the old one so earlier values don't survive the read; a
                // version-0 stream leaves name and values unchanged.
                m_values = new CyStorableStringList();
                err = m_values.FromBytes(bReader);
                if (err.IsNotOK)
                {
                    return err;
                }
            }

            return CyCustErr.Ok;
        }

        public override String ToString()
        {
            return "Name=" + m_name;
        }

        public override Boolean Equals(Object obj)
        {
            if (obj is CyVarType)
            {
                CyVarType otherVarType = obj as CyVarType;
                return Object.Equals(Name, otherVarType.Name);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Throws NullReferenceException while Name is null.
            return Name.GetHashCode();
        }

        private const int m_version = 1;

        private String m_name;

        /// <summary>
        /// Static, so one compiled pattern is shared by all instances.
        /// </summary>
        static private readonly Regex m_cIdentifer = new Regex(@"^[a-zA-Z_][a-zA-Z0-9_]*$");

        private CyStorableStringList m_values;
    }
}
