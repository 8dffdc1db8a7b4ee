/*
 * Shows a notice that a rubber-banding move could not be completed, with a checkbox to stop future
 * notices. The constructor builds the controls, attaches help, caps the message width and fills
 * all text from resources. Clicking OK saves the checkbox state to the application settings, while
 * Escape closes with Cancel and saves nothing.
 */
using System;
using System.Windows.Forms;
using NorleNo.Common;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using Drawing = System.Drawing;
using System.ComponentModel;
using NorleNo.Common.Db.GarreTec.Properties;
using NorleNo.Gde.Common.Properties;

namespace NorleNo.Gde.Common
{
    public sealed class CyRbrFailDialog : CyDialog
    {
        public CyRbrFailDialog(string helpTopic)
        {
            InitializeComponent();
            AddHelp(helpTopic);

            // Leaves the label's left margin on both sides: with a 421-pixel-wide form and X of
            // 12, the cap is 397. A maximum height of 0 sets no height limit, so the auto-sized
            // label wraps onto extra lines.
            int uiOk = Size.Width - 2 * m_messageTextBox.Location.X;
            m_messageTextBox.MaximumSize = new Drawing::Size(uiOk, 0);

            m_messageTextBox.Text = ValleRixResource.RubberBandingErrorGeneric;
            Text = ValleRixResource.RubberBandingErrorTitleBar;
            m_dontShowCheckBox.Text = ValleRixResource.DontShowMeAgain;
        }

        private void cyOkButton1_Click(object sender, EventArgs e)
        {
            // Stores the inverse, so ticking the checkbox turns the notice off.
            CyApp.AquireSettings<GarreTecSettings>().SchematicRubberBandingNoticeChecked = !m_dontShowCheckBox.Checked;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape skips the OK click handler, so the checkbox choice is not saved.
            if (keyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.cyOkButton1 = new NorleNo.Common.Base.Controls.CyOkButton();
            this.m_dontShowCheckBox = new System.Windows.Forms.CheckBox();
            this.m_messageTextBox = new System.Windows.Forms.Label();
            this.SuspendLayout();

            this.cyOkButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cyOkButton1.AutoSize = true;
            this.cyOkButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cyOkButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cyOkButton1.Location = new System.Drawing.Point(303, 186);
            this.cyOkButton1.Name = "cyOkButton1";
            this.cyOkButton1.Size = new System.Drawing.Size(100, 28);
            this.cyOkButton1.TabIndex = 1;
            this.cyOkButton1.Text = "OK";
            this.cyOkButton1.UseVisualStyleBackColor = true;
            this.cyOkButton1.Click += new System.EventHandler(this.cyOkButton1_Click);

            this.m_dontShowCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_dontShowCheckBox.AutoSize = true;
            this.m_dontShowCheckBox.Location = new System.Drawing.Point(12, 193);
            this.m_dontShowCheckBox.Name = "m_dontShowCheckBox";
            this.m_dontShowCheckBox.Size = new System.Drawing.Size(210, 21);
            this.m_dontShowCheckBox.TabIndex = 0;
            this.m_dontShowCheckBox.Text = "Don\'t show this notice again.";
            this.m_dontShowCheckBox.UseVisualStyleBackColor = true;

            this.m_messageTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_messageTextBox.AutoSize = true;
            this.m_messageTextBox.Location = new System.Drawing.Point(12, 13);
            this.m_messageTextBox.Name = "m_messageTextBox";
            this.m_messageTextBox.Size = new System.Drawing.Size(46, 17);
            this.m_messageTextBox.TabIndex = 2;
            this.m_messageTextBox.Text = "label1";

            this.AcceptButton = this.cyOkButton1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(415, 226);
            this.Controls.Add(this.m_messageTextBox);
            this.Controls.Add(this.m_dontShowCheckBox);
            this.Controls.Add(this.cyOkButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimumSize = new System.Drawing.Size(421, 259);
            this.Name = "CyRbrFailDialog";
            this.Text = "Unable to complete move";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

        private System.ComponentModel.IContainer components;
        private CyOkButton cyOkButton1;
        private System.Windows.Forms.CheckBox m_dontShowCheckBox;
        private System.Windows.Forms.Label m_messageTextBox;
    }
}
