/*
 * Exercises a capacitive-sensing component's customizer in two ways: through an instance placed on
 * a schematic (P026_Placed), and through P017_Host, an in-memory host that answers the parameter,
 * device, clock and voltage queries itself. Both paths build a widget in the same order: read the
 * stored widget XML, turn on global edit mode, create one widget, then signal a layout change.
 * P017_Host keeps committed values in Params and uncommitted expressions in Pending until
 * CommitParamExprs folds them in. The customizer tests check the editor's pages, DRCs, context
 * menu, name prefix, expression functions and which API files are kept; the parameter tests check
 * a widget round trip and the register map exports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// A parameter store typed like the symbol's parameters, a PSoC 4 device with CSDv2 and the
    /// modulator clock, for the rules that need a device (the jobs run on the IDE's host).
    /// </summary>
    class P017_Host : ICyInstEdit_v1, ICyTerminalQuery_v1, ICyDeviceQuery_v1, ICyVoltageQuery_v1
    {
        /// <summary>
        /// Committed values keyed by name, each held as a typed object. The constructor seeds them,
        /// and CommitParamExprs converts a new expression to the type of the value held here.
        /// </summary>
        public readonly Dictionary<string, object> Params = new Dictionary<string, object>();
        /// <summary>
        /// Expressions from SetParamExpr wait here until CommitParamExprs, so GetCommittedParam
        /// still returns the old value in between.
        /// </summary>
        public readonly Dictionary<string, string> Pending = new Dictionary<string, string>();
        /// <summary>The component's folder (the symbol's and the help data's).</summary>
        public string Dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "017_CapSense");

        /// <summary>
        /// Seeds the flags and names that the rules read before any widget exists. WidgetData
        /// starts as an empty string; the widget tests later see it replaced by stored text that
        /// contains Button0.
        /// </summary>
        public P017_Host()
        {
            Params["IsCapSenseSupported"] = true;
            Params["IsCsdSupported"] = true;
            Params["IsCsxSupported"] = true;
            Params["CsdEnable"] = true;
            Params["IsGestureSupported"] = false;
            Params["InstanceName"] = "CapSense";
            Params["WidgetData"] = "";
        }

        /// <summary>
        /// Reads Params each time, so changing Params["InstanceName"] changes the name; a stored
        /// value that is not a string makes the cast throw.
        /// </summary>
        public string InstanceName { get { return (string)Params["InstanceName"]; } }
        public string ComponentName { get { return "CapSense_P4_v7_0"; } }
        public string SymbolFileName { get { return Path.Combine(Dir, "CapSense_P4_v7_0.cysym"); } }
        public string DefaultToolTipText { get { return "CapSense\nv7.0\nCapacitive sensing"; } }
        public string[] Cores { get { return new string[0]; } }
        /// <summary>
        /// Answers true for any name, even one missing from Params; GetCommittedParam then returns
        /// a parameter whose value is null.
        /// </summary>
        public bool ContainsParam(string paramName) { return true; }
        public IEnumerable<string> GetParamNames() { return Params.Keys.ToList(); }
        public ICyDeviceQuery_v1 DeviceQuery { get { return this; } }
        public IDralaLixQuery_v1 DesignQuery { get { return null; } }
        public ICyVoltageQuery_v1 VoltageQuery { get { return this; } }
        /// <summary>
        /// Fixed at 3.3, so any rule here that reads VDDA gets 3.3.
        /// </summary>
        public double VDDA { get { return 3.3; } }

        /// <summary>A parameter the symbol does not set has no value, as the host gives it.</summary>
        public CyCompDevParam GetCommittedParam(string name)
        {
            // TryGetValue leaves value null for a missing name. Convert.ToString(null) gives an
            // empty string, so the parameter's expression and value text are "" and its value
            // object is null.
            object value;
            Params.TryGetValue(name, out value);
            return new CyCompDevParam(name, Convert.ToString(value), "", Convert.ToString(value), "", "", "", "", "",
                true, false, false, false, false, 0, value, null);
        }

        /// <summary>
        /// A second call for the same name overwrites the earlier pending expression; the call
        /// always reports success.
        /// </summary>
        public bool SetParamExpr(string paramName, string expr) { Pending[paramName] = expr; return true; }

        /// <summary>An expression is evaluated to the type the parameter holds (string when new).</summary>
        public bool CommitParamExprs()
        {
            // Example: Params["CsdEnable"] holds bool true, and a pending "false" becomes false
            // through Convert.ChangeType. An enum is parsed ignoring case, and a name with no held
            // value is stored as the raw string. Text that does not parse for the type throws;
            // keys handled before it are already committed, and Pending is not cleared.
            foreach (var pair in Pending)
            {
                object old;
                Params.TryGetValue(pair.Key, out old);
                Type type = old != null ? old.GetType() : typeof(string);
                Params[pair.Key] = type.IsEnum ? Enum.Parse(type, pair.Value, true) :
                    type == typeof(string) ? pair.Value : Convert.ChangeType(pair.Value, type);
            }
            // Cleared only after every pending pair is committed, so a later commit does not
            // re-apply old expressions.
            Pending.Clear();
            return true;
        }

        public void NotifyWhenDesignUpdates(DralaLixUpdated_v1 callback) { }
        public string CreateDesignPersistantPath(string path) { return path; }

        /// <summary>
        /// Forwards with an empty instance path; both overloads give the same single clock entry.
        /// </summary>
        public List<CyClockData> GetClockData(string termName, int termIndex) { return GetClockData("", termName, termIndex); }
        /// <summary>
        /// Every terminal name and index receive the same one-entry list.
        /// </summary>
        public List<CyClockData> GetClockData(string instPath, string termName, int termIndex)
        {
            // 48 MHz HFCLK through the 0xFF divider of or_ModClk
            return new List<CyClockData> { new CyClockData(48.0 / 255, 6) };
        }
        public CyClockData GetSourceClockData(CyClockData clock) { return null; }

        public bool SiliconRevisionAvailable { get { return true; } }
        public int SiliconRevision { get { return 0; } }
        public bool DeviceFamilyAvailable { get { return true; } }
        public string DeviceFamily { get { return "PSoC4"; } }
        public bool IsPSoC3 { get { return false; } }
        public bool IsPSoC4 { get { return true; } }
        public bool IsPSoC5 { get { return false; } }
        public bool IsTSG4 { get { return false; } }
        public bool PartNumberAvailable { get { return true; } }
        public string PartNumber { get { return "CY8C4A45AZI-483"; } }
        public string Architecture { get { return "PSoC4"; } }
        public string ArchFamilyMember { get { return "PSoC4_6"; } }
        public bool JTagIDAvailable { get { return false; } }
        public uint JTagID { get { return 0; } }
        /// <summary>
        /// Gives 36 pins for block 0 and 0 for any other block, whatever the resource or function.
        /// </summary>
        public int GetResourcePinCount(string resource, int blockIndex, string function) { return blockIndex == 0 ? 36 : 0; }
        public IEnumerable<Tuple<string, CyCompDevTermType>> GetPinFixedFunctionConnections(int port, int pin)
        {
            return new Tuple<string, CyCompDevTermType>[0];
        }
        /// <summary>
        /// A public field, so a test can change the block count that GetFeatureCount reports.
        /// </summary>
        public int CsdBlocks = 1;
        /// <summary>
        /// Only the "m0s8csdv2" feature reports a version (1); every other feature reports 0.
        /// </summary>
        public int GetFeatureVersion(string feature) { return feature == "m0s8csdv2" ? 1 : 0; }
        public int GetFeatureCount(string feature) { return feature == "m0s8csdv2" ? CsdBlocks : 0; }
        public int GetFeatureCountDie(string feature) { return GetFeatureCount(feature); }
        /// <summary>
        /// Every feature parameter answers 1.
        /// </summary>
        public int GetFeatureParameter(string feature, string parameter) { return 1; }
        public ICyPSoC3DeviceInfoQuery_v1 PSoC3DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC4DeviceInfoQuery_v1 PSoC4DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC5DeviceInfoQuery_v1 PSoC5DeviceInfoQueryV1 { get { return null; } }

        public ICyTabbedParamEditor CreateTabbedParamEditor() { return null; }
    }

    /// <summary>The CapSense customizer's jobs for a CapSense_P4_v7_0 placed on a schematic: the host's query, edit object and editor.</summary>
    [Collection("serial")]
    public class P017_CustomizerTests
    {
        /// <summary>
        /// Each call makes a new customizer, so no state carries from one test or call to the next.
        /// </summary>
        static CapSense_P4_v7_0.CyCustomizer Customizer() { return new CapSense_P4_v7_0.CyCustomizer(); }

        /// <summary>A widget made as the customizer makes it, through the host's edit object, and committed to the instance.</summary>
        internal static void WithWidget(P026_Placed cs, CapSense.CyEWidgetType type, CapSense.CyESensingMode mode)
        {
            // The manager is disposed when the using block ends, which comes after ApplyEdits.
            using (var mgr = new NorleNo.Common.Db.GarreTec.CyInstMgr(cs.Inst, cs.Ctx))
            {
                ICyInstEdit_v1 edit = mgr.GetInstEditV1();
                // The parameters sit on the manager's edit object, so their changes are edits
                // waiting for ApplyEdits.
                var parameters = new CapSense.CyParameters(false, new CapSense.CyInstParameters(edit), edit, mgr);
                // The stored widget XML is read first, so the new widget joins what the instance
                // already holds.
                parameters.GetWidgetDataXml();
                parameters.Settings.GlobalEditMode = true;
                parameters.CreateWidget(type, mode);
                // After this step the widget's text is in the WidgetData parameter, as
                // AWidgetIsStoredInTheInstanceAndReadBack shows through the in-memory host.
                parameters.OnWidgetLayoutChanged();
                // A failed commit fails the calling test here, before it checks anything else.
                Assert.True(mgr.ApplyEdits().IsOk);
            }
        }

        [Fact]
        public void EditParamsShowsTheTabbedEditor()
        {
            // With IsGestureSupported set to true before the widget is made, the expected page
            // list includes Gestures.
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v7_0").Set("IsGestureSupported", "true"))
            {
                WithWidget(cs, CapSense.CyEWidgetType.Touchpad, CapSense.CyESensingMode.CSD);
                List<string> pages = null;
                object typeShown = null;
                // The values are captured inside the callback while the form is open. The
                // assertions run after the cancel click has closed the form.
                cs.Edit(form =>
                {
                    pages = P026_Placed.Pages(form);
                    // Takes the first grid found depth-first, then reads its cell at column 0, row
                    // 0.
                    typeShown = P017_ParametersTests.Find<DataGridView>(form).First()[0, 0].FormattedValue;
                    P008_ParamEditTests.Click(form, "cancel");
                });
                Assert.Equal(new[] { "Basic", "Advanced", "Gestures", "Built-in" }, pages.ToArray());
                // the widget list shows the widget's type as its drop-down item
                Assert.Equal("Touchpad", ((CapSense.CyDropDownItem<CapSense.CyEWidgetType, CapSense.CyESensingMode>)typeShown).Text);
            }
        }

        /// <summary>The schematic's project selects no device yet, so it has no CapSense block.</summary>
        [Fact]
        public void GetDRCsReportsADeviceWithoutCapSenseBlocks()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v7_0"))
            {
                var drcs = Customizer().GetDRCs(cs.Mgr).ToList();
                // Passes when any error starts with that text; other DRCs may be present as well.
                Assert.Contains(drcs, d => d.Type == CyDRCInfo_v1.CyDRCType_v1.Error && d.Message.StartsWith("Capsense not supported"));
            }
        }

        [Fact]
        public void ContextMenuOffersTheRegisterMapExports()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v7_0"))
            {
                var items = cs.Inst.GetContextMenuItems(cs.Ctx).ToList();
                Assert.Equal(2, items.Count);
                Assert.All(items, i => Assert.NotNull(i.Image));
            }
        }

        [Fact]
        public void DefaultInstNamePrefixFollowsTheSymbol()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v7_0"))
            {
                Assert.Equal("CapSense", cs.Inst.GetDefaultInstNamePrefix(cs.Ctx));
                // Set calls chain, so both values change before the prefix is asked for again.
                cs.Set("IsCapSenseSupported", "false").Set("IsAdcSupported", "true");
                Assert.Equal("ADC", cs.Inst.GetDefaultInstNamePrefix(cs.Ctx));
            }
        }

        /// <summary>An expression of a parameter calls the customizer's function, which asks the design's VDDA (5 V by default).</summary>
        [Fact]
        public void ExpressionFunctions()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v7_0").Set("AdcVref", "GetVDDA()"))
            {
                // Compared to 3 decimal places. The placed instance asks the design's VDDA, not
                // the 3.3 of P017_Host.
                Assert.Equal(NorleNo.Common.Db.GarreTec.CyDesignQuery.DefaultVdda, cs.Inst.ActiveParams["AdcVref"].ValueAsFloat, 3);
                // An unknown function name gives null rather than throwing.
                Assert.Null(Customizer().GetFunction("NoSuchFunction"));
            }
        }

        [Fact]
        public void CustomizeAPIs()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v7_0"))
            {
                var apis = new List<CyAPICustomizer>
                {
                    new CyAPICustomizer("CapSense_Structure.c", "CapSense_Structure.c", "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE),
                    new CyAPICustomizer("CapSense_Adc.c", "CapSense_Adc.c", "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE),
                };
                // The instance has no widget here. Only the structure file comes back, and the ADC
                // file is dropped.
                var result = Customizer().CustomizeAPIs(cs.Args(), apis).ToList();
                Assert.Equal(new[] { "CapSense_Structure.c" }, result.Select(a => a.OutputName).ToArray());
                // The kept file carries generated macros even though the input dictionary was
                // empty.
                Assert.NotEmpty(result[0].MacroDictionary);
            }
        }

        [Fact]
        public void CustomizeApisKeepsTheFilesOfTheSensingModesInUse()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v7_0"))
            {
                // One CSD button: the CSD low-level file and the configuration header are kept,
                // and the CSX and gesture files are dropped.
                WithWidget(cs, CapSense.CyEWidgetType.Button, CapSense.CyESensingMode.CSD);
                string[] names = { "CapSense_SensingCSD_LL.c", "CapSense_SensingCSX_LL.c", "CapSense_Configuration.h", "CapSense_Gesture.c" };
                var apis = names.Select(n => new CyAPICustomizer(n, n, "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE));
                var kept = Customizer().CustomizeAPIs(cs.Args(), apis).Select(a => a.OriginalName).ToArray();
                // The kept files come back in the order they were given.
                Assert.Equal(new[] { "CapSense_SensingCSD_LL.c", "CapSense_Configuration.h" }, kept);
            }
        }

        [Fact]
        public void AStandaloneAdcGetsOnlyItsFilesWithItsStructureRenamed()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v7_0").Set("IsCapSenseSupported", "false").Set("IsAdcSupported", "true")
                .Set("AdcTotalChannels", 2))
            {
                string[] names = { "CapSense_AdcStructure.c", "CapSense_Structure.c", "CapSense_Adc.c", "CapSense_SensingCSD_LL.c", "CapSense_Control.c" };
                var apis = names.Select(n => new CyAPICustomizer(n, n, "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE));
                var kept = Customizer().CustomizeAPIs(cs.Args(), apis).ToList();
                // The ADC structure file and the ADC file remain. The ordinary structure file, the
                // CSD low-level file and the control file are dropped.
                Assert.Equal(new[] { "CapSense_AdcStructure.c", "CapSense_Adc.c" }, kept.Select(a => a.OriginalName).ToArray());
                // The ADC structure file keeps its original name but is written out as
                // CapSense_Structure.c.
                Assert.Equal("CapSense_Structure.c", kept[0].OutputName);
            }
        }
    }

    /// <summary>The rules the jobs rest on: widgets kept in the instance, the register map files.</summary>
    [Collection("serial")]
    public class P017_ParametersTests
    {
        /// <summary>Parameters over the host, as the jobs make them, with one widget stored in it.</summary>
        internal static CapSense.CyParameters WithWidget(P017_Host host, CapSense.CyEWidgetType type, CapSense.CyESensingMode mode)
        {
            // The same host serves as instance parameters, edit object and device query, so every
            // write lands in host.Params.
            var parameters = new CapSense.CyParameters(false, new CapSense.CyInstParameters(host), host, host);
            parameters.GetWidgetDataXml();
            parameters.Settings.GlobalEditMode = true;
            parameters.CreateWidget(type, mode);
            parameters.OnWidgetLayoutChanged();
            return parameters;
        }

        /// <summary>
        /// Yields lazily in depth-first preorder over all descendants.
        /// </summary>
        internal static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) yield return (T)c;
                // A control that matches is still searched, so matches nested inside a match are
                // yielded too.
                foreach (T inner in Find<T>(c)) yield return inner;
            }
        }

        [Fact]
        public void AWidgetIsStoredInTheInstanceAndReadBack()
        {
            P017_Host host = new P017_Host();
            WithWidget(host, CapSense.CyEWidgetType.Button, CapSense.CyESensingMode.CSD);
            Assert.Contains("Button0", (string)host.Params["WidgetData"]);

            // A second parameters object made from the same host reads the widget back. That shows
            // it was kept in Params, not only in the first object.
            var again = new CapSense.CyParameters(false, new CapSense.CyInstParameters(host), host, host);
            again.GetWidgetDataXml();
            Assert.Equal(1, again.Widgets.Count);
            Assert.Equal(CapSense.CyEWidgetType.Button, again.Widgets[0].Type);
        }

        [Fact]
        public void RegisterMapExportsWriteXmlAndPdf()
        {
            P017_Host host = new P017_Host();
            var parameters = WithWidget(host, CapSense.CyEWidgetType.Button, CapSense.CyESensingMode.CSD);
            // The resource database is loaded before either export is attempted.
            parameters.LoadResourceDb();
            string xml = Path.Combine(Path.GetTempPath(), "P017_RegisterMap.xml");
            string pdf = Path.Combine(Path.GetTempPath(), "P017_RegisterMap.pdf");
            try
            {
                Assert.True(parameters.SaveRegMapToXml(false, xml).IsOk);
                Assert.Contains("Button0", File.ReadAllText(xml));
                CyCustErr err = parameters.SaveRegMapToPdf(false, pdf);
                // The error's message is passed as the assertion's text, so a failed export shows
                // why.
                Assert.True(err.IsOk, err.Message);
                // Reads the first characters of the file, where a PDF starts with the "%PDF"
                // header.
                Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            }
            finally
            {
                // Runs even when an assertion fails; File.Delete does not throw for a file that
                // does not exist.
                File.Delete(xml);
                File.Delete(pdf);
            }
        }
    }
}
