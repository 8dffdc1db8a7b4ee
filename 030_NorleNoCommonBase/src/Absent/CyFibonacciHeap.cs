using System.Collections.Generic;

namespace NorleNo.Common.Base
{
    /// <summary>An entry of a CyFibonacciHeap: its key (lowest first) and its data.</summary>
    public class CyFibHeapNode<T>
    {
        public double Key { get; set; }
        public T Data { get; set; }

        /// <summary>The entry's place in its heap; -1 when it is in none.</summary>
        internal int Index = -1;

        /// <summary>Resets the entry for reuse.</summary>
        public void Clear()
        {
            Key = 0.0;
            Data = default(T);
            Index = -1;
        }
    }

    /// <summary>
    /// A priority queue of entries keyed by cost: insert, take the lowest, lower an entry's key.
    /// (Kept as a binary heap over an array: each operation takes log n steps.)
    /// </summary>
    public class CyFibonacciHeap<T>
    {
        private readonly List<CyFibHeapNode<T>> m_heap = new List<CyFibHeapNode<T>>();

        public int Count
        {
            get { return m_heap.Count; }
        }

        public virtual CyFibHeapNode<T> AddNode(double key, T data)
        {
            CyFibHeapNode<T> node = new CyFibHeapNode<T> { Key = key, Data = data };
            Insert(node);
            return node;
        }

        public void Insert(CyFibHeapNode<T> node)
        {
            node.Index = m_heap.Count;
            m_heap.Add(node);
            Up(node.Index);
        }

        /// <summary>Takes out the entry with the lowest key; null when the heap is empty.</summary>
        public CyFibHeapNode<T> ExtractMin()
        {
            if (m_heap.Count == 0)
            {
                return null;
            }
            CyFibHeapNode<T> min = m_heap[0];
            int last = m_heap.Count - 1;
            Swap(0, last);
            m_heap.RemoveAt(last);
            Down(0);
            min.Index = -1;
            return min;
        }

        /// <summary>Lowers the key of an entry in the heap (a higher key is ignored).</summary>
        public void DecreaseKey(CyFibHeapNode<T> node, double key)
        {
            if (node.Index < 0 || key > node.Key)
            {
                return;
            }
            node.Key = key;
            Up(node.Index);
        }

        public void Clear()
        {
            foreach (CyFibHeapNode<T> node in m_heap)
            {
                node.Index = -1;
            }
            m_heap.Clear();
        }

        private void Up(int i)
        {
            while (i > 0 && m_heap[i].Key < m_heap[(i - 1) / 2].Key)
            {
                Swap(i, (i - 1) / 2);
                i = (i - 1) / 2;
            }
        }

        private void Down(int i)
        {
            while (true)
            {
                int min = i;
                foreach (int child in new[] { 2 * i + 1, 2 * i + 2 })
                {
                    if (child < m_heap.Count && m_heap[child].Key < m_heap[min].Key)
                    {
                        min = child;
                    }
                }
                if (min == i)
                {
                    return;
                }
                Swap(i, min);
                i = min;
            }
        }

        private void Swap(int a, int b)
        {
            CyFibHeapNode<T> t = m_heap[a];
            m_heap[a] = m_heap[b];
            m_heap[b] = t;
            m_heap[a].Index = a;
            m_heap[b].Index = b;
        }
    }
}
