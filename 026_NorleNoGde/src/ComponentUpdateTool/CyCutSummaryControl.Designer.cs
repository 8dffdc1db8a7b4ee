namespace NorleNo.Gde.ComponentUpdateTool
{
    partial class CyCutSummaryControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_archiveCheckBox = new System.Windows.Forms.CheckBox();
            this.m_suggestArchivingLabel = new System.Windows.Forms.Label();
            this.m_noCompsToUdpateLabel = new System.Windows.Forms.Label();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.ColumnCount = 1;
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Controls.Add(this.m_archiveCheckBox, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_suggestArchivingLabel, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_noCompsToUdpateLabel, 0, 0);
            this.m_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 4;
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(357, 326);
            this.m_tableLayoutPanel.TabIndex = 0;
            // 
            // m_archiveCheckBox
            // 
            this.m_archiveCheckBox.AutoSize = true;
            this.m_archiveCheckBox.Location = new System.Drawing.Point(3, 251);
            this.m_archiveCheckBox.Name = "m_archiveCheckBox";
            this.m_archiveCheckBox.Size = new System.Drawing.Size(297, 21);
            this.m_archiveCheckBox.TabIndex = 0;
            this.m_archiveCheckBox.Text = "Create workspace archive before updating";
            this.m_archiveCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_suggestArchivingLabel
            // 
            this.m_suggestArchivingLabel.AutoSize = true;
            this.m_suggestArchivingLabel.Location = new System.Drawing.Point(3, 275);
            this.m_suggestArchivingLabel.Name = "m_suggestArchivingLabel";
            this.m_suggestArchivingLabel.Size = new System.Drawing.Size(351, 51);
            this.m_suggestArchivingLabel.TabIndex = 1;
            this.m_suggestArchivingLabel.Text = "Note: This update includes at least one major version change. We recommend using " +
    "the checkbox to create a workspace archive.";
            // 
            // m_noCompsToUdpateLabel
            // 
            this.m_noCompsToUdpateLabel.AutoSize = true;
            this.m_noCompsToUdpateLabel.Location = new System.Drawing.Point(3, 0);
            this.m_noCompsToUdpateLabel.Name = "m_noCompsToUdpateLabel";
            this.m_noCompsToUdpateLabel.Size = new System.Drawing.Size(301, 17);
            this.m_noCompsToUdpateLabel.TabIndex = 2;
            this.m_noCompsToUdpateLabel.Text = "No components have been chosen for update.";
            // 
            // CyCutSummaryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "CyCutSummaryControl";
            this.Size = new System.Drawing.Size(357, 326);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private NorleNo.Common.Base.Controls.CyTableView<NorleNo.Common.Base.Controls.CyTableViewRowSelector> m_table;
        private System.Windows.Forms.CheckBox m_archiveCheckBox;
        private System.Windows.Forms.Label m_suggestArchivingLabel;
        private System.Windows.Forms.Label m_noCompsToUdpateLabel;
    }
}
