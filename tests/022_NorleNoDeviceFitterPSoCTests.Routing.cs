using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The UDB array device of the test's own (P022_UdbArrayDevice) with what the digital router's architecture is
    /// built from: a DSI row above the array and one below, the eight digital clocks, the clock block on the DSI
    /// (its first divider's output on the top row's pin 0), sixteen DMA termin lines that reach nothing, a die of its
    /// own; its routing architecture file is the one the fitter's architecture generator writes (-.fftsjr=generate).
    /// </summary>
    public class P022_RoutedDevice : P022_UdbArrayDevice, ICyDcDevice, ICyDcHardwareDie
    {
        public P022_RoutedDevice(string dir) : base(Path.Combine(dir, "analog.xml"))
        {
            UsesTopDSIRow = UsesBottomDSIRow = true;
            NumDigitalClocks = 8;
            TerminDSIMap = new CyDSILocation[16];
            TerminLocations = new CyPair<string, string>[16];
            DsiLocationMap[new CyDSILocation(0, CyDSILocation.DSISide.TOP, 0)] =
                new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("Clock<0>", "dclk<0>") };
            DigitalRouteArchFile = Path.Combine(dir, "route_arch.xml");
        }
        public new ICyDcHardwareDie HardwareDie { get { return this; } }
        public ICyDcHardwareArchitecture HardwareArchitecture { get { return null; } }
        public string ArchMemberName { get { return Name; } }
        public CyDcSiliconRev GetReverseSiliconRevMapping(int value) { return CyDcSiliconRev.Unknown; }
        public IEnumerable<CyDcSiliconRev> SiliconRevisions { get { return new CyDcSiliconRev[0]; } }
        public int GetSiliconRevMapping(CyDcSiliconRev revision) { return -1; }
        public IEnumerable<ICyDcDevice> GetDevices() { return new[] { this }; }
        public IList<CyDcProcessor> AllProcessors { get { return UsableProcessors; } }
        public CyDcProcessorType ProcessorType { get { return default(CyDcProcessorType); } }
    }

    /// <summary>
    /// Issue 25: digital routing. The fitter's run (CyP3Fit.Run) parses and maps a netlist of the test's own on the
    /// test's device, its architecture generator writing the routing architecture (-.fftsjr=generate); then its place
    /// and route phases run as its phase loop runs them (PlaceDesign, RouteDesign): the router's inputs are written and
    /// the router (bin/sjrouter.exe) is run on them.
    /// </summary>
    [Collection("serial")]
    public class P022_DigitalRoutingTests : P022_FitterRunFixture<P022_RoutedDevice>
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic;

        public P022_DigitalRoutingTests()
            : base("p022-route", dir => new P022_RoutedDevice(dir), true)
        {
        }

        /// <summary>Maps the netlist (writing the routing architecture first when asked), places and routes it; the route phase's result.</summary>
        CyErr MapPlaceAndRoute(string netlist, bool generateArch, out object chip)
        {
            File.WriteAllText(Path.Combine(m_dir, "design.vh2"), netlist);
            var args = new List<string> { "-d", m_device.PartNumber, "design.vh2", "-.fftnoprj", "-.fftnosave", "-.fftstop=map" };
            if (generateArch)
                args.Add("-.fftsjr=generate");
            var options = new CyOptions(args.ToArray(), m_device.PartNumber, "");
            using (var rpt = new NorleNo.Device.FitLib.Tools.CyReportFile(options.ReportFileName))
            {
                rpt.StartReporting(false);
                var buildItems = new CyPathDictionary<NorleNo.Common.ProjMgmt.Model.CyBuildItem>(m_dir, new NorleNo.Common.ProjMgmt.Model.CyBuildItemConverter());
                var fit = new NorleNo.Device.FitterPSoC.CyP3Fit(options, rpt, null, new P033_Catalog(m_device), buildItems);
                CyErr err = fit.Run();
                Assert.True(err.IsOk, err.Message);
                err = (CyErr)fit.GetType().GetMethod("PlaceDesign", Any).Invoke(fit, null);
                Assert.True(err.IsOk, err.Message);
                chip = fit.GetType().GetProperty("Chip", Any).GetValue(fit);
                object cache = fit.GetType().GetField("m_staFileCache", Any).GetValue(fit);
                return (CyErr)fit.GetType().GetMethod("RouteDesign", Any).Invoke(fit, new[] { cache });
            }
        }

        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
        }

        [Fact]
        public void APlacedDesignIsRoutedOnTheDevicesArchitectureAndOneItCannotCarryFailsInTheRouter()
        {
            // a control register's bit 1 enables two flip-flops (on the bus clock) in a ring into a status register
            const string netlist = "module design;\nwire c0; wire c1; wire q1; wire q2;\n" +
                "cy_psoc3_control Ctl (.clock(), .reset(), .control({, , , , , , c1, c0}));\n" +
                "cy_dsrffe ff1 (.d(c0), .s(), .r(), .e(), .clk(c1), .q(q1));\n" +
                "cy_dsrffe ff2 (.d(q1), .s(), .r(), .e(), .clk(c1), .q(q2));\n" +
                "cy_psoc3_status St (.status({, , , , , , q2, q1}), .clock(), .reset());\nendmodule\n";
            object chip;
            CyErr err = MapPlaceAndRoute(netlist, true, out chip);
            Assert.True(err.IsOk, err.Message + string.Join("\n", m_messages));
            Assert.Contains("Routing successful.", File.ReadAllText(Path.Combine(m_dir, "design.rpt")));
            Assert.DoesNotContain(m_messages, m => m.StartsWith("Error"));   // the route reader met no switch it lacks

            // the architecture the generator wrote: the UDBs by row and column, their PLDs and cells by index
            string arch = File.ReadAllText(m_device.DigitalRouteArchFile);
            Assert.Contains("<architecture name=\"TEST\" top=\"udbarray\">", arch);
            Assert.Contains("<inst name=\"udb@[UDB=(1,1)]\" type=\"udb\" x=\"160\" y=\"384\" flip=\"false\" row=\"1\" col=\"1\" idx=\"-1\">", arch);
            Assert.Contains("<inst name=\"pld1\" type=\"pld\" x=\"32\" y=\"0\" flip=\"false\" row=\"-1\" col=\"-1\" idx=\"1\">", arch);

            // the router's route: each net from its driver to its loads; the flip-flops share a PLD of the UDB the
            // placer chose (the placement file's "q1" row col pld macrocell)
            string[] at = File.ReadAllLines(Path.Combine(m_dir, "TopDesign.pco")).Single(l => l.StartsWith("set_location \"q1\"")).Split(' ');
            string udb = string.Format("udb@[UDB=({0},{1})]", at[2], at[3]), pld = udb + ":pld" + at[4];
            string route = File.ReadAllText(Path.Combine(m_dir, "TopDesign.route"));
            foreach (string net in new[] { "ClockBlock_BUS_CLK", "c0", "c1", "q1", "q2" })
                Assert.Contains("net " + net + "\n", route);
            Assert.Contains("net ClockBlock_BUS_CLK\nterm clockblockcell.clk_bus_glb\n", route);
            Assert.Contains("net c0\nterm " + udb + ":controlcell.control_0\n", route);
            Assert.Matches("switch :" + System.Text.RegularExpressions.Regex.Escape(pld) + @":input_permute\.input_\d+\nterm " +
                System.Text.RegularExpressions.Regex.Escape(pld) + @":mc\d\.main_0\n", route);
            Assert.Contains("term " + udb + ":statuscell.status_1\nend q2", route);

            // the route reader took it into the chip: the PLD's inputs carry the control bit and the first flip-flop
            object lab = Call(Call(chip, "GetUdbAt", int.Parse(at[2]), int.Parse(at[3])), "GetLabAt", int.Parse(at[4]));
            var inputs = Enumerable.Range(0, 12).Select(i => ((CyBox)lab).GetOwnedJackAt(i).Signal).Where(sig => sig != null).Select(sig => sig.Name.ToString());
            Assert.Equal(new[] { "c0", "q1" }, inputs.OrderBy(n => n));

            // a device whose UDB channels have no switches cannot carry a net from one cell to another: the router
            // routes what it can and fails (11), and the fitter reports it
            File.WriteAllText(m_device.DigitalRouteArchFile, System.Text.RegularExpressions.Regex.Replace(arch,
                "(<blocktype name=\"hc\".*?)(</blocktype>)", m => System.Text.RegularExpressions.Regex.Replace(m.Groups[1].Value, "<switch [^>]*/>", "") + m.Groups[2].Value,
                System.Text.RegularExpressions.RegexOptions.Singleline));
            m_messages.Clear();
            err = MapPlaceAndRoute(netlist, false, out chip);
            Assert.Equal("Routing Failed (11)", err.Message);
            Assert.Contains(m_messages, m => m.Contains("Error routing design: Routing Failed (11)"));
            Assert.Contains(m_messages, m => m.Contains("sjrouter: cannot route c0: no free path reaches"));
            Assert.Contains("net ClockBlock_BUS_CLK\n", File.ReadAllText(Path.Combine(m_dir, "TopDesign.route")));
        }
    }
}
