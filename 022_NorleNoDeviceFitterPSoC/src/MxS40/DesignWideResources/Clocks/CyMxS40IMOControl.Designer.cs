namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    partial class CyMxS40IMOControl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_lblAccuracy = new System.Windows.Forms.Label();
            this.m_lblTrim = new System.Windows.Forms.Label();
            this.m_cboTrim = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_lblAccuracy
            // 
            this.m_lblAccuracy.AutoSize = true;
            this.m_lblAccuracy.BackColor = System.Drawing.Color.Transparent;
            this.m_lblAccuracy.ForeColor = System.Drawing.Color.Black;
            this.m_lblAccuracy.Location = new System.Drawing.Point(5, 32);
            this.m_lblAccuracy.Name = "m_freqLabel";
            this.m_lblAccuracy.Size = new System.Drawing.Size(117, 17);
            this.m_lblAccuracy.TabIndex = 2;
            this.m_lblAccuracy.Text = "Accuracy: ";
            // 
            // m_lblTrim
            // 
            this.m_lblTrim.AutoSize = true;
            this.m_lblTrim.BackColor = System.Drawing.Color.Transparent;
            this.m_lblTrim.ForeColor = System.Drawing.Color.Black;
            this.m_lblTrim.Location = new System.Drawing.Point(5, 52);
            this.m_lblTrim.Name = "m_lblTrim";
            this.m_lblTrim.Size = new System.Drawing.Size(68, 17);
            this.m_lblTrim.TabIndex = 5;
            this.m_lblTrim.Text = "Trim with:";
            // 
            // m_cboTrim
            // 
            this.m_cboTrim.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cboTrim.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboTrim.FormattingEnabled = true;
            this.m_cboTrim.Location = new System.Drawing.Point(95, 44);
            this.m_cboTrim.Name = "m_cboTrim";
            this.m_cboTrim.Size = new System.Drawing.Size(77, 24);
            this.m_cboTrim.TabIndex = 3;
            // 
            // CyMxS40IMOControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_cboTrim);
            this.Controls.Add(this.m_lblTrim);
            this.Controls.Add(this.m_lblAccuracy);
            this.Name = "CyMxS40IMOControl";
            this.Size = new System.Drawing.Size(185, 77);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_lblAccuracy;
        private System.Windows.Forms.Label m_lblTrim;
        private System.Windows.Forms.ComboBox m_cboTrim;
    }
}
