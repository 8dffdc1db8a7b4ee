/*
 * Shows a text message above an indeterminate progress bar, centred in the control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal class CyProgressDisplay : UserControl
    {
        public CyProgressDisplay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the label's text directly, with no copy kept elsewhere.
        /// </summary>
        public string MessageText
        {
            get { return m_messageLabel.Text; }
            set { m_messageLabel.Text = value; }
        }

        #region Component Designer generated code

        private IContainer components;
        private TableLayoutPanel m_tableLayoutPanel;
        private ProgressBar progressBar1;
        private Label m_messageLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The top and bottom rows each take 50% and the middle rows auto-size, so the label and
        /// bar sit vertically centred in the middle column; Marquee style animates without any
        /// progress value.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tableLayoutPanel = new TableLayoutPanel();
            this.progressBar1 = new ProgressBar();
            this.m_messageLabel = new Label();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.ColumnCount = 3;
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.m_tableLayoutPanel.Controls.Add(this.progressBar1, 1, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_messageLabel, 1, 1);
            this.m_tableLayoutPanel.Dock = DockStyle.Fill;
            this.m_tableLayoutPanel.Location = new Point(0, 0);
            this.m_tableLayoutPanel.Margin = new Padding(0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 4;
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.m_tableLayoutPanel.Size = new Size(484, 352);
            this.m_tableLayoutPanel.TabIndex = 1;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = DockStyle.Fill;
            this.progressBar1.Location = new Point(164, 173);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(155, 23);
            this.progressBar1.Style = ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            // 
            // m_messageLabel
            // 
            this.m_messageLabel.Anchor = AnchorStyles.Left;
            this.m_messageLabel.AutoSize = true;
            this.m_messageLabel.Location = new Point(164, 153);
            this.m_messageLabel.Name = "m_messageLabel";
            this.m_messageLabel.Size = new Size(46, 17);
            this.m_messageLabel.TabIndex = 2;
            this.m_messageLabel.Text = "label1";
            // 
            // CyProgressDisplay
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "CyProgressDisplay";
            this.Size = new Size(484, 352);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
