namespace CapSense.Tuner.Controls.Options {
    partial class CySnrOptionsControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.m_numSnrPass = new System.Windows.Forms.NumericUpDown();
            this.m_numSignalCount = new System.Windows.Forms.NumericUpDown();
            this.m_numNoiseCount = new System.Windows.Forms.NumericUpDown();
            this.m_lblSnrPass = new System.Windows.Forms.Label();
            this.m_lblSampleCount = new System.Windows.Forms.Label();
            this.m_lblNoiseCount = new System.Windows.Forms.Label();
            this.m_lblNoiseMethod = new System.Windows.Forms.Label();
            this.m_cbNoiseMethod = new System.Windows.Forms.ComboBox();
            this.m_lblSpikeLimit = new System.Windows.Forms.Label();
            this.m_numSpikeLimit = new System.Windows.Forms.NumericUpDown();
            this.m_errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_numSnrPass)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numSignalCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numNoiseCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numSpikeLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_numSnrPass
            // 
            this.m_numSnrPass.Location = new System.Drawing.Point(199, 74);
            this.m_numSnrPass.Margin = new System.Windows.Forms.Padding(4);
            this.m_numSnrPass.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.m_numSnrPass.Name = "m_numSnrPass";
            this.m_numSnrPass.Size = new System.Drawing.Size(119, 22);
            this.m_numSnrPass.TabIndex = 6;
            this.m_numSnrPass.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.m_numSnrPass.ValueChanged += new System.EventHandler(this.m_numPass_ValueChanged);
            // 
            // m_numSignalCount
            // 
            this.m_numSignalCount.Location = new System.Drawing.Point(199, 44);
            this.m_numSignalCount.Margin = new System.Windows.Forms.Padding(4);
            this.m_numSignalCount.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.m_numSignalCount.Name = "m_numSignalCount";
            this.m_numSignalCount.Size = new System.Drawing.Size(120, 22);
            this.m_numSignalCount.TabIndex = 4;
            this.m_numSignalCount.Value = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.m_numSignalCount.ValueChanged += new System.EventHandler(this.m_numSignalCount_ValueChanged);
            this.m_numSignalCount.Validating += new System.ComponentModel.CancelEventHandler(this.m_numSignalCount_Validating);
            // 
            // m_numNoiseCount
            // 
            this.m_numNoiseCount.Location = new System.Drawing.Point(199, 14);
            this.m_numNoiseCount.Margin = new System.Windows.Forms.Padding(4);
            this.m_numNoiseCount.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.m_numNoiseCount.Name = "m_numNoiseCount";
            this.m_numNoiseCount.Size = new System.Drawing.Size(120, 22);
            this.m_numNoiseCount.TabIndex = 2;
            this.m_numNoiseCount.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.m_numNoiseCount.ValueChanged += new System.EventHandler(this.m_numNoiseCount_ValueChanged);
            this.m_numNoiseCount.Validating += new System.ComponentModel.CancelEventHandler(this.m_numNoiseCount_Validating);
            // 
            // m_lblSnrPass
            // 
            this.m_lblSnrPass.AutoSize = true;
            this.m_lblSnrPass.Location = new System.Drawing.Point(13, 76);
            this.m_lblSnrPass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblSnrPass.Name = "m_lblSnrPass";
            this.m_lblSnrPass.Size = new System.Drawing.Size(113, 17);
            this.m_lblSnrPass.TabIndex = 5;
            this.m_lblSnrPass.Text = "SNR pass value:";
            // 
            // m_lblSampleCount
            // 
            this.m_lblSampleCount.AutoSize = true;
            this.m_lblSampleCount.Location = new System.Drawing.Point(13, 46);
            this.m_lblSampleCount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblSampleCount.Name = "m_lblSampleCount";
            this.m_lblSampleCount.Size = new System.Drawing.Size(139, 17);
            this.m_lblSampleCount.TabIndex = 3;
            this.m_lblSampleCount.Text = "Signal sample count:";
            // 
            // m_lblNoiseCount
            // 
            this.m_lblNoiseCount.AutoSize = true;
            this.m_lblNoiseCount.Location = new System.Drawing.Point(13, 16);
            this.m_lblNoiseCount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblNoiseCount.Name = "m_lblNoiseCount";
            this.m_lblNoiseCount.Size = new System.Drawing.Size(136, 17);
            this.m_lblNoiseCount.TabIndex = 1;
            this.m_lblNoiseCount.Text = "Noise sample count:";
            // 
            // m_lblNoiseMethod
            // 
            this.m_lblNoiseMethod.AutoSize = true;
            this.m_lblNoiseMethod.Location = new System.Drawing.Point(13, 135);
            this.m_lblNoiseMethod.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblNoiseMethod.Name = "m_lblNoiseMethod";
            this.m_lblNoiseMethod.Size = new System.Drawing.Size(170, 17);
            this.m_lblNoiseMethod.TabIndex = 9;
            this.m_lblNoiseMethod.Text = "Noise calculation method:";
            // 
            // m_cbNoiseMethod
            // 
            this.m_cbNoiseMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbNoiseMethod.FormattingEnabled = true;
            this.m_cbNoiseMethod.Location = new System.Drawing.Point(199, 132);
            this.m_cbNoiseMethod.Margin = new System.Windows.Forms.Padding(4);
            this.m_cbNoiseMethod.Name = "m_cbNoiseMethod";
            this.m_cbNoiseMethod.Size = new System.Drawing.Size(120, 24);
            this.m_cbNoiseMethod.TabIndex = 10;
            this.m_cbNoiseMethod.SelectedIndexChanged += new System.EventHandler(this.m_cbCalcMethod_SelectedIndexChanged);
            this.m_cbNoiseMethod.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.m_cbCalcMethod_Format);
            // 
            // m_lblSpikeLimit
            // 
            this.m_lblSpikeLimit.AutoSize = true;
            this.m_lblSpikeLimit.Location = new System.Drawing.Point(13, 106);
            this.m_lblSpikeLimit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_lblSpikeLimit.Name = "m_lblSpikeLimit";
            this.m_lblSpikeLimit.Size = new System.Drawing.Size(125, 17);
            this.m_lblSpikeLimit.TabIndex = 7;
            this.m_lblSpikeLimit.Text = "Ignored spike limit:";
            // 
            // m_numSpikeLimit
            // 
            this.m_numSpikeLimit.Location = new System.Drawing.Point(199, 103);
            this.m_numSpikeLimit.Margin = new System.Windows.Forms.Padding(4);
            this.m_numSpikeLimit.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.m_numSpikeLimit.Name = "m_numSpikeLimit";
            this.m_numSpikeLimit.Size = new System.Drawing.Size(120, 22);
            this.m_numSpikeLimit.TabIndex = 8;
            this.m_numSpikeLimit.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.m_numSpikeLimit.ValueChanged += new System.EventHandler(this.m_numSpikeLimit_ValueChanged);
            this.m_numSpikeLimit.Validating += new System.ComponentModel.CancelEventHandler(this.m_numSpikeLimit_Validating);
            // 
            // m_errProvider
            // 
            this.m_errProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_errProvider.ContainerControl = this;
            // 
            // CySnrOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_numSpikeLimit);
            this.Controls.Add(this.m_lblSpikeLimit);
            this.Controls.Add(this.m_cbNoiseMethod);
            this.Controls.Add(this.m_lblNoiseMethod);
            this.Controls.Add(this.m_numSnrPass);
            this.Controls.Add(this.m_numSignalCount);
            this.Controls.Add(this.m_numNoiseCount);
            this.Controls.Add(this.m_lblSnrPass);
            this.Controls.Add(this.m_lblSampleCount);
            this.Controls.Add(this.m_lblNoiseCount);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "CySnrOptionsControl";
            this.Size = new System.Drawing.Size(341, 180);
            ((System.ComponentModel.ISupportInitialize)(this.m_numSnrPass)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numSignalCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numNoiseCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numSpikeLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_errProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown m_numSnrPass;
        private System.Windows.Forms.NumericUpDown m_numSignalCount;
        private System.Windows.Forms.NumericUpDown m_numNoiseCount;
        private System.Windows.Forms.Label m_lblSnrPass;
        private System.Windows.Forms.Label m_lblSampleCount;
        private System.Windows.Forms.Label m_lblNoiseCount;
        private System.Windows.Forms.Label m_lblNoiseMethod;
        private System.Windows.Forms.ComboBox m_cbNoiseMethod;
        private System.Windows.Forms.Label m_lblSpikeLimit;
        private System.Windows.Forms.NumericUpDown m_numSpikeLimit;
        private System.Windows.Forms.ErrorProvider m_errProvider;
    }
}
