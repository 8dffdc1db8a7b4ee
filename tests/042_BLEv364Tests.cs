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
        ICyAPICustomizeArgs_v2, ICyDRCProviderArgs_v1, ICyLibraryCustomizeArgs_v1, ICyContextMenuItemArgs_v1, ICyProvidedBundleArgs_v1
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
        public ICyInstQuery_v1 InstQuery_v1 { get { return this; } }
        public ICyTerminalQuery_v1 TermQuery_v1 { get { return this; } }
        public string BundleID { get { return "CHECKSUM_EXCLUDE_SIZE_BUNDLE"; } }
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

        [Fact]
        public void ToolTipDescribesTheProfileRoleAndGapRole()
        {
            P042_Host host = new P042_Host();
            string tip = new CyCustomizer().CustomizeToolTip(host, host);
            Assert.StartsWith("BLE_v3_64", tip);
            Assert.Contains("Alert Notification, Server, Peripheral", tip);
        }

        [Fact]
        public void LibraryListFollowsTheGapRoleOrTheHciMode()
        {
            P042_Host host = new P042_Host();
            var libs = new CyCustomizer().CustomizeLibraryList(host, null).ToList();
            Assert.Equal(3, libs.Count);
            Assert.Equal("gccBelmeRixStack_BLE_SOC_PERIPHERAL.a", libs[0].Key);
            host.Params["Mode"] = (int)CyEOperationMode.HCI;
            Assert.Equal("gccBelmeRixStack_HCI_MODE_CENTRAL_PERIPHERAL.a", new CyCustomizer().CustomizeLibraryList(host, null).First().Key);
        }

        [Fact]
        public void ContextMenuOffersCySmart()
        {
            P042_Host host = new P042_Host();
            var items = new CyCustomizer().GetContextMenuItems(host).ToList();
            Assert.Equal("Launch CySmart", items[0].Text);
            Assert.Null(items[1]);   // no help file beside a symbol file the test has not made
        }

        [Fact]
        public void BootloaderNeedsTheBootloaderService()
        {
            P042_Host host = new P042_Host();
            Assert.True(new CyCustomizer().IsBootloaderReady(host).IsNotOK);
            Assert.True(new CyCustomizer().IsBootloaderReady(null).IsNotOK);
        }

        [Fact]
        public void SharedCodeFollowsTheSharingModeAndListsEachSymbolPerToolchain()
        {
            P042_Host host = new P042_Host();
            host.Params["SharingMode"] = (int)CyESharingMode.ExportSharing;
            CyCodeSharingMode_v1 mode;
            Assert.True(new CyCustomizer().GetCodeSharingMode(host, out mode).IsOK);
            Assert.Equal(CyCodeSharingMode_v1.EXPORT, mode);

            IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> symbols;
            new CyCustomizer().GetSharedSymbols(host, out symbols);
            Assert.Equal(3, symbols.Count(kv => kv.Key == "CyBle_Start"));
            Assert.Contains(new KeyValuePair<string, CyCustBuildTypeEnum>("Bootloader___main", CyCustBuildTypeEnum.CY_BUILD_RealView_A), symbols);
        }

        [Fact]
        public void ChecksumExcludeSizeCountsTheCccdsOfEveryBondedDevice()
        {
            P042_Host host = new P042_Host();
            host.Params["MaxBondedDevices"] = (byte)4;
            CyPropertyBundleData bundle = new CyCustomizer().GetPropertyBundle(host);
            // Service Changed, New Alert and Unread Alert Status each have a CCCD: (4 + 1) * 3 * 2 bytes.
            Assert.Equal((uint)(CyProfileData.STACK_FLASH_SIZE + 30 + 2), bundle.Values["CHECKSUM_EXCLUDE_SIZE"]);
        }
        [Fact]
        public void EveryTreeNodeOfTheEditorShowsAndThePagesReportTheirErrors()
        {
            P042_Host host = new P042_Host();
            var shown = new List<string>();
            var errors = new Dictionary<string, int>();
            host.OnShow = form =>
            {
                foreach (TreeView tree in FindAll<TreeView>(form))
                {
                    var nodes = new List<TreeNode>();
                    Action<TreeNodeCollection> walk = null;
                    walk = list => { foreach (TreeNode n in list) { nodes.Add(n); walk(n.Nodes); } };
                    walk(tree.Nodes);
                    foreach (TreeNode node in nodes)
                    {
                        tree.SelectedNode = node;
                        Application.DoEvents();
                        shown.Add(node.Text);
                    }
                }
                // The host asks each page for its errors when the dialog closes.
                foreach (var page in host.Pages)
                    errors[page.Key] = page.Value.GetErrors().Count();
                return DialogResult.OK;
            };

            new CyCustomizer().EditParams(host, host, null);

            Assert.Contains("Alert Notification", shown);          // the profile tree
            Assert.Contains("Security title", shown);              // the GAP settings categories
            Assert.Equal(5, errors.Count);
            Assert.Equal(0, errors["L2cap tab display name"]);
        }
    }

    /// <summary>The rules the jobs rest on: configuration checks, the API file filter, the GATT database, HID report maps.</summary>
    [Collection("serial")]
    public class P042_RuleTests
    {
        [Fact]
        public void AdvertisingTimeoutChecksGiveTheIdsThePeripheralEditorMarksBy()
        {
            CyAdvertisementConfiguration adv = new CyAdvertisementConfiguration();
            adv.AdvDiscoveryMode = CyEDiscoveryMode.LIMITED;
            adv.AdvFastTimeout = 0;
            Assert.Equal(17, CyConfigValidation.ValidateAdvTimeoutPresence(adv).ErrorId);   // fast timeout box
            adv.AdvFastTimeout = 30;
            adv.EnableReducedAdvertising = true;
            adv.AdvReducedTimeout = 0;
            Assert.Equal(18, CyConfigValidation.ValidateAdvTimeoutPresence(adv).ErrorId);   // reduced timeout box
            adv.AdvDiscoveryMode = CyEDiscoveryMode.GENERAL;
            Assert.Equal(19, CyConfigValidation.ValidateAdvTimeoutPresence(adv).ErrorId);
            adv.AdvFastTimeout = 0;
            Assert.True(CyConfigValidation.ValidateAdvTimeoutPresence(adv).IsOK);
            // Limited advertising may last 180 s in all: 100 + 100 marks both boxes (16).
            adv.AdvDiscoveryMode = CyEDiscoveryMode.LIMITED;
            Assert.Equal(16, CyConfigValidation.ValidateAdvTimeoutMax(adv, 100, 100).ErrorId);
            Assert.True(CyConfigValidation.ValidateAdvTimeoutMax(adv, 100, 80).IsOK);
        }

        [Fact]
        public void PayloadSizeOtherThan27NeedsABle42Device()
        {
            Assert.True(CyConfigValidation.ValidateMaxPayloadSize(27, false).IsOK);
            Assert.Equal((int)ErrorId.ERROR_ID_MAX_PAYLOAD_SIZE_4_2, CyConfigValidation.ValidateMaxPayloadSize(251, false).ErrorId);
            Assert.True(CyConfigValidation.ValidateMaxPayloadSize(251, true).IsOK);
        }

        [Fact]
        public void AServiceWhoseUuidNoLongerMatchesItsTypeTakesTheCustomServiceFiles()
        {
            CyParameters parameters = new CyParameters(null);
            List<CyProfileTreeItem> services = parameters.BleConfiguration.Profile.GetAllServices();
            CyApiFileList map = CyUtils.Deserialize<CyApiFileList>(CyUtils.GetXml("api_file_list"));
            var apis = new[] { "BLE.c", "BLE_ans.c", "BLE_custom.c" }.Select(n => new CyAPICustomizer(n, n, "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE)).ToList();

            Assert.Equal(new[] { "BLE.c", "BLE_ans.c" }, map.Filter(apis, services).Select(a => a.OriginalName));
            services.Single(sv => sv.StringID == CyProfileData.ANS_SERVICE_ID).UUID = "0000ABCD00001000800000805F9B34FB";
            Assert.Equal(new[] { "BLE.c", "BLE_custom.c" }, map.Filter(apis, services).Select(a => a.OriginalName));
        }

        [Fact]
        public void GattDatabaseHandlesRunInTreeOrderAndServicesEndAtTheirLastAttribute()
        {
            CyParameters parameters = new CyParameters(null);
            var codeGen = new BLE_v3_64.API_Generation.CyApiCodeGen(parameters.BleConfiguration);
            string db = codeGen.CodeParameterDictionary["gattDB"];
            // Generic Access (1..9), Generic Attribute (0x0A..0x0D), Alert Notification (0x0E..0x1A).
            Assert.Contains("{ 0x0001u, 0x2800u, 0x0009u, 0x1800u }", db);
            Assert.Contains("{ 0x000Au, 0x2800u, 0x000Du, 0x1801u }", db);
            Assert.Contains("{ 0x0011u, 0x2803u, 0x0013u, 0x2A46u }", db);   // New Alert: declaration, value 0x12, CCCD 0x13
            Assert.Equal("0x001Au", codeGen.CodeParameterDictionary["GattDBSize"]);
            Assert.Contains("#define BELMERIX_ALERT_NOTIFICATION_NEW_ALERT_CHAR_HANDLE   (0x0012u)", codeGen.CodeParameterDictionary["Defines"]);
        }

        [Fact]
        public void AnyProfileOfTheListLoadsItsDocuments()
        {
            CyParameters parameters = new CyParameters(null);
            parameters.BleConfiguration.ChangeProfile("org.bluetooth.profile.heart_rate", CyProfileData.BleObjects);
            List<CyProfileTreeItem> services = parameters.BleConfiguration.Profile.GetAllServices();
            CyProfileTreeItem hrs = Assert.Single(services);
            Assert.Equal(CyProfileData.HRS_SERVICE_ID, hrs.StringID);
            Assert.Equal("180D", hrs.GetUUID(CyEUuidLength.BIT_16));
        }

        [Fact]
        public void RemovingAReportMapItemReencodesTheField()
        {
            // Usage Page (Generic Desktop), Usage (Mouse), Collection (Application), End Collection.
            CyFieldExt field = new CyFieldExt { ValueType = CyEFieldValueType.ARRAY, ArrayValue = new List<byte> { 0x05, 0x01, 0x09, 0x02, 0xA1, 0x01, 0xC0 } };
            field.ByteLength = 7;
            var editor = new BLE_v3_64.Controls.CyHidReportEditor();
            int changed = 0;
            editor.DataChanged += (o, e) => changed++;
            editor.SetData(field, null);
            Assert.Equal(4, editor.Report.Items.Count);
            Assert.Equal(CyEReportItem.USAGE_PAGE, editor.Report.Items[0].Name);

            editor.RemoveItem(1);
            Assert.Equal(new byte[] { 0x05, 0x01, 0xA1, 0x01, 0xC0 }, field.ArrayValue);
            Assert.Equal(5, field.ByteLength);
            Assert.Equal(1, changed);
        }
    }
}
