using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Plays the host for the CapSense customizer: a parameter store typed like the symbol's
    /// parameters, a PSoC 4 device with CSDv2, the modulator clock, and a tabbed editor that shows
    /// its pages in a form and closes it once shown.
    /// </summary>
    class P017_Host : ICyInstEdit_v1, ICyTerminalQuery_v1, ICyDeviceQuery_v1, ICyVoltageQuery_v1,
        ICyDRCProviderArgs_v1, ICyAPICustomizeArgs_v2, ICyTabbedParamEditor, ICyShapeCustomizeArgs_v1,
        ICySymbolShapeEdit_v2, ICyInstNameCustomizerArgs_v1
    {
        public readonly Dictionary<string, object> Params = new Dictionary<string, object>();
        public readonly Dictionary<string, string> Pending = new Dictionary<string, string>();
        public readonly List<string> Pages = new List<string>();
        public readonly List<string> Shapes = new List<string>();
        /// <summary>The component's folder (the symbol's and the help data's).</summary>
        public string Dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "017_CapSense");
        public Form Shown;
        /// <summary>Looks at the editor while it is shown, before it closes.</summary>
        public Action<Form> Inspect = delegate { };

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

        public string InstanceName { get { return (string)Params["InstanceName"]; } }
        public string ComponentName { get { return "CapSense_P4_v7_0"; } }
        public string SymbolFileName { get { return Path.Combine(Dir, "CapSense_P4_v7_0.cysym"); } }
        public string DefaultToolTipText { get { return "CapSense\nv7.0\nCapacitive sensing"; } }
        public string[] Cores { get { return new string[0]; } }
        public bool ContainsParam(string paramName) { return true; }
        public IEnumerable<string> GetParamNames() { return Params.Keys.ToList(); }
        public ICyDeviceQuery_v1 DeviceQuery { get { return this; } }
        public IDralaLixQuery_v1 DesignQuery { get { return null; } }
        public ICyVoltageQuery_v1 VoltageQuery { get { return this; } }
        public double VDDA { get { return 3.3; } }

        /// <summary>A parameter the symbol does not set has no value, as the host gives it.</summary>
        public CyCompDevParam GetCommittedParam(string name)
        {
            object value;
            Params.TryGetValue(name, out value);
            return new CyCompDevParam(name, Convert.ToString(value), "", Convert.ToString(value), "", "", "", "", "",
                true, false, false, false, false, 0, value, null);
        }

        public bool SetParamExpr(string paramName, string expr) { Pending[paramName] = expr; return true; }

        /// <summary>An expression is evaluated to the type the parameter holds (string when new).</summary>
        public bool CommitParamExprs()
        {
            foreach (var pair in Pending)
            {
                object old;
                Params.TryGetValue(pair.Key, out old);
                Type type = old != null ? old.GetType() : typeof(string);
                Params[pair.Key] = type.IsEnum ? Enum.Parse(type, pair.Value, true) :
                    type == typeof(string) ? pair.Value : Convert.ChangeType(pair.Value, type);
            }
            Pending.Clear();
            return true;
        }

        public void NotifyWhenDesignUpdates(DralaLixUpdated_v1 callback) { }
        public string CreateDesignPersistantPath(string path) { return path; }

        public List<CyClockData> GetClockData(string termName, int termIndex) { return GetClockData("", termName, termIndex); }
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
        public int GetResourcePinCount(string resource, int blockIndex, string function) { return blockIndex == 0 ? 36 : 0; }
        public IEnumerable<Tuple<string, CyCompDevTermType>> GetPinFixedFunctionConnections(int port, int pin)
        {
            return new Tuple<string, CyCompDevTermType>[0];
        }
        public int CsdBlocks = 1;
        public int GetFeatureVersion(string feature) { return feature == "m0s8csdv2" ? 1 : 0; }
        public int GetFeatureCount(string feature) { return feature == "m0s8csdv2" ? CsdBlocks : 0; }
        public int GetFeatureCountDie(string feature) { return GetFeatureCount(feature); }
        public int GetFeatureParameter(string feature, string parameter) { return 1; }
        public ICyPSoC3DeviceInfoQuery_v1 PSoC3DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC4DeviceInfoQuery_v1 PSoC4DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC5DeviceInfoQuery_v1 PSoC5DeviceInfoQueryV1 { get { return null; } }

        public ICyInstQuery_v1 InstQueryV1 { get { return this; } }
        public ICyTerminalQuery_v1 TermQueryV1 { get { return this; } }
        public ICyInstQuery_v1 InstQuery { get { return this; } }
        public ICyTerminalQuery_v1 TermQuery { get { return this; } }
        public ICyAPIFitterQuery_v2 APIFitterQuery { get { return null; } }
        public ICySymbolShapeEdit_v2 ShapeEdit { get { return this; } }

        Form m_form;
        TabControl m_tabs;
        public ICyTabbedParamEditor CreateTabbedParamEditor()
        {
            m_form = new Form { Width = 1000, Height = 750 };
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
            control.DisplayControl.Dock = DockStyle.Fill;
            page.Controls.Add(control.DisplayControl);
            m_tabs.TabPages.Add(page);
        }
        public void AddDefaultPage(string title, params string[] paramNames) { Pages.Add(title); }
        public void ShowCustomPage(string title) { }
        public void HideCustomPage(string title) { }
        public void AddControl(Control control) { control.Dock = DockStyle.Top; m_form.Controls.Add(control); }

        /// <summary>Errors raised on the UI thread while the editor was open.</summary>
        public readonly List<Exception> UiErrors = new List<Exception>();

        /// <summary>Shows the editor, brings each page up in turn and closes it with OK.</summary>
        public DialogResult ShowDialog()
        {
            System.Threading.ThreadExceptionEventHandler onError = (o, e) => UiErrors.Add(e.Exception);
            Application.ThreadException += onError;
            try
            {
                using (m_form)
                using (Timer timer = new Timer { Interval = 200 })
                {
                    timer.Tick += delegate
                    {
                        if (m_tabs.SelectedIndex + 1 < m_tabs.TabCount)
                            m_tabs.SelectedIndex++;
                        else
                        {
                            timer.Stop();
                            m_form.DialogResult = DialogResult.OK;
                            m_form.Close();
                        }
                    };
                    m_form.Shown += delegate { Shown = m_form; Inspect(m_form); timer.Start(); };
                    return m_form.ShowDialog();
                }
            }
            finally
            {
                Application.ThreadException -= onError;
            }
        }

        public RectangleF GetShapeBounds(string tag) { return new RectangleF(0, 0, 60, 40); }
        public CyCustErr ShapesRemove(string tag) { Shapes.RemoveAll(s => s.StartsWith(tag + ":")); return CyCustErr.Ok; }
        public CyCustErr CreateAnnotation(IEnumerable<string> tags, string text, PointF location, Font font,
            StringFormat format, Color color, Color? backgroundColor = null, float angle = 0F)
        {
            Shapes.Add(string.Join(",", tags) + ":text " + text); return CyCustErr.Ok;
        }
        public CyCustErr CreateLine(IEnumerable<string> tags, PointF start, PointF end, Color color, float width)
        {
            Shapes.Add(string.Join(",", tags) + ":line"); return CyCustErr.Ok;
        }
        public CyCustErr CreatePolygon(IEnumerable<string> tags, Color? fillColor, Color? outlineColor, float outlineWidth,
            LineJoin lineJoin, IList<PointF> points)
        {
            Shapes.Add(string.Join(",", tags) + ":polygon"); return CyCustErr.Ok;
        }
        public CyCustErr CreateRectangle(IEnumerable<string> tags, PointF location, float width, float height,
            Color? outlineColor, Color? fillColor, LineJoin? outlineLineJoin = null, float outlineWidth = 1F)
        {
            Shapes.Add(string.Join(",", tags) + ":rect"); return CyCustErr.Ok;
        }
    }

    class P017_ExprArgs : ICyExprEvalArgs_v2
    {
        public P017_ExprArgs(ICyInstQuery_v1 query) { InstQuery = query; }
        public ICyInstQuery_v1 InstQuery { get; private set; }
    }

    [Collection("serial")]
    public class P017_CustomizerTests
    {
        static CapSense_P4_v7_0.CyCustomizer Customizer() { return new CapSense_P4_v7_0.CyCustomizer(); }

        [Fact]
        public void EditParamsShowsTheTabbedEditor()
        {
            P017_Host host = new P017_Host();
            host.Params["IsGestureSupported"] = true;
            P017_ParametersTests.WithWidget(host, CapSense.CyEWidgetType.Touchpad, CapSense.CyESensingMode.CSD);
            object typeShown = null;
            host.Inspect = form => typeShown = P017_ParametersTests.Find<DataGridView>(form).First()[0, 0].FormattedValue;
            DialogResult result = Customizer().EditParams(host, host, null);
            Assert.Equal(DialogResult.OK, result);
            Assert.NotNull(host.Shown);
            Assert.Empty(host.UiErrors);
            Assert.Equal(new[] { "Basic", "Advanced", "Gestures", "Built-in" }, host.Pages.ToArray());
            // the widget list shows the widget's type as its drop-down item
            Assert.Equal("Touchpad", ((CapSense.CyDropDownItem<CapSense.CyEWidgetType, CapSense.CyESensingMode>)typeShown).Text);
        }

        [Fact]
        public void GetDRCsReportsADeviceWithoutCapSenseBlocks()
        {
            P017_Host host = new P017_Host();
            Assert.DoesNotContain(Customizer().GetDRCs(host), d => d.Type == CyDRCInfo_v1.CyDRCType_v1.Error);

            host.CsdBlocks = 0;
            var drcs = Customizer().GetDRCs(host).ToList();
            Assert.Contains(drcs, d => d.Type == CyDRCInfo_v1.CyDRCType_v1.Error && d.Message.StartsWith("Capsense not supported"));
        }

        [Fact]
        public void CustomizeShapesDrawsTheSymbol()
        {
            P017_Host host = new P017_Host();
            Assert.True(Customizer().CustomizeShapes(host).IsOk);
            Assert.NotEmpty(host.Shapes);
        }

        [Fact]
        public void ContextMenuOffersTheRegisterMapExports()
        {
            P017_Host host = new P017_Host();
            var items = Customizer().GetContextMenuItems(null).ToList();
            Assert.Equal(2, items.Count);
            Assert.All(items, i => Assert.NotNull(i.Image));
        }

        [Fact]
        public void DefaultInstNamePrefixFollowsTheSymbol()
        {
            P017_Host host = new P017_Host();
            string prefix;
            Assert.True(Customizer().GetDefaultInstNamePrefix(host, out prefix).IsOk);
            Assert.Equal("CapSense", prefix);
            host.Params["IsCapSenseSupported"] = false;
            host.Params["IsAdcSupported"] = true;
            Customizer().GetDefaultInstNamePrefix(host, out prefix);
            Assert.Equal("ADC", prefix);
        }

        [Fact]
        public void ExpressionFunctions()
        {
            P017_Host host = new P017_Host();
            CyExprEvalFuncEx vdda = Customizer().GetFunction("GetVDDA");
            Assert.Equal(3.3, (double)vdda("GetVDDA", new object[0], new P017_ExprArgs(host), null));
            Assert.Null(Customizer().GetFunction("NoSuchFunction"));
        }

        [Fact]
        public void ToolTipDropsTheFirstLine()
        {
            P017_Host host = new P017_Host();
            Assert.Equal("v7.0\nCapacitive sensing", Customizer().CustomizeToolTip(host, host));
        }

        [Fact]
        public void CustomizeAPIs()
        {
            P017_Host host = new P017_Host();
            var apis = new List<CyAPICustomizer>
            {
                new CyAPICustomizer("CapSense_Structure.c", "CapSense_Structure.c", "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE),
                new CyAPICustomizer("CapSense_Adc.c", "CapSense_Adc.c", "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE),
            };
            var result = Customizer().CustomizeAPIs(host, apis).ToList();
            Assert.Equal(new[] { "CapSense_Structure.c" }, result.Select(a => a.OutputName).ToArray());
            Assert.NotEmpty(result[0].MacroDictionary);
        }
    }

    /// <summary>The rules the jobs rest on: widgets kept in the instance, the register map files.</summary>
    [Collection("serial")]
    public class P017_ParametersTests
    {
        /// <summary>Parameters over the host, as the jobs make them, with one widget stored in it.</summary>
        internal static CapSense.CyParameters WithWidget(P017_Host host, CapSense.CyEWidgetType type, CapSense.CyESensingMode mode)
        {
            var parameters = new CapSense.CyParameters(false, new CapSense.CyInstParameters(host), host, host);
            parameters.GetWidgetDataXml();
            parameters.Settings.GlobalEditMode = true;
            parameters.CreateWidget(type, mode);
            parameters.OnWidgetLayoutChanged();
            return parameters;
        }

        internal static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T inner in Find<T>(c)) yield return inner;
            }
        }

        [Fact]
        public void AWidgetIsStoredInTheInstanceAndReadBack()
        {
            P017_Host host = new P017_Host();
            WithWidget(host, CapSense.CyEWidgetType.Button, CapSense.CyESensingMode.CSD);
            Assert.Contains("Button0", (string)host.Params["WidgetData"]);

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
            parameters.LoadResourceDb();
            string xml = Path.Combine(Path.GetTempPath(), "P017_RegisterMap.xml");
            string pdf = Path.Combine(Path.GetTempPath(), "P017_RegisterMap.pdf");
            try
            {
                Assert.True(parameters.SaveRegMapToXml(false, xml).IsOk);
                Assert.Contains("Button0", File.ReadAllText(xml));
                CyCustErr err = parameters.SaveRegMapToPdf(false, pdf);
                Assert.True(err.IsOk, err.Message);
                Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            }
            finally
            {
                File.Delete(xml);
                File.Delete(pdf);
            }
        }

        [Fact]
        public void CustomizeApisKeepsTheFilesOfTheSensingModesInUse()
        {
            P017_Host host = new P017_Host();
            WithWidget(host, CapSense.CyEWidgetType.Button, CapSense.CyESensingMode.CSD);
            string[] names = { "CapSense_SensingCSD_LL.c", "CapSense_SensingCSX_LL.c", "CapSense_Configuration.h", "CapSense_Gesture.c" };
            var apis = names.Select(n => new CyAPICustomizer(n, n, "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE));
            var kept = new CapSense_P4_v7_0.CyCustomizer().CustomizeAPIs(host, apis).Select(a => a.OriginalName).ToArray();
            Assert.Equal(new[] { "CapSense_SensingCSD_LL.c", "CapSense_Configuration.h" }, kept);
        }
    
        [Fact]
        public void AStandaloneAdcGetsOnlyItsFilesWithItsStructureRenamed()
        {
            P017_Host host = new P017_Host();
            host.Params["IsCapSenseSupported"] = false;
            host.Params["IsAdcSupported"] = true;
            host.Params["AdcEnable"] = true;
            host.Params["AdcTotalChannels"] = 2;
            string[] names = { "CapSense_AdcStructure.c", "CapSense_Structure.c", "CapSense_Adc.c", "CapSense_SensingCSD_LL.c", "CapSense_Control.c" };
            var apis = names.Select(n => new CyAPICustomizer(n, n, "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE));
            var kept = new CapSense_P4_v7_0.CyCustomizer().CustomizeAPIs(host, apis).ToList();
            Assert.Equal(new[] { "CapSense_AdcStructure.c", "CapSense_Adc.c" }, kept.Select(a => a.OriginalName).ToArray());
            Assert.Equal("CapSense_Structure.c", kept[0].OutputName);
        }
    }
}
