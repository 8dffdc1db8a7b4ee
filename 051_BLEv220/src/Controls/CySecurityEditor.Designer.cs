namespace BLE_v2_20.Controls
{
    partial class CySecurityEditor
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CySecurityEditor));
            this.m_cbSecurityMode = new System.Windows.Forms.ComboBox();
            this.m_lblSecurityMode = new System.Windows.Forms.Label();
            this.m_numEncryptionKeySize = new System.Windows.Forms.NumericUpDown();
            this.m_lblEncryptionKeySize = new System.Windows.Forms.Label();
            this.m_cbBonding = new System.Windows.Forms.ComboBox();
            this.m_lblBonding = new System.Windows.Forms.Label();
            this.m_cbIOCapabilities = new System.Windows.Forms.ComboBox();
            this.m_cbSecurityLevel = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_numEncryptionKeySize)).BeginInit();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_cbSecurityMode
            // 
            resources.ApplyResources(this.m_cbSecurityMode, "m_cbSecurityMode");
            this.m_cbSecurityMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbSecurityMode.FormattingEnabled = true;
            this.m_cbSecurityMode.Name = "m_cbSecurityMode";
            this.m_cbSecurityMode.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // m_lblSecurityMode
            // 
            resources.ApplyResources(this.m_lblSecurityMode, "m_lblSecurityMode");
            this.m_lblSecurityMode.Name = "m_lblSecurityMode";
            // 
            // m_numEncryptionKeySize
            // 
            resources.ApplyResources(this.m_numEncryptionKeySize, "m_numEncryptionKeySize");
            this.m_numEncryptionKeySize.Name = "m_numEncryptionKeySize";
            this.m_numEncryptionKeySize.Tag = "";
            this.m_numEncryptionKeySize.ValueChanged += new System.EventHandler(this.m_numEncryptionKeySize_ValueChanged);
            // 
            // m_lblEncryptionKeySize
            // 
            resources.ApplyResources(this.m_lblEncryptionKeySize, "m_lblEncryptionKeySize");
            this.m_lblEncryptionKeySize.Name = "m_lblEncryptionKeySize";
            // 
            // m_cbBonding
            // 
            resources.ApplyResources(this.m_cbBonding, "m_cbBonding");
            this.m_cbBonding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbBonding.FormattingEnabled = true;
            this.m_cbBonding.Name = "m_cbBonding";
            this.m_cbBonding.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // m_lblBonding
            // 
            resources.ApplyResources(this.m_lblBonding, "m_lblBonding");
            this.m_lblBonding.Name = "m_lblBonding";
            // 
            // m_cbIOCapabilities
            // 
            resources.ApplyResources(this.m_cbIOCapabilities, "m_cbIOCapabilities");
            this.m_cbIOCapabilities.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbIOCapabilities.FormattingEnabled = true;
            this.m_cbIOCapabilities.Name = "m_cbIOCapabilities";
            this.m_cbIOCapabilities.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // m_cbSecurityLevel
            // 
            resources.ApplyResources(this.m_cbSecurityLevel, "m_cbSecurityLevel");
            this.m_cbSecurityLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbSecurityLevel.FormattingEnabled = true;
            this.m_cbSecurityLevel.Name = "m_cbSecurityLevel";
            this.m_cbSecurityLevel.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_lblSecurityMode, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbSecurityMode, 1, 0);
            this.m_tableLayoutPanel.Controls.Add(this.label14, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbSecurityLevel, 1, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbIOCapabilities, 1, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_numEncryptionKeySize, 1, 4);
            this.m_tableLayoutPanel.Controls.Add(this.label15, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblEncryptionKeySize, 0, 4);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblBonding, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbBonding, 1, 3);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // CySecurityEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "CySecurityEditor";
            ((System.ComponentModel.ISupportInitialize)(this.m_numEncryptionKeySize)).EndInit();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.ComboBox m_cbSecurityMode;
        private System.Windows.Forms.Label m_lblSecurityMode;
        private System.Windows.Forms.NumericUpDown m_numEncryptionKeySize;
        private System.Windows.Forms.Label m_lblEncryptionKeySize;
        private System.Windows.Forms.ComboBox m_cbBonding;
        private System.Windows.Forms.Label m_lblBonding;
        private System.Windows.Forms.ComboBox m_cbIOCapabilities;
        private System.Windows.Forms.ComboBox m_cbSecurityLevel;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
    }
}
