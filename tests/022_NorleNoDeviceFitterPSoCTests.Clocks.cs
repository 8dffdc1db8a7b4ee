using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>An IP block of a device of the test's own: its version, its count and its parameters.</summary>
    class P022_IpBlock : ICyHardwareIPBlock
    {
        public P022_IpBlock(int version, int count, params string[] parameters)
        {
            Version = version;
            HwCount = count;
            for (int i = 0; i < parameters.Length; i += 2)
            {
                Parameters[parameters[i]] = parameters[i + 1];
            }
        }

        public readonly Dictionary<string, string> Parameters = new Dictionary<string, string>();
        public int Version { get; private set; }
        public int DeviceCount { get { return HwCount; } }
        public int HwCount { get; private set; }
        public string GetParameterValue(string parameter) { return Parameters.TryGetValue(parameter, out string v) ? v : string.Empty; }
        public string GetParameterValueDie(string parameter) { return GetParameterValue(parameter); }
        public IEnumerable<int> InstanceNumbers { get { return Enumerable.Range(0, HwCount); } }
    }

    /// <summary>A device of the test's own as the catalog hands it to the design-wide resources: its family, resources, IP blocks and one pad.</summary>
    class P022_ClockDevice : CyDcDeviceParams, ICyDcDevice, ICyDcIpBlocks, ICyDcHardwareDie, ICyDcHardwareArchitecture
    {
        public readonly Dictionary<string, P022_IpBlock> Blocks = new Dictionary<string, P022_IpBlock>();

        readonly Dictionary<CyDevCatRsc, CyDcResource> m_resources;

        public P022_ClockDevice(string family, Dictionary<CyDevCatRsc, CyDcResource> resources)
        {
            Family = family;
            m_resources = resources;
        }

        public string Family { get; private set; }
        public CyDcDeviceParams DeviceParams { get { return this; } }
        public bool IsPSoC3 { get { return Family == "PSoC3"; } }
        public bool IsPSoC5 { get { return Family == "PSoC5"; } }
        public bool IsPSoC4() { return Family == "PSoC4"; }
        public CyDcResource GetResource(CyDevCatRsc rsc) { return m_resources.TryGetValue(rsc, out CyDcResource r) ? r : null; }
        public string PartNumber { get { return "TEST-" + Family; } }
        public ICyDcHardwareDie HardwareDie { get { return this; } }
        public string Name { get { return Family; } }
        public ICyDcHardwareArchitecture HardwareArchitecture { get { return this; } }
        public bool UsesDriverStyleApis { get { return Family == "MXS40"; } }
        public IEnumerable<ICyDcHardwareDie> HardwareDies { get { return new[] { this }; } }
        public string ArchMemberName { get { return Family; } }
        public CyDcSiliconRev GetReverseSiliconRevMapping(int value) { return CyDcSiliconRev.Unknown; }
        public IEnumerable<CyDcSiliconRev> SiliconRevisions { get { return new CyDcSiliconRev[0]; } }
        public int GetSiliconRevMapping(CyDcSiliconRev revision) { return -1; }
        public ICyDcDevice DefaultDevice { get { return this; } }
        public IEnumerable<ICyDcDevice> GetDevices() { return new[] { this }; }
        public IList<CyDcProcessor> AllProcessors { get { return UsableProcessors; } }
        public CyDcProcessorType ProcessorType { get { return UsableProcessors.Select(p => p.Type).FirstOrDefault(); } }
        public ICyDcMarketingSeries MarketingSeries { get; } = new P008_Series { Name = "TEST" };
        public CyPinPackage PinPackage { get; } = new CyPinPackage(new[] { new CyPin("1", new[] { new CyPad(0, true, CyIOCapability.CY_IO_CAP_NONE, new CyFixedFunction[0]) }) });
        public ICyDcIpBlocks IpBlocks { get { return this; } }
        public ICyHardwareIPBlock GetIPBlockInfo(string feature) { return Blocks.TryGetValue(feature, out P022_IpBlock b) ? b : new P022_IpBlock(0, 0); }
        public uint GetSiliconID() { return 0; }
        public int GetSiliconRevMapping() { return -1; }
        public CyBlockRegMap RegisterMap { get { return null; } }
        public CyDcSiliconRev Revision { get { return CyDcSiliconRev.Production; } }
        public IList<CyDcProcessor> UsableProcessors { get; } = new List<CyDcProcessor>();
    }

    /// <summary>
    /// Issue 19: a clock tree of each family as a project's design-wide resources hold it: the family's resource factory
    /// (the class the fitter plug-in registers) makes the models when the project's device, one of the test's own, is
    /// selected; the clocks are configured as the clock editor configures them and read as the fitter reads them.
    /// </summary>
    [Collection("serial")]
    public class P022_ClockTreeTests : IDisposable
    {
        const string Imo = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47", Pll = "39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D",
            Master = "61737EF6-3B74-48f9-8B91-F7473A442AE7", Bus = "75C2148C-3656-4d8a-846D-0CAE99AB6FF7";

        readonly CyApp m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);

        public void Dispose()
        {
            m_app.Dispose();
        }

        /// <summary>The clock model the family's factory made for the device.</summary>
        static ICyClockModel SelectDevice(string factory, ICyDcDevice device)
        {
            var family = (CyResourceFactory)Activator.CreateInstance(Type.GetType(
                "NorleNo.Device.FitterPSoC." + factory + ", NorleNo.Device.FitterPSoC", true), new NorleNoFramework());
            family.SupportedDevices = d => d == device;
            CyDWRMgr.ResourceFactories.Add(family);
            try
            {
                var mgr = new CyDWRMgr();
                mgr.UpdateSelectedDevice(device);
                return mgr.AllModels.OfType<ICyClockModel>().Single();
            }
            finally
            {
                CyDWRMgr.ResourceFactories.Remove(family);
            }
        }

        static double MHz(ICyClockModel clocks, string id)
        {
            return clocks.GetClockActualFreq(id).GetFrequencyIn(CyFrequency.Units.MHZ);
        }

        static string Error(ICyClockModel clocks, string id)
        {
            return (string)clocks.GetType().GetMethod("GetErrorMsg").Invoke(clocks, new object[] { id });
        }

        /// <summary>A configuration of the clock editor's (the PSoC 4 and MxS40 models are internal).</summary>
        static void Configure(ICyClockModel clocks, string method, params object[] args)
        {
            clocks.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Single(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(clocks, args);
        }

        static string IdOf(ICyClockModel clocks, string name)
        {
            return clocks.ClockIDs.Single(id => clocks.GetClockDisplayName(id) == name);
        }

        [Fact]
        public void APsoc35TreeSolvesFromTheImoAndItsPllAndAPllPastTheDeviceIsReportedDownTheTree()
        {
            var device = new P022_ClockDevice("PSoC3", new Dictionary<CyDevCatRsc, CyDcResource>
            {
                { CyDevCatRsc.ProductMaxSpeedMHz, new CyDcResource(67) }, { CyDevCatRsc.MaxPLLFreqMHz, new CyDcResource(67) },
                { CyDevCatRsc.IMO_FREQ, new CyDcResource(24) }, { CyDevCatRsc.SRAM_KB, new CyDcResource(8) },
            });
            var clocks = (CyP35ClockModel)SelectDevice("P35.DesignWideResources.CyP35ResourceFactory", device);
            clocks.ConfigureIMO(CyIMOOscillator.IMO_24MHZ, false);
            clocks.ConfigurePLL(true, Imo, "IMO", 48, CyFrequency.MHZ_UNIT);
            clocks.ConfigureDesignWideAutoClock("c1", "Clock_1", 1, CyFrequency.MHZ_UNIT, 0, 0, false, true, true);
            clocks.ConfigureDesignWideAutoClock("c7", "Clock_7", 7, CyFrequency.MHZ_UNIT, 1, 1, true, true, true);

            // The 24 MHz IMO is +/-4% when it feeds no USB clock; the PLL (48 MHz), master and bus clocks take its accuracy.
            Assert.Equal(new[] { 24.0, 48, 48, 48 }, new[] { Imo, Pll, Master, Bus }.Select(id => MHz(clocks, id)));
            Assert.Equal(4, clocks.GetClockPlusAccuracyPercent(Bus));
            Assert.Equal(4, clocks.GetClockMinusAccuracyPercent(Imo));
            Assert.Equal(24, clocks.GetClockInfoQueryByID("46B167E3-1786-4598-8688-AACCF18668D4").DesiredFrequency.GetFrequencyIn(CyFrequency.Units.MHZ));   // the crystal's default
            // 1 MHz divides the IMO exactly (24); 7 MHz is best 48 MHz / 7 = 6.857 MHz, outside its 1%: a warning, not an error.
            ICyClockInfoQuery c1 = clocks.GetClockInfoQueryByID("c1"), c7 = clocks.GetClockInfoQueryByID("c7");
            Assert.Equal(Tuple.Create("IMO", 24u, 1.0, 4.0), Tuple.Create(c1.SrcClkName, c1.Divider, MHz(clocks, "c1"), c1.PlusAccuracyPercent));
            Assert.Equal(Tuple.Create("PLL_OUT", 7u), Tuple.Create(c7.SrcClkName, c7.Divider));
            Assert.Equal(string.Empty, Error(clocks, "c7"));
            Assert.Contains("is not within the tolerance 7 MHz", clocks.GetWarningMsg("c7"));

            // 100 MHz is past the device's PLL: the PLL's error, and each clock it feeds is in error through its source.
            clocks.ConfigurePLL(true, Imo, "IMO", 100, CyFrequency.MHZ_UNIT);
            Assert.Equal("The PLL_OUT frequency must be from 24 to 67 MHz.", Error(clocks, Pll));
            Assert.Equal("The source clock MASTER_CLK has an error.", Error(clocks, Bus));
            Assert.True(clocks.ContainsError("c7"));
            Assert.Equal(1, MHz(clocks, "c1"));
        }

        [Fact]
        public void APsoc4TreeSolvesFromTheImoAndAnImoFrequencyTheDeviceLacksIsReportedDownTheTree()
        {
            var device = new P022_ClockDevice("PSoC4", new Dictionary<CyDevCatRsc, CyDcResource>
            {
                { CyDevCatRsc.ProductMaxSpeedMHz, new CyDcResource(48) }, { CyDevCatRsc.SRAM_KB, new CyDcResource(4) }, { CyDevCatRsc.SRAM, new CyDcResource(4) },
            });
            device.Blocks["m0s8srss"] = new P022_IpBlock(1, 1);
            device.ImoFreqencies = new Dictionary<uint, int> { { 24, 0 }, { 36, 0 }, { 48, 0 } };
            ICyClockModel clocks = SelectDevice("M0S8.DesignWideResources.CyM0S8ResourceFactory", device);
            Type trim = clocks.GetType().Assembly.GetType("NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyM0S8ClockInfoIMO+TrimWith", true);
            Configure(clocks, "ConfigureIMO", new CyFrequency(24, CyFrequency.MHZ_UNIT), true, Enum.ToObject(trim, 0));
            Configure(clocks, "ConfigureSYSCLK", 2u);
            Configure(clocks, "ConfigureDesignWideAutoClock", "c1", "Clock_1", new CyFrequency(1, CyFrequency.MHZ_UNIT), false, 0.0, 0.0, false, null, null);
            Configure(clocks, "ConfigureDesignWideAutoClock", "c100", "Clock_100", new CyFrequency(100, CyFrequency.MHZ_UNIT), false, 0.0, 0.0, false, null, null);

            // HFCLK takes the IMO (24 MHz +/-2%), SYSCLK halves it; 1 MHz is HFCLK / 24, with the IMO's accuracy.
            Assert.Equal(new[] { 24.0, 24, 12 }, new[] { "IMO", "HFClk", "SysClk" }.Select(name => MHz(clocks, IdOf(clocks, name))));
            ICyClockInfoQuery c1 = clocks.GetClockInfoQueryByID("c1");
            Assert.Equal(Tuple.Create("HFClk", 24u, 1.0, 2.0), Tuple.Create(c1.SrcClkName, c1.Divider, MHz(clocks, "c1"), c1.MinusAccuracyPercent));
            Assert.Equal(string.Empty, Error(clocks, IdOf(clocks, "SysClk")));
            // 100 MHz is at best HFCLK itself, faster than SYSCLK: the clock's error.
            Assert.Equal("Error 1: Clock_100 is faster than the system clock.", Error(clocks, "c100"));

            // 25 MHz is none of the device's IMO frequencies: the IMO's error, and each clock it feeds has its source's.
            Configure(clocks, "ConfigureIMO", new CyFrequency(25, CyFrequency.MHZ_UNIT), true, Enum.ToObject(trim, 0));
            Assert.Equal("Error 1: The IMO frequency must be one of: 24 MHz, 36 MHz, 48 MHz.", Error(clocks, IdOf(clocks, "IMO")));
            Assert.Equal("Error 1: The source clock HFClk has an error.", Error(clocks, "c1"));
        }

        [Fact]
        public void AnMxS40TreeSolvesThroughItsFllAndAnFllPastTheDeviceIsReportedDownTheTree()
        {
            var device = new P022_ClockDevice("MXS40", new Dictionary<CyDevCatRsc, CyDcResource>
            {
                { CyDevCatRsc.ProductMaxSpeedMHz, new CyDcResource(150) }, { CyDevCatRsc.SRAM_KB, new CyDcResource(288) }, { CyDevCatRsc.SRAM, new CyDcResource(288) },
            });
            // One clock path per FLL, PLL and the IMO; two high-frequency roots; no ECO, WCO supervision, PILO or alternate clocks.
            device.Blocks["mxs40srss"] = new P022_IpBlock(1, 1, "HTLINREG_PRESENT", "0", "ALTHF_PRESENT", "0", "ECO_PRESENT", "0",
                "NUM_DSI", "2", "NUM_CLKPATH", "3", "NUM_PLL", "1", "NUM_HFROOT", "2", "MASK_HFCSV", "0", "BACKUP_PRESENT", "0",
                "PILO_PRESENT", "0", "WCOCSV_PRESENT", "0", "ALTLF_PRESENT", "0");
            device.Blocks["m4cpuss"] = new P022_IpBlock(1, 1, "IRQ_NR", "168", "DPSLP_IRQ_NR", "41", "CM0_DPSLP_IRQ_NR", "8", "CM4_LVL_WIDTH", "3");
            device.ClockDistribution.AddRootClock(new List<CyFixedFunction>());
            device.ClockDistribution.AddRootClock(new List<CyFixedFunction>());
            ICyClockModel clocks = SelectDevice("MxS40.DesignWideResources.CyMxS40ResourceFactory", device);
            Configure(clocks, "ConfigureFLL", false, new CyFrequency(48, CyFrequency.MHZ_UNIT), 0, 0, false, 0, true);
            Configure(clocks, "ConfigureDesignWideAutoClock", "c1", "Clock_1", new CyFrequency(1, CyFrequency.MHZ_UNIT), false, 0.0, 0.0, false, null, null);

            // The FLL makes 48 MHz of the 8 MHz IMO (+/-1%), within its lock tolerance: +/-2.381%; HF0 and the fast clock
            // run at it, the peripheral clock at half; 1 MHz is the peripheral clock / 24.
            Assert.Equal(new[] { 8.0, 48, 48, 48, 24 }, new[] { "IMO", "FLL", "Clk_HF0", "Clk_Fast", "Clk_Peri" }.Select(name => MHz(clocks, IdOf(clocks, name))));
            Assert.Equal(1, clocks.GetClockPlusAccuracyPercent(IdOf(clocks, "IMO")));
            Assert.Equal(2.381, clocks.GetClockPlusAccuracyPercent(IdOf(clocks, "Clk_Peri")), 3);
            ICyClockInfoQuery c1 = clocks.GetClockInfoQueryByID("c1");
            Assert.Equal(Tuple.Create("Clk_Peri", 24u, 1.0), Tuple.Create(c1.SrcClkName, c1.Divider, MHz(clocks, "c1")));

            // 500 MHz is past the device's 150 MHz: the FLL's error, and the clocks it feeds have their sources'.
            Configure(clocks, "ConfigureFLL", false, new CyFrequency(500, CyFrequency.MHZ_UNIT), 0, 0, false, 0, true);
            Assert.Contains("faster than the device's maximum operating frequency 150 MHz", Error(clocks, IdOf(clocks, "FLL")));
            Assert.Equal("Error 1: The source clock Clk_Peri has an error.", Error(clocks, "c1"));
            Assert.True(clocks.GetClockActualFreq(IdOf(clocks, "Clk_Fast")).Undefined);
        }
    }
}
