namespace BLE_v3_64.Controls
{
    partial class CyServiceViewer
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyServiceViewer));
            this.m_gbServiceType = new System.Windows.Forms.GroupBox();
            this.m_rbSecondary = new System.Windows.Forms.RadioButton();
            this.m_rbPrimary = new System.Windows.Forms.RadioButton();
            this.m_chlbReferences = new System.Windows.Forms.CheckedListBox();
            this.m_lblReferences = new System.Windows.Forms.Label();
            this.m_gbServiceType.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_gbServiceType
            // 
            this.m_gbServiceType.Controls.Add(this.m_rbSecondary);
            this.m_gbServiceType.Controls.Add(this.m_rbPrimary);
            resources.ApplyResources(this.m_gbServiceType, "m_gbServiceType");
            this.m_gbServiceType.Name = "m_gbServiceType";
            this.m_gbServiceType.TabStop = false;
            // 
            // m_rbSecondary
            // 
            resources.ApplyResources(this.m_rbSecondary, "m_rbSecondary");
            this.m_rbSecondary.Name = "m_rbSecondary";
            this.m_rbSecondary.TabStop = true;
            this.m_rbSecondary.UseVisualStyleBackColor = true;
            this.m_rbSecondary.CheckedChanged += new System.EventHandler(this.m_rbType_CheckedChanged);
            // 
            // m_rbPrimary
            // 
            resources.ApplyResources(this.m_rbPrimary, "m_rbPrimary");
            this.m_rbPrimary.Name = "m_rbPrimary";
            this.m_rbPrimary.TabStop = true;
            this.m_rbPrimary.UseVisualStyleBackColor = true;
            this.m_rbPrimary.CheckedChanged += new System.EventHandler(this.m_rbType_CheckedChanged);
            // 
            // m_chlbReferences
            // 
            this.m_chlbReferences.CheckOnClick = true;
            this.m_chlbReferences.FormattingEnabled = true;
            resources.ApplyResources(this.m_chlbReferences, "m_chlbReferences");
            this.m_chlbReferences.Name = "m_chlbReferences";
            this.m_chlbReferences.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.m_chlbReferences_ItemCheck);
            // 
            // m_lblReferences
            // 
            resources.ApplyResources(this.m_lblReferences, "m_lblReferences");
            this.m_lblReferences.Name = "m_lblReferences";
            // 
            // CyServiceViewer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_chlbReferences);
            this.Controls.Add(this.m_gbServiceType);
            this.Controls.Add(this.m_lblReferences);
            this.Name = "CyServiceViewer";
            this.m_gbServiceType.ResumeLayout(false);
            this.m_gbServiceType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox m_gbServiceType;
        private System.Windows.Forms.Label m_lblReferences;
        private System.Windows.Forms.RadioButton m_rbSecondary;
        private System.Windows.Forms.RadioButton m_rbPrimary;
        private System.Windows.Forms.CheckedListBox m_chlbReferences;
    }
}
