using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BLE_PDL_v2_10;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Plays the host's part for the BLE_PDL_v2_10 customizer: the instance's committed parameters,
    /// the edits the customizer makes, and a tabbed editor that records its pages.
    /// </summary>
    class P018_Host : ICyInstEdit_v1, ICyDRCProviderArgs_v1, ICyTabbedParamEditor
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public readonly Dictionary<string, string> Exprs = new Dictionary<string, string>();
        public readonly List<string> Pages = new List<string>();
        public readonly List<ICyParamEditingControl> Controls = new List<ICyParamEditingControl>();
        public string[] CoreList = { "CM0p", "CM4" };

        public P018_Host() { Values["INSTANCE_NAME"] = "BLE_1"; }

        public string InstanceName { get { return (string)Values["INSTANCE_NAME"]; } }
        public string ComponentName { get { return "BLE_PDL_v2_10"; } }
        public string SymbolFileName { get { return "BLE_PDL_v2_10.cysym"; } }
        public string DefaultToolTipText { get { return "BLE_1\n"; } }
        public string[] Cores { get { return CoreList; } }
        public bool ContainsParam(string paramName) { return Values.ContainsKey(paramName); }
        public CyCompDevParam GetCommittedParam(string paramName)
        {
            object value = Values[paramName];
            return new CyCompDevParam(paramName, Convert.ToString(value), "", Convert.ToString(value), "", "", "", "", "",
                true, false, false, false, false, 0, value, new string[0]);
        }
        public IEnumerable<string> GetParamNames() { return Values.Keys; }
        public ICyDeviceQuery_v1 DeviceQuery { get { return null; } }
        public IDralaLixQuery_v1 DesignQuery { get { return null; } }
        public ICyVoltageQuery_v1 VoltageQuery { get { return null; } }

        public bool SetParamExpr(string paramName, string expr) { Exprs[paramName] = expr; return true; }
        public bool CommitParamExprs() { return true; }
        public ICyTabbedParamEditor CreateTabbedParamEditor() { return this; }
        public void NotifyWhenDesignUpdates(DralaLixUpdated_v1 callback) { }
        public string CreateDesignPersistantPath(string path) { return path; }

        public ICyInstQuery_v1 InstQueryV1 { get { return this; } }
        public ICyTerminalQuery_v1 TermQueryV1 { get { return null; } }

        public bool UseBigEditor { get; set; }
        public Func<CyCompDevParam, bool> ParamFilter { get; set; }
        public void AddCustomPage(string title, ICyParamEditingControl control, CyParamExprDelegate paramChanged, params string[] paramNames)
        {
            Pages.Add(title);
            Controls.Add(control);
        }
        public void AddDefaultPage(string title, params string[] paramNames) { Pages.Add(title); }
        public void ShowCustomPage(string title) { }
        public void HideCustomPage(string title) { }
        public void AddControl(Control control) { }
        public DialogResult ShowDialog()
        {
            // The host shows its dialog; here each page is laid out once in a form, then closed.
            using (Form form = new Form())
            {
                TabControl tabs = new TabControl { Dock = DockStyle.Fill };
                foreach (ICyParamEditingControl page in Controls)
                {
                    TabPage tab = new TabPage();
                    page.DisplayControl.Dock = DockStyle.Fill;
                    tab.Controls.Add(page.DisplayControl);
                    tabs.TabPages.Add(tab);
                }
                form.Controls.Add(tabs);
                form.Shown += (s, e) => form.Close();
                form.ShowDialog();
                // The pages stay the customizer's: they leave the dialog before it is disposed.
                foreach (TabPage tab in tabs.TabPages) tab.Controls.Clear();
            }
            return DialogResult.OK;
        }
    }

    [Collection("serial")]
    public class P018_CustomizerTests
    {
        static CyAPICustomizer Api(string name, Dictionary<string, string> macros)
        {
            return new CyAPICustomizer(name, name, "/* " + name + " */", macros, CyCustBuildTypeEnum.PROJ_SOURCE);
        }

        [Fact]
        public void CustomizeAPIsKeepsTheModesFilesAndRenamesTheInstancePrefix()
        {
            P018_Host host = new P018_Host();
            host.Values["Mode"] = CyEOperationMode.Profile;
            host.Values["ConnectionCount"] = (byte)1;
            var macros = new Dictionary<string, string> { { "CLOCK", "1" } };
            var apis = new[] { "BLE.h", "BLE_config.c", "BLE_gatt.c", "BLE_hci.c", "BLE_custom.c", "Other.c" }
                .Select(n => Api(n, macros)).ToList();
            apis.Add(Api("BLE_1_isr.c", macros));

            List<CyAPICustomizer> result = new CyCustomizer().CustomizeAPIs(host, null, apis).ToList();

            // The profile files and the common ones stay; the instance prefix becomes "BLE"; every
            // file gets the earlier macros and the generated ones.
            Assert.Equal(new[] { "BLE.h", "BLE_config.c", "BLE_gatt.c", "BLE_1_isr.c" }, result.Select(a => a.OriginalName));
            Assert.Equal("BLE_isr.c", result[3].OutputName);
            Assert.All(result, a => Assert.Equal("1", a.MacroDictionary["CLOCK"]));
            Assert.All(result, a => Assert.True(a.MacroDictionary.Count > 1));
        }

        [Fact]
        public void EditParamsAddsTheTabsAndShowsTheDialog()
        {
            P018_Host host = new P018_Host();
            host.Values["Mode"] = CyEOperationMode.Profile;

            DialogResult result = new CyCustomizer().EditParams(host, null, null);

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(7, host.Pages.Count);
            Assert.True(host.UseBigEditor);
            Assert.All(host.Controls, c => Assert.NotNull(c.DisplayControl));
        }

        [Fact]
        public void GetDRCsReportsTheConnectionCountAndTheSingleCore()
        {
            P018_Host host = new P018_Host();
            host.Values["Mode"] = CyEOperationMode.Profile;
            host.Values["ConnectionCount"] = (byte)0;
            host.CoreList = new[] { "CM4" };

            List<CyDRCInfo_v1> drcs = new CyCustomizer().GetDRCs(host).ToList();

            Assert.Equal(2, drcs.Count);
            Assert.All(drcs, d => Assert.Equal(CyDRCInfo_v1.CyDRCType_v1.Error, d.Type));

            host.Values["ConnectionCount"] = (byte)1;
            host.Values["StackMode"] = CyEStackMode.ReleaseMode;
            host.Values["HostCore"] = CyECores.CortexM4;
            host.CoreList = new[] { "CM0p", "CM4" };
            Assert.Empty(new CyCustomizer().GetDRCs(host));
        }

        [Fact]
        public void SelectingEachProfileTreeNodeShowsItsEditor()
        {
            P018_Host host = new P018_Host();
            host.Values["Mode"] = CyEOperationMode.Profile;
            new CyCustomizer().EditParams(host, null, null);
            Control profiles = host.Controls[1].DisplayControl;
            TreeView tree = Find<TreeView>(profiles);
            var nodes = new List<TreeNode>();
            Action<TreeNodeCollection> walk = null;
            walk = c => { foreach (TreeNode n in c) { nodes.Add(n); walk(n.Nodes); } };
            walk(tree.Nodes);

            // The profile, the server role (no client instance), GAP with its three characteristics,
            // GATT with Service Changed and its client configuration descriptor.
            Assert.Equal(9, nodes.Count);
            using (Form form = new Form())
            {
                form.Controls.Add(profiles);
                form.Show();
                foreach (TreeNode node in nodes)
                {
                    tree.SelectedNode = node;
                    Application.DoEvents();
                }
            }
        }

        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void CustomizeToolTipListsTheProfileCountsAndGapRoles()
        {
            P018_Host host = new P018_Host();
            host.Values["Mode"] = CyEOperationMode.Profile;

            string tip = new CyCustomizer().CustomizeToolTip(host, null);

            Assert.StartsWith("BLE_1\n", tip);
            Assert.Contains("Peripheral", tip);
        }

        [Fact]
        public void IsBootloaderReadyNeedsTheBootloaderService()
        {
            P018_Host host = new P018_Host();
            host.Values["Mode"] = CyEOperationMode.Profile;
            CyCustomizer customizer = new CyCustomizer();

            Assert.True(customizer.IsBootloaderReady(null).IsNotOk);
            Assert.True(customizer.IsBootloaderReady(host).IsNotOk);
        }

        [Fact]
        public void GetContextMenuItemsOffersTheToolLauncher()
        {
            var items = new CyCustomizer().GetContextMenuItems(null).ToList();

            Assert.Single(items);
            Assert.False(string.IsNullOrEmpty(items[0].Text));
        }
    }
}

