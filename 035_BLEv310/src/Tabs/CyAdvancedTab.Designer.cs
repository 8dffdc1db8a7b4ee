namespace BLE_v3_10.Tabs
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
            this.m_chbUseDeepSleep = new System.Windows.Forms.CheckBox();
            this.m_chbEnablePAControl = new System.Windows.Forms.CheckBox();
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
            // CyAdvancedTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_chbUseDeepSleep);
            this.Controls.Add(this.m_chbEnablePAControl);
            this.Name = "CyAdvancedTab";
            this.Size = new System.Drawing.Size(385, 173);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox m_chbUseDeepSleep;
        private System.Windows.Forms.CheckBox m_chbEnablePAControl;
    }
}
