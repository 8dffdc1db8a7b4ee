/*
 * Drives the datapath configuration tool's main window through a Verilog file written to a
 * temporary path. Each test writes text with Open, reads cells from the window's grids or a
 * dialog, edits them, saves back to the same file and checks the saved text. The Verilog holds a
 * dp8 with its configuration and initial values written inline, and a dp16 whose two
 * configurations both name one localparam, so the window lists two configurations. The file path
 * and the form belong to one test instance, and Dispose closes the form and removes the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NorleNo.Common.Tools.RalriNex;
using NorleNo.Common.Tools.RalriNex.Properties;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The datapath configuration tool's window on a Verilog file made here.</summary>
    [Collection("serial")]
    public class P023_RalriNexTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, and xUnit builds a new instance for each test, so every test
        /// writes its own file.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "p023-" + Guid.NewGuid().ToString("N") + ".v");
        CyfrmMain form;

        /// <summary>
        /// The form is still null when a test fails before Open creates it, hence the check before
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            if (form != null) form.Dispose();
            File.Delete(file);
        }

        /// <summary>Eight dynamic registers counting up (ALU function by register), then the static ones;
        /// the CFG17-16 number sets ADD SYNC and F0 CK INV.</summary>
        static string Body(string srcB2)
        {
            // Register i takes ops[i], so register 1 is INC and register 3 ADD; the names keep the
            // leading underscores of the macros, giving for example `CS_ALU_OP__ADD.
            string[] ops = { "PASS", "_INC", "_DEC", "_ADD", "_SUB", "_XOR", "_AND", "__OR" };
            StringBuilder b = new StringBuilder("\n");
            for (int i = 0; i < 8; i++)
            {
                // Only register 2 takes srcB2, so a bad constant passed in lands in CFGRAM2's SRC
                // B field; register 0 is commented "idle", the others "count".
                b.AppendFormat("    `CS_ALU_OP_{0}, `CS_SRCA_A0, {1},\n    `CS_SHFT_OP_PASS, `CS_A0_SRC__ALU, `CS_A1_SRC_NONE,\n" +
                    "    `CS_FEEDBACK_DSBL, `CS_CI_SEL_CFGA, `CS_SI_SEL_CFGA,\n    `CS_CMP_SEL_CFGA, /*CFGRAM{2}: {3}*/\n",
                    ops[i], i == 2 ? srcB2 : "`CS_SRCB_D0", i, i == 0 ? "idle" : "count");
            }
            // In the CFG17-16 group the value starts at 10'h41; setting F0 CK INV to NORM in the
            // window saves it as 10'h40.
            return b.Append(
                "    8'hFF, 8'h00,  /*CFG9: */\n    8'hFF, 8'hFF,  /*CFG11-10: */\n" +
                "    `SC_CMPB_A1_D1, `SC_CMPA_A0_D1, `SC_CI_B_ARITH,\n    `SC_CI_A_ARITH, `SC_C1_MASK_DSBL, `SC_C0_MASK_DSBL,\n" +
                "    `SC_A_MASK_DSBL, `SC_DEF_SI_0, `SC_SI_B_DEFSI,\n    `SC_SI_A_DEFSI, /*CFG13-12: */\n" +
                "    `SC_A0_SRC_ACC, `SC_SHIFT_SL, 1'b0,\n    1'b1, `SC_FIFO1_BUS, `SC_FIFO0_BUS,\n" +
                "    `SC_MSB_DSBL, `SC_MSB_BIT0, `SC_MSB_NOCHN,\n    `SC_FB_NOCHN, `SC_CMP1_NOCHN,\n    `SC_CMP0_NOCHN, /*CFG15-14: */\n" +
                "    10'h41, `SC_FIFO_CLK__DP,`SC_FIFO_CAP_AX,\n    `SC_FIFO_LEVEL,`SC_FIFO__SYNC,`SC_EXTCRC_DSBL,\n" +
                "    `SC_WRK16CAT_DSBL /*CFG17-16: */\n").ToString();
        }

        /// <summary>A dp8 with its configuration and two initial values inside, a dp16 whose two
        /// configurations name one parameter.</summary>
        static string Verilog(string srcB2 = "`CS_SRCB_D0")
        {
            // Body runs twice: srcB2 reaches only the cfg16 localparam, while the dp8's inline
            // configuration always uses D0, so a bad constant affects the second configuration
            // alone.
            return "module counter(input clock, input [2:0] state);\n" +
                "    localparam cfg16 = {" + Body(srcB2) + "};\n\n" +
                "    cy_psoc3_dp8 #(.a0_init_a(8'h00), .d0_init_a(8'h0F), .cy_dpconfig_a(\n    {" + Body("`CS_SRCB_D0") + "}\n    )) dp(\n" +
                "        .clk(clock),\n        .cs_addr(state)\n    );\n\n" +
                "    cy_psoc3_dp16 #(.cy_dpconfig_a(cfg16), .cy_dpconfig_b(cfg16)) dp16(\n        .clk(clock)\n    );\nendmodule\n";
        }

        /// <summary>
        /// The splash screen is turned off before the window is built; DoEvents then runs the
        /// messages queued by opening, so the grids are filled before the test reads them.
        /// </summary>
        void Open(string text)
        {
            Settings.Default.ShowSplashScreen = false;
            File.WriteAllText(file, text);
            form = new CyfrmMain();
            form.Show();
            form.OpenFile(file);
            Application.DoEvents();
        }

        /// <summary>
        /// Find searches nested controls too; indexing [0] throws when no grid of that number
        /// exists.
        /// </summary>
        DataGridView Grid(int g)
        {
            return (DataGridView)form.Controls.Find("dgvGroup" + g, true)[0];
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null and the
        /// call throw.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void ShowsTheConfigurationsAndWritesAnEditBack()
        {
            Open(Verilog());
            Assert.Equal(new[] { "dp_a", "cfg16" }, form.Configurations.Select(c => c.m_name));
            Assert.Equal("dp_a", form.SelectedConfiguration.m_name);

            DataGridView dynamic = Grid(0);
            Assert.Equal("INC", dynamic[0, 1].Value);
            Assert.Equal("ALU", dynamic[4, 1].Value);
            Assert.Equal("00100000  |  01000000", dynamic[10, 1].Value);
            Assert.Equal("count", dynamic[11, 1].Value);
            Assert.Equal("8'hFF", Grid(1)[0, 0].Value);
            Assert.Equal("ENBL", Grid(4)[3, 0].Value);   // MSB SI, 1'b1
            DataGridView cfg17 = Grid(5);
            Assert.Equal("ADD", cfg17[1, 0].Value);
            Assert.Equal("INV", cfg17[6, 0].Value);

            // Register 1's ALU op and its comment are changed, then F0 CK INV in the CFG17-16
            // group; DoEvents runs the messages these edits raise before the save.
            dynamic[0, 1].Value = "ADD";
            dynamic[11, 1].Value = "add D0";
            cfg17[6, 0].Value = "NORM";
            Application.DoEvents();
            form.SaveFile(file);

            string text = File.ReadAllText(file);
            // The text from cy_psoc3_dp8 on is the dp8's inline configuration; the cfg16
            // localparam comes before it and must keep 10'h41, so the edit reaches dp_a alone.
            string dp = text.Substring(text.IndexOf("cy_psoc3_dp8"));
            Assert.Contains("`CS_ALU_OP__ADD, `CS_SRCA_A0, `CS_SRCB_D0,\n    `CS_SHFT_OP_PASS, `CS_A0_SRC__ALU", dp);
            Assert.Contains("/*CFGRAM1: add D0*/", dp);
            Assert.Contains("/*CFGRAM2: count*/", dp);
            Assert.Contains("1'b0,\n    1'b1, `SC_FIFO1_BUS", dp);
            Assert.Contains("    10'h40, `SC_FIFO_CLK__DP,`SC_FIFO_CAP_AX,", dp);
            Assert.Contains("    10'h41, `SC_FIFO_CLK__DP", text.Substring(0, text.IndexOf("cy_psoc3_dp8")));
        }

        [Fact]
        public void TheRegisterDialogEditsTheDatapathsInitialValues()
        {
            Open(Verilog());
            // The menu click below does not return until the dialog closes, so a timer, which
            // ticks on the UI thread while the dialog runs, finds the dialog, edits it and clicks
            // OK; it stops on the first tick that finds the dialog, so the edits run once.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                CyfrmRegInitValues dialog = Application.OpenForms.OfType<CyfrmRegInitValues>().FirstOrDefault();
                if (dialog == null) return;
                timer.Stop();
                // Row 0 of the dialog: column 2 holds d0's 8'h0F; a1 in column 1 is checked and
                // given 8'h55, and d0 is unchecked so it leaves the saved text.
                Assert.Equal("8'h0F", Field<TextBox[,]>(dialog, "m_tbList")[0, 2].Text);
                Field<CheckBox[,]>(dialog, "m_chBoxList")[0, 1].Checked = true;
                Field<TextBox[,]>(dialog, "m_tbList")[0, 1].Text = "8'h55";
                Field<CheckBox[,]>(dialog, "m_chBoxList")[0, 2].Checked = false;
                Field<Button>(dialog, "btnOK").PerformClick();
            };
            timer.Start();
            Field<ToolStripMenuItem>(form, "miRegInitValues").PerformClick();
            timer.Dispose();
            form.SaveFile(file);

            string text = File.ReadAllText(file);
            Assert.Contains("cy_psoc3_dp8 #(.a0_init_a(8'h00), .a1_init_a(8'h55), \r\n.cy_dpconfig_a(", text);
            Assert.DoesNotContain("d0_init", text);
        }

        [Fact]
        public void AnUnknownConstantIsReportedAtItsField()
        {
            // D7 is put only into cfg16, so the first configuration has no error and the status
            // line names cfg16 and the field.
            Open(Verilog("`CS_SRCB_D7"));
            CyDatapathConfiguration cfg16 = form.Configurations[1];
            Assert.Equal(CyBitfield.ALU_SRC_B, cfg16.m_errorLocation);
            Assert.Equal(CyBitfield.NONE, form.Configurations[0].m_errorLocation);
            Assert.Contains("cfg16: unknown constant `CS_SRCB_D7 at ALU_SRC_B", Field<ToolStripStatusLabel>(form, "lblStatus").Text);

            // Selecting the second configuration refills the grids with cfg16; register 2's SRC B
            // cell shows the raw constant with a back colour unlike register 1's.
            Field<ListBox>(form, "lbConfigs").SelectedIndex = 1;
            DataGridView dynamic = Grid(0);
            Assert.Equal("`CS_SRCB_D7", dynamic[2, 2].Value);
            Assert.NotEqual(dynamic[2, 1].Style.BackColor, dynamic[2, 2].Style.BackColor);

            // Choosing D1 clears the error location, and the save writes the new constant.
            dynamic[2, 2].Value = "D1";
            Application.DoEvents();
            Assert.Equal(CyBitfield.NONE, cfg16.m_errorLocation);
            form.SaveFile(file);
            Assert.Contains("`CS_SRCA_A0, `CS_SRCB_D1,", File.ReadAllText(file));
        }
    }
}
