/*
 * Edits the widget list in a grid, alongside a CSD tuning-mode selector, a scan-order info panel
 * and a sensor resource summary. Grid row i shows widget i of m_widgets. The extra placeholder row
 * at NewRowIndex is where a widget type is chosen to create a new widget. UpdateUI rebuilds
 * everything from m_settings and m_widgets. After that, cell edits go through CellValueChanged
 * into the widget objects, and moves go through the grid's RowIndexChanged into m_widgets.
 * m_parameters carries change events both ways: the tab raises layout and tuning-mode changes, and
 * its handlers refresh only the affected columns or panels.
 */
using CapSense_P4_v3_0.Controls;
using NorleNo.Extensions.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Tabs
{
    public partial class CyBasicTab : CyTabWrapper
    {
        #region Constructor

        /// <summary>
        /// The steps run in a fixed order. InitializeComponent creates the controls, the
        /// tuning-mode combo is filled, and only then is the placeholder row prepared. The
        /// parameter subscriptions made here are removed again in Dispose.
        /// </summary>
        public CyBasicTab(CyParameters parameters)
            : base(parameters, "Basic", ResourceGen.BasicTabDisplayName)
        {
            InitializeComponent();
            foreach (CyECsdTuningMode mode in CyFormat.GetCsdTuningModes())
            {
                m_cbCsdTuningMode.Items.Add(mode);
            }
            InitializeDgvRowPlaceholder();
            // Places the widget toolbar 2 pixels above the combo box top, so the two sit on one
            // line in the top panel.
            m_tsWidgetButtons.Top = m_cbCsdTuningMode.Top - 2;

            m_panelScanOrderInfo.Image = ResourceGen.InfoIcon;
            m_panelScanOrderInfo.LabelText = ResourceGen.ScanOrderInfo;
            m_tsWidgetButtons.Renderer = new JalvaLortripSystemRenderer();
            m_tsSensorsResources.Renderer = new JalvaLortripSystemRenderer();

            m_cbCsdTuningMode.Format += m_cbCsdTuningMode_Format;
            m_colSensingMode.Format += m_colSensingMode_Format;
            m_colFingerCap.Format += m_colFingerCap_Format;

            m_parameters.CsdTuningModeChanged += m_parameters_CsdTuningModeChanged;
            m_parameters.CsdShieldPinCountChanged += m_parameters_CsdShieldPinCountChanged;
            m_parameters.SlotLayoutChanged += m_parameters_SlotLayoutChanged;
            m_parameters.WidgetLayoutChanged += m_parameters_WidgetLayoutChanged;
            m_parameters.PinLayoutChanged += m_parameters_PinLayoutChanged;
            m_parameters.AvailablePinCountChanged += m_parameters_AvailablePinCountChanged;
            m_parameters.HelpLoaded += m_parameters_HelpLoaded;
        }

        #endregion

        #region Main generic methods

        /// <summary>
        /// Assigning SelectedItem raises SelectedIndexChanged when the selection differs. That
        /// writes the mode back into settings and raises OnCsdTuningModeChanged, which refreshes
        /// the finger capacitance values before the widget list is rebuilt below.
        /// </summary>
        public override void UpdateUI()
        {
            m_cbCsdTuningMode.SelectedItem = m_settings.CsdTuningMode;
            UpdateCsdTuningEnabledState();

            UpdateWidgetList();
            UpdateScanOrderInfoPanel();
            UpdateSensorResources();
        }

        #endregion

        #region Methods of CSD tuning mode

        /// <summary>
        /// The selector and its label are enabled only while the settings report at least one CSD
        /// widget. WidgetLayoutChanged re-runs this check after widgets are added, deleted or
        /// changed.
        /// </summary>
        private void UpdateCsdTuningEnabledState()
        {
            bool isEnabled = m_settings.HasCsdWidgets;
            m_cbCsdTuningMode.Enabled = isEnabled;
            m_lblCsdTuningMode.Enabled = isEnabled;
        }

        private void m_cbCsdTuningMode_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyFormat.CsdTuningModeFormat((CyECsdTuningMode)e.ListItem);
        }

        /// <summary>
        /// Stores the chosen mode and announces it. The tab's own CsdTuningModeChanged handler then
        /// recomputes finger capacitance for every widget and redraws that column.
        /// </summary>
        private void m_cbCsdTuningMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_settings.CsdTuningMode = (CyECsdTuningMode)m_cbCsdTuningMode.SelectedItem;
            m_parameters.OnCsdTuningModeChanged();
        }

        #endregion

        #region Methods of widget list

        /// <summary>
        /// The pending edit is cancelled before clearing, so an editor value from the old rows is
        /// not committed into the rebuilt ones. Rows are then re-created one per widget in
        /// collection order, keeping row index equal to widget index. Passing -1 at the end
        /// disables the move and delete buttons until a row is entered.
        /// </summary>
        private void UpdateWidgetList()
        {
            m_dgvWidgetList.CancelEdit();
            m_dgvWidgetList.SuspendEdit();
            m_dgvWidgetList.Rows.Clear();

            for (int i = 0; i < m_widgets.Count; i++)
            {
                m_dgvWidgetList.AddNewRow();
                ApplyWidgetToRow(i);
            }

            InitializeDgvRowPlaceholder();

            m_dgvWidgetList.ResumeEdit();
            UpdateWidgetButtonsEnabledState(-1);
        }

        /// <summary>
        /// Out-of-range indexes are ignored. CellValueChanged and CellEnter are detached while the
        /// cells are written, so filling a row does not feed back into the widget model or move the
        /// selection. They are reattached afterwards.
        /// </summary>
        private void ApplyWidgetToRow(int rowIndex)
        {
            if ((rowIndex >= 0) && (rowIndex < m_widgets.Count))
            {
                m_dgvWidgetList.CellValueChanged -= m_dgvWidgetList_CellValueChanged;
                m_dgvWidgetList.CellEnter -= m_dgvWidgetList_CellEnter;

                UpdateWidgetTypeCell(rowIndex);
                UpdateWidgetNameCell(rowIndex);
                UpdateSensingModeCell(rowIndex, true, true);
                UpdateRowCountCell(rowIndex);
                UpdateRowLabelCell(rowIndex);
                UpdateColumnCountCell(rowIndex);
                UpdateColumnLabelCell(rowIndex);
                UpdateFingerCapCell(rowIndex);

                m_dgvWidgetList.CellEnter += m_dgvWidgetList_CellEnter;
                m_dgvWidgetList.CellValueChanged += m_dgvWidgetList_CellValueChanged;
            }
        }

        /// <summary>
        /// Commits a dirty cell at once, so combo-box changes reach CellValueChanged without
        /// leaving the cell. The row count, column count and finger capacitance columns are
        /// excluded, so their edits commit through the grid's normal end-of-edit path rather than
        /// on every change.
        /// </summary>
        private void CommitCellEdit()
        {
            DataGridViewCell cell = m_dgvWidgetList.CurrentCell;
            if ((cell != null) && m_dgvWidgetList.IsCurrentCellDirty)
            {
                if ((cell.ColumnIndex != m_colColumnCount.Index) &&
                    (cell.ColumnIndex != m_colRowCount.Index) &&
                    (cell.ColumnIndex != m_colFingerCap.Index))
                {
                    m_dgvWidgetList.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// The check runs against the grid row count, not m_widgets.Count. A row the user has just
        /// added from the placeholder, before a widget type makes it a widget, therefore still
        /// passes.
        /// </summary>
        private bool IsWidgetRow(int rowIndex)
        {
            // Widget count is less DGV row count by 1 to 2 due one or two rows for
            // adding new widgets

            return (rowIndex >= 0) &&
                   (rowIndex < m_dgvWidgetList.RowCount) &&
                   (rowIndex != m_dgvWidgetList.NewRowIndex);
        }

        private bool IsWidgetColumn(int columnIndex)
        {
            return (columnIndex >= 0) && (columnIndex < m_dgvWidgetList.Columns.Count);
        }

        /// <summary>
        /// Every cell of the placeholder row is made read-only except the widget type cell. That
        /// cell is also read-only when the collection refuses new widgets. Its value is reset to
        /// None so the drop-down starts with no type chosen.
        /// </summary>
        private void InitializeDgvRowPlaceholder()
        {
            DataGridViewRow lastRow = m_dgvWidgetList.Rows[m_dgvWidgetList.NewRowIndex];
            for (int i = 0; i < lastRow.Cells.Count; i++)
            {
                bool readOnly = ((i != m_colWidgetType.Index) || (!m_widgets.IsNewWidgetAllowed()));
                lastRow.Cells[i].SetReadonly(readOnly);
            }
            lastRow.Cells[m_colWidgetType.Index].Value = CyEWidgetType.None;
        }

        /// <summary>
        /// Filters the widget type's modes against the settings. CSX is dropped when Csd2xEnable is
        /// set or when the tool reports no CSX support, and CSD is dropped when Csx2xEnable is set.
        /// For example, a type that supports CSD and CSX, with Csd2xEnable true, yields only CSD.
        /// The filtering happens lazily, each time the result is enumerated.
        /// </summary>
        private IEnumerable<CyESensingMode> GetSupportedSensingModes(CyEWidgetType widgetType)
        {
            foreach (CyESensingMode mode in CyWidget.GetSupportedSensingModes(widgetType))
            {
                if ((mode == CyESensingMode.CSX) && m_settings.Csd2xEnable) continue;
                if ((mode == CyESensingMode.CSD) && m_settings.Csx2xEnable) continue;
                if ((mode == CyESensingMode.CSX) && (!m_toolQuery.IsCsxSupported)) continue;
                yield return mode;
            }
        }

        /// <summary>
        /// Locks the type cell once a widget exists, so a type is chosen only on the placeholder
        /// row.
        /// </summary>
        private void UpdateWidgetTypeCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            DataGridViewCell cell = row.Cells[m_colWidgetType.Index];
            cell.SetReadonly(true);
            cell.Value = widget.Type;
        }

        private void UpdateWidgetNameCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            DataGridViewCell cell = row.Cells[m_colWidgetName.Index];
            cell.SetReadonly(false);
            cell.Value = widget.Name;
        }

        /// <summary>
        /// Every name is re-checked against the collection, because one widget's name can make
        /// another valid or invalid. The cell text is validated rather than widget.Name, so a
        /// rejected name stays flagged in its cell.
        /// </summary>
        private void UpdateWidgetNameColumn()
        {
            foreach (DataGridViewRow row in m_dgvWidgetList.Rows)
            {
                if (!IsWidgetRow(row.Index)) continue;

                CyWidget widget = m_widgets[row.Index];
                DataGridViewCell cell = row.Cells[m_colWidgetName.Index];

                object value = cell.Value;
                if (value == null) value = string.Empty;

                CyCustErr err = m_widgets.ValidateWidgetName(widget, value.ToString());
                cell.ErrorText = err.IsOk ? string.Empty : err.Message;
            }
        }

        /// <summary>
        /// Rebuilds the mode choices for one row. If the widget's current mode has been filtered
        /// out, it is still added so the cell can show it, and the cell carries an error text. The
        /// cell is read-only when it offers one choice or none. For example, a CSX widget with only
        /// CSD allowed gets items CSD and CSX, an error, and stays editable. Callers pass setValue
        /// false when the cell already holds the right value.
        /// </summary>
        private void UpdateSensingModeCell(int rowIndex, bool setValue = true, bool invalidate = true)
        {
            string errText = string.Empty;
            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            CyComboBoxCell cell = row.Cells[m_colSensingMode.Index] as CyComboBoxCell;
            cell.Items.Clear();

            foreach (CyESensingMode mode in GetSupportedSensingModes(widget.Type))
            {
                cell.Items.Add(mode);
            }
            if (!cell.Items.Contains(widget.Mode))
            {
                errText = ResourceGen.SensingMethodUnsupported;
                cell.Items.Add(widget.Mode);
            }

            cell.SetReadonly(cell.Items.Count <= 1);
            cell.ErrorText = errText;
            if (setValue) row.Cells[m_colSensingMode.Index].Value = widget.Mode;
            if (invalidate) m_dgvWidgetList.InvalidateColumn(m_colSensingMode.Index);
        }

        /// <summary>
        /// Refreshes the mode choices of every widget row without rewriting values. It is used when
        /// settings change which modes are allowed.
        /// </summary>
        private void UpdateSensingModeColumn()
        {
            for (int i = 0; i < m_dgvWidgetList.RowCount; i++)
            {
                if (IsWidgetRow(i))
                {
                    UpdateSensingModeCell(i, false);
                }
            }

            m_dgvWidgetList.InvalidateColumn(m_colSensingMode.Index);
        }

        /// <summary>
        /// The cell's limits come from the widget's column electrode range. Dual widgets show
        /// ColumnCount here; the others show their total ElectrodeCount, because for them this cell
        /// is the only count shown.
        /// </summary>
        private void UpdateColumnCountCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            CyNumericUpDownCell cell = row.Cells[m_colColumnCount.Index] as CyNumericUpDownCell;
            CyRange range = widget.GetElectrodeRange(CyEElectrodeKind.Column);
            cell.Minimum = range.Min;
            cell.Maximum = range.Max;
            cell.SetReadonly(false);
            cell.Value = widget.IsDual ? widget.ColumnCount : widget.ElectrodeCount;
        }

        private void UpdateColumnLabelCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            DataGridViewCell cell = row.Cells[m_colColumnLabel.Index];
            cell.SetReadonly(true);
            cell.Value = CyTextConst.GetSensingElementLabel(widget, CyEElectrodeKind.Column);
        }

        /// <summary>
        /// Row count is read-only for CSX buttons. For other non-dual widgets, editing is refused
        /// in CellBeginEdit, and painting hides the cell.
        /// </summary>
        private void UpdateRowCountCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            CyNumericUpDownCell cell = row.Cells[m_colRowCount.Index] as CyNumericUpDownCell;
            CyRange range = widget.GetElectrodeRange(CyEElectrodeKind.Row);
            cell.Minimum = range.Min;
            cell.Maximum = range.Max;
            cell.SetReadonly(widget.IsCsxButton);
            cell.Value = widget.RowCount;
        }

        private void UpdateRowLabelCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            DataGridViewCell cell = row.Cells[m_colRowLabel.Index];
            cell.SetReadonly(true);
            cell.Value = CyTextConst.GetSensingElementLabel(widget, CyEElectrodeKind.Row);
        }

        /// <summary>
        /// The cell holds strings, so the current value is formatted with the same FingerCapFormat
        /// as the list items in order to match one of them. When SmartSense auto is enabled the
        /// drop-down also accepts typed text, which CellValueChanged parses.
        /// </summary>
        private void UpdateFingerCapCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            CyComboBoxCell cell = row.Cells[m_colFingerCap.Index] as CyComboBoxCell;

            bool isEditable = widget.Properties.HasFingerCap;
            cell.SetReadonly(!isEditable);
            cell.DropDownStyle = m_settings.IsSmartSenseAutoEnabled ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;

            cell.Items.Clear();
            foreach (double value in CyConst.C_FINGER_CAP_VALUES(m_settings.CsdTuningMode))
            {
                double item = value;
                cell.Items.Add(CyFormat.FingerCapFormat(item));
            }

            CyCustErr err = widget.Properties.GetFingerCapError();
            cell.ErrorText = err.IsOk ? string.Empty : err.Message;
            cell.Value = CyFormat.FingerCapFormat(widget.Properties.FingerCap);
            m_dgvWidgetList.InvalidateColumn(m_colFingerCap.Index);
        }

        /// <summary>
        /// Only updates the widget model; UpdateFingerCapColumn then redraws the cells. The
        /// tuning-mode handler calls the two in that order, so the cells show the recomputed
        /// values.
        /// </summary>
        private void UpdateFingerCapValues()
        {
            foreach (CyWidget widget in m_widgets)
            {
                widget.Properties.UpdateFingerCap();
            }
        }

        private void UpdateFingerCapColumn()
        {
            for (int i = 0; i < m_widgets.Count; i++)
            {
                if (IsWidgetRow(i))
                {
                    UpdateFingerCapCell(i);
                }
            }
        }

        /// <summary>
        /// Acts on the grid's current row. The context-menu handlers act on SelectedRows[0]
        /// instead.
        /// </summary>
        private void DeleteCurrentWidget()
        {
            if (m_dgvWidgetList.CurrentRow != null)
            {
                int rowIndex = m_dgvWidgetList.CurrentRow.Index;
                if (IsWidgetRow(rowIndex))
                {
                    DeleteWidgetRow(rowIndex, true);
                }
            }
        }

        private void MoveUpCurrentWidget()
        {
            if (m_dgvWidgetList.CurrentRow != null)
            {
                int rowIndex = m_dgvWidgetList.CurrentRow.Index;
                if (IsWidgetRow(rowIndex))
                {
                    MoveUpWidgetRow(rowIndex);
                }
            }
        }

        private void MoveDownCurrentWidget()
        {
            if (m_dgvWidgetList.CurrentRow != null)
            {
                int rowIndex = m_dgvWidgetList.CurrentRow.Index;
                if (IsWidgetRow(rowIndex))
                {
                    MoveDownWidgetRow(rowIndex);
                }
            }
        }

        /// <summary>
        /// Makes the type cell current and selects the whole row. Non-widget indexes are ignored.
        /// </summary>
        private void UpdateSelection(int rowIndex)
        {
            if (IsWidgetRow(rowIndex))
            {
                m_dgvWidgetList.CurrentCell = m_dgvWidgetList.Rows[rowIndex].Cells[m_colWidgetType.Index];
                m_dgvWidgetList.Rows[rowIndex].Selected = true;
            }
        }

        private void ClearSelection()
        {
            m_dgvWidgetList.CurrentCell = null;
            m_dgvWidgetList.ClearSelection();
            UpdateWidgetButtonsEnabledState(-1);
        }

        /// <summary>
        /// Returns false for non-widget rows, for the uncommitted new row at m_widgets.Count, and
        /// when the user cancels; Cancel is the default button. The widget is removed from the
        /// model before the grid row, keeping indexes aligned. Afterwards rowIndex points at the
        /// following widget, which is selected if present. Names are re-validated, because removing
        /// one widget can clear a duplicate-name error on another. The placeholder is re-checked,
        /// because IsNewWidgetAllowed may now differ.
        /// </summary>
        private bool DeleteWidgetRow(int rowIndex, bool askUser)
        {
            if (!IsWidgetRow(rowIndex)) return false;
            if (rowIndex >= m_widgets.Count) return false;

            if (askUser)
            {
                string widgetName = m_widgets[rowIndex].Name;
                DialogResult res = MessageBox.Show(this, string.Format(ResourceGen.DeleteWidgetRowFmt, widgetName), ResourceGen.ConfirmWidgetDeletion,
                                                   MessageBoxButtons.OKCancel, MessageBoxIcon.Warning,
                                                   MessageBoxDefaultButton.Button2);
                if (res != DialogResult.OK)
                    return false;
            }

            m_widgets.RemoveAt(rowIndex);
            m_dgvWidgetList.DeleteRow(rowIndex);

            if (IsWidgetRow(rowIndex))
            {
                UpdateSelection(rowIndex);
                UpdateWidgetButtonsEnabledState(rowIndex);
            }
            else
            {
                UpdateWidgetButtonsEnabledState(-1);
            }

            UpdateWidgetNameColumn();
            InitializeDgvRowPlaceholder();
            m_parameters.OnWidgetLayoutChanged();

            return true;
        }

        /// <summary>
        /// Only the grid row is moved here. The grid's RowIndexChanged event then moves the widget
        /// in m_widgets and raises the layout change.
        /// </summary>
        private void MoveUpWidgetRow(int rowIndex)
        {
            m_dgvWidgetList.ChangeRowIndex(rowIndex, rowIndex - 1);
            UpdateSelection(rowIndex - 1);
        }

        private void MoveDownWidgetRow(int rowIndex)
        {
            m_dgvWidgetList.ChangeRowIndex(rowIndex, rowIndex + 1);
            UpdateSelection(rowIndex + 1);
        }

        /// <summary>
        /// Rows.Count includes the placeholder row, so 3 or more means at least two widgets can
        /// swap. The last widget sits at RowCount - 2. For example, with 3 widgets RowCount is 4:
        /// row 0 cannot move up, and row 2 cannot move down. Delete is allowed for any widget row,
        /// including a lone one. Any non-widget index, such as -1, disables everything.
        /// </summary>
        private void UpdateWidgetButtonsEnabledState(int rowIndex)
        {
            bool isMoveUpEnabled = false;
            bool isMoveDownEnabled = false;
            bool isDeleteEnabled = false;

            if (IsWidgetRow(rowIndex))
            {
                if (m_dgvWidgetList.Rows.Count >= 3)
                {
                    isMoveUpEnabled = (rowIndex != 0);
                    isMoveDownEnabled = (rowIndex != m_dgvWidgetList.RowCount - 2);
                }
                isDeleteEnabled = true;
            }

            m_tsMoveUpButton.Enabled = isMoveUpEnabled;
            m_tsMoveUpRowMenuItem.Enabled = isMoveUpEnabled;
            m_tsMoveDownButton.Enabled = isMoveDownEnabled;
            m_tsMoveDownRowMenuItem.Enabled = isMoveDownEnabled;
            m_tsDeleteButton.Enabled = isDeleteEnabled;
            m_tsDeleteMenuItem.Enabled = isDeleteEnabled;
        }

        #endregion

        #region Events handlers of widget list

        /// <summary>
        /// Branches on the row and the column. The row at m_widgets.Count is a freshly added
        /// placeholder, where picking a type creates the widget. Existing rows write the edited
        /// column into their widget and refresh dependent cells. Unknown columns return early. Only
        /// the existing-widget branches are gated by GlobalEditMode before the layout change is
        /// raised.
        /// </summary>
        private void m_dgvWidgetList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex < 0) || (e.RowIndex > m_widgets.Count)) return;
            if (e.RowIndex == m_dgvWidgetList.NewRowIndex) return;

            DataGridViewCell cell = m_dgvWidgetList[e.ColumnIndex, e.RowIndex];

            if (e.RowIndex == m_widgets.Count)
            {
                if (e.ColumnIndex == m_colWidgetType.Index)
                {
                    // The drop-down item carries both the widget type (Key) and the sensing mode
                    // (SubKey), so creation needs no second choice. Picking None leaves the row
                    // uncommitted.
                    CyWidgetDropDownItem item = (CyWidgetDropDownItem)cell.FormattedValue;
                    CyEWidgetType widgetType = item.Key;
                    CyESensingMode mode = item.SubKey;
                    if (widgetType != CyEWidgetType.None)
                    {
                        m_parameters.CreateWidget(widgetType, mode);
                        ApplyWidgetToRow(e.RowIndex);
                        m_parameters.OnWidgetLayoutChanged();
                    }
                }

                return;
            }

            if (e.RowIndex >= m_widgets.Count) return;

            CyWidget widget = m_widgets[e.RowIndex];

            if (e.ColumnIndex == m_colWidgetType.Index)
            {
                // A type cell on an existing widget that is somehow editable is locked again, and
                // the row is re-synced from the model.
                if (!cell.ReadOnly)
                {
                    cell.ReadOnly = true;
                    ApplyWidgetToRow(e.RowIndex);
                }
            }
            else if (e.ColumnIndex == m_colWidgetName.Index)
            {
                // An invalid name stays in the cell with an error, but the widget keeps its
                // previous name. Re-validating the whole column then updates any other names that
                // clash with this one.
                string widgetName = (cell.Value != null) ? cell.Value.ToString() : null;
                CyCustErr err = m_widgets.ValidateWidgetName(widget, widgetName);
                if (err.IsOk)
                {
                    cell.ErrorText = string.Empty;
                    widget.Name = widgetName;
                }
                else
                {
                    cell.ErrorText = err.Message;
                }

                UpdateWidgetNameColumn();
            }
            else if (e.ColumnIndex == m_colSensingMode.Index)
            {
                CyESensingMode mode = (CyESensingMode)cell.Value;
                if (mode != widget.Mode)
                {
                    // Changing mode can change the electrode ranges, labels and finger capacitance
                    // availability, so all the dependent cells are refreshed. The mode cell itself
                    // is refreshed last without rewriting its value, which is the one being
                    // edited.
                    widget.ChangeMode(mode);
                    UpdateRowCountCell(e.RowIndex);
                    UpdateRowLabelCell(e.RowIndex);
                    UpdateColumnCountCell(e.RowIndex);
                    UpdateColumnLabelCell(e.RowIndex);
                    UpdateFingerCapCell(e.RowIndex);
                    UpdateSensingModeCell(e.RowIndex, false);
                }
            }
            else if (e.ColumnIndex == m_colColumnCount.Index)
            {
                // This cell edits ColumnCount for dual widgets and ElectrodeCount otherwise. The
                // row count cell is then refreshed, since its limits or value may depend on the
                // new count.
                int value = (int)cell.Value;
                if (widget.IsDual)
                {
                    widget.ColumnCount = value;
                }
                else
                {
                    widget.ElectrodeCount = value;
                }

                UpdateRowCountCell(e.RowIndex);
            }
            else if (e.ColumnIndex == m_colRowCount.Index)
            {
                // Only dual widgets take a row count. The column count cell is refreshed after the
                // change for the same reason as above.
                int value = (int)cell.Value;
                if (widget.IsDual)
                {
                    widget.RowCount = value;
                    UpdateColumnCountCell(e.RowIndex);
                }
            }
            else if (e.ColumnIndex == m_colFingerCap.Index)
            {
                // Strips everything from the last "pf" (any case) and any trailing CR/LF, then
                // parses with the current culture. For example, "0.1 pF" becomes "0.1 ", and the
                // trailing space is accepted by the default parse styles, giving 0.1. When the
                // value is accepted, the cell is rewritten in the standard format.
                string fcStr = (string)cell.Value;
                int index = fcStr.ToLowerInvariant().LastIndexOf("pf");
                if (index >= 0) fcStr = fcStr.Substring(0, index);
                fcStr = fcStr.TrimEnd('\r', '\n');

                CyCustErr err;
                double fingerCap;
                if (double.TryParse(fcStr, out fingerCap))
                {
                    widget.Properties.UpdateFingerCap(fingerCap);
                    err = widget.Properties.GetFingerCapError();
                }
                else
                {
                    err = new CyCustErr("Finger capacitance is not in a valid format");
                }

                if (err.IsOk)
                {
                    cell.ErrorText = string.Empty;
                    cell.Value = CyFormat.FingerCapFormat(widget.Properties.FingerCap);
                }
                else
                {
                    cell.ErrorText = err.Message;
                }
            }
            else
            {
                return;
            }

            if (m_settings.GlobalEditMode)
            {
                m_parameters.OnWidgetLayoutChanged();
            }
        }

        /// <summary>
        /// Replaces the enum with its display text only for defined values on widget rows. Other
        /// values are left to the grid's default formatting.
        /// </summary>
        private void m_colSensingMode_Format(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (IsWidgetRow(e.RowIndex) &&
                (e.Value != null) &&
                Enum.IsDefined(typeof(CyESensingMode), e.Value))
            {
                CyESensingMode mode = (CyESensingMode)e.Value;
                e.Value = CyFormat.SensingModeFormat(mode);
            }
        }

        /// <summary>
        /// Widgets without finger capacitance show NA instead of a value.
        /// </summary>
        private void m_colFingerCap_Format(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (IsWidgetRow(e.RowIndex) && (e.Value != null))
            {
                CyWidget widget = m_widgets[e.RowIndex];
                if (!widget.Properties.HasFingerCap)
                {
                    e.Value = ResourceGen.NA;
                }
            }
        }

        /// <summary>
        /// Selects the row at its new place first, then mirrors the move in m_widgets so the model
        /// order keeps matching the grid.
        /// </summary>
        private void m_dgvWidgetList_RowIndexChanged(object sender, GarbeRiaGridViewRowIndexChangedEventArgs e)
        {
            UpdateSelection(e.RowIndexNew);
            m_widgets.MoveWidget(e.RowIndexOld, e.RowIndexNew);
            m_parameters.OnWidgetLayoutChanged();
        }

        private void m_dgvWidgetList_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            CommitCellEdit();
        }

        /// <summary>
        /// On the placeholder row only the type cell may look selected. Picking any other cell
        /// there clears the selection. The full invalidate is needed because CellPainting draws
        /// merged spans across several cells, and their highlight depends on neighbouring cells.
        /// </summary>
        private void m_dgvWidgetList_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewCell cell = m_dgvWidgetList.CurrentCell;
            if (cell != null)
            {
                int rowIndex = cell.RowIndex;
                int columnIndex = cell.ColumnIndex;
                if ((rowIndex == m_dgvWidgetList.NewRowIndex) && (columnIndex != m_colWidgetType.Index))
                    m_dgvWidgetList.ClearSelection();
            }

            m_dgvWidgetList.Invalidate();
        }

        private void m_dgvWidgetList_DragEnter(object sender, DragEventArgs e)
        {
            DataGridViewRow row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (row != null)
            {
                UpdateSelection(row.Index);
            }
        }

        /// <summary>
        /// Once the user starts a row, the grid appends a fresh placeholder. That new row needs the
        /// same read-only setup, and nothing is current until a type is chosen.
        /// </summary>
        private void m_dgvWidgetList_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            m_dgvWidgetList.CurrentCell = null;
            InitializeDgvRowPlaceholder();
            UpdateWidgetButtonsEnabledState(-1);
        }

        private void m_dgvWidgetList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            UpdateWidgetButtonsEnabledState(e.RowIndex);
        }

        private void m_dgvWidgetList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DataGridView.HitTestInfo hit = m_dgvWidgetList.HitTest(e.X, e.Y);
                if (hit.Type == DataGridViewHitTestType.RowHeader)
                {
                    DeleteWidgetRow(hit.RowIndex, true);
                }
            }
        }

        /// <summary>
        /// Row count edits are cancelled for non-dual widgets, whose row count cell is hidden under
        /// the merged column label.
        /// </summary>
        private void m_dgvWidgetList_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (IsWidgetRow(e.RowIndex))
            {
                if (e.ColumnIndex == m_colRowCount.Index)
                {
                    CyWidget widget = m_widgets[e.RowIndex];
                    if (!widget.IsDual)
                        e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Draws the four sensing-element columns as a merged block. The header draws one caption
        /// from the column count cell across all four widths, and the other three draw only
        /// borders. The placeholder row spans the same way. A dual widget paints each cell alone. A
        /// non-dual widget paints its count cell and stretches the column label over the label, row
        /// count and row label. Rows that are neither fall through to default painting. Every
        /// handled cell sets Handled, so unpainted cells stay blank apart from their borders.
        /// </summary>
        private void m_dgvWidgetList_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if ((e.ColumnIndex == m_colColumnCount.Index) ||
                (e.ColumnIndex == m_colColumnLabel.Index) ||
                (e.ColumnIndex == m_colRowCount.Index) ||
                (e.ColumnIndex == m_colRowLabel.Index))
            {
                bool isHeaderRow = (e.RowIndex == -1);
                bool isPlaceholder = (e.RowIndex == m_dgvWidgetList.NewRowIndex);
                bool isWidget = ((e.RowIndex >= 0) && (e.RowIndex < m_widgets.Count));

                bool isColumnCount = (e.ColumnIndex == m_colColumnCount.Index);
                bool isColumnLabel = (e.ColumnIndex == m_colColumnLabel.Index);
                bool isRowLabel = (e.ColumnIndex == m_colRowLabel.Index);

                CyWidget widget = null;
                bool isDual = false;

                if (isWidget)
                {
                    widget = m_widgets[e.RowIndex];
                    isDual = widget.IsDual;
                }

                DataGridViewCell cell = isHeaderRow ? m_dgvWidgetList.Columns[e.ColumnIndex].HeaderCell : m_dgvWidgetList.Rows[e.RowIndex].Cells[e.ColumnIndex];
                // Mono formats no header cell (row -1): the header text is its value.
                string text = Convert.ToString(isHeaderRow ? cell.Value : cell.FormattedValue);
                bool selected = cell.Selected;
                bool paint = true;
                Rectangle cellRect = Rectangle.Empty;

                if (isHeaderRow)
                {
                    if (isColumnCount)
                    {
                        int width = m_colColumnCount.Width + m_colColumnLabel.Width + m_colRowCount.Width + m_colRowLabel.Width;
                        cellRect = new Rectangle(e.CellBounds.Left, e.CellBounds.Top + 1, width, e.CellBounds.Height);
                        text = ResourceGen.SensingElementsColumnHeader;
                        selected = false;
                    }
                    else
                    {
                        paint = false;
                    }
                }
                else if (isPlaceholder)
                {
                    if (isColumnCount)
                    {
                        int width = m_colColumnCount.Width + m_colColumnLabel.Width + m_colRowCount.Width + m_colRowLabel.Width;
                        cellRect = new Rectangle(e.CellBounds.Left, e.CellBounds.Top, width, e.CellBounds.Height);
                    }
                    else
                    {
                        paint = false;
                    }
                }
                else if (isWidget)
                {
                    DataGridViewRow row = m_dgvWidgetList.Rows[e.RowIndex];

                    cellRect = new Rectangle(e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Width, e.CellBounds.Height - 1);
                    // For non-dual widgets, the row count and row label cells paint no background
                    // or text, leaving the stretched column label drawn by their left neighbour
                    // visible.
                    paint = isDual || isColumnCount || isColumnLabel;

                    if (isColumnLabel)
                    {
                        int width = m_colColumnLabel.Width;
                        if (!isDual)
                        {
                            width += m_colRowCount.Width + m_colRowLabel.Width;
                            // The merged span is highlighted when any of its three cells is
                            // selected, so it looks like one cell.
                            selected = (row.Cells[m_colColumnLabel.Index].Selected) ||
                                       (row.Cells[m_colRowCount.Index].Selected) ||
                                       (row.Cells[m_colRowLabel.Index].Selected);
                        }

                        cellRect.Width = width;
                    }
                }
                else
                {
                    // Do not paint this add row
                    return;
                }

                if (paint)
                {
                    Color foreColor = selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor;
                    Color backColor = selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor;

                    using (Brush backBrush = new SolidBrush(backColor))
                    {
                        e.Graphics.FillRectangle(backBrush, cellRect);
                    }

                    // Bottom-aligns the text inside the possibly wider rectangle. With a 24-pixel
                    // cell and a content bottom of 20, offsetY is 24 - 20 - 2 = 2, so the text box
                    // moves up by 2 pixels. Its width is then stretched to the whole span.
                    Rectangle textRect = cell.ContentBounds;
                    int offsetY = e.CellBounds.Height - cell.ContentBounds.Bottom - 2;
                    textRect.Offset(cellRect.X, cellRect.Y - offsetY);
                    textRect.Width = cellRect.Width;

                    TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.PreserveGraphicsClipping;
                    if (isHeaderRow) flags |= TextFormatFlags.VerticalCenter;
                    else flags |= TextFormatFlags.Bottom;

                    TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, textRect, foreColor, flags);
                }

                Pen boundsPen = SystemPens.ControlDark;
                bool paintLeft = true;
                bool paintRight = true;
                // Vertical borders are drawn only at the outer edges of a merge. For header and
                // placeholder rows that means left of the column count and right of the row label.
                // For non-dual widgets it means both sides of the count cell, plus left of the
                // label and right of the row label.
                if (isHeaderRow || isPlaceholder)
                {
                    paintLeft = isColumnCount;
                    paintRight = isRowLabel;
                }
                else if (isWidget && !isDual)
                {
                    paintLeft = isColumnCount || isColumnLabel;
                    paintRight = isColumnCount || isRowLabel;
                }

                // Body rows draw their top line one pixel higher, so it lies on the previous row's
                // bottom line.
                int cellTop = !isHeaderRow ? e.CellBounds.Top - 1 : e.CellBounds.Top;
                e.Graphics.DrawLine(boundsPen, e.CellBounds.Left, cellTop, e.CellBounds.Right, cellTop);
                e.Graphics.DrawLine(boundsPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
                if (paintLeft) e.Graphics.DrawLine(boundsPen, e.CellBounds.Left - 1, e.CellBounds.Top, e.CellBounds.Left - 1, e.CellBounds.Bottom);
                if (paintRight) e.Graphics.DrawLine(boundsPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The Delete key deletes the current widget, still behind the confirmation dialog.
        /// </summary>
        private void m_dgvWidgetList_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    {
                        DeleteCurrentWidget();
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Entering the type cell of a widget selects the whole row, matching the selection that
        /// moves and deletes act on.
        /// </summary>
        private void m_dgvWidgetList_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (IsWidgetRow(e.RowIndex) && (e.ColumnIndex == m_colWidgetType.Index))
            {
                UpdateSelection(e.RowIndex);
            }
        }

        #endregion

        #region Events handlers of context menu of widget list

        /// <summary>
        /// The menu is refused on the placeholder row. On a cell it is refused only when that cell
        /// is the current one and is in edit mode, leaving right-clicks there to the editor. Any
        /// other hit type is refused.
        /// </summary>
        private bool IsContextMenuAllowed(DataGridView.HitTestInfo hit)
        {
            if (hit.RowIndex == m_dgvWidgetList.NewRowIndex) return false;

            switch (hit.Type)
            {
                case DataGridViewHitTestType.RowHeader:
                    return true;
                case DataGridViewHitTestType.Cell:
                    {
                        DataGridViewCell cell = m_dgvWidgetList.CurrentCell;
                        if (cell == null) return true;
                        return (hit.ColumnIndex != cell.ColumnIndex) ||
                               (hit.RowIndex != cell.RowIndex) ||
                               (!m_dgvWidgetList.IsCurrentCellInEditMode);
                    }
            }

            return false;
        }

        /// <summary>
        /// A left click on empty grid area clears selection and disables the buttons. A right click
        /// selects the hit row before showing the menu, so the menu handlers find it in
        /// SelectedRows.
        /// </summary>
        private void m_dgvWidgetList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DataGridView.HitTestInfo hit = m_dgvWidgetList.HitTest(e.X, e.Y);
                if (hit.Type == DataGridViewHitTestType.None)
                {
                    ClearSelection();
                    return;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hit = m_dgvWidgetList.HitTest(e.X, e.Y);
                if (IsContextMenuAllowed(hit))
                {
                    m_dgvWidgetList.Rows[hit.RowIndex].Selected = true;
                    m_rowMenu.Show(m_dgvWidgetList, e.Location);
                }
            }
        }

        /// <summary>
        /// The menu items share their enabled state with the toolbar buttons, so the state is
        /// recomputed for the selected row just before the menu opens.
        /// </summary>
        private void m_rowMenu_Opening(object sender, CancelEventArgs e)
        {
            if (m_dgvWidgetList.SelectedRows.Count >= 1)
            {
                int rowIndex = m_dgvWidgetList.SelectedRows[0].Index;
                UpdateWidgetButtonsEnabledState(rowIndex);
            }
        }

        private void m_tsMoveUpRowMenuItem_Click(object sender, EventArgs e)
        {
            if (m_dgvWidgetList.SelectedRows.Count >= 1)
            {
                int rowIndex = m_dgvWidgetList.SelectedRows[0].Index;
                MoveUpWidgetRow(rowIndex);
            }
        }

        private void m_tsMoveDownRowMenuItem_Click(object sender, EventArgs e)
        {
            if (m_dgvWidgetList.SelectedRows.Count >= 1)
            {
                int rowIndex = m_dgvWidgetList.SelectedRows[0].Index;
                MoveDownWidgetRow(rowIndex);
            }
        }

        private void m_tsDeleteMenuItem_Click(object sender, EventArgs e)
        {
            if (m_dgvWidgetList.SelectedRows.Count >= 1)
            {
                int rowIndex = m_dgvWidgetList.SelectedRows[0].Index;
                DeleteWidgetRow(rowIndex, true);
            }
        }

        #endregion

        #region Event handlers of widget buttons

        private void m_tsButtonMoveUp_Click(object sender, EventArgs e)
        {
            MoveUpCurrentWidget();
        }

        private void m_tsButtonMoveDown_Click(object sender, EventArgs e)
        {
            MoveDownCurrentWidget();
        }

        private void m_tsButtonDelete_Click(object sender, EventArgs e)
        {
            DeleteCurrentWidget();
        }

        #endregion

        #region Methods of scan order info

        /// <summary>
        /// The scan-order note is shown only while the parameters report a dual-block
        /// configuration.
        /// </summary>
        private void UpdateScanOrderInfoPanel()
        {
            m_panelScanOrderInfo.Visible = m_parameters.IsDualBlock();
        }

        #endregion

        #region Methods of sensors resources

        /// <summary>
        /// Totals electrodes by sensing method and compares required pins with available pins.
        /// Required pins turn red when they exceed the total; for example, 12 required against 10
        /// available. When the total cannot be determined, NA is shown and the colour stays normal.
        /// </summary>
        private void UpdateSensorResources()
        {
            int csdElecs = m_widgets.GetCsdElectrodeCount();
            int csxElecs = m_widgets.GetCsxElectrodeCount();
            int reqPins = m_parameters.Pins.GetRequiredPinsCount();
            int totalPins;
            string totalPinsText;
            Color reqPinsColor = SystemColors.ControlText;
            if (m_parameters.GetTotalAvailablePinsCount(out totalPins))
            {
                totalPinsText = totalPins.ToString();
                if (reqPins > totalPins) reqPinsColor = Color.Red;
            }
            else
            {
                totalPinsText = ResourceGen.NA;
            }

            m_tsCsdElectrodes.Text = csdElecs.ToString();
            m_tsCsxElectrodes.Text = csxElecs.ToString();
            m_tsPinsRequired.Text = reqPins.ToString();
            m_tsPinsRequired.ForeColor = reqPinsColor;
            m_tsPinsAvailable.Text = totalPinsText;
        }

        #endregion

        #region Event handlers of tab parameters

        /// <summary>
        /// Tags each column with a help key. The four sensing-element columns share one key because
        /// they appear as a single merged header. A column gets a tooltip only when its key has
        /// non-empty help text.
        /// </summary>
        private void m_parameters_HelpLoaded(object sender, CyResourceEventArgs e)
        {
            m_colWidgetType.Tag = "WidgetTypeColumn";
            m_colWidgetName.Tag = "WidgetNameColumn";
            m_colSensingMode.Tag = "SensingModeColumn";
            m_colColumnCount.Tag = "SensingElementsColumn";
            m_colColumnLabel.Tag = "SensingElementsColumn";
            m_colRowCount.Tag = "SensingElementsColumn";
            m_colRowLabel.Tag = "SensingElementsColumn";
            m_colFingerCap.Tag = "FingerCpColumn";

            foreach (DataGridViewColumn column in m_dgvWidgetList.Columns)
            {
                string key = column.Tag as string;
                if (key != null)
                {
                    string help = e.Resources.GetHelpResource(key);
                    if (!string.IsNullOrEmpty(help))
                    {
                        column.HeaderCell.ToolTipText = help;
                    }
                }
            }
        }

        /// <summary>
        /// Widget values are recomputed first, so the redrawn column shows values for the new mode.
        /// </summary>
        private void m_parameters_CsdTuningModeChanged(object sender, EventArgs e)
        {
            UpdateFingerCapValues();
            UpdateFingerCapColumn();
        }

        private void m_parameters_CsdShieldPinCountChanged(object sender, EventArgs e)
        {
            UpdateSensorResources();
        }

        /// <summary>
        /// The allowed modes, the dual-block note and the resource counts can all change with the
        /// slot layout, so all three are refreshed.
        /// </summary>
        private void m_parameters_SlotLayoutChanged(object sender, EventArgs e)
        {
            UpdateSensingModeColumn();
            UpdateScanOrderInfoPanel();
            UpdateSensorResources();
        }

        /// <summary>
        /// A widget layout change can add or remove the last CSD widget and change electrode and
        /// pin counts, so both the tuning selector state and the resources are refreshed.
        /// </summary>
        private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
        {
            UpdateCsdTuningEnabledState();
            UpdateSensorResources();
        }

        private void m_parameters_PinLayoutChanged(object sender, EventArgs e)
        {
            UpdateSensorResources();
        }

        private void m_parameters_AvailablePinCountChanged(object sender, EventArgs e)
        {
            UpdateSensorResources();
        }


        #endregion
    }
}

#pragma warning restore 1591
