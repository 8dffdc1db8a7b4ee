namespace CapSense.Tuner.Controls
{
    partial class CyExtTreeView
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
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_tsbCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.m_tsbExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tsbCheckAll = new System.Windows.Forms.ToolStripButton();
            this.m_tsbUncheckAll = new System.Windows.Forms.ToolStripButton();
            this.m_treeView = new CapSense.Tuner.Controls.CyCheckedTreeView();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsbCollapseAll,
            this.m_tsbExpandAll,
            this.toolStripSeparator1,
            this.m_tsbCheckAll,
            this.m_tsbUncheckAll});
            this.m_toolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.Size = new System.Drawing.Size(328, 25);
            this.m_toolStrip.TabIndex = 0;
            this.m_toolStrip.Text = "toolStrip1";
            // 
            // m_tsbCollapseAll
            // 
            this.m_tsbCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tsbCollapseAll.Image = CapSense.Tuner.TunerImages.CollapseAll;
            this.m_tsbCollapseAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_tsbCollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbCollapseAll.Name = "m_tsbCollapseAll";
            this.m_tsbCollapseAll.Size = new System.Drawing.Size(23, 22);
            this.m_tsbCollapseAll.Text = "Collapse All";
            this.m_tsbCollapseAll.Click += new System.EventHandler(this.m_tsbCollapseAll_Click);
            // 
            // m_tsbExpandAll
            // 
            this.m_tsbExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tsbExpandAll.Image = CapSense.Tuner.TunerImages.ExpandAll;
            this.m_tsbExpandAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_tsbExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbExpandAll.Name = "m_tsbExpandAll";
            this.m_tsbExpandAll.Size = new System.Drawing.Size(23, 22);
            this.m_tsbExpandAll.Text = "Expand All";
            this.m_tsbExpandAll.Click += new System.EventHandler(this.m_tsbExpandAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tsbCheckAll
            // 
            this.m_tsbCheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tsbCheckAll.Image = CapSense.Tuner.TunerImages.CheckboxChecked;
            this.m_tsbCheckAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_tsbCheckAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbCheckAll.Name = "m_tsbCheckAll";
            this.m_tsbCheckAll.Size = new System.Drawing.Size(23, 22);
            this.m_tsbCheckAll.Text = "Check All";
            this.m_tsbCheckAll.Click += new System.EventHandler(this.m_tsbCheckAll_Click);
            // 
            // m_tsbUncheckAll
            // 
            this.m_tsbUncheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_tsbUncheckAll.Image = CapSense.Tuner.TunerImages.CheckboxUnchecked;
            this.m_tsbUncheckAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_tsbUncheckAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbUncheckAll.Name = "m_tsbUncheckAll";
            this.m_tsbUncheckAll.Size = new System.Drawing.Size(23, 22);
            this.m_tsbUncheckAll.Text = "Uncheck All";
            this.m_tsbUncheckAll.Click += new System.EventHandler(this.m_tsbUncheckAll_Click);
            // 
            // m_treeView
            // 
            this.m_treeView.CheckBoxes = true;
            this.m_treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_treeView.Location = new System.Drawing.Point(0, 25);
            this.m_treeView.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
#if !CAPSENSE_P4_V3_0
            this.m_treeView.MultiSelect = true;
#endif
            this.m_treeView.Name = "m_treeView";
            this.m_treeView.Size = new System.Drawing.Size(328, 421);
            this.m_treeView.TabIndex = 1;
            // 
            // CyExtTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_treeView);
            this.Controls.Add(this.m_toolStrip);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "CyExtTreeView";
            this.Size = new System.Drawing.Size(328, 446);
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton m_tsbExpandAll;
        private System.Windows.Forms.ToolStripButton m_tsbCollapseAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_tsbCheckAll;
        private System.Windows.Forms.ToolStripButton m_tsbUncheckAll;
        private CyCheckedTreeView m_treeView;
    }
}
