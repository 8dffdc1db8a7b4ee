using System;
using System.Collections.Generic;
using System.Linq;

namespace CapSense_CSD_P4_v2_40
{
    /// Description: 
    /// A circular buffer for storing the history of snapshott. All the Mailboxoutbox objects that have been received from the device are stored in here on the PC side.
    [Serializable]
    public class CyCSBuffer<T>
    {
        private volatile T[] m_list;
        private volatile int m_capacity;

        public T[] List
        {
            get { return m_list; }
        }

        public int Capacity
        {
            get { return m_capacity; }
        }

        private volatile int m_offsetLast = -1;
        private volatile int m_offsetFirst = -1;


        /// capacity defines how many items can be stored in the buffer
        public CyCSBuffer(int capacity)
        {
            // A zero capacity would make every modulo below divide by zero.
            if (capacity == 0) capacity = 1;

            m_capacity = capacity;
            m_list = new T[capacity];
        }


        /// take the first element from the buffer and return it to caller
        /// returns true if buffer contained an element, false if it was empty
        public bool Dequeue(out T res )
        {
            // The first index points at the slot last read, so equal indices mean nothing is
            // unread.
            if (m_offsetFirst == m_offsetLast)
            {
                res = default(T);
                return false;
            }

            // Advance before reading, because the first index trails the oldest unread element by
            // one slot.
            IncrementIndex(true);
            res = m_list[m_offsetFirst];

            return true;
        }

        /// convenience method
        /// store all the elemens from the buffer in a list and return it and empty the buffer
        public bool Dequeue(out List<T> res)
        {
            res = new List<T>();

            T tmp; 
            // The count is taken once so elements enqueued during the loop cannot keep it running.
            for (int cnt = GetCount();
                       cnt > 0 && Dequeue(out tmp);
                       cnt--)
                res.Add(tmp);

            return res.Count > 0;
        }

        /// add an element to the end of the buffer
        public void Enqueue(T element)
        {
            IncrementIndex(false);
            // If writing has caught up with the read index, the read index moves on and the oldest
            // unread element is dropped. Otherwise a full buffer would look empty.
            if (m_offsetFirst == m_offsetLast) IncrementIndex(true);
            m_list[m_offsetLast] = element;
        }

        /// return the last !!!!count!!!! items of the buffer in list (starting with the oldest)
        /// does not dequeue the items
        public void GetElements(out T[] res, int count)
        {
            // Results are capped at 20 fewer than the capacity.
            if (count > Capacity - 20) count = Capacity - 20;
            res = new T[count];

            int startInd = m_offsetLast;
            // The count is not checked against how many elements were stored, so slots never
            // written come back as default(T).
            for (int i = 0; i < count; i++)
            {
                // Walks backwards from the newest element. Adding the capacity keeps the index
                // non-negative, e.g. 0 - 1 + 10 = 9 with a capacity of 10.
                int ind = (startInd-i+m_capacity) % m_capacity;
                // Filled from the end so the result starts with the oldest element.
                res[count-i-1] = m_list[ind];
            }
        }

        /// how many elements does the buffer contain
        public int GetCount()
        {
            if (m_offsetLast == m_offsetFirst) return 0;
            return (m_offsetLast - m_offsetFirst + m_capacity) % m_capacity + 1;
        }

        /// clear the buffer of all elements, the capacity stays
        public void Clear()
        {
            // Marks everything as read without erasing the slots, so GetElements still returns the
            // old values.
            m_offsetFirst = m_offsetLast;
        }

        // helper method
        private void IncrementIndex(bool first)
        {
            // Adding the capacity lets the starting index of -1 step to 0.
            if (first) m_offsetFirst = (m_offsetFirst + 1 + m_capacity) % m_capacity;
            else m_offsetLast = (m_offsetLast + 1 + m_capacity) % m_capacity;
        }
    }
}
