namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    partial class CyMxS40PLLConfigDialog
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cyOkButton1 = new NorleNo.Common.Base.Controls.CyOkButton();
            this.cyCancelButton1 = new NorleNo.Common.Base.Controls.CyCancelButton();
            this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_chkLowFrequency = new System.Windows.Forms.CheckBox();
            this.m_desiredFreqLabel = new System.Windows.Forms.Label();
            this.m_desiredFreqTextBox = new System.Windows.Forms.TextBox();
            this.m_manualRadioButton = new System.Windows.Forms.RadioButton();
            this.m_frefLabel = new System.Windows.Forms.Label();
            this.m_frequencyLabel = new System.Windows.Forms.Label();
            this.m_optimizationLabel = new System.Windows.Forms.Label();
            this.m_optimizationComboBox = new System.Windows.Forms.ComboBox();
            this.m_automaticRadioButton = new System.Windows.Forms.RadioButton();
            this.m_equationLabel = new System.Windows.Forms.Label();
            this.m_outLabel = new System.Windows.Forms.Label();
            this.m_refLabel = new System.Windows.Forms.Label();
            this.m_fbLabel = new System.Windows.Forms.Label();
            this.m_outNumericUpDown = new NorleNo.Common.Base.Controls.CyNumericUpDown();
            this.m_fbNumericUpDown = new NorleNo.Common.Base.Controls.CyNumericUpDown();
            this.m_refNumericUpDown = new NorleNo.Common.Base.Controls.CyNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
            this.m_tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_outNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_fbNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_refNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // cyOkButton1
            // 
            this.cyOkButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cyOkButton1.AutoSize = true;
            this.cyOkButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cyOkButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cyOkButton1.Location = new System.Drawing.Point(81, 331);
            this.cyOkButton1.Name = "cyOkButton1";
            this.cyOkButton1.Size = new System.Drawing.Size(100, 28);
            this.cyOkButton1.TabIndex = 1;
            this.cyOkButton1.Text = "OK";
            this.cyOkButton1.UseVisualStyleBackColor = true;
            // 
            // cyCancelButton1
            // 
            this.cyCancelButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cyCancelButton1.AutoSize = true;
            this.cyCancelButton1.CausesValidation = false;
            this.cyCancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cyCancelButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cyCancelButton1.Location = new System.Drawing.Point(187, 331);
            this.cyCancelButton1.Name = "cyCancelButton1";
            this.cyCancelButton1.Size = new System.Drawing.Size(100, 28);
            this.cyCancelButton1.TabIndex = 2;
            this.cyCancelButton1.Text = "Cancel";
            this.cyCancelButton1.UseVisualStyleBackColor = true;
            // 
            // m_errorProvider
            // 
            this.m_errorProvider.ContainerControl = this;
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.AutoSize = true;
            this.m_tableLayoutPanel.ColumnCount = 3;
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.Controls.Add(this.m_chkLowFrequency, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_desiredFreqLabel, 1, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_desiredFreqTextBox, 2, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_manualRadioButton, 0, 4);
            this.m_tableLayoutPanel.Controls.Add(this.m_frefLabel, 1, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_frequencyLabel, 0, 11);
            this.m_tableLayoutPanel.Controls.Add(this.m_optimizationLabel, 1, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_optimizationComboBox, 2, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_automaticRadioButton, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_equationLabel, 1, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_outLabel, 1, 10);
            this.m_tableLayoutPanel.Controls.Add(this.m_refLabel, 1, 9);
            this.m_tableLayoutPanel.Controls.Add(this.m_fbLabel, 1, 8);
            this.m_tableLayoutPanel.Controls.Add(this.m_outNumericUpDown, 2, 10);
            this.m_tableLayoutPanel.Controls.Add(this.m_fbNumericUpDown, 2, 8);
            this.m_tableLayoutPanel.Controls.Add(this.m_refNumericUpDown, 2, 9);
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(9, 9);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 12;
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(278, 314);
            this.m_tableLayoutPanel.TabIndex = 0;
            // 
            // m_chkLowFrequency
            // 
            this.m_chkLowFrequency.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_chkLowFrequency, 3);
            this.m_chkLowFrequency.Location = new System.Drawing.Point(3, 3);
            this.m_chkLowFrequency.Name = "m_chkLowFrequency";
            this.m_chkLowFrequency.Size = new System.Drawing.Size(136, 21);
            this.m_chkLowFrequency.TabIndex = 1;
            this.m_chkLowFrequency.Text = "Low frequency mode";
            this.m_chkLowFrequency.UseVisualStyleBackColor = true;
            // 
            // m_desiredFreqLabel
            // 
            this.m_desiredFreqLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_desiredFreqLabel.AutoSize = true;
            this.m_desiredFreqLabel.Location = new System.Drawing.Point(23, 59);
            this.m_desiredFreqLabel.Name = "m_desiredFreqLabel";
            this.m_desiredFreqLabel.Size = new System.Drawing.Size(132, 17);
            this.m_desiredFreqLabel.TabIndex = 3;
            this.m_desiredFreqLabel.Text = "Desired freq (MHz):";
            // 
            // m_desiredFreqTextBox
            // 
            this.m_desiredFreqTextBox.Location = new System.Drawing.Point(161, 57);
            this.m_desiredFreqTextBox.Name = "m_desiredFreqTextBox";
            this.m_desiredFreqTextBox.Size = new System.Drawing.Size(105, 22);
            this.m_desiredFreqTextBox.TabIndex = 4;
            // 
            // m_manualRadioButton
            // 
            this.m_manualRadioButton.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_manualRadioButton, 3);
            this.m_manualRadioButton.Location = new System.Drawing.Point(3, 115);
            this.m_manualRadioButton.Name = "m_manualRadioButton";
            this.m_manualRadioButton.Size = new System.Drawing.Size(75, 21);
            this.m_manualRadioButton.TabIndex = 7;
            this.m_manualRadioButton.TabStop = true;
            this.m_manualRadioButton.Text = "Manual";
            this.m_manualRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_frefLabel
            // 
            this.m_frefLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_frefLabel.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_frefLabel, 2);
            this.m_frefLabel.Location = new System.Drawing.Point(23, 142);
            this.m_frefLabel.Margin = new System.Windows.Forms.Padding(3);
            this.m_frefLabel.Name = "m_frefLabel";
            this.m_frefLabel.Size = new System.Drawing.Size(105, 17);
            this.m_frefLabel.TabIndex = 8;
            this.m_frefLabel.Text = "INPUT = ? MHz";
            // 
            // m_frequencyLabel
            // 
            this.m_frequencyLabel.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_frequencyLabel, 3);
            this.m_frequencyLabel.Location = new System.Drawing.Point(3, 272);
            this.m_frequencyLabel.Margin = new System.Windows.Forms.Padding(3);
            this.m_frequencyLabel.Name = "m_frequencyLabel";
            this.m_frequencyLabel.Size = new System.Drawing.Size(80, 17);
            this.m_frequencyLabel.TabIndex = 13;
            this.m_frequencyLabel.Text = "Actual freq:";
            // 
            // m_optimizationLabel
            // 
            this.m_optimizationLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_optimizationLabel.AutoSize = true;
            this.m_optimizationLabel.Location = new System.Drawing.Point(23, 88);
            this.m_optimizationLabel.Name = "m_optimizationLabel";
            this.m_optimizationLabel.Size = new System.Drawing.Size(90, 17);
            this.m_optimizationLabel.TabIndex = 5;
            this.m_optimizationLabel.Text = "Optimization:";
            // 
            // m_optimizationComboBox
            // 
            this.m_optimizationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_optimizationComboBox.FormattingEnabled = true;
            this.m_optimizationComboBox.Location = new System.Drawing.Point(161, 85);
            this.m_optimizationComboBox.Name = "m_optimizationComboBox";
            this.m_optimizationComboBox.Size = new System.Drawing.Size(105, 24);
            this.m_optimizationComboBox.TabIndex = 6;
            // 
            // m_automaticRadioButton
            // 
            this.m_automaticRadioButton.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_automaticRadioButton, 3);
            this.m_automaticRadioButton.Location = new System.Drawing.Point(3, 30);
            this.m_automaticRadioButton.Name = "m_automaticRadioButton";
            this.m_automaticRadioButton.Size = new System.Drawing.Size(91, 21);
            this.m_automaticRadioButton.TabIndex = 2;
            this.m_automaticRadioButton.TabStop = true;
            this.m_automaticRadioButton.Checked = true;
            this.m_automaticRadioButton.Text = "Automatic";
            this.m_automaticRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_equationLabel
            // 
            this.m_equationLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_equationLabel.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_equationLabel, 2);
            this.m_equationLabel.Location = new System.Drawing.Point(23, 165);
            this.m_equationLabel.Margin = new System.Windows.Forms.Padding(3);
            this.m_equationLabel.Name = "m_equationLabel";
            this.m_equationLabel.Size = new System.Drawing.Size(49, 17);
            this.m_equationLabel.TabIndex = 9;
            this.m_equationLabel.Text = "Freq =";
            // 
            // m_outLabel
            // 
            this.m_outLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_outLabel.AutoSize = true;
            this.m_outLabel.Location = new System.Drawing.Point(23, 246);
            this.m_outLabel.Name = "m_outLabel";
            this.m_outLabel.Size = new System.Drawing.Size(90, 17);
            this.m_outLabel.TabIndex = 14;
            this.m_outLabel.Text = "Out (1 - 255)";
            // 
            // m_refLabel
            // 
            this.m_refLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_refLabel.AutoSize = true;
            this.m_refLabel.Location = new System.Drawing.Point(23, 218);
            this.m_refLabel.Name = "m_refLabel";
            this.m_refLabel.Size = new System.Drawing.Size(81, 17);
            this.m_refLabel.TabIndex = 12;
            this.m_refLabel.Text = "Ref (1 - 31)";
            // 
            // m_fbLabel
            // 
            this.m_fbLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_fbLabel.AutoSize = true;
            this.m_fbLabel.Location = new System.Drawing.Point(23, 190);
            this.m_fbLabel.Name = "m_fbLabel";
            this.m_fbLabel.Size = new System.Drawing.Size(91, 17);
            this.m_fbLabel.TabIndex = 10;
            this.m_fbLabel.Text = "Fb (22 - 112)";
            // 
            // m_outNumericUpDown
            // 
            this.m_outNumericUpDown.Location = new System.Drawing.Point(161, 244);
            this.m_outNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.m_outNumericUpDown.Name = "m_outNumericUpDown";
            this.m_outNumericUpDown.Size = new System.Drawing.Size(105, 22);
            this.m_outNumericUpDown.TabIndex = 15;
            this.m_outNumericUpDown.UserMaximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.m_outNumericUpDown.UserMinimum = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // m_fbNumericUpDown
            // 
            this.m_fbNumericUpDown.Location = new System.Drawing.Point(161, 188);
            this.m_fbNumericUpDown.Name = "m_fbNumericUpDown";
            this.m_fbNumericUpDown.Size = new System.Drawing.Size(105, 22);
            this.m_fbNumericUpDown.TabIndex = 11;
            this.m_fbNumericUpDown.UserMaximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.m_fbNumericUpDown.UserMinimum = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // m_refNumericUpDown
            // 
            this.m_refNumericUpDown.Location = new System.Drawing.Point(161, 216);
            this.m_refNumericUpDown.Name = "m_refNumericUpDown";
            this.m_refNumericUpDown.Size = new System.Drawing.Size(105, 22);
            this.m_refNumericUpDown.TabIndex = 13;
            this.m_refNumericUpDown.UserMaximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.m_refNumericUpDown.UserMinimum = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // CyMxS40PLLConfigDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(299, 371);
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.cyCancelButton1);
            this.Controls.Add(this.cyOkButton1);
            this.Name = "CyMxS40PLLConfigDialog";
            this.Text = "Configure PLL";
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_outNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_fbNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_refNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private NorleNo.Common.Base.Controls.CyOkButton cyOkButton1;
        private NorleNo.Common.Base.Controls.CyCancelButton cyCancelButton1;
        private System.Windows.Forms.ErrorProvider m_errorProvider;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.RadioButton m_automaticRadioButton;
        private System.Windows.Forms.Label m_desiredFreqLabel;
        private System.Windows.Forms.TextBox m_desiredFreqTextBox;
        private System.Windows.Forms.RadioButton m_manualRadioButton;
        private System.Windows.Forms.Label m_frefLabel;
        private System.Windows.Forms.Label m_fbLabel;
        private NorleNo.Common.Base.Controls.CyNumericUpDown m_fbNumericUpDown;
        private System.Windows.Forms.Label m_refLabel;
        private System.Windows.Forms.Label m_outLabel;
        private NorleNo.Common.Base.Controls.CyNumericUpDown m_refNumericUpDown;
        private NorleNo.Common.Base.Controls.CyNumericUpDown m_outNumericUpDown;
        private System.Windows.Forms.Label m_frequencyLabel;
        private System.Windows.Forms.Label m_optimizationLabel;
        private System.Windows.Forms.ComboBox m_optimizationComboBox;
        private System.Windows.Forms.Label m_equationLabel;
        private System.Windows.Forms.CheckBox m_chkLowFrequency;
    }
}
