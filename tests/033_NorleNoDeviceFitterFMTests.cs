using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.Placer;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterFM;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterFM.DesignWideResources.Clocks;
using NorleNo.Device.FitterFM.DesignWideResources.Chip;
using NorleNo.Device.FitterFM.DesignWideResources.DMA;
using NorleNo.Device.FitterFM.DesignWideResources.Interrupts;
using NorleNo.Device.FitterFM.DesignWideResources.Systems;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// An FM device as the device catalog hands it to the fitter: GPIO pads P0[0..1], P1[0..1] carrying
    /// the serial block fm_mfs (instance 0 on port 0, instance 2 on port 1; sin/sot in port group 0, and
    /// P2[0] carrying instance 2's sot in port group 1), one plain pad P2[1], and two DMA channels.
    /// </summary>
    class P033_Device : CyDcDeviceParams, ICyDcDevice
    {
        public static readonly CyPrimitiveBlockDef Mfs = new CyPrimitiveBlockDef("fm_mfs_v1_0", "MFS", new[]
        {
            new CyPrimitiveTerminalDef("sin", "SIN", CyDirection.CY_IN, 1, 0, false, true, false, false),
            new CyPrimitiveTerminalDef("sot", "SOT", CyDirection.CY_OUT, 1, 0, false, true, false, false),
        }, true) { DisplayName = "Serial", Category = "CommunicationIntfPeripheral" };
        public static readonly CyPrimitiveBlockDef Gpio = new CyPrimitiveBlockDef("fm_gpio_v1_0", "GPIO", new[]
        {
            new CyPrimitiveTerminalDef("io", "IO", CyDirection.CY_BIDIRECT, 1, 0, false, false, false, false),
        }, false) { DisplayName = "GPIO", Category = "IO" };
        public static readonly CyPrimitiveBlockDef Dma = new CyPrimitiveBlockDef("fm_dma_v1_0", "DMA", new CyPrimitiveTerminalDef[0], false);

        static CyPad Pad(int port, int pin, params CyFixedFunction[] ffs)
        {
            return new CyPad(port * 8 + pin, true, CyIOCapability.CY_IO_CAP_NONE, ffs);
        }

        public P033_Device()
        {
            PinPackage = new CyPinPackage(new[]
            {
                new CyPin("1", new[] { Pad(0, 0, new CyFixedFunction("fm_mfs", 0, "sin")) }),
                new CyPin("2", new[] { Pad(0, 1, new CyFixedFunction("fm_mfs", 0, "sot")) }),
                new CyPin("3", new[] { Pad(1, 0, new CyFixedFunction("fm_mfs", 2, "sin")) }),
                new CyPin("4", new[] { Pad(1, 1, new CyFixedFunction("fm_mfs", 2, "sot")) }),
                new CyPin("5", new[] { Pad(2, 0, new CyFixedFunction("fm_mfs", 2, "sot", -1, 1)) }),
                new CyPin("6", new[] { Pad(2, 1) }),
            }) { Device = this };
            FmData = new CyDcFmData(new Dictionary<string, uint> { { "fm_gpio", 6 }, { "fm_mfs", 4 }, { "fm_dma", 2 } });
            // Two interrupt modes: the request lines of each, and priorities 0 to 15 (default 15) on the CM4.
            FmData.IrqModes = new List<IList<string>> { new[] { "CSV", "SWWDG" }, new[] { "CSV", "MFS0RX", "MFS0TX" } };
            FmData.DrqModes = new List<IList<string>> { new[] { "ADC0" }, new[] { "MFS0RX", "MFS0TX" } };
            InterruptPriorities = new Dictionary<CyDcProcessor, string> { { UsableProcessors[0], "0,15,15" } };
            // CLKHC: any voltage and temperature, 1% either way trimmed (2% untrimmed), 4 MHz; CLKMO 4 to 48 MHz; the PLL from CLKMO
            // takes 4 to 16 MHz and gives 75 to 150 MHz.
            FmData.FmClockRange = "CLKHC,NA,NA,NA,NA,1,1,NA,NA,NA,NA,2,2,4000000 CLKMO,4000000,48000000";
            FmData.FmMainPllInOutRange = "CLKMO,4000000,16000000,75000000,150000000";
        }

        public override CyPrimitiveBlockDef GetBlock(string blockType)
        {
            return new[] { Mfs, Gpio, Dma }.FirstOrDefault(b => b.Name.BaseName == blockType);
        }
        public CyPinPackage PinPackage { get; private set; }
        public CyDcDeviceParams DeviceParams { get { return this; } }
        public CyDcResource GetResource(CyDevCatRsc rsc)
        {
            return rsc == CyDevCatRsc.FM_Temperature_Min ? new CyDcResource(-40) : rsc == CyDevCatRsc.FM_Temperature_Max ? new CyDcResource(105) : null;
        }
        public string Family { get { return "FM"; } }
        public string PartNumber { get { return "S6E1A11B0A"; } }
        public bool IsPSoC3 { get { return false; } }
        public bool IsPSoC5 { get { return false; } }
        public bool IsPSoC4() { return false; }
        public ICyDcHardwareDie HardwareDie { get { return null; } }
        public ICyDcMarketingSeries MarketingSeries { get { return null; } }
        public ICyDcIpBlocks IpBlocks { get { return null; } }
        public uint GetSiliconID() { return 0; }
        public int GetSiliconRevMapping() { return -1; }
        public NorleNo.Common.Base.CyBlockRegMap RegisterMap { get { return null; } }
        public CyDcSiliconRev Revision { get { return default(CyDcSiliconRev); } }
        public IList<CyDcProcessor> UsableProcessors { get; } = new[] { new CyDcProcessor(CyDcProcessorType.CKT_CORTEX_M4) };
    }

    /// <summary>The chip the fitter builds from the device: the blocks of each type and which are usable.</summary>
    public class P033_ChipTests
    {
        [Fact]
        public void ChipEnablesTheInstancesThePadsReach()
        {
            var chip = CyFmChip.Create(new P033_Device(), null);

            // fm_mfs: slots up to the highest instance a pad reaches, only 0 and 2 usable.
            Assert.Equal(new[] { true, false, true }, chip.GetBlocks("fm_mfs").Select(b => b.IsEnabled));
            Assert.Null(chip.GetBlock("fm_mfs", 1));
            Assert.NotNull(chip.GetBlock("fm_mfs", 1, false));
            // A type no pad carries gets all its counted slots.
            Assert.Equal(2, chip.GetBlocks("fm_dma").Count(b => b.IsEnabled));
            // GPIO instance n is the n-th bonded GPIO pad.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, chip.FFBInstMap["fm_gpio"]);
            Assert.Equal("P1[0]", chip.GetPad(2).Name);
            Assert.Equal(3, chip.GetInstance(1, 1));
            Assert.Equal(-1, chip.GetInstance(7, 7));
            Assert.Equal("P2[0]", chip.GetLocationDisplayName(chip.GetBlock("fm_gpio", 4)));
            Assert.Equal(0u, chip.ReservedIOCount);
        }
    }

    /// <summary>Placement as the fitter runs it: the FM placement rules over the backtracking placer.</summary>
    public class P033_PlacementTests
    {
        readonly CyFmChip chip = CyFmChip.Create(new P033_Device(), null);
        readonly CyFmMappedDesign design = new CyFmMappedDesign();

        /// <summary>A UART (one fm_mfs) whose sin and sot drive two pins.</summary>
        void AddUart(string name)
        {
            var uart = CyFmCell.CreateCell(P033_Device.Mfs, name, name + "_pf");
            var rx = CyFmCell.CreateCell(P033_Device.Gpio, name + "_rx", name + "_rx_pf");
            var tx = CyFmCell.CreateCell(P033_Device.Gpio, name + "_tx", name + "_tx_pf");
            CyFmTerminal.Connect(rx.TryGetTerminal("io"), uart.TryGetTerminal("sin"), name + "_rxd");
            CyFmTerminal.Connect(uart.TryGetTerminal("sot"), tx.TryGetTerminal("io"), name + "_txd");
            design.AddCell(uart);
            design.AddCell(rx);
            design.AddCell(tx);
        }

        CyRsltOrErr<CyPlacementData> Place(params KeyValuePair<string, object>[] constraints)
        {
            var input = new CyBacktrackingPlacementInput(new CyFmPlacementRules(chip), chip, design, constraints);
            return CyBacktrackingPlacer.Place(input, new StringWriter(), 30000);
        }

        static KeyValuePair<string, object> Fix(string cell, string type, int instance)
        {
            return new KeyValuePair<string, object>(cell, new CyFmBlockLocation(type, instance));
        }

        string At(CyPlacementData data, string cell)
        {
            return data.CellPlacements[design.GetCell(cell)].ToString();
        }

        [Fact]
        public void PinsFollowTheirPeripheralAndAFixedPinMovesThePeripheral()
        {
            AddUart("uart");
            var free = Place();
            Assert.True(free.IsOk, free.IsOk ? null : free.Error.Message);
            Assert.Equal("fm_mfs0", At(free.Value, "uart"));
            Assert.Equal("fm_gpio0", At(free.Value, "uart_rx"));
            Assert.Equal("fm_gpio1", At(free.Value, "uart_tx"));

            // The receive pin fixed on P1[0] takes the block to instance 2 and the other pin to its sot pad.
            var fixedRx = Place(Fix("uart_rx", "fm_gpio", 2));
            Assert.True(fixedRx.IsOk, fixedRx.IsOk ? null : fixedRx.Error.Message);
            Assert.Equal("fm_mfs2", At(fixedRx.Value, "uart"));
            Assert.Equal("fm_gpio3", At(fixedRx.Value, "uart_tx"));
        }

        [Fact]
        public void PlacementFailsWhenNoPadCarriesTheFunctionOrBlocksRunOut()
        {
            AddUart("uart");
            // P2[1] carries no serial function.
            Assert.True(Place(Fix("uart_rx", "fm_gpio", 5)).IsNotOk);
            // A disabled instance is no location.
            Assert.True(Place(Fix("uart", "fm_mfs", 1)).IsNotOk);

            AddUart("uart2");
            AddUart("uart3");
            // Only two fm_mfs instances reach pads.
            Assert.True(Place().IsNotOk);
        }

        [Fact]
        public void PortGroupOfRelatedPinsMustMatch()
        {
            AddUart("uart");
            // P2[0] carries instance 2's sot, but in another port group than its sin on P1[0].
            Assert.True(Place(Fix("uart_rx", "fm_gpio", 2), Fix("uart_tx", "fm_gpio", 4)).IsNotOk);
            var sameGroup = Place(Fix("uart_rx", "fm_gpio", 2), Fix("uart_tx", "fm_gpio", 3));
            Assert.True(sameGroup.IsOk, sameGroup.IsOk ? null : sameGroup.Error.Message);
        }
    }

    /// <summary>The clock editor's PLL solver: the K, M, N that give a wanted output from an input clock.</summary>
    public class P033_PllSolverTests
    {
        // PLL input (after K) 1..16 MHz, PLL output (before M) 200..400 MHz, in Hz.
        static readonly CyPLLInOutRange Range = new CyPLLInOutRange(1e6, 16e6, 200e6, 400e6);
        static readonly CyClkRange Input = new CyClkRange(new CyFrequency(4, CyFrequency.MHZ_UNIT).ToPeriodfs(), 0, 0);

        [Fact]
        public void SolverFindsTheClosestLegalSettings()
        {
            var solved = CyPLLSolver.Solve(new CyFrequency(40, CyFrequency.MHZ_UNIT), Input, Range);
            Assert.True(solved.IsOk, solved.IsOk ? null : solved.Error.Message);
            // 4 MHz / K * N with 4 MHz / K * M * N inside the output range; ties keep the smallest K, M, N.
            Assert.Equal(new[] { 1, 5, 10 }, new[] { solved.Value.K, solved.Value.M, solved.Value.N });
            Assert.Equal(new CyFrequency(40, CyFrequency.MHZ_UNIT).ToPeriodfs(), solved.Value.ActualPeriod, 3);

            // Values outside 1..16 (K, M) and 1..50 (N), or a PLL input or output outside its range, are no solution.
            Assert.True(CyPLLSolver.Solve(Input, 0, 5, 10, Range).IsNotOk);
            Assert.True(CyPLLSolver.Solve(Input, 1, 1, 1, Range).IsNotOk);
            Assert.True(CyPLLSolver.Solve(new CyFrequency(40, CyFrequency.MHZ_UNIT), Input,
                new CyPLLInOutRange(20e6, 30e6, 200e6, 400e6)).IsNotOk);
        }
    }

    /// <summary>The fit file's resource usage section the IDE's chip model reads back for the resource meter.</summary>
    [Collection("serial")]
    public class P033_FitFileTests : IDisposable
    {
        readonly CyApp m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);

        public void Dispose()
        {
            m_app.Dispose();
        }

        [Fact]
        public void ResourceUsageIsWrittenAndReadBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "p033-" + Guid.NewGuid().ToString("N") + ".cyfit");
            try
            {
                var usage = new CyDictionary<string, uint> { { "fm_gpio", 2 }, { "fm_mfs", 1 } };
                Assert.True(CyFmFitFile.WriteResourceUsage(file, usage).IsOk);
                usage["fm_mfs"] = 3;
                Assert.True(CyFmFitFile.WriteResourceUsage(file, usage).IsOk);

                var read = CyFmFitFile.ReadResourceUsage(file);
                Assert.True(read.IsOk, read.IsOk ? null : read.Error.Message);
                Assert.Equal(2u, read.Value["fm_gpio"]);
                Assert.Equal(3u, read.Value["fm_mfs"]);
                Assert.True(CyFmFitFile.ReadResourceUsage(file + ".none").IsNotOk);

                // The resource meter: each block type the device counts and has a category for, used of available.
                var mgr = new CyDWRMgr();
                mgr.UpdateSelectedDevice(new P033_Device());
                var chip = new CyFmChipModel(mgr);
                chip.FitterDataChanged(file);
                Assert.Equal(new[] { "GPIO 2/6", "Serial 3/4" },
                    chip.CalculateHardwareResourceUsage().Usage.Select(u => u.Name + " " + u.Used + "/" + u.Available));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}

