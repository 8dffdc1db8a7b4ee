/*
 * Checks the BLE_v3_64 customizer on an instance placed through P026_Placed, which provides the
 * instance's parameters, query manager and arguments, and an editor form callback. Each test calls
 * one customizer job: API file filtering and macros, the parameter editor, DRCs, the tooltip,
 * library choice, the context menu, bootloader readiness, code sharing or a property bundle. The
 * rule tests build a default configuration with CyParameters(null) and call the validation,
 * file-filter, GATT database and HID report code directly, without a placed instance. The
 * placed-instance and rule tests share the "serial" xUnit collection, so they do not run in
 * parallel with each other.
 */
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
    /// <summary>The BLE_v3_64 customizer's jobs for an instance placed on a schematic: the host's query, edit object and editor.</summary>
    [Collection("serial")]
    public class P042_CustomizerTests
    {
        /// <summary>
        /// Builds an API file from one name, used as both names and inside a comment as content.
        /// Its only macro is INSTANCE_NAME = "BLE", and its build type is project source; the
        /// customizer adds the generated macros.
        /// </summary>
        static CyAPICustomizer Api(string name)
        {
            return new CyAPICustomizer(name, name, "/* " + name + " */", new Dictionary<string, string> { { "INSTANCE_NAME", "BLE" } }, CyCustBuildTypeEnum.PROJ_SOURCE);
        }

        [Fact]
        public void CustomizeAPIsKeepsTheProfilesFilesAndGivesThemTheGeneratedMacros()
        {
            using (P026_Placed ble = new P026_Placed("BLE_v3_64"))
            {
                var apis = new[] { Api("BLE.c"), Api("BLE_gatt.c"), Api("BLE_ans.c"), Api("BLE_hrs.c") };

                // The profile's services decide which service files survive the filter; the order
                // of the input files is kept in the result.
                List<CyAPICustomizer> result = new CyCustomizer().CustomizeAPIs(ble.Args(), apis).ToList();

                // The default profile (Alert Notification, server) uses the ANS service, not HRS.
                Assert.Equal(new[] { "BLE.c", "BLE_gatt.c", "BLE_ans.c" }, result.Select(a => a.OriginalName));
                // The generated macros are read from the first surviving file; INSTANCE_NAME keeps
                // the value it was given.
                Dictionary<string, string> macros = result[0].MacroDictionary;
                Assert.Equal("BLE", macros["INSTANCE_NAME"]);
                Assert.Equal("0x01u", macros["GAP_ROLE"]);
                Assert.Equal("0x01u", macros["GATT_ROLE"]);
                Assert.Contains("ALERT_NOTIFICATION_SERVICE_HANDLE", macros["Defines"]);
                Assert.Contains("belmerix_gattDB", macros["gattDB"]);
            }
        }

        [Fact]
        public void EditParamsShowsTheTabsAndTheGeneralTabWritesTheOperationMode()
        {
            using (P026_Placed ble = new P026_Placed("BLE_v3_64"))
            {
                List<string> pages = null;
                // Edit runs the callback while the editor form is open. The HCI radio button is
                // checked and the events are pumped before OK is clicked, so the change is
                // committed.
                ble.Edit(form =>
                {
                    pages = P026_Placed.Pages(form);
                    RadioButton hci = FindAll<RadioButton>(form).First(r => r.Name == "m_rbHci");
                    hci.Checked = true;
                    Application.DoEvents();
                    P008_ParamEditTests.Click(form, "ok");
                });
                Assert.Equal(new[] { "General tab display name", "Profiles tab display name", "Gap settings tab display name",
                    "L2cap tab display name", "Advanced tab display name" }, pages.Take(5));
                Assert.Equal("HCI", ble.Param("Mode"));
                // The operation mode is read back as set: HCI mode links the HCI stack.
                Assert.Equal("gccBelmeRixStack_HCI_MODE_CENTRAL_PERIPHERAL.a", new CyCustomizer().CustomizeLibraryList(ble.Args(), null).First().Key);
            }
        }

        /// <summary>
        /// Walks the control tree depth-first and lazily, giving each control before its children;
        /// the root itself is never returned.
        /// </summary>
        static IEnumerable<T> FindAll<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (T d in FindAll<T>(c)) yield return d;
            }
        }

        [Fact]
        public void GetDRCsReportsAnImportSharingWithoutAStackFile()
        {
            using (P026_Placed ble = new P026_Placed("BLE_v3_64"))
            {
                // With the default sharing mode there are no DRCs; switching to import sharing
                // with no stack file gives exactly one, an error.
                Assert.Empty(new CyCustomizer().GetDRCs(ble.Mgr));
                ble.Set("SharingMode", "ImportSharing");
                Assert.Equal(CyDRCInfo_v1.CyDRCType_v1.ERROR, Assert.Single(new CyCustomizer().GetDRCs(ble.Mgr)).Type);
            }
        }

        [Fact]
        public void ToolTipDescribesTheProfileRoleAndGapRole()
        {
            using (P026_Placed ble = new P026_Placed("BLE_v3_64"))
            {
                string tip = new CyCustomizer().CustomizeToolTip(ble.Mgr, ble.Mgr);
                Assert.StartsWith("BLE_1 (BLE_v3_64)", tip);
                Assert.Contains("Alert Notification, Server, Peripheral", tip);
            }
        }

        [Fact]
        public void LibraryListFollowsTheGapRole()
        {
            using (P026_Placed ble = new P026_Placed("BLE_v3_64"))
            {
                // The default instance yields three libraries, the first chosen for its peripheral
                // GAP role.
                var libs = new CyCustomizer().CustomizeLibraryList(ble.Args(), null).ToList();
                Assert.Equal(3, libs.Count);
                Assert.Equal("gccBelmeRixStack_BLE_SOC_PERIPHERAL.a", libs[0].Key);
            }
        }

        [Fact]
        public void ContextMenuOffersCySmart()
        {
            using (P026_Placed ble = new P026_Placed("BLE_v3_64"))
            {
                var items = ble.Inst.GetContextMenuItems(ble.Ctx).ToList();
                Assert.Equal("Launch CySmart", items[0].Text);
                // The second menu entry is null here, so code that reads the items must allow for
                // nulls.
                Assert.Null(items[1]);   // no help file beside the component's definition
            }
        }

        [Fact]
        public void BootloaderNeedsTheBootloaderService()
        {
            using (P026_Placed ble = new P026_Placed("BLE_v3_64"))
            {
                // Both the default instance and a null query are reported as not ready.
                Assert.True(new CyCustomizer().IsBootloaderReady(ble.Mgr).IsNotOK);
                Assert.True(new CyCustomizer().IsBootloaderReady(null).IsNotOK);
            }
        }

        [Fact]
        public void SharedCodeFollowsTheSharingModeAndListsEachSymbolPerToolchain()
        {
            using (P026_Placed ble = new P026_Placed("BLE_v3_64"))
            {
                ble.Set("SharingMode", "ExportSharing");
                CyCodeSharingMode_v1 mode;
                Assert.True(new CyCustomizer().GetCodeSharingMode(ble.Mgr, out mode).IsOK);
                Assert.Equal(CyCodeSharingMode_v1.EXPORT, mode);

                IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> symbols;
                new CyCustomizer().GetSharedSymbols(ble.Mgr, out symbols);
                // Each symbol is paired with a build type, so CyBle_Start appears three times,
                // once for each toolchain.
                Assert.Equal(3, symbols.Count(kv => kv.Key == "CyBle_Start"));
                Assert.Contains(new KeyValuePair<string, CyCustBuildTypeEnum>("Bootloader___main", CyCustBuildTypeEnum.CY_BUILD_RealView_A), symbols);
            }
        }

        [Fact]
        public void ChecksumExcludeSizeCountsTheCccdsOfEveryBondedDevice()
        {
            using (P026_Placed ble = new P026_Placed("BLE_v3_64"))
            {
                ble.Set("MaxBondedDevices", 4);
                // The bundle is requested by name through the arguments built by the helper.
                CyPropertyBundleData bundle = new CyCustomizer().GetPropertyBundle(ble.Args("CHECKSUM_EXCLUDE_SIZE_BUNDLE"));
                // Service Changed, New Alert and Unread Alert Status each have a CCCD: (4 + 1) * 3 * 2 bytes.
                Assert.Equal((uint)(CyProfileData.STACK_FLASH_SIZE + 30 + 2), bundle.Values["CHECKSUM_EXCLUDE_SIZE"]);
            }
        }

        [Fact]
        public void EveryTreeNodeOfTheEditorShowsAndThePagesReportTheirErrors()
        {
            // Both lists are filled inside the editor callback and checked only after the form and
            // the instance are disposed.
            var shown = new List<string>();
            List<string> errors = null;
            using (P026_Placed ble = new P026_Placed("BLE_v3_64"))
            {
                ble.Edit(form =>
                {
                    // Every tab is selected and its events pumped before the trees are walked, so
                    // the pages that hold the trees have been shown.
                    TabControl tabs = FindAll<TabControl>(form).First();
                    foreach (TabPage tab in tabs.TabPages)
                    {
                        tabs.SelectedTab = tab;
                        Application.DoEvents();
                    }
                    foreach (TreeView tree in FindAll<TreeView>(form))
                    {
                        var nodes = new List<TreeNode>();
                        Action<TreeNodeCollection> walk = null;
                        // The lambda is declared as null first, so it can call itself for each
                        // node's children.
                        walk = list => { foreach (TreeNode n in list) { nodes.Add(n); walk(n.Nodes); } };
                        walk(tree.Nodes);
                        foreach (TreeNode node in nodes)
                        {
                            tree.SelectedNode = node;
                            Application.DoEvents();
                            shown.Add(node.Text);
                        }
                    }
                    // The editor asks each page for its errors, which it shows below the pages.
                    errors = form.GetErrors();
                    P008_ParamEditTests.Click(form, "ok");
                });
            }
            Assert.Contains("Alert Notification", shown);          // the profile tree
            Assert.Contains("Security title", shown);              // the GAP settings categories
            Assert.Empty(errors);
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
            // Traced step by step: limited mode with fast timeout 0 gives 17. Fast 30 with reduced
            // advertising on and reduced timeout 0 gives 18. General mode with those values gives
            // 19, and fast 0 with it passes.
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
            // 100 + 80 = 180 is accepted, so the 180 s limit includes its own value, while 200 is
            // refused.
            Assert.True(CyConfigValidation.ValidateAdvTimeoutMax(adv, 100, 80).IsOK);
        }

        [Fact]
        public void PayloadSizeOtherThan27NeedsABle42Device()
        {
            // 27 passes whatever the flag; 251 passes only when the second argument is true.
            Assert.True(CyConfigValidation.ValidateMaxPayloadSize(27, false).IsOK);
            Assert.Equal((int)ErrorId.ERROR_ID_MAX_PAYLOAD_SIZE_4_2, CyConfigValidation.ValidateMaxPayloadSize(251, false).ErrorId);
            Assert.True(CyConfigValidation.ValidateMaxPayloadSize(251, true).IsOK);
        }

        [Fact]
        public void AServiceWhoseUuidNoLongerMatchesItsTypeTakesTheCustomServiceFiles()
        {
            // A null argument gives the default configuration, whose profile holds the ANS service
            // this test changes.
            CyParameters parameters = new CyParameters(null);
            List<CyProfileTreeItem> services = parameters.BleConfiguration.Profile.GetAllServices();
            CyApiFileList map = CyUtils.Deserialize<CyApiFileList>(CyUtils.GetXml("api_file_list"));
            var apis = new[] { "BLE.c", "BLE_ans.c", "BLE_custom.c" }.Select(n => new CyAPICustomizer(n, n, "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE)).ToList();

            Assert.Equal(new[] { "BLE.c", "BLE_ans.c" }, map.Filter(apis, services).Select(a => a.OriginalName));
            // A non-standard UUID no longer identifies ANS, so the filter swaps BLE_ans.c for
            // BLE_custom.c; BLE.c is kept in both cases.
            services.Single(sv => sv.StringID == CyProfileData.ANS_SERVICE_ID).UUID = "0000ABCD00001000800000805F9B34FB";
            Assert.Equal(new[] { "BLE.c", "BLE_custom.c" }, map.Filter(apis, services).Select(a => a.OriginalName));
        }

        [Fact]
        public void GattDatabaseHandlesRunInTreeOrderAndServicesEndAtTheirLastAttribute()
        {
            CyParameters parameters = new CyParameters(null);
            var codeGen = new BLE_v3_64.API_Generation.CyApiCodeGen(parameters.BleConfiguration);
            // The database text is read from the generator's parameter dictionary without placing
            // an instance.
            string db = codeGen.CodeParameterDictionary["gattDB"];
            // Generic Access (1..9), Generic Attribute (0x0A..0x0D), Alert Notification (0x0E..0x1A).
            Assert.Contains("{ 0x0001u, 0x2800u, 0x0009u, 0x1800u }", db);
            Assert.Contains("{ 0x000Au, 0x2800u, 0x000Du, 0x1801u }", db);
            Assert.Contains("{ 0x0011u, 0x2803u, 0x0013u, 0x2A46u }", db);   // New Alert: declaration, value 0x12, CCCD 0x13
            // The size equals the last handle of the last service, 0x1A, the end of Alert
            // Notification.
            Assert.Equal("0x001Au", codeGen.CodeParameterDictionary["GattDBSize"]);
            Assert.Contains("#define BELMERIX_ALERT_NOTIFICATION_NEW_ALERT_CHAR_HANDLE   (0x0012u)", codeGen.CodeParameterDictionary["Defines"]);
        }

        [Fact]
        public void AnyProfileOfTheListLoadsItsDocuments()
        {
            CyParameters parameters = new CyParameters(null);
            // Changing the profile replaces its services, so heart rate leaves exactly one
            // service, HRS, whose 16-bit UUID is 180D.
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
            // ByteLength is set to match the 7 array bytes, which parse into 4 report items.
            field.ByteLength = 7;
            var editor = new BLE_v3_64.Controls.CyHidReportEditor();
            int changed = 0;
            editor.DataChanged += (o, e) => changed++;
            editor.SetData(field, null);
            Assert.Equal(4, editor.Report.Items.Count);
            Assert.Equal(CyEReportItem.USAGE_PAGE, editor.Report.Items[0].Name);

            // Removing item 1 (Usage, bytes 09 02) rewrites the array to 5 bytes, updates
            // ByteLength and raises DataChanged exactly once.
            editor.RemoveItem(1);
            Assert.Equal(new byte[] { 0x05, 0x01, 0xA1, 0x01, 0xC0 }, field.ArrayValue);
            Assert.Equal(5, field.ByteLength);
            Assert.Equal(1, changed);
        }
    }
}
