/*
 * Exercises the fitter's option parsing, its report file, and the files exchanged with external
 * tools. CyOptions is checked for module options, sources and derived file names, and
 * CyFitterOptions for its accept or reject result. CyReportFile and CyBookmarkWriter are checked
 * for truncate or append and nested sections. The tests parse make dependencies, write a routing
 * architecture as XML, and parse a router output file. Logic minimization and complement go
 * through the external espresso program.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.Router;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The fitter's command line (059's CyOptions, which the mapper, placer and router ask) and the fitter
    /// program's (062's CyFitterOptions, which 022's and 033's front ends read).</summary>
    public class P062_FitterOptionsTests
    {
        /// <summary>
        /// A module option whose command-line spelling is "-.f" plus the module "ft" plus its name,
        /// for example "-.fftsjrtest".
        /// </summary>
        class Opt : CyOptions.CustomOption
        {
            public Opt(string arg) : base("ft", arg, "test", string.Empty) { }
        }

        /// <summary>
        /// Unset is never given on the command line, so it shows the result for an absent option.
        /// </summary>
        static readonly Opt Sjr = new Opt("sjrtest"), NoVerify = new Opt("noverifytest"), Unset = new Opt("unsettest");

        [Fact]
        public void AModuleOptionGivesItsLastValueAndASwitchGivesAnEmptyOne()
        {
            // sjrtest is given twice, and "con" comes after "a", so the later value wins.
            // noverifytest has no "=" and acts as a switch.
            var o = new CyOptions(new[] { "-.fftsjrtest=a", "-.fftnoverifytest", "-.fftsjrtest=con", "d.vh2" }, "dev", "");
            Assert.Equal("con", o.GetCustomArgValue(Sjr));
            // GetModuleArg takes the module and the name prefix including "=" and returns the same
            // last value.
            Assert.Equal("con", o.GetModuleArg("ft", "sjrtest="));
            Assert.True(o.IsCustomArgSet(NoVerify));
            // A switch that is present yields an empty string, while an absent option yields null,
            // so callers can tell the two apart.
            Assert.Equal(string.Empty, o.GetCustomArgValue(NoVerify));
            Assert.False(o.IsCustomArgSet(Unset));
            Assert.Null(o.GetCustomArgValue(Unset));
            Assert.Contains("-.fftsjrtest", CyOptions.CustomOption.AllOptionsHelp());
        }

        [Fact]
        public void TheDeviceAndTheDesignsFilesComeFromTheArguments()
        {
            // "-d" takes the next argument as the device. The .v and .vh2 files are kept as
            // sources in order.
            var o = new CyOptions(new[] { "-ya", "-d", "CY8C4245", "top.v", "top.vh2", "-verilog", "-v5" }, "default", "work");
            Assert.Equal("CY8C4245", o.DeviceName);
            Assert.Equal(new[] { "top.v", "top.vh2" }, o.SourceFiles);
            // The report and fit file names use the base name "top" from the sources, placed in
            // the working directory "work".
            Assert.Equal(Path.Combine("work", "top.rpt"), o.ReportFileName);
            Assert.Equal(Path.Combine("work", "top.cyfit"), o.FitterDataFileName);
            // "-v5" raises verbosity to at least level 5.
            Assert.True(o.VerboseLevel >= CyOptions.CyVerboseLevel.Level5);

            // With no source file there is no base name, so the derived file names stay null and
            // the device falls back to the default passed in.
            var bare = new CyOptions(new[] { "-q" }, "default", "");
            Assert.Equal("default", bare.DeviceName);
            Assert.Null(bare.BaseFileName);
            Assert.Null(bare.ReportFileName);
        }

        [Fact]
        public void TheFitterProgramNeedsAProjectAndStopsAtHelpOrAnUnknownArgument()
        {
            CyFitterOptions o;
            var output = new StringWriter();
            // "-.fftprj=" gives the project, "-w" the working directory and "-%c" keeps temp
            // files. A project makes Create return true and allow processing.
            Assert.True(CyFitterOptions.Create(output, new[] { "-.fftprj=a/b.cyprj", "-w", "out", "-%c" }, out o));
            Assert.Equal("a/b.cyprj", o.ProjectFile);
            Assert.Equal("out", o.WorkingDir);
            Assert.True(o.AllowProcessing && o.PreserveTempFiles);

            // Help prints usage to the writer and returns false, so the caller stops without
            // processing.
            Assert.False(CyFitterOptions.Create(output, new[] { "-h" }, out o));
            Assert.False(o.AllowProcessing);
            Assert.Contains("-p <project file>", output.ToString());
            // With no project, Create also returns false. An unknown flag fails too, even after a
            // valid "-p", and is named in the output.
            Assert.False(CyFitterOptions.Create(output, new string[0], out o));
            Assert.False(CyFitterOptions.Create(output, new[] { "-p", "b.cyprj", "-x" }, out o));
            Assert.Contains("Unknown argument '-x'", output.ToString());
        }
    }

    /// <summary>The report file's sections, and the dependencies synthesis leaves.</summary>
    public class P062_ReportTests
    {
        [Fact]
        public void AReportStartsAnewOrGoesOnAndItsSectionsNest()
        {
            string file = Path.Combine(Path.GetTempPath(), "p062_report.rpt");
            using (var rpt = new CyReportFile(file))
            {
                // With false the report starts anew; the second report below passes true and
                // appends to this content.
                rpt.StartReporting(false);
                var bw = new CyBookmarkWriter(rpt.ReportFileStream);
                bw.WriteStart("Outer");
                // The null and "" arguments write no attributes, while the icon and the final flag
                // here produce icon="PLD" and collapsed="true".
                bw.WriteStart("Inner", null, CyBookmarkWriter.Icon.PLD, "", false);
                bw.WriteEnd();
                bw.WriteEnd();
                // This third WriteEnd has no open section left, and the expected file shows it
                // writes nothing.
                bw.WriteEnd();
            }
            using (var rpt = new CyReportFile(file))
            {
                rpt.StartReporting(true);
                // 1500 ms is printed as "1s.500ms" after the phase name.
                CyFitter.PrintTime(rpt, TimeSpan.FromMilliseconds(1500), "Fitter");
            }
            Assert.Equal(new[] { "<bookmark name=\"Outer\">", "<bookmark name=\"Inner\" icon=\"PLD\" collapsed=\"true\">",
                "</bookmark>", "</bookmark>", "Fitter phase: Elapsed time ==> 1s.500ms" }, File.ReadAllLines(file));
            using (var rpt = new CyReportFile(file))
                rpt.StartReporting(false);
            Assert.Equal(0, new FileInfo(file).Length);
        }

        [Fact]
        public void SynthesisDependenciesAreTheFilesOfTheMakeRules()
        {
            string file = Path.Combine(Path.GetTempPath(), "p062_cywarpdeps.mak");
            // A trailing backslash continues a rule onto the next line. Targets before ':' are
            // dropped and lib/a.v, listed twice, appears once in first-seen order.
            File.WriteAllText(file, "top.vh2: top.v \\\n lib/a.v\nother: lib/a.v b.v\n");
            Assert.Equal(new[] { "top.v", "lib/a.v", "b.v" }, CyWarpRunner.ReadDependencies(file));
            // A missing file gives an empty list, not an error.
            Assert.Empty(CyWarpRunner.ReadDependencies(file + ".none"));
        }
    }

    /// <summary>The routing architecture the fitter writes for the router, and the route file the router writes back.</summary>
    public class P062_RouterFilesTests
    {
        [Fact]
        public void TheArchitectureListsInnerBlockTypesFirstWithTheirWiresAndSwitches()
        {
            var arch = new CySjArch("die");
            var sb = arch.CreateBlockType("swbox");
            sb.Width = 4;
            sb.Height = 8;
            // The last argument is the side. The right port reports X = 4, the block's width, so
            // side 2 is the right edge.
            var left = sb.CreatePortOnSide("l", CyDirection.INOUT, 0);
            var right = sb.CreatePortOnSide("r", CyDirection.INOUT, 2);
            left.Net = sb.CreateNet("a");
            right.Net = sb.CreateNet("b");
            var wire = sb.CreateWire("h0", 0, 3, 4, 3);
            // Adding the wire to net "a" makes it one of that net's terminals next to the port.
            wire.AddNet(0, left.Net);
            // A bidirectional switch becomes a pair: First runs from the left net to the right
            // one, and the XML writes them as seg_f and seg_b.
            var pair = sb.CreateBidirSwitch("seg", left.Net, right.Net, true, 2, 3, 0.5);
            Assert.Equal(new ICySjNetAcceptor[] { wire }, left.Net.Terminals.Where(t => !(t is CySjPort)));
            Assert.Equal(4, right.X);
            Assert.Same(right.Net, pair.First.To);
            var chip = arch.CreateBlockType("chip");
            chip.CreateInst("sb0", sb);
            arch.Top = chip;
            string file = Path.Combine(Path.GetTempPath(), "p062_route_arch.xml");
            Assert.True(arch.Generate(file).IsOk);

            var types = XDocument.Load(file).Root.Elements("blocktype").ToList();
            // swbox is written before chip because chip instances it, so a type is defined before
            // it is used.
            Assert.Equal(new[] { "swbox", "chip" }, types.Select(t => (string)t.Attribute("name")));
            Assert.Equal(new[] { "seg_f", "seg_b" }, types[0].Elements("switch").Select(s => (string)s.Attribute("name")));
            Assert.Equal("sb0", (string)types[1].Element("inst").Attribute("name"));
        }

        [Fact]
        public void TheRouteFileGivesEachNetItsDriverSwitchesAndLoads()
        {
            string file = Path.Combine(Path.GetTempPath(), "p062_design.route");
            // The net's first term is its driver. The IStub line does not become a switch, and the
            // Stub switch line joins two wire paths with "==>".
            File.WriteAllText(file, "net \"Net_1\"\nterm udb(0,0):pld0.mc0_out\nswitch IStub-x\n" +
                "switch Stub-hvswitch(0,1):left.h3==>Stub-udbswitch(1,1).v2\nterm ioport2:pin1.in\nend Net_1\n");
            CySjRouterOutput output;
            Assert.True(CySjRouterOutput.ParseOutputFile(file, out output).IsOk);
            CySjRoutedNet net = output.RoutedNets.Single();
            Assert.Equal("Net_1", net.Name);
            Assert.Equal("mc0_out", net.Driver.Name);
            // In a term, ':' and '.' split the instance path, and the last part is the pin name,
            // here mc0_out under udb(0,0) and pld0.
            Assert.Equal(new[] { "udb(0,0)", "pld0" }, net.Driver.InstancePath);
            Assert.Equal(CyDirection.INPUT, net.Terminals.Last().Direction);
            CySjRoutedSwitch sw = net.Switches.Single();
            // The "Stub-" prefix is removed, and the path and final wire are split the same way as
            // in terms.
            Assert.Equal(new[] { "hvswitch(0,1)", "left" }, sw.FromPath);
            Assert.Equal("h3", sw.From);
            Assert.Equal(new[] { "udbswitch(1,1)" }, sw.ToPath);
            Assert.Equal("v2", sw.To);

            File.WriteAllText(file, "net a\nnet b\n");
            // A net opened while another is still open is an error.
            Assert.False(CySjRouterOutput.ParseOutputFile(file, out output).IsOk);
            File.WriteAllText(file, "net a\nterm x\n");
            // A file that ends before a net's "end" line gives an "Unclosed" error.
            Assert.Contains("Unclosed", CySjRouterOutput.ParseOutputFile(file, out output).Message);
        }
    }

    /// <summary>The mapper's logic minimization (059's CyEspressoInterface over the espresso program in warp/bin).</summary>
    public class P062_EspressoTests
    {
        [Fact]
        public void AnEquationComesBackMinimizedOrComplemented()
        {
            var a = new CySignal("a", CySignalType.DIGITAL, 1);
            var b = new CySignal("b", CySignalType.DIGITAL, 2);
            var c = new CySignal("c", CySignalType.DIGITAL, 3);
            var mgr = new CyEqnMgr();
            CyEqn f = mgr.Create();
            foreach (var lits in new[] { new[] { a, b }, new[] { a, b, c }, new[] { a, c } })
            {
                CyPterm t = mgr.PtermMgr.Create();
                t.Insert(lits[0], CyPolarity.POSITIVE);
                // Each term is a with b negated, or a with c. Only b is ever inserted as negative
                // in the second slot.
                t.Insert(lits[1], lits[1] == b ? CyPolarity.NEGATIVE : CyPolarity.POSITIVE);
                if (lits.Length > 2) t.Insert(lits[2], CyPolarity.NEGATIVE);
                // A term is frozen before it is added to the equation.
                f.Insert(t.Freeze());
            }
            // The espresso program is looked up in warp/bin, one level above the test binary's
            // directory.
            var espresso = new CyEspressoInterface(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "warp", "bin"));
            espresso.StartConnection();
            CyEqn min = espresso.OptimizeEqn(f);      // a b' + a b' c' + a c = a b' + a c
            CyEqn inv = espresso.InvertEqn(f);        // a' + b c'
            espresso.EndConnection();
            // Terms are sorted because espresso's output order is not part of the check. The term
            // a b' c' is absorbed by a b'.
            Assert.Equal(new[] { "a+,b-", "a+,c+" }, min.Pterms.Select(Lits).OrderBy(x => x));
            Assert.Equal(new[] { "a-", "b+,c-" }, inv.Pterms.Select(Lits).OrderBy(x => x));
            // The constant one comes back still one.
            Assert.True(espresso.OptimizeEqn(mgr.One).IsOne);
        }

        /// <summary>
        /// Gives a term as sorted "name+" or "name-" literals, so it can be compared regardless of
        /// literal order.
        /// </summary>
        static string Lits(CyPterm t)
        {
            return string.Join(",", t.Signals.OrderBy(s => (string)s.Name)
                .Select(s => (string)s.Name + (t.GetPolarity(s) == CyPolarity.NEGATIVE ? "-" : "+")));
        }
    }
}
