namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    partial class CyMxS40ILOControl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_lblAccuracy = new System.Windows.Forms.Label();
            this.m_cbRunInHibernation = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_lblAccuracy
            // 
            this.m_lblAccuracy.AutoSize = true;
            this.m_lblAccuracy.BackColor = System.Drawing.Color.Transparent;
            this.m_lblAccuracy.ForeColor = System.Drawing.Color.Black;
            this.m_lblAccuracy.Location = new System.Drawing.Point(3, 32);
            this.m_lblAccuracy.Name = "m_lblFreq";
            this.m_lblAccuracy.Size = new System.Drawing.Size(74, 17);
            this.m_lblAccuracy.TabIndex = 4;
            this.m_lblAccuracy.Text = "Accuracy: ";
            // 
            // m_cbRunInHibernation
            // 
            this.m_cbRunInHibernation.AutoSize = true;
            this.m_cbRunInHibernation.BackColor = System.Drawing.Color.Transparent;
            this.m_cbRunInHibernation.Location = new System.Drawing.Point(6, 52);
            this.m_cbRunInHibernation.Name = "m_cbRunInHibernation";
            this.m_cbRunInHibernation.Size = new System.Drawing.Size(173, 21);
            this.m_cbRunInHibernation.TabIndex = 5;
            this.m_cbRunInHibernation.Text = "Run in hibernate mode";
            this.m_cbRunInHibernation.UseVisualStyleBackColor = false;
            // 
            // CyMxS40ILOControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_cbRunInHibernation);
            this.Controls.Add(this.m_lblAccuracy);
            this.Name = "CyMxS40ILOControl";
            this.Size = new System.Drawing.Size(214, 84);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_lblAccuracy;
        private System.Windows.Forms.CheckBox m_cbRunInHibernation;
    }
}
