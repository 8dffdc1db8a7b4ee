/*
 * Lays out the CPU clock editor. A "Divider:" label sits beside the spinner, which stretches with
 * the control width. A right-aligned frequency label reads "? MHz" until PutModelDataInEditor
 * fills it.
 */
using System.Windows.Forms;
using System.Drawing;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	partial class CyMxS40CpuClkControl
	{
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_freqNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.m_freqLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(3, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Divider:";
            // 
            // m_freqNumericUpDown
            // 
            this.m_freqNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_freqNumericUpDown.Location = new System.Drawing.Point(77, 32);
            this.m_freqNumericUpDown.Name = "m_freqNumericUpDown";
            this.m_freqNumericUpDown.Size = new System.Drawing.Size(65, 22);
            this.m_freqNumericUpDown.TabIndex = 3;
            // 
            // m_freqLabel
            // 
            this.m_freqLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_freqLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_freqLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_freqLabel.ForeColor = System.Drawing.Color.Black;
            this.m_freqLabel.Location = new System.Drawing.Point(3, 58);
            this.m_freqLabel.Name = "m_freqLabel";
            this.m_freqLabel.Size = new System.Drawing.Size(141, 17);
            this.m_freqLabel.TabIndex = 4;
            this.m_freqLabel.Text = "? MHz";
            this.m_freqLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CyMxS40CpuClkControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_freqLabel);
            this.Controls.Add(this.m_freqNumericUpDown);
            this.Controls.Add(this.label1);
            this.Name = "CyMxS40CpuClkControl";
            this.Size = new System.Drawing.Size(154, 87);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Label label1;
        private NumericUpDown m_freqNumericUpDown;
        private Label m_freqLabel;
	}
}
