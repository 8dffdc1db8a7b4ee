/*
 * A WinForms user control that shows and edits one Bluetooth LE characteristic or descriptor in a
 * tree table with three fixed top-level rows: fields, properties and permissions.
 * ChangeCharacteristic stores the object and rebuilds the child rows under those headers. Each
 * child row's Tag holds the model object it edits: a field, a bit, a property or the permission
 * object. The cell and check handlers dispatch on that Tag type and on the column index, write the
 * new value back into the model, revalidate, and raise change events. An array field of a report
 * map characteristic also opens a HID report editor in the other split panel.
 */
using System;
using System.Collections.Generic;
using BLE_PDL_v2_10.Profiles;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Toolkit.TableView_v1;
using System.Drawing;

namespace BLE_PDL_v2_10.Controls
{
    public class CyCharacteristicViewer : UserControl
    {
        /// <summary>
        /// Shared signature of CyFieldBaseRow.CreatePermissionRow and
        /// CyHidBaseRow.CreatePermissionRow, so CreatePermissionFields can pick either factory for
        /// each permission enum type.
        /// </summary>
        private delegate CyTableViewRow CyCreatePermissionRowDelegate<T>(
            string displayName,
            T value, 
            Dictionary<T, string> items,
            bool editable);

        /// <summary>
        /// Positions of the three header rows that CreateHeaderRows adds, in that order. Every
        /// builder and handler finds its section by these indices, so the Add order there must
        /// match them.
        /// </summary>
        public const int FIELD_ROW_INDEX = 0;
        public const int PROPERTY_ROW_INDEX = 1;
        public const int PERMISSION_ROW_INDEX = 2;

        /// <summary>
        /// When true, field names are editable and the add/delete toolbar is shown. It is
        /// recomputed only when ChangeCharacteristic gets non-null parameters, so internal rebuilds
        /// that pass null keep the current mode.
        /// </summary>
        private bool m_customMode = true;
        /// <summary>
        /// The object being edited; null hides the whole control in UpdateUI.
        /// </summary>
        private CyBaseCharDescExt m_characteristic;
        /// <summary>
        /// Created once and reused; filled and shown only for array fields of a report map
        /// characteristic.
        /// </summary>
        private CyHidReportEditor m_hidReportEditor;

        /// <summary>
        /// The table inside m_fieldView. Its three header rows live for the life of the control;
        /// only their children are rebuilt.
        /// </summary>
        private CyTableView<CyTableViewCellSelector> m_dgvFields;

        /// <summary>
        /// Raised after nearly every handled edit, including add, delete and check changes; the
        /// other events below fire only for specific characteristics or property types.
        /// </summary>
        public event EventHandler DataChanged;
        public event EventHandler DeviceNameChanged;
        public event EventHandler AppearanceChanged;
        public event EventHandler PpcpChanged;
        public event EventHandler IpsCharChanged;
        public event EventHandler ReportUpdateRequested;
        public event EventHandler CharPropertyChanged;

        /// <summary>
        /// InitializeComponent must run first, because InitDgv reads the table from m_fieldView,
        /// which is created there. The header rows are built once here, not on every characteristic
        /// change.
        /// </summary>
        public CyCharacteristicViewer()
        {
            InitializeComponent();
            InitDgv();
            InitHidReportEditor();

            CreateHeaderRows(m_dgvFields);
        }

        /// <summary>
        /// CellValueChanged is also detached and reattached around each rebuild by
        /// UnsubscribeFromEvents and SubscribeToEvents.
        /// </summary>
        private void InitDgv()
        {
            m_dgvFields = m_fieldView.TableView;
            m_dgvFields.CellBeginEdit += m_dgvFields_CellBeginEdit;
            m_dgvFields.CellEndEdit += m_dgvFields_CellEndEdit;
            m_dgvFields.CellValueChanged += m_dgvFields_CellValueChanged;
            m_dgvFields.RowCheckedChanged += m_dgvFields_RowCheckedChanged;
        }

        /// <summary>
        /// The editor is docked but not yet parented; ShowHidReportEditor adds it to the first
        /// split panel. Its two events are forwarded as this control's own events.
        /// </summary>
        private void InitHidReportEditor()
        {
            m_hidReportEditor = new CyHidReportEditor();
            m_hidReportEditor.Dock = DockStyle.Fill;
            m_hidReportEditor.DataChanged += new EventHandler(m_hidReportEditor_DataChanged);
            m_hidReportEditor.ReportUpdateRequested += new EventHandler(m_hidReportEditor_ReportUpdateRequested);
        }

        /// <summary>
        /// A null characteristic clears the child rows and hides the control; otherwise all rows
        /// are rebuilt and the toolbar follows m_customMode.
        /// </summary>
        private void UpdateUI()
        {
            if (m_characteristic == null)
            {
                Clear();
                Visible = false;
                return;
            }

            Visible = true;
            CreateEditFields();
            m_toolStripFields.Visible = m_customMode;
        }

        /// <summary>
        /// Custom mode means the object is a custom BLE object and not a GAP/GATT node. Internal
        /// callers pass null parameters to rebuild the view without recomputing the mode.
        /// </summary>
        public void ChangeCharacteristic(CyBaseCharDescExt characteristic, CyParameters parameters)
        {
            if (parameters != null)
            {
                m_customMode = CyProfileData.IsCustomBleObject(characteristic) && !CyProfileData.IsGapGattNode(characteristic);
            }
            m_characteristic = characteristic;
            UpdateUI();
        }

        /// <summary>
        /// Only the children of each header row are removed; the headers stay, so the index
        /// constants remain valid. It also hides the status labels and the HID editor.
        /// </summary>
        private void Clear()
        {
            for (int i = 0; i < m_dgvFields.Rows.Count; i++)
            {
                m_dgvFields.Rows[i].Rows.Clear();
            }

            ClearStatus();
            HideHidReportEditor();
        }

        
        /// <summary>
        /// Static, so other views can build the same three-section layout on any table. Suspending
        /// bounds updates batches the three inserts into one layout pass.
        /// </summary>
        public static void CreateHeaderRows(CyTableView<CyTableViewCellSelector> dgv)
        {
            dgv.SuspendBoundsUpdates();

            CyFieldBaseRow row = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextFields, CyFieldBaseRow.m_headerColor);
            dgv.Rows.Add(row);