namespace NorleNo.Tests
{
    /// <summary>The FM family's resource factory with the models given, in that order.</summary>
    class P033_Factory : ICyResourceFactory
    {
        readonly Func<ICyResourceModelMgr, CyResourceModel>[] m_models;

        P033_Factory(params Func<ICyResourceModelMgr, CyResourceModel>[] models)
        {
            m_models = models;
        }

        public bool SupportsDevice(ICyDcDevice device) { return device is P033_Device; }
        public IEnumerable<ICyResourceModel> CreateModels(ICyResourceModelMgr dwrMgr) { return m_models.Select(make => make(dwrMgr)).ToList(); }
        public IEnumerable<Tuple<string, System.Drawing.Image, CyDwrEditorCreator>> GetEditorInfos(ICyDcDevice device) { yield break; }

        /// <summary>The manager of a project whose device is the FM device: its models made, then each takes the device.</summary>
        public static CyDWRMgr SelectDevice(P033_Device device, params Func<ICyResourceModelMgr, CyResourceModel>[] models)
        {
            var factory = new P033_Factory(models);
            CyDWRMgr.ResourceFactories.Add(factory);
            try
            {
                var mgr = new CyDWRMgr();
                mgr.UpdateSelectedDevice(device);
                return mgr;
            }
            finally
            {
                CyDWRMgr.ResourceFactories.Remove(factory);
            }
        }
    }

