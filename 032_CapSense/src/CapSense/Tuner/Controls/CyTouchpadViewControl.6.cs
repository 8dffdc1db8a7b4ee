using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Tuner.Controls
{
    public partial class CyTouchpadViewControl : UserControl
    {

        #region private methods

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyTouchpadViewControl));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.m_gbHeatMapSettings = new System.Windows.Forms.GroupBox();
			this.m_lblTouchPosition = new System.Windows.Forms.Label();
			this.m_cmbbTouchPositionDisplaying = new System.Windows.Forms.ComboBox();
			this.m_numColorRangeMax = new System.Windows.Forms.NumericUpDown();
			this.m_numColorRangeMin = new System.Windows.Forms.NumericUpDown();
			this.m_lblColorRangeMax = new System.Windows.Forms.Label();
			this.m_lblColorRangeMin = new System.Windows.Forms.Label();
			this.m_lblColorRange = new System.Windows.Forms.Label();
			this.m_chbMulticolor = new System.Windows.Forms.CheckBox();
			this.m_chbShowHeatMapSignal = new System.Windows.Forms.CheckBox();
			this.m_gbTouchReport = new System.Windows.Forms.GroupBox();
			this.m_csxTouches = new System.Windows.Forms.Label();
			this.m_csdTouch = new System.Windows.Forms.Label();
			this.m_dgvCsdTouches = new System.Windows.Forms.DataGridView();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_dgvCsxTouches = new System.Windows.Forms.DataGridView();
			this.m_colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_colCoordX = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_colCoordY = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_colCoordZ = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_propGridSettings = new System.Windows.Forms.PropertyGrid();
			this.m_splitContainerMain = new System.Windows.Forms.SplitContainer();
			this.m_splitContainerLeft = new System.Windows.Forms.SplitContainer();
			this.m_chart = new Steema.TeeChart.TChart();
			this.m_heatMapSeries = new Steema.TeeChart.Styles.ColorGrid();
			this.m_touchPointSeries = new Steema.TeeChart.Styles.Points();
			this.m_touchPoint = new Steema.TeeChart.Styles.Points();
			this.m_toolStrip = new System.Windows.Forms.ToolStrip();
			this.m_btnZoomIn = new System.Windows.Forms.ToolStripButton();
			this.m_btnZoomOut = new System.Windows.Forms.ToolStripButton();
			this.m_gpWidgetSelection = new System.Windows.Forms.GroupBox();
			this.m_chbFlipXYCSX = new System.Windows.Forms.CheckBox();
			this.m_chbFlipYCSX = new System.Windows.Forms.CheckBox();
			this.m_chbFlipXCSX = new System.Windows.Forms.CheckBox();
			this.m_chbFlipXYCSD = new System.Windows.Forms.CheckBox();
			this.m_chbFlipYCSD = new System.Windows.Forms.CheckBox();
			this.m_chbFlipXCSD = new System.Windows.Forms.CheckBox();
			this.m_cmbbxCsxWidgets = new System.Windows.Forms.ComboBox();
			this.m_cmbbxCsdWidgets = new System.Windows.Forms.ComboBox();
			this.m_lblCSX = new System.Windows.Forms.Label();
			this.m_lblCSD = new System.Windows.Forms.Label();
			this.m_gbDisplaySetting = new System.Windows.Forms.GroupBox();
			this.m_txtbNumberOfSamples = new System.Windows.Forms.TextBox();
			this.numberOfSamples = new System.Windows.Forms.Label();
			this.m_cmbbValueType = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_cmbbDataType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_cmbbDisplayMode = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.m_widgetSettingsGrpb = new System.Windows.Forms.GroupBox();
			this.m_txtbTxCount = new System.Windows.Forms.TextBox();
			this.m_txtbRxCount = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.m_gbForButton = new System.Windows.Forms.GroupBox();
			this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.m_gbHeatMapSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numColorRangeMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numColorRangeMin)).BeginInit();
			this.m_gbTouchReport.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dgvCsdTouches)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_dgvCsxTouches)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_splitContainerMain)).BeginInit();
			this.m_splitContainerMain.Panel1.SuspendLayout();
			this.m_splitContainerMain.Panel2.SuspendLayout();
			this.m_splitContainerMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeft)).BeginInit();
			this.m_splitContainerLeft.Panel1.SuspendLayout();
			this.m_splitContainerLeft.SuspendLayout();
			this.m_toolStrip.SuspendLayout();
			this.m_gpWidgetSelection.SuspendLayout();
			this.m_gbDisplaySetting.SuspendLayout();
			this.m_widgetSettingsGrpb.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// m_gbHeatMapSettings
			// 
			this.m_gbHeatMapSettings.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.m_gbHeatMapSettings.Controls.Add(this.m_lblTouchPosition);
			this.m_gbHeatMapSettings.Controls.Add(this.m_cmbbTouchPositionDisplaying);
			this.m_gbHeatMapSettings.Controls.Add(this.m_numColorRangeMax);
			this.m_gbHeatMapSettings.Controls.Add(this.m_numColorRangeMin);
			this.m_gbHeatMapSettings.Controls.Add(this.m_lblColorRangeMax);
			this.m_gbHeatMapSettings.Controls.Add(this.m_lblColorRangeMin);
			this.m_gbHeatMapSettings.Controls.Add(this.m_lblColorRange);
			this.m_gbHeatMapSettings.Controls.Add(this.m_chbMulticolor);
			this.m_gbHeatMapSettings.Location = new System.Drawing.Point(5, 269);
			this.m_gbHeatMapSettings.Name = "m_gbHeatMapSettings";
			this.m_gbHeatMapSettings.Size = new System.Drawing.Size(321, 131);
			this.m_gbHeatMapSettings.TabIndex = 2;
			this.m_gbHeatMapSettings.TabStop = false;
			// 
			// m_lblTouchPosition
			// 
			this.m_lblTouchPosition.AutoSize = true;
			this.m_lblTouchPosition.Location = new System.Drawing.Point(7, 21);
			this.m_lblTouchPosition.Name = "m_lblTouchPosition";
			this.m_lblTouchPosition.Size = new System.Drawing.Size(113, 13);
			this.m_lblTouchPosition.TabIndex = 13;
			this.m_lblTouchPosition.Text = "Display touch position:";
			// 
			// m_cmbbTouchPositionDisplaying
			// 
			this.m_cmbbTouchPositionDisplaying.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cmbbTouchPositionDisplaying.FormattingEnabled = true;
			this.m_cmbbTouchPositionDisplaying.Location = new System.Drawing.Point(131, 18);
			this.m_cmbbTouchPositionDisplaying.MaxLength = 5;
			this.m_cmbbTouchPositionDisplaying.Name = "m_cmbbTouchPositionDisplaying";
			this.m_cmbbTouchPositionDisplaying.Size = new System.Drawing.Size(171, 21);
			this.m_cmbbTouchPositionDisplaying.TabIndex = 10;
			this.m_cmbbTouchPositionDisplaying.SelectedIndexChanged += new System.EventHandler(this.m_cmbbTouchPositionDisplaying_SelectedIndexChanged);
			// 
			// m_numColorRangeMax
			// 
			this.m_numColorRangeMax.Location = new System.Drawing.Point(160, 89);
			this.m_numColorRangeMax.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.m_numColorRangeMax.Name = "m_numColorRangeMax";
			this.m_numColorRangeMax.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_numColorRangeMax.Size = new System.Drawing.Size(57, 20);
			this.m_numColorRangeMax.TabIndex = 13;
			this.m_numColorRangeMax.ValueChanged += new System.EventHandler(this.m_numColorRangeMax_ValueChanged);
			// 
			// m_numColorRangeMin
			// 
			this.m_numColorRangeMin.Location = new System.Drawing.Point(40, 89);
			this.m_numColorRangeMin.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.m_numColorRangeMin.Name = "m_numColorRangeMin";
			this.m_numColorRangeMin.Size = new System.Drawing.Size(57, 20);
			this.m_numColorRangeMin.TabIndex = 12;
			this.m_numColorRangeMin.ValueChanged += new System.EventHandler(this.m_numColorRangeMin_ValueChanged);
			// 
			// m_lblColorRangeMax
			// 
			this.m_lblColorRangeMax.AutoSize = true;
			this.m_lblColorRangeMax.Location = new System.Drawing.Point(123, 92);
			this.m_lblColorRangeMax.Name = "m_lblColorRangeMax";
			this.m_lblColorRangeMax.Size = new System.Drawing.Size(30, 13);
			this.m_lblColorRangeMax.TabIndex = 4;
			this.m_lblColorRangeMax.Text = "Max:";
			// 
			// m_lblColorRangeMin
			// 
			this.m_lblColorRangeMin.AutoSize = true;
			this.m_lblColorRangeMin.Location = new System.Drawing.Point(7, 92);
			this.m_lblColorRangeMin.Name = "m_lblColorRangeMin";
			this.m_lblColorRangeMin.Size = new System.Drawing.Size(27, 13);
			this.m_lblColorRangeMin.TabIndex = 3;
			this.m_lblColorRangeMin.Text = "Min:";
			// 
			// m_lblColorRange
			// 
			this.m_lblColorRange.AutoSize = true;
			this.m_lblColorRange.Location = new System.Drawing.Point(7, 68);
			this.m_lblColorRange.Name = "m_lblColorRange";
			this.m_lblColorRange.Size = new System.Drawing.Size(64, 13);
			this.m_lblColorRange.TabIndex = 2;
			this.m_lblColorRange.Text = "Color range:";
			// 
			// m_chbMulticolor
			// 
			this.m_chbMulticolor.AutoSize = true;
			this.m_chbMulticolor.Location = new System.Drawing.Point(11, 43);
			this.m_chbMulticolor.Name = "m_chbMulticolor";
			this.m_chbMulticolor.Size = new System.Drawing.Size(71, 17);
			this.m_chbMulticolor.TabIndex = 11;
			this.m_chbMulticolor.Text = "Multicolor";
			this.m_chbMulticolor.UseVisualStyleBackColor = true;
			this.m_chbMulticolor.CheckedChanged += new System.EventHandler(this.m_chbMulticolor_CheckedChanged);
			// 
			// m_chbShowHeatMapSignal
			// 
			this.m_chbShowHeatMapSignal.AutoSize = true;
			this.m_chbShowHeatMapSignal.Location = new System.Drawing.Point(16, 268);
			this.m_chbShowHeatMapSignal.Name = "m_chbShowHeatMapSignal";
			this.m_chbShowHeatMapSignal.Size = new System.Drawing.Size(83, 17);
			this.m_chbShowHeatMapSignal.TabIndex = 2;
			this.m_chbShowHeatMapSignal.Text = "Show signal";
			this.m_chbShowHeatMapSignal.UseVisualStyleBackColor = true;
			this.m_chbShowHeatMapSignal.CheckedChanged += new System.EventHandler(this.m_chbShowHeatMap_CheckedChanged);
			// 
			// m_gbTouchReport
			// 
			this.m_gbTouchReport.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.m_gbTouchReport.Controls.Add(this.m_csxTouches);
			this.m_gbTouchReport.Controls.Add(this.m_csdTouch);
			this.m_gbTouchReport.Controls.Add(this.m_dgvCsdTouches);
			this.m_gbTouchReport.Controls.Add(this.m_dgvCsxTouches);
			this.m_gbTouchReport.Location = new System.Drawing.Point(5, 406);
			this.m_gbTouchReport.Name = "m_gbTouchReport";
			this.m_gbTouchReport.Size = new System.Drawing.Size(321, 218);
			this.m_gbTouchReport.TabIndex = 1;
			this.m_gbTouchReport.TabStop = false;
			this.m_gbTouchReport.Text = "Touch report";
			// 
			// m_csxTouches
			// 
			this.m_csxTouches.AutoSize = true;
			this.m_csxTouches.Location = new System.Drawing.Point(9, 94);
			this.m_csxTouches.Name = "m_csxTouches";
			this.m_csxTouches.Size = new System.Drawing.Size(69, 13);
			this.m_csxTouches.TabIndex = 3;
			this.m_csxTouches.Text = "CSX touches";
			// 
			// m_csdTouch
			// 
			this.m_csdTouch.AutoSize = true;
			this.m_csdTouch.Location = new System.Drawing.Point(9, 21);
			this.m_csdTouch.Name = "m_csdTouch";
			this.m_csdTouch.Size = new System.Drawing.Size(70, 13);
			this.m_csdTouch.TabIndex = 2;
			this.m_csdTouch.Text = "CSD touches";
			// 
			// m_dgvCsdTouches
			// 
			this.m_dgvCsdTouches.AllowUserToAddRows = false;
			this.m_dgvCsdTouches.AllowUserToDeleteRows = false;
			this.m_dgvCsdTouches.AllowUserToResizeColumns = false;
			this.m_dgvCsdTouches.AllowUserToResizeRows = false;
			this.m_dgvCsdTouches.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right));
			this.m_dgvCsdTouches.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.m_dgvCsdTouches.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3});
			this.m_dgvCsdTouches.Location = new System.Drawing.Point(10, 40);
			this.m_dgvCsdTouches.Name = "m_dgvCsdTouches";
			this.m_dgvCsdTouches.ReadOnly = true;
			this.m_dgvCsdTouches.RowHeadersVisible = false;
			this.m_dgvCsdTouches.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.m_dgvCsdTouches.Size = new System.Drawing.Size(306, 44);
			this.m_dgvCsdTouches.TabIndex = 1;
			this.m_dgvCsdTouches.TabStop = false;
			this.m_dgvCsdTouches.SelectionChanged += new System.EventHandler(this.m_dgvCsdTouches_SelectionChanged);
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
			this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewTextBoxColumn1.HeaderText = "Touch #";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn2.HeaderText = "X";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn3.HeaderText = "Y";
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			this.dataGridViewTextBoxColumn3.ReadOnly = true;
			// 
			// m_dgvCsxTouches
			// 
			this.m_dgvCsxTouches.AllowUserToAddRows = false;
			this.m_dgvCsxTouches.AllowUserToDeleteRows = false;
			this.m_dgvCsxTouches.AllowUserToResizeColumns = false;
			this.m_dgvCsxTouches.AllowUserToResizeRows = false;
			this.m_dgvCsxTouches.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right));
			this.m_dgvCsxTouches.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.m_dgvCsxTouches.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_colName,
            this.m_colCoordX,
            this.m_colCoordY,
            this.m_colCoordZ});
			this.m_dgvCsxTouches.Location = new System.Drawing.Point(9, 113);
			this.m_dgvCsxTouches.MultiSelect = false;
			this.m_dgvCsxTouches.Name = "m_dgvCsxTouches";
			this.m_dgvCsxTouches.ReadOnly = true;
			this.m_dgvCsxTouches.RowHeadersVisible = false;
			this.m_dgvCsxTouches.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.m_dgvCsxTouches.Size = new System.Drawing.Size(306, 88);
			this.m_dgvCsxTouches.TabIndex = 0;
			this.m_dgvCsxTouches.TabStop = false;
			this.m_dgvCsxTouches.SelectionChanged += new System.EventHandler(this.m_dgvCsxTouches_SelectionChanged);
			// 
			// m_colName
			// 
			this.m_colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.AliceBlue;
			this.m_colName.DefaultCellStyle = dataGridViewCellStyle2;
			this.m_colName.HeaderText = "Touch #";
			this.m_colName.Name = "m_colName";
			this.m_colName.ReadOnly = true;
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
			// m_colCoordZ
			// 
			this.m_colCoordZ.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.m_colCoordZ.HeaderText = "Z";
			this.m_colCoordZ.Name = "m_colCoordZ";
			this.m_colCoordZ.ReadOnly = true;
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
			// m_splitContainerMain
			// 
			this.m_splitContainerMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.m_splitContainerMain.Location = new System.Drawing.Point(0, 0);
			this.m_splitContainerMain.Name = "m_splitContainerMain";
			// 
			// m_splitContainerMain.Panel1
			// 
			this.m_splitContainerMain.Panel1.AutoScroll = true;
			this.m_splitContainerMain.Panel1.Controls.Add(this.m_splitContainerLeft);
			// 
			// m_splitContainerMain.Panel2
			// 
			this.m_splitContainerMain.Panel2.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.m_splitContainerMain.Panel2.AutoScroll = true;
			this.m_splitContainerMain.Panel2.Controls.Add(this.m_gpWidgetSelection);
			this.m_splitContainerMain.Panel2.Controls.Add(this.m_gbTouchReport);
			this.m_splitContainerMain.Panel2.Controls.Add(this.m_chbShowHeatMapSignal);
			this.m_splitContainerMain.Panel2.Controls.Add(this.m_gbHeatMapSettings);
			this.m_splitContainerMain.Panel2.Controls.Add(this.m_gbDisplaySetting);
			this.m_splitContainerMain.Size = new System.Drawing.Size(909, 768);
			this.m_splitContainerMain.SplitterDistance = 553;
			this.m_splitContainerMain.TabIndex = 2;
			// 
			// m_splitContainerLeft
			// 
			this.m_splitContainerLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_splitContainerLeft.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.m_splitContainerLeft.Location = new System.Drawing.Point(0, 0);
			this.m_splitContainerLeft.Name = "m_splitContainerLeft";
			this.m_splitContainerLeft.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// m_splitContainerLeft.Panel1
			// 
			this.m_splitContainerLeft.Panel1.AutoScroll = true;
			this.m_splitContainerLeft.Panel1.Controls.Add(this.m_chart);
			this.m_splitContainerLeft.Panel1.Controls.Add(this.m_toolStrip);
			this.m_splitContainerLeft.Size = new System.Drawing.Size(551, 766);
			this.m_splitContainerLeft.SplitterDistance = 568;
			this.m_splitContainerLeft.TabIndex = 2;
			// 
			// m_chart
			// 
			this.m_chart.Aspect.View3D = false;
			this.m_chart.Aspect.ZOffset = 0D;
			this.m_chart.Aspect.Zoom = 79;
			this.m_chart.Aspect.ZoomFloat = 79D;
			this.m_chart.Axes.Bottom.Automatic = false;
			this.m_chart.Axes.Bottom.AutomaticMaximum = false;
			this.m_chart.Axes.Bottom.AutomaticMinimum = false;
			this.m_chart.Axes.Bottom.Maximum = 10D;
			this.m_chart.Axes.Bottom.MaximumOffset = ((int)(1));
			this.m_chart.Axes.Bottom.Minimum = 0D;
			this.m_chart.Axes.Bottom.MinimumOffset = ((int)(1));
			this.m_chart.Axes.Bottom.MinorTicks.Visible = false;
			this.m_chart.Axes.Bottom.Ticks.Visible = false;
			this.m_chart.Axes.Left.Automatic = false;
			this.m_chart.Axes.Left.AutomaticMaximum = false;
			this.m_chart.Axes.Left.AutomaticMinimum = false;
			this.m_chart.Axes.Left.Grid.Style = System.Drawing.Drawing2D.DashStyle.Solid;
			this.m_chart.Axes.Left.Labels.Align = Steema.TeeChart.AxisLabelAlign.Opposite;
			this.m_chart.Axes.Left.Labels.CustomSize = 50;
			this.m_chart.Axes.Left.Labels.Font.Shadow.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(181)))), ((int)(((byte)(181)))));
			this.m_chart.Axes.Left.Labels.Font.Shadow.Width = 50;
			this.m_chart.Axes.Left.Maximum = 9D;
			this.m_chart.Axes.Left.MaximumOffset = ((int)(1));
			this.m_chart.Axes.Left.Minimum = 0D;
			this.m_chart.Axes.Left.MinimumOffset = ((int)(1));
			this.m_chart.Axes.Left.MinorTicks.Visible = false;
			this.m_chart.Axes.Left.Ticks.Visible = false;
			this.m_chart.Axes.Right.Visible = false;
			this.m_chart.Axes.Top.Visible = false;
			this.m_chart.BackColor = System.Drawing.Color.Transparent;
			this.m_chart.Cursor = System.Windows.Forms.Cursors.Default;
			this.m_chart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_chart.Header.Visible = false;
			this.m_chart.Legend.DividingLines.Width = 5;
			this.m_chart.Legend.Pen.Width = 0;
			this.m_chart.Legend.Visible = false;
			this.m_chart.Location = new System.Drawing.Point(0, 25);
			this.m_chart.Name = "m_chart";
			this.m_chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
			this.m_chart.Panel.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.m_chart.Panel.Brush.Gradient.Visible = false;
			this.m_chart.Panel.Brush.Solid = false;
			this.m_chart.Panel.Brush.Visible = false;
			this.m_chart.Panning.Allow = Steema.TeeChart.ScrollModes.None;
			this.m_chart.Series.Add(this.m_heatMapSeries);
			this.m_chart.Series.Add(this.m_touchPointSeries);
			this.m_chart.Series.Add(this.m_touchPoint);
			this.m_chart.Size = new System.Drawing.Size(551, 543);
			this.m_chart.TabIndex = 0;
			this.m_chart.Zoom.Allow = false;
			this.m_chart.SizeChanged += new System.EventHandler(this.m_chart_SizeChanged);
			// 
			// m_heatMapSeries
			// 
			this.m_heatMapSeries.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(102)))), ((int)(((byte)(163)))));
			this.m_heatMapSeries.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			this.m_heatMapSeries.ColorEach = false;
			this.m_heatMapSeries.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
			this.m_heatMapSeries.Marks.ArrowLength = 0;
			this.m_heatMapSeries.Marks.Brush.Gradient.Direction = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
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
			this.m_heatMapSeries.Marks.Shadow.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(119)))), ((int)(((byte)(119)))));
			this.m_heatMapSeries.Marks.Shadow.Visible = false;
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
			// m_toolStrip
			// 
			this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnZoomIn,
            this.m_btnZoomOut});
			this.m_toolStrip.Location = new System.Drawing.Point(0, 0);
			this.m_toolStrip.Name = "m_toolStrip";
			this.m_toolStrip.Size = new System.Drawing.Size(551, 25);
			this.m_toolStrip.TabIndex = 1;
			// 
			// m_btnZoomIn
			// 
			this.m_btnZoomIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.m_btnZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("m_btnZoomIn.Image")));
			this.m_btnZoomIn.Name = "m_btnZoomIn";
			this.m_btnZoomIn.Size = new System.Drawing.Size(23, 22);
			this.m_btnZoomIn.Click += new System.EventHandler(this.m_btnZoomIn_Click);
			// 
			// m_btnZoomOut
			// 
			this.m_btnZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("m_btnZoomOut.Image")));
			this.m_btnZoomOut.Name = "m_btnZoomOut";
			this.m_btnZoomOut.Size = new System.Drawing.Size(23, 22);
			this.m_btnZoomOut.Click += new System.EventHandler(this.m_btnZoomOut_Click);
			// 
			// m_gpWidgetSelection
			// 
			this.m_gpWidgetSelection.Controls.Add(this.m_chbFlipXYCSX);
			this.m_gpWidgetSelection.Controls.Add(this.m_chbFlipYCSX);
			this.m_gpWidgetSelection.Controls.Add(this.m_chbFlipXCSX);
			this.m_gpWidgetSelection.Controls.Add(this.m_chbFlipXYCSD);
			this.m_gpWidgetSelection.Controls.Add(this.m_chbFlipYCSD);
			this.m_gpWidgetSelection.Controls.Add(this.m_chbFlipXCSD);
			this.m_gpWidgetSelection.Controls.Add(this.m_cmbbxCsxWidgets);
			this.m_gpWidgetSelection.Controls.Add(this.m_cmbbxCsdWidgets);
			this.m_gpWidgetSelection.Controls.Add(this.m_lblCSX);
			this.m_gpWidgetSelection.Controls.Add(this.m_lblCSD);
			this.m_gpWidgetSelection.Location = new System.Drawing.Point(5, 3);
			this.m_gpWidgetSelection.Name = "m_gpWidgetSelection";
			this.m_gpWidgetSelection.Size = new System.Drawing.Size(321, 116);
			this.m_gpWidgetSelection.TabIndex = 1;
			this.m_gpWidgetSelection.TabStop = false;
			this.m_gpWidgetSelection.Text = "Widget selection";
			// 
			// m_chbFlipXYCSX
			// 
			this.m_chbFlipXYCSX.AutoSize = true;
			this.m_chbFlipXYCSX.Location = new System.Drawing.Point(165, 89);
			this.m_chbFlipXYCSX.Name = "m_chbFlipXYCSX";
			this.m_chbFlipXYCSX.Size = new System.Drawing.Size(95, 17);
			this.m_chbFlipXYCSX.TabIndex = 9;
			this.m_chbFlipXYCSX.Text = "Swap XY-axes";
			this.m_chbFlipXYCSX.UseVisualStyleBackColor = true;
			this.m_chbFlipXYCSX.CheckedChanged += new System.EventHandler(this.m_chbFlipXYCSX_CheckedChanged);
			// 
			// m_chbFlipYCSX
			// 
			this.m_chbFlipYCSX.AutoSize = true;
			this.m_chbFlipYCSX.Location = new System.Drawing.Point(165, 68);
			this.m_chbFlipYCSX.Name = "m_chbFlipYCSX";
			this.m_chbFlipYCSX.Size = new System.Drawing.Size(73, 17);
			this.m_chbFlipYCSX.TabIndex = 8;
			this.m_chbFlipYCSX.Text = "Flip Y-axis";
			this.m_chbFlipYCSX.UseVisualStyleBackColor = true;
			this.m_chbFlipYCSX.CheckedChanged += new System.EventHandler(this.m_chbFlipYCSX_CheckedChanged);
			// 
			// m_chbFlipXCSX
			// 
			this.m_chbFlipXCSX.AutoSize = true;
			this.m_chbFlipXCSX.Location = new System.Drawing.Point(165, 47);
			this.m_chbFlipXCSX.Name = "m_chbFlipXCSX";
			this.m_chbFlipXCSX.Size = new System.Drawing.Size(73, 17);
			this.m_chbFlipXCSX.TabIndex = 7;
			this.m_chbFlipXCSX.Text = "Flip X-axis";
			this.m_chbFlipXCSX.UseVisualStyleBackColor = true;
			this.m_chbFlipXCSX.CheckedChanged += new System.EventHandler(this.m_chbFlipXCSX_CheckedChanged);
			// 
			// m_chbFlipXYCSD
			// 
			this.m_chbFlipXYCSD.AutoSize = true;
			this.m_chbFlipXYCSD.Location = new System.Drawing.Point(11, 89);
			this.m_chbFlipXYCSD.Name = "m_chbFlipXYCSD";
			this.m_chbFlipXYCSD.Size = new System.Drawing.Size(95, 17);
			this.m_chbFlipXYCSD.TabIndex = 6;
			this.m_chbFlipXYCSD.Text = "Swap XY-axes";
			this.m_chbFlipXYCSD.UseVisualStyleBackColor = true;
			this.m_chbFlipXYCSD.CheckedChanged += new System.EventHandler(this.m_chbFlipXYCSD_CheckedChanged);
			// 
			// m_chbFlipYCSD
			// 
			this.m_chbFlipYCSD.AutoSize = true;
			this.m_chbFlipYCSD.Location = new System.Drawing.Point(11, 68);
			this.m_chbFlipYCSD.Name = "m_chbFlipYCSD";
			this.m_chbFlipYCSD.Size = new System.Drawing.Size(73, 17);
			this.m_chbFlipYCSD.TabIndex = 5;
			this.m_chbFlipYCSD.Text = "Flip Y-axis";
			this.m_chbFlipYCSD.UseVisualStyleBackColor = true;
			this.m_chbFlipYCSD.CheckedChanged += new System.EventHandler(this.m_chbFlipYCSD_CheckedChanged);
			// 
			// m_chbFlipXCSD
			// 
			this.m_chbFlipXCSD.AutoSize = true;
			this.m_chbFlipXCSD.Location = new System.Drawing.Point(11, 47);
			this.m_chbFlipXCSD.Name = "m_chbFlipXCSD";
			this.m_chbFlipXCSD.Size = new System.Drawing.Size(73, 17);
			this.m_chbFlipXCSD.TabIndex = 4;
			this.m_chbFlipXCSD.Text = "Flip X-axis";
			this.m_chbFlipXCSD.UseVisualStyleBackColor = true;
			this.m_chbFlipXCSD.CheckedChanged += new System.EventHandler(this.m_chbFlipXCSD_CheckedChanged);
			// 
			// m_cmbbxCsxWidgets
			// 
			this.m_cmbbxCsxWidgets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cmbbxCsxWidgets.FormattingEnabled = true;
			this.m_cmbbxCsxWidgets.Location = new System.Drawing.Point(192, 17);
			this.m_cmbbxCsxWidgets.Name = "m_cmbbxCsxWidgets";
			this.m_cmbbxCsxWidgets.Size = new System.Drawing.Size(101, 21);
			this.m_cmbbxCsxWidgets.TabIndex = 3;
			// 
			// m_cmbbxCsdWidgets
			// 
			this.m_cmbbxCsdWidgets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cmbbxCsdWidgets.FormattingEnabled = true;
			this.m_cmbbxCsdWidgets.Location = new System.Drawing.Point(40, 17);
			this.m_cmbbxCsdWidgets.Name = "m_cmbbxCsdWidgets";
			this.m_cmbbxCsdWidgets.Size = new System.Drawing.Size(101, 21);
			this.m_cmbbxCsdWidgets.TabIndex = 2;
			// 
			// m_lblCSX
			// 
			this.m_lblCSX.AutoSize = true;
			this.m_lblCSX.Location = new System.Drawing.Point(161, 21);
			this.m_lblCSX.Name = "m_lblCSX";
			this.m_lblCSX.Size = new System.Drawing.Size(28, 13);
			this.m_lblCSX.TabIndex = 1;
			this.m_lblCSX.Text = "CSX";
			// 
			// m_lblCSD
			// 
			this.m_lblCSD.AutoSize = true;
			this.m_lblCSD.Location = new System.Drawing.Point(8, 20);
			this.m_lblCSD.Name = "m_lblCSD";
			this.m_lblCSD.Size = new System.Drawing.Size(29, 13);
			this.m_lblCSD.TabIndex = 0;
			this.m_lblCSD.Text = "CSD";
			// 
			// m_gbDisplaySetting
			// 
			this.m_gbDisplaySetting.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.m_gbDisplaySetting.Controls.Add(this.m_txtbNumberOfSamples);
			this.m_gbDisplaySetting.Controls.Add(this.numberOfSamples);
			this.m_gbDisplaySetting.Controls.Add(this.m_cmbbValueType);
			this.m_gbDisplaySetting.Controls.Add(this.label3);
			this.m_gbDisplaySetting.Controls.Add(this.m_cmbbDataType);
			this.m_gbDisplaySetting.Controls.Add(this.label1);
			this.m_gbDisplaySetting.Controls.Add(this.m_cmbbDisplayMode);
			this.m_gbDisplaySetting.Controls.Add(this.label2);
			this.m_gbDisplaySetting.Location = new System.Drawing.Point(5, 125);
			this.m_gbDisplaySetting.Name = "m_gbDisplaySetting";
			this.m_gbDisplaySetting.Size = new System.Drawing.Size(321, 138);
			this.m_gbDisplaySetting.TabIndex = 1;
			this.m_gbDisplaySetting.TabStop = false;
			this.m_gbDisplaySetting.Text = "Display settings";
			// 
			// m_txtbNumberOfSamples
			// 
			this.m_txtbNumberOfSamples.Location = new System.Drawing.Point(118, 105);
			this.m_txtbNumberOfSamples.Name = "m_txtbNumberOfSamples";
			this.m_txtbNumberOfSamples.Size = new System.Drawing.Size(121, 20);
			this.m_txtbNumberOfSamples.TabIndex = 8;
			this.m_txtbNumberOfSamples.TextChanged += new System.EventHandler(this.m_txtbNumberOfSamples_TextChanged);
			// 
			// numberOfSamples
			// 
			this.numberOfSamples.AutoSize = true;
			this.numberOfSamples.Location = new System.Drawing.Point(6, 108);
			this.numberOfSamples.Name = "numberOfSamples";
			this.numberOfSamples.Size = new System.Drawing.Size(100, 13);
			this.numberOfSamples.TabIndex = 8;
			this.numberOfSamples.Text = "Number of samples:";
			// 
			// m_cmbbValueType
			// 
			this.m_cmbbValueType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cmbbValueType.FormattingEnabled = true;
			this.m_cmbbValueType.Location = new System.Drawing.Point(118, 74);
			this.m_cmbbValueType.Name = "m_cmbbValueType";
			this.m_cmbbValueType.Size = new System.Drawing.Size(121, 21);
			this.m_cmbbValueType.TabIndex = 7;
			this.m_cmbbValueType.SelectedIndexChanged += new System.EventHandler(this.m_cmbbValueType_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(7, 76);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Value type:";
			// 
			// m_cmbbDataType
			// 
			this.m_cmbbDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cmbbDataType.FormattingEnabled = true;
			this.m_cmbbDataType.Location = new System.Drawing.Point(118, 49);
			this.m_cmbbDataType.Name = "m_cmbbDataType";
			this.m_cmbbDataType.Size = new System.Drawing.Size(121, 21);
			this.m_cmbbDataType.TabIndex = 6;
			this.m_cmbbDataType.SelectedIndexChanged += new System.EventHandler(this.m_cmbbDataType_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(7, 51);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Data type:";
			// 
			// m_cmbbDisplayMode
			// 
			this.m_cmbbDisplayMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cmbbDisplayMode.FormattingEnabled = true;
			this.m_cmbbDisplayMode.Location = new System.Drawing.Point(118, 24);
			this.m_cmbbDisplayMode.Name = "m_cmbbDisplayMode";
			this.m_cmbbDisplayMode.Size = new System.Drawing.Size(121, 21);
			this.m_cmbbDisplayMode.TabIndex = 5;
			this.m_cmbbDisplayMode.SelectedIndexChanged += new System.EventHandler(this.m_cmbbDisplayMode_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(7, 26);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(73, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Display mode:";
			// 
			// m_widgetSettingsGrpb
			// 
			this.m_widgetSettingsGrpb.Controls.Add(this.m_txtbTxCount);
			this.m_widgetSettingsGrpb.Controls.Add(this.m_txtbRxCount);
			this.m_widgetSettingsGrpb.Controls.Add(this.label5);
			this.m_widgetSettingsGrpb.Controls.Add(this.label4);
			this.m_widgetSettingsGrpb.Location = new System.Drawing.Point(3, 479);
			this.m_widgetSettingsGrpb.Name = "m_widgetSettingsGrpb";
			this.m_widgetSettingsGrpb.Size = new System.Drawing.Size(321, 70);
			this.m_widgetSettingsGrpb.TabIndex = 3;
			this.m_widgetSettingsGrpb.TabStop = false;
			this.m_widgetSettingsGrpb.Text = "Widget settings";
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
			// m_gbForButton
			// 
			this.m_gbForButton.Location = new System.Drawing.Point(0, 0);
			this.m_gbForButton.Name = "m_gbForButton";
			this.m_gbForButton.Size = new System.Drawing.Size(200, 100);
			this.m_gbForButton.TabIndex = 0;
			this.m_gbForButton.TabStop = false;
			// 
			// m_errorProvider
			// 
			this.m_errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.m_errorProvider.ContainerControl = this;
			// 
			// dataGridViewTextBoxColumn4
			// 
			this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.AliceBlue;
			this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridViewTextBoxColumn4.HeaderText = "";
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			// 
			// dataGridViewTextBoxColumn5
			// 
			this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn5.HeaderText = "X";
			this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			// 
			// dataGridViewTextBoxColumn6
			// 
			this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn6.HeaderText = "Y";
			this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
			// 
			// dataGridViewTextBoxColumn7
			// 
			this.dataGridViewTextBoxColumn7.HeaderText = "Z";
			this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
			// 
			// CyTouchpadViewControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_splitContainerMain);
			this.Name = "CyTouchpadViewControl";
			this.Size = new System.Drawing.Size(909, 768);
			this.m_gbHeatMapSettings.ResumeLayout(false);
			this.m_gbHeatMapSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numColorRangeMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numColorRangeMin)).EndInit();
			this.m_gbTouchReport.ResumeLayout(false);
			this.m_gbTouchReport.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dgvCsdTouches)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_dgvCsxTouches)).EndInit();
			this.m_splitContainerMain.Panel1.ResumeLayout(false);
			this.m_splitContainerMain.Panel2.ResumeLayout(false);
			this.m_splitContainerMain.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_splitContainerMain)).EndInit();
			this.m_splitContainerMain.ResumeLayout(false);
			this.m_splitContainerLeft.Panel1.ResumeLayout(false);
			this.m_splitContainerLeft.Panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeft)).EndInit();
			this.m_splitContainerLeft.ResumeLayout(false);
			this.m_toolStrip.ResumeLayout(false);
			this.m_toolStrip.PerformLayout();
			this.m_gpWidgetSelection.ResumeLayout(false);
			this.m_gpWidgetSelection.PerformLayout();
			this.m_gbDisplaySetting.ResumeLayout(false);
			this.m_gbDisplaySetting.PerformLayout();
			this.m_widgetSettingsGrpb.ResumeLayout(false);
			this.m_widgetSettingsGrpb.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
			this.ResumeLayout(false);

		}
        #endregion
    }
}
