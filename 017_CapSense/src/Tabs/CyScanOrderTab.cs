/*
 * Shows the scan order of capacitive sensors as a grid with one row per scan slot, plus a bottom
 * toolbar with the total scan time and a collapsible panel of DRC errors and warnings. In
 * dual-block mode the grid has a sensor column for each of the two blocks, and the top toolbar's
 * move buttons shift the selected widget between slots and blocks. Slot-layout and widget-layout
 * events lead to a full rebuild through UpdateUI. Clock, tuning, pin and slot-parameter events go
 * to m_parameters_RecalculateUI, which only rewrites the computed columns of the existing rows.
 * Selection lives in m_selectedWidget and m_selectedRowIndices rather than in the grid, and
 * UpdateSelection reapplies it to the cells after every rebuild or click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Gde;
using CapSense.Controls;

namespace CapSense.Tabs
{
    public class CyScanOrderTab : CyTabBase
    {
        /// <summary>
        /// Consulted only while m_selectedRowIndices is empty, because row selection takes priority
        /// in UpdateSelection. It becomes null when a non-sensor column or an empty sensor cell is
        /// chosen.
        /// </summary>
        private CyWidget m_selectedWidget; // Holds a selected cell widget
        /// <summary>
        /// Row indices picked by clicking the scan slot column or a DRC message. While this list is
        /// non-empty, all move buttons stay disabled and no widget cells are highlighted.
        /// </summary>
        private List<int> m_selectedRowIndices = new List<int>();
        /// <summary>
        /// Set on the first dual-block pass of UpdateMessagesPanel, so the toggle buttons are
        /// pressed automatically only once and later choices by the user are kept.
        /// </summary>
        private bool m_didToggleButtons;

        #region Constructors
        /// <summary>
        /// Every handler added here is removed again in Dispose, so any new subscription needs a
        /// matching removal there.
        /// </summary>
        public CyScanOrderTab(CyParameters parameters)
            : base(parameters)
        {
            // Must run first, because it creates the grid, split container and toolstrips used by
            // the lines below.
            InitializeComponent();

            /* Make ReadOnly cells always clickable */
            m_dgvScanSlots.SkipCellMouseDown = true;

            // Gives the scan slot grid three quarters of the height, e.g. a client height of 400
            // leaves 300 for the grid and the rest for the messages panel.
            m_splitContainer.SplitterDistance = m_splitContainer.ClientSize.Height * 3 / 4;

            // This renderer paints a filled background behind checked toggle buttons, so the
            // pressed state of the error and warning buttons is visible.
            m_tsBottom.Renderer = new JalvaLortripButtonBackColorRenderer();

            // Slot layout changed
            m_parameters.SlotLayoutChanged += new EventHandler(m_parameters_UpdateUI);

            // Widget layout changed
            m_parameters.WidgetLayoutChanged += new EventHandler(m_parameters_UpdateUI);

            // Events that change only computed values go to the recalculate handler, which updates
            // cells in place without clearing rows, so selection and scroll position are not
            // disturbed.
            m_parameters.CsdTuningModeChanged += new EventHandler(m_parameters_RecalculateUI);

            m_parameters.CsdClockConfigChanged += new EventHandler(m_parameters_RecalculateUI);

            m_parameters.CsdCommonSenseClockChanged += new EventHandler(m_parameters_RecalculateUI);

            m_parameters.CsxClockConfigChanged += new EventHandler(m_parameters_RecalculateUI);

            m_parameters.CsxCommonTxClockChanged += new EventHandler(m_parameters_RecalculateUI);

            m_parameters.PinLayoutChanged += new EventHandler(m_parameters_RecalculateUI);

            // Scan slot scan time
            m_parameters.SlotParamChanged += new EventHandler(m_parameters_RecalculateUI);
            m_parameters.ClockUpdated += new EventHandler(m_parameters_RecalculateUI);

            m_parameters.MultiFreqScanEnableChanged += new EventHandler(m_parameters_RecalculateUI);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Fully rebuilds the grid from m_parameters.ScanSlots and then restores the visibility,
        /// message list, selection and scroll state that depend on the new rows.
        /// </summary>
        public override void UpdateUI()
        {
            // Captured before Rows.Clear resets the scroll position, so ScrollToSelectedRow can
            // put the view back where the user left it.
            int firstDispRow = m_dgvScanSlots.FirstDisplayedScrollingRowIndex;

            // Be sure NOT to affect selection when the rows are re-populated
            m_dgvScanSlots.CellEnter -= m_dgvScanSlots_CellEnter;

            // Column visibility and headers are set before rows are added, so header widths do not
            // depend on the new cell contents.
            UpdateSensingModeColumnVisibility();

            UpdateScanSlotGridColumnHeaders();

            // Clearing the rows also drops the grid's own cell selection, which is why
            // UpdateSelection runs again below.
            m_dgvScanSlots.Rows.Clear();

            foreach (CyScanSlot scanSlot in m_parameters.ScanSlots)
            {
                // Cell values must follow the column order set in InitializeComponent: slot, CSD0,
                // CSD1, mode, CSD0 clock, CSD1 clock, CSD0 resolution, CSD1 resolution, scan time.
                // Row positions follow the ScanSlots order, and other methods index rows by
                // SlotIndex.
                m_dgvScanSlots.Rows.Add(
                    scanSlot.SlotIndex,
                    scanSlot.FormatCsd0SensorName(),
                    scanSlot.FormatCsd1SensorName(),
                    scanSlot.FormatSensingMode(),
                    scanSlot.FormatCsd0ClkFreq(),
                    scanSlot.FormatCsd1ClkFreq(),
                    scanSlot.FormatCsd0Resolution(),
                    scanSlot.FormatCsd1Resolution(),
                    scanSlot.FormatScanTime());
            }

            // Resubscribed only after all rows exist, so adding rows cannot change the selected
            // widget through CellEnter.
            m_dgvScanSlots.CellEnter += m_dgvScanSlots_CellEnter;
            
            UpdateTotalScanTimeLabel();

            // Runs after the rows are added, because it sets the back colour of every existing
            // cell.
            UpdateVisibility();

            UpdateMessagesPanel();

            // Selection comes after the message panel, since UpdateMessagesPanel can trigger a
            // nested rebuild of the message list through the toggle buttons.
            UpdateSelection();

            ScrollToSelectedRow(firstDispRow);
        }

        /// <summary>
        /// Refreshes the clock, resolution and scan time cells of each slot and the total time
        /// label, leaving sensor names, sensing mode and selection untouched.
        /// </summary>
        private void m_parameters_RecalculateUI(object sender, EventArgs e)
        {
            foreach (var slot in m_parameters.ScanSlots)
            {
                RecalculateScanSlotRowValues(slot);
            }

            UpdateTotalScanTimeLabel();
        }

        private void RecalculateScanSlotRowValues(CyScanSlot scanSlot)
        {
            // Slots with no matching row yet are skipped; they get their values on the next full
            // UpdateUI.
            if (scanSlot.SlotIndex < m_dgvScanSlots.Rows.Count)
            {
                // The row is found by SlotIndex, so this relies on SlotIndex equalling the slot's
                // position in the grid.
                DataGridViewRow row = m_dgvScanSlots.Rows[scanSlot.SlotIndex];

                row.Cells[m_colCsd0Clk.Index].Value = scanSlot.FormatCsd0ClkFreq();
                row.Cells[m_colCsd1Clk.Index].Value = scanSlot.FormatCsd1ClkFreq();
                row.Cells[m_colCsd0Res.Index].Value = scanSlot.FormatCsd0Resolution();
                row.Cells[m_colCsd1Res.Index].Value = scanSlot.FormatCsd1Resolution();
                row.Cells[m_colScanTime.Index].Value = scanSlot.FormatScanTime();
            }
        }

        private void UpdateSensingModeColumnVisibility()
        {
            // "Sensing Mode" column is visible only in single-block mode
            // when both CSD and CSX widgets are present.
            m_colMode.Visible = !m_parameters.IsDualBlock() && 
                                 m_settings.HasCsdWidgets && 
                                 m_settings.HasCsxWidgets;
        }

        /// <summary>
        /// Pixel width of the text when drawn in the scan slot grid's font.
        /// </summary>
        private int GetTextWidth(string text)
        {
            return TextRenderer.MeasureText(text, m_dgvScanSlots.Font).Width;
        }

        /// <summary>
        /// Returns the widest of the given texts, or 0 when none are passed.
        /// </summary>
        private int GetMaxTextWidth(params string[] texts)
        {
            int maximumWidth = 0;
            foreach (string text in texts)
            {
                int width = GetTextWidth(text);
                if (width > maximumWidth)
                {
                    maximumWidth = width;
                }
            }
            return maximumWidth;
        }

        /// <summary>
        /// Picks header texts and column widths for the clock and resolution columns from the kinds
        /// of widgets present and the block mode.
        /// </summary>
        private void UpdateScanSlotGridColumnHeaders()
        {
            const string senseClkN = "Sense clock (kHz)";

            const string txClkN = "Tx clock (kHz)";

            const string lxClkN = "Lx clock (kHz)";

            const string senseOrTxN = "Sense/Tx";

            const string clkN = "clock (kHz)";

            const string resolutionN = "Scan resolution (bits)";

            const string numSubConversionsN = "Number of sub-conversions";

            string headerTextClk;

            int maxWidthClk;

            string headerTextRes;

            int maxWidthRes;

            // Mixed case: single block with CSD plus CSX or ISX widgets. The combined header
            // wraps, so the width is taken from the longer of its two parts rather than from the
            // whole text.
            if (!m_parameters.IsDualBlock() && m_settings.HasCsdWidgets &&
                (m_settings.HasCsxWidgets || m_settings.HasIsxWidgets))
            {
                // CSDX case
                headerTextClk = string.Format("{0} {1}", senseOrTxN, clkN);
                maxWidthClk = GetMaxTextWidth(senseOrTxN, clkN);

                headerTextRes = string.Format("{0} / {1}", resolutionN, numSubConversionsN);
                maxWidthRes = GetMaxTextWidth(resolutionN, numSubConversionsN);
            }
            else if (m_settings.HasCsxWidgets)
            {
                // CSX case
                headerTextClk = txClkN;
                maxWidthClk = GetTextWidth(txClkN);

                headerTextRes = numSubConversionsN;
                maxWidthRes = GetTextWidth(numSubConversionsN);
            }
            else if (m_settings.HasIsxWidgets)
            {
                // ISX case
                headerTextClk = lxClkN;
                maxWidthClk = GetTextWidth(lxClkN);

                headerTextRes = numSubConversionsN;
                maxWidthRes = GetTextWidth(numSubConversionsN);
            }
            else
            {
                // CSD case
                headerTextClk = senseClkN;
                maxWidthClk = GetTextWidth(senseClkN);

                headerTextRes = resolutionN;
                maxWidthRes = GetTextWidth(resolutionN);
            }

            // In dual-block mode each header is shared by a CSD0/CSD1 column pair that
            // CellPainting draws across both cells, so each column needs only half the width. For
            // example, 180 pixels of text gives two 90-pixel columns that together span 180.
            if (m_parameters.IsDualBlock())
            {
                maxWidthClk /= 2;
                maxWidthRes /= 2;
            }

            m_colCsd0Clk.HeaderText = headerTextClk;
            m_colCsd0Clk.Width = maxWidthClk + 2; // Extra width for cell padding

            m_colCsd1Clk.HeaderText = headerTextClk;
            m_colCsd1Clk.Width = maxWidthClk + 2; // Extra width for cell padding

            m_colCsd0Res.HeaderText = headerTextRes;
            m_colCsd0Res.Width = maxWidthRes + 2; // Extra width for cell padding

            m_colCsd1Res.HeaderText = headerTextRes;
            m_colCsd1Res.Width = maxWidthRes + 2; // Extra width for cell padding
        }

        /// <summary>
        /// Writes the total scan time into the bottom toolbar, or the NA text when it is not
        /// computed or not meaningful.
        /// </summary>
        private void UpdateTotalScanTimeLabel()
        {
            string totalScanTimeText = Resources.NA;
            
            // The total is computed only when there are no CSD widgets or SmartSense is off;
            // otherwise the label stays at NA.
            if (!m_settings.HasCsdWidgets || !m_settings.IsSmartSenseEnabled)
            {
                double scanTimeDoubleUsec = 
                    m_parameters.ScanSlots.CalculateTotalScanTimeUsec();
            
                // A positive total is shown, and so is zero when no widgets exist at all; a zero
                // or negative total with widgets present leaves NA.
                if (scanTimeDoubleUsec > 0.0 || m_widgets.Count == 0)
                {
                    // Scanning is still possible, but no widgets are present 

                    if (scanTimeDoubleUsec > 0.0 && scanTimeDoubleUsec < 1.0)
                    {
                        // Totals between 0 and 1 microsecond are raised to 1, so a value such as
                        // 0.3 never shows as zero.
                        scanTimeDoubleUsec = 1.0;
                    }
                    
                    // Totals of 1000 microseconds or more switch to milliseconds, e.g. 2500 is
                    // passed as 2.5 to the millisecond format.
                    if (scanTimeDoubleUsec >= 1000)
                    {
                        totalScanTimeText = string.Format(Resources.ScanTimeMilliFmt, scanTimeDoubleUsec / 1000.0);
                    }
                    else
                    {
                        totalScanTimeText = string.Format(Resources.ScanTimeMicroFmt, scanTimeDoubleUsec);
                    }
                }
            }
            m_tsScanTime.Text = totalScanTimeText;
        }
        
        /// <summary>
        /// Dual-block mode shows the CSD1 columns, the DRC toggles and the move toolbar, and makes
        /// the grid editable with window-coloured cells. Single-block mode hides them and greys
        /// every cell as read-only.
        /// </summary>
        private void UpdateVisibility()
        {
            bool isVisible = m_parameters.IsDualBlock();
            m_colCsd1.Visible = isVisible;
            m_colCsd1Clk.Visible = isVisible;
            m_colCsd1Res.Visible = isVisible;
            m_tsToggleErrors.Visible = isVisible;
            m_tsToggleWarnings.Visible = isVisible;
            m_toolStripTop.Visible = isVisible;

            // ReadOnly also switches CellFormatting on or off, because that handler only greys
            // columns while the grid is editable.
            m_dgvScanSlots.ReadOnly = !isVisible;
            foreach (DataGridViewRow row in m_dgvScanSlots.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    cell.Style.BackColor = (isVisible ? SystemColors.Window : SystemColors.ControlLight);
                }
            }

            UpdateMessagesVisibility();
        }

        /// <summary>
        /// The messages panel is shown only in dual-block mode and only while at least one of the
        /// two toggles is checked.
        /// </summary>
        private void UpdateMessagesVisibility()
        {
            bool isVisible = m_parameters.IsDualBlock() &&
                             (m_tsToggleErrors.Checked || m_tsToggleWarnings.Checked);
            m_splitContainer.Panel2Collapsed = !isVisible;
        }

        /// <summary>
        /// Rebuilds the DRC list from the scan slots. Every error and warning is counted, even when
        /// its toggle hides it, so the button captions always show totals. In single-block mode the
        /// list stays empty and both counts are zero.
        /// </summary>
        private void UpdateMessagesPanel()
        {
            int errorCount = 0;
            int warningCount = 0;

            m_dgvMessages.Rows.Clear();

            if (m_parameters.IsDualBlock())
            {
                foreach (CyDRCInfo_v1 drc in m_parameters.ScanSlots.GetDRCs())
                {
                    bool isVisible = false;
                    Image icon = null;

                    // Info entries are neither counted nor listed.
                    switch (drc.Type)
                    {
                        case CyDRCInfo_v1.CyDRCType_v1.Error:
                            isVisible = m_tsToggleErrors.Checked;
                            icon = Images.Error;
                            ++errorCount;
                            break;

                        case CyDRCInfo_v1.CyDRCType_v1.Warning:
                            isVisible = m_tsToggleWarnings.Checked;
                            icon = Images.Warning;
                            ++warningCount;
                            break;

                        case CyDRCInfo_v1.CyDRCType_v1.Info:
                            // No UI for information
                            break;
                        default:
                            break;
                    }

                    if (isVisible)
                    {
                        int index = m_dgvMessages.Rows.Add(icon, drc.Message);
                        // The DRC is kept in the row's Tag so that m_dgvMessages_CellClick can
                        // read its origin rows.
                        m_dgvMessages.Rows[index].Tag = drc;
                    }
                }

                /* Automatically pressing both DRC count buttons to ensure
                   the messages are visible for the user */
                if (!m_didToggleButtons)
                {
                    // The flag is set before Checked changes, because each change raises
                    // CheckedChanged, which calls this method again; without the flag the nested
                    // call would repeat the auto-press.
                    m_didToggleButtons = true;

                    // Both toggles are pressed when any error or warning exists, and released when
                    // there are none.
                    bool isPressed = (errorCount > 0 || warningCount > 0);
                    m_tsToggleErrors.Checked = isPressed;
                    m_tsToggleWarnings.Checked = isPressed;
                }
            }
            // Runs in both modes, so in single-block mode the captions read 0 Errors and 0
            // Warnings.
            UpdateToggleButtons(errorCount, warningCount);
        }

        private void UpdateToggleButtons(int errorCount, int warningCount)
        {
            m_tsToggleErrors.Text = string.Format("{0} Errors", errorCount);
            m_tsToggleWarnings.Text = string.Format("{0} Warnings", warningCount);
        }

        /// <summary>
        /// Each direction is enabled only when a widget is selected, no rows are selected, and
        /// ScanSlots reports that the move is possible.
        /// </summary>
        private void UpdateMovementButtons()
        {
            bool moveUpEnabled = false;
            bool moveDownEnabled = false;
            bool moveLeftEnabled = false;
            bool moveRightEnabled = false;

            if (m_selectedWidget != null)
            {
                if (m_selectedRowIndices.Count == 0)
                {
                    moveUpEnabled = m_parameters.ScanSlots.CanMoveWidgetUp(m_selectedWidget);
                    moveDownEnabled = m_parameters.ScanSlots.CanMoveWidgetDown(m_selectedWidget);
                    moveLeftEnabled = m_parameters.ScanSlots.CanMoveWidgetLeft(m_selectedWidget);
                    moveRightEnabled = m_parameters.ScanSlots.CanMoveWidgetRight(m_selectedWidget);
                }
            }

            m_tsMoveUp.Enabled = moveUpEnabled;
            m_tsMoveDown.Enabled = moveDownEnabled;
            m_tsMoveLeft.Enabled = moveLeftEnabled;
            m_tsMoveRight.Enabled = moveRightEnabled;
        }

        /// <summary>
        /// Maps the CSD0 or CSD1 sensor column to its block; every other column returns false.
        /// </summary>
        private bool TryGetSelectedBlock(int columnIndex, out CyECsdBlock block)
        {
            if (columnIndex == m_colCsd0.Index)
            {
                block = CyECsdBlock.CSD0;
                return true;
            }
            else if (columnIndex == m_colCsd1.Index)
            {
                block = CyECsdBlock.CSD1;
                return true;
            }
            block = CyECsdBlock.CSD0; // Doesn't matter, since result is false
            return false;
        }

        /// <summary>
        /// Inverse of TryGetSelectedBlock; any block other than CSD0 or CSD1 throws
        /// ArgumentException.
        /// </summary>
        private int GetColumnIndex(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return m_colCsd0.Index;

                case CyECsdBlock.CSD1:
                    return m_colCsd1.Index;

                default:
                    throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// Returns null for non-sensor columns, for row indices outside ScanSlots (the header row's
        /// -1 included), and for slots with no sensor in that block.
        /// </summary>
        private CyWidget GetWidgetAtLocation(int rowIndex, int columnIndex)
        {
            // Only sensor columns can be selected
            CyECsdBlock block;
            if (!TryGetSelectedBlock(columnIndex, out block))
            {
                return null;
            }

            // Confirm row index
            if (rowIndex < 0 ||
                rowIndex >= m_parameters.ScanSlots.Count)
            {
                return null;
            }

            // The row index is used directly as the position in ScanSlots.
            CyScanSlot scanSlot = m_parameters.ScanSlots[rowIndex];
            CySensor sensor = scanSlot.GetSensor(block);

            return (sensor == null ? null : sensor.Widget);
        }

        /// <summary>
        /// A sensor column click clears any row selection and selects that cell's widget, which may
        /// be null for an empty cell. Any other column clears only the widget and keeps the row
        /// selection.
        /// </summary>
        private void UpdateSelectedWidget(int rowIndex, int columnIndex)
        {
            if (columnIndex == m_colCsd0.Index || columnIndex == m_colCsd1.Index)
            {
                m_selectedRowIndices.Clear();
                m_selectedWidget = GetWidgetAtLocation(rowIndex, columnIndex);
            }
            else
            {
                m_selectedWidget = null;
            }

            UpdateSelection();
        }

        /// <summary>
        /// Rebuilds the grid's cell selection from the stored state, giving rows priority over the
        /// widget.
        /// </summary>
        private void UpdateSelection()
        {
            // The grid's own selection is cleared first, so cells it selected on a click do not
            // stay highlighted.
            m_dgvScanSlots.ClearSelection();

            if (m_selectedRowIndices.Count > 0)
            {
                // User selected specific rows
                foreach (DataGridViewRow row in m_dgvScanSlots.Rows)
                {
                    bool selected = m_selectedRowIndices.Contains(row.Index);
                    SetRowSelected(row, selected);
                }
            }
            else if (m_selectedWidget != null)
            {
                // User selected a specific widget
                CyECsdBlock block = (m_parameters.IsDualBlock() ? m_selectedWidget.CsdBlock : CyECsdBlock.CSD0);
                int columnIndex = GetColumnIndex(block);
                // Every slot holding a sensor of the widget gets its cell selected, so a widget
                // with several sensors highlights several cells.
                foreach (var scanSlot in m_parameters.ScanSlots) // Always in slot order
                {
                    // Select cell containing widget in CSD block
                    CySensor sensor = scanSlot.GetSensor(block);
                    if (sensor != null)
                    {
                        // Widgets are matched by Name, not by reference.
                        if (sensor.Widget.Name == m_selectedWidget.Name)
                        {
                            m_dgvScanSlots.Rows[scanSlot.SlotIndex].Cells[columnIndex].Selected = true;
                        }
                    }
                }
            }

            // Avoid side effects in single-block datagrid
            if (m_parameters.IsDualBlock())
            {
                UpdateMovementButtons();
            }
        }

        /// <summary>
        /// Selects or deselects every cell of the row and scrolls to each row as it is selected, so
        /// with several selected rows the view follows them in turn.
        /// </summary>
        private static void SetRowSelected(DataGridViewRow row, bool selected)
        {
            foreach (DataGridViewCell cell in row.Cells)
            {
                cell.Selected = selected;
            }

            if (selected)
            {
                ScrollToRow(row);
            }
        }

        /// <summary>
        /// The grid is scrolled only in dual-block mode with a widget selected, using the widget's
        /// SlotIndex and the scroll position captured before the rebuild.
        /// </summary>
        private void ScrollToSelectedRow(int firstDispRow)
        {
            if (m_selectedWidget != null && m_parameters.IsDualBlock())
            {
                // Only in dual-block case
                int slotIndex = m_selectedWidget.SlotIndex;
                if (slotIndex >= 0 && slotIndex < m_dgvScanSlots.Rows.Count)
                {
                    ScrollToRow(m_dgvScanSlots.Rows[slotIndex], firstDispRow);
                }
            }
        }

        /// <param name="firstDispRow">The loggical scroll position of the DGV</param>
        /// <remarks>Do not use <see cref="DataGridView.FirstDisplayedScrollingRowIndex"/>
        /// to obtain <paramref name="firstDispRow"/>, since that field can be garbled
        /// by intermediate DGV operations that are not visible to the user.</remarks>
        private static void ScrollToRow(DataGridViewRow row, int firstDispRow = -1)
        {
            DataGridView dataGridView = row.DataGridView;
            if (firstDispRow < 0)
            {
                firstDispRow = dataGridView.FirstDisplayedScrollingRowIndex;
            }
            // Passing false counts only fully visible rows, so a partly visible row at the bottom
            // counts as out of view.
            int displayedRowsCount = dataGridView.DisplayedRowCount(false);
            if (firstDispRow > row.Index || (firstDispRow + displayedRowsCount) <= row.Index)
            {
                int rowIndex = row.Index;

                // Put the selected row in the middle if there are enough scrollable rows
                int displayedScrollableRowsCount = displayedRowsCount / 2;

                rowIndex = Math.Max(rowIndex - displayedScrollableRowsCount, 0);

                dataGridView.FirstDisplayedScrollingRowIndex = rowIndex;
            }
            else
            {
                // When the row is already visible, the captured position is written back, which
                // undoes the reset caused by clearing the rows.
                dataGridView.FirstDisplayedScrollingRowIndex = firstDispRow;
            }
        }
        #endregion

        #region Row Movement
        /// <summary>
        /// The four move methods expect m_selectedWidget to be non-null; the click handlers check
        /// this before calling them. OnSlotLayoutChanged is raised only when ScanSlots reports a
        /// successful move.
        /// </summary>
        private void MoveWidgetUp()
        {
            if (m_parameters.ScanSlots.MoveWidgetUp(m_selectedWidget))
            {
                m_parameters.OnSlotLayoutChanged();
            }
        }

        private void MoveWidgetDown()
        {
            if (m_parameters.ScanSlots.MoveWidgetDown(m_selectedWidget))
            {
                m_parameters.OnSlotLayoutChanged();
            }
        }
        
        private void MoveWidgetLeft()
        {
            if (m_parameters.ScanSlots.MoveWidgetLeft(m_selectedWidget))
            {
                m_parameters.OnSlotLayoutChanged();
            }
        }

        private void MoveWidgetRight()
        {
            if (m_parameters.ScanSlots.MoveWidgetRight(m_selectedWidget))
            {
                m_parameters.OnSlotLayoutChanged();
            }
        }
        #endregion

        #region Event Handlers
        private void CyScanOrderTab_Load(object sender, EventArgs e)
        {
            /* This is done here, because even if DataGridView.ClearSelection()
             * is called in the DataGridView.Load event, it will not take
             * effect until the application starts. Workaround:
             *      Clear selection on first paint. */
            m_dgvScanSlots.ClearSelection();
        }

        #region Toolstrip
        /// <summary>
        /// Does nothing when no widget is selected.
        /// </summary>
        private void m_tsMoveUp_Click(object sender, EventArgs e)
        {
            if (m_selectedWidget != null)
            {
                MoveWidgetUp();
            }
        }

        private void m_tsMoveDown_Click(object sender, EventArgs e)
        {
            if (m_selectedWidget != null)
            {
                MoveWidgetDown();
            }
        }

        private void m_tsMoveLeft_Click(object sender, EventArgs e)
        {
            if (m_selectedWidget != null)
            {
                MoveWidgetLeft();
            }
        }

        private void m_tsMoveRight_Click(object sender, EventArgs e)
        {
            if (m_selectedWidget != null)
            {
                MoveWidgetRight();
            }
        }
        #endregion

        #region ScanSlots DGV
        /// <summary>
        /// This is the custom grid's pre-mouse-down event; the constructor sets SkipCellMouseDown
        /// so read-only cells still react. A click on the scan slot column replaces any row
        /// selection with that single row.
        /// </summary>
        private void m_dgvScanSlots_CellMouseDownPre(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == m_colScanSlot.Index)
            {
                // Select single row contents
                m_selectedRowIndices.Clear();
                m_selectedRowIndices.Add(e.RowIndex);

                UpdateSelection();
            }
            else
            {
                UpdateSelectedWidget(e.RowIndex, e.ColumnIndex);
            }
        }

        /// <summary>
        /// Also fires for current-cell changes that are not mouse clicks. UpdateUI detaches this
        /// handler while it rebuilds rows.
        /// </summary>
        private void m_dgvScanSlots_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            UpdateSelectedWidget(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Arrow keys are marked handled so they cannot move the current cell; all other keys pass
        /// through.
        /// </summary>
        private void m_dgvScanSlots_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Disable all key navigation since the
                // datagrid cells aren't selectable
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    e.Handled = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Active only while the grid is editable, which means dual-block mode. All non-sensor
        /// columns are painted in the control colour, so only the sensor cells look active.
        /// </summary>
        private void m_dgvScanSlots_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (!m_dgvScanSlots.ReadOnly)
            {
                // Gray out useless cells
                if (e.ColumnIndex == m_colScanSlot.Index ||
                    e.ColumnIndex == m_colCsd0Clk.Index ||
                    e.ColumnIndex == m_colCsd0Res.Index ||
                    e.ColumnIndex == m_colCsd1Clk.Index ||
                    e.ColumnIndex == m_colCsd1Res.Index ||
                    e.ColumnIndex == m_colScanTime.Index)
                {
                    e.CellStyle.BackColor = SystemColors.Control;
                }
            }
        }

        /// <summary>
        /// Draws only header cells; data cells are left to the default painting.
        /// </summary>
        private void m_dgvScanSlots_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                // Header painting needed for column sets that portray visible DGV columns as half rows

                bool isCombined =
                    !m_parameters.IsDualBlock() ||                // Single-block is always combined
                    e.ColumnIndex == m_colScanSlot.Index ||       // Scan slot is always combined
                    e.ColumnIndex == m_colScanTime.Index;         // Total scan time is always combined

                // In dual-block mode each CSD1 column comes directly after its CSD0 partner and
                // the mode column is hidden, so the CSD1 column can reach back one cell width to
                // cover the pair.
                bool isBlock1 =
                    e.ColumnIndex == m_colCsd1.Index ||           // Block 1 group is like a stack
                    e.ColumnIndex == m_colCsd1Clk.Index ||
                    e.ColumnIndex == m_colCsd1Res.Index;

                // One-pixel offsets move each rectangle left and shorten it at the bottom, so the
                // drawn outline lines up with neighbouring cells.
                const int deltaX = 1;
                const int deltaY = 1;

                Rectangle topRect;

                Rectangle bottomRect;

                if (isCombined)
                {
                    // Full combined row
                    topRect = new Rectangle(
                        e.CellBounds.Left - deltaX, e.CellBounds.Top,
                        e.CellBounds.Width, e.CellBounds.Height - deltaY);
                    bottomRect = Rectangle.Empty;
                }
                else
                {
                    // For a 100x40 CSD1 header at left 200, the top rectangle is x 99, width 200,
                    // height 20, and the bottom is x 199, height 19. Both cells of a pair paint
                    // the same shared top half.
                    int left = (isBlock1 ? e.CellBounds.Left - e.CellBounds.Width : e.CellBounds.Left);
                    int halfHeight = e.CellBounds.Height / 2;

                    // Top half row
                    topRect = new Rectangle(
                        left - deltaX, e.CellBounds.Top,
                        e.CellBounds.Width * 2, halfHeight);

                    // Bottom half row
                    bottomRect = new Rectangle(
                        e.CellBounds.Left - deltaX, e.CellBounds.Top + halfHeight,
                        e.CellBounds.Width, e.CellBounds.Height - halfHeight - deltaY);
                }

                using (Brush backBrush = new SolidBrush(e.CellStyle.BackColor))
                {
                    // This trick paints the border and background of the cells
                    e.Paint(e.ClipBounds,
                            DataGridViewPaintParts.Background | DataGridViewPaintParts.ContentBackground);

                    // Erase old background
                    e.Graphics.FillRectangle(backBrush, topRect);

                    if (!isCombined)
                    {
                        e.Graphics.FillRectangle(backBrush, bottomRect);
                    }
                }

                // Draw all borders with same single-pixel pen
                Pen pen = SystemPens.ActiveBorder;
                e.Graphics.DrawRectangle(pen, topRect);
                if (!isCombined)
                {
                    e.Graphics.DrawRectangle(pen, bottomRect);
                }

                // Use native Text rendering since G.DrawString() incorrectly draws selected text and ignores SmoothingMode
                const TextFormatFlags textFlags =
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix |
                    TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak |
                    TextFormatFlags.PreserveGraphicsClipping;

                // For a header cell, FormattedValue carries the header text. WordBreak lets long
                // headers wrap, which is what the halved widths in UpdateScanSlotGridColumnHeaders
                // depend on.
                TextRenderer.DrawText(e.Graphics, e.FormattedValue.ToString(), 
                    e.CellStyle.Font, topRect, SystemColors.ControlText, textFlags);
                if (!isCombined)
                {
                    // The bottom half names the block the column belongs to.
                    string blockName = (isBlock1 ? "CSD1" : "CSD0");
                    TextRenderer.DrawText(e.Graphics, blockName, 
                        e.CellStyle.Font, bottomRect, SystemColors.ControlText, textFlags);
                }

                // Marking the event handled stops the grid from drawing its default header over
                // the custom one.
                e.Handled = true;
            }
        }
        #endregion

        #region Messages DGV
        /// <summary>
        /// The panel is collapsed or expanded first, and then the list is rebuilt so only the
        /// checked message types appear.
        /// </summary>
        private void m_tsToggle_CheckedChanged(object sender, EventArgs e)
        {
            UpdateMessagesVisibility();

            UpdateMessagesPanel();
        }

        /// <summary>
        /// Clicking a message selects the grid rows named in its origin. Origins that do not parse
        /// as integers are skipped, and when none parse the row list ends up empty, so selection
        /// falls back to the widget.
        /// </summary>
        private void m_dgvMessages_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                CyDRCInfo_v1 drc = m_dgvMessages.Rows[e.RowIndex].Tag as CyDRCInfo_v1;
                if (drc != null)
                {
                    m_selectedRowIndices.Clear();
                    foreach (string origin in drc.Origin)
                    {
                        int rowIndex;
                        if (int.TryParse(origin, out rowIndex))
                        {
                            m_selectedRowIndices.Add(rowIndex);
                        }
                    }

                    UpdateSelection();
                }
            }
        }
        #endregion 
        #endregion

        #region Custom Classes
        /// <summary>
        /// Fills the whole button area of checked toggle buttons before the base renderer draws on
        /// top of it.
        /// </summary>
        private class JalvaLortripButtonBackColorRenderer : ToolStripProfessionalRenderer
        {
            /// <summary>
            /// A single static brush is shared by all instances of this renderer.
            /// </summary>
            private static Brush m_fillBrush =
                new SolidBrush(
                    Color.FromArgb(163, 209, 255));

            protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
            {
                ToolStripButton button = e.Item as ToolStripButton;
                // Only buttons with CheckOnClick that are currently checked get the fill; in this
                // tab those are the error and warning toggles.
                if (button != null && button.CheckOnClick && button.Checked)
                {
                    Rectangle rectangle = new Rectangle(Point.Empty, e.Item.Size);
                    e.Graphics.FillRectangle(m_fillBrush, rectangle);
                }
                base.OnRenderButtonBackground(e);
            }
        }
        #endregion

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Removes every handler added in the constructor, so events raised on the parameters
            // after disposal no longer call into this tab.
            if (disposing)
            {
                m_parameters.SlotLayoutChanged -= m_parameters_UpdateUI;
                m_parameters.WidgetLayoutChanged -= m_parameters_UpdateUI;

                m_parameters.CsdTuningModeChanged -= m_parameters_RecalculateUI;
                m_parameters.CsdClockConfigChanged -= m_parameters_RecalculateUI;
                m_parameters.CsdCommonSenseClockChanged -= m_parameters_RecalculateUI;

                m_parameters.CsxClockConfigChanged -= m_parameters_RecalculateUI;
                m_parameters.CsxCommonTxClockChanged -= m_parameters_RecalculateUI;

                m_parameters.PinLayoutChanged -= m_parameters_RecalculateUI;

                m_parameters.SlotParamChanged -= m_parameters_RecalculateUI;
                m_parameters.ClockUpdated -= m_parameters_RecalculateUI;

                m_parameters.MultiFreqScanEnableChanged -= m_parameters_RecalculateUI;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyScanOrderTab));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_dgvScanSlots = new CapSense.Controls.GarbeRiaGridView();
            this.m_tsBottom = new System.Windows.Forms.ToolStrip();
            this.m_tsToggleErrors = new System.Windows.Forms.ToolStripButton();
            this.m_tsToggleWarnings = new System.Windows.Forms.ToolStripButton();
            this.m_tsScanTime = new System.Windows.Forms.ToolStripLabel();
            this.m_tsScanTimeLabel = new System.Windows.Forms.ToolStripLabel();
            this.m_dgvMessages = new System.Windows.Forms.DataGridView();
            this.m_colDrcImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.m_colDrcMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_toolStripTop = new System.Windows.Forms.ToolStrip();
            this.m_tsMoveUp = new System.Windows.Forms.ToolStripButton();
            this.m_tsMoveDown = new System.Windows.Forms.ToolStripButton();
            this.m_tsMoveLeft = new System.Windows.Forms.ToolStripButton();
            this.m_tsMoveRight = new System.Windows.Forms.ToolStripButton();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colScanSlot = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colMode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd0Clk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd1Clk = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd0Res = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCsd1Res = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colScanTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).BeginInit();
            this.m_splitContainer.Panel1.SuspendLayout();
            this.m_splitContainer.Panel2.SuspendLayout();
            this.m_splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvScanSlots)).BeginInit();
            this.m_tsBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvMessages)).BeginInit();
            this.m_toolStripTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_splitContainer
            // 
            resources.ApplyResources(this.m_splitContainer, "m_splitContainer");
            this.m_splitContainer.Name = "m_splitContainer";
            // 
            // m_splitContainer.Panel1
            // 
            this.m_splitContainer.Panel1.Controls.Add(this.m_dgvScanSlots);
            this.m_splitContainer.Panel1.Controls.Add(this.m_tsBottom);
            // 
            // m_splitContainer.Panel2
            // 
            this.m_splitContainer.Panel2.Controls.Add(this.m_dgvMessages);
            // 
            // m_dgvScanSlots
            // 
            this.m_dgvScanSlots.AllowUserToAddRows = false;
            this.m_dgvScanSlots.AllowUserToDeleteRows = false;
            this.m_dgvScanSlots.AllowUserToResizeRows = false;
            this.m_dgvScanSlots.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.m_dgvScanSlots.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dgvScanSlots.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_colScanSlot,
            this.m_colCsd0,
            this.m_colCsd1,
            this.m_colMode,
            this.m_colCsd0Clk,
            this.m_colCsd1Clk,
            this.m_colCsd0Res,
            this.m_colCsd1Res,
            this.m_colScanTime});
            resources.ApplyResources(this.m_dgvScanSlots, "m_dgvScanSlots");
            this.m_dgvScanSlots.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.m_dgvScanSlots.EnableHeadersVisualStyles = false;
            this.m_dgvScanSlots.Name = "m_dgvScanSlots";
            this.m_dgvScanSlots.RowHeadersVisible = false;
            this.m_dgvScanSlots.RowTemplate.Height = 24;
            this.m_dgvScanSlots.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.m_dgvScanSlots.SkipCellMouseDown = false;
            this.m_dgvScanSlots.Tag = "ScanSlotView";
            this.m_dgvScanSlots.CellMouseDownPre += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.m_dgvScanSlots_CellMouseDownPre);
            this.m_dgvScanSlots.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dgvScanSlots_CellEnter);
            this.m_dgvScanSlots.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.m_dgvScanSlots_CellFormatting);
            this.m_dgvScanSlots.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.m_dgvScanSlots_CellPainting);
            this.m_dgvScanSlots.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_dgvScanSlots_KeyDown);
            // 
            // m_tsBottom
            // 
            resources.ApplyResources(this.m_tsBottom, "m_tsBottom");
            this.m_tsBottom.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_tsBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_tsBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsToggleErrors,
            this.m_tsToggleWarnings,
            this.m_tsScanTime,
            this.m_tsScanTimeLabel});
            this.m_tsBottom.Name = "m_tsBottom";
            // 
            // m_tsToggleErrors
            // 
            this.m_tsToggleErrors.CheckOnClick = true;
            this.m_tsToggleErrors.Image = Images.Error;
            resources.ApplyResources(this.m_tsToggleErrors, "m_tsToggleErrors");
            this.m_tsToggleErrors.Margin = new System.Windows.Forms.Padding(0, 2, 5, 2);
            this.m_tsToggleErrors.Name = "m_tsToggleErrors";
            this.m_tsToggleErrors.CheckedChanged += new System.EventHandler(this.m_tsToggle_CheckedChanged);
            // 
            // m_tsToggleWarnings
            // 
            this.m_tsToggleWarnings.CheckOnClick = true;
            this.m_tsToggleWarnings.Image = Images.Warning;
            resources.ApplyResources(this.m_tsToggleWarnings, "m_tsToggleWarnings");
            this.m_tsToggleWarnings.Margin = new System.Windows.Forms.Padding(0, 2, 5, 2);
            this.m_tsToggleWarnings.Name = "m_tsToggleWarnings";
            this.m_tsToggleWarnings.CheckedChanged += new System.EventHandler(this.m_tsToggle_CheckedChanged);
            // 
            // m_tsScanTime
            // 
            this.m_tsScanTime.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_tsScanTime.Name = "m_tsScanTime";
            resources.ApplyResources(this.m_tsScanTime, "m_tsScanTime");
            // 
            // m_tsScanTimeLabel
            // 
            this.m_tsScanTimeLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_tsScanTimeLabel.Name = "m_tsScanTimeLabel";
            resources.ApplyResources(this.m_tsScanTimeLabel, "m_tsScanTimeLabel");
            // 
            // m_dgvMessages
            // 
            this.m_dgvMessages.AllowUserToAddRows = false;
            this.m_dgvMessages.AllowUserToDeleteRows = false;
            this.m_dgvMessages.AllowUserToResizeColumns = false;
            this.m_dgvMessages.AllowUserToResizeRows = false;
            this.m_dgvMessages.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.m_dgvMessages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dgvMessages.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_colDrcImage,
            this.m_colDrcMessage});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_dgvMessages.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.m_dgvMessages, "m_dgvMessages");
            this.m_dgvMessages.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.m_dgvMessages.EnableHeadersVisualStyles = false;
            this.m_dgvMessages.MultiSelect = false;
            this.m_dgvMessages.Name = "m_dgvMessages";
            this.m_dgvMessages.ReadOnly = true;
            this.m_dgvMessages.RowHeadersVisible = false;
            this.m_dgvMessages.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.m_dgvMessages.RowTemplate.Height = 24;
            this.m_dgvMessages.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dgvMessages.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_dgvMessages_CellClick);
            // 
            // m_colDrcImage
            // 
            resources.ApplyResources(this.m_colDrcImage, "m_colDrcImage");
            this.m_colDrcImage.Name = "m_colDrcImage";
            this.m_colDrcImage.ReadOnly = true;
            this.m_colDrcImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_colDrcMessage
            // 
            this.m_colDrcMessage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.m_colDrcMessage, "m_colDrcMessage");
            this.m_colDrcMessage.Name = "m_colDrcMessage";
            this.m_colDrcMessage.ReadOnly = true;
            this.m_colDrcMessage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_toolStripTop
            // 
            this.m_toolStripTop.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStripTop.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_toolStripTop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsMoveUp,
            this.m_tsMoveDown,
            this.m_tsMoveLeft,
            this.m_tsMoveRight});
            resources.ApplyResources(this.m_toolStripTop, "m_toolStripTop");
            this.m_toolStripTop.Name = "m_toolStripTop";
            // 
            // m_tsMoveUp
            // 
            this.m_tsMoveUp.Image = Images.MoveUp;
            resources.ApplyResources(this.m_tsMoveUp, "m_tsMoveUp");
            this.m_tsMoveUp.Name = "m_tsMoveUp";
            this.m_tsMoveUp.Tag = "ScanSlotMoveUp";
            this.m_tsMoveUp.Click += new System.EventHandler(this.m_tsMoveUp_Click);
            // 
            // m_tsMoveDown
            // 
            this.m_tsMoveDown.Image = Images.MoveDown;
            resources.ApplyResources(this.m_tsMoveDown, "m_tsMoveDown");
            this.m_tsMoveDown.Name = "m_tsMoveDown";
            this.m_tsMoveDown.Tag = "ScanSlotMoveDown";
            this.m_tsMoveDown.Click += new System.EventHandler(this.m_tsMoveDown_Click);
            // 
            // m_tsMoveLeft
            // 
            this.m_tsMoveLeft.Image = Images.MoveLeft;
            resources.ApplyResources(this.m_tsMoveLeft, "m_tsMoveLeft");
            this.m_tsMoveLeft.Name = "m_tsMoveLeft";
            this.m_tsMoveLeft.Tag = "ScanSlotMoveLeft";
            this.m_tsMoveLeft.Click += new System.EventHandler(this.m_tsMoveLeft_Click);
            // 
            // m_tsMoveRight
            // 
            this.m_tsMoveRight.Image = Images.MoveRight;
            resources.ApplyResources(this.m_tsMoveRight, "m_tsMoveRight");
            this.m_tsMoveRight.Name = "m_tsMoveRight";
            this.m_tsMoveRight.Tag = "ScanSlotMoveRight";
            this.m_tsMoveRight.Click += new System.EventHandler(this.m_tsMoveRight_Click);
            // 
            // dataGridViewImageColumn1
            // 
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // m_colScanSlot
            // 
            this.m_colScanSlot.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colScanSlot.DefaultCellStyle = dataGridViewCellStyle2;
            this.m_colScanSlot.FillWeight = 10F;
            resources.ApplyResources(this.m_colScanSlot, "m_colScanSlot");
            this.m_colScanSlot.Name = "m_colScanSlot";
            this.m_colScanSlot.ReadOnly = true;
            this.m_colScanSlot.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colScanSlot.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd0
            // 
            this.m_colCsd0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colCsd0.FillWeight = 50F;
            resources.ApplyResources(this.m_colCsd0, "m_colCsd0");
            this.m_colCsd0.Name = "m_colCsd0";
            this.m_colCsd0.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd1
            // 
            this.m_colCsd1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colCsd1.FillWeight = 50F;
            resources.ApplyResources(this.m_colCsd1, "m_colCsd1");
            this.m_colCsd1.Name = "m_colCsd1";
            this.m_colCsd1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colMode
            // 
            this.m_colMode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colMode.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.m_colMode, "m_colMode");
            this.m_colMode.Name = "m_colMode";
            this.m_colMode.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colMode.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd0Clk
            // 
            this.m_colCsd0Clk.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colCsd0Clk.DefaultCellStyle = dataGridViewCellStyle4;
            this.m_colCsd0Clk.FillWeight = 10F;
            resources.ApplyResources(this.m_colCsd0Clk, "m_colCsd0Clk");
            this.m_colCsd0Clk.Name = "m_colCsd0Clk";
            this.m_colCsd0Clk.ReadOnly = true;
            this.m_colCsd0Clk.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd0Clk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd1Clk
            // 
            this.m_colCsd1Clk.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colCsd1Clk.DefaultCellStyle = dataGridViewCellStyle5;
            this.m_colCsd1Clk.FillWeight = 10F;
            resources.ApplyResources(this.m_colCsd1Clk, "m_colCsd1Clk");
            this.m_colCsd1Clk.Name = "m_colCsd1Clk";
            this.m_colCsd1Clk.ReadOnly = true;
            this.m_colCsd1Clk.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd1Clk.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd0Res
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colCsd0Res.DefaultCellStyle = dataGridViewCellStyle6;
            this.m_colCsd0Res.FillWeight = 10F;
            resources.ApplyResources(this.m_colCsd0Res, "m_colCsd0Res");
            this.m_colCsd0Res.Name = "m_colCsd0Res";
            this.m_colCsd0Res.ReadOnly = true;
            this.m_colCsd0Res.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd0Res.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colCsd1Res
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colCsd1Res.DefaultCellStyle = dataGridViewCellStyle7;
            this.m_colCsd1Res.FillWeight = 10F;
            resources.ApplyResources(this.m_colCsd1Res, "m_colCsd1Res");
            this.m_colCsd1Res.Name = "m_colCsd1Res";
            this.m_colCsd1Res.ReadOnly = true;
            this.m_colCsd1Res.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colCsd1Res.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // m_colScanTime
            // 
            this.m_colScanTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.m_colScanTime.DefaultCellStyle = dataGridViewCellStyle8;
            this.m_colScanTime.FillWeight = 10F;
            resources.ApplyResources(this.m_colScanTime, "m_colScanTime");
            this.m_colScanTime.Name = "m_colScanTime";
            this.m_colScanTime.ReadOnly = true;
            this.m_colScanTime.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_colScanTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CyScanOrderTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainer);
            this.Controls.Add(this.m_toolStripTop);
            this.DoubleBuffered = true;
            this.Name = "CyScanOrderTab";
            this.Load += new System.EventHandler(this.CyScanOrderTab_Load);
            this.m_splitContainer.Panel1.ResumeLayout(false);
            this.m_splitContainer.Panel1.PerformLayout();
            this.m_splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).EndInit();
            this.m_splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvScanSlots)).EndInit();
            this.m_tsBottom.ResumeLayout(false);
            this.m_tsBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvMessages)).EndInit();
            this.m_toolStripTop.ResumeLayout(false);
            this.m_toolStripTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Component Designer generated code

        #region Data Members
        private IContainer components;
        private SplitContainer m_splitContainer;
        /// <summary>
        /// Scan slot grid; its type provides the CellMouseDownPre event and the SkipCellMouseDown
        /// property used above.
        /// </summary>
        private GarbeRiaGridView m_dgvScanSlots;
        /// <summary>
        /// DRC message list; each row's Tag holds the CyDRCInfo_v1 it shows.
        /// </summary>
        private DataGridView m_dgvMessages;
        private DataGridViewTextBoxColumn m_colDrcMessage;
        private DataGridViewImageColumn m_colDrcImage;
        private ToolStrip m_tsBottom;
        /// <summary>
        /// Check-on-click toggle; its checked state controls both the messages panel and whether
        /// errors are listed.
        /// </summary>
        private ToolStripButton m_tsToggleErrors;
        private ToolStripButton m_tsToggleWarnings;
        private ToolStrip m_toolStripTop;
        private ToolStripButton m_tsMoveUp;
        private ToolStripButton m_tsMoveDown;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private ToolStripButton m_tsMoveLeft;
        private ToolStripButton m_tsMoveRight;
        private ToolStripLabel m_tsScanTimeLabel;
        /// <summary>
        /// Holds the computed total scan time, while m_tsScanTimeLabel holds its caption. Both are
        /// right-aligned, and this one is added first, so it sits at the far right.
        /// </summary>
        private ToolStripLabel m_tsScanTime;
        private DataGridViewTextBoxColumn m_colScanSlot;
        private DataGridViewTextBoxColumn m_colCsd0;
        private DataGridViewTextBoxColumn m_colCsd1;
        /// <summary>
        /// Sensing mode column; shown only when UpdateSensingModeColumnVisibility allows it.
        /// </summary>
        private DataGridViewTextBoxColumn m_colMode;
        private DataGridViewTextBoxColumn m_colCsd0Clk;
        private DataGridViewTextBoxColumn m_colCsd1Clk;
        private DataGridViewTextBoxColumn m_colCsd0Res;
        private DataGridViewTextBoxColumn m_colCsd1Res;
        private DataGridViewTextBoxColumn m_colScanTime;
        #endregion
        #endregion
    }
}
