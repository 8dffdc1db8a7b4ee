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
    /// A PSoC 3 device of the test's own (no catalog device holds a UDB array): a 2 x 2 UDB array (each UDB two PLDs of
    /// four macrocells), all UDBs usable, one carry chain a column, one interrupt controller of 32 interrupts, no I/O, no
    /// fixed-function blocks, an analog graph with no nodes; a 24 MHz IMO, a PLL and CPU up to 67 MHz, 8 KB of SRAM.
    /// </summary>
    public class P022_UdbArrayDevice : CyDcDeviceParams, ICyDcDevice, ICyDcIpBlocks, ICyHardwareIPBlock, ICyDcMarketingSeries
    {
        readonly Dictionary<CyDevCatRsc, CyDcResource> m_resources = new Dictionary<CyDevCatRsc, CyDcResource>
        {
            { CyDevCatRsc.MAX_CPU_SPEED, new CyDcResource(67) }, { CyDevCatRsc.MaxPLLFreqMHz, new CyDcResource(67) },
            { CyDevCatRsc.IMO_FREQ, new CyDcResource(24) }, { CyDevCatRsc.SRAM_KB, new CyDcResource(8) },
        };

        public P022_UdbArrayDevice(string analogGraphFile)
        {
            UDBRowsInChop = UDBRowsInWound = 2;
            UDBColumnsInChop = UDBColumnsInWound = 2;
            NumDSIColumns = NumDSIRows = 2;
            NumInterruptControllers = 1;
            NumInterruptsPerController = 32;
            NumInterruptMuxInputs = 3;
            UdbCarryChains = Enumerable.Range(0, 2)
                .Select(col => Enumerable.Range(0, 2).Select(row => new CyPair<int, int>(row, col)).ToList()).ToList();
            AnalogPlaceRouteFile = analogGraphFile;
            File.WriteAllText(analogGraphFile, "<Chip><WireDefines/></Chip>");
        }
        public CyDcDeviceParams DeviceParams { get { return this; } }
        public CyPinPackage PinPackage { get; } = new CyPinPackage(new CyPin[0]);
        public CyDcResource GetResource(CyDevCatRsc rsc) { CyDcResource r; return m_resources.TryGetValue(rsc, out r) ? r : null; }
        public string Family { get { return "PSoC3"; } }
        public string PartNumber { get { return "TEST-UDB-2x2"; } }
        public bool IsPSoC3 { get { return true; } }
        public bool IsPSoC5 { get { return false; } }
        public bool IsPSoC4() { return false; }
        public ICyDcHardwareDie HardwareDie { get { return null; } }
        public ICyDcMarketingSeries MarketingSeries { get { return this; } }
        public string Name { get { return "TEST"; } }
        public ICyDcMarketingFamily MarketingFamily { get { return null; } }
        public ICyDcDevice DefaultDevice { get { return this; } }
        public bool HasValidDevices { get { return true; } }
        public bool SupportsComponentWhitelist { get { return false; } }
        public ICyDcIpBlocks IpBlocks { get { return this; } }
        public ICyHardwareIPBlock GetIPBlockInfo(string feature) { return this; }
        public int Version { get { return 0; } }
        public int DeviceCount { get { return 0; } }
        public int HwCount { get { return 0; } }
        public string GetParameterValue(string parameter) { return null; }
        public string GetParameterValueDie(string parameter) { return null; }
        public IEnumerable<int> InstanceNumbers { get { return new int[0]; } }
        public uint GetSiliconID() { return 0; }
        public int GetSiliconRevMapping() { return -1; }
        public CyBlockRegMap RegisterMap { get { return null; } }
        public CyDcSiliconRev Revision { get { return CyDcSiliconRev.Production; } }
        public IList<CyDcProcessor> UsableProcessors { get; } = new CyDcProcessor[0];
    }

    /// <summary>The messages the application shows, as lines.</summary>
    class P022_MessageLines : CyStsMsgDisp
    {
        public List<string> Written;
        public override CyDialogResult DisplayMsg(CyStsMsgMgr mgr, string module, CyStsMsg msg, string summary, string desc) { Written.Add(summary); return CyDialogResult.OK; }
        public override void Write(string msg, CyStsMsgLevel level) { Written.Add(msg); }
    }

    /// <summary>
    /// Digital placement as the fitter's place phase runs its native placer (CyP3Placer.Place on the mapped design,
    /// CyP3Fit.PlaceDesign), on a mapped design of macrocells on the test's own device: a design that fits is packed
    /// into the UDB array's PLDs and passes the placer's own check (CyP3PlaceUtils.CheckCellConsistency); one that needs
    /// more PLDs than the array has is refused by the placer's capacity errors.
    /// </summary>
    [Collection("serial")]
    public class P022_DigitalPlacementTests : IDisposable
    {
        readonly CyApp m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
        readonly string m_graph = Path.GetTempFileName();
        readonly List<string> m_errors = new List<string>();

        public P022_DigitalPlacementTests()
        {
            CyApp.CurrentMsgMgr.AddUnattenedDisplay(new P022_MessageLines { Written = m_errors });
        }

        public void Dispose()
        {
            m_app.Dispose();
            File.Delete(m_graph);
        }

        static Type T(string name) { return Type.GetType("NorleNo.Device.FitterPSoC.Common." + name + ", NorleNo.Device.FitterPSoC", true); }
        static object New(string name, params object[] args)
        {
            return Activator.CreateInstance(T(name), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
        }

        /// <summary>A mapped design of the given number of macrocells on the device's chip; true when the placer placed it.</summary>
        bool Place(int macrocells, out DralaLix design, out string report)
        {
            var options = new CyOptions(new[] { "design.vh2" }, "TEST-UDB-2x2", "");
            var db = (CyDB)New("Arch.CyPkDB", new CyDWRMgr(), null);
            db.Initialize(options);
            design = (DralaLix)New("Mapped.CyPkDesignMapped", db, 1, new CyDictionary<string, object>(), new P022_UdbArrayDevice(m_graph));
            Assert.True((bool)design.GetType().GetMethod("Init").Invoke(design, null));
            // macrocell i: a combinational output of its own input in_i (one product term)
            for (int i = 0; i < macrocells; i++)
            {
                object mc = New("Mapped.CyPkMacroCell", design, design.NameMgr.FindName("mc" + i));
                CySignal input = design.SigMgr.Create(design.NameMgr.FindName("in" + i), CySignalType.DIGITAL);
                CyEqn eqn = design.EqnMgr.Create();
                CyPterm term = design.EqnMgr.PtermMgr.Create();
                term.Insert(input, CyPolarity.POSITIVE);
                eqn.Insert(term.Freeze());
                mc.GetType().GetMethod("SetMainEqn").Invoke(mc, new object[] { eqn });
            }
            var rpt = new StringWriter();
            object placer = New("Placer.CyP3Placer", design, rpt, options);
            bool placed = (bool)placer.GetType().GetMethod("Place").Invoke(placer, null);
            report = rpt.ToString();
            return placed;
        }

        [Fact]
        public void ADesignThatFitsIsPackedIntoTheUdbArrayAndOneTooBigIsRefused()
        {
            DralaLix design;
            string report;
            Assert.True(Place(14, out design, out report), report);
            Assert.DoesNotContain(m_errors, e => e.StartsWith("Error"));   // warnings only: the inputs are undriven
            Assert.True((bool)T("Placer.CyP3PlaceUtils").GetMethod("CheckCellConsistency").Invoke(null, new object[] { design.CompMgr }));
            // 14 macrocells of 14 inputs fill three PLDs (four macrocells, four inputs each) and half a fourth
            // (a PLD takes 12 inputs at most), each macrocell in a slot of its own
            var slots = design.CompMgr.Cast<CyComp>().Where(c => c.CompDef.Name == "macrocell").Select(c => c.GetType().GetProperty("Location", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).GetValue(c)).ToList();
            Assert.Equal(14, slots.Count);
            Assert.DoesNotContain(null, slots);
            Assert.Equal(14, slots.Select(l => l.ToString()).Distinct().Count());
            Assert.Contains("PLDs :    4 :    4 :    8", report);
            Assert.Matches(@"Inputs :\s+3\.50", report);

            // 40 macrocells need ten PLDs; the array has eight
            Assert.False(Place(40, out design, out report));
            Assert.Contains(m_errors, e => e.Contains("Maximum number of PLDs exceeded (max=8, needed=10)"));
            Assert.Contains(m_errors, e => e.Contains("UDB array capacity exceeded"));
            Assert.Contains("ERROR: Failed to place the following 2 blocks:", report);
        }
    }

    /// <summary>
    /// A fitter run's setting on a PSoC 3 device of a test's own: a console application, a working folder made current,
    /// the P35 resource factory serving the device, and the messages shown.
    /// </summary>
    public abstract class P022_FitterRunFixture<TDevice> : IDisposable where TDevice : ICyDcDevice
    {
        protected readonly CyApp m_app;
        protected readonly string m_dir;
        protected readonly string m_cwd = Environment.CurrentDirectory;
        protected readonly TDevice m_device;
        protected readonly NorleNo.Device.FitLib.DesignWideResources.CyResourceFactory m_factory;
        protected readonly List<string> m_messages = new List<string>();

        /// <param name="buildInstall">the install folder is the build's, whose bin/ holds the outside programs' stand-ins</param>
        protected P022_FitterRunFixture(string name, Func<string, TDevice> makeDevice, bool buildInstall = false)
        {
            if (buildInstall)
                Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            m_dir = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
            Environment.CurrentDirectory = m_dir;
            m_device = makeDevice(m_dir);
            m_factory = (NorleNo.Device.FitLib.DesignWideResources.CyResourceFactory)Activator.CreateInstance(
                Type.GetType("NorleNo.Device.FitterPSoC.P35.DesignWideResources.CyP35ResourceFactory, NorleNo.Device.FitterPSoC", true),
                new NorleNo.Framework.NorleNoFramework());
            m_factory.SupportedDevices = d => d == (ICyDcDevice)m_device;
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
    }

    /// <summary>
    /// The fitter's own run (CyP3Fit.Run, as SellaNia's fitter phase and cyp3fit's Main run it) on a netlist of the
    /// test's own for the test's PSoC 3 device, through parsing and technology mapping (-.fftstop=map): a control register
    /// whose bit 1 clocks two flip-flops in a ring into a status register maps onto two macrocells, one control and one
    /// status cell, the routed clock on the bus clock with its enable; a netlist instance of a block the device lacks
    /// stops the run with the netlist reader's error.
    /// </summary>
    [Collection("serial")]
    public class P022_FitterMappingTests : P022_FitterRunFixture<P022_UdbArrayDevice>
    {
        public P022_FitterMappingTests()
            : base("p022-map", dir => new P022_UdbArrayDevice(Path.Combine(dir, "analog.xml")))
        {
        }

        CyErr Fit(string netlist, out string report)
        {
            File.WriteAllText(Path.Combine(m_dir, "design.vh2"), netlist);
            var options = new CyOptions(new[] { "-d", m_device.PartNumber, "design.vh2", "-.fftnoprj", "-.fftstop=map" }, m_device.PartNumber, "");
            CyErr err;
            using (var rpt = new NorleNo.Device.FitLib.Tools.CyReportFile(options.ReportFileName))
            {
                rpt.StartReporting(false);
                var buildItems = new CyPathDictionary<NorleNo.Common.ProjMgmt.Model.CyBuildItem>(m_dir, new NorleNo.Common.ProjMgmt.Model.CyBuildItemConverter());
                err = new NorleNo.Device.FitterPSoC.CyP3Fit(options, rpt, null, new P033_Catalog(m_device), buildItems).Run();
            }
            report = File.ReadAllText(Path.Combine(m_dir, "design.rpt"));
            return err;
        }

        [Fact]
        public void ASmallNetlistIsParsedAndMappedOntoTheUdbCellsAndAnUnknownBlockStopsTheRun()
        {
            string report;
            CyErr err = Fit("module design;\nwire c0; wire c1; wire q1; wire q2;\n" +
                "cy_psoc3_control Ctl (.clock(), .reset(), .control({, , , , , , c1, c0}));\n" +
                "cy_dsrffe ff1 (.d(c0), .s(), .r(), .e(), .clk(c1), .q(q1));\n" +
                "cy_dsrffe ff2 (.d(q1), .s(), .r(), .e(), .clk(c1), .q(q2));\n" +
                "cy_psoc3_status St (.status({, , , , , , q2, q1}), .clock(), .reset());\nendmodule\n", out report);
            Assert.True(err.IsOk, err.Message + report);
            Assert.Matches(@"Macrocells\s+:\s+2 :\s+30 :\s+32 :", report);
            Assert.Matches(@"Status Cells\s+:\s+1 :", report);
            Assert.Matches(@"Control Cells\s+:\s+1 :", report);
            Assert.Contains("Routed Clock: Ctl.control[1]", report);
            Assert.Contains("Effective Clock: BUS_CLK", report);

            err = Fit("module design;\nwire a;\ncy_nosuch_v1_0 X (.y(a));\nendmodule\n", out report);
            Assert.False(err.IsOk);
            Assert.Contains(m_messages.Concat(new[] { err.Message }), m => m.Contains("the instance X is of the block cy_nosuch_v1_0, which the device does not have"));
            Assert.DoesNotContain("Technology mapping summary", report);
        }
    }
}
