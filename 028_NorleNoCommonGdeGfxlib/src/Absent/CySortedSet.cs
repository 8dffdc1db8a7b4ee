using System;
using System.Collections;
using System.Collections.Generic;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// A list kept in the order of its items' comparison (a layer's shapes in z-order). IndexOf
    /// finds by that order, so it also answers where an item with a given key stands;
    /// ContainsRef and Remove go by reference.
    /// </summary>
    public class CySortedSet<T> : IEnumerable<T> where T : class, IComparable<T>
    {
        private readonly List<T> m_items = new List<T>();

        public int Count { get { return m_items.Count; } }

        public T this[int index] { get { return m_items[index]; } }

        /// <summary>The index of an item comparing equal to item, or -1.</summary>
        public int IndexOf(T item)
        {
            int lo = 0, hi = m_items.Count - 1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                int cmp = m_items[mid].CompareTo(item);
                if (cmp == 0)
                {
                    return mid;
                }
                if (cmp < 0) lo = mid + 1;
                else hi = mid - 1;
            }
            return -1;
        }

        /// <summary>Inserts at the given position; the caller keeps the order.</summary>
        public void Insert(int index, T item)
        {
            m_items.Insert(index, item);
        }

        public bool ContainsRef(T item)
        {
            return RefIndex(item) >= 0;
        }

        public bool Remove(T item)
        {
            int index = RefIndex(item);
            if (index < 0)
            {
                return false;
            }
            m_items.RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            m_items.Clear();
        }

        public T[] ToArray()
        {
            return m_items.ToArray();
        }

        private int RefIndex(T item)
        {
            return m_items.FindIndex(x => ReferenceEquals(x, item));
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
