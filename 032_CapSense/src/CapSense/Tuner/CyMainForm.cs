namespace CapSense.Tuner
{
    using ActiproSoftware.UIStudio.Dock;
    using ActiproSoftware.UIStudio.TabStrip;
    using CapSense;
    using CapSense.RegisterMap;
    using CapSense.Tuner.Communication;
    using CapSense.Tuner.Controls;
    using CapSense.Tuner.Controls.Charts;
    using CapSense.Tuner.Controls.Options;
    using CapSense.Tuner.CmdController;
    using CapSense.Tuner.CmdController.Commands;
    using CapSense.Tuner.Forms;
    using CapSense.Tuner.Preferences;
    using CapSense.Tuner.Utils;
    using CapSense.Tuner.Utils.DataStructures;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public partial class CyMainForm : Form, ICyMessageHost
    {
        #region Private constants

        /// <summary>
        /// widget level
        /// 
        /// </summary>
        private const int WIDGET_LEVEL = 0;

        /// <summary>
        /// sensor level
        /// </summary>
        private const int SENSOR_LEVEL = 1;

        /// <summary>
        /// Tag used when information is not found
        /// </summary>
        private const string MISSING_INFO = "-";

        #endregion Private constants

        #region Private variables

        /// <summary>
        /// all of the commands that are to be exposed to the user in the interface should be represented here
        /// </summary>
        private Dictionary<CyCommand, IList<ToolStripMenuItem>> m_cmdMenuItems = null;

        /// <summary>
        /// list of items to map buttons to commands
        /// </summary>
        private Dictionary<CyCommand, IList<ToolStripButton>> m_cmdButtons = null;

        /// <summary>
        /// The command controller
        /// </summary>
        private CyCommandManager m_cmds = null;

        /// <summary>
        /// SDK instance.
        /// CapSenseDeveloperRegisters must always be set to the latest register values on the device,
        /// else attempting an apply to project will result in incorrect changes being merged.
        /// </summary>
        private readonly CyTunerFramework m_fwk;

        /// <summary>
        /// Tuner model.
        /// </summary>
        private readonly CyTuner m_tuner;

        /// <summary>
        /// Flag that defines if current parameters does not correspond to actual device parameters.
        /// </summary>
        private bool m_parametersDirty;

        /// <summary>
        /// Flag that defines if device parameters does not correspond to project parameters;
        /// </summary>
        private bool m_dutParametersDirty;

        /// <summary>
        /// Flag that defines if Tuner parameters are applied to project.
        /// </summary>
        private bool m_appliedToProject;

        private GarbeRiaLogger m_logger;

        /// <summary>
        /// Current gesture Id
        /// </summary>
        private CyEGestureId m_gestureId;

        #region Packet transfer fields

        /// <summary>
        /// Packets count received previously, allows to calculate packet transfer rate.
        /// NOTE: Volatile so ensure correct value is read, since is used by timer.
        /// </summary>
        private volatile uint m_prevPacketsCount;

        /// <summary>
        /// If set to true, ignores any invalid packets received.
        /// </summary>
        private bool m_ignoreInvalidPackets;

        #endregion Packet transfer fields

        #region Timer instances

        /// <summary>
        /// Update GUI timer. It is responsible for performing GUI update for all GUI elements except
        /// for PropertyGrid and status bar.
        /// </summary>
        private Timer m_guiUpdateTimer;

        /// <summary>
        /// Update status bar timer. It is responsible for updating Packet Transfer rate on status bar.
        /// </summary> 
        private Timer m_statusBarUpdateTimer;

        /// <summary>
        /// Update property grid timer. This timer is used for updating PropertyGrid editor. PropertyGrid
        /// has to be updated less frequency than other GUI components since update procedure is quite
        /// CPU intensive.
        /// </summary>
        private Timer m_propertyGridUpdateTimer;

        #endregion

        /// <summary>
        /// Bar chart.
        /// </summary>
        private CyBarChart m_barChart;

        /// <summary>
        /// Sensor data chart in Graph View.
        /// </summary>
        private CySensorDataChart m_snsDataChart;

        /// <summary>
        /// Sensor signal chart in Graph View.
        /// </summary>
        private CySensorSignalChart m_snsSignalChart;

        /// <summary>
        /// Sensor status chart in Graph View.
        /// </summary>
        private CySensorStatusChart m_snsStatusChart;

        /// <summary>
        /// Position chart in Graph View.
        /// </summary>
        private CyPositionChart m_positionChart;

        /// <summary>
        /// Controls that will be represented in Widget View. Every control
        /// element (widget and sensor) should have a corresponding control.
        /// </summary>
        protected List<CyWidgetFrameControl> m_frameControls = new List<CyWidgetFrameControl>();

        /// <summary>
        /// Widget view panel.
        /// </summary>
        private CyWidgetViewPanel m_widgetViewPanel;

        /// <summary>
        /// Currently checked widgets.
        /// </summary>
        private List<CyWidget> m_checkedWidgets;

        /// <summary>
        /// Currently checked sensors.
        /// </summary>
        private List<CySensor> m_checkedSensors;

        /// <summary>
        /// Currently selected widget.
        /// </summary> 
        private CyWidget m_selectedWidget;

        /// <summary>
        /// Currently selected sensor.
        /// </summary> 
        private CySensor m_selectedSensor;

        private SplitContainer m_split_container;

        /// <summary>
        /// Control for SNR chart
        /// </summary>
        private CySnrViewControl m_snrView;

        /// <summary>
        /// Touchpad page
        /// </summary>
        private TabStripPage m_touchpadViewPage;

        /// <summary>
        /// Control for touch pad view
        /// </summary>
        private CyTouchpadViewControl m_touchpadViewControl;

        /// <summary>
        /// List of controls for touch pad view that are represent the list of slaves touchpad widgets
        /// </summary>
        List<CyTouchpadViewControl> m_touchpadViewControlList;

        /// <summary>
        /// Some design rules scaling settings and elements visibility settings
        /// </summary>
        CyTouchpadDisplaySettings m_displaySettings;

        /// <summary>
        /// Gesture page
        /// </summary>
        private TabStripPage m_gestureViewPage;

        /// <summary>
        /// Control for gesture view
        /// </summary>
        private CyGestureViewControl m_gestureViewControl;


        /// <summary>
        /// Active tab page
        /// </summary>
        private CyEGuiTabs m_activeTab;

        /// <summary>
        /// Property indicating whether the form has been disposed.
        /// </summary>
        /// <remarks>
        /// The property is uses to suppress toolWindow.Hide() when the form is closed
        /// because it causes many access violations and cause any unhandled exception. 
        /// The consequence is to produce serious problems in Tuner's work.   
        /// </remarks> 
        private Boolean m_isDisposed = false;

        /// <summary>
        /// Time stamp of when packet rate calculation is started
        /// </summary>
        private DateTime m_packetRateStartTime;

        #endregion Private variables

        #region Designer controls

        private IContainer components;
        private MenuStrip m_mainMenu;
        private PropertyGrid m_propertyGrid;
        private ToolStripMenuItem m_menuFile;
        private ToolStripMenuItem m_menuApplyToDevice;
        private ToolStripMenuItem m_menuApplyToProject;
        private ToolStripMenuItem m_menuView;
        private ToolStripMenuItem m_menuTools;
        private ToolStripMenuItem m_menuHelp;
        private DockManager m_dock_manager;
        private ToolWindow m_twWidgetExplorer;
        private ToolWindow m_twWidgetSensorParameters;
        private ToolStripMenuItem m_menuProtocolConfiguration;
        private ToolStripSeparator m_menuFileSeparator1;
        private ToolStripMenuItem m_menuSaveGraph;
        private ToolStripSeparator m_menuFileSeparator2;
        private ToolStripMenuItem m_menuExit;
        private ToolStripMenuItem m_restore_default_layout_menu;
        private ToolStripSeparator m_menuViewSeparator1;
        private ToolStripMenuItem m_menuViewWidgetExplorer;
        private ToolStripMenuItem m_menuViewWidgetSensorParameters;
        private ToolStripMenuItem m_menuGraphSetup;
        private ToolStripMenuItem m_menuHelpContents;
        private ToolStripSeparator m_menuHelpSeparator1;
        private ToolStripMenuItem m_menuAbout;
        private CheckBox m_chbDisplayTouchSignalGraph;
        private Label m_lblNumSamples;
        private StatusStrip m_status_strip;
        private ToolStripStatusLabel m_tsslStatusLabel;
        private ToolStripStatusLabel m_tsslBridgeStatusLabel;
        private ToolStripStatusLabel m_tsslBridgeStatusValue;
        private ToolStripStatusLabel m_tsslSlaveAddressLabel;
        private ToolStripStatusLabel m_tsslSlaveAddressValue;
        private ToolStripStatusLabel m_refresh_rate_label;
        private ToolStripStatusLabel m_tsslRefreshRate;
        private ContextMenuStrip m_context_menu;
        private ToolStripMenuItem m_send_to_back;
        private ToolStripMenuItem m_bring_to_front;
        private ToolStripMenuItem m_rotate_clockwise;
        private ToolStripMenuItem m_rotate_counter_clockwise;
        private ToolStripMenuItem m_flip_sensors;
        private ToolStripMenuItem m_flip_columns_sensors;
        private ToolStripMenuItem m_flip_rows_sensors;
        private ToolStripMenuItem m_flip_column_row_sensors;
        private ToolStripMenuItem m_zoom_in;
        private ToolStripMenuItem m_zoom_out;
        private ToolStrip m_tool_strip;
        private ToolStripLabel m_select_port_label;
        private ToolStripComboBox m_cbSelectPort;
        private ToolStripButton m_tsbConnect;
        private ToolStripMenuItem loggingSettingsToolStripMenuItem;
        private ToolStripSeparator m_menuToolsSeparator1;
        private ToolStripMenuItem writeLogFileToolStripMenuItem;
        private ToolStripButton m_tsbProtocolConfiguration;
        private ToolStripSeparator toolStripSeparator1;
        private DockContainerContainer m_dockWidgetExplorer;
        private ToolWindowContainer toolWindowContainer1;
        private ToolWindowContainer toolWindowContainer2;
        private CyCheckedColorComboBox m_ccbox;
        private ToolWindow m_twGraphSetup;
        private ToolWindowContainer m_twcGraphSetup;
        private Label m_thresholds_label;
        private NumericUpDown m_numSamples;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel m_pnlGraphSettings;
        private Panel m_panelThresholds;
        private Panel m_config_parameters_widget_panel;
        private TableLayoutPanel tableLayoutPanel1;
        private Label m_lblSelectedItemType;
        private Label m_lblSelectedItemName;
        private TabStrip m_tabs;
        private TabStripPage m_widgetViewPage;
        private TabStripPage m_graphViewPage;
        private ToolStripStatusLabel m_tsslI2cClockLabel;
        private ToolStripStatusLabel m_tsbSpaceLabel;
        private ToolStripStatusLabel m_tsslI2cClockValue;
        private ToolStripStatusLabel m_tsbSpaceLabel2;
        private ToolStripStatusLabel m_tsslSupplyVoltageLabel;
        private ToolStripStatusLabel m_tsslSupplyVoltageValue;
        private ToolStripButton m_tsbUndo;
        private ToolStripButton m_tsbDefaults;
        private ToolStripButton m_tsbApplyToDevice;
        private ToolStripButton m_tsbApplyToProject;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton m_tsbStart;
        private CheckBox m_chbShowLegend;
        private ToolStripMenuItem m_menuViewSnrCalculation;
        private ToolStripMenuItem m_menuCommunication;
        private ToolStripMenuItem m_menuConnect;
        private ToolStripMenuItem m_menuDisconnect;
        private ToolStripMenuItem m_menuStart;
        private ToolStripMenuItem m_menuStop;
        private ToolStripSeparator m_menuExecuteSeparator1;
        private ToolStripButton m_tsbDisconnect;
        private ToolStripButton m_tsbStop;
        private ToolStripMenuItem m_menuOptions;
        private CyExtTreeView m_treeWidgetExplorer;
        private CheckBox m_chbShowMarks;
        private TabStripPage m_snrViewPage;
        private DockContainerContainer dockContainerContainer2;
        private ToolStripStatusLabel m_connection_status;
        private ToolStripButton m_tsbLogging;
        private ToolStripButton m_tsbClear;
        private Panel m_pnlReadMode;
        private GroupBox m_gbReadMode;
        private RadioButton m_rbAsyncRead;
        private RadioButton m_rbSyncRead;
        private ToolStripStatusLabel m_tsslLogging;
        private ToolWindowContainer m_twcEventHistory;
        private ToolWindow toolWindow1;
        private CyEventHistory m_gestureEventHistory;
        private ToolStripSeparator toolStripSeparator4;
        private ErrorProvider m_errorProvider;
        private ToolStripStatusLabel m_tsslLoggingLabel;
        private ToolStripMenuItem m_menuLoadConfig;
        private ToolStripMenuItem m_menuSaveConfig;

        #endregion Designer controls

        #region Private  command controller

        /// <summary>
        /// Launches the device selection dialog for communications.
        /// </summary>
        /// <param name="args"></param>
        public void LaunchCommunicationSetup(object[] args)
        {
            bool wasConnected = m_fwk.Communication.IsConnected;
            string oldPort = m_fwk.Communication.SelectedPort;
            m_fwk.Communication.LaunchCommunicationSetup(this);
            // Whenever a connection was open before the dialog, the device is reconnected on the
            // port chosen now. The port comparison adds nothing beyond wasConnected, so
            // reconnecting also happens when the port is unchanged.
            if (wasConnected || (wasConnected && (oldPort != m_fwk.Communication.SelectedPort)))
            {
                // if setup launched while connected it will resolt in device disconnecting and conecting again
                string newPort = m_fwk.Communication.SelectedPort;
                // The port name is passed as the single element that Connect reads from args,
                // which keeps Connect from falling back to the SelectedPort lookup.
                Connect(new[] { newPort });
            }
        }

        /// <summary>
        /// Connects to the device.
        /// </summary>
        /// <param name="args">name of the port to connect to</param> 
        public void Connect(object[] args)
        {
            // select port to connect to: if port not given in params select same as in 
            // ComboBox or if there is nothing there, select the 1st one
            string port = args != null && args.Length == 1 ? (string)args[0]
                                                             : m_fwk.Communication.SelectedPort;
            // Selection has to succeed before Connect is attempted. A port that cannot be selected
            // sends the user to the setup dialog rather than to an error message.
            CyECommError selectError = m_fwk.Communication.SelectPort(port);
            // connect
            if (CyECommError.SUCCESS != selectError)
            {
                // This can recurse: the setup dialog reconnects through Connect when a connection
                // was already open, and a port that still fails selection opens the dialog again.
                LaunchCommunicationSetup(null);
            }
            else if (CyECommError.SUCCESS == m_fwk.Communication.Connect())
            {
                // memorize the port
                m_tuner.Preferences.View.LastConnectedPort = m_fwk.Communication.SelectedPort;
                // The port is only stored as the last connected port after a successful connect.
                // StopCommunication clears it again.
                UpdateGuiConnected();
            }
            else
            {
                // This resets the GUI and timers to the disconnected state so that a half-open
                // connection does not leave commands enabled.
                Disconnect(null);
                UpdateStatus(TunerResources.UnableConnect);
            }

            // Starting the timer only when it is not yet enabled keeps the packet rate start time
            // from being reset on a reconnect while it is already running.
            if (m_fwk.Communication.IsConnected && !m_statusBarUpdateTimer.Enabled)
            {
                m_statusBarUpdateTimer.Start();
                // This time stamp pairs with m_prevPacketsCount to work out the transfer rate, so
                // it must be set together with the timer start.
                m_packetRateStartTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Disconnects from the device.
        /// </summary>
        /// <param name="args"></param>
        public void Disconnect(object[] args)
        {
            // Disconnect can be raised from a thread other than the UI thread. The call is posted
            // to the UI thread because the timers and controls touched below are only valid there.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate()
                {
                    Disconnect(args);
                });
                return;
            }

            // Streaming is stopped before the port is closed, so the GUI timer does not read data
            // from a closed connection.
            StopCommunication(null);

            m_fwk.Communication.Disconnect();

            // The status bar timer is stopped only here on the disconnect path, because
            // StopCommunication leaves it running while the connection is still open.
            m_statusBarUpdateTimer.Stop();

            UpdateGuiDisconnected();
        }

        /// <summary>
        /// Starts the communication with the device.
        /// </summary>
        /// <param name="args"></param>
        public void StartCommunication(object[] args)
        {
            // start communication
            m_fwk.Communication.Start();

            // start updates
            m_guiUpdateTimer.Start();
            // The property grid timer is optional because refreshing the grid is CPU heavy.
            // StopCommunication stops it without checking this flag.
            if (IsPropertyGridUpdateNeeded)
            {
                m_propertyGridUpdateTimer.Start();
            }

            // place the CyTunerFramework in the Start state
            UpdateCommandsForStates();
            // enable left checkboxes on SNR chart and Threshold column in Grid view        
            m_snrView.UpdateConnectedState(true);
        }

        /// <summary>
        /// Stops the communication with the device.
        /// </summary>
        /// <param name="args"></param>
        public void StopCommunication(object[] args)
        {
            // This mirrors Disconnect: calls from other threads are posted to the UI thread, and
            // this call then returns at once without waiting for the stop.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate()
                {
                    StopCommunication(args);
                });
                return;
            }

            // The device stream is stopped before the GUI timer, so no further packets are fed
            // into widgets that are about to be reset.
            m_fwk.Communication.Stop();

            // stop updates.
            m_guiUpdateTimer.Stop();
            // Widget controls and bar chart data are cleared so that stale values from the last
            // stream are not left on screen while stopped.
            ResetWidgetControls();
            m_barChart.ClearData();

            // place the CyTunerFramework in the Stopped state
            UpdateStatus(String.Empty);
            // Commands are refreshed after the stop so that Start, Stop and related buttons match
            // the stopped state.
            UpdateCommandsForStates();
            ToggleSyncModeAvailability(true);

            m_snrView.UpdateConnectedState(false);
            // The ignore flag applies to one streaming session only and is reset so the next start
            // reports invalid packets again.
            m_ignoreInvalidPackets = false;
            m_propertyGridUpdateTimer.Stop();

            // Clear gesture ID and note label if status is Stop
            m_gestureId = CyEGestureId.NoGesture;
            // The touchpad and gesture views can be null when the design has no such widgets.
            if (m_touchpadViewControl != null)
            {
                m_touchpadViewControl.Clear();
            }
            if (m_gestureViewControl != null)
            {
                // Passing NO_GESTURE with 0 clears the gesture label shown in the gesture view.
                m_gestureViewControl.ProcessGesture(m_gestureId, 0);
            }
            // Clearing the port here means a stopped session is not remembered as the last
            // connected port.
            m_tuner.Preferences.View.LastConnectedPort = String.Empty;
        }


        /// <summary>
        /// Applies the parameters in the Current configuration to the device's RAM.
        /// It also sets the current parameters on the device as the device defaults.
        /// </summary>
        /// <param name="args"></param>
        private void ApplyToDevice(object[] args)
        {
            // do nothing if parameters are invalid
            string errors = CyTuner.GetWidgetSensorPropertiesErrors(m_tuner.CurrentParameters);
            // Invalid parameters are never sent. The error text is appended to the generic
            // configuration error message.
            if (!String.IsNullOrEmpty(errors))
            {
                ShowError(TunerResources.ConfigurationErrors + errors);
                return;
            }

            // Only a successful merge or an empty change set counts as applied. Any other status
            // leaves the dirty flags and the device untouched.
            CyEMergeStatus status = m_tuner.ApplyToDevice();
            if (status == CyEMergeStatus.MergeDone
                || status == CyEMergeStatus.NoDiff)
            {
                // as the parameters are applied to the device, they are considered as device defaults
                m_tuner.SetDeviceParametersAsDefault();
                // The device defaults changed, so the grid is redrawn to show the new default
                // markers.
                m_propertyGrid.Refresh();

                // The device now matches the tuner parameters, so only the device dirty flag is
                // cleared. Project dirtiness is tracked separately in m_parametersDirty.
                m_dutParametersDirty = false;
                UpdateCommandsForStates();

                // The register image is built from the current parameters and wrapped in a mailbox
                // that the communication layer writes.
                var ram = new CyRegRam(m_tuner.CurrentParameters);
                var mbx = new CyMailbox(ram.GetByteArray());
                // The current status text is saved first so it can be restored after the temporary
                // writing message.
                var exStatus = GetStatus();
                UpdateStatus(TunerResources.WritingStatus);

                // While streaming, the mailbox is left for the real time loop to write, and the
                // status is not restored here. When idle, it is written at once below.
                m_fwk.Communication.RealTimeWriteMailbox = mbx;
                if (!m_fwk.Communication.IsRunning)
                {
                    CyECommError err = m_fwk.Communication.WriteToRam();
                    if (CyECommError.SUCCESS != err)
                    {
                        m_fwk.Communication.ShowCommErrorMessage(err);
                    }
                    // The previous status is restored whether the write succeeded or failed.
                    UpdateStatus(exStatus);
                }

                //Update the position of the charts' threshold lines
                m_barChart.UpdateActiveLinePositions();
                m_snsSignalChart.UpdateActiveLinePositions();
            }
        }

        /// <summary>
        /// Applies the parameters in the Current configuration automatically to the project
        /// without asking the user.
        /// </summary>
        /// <param name="args"></param>
        private void ApplyToProject(object[] args)
        {
            // do nothing if parameters are invalid
            string errors = CyTuner.GetWidgetSensorPropertiesErrors(m_tuner.CurrentParameters);
            // This uses the same validation as ApplyToDevice, so neither target ever receives
            // parameters that have errors.
            if(!String.IsNullOrEmpty(errors))
            {
                ShowError(TunerResources.ConfigurationErrors + errors);
                return;
            }

            // SilentMode with ForceAllChanges merges every difference between the current and
            // initial widgets without asking the user.
            CyEMergeStatus status = CyTunerDiff.MergeTunerConfig(
                                m_tuner.CurrentParameters.Widgets,
                                m_tuner.InitialParameters.Widgets,
                                CyEMergeMode.Automatic,
                                CyEMergeStrategy.AllChanged,
                                null);

            if (status == CyEMergeStatus.MergeDone
                || status == CyEMergeStatus.NoDiff)
            {
                // Only the project dirty flag is cleared here. m_dutParametersDirty belongs to the
                // device apply path.
                m_appliedToProject = true;
                m_propertyGrid.Refresh();

                m_parametersDirty = false;
                UpdateCommandsForStates();
            }
        }

        private void LoadConfig(object[] args)
        {
            m_tuner.LoadConfigurationFromFile();
        }

        private void SaveConfig(object[] args)
        {
            m_tuner.SaveConfigurationToFile();
        }

        /// <summary>
        /// Displays the Tuner's options window.
        /// </summary>
        /// <param name="args"></param>
        private void ShowOptions(object[] args)
        {
            // An optional first argument selects the options page to open. When there are no
            // arguments, an empty string leaves the default page selected.
            string selectedPage = (args != null && args.Length > 0) ? args[0].ToString() : "";

            using (CyOptionsForm dlg = new CyOptionsForm(m_tuner.Preferences.Options,
                m_tuner.Preferences.Layout, selectedPage))
            {
                // Apply in the dialog updates the preferences while the dialog is still open. The
                // handler is detached after ShowDialog so the disposed dialog does not hold a
                // reference to the form.
                EventHandler<CyOptionsEventArgs> handler = (sender, e) =>
                {
                    UpdateOptionsPreferences(e.Preferences);
                };
                dlg.ApplyButtonClick += handler;
                dlg.ShowDialog();
                // The preferences are applied again after closing, because OK does not raise
                // ApplyButtonClick. This runs even when the dialog was cancelled.
                dlg.ApplyButtonClick -= handler;
            }
            //need also to apply settings when form is closed using OK button 
            UpdateOptionsPreferences(m_tuner.Preferences.Options);
        }

        /// <summary>
        /// Manage state of log to file. Current state is taken from checkbox state on menu item.
        /// When making transition to "ON" state there is possible error condition since log file
        /// is not selected. In such stiation this method shows error dialog and set logging to
        /// "OFF" state.
        /// </summary> 
        private void StartStopLog(object[] args)
        {
            // This toggles: a running log is stopped, otherwise every check below must pass before
            // logging starts.
            if (m_logger.IsLogRunning)
            {
                SetLoggingActive(false);
            }
            else
            {
                string logFile = m_tuner.Preferences.Options.Logging.LogFile;
                bool logAppend = m_tuner.Preferences.Options.Logging.LogAppend;
                int logDuration = m_tuner.Preferences.Options.Logging.LogDuration;

                // Overwrite is only asked about when appending is off and the file already exists.
                // No clears the name so the user is asked for a new file below.
                if (!String.IsNullOrEmpty(logFile) && !logAppend && File.Exists(logFile))
                {
                    DialogResult ret = ShowYesNoCancel(TunerResources.FileOverwriteConfirm, logFile);
                    if (ret == DialogResult.Cancel)
                    {
                        SetLoggingActive(false);
                        return;
                    }
                    else if (ret == DialogResult.No)
                    {
                        logFile = "";
                    }
                }

                // A file picker is shown when no name is set, and its result is saved to
                // preferences even when it is empty.
                if (String.IsNullOrEmpty(logFile))
                {                    
                    logFile = CyLoggingOptionsControl.SelectLogFile(logFile);
                    m_tuner.Preferences.Options.Logging.LogFile = logFile;
                }
                // A cancelled picker leaves the name empty, and logging stays off.
                if (String.IsNullOrEmpty(logFile))
                {
                    SetLoggingActive(false);
                    return;
                }

                // When nothing is selected for logging, the user can open the Logging options page
                // to choose data. The check is then repeated, because the choice may still be
                // empty.
                if (!m_logger.HasDataToLog)
                {
                    DialogResult res = ShowYesNoCancel(TunerResources.LoggingNoData);
                    if (res == DialogResult.Yes)
                    {
                        ShowOptions(new string[] { TunerResources.OptionsNodeLogging });
                    }
                    if(!m_logger.HasDataToLog)
                    {
                        SetLoggingActive(false);
                        return;
                    }
                }

                // StartLog can throw, for example on file access errors. The GUI is switched to
                // active only after it succeeds, so the button never shows logging that did not
                // start.
                try
                {
                    m_logger.StartLog(logFile, logAppend, logDuration);
                    SetLoggingActive(true);
                }
                catch (Exception ex)
                {
                    ShowError(TunerResources.WriteLogFileError, logFile, ex.Message);
                    SetLoggingActive(false);
                }
            }
        }

        /// <summary>
        /// Set logging state to active/inactive on GUI. Loggin is stopped in case of transition
        /// from active state to inactive state.
        /// </summary>
        /// <param name="active"></param>
        private void SetLoggingActive(bool active)
        {
            // The logger is stopped only when it is running, so calling this with false is
            // harmless if no log is open.
            if (!active && m_logger.IsLogRunning)
            {
                m_logger.StopLog();
            }
            m_tsbLogging.Checked = active;
            m_tsbLogging.Image = active
                               ? TunerImages.LoggingOn
                               : TunerImages.Logging;
            m_tsslLogging.Text = active
                     ? TunerResources.StatusLabelLoggingOn
                     : TunerResources.StatusLabelLoggingOff;
            m_tsslLogging.ForeColor = active ? Color.Green : SystemColors.ControlText;
        }

        /// <summary>
        /// Launches the Tuner's About Box window.
        /// </summary>
        /// <param name="args"></param>
        private void AboutBoxCmd(object[] args)
        {
            using (CyAboutDialog dialog = new CyAboutDialog())
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Pops up the chip's Touch Sensing System PSoC101 Specifications file.
        /// </summary>
        /// <param name="args"></param>
        private void ShowHelp(object[] args)
        {
            // The file must exist before Process.Start is called, because starting a missing file
            // can hang the tool. An empty or missing path does nothing at all.
            string path = m_tuner.CurrentParameters.GetDatasheetPath();
            // unfortunately, Windows doesn't provide a timeout on Process.Start, 
            // so I must check to see if the file exists before attempting to start up 
            // the process, otherwise Tuner will hang.
            if (!String.IsNullOrEmpty(path) && File.Exists(path))
            {
                Process.Start(path);
            }
        }

        /// <summary>
        /// Closes the application.
        /// </summary>
        /// <param name="args"></param>
        private void Exit(object[] args)
        {
            Close();
        }

        /// <summary>
        /// Saves the current graph to a file.
        /// </summary>
        /// <param name="args"></param>
        private void SaveGraph(object[] args)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.AddExtension = true;
                sfd.Filter = "PNG files (*.png)|*.png|JPG files (*.jpg)|*.jpg"
                        + "|GIF files (*.gif)|*.gif|All files (*.*)|*.*";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The export depends on the active tab. Graph View exports all four charts
                    // together, and other tabs write nothing even after the user picks a file.
                    switch (m_activeTab)
                    {
                        case CyEGuiTabs.WidgetView:
                            CyTunerGuiHelper.ExportChartToFile(sfd.FileName, m_barChart);
                            break;
                        case CyEGuiTabs.GraphView:
                            CyTunerGuiHelper.ExportChartsToFile(sfd.FileName,
                                m_snsDataChart, m_snsSignalChart,
                                m_snsStatusChart, m_positionChart);
                            break;
                        case CyEGuiTabs.SnrView:
                            CyTunerGuiHelper.ExportChartToFile(sfd.FileName, m_snrView.SnrChart);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #region ICyMessageHost

        public void ShowError(string format, params string[] args)
        {
            MessageBox.Show(this, string.Format(format, args), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public DialogResult ShowYesNoCancel(string format, params string[] args)
        {
            return MessageBox.Show(this, string.Format(format, args), Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public DialogResult ShowOkCancel(string format, params string[] args)
        {
            return MessageBox.Show(this, string.Format(format, args), Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        #endregion

        /// <summary>
        /// Initializes the commands and the command manager for easy launching of the tuner app's
        /// commands. This provides a central point for using the commands, so that they can be
        /// launched by internal code and UI controls, like menu items and buttons.
        /// </summary>
        private void InitializeCommands()
        {
            // Every command the menus or buttons use must be registered here, because the wiring
            // methods look commands up by type.
            m_cmds.AddCommand(new CyExitCmd(m_cmds, Exit));
            m_cmds.AddCommand(new CyHelpCmd(m_cmds, ShowHelp));
            m_cmds.AddCommand(new CySaveGraphCmd(m_cmds, SaveGraph));
            m_cmds.AddCommand(new CyAboutBoxCmd(m_cmds, AboutBoxCmd));
            m_cmds.AddCommand(new CyStopCmd(m_cmds, StopCommunication));
            m_cmds.AddCommand(new CyStartCmd(m_cmds, StartCommunication));
            m_cmds.AddCommand(new CyConnectCmd(m_cmds, Connect));
            m_cmds.AddCommand(new CyApplyToDeviceCmd(m_cmds, ApplyToDevice));
            m_cmds.AddCommand(new CyApplyToProjectCmd(m_cmds, ApplyToProject));
            m_cmds.AddCommand(new CyDisconnectCmd(m_cmds, Disconnect));
            m_cmds.AddCommand(new CyProtocolConfigCmd(m_cmds, LaunchCommunicationSetup));
            m_cmds.AddCommand(new CyOptionsCmd(m_cmds, ShowOptions));
            // ApplyToProject is registered a second time here.
            m_cmds.AddCommand(new CyApplyToProjectCmd(m_cmds, ApplyToProject));
            m_cmds.AddCommand(new CyLoggingCmd(m_cmds, StartStopLog));
            m_cmds.AddCommand(new CyLoadConfigCmd(m_cmds, LoadConfig));
            m_cmds.AddCommand(new CySaveConfigCmd(m_cmds, SaveConfig));
        }

        /// <summary>
        /// Wire up the menus to be handled by the command system. This allows users to execute commands via the
        /// menu and allows the menu to change based on the command's handling.
        /// </summary>
        private void WireMenus()
        {
            WireMenuItem(m_menuAbout, CyECommandType.About);
            WireMenuItem(m_menuLoadConfig, CyECommandType.LoadConfig);
            WireMenuItem(m_menuSaveConfig, CyECommandType.SaveConfig);
            WireMenuItem(m_menuApplyToDevice, CyECommandType.ApplyToDevice);
            WireMenuItem(m_menuApplyToProject, CyECommandType.ApplyToProject);
            WireMenuItem(m_menuSaveGraph, CyECommandType.SaveGraph);
            WireMenuItem(m_menuExit, CyECommandType.Exit);
            WireMenuItem(m_menuConnect, CyECommandType.Connect);
            WireMenuItem(m_menuDisconnect, CyECommandType.Disconnect);
            WireMenuItem(m_menuStart, CyECommandType.Start);
            WireMenuItem(m_menuStop, CyECommandType.Stop);
            WireMenuItem(m_menuProtocolConfiguration, CyECommandType.ProtocolConfiguration);
            WireMenuItem(m_menuHelpContents, CyECommandType.Help);
            WireMenuItem(m_menuOptions, CyECommandType.Options);
        }

        /// <summary>
        /// Buttons are bound to the same command objects as the menu items, so state changes of a
        /// command update both.
        /// </summary>
        private void WireButtons()
        {
            WireButton(m_tsbApplyToDevice, CyECommandType.ApplyToDevice);
            WireButton(m_tsbApplyToProject, CyECommandType.ApplyToProject);
            WireButton(m_tsbConnect, CyECommandType.Connect);
            WireButton(m_tsbDisconnect, CyECommandType.Disconnect);
            WireButton(m_tsbStart, CyECommandType.Start);
            WireButton(m_tsbStop, CyECommandType.Stop);
            WireButton(m_tsbProtocolConfiguration, CyECommandType.ProtocolConfiguration);
            WireButton(m_tsbLogging, CyECommandType.Logging);
        }

        /// <summary>
        /// Wires up the specified menu item to be handled by the specified command. Allows
        /// us to control the menu's state based on the command's state, and allows the command to be executed by the
        /// menu item.
        /// </summary>
        /// <param name="item">The menu item to be handled by a command.</param>
        /// <param name="cmdType">The command type of the command that will be handling the menu item.</param>
        private void WireMenuItem(ToolStripMenuItem item, CyECommandType cmdType)
        {
            // This assumes the command type was registered in InitializeCommands, because cmd is
            // used without a null check.
            CyCommand cmd = m_cmds.GetCommandByType(cmdType);
            item.Tag = cmd;
            item.Click += MenuItemClicked;
            item.Enabled = cmd.Enabled;

            IList<ToolStripMenuItem> menus = null;
            // One command can drive several menu items, so items are kept in a list for each
            // command and added on first use.
            if (m_cmdMenuItems.ContainsKey(cmd))
            {
                menus = m_cmdMenuItems[cmd];
            }
            else
            {
                menus = new List<ToolStripMenuItem>();
                m_cmdMenuItems[cmd] = menus;
            }

            menus.Add(item);

            // set up the enabled behavior
            item.Enabled = cmd.Enabled;
            // Each call adds handlers to the command, so wiring the same command through several
            // items attaches the handlers several times.
            cmd.EnabledChanged += MenuItemsEnableChanged;
            cmd.VisibleChanged += MenuItemsVisibleChanged;
        }
        #endregion Private  command controller
    }
}
