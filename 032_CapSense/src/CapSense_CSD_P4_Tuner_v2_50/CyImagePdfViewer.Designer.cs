namespace CapSense_CSD_P4_Tuner_v2_50
{
    partial class CyImagePdfViewer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyImagePdfViewer));
            this.m_picture = new System.Windows.Forms.PictureBox();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_tsbResetImagePos = new System.Windows.Forms.ToolStripButton();
            this.m_backPanel = new System.Windows.Forms.Panel();
            this.m_secondPicture = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_picture)).BeginInit();
            this.m_toolStrip.SuspendLayout();
            this.m_backPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_secondPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_picture
            // 
            this.m_picture.BackColor = System.Drawing.Color.Transparent;
            this.m_picture.ErrorImage = null;
            this.m_picture.Image = QuameRaGestureResource.galdenia_logo_edit;
            this.m_picture.InitialImage = null;
            this.m_picture.Location = new System.Drawing.Point(82, 13);
            this.m_picture.Name = "m_picture";
            this.m_picture.Size = new System.Drawing.Size(320, 191);
            this.m_picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_picture.TabIndex = 5;
            this.m_picture.TabStop = false;
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsbResetImagePos});
            this.m_toolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.Size = new System.Drawing.Size(611, 25);
            this.m_toolStrip.TabIndex = 6;
            this.m_toolStrip.Text = "toolStrip1";
            // 
            // m_tsbResetImagePos
            // 
            this.m_tsbResetImagePos.Image = ((System.Drawing.Image)(resources.GetObject("m_tsbResetImagePos.Image")));
            this.m_tsbResetImagePos.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbResetImagePos.Name = "m_tsbResetImagePos";
            this.m_tsbResetImagePos.Size = new System.Drawing.Size(55, 22);
            this.m_tsbResetImagePos.Text = "Reset";
            this.m_tsbResetImagePos.ToolTipText = "Reset image size and position";
            this.m_tsbResetImagePos.Click += new System.EventHandler(this.m_tsbResetImagePos_Click);
            // 
            // m_backPanel
            // 
            this.m_backPanel.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.m_backPanel.Controls.Add(this.m_secondPicture);
            this.m_backPanel.Controls.Add(this.m_picture);
            this.m_backPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_backPanel.Location = new System.Drawing.Point(0, 25);
            this.m_backPanel.Name = "m_backPanel";
            this.m_backPanel.Size = new System.Drawing.Size(611, 518);
            this.m_backPanel.TabIndex = 9;
            this.m_backPanel.SizeChanged += new System.EventHandler(this.m_backPanel_SizeChanged);
            // 
            // m_secondPicture
            // 
            this.m_secondPicture.BackColor = System.Drawing.Color.Transparent;
            this.m_secondPicture.ErrorImage = null;
            this.m_secondPicture.Image = QuameRaGestureResource.galdenia_logo_edit;
            this.m_secondPicture.InitialImage = null;
            this.m_secondPicture.Location = new System.Drawing.Point(82, 210);
            this.m_secondPicture.Name = "m_secondPicture";
            this.m_secondPicture.Size = new System.Drawing.Size(320, 191);
            this.m_secondPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_secondPicture.TabIndex = 6;
            this.m_secondPicture.TabStop = false;
            // 
            // CyImagePdfViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.m_backPanel);
            this.Controls.Add(this.m_toolStrip);
            this.Name = "CyImagePdfViewer";
            this.Size = new System.Drawing.Size(611, 543);
            this.Load += new System.EventHandler(this.CyImagePdfViewer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_picture)).EndInit();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.m_backPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_secondPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox m_picture;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton m_tsbResetImagePos;
        private System.Windows.Forms.Panel m_backPanel;
        private System.Windows.Forms.PictureBox m_secondPicture;
    }
}
