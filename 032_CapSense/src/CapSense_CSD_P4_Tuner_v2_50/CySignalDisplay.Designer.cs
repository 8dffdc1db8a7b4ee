namespace CapSense_CSD_P4_Tuner_v2_50
{
    partial class CySignalDisplay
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CySignalDisplay));
            this.tChartBar = new Steema.TeeChart.TChart();
            this.m_signalBar = new Steema.TeeChart.Styles.Bar();
            this.annotationMaxLabel = new Steema.TeeChart.Tools.Annotation();
            this.colorLineNoiseThreshold = new Steema.TeeChart.Tools.ColorLine();
            this.colorLineFingerThreshold = new Steema.TeeChart.Tools.ColorLine();
            this.colorLineFTMinusHysteresis = new Steema.TeeChart.Tools.ColorLine();
            this.colorLineFTPlusHysteresis = new Steema.TeeChart.Tools.ColorLine();
            this.SuspendLayout();
            // 
            // tChartBar
            // 
            this.tChartBar.Aspect.View3D = false;
            this.tChartBar.Aspect.ZOffset = 0D;
            this.tChartBar.Axes.Bottom.Automatic = false;
            this.tChartBar.Axes.Bottom.AutomaticMaximum = false;
            this.tChartBar.Axes.Bottom.AutomaticMinimum = false;
            this.tChartBar.Axes.Bottom.Maximum = 1D;
            this.tChartBar.Axes.Bottom.MaximumOffset = 51;
            this.tChartBar.Axes.Bottom.Minimum = -1D;
            this.tChartBar.Axes.Bottom.MinimumOffset = 51;
            this.tChartBar.Axes.Bottom.Visible = false;
            this.tChartBar.Axes.Left.Automatic = false;
            this.tChartBar.Axes.Left.AutomaticMaximum = false;
            this.tChartBar.Axes.Left.AutomaticMinimum = false;
            this.tChartBar.Axes.Left.Maximum = 255D;
            this.tChartBar.Axes.Left.MaximumOffset = 2;
            this.tChartBar.Axes.Left.Minimum = 0D;
            this.tChartBar.Axes.Left.MinimumOffset = 2;
            this.tChartBar.Axes.Left.Visible = false;
            this.tChartBar.Axes.Right.Automatic = false;
            this.tChartBar.Axes.Right.AutomaticMaximum = false;
            this.tChartBar.Axes.Right.AutomaticMinimum = false;
            this.tChartBar.Axes.Right.AxisPen.Visible = false;
            this.tChartBar.Axes.Right.Grid.Visible = false;
            this.tChartBar.Axes.Right.Increment = 10D;
            this.tChartBar.Axes.Right.Labels.Separation = 80;
            this.tChartBar.Axes.Right.Maximum = 255D;
            this.tChartBar.Axes.Right.MaximumOffset = 2;
            this.tChartBar.Axes.Right.Minimum = 0D;
            this.tChartBar.Axes.Right.MinimumOffset = 2;
            this.tChartBar.Axes.Right.MinorTicks.Visible = false;
            this.tChartBar.Axes.Top.Visible = false;
            this.tChartBar.BackColor = System.Drawing.Color.Transparent;
            this.tChartBar.Cursor = System.Windows.Forms.Cursors.Default;
            this.tChartBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tChartBar.Header.Lines = new string[] {
        ""};
            this.tChartBar.Header.Visible = false;
            this.tChartBar.Legend.Visible = false;
            this.tChartBar.Location = new System.Drawing.Point(0, 0);
            this.tChartBar.Name = "tChartBar";
            this.tChartBar.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
            this.tChartBar.Panel.Brush.Color = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            this.tChartBar.Panel.Brush.Gradient.Visible = false;
            this.tChartBar.Panel.Brush.Visible = false;
            this.tChartBar.Panel.MarginBottom = 3D;
            this.tChartBar.Panel.MarginTop = 0D;
            this.tChartBar.Panel.MarginUnits = Steema.TeeChart.PanelMarginUnits.Pixels;
            this.tChartBar.Series.Add(this.m_signalBar);
            this.tChartBar.Size = new System.Drawing.Size(462, 319);
            this.tChartBar.TabIndex = 4;
            this.tChartBar.Tools.Add(this.annotationMaxLabel);
            this.tChartBar.Tools.Add(this.colorLineNoiseThreshold);
            this.tChartBar.Tools.Add(this.colorLineFingerThreshold);
            this.tChartBar.Tools.Add(this.colorLineFTMinusHysteresis);
            this.tChartBar.Tools.Add(this.colorLineFTPlusHysteresis);
            this.tChartBar.Walls.Back.Pen.Color = System.Drawing.Color.FromArgb(128, 128, 128);
            this.tChartBar.Zoom.Allow = false;
            this.tChartBar.AfterDraw += new Steema.TeeChart.PaintChartEventHandler(this.tChartBar_AfterDraw);
            this.tChartBar.SizeChanged += new System.EventHandler(this.tChartBar_SizeChanged);
            // 
            // m_signalBar
            // 
            this.m_signalBar.Brush.Color = System.Drawing.Color.FromArgb(68, 102, 163);
            this.m_signalBar.Brush.Gradient.Direction = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.m_signalBar.Brush.Gradient.EndColor = System.Drawing.Color.FromArgb(192, 236, 254);
            this.m_signalBar.Brush.Gradient.UseMiddle = true;
            this.m_signalBar.Brush.Gradient.Visible = true;
            this.m_signalBar.Color = System.Drawing.Color.FromArgb(68, 102, 163);
            this.m_signalBar.ColorEach = false;
            this.m_signalBar.Marks.Brush.Gradient.Direction = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.m_signalBar.Marks.Brush.Gradient.Visible = true;
            this.m_signalBar.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.m_signalBar.Marks.Callout.ArrowHeadSize = 8;
            this.m_signalBar.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.m_signalBar.Marks.Callout.Distance = 0;
            this.m_signalBar.Marks.Callout.Draw3D = false;
            this.m_signalBar.Marks.Callout.Length = 20;
            this.m_signalBar.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.m_signalBar.Marks.Callout.Visible = false;
            this.m_signalBar.Marks.Visible = false;
            this.m_signalBar.Pen.Color = System.Drawing.Color.FromArgb(41, 61, 98);
            this.m_signalBar.Pen.Transparency = 50;
            this.m_signalBar.Title = "bar1";
            this.m_signalBar.VertAxis = Steema.TeeChart.Styles.VerticalAxis.Right;
            this.m_signalBar.XValues.DataMember = "X";
            this.m_signalBar.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.m_signalBar.YValues.DataMember = "Bar";
            // 
            // annotationMaxLabel
            // 
            this.annotationMaxLabel.AutoSize = true;
            this.annotationMaxLabel.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.annotationMaxLabel.Left = 6;
            this.annotationMaxLabel.Shape.Bottom = -81;
            this.annotationMaxLabel.Shape.CustomPosition = true;
            this.annotationMaxLabel.Shape.Font.Brush.Color = System.Drawing.Color.Gray;
            this.annotationMaxLabel.Shape.Left = 6;
            this.annotationMaxLabel.Shape.Right = 19;
            this.annotationMaxLabel.Shape.Shadow.Visible = true;
            this.annotationMaxLabel.Shape.Top = -100;
            this.annotationMaxLabel.Shape.Transparent = true;
            this.annotationMaxLabel.Top = -100;
            // 
            // colorLineNoiseThreshold
            // 
            this.colorLineNoiseThreshold.Axis = this.tChartBar.Axes.Right;
            this.colorLineNoiseThreshold.DragRepaint = true;
            this.colorLineNoiseThreshold.OriginalCursor = System.Windows.Forms.Cursors.Default;
            this.colorLineNoiseThreshold.Pen.Color = System.Drawing.Color.FromArgb(255, 255, 0);
            this.colorLineNoiseThreshold.Pen.Width = 2;
            this.colorLineNoiseThreshold.Value = 50D;
            this.colorLineNoiseThreshold.DragLine += new System.EventHandler(this.colorLineNoiseThreshold_DragLine);
            this.colorLineNoiseThreshold.EndDragLine += new Steema.TeeChart.Tools.ColorLineToolOnDragEventHandler(this.colorLineNoiseThreshold_EndDragLine);
            // 
            // colorLineFingerThreshold
            // 
            this.colorLineFingerThreshold.Axis = this.tChartBar.Axes.Right;
            this.colorLineFingerThreshold.DragRepaint = true;
            this.colorLineFingerThreshold.OriginalCursor = System.Windows.Forms.Cursors.Default;
            this.colorLineFingerThreshold.Pen.Color = System.Drawing.Color.FromArgb(255, 0, 0);
            this.colorLineFingerThreshold.Pen.Width = 2;
            this.colorLineFingerThreshold.Value = 50D;
            this.colorLineFingerThreshold.DragLine += new System.EventHandler(this.colorLineFingerThreshold_DragLine);
            this.colorLineFingerThreshold.EndDragLine += new Steema.TeeChart.Tools.ColorLineToolOnDragEventHandler(this.colorLineFingerThreshold_EndDragLine);
            // 
            // colorLineFTMinusHysteresis
            // 
            this.colorLineFTMinusHysteresis.Axis = this.tChartBar.Axes.Right;
            this.colorLineFTMinusHysteresis.DragRepaint = true;
            this.colorLineFTMinusHysteresis.OriginalCursor = System.Windows.Forms.Cursors.Default;
            this.colorLineFTMinusHysteresis.Pen.Color = System.Drawing.Color.FromArgb(255, 0, 0);
            this.colorLineFTMinusHysteresis.Pen.Width = 2;
            this.colorLineFTMinusHysteresis.Value = 50D;
            this.colorLineFTMinusHysteresis.DragLine += new System.EventHandler(this.colorLineFTMinusHysteresis_DragLine);
            this.colorLineFTMinusHysteresis.EndDragLine += new Steema.TeeChart.Tools.ColorLineToolOnDragEventHandler(this.colorLineFTMinusHysteresis_EndDragLine);
            // 
            // colorLineFTPlusHysteresis
            // 
            this.colorLineFTPlusHysteresis.Axis = this.tChartBar.Axes.Right;
            this.colorLineFTPlusHysteresis.DragRepaint = true;
            this.colorLineFTPlusHysteresis.OriginalCursor = System.Windows.Forms.Cursors.Default;
            this.colorLineFTPlusHysteresis.Pen.Color = System.Drawing.Color.FromArgb(0, 128, 0);
            this.colorLineFTPlusHysteresis.Pen.Width = 2;
            this.colorLineFTPlusHysteresis.Value = 50D;
            this.colorLineFTPlusHysteresis.DragLine += new System.EventHandler(this.colorLineFTPlusHysteresis_DragLine);
            this.colorLineFTPlusHysteresis.EndDragLine += new Steema.TeeChart.Tools.ColorLineToolOnDragEventHandler(this.colorLineFTPlusHysteresis_EndDragLine);
            // 
            // CySignalDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tChartBar);
            this.Name = "CySignalDisplay";
            this.Size = new System.Drawing.Size(462, 319);
            this.ResumeLayout(false);
        }

        #endregion

        private Steema.TeeChart.Styles.Bar m_signalBar;
        private Steema.TeeChart.Tools.Annotation annotationMaxLabel;
        public Steema.TeeChart.TChart tChartBar;
        private Steema.TeeChart.Tools.ColorLine colorLineNoiseThreshold;
        private Steema.TeeChart.Tools.ColorLine colorLineFingerThreshold;
        private Steema.TeeChart.Tools.ColorLine colorLineFTMinusHysteresis;
        private Steema.TeeChart.Tools.ColorLine colorLineFTPlusHysteresis;
    }
}
