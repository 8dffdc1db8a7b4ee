using System;
using NorleNo.Common.Base;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// This class is used to store the name and type of one item that is
    /// found in the routing tool results database.
    /// 
    /// Note that although the name indicates an item in the advQuenched section
    /// of the database, the name can also be used to represent the pseudo-items
    /// within the muxDefs section of the database.  These include open and bogus.
    /// </summary>
    [CyTypeMapper]
    [Guid("B2D1BDFB-27FE-4dad-ACD0-7CF0F2BD6703")]
    [CySerializable]
    [DebuggerDisplay("Name={Name}, Type={Type})")]
    class CyADVentName : IEquatable<CyADVentName>
    {
        internal CyADVentName(string advName, CyADVentNameType type)
        {
            m_name = advName;
            m_type = type;
        }

        /// <summary>
        /// Archive constructor leaves the fields unset; the serializer fills them in afterwards.
        /// </summary>
        protected CyADVentName(CyArchiver ar)
        {
            CyDebug.SuppressUnused(ar);
        }

        public string Name { get { return m_name; } }
        public CyADVentNameType Type { get { return m_type; } }

        public const string OPEN  = "__open__";
        public const string BOGUS = "__bogus__";

        /// <summary>
        /// OPEN counts as a valid path member for any arm, so IsOnPath treats it as already present
        /// and it is never added to a path.
        /// </summary>
        public static bool IsOpen(string name)       { return name == OPEN;  }
        public static bool IsBogus(string name)      { return name == BOGUS; }
        public static bool IsNotOpen(string name)    { return ! IsOpen(name);  }
        public static bool IsNotBogus(string name)   { return ! IsBogus(name); }
        /// <summary>
        /// A name is canonical only when it is neither the open nor the bogus pseudo-item.
        /// </summary>
        public static bool IsCanon(string name)      { return (IsNotOpen(name) && IsNotBogus(name)); }

        /// <summary>
        /// Two names are equal only when both text and type match, so a wire and a switch with the
        /// same name are different items.
        /// </summary>
        public bool Equals(CyADVentName other)
        {
            return (m_name.Equals(other.m_name) && m_type == other.m_type);
        }

        public override bool Equals(object obj)
        {
            CyADVentName other = obj as CyADVentName;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Must stay consistent with Equals: both name and type feed the hash.
            return m_name.GetHashCode() ^ m_type.GetHashCode();
        }

        private string m_name;
        private CyADVentNameType m_type;
    }
}
