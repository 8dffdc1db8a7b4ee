using System;
using System.Drawing;
using System.Windows.Forms;

namespace USBtoI2C
{
    partial class MainForm
    {
        static ToolStripMenuItem Item(string text, EventHandler click, Keys keys = Keys.None)
        {
            var i = new ToolStripMenuItem(text);
            if (click != null) i.Click += click;
            if (keys != Keys.None) i.ShortcutKeys = keys;
            return i;
        }

        static ToolStripButton Tool(string text, EventHandler click)
        {
            var b = new ToolStripButton(text) { DisplayStyle = ToolStripItemDisplayStyle.Text };
            b.Click += click;
            return b;
        }

        static T Place<T>(Control parent, T c, int x, int y, int w, int h, string text = null) where T : Control
        {
            c.SetBounds(x, y, w, h);
            if (text != null) c.Text = text;
            parent.Controls.Add(c);
            return c;
        }

        static Bitmap Lamp(Color c)
        {
            var b = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(b))
            using (Brush br = new SolidBrush(c))
                g.FillEllipse(br, 2, 2, 12, 12);
            return b;
        }

        /// <summary>Builds the window: menus, tool bar, status bar, the four tabs and the bridge panel.</summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            hpMainForm = new HelpProvider();
            imageList = new ImageList(components);
            imageList.Images.Add(Lamp(Color.LimeGreen));
            imageList.Images.Add(Lamp(Color.Red));
            imageListButton = new ImageList(components);
            imageList1 = new ImageList(components);

