namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    partial class CyHobtoMuxControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyHobtoMuxControl));
            this.m_srcComboBox = new System.Windows.Forms.ComboBox();
            this.m_errControl = new NorleNo.Common.Base.Controls.CyErrControl();
            this.m_lblName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_srcComboBox
            // 
            this.m_srcComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_srcComboBox.FormattingEnabled = true;
            this.m_srcComboBox.Location = new System.Drawing.Point(18, 16);
            this.m_srcComboBox.Name = "m_srcComboBox";
            this.m_srcComboBox.Size = new System.Drawing.Size(119, 21);
            this.m_srcComboBox.TabIndex = 3;
            // 
            // m_errControl
            // 
            this.m_errControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_errControl.BackColor = System.Drawing.Color.Transparent;
            this.m_errControl.ErrorText = "";
            this.m_errControl.Location = new System.Drawing.Point(134, 1);
            this.m_errControl.Name = "m_errControl";
            this.m_errControl.Size = new System.Drawing.Size(16, 16);
            this.m_errControl.TabIndex = 2;
            this.m_errControl.Visible = false;
            // 
            // m_lblName
            // 
            this.m_lblName.AutoSize = true;
            this.m_lblName.Location = new System.Drawing.Point(18, 0);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new System.Drawing.Size(38, 13);
            this.m_lblName.TabIndex = 4;
            this.m_lblName.Text = "NAME";
            // 
            // CyHobtoMuxControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_srcComboBox);
            this.Controls.Add(this.m_lblName);
            this.Controls.Add(this.m_errControl);
            this.Name = "CyMuxControl";
            this.Size = new System.Drawing.Size(155, 40);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox m_srcComboBox;
        private NorleNo.Common.Base.Controls.CyErrControl m_errControl;
        private System.Windows.Forms.Label m_lblName;
    }
}
