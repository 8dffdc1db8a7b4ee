/*
 * Connects the tuner main form's widget explorer tree, property grid, widget frames and charts,
 * and runs the periodic GUI refresh fed by communication buffers. Selecting tree nodes loads
 * widget or sensor properties into the grid and highlights the matching sensor controls. Checking
 * nodes rebuilds the checked-widget and checked-sensor lists, and chart updates and the timer read
 * those lists. Each timer tick first applies any real-time mailbox to the current RAM image and to
 * widget states. It then drains the chart and log queues into the chart, touchpad, gesture and log
 * views, all through the shared m_frameControls list built by InitializeWidgetControls.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.TabStrip;

using CapSense.RegisterMap;
using CapSense.Tuner.Controls.Charts;
using CapSense.Tuner.Forms;
using CapSense.Tuner.Utils;
using CapSense.Tuner.Utils.DataStructures;
using CapSense.Tuner.Communication;



namespace CapSense.Tuner
{
    #region GUI Panels

    /// <summary>
    /// Main Form.
    /// </summary>
    /// <remarks>
    /// Implements <see cref="ICyMessageHost" />
    /// </remarks>
    public partial class CyMainForm : Form, ICyMessageHost
    {
        #region Event Handlers

        /// <summary>
        /// Handles a selection change in the widget explorer tree. Level-0 nodes carry CyWidget
        /// tags and level-1 nodes carry CySensor tags. The grid gets one properties object per
        /// selected node, and a node whose tag is not of the expected type leaves a null slot in
        /// the array.
        /// </summary>
        private void m_treeWidgetExplorer_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var selectedNodes = m_treeWidgetExplorer.TreeView.SelectedNodes;
            // With no selection, the first root node is selected when the tree has any, and the
            // method returns without touching the grid or labels.
            if (selectedNodes == null)
            {
                if (m_treeWidgetExplorer.TreeView.Nodes.Count > 0)
                    m_treeWidgetExplorer.TreeView.SelectedNode = m_treeWidgetExplorer.TreeView.Nodes[0];

                return;
            }

            if (m_treeWidgetExplorer.TreeView.SelectedLevel == 0)
            {
                var arr = new CyWidgetProperties[selectedNodes.Count];
                for (int i = 0; i < selectedNodes.Count; i++)
                {
                    var widget = selectedNodes[i].Tag as CyWidget;
                    if (widget != null)
                        arr[i] = widget.Properties;
                }

                m_propertyGrid.SelectedObjects = arr;

                m_lblSelectedItemType.Text = TunerResources.SelectedWidgetLabel;
            }
            else if (m_treeWidgetExplorer.TreeView.SelectedLevel == 1)
            {
                var arr = new CySensorProperties[selectedNodes.Count];
                for (int i = 0; i < selectedNodes.Count; i++)
                {
                    var sensor = selectedNodes[i].Tag as CySensor;
                    if (sensor != null)
                        arr[i] = sensor.Properties;
                }

                m_propertyGrid.SelectedObjects = arr;

                m_lblSelectedItemType.Text = TunerResources.SelectedSensorLabel;
            }

            // Only mouse or keyboard selections clear the sensor highlighting in every frame. A
            // selection set from code, such as SensorSelected assigning SelectedNode, arrives with
            // another action and keeps the highlight the sensor control just set.
            if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
            {
                foreach (var widgetControl in m_frameControls)
                {
                    widgetControl.WidgetControl.DeselectAllSensors();
                    if (widgetControl.WidgetControl.Widget.IsCsxMatrixButtons)
                        widgetControl.TouchField.SelectCsxMatrixButtonNode(null);
                }
            }

            // Both fields come from the event node's tag through as-casts, so a widget node leaves
            // m_selectedSensor null and a sensor node leaves m_selectedWidget null. With several
            // nodes selected, both keep their previous values and the name label shows the
            // multiple-items text.
            if (selectedNodes.Count == 1)
            {
                var selectedObj = e.Node.Tag;
                m_selectedWidget = selectedObj as CyWidget;
                m_selectedSensor = selectedObj as CySensor;

                if (m_selectedSensor != null)
                {
                    foreach (CyWidgetFrameControl widgetFrame in m_frameControls)
                    {
                        foreach (CySensorControl sensorControl in widgetFrame.WidgetControl.Segments)
                        {
                            if (sensorControl.Sensor == m_selectedSensor)
                            {
                                // The TreeView action makes SensorSelected skip its tree-syncing
                                // branch, so highlighting the control does not select a tree node
                                // again.
                                SensorSelected(sensorControl,
                                               new CySensorEventArgs(m_selectedSensor, CyESensorSelectAction.TreeView));
                            }
                        }
                        // For user selections the sensor is also highlighted outside the segment
                        // controls: as a node in a CSX matrix-button touch field, or in the
                        // touchpad view.
                        if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
                        foreach (CySensor sensor in widgetFrame.WidgetControl.Widget.Sensors)
                            {
                                if (sensor == m_selectedSensor)
                                {
                                    if (widgetFrame.WidgetControl.Widget.IsCsxMatrixButtons)
                                    {
                                        widgetFrame.TouchField.SelectCsxMatrixButtonNode(sensor as CyCsxSensor);
                                    }

                                    else if (widgetFrame.WidgetControl.Widget.IsTouchpad)
                                    {
                                        // The touchpad view selection is applied only when the
                                        // sensor's widget root node is checked. Root nodes are
                                        // matched by their Name against the widget name.
                                        bool isWidgetEnabled = false;
                                        for (int pid = 0; pid < m_treeWidgetExplorer.TreeView.Nodes.Count; pid++)
                                        {
                                            if (m_treeWidgetExplorer.TreeView.Nodes[pid].Name.Equals(m_selectedSensor.Widget.Name) && m_treeWidgetExplorer.TreeView.Nodes[pid].Checked)
                                            {
                                                isWidgetEnabled = true;
                                            }
                                        }
                                        // The CSD and CSX touchpad lists are both searched, and
                                        // SelectTouchpadSensor is called once for each touchpad
                                        // whose sensor list contains the selected sensor.
                                        for (int cid = 0; cid < m_touchpadViewControl.CsdTouchpads.Count; cid++)
                                        {
                                            if (m_touchpadViewControl.CsdTouchpads[cid].Sensors.Contains(m_selectedSensor))
                                            {
                                                if (isWidgetEnabled)
                                                {
                                                    m_touchpadViewControl.SelectTouchpadSensor(m_selectedSensor);
                                                }
                                            }
                                        }
                                        for (int cid = 0; cid < m_touchpadViewControl.CsxTouchpads.Count; cid++)
                                        {
                                            if (m_touchpadViewControl.CsxTouchpads[cid].Sensors.Contains(m_selectedSensor))
                                            {
                                                if (isWidgetEnabled)
                                                {
                                                    m_touchpadViewControl.SelectTouchpadSensor(m_selectedSensor);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                    }
                }

                if (m_selectedWidget != null)
                {
                    m_lblSelectedItemName.Text = m_selectedWidget.Name;
                }
                else if (m_selectedSensor != null)
                {
                    m_lblSelectedItemName.Text = m_selectedSensor.Name;
                }
               
            }
            else
            {
                m_lblSelectedItemName.Text = TunerResources.MultipleLabel;
            }

            // The SNR view receives the current selected sensor, which is null after a single
            // widget node is selected.
            m_snrView.UpdateSelectedSensor(m_selectedSensor);
        }

    
        /// <summary>
        /// Handles checking or unchecking any explorer node. Chart invalidation is suspended while
        /// series visibility and lists change, and it is resumed near the end, before the single
        /// refresh.
        /// </summary>
        public void m_treeWidgetExplorer_AfterCheck(object sender, TreeViewEventArgs e)
        {
            SuspendInvalidateAllCharts(true);

            CySensor sensor = e.Node.Tag as CySensor;

            //  Handling of the Frames on Main Panel after widget is enable on explorer
            foreach (CyWidgetFrameControl widgetFrame in m_frameControls)
            {
                // Frames are matched by reference between their widget and the node tag, so only a
                // widget node toggle changes frame visibility.
                if (widgetFrame.WidgetControl.Widget == e.Node.Tag)
                {
                    m_widgetViewPanel.SetVisibility(widgetFrame, e.Node.Checked);
                }
            }

            // The checked-widget list is rebuilt from all root nodes on every check event, so it
            // mirrors the tree rather than accumulating changes. IsWidgetChecked,
            // ResetWidgetControls and the timer tick all read it.
            m_checkedWidgets.Clear();
            foreach (TreeNode node in m_treeWidgetExplorer.TreeView.Nodes)
            {
                if (node.Checked)
                {
                    var widget = node.Tag as CyWidget;
                    m_checkedWidgets.Add(widget);
                }
            }

            // Checked sensors are re-collected from every level-1 node only when the toggled node
            // is a sensor.
            if (sensor != null)
            {
                m_checkedSensors.Clear();
                foreach (TreeNode widgetNode in m_treeWidgetExplorer.TreeView.Nodes)
                {
                    foreach (TreeNode sensorNode in widgetNode.Nodes)
                    {
                        if (sensorNode.Checked)
                        {
                            m_checkedSensors.Add(sensorNode.Tag as CySensor);
                        }
                    }
                }

                var s = e.Node.Tag as CySensor;
                if (s != null)
                {
                    // The bar chart gets a series on first use before UpdateGraphPane plots the
                    // checked sensors.
                    if (m_barChart.SeriesCount == 0)
                    {
                        m_barChart.AddSeries();
                    }

                    UpdateGraphPane(m_checkedSensors);

                    // Update sensor Lines checkbox state and chart.
                    if (e.Node.Checked)
                    {
                        // On check, raw-count and baseline series go through the Update methods
                        // instead of being forced visible, while signal and status series are
                        // shown directly. On uncheck, all four series for that sensor name are
                        // hidden.
                        m_snsDataChart.UpdateRawCountsSeriesVisibility(s.Name);
                        m_snsDataChart.UpdateBaselineSeriesVisibility(s.Name);
                        m_snsSignalChart.SetSeriesVisibility(s.Name, true);
                        m_snsStatusChart.SetSeriesVisibility(s.Name, true);
                    }
                    else
                    {
                        m_snsDataChart.SetRawCountsSeriesVisibility(s.Name, false);
                        m_snsDataChart.SetBaselineSeriesVisibility(s.Name, false);
                        m_snsSignalChart.SetSeriesVisibility(s.Name, false);
                        m_snsStatusChart.SetSeriesVisibility(s.Name, false);
                    }

                    // After the visibility changes, the data chart's sensor list and checkbox
                    // visibility are refreshed, and the bar and signal chart Y-axis maxima are
                    // recomputed for the new set.
                    UpdateSnsDataChartSensors();
                    UpdateSnsDataChartCheckBoxVisibility();
                    
                    m_barChart.UpdateYAxisMax();

                    m_snsSignalChart.UpdateYAxisMax();
                }
            }

            {
                // This block runs for every toggled node, and non-widget tags skip only the
                // position chart part, so invalidation is always resumed.
                var w = e.Node.Tag as CyWidget;

                // User may have checked/unchecked a widget.
                // If this widget has a centroid and if it is enabled, then 
                // its lines need to be enabled/disabled and position chart needs to be updated.
                if (w != null && w.IsCentroid)
                {
                    // Update positions.
                    if (e.Node.Checked)
                    {
                        // Widget enabled - enable lines.
                        if (w.IsTouchpad)
                        {
                            // Touchpads use X and Y position series, and the Z series is shown
                            // only for CSX touchpads. Any other centroid widget shows the X series
                            // alone.
                            m_positionChart.UpdateXPosSeriesVisibility(w.Name);
                            m_positionChart.UpdateYPosSeriesVisibility(w.Name);
                            if (w.IsCsx)
                            {
                                m_positionChart.UpdateZPosSeriesVisibility(w.Name);
                            }
                            else
                            {
                                m_positionChart.SetZPosSeriesVisibility(w.Name, false);
                            }
                        }
                        else
                        {
                            m_positionChart.SetXPosSeriesVisibility(w.Name, true);
                            m_positionChart.SetYPosSeriesVisibility(w.Name, false);
                            m_positionChart.SetZPosSeriesVisibility(w.Name, false);
                        }
                    }
                    else
                    {
                        // Widget disabled - disable lines.
                        m_positionChart.SetXPosSeriesVisibility(w.Name, false);
                        m_positionChart.SetYPosSeriesVisibility(w.Name, false);
                        m_positionChart.SetZPosSeriesVisibility(w.Name, false);
                    }
                    
                    UpdatePositionChartWidgets();
                    UpdatePositionChartCheckBoxVisibility();
                }

                // While the explorer's SuspendCheckedEvent is set, the per-node chart refresh is
                // skipped. AfterCheckAll calls RefreshCharts instead.
                SuspendInvalidateAllCharts(false);

                if (!m_treeWidgetExplorer.SuspendCheckedEvent)
                {
                    RefreshCharts();
                }
                
            }
        }
        
        public void m_treeWidgetExplorer_AfterCheckAll(object sender, TreeViewEventArgs e)
        {
            RefreshCharts();
        }

        /// <summary>
        /// Refresh all charts with data.
        /// </summary>
        private void RefreshCharts()
        {
            m_positionChart.RefreshChart();
            m_snsDataChart.RefreshChart();
            m_snsSignalChart.RefreshChart();
            m_snsStatusChart.RefreshChart();
            m_positionChart.RefreshChart();
        }

        /// <summary>
        /// Invalidate all the charts.
        /// </summary>
        private void InvalidateCharts()
        {
            m_positionChart.Invalidate();
            m_snsDataChart.Invalidate();
            m_snsSignalChart.Invalidate();
            m_snsStatusChart.Invalidate();
            m_positionChart.Invalidate();
        }

        /// <summary>
        /// Sets SuspendInvalidate on each chart. AfterCheck pairs a true call at its start with a
        /// false call before refreshing.
        /// </summary>
        private void SuspendInvalidateAllCharts(bool suspend)
        {
            m_positionChart.SuspendInvalidate = suspend;
            m_snsDataChart.SuspendInvalidate = suspend;
            m_snsSignalChart.SuspendInvalidate = suspend;
            m_snsStatusChart.SuspendInvalidate = suspend;
            m_positionChart.SuspendInvalidate = suspend;
        }

        /// <summary>
        /// Matches by name against the list rebuilt in AfterCheck, and gives false while no sensor
        /// is checked.
        /// </summary>
        private bool IsSensorChecked(string sensorName)
        {
            return m_checkedSensors.Any(listSensor => listSensor.Name == sensorName);
        }

        /// <summary>
        /// Matches by widget name against m_checkedWidgets, which is rebuilt on every check event.
        /// </summary>
        private bool IsWidgetChecked(string widgetName)
        {
            return m_checkedWidgets.Any(listWidget => listWidget.Name == widgetName);
        }

        /// <summary>
        /// Triggered when Propertygrid Value changed either Widget or Sensors
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The single SelectedNode's tag decides the branch, not the multi-selection, so the
            // widget and sensor branches are exclusive for one edit.
            var widget = m_treeWidgetExplorer.TreeView.SelectedNode.Tag as CyWidget;
            if (widget != null)
            {
                // The property id is read from an attribute on the changed descriptor, so a
                // property without a mapped id falls through the switch.
                CyEPropertyId changedPropertyId = CyPropertyIdAttribute.GetPropertyId(e.ChangedItem.PropertyDescriptor);
                switch (changedPropertyId)
                {
                        
                    case CyEPropertyId.IdacComp:
                        m_propertyGrid.Refresh();
                        break;

                    // Changing conversions, resolution or sense clock recomputes the widget's scan
                    // time, and the grid is refreshed so the derived value shows.
                    case CyEPropertyId.NumConversions:
                    case CyEPropertyId.ScanResolution:
                    case CyEPropertyId.SenseClockFreq:
                        m_selectedWidget.Properties.UpdateScanTime();
                        m_propertyGrid.Refresh();
                        break;

                    case CyEPropertyId.FingerCap:
                        m_selectedWidget.Properties.UpdateFingerCap();
                        break;
                        m_selectedWidget.Properties.UpdateScanTime();
                        m_propertyGrid.Refresh();
                       
                        break;
                }

                // Any widget edit moves that widget's lines on the bar and signal charts, because
                // edited values may shift where those lines sit.
                m_barChart.UpdateLinePositions(widget.Name);
                m_snsSignalChart.UpdateLinePositions(widget.Name);
            }

            var sensor = m_treeWidgetExplorer.TreeView.SelectedNode.Tag as CySensor;
            if (sensor != null)
            {
                CyEPropertyId changedPropertyId = CyPropertyIdAttribute.GetPropertyId(e.ChangedItem.PropertyDescriptor);
                switch (changedPropertyId)
                {
                    // A sensor-level sense clock change only refreshes the grid.
                    case CyEPropertyId.SenseClockFreq:
                        m_propertyGrid.Refresh();
                        break;
                }
            }

            // Dirty state is recomputed after every edit, for widget, sensor or neither.
            UpdateGuiDirtyState();
        }
        /// <summary>
        /// Opening the context menu, 
        /// </summary>
        private void ContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The source control is the widget frame the context menu was opened on.
            var widgetControl = m_context_menu.SourceControl as CyWidgetFrameControl;

            // Proximity, button and matrix-button frames cancel the menu entirely. The rotate
            // items are shown for linear sliders, the single flip item for linear and radial
            // sliders, and the row/column flip items for 2D controls.
            switch (widgetControl.WidgetControl.WidgetType)
            {
                case CyEWidgetType.Proximity:
                case CyEWidgetType.Button:
                case CyEWidgetType.MatrixButtons:
                    e.Cancel = true;
                    break;
            }

            bool isSlider = widgetControl.WidgetControl.WidgetType == CyEWidgetType.LinearSlider;
            bool isRadial = isSlider || widgetControl.WidgetControl.WidgetType == CyEWidgetType.RadialSlider;
            m_rotate_clockwise.Visible = isSlider;
            m_rotate_counter_clockwise.Visible = isSlider;
            m_flip_sensors.Visible = isRadial;

            bool is2DControl = widgetControl.WidgetControl is Cy2DControl;
            m_flip_columns_sensors.Visible = is2DControl;
            m_flip_rows_sensors.Visible = is2DControl;
            m_flip_column_row_sensors.Visible = is2DControl;
        }

        private void ContextMenuClicked(object sender, EventArgs e)
        {
            // One handler serves every menu item, attached in InitializeWidgetControls, and it
            // dispatches on which item raised the click.
            var widgetControl = m_context_menu.SourceControl as CyWidgetFrameControl;

            // Zoom items change the frame's zoom by a 0.1 step in either direction.
            if (sender == m_zoom_in)
            {
                m_zoom_in.Enabled = widgetControl.Zoom(0.1f);
                m_zoom_in.Enabled = true;
            }
            else if (sender == m_zoom_out)
            {
                m_zoom_out.Enabled = widgetControl.Zoom(-0.1f);
                m_zoom_out.Enabled = true;
            }

            // 2D controls accept only the column, row and combined flips. Other controls rotate by
            // 90 degrees either way or flip. In both branches SetRegion runs afterwards so the
            // frame region follows the transformed widget.
            if (widgetControl.WidgetControl is Cy2DControl)
            {
                if (sender == m_flip_columns_sensors)
                {
                    (widgetControl.WidgetControl as Cy2DControl).FlipPart(true, false);
                }
                else if (sender == m_flip_rows_sensors)
                {
                    (widgetControl.WidgetControl as Cy2DControl).FlipPart(false, false);
                }
                else if (sender == m_flip_column_row_sensors)
                {
                    (widgetControl.WidgetControl as Cy2DControl).MakeFlipXY();
                }
                widgetControl.SetRegion();
            }
            else
            {
                if (sender == m_rotate_clockwise)
                {
                    widgetControl.WidgetControl.RotateWidgetAddToAngle(90);
                }
                else if (sender == m_rotate_counter_clockwise)
                {
                    widgetControl.WidgetControl.RotateWidgetAddToAngle(-90);
                }
                else if (sender == m_flip_sensors)
                {
                    widgetControl.WidgetControl.Flip(false);
                }
                widgetControl.SetRegion();
            }

            // Repaints the frame after any menu action, including zoom.
            widgetControl.Invalidate();
        }

        /// <summary>
        /// Triggered when a sensor is selected from a widgetControl
        /// </summary>
        private void SensorSelected(object sender, CySensorEventArgs e)
        {
            // Shared handler for sensor segment controls, matrix-button touch fields and the tree.
            // It returns at once when the control is already selected, so AfterSelect's call back
            // in here ends immediately.
            CySensorControl s = sender as CySensorControl;
            if (s != null && s.IsSensorSelected)
                return;

            foreach (CyWidgetFrameControl frame in m_frameControls)
            {
                // Every frame deselects its sensors except s. The newly chosen control is then
                // marked selected only if it reports IsSelectable.
                frame.WidgetControl.DeselectAllSensors(s);
            }

            if (s != null && s.IsSelectable)
                s.IsSensorSelected = true;
            
            // Only selections that start on a widget control are mirrored into the tree. The
            // widget node is expanded if needed, and the sensor node is selected and scrolled into
            // view, which raises AfterSelect with a non-user action.
            if (e.Action == CyESensorSelectAction.WidgetControl)
            {
                foreach (TreeNode widgetNode in m_treeWidgetExplorer.TreeView.Nodes)
                {
                    foreach (TreeNode sensorNode in widgetNode.Nodes)
                    {
                        if (sensorNode.Tag == e.Sensor)
                        {
                            if (!widgetNode.IsExpanded)
                                widgetNode.Expand();
                            m_treeWidgetExplorer.TreeView.SelectedNode = sensorNode;
                            m_treeWidgetExplorer.TreeView.SelectedNode.EnsureVisible();
                        }
                    }
                }
            }
        }

        #endregion

        #region Member Methods

        /// <summary>
        /// Proximity and button widgets get one frame per sensor, and every other widget type gets
        /// one frame for the whole widget. For example, a button widget with three sensors yields
        /// three frames and a slider yields one.
        /// </summary>
        private void InitializeWidgetControls()
        {
            // Widget Explorer TreeView and Content Panel initialization
            m_frameControls = new List<CyWidgetFrameControl>();
            CyWidgetFrameControl c;
            foreach (CyWidget w in m_tuner.CurrentParameters.Widgets)
            {
                c = null;

                if (w.Type == CyEWidgetType.Proximity || w.Type == CyEWidgetType.Button)
                {
                    foreach (CySensor sensor in w.Sensors)
                    {
                        c = CreateWidgetControl(w, sensor);
                        m_frameControls.Add(c);
                    }
                }
                else
                {
                    c = CreateWidgetControl(w, null);
                    m_frameControls.Add(c);
                }
            }

            
            // Context menu
            m_context_menu.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuOpening);
            // Every context menu item, including the zoom items, is routed to ContextMenuClicked.
            foreach (ToolStripItem item in m_context_menu.Items)
            {
                item.Click += new EventHandler(ContextMenuClicked);
            }
        }

        /// <summary>
        /// Selects the first tab page whose text equals the touchpad view name. If no page matches,
        /// the current tab stays.
        /// </summary>
        private void GoToTouchpadView(object sender, EventArgs e)
        {
            for (int i = 0; i < m_tabs.Controls.Count; i++)
                if(m_tabs.Controls[i].Text.Equals(CyTunerConst.TOUCHPAD_VIEW_NAME))
                {
                    m_tabs.SelectedPage = m_tabs.Controls[i] as TabStripPage;
                    break;
                }
        }

        private CyWidgetFrameControl CreateWidgetControl(CyWidget widget, CySensor sensor)
        {
            CyWidgetFrameControl c = null;

            // A touchpad frame reuses the chart of the touchpad view control with the same name.
            // If several share it, the last one wins, and c stays null when none matches.
            if (widget.IsTouchpad)
            {
                foreach (CapSense.Tuner.Controls.CyTouchpadViewControl touchpad in m_touchpadViewControlList)
                {
                    if (widget.Name == touchpad.TouchpadName)
                    {
                        c = new CyWidgetFrameControl(widget, (CySensor)null, touchpad.Chart);
                    }
                }
            }
            else if (sensor != null)
                c = new CyWidgetFrameControl(widget, sensor.Name, sensor);
            else
                c = new CyWidgetFrameControl(widget);

            if (c != null)
            {
                // Selection events are wired per segment. For matrix buttons the touch field
                // raises the selection, and for other widgets the sensor control itself does.
                foreach (CySensorControl sensorControl in c.WidgetControl.Segments)
                {
                    if (widget.IsCsxMatrixButtons)
                    {
                        c.TouchField.MatrixButtonCsxNodeSelected += SensorSelected;
                    }
                    else
                    {
                        sensorControl.SensorSelected += SensorSelected;
                    }
                   
                }
                // Every created frame shares the same context menu, whose handlers read
                // SourceControl to find the frame.
                c.ContextMenuStrip = m_context_menu;
            }
            
            return c;
        }

        /// <summary>
        /// Resets only widgets whose frames are currently checked. Their position is reset, every
        /// sensor's active and proximity-active flags are cleared, and UpdateState is called so the
        /// controls redraw from the cleared flags.
        /// </summary>
        private void ResetWidgetControls()
        {
            for (int i = 0; i < m_frameControls.Count; i++)
            {
                CyWidgetControl wControl = m_frameControls[i].WidgetControl;
                if (m_checkedWidgets.Contains(wControl.Widget))
                {
                    wControl.ResetPosition();

                    for (int j = 0; j < m_frameControls[i].WidgetControl.Widget.Sensors.Count; j++)
                    {
                        wControl.Widget.Sensors[j].IsActive = false;
                        wControl.Widget.Sensors[j].IsProxActive = false;
                    }

                    wControl.UpdateState(false); // IsTiming & IS parameters should be reset. 
                }
            }
        }

        #endregion

        #region Gui Update

        /// <summary>
        /// Timer handler with two phases. The real-time phase runs only when the real-time mailbox
        /// holds data. The chart and log phase runs on every tick.
        /// </summary>
        private void UpdateGuiTick(object sender, EventArgs e)
        {
            #region MainTimer

            CyMailbox gui = m_fwk.Communication.RealTimeReadMailbox;
            if (!gui.IsEmpty)
            {
                UpdateStatus(TunerResources.ReadingStatus);

                try
                {
                    // CurrentRam always takes the newest bytes but reads only runtime values,
                    // unless a full read was requested.
                    Byte[] data = gui.Data;
                    // Set Gui RAM data.
                    m_tuner.CurrentRam.SetByteArray(data);
                    m_tuner.CurrentRam.GetRuntimeValues();

                    // When a full read is requested, the same bytes also load DeviceRam, and both
                    // images read all values. Scan times, dirty state, grid and chart line
                    // positions are then refreshed, and the flag is cleared so this happens once
                    // per request.
                    if (m_fwk.Communication.ReadAllRequired)
                    {
                        m_tuner.DeviceRam.SetByteArray(data);
                        m_tuner.DeviceRam.GetValues();
                        m_tuner.CurrentRam.GetValues();

                        m_tuner.DeviceParameters.UpdateWidgetsScanTimes();
                        m_tuner.CurrentParameters.UpdateWidgetsScanTimes();
                        UpdateGuiDirtyState();
                        m_propertyGrid.Refresh();
                        m_barChart.UpdateActiveLinePositions();
                        m_snsSignalChart.UpdateActiveLinePositions();
                        m_fwk.Communication.ReadAllRequired = false;
                    }
                }
                catch (CyRegisterValueException)
                {
                    // On an invalid register value, the timer is stopped while the modal dialog is
                    // shown so ticks do not run underneath it. Ignore suppresses all later
                    // dialogs, Abort stops communication and skips the rest of this tick, and any
                    // other result restarts the timer.
                    if (!m_ignoreInvalidPackets)
                    {
                        m_guiUpdateTimer.Stop();

                        using (CyIgnoreDialog dlg = new CyIgnoreDialog())
                        {
                            dlg.Text = CyParameters.GetComponentName();
                            dlg.ShowDialog();

                            if (dlg.DialogResult == DialogResult.Ignore)
                            {
                                m_ignoreInvalidPackets = true;
                            }
                            else if (dlg.DialogResult == DialogResult.Abort)
                            {
                                StopCommunication(null);
                                return;
                            }
                        }

                        m_guiUpdateTimer.Start();
                    }
                }


                // Update all sensors of checkedWidgets.
                for (int i = 0; i < m_frameControls.Count; i++)
                {
                    if (m_checkedWidgets.Contains(m_frameControls[i].WidgetControl.Widget))
                    {
                        m_frameControls[i].WidgetControl.UpdateState(false);
                    }
                }
                UpdateGraphPane(m_checkedSensors);
            }

            #endregion
            

            #region ChartTimer

            // Chart packets are drained every tick. An empty queue gives an empty container that
            // the view updaters still receive.
            var chartPackets = GetMailboxesFromQueue(m_fwk.Communication.ChartQueue);
            var packetContainer = FillPacketContainer(chartPackets);
            OnTimerUpdateGraphViewTab(packetContainer);
            OnTimerUpdateTouchpadViewTab(packetContainer);
            // Gesture handling runs only when the current RAM image reports gestures.
            if (m_tuner.CurrentRam.HasGestures)
            {
                OnTimerUpdateGestures(packetContainer);
            }
            OnTimerLogUpdate();
            
            // Once communication stops, both timers are stopped after this tick's queues have been
            // drained.
            if (!m_fwk.Communication.IsRunning)
            {
                m_guiUpdateTimer.Stop();
                m_propertyGridUpdateTimer.Stop();
            }

            #endregion
        }

        /// <summary>
        /// When logging is off, the log queue is cleared so stale packets are not written when
        /// logging starts later.
        /// </summary>
        private void OnTimerLogUpdate()
        {
            if (!m_logger.IsLogRunning)
            {
                m_fwk.Communication.LogQueue.Clear();
                return;
            }

            List<CyMailbox> packets = GetMailboxesFromQueue(m_fwk.Communication.LogQueue);
            if (packets.Count == 0)
            {
                return;
            }

            // Each packet is decoded into LoggingRam and written with its creation time. Once the
            // maximum size is reached, logging is turned off and the rest of this batch, already
            // dequeued, is dropped.
            for (int j = 0; j < packets.Count; j++)
            {
                CyMailbox p = packets[j];
                m_tuner.LoggingRam.SetByteArray(p.Data);
                m_logger.WriteLogEntry(p.CreatedTime);
                if (m_logger.MaxSizeReached)
                {
                    SetLoggingActive(false);
                    break;
                }
            }
        }

        private List<CyMailbox> GetMailboxesFromQueue(CyBuffer<CyMailbox> queue)
        {
            var mailboxes = new List<CyMailbox>();

            // The count taken at entry bounds the loop, so packets added while draining wait for
            // the next tick. For example, with 5 queued, at most 5 are read even if more arrive. A
            // failed Dequeue ends the loop early.
            int packetsCount = queue.GetCount();
            if (packetsCount == 0)
            {
                return mailboxes;
            }

            int readCount = 0;
            do
            {
                CyMailbox p = null;
                if (!queue.Dequeue(out p))
                    break;
                mailboxes.Add(p);
                ++readCount;

            } while (packetsCount > readCount);
            return mailboxes;
        }

        private CyChartPacketContainer FillPacketContainer(List<CyMailbox> chartMailboxes)
        {
            // An empty input returns an empty container, not null, so callers need no null check.
            var result = new CyChartPacketContainer();
            if (chartMailboxes.Count == 0)
            {
                return result;
            }
            
            for (int j = 0; j < chartMailboxes.Count; j ++)
            {
                CyMailbox p = chartMailboxes[j];
                // Every mailbox is decoded into the shared ChartRam, so values must be copied into
                // packets before the next SetByteArray overwrites them.
                m_tuner.ChartRam.SetByteArray(p.Data);
                try
                {
                    // Register value exceptions are swallowed here, so a bad packet still produces
                    // entries from whatever values ChartRam holds.
                    m_tuner.ChartRam.GetValues();
                }
                catch (CyRegisterValueException)
                {
                }

                var time = p.CreatedTime;
                var sensorPacketList = new List<CyChartSensorPacket>();
                // Each mailbox adds one sensor packet list, so the container's outer list has one
                // entry per mailbox, in queue order.
                result.SensorPacketList.Add(sensorPacketList);

                // Collect sensor data.
                for (int i = 0; i < m_tuner.ChartRam.SnsList.Count; i++)
                {
                    var snsRam = m_tuner.ChartRam.SnsList[i];
                    var sensorPacket = new CyChartSensorPacket(snsRam.Sensor.Name, snsRam.Sensor.Widget.Name, time);
                    sensorPacketList.Add(sensorPacket);
                    // Only the first raw and baseline elements are taken. They are cast to int
                    // together with the difference count, and the status comes from
                    // GetSignalStatusValue.
                    sensorPacket.Raw = (int)snsRam.Raw[0].Value;
                    sensorPacket.Bsln = (int)snsRam.Bsln[0].Value;
                    sensorPacket.Diff = (int)snsRam.Diff.Value;
                    sensorPacket.Status = GetSignalStatusValue(snsRam.Sensor);
                }

                // Collect position data for widgets with position (e.g. sliders and touchpads).
                for (int i = 0; i < m_tuner.ChartRam.WdgtList.Count; i++)
                {
                    var wdgtRam = m_tuner.ChartRam.WdgtList[i];
                    var widget = wdgtRam.Widget;
                    // Only centroid widgets yield position packets. Sliders and touchpads are
                    // filled by separate helpers, and any other centroid type keeps the packet's
                    // defaults.
                    if (widget.IsCentroid)
                    {
                        var widgetPacket = new CyChartPositionPacket(widget.Name, time);
                        if (widget.IsSlider)
                        {
                            GetSliderPositionPacket(wdgtRam, widgetPacket);
                        }
                        else if (wdgtRam.Widget.IsTouchpad)
                        {
                            GetTouchpadPositionPacket(wdgtRam, widgetPacket);
                        }

                        // A gesture id is attached only for widgets with gestures enabled.
                        if (m_tuner.ChartRam.WdgtList[i].Widget.Gestures.Enabled)
                        {
                            widgetPacket.GestureId = GetGestureId(m_tuner.ChartRam.WdgtList[i]); 
                        }

                        result.WidgetPacketList.Add(widgetPacket);
                    }
                }
            }

            return result;
        }

        #endregion
    }

    #endregion
}
