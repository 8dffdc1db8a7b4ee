using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    partial class CyCapTrimDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TableLayoutPanel m_table;
        private System.Windows.Forms.FlowLayoutPanel m_buttonPanel;
        private CyOkButton cyOkButton1;
        private CyCancelButton cyCancelButton1;
        private System.Windows.Forms.Label m_lblIn;
        private System.Windows.Forms.Label m_lblOut;
        private System.Windows.Forms.NumericUpDown m_inTrim;
        private System.Windows.Forms.NumericUpDown m_outTrim;
        private CyAccuracyControl m_accuracyControl;
        private System.Windows.Forms.ComboBox m_freqComboBox;
        private System.Windows.Forms.Label m_lblFreq;
        private System.Windows.Forms.Label m_lblDivider;
        private System.Windows.Forms.ComboBox m_dividersComboBox;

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
            this.m_table = new System.Windows.Forms.TableLayoutPanel();
            this.m_lblDivider = new System.Windows.Forms.Label();
            this.m_dividersComboBox = new System.Windows.Forms.ComboBox();
            this.m_accuracyControl = new CyAccuracyControl();
            this.m_outTrim = new System.Windows.Forms.NumericUpDown();
            this.m_lblIn = new System.Windows.Forms.Label();
            this.m_lblOut = new System.Windows.Forms.Label();
            this.m_inTrim = new System.Windows.Forms.NumericUpDown();
            this.m_freqComboBox = new System.Windows.Forms.ComboBox();
            this.m_lblFreq = new System.Windows.Forms.Label();
            this.m_buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cyOkButton1 = new CyOkButton();
            this.cyCancelButton1 = new CyCancelButton();
            this.m_table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_outTrim)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_inTrim)).BeginInit();
            this.m_buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_table
            // 
            this.m_table.ColumnCount = 2;
            this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_table.Controls.Add(this.m_lblDivider, 0, 1);
            this.m_table.Controls.Add(this.m_dividersComboBox, 1, 1);
            this.m_table.Controls.Add(this.m_accuracyControl, 0, 4);
            this.m_table.Controls.Add(this.m_outTrim, 1, 3);
            this.m_table.Controls.Add(this.m_lblIn, 0, 2);
            this.m_table.Controls.Add(this.m_lblOut, 0, 3);
            this.m_table.Controls.Add(this.m_inTrim, 1, 2);
            this.m_table.Controls.Add(this.m_freqComboBox, 1, 0);
            this.m_table.Controls.Add(this.m_lblFreq, 0, 0);
            this.m_table.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.m_table.Location = new System.Drawing.Point(13, 13);
            this.m_table.Name = "m_table";
            this.m_table.RowCount = 5;
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_table.Size = new System.Drawing.Size(288, 204);
            this.m_table.TabIndex = 0;
            // 
            // m_lblDivider
            // 
            this.m_lblDivider.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblDivider.AutoSize = true;
            this.m_lblDivider.Location = new System.Drawing.Point(3, 39);
            this.m_lblDivider.Name = "m_lblDivider";
            this.m_lblDivider.Size = new System.Drawing.Size(56, 17);
            this.m_lblDivider.TabIndex = 10;
            this.m_lblDivider.Text = "Divider:";
            // 
            // m_dividersComboBox
            // 
            this.m_dividersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_dividersComboBox.FormattingEnabled = true;
            this.m_dividersComboBox.Location = new System.Drawing.Point(201, 35);
            this.m_dividersComboBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.m_dividersComboBox.Name = "m_dividersComboBox";
            this.m_dividersComboBox.Size = new System.Drawing.Size(70, 24);
            this.m_dividersComboBox.TabIndex = 9;
            // 
            // m_accuracyControl
            // 
            this.m_accuracyControl.AccuracyUnit = CyUnit.PPM;
            this.m_table.SetColumnSpan(this.m_accuracyControl, 2);
            this.m_accuracyControl.ConvertValueOnUnitChange = true;
            this.m_accuracyControl.GroupBoxText = "Accuracy";
            this.m_accuracyControl.Location = new System.Drawing.Point(3, 124);
            this.m_accuracyControl.MinusAccuracyAsPercent = 0D;
            this.m_accuracyControl.Name = "m_accuracyControl";
            this.m_accuracyControl.PlusAccuracyAsPercent = 0D;
            this.m_accuracyControl.Size = new System.Drawing.Size(179, 62);
            this.m_accuracyControl.TabIndex = 6;
            this.m_accuracyControl.UseSingleValueForPlusMinusPPM = true;
            // 
            // m_outTrim
            // 
            this.m_outTrim.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_outTrim.DecimalPlaces = 3;
            this.m_outTrim.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.m_outTrim.Location = new System.Drawing.Point(201, 96);
            this.m_outTrim.Maximum = new decimal(new int[] { 245, 0, 0, 65536 });
            this.m_outTrim.Minimum = new decimal(new int[] { 37, 0, 0, 65536 });
            this.m_outTrim.Name = "m_outTrim";
            this.m_outTrim.Size = new System.Drawing.Size(70, 22);
            this.m_outTrim.TabIndex = 5;
            this.m_outTrim.Value = new decimal(new int[] { 144, 0, 0, 65536 });
            // 
            // m_lblIn
            // 
            this.m_lblIn.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblIn.AutoSize = true;
            this.m_lblIn.Location = new System.Drawing.Point(3, 70);
            this.m_lblIn.Name = "m_lblIn";
            this.m_lblIn.Size = new System.Drawing.Size(180, 17);
            this.m_lblIn.TabIndex = 0;
            this.m_lblIn.Text = "Input capacitance trim (pF):";
            // 
            // m_lblOut
            // 
            this.m_lblOut.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblOut.AutoSize = true;
            this.m_lblOut.Location = new System.Drawing.Point(3, 98);
            this.m_lblOut.Name = "m_lblOut";
            this.m_lblOut.Size = new System.Drawing.Size(192, 17);
            this.m_lblOut.TabIndex = 2;
            this.m_lblOut.Text = "Output capacitance trim (pF):";
            // 
            // m_inTrim
            // 
            this.m_inTrim.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_inTrim.DecimalPlaces = 3;
            this.m_inTrim.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.m_inTrim.Location = new System.Drawing.Point(201, 68);
            this.m_inTrim.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.m_inTrim.Maximum = new decimal(new int[] { 245, 0, 0, 65536 });
            this.m_inTrim.Minimum = new decimal(new int[] { 37, 0, 0, 65536 });
            this.m_inTrim.Name = "m_inTrim";
            this.m_inTrim.Size = new System.Drawing.Size(70, 22);
            this.m_inTrim.TabIndex = 4;
            this.m_inTrim.Value = new decimal(new int[] { 82, 0, 0, 65536 });
            // 
            // m_freqComboBox
            // 
            this.m_freqComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_freqComboBox.Enabled = false;
            this.m_freqComboBox.FormattingEnabled = true;
            this.m_freqComboBox.Location = new System.Drawing.Point(201, 3);
            this.m_freqComboBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.m_freqComboBox.Name = "m_freqComboBox";
            this.m_freqComboBox.Size = new System.Drawing.Size(70, 24);
            this.m_freqComboBox.TabIndex = 7;
            // 
            // m_lblFreq
            // 
            this.m_lblFreq.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_lblFreq.AutoSize = true;
            this.m_lblFreq.Location = new System.Drawing.Point(3, 7);
            this.m_lblFreq.Name = "m_lblFreq";
            this.m_lblFreq.Size = new System.Drawing.Size(121, 17);
            this.m_lblFreq.TabIndex = 8;
            this.m_lblFreq.Text = "Frequency (MHz):";
            // 
            // m_buttonPanel
            // 
            this.m_buttonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_buttonPanel.AutoSize = true;
            this.m_buttonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_buttonPanel.CausesValidation = false;
            this.m_buttonPanel.Controls.Add(this.cyOkButton1);
            this.m_buttonPanel.Controls.Add(this.cyCancelButton1);
            this.m_buttonPanel.Location = new System.Drawing.Point(92, 220);
            this.m_buttonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_buttonPanel.Name = "m_buttonPanel";
            this.m_buttonPanel.Size = new System.Drawing.Size(209, 31);
            this.m_buttonPanel.TabIndex = 1;
            this.m_buttonPanel.WrapContents = false;
            // 
            // cyOkButton1
            // 
            this.cyOkButton1.AutoSize = true;
            this.cyOkButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cyOkButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cyOkButton1.Location = new System.Drawing.Point(3, 3);
            this.cyOkButton1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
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
            this.cyCancelButton1.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.cyCancelButton1.Name = "cyCancelButton1";
            this.cyCancelButton1.Size = new System.Drawing.Size(100, 28);
            this.cyCancelButton1.TabIndex = 1;
            this.cyCancelButton1.Text = "Cancel";
            this.cyCancelButton1.UseVisualStyleBackColor = true;
            // 
            // CyCapTrimDialog
            // 
            this.AcceptButton = this.cyOkButton1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.cyCancelButton1;
            this.ClientSize = new System.Drawing.Size(310, 260);
            this.Controls.Add(this.m_buttonPanel);
            this.Controls.Add(this.m_table);
            this.MinimumSize = new System.Drawing.Size(328, 305);
            this.Name = "CyCapTrimDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Auto;
            this.Text = "ECO Capacitance Trim";
            this.m_table.ResumeLayout(false);
            this.m_table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_outTrim)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_inTrim)).EndInit();
            this.m_buttonPanel.ResumeLayout(false);
            this.m_buttonPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
