using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// This is the data structure for the advanced routing resource editor
    /// It stores all of the RR items as a vertex in a graph. See graph theory
    /// for more details about the implementation.
    /// Note that this graph has 3 types of nodes.
    /// Blocks (Clocks and Analog), Wires, and Switches.
    /// Blocks can connect to wires, wires can connect to wires, and 
    /// a switch must be between exactly two wires. Blocks cannot connect to blocks
    /// This class is agnostic of which frequency device is used as it simply 
    /// describes the structure of the Routing Resource tree.
    /// 
    /// The graph should (tho not necessarily) be organized with a single root per graph
    /// Each clock block will be a root of a tree, and all switches reachable from the 
    /// clock clock block are considered a mux group.
    /// </summary>
    internal class CyAdvRRGraph
    {
        /// <summary>
        /// Create an advanced routing tree for all vertices in the map.
        /// This does not assume the map is in a particular order.
        /// It will compute the root vertices.
        /// Note that the same graph (Actually any graph) may have several root nodes.
        /// There is no requirement/constraint as to which ones it uses
        /// </summary>
        /// <param name="vertexMap">The Map of advanced resources by name to routing resources</param>
        public CyAdvRRGraph(IDictionary<string, CyAdvRRVertex> vertexMap)
        {
            // IMPORTANT Note: The desired functionality is to display different root nodes
            // for the same graph depending upon on the configuration of the graph [CR33040]
            // For example, consider the same logical graph, drawn two ways (as m_rawAdvRRVertexMap)
            // Both A->B->C:
            // 1:   B->C.A
            // 2:   C->B.A
            // Switch-C.Switch.wc0.Out
            //                 |
            // Src-A -> Switch-A.wa0.In -> Switch-A.Switch.wa0.Out
            // Switch-B.Switch.wb0.Out
            //                 |
            //                 | 
            // Dst-B    <- Switch-B.wb0.In <- Switch-A.Switch.wc0.Out
            // Instantiate the local data members.
            // At this point, we will make two assumptions about this graph
            // 1.) Every vertex in the graph is a node in the graph. There are no islands in the graph.
            //     This is a simple sanity check, if a vertex is in this map, it needs to have a parent
            //     or child (or both) [CR32601]
            // 2.) The number of root nodes is somewhere between 1 and the number of vertices in the 
            //     map. Again this is a sanity check.
            m_vertexMap = new Dictionary<string, CyAdvRRVertex>(vertexMap); //copy the map
            // Each entry starts one BFS; its length counts the connected components of the graph.
            m_rootVertices = new List<CyAdvRRVertex>();

            m_muxGroupToSwitchListMap = new Dictionary<string, List<CyAdvRRSwitch>>();

            // Now that we've instantiated the local data members,
            // compute the root nodes of this graph
            FindRootNodes();

            // Runs after the map copy so switch grouping sees exactly the vertices owned by this
            // graph.
            InitializeMuxGroups();
        }

        /// <summary>
        /// Yields lazily over the live map; do not add or remove vertices while enumerating.
        /// </summary>
        public IEnumerable<T> GetAllVertices<T>() where T : CyAdvRRVertex
        {
            foreach (CyAdvRRVertex vertex in m_vertexMap.Values)
            {
                if (vertex is T)
                {
                    yield return vertex as T;
                }
            }
        }

        /// <summary>
        /// Returns null both for an unknown name and for a vertex of another type.
        /// </summary>
        public T GetVertex<T>(string advName) where T : CyAdvRRVertex
        {
            CyAdvRRVertex vertex;
            m_vertexMap.TryGetValue(advName, out vertex);
            return vertex as T;
        }
        
        public IEnumerable<CyAdvRRSwitch> GetSwitchesForMuxGroup(string muxGroup)
        {
            List<CyAdvRRSwitch> switches;
            if (m_muxGroupToSwitchListMap.TryGetValue(muxGroup, out switches))
            {
                foreach (CyAdvRRSwitch sw in switches)
                {
                    yield return sw;
                }
            }
        }

        public IEnumerable<string> MuxGroups { get { return m_muxGroupToSwitchListMap.Keys; } }

        /// <summary>
        /// Includes sw itself; yields nothing when sw has no mux group or that group was never
        /// recorded.
        /// </summary>
        public IEnumerable<CyAdvRRSwitch> SwitchesInSameMuxGroup(CyAdvRRSwitch sw)
        {
            List<CyAdvRRSwitch> switches;
            if (sw.IsInMuxGroup && m_muxGroupToSwitchListMap.TryGetValue(sw.MuxGroup, out switches))
            {
                foreach (CyAdvRRSwitch eachSw in switches)
                {
                    yield return eachSw;
                }
            }
        }

        /// <summary>
        /// The first unvisited vertex in map order becomes the root of its component, so root
        /// choice depends on dictionary enumeration order; e.g. three disjoint chains give three
        /// roots.
        /// </summary>
        private void FindRootNodes()
        {
            // Now we need to calculate root nodes.
            // We do a breadth first search on the graph: http://en.wikipedia.org/wiki/Breadth-first_search

            var visited = new HashSet<CyAdvRRVertex>();
            var nodesToVisit = new Queue<CyAdvRRVertex>();
            CyAdvRRVertex node;
            foreach (CyAdvRRVertex vertex in m_vertexMap.Values)
            {
                if (visited.Add(vertex))
                {
                    m_rootVertices.Add(vertex);

                    nodesToVisit.Enqueue(vertex);
                    while (nodesToVisit.Count > 0)
                    {
                        node = nodesToVisit.Dequeue();

                        // For each neighbor, if you haven't visited it, visit it.
                        // NOTE: This BFS only works if the Neighbors getter returns a read through list of Children
                        // and Parents
                        foreach (CyAdvRRVertex neighbor in node.Neighbors)
                        {
                            // HashSet.Add returning false marks an already-seen vertex, which
                            // keeps cycles from looping forever.
                            if (visited.Add(neighbor))
                            {
                                nodesToVisit.Enqueue(neighbor);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Groups switches by MuxGroup name; switches sharing a name land in one list even when
        /// they are in different components.
        /// </summary>
        private void InitializeMuxGroups()
        {
            foreach (CyAdvRRSwitch sw in GetAllVertices<CyAdvRRSwitch>())
            {
                if (sw.IsInMuxGroup == false)
                    continue;

                List<CyAdvRRSwitch> mergedSwitch;
                if (!m_muxGroupToSwitchListMap.TryGetValue(sw.MuxGroup, out mergedSwitch))
                {
                    mergedSwitch = new List<CyAdvRRSwitch>();
                    m_muxGroupToSwitchListMap.Add(sw.MuxGroup, mergedSwitch);
                }
                mergedSwitch.Add(sw);
            }
        }
       
        /// <summary>
        /// Switches should only have two wires that connect to them
        /// </summary>
        public CyErr VerifySwitches()
        {
            foreach(CyAdvRRSwitch sw in GetAllVertices<CyAdvRRSwitch>())
            {
                // The neighbor list is copied once so the count and the indexed checks see the
                // same sequence.
                var neighbors = new List<CyAdvRRVertex>(sw.Neighbors);
                if (neighbors.Count != 2)
                {
                    return new CyErr("Expecting exactly two neighbors on a switch, found {0}", neighbors.Count);
                }

                // Only the two-neighbor case is checked for types, since any other count has
                // already returned.
                if ((!(neighbors[0] is CyAdvRRWire)) || (!(neighbors[1] is CyAdvRRWire)))
                {
                    return new CyErr("Expecting only wires to connect to a switch, found {0} and {1}", neighbors[0], neighbors[1]);
                }
            }

            return CyErr.Ok;
        }
        /// <summary>
        /// Blocks should not connect to other blocks
        /// </summary>
        public CyErr VerifyBlocks()
        {
            // Returns at the first faulty block, so only one problem is reported per call.
            foreach (CyAdvRRBlock block in GetAllVertices<CyAdvRRBlock>())
            {
                var neighbors = new List<CyAdvRRVertex>(block.Neighbors);
                if (neighbors.Count != 1)
                {
                    return new CyErr("Expecting exactly one neighbor on a block, found {0}", neighbors.Count);
                }

                // We don't return the specific index, because it is possible to have a block connect to itself or other blocks.
                // Thus telling them what is connecting to the block doesn't make too much sense. And we can generate a generic message
                if (!(neighbors[0] is CyAdvRRWire))
                {
                    return new CyErr("Expecting only a wire to connect to a block, found {0}", neighbors[0]);
                }
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Each wire should have at least two neighbors
        /// </summary>
        public CyErr VerifyWires()
        {
            foreach (CyAdvRRWire wire in GetAllVertices<CyAdvRRWire>())
            {
                var neighbors = new List<CyAdvRRVertex>(wire.Neighbors);
                // A wire with fewer than two neighbors cannot carry a signal between two other
                // vertices.
                if (neighbors.Count < 2 )
                {
                    return new CyErr("Expecting each wire to have at least two neighbors, found {0}", neighbors.Count);
                }
            }
            return CyErr.Ok;
        }

        public int VertexCount { get { return m_vertexMap.Count; } }

#region Data Members
        private readonly List<CyAdvRRVertex> m_rootVertices;
        private readonly IDictionary<string, CyAdvRRVertex> m_vertexMap;

        private readonly Dictionary<string, List<CyAdvRRSwitch>> m_muxGroupToSwitchListMap;
#endregion
    }
}
