/*
 * Keeps one free list per recyclable routing type, so routing code can reuse paths, routes, lists
 * and heaps instead of allocating new ones. Each list is intrusive: the head field points at the
 * newest dropped object, and each object's RecycleNext points at the next one. A Grab call pops
 * the head, or builds a fresh object with its parameterless constructor when the list is empty. A
 * Drop call cleans the object with RecycleClean and pushes it. The Grab overloads at the end fetch
 * a list and fill it from a source.
 */
using System;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    [CLSCompliant(false)]
    internal class CyVeraCache
    {
#pragma warning disable 414
        private CyVeraPath m_headPath = null;
        private CyVeraRoute m_headRoute = null;
        private CyVeraHNodeList m_headHNodeList = null;
        private CyVeraNetList m_headNetList = null;
        private CyVeraNetList m_headBigNetList = null;
        private CyVeraRouteList m_headRouteList = null;
        private CyVeraHeapNode m_headHeapNode = null;
        private CyVeraHeap m_headHeap = null;
#pragma warning restore 414

        /// <summary>
        /// Pushes lump after RecycleClean has emptied it. With isEnabled false nothing happens, not
        /// even the clean, and the object is simply not kept. Drop an object at most once and stop
        /// using it afterward. Dropping it while it is already head would set its RecycleNext to
        /// itself, and two later grabs would return the same object.
        /// </summary>
        private void Enqueue<T>(ref T head, T lump, bool isEnabled)
            where T : class, ICyCacheable<T>, new()
        {
            if (isEnabled)
            {
                lump.RecycleClean(this);
                lump.RecycleNext = head;
                head = lump;
            }
        }

        private T Dequeue<T>(ref T head)
            where T : class, ICyCacheable<T>, new()
        {
            if (head == null) return new T();

            T retval = head;
            head = retval.RecycleNext;
            // Unlinks the popped object, so it holds no reference into the free list and a later
            // Drop starts it with a clean link.
            retval.RecycleNext = null;
            return retval;
        }

        public CyVeraPath GrabPath()
        {
            return Dequeue(ref m_headPath);
        }
        public void DropPath(CyVeraPath lump)
        {
            Enqueue(ref m_headPath, lump, true);
        }

        public CyVeraRoute GrabRoute()
        {
            return Dequeue(ref m_headRoute);
        }
        public void DropRoute(CyVeraRoute lump)
        {
            Enqueue(ref m_headRoute, lump, true);
        }

        public CyVeraHNodeList GrabHNodeList()
        {
            return Dequeue(ref m_headHNodeList);
        }
        public void DropHNodeList(CyVeraHNodeList lump)
        {
            Enqueue(ref m_headHNodeList, lump, true);
        }

        public CyVeraNetList GrabNetList()
        {
            return Dequeue(ref m_headNetList);
        }
        public void DropNetList(CyVeraNetList lump)
        {
            Enqueue(ref m_headNetList, lump, true);
        }

        /// <summary>
        /// Big net lists have their own free list even though they share the CyVeraNetList type, so
        /// a grab of one kind only returns lists dropped as that kind.
        /// </summary>
        public CyVeraNetList GrabBigNetList()
        {
            return Dequeue(ref m_headBigNetList);
        }
        public void DropBigNetList(CyVeraNetList lump)
        {
            Enqueue(ref m_headBigNetList, lump, true);
        }

        public CyVeraRouteList GrabRouteList()
        {
            return Dequeue(ref m_headRouteList);
        }
        public void DropRouteList(CyVeraRouteList lump)
        {
            Enqueue(ref m_headRouteList, lump, true);
        }

        public CyVeraHeapNode GrabHeapNode()
        {
            return Dequeue(ref m_headHeapNode);
        }
        /// <summary>
        /// Passes false, so m_headHeapNode stays null and each GrabHeapNode builds a new node.
        /// </summary>
        public void DropHeapNode(CyVeraHeapNode lump)
        {
            Enqueue(ref m_headHeapNode, lump, false);
        }

        public CyVeraHeap GrabHeap()
        {
            // Cache is set on every grab because MyAddNode and RecycleNode reach the heap-node
            // pool through it.
            CyVeraHeap heap = Dequeue(ref m_headHeap);
            heap.Cache = this;
            return heap;
        }

        public void DropHeap(CyVeraHeap lump)
        {
            Enqueue(ref m_headHeap, lump, false);
        }

        public CyVeraHNodeList GrabHNodeList(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> source)
        {
            CyVeraHNodeList retval = GrabHNodeList();
            // A null source yields an empty list.
            if (source != null) retval.Add(source);
            return retval;
        }

        public CyVeraHNodeList GrabHNodeList(System.Collections.Generic.IEnumerable<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> source)
        {
            CyVeraHNodeList retval = GrabHNodeList();
            retval.AddRange(source);
            return retval;
        }

        public CyVeraRouteList GrabRouteList(CyVeraRoute source)
        {
            CyVeraRouteList retval = GrabRouteList();
            // Unlike the node overload, a null route is added as an entry.
            retval.Add(source);
            return retval;
        }
        public CyVeraRouteList GrabRouteList(CyVeraRouteList source)
        {
            CyVeraRouteList retval = GrabRouteList();
            retval.AddRange(source);
            return retval;
        }
        public CyVeraRouteList GrabRouteList(CyVeraNetList source)
        {
            CyVeraRouteList retval = GrabRouteList();
            retval.AddRange(source.Routes);
            return retval;
        }
    }
}
