namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    using Common = NorleNo.Common;

    partial class CyPLLConfigDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        if (disposing)
        {
            PerformDispose();
        }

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
            this.components = new System.ComponentModel.Container();
            this.cyOkButton1 = new NorleNo.Common.Base.Controls.CyOkButton();
            this.cyCancelButton1 = new NorleNo.Common.Base.Controls.CyCancelButton();
            this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_pLabel = new System.Windows.Forms.Label();
            this.m_qLabel = new System.Windows.Forms.Label();
            this.m_desiredFreqLabel = new System.Windows.Forms.Label();
            this.m_frefLabel = new System.Windows.Forms.Label();
            this.m_equationLabel = new System.Windows.Forms.Label();
            this.m_frequencyLabel = new System.Windows.Forms.Label();
            this.m_pNumericUpDown = new NorleNo.Common.Base.Controls.CyNumericUpDown();
            this.m_qNumericUpDown = new NorleNo.Common.Base.Controls.CyNumericUpDown();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_automaticRadioButton = new System.Windows.Forms.RadioButton();
            this.m_manualRadioButton = new System.Windows.Forms.RadioButton();
            this.m_desiredFreqTextBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_qNumericUpDown)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cyOkButton1
            // 
            this.cyOkButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cyOkButton1.AutoSize = true;
            this.cyOkButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cyOkButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cyOkButton1.Location = new System.Drawing.Point(89, 240);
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
            this.cyCancelButton1.Location = new System.Drawing.Point(195, 240);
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
            // m_pLabel
            // 
            this.m_pLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_pLabel.AutoSize = true;
            this.m_pLabel.Location = new System.Drawing.Point(23, 133);
            this.m_pLabel.Name = "m_pLabel";
            this.m_pLabel.Size = new System.Drawing.Size(64, 17);
            this.m_pLabel.TabIndex = 6;
            this.m_pLabel.Text = "P (? - ?):";
            // 
            // m_qLabel
            // 
            this.m_qLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_qLabel.AutoSize = true;
            this.m_qLabel.Location = new System.Drawing.Point(23, 161);
            this.m_qLabel.Name = "m_qLabel";
            this.m_qLabel.Size = new System.Drawing.Size(66, 17);
            this.m_qLabel.TabIndex = 8;
            this.m_qLabel.Text = "Q (? - ?):";
            // 
            // m_desiredFreqLabel
            // 
            this.m_desiredFreqLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_desiredFreqLabel.AutoSize = true;
            this.m_desiredFreqLabel.Location = new System.Drawing.Point(23, 32);
            this.m_desiredFreqLabel.Name = "m_desiredFreqLabel";
            this.m_desiredFreqLabel.Size = new System.Drawing.Size(132, 17);
            this.m_desiredFreqLabel.TabIndex = 1;
            this.m_desiredFreqLabel.Text = "Desired freq (MHz):";
            // 
            // m_frefLabel
            // 
            this.m_frefLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_frefLabel, 2);
            this.m_frefLabel.Location = new System.Drawing.Point(23, 85);
            this.m_frefLabel.Margin = new System.Windows.Forms.Padding(3);
            this.m_frefLabel.Name = "m_frefLabel";
            this.m_frefLabel.Size = new System.Drawing.Size(131, 17);
            this.m_frefLabel.TabIndex = 4;
            this.m_frefLabel.Text = "PLL0_SEL = ? MHz";
            // 
            // m_equationLabel
            // 
            this.m_equationLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_equationLabel, 2);
            this.m_equationLabel.Location = new System.Drawing.Point(23, 108);
            this.m_equationLabel.Margin = new System.Windows.Forms.Padding(3);
            this.m_equationLabel.Name = "m_equationLabel";
            this.m_equationLabel.Size = new System.Drawing.Size(205, 17);
            this.m_equationLabel.TabIndex = 5;
            this.m_equationLabel.Text = "Frequency = PLL0_SEL * (P/Q)";
            // 
            // m_frequencyLabel
            // 
            this.m_frequencyLabel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_frequencyLabel, 3);
            this.m_frequencyLabel.Location = new System.Drawing.Point(3, 199);
            this.m_frequencyLabel.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.m_frequencyLabel.Name = "m_frequencyLabel";
            this.m_frequencyLabel.Size = new System.Drawing.Size(118, 17);
            this.m_frequencyLabel.TabIndex = 10;
            this.m_frequencyLabel.Text = "Actual frequency:";
            // 
            // m_pNumericUpDown
            // 
            this.m_pNumericUpDown.Location = new System.Drawing.Point(161, 131);
            this.m_pNumericUpDown.Name = "m_pNumericUpDown";
            this.m_pNumericUpDown.Size = new System.Drawing.Size(120, 22);
            this.m_pNumericUpDown.TabIndex = 7;
            this.m_pNumericUpDown.UserMaximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.m_pNumericUpDown.UserMinimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // m_qNumericUpDown
            // 
            this.m_qNumericUpDown.Location = new System.Drawing.Point(161, 159);
            this.m_qNumericUpDown.Name = "m_qNumericUpDown";
            this.m_qNumericUpDown.Size = new System.Drawing.Size(120, 22);
            this.m_qNumericUpDown.TabIndex = 9;
            this.m_qNumericUpDown.UserMaximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.m_qNumericUpDown.UserMinimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 138F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.Controls.Add(this.m_equationLabel, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.m_pLabel, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.m_pNumericUpDown, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.m_frefLabel, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_qLabel, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.m_qNumericUpDown, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.m_frequencyLabel, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.m_automaticRadioButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_desiredFreqLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_manualRadioButton, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_desiredFreqTextBox, 2, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(9, 9);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 9;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(286, 225);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // m_automaticRadioButton
            // 
            this.m_automaticRadioButton.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_automaticRadioButton, 3);
            this.m_automaticRadioButton.Location = new System.Drawing.Point(3, 3);
            this.m_automaticRadioButton.Name = "m_automaticRadioButton";
            this.m_automaticRadioButton.Size = new System.Drawing.Size(91, 21);
            this.m_automaticRadioButton.TabIndex = 0;
            this.m_automaticRadioButton.TabStop = true;
            this.m_automaticRadioButton.Text = "Automatic";
            this.m_automaticRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_manualRadioButton
            // 
            this.m_manualRadioButton.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_manualRadioButton, 2);
            this.m_manualRadioButton.Location = new System.Drawing.Point(3, 58);
            this.m_manualRadioButton.Name = "m_manualRadioButton";
            this.m_manualRadioButton.Size = new System.Drawing.Size(75, 21);
            this.m_manualRadioButton.TabIndex = 3;
            this.m_manualRadioButton.TabStop = true;
            this.m_manualRadioButton.Text = "Manual";
            this.m_manualRadioButton.UseVisualStyleBackColor = true;
            // 
            // m_desiredFreqTextBox
            // 
            this.m_desiredFreqTextBox.Location = new System.Drawing.Point(161, 30);
            this.m_desiredFreqTextBox.Name = "m_desiredFreqTextBox";
            this.m_desiredFreqTextBox.Size = new System.Drawing.Size(120, 22);
            this.m_desiredFreqTextBox.TabIndex = 2;
            // 
            // CyPLLConfigDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(307, 280);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.cyCancelButton1);
            this.Controls.Add(this.cyOkButton1);
            this.MinimumSize = new System.Drawing.Size(325, 325);
            this.Name = "CyPLLConfigDialog";
            this.Text = "Configure PLL";
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_qNumericUpDown)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Common.Base.Controls.CyOkButton cyOkButton1;
        private Common.Base.Controls.CyCancelButton cyCancelButton1;
        private System.Windows.Forms.ErrorProvider m_errorProvider;
        private System.Windows.Forms.Label m_frequencyLabel;
        private System.Windows.Forms.Label m_equationLabel;
        private System.Windows.Forms.Label m_frefLabel;
        private System.Windows.Forms.Label m_desiredFreqLabel;
        private System.Windows.Forms.Label m_qLabel;
        private System.Windows.Forms.Label m_pLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton m_manualRadioButton;
        private Common.Base.Controls.CyNumericUpDown m_pNumericUpDown;
        private Common.Base.Controls.CyNumericUpDown m_qNumericUpDown;
        private System.Windows.Forms.RadioButton m_automaticRadioButton;
        private System.Windows.Forms.TextBox m_desiredFreqTextBox;
    }
}
