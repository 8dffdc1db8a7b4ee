/*
 * One step of a timing path: a display name split into base and extension, an arrival time, a node
 * kind, and optional links to the graph node and the edge that led into it. Nodes are built either
 * from plain values or from a graph node. Clone copies every field, sharing the graph node and
 * edge references rather than copying them.
 */
using System;

using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyStaPathNode : ICloneable
    {
        /// <summary>
        /// Built this way, the node has no graph node or incoming edge, so StaNode and IncomingEdge
        /// read null until set.
        /// </summary>
        public CyStaPathNode(String baseName, String extension, double arrivalTime, CyStaNodeKind kind)
        {
            m_baseName = baseName;
            m_extension = extension;
            m_arrivalTime = arrivalTime;
            m_kind = kind;
        }

        public CyStaPathNode(CyGraphNode<CyStaNode, CyStaEdge> node)
            : this(node, null)
        {
        }

        public CyStaPathNode(CyGraphNode<CyStaNode, CyStaEdge> node, CyGraphEdge<CyStaNode, CyStaEdge> incomingEdge)
        {
            m_node = node;
            CyStaComp comp = node.Data.Comp;
            // The base name is the component name and definition name joined by a colon, or empty
            // when the node has no component. A missing extension also becomes empty, so Name
            // never contains a null part.
            m_baseName = comp != null ? comp.Name + ":" + comp.CompDefName : String.Empty;
            m_extension = node.Data.Extension != null ? node.Data.Extension : String.Empty;
            // The arrival time is copied as a value, so later updates to the graph node's arrival
            // do not change this path node.
            m_arrivalTime = node.Data.ArrivalTime;
            m_kind = node.Data.Kind;
            m_incomingEdge = incomingEdge;
        }

        protected CyStaPathNode(CyStaPathNode node)
        {
            m_baseName = node.m_baseName;
            m_extension = node.m_extension;
            m_arrivalTime = node.m_arrivalTime;
            m_kind = node.m_kind;
            m_node = node.m_node;
            m_incomingEdge = node.m_incomingEdge;
        }

        public string BaseName
        {
            get
            {
                return m_baseName;
            }
            set
            {
                m_baseName = value;
            }
        }

        public string Extension
        {
            get
            {
                return m_extension;
            }
            set
            {
                m_extension = value;
            }
        }

        /// <summary>
        /// Plain concatenation with no separator: base "u1:reg" and extension ".q" give "u1:reg.q".
        /// </summary>
        public string Name
        {
            get
            {
                return m_baseName + m_extension;
            }
        }

        public double ArrivalTime
        {
            get
            {
                return m_arrivalTime;
            }
            set
            {
                m_arrivalTime = value;
            }
        }

        public CyStaNodeKind Kind
        {
            get
            {
                return m_kind;
            }
            set
            {
                m_kind = value;
            }
        }

        public CyGraphNode<CyStaNode, CyStaEdge> StaNode
        {
            get
            {
                return m_node;
            }
            set
            {
                m_node = value;
            }
        }

        public CyGraphEdge<CyStaNode, CyStaEdge> IncomingEdge
        {
            get
            {
                return m_incomingEdge;
            }
            set
            {
                m_incomingEdge = value;
            }
        }

        #region ICloneable Members

        public virtual object Clone()
        {
            return new CyStaPathNode(this);
        }


        #endregion

        private string m_baseName;
        private string m_extension;
        private double m_arrivalTime;
        private CyStaNodeKind m_kind;
        private CyGraphNode<CyStaNode, CyStaEdge> m_node;
        private CyGraphEdge<CyStaNode, CyStaEdge> m_incomingEdge;
    }
}
