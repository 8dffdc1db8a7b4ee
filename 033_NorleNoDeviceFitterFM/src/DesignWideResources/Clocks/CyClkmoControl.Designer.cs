using System.Windows.Forms;
using NorleNo.Common.Base.Controls;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    partial class CyClkmoControl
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
            if (disposing)
            {
                PreformDispose();
            }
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
        private void InitializeComponent()
        {
            this.m_freqControl = new NorleNo.Common.Base.Controls.CyFreqControl();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_typeComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_waitTimeComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_freqControl
            // 
            this.m_freqControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_freqControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_freqControl.BackColor = System.Drawing.Color.Transparent;
            this.m_freqControl.ConvertWhenSwitchingUnits = false;
            this.m_freqControl.DisplayHzAsOption = false;
            this.m_freqControl.Location = new System.Drawing.Point(70, 67);
            this.m_freqControl.MaximumFreq = null;
            this.m_freqControl.MinimumFreq = null;
            this.m_freqControl.Name = "m_freqControl";
            this.m_freqControl.Size = new System.Drawing.Size(115, 24);
            this.m_freqControl.TabIndex = 5;
            this.m_freqControl.UserCanSetUnits = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(5, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 17);
            this.label1.TabIndex = 4;
            this.label1.Text = "Freq:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(5, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Source:";
            // 
            // m_typeComboBox
            // 
            this.m_typeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_typeComboBox.FormattingEnabled = true;
            this.m_typeComboBox.Items.AddRange(new object[] {
            "ECO",
            "External clock"});
            this.m_typeComboBox.Location = new System.Drawing.Point(70, 37);
            this.m_typeComboBox.Name = "m_typeComboBox";
            this.m_typeComboBox.Size = new System.Drawing.Size(115, 24);
            this.m_typeComboBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(5, 94);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(146, 17);
            this.label3.TabIndex = 6;
            this.label3.Text = "Stabilization wait time:";
            // 
            // m_waitTimeComboBox
            // 
            this.m_waitTimeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_waitTimeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_waitTimeComboBox.FormattingEnabled = true;
            this.m_waitTimeComboBox.Location = new System.Drawing.Point(8, 114);
            this.m_waitTimeComboBox.Name = "m_waitTimeComboBox";
            this.m_waitTimeComboBox.Size = new System.Drawing.Size(177, 24);
            this.m_waitTimeComboBox.TabIndex = 7;
            // 
            // CyClkmoControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_waitTimeComboBox);
            this.Controls.Add(this.m_typeComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_freqControl);
            this.Name = "CyClkmoControl";
            this.Size = new System.Drawing.Size(199, 148);
            this.Controls.SetChildIndex(this.m_freqControl, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.m_typeComboBox, 0);
            this.Controls.SetChildIndex(this.m_waitTimeComboBox, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CyFreqControl m_freqControl;
        private Label label1;
        private Label label2;
        private ComboBox m_typeComboBox;
        private Label label3;
        private ComboBox m_waitTimeComboBox;
    }
}
