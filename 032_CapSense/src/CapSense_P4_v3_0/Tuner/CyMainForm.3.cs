/*
 * Builds and drives the tuner main window: the constructor wires parameters, communication, widget
 * views, charts, timers and event handlers in a fixed order. It also keeps the widget tree view,
 * property grid, widget drawings, heat-map tabs and sensor charts in sync with each other. A tree
 * selection fills the property grid and highlights the matching sensor drawing, and a click on a
 * sensor drawing selects the matching tree node. A tree check decides which widget frames,
 * heat-map tabs and chart series are shown. Context menu items rotate, flip or zoom a widget
 * drawing, and an automation hook reads a register value by name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CapSense_P4_v3_0.RegisterMap;
using CapSense_P4_v3_0.Tuner.Communication;
using CapSense_P4_v3_0.Tuner.Controls.Charts;
using CapSense_P4_v3_0.Tuner.CmdController;
using CapSense_P4_v3_0.Tuner.Utils;
using CapSense_P4_v3_0.Tuner.Preferences;
using NorleNo.CyAutomation;
using System.ComponentModel;
using ActiproSoftware.UIStudio.TabStrip;
using CapSense_P4_v3_0.Tuner.Controls;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using NorleNo.Extensions.Tuner;

namespace CapSense_P4_v3_0.Tuner
{
    public partial class CyMainForm : Form
    {
        /// <summary>
        /// Commands disabled while connected. The connected, disconnected and running states each
        /// have a pair of lists: one of disabled commands and one of hidden commands.
        /// </summary>
        private readonly List<CyECommandType> m_connectedStateDisabledCommands = new List<CyECommandType>()
        {
            CyECommandType.Connect,
            CyECommandType.Stop
        };

        /// <summary>
        /// Commands hidden while connected. Connect and Stop also appear in the disabled list for
        /// this state.
        /// </summary>
        private readonly List<CyECommandType> m_connectedStateInvisibleCommands = new List<CyECommandType>()
        {
            CyECommandType.Connect,
            CyECommandType.Stop
        };

        /// <summary>
        /// Commands disabled while disconnected. Everything that needs a live device (Start, Stop,
        /// ApplyToDevice) or an open link (Disconnect) is listed here.
        /// </summary>
        private readonly List<CyECommandType> m_disconnectedStateDisabledCommands = new List<CyECommandType>()
        {
            CyECommandType.Disconnect,
            CyECommandType.Start,
            CyECommandType.Stop,
            CyECommandType.ApplyToDevice
        };

        /// <summary>
        /// Commands hidden while disconnected.
        /// </summary>
        private readonly List<CyECommandType> m_disconnectedStateInvisibleCommands = new List<CyECommandType>()
        {
            CyECommandType.Disconnect,
            CyECommandType.Stop
        };

        /// <summary>
        /// Commands disabled while running. ProtocolConfiguration is disabled but stays visible,
        /// unlike Connect and Start.
        /// </summary>
        private readonly List<CyECommandType> m_runningStateDisabledCommands = new List<CyECommandType>()
        {
            CyECommandType.Connect,
            CyECommandType.Start,
            CyECommandType.ProtocolConfiguration
        };

        /// <summary>
        /// Commands hidden while running.
        /// </summary>
        private readonly List<CyECommandType> m_runningStateInvisibleCommands = new List<CyECommandType>()
        {
            CyECommandType.Connect,
            CyECommandType.Start
        };

        /// <summary>
        /// Sets up the form in an order where each step reads state that an earlier step made.
        /// Reordering the Initialize calls can make a later step read empty or unset fields.
        /// </summary>
        public CyMainForm(ICyTunerCommApi_v2 comm, CyTunerParameters initialParameters, 
            CyPreferences preferences, CyTunerAuto automation)
        {
            InitializeComponent();

            m_initialParameters = initialParameters;
            // Must run before the next three lines, because they read the RegRam of
            // m_dutParameters, m_chartParams and m_parameters.
            InitializeParameters(initialParameters);
            m_dutRegRam = m_dutParameters.RegRam;
            m_chartRegRam = m_chartParams.RegRam;
            // The automation hook GetRegValue looks up registers in this map, so automation reads
            // the current working parameters.
            m_currentRegRam = m_parameters.RegRam;
            m_preferences = preferences;
            m_automation = automation;

            // initialize the commands - do it late because pages adds its commands
            // before the active page is set
            m_cmds = new CyCommandManager();

            m_guiUpdateTimer = new System.Windows.Forms.Timer();
            m_statusBarUpdateTimer = new System.Windows.Forms.Timer();
            m_propertyGridUpdateTimer = new System.Windows.Forms.Timer();

            m_checkedWidgets = new List<CyWidget>();
            m_checkedSensors = new List<CySensor>();

            m_cmdButtons = new Dictionary<CyCommand, IList<ToolStripButton>>();
            m_cmdMenuItems = new Dictionary<CyCommand, IList<ToolStripMenuItem>>();

            // The DeviceUpdated handler is attached to these parameters before they are handed to
            // CyCommunication, so updates raised through the communication object reach
            // OnDeviceUpdated.
            var param = m_parameters.GetInitialParams();

            param.DeviceUpdated += (sender, e) => OnDeviceUpdated(e);
            // do it late so it doesn't update the device when it would be bad
            // e.g. pulling register map data
            m_communication = new CyCommunication(new CyTunerCommunicationApi(comm), param);

            // A heat map needs both touchpads of that sensing type and device support for the
            // feature. For example, CSD touchpads without CsdHeatMap support give false here.
            m_hasCsdHeatMap = m_parameters.Widgets.HasCsdTouchpads && m_parameters.IsFeatureSupported(CyEFeature.CsdHeatMap);
            m_hasCsxHeatMap = m_parameters.Widgets.HasCsxTouchpads && m_parameters.IsFeatureSupported(CyEFeature.CsxHeatMap);
            // These flags must be set before InitializeTouchpadViewControls and
            // InitializeWidgetControls. CreateWidgetControl reads m_hasHeatMap, and
            // InitializeWidgetControls reads m_hasCsxHeatMap to decide whether CSX touchpads get a
            // frame at all.
            m_hasHeatMap = m_hasCsdHeatMap || m_hasCsxHeatMap;

            InitializeCommands();
            InitializeCommunication(comm);
            // Must precede InitializeWidgetControls: CreateWidgetControl binds heat-map touchpad
            // frames to the charts of m_touchpadViewControlList, which is built here.
            InitializeTouchpadViewControls();
            InitializeWidgetControls();          
            InitializePropertyGrid();
            InitializeTimers();
            InitializeCharts();
            InitializeWidgetViewSplitContainer();
            InitializeGraphSplitContainer();
            InitializeSnrViewControl();
            InitializeTabStripPages();
            InitializeWidgetExplorer();
            InitializeCheckedComboBox();

            // Runs after InitializeCommands so the command set exists before state-based enabling
            // is applied.
            UpdateCommandsForStates();
            
            UpdateOptionsPreferences(m_preferences.Options);

            // Menus and buttons are wired after the commands and their states exist.
            WireMenus();
            WireButtons();

            // Timer handlers are attached only after every view exists, so a tick never finds an
            // uninitialised control.
            m_guiUpdateTimer.Tick += new EventHandler(UpdateGuiTick);
            m_statusBarUpdateTimer.Tick += new EventHandler(UpdateStatusBarTick);
            m_propertyGridUpdateTimer.Tick += new EventHandler(UpdatePropertyGridTick);
            m_numSamples.TextChanged += new System.EventHandler(this.m_numSamples_TextChanged);
            m_barChart.LinePositionChanged += ThresholdLinePositionChanged;
            m_snsSignalChart.LinePositionChanged += ThresholdLinePositionChanged;
            m_communication.SyncReadError += m_communication_SyncReadError;
            // Read failures and general communication failures are reported through separate
            // handlers.
            m_communication.CommunicationError += m_communication_CommunicationError;

            // Re-Layout charts handler
            m_snsDataChart.Chart.GetAxesChartRect 
                += new GetAxesChartRectEventHandler(this.Chart_GetAxesChartRect);
            // The four sensor and position charts share one axes-rectangle handler so their plot
            // areas are laid out the same way.
            m_snsSignalChart.Chart.GetAxesChartRect
                += new GetAxesChartRectEventHandler(this.Chart_GetAxesChartRect);
            m_snsStatusChart.Chart.GetAxesChartRect
                += new GetAxesChartRectEventHandler(this.Chart_GetAxesChartRect);
            m_positionChart.Chart.GetAxesChartRect
                += new GetAxesChartRectEventHandler(this.Chart_GetAxesChartRect);

            // The data and position charts share one checkbox handler.
            m_snsDataChart.CheckBoxChecked += Chart_CheckBoxChecked;
            m_positionChart.CheckBoxChecked += Chart_CheckBoxChecked;
        }

        /// <summary>
        /// True only when the project has CSD widgets and SmartSense auto-tuning is on; both
        /// conditions must hold.
        /// </summary>
        private bool IsPropertyGridUpdateNeeded
        {
            get
            {
                return m_parameters.Settings.HasCsdWidgets
                    && m_parameters.Settings.IsSmartSenseAutoEnabled;
            }
        }

        #region TreeViewEventHandler

        /// <summary>
        /// Shows the properties of the selected tree nodes in the property grid and mirrors the
        /// selection onto the widget drawings, touchpad heat maps and SNR view. Level 0 nodes are
        /// widgets and level 1 nodes are sensors.
        /// </summary>
        private void m_treeWidgetExplorer_AfterSelect(object sender, TreeViewEventArgs e)
        {
            List<TreeNode> treeNodes = m_treeWidgetExplorer.TreeView.SelectedNodes;
            // With nothing selected, the first root node is selected instead and the handler
            // returns without touching the grid.
            if (treeNodes == null)
            {
                if (m_treeWidgetExplorer.TreeView.Nodes.Count > 0)
                {
                    m_treeWidgetExplorer.TreeView.SelectedNode = m_treeWidgetExplorer.TreeView.Nodes[0];
                }
                return;
            }

            if (m_treeWidgetExplorer.TreeView.SelectedLevel == 0)
            {
                // One slot per selected node. A node whose Tag is not a CyWidget leaves a null
                // slot in the array given to the grid.
                CyWidgetProperties[] properties = new CyWidgetProperties[treeNodes.Count];
                for (int i = 0; i < treeNodes.Count; i++)
                {
                    CyWidget w = treeNodes[i].Tag as CyWidget;
                    if (w != null)
                    {
                        properties[i] = w.Properties;
                    }
                }
                m_propertyGrid.SelectedObjects = properties;
                m_lblSelectedItemType.Text = TunerResources.SelectedWidgetLabel;
            }
            else if (m_treeWidgetExplorer.TreeView.SelectedLevel == 1)
            {
                // Same pattern for sensor nodes. A multi-selection shows all sensors' properties
                // together in the grid.
                CySensorProperties[] properties = new CySensorProperties[treeNodes.Count];
                for (int j = 0; j < treeNodes.Count; j++)
                {
                    CySensor s = treeNodes[j].Tag as CySensor;
                    if (s != null)
                    {
                        properties[j] = s.Properties;
                    }
                }
                m_propertyGrid.SelectedObjects = properties;
                m_lblSelectedItemType.Text = TunerResources.SelectedSensorLabel;
            }

            // If the tree view node is selected by keyboard or mouse, deselect all highlighted sensors.
            if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
            {
                // Only user-driven selection clears the drawing highlights. Selection pushed from
                // a widget drawing through SensorSelected therefore keeps the highlight the user
                // just clicked.
                foreach (CyWidgetFrameControl control in m_frameControls)
                {
                    control.WidgetControl.DeselectAllSensors();
                    if (control.WidgetControl.Widget.IsCsxMatrixButtons)
                    {
                        control.TouchField.SelectCsxMatrixButtonNode(null);
                    }
                }
            }

            // With exactly one node, the tag is kept as either the selected widget or the selected
            // sensor, and the other one becomes null. With several nodes, both fields keep their
            // previous values, and that old sensor is passed to the SNR view below.
            if (treeNodes.Count == 1)
            {
                // Change the style of the corresponding sensor.
                object o = e.Node.Tag;
                m_selectedWidget = o as CyWidget;
                m_selectedSensor = o as CySensor;
                if (m_selectedSensor != null)
                {
                    foreach (CyWidgetFrameControl control in m_frameControls)
                    {
                        foreach (CySensorControl widgetSensor in control.WidgetControl.Segments)
                        {

                            if (widgetSensor.Sensor == m_selectedSensor)
                            {
                                // The TreeView action tells SensorSelected not to push the
                                // selection back into the tree, which would loop.
                                SensorSelected(widgetSensor,
                                    new CySensorEventArgs(m_selectedSensor, CyESensorSelectAction.TreeView));
                            }
                        }

                        if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
                        {
                            foreach (CySensor sensor in control.WidgetControl.Widget.Sensors)
                            {
                                if (sensor == m_selectedSensor)
                                {
                                    // CSX matrix buttons highlight through their touch field node,
                                    // and heat-map touchpads highlight the cell in each touchpad
                                    // view that owns the sensor.
                                    if (control.WidgetControl.Widget.IsCsxMatrixButtons)
                                    {
                                        control.TouchField.SelectCsxMatrixButtonNode(sensor as CyCsxSensor);
                                    }
                                    else if (m_hasHeatMap && control.WidgetControl.Widget.IsTouchpad)
                                    {
                                        foreach (CyTouchpadViewControl touchpadControl in m_touchpadViewControlList)
                                        {
                                            if (touchpadControl.TouchpadWidget.Sensors.Contains(m_selectedSensor))
                                            {
                                                touchpadControl.SelectTouchpadSensor(m_selectedSensor);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The name label shows the widget name for a widget node and the sensor name for a
                // sensor node; with several nodes it shows the "multiple" text.
                if (m_selectedWidget != null)
                {
                    m_lblSelectedItemName.Text = m_selectedWidget.Name;
                }
                else if(m_selectedSensor != null)
                {
                    m_lblSelectedItemName.Text = m_selectedSensor.Name;
                }
            }
            else
            {
                m_lblSelectedItemName.Text = TunerResources.MultipleLabel;
            }

            m_snrView.UpdateSelectedSensor(m_selectedSensor);
        }

        /// <summary>
        /// Applies a check or uncheck in the tree. It shows or hides the widget frame, rebuilds the
        /// checked widget and sensor lists, restores the matching heat-map tabs, and updates chart
        /// series visibility for the node that changed.
        /// </summary>
        public void m_treeWidgetExplorer_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Frames are matched to the node by widget reference, so every frame of a widget
            // follows its node. Matrix buttons have one frame per sensor.
            foreach(CyWidgetFrameControl frameControl in m_frameControls)
            {
                if(frameControl.WidgetControl.Widget == e.Node.Tag)
                {
                    m_widgetViewPanel.SetVisibility(frameControl, e.Node.Checked);
                }
            }

            // Get list of checked widgets in the tree view.            
            m_checkedWidgets.Clear();
            // Rebuilt from scratch from the root nodes on every check event, so the list always
            // reflects the whole tree rather than only the node that changed.
            foreach (TreeNode node in m_treeWidgetExplorer.TreeView.Nodes)
            {
                if (node.Checked)
                {
                    CyWidget widget = node.Tag as CyWidget;
                    m_checkedWidgets.Add(widget);
                }
            }

            // Update heat maps with checked nodes
            if (m_hasHeatMap)
            {
                // All touchpad pages are removed first, then only those whose widget name matches
                // a checked widget are added back. Pages therefore come back in
                // m_touchpadViewControlList order, not in the order they were checked.
                foreach (TabStripPage page in m_touchpadViewPages)
                {
                    m_tabs.Controls.Remove(page);
                }
                for (int i = 0; i < m_touchpadViewControlList.Count; i++)
                {
                    for (int j = 0; j < m_checkedWidgets.Count; j++)
                    {
                        if (m_touchpadViewControlList[i].TouchpadWidget.Name == m_checkedWidgets[j].Name)
                        {
                            TabStripPage page = m_touchpadViewControlList[i].Parent as TabStripPage;
                            if (page != null) 
                            {
                                m_tabs.Controls.Add(page);
                            }
                        }
                    }
                }
            }
           
            // Get list of checked sensors in the tree view.
            m_checkedSensors.Clear();
            // Sensor nodes are the children of root nodes. Their tags are collected without a type
            // check, so a non-sensor tag adds null.
            foreach (TreeNode node in m_treeWidgetExplorer.TreeView.Nodes)
            {
                foreach (TreeNode node2 in node.Nodes)
                {
                    if (node2.Checked)
                    {
                        m_checkedSensors.Add(node2.Tag as CySensor);
                    }
                }
            }

            // Update the charts with checked nodes (see RefreshCharts()).
            CySensor sensor = e.Node.Tag as CySensor;
            // Only a sensor node changes the sensor charts. The bar chart gets its first series on
            // demand before the graph pane is rebuilt from the checked sensors.
            if (sensor != null)
            {
                // Update CheckBoxVisibility
                if (m_barChart.SeriesCount == 0)
                {
                    m_barChart.AddSeries();
                }

                UpdateGraphPane(m_checkedSensors);

                if (e.Node.Checked)
                {
                    // On check, the data chart's raw-count and baseline series go through Update
                    // methods instead of being forced visible, while the signal and status series
                    // are set visible directly.
                    m_snsDataChart.UpdateRawCountsSeriesVisibility(sensor.Name);
                    m_snsDataChart.UpdateBaselineSeriesVisibility(sensor.Name);

                    m_snsSignalChart.SetSeriesVisibility(sensor.Name, true);

                    m_snsStatusChart.SetSeriesVisibility(sensor.Name, true);
                }
                else
                {
                    // On uncheck, every series of that sensor is hidden in all three charts.
                    m_snsDataChart.SetRawCountsSeriesVisibility(sensor.Name, false);
                    m_snsDataChart.SetBaselineSeriesVisibility(sensor.Name, false);

                    m_snsSignalChart.SetSeriesVisibility(sensor.Name, false);

                    m_snsStatusChart.SetSeriesVisibility(sensor.Name, false);
                }

                // Update sensors that are selectable in the SensorSettings Chart
                UpdateSnsDataChartSensors();

                // update dependecy between m_sdChk and m_daltedorSnsSettingsChart
                UpdateSnsDataChartCheckBoxVisibility();
            }

            CyWidget widget2 = e.Node.Tag as CyWidget;
            if (widget2 != null)
            {
                // Only widgets that report a position affect the position chart. A CSD touchpad
                // has X and Y series; any other positioned widget shows X only and keeps Y hidden.
                if (widget2.HasPosition)
                {
                    if (e.Node.Checked)
                    {
                        if (widget2.IsCsdTouchpad)
                        {
                            m_positionChart.UpdateXPosSeriesVisibility(widget2.Name);
                            m_positionChart.UpdateYPosSeriesVisibility(widget2.Name);
                        }
                        else
                        {
                            m_positionChart.SetXPosSeriesVisibility(widget2.Name, true);
                            m_positionChart.SetYPosSeriesVisibility(widget2.Name, false);
                        }
                    }
                    else
                    {
                        m_positionChart.SetXPosSeriesVisibility(widget2.Name, false);
                        m_positionChart.SetYPosSeriesVisibility(widget2.Name, false);
                    }
                    // Update positions that are selectable in positionChart
                    UpdatePositionChartWidgets();

                    // update dependecy between m_pdChk and m_pdcPositionChart
                    UpdatePositionChartCheckBoxVisibility();
                }
            }

            // Refresh shown information.
            RefreshCharts();
        }

        /// <summary>
        /// Redraws the position, sensor data, signal and status charts.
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
        /// Compares by name, not by reference, so a different CySensor object with the same name
        /// counts as checked.
        /// </summary>
        private bool IsSensorChecked(CySensor sensor)
        {
            return m_checkedSensors.Find(listSensor => listSensor.Name == sensor.Name) != null;
        }

        /// <summary>
        /// Like IsSensorChecked, matches checked widgets by name.
        /// </summary>
        private bool IsWidgetChecked(CyWidget widget)
        {
            return m_checkedWidgets.Find(listWidget => listWidget.Name == widget.Name) != null;
        }

        #endregion TreeViewEventHandler

        #region PropertyGridEventHanlder

        /// <summary>
        /// Reacts to a property grid edit of a widget. A finger capacitance change recomputes it
        /// through m_selectedWidget, which AfterSelect set. A threshold property moves the matching
        /// threshold line in the bar and signal charts.
        /// </summary>
        void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            CyWidget w = m_treeWidgetExplorer.TreeView.SelectedNode.Tag as CyWidget;
            if (w != null)
            {
                var property = CyPropertyIdAttribute.GetPropertyId(e.ChangedItem.PropertyDescriptor);
                if (property == CyEPropertyId.FingerCap)
                {
                    m_selectedWidget.Properties.UpdateFingerCap();
                }

                // The threshold line type is found from the edited property's label. Labels that
                // name no threshold give None and move no chart line.
                CyEThresholdLineType thresholdType = CyEnumUtils.GetThresholdTypeByName(e.ChangedItem.Label);
                if (thresholdType != CyEThresholdLineType.None)
                {
                    // The edited value is cast to int, so threshold properties are expected to
                    // hold integer values.
                    m_barChart.SetThresholdValue(w.Name, thresholdType, (int)e.ChangedItem.Value);
                    m_snsSignalChart.SetThresholdValue(w.Name, thresholdType, (int)e.ChangedItem.Value);
                }
            }

            // Runs for every edit, including edits of sensor properties when no widget node is
            // selected.
            UpdateGuiDirtyState();
        }

        #endregion

        #region ContextMenuEventHandler

        /// <summary>
        /// Matches the widget context menu items to the widget type under the cursor. Matrix
        /// buttons cancel the menu. Rotation is offered only for radial sliders, a plain flip for
        /// radial and linear sliders, and row/column flips only for 2D controls.
        /// </summary>
        void ContextMenuOpening(object sender, CancelEventArgs e)
        {
            var control = m_context_menu.SourceControl as CyWidgetFrameControl;
            var type = control.WidgetControl.WidgetType;
            if( type == CyEWidgetType.MatrixButtons )
            {
                e.Cancel = true;
            }
            var menuRot = (type == CyEWidgetType.RadialSlider);
            // A radial slider gets both the rotate items and the flip item; a linear slider gets
            // the flip item only.
            var menuFlip = (menuRot||type== CyEWidgetType.LinearSlider);

            m_rotate_clockwise.Visible = menuRot;
            m_rotate_counter_clockwise.Visible = menuRot;
            m_flip_sensors.Visible = menuFlip;

            var control2D = (control.WidgetControl is Cy2DControl);
            m_flip_columns_sensors.Visible = control2D;
            m_flip_rows_sensors.Visible = control2D;
            m_flip_column_row_sensors.Visible = control2D;
        }

        /// <summary>
        /// Carries out the clicked context menu item on the widget frame that opened the menu. Zoom
        /// steps by 0.1 either way, and every branch ends by repainting the frame.
        /// </summary>
        void ContextMenuClicked(object sender, EventArgs e)
        {
            var control = m_context_menu.SourceControl as CyWidgetFrameControl;

            if (sender == m_zoom_in)
            {
                m_zoom_in.Enabled = control.Zoom(+0.1f);
                m_zoom_in.Enabled = true;
            }
            else if (sender == m_zoom_out)
            {
                m_zoom_out.Enabled = control.Zoom(-0.1f);
                m_zoom_out.Enabled = true;
            }

            if (control.WidgetControl is Cy2DControl)
            {
                // FlipPart(true, false) flips the columns and FlipPart(false, false) flips the
                // rows; MakeFlipXY flips both axes.
                if (sender == m_flip_columns_sensors)
                {
                    (control.WidgetControl as Cy2DControl).FlipPart(true, false);
                }
                else if (sender == m_flip_rows_sensors)
                {
                    (control.WidgetControl as Cy2DControl).FlipPart(false, false);
                }
                else if (sender == m_flip_column_row_sensors)
                {
                    (control.WidgetControl as Cy2DControl).MakeFlipXY();

                }
                // We need to change region due to output text rotation so call it here
                control.SetRegion();
            }
            else
            {
                // Rotation adds a quarter turn, +90 for clockwise and -90 for counter-clockwise,
                // to the widget's current angle.
                if (sender == m_rotate_clockwise)
                {
                    control.WidgetControl.RotateWidgetAddToAngle(90);
                }
                else if (sender == m_rotate_counter_clockwise)
                {
                    control.WidgetControl.RotateWidgetAddToAngle(-90);
                }
                else if (sender == m_flip_sensors)
                {
                    control.WidgetControl.Flip(false);
                }
                // The frame region is recomputed after any change, because a rotated or flipped
                // drawing may need a different outline.
                control.SetRegion();
            }

            // Forces a repaint so the new zoom, rotation or flip is drawn.
            control.Invalidate();
        }

        #endregion

        #region WidgetControl

        // Sent by single sensor controls (CySensorControl) and widget controls (CyWidgetFrameControl).
        private void SensorSelected(object sender, CySensorEventArgs e)
        {
            // A second event from a sensor control that is already selected returns early.
            CySensorControl sensorControl = sender as CySensorControl;
            if (sensorControl != null && sensorControl.IsSensorSelected)
            {
				// ignore double-triggering to avoid restoring non-mouse widget selection 
                return;
            }
            foreach (CyWidgetFrameControl control in m_frameControls)
            {
                // Every other sensor highlight in every frame is cleared. Passing the sender keeps
                // its own highlight, which is then set below only if the sensor can be selected.
                control.WidgetControl.DeselectAllSensors(sensorControl);
            }
            if (sensorControl != null && sensorControl.IsSelectable)
            {
                sensorControl.IsSensorSelected = true;
            }
            
            // Change selection depending on sensor control action.
            if (e.Action == CyESensorSelectAction.WidgetControl)
            {
                foreach (TreeNode node in m_treeWidgetExplorer.TreeView.Nodes)
                {
                    foreach (TreeNode node2 in node.Nodes)
                    {
                        if (node2.Tag == e.Sensor)
                        {
                            m_treeWidgetExplorer.TreeView.SelectedNode = node2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one frame per widget, except that matrix buttons get one frame per sensor and
        /// CSX touchpads get a frame only when a CSX heat map exists. Then it attaches the context
        /// menu handlers to every menu item.
        /// </summary>
        private void InitializeWidgetControls()
        {
            m_frameControls = new List<CyWidgetFrameControl>();
            CyWidgetFrameControl widgetFrame;

            foreach (var w in m_parameters.Widgets)
            {
                widgetFrame = null;
                if (w.Type == CyEWidgetType.MatrixButtons)
                {
                    foreach (CySensor s in w.Sensors)
                    {
                        widgetFrame = CreateWidgetControl(w, s);
                        m_frameControls.Add(widgetFrame);
                    }
                }
                else
                {
                    if (!w.IsCsxTouchpad || m_hasCsxHeatMap)
                    {
                        widgetFrame = CreateWidgetControl(w, null);
                        m_frameControls.Add(widgetFrame);
                    }
                    
                }
                
            }

            // Attached once here, not per frame, because all frames share the same context menu.
            m_context_menu.Opening += new CancelEventHandler(ContextMenuOpening);
            foreach(ToolStripItem item in m_context_menu.Items)
            {
                item.Click += new EventHandler(ContextMenuClicked);
            }
            
        }

        /// <summary>
        /// Builds a frame for a widget, or for one sensor of a matrix-button widget. Heat-map
        /// touchpads instead reuse the chart of their touchpad view control.
        /// </summary>
        private CyWidgetFrameControl CreateWidgetControl(CyWidget widget, CySensor sensor)
        {
            CyWidgetFrameControl widgetFrame = null;
            if (m_hasHeatMap && widget.IsTouchpad)
            {
                foreach (CyTouchpadViewControl control in m_touchpadViewControlList)
                {
                    if (widget == control.TouchpadWidget)
                    {
                        // The frame for a heat-map touchpad is drawn on the chart of the touchpad
                        // view whose widget is the same object.
                        widgetFrame = new CyWidgetFrameControl(widget, (CySensor)null, control.Chart);
                    }
                }
            }
            else
            {
                // Create the widget control
                widgetFrame = (sensor == null)
                    ? new CyWidgetFrameControl(widget)
                    : new CyWidgetFrameControl(widget, sensor.Name, sensor);
            }

            // register sensor and matrix buttons selection events
            foreach (CySensorControl s in widgetFrame.WidgetControl.Segments)
            {
                // CSX matrix-button selection arrives from the touch field; any other widget
                // raises it from each sensor control.
                if (widget.IsCsxMatrixButtons)
                {
                    widgetFrame.TouchField.MatrixButtonCsxNodeSelected += new EventHandler<CySensorEventArgs>(SensorSelected);
                }
                else
                {
                    s.SensorSelected += new EventHandler<CySensorEventArgs>(SensorSelected);

                }
            }
            // Every frame shares one context menu, which reads its SourceControl to find the frame
            // it acts on.
            widgetFrame.ContextMenuStrip = m_context_menu;

            return widgetFrame;
        }

        /// <summary>
        /// Resets the position of the widget control hence the widget.
        /// </summary>
        private void ResetWidgetControls()
        {
            // Only frames of checked widgets are reset. Each has its touched flags cleared before
            // UpdateState(false) redraws it as untouched.
            for (int i = 0; i < m_frameControls.Count; i++)
            {
                if (m_checkedWidgets.Contains(m_frameControls[i].WidgetControl.Widget))
                {
                    m_frameControls[i].WidgetControl.ResetPosition();
                    for (int j = 0; j < m_frameControls[i].WidgetControl.Widget.Sensors.Count; j++)
                    {
                        m_frameControls[i].WidgetControl.Widget.Sensors[j].IsTouched = false;
                    }
                    m_frameControls[i].WidgetControl.UpdateState(false);
                }
            }
        }

        #endregion

        // automation macros paths
        NorleNo.CyAutomation.CyAutoErr GetRegValue(string regName, ref string value)
        {
            CyRegItem item = (m_currentRegRam as CyRegGroup).FindRegItemByName(regName);
            if (item is CyRegister)
            {
                value = (item as CyRegister).Value.ToString();
                return CyAutoErr.Ok;
            }
            return new CyAutoErr("Cannot find register {0}", regName);
        }
    }
}
