/*
 * Collects named routing-graph vertices and undirected edges, then links them into a CyAdvRRGraph.
 * Vertices are built as soon as they are added, but edges are kept only as name pairs until
 * BuildGraph resolves them. So vertices and edges can be added in any order before the build.
 * Duplicate vertex names and duplicate edges are rejected with a false return. An edge whose
 * endpoint was never added as a vertex is dropped without error when the graph is built.
 */
using System.Collections.Generic;
namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal class CyAdvRRGraphBuilder
    {
        private readonly Dictionary<string, CyAdvRRVertex> m_advNameToVertexMap;
        private readonly Dictionary<string, ISet<string>> m_edgeMap; 
        private readonly ICyAdvRRGraphAdapter m_adapter;
        /// <summary>
        /// Starts at -1 so the first pre-increment yields 0, and the counter is shared by all three
        /// vertex kinds. For example, adding a block, a switch and then a wire gives ids 0, 1 and
        /// 2. A rejected duplicate name does not use up an id.
        /// </summary>
        private int m_vertexId = -1;

        public CyAdvRRGraphBuilder(ICyAdvRRGraphAdapter adapter)
        {
            m_advNameToVertexMap = new Dictionary<string, CyAdvRRVertex>();
            m_edgeMap = new Dictionary<string, ISet<string>>();
            m_adapter = adapter;
        }

        public bool AddBlockVertex(string advName, object data)
        {
            if (!m_advNameToVertexMap.ContainsKey(advName))
            {
                m_advNameToVertexMap.Add(advName, new CyAdvRRBlock(advName, ++m_vertexId, data, m_adapter));
                return true;
            }
            return false;
        }

        public bool AddSwitchVertex(string advName, string muxGroup, object data)
        {
            if (!m_advNameToVertexMap.ContainsKey(advName))
            {
                m_advNameToVertexMap.Add(advName, new CyAdvRRSwitch(advName, ++m_vertexId, muxGroup, data, m_adapter));
                return true;
            }
            return false;
        }

        public bool AddWireVertex(string advName)
        {
            if (!m_advNameToVertexMap.ContainsKey(advName))
            {
                m_advNameToVertexMap.Add(advName, new CyAdvRRWire(advName, ++m_vertexId, null, m_adapter));
                return true;
            }
            return false;
        }

        public bool AddEdge(string v1, string v2)
        {
            // Puts each pair in a fixed order so that AddEdge("B","A") and AddEdge("A","B") land
            // in the same set under key "A". That makes the second call return false instead of
            // storing the edge twice.
            if (v1.CompareTo(v2) > 0)
            {
                string temp = v1;
                v1 = v2;
                v2 = temp;
            }
            ISet<string> set;
            if (!m_edgeMap.TryGetValue(v1, out set))
            {
                set = new HashSet<string>();
                m_edgeMap.Add(v1, set);
            }
            // HashSet.Add returns false when this pair is already present.
            return set.Add(v2);
        }

        public CyAdvRRGraph BuildGraph()
        {
            foreach (var kvp in m_edgeMap)
            {
                string v1 = kvp.Key;
                CyAdvRRVertex v1v;
                // Edges whose key names no known vertex are skipped, as are unknown partners
                // below. Each stored pair adds a neighbor on both sides, which makes the graph
                // undirected.
                if (m_advNameToVertexMap.TryGetValue(v1, out v1v))
                {
                    foreach (string v2 in kvp.Value)
                    {
                        CyAdvRRVertex v2v;
                        if (m_advNameToVertexMap.TryGetValue(v2, out v2v))
                        {
                            v1v.AddNeighbor(v2v);
                            v2v.AddNeighbor(v1v);
                        }
                    }
                }
            }
            return new CyAdvRRGraph(m_advNameToVertexMap);
        }
    }
}
