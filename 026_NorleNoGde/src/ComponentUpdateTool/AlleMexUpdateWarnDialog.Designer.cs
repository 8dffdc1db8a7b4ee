namespace NorleNo.Gde.ComponentUpdateTool
{
    partial class AlleMexUpdateWarnDialog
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlleMexUpdateWarnDialog));
            this.m_iconPicBox = new System.Windows.Forms.PictureBox();
            this.m_migrationLink = new System.Windows.Forms.LinkLabel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cyOkButton1 = new NorleNo.Common.Base.Controls.CyOkButton();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_iconPicBox)).BeginInit();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_iconPicBox
            // 
            this.m_iconPicBox.Cursor = System.Windows.Forms.Cursors.Cross;
            this.m_iconPicBox.Location = new System.Drawing.Point(3, 3);
            this.m_iconPicBox.Name = "m_iconPicBox";
            this.m_iconPicBox.Size = new System.Drawing.Size(20, 20);
            this.m_iconPicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.m_iconPicBox.TabIndex = 0;
            this.m_iconPicBox.TabStop = false;
            // 
            // m_migrationLink
            // 
            this.m_migrationLink.BackColor = System.Drawing.SystemColors.Window;
            this.m_migrationLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_migrationLink.LinkArea = new System.Windows.Forms.LinkArea(238, 32);
            this.m_migrationLink.Location = new System.Drawing.Point(29, 0);
            this.m_migrationLink.Name = "m_migrationLink";
            this.m_migrationLink.Size = new System.Drawing.Size(404, 104);
            this.m_migrationLink.TabIndex = 1;
            this.m_migrationLink.Text = resources.GetString("m_migrationLink.Text");
            this.m_migrationLink.UseCompatibleTextRendering = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(12, 122);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(438, 2);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // cyOkButton1
            // 
            this.cyOkButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cyOkButton1.AutoSize = true;
            this.cyOkButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cyOkButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cyOkButton1.Location = new System.Drawing.Point(348, 130);
            this.cyOkButton1.Name = "cyOkButton1";
            this.cyOkButton1.Size = new System.Drawing.Size(100, 28);
            this.cyOkButton1.TabIndex = 0;
            this.cyOkButton1.Text = "OK";
            this.cyOkButton1.UseVisualStyleBackColor = true;
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tableLayoutPanel.BackColor = System.Drawing.SystemColors.Window;
            this.m_tableLayoutPanel.ColumnCount = 2;
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Controls.Add(this.m_migrationLink, 1, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_iconPicBox, 0, 0);
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(12, 12);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 1;
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(436, 104);
            this.m_tableLayoutPanel.TabIndex = 3;
            // 
            // AlleMexUpdateWarnDialog
            // 
            this.AcceptButton = this.cyOkButton1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(462, 170);
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.cyOkButton1);
            this.Controls.Add(this.groupBox1);
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.MinimumSize = new System.Drawing.Size(480, 215);
            this.Name = "AlleMexUpdateWarnDialog";
            this.Text = "Bootloader/Bootloadable component needed";
            ((System.ComponentModel.ISupportInitialize)(this.m_iconPicBox)).EndInit();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox m_iconPicBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private NorleNo.Common.Base.Controls.CyOkButton cyOkButton1;
        private System.Windows.Forms.LinkLabel m_migrationLink;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
    }
}