namespace NorleNo.Tests
{
    using BLE_PDL_v2_10.API_Generation;
    using BLE_PDL_v2_10.Profiles;

    /// <summary>The rules the jobs rest on: parameter reads, the API file filter, the profile and its checks.</summary>
    [Collection("serial")]
    public class P018_RuleTests
    {
        /// <summary>An enumeration's member is read from its name or value; a value outside the enumeration reads as its first member.</summary>
        [Fact]
        public void AnEnumParameterReadsAsTheMemberNamedAndOutsideTheEnumAsItsFirstMember()
        {
            P018_Host host = new P018_Host();
            host.Values["Mode"] = (CyEOperationMode)7;
            host.Values["SharingMode"] = "ExportSharing";

            Assert.Equal(CyEOperationMode.Profile, CyParameters.GetValue<CyEOperationMode>(host, "Mode"));
            Assert.Equal(CyESharingMode.ExportSharing, CyParameters.GetValue<CyESharingMode>(host, "SharingMode"));
            host.Values["SharingMode"] = "7";
            Assert.Equal(CyESharingMode.NONE, CyParameters.GetValue<CyESharingMode>(host, "SharingMode"));
            Assert.Equal(0u, CyParameters.GetValue<uint>(host, "HalBaudRate"));
        }

        [Fact]
        public void EnumDescriptionsThatDoNotMatchTheEnumGiveNoEntries()
        {
            Assert.Equal(2, CyUtils.GetEnumDictionary<CyEYesNo>("No;Yes").Count);
            Assert.Empty(CyUtils.GetEnumDictionary<CyEYesNo>("No;Yes;Maybe"));
        }

