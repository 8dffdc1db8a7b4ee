using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DFB_v1_30;
using NorleNo.Common.Base;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    [Collection("serial")]
    public class P031_CustomizerTests
    {
        /// <summary>Two data words, one ACU word and one state of two control words.</summary>
        internal const string Program =
            "// a small program\n" +
            "area data_a\n" +
            "coef: dw 0x000100\n" +
            "dw 42\n" +
            "area acu\n" +
            "dw 0x0201\n" +
            "\n" +
            "start:\n" +
            "acu(clear, clear) dmux(sa, sa) alu(set0) mac(clra)\n" +
            "acu(hold, hold) dmux(sa, sa) alu(hold) mac(hold) jmp(eob, start)\n";

        internal const string Faulty =
            "area data_a\n" +
            "dw 0x1000000\n" +
            "start:\n" +
            "acu(clear, bogus) dmux(sa, sa) alu(set0) mac(clra)\n" +
            "acu(hold, hold) dmux(sa, sa) alu(hold) mac(hold) jmp(eob, nowhere)\n";

        /// <summary>
        /// Two states that take turns: the first reads bus 1 (dmux ba, address 1), the second writes
        /// the value back out on bus 1.
        /// </summary>
        internal const string PassThrough =
            "area acu\n" +
            "dw 0x0000\n" +
            "start:\n" +
            "acu(clear, clear) dmux(sa, sa) alu(set0) mac(clra)\n" +
            "acu(hold, hold) addr(1) dmux(ba, sa) alu(seta) mac(hold) jmp(eob, second)\n" +
            "second:\n" +
            "acu(hold, hold) dmux(sa, sa) alu(hold) mac(hold)\n" +
            "acu(hold, hold) addr(1) dmux(sa, sa) alu(hold) mac(hold) write(bus) jmp(eob, start)\n";

        /// <summary>A DFB_v1_30 placed on a schematic, with the program in its code parameter.</summary>
        static P026_Placed Dfb(string code)
        {
            return new P026_Placed("DFB_v1_30").Set("AssemblyCodeString", code);
        }

        static List<CyAPICustomizer> Customize(P026_Placed dfb)
        {
            var macros = new Dictionary<string, string> { { "INSTANCE_NAME", "DFB_1" } };
            var apis = new[] { new CyAPICustomizer("DFB.h", "DFB_1.h", "", macros, CyCustBuildTypeEnum.PROJ_SOURCE) };
            return ((ICyAPICustomize_v1)new CyCustomizer()).CustomizeAPIs(dfb.Mgr, dfb.Mgr, apis).ToList();
        }

        static IEnumerable<T> Find<T>(Control root) where T : class
        {
            foreach (Control c in root.Controls)
            {
                if (c is T) yield return c as T;
                foreach (T inner in Find<T>(c)) yield return inner;
            }
        }

        [Fact]
        public void CustomizeAPIsAssemblesTheProgramIntoTheRamDataFile()
        {
            List<CyAPICustomizer> files;
            using (P026_Placed dfb = Dfb(Program))
                files = Customize(dfb);
            CyAPICustomizer ram = files.Single(f => f.OutputName == "DFB_1_RAM_Data.c");
            string c = ram.OutputContent;
            // control word 0: acu clear/clear (11 at bits 9 and 5), mac clra (bit 24), dmux sa/sa (bits 29, 26);
            // word 1 ends the block (bit 0) with alu hold (16 << 19) and mac hold (2 << 24)
            Assert.Contains("const uint32 CYCODE DFB_1_control[] = " + Environment.NewLine + "{" + Environment.NewLine +
                "    0x25001760u,      0x26800001u,  ", c);
            Assert.Contains("DFB_1_data_a[] = " + Environment.NewLine + "{" + Environment.NewLine + "    0x00000100u,      0x0000002Au,  ", c);
            // the ACU word's two 7-bit halves are swapped: 0x0201 gives 1 * 128 + 2
            Assert.Contains("DFB_1_acu[] = " + Environment.NewLine + "{" + Environment.NewLine + "    0x00000082u,  ", c);
            // state 0: false-jump limit 63 (bits 11..16) and the eob condition (bit 24), then the fill row
            Assert.Contains("DFB_1_cfsm[] = " + Environment.NewLine + "{" + Environment.NewLine + "    0x0101F800u,      0x00000000u,  ", c);
            Assert.Equal("0x02u", ram.MacroDictionary["control_size"]);
            Assert.Equal("0x02u", ram.MacroDictionary["cfsm_size"]);
            Assert.Equal("0x02u", files[0].MacroDictionary["data_a_size"]);
        }

        [Fact]
        public void CustomizeAPIsRefusesCodeThatFailsToAssemble()
        {
            using (P026_Placed dfb = Dfb(Faulty))
            {
                Exception e = Assert.ThrowsAny<Exception>(() => Customize(dfb));
                Assert.StartsWith("The DFB assembly code failed to assemble:", e.Message);
                Assert.Contains("At most 6 hex digits for a data word.", e.Message);
                Assert.Contains("Invalid acu operand 'bogus'.", e.Message);
                Assert.Contains("Jump to unknown label 'nowhere'.", e.Message);
            }
        }

        [Fact]
        public void CustomizeAPIsWithTheOptimizerSplitsTheControlStore()
        {
            using (P026_Placed dfb = Dfb(PassThrough).Set("OptimizeAssembly", "true"))
            {
                string c = Customize(dfb).Single(f => f.OutputName == "DFB_1_RAM_Data.c").OutputContent;
                Assert.DoesNotContain("DFB_1_control[]", c);
                Assert.Contains("DFB_1_cstoreA[] = " + Environment.NewLine + "{" + Environment.NewLine + "    0x25001760u,      0x06100003u,  ", c);
                Assert.Contains("DFB_1_cstoreB[] = " + Environment.NewLine + "{" + Environment.NewLine + "    0x26800000u,      0x26802003u,  ", c);
                // the first state's jump goes to state 1 at address 0 of store B (bits 17..22), not to word 2
                Assert.Contains("DFB_1_cfsm[] = " + Environment.NewLine + "{" + Environment.NewLine + "    0x0101F821u,      0x0101F800u,  ", c);

                // a state that jumps to itself cannot be placed in alternating stores
                dfb.Set("AssemblyCodeString", Program);
                Assert.Contains("Optimization failed.", Assert.ThrowsAny<Exception>(() => Customize(dfb)).Message);
            }
        }

        /// <summary>The host validates the parameters through the customizer as it evaluates them: an erroneous set is refused.</summary>
        [Fact]
        public void ValidateParamsRejectsAnInterruptOnTheDmaSemaphore()
        {
            using (P026_Placed dfb = Dfb(Program).Set("InitialInterruptMode", 4).Set("InitialDMAMode", 1))
            {
                // semaphore 0 interrupts while DMA request 2 waits on semaphore 0
                CyErr err = dfb.Inst.SetParamExpr("InitialDMAMode", "8", dfb.Ctx);
                Assert.True(err.IsNotOK);
                Assert.Contains("InitialDMAMode", err.Message);
                Assert.Equal("1", dfb.Param("InitialDMAMode"));
            }
        }

        [Fact]
        public void EditParamsAssemblesAndStepsTheCodeFromTheCodeTab()
        {
            string errorList = null, output = null;
            int cycle = -1;
            List<string> pages = null;
            using (P026_Placed dfb = Dfb(Faulty).Set("Bus1_data", "0x100\n0x200\n"))
            {
                dfb.Edit(form =>
                {
                    pages = P026_Placed.Pages(form);
                    TabControl tabs = Find<TabControl>(form).First();
                    tabs.SelectedIndex = pages.IndexOf("Code");
                    Application.DoEvents();
                    ToolStripItem[] buttons = Find<ToolStrip>(form).SelectMany(s => s.Items.Cast<ToolStripItem>()).ToArray();
                    buttons.Single(i => i.Name == "m_asmB").PerformClick();
                    errorList = Find<ActiproSoftware.UIStudio.Dock.ToolWindow>(form).Single(w => w.Key == "ErrorList").Text;
                    RichTextBox log = Find<RichTextBox>(form).Single(b => b.Name == "m_outputRTB");
                    output = log.Text;

                    // the user types a program that assembles, then simulates it step by step (F7, F8, F8)
                    Find<CyDFBTextEditor>(form).Single().EditorCurrent.Document.Text = PassThrough;
                    ToolStripItem step = buttons.Single(i => i.Name == "tsbNextStep");
                    for (int i = 0; i < 3; i++)
                        step.PerformClick();
                    var sim = Find<PropertyGrid>(form).Single().SelectedObject as DFB_v1_30.Simulator.CySimulator;
                    cycle = sim == null ? -2 : sim.Cycle;
                    P008_ParamEditTests.Click(form, "ok");
                });
                Assert.Equal(PassThrough, dfb.Param("AssemblyCodeString"));
            }
            Assert.Equal(new[] { "Terminals", "Code", "Built-in" }, pages.ToArray());
            Assert.Equal("Error List: 3 Errors    0 Warnings    0 Notes", errorList);
            Assert.Contains("Jump to unknown label 'nowhere'.", output);
            // the first click starts the simulator, the next two make a step each
            Assert.Equal(2, cycle);
        }
    }

    [Collection("serial")]
    public class P031_SimulatorTests
    {
        [Fact]
        public void SimulatorRunsTheAssembledProgramOverTheBusData()
        {
            var log = new System.Text.StringBuilder();
            CyParameters.MsgPrintDelegate print = (text, color) => log.Append(text);
            CyParameters.MsgPrinted += print;
            try
            {
                // as the Code tab runs it: assemble (optimized), then step until the bus input runs out
                var asm = new DFB_v1_30.Asm.CyDfbAsm();
                asm.Compile(P031_CustomizerTests.PassThrough, true);
                Assert.False(asm.AsmError);
                var sim = new DFB_v1_30.Simulator.CySimulator();
                Assert.True(sim.InitializeSimulator(new[] { 0x100, 0x200, 0x300 }, new int[0], asm.GetRamStringArrays()));
                int steps = 0;
                while (steps < 100 && sim.MakeStep())
                    steps++;
                Assert.Equal(14, steps);
                string output = log.ToString();
                Assert.Contains("Bus input data exhausted.", output);
                string bus1 = output.Substring(output.IndexOf("bus1_out:"));
                Assert.Equal(new[] { 256.0, 512.0, 768.0 }, bus1.Split('\n').Skip(1).Take(3)
                    .Select(l => double.Parse(l, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
            }
            finally
            {
                CyParameters.MsgPrinted -= print;
            }
        }
    }
}
