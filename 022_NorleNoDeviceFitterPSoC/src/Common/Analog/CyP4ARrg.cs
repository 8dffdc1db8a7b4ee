/*
 * Builds an analog routing graph from a flattened design and can save it to XML and load it back.
 * Nodes are kept in a dictionary keyed by name and edges in a list. Build fills them in a fixed
 * order: a wire node for each signal that has terminals, a GPIO block node linked to each
 * top-level terminal's wire, then instance terminal nodes, permute nodes and switch nodes. Each
 * later step finds its wire nodes by signal name. Build also returns a table of evaluated
 * parameters for each instance. ReadXml rebuilds nodes, permute attachments and edges from the
 * format that WriteXml emits.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitterPSoC.Common;
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using NorleNo.Device.FitterPSoC.Common.Analog;
using System.Xml.Schema;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// Implements IXmlSerializable, so XmlSerializer creates the object with the parameterless
    /// constructor, then calls ReadXml, and calls WriteXml when saving.
    /// </summary>
    public class CyP4ARrg : IXmlSerializable
    {
        public String Name
        {
            get;
            // Set by the constructor and again by ReadXml from the root element's name attribute.
            protected set;
        }

        /// <summary>
        /// Wire nodes use their signal name as the key, and block nodes use "inst.term", switch or
        /// GPIO names, all in one key space. Adding a name that is already present throws
        /// ArgumentException.
        /// </summary>
        Dictionary<string, CyP4ARrgNode> m_nodes;
        /// <summary>
        /// Edges are kept in insertion order, and WriteXml writes them in that order.
        /// </summary>
        List<CyP4ARrgEdge> m_edges;

        public IEnumerable<CyP4ARrgNode> Nodes
        {
            get
            {
                return m_nodes.Values;
            }
        }

        public IEnumerable<CyP4ARrgEdge> Edges
        {
            get
            {
                return m_edges;
            }
        }

        public CyP4ARrg(string nm)
        {
            Name = nm;
            m_nodes = new Dictionary<string, CyP4ARrgNode>();
            m_edges = new List<CyP4ARrgEdge>();
        }

        public void SerializeXML(TextWriter writer)
        {
            // For an IXmlSerializable type, the serializer writes the root element and lets
            // WriteXml write its attributes and children.
            XmlSerializer xmls = new XmlSerializer(typeof(CyP4ARrg));

            xmls.Serialize(writer, this);
            // Flushes so the buffered XML reaches the underlying stream before the caller uses it.
            writer.Flush();
        }

        public static CyP4ARrg DeserializeXML(StreamReader stream)
        {
            XmlReaderSettings xmlrs = new XmlReaderSettings();
            // Skipping comments and whitespace matters because ReadXml stops reading a permute
            // node's attached entries at the first node that is not an element, and a whitespace
            // node would end that list early.
            xmlrs.IgnoreComments = true;
            xmlrs.IgnoreWhitespace = true;
            XmlReader reader = XmlReader.Create(stream, xmlrs);

            XmlSerializer xmls = new XmlSerializer(typeof(CyP4ARrg));

            object ob = xmls.Deserialize(reader);
            return (CyP4ARrg)ob;
        }

        // Build the graph. Fill in the connection table and return it.
        public Dictionary<string, Dictionary<string, string>> Build(CyFlatDesign arch)
        {
            // Wires must exist first, because the three later steps look up m_nodes[sig.Name] and
            // would throw KeyNotFoundException without them.
            CreateIOsAndSignals(arch);
            // The table has an entry for every instance, including switches and permutes, even
            // though their graph nodes are made in other steps.
            Dictionary<string, Dictionary<string, string>> connections = CreateRegularInstTerminals(arch);
            CreatePermuteNodes(arch);
            CreateSwitches(arch);

            return connections;
        }

        static bool IsSwitch(string nm)
        {
            // Matches only these two exact component names.
            return nm == "swhv" || nm == "swh";
        }

        private void CreateSwitches(CyFlatDesign arch)
        {
            foreach (CyFlatInst fi in arch.Insts)
            {
                CyInst ci = fi.ElabInst;
                if (IsSwitch(ci.ComponentName))
                {
                    // switches have exactly two terminals
                    // switches are modelled as distinct nodes
                    CyP4ARrgNode nodeA = null;
                    CyP4ARrgNode nodeB = null;
                    foreach (CyFlatTerminal term in fi.Terminals)
                    {
                        // Reads the signal at the terminal's left index, which is the terminal's
                        // only bit when it is scalar.
                        CyFlatSignal sig = term.GetSignal(term.LeftIndex);
                        CyP4ARrgNode n = m_nodes[sig.Name];
                        // Checked before the assignment, so it fires on a third terminal, when
                        // both nodes are already set.
                        Trace.Assert(nodeA == null || nodeB == null, "More than two terminals encountered for switch " + ci.NetlistName);
                        if (nodeA == null)
                        {
                            nodeA = n;
                        }
                        else
                        {
                            nodeB = n;
                        }
                    }
                    Trace.Assert(nodeA != null && nodeB != null, "Expecting exactly two terminals for switch " + ci.NetlistName);
                    // The switch becomes its own node between the two wires, so a route through it
                    // is two edges: wireA–switch–wireB.
                    CyP4ARrgNode n2 = new CyP4ARrgNode(GetSimpleInstName(ci), CyTermDir.Unknown);
                    CyP4ARrgEdge eA = new CyP4ARrgEdge(nodeA, n2);
                    CyP4ARrgEdge eB = new CyP4ARrgEdge(n2, nodeB);
                    m_nodes.Add(n2.Name, n2);
                    m_edges.Add(eA);
                    m_edges.Add(eB);

                    // attach attributes to inst
                    CyParamDefSet paramSet = ci.SharedMaster.ParamDefSet;
                    foreach (CyParam param in ci.Params)
                    {
                        // The indexer looks up the definition for every instance parameter.
                        // Builtin parameters and CompDefName are skipped, so only the remaining
                        // parameters become attributes.
                        CyParamDef pd = paramSet[param.CanonicalName];
                        if (!pd.IsBuiltin && param.CanonicalName != "CompDefName")
                        {
                            n2.AddAttribute(param.CanonicalName, param.ValueAsString);
                        }
                    }

                    n2.AddAttribute("Type", "Switch");
                }
            }
        }

        // Create nodes for the instance terminals. Gather information on their inputs and outputs.
        // Build a connection table. Return it.
        Dictionary<string, Dictionary<string, string>> CreateRegularInstTerminals(CyFlatDesign arch)
        {
            // Keyed by simple instance name, so two instances whose names clean up to the same
            // text make Add throw.
            Dictionary<string, Dictionary<string, string>> connections = new Dictionary<string, Dictionary<string, string>>();

            foreach (CyFlatInst fi in arch.Insts)
            {
                CyInst ci = fi.ElabInst;
                string instName = GetSimpleInstName(ci);
                Dictionary<string, string> conns = new Dictionary<string, string>();
                connections.Add(instName, conns);
                // Takes every evaluated parameter, builtin ones included, unlike the filtered
                // attribute set on switch nodes.
                foreach (CyParam param in fi.ElabInst.Params)
                {
                    if (param.IsEvaluated)
                    {
                        conns.Add(param.CanonicalName, param.ValueAsString);
                    }
                }
                if (!IsSwitch(ci.ComponentName))
                {
                    CyRsltOrErr<string> paramRslt = ci.GetParamValue<string>("InputList");
                    List<string> inputs = null;
                    // If InputList or OutputList cannot be read, the instance gets no terminal
                    // nodes, only its entry in the connection table.
                    if (paramRslt.IsOk)
                    {
                        string value = paramRslt.Value;
                        inputs = new List<string>();
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Splits on commas without trimming, so entries match terminal names
                            // only if they are written exactly.
                            inputs.AddRange(value.Split(','));
                        }
                        paramRslt = ci.GetParamValue<string>("OutputList");
                        List<string> outputs = null;
                        if (paramRslt.IsOk)
                        {
                            string outputValue = paramRslt.Value;
                            outputs = new List<string>();
                            if (!string.IsNullOrEmpty(outputValue))
                            {
                                outputs.AddRange(outputValue.Split(','));
                            }

                            CyRsltOrErr<int> intRslt = ci.GetParamValue<int>("InstNum");
                            // A missing InstNum falls back to 0, which is used as the ItemIndex
                            // attribute.
                            int instNum = intRslt.IsOk ? intRslt.Value : 0;

                            paramRslt = ci.GetParamValue<string>("CompDefName");
                            string compDefName = paramRslt.IsOk ? paramRslt.Value : null;
                            // Without a CompDefName parameter, the component name decides whether
                            // this is a permute.
                            if (compDefName == null)
                            {
                                compDefName = ci.ComponentName;
                            }

                            // Permute instances are skipped here and handled in
                            // CreatePermuteNodes.
                            if (compDefName != "p4permute")
                            {
                                foreach (CyFlatTerminal term in fi.Terminals)
                                {
                                    if (term.ElabTerm.TermType == CyTermType.Regular)
                                    {
                                        Trace.Assert(term.IsScalar);
                                        string name = instName + "." + term.Name;
                                        CyFlatSignal sig = term.GetSignal(term.LeftIndex);

                                        // Starts as BiDirect. The output check runs last, so a
                                        // terminal listed in both lists ends up OutputOnly, and
                                        // one listed in neither stays BiDirect.
                                        CyTermDir dir = CyTermDir.BiDirect;
                                        if (inputs.Contains(term.Name))
                                        {
                                            dir = CyTermDir.InputOnly;
                                        }
                                        if (outputs.Contains(term.Name))
                                        {
                                            dir = CyTermDir.OutputOnly;
                                        }

                                        CyP4ARrgNode n = new CyP4ARrgNode(name, dir);
                                        CyP4ARrgNode nn;
                                        nn = m_nodes[sig.Name];
                                        // Links the terminal node to the wire on its signal. Only
                                        // regular terminals get nodes.
                                        CyP4ARrgEdge e = new CyP4ARrgEdge(n, nn);
                                        m_nodes.Add(n.Name, n);
                                        m_edges.Add(e);

                                        n.AddAttribute("Type", "Block");
                                        n.AddAttribute("InstName", instName);
                                        n.AddAttribute("CompDefName", compDefName);
                                        n.AddAttribute("ItemIndex", instNum.ToString());
                                        n.AddAttribute("PortName", term.Name);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return connections;
        }

        /// <summary>
        /// A permute becomes one node named after the instance, with an edge to the wire on each of
        /// its terminals. It also records each wire name with a left or right side in the node's
        /// attached list, which ReadXml restores from child elements.
        /// </summary>
        private void CreatePermuteNodes(CyFlatDesign arch)
        {
            //
            // Permute instances need to be rendered differently from other kinds of analog instances.
            //
            foreach (CyFlatInst fi in arch.Insts)
            {
                CyInst ci = fi.ElabInst;
                if (!IsSwitch(ci.ComponentName))
                {
                    CyRsltOrErr<int> intRslt = ci.GetParamValue<int>("InstNum");
                    // Uses the same fallbacks as CreateRegularInstTerminals, so both methods agree
                    // on which instances are permutes.
                    int instNum = intRslt.IsOk ? intRslt.Value : 0;

                    CyRsltOrErr<string> strRslt = ci.GetParamValue<string>("CompDefName");
                    string compDefName = strRslt.IsOk ? strRslt.Value : null;
                    if (compDefName == null)
                    {
                        compDefName = ci.ComponentName;
                    }

                    if (compDefName == "p4permute")
                    {
                        string instName = GetSimpleInstName(ci);

                        CyP4ARrgPermuteNode pNode = new CyP4ARrgPermuteNode(instName);

                        pNode.AddAttribute("Type", "Block");
                        pNode.AddAttribute("InstName", instName);
                        pNode.AddAttribute("CompDefName", compDefName);
                        pNode.AddAttribute("ItemIndex", instNum.ToString());
                        m_nodes.Add(pNode.Name, pNode);

                        foreach (CyFlatTerminal term in fi.Terminals)
                        {
                            Trace.Assert(term.IsScalar);
                            bool isLeft = false;
                            // Any terminal whose name begins with "L" is on the left side, and
                            // every other terminal is on the right.
                            if (term.Name.StartsWith("L"))
                            {
                                isLeft = true;
                            }
                            CyFlatSignal sig = term.GetSignal(term.LeftIndex);
                            CyP4ARrgNode n = m_nodes[sig.Name];
                            CyP4ARrgEdge e = new CyP4ARrgEdge(pNode, n);
                            // The attached list is kept alongside the edge because WriteXml and
                            // ReadXml carry the side, which an edge alone does not.
                            pNode.AddAttachedNode(n.Name, isLeft);

                            m_edges.Add(e);
                        }
                    }
                }
            }
        }

        private static string GetSimpleInstName(CyInst inst)
        {
            string name = inst.NetlistName;
            // Strips backslashes and turns colons into dots, for example "\a:b\" becomes "a:b" and
            // then "a.b". Every node and connection key built from an instance uses this form.
            name = name.Replace("\\", "");
            name = name.Replace(':', '.');
            return name;
        }

        internal static string GetTermItemIndex(string name)
        {
            // Expects names like "p<port>_<pin>". Trace.Assert only reports a mismatch and does
            // not stop the parse, so the digit loops simply stop at the first non-digit.
            Trace.Assert(name.Length > 3 && name[0] == 'p' && char.IsDigit(name[1]));
            int index = 0;
            int i = 1;
            for (; i < name.Length; ++i)
            {
                if (!char.IsDigit(name[i]))
                {
                    break;
                }
                index = index * 10 + (name[i] - '0');
            }
            Trace.Assert(i < name.Length && name[i] == '_');
            i++;
            Trace.Assert(i < name.Length && char.IsDigit(name[i]));
            int offFromPort = 0;
            for (; i < name.Length; ++i)
            {
                if (!char.IsDigit(name[i]))
                {
                    break;
                }
                offFromPort = offFromPort * 10 + (name[i] - '0');
            }
            // Eight pins per port.
            Trace.Assert(offFromPort < 8);
            // For example, "p2_5" gives port 2 and pin 5, so 2*8+5 = "21".
            return (index * 8 + offFromPort).ToString();
        }

        private void CreateIOsAndSignals(CyFlatDesign arch)
        {
            foreach (CyFlatSignal sig in arch.Signals)
            {
                // Signals with no terminals get no node, so nothing may later look one up by name.
                if (sig.TerminalCount != 0)
                {
                    CyP4ARrgNode n = new CyP4ARrgNode(sig.Name, CyTermDir.Unknown);
                    n.AddAttribute("Type", "Wire");
                    m_nodes.Add(n.Name, n);
                }
            }

            foreach (CyFlatTerminal term in arch.Terminals)
            {
                // Top-level terminals are read at index 0.
                CyFlatSignal sig = term.GetSignal(0);
                if (sig.TerminalCount != 0)
                {
                    // Add a node for the GPIO. Add an edge to connect it to the wire.
                    string gpioTerminalName = term.Name;
                    // Replaces every underscore with "[" and upper-cases the name, so "p1_3"
                    // becomes "GPIO P1[3]".
                    string gpioName = "GPIO " + gpioTerminalName.Replace('_', '[').ToUpper() + "]";
                    CyP4ARrgNode gpioNode = new CyP4ARrgNode(gpioName, CyTermDir.BiDirect);
                    gpioNode.AddAttribute("Type", "Block");
                    gpioNode.AddAttribute("CompDefName", "iocell");
                    gpioNode.AddAttribute("PortName", "analog_term");
                    gpioNode.AddAttribute("ItemIndex", GetTermItemIndex(gpioTerminalName));
                    m_nodes.Add(gpioNode.Name, gpioNode);

                    CyP4ARrgNode netNode = null;
                    // A missing wire only triggers the assert, and the GPIO node is left without
                    // an edge.
                    if (m_nodes.TryGetValue(sig.Name, out netNode))
                    {
                        CyP4ARrgEdge netEdge = new CyP4ARrgEdge(gpioNode, netNode);
                        m_edges.Add(netEdge);
                    }
                    else 
                    {
                        Trace.Assert(netNode != null, "Could not find wire for term " + term.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Needed by XmlSerializer. Name stays empty until ReadXml sets it.
        /// </summary>
        public CyP4ARrg()
            : this("")
        {
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Moves the reader onto the element's attributes, so afterwards it sits on the last
        /// attribute. The next Read still goes on to the following node.
        /// </summary>
        private Dictionary<string, string> GetAttributes(XmlReader reader)
        {
            Dictionary<string, string> attrs = new Dictionary<string, string>();
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    attrs.Add(reader.Name, reader.Value);
                }
            }
            return attrs;
        }

        public void ReadXml(XmlReader reader)
        {
            // The reader starts on the root element, so the graph's name is read from there before
            // child nodes are read.
            Name = reader.GetAttribute("name");

            // Only start elements are acted on. End tags and other nodes fall through.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        string name = reader.Name;
                        Dictionary<string, string> attrs = GetAttributes(reader);
                        switch (name)
                        {
                            // Container elements carry nothing of their own, so their children are
                            // read as they come.
                            case "nodes": break;
                            case "edges": break;
                            case "node":
                                {
                                    // A node without a name attribute makes the indexer throw
                                    // KeyNotFoundException.
                                    string nm = attrs["name"];
                                    
                                    CyTermDir dir = CyTermDir.Unknown;
                                    string dirAsString;
                                    if (attrs.TryGetValue("direction", out dirAsString))
                                    {
                                        try
                                        {
                                            // An unparsable direction is ignored and leaves
                                            // Unknown.
                                            dir = (CyTermDir)Enum.Parse(typeof(CyTermDir), dirAsString);
                                        }
                                        catch (Exception)
                                        {
                                        }

                                    }


                                    string compDefName = null;
                                    // The CompDefName attribute written by Build decides the node
                                    // type. A permute node does not take the direction.
                                    CyP4ARrgNode n = attrs.TryGetValue("CompDefName", out compDefName) && compDefName == "p4permute"
                                        ? n = new CyP4ARrgPermuteNode(nm)
                                        : n = new CyP4ARrgNode(nm, dir);

                                    m_nodes.Add(nm, n);
                                    // Every other attribute, including direction and CompDefName,
                                    // is stored back on the node, the same way Build added them.
                                    foreach (KeyValuePair<string, string> attr in attrs)
                                    {
                                        if (attr.Key != "name")
                                        {
                                            n.AddAttribute(attr.Key, attr.Value);
                                        }
                                    }

                                    if (n is CyP4ARrgPermuteNode)
                                    {
                                        // Reads child elements as attached entries until the first
                                        // non-element node, which is normally the node's end tag.
                                        while (reader.Read())
                                        {
                                            if (reader.NodeType != XmlNodeType.Element)
                                            {
                                                break;
                                            }
                                            attrs = GetAttributes(reader);
                                            // Any side other than "left" counts as right.
                                            bool isLeft = attrs["side"] == "left";
                                            nm = attrs["name"];
                                            (n as CyP4ARrgPermuteNode).AddAttachedNode(nm, isLeft);
                                        }
                                    }
                                    break;
                                }
                            case "edge":
                                {
                                    string nn1 = attrs["n1"];
                                    string nn2 = attrs["n2"];
                                    // Edges name their nodes, so every node element must come
                                    // before the edges. WriteXml writes nodes first.
                                    CyP4ARrgNode n1 = m_nodes[nn1];
                                    CyP4ARrgNode n2 = m_nodes[nn2];
                                    CyP4ARrgEdge e = new CyP4ARrgEdge(n1, n2);
                                    m_edges.Add(e);

                                    foreach (KeyValuePair<string, string> attr in attrs)
                                    {
                                        if (attr.Key != "n1" && attr.Key != "n2")
                                        {
                                            e.AddAttribute(attr.Key, attr.Value);
                                        }
                                    }
                                    break;
                                }
                            default:
                                {
                                    // Unknown elements are only reported, and reading goes on.
                                    Trace.Fail("Unknown xml node " + name);
                                    break;
                                }
                        }


                        break;
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Written as an attribute on the root element that the serializer has already opened.
            writer.WriteAttributeString("name", Name);
            writer.WriteStartElement("nodes");
            foreach (KeyValuePair<string, CyP4ARrgNode> kvp in m_nodes)
            {
                // Each node writes its own element, in the form that ReadXml reads back.
                kvp.Value.WriteXml(writer);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("edges");
            foreach (CyP4ARrgEdge e in m_edges)
            {
                e.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
        #endregion

        // In TO we route using analog port IDs. In the UI we display block names. The rule is
        // P0 -> SARMUX0
        // PX -> CTB(X-1)
        internal static string AdjustForPortIDs(string nodeName)
        {
            // For example, "P0" becomes "SARMUX0" and "P3" becomes "CTB2". The P0 test runs first
            // and matches any name starting with "P0". Names whose text after "P" is not an
            // integer are returned unchanged.
            string blockName = CyPkAnalogRrg.GetBlockName(nodeName);

            if (blockName.StartsWith("P0"))
            {
                blockName = "SARMUX0";
            }
            else
            {
                int index;
                if (blockName.StartsWith("P") && int.TryParse(blockName.Substring(1), out index))
                {
                    blockName = "CTB" + (index - 1);
                }
            }
            return blockName;
        }
    }
}
