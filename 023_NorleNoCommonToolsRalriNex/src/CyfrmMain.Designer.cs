namespace NorleNo.Common.Tools.RalriNex
{
    partial class CyfrmMain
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.miFile = new System.Windows.Forms.ToolStripMenuItem();
            this.miOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.miSave = new System.Windows.Forms.ToolStripMenuItem();
            this.miSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.miEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.miRegInitValues = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.lbConfigs = new System.Windows.Forms.ListBox();
            this.tbTextView = new System.Windows.Forms.TextBox();
            this.pnlGrids = new System.Windows.Forms.Panel();
            this.lblConfig = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miFile, this.miEdit });
            this.menuStrip.Name = "menuStrip";
            // 
            // miFile
            // 
            this.miFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miOpen, this.miSave, this.miSaveAs, this.miExit });
            this.miFile.Name = "miFile";
            this.miFile.Text = "&File";
            // 
            // miOpen
            // 
            this.miOpen.Name = "miOpen";
            this.miOpen.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            this.miOpen.Text = "&Open...";
            this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
            // 
            // miSave
            // 
            this.miSave.Enabled = false;
            this.miSave.Name = "miSave";
            this.miSave.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
            this.miSave.Text = "&Save";
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            // 
            // miSaveAs
            // 
            this.miSaveAs.Enabled = false;
            this.miSaveAs.Name = "miSaveAs";
            this.miSaveAs.Text = "Save &As...";
            this.miSaveAs.Click += new System.EventHandler(this.miSaveAs_Click);
            // 
            // miExit
            // 
            this.miExit.Name = "miExit";
            this.miExit.Text = "E&xit";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // miEdit
            // 
            this.miEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miRegInitValues });
            this.miEdit.Name = "miEdit";
            this.miEdit.Text = "&Edit";
            // 
            // miRegInitValues
            // 
            this.miRegInitValues.Enabled = false;
            this.miRegInitValues.Name = "miRegInitValues";
            this.miRegInitValues.Text = "Initial &Register Values...";
            this.miRegInitValues.Click += new System.EventHandler(this.miRegInitValues_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.lbConfigs);
            this.splitContainer.Panel2.Controls.Add(this.tbTextView);
            this.splitContainer.Panel2.Controls.Add(this.pnlGrids);
            this.splitContainer.Panel2.Controls.Add(this.lblConfig);
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            // 
            // lbConfigs
            // 
            this.lbConfigs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbConfigs.IntegralHeight = false;
            this.lbConfigs.Name = "lbConfigs";
            this.lbConfigs.SelectedIndexChanged += new System.EventHandler(this.lbConfigs_SelectedIndexChanged);
            // 
            // tbTextView
            // 
            this.tbTextView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbTextView.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.tbTextView.Multiline = true;
            this.tbTextView.Name = "tbTextView";
            this.tbTextView.ReadOnly = true;
            this.tbTextView.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbTextView.WordWrap = false;
            // 
            // pnlGrids
            // 
            this.pnlGrids.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlGrids.AutoSize = true;
            this.pnlGrids.Name = "pnlGrids";
            // 
            // lblConfig
            // 
            this.lblConfig.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblConfig.Name = "lblConfig";
            this.lblConfig.Height = 20;
            this.lblConfig.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lblStatus });
            this.statusStrip.Name = "statusStrip";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            // 
            // CyfrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1280, 860);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "CyfrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Shown += new System.EventHandler(this.CyfrmMain_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CyfrmMain_FormClosed);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem miFile;
        private System.Windows.Forms.ToolStripMenuItem miOpen;
        private System.Windows.Forms.ToolStripMenuItem miSave;
        private System.Windows.Forms.ToolStripMenuItem miSaveAs;
        private System.Windows.Forms.ToolStripMenuItem miExit;
        private System.Windows.Forms.ToolStripMenuItem miEdit;
        private System.Windows.Forms.ToolStripMenuItem miRegInitValues;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ListBox lbConfigs;
        private System.Windows.Forms.TextBox tbTextView;
        private System.Windows.Forms.Panel pnlGrids;
        private System.Windows.Forms.Label lblConfig;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
    }
}
