namespace BLE_v2_0.Tabs
{
    partial class CyGeneralTab
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_chbUseDeepSleep = new System.Windows.Forms.CheckBox();
            this.m_cbBaudRate = new System.Windows.Forms.ComboBox();
            this.m_lblFlowControlValue = new System.Windows.Forms.Label();
            this.m_lblBaudRate = new System.Windows.Forms.Label();
            this.m_StopBitValue = new System.Windows.Forms.Label();
            this.m_lblParityValue = new System.Windows.Forms.Label();
            this.m_lblDataBitsValue = new System.Windows.Forms.Label();
            this.m_lblDataBits = new System.Windows.Forms.Label();
            this.m_lblFlowControl = new System.Windows.Forms.Label();
            this.m_lblParity = new System.Windows.Forms.Label();
            this.m_lblStopBit = new System.Windows.Forms.Label();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbOpenConfig = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveConfig = new System.Windows.Forms.ToolStripButton();
            this.m_cbProfile = new System.Windows.Forms.ComboBox();
            this.m_pnlProfile = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.m_lblProfileRole = new System.Windows.Forms.Label();
            this.m_cbGapRole = new System.Windows.Forms.ComboBox();
            this.m_lblGapRole = new System.Windows.Forms.Label();
            this.m_cbProfileRole = new System.Windows.Forms.ComboBox();
            this.m_pnlHciMode = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_pnlHciHeader = new System.Windows.Forms.Panel();
            this.m_rbHci = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.m_pnlBroadcasterObserverHeader = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.m_rbBroadcasterObserver = new System.Windows.Forms.RadioButton();
            this.m_pnlProfileHeader = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.m_rbProfileCollection = new System.Windows.Forms.RadioButton();
            this.m_pnlBroadcasterObserverMode = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.m_rbObserver = new System.Windows.Forms.RadioButton();
            this.m_rbBroadcaster = new System.Windows.Forms.RadioButton();
            this.m_pnlAdditionalSettings = new System.Windows.Forms.Panel();
            this.m_gbConfig = new System.Windows.Forms.GroupBox();
            this.m_toolStrip.SuspendLayout();
            this.m_pnlProfile.SuspendLayout();
            this.m_pnlHciMode.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_pnlHciHeader.SuspendLayout();
            this.m_pnlBroadcasterObserverHeader.SuspendLayout();
            this.m_pnlProfileHeader.SuspendLayout();
            this.m_pnlBroadcasterObserverMode.SuspendLayout();
            this.m_pnlAdditionalSettings.SuspendLayout();
            this.m_gbConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_chbUseDeepSleep
            // 
            this.m_chbUseDeepSleep.AutoSize = true;
            this.m_chbUseDeepSleep.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbUseDeepSleep.Location = new System.Drawing.Point(2, 5);
            this.m_chbUseDeepSleep.Name = "m_chbUseDeepSleep";
            this.m_chbUseDeepSleep.Size = new System.Drawing.Size(148, 17);
            this.m_chbUseDeepSleep.TabIndex = 13;
            this.m_chbUseDeepSleep.Text = "Use BLE low power mode";
            this.m_chbUseDeepSleep.UseVisualStyleBackColor = true;
            this.m_chbUseDeepSleep.CheckedChanged += new System.EventHandler(this.m_chbUseDeepSleep_CheckedChanged);
            // 
            // m_cbBaudRate
            // 
            this.m_cbBaudRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_cbBaudRate.FormattingEnabled = true;
            this.m_cbBaudRate.Location = new System.Drawing.Point(101, 1);
            this.m_cbBaudRate.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.m_cbBaudRate.Name = "m_cbBaudRate";
            this.m_cbBaudRate.Size = new System.Drawing.Size(84, 21);
            this.m_cbBaudRate.TabIndex = 0;
            // 
            // m_lblFlowControlValue
            // 
            this.m_lblFlowControlValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblFlowControlValue.AutoSize = true;
            this.m_lblFlowControlValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblFlowControlValue.Location = new System.Drawing.Point(101, 67);
            this.m_lblFlowControlValue.Name = "m_lblFlowControlValue";
            this.m_lblFlowControlValue.Size = new System.Drawing.Size(55, 13);
            this.m_lblFlowControlValue.TabIndex = 12;
            this.m_lblFlowControlValue.Text = "RTS/CTS";
            // 
            // m_lblBaudRate
            // 
            this.m_lblBaudRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblBaudRate.AutoSize = true;
            this.m_lblBaudRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblBaudRate.Location = new System.Drawing.Point(0, 4);
            this.m_lblBaudRate.Margin = new System.Windows.Forms.Padding(0, 0, 3, 1);
            this.m_lblBaudRate.Name = "m_lblBaudRate";
            this.m_lblBaudRate.Size = new System.Drawing.Size(82, 13);
            this.m_lblBaudRate.TabIndex = 2;
            this.m_lblBaudRate.Text = "Baud rate (bps):";
            // 
            // m_StopBitValue
            // 
            this.m_StopBitValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_StopBitValue.AutoSize = true;
            this.m_StopBitValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_StopBitValue.Location = new System.Drawing.Point(101, 51);
            this.m_StopBitValue.Name = "m_StopBitValue";
            this.m_StopBitValue.Size = new System.Drawing.Size(27, 13);
            this.m_StopBitValue.TabIndex = 11;
            this.m_StopBitValue.Text = "1 bit";
            // 
            // m_lblParityValue
            // 
            this.m_lblParityValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblParityValue.AutoSize = true;
            this.m_lblParityValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblParityValue.Location = new System.Drawing.Point(101, 37);
            this.m_lblParityValue.Name = "m_lblParityValue";
            this.m_lblParityValue.Size = new System.Drawing.Size(33, 13);
            this.m_lblParityValue.TabIndex = 10;
            this.m_lblParityValue.Text = "None";
            // 
            // m_lblDataBitsValue
            // 
            this.m_lblDataBitsValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblDataBitsValue.AutoSize = true;
            this.m_lblDataBitsValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblDataBitsValue.Location = new System.Drawing.Point(101, 23);
            this.m_lblDataBitsValue.Name = "m_lblDataBitsValue";
            this.m_lblDataBitsValue.Size = new System.Drawing.Size(13, 13);
            this.m_lblDataBitsValue.TabIndex = 9;
            this.m_lblDataBitsValue.Text = "8";
            // 
            // m_lblDataBits
            // 
            this.m_lblDataBits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblDataBits.AutoSize = true;
            this.m_lblDataBits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblDataBits.Location = new System.Drawing.Point(0, 23);
            this.m_lblDataBits.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblDataBits.Name = "m_lblDataBits";
            this.m_lblDataBits.Size = new System.Drawing.Size(52, 13);
            this.m_lblDataBits.TabIndex = 5;
            this.m_lblDataBits.Text = "Data bits:";
            // 
            // m_lblFlowControl
            // 
            this.m_lblFlowControl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblFlowControl.AutoSize = true;
            this.m_lblFlowControl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblFlowControl.Location = new System.Drawing.Point(0, 67);
            this.m_lblFlowControl.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblFlowControl.Name = "m_lblFlowControl";
            this.m_lblFlowControl.Size = new System.Drawing.Size(67, 13);
            this.m_lblFlowControl.TabIndex = 8;
            this.m_lblFlowControl.Text = "Flow control:";
            // 
            // m_lblParity
            // 
            this.m_lblParity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblParity.AutoSize = true;
            this.m_lblParity.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblParity.Location = new System.Drawing.Point(0, 37);
            this.m_lblParity.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblParity.Name = "m_lblParity";
            this.m_lblParity.Size = new System.Drawing.Size(36, 13);
            this.m_lblParity.TabIndex = 6;
            this.m_lblParity.Text = "Parity:";
            // 
            // m_lblStopBit
            // 
            this.m_lblStopBit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblStopBit.AutoSize = true;
            this.m_lblStopBit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblStopBit.Location = new System.Drawing.Point(0, 51);
            this.m_lblStopBit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblStopBit.Name = "m_lblStopBit";
            this.m_lblStopBit.Size = new System.Drawing.Size(51, 13);
            this.m_lblStopBit.TabIndex = 7;
            this.m_lblStopBit.Text = "Stop bits:";
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbOpenConfig,
            this.tsbSaveConfig});
            this.m_toolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.Size = new System.Drawing.Size(478, 25);
            this.m_toolStrip.TabIndex = 11;
            this.m_toolStrip.Text = "toolStrip1";
            // 
            // tsbOpenConfig
            // 
            this.tsbOpenConfig.Image = ResourceGen.OpenFolder;
            this.tsbOpenConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbOpenConfig.Name = "tsbOpenConfig";
            this.tsbOpenConfig.Size = new System.Drawing.Size(128, 22);
            this.tsbOpenConfig.Text = "Load configuration";
            this.tsbOpenConfig.ToolTipText = "Load configuration  (Ctrl+O)";
            this.tsbOpenConfig.Click += new System.EventHandler(this.tsbOpenConfig_Click);
            // 
            // tsbSaveConfig
            // 
            this.tsbSaveConfig.Image = ResourceGen.Save;
            this.tsbSaveConfig.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveConfig.Name = "tsbSaveConfig";
            this.tsbSaveConfig.Size = new System.Drawing.Size(126, 22);
            this.tsbSaveConfig.Text = "Save configuration";
            this.tsbSaveConfig.ToolTipText = "Save configuration (Ctrl+S)";
            this.tsbSaveConfig.Click += new System.EventHandler(this.tsbSaveConfig_Click);
            // 
            // m_cbProfile
            // 
            this.m_cbProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbProfile.DropDownWidth = 150;
            this.m_cbProfile.FormattingEnabled = true;
            this.m_cbProfile.Location = new System.Drawing.Point(84, 2);
            this.m_cbProfile.Name = "m_cbProfile";
            this.m_cbProfile.Size = new System.Drawing.Size(246, 21);
            this.m_cbProfile.TabIndex = 0;
            this.m_cbProfile.SelectedValueChanged += new System.EventHandler(this.m_cbProfile_SelectedValueChanged);
            // 
            // m_pnlProfile
            // 
            this.m_pnlProfile.Controls.Add(this.label2);
            this.m_pnlProfile.Controls.Add(this.m_lblProfileRole);
            this.m_pnlProfile.Controls.Add(this.m_cbGapRole);
            this.m_pnlProfile.Controls.Add(this.m_lblGapRole);
            this.m_pnlProfile.Controls.Add(this.m_cbProfileRole);
            this.m_pnlProfile.Controls.Add(this.m_cbProfile);
            this.m_pnlProfile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlProfile.Location = new System.Drawing.Point(3, 16);
            this.m_pnlProfile.Name = "m_pnlProfile";
            this.m_pnlProfile.Size = new System.Drawing.Size(354, 86);
            this.m_pnlProfile.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(14, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Profile:";
            // 
            // m_lblProfileRole
            // 
            this.m_lblProfileRole.AutoSize = true;
            this.m_lblProfileRole.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblProfileRole.Location = new System.Drawing.Point(14, 32);
            this.m_lblProfileRole.Name = "m_lblProfileRole";
            this.m_lblProfileRole.Size = new System.Drawing.Size(59, 13);
            this.m_lblProfileRole.TabIndex = 2;
            this.m_lblProfileRole.Text = "Profile role:";
            // 
            // m_cbGapRole
            // 
            this.m_cbGapRole.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbGapRole.FormattingEnabled = true;
            this.m_cbGapRole.Location = new System.Drawing.Point(84, 56);
            this.m_cbGapRole.Name = "m_cbGapRole";
            this.m_cbGapRole.Size = new System.Drawing.Size(246, 21);
            this.m_cbGapRole.TabIndex = 2;
            this.m_cbGapRole.SelectedIndexChanged += new System.EventHandler(this.m_cbGapRole_SelectedIndexChanged);
            // 
            // m_lblGapRole
            // 
            this.m_lblGapRole.AutoSize = true;
            this.m_lblGapRole.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblGapRole.Location = new System.Drawing.Point(14, 59);
            this.m_lblGapRole.Name = "m_lblGapRole";
            this.m_lblGapRole.Size = new System.Drawing.Size(52, 13);
            this.m_lblGapRole.TabIndex = 3;
            this.m_lblGapRole.Text = "GAP role:";
            // 
            // m_cbProfileRole
            // 
            this.m_cbProfileRole.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbProfileRole.FormattingEnabled = true;
            this.m_cbProfileRole.Location = new System.Drawing.Point(84, 29);
            this.m_cbProfileRole.Name = "m_cbProfileRole";
            this.m_cbProfileRole.Size = new System.Drawing.Size(246, 21);
            this.m_cbProfileRole.TabIndex = 1;
            this.m_cbProfileRole.SelectedIndexChanged += new System.EventHandler(this.m_cbProfileRole_SelectedIndexChanged);
            // 
            // m_pnlHciMode
            // 
            this.m_pnlHciMode.Controls.Add(this.tableLayoutPanel1);
            this.m_pnlHciMode.Location = new System.Drawing.Point(10, 313);
            this.m_pnlHciMode.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this.m_pnlHciMode.Name = "m_pnlHciMode";
            this.m_pnlHciMode.Size = new System.Drawing.Size(354, 86);
            this.m_pnlHciMode.TabIndex = 7;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 46.69811F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 53.30189F));
            this.tableLayoutPanel1.Controls.Add(this.m_lblFlowControlValue, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.m_cbBaudRate, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_StopBitValue, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_lblStopBit, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_lblParityValue, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_lblFlowControl, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.m_lblDataBitsValue, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_lblParity, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_lblDataBits, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_lblBaudRate, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(16, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(212, 82);
            this.tableLayoutPanel1.TabIndex = 13;
            // 
            // m_pnlHciHeader
            // 
            this.m_pnlHciHeader.Controls.Add(this.m_rbHci);
            this.m_pnlHciHeader.Controls.Add(this.label5);
            this.m_pnlHciHeader.Location = new System.Drawing.Point(6, 112);
            this.m_pnlHciHeader.Name = "m_pnlHciHeader";
            this.m_pnlHciHeader.Size = new System.Drawing.Size(451, 41);
            this.m_pnlHciHeader.TabIndex = 2;
            // 
            // m_rbHci
            // 
            this.m_rbHci.AutoSize = true;
            this.m_rbHci.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_rbHci.Location = new System.Drawing.Point(3, 3);
            this.m_rbHci.Name = "m_rbHci";
            this.m_rbHci.Size = new System.Drawing.Size(152, 20);
            this.m_rbHci.TabIndex = 18;
            this.m_rbHci.TabStop = true;
            this.m_rbHci.Text = "Host Controller Mode";
            this.m_rbHci.UseVisualStyleBackColor = true;
            this.m_rbHci.CheckedChanged += new System.EventHandler(this.m_rbModeControl_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(18, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(427, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "This mode allows communication with a host stack using a component embedded UART.";
            // 
            // m_pnlBroadcasterObserverHeader
            // 
            this.m_pnlBroadcasterObserverHeader.Controls.Add(this.label4);
            this.m_pnlBroadcasterObserverHeader.Controls.Add(this.m_rbBroadcasterObserver);
            this.m_pnlBroadcasterObserverHeader.Location = new System.Drawing.Point(7, 70);
            this.m_pnlBroadcasterObserverHeader.Name = "m_pnlBroadcasterObserverHeader";
            this.m_pnlBroadcasterObserverHeader.Size = new System.Drawing.Size(451, 41);
            this.m_pnlBroadcasterObserverHeader.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(18, 25);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(202, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "This mode does not support connections.";
            // 
            // m_rbBroadcasterObserver
            // 
            this.m_rbBroadcasterObserver.AutoSize = true;
            this.m_rbBroadcasterObserver.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_rbBroadcasterObserver.Location = new System.Drawing.Point(3, 3);
            this.m_rbBroadcasterObserver.Name = "m_rbBroadcasterObserver";
            this.m_rbBroadcasterObserver.Size = new System.Drawing.Size(160, 20);
            this.m_rbBroadcasterObserver.TabIndex = 0;
            this.m_rbBroadcasterObserver.TabStop = true;
            this.m_rbBroadcasterObserver.Text = "Broadcaster/Observer";
            this.m_rbBroadcasterObserver.UseVisualStyleBackColor = true;
            this.m_rbBroadcasterObserver.CheckedChanged += new System.EventHandler(this.m_rbModeControl_CheckedChanged);
            // 
            // m_pnlProfileHeader
            // 
            this.m_pnlProfileHeader.Controls.Add(this.label1);
            this.m_pnlProfileHeader.Controls.Add(this.m_rbProfileCollection);
            this.m_pnlProfileHeader.Location = new System.Drawing.Point(7, 28);
            this.m_pnlProfileHeader.Name = "m_pnlProfileHeader";
            this.m_pnlProfileHeader.Size = new System.Drawing.Size(451, 41);
            this.m_pnlProfileHeader.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(365, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "This mode allows to choose the target profile from a list of supported profiles.";
            // 
            // m_rbProfileCollection
            // 
            this.m_rbProfileCollection.AutoSize = true;
            this.m_rbProfileCollection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_rbProfileCollection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_rbProfileCollection.Location = new System.Drawing.Point(3, 3);
            this.m_rbProfileCollection.Name = "m_rbProfileCollection";
            this.m_rbProfileCollection.Size = new System.Drawing.Size(126, 20);
            this.m_rbProfileCollection.TabIndex = 0;
            this.m_rbProfileCollection.TabStop = true;
            this.m_rbProfileCollection.Text = "Profile Collection";
            this.m_rbProfileCollection.UseVisualStyleBackColor = true;
            this.m_rbProfileCollection.CheckedChanged += new System.EventHandler(this.m_rbModeControl_CheckedChanged);
            // 
            // m_pnlBroadcasterObserverMode
            // 
            this.m_pnlBroadcasterObserverMode.Controls.Add(this.label3);
            this.m_pnlBroadcasterObserverMode.Controls.Add(this.m_rbObserver);
            this.m_pnlBroadcasterObserverMode.Controls.Add(this.m_rbBroadcaster);
            this.m_pnlBroadcasterObserverMode.Location = new System.Drawing.Point(9, 409);
            this.m_pnlBroadcasterObserverMode.Name = "m_pnlBroadcasterObserverMode";
            this.m_pnlBroadcasterObserverMode.Size = new System.Drawing.Size(355, 71);
            this.m_pnlBroadcasterObserverMode.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(18, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "GAP role:";
            // 
            // m_rbObserver
            // 
            this.m_rbObserver.AutoSize = true;
            this.m_rbObserver.Location = new System.Drawing.Point(21, 47);
            this.m_rbObserver.Name = "m_rbObserver";
            this.m_rbObserver.Size = new System.Drawing.Size(68, 17);
            this.m_rbObserver.TabIndex = 1;
            this.m_rbObserver.Text = "Observer";
            this.m_rbObserver.UseVisualStyleBackColor = true;
            this.m_rbObserver.CheckedChanged += new System.EventHandler(this.m_rbBroadcasterObserverRole_CheckedChanged);
            // 
            // m_rbBroadcaster
            // 
            this.m_rbBroadcaster.AutoSize = true;
            this.m_rbBroadcaster.Checked = true;
            this.m_rbBroadcaster.Location = new System.Drawing.Point(21, 24);
            this.m_rbBroadcaster.Name = "m_rbBroadcaster";
            this.m_rbBroadcaster.Size = new System.Drawing.Size(82, 17);
            this.m_rbBroadcaster.TabIndex = 0;
            this.m_rbBroadcaster.TabStop = true;
            this.m_rbBroadcaster.Text = "Broadcaster";
            this.m_rbBroadcaster.UseVisualStyleBackColor = true;
            this.m_rbBroadcaster.CheckedChanged += new System.EventHandler(this.m_rbBroadcasterObserverRole_CheckedChanged);
            // 
            // m_pnlAdditionalSettings
            // 
            this.m_pnlAdditionalSettings.Controls.Add(this.m_chbUseDeepSleep);
            this.m_pnlAdditionalSettings.Location = new System.Drawing.Point(7, 271);
            this.m_pnlAdditionalSettings.Name = "m_pnlAdditionalSettings";
            this.m_pnlAdditionalSettings.Size = new System.Drawing.Size(451, 23);
            this.m_pnlAdditionalSettings.TabIndex = 4;
            // 
            // m_gbConfig
            // 
            this.m_gbConfig.Controls.Add(this.m_pnlProfile);
            this.m_gbConfig.Location = new System.Drawing.Point(7, 162);
            this.m_gbConfig.Name = "m_gbConfig";
            this.m_gbConfig.Size = new System.Drawing.Size(360, 105);
            this.m_gbConfig.TabIndex = 3;
            this.m_gbConfig.TabStop = false;
            this.m_gbConfig.Text = "Profile configuration";
            // 
            // CyGeneralTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_gbConfig);
            this.Controls.Add(this.m_pnlHciMode);
            this.Controls.Add(this.m_pnlBroadcasterObserverMode);
            this.Controls.Add(this.m_pnlHciHeader);
            this.Controls.Add(this.m_toolStrip);
            this.Controls.Add(this.m_pnlBroadcasterObserverHeader);
            this.Controls.Add(this.m_pnlAdditionalSettings);
            this.Controls.Add(this.m_pnlProfileHeader);
            this.Name = "CyGeneralTab";
            this.Size = new System.Drawing.Size(478, 483);
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.m_pnlProfile.ResumeLayout(false);
            this.m_pnlProfile.PerformLayout();
            this.m_pnlHciMode.ResumeLayout(false);
            this.m_pnlHciMode.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.m_pnlHciHeader.ResumeLayout(false);
            this.m_pnlHciHeader.PerformLayout();
            this.m_pnlBroadcasterObserverHeader.ResumeLayout(false);
            this.m_pnlBroadcasterObserverHeader.PerformLayout();
            this.m_pnlProfileHeader.ResumeLayout(false);
            this.m_pnlProfileHeader.PerformLayout();
            this.m_pnlBroadcasterObserverMode.ResumeLayout(false);
            this.m_pnlBroadcasterObserverMode.PerformLayout();
            this.m_pnlAdditionalSettings.ResumeLayout(false);
            this.m_pnlAdditionalSettings.PerformLayout();
            this.m_gbConfig.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox m_chbUseDeepSleep;
        private System.Windows.Forms.ComboBox m_cbBaudRate;
        private System.Windows.Forms.Label m_lblFlowControlValue;
        private System.Windows.Forms.Label m_lblBaudRate;
        private System.Windows.Forms.Label m_StopBitValue;
        private System.Windows.Forms.Label m_lblParityValue;
        private System.Windows.Forms.Label m_lblDataBitsValue;
        private System.Windows.Forms.Label m_lblDataBits;
        private System.Windows.Forms.Label m_lblFlowControl;
        private System.Windows.Forms.Label m_lblParity;
        private System.Windows.Forms.Label m_lblStopBit;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton tsbOpenConfig;
        private System.Windows.Forms.ToolStripButton tsbSaveConfig;
        private System.Windows.Forms.ComboBox m_cbProfile;
        private System.Windows.Forms.Panel m_pnlProfile;
        private System.Windows.Forms.Label m_lblProfileRole;
        private System.Windows.Forms.ComboBox m_cbGapRole;
        private System.Windows.Forms.Label m_lblGapRole;
        private System.Windows.Forms.ComboBox m_cbProfileRole;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel m_pnlProfileHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton m_rbProfileCollection;
        private System.Windows.Forms.Panel m_pnlHciHeader;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel m_pnlBroadcasterObserverHeader;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton m_rbBroadcasterObserver;
        private System.Windows.Forms.Panel m_pnlHciMode;
        private System.Windows.Forms.Panel m_pnlBroadcasterObserverMode;
        private System.Windows.Forms.RadioButton m_rbObserver;
        private System.Windows.Forms.RadioButton m_rbBroadcaster;
        private System.Windows.Forms.Panel m_pnlAdditionalSettings;
        private System.Windows.Forms.RadioButton m_rbHci;
        private System.Windows.Forms.GroupBox m_gbConfig;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
