using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;
using CapSense.Tuner.Preferences.Options;

namespace CapSense.Tuner.Controls.Options
{
    /// <summary>
    /// The CyLoggingOptionsControl control class.
    /// </summary>
    public partial class CyLoggingOptionsControl : CyOptionsControl
    {
        #region Private fields

        #region Local data field

        private CyLoggingPreferences m_preferences;

        private CyTableView<CyTableViewCellSelector> m_tableView;

        /// <summary>
        /// Column indexes.
        /// </summary>
        private int m_colNameIndex;

        private int m_colRawIndex;

        private int m_colBslnIndex;

        private int m_colDiffIndex;

        private int m_colSnsStatusIndex;

        private int m_colWdgtStatusIndex;

        private int m_colPositionIndex;

        /// <summary>
        /// Row header index.
        /// </summary>
        private int m_rowHeaderIndex;

        /// <summary>
        /// True to suspend cell events.
        /// </summary>
        private bool m_suspendCellEvents;

        #endregion

        #endregion

        /// <summary>
        /// Initializes a new instance of the CyLoggingOptionsControl class.
        /// </summary>
        public CyLoggingOptionsControl()
        {
            InitializeComponent();

            // Set the Dock property.
            Dock = System.Windows.Forms.DockStyle.Fill;

            m_preferences = new CyLoggingPreferences();

            // Set range.
            m_numLogDuration.Minimum = 0;
            // With a maximum of int.MaxValue, the (int) cast in m_numLogDuration_ValueChanged
            // cannot overflow. UpdateUI throws if LogDuration is negative, because NumericUpDown
            // rejects values below Minimum.
            m_numLogDuration.Maximum = int.MaxValue;
            
            //For some reason scrollbars of datagridview overlapping with button - fixing this case
            m_pnlScroll.Left = m_btnLogFileSelect.Left + m_btnLogFileSelect.Width;
            m_pnlScroll.Top = m_panelTop.Height;
        }

        #region Class helper methods

        /// <summary>
        /// Update UI.
        /// </summary>
        private void UpdateUI()
        {
            // Setting these controls fires their changed handlers, which write the same values
            // back into m_preferences. m_preferences must be assigned before this runs.
            m_tbLogFile.Text = m_preferences.LogFile;
            m_chbAppendLog.Checked = m_preferences.LogAppend;
            m_numLogDuration.Value = m_preferences.LogDuration;

            UpdateTableView();
        }

        /// <summary>
        /// Initializes the table view.
        /// </summary>
        private void InitializeTableView()
        {
            // Create table view.
            m_tableView = new CyTableView<CyTableViewCellSelector>();
            m_panelMain.Controls.Add(m_tableView);
            SubscribeTableEvents();
        }

        /// <summary>
        /// Subscribe table events.
        /// </summary>
        private void SubscribeTableEvents()
        {
            m_tableView.CellValueChanged += m_tableView_CellValueChanged;
            m_tableView.RowCheckedChanged += m_tableView_RowCheckedChanged;
        }

        /// <summary>
        /// Unsubscribe table events.
        /// </summary>
        private void UnsubscribeTableEvents()
        {
            m_tableView.CellValueChanged -= m_tableView_CellValueChanged;
            m_tableView.RowCheckedChanged -= m_tableView_RowCheckedChanged;
        }

