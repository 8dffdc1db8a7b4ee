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
    class P022_RoutedDevice : P022_UdbArrayDevice, ICyDcDevice, ICyDcHardwareDie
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
    public class P022_DigitalRoutingTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic;
        readonly CyApp m_app;
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "p022-route-" + Guid.NewGuid().ToString("N"));
        readonly string m_cwd = Environment.CurrentDirectory;
        readonly P022_RoutedDevice m_device;
        readonly NorleNo.Device.FitLib.DesignWideResources.CyResourceFactory m_factory;
        readonly List<string> m_messages = new List<string>();

        public P022_DigitalRoutingTests()
        {
            // the install folder is the build's, whose bin/ holds the router
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            Directory.CreateDirectory(m_dir);
            Environment.CurrentDirectory = m_dir;
            m_device = new P022_RoutedDevice(m_dir);
            m_factory = (NorleNo.Device.FitLib.DesignWideResources.CyResourceFactory)Activator.CreateInstance(
                Type.GetType("NorleNo.Device.FitterPSoC.P35.DesignWideResources.CyP35ResourceFactory, NorleNo.Device.FitterPSoC", true),
                new NorleNo.Framework.NorleNoFramework());
            m_factory.SupportedDevices = d => d == m_device;
            CyDWRMgr.ResourceFactories.Add(m_factory);
            CyApp.CurrentMsgMgr.AddUnattenedDisplay(new P022_MessageLines { Written = m_messages });
        }

        public void Dispose()
        {
            CyDWRMgr.ResourceFactories.Remove(m_factory);
            Environment.CurrentDirectory = m_cwd;
            m_app.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>Maps the netlist, places and routes it; the route phase's result.</summary>
        CyErr MapPlaceAndRoute(string netlist, bool route)
        {
            File.WriteAllText(Path.Combine(m_dir, "design.vh2"), netlist);
            var options = new CyOptions(new[] { "-d", m_device.PartNumber, "design.vh2", "-.fftnoprj", "-.fftstop=map", "-.fftsjr=generate" }, m_device.PartNumber, "");
            using (var rpt = new NorleNo.Device.FitLib.Tools.CyReportFile(options.ReportFileName))
            {
                rpt.StartReporting(false);
                var buildItems = new CyPathDictionary<NorleNo.Common.ProjMgmt.Model.CyBuildItem>(m_dir, new NorleNo.Common.ProjMgmt.Model.CyBuildItemConverter());
                var fit = new NorleNo.Device.FitterPSoC.CyP3Fit(options, rpt, null, new P033_Catalog(m_device), buildItems);
                CyErr err = fit.Run();
                Assert.True(err.IsOk, err.Message);
                err = (CyErr)fit.GetType().GetMethod("PlaceDesign", Any).Invoke(fit, null);
                Assert.True(err.IsOk, err.Message);
                object cache = fit.GetType().GetField("m_staFileCache", Any).GetValue(fit);
                if (!route) return CyErr.Ok;
                return (CyErr)fit.GetType().GetMethod("RouteDesign", Any).Invoke(fit, new[] { cache });
            }
        }

        [Fact]
        public void TheArchitectureGeneratorDescribesTheDevicesUdbArrayForTheRouter()
        {
            // a control register's bit 1 enables two flip-flops (on the bus clock) in a ring into a status register
            CyErr err = MapPlaceAndRoute("module design;\nwire c0; wire c1; wire q1; wire q2;\n" +
                "cy_psoc3_control Ctl (.clock(), .reset(), .control({, , , , , , c1, c0}));\n" +
                "cy_dsrffe ff1 (.d(c0), .s(), .r(), .e(), .clk(c1), .q(q1));\n" +
                "cy_dsrffe ff2 (.d(q1), .s(), .r(), .e(), .clk(c1), .q(q2));\n" +
                "cy_psoc3_status St (.status({, , , , , , q2, q1}), .clock(), .reset());\nendmodule\n", false);
            Assert.True(err.IsOk, err.Message);
            string arch = File.ReadAllText(Path.Combine(m_dir, "route_arch.xml"));
            Assert.Contains("<architecture name=\"TEST\" top=\"udbarray\">", arch);
            // each UDB at its row and column, its PLDs and cells by index, the DSI rows' switches, the clock block
            for (int row = 0; row < 2; row++)
                for (int col = 0; col < 2; col++)
                    Assert.Contains(string.Format("<inst name=\"udb[UDB=({0},{1})]\" type=\"udb\" x=\"{2}\" y=\"{3}\" flip=\"{4}\" row=\"{0}\" col=\"{1}\" idx=\"-1\">",
                        row, col, 160 * col, 96 + 288 * row, row == 0 ? "true" : "false"), arch);
            Assert.Contains("<inst name=\"pld1\" type=\"pld\" x=\"32\" y=\"0\" flip=\"false\" row=\"-1\" col=\"-1\" idx=\"1\">", arch);
            Assert.Contains("<inst name=\"dsiswitch_bottom[DSI=(1,1)][side=right]\" type=\"dsiswitch_bottom\"", arch);
            Assert.Contains("<inst name=\"clockblockcell\" type=\"clockblockcell\"", arch);
        }
    }
}
