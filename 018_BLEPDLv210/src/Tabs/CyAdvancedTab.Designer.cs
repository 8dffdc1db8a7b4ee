using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BLE_PDL_v2_10.Tabs
{
    public partial class CyAdvancedTab
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            this.m_chbEnablePaLnaOutput = new System.Windows.Forms.CheckBox();
            this.m_chbEnablePaTxOutput = new System.Windows.Forms.CheckBox();
            this.m_chbEnableLnaRxOutput = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_chbUseDeepSleep
            // 
            this.m_chbUseDeepSleep.AutoSize = true;
            this.m_chbUseDeepSleep.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbUseDeepSleep.Location = new System.Drawing.Point(13, 11);
            this.m_chbUseDeepSleep.Name = "m_chbUseDeepSleep";
            this.m_chbUseDeepSleep.Size = new System.Drawing.Size(310, 17);
            this.m_chbUseDeepSleep.TabIndex = 0;
            this.m_chbUseDeepSleep.Text = "Use BLE low power mode (external watch crystal is required)";
            this.m_chbUseDeepSleep.UseVisualStyleBackColor = true;
            this.m_chbUseDeepSleep.CheckedChanged += new System.EventHandler(this.m_chbUseDeepSleep_CheckedChanged);
            // 
            // m_chbEnablePaLnaOutput
            // 
            this.m_chbEnablePaLnaOutput.AutoSize = true;
            this.m_chbEnablePaLnaOutput.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbEnablePaLnaOutput.Location = new System.Drawing.Point(13, 34);
            this.m_chbEnablePaLnaOutput.Name = "m_chbEnablePaLnaOutput";
            this.m_chbEnablePaLnaOutput.Size = new System.Drawing.Size(425, 17);
            this.m_chbEnablePaLnaOutput.TabIndex = 1;
            this.m_chbEnablePaLnaOutput.Text = "Enable external Power Amplifier (PA) or Low Noise Amplifier (LNA) chip enable outp" +
                "ut";
            this.m_chbEnablePaLnaOutput.UseVisualStyleBackColor = true;
            this.m_chbEnablePaLnaOutput.CheckedChanged += new System.EventHandler(this.m_chbEnablePaLnaOutput_CheckedChanged);
            // 
            // m_chbEnablePaTxOutput
            // 
            this.m_chbEnablePaTxOutput.AutoSize = true;
            this.m_chbEnablePaTxOutput.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbEnablePaTxOutput.Location = new System.Drawing.Point(13, 57);
            this.m_chbEnablePaTxOutput.Name = "m_chbEnablePaTxOutput";
            this.m_chbEnablePaTxOutput.Size = new System.Drawing.Size(199, 17);
            this.m_chbEnablePaTxOutput.TabIndex = 2;
            this.m_chbEnablePaTxOutput.Text = "Enable external PA Tx control output";
            this.m_chbEnablePaTxOutput.UseVisualStyleBackColor = true;
            this.m_chbEnablePaTxOutput.CheckedChanged += new System.EventHandler(this.m_chbEnablePaTxOutput_CheckedChanged);
            // 
            // m_chbEnableLnaRxOutput
            // 
            this.m_chbEnableLnaRxOutput.AutoSize = true;
            this.m_chbEnableLnaRxOutput.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_chbEnableLnaRxOutput.Location = new System.Drawing.Point(13, 80);
            this.m_chbEnableLnaRxOutput.Name = "m_chbEnableLnaRxOutput";
            this.m_chbEnableLnaRxOutput.Size = new System.Drawing.Size(207, 17);
            this.m_chbEnableLnaRxOutput.TabIndex = 3;
            this.m_chbEnableLnaRxOutput.Text = "Enable external LNA Rx control output";
            this.m_chbEnableLnaRxOutput.UseVisualStyleBackColor = true;
            this.m_chbEnableLnaRxOutput.CheckedChanged += new System.EventHandler(this.m_chbEnableLnaRxOutput_CheckedChanged);
            // 
            // CyAdvancedTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_chbEnableLnaRxOutput);
            this.Controls.Add(this.m_chbEnablePaTxOutput);
            this.Controls.Add(this.m_chbUseDeepSleep);
            this.Controls.Add(this.m_chbEnablePaLnaOutput);
            this.Name = "CyAdvancedTab";
            this.Size = new System.Drawing.Size(441, 332);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox m_chbUseDeepSleep;
        private System.Windows.Forms.CheckBox m_chbEnablePaLnaOutput;
        private System.Windows.Forms.CheckBox m_chbEnablePaTxOutput;
        private System.Windows.Forms.CheckBox m_chbEnableLnaRxOutput;
    }
}
