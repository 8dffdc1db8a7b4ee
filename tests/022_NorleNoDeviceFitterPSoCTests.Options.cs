/*
 * Tests the fitter front end's option parsing and the VH2 netlist writer. CyDsOptions.Create
 * parses a command line into start, stop and skipped phases, and CreateFromProject builds the
 * synthesis argument list and output paths from a project. The netlist tests reach internal types
 * by reflection. Gen and Port are loaded once by assembly-qualified name, Call invokes the public
 * static string helpers, and the last test drives one writer instance through a Begin/End call
 * order that yields an entity followed by its architecture.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The fitter front end's command line (CyDsOptions over 062's CyFitterOptions): the phases it runs and
    /// the arguments it hands synthesis and fitting (059's CyOptions).</summary>
    [Collection("serial")]
    public class P022_FrontEndOptionsTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own console app, which Dispose releases.
        /// </summary>
        readonly CyApp m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);

        public void Dispose() { m_app.Dispose(); }

        [Fact]
        public void PhasesAreReadAndWhatFollowsTwoDashesGoesToSynthesis()
        {
            CyDsOptions o;
            // Everything after "--" is for synthesis, not for the front end. Phase names are
            // accepted in either case ("warp", "FITTER").
            Assert.True(CyDsOptions.Create(TextWriter.Null, new[] { "-.fdsstart=warp", "-.fdsstop=FITTER", "-.fdsskip=hdlgen,clean",
                "-p", "d.cyprj", "--", "-.fdspsoc4=arch.cysch", "-dCY8C4245" }, out o, false));
            Assert.Equal(SellaNiaPhase.WARP, o.StartPhase);
            Assert.Equal(SellaNiaPhase.FITTER, o.StopPhase);
            // The skip list is comma separated: "hdlgen,clean" marks CLEAN as skipped and leaves
            // FITTER run.
            Assert.True(o.IsSkippedPhase(SellaNiaPhase.CLEAN) && !o.IsSkippedPhase(SellaNiaPhase.FITTER));

            // A skip list naming "place" makes Create return false.
            Assert.False(CyDsOptions.Create(TextWriter.Null, new[] { "-.fdsskip=place", "-p", "d.cyprj" }, out o, false));
        }

        [Fact]
        public void SynthesisGetsTheProjectTheDeviceAndTheVerilogFile()
        {
            // The directory is never created; CreateFromProject only composes paths under it.
            string dir = Path.Combine(Path.GetTempPath(), "p022_options");
            var prj = new LanlaToProjectPSoCExe(Path.Combine(dir, "Design01.cyprj")) { SelectedDevice = new P008_Device() };
            CyDsOptions o = CyDsOptions.CreateFromProject(prj, SellaNiaPhase.HDLGEN, SellaNiaPhase.CLEAN, new SellaNiaPhase[0],
                new[] { "-.fftnoverify" }, dir);
            // The caller's extra arguments come first, followed by -ya, the project's canonical
            // name, -d with the device's name, the Verilog file named after the project, and
            // -verilog.
            Assert.Equal(new[] { "-.fftnoverify", "-ya", "-.fftprj=" + prj.CanonicalName, "-d", "CY8C4125",
                Path.Combine(dir, "Design01.v"), "-verilog" }, o.WarpFitOptions.WarpArguments);
            Assert.Equal("CY8C4125", o.WarpFitOptions.DeviceName);
            Assert.Equal(Path.Combine(dir, "Design01.rpt"), o.WarpFitOptions.ReportFileName);
            Assert.Equal(Path.Combine(dir, "Design01.vh2"), o.VH2File);

            // A "-d" among the extra arguments overrides the project's device: "-dOTHER" yields
            // DeviceName "OTHER".
            o = CyDsOptions.CreateFromProject(prj, SellaNiaPhase.HDLGEN, SellaNiaPhase.CLEAN, new SellaNiaPhase[0], new[] { "-dOTHER" }, dir);
            Assert.Equal("OTHER", o.WarpFitOptions.DeviceName);
        }
    }

    /// <summary>The VH2 netlist writer the placer, router and timing tool are handed their netlist with (internal:
    /// called as its callers do, through reflection).</summary>
    public class P022_Vh2NetlistTests
    {
        /// <summary>
        /// Passing true makes a missing type throw during static initialization, which fails every
        /// test in the class.
        /// </summary>
        static readonly Type Gen = Type.GetType("NorleNo.Device.FitterPSoC.Common.Placer.CyPkVh2Gen, NorleNo.Device.FitterPSoC", true);
        static readonly Type Port = Type.GetType("NorleNo.Device.FitterPSoC.Common.Placer.CyPkVh2Port, NorleNo.Device.FitterPSoC", true);

        static string Call(string name, params object[] args)
        {
            return (string)Gen.GetMethod(name, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
        }

        [Fact]
        public void NamesThatAreNoBasicIdentifierAreEscapedAndComeBack()
        {
            // A basic identifier comes back unchanged.
            Assert.Equal("Net_12", Call("EscapeIdentifier", "Net_12"));
            // Each of these names is wrapped in backslashes, and TryUnescape must return the
            // original text.
            foreach (string name in new[] { "signal", "a.b[0]", "x__y", "_n", @"c\d" })
            {
                string id = Call("EscapeIdentifier", name);
                Assert.True(id.StartsWith(@"\") && id.EndsWith(@"\"), id);
                Assert.Equal(name, Call("TryUnescape", id));
            }
            // Appending to an escaped identifier puts the suffix inside the closing backslash.
            Assert.Equal(@"\a.b__sig\", Call("AppendIdentifier", @"\a.b\", "__sig"));
            // Text without backslashes passes through TryUnescape unchanged.
            Assert.Equal("plain", Call("TryUnescape", "plain"));
        }

        [Fact]
        public void ValuesAreWrittenAsTheirLiterals()
        {
            Assert.Equal("true", Call("FormatLit", (object)true));
            Assert.Equal("-7", Call("FormatLit", (object)(short)-7));
            // Doubles keep a decimal point, and strings are quoted with each embedded quote
            // doubled.
            Assert.Equal("3.0", Call("FormatLit", (object)3.0));
            Assert.Equal("\"say \"\"hi\"\"\"", Call("FormatLit", (object)"say \"hi\""));
            // 0x15 is binary 10101; with width 4 only the low four bits, "0101", are written.
            Assert.Equal("\"0101\"", Call("FormatBitString", 0x15UL, 4));
        }

        [Fact]
        public void ADesignIsAnEntityAndAnArchitectureOfInstances()
        {
            var text = new StringWriter();
            object gen = Activator.CreateInstance(Gen, text);
            Func<string, NorleNo.Common.Db.DeviceDb.Arch.CyDirection, object> port =
                (n, d) => Activator.CreateInstance(Port, n, d, "std_ulogic");
            // Port cannot be named at compile time, so List<Port> is built with MakeGenericType
            // and filled through the non-generic IList.
            var ports = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(Port));
            ports.Add(port("a", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INPUT));
            ports.Add(port("y", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUTPUT));
            Action<string, object[]> call = (m, a) => Gen.GetMethod(m).Invoke(gen, a);
            call("BeginEntity", new object[] { "top", ports });
            call("EndEntity", new object[] { "top" });
            call("BeginArchitecture", new object[] { "__DEFAULT__", "top" });
            call("WriteSignal", new object[] { "n1", "std_ulogic" });
            call("Begin", new object[0]);
            call("WriteInstance", new object[] { "mc0", "macrocell", new[] { new KeyValuePair<string, string>("eqn", "\"a\"") },
                new[] { new KeyValuePair<string, string>("d", "a"), new KeyValuePair<string, string>("q", "y") } });
            call("EndArchitecture", new object[] { "__DEFAULT__" });
            // Only the last port line ends with ");", and GENERIC MAP precedes PORT MAP. The
            // output is compared line by line after trailing whitespace is trimmed.
            Assert.Equal(new[] {
                "ENTITY top IS", "    PORT (", "        a : IN std_ulogic;", "        y : OUT std_ulogic);", "END top;",
                "ARCHITECTURE __DEFAULT__ OF top IS", "    SIGNAL n1 : std_ulogic;", "BEGIN", "    mc0: macrocell",
                "        GENERIC MAP (eqn => \"a\")", "        PORT MAP (d => a, q => y);", "END __DEFAULT__;" },
                text.ToString().TrimEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None));
        }
    }
}