    /// <summary>The FM interrupt model: the user's priorities stored one an interrupt, checked when the design reloads.</summary>
    [Collection("serial")]
    public class P033_InterruptTests : IDisposable
    {
        readonly CyApp m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);

        public void Dispose()
        {
            m_app.Dispose();
        }

        [Fact]
        public void APriorityOutsideTheDevicesRangeIsReportedOnItsInterrupt()
        {
            var device = new P033_Device();
            CyDWRMgr mgr = P033_Factory.SelectDevice(device, m => new CyFmInterruptModel(m, null), m => new CyFmDmaModel(m, null));
            var model = mgr.GetResourceModel<CyFmInterruptModel>(CyResourceType.Interrupt);
            var dma = mgr.GetResourceModel<CyFmDmaModel>(CyResourceType.DMA);
            CyDcProcessor cm4 = device.UsableProcessors[0];
            Assert.Equal("ADC0", dma.GetDrqDescription("0"));
            // The mode sets the interrupt and the DMA request lines.
            model.SetMode(1);
            Assert.Equal("MFS0TX", model.GetInterruptDescription("2"));
            Assert.Equal("MFS0RX", dma.GetDrqDescription("0"));
            model.SetPriority(cm4, "1", new CyPriority(16, false));
            model.SetPriority(cm4, "2", new CyPriority(3, false));
            Assert.Equal(16, model.GetInterruptData(cm4, "1").Priority.Priority);
            Assert.True(model.GetInterruptData(cm4, "0").Priority.IsDefault);

            model.ReloadDesign(null);
            Assert.Equal("The priority 16 of interrupt '1' is outside the range 0-15.", model.GetErrorMsg("1"));
            Assert.Equal(string.Empty, model.GetErrorMsg("2"));
            Assert.Single(model.NoticeSet.Msgs);
        }

