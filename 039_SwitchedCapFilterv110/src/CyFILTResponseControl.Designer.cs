namespace SwitchedCapFilter_v1_10
{
    partial class CyFILTResponseControl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyFILTResponseControl));
            this.tcTimeDomain = new Steema.TeeChart.TChart();
            this.axis3 = new Steema.TeeChart.Axis(this.components);
            this.axis4 = new Steema.TeeChart.Axis(this.components);
            this.axis5 = new Steema.TeeChart.Axis(this.components);
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.sToneBurstInput = new Steema.TeeChart.Styles.Line();
            this.sToneBurstOutput = new Steema.TeeChart.Styles.Line();
            this.sImpulse = new Steema.TeeChart.Styles.Line();
            this.sStep = new Steema.TeeChart.Styles.Line();
            this.tcFrequencyDomain = new Steema.TeeChart.TChart();
            this.axis1 = new Steema.TeeChart.Axis(this.components);
            this.axis2 = new Steema.TeeChart.Axis(this.components);
            this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.sAmplitude = new Steema.TeeChart.Styles.Line();
            this.sPhase = new Steema.TeeChart.Styles.Line();
            this.sGroupDelay = new Steema.TeeChart.Styles.Line();
            this.tcPoleZero = new Steema.TeeChart.TChart();
            this.sPoleZero = new Steema.TeeChart.Styles.PolarBar();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.iconsList = new System.Windows.Forms.ImageList(this.components);
            this.gbZoom = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbTimeBase = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbFrequency = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbGroupDelay = new System.Windows.Forms.ComboBox();
            this.cbPhase = new System.Windows.Forms.ComboBox();
            this.cbZoom = new System.Windows.Forms.ComboBox();
            this.cbGainScale = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.gbVisibility = new System.Windows.Forms.GroupBox();
            this.cbPoleZero = new System.Windows.Forms.CheckBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.cbToneResponseWave = new System.Windows.Forms.CheckBox();
            this.cbToneInputWave = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.tbMinFrequency = new System.Windows.Forms.TextBox();
            this.tbMaxFrequency = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbFrequencyScaling = new System.Windows.Forms.GroupBox();
            this.rbLinearFrequency = new System.Windows.Forms.RadioButton();
            this.rbLogFrequency = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.gbAmplitudeScaling = new System.Windows.Forms.GroupBox();
            this.tbMinAmplitude = new System.Windows.Forms.TextBox();
            this.tbMaxAmplitude = new System.Windows.Forms.TextBox();
            this.rbLinearAmplitude = new System.Windows.Forms.RadioButton();
            this.rbLogAmplitude = new System.Windows.Forms.RadioButton();
            this.dbLowerLimitLabel = new System.Windows.Forms.Label();
            this.dbUpperLimitLabel = new System.Windows.Forms.Label();
            this.LinearLowerLimitLabel = new System.Windows.Forms.Label();
            this.linearUpperLimitLabel = new System.Windows.Forms.Label();
            this.m_configControls = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.configureGraphLabel = new System.Windows.Forms.Label();
            this.m_plusMinusButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip2.SuspendLayout();
            this.ContextMenuStrip1.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.gbZoom.SuspendLayout();
            this.gbVisibility.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.gbFrequencyScaling.SuspendLayout();
            this.gbAmplitudeScaling.SuspendLayout();
            this.m_configControls.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcTimeDomain
            // 
            this.tcTimeDomain.Aspect.View3D = false;
            this.tcTimeDomain.Aspect.ZOffset = 0D;
            this.tcTimeDomain.Axes.Bottom.AxisPen.Color = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tcTimeDomain.Axes.Bottom.Labels.CustomSize = 20;
            this.tcTimeDomain.Axes.Bottom.Labels.OnAxis = false;
            this.tcTimeDomain.Axes.Bottom.MaximumOffset = 2;
            this.tcTimeDomain.Axes.Bottom.MinimumOffset = 1;
            this.tcTimeDomain.Axes.Bottom.MinorTickCount = 4;
            this.tcTimeDomain.Axes.Bottom.RelativePosition = 3D;
            this.tcTimeDomain.Axes.Bottom.Title.Caption = "Time (ms)";
            this.tcTimeDomain.Axes.Bottom.Title.Font.Size = 7;
            this.tcTimeDomain.Axes.Bottom.Title.Font.SizeFloat = 7F;
            this.tcTimeDomain.Axes.Bottom.Title.Lines = new string[] {
        "Time (ms)"};
            this.tcTimeDomain.Axes.Custom.Add(this.axis3);
            this.tcTimeDomain.Axes.Custom.Add(this.axis4);
            this.tcTimeDomain.Axes.Custom.Add(this.axis5);
            this.tcTimeDomain.Axes.DrawBehind = false;
            this.tcTimeDomain.Axes.Left.AxisPen.Color = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tcTimeDomain.Axes.Left.EndPosition = 20D;
            this.tcTimeDomain.Axes.Left.Labels.CustomSize = 40;
            this.tcTimeDomain.Axes.Left.MaximumOffset = 1;
            this.tcTimeDomain.Axes.Left.MinimumOffset = 2;
            this.tcTimeDomain.Axes.Left.MinorTickCount = 4;
            this.tcTimeDomain.Axes.Left.StartPosition = 2D;
            this.tcTimeDomain.Axes.Left.Title.Caption = "Amplitude";
            this.tcTimeDomain.Axes.Left.Title.Font.Brush.Gradient.EndColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tcTimeDomain.Axes.Left.Title.Font.Brush.Gradient.MiddleColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tcTimeDomain.Axes.Left.Title.Font.Brush.Gradient.StartColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tcTimeDomain.Axes.Left.Title.Font.Brush.Gradient.UseMiddle = true;
            this.tcTimeDomain.Axes.Left.Title.Font.Brush.Gradient.Visible = true;
            this.tcTimeDomain.Axes.Left.Title.Font.Brush.Solid = false;
            this.tcTimeDomain.Axes.Left.Title.Font.Shadow.Brush.Gradient.Visible = true;
            this.tcTimeDomain.Axes.Left.Title.Font.Shadow.Brush.Solid = false;
            this.tcTimeDomain.Axes.Left.Title.Font.Size = 7;
            this.tcTimeDomain.Axes.Left.Title.Font.SizeFloat = 7F;
            this.tcTimeDomain.Axes.Left.Title.Lines = new string[] {
        "Amplitude"};
            this.tcTimeDomain.Axes.Right.Visible = false;
            this.tcTimeDomain.Axes.Top.Visible = false;
            this.tcTimeDomain.ContextMenuStrip = this.contextMenuStrip2;
            this.tcTimeDomain.Cursor = System.Windows.Forms.Cursors.Default;
            this.tcTimeDomain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcTimeDomain.Header.Lines = new string[] {
        ""};
            this.tcTimeDomain.Header.Visible = false;
            this.tcTimeDomain.Legend.Alignment = Steema.TeeChart.LegendAlignments.Bottom;
            this.tcTimeDomain.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
            this.tcTimeDomain.Legend.Shadow.Visible = false;
            this.tcTimeDomain.Legend.Symbol.WidthUnits = Steema.TeeChart.LegendSymbolSize.Pixels;
            this.tcTimeDomain.Legend.TextStyle = Steema.TeeChart.LegendTextStyles.RightValue;
            this.tcTimeDomain.Legend.TopLeftPos = 0;
            this.tcTimeDomain.Legend.VertMargin = 2;
            this.tcTimeDomain.Legend.Visible = false;
            this.tcTimeDomain.Location = new System.Drawing.Point(320, 3);
            this.tcTimeDomain.Name = "tcTimeDomain";
            this.tcTimeDomain.Panel.MarginBottom = 6D;
            this.tcTimeDomain.Panel.MarginLeft = 12D;
            this.tcTimeDomain.Panel.MarginRight = 12D;
            this.tcTimeDomain.Panel.MarginTop = 2D;
            this.tcTimeDomain.Panel.MarginUnits = Steema.TeeChart.PanelMarginUnits.Pixels;
            this.tcTimeDomain.Panning.Allow = Steema.TeeChart.ScrollModes.None;
            this.tcTimeDomain.Series.Add(this.sToneBurstInput);
            this.tcTimeDomain.Series.Add(this.sToneBurstOutput);
            this.tcTimeDomain.Series.Add(this.sImpulse);
            this.tcTimeDomain.Series.Add(this.sStep);
            this.tcTimeDomain.Size = new System.Drawing.Size(268, 243);
            this.tcTimeDomain.TabIndex = 2;
            this.tcTimeDomain.TabStop = false;
            this.tcTimeDomain.Walls.Visible = false;
            this.tcTimeDomain.Zoom.Allow = false;
            // 
            // axis3
            // 
            this.axis3.AxisPen.Color = System.Drawing.Color.FromArgb(0, 0, 0);
            this.axis3.EndPosition = 44D;
            this.axis3.Horizontal = false;
            this.axis3.Labels.CustomSize = 40;
            this.axis3.MaximumOffset = 1;
            this.axis3.MinimumOffset = 2;
            this.axis3.MinorTickCount = 4;
            this.axis3.OtherSide = false;
            this.axis3.StartPosition = 22D;
            this.axis3.Title.Angle = 90;
            this.axis3.Title.Caption = "Amplitude";
            this.axis3.Title.Font.Size = 7;
            this.axis3.Title.Font.SizeFloat = 7F;
            this.axis3.Title.Lines = new string[] {
        "Amplitude"};
            // 
            // axis4
            // 
            this.axis4.AxisPen.Color = System.Drawing.Color.FromArgb(0, 0, 0);
            this.axis4.EndPosition = 68D;
            this.axis4.Horizontal = false;
            this.axis4.Labels.CustomSize = 40;
            this.axis4.MaximumOffset = 1;
            this.axis4.MinimumOffset = 2;
            this.axis4.MinorTickCount = 4;
            this.axis4.OtherSide = false;
            this.axis4.StartPosition = 46D;
            this.axis4.Title.Angle = 90;
            this.axis4.Title.Caption = "Amplitude";
            this.axis4.Title.Font.Size = 7;
            this.axis4.Title.Font.SizeFloat = 7F;
            this.axis4.Title.Lines = new string[] {
        "Amplitude"};
            // 
            // axis5
            // 
            this.axis5.AxisPen.Color = System.Drawing.Color.FromArgb(0, 0, 0);
            this.axis5.EndPosition = 98D;
            this.axis5.Horizontal = false;
            this.axis5.Labels.CustomSize = 40;
            this.axis5.MaximumOffset = 1;
            this.axis5.MinimumOffset = 2;
            this.axis5.MinorTickCount = 4;
            this.axis5.OtherSide = false;
            this.axis5.StartPosition = 70D;
            this.axis5.Title.Angle = 90;
            this.axis5.Title.Caption = "Amplitude";
            this.axis5.Title.Font.Size = 7;
            this.axis5.Title.Font.SizeFloat = 7F;
            this.axis5.Title.Lines = new string[] {
        "Amplitude"};
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem2});
            this.contextMenuStrip2.Name = "ContextMenuStrip";
            this.contextMenuStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStrip2.Size = new System.Drawing.Size(103, 26);
            // 
            // copyToolStripMenuItem2
            // 
            this.copyToolStripMenuItem2.Name = "copyToolStripMenuItem2";
            this.copyToolStripMenuItem2.Size = new System.Drawing.Size(102, 22);
            this.copyToolStripMenuItem2.Text = "Copy";
            this.copyToolStripMenuItem2.Click += new System.EventHandler(this.copyToolStripMenuItem2_Click);
            // 
            // sToneBurstInput
            // 
            this.sToneBurstInput.Brush.Color = System.Drawing.Color.DarkViolet;
            this.sToneBurstInput.Color = System.Drawing.Color.DarkViolet;
            this.sToneBurstInput.ColorEach = false;
            this.sToneBurstInput.LinePen.Color = System.Drawing.Color.FromArgb(34, 51, 82);
            this.sToneBurstInput.LinePen.Width = 2;
            this.sToneBurstInput.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.sToneBurstInput.Marks.Callout.ArrowHeadSize = 8;
            this.sToneBurstInput.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.sToneBurstInput.Marks.Callout.Distance = 0;
            this.sToneBurstInput.Marks.Callout.Draw3D = false;
            this.sToneBurstInput.Marks.Callout.Length = 10;
            this.sToneBurstInput.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sToneBurstInput.Marks.Callout.Visible = false;
            this.sToneBurstInput.Pointer.Brush.Gradient.StartColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.sToneBurstInput.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sToneBurstInput.Stairs = true;
            this.sToneBurstInput.Title = "Tone input";
            this.sToneBurstInput.XValues.DataMember = "X";
            this.sToneBurstInput.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.sToneBurstInput.YValues.DataMember = "Y";
            // 
            // sToneBurstOutput
            // 
            this.sToneBurstOutput.Brush.Color = System.Drawing.Color.FromArgb(243, 156, 53);
            this.sToneBurstOutput.Color = System.Drawing.Color.FromArgb(243, 156, 53);
            this.sToneBurstOutput.ColorEach = false;
            this.sToneBurstOutput.CustomVertAxis = this.axis3;
            this.sToneBurstOutput.LinePen.Color = System.Drawing.Color.FromArgb(26, 38, 64);
            this.sToneBurstOutput.LinePen.Width = 2;
            this.sToneBurstOutput.Marks.Brush.Color = System.Drawing.Color.FromArgb(255, 255, 192);
            this.sToneBurstOutput.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.sToneBurstOutput.Marks.Callout.ArrowHeadSize = 8;
            this.sToneBurstOutput.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.sToneBurstOutput.Marks.Callout.Distance = 0;
            this.sToneBurstOutput.Marks.Callout.Draw3D = false;
            this.sToneBurstOutput.Marks.Callout.Length = 10;
            this.sToneBurstOutput.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sToneBurstOutput.Marks.Callout.Visible = false;
            this.sToneBurstOutput.Pointer.HorizSize = 2;
            this.sToneBurstOutput.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Circle;
            this.sToneBurstOutput.Pointer.VertSize = 2;
            this.sToneBurstOutput.Stairs = true;
            this.sToneBurstOutput.Title = "Tone response";
            this.sToneBurstOutput.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Custom;
            this.sToneBurstOutput.XValues.DataMember = "X";
            this.sToneBurstOutput.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.sToneBurstOutput.YValues.DataMember = "Y";
            // 
            // sImpulse
            // 
            this.sImpulse.Brush.Color = System.Drawing.Color.FromArgb(241, 76, 20);
            this.sImpulse.Gradient.Transparency = 50;
            this.sImpulse.Color = System.Drawing.Color.FromArgb(241, 76, 20);
            this.sImpulse.ColorEach = false;
            this.sImpulse.CustomVertAxis = this.axis4;
            this.sImpulse.LinePen.Color = System.Drawing.Color.FromArgb(120, 38, 10);
            this.sImpulse.LinePen.Width = 2;
            this.sImpulse.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.sImpulse.Marks.Callout.ArrowHeadSize = 8;
            this.sImpulse.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.sImpulse.Marks.Callout.Distance = 0;
            this.sImpulse.Marks.Callout.Draw3D = false;
            this.sImpulse.Marks.Callout.Length = 10;
            this.sImpulse.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sImpulse.Marks.Callout.Visible = false;
            this.sImpulse.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sImpulse.Stairs = true;
            this.sImpulse.Title = "Impulse";
            this.sImpulse.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Custom;
            this.sImpulse.XValues.DataMember = "X";
            this.sImpulse.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.sImpulse.YValues.DataMember = "Y";
            // 
            // sStep
            // 
            this.sStep.Brush.Color = System.Drawing.Color.Magenta;
            this.sStep.Color = System.Drawing.Color.Magenta;
            this.sStep.ColorEach = false;
            this.sStep.CustomVertAxis = this.axis5;
            this.sStep.LinePen.Color = System.Drawing.Color.FromArgb(39, 76, 84);
            this.sStep.LinePen.Width = 2;
            this.sStep.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.sStep.Marks.Callout.ArrowHeadSize = 8;
            this.sStep.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.sStep.Marks.Callout.Distance = 0;
            this.sStep.Marks.Callout.Draw3D = false;
            this.sStep.Marks.Callout.Length = 10;
            this.sStep.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sStep.Marks.Callout.Visible = false;
            this.sStep.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sStep.Stairs = true;
            this.sStep.Title = "Step";
            this.sStep.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Custom;
            this.sStep.XValues.DataMember = "X";
            this.sStep.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.sStep.YValues.DataMember = "Y";
            // 
            // tcFrequencyDomain
            // 
            this.tcFrequencyDomain.Aspect.View3D = false;
            this.tcFrequencyDomain.Aspect.ZOffset = 0D;
            this.tcFrequencyDomain.Axes.Bottom.AxisPen.Color = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tcFrequencyDomain.Axes.Bottom.Increment = 0.001D;
            this.tcFrequencyDomain.Axes.Bottom.Labels.Angle = 90;
            this.tcFrequencyDomain.Axes.Bottom.Labels.CustomSize = 35;
            this.tcFrequencyDomain.Axes.Bottom.Labels.MultiLine = true;
            this.tcFrequencyDomain.Axes.Bottom.Labels.Separation = 8;
            this.tcFrequencyDomain.Axes.Bottom.MinorTickCount = 4;
            this.tcFrequencyDomain.Axes.Bottom.RelativePosition = 3D;
            this.tcFrequencyDomain.Axes.Bottom.Title.Caption = "Frequency (kHz)";
            this.tcFrequencyDomain.Axes.Bottom.Title.Font.Size = 7;
            this.tcFrequencyDomain.Axes.Bottom.Title.Font.SizeFloat = 7F;
            this.tcFrequencyDomain.Axes.Bottom.Title.Lines = new string[] {
        "Frequency (kHz)"};
            this.tcFrequencyDomain.Axes.Custom.Add(this.axis1);
            this.tcFrequencyDomain.Axes.Custom.Add(this.axis2);
            this.tcFrequencyDomain.Axes.Left.AxisPen.Color = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tcFrequencyDomain.Axes.Left.EndPosition = 30D;
            this.tcFrequencyDomain.Axes.Left.Labels.CustomSize = 50;
            this.tcFrequencyDomain.Axes.Left.Labels.ValueFormat = "#,##,##0.###";
            this.tcFrequencyDomain.Axes.Left.MaximumOffset = 1;
            this.tcFrequencyDomain.Axes.Left.MinimumRound = true;
            this.tcFrequencyDomain.Axes.Left.MinorTickCount = 4;
            this.tcFrequencyDomain.Axes.Left.StartPosition = 2D;
            this.tcFrequencyDomain.Axes.Left.Title.Caption = "Gain (dB)";
            this.tcFrequencyDomain.Axes.Left.Title.Font.Shadow.Brush.Color = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tcFrequencyDomain.Axes.Left.Title.Font.Size = 7;
            this.tcFrequencyDomain.Axes.Left.Title.Font.SizeFloat = 7F;
            this.tcFrequencyDomain.Axes.Left.Title.Lines = new string[] {
        "Gain (dB)"};
            this.tcFrequencyDomain.Axes.Right.AxisPen.Color = System.Drawing.Color.FromArgb(0, 0, 0);
            this.tcFrequencyDomain.Axes.Right.AxisPen.Width = 3;
            this.tcFrequencyDomain.Axes.Right.Visible = false;
            this.tcFrequencyDomain.Axes.Top.Visible = false;
            this.tcFrequencyDomain.BackColor = System.Drawing.Color.Transparent;
            this.tcFrequencyDomain.ContextMenuStrip = this.ContextMenuStrip1;
            this.tcFrequencyDomain.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.tcFrequencyDomain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcFrequencyDomain.Header.Lines = new string[] {
        ""};
            this.tcFrequencyDomain.Header.Visible = false;
            this.tcFrequencyDomain.Legend.Alignment = Steema.TeeChart.LegendAlignments.Bottom;
            this.tcFrequencyDomain.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
            this.tcFrequencyDomain.Legend.Shadow.Visible = false;
            this.tcFrequencyDomain.Legend.Symbol.WidthUnits = Steema.TeeChart.LegendSymbolSize.Pixels;
            this.tcFrequencyDomain.Legend.TopLeftPos = 0;
            this.tcFrequencyDomain.Legend.VertMargin = 2;
            this.tcFrequencyDomain.Legend.Visible = false;
            this.tcFrequencyDomain.Location = new System.Drawing.Point(3, 3);
            this.tcFrequencyDomain.Name = "tcFrequencyDomain";
            this.tcFrequencyDomain.Panel.Brush.Color = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.tcFrequencyDomain.Panel.MarginBottom = 3D;
            this.tcFrequencyDomain.Panel.MarginLeft = 10D;
            this.tcFrequencyDomain.Panel.MarginRight = 5D;
            this.tcFrequencyDomain.Panel.MarginTop = 3D;
            this.tcFrequencyDomain.Panel.MarginUnits = Steema.TeeChart.PanelMarginUnits.Pixels;
            this.tcFrequencyDomain.Panning.Allow = Steema.TeeChart.ScrollModes.None;
            this.tcFrequencyDomain.Series.Add(this.sAmplitude);
            this.tcFrequencyDomain.Series.Add(this.sPhase);
            this.tcFrequencyDomain.Series.Add(this.sGroupDelay);
            this.tcFrequencyDomain.Size = new System.Drawing.Size(311, 243);
            this.tcFrequencyDomain.TabIndex = 1;
            this.tcFrequencyDomain.TabStop = false;
            this.tcFrequencyDomain.Walls.Visible = false;
            this.tcFrequencyDomain.Zoom.Allow = false;
            // 
            // axis1
            // 
            this.axis1.AxisPen.Color = System.Drawing.Color.FromArgb(0, 0, 0);
            this.axis1.EndPosition = 62D;
            this.axis1.Horizontal = false;
            this.axis1.Labels.CustomSize = 50;
            this.axis1.MinorTickCount = 4;
            this.axis1.OtherSide = false;
            this.axis1.StartPosition = 33D;
            this.axis1.Title.Angle = 90;
            this.axis1.Title.Caption = "Phase";
            this.axis1.Title.Font.Size = 7;
            this.axis1.Title.Font.SizeFloat = 7F;
            this.axis1.Title.Lines = new string[] {
        "Phase"};
            // 
            // axis2
            // 
            this.axis2.AxisPen.Color = System.Drawing.Color.FromArgb(0, 0, 0);
            this.axis2.EndPosition = 95D;
            this.axis2.Horizontal = false;
            this.axis2.Labels.CustomSize = 50;
            this.axis2.Labels.Style = Steema.TeeChart.AxisLabelStyle.Value;
            this.axis2.Labels.ValueFormat = "#,##,##0.##";
            this.axis2.MaximumOffset = 1;
            this.axis2.MinorTickCount = 4;
            this.axis2.OtherSide = false;
            this.axis2.StartPosition = 64D;
            this.axis2.Title.Angle = 90;
            this.axis2.Title.Caption = "Group delay";
            this.axis2.Title.Font.Size = 7;
            this.axis2.Title.Font.SizeFloat = 7F;
            this.axis2.Title.Lines = new string[] {
        "Group delay"};
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem1});
            this.ContextMenuStrip1.Name = "ContextMenuStrip";
            this.ContextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.ContextMenuStrip1.Size = new System.Drawing.Size(103, 26);
            // 
            // copyToolStripMenuItem1
            // 
            this.copyToolStripMenuItem1.Name = "copyToolStripMenuItem1";
            this.copyToolStripMenuItem1.Size = new System.Drawing.Size(102, 22);
            this.copyToolStripMenuItem1.Text = "Copy";
            this.copyToolStripMenuItem1.Click += new System.EventHandler(this.copyToolStripMenuItem1_Click);
            // 
            // sAmplitude
            // 
            this.sAmplitude.Brush.Color = System.Drawing.Color.MediumBlue;
            this.sAmplitude.Color = System.Drawing.Color.MediumBlue;
            this.sAmplitude.ColorEach = false;
            this.sAmplitude.LinePen.Color = System.Drawing.Color.FromArgb(34, 51, 82);
            this.sAmplitude.LinePen.Width = 2;
            this.sAmplitude.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.sAmplitude.Marks.Callout.ArrowHeadSize = 8;
            this.sAmplitude.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.sAmplitude.Marks.Callout.Distance = 0;
            this.sAmplitude.Marks.Callout.Draw3D = false;
            this.sAmplitude.Marks.Callout.Length = 10;
            this.sAmplitude.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sAmplitude.Marks.Callout.Visible = false;
            this.sAmplitude.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sAmplitude.Title = "Gain";
            this.sAmplitude.XValues.DataMember = "X";
            this.sAmplitude.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.sAmplitude.YValues.DataMember = "Y";
            // 
            // sPhase
            // 
            this.sPhase.Brush.Color = System.Drawing.Color.Green;
            this.sPhase.Color = System.Drawing.Color.Green;
            this.sPhase.ColorEach = false;
            this.sPhase.CustomVertAxis = this.axis1;
            this.sPhase.LinePen.Color = System.Drawing.Color.FromArgb(122, 78, 26);
            this.sPhase.LinePen.Width = 2;
            this.sPhase.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.sPhase.Marks.Callout.ArrowHeadSize = 8;
            this.sPhase.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.sPhase.Marks.Callout.Distance = 0;
            this.sPhase.Marks.Callout.Draw3D = false;
            this.sPhase.Marks.Callout.Length = 10;
            this.sPhase.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sPhase.Marks.Callout.Visible = false;
            this.sPhase.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sPhase.Title = "Phase";
            this.sPhase.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Custom;
            this.sPhase.XValues.DataMember = "X";
            this.sPhase.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.sPhase.YValues.DataMember = "Y";
            // 
            // sGroupDelay
            // 
            this.sGroupDelay.Brush.Color = System.Drawing.Color.FromArgb(68, 102, 163);
            this.sGroupDelay.Color = System.Drawing.Color.Black;
            this.sGroupDelay.ColorEach = false;
            this.sGroupDelay.CustomVertAxis = this.axis2;
            this.sGroupDelay.LinePen.Color = System.Drawing.Color.FromArgb(41, 61, 98);
            this.sGroupDelay.LinePen.Width = 2;
            this.sGroupDelay.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.sGroupDelay.Marks.Callout.ArrowHeadSize = 8;
            this.sGroupDelay.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.sGroupDelay.Marks.Callout.Distance = 0;
            this.sGroupDelay.Marks.Callout.Draw3D = false;
            this.sGroupDelay.Marks.Callout.Length = 10;
            this.sGroupDelay.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sGroupDelay.Marks.Callout.Visible = false;
            this.sGroupDelay.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sGroupDelay.Title = "Group delay";
            this.sGroupDelay.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Custom;
            this.sGroupDelay.XValues.DataMember = "X";
            this.sGroupDelay.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.sGroupDelay.YValues.DataMember = "Y";
            // 
            // tcPoleZero
            // 
            this.tcPoleZero.Aspect.Elevation = 315;
            this.tcPoleZero.Aspect.ElevationFloat = 315D;
            this.tcPoleZero.Aspect.Orthogonal = false;
            this.tcPoleZero.Aspect.Perspective = 0;
            this.tcPoleZero.Aspect.Rotation = 360;
            this.tcPoleZero.Aspect.RotationFloat = 360D;
            this.tcPoleZero.Aspect.View3D = false;
            this.tcPoleZero.Aspect.ZOffset = 0D;
            this.tcPoleZero.Axes.Bottom.MinorTicks.Visible = false;
            this.tcPoleZero.Axes.Left.Visible = false;
            this.tcPoleZero.Axes.Top.MinorTicks.Visible = false;
            this.tcPoleZero.Cursor = System.Windows.Forms.Cursors.Default;
            this.tcPoleZero.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcPoleZero.Enabled = false;
            this.tcPoleZero.Header.Visible = false;
            this.tcPoleZero.Legend.Alignment = Steema.TeeChart.LegendAlignments.Bottom;
            this.tcPoleZero.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
            this.tcPoleZero.Location = new System.Drawing.Point(594, 3);
            this.tcPoleZero.Name = "tcPoleZero";
            this.tcPoleZero.Panel.MarginRight = 6D;
            this.tcPoleZero.Series.Add(this.sPoleZero);
            this.tcPoleZero.Size = new System.Drawing.Size(121, 243);
            this.tcPoleZero.TabIndex = 3;
            this.tcPoleZero.Visible = false;
            // 
            // sPoleZero
            // 
            this.sPoleZero.Brush.Color = System.Drawing.Color.FromArgb(68, 102, 163);
            this.sPoleZero.Circled = true;
            this.sPoleZero.Color = System.Drawing.Color.Gray;
            this.sPoleZero.ColorEach = false;
            this.sPoleZero.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.sPoleZero.Marks.Callout.ArrowHeadSize = 8;
            this.sPoleZero.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.sPoleZero.Marks.Callout.Distance = 0;
            this.sPoleZero.Marks.Callout.Draw3D = false;
            this.sPoleZero.Marks.Callout.Length = 10;
            this.sPoleZero.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sPoleZero.Marks.Callout.Visible = false;
            this.sPoleZero.Pen.Color = System.Drawing.Color.Gray;
            this.sPoleZero.Pen.Visible = false;
            this.sPoleZero.Pointer.Brush.Gradient.StartColor = System.Drawing.Color.FromArgb(68, 102, 163);
            this.sPoleZero.Pointer.Brush.Gradient.Transparency = 100;
            this.sPoleZero.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.sPoleZero.Title = "Pole-Zero";
            this.sPoleZero.Visible = false;
            this.sPoleZero.XValues.DataMember = "Angle";
            this.sPoleZero.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.sPoleZero.YValues.DataMember = "Y";
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 44.21365F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38.13057F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.50742F));
            this.tlpMain.Controls.Add(this.tcPoleZero, 2, 0);
            this.tlpMain.Controls.Add(this.tcTimeDomain, 1, 0);
            this.tlpMain.Controls.Add(this.tcFrequencyDomain, 0, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(1, 176);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(1);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 1;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(718, 249);
            this.tlpMain.TabIndex = 9;
            // 
            // iconsList
            // 
            this.iconsList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.iconsList.ImageSize = new System.Drawing.Size(16, 16);
            this.iconsList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // gbZoom
            // 
            this.gbZoom.Controls.Add(this.label8);
            this.gbZoom.Controls.Add(this.cbTimeBase);
            this.gbZoom.Controls.Add(this.label7);
            this.gbZoom.Controls.Add(this.cbFrequency);
            this.gbZoom.Controls.Add(this.label3);
            this.gbZoom.Controls.Add(this.label2);
            this.gbZoom.Controls.Add(this.label1);
            this.gbZoom.Controls.Add(this.cbGroupDelay);
            this.gbZoom.Controls.Add(this.cbPhase);
            this.gbZoom.Controls.Add(this.cbZoom);
            this.gbZoom.Controls.Add(this.cbGainScale);
            this.gbZoom.Controls.Add(this.label4);
            this.gbZoom.Location = new System.Drawing.Point(183, 3);
            this.gbZoom.Name = "gbZoom";
            this.gbZoom.Size = new System.Drawing.Size(502, 68);
            this.gbZoom.TabIndex = 3;
            this.gbZoom.TabStop = false;
            this.gbZoom.Text = "Filter response scaling";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(340, 46);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 13);
            this.label8.TabIndex = 13;
            this.label8.Text = "Time base:";
            // 
            // cbTimeBase
            // 
            this.cbTimeBase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTimeBase.FormattingEnabled = true;
            this.cbTimeBase.Items.AddRange(new object[] {
            "Time",
            "Samples"});
            this.cbTimeBase.Location = new System.Drawing.Point(406, 43);
            this.cbTimeBase.Name = "cbTimeBase";
            this.cbTimeBase.Size = new System.Drawing.Size(90, 21);
            this.cbTimeBase.TabIndex = 15;
            this.cbTimeBase.SelectedIndexChanged += new System.EventHandler(this.cbTimeBase_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(340, 19);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(60, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "Frequency:";
            // 
            // cbFrequency
            // 
            this.cbFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrequency.FormattingEnabled = true;
            this.cbFrequency.Items.AddRange(new object[] {
            "Hz",
            "Fraction of Fs"});
            this.cbFrequency.Location = new System.Drawing.Point(406, 16);
            this.cbFrequency.Name = "cbFrequency";
            this.cbFrequency.Size = new System.Drawing.Size(90, 21);
            this.cbFrequency.TabIndex = 14;
            this.cbFrequency.SelectedIndexChanged += new System.EventHandler(this.cbFrequency_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(119, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Phase:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Gain:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Zoom:";
            // 
            // cbGroupDelay
            // 
            this.cbGroupDelay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGroupDelay.FormattingEnabled = true;
            this.cbGroupDelay.Items.AddRange(new object[] {
            "Seconds",
            "Sample counts"});
            this.cbGroupDelay.Location = new System.Drawing.Point(195, 43);
            this.cbGroupDelay.Name = "cbGroupDelay";
            this.cbGroupDelay.Size = new System.Drawing.Size(139, 21);
            this.cbGroupDelay.TabIndex = 13;
            this.cbGroupDelay.SelectedIndexChanged += new System.EventHandler(this.cbGroupDelay_SelectedIndexChanged);
            // 
            // cbPhase
            // 
            this.cbPhase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPhase.FormattingEnabled = true;
            this.cbPhase.Items.AddRange(new object[] {
            "Degrees",
            "Radians"});
            this.cbPhase.Location = new System.Drawing.Point(195, 16);
            this.cbPhase.Name = "cbPhase";
            this.cbPhase.Size = new System.Drawing.Size(139, 21);
            this.cbPhase.TabIndex = 12;
            this.cbPhase.SelectedIndexChanged += new System.EventHandler(this.cbPhase_SelectedIndexChanged);
            // 
            // cbZoom
            // 
            this.cbZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbZoom.FormattingEnabled = true;
            this.cbZoom.Items.AddRange(new object[] {
            "Log",
            "Linear",
            "Custom"});
            this.cbZoom.Location = new System.Drawing.Point(49, 16);
            this.cbZoom.Name = "cbZoom";
            this.cbZoom.Size = new System.Drawing.Size(62, 21);
            this.cbZoom.TabIndex = 10;
            this.cbZoom.SelectedIndexChanged += new System.EventHandler(this.cbZoom_SelectedIndexChanged);
            // 
            // cbGainScale
            // 
            this.cbGainScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGainScale.FormattingEnabled = true;
            this.cbGainScale.Items.AddRange(new object[] {
            "dB",
            "Linear"});
            this.cbGainScale.Location = new System.Drawing.Point(49, 43);
            this.cbGainScale.Name = "cbGainScale";
            this.cbGainScale.Size = new System.Drawing.Size(62, 21);
            this.cbGainScale.TabIndex = 11;
            this.cbGainScale.SelectedIndexChanged += new System.EventHandler(this.cbGainScale_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(119, 46);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Group delay:";
            // 
            // gbVisibility
            // 
            this.gbVisibility.Controls.Add(this.cbPoleZero);
            this.gbVisibility.Controls.Add(this.checkBox7);
            this.gbVisibility.Controls.Add(this.checkBox6);
            this.gbVisibility.Controls.Add(this.cbToneResponseWave);
            this.gbVisibility.Controls.Add(this.cbToneInputWave);
            this.gbVisibility.Controls.Add(this.checkBox3);
            this.gbVisibility.Controls.Add(this.checkBox2);
            this.gbVisibility.Controls.Add(this.checkBox1);
            this.gbVisibility.Location = new System.Drawing.Point(3, 3);
            this.gbVisibility.Name = "gbVisibility";
            this.gbVisibility.Size = new System.Drawing.Size(174, 138);
            this.gbVisibility.TabIndex = 2;
            this.gbVisibility.TabStop = false;
            this.gbVisibility.Text = "Filter response graphs";
            // 
            // cbPoleZero
            // 
            this.cbPoleZero.AutoSize = true;
            this.cbPoleZero.Location = new System.Drawing.Point(88, 15);
            this.cbPoleZero.Name = "cbPoleZero";
            this.cbPoleZero.Size = new System.Drawing.Size(80, 17);
            this.cbPoleZero.TabIndex = 9;
            this.cbPoleZero.Text = "checkBox1";
            this.cbPoleZero.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cbPoleZero.UseVisualStyleBackColor = true;
            this.cbPoleZero.Visible = false;
            // 
            // checkBox7
            // 
            this.checkBox7.AutoSize = true;
            this.checkBox7.Location = new System.Drawing.Point(6, 116);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new System.Drawing.Size(80, 17);
            this.checkBox7.TabIndex = 8;
            this.checkBox7.Text = "checkBox1";
            this.checkBox7.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkBox7.UseVisualStyleBackColor = true;
            // 
            // checkBox6
            // 
            this.checkBox6.AutoSize = true;
            this.checkBox6.Location = new System.Drawing.Point(6, 99);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(80, 17);
            this.checkBox6.TabIndex = 7;
            this.checkBox6.Text = "checkBox1";
            this.checkBox6.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkBox6.UseVisualStyleBackColor = true;
            // 
            // cbToneResponseWave
            // 
            this.cbToneResponseWave.AutoSize = true;
            this.cbToneResponseWave.Location = new System.Drawing.Point(6, 82);
            this.cbToneResponseWave.Name = "cbToneResponseWave";
            this.cbToneResponseWave.Size = new System.Drawing.Size(80, 17);
            this.cbToneResponseWave.TabIndex = 6;
            this.cbToneResponseWave.Text = "checkBox1";
            this.cbToneResponseWave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cbToneResponseWave.UseVisualStyleBackColor = true;
            // 
            // cbToneInputWave
            // 
            this.cbToneInputWave.AutoSize = true;
            this.cbToneInputWave.Location = new System.Drawing.Point(6, 65);
            this.cbToneInputWave.Name = "cbToneInputWave";
            this.cbToneInputWave.Size = new System.Drawing.Size(80, 17);
            this.cbToneInputWave.TabIndex = 5;
            this.cbToneInputWave.Text = "checkBox1";
            this.cbToneInputWave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cbToneInputWave.UseVisualStyleBackColor = true;
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Location = new System.Drawing.Point(6, 48);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(80, 17);
            this.checkBox3.TabIndex = 4;
            this.checkBox3.Text = "checkBox1";
            this.checkBox3.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(6, 31);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(80, 17);
            this.checkBox2.TabIndex = 3;
            this.checkBox2.Text = "checkBox1";
            this.checkBox2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(6, 14);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(80, 17);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "checkBox1";
            this.checkBox1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // tbMinFrequency
            // 
            this.tbMinFrequency.Location = new System.Drawing.Point(185, 40);
            this.tbMinFrequency.MaxLength = 4;
            this.tbMinFrequency.Name = "tbMinFrequency";
            this.tbMinFrequency.Size = new System.Drawing.Size(46, 20);
            this.tbMinFrequency.TabIndex = 19;
            this.tbMinFrequency.Text = "0";
            this.tbMinFrequency.TextChanged += new System.EventHandler(this.tbMinMaxFrequency_TextChanged);
            this.tbMinFrequency.Validating += new System.ComponentModel.CancelEventHandler(this.tbMinMaxFrequency_Validating);
            // 
            // tbMaxFrequency
            // 
            this.tbMaxFrequency.Location = new System.Drawing.Point(185, 15);
            this.tbMaxFrequency.MaxLength = 4;
            this.tbMaxFrequency.Name = "tbMaxFrequency";
            this.tbMaxFrequency.Size = new System.Drawing.Size(46, 20);
            this.tbMaxFrequency.TabIndex = 18;
            this.tbMaxFrequency.TextChanged += new System.EventHandler(this.tbMinMaxFrequency_TextChanged);
            this.tbMaxFrequency.Validating += new System.ComponentModel.CancelEventHandler(this.tbMinMaxFrequency_Validating);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // gbFrequencyScaling
            // 
            this.gbFrequencyScaling.Controls.Add(this.tbMinFrequency);
            this.gbFrequencyScaling.Controls.Add(this.tbMaxFrequency);
            this.gbFrequencyScaling.Controls.Add(this.rbLinearFrequency);
            this.gbFrequencyScaling.Controls.Add(this.rbLogFrequency);
            this.gbFrequencyScaling.Controls.Add(this.label6);
            this.gbFrequencyScaling.Controls.Add(this.label5);
            this.gbFrequencyScaling.Location = new System.Drawing.Point(183, 74);
            this.gbFrequencyScaling.Name = "gbFrequencyScaling";
            this.gbFrequencyScaling.Size = new System.Drawing.Size(248, 67);
            this.gbFrequencyScaling.TabIndex = 4;
            this.gbFrequencyScaling.TabStop = false;
            this.gbFrequencyScaling.Text = "Frequency axis scaling";
            // 
            // rbLinearFrequency
            // 
            this.rbLinearFrequency.AutoSize = true;
            this.rbLinearFrequency.Location = new System.Drawing.Point(6, 41);
            this.rbLinearFrequency.Name = "rbLinearFrequency";
            this.rbLinearFrequency.Size = new System.Drawing.Size(54, 17);
            this.rbLinearFrequency.TabIndex = 17;
            this.rbLinearFrequency.TabStop = true;
            this.rbLinearFrequency.Text = "Linear";
            this.rbLinearFrequency.UseVisualStyleBackColor = true;
            // 
            // rbLogFrequency
            // 
            this.rbLogFrequency.AutoSize = true;
            this.rbLogFrequency.Location = new System.Drawing.Point(6, 16);
            this.rbLogFrequency.Name = "rbLogFrequency";
            this.rbLogFrequency.Size = new System.Drawing.Size(43, 17);
            this.rbLogFrequency.TabIndex = 16;
            this.rbLogFrequency.TabStop = true;
            this.rbLogFrequency.Text = "Log";
            this.rbLogFrequency.UseVisualStyleBackColor = true;
            this.rbLogFrequency.CheckedChanged += new System.EventHandler(this.rbLogFrequency_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(82, 43);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 13);
            this.label6.TabIndex = 16;
            this.label6.Text = "Lower limit (kHz):";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(82, 18);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Upper limit (kHz):";
            // 
            // gbAmplitudeScaling
            // 
            this.gbAmplitudeScaling.Controls.Add(this.tbMinAmplitude);
            this.gbAmplitudeScaling.Controls.Add(this.tbMaxAmplitude);
            this.gbAmplitudeScaling.Controls.Add(this.rbLinearAmplitude);
            this.gbAmplitudeScaling.Controls.Add(this.rbLogAmplitude);
            this.gbAmplitudeScaling.Controls.Add(this.dbLowerLimitLabel);
            this.gbAmplitudeScaling.Controls.Add(this.dbUpperLimitLabel);
            this.gbAmplitudeScaling.Controls.Add(this.LinearLowerLimitLabel);
            this.gbAmplitudeScaling.Controls.Add(this.linearUpperLimitLabel);
            this.gbAmplitudeScaling.Location = new System.Drawing.Point(437, 74);
            this.gbAmplitudeScaling.Name = "gbAmplitudeScaling";
            this.gbAmplitudeScaling.Size = new System.Drawing.Size(248, 67);
            this.gbAmplitudeScaling.TabIndex = 5;
            this.gbAmplitudeScaling.TabStop = false;
            this.gbAmplitudeScaling.Text = "Gain axis scaling";
            this.gbAmplitudeScaling.UseCompatibleTextRendering = true;
            // 
            // tbMinAmplitude
            // 
            this.tbMinAmplitude.Location = new System.Drawing.Point(185, 41);
            this.tbMinAmplitude.MaxLength = 4;
            this.tbMinAmplitude.Name = "tbMinAmplitude";
            this.tbMinAmplitude.Size = new System.Drawing.Size(46, 20);
            this.tbMinAmplitude.TabIndex = 23;
            this.tbMinAmplitude.Text = "-120";
            this.tbMinAmplitude.Validating += new System.ComponentModel.CancelEventHandler(this.tbMinAmplitude_Validating);
            // 
            // tbMaxAmplitude
            // 
            this.tbMaxAmplitude.Location = new System.Drawing.Point(185, 15);
            this.tbMaxAmplitude.MaxLength = 4;
            this.tbMaxAmplitude.Name = "tbMaxAmplitude";
            this.tbMaxAmplitude.Size = new System.Drawing.Size(46, 20);
            this.tbMaxAmplitude.TabIndex = 22;
            this.tbMaxAmplitude.Text = "1";
            this.tbMaxAmplitude.Validating += new System.ComponentModel.CancelEventHandler(this.tbMaxAmplitude_Validating);
            // 
            // rbLinearAmplitude
            // 
            this.rbLinearAmplitude.AutoSize = true;
            this.rbLinearAmplitude.Location = new System.Drawing.Point(6, 42);
            this.rbLinearAmplitude.Name = "rbLinearAmplitude";
            this.rbLinearAmplitude.Size = new System.Drawing.Size(54, 17);
            this.rbLinearAmplitude.TabIndex = 21;
            this.rbLinearAmplitude.TabStop = true;
            this.rbLinearAmplitude.Text = "Linear";
            this.rbLinearAmplitude.UseVisualStyleBackColor = true;
            // 
            // rbLogAmplitude
            // 
            this.rbLogAmplitude.AutoSize = true;
            this.rbLogAmplitude.Location = new System.Drawing.Point(6, 16);
            this.rbLogAmplitude.Name = "rbLogAmplitude";
            this.rbLogAmplitude.Size = new System.Drawing.Size(43, 17);
            this.rbLogAmplitude.TabIndex = 20;
            this.rbLogAmplitude.TabStop = true;
            this.rbLogAmplitude.Text = "Log";
            this.rbLogAmplitude.UseVisualStyleBackColor = true;
            this.rbLogAmplitude.CheckedChanged += new System.EventHandler(this.rbLogAmplitude_CheckedChanged);
            // 
            // dbLowerLimitLabel
            // 
            this.dbLowerLimitLabel.AutoSize = true;
            this.dbLowerLimitLabel.Location = new System.Drawing.Point(82, 43);
            this.dbLowerLimitLabel.Name = "dbLowerLimitLabel";
            this.dbLowerLimitLabel.Size = new System.Drawing.Size(81, 13);
            this.dbLowerLimitLabel.TabIndex = 16;
            this.dbLowerLimitLabel.Text = "Lower limit (dB):";
            // 
            // dbUpperLimitLabel
            // 
            this.dbUpperLimitLabel.AutoSize = true;
            this.dbUpperLimitLabel.Location = new System.Drawing.Point(82, 18);
            this.dbUpperLimitLabel.Name = "dbUpperLimitLabel";
            this.dbUpperLimitLabel.Size = new System.Drawing.Size(81, 13);
            this.dbUpperLimitLabel.TabIndex = 9;
            this.dbUpperLimitLabel.Text = "Upper limit (dB):";
            // 
            // LinearLowerLimitLabel
            // 
            this.LinearLowerLimitLabel.AutoSize = true;
            this.LinearLowerLimitLabel.Location = new System.Drawing.Point(82, 43);
            this.LinearLowerLimitLabel.Name = "LinearLowerLimitLabel";
            this.LinearLowerLimitLabel.Size = new System.Drawing.Size(88, 13);
            this.LinearLowerLimitLabel.TabIndex = 24;
            this.LinearLowerLimitLabel.Text = "Lower limit (ratio):";
            // 
            // linearUpperLimitLabel
            // 
            this.linearUpperLimitLabel.AutoSize = true;
            this.linearUpperLimitLabel.Location = new System.Drawing.Point(82, 18);
            this.linearUpperLimitLabel.Name = "linearUpperLimitLabel";
            this.linearUpperLimitLabel.Size = new System.Drawing.Size(88, 13);
            this.linearUpperLimitLabel.TabIndex = 23;
            this.linearUpperLimitLabel.Text = "Upper limit (ratio):";
            // 
            // m_configControls
            // 
            this.m_configControls.AutoScroll = true;
            this.m_configControls.AutoSize = true;
            this.m_configControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_configControls.Controls.Add(this.gbVisibility);
            this.m_configControls.Controls.Add(this.gbAmplitudeScaling);
            this.m_configControls.Controls.Add(this.gbZoom);
            this.m_configControls.Controls.Add(this.gbFrequencyScaling);
            this.m_configControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_configControls.Location = new System.Drawing.Point(2, 29);
            this.m_configControls.Margin = new System.Windows.Forms.Padding(2);
            this.m_configControls.Name = "m_configControls";
            this.m_configControls.Size = new System.Drawing.Size(716, 144);
            this.m_configControls.TabIndex = 10;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tlpMain, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_configControls, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(720, 426);
            this.tableLayoutPanel1.TabIndex = 11;
            // 
            // panel2
            // 
            this.panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel2.Controls.Add(this.configureGraphLabel);
            this.panel2.Controls.Add(this.m_plusMinusButton);
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(180, 21);
            this.panel2.TabIndex = 1;
            // 
            // configureGraphLabel
            // 
            this.configureGraphLabel.AutoSize = true;
            this.configureGraphLabel.Location = new System.Drawing.Point(23, 4);
            this.configureGraphLabel.Name = "configureGraphLabel";
            this.configureGraphLabel.Size = new System.Drawing.Size(128, 13);
            this.configureGraphLabel.TabIndex = 1;
            this.configureGraphLabel.Text = "Hide graph configurations";
            this.configureGraphLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.configureGraphLabel.Click += new System.EventHandler(this.configureGraphLabel_Click);
            // 
            // m_plusMinusButton
            // 
            this.m_plusMinusButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_plusMinusButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_plusMinusButton.Font = new System.Drawing.Font("Symbol", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.m_plusMinusButton.Location = new System.Drawing.Point(2, 3);
            this.m_plusMinusButton.Name = "m_plusMinusButton";
            this.m_plusMinusButton.Size = new System.Drawing.Size(15, 15);
            this.m_plusMinusButton.TabIndex = 1;
            this.m_plusMinusButton.Text = "-";
            this.m_plusMinusButton.UseVisualStyleBackColor = true;
            this.m_plusMinusButton.Click += new System.EventHandler(this.m_plusMinusButton_Click);
            // 
            // CyFILTResponseControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CyFILTResponseControl";
            this.Size = new System.Drawing.Size(720, 426);
            this.contextMenuStrip2.ResumeLayout(false);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.tlpMain.ResumeLayout(false);
            this.gbZoom.ResumeLayout(false);
            this.gbZoom.PerformLayout();
            this.gbVisibility.ResumeLayout(false);
            this.gbVisibility.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.gbFrequencyScaling.ResumeLayout(false);
            this.gbFrequencyScaling.PerformLayout();
            this.gbAmplitudeScaling.ResumeLayout(false);
            this.gbAmplitudeScaling.PerformLayout();
            this.m_configControls.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Steema.TeeChart.TChart tcTimeDomain;
        private Steema.TeeChart.Styles.Line sToneBurstInput;
        private Steema.TeeChart.Styles.Line sImpulse;
        private Steema.TeeChart.Styles.Line sStep;
        private Steema.TeeChart.Axis axis3;
        private Steema.TeeChart.Axis axis4;
        private Steema.TeeChart.Axis axis5;
        private Steema.TeeChart.TChart tcFrequencyDomain;
        private Steema.TeeChart.Axis axis1;
        private Steema.TeeChart.Axis axis2;
        private Steema.TeeChart.Styles.Line sAmplitude;
        private Steema.TeeChart.Styles.Line sPhase;
        private Steema.TeeChart.Styles.Line sGroupDelay;
        private Steema.TeeChart.TChart tcPoleZero;
        private Steema.TeeChart.Styles.PolarBar sPoleZero;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.ImageList iconsList;
        private System.Windows.Forms.GroupBox gbZoom;
        private System.Windows.Forms.GroupBox gbVisibility;
        private System.Windows.Forms.CheckBox cbPoleZero;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.CheckBox cbToneResponseWave;
        private System.Windows.Forms.CheckBox checkBox7;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox cbToneInputWave;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox1;
        private Steema.TeeChart.Styles.Line sToneBurstOutput;
        private System.Windows.Forms.ComboBox cbZoom;
        private System.Windows.Forms.ComboBox cbGainScale;
        private System.Windows.Forms.ComboBox cbPhase;
        private System.Windows.Forms.ComboBox cbGroupDelay;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbMinFrequency;
        private System.Windows.Forms.TextBox tbMaxFrequency;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.GroupBox gbFrequencyScaling;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbFrequency;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbTimeBase;
        private System.Windows.Forms.RadioButton rbLogFrequency;
        private System.Windows.Forms.RadioButton rbLinearFrequency;
        private System.Windows.Forms.GroupBox gbAmplitudeScaling;
        private System.Windows.Forms.RadioButton rbLinearAmplitude;
        private System.Windows.Forms.RadioButton rbLogAmplitude;
        private System.Windows.Forms.TextBox tbMinAmplitude;
        private System.Windows.Forms.Label dbLowerLimitLabel;
        private System.Windows.Forms.Label dbUpperLimitLabel;
        private System.Windows.Forms.TextBox tbMaxAmplitude;
        private System.Windows.Forms.Label LinearLowerLimitLabel;
        private System.Windows.Forms.Label linearUpperLimitLabel;
        private System.Windows.Forms.Panel m_configControls;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label configureGraphLabel;
        private System.Windows.Forms.Button m_plusMinusButton;
        private System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem2;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
