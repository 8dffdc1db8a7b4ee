// Written from its callers (the PSoC 6 timing models): the timing graph CyVerilogModel.GenerateGraph makes of a
// block, with its port bits' nodes, its nodes by net name and the delays through the block from one input.
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitLib.Tools.TimingAnalyzer.Verilog
{
    internal class CyVerilogStaGraph
    {
        private readonly Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> m_nodes =
            new Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>>();

        public CyVerilogStaGraph(CyStaGraph graph)
        {
            Graph = graph;
            TopPorts = new Dictionary<string, List<CyGraphNode<CyStaNode, CyStaEdge>>>();
            TopOutputNodes = new Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>>();
        }

        public CyStaGraph Graph { get; private set; }

        /// <summary>Each port bit of the block that can change, with the nodes the port mapping gives it.</summary>
        public IDictionary<string, List<CyGraphNode<CyStaNode, CyStaEdge>>> TopPorts { get; private set; }

        /// <summary>The net node of each output port bit.</summary>
        internal IDictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> TopOutputNodes { get; private set; }

        /// <summary>The node of a net (by any of its names) or of a mapped port; null when the graph has none.</summary>
        public CyGraphNode<CyStaNode, CyStaEdge> GetNode(string name)
        {
            CyGraphNode<CyStaNode, CyStaEdge> node;
            return m_nodes.TryGetValue(name, out node) ? node : null;
        }

        internal CyGraphNode<CyStaNode, CyStaEdge> GetOrCreateNode(string name)
        {
            CyGraphNode<CyStaNode, CyStaEdge> node = GetNode(name);
            if (node == null)
            {
                node = Graph.CreateNode(null, name);
                m_nodes.Add(name, node);
            }
            return node;
        }

        internal void AddAlias(string name, CyGraphNode<CyStaNode, CyStaEdge> node)
        {
            if (!m_nodes.ContainsKey(name))
                m_nodes.Add(name, node);
        }

        /// <summary>
        /// From the input port bit (or net) of that name, the earliest and latest arrival at each output port bit it
        /// reaches, by the output's name; none when there is no such node.
        /// </summary>
        public IDictionary<string, CyStaDelay> ComputeDelays(string inName)
        {
            var result = new Dictionary<string, CyStaDelay>();
            CyGraphNode<CyStaNode, CyStaEdge> start = GetNode(inName);
            if (start == null)
                return result;

            // The nodes reached, in topological order (an edge back into the path, a loop, is not followed).
            var order = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
            var state = new Dictionary<CyGraphNode<CyStaNode, CyStaEdge>, bool>();
            var stack = new Stack<KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, int>>();
            stack.Push(new KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, int>(start, 0));
            state[start] = false;
            while (stack.Count > 0)
            {
                var top = stack.Pop();
                if (top.Value < top.Key.OutEdges.Count)
                {
                    stack.Push(new KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, int>(top.Key, top.Value + 1));
                    var next = top.Key.OutEdges[top.Value].Sink;
                    if (!state.ContainsKey(next))
                    {
                        state[next] = false;
                        stack.Push(new KeyValuePair<CyGraphNode<CyStaNode, CyStaEdge>, int>(next, 0));
                    }
                }
                else
                {
                    state[top.Key] = true;
                    order.Add(top.Key);
                }
            }
            order.Reverse();

            var early = new Dictionary<CyGraphNode<CyStaNode, CyStaEdge>, double> { { start, 0.0 } };
            var late = new Dictionary<CyGraphNode<CyStaNode, CyStaEdge>, double> { { start, 0.0 } };
            var position = new Dictionary<CyGraphNode<CyStaNode, CyStaEdge>, int>();
            for (int i = 0; i < order.Count; i++)
                position[order[i]] = i;
            foreach (var node in order)
            {
                double e, l;
                if (!early.TryGetValue(node, out e))
                    continue;
                l = late[node];
                foreach (var edge in node.OutEdges)
                {
                    var sink = edge.Sink;
                    if (position[sink] <= position[node])
                        continue;
                    double se, sl;
                    early[sink] = early.TryGetValue(sink, out se) ? Math.Min(se, e + edge.Data.MinDelay) : e + edge.Data.MinDelay;
                    late[sink] = late.TryGetValue(sink, out sl) ? Math.Max(sl, l + edge.Data.MaxDelay) : l + edge.Data.MaxDelay;
                }
            }
            foreach (var kvp in TopOutputNodes)
            {
                double e;
                if (early.TryGetValue(kvp.Value, out e) && kvp.Value != start)
                    result[kvp.Key] = new CyStaDelay(e, late[kvp.Value]);
            }
            return result;
        }
    }
}
