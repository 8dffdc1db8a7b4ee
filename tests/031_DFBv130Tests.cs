using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DFB_v1_30;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Plays the host for the DFB customizer: the instance's parameters, typed as the symbol holds
    /// them, and a tabbed editor that shows its pages in a form, lets a test act on it, then closes.
    /// </summary>
    class P031_Host : ICyInstEdit_v1, ICyTerminalQuery_v1, ICyInstValidate_v1, ICyTabbedParamEditor
    {
        public readonly Dictionary<string, object> Params = new Dictionary<string, object>();
        public readonly Dictionary<string, string> Errors = new Dictionary<string, string>();
        public readonly List<string> Pages = new List<string>();
        public Action<Form> Inspect = delegate { };

        public P031_Host(string code)
        {
            Params["AssemblyCodeString"] = code;
            Params["OptimizeAssembly"] = false;
            Params["CustomizerLayout"] = "";
            Params["Bus1_data"] = "";
            Params["Bus2_data"] = "";
            Params["InitialInterruptMode"] = (byte)0;
            Params["InitialDMAMode"] = (byte)0;
            Params["InitialOutput1Source"] = 0;
            Params["InitialOutput2Source"] = 0;
            foreach (string show in new[] { "ShowIn1", "ShowIn2", "ShowOut1", "ShowOut2", "ShowDMA1", "ShowDMA2" })
                Params[show] = false;
        }

        public string InstanceName { get { return "DFB_1"; } }
        public string ComponentName { get { return "DFB_v1_30"; } }
        public string SymbolFileName { get { return "DFB_v1_30.cysym"; } }
        public string DefaultToolTipText { get { return "DFB"; } }
        public string[] Cores { get { return new string[0]; } }
        public bool ContainsParam(string paramName) { return Params.ContainsKey(paramName); }
        public IEnumerable<string> GetParamNames() { return Params.Keys.ToList(); }
        public ICyDeviceQuery_v1 DeviceQuery { get { return null; } }
        public IDralaLixQuery_v1 DesignQuery { get { return null; } }
        public ICyVoltageQuery_v1 VoltageQuery { get { return null; } }

        public CyCompDevParam GetCommittedParam(string name)
        {
            object value;
            Params.TryGetValue(name, out value);
            return new CyCompDevParam(name, Convert.ToString(value), "", Convert.ToString(value), "", "", "", "", "",
                true, false, false, false, false, 0, value, null);
        }

        /// <summary>An expression is stored as the type the parameter holds.</summary>
        public bool SetParamExpr(string paramName, string expr)
        {
            Type type = Params[paramName].GetType();
            Params[paramName] = type == typeof(string) ? expr : Convert.ChangeType(expr, type);
            return true;
        }
        public bool CommitParamExprs() { return true; }
        public void NotifyWhenDesignUpdates(DralaLixUpdated_v1 callback) { }
        public string CreateDesignPersistantPath(string path) { return path; }

        public List<CyClockData> GetClockData(string termName, int termIndex) { return new List<CyClockData>(); }
        public List<CyClockData> GetClockData(string instPath, string termName, int termIndex) { return new List<CyClockData>(); }
        public CyClockData GetSourceClockData(CyClockData clock) { return null; }

        public void AddError(string paramName, CyCustErr err) { Errors[paramName] = err.Message; }

        Form m_form;
        TabControl m_tabs;
        public ICyTabbedParamEditor CreateTabbedParamEditor()
        {
            m_form = new Form { Width = 1000, Height = 700 };
            m_tabs = new TabControl { Dock = DockStyle.Fill };
            m_form.Controls.Add(m_tabs);
            return this;
        }
        public bool UseBigEditor { get; set; }
        public Func<CyCompDevParam, bool> ParamFilter { get; set; }
        public void AddCustomPage(string title, ICyParamEditingControl control, CyParamExprDelegate paramChanged,
            params string[] paramNames)
        {
            Pages.Add(title);
            TabPage page = new TabPage(title);
            page.Controls.Add(control.DisplayControl);
            m_tabs.TabPages.Add(page);
        }
        public void AddDefaultPage(string title, params string[] paramNames) { Pages.Add(title); }
        public void ShowCustomPage(string title) { }
        public void HideCustomPage(string title) { }
        public void AddControl(Control control) { m_form.Controls.Add(control); }

        /// <summary>Shows the editor on its last custom page, runs Inspect, and closes it with OK.</summary>
        public DialogResult ShowDialog()
        {
            using (m_form)
            {
                m_form.Shown += delegate
                {
                    m_tabs.SelectedIndex = m_tabs.TabCount - 1;
                    Application.DoEvents();
                    Inspect(m_form);
                    m_form.DialogResult = DialogResult.OK;
                };
                return m_form.ShowDialog();
            }
        }

        public static IEnumerable<T> Find<T>(Control root) where T : class
        {
            foreach (Control c in root.Controls)
            {
                if (c is T) yield return c as T;
                foreach (T inner in Find<T>(c)) yield return inner;
            }
        }
    }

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

        static List<CyAPICustomizer> Customize(P031_Host host)
        {
            var macros = new Dictionary<string, string> { { "INSTANCE_NAME", "DFB_1" } };
            var apis = new[] { new CyAPICustomizer("DFB.h", "DFB_1.h", "", macros, CyCustBuildTypeEnum.PROJ_SOURCE) };
            return ((ICyAPICustomize_v1)new CyCustomizer()).CustomizeAPIs(host, host, apis).ToList();
        }

        [Fact]
        public void CustomizeAPIsAssemblesTheProgramIntoTheRamDataFile()
        {
            List<CyAPICustomizer> files = Customize(new P031_Host(Program));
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
            Exception e = Assert.ThrowsAny<Exception>(() => Customize(new P031_Host(Faulty)));
            Assert.StartsWith("The DFB assembly code failed to assemble:", e.Message);
            Assert.Contains("At most 6 hex digits for a data word.", e.Message);
            Assert.Contains("Invalid acu operand 'bogus'.", e.Message);
            Assert.Contains("Jump to unknown label 'nowhere'.", e.Message);
        }

        [Fact]
        public void CustomizeAPIsWithTheOptimizerSplitsTheControlStore()
        {
            P031_Host host = new P031_Host(PassThrough);
            host.Params["OptimizeAssembly"] = true;
            string c = Customize(host).Single(f => f.OutputName == "DFB_1_RAM_Data.c").OutputContent;
            Assert.DoesNotContain("DFB_1_control[]", c);
            Assert.Contains("DFB_1_cstoreA[] = " + Environment.NewLine + "{" + Environment.NewLine + "    0x25001760u,      0x06100003u,  ", c);
            Assert.Contains("DFB_1_cstoreB[] = " + Environment.NewLine + "{" + Environment.NewLine + "    0x26800000u,      0x26802003u,  ", c);
            // the first state's jump goes to state 1 at address 0 of store B (bits 17..22), not to word 2
            Assert.Contains("DFB_1_cfsm[] = " + Environment.NewLine + "{" + Environment.NewLine + "    0x0101F821u,      0x0101F800u,  ", c);

            // a state that jumps to itself cannot be placed in alternating stores
            host = new P031_Host(Program);
            host.Params["OptimizeAssembly"] = true;
            Assert.Contains("Optimization failed.", Assert.ThrowsAny<Exception>(() => Customize(host)).Message);
        }

        [Fact]
        public void ValidateParamsRejectsAnInterruptOnTheDmaSemaphore()
        {
            P031_Host host = new P031_Host(Program);
            host.Params["InitialInterruptMode"] = (byte)0x04;
            host.Params["InitialDMAMode"] = (byte)0x01;
            new CyCustomizer().ValidateParams(host);
            Assert.Empty(host.Errors);

            // semaphore 0 interrupts while DMA request 2 waits on semaphore 0
            host.Params["InitialDMAMode"] = (byte)0x08;
            new CyCustomizer().ValidateParams(host);
            Assert.Equal(new[] { "InitialDMAMode", "InitialInterruptMode" }, host.Errors.Keys.OrderBy(k => k).ToArray());
        }

        [Fact]
        public void EditParamsAssemblesAndStepsTheCodeFromTheCodeTab()
        {
            P031_Host host = new P031_Host(Faulty);
            host.Params["Bus1_data"] = "0x100\n0x200\n";
            string errorList = null, output = null;
            int cycle = -1;
            host.Inspect = form =>
            {
                ToolStripItem[] buttons = P031_Host.Find<ToolStrip>(form).SelectMany(s => s.Items.Cast<ToolStripItem>()).ToArray();
                buttons.Single(i => i.Name == "m_asmB").PerformClick();
                errorList = P031_Host.Find<ActiproSoftware.UIStudio.Dock.ToolWindow>(form).Single(w => w.Key == "ErrorList").Text;
                RichTextBox log = P031_Host.Find<RichTextBox>(form).Single(b => b.Name == "m_outputRTB");
                output = log.Text;

                // the user types a program that assembles, then simulates it step by step (F7, F8, F8)
                P031_Host.Find<CyDFBTextEditor>(form).Single().EditorCurrent.Document.Text = PassThrough;
                ToolStripItem step = buttons.Single(i => i.Name == "tsbNextStep");
                for (int i = 0; i < 3; i++)
                    step.PerformClick();
                var sim = P031_Host.Find<PropertyGrid>(form).Single().SelectedObject as DFB_v1_30.Simulator.CySimulator;
                cycle = sim == null ? -2 : sim.Cycle;
            };
            DialogResult result = ((ICyParamEditHook_v1)new CyCustomizer()).EditParams(host, host, null);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new[] { "Terminals", "Code", "Built-in" }, host.Pages.ToArray());
            Assert.Equal("Error List: 3 Errors    0 Warnings    0 Notes", errorList);
            Assert.Contains("Jump to unknown label 'nowhere'.", output);
            Assert.Equal(PassThrough, host.Params["AssemblyCodeString"]);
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
