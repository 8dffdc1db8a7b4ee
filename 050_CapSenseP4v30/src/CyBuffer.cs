/*
 * Keeps a fixed-size circular queue of items in one array, with a read index and a write index
 * that Enqueue, Dequeue, GetCount and Clear all share. Enqueue advances the write index. When that
 * index catches up with the read index, Enqueue also pushes the read index forward, so the oldest
 * entry is dropped instead of the buffer growing.
 */
using System.Collections.Generic;

namespace CapSense_P4_v3_0
{
    public class CyBuffer<T>
    {
        private volatile T[] m_list;
        /// <summary>
        /// Both indexes start at -1, so the buffer begins empty; the read index points at the slot
        /// before the next item Dequeue returns.
        /// </summary>
        private volatile int m_offsetLast = -1;
        private volatile int m_offsetFirst = -1;
        private volatile int m_capacity;

        public int Capacity { get { return m_capacity; } }

        public CyBuffer(int capacity)
        {
            // A zero capacity becomes 1 so the modulo in IncrementIndex never divides by zero.
            if (capacity == 0)
                capacity = 1;

            m_capacity = capacity;

            m_list = new T[capacity];
        }

        public bool Dequeue(out T res)
        {
            if (m_offsetFirst == m_offsetLast)
            {
                res = default(T);
                return false;
            }
            IncrementIndex(true);
            res = m_list[m_offsetFirst];
            return true;
        }

        public bool Dequeue(out List<T> res)
        {
            res = new List<T>();
            T one;
            // Drains at most GetCount items and stops early as soon as Dequeue reports the buffer
            // empty.
            for (int count = GetCount(); count > 0 && Dequeue(out one); count--)
                res.Add(one);

            return res.Count > 0;
        }

        public void Enqueue(T element)
        {
            IncrementIndex(false);
            if (m_offsetFirst == m_offsetLast)
                IncrementIndex(true);
            m_list[m_offsetLast] = element;
        }

        public int GetCount()
        {
            if (m_offsetLast == m_offsetFirst)
                return 0;

            return (m_offsetLast - m_offsetFirst + m_capacity) % m_capacity + 1;
        }

        public void Clear()
        {
            // Only the read index moves; old items stay in the array until Enqueue overwrites
            // them.
            m_offsetFirst = m_offsetLast;
        }

        private void IncrementIndex(bool first)
        {
            if (first)
                m_offsetFirst = (m_offsetFirst + 1 + m_capacity) % m_capacity;
            else
                m_offsetLast = (m_offsetLast + 1 + m_capacity) % m_capacity;
        }
    }
}