        [Fact]
        public void APriorityChosenInTheEditorGoesToItsInterruptWhateverTheRowOrder()
        {
            var device = new P033_Device();
            CyDWRMgr mgr = P033_Factory.SelectDevice(device, m => new CyFmInterruptModel(m, null));
            var model = mgr.GetResourceModel<CyFmInterruptModel>(CyResourceType.Interrupt);
            CyDcProcessor cm4 = device.UsableProcessors[0];
            using (var editor = (CyFmInterruptEditor)CyFmInterruptEditor.SetupInfo.Item3(mgr, new NorleNo.Framework.NorleNoFramework()))
            {
                // Smaller numbers are the more urgent: the rows are sorted by vector, highest first.
                Assert.Equal(new[] { "1", "0" }, editor.DwrTv.Rows.Select(r => editor.DwrTv.GetAssociatedId(r)));
                var cell = (CyTableViewComboBoxCell)editor.DwrTv.GetRow("0").Cells[CyOldInterruptTV.COL_NAME_PRIORITY];
                Assert.Equal(16, cell.Items.Count);
                cell.SelectedItem = cell.Items.Cast<CyPriority>().Single(p => p.Priority == 4);

                Assert.Equal(4, model.GetInterruptData(cm4, "0").Priority.Priority);
                Assert.True(model.GetInterruptData(cm4, "1").Priority.IsDefault);
                CyDictionary<string, CyResourceEntry> stored;
                Assert.True(mgr.TryGetAssociatedData(CyResourceDWRKey.UserEntries, out stored));
                Assert.Equal("4", stored["0"].Value);
            }
        }

        [Fact]
        public void AChannelEnabledInTheDmaEditorIsThatRowsChannelWhateverTheSort()
        {
            var device = new P033_Device();
            CyDWRMgr mgr = P033_Factory.SelectDevice(device, m => new CyFmInterruptModel(m, null), m => new CyFmDmaModel(m, null));
            mgr.GetResourceModel<CyFmInterruptModel>(CyResourceType.Interrupt).SetMode(1);
            var dma = mgr.GetResourceModel<CyFmDmaModel>(CyResourceType.DMA);
            using (var editor = (CyFmDmaEditor)CyFmDmaEditor.GetSetupInfo(device).Item3(mgr, new NorleNo.Framework.NorleNoFramework()))
            {
                CyFmDmaTV tv = editor.DwrTv;
                Assert.Equal(new[] { "0", "1" }, tv.Rows.Select(r => tv.GetAssociatedId(r)));
                tv.Sort(tv.Columns[CyFmDmaTV.COL_NAME_NAME], CyTableViewSortDirection.Descending);
                Assert.Equal("MFS0TX", tv.Rows[0].Cells[CyFmDmaTV.COL_NAME_NAME].Value);
                ((CyTableViewCheckBoxCell)tv.GetRow("1").Cells[CyFmDmaTV.COL_NAME_ENABLE]).Checked = true;

                Assert.True(dma.GetEnabled("1"));
                Assert.False(dma.GetEnabled("0"));
            }
        }
    }
}

namespace NorleNo.Tests
{
    /// <summary>The FM clocks as the design-wide resources make them (the system model first) and solve them.</summary>
    [Collection("serial")]
    public class P033_ClockTests : IDisposable
    {
        readonly CyApp m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);

        public void Dispose()
        {
            m_app.Dispose();
        }

        [Fact]
        public void ThePllSolvesFromTheMainClockAndAnImpossibleManualSettingIsReported()
        {
            CyDWRMgr mgr = P033_Factory.SelectDevice(new P033_Device(), m => new CyFmSystemModel(m, null), m => new CyFmClockModel(m, null));
            var clocks = mgr.GetResourceModel<CyFmClockModel>(CyResourceType.CY_RESOURCE_TYPE_DCT_DCLK);
            clocks.ConfigureCLKMO(true, new CyFrequency(8, CyFrequency.MHZ_UNIT), true, CyFMClockInfoCLKMO.CyOscStabilizationCycles.CYCLES_2_5, true);

            // 80 MHz from 8 MHz: K 1, M times N 10.
            clocks.ConfigureCLKPLL(true, CyFmClocks.ClockCLKMO, "CLKMO", new CyFrequency(80, CyFrequency.MHZ_UNIT), 0, 0, 0, false,
                CyFMClockInfoCLKPLL.CyOscStabilizationCycles.CYCLES_2_9);
            Assert.Equal(string.Empty, clocks.GetErrorMsg(CyFmClocks.ClockCLKPLL));
            Assert.Equal(80e6, clocks.GetClockActualFreq(CyFmClocks.ClockCLKPLL).GetFrequencyIn(CyFrequency.HZ_UNIT), 3);
            Assert.Contains(new KeyValuePair<string, string>("__CLKMO", "8000000ul"), clocks.GetHeaders());

            // K 0 is no setting of the PLL: the solver's own message, on the PLL.
            clocks.ConfigureCLKPLL(true, CyFmClocks.ClockCLKMO, "CLKMO", new CyFrequency(80, CyFrequency.MHZ_UNIT), 0, 5, 2, true,
                CyFMClockInfoCLKPLL.CyOscStabilizationCycles.CYCLES_2_9);
            Assert.Contains("K must be from 1 to", clocks.GetErrorMsg(CyFmClocks.ClockCLKPLL));
        }
    }
}

namespace NorleNo.Tests
{
    /// <summary>The FM placement directives of the design-wide resources: only a fixed block, named as the device names it.</summary>
    [Collection("serial")]
    public class P033_PlaceDirTests : IDisposable
    {
        readonly CyApp m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);

        public void Dispose()
        {
            m_app.Dispose();
        }

        [Fact]
        public void OnlyAFixedBlockDirectiveIsAcceptedAndAMalformedOneListsTheDevicesBlocks()
        {
            CyDWRMgr mgr = P033_Factory.SelectDevice(new P033_Device(),
                m => new NorleNo.Device.FitterFM.DesignWideResources.Directives.CyFmPlaceDirModel(m));
            var stored = new CyDictionary<string, CyResourceEntry>();
            stored["UART_1"] = new CyResourceEntry("Normal:F(fm_mfs, 2)");
            stored["Timer_1"] = new CyResourceEntry("Normal:U(0,1)");
            stored["SPI_1"] = new CyResourceEntry("Normal:mfs 3");
            stored["net_1"] = new CyResourceEntry("Signal:B(AG,1)");
            mgr.SetAssociatedData(CyResourceDWRKey.PlacementDirectives, stored);
            var model = mgr.GetResourceModel<NorleNo.Device.FitLib.DesignWideResources.Directives.CyPlaceDirModel>(CyResourceType.PlaceDir);
            Assert.Equal(new[] { "UART_1", "Timer_1", "SPI_1", "net_1" }, model.Directives.Select(d => d.Name));

            model.ReloadDesign(null);
            Assert.Equal(string.Empty, model.GetErrorMsg("UART_1"));
            Assert.Equal("Directive value error: UDB location not supported on selected device", model.GetErrorMsg("Timer_1"));
            Assert.Equal("Directive value error: Malformed fixed function block spec. Must be F(fm_dma,fm_gpio,fm_mfs, i) where i is an integer",
                model.GetErrorMsg("SPI_1"));
            Assert.Equal("Directive value error: Forced signal placement not supported on selected device.", model.GetErrorMsg("net_1"));
            Assert.Equal(3, model.NoticeSet.Msgs.Count());
        }
    }
}

