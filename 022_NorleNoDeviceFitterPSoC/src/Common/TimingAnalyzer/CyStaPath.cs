/*
 * A timing path is an ordered list of path nodes, each carrying its own arrival time, and the last
 * node's arrival stands for the whole path. Paths are built by adding nodes, joined with Concat,
 * and deep-copied through the virtual Clone. Every node that enters a path from outside is cloned
 * or newly built, so paths never share node objects with their callers.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyStaPath : ICloneable
    {
        public CyStaPath()
        {
            m_nodes = new CyVector<CyStaPathNode>();
        }

        /// <summary>
        /// Copies each node through its own Clone, so the new path can shift arrival times without
        /// touching the source path; both clock-inversion flags are kept.
        /// </summary>
        protected CyStaPath(CyStaPath path)
        {
            m_nodes = new CyVector<CyStaPathNode>(path.m_nodes.Count);
            for (int i = 0; i < (path.m_nodes.Count); i++)
            {
                m_nodes.Add((CyStaPathNode)path.m_nodes[i].Clone());
            }
            m_isSourceClockInverted = path.m_isSourceClockInverted;
            m_isSinkClockInverted = path.m_isSinkClockInverted;
        }

        public CyVector<CyStaPathNode> NodeList
        {
            get
            {
                return m_nodes;
            }
        }

        /// <summary>
        /// This is the arrival time of the last node.
        /// </summary>
        public virtual double ArrivalTime
        {
            get
            {
                // An empty path reports an arrival of 0.
                if (m_nodes.Count <= 0) return 0;
                return m_nodes[m_nodes.Count - 1].ArrivalTime;
            }
        }

        /// <summary>
        /// Some paths (TSU/TCO) will define a source clock that launches data
        /// at the flop (for TCO).
        /// </summary>
        public virtual CyGraphNode<CyStaNode, CyStaEdge> SourceClock
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Some paths (TSU/TCO) will define an additional sink clock that lands data
        /// at the flop (for TSU).
        /// </summary>
        public virtual CyGraphNode<CyStaNode, CyStaEdge> SinkClock
        {
            get { return null; }
            set { }
        }

        public virtual bool IsSourceClockInverted
        {
            get { return m_isSourceClockInverted; }
            set { }
        }

        public virtual bool IsSinkClockInverted
        {
            get { return m_isSinkClockInverted; }
            set { }
        }

        /// <summary>
        /// Both overloads store clones, so later changes to the caller's nodes do not reach this
        /// path.
        /// </summary>
        public void Add(params CyStaPathNode[] nodeList)
        {
            foreach (CyStaPathNode node in nodeList)
                m_nodes.Add((CyStaPathNode)node.Clone());
        }

        public void Add(IEnumerable<CyStaPathNode> nodeList)
        {
            foreach (CyStaPathNode node in nodeList)
                m_nodes.Add((CyStaPathNode)node.Clone());
        }

        /// <summary>
        /// Builds a fresh path node from the graph node, capturing that node's arrival time at this
        /// moment.
        /// </summary>
        public void Add(CyGraphNode<CyStaNode, CyStaEdge> node, CyGraphEdge<CyStaNode, CyStaEdge> incomingEdge)
        {
            m_nodes.Add(new CyStaPathNode(node, incomingEdge));
        }

        /// <summary>
        /// Appends clones of other's nodes, shifted by this path's last arrival. If this path ends
        /// at 3.0 and other's nodes arrive at 0.0 and 1.5, they are stored at 3.0 and 4.5. An empty
        /// path shifts by 0, and other is left unchanged.
        /// </summary>
        public void Concat(CyStaPath other)
        {
            double startTime = (m_nodes.Count > 0) ? m_nodes[m_nodes.Count - 1].ArrivalTime : 0;
            foreach (CyStaPathNode node in other.NodeList)
            {
                CyStaPathNode newNode = (CyStaPathNode)node.Clone();
                newNode.ArrivalTime += startTime;
                m_nodes.Add(newNode);
            }
        }

        #region ICloneable Members

        public virtual object Clone()
        {
            return new CyStaPath(this);
        }

        #endregion

        private CyVector<CyStaPathNode> m_nodes;
        protected bool m_isSourceClockInverted;
        protected bool m_isSinkClockInverted;
    }
}
