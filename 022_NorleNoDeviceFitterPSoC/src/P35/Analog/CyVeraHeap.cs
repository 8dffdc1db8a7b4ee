/*
 * Fibonacci heap of color and node pairs, keyed by cost, for a cheapest-first search. Each
 * inserted pair is mirrored on the graph node's data. A null color stores the cost and heap entry
 * directly on the node, and a non-null color stores them per color. Extraction removes that
 * back-reference again. Heap entries come from the CyVeraCache in Cache and are handed back to it.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    internal class CyVeraHeap : CyFibonacciHeap<CyColorNode>, ICyCacheable<CyVeraHeap>
    {
        #region ICyCacheable Members

        public void RecycleClean(CyVeraCache cache)
        {
            CyVeraHeapNode node;

            // Drains through MyExtractMin, so every remaining node loses its back-reference before
            // its entry is dropped.
            while ((node = MyExtractMin()) != null)
            {
                RecycleNode(node);
            }

            Clear();
        }

        CyVeraHeap m_next = null;
        public CyVeraHeap RecycleNext 
        {
            get { return m_next; }
            set { m_next = value; }
        }
        #endregion

        CyVeraCache m_cache = null;
        public CyVeraCache Cache
        {
            get { return m_cache; }
            set { m_cache = value; }
        }

        /// <summary>
        /// Insertion goes through MyAddNode. This override adds nothing and returns null.
        /// </summary>
        public override CyFibHeapNode<CyColorNode> AddNode(double key, CyColorNode node)
        {
            return null;
        }

        public CyVeraHeapNode MyAddNode(double key, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> color,
                                        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            CyVeraHeapNode retval = Cache.GrabHeapNode();
            
            retval.Key = key;
            retval.Data = new CyColorNode(color, node);

            if (color == null) node.Data.Cost = key;
            if (color == null) node.Data.HeapNode = retval;

            if (color != null) node.Data.SetCostSearch(color, key);
            if (color != null) node.Data.SetHeapNodeSearch(color, retval);

            Insert(retval);

            return retval;
        }

        public CyVeraHeapNode MyExtractMin()
        {
            // The cast expects every entry to have been created by MyAddNode.
            CyVeraHeapNode retval = ExtractMin() as CyVeraHeapNode;

            if (retval != null)
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = retval.Data.Node;
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> color = retval.Data.Color;

                if (color != null) node.Data.SetHeapNodeSearch(color, null);
                if (color == null) node.Data.HeapNode = null;
            }
            
            return retval;
        }

        public void RecycleNode(CyVeraHeapNode node)
        {
            Cache.DropHeapNode(node);
        }
    }
}
