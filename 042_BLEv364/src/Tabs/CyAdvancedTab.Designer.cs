namespace BLE_v3_64.Tabs
{
    partial class CyAdvancedTab
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.m_chbUseDeepSleep = new System.Windows.Forms.CheckBox();
            this.m_chbEnablePAControl = new System.Windows.Forms.CheckBox();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.m_chbEnableLnaRxOutput = new System.Windows.Forms.CheckBox();
            this.m_chbEnablePaTxOutput = new System.Windows.Forms.CheckBox();
            this.m_chbEnablePaLnaOutput = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_chbUseDeepSleep
            // 
            this.m_chbUseDeepSleep.AutoSize = true;
            this.m_chbUseDeepSleep.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbUseDeepSleep.Location = new System.Drawing.Point(13, 11);
            this.m_chbUseDeepSleep.Name = "m_chbUseDeepSleep";
            this.m_chbUseDeepSleep.Size = new System.Drawing.Size(310, 17);
            this.m_chbUseDeepSleep.TabIndex = 14;
            this.m_chbUseDeepSleep.Text = "Use BLE low power mode (external watch crystal is required)";
            this.m_chbUseDeepSleep.UseVisualStyleBackColor = true;
            this.m_chbUseDeepSleep.CheckedChanged += new System.EventHandler(this.m_chbUseDeepSleep_CheckedChanged);
            // 
            // m_chbEnablePAControl
            // 
            this.m_chbEnablePAControl.AutoSize = true;
            this.m_chbEnablePAControl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbEnablePAControl.Location = new System.Drawing.Point(13, 34);
            this.m_chbEnablePAControl.Name = "m_chbEnablePAControl";
            this.m_chbEnablePAControl.Size = new System.Drawing.Size(327, 17);
            this.m_chbEnablePAControl.TabIndex = 15;
            this.m_chbEnablePAControl.Text = "Enable external Power Amplifier control (enables pa_en terminal)";
            this.m_chbEnablePAControl.UseVisualStyleBackColor = true;
            this.m_chbEnablePAControl.CheckedChanged += new System.EventHandler(this.m_chbEnablePAControl_CheckedChanged);
            // 
            // m_chbEnableLnaRxOutput
            // 
            this.m_chbEnableLnaRxOutput.AutoSize = true;
            this.m_chbEnableLnaRxOutput.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbEnableLnaRxOutput.Location = new System.Drawing.Point(13, 80);
            this.m_chbEnableLnaRxOutput.Name = "m_chbEnableLnaRxOutput";
            this.m_chbEnableLnaRxOutput.Size = new System.Drawing.Size(207, 17);
            this.m_chbEnableLnaRxOutput.TabIndex = 19;
            this.m_chbEnableLnaRxOutput.Text = "Enable external LNA Rx control output";
            this.m_chbEnableLnaRxOutput.UseVisualStyleBackColor = true;
            this.m_chbEnableLnaRxOutput.CheckedChanged += new System.EventHandler(this.m_chbEnableLnaRxOutput_CheckedChanged);
            // 
            // m_chbEnablePaTxOutput
            // 
            this.m_chbEnablePaTxOutput.AutoSize = true;
            this.m_chbEnablePaTxOutput.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbEnablePaTxOutput.Location = new System.Drawing.Point(13, 57);
            this.m_chbEnablePaTxOutput.Name = "m_chbEnablePaTxOutput";
            this.m_chbEnablePaTxOutput.Size = new System.Drawing.Size(199, 17);
            this.m_chbEnablePaTxOutput.TabIndex = 18;
            this.m_chbEnablePaTxOutput.Text = "Enable external PA Tx control output";
            this.m_chbEnablePaTxOutput.UseVisualStyleBackColor = true;
            this.m_chbEnablePaTxOutput.CheckedChanged += new System.EventHandler(this.m_chbEnablePaTxOutput_CheckedChanged);
            // 
            // m_chbEnablePaLnaOutput
            // 
            this.m_chbEnablePaLnaOutput.AutoSize = true;
            this.m_chbEnablePaLnaOutput.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbEnablePaLnaOutput.Location = new System.Drawing.Point(13, 34);
            this.m_chbEnablePaLnaOutput.Name = "m_chbEnablePaLnaOutput";
            this.m_chbEnablePaLnaOutput.Size = new System.Drawing.Size(425, 17);
            this.m_chbEnablePaLnaOutput.TabIndex = 17;
            this.m_chbEnablePaLnaOutput.Text = "Enable external Power Amplifier (PA) or Low Noise Amplifier (LNA) chip enable outp" +
    "ut";
            this.m_chbEnablePaLnaOutput.UseVisualStyleBackColor = true;
            this.m_chbEnablePaLnaOutput.CheckedChanged += new System.EventHandler(this.m_chbEnablePaLnaOutput_CheckedChanged);
            // 
            // CyAdvancedTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_chbEnableLnaRxOutput);
            this.Controls.Add(this.m_chbEnablePaTxOutput);
            this.Controls.Add(this.m_chbEnablePaLnaOutput);
            this.Controls.Add(this.m_chbUseDeepSleep);
            this.Controls.Add(this.m_chbEnablePAControl);
            this.Name = "CyAdvancedTab";
            this.Size = new System.Drawing.Size(444, 359);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox m_chbUseDeepSleep;
        private System.Windows.Forms.CheckBox m_chbEnablePAControl;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.CheckBox m_chbEnableLnaRxOutput;
        private System.Windows.Forms.CheckBox m_chbEnablePaTxOutput;
        private System.Windows.Forms.CheckBox m_chbEnablePaLnaOutput;
    }
}
