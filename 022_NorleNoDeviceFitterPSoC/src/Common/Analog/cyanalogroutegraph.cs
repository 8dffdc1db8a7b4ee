/*
 * Models the analog routing graph as named nodes and attributed edges that write themselves to
 * XML. Constructing a CyP4ARrgEdge registers it with both of its nodes, so edges never need to be
 * added to nodes by hand. Serialization works in one direction only: each type writes one element
 * with its name and its attributes, and a permute node also writes child elements naming its
 * attached nodes, while ReadXml always throws.
 */
namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using GarreTec = NorleNo.Common.Db.GarreTec;

    // An Analog route node which is odd in the sense that it has an Xml serialization mechanism.
    // In addition to a Name and Direction, it tracks attributes.
    // The attributes are output to the routing graph xml resource.
    public class CyP4ARrgNode : IXmlSerializable
    {
        /// <summary>
        /// Filled only through AddEdge, which the CyP4ARrgEdge constructor calls for both
        /// endpoints.
        /// </summary>
        protected List<CyP4ARrgEdge> m_edges;
        protected Dictionary<string, string> m_attributes;

        /// <summary>
        /// Leaves m_edges, m_attributes, Name and Direction unset, so they hold null or default
        /// values.
        /// </summary>
        protected CyP4ARrgNode() { }

        public string Name { get; set; }

        public Dictionary<string, string> Attrs { get { return m_attributes; } }

        public GarreTec.CyTermDir Direction { get; private set; }

        /// <summary>
        /// Direction is fixed here because its setter is private.
        /// </summary>
        public CyP4ARrgNode(string nm, GarreTec.CyTermDir direction)
        {
            Name = nm;
            m_edges = new List<CyP4ARrgEdge>();
            m_attributes = new Dictionary<string, string>();
            Direction = direction;
        }

        public IEnumerable<CyP4ARrgEdge> Edges { get { return m_edges; } }

        public int NumEdges { get { return m_edges.Count; } }

        public virtual void AddEdge(CyP4ARrgEdge edge)
        {
            m_edges.Add(edge);
        }

        /// <summary>
        /// Returns null for a missing key, so a stored null and an absent key look the same.
        /// </summary>
        public string GetAttribute(string key)
        {
            string value;
            if (m_attributes.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Setting an existing key overwrites its value instead of adding a second entry.
        /// </summary>
        public void AddAttribute(string key, string val)
        {
            m_attributes[key] = val;
        }

        // IXmlSerializable methods

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Name and direction are written first, then each stored attribute, with its key used
        /// verbatim as the XML attribute name.
        /// </summary>
        public virtual void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("node");
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("direction", Direction.ToString());

            foreach (var attr in m_attributes)
            {
                writer.WriteAttributeString(attr.Key, attr.Value);
            }

            writer.WriteEndElement();
        }
    } // class

    /// <summary>
    /// This is a node rprereesnting a permutations node.
    /// This node requires some fancy resource to routing graph customization
    /// because it represents configurable edge nodes, unlike the simple
    /// CyP4ARrgNode.
    /// </summary>
    internal class CyP4ARrgPermuteNode : CyP4ARrgNode
    {
        protected CyP4ARrgPermuteNode() { }

        public List<string> LeftNodes { get; private set; }
        public List<string> RightNodes { get; private set; }

        /// <summary>
        /// Permute nodes are always INOUT.
        /// </summary>
        public CyP4ARrgPermuteNode(string nm) : base(nm, GarreTec.CyTermDir.INOUT)
        {
            LeftNodes = new List<string>();
            RightNodes = new List<string>();
        }

        public void AddAttachedNode(string nm, bool isLeft)
        {
            if (isLeft)
            {
                LeftNodes.Add(nm);
            }
            else
            {
                RightNodes.Add(nm);
            }
        }

        /// <summary>
        /// Unlike the base class, no direction attribute is written; attributes go on the node
        /// element, and attached nodes follow as child elements, all left ones before all right
        /// ones.
        /// </summary>
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("node");
            writer.WriteAttributeString("name", Name);

            foreach (var attr in m_attributes)
            {
                writer.WriteAttributeString(attr.Key, attr.Value);
            }

            foreach (string left in LeftNodes)
            {
                writer.WriteStartElement("attachedNode");
                writer.WriteAttributeString("name", left);
                writer.WriteAttributeString("side", "left");
                writer.WriteEndElement();
            }
            foreach (string right in RightNodes)
            {
                writer.WriteStartElement("attachedNode");
                writer.WriteAttributeString("name", right);
                writer.WriteAttributeString("side", "right");
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
    } // class

    /// <summary>
    /// This is an edge in the analog routing graph.
    /// </summary>
    public class CyP4ARrgEdge : IXmlSerializable
    {
        private Dictionary<string, string> m_attributes;

        public CyP4ARrgNode Node1 { get; protected set; }

        public CyP4ARrgNode Node2 { get; protected set; }

        public Dictionary<string, string> Attrs { get { return m_attributes; } }

        /// <summary>
        /// Registers the edge with both endpoints; when n1 and n2 are the same node, the edge is
        /// added to that node's list twice.
        /// </summary>
        public CyP4ARrgEdge(CyP4ARrgNode n1, CyP4ARrgNode n2)
        {
            Node1 = n1;
            n1.AddEdge(this);
            Node2 = n2;
            n2.AddEdge(this);
            m_attributes = new Dictionary<string, string>();
        }

        public string GetAttribute(string key)
        {
            string value;
            if (m_attributes.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        public void AddAttribute(string key, string value)
        {
            m_attributes[key] = value;
        }

        /// <summary>
        /// Returns Node2 when node is Node1 and Node1 otherwise, including when node is neither
        /// endpoint; a null edge gives null.
        /// </summary>
        public static CyP4ARrgNode GetOtherNode(CyP4ARrgEdge edge, CyP4ARrgNode node)
        {
            if (edge == null) { return null; }
            return (edge.Node1 != node) ? edge.Node1 : edge.Node2;
        }

        // IXmlSerializable methods

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Refers to the endpoints only by name, in the n1 and n2 attributes, followed by the
        /// edge's own attributes.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("edge");
            writer.WriteAttributeString("n1", Node1.Name);
            writer.WriteAttributeString("n2", Node2.Name);

            foreach (var attr in m_attributes)
            {
                writer.WriteAttributeString(attr.Key, attr.Value);
            }

            writer.WriteEndElement();
        }
    } // class
}
