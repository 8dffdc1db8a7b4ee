/*
 * Tests the BLE_PDL_v2_10 customizer on an instance placed on a schematic, and the rules beneath
 * it: enum parameter reads, the API file filter, the profile tree and configuration checks.
 * P018_CustomizerTests makes each instance through Ble() and reads results through its manager,
 * context, shape and editor. P018_RuleTests reuses Ble() for parameter reads and otherwise works
 * on objects built from CyProfileData.BleObjects with no schematic. Both classes are in the serial
 * collection.
 */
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
    /// <summary>The BLE_PDL_v2_10 customizer's jobs for an instance placed on a schematic: the host's query, edit object and editor.</summary>
    [Collection("serial")]
    public class P018_CustomizerTests
    {
        /// <summary>
        /// Original and output names are the same, and the content is a comment holding the name.
        /// Every call in a test passes the same macro dictionary object.
        /// </summary>
        static CyAPICustomizer Api(string name, Dictionary<string, string> macros)
        {
            return new CyAPICustomizer(name, name, "/* " + name + " */", macros, CyCustBuildTypeEnum.PROJ_SOURCE);
        }

        /// <summary>
        /// Returns a new placed instance on each call; the caller disposes it.
        /// </summary>
        internal static P026_Placed Ble()
        {
            return new P026_Placed("BLE_PDL_v2_10");
        }

        [Fact]
        public void CustomizeAPIsKeepsTheModesFilesAndRenamesTheInstancePrefix()
        {
            var macros = new Dictionary<string, string> { { "CLOCK", "1" } };
            var apis = new[] { "BLE.h", "BLE_config.c", "BLE_gatt.c", "BLE_hci.c", "BLE_custom.c", "Other.c" }
                .Select(n => Api(n, macros)).ToList();
            // This file is named after the default instance name BLE_1, so it exercises the
            // renaming.
            apis.Add(Api("BLE_1_isr.c", macros));
            List<CyAPICustomizer> result;
            // ToList runs inside the using block, so the whole enumeration happens while the
            // instance still exists.
            using (P026_Placed ble = Ble())
                result = new CyCustomizer().CustomizeAPIs(ble.Mgr, ble.Mgr, apis).ToList();

            // The profile files and the common ones stay; the instance prefix becomes "BLE"; every
            // file gets the earlier macros and the generated ones.
            Assert.Equal(new[] { "BLE.h", "BLE_config.c", "BLE_gatt.c", "BLE_1_isr.c" }, result.Select(a => a.OriginalName));
            // Worked example: the "BLE_1_" in "BLE_1_isr.c" becomes "BLE_", giving "BLE_isr.c".
            Assert.Equal("BLE_isr.c", result[3].OutputName);
            Assert.All(result, a => Assert.Equal("1", a.MacroDictionary["CLOCK"]));
            // More than one entry means CLOCK plus at least one generated macro.
            Assert.All(result, a => Assert.True(a.MacroDictionary.Count > 1));
        }

        /// <summary>The editor's seven pages; each node of the profile tree (the profile, the server role, GAP with its
        /// three characteristics, GATT with Service Changed and its client configuration descriptor) shows its editor.</summary>
        [Fact]
        public void EditParamsShowsTheTabsAndEachProfileTreeNode()
        {
            List<string> pages = null;
            bool big = false;
            var nodes = new List<TreeNode>();
            using (P026_Placed ble = Ble())
            {
                ble.Edit(form =>
                {
                    pages = P026_Placed.Pages(form);
                    big = form.UseBigEditor;
                    // Selecting page 1 and pumping messages lets that page be built before its
                    // tree is searched.
                    TabControl tabs = Find<TabControl>(form);
                    tabs.SelectedIndex = 1;
                    Application.DoEvents();
                    TreeView tree = Find<TreeView>(tabs.SelectedTab);
                    // The delegate is declared as null first so the lambda can call itself; nodes
                    // are collected in preorder.
                    Action<TreeNodeCollection> walk = null;
                    walk = c => { foreach (TreeNode n in c) { nodes.Add(n); walk(n.Nodes); } };
                    walk(tree.Nodes);
                    foreach (TreeNode node in nodes)
                    {
                        // Each node is selected and messages are pumped, so the editor for every
                        // node is shown in turn.
                        tree.SelectedNode = node;
                        Application.DoEvents();
                    }
                    P008_ParamEditTests.Click(form, "cancel");
                });
            }
            Assert.Equal(7, pages.Count);
            Assert.True(big);
            // Nine nodes counts every level of the tree, nested nodes included.
            Assert.Equal(9, nodes.Count);
        }

        [Fact]
        public void GetDRCsReportsTheConnectionCount()
        {
            using (P026_Placed ble = Ble())
            {
                // The default instance has no DRCs. ConnectionCount 0 then gives exactly one, an
                // error.
                Assert.Empty(new CyCustomizer().GetDRCs(ble.Mgr));
                ble.Set("ConnectionCount", 0);
                Assert.Equal(CyDRCInfo_v1.CyDRCType_v1.Error, Assert.Single(new CyCustomizer().GetDRCs(ble.Mgr)).Type);
            }
        }

        /// <summary>
        /// Returns the first match depth-first, or null. Unlike the Find of P017_ParametersTests,
        /// it stops at the first match.
        /// </summary>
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
            using (P026_Placed ble = Ble())
            {
                // The text is refreshed first so it reflects the instance's current parameters.
                ble.Inst.Shape.UpdateToolTipText();
                Assert.StartsWith("BLE_1 (BLE_PDL_v2_10)", ble.Inst.Shape.ToolTipText);
                Assert.Contains("Peripheral", ble.Inst.Shape.ToolTipText);
            }
        }

        [Fact]
        public void IsBootloaderReadyNeedsTheBootloaderService()
        {
            CyCustomizer customizer = new CyCustomizer();
            // Both a null manager and a default instance are reported as not ready.
            Assert.True(customizer.IsBootloaderReady(null).IsNotOk);
            using (P026_Placed ble = Ble())
                Assert.True(customizer.IsBootloaderReady(ble.Mgr).IsNotOk);
        }

        [Fact]
        public void GetContextMenuItemsOffersTheToolLauncher()
        {
            using (P026_Placed ble = Ble())
            {
                var items = ble.Inst.GetContextMenuItems(ble.Ctx).ToList();
                Assert.Single(items);
                Assert.False(string.IsNullOrEmpty(items[0].Text));
            }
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
            using (P026_Placed ble = P018_CustomizerTests.Ble().Set("Mode", "7").Set("SharingMode", "ExportSharing"))
            {
                // Mode "7" lies outside the enumeration and reads as Profile.
                Assert.Equal(CyEOperationMode.Profile, CyParameters.GetValue<CyEOperationMode>(ble.Mgr, "Mode"));
                Assert.Equal(CyESharingMode.ExportSharing, CyParameters.GetValue<CyESharingMode>(ble.Mgr, "SharingMode"));
                ble.Set("SharingMode", "7");
                // SharingMode "7" reads as NONE, and a missing parameter reads as 0 for uint.
                Assert.Equal(CyESharingMode.NONE, CyParameters.GetValue<CyESharingMode>(ble.Mgr, "SharingMode"));
                Assert.Equal(0u, CyParameters.GetValue<uint>(ble.Mgr, "NoSuchParameter"));
            }
        }

        [Fact]
        public void EnumDescriptionsThatDoNotMatchTheEnumGiveNoEntries()
        {
            Assert.Equal(2, CyUtils.GetEnumDictionary<CyEYesNo>("No;Yes").Count);
            // Three names for a two-member enum give an empty dictionary, not a partial one.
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
            // The list holds the server role's first existing service and a newly added custom
            // service.
            var services = new List<CyProfileTreeItem> { server.Nodes[0], server.AddNewService("org.bluetooth.service.custom") };

            // With no services, a third argument of false and a fourth of true, the header and the
            // HCI file remain.
            Assert.Equal(new[] { "BLE.h", "BLE_hci.c" }, list.Filter(apis, new List<CyProfileTreeItem>(), false, true).Select(a => a.OutputName));
            // With the two services, true and then false, the header, the GATT file and the
            // custom-service file remain.
            Assert.Equal(new[] { "BLE.h", "BLE_gatt.c", "BLE_custom.c" }, list.Filter(apis, services, true, false).Select(a => a.OutputName));
        }

        [Fact]
        public void TheDefaultProfileHoldsTheGapServiceAndItsDeviceName()
        {
            CyProfileExt profile = new CyProfileExt(CyProfileData.BleObjects);
            string name;

            // With false as the second argument, both default services are listed; the
            // one-argument call lists none.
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
            // Four is accepted and five is refused, which marks the upper bound.
            Assert.True(CyConfigValidation.ValidateConnectionCount(config).IsOk);
            config.ConnectionCount = 5;
            Assert.True(CyConfigValidation.ValidateConnectionCount(config).IsNotOk);
        }

        [Fact]
        public void TheHciToolTipGivesTheBaudRate()
        {
            // In HCI mode the tooltip text contains 115200; the second argument is null.
            using (P026_Placed ble = P018_CustomizerTests.Ble().Set("Mode", "HCI"))
                Assert.Contains("115200", new CyCustomizer().CustomizeToolTip(ble.Mgr, null));
        }
    }
}
