using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LIN_v5_0 {
    public partial class CyConfigServicesTab {
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBoxConfigServiceSelection;
        private CheckBox checkBox0xB7AssignFrameIdentRange;
        private CheckBox checkBox0xB6SaveConfiguration;
        private CheckBox checkBox0xB4DataDump;
        private CheckBox checkBox0xB3CondChangeNAD;
        private CheckBox checkBox0xB2ReadByIdent;
        private CheckBox checkBox0xB0AssignNAD;
        private GroupBox groupBoxSlaveInformation;
        public CheckBox checkBox0xB1AssignFrameIdent;
        public CheckBox checkBox0xB5AssignNADViaSNPD;
        public CheckBox checkBoxAutoConfigServiceHandling;
        private NumericUpDown numVariant;
        private NumericUpDown numFunctionID;
        private NumericUpDown numSupplierID;
        private Label labelVariant;
        private Label labelFunctionID;
        private Label labelSupplierID;
        private Label labelHex3;
        private Label labelHex2;
        private Label labelHex1;

        // Clean up any resources being used.
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.groupBoxConfigServiceSelection = new System.Windows.Forms.GroupBox();
            this.checkBox0xB7AssignFrameIdentRange = new System.Windows.Forms.CheckBox();
            this.checkBox0xB6SaveConfiguration = new System.Windows.Forms.CheckBox();
            this.checkBox0xB5AssignNADViaSNPD = new System.Windows.Forms.CheckBox();
            this.checkBox0xB4DataDump = new System.Windows.Forms.CheckBox();
            this.checkBox0xB3CondChangeNAD = new System.Windows.Forms.CheckBox();
            this.checkBox0xB2ReadByIdent = new System.Windows.Forms.CheckBox();
            this.checkBox0xB1AssignFrameIdent = new System.Windows.Forms.CheckBox();
            this.checkBox0xB0AssignNAD = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoConfigServiceHandling = new System.Windows.Forms.CheckBox();
            this.groupBoxSlaveInformation = new System.Windows.Forms.GroupBox();
            this.labelHex3 = new System.Windows.Forms.Label();
            this.labelHex2 = new System.Windows.Forms.Label();
            this.labelHex1 = new System.Windows.Forms.Label();
            this.numVariant = new System.Windows.Forms.NumericUpDown();
            this.numFunctionID = new System.Windows.Forms.NumericUpDown();
            this.numSupplierID = new System.Windows.Forms.NumericUpDown();
            this.labelVariant = new System.Windows.Forms.Label();
            this.labelFunctionID = new System.Windows.Forms.Label();
            this.labelSupplierID = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).BeginInit();
            this.groupBoxConfigServiceSelection.SuspendLayout();
            this.groupBoxSlaveInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVariant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFunctionID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSupplierID)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxConfigServiceSelection
            // 
            this.groupBoxConfigServiceSelection.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxConfigServiceSelection.Controls.Add(this.checkBox0xB7AssignFrameIdentRange);
            this.groupBoxConfigServiceSelection.Controls.Add(this.checkBox0xB6SaveConfiguration);
            this.groupBoxConfigServiceSelection.Controls.Add(this.checkBox0xB5AssignNADViaSNPD);
            this.groupBoxConfigServiceSelection.Controls.Add(this.checkBox0xB4DataDump);
            this.groupBoxConfigServiceSelection.Controls.Add(this.checkBox0xB3CondChangeNAD);
            this.groupBoxConfigServiceSelection.Controls.Add(this.checkBox0xB2ReadByIdent);
            this.groupBoxConfigServiceSelection.Controls.Add(this.checkBox0xB1AssignFrameIdent);
            this.groupBoxConfigServiceSelection.Controls.Add(this.checkBox0xB0AssignNAD);
            this.groupBoxConfigServiceSelection.Location = new System.Drawing.Point(3, 36);
            this.groupBoxConfigServiceSelection.Name = "groupBoxConfigServiceSelection";
            this.groupBoxConfigServiceSelection.Size = new System.Drawing.Size(262, 206);
            this.groupBoxConfigServiceSelection.TabIndex = 2;
            this.groupBoxConfigServiceSelection.TabStop = false;
            this.groupBoxConfigServiceSelection.Text = "Configuration requests to handle";
            // 
            // checkBox0xB7AssignFrameIdentRange
            // 
            this.checkBox0xB7AssignFrameIdentRange.AutoSize = true;
            this.checkBox0xB7AssignFrameIdentRange.Location = new System.Drawing.Point(6, 180);
            this.checkBox0xB7AssignFrameIdentRange.Name = "checkBox0xB7AssignFrameIdentRange";
            this.checkBox0xB7AssignFrameIdentRange.Size = new System.Drawing.Size(240, 17);
            this.checkBox0xB7AssignFrameIdentRange.TabIndex = 9;
            this.checkBox0xB7AssignFrameIdentRange.Text = "Service 0xB7 - \"Assign frame identifier range\"";
            this.checkBox0xB7AssignFrameIdentRange.UseVisualStyleBackColor = true;
            this.checkBox0xB7AssignFrameIdentRange.CheckedChanged += new System.EventHandler(this.checkBoxServices_CheckedChanged);
            // 
            // checkBox0xB6SaveConfiguration
            // 
            this.checkBox0xB6SaveConfiguration.AutoSize = true;
            this.checkBox0xB6SaveConfiguration.Location = new System.Drawing.Point(6, 157);
            this.checkBox0xB6SaveConfiguration.Name = "checkBox0xB6SaveConfiguration";
            this.checkBox0xB6SaveConfiguration.Size = new System.Drawing.Size(197, 17);
            this.checkBox0xB6SaveConfiguration.TabIndex = 7;
            this.checkBox0xB6SaveConfiguration.Text = "Service 0xB6 - \"Save configuration\"";
            this.checkBox0xB6SaveConfiguration.UseVisualStyleBackColor = true;
            this.checkBox0xB6SaveConfiguration.CheckedChanged += new System.EventHandler(this.checkBoxServices_CheckedChanged);
            // 
            // checkBox0xB5AssignNADViaSNPD
            // 
            this.checkBox0xB5AssignNADViaSNPD.AutoSize = true;
            this.checkBox0xB5AssignNADViaSNPD.Location = new System.Drawing.Point(6, 134);
            this.checkBox0xB5AssignNADViaSNPD.Name = "checkBox0xB5AssignNADViaSNPD";
            this.checkBox0xB5AssignNADViaSNPD.Size = new System.Drawing.Size(215, 17);
            this.checkBox0xB5AssignNADViaSNPD.TabIndex = 6;
            this.checkBox0xB5AssignNADViaSNPD.Text = "Service 0xB5 - \"Assign NAD via SNPD\"";
            this.checkBox0xB5AssignNADViaSNPD.UseVisualStyleBackColor = true;
            this.checkBox0xB5AssignNADViaSNPD.CheckedChanged += new System.EventHandler(this.checkBoxServices_CheckedChanged);
            // 
            // checkBox0xB4DataDump
            // 
            this.checkBox0xB4DataDump.AutoSize = true;
            this.checkBox0xB4DataDump.Location = new System.Drawing.Point(6, 111);
            this.checkBox0xB4DataDump.Name = "checkBox0xB4DataDump";
            this.checkBox0xB4DataDump.Size = new System.Drawing.Size(160, 17);
            this.checkBox0xB4DataDump.TabIndex = 5;
            this.checkBox0xB4DataDump.Text = "Service 0xB4 - \"Data dump\"";
            this.checkBox0xB4DataDump.UseVisualStyleBackColor = true;
            this.checkBox0xB4DataDump.CheckedChanged += new System.EventHandler(this.checkBoxServices_CheckedChanged);
            // 
            // checkBox0xB3CondChangeNAD
            // 
            this.checkBox0xB3CondChangeNAD.AutoSize = true;
            this.checkBox0xB3CondChangeNAD.Location = new System.Drawing.Point(6, 88);
            this.checkBox0xB3CondChangeNAD.Name = "checkBox0xB3CondChangeNAD";
            this.checkBox0xB3CondChangeNAD.Size = new System.Drawing.Size(225, 17);
            this.checkBox0xB3CondChangeNAD.TabIndex = 4;
            this.checkBox0xB3CondChangeNAD.Text = "Service 0xB3 - \"Conditional change NAD\"";
            this.checkBox0xB3CondChangeNAD.UseVisualStyleBackColor = true;
            this.checkBox0xB3CondChangeNAD.CheckedChanged += new System.EventHandler(this.checkBoxServices_CheckedChanged);
            // 
            // checkBox0xB2ReadByIdent
            // 
            this.checkBox0xB2ReadByIdent.AutoSize = true;
            this.checkBox0xB2ReadByIdent.Location = new System.Drawing.Point(6, 65);
            this.checkBox0xB2ReadByIdent.Name = "checkBox0xB2ReadByIdent";
            this.checkBox0xB2ReadByIdent.Size = new System.Drawing.Size(190, 17);
            this.checkBox0xB2ReadByIdent.TabIndex = 3;
            this.checkBox0xB2ReadByIdent.Text = "Service 0xB2 - \"Read by identifier\"";
            this.checkBox0xB2ReadByIdent.UseVisualStyleBackColor = true;
            this.checkBox0xB2ReadByIdent.CheckedChanged += new System.EventHandler(this.checkBoxServices_CheckedChanged);
            // 
            // checkBox0xB1AssignFrameIdent
            // 
            this.checkBox0xB1AssignFrameIdent.AutoSize = true;
            this.checkBox0xB1AssignFrameIdent.Location = new System.Drawing.Point(6, 42);
            this.checkBox0xB1AssignFrameIdent.Name = "checkBox0xB1AssignFrameIdent";
            this.checkBox0xB1AssignFrameIdent.Size = new System.Drawing.Size(210, 17);
            this.checkBox0xB1AssignFrameIdent.TabIndex = 2;
            this.checkBox0xB1AssignFrameIdent.Text = "Service 0xB1 - \"Assign frame identifier\"";
            this.checkBox0xB1AssignFrameIdent.UseVisualStyleBackColor = true;
            this.checkBox0xB1AssignFrameIdent.CheckedChanged += new System.EventHandler(this.checkBoxServices_CheckedChanged);
            // 
            // checkBox0xB0AssignNAD
            // 
            this.checkBox0xB0AssignNAD.AutoSize = true;
            this.checkBox0xB0AssignNAD.Location = new System.Drawing.Point(6, 19);
            this.checkBox0xB0AssignNAD.Name = "checkBox0xB0AssignNAD";
            this.checkBox0xB0AssignNAD.Size = new System.Drawing.Size(165, 17);
            this.checkBox0xB0AssignNAD.TabIndex = 1;
            this.checkBox0xB0AssignNAD.Text = "Service 0xB0 - \"Assign NAD\"";
            this.checkBox0xB0AssignNAD.UseVisualStyleBackColor = true;
            this.checkBox0xB0AssignNAD.CheckedChanged += new System.EventHandler(this.checkBox0xB0AssignNAD_CheckedChanged);
            // 
            // checkBoxAutoConfigServiceHandling
            // 
            this.checkBoxAutoConfigServiceHandling.AutoSize = true;
            this.checkBoxAutoConfigServiceHandling.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxAutoConfigServiceHandling.Checked = true;
            this.checkBoxAutoConfigServiceHandling.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAutoConfigServiceHandling.Location = new System.Drawing.Point(4, 3);
            this.checkBoxAutoConfigServiceHandling.Name = "checkBoxAutoConfigServiceHandling";
            this.checkBoxAutoConfigServiceHandling.Size = new System.Drawing.Size(218, 17);
            this.checkBoxAutoConfigServiceHandling.TabIndex = 1;
            this.checkBoxAutoConfigServiceHandling.Text = "Automatic configuration request handling";
            this.checkBoxAutoConfigServiceHandling.UseVisualStyleBackColor = false;
            this.checkBoxAutoConfigServiceHandling.CheckedChanged += new System.EventHandler(this.checkBoxAutoConfigServiceHandling_CheckedChanged);
            // 
            // groupBoxSlaveInformation
            // 
            this.groupBoxSlaveInformation.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxSlaveInformation.Controls.Add(this.labelHex3);
            this.groupBoxSlaveInformation.Controls.Add(this.labelHex2);
            this.groupBoxSlaveInformation.Controls.Add(this.labelHex1);
            this.groupBoxSlaveInformation.Controls.Add(this.numVariant);
            this.groupBoxSlaveInformation.Controls.Add(this.numFunctionID);
            this.groupBoxSlaveInformation.Controls.Add(this.numSupplierID);
            this.groupBoxSlaveInformation.Controls.Add(this.labelVariant);
            this.groupBoxSlaveInformation.Controls.Add(this.labelFunctionID);
            this.groupBoxSlaveInformation.Controls.Add(this.labelSupplierID);
            this.groupBoxSlaveInformation.Location = new System.Drawing.Point(271, 36);
            this.groupBoxSlaveInformation.Name = "groupBoxSlaveInformation";
            this.groupBoxSlaveInformation.Size = new System.Drawing.Size(182, 101);
            this.groupBoxSlaveInformation.TabIndex = 3;
            this.groupBoxSlaveInformation.TabStop = false;
            this.groupBoxSlaveInformation.Text = "Slave information";
            // 
            // labelHex3
            // 
            this.labelHex3.AutoSize = true;
            this.labelHex3.Location = new System.Drawing.Point(75, 73);
            this.labelHex3.Name = "labelHex3";
            this.labelHex3.Size = new System.Drawing.Size(18, 13);
            this.labelHex3.TabIndex = 22;
            this.labelHex3.Text = "0x";
            // 
            // labelHex2
            // 
            this.labelHex2.AutoSize = true;
            this.labelHex2.Location = new System.Drawing.Point(75, 47);
            this.labelHex2.Name = "labelHex2";
            this.labelHex2.Size = new System.Drawing.Size(18, 13);
            this.labelHex2.TabIndex = 21;
            this.labelHex2.Text = "0x";
            // 
            // labelHex1
            // 
            this.labelHex1.AutoSize = true;
            this.labelHex1.Location = new System.Drawing.Point(75, 21);
            this.labelHex1.Name = "labelHex1";
            this.labelHex1.Size = new System.Drawing.Size(18, 13);
            this.labelHex1.TabIndex = 7;
            this.labelHex1.Text = "0x";
            // 
            // numVariant
            // 
            this.numVariant.Hexadecimal = true;
            this.numVariant.Location = new System.Drawing.Point(94, 70);
            this.numVariant.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numVariant.Name = "numVariant";
            this.numVariant.Size = new System.Drawing.Size(73, 20);
            this.numVariant.TabIndex = 20;
            this.numVariant.ValueChanged += new System.EventHandler(this.numSlaveInfo_ValueChanged);
            // 
            // numFunctionID
            // 
            this.numFunctionID.Hexadecimal = true;
            this.numFunctionID.Location = new System.Drawing.Point(94, 44);
            this.numFunctionID.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numFunctionID.Name = "numFunctionID";
            this.numFunctionID.Size = new System.Drawing.Size(73, 20);
            this.numFunctionID.TabIndex = 19;
            this.numFunctionID.ValueChanged += new System.EventHandler(this.numSlaveInfo_ValueChanged);
            // 
            // numSupplierID
            // 
            this.numSupplierID.Hexadecimal = true;
            this.numSupplierID.Location = new System.Drawing.Point(94, 18);
            this.numSupplierID.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numSupplierID.Name = "numSupplierID";
            this.numSupplierID.Size = new System.Drawing.Size(73, 20);
            this.numSupplierID.TabIndex = 18;
            this.numSupplierID.ValueChanged += new System.EventHandler(this.numSlaveInfo_ValueChanged);
            // 
            // labelVariant
            // 
            this.labelVariant.AutoSize = true;
            this.labelVariant.Location = new System.Drawing.Point(6, 73);
            this.labelVariant.Name = "labelVariant";
            this.labelVariant.Size = new System.Drawing.Size(43, 13);
            this.labelVariant.TabIndex = 17;
            this.labelVariant.Text = "Variant:";
            // 
            // labelFunctionID
            // 
            this.labelFunctionID.AutoSize = true;
            this.labelFunctionID.Location = new System.Drawing.Point(6, 47);
            this.labelFunctionID.Name = "labelFunctionID";
            this.labelFunctionID.Size = new System.Drawing.Size(65, 13);
            this.labelFunctionID.TabIndex = 15;
            this.labelFunctionID.Text = "Function ID:";
            // 
            // labelSupplierID
            // 
            this.labelSupplierID.AutoSize = true;
            this.labelSupplierID.Location = new System.Drawing.Point(6, 21);
            this.labelSupplierID.Name = "labelSupplierID";
            this.labelSupplierID.Size = new System.Drawing.Size(62, 13);
            this.labelSupplierID.TabIndex = 13;
            this.labelSupplierID.Text = "Supplier ID:";
            // 
            // CyConfigServicesTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxConfigServiceSelection);
            this.Controls.Add(this.checkBoxAutoConfigServiceHandling);
            this.Controls.Add(this.groupBoxSlaveInformation);
            this.Name = "CyConfigServicesTab";
            this.Size = new System.Drawing.Size(770, 450);
            ((System.ComponentModel.ISupportInitialize)(this.m_errorProvider)).EndInit();
            this.groupBoxConfigServiceSelection.ResumeLayout(false);
            this.groupBoxConfigServiceSelection.PerformLayout();
            this.groupBoxSlaveInformation.ResumeLayout(false);
            this.groupBoxSlaveInformation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVariant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFunctionID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSupplierID)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
