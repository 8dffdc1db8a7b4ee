/*
 * Root object built for the "Chip" XML element. While parsing, ChildAddedHandler collects the
 * WireDefines parser and every Item node parser. GetGraph then turns the items into an asp
 * hypergraph: each item becomes a node, subject to the limits filter. Each wire shared by more
 * than one node becomes an edge of weight 1 and picks up its ADVent name. Along the way, repeated
 * node names and undefined wire names are reported, and the wire defines are checked for names
 * that no item uses. GetGraph must run after parsing, and it needs a WireDefines element to have
 * been seen.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using NorleNo.Common.Base;
using NorleNo.Device;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Analog;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    [CyXmlElementName("Chip")]
    class CyAnalogChip
    {
        public const string XML_ELEMENT_NAME = "Chip";

        /// <summary>
        /// Handed out as is through the AnalogWires property and GetGraph's out parameter.
        /// </summary>
        private CyDictionary<string, CyAspEdgeData> m_analogWires
            = new CyDictionary<string, CyAspEdgeData>();
        /// <summary>
        /// Maps a wire name to its ADVent name, which GetGraph copies onto matching wires.
        /// </summary>
        private CyDictionary<string, string> m_ADVentNames
            = new CyDictionary<string, string>();
        /// <summary>
        /// Used as a set of node names already seen, to detect duplicates.
        /// </summary>
        private CyDictionary<string, bool> m_nodeNames
            = new CyDictionary<string,bool>();
        /// <summary>
        /// Created once and returned by every GetGraph call, so nodes added in one call stay in it.
        /// </summary>
        private CyHyperGraph<CyAspNodeData, CyAspEdgeData> m_graph
            = new CyHyperGraph<CyAspNodeData, CyAspEdgeData>();

        private CyApp m_curApp;
        private List<CyAnalogNodeParser> m_children
            = new List<CyAnalogNodeParser>();

        /// <summary>
        /// Set from the WireDefines child element. GetGraph uses it to validate wire names.
        /// </summary>
        private CyAnalogWireDefinesParser m_wireParser;

        private int m_version = 0;

        public CyDictionary<string, CyAspEdgeData> AnalogWires
        {
            get { return m_analogWires; }
        }
        
        public CyAnalogChip()
        {
            m_curApp = CyApp.GetCurrentApp();

        }

        public CyDictionary<string, string> ADVentNames
        {
            get { return m_ADVentNames; }
        }

        /// <summary>
        /// A repeated name is reported, but processing continues and the node is still added.
        /// </summary>
        private void HandleNewNodeName(string name)
        {
            if (m_nodeNames.ContainsKey(name))
            {
                apr.InvalidNodeName(CyFitter.DsFitMsgMgr,
                    m_curApp.ExecutableName, name);
            }

            m_nodeNames[name] = true;
        }

        private void HandleUsedWireName(string name)
        {
            bool isValid = m_wireParser.ValidateName(name);

            if (!isValid)
            {
                apr.InvalidWireName(CyFitter.DsFitMsgMgr, m_curApp.ExecutableName, name);
            }
        }

        /// <summary>
        /// Creates a graph based on the read in components.
        /// </summary>
        /// <param name="limits">Not required by pass 0, this dict is for indicating
        ///     cells that should be removed in order to generically remap an analog system
        /// </param>
        public CyHyperGraph<CyAspNodeData, CyAspEdgeData> GetGraph(
                CyDictionary<string, int> limits, 
                out CyDictionary<string, CyAspEdgeData> analogWires)
        {
            // The out parameter is assigned before any work, so it is set even if validation later
            // reports errors.
            analogWires = m_analogWires;

            CyDictionary<CyAspEdgeData, List<CyHGraphNode<CyAspNodeData, CyAspEdgeData>>>
                wireToNodesDict
                = new CyDictionary<CyAspEdgeData, List<CyHGraphNode<CyAspNodeData, CyAspEdgeData>>>();


            // iterate over the parsed nodes and add them to the graph as nodes
            // and as edges - then iterate over the edges adding them to the graph
            foreach (CyAnalogNodeParser child in m_children)
            {
                CyAspNodeData nodedata = child.CreateNode();

                // Names are checked even for items the limits filter then drops.
                HandleNewNodeName(nodedata.Name);

                // Filter order: with no limits, every node is kept. If the compdef name has a
                // limit, only ItemIdx below it is kept, so limit 2 keeps items 0 and 1. Next, a
                // non-null compdef whose node Name is a key is kept. Otherwise any node whose
                // compdef is not "iocell" is kept, which includes a null compdef.
                int limit = -1;
                CyHGraphNode<CyAspNodeData, CyAspEdgeData> node = null;
                if (null == limits)
                    node = m_graph.AddNode(nodedata);
                else if (null != nodedata.CompdefName && limits.TryGetValue(nodedata.CompdefName, out limit))
                {
                    if (nodedata.ItemIdx < limit)
                        node = m_graph.AddNode(nodedata);
                }
                else if (null != nodedata.CompdefName && limits.ContainsKey(nodedata.Name))
                {
                    node = m_graph.AddNode(nodedata);
                }
                else if (nodedata.CompdefName != "iocell")
                    node = m_graph.AddNode(nodedata);
                

                
                // proccess wire info
                {
                    // Wires of a dropped item are still validated and entered, possibly with an
                    // empty node list.
                    IEnumerable<CyAspEdgeData> wires = child.Wires;

                    foreach (CyAspEdgeData wire in wires)
                    {
                        HandleUsedWireName(wire.Name);
                        if (!wireToNodesDict.ContainsKey(wire))
                            wireToNodesDict.Add(wire, new List<CyHGraphNode<CyAspNodeData, CyAspEdgeData>>());

                        if(null!=node)
                            wireToNodesDict[wire].Add(node);

                    }
                }
            }

            foreach (CyAspEdgeData wire in wireToNodesDict.Keys)
            {
                // Wires with zero or one node get no edge, but still receive their ADVent name
                // below.
                if (wireToNodesDict[wire].Count > 1)
                {
                    // This wire has more than one node on it
                    CyHGraphEdge<CyAspNodeData, CyAspEdgeData> aspNetEdge = m_graph.AddEdge(wire, wireToNodesDict[wire]);
                    aspNetEdge.Weight = 1;
                }

                string ADVentName;
                if (ADVentNames.TryGetValue(wire.Name, out ADVentName))
                    wire.ADVentName = ADVentName;
                
            }

            // Clears the parsed items so that a second call adds no nodes again.
            m_children = new List<CyAnalogNodeParser>();

            // Runs only after every item's wires have been seen.
            m_wireParser.ValidateAllNamesAreUsed();
            
            return m_graph;
        }


        /// <summary>
        /// Accepts every attribute on the element without reading it.
        /// </summary>
        [CyXmlAttrMapper]
        public bool AttrHandler(CyXmlParser p, XmlReader r)
        {
            CyDebug.SuppressUnused(p);
            CyDebug.SuppressUnused(r);
            return true;
        }

        /// <summary>
        /// Constructor the XML parser calls for the element. It only runs the default constructor.
        /// </summary>
        protected CyAnalogChip(CyXmlParser p, XmlReader r, object parent)
            : this()
        {
            CyDebug.SuppressUnused(p);
            CyDebug.SuppressUnused(r);
            CyDebug.SuppressUnused(parent);
        }

        /// <summary>
        /// Called for each child element. Any child other than WireDefines or Item throws.
        /// </summary>
        [CyXmlChildAddedHandler()]
        protected bool ChildAddedHandler(CyXmlParser p, object obj, string element)
        {
            CyDebug.SuppressUnused(p);
            switch (element)
            {
                case "WireDefines":
                    {
                        // A later WireDefines element replaces an earlier one.
                        m_wireParser = (CyAnalogWireDefinesParser)obj;
                    }
                    break;

                case "Item":
                    {
                        m_children.Add((CyAnalogNodeParser)obj);
                    }
                    break;

                default:
                    {
                        throw new Exception(string.Format("Unexpected element '{0}'.", element));
                    }
            }

            return true;
        }

        /// <summary>
        /// Returns m_version, which nothing in this class changes from 0.
        /// </summary>
        public int Version
        {
            get { return m_version; }
        }
    }
}
