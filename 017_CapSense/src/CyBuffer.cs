using System;
using System.Collections.Generic;


namespace CapSense
{
    /// <summary>
    /// FIFO circular buffer of specified length allowing for multiple (single) reading/enqueuing zero-lock protected methods
    /// </summary>
    public class CyBuffer<T>
    {
        /// <summary>
        /// Volatile fields give no atomicity across the index updates, so concurrent Enqueue calls,
        /// or an Enqueue racing a Dequeue, can interleave between the two offsets.
        /// </summary>
        private volatile T[] m_list;
        private volatile int m_capacity;
        public int Capacity
        {
            get { return m_capacity; }
        }
        /// <summary>
        /// Both offsets start at -1 and the buffer is empty exactly when they are equal; once used,
        /// they stay in the range 0 to capacity-1.
        /// </summary>
        private volatile int m_offsetLast = -1;
        private volatile int m_offsetFirst = -1;

        /// <summary>
        ///  Constructor: initializes circular empty buffer with up to specified capacity. With specified 0 capacity, capacity becomes 1
        /// </summary>
        /// <param name="capacity">Initializes circular empty buffer with specified capacity</param>
        public CyBuffer(int capacity)
        {
            if (capacity == 0)
                capacity = 1;
            m_capacity = capacity;
            m_list = new T[capacity];
        }

        //	DEQUEUE NON-LOCKING
        /// <summary>
        /// Dequeues FIRST Enqueued element - FIFO functionality; Non-blocking
        /// </summary>
        /// <param name="res">The first enqueued element</param>
        /// <returns>Returns true if dequeue successful or false otherwise</returns>
        public bool Dequeue(out T res)
        {
            if (this.m_offsetFirst == this.m_offsetLast)
            {
                // For value types this yields the same all-default instance that default(T) would.
                res = (typeof(T).IsValueType) ? (T)Activator.CreateInstance(typeof(T)) : default(T);
                return false;
            }
            // First points at the slot before the oldest element, so it is advanced before
            // reading.
            IncrementIndex(true);
            res = m_list[m_offsetFirst];
            return true;
        }
        /// <summary>
        /// Dequees all elements in the buffer into the external list
        /// </summary>
        /// <param name="res">Resulted dequeued contents</param>
        /// <returns>Returns true if at least one element was dequeued</returns>
        public bool Dequeue(out List<T> res)
        {
            res = new List<T>();
            T temp;
            // The loop is bounded by the count taken at entry, so elements enqueued during the
            // drain are left for a later call.
            for (int num = GetCount(); num > 0 && Dequeue(out temp); num--)
                res.Add(temp);
            return (res.Count > 0);
        }

        // ENQUEUE NON-LOCKING
        /// <summary>
        /// Pushes new element to the buffer AT the end after the last element enqued, overwriting the oldest one when full, NON-BLOCKING
        /// </summary>
        /// <param name="element">Element pushed</param>
        public void Enqueue(T element)
        {
            // When the advanced last offset lands on first, the buffer was full; first then moves
            // on, dropping the oldest element.
            IncrementIndex(false);
            if (m_offsetFirst == m_offsetLast)
                IncrementIndex(true);
            m_list[m_offsetLast] = element;
        }

        /// <summary>
        /// Returns number of elements in the buffer
        /// </summary>
        /// <returns>Number of element in the buffer</returns>
        public int GetCount()
        {
            if (m_offsetLast == m_offsetFirst)
                return 0;
            // Example: capacity 4, first 1, last 3 gives ((3-1+4)%4)+1 = 3, so a full buffer
            // reports capacity.
            return ((m_offsetLast - m_offsetFirst + m_capacity) % m_capacity) + 1;
        }

        /// <summary>
        /// Clears buffer
        /// </summary>
        public void Clear()
        {
            // Entries are left in the array and are overwritten by later Enqueue calls.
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
