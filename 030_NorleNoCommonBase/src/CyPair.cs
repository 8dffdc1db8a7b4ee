using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// Immutable view of a pair; fields are protected so CyPair can add setters over the same
    /// storage.
    /// </summary>
    [Serializable]
    [CyTypeMapper]
    [Guid("346B53CA-6E24-4b82-90DE-C3545284E304")]
    [CySerializable(Version = 1)]
    [System.Diagnostics.DebuggerDisplay("First={First}, Second={Second}")]
    public class CyReadOnlyPair<T1, T2>
    {
        /// <summary>
        /// Parameterless and archiver constructors leave both values at their defaults for the
        /// deserializer to fill.
        /// </summary>
        protected CyReadOnlyPair()
        { }

        public CyReadOnlyPair(T1 first, T2 second)
        {
            m_first = first;
            m_second = second;
        }

        public T1 First
        {
            get { return m_first; }
        }

        public T2 Second
        {
            get { return m_second; }
        }

        protected CyReadOnlyPair(CyArchiver ar) { }

        protected T1 m_first;
        protected T2 m_second;
    }

    /// <summary>
    /// Pair of values, both of which does not have to implement IComparable.
    /// </summary>
    [CySerializable(Version = 1)]
    [CyXmlUseDefaultAttrMapper]
    [Guid("AC562681-26DE-475a-8C23-5693B9ECD92F")]
    [CyTypeMapper]
    [System.Diagnostics.DebuggerDisplay("First={First}, Second={Second}")]
    [CyXmlElementName("pair")]
    public class CyPair<T1, T2> : CyReadOnlyPair<T1, T2>
    {
        // parsing constructor
        protected CyPair(CyXmlParser p, XmlReader r, object parent)
        {
        }

        public CyPair(T1 first, T2 second)
            : base(first, second)
        {
        }

        public CyPair(Tuple<T1, T2> src)
            : base(src.Item1, src.Item2)
        {
        }

        /// <summary>
        /// Accesses the first value of this pair.
        /// </summary>
        public new T1 First 
        {
            get { return m_first; }
            set { m_first = value; }
        }

        /// <summary>
        /// Accesses the second value of this pair.
        /// </summary>
        public new T2 Second 
        {
            get { return m_second; }
            set { m_second = value; }
        }

        /// <summary>
        /// Get self reference as protected interface version of this pair.
        /// </summary>
        /// <returns>Self reference as protected class version of pair.</returns>
        public CyReadOnlyPair<T1, T2> AsReadOnly()
        {
            // Returns the same instance, not a copy, so later changes through this pair remain
            // visible through the returned view.
            return this;
        }

        #region Custom deserialization

        protected CyPair(CyArchiver ar) { }

        #endregion
    }

    /// <summary>
    /// Pair of values, which is sortable with respect to its first member value.
    /// This is done so that search functions on data structures are simplified.
    /// </summary>
    /// <typeparam name="T1">First pair_entry class. Must implement IComparable class.</typeparam>
    /// <typeparam name="T2">Second pair_entry class. Need not implement any class.</typeparam>
    [CySerializable(Version = 1)]
    [CyXmlUseDefaultAttrMapper]
    [CyTypeMapper]
    [Guid("6228D969-1B1C-4019-B5F3-5657B1C8B073")]
    [System.Diagnostics.DebuggerDisplay("First={First}, Second={Second}")]
    [CyXmlElementName("sortedpair")]
    public class CySortedPair<T1, T2> : CyPair<T1, T2>, 
        IComparable<CySortedPair<T1, T2>>, IComparable<T1>
        where T1 : IComparable<T1>
    {
        protected CySortedPair(CyXmlParser p, XmlReader r, object parent)
            : base(p, r, parent)
        {
        }

        /// <summary>
        /// Ordering and equality of position use First only; Second never takes part, so pairs with
        /// equal First compare as 0.
        /// </summary>
        public CySortedPair(T1 first, T2 second)
            : base(first, second)
        {
        }

        /// <summary>
        /// Compare this instance with the specified object.
        /// Comparison is done only on the basis of the first member of the pair.
        /// </summary>
        /// <param name="other">Object to which we should compare ourselves.</param>
        /// <returns>Comparator result.</returns>
        public int CompareTo(CySortedPair<T1, T2> other)
        {
            // A null pair sorts before any instance.
            if (object.ReferenceEquals(other, null))
                return 1;

            // Throws if this pair's First is null for a reference type T1.
            return First.CompareTo(other.First);
        }

        /// <summary>
        /// Implements IComparable int the term of the first member of the pair.
        /// </summary>
        /// <param name="other">Object to compare with.</param>
        /// <returns>Comparator result.</returns>
        public virtual int CompareTo(T1 other)
        {
            // Lets a sorted collection of pairs be searched directly by a key value.
            return First.CompareTo(other);
        }

        #region Custom deserialization

        protected CySortedPair(CyArchiver ar) : base(ar) { }

        #endregion
    }
}
