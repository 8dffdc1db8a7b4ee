namespace PP_PC_Wrapper.Controls
{
    partial class ControlsKitProg3Bridge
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
            this.ctrl_KitProg3_I2C = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rb50K = new System.Windows.Forms.RadioButton();
            this.rb100K = new System.Windows.Forms.RadioButton();
            this.rb1MHz = new System.Windows.Forms.RadioButton();
            this.rb400K = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbPowerOff_I2C = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.rbPowerOn_I2C = new System.Windows.Forms.RadioButton();
            this.cbVoltage_I2C = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.II2C = new System.Windows.Forms.Label();
            this.ctrl_Kitprog3_SPI = new System.Windows.Forms.Panel();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.rbExt_SPI = new System.Windows.Forms.RadioButton();
            this.rbInt_SPI = new System.Windows.Forms.RadioButton();
            this.cbFreq = new System.Windows.Forms.ComboBox();
            this.gbMode = new System.Windows.Forms.GroupBox();
            this.rbMode03 = new System.Windows.Forms.RadioButton();
            this.rbMode02 = new System.Windows.Forms.RadioButton();
            this.rbMode01 = new System.Windows.Forms.RadioButton();
            this.rbMode00 = new System.Windows.Forms.RadioButton();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.rbLSB = new System.Windows.Forms.RadioButton();
            this.rbMSB = new System.Windows.Forms.RadioButton();
            this.lFreq = new System.Windows.Forms.Label();
            this.lSPI = new System.Windows.Forms.Label();
            this.ctrl_KitProg3_I2C.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.ctrl_Kitprog3_SPI.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.gbMode.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctrl_KitProg3_I2C
            // 
            this.ctrl_KitProg3_I2C.Controls.Add(this.groupBox4);
            this.ctrl_KitProg3_I2C.Controls.Add(this.groupBox3);
            this.ctrl_KitProg3_I2C.Location = new System.Drawing.Point(27, 18);
            this.ctrl_KitProg3_I2C.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ctrl_KitProg3_I2C.Name = "ctrl_KitProg3_I2C";
            this.ctrl_KitProg3_I2C.Size = new System.Drawing.Size(282, 312);
            this.ctrl_KitProg3_I2C.TabIndex = 2;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.rb50K);
            this.groupBox4.Controls.Add(this.rb100K);
            this.groupBox4.Controls.Add(this.rb1MHz);
            this.groupBox4.Controls.Add(this.rb400K);
            this.groupBox4.Location = new System.Drawing.Point(8, 211);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox4.Size = new System.Drawing.Size(267, 88);
            this.groupBox4.TabIndex = 9;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "I2C Speed";
            // 
            // rb50K
            // 
            this.rb50K.AutoSize = true;
            this.rb50K.Location = new System.Drawing.Point(140, 54);
            this.rb50K.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb50K.Name = "rb50K";
            this.rb50K.Size = new System.Drawing.Size(77, 24);
            this.rb50K.TabIndex = 10;
            this.rb50K.Tag = "50000";
            this.rb50K.Text = "50 kHz";
            this.rb50K.UseVisualStyleBackColor = true;
            // 
            // rb100K
            // 
            this.rb100K.AutoSize = true;
            this.rb100K.Location = new System.Drawing.Point(9, 54);
            this.rb100K.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb100K.Name = "rb100K";
            this.rb100K.Size = new System.Drawing.Size(86, 24);
            this.rb100K.TabIndex = 9;
            this.rb100K.Tag = "100000";
            this.rb100K.Text = "100 kHz";
            this.rb100K.UseVisualStyleBackColor = true;
            // 
            // rb1MHz
            // 
            this.rb1MHz.AutoSize = true;
            this.rb1MHz.Location = new System.Drawing.Point(9, 25);
            this.rb1MHz.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb1MHz.Name = "rb1MHz";
            this.rb1MHz.Size = new System.Drawing.Size(73, 24);
            this.rb1MHz.TabIndex = 4;
            this.rb1MHz.Tag = "1000000";
            this.rb1MHz.Text = "1 MHz";
            this.rb1MHz.UseVisualStyleBackColor = true;
            // 
            // rb400K
            // 
            this.rb400K.AutoSize = true;
            this.rb400K.Checked = true;
            this.rb400K.Location = new System.Drawing.Point(140, 25);
            this.rb400K.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rb400K.Name = "rb400K";
            this.rb400K.Size = new System.Drawing.Size(86, 24);
            this.rb400K.TabIndex = 8;
            this.rb400K.TabStop = true;
            this.rb400K.Tag = "400000";
            this.rb400K.Text = "400 kHz";
            this.rb400K.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbPowerOff_I2C);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.rbPowerOn_I2C);
            this.groupBox3.Controls.Add(this.cbVoltage_I2C);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox3.Location = new System.Drawing.Point(8, 9);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox3.Size = new System.Drawing.Size(268, 197);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Power";
            // 
            // rbPowerOff_I2C
            // 
            this.rbPowerOff_I2C.AutoSize = true;
            this.rbPowerOff_I2C.Location = new System.Drawing.Point(140, 158);
            this.rbPowerOff_I2C.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPowerOff_I2C.Name = "rbPowerOff_I2C";
            this.rbPowerOff_I2C.Size = new System.Drawing.Size(45, 17);
            this.rbPowerOff_I2C.TabIndex = 3;
            this.rbPowerOff_I2C.Tag = "0";
            this.rbPowerOff_I2C.Text = "OFF";
            this.rbPowerOff_I2C.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(135, 115);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(30, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Volts";
            // 
            // rbPowerOn_I2C
            // 
            this.rbPowerOn_I2C.AutoSize = true;
            this.rbPowerOn_I2C.Checked = true;
            this.rbPowerOn_I2C.Location = new System.Drawing.Point(39, 158);
            this.rbPowerOn_I2C.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbPowerOn_I2C.Name = "rbPowerOn_I2C";
            this.rbPowerOn_I2C.Size = new System.Drawing.Size(41, 17);
            this.rbPowerOn_I2C.TabIndex = 2;
            this.rbPowerOn_I2C.TabStop = true;
            this.rbPowerOn_I2C.Tag = "1";
            this.rbPowerOn_I2C.Text = "ON";
            this.rbPowerOn_I2C.UseVisualStyleBackColor = true;
            // 
            // cbVoltage_I2C
            // 
            this.cbVoltage_I2C.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVoltage_I2C.FormattingEnabled = true;
            this.cbVoltage_I2C.Items.AddRange(new object[] {
            "1.8",
            "2.5",
            "3.3",
            "5.0"});
            this.cbVoltage_I2C.Location = new System.Drawing.Point(39, 111);
            this.cbVoltage_I2C.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbVoltage_I2C.Name = "cbVoltage_I2C";
            this.cbVoltage_I2C.Size = new System.Drawing.Size(85, 21);
            this.cbVoltage_I2C.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 77);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(260, 29);
            this.label5.TabIndex = 3;
            this.label5.Text = "2. Select Digital Source if Kit has it.";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 26);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(258, 51);
            this.label6.TabIndex = 2;
            this.label6.Text = "1. Use Mechanical VDD Switch to \r\n    Select the Power Source.";
            // 
            // II2C
            // 
            this.II2C.AutoSize = true;
            this.II2C.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.II2C.ForeColor = System.Drawing.SystemColors.Highlight;
            this.II2C.Location = new System.Drawing.Point(331, 18);
            this.II2C.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.II2C.Name = "II2C";
            this.II2C.Size = new System.Drawing.Size(23, 13);
            this.II2C.TabIndex = 3;
            this.II2C.Text = "I2C";
            this.II2C.Visible = false;
            // 
            // ctrl_Kitprog3_SPI
            // 
            this.ctrl_Kitprog3_SPI.Controls.Add(this.groupBox6);
            this.ctrl_Kitprog3_SPI.Controls.Add(this.cbFreq);
            this.ctrl_Kitprog3_SPI.Controls.Add(this.gbMode);
            this.ctrl_Kitprog3_SPI.Controls.Add(this.groupBox5);
            this.ctrl_Kitprog3_SPI.Controls.Add(this.lFreq);
            this.ctrl_Kitprog3_SPI.Location = new System.Drawing.Point(399, 18);
            this.ctrl_Kitprog3_SPI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ctrl_Kitprog3_SPI.Name = "ctrl_Kitprog3_SPI";
            this.ctrl_Kitprog3_SPI.Size = new System.Drawing.Size(282, 312);
            this.ctrl_Kitprog3_SPI.TabIndex = 5;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.rbExt_SPI);
            this.groupBox6.Controls.Add(this.rbInt_SPI);
            this.groupBox6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox6.Location = new System.Drawing.Point(6, 52);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox6.Size = new System.Drawing.Size(140, 89);
            this.groupBox6.TabIndex = 11;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Power";
            // 
            // rbExt_SPI
            // 
            this.rbExt_SPI.AutoSize = true;
            this.rbExt_SPI.Location = new System.Drawing.Point(10, 57);
            this.rbExt_SPI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbExt_SPI.Name = "rbExt_SPI";
            this.rbExt_SPI.Size = new System.Drawing.Size(63, 17);
            this.rbExt_SPI.TabIndex = 21;
            this.rbExt_SPI.Tag = "0";
            this.rbExt_SPI.Text = "External";
            this.rbExt_SPI.UseVisualStyleBackColor = true;
            // 
            // rbInt_SPI
            // 
            this.rbInt_SPI.AutoSize = true;
            this.rbInt_SPI.Checked = true;
            this.rbInt_SPI.Location = new System.Drawing.Point(10, 26);
            this.rbInt_SPI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbInt_SPI.Name = "rbInt_SPI";
            this.rbInt_SPI.Size = new System.Drawing.Size(60, 17);
            this.rbInt_SPI.TabIndex = 20;
            this.rbInt_SPI.TabStop = true;
            this.rbInt_SPI.Tag = "5000";
            this.rbInt_SPI.Text = "Internal";
            this.rbInt_SPI.UseVisualStyleBackColor = true;
            // 
            // cbFreq
            // 
            this.cbFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFreq.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cbFreq.FormattingEnabled = true;
            this.cbFreq.Items.AddRange(new object[] {
            "32000000",
            "24000000",
            "20000000",
            "18000000",
            "16000000",
            "14000000",
            "12000000",
            "10000000",
            "8000000",
            "6000000",
            "4000000",
            "2000000",
            "1000000",
            "800000",
            "500000",
            "200000",
            "100000",
            "50000",
            "10000"});
            this.cbFreq.Location = new System.Drawing.Point(144, 11);
            this.cbFreq.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbFreq.Name = "cbFreq";
            this.cbFreq.Size = new System.Drawing.Size(133, 21);
            this.cbFreq.TabIndex = 10;
            // 
            // gbMode
            // 
            this.gbMode.Controls.Add(this.rbMode03);
            this.gbMode.Controls.Add(this.rbMode02);
            this.gbMode.Controls.Add(this.rbMode01);
            this.gbMode.Controls.Add(this.rbMode00);
            this.gbMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gbMode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gbMode.Location = new System.Drawing.Point(153, 52);
            this.gbMode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.gbMode.Name = "gbMode";
            this.gbMode.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.gbMode.Size = new System.Drawing.Size(123, 191);
            this.gbMode.TabIndex = 7;
            this.gbMode.TabStop = false;
            this.gbMode.Text = "Mode";
            // 
            // rbMode03
            // 
            this.rbMode03.AutoSize = true;
            this.rbMode03.Location = new System.Drawing.Point(12, 132);
            this.rbMode03.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbMode03.Name = "rbMode03";
            this.rbMode03.Size = new System.Drawing.Size(67, 17);
            this.rbMode03.TabIndex = 3;
            this.rbMode03.Tag = "3";
            this.rbMode03.Text = "Mode 03";
            this.rbMode03.UseVisualStyleBackColor = true;
            // 
            // rbMode02
            // 
            this.rbMode02.AutoSize = true;
            this.rbMode02.Location = new System.Drawing.Point(12, 97);
            this.rbMode02.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbMode02.Name = "rbMode02";
            this.rbMode02.Size = new System.Drawing.Size(67, 17);
            this.rbMode02.TabIndex = 2;
            this.rbMode02.Tag = "2";
            this.rbMode02.Text = "Mode 02";
            this.rbMode02.UseVisualStyleBackColor = true;
            // 
            // rbMode01
            // 
            this.rbMode01.AutoSize = true;
            this.rbMode01.Location = new System.Drawing.Point(12, 62);
            this.rbMode01.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbMode01.Name = "rbMode01";
            this.rbMode01.Size = new System.Drawing.Size(67, 17);
            this.rbMode01.TabIndex = 1;
            this.rbMode01.Tag = "1";
            this.rbMode01.Text = "Mode 01";
            this.rbMode01.UseVisualStyleBackColor = true;
            // 
            // rbMode00
            // 
            this.rbMode00.AutoSize = true;
            this.rbMode00.Checked = true;
            this.rbMode00.Location = new System.Drawing.Point(12, 26);
            this.rbMode00.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbMode00.Name = "rbMode00";
            this.rbMode00.Size = new System.Drawing.Size(67, 17);
            this.rbMode00.TabIndex = 0;
            this.rbMode00.TabStop = true;
            this.rbMode00.Tag = "0";
            this.rbMode00.Text = "Mode 00";
            this.rbMode00.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.rbLSB);
            this.groupBox5.Controls.Add(this.rbMSB);
            this.groupBox5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox5.Location = new System.Drawing.Point(6, 152);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox5.Size = new System.Drawing.Size(140, 89);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Shift Direction";
            // 
            // rbLSB
            // 
            this.rbLSB.AutoSize = true;
            this.rbLSB.Location = new System.Drawing.Point(12, 57);
            this.rbLSB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbLSB.Name = "rbLSB";
            this.rbLSB.Size = new System.Drawing.Size(67, 17);
            this.rbLSB.TabIndex = 1;
            this.rbLSB.Tag = "LSB";
            this.rbLSB.Text = "LSB First";
            this.rbLSB.UseVisualStyleBackColor = true;
            // 
            // rbMSB
            // 
            this.rbMSB.AutoSize = true;
            this.rbMSB.Checked = true;
            this.rbMSB.Location = new System.Drawing.Point(12, 26);
            this.rbMSB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbMSB.Name = "rbMSB";
            this.rbMSB.Size = new System.Drawing.Size(70, 17);
            this.rbMSB.TabIndex = 0;
            this.rbMSB.TabStop = true;
            this.rbMSB.Tag = "MSB";
            this.rbMSB.Text = "MSB First";
            this.rbMSB.UseVisualStyleBackColor = true;
            // 
            // lFreq
            // 
            this.lFreq.AutoSize = true;
            this.lFreq.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lFreq.Location = new System.Drawing.Point(8, 15);
            this.lFreq.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lFreq.Name = "lFreq";
            this.lFreq.Size = new System.Drawing.Size(93, 13);
            this.lFreq.TabIndex = 8;
            this.lFreq.Text = "Clock Speed (Hz):";
            // 
            // lSPI
            // 
            this.lSPI.AutoSize = true;
            this.lSPI.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lSPI.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lSPI.Location = new System.Drawing.Point(699, 18);
            this.lSPI.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lSPI.Name = "lSPI";
            this.lSPI.Size = new System.Drawing.Size(24, 13);
            this.lSPI.TabIndex = 6;
            this.lSPI.Text = "SPI";
            this.lSPI.Visible = false;
            // 
            // ControlsKitProg3Bridge
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(753, 786);
            this.Controls.Add(this.lSPI);
            this.Controls.Add(this.ctrl_Kitprog3_SPI);
            this.Controls.Add(this.II2C);
            this.Controls.Add(this.ctrl_KitProg3_I2C);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "ControlsKitProg3Bridge";
            this.Text = "Settings_KitProg3_Bridge";
            this.ctrl_KitProg3_I2C.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ctrl_Kitprog3_SPI.ResumeLayout(false);
            this.ctrl_Kitprog3_SPI.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.gbMode.ResumeLayout(false);
            this.gbMode.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.Panel ctrl_KitProg3_I2C;
        public System.Windows.Forms.Label II2C;
        public System.Windows.Forms.GroupBox groupBox3;
        public System.Windows.Forms.RadioButton rbPowerOff_I2C;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.RadioButton rbPowerOn_I2C;
        public System.Windows.Forms.ComboBox cbVoltage_I2C;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.RadioButton rb1MHz;
        public System.Windows.Forms.RadioButton rb400K;
        private System.Windows.Forms.GroupBox groupBox4;
        public System.Windows.Forms.RadioButton rb50K;
        public System.Windows.Forms.RadioButton rb100K;
        public System.Windows.Forms.Panel ctrl_Kitprog3_SPI;
        public System.Windows.Forms.GroupBox groupBox6;
        public System.Windows.Forms.RadioButton rbExt_SPI;
        public System.Windows.Forms.RadioButton rbInt_SPI;
        public System.Windows.Forms.ComboBox cbFreq;
        public System.Windows.Forms.GroupBox gbMode;
        public System.Windows.Forms.RadioButton rbMode03;
        public System.Windows.Forms.RadioButton rbMode02;
        public System.Windows.Forms.RadioButton rbMode01;
        public System.Windows.Forms.RadioButton rbMode00;
        public System.Windows.Forms.GroupBox groupBox5;
        public System.Windows.Forms.RadioButton rbLSB;
        public System.Windows.Forms.RadioButton rbMSB;
        public System.Windows.Forms.Label lFreq;
        public System.Windows.Forms.Label lSPI;
    }
}