            CyFieldBaseRow row2 = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextProperties, CyFieldBaseRow.m_headerColor);
            dgv.Rows.Add(row2);

            CyFieldBaseRow row3 = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextPermissions, CyFieldBaseRow.m_headerColor);
            dgv.Rows.Add(row3);

            // Change default UI properties
            row3.Expanded = false;

            dgv.ResumeBoundsUpdates();
        }

        /// <summary>
        /// CellValueChanged is detached while rows are built, so that setting initial cell values
        /// does not run the edit handler and write back into the model or raise DataChanged. Clear
        /// runs first so rows from the previous characteristic do not pile up.
        /// </summary>
        private void CreateEditFields()
        {
            UnsubscribeFromEvents();

            Clear();

            m_dgvFields.SuspendBoundsUpdates();

            CreateValueFields();
            CreatePropertiesFields(m_dgvFields, m_characteristic);
            CreatePermissionFields(m_dgvFields, m_characteristic, false);

            m_dgvFields.ResumeBoundsUpdates();

            SetSplitterDistance();
            SubscribeToEvents();
        }

        /// <summary>
        /// Adds one row per active field under the Fields header, chosen by value type. Inactive
        /// fields get no row at all.
        /// </summary>
        private void CreateValueFields()
        {
            CyTableViewRow fields = m_dgvFields.Rows[FIELD_ROW_INDEX];

            for (int i = 0; i < m_characteristic.FieldList.Count; i++)
            {
                CyFieldExt field = m_characteristic.FieldList[i];
                if (!field.Active)
                {
                    continue;
                }

                switch (field.ValueType)
                {
                    case CyEFieldValueType.BASIC:
                        {
                            // Validating right away puts any error of the stored value on the
                            // row's first cell as soon as it is shown.
                            CyFieldBaseRow row = CyFieldBaseRow.CreateFieldRow(field.Name, field, m_customMode);
                            fields.Rows.Add(row);
                            ValidateFieldCell(row.Cells[3]);
                            continue;
                        }

                    // A bitfield gets a header row with one child row per bit; each bit row's Tag
                    // is the bit, which the edit handler checks for.
                    case CyEFieldValueType.BITFIELD:
                        {
                            CyFieldBaseRow header = CyFieldBaseRow.CreateBitfieldHeaderRow(field.Name, field, m_customMode);
                            fields.Rows.Add(header);

                            for (int j = 0; j < field.BitFieldValue.Count; j++)
                            {
                                CyBitExt bit = field.BitFieldValue[j];
                                string bitName = bit.Name;
                                // An unnamed bit is labelled by its 1-based list position, and
                                // every label is prefixed with the bit's own index; for example,
                                // an unnamed first bit with index 4 becomes "[4]: Item 1".
                                if (string.IsNullOrEmpty(bitName))
                                {
                                    bitName = "Item " + (j + 1);
                                }

                                bitName = string.Format("[{0}]: {1}", bit.Index, bitName);
                                CyFieldBaseRow row = CyFieldBaseRow.CreateBitfieldRow(bitName, m_dgvFields.Font, bit, m_customMode);
                                header.Rows.Add(row);
                            }
                            continue;
                        }

                    case CyEFieldValueType.ENUM:
                        {
                            CyFieldBaseRow row = CyFieldBaseRow.CreateEnumRow(field.Name, field.EnumDictionary, m_dgvFields.Font, field, m_customMode);
                            fields.Rows.Add(row);
                            continue;
                        }

                    case CyEFieldValueType.ARRAY:
                        {
                            CyFieldBaseRow row = CyFieldBaseRow.CreateFieldRow(field.Name, field, m_customMode);
                            fields.Rows.Add(row);
                            ValidateFieldCell(row.Cells[3]);

                            // Clear has already hidden the editor, so it reappears only when the
                            // rebuilt characteristic is a report map.
                            if (CyProfileData.IsReportMapCharacteristic(m_characteristic))
                            {
                                ShowHidReportEditor(field);
                            }
                            continue;
                        }
                }
            }

            // The connection-parameter check runs after the loop because it reads the value cell
            // of every field row that now exists.
            if (m_characteristic.StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
            {
                ValidatePpcpFieldCells();
            }
        }

        /// <summary>
        /// Adds one checkbox row per property and tags it with the property, so the edit handler
        /// can set Present. The out value of GetName is not used here.
        /// </summary>
        private void CreatePropertiesFields(CyTableView<CyTableViewCellSelector> dgv, CyBaseCharDescExt characteristic)
        {
            CyTableViewRow properties = dgv.Rows[PROPERTY_ROW_INDEX];

            int row1;
            for (int i = 0; i < characteristic.Properties.Count; i++) 
            {
                CyCharacteristicPropertyExt property = characteristic.Properties[i];

                string vertical;
                string name = property.GetName(out vertical);

                row1 = properties.Rows.Add(CyFieldBaseRow.CreatePropertyRow(name, property.Present, property.Mandatory));
                properties.Rows[row1].Tag = property;
            }

            // Hide properties for Descriptors
            properties.Visible = CyProfileData.GetBleObjectType(m_characteristic.StringID) != CyEBleOblectType.DESCRIPTOR;
        }

        /// <summary>
        /// Static and reused for report maps through isReportmap, which switches the row factory to
        /// the HID variant. A missing permission object is created from the properties and stored
        /// on the characteristic. The loop runs twice, once for the Read group (i = 0) and once for
        /// the Write group (i = 1). Each group gets encryption, authentication and authorization
        /// rows at child indices 0, 1 and 2, which OnPermissionCellValueChanged relies on, and then
        /// an auto-update checkbox row.
        /// </summary>
        public static void CreatePermissionFields(CyTableView<CyTableViewCellSelector> dgv, CyBaseCharDescExt characteristic, bool isReportmap)
        {
            CyTableViewRow rowPermissions = dgv.Rows[PERMISSION_ROW_INDEX];

            if (characteristic.Permission == null)
            {
                characteristic.Permission = new CyAttributePermission(characteristic.Properties);
            }

            CyAttributePermission permission = characteristic.Permission;

            Dictionary<CyEEncryptionPermission, string> enumEncryptionPerm = CyUtils.GetEnumDictionary<CyEEncryptionPermission>(ResourceGen.EnumEncryptionPermission);
            Dictionary<CyEAuthenticationPermission, string> enumAuthenticationPerm = CyUtils.GetEnumDictionary<CyEAuthenticationPermission>(ResourceGen.EnumAuthenticationPermission);
            Dictionary<CyEAuthorizationPermission, string> enumAuthorizationPerm = CyUtils.GetEnumDictionary<CyEAuthorizationPermission>(ResourceGen.EnumAuthorizationPermission);

            for (int i = 0; i < 2; i++)
            {
                bool isFirstRow = i == 0;
                string rowName = isFirstRow ? ResourceGen.TreeNodeLabelRead : ResourceGen.TreeNodeLabelWrite;

                // Insert 'Read' / 'Write' header
                CyTableViewRow attributePermissions = CyFieldBaseRow.CreateHeaderRow(rowName, CyFieldBaseRow.m_readonlyColor);
                rowPermissions.Rows.Add(attributePermissions);

                attributePermissions.ShowCheckBox = true;
                // The group checkboxes are locked when the characteristic marks its access
                // permission as read-only.
                attributePermissions.CheckBoxEnabled = !characteristic.PermissionAccessReadonly;
                // A group is checked when access is READ_WRITE or matches the group; for example,
                // access WRITE leaves Read unchecked and Write checked.
                attributePermissions.Checked = (permission.AccessPermission == CyEAccessPermission.READ_WRITE || (isFirstRow ? permission.AccessPermission == CyEAccessPermission.READ : permission.AccessPermission == CyEAccessPermission.WRITE));

                // Insert 'Read' / 'Write' rows
                attributePermissions.Tag = characteristic.Permission;

                CyCreatePermissionRowDelegate<CyEEncryptionPermission> encryption = CyFieldBaseRow.CreatePermissionRow;
                if (isReportmap)
                {
                    encryption = CyHidBaseRow.CreatePermissionRow;
                }
                int row = attributePermissions.Rows.Add(encryption(ResourceGen.CellTextEncryption, isFirstRow ? permission.EncryptionPermissionRead : permission.EncryptionPermissionWrite, enumEncryptionPerm, true));
                attributePermissions.Rows[row].Tag = characteristic.Permission;


                CyCreatePermissionRowDelegate<CyEAuthenticationPermission> authentication = CyFieldBaseRow.CreatePermissionRow;
                if (isReportmap)
                {
                    authentication = CyHidBaseRow.CreatePermissionRow;
                }
                row = attributePermissions.Rows.Add(authentication(ResourceGen.CellTextAuthentication, isFirstRow ? permission.AuthenticationPermissionRead : permission.AuthenticationPermissionWrite, enumAuthenticationPerm, true));
                attributePermissions.Rows[row].Tag = characteristic.Permission;

                CyCreatePermissionRowDelegate<CyEAuthorizationPermission> authorization = CyFieldBaseRow.CreatePermissionRow;
                if (isReportmap)
                {
                    authorization = CyHidBaseRow.CreatePermissionRow;
                }
                row = attributePermissions.Rows.Add(authorization(ResourceGen.CellTextAuthorization, isFirstRow ? permission.AuthorizationPermissionRead : permission.AuthorizationPermissionWrite, enumAuthorizationPerm, true));
                attributePermissions.Rows[row].Tag = characteristic.Permission;

                // Add heading
                row = attributePermissions.Rows.Add(CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextPermissionAutoUpdate, CyFieldBaseRow.m_readonlyColor));
                attributePermissions.Rows[row].ShowCheckBox = true;
                // The Read auto-update default depends on whether the object is a GAP/GATT node
                // and whether it is a descriptor; the Write default takes no inputs.
                attributePermissions.Rows[row].Checked = (isFirstRow ? permission.GetAutoSyncReadValue(CyProfileData.IsGapGattNode(characteristic), CyProfileData.GetBleObjectType(characteristic.StringID) == CyEBleOblectType.DESCRIPTOR) : permission.GetAutoSyncWriteValue());
                attributePermissions.Rows[row].Tag = characteristic.Permission;

                // A group starts expanded only when its access checkbox is on, the same rule the
                // check handler applies later.
                attributePermissions.Expanded = attributePermissions.Checked;
            }
        }


        /// <summary>
        /// Called after a property checkbox changes. It returns if the table has no permissions
        /// header yet, then syncs the permission with the properties. It updates only the checked
        /// and expanded state of the Read and Write groups (children 0 and 1), not their combo
        /// rows.
        /// </summary>
        public static void UpdatePermissionByProperty(CyTableView<CyTableViewCellSelector> dgv, CyBaseCharDescExt characteristic)
        {
            if (dgv.Rows.Count < PERMISSION_ROW_INDEX + 1)
            {
                return;
            }

            // Update current UI 

            CyTableViewRow rowPermissions = dgv.Rows[PERMISSION_ROW_INDEX];

            if (characteristic.Permission == null)
            {
                characteristic.Permission = new CyAttributePermission(characteristic.Properties);
            }

            characteristic.SynchronizePermissionVsProperties();

            CyAttributePermission permission = characteristic.Permission;

            for (int i = 0; i < 2; i++) 
            {
                bool isFirstRow = i == 0;

                CyTableViewRow row = rowPermissions.Rows[i];

                row.Checked = (permission.AccessPermission == CyEAccessPermission.READ_WRITE || (isFirstRow ? permission.AccessPermission == CyEAccessPermission.READ : permission.AccessPermission == CyEAccessPermission.WRITE));
                row.Expanded = row.Checked;
            }
        }

        /// <summary>
        /// Shows the editor panel and collapses the field table panel, then loads the field and
        /// characteristic into the editor.
        /// </summary>
        private void ShowHidReportEditor(CyFieldExt field)
        {
            splitContainer.Panel1Collapsed = false;
            splitContainer.Panel2Collapsed = true;

            m_hidReportEditor.SetData(field, m_characteristic);
            splitContainer.Panel1.Controls.Add(m_hidReportEditor);
        }

        /// <summary>
        /// Restores the field table panel and empties the editor.
        /// </summary>
        private void HideHidReportEditor()
        {
            splitContainer.Panel2Collapsed = false;
            splitContainer.Panel1Collapsed = true;

            m_hidReportEditor.Clear();
        }

        /// <summary>
        /// Appends a default field to the model and a matching row under the Fields header, then
        /// reports the change. The new row is not validated here.
        /// </summary>
        private void AddNewField()
        {
            CyFieldExt field = new CyFieldExt();
            
            m_characteristic.FieldList.Add(field);
            CyFieldBaseRow row = CyFieldBaseRow.CreateFieldRow(field.Name, field, m_customMode);

            CyTableViewRow fields = m_dgvFields.Rows[0];
            fields.Rows.Add(row);
            OnDataChanged();
        }

        /// <summary>
        /// Only a selected row tagged with a field is deleted, so bit, property and permission rows
        /// are ignored. DataChanged is raised whether or not anything was removed.
        /// </summary>
        private void DeleteField()
        {
            if (m_dgvFields.Selection.SelectedItem != null)
            {
                CyTableViewRow row = m_dgvFields.Selection.SelectedItem.OwningRow;
                if (row.Tag is CyFieldExt)
                {
                    m_characteristic.FieldList.Remove(row.Tag as CyFieldExt);
                    m_dgvFields.Rows[0].Rows.Remove(row);
                }
            }
            OnDataChanged();
        }

        /// <summary>
        /// Splits the panels in half, for example a height of 400 gives a distance of 200. It is
        /// skipped while the container has no height.
        /// </summary>
        private void SetSplitterDistance()
        {
            if (splitContainer.Height > 0)
            {
                splitContainer.SplitterDistance = splitContainer.Height / 2;
            }
        }

        /// <summary>
        /// Only CellValueChanged is toggled; the check and edit-start/end handlers stay attached
        /// during rebuilds.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            m_dgvFields.CellValueChanged -= m_dgvFields_CellValueChanged;
        }

        private void SubscribeToEvents()
        {
            m_dgvFields.CellValueChanged += m_dgvFields_CellValueChanged;
        }

        /// <summary>
        /// Copying the delegate to a local keeps the null check and the call on the same invocation
        /// list. The raisers below follow the same pattern.
        /// </summary>
        private void OnDataChanged()
        {
            EventHandler handler = DataChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnDeviceNameChanged()
        {
            EventHandler handler = DeviceNameChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnAppearanceChanged()
        {
            EventHandler handler = AppearanceChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnPpcpChanged()
        {
            EventHandler handler = PpcpChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnIpsCharChanged()
        {
            EventHandler handler = IpsCharChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnReportUpdateRequested()
        {
            EventHandler handler = ReportUpdateRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnCharPropertyChanged()
        {
            EventHandler handler = CharPropertyChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Fills the units, range and misc labels for the field being edited. Each label pair is
        /// shown only when its value text is non-empty, so misc stays hidden even when its label
        /// text is set.
        /// </summary>
        private void SetFieldStatus(CyFieldExt field)
        {
            m_statuslblUnits.Text = GetFieldUnitsString(field);
            m_statuslblRange.Text = GetFieldRangeString(field);

            Tuple<string, string> tuple = GetFieldMiscString(field);
            m_statuslblMiscStatic.Text = tuple.Item1;
            m_statuslblMisc.Text = tuple.Item2;

            bool showUnits = !string.IsNullOrEmpty(m_statuslblUnits.Text);
            bool showRange = !string.IsNullOrEmpty(m_statuslblRange.Text);
            bool showMisc = !string.IsNullOrEmpty(m_statuslblMisc.Text);

            m_statuslblUnitsStatic.Visible = showUnits;
            m_statuslblUnits.Visible = showUnits;

            m_statuslblRangeStatic.Visible = showRange;
            m_statuslblRange.Visible = showRange;

            m_statuslblMiscStatic.Visible = showMisc;
            m_statuslblMisc.Visible = showMisc;
        }

        /// <summary>
        /// Only hides the labels; their text is overwritten on the next SetFieldStatus.
        /// </summary>
        private void ClearStatus()
        {
            m_statuslblUnitsStatic.Visible = false;
            m_statuslblUnits.Visible = false;

            m_statuslblRangeStatic.Visible = false;
            m_statuslblRange.Visible = false;

            m_statuslblMiscStatic.Visible = false;
            m_statuslblMisc.Visible = false;
        }

        /// <summary>
        /// A range is shown only for BASIC fields with a declared range, for example a minimum of 0
        /// and a maximum of 255 gives "0 to 255".
        /// </summary>
        private string GetFieldRangeString(CyFieldExt field)
        {
            string result = "";
            
            if (field.Range != null && field.Range.IsDeclared && field.ValueType == CyEFieldValueType.BASIC)
            {
                result = string.Format("{0} to {1}", field.Range.Minimum, field.Range.Maximum);
            }

            return result;
        }

        /// <summary>
        /// The unit enum name is shown with underscores turned into spaces and then trimmed, so a
        /// member named a_b_ reads "a b".
        /// </summary>
        private string GetFieldUnitsString(CyFieldExt field)
        {
            string result = "";

            if (field.Unit != CyEFieldUnits.unknown)
            {
                result = field.Unit.ToString().Replace("_", " ").Trim();
            }
            return result;
        }

        /// <summary>
        /// Only the peripheral preferred connection parameters characteristic gets a converted
        /// value. The field's list position selects it: position 0 gives the minimum interval, 1
        /// the maximum interval and 3 the timeout. Position 2 gets the label but an empty value, so
        /// it stays hidden. A value starting with a digit gets " ms" appended, for example "7.5"
        /// becomes "7.5 ms". A field not in the list yields two empty strings.
        /// </summary>
        private Tuple<string, string> GetFieldMiscString(CyFieldExt field)
        {
            string label = ""; string value = "";
            
            if (m_characteristic != null && m_characteristic.StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
            {
                int index = m_characteristic.FieldList.IndexOf(field);
                if (index < 0)
                {
                    return new Tuple<string, string>(label, value);
                }

                label = ResourceGen.StatusLabelConvertedValue;
                CyConnectionConfig ppcp = CyProfileExt.GetPpcpConfig(m_characteristic);

                switch (index)
                {
                    case 0:
                        value = ppcp.ConnectionIntervalMinStr;
                        break;

                    case 1:
                        value = ppcp.ConnectionIntervalMaxStr;
                        break;

                    case 3:
                        value = ppcp.ConnectionTimeout.ToString();
                        break;
                }

                if (value.Length > 0 && char.IsDigit(value[0]))
                {
                     value += " ms";
                }
            }

            return new Tuple<string, string>(label, value);
        }

        /// <summary>
        /// Validates the field's stored model value, not the cell text, and always overwrites the
        /// row's current error. Rows without a field Tag are skipped.
        /// </summary>
        private void ValidateFieldCell(CyTableViewCell cell)
        {
            if (cell.OwningRow.Tag is CyFieldExt)
            {
                CyFieldExt field = cell.OwningRow.Tag as CyFieldExt;

                CyCustErr err = CyUtils.ValidateFieldValue(field);
                AssignErrorTextToCell(cell, err, true);
            }
        }

        /// <summary>
        /// Collects the value cell of every field row and first revalidates each field on its own,
        /// overwriting older errors. Only when there are exactly four rows does it add the
        /// cross-field errors from the config, without overwriting. Error id 17 goes to the fourth
        /// row, and id 15 goes to the first two rows. Because the per-field pass runs first, a
        /// field's own error wins over a cross-field one.
        /// </summary>
        private void ValidatePpcpFieldCells()
        {
            List<CyTableViewCell> cells = new List<CyTableViewCell>();

            CyTableViewRow fields = m_dgvFields.Rows[CyCharacteristicViewer.FIELD_ROW_INDEX];
            for (int i = 0; i < fields.Rows.Count; i++)
            {
                cells.Add(fields.Rows[i].Cells[3]);            
            }

            CyConnectionConfig ppcp = CyProfileExt.GetPpcpConfig(m_characteristic);
            List<CyCustErr> errors = ppcp.Validate();

            for (int i = 0; i < cells.Count; i++)
            {
                ValidateFieldCell(cells[i]);
            }

            if (cells.Count != 4)
            {
                return;
            }

            for (int i = 0; i < errors.Count; i ++)
            {
                if (errors[i].ErrorId == 17)
                {
                    AssignErrorTextToCell(cells[3], errors[i], false);
                }
                else if (errors[i].ErrorId == 15)
                {
                    AssignErrorTextToCell(cells[0], errors[i], false);
                    AssignErrorTextToCell(cells[1], errors[i], false);
                }
            }
        }

        /// <summary>
        /// Builds text like "Field Name: message".
        /// </summary>
        private string FormatFieldError(string fieldName, CyCustErr err)
        {
            return "Field " + fieldName + ": " + err.Message;
        }

        /// <summary>
        /// Uses the generic wrong-value-format message for the given field name.
        /// </summary>
        private string FormatFieldError(string fieldName)
        {
            return FormatFieldError(fieldName, new CyCustErr(ResourceGen.ErrorWrongValueFormat));
        }

        /// <summary>
        /// The error is always shown on the row's first (name) cell, with the icon aligned right,
        /// and it takes that cell's text as the field name. An OK result gives empty text, which
        /// clears any old error when overwriting. Without overwriting, only an empty slot is
        /// filled, so the first error set on the row is kept.
        /// </summary>
        private void AssignErrorTextToCell(CyTableViewCell cell, CyCustErr err, bool overwriteError)
        {
            CyTableViewCell firstCell = cell.OwningRow.Cells[0];

            string errorText = err.IsOK ? "" : FormatFieldError(CyUtils.GetCellValueString(firstCell), err);
            firstCell.ErrorIconAlignment = CyErrorIconAlignment.Right;

            if (overwriteError || string.IsNullOrEmpty(firstCell.ErrorText))
            {
                firstCell.ErrorText = errorText;
            }
        }

        /// <summary>
        /// Only these property types raise CharPropertyChanged; toggling any other property raises
        /// nothing here.
        /// </summary>
        private void UpdatePropertyDependentDescriptors(CyCharacteristicPropertyExt property)
        {
            // Show or Hide CCCD / SCCD
            if (property.PropertyType == CyECharacteristicProperties.NOTIFY ||
                property.PropertyType == CyECharacteristicProperties.INDICATE ||
                property.PropertyType == CyECharacteristicProperties.BROADCAST ||
                property.PropertyType == CyECharacteristicProperties.WRITABLE_AUXILIARIES ||
                property.PropertyType == CyECharacteristicProperties.RELIABLE_WRITE)
            {
                OnCharPropertyChanged();
            }
        }
        
        /// <summary>
        /// Dispatches on the row's Tag type. For field rows, column 3 is the value, 2 the byte
        /// length, 1 the data format and 0 the name. Bit, property and permission rows react only
        /// to column 3. DataChanged is raised for every change, including ones no branch handles.
        /// </summary>
        private void m_dgvFields_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            CyTableViewCell cell = e.Cell;
            CyTableViewRow row = cell.OwningRow;

            if (row.Tag is CyFieldExt)
            {
                CyFieldExt field = row.Tag as CyFieldExt;
                if (cell.ColumnIndex == 3)
                {
                    if (field.ValueType == CyEFieldValueType.BASIC)
                    {
                        field.GeneralValue = CyUtils.GetCellValueString(cell);
                        if (field.DataFormat == CyEFormats.utf8s)
                        {
                            // For utf8s text, the length cell is set to the string's character
                            // count capped at 512; for example, 600 characters give 512.
                            row.Cells[2].Value = Math.Min((decimal)field.GeneralValue.Length, 512);

                            if (m_characteristic.StringID == "org.bluetooth.characteristic.gap.device_name")
                            {
                                OnDeviceNameChanged();
                            }
                        }

                        // This descriptor's value changes dependent settings, so they are
                        // reapplied before validation.
                        if (m_characteristic.StringID == "org.bluetooth.descriptor.number_of_digitals")
                        {
                            m_characteristic.ApplyDynamicSpecificSettings();
                        }

                        ValidateFieldCell(cell);

                        // Editing one connection-parameter field can change cross-field errors on
                        // the others, so all of them are revalidated.
                        if (m_characteristic.StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
                        {
                            OnPpcpChanged();
                            ValidatePpcpFieldCells();
                        }
                    }
                    else if (field.ValueType == CyEFieldValueType.ENUM)
                    {
                        field.EnumValue = CyUtils.GetCellValueEnum<int>(cell as CyTableViewComboBoxCell);
                        if (m_characteristic.StringID == "org.bluetooth.characteristic.gap.appearance")
                        {
                            OnAppearanceChanged();
                        }
                        else if (m_characteristic.StringID == "org.bluetooth.descriptor.report_reference")
                        {
                            (m_characteristic.Parent as CyCharacteristicExt).FillProperties();
                        }
                        // A change to the first field of a conditional characteristic reapplies
                        // its settings and rebuilds every row, keeping the current custom mode.
                        // The cell and row held here are detached after the rebuild; only
                        // m_characteristic is used afterwards.
                        if (CyProfileData.IsConditionalCharacteristic(m_characteristic.StringID))
                        {
                            if (m_characteristic.FieldList.IndexOf(field) == 0)
                            {
                                m_characteristic.ApplyDynamicSpecificSettings();
                                ChangeCharacteristic(m_characteristic, null);
                            }
                        }
                    }
                    else if (field.ValueType == CyEFieldValueType.ARRAY)
                    {
                        field.GeneralValue = CyUtils.GetCellValueString(cell);
                        List<byte> value;
                        int length;

                        // The text is parsed into bytes using the bit width of the field's format.
                        // Only on success are the model array and the length cell updated; on
                        // failure the old bytes stay and validation marks the row.
                        CyCustErr err = CyUtils.ConvertStringArrayToByteList(field.GeneralValue, CyUtils.GetNumBitsInType(field.DataFormat), out value, out length);
                        if (err.IsOK)
                        {
                            field.ArrayValue = value;
                            row.Cells[2].Value = (decimal)length;
                        }

                        ValidateFieldCell(cell);

                        if (m_characteristic.Parent.StringID == "org.bluetooth.service.automation_io")
                        {
                            m_characteristic.ApplyDynamicSpecificSettings();
                        }
                    }
                }
                else if (cell.ColumnIndex == 2)
                {
                    // Length text is checked as uint16. An error is written directly on the length
                    // cell, not on the first cell. Empty text passes but leaves ByteLength
                    // unchanged.
                    string value = CyUtils.GetCellValueString(cell);

                    CyCustErr err = CyUtils.ValidateFieldValue(value, CyEFormats.uint16);
                    if (err == CyCustErr.OK)
                    {
                        cell.ErrorText = "";
                        if (string.IsNullOrEmpty(value) == false)
                        {
                            field.ByteLength = Convert.ToInt32(cell.Value);
                        }

                        // The value cell is revalidated because the new length can change whether
                        // the stored value is valid.
                        ValidateFieldCell(row.Cells[3]);

                        if (m_characteristic.Parent.StringID == "org.bluetooth.service.automation_io")
                        {
                            m_characteristic.ApplyDynamicSpecificSettings();
                        }
                    }
                    else
                    {
                        cell.ErrorText = FormatFieldError(field.Name);
                    }
                }
                else if (cell.ColumnIndex == 1)
                {
                    if (cell is CyTableViewComboBoxCell)
                    {
                        CyEFormats format = CyUtils.GetCellValueEnum<CyEFormats>(cell as CyTableViewComboBoxCell);

                        // Remember value before deleting rows
                        field.ChangeDataFormat(format);

                        // Update ui 
                        CyFieldBaseRow newField = CyFieldBaseRow.CreateFieldRow(field.Name, field, m_customMode);

                        row.ParentRow.Rows.Insert(row.Index, newField);
                        row.ParentRow.Rows.Remove(row);

                        CyTableViewCellEventArgs newArgs = new CyTableViewCellEventArgs(newField.Cells[3]);
                        m_dgvFields_CellValueChanged(m_dgvFields, newArgs);
                    }
                }
                else if (m_customMode && cell.ColumnIndex == 0)
                {
                    field.Name = CyUtils.GetCellValueString(cell);
                }
            }
            else if (row.Tag is CyBitExt) // There is only column valid for bitfield.
            {
                if (cell.ColumnIndex == 3)
                {
                    CyBitExt bit = row.Tag as CyBitExt;
                    bit.Value = CyUtils.GetCellValueEnum<int>(cell as CyTableViewComboBoxCell);

                    // Like the first enum field, a bit change in a conditional characteristic
                    // reapplies settings and rebuilds the view.
                    if (CyProfileData.IsConditionalCharacteristic(m_characteristic.StringID))
                    {
                        m_characteristic.ApplyDynamicSpecificSettings();
                        ChangeCharacteristic(m_characteristic, null);
                    }
                }
            }
            else if (row.Tag is CyCharacteristicPropertyExt && cell.ColumnIndex == 3)
            {
                CyCharacteristicPropertyExt property = row.Tag as CyCharacteristicPropertyExt;

                property.Present = CyUtils.GetCellValueBool(cell as CyTableViewCheckBoxCell);
                UpdatePermissionByProperty(m_dgvFields, m_characteristic);
                UpdatePropertyDependentDescriptors(property);

                if (m_characteristic.Parent.StringID == "org.bluetooth.service.automation_io")
                {
                    m_characteristic.ApplyDynamicSpecificSettings();
                }
            }
            else if (row.Tag is CyAttributePermission && cell.ColumnIndex == 3)
            {
                OnPermissionCellValueChanged(cell as CyTableViewComboBoxCell, row);
            }

            OnDataChanged();

            // Any edit inside the indoor positioning service also raises IpsCharChanged, after
            // DataChanged.
            if (m_characteristic.Parent.StringID == "org.bluetooth.service.indoor_positioning")
            {
                OnIpsCharChanged();
            }
        }

        /// <summary>
        /// Static, so other editors that build the same permission section can reuse it. The parent
        /// group's index picks Read (0) or Write (1), and the row's index picks encryption,
        /// authentication or authorization, matching the order in CreatePermissionFields. Any other
        /// row index changes nothing.
        /// </summary>
        public static void OnPermissionCellValueChanged(CyTableViewComboBoxCell cell, CyTableViewRow row)
        {
            CyAttributePermission permission = (CyAttributePermission)row.Tag;
            bool isFirstRow = row.ParentRow.Index == 0;

            switch (row.Index)
            {
                case 0:
                    CyEEncryptionPermission encryption = CyUtils.GetCellValueEnum<CyEEncryptionPermission>(cell);
                    if (isFirstRow)
                    {
                        permission.EncryptionPermissionRead = encryption;
                    }
                    else
                    {
                        permission.EncryptionPermissionWrite = encryption;
                    }
                    break;

                case 1:
                    CyEAuthenticationPermission authentication = CyUtils.GetCellValueEnum<CyEAuthenticationPermission>(cell);
                    if (isFirstRow)
                    {
                        permission.AuthenticationPermissionRead = authentication;
                    }
                    else
                    {
                        permission.AuthenticationPermissionWrite = authentication;
                    }
                    break;

                case 2:
                    CyEAuthorizationPermission authorization = CyUtils.GetCellValueEnum<CyEAuthorizationPermission>(cell);
                    if (isFirstRow)
                    {
                        permission.AuthorizationPermissionRead = authorization;
                    }
                    else
                    {
                        permission.AuthorizationPermissionWrite = authorization;
                    }
                    break;
            }
        }

        /// <summary>
        /// Expansion always follows the checkbox. For a Read/Write group row, access is recomputed
        /// from both groups: both checked gives READ_WRITE, only Write gives WRITE, and anything
        /// else, including both unchecked, gives READ. For the auto-update row inside a group, the
        /// matching auto-sync flag is set.
        /// </summary>
        private void m_dgvFields_RowCheckedChanged(object sender, CyTableViewRowEventArgs e)
        {
            e.Row.Expanded = e.Row.Checked;

            if (e.Row.Tag is CyAttributePermission)
            {
                CyAttributePermission permission = (CyAttributePermission)e.Row.Tag;

                // Set access permissions
                if (e.Row.ParentRow == m_dgvFields.Rows[PERMISSION_ROW_INDEX])
                {
                    if (m_dgvFields.Rows[PERMISSION_ROW_INDEX].Rows[0].Checked && m_dgvFields.Rows[PERMISSION_ROW_INDEX].Rows[1].Checked)
                    {
                        permission.AccessPermission = CyEAccessPermission.READ_WRITE;
                    }
                    else if (m_dgvFields.Rows[PERMISSION_ROW_INDEX].Rows[1].Checked)
                    {
                        permission.AccessPermission = CyEAccessPermission.WRITE;
                    }
                    else
                    {
                        permission.AccessPermission = CyEAccessPermission.READ;
                    }

                }
                // Set Read permission_update
                else if (e.Row.ParentRow == m_dgvFields.Rows[PERMISSION_ROW_INDEX].Rows[0])
                {
                    permission.AutoSyncRead = e.Row.Checked ? CyEAutoSyncPermission.ENABLE : CyEAutoSyncPermission.DISABLE;
                }
                // Set Write permission_update
                else if (e.Row.ParentRow == m_dgvFields.Rows[PERMISSION_ROW_INDEX].Rows[1]) 
                {
                    permission.AutoSyncWrite = e.Row.Checked ? CyEAutoSyncPermission.ENABLE : CyEAutoSyncPermission.DISABLE;
                }
            }

            OnDataChanged();
        }

        /// <summary>
        /// Forwards editor edits as this control's DataChanged.
        /// </summary>
        private void m_hidReportEditor_DataChanged(object sender, EventArgs e)
        {
            OnDataChanged();
        }

        /// <summary>
        /// Forwards the editor's report update request unchanged.
        /// </summary>
        private void m_hidReportEditor_ReportUpdateRequested(object sender, EventArgs e)
        {
            OnReportUpdateRequested();
        }

        /// <summary>
        /// Toolbar Add button; visible only in custom mode.
        /// </summary>
        private void m_btnAddField_Click(object sender, EventArgs e)
        {
            AddNewField();
        }

        /// <summary>
        /// Toolbar Delete button; acts on the current selection.
        /// </summary>
        private void m_btnDeleteField_Click(object sender, EventArgs e)
        {
            DeleteField();
        }

        /// <summary>
        /// The status bar is filled only when editing starts on the value column of a field row;
        /// CellEndEdit hides it again.
        /// </summary>
        private void m_dgvFields_CellBeginEdit(object sender, CyTableViewCancelableCellEventArgs e)
        {
            if (e.Cell.ColumnIndex == 3)
            {
                CyTableViewRow row = e.Cell.OwningRow;

                CyFieldExt field = row.Tag as CyFieldExt;
                if (field != null)
                {
                    SetFieldStatus(field);
                }
            }
        }

        private void m_dgvFields_CellEndEdit(object sender, CyTableViewCellEventArgs e)
        {
            ClearStatus();
        }

        # region code for 'designer code coverage' feature

        /// <summary>
        /// Detaches the table handlers and disposes the HID editor explicitly, because it sits in
        /// the control tree only while a report map is shown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_dgvFields.CellValueChanged -= m_dgvFields_CellValueChanged;
                m_dgvFields.RowCheckedChanged -= m_dgvFields_RowCheckedChanged;
                m_dgvFields.CellBeginEdit -= m_dgvFields_CellBeginEdit;
                m_dgvFields.CellEndEdit -= m_dgvFields_CellEndEdit;

                m_hidReportEditor.Dispose();
            }

            // Release the components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Call the base class.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the split container holds the field view and toolbar in its second
        /// panel. The first panel starts collapsed, so the table fills the control until the HID
        /// editor is shown. Text, sizes and placement come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyCharacteristicViewer));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_fieldView = new BLE_PDL_v2_10.Controls.CyFieldView();
            this.m_toolStripFields = new System.Windows.Forms.ToolStrip();
            this.m_toolBtnAdd = new System.Windows.Forms.ToolStripButton();
            this.m_toolBtnDelete = new System.Windows.Forms.ToolStripButton();
            this.m_statusBar = new System.Windows.Forms.StatusStrip();
            this.m_statuslblUnitsStatic = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_statuslblUnits = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_statuslblRangeStatic = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_statuslblRange = new System.Windows.Forms.ToolStripStatusLabel();
            this.miniToolStrip = new System.Windows.Forms.ToolStrip();
            this.m_statuslblMiscStatic = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_statuslblMisc = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.m_toolStripFields.SuspendLayout();
            this.m_statusBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1Collapsed = true;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.m_fieldView);
            this.splitContainer.Panel2.Controls.Add(this.m_toolStripFields);
            // 
            // m_fieldView
            // 
            resources.ApplyResources(this.m_fieldView, "m_fieldView");
            this.m_fieldView.Name = "m_fieldView";
            // 
            // m_toolStripFields
            // 
            this.m_toolStripFields.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStripFields.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolBtnAdd,
            this.m_toolBtnDelete});
            resources.ApplyResources(this.m_toolStripFields, "m_toolStripFields");
            this.m_toolStripFields.Name = "m_toolStripFields";
            // 
            // m_toolBtnAdd
            // 
            this.m_toolBtnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolBtnAdd.Image = global::BLE_PDL_v2_10.ResourceGen.Add;
            resources.ApplyResources(this.m_toolBtnAdd, "m_toolBtnAdd");
            this.m_toolBtnAdd.Name = "m_toolBtnAdd";
            this.m_toolBtnAdd.Click += new System.EventHandler(this.m_btnAddField_Click);
            // 
            // m_toolBtnDelete
            // 
            this.m_toolBtnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolBtnDelete.Image = global::BLE_PDL_v2_10.ResourceGen.Delete;
            resources.ApplyResources(this.m_toolBtnDelete, "m_toolBtnDelete");
            this.m_toolBtnDelete.Name = "m_toolBtnDelete";
            this.m_toolBtnDelete.Click += new System.EventHandler(this.m_btnDeleteField_Click);
            // 
            // m_statusBar
            // 
            resources.ApplyResources(this.m_statusBar, "m_statusBar");
            this.m_statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statuslblUnitsStatic,
            this.m_statuslblUnits,
            this.m_statuslblRangeStatic,
            this.m_statuslblRange,
            this.m_statuslblMiscStatic,
            this.m_statuslblMisc});
            this.m_statusBar.Name = "m_statusBar";
            this.m_statusBar.SizingGrip = false;
            // 
            // m_statuslblUnitsStatic
            // 
            resources.ApplyResources(this.m_statuslblUnitsStatic, "m_statuslblUnitsStatic");
            this.m_statuslblUnitsStatic.Name = "m_statuslblUnitsStatic";
            // 
            // m_statuslblUnits
            // 
            this.m_statuslblUnits.Name = "m_statuslblUnits";
            resources.ApplyResources(this.m_statuslblUnits, "m_statuslblUnits");
            // 
            // m_statuslblRangeStatic
            // 
            this.m_statuslblRangeStatic.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            resources.ApplyResources(this.m_statuslblRangeStatic, "m_statuslblRangeStatic");
            this.m_statuslblRangeStatic.Name = "m_statuslblRangeStatic";
            // 
            // m_statuslblRange
            // 
            this.m_statuslblRange.Name = "m_statuslblRange";
            resources.ApplyResources(this.m_statuslblRange, "m_statuslblRange");
            // 
            // miniToolStrip
            // 
            resources.ApplyResources(this.miniToolStrip, "miniToolStrip");
            this.miniToolStrip.CanOverflow = false;
            this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.miniToolStrip.Name = "miniToolStrip";
            // 
            // m_statuslblMiscStatic
            // 
            this.m_statuslblMiscStatic.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            resources.ApplyResources(this.m_statuslblMiscStatic, "m_statuslblMiscStatic");
            this.m_statuslblMiscStatic.Name = "m_statuslblMiscStatic";
            // 
            // m_statuslblMisc
            // 
            this.m_statuslblMisc.Name = "m_statuslblMisc";
            resources.ApplyResources(this.m_statuslblMisc, "m_statuslblMisc");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.m_statusBar);
            this.Name = "CyCharacteristicViewer";
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.m_toolStripFields.ResumeLayout(false);
            this.m_toolStripFields.PerformLayout();
            this.m_statusBar.ResumeLayout(false);
            this.m_statusBar.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer component container; it is disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private SplitContainer splitContainer;
        private StatusStrip m_statusBar;
        private ToolStrip miniToolStrip;
        private ToolStripButton m_toolBtnAdd;
        private ToolStripButton m_toolBtnDelete;
        private ToolStrip m_toolStripFields;
        private BLE_PDL_v2_10.Controls.CyFieldView m_fieldView;
        private ToolStripStatusLabel m_statuslblUnitsStatic;
        private ToolStripStatusLabel m_statuslblUnits;
        private ToolStripStatusLabel m_statuslblRangeStatic;
        private ToolStripStatusLabel m_statuslblRange;
        private ToolStripStatusLabel m_statuslblMiscStatic;
        private ToolStripStatusLabel m_statuslblMisc;

        # endregion
    }
}
