using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BLE_v3_64;
using BLE_v3_64.Profiles;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Plays the host (the IDE) for the BLE_v3_64 customizer: the instance with its committed
    /// parameters, the device, the terminals and the tabbed parameter dialog.
    /// </summary>
    class P042_Host : ICyInstEdit_v1, ICyDeviceQuery_v1, ICyTerminalQuery_v1, ICyTabbedParamEditor,
        ICyAPICustomizeArgs_v2, ICyDRCProviderArgs_v1
    {
        public readonly Dictionary<string, object> Params = new Dictionary<string, object>();
        public readonly Dictionary<string, string> Exprs = new Dictionary<string, string>();
        public readonly List<KeyValuePair<string, ICyParamEditingControl>> Pages = new List<KeyValuePair<string, ICyParamEditingControl>>();
        public Func<Form, DialogResult> OnShow = form => DialogResult.OK;
        public List<CyClockData> LfClocks = new List<CyClockData>();
        public Dictionary<CyClockData, CyClockData> Sources = new Dictionary<CyClockData, CyClockData>();

        public string InstanceName { get { return "BLE"; } }
        public string ComponentName { get { return "BLE_v3_64"; } }
        public string SymbolFileName { get { return "BLE_v3_64.cysym"; } }
        public string DefaultToolTipText { get { return "BLE_v3_64\n"; } }
        public string[] Cores { get { return new string[0]; } }
        public bool ContainsParam(string paramName) { return Params.ContainsKey(paramName); }
        public CyCompDevParam GetCommittedParam(string paramName)
        {
            object v = Params[paramName];
            return new CyCompDevParam(paramName, Convert.ToString(v), "", Convert.ToString(v), "", "", "", "", "",
                true, false, false, false, false, 0, v, new string[0]);
        }
        public IEnumerable<string> GetParamNames() { return Params.Keys; }
        public ICyDeviceQuery_v1 DeviceQuery { get { return this; } }
        public IDralaLixQuery_v1 DesignQuery { get { return null; } }
        public ICyVoltageQuery_v1 VoltageQuery { get { return null; } }

        public bool SetParamExpr(string paramName, string expr) { Exprs[paramName] = expr; return true; }
        public bool CommitParamExprs() { return true; }
        public ICyTabbedParamEditor CreateTabbedParamEditor() { return this; }
        public void NotifyWhenDesignUpdates(DralaLixUpdated_v1 callback) { }
        public string CreateDesignPersistantPath(string path) { return path; }

        public bool SiliconRevisionAvailable { get { return false; } }
        public int SiliconRevision { get { return 0; } }
        public bool DeviceFamilyAvailable { get { return true; } }
        public string DeviceFamily { get { return "PSoC4"; } }
        public bool IsPSoC3 { get { return false; } }
        public bool IsPSoC4 { get { return true; } }
        public bool IsPSoC5 { get { return false; } }
        public bool IsTSG4 { get { return false; } }
        public bool PartNumberAvailable { get { return true; } }
        public string PartNumber { get { return "CY8C4248LQI-BL583"; } }
        public string Architecture { get { return "PSoC4"; } }
        public string ArchFamilyMember { get { return "PSoC4A-BLE256DMA"; } }
        public bool JTagIDAvailable { get { return true; } }
        public uint JTagID { get; set; }
        public int GetResourcePinCount(string resource, int blockIndex, string function) { return 0; }
        public IEnumerable<Tuple<string, CyCompDevTermType>> GetPinFixedFunctionConnections(int port, int pin) { yield break; }
        public int GetFeatureVersion(string feature) { return 0; }
        public int GetFeatureCount(string feature) { return 0; }
        public int GetFeatureCountDie(string feature) { return 0; }
        public int GetFeatureParameter(string feature, string parameter) { return 0; }
        public ICyPSoC3DeviceInfoQuery_v1 PSoC3DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC4DeviceInfoQuery_v1 PSoC4DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC5DeviceInfoQuery_v1 PSoC5DeviceInfoQueryV1 { get { return null; } }

        public List<CyClockData> GetClockData(string termName, int termIndex) { return new List<CyClockData>(); }
        public List<CyClockData> GetClockData(string instPath, string termName, int termIndex)
        {
            return instPath == "or_lfclk" ? LfClocks : new List<CyClockData>();
        }
        public CyClockData GetSourceClockData(CyClockData clock)
        {
            CyClockData source;
            return Sources.TryGetValue(clock, out source) ? source : null;
        }

        public bool UseBigEditor { get; set; }
        public Func<CyCompDevParam, bool> ParamFilter { get; set; }
        public void AddCustomPage(string title, ICyParamEditingControl control, CyParamExprDelegate paramChanged, params string[] paramNames)
        {
            Pages.Add(new KeyValuePair<string, ICyParamEditingControl>(title, control));
        }
        public void AddDefaultPage(string title, params string[] paramNames) { }
        public void ShowCustomPage(string title) { }
        public void HideCustomPage(string title) { }
        public void AddControl(Control control) { }

        /// <summary>Shows every custom page in a tab of a form, as the IDE's dialog does.</summary>
        public DialogResult ShowDialog()
        {
            using (Form form = new Form { Width = 900, Height = 700 })
            {
                TabControl tabs = new TabControl { Dock = DockStyle.Fill };
                foreach (var page in Pages)
                {
                    TabPage tab = new TabPage(page.Key);
                    Control control = page.Value.DisplayControl;
                    control.Dock = DockStyle.Fill;
                    tab.Controls.Add(control);
                    tabs.TabPages.Add(tab);
                }
                form.Controls.Add(tabs);
                form.Show();
                foreach (TabPage tab in tabs.TabPages)
                {
                    tabs.SelectedTab = tab;
                    Application.DoEvents();
                }
                DialogResult result = OnShow(form);
                form.Close();
                return result;
            }
        }

        public ICyInstQuery_v1 InstQuery { get { return this; } }
        public ICyTerminalQuery_v1 TermQuery { get { return this; } }
        public ICyAPIFitterQuery_v2 APIFitterQuery { get { return null; } }
        public ICyInstQuery_v1 InstQueryV1 { get { return this; } }
        public ICyTerminalQuery_v1 TermQueryV1 { get { return this; } }
    }

    [Collection("serial")]
    public class P042_CustomizerTests
    {
        static CyAPICustomizer Api(string name)
        {
            return new CyAPICustomizer(name, name, "/* " + name + " */", new Dictionary<string, string> { { "INSTANCE_NAME", "BLE" } }, CyCustBuildTypeEnum.PROJ_SOURCE);
        }

        [Fact]
        public void CustomizeAPIsKeepsTheProfilesFilesAndGivesThemTheGeneratedMacros()
        {
            P042_Host host = new P042_Host { JTagID = 318771619U };
            var apis = new[] { Api("BLE.c"), Api("BLE_gatt.c"), Api("BLE_ans.c"), Api("BLE_hrs.c") };

            List<CyAPICustomizer> result = new CyCustomizer().CustomizeAPIs(host, apis).ToList();

            // The default profile (Alert Notification, server) uses the ANS service, not HRS.
            Assert.Equal(new[] { "BLE.c", "BLE_gatt.c", "BLE_ans.c" }, result.Select(a => a.OriginalName));
            Dictionary<string, string> macros = result[0].MacroDictionary;
            Assert.Equal("BLE", macros["INSTANCE_NAME"]);
            Assert.Equal("1u", macros["PsvpDevice"]);
            Assert.Equal("0x01u", macros["GAP_ROLE"]);
            Assert.Equal("0x01u", macros["GATT_ROLE"]);
            Assert.Contains("ALERT_NOTIFICATION_SERVICE_HANDLE", macros["Defines"]);
            Assert.Contains("belmerix_gattDB", macros["gattDB"]);
        }

        [Fact]
        public void EditParamsShowsTheTabsAndTheGeneralTabWritesTheOperationMode()
        {
            P042_Host host = new P042_Host();
            host.OnShow = form =>
            {
                Assert.Equal(new[] { "General tab display name", "Profiles tab display name", "Gap settings tab display name",
                    "L2cap tab display name", "Advanced tab display name" }, host.Pages.Select(p => p.Key));
                Control general = host.Pages[0].Value.DisplayControl;
                RadioButton hci = FindAll<RadioButton>(general).First(r => r.Name == "m_rbHci");
                hci.Checked = true;
                Application.DoEvents();
                return DialogResult.OK;
            };

            Assert.Equal(DialogResult.OK, new CyCustomizer().EditParams(host, host, null));
            Assert.Equal("HCI", host.Exprs["Mode"]);
        }

        static IEnumerable<T> FindAll<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T d in FindAll<T>(c)) yield return d;
            }
        }

        [Fact]
        public void GetDRCsWarnsWhenDeepSleepRunsWithoutTheWatchCrystal()
        {
            P042_Host host = new P042_Host();
            host.Params["LLMaxTxPayloadSize"] = (byte)27;
            host.Params["LLMaxRxPayloadSize"] = (byte)27;
            host.Params["UseDeepSleep"] = true;
            CyClockData lf = new CyClockData(32768, CyClockUnit.Hz), ilo = new CyClockData(32, CyClockUnit.kHz), root = new CyClockData(40, CyClockUnit.kHz);
            host.LfClocks.Add(lf);
            host.Sources[lf] = ilo;
            host.Sources[ilo] = root;

            List<CyDRCInfo_v1> drcs = new CyCustomizer().GetDRCs(host).ToList();

            CyDRCInfo_v1 warning = Assert.Single(drcs);
            Assert.Equal(CyDRCInfo_v1.CyDRCType_v1.WARNING, warning.Type);
            host.Params["UseDeepSleep"] = false;
            Assert.Empty(new CyCustomizer().GetDRCs(host));
        }
    }
}
