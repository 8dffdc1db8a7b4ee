namespace CapSense_CSD_P4_Tuner_v2_50
{
    partial class CyEventHistory
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_tsEventHistory = new System.Windows.Forms.ToolStrip();
            this.m_tsbStart = new System.Windows.Forms.ToolStripButton();
            this.m_tsbClearEventHistory = new System.Windows.Forms.ToolStripButton();
            this.m_tsbSaveEventHistory = new System.Windows.Forms.ToolStripButton();
            this.m_tbEventHistory = new System.Windows.Forms.TextBox();
            this.m_tsEventHistory.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tsEventHistory
            // 
            this.m_tsEventHistory.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_tsEventHistory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsbStart,
            this.m_tsbClearEventHistory,
            this.m_tsbSaveEventHistory});
            this.m_tsEventHistory.Location = new System.Drawing.Point(0, 0);
            this.m_tsEventHistory.Name = "m_tsEventHistory";
            this.m_tsEventHistory.Size = new System.Drawing.Size(578, 25);
            this.m_tsEventHistory.TabIndex = 3;
            this.m_tsEventHistory.Text = "toolStrip5";
            // 
            // m_tsbStart
            // 
            this.m_tsbStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tsbStart.Image = QuameRaResources.PlayHS;
            this.m_tsbStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbStart.Name = "m_tsbStart";
            this.m_tsbStart.Size = new System.Drawing.Size(23, 22);
            this.m_tsbStart.Text = "Start";
            this.m_tsbStart.Click += new System.EventHandler(this.m_tsbStart_Click);
            // 
            // m_tsbClearEventHistory
            // 
            this.m_tsbClearEventHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tsbClearEventHistory.Image = QuameRaResources.DeleteHS;
            this.m_tsbClearEventHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbClearEventHistory.Name = "m_tsbClearEventHistory";
            this.m_tsbClearEventHistory.Size = new System.Drawing.Size(23, 22);
            this.m_tsbClearEventHistory.Text = "Clear";
            this.m_tsbClearEventHistory.Click += new System.EventHandler(this.m_tsbClearEventHistory_Click);
            // 
            // m_tsbSaveEventHistory
            // 
            this.m_tsbSaveEventHistory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tsbSaveEventHistory.Image = QuameRaResources.saveHS;
            this.m_tsbSaveEventHistory.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbSaveEventHistory.Name = "m_tsbSaveEventHistory";
            this.m_tsbSaveEventHistory.Size = new System.Drawing.Size(23, 22);
            this.m_tsbSaveEventHistory.Text = "Save";
            this.m_tsbSaveEventHistory.Click += new System.EventHandler(this.m_tsbSaveEventHistory_Click);
            // 
            // m_tbEventHistory
            // 
            this.m_tbEventHistory.AcceptsReturn = true;
            this.m_tbEventHistory.AcceptsTab = true;
            this.m_tbEventHistory.BackColor = System.Drawing.SystemColors.Window;
            this.m_tbEventHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tbEventHistory.Location = new System.Drawing.Point(0, 25);
            this.m_tbEventHistory.Multiline = true;
            this.m_tbEventHistory.Name = "m_tbEventHistory";
            this.m_tbEventHistory.ReadOnly = true;
            this.m_tbEventHistory.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_tbEventHistory.Size = new System.Drawing.Size(578, 138);
            this.m_tbEventHistory.TabIndex = 4;
            // 
            // CyEventHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tbEventHistory);
            this.Controls.Add(this.m_tsEventHistory);
            this.Name = "CyEventHistory";
            this.Size = new System.Drawing.Size(578, 163);
            this.m_tsEventHistory.ResumeLayout(false);
            this.m_tsEventHistory.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip m_tsEventHistory;
        private System.Windows.Forms.ToolStripButton m_tsbStart;
        private System.Windows.Forms.ToolStripButton m_tsbClearEventHistory;
        private System.Windows.Forms.ToolStripButton m_tsbSaveEventHistory;
        private System.Windows.Forms.TextBox m_tbEventHistory;
    }
}
