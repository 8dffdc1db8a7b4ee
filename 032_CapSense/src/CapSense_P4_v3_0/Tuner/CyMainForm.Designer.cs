namespace CapSense_P4_v3_0.Tuner
{
    partial class CyMainForm : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        { 
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyMainForm));
			this.m_mainMenu = new System.Windows.Forms.MenuStrip();
			this.m_menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuApplyToDevice = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuApplyToProject = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuFileSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_menuSaveGraph = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuFileSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.m_menuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuView = new System.Windows.Forms.ToolStripMenuItem();
			this.m_restore_default_layout_menu = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuViewSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_menuViewWidgetExplorer = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuViewWidgetSensorParameters = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuViewSnrCalculation = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuGraphSetup = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuCommunication = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuConnect = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuDisconnect = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuExecuteSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_menuStart = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuStop = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuTools = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuProtocolConfiguration = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuToolsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_menuOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.loggingSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.writeLogFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuHelpContents = new System.Windows.Forms.ToolStripMenuItem();
			this.m_menuHelpSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_menuAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.m_propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.m_barChart = new Controls.Charts.CyBarChart();
			this.m_dock_manager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
			this.m_twWidgetExplorer = new ActiproSoftware.UIStudio.Dock.ToolWindow();
			this.m_treeWidgetExplorer = new CyExtTreeView();
			this.m_twWidgetSensorParameters = new ActiproSoftware.UIStudio.Dock.ToolWindow();
			this.m_config_parameters_widget_panel = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.m_lblSelectedItemType = new System.Windows.Forms.Label();
			this.m_lblSelectedItemName = new System.Windows.Forms.Label();
			this.m_btnClearCharts = new System.Windows.Forms.Button();
			this.m_chbSyncRead = new System.Windows.Forms.CheckBox();
			this.m_chbDisplayTouchSignalGraph = new System.Windows.Forms.CheckBox();
			this.m_lblNumSamples = new System.Windows.Forms.Label();
			this.m_status_strip = new System.Windows.Forms.StatusStrip();
			this.m_tsslStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_refresh_rate_label = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_tsslRefreshRate = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_tsslBridgeStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_tsslBridgeStatusValue = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_connection_status = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_tsslSlaveAddressLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_tsslSlaveAddressValue = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_space_label = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_tsslI2cClockLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_tsslI2cClockValue = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_tsslSupplyVoltageLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_tsslSupplyVoltageValue = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.m_context_menu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_send_to_back = new System.Windows.Forms.ToolStripMenuItem();
			this.m_bring_to_front = new System.Windows.Forms.ToolStripMenuItem();
			this.m_rotate_clockwise = new System.Windows.Forms.ToolStripMenuItem();
			this.m_rotate_counter_clockwise = new System.Windows.Forms.ToolStripMenuItem();
			this.m_flip_sensors = new System.Windows.Forms.ToolStripMenuItem();
			this.m_flip_columns_sensors = new System.Windows.Forms.ToolStripMenuItem();
			this.m_flip_rows_sensors = new System.Windows.Forms.ToolStripMenuItem();
			this.m_flip_column_row_sensors = new System.Windows.Forms.ToolStripMenuItem();
			this.m_zoom_in = new System.Windows.Forms.ToolStripMenuItem();
			this.m_zoom_out = new System.Windows.Forms.ToolStripMenuItem();
			this.m_tool_strip = new System.Windows.Forms.ToolStrip();
			this.m_select_port_label = new System.Windows.Forms.ToolStripLabel();
			this.m_cbSelectPort = new System.Windows.Forms.ToolStripComboBox();
			this.m_tsbProtocolConfiguration = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.m_tsbConnect = new System.Windows.Forms.ToolStripButton();
			this.m_tsbDisconnect = new System.Windows.Forms.ToolStripButton();
			this.m_tsbStart = new System.Windows.Forms.ToolStripButton();
			this.m_tsbStop = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_tsbDefaults = new System.Windows.Forms.ToolStripButton();
			this.m_tsbUndo = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.m_tsbApplyToDevice = new System.Windows.Forms.ToolStripButton();
			this.m_tsbApplyToProject = new System.Windows.Forms.ToolStripButton();
			this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
			this.toolWindowContainer2 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
			this.m_dockWidgetExplorer = new ActiproSoftware.UIStudio.Dock.DockContainerContainer();
			this.m_twGraphSetup = new ActiproSoftware.UIStudio.Dock.ToolWindow();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.m_chbShowMarks = new System.Windows.Forms.CheckBox();
			this.m_chbShowLegend = new System.Windows.Forms.CheckBox();
			this.m_numSamples = new System.Windows.Forms.NumericUpDown();
			this.m_panelThresholds = new System.Windows.Forms.Panel();
			this.m_thresholds_label = new System.Windows.Forms.Label();
			this.m_ccbox = new CyCheckedColorComboBox();
			this.toolWindowContainer4 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
			this.m_tabs = new ActiproSoftware.UIStudio.TabStrip.TabStrip();
			this.m_widgetViewPage = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
			this.m_snsDataChart = new Controls.Charts.CySensorDataChart();
			this.m_snsSignalChart = new Controls.Charts.CySensorSignalChart();
			this.m_snsStatusChart = new Controls.Charts.CySensorStatusChart();
			this.m_positionChart = new Controls.Charts.CyPositionChart();
			this.m_graphViewPage = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
			this.m_snrViewPage = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
			this.dockContainerContainer2 = new ActiproSoftware.UIStudio.Dock.DockContainerContainer();
			this.m_mainMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dock_manager)).BeginInit();
			this.m_twWidgetExplorer.SuspendLayout();
			this.m_twWidgetSensorParameters.SuspendLayout();
			this.m_config_parameters_widget_panel.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.m_status_strip.SuspendLayout();
			this.m_context_menu.SuspendLayout();
			this.m_tool_strip.SuspendLayout();
			this.toolWindowContainer1.SuspendLayout();
			this.toolWindowContainer2.SuspendLayout();
			this.m_dockWidgetExplorer.SuspendLayout();
			this.m_twGraphSetup.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.m_numSamples.BeginInit();
			this.m_panelThresholds.SuspendLayout();
			this.toolWindowContainer4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_tabs)).BeginInit();
			this.m_tabs.SuspendLayout();
			this.dockContainerContainer2.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_mainMenu
			// 
			this.m_mainMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.m_mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuFile,
            this.m_menuView,
            this.m_menuCommunication,
            this.m_menuTools,
            this.m_menuHelp});
			this.m_mainMenu.Location = new System.Drawing.Point(0, 0);
			this.m_mainMenu.Name = "m_mainMenu";
			this.m_mainMenu.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
			this.m_mainMenu.Size = new System.Drawing.Size(1211, 24);
			this.m_mainMenu.TabIndex = 0;
			this.m_mainMenu.Text = "menuStrip1";
			// 
			// m_menuFile
			// 
			this.m_menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuApplyToDevice,
            this.m_menuApplyToProject,
            this.m_menuFileSeparator1,
            this.m_menuSaveGraph,
            this.m_menuFileSeparator2,
            this.m_menuExit});
			this.m_menuFile.Name = "m_menuFile";
			this.m_menuFile.Size = new System.Drawing.Size(37, 20);
			this.m_menuFile.Text = "File";
			// 
			// m_menuApplyToDevice
			// 
			this.m_menuApplyToDevice.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.to_device;
			this.m_menuApplyToDevice.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_menuApplyToDevice.Name = "m_menuApplyToDevice";
			this.m_menuApplyToDevice.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
			this.m_menuApplyToDevice.Size = new System.Drawing.Size(214, 22);
			this.m_menuApplyToDevice.Text = "Apply to Device";
			// 
			// m_menuApplyToProject
			// 
			this.m_menuApplyToProject.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.to_project;
			this.m_menuApplyToProject.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_menuApplyToProject.Name = "m_menuApplyToProject";
			this.m_menuApplyToProject.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.m_menuApplyToProject.Size = new System.Drawing.Size(214, 22);
			this.m_menuApplyToProject.Text = "Apply to Project";
			// 
			// m_menuFileSeparator1
			// 
			this.m_menuFileSeparator1.Name = "m_menuFileSeparator1";
			this.m_menuFileSeparator1.Size = new System.Drawing.Size(211, 6);
			this.m_menuFileSeparator1.Visible = false;
			// 
			// m_menuSaveGraph
			// 
			this.m_menuSaveGraph.Name = "m_menuSaveGraph";
			this.m_menuSaveGraph.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.S)));
			this.m_menuSaveGraph.Size = new System.Drawing.Size(214, 22);
			this.m_menuSaveGraph.Text = "Save Graph...";
			// 
			// m_menuFileSeparator2
			// 
			this.m_menuFileSeparator2.Name = "m_menuFileSeparator2";
			this.m_menuFileSeparator2.Size = new System.Drawing.Size(211, 6);
			// 
			// m_menuExit
			// 
			this.m_menuExit.Name = "m_menuExit";
			this.m_menuExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
			this.m_menuExit.Size = new System.Drawing.Size(214, 22);
			this.m_menuExit.Text = "Exit";
			// 
			// m_menuView
			// 
			this.m_menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_restore_default_layout_menu,
            this.m_menuViewSeparator1,
            this.m_menuViewWidgetExplorer,
            this.m_menuViewWidgetSensorParameters,
            this.m_menuViewSnrCalculation,
            this.m_menuGraphSetup});
			this.m_menuView.Name = "m_menuView";
			this.m_menuView.Size = new System.Drawing.Size(44, 20);
			this.m_menuView.Text = "View";
			this.m_menuView.Visible = false;
			// 
			// m_restore_default_layout_menu
			// 
			this.m_restore_default_layout_menu.Name = "m_restore_default_layout_menu";
			this.m_restore_default_layout_menu.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.R)));
			this.m_restore_default_layout_menu.Size = new System.Drawing.Size(266, 22);
			this.m_restore_default_layout_menu.Text = "Restore Default Layout";
			this.m_restore_default_layout_menu.Visible = false;
			// 
			// m_menuViewSeparator1
			// 
			this.m_menuViewSeparator1.Name = "m_menuViewSeparator1";
			this.m_menuViewSeparator1.Size = new System.Drawing.Size(263, 6);
			this.m_menuViewSeparator1.Visible = false;
			// 
			// m_menuViewWidgetExplorer
			// 
			this.m_menuViewWidgetExplorer.Name = "m_menuViewWidgetExplorer";
			this.m_menuViewWidgetExplorer.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.E)));
			this.m_menuViewWidgetExplorer.Size = new System.Drawing.Size(266, 22);
			this.m_menuViewWidgetExplorer.Text = "Widget Explorer";
			// 
			// m_menuViewWidgetSensorParameters
			// 
			this.m_menuViewWidgetSensorParameters.Name = "m_menuViewWidgetSensorParameters";
			this.m_menuViewWidgetSensorParameters.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.P)));
			this.m_menuViewWidgetSensorParameters.Size = new System.Drawing.Size(266, 22);
			this.m_menuViewWidgetSensorParameters.Text = "Widget/Sensor Parameters";
			// 
			// m_menuViewSnrCalculation
			// 
			this.m_menuViewSnrCalculation.Name = "m_menuViewSnrCalculation";
			this.m_menuViewSnrCalculation.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.S)));
			this.m_menuViewSnrCalculation.Size = new System.Drawing.Size(266, 22);
			this.m_menuViewSnrCalculation.Text = "SNR Calculation";
			// 
			// m_menuGraphSetup
			// 
			this.m_menuGraphSetup.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_menuGraphSetup.Name = "m_menuGraphSetup";
			this.m_menuGraphSetup.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.G)));
			this.m_menuGraphSetup.Size = new System.Drawing.Size(266, 22);
			this.m_menuGraphSetup.Text = "Graph Setup";
			// 
			// m_menuCommunication
			// 
			this.m_menuCommunication.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuConnect,
            this.m_menuDisconnect,
            this.m_menuExecuteSeparator1,
            this.m_menuStart,
            this.m_menuStop});
			this.m_menuCommunication.Name = "m_menuCommunication";
			this.m_menuCommunication.Size = new System.Drawing.Size(106, 20);
			this.m_menuCommunication.Text = "Communication";
			// 
			// m_menuConnect
			// 
			this.m_menuConnect.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.connect;
			this.m_menuConnect.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_menuConnect.Name = "m_menuConnect";
			this.m_menuConnect.ShortcutKeys = System.Windows.Forms.Keys.F4;
			this.m_menuConnect.Size = new System.Drawing.Size(185, 24);
			this.m_menuConnect.Text = "Connect";
			// 
			// m_menuDisconnect
			// 
			this.m_menuDisconnect.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.disconnect;
			this.m_menuDisconnect.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_menuDisconnect.Name = "m_menuDisconnect";
			this.m_menuDisconnect.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F4)));
			this.m_menuDisconnect.Size = new System.Drawing.Size(185, 24);
			this.m_menuDisconnect.Text = "Disconnect";
			// 
			// m_menuExecuteSeparator1
			// 
			this.m_menuExecuteSeparator1.Name = "m_menuExecuteSeparator1";
			this.m_menuExecuteSeparator1.Size = new System.Drawing.Size(182, 6);
			// 
			// m_menuStart
			// 
			this.m_menuStart.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.start;
			this.m_menuStart.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_menuStart.Name = "m_menuStart";
			this.m_menuStart.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.m_menuStart.Size = new System.Drawing.Size(185, 24);
			this.m_menuStart.Text = "Start";
			// 
			// m_menuStop
			// 
			this.m_menuStop.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.stop;
			this.m_menuStop.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_menuStop.Name = "m_menuStop";
			this.m_menuStop.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F5)));
			this.m_menuStop.Size = new System.Drawing.Size(185, 24);
			this.m_menuStop.Text = "Stop";
			// 
			// m_menuTools
			// 
			this.m_menuTools.Checked = true;
			this.m_menuTools.CheckOnClick = true;
			this.m_menuTools.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_menuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuProtocolConfiguration,
            this.m_menuToolsSeparator1,
            this.m_menuOptions,
            this.loggingSettingsToolStripMenuItem,
            this.writeLogFileToolStripMenuItem});
			this.m_menuTools.Name = "m_menuTools";
			this.m_menuTools.Size = new System.Drawing.Size(48, 20);
			this.m_menuTools.Text = "Tools";
			// 
			// m_menuProtocolConfiguration
			// 
			this.m_menuProtocolConfiguration.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.protocol_settings_16x16;
			this.m_menuProtocolConfiguration.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_menuProtocolConfiguration.Name = "m_menuProtocolConfiguration";
			this.m_menuProtocolConfiguration.ShortcutKeys = System.Windows.Forms.Keys.F10;
			this.m_menuProtocolConfiguration.Size = new System.Drawing.Size(262, 22);
			this.m_menuProtocolConfiguration.Text = "Tuner Communication Setup...";
			// 
			// m_menuToolsSeparator1
			// 
			this.m_menuToolsSeparator1.Name = "m_menuToolsSeparator1";
			this.m_menuToolsSeparator1.Size = new System.Drawing.Size(259, 6);
			this.m_menuToolsSeparator1.Visible = false;
			// 
			// m_menuOptions
			// 
			this.m_menuOptions.Name = "m_menuOptions";
			this.m_menuOptions.Size = new System.Drawing.Size(262, 22);
			this.m_menuOptions.Text = "Options...";
			// 
			// loggingSettingsToolStripMenuItem
			// 
			this.loggingSettingsToolStripMenuItem.Name = "loggingSettingsToolStripMenuItem";
			this.loggingSettingsToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
			this.loggingSettingsToolStripMenuItem.Text = "Logging Settings";
			this.loggingSettingsToolStripMenuItem.Visible = false;
			// 
			// writeLogFileToolStripMenuItem
			// 
			this.writeLogFileToolStripMenuItem.CheckOnClick = true;
			this.writeLogFileToolStripMenuItem.Name = "writeLogFileToolStripMenuItem";
			this.writeLogFileToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
			this.writeLogFileToolStripMenuItem.Text = "Write Log File";
			this.writeLogFileToolStripMenuItem.Visible = false;
			// 
			// m_menuHelp
			// 
			this.m_menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuHelpContents,
            this.m_menuHelpSeparator1,
            this.m_menuAbout});
			this.m_menuHelp.Name = "m_menuHelp";
			this.m_menuHelp.Size = new System.Drawing.Size(44, 20);
			this.m_menuHelp.Text = "Help";
			// 
			// m_menuHelpContents
			// 
			this.m_menuHelpContents.Name = "m_menuHelpContents";
			this.m_menuHelpContents.ShortcutKeys = System.Windows.Forms.Keys.F1;
			this.m_menuHelpContents.Size = new System.Drawing.Size(169, 22);
			this.m_menuHelpContents.Text = "Help Contents";
			// 
			// m_menuHelpSeparator1
			// 
			this.m_menuHelpSeparator1.Name = "m_menuHelpSeparator1";
			this.m_menuHelpSeparator1.Size = new System.Drawing.Size(166, 6);
			// 
			// m_menuAbout
			// 
			this.m_menuAbout.Name = "m_menuAbout";
			this.m_menuAbout.Size = new System.Drawing.Size(169, 22);
			this.m_menuAbout.Text = "About...";
			// 
			// m_propertyGrid
			// 
			this.m_propertyGrid.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.m_propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_propertyGrid.Location = new System.Drawing.Point(0, 21);
			this.m_propertyGrid.Name = "m_propertyGrid";
			this.m_propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.m_propertyGrid.Size = new System.Drawing.Size(240, 225);
			this.m_propertyGrid.TabIndex = 0;
			this.m_propertyGrid.ToolbarVisible = false;
			this.m_propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			// 
			// m_barChart
			// 
			this.m_barChart.AxisXTitle = "";
			this.m_barChart.AxisYTitle = "";
			this.m_barChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_barChart.FadedLines = null;
			this.m_barChart.Location = new System.Drawing.Point(0, 0);
			this.m_barChart.Margin = new System.Windows.Forms.Padding(4);
			this.m_barChart.Name = "m_barChart";
			this.m_barChart.SeriesDicts = null;
			this.m_barChart.SeriesName = "Series1";
			this.m_barChart.SeriesThickness = 0;
			this.m_barChart.ShowSensorNames = true;
			this.m_barChart.Size = new System.Drawing.Size(462, 319);
			this.m_barChart.TabIndex = 0;
			this.m_barChart.ThresholdLines = null;
			this.m_barChart.XAxisMaximum = 500;
			this.m_barChart.YAxisMaximum = 50;
			// 
			// m_dock_manager
			// 
			this.m_dock_manager.HostContainerControl = this;
			// 
			// m_twWidgetExplorer
			// 
			this.m_twWidgetExplorer.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
			this.m_twWidgetExplorer.Controls.Add(this.m_treeWidgetExplorer);
			this.m_twWidgetExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_twWidgetExplorer.DockedSize = new System.Drawing.Size(193, 365);
			this.m_twWidgetExplorer.DockManager = this.m_dock_manager;
			this.m_twWidgetExplorer.Location = new System.Drawing.Point(1, 20);
			this.m_twWidgetExplorer.Name = "m_twWidgetExplorer";
			this.m_twWidgetExplorer.Size = new System.Drawing.Size(240, 344);
			this.m_twWidgetExplorer.TabIndex = 0;
			this.m_twWidgetExplorer.Text = "Widget Explorer";
			this.m_dock_manager.ToolWindowsCanBecomeDocuments = false;
			this.m_dock_manager.ToolWindowsCanClose = false;
			this.m_dock_manager.ToolWindowsCanFloat = false;
			// 
			// m_treeWidgetExplorer
			// 
			this.m_treeWidgetExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_treeWidgetExplorer.Location = new System.Drawing.Point(0, 0);
			this.m_treeWidgetExplorer.Margin = new System.Windows.Forms.Padding(4);
			this.m_treeWidgetExplorer.Name = "m_treeWidgetExplorer";
			this.m_treeWidgetExplorer.Size = new System.Drawing.Size(240, 344);
			this.m_treeWidgetExplorer.TabIndex = 0;
			// 
			// m_twWidgetSensorParameters
			// 
			this.m_twWidgetSensorParameters.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
			this.m_twWidgetSensorParameters.Controls.Add(this.m_propertyGrid);
			this.m_twWidgetSensorParameters.Controls.Add(this.m_config_parameters_widget_panel);
			this.m_twWidgetSensorParameters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_twWidgetSensorParameters.DockedSize = new System.Drawing.Size(193, 267);
			this.m_twWidgetSensorParameters.DockManager = this.m_dock_manager;
			this.m_twWidgetSensorParameters.Location = new System.Drawing.Point(1, 20);
			this.m_twWidgetSensorParameters.Name = "m_twWidgetSensorParameters";
			this.m_twWidgetSensorParameters.Size = new System.Drawing.Size(240, 246);
			this.m_twWidgetSensorParameters.TabIndex = 1;
			this.m_twWidgetSensorParameters.Text = "Widget/Sensor Parameters";
			// 
			// m_config_parameters_widget_panel
			// 
			this.m_config_parameters_widget_panel.Controls.Add(this.tableLayoutPanel1);
			this.m_config_parameters_widget_panel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_config_parameters_widget_panel.Location = new System.Drawing.Point(0, 0);
			this.m_config_parameters_widget_panel.Name = "m_config_parameters_widget_panel";
			this.m_config_parameters_widget_panel.Size = new System.Drawing.Size(240, 21);
			this.m_config_parameters_widget_panel.TabIndex = 1;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.m_lblSelectedItemType, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.m_lblSelectedItemName, 1, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(240, 21);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// m_lblSelectedItemType
			// 
			this.m_lblSelectedItemType.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.m_lblSelectedItemType.AutoSize = true;
			this.m_lblSelectedItemType.Location = new System.Drawing.Point(3, 4);
			this.m_lblSelectedItemType.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.m_lblSelectedItemType.Name = "m_lblSelectedItemType";
			this.m_lblSelectedItemType.Size = new System.Drawing.Size(73, 13);
			this.m_lblSelectedItemType.TabIndex = 0;
			this.m_lblSelectedItemType.Text = "Selected w/s:";
			// 
			// m_lblSelectedItemName
			// 
			this.m_lblSelectedItemName.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.m_lblSelectedItemName.AutoSize = true;
			this.m_lblSelectedItemName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.m_lblSelectedItemName.Location = new System.Drawing.Point(76, 4);
			this.m_lblSelectedItemName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.m_lblSelectedItemName.Name = "m_lblSelectedItemName";
			this.m_lblSelectedItemName.Size = new System.Drawing.Size(35, 13);
			this.m_lblSelectedItemName.TabIndex = 1;
			this.m_lblSelectedItemName.Text = "none";
			// 
			// m_btnClearCharts
			// 
			this.m_btnClearCharts.Location = new System.Drawing.Point(191, 1);
			this.m_btnClearCharts.Name = "m_btnClearCharts";
			this.m_btnClearCharts.Size = new System.Drawing.Size(63, 23);
			this.m_btnClearCharts.TabIndex = 1;
			this.m_btnClearCharts.Text = "Clear";
			this.m_btnClearCharts.UseVisualStyleBackColor = true;
			this.m_btnClearCharts.Click += new System.EventHandler(this.m_clear_button_Click);
			// 
			// m_chbSyncRead
			// 
			this.m_chbSyncRead.AutoSize = true;
			this.m_chbSyncRead.Checked = true;
			this.m_chbSyncRead.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_chbSyncRead.Location = new System.Drawing.Point(3, 98);
			this.m_chbSyncRead.Name = "m_chbSyncRead";
			this.m_chbSyncRead.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.m_chbSyncRead.Size = new System.Drawing.Size(86, 17);
			this.m_chbSyncRead.TabIndex = 4;
			this.m_chbSyncRead.Text = "Sync’d read";
			this.m_chbSyncRead.UseVisualStyleBackColor = true;
			this.m_chbSyncRead.CheckedChanged += new System.EventHandler(this.m_sync_read_on_CheckedChanged);
			// 
			// m_chbDisplayTouchSignalGraph
			// 
			this.m_chbDisplayTouchSignalGraph.AutoSize = true;
			this.m_chbDisplayTouchSignalGraph.Checked = true;
			this.m_chbDisplayTouchSignalGraph.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_chbDisplayTouchSignalGraph.Location = new System.Drawing.Point(3, 29);
			this.m_chbDisplayTouchSignalGraph.Name = "m_chbDisplayTouchSignalGraph";
			this.m_chbDisplayTouchSignalGraph.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.m_chbDisplayTouchSignalGraph.Size = new System.Drawing.Size(159, 17);
			this.m_chbDisplayTouchSignalGraph.TabIndex = 2;
			this.m_chbDisplayTouchSignalGraph.Text = "Display Touch Signal graph";
			this.m_chbDisplayTouchSignalGraph.UseVisualStyleBackColor = true;
			this.m_chbDisplayTouchSignalGraph.CheckedChanged += new System.EventHandler(this.m_display_graph_CheckedChanged);
			// 
			// m_lblNumSamples
			// 
			this.m_lblNumSamples.AutoSize = true;
			this.m_lblNumSamples.Location = new System.Drawing.Point(3, 5);
			this.m_lblNumSamples.Name = "m_lblNumSamples";
			this.m_lblNumSamples.Size = new System.Drawing.Size(100, 13);
			this.m_lblNumSamples.TabIndex = 1;
			this.m_lblNumSamples.Text = "Number of samples:";
			// 
			// m_status_strip
			// 
			this.m_status_strip.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.m_status_strip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsslStatusLabel,
            this.m_refresh_rate_label,
            this.m_tsslRefreshRate,
            this.m_tsslBridgeStatusLabel,
            this.m_tsslBridgeStatusValue,
            this.m_connection_status,
            this.m_tsslSlaveAddressLabel,
            this.m_tsslSlaveAddressValue,
            this.m_space_label,
            this.m_tsslI2cClockLabel,
            this.m_tsslI2cClockValue,
            this.toolStripStatusLabel2,
            this.m_tsslSupplyVoltageLabel,
            this.m_tsslSupplyVoltageValue,
            this.toolStripStatusLabel1});
			this.m_status_strip.Location = new System.Drawing.Point(0, 666);
			this.m_status_strip.Name = "m_status_strip";
			this.m_status_strip.Size = new System.Drawing.Size(1211, 29);
			this.m_status_strip.TabIndex = 20;
			this.m_status_strip.Text = "statusStrip1";
			// 
			// m_tsslStatusLabel
			// 
			this.m_tsslStatusLabel.AutoSize = false;
			this.m_tsslStatusLabel.Name = "m_tsslStatusLabel";
			this.m_tsslStatusLabel.Size = new System.Drawing.Size(350, 24);
			this.m_tsslStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_refresh_rate_label
			// 
			this.m_refresh_rate_label.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
			this.m_refresh_rate_label.Name = "m_refresh_rate_label";
			this.m_refresh_rate_label.Size = new System.Drawing.Size(76, 24);
			this.m_refresh_rate_label.Text = "Refresh rate:";
			// 
			// m_tsslRefreshRate
			// 
			this.m_tsslRefreshRate.AutoSize = false;
			this.m_tsslRefreshRate.Name = "m_tsslRefreshRate";
			this.m_tsslRefreshRate.Size = new System.Drawing.Size(80, 24);
			this.m_tsslRefreshRate.Text = "-";
			this.m_tsslRefreshRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_tsslBridgeStatusLabel
			// 
			this.m_tsslBridgeStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
			this.m_tsslBridgeStatusLabel.Name = "m_tsslBridgeStatusLabel";
			this.m_tsslBridgeStatusLabel.Size = new System.Drawing.Size(82, 24);
			this.m_tsslBridgeStatusLabel.Text = "Bridge status:";
			// 
			// m_tsslBridgeStatusValue
			// 
			this.m_tsslBridgeStatusValue.AutoSize = false;
			this.m_tsslBridgeStatusValue.ForeColor = System.Drawing.Color.Red;
			this.m_tsslBridgeStatusValue.Name = "m_tsslBridgeStatusValue";
			this.m_tsslBridgeStatusValue.Size = new System.Drawing.Size(99, 24);
			this.m_tsslBridgeStatusValue.Text = "Disconnected";
			this.m_tsslBridgeStatusValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_connection_status
			// 
			this.m_connection_status.AutoSize = false;
			this.m_connection_status.Name = "m_connection_status";
			this.m_connection_status.Size = new System.Drawing.Size(10, 24);
			// 
			// m_tsslSlaveAddressLabel
			// 
			this.m_tsslSlaveAddressLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
			this.m_tsslSlaveAddressLabel.Name = "m_tsslSlaveAddressLabel";
			this.m_tsslSlaveAddressLabel.Size = new System.Drawing.Size(84, 24);
			this.m_tsslSlaveAddressLabel.Text = "Slave address:";
			// 
			// m_tsslSlaveAddressValue
			// 
			this.m_tsslSlaveAddressValue.AutoSize = false;
			this.m_tsslSlaveAddressValue.Name = "m_tsslSlaveAddressValue";
			this.m_tsslSlaveAddressValue.Size = new System.Drawing.Size(40, 24);
			this.m_tsslSlaveAddressValue.Text = "-";
			this.m_tsslSlaveAddressValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_space_label
			// 
			this.m_space_label.AutoSize = false;
			this.m_space_label.Name = "m_space_label";
			this.m_space_label.Size = new System.Drawing.Size(10, 24);
			// 
			// m_tsslI2cClockLabel
			// 
			this.m_tsslI2cClockLabel.Name = "m_tsslI2cClockLabel";
			this.m_tsslI2cClockLabel.Size = new System.Drawing.Size(58, 24);
			this.m_tsslI2cClockLabel.Text = "I2C clock:";
			// 
			// m_tsslI2cClockValue
			// 
			this.m_tsslI2cClockValue.AutoSize = false;
			this.m_tsslI2cClockValue.Name = "m_tsslI2cClockValue";
			this.m_tsslI2cClockValue.Size = new System.Drawing.Size(60, 24);
			this.m_tsslI2cClockValue.Text = "-";
			this.m_tsslI2cClockValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// toolStripStatusLabel2
			// 
			this.toolStripStatusLabel2.AutoSize = false;
			this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
			this.toolStripStatusLabel2.Size = new System.Drawing.Size(10, 24);
			// 
			// m_tsslSupplyVoltageLabel
			// 
			this.m_tsslSupplyVoltageLabel.Name = "m_tsslSupplyVoltageLabel";
			this.m_tsslSupplyVoltageLabel.Size = new System.Drawing.Size(88, 24);
			this.m_tsslSupplyVoltageLabel.Text = "Supply voltage:";
			// 
			// m_tsslSupplyVoltageValue
			// 
			this.m_tsslSupplyVoltageValue.AutoSize = false;
			this.m_tsslSupplyVoltageValue.Name = "m_tsslSupplyVoltageValue";
			this.m_tsslSupplyVoltageValue.Size = new System.Drawing.Size(60, 24);
			this.m_tsslSupplyVoltageValue.Text = "-";
			this.m_tsslSupplyVoltageValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.AutoSize = false;
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(15, 24);
			// 
			// m_context_menu
			// 
			this.m_context_menu.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.m_context_menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_send_to_back,
            this.m_bring_to_front,
            this.m_rotate_clockwise,
            this.m_rotate_counter_clockwise,
            this.m_flip_sensors,
            this.m_flip_columns_sensors,
            this.m_flip_rows_sensors,
            this.m_flip_column_row_sensors,
            this.m_zoom_in,
            this.m_zoom_out});
			this.m_context_menu.Name = "m_cmsWidgetControl";
			this.m_context_menu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.m_context_menu.Size = new System.Drawing.Size(226, 224);
			// 
			// m_send_to_back
			// 
			this.m_send_to_back.Name = "m_send_to_back";
			this.m_send_to_back.Size = new System.Drawing.Size(225, 22);
			this.m_send_to_back.Text = "Send to Back";
			this.m_send_to_back.Visible = false;
			// 
			// m_bring_to_front
			// 
			this.m_bring_to_front.Name = "m_bring_to_front";
			this.m_bring_to_front.Size = new System.Drawing.Size(225, 22);
			this.m_bring_to_front.Text = "Bring to Front";
			this.m_bring_to_front.Visible = false;
			// 
			// m_rotate_clockwise
			// 
			this.m_rotate_clockwise.Name = "m_rotate_clockwise";
			this.m_rotate_clockwise.Size = new System.Drawing.Size(225, 22);
			this.m_rotate_clockwise.Text = "Rotate Clockwise 90";
			// 
			// m_rotate_counter_clockwise
			// 
			this.m_rotate_counter_clockwise.Name = "m_rotate_counter_clockwise";
			this.m_rotate_counter_clockwise.Size = new System.Drawing.Size(225, 22);
			this.m_rotate_counter_clockwise.Text = "Rotate Counter Clockwise 90";
			// 
			// m_flip_sensors
			// 
			this.m_flip_sensors.Name = "m_flip_sensors";
			this.m_flip_sensors.Size = new System.Drawing.Size(225, 22);
			this.m_flip_sensors.Text = "Flip Sensors";
			// 
			// m_flip_columns_sensors
			// 
			this.m_flip_columns_sensors.Name = "m_flip_columns_sensors";
			this.m_flip_columns_sensors.Size = new System.Drawing.Size(225, 22);
			this.m_flip_columns_sensors.Text = "Flip X Sensors";
			// 
			// m_flip_rows_sensors
			// 
			this.m_flip_rows_sensors.Name = "m_flip_rows_sensors";
			this.m_flip_rows_sensors.Size = new System.Drawing.Size(225, 22);
			this.m_flip_rows_sensors.Text = "Flip Y Sensors";
			// 
			// m_flip_column_row_sensors
			// 
			this.m_flip_column_row_sensors.Name = "m_flip_column_row_sensors";
			this.m_flip_column_row_sensors.Size = new System.Drawing.Size(225, 22);
			this.m_flip_column_row_sensors.Text = "Flip XY Sensors";
			// 
			// m_zoom_in
			// 
			this.m_zoom_in.Name = "m_zoom_in";
			this.m_zoom_in.Size = new System.Drawing.Size(225, 22);
			this.m_zoom_in.Text = "Increase Size";
			this.m_zoom_in.Visible = false;
			// 
			// m_zoom_out
			// 
			this.m_zoom_out.Name = "m_zoom_out";
			this.m_zoom_out.Size = new System.Drawing.Size(225, 22);
			this.m_zoom_out.Text = "Decrease Size";
			this.m_zoom_out.Visible = false;
			// 
			// m_tool_strip
			// 
			this.m_tool_strip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.m_tool_strip.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.m_tool_strip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_select_port_label,
            this.m_cbSelectPort,
            this.m_tsbProtocolConfiguration,
            this.toolStripSeparator2,
            this.m_tsbConnect,
            this.m_tsbDisconnect,
            this.m_tsbStart,
            this.m_tsbStop,
            this.toolStripSeparator1,
            this.m_tsbDefaults,
            this.m_tsbUndo,
            this.toolStripSeparator3,
            this.m_tsbApplyToDevice,
            this.m_tsbApplyToProject});
			this.m_tool_strip.Location = new System.Drawing.Point(0, 24);
			this.m_tool_strip.Name = "m_tool_strip";
			this.m_tool_strip.Size = new System.Drawing.Size(1211, 25);
			this.m_tool_strip.TabIndex = 21;
			this.m_tool_strip.Text = "toolStrip1";
			// 
			// m_select_port_label
			// 
			this.m_select_port_label.Name = "m_select_port_label";
			this.m_select_port_label.Size = new System.Drawing.Size(66, 22);
			this.m_select_port_label.Text = "Select port:";
			this.m_select_port_label.Visible = false;
			// 
			// m_cbSelectPort
			// 
			this.m_cbSelectPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbSelectPort.Name = "m_cbSelectPort";
			this.m_cbSelectPort.Size = new System.Drawing.Size(121, 25);
			this.m_cbSelectPort.Visible = false;
			// 
			// m_tsbProtocolConfiguration
			// 
			this.m_tsbProtocolConfiguration.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tsbProtocolConfiguration.Image = ((System.Drawing.Image)(resources.GetObject("m_tsbProtocolConfiguration.Image")));
			this.m_tsbProtocolConfiguration.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_tsbProtocolConfiguration.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_tsbProtocolConfiguration.Name = "m_tsbProtocolConfiguration";
			this.m_tsbProtocolConfiguration.Size = new System.Drawing.Size(23, 22);
			this.m_tsbProtocolConfiguration.Text = "Tuner Communication Setup";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// m_tsbConnect
			// 
			this.m_tsbConnect.Image = ((System.Drawing.Image)(resources.GetObject("m_tsbConnect.Image")));
			this.m_tsbConnect.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_tsbConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_tsbConnect.Name = "m_tsbConnect";
			this.m_tsbConnect.Size = new System.Drawing.Size(73, 22);
			this.m_tsbConnect.Text = "Connect";
			// 
			// m_tsbDisconnect
			// 
			this.m_tsbDisconnect.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.disconnect;
			this.m_tsbDisconnect.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_tsbDisconnect.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_tsbDisconnect.Name = "m_tsbDisconnect";
			this.m_tsbDisconnect.Size = new System.Drawing.Size(87, 22);
			this.m_tsbDisconnect.Text = "Disconnect";
			this.m_tsbDisconnect.Visible = false;
			// 
			// m_tsbStart
			// 
			this.m_tsbStart.Enabled = false;
			this.m_tsbStart.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.start;
			this.m_tsbStart.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_tsbStart.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_tsbStart.Name = "m_tsbStart";
			this.m_tsbStart.Size = new System.Drawing.Size(51, 22);
			this.m_tsbStart.Text = "Start";
			this.m_tsbStart.ToolTipText = "Start Data Stream";
			// 
			// m_tsbStop
			// 
			this.m_tsbStop.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.stop;
			this.m_tsbStop.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_tsbStop.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_tsbStop.Name = "m_tsbStop";
			this.m_tsbStop.Size = new System.Drawing.Size(51, 22);
			this.m_tsbStop.Text = "Stop";
			this.m_tsbStop.ToolTipText = "Stop Data Stream";
			this.m_tsbStop.Visible = false;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// m_tsbDefaults
			// 
			this.m_tsbDefaults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tsbDefaults.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.defaults;
			this.m_tsbDefaults.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_tsbDefaults.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_tsbDefaults.Name = "m_tsbDefaults";
			this.m_tsbDefaults.Size = new System.Drawing.Size(23, 22);
			this.m_tsbDefaults.Text = "Reset to Defaults";
			this.m_tsbDefaults.Visible = false;
			// 
			// m_tsbUndo
			// 
			this.m_tsbUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tsbUndo.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.undo;
			this.m_tsbUndo.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_tsbUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_tsbUndo.Name = "m_tsbUndo";
			this.m_tsbUndo.Size = new System.Drawing.Size(23, 22);
			this.m_tsbUndo.Text = "Undo";
			this.m_tsbUndo.Visible = false;
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			this.toolStripSeparator3.Visible = false;
			// 
			// m_tsbApplyToDevice
			// 
			this.m_tsbApplyToDevice.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.to_device;
			this.m_tsbApplyToDevice.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_tsbApplyToDevice.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_tsbApplyToDevice.Name = "m_tsbApplyToDevice";
			this.m_tsbApplyToDevice.Size = new System.Drawing.Size(79, 22);
			this.m_tsbApplyToDevice.Text = "To Device";
			this.m_tsbApplyToDevice.ToolTipText = "Apply To Device";
			// 
			// m_tsbApplyToProject
			// 
			this.m_tsbApplyToProject.Image = global::CapSense_P4_v3_0.Tuner.TunerResources.to_project;
			this.m_tsbApplyToProject.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.m_tsbApplyToProject.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_tsbApplyToProject.Name = "m_tsbApplyToProject";
			this.m_tsbApplyToProject.Size = new System.Drawing.Size(81, 22);
			this.m_tsbApplyToProject.Text = "To Project";
			// 
			// toolWindowContainer1
			// 
			this.toolWindowContainer1.Controls.Add(this.m_twWidgetExplorer);
			this.toolWindowContainer1.DockManager = this.m_dock_manager;
			this.toolWindowContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolWindowContainer1.Name = "toolWindowContainer1";
			this.toolWindowContainer1.Size = new System.Drawing.Size(242, 365);
			this.toolWindowContainer1.TabIndex = 25;
			// 
			// toolWindowContainer2
			// 
			this.toolWindowContainer2.Controls.Add(this.m_twWidgetSensorParameters);
			this.toolWindowContainer2.DockManager = this.m_dock_manager;
			this.toolWindowContainer2.Location = new System.Drawing.Point(0, 369);
			this.toolWindowContainer2.Name = "toolWindowContainer2";
			this.toolWindowContainer2.Size = new System.Drawing.Size(242, 267);
			this.toolWindowContainer2.TabIndex = 26;
			// 
			// m_dockWidgetExplorer
			// 
			this.m_dockWidgetExplorer.Controls.Add(this.toolWindowContainer1);
			this.m_dockWidgetExplorer.Controls.Add(this.toolWindowContainer2);
			this.m_dockWidgetExplorer.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_dockWidgetExplorer.DockManager = this.m_dock_manager;
			this.m_dockWidgetExplorer.Location = new System.Drawing.Point(0, 49);
			this.m_dockWidgetExplorer.Name = "m_dockWidgetExplorer";
			this.m_dockWidgetExplorer.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.m_dockWidgetExplorer.SelectedToolWindow = null;
			this.m_dockWidgetExplorer.Size = new System.Drawing.Size(246, 464);
			this.m_dockWidgetExplorer.TabIndex = 22;
			// 
			// m_twGraphSetup
			// 
			this.m_twGraphSetup.Controls.Add(this.flowLayoutPanel1);
			this.m_twGraphSetup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_twGraphSetup.DockedSize = new System.Drawing.Size(630, 149);
			this.m_twGraphSetup.DockManager = this.m_dock_manager;
			this.m_twGraphSetup.Location = new System.Drawing.Point(1, 20);
			this.m_twGraphSetup.Name = "m_twGraphSetup";
			this.m_twGraphSetup.Size = new System.Drawing.Size(1143, 129);
			this.m_twGraphSetup.TabIndex = 0;
			this.m_twGraphSetup.Text = "Graph Setup";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoScroll = true;
			this.flowLayoutPanel1.Controls.Add(this.panel3);
			this.flowLayoutPanel1.Controls.Add(this.m_panelThresholds);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(1143, 129);
			this.flowLayoutPanel1.TabIndex = 0;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.m_chbShowMarks);
			this.panel3.Controls.Add(this.m_chbDisplayTouchSignalGraph);
			this.panel3.Controls.Add(this.m_chbSyncRead);
			this.panel3.Controls.Add(this.m_lblNumSamples);
			this.panel3.Controls.Add(this.m_chbShowLegend);
			this.panel3.Controls.Add(this.m_btnClearCharts);
			this.panel3.Controls.Add(this.m_numSamples);
			this.panel3.Location = new System.Drawing.Point(3, 3);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(257, 117);
			this.panel3.TabIndex = 0;
			// 
			// m_chbShowMarks
			// 
			this.m_chbShowMarks.AutoSize = true;
			this.m_chbShowMarks.Location = new System.Drawing.Point(3, 75);
			this.m_chbShowMarks.Name = "m_chbShowMarks";
			this.m_chbShowMarks.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.m_chbShowMarks.Size = new System.Drawing.Size(87, 17);
			this.m_chbShowMarks.TabIndex = 5;
			this.m_chbShowMarks.Text = "Show marks";
			this.m_chbShowMarks.UseVisualStyleBackColor = true;
			this.m_chbShowMarks.CheckedChanged += new System.EventHandler(this.m_chbShowMarks_CheckedChanged);
			// 
			// m_chbShowLegend
			// 
			this.m_chbShowLegend.AutoSize = true;
			this.m_chbShowLegend.Checked = true;
			this.m_chbShowLegend.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_chbShowLegend.Location = new System.Drawing.Point(3, 52);
			this.m_chbShowLegend.Name = "m_chbShowLegend";
			this.m_chbShowLegend.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.m_chbShowLegend.Size = new System.Drawing.Size(91, 17);
			this.m_chbShowLegend.TabIndex = 3;
			this.m_chbShowLegend.Text = "Show legend";
			this.m_chbShowLegend.UseVisualStyleBackColor = true;
			this.m_chbShowLegend.CheckedChanged += new System.EventHandler(this.m_chbShowLegend_CheckedChanged);
			// 
			// m_numSamples
			// 
			this.m_numSamples.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.m_numSamples.Location = new System.Drawing.Point(108, 3);
			this.m_numSamples.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.m_numSamples.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.m_numSamples.Name = "m_numSamples";
			this.m_numSamples.Size = new System.Drawing.Size(69, 20);
			this.m_numSamples.TabIndex = 0;
			this.m_numSamples.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			// 
			// m_panelThresholds
			// 
			this.m_panelThresholds.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_panelThresholds.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_panelThresholds.Controls.Add(this.m_thresholds_label);
			this.m_panelThresholds.Controls.Add(this.m_ccbox);
			this.m_panelThresholds.Location = new System.Drawing.Point(266, 3);
			this.m_panelThresholds.Name = "m_panelThresholds";
			this.m_panelThresholds.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.m_panelThresholds.Size = new System.Drawing.Size(255, 35);
			this.m_panelThresholds.TabIndex = 1;
			// 
			// m_thresholds_label
			// 
			this.m_thresholds_label.AutoSize = true;
			this.m_thresholds_label.Location = new System.Drawing.Point(3, 2);
			this.m_thresholds_label.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.m_thresholds_label.Name = "m_thresholds_label";
			this.m_thresholds_label.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.m_thresholds_label.Size = new System.Drawing.Size(62, 16);
			this.m_thresholds_label.TabIndex = 8;
			this.m_thresholds_label.Text = "Thresholds:";
			// 
			// m_ccbox
			// 
			this.m_ccbox.CheckOnClick = true;
			this.m_ccbox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.m_ccbox.DropDownHeight = 1;
			this.m_ccbox.FormattingEnabled = true;
			this.m_ccbox.IntegralHeight = false;
			this.m_ccbox.Location = new System.Drawing.Point(71, 3);
			this.m_ccbox.Name = "m_ccbox";
			this.m_ccbox.Palette = new System.Drawing.Color[] {
        System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(157)))), ((int)(((byte)(157))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(38)))), ((int)(((byte)(51))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(111)))), ((int)(((byte)(139))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(60)))), ((int)(((byte)(43))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(100)))), ((int)(((byte)(34))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(137)))), ((int)(((byte)(49))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(226)))), ((int)(((byte)(107))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(72)))), ((int)(((byte)(78))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(137)))), ((int)(((byte)(26))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(206)))), ((int)(((byte)(39))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(38)))), ((int)(((byte)(50))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(87)))), ((int)(((byte)(132))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(162)))), ((int)(((byte)(242))))),
        System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(220)))), ((int)(((byte)(239)))))};
			this.m_ccbox.Size = new System.Drawing.Size(175, 21);
			this.m_ccbox.TabIndex = 0;
			this.m_ccbox.Text = "None";
			this.m_ccbox.ValueSeparator = ", ";
			// 
			// toolWindowContainer4
			// 
			this.toolWindowContainer4.Controls.Add(this.m_twGraphSetup);
			this.toolWindowContainer4.DockManager = this.m_dock_manager;
			this.toolWindowContainer4.Location = new System.Drawing.Point(0, 3);
			this.toolWindowContainer4.Name = "toolWindowContainer4";
			this.toolWindowContainer4.Size = new System.Drawing.Size(1145, 150);
			this.toolWindowContainer4.TabIndex = 26;
			// 
			// m_tabs
			// 
			this.m_tabs.Controls.Add(this.m_widgetViewPage);
			this.m_tabs.Controls.Add(this.m_graphViewPage);
			this.m_tabs.Controls.Add(this.m_snrViewPage);
			this.m_tabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tabs.Location = new System.Drawing.Point(246, 49);
			this.m_tabs.Name = "m_tabs";
			this.m_tabs.Size = new System.Drawing.Size(965, 464);
			this.m_tabs.TabIndex = 26;
			this.m_tabs.Text = "tabStrip1";
			// 
			// m_widgetViewPage
			// 
			this.m_widgetViewPage.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.m_widgetViewPage.Key = "TabStripPage";
			this.m_widgetViewPage.Location = new System.Drawing.Point(1, 21);
			this.m_widgetViewPage.Name = "m_widgetViewPage";
			this.m_widgetViewPage.Size = new System.Drawing.Size(963, 442);
			this.m_widgetViewPage.TabIndex = 0;
			this.m_widgetViewPage.Text = "Widget View";
			// 
			// m_snsDataChart
			// 
			this.m_snsDataChart.AxisXTitle = "";
			this.m_snsDataChart.AxisYTitle = "Sensor Data";
			this.m_snsDataChart.CheckBoxesVisible = false;
			this.m_snsDataChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_snsDataChart.Location = new System.Drawing.Point(21, 3);
			this.m_snsDataChart.Margin = new System.Windows.Forms.Padding(4);
			this.m_snsDataChart.Name = "m_snsDataChart";
			this.m_snsDataChart.SeriesDicts = null;
			this.m_snsDataChart.SeriesNames = new string[] {
        "RawCounts",
        "Baseline"};
			this.m_snsDataChart.SeriesThickness = 0;
			this.m_snsDataChart.Size = new System.Drawing.Size(500, 150);
			this.m_snsDataChart.TabIndex = 0;
			this.m_snsDataChart.VisibleSensors = null;
			this.m_snsDataChart.XAxisMaximum = 500;
			this.m_snsDataChart.YAxisMaximum = 0;
			// 
			// m_snsSignalChart
			// 
			this.m_snsSignalChart.AxisXTitle = "";
			this.m_snsSignalChart.AxisYTitle = "Sensor Signal";
			this.m_snsSignalChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_snsSignalChart.FadedLines = null;
			this.m_snsSignalChart.Location = new System.Drawing.Point(21, 2);
			this.m_snsSignalChart.Margin = new System.Windows.Forms.Padding(4);
			this.m_snsSignalChart.Name = "m_snsSignalChart";
			this.m_snsSignalChart.SeriesDicts = null;
			this.m_snsSignalChart.SeriesName = "DiffCounts";
			this.m_snsSignalChart.SeriesThickness = 0;
			this.m_snsSignalChart.Size = new System.Drawing.Size(251, 57);
			this.m_snsSignalChart.TabIndex = 0;
			this.m_snsSignalChart.ThresholdLines = null;
			this.m_snsSignalChart.XAxisMaximum = 500;
			this.m_snsSignalChart.YAxisMaximum = 50;
			// 
			// m_snsStatusChart
			// 
			this.m_snsStatusChart.AxisXTitle = "";
			this.m_snsStatusChart.AxisYTitle = "Status";
			this.m_snsStatusChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_snsStatusChart.Location = new System.Drawing.Point(21, 4);
			this.m_snsStatusChart.Margin = new System.Windows.Forms.Padding(4);
			this.m_snsStatusChart.Name = "m_snsStatusChart";
			this.m_snsStatusChart.SeriesDicts = null;
			this.m_snsStatusChart.SeriesName = "Status";
			this.m_snsStatusChart.SeriesThickness = 0;
			this.m_snsStatusChart.Size = new System.Drawing.Size(251, 47);
			this.m_snsStatusChart.TabIndex = 0;
			this.m_snsStatusChart.XAxisMaximum = 500;
			this.m_snsStatusChart.YAxisMaximum = 0;
			// 
			// m_positionChart
			// 
			this.m_positionChart.AxisXTitle = "";
			this.m_positionChart.AxisYTitle = "Position";
			this.m_positionChart.CheckBoxesVisible = false;
			this.m_positionChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_positionChart.Location = new System.Drawing.Point(21, 4);
			this.m_positionChart.Margin = new System.Windows.Forms.Padding(4);
			this.m_positionChart.Name = "m_positionChart";
			this.m_positionChart.SeriesDicts = null;
			this.m_positionChart.SeriesThickness = 0;
			this.m_positionChart.Size = new System.Drawing.Size(251, 47);
			this.m_positionChart.TabIndex = 0;
			this.m_positionChart.VisibleWidgets = ((System.Collections.Generic.List<string>)(resources.GetObject("m_positionChart.VisibleWidgets")));
			this.m_positionChart.XAxisMaximum = 500;
			this.m_positionChart.YAxisMaximum = 0;
			// 
			// m_graphViewPage
			// 
			this.m_graphViewPage.Key = "TabStripPage";
			this.m_graphViewPage.Location = new System.Drawing.Point(1, 21);
			this.m_graphViewPage.Name = "m_graphViewPage";
			this.m_graphViewPage.Size = new System.Drawing.Size(963, 442);
			this.m_graphViewPage.TabIndex = 1;
			this.m_graphViewPage.Text = "Graph View";
			// 
			// m_snrViewPage
			// 
			this.m_snrViewPage.Key = "TabStripPage";
			this.m_snrViewPage.Location = new System.Drawing.Point(1, 21);
			this.m_snrViewPage.Name = "m_snrViewPage";
			this.m_snrViewPage.Size = new System.Drawing.Size(963, 442);
			this.m_snrViewPage.TabIndex = 2;
			this.m_snrViewPage.Text = "SNR Measurement";
			// 
			// dockContainerContainer2
			// 
			this.dockContainerContainer2.Controls.Add(this.toolWindowContainer4);
			this.dockContainerContainer2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dockContainerContainer2.DockManager = this.m_dock_manager;
			this.dockContainerContainer2.Location = new System.Drawing.Point(0, 513);
			this.dockContainerContainer2.Name = "dockContainerContainer2";
			this.dockContainerContainer2.SelectedToolWindow = null;
			this.dockContainerContainer2.Size = new System.Drawing.Size(1211, 153);
			this.dockContainerContainer2.TabIndex = 25;
			// 
			// CyMainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1211, 695);
			this.Controls.Add(this.m_tabs);
			this.Controls.Add(this.m_dockWidgetExplorer);
			this.Controls.Add(this.dockContainerContainer2);
			this.Controls.Add(this.m_status_strip);
			this.Controls.Add(this.m_tool_strip);
			this.Controls.Add(this.m_mainMenu);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.m_mainMenu;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "CyMainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "CapSense Tuner";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CyMainForm_FormClosing);
			this.Shown += new System.EventHandler(this.CyMainForm_Shown);
			this.m_mainMenu.ResumeLayout(false);
			this.m_mainMenu.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dock_manager)).EndInit();
			this.m_twWidgetExplorer.ResumeLayout(false);
			this.m_twWidgetSensorParameters.ResumeLayout(false);
			this.m_config_parameters_widget_panel.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.m_status_strip.ResumeLayout(false);
			this.m_status_strip.PerformLayout();
			this.m_context_menu.ResumeLayout(false);
			this.m_tool_strip.ResumeLayout(false);
			this.m_tool_strip.PerformLayout();
			this.toolWindowContainer1.ResumeLayout(false);
			this.toolWindowContainer2.ResumeLayout(false);
			this.m_dockWidgetExplorer.ResumeLayout(false);
			this.m_twGraphSetup.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.m_numSamples.EndInit();
			this.m_panelThresholds.ResumeLayout(false);
			this.m_panelThresholds.PerformLayout();
			this.toolWindowContainer4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_tabs)).EndInit();
			this.m_tabs.ResumeLayout(false);
			this.dockContainerContainer2.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
    }
}
