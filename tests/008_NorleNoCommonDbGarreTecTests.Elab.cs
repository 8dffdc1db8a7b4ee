/*
 * Builds small designs in memory and runs the elaborator over them. A project folder gets three
 * component definitions: a Verilog gen with an output, a Verilog sink with an input, and a pair
 * implemented by a schematic. Instances of these are placed on a top schematic and joined by
 * wires, and CyFullDesign elaborates and flattens the result. Place and Wire build the schematic,
 * and ElaborateAndFlatten asserts that elaboration succeeded before it flattens. The constructor
 * creates the console application and registers the plugins before the project and the top
 * schematic are made.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Elaboration of a design of the test's own: a project whose folder holds its components'
    /// definitions, a top schematic with instances of them; CyFullDesign elaborates and flattens it.
    /// </summary>
    [Collection("serial")]
    public class P008_ElabTests : IDisposable
    {
        private readonly CyApp m_app;
        /// <summary>
        /// The folder name is fixed rather than unique: the constructor deletes and recreates it,
        /// so each test starts with only the three definitions, and Dispose leaves it in place.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "p008elab");
        private readonly LanlaToProjectPSoCExe m_project;
        private readonly CySchematic m_top;

        public P008_ElabTests()
        {
            // Points the automation override path at the assembly holding CyApp, before the app is
            // created.
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            // Registers the GarreTecFactory and CyBGElaborator plugins with the framework before
            // any project is opened.
            CyPlugin.InitializePlugins(new ICyPlugin[] { new GarreTecFactory(), new CyBGElaborator() }, new NorleNoFramework());
            if (Directory.Exists(m_dir))
            {
                Directory.Delete(m_dir, true);
            }
            Directory.CreateDirectory(m_dir);
            File.WriteAllText(Path.Combine(m_dir, "gen_v1_0.cycomp"),
                "<component name='gen_v1_0' instanceName='gen'><file type='VERILOG' name='gen.v'/><terminal name='y' direction='output'/></component>");
            File.WriteAllText(Path.Combine(m_dir, "sink_v1_0.cycomp"),
                "<component name='sink_v1_0' instanceName='sink'><file type='VERILOG' name='sink.v'/><terminal name='a' direction='input'/></component>");
            File.WriteAllText(Path.Combine(m_dir, "pair_v1_0.cycomp"),
                "<component name='pair_v1_0' instanceName='pair'><file type='SCHEMATIC' name='pair.cysch'/><terminal name='o' direction='output'/></component>");
            // The project file sits in the same folder as the .cycomp files, and its library finds
            // components there by name. A definition written or deleted later therefore changes
            // what Place and elaboration see.
            m_project = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "p.cyprj"));
            m_top = new CySchematic("Top", m_project, Path.Combine(m_dir, "Top.cysch"));
        }

        public void Dispose()
        {
            m_app.Dispose();
        }

        private CyInst Place(string compName, float x = 0, CySchematic sch = null)
        {
            sch = sch ?? m_top;
            // The master is looked up by component name in the project's library, so the
            // component's .cycomp must still be in the folder when Place is called.
            CyComponentMaster master = m_project.Library.GetComponentMaster(compName, null);
            CyInst inst = CyInst.Create(master, CyInst.CreateSymbol(master, m_project), sch, new CyEditorInstBindContext(sch));
            sch.InsertInst(inst);
            // Instances start at the origin and move only horizontally, which keeps every instance
            // on the row where Wire draws at y 60.
            inst.Shape.MoveBy(x, 0);
            return inst;
        }

        private static void Wire(CySchematic sch, float x1, float x2, string name = null)
        {
            // Wires always run horizontally at y 60. With one instance at 0 and another moved by
            // 240, the tests use the span 126 to 234 to join them.
            var wire = new CyWireShape(new PointF(x1, 60), new PointF(x2, 60), null);
            sch.InsertWire(new CyWire(wire));
            if (name != null)
            {
                // The user name is set after insertion. An unnamed wire leaves the naming of its
                // net to the elaborator, as the hierarchical test shows with pair_1_o.
                wire.SetUserName(name);
            }
        }

        private CyFlatDesign ElaborateAndFlatten()
        {
            var design = new CyFullDesign();
            // Elaboration must succeed before Flatten runs, so a failure shows up as this
            // assertion rather than inside Flatten.
            Assert.True(design.ElaborateForUnitTest(m_top).IsOk);
            design.Flatten();
            return design.FlatDesign;
        }

        /// <summary>A wire from one instance's output to another's input: two leaves and one net, named after the wire, that the output drives.</summary>
        [Fact]
        public void TwoInstancesJoinedByAWireAreOneNet()
        {
            Place("gen_v1_0");
            Place("sink_v1_0", 240);
            Wire(m_top, 126, 234, "clk");

            CyFlatDesign flat = ElaborateAndFlatten();

            // Flat instance names are each component's instanceName with a counter suffix; they
            // are sorted here so that placement order does not matter.
            Assert.Equal(new[] { "gen_1", "sink_1" }, flat.Insts.Select(i => i.Name).OrderBy(n => n));
            CyFlatSignal net = flat.GetInstByName("sink_1").GetTerminalByName("a").GetSignal();
            Assert.Equal("clk", net.Name);
            // Two terminals: gen's y and sink's a.
            Assert.Equal(2, net.TerminalCount);
            Assert.Same(flat.GetInstByName("gen_1").GetTerminalByName("y"), net.FindDriver());
        }

        /// <summary>
        /// An instance of a component drawn as a schematic (open in an editor) is replaced by what
        /// that schematic holds, named after the path; its terminal joins the net inside.
        /// </summary>
        [Fact]
        public void AHierarchicalInstanceFlattensIntoItsSchematic()
        {
            var pair = new CySchematic("pair_v1_0", m_project, Path.Combine(m_dir, "pair.cysch"));
            Place("gen_v1_0", 0, pair);
            Wire(pair, 126, 180, "o");
            CySchematicTerminal o;
            // The schematic terminal o, together with the wire named o, connects pair's symbol
            // terminal to the net inside the schematic.
            Assert.True(CySchematicTerminal.Create(pair, "o", CyTermDir.OUTPUT, CyTermType.DIGITAL, out o).IsOk);
            // Registering the in-memory schematic under its file name lets elaboration use it
            // without a pair.cysch on disk.
            CyBGElaborator.GetAppPlugin().ElabSchMgr.RegisterSchematic(pair.FileName, pair);
            Place("pair_v1_0");
            Place("sink_v1_0", 240);
            Wire(m_top, 126, 234);

            CyFlatDesign flat = ElaborateAndFlatten();

            // The hierarchy disappears in the flat design. The inner gen is named by joining
            // pair_1 and gen_1 with an underscore, and pair_1 itself is not a leaf.
            Assert.Equal(new[] { "pair_1_gen_1", "sink_1" }, flat.Insts.Select(i => i.Name).OrderBy(n => n));
            CyFlatSignal net = flat.GetInstByName("sink_1").GetTerminalByName("a").GetSignal();
            // The unnamed top wire takes the name of the net inside pair, prefixed by the instance
            // path.
            Assert.Equal("pair_1_o", net.Name);
            Assert.Same(flat.GetInstByName("pair_1_gen_1").GetTerminalByName("y"), net.FindDriver());
        }

        /// <summary>
        /// A component whose implementation is the API its customizer generates (as the installed
        /// components are) is a leaf of the flat design; one with no implementation at all is refused.
        /// </summary>
        [Fact]
        public void AnApiImplementationIsALeafAndNoImplementationIsAnError()
        {
            // The definition is written before its instance is placed, so the library sees it. Its
            // implementation='API' attribute gives it neither a Verilog nor a schematic file.
            File.WriteAllText(Path.Combine(m_dir, "api_v1_0.cycomp"),
                "<component name='api_v1_0' instanceName='api' implementation='API'><terminal name='a' direction='input'/></component>");
            Place("gen_v1_0");
            Place("api_v1_0", 240);
            Wire(m_top, 126, 234);

            CyFlatDesign flat = ElaborateAndFlatten();

            Assert.Equal(new[] { "api_1", "gen_1" }, flat.Insts.Select(i => i.Name).OrderBy(n => n));
            Assert.Same(flat.GetInstByName("gen_1").GetTerminalByName("y"),
                flat.GetInstByName("api_1").GetTerminalByName("a").GetSignal().FindDriver());

            // This definition has neither a file nor an implementation attribute.
            File.WriteAllText(Path.Combine(m_dir, "none_v1_0.cycomp"), "<component name='none_v1_0' instanceName='none'/>");
            Place("none_v1_0", 480);
            // A new design is used directly instead of ElaborateAndFlatten, because that helper
            // asserts success.
            var design = new CyFullDesign();
            Assert.True(design.ElaborateForUnitTest(m_top).IsNotOk);
            Assert.Contains(design.ElabRoot.NoticeSet.Msgs, m => m.MsgText.Contains("unable to find an implementation of 'none_v1_0'"));
        }

        /// <summary>An instance of a component the project's libraries lack: a design notice, and the elaboration goes on.</summary>
        [Fact]
        public void AnUnknownComponentIsANoticeOfItsSchematic()
        {
            Place("gen_v1_0");
            // The definition is deleted after its instance is placed, so the instance exists but
            // its component can no longer be found.
            File.Delete(Path.Combine(m_dir, "gen_v1_0.cycomp"));
            var design = new CyFullDesign();
            CyErr err = design.ElaborateForUnitTest(m_top);

            // The missing component is reported as a notice while the overall result stays ok.
            Assert.True(err.IsOk);
            Assert.Contains(design.ElabRoot.NoticeSet.Msgs, m => m.MsgText.Contains("unable to find the component 'gen_v1_0'"));
        }
    
        /// <summary>The fitter's RTL name read back as the instances it comes from: their path, the cell past them, an index.</summary>
        [Fact]
        public void AnRtlNameIsReadBackAsItsInstancePath()
        {
            var pair = new CySchematic("pair_v1_0", m_project, Path.Combine(m_dir, "pair.cysch"));
            Place("gen_v1_0", 0, pair);
            CyBGElaborator.GetAppPlugin().ElabSchMgr.RegisterSchematic(pair.FileName, pair);
            Place("pair_v1_0");
            var design = new CyFullDesign();
            Assert.True(design.ElaborateForUnitTest(m_top).IsOk);
            // The info database is built from the elaborated design alone; RTL name lookup needs
            // no flattening.
            var db = new CyElabInfoDB(design);

            int index;
            // Once the escapes are read, the string is \pair_1:gen_1:cell(3)\: two instance names,
            // then a cell name, then an index in parentheses.
            var path = db.CreateElabPathInfo("\\pair_1:gen_1:cell(3)\\", true, out index);

            // There is one entry per instance on the path: the first for pair_1 and the second for
            // gen_1 inside it, whose InstPath joins to pair_1_gen_1.
            Assert.Equal(new[] { "pair_1", "pair_1_gen_1" }, path.Select(p => string.Join("_", p.InstPath)));
            Assert.Equal("gen_v1_0", path[1].BlockName);
            Assert.Equal("cell", path[1].RtlNameSuffix);
            Assert.Equal(3, index);
            // This is the reverse direction: the second entry's GUID path gives back the
            // colon-separated instance names.
            Assert.Equal("pair_1:gen_1", db.GetPartialRtlName(path[1].InstGuidPath));
        }

        /// <summary>What the IDE's elaborator gives its clients when a project changes: its top design (open in an editor) elaborated and flattened.</summary>
        [Fact]
        public void TheElaboratorRunsItsClientsWithTheNewResult()
        {
            Place("gen_v1_0");
            Place("sink_v1_0", 240);
            // SomethingChanged elaborates the project's top component, so the top file is set and
            // the in-memory schematic is registered before the call.
            m_project.SetTopComponentFile(CyComponentRepTypeEnum.SCHEMATIC, m_top.FileName);
            CyBGElaborator elaborator = CyBGElaborator.GetAppPlugin();
            elaborator.ElabSchMgr.RegisterSchematic(m_top.FileName, m_top);
            var client = new Client();
            elaborator.AddClient(client);

            // The assertions follow directly after this call, so the test relies on the client
            // having been run by the time it returns.
            elaborator.SomethingChanged(m_project);

            Assert.Same(m_project, client.Info.Project);
            Assert.Equal(new[] { "gen_1", "sink_1" }, client.Info.Design.FlatDesign.Insts.Select(i => i.Name).OrderBy(n => n));
        }

        private class Client : ICyBGElabClient
        {
            /// <summary>
            /// Holds the last result passed to Run; it stays null until the elaborator calls Run.
            /// </summary>
            public CyElabInfo Info;

            public void Run(CyElabInfo eInfo)
            {
                Info = eInfo;
            }

            public bool UnhookOnWkspClose
            {
                get { return true; }
            }
        }
    }
}