namespace NorleNo.Tests
{
    using NorleNo.Common.Db.GarreTec;
    using NorleNo.Common.ProjMgmt.Library;
    using NorleNo.Common.ProjMgmt.Model;
    using NorleNo.Framework;

    /// <summary>
    /// The FM fitter's mapping and allocation on a design of the test's own: a project whose folder holds the FM
    /// primitives as components, a top schematic with instances of them, elaborated and flattened by 008.
    /// </summary>
    [Collection("serial")]
    public class P033_FitterTests : IDisposable
    {
        readonly CyApp m_app;
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "p033map");
        readonly LanlaToProjectPSoCExe m_project;
        readonly CySchematic m_top;

        public P033_FitterTests()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            CyPlugin.InitializePlugins(new ICyPlugin[] { new GarreTecFactory(), new CyBGElaborator() }, new NorleNoFramework());
            if (Directory.Exists(m_dir))
            {
                Directory.Delete(m_dir, true);
            }
            Directory.CreateDirectory(m_dir);
            File.WriteAllText(Path.Combine(m_dir, "fm_mfs_v1_0.cycomp"), "<component name='fm_mfs_v1_0' instanceName='UART'><file type='VERILOG' name='fm_mfs.v'/>" +
                "<terminal name='sin' direction='input'/><terminal name='sot' direction='output'/></component>");
            File.WriteAllText(Path.Combine(m_dir, "fm_gpio_v1_0.cycomp"), "<component name='fm_gpio_v1_0' instanceName='Pin'><file type='VERILOG' name='fm_gpio.v'/>" +
                "<terminal name='io' direction='input'/></component>");
            File.WriteAllText(Path.Combine(m_dir, "fm_adc_v1_0.cycomp"), "<component name='fm_adc_v1_0' instanceName='ADC'><file type='VERILOG' name='fm_adc.v'/></component>");
            File.WriteAllText(Path.Combine(m_dir, "Top.cycomp"), "<component name='Top' instanceName='Top'><file type='SCHEMATIC' name='Top.cysch'/></component>");
            m_project = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "p.cyprj"));
            m_top = new CySchematic("Top", m_project, Path.Combine(m_dir, "Top.cysch"));
        }

        public void Dispose()
        {
            m_app.Dispose();
        }

        private void Place(string compName, float x)
        {
            CyComponentMaster master = m_project.Library.GetComponentMaster(compName, null);
            CyInst inst = CyInst.Create(master, CyInst.CreateSymbol(master, m_project), m_top, new CyEditorInstBindContext(m_top));
            m_top.InsertInst(inst);
            inst.Shape.MoveBy(x, 0);
        }

        private CyFlatDesign Elaborate()
        {
            var design = new CyFullDesign();
            Assert.True(design.ElaborateForUnitTest(m_top).IsOk);
            design.Flatten();
            return design.FlatDesign;
        }

        private CyRsltOrErr<CyFmMappedDesign> Map(P033_Device device)
        {
            return CyFmMapper.Map(device, Elaborate());
        }

        [Fact]
        public void EachInstanceIsACellOfItsPrimitiveAndAnUnknownPrimitiveFailsTheMapping()
        {
            var device = new P033_Device();
            device.Blocks["fm_mfs"] = P033_Device.Mfs;
            device.Blocks["fm_gpio"] = P033_Device.Gpio;
            Place("fm_mfs_v1_0", 0);
            Place("fm_gpio_v1_0", 240);
            m_top.InsertWire(new CyWire(new CyWireShape(new System.Drawing.PointF(126, 60), new System.Drawing.PointF(234, 60), null)));

            CyRsltOrErr<CyFmMappedDesign> mapped = Map(device);
            Assert.True(mapped.IsOk);
            Assert.Equal("fm_mfs", mapped.Value.GetCell("UART_1").BlockType);
            CyFmTerminal sot = mapped.Value.GetCell("UART_1").TryGetTerminal("sot");
            Assert.Same(sot, sot.Signal.Source);
            Assert.Same(mapped.Value.GetCell("Pin_1").TryGetTerminal("io"), sot.Signal.Sink);

            // The device has no ADC primitive.
            Place("fm_adc_v1_0", 480);
            Assert.True(Map(device).IsNotOk);
        }
        /// <summary>
        /// The fitter's run (what its program runs once its plug-ins are loaded) on a saved project of the tests' FM device, whose
        /// catalog and FM plug-in the program would load: a serial block driving a pin is mapped, allocated, placed on a serial
        /// block a pad of its pin carries, the pin's pad goes to the fit file and the pin function to cyfitter.h; with three
        /// serial blocks, where the pads reach two, the usage is written and the overuse stops the run.
        /// </summary>
        [Fact]
        public void TheRunPlacesAndWritesTheFitFileAndCodeAndATooBigDesignIsReported()
        {
            var device = new P033_Device();
            device.Blocks["fm_mfs"] = P033_Device.Mfs;
            device.Blocks["fm_gpio"] = P033_Device.Gpio;
            device.FmData.DefaultUserPdlFile = Path.Combine(m_dir, "pdl_user_default.h");
            File.WriteAllText(device.FmData.DefaultUserPdlFile, "#define PDL_ON 1\n");
            CyDcPlugin.GetAppPlugin().DeviceCatalog = new P033_Catalog(device);
            var fm = new CyFitterFmPlugin();
            fm.Init(null);
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = m_dir;
            try
            {
                Place("fm_mfs_v1_0", 0);
                Place("fm_gpio_v1_0", 240);
                // A saved wire carries its name's label, as the editor draws it.
                var label = new CyAttachedAnnotation("", new System.Drawing.PointF(126, 60), 1, System.Drawing.FontFamily.GenericSansSerif,
                    System.Drawing.FontStyle.Regular, System.Drawing.StringFormat.GenericDefault);
                m_top.InsertWire(new CyWire(new CyWireShape(new System.Drawing.PointF(126, 60), new System.Drawing.PointF(234, 60), label)));
                CyErr fit = Fit(device);
                Assert.True(fit.IsOk, fit.Message);
                // The serial block went to instance 0, whose sot only P0[1] carries.
                string code = File.ReadAllText(Path.Combine(m_dir, "cyfitter.h"));
                Assert.Contains("#define Pin_1_GPIO_PORT_NUM 0u", code);
                Assert.Contains("#define Pin_1_GPIO_PIN_NUM 1u", code);
                Assert.Contains("#define CYDEV_SetPinFunc__UART_1__Pin_1  SetPinFunc_SOT0_0", code);
                Assert.Contains("Name=\"Pins\"", File.ReadAllText(Path.Combine(m_dir, "p.cyfit")));
                Assert.True(File.Exists(Path.Combine(m_dir, "pdl_user.h")));

                Place("fm_mfs_v1_0", 480);
                Place("fm_mfs_v1_0", 720);
                CyErr err = Fit(device);
                Assert.Equal("The design needs more fm_mfs blocks than the device has", err.Message);
                Assert.Equal(3u, CyFmFitFile.ReadResourceUsage(Path.Combine(m_dir, "p.cyfit")).Value["fm_mfs"]);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                fm.Closed();
            }
        }

        /// <summary>
        /// Issue 19's pin assignment through the run: the pin locked on P1[1] in the project's design-wide resources (as the
        /// pins tab stores it) is placed there, and takes the serial block to instance 2, the one whose sot that pad carries;
        /// locked on P2[1], which carries no serial block's sot, it stops the run with the placer's reason.
        /// </summary>
        [Fact]
        public void APinLockedInTheDesignWideResourcesIsWhereTheRunPlacesIt()
        {
            var device = new P033_Device();
            device.Blocks["fm_mfs"] = P033_Device.Mfs;
            device.Blocks["fm_gpio"] = P033_Device.Gpio;
            device.FmData.DefaultUserPdlFile = Path.Combine(m_dir, "pdl_user_default.h");
            File.WriteAllText(device.FmData.DefaultUserPdlFile, "#define PDL_ON 1\n");
            CyDcPlugin.GetAppPlugin().DeviceCatalog = new P033_Catalog(device);
            var fm = new CyFitterFmPlugin();
            fm.Init(null);
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = m_dir;
            try
            {
                Place("fm_mfs_v1_0", 0);
                Place("fm_gpio_v1_0", 240);
                var label = new CyAttachedAnnotation("", new System.Drawing.PointF(126, 60), 1, System.Drawing.FontFamily.GenericSansSerif,
                    System.Drawing.FontStyle.Regular, System.Drawing.StringFormat.GenericDefault);
                m_top.InsertWire(new CyWire(new CyWireShape(new System.Drawing.PointF(126, 60), new System.Drawing.PointF(234, 60), label)));
                string pin = m_top.Insts.Single(i => i.ComponentName == "fm_gpio_v1_0").InstGuidPath;
                File.WriteAllText(Path.Combine(m_dir, "p.cydwr"), "<DesignWideResources><Section name='PinsData'>" +
                    "<Entry key='" + pin + "#0' value='1,1,Assigned,False,0'/></Section></DesignWideResources>");
                CyErr fit = Fit(device);
                Assert.True(fit.IsOk, fit.Message);
                string code = File.ReadAllText(Path.Combine(m_dir, "cyfitter.h"));
                Assert.Contains("#define Pin_1_GPIO_PORT_NUM 1u", code);
                Assert.Contains("#define Pin_1_GPIO_PIN_NUM 1u", code);
                Assert.Contains("#define CYDEV_SetPinFunc__UART_1__Pin_1  SetPinFunc_SOT2_0", code);

                File.WriteAllText(Path.Combine(m_dir, "p.cydwr"), "<DesignWideResources><Section name='PinsData'>" +
                    "<Entry key='" + pin + "#0' value='2,1,Assigned,False,0'/></Section></DesignWideResources>");
                fit = Fit(device);
                Assert.Equal("UART_1 terminal UART_1.sot cannot connect to pin P2[1]", fit.Message);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                fm.Closed();
            }
        }

        private CyErr Fit(P033_Device device)
        {
            return CyFmFitter.Run(new[] { "-p", Save(device) }, TimeSpan.Zero);
        }

        private string Save(ICyDcDevice device)
        {
            string top = Path.Combine(m_dir, "Top", "Top.cysch");
            Directory.CreateDirectory(Path.GetDirectoryName(top));
            CyErr err;
            Assert.True(m_top.Save(top, true, out err));
            var project = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "p.cyprj")) { SelectedDevice = device };
            project.TopComponent = (LanlaToComponent)project.AddPath(Path.GetDirectoryName(top));
            project.Save();
            return project.CanonicalName;
        }

        /// <summary>
        /// The program (mono bin/cyfmfitter.exe -p) on a saved project for the catalog's own FM device, whose data the catalog
        /// reads from devices/FM0+_S6E1A1.txt: a serial block driving a pin is fitted (the pin on the pad carrying the serial
        /// block's sot, its driver switched on in pdl_user.h); with three serial blocks, where the device has two, the run
        /// stops with the code's own error.
        /// </summary>
        [Fact]
        public void TheProgramFitsAProjectForTheCatalogsFmDeviceAndReportsTooManySerialBlocks()
        {
            ICyDcDevice device = CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice("FM0+_S6E1A1");
            Place("fm_mfs_v1_0", 0);
            Place("fm_gpio_v1_0", 240);
            var label = new CyAttachedAnnotation("", new System.Drawing.PointF(126, 60), 1, System.Drawing.FontFamily.GenericSansSerif,
                System.Drawing.FontStyle.Regular, System.Drawing.StringFormat.GenericDefault);
            m_top.InsertWire(new CyWire(new CyWireShape(new System.Drawing.PointF(126, 60), new System.Drawing.PointF(234, 60), label)));
            string output;
            Assert.Equal(0, P033_FitterProgramTests.Run(m_dir, Save(device), out output));
            Assert.Contains("#define CYDEV_SetPinFunc__UART_1__Pin_1  SetPinFunc_SOT0", File.ReadAllText(Path.Combine(m_dir, "cyfitter.h")));
            Assert.Contains("#define PDL_PERIPHERAL_ENABLE_MFS0   PDL_ON", File.ReadAllText(Path.Combine(m_dir, "pdl_user.h")));

            Place("fm_mfs_v1_0", 480);
            Place("fm_mfs_v1_0", 720);
            Assert.Equal(1, P033_FitterProgramTests.Run(m_dir, Save(device), out output));
            Assert.Contains("fmf.M0006: The design is using 3 fm_mfs, but the device only has 2 fm_mfs.", output);
        }
    }
}

