/*
 * Tests the BLE_v3_10 component's customizer, and the rules under it, on instances placed by the
 * P026_Placed helper. P035_Api supplies API file entries and places an instance, optionally
 * storing a profile through the host's edit object. P035_CustomizerTests drives the customizer's
 * host-facing calls: API filtering and macros, editor pages, DRCs, tool tip, libraries, context
 * menu, bootloader readiness, code sharing and property bundles. P035_RuleTests checks the GATT
 * data, the profile tree, code generation, device address text, HID report map parsing, and the
 * editors that show profiles and report maps.
 */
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
    /// <summary>An API file of the component as the host hands it to CustomizeAPIs.</summary>
    static class P035_Api
    {
        public static CyAPICustomizer File(string name)
        {
            // Path, original name and output name all come from name. Content is empty and the
            // macro dictionary starts empty, so any macros seen on output come from the
            // customizer.
            return new CyAPICustomizer("/component/API/" + name, name, "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE);
        }

        /// <summary>A BLE_v3_10 placed on a schematic; a profile is stored as the Profiles tab does, through the host's edit object.</summary>
        public static P026_Placed Ble(string profileId = null)
        {
            P026_Placed ble = new P026_Placed("BLE_v3_10");
            if (profileId != null)
            {
                using (var mgr = new NorleNo.Common.Db.GarreTec.CyInstMgr(ble.Inst, ble.Ctx))
                {
                    // ChangeProfile builds the configuration for the id from the loaded GATT
                    // objects, and SaveProfilesConfig stores it through the edit object. The edits
                    // are then committed with ApplyEdits, so a failed commit fails the test here
                    // rather than in a later assertion.
                    var parameters = new CyParameters(mgr.GetInstEditV1());
                    parameters.GlobalEditMode = true;
                    parameters.BleConfiguration.ChangeProfile(profileId, CyProfileData.BleObjects);
                    parameters.SaveProfilesConfig();
                    Assert.True(mgr.ApplyEdits().IsOk);
                }
            }
            return ble;
        }
    }

    /// <summary>The BLE_v3_10 customizer's jobs for an instance placed on a schematic: the host's query, edit object and editor.</summary>
    [Collection("serial")]
    public class P035_CustomizerTests
    {
        [Fact]
        public void CustomizeAPIs_keeps_the_needed_files_and_gives_them_the_generated_macros()
        {
            using (P026_Placed ble = P035_Api.Ble())
            {
                // unrelated.c matches no part of the component and must be dropped, while BLE.c
                // and BLE_gatt.c stay.
                var apis = new[] { "BLE.c", "BLE.h", "BLE_gatt.c", "BLE_hrs.c", "BLE_hrs.h", "BLE_bas.c", "unrelated.c" }.Select(P035_Api.File).ToList();

                var output = new CyCustomizer().CustomizeAPIs(ble.Mgr, ble.Mgr, apis).ToList();

                var names = output.Select(a => System.IO.Path.GetFileName(a.OriginalName)).ToList();
                Assert.Contains("BLE.c", names);
                Assert.Contains("BLE_gatt.c", names);
                Assert.DoesNotContain("unrelated.c", names);
                Dictionary<string, string> macros = output[0].MacroDictionary;
                // Assert.Equal compares dictionary contents, so the first and last kept files
                // carry the same macros, including DeviceAddress.
                Assert.Equal(macros, output[output.Count - 1].MacroDictionary);
                Assert.True(macros.ContainsKey("DeviceAddress"));
            }
        }

        [Fact]
        public void EditParams_shows_the_five_custom_tabs_and_the_built_in_page()
        {
            using (P026_Placed ble = P035_Api.Ble())
            {
                List<string> pages = null;
                bool big = false;
                ble.Edit(form =>
                {
                    // Pages are read and the form is closed with cancel inside the callback, while
                    // the editor is showing. Six pages means five custom tabs plus the built-in
                    // page, which comes last.
                    pages = P026_Placed.Pages(form);
                    big = form.UseBigEditor;
                    P008_ParamEditTests.Click(form, "cancel");
                });
                Assert.Equal(6, pages.Count);
                Assert.Equal(ResourceGen.BuiltInTabDisplayName, pages[5]);
                Assert.True(big);
            }
        }

        [Fact]
        public void GetDRCs_reports_an_import_sharing_without_a_stack_file()
        {
            // Set returns the placed instance, so settings chain. Import sharing with no import
            // file gives the empty stack dependency error, and setting P_IMPORT_FILE removes it.
            using (P026_Placed ble = P035_Api.Ble().Set(CyParameters.P_SHARING_MODE, "ImportSharing"))
            {
                var drcs = new CyCustomizer().GetDRCs(ble.Mgr).ToList();

                Assert.Contains(drcs, d => d.Type == CyDRCInfo_v1.CyDRCType_v1.ERROR_DRC && d.Message == ResourceGen.ErrorEmptyStackDependency);
                ble.Set(CyParameters.P_IMPORT_FILE, "stack.csa");
                Assert.DoesNotContain(new CyCustomizer().GetDRCs(ble.Mgr), d => d.Message == ResourceGen.ErrorEmptyStackDependency);
            }
        }

        [Fact]
        public void CustomizeToolTip_names_the_HCI_baud_rate()
        {
            using (P026_Placed ble = P035_Api.Ble().Set(CyParameters.P_OPERATION_MODE, "HCI").Set(CyParameters.P_BAUDRATE, 921600))
            {
                // The tool tip is refreshed by hand after the settings change. It must start with
                // the instance name BLE_1 and include the baud rate 921600.
                ble.Inst.Shape.UpdateToolTipText();
                Assert.StartsWith("BLE_1", ble.Inst.Shape.ToolTipText);
                Assert.Contains("921600", ble.Inst.Shape.ToolTipText);
            }
        }

        [Fact]
        public void CustomizeLibraryList_links_the_stack_of_the_mode()
        {
            using (P026_Placed ble = P035_Api.Ble())
            {
                var customizer = new CyCustomizer();
                // One customizer is asked twice. In the mode as placed, the list holds the GCC SoC
                // peripheral stack. After switching to HCI, it holds exactly three libraries, and
                // every name contains HCI_MODE.
                var profileLibs = customizer.CustomizeLibraryList(ble.Args(), null).ToList();
                ble.Set(CyParameters.P_OPERATION_MODE, "HCI");
                var hciLibs = customizer.CustomizeLibraryList(ble.Args(), null).ToList();

                Assert.Contains(profileLibs, l => l.Key == "gccBelmeRixStack_BLE_SOC_PERIPHERAL.a" && l.Value == CyCustBuildTypeEnum.ARMGCC);
                Assert.Equal(3, hciLibs.Count);
                Assert.All(hciLibs, l => Assert.Contains("HCI_MODE", l.Key));
            }
        }

        [Fact]
        public void GetContextMenuItems_offers_the_tool_and_no_help_without_a_help_file()
        {
            using (P026_Placed ble = P035_Api.Ble())
            {
                var items = ble.Inst.GetContextMenuItems(ble.Ctx).ToList();

                // Exactly two entries come back: the CySmart launcher, and null in the second
                // place.
                Assert.Equal(2, items.Count);
                Assert.Equal("Launch CySmart", items[0].Text);
                Assert.Null(items[1]);
            }
        }

        [Fact]
        public void IsBootloaderReady_needs_the_bootloader_service_in_the_profile()
        {
            var customizer = new CyCustomizer();
            // A fresh instance is not bootloader ready, while one with the bootloader profile
            // stored is.
            using (P026_Placed ble = P035_Api.Ble())
                Assert.True(customizer.IsBootloaderReady(ble.Mgr).IsNotOk);
            using (P026_Placed ble = P035_Api.Ble("org.bluetooth.profile.bootloader"))
                Assert.True(customizer.IsBootloaderReady(ble.Mgr).IsOk);
        }

        [Fact]
        public void Code_sharing_export_renames_the_bootloader_symbols_and_lists_the_shared_ones()
        {
            using (P026_Placed ble = P035_Api.Ble().Set(CyParameters.P_SHARING_MODE, "ExportSharing"))
            {
                var customizer = new CyCustomizer();
                CyCodeSharingMode_v1 mode;
                // The success of the rename and shared-symbol calls is not checked; only their
                // outputs are. In export sharing, __main becomes Bootloader___main for ARMKeilC6
                // among seven renames, and CyBle_Start is shared for ARMKeilC5.
                Assert.True(customizer.GetCodeSharingMode(ble.Mgr, out mode).IsOk);
                IEnumerable<KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>> renames;
                customizer.GetRenameSymbols(ble.Mgr, out renames);
                IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> symbols;
                customizer.GetSharedSymbols(ble.Mgr, out symbols);

                Assert.Equal(CyCodeSharingMode_v1.EXPORT, mode);
                Assert.Contains(renames, r => r.Key == "__main" && r.Value.Key == "Bootloader___main" && r.Value.Value == CyCustBuildTypeEnum.ARMKeilC6);
                Assert.Equal(7, renames.Count());
                Assert.Contains(symbols, s => s.Key == "CyBle_Start" && s.Value == CyCustBuildTypeEnum.ARMKeilC5);
            }
        }

        [Fact]
        public void GetPropertyBundle_gives_the_checksum_exclude_size_only_without_bonding()
        {
            using (P026_Placed ble = P035_Api.Ble("org.bluetooth.profile.heart_rate"))
            {
                var customizer = new CyCustomizer();
                // GetProvidedBundleIDs must yield exactly one id. Asked for that bundle, the
                // heart-rate instance gets null.
                Assert.Null(customizer.GetPropertyBundle(ble.Args(customizer.GetProvidedBundleIDs(ble.Args()).Single())));
            }
        }
    }

    /// <summary>The rules the jobs rest on: GATT documents, profile building, API generation, HID reports.</summary>
    [Collection("serial")]
    public class P035_RuleTests
    {
        [Fact]
        public void Every_GATT_document_the_component_names_loads_as_its_kind()
        {
            Dictionary<string, ICyBaseBleObject> objects = CyProfileData.BleObjects;

            // The indexer throws for an id missing from BleObjects, so every id in BLE_IDS must be
            // a key with a non-null value. The heart-rate service carries the UUID 180D.
            Assert.All(CyProfileData.BLE_IDS, id => Assert.NotNull(objects[id]));
            Assert.IsType<CyProfile>(objects["org.bluetooth.profile.heart_rate"]);
            Assert.IsType<CyService>(objects["org.bluetooth.service.heart_rate"]);
            Assert.Equal("180D", objects["org.bluetooth.service.heart_rate"].uuid);
            Assert.IsType<CyDescriptor>(objects["org.bluetooth.descriptor.report_reference"]);
        }

        [Fact]
        public void A_profile_builds_its_role_services_characteristics_and_descriptors()
        {
            CyParameters parameters;
            using (P026_Placed ble = P035_Api.Ble("org.bluetooth.profile.heart_rate"))
                parameters = new CyParameters((ICyInstQuery_v1)ble.Mgr);

            List<CyProfileTreeItem> services = parameters.BleConfiguration.Profile.GetAllServices();
            CyProfileTreeItem heartRate = services.Single(s => s.StringID == "org.bluetooth.service.heart_rate");
            // Characteristics are child nodes of their service item, and descriptors are child
            // nodes of the characteristic. Single throws if the service or characteristic is
            // absent or repeated.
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
            CyParameters parameters;
            using (P026_Placed ble = P035_Api.Ble("org.bluetooth.profile.heart_rate"))
                parameters = new CyParameters((ICyInstQuery_v1)ble.Mgr);

            var macros = new BLE_v3_10.API_Generation.CyApiCodeGen(parameters.BleConfiguration).CodeParameterDictionary;

            int servers = parameters.BleConfiguration.Profile.GetAllServices(CyEGattRole.SERVER).Count;
            // The count is written as two uppercase hex digits with a u suffix: 5 server services
            // give "0x05u", and 16 give "0x10u".
            Assert.Equal("0x" + servers.ToString("X2") + "u", macros["ServerServiceCount"]);
            Assert.Contains("#define BELMERIX_HEART_RATE_SERVICE_UUID   (0x180Du)", macros["Defines"]);
            Assert.Equal("0x01u", macros["GATT_ROLE"]);
        }

        [Fact]
        public void The_device_address_is_written_least_significant_byte_first()
        {
            // Bytes come out in reverse order of the text: 01:02:03:04:05:06 becomes 0x06u down to
            // 0x01u. A short address "01" is padded with zero bytes after it, so the missing high
            // bytes read as 0x00u.
            Assert.Equal("{0x06u, 0x05u, 0x04u, 0x03u, 0x02u, 0x01u}", BLE_v3_10.API_Generation.CyApiCodeGen.GenerateDeviceAddress("01:02:03:04:05:06"));
            Assert.Equal("{0x01u, 0x00u, 0x00u, 0x00u, 0x00u, 0x00u}", BLE_v3_10.API_Generation.CyApiCodeGen.GenerateDeviceAddress("01"));
        }

        [Fact]
        public void The_API_file_filter_keeps_the_files_of_the_profile_services_only()
        {
            var apis = new[] { "BLE.c", "BLE_hrs.c", "BLE_dis.h", "BLE_bas.c", "BLE_custom.c" }.Select(P035_Api.File).ToList();
            List<string> names;
            using (P026_Placed ble = P035_Api.Ble("org.bluetooth.profile.heart_rate"))
                names = new CyCustomizer().CustomizeAPIs(ble.Mgr, ble.Mgr, apis).Select(a => a.OutputName).ToList();

            // BLE.c, hrs and dis stay, since heart rate and device information are services of the
            // profile, while bas and custom are dropped. The kept files keep their input order.
            Assert.Equal(new[] { "BLE.c", "BLE_hrs.c", "BLE_dis.h" }, names);
        }

        [Fact]
        public void A_HID_report_map_parses_into_items_and_back_to_the_same_bytes()
        {
            // In HID item encoding, 05 01 is a usage page, 09 02 a usage, A1 01 opens a
            // collection, 15 81 is a logical minimum, 81 02 an input, and C0 ends the collection.
            var bytes = new List<byte> { 0x05, 0x01, 0x09, 0x02, 0xA1, 0x01, 0x15, 0x81, 0x81, 0x02, 0xC0 };

            var report = new CyHidReportDescriptor(bytes);

            Assert.Equal(new[] { CyEReportItem.USAGE_PAGE, CyEReportItem.USAGE, CyEReportItem.COLLECTION, CyEReportItem.LOGICAL_MINIMUM, CyEReportItem.INPUT, CyEReportItem.END_COLLECTION },
                report.Items.Select(i => i.Name).ToArray());
            // The one-byte data 0x81 is read as signed: 129 - 256 = -127. Writing the items back
            // must give the same eleven bytes.
            Assert.Equal(-127, report.Items[3].GetValue());
            Assert.Equal(bytes, report.ConvertToByteList());
        }

        [Fact]
        public void The_report_map_editor_shows_an_item_a_row_and_writes_a_changed_value_back()
        {
            // Five bytes make three items (usage page, usage and end collection), so the table
            // shows three rows.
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
                // Editing goes through the inner DataGridView. The current cell is the value
                // column of the usage page row, BeginEdit opens its drop-down editor, and EndEdit
                // commits the selection.
                table.CurrentCell = table.Rows[0].Cells[BLE_v3_10.Controls.CyHidView.COL_VALUE_INDEX];
                Assert.True(grid.BeginEdit(false));
                var combo = (ComboBox)grid.EditingControl;
                combo.SelectedIndex = combo.Items.IndexOf("Consumer Devices");
                Assert.True(grid.EndEdit());

                // Only the usage page's data byte changes, from 0x01 to 0x0C, and DataChanged
                // fires exactly once for the edit.
                Assert.Equal(new List<byte> { 0x05, 0x0C, 0x09, 0x02, 0xC0 }, field.ArrayValue);
                Assert.Equal(1, changes);
            }
        }
        [Fact]
        public void The_profiles_tab_shows_every_node_of_the_HID_profile_and_the_report_map_in_its_editor()
        {
            int shown = 0;
            BLE_v3_10.Controls.CyHidReportEditor editor = null;
            using (P026_Placed ble = P035_Api.Ble("org.bluetooth.profile.hid_over_gatt"))
            {
                ble.Edit(form =>
                {
                    TabControl tabs = Descendants(form).OfType<TabControl>().First();
                    // DoEvents lets pending messages run, so the selected tab's controls exist
                    // before the search.
                    tabs.SelectedIndex = 1;
                    Application.DoEvents();
                    Control tab = tabs.SelectedTab;
                    TreeView tree = Descendants(tab).OfType<TreeView>().First();
                    // Nodes walks the tree depth first, and ToList collects every node before any
                    // is selected. Each selection is followed by DoEvents so its handlers run.
                    foreach (TreeNode node in Nodes(tree.Nodes).ToList())
                    {
                        tree.SelectedNode = node;
                        Application.DoEvents();
                        shown++;
                        if (((CyProfileTreeItem)node.Tag).StringID == "org.bluetooth.characteristic.report_map")
                            editor = Descendants(tab).OfType<BLE_v3_10.Controls.CyHidReportEditor>().Single(e => e.Report != null);
                    }
                    P008_ParamEditTests.Click(form, "cancel");
                });
            }

            // The count doubles as the failure message, so a short walk shows how many nodes were
            // reached.
            Assert.True(shown > 20, shown.ToString());
            Assert.NotNull(editor);
        }

        /// <summary>
        /// Pre-order and lazy: each control is yielded before its children, and Controls is read as
        /// the walk goes.
        /// </summary>
        static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control c in control.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c)) yield return d;
            }
        }

        /// <summary>
        /// The same pre-order walk for tree nodes, yielding each node before its children.
        /// </summary>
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
