using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.ProjMgmt.DWR;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The UDB array test device with a register map of the test's own: a block SW of one 8-bit register per analog switch, and
    /// the two registers the analog code generation reads whatever the design (PM_ACT_CFG7's en_cmp, ANAIF_CFG_CMP0_CR's sel
    /// with its value SEL_LP: the comparators' auto-enabled references, which this design has not).
    /// </summary>
    public class P022_AnalogDevice : P022_UdbArrayDevice, NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice
    {
        public P022_AnalogDevice(string analogGraphFile) : base(analogGraphFile) { }
        public new CyBlockRegMap RegisterMap { get; private set; }
        public void SetSwitchRegisters(IEnumerable<string> names)
        {
            RegisterMap = new CyBlockRegMap("TEST");
            var block = new CyBlockInst("", "SW", 0x1000, 0x100, "");
            uint address = 0x1000;
            foreach (string name in names)
                block.AddElement(new CyRegister("SW", name, address++, 8));
            RegisterMap.AddSubBlock(block);
            var pm = new CyBlockInst("", "PM", 0x2000, 0x10, "");
            pm.AddElement(new CyRegister("PM", "ACT_CFG7", 0x2000, 8, new Dictionary<string, CyRegField> { { "en_cmp", new CyRegField("en_cmp", 3, 0, default(CyRegisterAccess), null, "") } }, "", true));
            RegisterMap.AddSubBlock(pm);
            var anaif = new CyBlockInst("", "ANAIF", 0x3000, 0x10, "");
            anaif.AddElement(new CyRegister("ANAIF", "CFG_CMP0_CR", 0x3000, 8, new Dictionary<string, CyRegField> { { "sel", new CyRegField("sel", 1, 0, default(CyRegisterAccess), new Dictionary<string, CyRegFieldValue> { { "SEL_LP", new CyRegFieldValue("SEL_LP", 1, "") } }, "") } }, "", true));
            RegisterMap.AddSubBlock(anaif);
        }
    }

    /// <summary>
    /// Analog placement and routing as the fitter's run does them (CyP3Fit.Run through -.fftstop=generate_analog: the
    /// P35 analog placer and router CyVeraMgr behind CyP35AnalogPlaceAndRoute) on the test's PSoC 3 device, whose analog
    /// file (the device's AnalogPlaceRouteFile, the analog system picture read by CyP3Chip) is the smallest the router
    /// accepts: the places the router hard-codes (the analog mux bus and the eight analog globals in left and right
    /// halves, a bridge switch between each pair, the four local buses, vref6, the IDAC switches) and two comparators,
    /// each terminal on a wire with one switch to an analog global. A net joining both comparators' plus inputs is
    /// routed through a global, and the analog code generation closes its two switches (their register bits in the
    /// chip's startup configuration); with the inputs' switches on two globals nothing joins, the placer's route fails and
    /// the run stops.
    /// </summary>
    [Collection("serial")]
    public class P022_AnalogRouteTests : P022_FitterRunFixture<P022_AnalogDevice>
    {
        public P022_AnalogRouteTests()
            : base("p022-apr", dir => new P022_AnalogDevice(Path.Combine(dir, "analog.xml")))
        {
        }

        static string Item(string name, string type, string attrs, params string[] wires)
        {
            return "<Item Name=\"" + name + "\" Type=\"" + type + "\"" + attrs + ">" + string.Concat(wires) + "</Item>";
        }

        /// <summary>A node's wire: the common side of a switch, or the side the switch (a bit of its own register) joins.</summary>
        static string Wire(string name, string register = null)
        {
            return "<Wire Name=\"" + name + "\"" + (register == null ? " IsCommonOrStub=\"true\"/>"
                : "><SwitchInfo BlockName=\"SW\" RegisterName=\"" + register + "\" Bit=\"0\"/></Wire>");
        }

        /// <summary>The analog file, each terminal's switch given as "terminal wire:global wire"; the device gets their registers.</summary>
        string Graph(params string[] terminalSwitches)
        {
            var wires = new List<string>();
            var items = new List<string>();
            Action<string, string> sw = (a, b) => { items.Add(Item(a + "_" + b, "SwitchGroup", "", Wire(a), Wire(b, a + "_" + b))); };
            Action<string, string, string, int> halves = (place, l, r, extraCost) =>
            {
                string lr = place.StartsWith("abus") ? "lr" : "LR";
                items.Add(Item("Location " + place.Replace('*', lr[0]), "RoutingLocation", "", Wire(l)));
                items.Add(Item("Location " + place.Replace('*', lr[1]), "RoutingLocation", "", Wire(r)));
                if (extraCost > 0)
                    items.Add(Item(l + "_cost", "WireCost", " Cost=\"" + extraCost + "\"", Wire(l), Wire(r)));
                sw(l, r);
                wires.Add(l); wires.Add(r);
            };
            // the wire costs the router checks: mux bus 4, local buses 3, globals 0-3 2, others 1
            halves("Amuxbus*", "AMUXL", "AMUXR", 3);
            for (int i = 0; i < 8; i++) halves("AG*[" + i + "]", "AGL" + i, "AGR" + i, i < 4 ? 1 : 0);
            for (int i = 0; i < 4; i++) halves("abus*" + i, "ABUSL" + i, "ABUSR" + i, 2);
            items.Add(Item("Location vref6", "RoutingLocation", "", Wire("VREF6")));
            sw("VREF6", "AGR3");
            wires.Add("VREF6");
            for (int i = 0; i < 4; i++)
            {
                items.Add(Item("Location IDAC" + i + "_hi", "RoutingLocation", "", Wire("IDAC" + i)));
                items.Add(Item("i" + i + " hi Sw", "SwitchGroup", "", Wire("IDAC" + i), Wire("AGR" + (4 + i), "IDAC" + i)));
                wires.Add("IDAC" + i);
            }
            foreach (string term in new[] { "0:vplus:CMP0_VP", "0:vminus:CMP0_VM", "1:vplus:CMP1_VP", "1:vminus:CMP1_VM" })
            {
                string[] f = term.Split(':');
                items.Add(Item(f[2], "ComponentTerminal", " CompDefName=\"comparatorcell\" PortName=\"" + f[1] + "\" ItemIndex=\"" + f[0] + "\"", Wire(f[2])));
                wires.Add(f[2]);
            }
            foreach (string[] f in terminalSwitches.Select(s => s.Split(':')))
                sw(f[0], f[1]);
            m_device.SetSwitchRegisters(items.Select(i => System.Text.RegularExpressions.Regex.Match(i, "RegisterName=\"([^\"]*)\""))
                .Where(m => m.Success).Select(m => m.Groups[1].Value));
            return "<Chip><WireDefines>" + string.Concat(wires.Select(w => "<WireDef Name=\"" + w + "\" ADVentName=\"" + w.ToLower() + "\"/>")) +
                "</WireDefines>" + string.Concat(items) + "</Chip>";
        }

        CyErr Fit(string graph, out string report, out List<string> writes)
        {
            File.WriteAllText(Path.Combine(m_dir, "analog.xml"), graph);
            File.WriteAllText(Path.Combine(m_dir, "design.vh2"), "module design;\nwire a; wire b; wire o;\n" +
                "cy_psoc3_ctcomp_v1_0 C (.vplus(a), .vminus(b), .cmpout(o), .clk_udb(), .clock());\n" +
                "cy_psoc3_ctcomp_v1_0 D (.vplus(a), .vminus(), .cmpout(), .clk_udb(), .clock());\nendmodule\n");
            var options = new CyOptions(new[] { "-d", m_device.PartNumber, "design.vh2", "-.fftnoprj", "-.fftstop=generate_analog" }, m_device.PartNumber, "");
            CyErr err;
            using (var rpt = new NorleNo.Device.FitLib.Tools.CyReportFile(options.ReportFileName))
            {
                rpt.StartReporting(false);
                var buildItems = new CyPathDictionary<NorleNo.Common.ProjMgmt.Model.CyBuildItem>(m_dir, new NorleNo.Common.ProjMgmt.Model.CyBuildItemConverter());
                var fit = new NorleNo.Device.FitterPSoC.CyP3Fit(options, rpt, null, new P033_Catalog(m_device), buildItems);
                err = fit.Run();
                // the register writes the analog code generation gives the chip for its startup configuration
                object chip = fit.GetType().GetProperty("Chip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fit);
                var set = (CyDictionary<string, CyVector<CyVector<string>>>)Type.GetType("NorleNo.Device.FitterPSoC.Common.Arch.CyPkChip, NorleNo.Device.FitterPSoC", true)
                    .GetProperty("AnalogRoutingResultsSet").GetValue(chip);
                writes = err.IsOk ? set["Default"].SelectMany(v => v).ToList() : null;
            }
            report = File.ReadAllText(Path.Combine(m_dir, "design.rpt"));
            return err;
        }

        [Fact]
        public void TwoComparatorsArePlacedAndTheirNetRoutedThroughAGlobalAndANetWithoutAPathIsRefused()
        {
            string report;
            List<string> writes;
            CyErr err = Fit(Graph("CMP0_VP:AGL0", "CMP0_VM:AGL1", "CMP1_VP:AGL0", "CMP1_VM:AGL2"), out report, out writes);
            Assert.True(err.IsOk, err.Message + report);
            // each comparator on a comparator block of its own
            Assert.Matches(@"Analog Placement Results:\s+FFB_COMPARATOR\[(\d)\]\S+ : [CD]\s+FFB_COMPARATOR\[(?!\1)\d\]\S+ : [CD]\s", report);
            // the route: one plus input, its switch to AGL0 (closed), AGL0, the other's switch (closed), the other input
            string routes = report.Substring(report.IndexOf("Analog Final Answer Routes"));
            string net = System.Text.RegularExpressions.Regex.Match(routes, @"Net: a \{([^}]*)\}").Groups[1].Value;
            Assert.Equal(new[] { "agl0", "agl0_x_cmp0_vp", "agl0_x_cmp1_vp", "cmp0_vp", "cmp1_vp" },
                net.Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(n => n, StringComparer.Ordinal));
            // code generation closes the two switches of the route: a bit each in the startup configuration, no other write
            Assert.Equal(new[] { "CY_SET_REG8((void CYXDATA *)CYREG_SW_CMP0_VP_AGL0, 0x01u);", "CY_SET_REG8((void CYXDATA *)CYREG_SW_CMP1_VP_AGL0, 0x01u);" },
                writes.OrderBy(w => w, StringComparer.Ordinal));
            // the results as the fit file keeps them for the analog device viewer
            Type fitFile = Type.GetType("NorleNo.Device.FitterPSoC.CyPkFitFile, NorleNo.Device.FitterPSoC", true);
            object read = fitFile.GetMethod("ReadAnalogRouting").Invoke(null, new object[] { "design.cyfit" });
            object results = read.GetType().GetProperty("Value").GetValue(read);
            Assert.NotNull(results);
            Type db = fitFile.Assembly.GetType("NorleNo.Device.FitterPSoC.Common.Analog.ICyAnalogRoutingResultsDB", true);
            Assert.Equal("a", db.GetMethod("GetNetName").Invoke(results, new object[] { "agl0_x_cmp1_vp" }));

            // comparator block 1's plus input reaches only AGL5, which joins nothing block 0's reaches
            err = Fit(Graph("CMP0_VP:AGL0", "CMP0_VM:AGL1", "CMP1_VP:AGL5", "CMP1_VM:AGL2"), out report, out writes);
            Assert.False(err.IsOk);
            Assert.Equal("Analog placement failed", err.Message);
            Assert.Contains(m_messages, m => m.Contains("Failed to route net \"a\"") && m.Contains("No route possible"));
            Assert.DoesNotContain("Analog Final Answer Routes", report);
        }
    }
}
