namespace BLE_PDL_v2_10.Controls
{
    partial class CyConnectionEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyConnectionEditor));
            this.m_numConnTimeout = new System.Windows.Forms.NumericUpDown();
            this.m_numConnSlaveLatency = new System.Windows.Forms.NumericUpDown();
            this.m_numConnIntervalMax = new System.Windows.Forms.NumericUpDown();
            this.m_numConnIntervalMin = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.m_chbConnIntervalMin = new System.Windows.Forms.CheckBox();
            this.m_chbConnIntervalMax = new System.Windows.Forms.CheckBox();
            this.m_chbConnTimeout = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnSlaveLatency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnIntervalMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnIntervalMin)).BeginInit();
            this.SuspendLayout();
            // 
            // m_numConnTimeout
            // 
            resources.ApplyResources(this.m_numConnTimeout, "m_numConnTimeout");
            this.m_numConnTimeout.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numConnTimeout.Name = "m_numConnTimeout";
            this.m_numConnTimeout.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numConnSlaveLatency
            // 
            resources.ApplyResources(this.m_numConnSlaveLatency, "m_numConnSlaveLatency");
            this.m_numConnSlaveLatency.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numConnSlaveLatency.Name = "m_numConnSlaveLatency";
            this.m_numConnSlaveLatency.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numConnIntervalMax
            // 
            this.m_numConnIntervalMax.DecimalPlaces = 2;
            resources.ApplyResources(this.m_numConnIntervalMax, "m_numConnIntervalMax");
            this.m_numConnIntervalMax.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numConnIntervalMax.Name = "m_numConnIntervalMax";
            this.m_numConnIntervalMax.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numConnIntervalMin
            // 
            this.m_numConnIntervalMin.DecimalPlaces = 2;
            resources.ApplyResources(this.m_numConnIntervalMin, "m_numConnIntervalMin");
            this.m_numConnIntervalMin.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numConnIntervalMin.Name = "m_numConnIntervalMin";
            this.m_numConnIntervalMin.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // m_chbConnIntervalMin
            // 
            resources.ApplyResources(this.m_chbConnIntervalMin, "m_chbConnIntervalMin");
            this.m_chbConnIntervalMin.Checked = true;
            this.m_chbConnIntervalMin.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chbConnIntervalMin.Name = "m_chbConnIntervalMin";
            this.m_chbConnIntervalMin.UseVisualStyleBackColor = true;
            this.m_chbConnIntervalMin.CheckedChanged += new System.EventHandler(this.m_chbConnection_CheckedChanged);
            // 
            // m_chbConnIntervalMax
            // 
            resources.ApplyResources(this.m_chbConnIntervalMax, "m_chbConnIntervalMax");
            this.m_chbConnIntervalMax.Checked = true;
            this.m_chbConnIntervalMax.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chbConnIntervalMax.Name = "m_chbConnIntervalMax";
            this.m_chbConnIntervalMax.UseVisualStyleBackColor = true;
            this.m_chbConnIntervalMax.CheckedChanged += new System.EventHandler(this.m_chbConnection_CheckedChanged);
            // 
            // m_chbConnTimeout
            // 
            resources.ApplyResources(this.m_chbConnTimeout, "m_chbConnTimeout");
            this.m_chbConnTimeout.Checked = true;
            this.m_chbConnTimeout.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_chbConnTimeout.Name = "m_chbConnTimeout";
            this.m_chbConnTimeout.UseVisualStyleBackColor = true;
            this.m_chbConnTimeout.CheckedChanged += new System.EventHandler(this.m_chbConnection_CheckedChanged);
            // 
            // CyConnectionEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_chbConnTimeout);
            this.Controls.Add(this.m_chbConnIntervalMax);
            this.Controls.Add(this.m_chbConnIntervalMin);
            this.Controls.Add(this.m_numConnTimeout);
            this.Controls.Add(this.m_numConnSlaveLatency);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.m_numConnIntervalMax);
            this.Controls.Add(this.m_numConnIntervalMin);
            this.Controls.Add(this.label13);
            this.Name = "CyConnectionEditor";
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnSlaveLatency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnIntervalMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numConnIntervalMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown m_numConnTimeout;
        private System.Windows.Forms.NumericUpDown m_numConnSlaveLatency;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown m_numConnIntervalMax;
        private System.Windows.Forms.NumericUpDown m_numConnIntervalMin;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox m_chbConnIntervalMin;
        private System.Windows.Forms.CheckBox m_chbConnIntervalMax;
        private System.Windows.Forms.CheckBox m_chbConnTimeout;
    }
}
