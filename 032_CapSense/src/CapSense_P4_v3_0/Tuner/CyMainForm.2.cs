/*
 * Sets up the tuner form's parameter copies, charts, tab pages, widget tree, threshold picker and
 * port list, and answers automation commands. UpdateCommandsForStates turns commands on or off and
 * shows or hides them from the connection and run state, then from the two dirty flags. An
 * automation request enters through ProcessAutoCmd(sender, e), is moved onto the UI thread, and is
 * sent by its id to an Auto* helper that returns a CyAutoErr and may put a reply in cmd.Value. The
 * helpers share m_parameters, m_currentRegRam, m_communication and the widget explorer tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using Steema.TeeChart.Styles;
using CapSense_P4_v3_0.RegisterMap;
using ActiproSoftware.UIStudio.TabStrip;
using CapSense_P4_v3_0.Tuner.Controls;
using CapSense_P4_v3_0.Tuner.Controls.Charts;
using CapSense_P4_v3_0.Tuner.CmdController;
using CapSense_P4_v3_0.Tuner.Utils;
using CapSense_P4_v3_0.Tuner.Utils.DataStructures;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Tuner;
using NorleNo.CyAutomation;
using System.Threading;

namespace CapSense_P4_v3_0.Tuner
{
    public partial class CyMainForm : Form
    {
        /// <summary>
        /// Sets the enabled and visible state of every CyECommandType in passes. When connected,
        /// the connected-state lists are applied first. When also running, the running-state lists
        /// are applied over them. When disconnected, the disconnected-state lists are used.
        /// ApplyToProject and ApplyToDevice are set last.
        /// </summary>
        private void UpdateCommandsForStates()
        {
            if (m_communication.IsConnected)
            {
                foreach (CyECommandType command in Enum.GetValues(typeof(CyECommandType)))
                {
                    if (m_connectedStateDisabledCommands.Contains(command))
                    {
                        DisableCommand(command);
                    }
                    else
                    {
                        EnableCommand(command);
                    }
                    if (m_connectedStateInvisibleCommands.Contains(command))
                    {
                        HideCommand(command);
                    }
                    else
                    {
                        ShowCommand(command);
                    }
                }
                // This pass covers every command again, so a command missing from the running
                // lists ends up enabled and shown even if the connected lists disabled or hid it.
                if (m_communication.IsRunning)
                {
                    foreach (CyECommandType command in Enum.GetValues(typeof(CyECommandType)))
                    {
                        if (m_runningStateDisabledCommands.Contains(command))
                        {
                            DisableCommand(command);
                        }
                        else
                        {
                            EnableCommand(command);
                        }
                        if (m_runningStateInvisibleCommands.Contains(command))
                        {
                            HideCommand(command);
                        }
                        else
                        {
                            ShowCommand(command);
                        }
                    }
                }
            }
            else
            {
                foreach (CyECommandType command in Enum.GetValues(typeof(CyECommandType)))
                {
                    if (m_disconnectedStateDisabledCommands.Contains(command))
                    {
                        DisableCommand(command);
                    }
                    else
                    {
                        EnableCommand(command);
                    }
                    if (m_disconnectedStateInvisibleCommands.Contains(command))
                    {
                        HideCommand(command);
                    }
                    else
                    {
                        ShowCommand(command);
                    }
                }
            }
            // These checks run after the state loops, so the dirty flags decide these two commands
            // whatever the lists say. ApplyToDevice also needs a live connection.
            if (m_parametersDirty)
            {
                EnableCommand(CyECommandType.ApplyToProject);
            }
            else
            {
                DisableCommand(CyECommandType.ApplyToProject);
            }
            if (m_communication.IsConnected && m_dutParametersDirty)
            {
                EnableCommand(CyECommandType.ApplyToDevice);
            }
            else
            {
                DisableCommand(CyECommandType.ApplyToDevice);
            }
        }

        /// <summary>
        /// m_parameters, m_chartParams and m_dutParameters each get their own GetInitialParams
        /// call. SetDutParametersAsDefault must come after m_dutParameters is set, because it reads
        /// it. SetInitialParametersAsSavedValues reads the field m_initialParameters, not this
        /// argument.
        /// </summary>
        private void InitializeParameters(CyTunerParameters initialParameters)
        {
            m_parameters = initialParameters.GetInitialParams();
            m_chartParams = initialParameters.GetInitialParams();
            m_dutParameters = initialParameters.GetInitialParams();
            SetDutParametersAsDefault();
            SetInitialParametersAsSavedValues();
        }

        /// <summary>
        /// Pairs items by index. m_initialParameters must have at least as many widgets and sensors
        /// as m_parameters, or the indexer throws.
        /// </summary>
        private void SetInitialParametersAsSavedValues()
        {
            for (int widgetIndex = 0; widgetIndex < m_parameters.Widgets.Count; widgetIndex++)
                m_parameters.Widgets[widgetIndex].Properties.SavedValues = m_initialParameters.Widgets[widgetIndex].Properties;
            for (int sensorIndex = 0; sensorIndex < m_parameters.Sensors.Count; sensorIndex++)
                m_parameters.Sensors[sensorIndex].Properties.SavedValues = m_initialParameters.Sensors[sensorIndex].Properties;
        }

        /// <summary>
        /// Makes the values loaded at start-up the defaults for each widget and sensor, matched by
        /// index. m_dutParameters needs at least as many items as m_parameters.
        /// </summary>
        private void SetDutParametersAsDefault()
        {
            for (int widgetIndex = 0; widgetIndex < m_parameters.Widgets.Count; widgetIndex++)
                m_parameters.Widgets[widgetIndex].Properties.DefaultValues = m_dutParameters.Widgets[widgetIndex].Properties;
            for (int sensorIndex = 0; sensorIndex < m_parameters.Sensors.Count; sensorIndex++)
                m_parameters.Sensors[sensorIndex].Properties.DefaultValues = m_dutParameters.Sensors[sensorIndex].Properties;
        }

        private void InitializeCommunication(ICyTunerCommApi_v2 comm)
        {
            // Puts reading into synchronous mode.
            SetSyncRead(true);
        }

        private void InitializePropertyGrid()
        {
            m_propertyGrid.Site = new CyPropertySite();
        }

        private void InitializeTimers()
        {
            // With millisecond intervals this gives 25 GUI refreshes per second, and one status
            // bar and property grid refresh per second.
            m_guiUpdateTimer.Interval = 40;
            m_statusBarUpdateTimer.Interval = 1000;
            m_propertyGridUpdateTimer.Interval = 1000;
        }

        /// <summary>
        /// Gives every chart empty series and threshold collections before any series is added. The
        /// data, signal and status charts get one series per sensor. The position chart gets series
        /// only for centroid widgets that are not CSX touchpads, with Is2D passed through.
        /// </summary>
        private void InitializeCharts()
        {
            m_snsDataChart.VisibleSensors = new List<string>();
            m_barChart.SeriesDicts = new List<Dictionary<string, FastLine>>();
            m_snsDataChart.SeriesDicts = new List<Dictionary<string, FastLine>>();
            m_snsSignalChart.SeriesDicts = new List<Dictionary<string, FastLine>>();
            m_snsStatusChart.SeriesDicts = new List<Dictionary<string, FastLine>>();
            m_barChart.ThresholdLines = new Dictionary<string, CyThresholdChart.CyColorLineData>();
            m_snsSignalChart.ThresholdLines = new Dictionary<string, CyThresholdChart.CyColorLineData>();
            m_barChart.Chart.Header.Font.Color = SystemColors.WindowText;
            m_barChart.Chart.Header.Text = TunerResources.BarChartHeaderText;
            m_barChart.Chart.Header.Visible = true;            
            m_positionChart.VisibleWidgets = new List<string>();
            m_positionChart.SeriesDicts = new List<Dictionary<string, FastLine>>();

            foreach (CySensor sensor in m_parameters.Sensors)
            {
                m_snsDataChart.AddSeries(sensor.Name);
                m_snsSignalChart.AddSeries(sensor.Name);
                m_snsStatusChart.AddSeries(sensor.Name);
            }

            foreach (CyWidget widget in m_parameters.Widgets)
            {
                if (widget.IsCentroid && !widget.IsCsxTouchpad)
                {
                    m_positionChart.AddSeries(widget.Name, widget.Is2D);
                }
            }
            // The text box and the chart point limit get the same 500, so the shown sample count
            // matches the real one.
            m_numSamples.Text = "500";
            UpdateChartsMaxPointsValue(500);
        }

        private void InitializeWidgetViewSplitContainer()
        {
            // Puts the widget view panel in the left pane and the bar chart in the right pane of a
            // docked splitter on the widget view page.
            m_widgetViewPanel = new CyWidgetViewPanel(m_frameControls, false);
            m_widgetViewPanel.Dock = DockStyle.Fill;
            m_split_container = new SplitContainer();
            m_split_container.Panel1.Controls.Add(m_widgetViewPanel);
            m_split_container.Panel2.Controls.Add(m_barChart);
            // SplitterDistance is in pixels, measured from the left edge of the container.
            m_split_container.SplitterDistance = 55;
            m_split_container.BorderStyle = BorderStyle.FixedSingle;
            m_split_container.Dock = DockStyle.Fill;
            m_widgetViewPage.Controls.Add(m_split_container);
        }

        /// <summary>
        /// Puts the four sensor charts into one container on the graph page.
        /// </summary>
        private void InitializeGraphSplitContainer()
        {
            CySplitContainer split_container = new CySplitContainer();
            split_container.Panel1Control = m_snsDataChart;
            split_container.Panel2Control = m_snsSignalChart;
            split_container.Panel3Control = m_snsStatusChart;
            split_container.Panel4Control = m_positionChart;
            split_container.Dock = DockStyle.Fill;
            split_container.BorderStyle = BorderStyle.FixedSingle;
            m_graphViewPage.Controls.Add(split_container);
            // The position chart pane starts collapsed when no widget reports HasPosition.
            split_container.IsPanel4Collapsed = m_parameters.Widgets.Find(widget => widget.HasPosition) == null;
            // Resizing or clicking a panel button changes the chart areas, so all four charts are
            // invalidated and redraw at their new size.
            split_container.SizeChanged += (param0, param1) =>
            {
                m_snsDataChart.InvalidateChart();
                m_snsSignalChart.InvalidateChart();
                m_snsStatusChart.InvalidateChart();
                m_positionChart.InvalidateChart();
            };
            split_container.ButtonClick += (param0, param1) =>
            {
                m_snsDataChart.InvalidateChart();
                m_snsSignalChart.InvalidateChart();
                m_snsStatusChart.InvalidateChart();
                m_positionChart.InvalidateChart();
            };
        }

        private void InitializeSnrViewControl()
        {
            m_snrView = new CySnrViewControl();
            m_snrView.Dock = DockStyle.Fill;
            m_snrViewPage.Controls.Add(m_snrView);
            m_snrView.SnrTestStarted += m_snrView_SnrTestStarted;
            m_snrView.SnrTestFinished += m_snrView_SnrTestFinished;
            m_communication.Snr = m_snrView.Snr;
        }

        /// <summary>
        /// The two lists are always created, even when no heat map is used, so later loops over
        /// m_touchpadViewPages get an empty list instead of null. With m_hasCsxHeatMap set, each
        /// touchpad widget gets its own tab titled "&lt;name&gt; View". The tab holds a control set
        /// up for that widget, and its SensorSelected event goes to the shared handler.
        /// </summary>
        private void InitializeTouchpadViewControls()
        {
            m_touchpadViewControlList = new List<CyTouchpadViewControl>();
            m_touchpadViewPages = new List<TabStripPage>();

            if (m_hasCsxHeatMap)
            {
                // Charts and heat map controls for touchpads
                for (int widgetIndex = 0; widgetIndex < m_parameters.Widgets.Count; widgetIndex++)
                {
                    if (m_parameters.Widgets[widgetIndex].IsTouchpad)
                    {
                        // Create View Page
                        TabStripPage tabStripPage = new TabStripPage();
                        m_tabs.Controls.Add(tabStripPage);
                        m_touchpadViewPages.Add(tabStripPage);
                        tabStripPage.Text = m_parameters.Widgets[widgetIndex].Name + " View";

                        // Create Touchpad View Control
                        CyTouchpadViewControl touchpadViewControl = new CyTouchpadViewControl
                            (m_parameters.Widgets[widgetIndex].IsCsxTouchpad);
                        touchpadViewControl.Dock = DockStyle.Fill;
                        touchpadViewControl.Init(m_parameters.Widgets[widgetIndex]);
                        tabStripPage.Controls.Add(touchpadViewControl);
                        m_touchpadViewControlList.Add(touchpadViewControl);
                        touchpadViewControl.SensorSelected += SensorSelected;
                    }
                }
            }
        }

        /// <summary>
        /// Tags tell tabStripPage_VisibleChanged which kind of page it is handling. All touchpad
        /// pages share the TouchpadView tag. This must run after InitializeTouchpadViewControls,
        /// which creates m_touchpadViewPages and adds the touchpad pages to m_tabs, so they get
        /// both a tag and the handler.
        /// </summary>
        private void InitializeTabStripPages()
        {
            m_widgetViewPage.Tag = CyEGuiTabs.WidgetView;
            m_graphViewPage.Tag = CyEGuiTabs.GraphView;
            m_snrViewPage.Tag = CyEGuiTabs.SnrView;
            foreach (TabStripPage tabStripPage in m_touchpadViewPages)
            {
                tabStripPage.Tag = CyEGuiTabs.TouchpadView;
            }
            foreach (TabStripPage tabStripPage in m_tabs.Pages)
            {
                tabStripPage.VisibleChanged += tabStripPage_VisibleChanged;
            }
        }

        private void InitializeWidgetExplorer()
        {
            // Handlers are attached before the first node is selected. Setting SelectedNode raises
            // AfterSelect, so the first widget is shown through the normal selection path.
            CyTunerGuiHelper.FillWidgetExplorerTree(m_treeWidgetExplorer.TreeView, m_parameters.Widgets);
            m_treeWidgetExplorer.TreeView.AfterSelect += m_treeWidgetExplorer_AfterSelect;
            m_treeWidgetExplorer.TreeView.AfterCheck += m_treeWidgetExplorer_AfterCheck;

            if (m_treeWidgetExplorer.TreeView.Nodes.Count > 0)
                m_treeWidgetExplorer.TreeView.SelectedNode = m_treeWidgetExplorer.TreeView.Nodes[0];
            // Gives the explorer keyboard focus when the form opens.
            m_treeWidgetExplorer.Select();
        }

        /// <summary>
        /// Adds finger, noise and minus-hysteresis threshold items for each widget. CSD widgets are
        /// skipped when SmartSense auto tuning is on. For example, two CSD widgets and one CSX
        /// widget with auto tuning on give three items.
        /// </summary>
        private void InitializeCheckedComboBox()
        {
            foreach (CyWidget widget in m_parameters.Widgets)
            {
                if (!widget.IsCsd || !m_parameters.Settings.IsSmartSenseAutoEnabled)
                {
                    m_ccbox.Items.Add(new CyCheckedComboBoxItem(widget.Name,
                        CyEThresholdLineType.FingerThreshold));
                    m_ccbox.Items.Add(new CyCheckedComboBoxItem(widget.Name, CyEThresholdLineType.NoiseThreshold));
                    m_ccbox.Items.Add(new CyCheckedComboBoxItem(widget.Name, CyEThresholdLineType.MinusHysteresis));
                }
            }
            // With no items there is nothing to choose, so the box is disabled.
            m_ccbox.Enabled = m_ccbox.Items.Count > 0;
            m_ccbox.ItemCheck += m_ccbox_ItemCheck;
        }

        private void InitializePortComboBox()
        {
            // The first port is selected before the SelectedIndexChanged handler below is
            // attached, so this first selection does not call SelectPort.
            m_cbSelectPort.Items.AddRange(m_communication.GetPorts().ToArray());
            if (m_cbSelectPort.Items.Count > 0)
            {
                m_cbSelectPort.SelectedIndex = 0;
            }
            // Each time the list opens, the port list is rebuilt. Clear drops the selection, so
            // the earlier item is selected again if it is still listed (matched by Equals). If it
            // is gone, nothing stays selected.
            m_cbSelectPort.DropDown += (param0, param1) =>
            {
                object selectedCy = m_cbSelectPort.SelectedItem;
                m_cbSelectPort.Items.Clear();
                m_cbSelectPort.Items.AddRange(m_communication.GetPorts().ToArray());
                if (selectedCy != null && m_cbSelectPort.Items.Contains(selectedCy))
                {
                    // Tag holds the restored item only while the selection is put back, and is
                    // cleared right after.
                    m_cbSelectPort.Tag = selectedCy;
                    m_cbSelectPort.SelectedItem = selectedCy;
                    m_cbSelectPort.Tag = null;
                }
                CyComboBoxExtensions.AlignDropDownWidth(m_cbSelectPort);
            };

            // Passes the selected port's text to the communication layer unless Tag holds this
            // combo box.
            m_cbSelectPort.SelectedIndexChanged += (sender, e) =>
            {
                if (m_cbSelectPort.Tag != sender)
                {
                    m_communication.SelectPort(m_cbSelectPort.SelectedItem.ToString());
                }
            };
        }

        /// <summary>
        /// Received is set at once on the calling thread. BeginInvoke queues the work on the UI
        /// thread without waiting for it. The caller learns the result later through Status and
        /// Complete.
        /// </summary>
        private void ProcessAutoCmd(object sender, CyAutoCmdEventArgs e)
        {
            e.Received = true;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => ProcessAutoCmd(e)));
            }
            else
            {
                ProcessAutoCmd(e);
            }
        }

        private void ProcessAutoCmd(CyAutoCmdEventArgs e)
        {
            // Status is written before Complete, so anything that sees Complete set also finds the
            // status already filled in.
            e.Status = ProcessAutoCmd(e.Cmd);
            e.Complete = true;
        }

        /// <summary>
        /// Sends a command to its handler by Id and checks the argument count first. A wrong count
        /// returns a usage error and runs nothing. outputValue starts as cmd.Value, so commands
        /// with no output give back their input value unchanged. An Id with no case returns Ok and
        /// does nothing.
        /// </summary>
        private CyAutoErr ProcessAutoCmd(CyAutoCmd cmd)
        {
            CyAutoErr status = CyAutoErr.Ok;
            String outputValue = cmd.Value;
            switch (cmd.Id)
            {
                case CyEAutoCmdId.GetParam:
                    if (cmd.Args.Length == 1)
                    {
                        status = AutoGetParam(cmd.Args[0],
                                              ref outputValue);
                    }
                    else
                    {
                        status = AutoInvalidCmd(cmd, "paramName");
                    }
                    break;
                case CyEAutoCmdId.GetWidgetParam:
                    if (cmd.Args.Length == 2)
                    {
                        status = AutoGetWidgetParam(cmd.Args[0],
                                                    cmd.Args[1],
                                                    ref outputValue);
                    }
                    else
                    {
                        status = AutoInvalidCmd(cmd, "widgetName", "paramName");
                    }
                    break;
                case CyEAutoCmdId.GetSensorParam:
                    if (cmd.Args.Length == 2)
                    {
                        status = AutoGetSensorParam(cmd.Args[0],
                                                    cmd.Args[1],
                                                    ref outputValue);
                    }
                    else
                    {
                        status = AutoInvalidCmd(cmd, "sensorName", "paramName");
                    }
                    break;
                case CyEAutoCmdId.GetRegValue:
                    if (cmd.Args.Length == 1)
                    {
                        status = GetRegValue(cmd.Args[0], ref outputValue);
                    }
                    else
                    {
                        status = AutoInvalidCmd(cmd, "registerName");
                    }
                    break;
                case CyEAutoCmdId.Ping:
                    // Replies with a fixed "Pong" and touches no state, so it works as a check
                    // that commands are being handled.
                    outputValue = "Pong";
                    break;
                case CyEAutoCmdId.Close:
                    // Asks the form to close. The command still finishes below with Ok and its
                    // value written back.
                    Close();
                    break;
                case CyEAutoCmdId.Connect:
                    status = AutoConnect();
                    break;
                case CyEAutoCmdId.Disconnect:
                    status = AutoDisconnect();
                    break;
                case CyEAutoCmdId.StartReading:
                    status = AutoStartReading();
                    break;
                case CyEAutoCmdId.StopReading:
                    status = AutoStopReading();
                    break;
                case CyEAutoCmdId.SetWidgetParam:
                    if (cmd.Args.Length == 2)
                    {
                        // The new value comes from cmd.Value, not from the arguments. The same
                        // field is written back unchanged at the end.
                        status = AutoSetWidgetParam(cmd.Args[0],
                                                    cmd.Args[1],
                                                    cmd.Value);
                    }
                    else
                    {
                        status = AutoInvalidCmd(cmd, "widgetName", "paramName");
                    }
                    break;
                case CyEAutoCmdId.ApplyToDevice:
                    status = AutoApplyToDevice();
                    break;
                case CyEAutoCmdId.SelectView:
                    if (cmd.Args.Length == 1)
                    {
                        status = AutoSelectView(cmd.Args[0]);
                    }
                    else
                    {
                        status = AutoInvalidCmd(cmd, "viewName");
                    }
                    break;
                case CyEAutoCmdId.SelectWidget:
                    if (cmd.Args.Length == 1)
                    {
                        status = AutoSelectWidget(cmd.Args[0]);
                    }
                    else
                    {
                        status = AutoInvalidCmd(cmd, "widgetName");
                    }
                    break;
                case CyEAutoCmdId.SelectSensor:
                    if (cmd.Args.Length == 1)
                    {
                        status = AutoSelectSensor(cmd.Args[0]);
                    }
                    else
                    {
                        status = AutoInvalidCmd(cmd, "sensorName");
                    }
                    break;
                case CyEAutoCmdId.CheckAllWidgets:
                    status = AutoCheckAllWidgets();
                    break;
                case CyEAutoCmdId.CheckAllSensors:
                    status = AutoCheckAllSensors();
                    break;
            }
            cmd.Value = outputValue;
            return status;
        }

        /// <summary>
        /// Builds a usage message from the command id's enum name and the expected argument names.
        /// For example, a GetWidgetParam with one argument gives "Usage: GetWidgetParam widgetName
        /// paramName".
        /// </summary>
        private CyAutoErr AutoInvalidCmd(CyAutoCmd cmd, params String[] expectedArgs)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Usage: ");
            sb.Append(cmd.Id);
            foreach (String expectedArg in expectedArgs)
            {
                sb.Append(" ").Append(expectedArg);
            }
            return new CyAutoErr(sb.ToString());
        }

        private CyAutoErr AutoGetParam(String paramName, ref String value)
        {
            // Reads a global setting by its property name.
            return CyAutoUtils.GetPropertyValue(m_parameters.Settings, paramName, ref value);
        }

        private CyAutoErr AutoGetWidgetParam(String widgetName, String paramName, ref String value)
        {
            // Looks the widget up by name and reads one property from its Properties. An unknown
            // widget gives an error that names it.
            CyWidget widget = m_parameters.Widgets.FindWidgetByName(widgetName);
            if (widget != null)
            {
                return CyAutoUtils.GetPropertyValue(widget.Properties, paramName, ref value);
            }
            return new CyAutoErr("Cannot find widget {0}", widgetName);
        }

        /// <summary>
        /// Reads live values from the latest register snapshot, m_currentRegRam, not from the
        /// tuning parameters. The name must be a key in SensorDict. "Raw" and "Bsln" mean index 0,
        /// indexes 0 to 2 are supported, and "Diff" has one value. Any other parameter name gives
        /// an error.
        /// </summary>
        private CyAutoErr AutoGetSensorParam(String sensorName, String paramName, ref String value)
        {
            if (m_currentRegRam.SensorDict.ContainsKey(sensorName))
            {
                switch (paramName)
                {
                    case "Raw":
                    case "Raw[0]":
                        value = m_currentRegRam.SensorDict[sensorName].Raw[0].Value.ToString();
                        break;
                    case "Raw[1]":
                        value = m_currentRegRam.SensorDict[sensorName].Raw[1].Value.ToString();
                        break;
                    case "Raw[2]":
                        value = m_currentRegRam.SensorDict[sensorName].Raw[2].Value.ToString();
                        break;
                    case "Bsln":
                    case "Bsln[0]":
                        value = m_currentRegRam.SensorDict[sensorName].Bsln[0].Value.ToString();
                        break;
                    case "Bsln[1]":
                        value = m_currentRegRam.SensorDict[sensorName].Bsln[1].Value.ToString();
                        break;
                    case "Bsln[2]":
                        value = m_currentRegRam.SensorDict[sensorName].Bsln[2].Value.ToString();
                        break;
                    case "Diff":
                        value = m_currentRegRam.SensorDict[sensorName].Diff.Value.ToString();
                        break;
                    default:
                        return new CyAutoErr("Cannot find sensor parameter {0}", paramName);
                }
                return CyAutoErr.Ok;
            }
            return new CyAutoErr("Cannot find sensor {0}", sensorName);
        }

        private CyAutoErr AutoConnect()
        {
            // If the connection fails, the GUI is left as it was. It switches to the connected
            // layout only on success.
            CyECommError status = m_communication.Connect();
            if (status != CyECommError.SUCCESS)
            {
                return new CyAutoErr("Cannot connect to device");
            }
            UpdateGuiConnected();
            return CyAutoErr.Ok;
        }

        private CyAutoErr AutoDisconnect()
        {
            // Success is judged by checking IsConnected after Disconnect returns.
            Disconnect(null);
            if (m_communication.IsConnected)
            {
                return new CyAutoErr("Disconnect failed");
            }
            return CyAutoErr.Ok;
        }

        private CyAutoErr AutoStartReading()
        {
            // Success is judged by checking IsRunning after the start request.
            StartCommunication(null);
            if (m_communication.IsRunning == false)
            {
                return new CyAutoErr("Start reading failed");
            }
            return CyAutoErr.Ok;
        }

        private CyAutoErr AutoStopReading()
        {
            // Success is judged by checking that IsRunning is false after the stop request.
            StopCommunication(null);
            if (m_communication.IsRunning == true)
            {
                return new CyAutoErr("Stop reading failed");
            }
            return CyAutoErr.Ok;
        }

        private CyAutoErr AutoSetWidgetParam(String widgetName, String paramName, String value)
        {
            CyWidget widget = m_parameters.Widgets.FindWidgetByName(widgetName);
            if (widget == null)
            {
                return new CyAutoErr("Cannot find widget {0}", widgetName);
            }
            // The explorer is refreshed even when setting the value fails. The returned status
            // tells the caller the result.
            CyAutoErr status = CyAutoUtils.SetPropertyValue(widget.Properties, paramName, value);
            m_twWidgetExplorer.Refresh();
            return status;
        }

        private CyAutoErr AutoSetSensorParam(String sensorName, String paramName, String value)
        {
            // Unlike widget lookup, the sensor is found by name ignoring case. The property is set
            // on the sensor object itself, not on a Properties bag.
            CySensor sensor = AutoFindSensorByName(sensorName);
            if (sensor == null)
            {
                return new CyAutoErr("Cannot find sensor {0}", sensorName);
            }
            CyAutoErr status = CyAutoUtils.SetPropertyValue(sensor, paramName, value);
            m_twWidgetExplorer.Refresh();
            return status;
        }

        private CyAutoErr AutoApplyToDevice()
        {
            // Queues the write, then polls the real-time write mailbox up to 100 times, 100 ms
            // apart, for about 10 seconds in all. An empty mailbox counts as sent. Because
            // dispatch runs on the UI thread, the form handles no other messages during this wait.
            ApplyToDevice(null);
            // wait up to 10 seconds for the message to get transmitted
            const int maxChecks = 100;
            for (int mailboxCheck = 0; mailboxCheck < maxChecks; mailboxCheck++)
            {
                if (m_communication.RealTimeWriteMailbox.IsEmpty)
                {
                    return CyAutoErr.Ok;
                }
                Thread.Sleep(100);
            }
            return new CyAutoErr("Write request timed out");
        }

        /// <summary>
        /// Matches names ignoring case and picks tabs by position. "Widget" is tab 0 and "Graph" is
        /// tab 1, so changing the tab order changes what these names select.
        /// </summary>
        private CyAutoErr AutoSelectView(String viewName)
        {
            if (String.Equals(viewName, "Widget", StringComparison.OrdinalIgnoreCase))
            {
                m_tabs.SelectedIndex = 0;
            }
            else if (String.Equals(viewName, "Graph", StringComparison.OrdinalIgnoreCase))
            {
                m_tabs.SelectedIndex = 1;
            }
            else
            {
                return new CyAutoErr("Cannot find view {0}", viewName);
            }
            return CyAutoErr.Ok;
        }

        private CyAutoErr AutoSelectWidget(String widgetName)
        {
            // Nodes.Find matches node keys (Name) at every tree level and the first match is used.
            // The AfterSelect handler is called directly with a null sender, so
            // TreeView.SelectedNode itself is not changed.
            TreeNode[] nodes = m_treeWidgetExplorer.TreeView.Nodes.Find(widgetName, true);
            if (nodes.Length == 0)
            {
                return new CyAutoErr("Cannot find widget {0}", widgetName);
            }
            TreeViewEventArgs args = new TreeViewEventArgs(nodes[0]);
            m_treeWidgetExplorer_AfterSelect(null, args);
            return CyAutoErr.Ok;
        }

        private CyAutoErr AutoSelectSensor(String sensorName)
        {
            // Uses the same key lookup as widget selection. If a widget node and a sensor node
            // share a name, the first one found is chosen.
            TreeNode[] nodes = m_treeWidgetExplorer.TreeView.Nodes.Find(sensorName, true);
            if (nodes.Length == 0)
            {
                return new CyAutoErr("Cannot find sensor {0}", sensorName);
            }
            TreeViewEventArgs args = new TreeViewEventArgs(nodes[0]);
            m_treeWidgetExplorer_AfterSelect(null, args);
            return CyAutoErr.Ok;
        }

        private CyAutoErr AutoSetNodeChecked(String nodeName, Boolean isChecked)
        {
            TreeNode[] nodes = m_treeWidgetExplorer.TreeView.Nodes.Find(nodeName, true);
            if (nodes.Length == 0)
            {
                return new CyAutoErr("Cannot find node {0}", nodeName);
            }
            // Setting Checked raises the tree's AfterCheck event, so
            // m_treeWidgetExplorer_AfterCheck runs for the node just as it would for a user click.
            nodes[0].Checked = isChecked;
            return CyAutoErr.Ok;
        }

        private CyAutoErr AutoCheckWidget(String widgetName)
        {
            return AutoSetNodeChecked(widgetName, true);
        }

        private CyAutoErr AutoUncheckWidget(String widgetName)
        {
            return AutoSetNodeChecked(widgetName, false);
        }

        private CyAutoErr AutoCheckSensor(String sensorName)
        {
            return AutoSetNodeChecked(sensorName, true);
        }

        private CyAutoErr AutoUncheckSensor(String sensorName)
        {
            return AutoSetNodeChecked(sensorName, false);
        }

        /// <summary>
        /// Tries every widget even after a failure and returns the last error seen. For example, if
        /// the second and third of three widgets fail, the third one's error is returned.
        /// </summary>
        private CyAutoErr AutoCheckAllWidgets()
        {
            CyAutoErr status = CyAutoErr.Ok;
            foreach (CyWidget widget in m_parameters.Widgets)
            {
                CyAutoErr localStatus = AutoCheckWidget(widget.Name);
                if (localStatus.IsNotOk)
                {
                    status = localStatus;
                }
            }
            return status;
        }

        /// <summary>
        /// Same rule as for widgets: every sensor is tried, and the last failure is what gets
        /// returned.
        /// </summary>
        private CyAutoErr AutoCheckAllSensors()
        {
            CyAutoErr status = CyAutoErr.Ok;
            foreach (CySensor sensor in m_parameters.Sensors)
            {
                CyAutoErr localStatus = AutoCheckSensor(sensor.Name);
                if (localStatus.IsNotOk)
                {
                    status = localStatus;
                }
            }
            return status;
        }

        private CySensor AutoFindSensorByName(String sensorName)
        {
            // Compares names ignoring case. List.Find returns null when no sensor matches.
            return m_parameters.Sensors.Find(sensor => String.Equals(sensor.Name, sensorName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
