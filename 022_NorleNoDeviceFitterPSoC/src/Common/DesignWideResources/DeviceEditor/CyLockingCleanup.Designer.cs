namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    partial class CyLockingCleanup
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyLockingCleanup));
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_orphanedRouteList = new System.Windows.Forms.CheckedListBox();
            this.m_msgLabel = new System.Windows.Forms.Label();
            this.m_cancelButton = new NorleNo.Common.Base.Controls.CyCancelButton();
            this.m_checkAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_uncheckAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_okButton = new NorleNo.Common.Base.Controls.CyOkButton();
            this.tableLayoutPanel2.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.m_orphanedRouteList, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.m_msgLabel, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(12, 28);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(598, 352);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // m_orphanedRouteList
            // 
            this.m_orphanedRouteList.CheckOnClick = true;
            this.m_orphanedRouteList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_orphanedRouteList.FormattingEnabled = true;
            this.m_orphanedRouteList.IntegralHeight = false;
            this.m_orphanedRouteList.Location = new System.Drawing.Point(3, 25);
            this.m_orphanedRouteList.Name = "m_orphanedRouteList";
            this.m_orphanedRouteList.Size = new System.Drawing.Size(592, 324);
            this.m_orphanedRouteList.TabIndex = 1;
            // 
            // m_msgLabel
            // 
            this.m_msgLabel.AutoSize = true;
            this.m_msgLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_msgLabel.Location = new System.Drawing.Point(0, 0);
            this.m_msgLabel.Margin = new System.Windows.Forms.Padding(0);
            this.m_msgLabel.Name = "m_msgLabel";
            this.m_msgLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.m_msgLabel.Size = new System.Drawing.Size(598, 22);
            this.m_msgLabel.TabIndex = 0;
            this.m_msgLabel.Text = "[Your Message Here]";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelButton.AutoSize = true;
            this.m_cancelButton.CausesValidation = false;
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_cancelButton.Location = new System.Drawing.Point(513, 394);
            this.m_cancelButton.Margin = new System.Windows.Forms.Padding(6, 3, 0, 3);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(100, 28);
            this.m_cancelButton.TabIndex = 3;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // m_checkAllToolStripButton
            // 
            this.m_checkAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_checkAllToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_checkAllToolStripButton.Image")));
            this.m_checkAllToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_checkAllToolStripButton.Name = "m_checkAllToolStripButton";
            this.m_checkAllToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_checkAllToolStripButton.Text = "Select All";
            this.m_checkAllToolStripButton.ToolTipText = "Check All";
            // 
            // m_uncheckAllToolStripButton
            // 
            this.m_uncheckAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_uncheckAllToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_uncheckAllToolStripButton.Image")));
            this.m_uncheckAllToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_uncheckAllToolStripButton.Name = "m_uncheckAllToolStripButton";
            this.m_uncheckAllToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_uncheckAllToolStripButton.Text = "Uncheck All";
            this.m_uncheckAllToolStripButton.ToolTipText = "Uncheck All";
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_checkAllToolStripButton,
            this.m_uncheckAllToolStripButton});
            this.m_toolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.m_toolStrip.Size = new System.Drawing.Size(622, 25);
            this.m_toolStrip.TabIndex = 4;
            this.m_toolStrip.Text = "toolStrip1";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(12, 386);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(598, 2);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okButton.AutoSize = true;
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_okButton.Location = new System.Drawing.Point(404, 394);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(100, 28);
            this.m_okButton.TabIndex = 2;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            // 
            // CyLockingCleanup
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(622, 434);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.m_toolStrip);
            this.MinimumSize = new System.Drawing.Size(246, 219);
            this.Name = "CyLockingCleanup";
            this.Text = "Locked route cleanup";
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private NorleNo.Common.Base.Controls.CyCancelButton m_cancelButton;
        private System.Windows.Forms.ToolStripButton m_checkAllToolStripButton;
        private System.Windows.Forms.ToolStripButton m_uncheckAllToolStripButton;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.GroupBox groupBox1;
        private NorleNo.Common.Base.Controls.CyOkButton m_okButton;
        private System.Windows.Forms.CheckedListBox m_orphanedRouteList;
        private System.Windows.Forms.Label m_msgLabel;
    }
}