namespace NorleNo.Tests
{
    using System.Windows.Forms;
    using NorleNo.Common.ProjMgmt.Model;
    using NorleNo.Framework;
    using NorleNo.Gde.Common;
    using NorleNo.Gde.DesignWideResources;

    /// <summary>The device catalog with the FM device of the tests.</summary>
    class P033_Catalog : ICyDcCatalog
    {
        readonly ICyDcDevice m_device;

        public P033_Catalog(ICyDcDevice device) { m_device = device; }
        public string Name { get { return "P033"; } }
        public ICyDcDevice GetDevice(uint siliconId) { return m_device; }
        public ICyDcDevice GetDevice(string name) { return name == m_device.PartNumber ? m_device : null; }
        public string LookupDeviceDisplayName(uint siliconId, CyDcSiliconRev revision, bool withRevision) { return m_device.PartNumber; }
        public IEnumerable<ICyDcDevice> Devices { get { return new[] { m_device }; } }
        public ICyDcDevice DefaultDevice { get { return m_device; } }
        public IEnumerable<ICyDcHardwareArchitecture> HardwareArchitectures { get { return new ICyDcHardwareArchitecture[0]; } }
        public IEnumerable<ICyDcDevice> GetDevices() { return Devices; }
        public IEnumerable<ICyDcMarketingFamily> MarketingFamilies { get { return new ICyDcMarketingFamily[0]; } }
        public ICyDcMarketingFamily GetMarketingFamily(string name) { return null; }
    }

