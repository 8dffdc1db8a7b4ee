namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    partial class CyMxS40PILOControl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_lblAccuracy = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lblAccuracy
            // 
            this.m_lblAccuracy.AutoSize = true;
            this.m_lblAccuracy.BackColor = System.Drawing.Color.Transparent;
            this.m_lblAccuracy.ForeColor = System.Drawing.Color.Black;
            this.m_lblAccuracy.Location = new System.Drawing.Point(5, 32);
            this.m_lblAccuracy.Name = "m_lblFreq";
            this.m_lblAccuracy.Size = new System.Drawing.Size(70, 17);
            this.m_lblAccuracy.TabIndex = 4;
            this.m_lblAccuracy.Text = "Accuracy: ";
            // 
            // CyILOControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_lblAccuracy);
            this.Name = "CyILOControl";
            this.Size = new System.Drawing.Size(214, 60);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_lblAccuracy;
    }
}