        /// <summary>
        /// Updates the custom table view.
        /// </summary>
        private void UpdateTableView()
        {
            m_suspendCellEvents = true;

            // The table is created on first use and reused afterwards. Each update clears and
            // rebuilds its rows and columns.
            if (m_tableView == null)
            {
                InitializeTableView();
            }

            // Events are detached while the grid is rebuilt, so filling cells with stored values
            // never writes back into the preferences.
            UnsubscribeTableEvents();
            m_tableView.Rows.Clear();

            while (m_tableView.Columns.Count > 0)
            {
                m_tableView.Columns.RemoveAt(0);
            }

            m_tableView.SuspendBoundsUpdates();

            // Create columns.
            m_colNameIndex = AddColumn("Name", CyTableViewSizeMode.Fill, 200);
            m_colRawIndex = AddColumn("Raw", CyTableViewSizeMode.AutoSizeToAllHeaders, 60);
            m_colBslnIndex = AddColumn("Bsln", CyTableViewSizeMode.AutoSizeToAllHeaders, 60);
            m_colDiffIndex = AddColumn("Diff", CyTableViewSizeMode.AutoSizeToAllHeaders, 60);
            m_colSnsStatusIndex = AddColumn("SnsStatus", CyTableViewSizeMode.AutoSizeToAllHeaders, 60);
            m_colWdgtStatusIndex = AddColumn("WdgtStatus", CyTableViewSizeMode.AutoSizeToAllHeaders, 60);
            m_colPositionIndex = AddColumn("Position", CyTableViewSizeMode.AutoSizeToAllHeaders, 60);

            // Do not sort by columns.
            for (int i = 0; i < m_tableView.Columns.Count; i++)
			{
                m_tableView.Columns[i].SortAutomatically = false;
			}

            // Create header.
            CyTableViewRow headerRow = CreateHeaderRow();

            m_tableView.Rows.Add(headerRow);
            // The header must stay the first row added. Later loops compare positions in the
            // flattened GetAllRows list against this index.
            m_rowHeaderIndex = headerRow.Index;

            // Widget rows are top-level and their sensors are nested under them. The flattened
            // list therefore lists each widget before its sensors.
            foreach (CyWidget widget in m_preferences.Widgets)
            {
                // Create node.
                CyTableViewRow widgetRow = CreateWidgetRow(widget);
                m_tableView.Rows.Add(widgetRow);

                foreach (CySensor sensor in widget.Sensors)
                {
                    // Create node.
                    CyTableViewRow sensorRow = CreateSensorRow(sensor);
                    widgetRow.Rows.Add(sensorRow);
                }
            }

            // Update header row and header column.
            UpdateAllHeaderColumnsCheckedState();
            UpdateAllHeaderRowsCheckedState();

            // Set up control dock settings.
            m_tableView.Dock = DockStyle.Fill;
            m_tableView.RowHeadersVisible = false;
            m_tableView.BackColor = SystemColors.Control;

            for (int i = 0; i < m_tableView.Columns.Count; i++)
			{
                m_tableView.Columns[i].SortAutomatically = false;
			}

            m_tableView.ResumeBoundsUpdates();
            m_suspendCellEvents = false;
            SubscribeTableEvents();
        }

        /// <summary>
        /// Adds the column.
        /// </summary>
        /// <param name="text">The column text.</param>
        /// <param name="sizeMode">The size mode.</param>
        /// <param name="minWidth">The minimum width.</param>
        /// <returns>The column index.</returns>
        private int AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            CyTableViewColumn column = new CyTableViewColumn();
            column.HeaderCell.Text = text;
            column.SizeMode = sizeMode;
            column.Width = minWidth;

            m_tableView.Columns.Add(column);
            return column.Index;
        }

        /// <summary>
        /// Creates the header row.
        /// </summary>
        /// <returns>The header row.</returns>
        private CyTableViewRow CreateHeaderRow()
        {
            // Create node.
            CyTableViewRow row = new CyTableViewRow();
            row.Expanded = true;

            // Add widget name column.
            CyTableViewTextCell widgetNameCell = new CyTableViewTextCell(false);
            widgetNameCell.Readonly = true;
            row.Cells.Add(widgetNameCell);

            // Add raw column.
            CyTableViewCheckBoxCell rawCell = new CyTableViewCheckBoxCell(false);
            row.Cells.Add(rawCell);

            // Add bsln column.
            CyTableViewCheckBoxCell bslnCell = new CyTableViewCheckBoxCell(false);
            row.Cells.Add(bslnCell);

            // Add diff column.
            CyTableViewCheckBoxCell diffCell = new CyTableViewCheckBoxCell(false);
            row.Cells.Add(diffCell);

            // Add snsstatus column.
            CyTableViewCheckBoxCell snsStatusCell = new CyTableViewCheckBoxCell(false);
            row.Cells.Add(snsStatusCell);

            // Add wdgtstatus column.
            CyTableViewCheckBoxCell wdgtStatusCell = new CyTableViewCheckBoxCell(false);
            row.Cells.Add(wdgtStatusCell);

            // Add position column.
            CyTableViewCheckBoxCell positionCell = new CyTableViewCheckBoxCell(false);
            row.Cells.Add(positionCell);

            return row;
        }

