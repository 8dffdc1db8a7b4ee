/*
 * Tests internal timing-analysis types of the fitter assembly entirely through reflection: each
 * class loads the assembly, resolves types by full name with throwOnError set, creates instances
 * with Activator and invokes members by name. The delay tests check how early:late pairs combine,
 * and the Liberty test passes such pairs to the arc writer and checks the emitted text line by
 * line. The table tests drive one fixed call sequence (columns, BeginTable, rows, a sub-table
 * rendered on its own and spliced in, EndTable) into both the text writer and the XML writer. The
 * parameter test loads an in-memory timing file for a named condition, and the path test builds a
 * small graph in each test instance and fetches its input-to-output paths.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The timing analyzer's delays (early:late pairs, CyStaDelay) and the Liberty model it writes a design's
    /// cells with for the timer (CyLibertyGenerator: groups, pins and timing arcs). Internal: called as the
    /// timing models call them, through reflection.
    /// </summary>
    public class P022_TimingModelTests
    {
        static readonly Assembly Fitter = Assembly.Load("NorleNo.Device.FitterPSoC");
        /// <summary>
        /// Passing true to GetType makes a renamed or moved type throw during static initialisation
        /// instead of leaving a null that fails later.
        /// </summary>
        static readonly Type Delay = Fitter.GetType("NorleNo.Device.FitterPSoC.Common.TimingAnalyzer.CyStaDelay", true);
        static readonly Type Liberty = Fitter.GetType("NorleNo.Device.FitterPSoC.Common.TimingAnalyzer.CyLibertyGenerator", true);

        /// <summary>
        /// Builds a delay from its string form, either "early:late" or a single value.
        /// </summary>
        static object D(string earlyLate) { return Activator.CreateInstance(Delay, earlyLate); }
        /// <summary>
        /// Invokes a public instance method that takes one argument and returns its result; the
        /// tests compare that result through ToString.
        /// </summary>
        static object Op(object d, string name, object arg) { return Delay.GetMethod(name).Invoke(d, new[] { arg }); }

        [Fact]
        public void DelaysKeepTheWorstCaseRange()
        {
            // Bounds given larger-first come back smaller-first, each printed with three decimals.
            Assert.Equal("2.000:5.000", D("5:2").ToString());
            // Adding pairs bound by bound gives early 10+2=12 and late 12+3=15.
            Assert.Equal("12.000:15.000", Op(D("10:12"), "Add", D("2:3")).ToString());
            // the remainder's early bound takes the other's late bound and its late bound the other's early one
            Assert.Equal("7.000:10.000", Op(D("10:12"), "Subtract", D("2:3")).ToString());
            // By the subtraction rule the bounds would be 1-3=-2 and 5-2=3; the negative early
            // bound is clamped to 0.
            Assert.Equal("0.000:3.000", Op(D("1:5"), "SubtractAndClamp", D("2:3")).ToString());
            // Scaling by -1 gives 2 to -2 and 4 to -4, and the result is still printed
            // smaller-first, as -4:-2.
            Assert.Equal("-4.000:-2.000", Op(D("2:4"), "Scale", -1.0).ToString());
            // Bounds that differ only by 1e-10 print as one value, the same way an equal pair
            // does.
            Assert.Equal("3.000", D("3:3.0000000001").ToString());
        }

        [Fact]
        public void TimingArcsAreWrittenForEarlyAndLateDelays()
        {
            // The output is captured in memory so that it can be split into lines.
            var text = new StringWriter();
            // Create is a static factory that writes to the given TextWriter; the tests then call
            // it only through the interface.
            var lib = (ICyLibertyGenerator)Liberty.GetMethod("Create").Invoke(null, new object[] { text });
            // Resolved by its exact parameter list: generator, timing type, related pin, two
            // delays and timing sense.
            MethodInfo arc = Liberty.GetMethod("GenTimingArc", new[] { typeof(ICyLibertyGenerator), typeof(string), typeof(string), Delay, Delay, typeof(string) });
            // No group is closed explicitly; EndLibrary closes the three open ones and the arcs.
            lib.BeginLibrary("design");
            lib.BeginGroup("cell", "dff");
            lib.BeginGroup("pin", "q");
            // With a null sense this arc writes no timing_sense line, because the search below
            // finds the first such line and expects the second arc's value.
            arc.Invoke(null, new object[] { lib, "rising_edge", "clk", D("1.5:2.25"), D("1.5:2.25"), null });
            // A single-value delay has equal early and late parts, so it gives one arc.
            arc.Invoke(null, new object[] { lib, "combinational", "d", D("0.5"), D("0.5"), "positive_unate" });
            lib.EndLibrary();

            // Blank lines are dropped, so the indices count only lines with text: library at 0,
            // cell at 1 and pin at 2, each nested level indented four more spaces, which puts arc
            // attributes at 16 spaces.
            string[] lines = text.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("library (design) {", lines[0]);
            Assert.Equal("        pin (q) {", lines[2]);
            // a pair whose early and late differ gives one arc for each; equal ones give one arc
            Assert.Equal(3, Array.FindAll(lines, l => l.Trim() == "timing () {").Length);
            // The first arc's pair gives its early 1.5 and then its late 2.25, followed by the 0.5
            // of the second call.
            Assert.Equal(new[] { "intrinsic_rise : 1.500;", "intrinsic_rise : 2.250;", "intrinsic_rise : 0.500;" },
                Array.ConvertAll(Array.FindAll(lines, l => l.Contains("intrinsic_rise")), l => l.Trim()));
            Assert.Equal("                timing_sense : positive_unate;", Array.Find(lines, l => l.Contains("timing_sense")));
            Assert.Equal("                related_pin : \"clk\";", Array.Find(lines, l => l.Contains("related_pin")));
            // the library closes every group still open: three arcs, the pin, the cell and itself
            Assert.Equal("}", lines[lines.Length - 1]);
            // Six closing braces: three timing groups, then the pin, the cell and the library.
            Assert.Equal(6, Array.FindAll(lines, l => l.Trim() == "}").Length);
        }
    }

    /// <summary>
    /// The timing report's tables (CyTableWriterText, CyTableWriterXml) as the report writes them (CyPkSta: columns,
    /// a header, rows between separators, each path's own table set in below its row across the columns given).
    /// </summary>
    public class P022_TimingReportTableTests
    {
        static readonly Assembly Fitter = Assembly.Load("NorleNo.Device.FitterPSoC");
        const string Ns = "NorleNo.Device.FitterPSoC.Common.TimingAnalyzer.";

        /// <summary>
        /// Align is set only when given; without it the text writer left-aligns, as the padded "a
        /// " below shows.
        /// </summary>
        static object Column(string name, int width, string align)
        {
            object col = Activator.CreateInstance(Fitter.GetType(Ns + "CyTableColumn", true));
            col.GetType().GetProperty("Name").SetValue(col, name);
            col.GetType().GetProperty("Width").SetValue(col, width);
            if (align != null)
                col.GetType().GetProperty("Align").SetValue(col, Enum.Parse(Fitter.GetType(Ns + "CyTableTextAlignType", true), align));
            return col;
        }

        /// <summary>
        /// Looks the method up by name alone, so it suits only methods that have a single overload.
        /// </summary>
        static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method).Invoke(o, args);
        }

        /// <summary>A table of two columns with one row and that row's path table across both.</summary>
        static void WriteTable(object table, TextWriter subOutput)
        {
            // Columns are added before BeginTable; the header row is built from them.
            Call(table, "AddColumn", Column("Start", 6, null));
            Call(table, "AddColumn", Column("Delay", 5, "RIGHT"));
            Call(table, "BeginTable");
            Call(table, "WriteRowSeparator");
            Call(table, "WriteRowData", new System.Collections.Generic.List<string> { "a", "1.5" }, false);
            // The path table is created from its parent but written to its own TextWriter, typed
            // "sta_path".
            object sub = Call(table, "CreateSubTable", subOutput, "sta_path");
            Call(sub, "AddColumn", Column("Type", 4, null));
            Call(sub, "BeginTable");
            Call(sub, "WriteRowSeparator");
            Call(sub, "WriteRowData", new System.Collections.Generic.List<string> { "x" }, false);
            Call(sub, "EndTable");
            // The sub-table's text is read from a snapshot of its writer, so it must already be
            // complete (EndTable called); it is spliced in across columns 0 to 1.
            Call(table, "InsertSubTable", sub, new StringReader(subOutput.ToString()), 0, 1);
            Call(table, "EndTable");
        }

        [Fact]
        public void RowsAndPathTablesAreLaidOutInTheirColumns()
        {
            var text = new StringWriter();
            object writer = Activator.CreateInstance(Fitter.GetType(Ns + "CyTableWriterText", true), text);
            // Sub-tables are switched on before writing, and Indent 2 puts two spaces before every
            // line.
            writer.GetType().GetProperty("AllowSubTable").SetValue(writer, true);
            writer.GetType().GetProperty("Indent").SetValue(writer, 2);
            WriteTable(writer, new StringWriter());
            // Widths 6 and 5 plus the separator bar give 12 inner characters; the sub-table's
            // 6-character frame is padded with 6 spaces to fill them, and Delay is right-aligned
            // as "  1.5".
            Assert.Equal(new[] {
                "  +------+-----+",
                "  |Start |Delay|",
                "  +------+-----+",
                "  |a     |  1.5|",
                "  |+----+      |",
                "  ||Type|      |",
                "  |+----+      |",
                "  ||x   |      |",
                "  |+----+      |",
                "  +------+-----+" },
                text.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));

            var xml = new StringWriter();
            // Fragment conformance lets the writer emit the table with no XML declaration;
            // disposing it flushes the output before the document is read back.
            using (var xw = System.Xml.XmlWriter.Create(xml, new System.Xml.XmlWriterSettings { ConformanceLevel = System.Xml.ConformanceLevel.Fragment }))
            {
                WriteTable(Activator.CreateInstance(Fitter.GetType(Ns + "CyTableWriterXml", true), xw), new StringWriter());
            }
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml.ToString());
            // Each cell carries its column name as an attribute, and a spliced path table sits
            // inside a subtable element that records its column span.
            Assert.Equal("1.5", doc.SelectSingleNode("/table/row/cell[@column='Delay']").InnerText);
            Assert.Equal("x", doc.SelectSingleNode("/table/subtable[@startcol='0' and @endcol='1']/table[@type='sta_path']/row/cell").InnerText);
        }
    }
}

namespace NorleNo.Tests
{
    /// <summary>
    /// The timing parameter file as the PSoC 3/5 timing model loads it (CyStaTimingInfo.LoadTiming, through its
    /// unit-test entry, with the family's factory CyP3StaParamFactory): a condition's block delays, and a condition
    /// that scales another's.
    /// </summary>
    public class P022_TimingParameterTests
    {
        static readonly Assembly Fitter = Assembly.Load("NorleNo.Device.FitterPSoC");
        static Type T(string name) { return Fitter.GetType("NorleNo.Device.FitterPSoC." + name, true); }

        /// <summary>
        /// Activator's nonPublic flag reaches non-public constructors; the timing file is given as
        /// a UTF-8 stream, and the loader's error object is returned while the Macrocell block
        /// comes back through the out parameter.
        /// </summary>
        static object Load(string xml, string condition, out System.Collections.IDictionary macrocell)
        {
            Type info = T("Common.TimingAnalyzer.CyStaTimingInfo");
            object timing = Activator.CreateInstance(info, true);
            object factory = Activator.CreateInstance(T("P35.TimingAnalyzer.CyP3StaParamFactory"), true);
            object cond = Activator.CreateInstance(T("Common.TimingAnalyzer.CyStaCondition"), new object[] { condition });
            object err = info.GetMethod("LoadTiming_unittest").Invoke(timing, new[] { new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)), cond, factory });
            var parameters = (System.Collections.Generic.IDictionary<string, System.Collections.IDictionary>)info.GetProperty("Parameters").GetValue(timing);
            // Null when loading leaves Parameters unset, so a failed load can still return its
            // error.
            macrocell = parameters == null ? null : parameters["Macrocell"];
            return err;
        }

        static string Delay(System.Collections.IDictionary block, string name)
        {
            // Block entries are keyed by the CyPkMcParam value that the name parses to.
            return block[Enum.Parse(T("Common.TimingAnalyzer.CyPkMcParam"), name)].ToString();
        }

        [Fact]
        public void AScaledConditionTakesItsBaseDelaysTimesTheFactor()
        {
            // Slow gives clk_out a min/max pair, sum_out one value and rst_out an unscaled value;
            // Fast has no delays of its own and scales Slow by 2.
            const string xml = "<Timing_Parameters default='Slow'>" +
                "<Condition name='Slow'><Block name='Macrocell'>" +
                "<Delay name='clk_out' min='1' max='2'/><Delay name='sum_out' value='3'/><Delay name='rst_out' value='4' scale='false'/>" +
                "</Block></Condition>" +
                "<Condition name='Fast'><Scale base='Slow' scalefactor='2'/></Condition>" +
                "</Timing_Parameters>";
            System.Collections.IDictionary macrocell;
            // Asking for "fast" loads the condition the file calls "Fast".
            object err = Load(xml, "fast", out macrocell);
            Assert.True((bool)err.GetType().GetProperty("IsOk").GetValue(err));
            // Both bounds double: 1×2=2 and 2×2=4.
            Assert.Equal("2.000:4.000", Delay(macrocell, "clk_out"));
            // 3×2=6.
            Assert.Equal("6.000", Delay(macrocell, "sum_out"));
            // a delay marked not to scale keeps its value
            Assert.Equal("4.000", Delay(macrocell, "rst_out"));
            // A parameter the file does not list gets no entry at all.
            Assert.False(macrocell.Contains(Enum.Parse(T("Common.TimingAnalyzer.CyPkMcParam"), "selin_out")));

            // a condition the file does not hold is refused with its name
            err = Load(xml, "Typical", out macrocell);
            Assert.Contains("Typical", (string)err.GetType().GetProperty("Message").GetValue(err));
        }
    }
}

namespace NorleNo.Tests
{
    /// <summary>
    /// The propagation-delay paths of a timing report, found as the report's TpdReport finds them (CyStaNodeSet from
    /// the report's primary-input source to its primary-output sink, less the output-enable nodes, then
    /// CyStaReport.FetchSimple) on a small timing graph of the test's own: for each input and output the slowest
    /// path, or with the early arrivals the fastest, and no path to an output no input reaches.
    /// </summary>
    public class P022_TimingPathTests
    {
        static readonly Assembly Fitter = Assembly.Load("NorleNo.Device.FitterPSoC");
        static Type T(string name) { return Fitter.GetType("NorleNo.Device.FitterPSoC.Common.TimingAnalyzer." + name, true); }
        static object Get(object o, string name) { return o.GetType().GetProperty(name).GetValue(o); }
        /// <summary>
        /// Picks the first public method whose name, argument count and parameter types fit the
        /// arguments (a null fits any type), so overloads are told apart by their runtime types.
        /// </summary>
        static object Call(object o, string name, params object[] args)
        {
            foreach (MethodInfo m in o.GetType().GetMethods())
                if (m.Name == name && m.GetParameters().Length == args.Length &&
                    m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok))
                    return m.Invoke(o, args);
            throw new MissingMethodException(name);
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with an empty graph.
        /// </summary>
        readonly object graph = Activator.CreateInstance(T("CyStaGraph"), Activator.CreateInstance(T("CyStaDesign")));

        object Node(string name, string kind)
        {
            object node = Call(graph, "CreateNode");
            object data = Get(node, "Data");
            data.GetType().GetProperty("Extension").SetValue(data, name);
            data.GetType().GetProperty("Kind").SetValue(data, Enum.Parse(T("CyStaNodeKind"), kind));
            return node;
        }

        System.Collections.IList Paths(bool shortest)
        {
            // The node set is narrowed to the nodes that lie between the primary inputs and
            // outputs and are not output-enable nodes, and FetchSimple adds one path per input and
            // output to the list; shortest selects early arrivals.
            object report = Activator.CreateInstance(T("CyStaReport"), graph, null);
            object set = Activator.CreateInstance(T("CyStaNodeSet"), graph, Get(report, "SourcePi"), Get(report, "SinkPo"), false);
            Call(Get(set, "NodeSet"), "And", Get(report, "SetAllExceptOe"));
            // The list is built as List<CyStaPath> so that its runtime type matches FetchSimple's
            // parameter.
            var paths = (System.Collections.IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(T("CyStaPath")));
            Call(report, "FetchSimple", Get(set, "NodeSet"), Get(set, "Source"), Get(set, "Sink"), false, shortest, paths);
            return paths;
        }

        static string Describe(object path)
        {
            var names = new System.Collections.Generic.List<string>();
            foreach (object node in (System.Collections.IEnumerable)Get(path, "NodeList"))
                names.Add((string)Get(node, "Name"));
            // Arrival time is printed with one decimal in the invariant culture, so the result
            // does not depend on the machine's locale.
            return string.Join(" ", names) + " " + ((double)Get(path, "ArrivalTime")).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void AnInputToOutputPathIsTheSlowestOrTheFastestAndAnUnreachedOutputHasNone()
        {
            object pin = Node("pin", "PI"), a = Node("a", "MISC"), b = Node("b", "MISC"), c = Node("c", "MISC");
            object pout = Node("pout", "PO"), alone = Node("alone", "PO");
            // Edges take early and then late delay. Through a: early 1+2=3, late 1.5+2.5=4;
            // through b and c: early 0.5+2+1=3.5, late 1+3+1=5.
            Call(graph, "CreateEdge", pin, a, 1.0, 1.5);
            Call(graph, "CreateEdge", a, pout, 2.0, 2.5);
            Call(graph, "CreateEdge", pin, b, 0.5, 1.0);
            Call(graph, "CreateEdge", b, c, 2.0, 3.0);
            Call(graph, "CreateEdge", c, pout, 1.0, 1.0);
            // An output-enable node with no edges; the node-set filter keeps it out of any path.
            Node("oe", "OE_TURNON");

            var slowest = Paths(false);
            // The slowest path compares late arrivals: 5 through b and c beats 4 through a.
            Assert.Equal("pin b c pout 5.0", Describe(Assert.Single(slowest)));
            var fastest = Paths(true);
            // The fastest path compares early arrivals: 3 through a beats 3.5 through b and c. The
            // output "alone" has no incoming edge, so it has no path.
            Assert.Equal("pin a pout 3.0", Describe(Assert.Single(fastest)));
            Assert.DoesNotContain("alone", Describe(fastest[0]));
        }
    }
}
