using System;
using System.Collections.Generic;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Represent a very simple graph adjacency list.
    /// </summary>
    /// <typeparam name="T">The graph node type.</typeparam>
    internal sealed class CyStaAdjacencyList<T>
    {
        /// <summary>
        /// Outer key is the source node, inner key the destination node, value the delay of that
        /// directed edge.
        /// </summary>
        private Dictionary<T, Dictionary<T, CyStaDelay>> m_delays;

        #region Constructors

        public CyStaAdjacencyList()
        {
            m_delays = new Dictionary<T, Dictionary<T, CyStaDelay>>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add an edge to the graph.  This is a directed graph.
        /// if the edge already exists, then the min of the early and the max of the late values is used.
        /// for both the old and new edge.  This happens because the graph is used to represent the combination
        /// of multiple IO.
        /// </summary>
        /// <param name="input">Input node</param>
        /// <param name="output">output node</param>
        /// <param name="value">edge value</param>
        public void AddEdge(T input, T output, CyStaDelay value)
        {
            Dictionary<T, CyStaDelay> edges;
            if (!m_delays.TryGetValue(input, out edges))
            {
                edges = new Dictionary<T, CyStaDelay>();
                m_delays.Add(input, edges);
            }

            CyStaDelay oldDelay;
            if (edges.TryGetValue(output, out oldDelay))
            {
                // Merging keeps the widest window: early 2 and late 5 merged with early 1 and late
                // 4 gives early 1 and late 5.
                edges[output] = new CyStaDelay(Math.Min(oldDelay.Early, value.Early), Math.Max(oldDelay.Late, value.Late));
            }
            else
            {
                edges.Add(output, value);
            }
        }

        public CyStaDelay GetDelay(T input, T output)
        {
            Dictionary<T, CyStaDelay> edges;
            CyStaDelay delay;
            if (m_delays.TryGetValue(input, out edges) && edges.TryGetValue(output, out delay))
            {
                return delay;
            }

            //no connection, should not happen
            return null;
        }
        #endregion
        #region Enumerators
        public IEnumerable<T> GetInputs()
        {
            foreach (T key in m_delays.Keys)
            {
                yield return key;
            }
        }

        /// <summary>
        /// An input with no outgoing edges yields an empty sequence rather than throwing.
        /// </summary>
        public IEnumerable<KeyValuePair<T, CyStaDelay>> GetTargets(T input)
        {
            Dictionary<T, CyStaDelay> n;
            if (m_delays.TryGetValue(input, out n))
            {
                foreach (var kp in n)
                {
                    yield return kp;
                }
            }
        }

        #endregion
    }
}
