namespace LIN_v5_0
{
    partial class CyBaudRateTab
    {
        private System.ComponentModel.IContainer components = null;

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
            this.comboBoxBaudRateSelection = new System.Windows.Forms.ComboBox();
            this.checkBoxAutoBaudRateSync = new System.Windows.Forms.CheckBox();
            this.labelNomBaudRate = new System.Windows.Forms.Label();
            this.labeActualBaudRate = new System.Windows.Forms.Label();
            this.labelActualBaudRateField = new System.Windows.Forms.Label();
            this.labelClockFrequencyField = new System.Windows.Forms.Label();
            this.labelClockFrequency = new System.Windows.Forms.Label();
            this.labelDividerField = new System.Windows.Forms.Label();
            this.labelClockDivider = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBoxBaudRateSelection
            // 
            this.comboBoxBaudRateSelection.FormattingEnabled = true;
            this.comboBoxBaudRateSelection.Items.AddRange(new object[] {
            "19200",
            "10417",
            "9600",
            "2400"});
            this.comboBoxBaudRateSelection.Location = new System.Drawing.Point(182, 39);
            this.comboBoxBaudRateSelection.Name = "comboBoxBaudRateSelection";
            this.comboBoxBaudRateSelection.Size = new System.Drawing.Size(107, 21);
            this.comboBoxBaudRateSelection.TabIndex = 49;
            this.comboBoxBaudRateSelection.Leave += new System.EventHandler(this.comboBoxBaudRateSelection_Leave);
            this.comboBoxBaudRateSelection.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxBaudRateSelection_KeyPress);
            this.comboBoxBaudRateSelection.TextChanged += new System.EventHandler(this.comboBoxBaudRateSelection_TextChanged);
            // 
            // checkBoxAutoBaudRateSync
            // 
            this.checkBoxAutoBaudRateSync.AutoSize = true;
            this.checkBoxAutoBaudRateSync.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxAutoBaudRateSync.Location = new System.Drawing.Point(3, 3);
            this.checkBoxAutoBaudRateSync.Name = "checkBoxAutoBaudRateSync";
            this.checkBoxAutoBaudRateSync.Size = new System.Drawing.Size(205, 17);
            this.checkBoxAutoBaudRateSync.TabIndex = 48;
            this.checkBoxAutoBaudRateSync.Text = "Automatic Baud Rate Synchronization";
            this.checkBoxAutoBaudRateSync.UseVisualStyleBackColor = false;
            this.checkBoxAutoBaudRateSync.CheckedChanged += new System.EventHandler(this.checkBoxAutoBaudRateSync_CheckedChanged);
            // 
            // labelNomBaudRate
            // 
            this.labelNomBaudRate.AutoSize = true;
            this.labelNomBaudRate.BackColor = System.Drawing.Color.Transparent;
            this.labelNomBaudRate.Location = new System.Drawing.Point(3, 42);
            this.labelNomBaudRate.Name = "labelNomBaudRate";
            this.labelNomBaudRate.Size = new System.Drawing.Size(176, 13);
            this.labelNomBaudRate.TabIndex = 60;
            this.labelNomBaudRate.Text = "Nominal LIN Bus Baud Rate (baud):";
            // 
            // labeActualBaudRate
            // 
            this.labeActualBaudRate.AutoSize = true;
            this.labeActualBaudRate.Location = new System.Drawing.Point(3, 129);
            this.labeActualBaudRate.Name = "labeActualBaudRate";
            this.labeActualBaudRate.Size = new System.Drawing.Size(168, 13);
            this.labeActualBaudRate.TabIndex = 72;
            this.labeActualBaudRate.Text = "Actual LIN Bus Baud Rate (baud):";
            // 
            // labelActualBaudRateField
            // 
            this.labelActualBaudRateField.BackColor = System.Drawing.SystemColors.Control;
            this.labelActualBaudRateField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelActualBaudRateField.Location = new System.Drawing.Point(182, 125);
            this.labelActualBaudRateField.Name = "labelActualBaudRateField";
            this.labelActualBaudRateField.Size = new System.Drawing.Size(107, 21);
            this.labelActualBaudRateField.TabIndex = 73;
            this.labelActualBaudRateField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelClockFrequencyField
            // 
            this.labelClockFrequencyField.BackColor = System.Drawing.SystemColors.Control;
            this.labelClockFrequencyField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelClockFrequencyField.Location = new System.Drawing.Point(182, 67);
            this.labelClockFrequencyField.Name = "labelClockFrequencyField";
            this.labelClockFrequencyField.Size = new System.Drawing.Size(107, 21);
            this.labelClockFrequencyField.TabIndex = 76;
            this.labelClockFrequencyField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelClockFrequency
            // 
            this.labelClockFrequency.AutoSize = true;
            this.labelClockFrequency.Location = new System.Drawing.Point(3, 71);
            this.labelClockFrequency.Name = "labelClockFrequency";
            this.labelClockFrequency.Size = new System.Drawing.Size(158, 13);
            this.labelClockFrequency.TabIndex = 75;
            this.labelClockFrequency.Text = "Source Clock Frequency (MHz):";
            // 
            // labelDividerField
            // 
            this.labelDividerField.BackColor = System.Drawing.SystemColors.Control;
            this.labelDividerField.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelDividerField.Location = new System.Drawing.Point(182, 96);
            this.labelDividerField.Name = "labelDividerField";
            this.labelDividerField.Size = new System.Drawing.Size(107, 21);
            this.labelDividerField.TabIndex = 79;
            this.labelDividerField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelClockDivider
            // 
            this.labelClockDivider.AutoSize = true;
            this.labelClockDivider.Location = new System.Drawing.Point(3, 100);
            this.labelClockDivider.Name = "labelClockDivider";
            this.labelClockDivider.Size = new System.Drawing.Size(110, 13);
            this.labelClockDivider.TabIndex = 78;
            this.labelClockDivider.Text = "Source Clock Divider:";
            // 
            // CyBaudRateTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelDividerField);
            this.Controls.Add(this.labelClockDivider);
            this.Controls.Add(this.labelClockFrequencyField);
            this.Controls.Add(this.labelClockFrequency);
            this.Controls.Add(this.labelActualBaudRateField);
            this.Controls.Add(this.labeActualBaudRate);
            this.Controls.Add(this.comboBoxBaudRateSelection);
            this.Controls.Add(this.checkBoxAutoBaudRateSync);
            this.Controls.Add(this.labelNomBaudRate);
            this.Name = "CyBaudRateTab";
            this.Size = new System.Drawing.Size(770, 450);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxAutoBaudRateSync;
        private System.Windows.Forms.Label labelNomBaudRate;
        public System.Windows.Forms.ComboBox comboBoxBaudRateSelection;
        private System.Windows.Forms.Label labeActualBaudRate;
        private System.Windows.Forms.Label labelActualBaudRateField;
        private System.Windows.Forms.Label labelClockFrequencyField;
        private System.Windows.Forms.Label labelClockFrequency;
        private System.Windows.Forms.Label labelDividerField;
        private System.Windows.Forms.Label labelClockDivider;
    }
}
