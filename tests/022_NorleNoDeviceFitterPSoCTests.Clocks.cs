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
    /// <summary>A device of the test's own as the catalog hands it to the design-wide resources: its family, resources and one pad.</summary>
    class P022_ClockDevice : CyDcDeviceParams, ICyDcDevice
    {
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
        public ICyDcHardwareDie HardwareDie { get { return null; } }
        public ICyDcMarketingSeries MarketingSeries { get; } = new P008_Series { Name = "TEST" };
        public CyPinPackage PinPackage { get; } = new CyPinPackage(new[] { new CyPin("1", new[] { new CyPad(0, true, CyIOCapability.CY_IO_CAP_NONE, new CyFixedFunction[0]) }) });
        public ICyDcIpBlocks IpBlocks { get { return null; } }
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
    }
}
