/*
 * Connects the form's commands to tool strip buttons and menu items, keeps those controls' enabled
 * and visible state in step with the commands, and builds the main views at startup. Each control
 * holds its CyCommand in Tag, and a click runs it through the command's Parent. Enabled or visible
 * changes raised on any thread are re-queued onto the UI thread with BeginInvoke before controls
 * are touched. UpdateCommandsForStates derives every command's state from the connection, running,
 * UART and dirty flags. The Initialize methods create charts, split containers, SNR, touchpad and
 * gesture views, the widget tree and combo boxes; InitializeTabStripPages sees the touchpad and
 * gesture pages only if they were already created. ProcessAutoCmd marks commands sent by the
 * hardware as received and handles them on the UI thread.
 */
#region Using Directives
using ActiproSoftware.UIStudio.TabStrip;
using CapSense.Tuner.CmdController;
using CapSense.Tuner.Communication;
using CapSense.Tuner.Controls;
using CapSense.Tuner.Controls.Charts;
using CapSense.Tuner.Preferences;
using CapSense.Tuner.Preferences.Options;
using CapSense.Tuner.Utils;
using CapSense.Tuner.Utils.DataStructures;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Drawing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO.Pipes;
using System.Linq;
using System.Security.Principal;
using System.Timers;
using System.Windows.Forms;
#endregion

namespace CapSense.Tuner
{
    /// <summary>
    /// Main Tuner GUI form.
    /// </summary>
    public partial class CyMainForm : Form, ICyMessageHost
    {
        #region Commands

        /// <summary>
        /// Binds one tool strip button to the command of the given type. A command may be wired to
        /// several buttons, so m_cmdButtons maps each command to a list of its buttons, and the
        /// change handlers update the whole list.
        /// </summary>
        private void WireButton(ToolStripButton button, CyECommandType cmdType)
        {
            // Stores the command in Tag so ButtonClicked can find and run it without a separate
            // lookup.
            var cmd = m_cmds.GetCommandByType(cmdType);
            button.Tag = cmd;
            button.Click += ButtonClicked;

            // Save tool strip button to add action to them when command enabled state changes
            IList<ToolStripButton> list = null;
            // Reuses the existing list when this command already has a button, or creates and
            // stores a new one on first use.
            if (m_cmdButtons.ContainsKey(cmd))
            {
                list = m_cmdButtons[cmd];
            }
            else
            {
                list = new List<ToolStripButton>();
                m_cmdButtons[cmd] = list;
            }
            list.Add(button);

            // Set intial state for Tool strip buttons
            button.Visible = cmd.Visible;
            // Copies the command's current state now, because the change events only report later
            // changes.
            button.Enabled = cmd.Enabled;

            // Subscribe to availablity / visibility changes from the command
            cmd.EnabledChanged += ButtonEnableChanged;
            // Every call subscribes again, so a command wired to two buttons runs each handler
            // twice per change; each run sets all buttons in its list, so the end state is the
            // same.
            cmd.VisibleChanged += ButtonVisibleChanged;
        }

        /// <summary>
        /// Runs the command stored in the clicked menu item's Tag through its Parent; a sender that
        /// is not a menu item, or a Tag that is not a CyCommand, is ignored.
        /// </summary>
        private void MenuItemClicked(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                var button = sender as ToolStripMenuItem;
                if (button.Tag != null && button.Tag is CyCommand)
                {
                    var cmd = button.Tag as CyCommand;
                    cmd.Parent.ExecuteCommand(cmd);
                }
            }
        }

        /// <summary>
        /// Same as MenuItemClicked but for tool strip buttons wired by WireButton.
        /// </summary>
        private void ButtonClicked(object sender, EventArgs e)
        {
            if (sender is ToolStripButton)
            {
                var button = sender as ToolStripButton;
                if (button.Tag != null && button.Tag is CyCommand)
                {
                    var cmd = button.Tag as CyCommand;
                    cmd.Parent.ExecuteCommand(cmd);
                }
            }
        }

        /// <summary>
        /// Sets the Enabled state of every button registered for the sender command to the
        /// command's current Enabled value.
        /// </summary>
        private void ButtonEnableChanged(object sender, EventArgs e)
        {
            // The command may raise this event from a worker thread; BeginInvoke queues the same
            // call on the UI thread and returns at once, and the queued call passes this check
            // because InvokeRequired is then false.
            if (InvokeRequired)
            {
                Action currentMethod = delegate() { ButtonEnableChanged(sender, e); };
                BeginInvoke(currentMethod);
                return;
            }

            // Commands with no registered buttons are not found in the dictionary and are ignored.
            if (sender != null && sender is CyCommand)
            {
                var cmd = sender as CyCommand;
                if (m_cmdButtons.ContainsKey(cmd))
                {
                    foreach (ToolStripButton button in m_cmdButtons[cmd])
                    {
                        button.Enabled = cmd.Enabled;
                    }
                }
            }
        }

