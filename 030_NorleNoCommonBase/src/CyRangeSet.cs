/*
 * Models sets of 64-bit addresses as lists of start-and-size ranges, with union, intersection and
 * complement. AddRange inserts each non-empty range before the first range with a larger start,
 * and Merge then folds overlapping or touching neighbours together, so the list stays sorted by
 * start with a gap between neighbours. The operators build new sets through AddRange, so they keep
 * that order. CyAddrRange is the single interval underneath, with an inclusive End.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace NorleNo.Common.Base
{
    public class CyAddrRangeSet : IEnumerable<CyAddrRange>
    {
        private IList<CyAddrRange> m_ranges;

        public CyAddrRangeSet()
        {
            m_ranges = new List<CyAddrRange>();
        }

        public CyAddrRangeSet(ulong start, ulong size)
        {
            m_ranges = new List<CyAddrRange>();
            AddRange(start, size);
        }

        public bool IsEmpty
        {
            get { return m_ranges.Count == 0; }
        }

        public int Count
        {
            get { return m_ranges.Count; }
        }

        public ulong Minimum
        {
            // Reads the first range, so it throws on an empty set; it relies on the list being
            // sorted by start.
            get { return m_ranges[0].Start; }
        }

        public ulong Maximum
        {
            // Sorted ranges that never overlap put the highest end in the last range; like
            // Minimum, this throws on an empty set.
            get { return m_ranges[m_ranges.Count - 1].End; }
        }

        public CyAddrRange this[int index]
        {
            get { return m_ranges[index]; }
        }

        /// <summary>
        /// Hands out the live list, so changes made through it skip the sorting and merging that
        /// AddRange does.
        /// </summary>
        public IList<CyAddrRange> Ranges
        {
            get { return m_ranges; }
        }

        /// <summary>
        /// Compares the two sets range by range in list order, matching start and size at each
        /// index.
        /// </summary>
        public override bool Equals(Object obj)
        {
            CyAddrRangeSet otherSet = obj as CyAddrRangeSet;
            if (otherSet == null)
                return false;

            if (otherSet.Count != this.Count)
                return false;

            for (int i = 0; i < otherSet.Count; i++)
            {
                CyAddrRange otherRange = otherSet[i];
                CyAddrRange thisRange = this[i];
                if (otherRange.Start != thisRange.Start ||
                     otherRange.Size != thisRange.Size)
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Scans every range with no early exit and returns true if any range holds the address.
        /// </summary>
        public bool Contains(ulong addr)
        {
            bool modified = false;
            foreach (CyAddrRange range in m_ranges)
            {
                if (range.Contains(addr))
                    modified = true;
            }
            return modified;
        }

        public override string ToString()
        {
            string result = "{";
            foreach (CyAddrRange range in m_ranges)
            {
                result += range.ToString();
            }
            result += "}";

            return result;
        }

        #region IEnumerable<CyAddrRange> members

        public IEnumerator<CyAddrRange> GetEnumerator()
        {
            return m_ranges.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_ranges.GetEnumerator();
        }

        #endregion

        public void Clear()
        {
            m_ranges.Clear();
        }

        public void AddRange(ulong start, ulong size)
        {
            AddRange(new CyAddrRange(start, size));
        }

        /// <summary>
        /// Zero-size ranges are dropped. Example: adding [10, 5] (10..14) to {[0,10], [15,5]}
        /// inserts it at index 1, and Merge then joins all three into [0, 20].
        /// </summary>
        public void AddRange(CyAddrRange r)
        {
            if (r.IsEmpty)
                return;
            int index = 0;
            bool wasInserted = false;
            while (index < m_ranges.Count)
            {
                if (r.Start < m_ranges[index].Start)
                {
                    m_ranges.Insert(index, r);
                    wasInserted = true;
                    break;
                }
                index++;
            }

            if (!wasInserted)
                m_ranges.Add(r);

            Merge();
        }

        /// <summary>
        /// Rebuilds the set through AddRange so the clone gets its own CyAddrRange objects; this
        /// matters because Start and Size have setters.
        /// </summary>
        public CyAddrRangeSet Clone()
        {
            CyAddrRangeSet cloneOfThis = new CyAddrRangeSet();
            foreach (CyAddrRange range in m_ranges)
                cloneOfThis.AddRange(range.Start, range.Size);

            return cloneOfThis;
        }

        /// <summary>
        /// Union: every range of both sets is added to an empty set, and AddRange joins the
        /// overlaps. The operands' lists are untouched, but the result can hold the same
        /// CyAddrRange objects as the operands.
        /// </summary>
        public static CyAddrRangeSet operator |(CyAddrRangeSet r1, CyAddrRangeSet r2)
        {
            CyAddrRangeSet result = new CyAddrRangeSet();

            foreach (CyAddrRange range in r1)
            {
                result.AddRange(range);
            }

            foreach (CyAddrRange range in r2)
            {
                result.AddRange(range);
            }

            return result;
        }

        /// <summary>
        /// Intersection by De Morgan's law: the complement of the union of the two complements.
        /// </summary>
        public static CyAddrRangeSet operator &(CyAddrRangeSet r1, CyAddrRangeSet r2)
        {
            return ~(~r1 | ~r2);
        }

        /// <summary>
        /// Complement over the 64-bit space, built from the gap before the first range, the gaps
        /// between neighbours and the tail after the last range. An empty set yields one range that
        /// starts at 0 with size ulong.MaxValue. Example: {[10,5]} gives [0,10] and a range
        /// starting at 15.
        /// </summary>
        public static CyAddrRangeSet operator ~(CyAddrRangeSet set)
        {
            CyAddrRangeSet result = new CyAddrRangeSet();
            if (set.Count == 0)
            {
                result.AddRange(0, ulong.MaxValue);
                return result;
            }

            if (set[0].Start != 0)
            {
                result.AddRange(0, set[0].Start);
            }

            for (int i = 0; i < set.Count - 1; i++)
            {
                ulong counterStart = 0;
                // The gap size is the next start minus the address just past this range; merged
                // neighbours never touch, so the gap is at least one.
                counterStart = set[i + 1].Start - (set[i].Start + set[i].Size);
                result.AddRange(set[i].Start + set[i].Size, counterStart);
            }

            CyAddrRange lastRange = set[set.Count - 1];
            // Skips the tail when the last range already reaches ulong.MaxValue, because End + 1
            // would wrap to zero.
            if (lastRange.End != ulong.MaxValue)
                result.AddRange(lastRange.End + 1, ulong.MaxValue - (lastRange.End + 1));

            return result;
        }

        /// <summary>
        /// Walks neighbouring pairs and replaces each pair that overlaps or touches (r1.End + 1 ==
        /// r2.Start) with their hull. The index stays where it is after a merge, so the new hull is
        /// also checked against the next range, which lets one inserted range absorb several.
        /// </summary>
        private void Merge()
        {
            int i = 0;
            while (i < m_ranges.Count - 1)
            {
                CyAddrRange r1 = m_ranges[i];
                CyAddrRange r2 = m_ranges[i + 1];
                if ((r1 & r2).IsEmpty && ((r1.End + 1 != r2.Start) && !((r2.End != ulong.MaxValue) && (r2.End + 1 == r1.Start))))
                    i++;
                else
                {
                    // no gap, they are adjacent to each other, merge them
                    CyAddrRange r3 = r1 | r2;
                    m_ranges[i] = r3;
                    m_ranges.RemoveAt(i + 1);
                }
            }
        }
    }

    /// <summary>
    /// A mutable interval given by a start and a size. End is inclusive, so [10, 5] covers 10
    /// through 14, and a size of zero marks an empty range whose End is start minus one.
    /// </summary>
    public class CyAddrRange
    {
        #region Constructor

        public CyAddrRange(ulong start, ulong size)
        {
            m_start = start;
            m_size = size;
        }

        public CyAddrRange(ulong start, int size)
            : this(start, (ulong)size)
        {
        }

        #endregion

        #region Public data

        public ulong Start
        {
            get { return m_start; }
            set { m_start = value; }
        }

        public ulong Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public ulong End
        {
            get { return m_start + m_size - 1; }
        }

        public bool IsEmpty
        {
            get { return m_size == 0; }
        }

        #endregion

        #region Public functions

        public override string ToString()
        {
            return "[" + m_start + ", " + m_size + "]";
        }

        public bool Contains(ulong addr)
        {
            // Tests against the exclusive bound start + size rather than End, so an empty range
            // contains nothing.
            return (addr >= m_start) && (addr < m_start + m_size);
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;

            CyAddrRange r = obj as CyAddrRange;
            if (r == null)
                return false;

            return (r.Start == Start && r.Size == Size);
        }

        public override int GetHashCode()
        {
            // Combines both fields that Equals compares, so equal ranges get equal hash codes.
            return m_start.GetHashCode() + m_size.GetHashCode() * 8191;
        }

        /// <summary>
        /// The &amp; operator returns this one object for every empty result, so it must not be
        /// changed through its setters.
        /// </summary>
        public static readonly CyAddrRange Empty = new CyAddrRange(0, 0);

        #endregion

        #region Operators

        /// <summary>
        /// Hull of the two ranges, from the smaller start to the larger end, including any gap
        /// between them. Example: [0,5] | [10,5] gives [0,15].
        /// </summary>
        public static CyAddrRange operator |(CyAddrRange r1, CyAddrRange r2)
        {
            ulong start = Math.Min(r1.Start, r2.Start);
            ulong end = Math.Max(r1.End, r2.End);

            return new CyAddrRange(start, (end - start) + 1);
        }

        /// <summary>
        /// Overlap of the two ranges, or Empty when either range is empty or they are disjoint.
        /// Example: [0,10] &amp; [5,10] covers 5..9, which is [5,5].
        /// </summary>
        public static CyAddrRange operator &(CyAddrRange r1, CyAddrRange r2)
        {
            if (r1.IsEmpty || r2.IsEmpty)
                return Empty;

            if (r1.End < r2.Start)
                return Empty;
            if (r2.End < r1.Start)
                return Empty;

            ulong start = Math.Max(r1.Start, r2.Start);
            ulong end = Math.Min(r1.End, r2.End);

            return new CyAddrRange(start, (end - start) + 1);
        }

        public static CyAddrRangeSet operator -(CyAddrRange r1, CyAddrRange r2)
        {
            CyAddrRangeSet retval = new CyAddrRangeSet();
            if (r1.IsEmpty)
                retval.AddRange(Empty);
            else if ((r1.Start >= r2.Start) && (r1.End <= r2.End))
                retval.AddRange(Empty);
            else if ((r1.Start > r2.End) || (r1.End < r2.Start))
                retval.AddRange(r1.Start, r1.End);
            else if ((r1.Start < r2.Start) && (r1.End > r2.End))
            {
                retval.AddRange(r1.Start, r2.Start);
                retval.AddRange(r2.End, r1.End);
            }
            else
            {
                ulong start = (r1.Start < r2.Start) ? r1.Start : r2.End;
                ulong end = (start == r1.Start) ? r2.End : r1.End;

                retval.AddRange(start, end);
            }
            return retval;
        }

        #endregion

        #region Private data

        private ulong m_start;
        private ulong m_size;

        #endregion
    }
}
