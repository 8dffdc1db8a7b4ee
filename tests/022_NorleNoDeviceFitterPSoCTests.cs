using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The PSoC 4 PLL solver, called as the PLL clock model and its configure dialog call it: with the
    /// PLL's legal input and output ranges and the device's maximum speed (those of CyM0S8ClockInfoPLL).
    /// </summary>
    public class P022_PllSolverTests
    {
        static readonly Type Solver = Type.GetType(
            "NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyPLLSolver, NorleNo.Device.FitterPSoC", true);

        static CyClkRange Mhz(double mhz, double minus = 0, double plus = 0)
        {
            return new CyClkRange(new CyFrequency(mhz, 6).ToPeriodfs(), minus, plus);
        }

        // 1 to 48 MHz in (2 % either side), 22.5 to 104 MHz out, a 48 MHz device with 5 % allowance.
        static readonly CyClkRange InMin = Mhz(1, 2, 0), InMax = Mhz(48, 0, 2);
        static readonly CyClkRange OutMin = Mhz(22.5), OutMax = Mhz(104);
        static readonly CyClkRange DeviceMax = new CyClkRange(new CyFrequency(48, 6).ToPeriodfs() / 1.05, 0, 0);

        static CyErr Solve(double desiredMhz, CyClkRange source, out int p, out int q, out double fvco)
        {
            MethodInfo solve = Solver.GetMethods().Single(m => m.Name == "Solve" && m.GetParameters().Length == 9);
            object[] args = { "PLL", new CyFrequency(desiredMhz, 6), source, InMin, InMax, OutMin, OutMax, DeviceMax, null };
            return Result(solve.Invoke(null, args), args[8], out p, out q, out fvco);
        }

        static CyErr SolveManual(CyClkRange source, int pIn, int qIn, out int p, out int q, out double fvco)
        {
            MethodInfo solve = Solver.GetMethods().Single(m => m.Name == "Solve" && m.GetParameters().Length == 10);
            object[] args = { "PLL", source, InMin, InMax, OutMin, OutMax, DeviceMax, pIn, qIn, null };
            return Result(solve.Invoke(null, args), args[9], out p, out q, out fvco);
        }

        static CyErr Result(object err, object data, out int p, out int q, out double fvco)
        {
            p = q = -1;
            fvco = 0;
            if (data != null)
            {
                p = (int)data.GetType().GetField("P").GetValue(data);
                q = (int)data.GetType().GetField("Q").GetValue(data);
                fvco = (double)data.GetType().GetField("FVCO").GetValue(data);
            }
            return (CyErr)err;
        }

        [Fact]
        public void Automatic_FindsTheExactDividersOrTheClosestWithinTheLegalRange()
        {
            int p, q;
            double fvco;
            // 24 MHz in, 48 MHz out: the first Q (8) already gives it exactly.
            Assert.True(Solve(48, Mhz(24), out p, out q, out fvco).IsOk);
            Assert.Equal(new[] { 16, 8 }, new[] { p, q });
            Assert.Equal(48.0, fvco, 6);

            // 50 MHz: Q 8..11 give 51, 50.67, 50.4, 50.18 MHz; Q = 12 gives 50 MHz exactly.
            Assert.True(Solve(50, Mhz(24), out p, out q, out fvco).IsOk);
            Assert.Equal(new[] { 25, 12 }, new[] { p, q });

            // 33.3 MHz from 24 MHz has no exact pair: the closest one found is kept.
            Assert.True(Solve(33.3, Mhz(24), out p, out q, out fvco).IsOk);
            Assert.True(Math.Abs(fvco - 33.3) < 0.05, fvco.ToString());
            Assert.Equal(24.0 * p / q, fvco, 9);
        }

        [Fact]
        public void Automatic_RefusesOutputsAndSourcesOutsideTheLegalRanges()
        {
            int p, q;
            double fvco;
            CyErr err = Solve(60, Mhz(24), out p, out q, out fvco);
            Assert.True(err.IsNotOk);
            Assert.Contains("outside the legal range", err.Message);
            Assert.Equal(-1, p);

            err = Solve(20, Mhz(24), out p, out q, out fvco);
            Assert.True(err.IsNotOk);

            // 60 MHz is above the PLL's 48 MHz (+2 %) input.
            err = Solve(48, Mhz(60), out p, out q, out fvco);
            Assert.True(err.IsNotOk);
            Assert.Contains("source clock is running at", err.Message);
        }

        [Fact]
        public void Manual_ChecksTheGivenDividers()
        {
            int p, q;
            double fvco;
            Assert.True(SolveManual(Mhz(24), 16, 8, out p, out q, out fvco).IsOk);
            Assert.Equal(48.0, fvco, 6);

            // Q runs from ceil(24/3) = 8 to min(24, 64) = 24; P from 4 to 259.
            CyErr err = SolveManual(Mhz(24), 16, 25, out p, out q, out fvco);
            Assert.Equal("Q is outside of the legal range of 8 - 24.", err.Message);
            err = SolveManual(Mhz(24), 3, 8, out p, out q, out fvco);
            Assert.Equal("P is outside of the legal range of 4 - 259.", err.Message);

            // 24 * 40 / 8 = 120 MHz is faster than the device allows.
            err = SolveManual(Mhz(24), 40, 8, out p, out q, out fvco);
            Assert.True(err.IsNotOk);
            Assert.Equal(40, p);
        }
    }

    /// <summary>
    /// The PLL's configure dialog as the PLL clock's control opens it: it solves P and Q for the
    /// wanted frequency, or takes the user's P and Q, and shows the result or the error.
    /// </summary>
    [Collection("serial")]
    public class P022_PllConfigDialogTests
    {
        static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static int Prop(object form, string name)
        {
            return (int)form.GetType().GetProperty(name).GetValue(form);
        }

        static CyClkRange Mhz(double mhz, double minus = 0, double plus = 0)
        {
            return new CyClkRange(new CyFrequency(mhz, 6).ToPeriodfs(), minus, plus);
        }

        [Fact]
        public void SolvesForTheWantedFrequencyThenTakesTheUsersDividers()
        {
            Type type = Type.GetType("NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks.CyPLLConfigDialog, NorleNo.Device.FitterPSoC", true);
            using (Form dialog = (Form)Activator.CreateInstance(type, "PLL", "IMO", Mhz(24), "",
                Mhz(1, 2, 0), Mhz(48, 0, 2), Mhz(22.5), Mhz(104),
                new CyClkRange(new CyFrequency(48, 6).ToPeriodfs() / 1.05, 0, 0)))
            {
                type.GetMethod("Init").Invoke(dialog, new object[] { new CyFrequency(50, 6), 16, 8, false });
                Assert.Equal(25, Prop(dialog, "P"));
                Assert.Equal(12, Prop(dialog, "Q"));
                Assert.StartsWith("Actual frequency: 50", Field<Label>(dialog, "m_frequencyLabel").Text);

                // Manual: the user's P and Q give the frequency, written back as the wanted one.
                Field<RadioButton>(dialog, "m_manualRadioButton").Checked = true;
                Field<NumericUpDown>(dialog, "m_pNumericUpDown").Value = 24;
                Assert.StartsWith("Actual frequency: 48", Field<Label>(dialog, "m_frequencyLabel").Text);
                Assert.Equal("48", Field<TextBox>(dialog, "m_desiredFreqTextBox").Text);
                ErrorProvider errors = Field<ErrorProvider>(dialog, "m_errorProvider");
                Assert.Equal("", errors.GetError(Field<RadioButton>(dialog, "m_manualRadioButton")));

                // 24 * 26 / 12 = 52 MHz is faster than the device allows.
                Field<NumericUpDown>(dialog, "m_pNumericUpDown").Value = 26;
                Assert.Contains("outside the legal range", errors.GetError(Field<RadioButton>(dialog, "m_manualRadioButton")));

                // Back to automatic with a wanted frequency that is no number.
                Field<RadioButton>(dialog, "m_automaticRadioButton").Checked = true;
                Field<TextBox>(dialog, "m_desiredFreqTextBox").Text = "fast";
                Assert.Equal("Actual frequency: ERROR", Field<Label>(dialog, "m_frequencyLabel").Text);
            }
        }
    }

    /// <summary>
    /// The netlist the fitter reads: 022's block definitions made in a design (as the mapper makes
    /// them), instances of them and the signals between their ports.
    /// </summary>
    public class P022_NetlistTests
    {
        class Rtl : NorleNo.Common.Db.DeviceDb.Arch.DralaLixRtl
        {
            public Rtl() : base(new NorleNo.Common.Db.DeviceDb.Arch.CyDB(), 1) { }
        }

        static NorleNo.Common.Db.DeviceDb.Arch.CyCompDef Def(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design, string name)
        {
            Type type = Type.GetType("NorleNo.Device.FitterPSoC.Common.Arch." + name + ", NorleNo.Device.FitterPSoC", true);
            return (NorleNo.Common.Db.DeviceDb.Arch.CyCompDef)Activator.CreateInstance(type, design);
        }

        [Fact]
        public void ABlockDrivesItsSignalAloneAndItsBusesTakeTheirWidthFromTheInstance()
        {
            var design = new Rtl();
            var dma = Def(design, "CyCompDefP3DrqRtl");
            Assert.Same(dma, design.CompDefMgr.Locate("cy_dma_v1_0"));
            Assert.Equal(new[] { "drq", "trq", "nrq" }, dma.PortDefs.Select(p => p.Name));
            var nrq = dma.GetPortDef("nrq");
            var drq = dma.GetPortDef("drq");

            var first = new NorleNo.Common.Db.DeviceDb.Arch.CyComp(design, dma, design.NameMgr.FindName("dma_1"));
            var second = new NorleNo.Common.Db.DeviceDb.Arch.CyComp(design, dma, design.NameMgr.FindName("dma_2"));
            var sig = design.SigMgr.Create(design.NameMgr.FindName("req"), NorleNo.Common.Db.DeviceDb.Arch.CySignalType.DIGITAL);
            first.SetSignal(sig, nrq);
            second.SetSignal(sig, drq);
            Assert.Same(first.GetPort(nrq), sig.Source);
            Assert.Same(second.GetPort(drq), Assert.Single(sig.Targets));
            // A second output on the same signal is refused; a constant has no driver.
            Assert.Throws<InvalidOperationException>(() => second.SetSignal(sig, nrq));
            Assert.Throws<InvalidOperationException>(() => sig.MakeConstant(1));
            // Taking the driver away frees the signal; its signals number on from the design's first id.
            NorleNo.Common.Db.DeviceDb.Arch.CyComp.Destroy(first);
            Assert.Null(sig.Source);
            Assert.Equal(2, NorleNo.Common.Db.DeviceDb.Arch.DralaLix.GetStartingSigId(design));

            // The LCD's common and segment buses are as wide as the instance's parameters say.
            var lcd = Def(design, "CyCompDefP4LcdRtl");
            var props = new System.Collections.Generic.Dictionary<NorleNo.Common.Db.DeviceDb.Arch.CyName, object>
            {
                { design.NameMgr.FindName("common_width"), 4 },
                { design.NameMgr.FindName("segment_width"), "24" },
            };
            var panel = new NorleNo.Common.Db.DeviceDb.Arch.CyComp(design, lcd, design.NameMgr.FindName("lcd"), props);
            Assert.Equal(4, panel.GetPorts(lcd.GetPortDef("common")).Count());
            Assert.Equal(24, panel.GetPorts(lcd.GetPortDef("segment")).Count());
            Assert.Equal("segment[23]", panel.Ports.Last().Name);
            Assert.Single(panel.GetPorts(lcd.GetPortDef("clock")));
        }
    }

    /// <summary>
    /// The configuration the fitter writes: sections of words at a register of the device's map, and
    /// the switches of the routing boxes whose marks those words record.
    /// </summary>
    public class P022_ConfigBitsTests
    {
        [Fact]
        public void ValuesSpreadOverTheWordsOfASectionLowBytesFirst()
        {
            var reg = new NorleNo.Common.Base.CyRegister("", "PRT1_DR", 0x40005110, 8);
            var sec = new NorleNo.Common.Db.DeviceDb.Arch.CyConfigBitsSection("IOPINS0_1", reg, 4u,
                NorleNo.Common.Db.DeviceDb.Arch.CyDevSection.DEV_REG, NorleNo.Common.Db.DeviceDb.Arch.ConfigBitsWordSize.Byte, 8);
            Assert.Equal("CYREG_PRT1_DR + 0x4u", sec.AddressWithOffset);
            Assert.Equal(-1, sec.NextNonZeroWord(0));

            sec.SetWords(2, 0x12345678, NorleNo.Common.Db.DeviceDb.Arch.ConfigBitsWordSize.DWord);
            Assert.Equal(new uint[] { 0, 0, 0x78, 0x56, 0x34, 0x12, 0, 0 }, Enumerable.Range(0, 8).Select(sec.GetWord));
            Assert.Equal(0x3456, sec.GetShortWord(3, NorleNo.Common.Db.DeviceDb.Arch.ConfigBitsWordSize.ShortWord));
            Assert.Equal(2, sec.NextNonZeroWord(0));

            sec.SetBit(7, 7, true);
            sec.SetBit(2, 3, false);
            Assert.Equal(0x70u, sec.GetWord(2));
            Assert.Equal(0x80u, sec.GetWord(7));
            Assert.Equal(7, sec.NextNonZeroWord(6));
            Assert.Throws<ArgumentOutOfRangeException>(() => sec.SetBit(0, 8, true));
            Assert.Throws<ArgumentOutOfRangeException>(() => sec.GetWord(8));

            // A section of 32-bit words: a byte value goes into the low byte of its word alone.
            var wide = new NorleNo.Common.Db.DeviceDb.Arch.CyConfigBitsSection("HSIOM", reg,
                NorleNo.Common.Db.DeviceDb.Arch.CyDevSection.HSIOM, NorleNo.Common.Db.DeviceDb.Arch.ConfigBitsWordSize.BITS_32, 1);
            wide.SetWord(0, 0xAABBCCDD);
            wide.SetWords(0, 0x11, NorleNo.Common.Db.DeviceDb.Arch.ConfigBitsWordSize.Byte);
            Assert.Equal(0xAABBCC11u, wide.GetWord(0));
        }

        [Fact]
        public void ASwitchClosesOnlyWhereItHasOneAndAMuxOutputFollowsOneInput()
        {
            var pattern = new NorleNo.Common.Db.DeviceDb.Arch.CySwitchPattern(2, 2, new[] { new[] { 0 }, new[] { 1 } });
            Assert.Throws<InvalidOperationException>(() => pattern.Mark(0, 1));
            pattern.Mark(1, 1);
            Assert.True(pattern.IsMarked(1, 1));
            Assert.False(pattern.IsMarked(0, 0));

            var mux = new NorleNo.Common.Db.DeviceDb.Arch.CyMuxBox(null, null, "clk_mux", 3, 1);
            mux.Initialize();
            Assert.Equal(new[] { "input_0", "input_1", "input_2", "output_0" }, mux.Jacks.Select(j => j.NameTag));
            Assert.Equal(-1, mux.GetValue());
            mux.Mark(0, 2);
            mux.Mark(0, 1);
            Assert.Equal(1, mux.GetValue());
            Assert.False(mux.SwitchPattern.IsMarked(0, 2));
            Assert.Equal("output_0", mux.GetOwnedJackAt(mux.SwitchPattern.NumMJacks).NameTag);
        }
    }

    /// <summary>The routing architecture the fitter describes for the router.</summary>
    public class P022_RouterArchTests
    {
        [Fact]
        public void InstancesJoinTheirOwnPortsToNetsAndMergedNetsKeepEveryTerminal()
        {
            var arch = new NorleNo.Device.FitLib.Tools.Router.CySjArch();
            var cell = arch.CreateBlockType("drqcell");
            var drq = cell.CreatePortAndNet("drq", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.Input);
            var top = arch.CreateBlockType("chip");
            var other = top.CreatePort("clk", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.Input);
            var a = top.CreateNet("a");
            var b = top.CreateNet("b");
            var i0 = top.CreateInst("drq_0", cell);
            var i1 = top.CreateInst("drq_1", arch.GetBlockType("drqcell"));
            Assert.Same(cell.Nets["drq"], drq.Net);
            Assert.Throws<ArgumentException>(() => i0.CreateTerm(other, a));
            i0.CreateTerm(drq, a);
            i1.CreateTerm(drq, b);
            Assert.Throws<ArgumentException>(() => i1.CreateTerm(drq, a));

            a.Merge(b);
            Assert.Same(a, i1.Terminals["drq"].Net);
            Assert.Equal(2, a.Terms.Count);
            Assert.False(top.Nets.ContainsKey("b"));
        }
    }

    /// <summary>The device's architecture parameters: where a block's signal meets the DSI, and what a DSI place drives.</summary>
    public class P022_DeviceParamsTests
    {
        [Fact]
        public void ABlockSignalFindsItsDsiPlaceAndThePlaceTheTerminItDrives()
        {
            var p = new NorleNo.Common.Db.DeviceDb.Catalog.CyDcDeviceParams();
            var top = new NorleNo.Common.Db.DeviceDb.Catalog.CyDSILocation(0, NorleNo.Common.Db.DeviceDb.Catalog.CyDSILocation.DSISide.TOP, 3);
            var bottom = new NorleNo.Common.Db.DeviceDb.Catalog.CyDSILocation(1, NorleNo.Common.Db.DeviceDb.Catalog.CyDSILocation.DSISide.BOTTOM, 0);
            p.DsiLocationMap[top] = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
            {
                new System.Collections.Generic.KeyValuePair<string, string>("IO<2>", "in<0>"),
                new System.Collections.Generic.KeyValuePair<string, string>("DMAC<0>", "termin<1>"),
            };
            p.DsiLocationMap[bottom] = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
            {
                default(System.Collections.Generic.KeyValuePair<string, string>),
                new System.Collections.Generic.KeyValuePair<string, string>("Interrupt<0>", "intr"),
            };
            p.TerminDSIMap.Add(bottom);
            p.TerminDSIMap.Add(new NorleNo.Common.Db.DeviceDb.Catalog.CyDSILocation(0, NorleNo.Common.Db.DeviceDb.Catalog.CyDSILocation.DSISide.TOP, 3));

            Assert.Same(top, p.LocationOnDSI("IO", 2, "in", 0));
            Assert.Null(p.LocationOnDSI("IO", 1, "in", 0));
            Assert.Same(bottom, p.LocationOnDSI("Interrupt", 0, "intr"));
            Assert.Same(bottom, p.LocationOnDSI("Interrupt", "intr"));
            // Blocks up to the highest index that meets the DSI; empty entries are skipped.
            Assert.Equal(3, p.DSIBlockCount("IO"));
            Assert.Equal(0, p.DSIBlockCount("UDB"));
            // A place is found by its column, side and pin, not by the object.
            Assert.Equal(1, p.LocateFFBinTermin(top));
            Assert.Equal(-1, p.LocateFFBinDMA(top));
            Assert.Same(bottom, p.TerminToDsiLocation(0));
            Assert.Null(p.TerminToDsiLocation(2));
        }
    }
}