        /// <summary>
        /// Creates the widget row.
        /// </summary>
        /// <param name="widget">The widget.</param>
        /// <returns>The widget row.</returns>
        private CyTableViewRow CreateWidgetRow(CyWidget widget)
        {
            // Create node.
            CyTableViewRow row = new CyTableViewRow();
            row.Tag = widget;
            row.Expanded = true;
            row.ShowCheckBox = true;

            // Add widget name column.
            CyTableViewTextCell widgetNameCell = new CyTableViewTextCell(false);
            widgetNameCell.Readonly = true;
            widgetNameCell.Text = widget.Name;
            row.Cells.Add(widgetNameCell);

            // Add raw column.
            CyTableViewTextCell rawCell = new CyTableViewTextCell(false);
            rawCell.Readonly = true;
            row.Cells.Add(rawCell);

            // Add bsln column.
            CyTableViewTextCell bslnCell = new CyTableViewTextCell(false);
            bslnCell.Readonly = true;
            row.Cells.Add(bslnCell);

            // Add diff column.
            CyTableViewTextCell diffCell = new CyTableViewTextCell(false);
            diffCell.Readonly = true;
            row.Cells.Add(diffCell);

            // Add snsstatus column.
            CyTableViewTextCell snsStatusCell = new CyTableViewTextCell(false);
            snsStatusCell.Readonly = true;
            row.Cells.Add(snsStatusCell);

            // Add wdgtstatus column.
            CyTableViewCheckBoxCell wdgtStatusCell = new CyTableViewCheckBoxCell(false);
            wdgtStatusCell.Checked = widget.Properties.Log.WdgtStatus;
            row.Cells.Add(wdgtStatusCell);

            // Position is allowed only for centroid.
            if (widget.IsCentroid)
            {
                CyTableViewCheckBoxCell positionCell = new CyTableViewCheckBoxCell(false);
                positionCell.Checked = widget.Properties.Log.Position;
                row.Cells.Add(positionCell);
            }
            else
            {
                CyTableViewTextCell positionCell = new CyTableViewTextCell(false);
                positionCell.Readonly = true;
                row.Cells.Add(positionCell);
            }

            return row;
        }

