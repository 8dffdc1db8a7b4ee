/*
 * Edits a list of sensing widgets in a grid, next to a CSD tuning-mode selector and a strip that
 * counts electrodes and pins. Row i of the grid shows m_widgets[i], and the grid's new-row
 * placeholder sits after the last widget. User edits flow from the grid's CellValueChanged handler
 * into the widget objects and then out through m_parameters events. Those events, raised by this
 * tab or elsewhere, come back into the handlers at the end of the class, which refresh only the
 * parts of the tab that depend on them. UpdateUI rebuilds everything from the settings and the
 * widget collection.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

using CapSense.Controls;

#endregion

namespace CapSense.Tabs
{
    /// <summary>
    /// Tab page for the widget list. It relies on m_parameters, m_settings, m_widgets and
    /// m_toolQuery from CyTabWrapper, and it keeps the grid rows in the same order as m_widgets.
    /// </summary>
    public class CyBasicTab : CyTabWrapper
    {
        #region Fields

        /// <summary>
        /// Full widget-type drop-down, built once in the constructor from the sense modes that both
        /// the device and the settings support. It is given to the placeholder row and to every row
        /// added to the grid, until UpdateWidgetTypeCell gives an existing widget's row a narrowed
        /// copy.
        /// </summary>
        private CyWidgetDropDown m_widgetDropDown;

        /// <summary>
        /// Owns the context menu. It is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private ComboBox m_cbCsdTuningMode;
        private Label m_lblCsdTuningMode;
        private ContextMenuStrip m_rowMenu;
        private ToolStripMenuItem m_tsMoveUpRowMenuItem;
        private ToolStripMenuItem m_tsMoveDownRowMenuItem;
        private ToolStripMenuItem m_tsDeleteMenuItem;
        private Panel m_panelCsdTuning;
        /// <summary>
        /// Rows 0..m_widgets.Count-1 mirror the widgets. NewRowIndex is the placeholder where a new
        /// widget is started by picking a type.
        /// </summary>
        private GarbeRiaGridView m_dgvWidgetList;
        private Panel m_panelTop;
        private ToolStrip m_tsWidgetButtons;
        private ToolStripButton m_tsMoveUpButton;
        private ToolStripButton m_tsMoveDownButton;
        private ToolStripButton m_tsDeleteButton;
        private GroupBox m_gbSensorsResources;
        private ToolStrip m_tsSensorsResources;
        private ToolStripLabel m_lblCsdElectrodes;
        /// <summary>
        /// The m_ts*Electrodes and m_tsPins* labels hold the numbers written by
        /// UpdateSensorResources, and the m_lbl* labels beside them are their captions.
        /// </summary>
        private ToolStripLabel m_tsCsdElectrodes;
        private ToolStripLabel m_lblCsxElectrodes;
        private ToolStripLabel m_tsCsxElectrodes;
        private ToolStripLabel m_lblPinsRequired;
        private ToolStripLabel m_tsPinsRequired;
        private ToolStripLabel m_lblPinsAvailable;
        private ToolStripLabel m_tsPinsAvailable;
        /// <summary>
        /// Shown only when m_parameters.IsDualBlock() returns true (see UpdateScanOrderInfoPanel).
        /// </summary>
        private CyInfoPanel m_panelScanOrderInfo;
        private CyWidgetTypeColumn m_colWidgetType;
        private DataGridViewTextBoxColumn m_colWidgetName;
        private CyComboBoxColumn m_colSensingMode;
        /// <summary>
        /// The column count, column label, row count and row label columns are painted as one
        /// merged group by m_dgvWidgetList_CellPainting.
        /// </summary>
        private CyNumericUpDownColumn m_colColumnCount;
        private DataGridViewTextBoxColumn m_colColumnLabel;
        private CyNumericUpDownColumn m_colRowCount;
        private DataGridViewTextBoxColumn m_colRowLabel;
        private CyComboBoxColumn m_colFingerCap;
        private ToolStripLabel m_lblIsxElectrodes;
        private ToolStripLabel m_tsIsxElectrodes;

        #endregion

        #region Properties


        #endregion

        #region ICyTab Members

        /// <summary>
        /// Initialization order matters here. InitializeComponent creates the controls. The
        /// drop-down is built next from m_parameters and m_settings. InitializeDgvRowPlaceholder
        /// comes later because it hands m_widgetDropDown to the placeholder cell.
        /// </summary>
        public CyBasicTab(CyParameters parameters)
            : base(parameters, "Basic", Resources.BasicTabDisplayName)
        {
            InitializeComponent();
            InitializeWidgetDropDown();

            // Without CSD support the tuning combo gets no items, and the tuning panel, finger cap
            // column and available-pins labels are hidden for the life of the tab.
            if (parameters.Settings.IsCsdSupported)
            {
                // load CSD Tuning Mode items
                foreach (CyECsdTuningMode mode in CyFormat.GetCsdTuningModes())
                {
                    // Items are the enum values themselves. m_cbCsdTuningMode_Format supplies
                    // their text, so SelectedItem can be cast straight back to CyECsdTuningMode.
                    m_cbCsdTuningMode.Items.Add(mode);
                }

            }
            else
            {
                m_panelCsdTuning.Visible = false;
                m_colFingerCap.Visible = false;
                m_lblPinsAvailable.Visible = false;
                m_tsPinsAvailable.Visible = false;            
            }
            
            // Must follow InitializeWidgetDropDown, which sets the m_widgetDropDown that this call
            // assigns.
            InitializeDgvRowPlaceholder();

            // move the widget buttons toolstrip so that it is alligned horisontally with the tunig mode 
            this.m_tsWidgetButtons.Top = m_cbCsdTuningMode.Top - 2;

            m_panelScanOrderInfo.Image = Images.Info;
            m_panelScanOrderInfo.LabelText = Resources.ScanOrderInfo;

            // use custom renderers for toolstrips
            m_tsWidgetButtons.Renderer = new JalvaLortripSystemRenderer();
            m_tsSensorsResources.Renderer = new JalvaLortripSystemRenderer();

            // hook events
            m_cbCsdTuningMode.Format += new ListControlConvertEventHandler(m_cbCsdTuningMode_Format);
            // The Format handlers turn stored enum and number values into display text without
            // changing what the cells hold.
            m_colSensingMode.Format += new DataGridViewCellFormattingEventHandler(m_colSensingMode_Format);
            m_colFingerCap.Format += new DataGridViewCellFormattingEventHandler(m_colFingerCap_Format);

            // Each parameter event triggers a partial refresh in the Local Events region. All
            // seven subscriptions are removed again in Dispose.
            m_parameters.CsdTuningModeChanged += new EventHandler(m_parameters_CsdTuningModeChanged);
            m_parameters.CsdShieldPinCountChanged += new EventHandler(m_parameters_CsdShieldPinCountChanged);
            m_parameters.SlotLayoutChanged += new EventHandler(m_parameters_SlotLayoutChanged);
            m_parameters.WidgetLayoutChanged += new EventHandler(m_parameters_WidgetLayoutChanged);
            m_parameters.PinLayoutChanged += new EventHandler(m_parameters_PinLayoutChanged);
            m_parameters.AvailablePinCountChanged += new EventHandler(m_parameters_AvailablePinCountChanged);
            m_parameters.HelpLoaded += new EventHandler<CyResourceEventArgs>(m_parameters_HelpLoaded);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Full refresh. If assigning SelectedItem changes the combo's index, SelectedIndexChanged
        /// runs, writes the mode back to the settings and raises CsdTuningModeChanged, which
        /// recomputes the finger cap values.
        /// </summary>
        public override void UpdateUI()
        {
            // combobox items already loaded
            m_cbCsdTuningMode.SelectedItem = m_settings.CsdTuningMode;
            
            // The widget list is rebuilt before the resource counts, and both read the same
            // m_widgets.
            UpdateCsdTuningEnabledState();
            UpdateWidgetList();
            UpdateScanOrderInfoPanel();
            UpdateSensorResources();
        }

        #endregion

        #region UI Updates

        /// <summary>
        /// Tuning mode can only be changed while at least one CSD widget exists. The check is
        /// repeated on every WidgetLayoutChanged.
        /// </summary>
        private void UpdateCsdTuningEnabledState()
        {
            bool enabled = m_settings.HasCsdWidgets;
            m_cbCsdTuningMode.Enabled = enabled;
            m_lblCsdTuningMode.Enabled = enabled;
        }

        #endregion

        #region CSD Tuning

        private void m_cbCsdTuningMode_Format(object sender, ListControlConvertEventArgs e)
        {
            // ListItem is one of the enum values added in the constructor.
            e.Value = CyFormat.CsdTuningModeFormat((CyECsdTuningMode)e.ListItem);
        }

        /// <summary>
        /// Stores the choice and raises CsdTuningModeChanged. This tab listens to that event too,
        /// so the finger cap column is recomputed for the new mode.
        /// </summary>
        private void m_cbCsdTuningMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_settings.CsdTuningMode = (CyECsdTuningMode) m_cbCsdTuningMode.SelectedItem;
            m_parameters.OnCsdTuningModeChanged();
        }

        #endregion

        #region Widgets

        /// <summary>
        /// Slot 0 of ALL_ITEMS is replaced by the empty item. Each later category keeps only the
        /// sub-items whose sense mode passes both checks, and a category with none left is dropped.
        /// The icon comes from the last sub-item kept. For example, if a category has three
        /// sub-items and only the first and third pass, it shows the third one's icon.
        /// </summary>
        private void InitializeWidgetDropDown()
        {
            List<CyWidgetDropDownItem> itemsList = new List<CyWidgetDropDownItem>();

            itemsList.Add(CyWidgetDropDownItem.Empty); // empty item
            for (int i = 1; i < CyWidgetDropDown.ALL_ITEMS.Length; i++)
            {
                List<CyWidgetDropDownSubItem> subCat = new List<CyWidgetDropDownSubItem>();
                Image icon = null;
                foreach (CyWidgetDropDownSubItem subItem in CyWidgetDropDown.ALL_ITEMS[i].SubItems)
                {
                    if (CyCsUtils.IsSenseModeSupportedByDevice(m_parameters.ToolQuery, subItem.SubKey) &&
                        m_settings.IsSenseModeSupported(subItem.SubKey))
                    {
                        subCat.Add(subItem);
                        icon = CyWidgetDropDown.GetDropDownIcon(subItem.SubKey, subItem.Key);
                    }
                }

                // A category whose sub-items were all filtered out gets no entry, so it cannot be
                // picked.
                if (subCat.Count > 0)
                {
                    itemsList.Add(
                        new CyWidgetDropDownItem(
                           CyWidgetDropDown.ALL_ITEMS[i].Key, 
                           CyWidgetDropDown.ALL_ITEMS[i].Text,
                           icon,
                           subCat.ToArray()));
                }
            }

            m_widgetDropDown = new CyWidgetDropDown(itemsList);
        }

        /// <summary>
        /// Clears and refills the grid so that row i again holds widget i.
        /// </summary>
        private void UpdateWidgetList()
        {
            // Pending edits are cancelled first so that nothing half-typed is committed into a row
            // that is about to be removed.
            m_dgvWidgetList.CancelEdit();
            m_dgvWidgetList.SuspendEdit();

            // Clearing the grid also rebuilds the placeholder, so its read-only state and
            // drop-down are set again after the loop.
            m_dgvWidgetList.Rows.Clear();

            for (int i = 0; i < m_widgets.Count; i++)
            {
                // AddNewRow followed by ApplyWidgetToRow keeps the appended row index equal to the
                // widget's index in m_widgets.
                m_dgvWidgetList.AddNewRow();
                ApplyWidgetToRow(i);
            }

            InitializeDgvRowPlaceholder();
            
            m_dgvWidgetList.ResumeEdit();

            // lost rows selection
            UpdateWidgetButtonsEnabledState(-1);
        }

        /// <summary>
        /// Writes every cell of one row from its widget. An index outside m_widgets returns without
        /// touching the grid.
        /// </summary>
        private void ApplyWidgetToRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= m_widgets.Count)
                return; // out of range


            // The value and enter handlers are detached while cells are filled. Without this, each
            // assignment would run m_dgvWidgetList_CellValueChanged and push the same values back
            // into the widget, or create one for the row at m_widgets.Count.
            m_dgvWidgetList.CellValueChanged -= new DataGridViewCellEventHandler(m_dgvWidgetList_CellValueChanged);
            m_dgvWidgetList.CellEnter -= new DataGridViewCellEventHandler(m_dgvWidgetList_CellEnter);
            
            UpdateWidgetTypeCell(rowIndex);
            UpdateWidgetNameCell(rowIndex);
            UpdateSensingModeCell(rowIndex);
            UpdateRowCountCell(rowIndex);
            UpdateRowLabelCell(rowIndex);
            UpdateColumnCountCell(rowIndex);
            UpdateColumnLabelCell(rowIndex);
            UpdateFingerCapCell(rowIndex);

            // Reattached in reverse order. Removing with a new delegate works because delegates
            // compare equal by target and method.
            m_dgvWidgetList.CellEnter += new DataGridViewCellEventHandler(m_dgvWidgetList_CellEnter);
            m_dgvWidgetList.CellValueChanged += new DataGridViewCellEventHandler(m_dgvWidgetList_CellValueChanged);
        }

        /// <summary>
        /// Runs on every dirty-state change so that combo and text edits reach CellValueChanged at
        /// once. The two count columns and the finger cap column are left to commit when the cell
        /// is left, so typing "12" is not committed as 1 and then 12.
        /// </summary>
        private void CommitCellEdit()
        {
            DataGridViewCell cell = m_dgvWidgetList.CurrentCell;
            if (cell != null && m_dgvWidgetList.IsCurrentCellDirty && 
                cell.ColumnIndex != m_colColumnCount.Index &&
                cell.ColumnIndex != m_colRowCount.Index &&
                cell.ColumnIndex != m_colFingerCap.Index)
            {
                m_dgvWidgetList.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Excludes the placeholder. It checks grid bounds rather than m_widgets, so it relies on
        /// rows and widgets staying aligned.
        /// </summary>
        private bool IsWidgetRow(int rowIndex)
        {
            return rowIndex >= 0 && rowIndex < m_dgvWidgetList.RowCount && rowIndex != m_dgvWidgetList.NewRowIndex;
        }

        private bool IsWidgetColumn(int columnIndex)
        {
            return columnIndex >= 0 && columnIndex < m_dgvWidgetList.Columns.Count;
        }

        /// <summary>
        /// Every placeholder cell is read-only except the widget type cell, and that one is locked
        /// too when m_widgets.IsNewWidgetAllowed() is false. The type cell is reset to None with
        /// the full drop-down so the user can start a new widget.
        /// </summary>
        private void InitializeDgvRowPlaceholder()
        {
            DataGridViewRow row = m_dgvWidgetList.Rows[m_dgvWidgetList.NewRowIndex];

            for (int i = 0; i < row.Cells.Count; i++)
            {
                bool readOnly = i != m_colWidgetType.Index || !m_widgets.IsNewWidgetAllowed();
                           
                row.Cells[i].SetReadonly(readOnly);
            }

            CyWidgetTypeCell widgetCell = row.Cells[m_colWidgetType.Index] as CyWidgetTypeCell;
            if (widgetCell != null)
            {
                widgetCell.Value = CyEWidgetType.None;
                widgetCell.DropDown = m_widgetDropDown;
            }
        }

        /// <summary>
        /// Gets supported sense modes and filters them:
        /// don't show CSX if CSD2X is enabled,
        /// don't show SHIELDING if CSX2X is enabled,
        /// don't show CSX if CSX is not supported,
        /// don't show sense modes not supported by the device or the settings.
        /// </summary>
        /// <param name="widgetType">Widget type</param>
        /// <returns>An iterator</returns>
        private IEnumerable<CyESensingMode> GetSupportedSensingModes(CyEWidgetType widgetType)
        {
            // && binds tighter than ||, so each line of the condition below is a separate reason
            // to skip a mode. For example, CSX is dropped when Csd2xEnable is set even if the
            // device supports it.
            foreach (CyESensingMode mode in CyWidget.GetSupportedSensingModes(widgetType))
            {
                if (mode == CyESensingMode.CSX && m_settings.Csd2xEnable ||
                    mode == CyESensingMode.SHIELDING && m_settings.Csx2xEnable ||
                    mode == CyESensingMode.CSX && !m_toolQuery.IsCsxSupported ||
                    !CyCsUtils.IsSenseModeSupportedByDevice(m_parameters.ToolQuery, mode) ||
                    !m_settings.IsSenseModeSupported(mode))
                    continue;

                yield return mode;
            }
        }

        /// <summary>
        /// Builds a drop-down holding only the empty item and the one category that contains this
        /// widget's type and mode, with that single sub-item. The locked cell then shows the
        /// widget's own icon and text. If nothing matches, the list holds only the empty item and
        /// no icon.
        /// </summary>
        private void UpdateWidgetTypeCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];

            CyWidgetTypeCell cell = m_dgvWidgetList.Rows[rowIndex].Cells[m_colWidgetType.Index] as CyWidgetTypeCell;
            List<CyWidgetDropDownItem> items = new List<CyWidgetDropDownItem>();

            items.Add(CyWidgetDropDownItem.Empty);

            Image icon = null;

            for (int i = 1; i < CyWidgetDropDown.ALL_ITEMS.Length; i++)
            {
                foreach (var subItem in CyWidgetDropDown.ALL_ITEMS[i].SubItems)
                {
                    if (subItem.Key == widget.Type && subItem.SubKey == widget.Mode)
                    {
                        icon = CyWidgetDropDown.GetDropDownIcon(widget.Mode, widget.Type);

                        items.Add(new CyWidgetDropDownItem(
                            CyWidgetDropDown.ALL_ITEMS[i].Key,
                            CyWidgetDropDown.ALL_ITEMS[i].Text,
                            icon,
                            new CyWidgetDropDownSubItem[] { subItem }));
                        
                        // Pushing i to the length ends the outer for loop once the inner break
                        // runs, so the first matching category is the only one added.
                        i = CyWidgetDropDown.ALL_ITEMS.Length; // exit outer loop
                        break;
                    }
                }
            }

            cell.DropDown = new CyWidgetDropDown(items); ;
            // The type of an existing widget cannot be changed in the grid, only the sense mode in
            // its own column.
            cell.SetReadonly(true);
            cell.Value = widget.Type;
        }

        /// <summary>
        /// Name cells are editable, and their changes are validated in CellValueChanged.
        /// </summary>
        private void UpdateWidgetNameCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];

            DataGridViewCell cell = m_dgvWidgetList.Rows[rowIndex].Cells[m_colWidgetName.Index];
            cell.SetReadonly(false);
            cell.Value = widget.Name;
        }

        /// <summary>
        /// Rechecks every row's name text against the collection, not only the edited one. A row
        /// whose earlier text was rejected is retried after another row is renamed or deleted, and
        /// text that now passes is written to its widget with OnWidgetNameChanged.
        /// </summary>
        private void UpdateWidgetNameColumn()
        {
            foreach (DataGridViewRow row in m_dgvWidgetList.Rows)
            {
                if (IsWidgetRow(row.Index))
                {
                    CyWidget widget = m_widgets[row.Index];
                    DataGridViewCell cell = row.Cells[m_colWidgetName.Index];
                    // An empty cell is checked here as an empty string, while the CellValueChanged
                    // name path passes null.
                    string widName = cell.Value != null ? cell.Value.ToString() : string.Empty;

                    CyCustErr err = m_widgets.ValidateWidgetName(widget, widName);

                    if (err.IsOk)
                    {
                        cell.ErrorText = string.Empty;

                        if (widName != widget.Name)
                        {
                            string oldName = widget.Name;
                            widget.Name = widName;
                            m_widgets.OnWidgetNameChanged(oldName, widName);
                        }
                    }
                    else
                    {
                        cell.ErrorText = err.Message;
                    }
                }
            }
        }

        /// <summary>
        /// Refills the mode list from GetSupportedSensingModes. If the widget's current mode is not
        /// allowed, it is appended and flagged so the row still shows it. For example, allowed
        /// {CSD} and widget mode CSX give items {CSD, CSX} with an error, and the cell stays
        /// editable because it has two items. setValue is false when the cell already holds the
        /// right value.
        /// </summary>
        private void UpdateSensingModeCell(int rowIndex, bool setValue = true, bool invalidate = true)
        {
            string error = string.Empty;

            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            CyComboBoxCell cell = row.Cells[m_colSensingMode.Index] as CyComboBoxCell;
            cell.Items.Clear();
            foreach (var mode in GetSupportedSensingModes(widget.Type))
            {
                cell.Items.Add(mode);
            }

            if (!cell.Items.Contains(widget.Mode))
            {
                error = Resources.SensingMethodUnsupported;
                cell.Items.Add(widget.Mode);
            }

            // With one choice or none there is nothing to pick, so the combo is locked.
            cell.SetReadonly(cell.Items.Count <= 1);
            cell.ErrorText = error;

            if (setValue)
                row.Cells[m_colSensingMode.Index].Value = widget.Mode;

            if (invalidate)
                m_dgvWidgetList.InvalidateColumn(m_colSensingMode.Index);
        }

        /// <summary>
        /// Used after a slot layout change. Only the item lists, error text and lock state are
        /// refreshed, and the cell values are kept.
        /// </summary>
        private void UpdateSensingModeColumn()
        {
            for (int i = 0; i < m_dgvWidgetList.RowCount; i++)
            {
                if (IsWidgetRow(i))
                {
                    UpdateSensingModeCell(i, false, true);
                }
            }
            m_dgvWidgetList.InvalidateColumn(m_colSensingMode.Index);
        }



        /// <summary>
        /// Limits come from the widget's column electrode range, and the cell is locked when the
        /// range allows one value only, for example 1..1. Dual widgets show ColumnCount and other
        /// widgets show ElectrodeCount in this column.
        /// </summary>
        private void UpdateColumnCountCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            CyNumericUpDownCell cell = row.Cells[m_colColumnCount.Index] as CyNumericUpDownCell;

            CyRange range = widget.GetElectrodeRange(CyEElectrodeKind.Column);
            cell.Minimum = range.Min;
            cell.Maximum = range.Max;
            cell.Value = widget.IsDual ? widget.ColumnCount : widget.ElectrodeCount;
            cell.SetReadonly(range.Max == range.Min);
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
        /// CSX and ISX buttons have their row count locked regardless of range, as are widgets
        /// whose row range has a single value.
        /// </summary>
        private void UpdateRowCountCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            CyNumericUpDownCell cell = row.Cells[m_colRowCount.Index] as CyNumericUpDownCell;

            CyRange range = widget.GetElectrodeRange(CyEElectrodeKind.Row);
            cell.Minimum = range.Min;
            cell.Maximum = range.Max;
            cell.Value = widget.RowCount;
            cell.SetReadonly(widget.IsCsxButton || widget.IsIsxButton || range.Max - range.Min == 0);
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
        /// The drop-down list holds the standard finger cap values for the current tuning mode. It
        /// accepts free text only when SmartSense auto is enabled, and free text is parsed in
        /// CellValueChanged. The error comes from the widget's own check, and invalidating the
        /// column makes the grid redraw the value and error.
        /// </summary>
        private void UpdateFingerCapCell(int rowIndex)
        {
            CyWidget widget = m_widgets[rowIndex];
            DataGridViewRow row = m_dgvWidgetList.Rows[rowIndex];
            CyComboBoxCell cell = row.Cells[m_colFingerCap.Index] as CyComboBoxCell;

            bool readOnly = !widget.Properties.HasFingerCap;
            cell.SetReadonly(readOnly);
            cell.DropDownStyle = m_settings.IsSmartSenseAutoEnabled ?
                ComboBoxStyle.DropDown :
                ComboBoxStyle.DropDownList;

            cell.Items.Clear();
            foreach (double val in CyConst.C_FINGER_CAP_VALUES(m_settings.CsdTuningMode))
            {
                cell.Items.Add(CyFormat.FingerCapFormat(val));
            }
            
            CyCustErr err = widget.Properties.GetFingerCapError();
            cell.ErrorText = err.IsOk ? string.Empty : err.Message;

            cell.Value = CyFormat.FingerCapFormat(widget.Properties.FingerCap);

            m_dgvWidgetList.InvalidateColumn(m_colFingerCap.Index);
        }

        /// <summary>
        /// Runs before UpdateFingerCapColumn so that the cells show values already recomputed for
        /// the new tuning mode. For each widget, UpdateFingerCap runs first and then
        /// UpdateFingerCapWithinRange.
        /// </summary>
        private void UpdateFingerCapValues()
        {
            foreach (CyWidget widget in m_widgets)
            {
                widget.Properties.UpdateFingerCap();
                widget.Properties.UpdateFingerCapWithinRange();
            }
        }

        /// <summary>
        /// Iterates over widget indices, and IsWidgetRow still skips any index that is not a real
        /// grid row.
        /// </summary>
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
        /// The toolbar and Delete key act on the grid's current row, and the placeholder is
        /// ignored.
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
        /// Moves the current cell to the row's type column and selects the row. Indices that are
        /// not widget rows are ignored.
        /// </summary>
        private void UpdateSelection(int rowIndex)
        {
            if (IsWidgetRow(rowIndex))
            {
                m_dgvWidgetList.CurrentCell = m_dgvWidgetList.Rows[rowIndex].Cells[m_colWidgetType.Index];
                m_dgvWidgetList.Rows[rowIndex].Selected = true;
            }
        }

        /// <summary>
        /// Used when the user clicks empty grid space. It leaves no current cell and disables the
        /// row buttons.
        /// </summary>
        private void ClearSelection()
        {
            m_dgvWidgetList.CurrentCell = null;
            m_dgvWidgetList.ClearSelection();
            UpdateWidgetButtonsEnabledState(-1);
        }

        /// <summary>
        /// Returns true only when a widget was removed. The widget is removed before its row so
        /// that indices stay matched. Afterwards the same index points to the following widget or
        /// to the placeholder. For example, with widgets at 0..2 and the placeholder at 3, deleting
        /// 2 leaves the placeholder at 2, so nothing is selected and the buttons are disabled.
        /// Deleting 0 selects the former widget 1.
        /// </summary>
        private bool DeleteWidgetRow(int rowIndex, bool askUser)
        {
            if (!IsWidgetRow(rowIndex))
            {
                return false; // not a widget row
            }

            if (rowIndex >= m_widgets.Count)
            {
                return false; // nothing to delete
            }

            if (askUser)
            {
                string widName = m_widgets[rowIndex].Name;
                string message = string.Format(Resources.DeleteWidgetRowFmt, widName);

                // Button2 (Cancel) is the default, so pressing Enter on the prompt keeps the
                // widget.
                if (MessageBox.Show(this, message,
                    Resources.ConfirmWidgetDeletion, MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.OK)
                {
                    return false; // user cancelled deletion
                }
            }

            // remove widget
            m_widgets.RemoveAt(rowIndex);

            // delete row
            m_dgvWidgetList.DeleteRow(rowIndex);

            // update selection
            if (IsWidgetRow(rowIndex))
            {
                UpdateSelection(rowIndex);
                UpdateWidgetButtonsEnabledState(rowIndex);
            }
            else
            {
                UpdateWidgetButtonsEnabledState(-1);
            }

            // Names are rechecked because removing a widget can change whether other rows' names
            // pass validation.
            UpdateWidgetNameColumn();

            // Called again in case the widget count changed whether a new widget is allowed.
            InitializeDgvRowPlaceholder();

            // raise event
            m_parameters.OnWidgetLayoutChanged();

            return true; // widget was deleted
        }

        /// <summary>
        /// Only the grid row is moved here. The matching m_widgets.MoveWidget call is made in
        /// m_dgvWidgetList_RowIndexChanged.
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
        /// Rows.Count includes the placeholder, so 3 or more means at least two widgets, and
        /// RowCount-2 is the last widget row. With two widgets, row 0 can only move down and row 1
        /// only up. With one widget, neither can move. The toolbar buttons and context menu items
        /// are kept in step.
        /// </summary>
        private void UpdateWidgetButtonsEnabledState(int rowIndex)
        {
            bool canMoveUp = false;
            bool canMoveDown = false;
            bool canDelete = false;

            if (IsWidgetRow(rowIndex))
            {
                if (m_dgvWidgetList.Rows.Count >= 3)
                {
                    canMoveUp = rowIndex != 0;
                    canMoveDown = rowIndex != m_dgvWidgetList.RowCount - 2;
                }

                canDelete = true;
            }

            m_tsMoveUpButton.Enabled = canMoveUp;
            m_tsMoveUpRowMenuItem.Enabled = canMoveUp;
            m_tsMoveDownButton.Enabled = canMoveDown;
            m_tsMoveDownRowMenuItem.Enabled = canMoveDown;
            m_tsDeleteButton.Enabled = canDelete;
            m_tsDeleteMenuItem.Enabled = canDelete;
        }

        /// <summary>
        /// Pushes a committed grid edit into the model. Rows past the widgets and the placeholder
        /// are ignored.
        /// </summary>
        private void m_dgvWidgetList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex > m_widgets.Count)
            {
                return;
            }

            if (e.RowIndex == m_dgvWidgetList.NewRowIndex)
            {
                return;
            }

            DataGridViewCell cell = m_dgvWidgetList[e.ColumnIndex, e.RowIndex];

            // A row at index m_widgets.Count that is no longer the placeholder was just started
            // from the placeholder, and no widget backs it yet.
            if (e.RowIndex == m_widgets.Count)
            {
                // last row
                if (e.ColumnIndex == m_colWidgetType.Index)
                {
                    // The chosen category arrives as the cell's formatted value. Its first
                    // sub-item gives the sense mode, and the empty item or a category with no
                    // sub-items creates nothing.
                    CyWidgetDropDownItem item = cell.FormattedValue as CyWidgetDropDownItem;
                    if (item != null && item.SubItems.Length != 0)
                    {
                        CyEWidgetType widgetType = item.Key;
                        CyESensingMode tuningMode = item.SubItems[0].SubKey;

                        if (widgetType != CyEWidgetType.None)
                        {
                            m_parameters.CreateWidget(widgetType, tuningMode);
                            
                            // Fills the row from m_widgets[e.RowIndex]. This assumes CreateWidget
                            // added the widget at the end; otherwise ApplyWidgetToRow's range
                            // check returns without writing.
                            ApplyWidgetToRow(e.RowIndex);
                            m_parameters.OnWidgetLayoutChanged();
                        }
                    }
                }
            }
            else if (e.RowIndex < m_widgets.Count)
            {
                CyWidget widget = m_widgets[e.RowIndex];

                if (e.ColumnIndex == m_colWidgetType.Index)
                {
                    // A type cell that somehow became editable is locked again and the row is
                    // rewritten from its widget.
                    if (!cell.ReadOnly)
                    {
                        cell.ReadOnly = true;
                        ApplyWidgetToRow(e.RowIndex);
                    }
                }
                else if (e.ColumnIndex == m_colWidgetName.Index)
                {
                    string oldName = widget.Name;
                    string newName = cell.Value != null ? cell.Value.ToString() : null;

                    // The widget is renamed only when validation passes. Otherwise the typed text
                    // stays in the cell with the error beside it.
                    CyCustErr err = m_widgets.ValidateWidgetName(widget, newName);
                    if (err.IsOk)
                    {
                        cell.ErrorText = string.Empty;
                        widget.Name = newName;
                        m_widgets.OnWidgetNameChanged(oldName, newName);
                    }
                    else
                    {
                        cell.ErrorText = err.Message;
                    }

                    UpdateWidgetNameColumn();
                }
                else if (e.ColumnIndex == m_colSensingMode.Index)
                {
                    // Changing the mode can change the electrode ranges, the labels and whether a
                    // finger cap applies, so those cells are rebuilt. The mode cell is refreshed
                    // last with setValue false, which keeps the chosen value but recomputes its
                    // items and error.
                    CyESensingMode mode = (CyESensingMode)cell.Value;
                    if (mode != widget.Mode)
                    {
                        widget.ChangeMode(mode);

                        UpdateRowCountCell(e.RowIndex);
                        UpdateRowLabelCell(e.RowIndex);
                        UpdateColumnCountCell(e.RowIndex);
                        UpdateColumnLabelCell(e.RowIndex);
                        UpdateFingerCapCell(e.RowIndex);

                        UpdateSensingModeCell(e.RowIndex, false, true);
                    }
                }
                else if (e.ColumnIndex == m_colColumnCount.Index)
                {
                    // Non-int values are ignored. For an ISX button the row count follows the
                    // column count, so 4 sets both counts to 4, and the row count cell is
                    // refreshed to match.
                    if (cell.Value is int)
                    {
                        int count = (int)cell.Value;

                        if (widget.IsDual)
                        {
                            widget.ColumnCount = count;
                        }
                        else
                        {
                            widget.ElectrodeCount = count;
                        }

                        if (widget.IsIsxButton)
                        {
                            widget.RowCount = count;
                        }

                        UpdateRowCountCell(e.RowIndex);
                    }
                }
                else if (e.ColumnIndex == m_colRowCount.Index)
                {
                    if (cell.Value is int)
                    {
                        int count = (int)cell.Value;

                        // Only dual widgets have an independent row count. For other widgets
                        // CellBeginEdit already cancels editing of this column.
                        if (widget.IsDual)
                        {
                            widget.RowCount = count;
                            UpdateColumnCountCell(e.RowIndex);
                        }
                    }

                }
                else if (e.ColumnIndex == m_colFingerCap.Index)
                {
                    string newVal = cell.Value as string;

                    if (newVal != null)
                    {
                        // Cuts the text at the last "pf" in any letter case and drops trailing
                        // line breaks. TryParse uses the current culture and accepts trailing
                        // spaces. For example, "1.5 pF" becomes "1.5 " and parses as 1.5.
                        int i = newVal.ToLowerInvariant().LastIndexOf("pf");
                        if (i >= 0)
                        {
                            newVal = newVal.Substring(0, i);
                        }

                        newVal = newVal.TrimEnd('\r', '\n');

                        CyCustErr err;

                        double val;
                        if (Double.TryParse(newVal, out val))
                        {
                            // The value is stored on the widget before its error is read. A value
                            // that parses but fails the check is kept, and the cell shows the
                            // error.
                            widget.Properties.UpdateFingerCap(val);
                            err = widget.Properties.GetFingerCapError();
                        }
                        else
                        {
                            err = new CyCustErr("Finger capacitance is not in a valid format");
                        }

                        if (err.IsOk)
                        {
                            cell.ErrorText = string.Empty;
                            // On success the cell is rewritten in the standard format, for example
                            // from typed text to the formatted value.
                            cell.Value = CyFormat.FingerCapFormat(widget.Properties.FingerCap);
                        }
                        else
                        {
                            cell.ErrorText = err.Message;
                        }
                    }                    
                }
                else
                {
                    // Edits in other columns, such as the read-only labels, end here without a
                    // layout event.
                    return;
                }
                
                // Edits to existing widgets raise WidgetLayoutChanged only in global edit mode,
                // while creating a widget always raises it.
                if (m_settings.GlobalEditMode)
                {
                    m_parameters.OnWidgetLayoutChanged();
                }
            }
        }

        private void m_colSensingMode_Format(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Enum.IsDefined guards the cast, and a value outside the enum is left to display as
            // it is.
            if (IsWidgetRow(e.RowIndex) && e.Value != null && Enum.IsDefined(typeof(CyESensingMode), e.Value))
            {
                CyESensingMode val = (CyESensingMode)e.Value;
                e.Value = CyFormat.SensingModeFormat(val);
            }
        }

        private void m_colFingerCap_Format(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Widgets without a finger cap show the N/A text instead of the stored number. The
            // placeholder row is not affected.
            if (IsWidgetRow(e.RowIndex) && e.Value != null && !m_widgets[e.RowIndex].Properties.HasFingerCap)
            {
                e.Value = Resources.NA;
            }
        }

        #endregion

        #region UI Events

        /// <summary>
        /// Raised after a row moves in the grid. The selection follows the row, and the widget is
        /// moved in m_widgets so that the index mapping holds.
        /// </summary>
        private void m_dgvWidgetList_RowIndexChanged(object sender, GarbeRiaGridViewRowIndexChangedEventArgs e)
        {
            UpdateSelection(e.RowIndexNew);

            m_widgets.MoveWidget(e.RowIndexOld, e.RowIndexNew);
            m_parameters.OnWidgetLayoutChanged();
        }

        private void m_dgvWidgetList_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits at once except in the columns excluded in CommitCellEdit.
            CommitCellEdit();
        }

        private void m_dgvWidgetList_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewCell currCell = m_dgvWidgetList.CurrentCell;
            if (currCell != null)
            {
                int rowIndex = currCell.RowIndex;
                int colIndex = currCell.ColumnIndex;

                // On the placeholder row only the type cell may look selected.
                if (rowIndex == m_dgvWidgetList.NewRowIndex && colIndex != m_colWidgetType.Index)
                {
                    m_dgvWidgetList.ClearSelection();
                }
            }

            // The whole grid is repainted because the merged sensing-element cells draw their
            // highlight from the selection state of neighbouring cells.
            m_dgvWidgetList.Invalidate();
        }

        private void m_dgvWidgetList_DragEnter(object sender, DragEventArgs e)
        {
            // When a row is being dragged, it becomes the selected row.
            DataGridViewRow row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
            if (row != null)
            {
                UpdateSelection(row.Index);
            }
        }

        /// <summary>
        /// Raised when the grid turns the placeholder into a real row and appends a fresh
        /// placeholder. The new placeholder gets the read-only rules and drop-down, and nothing
        /// stays current.
        /// </summary>
        private void m_dgvWidgetList_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            m_dgvWidgetList.CurrentCell = null;
            InitializeDgvRowPlaceholder();
            UpdateWidgetButtonsEnabledState(-1);
        }

        private void m_dgvWidgetList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Entering a row recomputes which move and delete actions apply to it.
            UpdateWidgetButtonsEnabledState(e.RowIndex);
        }

        private void m_dgvWidgetList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DataGridView.HitTestInfo hit = m_dgvWidgetList.HitTest(e.X, e.Y);
                if (hit.Type == DataGridViewHitTestType.RowHeader)
                {
                    // Double-clicking a row header deletes that widget after asking the user to
                    // confirm.
                    DeleteWidgetRow(hit.RowIndex, true);
                }
            }
        }

        private void m_dgvWidgetList_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // make cell readonly for the "number of row" in case of columns
            if (IsWidgetRow(e.RowIndex) && e.ColumnIndex == m_colRowCount.Index && !m_widgets[e.RowIndex].IsDual)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Draws the four sensing-element columns as one group. In the header, the column count
        /// cell paints one box across all four widths with a shared title, and the other three
        /// paint only lines. The placeholder does the same with the column count cell's text. Dual
        /// rows paint each cell on its own. Single rows paint the column count cell and a widened
        /// column label cell, and their row count and row label cells get no fill. Other columns
        /// keep default painting.
        /// </summary>
        private void m_dgvWidgetList_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            {
                if (e.ColumnIndex == m_colColumnCount.Index || e.ColumnIndex == m_colColumnLabel.Index ||
                    e.ColumnIndex == m_colRowCount.Index || e.ColumnIndex == m_colRowLabel.Index)
                {
                    bool isHeaderRow = e.RowIndex == -1;
                    bool isPlaceholderRow = e.RowIndex == m_dgvWidgetList.NewRowIndex;
                    bool isNormalRow = e.RowIndex >= 0 && e.RowIndex < m_widgets.Count;
                    bool isColumnCountCell = e.ColumnIndex == m_colColumnCount.Index;
                    bool isColumnLabelCell = e.ColumnIndex == m_colColumnLabel.Index;
                    bool isRowCountCell = e.ColumnIndex == m_colRowCount.Index;
                    bool isRowLabelCell = e.ColumnIndex == m_colRowLabel.Index;

                    bool isRowDual = false;
                    if (isNormalRow)
                    {
                        isRowDual = m_widgets[e.RowIndex].IsDual;
                    }

                    // Header cells come from the column, while body cells come from the row, so
                    // one text and bounds path serves both.
                    DataGridViewCell formattedCell = isHeaderRow ?
                        m_dgvWidgetList.Columns[e.ColumnIndex].HeaderCell :
                        m_dgvWidgetList.Rows[e.RowIndex].Cells[e.ColumnIndex];

                    // A header cell's formatted value is its value (Mono's header cells give none).
                    string text = (isHeaderRow ? formattedCell.Value : formattedCell.FormattedValue).ToString();
                    bool selected = formattedCell.Selected;
                    bool paint = true;

                    Rectangle rectangle = Rectangle.Empty;

                    if (isHeaderRow)
                    {
                        if (isColumnCountCell)
                        {
                            // merged cell for Number of Senssing Params
                            int totalWidth = m_colColumnCount.Width + m_colColumnLabel.Width + m_colRowCount.Width + m_colRowLabel.Width;
                            rectangle = new Rectangle(e.CellBounds.Left, e.CellBounds.Top + 1, totalWidth, e.CellBounds.Height);
                            text = Resources.SensingElementsColumnHeader;
                            selected = false;
                        }
                        else
                        {
                            // ignore Sensig Element Columns and Row
                            paint = false;
                        }

                    }
                    else if (isPlaceholderRow)
                    {
                        if (isColumnCountCell)
                        {
                            int totalWidth = m_colColumnCount.Width + m_colColumnLabel.Width + m_colRowCount.Width + m_colRowLabel.Width;

                            rectangle = new Rectangle(e.CellBounds.Left, e.CellBounds.Top, totalWidth, e.CellBounds.Height);
                        }
                        else
                        {
                            paint = false;
                        }
                    }
                    else if (isNormalRow)
                    {
                        DataGridViewRow thisRow = m_dgvWidgetList.Rows[e.RowIndex];
                        rectangle = new Rectangle(e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Width, e.CellBounds.Height - 1);
                        // Rectangles are one pixel shorter so the fill does not cover the bottom
                        // grid line drawn below.
                        paint = isRowDual || isColumnCountCell || isColumnLabelCell;

                        if (isColumnLabelCell)
                        {
                            // Width starts from the row label column width. For single rows the
                            // row count and row label widths are added, so with a row count width
                            // of 50 and a row label width of 40 a dual row gets 40 and a single
                            // row gets 130. A single row also shows as selected when any of its
                            // three merged cells is selected.
                            int width = m_colRowLabel.Width;

                            if (!isRowDual)
                            {
                                width += m_colRowCount.Width + m_colRowLabel.Width;

                                selected = thisRow.Cells[m_colColumnLabel.Index].Selected ||
                                    thisRow.Cells[m_colRowCount.Index].Selected ||
                                    thisRow.Cells[m_colRowLabel.Index].Selected;
                            }

                            rectangle.Width = width;
                        }
                    }
                    else
                    {
                        // Any other row, such as one just started from the placeholder and not yet
                        // backed by a widget, is left to default painting.
                        return;
                    }

                    if (paint)
                    {
                        Color textColor = selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor;

                        using (Brush brush = new SolidBrush(selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor))
                        {
                            e.Graphics.FillRectangle(brush, rectangle);
                        }

                        Rectangle textBounds = formattedCell.ContentBounds;
                        // Header text sits one pixel up. Body text moves up by the gap between the
                        // content bottom and the cell bottom, less 2. For example, a cell 24 high
                        // with content ending at 20 moves the text up 2 pixels.
                        int dy = isHeaderRow ? 1 : e.CellBounds.Height - formattedCell.ContentBounds.Bottom - 2;
                        textBounds.Offset(rectangle.X, rectangle.Y - dy);
                        textBounds.Width = rectangle.Width;

                        TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.PreserveGraphicsClipping;
                        if (isHeaderRow)
                        {
                            flags |= TextFormatFlags.VerticalCenter;
                        }
                        else
                        {
                            flags |= TextFormatFlags.Bottom;
                        }
                        // WordBreak lets the shared header title wrap inside the merged box.
                        TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, textBounds, textColor, flags);
                    }

                    // Draw Window Lines

                    Pen pen = SystemPens.ControlDark;

                    // Vertical lines decide which cells look merged. Header and placeholder cells
                    // draw only the group's outer left and right edges. Single rows box the column
                    // count cell and draw one box around the other three. Dual rows box every
                    // cell.
                    bool vLeft = true;
                    bool vRight = true;
                    if (isHeaderRow || isPlaceholderRow)
                    {
                        vLeft = isColumnCountCell;
                        vRight = isRowLabelCell;
                    }
                    else if (isNormalRow && !isRowDual)
                    {
                        vLeft = isColumnCountCell || isColumnLabelCell;
                        vRight = isColumnCountCell || isRowLabelCell;
                    }

                    // Body rows draw their top line one pixel higher so it overlaps the previous
                    // row's bottom line instead of doubling it.
                    int top = isHeaderRow ? e.CellBounds.Top : e.CellBounds.Top - 1;
                    e.Graphics.DrawLine(pen, e.CellBounds.Left, top, e.CellBounds.Right, top);
                    e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
                    
                    if (vLeft)
                        e.Graphics.DrawLine(pen, e.CellBounds.Left - 1, e.CellBounds.Top, e.CellBounds.Left - 1, e.CellBounds.Bottom);
                    
                    if (vRight)
                        e.Graphics.DrawLine(pen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);

                    // Set even when nothing was filled, so the grid skips its own painting for
                    // these four columns.
                    e.Handled = true;
                }
            }
        }

        private void m_dgvWidgetList_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Delete asks for confirmation before removing the current widget.
                case Keys.Delete:
                    DeleteCurrentWidget();
                    break;
            }
        }

        /// <summary>
        /// For widget rows the type column only selects the row. For a non-widget row past the
        /// first, editing starts right away and the editing control is prepared, so one click opens
        /// the type drop-down.
        /// </summary>
        private void m_dgvWidgetList_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Single click on CyWidgetTypeCell must open dropdown
            if (e.ColumnIndex == m_colWidgetType.Index)
            {
                if (IsWidgetRow(e.RowIndex))
                {
                    UpdateSelection(e.RowIndex);
                }
                else if (e.RowIndex > 0)// placeholder
                {
                    m_dgvWidgetList.BeginEdit(false);
                    IDataGridViewEditingControl control = m_dgvWidgetList.EditingControl as IDataGridViewEditingControl;
                    if (control != null)
                    {
                        control.PrepareEditingControlForEdit(false);
                    }
                }
            }
        }

        /// <summary>
        /// Every added row gets the full drop-down in its first cell, which is the widget type
        /// column because of the column order in InitializeComponent. UpdateWidgetTypeCell later
        /// narrows it for rows that hold a widget.
        /// </summary>
        private void m_dgvWidgetList_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            for (int i = e.RowIndex; i < e.RowIndex + e.RowCount; i++)
            {
                if (i < m_dgvWidgetList.Rows.Count)
                {
                    DataGridViewRow row = m_dgvWidgetList.Rows[i];
                    if (row.Cells.Count > 0)
                    {
                        CyWidgetTypeCell cell = row.Cells[0] as CyWidgetTypeCell;
                        if (cell != null)
                        {
                            cell.DropDown = m_widgetDropDown;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The row menu is never offered on the placeholder. On a cell it is offered unless the
        /// click lands on the cell currently in edit mode. Row headers always allow it, and other
        /// areas never do.
        /// </summary>
        bool IsContextMenuAllowed(DataGridView.HitTestInfo hit)
        {
            if (hit.RowIndex == m_dgvWidgetList.NewRowIndex)
            {
                return false;
            }

            switch (hit.Type)
            {
                case DataGridViewHitTestType.Cell:
                    {
                        DataGridViewCell curr = m_dgvWidgetList.CurrentCell;

                        if (curr == null)
                            return true;

                        return hit.ColumnIndex != curr.ColumnIndex || 
                            hit.RowIndex != curr.RowIndex || 
                            !m_dgvWidgetList.IsCurrentCellInEditMode;
                    }
                case DataGridViewHitTestType.RowHeader:
                    return true;
                default:
                    return false;
            }
        }

        private void m_dgvWidgetList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DataGridView.HitTestInfo hit = m_dgvWidgetList.HitTest(e.X, e.Y);

                // A left click outside any cell, header or row clears the selection and disables
                // the row buttons.
                if (hit.Type == DataGridViewHitTestType.None)
                {
                    ClearSelection();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hit = m_dgvWidgetList.HitTest(e.X, e.Y);
                
                if (IsContextMenuAllowed(hit))
                {
                    // The clicked row is selected without moving the current cell, so the menu
                    // actions below read SelectedRows instead of CurrentRow.
                    m_dgvWidgetList.Rows[hit.RowIndex].Selected = true;
                    m_rowMenu.Show(m_dgvWidgetList, e.Location);
                } 
            }
        }

        /// <summary>
        /// Recomputes the button state for the row the right click selected, since selecting a row
        /// this way does not raise RowEnter.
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
            // MultiSelect is off, so at most one row is selected and that row is the target.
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

        /// <summary>
        /// Shown only when the parameters report a dual-block configuration.
        /// </summary>
        private void UpdateScanOrderInfoPanel()
        {
            m_panelScanOrderInfo.Visible = m_parameters.IsDualBlock();
        }

        /// <summary>
        /// Refreshes the counts strip. Required pins turn red when they exceed the available count,
        /// for example 10 required and 8 available. When the available count cannot be obtained,
        /// the N/A text is shown and no red is applied.
        /// </summary>
        private void UpdateSensorResources()
        {
            int csdElectrodes = m_widgets.GetCsdElectrodeCount();
            int csxElectrodes = m_widgets.GetCsxElectrodeCount();
            int isxElectrodes = m_widgets.GetIsxElectrodeCount();
            int pinsRequired = m_parameters.Pins.GetRequiredPinsCount();

            int pinsAvailable;
            string pinsAvailableText;
            Color pinsRequiredColor = SystemColors.ControlText;
            if (m_parameters.GetTotalAvailablePinsCount(out pinsAvailable))
            {
                pinsAvailableText = pinsAvailable.ToString();
                if(pinsRequired > pinsAvailable)
                    pinsRequiredColor = Color.Red;
            }
            else
            {
                pinsAvailableText = Resources.NA;
            }

            // The instance parameter "IndSenseCount" sets the limit when it is positive; otherwise
            // the tool query's maximum is used.
            int isxLimit = m_parameters.Inst.GetValue<int>("IndSenseCount") > 0 ?
                m_parameters.Inst.GetValue<int>("IndSenseCount") : m_toolQuery.MaxIsxSensors;

            // Uses integer division. For example, 7 ISX electrodes give 3, so a limit of 2 turns
            // the count red and a limit of 3 does not.
            if (isxLimit < isxElectrodes / 2)
            {
                m_tsIsxElectrodes.ForeColor = Color.Red;
            }
            else
            {
                m_tsIsxElectrodes.ForeColor = SystemColors.WindowText;
            }

            m_tsCsdElectrodes.Text = csdElectrodes.ToString();
            m_tsCsxElectrodes.Text = csxElectrodes.ToString();
            m_tsIsxElectrodes.Text = isxElectrodes.ToString();

            // A count and its caption appear only when both the device and the settings support
            // that sensing type.
            bool visible = m_toolQuery.IsCsdSupported && m_settings.IsCsdSupported;
            m_tsCsdElectrodes.Visible = visible;
            m_lblCsdElectrodes.Visible = visible;

            visible = m_toolQuery.IsCsxSupported && m_settings.IsCsxSupported;
            m_tsCsxElectrodes.Visible = visible;
            m_lblCsxElectrodes.Visible = visible;

            visible = m_toolQuery.IsIsxSupportedByDevice && m_settings.IsIsxSupported;
            m_tsIsxElectrodes.Visible = visible;
            m_lblIsxElectrodes.Visible = visible;

            m_tsPinsRequired.Text = pinsRequired.ToString();
            m_tsPinsRequired.ForeColor = pinsRequiredColor;

            m_tsPinsAvailable.Text = pinsAvailableText;
        }

        private void CyBasicTab_Load(object sender, EventArgs e)
        {
            // Puts keyboard focus on the grid when the tab first loads.
            m_dgvWidgetList.Focus();
        }

        /// <summary>
        /// Tags are set here and then used to look up each column header's tooltip. All four
        /// sensing-element columns share one tag and so share one tooltip. A missing or empty help
        /// entry leaves the tooltip unchanged.
        /// </summary>
        private void m_parameters_HelpLoaded(object sender, CyResourceEventArgs e)
        {
            // assign tags used in initializing tool ttips
            m_colWidgetType.Tag = "WidgetTypeColumn";
            m_colWidgetName.Tag = "WidgetNameColumn";
            m_colSensingMode.Tag = "SensingModeColumn";
            m_colColumnCount.Tag = "SensingElementsColumn";
            m_colColumnLabel.Tag = "SensingElementsColumn";
            m_colRowCount.Tag = "SensingElementsColumn";
            m_colRowLabel.Tag = "SensingElementsColumn";
            m_colFingerCap.Tag = "FingerCpColumn";

            foreach (DataGridViewColumn col in m_dgvWidgetList.Columns)
            {
                string tag = col.Tag as string;
                if (tag != null)
                {
                    string helpRes = e.Resources.GetHelpResource(tag);
                    if (!string.IsNullOrEmpty(helpRes))
                    {
                        col.HeaderCell.ToolTipText = helpRes;
                    }
                }
            }
        }

        #endregion

        #region Local Events

        private void m_parameters_CsdTuningModeChanged(object sender, EventArgs e)
        {
            // clear current selection, as the current cell is too complicated cel
            m_dgvWidgetList.CurrentCell = null;

            // Values are recomputed before the cells are rebuilt, so the column shows the new
            // mode's values, items and errors.
            UpdateFingerCapValues();
            UpdateFingerCapColumn();
        }

        /// <summary>
        /// Shield pin count, pin layout and available pin count changes only affect the counts
        /// strip.
        /// </summary>
        private void m_parameters_CsdShieldPinCountChanged(object sender, EventArgs e)
        {
            UpdateSensorResources();
        }

        private void m_parameters_SlotLayoutChanged(object sender, EventArgs e)
        {
            // Slot layout changes can change which sense modes are allowed, whether the info panel
            // shows and the counts.
            UpdateSensingModeColumn();
            UpdateScanOrderInfoPanel();
            UpdateSensorResources();
        }

        private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
        {
            // A widget added or removed can change whether the tuning combo is usable and what the
            // counts are.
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

        #region Dispose
        /// <summary>
        /// Detaches the constructor's m_parameters handlers so that object no longer holds
        /// references to this tab, then disposes the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_cbCsdTuningMode.Format -= new ListControlConvertEventHandler(m_cbCsdTuningMode_Format);
                m_parameters.CsdTuningModeChanged -= new EventHandler(m_parameters_CsdTuningModeChanged);
                m_parameters.CsdShieldPinCountChanged -= new EventHandler(m_parameters_CsdShieldPinCountChanged);
                m_parameters.SlotLayoutChanged -= new EventHandler(m_parameters_SlotLayoutChanged);
                m_parameters.WidgetLayoutChanged -= new EventHandler(m_parameters_WidgetLayoutChanged);
                m_parameters.PinLayoutChanged -= new EventHandler(m_parameters_PinLayoutChanged);
                m_parameters.AvailablePinCountChanged -= new EventHandler(m_parameters_AvailablePinCountChanged);
                m_parameters.HelpLoaded -= new EventHandler<CyResourceEventArgs>(m_parameters_HelpLoaded);

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code

        /// <summary>
        /// Designer setup. The order of the Columns.AddRange call sets the column indices, so the
        /// widget type column is index 0 as RowsAdded expects. EditOnEnter opens a cell's editor as
        /// soon as it becomes current, and MultiSelect off keeps at most one selected row for the
        /// menu handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyBasicTab));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.m_cbCsdTuningMode = new ComboBox();
            this.m_lblCsdTuningMode = new Label();
            this.m_panelCsdTuning = new Panel();
            this.m_rowMenu = new ContextMenuStrip(this.components);
            this.m_tsMoveUpRowMenuItem = new ToolStripMenuItem();
            this.m_tsMoveDownRowMenuItem = new ToolStripMenuItem();
            this.m_tsDeleteMenuItem = new ToolStripMenuItem();
            this.m_dgvWidgetList = new GarbeRiaGridView();
            this.m_colWidgetType = new CyWidgetTypeColumn();
            this.m_colWidgetName = new DataGridViewTextBoxColumn();
            this.m_colSensingMode = new CyComboBoxColumn();
            this.m_colColumnCount = new CyNumericUpDownColumn();
            this.m_colColumnLabel = new DataGridViewTextBoxColumn();
            this.m_colRowCount = new CyNumericUpDownColumn();
            this.m_colRowLabel = new DataGridViewTextBoxColumn();
            this.m_colFingerCap = new CyComboBoxColumn();
            this.m_panelTop = new Panel();
            this.m_tsWidgetButtons = new ToolStrip();
            this.m_tsMoveUpButton = new ToolStripButton();
            this.m_tsMoveDownButton = new ToolStripButton();
            this.m_tsDeleteButton = new ToolStripButton();
            this.m_gbSensorsResources = new GroupBox();
            this.m_tsSensorsResources = new ToolStrip();
            this.m_lblCsdElectrodes = new ToolStripLabel();
            this.m_tsCsdElectrodes = new ToolStripLabel();
            this.m_lblCsxElectrodes = new ToolStripLabel();
            this.m_tsCsxElectrodes = new ToolStripLabel();
            this.m_lblIsxElectrodes = new ToolStripLabel();
            this.m_tsIsxElectrodes = new ToolStripLabel();
            this.m_lblPinsRequired = new ToolStripLabel();
            this.m_tsPinsRequired = new ToolStripLabel();
            this.m_lblPinsAvailable = new ToolStripLabel();
            this.m_tsPinsAvailable = new ToolStripLabel();
            this.m_panelScanOrderInfo = new CyInfoPanel();
            this.m_panelCsdTuning.SuspendLayout();
            this.m_rowMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvWidgetList)).BeginInit();
            this.m_panelTop.SuspendLayout();
            this.m_tsWidgetButtons.SuspendLayout();
            this.m_gbSensorsResources.SuspendLayout();
            this.m_tsSensorsResources.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_cbCsdTuningMode
            // 
            resources.ApplyResources(this.m_cbCsdTuningMode, "m_cbCsdTuningMode");
            this.m_cbCsdTuningMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbCsdTuningMode.FormattingEnabled = true;
            this.m_cbCsdTuningMode.Name = "m_cbCsdTuningMode";
            this.m_cbCsdTuningMode.Tag = "CsdTuningMode";
            this.m_cbCsdTuningMode.SelectedIndexChanged += new EventHandler(this.m_cbCsdTuningMode_SelectedIndexChanged);
            // 
            // m_lblCsdTuningMode
            // 
            resources.ApplyResources(this.m_lblCsdTuningMode, "m_lblCsdTuningMode");
            this.m_lblCsdTuningMode.Name = "m_lblCsdTuningMode";
            this.m_lblCsdTuningMode.Tag = "CsdTuningMode";
            // 
            // m_panelCsdTuning
            // 
            resources.ApplyResources(this.m_panelCsdTuning, "m_panelCsdTuning");
            this.m_panelCsdTuning.Controls.Add(this.m_cbCsdTuningMode);
            this.m_panelCsdTuning.Controls.Add(this.m_lblCsdTuningMode);
            this.m_panelCsdTuning.Name = "m_panelCsdTuning";
            this.m_panelCsdTuning.Tag = "";
            // 
            // m_rowMenu
            // 
            this.m_rowMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_rowMenu.Items.AddRange(new ToolStripItem[] {
            this.m_tsMoveUpRowMenuItem,
            this.m_tsMoveDownRowMenuItem,
            this.m_tsDeleteMenuItem});
            this.m_rowMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.m_rowMenu, "m_rowMenu");
            this.m_rowMenu.Opening += new CancelEventHandler(this.m_rowMenu_Opening);
            // 
            // m_tsMoveUpRowMenuItem
            // 
            this.m_tsMoveUpRowMenuItem.Image = Images.MoveUp;
            this.m_tsMoveUpRowMenuItem.Name = "m_tsMoveUpRowMenuItem";
            resources.ApplyResources(this.m_tsMoveUpRowMenuItem, "m_tsMoveUpRowMenuItem");
            this.m_tsMoveUpRowMenuItem.Click += new EventHandler(this.m_tsMoveUpRowMenuItem_Click);
            // 
            // m_tsMoveDownRowMenuItem
            // 
            this.m_tsMoveDownRowMenuItem.Image = Images.MoveDown;
            this.m_tsMoveDownRowMenuItem.Name = "m_tsMoveDownRowMenuItem";
            resources.ApplyResources(this.m_tsMoveDownRowMenuItem, "m_tsMoveDownRowMenuItem");
            this.m_tsMoveDownRowMenuItem.Click += new EventHandler(this.m_tsMoveDownRowMenuItem_Click);
            // 
            // m_tsDeleteMenuItem
            // 
            this.m_tsDeleteMenuItem.Image = Images.Delete;
            this.m_tsDeleteMenuItem.Name = "m_tsDeleteMenuItem";
            resources.ApplyResources(this.m_tsDeleteMenuItem, "m_tsDeleteMenuItem");
            this.m_tsDeleteMenuItem.Click += new EventHandler(this.m_tsDeleteMenuItem_Click);
            // 
            // m_dgvWidgetList
            // 
            this.m_dgvWidgetList.AllowDrop = true;
            this.m_dgvWidgetList.AllowUserToDeleteRows = false;
            this.m_dgvWidgetList.AllowUserToResizeColumns = false;
            this.m_dgvWidgetList.AllowUserToResizeRows = false;
            this.m_dgvWidgetList.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.m_dgvWidgetList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_dgvWidgetList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dgvWidgetList.Columns.AddRange(new DataGridViewColumn[] {
            this.m_colWidgetType,
            this.m_colWidgetName,
            this.m_colSensingMode,
            this.m_colColumnCount,
            this.m_colColumnLabel,
            this.m_colRowCount,
            this.m_colRowLabel,
            this.m_colFingerCap});
            resources.ApplyResources(this.m_dgvWidgetList, "m_dgvWidgetList");
            this.m_dgvWidgetList.EditMode = DataGridViewEditMode.EditOnEnter;
            this.m_dgvWidgetList.EnableHeadersVisualStyles = false;
            this.m_dgvWidgetList.MultiSelect = false;
            this.m_dgvWidgetList.Name = "m_dgvWidgetList";
            this.m_dgvWidgetList.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.m_dgvWidgetList.RowHeadersVisible = false;
            this.m_dgvWidgetList.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.m_dgvWidgetList.RowTemplate.DefaultCellStyle.BackColor = SystemColors.Window;
            this.m_dgvWidgetList.RowTemplate.Height = 24;
            this.m_dgvWidgetList.SkipCellMouseDown = false;
            this.m_dgvWidgetList.TabStop = false;
            this.m_dgvWidgetList.Tag = "";
            this.m_dgvWidgetList.RowIndexChanged += new EventHandler<GarbeRiaGridViewRowIndexChangedEventArgs>(this.m_dgvWidgetList_RowIndexChanged);
            this.m_dgvWidgetList.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.m_dgvWidgetList_CellBeginEdit);
            this.m_dgvWidgetList.CellEnter += new DataGridViewCellEventHandler(this.m_dgvWidgetList_CellEnter);
            this.m_dgvWidgetList.CellPainting += new DataGridViewCellPaintingEventHandler(this.m_dgvWidgetList_CellPainting);
            this.m_dgvWidgetList.CellValueChanged += new DataGridViewCellEventHandler(this.m_dgvWidgetList_CellValueChanged);
            this.m_dgvWidgetList.CurrentCellDirtyStateChanged += new EventHandler(this.m_dgvWidgetList_CurrentCellDirtyStateChanged);
            this.m_dgvWidgetList.RowEnter += new DataGridViewCellEventHandler(this.m_dgvWidgetList_RowEnter);
            this.m_dgvWidgetList.RowsAdded += new DataGridViewRowsAddedEventHandler(this.m_dgvWidgetList_RowsAdded);
            this.m_dgvWidgetList.SelectionChanged += new EventHandler(this.m_dgvWidgetList_SelectionChanged);
            this.m_dgvWidgetList.UserAddedRow += new DataGridViewRowEventHandler(this.m_dgvWidgetList_UserAddedRow);
            this.m_dgvWidgetList.DragEnter += new DragEventHandler(this.m_dgvWidgetList_DragEnter);
            this.m_dgvWidgetList.KeyDown += new KeyEventHandler(this.m_dgvWidgetList_KeyDown);
            this.m_dgvWidgetList.MouseDoubleClick += new MouseEventHandler(this.m_dgvWidgetList_MouseDoubleClick);
            this.m_dgvWidgetList.MouseDown += new MouseEventHandler(this.m_dgvWidgetList_MouseDown);
            // 
            // m_colWidgetType
            // 
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.m_colWidgetType.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.m_colWidgetType, "m_colWidgetType");
            this.m_colWidgetType.Name = "m_colWidgetType";
            this.m_colWidgetType.Resizable = DataGridViewTriState.False;
            // 
            // m_colWidgetName
            // 
            this.m_colWidgetName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.m_colWidgetName, "m_colWidgetName");
            this.m_colWidgetName.MaxInputLength = 16;
            this.m_colWidgetName.Name = "m_colWidgetName";
            this.m_colWidgetName.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colSensingMode
            // 
            resources.ApplyResources(this.m_colSensingMode, "m_colSensingMode");
            this.m_colSensingMode.Name = "m_colSensingMode";
            this.m_colSensingMode.Resizable = DataGridViewTriState.False;
            // 
            // m_colColumnCount
            // 
            this.m_colColumnCount.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.m_colColumnCount, "m_colColumnCount");
            this.m_colColumnCount.Name = "m_colColumnCount";
            this.m_colColumnCount.Resizable = DataGridViewTriState.False;
            // 
            // m_colColumnLabel
            // 
            this.m_colColumnLabel.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.m_colColumnLabel, "m_colColumnLabel");
            this.m_colColumnLabel.Name = "m_colColumnLabel";
            this.m_colColumnLabel.ReadOnly = true;
            this.m_colColumnLabel.Resizable = DataGridViewTriState.False;
            this.m_colColumnLabel.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colRowCount
            // 
            this.m_colRowCount.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.m_colRowCount, "m_colRowCount");
            this.m_colRowCount.Name = "m_colRowCount";
            this.m_colRowCount.Resizable = DataGridViewTriState.False;
            // 
            // m_colRowLabel
            // 
            this.m_colRowLabel.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.m_colRowLabel, "m_colRowLabel");
            this.m_colRowLabel.Name = "m_colRowLabel";
            this.m_colRowLabel.ReadOnly = true;
            this.m_colRowLabel.Resizable = DataGridViewTriState.False;
            this.m_colRowLabel.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colFingerCap
            // 
            this.m_colFingerCap.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.m_colFingerCap, "m_colFingerCap");
            this.m_colFingerCap.Name = "m_colFingerCap";
            this.m_colFingerCap.Resizable = DataGridViewTriState.False;
            // 
            // m_panelTop
            // 
            this.m_panelTop.Controls.Add(this.m_panelCsdTuning);
            this.m_panelTop.Controls.Add(this.m_tsWidgetButtons);
            resources.ApplyResources(this.m_panelTop, "m_panelTop");
            this.m_panelTop.Name = "m_panelTop";
            // 
            // m_tsWidgetButtons
            // 
            resources.ApplyResources(this.m_tsWidgetButtons, "m_tsWidgetButtons");
            this.m_tsWidgetButtons.GripStyle = ToolStripGripStyle.Hidden;
            this.m_tsWidgetButtons.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_tsWidgetButtons.Items.AddRange(new ToolStripItem[] {
            this.m_tsMoveUpButton,
            this.m_tsMoveDownButton,
            this.m_tsDeleteButton});
            this.m_tsWidgetButtons.Name = "m_tsWidgetButtons";
            this.m_tsWidgetButtons.RenderMode = ToolStripRenderMode.System;
            // 
            // m_tsMoveUpButton
            // 
            this.m_tsMoveUpButton.Image = Images.MoveUp;
            resources.ApplyResources(this.m_tsMoveUpButton, "m_tsMoveUpButton");
            this.m_tsMoveUpButton.Name = "m_tsMoveUpButton";
            this.m_tsMoveUpButton.Tag = "WidgetMoveUp";
            this.m_tsMoveUpButton.Click += new EventHandler(this.m_tsButtonMoveUp_Click);
            // 
            // m_tsMoveDownButton
            // 
            this.m_tsMoveDownButton.Image = Images.MoveDown;
            resources.ApplyResources(this.m_tsMoveDownButton, "m_tsMoveDownButton");
            this.m_tsMoveDownButton.Name = "m_tsMoveDownButton";
            this.m_tsMoveDownButton.Tag = "WidgetMoveDown";
            this.m_tsMoveDownButton.Click += new EventHandler(this.m_tsButtonMoveDown_Click);
            // 
            // m_tsDeleteButton
            // 
            this.m_tsDeleteButton.Image = Images.Delete;
            resources.ApplyResources(this.m_tsDeleteButton, "m_tsDeleteButton");
            this.m_tsDeleteButton.Name = "m_tsDeleteButton";
            this.m_tsDeleteButton.Tag = "WidgetDelete";
            this.m_tsDeleteButton.Click += new EventHandler(this.m_tsButtonDelete_Click);
            // 
            // m_gbSensorsResources
            // 
            this.m_gbSensorsResources.Controls.Add(this.m_tsSensorsResources);
            resources.ApplyResources(this.m_gbSensorsResources, "m_gbSensorsResources");
            this.m_gbSensorsResources.Name = "m_gbSensorsResources";
            this.m_gbSensorsResources.TabStop = false;
            // 
            // m_tsSensorsResources
            // 
            this.m_tsSensorsResources.GripStyle = ToolStripGripStyle.Hidden;
            this.m_tsSensorsResources.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_tsSensorsResources.Items.AddRange(new ToolStripItem[] {
            this.m_lblCsdElectrodes,
            this.m_tsCsdElectrodes,
            this.m_lblCsxElectrodes,
            this.m_tsCsxElectrodes,
            this.m_lblIsxElectrodes,
            this.m_tsIsxElectrodes,
            this.m_lblPinsRequired,
            this.m_tsPinsRequired,
            this.m_lblPinsAvailable,
            this.m_tsPinsAvailable});
            resources.ApplyResources(this.m_tsSensorsResources, "m_tsSensorsResources");
            this.m_tsSensorsResources.Name = "m_tsSensorsResources";
            this.m_tsSensorsResources.RenderMode = ToolStripRenderMode.System;
            // 
            // m_lblCsdElectrodes
            // 
            this.m_lblCsdElectrodes.Name = "m_lblCsdElectrodes";
            resources.ApplyResources(this.m_lblCsdElectrodes, "m_lblCsdElectrodes");
            this.m_lblCsdElectrodes.Tag = "CsdElectrodes";
            // 
            // m_tsCsdElectrodes
            // 
            this.m_tsCsdElectrodes.Margin = new Padding(0, 1, 20, 2);
            this.m_tsCsdElectrodes.Name = "m_tsCsdElectrodes";
            resources.ApplyResources(this.m_tsCsdElectrodes, "m_tsCsdElectrodes");
            this.m_tsCsdElectrodes.Tag = "CsdElectrodes";
            // 
            // m_lblCsxElectrodes
            // 
            this.m_lblCsxElectrodes.Name = "m_lblCsxElectrodes";
            resources.ApplyResources(this.m_lblCsxElectrodes, "m_lblCsxElectrodes");
            this.m_lblCsxElectrodes.Tag = "CsxElectrodes";
            // 
            // m_tsCsxElectrodes
            // 
            this.m_tsCsxElectrodes.Margin = new Padding(0, 1, 20, 2);
            this.m_tsCsxElectrodes.Name = "m_tsCsxElectrodes";
            resources.ApplyResources(this.m_tsCsxElectrodes, "m_tsCsxElectrodes");
            this.m_tsCsxElectrodes.Tag = "CsxElectrodes";
            // 
            // m_lblIsxElectrodes
            // 
            this.m_lblIsxElectrodes.Name = "m_lblIsxElectrodes";
            resources.ApplyResources(this.m_lblIsxElectrodes, "m_lblIsxElectrodes");
            this.m_lblIsxElectrodes.Tag = "IsxElectrodes";
            // 
            // m_tsIsxElectrodes
            // 
            this.m_tsIsxElectrodes.Name = "m_tsIsxElectrodes";
            resources.ApplyResources(this.m_tsIsxElectrodes, "m_tsIsxElectrodes");
            this.m_tsIsxElectrodes.Tag = "IsxElectrodes";
            // 
            // m_lblPinsRequired
            // 
            this.m_lblPinsRequired.Name = "m_lblPinsRequired";
            resources.ApplyResources(this.m_lblPinsRequired, "m_lblPinsRequired");
            this.m_lblPinsRequired.Tag = "PinsRequired";
            // 
            // m_tsPinsRequired
            // 
            this.m_tsPinsRequired.Margin = new Padding(0, 1, 20, 2);
            this.m_tsPinsRequired.Name = "m_tsPinsRequired";
            resources.ApplyResources(this.m_tsPinsRequired, "m_tsPinsRequired");
            this.m_tsPinsRequired.Tag = "PinsRequired";
            // 
            // m_lblPinsAvailable
            // 
            this.m_lblPinsAvailable.Name = "m_lblPinsAvailable";
            resources.ApplyResources(this.m_lblPinsAvailable, "m_lblPinsAvailable");
            this.m_lblPinsAvailable.Tag = "PinsAvailable";
            // 
            // m_tsPinsAvailable
            // 
            this.m_tsPinsAvailable.Name = "m_tsPinsAvailable";
            resources.ApplyResources(this.m_tsPinsAvailable, "m_tsPinsAvailable");
            this.m_tsPinsAvailable.Tag = "PinsAvailable";
            // 
            // m_panelScanOrderInfo
            // 
            resources.ApplyResources(this.m_panelScanOrderInfo, "m_panelScanOrderInfo");
            this.m_panelScanOrderInfo.Image = ((System.Drawing.Image)(resources.GetObject("m_panelScanOrderInfo.Image")));
            this.m_panelScanOrderInfo.ImageX = 5;
            this.m_panelScanOrderInfo.LabelText = "";
            this.m_panelScanOrderInfo.MaxLabelHeight = 80;
            this.m_panelScanOrderInfo.MinHeight = 32;
            this.m_panelScanOrderInfo.Name = "m_panelScanOrderInfo";
            //
            // CyBasicTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_dgvWidgetList);
            this.Controls.Add(this.m_panelScanOrderInfo);
            this.Controls.Add(this.m_gbSensorsResources);
            this.Controls.Add(this.m_panelTop);
            this.DoubleBuffered = true;
            this.Name = "CyBasicTab";
            this.Load += new EventHandler(this.CyBasicTab_Load);
            this.m_panelCsdTuning.ResumeLayout(false);
            this.m_panelCsdTuning.PerformLayout();
            this.m_rowMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvWidgetList)).EndInit();
            this.m_panelTop.ResumeLayout(false);
            this.m_panelTop.PerformLayout();
            this.m_tsWidgetButtons.ResumeLayout(false);
            this.m_tsWidgetButtons.PerformLayout();
            this.m_gbSensorsResources.ResumeLayout(false);
            this.m_gbSensorsResources.PerformLayout();
            this.m_tsSensorsResources.ResumeLayout(false);
            this.m_tsSensorsResources.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
