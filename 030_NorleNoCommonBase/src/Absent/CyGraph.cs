// Written from its callers (part 022: the clock models' solving order, the timing analyzer's graph): a
// graph of nodes and edges that carry data, and its topological order. Only the members the callers use.
using System.Collections.Generic;
using System.Linq;

namespace NorleNo.Common.Base
{
    /// <summary>A node: its id (its index in the graph), its data and its edges.</summary>
    public class CyGraphNode<N, E>
    {
        internal CyGraphNode(int id, N data)
        {
            Id = id;
            Data = data;
            InEdges = new List<CyGraphEdge<N, E>>();
            OutEdges = new List<CyGraphEdge<N, E>>();
        }

        public int Id { get; private set; }
        public N Data { get; set; }
        public List<CyGraphEdge<N, E>> InEdges { get; private set; }
        public List<CyGraphEdge<N, E>> OutEdges { get; private set; }

        public override string ToString()
        {
            return Id + ": " + Data;
        }
    }

    /// <summary>An edge from its source node to its sink node.</summary>
    public class CyGraphEdge<N, E>
    {
        internal CyGraphEdge(E data, CyGraphNode<N, E> source, CyGraphNode<N, E> sink)
        {
            Data = data;
            Source = source;
            Sink = sink;
        }

        public E Data { get; set; }
        public CyGraphNode<N, E> Source { get; private set; }
        public CyGraphNode<N, E> Sink { get; private set; }
    }

    /// <summary>A graph; in an undirected one each edge also leads back from its sink to its source.</summary>
    public class CyGraph<N, E>
    {
        private readonly List<CyGraphNode<N, E>> m_nodes = new List<CyGraphNode<N, E>>();
        private readonly List<CyGraphEdge<N, E>> m_edges = new List<CyGraphEdge<N, E>>();

        public CyGraph(bool directed)
        {
            Directed = directed;
        }

        /// <summary>A directed graph.</summary>
        public CyGraph() : this(true) { }

        public bool Directed { get; private set; }

        public IList<CyGraphNode<N, E>> Nodes
        {
            get { return m_nodes.AsReadOnly(); }
        }

        public IList<CyGraphEdge<N, E>> Edges
        {
            get { return m_edges.AsReadOnly(); }
        }

        public CyGraphNode<N, E> AddNode(N data)
        {
            var node = new CyGraphNode<N, E>(m_nodes.Count, data);
            m_nodes.Add(node);
            return node;
        }

        public CyGraphNode<N, E> GetNodeById(int id)
        {
            return m_nodes[id];
        }

        public CyGraphEdge<N, E> AddEdge(CyGraphNode<N, E> source, CyGraphNode<N, E> sink)
        {
            return AddEdge(default(E), source, sink);
        }

        public CyGraphEdge<N, E> AddEdge(E data, CyGraphNode<N, E> source, CyGraphNode<N, E> sink)
        {
            var edge = new CyGraphEdge<N, E>(data, source, sink);
            m_edges.Add(edge);
            source.OutEdges.Add(edge);
            sink.InEdges.Add(edge);
            if (!Directed && source != sink)
            {
                sink.OutEdges.Add(edge);
                source.InEdges.Add(edge);
            }
            return edge;
        }
    }

    /// <summary>
    /// The nodes of a directed graph in an order where every node comes after the nodes its in-edges come
    /// from. The nodes on a cycle (and those that lead to themselves) have no such place: they are left out
    /// of the order and reported, one list per cycle; the nodes after a cycle keep their place.
    /// </summary>
    public class CyGraphTopologicalSort<N, E>
    {
        private readonly CyGraph<N, E> m_graph;
        private int[] m_index;
        private int[] m_low;
        private bool[] m_onStack;
        private Stack<CyGraphNode<N, E>> m_stack;
        private List<List<CyGraphNode<N, E>>> m_components;
        private int m_next;

        public CyGraphTopologicalSort(CyGraph<N, E> graph)
        {
            m_graph = graph;
        }

        /// <summary>The nodes in topological order, leaving out those on a cycle.</summary>
        public LinkedList<CyGraphNode<N, E>> TopologicalSort()
        {
            List<List<CyGraphNode<N, E>>> cycles;
            return TopologicalSort(out cycles);
        }

        public LinkedList<CyGraphNode<N, E>> TopologicalSort(out List<List<CyGraphNode<N, E>>> cycles)
        {
            int count = m_graph.Nodes.Count;
            m_index = new int[count];
            m_low = new int[count];
            m_onStack = new bool[count];
            m_stack = new Stack<CyGraphNode<N, E>>();
            m_components = new List<List<CyGraphNode<N, E>>>();
            m_next = 1;
            foreach (CyGraphNode<N, E> node in m_graph.Nodes)
            {
                if (m_index[node.Id] == 0)
                {
                    Visit(node);
                }
            }

            // Strongly connected components come out sinks first: the order is theirs reversed.
            var sorted = new LinkedList<CyGraphNode<N, E>>();
            cycles = new List<List<CyGraphNode<N, E>>>();
            foreach (List<CyGraphNode<N, E>> component in m_components)
            {
                CyGraphNode<N, E> first = component[0];
                bool selfLoop = first.OutEdges.Any(e => e.Sink == first);
                if (component.Count > 1 || selfLoop)
                {
                    cycles.Insert(0, component);
                }
                else
                {
                    sorted.AddFirst(first);
                }
            }
            return sorted;
        }

        private void Visit(CyGraphNode<N, E> node)
        {
            m_index[node.Id] = m_low[node.Id] = m_next++;
            m_stack.Push(node);
            m_onStack[node.Id] = true;
            foreach (CyGraphEdge<N, E> edge in node.OutEdges)
            {
                CyGraphNode<N, E> next = edge.Sink;
                if (m_index[next.Id] == 0)
                {
                    Visit(next);
                    m_low[node.Id] = System.Math.Min(m_low[node.Id], m_low[next.Id]);
                }
                else if (m_onStack[next.Id])
                {
                    m_low[node.Id] = System.Math.Min(m_low[node.Id], m_index[next.Id]);
                }
            }
            if (m_low[node.Id] == m_index[node.Id])
            {
                var component = new List<CyGraphNode<N, E>>();
                CyGraphNode<N, E> member;
                do
                {
                    member = m_stack.Pop();
                    m_onStack[member.Id] = false;
                    component.Insert(0, member);
                }
                while (member != node);
                m_components.Add(component);
            }
        }
    }
}
