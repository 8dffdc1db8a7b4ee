/*
 * Parses analog routing graphs from XML strings, checks the wires, switches, permutes, muxes and
 * edges that are built, and round-trips a graph through the XML writer visitor. It also checks the
 * parser's messages for an unknown wire, a mux with one arm, an unexpected attribute and a
 * duplicate wire name. A second class builds PSoC 4 routing nodes and an edge in memory,
 * serializes each through its IXmlSerializable WriteXml, and inspects the elements written.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Analog;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The analog routing resource graph (ARRG) the analog router reads from the device's file
    /// (CyPkAnalogRrg.LoadAnalogGraph: CyAnalogGraph.Parse, with the schema dtd/cyanaloggraph.xsd): its wires,
    /// terminals, switches, permutes and muxes joined by edges, or the connections it refuses.
    /// </summary>
    [Collection("serial")]
    public class P022_AnalogGraphTests : IDisposable
    {
        readonly CyApp m_app = P030_Install.CreateApp();   // the install folder holds dtd/

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own app and disposes it
        /// here.
        /// </summary>
        public void Dispose() { m_app.Dispose(); }

        /// <summary>
        /// Each test appends its sections and the closing &lt;/ARRG&gt; to this root, which carries
        /// the schema namespace and version 1.
        /// </summary>
        const string Head = "<?xml version=\"1.0\"?><ARRG xmlns=\"http://galdenia.com/xsd/cyanaloggraph\" version=\"1\">";

        /// <summary>
        /// Wraps the string in a StringReader; the parser reports problems through err, and some
        /// inputs also return null.
        /// </summary>
        static CyAnalogGraph Parse(string xml, out CyErr err)
        {
            return CyAnalogGraph.Parse(new StringReader(xml), out err);
        }

        [Fact]
        public void GraphIsJoinedAndWrittenBack()
        {
            string xml = Head +
                "<Wires><Wire Name=\"W1\"><Parasitic ID=\"0\" Tap1=\"0\" Tap2=\"1\" Resistance=\"10.5\" Capacatance=\"0.25\"/></Wire>" +
                "<Wire Name=\"W2\"/><Wire Name=\"W3\"/></Wires>" +
                "<Terms><Term Name=\"OA:out\" Block=\"OA\" Index=\"0\" Port=\"out\" Bit=\"0\" Direction=\"Output\" Wire=\"W1\"/></Terms>" +
                "<SIORefs/>" +
                "<Switches><Switch Name=\"S1\" Wire1=\"W1\" Wire2=\"W2\" Reg=\"SW0\" Bit=\"3\" R_on=\"500\" R_off=\"0\" CapabilityList=\"DeepSleep\"/></Switches>" +
                "<Permutes><Permute Name=\"P1\" Direction=\"Input\" Capacity=\"1\"><Left Name=\"W1\"/><Right Name=\"W2\"/><Right Name=\"W3\"/></Permute></Permutes>" +
                "<Muxes><Mux Name=\"M1\" Output=\"W3\" Reg=\"MX\" Bit=\"1\"><Arm Name=\"W1\" Value=\"0\"/><Arm Name=\"W2\" Value=\"1\"/></Mux></Muxes>" +
                "</ARRG>";
            CyErr err;
            CyAnalogGraph g = Parse(xml, out err);
            // Passing err.Message makes a failed assert show the parser's own text.
            Assert.True(err.IsOk, err.Message);
            Assert.Equal(3, g.Wires.Count);
            Assert.Equal(10.5, g.Wires["W1"].Parasitics.Single().Resistance);
            Assert.Contains("DeepSleep", g.Switches["S1"].Capabilities);
            // ConnectRight keeps the right wires in document order, W2 then W3.
            Assert.Equal(new[] { "W2", "W3" }, g.Permutes["P1"].ConnectRight);
            // switch: one edge each side; terminal: one; permute: one per wire; mux: output and two arms
            Assert.Equal(2 + 1 + 3 + 3, g.Edges.Count);
            CyAnalogGraphTerm term = g.Terms["OA:out"];
            Assert.Equal(0, term.NumInEdges);
            Assert.Equal(1, term.NumOutEdges);
            // The terminal is an Output, so its single edge runs from the terminal out to its wire
            // W1.
            Assert.Same(g.Wires["W1"], term.OutputEdges.Single().Node2);
            // the permute's left wire drives it, its right wires are driven by it
            Assert.Equal(1, g.Permutes["P1"].InputEdges.Count());
            Assert.Equal(2, g.Permutes["P1"].OutputEdges.Count());

            var sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb))
            {
                // The using block disposes the writer and flushes it into sb before the string is
                // parsed again.
                new CyAnalogGraphXmlGenVisitor(g, w).Run();
            }
            CyAnalogGraph back = Parse(sb.ToString(), out err);
            Assert.True(err.IsOk, err.Message);
            Assert.Equal(g.Edges.Count, back.Edges.Count);
            // The round trip keeps the mux arms in their written order, and the switch's Reg comes
            // back as StatusRegister.
            Assert.Equal(new[] { "W1", "W2" }, back.Muxes["M1"].Arms.Select(a => a.Name));
            Assert.Equal("SW0", back.Switches["S1"].StatusRegister);
        }

        [Fact]
        public void MissingWiresAndLoneArmsAreRefused()
        {
            CyErr err;
            CyAnalogGraph g = Parse(Head + "<Wires><Wire Name=\"W1\"/></Wires>" +
                "<Switches><Switch Name=\"S1\" Wire1=\"W1\" Wire2=\"W9\"/></Switches>" +
                "<Muxes><Mux Name=\"M1\" Output=\"W1\"><Arm Name=\"W1\"/></Mux></Muxes></ARRG>", out err);
            // The parser keeps going after the unknown wire W9, so both the switch error and the
            // one-arm mux error appear in one message.
            Assert.False(err.IsOk);
            Assert.Contains("Unable to find wire: W9", err.Message);
            Assert.Contains("Insufficient arms for mux: M1", err.Message);

            // An unknown attribute on a wire makes Parse return null rather than a partial graph.
            Assert.Null(Parse(Head + "<Wires><Wire Name=\"W1\" Length=\"3\"/></Wires></ARRG>", out err));
            Assert.Contains("Unexpected attribute 'Length'", err.Message);
            // Two wires named W1 also give null and a failing err.
            Assert.Null(Parse(Head + "<Wires><Wire Name=\"W1\"/><Wire Name=\"W1\"/></Wires></ARRG>", out err));
            Assert.False(err.IsOk);
        }
    }

    /// <summary>
    /// The PSoC 4 analog routing graph as its writer (CyP4ARrg) builds and writes it: an edge joins two nodes (each
    /// lists it); a node is written with its name, direction and attributes; a permute node with the wires attached
    /// to it, left ones first, and no direction; an edge with its nodes' names and attributes.
    /// </summary>
    public class P022_AnalogRrgWriterTests
    {
        /// <summary>
        /// Omitting the declaration leaves only the written element, so LoadXml makes it the
        /// document element that is returned.
        /// </summary>
        static XmlElement Write(System.Xml.Serialization.IXmlSerializable item)
        {
            var sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                item.WriteXml(w);
            }
            var doc = new XmlDocument();
            doc.LoadXml(sb.ToString());
            return doc.DocumentElement;
        }

        [Fact]
        public void NodesAndEdgesAreWrittenAsTheGraphNamesThem()
        {
            var gpio = new CyP4ARrgNode("P1[2]", NorleNo.Common.Db.GarreTec.CyTermDir.INOUT);
            gpio.AddAttribute("kind", "gpio");
            // The second value for "kind" replaces the first: the written node has a single kind
            // attribute, set to "sio".
            gpio.AddAttribute("kind", "sio");
            // The permute node type is looked up by name through reflection, and its constructor
            // and AddAttachedNode are reached the same way.
            Type permuteType = typeof(CyP4ARrgNode).Assembly.GetType("NorleNo.Device.FitterPSoC.Common.Analog.CyP4ARrgPermuteNode");
            var permute = (CyP4ARrgNode)Activator.CreateInstance(permuteType, "perm0");
            permuteType.GetMethod("AddAttachedNode").Invoke(permute, new object[] { "wR", false });
            // wR is added first as a right wire (false), then wL as a left wire (true); the output
            // still lists wL first, because left wires are written before right ones.
            permuteType.GetMethod("AddAttachedNode").Invoke(permute, new object[] { "wL", true });
            // Creating the edge registers it on both nodes, as the NumEdges and Edges checks
            // confirm.
            var edge = new CyP4ARrgEdge(gpio, permute);
            edge.AddAttribute("switch", "sw3");

            Assert.Equal(1, gpio.NumEdges);
            Assert.Same(edge, permute.Edges.Single());
            // GetOtherNode returns the endpoint that is not the node passed in.
            Assert.Same(permute, CyP4ARrgEdge.GetOtherNode(edge, gpio));

            XmlElement node = Write(gpio);
            Assert.Equal("node", node.Name);
            // The attributes come out in this order: name, direction, then the added ones, each
            // key once.
            Assert.Equal(new[] { "name", "direction", "kind" }, node.Attributes.Cast<XmlAttribute>().Select(a => a.Name));
            Assert.Equal("sio", node.GetAttribute("kind"));
            Assert.Equal(NorleNo.Common.Db.GarreTec.CyTermDir.INOUT,
                Enum.Parse(typeof(NorleNo.Common.Db.GarreTec.CyTermDir), node.GetAttribute("direction")));

            XmlElement perm = Write(permute);
            // Permute nodes are written without a direction attribute.
            Assert.False(perm.HasAttribute("direction"));
            Assert.Equal(new[] { "wL:left", "wR:right" },
                perm.ChildNodes.Cast<XmlElement>().Select(c => c.GetAttribute("name") + ":" + c.GetAttribute("side")));

            XmlElement e = Write(edge);
            // n1 and n2 follow the order of the nodes in the edge's constructor.
            Assert.Equal("P1[2]", e.GetAttribute("n1"));
            Assert.Equal("perm0", e.GetAttribute("n2"));
            Assert.Equal("sw3", e.GetAttribute("switch"));
        }
    }
}
