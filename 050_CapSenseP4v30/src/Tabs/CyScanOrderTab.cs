/*
 * Shows the parameters' scan slots in a grid with one row per slot, and a second grid of DRC
 * errors and warnings below it. Events that change slot or widget layout trigger UpdateUI, which
 * rebuilds every row. Clock, tuning, pin and slot-parameter events only refresh the computed
 * clock, resolution and scan-time cells in place. Selection is either a widget, set by clicking a
 * sensor cell, or a set of row indices, set by clicking the index column or a DRC message; row
 * indices take priority, and UpdateSelection reapplies whichever is active after each rebuild. In
 * dual-block mode the move buttons shift the selected widget through ScanSlots, and the headers
 * are painted so each CSD0/CSD1 pair shares a spanning title.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Tabs
{
    public partial class CyScanOrderTab : CyTabBase
    {
        /// <summary>
        /// Widget whose sensor cells are highlighted; it is ignored by UpdateSelection and disables
        /// the move buttons whenever m_selectedRowIndices is non-empty.
        /// </summary>
        private CyWidget m_selectedWidget;
        /// <summary>
        /// Row indices chosen from the slot-index column or a DRC message's origin list; a
        /// sensor-cell click clears them.
        /// </summary>
        private readonly List<int> m_selectedRowIndices = new List<int>();
        /// <summary>
        /// Static, so every renderer instance shares one brush for the background of checked toggle
        /// buttons.
        /// </summary>
        private static readonly Brush m_fillBrush = new SolidBrush(Color.FromArgb(163, 209, 255));
        /// <summary>
        /// Set on the first dual-block UpdateMessagesPanel call so the error and warning toggles
        /// are auto-checked only once, and later user choices are kept.
        /// </summary>
        private bool m_didToggleButtons;

        #region Constructor and dispose

        /// <summary>
        /// Layout events lead to a full row rebuild, while clock and parameter events only
        /// recompute values, which keeps the current selection and scroll position.
        /// </summary>
        public CyScanOrderTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();

            m_dgvScanSlots.SkipCellMouseDown = true;

            // Gives the upper panel three quarters of the height; multiplying before dividing
            // avoids integer truncation, e.g. 400 px gives 1200 / 4 = 300 px, whereas 3 / 4 would
            // evaluate to 0.
            m_splitContainer.SplitterDistance = m_splitContainer.ClientSize.Height * 3 / 4;

            // Needed so the checked error/warning toggles in the bottom strip get the light-blue
            // fill drawn by the nested renderer.
            m_tsBottom.Renderer = new JalvaLortripButtonBackColorRenderer();

            m_parameters.SlotLayoutChanged += m_parameters_UpdateUI;
            m_parameters.WidgetLayoutChanged += m_parameters_UpdateUI;

            m_parameters.CsdTuningModeChanged += m_parameters_RecalculateUI;
            m_parameters.CsdClockConfigChanged += m_parameters_RecalculateUI;
            m_parameters.CsdCommonSenseClockChanged += m_parameters_RecalculateUI;

            m_parameters.CsxClockConfigChanged += m_parameters_RecalculateUI;
            m_parameters.CsxCommonTxClockChanged += m_parameters_RecalculateUI;

            m_parameters.PinLayoutChanged += m_parameters_RecalculateUI;
            m_parameters.SlotParamChanged += m_parameters_RecalculateUI;

            m_parameters.ClockUpdated += m_parameters_RecalculateUI;
        }

        /// <summary>
        /// Detaches every handler the constructor attached, so the parameters object no longer
        /// holds a reference to this tab or calls into disposed controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region UI updating

        public override void UpdateUI()
        {
            // Saved before Rows.Clear resets scrolling, so ScrollToSelectedRow can restore the
            // previous top row.
            int firstDispRow = m_dgvScanSlots.FirstDisplayedScrollingRowIndex;

            // Detached while rows are cleared and re-added, because current-cell changes during
            // the rebuild would fire CellEnter and overwrite m_selectedWidget through
            // UpdateSelectedWidget.
            m_dgvScanSlots.CellEnter -= m_dgvScanSlots_CellEnter;

            UpdateSensingModeColumnVisibility();
            UpdateScanSlotGridColumnHeaders();

            m_dgvScanSlots.Rows.Clear();
            foreach (CyScanSlot scanSlot in m_parameters.ScanSlots)
            {
                // The values must follow the column order of the designer's Columns.AddRange:
                // slot, CSD0 sensor, CSD1 sensor, mode, two clocks, two resolutions, scan time.
                // Rows are added in ScanSlots order, so row index equals position, which
                // RecalculateScanSlotRowValues and UpdateSelection treat as SlotIndex.
                m_dgvScanSlots.Rows.Add(new object[] { scanSlot.SlotIndex, scanSlot.FormatCsd0SensorName(),
                    scanSlot.FormatCsd1SensorName(), scanSlot.FormatSensingMode(), scanSlot.FormatCsd0ClkFreq(), 
                    scanSlot.FormatCsd1ClkFreq(), scanSlot.FormatCsd0Resolution(), scanSlot.FormatCsd1Resolution(),
                    scanSlot.FormatScanTime()});
            }

            m_dgvScanSlots.CellEnter += m_dgvScanSlots_CellEnter;

            // These run after the rows exist, because UpdateVisibility colours each cell and
            // UpdateSelection selects cells by row index.
            UpdateTotalScanTimeLabel();
            UpdateVisibility();
            UpdateMessagesPanel();
            UpdateSelection();
            ScrollToSelectedRow(firstDispRow);
        }

        /// <summary>
        /// Refreshes only computed cells and leaves the sensor-name columns, selection and scroll
        /// position unchanged.
        /// </summary>
        private void m_parameters_RecalculateUI(object sender, EventArgs e)
        {
            foreach (CyScanSlot scanSlot in m_parameters.ScanSlots)
            {
                RecalculateScanSlotRowValues(scanSlot);
            }

            UpdateTotalScanTimeLabel();
        }

        private void RecalculateScanSlotRowValues(CyScanSlot scanSlot)
        {
            // Skips slots with no matching row, e.g. when this fires before UpdateUI has built the
            // grid.
            if (scanSlot.SlotIndex < m_dgvScanSlots.Rows.Count)
            {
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
            // Display Sensing Mode column only when the project has CSD and CSX sensors in the same design
            m_colMode.Visible = !m_parameters.IsDualBlock() && m_settings.HasCsdWidgets && m_settings.HasCsxWidgets;
        }

        private int GetTextWidth(string text)
        {
            // Width in pixels using the grid's own font, so header widths match what is drawn.
            return TextRenderer.MeasureText(text, m_dgvScanSlots.Font).Width;
        }

        private int GetMaxTextWidth(params string[] texts)
        {
            // Returns 0 when called with no strings.
            int maxWidth = 0;

            foreach (string text in texts)
            {
                int width = GetTextWidth(text);
                if (width > maxWidth)
                {
                    maxWidth = width;
                }
            }

            return maxWidth;
        }

        /// <summary>
        /// Picks header texts for the clock and resolution columns from the widget mix and sizes
        /// the columns to fit them. In mixed mode the width is the longer of the two fragments
        /// rather than the full string, so the auto-sized header wraps onto two lines.
        /// </summary>
        private void UpdateScanSlotGridColumnHeaders()
        {
            string csdText = "Sense clock (kHz)";
            string csxText = "Tx clock (kHz)";
            string mixedText = "Sense/Tx";
            string csdCsxText = "clock (kHz)";
            string resolutionText = "Scan resolution (bits)";
            string subConversionsText = "Number of sub-conversions";

            string clkText;
            int clkWidth;

            string resText;
            int resWidth;

            // The mixed text is used only in single-block designs with both CSD and CSX widgets,
            // which is the same condition that shows the mode column.
            if (!m_parameters.IsDualBlock() && m_settings.HasCsdWidgets && m_settings.HasCsxWidgets)
            {
                clkText = string.Format("{0} {1}", mixedText, csdCsxText);
                clkWidth = GetMaxTextWidth(mixedText, csdCsxText);

                resText = string.Format("{0} / {1}", resolutionText, subConversionsText);
                resWidth = GetMaxTextWidth(resolutionText, subConversionsText);
            }
            else if (m_settings.HasCsxWidgets)
            {
                clkText = csxText;
                clkWidth = GetTextWidth(csxText);

                resText = subConversionsText;
                resWidth = GetTextWidth(subConversionsText);
            }
            else
            {
                clkText = csdText;
                clkWidth = GetTextWidth(csdText);

                resText = resolutionText;
                resWidth = GetTextWidth(resolutionText);
            }

            // In dual-block mode the header text is painted across both columns of a pair, so each
            // column needs only half; e.g. 140 px becomes 70, giving two 72 px columns that span
            // 144 px together.
            if (m_parameters.IsDualBlock())
            {
                clkWidth /= 2;
                resWidth /= 2;
            }

            m_colCsd0Clk.HeaderText = clkText;
            // The two extra pixels leave room beside the text for the cell border.
            m_colCsd0Clk.Width = clkWidth + 2;

            m_colCsd1Clk.HeaderText = clkText;
            m_colCsd1Clk.Width = clkWidth + 2;

            m_colCsd0Res.HeaderText = resText;
            m_colCsd0Res.Width = resWidth + 2;

            m_colCsd1Res.HeaderText = resText;
            m_colCsd1Res.Width = resWidth + 2;
        }

        private void UpdateTotalScanTimeLabel()
        {
            // Stays N/A when CSD widgets are combined with SmartSense, and when the total is zero
            // while widgets exist.
            string scanTimeText = ResourceGen.NA;
            if (!(m_settings.HasCsdWidgets && m_settings.IsSmartSenseEnabled))
            {
                double scanTime = m_parameters.ScanSlots.CalculateTotalScanTimeUsec();
                // A zero total is shown as a time only when there are no widgets at all.
                if (scanTime > 0 || m_widgets.Count == 0)
                {
                    // Totals of 1000 µs or more are shown in milliseconds, e.g. 2500 µs is
                    // formatted with 2.5; smaller totals are shown in microseconds.
                    if (scanTime >= 1000)
                    {
                        scanTimeText = string.Format(ResourceGen.ScanTimeMilliFmt, scanTime / 1000);
                    }
                    else
                    {
                        scanTimeText = string.Format(ResourceGen.ScanTimeMicroFmt, scanTime);
                    }
                }
            }

            m_tsScanTime.Text = scanTimeText;
        }

        /// <summary>
        /// Single-block mode hides the CSD1 columns, the DRC toggles and the move toolbar, makes
        /// the grid read-only and greys every cell. Because the colour is set on each cell's style,
        /// this must run after the rows are added.
        /// </summary>
        private void UpdateVisibility()
        {
            bool isDualBlock = m_parameters.IsDualBlock();

            m_colCsd1.Visible = isDualBlock;
            m_colCsd1Clk.Visible = isDualBlock;
            m_colCsd1Res.Visible = isDualBlock;

            m_tsToggleErrors.Visible = isDualBlock;
            m_tsToggleWarnings.Visible = isDualBlock;

            m_toolStripTop.Visible = isDualBlock;
            m_dgvScanSlots.ReadOnly = !isDualBlock;

            foreach (DataGridViewRow row in m_dgvScanSlots.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    cell.Style.BackColor = isDualBlock ? SystemColors.Window : SystemColors.ControlLight;
                }
            }

            UpdateMessagesVisibility();
        }

        private void UpdateMessagesVisibility()
        {
            // The messages panel opens only in dual-block mode with at least one toggle checked.
            bool showMessages = m_parameters.IsDualBlock() && (m_tsToggleErrors.Checked || m_tsToggleWarnings.Checked);
            m_splitContainer.Panel2Collapsed = !showMessages;
        }

        private void UpdateMessagesPanel()
        {
            // Every error and warning is counted whatever the toggles show, so the button labels
            // give totals while the grid lists only the checked types.
            int errorCount = 0;
            int warningCount = 0;

            m_dgvMessages.Rows.Clear();

            if (m_parameters.IsDualBlock())
            {
                foreach (NorleNo.Extensions.Gde.CyDRCInfo_v1 drc in m_parameters.ScanSlots.GetDRCs())
                {
                    bool show = false;
                    Image icon = null;
                    // Any DRC type other than Error or Warning is neither counted nor listed,
                    // since show stays false.
                    switch (drc.Type)
                    {
                        case NorleNo.Extensions.Gde.CyDRCInfo_v1.CyDRCType_v1.Error:
                            show = m_tsToggleErrors.Checked;
                            icon = ResourceGen.ErrorIcon;
                            errorCount++;
                            break;
                        case NorleNo.Extensions.Gde.CyDRCInfo_v1.CyDRCType_v1.Warning:
                            show = m_tsToggleWarnings.Checked;
                            icon = ResourceGen.WarningIcon;
                            warningCount++;
                            break;
                    }

                    if (show)
                    {
                        int index = m_dgvMessages.Rows.Add(new object[] { icon, drc.Message });
                        // The DRC is stored in the row's Tag so m_dgvMessages_CellClick can read
                        // its origin list.
                        m_dgvMessages.Rows[index].Tag = drc;
                    }
                }

                // On first invocation of this method: if there are any errors or warnings, then toggle
                // the buttons to show them; otherwise, leave the buttons toggled off
                if (!m_didToggleButtons)
                {
                    // The flag is set before Checked is changed because each change fires
                    // CheckedChanged, which re-enters UpdateMessagesPanel; the nested call then
                    // skips this block and refills the grid with the newly visible messages.
                    m_didToggleButtons = true;
                    var toggleButtons = errorCount > 0 || warningCount > 0;
                    m_tsToggleErrors.Checked = toggleButtons;
                    m_tsToggleWarnings.Checked = toggleButtons;
                }
            }

            // In single-block mode both counts stay 0, so the labels read "0 Errors" and "0
            // Warnings".
            UpdateToggleButtons(errorCount, warningCount);
        }

        private void UpdateToggleButtons(int errorCount, int warningCount)
        {
            m_tsToggleErrors.Text = string.Format("{0} Errors", errorCount);
            m_tsToggleWarnings.Text = string.Format("{0} Warnings", warningCount);
        }

        private void UpdateMovementButtons()
        {
            bool moveUpEnabled = false;
            bool moveDownEnabled = false;
            bool moveLeftEnabled = false;
            bool moveRightEnabled = false;

            // Moving is offered only for a selected widget with no row selection; each direction
            // is asked separately of ScanSlots.
            if (m_selectedWidget != null && m_selectedRowIndices.Count == 0)
            {
                moveUpEnabled = m_parameters.ScanSlots.CanMoveWidgetUp(m_selectedWidget);
                moveDownEnabled = m_parameters.ScanSlots.CanMoveWidgetDown(m_selectedWidget);
                moveLeftEnabled = m_parameters.ScanSlots.CanMoveWidgetLeft(m_selectedWidget);
                moveRightEnabled = m_parameters.ScanSlots.CanMoveWidgetRight(m_selectedWidget);
            }

            m_tsMoveUp.Enabled = moveUpEnabled;
            m_tsMoveDown.Enabled = moveDownEnabled;
            m_tsMoveLeft.Enabled = moveLeftEnabled;
            m_tsMoveRight.Enabled = moveRightEnabled;
        }

        #endregion

        #region Widget selection management
        /// <summary>
        /// Maps a column to the block it shows; any column other than the two sensor columns
        /// returns false, with CSD0 as a placeholder.
        /// </summary>
        private bool TryGetSelectedBlock(int columnIndex, out CyECsdBlock block)
        {
            if (columnIndex == m_colCsd0.Index)
            {
                block = CyECsdBlock.CSD0;
                return true;
            }
            if (columnIndex == m_colCsd1.Index)
            {
                block = CyECsdBlock.CSD1;
                return true;
            }

            block = CyECsdBlock.CSD0;

            return false;
        }

        /// <summary>
        /// Throws ArgumentException for any value other than CSD0 and CSD1.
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
        /// Returns null for non-sensor columns, for rows outside ScanSlots (such as -1 for the
        /// header) and for an empty sensor cell.
        /// </summary>
        private CyWidget GetWidgetAtLocation(int rowIndex, int columnIndex)
        {
            CyECsdBlock block;
            if (!TryGetSelectedBlock(columnIndex, out block))
            {
                return null;
            }

            if (rowIndex < 0 || rowIndex >= m_parameters.ScanSlots.Count)
            {
                return null;
            }

            CyScanSlot scanSlot = m_parameters.ScanSlots[rowIndex];

            CySensor sensor = scanSlot.GetSensor(block);
            if (sensor == null)
            {
                return null;
            }

            return sensor.Widget;
        }

        /// <summary>
        /// A sensor-cell click replaces any row selection with that cell's widget, or with null for
        /// an empty cell. Any other column clears the widget but keeps the row indices.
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
        /// Redraws the selection from the two fields: highlighted rows first, otherwise every cell
        /// in which the selected widget has a sensor.
        /// </summary>
        private void UpdateSelection()
        {
            m_dgvScanSlots.ClearSelection();

            if (m_selectedRowIndices.Count > 0)
            {
                foreach (DataGridViewRow row in m_dgvScanSlots.Rows)
                {
                    bool rowSelected = m_selectedRowIndices.Contains(row.Index);
                    SetRowSelected(row, rowSelected);
                }
            }
            else if (m_selectedWidget != null)
            {
                // In single-block mode all sensors appear in the CSD0 column, so the widget's own
                // block is used only for dual-block designs.
                CyECsdBlock block = m_parameters.IsDualBlock() ? m_selectedWidget.CsdBlock : CyECsdBlock.CSD0;
                int columnIndex = GetColumnIndex(block);

                foreach (CyScanSlot scanSlot in m_parameters.ScanSlots)
                {
                    CySensor sensor = scanSlot.GetSensor(block);
                    // Matches by widget name, so every slot holding one of the widget's sensors is
                    // highlighted.
                    if (sensor != null && sensor.Widget.Name == m_selectedWidget.Name)
                    {
                        m_dgvScanSlots.Rows[scanSlot.SlotIndex].Cells[columnIndex].Selected = true;
                    }
                }
            }

            if (m_parameters.IsDualBlock())
            {
                // The move buttons are refreshed only in dual-block mode, where their toolbar is
                // visible.
                UpdateMovementButtons();
            }
        }

        /// <summary>
        /// Selects every cell in the row. When several rows are selected in turn, each one is
        /// scrolled into view, so the last selected row always ends up visible.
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
        /// Scrolls to the row corresponding to the selected widget if it is out of view.
        /// </summary>
        /// <param name="firstDispRow">The index of the top visible row in the grid before its contents
        /// were recreated.</param>
        private void ScrollToSelectedRow(int firstDispRow)
        {
            if (m_selectedWidget != null && m_parameters.IsDualBlock())
            {
                // Uses the widget's SlotIndex as the row; out-of-range values leave the scroll
                // position as the grid left it.
                int rowIndex = m_selectedWidget.SlotIndex;
                if (rowIndex < 0 || rowIndex >= m_dgvScanSlots.Rows.Count)
                {
                    return;
                }

                DataGridViewRow row = m_dgvScanSlots.Rows[rowIndex];
                ScrollToRow(row, firstDispRow);
            }
        }

        /// <summary>
        /// Scrolls to the row if it is not currently displayed, placing it in the middle of the
        /// viewport; otherwise, the given top row is restored.
        /// </summary>
        /// <param name="row">Row to scroll to.</param>
        /// <param name="firstDispRow">The index of the top visible row in the grid. If negative,
        /// <see cref="DataGridView.FirstDisplayedScrollingRowIndex"/> will be queried.</param>
        private static void ScrollToRow(DataGridViewRow row, int firstDispRow = -1)
        {
            DataGridView dgv = row.DataGridView;

            if (firstDispRow < 0)
            {
                firstDispRow = dgv.FirstDisplayedScrollingRowIndex;
            }
            // Counts only rows that are fully visible, so a partly cut-off bottom row counts as
            // out of view.
            int displayedRowCount = dgv.DisplayedRowCount(false);

            // check whether the row is out of view
            if (firstDispRow > row.Index || firstDispRow + displayedRowCount <= row.Index)
            {
                // calculate new scrolling row
                int newDispRow = row.Index;

                // try to center the row
                int numHalfRowsOnScreen = displayedRowCount / 2;
                // Example: 10 rows visible and target row 25 gives a top row of 25 - 5 = 20;
                // target row 3 would give -2, which is clamped to 0.
                newDispRow = Math.Max(newDispRow - numHalfRowsOnScreen, 0);

                dgv.FirstDisplayedScrollingRowIndex = newDispRow;
            }
            else
            {
                // Reassigning the saved top row undoes the jump to the start caused by rebuilding
                // the rows.
                dgv.FirstDisplayedScrollingRowIndex = firstDispRow;
            }
        }

        private void MoveWidgetUp()
        {
            // The layout-change notification is raised only when ScanSlots reports the move
            // actually took place.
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

        #region Event handling

        private void CyScanOrderTab_Load(object sender, EventArgs e)
        {
            // Clears the selection the grid applies on load, so nothing appears selected until the
            // user clicks.
            m_dgvScanSlots.ClearSelection();
        }

        /// <summary>
        /// Each move handler checks for a selected widget, because a click can arrive while only
        /// rows are selected.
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

        /// <summary>
        /// Clicking the slot-index column replaces the row selection with that single row.
        /// m_selectedWidget is kept, but it is ignored while rows are selected.
        /// </summary>
        private void m_dgvScanSlots_CellMouseDownPre(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == m_colScanSlot.Index)
            {
                // clicked on index column - select row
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
        /// Handles current-cell changes that do not come from a mouse press; it is detached while
        /// UpdateUI rebuilds the rows.
        /// </summary>
        private void m_dgvScanSlots_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            UpdateSelectedWidget(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Prevent arrow keys from manipulating selection in scan slot grid. This ensures that the entire
        /// row is always selected.
        /// </summary>
        private void m_dgvScanSlots_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Only in dual-block mode, where the grid is editable: the computed columns and the index
        /// column get the control colour so they stand out from the sensor and mode cells. In
        /// single-block mode UpdateVisibility already greys every cell.
        /// </summary>
        private void m_dgvScanSlots_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (!m_dgvScanSlots.ReadOnly)
            {
                if (e.ColumnIndex == m_colScanSlot.Index
                    || e.ColumnIndex == m_colCsd0Clk.Index || e.ColumnIndex == m_colCsd0Res.Index
                    || e.ColumnIndex == m_colCsd1Clk.Index || e.ColumnIndex == m_colCsd1Res.Index
                    || e.ColumnIndex == m_colScanTime.Index)
                {
                    e.CellStyle.BackColor = SystemColors.Control;
                }
            }
        }

        /// <summary>
        /// Header painting: in dual-block mode each CSD0/CSD1 column pair draws a top half spanning
        /// both columns with the header text, and a bottom half with its own block label. Index and
        /// scan-time columns, and every column in single-block mode, get one plain box.
        /// </summary>
        private void m_dgvScanSlots_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // draw column header only
            if (e.RowIndex != -1)
            {
                return;
            }

            bool singleCell = !m_parameters.IsDualBlock() || e.ColumnIndex == m_colScanSlot.Index
                || e.ColumnIndex == m_colScanTime.Index;
            bool isCsd1 = e.ColumnIndex == m_colCsd1.Index || e.ColumnIndex == m_colCsd1Clk.Index
                || e.ColumnIndex == m_colCsd1Res.Index;

            Rectangle rect, rectSub;
            // Moves the box one pixel left and trims one pixel from its height, because a
            // one-pixel DrawRectangle extends one pixel past the width and height; adjacent header
            // borders then overlap instead of doubling.
            const int dx1 = 1;
            const int dy1 = 1;

            if (singleCell)
            {
                rect = new Rectangle(e.CellBounds.Left - dx1, e.CellBounds.Top, e.CellBounds.Width,
                    e.CellBounds.Height - dy1);
                rectSub = Rectangle.Empty;
            }
            else
            {
                // A CSD1 header starts one column width to the left, which relies on it sitting
                // just right of its equally wide CSD0 partner; e.g. Left 300 and Width 80 give a
                // top box from 220 spanning 160 px.
                var x = isCsd1 ? e.CellBounds.Left - e.CellBounds.Width : e.CellBounds.Left;
                // With a height of 41, the top half is 20 px and the bottom box is 41 - 20 - 1 =
                // 20 px.
                int halfHeight = e.CellBounds.Height / 2;
                rect = new Rectangle(x - dx1, e.CellBounds.Top, e.CellBounds.Width * 2, halfHeight);
                rectSub = new Rectangle(e.CellBounds.Left - dx1, e.CellBounds.Top + halfHeight, e.CellBounds.Width,
                    e.CellBounds.Height - halfHeight - dy1);
            }

            using (Brush brush = new SolidBrush(e.CellStyle.BackColor))
            {
                // Both columns of a pair paint the shared top half. For the clock and resolution
                // pairs, UpdateScanSlotGridColumnHeaders gives both columns the same text, so the
                // result does not depend on which column paints last.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.ContentBackground);

                e.Graphics.FillRectangle(brush, rect);
                if (!singleCell)
                {
                    e.Graphics.FillRectangle(brush, rectSub);
                }
            }

            Pen p = SystemPens.ActiveBorder;
            e.Graphics.DrawRectangle(p, rect);
            if (!singleCell)
            {
                e.Graphics.DrawRectangle(p, rectSub);
            }

            const TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix |
                TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak | TextFormatFlags.PreserveGraphicsClipping;
            TextRenderer.DrawText(e.Graphics, e.FormattedValue.ToString(), e.CellStyle.Font, rect,
                SystemColors.ControlText, flags);
            if (!singleCell)
            {
                string sub = isCsd1 ? "CSD1" : "CSD0";
                TextRenderer.DrawText(e.Graphics, sub, e.CellStyle.Font, rectSub,
                    SystemColors.ControlText, flags);
            }

            // Marks the header as painted, so the grid skips its default header drawing over the
            // custom boxes.
            e.Handled = true;
        }

        private void m_tsToggle_CheckedChanged(object sender, EventArgs e)
        {
            // The panel is collapsed or expanded first, then its rows are refilled to match the
            // new toggle states.
            UpdateMessagesVisibility();
            UpdateMessagesPanel();
        }

        /// <summary>
        /// Select all widgets in the DRC origin list when the user clicks on a DRC.
        /// </summary>
        private void m_dgvMessages_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // header
            if (e.RowIndex < 0)
            {
                // Clicks on the header row have no DRC attached.
                return;
            }

            var tag = m_dgvMessages.Rows[e.RowIndex].Tag;
            var drc = tag as NorleNo.Extensions.Gde.CyDRCInfo_v1;
            if (drc != null)
            {
                m_selectedRowIndices.Clear();
                // Origin entries that parse as integers are taken as row indices and replace the
                // previous row selection. Other entries are skipped, and numbers with no matching
                // row select nothing.
                foreach (var item in drc.Origin)
                {
                    int rowIndex;
                    if (int.TryParse(item, out rowIndex))
                    {
                        m_selectedRowIndices.Add(rowIndex);
                    }
                }
                UpdateSelection();
            }
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Fills checked CheckOnClick buttons with the shared light-blue brush, then calls the base
        /// renderer so the standard button background is still drawn on top.
        /// </summary>
        private class JalvaLortripButtonBackColorRenderer : ToolStripProfessionalRenderer
        {
            protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
            {
                var tsb = e.Item as ToolStripButton;
                if (tsb != null && tsb.CheckOnClick && tsb.Checked)
                {
                    var bounds = new Rectangle(Point.Empty, e.Item.Size);
                    e.Graphics.FillRectangle(m_fillBrush, bounds);
                }
                base.OnRenderButtonBackground(e);
            }
        }

        #endregion
    }
}
