using System;
using System.Collections.Generic;
using System.Drawing;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// Spatial index of a layer's shapes by their hit-test bounds. Each shape is kept in the
    /// deepest node whose area holds its bounds whole; a node holding more than the split
    /// threshold splits into four quadrants. Shapes outside the root area stay in the root.
    /// </summary>
    public class CyQuadTree<T> where T : CyShape
    {
        /// <summary>Picks the wanted item among the candidates under a point, or null.</summary>
        public delegate T Find(IList<T> items, PointF pt);

        private class Node
        {
            public RectangleF Bounds;
            public List<T> Items = new List<T>();
            public Node[] Children;
            public int Depth;
        }

        private const int MaxDepth = 12;
        private readonly object m_canvas;
        private Node m_root;
        private int m_splitThreshold;
        private readonly bool m_splitable;
        private int m_rebuildCount;

        public CyQuadTree(int splitThreshold, Rectangle bounds, object canvas, bool splitable)
        {
            m_splitThreshold = splitThreshold;
            m_canvas = canvas;
            m_splitable = splitable;
            m_root = new Node { Bounds = bounds };
        }

        /// <summary>How many times a node has split since the tree was made.</summary>
        public int Rebuild_count { get { return m_rebuildCount; } }

        public RectangleF Bounds { get { return m_root.Bounds; } }

        public bool Splitable { get { return m_splitable; } }

        /// <summary>A threshold of zero or less never splits.</summary>
        public int SplitThreshold
        {
            get { return m_splitThreshold; }
            set { m_splitThreshold = value; }
        }

        public void Clear()
        {
            m_root = new Node { Bounds = m_root.Bounds };
        }

        public void Add(T item)
        {
            Node node = FindNode(item.MaxHitTestBounds);
            node.Items.Add(item);
            if (m_splitable && m_splitThreshold > 0 && node.Children == null &&
                node.Items.Count > m_splitThreshold && node.Depth < MaxDepth)
            {
                Split(node);
            }
        }

        /// <summary>
        /// Removes the item from the node its old bounds lead to, or from wherever it is when it
        /// was moved without the tree being told.
        /// </summary>
        public bool RemoveItem(T item, RectangleF oldBounds)
        {
            if (FindNode(oldBounds).Items.Remove(item))
            {
                return true;
            }
            Node holder = NodeHolding(m_root, item);
            return holder != null && holder.Items.Remove(item);
        }

        public bool Contains(T item)
        {
            return NodeHolding(m_root, item) != null;
        }

        /// <summary>Hands every item whose node covers the point to find.</summary>
        public T GetItemAt(PointF pt, Find find)
        {
            List<T> candidates = new List<T>();
            Collect(m_root, pt, candidates);
            return find(candidates, pt);
        }

        /// <summary>True when the shape sits in the node its current bounds lead to.</summary>
        public bool ProperlyPlacedInTree(CyShape shape)
        {
            T item = shape as T;
            return item != null && FindNode(shape.MaxHitTestBounds).Items.Contains(item);
        }

        /// <summary>Every layer item is in the tree exactly once and the tree holds nothing else.</summary>
        public bool IsValidStructure(CyLayer layer)
        {
            List<T> all = new List<T>();
            Gather(m_root, all);
            HashSet<T> unique = new HashSet<T>(all);
            if (unique.Count != all.Count || all.Count != layer.Count)
            {
                return false;
            }
            foreach (CyShape shape in layer.Items)
            {
                if (!unique.Contains(shape as T))
                {
                    return false;
                }
            }
            return true;
        }

        private Node FindNode(RectangleF bounds)
        {
            Node node = m_root;
            while (node.Children != null)
            {
                Node next = null;
                foreach (Node child in node.Children)
                {
                    if (child.Bounds.Contains(bounds))
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    break;
                }
                node = next;
            }
            return node;
        }

        private void Split(Node node)
        {
            ++m_rebuildCount;
            float w = node.Bounds.Width / 2, h = node.Bounds.Height / 2;
            float x = node.Bounds.X, y = node.Bounds.Y;
            node.Children = new Node[]
            {
                new Node { Bounds = new RectangleF(x, y, w, h), Depth = node.Depth + 1 },
                new Node { Bounds = new RectangleF(x + w, y, w, h), Depth = node.Depth + 1 },
                new Node { Bounds = new RectangleF(x, y + h, w, h), Depth = node.Depth + 1 },
                new Node { Bounds = new RectangleF(x + w, y + h, w, h), Depth = node.Depth + 1 },
            };
            List<T> items = node.Items;
            node.Items = new List<T>();
            foreach (T item in items)
            {
                Add(item);
            }
        }

        private static Node NodeHolding(Node node, T item)
        {
            if (node.Items.Contains(item))
            {
                return node;
            }
            if (node.Children != null)
            {
                foreach (Node child in node.Children)
                {
                    Node found = NodeHolding(child, item);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static void Collect(Node node, PointF pt, List<T> into)
        {
            into.AddRange(node.Items);
            if (node.Children != null)
            {
                foreach (Node child in node.Children)
                {
                    if (child.Bounds.Contains(pt))
                    {
                        Collect(child, pt, into);
                    }
                }
            }
        }

        private static void Gather(Node node, List<T> into)
        {
            into.AddRange(node.Items);
            if (node.Children != null)
            {
                foreach (Node child in node.Children)
                {
                    Gather(child, into);
                }
            }
        }
    }
}