            // Menus
            menuStrip = new MenuStrip();
            fileToolStripMenuItem = Item("&File", null);
            openFileToolStripMenuItem = Item("&Open File...", openFileToolStripMenuItem_Click, Keys.Control | Keys.O);
            openI2CBLFileToolStripMenuItem = Item("Open I2C &Bootloader File...", openI2CBLFileToolStripMenuItem_Click);
            openI2CMBMFileToolStripMenuItem = Item("Open I2C &Mailbox File...", openI2CMBMFileToolStripMenuItem_Click);
            saveSendDataAsToolStripMenuItem = Item("&Save Editor As...", saveSendDataAsToolStripMenuItem_Click, Keys.Control | Keys.S);
            saveReceivedDataAsToolStripMenuItem = Item("Save &Results As...", saveReceivedDataAsToolStripMenuItem_Click);
            toolStripSeparator1 = new ToolStripSeparator();
            exitToolStripMenuItem = Item("E&xit", exitToolStripMenuItem_Click);
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { openFileToolStripMenuItem, openI2CBLFileToolStripMenuItem,
                openI2CMBMFileToolStripMenuItem, saveSendDataAsToolStripMenuItem, saveReceivedDataAsToolStripMenuItem, toolStripSeparator1, exitToolStripMenuItem });
            editorToolStripMenuItem = Item("&Editor", null);
            selectAllToolStripMenuItem = Item("Select &All", selectAllToolStripMenuItem_Click);
            toolStripSeparator2 = new ToolStripSeparator();
            cutToolStripMenuItem = Item("Cu&t", cutToolStripMenuItem_Click);
            copyToolStripMenuItem = Item("&Copy", copyToolStripMenuItem_Click);
            pasteToolStripMenuItem = Item("&Paste", pasteToolStripMenuItem_Click);
            toolStripSeparator3 = new ToolStripSeparator();
            clearMemoToolStripMenuItem = Item("C&lear Results", clearMemoToolStripMenuItem_Click);
            editorToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { selectAllToolStripMenuItem, toolStripSeparator2,
                cutToolStripMenuItem, copyToolStripMenuItem, pasteToolStripMenuItem, toolStripSeparator3, clearMemoToolStripMenuItem });
            chartToolStripMenuItem = Item("&Chart", null);
            dataSettingsToolStripMenuItem = Item("&Variable Settings...", dataSettingsToolStripMenuItem_Click);
            flagsChartSettingsToolStripMenuItem = Item("&Flags Chart Settings...", flagsChartSettingsToolStripMenuItem_Click);
            toolStripSeparator4 = new ToolStripSeparator();
            saveOtherToolStripMenuItem = Item("&Export Collected Data...", sdaveOtherToolStripMenuItem_Click);
            toolStripSeparator5 = new ToolStripSeparator();
            saveWaveformToolStripMenuItem = Item("&Save Chart As...", saveWaveformToolStripMenuItem_Click);
            copyWaveformToolStripMenuItem = Item("C&opy Chart", copyWaveformToolStripMenuItem_Click);
            toolStripSeparator6 = new ToolStripSeparator();
            clearWaveformToolStripMenuItem = Item("&Clear Collected Data", clearWaveformToolStripMenuItem_Click);
            toolStripMenuItem4 = new ToolStripSeparator();
            chartToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { dataSettingsToolStripMenuItem, flagsChartSettingsToolStripMenuItem,
                toolStripSeparator4, saveOtherToolStripMenuItem, toolStripSeparator5, saveWaveformToolStripMenuItem, copyWaveformToolStripMenuItem,
                toolStripSeparator6, clearWaveformToolStripMenuItem });
            executeToolStripMenuItem = Item("E&xecute", null);
            sendToolStripMenuItem = Item("&Send", sendToolStripMenuItem_Click, Keys.F5);
            sendRepeatToolStripMenuItem = Item("&Repeat", sendRepeatToolStripMenuItem_Click, Keys.F6);
            toolStripSeparator7 = new ToolStripSeparator();
            listToolStripMenuItem = Item("&List Devices", listToolStripMenuItem_Click);
            toolStripSeparator8 = new ToolStripSeparator();
            stopToolStripMenuItem = Item("S&top", stopToolStripMenuItem_Click);
            resetToolStripMenuItem = Item("R&eset", resetToolStripMenuItem_Click);
            executeToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { sendToolStripMenuItem, sendRepeatToolStripMenuItem,
                toolStripSeparator7, listToolStripMenuItem, toolStripSeparator8, stopToolStripMenuItem, resetToolStripMenuItem });
            toolsToolStripMenuItem = Item("&Tools", null);
            bProtocolConfig = Item("&Protocol Configuration...", bToolStripMenuItem_Click);
            toolStripMenuItem3 = new ToolStripSeparator();
            i2CBootLoaderToolStripMenuItem = Item("I2C &Bootloader...", i2CBootLoaderToolStripMenuItem_Click);
            toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { bProtocolConfig, toolStripMenuItem3, i2CBootLoaderToolStripMenuItem });
            helpToolStripMenuItem = Item("&Help", null);
            helpContentsToolStripMenuItem = Item("&Contents", helpContentsToolStripMenuItem_Click, Keys.F1);
            toolStripMenuDocs = Item("&Documents...", toolStripMenuDocs_Click);
            aboutToolStripSeparator = new ToolStripSeparator();
            aboutToolStripMenuItem = Item("&About...", aboutToolStripMenuItem_Click);
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { helpContentsToolStripMenuItem, toolStripMenuDocs, aboutToolStripSeparator, aboutToolStripMenuItem });
            menuStrip.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem, editorToolStripMenuItem, chartToolStripMenuItem,
                executeToolStripMenuItem, toolsToolStripMenuItem, helpToolStripMenuItem });

            // Tool bar
            toolStrip = new ToolStrip();
            toolStripButtonOpen = Tool("Open", toolStripButtonOpen_Click);
            toolStripButtonSaveAs = Tool("Save", toolStripButtonSaveAs_Click);
            toolStripButtonSaveStatusWindow = Tool("Save Results", toolStripButtonSaveStatusWindow_Click);
            toolStripSeparator10 = new ToolStripSeparator();
            toolStripButtonSelectAll = Tool("Select All", toolStripButtonSelectAll_Click);
            toolStripButtonCopy = Tool("Copy", toolStripButtonCopy_Click);
            toolStripButtonPaste = Tool("Paste", toolStripButtonPaste_Click);
            toolStripSeparator11 = new ToolStripSeparator();
            toolStripButtonClearStatusWindow = Tool("Clear", toolStripButtonClearStatusWindow_Click);
            toolStripButtonClearCollectedData = Tool("Clear Data", toolStripButtonClearCollectedData_Click);
            toolStripSeparator12 = new ToolStripSeparator();
            toolStripButtonDefineVariables = Tool("Variables", toolStripButtonDefineVariables_Click);
            toolStripButtonExportCollectedData = Tool("Export", toolStripButtonExportCollectedData_Click);
            tsbFlagsChartSettings = Tool("Flags", tsbFlagsChartSettings_Click);
            toolStrip.Items.AddRange(new ToolStripItem[] { toolStripButtonOpen, toolStripButtonSaveAs, toolStripButtonSaveStatusWindow,
                toolStripSeparator10, toolStripButtonSelectAll, toolStripButtonCopy, toolStripButtonPaste, toolStripSeparator11,
                toolStripButtonClearStatusWindow, toolStripButtonClearCollectedData, toolStripSeparator12, toolStripButtonDefineVariables,
                toolStripButtonExportCollectedData, tsbFlagsChartSettings });

            // Status bar
            statusStrip = new StatusStrip();
            toolStripStatusLabelPos = new ToolStripStatusLabel("1 : 1") { AutoSize = false, Width = 70 };
            toolStripStatusLabelSyntax = new ToolStripStatusLabel("  Syntax : OK") { AutoSize = false, Width = 190 };
            toolStripStatusLabelInfo = new ToolStripStatusLabel("") { Name = "toolStripStatusLabelInfo", AutoSize = false, Width = 90 };
            tsBuilding = new ToolStripStatusLabel("") { AutoSize = false, Width = 70 };
            tsBuildPrBar = new ToolStripProgressBar { Visible = false };
            tsVoltageStatus = new ToolStripStatusLabel("Voltage: -") { Spring = true };
            toolStripStatusLabelBridgeNumber = new ToolStripStatusLabel("Not Connected") { AutoSize = false, Width = 110 };
            toolStripStatusLabelPower = new ToolStripStatusLabel("Not Powered") { AutoSize = false, Width = 110 };
            statusStrip.Items.AddRange(new ToolStripItem[] { toolStripStatusLabelPos, toolStripStatusLabelSyntax, toolStripStatusLabelInfo,
                tsBuilding, tsBuildPrBar, tsVoltageStatus, toolStripStatusLabelBridgeNumber, toolStripStatusLabelPower });

            // Context menus
            inputWindowMenuStrip = new ContextMenuStrip(components);
            insertCommandToolStripMenu = Item("Insert Command", insertCommandToolStripMenu_Click);
            insertRowAboveToolStripMenuItem = Item("Insert Row Above", insertRowAboveToolStripMenuItem_Click);
            insertRowBelowToolStripMenuItem = Item("Insert Row Below", insertRowBelowToolStripMenuItem_Click);
            toolStripMenuItem5 = new ToolStripSeparator();
            cutPopupMenu = Item("Cut", cutToolStripMenuItem1_Click);
            copyPopupMenu = Item("Copy", copyToolStripMenuItem1_Click);
            pastePopupMenu = Item("Paste", pasteToolStripMenuItem1_Click);
            toolStripMenuItem6 = new ToolStripSeparator();
            clearWindowToolStripMenu = Item("Clear Window", clearWindowToolStripMenuItem_Click);
            toolStripMenuItem1 = new ToolStripSeparator();
            selectAllToolStripMenu = Item("Select All", selectAllToolStripMenuItem1_Click);
            inputWindowMenuStrip.Items.AddRange(new ToolStripItem[] { insertCommandToolStripMenu, insertRowAboveToolStripMenuItem,
                insertRowBelowToolStripMenuItem, toolStripMenuItem5, cutPopupMenu, copyPopupMenu, pastePopupMenu, toolStripMenuItem6,
                clearWindowToolStripMenu, toolStripMenuItem1, selectAllToolStripMenu });
            outputWindowtMenuStrip = new ContextMenuStrip(components);
            clearWindowOutToolStripMenuItem = Item("Clear Window", commandLineToolStripMenuItem_Click);
            toolStripMenuItem2 = new ToolStripSeparator();
            selectAllOutToolStripMenu = Item("Select All", selectAllToolStripMenuItem2_Click);
            outputWindowtMenuStrip.Items.AddRange(new ToolStripItem[] { clearWindowOutToolStripMenuItem, toolStripMenuItem2, selectAllOutToolStripMenu });

            // Tabs: editor with results, chart, table, file
            tabControl = new TabControl { Dock = DockStyle.Fill };
            tabPageEditor = new TabPage("Editor");
            splitContainer = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 200 };
            richTextBoxInput = new RichTextBox { Dock = DockStyle.Fill, AcceptsTab = true, WordWrap = false, ContextMenuStrip = inputWindowMenuStrip };
            richTextBoxOutput = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White, WordWrap = false, ContextMenuStrip = outputWindowtMenuStrip };
            splitContainer.Panel1.Controls.Add(richTextBoxInput);
            splitContainer.Panel2.Controls.Add(richTextBoxOutput);
            tabPageEditor.Controls.Add(splitContainer);
            tabPageChart = new TabPage("Chart");
            chart = new Chart.ChartFlag { Dock = DockStyle.Fill };
            panelCSet = new Panel { Dock = DockStyle.Bottom, Height = 60 };
            gbChartMode = Place(panelCSet, new GroupBox(), 5, 2, 170, 55, "Mode");
            rbLinePlot = Place(gbChartMode, new RadioButton(), 8, 20, 75, 24, "Line");
            rbBarGraph = Place(gbChartMode, new RadioButton(), 85, 20, 75, 24, "Bar");
            gbChartQuality = Place(panelCSet, new GroupBox(), 180, 2, 170, 55, "Quality");
            rbNormal = Place(gbChartQuality, new RadioButton(), 8, 20, 75, 24, "Normal");
            rbHight = Place(gbChartQuality, new RadioButton(), 85, 20, 75, 24, "High");
            gbFlags = Place(panelCSet, new GroupBox(), 355, 2, 400, 55, "Flags");
            labelFlags = Place(gbFlags, new Label { Font = new Font(FontFamily.GenericMonospace, 8) }, 8, 16, 385, 16, "");
            labelFV = Place(gbFlags, new Label { Font = new Font(FontFamily.GenericMonospace, 8) }, 8, 33, 385, 16, "");
            tabPageChart.Controls.Add(chart);
            tabPageChart.Controls.Add(panelCSet);
            tabPageTable = new TabPage("Table");
            dgvCollector = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
            tabPageTable.Controls.Add(dgvCollector);
            tabPageFile = new TabPage("File");
            rtbDataCollector = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = Color.White };
            panel1 = new Panel { Dock = DockStyle.Top, Height = 32 };
            buttonFName = Place(panel1, new Button(), 5, 4, 90, 24, "File Name...");
            labelFName = Place(panel1, new Label(), 100, 8, 500, 20, "");
            tabPageFile.Controls.Add(rtbDataCollector);
            tabPageFile.Controls.Add(panel1);
            tabControl.TabPages.AddRange(new[] { tabPageEditor, tabPageChart, tabPageTable, tabPageFile });

            // Bridge panel
            panel = new Panel { Dock = DockStyle.Fill };
            labelConnectedBridges = Place(panel, new Label(), 5, 5, 200, 18, "Connected I2C/SPI/RX8 Ports:");
            listBoxBridges = Place(panel, new ListBox(), 5, 25, 215, 80);
            buttonConnect = Place(panel, new Button { ImageList = imageList, ImageIndex = 1, ImageAlign = ContentAlignment.MiddleLeft }, 5, 110, 105, 28, "Connect");
            buttonToggle = Place(panel, new Button(), 115, 110, 105, 28, "Toggle Power");
            groupBoxPower = Place(panel, new GroupBox(), 5, 145, 215, 70, "Power");
            radioButton5V = Place(groupBoxPower, new RadioButton(), 8, 18, 60, 22, "5.0 V");
            radioButton33V = Place(groupBoxPower, new RadioButton(), 75, 18, 60, 22, "3.3 V");
            radioButton25V = Place(groupBoxPower, new RadioButton(), 8, 42, 60, 22, "2.5 V");
            radioButton18V = Place(groupBoxPower, new RadioButton(), 75, 42, 60, 22, "1.8 V");
            gbProtocol = Place(panel, new GroupBox(), 5, 220, 215, 48, "Protocol");
            rbI2C = Place(gbProtocol, new RadioButton(), 8, 18, 60, 22, "I2C");
            rbSPI = Place(gbProtocol, new RadioButton(), 75, 18, 60, 22, "SPI");
            rbRX8 = Place(gbProtocol, new RadioButton(), 142, 18, 60, 22, "RX8");
            buttonSend = Place(panel, new Button(), 5, 275, 70, 28, "Send");
            buttonRepeat = Place(panel, new Button(), 78, 275, 70, 28, "Repeat");
            buttonStop = Place(panel, new Button(), 151, 275, 70, 28, "Stop");
            buttonList = Place(panel, new Button(), 5, 308, 70, 28, "List");
            buttonReset = Place(panel, new Button(), 78, 308, 70, 28, "Reset");
            buttonToFile = Place(panel, new Button(), 151, 308, 70, 28, "To File");
            checkBoxSendAllStrings = Place(panel, new CheckBox(), 5, 342, 215, 22, "Send all strings");
            labelRepeatCount = Place(panel, new Label(), 5, 372, 120, 20, "Repeat count (0: ∞):");
            numericUpDownRepeatCount = Place(panel, new NumericUpDown { Maximum = 1000000 }, 130, 370, 90, 22);
            labelScanPeriod = Place(panel, new Label(), 5, 400, 120, 20, "Scan period, ms:");
            numericUpDownScanPeriod = Place(panel, new NumericUpDown { Maximum = 3600000, Value = 100 }, 130, 398, 90, 22);

            tableLayoutPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230));
            tableLayoutPanel.Controls.Add(tabControl, 0, 0);
            tableLayoutPanel.Controls.Add(panel, 1, 0);

            // File dialogs
            openScriptFileDialog = new OpenFileDialog { Filter = "Scripts (*.iic;*.txt)|*.iic;*.txt|All files (*.*)|*.*" };
            openBLfileDialog = new OpenFileDialog { Filter = "Bootloader files (*.dld)|*.dld|All files (*.*)|*.*" };
            openMBMfileDialog = new OpenFileDialog { Filter = "Mailbox files (*.mbm)|*.mbm|All files (*.*)|*.*" };
            openDocsDialog = new OpenFileDialog { Filter = "All files (*.*)|*.*" };
            saveInputScriptFileDialog = new SaveFileDialog { Filter = "Scripts (*.iic)|*.iic|Text (*.txt)|*.txt" };
            saveOutputScriptFileDialog = new SaveFileDialog { Filter = "Text (*.txt)|*.txt" };
            saveBurstFileNameDialog = new SaveFileDialog { Filter = "Text (*.txt)|*.txt|All files (*.*)|*.*" };
            saveWaveDialog = new SaveFileDialog { Filter = "Bitmap (*.bmp)|*.bmp|EMF (*.emf)|*.emf|EMF+ dual (*.emf)|*.emf" };

            // Events
            buttonSend.Click += buttonSend_Click;
            buttonRepeat.Click += buttonRepeat_Click;
            buttonStop.Click += buttonStop_Click;
            buttonList.Click += buttonList_Click;
            buttonReset.Click += buttonReset_Click;
            buttonToFile.Click += buttonToFile_Click;
            buttonConnect.Click += buttonConnect_Click;
            buttonToggle.Click += buttonToggle_Click;
            buttonFName.Click += buttonFName_Click;
            listBoxBridges.Click += listBoxBridges_Click;
            radioButton5V.CheckedChanged += radioButton5V_CheckedChanged;
            radioButton33V.CheckedChanged += radioButton33V_CheckedChanged;
            radioButton25V.CheckedChanged += radioButton25V_CheckedChanged;
            radioButton18V.CheckedChanged += radioButton18V_CheckedChanged;
            rbI2C.CheckedChanged += rbI2C_CheckedChanged;
            rbSPI.CheckedChanged += rbSPI_CheckedChanged;
            rbRX8.CheckedChanged += bRX8_CheckedChanged;
            rbHight.CheckedChanged += rbHight_CheckedChanged;
            rbNormal.CheckedChanged += rbNormal_CheckedChanged;
            rbLinePlot.CheckedChanged += rbLinePlot_CheckedChanged;
            rbBarGraph.CheckedChanged += rbBarGraph_CheckedChanged;
            richTextBoxInput.TextChanged += richTextBoxInput_TextChanged;
            richTextBoxInput.KeyDown += richTextBoxInput_KeyDown;
            richTextBoxInput.KeyUp += richTextBoxInput_KeyUp;
            richTextBoxInput.Click += richTextBoxInput_Click;
            richTextBoxInput.MouseDown += richTextBoxInput_MouseDown;
            richTextBoxInput.MouseClick += richTextBoxInput_MouseClick;
            richTextBoxOutput.MouseDown += richTextBoxOutput_MouseDown;
            rtbDataCollector.MouseDown += rtbDataCollector_MouseDown;
            dgvCollector.SelectionChanged += dgvCollector_SelectionChanged;
            tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;

            Text = "Bridge Control Panel";
            ClientSize = new Size(960, 640);
            KeyPreview = true;
            Controls.Add(tableLayoutPanel);
            Controls.Add(toolStrip);
            Controls.Add(menuStrip);
            Controls.Add(statusStrip);
            MainMenuStrip = menuStrip;
            Load += MainForm_Load;
            Shown += MainForm_Shown;
            FormClosed += MainForm_FormClosed;
            KeyDown += MainForm_KeyDown;
        }
    }
}
