/*
 * Builds and runs the editor for one BLE characteristic or descriptor: a three-section tree grid
 * of value fields, properties and permissions, with an optional HID report editor beside it.
 * ChangeCharacteristic stores the model and the custom-mode flag. UpdateUI then calls
 * CreateEditFields, which clears and refills the rows under the three header rows that the
 * constructor adds once. Edits flow back through m_dgvFields_CellValueChanged, which routes each
 * change by the type of object in the row's Tag and writes it straight into that model object.
 * Check-box changes go through m_dgvFields_RowCheckedChanged, which maps them to access and
 * auto-sync permissions. The static helpers let another grid reuse the header and permission
 * layout, provided it has the same three header rows in the same order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using BLE_v3_10.Profiles;
using NorleNo.Toolkit.TableView_v1;

namespace BLE_v3_10.Controls
{
    /// <summary>
    /// Rows never hold copies of the data: each row's Tag points at a field, bit, property or
    /// permission object of m_characteristic, and the handlers below cast the Tag to find out what
    /// to update.
    /// </summary>
    public class CyCharacteristicViewer : UserControl
    {
        /// <summary> Identifies area, which contains fields. </summary>
        public const int FIELD_ROW_INDEX = 0;

        /// <summary> Identifies area, which contains properties. </summary>
        public const int PROPERTY_ROW_INDEX = 1;

        /// <summary> Identifies area, which contains permissions. </summary>
        public const int PERMISSION_ROW_INDEX = 2;

        /// <summary>
        /// Reflects the characteristic which fields are currently shown.
        /// </summary>
        private CyBaseCharDescExt m_characteristic;

        /// <summary>
        /// Report map editor.
        /// </summary>
        private CyHidReportEditor m_hidReportEditor;

        /// <summary>
        /// Contains the fields grid.
        /// </summary>
        private CyTableView<CyTableViewCellSelector> m_dgvFields;

        /// <summary>
        /// Raised at the end of almost every edit path (cell change, row check, add, delete, HID
        /// editor change), whether or not a model value actually changed.
        /// </summary>
        public event EventHandler DataChanged;
        /// <summary>
        /// Raised only when a utf8s BASIC field of the characteristic whose StringID is the GAP
        /// device name string changes.
        /// </summary>
        public event EventHandler DeviceNameChanged;
        /// <summary>
        /// Raised only when an ENUM field of the characteristic whose StringID is the GAP
        /// appearance string changes.
        /// </summary>
        public event EventHandler AppearanceChanged;
        /// <summary>
        /// Forwarded unchanged from the HID report editor's own ReportUpdateRequested event.
        /// </summary>
        public event EventHandler ReportUpdateRequested;
        /// <summary>
        /// Raised through UpdatePropertyDependentDescriptors, and only for the five property types
        /// listed there.
        /// </summary>
        public event EventHandler CharPropertyChanged;

        /// <summary>
        /// Designer container; it is disposed together with the control in Dispose.
        /// </summary>
        private IContainer components;
        private SplitContainer splitContainer;
        private StatusStrip m_statusBar;
        private ToolStrip miniToolStrip;
        private ToolStripButton m_toolBtnAdd;
        private ToolStripButton m_toolBtnDelete;
        private ToolStrip m_toolStripFields;
        private CyFieldView m_fieldView;
        private ToolStripStatusLabel m_statuslblUnitsStatic;
        private ToolStripStatusLabel m_statuslblUnits;
        private ToolStripStatusLabel m_statusLabelRangeStatic;
        private ToolStripStatusLabel m_statuslblRange;

        /// <summary>
        /// Starts as true and is recomputed only when ChangeCharacteristic receives non-null
        /// parameters. It is passed to every row factory and also decides whether the add/delete
        /// toolbar is visible and whether field names can be edited.
        /// </summary>
        private bool m_customMode = true;

        /// <summary>
        /// Shows the characteristic data editor.
        /// </summary>
        public CyCharacteristicViewer()
        {
            // Must run first, because InitDgv reads m_fieldView.TableView, which only exists after
            // the designer code has created m_fieldView.
            InitializeComponent();

            InitDgv();
            InitHidReportEditor();

            // The header rows are created once for the control's lifetime. Clear only empties
            // their child rows, so the indices 0 to 2 stay valid across every characteristic
            // change.
            CreateHeaderRows(m_dgvFields);
        }

        #region Initialize

        /// <summary>
        /// Setup field table, including properties/permission.
        /// </summary>
        private void InitDgv()
        {
            // The grid belongs to the field view; this control only keeps a reference to it and
            // subscribes to its events.
            m_dgvFields = m_fieldView.TableView;
            m_dgvFields.CellBeginEdit += m_dgvFields_CellBeginEdit;
            m_dgvFields.CellEndEdit += m_dgvFields_CellEndEdit;
            m_dgvFields.CellValueChanged += m_dgvFields_CellValueChanged;

            // Row check boxes are how the read/write access and auto-update permission rows report
            // their state.
            m_dgvFields.RowCheckedChanged += m_dgvFields_RowCheckedChanged;
        }

        private void InitHidReportEditor()
        {
            // Created once and reused. SetData fills it and Clear empties it each time a
            // characteristic is shown or cleared.
            m_hidReportEditor = new CyHidReportEditor();
            m_hidReportEditor.Dock = DockStyle.Fill;

            // Changes made inside the HID editor reach this control's subscribers only through
            // these forwarding handlers.
            m_hidReportEditor.DataChanged += m_hidReportEditor_DataChanged;
            m_hidReportEditor.ReportUpdateRequested += m_hidReportEditor_ReportUpdateRequested;
        }

        #endregion

        #region Operations

        /// <summary>
        /// Updates viewer UI depending on the current characteristic.
        /// </summary>
        private void UpdateUI()
        {
            // A null characteristic empties the grid and hides the whole control instead of
            // showing empty sections.
            if (m_characteristic == null)
            {
                Clear();
                Visible = false;
                return;
            }

            Visible = true;
            CreateEditFields();
            // The add/delete field toolbar only makes sense for custom objects, so it follows
            // m_customMode.
            m_toolStripFields.Visible = m_customMode;
        }

        /// <summary>
        /// Shows fields of specified characteristic.
        /// </summary>
        public void ChangeCharacteristic(CyBaseCharDescExt characteristic, CyParameters parameters)
        {
            // Internal refreshes from the cell handler pass null parameters, so the mode chosen
            // for the characteristic is kept while its rows are rebuilt.
            if (parameters != null)
            {
                // Custom mode means a custom BLE object that is not a GAP/GATT node; standard
                // objects get fixed field layouts.
                m_customMode = CyProfileData.IsCustomBleObject(characteristic) && !CyProfileData.IsGapGattNode(characteristic);
            }
            m_characteristic = characteristic;
            UpdateUI();
        }

        /// <summary>
        /// Removes all data.
        /// </summary>
        private void Clear()
        {
            // Clears only the children of each top-level header row, so the headers themselves and
            // their indices survive.
            for (int i = 0; i < m_dgvFields.Rows.Count; i++)
            {
                m_dgvFields.Rows[i].Rows.Clear();
            }
            ClearStatus();

            // Also empties and collapses the report editor so a previous report map does not stay
            // visible for the next characteristic.
            HideHidReportEditor();
        }

        public static void CreateHeaderRows(CyTableView<CyTableViewCellSelector> dgv)
        {
            // Layout updates are suspended so adding the three rows is laid out once instead of
            // once per row.
            dgv.SuspendBoundsUpdates();

            var fieldHeader = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextFields, CyFieldBaseRow.m_headerColor);
            dgv.Rows.Add(fieldHeader);

            var propertyHeader = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextProperties, CyFieldBaseRow.m_headerColor);
            dgv.Rows.Add(propertyHeader);

            var permissionHeader = CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextPermissions, CyFieldBaseRow.m_headerColor);
            dgv.Rows.Add(permissionHeader);

            // The permissions section starts collapsed; the fields and properties sections keep
            // the expansion state that the row factory gives them.
            permissionHeader.Expanded = false;

            dgv.ResumeBoundsUpdates();
        }

        #region Creation

        /// <summary>
        /// Creates and assigns all edit fields and lists associated with characteristic.
        /// </summary>
        private void CreateEditFields()
        {
            // Detaching first stops row creation and initial cell values from firing
            // CellValueChanged and writing back into the model while the grid is being rebuilt.
            UnsubscribeFromEvents();

            // Removes the old rows and hides any old report editor before the new rows are added.
            Clear();

            m_dgvFields.SuspendBoundsUpdates();

            CreateValueFields();
            // Properties are built before permissions because CreatePermissionFields may create a
            // missing permission object from characteristic.Properties.
            CreatePropertiesFields(m_dgvFields, m_characteristic);
            CreatePermissionFields(m_dgvFields, m_characteristic);

            m_dgvFields.ResumeBoundsUpdates();

            // The splitter is reset to half the height on every rebuild, so any size the user
            // dragged it to is not kept.
            SetSplitterDistance();
            // Re-attaching only after all rows exist means that only user edits made from now on
            // reach the model.
            SubscribeToEvents();
        }

        /// <summary>
        /// Creates value editors.
        /// </summary>
        private void CreateValueFields()
        {
            // All value rows become children of the "Fields" header row.
            var fields = m_dgvFields.Rows[FIELD_ROW_INDEX];

            for (int i = 0; i < m_characteristic.FieldList.Count; i++)
            {
                var field = m_characteristic.FieldList[i];

                // Skip inactive fields
                if (!field.Active)
                {
                    continue;
                }

                // Each value type gets its own row shape. Value types not listed here produce no
                // row, so such fields stay in FieldList but are invisible.
                switch (field.ValueType)
                {
                    case CyEFieldValueType.BASIC:
                        {
                            var fieldRow = CyFieldBaseRow.CreateFieldRow(field.Name, field, m_customMode);
                            fields.Rows.Add(fieldRow);
                            // Validated right away so a value that is already stored and invalid
                            // shows its error icon as soon as the characteristic is displayed.
                            ValidateFieldCell(fieldRow.Cells[(int)CyEFieldColumn.Value]);
                        }
                        break;

                    case CyEFieldValueType.BITFIELD:
                        {
                            // A bitfield becomes a header row with one child row per bit, and each
                            // bit row's Tag is the bit object.
                            var header = CyFieldBaseRow.CreateBitfieldHeaderRow(field.Name, field, m_customMode);
                            fields.Rows.Add(header);

                            for (int k = 0; k < field.BitFieldValue.Count; k++)
                            {
                                var bit = field.BitFieldValue[k];

                                string name = bit.Name;
                                // Unnamed bits get a name from their 1-based position in the list.
                                // For example, the third entry (k = 2) with Index 5 shows as "[5]:
                                // Item 3".
                                if (string.IsNullOrEmpty(name))
                                {
                                    name = "Item " + (k + 1);
                                }
                                name = String.Format("[{0}]: {1}", bit.Index, name);

                                var bitRow = CyFieldBaseRow.CreateBitfieldRow(name, m_dgvFields.Font, bit, m_customMode);
                                header.Rows.Add(bitRow);
                            }
                        }
                        break;

                    case CyEFieldValueType.ENUM:
                        {
                            // Enum rows get the field's EnumDictionary as their choices; unlike
                            // BASIC and ARRAY rows, they are not validated here.
                            var fieldRow = CyFieldBaseRow.CreateEnumRow(field.Name, field.EnumDictionary, 
                                m_dgvFields.Font, field, m_customMode);
                            fields.Rows.Add(fieldRow);
                        }
                        break;

                    case CyEFieldValueType.ARRAY:
                        {
                            var fieldRow = CyFieldBaseRow.CreateFieldRow(field.Name, field, m_customMode);
                            fields.Rows.Add(fieldRow);

                            ValidateFieldCell(fieldRow.Cells[(int)CyEFieldColumn.Value]);

                            // Only the array field of a report map characteristic opens the HID
                            // editor. Showing it collapses the panel that holds this grid.
                            if (CyProfileData.IsReportMapCharacteristic(m_characteristic))
                            {
                                ShowHidReportEditor(field);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Creates list of properties for the specified characteristic.
        /// </summary>
        /// <param name="dgv">Data grid view to add the fields to.</param>
        /// <param name="characteristic">Characteristic which properties are to be shown.</param>
        private void CreatePropertiesFields(CyTableView<CyTableViewCellSelector> dgv, CyBaseCharDescExt characteristic)
        {
            int rowIndex;
            var propertyRow = dgv.Rows[PROPERTY_ROW_INDEX];

            for (int i = 0; i < characteristic.Properties.Count; i++)
            {
                var property = characteristic.Properties[i];
                string tooltip;
                var propertyName = property.GetName(out tooltip);
                // The property object is stored in Tag so the cell handler can set Present and
                // then resync the permissions.
                rowIndex = propertyRow.Rows.Add(CyFieldBaseRow.CreatePropertyRow(propertyName, property.Present, property.Mandatory));
                propertyRow.Rows[rowIndex].Tag = property;
            }

            var ble = CyProfileData.GetBleObjectType(m_characteristic.StringID);
            // Descriptors keep their property rows but hide the whole section, since
            // GetBleObjectType reports them as DESCRIPTOR.
            propertyRow.Visible = ble != CyEBleOblectType.DESCRIPTOR;
        }

        /// <summary>
        /// Creates permission block.
        /// </summary>
        /// <param name="dgv">Data grid view to add the permissions to.</param>
        /// <param name="characteristic">Characteristic containing permission information.</param>
        /// <param name="isReportmap">Value indicating whether characteristic is report map</param>
        public static void CreatePermissionFields(CyTableView<CyTableViewCellSelector> dgv, CyBaseCharDescExt characteristic, bool isReportmap = false)
        {
            // Static, so any grid can use it, but that grid must already have the permissions
            // header at PERMISSION_ROW_INDEX.
            var permissionRow = dgv.Rows[PERMISSION_ROW_INDEX];

            if (characteristic.Permission == null)
            {
                // A missing permission object is created from the properties and stored on the
                // characteristic, so this call changes the model.
                characteristic.Permission = new CyAttributePermission(characteristic.Properties);
            }
            var permission = characteristic.Permission;

            // The three choice dictionaries are built once and shared by the read and write
            // passes.
            var encDictionary = CyUtils.GetEnumDictionary<CyEEncryptionPermission>(ResourceGen.EnumEncryptionPermission);
            var authnDictionary = CyUtils.GetEnumDictionary<CyEAuthenticationPermission>(ResourceGen.EnumAuthenticationPermission);
            var authzDictionary = CyUtils.GetEnumDictionary<CyEAuthorizationPermission>(ResourceGen.EnumAuthorizationPermission);

            // Pass 0 builds the Read row and pass 1 the Write row. Other code depends on this
            // order: child index 0 is treated as read and index 1 as write.
            for (int i = 0; i < 2; i++)
            {
                bool read = i == 0;
                var rwText = read ? ResourceGen.TreeNodeLabelRead : ResourceGen.TreeNodeLabelWrite;

                var rwRow = CyFieldBaseRow.CreateHeaderRow(rwText, CyFieldBaseRow.m_readonlyColor);
                permissionRow.Rows.Add(rwRow);
                rwRow.ShowCheckBox = true;
                // When PermissionAccessReadonly is set, the check box is shown but the user cannot
                // toggle access.
                rwRow.CheckBoxEnabled = !characteristic.PermissionAccessReadonly;
                // A row is checked for READ_WRITE or for its own access kind. For example, WRITE
                // access leaves Read unchecked and Write checked.
                rwRow.Checked = permission.AccessPermission == CyEAccessPermission.READ_WRITE
                    || (read ? permission.AccessPermission == CyEAccessPermission.READ : permission.AccessPermission == CyEAccessPermission.WRITE);
                // The permission object is put in Tag so RowCheckedChanged recognises the row and
                // knows which object to update.
                rwRow.Tag = characteristic.Permission;

                // The delegate lets report maps use the HID variant of the permission row without
                // repeating the argument list; the same swap is done for each of the three
                // permission kinds.
                CyCreatePermissionRowDelegate<CyEEncryptionPermission> create = CyFieldBaseRow.CreatePermissionRow;
                if (isReportmap)
                {
                    create = CyHidBaseRow.CreatePermissionRow;
                }
                // The child order encryption, authentication, authorization matters:
                // OnPermissionCellValueChanged compares each row's index with the
                // CyEPermissionGroup values.
                int index = rwRow.Rows.Add(create(ResourceGen.CellTextEncryption, read ? permission.EncryptionPermissionRead : permission.EncryptionPermissionWrite,
                    encDictionary, true));
                rwRow.Rows[index].Tag = characteristic.Permission;

                CyCreatePermissionRowDelegate<CyEAuthenticationPermission> createAuthn = CyFieldBaseRow.CreatePermissionRow;
                if (isReportmap)
                {
                    createAuthn = CyHidBaseRow.CreatePermissionRow;
                }
                index = rwRow.Rows.Add(createAuthn(ResourceGen.CellTextAuthentication, read ? permission.AuthenticationPermissionRead : permission.AuthenticationPermissionWrite,
                    authnDictionary, true));
                rwRow.Rows[index].Tag = characteristic.Permission;

                CyCreatePermissionRowDelegate<CyEAuthorizationPermission> createAuthz = CyFieldBaseRow.CreatePermissionRow;
                if (isReportmap)
                {
                    createAuthz = CyHidBaseRow.CreatePermissionRow;
                }
                index = rwRow.Rows.Add(createAuthz(ResourceGen.CellTextAuthorization, read ? permission.AuthorizationPermissionRead : permission.AuthorizationPermissionWrite,
                    authzDictionary, true));
                rwRow.Rows[index].Tag = characteristic.Permission;

                // The auto-update row is a check-box header row under Read or Write; its toggle is
                // handled in RowCheckedChanged by looking at which row it belongs to.
                index = rwRow.Rows.Add(CyFieldBaseRow.CreateHeaderRow(ResourceGen.CellTextPermissionAutoUpdate, CyFieldBaseRow.m_readonlyColor));
                rwRow.Rows[index].ShowCheckBox = true;
                // The read auto-sync default depends on whether the object is a GAP/GATT node and
                // whether it is a descriptor; the write default takes no such inputs.
                rwRow.Rows[index].Checked = read ? permission.GetAutoSyncReadValue(CyProfileData.IsGapGattNode(characteristic), CyProfileData.GetBleObjectType(characteristic.StringID) == CyEBleOblectType.DESCRIPTOR)
                    : permission.GetAutoSyncWriteValue();
                rwRow.Rows[index].Tag = characteristic.Permission;

                // A read or write row is expanded only while it is checked, so unchecked access
                // hides its detail rows.
                rwRow.Expanded = rwRow.Checked;
            }
        }

        /// <summary>
        /// Update without restore current permissions settings.
        /// </summary>
        /// <param name="dgv">Data grid view to update the permissions.</param>
        /// <param name="characteristic">Characteristic containing properties information.</param>
        public static void UpdatePermissionByProperty(CyTableView<CyTableViewCellSelector> dgv, CyBaseCharDescExt characteristic)
        {
            // In some cases isn't create item Permission
            if (dgv.Rows.Count < PERMISSION_ROW_INDEX + 1)
                return;

            // Assumes the Read and Write rows already exist as children 0 and 1, as built by
            // CreatePermissionFields.
            var permissionRow = dgv.Rows[PERMISSION_ROW_INDEX];

            if (characteristic.Permission == null)
            {
                characteristic.Permission = new CyAttributePermission(characteristic.Properties);
            }            
            // Permissions are first brought in line with the changed properties, so the access
            // value read below reflects the new property set.
            characteristic.SynchronizePermissionVsProperties();

            var permission = characteristic.Permission;

            // Only the check and expand state of the Read and Write rows is refreshed; the
            // encryption, authentication and authorization rows are not rebuilt, so their shown
            // values stay as they were.
            for (int i = 0; i < 2; i++)
            {
                bool read = i == 0;

                var rwRow = permissionRow.Rows[i];
                rwRow.Checked = permission.AccessPermission == CyEAccessPermission.READ_WRITE
                    || (read ? permission.AccessPermission == CyEAccessPermission.READ : permission.AccessPermission == CyEAccessPermission.WRITE);
                rwRow.Expanded = rwRow.Checked;
            }
        }

        #endregion

        /// <summary>
        /// Shows HID report editor
        /// </summary>
        /// <param name="field">Field of the taken characteristic</param>
        private void ShowHidReportEditor(CyFieldExt field)
        {
            // The report editor takes the first panel and the second panel, which holds the field
            // grid and toolbar, is collapsed.
            splitContainer.Panel1Collapsed = false;
            splitContainer.Panel2Collapsed = true;

            // The editor is given both the array field and its characteristic before it is placed
            // into the panel.
            m_hidReportEditor.SetData(field, m_characteristic);
            splitContainer.Panel1.Controls.Add(m_hidReportEditor);
        }

        /// <summary>
        /// Hides HID report editor
        /// </summary>
        private void HideHidReportEditor()
        {
            splitContainer.Panel1Collapsed = false;
            splitContainer.Panel1Collapsed = true;

            // Clearing drops the editor's data so nothing from the previous report map is kept.
            m_hidReportEditor.Clear();
        }

        /// <summary>
        /// Add new field.
        /// </summary>
        private void AddNewField()
        {
            // A new field is added with its default values and is not validated here; its error
            // icon appears only after a later edit.
            var newField = new CyFieldExt();

            // The model list and the grid are updated together, so the new row's position under
            // "Fields" matches the end of FieldList.
            m_characteristic.FieldList.Add(newField);
            var newRow = CyFieldBaseRow.CreateFieldRow(newField.Name, newField, m_customMode);
            m_dgvFields.Rows[FIELD_ROW_INDEX].Rows.Add(newRow);

            // Notify about changes
            OnDataChanged();
        }

        /// <summary>
        /// Delete selected field.
        /// </summary>
        private void DeleteField()
        {
            // Only a selected row whose Tag is a field is deleted; bit, property and permission
            // rows are ignored. DataChanged is raised in every case, even when nothing was
            // removed.
            if (m_dgvFields.Selection.SelectedItem != null)
            {
                var row = m_dgvFields.Selection.SelectedItem.OwningRow;

                if (row.Tag is CyFieldExt)
                {
                    m_characteristic.FieldList.Remove((CyFieldExt)row.Tag);
                    m_dgvFields.Rows[FIELD_ROW_INDEX].Rows.Remove(row);
                }
            }

            // Notify about changes
            OnDataChanged();
        }

        /// <summary>
        /// Sets the splitter to default ratio.
        /// </summary>
        private void SetSplitterDistance()
        {
            // For example, a 400-pixel-high container puts the splitter at 200.
            splitContainer.SplitterDistance = splitContainer.Height / 2;
        }

        /// <summary>
        /// Unsubscribes from events.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            // Paired with SubscribeToEvents around CreateEditFields, so rebuilding rows cannot
            // write back into the model.
            m_dgvFields.CellValueChanged -= m_dgvFields_CellValueChanged;
        }

        /// <summary>
        /// Subscribes to events.
        /// </summary>
        private void SubscribeToEvents()
        {
            m_dgvFields.CellValueChanged += m_dgvFields_CellValueChanged;
        }

        /// <summary>
        /// Raises DataChanged event.
        /// </summary>
        private void OnDataChanged()
        {
            // The check avoids a NullReferenceException when no one has subscribed; the other
            // On... raisers below use the same pattern.
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises DeviceNameChanged event.
        /// </summary>
        private void OnDeviceNameChanged()
        {
            if (DeviceNameChanged != null)
            {
                DeviceNameChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises AppearanceChanged event.
        /// </summary>
        private void OnAppearanceChanged()
        {
            if (AppearanceChanged != null)
            {
                AppearanceChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises ReportUpdateRequested event.
        /// </summary>
        private void OnReportUpdateRequested()
        {
            if (ReportUpdateRequested != null)
            {
                ReportUpdateRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises CharPropertyChanged event.
        /// </summary>
        private void OnCharPropertyChanged()
        {
            if (CharPropertyChanged != null)
            {
                CharPropertyChanged(this, EventArgs.Empty);
            }
        }

        #region Status, Validation, Format

        /// <summary>
        /// Changes status information to display specified field information.
        /// </summary>
        /// <param name="field">Field providing the information.</param>
        private void SetFieldStatus(CyFieldExt field)
        {
            // The texts are set first; each label pair is then shown only when its text is not
            // empty.
            m_statuslblUnits.Text = GetFieldUnitsString(field);
            m_statuslblRange.Text = GetFieldRangeString(field);

            var areUnitsAvail = !String.IsNullOrEmpty(m_statuslblUnits.Text);
            var isRangeAvail = !String.IsNullOrEmpty(m_statuslblRange.Text);

            m_statuslblUnitsStatic.Visible = areUnitsAvail;
            m_statuslblUnits.Visible = areUnitsAvail;

            m_statusLabelRangeStatic.Visible = isRangeAvail;
            m_statuslblRange.Visible = isRangeAvail;
        }

        /// <summary>
        /// Clears the status bar panel.
        /// </summary>
        private void ClearStatus()
        {
            // Hides both the captions and the values so the status bar is blank outside a value
            // edit.
            m_statuslblUnitsStatic.Visible = false;
            m_statuslblUnits.Visible = false;
            m_statusLabelRangeStatic.Visible = false;
            m_statuslblRange.Visible = false;
        }

        /// <summary>
        /// Returns string with field's range information.
        /// </summary>
        /// <param name="field">Field providing the information.</param>
        private string GetFieldRangeString(CyFieldExt field)
        {
            string rangeString = "";

            // Only BASIC fields with a declared range get text. For example, Minimum 0 and Maximum
            // 255 give "0 to 255"; any other field gives an empty string, which hides the range
            // labels.
            if (field.Range != null && field.Range.IsDeclared && field.ValueType == CyEFieldValueType.BASIC)
            {
                rangeString = String.Format("{0} to {1}", field.Range.Minimum, field.Range.Maximum);
            }

            return rangeString;
        }

        /// <summary>
        /// Returns string with field's units information.
        /// </summary>
        /// <param name="field">Field providing the information.</param>
        private string GetFieldUnitsString(CyFieldExt field)
        {
            string unitsString = "";

            if (field.Unit != CyEUnitUri.Unitless)
            {
                // Turns the enum member name into display text by replacing underscores with
                // spaces, e.g. a member A_B shows as "A B"; unitless fields return an empty
                // string, which hides the units labels.
                unitsString = field.Unit.ToString().Replace("_", " ").Trim();
            }

            return unitsString;
        }

        /// <summary>
        /// Validates contents of numeric field.
        /// </summary>
        /// <param name="cell">Cell containing the values.</param>
        private void ValidateFieldCell(CyTableViewCell cell)
        {
            // Only field rows are checked. The error is shown on the field-name cell with a
            // top-left icon, not on the cell that was edited.
            if (cell.OwningRow.Tag is CyFieldExt)
            {
                var cellType = cell.OwningRow.Cells[(int)CyEFieldColumn.FieldName];
                cellType.ErrorIconAlignment = CyErrorIconAlignment.TopLeft;

                var parentRow = (CyFieldExt)cell.OwningRow.Tag;

                // The whole field object is validated, not the cell text, so length and format
                // changes also affect the result.
                CyCustErr err = CyUtils.ValidateFieldValue(parentRow);

                // An empty ErrorText clears any earlier error icon on that cell.
                if (err.IsOK)
                {
                    cellType.ErrorText = "";
                }
                else
                {
                    cellType.ErrorText = FormatFieldFormatError(parentRow.Name, err);
                }
            }
        }

        private string FormatFieldFormatError(string fieldName, CyCustErr err)
        {
            // For example, a field named Temp gives "Field Temp: " followed by the validation
            // message.
            return "Field " + fieldName + ": " + err.Message;
        }
        private string FormatFieldFormatError(string fieldName)
        {
            // Used when the typed text cannot be parsed at all; it wraps the generic wrong-format
            // resource message.
            return FormatFieldFormatError(fieldName, new CyCustErr(ResourceGen.ErrorWrongValueFormat));
        }

        #endregion

        /// <summary>
        /// Notification about data change for descriptors, dependent on some characteristic properties.
        /// </summary>
        /// <param name="property">Characteristic's property.</param>
        private void UpdatePropertyDependentDescriptors(CyCharacteristicPropertyExt property)
        {
            // Only these five property types raise CharPropertyChanged; changes to any other
            // property type only resync permissions and raise DataChanged.
            if (property.PropertyType == CyECharacteristicProperties.NOTIFY ||
                property.PropertyType == CyECharacteristicProperties.INDICATE ||
                property.PropertyType == CyECharacteristicProperties.BROADCAST ||
                property.PropertyType == CyECharacteristicProperties.WRITABLE_AUXILIARIES ||
                property.PropertyType == CyECharacteristicProperties.RELIABLE_WRITE)
            {
                OnCharPropertyChanged();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Called when value in the grid is edited.
        /// </summary>
        private void m_dgvFields_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            // Dispatches on the Tag type and column index. Field and bit rows are handled in the
            // first chain, property and permission rows in a separate if, and DataChanged is
            // raised at the end in every case.
            var cell = e.Cell;
            var row = cell.OwningRow;

            if (row.Tag is CyFieldExt)
            {
                var field = (CyFieldExt)row.Tag;

                // This is the "value changed"
                if (cell.ColumnIndex == (int)CyEFieldColumn.Value)
                {
                    if (field.ValueType == CyEFieldValueType.BASIC)
                    {
                        // For BASIC fields the text is stored as given; whether it is valid is
                        // only shown by ValidateFieldCell and does not block storing it.
                        field.GeneralValue = CyUtils.GetCellValueString(cell);
                        if (field.DataFormat == CyEFormats.utf8s)
                        {
                            // For utf8s the length column follows the character count, capped at
                            // 512. For example, a 600-character string sets the length to 512.
                            row.Cells[(int)CyEFieldColumn.Length].Value = Math.Min((decimal)field.GeneralValue.Length, 512m);
                            if (m_characteristic.StringID == "org.bluetooth.characteristic.gap.device_name")
                            {
                                OnDeviceNameChanged();
                            }
                        }

                        ValidateFieldCell(cell);
                    }
                    else if (field.ValueType == CyEFieldValueType.ENUM)
                    {
                        // The selected enum key is stored as an int. The StringID comparisons
                        // below decide which extra reaction follows.
                        field.EnumValue = CyUtils.GetCellValueEnum<int>((CyTableViewComboBoxCell)cell);
                        // For a report reference descriptor, the parent is cast to
                        // CyCharacteristicExt and its properties are refilled instead.
                        if (m_characteristic.StringID == "org.bluetooth.characteristic.gap.appearance")
                        {
                            OnAppearanceChanged();
                        }
                        else if (m_characteristic.StringID == "org.bluetooth.descriptor.report_reference")
                        {
                            ((CyCharacteristicExt)m_characteristic.Parent).FillProperties();
                        }

                        // Changing the first field of a conditional characteristic can change
                        // which fields are active, so dynamic settings are applied and the whole
                        // grid is rebuilt. Passing null keeps the current custom mode, and the
                        // edited row is replaced in the process.
                        if (CyProfileData.IsConditionalCharacteristic(m_characteristic.StringID) &&
                            m_characteristic.FieldList.IndexOf(field) == 0)
                        {
                            m_characteristic.ApplyDynamicSpecificSettings();
                            ChangeCharacteristic(m_characteristic, null);
                        }
                    }
                    else if (field.ValueType == CyEFieldValueType.ARRAY)
                    {
                        field.GeneralValue = CyUtils.GetCellValueString(cell);

                        List<byte> resultList;
                        // The text is split into elements sized by the data format. On failure
                        // GeneralValue keeps the new text, but ArrayValue and the length cell keep
                        // their old values.
                        var err = CyUtils.ConvertStringArrayToByteList(field.GeneralValue, CyUtils.GetNumBytesInType(field.DataFormat), out resultList);
                        if (err.IsOK)
                        {
                            field.ArrayValue = resultList;
                            row.Cells[(int)CyEFieldColumn.Length].Value = (decimal) resultList.Count;
                        }

                        ValidateFieldCell(cell);
                    }
                }
                        // This is length cell
                else if (cell.ColumnIndex == (int)CyEFieldColumn.Length)
                {
                    // The length is validated as a uint16, so text such as "70000" or "abc" gets
                    // the wrong-format error on the length cell.
                    var newLengthText = CyUtils.GetCellValueString(cell);

                    CyCustErr err = CyUtils.ValidateFieldValue(newLengthText, CyEFormats.uint16);
                    if (err == CyCustErr.OK)
                    {
                        cell.ErrorText = "";

                        // Empty text passes validation but leaves ByteLength unchanged.
                        if (!String.IsNullOrEmpty(newLengthText))
                        {
                            field.ByteLength = Convert.ToInt32(cell.Value);
                        }

                        // The value cell is re-validated because a new byte length can make the
                        // existing value valid or invalid.
                        ValidateFieldCell(row.Cells[(int)CyEFieldColumn.Value]);
                    }
                    else
                    {
                        cell.ErrorText = FormatFieldFormatError(field.Name);
                    }
                }
                else if (cell.ColumnIndex == (int)CyEFieldColumn.Type)
                {
                    if (cell is CyTableViewComboBoxCell)
                    {
                        // A type change rebuilds the field row for the new format and inserts it
                        // at the old index before removing the old row, so the field keeps its
                        // place.
                        var format = CyUtils.GetCellValueEnum<CyEFormats>((CyTableViewComboBoxCell)cell);
                        field.ChangeDataFormat(format);

                        var newRow = CyFieldBaseRow.CreateFieldRow(field.Name, field, m_customMode);
                        row.ParentRow.Rows.Insert(row.Index, newRow);
                        row.ParentRow.Rows.Remove(row);

                        var e2 = new CyTableViewCellEventArgs(newRow.Cells[(int)CyEFieldColumn.Value]);
                        // The handler is called again on the new row's value cell so the stored
                        // value is reparsed, and its length and validation updated, under the new
                        // format.
                        m_dgvFields_CellValueChanged(m_dgvFields, e2);
                    }
                }
                // Custom field name changed
                else if (m_customMode && cell.ColumnIndex == (int)CyEFieldColumn.FieldName)
                {
                    // Field names are editable only in custom mode; in other modes edits to this
                    // column are ignored.
                    field.Name = CyUtils.GetCellValueString(cell);
                }
            }
                    // Bitfield value changed
            else if (row.Tag is CyBitExt && cell.ColumnIndex == (int)CyEFieldColumn.Value)
            {
                var bit = (CyBitExt)row.Tag;
                // A bit row stores its selected value; for conditional characteristics this can
                // change which fields apply, so the grid is rebuilt as for enums.
                bit.Value = CyUtils.GetCellValueEnum<int>((CyTableViewComboBoxCell)cell);

                if (CyProfileData.IsConditionalCharacteristic(m_characteristic.StringID))
                {
                    m_characteristic.ApplyDynamicSpecificSettings();
                    ChangeCharacteristic(m_characteristic, null);
                }
            }

            // Property and permission rows are checked in a separate if, so these cases are not
            // skipped by the field and bit branches above.
            if (row.Tag is CyCharacteristicPropertyExt && cell.ColumnIndex == (int)CyEFieldColumn.Value)
            {
                var property = (CyCharacteristicPropertyExt)row.Tag;
                // Toggling a property resyncs the permission rows right away, then may notify
                // listeners that depend on the property.
                property.Present = CyUtils.GetCellValueBool((CyTableViewCheckBoxCell)cell);

                UpdatePermissionByProperty(m_dgvFields, m_characteristic);
                UpdatePropertyDependentDescriptors(property);
            }
            else if (row.Tag is CyAttributePermission && cell.ColumnIndex == (int)CyEFieldColumn.Value)
            {
                OnPermissionCellValueChanged((CyTableViewComboBoxCell) cell, row);
            }

            // Notify about changes
            OnDataChanged();
        }

        /// <summary>
        /// Static and public so other grids with the same permission layout can reuse it. The Read
        /// or Write parent is told apart by its child index 0 or 1 under the permissions header.
        /// </summary>
        public static void OnPermissionCellValueChanged(CyTableViewComboBoxCell cell, CyTableViewRow row)
        {
            var permissions = (CyAttributePermission) row.Tag;
            var read = row.ParentRow.Index == 0;
            var index = row.Index;

            // The row index selects the permission kind; a row index matching none of the three
            // cases changes nothing.
            switch (index)
            {
                case (int)CyEPermissionGroup.EncryptionPermission:
                    var encPermission = CyUtils.GetCellValueEnum<CyEEncryptionPermission>(cell);
                    if (read)
                    {
                        permissions.EncryptionPermissionRead = encPermission;
                    }
                    else
                    {
                        permissions.EncryptionPermissionWrite = encPermission;
                    }
                    break;
                case (int)CyEPermissionGroup.AuthenticationPermission:
                    var authnPermission = CyUtils.GetCellValueEnum<CyEAuthenticationPermission>(cell);
                    if (read)
                    {
                        permissions.AuthenticationPermissionRead = authnPermission;
                    }
                    else
                    {
                        permissions.AuthenticationPermissionWrite = authnPermission;
                    }
                    break;
                case (int)CyEPermissionGroup.AuthorizationPermission:
                    var authzPermission = CyUtils.GetCellValueEnum<CyEAuthorizationPermission>(cell);
                    if (read)
                    {
                        permissions.AuthorizationPermissionRead = authzPermission;
                    }
                    else
                    {
                        permissions.AuthorizationPermissionWrite = authzPermission;
                    }
                    break;
            }
        }

        private void m_dgvFields_RowCheckedChanged(object sender, CyTableViewRowEventArgs e)
        {
            // Every checked row expands and every unchecked row collapses, whatever it stands for.
            e.Row.Expanded = e.Row.Checked;

            if (e.Row.Tag is CyAttributePermission)
            {
                var permission = (CyAttributePermission)e.Row.Tag;

                // For the top-level Read and Write rows, access is derived from both check boxes.
                // Read off and Write on gives WRITE, and both off falls through to READ.
                if (e.Row.ParentRow == m_dgvFields.Rows[PERMISSION_ROW_INDEX])
                {
                    if (m_dgvFields.Rows[PERMISSION_ROW_INDEX].Rows[0].Checked &&
                        m_dgvFields.Rows[PERMISSION_ROW_INDEX].Rows[1].Checked)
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
                else if (e.Row.ParentRow == m_dgvFields.Rows[PERMISSION_ROW_INDEX].Rows[0])
                {
                    // A checked row under Read is the read auto-update option; one under Write is
                    // the write auto-update option.
                    permission.AutoSyncRead = e.Row.Checked ? CyEAutoSyncPermission.YES : CyEAutoSyncPermission.NO;
                }
                else if (e.Row.ParentRow == m_dgvFields.Rows[PERMISSION_ROW_INDEX].Rows[1])
                {
                    permission.AutoSyncWrite = e.Row.Checked ? CyEAutoSyncPermission.YES : CyEAutoSyncPermission.NO;
                }
            }

            // Notify about changes
            OnDataChanged();
        }

        /// <summary>
        /// Notification on HID report editor change
        /// </summary>
        private void m_hidReportEditor_DataChanged(object sender, EventArgs e)
        {
            // Notify about changes
            OnDataChanged();
        }

        /// <summary>
        /// It requested report map update on HID report editor change
        /// </summary>
        private void m_hidReportEditor_ReportUpdateRequested(object sender, EventArgs e)
        {
            // Passed straight to this control's subscribers; the report map itself is not touched
            // here.
            OnReportUpdateRequested();
        }

        /// <summary>
        /// Add new field.
        /// </summary>
        private void m_btnAddField_Click(object sender, EventArgs e)
        {
            AddNewField();
        }

        /// <summary>
        /// Delete field.
        /// </summary>
        private void m_btnDeleteField_Click(object sender, EventArgs e)
        {
            DeleteField();
        }

        /// <summary>
        /// A field value is about to be edited; shows its units and range.
        /// </summary>
        private void m_dgvFields_CellBeginEdit(object sender, CyTableViewCancelableCellEventArgs e)
        {
            // Units and range are shown only while a field's value cell is being edited; bit,
            // property and permission rows leave the status bar as it is.
            if (e.Cell.ColumnIndex == (int)CyEFieldColumn.Value)
            {
                var row = e.Cell.OwningRow;
                var field = row.Tag as CyFieldExt;

                if (field != null)
                {
                    SetFieldStatus(field);
                }
            }
        }

        /// <summary>
        /// Cell editing is completed.
        /// </summary>
        private void m_dgvFields_CellEndEdit(object sender, CyTableViewCellEventArgs e)
        {
            // The status bar is cleared after every edit, whichever cell was edited.
            ClearStatus();
        }

        /// <summary>
        /// Cleans used objects as part of garbage collection process.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The grid belongs to the field view, so this control's handlers are detached
            // explicitly. The report editor is created outside the designer code, so it is
            // disposed here as well.
            if (disposing)
            {
                m_dgvFields.CellValueChanged -= m_dgvFields_CellValueChanged;
                m_dgvFields.RowCheckedChanged -= m_dgvFields_RowCheckedChanged;
                m_dgvFields.CellBeginEdit -= m_dgvFields_CellBeginEdit;
                m_dgvFields.CellEndEdit -= m_dgvFields_CellEndEdit;

                m_hidReportEditor.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: the first split panel starts collapsed and the second, fixed panel
        /// holds the field view and its toolbar, with the status bar below the split container.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyCharacteristicViewer));
            this.splitContainer = new SplitContainer();
            this.m_fieldView = new CyFieldView();
            this.m_toolStripFields = new ToolStrip();
            this.m_toolBtnAdd = new ToolStripButton();
            this.m_toolBtnDelete = new ToolStripButton();
            this.m_statusBar = new StatusStrip();
            this.m_statuslblUnitsStatic = new ToolStripStatusLabel();
            this.m_statuslblUnits = new ToolStripStatusLabel();
            this.m_statusLabelRangeStatic = new ToolStripStatusLabel();
            this.m_statuslblRange = new ToolStripStatusLabel();
            this.miniToolStrip = new ToolStrip();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.m_toolStripFields.SuspendLayout();
            this.m_statusBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.FixedPanel = FixedPanel.Panel2;
            this.splitContainer.Name = "splitContainer";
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
            this.m_toolStripFields.GripStyle = ToolStripGripStyle.Hidden;
            this.m_toolStripFields.Items.AddRange(new ToolStripItem[] {
                this.m_toolBtnAdd,
                this.m_toolBtnDelete});
            resources.ApplyResources(this.m_toolStripFields, "m_toolStripFields");
            this.m_toolStripFields.Name = "m_toolStripFields";
            // 
            // m_toolBtnAdd
            // 
            this.m_toolBtnAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolBtnAdd.Image = ResourceGen.Add;
            resources.ApplyResources(this.m_toolBtnAdd, "m_toolBtnAdd");
            this.m_toolBtnAdd.Name = "m_toolBtnAdd";
            this.m_toolBtnAdd.Click += new EventHandler(this.m_btnAddField_Click);
            // 
            // m_toolBtnDelete
            // 
            this.m_toolBtnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolBtnDelete.Image = ResourceGen.Delete;
            resources.ApplyResources(this.m_toolBtnDelete, "m_toolBtnDelete");
            this.m_toolBtnDelete.Name = "m_toolBtnDelete";
            this.m_toolBtnDelete.Click += new EventHandler(this.m_btnDeleteField_Click);
            // 
            // m_statusBar
            // 
            resources.ApplyResources(this.m_statusBar, "m_statusBar");
            this.m_statusBar.Items.AddRange(new ToolStripItem[] {
                this.m_statuslblUnitsStatic,
                this.m_statuslblUnits,
                this.m_statusLabelRangeStatic,
                this.m_statuslblRange});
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
            // m_statusLabelRangeStatic
            // 
            this.m_statusLabelRangeStatic.BorderSides = ToolStripStatusLabelBorderSides.Left;
            resources.ApplyResources(this.m_statusLabelRangeStatic, "m_statusLabelRangeStatic");
            this.m_statusLabelRangeStatic.Name = "m_statusLabelRangeStatic";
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
            this.miniToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.miniToolStrip.Name = "miniToolStrip";
            // 
            // CyCharacteristicViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.m_statusBar);
            this.Name = "CyCharacteristicViewer";
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.m_toolStripFields.ResumeLayout(false);
            this.m_toolStripFields.PerformLayout();
            this.m_statusBar.ResumeLayout(false);
            this.m_statusBar.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Matches the signature of both the standard and the HID permission-row factories, so
        /// CreatePermissionFields can switch between them per permission type.
        /// </summary>
        private delegate CyTableViewRow CyCreatePermissionRowDelegate<T>(string displayName, T value,
                                                                         Dictionary<T, string> items, bool editable);

        #endregion
    }
}
