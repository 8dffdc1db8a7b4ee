namespace CapSense_CSD_P4_Tuner_v2_50
{
    partial class CyWidgetFrameControl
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
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_labelName = new System.Windows.Forms.Label();
            this.panelWidget = new System.Windows.Forms.Panel();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AutoSize = true;
            this.tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.m_labelName, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.panelWidget, 0, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.Size = new System.Drawing.Size(60, 33);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // m_labelName
            // 
            this.m_labelName.AutoSize = true;
            this.m_labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_labelName.ForeColor = System.Drawing.Color.Gray;
            this.m_labelName.Location = new System.Drawing.Point(4, 4);
            this.m_labelName.Margin = new System.Windows.Forms.Padding(4);
            this.m_labelName.Name = "labelName";
            this.m_labelName.Size = new System.Drawing.Size(52, 17);
            this.m_labelName.TabIndex = 0;
            this.m_labelName.Text = "label1";
            // 
            // panelWidget
            // 
            this.panelWidget.AutoSize = true;
            this.panelWidget.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelWidget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelWidget.Location = new System.Drawing.Point(4, 29);
            this.panelWidget.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panelWidget.Name = "panelWidget";
            this.panelWidget.Size = new System.Drawing.Size(52, 1);
            this.panelWidget.TabIndex = 1;
            // 
            // CyWidgetFrameControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tableLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CyWidgetFrameControl";
            this.Size = new System.Drawing.Size(60, 33);
            this.SizeChanged += new System.EventHandler(this.CyWidgetFrameControl_SizeChanged);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label m_labelName;
        private System.Windows.Forms.Panel panelWidget;
    }
}
