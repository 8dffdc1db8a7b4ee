namespace CapSense_P4_v3_0.Tuner.Controls
{
    partial class CyTouchpadViewControl
    {
        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> Clean up any resources being used. </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> Required method for Designer support. </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyTouchpadViewControl));
            this.m_chart = new Steema.TeeChart.TChart();
            this.m_btnClear = new System.Windows.Forms.Button();
            this.m_gbHeatMapSettings = new System.Windows.Forms.GroupBox();
            this.m_numColorRangeMax = new System.Windows.Forms.NumericUpDown();
            this.m_numColorRangeMin = new System.Windows.Forms.NumericUpDown();
            this.m_lblColorRangeMax = new System.Windows.Forms.Label();
            this.m_lblColorRangeMin = new System.Windows.Forms.Label();
            this.m_lblColorRange = new System.Windows.Forms.Label();
            this.m_chbMulticolor = new System.Windows.Forms.CheckBox();
            this.m_chbShowHeatMap = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_dgvTouches = new System.Windows.Forms.DataGridView();
            this.m_colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCoordX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_colCoordY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_propGridSettings = new System.Windows.Forms.PropertyGrid();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_txtbTxCount = new System.Windows.Forms.TextBox();
            this.m_txtbRxCount = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_displaySettingGroup = new System.Windows.Forms.GroupBox();
            this.m_chbRotate = new System.Windows.Forms.CheckBox();
            this.m_chbFlipY = new System.Windows.Forms.CheckBox();
            this.m_chbFlipX = new System.Windows.Forms.CheckBox();
            this.m_txtbNumberOfSamples = new System.Windows.Forms.TextBox();
            this.numberOfSamples = new System.Windows.Forms.Label();
            this.m_cmbbValueType = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cmbbDataType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_cmbbDisplayMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_heatMapSeries = new Steema.TeeChart.Styles.ColorGrid();
            this.m_touchPointSeries = new Steema.TeeChart.Styles.Points();
            this.m_touchPoint = new Steema.TeeChart.Styles.Points();
            this.line1 = new Steema.TeeChart.Styles.Line();
            this.cyTouchpadDisplaySettingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cyTouchpadDisplaySettingsBindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.m_gbHeatMapSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numColorRangeMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numColorRangeMin)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvTouches)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.m_displaySettingGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cyTouchpadDisplaySettingsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cyTouchpadDisplaySettingsBindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_chart
            // 
            this.m_chart.Aspect.View3D = false;
            this.m_chart.Aspect.ZOffset = 0D;
            this.m_chart.Axes.Bottom.Automatic = false;
            this.m_chart.Axes.Bottom.AutomaticMaximum = false;
            this.m_chart.Axes.Bottom.AutomaticMinimum = false;
            this.m_chart.Axes.Bottom.Maximum = 10D;
            this.m_chart.Axes.Bottom.MaximumOffset = 1;
            this.m_chart.Axes.Bottom.Minimum = 0D;
            this.m_chart.Axes.Bottom.MinimumOffset = 1;
            this.m_chart.Axes.Left.Automatic = false;
            this.m_chart.Axes.Left.AutomaticMaximum = false;
            this.m_chart.Axes.Left.AutomaticMinimum = false;
            this.m_chart.Axes.Left.Labels.Align = Steema.TeeChart.AxisLabelAlign.Opposite;
            this.m_chart.Axes.Left.Labels.CustomSize = 50;
            this.m_chart.Axes.Left.Labels.Font.Shadow.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(181)))), ((int)(((byte)(181)))));
            this.m_chart.Axes.Left.Labels.Font.Shadow.Width = 50;
            this.m_chart.Axes.Left.Maximum = 10D;
            this.m_chart.Axes.Left.MaximumOffset = 1;
            this.m_chart.Axes.Left.Minimum = 0D;
            this.m_chart.Axes.Left.MinimumOffset = 1;
            this.m_chart.Axes.Right.Visible = false;
            this.m_chart.Axes.Top.Visible = false;
            this.m_chart.BackColor = System.Drawing.Color.Transparent;
            this.m_chart.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_chart.Header.Visible = false;
            this.m_chart.Legend.Visible = false;
            this.m_chart.Location = new System.Drawing.Point(0, 0);
            this.m_chart.Name = "m_chart";
            this.m_chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
            this.m_chart.Panel.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.m_chart.Panel.Brush.Visible = false;
            this.m_chart.Panning.Allow = Steema.TeeChart.ScrollModes.None;
            this.m_chart.Series.Add(this.m_heatMapSeries);
            this.m_chart.Series.Add(this.m_touchPointSeries);
            this.m_chart.Series.Add(this.m_touchPoint);
            this.m_chart.Series.Add(this.line1);
            this.m_chart.Size = new System.Drawing.Size(556, 692);
            this.m_chart.TabIndex = 0;
            this.m_chart.Zoom.Allow = false;
            this.m_chart.SizeChanged += new System.EventHandler(this.m_chart_SizeChanged);
            // 
            // m_btnClear
            // 
            this.m_btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnClear.Location = new System.Drawing.Point(243, 649);
            this.m_btnClear.Name = "m_btnClear";
            this.m_btnClear.Size = new System.Drawing.Size(76, 23);
            this.m_btnClear.TabIndex = 4;
            this.m_btnClear.Text = "Clear";
            this.m_btnClear.UseVisualStyleBackColor = true;
            this.m_btnClear.Click += new System.EventHandler(this.m_btnClear_Click);
            // 
            // m_gbHeatMapSettings
            // 
            this.m_gbHeatMapSettings.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.m_gbHeatMapSettings.Controls.Add(this.m_numColorRangeMax);
            this.m_gbHeatMapSettings.Controls.Add(this.m_numColorRangeMin);
            this.m_gbHeatMapSettings.Controls.Add(this.m_lblColorRangeMax);
            this.m_gbHeatMapSettings.Controls.Add(this.m_lblColorRangeMin);
            this.m_gbHeatMapSettings.Controls.Add(this.m_lblColorRange);
            this.m_gbHeatMapSettings.Controls.Add(this.m_chbMulticolor);
            this.m_gbHeatMapSettings.Controls.Add(this.m_chbShowHeatMap);
            this.m_gbHeatMapSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_gbHeatMapSettings.Location = new System.Drawing.Point(0, 212);
            this.m_gbHeatMapSettings.Name = "m_gbHeatMapSettings";
            this.m_gbHeatMapSettings.Size = new System.Drawing.Size(324, 122);
            this.m_gbHeatMapSettings.TabIndex = 2;
            this.m_gbHeatMapSettings.TabStop = false;
            this.m_gbHeatMapSettings.Text = "Heat map settings";
            // 
            // m_numColorRangeMax
            // 
            this.m_numColorRangeMax.Location = new System.Drawing.Point(145, 91);
            this.m_numColorRangeMax.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.m_numColorRangeMax.Name = "m_numColorRangeMax";
            this.m_numColorRangeMax.Size = new System.Drawing.Size(50, 20);
            this.m_numColorRangeMax.TabIndex = 11;
            this.m_numColorRangeMax.ValueChanged += new System.EventHandler(this.m_numColorRangeMax_ValueChanged);
            // 
            // m_numColorRangeMin
            // 
            this.m_numColorRangeMin.Location = new System.Drawing.Point(39, 91);
            this.m_numColorRangeMin.Name = "m_numColorRangeMin";
            this.m_numColorRangeMin.Size = new System.Drawing.Size(50, 20);
            this.m_numColorRangeMin.TabIndex = 10;
            this.m_numColorRangeMin.ValueChanged += new System.EventHandler(this.m_numColorRangeMin_ValueChanged);
            // 
            // m_lblColorRangeMax
            // 
            this.m_lblColorRangeMax.AutoSize = true;
            this.m_lblColorRangeMax.Location = new System.Drawing.Point(110, 94);
            this.m_lblColorRangeMax.Name = "m_lblColorRangeMax";
            this.m_lblColorRangeMax.Size = new System.Drawing.Size(30, 13);
            this.m_lblColorRangeMax.TabIndex = 4;
            this.m_lblColorRangeMax.Text = "Max:";
            // 
            // m_lblColorRangeMin
            // 
            this.m_lblColorRangeMin.AutoSize = true;
            this.m_lblColorRangeMin.Location = new System.Drawing.Point(7, 94);
            this.m_lblColorRangeMin.Name = "m_lblColorRangeMin";
            this.m_lblColorRangeMin.Size = new System.Drawing.Size(27, 13);
            this.m_lblColorRangeMin.TabIndex = 3;
            this.m_lblColorRangeMin.Text = "Min:";
            // 
            // m_lblColorRange
            // 
            this.m_lblColorRange.AutoSize = true;
            this.m_lblColorRange.Location = new System.Drawing.Point(7, 69);
            this.m_lblColorRange.Name = "m_lblColorRange";
            this.m_lblColorRange.Size = new System.Drawing.Size(64, 13);
            this.m_lblColorRange.TabIndex = 2;
            this.m_lblColorRange.Text = "Color range:";
            // 
            // m_chbMulticolor
            // 
            this.m_chbMulticolor.AutoSize = true;
            this.m_chbMulticolor.Location = new System.Drawing.Point(10, 44);
            this.m_chbMulticolor.Name = "m_chbMulticolor";
            this.m_chbMulticolor.Size = new System.Drawing.Size(71, 17);
            this.m_chbMulticolor.TabIndex = 9;
            this.m_chbMulticolor.Text = "Multicolor";
            this.m_chbMulticolor.UseVisualStyleBackColor = true;
            this.m_chbMulticolor.CheckedChanged += new System.EventHandler(this.m_chbMulticolor_CheckedChanged);
            // 
            // m_chbShowHeatMap
            // 
            this.m_chbShowHeatMap.AutoSize = true;
            this.m_chbShowHeatMap.Location = new System.Drawing.Point(10, 20);
            this.m_chbShowHeatMap.Name = "m_chbShowHeatMap";
            this.m_chbShowHeatMap.Size = new System.Drawing.Size(56, 17);
            this.m_chbShowHeatMap.TabIndex = 8;
            this.m_chbShowHeatMap.Text = "Visible";
            this.m_chbShowHeatMap.UseVisualStyleBackColor = true;
            this.m_chbShowHeatMap.CheckedChanged += new System.EventHandler(this.m_chbShowHeatMap_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.groupBox2.Controls.Add(this.m_dgvTouches);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(0, 334);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(324, 140);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Touch report";
            // 
            // m_dgvTouches
            // 
            this.m_dgvTouches.AllowUserToAddRows = false;
            this.m_dgvTouches.AllowUserToDeleteRows = false;
            this.m_dgvTouches.AllowUserToResizeColumns = false;
            this.m_dgvTouches.AllowUserToResizeRows = false;
            this.m_dgvTouches.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvTouches.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dgvTouches.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_colName,
            this.m_colCoordX,
            this.m_colCoordY});
            this.m_dgvTouches.Location = new System.Drawing.Point(9, 19);
            this.m_dgvTouches.Name = "m_dgvTouches";
            this.m_dgvTouches.ReadOnly = true;
            this.m_dgvTouches.RowHeadersVisible = false;
            this.m_dgvTouches.Size = new System.Drawing.Size(309, 111);
            this.m_dgvTouches.TabIndex = 0;
            this.m_dgvTouches.TabStop = false;
            // 
            // m_colName
            // 
            this.m_colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            this.m_colName.DefaultCellStyle = dataGridViewCellStyle1;
            this.m_colName.HeaderText = "";
            this.m_colName.Name = "m_colName";
            this.m_colName.ReadOnly = true;
            this.m_colName.Width = 19;
            // 
            // m_colCoordX
            // 
            this.m_colCoordX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colCoordX.HeaderText = "X";
            this.m_colCoordX.Name = "m_colCoordX";
            this.m_colCoordX.ReadOnly = true;
            // 
            // m_colCoordY
            // 
            this.m_colCoordY.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.m_colCoordY.HeaderText = "Y";
            this.m_colCoordY.Name = "m_colCoordY";
            this.m_colCoordY.ReadOnly = true;
            // 
            // m_propGridSettings
            // 
            this.m_propGridSettings.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.m_propGridSettings.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.m_propGridSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_propGridSettings.Location = new System.Drawing.Point(0, 0);
            this.m_propGridSettings.Name = "m_propGridSettings";
            this.m_propGridSettings.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.m_propGridSettings.Size = new System.Drawing.Size(324, 33);
            this.m_propGridSettings.TabIndex = 0;
            this.m_propGridSettings.ToolbarVisible = false;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_chart);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.m_btnClear);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel2.Controls.Add(this.m_gbHeatMapSettings);
            this.splitContainer1.Panel2.Controls.Add(this.m_displaySettingGroup);
            this.splitContainer1.Size = new System.Drawing.Size(885, 694);
            this.splitContainer1.SplitterDistance = 558;
            this.splitContainer1.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_txtbTxCount);
            this.groupBox1.Controls.Add(this.m_txtbRxCount);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(3, 479);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(321, 70);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Widget settings";
            // 
            // m_txtbTxCount
            // 
            this.m_txtbTxCount.Location = new System.Drawing.Point(66, 40);
            this.m_txtbTxCount.Name = "m_txtbTxCount";
            this.m_txtbTxCount.Size = new System.Drawing.Size(100, 20);
            this.m_txtbTxCount.TabIndex = 13;
            // 
            // m_txtbRxCount
            // 
            this.m_txtbRxCount.Location = new System.Drawing.Point(66, 19);
            this.m_txtbRxCount.Name = "m_txtbRxCount";
            this.m_txtbRxCount.Size = new System.Drawing.Size(100, 20);
            this.m_txtbRxCount.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 44);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(48, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Rt count";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(50, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Rx count";
            // 
            // m_displaySettingGroup
            // 
            this.m_displaySettingGroup.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.m_displaySettingGroup.Controls.Add(this.m_chbRotate);
            this.m_displaySettingGroup.Controls.Add(this.m_chbFlipY);
            this.m_displaySettingGroup.Controls.Add(this.m_chbFlipX);
            this.m_displaySettingGroup.Controls.Add(this.m_txtbNumberOfSamples);
            this.m_displaySettingGroup.Controls.Add(this.numberOfSamples);
            this.m_displaySettingGroup.Controls.Add(this.m_cmbbValueType);
            this.m_displaySettingGroup.Controls.Add(this.label3);
            this.m_displaySettingGroup.Controls.Add(this.m_cmbbDataType);
            this.m_displaySettingGroup.Controls.Add(this.label1);
            this.m_displaySettingGroup.Controls.Add(this.m_cmbbDisplayMode);
            this.m_displaySettingGroup.Controls.Add(this.label2);
            this.m_displaySettingGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_displaySettingGroup.Location = new System.Drawing.Point(0, 0);
            this.m_displaySettingGroup.Name = "m_displaySettingGroup";
            this.m_displaySettingGroup.Size = new System.Drawing.Size(324, 212);
            this.m_displaySettingGroup.TabIndex = 1;
            this.m_displaySettingGroup.TabStop = false;
            this.m_displaySettingGroup.Text = "Display settings";
            // 
            // m_chbRotate
            // 
            this.m_chbRotate.AutoSize = true;
            this.m_chbRotate.Location = new System.Drawing.Point(10, 188);
            this.m_chbRotate.Name = "m_chbRotate";
            this.m_chbRotate.Size = new System.Drawing.Size(58, 17);
            this.m_chbRotate.TabIndex = 7;
            this.m_chbRotate.Text = "Rotate";
            this.m_chbRotate.UseVisualStyleBackColor = true;
            this.m_chbRotate.CheckedChanged += new System.EventHandler(this.m_chbRotate_CheckedChanged);
            // 
            // m_chbFlipY
            // 
            this.m_chbFlipY.AutoSize = true;
            this.m_chbFlipY.Location = new System.Drawing.Point(10, 164);
            this.m_chbFlipY.Name = "m_chbFlipY";
            this.m_chbFlipY.Size = new System.Drawing.Size(73, 17);
            this.m_chbFlipY.TabIndex = 6;
            this.m_chbFlipY.Text = "Flip Y-axis";
            this.m_chbFlipY.UseVisualStyleBackColor = true;
            this.m_chbFlipY.CheckedChanged += new System.EventHandler(this.m_chbFlipY_CheckedChanged);
            // 
            // m_chbFlipX
            // 
            this.m_chbFlipX.AutoSize = true;
            this.m_chbFlipX.Location = new System.Drawing.Point(10, 140);
            this.m_chbFlipX.Name = "m_chbFlipX";
            this.m_chbFlipX.Size = new System.Drawing.Size(73, 17);
            this.m_chbFlipX.TabIndex = 5;
            this.m_chbFlipX.Text = "Flip X-axis";
            this.m_chbFlipX.UseVisualStyleBackColor = true;
            this.m_chbFlipX.CheckedChanged += new System.EventHandler(this.m_chbFlipX_CheckedChanged);
            // 
            // m_txtbNumberOfSamples
            // 
            this.m_txtbNumberOfSamples.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.cyTouchpadDisplaySettingsBindingSource, "NumberOfSamples", true));
            this.m_txtbNumberOfSamples.Location = new System.Drawing.Point(118, 105);
            this.m_txtbNumberOfSamples.Name = "m_txtbNumberOfSamples";
            this.m_txtbNumberOfSamples.Size = new System.Drawing.Size(121, 20);
            this.m_txtbNumberOfSamples.TabIndex = 4;
            this.m_txtbNumberOfSamples.TextChanged += new System.EventHandler(this.m_txtbNumberOfSamples_TextChanged);
            this.m_txtbNumberOfSamples.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_txtbNumberOfSamples_KeyPress);
            // 
            // numberOfSamples
            // 
            this.numberOfSamples.AutoSize = true;
            this.numberOfSamples.Location = new System.Drawing.Point(7, 108);
            this.numberOfSamples.Name = "numberOfSamples";
            this.numberOfSamples.Size = new System.Drawing.Size(97, 13);
            this.numberOfSamples.TabIndex = 8;
            this.numberOfSamples.Text = "Number of samples";
            // 
            // m_cmbbValueType
            // 
            this.m_cmbbValueType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbbValueType.FormattingEnabled = true;
            this.m_cmbbValueType.Location = new System.Drawing.Point(118, 74);
            this.m_cmbbValueType.Name = "m_cmbbValueType";
            this.m_cmbbValueType.Size = new System.Drawing.Size(121, 21);
            this.m_cmbbValueType.TabIndex = 3;
            this.m_cmbbValueType.SelectedIndexChanged += new System.EventHandler(this.m_cmbbValueType_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Value type";
            // 
            // m_cmbbDataType
            // 
            this.m_cmbbDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbbDataType.FormattingEnabled = true;
            this.m_cmbbDataType.Location = new System.Drawing.Point(118, 49);
            this.m_cmbbDataType.Name = "m_cmbbDataType";
            this.m_cmbbDataType.Size = new System.Drawing.Size(121, 21);
            this.m_cmbbDataType.TabIndex = 2;
            this.m_cmbbDataType.SelectedIndexChanged += new System.EventHandler(this.m_cmbbDataType_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Data type";
            // 
            // m_cmbbDisplayMode
            // 
            this.m_cmbbDisplayMode.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.cyTouchpadDisplaySettingsBindingSource, "DisplayMode", true));
            this.m_cmbbDisplayMode.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this.cyTouchpadDisplaySettingsBindingSource, "DisplayMode", true));
            this.m_cmbbDisplayMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbbDisplayMode.FormattingEnabled = true;
            this.m_cmbbDisplayMode.Location = new System.Drawing.Point(118, 24);
            this.m_cmbbDisplayMode.Name = "m_cmbbDisplayMode";
            this.m_cmbbDisplayMode.Size = new System.Drawing.Size(121, 21);
            this.m_cmbbDisplayMode.TabIndex = 1;
            this.m_cmbbDisplayMode.SelectedIndexChanged += new System.EventHandler(this.m_cmbbDisplayMode_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Display Mode";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(61, 4);
            // 
            // m_heatMapSeries
            // 
            this.m_heatMapSeries.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(102)))), ((int)(((byte)(163)))));
            this.m_heatMapSeries.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.m_heatMapSeries.ColorEach = false;
            this.m_heatMapSeries.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.m_heatMapSeries.Marks.ArrowLength = 0;
            this.m_heatMapSeries.Marks.Brush.Visible = false;
            this.m_heatMapSeries.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.m_heatMapSeries.Marks.Callout.ArrowHeadSize = 8;
            this.m_heatMapSeries.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.m_heatMapSeries.Marks.Callout.Distance = 0;
            this.m_heatMapSeries.Marks.Callout.Draw3D = false;
            this.m_heatMapSeries.Marks.Callout.Length = 0;
            this.m_heatMapSeries.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.m_heatMapSeries.Marks.Callout.Visible = false;
            this.m_heatMapSeries.Marks.Pen.Visible = false;
            this.m_heatMapSeries.Marks.Symbol.Pen.Visible = false;
            this.m_heatMapSeries.Marks.Symbol.Shadow.Visible = false;
            this.m_heatMapSeries.Marks.Visible = true;
            this.m_heatMapSeries.MidColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.m_heatMapSeries.NumXValues = 8;
            this.m_heatMapSeries.NumZValues = 8;
            this.m_heatMapSeries.PaletteMin = 0D;
            this.m_heatMapSeries.PaletteStep = 0D;
            this.m_heatMapSeries.PaletteStyle = Steema.TeeChart.Styles.PaletteStyles.Pale;
            this.m_heatMapSeries.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.m_heatMapSeries.TimesZOrder = 1;
            this.m_heatMapSeries.Title = "colorGrid1";
            this.m_heatMapSeries.UseColorRange = false;
            this.m_heatMapSeries.UsePalette = true;
            this.m_heatMapSeries.XStep = 1;
            this.m_heatMapSeries.XValues.DataMember = "X";
            this.m_heatMapSeries.YValues.DataMember = "Y";
            this.m_heatMapSeries.ZStep = 1;
            this.m_heatMapSeries.ZValues.DataMember = "Z";
            // 
            // m_touchPointSeries
            // 
            this.m_touchPointSeries.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_touchPointSeries.ColorEach = false;
            this.m_touchPointSeries.LinePen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(61)))), ((int)(((byte)(98)))));
            this.m_touchPointSeries.Marks.Brush.Visible = false;
            this.m_touchPointSeries.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.m_touchPointSeries.Marks.Callout.ArrowHeadSize = 8;
            this.m_touchPointSeries.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.m_touchPointSeries.Marks.Callout.Distance = 0;
            this.m_touchPointSeries.Marks.Callout.Draw3D = false;
            this.m_touchPointSeries.Marks.Callout.Length = 0;
            this.m_touchPointSeries.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.m_touchPointSeries.Marks.Callout.Visible = false;
            this.m_touchPointSeries.Marks.Font.Bold = true;
            this.m_touchPointSeries.Marks.Pen.Visible = false;
            this.m_touchPointSeries.Marks.Shadow.Visible = false;
            this.m_touchPointSeries.Marks.Symbol.Shadow.Visible = false;
            this.m_touchPointSeries.Marks.Visible = true;
            this.m_touchPointSeries.Pointer.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_touchPointSeries.Pointer.Brush.ForegroundColor = System.Drawing.Color.Empty;
            this.m_touchPointSeries.Pointer.Brush.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(102)))), ((int)(((byte)(163)))));
            this.m_touchPointSeries.Pointer.HorizSize = 7;
            this.m_touchPointSeries.Pointer.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(61)))), ((int)(((byte)(98)))));
            this.m_touchPointSeries.Pointer.Pen.Visible = false;
            this.m_touchPointSeries.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Circle;
            this.m_touchPointSeries.Pointer.VertSize = 7;
            this.m_touchPointSeries.Title = "points1";
            this.m_touchPointSeries.XValues.DataMember = "X";
            this.m_touchPointSeries.YValues.DataMember = "Y";
            // 
            // m_touchPoint
            // 
            this.m_touchPoint.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_touchPoint.ColorEach = false;
            this.m_touchPoint.LinePen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(61)))), ((int)(((byte)(98)))));
            this.m_touchPoint.Marks.Brush.Visible = false;
            this.m_touchPoint.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.m_touchPoint.Marks.Callout.ArrowHeadSize = 8;
            this.m_touchPoint.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.m_touchPoint.Marks.Callout.Distance = 0;
            this.m_touchPoint.Marks.Callout.Draw3D = false;
            this.m_touchPoint.Marks.Callout.Length = 0;
            this.m_touchPoint.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.m_touchPoint.Marks.Callout.Visible = false;
            this.m_touchPoint.Marks.Font.Bold = true;
            this.m_touchPoint.Marks.Pen.Visible = false;
            this.m_touchPoint.Marks.Shadow.Visible = false;
            this.m_touchPoint.Marks.Symbol.Shadow.Visible = false;
            this.m_touchPoint.Marks.Visible = true;
            this.m_touchPoint.Pointer.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.m_touchPoint.Pointer.Brush.ForegroundColor = System.Drawing.Color.Empty;
            this.m_touchPoint.Pointer.Brush.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(102)))), ((int)(((byte)(163)))));
            this.m_touchPoint.Pointer.HorizSize = 7;
            this.m_touchPoint.Pointer.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(61)))), ((int)(((byte)(98)))));
            this.m_touchPoint.Pointer.Pen.Visible = false;
            this.m_touchPoint.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Circle;
            this.m_touchPoint.Pointer.VertSize = 7;
            this.m_touchPoint.Title = "point";
            this.m_touchPoint.XValues.DataMember = "X";
            this.m_touchPoint.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.m_touchPoint.YValues.DataMember = "Y";
            // 
            // line1
            // 
            this.line1.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(102)))), ((int)(((byte)(163)))));
            this.line1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(102)))), ((int)(((byte)(163)))));
            this.line1.ColorEach = false;
            this.line1.LinePen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(61)))), ((int)(((byte)(98)))));
            this.line1.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.line1.Marks.Callout.ArrowHeadSize = 8;
            this.line1.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.line1.Marks.Callout.Distance = 0;
            this.line1.Marks.Callout.Draw3D = false;
            this.line1.Marks.Callout.Length = 10;
            this.line1.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.line1.Marks.Callout.Visible = false;
            this.line1.Pointer.Brush.Gradient.Transparency = 100;
            this.line1.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.line1.Title = "line1";
            this.line1.XValues.DataMember = "X";
            this.line1.YValues.DataMember = "Y";
            // 
            // cyTouchpadDisplaySettingsBindingSource
            // 
            this.cyTouchpadDisplaySettingsBindingSource.DataSource = typeof(CapSense_P4_v3_0.Tuner.Preferences.CyTouchpadDisplaySettings);
            // 
            // cyTouchpadDisplaySettingsBindingSource1
            // 
            this.cyTouchpadDisplaySettingsBindingSource1.DataSource = typeof(CapSense_P4_v3_0.Tuner.Preferences.CyTouchpadDisplaySettings);
            // 
            // CyTouchpadViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "CyTouchpadViewControl";
            this.Size = new System.Drawing.Size(885, 694);
            this.m_gbHeatMapSettings.ResumeLayout(false);
            this.m_gbHeatMapSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numColorRangeMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numColorRangeMin)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvTouches)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.m_displaySettingGroup.ResumeLayout(false);
            this.m_displaySettingGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cyTouchpadDisplaySettingsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cyTouchpadDisplaySettingsBindingSource1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Steema.TeeChart.TChart m_chart;
        private Steema.TeeChart.Styles.ColorGrid m_heatMapSeries;
        private Steema.TeeChart.Styles.Points m_touchPointSeries;
        private System.Windows.Forms.PropertyGrid m_propGridSettings;
        private Steema.TeeChart.Styles.Line line1;
        private System.Windows.Forms.Button m_btnClear;
        private System.Windows.Forms.DataGridView m_dgvTouches;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colCoordX;
        private System.Windows.Forms.DataGridViewTextBoxColumn m_colCoordY;
        private System.Windows.Forms.GroupBox m_gbHeatMapSettings;
        private System.Windows.Forms.NumericUpDown m_numColorRangeMax;
        private System.Windows.Forms.NumericUpDown m_numColorRangeMin;
        private System.Windows.Forms.Label m_lblColorRangeMax;
        private System.Windows.Forms.Label m_lblColorRangeMin;
        private System.Windows.Forms.Label m_lblColorRange;
        private System.Windows.Forms.CheckBox m_chbMulticolor;
        private System.Windows.Forms.CheckBox m_chbShowHeatMap;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Steema.TeeChart.Styles.Points m_touchPoint;
        private System.Windows.Forms.BindingSource cyTouchpadDisplaySettingsBindingSource;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.GroupBox m_displaySettingGroup;
        private System.Windows.Forms.CheckBox m_chbRotate;
        private System.Windows.Forms.CheckBox m_chbFlipY;
        private System.Windows.Forms.CheckBox m_chbFlipX;
        private System.Windows.Forms.TextBox m_txtbNumberOfSamples;
        private System.Windows.Forms.Label numberOfSamples;
        private System.Windows.Forms.ComboBox m_cmbbValueType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox m_cmbbDataType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_cmbbDisplayMode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox m_txtbTxCount;
        private System.Windows.Forms.TextBox m_txtbRxCount;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.BindingSource cyTouchpadDisplaySettingsBindingSource1;
    }
}
