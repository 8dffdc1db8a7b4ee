using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CapSense_CSD_P4_v2_40;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Plays the host for the CapSense CSD P4 v2_40 customizer: a parameter store typed like the
    /// symbol's parameters, a PSoC 4 device, and a tabbed editor that shows its pages in a form
    /// and closes it once shown.
    /// </summary>
    class P045_Host : ICyInstEdit_v1, ICyTerminalQuery_v1, ICyDeviceQuery_v1, ICyTabbedParamEditor
    {
        public readonly Dictionary<string, object> Params = new Dictionary<string, object>();
        public readonly Dictionary<string, string> Pending = new Dictionary<string, string>();
        public readonly List<string> Pages = new List<string>();
        public readonly List<ICyParamEditingControl> Controls = new List<ICyParamEditingControl>();
        public Action<Form> Inspect = delegate { };

        public P045_Host()
        {
            Params["INSTANCE_NAME"] = "CapSense";
            Params["IsTrackpadSupported"] = false;
            Params["TuningMethod"] = CyTuningMethodOptions.Tuning_Manual;
            Params["IDACsCount"] = (byte)1;
            Params["AnalogSwitchDivider"] = (ushort)4;
            Params["ModulatorClkDivider"] = (ushort)2;
            Params["M0S8CSD_BLOCK_VER"] = 1;
            Params["PrtRegNameReplacementString"] = "CYREG";
            Params["Gestures_ClicksEnabled"] = false;
            Params["WidgetResolution"] = (byte)8;
        }

        /// <summary>Saves widgets the way the component reads them: WidgetsData as XML.</summary>
        public void SetWidgets(CyWidgetsList widgets)
        {
            StringWriter text = new StringWriter();
            new XmlSerializer(typeof(CyWidgetsList)).Serialize(text, widgets);
            Params[CyCsConst.P_WIDGETS_DATA] = text.ToString();
        }

        public string InstanceName { get { return (string)Params["INSTANCE_NAME"]; } }
        public string ComponentName { get { return "CapSense_CSD_P4_v2_40"; } }
        public string SymbolFileName { get { return "CapSense_CSD_P4_v2_40.cysym"; } }
        public string DefaultToolTipText { get { return "CapSense CSD"; } }
        public string[] Cores { get { return new string[0]; } }
        public bool ContainsParam(string paramName) { return Params.ContainsKey(paramName); }
        public IEnumerable<string> GetParamNames() { return Params.Keys.ToList(); }
        public ICyDeviceQuery_v1 DeviceQuery { get { return this; } }
        public IDralaLixQuery_v1 DesignQuery { get { return null; } }
        public ICyVoltageQuery_v1 VoltageQuery { get { return null; } }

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
            return new List<CyClockData> { new CyClockData(24, 6) };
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
        public string PartNumber { get { return "CY8C4245AXI-483"; } }
        public string Architecture { get { return "PSoC4"; } }
        public string ArchFamilyMember { get { return "PSoC4A"; } }
        public bool JTagIDAvailable { get { return false; } }
        public uint JTagID { get { return 0; } }
        public int GetResourcePinCount(string resource, int blockIndex, string function) { return 0; }
        public IEnumerable<Tuple<string, CyCompDevTermType>> GetPinFixedFunctionConnections(int port, int pin)
        {
            return new Tuple<string, CyCompDevTermType>[0];
        }
        public int GetFeatureVersion(string feature) { return 0; }
        public int GetFeatureCount(string feature) { return 0; }
        public int GetFeatureCountDie(string feature) { return 0; }
        public int GetFeatureParameter(string feature, string parameter) { return 0; }
        public ICyPSoC3DeviceInfoQuery_v1 PSoC3DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC4DeviceInfoQuery_v1 PSoC4DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC5DeviceInfoQuery_v1 PSoC5DeviceInfoQueryV1 { get { return null; } }

        Form m_form;
        TabControl m_tabs;
        public ICyTabbedParamEditor CreateTabbedParamEditor()
        {
            m_form = new Form { Width = 900, Height = 600 };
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
            Controls.Add(control);
            TabPage page = new TabPage(title);
            page.Controls.Add(control.DisplayControl);
            m_tabs.TabPages.Add(page);
        }
        public void AddDefaultPage(string title, params string[] paramNames) { Pages.Add(title); }
        public void ShowCustomPage(string title) { }
        public void HideCustomPage(string title) { }
        public void AddControl(Control control) { m_form.Controls.Add(control); }

        /// <summary>Shows the editor, lets the test look at it, and closes it with OK.</summary>
        public DialogResult ShowDialog()
        {
            using (m_form)
            {
                m_form.Shown += delegate
                {
                    Inspect(m_form);
                    m_form.DialogResult = DialogResult.OK;
                    m_form.Close();
                };
                return m_form.ShowDialog();
            }
        }
    }

    [Collection("serial")]
    public class P045_CustomizerTests
    {
        static Dictionary<string, string> CustomizeAPIs(P045_Host host)
        {
            var api = new CyAPICustomizer("CapSense.h", "CapSense.h", "", new Dictionary<string, string>(),
                CyCustBuildTypeEnum.PROJ_SOURCE);
            List<CyAPICustomizer> apis = new CyCustomizer().CustomizeAPIs(host, host, new[] { api }).ToList();
            Assert.Single(apis);
            return apis[0].MacroDictionary;
        }

        [Fact]
        public void CustomizeAPIs_WithoutWidgetsGeneratesForAPlaceholderButton()
        {
            var macros = CustomizeAPIs(new P045_Host());
            Assert.Contains("#define CapSense_PortCH0__DummyWidget__BTN  0", macros["writerHpinsDefines"]);
            Assert.Equal("1", macros["CshlApiGenerate"]);
            Assert.Equal("5", macros["cfgRegTblSize"]);   // PSoC4A has five ports
            Assert.Contains("CapSense_SENSOR_DUMMYWIDGET__BTN    (0u)", macros["DefineConstants"]);
        }

        [Fact]
        public void CustomizeAPIs_TablesFollowTheSavedWidgets()
        {
            var host = new P045_Host();
            var widgets = new CyWidgetsList();
            widgets.AddWidget("Button0", CySensorType.Button, false);
            CySlider slider = (CySlider)widgets.AddWidget("Slider0", CySensorType.SliderLinear, false);
            slider.CountSlider = 3;
            host.SetWidgets(widgets);

            var macros = CustomizeAPIs(host);
            string pins = macros["writerHpinsDefines"];
            // The slider's three sensors come before the button: centroid widgets lead the tables.
            Assert.Contains("CapSense_PortCH0__Slider0_e2__LS  CapSense_PortCH0__Slider0_e2__LS__PC", pins);
            Assert.Contains("CapSense_PortCH0__Button0__BTN", pins);
            string defines = macros["DefineConstants"];
            Assert.Contains("CapSense_SENSOR_SLIDER0_E0__LS    (0u)", defines);
            Assert.Contains("CapSense_SENSOR_BUTTON0__BTN    (3u)", defines);
            Assert.Contains("#define CapSense_TOTAL_LINEAR_SLIDERS_COUNT          (1u)", macros["writerCSHLHFile"]);
        }

        [Fact]
        public void CustomizeAPIs_TrackpadWithGesturesGivesItsFilterDefines()
        {
            var host = new P045_Host();
            var widgets = new CyWidgetsList();
            widgets.AddWidget("Buttons", CySensorType.Button, false);
            CyTouchPad trackpad = (CyTouchPad)widgets.AddWidget("Trackpad", CySensorType.TouchpadColumn, true);
            trackpad.FilterProperties.AdaptiveFilterCoeffMax = 42;
            host.SetWidgets(widgets);

            var macros = CustomizeAPIs(host);
            Assert.Equal("0", macros["trackpadWithGesturesWidgetID"]);   // its column part leads the widgets
            Assert.Contains("#define CapSense_MAX_FILTER_COEF            (42u)", macros["AdaptiveIIRFilterDefines"]);
            Assert.Equal("uint32", macros["CentroidMultReplacementString"]);
        }

        [Fact]
        public void EditParams_GesturesPageWritesTheEnabledGestures()
        {
            var host = new P045_Host();
            host.Params["IsTrackpadSupported"] = true;
            host.Inspect = form =>
            {
                TreeView tree = FindAll<TreeView>(form).Single();
                TreeNode clicks = tree.Nodes.Cast<TreeNode>().First(n => n.Text == "Clicks");
                clicks.Checked = true;
            };
            Assert.Equal(DialogResult.OK, new CyCustomizer().EditParams(host, host, null));
            Assert.Equal(new[] { "Gestures", "Built-in" }, host.Pages);
            Assert.Equal(true, host.Params["Gestures_ClicksEnabled"]);
        }

        [Fact]
        public void EditParams_NoGesturesPageWithoutTrackpadSupport()
        {
            var host = new P045_Host();
            new CyCustomizer().EditParams(host, host, null);
            Assert.Equal(new[] { "Built-in" }, host.Pages);
        }

        [Fact]
        public void GesturesPage_ReportsScrollThresholdsOutOfOrder()
        {
            var host = new P045_Host();
            host.Params["IsTrackpadSupported"] = true;
            host.Params["Gestures_OneFingerScrollsEnabled"] = true;
            host.Params["Gestures_OneFingerScrollThreshold1X"] = (byte)10;
            host.Params["Gestures_OneFingerScrollThreshold2X"] = (byte)5;
            List<string> errors = null;
            host.Inspect = form => errors = host.Controls[0].GetErrors().Select(e => e.Message).ToList();
            new CyCustomizer().EditParams(host, host, null);
            Assert.Contains(errors, e => e.StartsWith("One Finger Scroll Parameters: ") &&
                e.Contains("Scroll threshold 2 X must not be less than scroll threshold 1 X"));
        }

        [Fact]
        public void WidgetsPage_ReportsFingerThresholdPlusHysteresisOverTheLimit()
        {
            var host = new P045_Host();
            var widgets = new CyWidgetsList();
            CyWidget button = widgets.AddWidget("Button0", CySensorType.Button, false);
            button.GetWidgetProperties().FingerThreshold = 250;
            button.GetWidgetProperties().Hysteresis = 10;
            host.SetWidgets(widgets);
            var parameters = new CyCSParameters(host, host);

            List<string> errors = new CyWidgetsTab(parameters).GetErrors().Select(e => e.Message).ToList();
            Assert.Single(errors);
            Assert.StartsWith("Button0: ", errors[0]);
            Assert.Contains("Finger threshold plus hysteresis must not exceed", errors[0]);
        }

        static IEnumerable<T> FindAll<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T t in FindAll<T>(c))
                    yield return t;
            }
        }
    }
}
