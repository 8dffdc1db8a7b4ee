using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BLE_v3_10;
using BLE_v3_10.Profiles;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Plays the host (the design tools) for one BLE_v3_10 instance: parameters by name, the
    /// device, the clocks, and the tabbed editor whose dialog builds every page and closes.
    /// </summary>
    class P035_Host : ICyInstEdit_v1, ICyTerminalQuery_v1, ICyDeviceQuery_v1, ICyDRCProviderArgs_v1, ICyTabbedParamEditor
    {
        public readonly Dictionary<string, object> Params = new Dictionary<string, object>();
        public readonly Dictionary<string, string> Committed = new Dictionary<string, string>();
        public readonly List<string> Pages = new List<string>();
        public readonly List<Control> Shown = new List<Control>();
        public uint JtagId;
        /// <summary>What the user does while the dialog is open.</summary>
        public Action WhileShown;
        public List<CyClockData> Clocks = new List<CyClockData>();
        readonly List<ICyParamEditingControl> m_controls = new List<ICyParamEditingControl>();

        public string InstanceName { get { return "BLE"; } }
        public string ComponentName { get { return "BLE_v3_10"; } }
        public string SymbolFileName { get { return "/nonexistent/BLE_v3_10.cysym"; } }
        public string DefaultToolTipText { get { return "BLE"; } }
        public string[] Cores { get { return new string[0]; } }
        public bool ContainsParam(string paramName) { return Params.ContainsKey(paramName); }
        public CyCompDevParam GetCommittedParam(string paramName)
        {
            object v = Params[paramName];
            return new CyCompDevParam(paramName, Convert.ToString(v), "", Convert.ToString(v), v == null ? "" : v.GetType().Name,
                "", "", "", "", true, false, false, false, false, 0, v, new string[0]);
        }
        public IEnumerable<string> GetParamNames() { return Params.Keys; }
        public ICyDeviceQuery_v1 DeviceQuery { get { return this; } }
        public IDralaLixQuery_v1 DesignQuery { get { return null; } }
        public ICyVoltageQuery_v1 VoltageQuery { get { return null; } }

        public bool SetParamExpr(string paramName, string expr) { Committed[paramName] = expr; return true; }
        public bool CommitParamExprs() { return true; }
        public ICyTabbedParamEditor CreateTabbedParamEditor() { return this; }
        public void NotifyWhenDesignUpdates(DralaLixUpdated_v1 callback) { }
        public string CreateDesignPersistantPath(string path) { return path; }

        public List<CyClockData> GetClockData(string termName, int termIndex) { return Clocks; }
        public List<CyClockData> GetClockData(string instPath, string termName, int termIndex) { return Clocks; }
        public CyClockData GetSourceClockData(CyClockData clock) { return null; }

        public bool SiliconRevisionAvailable { get { return false; } }
        public int SiliconRevision { get { return 0; } }
        public bool DeviceFamilyAvailable { get { return true; } }
        public string DeviceFamily { get { return "PSoC4"; } }
        public bool IsPSoC3 { get { return false; } }
        public bool IsPSoC4 { get { return true; } }
        public bool IsPSoC5 { get { return false; } }
        public bool IsTSG4 { get { return false; } }
        public bool PartNumberAvailable { get { return false; } }
        public string PartNumber { get { return ""; } }
        public string Architecture { get { return "PSoC4"; } }
        public string ArchFamilyMember { get { return ""; } }
        public bool JTagIDAvailable { get { return JtagId != 0; } }
        public uint JTagID { get { return JtagId; } }
        public int GetResourcePinCount(string resource, int blockIndex, string function) { return 0; }
        public IEnumerable<Tuple<string, CyCompDevTermType>> GetPinFixedFunctionConnections(int port, int pin) { return new Tuple<string, CyCompDevTermType>[0]; }
        public int GetFeatureVersion(string feature) { return 2; }
        public int GetFeatureCount(string feature) { return 1; }
        public int GetFeatureCountDie(string feature) { return 1; }
        public int GetFeatureParameter(string feature, string parameter) { return 0; }
        public ICyPSoC3DeviceInfoQuery_v1 PSoC3DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC4DeviceInfoQuery_v1 PSoC4DeviceInfoQueryV1 { get { return null; } }
        public ICyPSoC5DeviceInfoQuery_v1 PSoC5DeviceInfoQueryV1 { get { return null; } }

        /// <summary>
        /// Stores a profile the way the Profiles tab does: the editor changes the profile and
        /// saves it, the host keeps the committed expression as the parameter's value.
        /// </summary>
        public P035_Host WithProfile(string profileId)
        {
            var parameters = new CyParameters((ICyInstEdit_v1)this);
            parameters.GlobalEditMode = true;
            parameters.BleConfiguration.ChangeProfile(profileId, CyProfileData.BleObjects);
            parameters.SaveProfilesConfig();
            Params[CyParameters.P_PROFILE_CONFIG] = Committed[CyParameters.P_PROFILE_CONFIG];
            return this;
        }

        public ICyInstQuery_v1 InstQueryV1 { get { return this; } }
        public ICyTerminalQuery_v1 TermQueryV1 { get { return this; } }

        public bool UseBigEditor { get; set; }
        public Func<CyCompDevParam, bool> ParamFilter { get; set; }
        public void AddCustomPage(string title, ICyParamEditingControl control, CyParamExprDelegate paramChanged, params string[] paramNames)
        {
            Pages.Add(title);
            m_controls.Add(control);
        }
        public void AddDefaultPage(string title, params string[] paramNames) { Pages.Add(title); }
        public void ShowCustomPage(string title) { }
        public void HideCustomPage(string title) { }
        public void AddControl(Control control) { }

        /// <summary>Shows every page in a window, then closes it as the user's OK would.</summary>
        public DialogResult ShowDialog()
        {
            using (Form form = new Form { Width = 900, Height = 700 })
            {
                foreach (ICyParamEditingControl c in m_controls)
                {
                    Control display = c.DisplayControl;
                    display.Dock = DockStyle.Fill;
                    form.Controls.Add(display);
                    Shown.Add(display);
                }
                form.Show();
                Application.DoEvents();
                if (WhileShown != null)
                    WhileShown();
                foreach (ICyParamEditingControl c in m_controls)
                    c.GetErrors().ToList();
                form.Close();
            }
            return DialogResult.OK;
        }
    }

    /// <summary>An API file of the component as the host hands it to CustomizeAPIs.</summary>
    static class P035_Api
    {
        public static CyAPICustomizer File(string name)
        {
            return new CyAPICustomizer("/component/API/" + name, name, "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE);
        }
    }

    [Collection("serial")]
    public class P035_CustomizerTests
    {
        [Fact]
        public void CustomizeAPIs_keeps_the_needed_files_and_gives_them_the_generated_macros()
        {
            var host = new P035_Host { JtagId = 0x130011A3u };
            var apis = new[] { "BLE.c", "BLE.h", "BLE_gatt.c", "BLE_hrs.c", "BLE_hrs.h", "BLE_bas.c", "unrelated.c" }.Select(P035_Api.File).ToList();

            var output = new CyCustomizer().CustomizeAPIs(host, host, apis).ToList();

            var names = output.Select(a => System.IO.Path.GetFileName(a.OriginalName)).ToList();
            Assert.Contains("BLE.c", names);
            Assert.Contains("BLE_gatt.c", names);
            Assert.DoesNotContain("unrelated.c", names);
            Dictionary<string, string> macros = output[0].MacroDictionary;
            Assert.Equal(macros, output[output.Count - 1].MacroDictionary);
            Assert.Equal("1u", macros["PsvpDevice"]);
            Assert.True(macros.ContainsKey("DeviceAddress"));
        }
        [Fact]
        public void EditParams_shows_the_five_custom_tabs_and_the_built_in_page()
        {
            var host = new P035_Host();

            DialogResult result = new CyCustomizer().EditParams(host, host, null);

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(6, host.Pages.Count);
            Assert.Equal(ResourceGen.BuiltInTabDisplayName, host.Pages[5]);
            Assert.Equal(5, host.Shown.Count);
            Assert.True(host.UseBigEditor);
        }

        [Fact]
        public void GetDRCs_reports_an_import_sharing_without_a_stack_file()
        {
            var host = new P035_Host();
            host.Params[CyParameters.P_SHARING_MODE] = CyESharingMode.ImportSharing;

            var drcs = new CyCustomizer().GetDRCs(host).ToList();

            Assert.Contains(drcs, d => d.Type == CyDRCInfo_v1.CyDRCType_v1.ERROR_DRC && d.Message == ResourceGen.ErrorEmptyStackDependency);
            host.Params[CyParameters.P_IMPORT_FILE] = "stack.csa";
            Assert.DoesNotContain(new CyCustomizer().GetDRCs(host), d => d.Message == ResourceGen.ErrorEmptyStackDependency);
        }

        [Fact]
        public void CustomizeToolTip_names_the_HCI_baud_rate()
        {
            var host = new P035_Host();
            host.Params[CyParameters.P_OPERATION_MODE] = CyEOperationMode.HCI;
            host.Params[CyParameters.P_BAUDRATE] = 921600u;

            string tip = new CyCustomizer().CustomizeToolTip(host, host);

            Assert.StartsWith("BLE", tip);
            Assert.Contains("921600", tip);
        }

        [Fact]
        public void CustomizeLibraryList_links_the_stack_of_the_mode()
        {
            var host = new P035_Host();
            var customizer = new CyCustomizer();

            var profileLibs = customizer.CustomizeLibraryList(new P035_LibArgs(host), null).ToList();
            host.Params[CyParameters.P_OPERATION_MODE] = CyEOperationMode.HCI;
            var hciLibs = customizer.CustomizeLibraryList(new P035_LibArgs(host), null).ToList();

            Assert.Contains(profileLibs, l => l.Key == "gccBelmeRixStack_BLE_SOC_PERIPHERAL.a" && l.Value == CyCustBuildTypeEnum.ARMGCC);
            Assert.Equal(3, hciLibs.Count);
            Assert.All(hciLibs, l => Assert.Contains("HCI_MODE", l.Key));
        }

        [Fact]
        public void GetContextMenuItems_offers_the_tool_and_no_help_without_a_help_file()
        {
            var host = new P035_Host();

            var items = new CyCustomizer().GetContextMenuItems(new P035_MenuArgs(host)).ToList();

            Assert.Equal(2, items.Count);
            Assert.Equal("Launch CySmart", items[0].Text);
            Assert.Null(items[1]);
        }

        [Fact]
        public void IsBootloaderReady_needs_the_bootloader_service_in_the_profile()
        {
            var customizer = new CyCustomizer();

            Assert.True(customizer.IsBootloaderReady(new P035_Host()).IsNotOk);
            Assert.True(customizer.IsBootloaderReady(new P035_Host().WithProfile("org.bluetooth.profile.bootloader")).IsOk);
        }

        [Fact]
        public void Code_sharing_export_renames_the_bootloader_symbols_and_lists_the_shared_ones()
        {
            var host = new P035_Host();
            host.Params[CyParameters.P_SHARING_MODE] = CyESharingMode.ExportSharing;
            var customizer = new CyCustomizer();

            CyCodeSharingMode_v1 mode;
            Assert.True(customizer.GetCodeSharingMode(host, out mode).IsOk);
            IEnumerable<KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>> renames;
            customizer.GetRenameSymbols(host, out renames);
            IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> symbols;
            customizer.GetSharedSymbols(host, out symbols);

            Assert.Equal(CyCodeSharingMode_v1.EXPORT, mode);
            Assert.Contains(renames, r => r.Key == "__main" && r.Value.Key == "Bootloader___main" && r.Value.Value == CyCustBuildTypeEnum.ARMKeilC6);
            Assert.Equal(7, renames.Count());
            Assert.Contains(symbols, s => s.Key == "CyBle_Start" && s.Value == CyCustBuildTypeEnum.ARMKeilC5);
        }

        [Fact]
        public void GetPropertyBundle_gives_the_checksum_exclude_size_only_without_bonding()
        {
            var host = new P035_Host().WithProfile("org.bluetooth.profile.heart_rate");
            var customizer = new CyCustomizer();
            var args = new P035_BundleArgs(host, customizer.GetProvidedBundleIDs(new P035_BundleArgs(host, null)).Single());

            Assert.Null(customizer.GetPropertyBundle(args));
        }
    }

    class P035_LibArgs : ICyLibraryCustomizeArgs_v1
    {
        public P035_LibArgs(ICyInstQuery_v1 query) { InstQuery = query; }
        public ICyInstQuery_v1 InstQuery { get; private set; }
    }

    class P035_MenuArgs : ICyContextMenuItemArgs_v1
    {
        readonly P035_Host m_host;
        public P035_MenuArgs(P035_Host host) { m_host = host; }
        public ICyInstQuery_v1 InstQueryV1 { get { return m_host; } }
        public ICyTerminalQuery_v1 TermQueryV1 { get { return m_host; } }
    }

    class P035_BundleArgs : ICyProvidedBundleArgs_v1
    {
        readonly P035_Host m_host;
        public P035_BundleArgs(P035_Host host, string bundleId) { m_host = host; BundleID = bundleId; }
        public ICyInstQuery_v1 InstQuery_v1 { get { return m_host; } }
        public ICyTerminalQuery_v1 TermQuery_v1 { get { return m_host; } }
        public string BundleID { get; private set; }
    }
    /// <summary>The rules the jobs rest on: GATT documents, profile building, API generation, HID reports.</summary>
    [Collection("serial")]
    public class P035_RuleTests
    {
        [Fact]
        public void Every_GATT_document_the_component_names_loads_as_its_kind()
        {
            Dictionary<string, ICyBaseBleObject> objects = CyProfileData.BleObjects;

            Assert.All(CyProfileData.BLE_IDS, id => Assert.NotNull(objects[id]));
            Assert.IsType<CyProfile>(objects["org.bluetooth.profile.heart_rate"]);
            Assert.IsType<CyService>(objects["org.bluetooth.service.heart_rate"]);
            Assert.Equal("180D", objects["org.bluetooth.service.heart_rate"].uuid);
            Assert.IsType<CyDescriptor>(objects["org.bluetooth.descriptor.report_reference"]);
        }

        [Fact]
        public void A_profile_builds_its_role_services_characteristics_and_descriptors()
        {
            var host = new P035_Host().WithProfile("org.bluetooth.profile.heart_rate");
            var parameters = new CyParameters((ICyInstQuery_v1)host);

            List<CyProfileTreeItem> services = parameters.BleConfiguration.Profile.GetAllServices();
            CyProfileTreeItem heartRate = services.Single(s => s.StringID == "org.bluetooth.service.heart_rate");
            var measurement = (CyCharacteristicExt)heartRate.Nodes.Single(c => c.StringID == "org.bluetooth.characteristic.heart_rate_measurement");

            Assert.Equal("org.bluetooth.service.generic_access", parameters.BleConfiguration.Profile.GetGapService().StringID);
            Assert.Contains(services, s => s.StringID == "org.bluetooth.service.device_information");
            Assert.True(measurement.IsPropertyPresent(CyECharacteristicProperties.NOTIFY));
            Assert.False(measurement.IsPropertyPresent(CyECharacteristicProperties.WRITE));
            Assert.Contains(measurement.Nodes, d => d.StringID == "org.bluetooth.descriptor.gatt.client_characteristic_configuration");
        }

        [Fact]
        public void API_code_parameters_number_the_server_services_and_give_their_UUIDs()
        {
            var host = new P035_Host().WithProfile("org.bluetooth.profile.heart_rate");
            var parameters = new CyParameters((ICyInstQuery_v1)host);

            var macros = new BLE_v3_10.API_Generation.CyApiCodeGen(parameters.BleConfiguration).CodeParameterDictionary;

            int servers = parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER).Count;
            Assert.Equal("0x" + servers.ToString("X2") + "u", macros["ServerServiceCount"]);
            Assert.Contains("#define BELMERIX_HEART_RATE_SERVICE_UUID   (0x180Du)", macros["Defines"]);
            Assert.Equal("0x01u", macros["GATT_ROLE"]);
        }

        [Fact]
        public void The_device_address_is_written_least_significant_byte_first()
        {
            Assert.Equal("{0x06u, 0x05u, 0x04u, 0x03u, 0x02u, 0x01u}", BLE_v3_10.API_Generation.CyApiCodeGen.GenerateDeviceAddress("01:02:03:04:05:06"));
            Assert.Equal("{0x01u, 0x00u, 0x00u, 0x00u, 0x00u, 0x00u}", BLE_v3_10.API_Generation.CyApiCodeGen.GenerateDeviceAddress("01"));
        }

        [Fact]
        public void The_API_file_filter_keeps_the_files_of_the_profile_services_only()
        {
            var host = new P035_Host().WithProfile("org.bluetooth.profile.heart_rate");
            var apis = new[] { "BLE.c", "BLE_hrs.c", "BLE_dis.h", "BLE_bas.c", "BLE_custom.c" }.Select(P035_Api.File).ToList();

            var names = new CyCustomizer().CustomizeAPIs(host, host, apis).Select(a => a.OutputName).ToList();

            Assert.Equal(new[] { "BLE.c", "BLE_hrs.c", "BLE_dis.h" }, names);
        }

        [Fact]
        public void A_HID_report_map_parses_into_items_and_back_to_the_same_bytes()
        {
            var bytes = new List<byte> { 0x05, 0x01, 0x09, 0x02, 0xA1, 0x01, 0x15, 0x81, 0x81, 0x02, 0xC0 };

            var report = new CyHidReportDescriptor(bytes);

            Assert.Equal(new[] { CyEReportItem.USAGE_PAGE, CyEReportItem.USAGE, CyEReportItem.COLLECTION, CyEReportItem.LOGICAL_MINIMUM, CyEReportItem.INPUT, CyEReportItem.END_COLLECTION },
                report.Items.Select(i => i.Name).ToArray());
            Assert.Equal(-127, report.Items[3].GetValue());
            Assert.Equal(bytes, report.ConvertToByteList());
        }

        [Fact]
        public void The_report_map_editor_shows_an_item_a_row_and_writes_a_changed_value_back()
        {
            var field = new CyFieldExt { ArrayValue = new List<byte> { 0x05, 0x01, 0x09, 0x02, 0xC0 } };
            using (var editor = new BLE_v3_10.Controls.CyHidReportEditor())
            using (var form = new Form())
            {
                int changes = 0;
                editor.DataChanged += (s, e) => changes++;
                form.Controls.Add(editor);
                form.Show();
                editor.SetData(field, null);

                Assert.Equal(3, editor.View.TableView.Rows.Count);
                // The user picks "Consumer Devices" (0x0C) in the usage page's drop-down.
                var table = editor.View.TableView;
                var grid = table.Controls.OfType<DataGridView>().Single();
                table.CurrentCell = table.Rows[0].Cells[BLE_v3_10.Controls.CyHidView.COL_VALUE_INDEX];
                Assert.True(grid.BeginEdit(false));
                var combo = (ComboBox)grid.EditingControl;
                combo.SelectedIndex = combo.Items.IndexOf("Consumer Devices");
                Assert.True(grid.EndEdit());

                Assert.Equal(new List<byte> { 0x05, 0x0C, 0x09, 0x02, 0xC0 }, field.ArrayValue);
                Assert.Equal(1, changes);
            }
        }
        [Fact]
        public void The_profiles_tab_shows_every_node_of_the_HID_profile_and_the_report_map_in_its_editor()
        {
            var host = new P035_Host().WithProfile("org.bluetooth.profile.hid_over_gatt");
            int shown = 0;
            BLE_v3_10.Controls.CyHidReportEditor editor = null;
            host.WhileShown = () =>
            {
                Control tab = host.Shown[1];
                TreeView tree = Descendants(tab).OfType<TreeView>().First();
                foreach (TreeNode node in Nodes(tree.Nodes).ToList())
                {
                    tree.SelectedNode = node;
                    Application.DoEvents();
                    shown++;
                    if (((CyProfileTreeItem)node.Tag).StringID == "org.bluetooth.characteristic.report_map")
                        editor = Descendants(tab).OfType<BLE_v3_10.Controls.CyHidReportEditor>().Single(e => e.Report != null);
                }
            };

            new CyCustomizer().EditParams(host, host, null);

            Assert.True(shown > 20, shown.ToString());
            Assert.NotNull(editor);
        }

        static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control c in control.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c)) yield return d;
            }
        }

        static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode d in Nodes(n.Nodes)) yield return d;
            }
        }
    }
}