        /// <summary>
        /// Creates the sensor row.
        /// </summary>
        /// <param name="sensor">The sensor.</param>
        /// <returns>The sensor row.</returns>
        private CyTableViewRow CreateSensorRow(CySensor sensor)
        {
            // Create node.
            CyTableViewRow row = new CyTableViewRow();
            row.Tag = sensor;
            row.Expanded = true;
            row.ShowCheckBox = true;

            // Add sensor name column.
            CyTableViewTextCell sensorNameCell = new CyTableViewTextCell(false);
            sensorNameCell.Readonly = true;
            sensorNameCell.Text = sensor.Name;
            row.Cells.Add(sensorNameCell);

            // Add raw column.
            CyTableViewCheckBoxCell rawCell = new CyTableViewCheckBoxCell(false);
            rawCell.Checked = sensor.Properties.Log.Raw;
            row.Cells.Add(rawCell);

            // Add bsln column.
            CyTableViewCheckBoxCell bslnCell = new CyTableViewCheckBoxCell(false);
            bslnCell.Checked = sensor.Properties.Log.Bsln;
            row.Cells.Add(bslnCell);

            // Add diff column.
            CyTableViewCheckBoxCell diffCell = new CyTableViewCheckBoxCell(false);
            diffCell.Checked = sensor.Properties.Log.Diff;
            row.Cells.Add(diffCell);

            // Add snsstatus column.
            // Col sensor is not applicable for touchpad.
            if (sensor.Widget.IsCsxTouchpad)
            {
                CyTableViewTextCell snsStatusCell = new CyTableViewTextCell(false);
                snsStatusCell.Readonly = true;
                row.Cells.Add(snsStatusCell);
            }
            else
            {
                CyTableViewCheckBoxCell snsStatusCell = new CyTableViewCheckBoxCell(false);
                snsStatusCell.Checked = sensor.Properties.Log.SnsStatus;
                row.Cells.Add(snsStatusCell);
            }

            // Add wdgtstatus column.
            CyTableViewTextCell wdgtStatusCell = new CyTableViewTextCell(false);
            wdgtStatusCell.Readonly = true;
            row.Cells.Add(wdgtStatusCell);

            // Add position column.
            CyTableViewTextCell positionCell = new CyTableViewTextCell(false);
            positionCell.Readonly = true;
            row.Cells.Add(positionCell);

            return row;
        }
        /// <summary>
        /// Set checked column items.
        /// </summary>
        /// <param name="columnIndex">The column.</param>
        /// <param name="isChecked">True to set checked/false to set unchecked.</param>
        private void SetColumnChecked(int columnIndex, bool isChecked)
        {
            // Every row is scanned, including sensor rows nested under widgets. Only check-box
            // cells are changed; text placeholders in the same column are kept.
            List<CyTableViewRow> allRows = new List<CyTableViewRow>(m_tableView.GetAllRows());

            for (int i = 0; i < allRows.Count; i++)
            {
                CyTableViewRow row = allRows[i];

                // The header row is skipped by its position in the flattened list. This matches
                // its row index only because the header is the first row added in UpdateTableView.
                if (i != m_rowHeaderIndex)
                {
                    if (columnIndex < row.Cells.Count)
                    {
                        CyTableViewCheckBoxCell cell = row.Cells[columnIndex] as CyTableViewCheckBoxCell;

                        if (cell != null)
                        {
                            cell.Checked = isChecked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets checked state of for the specified column.
        /// </summary>
        /// <param name="columnIndex">The column index.</param>
        /// <returns>True, false or null if value is indetermined</returns>
        private bool? GetColumnChecked(int columnIndex)
        {
            bool checkedState = true;
            bool unCheckedState = true;

            List<CyTableViewRow> allRows = new List<CyTableViewRow>(m_tableView.GetAllRows());

            // Only check-box cells count. Read-only text placeholders (sensor cells under
            // WdgtStatus, non-centroid Position, touchpad SnsStatus) do not affect the result.
            for (int i = 0; i < allRows.Count; i++)
            {
                CyTableViewRow row = allRows[i];

                // Skip header.
                if (i != m_rowHeaderIndex)
                {
                    if (columnIndex < row.Cells.Count)
                    {
                        CyTableViewCheckBoxCell cell = row.Cells[columnIndex] as CyTableViewCheckBoxCell;

                        if (cell != null)
                        {
                            checkedState &= cell.Checked;
                            unCheckedState &= !cell.Checked;
                        }
                    }
                }
            }

            // Unchecked is tested first, so a column with no check-box cells reports false, not
            // true. Example: cells {true, false} clear both flags, giving null (mixed).
            if (unCheckedState)
            {
                return false;
            }
            else if (checkedState)
            {
                return true;
            }

            return null;
        }

        /// <summary>
        /// Gets checked state of for the specified row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>True, false or null if value is indetermined.</returns>
        private bool? GetRowChecked(CyTableViewRow row)
        {
            bool checkedState = true;
            bool unCheckedState = true;

            for (int j = 0; j < row.Cells.Count; j++)
            {
                CyTableViewCheckBoxCell cell = row.Cells[j] as CyTableViewCheckBoxCell;

                if (cell != null)
                {
                    checkedState &= cell.Checked;
                    unCheckedState &= !cell.Checked;
                }
            }

            // A row with no check-box cells reports false. A widget row counts only WdgtStatus,
            // plus Position when the widget is centroid.
            if (unCheckedState)
            {
                return false;
            }
            else if (checkedState)
            {
                return true;
            }

            return null;
        }

        /// <summary>
        /// Updates the check states of header column.
        /// </summary>
        /// <param name="columnIndex">The column index.</param>
        private void UpdateHeaderColumnCheckedState(int columnIndex)
        {
            // The Name header cell is text, so the cast gives null and the column is left alone.
            CyTableViewCheckBoxCell headerCheckBoxCell = m_tableView.Rows[m_rowHeaderIndex].Cells[columnIndex] as CyTableViewCheckBoxCell;

            if (headerCheckBoxCell != null)
            {
                m_suspendCellEvents = true;

                bool? checkedState = GetColumnChecked(columnIndex);

                if (checkedState != null)
                {
                    // Indeterminate is cleared before Checked is set so that the determinate value
                    // is the one shown.
                    headerCheckBoxCell.CheckStateIndeterminate = false;
                    headerCheckBoxCell.Checked = checkedState.Value;
                }
                else
                {
                    headerCheckBoxCell.CheckStateIndeterminate = true;
                }

                m_suspendCellEvents = false;
            }
        }

        /// <summary>
        /// Updates the check state of for all header columns.
        /// </summary>
        private void UpdateAllHeaderColumnsCheckedState()
        {
            for (int i = 0; i < m_tableView.Columns.Count; i++)
            {
                UpdateHeaderColumnCheckedState(i);
            }
        }

        /// <summary>
        /// Updates the check state of header row.
        /// </summary>
        /// <param name="row">The data row.</param>
        private void UpdateHeaderRowCheckedState(CyTableViewRow row)
        {
            bool? checkedState = GetRowChecked(row);

            // Checked is assigned only when all check-box cells in the row already agree. Any pass
            // back through the row handler therefore leaves those cells unchanged.
            if (checkedState != null)
            {
                row.CheckStateIndeterminate = false;
                row.Checked = checkedState.Value;
            }
            else
            {
                row.CheckStateIndeterminate = true;
            }
        }

        /// <summary>
        /// Updates the check states of for all header rows.
        /// </summary>
        private void UpdateAllHeaderRowsCheckedState()
        {
            List<CyTableViewRow> allRows = new List<CyTableViewRow>(m_tableView.GetAllRows());
            for (int i = 0; i < allRows.Count; i++)
            {
                // Skip header.
                if (i != m_rowHeaderIndex)
                {
                    CyTableViewRow row = allRows[i];
                    UpdateHeaderRowCheckedState(row);
                }
            }
        }
        #endregion

        #region Class event handlers

        /// <summary>
        /// Handles the TextChanged event of the m_tbLogFile control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void m_tbLogFile_TextChanged(object sender, EventArgs e)
        {
            m_preferences.LogFile = m_tbLogFile.Text;
        }

        /// <summary>
        /// Handles the Click event of the m_btnLogFileSelect control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void m_btnLogFileSelect_Click(object sender, EventArgs e)
        {
            string logFileName = SelectLogFile(m_tbLogFile.Text);

            if (!string.IsNullOrEmpty(logFileName))
            {
                m_tbLogFile.Text = logFileName;
            }
        }

        /// <summary>
        /// Select the log file.
        /// </summary>
        /// <param name="logFileName">Actual log file name.</param>
        /// <returns>Selected log file name.</returns>
        public static string SelectLogFile(string logFileName)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = TunerResources.CSVFileFilter;
                saveFileDialog.AddExtension = true;
                saveFileDialog.FilterIndex = 0;
                // An empty name is replaced by a generated default, so the dialog always opens
                // with a suggestion.
                saveFileDialog.FileName = string.IsNullOrEmpty(logFileName) ? GetDefaultLogFileName() : logFileName;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    logFileName = saveFileDialog.FileName;
                }
            }

            // If the dialog is cancelled, the name passed in is returned unchanged, and it may be
            // empty. The click handler ignores empty results, so the text box keeps its value.
            return logFileName;
        }

        /// <summary>
        /// Get the default log file name.
        /// </summary>
        /// <returns>Default log file name.</returns>
        private static string GetDefaultLogFileName()
        {
            // The name uses local time to the second, with hyphens between fields, so it holds no
            // colons or slashes. Two names made within the same second are equal.
            return string.Format("{0}_log_{1}", CyParameters.GetComponentName(), DateTime.Now.ToString(@"yyyy'-'MM'-'dd'-'HH'-'mm'-'ss"));
        }

        /// <summary>
        /// Handles the CheckedChanged event of the m_chbAppendLog control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void m_chbAppendLog_CheckedChanged(object sender, EventArgs e)
        {
            m_preferences.LogAppend = m_chbAppendLog.Checked;
        }

        /// <summary>
        /// Handles the ValueChanged event of the m_numLogDuration control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void m_numLogDuration_ValueChanged(object sender, EventArgs e)
        {
            m_preferences.LogDuration = (int)m_numLogDuration.Value;
        }

        /// <summary>
        /// Handles the CellValueChanged event of the m_tableView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CyTableViewCellEventArgs"/> instance containing the event data.</param>
        private void m_tableView_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            CyTableViewCheckBoxCell cell = e.Cell as CyTableViewCheckBoxCell;

            // The flag only stops handling of changes made by this class.
            // UpdateHeaderColumnCheckedState raises it so that syncing a header cell is not taken
            // as a user click, which would push that value to every cell in the column.
            if (cell != null && !m_suspendCellEvents)
            {
                bool isChecked = cell.Checked;

                if (cell.OwningRow.Tag is CyWidget)
                {
                    // Update widget preferences.
                    CyWidget widget = cell.OwningRow.Tag as CyWidget;

                    if (cell.ColumnIndex == m_colWdgtStatusIndex)
                    {
                        widget.Properties.Log.WdgtStatus = isChecked;
                    }
                    else if (cell.ColumnIndex == m_colPositionIndex)
                    {
                        widget.Properties.Log.Position = isChecked;
                    }

                    UpdateHeaderColumnCheckedState(cell.ColumnIndex);
                    UpdateHeaderRowCheckedState(cell.OwningRow);
                    // The header states are synced before listeners are notified, so the grid is
                    // consistent when they run.
                    m_preferences.NotifyWidgetChanged();
                }
                else if (cell.OwningRow.Tag is CySensor)
                {
                    // Update sensor preferences.
                    CySensor sensor = cell.OwningRow.Tag as CySensor;

                    if (cell.ColumnIndex == m_colRawIndex)
                    {
                        sensor.Properties.Log.Raw = isChecked;
                    }
                    else if (cell.ColumnIndex == m_colBslnIndex)
                    {
                        sensor.Properties.Log.Bsln = isChecked;
                    }
                    else if (cell.ColumnIndex == m_colDiffIndex)
                    {
                        sensor.Properties.Log.Diff = isChecked;
                    }
                    else if (cell.ColumnIndex == m_colSnsStatusIndex)
                    {
                        sensor.Properties.Log.SnsStatus = isChecked;
                    }

                    UpdateHeaderColumnCheckedState(cell.ColumnIndex);
                    UpdateHeaderRowCheckedState(cell.OwningRow);
                    m_preferences.NotifySensorChanged();
                }
                else if (cell.OwningRow.Index == m_rowHeaderIndex)
                {
                    // Handle column check (header).
                    if ((cell.ColumnIndex == m_colRawIndex) ||
                        (cell.ColumnIndex == m_colBslnIndex) ||
                        (cell.ColumnIndex == m_colDiffIndex) ||
                        (cell.ColumnIndex == m_colSnsStatusIndex))
                    {
                        // This only changes the cells. The preferences and the header states
                        // follow only if each change comes back through this handler, because
                        // m_suspendCellEvents is false here.
                        SetColumnChecked(cell.ColumnIndex, isChecked);
                    }
                    else if ((cell.ColumnIndex == m_colWdgtStatusIndex) || (cell.ColumnIndex == m_colPositionIndex))
                    {
                        SetColumnChecked(cell.ColumnIndex, isChecked);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the RowCheckedChanged event of the m_tableView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CyTableViewRowEventArgs"/> instance containing the event data.</param>
        private void m_tableView_RowCheckedChanged(object sender, CyTableViewRowEventArgs e)
        {
            // Only the check-box cells are set here. The preferences are updated only through
            // CellValueChanged for each of those cells.
            bool isChecked = e.Row.Checked;

            if (e.Row.Tag is CyWidget)
            {
                // Set WdgtStatus.
                CyTableViewCheckBoxCell wdgtStatusCell = e.Row.Cells[m_colWdgtStatusIndex] as CyTableViewCheckBoxCell;

                if (wdgtStatusCell != null)
                {
                    wdgtStatusCell.Checked = isChecked;
                }

                // Set Position.
                CyTableViewCheckBoxCell positionCell = e.Row.Cells[m_colPositionIndex] as CyTableViewCheckBoxCell;

                if (positionCell != null)
                {
                    positionCell.Checked = isChecked;
                }
            }
            else if (e.Row.Tag is CySensor)
            {
                // Set Raw.
                CyTableViewCheckBoxCell rawCell = e.Row.Cells[m_colRawIndex] as CyTableViewCheckBoxCell;

                if (rawCell != null)
                {
                    rawCell.Checked = isChecked;
                }

                // Set Bsln.
                CyTableViewCheckBoxCell bslnCell = e.Row.Cells[m_colBslnIndex] as CyTableViewCheckBoxCell;

                if (bslnCell != null)
                {
                    bslnCell.Checked = isChecked;
                }

                // Set Diff.
                CyTableViewCheckBoxCell diffCell = e.Row.Cells[m_colDiffIndex] as CyTableViewCheckBoxCell;

                if (diffCell != null)
                {
                    diffCell.Checked = isChecked;
                }

                // Set SnsStatus.
                CyTableViewCheckBoxCell snsStatusCell = e.Row.Cells[m_colSnsStatusIndex] as CyTableViewCheckBoxCell;

                if (snsStatusCell != null)
                {
                    snsStatusCell.Checked = isChecked;
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the Preferences.
        /// </summary>
        public override CyOptionsPreferencesBase Preferences
        {
            get
            {
                return m_preferences;
            }
            set
            {
                // The value must be a CyLoggingPreferences. Any other type leaves the field null
                // before UpdateUI reads it.
                m_preferences = value as CyLoggingPreferences;
                UpdateUI();
            }
        }

        /// <summary>
        /// Restore to default.
        /// </summary>
        public override void RestoreDefaults()
        {
            // Restore to defaults.
            CyLoggingPreferences defaultPreferences = new CyLoggingPreferences();

            // The existing preferences object is changed in place rather than replaced. Holders of
            // the object returned by Preferences therefore see the defaults.
            m_preferences.LogFile = defaultPreferences.LogFile;
            m_preferences.LogDuration = defaultPreferences.LogDuration;
            m_preferences.LogAppend = defaultPreferences.LogAppend;

            // Only the logging flags are reset. The widget and sensor lists themselves are kept,
            // and UpdateUI rebuilds the grid from them.
            for (int i = 0; i < m_preferences.WidgetLogProps.Count; i++)
            {
                m_preferences.WidgetLogProps[i].RestoreDefaults();
            }

            for (int i = 0; i < m_preferences.SensorLogProps.Count; i++)
            {
                m_preferences.SensorLogProps[i].RestoreDefaults();
            }

            UpdateUI();
        }
    }
}