        [Fact]
        public void TheApiFilterAddsTheHciFilesAndACustomServicesFiles()
        {
            CyApiFileList list = CyUtils.Deserialize<CyApiFileList>(CyUtils.GetXml("api_file_list"));
            var apis = new[] { "BLE.h", "BLE_gatt.c", "BLE_hci.c", "BLE_custom.c" }
                .Select(n => new CyAPICustomizer("src/" + n, n, "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE)).ToList();
            CyProfileExt profile = new CyProfileExt(CyProfileData.BleObjects);
            CyProfileRoleExt server = (CyProfileRoleExt)profile.Nodes[0];
            var services = new List<CyProfileTreeItem> { server.Nodes[0], server.AddNewService("org.bluetooth.service.custom") };

            Assert.Equal(new[] { "BLE.h", "BLE_hci.c" }, list.Filter(apis, new List<CyProfileTreeItem>(), false, true).Select(a => a.OutputName));
            Assert.Equal(new[] { "BLE.h", "BLE_gatt.c", "BLE_custom.c" }, list.Filter(apis, services, true, false).Select(a => a.OutputName));
        }

        [Fact]
        public void TheDefaultProfileHoldsTheGapServiceAndItsDeviceName()
        {
            CyProfileExt profile = new CyProfileExt(CyProfileData.BleObjects);
            string name;

            Assert.Equal(new[] { "org.bluetooth.service.generic_access", "org.bluetooth.service.generic_attribute" },
                profile.GetAllServices(CyEGattRole.SERVER, false).Select(s => s.StringID));
            Assert.Empty(profile.GetAllServices(CyEGattRole.SERVER));
            profile.SetDeviceName("Sensor");
            Assert.True(profile.GetDeviceName(out name).IsOk);
            Assert.Equal("Sensor", name);
        }

        [Fact]
        public void TheConnectionCountStaysWithinOneToFour()
        {
            BelmeRixConfiguration config = new BelmeRixConfiguration(CyProfileData.BleObjects);
            config.ConnectionCount = 4;
            Assert.True(CyConfigValidation.ValidateConnectionCount(config).IsOk);
            config.ConnectionCount = 5;
            Assert.True(CyConfigValidation.ValidateConnectionCount(config).IsNotOk);
        }

        [Fact]
        public void TheHciToolTipGivesTheBaudRate()
        {
            P018_Host host = new P018_Host();
            host.Values["Mode"] = CyEOperationMode.HCI;
            host.Values["HalBaudRate"] = 115200u;

            Assert.Contains("115200", new CyCustomizer().CustomizeToolTip(host, null));
        }
    }
}
