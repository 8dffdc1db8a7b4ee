namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    public partial class CyCapTrimDialogBle2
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
            this.m_buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cyOkButton1 = new NorleNo.Common.Base.Controls.CyOkButton();
            this.cyCancelButton1 = new NorleNo.Common.Base.Controls.CyCancelButton();
            this.m_table = new System.Windows.Forms.TableLayoutPanel();
            this.m_lblCaptrim = new System.Windows.Forms.Label();
            this.m_freqComboBox = new System.Windows.Forms.ComboBox();
            this.m_lblFreq = new System.Windows.Forms.Label();
            this.m_lblDivider = new System.Windows.Forms.Label();
            this.m_dividersComboBox = new System.Windows.Forms.ComboBox();
            this.m_capTrim = new System.Windows.Forms.NumericUpDown();
            this.m_buttonPanel.SuspendLayout();
            this.m_table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_capTrim)).BeginInit();
            this.SuspendLayout();
            // 
            // m_buttonPanel
            // 
            this.m_buttonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_buttonPanel.AutoSize = true;
            this.m_buttonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_buttonPanel.CausesValidation = false;
            this.m_buttonPanel.Controls.Add(this.cyOkButton1);
            this.m_buttonPanel.Controls.Add(this.cyCancelButton1);
            this.m_buttonPanel.Location = new System.Drawing.Point(44, 128);
            this.m_buttonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_buttonPanel.Name = "m_buttonPanel";
            this.m_buttonPanel.Size = new System.Drawing.Size(212, 34);
            this.m_buttonPanel.TabIndex = 3;
            this.m_buttonPanel.WrapContents = false;
            // 
            // cyOkButton1
            // 
            this.cyOkButton1.AutoSize = true;
            this.cyOkButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cyOkButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cyOkButton1.Location = new System.Drawing.Point(3, 3);
            this.cyOkButton1.Name = "cyOkButton1";
            this.cyOkButton1.Size = new System.Drawing.Size(100, 28);
            this.cyOkButton1.TabIndex = 0;
            this.cyOkButton1.Text = "OK";
            this.cyOkButton1.UseVisualStyleBackColor = true;
            // 
            // cyCancelButton1
            // 
            this.cyCancelButton1.AutoSize = true;
            this.cyCancelButton1.CausesValidation = false;
            this.cyCancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cyCancelButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cyCancelButton1.Location = new System.Drawing.Point(109, 3);
            this.cyCancelButton1.Name = "cyCancelButton1";
            this.cyCancelButton1.Size = new System.Drawing.Size(100, 28);
            this.cyCancelButton1.TabIndex = 1;
            this.cyCancelButton1.Text = "Cancel";
            this.cyCancelButton1.UseVisualStyleBackColor = true;
            // 
            // m_table
            // 
            this.m_table.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_table.ColumnCount = 2;
            this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_table.Controls.Add(this.m_lblCaptrim, 0, 2);
            this.m_table.Controls.Add(this.m_freqComboBox, 1, 0);
            this.m_table.Controls.Add(this.m_lblFreq, 0, 0);
            this.m_table.Controls.Add(this.m_lblDivider, 0, 1);
            this.m_table.Controls.Add(this.m_dividersComboBox, 1, 1);
            this.m_table.Controls.Add(this.m_capTrim, 1, 2);
            this.m_table.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.m_table.Location = new System.Drawing.Point(13, 13);
            this.m_table.Name = "m_table";
            this.m_table.RowCount = 3;
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_table.Size = new System.Drawing.Size(243, 96);
            this.m_table.TabIndex = 2;
            // 
            // m_lblCaptrim
            // 
            this.m_lblCaptrim.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblCaptrim.AutoSize = true;
            this.m_lblCaptrim.Location = new System.Drawing.Point(3, 69);
            this.m_lblCaptrim.Name = "m_lblCaptrim";
            this.m_lblCaptrim.Size = new System.Drawing.Size(147, 17);
            this.m_lblCaptrim.TabIndex = 0;
            this.m_lblCaptrim.Text = "Capacitance trim (pF):";
            // 
            // m_freqComboBox
            // 
            this.m_freqComboBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_freqComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_freqComboBox.FormattingEnabled = true;
            this.m_freqComboBox.Location = new System.Drawing.Point(156, 3);
            this.m_freqComboBox.Name = "m_freqComboBox";
            this.m_freqComboBox.Size = new System.Drawing.Size(70, 24);
            this.m_freqComboBox.TabIndex = 2;
            // 
            // m_lblFreq
            // 
            this.m_lblFreq.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblFreq.AutoSize = true;
            this.m_lblFreq.Location = new System.Drawing.Point(3, 6);
            this.m_lblFreq.Name = "m_lblFreq";
            this.m_lblFreq.Size = new System.Drawing.Size(121, 17);
            this.m_lblFreq.TabIndex = 6;
            this.m_lblFreq.Text = "Frequency (MHz):";
            // 
            // m_lblDivider
            // 
            this.m_lblDivider.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblDivider.AutoSize = true;
            this.m_lblDivider.Location = new System.Drawing.Point(3, 36);
            this.m_lblDivider.Name = "m_lblDivider";
            this.m_lblDivider.Size = new System.Drawing.Size(56, 17);
            this.m_lblDivider.TabIndex = 7;
            this.m_lblDivider.Text = "Divider:";
            // 
            // m_dividersComboBox
            // 
            this.m_dividersComboBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_dividersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_dividersComboBox.FormattingEnabled = true;
            this.m_dividersComboBox.Location = new System.Drawing.Point(156, 33);
            this.m_dividersComboBox.Name = "m_dividersComboBox";
            this.m_dividersComboBox.Size = new System.Drawing.Size(70, 24);
            this.m_dividersComboBox.TabIndex = 3;
            // 
            // m_capTrim
            // 
            this.m_capTrim.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_capTrim.DecimalPlaces = 3;
            this.m_capTrim.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.m_capTrim.Location = new System.Drawing.Point(156, 67);
            this.m_capTrim.Maximum = new decimal(new int[] {
            245,
            0,
            0,
            65536});
            this.m_capTrim.Minimum = new decimal(new int[] {
            37,
            0,
            0,
            65536});
            this.m_capTrim.Name = "m_capTrim";
            this.m_capTrim.Size = new System.Drawing.Size(70, 22);
            this.m_capTrim.TabIndex = 4;
            this.m_capTrim.Value = new decimal(new int[] {
            82,
            0,
            0,
            65536});
            // 
            // CyCapTrimDialogBle2
            // 
            this.AcceptButton = this.cyOkButton1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.cyCancelButton1;
            this.ClientSize = new System.Drawing.Size(268, 171);
            this.Controls.Add(this.m_buttonPanel);
            this.Controls.Add(this.m_table);
            this.MinimumSize = new System.Drawing.Size(286, 216);
            this.Name = "CyCapTrimDialogBle2";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Auto;
            this.Text = "ECO Configuration";
            this.m_buttonPanel.ResumeLayout(false);
            this.m_buttonPanel.PerformLayout();
            this.m_table.ResumeLayout(false);
            this.m_table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_capTrim)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel m_buttonPanel;
        private NorleNo.Common.Base.Controls.CyOkButton cyOkButton1;
        private NorleNo.Common.Base.Controls.CyCancelButton cyCancelButton1;
        private System.Windows.Forms.TableLayoutPanel m_table;
        private System.Windows.Forms.Label m_lblCaptrim;
        private System.Windows.Forms.NumericUpDown m_capTrim;
        private System.Windows.Forms.ComboBox m_freqComboBox;
        private System.Windows.Forms.Label m_lblFreq;
        private System.Windows.Forms.Label m_lblDivider;
        private System.Windows.Forms.ComboBox m_dividersComboBox;
    }
}