    /// <summary>
    /// The design-wide resources of a project for the catalog's FM device (devices/FM0+_S6E1A1.txt) opened as the IDE opens
    /// them (the GDE plug-in's .cydwr factory), with the FM fitter's plug-in loaded as the IDE's plug-ins file loads it: the
    /// FM clock and interrupt editors are among the tabs, and a priority chosen in the interrupt editor is saved with the
    /// project and reaches the code the fit generates.
    /// </summary>
    [Collection("serial")]
    public class P033_DwrEditorTests : IDisposable
    {
        readonly CyApp m_app;
        readonly NorleNoFramework m_framework = new NorleNoFramework();
        readonly CyFitterFmPlugin m_fm = new CyFitterFmPlugin();
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "p033-dwr-" + Guid.NewGuid().ToString("N"));
        readonly ICyDcDevice m_device;

        public P033_DwrEditorTests()
        {
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            m_device = CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice("FM0+_S6E1A1");
            // The IDE's editors are made with the main window's framework (as NorleNoApp sets it).
            NorleNoFramework.MainFramework = m_framework;
            CyPlugin.InitializePlugins(new ICyPlugin[] { new ValleRixPlugin(), m_fm }, m_framework);
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            m_fm.Closed();
            NorleNoFramework.MainFramework = null;
            m_app.Dispose();
            Directory.Delete(m_dir, true);
        }

        private CyDWREditor Open()
        {
            CyErr err;
            string file = Path.Combine(m_dir, "Design.cydwr");
            Assert.True(m_framework.DocumentManager.OpenFile(file, out err), err.Message);
            ICyDocument doc;
            Assert.True(m_framework.DocumentManager.TryGetDocument(file, out doc));
            return (CyDWREditor)doc;
        }

        [Fact]
        public void TheFmClockAndInterruptEditorsAreShownAndAChosenPriorityIsGenerated()
        {
            new LanlaToProjectPSoCExe(Path.Combine(m_dir, "Design.cyprj")) { SelectedDevice = m_device }.Save();
            CyDWREditor doc = Open();
            CyDWRTabControl tabs = doc.Controls.OfType<CyDWRTabControl>().Single();
            Assert.IsType<CyFmClockEditor>(tabs.GetEditor(NorleNo.Device.FitLib.cyfitlib.Clocks));
            var interrupts = (CyFmInterruptEditor)tabs.GetEditor(NorleNo.Device.FitLib.cyfitlib.Interrupts);
            var cell = (CyTableViewComboBoxCell)interrupts.DwrTv.GetRow("1").Cells[CyOldInterruptTV.COL_NAME_PRIORITY];
            cell.SelectedItem = cell.Items.Cast<CyPriority>().Single(p => p.Priority == 2);
            doc.Save();
            m_framework.DocumentManager.CloseDocument(doc);

            // The fit reads the project as saved; its code generation writes the priority.
            CyErr err;
            CyDWRMgr mgr = LanlaToProjectPSoCExe.GetDWRMgr(Path.Combine(m_dir, "Design.cydwr"), out err);
            var project = mgr.GetOwningProject<LanlaToProjectPSoCExe>();
            var options = new NorleNo.Device.FitLib.Models.CyFitterOptions(project, m_dir);
            Assert.True(options.ProcessProject());
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = m_dir;
            try
            {
                var placement = new CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>>(new Dictionary<CyFmCell, CyFmBlock>());
                Assert.True(CyFmCodeGen.Generate(null, placement, options, CyFmChip.Create(m_device, null), null, new string[0],
                    out var buildItems, out var referenceItems, out var elabDeps).IsOk);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            Assert.Contains("#define SWWDG__INTC_PRIOR_NUM 2u", File.ReadAllText(Path.Combine(m_dir, "cyfitter.h")));
        }
    }
}

