using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BLE_PDL_v2_10.Profiles;
using BLE_PDL_v2_10.API_Generation;

namespace BLE_PDL_v2_10.Controls
{
    public partial class CyUuidEditor
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_lblUuid;
        private System.Windows.Forms.MaskedTextBox m_tbMask;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.ComboBox m_cbUuidLength;
        private System.Windows.Forms.Label m_lblMask;
        private System.Windows.Forms.ErrorProvider m_errProvider;
        private System.Windows.Forms.Button m_btnGenerate;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyUuidEditor));
            this.m_lblUuid = new System.Windows.Forms.Label();
            this.m_tbMask = new System.Windows.Forms.MaskedTextBox();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_lblMask = new System.Windows.Forms.Label();
            this.m_cbUuidLength = new System.Windows.Forms.ComboBox();
            this.m_btnGenerate = new System.Windows.Forms.Button();
            this.m_errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.flowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblUuid
            // 
            resources.ApplyResources(this.m_lblUuid, "m_lblUuid");
            this.m_lblUuid.Name = "m_lblUuid";
            // 
            // m_tbMask
            // 
            resources.ApplyResources(this.m_tbMask, "m_tbMask");
            this.m_tbMask.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            this.m_tbMask.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.m_tbMask.Name = "m_tbMask";
            this.m_tbMask.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePrompt;
            this.m_tbMask.TextChanged += new System.EventHandler(this.m_tbMask_TextChanged);
            // 
            // flowLayoutPanel
            // 
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.Controls.Add(this.m_lblUuid);
            this.flowLayoutPanel.Controls.Add(this.m_lblMask);
            this.flowLayoutPanel.Controls.Add(this.m_tbMask);
            this.flowLayoutPanel.Controls.Add(this.m_cbUuidLength);
            this.flowLayoutPanel.Controls.Add(this.m_btnGenerate);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // m_lblMask
            // 
            resources.ApplyResources(this.m_lblMask, "m_lblMask");
            this.m_lblMask.Name = "m_lblMask";
            // 
            // m_cbUuidLength
            // 
            resources.ApplyResources(this.m_cbUuidLength, "m_cbUuidLength");
            this.m_cbUuidLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbUuidLength.FormattingEnabled = true;
            this.m_cbUuidLength.Name = "m_cbUuidLength";
            this.m_cbUuidLength.SelectedIndexChanged += new System.EventHandler(this.m_cbUuidLength_SelectedIndexChanged);
            // 
            // m_btnGenerate
            // 
            resources.ApplyResources(this.m_btnGenerate, "m_btnGenerate");
            this.m_btnGenerate.Name = "m_btnGenerate";
            this.m_btnGenerate.UseVisualStyleBackColor = true;
            this.m_btnGenerate.Click += new System.EventHandler(this.m_btnGenerate_Click);
            // 
            // m_errProvider
            // 
            this.m_errProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_errProvider.ContainerControl = this;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel);
            this.Name = "CyUuidEditor";
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_errProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
