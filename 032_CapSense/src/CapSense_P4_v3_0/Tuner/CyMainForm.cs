namespace CapSense_P4_v3_0.Tuner
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Forms;

    using ActiproSoftware.UIStudio;
    using ActiproSoftware.UIStudio.Dock;
    using ActiproSoftware.UIStudio.TabStrip;

    using Steema.TeeChart;
    using Steema.TeeChart.Drawing;
    using Steema.TeeChart.Styles;

    using CapSense_P4_v3_0;
    using CapSense_P4_v3_0.Tuner;
    using CapSense_P4_v3_0.Tuner.Communication;
    using CapSense_P4_v3_0.Tuner.Controls;

    using CapSense_P4_v3_0.Tuner.Forms;
    using CapSense_P4_v3_0.Tuner.Preferences;
    using CapSense_P4_v3_0.Tuner.Utils;
    using CapSense_P4_v3_0.Tuner.CmdController;
    using CapSense_P4_v3_0.Tuner.CmdController.Commands;

    using CapSense_P4_v3_0.RegisterMap;
    using CapSense_P4_v3_0.Tuner.Controls.Charts;

    using CapSense_P4_v3_0.Tuner.Utils.DataStructures;

    /// <summary>
    /// Main Window of CapSense application.
    /// </summary>
    /// <remarks>
    /// Introduces Command pattern to provide control over menus, toolbars and
    /// keyboard shortcuts. All commands are initialized in "InitializeCommands" function
    /// and added to CyCommandManager class, which takes care of mapping the commands
    /// and their properties to corresponding conrols (menus or toolbars).
    /// </remarks>
    public partial class CyMainForm : Form
    {
        #region Private constants and data

        /// <summary>
        /// Level indices for the widget and sensor levels.
        /// </summary>
        private const Int32 WIDGET_LEVEL = 0;
        private const Int32 SENSOR_LEVEL = 1;
        private const string MISSING_INFO = "-";

        /// <summary>
        /// Maps commands to menu items that share the same command. This dictionary
        /// is used to enable/disable menu items that share commands
        /// </summary>
        private Dictionary<CyCommand, IList<ToolStripMenuItem>> m_cmdMenuItems;

        /// <summary>
        /// Maps commands to toolbar buttons that share the same command as their main menu items.
        /// This dictionary is used to enable/disable toolbar buttons to ensure all corresponding
        /// menu items and buttons maintain the same state.
        /// </summary>
        private Dictionary<CyCommand, IList<ToolStripButton>> m_cmdButtons;

        /// <summary>
        /// Mananges the CapSense commands
        /// </summary>
        private CyCommandManager m_cmds;

        /// <summary>
        /// Tuner parameters (Current Tuner Widget Parameters)
        /// </summary>
        private CyTunerParameters m_parameters;

        /// <summary>
        /// A snapshot copy of Tuner parameters. This is the initial state read-in from 
        /// the device when the Tuner first connects to the device.
        /// </summary>
        private readonly CyTunerParameters m_initialParameters;

        /// <summary>
        /// A snapshot copy of Tuner parameters. This represents the last apply to device
        /// or initial state from device.
        /// </summary>
        private CyTunerParameters m_dutParameters;

        /// <summary>
        /// A snapshot copy of Tuner parameters. These are the parameters used by the 
        /// charts to display the widget/sensor thresholds.
        /// </summary>
        private CyTunerParameters m_chartParams;

        private CyPreferences m_preferences;
        /// <summary>
        /// Set when the edited parameters differ from the project; cleared by ApplyToProject.
        /// </summary>
        private bool m_parametersDirty;
        /// <summary>
        /// Set when the edited parameters differ from what was last written to the device; cleared
        /// by ApplyToDevice.
        /// </summary>
        private bool m_dutParametersDirty;
        /// <summary>
        /// Becomes true after a merge into the project changed something; nothing shown here clears
        /// it.
        /// </summary>
        private bool m_appliedToProject;

        /// <summary>
        /// RegisterMap.Ram Object for Currently modified Tuner Parameters
        /// </summary>
        private CyRegRam m_currentRegRam;

        /// <summary>
        /// RegisterMap.Ram Object to be used by Charts
        /// </summary>
        private CyRegRam m_chartRegRam;

        /// <summary>
        /// RegisterMap.Ram Object to represented what DUT has in memory currently
        /// </summary>
        private CyRegRam m_dutRegRam;

        /// <summary>
        /// Handles Tuner's communication with the device.
        /// </summary>
        private CyCommunication m_communication;

        /// <summary>
        /// Number of packets received by call to OnStart. Used to determined
        /// FPS in OnUpdateGUI function.
        /// </summary>
        private volatile UInt32 m_prevPacketsCount;

        /// <summary>
        /// When this is set to true, driver does not throw exception when DLL packet has
        /// bad checksum.
        /// </summary>
        private bool m_ignoreInvalidPackets;

        private System.Windows.Forms.Timer m_guiUpdateTimer;
        private System.Windows.Forms.Timer m_statusBarUpdateTimer;
        private System.Windows.Forms.Timer m_propertyGridUpdateTimer;

        private CyTunerAuto m_automation;

        private CyBarChart m_barChart;
        private CySensorDataChart m_snsDataChart;
        private CySensorSignalChart m_snsSignalChart;
        private CySensorStatusChart m_snsStatusChart;
        private CyPositionChart m_positionChart;
        protected List<CyWidgetFrameControl> m_frameControls;
        private CyWidgetViewPanel m_widgetViewPanel;
        private List<CyWidget> m_checkedWidgets;
        private List<CySensor> m_checkedSensors;
        private CyWidget m_selectedWidget;
        private CySensor m_selectedSensor;
        private System.Windows.Forms.SplitContainer m_split_container;
        private CySnrViewControl m_snrView;
        private List<ActiproSoftware.UIStudio.TabStrip.TabStripPage> m_touchpadViewPages;
        private List<CyTouchpadViewControl> m_touchpadViewControlList;
        private CyEGuiTabs m_activeTab;
        private bool m_hasCsdHeatMap;
        private bool m_hasCsxHeatMap;
        private bool m_hasHeatMap;

        #endregion

        #region Designer controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip m_mainMenu;
        private System.Windows.Forms.PropertyGrid m_propertyGrid;
        private System.Windows.Forms.ToolStripMenuItem m_menuFile;
        private System.Windows.Forms.ToolStripMenuItem m_menuApplyToDevice;
        private System.Windows.Forms.ToolStripMenuItem m_menuApplyToProject;
        private System.Windows.Forms.ToolStripMenuItem m_menuView;
        private System.Windows.Forms.ToolStripMenuItem m_menuTools;
        private System.Windows.Forms.ToolStripMenuItem m_menuHelp;
        private ActiproSoftware.UIStudio.Dock.DockManager m_dock_manager;
        private ActiproSoftware.UIStudio.Dock.ToolWindow m_twWidgetExplorer;
        private ActiproSoftware.UIStudio.Dock.ToolWindow m_twWidgetSensorParameters;
        private System.Windows.Forms.ToolStripMenuItem m_menuProtocolConfiguration;
        private System.Windows.Forms.ToolStripSeparator m_menuFileSeparator1;
        private System.Windows.Forms.ToolStripMenuItem m_menuSaveGraph;
        private System.Windows.Forms.ToolStripSeparator m_menuFileSeparator2;
        private System.Windows.Forms.ToolStripMenuItem m_menuExit;
        private System.Windows.Forms.ToolStripMenuItem m_restore_default_layout_menu;
        private System.Windows.Forms.ToolStripSeparator m_menuViewSeparator1;
        private System.Windows.Forms.ToolStripMenuItem m_menuViewWidgetExplorer;
        private System.Windows.Forms.ToolStripMenuItem m_menuViewWidgetSensorParameters;
        private System.Windows.Forms.ToolStripMenuItem m_menuGraphSetup;
        private System.Windows.Forms.ToolStripMenuItem m_menuHelpContents;
        private System.Windows.Forms.ToolStripSeparator m_menuHelpSeparator1;
        private System.Windows.Forms.ToolStripMenuItem m_menuAbout;
        private System.Windows.Forms.CheckBox m_chbDisplayTouchSignalGraph;
        private System.Windows.Forms.Label m_lblNumSamples;
        private System.Windows.Forms.Button m_btnClearCharts;
        private System.Windows.Forms.StatusStrip m_status_strip;
        private System.Windows.Forms.ToolStripStatusLabel m_tsslStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel m_tsslBridgeStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel m_tsslBridgeStatusValue;
        private System.Windows.Forms.ToolStripStatusLabel m_tsslSlaveAddressLabel;
        private System.Windows.Forms.ToolStripStatusLabel m_tsslSlaveAddressValue;
        private System.Windows.Forms.ToolStripStatusLabel m_refresh_rate_label;
        private System.Windows.Forms.ToolStripStatusLabel m_tsslRefreshRate;
        private System.Windows.Forms.ContextMenuStrip m_context_menu;
        private System.Windows.Forms.ToolStripMenuItem m_send_to_back;
        private System.Windows.Forms.ToolStripMenuItem m_bring_to_front;
        private System.Windows.Forms.ToolStripMenuItem m_rotate_clockwise;
        private System.Windows.Forms.ToolStripMenuItem m_rotate_counter_clockwise;
        private System.Windows.Forms.ToolStripMenuItem m_flip_sensors;
        private System.Windows.Forms.ToolStripMenuItem m_flip_columns_sensors;
        private System.Windows.Forms.ToolStripMenuItem m_flip_rows_sensors;
        private System.Windows.Forms.ToolStripMenuItem m_flip_column_row_sensors;
        private System.Windows.Forms.ToolStripMenuItem m_zoom_in;
        private System.Windows.Forms.ToolStripMenuItem m_zoom_out;
        private System.Windows.Forms.ToolStrip m_tool_strip;
        private System.Windows.Forms.ToolStripLabel m_select_port_label;
        private System.Windows.Forms.ToolStripComboBox m_cbSelectPort;
        private System.Windows.Forms.ToolStripButton m_tsbConnect;
        private System.Windows.Forms.ToolStripMenuItem loggingSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator m_menuToolsSeparator1;
        private System.Windows.Forms.ToolStripMenuItem writeLogFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton m_tsbProtocolConfiguration;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.CheckBox m_chbSyncRead;
        private ActiproSoftware.UIStudio.Dock.DockContainerContainer m_dockWidgetExplorer;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer1;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer2;
        private CyCheckedColorComboBox m_ccbox;
        private ActiproSoftware.UIStudio.Dock.ToolWindow m_twGraphSetup;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer4;
        private System.Windows.Forms.Label m_thresholds_label;
        private System.Windows.Forms.NumericUpDown m_numSamples;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel m_panelThresholds;
        private System.Windows.Forms.Panel m_config_parameters_widget_panel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label m_lblSelectedItemType;
        private System.Windows.Forms.Label m_lblSelectedItemName;
        private ActiproSoftware.UIStudio.TabStrip.TabStrip m_tabs;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage m_widgetViewPage;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage m_graphViewPage;
        private System.Windows.Forms.ToolStripStatusLabel m_tsslI2cClockLabel;
        private System.Windows.Forms.ToolStripStatusLabel m_space_label;
        private System.Windows.Forms.ToolStripStatusLabel m_tsslI2cClockValue;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel m_tsslSupplyVoltageLabel;
        private System.Windows.Forms.ToolStripStatusLabel m_tsslSupplyVoltageValue;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripButton m_tsbUndo;
        private System.Windows.Forms.ToolStripButton m_tsbDefaults;
        private System.Windows.Forms.ToolStripButton m_tsbApplyToDevice;
        private System.Windows.Forms.ToolStripButton m_tsbApplyToProject;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_tsbStart;
        private System.Windows.Forms.CheckBox m_chbShowLegend;
        private System.Windows.Forms.ToolStripMenuItem m_menuViewSnrCalculation;
        private System.Windows.Forms.ToolStripMenuItem m_menuCommunication;
        private System.Windows.Forms.ToolStripMenuItem m_menuConnect;
        private System.Windows.Forms.ToolStripMenuItem m_menuDisconnect;
        private System.Windows.Forms.ToolStripMenuItem m_menuStart;
        private System.Windows.Forms.ToolStripMenuItem m_menuStop;
        private System.Windows.Forms.ToolStripSeparator m_menuExecuteSeparator1;
        private System.Windows.Forms.ToolStripButton m_tsbDisconnect;
        private System.Windows.Forms.ToolStripButton m_tsbStop;
        private System.Windows.Forms.ToolStripMenuItem m_menuOptions;
        private CyExtTreeView m_treeWidgetExplorer;
        private System.Windows.Forms.CheckBox m_chbShowMarks;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage m_snrViewPage;
        private ActiproSoftware.UIStudio.Dock.DockContainerContainer dockContainerContainer2;
        private System.Windows.Forms.ToolStripStatusLabel m_connection_status;

        #endregion

        #region Public Command Handlers

        /// <summary>
        /// Opens Communication Setup dialog and connects to the device if connection established.
        /// </summary>
        public void LaunchCommunicationSetup(params Object[] args)
        {
            Boolean wasConnected = m_communication.IsConnected;
            String oldPort = m_communication.SelectedPort;

            m_communication.LaunchCommunicationSetup(this);

            String newPort = m_communication.SelectedPort;
            // The device is reconnected only if it was connected before the dialog opened. If it
            // was not, a port chosen in the dialog is stored but not connected to.
            if (wasConnected || ((wasConnected) && (oldPort != newPort)))
            {
                Connect(newPort);
            }
        }

        /// <summary>
        /// Asks Communication Subsystem to connect to the device.
        /// </summary>
        public void Connect(params Object[] args)
        {
            // A single argument is taken as the port name and cast to String, so it must be a
            // string. No argument, or any other count, falls back to the currently selected port.
            String port = ((args != null) && (args.Length == 1)) ? (String)args[0] : m_communication.SelectedPort;
            CyECommError ret = m_communication.SelectPort(port);
            // A port that cannot be selected reopens the setup dialog instead of trying to
            // connect. That dialog may call Connect again when a connection already existed.
            if (ret != CyECommError.SUCCESS)
            {
                LaunchCommunicationSetup();
            }
            else
            {
                if (m_communication.Connect() == CyECommError.SUCCESS)
                {
                    // The port is remembered in preferences only after a successful connect, so a
                    // failed attempt never replaces the last working port.
                    m_preferences.View.LastConnectedPort = m_communication.SelectedPort;
                    UpdateGuiConnected();
                }
                else
                {
                    // A failed connect still runs a full Disconnect, so timers, charts and command
                    // states go back to the disconnected state before the error is shown.
                    Disconnect();
                    UpdateStatus(TunerResources.UnableConnect);
                }
            }

            // Start communication to display status bar properties
            if (m_communication.IsConnected && m_statusBarUpdateTimer.Enabled == false)
            {
                m_statusBarUpdateTimer.Start();
            }
        }

        /// <summary>
        /// Asks Communication Subsystem to disconnect from the device.
        /// </summary>
        public void Disconnect(params Object[] args)
        {
            // Disconnect may be called from a non-UI thread, for example by the communication
            // layer. It is marshalled to the UI thread because it touches timers and controls.
            // BeginInvoke returns before the work is done.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => Disconnect(args)));
                return;
            }
            // Streaming is stopped before the link is closed, so no packets arrive for a closed
            // connection and the GUI timer cannot read stale data.
            StopCommunication();

            m_communication.Disconnect();
            m_statusBarUpdateTimer.Stop();
            UpdateGuiDisconnected();
        }

        /// <summary>
        /// Asks Communication Subsystem to start communicating with the device.
        /// </summary>
        public void StartCommunication(params Object[] args)
        {
            // Communication is started before the GUI timer, so the first tick already has a
            // running source to read packet counts from.
            m_communication.Start();
            m_guiUpdateTimer.Start();
            // The property grid is refreshed periodically only when this property says it is
            // needed. StopCommunication always stops that timer, whether or not it was started.
            if (IsPropertyGridUpdateNeeded == true)
            {
                m_propertyGridUpdateTimer.Start();
            }
            UpdateCommandsForStates();

            m_snrView.UpdateConnectedState(true);
        }

        /// <summary>
        /// Asks Communication Subsystem to stop communicating with the device.
        /// </summary>
        public void StopCommunication(params Object[] args)
        {
            // Marshalled for the same reason as Disconnect. Disconnect also calls this, and by
            // then it is already on the UI thread, so the call goes straight through.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => StopCommunication(args)));
                return;
            }
            m_communication.Stop();
            m_guiUpdateTimer.Stop();
            // Widget controls and the bar chart are reset when streaming stops, so no values from
            // the last run are still displayed.
            ResetWidgetControls();
            m_barChart.ClearData();
            UpdateStatus(String.Empty);
            UpdateCommandsForStates();
            ToggleSyncModeAvailability(true);

            m_snrView.UpdateConnectedState(false);

            // Leniency toward packets with bad checksums ends with every stop, so it must be
            // enabled again for each run.
            m_ignoreInvalidPackets = false;
            
            m_propertyGridUpdateTimer.Stop();
        }

        /// <summary>
        /// Asks Communication Subsystem to write parameters to the device.
        /// </summary>
        private void ApplyToDevice(params Object[] args)
        {
            // We have to apply only user specified thresholds, so merge only user threshold parameters here
            CyEMergeStatus status = CyTunerDiff.MergeTunerConfig(
                m_parameters.Widgets, m_dutParameters.Widgets, CyEMergeMode.Automatic, CyEMergeStrategy.UserOnly, null);
            if (status == CyEMergeStatus.MergeDone)
            {
                // Only reached when the merge changed something, so the snapshot of what the
                // device holds is refreshed before the dirty flag is cleared and command states
                // are recomputed; reordering would let ApplyToDevice stay enabled against an
                // outdated snapshot.
                SetDutParametersAsDefault(); // After merge thresholds where changed, 
                                             // we have to store it as last DUT parameters
                m_propertyGrid.Refresh();
                m_dutParametersDirty = false;
                UpdateCommandsForStates();

                // Make a new Ram register out of parameters. Tuner takes thresholds from Ram when calls mailbox functions.
                // We have to save thresholds into tuner parameters prior storing them in the mailbox
                CyRegRam regram = new CyRegRam(m_parameters);
                CyMailbox mbxob = new CyMailbox(regram.GetByteArray());

                // We need to restore it at the end of the function, because this function can be called
                // during application exit, when Status window(ctrlStatus) is already destroyed.
                string prevStatusText = GetStatus();
                UpdateStatus(TunerResources.WritingStatus);

                // The mailbox is always handed to the communication layer. While data is running,
                // nothing more is done here; the direct write below happens only when
                // communication is stopped.
                m_communication.RealTimeWriteMailbox = mbxob;
                if (!m_communication.IsRunning)
                {
                    // Write the mailbox when DUT is not running
                    CyECommError ret = m_communication.WriteToRam();
                    // A failed write is reported, but the DUT snapshot and dirty flag set above
                    // stay as they are. In automation mode the error is routed through
                    // CyTunerGuiHelper with that flag rather than shown unconditionally.
                    if (ret != CyECommError.SUCCESS)
                    {
                        string errorDescription = CyEnumUtils.GetCommErrorDescription(ret);
                        CyTunerGuiHelper.ShowErrorMessage(m_initialParameters.IsAutomationMode, errorDescription);
                    }
                    UpdateStatus(prevStatusText);
                }

                // Apply changed threshold marks on charts
                m_barChart.ApplyNewThresholds();
                m_snsSignalChart.ApplyNewThresholds();
            }
        }

        /// <summary>
        /// Merges the current parameters into the project parameters.
        /// </summary>
        private void ApplyToProject(params Object[] args)
        {
            // TAKE_SOURCE here versus TAKE_NEW in ApplyToDevice picks which side wins a conflict
            // during the merge into the initial parameters. Only user thresholds are merged in
            // both cases.
            CyEMergeStatus status = CyTunerDiff.MergeTunerConfig(
                m_parameters.Widgets, m_initialParameters.Widgets, CyEMergeMode.Automatic, CyEMergeStrategy.UserOnly, null);
            if (status == CyEMergeStatus.MergeDone)
            {
                // Set only when the merge reported a change. Applying with nothing to merge leaves
                // this flag and m_parametersDirty untouched.
                m_appliedToProject = true;
                m_propertyGrid.Refresh();
                m_parametersDirty = false;
                UpdateCommandsForStates();
            }
        }

        /// <summary>
        /// Shows Options dialog.
        /// </summary>
        private void ShowOptions(params Object[] args)
        {
            // Options are edited in a modal dialog. Apply fires while the dialog is still open,
            // which lets preferences take effect before it closes.
            using (CyOptionsForm options = new CyOptionsForm(m_preferences.Options, m_preferences.Layout))
            {
                EventHandler<CyOptionsEventArgs> onApply = 
                    new EventHandler<CyOptionsEventArgs>(
                        (sender, e) => UpdateOptionsPreferences(e.Preferences));
                options.ApplyButtonClick += onApply;
                options.ShowDialog();
                // The handler is removed before the dialog is disposed, so the dialog holds no
                // reference back to this form.
                options.ApplyButtonClick -= onApply;
                // The dialog's preferences are always copied back, whatever the dialog result was,
                // and are then applied once more below.
                m_preferences.Options = options.Preferences;
            }

            UpdateOptionsPreferences(m_preferences.Options);
        }

        /// <summary>
        /// Shows AboutBox dialog.
        /// </summary>
        private void AboutBoxCmd(params Object[] args)
        {
            using (CyAboutDialog aboutDialog = new CyAboutDialog())
            {
                aboutDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Shows device datasheet.
        /// </summary>
        private void ShowHelp(params Object[] args)
        {
            string datasheetPath = m_parameters.GetDatasheetPath();
            // The datasheet opens only if a path is given and the file exists. Otherwise Help does
            // nothing and shows no message.
            if ((string.IsNullOrEmpty(datasheetPath) == false) && (System.IO.File.Exists(datasheetPath) == true))
            {
                // Process.Start opens the file with the shell's default handler for its type.
                Process.Start(datasheetPath);
            }
        }

        /// <summary>
        /// Close the main window. Which causes application exit.
        /// </summary>
        private void Exit(params Object[] args)
        {
            // Closing the main form ends the application, so any handling done on close runs here
            // as well.
            Close();
        }

        /// <summary>
        /// Save touchpad charts as png files.
        /// </summary>
        private void SaveGraph(params Object[] args)
        {
			// The chosen filter does not change the export code path; the exporting helper
			// receives only the file name.
			SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.AddExtension = true;
            saveDialog.Filter = "PNG files (*.png)|*.png|JPG files (*.jpg)|*.jpg|GIF files (*.gif)|*.gif|All files (*.*)|*.*";

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                // Which charts are saved depends on the active tab. The SNR view and unknown tabs
                // export nothing, even after the user has picked a file.
                switch (m_activeTab)
                {

                    case CyEGuiTabs.SnrView:
                        break;
                    case CyEGuiTabs.WidgetView:
                        CyTunerGuiHelper.ExportChartToFile(saveDialog.FileName, m_barChart);
                        break;
                    case CyEGuiTabs.GraphView:
                        // All four graph view charts are passed to one helper and written to the
                        // single file that was chosen.
                        CyTunerGuiHelper.ExportChartsToFile(
                            saveDialog.FileName, m_snsDataChart, m_snsSignalChart, m_snsStatusChart, m_positionChart);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Creates instances of CyCommand and registers them in CyCommandManager
        /// </summary>
        /// <remarks>
        /// We have to separate initialization of commands from wiring them, because
        /// we can not wire them until designer calls InitializeComponent(), which
        /// is perfomed after construction (which is the place where InitializeCommands
        /// is called.)
        /// 
        /// InitializeMenus must be called after InitializeComponent() function.
        /// </remarks>
        private void InitializeCommands()
        {
            // Command initialization
            m_cmds.AddCommand(new CyExitCmd(m_cmds, Exit));
            m_cmds.AddCommand(new CyHelpCmd(m_cmds, ShowHelp));
            m_cmds.AddCommand(new CySaveGraphCmd(m_cmds, SaveGraph));
            m_cmds.AddCommand(new CyAboutBoxCmd(m_cmds, AboutBoxCmd));
            m_cmds.AddCommand(new CyStopCmd(m_cmds, this.StopCommunication));
            m_cmds.AddCommand(new CyStartCmd(m_cmds, this.StartCommunication));
            m_cmds.AddCommand(new CyConnectCmd(m_cmds, this.Connect));
            m_cmds.AddCommand(new CyApplyToDeviceCmd(m_cmds, ApplyToDevice));
            m_cmds.AddCommand(new CyApplyToProjectCmd(m_cmds, ApplyToProject));
            m_cmds.AddCommand(new CyDisconnectCmd(m_cmds, this.Disconnect));
            m_cmds.AddCommand(new CyProtocolConfigCmd(m_cmds, LaunchCommunicationSetup));
            m_cmds.AddCommand(new CyOptionsCmd(m_cmds, ShowOptions));
        }

        /// <summary>
        /// Wires command objects and their events to menus.
        /// </summary>
        private void WireMenus()
        {
            WireMenuItem(m_menuAbout, CyECommandType.About);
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
        /// Wires command objects and their events to toolbar buttons.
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
        }

        /// <summary>
        /// Wire specified menu item to CyCommandManager and link the item to a CyCommand object to
        /// manage various properties: such as whether a menu is enabled.
        /// </summary>
        /// <param name="item">The ToolStripMenuItem to wire to the CyCommand</param>
        /// <param name="cmdType">The type of command to wire to the menu item</param>
        private void WireMenuItem(ToolStripMenuItem item, CyECommandType cmdType)
        {
            // The command is stored in Tag, and the click handlers read it back from Tag to run it
            // through the command's Parent manager.
            CyCommand cmd = m_cmds.GetCommandByType(cmdType);
            item.Tag = cmd;

            item.Click += new EventHandler(MenuItemClicked);
            // The enabled state is set both before and after the item is registered; the second
            // assignment is what takes effect.
            item.Enabled = cmd.Enabled;

            IList<ToolStripMenuItem> items = null;
            // Several menu items can share one command, so each command maps to a list of items
            // that is created on first use.
            if (m_cmdMenuItems.ContainsKey(cmd))
            {
                items = m_cmdMenuItems[cmd];
            }
            else
            {
                items = new List<ToolStripMenuItem>();
                m_cmdMenuItems[cmd] = items;
            }

            items.Add(item);
            item.Enabled = cmd.Enabled;

            // A handler is added on every call, so a command wired to two menu items raises this
            // handler twice per change. Each run updates all items in the list, so the result is
            // the same.
            cmd.EnabledChanged += new EventHandler<EventArgs>(MenuItemsEnableChanged);
        }

        /// <summary>
        /// Wire specified toolbar button to CyCommandManager and link the button to a CyCommand object to
        /// manage various properties: such as whether a button is enabled.
        /// </summary>
        /// <param name="button">The ToolStripButton to wire to the CyCommand</param>
        /// <param name="cmdType">The type of command to wire to the button</param>
        private void WireButton(ToolStripButton button, CyECommandType cmdType)
        {
            CyCommand cmd = m_cmds.GetCommandByType(cmdType);
            button.Tag = cmd;
            button.Click += new EventHandler(ButtonClicked);

            IList<ToolStripButton> items = null;
            if (m_cmdButtons.ContainsKey(cmd))
            {
                items = m_cmdButtons[cmd];
            }
            else
            {
                items = new List<ToolStripButton>();
                m_cmdButtons[cmd] = items;
            }

            items.Add(button);
            // Buttons also follow the command's Visible flag, while menu items follow only
            // Enabled.
            button.Visible = cmd.Visible;
            button.Enabled = cmd.Enabled;

            cmd.EnabledChanged += new EventHandler<EventArgs>(ButtonEnableChanged);
            // Visibility is tracked for buttons only, which is why ButtonVisibleChanged looks only
            // in m_cmdButtons.
            cmd.VisibleChanged += new EventHandler<EventArgs>(ButtonVisibleChanged);
        }


        /// <summary>
        /// Event handler for menu item clicked event. Executes the corresponding command.
        /// </summary>
        private void MenuItemClicked(Object sender, EventArgs e)
        {
            // Clicks from anything other than a menu item whose Tag holds a CyCommand are ignored
            // without error.
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem item = sender as ToolStripMenuItem;
                if ((item.Tag != null) && (item.Tag is CyCommand))
                {
                    CyCommand cmd = item.Tag as CyCommand;
                    cmd.Parent.ExecuteCommand(cmd);
                }
            }
        }

        /// <summary>
        /// Event handler for Toolbar button clicked event. Executes the corresponding command.
        /// </summary>
        private void ButtonClicked(Object sender, System.EventArgs e)
        {
            if (sender is ToolStripButton)
            {
                ToolStripButton item = sender as ToolStripButton;
                if ((item.Tag != null) && (item.Tag is CyCommand))
                {
                    CyCommand cmd = item.Tag as CyCommand;
                    cmd.Parent.ExecuteCommand(cmd);
                }
            }
        }

        /// <summary>
        /// Event handler for Toolbar buttons enabled changed event. Change buttons enabled state.
        /// </summary>
        private void ButtonEnableChanged(object sender, EventArgs e)
        {
            // Command state can change on a worker thread, so the control update is marshalled to
            // the UI thread before any control is touched.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => ButtonEnableChanged(sender, e)));
                return;
            }
            // Senders that are not commands, or commands with no wired buttons, are ignored.
            if ((sender != null) && (sender is CyCommand))
            {
                CyCommand cmd = sender as CyCommand;
                if (m_cmdButtons.ContainsKey(cmd))
                {
                    foreach (ToolStripButton toolStripButton in this.m_cmdButtons[cmd])
                    {
                        toolStripButton.Enabled = cmd.Enabled;
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for Menu items enabled changed event. Change menu items enabled state.
        /// </summary>
        private void MenuItemsEnableChanged(object sender, EventArgs e)
        {
            // Marshalled to the UI thread for the same reason as ButtonEnableChanged.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => MenuItemsEnableChanged(sender, e)));
                return;
            }
            if ((sender != null) && (sender is CyCommand))
            {
                CyCommand cmd = sender as CyCommand;
                if (m_cmdMenuItems.ContainsKey(cmd))
                {
                    foreach (ToolStripMenuItem toolStripMenuItem in this.m_cmdMenuItems[cmd])
                    {
                        toolStripMenuItem.Enabled = cmd.Enabled;
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for Toolbar buttons visible changed event. Change buttons visible state.
        /// </summary>
        private void ButtonVisibleChanged(object sender, EventArgs e)
        {
            // Marshalled to the UI thread for the same reason as ButtonEnableChanged.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => ButtonVisibleChanged(sender, e)));
                return;
            }
            if ((sender != null) && (sender is CyCommand))
            {
                CyCommand cmd = sender as CyCommand;
                if (m_cmdButtons.ContainsKey(cmd))
                {
                    foreach (ToolStripButton toolStripButton in this.m_cmdButtons[cmd])
                    {
                        toolStripButton.Visible = cmd.Visible;
                    }
                }
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Enable a command.
        /// This will enable/disable any menu/toolstrip button associated with this command
        /// </summary>
        /// <param name="cmdType">A CyECommandType describing the command to enable</param>
        public void EnableCommand(CyECommandType cmdType)
        {
            // The command's EnabledChanged handlers pass the new state on to every wired menu item
            // and button.
            CyCommand cmd = m_cmds.GetCommandByType(cmdType);
            cmd.Enabled = true;
        }

        /// <summary>
        /// Disable a command.
        /// This will enable/disable any menu/toolstrip button associated with this command
        /// </summary>
        /// <param name="cmdType">A CyECommandType describing the command to disable</param>
        public void DisableCommand(CyECommandType cmdType)
        {
            CyCommand cmd = m_cmds.GetCommandByType(cmdType);
            cmd.Enabled = false;
        }

        /// <summary>
        /// Show a command.
        /// This will show/hide any menu/toolstrip button associated with this command
        /// </summary>
        /// <param name="cmdType">A CyECommandType describing the command to show</param>
        public void ShowCommand(CyECommandType cmdType)
        {
            // Only toolbar buttons react to visibility changes; menu items keep their visibility.
            CyCommand cmd = m_cmds.GetCommandByType(cmdType);
            cmd.Visible = true;
        }

        /// <summary>
        /// Hide a command.
        /// This will show/hide any menu/toolstrip button associated with this command
        /// </summary>
        /// <param name="cmdType">A CyECommandType describing the command to hide</param>
        public void HideCommand(CyECommandType cmdType)
        {
            CyCommand cmd = m_cmds.GetCommandByType(cmdType);
            cmd.Visible = false;
        }
        #endregion
    }
}
