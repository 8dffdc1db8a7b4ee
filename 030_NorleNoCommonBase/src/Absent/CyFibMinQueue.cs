// Written from its caller (003's clang worker): a min-priority queue.
using System.Collections.Generic;

namespace NorleNo.Common.Base
{
    /// <summary>
    /// A priority queue that hands out the item of the smallest key first; items of one key come out
    /// in the order they were added.
    /// </summary>
    public class CyFibMinQueue<T>
    {
        private readonly SortedDictionary<int, Queue<T>> m_items = new SortedDictionary<int, Queue<T>>();

        public void Add(int key, T item)
        {
            Queue<T> queue;
            if (!m_items.TryGetValue(key, out queue))
            {
                queue = new Queue<T>();
                m_items[key] = queue;
            }
            queue.Enqueue(item);
        }

        public bool IsEmpty()
        {
            return m_items.Count == 0;
        }

        /// <summary>Removes the first item of the smallest key: the item as Key, its key as Value.</summary>
        public KeyValuePair<T, int> RemoveFirst()
        {
            using (var first = m_items.GetEnumerator())
            {
                first.MoveNext();
                int key = first.Current.Key;
                Queue<T> queue = first.Current.Value;
                T item = queue.Dequeue();
                if (queue.Count == 0)
                {
                    m_items.Remove(key);
                }
                return new KeyValuePair<T, int>(item, key);
            }
        }
    }
}
