/*
 * Borderless, centered status window whose label text can be set from any thread. The constructor
 * reapplies the designer's look, blanks the status text and creates the window handle at once, so
 * SetText can marshal calls before the form is shown. User close requests such as Alt+F4 are
 * cancelled, so CySplashScreen ends the form by disposing it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public class CySplashScreenForm : Form
    {
        #region Private fields
        private System.ComponentModel.IContainer components;
        private Label lblStatus;
        private Label lblTitle;
        #endregion

        #region Constructor

        public CySplashScreenForm()
        {
            InitializeComponent();

            // Apply UI settings.
            //
            Icon = QuameRaResources.Chart_Bar;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            AutoScaleMode = AutoScaleMode.Dpi;
            ControlBox = false;
            DoubleBuffered = false;
            BackColor = SystemColors.ControlDark;

            lblTitle.Text = "CapSense CSD P4 Tuner";
            lblTitle.ForeColor = SystemColors.Window;

            // Replaces the designer's "Loading..." so the status starts blank.
            lblStatus.Text = string.Empty;
            lblStatus.AutoSize = false;
            lblStatus.TextAlign = ContentAlignment.MiddleCenter;
            lblStatus.ForeColor = SystemColors.Window;
            lblStatus.Dock = DockStyle.Fill;

            // Without a handle, InvokeRequired reports false, and early cross-thread SetText calls
            // would touch the label directly.
            CreateHandle();
        } //CySplashScreenForm()

        #endregion

        public void SetText(string text)
        {
            if (InvokeRequired)
            {
            	// Queues this same method on the form's thread without waiting, so the caller
            	// continues before the label changes.
            	Action<string> d = SetText;
            	object[] args = new object[] {text};
            	BeginInvoke(d, args);
            }
            else
            {
                lblStatus.Text = text;
            }
        } //SetText

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only user closes are refused. A close for any other reason goes ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true; // this can happen if Alt+F4 is pressed
            }

            base.OnFormClosing(e);
        } //OnFormClosing

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblStatus.ForeColor = System.Drawing.SystemColors.Window;
            this.lblStatus.Location = new System.Drawing.Point(0, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(246, 143);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Loading...";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.ForeColor = System.Drawing.SystemColors.Window;
            this.lblTitle.Location = new System.Drawing.Point(55, 49);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(128, 13);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "CapSense CSD P4 Tuner";
            // 
            // CySplashScreenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(246, 143);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CySplashScreenForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CapSense Tuner";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    } //CySplashScreenForm
} //namespace CapSense_CSD_P4_Tuner_v2_50
