namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    partial class CyClkSwdogControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PreformDispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_divComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_divComboBox
            // 
            this.m_divComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.m_divComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_divComboBox.FormattingEnabled = true;
            this.m_divComboBox.Location = new System.Drawing.Point(3, 37);
            this.m_divComboBox.Name = "m_divComboBox";
            this.m_divComboBox.Size = new System.Drawing.Size(112, 24);
            this.m_divComboBox.TabIndex = 2;
            // 
            // CyClkSwdogControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_divComboBox);
            this.Name = "CyClkSwdogControl";
            this.Size = new System.Drawing.Size(125, 74);
            this.Controls.SetChildIndex(this.m_divComboBox, 0);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox m_divComboBox;
    }
}
