/*
 * Builds and drives a touchpad view that shows CSD and CSX touchpad data on a TeeChart chart, in
 * touch tables and in a gesture monitor. Init must run first: it creates the chart font and the
 * gesture monitor, binds the option comboboxes to their enums, fills the widget lists and sizes
 * the touch tables. ProcessNewPackets then takes each packet batch, fills the tables from the
 * selected widgets' position packets, records whether the CSD widget is touched in m_isCsdTouched
 * and invalidates the chart. The drawing helpers read that flag and map sensor indexes to
 * rectangles through the widget's flip settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CapSense.Tuner.Preferences;
using CapSense.Tuner.Utils.DataStructures;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace CapSense.Tuner.Controls
{
    public partial class CyTouchpadViewControl : UserControl
    {
        #region Public methods

        public void Init()
        {
            // The font is bound to this chart and is later used to measure and draw sensor signal
            // values, so it must exist before the chart first draws touched CSD positions.
            m_chartFont = new ChartFont(m_chart.Chart);
            m_chart.MouseClick += m_chart_MouseClick;
            m_chart.AfterDraw += m_chart_AfterDraw;

            m_propGridSettings.SelectedObject = DisplaySettings;

            // Refresh all information about packets
            m_heatmapHistory.Clear();
            ResetStatistics();

            InitChart();

            // Fill Widget List
            InitializeWidgetsSelectionOptions();

            InitializeTouchPositionDisplaying(DisplaySettings.TouchpadPositionDisplaying);

            InitializeDisplayModeCombobox(DisplaySettings.DisplayMode);
            InitializeValueTypeCombobox(DisplaySettings.ValueType);
            InitializeDataTypeCombobox(DisplaySettings.DataType);

            // With no CSX touchpads in a non-widget view, the heat map and display groups are
            // locked, and when CSD touchpads exist the stored setting is switched to CSD so the
            // saved choice matches the only data source left.
            if (!m_hasCsxTouchpads && !m_isWidgetViewControl)
            {
                if (m_hasCsdTouchpads)
                {
                    DisplaySettings.TouchpadPositionDisplaying = CyETouchPositionDisplaying.DISPLAY_CSD_TOUCH_POSITION;
                }
                m_gbHeatMapSettings.Enabled = false;
                m_gbDisplaySetting.Enabled = false;
            }

            // Widget view controls skip the touch tables, text boxes, flip checkboxes and combobox
            // formatting; the steps after this block run in both modes.
            if (!m_isWidgetViewControl)
            {
                InitDgvCSXTouches();
                InitCsdTouch();

                // The Rx and Tx boxes only display the CSX counts; they are disabled so the user
                // cannot edit them.
                m_txtbRxCount.Text = XCsxCount.ToString();
                m_txtbRxCount.Enabled = false;
                m_txtbTxCount.Text = YCsxCount.ToString();
                m_txtbTxCount.Enabled = false;

                m_txtbNumberOfSamples.Text = DisplaySettings.NumberOfSamples.ToString();
                m_chbShowHeatMapSignal.Checked = DisplaySettings.ShowHeatMap;
                // These three follow the saved ShowHeatMap flag, but the checks after this block
                // can still switch them off when no CSX widget is selected or there are no CSX
                // touchpads.
                m_gbHeatMapSettings.Enabled = DisplaySettings.ShowHeatMap;
                m_heatMapSeries.Visible = DisplaySettings.ShowHeatMap;

                // Initialize RangeMin NumericUpDown
                CyTunerGuiHelper.SetNudValueExt(m_numColorRangeMin, DisplaySettings.ColorRangeMinValue);

                // Initialize RangeMax NumericUpDown
                CyTunerGuiHelper.SetNudValueExt(m_numColorRangeMax, DisplaySettings.ColorRangeMaxValue);

                // Initialize Touchpad Position Displaying combobox
                m_cmbbTouchPositionDisplaying.SelectedIndex =
                    (int)DisplaySettings.TouchpadPositionDisplaying;

                m_chbMulticolor.Checked = DisplaySettings.Multicolor;

                // Initialize Mirroring CheckBoxes
                if (m_csdTouchpads.Count > 0 && SelectedCsdWidget != null)
                {
                    m_chbFlipXCSD.Checked = SelectedCsdWidget.FlippedX;
                    m_chbFlipYCSD.Checked = SelectedCsdWidget.FlippedY;
                    m_chbFlipXYCSD.Checked = SelectedCsdWidget.FlippedXY;
                }
                else
                {
                    m_chbFlipXCSD.Enabled = false;
                    m_chbFlipYCSD.Enabled = false;
                    m_chbFlipXYCSD.Enabled = false;
                }

                if (m_csxTouchpads.Count > 0 && SelectedCsxWidget != null)
                {
                    m_chbFlipXCSX.Checked = SelectedCsxWidget.FlippedX;
                    m_chbFlipYCSX.Checked = SelectedCsxWidget.FlippedY;
                    m_chbFlipXYCSX.Checked = SelectedCsxWidget.FlippedXY;
                }
                else
                {
                    m_chbFlipXCSX.Enabled = false;
                    m_chbFlipYCSX.Enabled = false;
                    m_chbFlipXYCSX.Enabled = false;
                }

                // The item is picked by name, or falls back to the NONE entry that
                // InitializeWidgetsSelectionOptions appends to each list.
                if(m_csdTouchpads.Count > 0)
                {
                    m_cmbbxCsdWidgets.SelectedItem = (SelectedCsdWidget == null) ? CyTunerConst.NONE : SelectedCsdWidget.Name;
                }

                if (m_csxTouchpads.Count > 0)
                {
                    m_cmbbxCsxWidgets.SelectedItem = (SelectedCsxWidget == null) ? CyTunerConst.NONE : SelectedCsxWidget.Name;
                }

                // The chart pane gets whatever the widget selection group leaves, but never less
                // than a quarter of the width. Example: width 1000 and group 300 give max(250,
                // 660) = 660; width 400 and group 300 give max(100, 60) = 100.
                m_splitContainerMain.SplitterDistance = Math.Max(m_splitContainerMain.Width / 4, m_splitContainerMain.Width - m_gpWidgetSelection.Width - 40);

                // Grid lines are centred between ticks and the axis lines are hidden, so the grid
                // frames the sensor cells.
                m_chart.Axes.Left.Grid.Centered = true;
                m_chart.Axes.Left.AxisPen.Color = Color.Transparent;

                m_chart.Axes.Bottom.Grid.Centered = true;
                m_chart.Axes.Bottom.AxisPen.Color = Color.Transparent;

                // These handlers control how each enum item appears as text in its combobox.
                m_cmbbDataType.Format += m_cmbbDataType_Format;
                m_cmbbValueType.Format += m_cmbbValueType_Format;
                m_cmbbDisplayMode.Format += m_cmbbDisplayMode_Format;
                m_cmbbTouchPositionDisplaying.Format +=
                    m_cmbbTouchPositionDisplaying_Format;
            }

            // Without a selected CSX widget there is no heat map data, so the series stays hidden
            // whatever ShowHeatMap says.
            if (SelectedCsxWidget == null)
            {
                m_heatMapSeries.Visible = false;
            }

            if (m_csxTouchpads.Count <= 0)
            {
                m_gbHeatMapSettings.Enabled = false;
                m_chbShowHeatMapSignal.Checked = false;
                m_chbShowHeatMapSignal.Enabled = false;
            }

            // ValueListOrder.None stops TeeChart from sorting the touch points by X or Y, so each
            // point keeps the position it was added at.
            if (m_touchPointSeries != null)
            {
                m_touchPointSeries.XValues.Order = ValueListOrder.None;
                m_touchPointSeries.YValues.Order = ValueListOrder.None;
            }

            // The gesture monitor sits just below the touch report group and spans its width.
            // Clear and ProcessGesture use it, so they need Init to have run; it is only added to
            // a form in InitializeTouchpadView.
            m_gestureMonitor = new CyGestureMonitor();
            m_gestureMonitor.Top = m_gbTouchReport.Bottom;
            m_gestureMonitor.Left = m_gbTouchReport.Left;
            m_gestureMonitor.Width = m_gbTouchReport.Width;
            m_gestureMonitor.Padding = new Padding(2, 10, 2, 10);
            m_gestureMonitor.PropertyChanged += m_gestureMonitor_PropertyChanged;

            SetGestureMonitorVisibility();

            // Must initialize own chart control for top design instance
            if (TouchpadControlMode == CyETouchpadViewControlMode.Independent)
            {
                OwnChartControl();
            }
        }
        
        /// <summary>
        /// Rebuilds both widget comboboxes. When the lists already hold items, the
        /// SelectedIndexChanged handlers are detached before clearing and re-attached at the end.
        /// The default selection is set while the handler is detached, so rebuilding does not raise
        /// a selection change, and repeated calls leave one subscription.
        /// </summary>
        public void InitializeWidgetsSelectionOptions()
        {
            // This can be called multiple times from Init.
            if (m_cmbbxCsxWidgets.Items.Count > 0)
            {
                m_cmbbxCsxWidgets.Items.Clear();
                m_cmbbxCsxWidgets.SelectedIndexChanged -= m_cmbbxCsxWidgets_SelectedIndexChanged;
            }
            
            if (m_cmbbxCsdWidgets.Items.Count > 0)
            {
                m_cmbbxCsdWidgets.Items.Clear();
                m_cmbbxCsdWidgets.SelectedIndexChanged -= m_cmbbxCsdWidgets_SelectedIndexChanged;
            }

            Graphics graphics = CreateGraphics();

            for (int i = 0; i < m_csdTouchpads.Count; i++)
            {
                graphics = CreateGraphics();

                // The drop-down width only grows, to the widest measured name. Example: a width of
                // 121 with names measuring 80 and 140 px ends at 140.
                SizeF stringSize = graphics.MeasureString(m_csdTouchpads[i].Name, Font);

                int width = (int)stringSize.Width;
                if (width > m_cmbbxCsdWidgets.DropDownWidth)
                    m_cmbbxCsdWidgets.DropDownWidth = width;

                m_cmbbxCsdWidgets.Items.Add(m_csdTouchpads[i].Name);
            }

            // NONE goes after the touchpad names, so index 0 is the first touchpad whenever there
            // is one.
            m_cmbbxCsdWidgets.Items.Add(CyTunerConst.NONE);

            for (int i = 0; i < m_csxTouchpads.Count; i++)
            {
                graphics = CreateGraphics();

                int width = (int)graphics.MeasureString(m_csxTouchpads[i].Name, Font).Width;
                if (width > m_cmbbxCsxWidgets.DropDownWidth)
                    m_cmbbxCsxWidgets.DropDownWidth = width;

                m_cmbbxCsxWidgets.Items.Add(m_csxTouchpads[i].Name);
            }

            m_cmbbxCsxWidgets.Items.Add(CyTunerConst.NONE);

            // With no touchpads, the list holds only NONE, the combobox is disabled and no item is
            // selected.
            m_cmbbxCsxWidgets.Enabled = m_csxTouchpads.Count > 0;
            if (m_cmbbxCsxWidgets.Enabled)
            {
                m_cmbbxCsxWidgets.SelectedIndex = 0;
            }
            m_cmbbxCsxWidgets.SelectedIndexChanged += m_cmbbxCsxWidgets_SelectedIndexChanged;

            m_cmbbxCsdWidgets.Enabled = m_csdTouchpads.Count > 0;
            if (m_cmbbxCsdWidgets.Enabled)
            {
                m_cmbbxCsdWidgets.SelectedIndex = 0;
            }
            m_cmbbxCsdWidgets.SelectedIndexChanged += m_cmbbxCsdWidgets_SelectedIndexChanged;

            graphics.Dispose();
        }
        
        public void InitializeTouchPositionDisplaying(CyETouchPositionDisplaying value)
        {
            // Widget view controls have no position display combobox, so they leave it untouched.
            if (m_isWidgetViewControl)
            { // Nothing to do in Widget View Controller
                return;
            }

            // Initialize display position combobox
            m_cmbbTouchPositionDisplaying.DataSource = Enum.GetValues(typeof(CyETouchPositionDisplaying));
            // SelectedIndex is a position in the Enum.GetValues array. Casting the enum to int
            // therefore works only while the members are numbered 0, 1, 2 and so on in order. The
            // same holds for the other enum comboboxes.
            m_cmbbTouchPositionDisplaying.DisplayMember = "Value";

            // With only one kind of touchpad, the matching option is forced and locked. The CSX
            // test comes first, so a view with neither kind shows the CSD option.
            if (!m_hasCsxTouchpads)
            {
                m_cmbbTouchPositionDisplaying.SelectedIndex = (int)CyETouchPositionDisplaying.DISPLAY_CSD_TOUCH_POSITION;
                m_cmbbTouchPositionDisplaying.Enabled = false;
            }
            else if (!m_hasCsdTouchpads)
            {
                m_cmbbTouchPositionDisplaying.SelectedIndex =
                    (int)CyETouchPositionDisplaying.DISPLAY_CSX_TOUCH_POSITION;
                m_cmbbTouchPositionDisplaying.Enabled = false;
            }
            else
            {
                m_cmbbTouchPositionDisplaying.SelectedIndex = (int)value;
            }
        }

        public void InitializeDisplayModeCombobox(CyETouchpadDisplayMode value)
        {
            // Set Display Mode combobox
            m_cmbbDisplayMode.DataSource = Enum.GetValues(typeof(CyETouchpadDisplayMode));
            m_cmbbDisplayMode.DisplayMember = "Value";
            // The saved mode is still selected when the box is disabled for lack of CSX touchpads,
            // so the setting is shown but cannot be changed.
            m_cmbbDisplayMode.SelectedIndex = (int)value;

            if (!m_hasCsxTouchpads)
            {
                m_cmbbDisplayMode.Enabled = false;
            }
        }

        public void InitializeDataTypeCombobox(CyETouchpadDataType value)
        {
            // Set Data Type combobox
            m_cmbbDataType.DataSource = Enum.GetValues(typeof(CyETouchpadDataType));
            m_cmbbDataType.DisplayMember = "Value";
            // As with the display mode, the saved value is shown even when the combobox is locked
            // for lack of CSX touchpads.
            m_cmbbDataType.SelectedIndex = (int) value;

            if (!m_hasCsxTouchpads)
            {
                m_cmbbDataType.Enabled = false;
            }
        }

        public void InitializeValueTypeCombobox(CyETouchpadValueType value)
        {
            // Set Value Type combobox
            m_cmbbValueType.DataSource = Enum.GetValues(typeof(CyETouchpadValueType));
            m_cmbbValueType.DisplayMember = "Value";
            // As with the data type, the saved value is shown even when the combobox is locked for
            // lack of CSX touchpads.
            m_cmbbValueType.SelectedIndex = (int)value;

            if (!m_hasCsxTouchpads)
            {
                m_cmbbValueType.Enabled = false;
            }
        }

        /// <summary>
        /// Called from init in new rendering control
        /// Clear all touchpad rectangles and bitmaps if needed for new view
        /// </summary>
        public void OwnChartControl()
        {
            // The flag is cleared before the view is rebuilt and the chart refreshed.
            m_colourRectangles = false;

            InitializeTouchpadView(); // For new rendering control you need to deinit
            LocateChartInTheMiddle();

            m_chart.Refresh();
        }

        private void LocateChartInTheMiddle()
        {
        }

        private void InitializeTouchpadView()
        {
            // Clear and Add Chart to Panel for creating rendering control
            m_pnlChart = new Panel();
            // The panel is placed at y = 33 inside the left split, and AutoScroll lets a chart
            // larger than the panel be scrolled.
            m_pnlChart.Padding = new Padding(0);
            m_pnlChart.Margin = new Padding(0);
            m_pnlChart.Location = new Point(0, 33);
            m_pnlChart.AutoScroll = true; // To have abbility to scroll chart
            m_pnlChart.Controls.Add(m_chart);

            // Add/Remove gesture monitor to form.
            if (CyFeatureSet.IsFeatureSupported(CyEFeature.Gestures))
            {
                // The gesture monitor is placed in the right pane only when the Gestures feature
                // is supported, so without that feature it is never shown.
                m_splitContainerMain.Panel2.Controls.Add(m_gestureMonitor);
            }

            // Clearing Panel1 first removes the previous children before the chart panel and tool
            // strip are added. Collapsing Panel2 leaves the whole left side to the chart.
            m_splitContainerLeft.Panel1.Controls.Clear();
            m_splitContainerLeft.Panel1.Controls.Add(m_pnlChart);
            m_splitContainerLeft.Panel1.Controls.Add(m_toolStrip);
            m_splitContainerLeft.Panel2Collapsed = true;
        }

        private void InitDgvCSXTouches()
        {
            // One row per possible CSX finger gives FillCsxTouches a fixed set of slots. Columns
            // are made unsortable so a user click cannot reorder rows and break the row-to-finger
            // mapping.
            if (m_hasCsxTouchpads)
            {
                for (var i = 0; i < DisplaySettings.CsxMaxFingers; i++)
                {
                    m_dgvCsxTouches.Rows.Add();
                }
            }
            else
            {
                m_dgvCsxTouches.Enabled = false;
            }
            
            foreach (DataGridViewColumn column in m_dgvCsxTouches.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        private void InitCsdTouch()
        {
            // Only one dgvCsdTouch instance, not per widget
            if (m_hasCsdTouchpads)
            {
                // One row is enough for a single centroid. When any CSD touchpad uses Csd5x5, a
                // second row is added for the second centroid. The group box and table grow by one
                // row height and the CSX controls below move down the same amount so they do not
                // overlap.
                m_dgvCsdTouches.Rows.Add();
                if (m_csdTouchpads.Any(tp => tp.Properties.CentroidType == CyECentroidType.Csd5x5))
                {
                    // Insert second row for second centroid
                    var newRowIndex = m_dgvCsdTouches.Rows.Add();
                    int addToHeight = m_dgvCsdTouches.Rows[newRowIndex].Height;
                    m_gbTouchReport.Height += addToHeight;
                    m_dgvCsdTouches.Height += addToHeight;
                    m_csxTouches.Top += addToHeight;
                    m_dgvCsxTouches.Top += addToHeight;
                }
            }

            m_dgvCsdTouches.Enabled = (SelectedCsdWidget != null);

            foreach (DataGridViewColumn column in m_dgvCsdTouches.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        private void ClearCsxTouches()
        {
            // Without a selected CSX widget the table is left as it is. Otherwise up to
            // CsxMaxFingers rows are blanked, and each column index is checked against ColumnCount
            // first.
            if (SelectedCsxWidget == null)
            {
                return;
            }

            for (var i = 0; i < DisplaySettings.CsxMaxFingers; i++)
            {
                if (i < m_dgvCsxTouches.RowCount)
                {
                    if (1 < m_dgvCsxTouches.ColumnCount)
                        m_dgvCsxTouches[1, i].Value = "";
                    if (2 < m_dgvCsxTouches.ColumnCount)
                        m_dgvCsxTouches[2, i].Value = "";
                    if (3 < m_dgvCsxTouches.ColumnCount)
                        m_dgvCsxTouches[3, i].Value = "";
                    if (0 < m_dgvCsxTouches.ColumnCount) m_dgvCsxTouches[0, i].Value = "";
                }
            }
        }

        private void ClearCSDTouches()
        {
            // All CSD rows have their id, X and Y cells blanked, but only when CSD touchpads
            // exist.
            if (m_csdTouchpads.Count > 0)
            {
                for (var i = 0; i < m_dgvCsdTouches.RowCount; i++)
                {
                    m_dgvCsdTouches.Rows[i].Cells[0].Value = ""; //id
                    m_dgvCsdTouches.Rows[i].Cells[1].Value = ""; //x
                    m_dgvCsdTouches.Rows[i].Cells[2].Value = ""; //y
                }
            }
        }

        private void FillCsxTouches(List<CyPoint?> points)
        {
            // m_touchesIds collects every touch id seen and is not cleared here. Kept sorted, it
            // gives each id a row equal to its rank, so a finger stays on the same row between
            // packets.
            ClearCsxTouches();

            if (m_touchesIds == null)
                m_touchesIds = new List<int>();

            for (var i = 0; i < points.Count; i++)
            {
                // Empty finger slots in the packet carry no id and are skipped.
                if (!points[i].HasValue) continue;

                if (!m_touchesIds.Contains(points[i].Value.Id) || m_touchesIds.Count == 0)
                    m_touchesIds.Add(points[i].Value.Id);
            }
            m_touchesIds.Sort();

            var rowsToFill = new Queue<int>();

            // First pass: each rank whose id is missing from this packet is queued as a free row.
            for (var j = 0; j < m_touchesIds.Count; j++)
            {
                if (points.FirstOrDefault(x => x != null && x.Value.Id == m_touchesIds[j]) == null)
                {
                    rowsToFill.Enqueue(j);
                }
            }

            // Second pass: a row whose id is absent is blanked and queued again; a present id's
            // row gets its Id, X, Y and Z. Rows beyond RowCount are not written directly.
            for (var i = 0; i < m_touchesIds.Count; i++)
            {
                var tempValue = points.FirstOrDefault(x => x != null && x.Value.Id == m_touchesIds[i]);
                if (!tempValue.HasValue)
                {
                    if (i < m_dgvCsxTouches.RowCount)
                    {
                        rowsToFill.Enqueue(i);
                        m_dgvCsxTouches[0, i].Value = "";
                        m_dgvCsxTouches[1, i].Value = "";
                        m_dgvCsxTouches[2, i].Value = "";
                        m_dgvCsxTouches[3, i].Value = "";
                    }
                }
                else
                {
                    if (i < m_dgvCsxTouches.RowCount)
                    {
                        m_dgvCsxTouches[0, i].Value = tempValue.Value.Id;
                        m_dgvCsxTouches[1, i].Value = tempValue.Value.X;
                        m_dgvCsxTouches[2, i].Value = tempValue.Value.Y;
                        m_dgvCsxTouches[3, i].Value = tempValue.Value.Z;
                    }
                }

                // Ids ranked at or past CsxMaxFingers have no row of their own and take a free row
                // from the queue. Example: CsxMaxFingers 2, ids [1, 3, 5], packet holds 3 and 5.
                // Row 0 is blanked and queued, row 1 shows id 3, and id 5 (rank 2) is written into
                // row 0.
                if (i >= DisplaySettings.CsxMaxFingers && rowsToFill.Count > 0 && tempValue != null)
                {
                    int ind = rowsToFill.Dequeue();
                    if (ind < m_dgvCsxTouches.RowCount)
                    {
                        m_dgvCsxTouches[0, ind].Value = tempValue.Value.Id;
                        m_dgvCsxTouches[1, ind].Value = tempValue.Value.X;
                        m_dgvCsxTouches[2, ind].Value = tempValue.Value.Y;
                        m_dgvCsxTouches[3, ind].Value = tempValue.Value.Z;
                    }
                }
            }
        }

        private void FillCSDTouch(CyPosition pos)
        {
            // A position is written only when both X and Y are present. A known Id picks the row,
            // and ids outside the table are dropped. Without an Id, row 0 gets the coordinates and
            // an empty id cell.
            if (m_dgvCsdTouches.Rows.Count > 0)
            {
                if (null != pos.PosX && null != pos.PosY)
                {
                    if (pos.Id != null)
                    {
                        var id = pos.Id.Value;
                        if (id >= 0 && id < m_dgvCsdTouches.RowCount)
                        {
                            m_dgvCsdTouches.Rows[id].Cells[0].Value = id;
                            m_dgvCsdTouches.Rows[id].Cells[1].Value = pos.PosX.Value;
                            m_dgvCsdTouches.Rows[id].Cells[2].Value = pos.PosY.Value;
                        }
                    }
                    else
                    {
                        m_dgvCsdTouches.Rows[0].Cells[0].Value = "";
                        m_dgvCsdTouches.Rows[0].Cells[1].Value = pos.PosX.Value;
                        m_dgvCsdTouches.Rows[0].Cells[2].Value = pos.PosY.Value;
                    }
                }
            }
        }

        public void Clear()
        {
            // Needs Init to have run, since the gesture monitor is created there.
            m_gestureMonitor.ClearImage();
        }

        public void ProcessNewPackets(CyChartPacketContainer packetContainer)
        {
            // The CSX branch runs only when a CSX widget is selected and the display is not
            // CSD-only. Touch and heat map processing both wait for at least one position packet,
            // so an empty batch leaves the CSX view as it was.
            if (SelectedCsxWidget != null)
            {
                if (DisplaySettings.TouchpadPositionDisplaying !=
                    CyETouchPositionDisplaying.DISPLAY_CSD_TOUCH_POSITION)
                {
                    List<CyChartPositionPacket> positionPackets =
                        packetContainer.GetWidgetPacketList(SelectedCsxWidget.Name);
                    List<CyChartSensorPacketArray> positionPacketsArray =
                        CyChartSensorPacket.GetChartPacketArrayForSensor(SelectedCsxWidget.Name, true, packetContainer, true);

                    if (positionPackets.Count > 0)
                    {
                        ProcessTouchPackets(positionPackets);
                        ProcessHeatmapPackets(positionPacketsArray);
                    }
                }
            }

            // The CSD branch uses only the first position packet of the batch. It fills rows up to
            // the smaller of the row count and the number of positions, and sets m_isCsdTouched,
            // which the highlight methods read while drawing.
            if (SelectedCsdWidget != null && DisplaySettings.TouchpadPositionDisplaying !=
                CyETouchPositionDisplaying.DISPLAY_CSX_TOUCH_POSITION)
            {
                List<CyChartPositionPacket> positionPackets =
                    packetContainer.GetWidgetPacketList(SelectedCsdWidget.Name);

                if (positionPackets.Count > 0)
                {
                    ClearCSDTouches();

                    m_csdPosPacket = positionPackets[0];

                    for (var i = 0; i < m_dgvCsdTouches.RowCount; i++)
                    {
                        if (i < m_csdPosPacket.Positions.Count)
                        {
                            FillCSDTouch(m_csdPosPacket.Positions[i]);
                        }
                    }
                    m_isCsdTouched = m_csdPosPacket.HasNotNullPos;
                }
                else
                {
                    // An empty batch clears the touched flag, so the next redraw shows no CSD
                    // highlight. When this branch is skipped, the flag keeps its old value.
                    m_isCsdTouched = false;
                }
            }

            // The chart is invalidated on every call, so the highlights are redrawn from the state
            // updated above.
            m_chart.Invalidate();
        }

        public void ProcessGesture(CyEGestureId gesture)
        {
            // Shows the image for the given gesture in the monitor created by Init.
            m_gestureMonitor.SetImage(gesture);
        }
        #endregion Public methods

        #region Private methods
        private void HighlightTouchedCSDSensors(Graphics3D g)
        {
            // Expects a selected CSD widget, and an entry in m_csdRectangles for every index that
            // GetSensorRectangleIndex returns.
            if (!m_isCsdTouched)
            {
                return;
            }

            for (int i = 0; i < SelectedCsdWidget.SensorCount; i++)
            {
                int index = GetSensorRectangleIndex(i);

                if (SelectedCsdWidget.Sensors[i].IsActive)
                {
                    // Each fill is inset by one pixel on every side so the cell border stays
                    // visible. Example: a 40x30 cell at (10,10) is filled at (11,11) with size
                    // 38x28.
                    g.FillRectangle(Brushes.LightGreen,
                        m_csdRectangles[index].Rectangle.X + 1,
                        m_csdRectangles[index].Rectangle.Y + 1,
                        m_csdRectangles[index].Rectangle.Width - 2,
                        m_csdRectangles[index].Rectangle.Height - 2);
                }
            }
        }

        private void HighlightTouchedCSDPositions(Graphics3D g, Point startX, Point endX, Point startY, Point endY)
        {
            if (!m_isCsdTouched)
            {
                return;
            }

            for (int i = 0; i < SelectedCsdWidget.SensorCount; i++)
            {
                int index = GetSensorRectangleIndex(i);

                // The lines passed in are drawn with a 6 px solid pen in the CSD sensor color.
                g.Pen.Color = CyTunerConst.CSDSensorColor;
                g.Pen.Width = 6;
                g.Pen.Style = System.Drawing.Drawing2D.DashStyle.Solid;

                g.Line(startX, endX);
                g.Line(startY, endY);

                string sValue = SelectedCsdWidget.Sensors[i].SignalValue.ToString();
                SizeF txtSize = g.MeasureString(m_chartFont, sValue);
                // The signal text is centred in its cell. Example: a cell 40 wide with text 20
                // wide gives x offset (40 - 20) / 2 = 10.
                int x = (m_csdRectangles[index].Rectangle.Width - (int)txtSize.Width) / 2;
                int y = (m_csdRectangles[index].Rectangle.Height - (int)txtSize.Height) / 2;

                g.TextOut(m_chartFont, m_csdRectangles[index].Rectangle.X + x,
                    m_csdRectangles[index].Rectangle.Y + y,
                    sValue);
            }
        }

        /// <summary>
        /// Gets rectangle index by sensor index taking flip settings into consideration.
        /// </summary>
        /// <param name="sensorIndex">The sensor index.</param>
        private int GetSensorRectangleIndex(int sensorIndex)
        {
            // The first ColumnCount sensors are columns and the rest are rows. Example:
            // ColumnCount 5, SensorCount 9. Unflipped, column 2 maps to 2 and row sensor 6 maps to
            // 9 - 6 + 5 - 1 = 7, so rows come in reverse. FlippedX maps column 0 to 4, and
            // FlippedY leaves row sensors at their own index.
            if (!SelectedCsdWidget.FlippedXY)
            {
                if (sensorIndex < SelectedCsdWidget.ColumnCount)
                {
                    return (SelectedCsdWidget.FlippedX)
                        ? SelectedCsdWidget.ColumnCount - sensorIndex - 1
                        : sensorIndex;
                }
                else
                {
                    return (SelectedCsdWidget.FlippedY)
                        ? sensorIndex
                        : SelectedCsdWidget.SensorCount - sensorIndex +
                            SelectedCsdWidget.ColumnCount - 1;
                }
            }
            else // XY mirroring enabled
            {
                // When axes are swapped, columns take the row rectangles and rows the column ones.
                // With the same 5/9 example: column 0 maps to 8, or to 9 - 5 + 0 = 4 under
                // FlippedY. Row sensor 5 maps to 0, or to 9 - 5 - 1 = 3 under FlippedX.
                if (sensorIndex < SelectedCsdWidget.ColumnCount)
                {
                    return (SelectedCsdWidget.FlippedY)
                        ? SelectedCsdWidget.SensorCount - SelectedCsdWidget.ColumnCount + sensorIndex
                        : SelectedCsdWidget.SensorCount - sensorIndex - 1;
                }
                else
                {
                    return (SelectedCsdWidget.FlippedX)
                        ? SelectedCsdWidget.SensorCount - sensorIndex - 1
                        : sensorIndex - SelectedCsdWidget.ColumnCount;
                }
            }
        }

        private void ProcessCSDPackets(CyChartPositionPacket csdSensorPackets, Graphics3D g)
        {
            if (SelectedCsdWidget == null)
            {
                return;
            }

            // With one position, it is drawn if both coordinates exist. Otherwise only the first
            // two positions are looked at: both valid draws the dual view, and a single valid one
            // is drawn alone. Any further positions are ignored.
            if (csdSensorPackets.HasPos && m_csdRectangles.Count > 0)
            {
                if (csdSensorPackets.Positions.Count == 1)
                {
                    CyPosition cyPosition = csdSensorPackets.Positions[0];
                    if (cyPosition.PosX != null && cyPosition.PosY != null)
                    {
                        ProcessSingleCSDPacket(cyPosition, g);
                    }
                }
                else
                {
                    CyPosition position1 = csdSensorPackets.Positions[0];
                    CyPosition position2 = csdSensorPackets.Positions[1];
                    bool firstHasValue = position1.PosX != null &&
                        position1.PosY != null;
                    bool secondHasValue = position2.PosX != null &&
                        position2.PosY != null;

                    if (firstHasValue && secondHasValue)
                    {
                        ProcessDualCSDPacket(position1, position2, g);
                    }
                    else if (firstHasValue)
                    {
                        ProcessSingleCSDPacket(position1, g);
                    }
                    else if (secondHasValue)
                    {
                        ProcessSingleCSDPacket(position2, g);
                    }
                }
            }
        }
        #endregion Private methods
    }
}
