/*
 * Immutable route node made of a name and a router node type, used as the elements of the analog
 * route and switch vectors. Two nodes are equal only when their runtime types, names and types all
 * match. The hash uses the name alone.
 */
#region

using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    [DebuggerDisplay("{Name}")]
    [CySerializable]
    [CyTypeMapper]
    [Guid("E4A9CC3D-6B3F-4a99-961B-269968574A38")]
    internal class CyPkADVNode
    {
        /// <summary>
        /// Assigns neither readonly field, so both keep their default values here.
        /// </summary>
        protected CyPkADVNode(CyArchiver ar)
        {
            //Added to remove a warning
            CyDebug.SuppressUnused(ar);
        } 

        public CyPkADVNode(string name, CyPkRtrNodeType type)
        {
            m_name = name;
            m_type = type;
        }
        #region Instance members

        public string Name
        {
            get { return m_name; }
        }

        public CyPkRtrNodeType Type
        {
            get { return m_type; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, this))
            {
                return true;
            }
            if (obj == null)
            {
                return false;
            }
            // Comparing exact runtime types keeps Equals symmetric: a base node and a subclass
            // instance with the same name and type are unequal both ways.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            var other = obj as CyPkADVNode;
            return m_name == other.m_name && m_type == other.m_type;
        }

        public override int GetHashCode()
        {
            // Equal nodes always have equal names, so hashing only the name agrees with Equals;
            // nodes that differ only in type share a hash.
            return m_name.GetHashCode();
        }

        #endregion
        #region Instance fields

        private readonly string m_name;
        private readonly CyPkRtrNodeType m_type;

        #endregion
    }
}
