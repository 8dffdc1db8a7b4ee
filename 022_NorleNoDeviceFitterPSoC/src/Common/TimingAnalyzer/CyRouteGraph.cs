// Written from its callers (the MxS40 timing models: CyMxS40StaModel, CyMxS40RouteModel): the device's digital
// routing resource graph, read from its routing architecture file (DigitalRouteArchFile, the file the placer and
// router are also given), so that a routed net's switches give the delays from its driver to each of its loads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// The routing resources: nodes (wires and block pins, a pin being a terminal of a placed block) and the edges
    /// (switches) between them, each with its delay. The file:
    /// <code>
    /// &lt;routegraph&gt;
    ///   &lt;node id="0" name="udb0.pld0_out0" block="UDB" row="0" col="0" comp="0" port="pld0_out0"/&gt;  (a terminal)
    ///   &lt;node id="1" name="hc0[3]"/&gt;                                                          (a wire)
    ///   &lt;edge name="udb0.pld0_out0==>hc0[3]" src="0" dst="1" delay="0.1:0.2"/&gt;                 (early:late, ns)
    /// &lt;/routegraph&gt;
    /// </code>
    /// A block's row and column are -1 when it is not a UDB; comp lists the block's component ids (comma separated).
    /// </summary>
    internal class CyRouteGraph
    {
        /// <summary>A placed block a terminal belongs to, as the placement file names it.</summary>
        public class CyInstance
        {
            public CyInstance(string block, int row, int col, int[] compId)
            {
                Block = block;
                Row = row;
                Col = col;
                CompId = compId;
            }

            public string Block { get; private set; }
            public int Row { get; private set; }
            public int Col { get; private set; }
            public int[] CompId { get; private set; }

            public override string ToString()
            {
                return string.Format("{0}({1},{2})[{3}]", Block, Row, Col, string.Join(",", CompId));
            }
        }

        /// <summary>A pin of a placed block: the port of its component that the route reaches.</summary>
        public class CyTerminal
        {
            public CyTerminal(CyInstance inst, string name)
            {
                Inst = inst;
                Name = name;
            }

            public CyInstance Inst { get; private set; }
            public string Name { get; private set; }

            public override string ToString()
            {
                return Inst + "." + Name;
            }
        }

        public class CyNode
        {
            public CyNode(int id, string name, CyTerminal terminal)
            {
                Id = id;
                Name = name;
                Terminal = terminal;
            }

            public int Id { get; private set; }
            public string Name { get; private set; }
            /// <summary>The block pin this node is; null for a wire.</summary>
            public CyTerminal Terminal { get; private set; }

            public override string ToString() { return Name; }
        }

        public class CyEdge
        {
            public CyEdge(string name, int sourceId, int destId, CyStaDelay delay)
            {
                Name = name;
                SourceId = sourceId;
                DestId = destId;
                RrgDelay = delay;
            }

            /// <summary>The switch's name, as the router's route file gives it.</summary>
            public string Name { get; private set; }
            public int SourceId { get; private set; }
            public int DestId { get; private set; }
            public CyStaDelay RrgDelay { get; private set; }

            public override string ToString() { return Name; }
        }

        private readonly Dictionary<int, CyNode> m_nodes = new Dictionary<int, CyNode>();
        private readonly Dictionary<string, CyNode> m_nodesByName = new Dictionary<string, CyNode>();
        private readonly Dictionary<string, CyEdge> m_edges = new Dictionary<string, CyEdge>();

        /// <summary>The nodes by id.</summary>
        public IDictionary<int, CyNode> Nodes { get { return m_nodes; } }

        /// <summary>The node of that name; null when there is none.</summary>
        public CyNode GetNode(string name)
        {
            CyNode node;
            return m_nodesByName.TryGetValue(name, out node) ? node : null;
        }

        /// <summary>The edge (switch) of that name; null when there is none.</summary>
        public CyEdge GetEdge(string name)
        {
            CyEdge edge;
            return m_edges.TryGetValue(name, out edge) ? edge : null;
        }

        /// <summary>
        /// Reads the graph; a repeated node id or name, an edge naming a node that is not there, or a malformed value
        /// is refused with its line.
        /// </summary>
        public static CyErr LoadXml(Stream stream, out CyRouteGraph graph)
        {
            graph = null;
            var rrg = new CyRouteGraph();
            XElement current = null;
            try
            {
                XDocument doc = XDocument.Load(stream, LoadOptions.SetLineInfo);
                foreach (XElement elem in doc.Root.Elements("node"))
                {
                    current = elem;
                    int id = Int(elem, "id");
                    string name = Attr(elem, "name");
                    CyTerminal term = null;
                    if (elem.Attribute("block") != null)
                    {
                        int[] comp = ((string)elem.Attribute("comp") ?? string.Empty)
                            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(c => int.Parse(c.Trim(), CultureInfo.InvariantCulture)).ToArray();
                        var inst = new CyInstance(Attr(elem, "block"), Int(elem, "row"), Int(elem, "col"), comp);
                        term = new CyTerminal(inst, Attr(elem, "port"));
                    }
                    if (rrg.m_nodes.ContainsKey(id) || rrg.m_nodesByName.ContainsKey(name))
                    {
                        return Error(elem, "node {0} ({1}) is defined twice", id, name);
                    }
                    var node = new CyNode(id, name, term);
                    rrg.m_nodes.Add(id, node);
                    rrg.m_nodesByName.Add(name, node);
                }
                foreach (XElement elem in doc.Root.Elements("edge"))
                {
                    current = elem;
                    string name = Attr(elem, "name");
                    int src = Int(elem, "src");
                    int dst = Int(elem, "dst");
                    if (!rrg.m_nodes.ContainsKey(src) || !rrg.m_nodes.ContainsKey(dst))
                    {
                        return Error(elem, "edge {0} joins a node that is not defined", name);
                    }
                    if (rrg.m_edges.ContainsKey(name))
                    {
                        return Error(elem, "edge {0} is defined twice", name);
                    }
                    string delay = (string)elem.Attribute("delay");
                    rrg.m_edges.Add(name, new CyEdge(name, src, dst, delay == null ? CyStaDelay.Zero : new CyStaDelay(delay)));
                }
            }
            catch (Exception e) when (e is XmlException || e is FormatException || e is OverflowException)
            {
                return current == null ? new CyErr(e) : Error(current, e.Message);
            }
            graph = rrg;
            return CyErr.Ok;
        }

        private static string Attr(XElement elem, string name)
        {
            XAttribute attr = elem.Attribute(name);
            if (attr == null)
            {
                throw new FormatException(string.Format("<{0}> has no {1}", elem.Name, name));
            }
            return attr.Value;
        }

        private static int Int(XElement elem, string name)
        {
            return int.Parse(Attr(elem, name), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        private static CyErr Error(XElement elem, string fmt, params object[] args)
        {
            var line = (IXmlLineInfo)elem;
            return new CyErr("Routing graph, line {0}: {1}", line.LineNumber, string.Format(fmt, args));
        }
    }
}
