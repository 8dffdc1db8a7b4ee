namespace BLE_v3_64.Controls
{
    partial class CyCentralEditor
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(CyCentralEditor));
            this.m_gbScan = new System.Windows.Forms.GroupBox();
            this.m_pnlReducedInterval = new System.Windows.Forms.Panel();
            this.m_numScanReducedTimeout = new System.Windows.Forms.NumericUpDown();
            this.m_numScanReducedInterval = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.m_numScanReducedWindow = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.m_numScanFastInterval = new System.Windows.Forms.NumericUpDown();
            this.m_numScanFastTimeout = new System.Windows.Forms.NumericUpDown();
            this.m_numScanFastWindow = new System.Windows.Forms.NumericUpDown();
            this.m_chbScanReducedEnabled = new System.Windows.Forms.CheckBox();
            this.label34 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_cbScanDiscoveryProcedure = new System.Windows.Forms.ComboBox();
            this.m_lblDiscoveryProcedure = new System.Windows.Forms.Label();
            this.m_chbDuplicateFiltering = new System.Windows.Forms.CheckBox();
            this.m_cbScanningState = new System.Windows.Forms.ComboBox();
            this.m_lblScanningState = new System.Windows.Forms.Label();
            this.m_cbScanFilterPolicy = new System.Windows.Forms.ComboBox();
            this.m_lblFilterPolicy = new System.Windows.Forms.Label();
            this.m_chbScanFastTimeout = new System.Windows.Forms.CheckBox();
            this.m_chbScanReducedTimeout = new System.Windows.Forms.CheckBox();
            this.m_gbScan.SuspendLayout();
            this.m_pnlReducedInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastWindow)).BeginInit();
            this.SuspendLayout();
            // 
            // m_gbScan
            // 
            this.m_gbScan.Controls.Add(this.m_chbScanFastTimeout);
            this.m_gbScan.Controls.Add(this.m_pnlReducedInterval);
            this.m_gbScan.Controls.Add(this.m_numScanFastInterval);
            this.m_gbScan.Controls.Add(this.m_numScanFastTimeout);
            this.m_gbScan.Controls.Add(this.m_numScanFastWindow);
            this.m_gbScan.Controls.Add(this.m_chbScanReducedEnabled);
            this.m_gbScan.Controls.Add(this.label34);
            this.m_gbScan.Controls.Add(this.label2);
            this.m_gbScan.Controls.Add(this.label1);
            resources.ApplyResources(this.m_gbScan, "m_gbScan");
            this.m_gbScan.Name = "m_gbScan";
            this.m_gbScan.TabStop = false;
            // 
            // m_pnlReducedInterval
            // 
            this.m_pnlReducedInterval.Controls.Add(this.m_chbScanReducedTimeout);
            this.m_pnlReducedInterval.Controls.Add(this.m_numScanReducedTimeout);
            this.m_pnlReducedInterval.Controls.Add(this.m_numScanReducedInterval);
            this.m_pnlReducedInterval.Controls.Add(this.label5);
            this.m_pnlReducedInterval.Controls.Add(this.m_numScanReducedWindow);
            this.m_pnlReducedInterval.Controls.Add(this.label4);
            resources.ApplyResources(this.m_pnlReducedInterval, "m_pnlReducedInterval");
            this.m_pnlReducedInterval.Name = "m_pnlReducedInterval";
            this.m_pnlReducedInterval.EnabledChanged += new System.EventHandler(this.m_pnlReducedInterval_EnabledChanged);
            // 
            // m_numScanReducedTimeout
            // 
            this.m_numScanReducedTimeout.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.m_numScanReducedTimeout, "m_numScanReducedTimeout");
            this.m_numScanReducedTimeout.Name = "m_numScanReducedTimeout";
            this.m_numScanReducedTimeout.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numScanReducedInterval
            // 
            this.m_numScanReducedInterval.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numScanReducedInterval, "m_numScanReducedInterval");
            this.m_numScanReducedInterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numScanReducedInterval.Name = "m_numScanReducedInterval";
            this.m_numScanReducedInterval.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // m_numScanReducedWindow
            // 
            this.m_numScanReducedWindow.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numScanReducedWindow, "m_numScanReducedWindow");
            this.m_numScanReducedWindow.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numScanReducedWindow.Name = "m_numScanReducedWindow";
            this.m_numScanReducedWindow.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_numScanFastInterval
            // 
            this.m_numScanFastInterval.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numScanFastInterval, "m_numScanFastInterval");
            this.m_numScanFastInterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numScanFastInterval.Name = "m_numScanFastInterval";
            this.m_numScanFastInterval.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numScanFastTimeout
            // 
            this.m_numScanFastTimeout.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.m_numScanFastTimeout, "m_numScanFastTimeout");
            this.m_numScanFastTimeout.Name = "m_numScanFastTimeout";
            this.m_numScanFastTimeout.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numScanFastWindow
            // 
            this.m_numScanFastWindow.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numScanFastWindow, "m_numScanFastWindow");
            this.m_numScanFastWindow.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numScanFastWindow.Name = "m_numScanFastWindow";
            this.m_numScanFastWindow.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_chbScanReducedEnabled
            // 
            resources.ApplyResources(this.m_chbScanReducedEnabled, "m_chbScanReducedEnabled");
            this.m_chbScanReducedEnabled.Name = "m_chbScanReducedEnabled";
            this.m_chbScanReducedEnabled.UseVisualStyleBackColor = true;
            this.m_chbScanReducedEnabled.CheckedChanged += new System.EventHandler(this.m_chbScanReducedParams_CheckedChanged);
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_cbScanDiscoveryProcedure
            // 
            this.m_cbScanDiscoveryProcedure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbScanDiscoveryProcedure.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbScanDiscoveryProcedure, "m_cbScanDiscoveryProcedure");
            this.m_cbScanDiscoveryProcedure.Name = "m_cbScanDiscoveryProcedure";
            this.m_cbScanDiscoveryProcedure.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // m_lblDiscoveryProcedure
            // 
            resources.ApplyResources(this.m_lblDiscoveryProcedure, "m_lblDiscoveryProcedure");
            this.m_lblDiscoveryProcedure.Name = "m_lblDiscoveryProcedure";
            // 
            // m_chbDuplicateFiltering
            // 
            resources.ApplyResources(this.m_chbDuplicateFiltering, "m_chbDuplicateFiltering");
            this.m_chbDuplicateFiltering.Name = "m_chbDuplicateFiltering";
            this.m_chbDuplicateFiltering.UseVisualStyleBackColor = true;
            this.m_chbDuplicateFiltering.CheckedChanged += new System.EventHandler(this.m_chbDuplicateFiltering_CheckedChanged);
            // 
            // m_cbScanningState
            // 
            this.m_cbScanningState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbScanningState.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbScanningState, "m_cbScanningState");
            this.m_cbScanningState.Name = "m_cbScanningState";
            this.m_cbScanningState.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // m_lblScanningState
            // 
            resources.ApplyResources(this.m_lblScanningState, "m_lblScanningState");
            this.m_lblScanningState.Name = "m_lblScanningState";
            // 
            // m_cbScanFilterPolicy
            // 
            this.m_cbScanFilterPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbScanFilterPolicy.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbScanFilterPolicy, "m_cbScanFilterPolicy");
            this.m_cbScanFilterPolicy.Name = "m_cbScanFilterPolicy";
            this.m_cbScanFilterPolicy.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // m_lblFilterPolicy
            // 
            resources.ApplyResources(this.m_lblFilterPolicy, "m_lblFilterPolicy");
            this.m_lblFilterPolicy.Name = "m_lblFilterPolicy";
            // 
            // m_chbScanFastTimeout
            // 
            resources.ApplyResources(this.m_chbScanFastTimeout, "m_chbScanFastTimeout");
            this.m_chbScanFastTimeout.Name = "m_chbScanFastTimeout";
            this.m_chbScanFastTimeout.UseVisualStyleBackColor = true;
            this.m_chbScanFastTimeout.CheckedChanged += new System.EventHandler(this.m_chbScanTimeout_CheckedChanged);
            // 
            // m_chbScanReducedTimeout
            // 
            resources.ApplyResources(this.m_chbScanReducedTimeout, "m_chbScanReducedTimeout");
            this.m_chbScanReducedTimeout.Name = "m_chbScanReducedTimeout";
            this.m_chbScanReducedTimeout.UseVisualStyleBackColor = true;
            this.m_chbScanReducedTimeout.CheckedChanged += new System.EventHandler(this.m_chbScanTimeout_CheckedChanged);
            // 
            // CyCentralEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_cbScanFilterPolicy);
            this.Controls.Add(this.m_cbScanningState);
            this.Controls.Add(this.m_cbScanDiscoveryProcedure);
            this.Controls.Add(this.m_lblFilterPolicy);
            this.Controls.Add(this.m_lblScanningState);
            this.Controls.Add(this.m_chbDuplicateFiltering);
            this.Controls.Add(this.m_lblDiscoveryProcedure);
            this.Controls.Add(this.m_gbScan);
            this.Name = "CyCentralEditor";
            this.m_gbScan.ResumeLayout(false);
            this.m_gbScan.PerformLayout();
            this.m_pnlReducedInterval.ResumeLayout(false);
            this.m_pnlReducedInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastWindow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox m_gbScan;
        private System.Windows.Forms.NumericUpDown m_numScanFastInterval;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.NumericUpDown m_numScanReducedInterval;
        private System.Windows.Forms.NumericUpDown m_numScanReducedWindow;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown m_numScanFastWindow;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_cbScanDiscoveryProcedure;
        private System.Windows.Forms.Label m_lblDiscoveryProcedure;
        private System.Windows.Forms.NumericUpDown m_numScanFastTimeout;
        private System.Windows.Forms.CheckBox m_chbDuplicateFiltering;
        private System.Windows.Forms.ComboBox m_cbScanningState;
        private System.Windows.Forms.Label m_lblScanningState;
        private System.Windows.Forms.CheckBox m_chbScanReducedEnabled;
        private System.Windows.Forms.ComboBox m_cbScanFilterPolicy;
        private System.Windows.Forms.Label m_lblFilterPolicy;
        private System.Windows.Forms.Panel m_pnlReducedInterval;
        private System.Windows.Forms.NumericUpDown m_numScanReducedTimeout;
        private System.Windows.Forms.CheckBox m_chbScanFastTimeout;
        private System.Windows.Forms.CheckBox m_chbScanReducedTimeout;
    }
}
