namespace PP_PC_Wrapper.Controls
{
    partial class ControlsKitProg3
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.ctrl_KitProg3_SWD = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbReset_SWD = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbPowerOff_SWD = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.rbPowerOn_SWD = new System.Windows.Forms.RadioButton();
            this.cbVoltage_SWD = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lSWD = new System.Windows.Forms.Label();
            this.ctrl_KitProg3_SWD.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctrl_KitProg3_SWD
            // 
            this.ctrl_KitProg3_SWD.Controls.Add( this.groupBox1 );
            this.ctrl_KitProg3_SWD.Controls.Add( this.groupBox2 );
            this.ctrl_KitProg3_SWD.Location = new System.Drawing.Point( 18, 18 );
            this.ctrl_KitProg3_SWD.Margin = new System.Windows.Forms.Padding( 4, 5, 4, 5 );
            this.ctrl_KitProg3_SWD.Name = "ctrl_KitProg3_SWD";
            this.ctrl_KitProg3_SWD.Size = new System.Drawing.Size( 282, 312 );
            this.ctrl_KitProg3_SWD.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.rbReset_SWD );
            this.groupBox1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204 );
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox1.Location = new System.Drawing.Point( 8, 214 );
            this.groupBox1.Margin = new System.Windows.Forms.Padding( 4, 5, 4, 5 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding( 4, 5, 4, 5 );
            this.groupBox1.Size = new System.Drawing.Size( 267, 77 );
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Acquire Mode";
            // 
            // rbReset_SWD
            // 
            this.rbReset_SWD.AutoSize = true;
            this.rbReset_SWD.Checked = true;
            this.rbReset_SWD.Location = new System.Drawing.Point( 9, 32 );
            this.rbReset_SWD.Margin = new System.Windows.Forms.Padding( 4, 5, 4, 5 );
            this.rbReset_SWD.Name = "rbReset_SWD";
            this.rbReset_SWD.Size = new System.Drawing.Size( 53, 17 );
            this.rbReset_SWD.TabIndex = 7;
            this.rbReset_SWD.TabStop = true;
            this.rbReset_SWD.Tag = "Reset";
            this.rbReset_SWD.Text = "Reset";
            this.rbReset_SWD.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add( this.rbPowerOff_SWD );
            this.groupBox2.Controls.Add( this.label3 );
            this.groupBox2.Controls.Add( this.rbPowerOn_SWD );
            this.groupBox2.Controls.Add( this.cbVoltage_SWD );
            this.groupBox2.Controls.Add( this.label2 );
            this.groupBox2.Controls.Add( this.label1 );
            this.groupBox2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204 );
            this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox2.Location = new System.Drawing.Point( 6, 9 );
            this.groupBox2.Margin = new System.Windows.Forms.Padding( 4, 5, 4, 5 );
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding( 4, 5, 4, 5 );
            this.groupBox2.Size = new System.Drawing.Size( 270, 197 );
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Power";
            // 
            // rbPowerOff_SWD
            // 
            this.rbPowerOff_SWD.AutoSize = true;
            this.rbPowerOff_SWD.Location = new System.Drawing.Point( 140, 158 );
            this.rbPowerOff_SWD.Margin = new System.Windows.Forms.Padding( 4, 5, 4, 5 );
            this.rbPowerOff_SWD.Name = "rbPowerOff_SWD";
            this.rbPowerOff_SWD.Size = new System.Drawing.Size( 45, 17 );
            this.rbPowerOff_SWD.TabIndex = 3;
            this.rbPowerOff_SWD.Tag = "0";
            this.rbPowerOff_SWD.Text = "OFF";
            this.rbPowerOff_SWD.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point( 135, 115 );
            this.label3.Margin = new System.Windows.Forms.Padding( 4, 0, 4, 0 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 30, 13 );
            this.label3.TabIndex = 2;
            this.label3.Text = "Volts";
            // 
            // rbPowerOn_SWD
            // 
            this.rbPowerOn_SWD.AutoSize = true;
            this.rbPowerOn_SWD.Checked = true;
            this.rbPowerOn_SWD.Location = new System.Drawing.Point( 39, 158 );
            this.rbPowerOn_SWD.Margin = new System.Windows.Forms.Padding( 4, 5, 4, 5 );
            this.rbPowerOn_SWD.Name = "rbPowerOn_SWD";
            this.rbPowerOn_SWD.Size = new System.Drawing.Size( 41, 17 );
            this.rbPowerOn_SWD.TabIndex = 2;
            this.rbPowerOn_SWD.TabStop = true;
            this.rbPowerOn_SWD.Tag = "1";
            this.rbPowerOn_SWD.Text = "ON";
            this.rbPowerOn_SWD.UseVisualStyleBackColor = true;
            // 
            // cbVoltage_SWD
            // 
            this.cbVoltage_SWD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVoltage_SWD.FormattingEnabled = true;
            this.cbVoltage_SWD.Items.AddRange( new object[] {
            "1.8",
            "2.5",
            "3.3",
            "5.0"} );
            this.cbVoltage_SWD.Location = new System.Drawing.Point( 39, 111 );
            this.cbVoltage_SWD.Margin = new System.Windows.Forms.Padding( 4, 5, 4, 5 );
            this.cbVoltage_SWD.Name = "cbVoltage_SWD";
            this.cbVoltage_SWD.Size = new System.Drawing.Size( 85, 21 );
            this.cbVoltage_SWD.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point( 8, 77 );
            this.label2.Margin = new System.Windows.Forms.Padding( 4, 0, 4, 0 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 261, 29 );
            this.label2.TabIndex = 3;
            this.label2.Text = "2. Select Digital Source if Kit has it.";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point( 6, 26 );
            this.label1.Margin = new System.Windows.Forms.Padding( 4, 0, 4, 0 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 260, 51 );
            this.label1.TabIndex = 2;
            this.label1.Text = "1. Use Mechanical VDD Switch to \r\n    Select the Power Source.";
            // 
            // lSWD
            // 
            this.lSWD.AutoSize = true;
            this.lSWD.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 204 );
            this.lSWD.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lSWD.Location = new System.Drawing.Point( 322, 18 );
            this.lSWD.Margin = new System.Windows.Forms.Padding( 4, 0, 4, 0 );
            this.lSWD.Name = "lSWD";
            this.lSWD.Size = new System.Drawing.Size( 33, 13 );
            this.lSWD.TabIndex = 1;
            this.lSWD.Text = "SWD";
            this.lSWD.Visible = false;
            // 
            // ControlsKitProg3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 9F, 20F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 753, 786 );
            this.Controls.Add( this.lSWD );
            this.Controls.Add( this.ctrl_KitProg3_SWD );
            this.Margin = new System.Windows.Forms.Padding( 4, 5, 4, 5 );
            this.Name = "ControlsKitProg3";
            this.Text = "Settings_KitProg3";
            this.ctrl_KitProg3_SWD.ResumeLayout( false );
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout( false );
            this.groupBox2.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        public System.Windows.Forms.Panel ctrl_KitProg3_SWD;
        public System.Windows.Forms.Label lSWD;
        public System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.RadioButton rbReset_SWD;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.ComboBox cbVoltage_SWD;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.RadioButton rbPowerOff_SWD;
        public System.Windows.Forms.RadioButton rbPowerOn_SWD;
    }
}
