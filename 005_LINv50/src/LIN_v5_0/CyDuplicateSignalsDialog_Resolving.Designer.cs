namespace LIN_v5_0
{
    partial class CyDuplicateSignalsDialog_Resolving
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyDuplicateSignalsDialog_Resolving));
            this.panBottom = new System.Windows.Forms.Panel();
            this.butCancel = new System.Windows.Forms.Button();
            this.butAccept = new System.Windows.Forms.Button();
            this.panTop = new System.Windows.Forms.Panel();
            this.labTopDescr = new System.Windows.Forms.Label();
            this.labTopMain = new System.Windows.Forms.Label();
            this.labWrgIcon = new System.Windows.Forms.Label();
            this.panResolvButtons = new System.Windows.Forms.Panel();
            this.rbApply = new System.Windows.Forms.RadioButton();
            this.rbGet = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dupsGUI = new LIN_v5_0.CyDuplicatesExtendedGUI();
            this.panBottom.SuspendLayout();
            this.panTop.SuspendLayout();
            this.panResolvButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panBottom
            // 
            this.panBottom.Controls.Add(this.butCancel);
            this.panBottom.Controls.Add(this.butAccept);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(10, 618);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(420, 39);
            this.panBottom.TabIndex = 1;
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.No;
            this.butCancel.Location = new System.Drawing.Point(317, 8);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(100, 28);
            this.butCancel.TabIndex = 1;
            this.butCancel.Text = "Change name";
            this.butCancel.UseVisualStyleBackColor = true;
            // 
            // butAccept
            // 
            this.butAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butAccept.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.butAccept.Location = new System.Drawing.Point(211, 8);
            this.butAccept.Name = "butAccept";
            this.butAccept.Size = new System.Drawing.Size(100, 28);
            this.butAccept.TabIndex = 0;
            this.butAccept.Text = "Accept";
            this.butAccept.UseVisualStyleBackColor = true;
            // 
            // panTop
            // 
            this.panTop.Controls.Add(this.labTopDescr);
            this.panTop.Controls.Add(this.labTopMain);
            this.panTop.Controls.Add(this.labWrgIcon);
            this.panTop.Controls.Add(this.panResolvButtons);
            this.panTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTop.Location = new System.Drawing.Point(10, 15);
            this.panTop.Name = "panTop";
            this.panTop.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.panTop.Size = new System.Drawing.Size(420, 120);
            this.panTop.TabIndex = 5;
            // 
            // labTopDescr
            // 
            this.labTopDescr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labTopDescr.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labTopDescr.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labTopDescr.Location = new System.Drawing.Point(62, 21);
            this.labTopDescr.Name = "labTopDescr";
            this.labTopDescr.Size = new System.Drawing.Size(358, 61);
            this.labTopDescr.TabIndex = 13;
            this.labTopDescr.Text = "Type and/or Length and/or Initial Value properties of those duplicates are differ" +
                "ent from editing Signal Type and/or Length and/or Initial Value.\r\nYou must resol" +
                "ve this mismatch first.";
            this.labTopDescr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labTopMain
            // 
            this.labTopMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.labTopMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labTopMain.Location = new System.Drawing.Point(62, 0);
            this.labTopMain.Name = "labTopMain";
            this.labTopMain.Size = new System.Drawing.Size(358, 21);
            this.labTopMain.TabIndex = 12;
            this.labTopMain.Text = "Signal \"Signal8\" have 2 Duplicate(s).";
            this.labTopMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labWrgIcon
            // 
            this.labWrgIcon.Dock = System.Windows.Forms.DockStyle.Left;
            this.labWrgIcon.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labWrgIcon.Image = ((System.Drawing.Image)(resources.GetObject("labWrgIcon.Image")));
            this.labWrgIcon.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labWrgIcon.Location = new System.Drawing.Point(0, 0);
            this.labWrgIcon.Name = "labWrgIcon";
            this.labWrgIcon.Size = new System.Drawing.Size(62, 82);
            this.labWrgIcon.TabIndex = 10;
            this.labWrgIcon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panResolvButtons
            // 
            this.panResolvButtons.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panResolvButtons.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panResolvButtons.Controls.Add(this.rbApply);
            this.panResolvButtons.Controls.Add(this.rbGet);
            this.panResolvButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panResolvButtons.Location = new System.Drawing.Point(0, 82);
            this.panResolvButtons.Name = "panResolvButtons";
            this.panResolvButtons.Size = new System.Drawing.Size(420, 28);
            this.panResolvButtons.TabIndex = 6;
            // 
            // rbApply
            // 
            this.rbApply.Image = ((System.Drawing.Image)(resources.GetObject("rbApply.Image")));
            this.rbApply.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbApply.Location = new System.Drawing.Point(213, 0);
            this.rbApply.Name = "rbApply";
            this.rbApply.Size = new System.Drawing.Size(188, 24);
            this.rbApply.TabIndex = 0;
            this.rbApply.Text = "Apply Properties to Duplicates";
            this.rbApply.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbApply.UseVisualStyleBackColor = true;
            // 
            // rbGet
            // 
            this.rbGet.Checked = true;
            this.rbGet.Image = ((System.Drawing.Image)(resources.GetObject("rbGet.Image")));
            this.rbGet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbGet.Location = new System.Drawing.Point(20, 0);
            this.rbGet.Name = "rbGet";
            this.rbGet.Size = new System.Drawing.Size(188, 24);
            this.rbGet.TabIndex = 0;
            this.rbGet.TabStop = true;
            this.rbGet.Text = "Get Properties from Duplicates";
            this.rbGet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbGet.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 34);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(410, 70);
            this.panel1.TabIndex = 4;
            // 
            // dupsGUI
            // 
            this.dupsGUI.Location = new System.Drawing.Point(10, 141);
            this.dupsGUI.Margin = new System.Windows.Forms.Padding(4);
            this.dupsGUI.Name = "dupsGUI";
            this.dupsGUI.Size = new System.Drawing.Size(420, 483);
            this.dupsGUI.TabIndex = 0;
            // 
            // CyDuplicateSignalsDialog_Resolving
            // 
            this.AcceptButton = this.butAccept;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(440, 662);
            this.Controls.Add(this.dupsGUI);
            this.Controls.Add(this.panTop);
            this.Controls.Add(this.panBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CyDuplicateSignalsDialog_Resolving";
            this.Padding = new System.Windows.Forms.Padding(10, 15, 10, 5);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Duplicate Signals Found";
            this.panBottom.ResumeLayout(false);
            this.panTop.ResumeLayout(false);
            this.panResolvButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Panel panBottom;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.Button butAccept;
        private System.Windows.Forms.Panel panTop;
        private System.Windows.Forms.Panel panel1;
		private CyDuplicatesExtendedGUI dupsGUI;
		private System.Windows.Forms.Panel panResolvButtons;
		internal System.Windows.Forms.RadioButton rbApply;
		internal System.Windows.Forms.RadioButton rbGet;
		private System.Windows.Forms.Label labTopDescr;
		private System.Windows.Forms.Label labTopMain;
		private System.Windows.Forms.Label labWrgIcon;
    }
}