namespace NorleNo.Tests
{
    using NorleNo.Common.Db.GarreTec;
    using NorleNo.Device.FitterFM.DesignWideResources.MFT;
    using NorleNo.Common.ProjMgmt.Model;
    using NorleNo.Framework;

    /// <summary>
    /// The FM multi-function timer's settings (the MFT model the family's factory makes for a device with an MFT): a
    /// waveform channel configured while the output compare channels it drives are not is an error on its MFT (as is a
    /// compare channel without its timer), a configured channel switches its driver on in the driver library's user file, and the
    /// fit's code generation writes the configured channels into cymft_config.h/.c.
    /// </summary>
    [Collection("serial")]
    public class P033_MftTests : IDisposable
    {
        readonly CyApp m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);

        public P033_MftTests()
        {
            CyPlugin.InitializePlugins(new ICyPlugin[] { new CyBGElaborator() }, new NorleNoFramework());
        }

        public void Dispose()
        {
            m_app.Dispose();
        }

        [Fact]
        public void AWaveformChannelNeedsItsCompareChannelsAndAConfiguredChannelEnablesItsDriver()
        {
            var device = new P033_Device();
            CyDcFmData fm = device.FmData;
            device.FmData = new CyDcFmData(fm.ResourceCounts.Concat(new[] { new KeyValuePair<string, uint>("fm_mft", 1) }).ToDictionary(c => c.Key, c => c.Value))
            {
                FmClockRange = fm.FmClockRange,
                FmMainPllInOutRange = fm.FmMainPllInOutRange,
            };
            // The timer's channels check the clocks they count.
            CyDWRMgr mgr = P033_Factory.SelectDevice(device, m => new CyFmSystemModel(m, null), m => new CyFmClockModel(m, null), m => new CyMftModel(m, null));
            var model = mgr.GetResourceModel<CyMftModel>(CyResourceType.MFT);
            CyMftData mft = model.CreateMftDataForEdit(0);
            Assert.True(mft.SetValue("WFG ch.10", "Configure", "True").IsOk);
            model.SetMftData(mft);
            model.ReloadDesign(null);
            Assert.Contains("WFG ch.10", model.NoticeSet.Msgs.Single().MsgText);

            mft = model.CreateMftDataForEdit(0);
            Assert.True(mft.SetValue("OCU ch.0", "Configure", "True").IsOk);
            Assert.True(mft.SetValue("OCU ch.1", "Configure", "True").IsOk);
            Assert.True(mft.SetValue("FRT ch.0", "Configure", "True").IsOk);
            model.SetMftData(mft);
            model.ReloadDesign(null);
            Assert.Empty(model.NoticeSet.Msgs);
            var defines = new HashSet<string>();
            model.EnableDefinesInPdlUserFile(defines);
            Assert.Contains("PDL_PERIPHERAL_ENABLE_MFT0_OCU", defines);

            // The fit's code generation writes the timers' configuration, the MFT model's files, with the fitter's header.
            string dir = Path.Combine(Path.GetTempPath(), "p033-mft-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                device.FmData.DefaultUserPdlFile = Path.Combine(dir, "pdl_user_default.h");
                File.WriteAllText(device.FmData.DefaultUserPdlFile, string.Empty);
                var project = new LanlaToProjectPSoCExe(Path.Combine(dir, "m.cyprj")) { SelectedDevice = device, DWRMgr = mgr };
                var options = new NorleNo.Device.FitLib.Models.CyFitterOptions(project, dir);
                Assert.True(options.ProcessProject());
                var placement = new CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>>(new Dictionary<CyFmCell, CyFmBlock>());
                Assert.True(CyFmCodeGen.Generate(null, placement, options, CyFmChip.Create(device, null), null, new string[0],
                    out var buildItems, out var referenceItems, out var elabDeps).IsOk);
                Assert.Contains("extern const stc_mft_ocu_config_t Mft0_OCUCh0_Config;", File.ReadAllText(Path.Combine(dir, "cymft_config.h")));
                Assert.Contains("const stc_mft_ocu_config_t Mft0_OCUCh1_Config =", File.ReadAllText(Path.Combine(dir, "cymft_config.c")));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }
    }
}

namespace NorleNo.Tests
{
    using System.Diagnostics;

    /// <summary>The FM fitter run as its user runs it (mono bin/cyfmfitter.exe): its Main loads its plug-ins and runs the fit.</summary>
    [Collection("serial")]
    public class P033_FitterProgramTests : IDisposable
    {
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "p033-prog-" + Guid.NewGuid().ToString("N"));

        public P033_FitterProgramTests() { Directory.CreateDirectory(m_dir); }

        public void Dispose() { Directory.Delete(m_dir, true); }

        /// <summary>Runs the program on the project in the folder; its exit code, and what it wrote in output.</summary>
        internal static int Run(string dir, string project, out string output)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cyfmfitter.exe");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" -p \"" + project + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                WorkingDirectory = dir,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(info))
            {
                var err = p.StandardError.ReadToEndAsync();
                output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000));
                output += err.Result;
                return p.ExitCode;
            }
        }

        [Fact]
        public void AProjectThatIsNotThereStopsTheRun()
        {
            string output;
            Assert.Equal(1, Run(m_dir, Path.Combine(m_dir, "none.cyprj"), out output));
            Assert.Contains("Unable to open the project", output);
            Assert.Contains("cyfmfitter: The program aborted due to the error(s) listed above.", output);
        }
    }
}