        /// <summary>
        /// Menu item version of ButtonEnableChanged, driven by the lists in m_cmdMenuItems.
        /// </summary>
        private void MenuItemsEnableChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Action currentMethod = delegate() { MenuItemsEnableChanged(sender, e); };
                BeginInvoke(currentMethod);
                return;
            }

            if (sender != null && sender is CyCommand)
            {
                var cmd = sender as CyCommand;
                if (m_cmdMenuItems.ContainsKey(cmd))
                {
                    foreach (ToolStripMenuItem button in m_cmdMenuItems[cmd])
                    {
                        button.Enabled = cmd.Enabled;
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides every button registered for the sender command to match its Visible
        /// value, using the same UI-thread handoff as ButtonEnableChanged.
        /// </summary>
        private void ButtonVisibleChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Action currentMethod = delegate() { ButtonVisibleChanged(sender, e); };
                BeginInvoke(currentMethod);
                return;
            }

            if (sender != null && sender is CyCommand)
            {
                var cmd = sender as CyCommand;
                if (m_cmdButtons.ContainsKey(cmd))
                {
                    foreach (ToolStripButton button in m_cmdButtons[cmd])
                    {
                        button.Visible = cmd.Visible;
                    }
                }
            }
        }


        /// <summary>
        /// Menu item version of ButtonVisibleChanged, driven by the lists in m_cmdMenuItems.
        /// </summary>
        private void MenuItemsVisibleChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Action currentMethod = delegate() { MenuItemsVisibleChanged(sender, e); };
                BeginInvoke(currentMethod);
                return;
            }

            if (sender != null && sender is CyCommand)
            {
                var cmd = sender as CyCommand;
                if (m_cmdMenuItems.ContainsKey(cmd))
                {
                    foreach (ToolStripMenuItem button in m_cmdMenuItems[cmd])
                    {
                        button.Visible = cmd.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// EnableCommand, DisableCommand, ShowCommand and HideCommand only set a flag on the
        /// command looked up by type; controls follow through the EnabledChanged and VisibleChanged
        /// events subscribed in WireButton.
        /// </summary>
        public void EnableCommand(CyECommandType cmdType)
        {
            var cmd = m_cmds.GetCommandByType(cmdType);
            cmd.Enabled = true;
        }

        public void DisableCommand(CyECommandType cmdType)
        {
            var cmd = m_cmds.GetCommandByType(cmdType);
            cmd.Enabled = false;
        }

        public void ShowCommand(CyECommandType cmdType)
        {
            var cmd = m_cmds.GetCommandByType(cmdType);
            cmd.Visible = true;
        }

        public void HideCommand(CyECommandType cmdType)
        {
            var cmd = m_cmds.GetCommandByType(cmdType);
            cmd.Visible = false;
        }

        /// <summary>
        /// Recomputes Enabled and Visible for every value of CyECommandType. Any command not in the
        /// lists for the current state is enabled and shown. The later steps below overwrite
        /// earlier ones, so the order of the blocks decides the final state.
        /// </summary>
        private void UpdateCommandsForStates()
        {
            // Connected state: start from the connected lists for every command type.
            if (m_fwk.Communication.IsConnected)
            {
                foreach(CyECommandType cmdType in Enum.GetValues(typeof(CyECommandType)))
                {
                    if (m_connectedStateDisabledCommands.Contains(cmdType))
                    {
                        DisableCommand(cmdType);
                    }
                    else
                    {
                        EnableCommand(cmdType);
                    }

                    if (m_connectedStateInvisibleCommands.Contains(cmdType))
                    {
                        HideCommand(cmdType);
                    }
                    else
                    {
                        ShowCommand(cmdType);
                    }
                }

                // When running, this second pass overwrites every command from the running lists,
                // so those lists alone decide the running state. ProtocolConfiguration is set by
                // the UART check only when the connection is not running.
                if (m_fwk.Communication.IsRunning)
                {
                    foreach (CyECommandType cmdType in Enum.GetValues(typeof(CyECommandType)))
                    {
                        if (m_runningStateDisabledCommands.Contains(cmdType))
                        {
                            DisableCommand(cmdType);
                        }
                        else
                        {
                            EnableCommand(cmdType);
                        }

                        if (m_runningStateInvisibleCommands.Contains(cmdType))
                        {
                            HideCommand(cmdType);
                        }
                        else
                        {
                            ShowCommand(cmdType);
                        }
                    }
                }
                // Disable protocol configuration if connected via UART
                else if (m_fwk.Communication.IsUART)
                {
                    DisableCommand(CyECommandType.ProtocolConfiguration);
                }
                // Enable protocol configuration if connection is not UART
                else
                {
                    EnableCommand(CyECommandType.ProtocolConfiguration);
                }
            }
            else
            {
                // Disconnected state uses its own pair of lists; the UART and running checks do
                // not apply here.
                foreach (CyECommandType cmdType in Enum.GetValues(typeof(CyECommandType)))
                {
                    if (m_disconnectedStateDisabledCommands.Contains(cmdType))
                    {
                        DisableCommand(cmdType);
                    }
                    else
                    {
                        EnableCommand(cmdType);
                    }

                    if (m_disconnectedStateInvisibleCommands.Contains(cmdType))
                    {
                        HideCommand(cmdType);
                    }
                    else
                    {
                        ShowCommand(cmdType);
                    }
                }
            }

            // ApplyToProject depends only on m_parametersDirty and overrides whatever the state
            // lists set for it, whether connected or not.
            if (m_parametersDirty)
            {
                EnableCommand(CyECommandType.ApplyToProject);
            }
            else
            {
                DisableCommand(CyECommandType.ApplyToProject);
            }

            // ApplyToDevice needs all three conditions. For example, connected with dirty device
            // parameters but no sub-address still disables it.
            if (m_fwk.Communication.IsConnected && m_dutParametersDirty && m_fwk.Communication.HasSubAddress)
            {
                EnableCommand(CyECommandType.ApplyToDevice);
            }
            else
            {
                DisableCommand(CyECommandType.ApplyToDevice);
            }        
           
            // Runs last, so LoadConfig and SaveConfig end up hidden whatever the state lists say.
            HideCommand(CyECommandType.LoadConfig);
            HideCommand(CyECommandType.SaveConfig);
        }

        #endregion

        #region Initialization
        
        /// <summary>
        /// Initializes general GUI.
        /// </summary>
        private void InitializeGeneral()
        {
            // The window caption depends only on CyParameters.IsP4.
            Text = CyParameters.IsP4 ? TunerResources.MainFormCaptionP4 : TunerResources.MainFormCaptionP6;                    
        }

        /// <summary>
        /// Initializes communication.
        /// </summary>
        private void InitializeCommunication()
        {
            // Communication starts in synchronous read mode.
            SetSyncRead(CyEReadMode.SyncRead);
        }

        /// <summary>
        /// Initializes data logging.
        /// </summary>
        private void InitializeDataLogging()
        {
            // The logger is built from the initial parameters and the logging RAM, and the logging
            // options get the same widget collection.
            m_logger = new GarbeRiaLogger(m_tuner.InitialParameters, m_tuner.LoggingRam);
            m_tuner.Preferences.Options.Logging.Widgets = m_tuner.InitialParameters.Widgets;
            // Saved preferences are applied before the loops below, so a widget or sensor whose
            // saved log properties match by name keeps them, and only the rest get new defaults.
            ApplyLogOptions(m_tuner.Preferences.Options.Logging);

            // New log properties are both attached to the item and added to the preference list,
            // so the item and the preferences share one object that later edits change in both
            // places.
            foreach (CyWidget widget in m_tuner.InitialParameters.Widgets)
            {
                if (widget.Properties.Log == null)
                {
                    var logProps = new CyWidgetLogProperties();
                    logProps.Name = widget.Name;
                    widget.Properties.Log = logProps;
                    m_tuner.Preferences.Options.Logging.WidgetLogProps.Add(logProps);
                }
            }

            foreach (CySensor sensor in m_tuner.InitialParameters.Sensors)
            {
                if (sensor.Properties.Log == null)
                {
                    var logProps = new CySensorLogProperties();
                    logProps.Name = sensor.Name;
                    sensor.Properties.Log = logProps;
                    m_tuner.Preferences.Options.Logging.SensorLogProps.Add(logProps);
                }
            }
        }

        /// <summary>
        /// Applies loaded logging preferences to corresponding parameter objects.
        /// </summary>
        /// <param name="preferences">Logging preferences to apply.</param>
        private void ApplyLogOptions(CyLoggingPreferences preferences)
        {
            // Apply widget log properties
            for (int i = 0; i < preferences.WidgetLogProps.Count; i++)
            {
                // RemoveAt(i--) drops saved entries whose widget no longer exists. The decrement
                // makes the loop check the entry that moved into the freed slot: with three
                // entries and index 1 removed, i becomes 0, the loop moves it to 1, and the entry
                // that was at index 2 is checked next.
                CyWidgetLogProperties logProps = preferences.WidgetLogProps[i];
                // Matching is by name and Find returns the first widget with that name. If two
                // saved entries share a name, both stay in the list and the later one ends up
                // attached to the widget.
                CyWidget widget = m_tuner.InitialParameters.Widgets.Find(w => w.Name == logProps.Name);
                if (widget != null)
                    widget.Properties.Log = logProps;
                else
                    preferences.WidgetLogProps.RemoveAt(i--);
            }

            // Apply sensor log properties
            for (int i = 0; i < preferences.SensorLogProps.Count; i++)
            {
                // Same pruning and name matching as the widget loop, applied to sensors.
                CySensorLogProperties logProps = preferences.SensorLogProps[i];
                CySensor sensor = m_tuner.InitialParameters.Sensors.Find(w => w.Name == logProps.Name);
                if (sensor != null)
                    sensor.Properties.Log = logProps;
                else
                    preferences.SensorLogProps.RemoveAt(i--);
            }
        }

        /// <summary>
        /// Initializes property grid.
        /// </summary>
        private void InitializePropertyGrid()
        {
            // Use custom property site
            var site = new CyPropertySite();
    
            // The grid uses the custom CyPropertySite as its Site.
            m_propertyGrid.Site = site;
        }

        /// <summary>
        /// Initializes timers.
        /// </summary>
        private void InitializeTimers()
        {
            // 40 ms gives about 25 GUI updates per second; the status bar and property grid
            // refresh once per second.
            m_guiUpdateTimer.Interval = 40;
            m_statusBarUpdateTimer.Interval = 1000;
            m_propertyGridUpdateTimer.Interval = 1000;
        }

        /// <summary>
        /// Initializes charts.
        /// </summary>
        private void InitializeCharts()
        {
            // Add series
            m_snsDataChart.VisibleSensors = new List<string>();
            // Each chart gets empty series lists here, before the AddSeries calls below fill them.
            m_barChart.SeriesDicts = new List<Dictionary<string, FastLine>>();
            m_snsDataChart.SeriesDicts = new List<Dictionary<string, FastLine>>();
            m_snsSignalChart.SeriesDicts = new List<Dictionary<string, FastLine>>();
            m_snsStatusChart.SeriesDicts = new List<Dictionary<string, FastLine>>();
            m_barChart.Chart.Header.Font.Color = SystemColors.WindowText;
            m_barChart.Chart.Header.Text = TunerResources.BarChartHeaderText;
            m_barChart.Chart.Header.Visible = true;

            m_positionChart.VisibleWidgets = new List<string>();
            m_positionChart.SeriesDicts = new List<Dictionary<string, FastLine>>();

            // Every sensor gets a raw data series and a signal series.
            foreach (CySensor sensor in m_tuner.CurrentParameters.Sensors)
            {
                m_snsDataChart.AddSeries(sensor.Name);
                m_snsSignalChart.AddSeries(sensor.Name);
                // Sensors of CSX touchpad widgets get no status series; this matches collapsing
                // the status panel in InitializeGraphSplitContainer when every widget is a CSX
                // touchpad.
                if (!sensor.Widget.IsCsxTouchpad)
                    m_snsStatusChart.AddSeries(sensor.Name);
            }

            foreach (CyWidget widget in m_tuner.CurrentParameters.Widgets)
            {
                // Only centroid widgets get position series. The kind of series depends on widget
                // type and, for touchpads, on sensing mode; centroid widgets of other types get
                // none.
                if (widget.IsCentroid)
                {
                    switch (widget.Type)
                    {
                        case CyEWidgetType.RadialSlider:
                        case CyEWidgetType.LinearSlider:
                            m_positionChart.AddSliderSeries(widget.Name);
                            break;
                        case CyEWidgetType.Touchpad:
                            switch (widget.Mode)
                            {
                                case CyESensingMode.CSD:
                                    // The advanced CSD touchpad series is used only when all three
                                    // hold: the widget has a centroid type, that type is Csd5x5,
                                    // and two-finger detection is on.
                                    if (widget.Properties.HasCentroidType &&
                                        widget.Properties.CentroidType == CyECentroidType.Csd5x5 &&
                                        widget.Properties.TwoFingerDetection)
                                    {
                                        m_positionChart.AddAdvancedCsdTouchpadSeries(widget.Name);
                                    }
                                    else
                                    {
                                        m_positionChart.AddCsdTouchpadSeries(widget.Name);
                                    }
                                    break;
                                case CyESensingMode.CSX:
                                    m_positionChart.AddCsxTouchpadSeries(widget.Name);
                                    break;
                            }
                            break;
                    }
                }
            }

            // Fill data
            for (int i = 0; i < m_tuner.CurrentParameters.Widgets.Count; i++)
            {
                // Widgets are read by index from both CurrentParameters and DeviceParameters, so
                // both lists must hold the same widgets in the same order.
                CyWidget widget1 = m_tuner.CurrentParameters.Widgets[i];
                CyWidget widget2 = m_tuner.DeviceParameters.Widgets[i];
                // Values are shown in percent for CSX widgets, or for any widget when SmartSense
                // auto is off. A CSD widget shows raw values only when SmartSense auto is on.
                bool convertToPercents = widget1.IsCsx || !m_tuner.CurrentParameters.Settings.IsSmartSenseAutoEnabled;
                m_barChart.AddColorLineData(widget1, widget2, convertToPercents);
                m_snsSignalChart.AddColorLineData(widget1, widget2, convertToPercents);
            }

            for (int i = 0; i < m_tuner.CurrentParameters.Widgets.Count; i++)
            {
                String widgetName = m_tuner.CurrentParameters.Widgets[i].Name;
                // Separate loops mean every widget's faded lines are created before any widget's
                // regular lines, on both charts.
                m_barChart.WidgetLines[widgetName].CreateFadedLines();
                m_snsSignalChart.WidgetLines[widgetName].CreateFadedLines();
            }

            for (int i = 0; i < m_tuner.CurrentParameters.Widgets.Count; i++)
            {
                String widgetName = m_tuner.CurrentParameters.Widgets[i].Name;
                m_barChart.WidgetLines[widgetName].CreateLines();
                m_snsSignalChart.WidgetLines[widgetName].CreateLines();
            }

            // Initialize sample range by default value
            m_numSamples.Minimum = CyTunerConst.NUMBER_OF_SAMPLES_RANGE.Min;
            m_numSamples.Maximum = CyTunerConst.NUMBER_OF_SAMPLES_RANGE.Max;
            m_numSamples.Text = CyTunerConst.NUMBER_OF_SAMPLES_RANGE.Default.ToString();
            // The sample count control starts at the range default, and the charts' point limit is
            // set to the same value.
            UpdateChartsMaxPointsValue(CyTunerConst.NUMBER_OF_SAMPLES_RANGE.Default);
        }

        /// <summary>
        /// Initializes widget view split container.
        /// </summary>
        private void InitializeWidgetViewSplitContainer()
        {
            // Added horizontal container
            m_widgetViewPanel = new CyWidgetViewPanel(m_frameControls, false);
            // The widget view panel goes on the left and the bar chart on the right.
            m_widgetViewPanel.Dock = DockStyle.Fill;
            m_split_container = new SplitContainer();
            m_split_container.Panel1.Controls.Add(m_widgetViewPanel);
            m_split_container.Panel2.Controls.Add(m_barChart);
            // The splitter sits 3 pixels past the panel's width but never beyond half the
            // container: with a 300 px panel and an 800 px container it is min(303, 400) = 303.
            // The widths are read before the container is docked and added to the page.
            m_split_container.SetSplitterDistance(Math.Min(m_widgetViewPanel.Width + 3, m_split_container.Width / 2));
            m_split_container.BorderStyle = BorderStyle.FixedSingle;
            m_split_container.Dock = DockStyle.Fill;

            m_widgetViewPage.Controls.Add(m_split_container);
        }

        /// <summary>
        /// Initializes graph split container.
        /// </summary>
        private void InitializeGraphSplitContainer()
        {
            // Add vertical container to the graph view page
            var panelsContainer = new CySplitContainer();
            // The four graph panels hold, in order, the sensor data, signal, status and position
            // charts.
            panelsContainer.Panel1Control = m_snsDataChart;
            panelsContainer.Panel2Control = m_snsSignalChart;
            panelsContainer.Panel3Control = m_snsStatusChart;
            panelsContainer.Panel4Control = m_positionChart;
            panelsContainer.Dock = DockStyle.Fill;
            panelsContainer.BorderStyle = BorderStyle.FixedSingle;
            m_graphViewPage.Controls.Add(panelsContainer);

            // Find yields null when no widget matches, so the status panel is collapsed when every
            // widget is a CSX touchpad, or when there are no widgets.
            panelsContainer.IsPanel3Collapsed = m_tuner.CurrentParameters.Widgets.Find(delegate(CyWidget widget)
            {
                return !widget.IsCsxTouchpad;
            }) == null;

            // The position panel is collapsed when no widget is a centroid widget, which is the
            // case where InitializeCharts added no position series.
            panelsContainer.IsPanel4Collapsed = m_tuner.CurrentParameters.Widgets.Find(delegate(CyWidget widget)
            {
                return widget.IsCentroid;
            }) == null;

            // A resize or a panel button click invalidates all four charts so they redraw with the
            // new layout.
            panelsContainer.SizeChanged += delegate
            {
                m_snsDataChart.InvalidateChart();
                m_snsSignalChart.InvalidateChart();
                m_snsStatusChart.InvalidateChart();
                m_positionChart.InvalidateChart();
            };
            panelsContainer.ButtonClick += delegate
            {
                m_snsDataChart.InvalidateChart();
                m_snsSignalChart.InvalidateChart();
                m_snsStatusChart.InvalidateChart();
                m_positionChart.InvalidateChart();
            };
        }

        /// <summary>
        /// Initializes SNR view control.
        /// </summary>
        private void InitializeSnrViewControl()
        {
            m_snrView = new CySnrViewControl();
            m_snrView.Dock = DockStyle.Fill;
            m_snrViewPage.Controls.Add(m_snrView);
            m_snrView.SnrTestStarted += m_snrView_SnrTestStarted;
            m_snrView.SnrTestFinished += m_snrView_SnrTestFinished;
            // The shared Clear button also clears the SNR view. Communication is then given the
            // same Snr object as the view, so both work on one monitor.
            m_tsbClear.Click += m_snrView.m_btnClearAll_Click;

            // Set the same SNR monitor to communication
            m_fwk.Communication.Snr = m_snrView.Snr;
        }

        /// <summary>
        /// Initializes touchpad view controls.
        /// </summary>
        private void InitializeTouchpadViewControls()
        {
            // Without touchpads no touchpad page is created and m_touchpadViewPage stays null,
            // which later code checks for.
            if (!m_tuner.CurrentParameters.Widgets.HasTouchpads)
                return;

            // Display settings from preferences, if not set new settings
            m_displaySettings = m_tuner.Preferences.TouchpadDisplaySettings;
            // Saved display settings are used when present; otherwise defaults are created.
            if (m_displaySettings == null)
                m_displaySettings = new CyTouchpadDisplaySettings();

            // The CSX finger limit always comes from the tuner settings, even when display
            // settings were loaded from preferences.
            m_displaySettings.CsxMaxFingers = m_tuner.Settings.CsxMaxFingers;

            // Create touchpad view page
            m_touchpadViewPage = new TabStripPage();
            m_tabs.Controls.Add(m_touchpadViewPage);
            m_touchpadViewPage.Text = CyTunerConst.TOUCHPAD_VIEW_NAME;

            // Create touchpad view control
            m_touchpadViewControl = new CyTouchpadViewControl(m_displaySettings,
                                                              m_tuner.CurrentParameters.Widgets,
                                                              CyETouchpadViewControlMode.Independent);
            m_touchpadViewControl.Dock = DockStyle.Fill;
            // Init runs after the control is built with its settings, widgets and Independent
            // mode, and before it is added to the page.
            m_touchpadViewControl.Init();
            m_touchpadViewPage.Controls.Add(m_touchpadViewControl);
            m_touchpadViewControl.SensorSelected += SensorSelected;
            m_touchpadViewControl.PropertyChanged += m_touchpadViewControl_PropertyChanged;

            //Create embedded tracking control
            m_touchpadViewControlList = new List<CyTouchpadViewControl>();
            // Wire clear button
            m_tsbClear.Click += m_touchpadViewControl.m_btnClear_Click;

            // Each touchpad widget also gets its own Embedded control with the shared display
            // settings. These are only collected in the list here and not placed on any page.
            for (int i = 0; i < m_tuner.CurrentParameters.Widgets.Count; i++)
            {
                if (!m_tuner.CurrentParameters.Widgets[i].IsTouchpad) continue;
                var touchpadViewControl = new CyTouchpadViewControl(m_displaySettings, m_tuner.CurrentParameters.Widgets[i],
                                                      CyETouchpadViewControlMode.Embedded);
                touchpadViewControl.Dock = DockStyle.Fill;
                touchpadViewControl.Init();
                
                //Add double-click hadler for zooming on to active control
                touchpadViewControl.Chart.DoubleClick += GoToTouchpadView;
                m_touchpadViewControlList.Add(touchpadViewControl);
            }
        }

        /// <summary>
        /// Initializes gesture controls.
        /// </summary>
        private void InitializeGestureControls()
        {
            // The gesture page exists only when the parameters have gestures, so
            // m_gestureViewControl may stay null.
            if (!m_tuner.CurrentParameters.HasGestures)
                return;

            // Create gesture view page
            m_gestureViewPage = new TabStripPage();
            m_tabs.Controls.Add(m_gestureViewPage);
            m_gestureViewPage.Text = "Gesture View";

            // Create gesture view control
            m_gestureViewControl = new CyGestureViewControl(m_tuner.CurrentParameters.Widgets);
            m_gestureViewControl.Dock = DockStyle.Fill;
            m_gestureViewPage.Controls.Add(m_gestureViewControl);
            m_gestureViewControl.PropertyChanged += m_gestureViewControl_PropertyChanged;
        }

        /// <summary>
        /// Keeps the touchpad and gesture views in step. A property name containing "Flip"
        /// refreshes the gesture view's flip checkboxes, and one containing "Delay" copies the
        /// touchpad view's gesture preferences to it. Each step checks for null because the gesture
        /// view may not exist.
        /// </summary>
        private void m_touchpadViewControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Contains("Flip"))
            {
                if (m_gestureViewControl != null)
                {
                    m_gestureViewControl.RefreshFlipCheckboxes();
                }
            }
            else if (e.PropertyName.Contains("Delay"))
            {
                // The preferences are read from the touchpad view before the null check, even when
                // there is no gesture view to receive them.
                CyGestureMonitorPreferences preference = m_touchpadViewControl.GetPreferences();

                if (m_gestureViewControl != null)
                {
                    m_gestureViewControl.SetPreferences(preference);
                }
            }
        }

        /// <summary>
        /// Mirror of m_touchpadViewControl_PropertyChanged in the other direction.
        /// </summary>
        private void m_gestureViewControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Contains("Flip"))
            {
                if (m_touchpadViewControl != null)
                {
                    // The touchpad view keeps flip checkboxes per sensing mode, so both CSD and
                    // CSX are refreshed.
                    m_touchpadViewControl.RefreshFlipCheckboxes(CyESensingMode.CSD);
                    m_touchpadViewControl.RefreshFlipCheckboxes(CyESensingMode.CSX);
                }
            }
            else if (e.PropertyName.Contains("Delay"))
            {
                CyGestureMonitorPreferences preference = m_gestureViewControl.GetPreferences();

                if (m_touchpadViewControl != null)
                {
                    m_touchpadViewControl.SetPreferences(preference);
                }
            }
        }

        /// <summary>
        /// Initializes event history controls.
        /// </summary>
        private void InitializeEventHistoryControls()
        {
            // Without gestures, the event history window is closed.
            if (!m_tuner.CurrentParameters.HasGestures)
            {
                m_twcEventHistory.Close();
            }
        }

        /// <summary>
        /// Initializes tab strip pages.
        /// </summary>
        private void InitializeTabStripPages()
        {
            m_widgetViewPage.Tag = CyEGuiTabs.WidgetView;
            m_graphViewPage.Tag = CyEGuiTabs.GraphView;
            m_snrViewPage.Tag = CyEGuiTabs.SnrView;

            // The touchpad and gesture pages are tagged only if they already exist, so this method
            // must run after the methods that create them.
            if (m_touchpadViewPage != null)
            {
                m_touchpadViewPage.Tag = CyEGuiTabs.TouchpadView;
            }

            if (m_gestureViewPage != null)
            {
                m_gestureViewPage.Tag = CyEGuiTabs.GestureView;
            }

            // Subscribes to every page present in m_tabs at this moment; pages added later are not
            // subscribed.
            foreach (TabStripPage tabPage in m_tabs.Pages)
                tabPage.VisibleChanged += tabStripPage_VisibleChanged;
        }

        /// <summary>
        /// Initializes widget explorer.
        /// </summary>
        private void InitializeWidgetExplorer()
        {
            // The tree is filled before the handlers are attached, so filling it raises none of
            // them.
            CyTunerGuiHelper.FillWidgetExplorerTree(m_treeWidgetExplorer.TreeView, m_tuner.CurrentParameters.Widgets);

            m_treeWidgetExplorer.TreeView.AfterSelect += m_treeWidgetExplorer_AfterSelect;
            m_treeWidgetExplorer.TreeView.AfterCheck += m_treeWidgetExplorer_AfterCheck;
            m_treeWidgetExplorer.AfterCheckAll += m_treeWidgetExplorer_AfterCheckAll;
            // Selecting the first node happens after AfterSelect is attached, so the handler runs
            // for that first node; an empty tree gets no selection.
            if (m_treeWidgetExplorer.TreeView.Nodes.Count > 0)
                m_treeWidgetExplorer.TreeView.SelectedNode = m_treeWidgetExplorer.TreeView.Nodes[0];
            m_treeWidgetExplorer.Select();
        }

        /// <summary>
        /// Initializes checked combo box.
        /// </summary>
        private void InitializeCheckedComboBox()
        {
            foreach (CyWidget widget in m_tuner.CurrentParameters.Widgets)
            {
                if (widget.IsProximity)
                {
                    // A proximity widget gets four items (finger, prox touch, noise and minus
                    // hysteresis); any other widget gets three. The boolean argument is passed
                    // exactly as shown.
                    m_ccbox.Items.Add(new CyCheckedComboBoxItem(widget.Name, CyEThresholdLineType.FingerThreshold, true));
                    m_ccbox.Items.Add(new CyCheckedComboBoxItem(widget.Name, CyEThresholdLineType.ProxTouchThreshold, true));
                }
                else
                {
                    m_ccbox.Items.Add(new CyCheckedComboBoxItem(widget.Name, CyEThresholdLineType.FingerThreshold, false));
                }
                m_ccbox.Items.Add(new CyCheckedComboBoxItem(widget.Name, CyEThresholdLineType.NoiseThreshold, false));
                m_ccbox.Items.Add(new CyCheckedComboBoxItem(widget.Name, CyEThresholdLineType.MinusHysteresis, false));
            }
            // Colors are filled once, after all items are added.
            m_ccbox.FillItemColors();

            // With no widgets the combo box has no items and stays disabled.
            m_ccbox.Enabled = m_ccbox.Items.Count > 0;

            m_ccbox.ItemCheck += this.m_ccbox_ItemCheck;
        }

        /// <summary>
        /// Initializes port combo box.
        /// </summary>
        private void InitializePortComboBox()
        {
            // The first port is selected before the SelectedIndexChanged handler below is
            // attached, so that first selection does not call SelectPort.
            m_cbSelectPort.Items.AddRange(m_fwk.Communication.GetPorts().ToArray());
            if (m_cbSelectPort.Items.Count > 0)
                m_cbSelectPort.SelectedIndex = 0;
            // Opening the list reloads the ports and keeps the current selection if it is still
            // present.
            m_cbSelectPort.DropDown += delegate { UpdateSelectedPortDropDown(); };
            m_cbSelectPort.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                // SelectPort runs unless Tag refers to the combo box that raised the event.
                if (m_cbSelectPort.Tag != sender)
                {
                    m_fwk.Communication.SelectPort(m_cbSelectPort.SelectedItem.ToString());
                }
            };
            // Finally, the last connected port from the preferences is selected if it is still in
            // the list.
            UpdateSelectedPortDropDown(m_tuner.Preferences.View.LastConnectedPort);
        }

        /// <summary>
        /// Updates selected port drop down.
        /// </summary>
        /// <param name="selectedPort">Port previously used for communication or <see langword="null"/>.</param>
        private void UpdateSelectedPortDropDown(object selectedPort = null)
        {
            // With no argument, the current selection is kept. It is read before Items.Clear,
            // which would otherwise drop it.
            if (selectedPort == null)
                selectedPort = m_cbSelectPort.SelectedItem;
            m_cbSelectPort.Items.Clear();
            m_cbSelectPort.Items.AddRange(m_fwk.Communication.GetPorts().ToArray());
            // A port that is no longer listed is not selected, so the box can end up with no
            // selection.
            if (selectedPort != null && m_cbSelectPort.Items.Contains(selectedPort))
            {
                // Tag holds the port only while SelectedItem is assigned and is reset to null
                // right after.
                m_cbSelectPort.Tag = selectedPort;
                m_cbSelectPort.SelectedItem = selectedPort;
                m_cbSelectPort.Tag = null;
            }

            // Stretch dropdown to fit longest item (port name).
            m_cbSelectPort.AlignDropDownWidth();
        }

        /// <summary>
        /// Initialize GUI docking.
        /// </summary>
        private void InitializeDocking()
        {
        }

        /// <summary>
        /// Processes auto command (command emitted by tuner hardware).
        /// </summary>
        /// <param name="sender">The command sender.</param>
        /// <param name="e">An <see cref="CyAutoCmdEventArgs"/> instance containing
        /// the event data.</param>
        private void ProcessAutoCmd(object sender, CyAutoCmdEventArgs e)
        {
            // Writes the received command's Id to the console.
            Console.WriteLine("Command received: " + e.Cmd.Id);

            // Received is set on the calling thread before the handoff, so the sender sees it as
            // soon as this handler returns, before the command is actually processed.
            e.Received = true;

            // The command is then processed by the ProcessAutoCmd(e) overload on the UI thread,
            // either queued with BeginInvoke or called directly when already on that thread.
            if (InvokeRequired)
            {
                Action currentMethod = delegate()            
                {
                    ProcessAutoCmd(e);
                };
                BeginInvoke(currentMethod);
                return;
            }
            ProcessAutoCmd(e);
        }
        #endregion
    }
}
