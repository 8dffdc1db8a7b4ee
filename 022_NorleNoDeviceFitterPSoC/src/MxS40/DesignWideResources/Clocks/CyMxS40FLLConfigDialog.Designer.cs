using NorleNo.Common.Base.Controls;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    partial class CyMxS40FLLConfigDialog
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
            this.m_btnOK = new NorleNo.Common.Base.Controls.CyOkButton();
            this.m_btnCancel = new NorleNo.Common.Base.Controls.CyCancelButton();
            this.m_errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_numMultiplier = new NorleNo.Common.Base.Controls.CyNumericUpDown();
            this.m_txtDesiredFreq = new System.Windows.Forms.TextBox();
            this.m_lblMultiplier = new System.Windows.Forms.Label();
            this.m_rbAuto = new System.Windows.Forms.RadioButton();
            this.m_lblActualFreq = new System.Windows.Forms.Label();
            this.m_rbManual = new System.Windows.Forms.RadioButton();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_lblDivRef = new System.Windows.Forms.Label();
            this.m_numDivRef = new NorleNo.Common.Base.Controls.CyNumericUpDown();
            this.m_lblDesiredFreq = new System.Windows.Forms.Label();
            this.m_lblLockTolerance = new System.Windows.Forms.Label();
            this.m_numLockTolerance = new NorleNo.Common.Base.Controls.CyNumericUpDown();
            this.m_lblSource = new System.Windows.Forms.Label();
            this.m_lblEquation = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMultiplier)).BeginInit();
            this.m_tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numDivRef)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numLockTolerance)).BeginInit();
            this.SuspendLayout();
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.AutoSize = true;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnOK.Location = new System.Drawing.Point(81, 307);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(100, 28);
            this.m_btnOK.TabIndex = 1;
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
            this.m_btnCancel.Location = new System.Drawing.Point(187, 307);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(100, 28);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            //
            // m_errorProvider
            //
            this.m_errorProvider.ContainerControl = this;
            // 
            // m_numMultiplier
            // 
            this.m_numMultiplier.Location = new System.Drawing.Point(161, 158);
            this.m_numMultiplier.Maximum = new decimal(new int[] {
            262143,
            0,
            0,
            0});
            this.m_numMultiplier.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numMultiplier.Name = "m_numMultiplier";
            this.m_numMultiplier.Size = new System.Drawing.Size(105, 22);
            this.m_numMultiplier.TabIndex = 8;
            this.m_numMultiplier.UserMaximum = new decimal(new int[] {
            262143,
            0,
            0,
            0});
            this.m_numMultiplier.UserMinimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numMultiplier.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_txtDesiredFreq
            // 
            this.m_txtDesiredFreq.Location = new System.Drawing.Point(161, 57);
            this.m_txtDesiredFreq.Name = "m_txtDesiredFreq";
            this.m_txtDesiredFreq.Size = new System.Drawing.Size(105, 22);
            this.m_txtDesiredFreq.TabIndex = 3;
            this.m_txtDesiredFreq.Text = "24";
            // 
            // m_lblMultiplier
            // 
            this.m_lblMultiplier.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblMultiplier.AutoSize = true;
            this.m_lblMultiplier.Location = new System.Drawing.Point(23, 160);
            this.m_lblMultiplier.Name = "m_lblMultiplier";
            this.m_lblMultiplier.Size = new System.Drawing.Size(68, 17);
            this.m_lblMultiplier.TabIndex = 7;
            this.m_lblMultiplier.Text = "Multiplier:";
            // 
            // m_rbAuto
            // 
            this.m_rbAuto.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_rbAuto.AutoSize = true;
            this.m_rbAuto.Checked = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_rbAuto, 3);
            this.m_rbAuto.Location = new System.Drawing.Point(3, 30);
            this.m_rbAuto.Name = "m_rbAuto";
            this.m_rbAuto.Size = new System.Drawing.Size(91, 21);
            this.m_rbAuto.TabIndex = 1;
            this.m_rbAuto.TabStop = true;
            this.m_rbAuto.Text = "Automatic";
            this.m_rbAuto.UseVisualStyleBackColor = true;
            // 
            // m_lblActualFreq
            // 
            this.m_lblActualFreq.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_lblActualFreq, 3);
            this.m_lblActualFreq.Location = new System.Drawing.Point(3, 254);
            this.m_lblActualFreq.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.m_lblActualFreq.Name = "m_lblActualFreq";
            this.m_lblActualFreq.Size = new System.Drawing.Size(80, 17);
            this.m_lblActualFreq.TabIndex = 13;
            this.m_lblActualFreq.Text = "Actual freq:";
            // 
            // m_rbManual
            // 
            this.m_rbManual.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_rbManual.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_rbManual, 3);
            this.m_rbManual.Location = new System.Drawing.Point(3, 85);
            this.m_rbManual.Name = "m_rbManual";
            this.m_rbManual.Size = new System.Drawing.Size(75, 21);
            this.m_rbManual.TabIndex = 4;
            this.m_rbManual.Text = "Manual";
            this.m_rbManual.UseVisualStyleBackColor = true;
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.AutoSize = true;
            this.m_tableLayoutPanel.ColumnCount = 3;
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.Controls.Add(this.m_lblDivRef, 1, 7);
            this.m_tableLayoutPanel.Controls.Add(this.m_numDivRef, 2, 7);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblActualFreq, 0, 9);
            this.m_tableLayoutPanel.Controls.Add(this.m_numMultiplier, 2, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblMultiplier, 1, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_rbManual, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblDesiredFreq, 1, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_txtDesiredFreq, 2, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblLockTolerance, 1, 8);
            this.m_tableLayoutPanel.Controls.Add(this.m_numLockTolerance, 2, 8);
            this.m_tableLayoutPanel.Controls.Add(this.m_rbAuto, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblSource, 1, 4);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblEquation, 1, 5);
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(9, 9);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 10;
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
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(278, 291);
            this.m_tableLayoutPanel.TabIndex = 1;
            // 
            // m_lblDivRef
            // 
            this.m_lblDivRef.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblDivRef.AutoSize = true;
            this.m_lblDivRef.Location = new System.Drawing.Point(23, 188);
            this.m_lblDivRef.Name = "m_lblDivRef";
            this.m_lblDivRef.Size = new System.Drawing.Size(78, 17);
            this.m_lblDivRef.TabIndex = 9;
            this.m_lblDivRef.Text = "Reference:";
            // 
            // m_numDivRef
            // 
            this.m_numDivRef.Location = new System.Drawing.Point(161, 186);
            this.m_numDivRef.Maximum = new decimal(new int[] {
            8191,
            0,
            0,
            0});
            this.m_numDivRef.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numDivRef.Name = "m_numDivRef";
            this.m_numDivRef.Size = new System.Drawing.Size(105, 22);
            this.m_numDivRef.TabIndex = 10;
            this.m_numDivRef.UserMaximum = new decimal(new int[] {
            8191,
            0,
            0,
            0});
            this.m_numDivRef.UserMinimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numDivRef.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_lblDesiredFreq
            // 
            this.m_lblDesiredFreq.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblDesiredFreq.AutoSize = true;
            this.m_lblDesiredFreq.Location = new System.Drawing.Point(23, 59);
            this.m_lblDesiredFreq.Name = "m_lblDesiredFreq";
            this.m_lblDesiredFreq.Size = new System.Drawing.Size(132, 17);
            this.m_lblDesiredFreq.TabIndex = 2;
            this.m_lblDesiredFreq.Text = "Desired freq (MHz):";
            // 
            // m_lblLockTolerance
            // 
            this.m_lblLockTolerance.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblLockTolerance.AutoSize = true;
            this.m_lblLockTolerance.Location = new System.Drawing.Point(23, 216);
            this.m_lblLockTolerance.Name = "m_lblLockTolerance";
            this.m_lblLockTolerance.Size = new System.Drawing.Size(105, 17);
            this.m_lblLockTolerance.TabIndex = 11;
            this.m_lblLockTolerance.Text = "Lock tolerance:";
            // 
            // m_numLockTolerance
            // 
            this.m_numLockTolerance.Location = new System.Drawing.Point(161, 214);
            this.m_numLockTolerance.Maximum = new decimal(new int[] {
            511,
            0,
            0,
            0});
            this.m_numLockTolerance.Name = "m_numLockTolerance";
            this.m_numLockTolerance.Size = new System.Drawing.Size(105, 22);
            this.m_numLockTolerance.TabIndex = 12;
            this.m_numLockTolerance.UserMaximum = new decimal(new int[] {
            511,
            0,
            0,
            0});
            this.m_numLockTolerance.UserMinimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // m_lblSource
            // 
            this.m_lblSource.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblSource.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_lblSource, 2);
            this.m_lblSource.Location = new System.Drawing.Point(23, 112);
            this.m_lblSource.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblSource.Name = "m_lblSource";
            this.m_lblSource.Size = new System.Drawing.Size(109, 17);
            this.m_lblSource.TabIndex = 5;
            this.m_lblSource.Text = "Source = ? MHz";
            // 
            // m_lblEquation
            // 
            this.m_lblEquation.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblEquation.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_lblEquation, 2);
            this.m_lblEquation.Location = new System.Drawing.Point(23, 135);
            this.m_lblEquation.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblEquation.Name = "m_lblEquation";
            this.m_lblEquation.Size = new System.Drawing.Size(53, 17);
            this.m_lblEquation.TabIndex = 6;
            this.m_lblEquation.Text = "Freq = ";
            // 
            // CyMxS40FLLConfigDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(299, 347);
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.MinimumSize = new System.Drawing.Size(317, 380);
            this.Name = "CyMxS40FLLConfigDialog";
            this.Text = "Configure FLL";
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMultiplier)).EndInit();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numDivRef)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numLockTolerance)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private NorleNo.Common.Base.Controls.CyOkButton m_btnOK;
        private NorleNo.Common.Base.Controls.CyCancelButton m_btnCancel;
        private System.Windows.Forms.ErrorProvider m_errorProvider;
        private System.Windows.Forms.RadioButton m_rbAuto;
        private System.Windows.Forms.RadioButton m_rbManual;
        private System.Windows.Forms.TextBox m_txtDesiredFreq;
        private System.Windows.Forms.Label m_lblActualFreq;
        private System.Windows.Forms.Label m_lblMultiplier;
        private CyNumericUpDown m_numMultiplier;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.Label m_lblDesiredFreq;
        private System.Windows.Forms.Label m_lblDivRef;
        private CyNumericUpDown m_numDivRef;
        private System.Windows.Forms.Label m_lblLockTolerance;
        private CyNumericUpDown m_numLockTolerance;
        private System.Windows.Forms.Label m_lblSource;
        private System.Windows.Forms.Label m_lblEquation;
    }
}
