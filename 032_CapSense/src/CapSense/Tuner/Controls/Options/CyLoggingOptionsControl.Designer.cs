namespace CapSense.Tuner.Controls.Options
{
    partial class CyLoggingOptionsControl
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblLogFile = new System.Windows.Forms.Label();
            this.m_tbLogFile = new System.Windows.Forms.TextBox();
            this.m_btnLogFileSelect = new System.Windows.Forms.Button();
            this.m_chbAppendLog = new System.Windows.Forms.CheckBox();
            this.m_numLogDuration = new System.Windows.Forms.NumericUpDown();
            this.m_lblLogDuration = new System.Windows.Forms.Label();
            this.m_panelMain = new System.Windows.Forms.Panel();
            this.m_panelTop = new System.Windows.Forms.Panel();
            this.m_pnlScroll = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.m_numLogDuration)).BeginInit();
            this.m_panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblLogFile
            // 
            this.m_lblLogFile.AutoSize = true;
            this.m_lblLogFile.Location = new System.Drawing.Point(3, 6);
            this.m_lblLogFile.Name = "m_lblLogFile";
            this.m_lblLogFile.Size = new System.Drawing.Size(44, 13);
            this.m_lblLogFile.TabIndex = 0;
            this.m_lblLogFile.Text = "Log file:";
            // 
            // m_tbLogFile
            // 
            this.m_tbLogFile.Location = new System.Drawing.Point(6, 23);
            this.m_tbLogFile.Name = "m_tbLogFile";
            this.m_tbLogFile.Size = new System.Drawing.Size(339, 20);
            this.m_tbLogFile.TabIndex = 1;
            this.m_tbLogFile.TextChanged += new System.EventHandler(this.m_tbLogFile_TextChanged);
            // 
            // m_btnLogFileSelect
            // 
            this.m_btnLogFileSelect.Location = new System.Drawing.Point(351, 22);
            this.m_btnLogFileSelect.Name = "m_btnLogFileSelect";
            this.m_btnLogFileSelect.Size = new System.Drawing.Size(26, 23);
            this.m_btnLogFileSelect.TabIndex = 2;
            this.m_btnLogFileSelect.Text = "...";
            this.m_btnLogFileSelect.UseVisualStyleBackColor = true;
            this.m_btnLogFileSelect.Click += new System.EventHandler(this.m_btnLogFileSelect_Click);
            // 
            // m_chbAppendLog
            // 
            this.m_chbAppendLog.AutoSize = true;
            this.m_chbAppendLog.Location = new System.Drawing.Point(5, 50);
            this.m_chbAppendLog.Name = "m_chbAppendLog";
            this.m_chbAppendLog.Size = new System.Drawing.Size(161, 17);
            this.m_chbAppendLog.TabIndex = 3;
            this.m_chbAppendLog.Text = "Append log to an existing file";
            this.m_chbAppendLog.UseVisualStyleBackColor = true;
            this.m_chbAppendLog.CheckedChanged += new System.EventHandler(this.m_chbAppendLog_CheckedChanged);
            // 
            // m_numLogDuration
            // 
            this.m_numLogDuration.Location = new System.Drawing.Point(284, 50);
            this.m_numLogDuration.Name = "m_numLogDuration";
            this.m_numLogDuration.Size = new System.Drawing.Size(93, 20);
            this.m_numLogDuration.TabIndex = 4;
            this.m_numLogDuration.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.m_numLogDuration.ValueChanged += new System.EventHandler(this.m_numLogDuration_ValueChanged);
            // 
            // m_lblLogDuration
            // 
            this.m_lblLogDuration.AutoSize = true;
            this.m_lblLogDuration.Location = new System.Drawing.Point(177, 51);
            this.m_lblLogDuration.Name = "m_lblLogDuration";
            this.m_lblLogDuration.Size = new System.Drawing.Size(100, 13);
            this.m_lblLogDuration.TabIndex = 5;
            this.m_lblLogDuration.Text = "Number of samples:";
            // 
            // m_panelMain
            // 
            this.m_panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelMain.Location = new System.Drawing.Point(0, 74);
            this.m_panelMain.Margin = new System.Windows.Forms.Padding(2);
            this.m_panelMain.Name = "m_panelMain";
            this.m_panelMain.Size = new System.Drawing.Size(421, 285);
            this.m_panelMain.TabIndex = 6;
            // 
            // m_panelTop
            // 
            this.m_panelTop.Controls.Add(this.m_lblLogFile);
            this.m_panelTop.Controls.Add(this.m_tbLogFile);
            this.m_panelTop.Controls.Add(this.m_lblLogDuration);
            this.m_panelTop.Controls.Add(this.m_btnLogFileSelect);
            this.m_panelTop.Controls.Add(this.m_numLogDuration);
            this.m_panelTop.Controls.Add(this.m_chbAppendLog);
            this.m_panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_panelTop.Location = new System.Drawing.Point(0, 0);
            this.m_panelTop.Margin = new System.Windows.Forms.Padding(2);
            this.m_panelTop.Name = "m_panelTop";
            this.m_panelTop.Size = new System.Drawing.Size(421, 74);
            this.m_panelTop.TabIndex = 7;
            // 
            // m_pnlScroll
            // 
            this.m_pnlScroll.Location = new System.Drawing.Point(351, 265);
            this.m_pnlScroll.Name = "m_pnlScroll";
            this.m_pnlScroll.Size = new System.Drawing.Size(15, 20);
            this.m_pnlScroll.TabIndex = 8;
            // 
            // CyLoggingOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_panelMain);
            this.Controls.Add(this.m_panelTop);
            this.Controls.Add(this.m_pnlScroll);
            this.Name = "CyLoggingOptionsControl";
            this.Size = new System.Drawing.Size(421, 359);
            ((System.ComponentModel.ISupportInitialize)(this.m_numLogDuration)).EndInit();
            this.m_panelTop.ResumeLayout(false);
            this.m_panelTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label m_lblLogFile;
        private System.Windows.Forms.TextBox m_tbLogFile;
        private System.Windows.Forms.Button m_btnLogFileSelect;
        private System.Windows.Forms.CheckBox m_chbAppendLog;
        private System.Windows.Forms.NumericUpDown m_numLogDuration;
        private System.Windows.Forms.Label m_lblLogDuration;
        private System.Windows.Forms.Panel m_panelMain;
        private System.Windows.Forms.Panel m_panelTop;
        private System.Windows.Forms.Panel m_pnlScroll;
    }
}
