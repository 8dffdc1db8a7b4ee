namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    partial class CyHfClkCsvDialog
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_btnOK = new NorleNo.Common.Base.Controls.CyOkButton();
            this.m_btnCancel = new NorleNo.Common.Base.Controls.CyCancelButton();
            this.m_cboLossWindow = new System.Windows.Forms.ComboBox();
            this.m_cboSupervisor = new System.Windows.Forms.ComboBox();
            this.m_lblLossAction = new System.Windows.Forms.Label();
            this.m_lblLossWindow = new System.Windows.Forms.Label();
            this.m_lblSupervisor = new System.Windows.Forms.Label();
            this.m_chkEnableLossDetection = new System.Windows.Forms.CheckBox();
            this.m_chkEnableRangeDetection = new System.Windows.Forms.CheckBox();
            this.m_lblFaultAction = new System.Windows.Forms.Label();
            this.m_lblFreqMeasureTime = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_cboLossFaultAction = new System.Windows.Forms.ComboBox();
            this.m_cboFreqFaultAction = new System.Windows.Forms.ComboBox();
            this.m_tbFreqMeasureTime = new System.Windows.Forms.TextBox();
            this.m_FreqAccuracyControl = new NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAccuracyControl();
            this.m_lblHFClkRange = new System.Windows.Forms.Label();
            this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.AutoSize = true;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnOK.Location = new System.Drawing.Point(118, 311);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(100, 28);
            this.m_btnOK.TabIndex = 10;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.AutoSize = true;
            this.m_btnCancel.CausesValidation = false;
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnCancel.Location = new System.Drawing.Point(224, 311);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(100, 28);
            this.m_btnCancel.TabIndex = 11;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_cboLossWindow
            // 
            this.m_cboLossWindow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboLossWindow.FormattingEnabled = true;
            this.m_cboLossWindow.Location = new System.Drawing.Point(195, 226);
            this.m_cboLossWindow.Name = "m_cboLossWindow";
            this.m_cboLossWindow.Size = new System.Drawing.Size(106, 24);
            this.m_cboLossWindow.TabIndex = 13;
            // 
            // m_cboSupervisor
            // 
            this.m_cboSupervisor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboSupervisor.FormattingEnabled = true;
            this.m_cboSupervisor.Location = new System.Drawing.Point(195, 3);
            this.m_cboSupervisor.Name = "m_cboSupervisor";
            this.m_cboSupervisor.Size = new System.Drawing.Size(106, 24);
            this.m_cboSupervisor.TabIndex = 1;
            // 
            // m_lblLossAction
            // 
            this.m_lblLossAction.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblLossAction.AutoSize = true;
            this.m_lblLossAction.Location = new System.Drawing.Point(23, 259);
            this.m_lblLossAction.Name = "m_lblLossAction";
            this.m_lblLossAction.Size = new System.Drawing.Size(84, 17);
            this.m_lblLossAction.TabIndex = 14;
            this.m_lblLossAction.Text = "Loss action:";
            // 
            // m_lblLossWindow
            // 
            this.m_lblLossWindow.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblLossWindow.AutoSize = true;
            this.m_lblLossWindow.Location = new System.Drawing.Point(23, 229);
            this.m_lblLossWindow.Name = "m_lblLossWindow";
            this.m_lblLossWindow.Size = new System.Drawing.Size(91, 17);
            this.m_lblLossWindow.TabIndex = 12;
            this.m_lblLossWindow.Text = "Loss window:";
            // 
            // m_lblSupervisor
            // 
            this.m_lblSupervisor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblSupervisor.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_lblSupervisor, 2);
            this.m_lblSupervisor.Location = new System.Drawing.Point(3, 6);
            this.m_lblSupervisor.Name = "m_lblSupervisor";
            this.m_lblSupervisor.Size = new System.Drawing.Size(80, 17);
            this.m_lblSupervisor.TabIndex = 0;
            this.m_lblSupervisor.Text = "Supervisor:";
            // 
            // m_chkEnableLossDetection
            // 
            this.m_chkEnableLossDetection.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_chkEnableLossDetection, 3);
            this.m_chkEnableLossDetection.Location = new System.Drawing.Point(3, 199);
            this.m_chkEnableLossDetection.Name = "m_chkEnableLossDetection";
            this.m_chkEnableLossDetection.Size = new System.Drawing.Size(201, 21);
            this.m_chkEnableLossDetection.TabIndex = 11;
            this.m_chkEnableLossDetection.Text = "Enable clock loss detection";
            this.m_chkEnableLossDetection.UseVisualStyleBackColor = true;
            // 
            // m_chkEnableRangeDetection
            // 
            this.m_chkEnableRangeDetection.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_chkEnableRangeDetection, 3);
            this.m_chkEnableRangeDetection.Location = new System.Drawing.Point(3, 33);
            this.m_chkEnableRangeDetection.Name = "m_chkEnableRangeDetection";
            this.m_chkEnableRangeDetection.Size = new System.Drawing.Size(244, 21);
            this.m_chkEnableRangeDetection.TabIndex = 2;
            this.m_chkEnableRangeDetection.Text = "Enable frequency range detection";
            this.m_chkEnableRangeDetection.UseVisualStyleBackColor = true;
            // 
            // m_lblFaultAction
            // 
            this.m_lblFaultAction.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblFaultAction.AutoSize = true;
            this.m_lblFaultAction.Location = new System.Drawing.Point(23, 172);
            this.m_lblFaultAction.Name = "m_lblFaultAction";
            this.m_lblFaultAction.Size = new System.Drawing.Size(136, 17);
            this.m_lblFaultAction.TabIndex = 9;
            this.m_lblFaultAction.Text = "Out-of-range action:";
            // 
            // m_lblFreqMeasureTime
            // 
            this.m_lblFreqMeasureTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblFreqMeasureTime.AutoSize = true;
            this.m_lblFreqMeasureTime.Location = new System.Drawing.Point(23, 143);
            this.m_lblFreqMeasureTime.Name = "m_lblFreqMeasureTime";
            this.m_lblFreqMeasureTime.Size = new System.Drawing.Size(157, 17);
            this.m_lblFreqMeasureTime.TabIndex = 3;
            this.m_lblFreqMeasureTime.Text = "Measurement time (μs):";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 172F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel1.Controls.Add(this.m_cboLossFaultAction, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.m_lblSupervisor, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_lblFaultAction, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.m_lblLossWindow, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.m_cboSupervisor, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_chkEnableRangeDetection, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_chkEnableLossDetection, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.m_cboLossWindow, 2, 8);
            this.tableLayoutPanel1.Controls.Add(this.m_cboFreqFaultAction, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.m_lblLossAction, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.m_lblFreqMeasureTime, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.m_tbFreqMeasureTime, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.m_FreqAccuracyControl, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.m_lblHFClkRange, 1, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 11;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(322, 293);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // m_cboLossFaultAction
            // 
            this.m_cboLossFaultAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboLossFaultAction.FormattingEnabled = true;
            this.m_cboLossFaultAction.Location = new System.Drawing.Point(195, 256);
            this.m_cboLossFaultAction.Name = "m_cboLossFaultAction";
            this.m_cboLossFaultAction.Size = new System.Drawing.Size(106, 24);
            this.m_cboLossFaultAction.TabIndex = 15;
            // 
            // m_cboFreqFaultAction
            // 
            this.m_cboFreqFaultAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboFreqFaultAction.FormattingEnabled = true;
            this.m_cboFreqFaultAction.Location = new System.Drawing.Point(195, 169);
            this.m_cboFreqFaultAction.Name = "m_cboFreqFaultAction";
            this.m_cboFreqFaultAction.Size = new System.Drawing.Size(106, 24);
            this.m_cboFreqFaultAction.TabIndex = 10;
            // 
            // m_tbFreqMeasureTime
            // 
            this.m_tbFreqMeasureTime.Location = new System.Drawing.Point(195, 141);
            this.m_tbFreqMeasureTime.Name = "m_tbFreqMeasureTime";
            this.m_tbFreqMeasureTime.Size = new System.Drawing.Size(106, 22);
            this.m_tbFreqMeasureTime.TabIndex = 16;
            // 
            // m_FreqAccuracyControl
            // 
            this.m_FreqAccuracyControl.AccuracyUnit = NorleNo.Device.FitLib.DesignWideResources.Clocks.CyUnit.Percent;
            this.tableLayoutPanel1.SetColumnSpan(this.m_FreqAccuracyControl, 2);
            this.m_FreqAccuracyControl.ConvertValueOnUnitChange = true;
            this.m_FreqAccuracyControl.GroupBoxText = "Accuracy";
            this.m_FreqAccuracyControl.Location = new System.Drawing.Point(23, 60);
            this.m_FreqAccuracyControl.MinusAccuracyAsPercent = 0D;
            this.m_FreqAccuracyControl.Name = "m_FreqAccuracyControl";
            this.m_FreqAccuracyControl.PlusAccuracyAsPercent = 0D;
            this.m_FreqAccuracyControl.Size = new System.Drawing.Size(215, 53);
            this.m_FreqAccuracyControl.TabIndex = 17;
            this.m_FreqAccuracyControl.UseSingleValueForPlusMinusPPM = true;
            // 
            // m_lblHFClkRange
            // 
            this.m_lblHFClkRange.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblHFClkRange.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.m_lblHFClkRange, 2);
            this.m_lblHFClkRange.Location = new System.Drawing.Point(23, 116);
            this.m_lblHFClkRange.Name = "m_lblHFClkRange";
            this.m_lblHFClkRange.Size = new System.Drawing.Size(215, 17);
            this.m_lblHFClkRange.TabIndex = 3;
            this.m_lblHFClkRange.Text = "(Valid range: 95 MHz - 105 MHz)";
            // 
            // m_errorProvider
            // 
            this.m_errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_errorProvider.ContainerControl = this;
            // 
            // CyHfClkCsvDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(336, 351);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.MinimumSize = new System.Drawing.Size(354, 396);
            this.Name = "CyHfClkCsvDialog";
            this.Text = "Configure CSV";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private NorleNo.Common.Base.Controls.CyOkButton m_btnOK;
        private NorleNo.Common.Base.Controls.CyCancelButton m_btnCancel;
        private System.Windows.Forms.CheckBox m_chkEnableLossDetection;
        private System.Windows.Forms.Label m_lblSupervisor;
        private System.Windows.Forms.ComboBox m_cboSupervisor;
        private System.Windows.Forms.ComboBox m_cboLossWindow;
        private System.Windows.Forms.Label m_lblLossWindow;
        private System.Windows.Forms.Label m_lblLossAction;
        private System.Windows.Forms.CheckBox m_chkEnableRangeDetection;
        private System.Windows.Forms.Label m_lblFaultAction;
        private System.Windows.Forms.Label m_lblFreqMeasureTime;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox m_cboFreqFaultAction;
        private System.Windows.Forms.ComboBox m_cboLossFaultAction;
        private System.Windows.Forms.ErrorProvider m_errorProvider;
        private System.Windows.Forms.TextBox m_tbFreqMeasureTime;
        private NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAccuracyControl m_FreqAccuracyControl;
        private System.Windows.Forms.Label m_lblHFClkRange;
    }
}
