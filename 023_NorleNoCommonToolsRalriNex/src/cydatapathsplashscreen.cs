/*
 * Shows a resizable dialog with a message ending in a clickable contact address, plus a check box
 * for not showing the dialog again. The constructor builds the label text from resource strings
 * and links only the address part. Clicking the link opens a mailto URL. OK writes the inverted
 * check box state to Settings. Resizing keeps the label's maximum size inside the form so the text
 * wraps.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using NorleNo.Common.Base.Controls;
using NorleNo.Common.Tools.RalriNex.Properties;

#endregion

namespace NorleNo.Common.Tools.RalriNex
{
    public class CyDatapathSplashScreen : CyDialog
    {
        #region Constructor

        public CyDatapathSplashScreen()
        {
            InitializeComponent();

            var sb = new StringBuilder(Resources.MSG_SPLASH_TEXT);
            sb.Append(Resources.MSG_EMAIL_ADDRESS);
            sb.Append(".");

            linkLabel1.Text = sb.ToString();

            // The link starts right after the splash text. For example, a 40-character message and
            // a 20-character address give LinkArea(40, 20), which leaves the trailing "."
            // unlinked.
            var linkStart = Resources.MSG_SPLASH_TEXT.Length;
            var linkLength = Resources.MSG_EMAIL_ADDRESS.Length;

            linkLabel1.LinkArea = new LinkArea(linkStart, linkLength);
            linkLabel1.MaximumSize = new Size(new Point(Size.Width - 26, Size.Height - 26));

            checkBox1.Text = Resources.MSG_SPLASH_DONT_SHOW;
        }

        #endregion

        #region Event Handlers

        private void CyOkButton1Click(object sender, EventArgs e)
        {
            // Checking "don't show" stores false. Cancel has no Click handler, so cancelling
            // leaves the setting unchanged.
            Settings.Default.ShowSplashScreen = !checkBox1.Checked;
        }

        private void CydatapathsplashscreenKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Closing here skips the OK handler, so the setting stays as it was.
                Close();
            }
        }

        private void CyDatapathSplashScreenResize(object sender, EventArgs e)
        {
            linkLabel1.MaximumSize = new Size(new Point(Size.Width - 10, Size.Height - 10));
        }

        private void LinkLabel1LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var sb = new StringBuilder("mailto:");
            sb.Append(Resources.MSG_EMAIL_ADDRESS);
            sb.Append("?subject=Datapath tool feedback");

            try
            {
                // The mailto URL goes to the system's default handler. Any failure, such as no
                // handler being available, reaches the catch.
                using (Process.Start(sb.ToString()))
                {
                    // this is wrapped in a using statement so we don't leak the process
                }
            }
            catch
            {
                MessageBox.Show(Resources.MSG_EMAIL_FAILED, Resources.MSG_EMAIL_FAILED_TITLE);
            }
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it can be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // --------------------------------------------------------------------
        //  Windows Form Designer generated code
        // --------------------------------------------------------------------

        private IContainer components;
        private CheckBox checkBox1;
        private CyOkButton cyOkButton1;
        private CyCancelButton cyCancelButton1;
        private LinkLabel linkLabel1;

        private void InitializeComponent()
        {
            this.checkBox1 = new CheckBox();
            this.cyOkButton1 = new CyOkButton();
            this.cyCancelButton1 = new CyCancelButton();
            this.linkLabel1 = new LinkLabel();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new Point(12, 177);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(98, 21);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Text = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // cyOkButton1
            // 
            this.cyOkButton1.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cyOkButton1.AutoSize = true;
            this.cyOkButton1.DialogResult = DialogResult.OK;
            this.cyOkButton1.FlatStyle = FlatStyle.System;
            this.cyOkButton1.Location = new Point(289, 172);
            this.cyOkButton1.Name = "cyOkButton1";
            this.cyOkButton1.Size = new Size(100, 28);
            this.cyOkButton1.TabIndex = 4;
            this.cyOkButton1.Text = "OK";
            this.cyOkButton1.UseVisualStyleBackColor = true;
            this.cyOkButton1.Click += new EventHandler(this.CyOkButton1Click);
            // 
            // cyCancelButton1
            // 
            this.cyCancelButton1.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cyCancelButton1.AutoSize = true;
            this.cyCancelButton1.CausesValidation = false;
            this.cyCancelButton1.DialogResult = DialogResult.Cancel;
            this.cyCancelButton1.FlatStyle = FlatStyle.System;
            this.cyCancelButton1.Location = new Point(395, 172);
            this.cyCancelButton1.Name = "cyCancelButton1";
            this.cyCancelButton1.Size = new Size(100, 28);
            this.cyCancelButton1.TabIndex = 5;
            this.cyCancelButton1.Text = "Cancel";
            this.cyCancelButton1.UseVisualStyleBackColor = true;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new Point(13, 13);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(46, 17);
            this.linkLabel1.TabIndex = 6;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "label1";
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabel1LinkClicked);
            // 
            // CyDatapathSplashScreen
            // 
            this.AcceptButton = this.cyOkButton1;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cyCancelButton1;
            this.ClientSize = new Size(507, 212);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.cyCancelButton1);
            this.Controls.Add(this.cyOkButton1);
            this.Controls.Add(this.checkBox1);
            this.HelpButton = false;
            this.MinimumSize = new Size(525, 257);
            this.Name = "CyDatapathSplashScreen";
            this.Text = "Datapath Configuration Tool";
            this.Resize += new EventHandler(this.CyDatapathSplashScreenResize);
            this.KeyDown += new KeyEventHandler(this.CydatapathsplashscreenKeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
