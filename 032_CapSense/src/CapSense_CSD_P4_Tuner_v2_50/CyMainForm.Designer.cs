namespace CapSense_CSD_P4_Tuner_v2_50
{
    using System;
    using ActiproSoftware.Drawing;
    using ActiproSoftware.UIStudio.Dock;
    using ActiproSoftware.UIStudio.TabStrip;
    using CapSense_CSD_P4_Tuner_v2_50.Properties;
    using Steema.TeeChart;
    using Steema.TeeChart.Drawing;
    using Steema.TeeChart.Styles;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class CyMainForm
    {
       
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyMainForm));
            VisualStudio2005DocumentWindowTabStripRenderer tabstripPageRenderer = new VisualStudio2005DocumentWindowTabStripRenderer();
            MultiColorLinearGradient gradient = new MultiColorLinearGradient();
            MultiColorLinearGradient gradient2 = new MultiColorLinearGradient();
            this.tsTuningTab = new System.Windows.Forms.ToolStrip();
            this.tsbResetLayOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tslTraces = new System.Windows.Forms.ToolStripLabel();
            this.m_tsbDrawTraces = new System.Windows.Forms.ToolStripButton();
            this.m_tsbTracingMode = new System.Windows.Forms.ToolStripSplitButton();
            this.m_tsmiContinuous = new System.Windows.Forms.ToolStripMenuItem();
            this.m_tsmiDiscontinuous = new System.Windows.Forms.ToolStripMenuItem();
            this.m_tsbClearTraces = new System.Windows.Forms.ToolStripButton();
            this.m_tsbTraceColor = new System.Windows.Forms.ToolStripButton();
            this.splitCSide = new System.Windows.Forms.SplitContainer();
            this.cySignalDisplay = new CySignalDisplay();
            this.panel6 = new System.Windows.Forms.Panel();
            this.splitContainerProperties = new System.Windows.Forms.SplitContainer();
            this.propertiesSensor = new System.Windows.Forms.PropertyGrid();
            this.propertiesGeneral = new System.Windows.Forms.PropertyGrid();
            this.tChartGraphing = new Steema.TeeChart.TChart();
            this.axis1 = new Steema.TeeChart.Axis(this.components);
            this.axis2 = new Steema.TeeChart.Axis(this.components);
            this.contextMenuStripChartExport = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuChartExport = new System.Windows.Forms.ToolStripMenuItem();
            this.fastLineEmpty = new Steema.TeeChart.Styles.FastLine();
            this.tsGraphingTab = new System.Windows.Forms.ToolStrip();
            this.tsbGraphingCheckAll = new System.Windows.Forms.ToolStripButton();
            this.tsbGraphingUncheckAll = new System.Windows.Forms.ToolStripButton();
            this.lValidationMessages = new System.Windows.Forms.Label();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tslValStatusHeader = new System.Windows.Forms.ToolStripLabel();
            this.tslValidationStatus = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAcquireValidationData = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbHowDoIFixThis = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbValidationAdvanced = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSNRs = new System.Windows.Forms.ToolStripButton();
            this.tsbCrossTalks = new System.Windows.Forms.ToolStripButton();
            this.lValidationWarning = new System.Windows.Forms.Label();
            this.rtbDebuggingOutput = new System.Windows.Forms.RichTextBox();
            this.pDebugging = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.m_txtData = new System.Windows.Forms.TextBox();
            this.m_txtAddr = new System.Windows.Forms.TextBox();
            this.m_lblAddr = new System.Windows.Forms.Label();
            this.m_lblData = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.m_connect = new System.Windows.Forms.Button();
            this.m_disconnect = new System.Windows.Forms.Button();
            this.m_write = new System.Windows.Forms.Button();
            this.m_read = new System.Windows.Forms.Button();
            this.m_cmsWidgetControl = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_miSendToBack = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miBringToFront = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miRotateClockwise = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miRotateCounterclockwise = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miFlip = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miFlipColsAxes = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miFlipRowsAxes = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miFlipColsRowsAxes = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.m_miZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsbStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsblSpeed = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssbSpeedValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssLabelDesiredPacketSize = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssDesiredPacketSize = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslComunicationAddress = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslCenterSeparator = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslOperationStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslLogging = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbStart = new System.Windows.Forms.ToolStripButton();
            this.tsbStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbConfiguration = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tsbLogging = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.m_bRevert = new System.Windows.Forms.ToolStripButton();
            this.timerUpdateGUI = new System.Windows.Forms.Timer(this.components);
            this.timerSpeedUpdate = new System.Windows.Forms.Timer(this.components);
            this.fastLineRaw = new Steema.TeeChart.Styles.FastLine();
            this.fastLineSignal = new Steema.TeeChart.Styles.FastLine();
            this.fastLineBaseline = new Steema.TeeChart.Styles.FastLine();
            this.timerPrintMessage = new System.Windows.Forms.Timer(this.components);
            this.timerValidationProcess = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadSettingsFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.oKSaveSettingsAndCloseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sensorPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.graphingPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loggingPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eventHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gesturePropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiResetWidgetsLayout = new System.Windows.Forms.ToolStripMenuItem();
            this.operationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.configurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.validationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAcquireValidationData = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiValidationAdvancedProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiHowDoIFixThis = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableLoggingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerFleshingElements = new System.Windows.Forms.Timer(this.components);
            this.tabsMain = new ActiproSoftware.UIStudio.TabStrip.TabStrip();
            this.tabTuning = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.tabGestureTesting = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.m_imagePdfViewer = new CyImagePdfViewer();
            this.tabGraphing = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.tabValidation = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.tabDebugging = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.dockManager1 = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
            this.twSensorProperties = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.toolStripSnr = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.tbSNR = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tbBarMaxValue = new System.Windows.Forms.ToolStripTextBox();
            this.cbSelectedSensor = new System.Windows.Forms.ComboBox();
            this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.twGraphingProperties = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.treeViewGraphing = new CyTreeView();
            this.twLoggingProperties = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.propertyGridLogging = new System.Windows.Forms.PropertyGrid();
            this.treeViewLogging = new CyTreeView();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.tsbEnableLogging = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbLoggingCheckAll = new System.Windows.Forms.ToolStripButton();
            this.tsbLoggingUncheckAll = new System.Windows.Forms.ToolStripButton();
            this.m_twEventHistory = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.m_eventHistoryControl = new CyEventHistory();
            this.m_twDataMonitor = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.m_dataMonitor = new GarbeRiaMonitor();
            this.toolWindowContainer2 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.m_twGestureProperties = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.propertiesGestures = new System.Windows.Forms.PropertyGrid();
            this.toolWindowContainer4 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.m_twFilterProperties = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.propertiesFilters = new System.Windows.Forms.PropertyGrid();
            this.toolWindowContainer3 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.dockContainerContainer1 = new ActiproSoftware.UIStudio.Dock.DockContainerContainer();
            this.tsTuningTab.SuspendLayout();
            this.splitCSide.Panel1.SuspendLayout();
            this.splitCSide.Panel2.SuspendLayout();
            this.splitCSide.SuspendLayout();
            this.splitContainerProperties.Panel1.SuspendLayout();
            this.splitContainerProperties.Panel2.SuspendLayout();
            this.splitContainerProperties.SuspendLayout();
            this.contextMenuStripChartExport.SuspendLayout();
            this.tsGraphingTab.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.pDebugging.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.m_cmsWidgetControl.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabsMain)).BeginInit();
            this.tabsMain.SuspendLayout();
            this.tabTuning.SuspendLayout();
            this.tabGestureTesting.SuspendLayout();
            this.tabGraphing.SuspendLayout();
            this.tabValidation.SuspendLayout();
            this.tabDebugging.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.twSensorProperties.SuspendLayout();
            this.toolStripSnr.SuspendLayout();
            this.twGraphingProperties.SuspendLayout();
            this.twLoggingProperties.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.m_twEventHistory.SuspendLayout();
            this.m_twDataMonitor.SuspendLayout();
            this.toolWindowContainer2.SuspendLayout();
            this.m_twGestureProperties.SuspendLayout();
            this.m_twFilterProperties.SuspendLayout();
            this.toolWindowContainer3.SuspendLayout();
            this.dockContainerContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsTuningTab
            // 
            this.tsTuningTab.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsTuningTab.Items.AddRange(new ToolStripItem[] {
            this.tsbResetLayOut,
            this.toolStripSeparator14,
            this.m_tslTraces,
            this.m_tsbDrawTraces,
            this.m_tsbTracingMode,
            this.m_tsbClearTraces,
            this.m_tsbTraceColor});
            this.tsTuningTab.Location = new Point(0, 0);
            this.tsTuningTab.Name = "tsTuningTab";
            this.tsTuningTab.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsTuningTab.Size = new Size(611, 27);
            this.tsTuningTab.TabIndex = 0;
            this.tsTuningTab.Text = "toolStrip2";
            // 
            // tsbResetLayOut
            // 
            this.tsbResetLayOut.Image = (Image)resources.GetObject("tsbResetLayOut.Image");
            this.tsbResetLayOut.ImageTransparentColor = Color.Magenta;
            this.tsbResetLayOut.Name = "tsbResetLayOut";
            this.tsbResetLayOut.Size = new Size(172, 24);
            this.tsbResetLayOut.Text = "Reset Widgets Layout";
            this.tsbResetLayOut.Click += new EventHandler(this.tsmiResetWidgetsLayout_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new Size(6, 27);
            // 
            // m_tslTraces
            // 
            this.m_tslTraces.Name = "m_tslTraces";
            this.m_tslTraces.Size = new Size(54, 24);
            this.m_tslTraces.Text = "Traces:";
            // 
            // m_tsbDrawTraces
            // 
            this.m_tsbDrawTraces.CheckOnClick = true;
            this.m_tsbDrawTraces.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_tsbDrawTraces.Image = QuameRaResources.DrawTraces;
            this.m_tsbDrawTraces.ImageTransparentColor = Color.Magenta;
            this.m_tsbDrawTraces.Name = "m_tsbDrawTraces";
            this.m_tsbDrawTraces.Size = new Size(23, 24);
            this.m_tsbDrawTraces.Text = "Draw Traces";
            this.m_tsbDrawTraces.Click += new EventHandler(this.m_tsbDrawTraces_Click);
            // 
            // m_tsbTracingMode
            // 
            this.m_tsbTracingMode.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_tsbTracingMode.DropDownItems.AddRange(new ToolStripItem[] {
            this.m_tsmiContinuous,
            this.m_tsmiDiscontinuous});
            this.m_tsbTracingMode.Image = QuameRaResources.Discontinuous;
            this.m_tsbTracingMode.ImageTransparentColor = Color.Magenta;
            this.m_tsbTracingMode.Name = "m_tsbTracingMode";
            this.m_tsbTracingMode.Size = new Size(32, 24);
            this.m_tsbTracingMode.Text = "Tracing Mode";
            // 
            // m_tsmiContinuous
            // 
            this.m_tsmiContinuous.Image = QuameRaResources.Continuous;
            this.m_tsmiContinuous.Name = "m_tsmiContinuous";
            this.m_tsmiContinuous.Size = new Size(171, 24);
            this.m_tsmiContinuous.Text = "Continuous";
            this.m_tsmiContinuous.Click += new EventHandler(this.m_tsmiTracingMode_Click);
            // 
            // m_tsmiDiscontinuous
            // 
            this.m_tsmiDiscontinuous.Image = QuameRaResources.Discontinuous;
            this.m_tsmiDiscontinuous.Name = "m_tsmiDiscontinuous";
            this.m_tsmiDiscontinuous.Size = new Size(171, 24);
            this.m_tsmiDiscontinuous.Text = "Discontinuous";
            this.m_tsmiDiscontinuous.Click += new EventHandler(this.m_tsmiTracingMode_Click);
            // 
            // m_tsbClearTraces
            // 
            this.m_tsbClearTraces.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_tsbClearTraces.Image = QuameRaResources.CleanUp;
            this.m_tsbClearTraces.ImageTransparentColor = Color.Magenta;
            this.m_tsbClearTraces.Name = "m_tsbClearTraces";
            this.m_tsbClearTraces.Size = new Size(23, 24);
            this.m_tsbClearTraces.Text = "Clear Traces";
            this.m_tsbClearTraces.Click += new EventHandler(this.tsbClearTraces_Click);
            // 
            // m_tsbTraceColor
            // 
            this.m_tsbTraceColor.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_tsbTraceColor.Image = QuameRaResources.TraceColor;
            this.m_tsbTraceColor.ImageTransparentColor = Color.Magenta;
            this.m_tsbTraceColor.Name = "m_tsbTraceColor";
            this.m_tsbTraceColor.Size = new Size(23, 24);
            this.m_tsbTraceColor.Text = "Select Trace Color";
            this.m_tsbTraceColor.Click += new EventHandler(this.m_tsbTraceColor_Click);
            // 
            // splitCSide
            // 
            this.splitCSide.Dock = DockStyle.Fill;
            this.splitCSide.Location = new Point(1, 52);
            this.splitCSide.Margin = new Padding(2);
            this.splitCSide.Name = "splitCSide";
            this.splitCSide.Orientation = Orientation.Horizontal;
            // 
            // splitCSide.Panel1
            // 
            this.splitCSide.Panel1.Controls.Add(this.cySignalDisplay);
            this.splitCSide.Panel1.Controls.Add(this.panel6);
            // 
            // splitCSide.Panel2
            // 
            this.splitCSide.Panel2.Controls.Add(this.splitContainerProperties);
            this.splitCSide.Size = new Size(259, 613);
            this.splitCSide.SplitterDistance = 318;
            this.splitCSide.TabIndex = 4;
            // 
            // cySignalDisplay
            // 
            this.cySignalDisplay.AxesRightMaximum = 255;
            this.cySignalDisplay.Dock = DockStyle.Fill;
            this.cySignalDisplay.Location = new Point(0, 6);
            this.cySignalDisplay.Margin = new Padding(5);
            this.cySignalDisplay.Name = "cySignalDisplay";
            this.cySignalDisplay.Size = new Size(259, 312);
            this.cySignalDisplay.TabIndex = 6;
            // 
            // panel6
            // 
            this.panel6.Dock = DockStyle.Top;
            this.panel6.Location = new Point(0, 0);
            this.panel6.Margin = new Padding(4);
            this.panel6.Name = "panel6";
            this.panel6.Size = new Size(259, 6);
            this.panel6.TabIndex = 5;
            // 
            // splitContainerProperties
            // 
            this.splitContainerProperties.Dock = DockStyle.Fill;
            this.splitContainerProperties.Location = new Point(0, 0);
            this.splitContainerProperties.Margin = new Padding(2);
            this.splitContainerProperties.Name = "splitContainerProperties";
            this.splitContainerProperties.Orientation = Orientation.Horizontal;
            // 
            // splitContainerProperties.Panel1
            // 
            this.splitContainerProperties.Panel1.Controls.Add(this.propertiesSensor);
            // 
            // splitContainerProperties.Panel2
            // 
            this.splitContainerProperties.Panel2.Controls.Add(this.propertiesGeneral);
            this.splitContainerProperties.Size = new Size(259, 291);
            this.splitContainerProperties.SplitterDistance = 192;
            this.splitContainerProperties.TabIndex = 2;
            // 
            // propertiesSensor
            // 
            this.propertiesSensor.Dock = DockStyle.Fill;
            this.propertiesSensor.HelpVisible = false;
            this.propertiesSensor.Location = new Point(0, 0);
            this.propertiesSensor.Margin = new Padding(2);
            this.propertiesSensor.Name = "propertiesSensor";
            this.propertiesSensor.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertiesSensor.Size = new Size(259, 192);
            this.propertiesSensor.TabIndex = 4;
            this.propertiesSensor.ToolbarVisible = false;
            // 
            // propertiesGeneral
            // 
            this.propertiesGeneral.Dock = DockStyle.Fill;
            this.propertiesGeneral.HelpVisible = false;
            this.propertiesGeneral.Location = new Point(0, 0);
            this.propertiesGeneral.Margin = new Padding(2);
            this.propertiesGeneral.Name = "propertiesGeneral";
            this.propertiesGeneral.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertiesGeneral.Size = new Size(259, 95);
            this.propertiesGeneral.TabIndex = 5;
            this.propertiesGeneral.ToolbarVisible = false;
            // 
            // tChartGraphing
            // 
            this.tChartGraphing.Aspect.View3D = false;
            this.tChartGraphing.Aspect.ZOffset = 0;
            this.tChartGraphing.Axes.Bottom.Automatic = false;
            this.tChartGraphing.Axes.Bottom.AutomaticMaximum = false;
            this.tChartGraphing.Axes.Bottom.AutomaticMinimum = false;
            this.tChartGraphing.Axes.Bottom.Maximum = 500D;
            this.tChartGraphing.Axes.Bottom.Minimum = 0D;
            this.tChartGraphing.Axes.Custom.Add(this.axis1);
            this.tChartGraphing.Axes.Custom.Add(this.axis2);
            this.tChartGraphing.Axes.Left.EndPosition = 48D;
            this.tChartGraphing.Axes.Left.MaximumOffset = 5;
            this.tChartGraphing.Axes.Left.Title.Caption = "Data / Baseline";
            this.tChartGraphing.Axes.Left.Title.Font.Bold = true;
            this.tChartGraphing.Axes.Left.Title.Font.Size = 11;
            this.tChartGraphing.Axes.Left.Title.Font.SizeFloat = 11F;
            this.tChartGraphing.Axes.Left.Title.Lines = new string[] {
        "Data / Baseline"};
            this.tChartGraphing.BackColor = Color.Transparent;
            this.tChartGraphing.ContextMenuStrip = this.contextMenuStripChartExport;
            this.tChartGraphing.Cursor = System.Windows.Forms.Cursors.Default;
            this.tChartGraphing.Dock = DockStyle.Fill;
            this.tChartGraphing.Header.Visible = false;
            this.tChartGraphing.Legend.TopLeftPos = 2;
            this.tChartGraphing.Legend.Visible = false;
            this.tChartGraphing.Location = new Point(0, 0);
            this.tChartGraphing.Margin = new Padding(4);
            this.tChartGraphing.Name = "tChartGraphing";
            this.tChartGraphing.Panel.Brush.Color = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tChartGraphing.Panel.MarginBottom = 3D;
            this.tChartGraphing.Panel.MarginLeft = 1D;
            this.tChartGraphing.Panel.MarginRight = 1D;
            this.tChartGraphing.Panel.MarginTop = 3D;
            this.tChartGraphing.Panning.Allow = ScrollModes.None;
            this.tChartGraphing.Series.Add(this.fastLineEmpty);
            this.tChartGraphing.Size = new Size(611, 694);
            this.tChartGraphing.TabIndex = 0;
            this.tChartGraphing.Zoom.Allow = false;
            // 
            // axis1
            // 
            this.axis1.Horizontal = false;
            this.axis1.MaximumOffset = 5;
            this.axis1.OtherSide = false;
            this.axis1.StartPosition = 52D;
            this.axis1.Title.Angle = 90;
            this.axis1.Title.Caption = "Signal";
            this.axis1.Title.Font.Bold = true;
            this.axis1.Title.Font.Size = 11;
            this.axis1.Title.Font.SizeFloat = 11F;
            this.axis1.Title.Lines = new string[] {
        "Signal"};
            // 
            // axis2
            // 
            this.axis2.Horizontal = true;
            this.axis2.Labels.Visible = false;
            this.axis2.OtherSide = false;
            this.axis2.RelativePosition = 50D;
            // 
            // contextMenuStripChartExport
            // 
            this.contextMenuStripChartExport.Items.AddRange(new ToolStripItem[] {
            this.toolStripMenuChartExport});
            this.contextMenuStripChartExport.Name = "contextMenuStripChartExport";
            this.contextMenuStripChartExport.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStripChartExport.Size = new Size(169, 28);
            // 
            // toolStripMenuChartExport
            // 
            this.toolStripMenuChartExport.Image = (Image)resources.GetObject("toolStripMenuChartExport.Image");
            this.toolStripMenuChartExport.Name = "toolStripMenuChartExport";
            this.toolStripMenuChartExport.Size = new Size(168, 24);
            this.toolStripMenuChartExport.Text = "Export to .jpg";
            this.toolStripMenuChartExport.Click += new EventHandler(this.toolStripMenuChartExport_Click);
            // 
            // fastLineEmpty
            // 
            this.fastLineEmpty.Color = Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(151)))), ((int)(((byte)(168)))));
            this.fastLineEmpty.ColorEach = false;
            this.fastLineEmpty.CustomHorizAxis = this.axis2;
            this.fastLineEmpty.HorizAxis = Steema.TeeChart.Styles.HorizontalAxis.Custom;
            this.fastLineEmpty.LinePen.Color = Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(151)))), ((int)(((byte)(168)))));
            this.fastLineEmpty.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.fastLineEmpty.Marks.Callout.ArrowHeadSize = 8;
            this.fastLineEmpty.Marks.Callout.Brush.Color = Color.Black;
            this.fastLineEmpty.Marks.Callout.Distance = 0;
            this.fastLineEmpty.Marks.Callout.Draw3D = false;
            this.fastLineEmpty.Marks.Callout.Length = 10;
            this.fastLineEmpty.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.fastLineEmpty.Marks.Callout.Visible = false;
            this.fastLineEmpty.ShowInLegend = false;
            this.fastLineEmpty.Title = "empty";
            this.fastLineEmpty.TreatNulls = Steema.TeeChart.Styles.TreatNullsStyle.DontPaint;
            this.fastLineEmpty.XValues.DataMember = "X";
            this.fastLineEmpty.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.fastLineEmpty.YValues.DataMember = "Y";
            // 
            // tsGraphingTab
            // 
            this.tsGraphingTab.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsGraphingTab.Items.AddRange(new ToolStripItem[] {
            this.tsbGraphingCheckAll,
            this.tsbGraphingUncheckAll});
            this.tsGraphingTab.Location = new Point(0, 0);
            this.tsGraphingTab.Name = "tsGraphingTab";
            this.tsGraphingTab.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsGraphingTab.Size = new Size(261, 25);
            this.tsGraphingTab.TabIndex = 3;
            this.tsGraphingTab.Text = "toolStrip2";
            // 
            // tsbGraphingCheckAll
            // 
            this.tsbGraphingCheckAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbGraphingCheckAll.Image = (Image)resources.GetObject("tsbGraphingCheckAll.Image");
            this.tsbGraphingCheckAll.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbGraphingCheckAll.ImageTransparentColor = Color.Magenta;
            this.tsbGraphingCheckAll.Name = "tsbGraphingCheckAll";
            this.tsbGraphingCheckAll.Size = new Size(23, 22);
            this.tsbGraphingCheckAll.Text = "Check all";
            // 
            // tsbGraphingUncheckAll
            // 
            this.tsbGraphingUncheckAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbGraphingUncheckAll.Image = (Image)resources.GetObject("tsbGraphingUncheckAll.Image");
            this.tsbGraphingUncheckAll.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbGraphingUncheckAll.ImageTransparentColor = Color.Magenta;
            this.tsbGraphingUncheckAll.Name = "tsbGraphingUncheckAll";
            this.tsbGraphingUncheckAll.Size = new Size(23, 22);
            this.tsbGraphingUncheckAll.Text = "Uncheck all";
            // 
            // lValidationMessages
            // 
            this.lValidationMessages.AutoEllipsis = true;
            this.lValidationMessages.BackColor = System.Drawing.Color.Orange;
            this.lValidationMessages.Dock = DockStyle.Bottom;
            this.lValidationMessages.Font = new Font("Microsoft Sans Serif", 9.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.lValidationMessages.Location = new Point(0, 642);
            this.lValidationMessages.Margin = new Padding(4, 0, 4, 0);
            this.lValidationMessages.Name = "lValidationMessages";
            this.lValidationMessages.Size = new Size(611, 31);
            this.lValidationMessages.TabIndex = 10;
            this.lValidationMessages.Text = "Some text";
            this.lValidationMessages.TextAlign = ContentAlignment.MiddleCenter;
            this.lValidationMessages.Visible = false;
            this.lValidationMessages.VisibleChanged += new EventHandler(this.lValidationMessages_VisibleChanged);
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new ToolStripItem[] {
            this.tslValStatusHeader,
            this.tslValidationStatus,
            this.toolStripSeparator8,
            this.tsbAcquireValidationData,
            this.toolStripSeparator5,
            this.tsbHowDoIFixThis,
            this.toolStripSeparator7,
            this.tsbValidationAdvanced,
            this.toolStripSeparator6,
            this.tsbSNRs,
            this.tsbCrossTalks});
            this.toolStrip2.Location = new Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new Size(611, 27);
            this.toolStrip2.TabIndex = 7;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // tslValStatusHeader
            // 
            this.tslValStatusHeader.Name = "tslValStatusHeader";
            this.tslValStatusHeader.Size = new Size(122, 24);
            this.tslValStatusHeader.Text = "Validation status:";
            // 
            // tslValidationStatus
            // 
            this.tslValidationStatus.AutoSize = false;
            this.tslValidationStatus.Name = "tslValidationStatus";
            this.tslValidationStatus.Size = new Size(120, 22);
            this.tslValidationStatus.Text = "NOT STARTED";
            this.tslValidationStatus.TextAlign = ContentAlignment.MiddleLeft;
            this.tslValidationStatus.BackColorChanged += new EventHandler(this.tslValidationStatus_BackColorChanged);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new Size(6, 27);
            // 
            // tsbAcquireValidationData
            // 
            this.tsbAcquireValidationData.Image = (Image)resources.GetObject("tsbAcquireValidationData.Image");
            this.tsbAcquireValidationData.ImageTransparentColor = Color.Magenta;
            this.tsbAcquireValidationData.Name = "tsbAcquireValidationData";
            this.tsbAcquireValidationData.Size = new Size(184, 24);
            this.tsbAcquireValidationData.Text = "Acquire validation data";
            this.tsbAcquireValidationData.ToolTipText = "Acquire validation data";
            this.tsbAcquireValidationData.Click += new EventHandler(this.tsmiAcquireValidationData_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(6, 27);
            // 
            // tsbHowDoIFixThis
            // 
            this.tsbHowDoIFixThis.Enabled = false;
            this.tsbHowDoIFixThis.Image = (Image)resources.GetObject("tsbHowDoIFixThis.Image");
            this.tsbHowDoIFixThis.ImageTransparentColor = Color.Magenta;
            this.tsbHowDoIFixThis.Name = "tsbHowDoIFixThis";
            this.tsbHowDoIFixThis.Size = new Size(137, 24);
            this.tsbHowDoIFixThis.Text = "How do I fix this";
            this.tsbHowDoIFixThis.ToolTipText = "How do I fix this";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new Size(6, 27);
            // 
            // tsbValidationAdvanced
            // 
            this.tsbValidationAdvanced.Image = (Image)resources.GetObject("tsbValidationAdvanced.Image");
            this.tsbValidationAdvanced.ImageTransparentColor = Color.Magenta;
            this.tsbValidationAdvanced.Name = "tsbValidationAdvanced";
            this.tsbValidationAdvanced.Size = new Size(95, 24);
            this.tsbValidationAdvanced.Text = "Advanced";
            this.tsbValidationAdvanced.ToolTipText = "Validation Advanced Settings";
            this.tsbValidationAdvanced.Click += new EventHandler(this.tsmiValidationAdvancedProperties_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new Size(6, 25);
            // 
            // tsbSNRs
            // 
            this.tsbSNRs.Checked = true;
            this.tsbSNRs.CheckOnClick = true;
            this.tsbSNRs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbSNRs.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbSNRs.ImageTransparentColor = Color.Magenta;
            this.tsbSNRs.Name = "tsbSNRs";
            this.tsbSNRs.Size = new Size(47, 24);
            this.tsbSNRs.Text = "SNRs";
            this.tsbSNRs.ToolTipText = "Enable/Disable SNRs display";
            this.tsbSNRs.Click += new EventHandler(this.tsbSNRs_Click);
            // 
            // tsbCrossTalks
            // 
            this.tsbCrossTalks.Checked = true;
            this.tsbCrossTalks.CheckOnClick = true;
            this.tsbCrossTalks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbCrossTalks.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbCrossTalks.Image = (Image)resources.GetObject("tsbCrossTalks.Image");
            this.tsbCrossTalks.ImageTransparentColor = Color.Magenta;
            this.tsbCrossTalks.Name = "tsbCrossTalks";
            this.tsbCrossTalks.Size = new Size(84, 24);
            this.tsbCrossTalks.Text = "Cross-talks";
            this.tsbCrossTalks.Click += new EventHandler(this.tsbCrossTalks_Click);
            // 
            // lValidationWarning
            // 
            this.lValidationWarning.BackColor = Color.PeachPuff;
            this.lValidationWarning.Dock = DockStyle.Bottom;
            this.lValidationWarning.Location = new Point(0, 673);
            this.lValidationWarning.Margin = new Padding(4, 0, 4, 0);
            this.lValidationWarning.Name = "lValidationWarning";
            this.lValidationWarning.Size = new Size(611, 21);
            this.lValidationWarning.TabIndex = 3;
            this.lValidationWarning.Text = "You should use a metal finger rather than a simple finger.";
            // 
            // rtbDebuggingOutput
            // 
            this.rtbDebuggingOutput.Dock = DockStyle.Fill;
            this.rtbDebuggingOutput.Location = new Point(0, 0);
            this.rtbDebuggingOutput.Margin = new Padding(2);
            this.rtbDebuggingOutput.Name = "rtbDebuggingOutput";
            this.rtbDebuggingOutput.ReadOnly = true;
            this.rtbDebuggingOutput.Size = new Size(611, 636);
            this.rtbDebuggingOutput.TabIndex = 0;
            this.rtbDebuggingOutput.Text = "";
            // 
            // pDebugging
            // 
            this.pDebugging.Controls.Add(this.panel3);
            this.pDebugging.Controls.Add(this.panel4);
            this.pDebugging.Dock = DockStyle.Bottom;
            this.pDebugging.Location = new Point(0, 636);
            this.pDebugging.Margin = new Padding(2);
            this.pDebugging.Name = "pDebugging";
            this.pDebugging.Size = new Size(611, 58);
            this.pDebugging.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.m_txtData);
            this.panel3.Controls.Add(this.m_txtAddr);
            this.panel3.Controls.Add(this.m_lblAddr);
            this.panel3.Controls.Add(this.m_lblData);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(0, 0);
            this.panel3.Margin = new Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(216, 58);
            this.panel3.TabIndex = 1;
            // 
            // m_txtData
            // 
            this.m_txtData.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right);
            this.m_txtData.Location = new Point(224, 18);
            this.m_txtData.Margin = new Padding(2);
            this.m_txtData.Name = "m_txtData";
            this.m_txtData.Size = new Size(0, 22);
            this.m_txtData.TabIndex = 1;
            this.m_txtData.Text = "8";
            // 
            // m_txtAddr
            // 
            this.m_txtAddr.Location = new Point(75, 18);
            this.m_txtAddr.Margin = new Padding(2);
            this.m_txtAddr.Name = "m_txtAddr";
            this.m_txtAddr.Size = new Size(86, 22);
            this.m_txtAddr.TabIndex = 0;
            this.m_txtAddr.Text = "0";
            // 
            // m_lblAddr
            // 
            this.m_lblAddr.AutoSize = true;
            this.m_lblAddr.Location = new Point(10, 20);
            this.m_lblAddr.Margin = new Padding(2, 0, 2, 0);
            this.m_lblAddr.Name = "m_lblAddr";
            this.m_lblAddr.Size = new Size(64, 17);
            this.m_lblAddr.TabIndex = 11;
            this.m_lblAddr.Text = "Address:";
            // 
            // m_lblData
            // 
            this.m_lblData.AutoSize = true;
            this.m_lblData.Location = new Point(181, 20);
            this.m_lblData.Margin = new Padding(2, 0, 2, 0);
            this.m_lblData.Name = "m_lblData";
            this.m_lblData.Size = new Size(42, 17);
            this.m_lblData.TabIndex = 12;
            this.m_lblData.Text = "Data:";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.m_connect);
            this.panel4.Controls.Add(this.m_disconnect);
            this.panel4.Controls.Add(this.m_write);
            this.panel4.Controls.Add(this.m_read);
            this.panel4.Dock = DockStyle.Right;
            this.panel4.Location = new Point(216, 0);
            this.panel4.Margin = new Padding(2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(395, 58);
            this.panel4.TabIndex = 2;
            // 
            // m_connect
            // 
            this.m_connect.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.m_connect.Location = new Point(5, 12);
            this.m_connect.Margin = new Padding(2);
            this.m_connect.Name = "m_connect";
            this.m_connect.Size = new Size(90, 34);
            this.m_connect.TabIndex = 0;
            this.m_connect.Text = "Connect";
            this.m_connect.UseVisualStyleBackColor = true;
            this.m_connect.Click += new EventHandler(this.m_connect_Click);
            // 
            // m_disconnect
            // 
            this.m_disconnect.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.m_disconnect.Location = new Point(100, 12);
            this.m_disconnect.Margin = new Padding(2);
            this.m_disconnect.Name = "m_disconnect";
            this.m_disconnect.Size = new Size(90, 34);
            this.m_disconnect.TabIndex = 1;
            this.m_disconnect.Text = "Disconnect";
            this.m_disconnect.UseVisualStyleBackColor = true;
            this.m_disconnect.Click += new EventHandler(this.m_disconnect_Click);
            // 
            // m_write
            // 
            this.m_write.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.m_write.Location = new Point(290, 12);
            this.m_write.Margin = new Padding(2);
            this.m_write.Name = "m_write";
            this.m_write.Size = new Size(90, 34);
            this.m_write.TabIndex = 3;
            this.m_write.Text = "Write";
            this.m_write.UseVisualStyleBackColor = true;
            this.m_write.Click += new EventHandler(this.m_write_Click);
            // 
            // m_read
            // 
            this.m_read.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.m_read.Location = new Point(195, 12);
            this.m_read.Margin = new Padding(2);
            this.m_read.Name = "m_read";
            this.m_read.Size = new Size(90, 34);
            this.m_read.TabIndex = 2;
            this.m_read.Text = "Read";
            this.m_read.UseVisualStyleBackColor = true;
            this.m_read.Click += new EventHandler(this.m_read_Click);
            // 
            // m_cmsWidgetControl
            // 
            this.m_cmsWidgetControl.Items.AddRange(new ToolStripItem[] {
            this.m_miSendToBack,
            this.m_miBringToFront,
            this.m_miRotateClockwise,
            this.m_miRotateCounterclockwise,
            this.m_miFlip,
            this.m_miFlipColsAxes,
            this.m_miFlipRowsAxes,
            this.m_miFlipColsRowsAxes,
            this.m_miZoomIn,
            this.m_miZoomOut});
            this.m_cmsWidgetControl.Name = "m_cmsWidgetControl";
            this.m_cmsWidgetControl.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.m_cmsWidgetControl.Size = new Size(271, 244);
            this.m_cmsWidgetControl.Opening += new CancelEventHandler(this.m_cmsWidgetControl_Opening);
            // 
            // m_miSendToBack
            // 
            this.m_miSendToBack.Image = (Image)resources.GetObject("m_miSendToBack.Image");
            this.m_miSendToBack.Name = "m_miSendToBack";
            this.m_miSendToBack.Size = new Size(270, 24);
            this.m_miSendToBack.Text = "Send to Back";
            // 
            // m_miBringToFront
            // 
            this.m_miBringToFront.Image = (Image)resources.GetObject("m_miBringToFront.Image");
            this.m_miBringToFront.Name = "m_miBringToFront";
            this.m_miBringToFront.Size = new Size(270, 24);
            this.m_miBringToFront.Text = "Bring to Front";
            // 
            // m_miRotateClockwise
            // 
            this.m_miRotateClockwise.Image = (Image)resources.GetObject("m_miRotateClockwise.Image");
            this.m_miRotateClockwise.Name = "m_miRotateClockwise";
            this.m_miRotateClockwise.Size = new Size(270, 24);
            this.m_miRotateClockwise.Text = "Rotate Clockwise 90";
            // 
            // m_miRotateCounterclockwise
            // 
            this.m_miRotateCounterclockwise.Image = (Image)resources.GetObject("m_miRotateCounterclockwise.Image");
            this.m_miRotateCounterclockwise.Name = "m_miRotateCounterclockwise";
            this.m_miRotateCounterclockwise.Size = new Size(270, 24);
            this.m_miRotateCounterclockwise.Text = "Rotate Counter Clockwise 90";
            // 
            // m_miFlip
            // 
            this.m_miFlip.Name = "m_miFlip";
            this.m_miFlip.Size = new Size(270, 24);
            this.m_miFlip.Text = "Flip Sensors";
            // 
            // m_miFlipColsAxes
            // 
            this.m_miFlipColsAxes.Name = "m_miFlipColsAxes";
            this.m_miFlipColsAxes.Size = new Size(270, 24);
            this.m_miFlipColsAxes.Text = "Flip Columns Sensors";
            // 
            // m_miFlipRowsAxes
            // 
            this.m_miFlipRowsAxes.Name = "m_miFlipRowsAxes";
            this.m_miFlipRowsAxes.Size = new Size(270, 24);
            this.m_miFlipRowsAxes.Text = "Flip Rows Sensors";
            // 
            // m_miFlipColsRowsAxes
            // 
            this.m_miFlipColsRowsAxes.Name = "m_miFlipColsRowsAxes";
            this.m_miFlipColsRowsAxes.Size = new Size(270, 24);
            this.m_miFlipColsRowsAxes.Text = "Exchange Columns and Rows";
            // 
            // m_miZoomIn
            // 
            this.m_miZoomIn.Name = "m_miZoomIn";
            this.m_miZoomIn.Size = new Size(270, 24);
            this.m_miZoomIn.Text = "Increase Size";
            this.m_miZoomIn.Visible = false;
            // 
            // m_miZoomOut
            // 
            this.m_miZoomOut.Name = "m_miZoomOut";
            this.m_miZoomOut.Size = new Size(270, 24);
            this.m_miZoomOut.Text = "Decrease Size";
            this.m_miZoomOut.Visible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.tsbStatus,
            this.tsblSpeed,
            this.tssbSpeedValue,
            this.tssLabelDesiredPacketSize,
            this.tssDesiredPacketSize,
            this.tsslComunicationAddress,
            this.tsslCenterSeparator,
            this.tsslOperationStatus,
            this.tsslLogging});
            this.statusStrip1.Location = new Point(0, 775);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new Padding(1, 0, 12, 0);
            this.statusStrip1.Size = new Size(1131, 29);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsbStatus
            // 
            this.tsbStatus.AutoSize = false;
            this.tsbStatus.Name = "tsbStatus";
            this.tsbStatus.Size = new Size(MIN_SNR_PACKETS, 24);
            this.tsbStatus.Text = "Status";
            this.tsbStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tsblSpeed
            // 
            this.tsblSpeed.BorderSides = ToolStripStatusLabelBorderSides.Left;
            this.tsblSpeed.Name = "tsblSpeed";
            this.tsblSpeed.Size = new Size(58, 24);
            this.tsblSpeed.Text = "Speed:";
            // 
            // tssbSpeedValue
            // 
            this.tssbSpeedValue.AutoSize = false;
            this.tssbSpeedValue.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.tssbSpeedValue.Name = "tssbSpeedValue";
            this.tssbSpeedValue.Size = new Size(70, 24);
            this.tssbSpeedValue.Text = "0";
            this.tssbSpeedValue.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tssLabelDesiredPacketSize
            // 
            this.tssLabelDesiredPacketSize.Name = "tssLabelDesiredPacketSize";
            this.tssLabelDesiredPacketSize.Size = new Size(140, 24);
            this.tssLabelDesiredPacketSize.Text = "Desired packet size:";
            // 
            // tssDesiredPacketSize
            // 
            this.tssDesiredPacketSize.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.tssDesiredPacketSize.Name = "tssDesiredPacketSize";
            this.tssDesiredPacketSize.Size = new Size(21, 24);
            this.tssDesiredPacketSize.Text = "0";
            this.tssDesiredPacketSize.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tsslComunicationAddress
            // 
            this.tsslComunicationAddress.Name = "tsslComunicationAddress";
            this.tsslComunicationAddress.Size = new Size(97, 24);
            this.tsslComunicationAddress.Text = "                      ";
            this.tsslComunicationAddress.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tsslCenterSeparator
            // 
            this.tsslCenterSeparator.AutoSize = false;
            this.tsslCenterSeparator.BackColor = System.Drawing.SystemColors.Control;
            this.tsslCenterSeparator.Name = "tsslCenterSeparator";
            this.tsslCenterSeparator.Size = new Size(506, 24);
            this.tsslCenterSeparator.Spring = true;
            // 
            // tsslOperationStatus
            // 
            this.tsslOperationStatus.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.tsslOperationStatus.Name = "tsslOperationStatus";
            this.tsslOperationStatus.Size = new Size(37, 24);
            this.tsslOperationStatus.Text = "      ";
            // 
            // tsslLogging
            // 
            this.tsslLogging.Margin = new Padding(0, 3, 2, 2);
            this.tsslLogging.Name = "tsslLogging";
            this.tsslLogging.RightToLeft = RightToLeft.No;
            this.tsslLogging.Size = new Size(107, 24);
            this.tsslLogging.Text = "Logging is OFF";
            this.tsslLogging.TextAlign = ContentAlignment.MiddleRight;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new Size(24, 24);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.tsbStart,
            this.tsbStop,
            this.toolStripSeparator1,
            this.tsbConfiguration,
            this.toolStripSeparator12,
            this.m_tsbLogging,
            this.toolStripSeparator15,
            this.m_bRevert});
            this.toolStrip1.Location = new Point(0, 28);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new Size(1131, 31);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbStart
            // 
            this.tsbStart.Image = (Image)resources.GetObject("tsbStart.Image");
            this.tsbStart.ImageTransparentColor = Color.Magenta;
            this.tsbStart.Name = "tsbStart";
            this.tsbStart.Size = new Size(68, 28);
            this.tsbStart.Text = "Start";
            this.tsbStart.ToolTipText = "Starts reading and displaying data from the chip";
            this.tsbStart.Click += new EventHandler(this.ChangeStatus);
            // 
            // tsbStop
            // 
            this.tsbStop.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tsbStop.Image = (Image)resources.GetObject("tsbStop.Image");
            this.tsbStop.ImageTransparentColor = Color.Magenta;
            this.tsbStop.Name = "tsbStop";
            this.tsbStop.Size = new Size(68, 28);
            this.tsbStop.Text = "Stop";
            this.tsbStop.ToolTipText = "Stops reading and displaying data from the chip";
            this.tsbStop.Click += new EventHandler(this.tsbStop_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 31);
            // 
            // tsbConfiguration
            // 
            this.tsbConfiguration.Image = (Image)resources.GetObject("tsbConfiguration.Image");
            this.tsbConfiguration.ImageTransparentColor = Color.Magenta;
            this.tsbConfiguration.Name = "tsbConfiguration";
            this.tsbConfiguration.Size = new Size(128, 28);
            this.tsbConfiguration.Text = "Configuration";
            this.tsbConfiguration.ToolTipText = "Opens the Communication Configuration dialog";
            this.tsbConfiguration.Click += new EventHandler(this.tsbConfiguration_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new Size(6, 31);
            // 
            // m_tsbLogging
            // 
            this.m_tsbLogging.CheckOnClick = true;
            this.m_tsbLogging.Image = QuameRaResources.RecordHS;
            this.m_tsbLogging.ImageTransparentColor = Color.Magenta;
            this.m_tsbLogging.Name = "m_tsbLogging";
            this.m_tsbLogging.Size = new Size(92, 28);
            this.m_tsbLogging.Text = "Logging";
            this.m_tsbLogging.Click += new EventHandler(this.tsbEnableLogging_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new Size(6, 31);
            // 
            // m_bRevert
            // 
            this.m_bRevert.Image = QuameRaResources.Undo;
            this.m_bRevert.ImageTransparentColor = Color.Magenta;
            this.m_bRevert.Name = "m_bRevert";
            this.m_bRevert.Size = new Size(157, 28);
            this.m_bRevert.Text = "Revert Parameters";
            // 
            // timerUpdateGUI
            // 
            this.timerUpdateGUI.Interval = MIN_SNR_PACKETS;
            this.timerUpdateGUI.Tick += new EventHandler(this.timerUpdateGUI_Tick);
            // 
            // timerSpeedUpdate
            // 
            this.timerSpeedUpdate.Interval = 500;
            this.timerSpeedUpdate.Tick += new EventHandler(this.timerSpeedUpdate_Tick);
            // 
            // fastLineRaw
            // 
            this.fastLineRaw.Color = Color.Red;
            this.fastLineRaw.ColorEach = false;
            this.fastLineRaw.DataSource = null;
            this.fastLineRaw.LinePen.Color = Color.Red;
            this.fastLineRaw.LinePen.Width = 2;
            this.fastLineRaw.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.fastLineRaw.Marks.Callout.ArrowHeadSize = 8;
            this.fastLineRaw.Marks.Callout.Brush.Color = Color.Black;
            this.fastLineRaw.Marks.Callout.Distance = 0;
            this.fastLineRaw.Marks.Callout.Draw3D = false;
            this.fastLineRaw.Marks.Callout.Length = 10;
            this.fastLineRaw.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.fastLineRaw.Marks.Callout.Visible = false;
            this.fastLineRaw.ShowInLegend = false;
            this.fastLineRaw.Title = "data";
            this.fastLineRaw.TreatNulls = Steema.TeeChart.Styles.TreatNullsStyle.DontPaint;
            this.fastLineRaw.XValues.DataMember = "X";
            this.fastLineRaw.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.fastLineRaw.YValues.DataMember = "Y";
            // 
            // fastLineSignal
            // 
            this.fastLineSignal.Color = Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(76)))), ((int)(((byte)(20)))));
            this.fastLineSignal.ColorEach = false;
            this.fastLineSignal.CustomVertAxis = this.axis1;
            this.fastLineSignal.DataSource = null;
            this.fastLineSignal.LinePen.Color = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.fastLineSignal.LinePen.Width = 2;
            this.fastLineSignal.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.fastLineSignal.Marks.Callout.ArrowHeadSize = 8;
            this.fastLineSignal.Marks.Callout.Brush.Color = Color.Black;
            this.fastLineSignal.Marks.Callout.Distance = 0;
            this.fastLineSignal.Marks.Callout.Draw3D = false;
            this.fastLineSignal.Marks.Callout.Length = 10;
            this.fastLineSignal.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.fastLineSignal.Marks.Callout.Visible = false;
            this.fastLineSignal.ShowInLegend = false;
            this.fastLineSignal.Title = "signal";
            this.fastLineSignal.TreatNulls = Steema.TeeChart.Styles.TreatNullsStyle.DontPaint;
            this.fastLineSignal.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Custom;
            this.fastLineSignal.XValues.DataMember = "X";
            this.fastLineSignal.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.fastLineSignal.YValues.DataMember = "Y";
            // 
            // fastLineBaseline
            // 
            this.fastLineBaseline.Color = Color.Blue;
            this.fastLineBaseline.ColorEach = false;
            this.fastLineBaseline.DataSource = null;
            this.fastLineBaseline.LinePen.Color = Color.Blue;
            this.fastLineBaseline.LinePen.Width = 2;
            this.fastLineBaseline.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.fastLineBaseline.Marks.Callout.ArrowHeadSize = 8;
            this.fastLineBaseline.Marks.Callout.Brush.Color = Color.Black;
            this.fastLineBaseline.Marks.Callout.Distance = 0;
            this.fastLineBaseline.Marks.Callout.Draw3D = false;
            this.fastLineBaseline.Marks.Callout.Length = 10;
            this.fastLineBaseline.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.fastLineBaseline.Marks.Callout.Visible = false;
            this.fastLineBaseline.ShowInLegend = false;
            this.fastLineBaseline.Title = "baseline";
            this.fastLineBaseline.TreatNulls = Steema.TeeChart.Styles.TreatNullsStyle.DontPaint;
            this.fastLineBaseline.XValues.DataMember = "X";
            this.fastLineBaseline.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.fastLineBaseline.YValues.DataMember = "Y";
            // 
            // timerPrintMessage
            // 
            this.timerPrintMessage.Tick += new EventHandler(this.timerPrintMessage_Tick);
            // 
            // timerValidationProcess
            // 
            this.timerValidationProcess.Tick += new EventHandler(this.timerValidationProcess_Tick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripMenuItem1,
            this.helpToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.operationsToolStripMenuItem,
            this.validationToolStripMenuItem,
            this.toolsToolStripMenuItem});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new Padding(8, 2, 0, 2);
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip1.Size = new Size(1131, 28);
            this.menuStrip1.TabIndex = 16;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.toolStripSeparator10,
            this.oKSaveSettingsAndCloseToolStripMenuItem,
            this.cancelToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(44, 24);
            this.toolStripMenuItem1.Text = "&File";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.loadSettingsFromFileToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new Size(303, 24);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // loadSettingsFromFileToolStripMenuItem
            // 
            this.loadSettingsFromFileToolStripMenuItem.Image = (Image)resources.GetObject("loadSettingsFromFileToolStripMenuItem.Image");
            this.loadSettingsFromFileToolStripMenuItem.Name = "loadSettingsFromFileToolStripMenuItem";
            this.loadSettingsFromFileToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.O)));
            this.loadSettingsFromFileToolStripMenuItem.Size = new Size(284, 24);
            this.loadSettingsFromFileToolStripMenuItem.Text = "Load Settings from File";
            this.loadSettingsFromFileToolStripMenuItem.ToolTipText = "– Imports settings from a XML tuning file and loads all data into the tuner.";
            this.loadSettingsFromFileToolStripMenuItem.Click += new EventHandler(this.tsbLoadSettings_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new Size(300, 6);
            // 
            // oKSaveSettingsAndCloseToolStripMenuItem
            // 
            this.oKSaveSettingsAndCloseToolStripMenuItem.Name = "oKSaveSettingsAndCloseToolStripMenuItem";
            this.oKSaveSettingsAndCloseToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.F4)));
            this.oKSaveSettingsAndCloseToolStripMenuItem.Size = new Size(303, 24);
            this.oKSaveSettingsAndCloseToolStripMenuItem.Text = "Apply Changes and Close";
            this.oKSaveSettingsAndCloseToolStripMenuItem.Click += new EventHandler(this.btnOK_Click);
            // 
            // cancelToolStripMenuItem
            // 
            this.cancelToolStripMenuItem.Name = "cancelToolStripMenuItem";
            this.cancelToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Alt | Keys.F4)));
            this.cancelToolStripMenuItem.Size = new Size(303, 24);
            this.cancelToolStripMenuItem.Text = "E&xit";
            this.cancelToolStripMenuItem.Click += new EventHandler(this.btnCancel_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Alignment = ToolStripItemAlignment.Right;
            this.helpToolStripMenuItem.Image = (Image)resources.GetObject("helpToolStripMenuItem.Image");
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.helpToolStripMenuItem.Size = new Size(69, 24);
            this.helpToolStripMenuItem.Text = "Help";
            this.helpToolStripMenuItem.ToolTipText = "Help (F1)";
            this.helpToolStripMenuItem.Click += new EventHandler(this.tsbHelp_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.sensorPropertiesToolStripMenuItem,
            this.graphingPropertiesToolStripMenuItem,
            this.loggingPropertiesToolStripMenuItem,
            this.eventHistoryToolStripMenuItem,
            this.dataMonitorToolStripMenuItem,
            this.gesturePropertiesToolStripMenuItem,
            this.filterPropertiesToolStripMenuItem,
            this.toolStripSeparator3,
            this.tsmiResetWidgetsLayout});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.LButton | Keys.MButton | Keys.ShiftKey | Keys.Space | Keys.Alt)));
            this.viewToolStripMenuItem.Size = new Size(53, 24);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // sensorPropertiesToolStripMenuItem
            // 
            this.sensorPropertiesToolStripMenuItem.Name = "sensorPropertiesToolStripMenuItem";
            this.sensorPropertiesToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.LButton | Keys.ShiftKey | Keys.Space | Keys.Alt)));
            this.sensorPropertiesToolStripMenuItem.Size = new Size(268, 24);
            this.sensorPropertiesToolStripMenuItem.Text = "Sensor Properties";
            this.sensorPropertiesToolStripMenuItem.Click += new EventHandler(this.sensorPropertiesToolStripMenuItem_Click);
            // 
            // graphingPropertiesToolStripMenuItem
            // 
            this.graphingPropertiesToolStripMenuItem.Name = "graphingPropertiesToolStripMenuItem";
            this.graphingPropertiesToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.RButton | Keys.ShiftKey | Keys.Space | Keys.Alt)));
            this.graphingPropertiesToolStripMenuItem.Size = new Size(268, 24);
            this.graphingPropertiesToolStripMenuItem.Text = "Graphing Properties";
            this.graphingPropertiesToolStripMenuItem.Click += new EventHandler(this.graphingPropertiesToolStripMenuItem_Click);
            // 
            // loggingPropertiesToolStripMenuItem
            // 
            this.loggingPropertiesToolStripMenuItem.Name = "loggingPropertiesToolStripMenuItem";
            this.loggingPropertiesToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.LButton | Keys.RButton | Keys.ShiftKey | Keys.Space | Keys.Alt)));
            this.loggingPropertiesToolStripMenuItem.Size = new Size(268, 24);
            this.loggingPropertiesToolStripMenuItem.Text = "Logging Properties";
            this.loggingPropertiesToolStripMenuItem.Click += new EventHandler(this.loggingPropertiesToolStripMenuItem_Click);
            // 
            // eventHistoryToolStripMenuItem
            // 
            this.eventHistoryToolStripMenuItem.Name = "eventHistoryToolStripMenuItem";
            this.eventHistoryToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.MButton | Keys.ShiftKey | Keys.Space | Keys.Alt)));
            this.eventHistoryToolStripMenuItem.Size = new Size(268, 24);
            this.eventHistoryToolStripMenuItem.Text = "Event History";
            this.eventHistoryToolStripMenuItem.Click += new EventHandler(this.eventHistoryToolStripMenuItem_Click);
            // 
            // dataMonitorToolStripMenuItem
            // 
            this.dataMonitorToolStripMenuItem.Name = "dataMonitorToolStripMenuItem";
            this.dataMonitorToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.LButton | Keys.MButton | Keys.ShiftKey | Keys.Space | Keys.Alt)));
            this.dataMonitorToolStripMenuItem.Size = new Size(268, 24);
            this.dataMonitorToolStripMenuItem.Text = "Data Monitor";
            this.dataMonitorToolStripMenuItem.Click += new EventHandler(this.dataMonitorToolStripMenuItem_Click);
            // 
            // gesturePropertiesToolStripMenuItem
            // 
            this.gesturePropertiesToolStripMenuItem.Name = "gesturePropertiesToolStripMenuItem";
            this.gesturePropertiesToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.RButton | Keys.MButton | Keys.ShiftKey | Keys.Space | Keys.Alt)));
            this.gesturePropertiesToolStripMenuItem.Size = new Size(268, 24);
            this.gesturePropertiesToolStripMenuItem.Text = "Gesture Properties";
            this.gesturePropertiesToolStripMenuItem.Click += new EventHandler(this.gesturePropertiesToolStripMenuItem_Click);
            // 
            // filterPropertiesToolStripMenuItem
            // 
            this.filterPropertiesToolStripMenuItem.Name = "filterPropertiesToolStripMenuItem";
            this.filterPropertiesToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.LButton | Keys.RButton | Keys.MButton | Keys.ShiftKey | Keys.Space | Keys.Alt)));
            this.filterPropertiesToolStripMenuItem.Size = new Size(268, 24);
            this.filterPropertiesToolStripMenuItem.Text = "Filter Properties";
            this.filterPropertiesToolStripMenuItem.Click += new EventHandler(this.filterPropertiesToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(265, 6);
            // 
            // tsmiResetWidgetsLayout
            // 
            this.tsmiResetWidgetsLayout.Image = (Image)resources.GetObject("tsmiResetWidgetsLayout.Image");
            this.tsmiResetWidgetsLayout.Name = "tsmiResetWidgetsLayout";
            this.tsmiResetWidgetsLayout.ShortcutKeyDisplayString = "Alt+R";
            this.tsmiResetWidgetsLayout.ShortcutKeys = ((Keys)((Keys.R | Keys.Alt)));
            this.tsmiResetWidgetsLayout.Size = new Size(268, 24);
            this.tsmiResetWidgetsLayout.Text = "Reset Widgets Layout";
            this.tsmiResetWidgetsLayout.Click += new EventHandler(this.tsmiResetWidgetsLayout_Click);
            // 
            // operationsToolStripMenuItem
            // 
            this.operationsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.toolStripSeparator11,
            this.configurationToolStripMenuItem});
            this.operationsToolStripMenuItem.Name = "operationsToolStripMenuItem";
            this.operationsToolStripMenuItem.Size = new Size(66, 24);
            this.operationsToolStripMenuItem.Text = "&Debug";
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Image = (Image)resources.GetObject("startToolStripMenuItem.Image");
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            this.startToolStripMenuItem.ShortcutKeyDisplayString = "F5";
            this.startToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.F5)));
            this.startToolStripMenuItem.Size = new Size(201, 24);
            this.startToolStripMenuItem.Text = "Start";
            this.startToolStripMenuItem.Click += new EventHandler(this.ChangeStatus);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Image = (Image)resources.GetObject("stopToolStripMenuItem.Image");
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.ShortcutKeyDisplayString = "F6";
            this.stopToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.F6)));
            this.stopToolStripMenuItem.Size = new Size(201, 24);
            this.stopToolStripMenuItem.Text = "Stop";
            this.stopToolStripMenuItem.Click += new EventHandler(this.tsbStop_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new Size(198, 6);
            // 
            // configurationToolStripMenuItem
            // 
            this.configurationToolStripMenuItem.Image = (Image)resources.GetObject("configurationToolStripMenuItem.Image");
            this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
            this.configurationToolStripMenuItem.ShortcutKeyDisplayString = "F10";
            this.configurationToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.F10)));
            this.configurationToolStripMenuItem.Size = new Size(201, 24);
            this.configurationToolStripMenuItem.Text = "Configuration";
            this.configurationToolStripMenuItem.Click += new EventHandler(this.tsbConfiguration_Click);
            // 
            // validationToolStripMenuItem
            // 
            this.validationToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.tsmiAcquireValidationData,
            this.toolStripSeparator2,
            this.tsmiValidationAdvancedProperties,
            this.toolStripSeparator9,
            this.tsmiHowDoIFixThis});
            this.validationToolStripMenuItem.Name = "validationToolStripMenuItem";
            this.validationToolStripMenuItem.Size = new Size(89, 24);
            this.validationToolStripMenuItem.Text = "Va&lidation";
            // 
            // tsmiAcquireValidationData
            // 
            this.tsmiAcquireValidationData.Image = (Image)resources.GetObject("tsmiAcquireValidationData.Image");
            this.tsmiAcquireValidationData.Name = "tsmiAcquireValidationData";
            this.tsmiAcquireValidationData.ShortcutKeyDisplayString = "Alt+V";
            this.tsmiAcquireValidationData.ShortcutKeys = ((Keys)((Keys.V | Keys.Alt)));
            this.tsmiAcquireValidationData.Size = new Size(367, 24);
            this.tsmiAcquireValidationData.Text = "Acquire Validation Data";
            this.tsmiAcquireValidationData.Click += new EventHandler(this.tsmiAcquireValidationData_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(364, 6);
            // 
            // tsmiValidationAdvancedProperties
            // 
            this.tsmiValidationAdvancedProperties.Image = (Image)resources.GetObject("tsmiValidationAdvancedProperties.Image");
            this.tsmiValidationAdvancedProperties.Name = "tsmiValidationAdvancedProperties";
            this.tsmiValidationAdvancedProperties.ShortcutKeyDisplayString = "Ctrl+Alt+V";
            this.tsmiValidationAdvancedProperties.ShortcutKeys = ((Keys)((((Keys.V | Keys.Control) 
            | Keys.Alt))));
            this.tsmiValidationAdvancedProperties.Size = new Size(367, 24);
            this.tsmiValidationAdvancedProperties.Text = "Validation Advanced Properties";
            this.tsmiValidationAdvancedProperties.Click += new EventHandler(this.tsmiValidationAdvancedProperties_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new Size(364, 6);
            // 
            // tsmiHowDoIFixThis
            // 
            this.tsmiHowDoIFixThis.Enabled = false;
            this.tsmiHowDoIFixThis.Image = (Image)resources.GetObject("tsmiHowDoIFixThis.Image");
            this.tsmiHowDoIFixThis.Name = "tsmiHowDoIFixThis";
            this.tsmiHowDoIFixThis.ShortcutKeyDisplayString = "Ctrl+H";
            this.tsmiHowDoIFixThis.ShortcutKeys = ((Keys)((Keys.H | Keys.Control)));
            this.tsmiHowDoIFixThis.Size = new Size(367, 24);
            this.tsmiHowDoIFixThis.Text = "How Do I Fix This";
            this.tsmiHowDoIFixThis.Click += new EventHandler(this.tsmiHowDoIFixThis_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.enableLoggingToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new Size(57, 24);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // enableLoggingToolStripMenuItem
            // 
            this.enableLoggingToolStripMenuItem.Image = (Image)resources.GetObject("enableLoggingToolStripMenuItem.Image");
            this.enableLoggingToolStripMenuItem.Name = "enableLoggingToolStripMenuItem";
            this.enableLoggingToolStripMenuItem.ShortcutKeyDisplayString = "F8";
            this.enableLoggingToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.F8)));
            this.enableLoggingToolStripMenuItem.Size = new Size(206, 24);
            this.enableLoggingToolStripMenuItem.Text = "&Enable Logging";
            this.enableLoggingToolStripMenuItem.Click += new EventHandler(this.tsbEnableLogging_Click);
            // 
            // timerFleshingElements
            // 
            this.timerFleshingElements.Interval = 500;
            this.timerFleshingElements.Tick += new EventHandler(this.timerFleshingElements_Tick);
            // 
            // tabsMain
            // 
            this.tabsMain.Controls.Add(this.tabTuning);
            this.tabsMain.Controls.Add(this.tabGestureTesting);
            this.tabsMain.Controls.Add(this.tabGraphing);
            this.tabsMain.Controls.Add(this.tabValidation);
            this.tabsMain.Controls.Add(this.tabDebugging);
            this.tabsMain.Dock = DockStyle.Fill;
            this.tabsMain.Location = new Point(255, 59);
            this.tabsMain.Margin = new Padding(4);
            this.tabsMain.Name = "tabsMain";
            // 
            // tabstripPageRenderer
            // 
            gradient.Angle = 90F;
            gradient.EndColor = Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            gradient.IntermediateColors = new LinearGradientColorPosition[] {
            new LinearGradientColorPosition(Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255))))), 0.5F)};
            gradient.StartColor = Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            tabstripPageRenderer.TabStripButtonHotBackgroundFill = gradient;
            gradient2.Angle = 90F;
            gradient2.EndColor = Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
            gradient2.IntermediateColors = new LinearGradientColorPosition[] {
            new LinearGradientColorPosition(Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255))))), 0.5F)};
            gradient2.StartColor = Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
            tabstripPageRenderer.TabStripButtonHotPressedBackgroundFill = gradient2;
            this.tabsMain.Renderer = tabstripPageRenderer;
            this.tabsMain.Size = new Size(611, 716);
            this.tabsMain.TabIndex = 18;
            // 
            // tabTuning
            // 
            this.tabTuning.Anchor = AnchorStyles.None;
            this.tabTuning.Controls.Add(this.tsTuningTab);
            this.tabTuning.Key = "TabStripPage";
            this.tabTuning.Location = new Point(0, 22);
            this.tabTuning.Margin = new Padding(4);
            this.tabTuning.Name = "tabTuning";
            this.tabTuning.Size = new Size(611, 694);
            this.tabTuning.TabIndex = 0;
            this.tabTuning.Text = "Tuning";
            // 
            // tabGestureTesting
            // 
            this.tabGestureTesting.Anchor = AnchorStyles.None;
            this.tabGestureTesting.Controls.Add(this.m_imagePdfViewer);
            this.tabGestureTesting.Key = "Image/PDF Tool";
            this.tabGestureTesting.Location = new Point(0, 22);
            this.tabGestureTesting.Margin = new Padding(4);
            this.tabGestureTesting.Name = "tabGestureTesting";
            this.tabGestureTesting.Size = new Size(611, 694);
            this.tabGestureTesting.TabIndex = 4;
            this.tabGestureTesting.Text = "Gesture Testing";
            // 
            // m_imagePdfViewer
            // 
            this.m_imagePdfViewer.BackColor = System.Drawing.SystemColors.Control;
            this.m_imagePdfViewer.Dock = DockStyle.Fill;
            this.m_imagePdfViewer.Location = new Point(0, 0);
            this.m_imagePdfViewer.Margin = new Padding(5);
            this.m_imagePdfViewer.Name = "m_imagePdfViewer";
            this.m_imagePdfViewer.ResolutionX = 100;
            this.m_imagePdfViewer.ResolutionY = 100;
            this.m_imagePdfViewer.Size = new Size(611, 694);
            this.m_imagePdfViewer.TabIndex = 0;
            // 
            // tabGraphing
            // 
            this.tabGraphing.Anchor = AnchorStyles.None;
            this.tabGraphing.Controls.Add(this.tChartGraphing);
            this.tabGraphing.Key = "TabStripPage";
            this.tabGraphing.Location = new Point(0, 22);
            this.tabGraphing.Margin = new Padding(4);
            this.tabGraphing.Name = "tabGraphing";
            this.tabGraphing.Size = new Size(611, 694);
            this.tabGraphing.TabIndex = 1;
            this.tabGraphing.Text = "Graphing";
            // 
            // tabValidation
            // 
            this.tabValidation.Anchor = AnchorStyles.None;
            this.tabValidation.Controls.Add(this.lValidationMessages);
            this.tabValidation.Controls.Add(this.toolStrip2);
            this.tabValidation.Controls.Add(this.lValidationWarning);
            this.tabValidation.Key = "TabStripPage";
            this.tabValidation.Location = new Point(0, 22);
            this.tabValidation.Margin = new Padding(4);
            this.tabValidation.Name = "tabValidation";
            this.tabValidation.Size = new Size(611, 694);
            this.tabValidation.TabIndex = 2;
            this.tabValidation.Text = "Validation";
            this.tabValidation.VisibleChanged += new EventHandler(this.tabValidation_VisibleChanged);
            // 
            // tabDebugging
            // 
            this.tabDebugging.Anchor = AnchorStyles.None;
            this.tabDebugging.Controls.Add(this.panel2);
            this.tabDebugging.Key = "TabStripPage";
            this.tabDebugging.Location = new Point(0, 22);
            this.tabDebugging.Margin = new Padding(4);
            this.tabDebugging.Name = "tabDebugging";
            this.tabDebugging.Size = new Size(611, 694);
            this.tabDebugging.TabIndex = 3;
            this.tabDebugging.Text = "Debugging";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add(this.rtbDebuggingOutput);
            this.panel2.Controls.Add(this.pDebugging);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Margin = new Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(611, 694);
            this.panel2.TabIndex = 9;
            // 
            // dockManager1
            // 
            this.dockManager1.HostContainerControl = this;
            this.dockManager1.ToolWindowsCanBecomeDocuments = false;
            this.dockManager1.ToolWindowsCanClose = false;
            this.dockManager1.ToolWindowsCanFloat = false;
            // 
            // twSensorProperties
            // 
            this.twSensorProperties.AutoScroll = true;
            this.twSensorProperties.Border = new SimpleBorder(SimpleBorderStyle.Solid, System.Drawing.SystemColors.ControlDark);
            this.twSensorProperties.CanClose = ((ActiproSoftware.ComponentModel.DefaultableBoolean)(ActiproSoftware.ComponentModel.DefaultableBoolean.False));
            this.twSensorProperties.CanDockHostBottom = ((ActiproSoftware.ComponentModel.DefaultableBoolean)(ActiproSoftware.ComponentModel.DefaultableBoolean.True));
            this.twSensorProperties.CanDockHostTop = ((ActiproSoftware.ComponentModel.DefaultableBoolean)(ActiproSoftware.ComponentModel.DefaultableBoolean.True));
            this.twSensorProperties.Controls.Add(this.splitCSide);
            this.twSensorProperties.Controls.Add(this.toolStripSnr);
            this.twSensorProperties.Controls.Add(this.cbSelectedSensor);
            this.twSensorProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.twSensorProperties.DockedSize = new System.Drawing.Size(261, 200);
            this.twSensorProperties.DockManager = this.dockManager1;
            this.twSensorProperties.Key = "Sensor Properties";
            this.twSensorProperties.Location = new System.Drawing.Point(0, 0);
            this.twSensorProperties.Margin = new Padding(4);
            this.twSensorProperties.Name = "twSensorProperties";
            this.twSensorProperties.Size = new System.Drawing.Size(261, 666);
            this.twSensorProperties.TabIndex = 0;
            this.twSensorProperties.Text = "Sensor Properties";
            // 
            // toolStripSnr
            // 
            this.toolStripSnr.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripSnr.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel2,
            this.tbSNR,
            this.toolStripSeparator13,
            this.toolStripLabel1,
            this.tbBarMaxValue});
            this.toolStripSnr.Location = new System.Drawing.Point(1, 25);
            this.toolStripSnr.Name = "toolStripSnr";
            this.toolStripSnr.Size = new System.Drawing.Size(259, 27);
            this.toolStripSnr.TabIndex = 5;
            this.toolStripSnr.Text = "toolStrip4";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(40, 24);
            this.toolStripLabel2.Text = "SNR:";
            // 
            // tbSNR
            // 
            this.tbSNR.AutoSize = false;
            this.tbSNR.Name = "tbSNR";
            this.tbSNR.Size = new System.Drawing.Size(55, 22);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(79, 24);
            this.toolStripLabel1.Text = "Max value:";
            // 
            // tbBarMaxValue
            // 
            this.tbBarMaxValue.Name = "tbBarMaxValue";
            this.tbBarMaxValue.Size = new System.Drawing.Size(45, 27);
            this.tbBarMaxValue.Text = "255";
            this.tbBarMaxValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbBarMaxValue_KeyDown);
            this.tbBarMaxValue.Validated += new EventHandler(this.tbBarMaxValue_Validated);
            // 
            // cbSelectedSensor
            // 
            this.cbSelectedSensor.Dock = DockStyle.Top;
            this.cbSelectedSensor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSelectedSensor.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cbSelectedSensor.Location = new Point(1, 1);
            this.cbSelectedSensor.Margin = new Padding(4);
            this.cbSelectedSensor.Name = "cbSelectedSensor";
            this.cbSelectedSensor.Size = new Size(259, 24);
            this.cbSelectedSensor.TabIndex = 0;
            this.cbSelectedSensor.SelectedIndexChanged += new EventHandler(this.cbSelectedSensor_SelectedIndexChanged);
            // 
            // toolWindowContainer1
            // 
            this.toolWindowContainer1.Controls.Add(this.twSensorProperties);
            this.toolWindowContainer1.Controls.Add(this.twGraphingProperties);
            this.toolWindowContainer1.Controls.Add(this.twLoggingProperties);
            this.toolWindowContainer1.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolWindowContainer1.DockManager = this.dockManager1;
            this.toolWindowContainer1.Location = new System.Drawing.Point(866, 59);
            this.toolWindowContainer1.Margin = new Padding(4);
            this.toolWindowContainer1.Name = "toolWindowContainer1";
            this.toolWindowContainer1.Size = new System.Drawing.Size(265, 716);
            this.toolWindowContainer1.TabIndex = 19;
            // 
            // twGraphingProperties
            // 
            this.twGraphingProperties.CanClose = ((ActiproSoftware.ComponentModel.DefaultableBoolean)(ActiproSoftware.ComponentModel.DefaultableBoolean.False));
            this.twGraphingProperties.Controls.Add(this.treeViewGraphing);
            this.twGraphingProperties.Controls.Add(this.tsGraphingTab);
            this.twGraphingProperties.Dock = DockStyle.Fill;
            this.twGraphingProperties.DockedSize = new System.Drawing.Size(261, 200);
            this.twGraphingProperties.DockManager = this.dockManager1;
            this.twGraphingProperties.Key = "Graphing Properties";
            this.twGraphingProperties.Location = new Point(0, 0);
            this.twGraphingProperties.Margin = new Padding(4);
            this.twGraphingProperties.Name = "twGraphingProperties";
            this.twGraphingProperties.Size = new Size(261, 666);
            this.twGraphingProperties.TabIndex = 0;
            this.twGraphingProperties.Text = "Graphing Properties";
            // 
            // treeViewGraphing
            // 
            this.treeViewGraphing.CheckBoxes = true;
            this.treeViewGraphing.Dock = DockStyle.Fill;
            this.treeViewGraphing.HideSelection = false;
            this.treeViewGraphing.ImageIndex = 0;
            this.treeViewGraphing.Location = new Point(0, 25);
            this.treeViewGraphing.Margin = new Padding(2);
            this.treeViewGraphing.Mode = CyTreeViewMode.Graphing;
            this.treeViewGraphing.Name = "treeViewGraphing";
            this.treeViewGraphing.SelectedImageIndex = 0;
            this.treeViewGraphing.ShowNodeToolTips = true;
            this.treeViewGraphing.Size = new Size(261, 641);
            this.treeViewGraphing.TabIndex = 4;
            // 
            // twLoggingProperties
            // 
            this.twLoggingProperties.CanClose = ((ActiproSoftware.ComponentModel.DefaultableBoolean)(ActiproSoftware.ComponentModel.DefaultableBoolean.False));
            this.twLoggingProperties.Controls.Add(this.splitContainer1);
            this.twLoggingProperties.Dock = DockStyle.Fill;
            this.twLoggingProperties.DockedSize = new System.Drawing.Size(261, 200);
            this.twLoggingProperties.DockManager = this.dockManager1;
            this.twLoggingProperties.Key = "Logging Properties";
            this.twLoggingProperties.Location = new Point(0, 0);
            this.twLoggingProperties.Margin = new Padding(2);
            this.twLoggingProperties.Name = "twLoggingProperties";
            this.twLoggingProperties.Size = new Size(261, 666);
            this.twLoggingProperties.TabIndex = 0;
            this.twLoggingProperties.Text = "Logging Properties";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Margin = new Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.propertyGridLogging);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.treeViewLogging);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip3);
            this.splitContainer1.Size = new Size(261, 666);
            this.splitContainer1.SplitterDistance = 161;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 8;
            // 
            // propertyGridLogging
            // 
            this.propertyGridLogging.Dock = DockStyle.Fill;
            this.propertyGridLogging.HelpVisible = false;
            this.propertyGridLogging.Location = new Point(0, 0);
            this.propertyGridLogging.Margin = new Padding(2);
            this.propertyGridLogging.Name = "propertyGridLogging";
            this.propertyGridLogging.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGridLogging.Size = new Size(261, 161);
            this.propertyGridLogging.TabIndex = 0;
            this.propertyGridLogging.ToolbarVisible = false;
            // 
            // treeViewLogging
            // 
            this.treeViewLogging.CheckBoxes = true;
            this.treeViewLogging.Dock = DockStyle.Fill;
            this.treeViewLogging.HideSelection = false;
            this.treeViewLogging.ImageIndex = 0;
            this.treeViewLogging.Location = new Point(0, 27);
            this.treeViewLogging.Margin = new Padding(2);
            this.treeViewLogging.Mode = CyTreeViewMode.Graphing;
            this.treeViewLogging.Name = "treeViewLogging";
            this.treeViewLogging.SelectedImageIndex = 0;
            this.treeViewLogging.ShowNodeToolTips = true;
            this.treeViewLogging.Size = new Size(261, 473);
            this.treeViewLogging.TabIndex = 7;
            // 
            // toolStrip3
            // 
            this.toolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip3.Items.AddRange(new ToolStripItem[] {
            this.tsbEnableLogging,
            this.toolStripSeparator4,
            this.tsbLoggingCheckAll,
            this.tsbLoggingUncheckAll});
            this.toolStrip3.Location = new Point(0, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip3.Size = new Size(261, 27);
            this.toolStrip3.TabIndex = 5;
            this.toolStrip3.Text = "toolStrip2";
            // 
            // tsbEnableLogging
            // 
            this.tsbEnableLogging.Image = (Image)resources.GetObject("tsbEnableLogging.Image");
            this.tsbEnableLogging.ImageTransparentColor = Color.Magenta;
            this.tsbEnableLogging.Name = "tsbEnableLogging";
            this.tsbEnableLogging.Size = new Size(130, 24);
            this.tsbEnableLogging.Text = "Enable logging";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(6, 27);
            // 
            // tsbLoggingCheckAll
            // 
            this.tsbLoggingCheckAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbLoggingCheckAll.Image = (Image)resources.GetObject("tsbLoggingCheckAll.Image");
            this.tsbLoggingCheckAll.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbLoggingCheckAll.ImageTransparentColor = Color.Magenta;
            this.tsbLoggingCheckAll.Name = "tsbLoggingCheckAll";
            this.tsbLoggingCheckAll.Size = new Size(23, 24);
            this.tsbLoggingCheckAll.Text = "Check all";
            // 
            // tsbLoggingUncheckAll
            // 
            this.tsbLoggingUncheckAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbLoggingUncheckAll.Image = (Image)resources.GetObject("tsbLoggingUncheckAll.Image");
            this.tsbLoggingUncheckAll.ImageScaling = ToolStripItemImageScaling.None;
            this.tsbLoggingUncheckAll.ImageTransparentColor = Color.Magenta;
            this.tsbLoggingUncheckAll.Name = "tsbLoggingUncheckAll";
            this.tsbLoggingUncheckAll.Size = new Size(23, 24);
            this.tsbLoggingUncheckAll.Text = "Uncheck all";
            // 
            // m_twEventHistory
            // 
            this.m_twEventHistory.CanClose = ((ActiproSoftware.ComponentModel.DefaultableBoolean)(ActiproSoftware.ComponentModel.DefaultableBoolean.False));
            this.m_twEventHistory.Controls.Add(this.m_eventHistoryControl);
            this.m_twEventHistory.Dock = DockStyle.Fill;
            this.m_twEventHistory.DockedSize = new System.Drawing.Size(200, 170);
            this.m_twEventHistory.DockManager = this.dockManager1;
            this.m_twEventHistory.Key = "Event History";
            this.m_twEventHistory.Location = new Point(0, 29);
            this.m_twEventHistory.Margin = new Padding(4);
            this.m_twEventHistory.Name = "m_twEventHistory";
            this.m_twEventHistory.Size = new Size(611, 145);
            this.m_twEventHistory.TabIndex = 0;
            this.m_twEventHistory.Text = "Event History";
            // 
            // m_eventHistoryControl
            // 
            this.m_eventHistoryControl.Active = true;
            this.m_eventHistoryControl.Dock = DockStyle.Fill;
            this.m_eventHistoryControl.LinesCount = 0;
            this.m_eventHistoryControl.Location = new Point(0, 0);
            this.m_eventHistoryControl.Margin = new Padding(5);
            this.m_eventHistoryControl.Name = "m_eventHistoryControl";
            this.m_eventHistoryControl.Size = new Size(611, 145);
            this.m_eventHistoryControl.TabIndex = 21;
            // 
            // m_twDataMonitor
            // 
            this.m_twDataMonitor.Border = new SimpleBorder(SimpleBorderStyle.Solid, System.Drawing.SystemColors.ControlDark);
            this.m_twDataMonitor.CanClose = ((ActiproSoftware.ComponentModel.DefaultableBoolean)(ActiproSoftware.ComponentModel.DefaultableBoolean.False));
            this.m_twDataMonitor.Controls.Add(this.m_dataMonitor);
            this.m_twDataMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_twDataMonitor.DockedSize = new System.Drawing.Size(251, 332);
            this.m_twDataMonitor.DockManager = this.dockManager1;
            this.m_twDataMonitor.Key = "Data Monitor";
            this.m_twDataMonitor.Location = new System.Drawing.Point(0, 25);
            this.m_twDataMonitor.Margin = new Padding(4);
            this.m_twDataMonitor.Name = "m_twDataMonitor";
            this.m_twDataMonitor.Size = new System.Drawing.Size(251, 307);
            this.m_twDataMonitor.TabIndex = 0;
            this.m_twDataMonitor.Text = "Data Monitor";
            // 
            // m_dataMonitor
            // 
            this.m_dataMonitor.Active = false;
            this.m_dataMonitor.Dock = DockStyle.Fill;
            this.m_dataMonitor.Location = new Point(1, 1);
            this.m_dataMonitor.Margin = new Padding(5);
            this.m_dataMonitor.Name = "m_dataMonitor";
            this.m_dataMonitor.Size = new Size(249, 305);
            this.m_dataMonitor.TabIndex = 0;
            // 
            // toolWindowContainer2
            // 
            this.toolWindowContainer2.Controls.Add(this.m_twEventHistory);
            this.toolWindowContainer2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolWindowContainer2.DockManager = this.dockManager1;
            this.toolWindowContainer2.Location = new System.Drawing.Point(255, 601);
            this.toolWindowContainer2.Margin = new Padding(4);
            this.toolWindowContainer2.Name = "toolWindowContainer2";
            this.toolWindowContainer2.Size = new System.Drawing.Size(611, 174);
            this.toolWindowContainer2.TabIndex = 24;
            // 
            // m_twGestureProperties
            // 
            this.m_twGestureProperties.Border = new SimpleBorder(SimpleBorderStyle.Solid, System.Drawing.SystemColors.ControlDark);
            this.m_twGestureProperties.CanClose = ((ActiproSoftware.ComponentModel.DefaultableBoolean)(ActiproSoftware.ComponentModel.DefaultableBoolean.False));
            this.m_twGestureProperties.Controls.Add(this.propertiesGestures);
            this.m_twGestureProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_twGestureProperties.DockedSize = new System.Drawing.Size(251, 380);
            this.m_twGestureProperties.DockManager = this.dockManager1;
            this.m_twGestureProperties.Key = "Gesture Properties";
            this.m_twGestureProperties.Location = new System.Drawing.Point(0, 0);
            this.m_twGestureProperties.Margin = new Padding(4);
            this.m_twGestureProperties.Name = "m_twGestureProperties";
            this.m_twGestureProperties.Size = new System.Drawing.Size(251, 330);
            this.m_twGestureProperties.TabIndex = 0;
            this.m_twGestureProperties.Text = "Gesture Properties";
            // 
            // propertiesGestures
            // 
            this.propertiesGestures.Dock = DockStyle.Fill;
            this.propertiesGestures.Location = new Point(1, 1);
            this.propertiesGestures.Margin = new Padding(4);
            this.propertiesGestures.Name = "propertiesGestures";
            this.propertiesGestures.Size = new Size(249, 328);
            this.propertiesGestures.TabIndex = 0;
            this.propertiesGestures.ToolbarVisible = false;
            // 
            // toolWindowContainer4
            // 
            this.toolWindowContainer4.Controls.Add(this.m_twGestureProperties);
            this.toolWindowContainer4.Controls.Add(this.m_twFilterProperties);
            this.toolWindowContainer4.DockManager = this.dockManager1;
            this.toolWindowContainer4.Location = new Point(0, 0);
            this.toolWindowContainer4.Margin = new Padding(4);
            this.toolWindowContainer4.Name = "toolWindowContainer4";
            this.toolWindowContainer4.Size = new Size(251, 380);
            this.toolWindowContainer4.TabIndex = 26;
            // 
            // m_twFilterProperties
            // 
            this.m_twFilterProperties.CanClose = ((ActiproSoftware.ComponentModel.DefaultableBoolean)(ActiproSoftware.ComponentModel.DefaultableBoolean.False));
            this.m_twFilterProperties.Controls.Add(this.propertiesFilters);
            this.m_twFilterProperties.Dock = DockStyle.Fill;
            this.m_twFilterProperties.DockedSize = new System.Drawing.Size(251, 380);
            this.m_twFilterProperties.DockManager = this.dockManager1;
            this.m_twFilterProperties.Key = "Filter Properties";
            this.m_twFilterProperties.Location = new Point(0, 0);
            this.m_twFilterProperties.Margin = new Padding(4);
            this.m_twFilterProperties.Name = "m_twFilterProperties";
            this.m_twFilterProperties.Size = new Size(251, 330);
            this.m_twFilterProperties.TabIndex = 0;
            this.m_twFilterProperties.Text = "Filter Properties";
            // 
            // propertiesFilters
            // 
            this.propertiesFilters.Dock = DockStyle.Fill;
            this.propertiesFilters.Location = new Point(0, 0);
            this.propertiesFilters.Margin = new Padding(4);
            this.propertiesFilters.Name = "propertiesFilters";
            this.propertiesFilters.Size = new Size(251, 330);
            this.propertiesFilters.TabIndex = 0;
            this.propertiesFilters.ToolbarVisible = false;
            // 
            // toolWindowContainer3
            // 
            this.toolWindowContainer3.Controls.Add(this.m_twDataMonitor);
            this.toolWindowContainer3.DockManager = this.dockManager1;
            this.toolWindowContainer3.Location = new Point(0, 384);
            this.toolWindowContainer3.Margin = new Padding(4);
            this.toolWindowContainer3.Name = "toolWindowContainer3";
            this.toolWindowContainer3.Size = new Size(251, 332);
            this.toolWindowContainer3.TabIndex = 27;
            // 
            // dockContainerContainer1
            // 
            this.dockContainerContainer1.Controls.Add(this.toolWindowContainer4);
            this.dockContainerContainer1.Controls.Add(this.toolWindowContainer3);
            this.dockContainerContainer1.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockContainerContainer1.DockManager = this.dockManager1;
            this.dockContainerContainer1.Location = new Point(0, 59);
            this.dockContainerContainer1.Margin = new Padding(4);
            this.dockContainerContainer1.Name = "dockContainerContainer1";
            this.dockContainerContainer1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.dockContainerContainer1.SelectedToolWindow = null;
            this.dockContainerContainer1.Size = new Size(255, 716);
            this.dockContainerContainer1.TabIndex = 25;
            // 
            // CyMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(1131, 804);
            this.Controls.Add(this.toolWindowContainer2);
            this.Controls.Add(this.tabsMain);
            this.Controls.Add(this.toolWindowContainer1);
            this.Controls.Add(this.dockContainerContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(2);
            this.MinimumSize = new Size(698, 374);
            this.Name = "CyMainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "PSoC4 CapSenseCSD Tuner 2.0";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CyMainForm_FormClosing);
            this.tsTuningTab.ResumeLayout(false);
            this.tsTuningTab.PerformLayout();
            this.splitCSide.Panel1.ResumeLayout(false);
            this.splitCSide.Panel2.ResumeLayout(false);
            this.splitCSide.ResumeLayout(false);
            this.splitContainerProperties.Panel1.ResumeLayout(false);
            this.splitContainerProperties.Panel2.ResumeLayout(false);
            this.splitContainerProperties.ResumeLayout(false);
            this.contextMenuStripChartExport.ResumeLayout(false);
            this.tsGraphingTab.ResumeLayout(false);
            this.tsGraphingTab.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.pDebugging.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.m_cmsWidgetControl.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabsMain)).EndInit();
            this.tabsMain.ResumeLayout(false);
            this.tabTuning.ResumeLayout(false);
            this.tabTuning.PerformLayout();
            this.tabGestureTesting.ResumeLayout(false);
            this.tabGraphing.ResumeLayout(false);
            this.tabValidation.ResumeLayout(false);
            this.tabValidation.PerformLayout();
            this.tabDebugging.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.twSensorProperties.ResumeLayout(false);
            this.twSensorProperties.PerformLayout();
            this.toolStripSnr.ResumeLayout(false);
            this.toolStripSnr.PerformLayout();
            this.twGraphingProperties.ResumeLayout(false);
            this.twGraphingProperties.PerformLayout();
            this.twLoggingProperties.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.m_twEventHistory.ResumeLayout(false);
            this.m_twDataMonitor.ResumeLayout(false);
            this.toolWindowContainer2.ResumeLayout(false);
            this.m_twGestureProperties.ResumeLayout(false);
            this.m_twFilterProperties.ResumeLayout(false);
            this.toolWindowContainer3.ResumeLayout(false);
            this.dockContainerContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
