/*
 * Describes a named state variable with a C type name, an instance flag and an array size, and
 * serializes them after a leading version number. Equals and GetHashCode look only at the name,
 * while AreEquivalent compares all four fields.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Extensions.Common;

namespace NorleNo.Extensions.Gde
{
    [DebuggerDisplay("{ToString()}")]
    [GuidAttribute("42CEDAD5-88A1-4665-BB78-6E57EA43AF1F")]
    public sealed class CyStateVar : ICyStorable
    {
        /// <summary>
        /// ToBytes writes this first, and FromBytes uses the value read back to decide which fields
        /// follow.
        /// </summary>
        private const int m_version = 2;

        private String m_varName;

        private String m_typeName;

        private bool m_isInst;

        private Int32 m_arraySize;

        /// <summary>
        /// Leaves name and type null, so GetHashCode throws NullReferenceException until Name is
        /// set.
        /// </summary>
        public CyStateVar() {; }

        /// <summary>
        /// IsInst stays false and ArraySize stays 0 until set.
        /// </summary>
        public CyStateVar(String varName, String typeName)
        {
            m_varName = varName;
            m_typeName = typeName;
        }

        /// <summary>
        /// other must not be null. For example, ("count", "uint8_t") and ("count", "int32_t") are
        /// Equal but not equivalent.
        /// </summary>
        public Boolean AreEquivalent(CyStateVar other)
        {
            if (m_varName == other.m_varName &&
                m_typeName == other.m_typeName &&
                m_isInst == other.m_isInst &&
                m_arraySize == other.m_arraySize)
            {
                return true;
            }
            return false;
        }

        public String Name
        {
            get
            {
                return m_varName;
            }
            set
            {
                m_varName = value;
            }
        }

        public String TypeName
        {
            get
            {
                return m_typeName;
            }
            set
            {
                m_typeName = value;
            }
        }

        public bool IsInst
        {
            get
            {
                return m_isInst;
            }
            set
            {
                m_isInst = value;
            }
        }

        public Int32 ArraySize
        {
            get
            {
                return m_arraySize;
            }
            set
            {
                m_arraySize = value;
            }
        }

        /// <summary>
        /// No type header is written, unlike CyVarType and CyClockData. The order is version, name,
        /// type name, instance flag, array size, matching FromBytes.
        /// </summary>
        public CyCustErr ToBytes(CyBinaryWriter bWriter)
        {
            CyCustErr err = bWriter.Write(m_version);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(m_varName);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(m_typeName);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(m_isInst);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(m_arraySize);
            if (err.IsNotOK)
            {
                return err;
            }
            return CyCustErr.Ok;
        }

        public CyCustErr FromBytes(CyBinaryReader bReader)
        {
            int version;
            CyCustErr err = bReader.ReadInt32(out version);
            if (err.IsNotOK)
            {
                return err;
            }
            // A version-0 stream reads nothing further and leaves the name as it was.
            if (version >= 1)
            {
                err = bReader.ReadString(out m_varName);
                if (err.IsNotOK)
                {
                    return err;
                }
            }
            if (version >= 2)
            {
                err = bReader.ReadString(out m_typeName);
                if (err.IsNotOK)
                {
                    return err;
                }
                err = bReader.ReadBoolean(out m_isInst);
                if (err.IsNotOK)
                {
                    return err;
                }
                err = bReader.ReadInt32(out m_arraySize);
                if (err.IsNotOK)
                {
                    return err;
                }
            }
            else
            {
                // Streams older than version 2 hold only the name, so the type, instance flag and
                // array size take these fixed values; "int32_t" matches CyVarType.Int32Name.
                m_typeName = "int32_t";
                m_isInst = true;
                m_arraySize = 0;
            }
            return CyCustErr.Ok;
        }

        public override String ToString()
        {
            // TypeName is not included in this text.
            return String.Format("Name={0} IsInst={1} ArraySize={2}", Name, IsInst, ArraySize);
        }

        public override Boolean Equals(Object obj)
        {
            if (obj is CyStateVar)
            {
                CyStateVar otherVar = obj as CyStateVar;
                // Object.Equals treats two null names as equal.
                return Object.Equals(Name, otherVar.Name);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
