/*
 * Shows an unhandled exception to the user in a modal dialog. The top text box holds a formatted
 * product line followed by the exception's message. A collapsible "Details" group holds the full
 * `ToString()` text and is collapsed once the form loads. The copy button puts that same text on
 * the clipboard, OK closes with `DialogResult.OK`, and Escape closes with `Cancel`.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;

namespace NorleNo
{
    public class CyExceptionCatcher : CyDialog
    {
        /// <summary>
        /// Kept so the copy button can rebuild the full text from the exception itself rather than
        /// from the text box.
        /// </summary>
        private readonly Exception m_exception;
        private IContainer components;
        private CyOkButton m_okButton;
        private TextBox m_messageText;
        private GroupBox m_groupBox;
        private TableLayoutPanel m_tableLayoutPanel;
        private CyCollapsibleGroup m_detailsCollapsibleGroup;
        private TextBox m_detailsText;
        private CyButton m_copyAllButton;

        public CyExceptionCatcher(Exception ex)
        {
            InitializeComponent();

            String productString = String.Format(Resource1.MessageTextFormatString,
                                                 Application.ProductName);
            // `ex` must not be null, because its `Message` is read here before any other use.
            m_messageText.Text = String.Format("{0} {1}", productString, ex.Message);
            m_detailsText.Text = ex.ToString();
            m_exception = ex;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Text = Resource1.TitleText;
            // The designer builds the group expanded with its full size; collapsing happens only
            // here at load, after layout is in place.
            m_detailsCollapsibleGroup.Collapsed = true;
        }

        private void m_copyAllButton_Click(object sender, EventArgs e)
        {
            Clipboard.SetDataObject(m_exception.ToString());
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is caught before child controls see it, so it closes the dialog even while a
            // read-only text box has focus.
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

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
            this.m_okButton = new NorleNo.Common.Base.Controls.CyOkButton();
            this.m_messageText = new System.Windows.Forms.TextBox();
            this.m_groupBox = new System.Windows.Forms.GroupBox();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_detailsCollapsibleGroup = new NorleNo.Common.Base.Controls.CyCollapsibleGroup();
            this.m_detailsText = new System.Windows.Forms.TextBox();
            this.m_copyAllButton = new NorleNo.Common.Base.Controls.CyButton();
            this.m_tableLayoutPanel.SuspendLayout();
            this.m_detailsCollapsibleGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okButton.AutoSize = true;
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_okButton.Location = new System.Drawing.Point(309, 395);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(94, 26);
            this.m_okButton.TabIndex = 0;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            // 
            // m_messageText
            // 
            this.m_messageText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_messageText.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_messageText.Location = new System.Drawing.Point(3, 3);
            this.m_messageText.Multiline = true;
            this.m_messageText.Name = "m_messageText";
            this.m_messageText.ReadOnly = true;
            this.m_messageText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_messageText.Size = new System.Drawing.Size(385, 75);
            this.m_messageText.TabIndex = 1;
            this.m_messageText.Text = "Product name has encountered a problem and must close.";
            // 
            // m_groupBox
            // 
            this.m_groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_groupBox.Location = new System.Drawing.Point(12, 387);
            this.m_groupBox.Name = "m_groupBox";
            this.m_groupBox.Size = new System.Drawing.Size(391, 2);
            this.m_groupBox.TabIndex = 13;
            this.m_groupBox.TabStop = false;
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tableLayoutPanel.ColumnCount = 1;
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Controls.Add(this.m_detailsCollapsibleGroup, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_messageText, 0, 0);
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(12, 12);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 2;
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(391, 369);
            this.m_tableLayoutPanel.TabIndex = 14;
            // 
            // m_detailsCollapsibleGroup
            // 
            this.m_detailsCollapsibleGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_detailsCollapsibleGroup.Collapsed = false;
            this.m_detailsCollapsibleGroup.CollapseParentWithGroup = true;
            this.m_detailsCollapsibleGroup.Controls.Add(this.m_detailsText);
            this.m_detailsCollapsibleGroup.DisplayedText = "Details";
            this.m_detailsCollapsibleGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_detailsCollapsibleGroup.Location = new System.Drawing.Point(3, 84);
            this.m_detailsCollapsibleGroup.MinimumSize = new System.Drawing.Size(0, 18);
            this.m_detailsCollapsibleGroup.Name = "m_detailsCollapsibleGroup";
            this.m_detailsCollapsibleGroup.Size = new System.Drawing.Size(385, 282);
            this.m_detailsCollapsibleGroup.TabIndex = 3;
            this.m_detailsCollapsibleGroup.TabStop = false;
            // 
            // m_detailsText
            // 
            this.m_detailsText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_detailsText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_detailsText.Location = new System.Drawing.Point(3, 18);
            this.m_detailsText.Multiline = true;
            this.m_detailsText.Name = "m_detailsText";
            this.m_detailsText.ReadOnly = true;
            this.m_detailsText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_detailsText.Size = new System.Drawing.Size(379, 261);
            this.m_detailsText.TabIndex = 3;
            this.m_detailsText.WordWrap = false;
            // 
            // m_copyAllButton
            // 
            this.m_copyAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_copyAllButton.AutoSize = true;
            this.m_copyAllButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_copyAllButton.Location = new System.Drawing.Point(12, 395);
            this.m_copyAllButton.Name = "m_copyAllButton";
            this.m_copyAllButton.Size = new System.Drawing.Size(134, 28);
            this.m_copyAllButton.TabIndex = 4;
            this.m_copyAllButton.Text = "Copy to Clipboard";
            this.m_copyAllButton.UseVisualStyleBackColor = true;
            this.m_copyAllButton.Click += new System.EventHandler(this.m_copyAllButton_Click);
            // 
            // CyExceptionCatcher
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(415, 435);
            this.Controls.Add(this.m_copyAllButton);
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.m_groupBox);
            this.Controls.Add(this.m_okButton);
            this.MinimumSize = new System.Drawing.Size(223, 209);
            this.Name = "CyExceptionCatcher";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Error Encountered";
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.m_detailsCollapsibleGroup.ResumeLayout(false);
            this.m_detailsCollapsibleGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
