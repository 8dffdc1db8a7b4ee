using PP_PC_Wrapper;
using System.Collections.Generic;

namespace PP_PC_Wrapper.Controls
{
    public class ControlsDVKProg1 : System.Windows.Forms.Form
    {
        private List<IControlAdapter> m_controlAdapter;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public System.Windows.Forms.Panel ctrl_DVKProg1_SWD;
        public System.Windows.Forms.RadioButton rbExt_SWD;
        public System.Windows.Forms.RadioButton rbInt_SWD;
        public System.Windows.Forms.RadioButton rbPowerCycle_SWD;
        public System.Windows.Forms.RadioButton rbReset_SWD;
        public System.Windows.Forms.Label lSWD;
        public System.Windows.Forms.Panel ctrl_DVKProg1_I2C;
        public System.Windows.Forms.RadioButton rb1MHz;
        public System.Windows.Forms.RadioButton rb50K;
        public System.Windows.Forms.RadioButton rb100K;
        public System.Windows.Forms.Label lI2C;
        public System.Windows.Forms.RadioButton rb400K;
        public System.Windows.Forms.RadioButton rbExt_I2C;
        public System.Windows.Forms.RadioButton rbInt_I2C;
        public System.Windows.Forms.GroupBox gbTTBridgeI2CPins;
        public System.Windows.Forms.RadioButton rbPinsSPI;
        public System.Windows.Forms.RadioButton rbPinsISSP;
        public System.Windows.Forms.RadioButton rbPinsI2C;
        public System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.GroupBox groupBox4;
        public System.Windows.Forms.GroupBox groupBox3;
        public System.Windows.Forms.Panel ctrl_DVKProg1_SPI;
        public System.Windows.Forms.GroupBox gbMode;
        public System.Windows.Forms.RadioButton rbMode03;
        public System.Windows.Forms.RadioButton rbMode01;
        public System.Windows.Forms.RadioButton rbMode02;
        public System.Windows.Forms.RadioButton rbMode00;
        public System.Windows.Forms.ComboBox cbFreq;
        public System.Windows.Forms.GroupBox groupBox5;
        public System.Windows.Forms.RadioButton rbLSB;
        public System.Windows.Forms.RadioButton rbMSB;
        public System.Windows.Forms.Label lFreq;
        public System.Windows.Forms.Label lSPI;
        public System.Windows.Forms.GroupBox groupBox6;
        public System.Windows.Forms.RadioButton rbExt_SPI;
        public System.Windows.Forms.RadioButton rbInt_SPI;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        public ControlsDVKProg1()
        {
            InitializeComponent();
            cbFreq.SelectedIndex = 0; // 8 MHz == Max Speed
        }

        public ControlsDVKProg1(ControlsDVKProg1 oldControl)
        {
            InitializeComponent();
            rbInt_SWD.Checked = oldControl.rbInt_SWD.Checked;
            rbExt_SWD.Checked = oldControl.rbExt_SWD.Checked;
            rbReset_SWD.Checked = oldControl.rbReset_SWD.Checked;
            rbPowerCycle_SWD.Checked = oldControl.rbPowerCycle_SWD.Checked;
            rbMode00.Checked = oldControl.rbMode00.Checked;
            rbMode01.Checked = oldControl.rbMode01.Checked;
            rbMode02.Checked = oldControl.rbMode02.Checked;
            rbMode03.Checked = oldControl.rbMode03.Checked;
            rbInt_SPI.Checked = oldControl.rbInt_SPI.Checked;
            rbExt_SPI.Checked = oldControl.rbExt_SPI.Checked;
            rbMSB.Checked = oldControl.rbMSB.Checked;
            rbLSB.Checked = oldControl.rbLSB.Checked;
            cbFreq.SelectedIndex = oldControl.cbFreq.SelectedIndex;
            rb1MHz.Checked = oldControl.rb1MHz.Checked;
            rb400K.Checked = oldControl.rb400K.Checked;
            rb100K.Checked = oldControl.rb100K.Checked;
            rb50K.Checked = oldControl.rb50K.Checked;
            rbInt_I2C.Checked = oldControl.rbInt_I2C.Checked;
            rbExt_I2C.Checked = oldControl.rbExt_I2C.Checked;
            rbPinsI2C.Checked = oldControl.rbPinsI2C.Checked;
            rbPinsISSP.Checked = oldControl.rbPinsISSP.Checked;
            rbPinsSPI.Checked = oldControl.rbPinsSPI.Checked;
        }

        public List<IControlAdapter> GetAllControls()
        {
            return m_controlAdapter ??
                   (m_controlAdapter = new List<IControlAdapter>
                                       {
                                           new AdapterDVKProg1SWD(this),
                                           new AdapterDVKProg1I2C(this),
                                           new AdapterDVKProg1SPI(this)
                                       });
        }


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
            this.ctrl_DVKProg1_SWD = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbExt_SWD = new System.Windows.Forms.RadioButton();
            this.rbInt_SWD = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbPowerCycle_SWD = new System.Windows.Forms.RadioButton();
            this.rbReset_SWD = new System.Windows.Forms.RadioButton();
            this.lSWD = new System.Windows.Forms.Label();
            this.ctrl_DVKProg1_I2C = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rbExt_I2C = new System.Windows.Forms.RadioButton();
            this.rbInt_I2C = new System.Windows.Forms.RadioButton();
            this.gbTTBridgeI2CPins = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.rbPinsSPI = new System.Windows.Forms.RadioButton();
            this.rbPinsISSP = new System.Windows.Forms.RadioButton();
            this.rbPinsI2C = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rb400K = new System.Windows.Forms.RadioButton();
            this.rb100K = new System.Windows.Forms.RadioButton();
            this.rb50K = new System.Windows.Forms.RadioButton();
            this.rb1MHz = new System.Windows.Forms.RadioButton();
            this.lI2C = new System.Windows.Forms.Label();
            this.ctrl_DVKProg1_SPI = new System.Windows.Forms.Panel();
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
            this.ctrl_DVKProg1_SWD.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.ctrl_DVKProg1_I2C.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.gbTTBridgeI2CPins.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.ctrl_DVKProg1_SPI.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.gbMode.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctrl_DVKProg1_SWD
            // 
            this.ctrl_DVKProg1_SWD.Controls.Add(this.groupBox2);
            this.ctrl_DVKProg1_SWD.Controls.Add(this.groupBox1);
            this.ctrl_DVKProg1_SWD.Location = new System.Drawing.Point(4, 4);
            this.ctrl_DVKProg1_SWD.Name = "ctrl_DVKProg1_SWD";
            this.ctrl_DVKProg1_SWD.Size = new System.Drawing.Size(188, 203);
            this.ctrl_DVKProg1_SWD.TabIndex = 1;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbExt_SWD);
            this.groupBox2.Controls.Add(this.rbInt_SWD);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox2.Location = new System.Drawing.Point(4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(80, 62);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Power";
            // 
            // rbExt_SWD
            // 
            this.rbExt_SWD.AutoSize = true;
            this.rbExt_SWD.Location = new System.Drawing.Point(6, 35);
            this.rbExt_SWD.Name = "rbExt_SWD";
            this.rbExt_SWD.Size = new System.Drawing.Size(63, 17);
            this.rbExt_SWD.TabIndex = 19;
            this.rbExt_SWD.Tag = "0";
            this.rbExt_SWD.Text = "External";
            this.rbExt_SWD.UseVisualStyleBackColor = true;
            // 
            // rbInt_SWD
            // 
            this.rbInt_SWD.AutoSize = true;
            this.rbInt_SWD.Checked = true;
            this.rbInt_SWD.Location = new System.Drawing.Point(6, 15);
            this.rbInt_SWD.Name = "rbInt_SWD";
            this.rbInt_SWD.Size = new System.Drawing.Size(60, 17);
            this.rbInt_SWD.TabIndex = 13;
            this.rbInt_SWD.TabStop = true;
            this.rbInt_SWD.Tag = "5000";
            this.rbInt_SWD.Text = "Internal";
            this.rbInt_SWD.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbPowerCycle_SWD);
            this.groupBox1.Controls.Add(this.rbReset_SWD);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox1.Location = new System.Drawing.Point(90, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(94, 62);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Acquire Mode";
            // 
            // rbPowerCycle_SWD
            // 
            this.rbPowerCycle_SWD.AutoSize = true;
            this.rbPowerCycle_SWD.Location = new System.Drawing.Point(6, 35);
            this.rbPowerCycle_SWD.Name = "rbPowerCycle_SWD";
            this.rbPowerCycle_SWD.Size = new System.Drawing.Size(84, 17);
            this.rbPowerCycle_SWD.TabIndex = 8;
            this.rbPowerCycle_SWD.Tag = "Power";
            this.rbPowerCycle_SWD.Text = "Power Cycle";
            this.rbPowerCycle_SWD.UseVisualStyleBackColor = true;
            // 
            // rbReset_SWD
            // 
            this.rbReset_SWD.AutoSize = true;
            this.rbReset_SWD.Checked = true;
            this.rbReset_SWD.Location = new System.Drawing.Point(6, 15);
            this.rbReset_SWD.Name = "rbReset_SWD";
            this.rbReset_SWD.Size = new System.Drawing.Size(53, 17);
            this.rbReset_SWD.TabIndex = 7;
            this.rbReset_SWD.TabStop = true;
            this.rbReset_SWD.Tag = "Reset";
            this.rbReset_SWD.Text = "Reset";
            this.rbReset_SWD.UseVisualStyleBackColor = true;
            // 
            // lSWD
            // 
            this.lSWD.AutoSize = true;
            this.lSWD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lSWD.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lSWD.Location = new System.Drawing.Point(197, 4);
            this.lSWD.Name = "lSWD";
            this.lSWD.Size = new System.Drawing.Size(33, 13);
            this.lSWD.TabIndex = 0;
            this.lSWD.Text = "SWD";
            this.lSWD.Visible = false;
            // 
            // ctrl_DVKProg1_I2C
            // 
            this.ctrl_DVKProg1_I2C.Controls.Add(this.groupBox4);
            this.ctrl_DVKProg1_I2C.Controls.Add(this.gbTTBridgeI2CPins);
            this.ctrl_DVKProg1_I2C.Controls.Add(this.groupBox3);
            this.ctrl_DVKProg1_I2C.Location = new System.Drawing.Point(233, 4);
            this.ctrl_DVKProg1_I2C.Name = "ctrl_DVKProg1_I2C";
            this.ctrl_DVKProg1_I2C.Size = new System.Drawing.Size(188, 203);
            this.ctrl_DVKProg1_I2C.TabIndex = 3;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.rbExt_I2C);
            this.groupBox4.Controls.Add(this.rbInt_I2C);
            this.groupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox4.Location = new System.Drawing.Point(91, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(91, 62);
            this.groupBox4.TabIndex = 6;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Power";
            // 
            // rbExt_I2C
            // 
            this.rbExt_I2C.AutoSize = true;
            this.rbExt_I2C.Location = new System.Drawing.Point(7, 35);
            this.rbExt_I2C.Name = "rbExt_I2C";
            this.rbExt_I2C.Size = new System.Drawing.Size(63, 17);
            this.rbExt_I2C.TabIndex = 21;
            this.rbExt_I2C.Tag = "0";
            this.rbExt_I2C.Text = "External";
            this.rbExt_I2C.UseVisualStyleBackColor = true;
            // 
            // rbInt_I2C
            // 
            this.rbInt_I2C.AutoSize = true;
            this.rbInt_I2C.Checked = true;
            this.rbInt_I2C.Location = new System.Drawing.Point(7, 15);
            this.rbInt_I2C.Name = "rbInt_I2C";
            this.rbInt_I2C.Size = new System.Drawing.Size(60, 17);
            this.rbInt_I2C.TabIndex = 20;
            this.rbInt_I2C.TabStop = true;
            this.rbInt_I2C.Tag = "5000";
            this.rbInt_I2C.Text = "Internal";
            this.rbInt_I2C.UseVisualStyleBackColor = true;
            // 
            // gbTTBridgeI2CPins
            // 
            this.gbTTBridgeI2CPins.Controls.Add(this.label3);
            this.gbTTBridgeI2CPins.Controls.Add(this.label2);
            this.gbTTBridgeI2CPins.Controls.Add(this.label1);
            this.gbTTBridgeI2CPins.Controls.Add(this.rbPinsSPI);
            this.gbTTBridgeI2CPins.Controls.Add(this.rbPinsISSP);
            this.gbTTBridgeI2CPins.Controls.Add(this.rbPinsI2C);
            this.gbTTBridgeI2CPins.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.gbTTBridgeI2CPins.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gbTTBridgeI2CPins.Location = new System.Drawing.Point(6, 111);
            this.gbTTBridgeI2CPins.Name = "gbTTBridgeI2CPins";
            this.gbTTBridgeI2CPins.Size = new System.Drawing.Size(176, 89);
            this.gbTTBridgeI2CPins.TabIndex = 22;
            this.gbTTBridgeI2CPins.TabStop = false;
            this.gbTTBridgeI2CPins.Text = "DVKProg I2C Pins";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(85, 59);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(83, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = " - SPI: Clk, Data";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(85, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = " - ISSP: Clk, Data";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(85, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = " - Original I2C";
            // 
            // rbPinsSPI
            // 
            this.rbPinsSPI.AutoSize = true;
            this.rbPinsSPI.Location = new System.Drawing.Point(7, 58);
            this.rbPinsSPI.Name = "rbPinsSPI";
            this.rbPinsSPI.Size = new System.Drawing.Size(84, 17);
            this.rbPinsSPI.TabIndex = 3;
            this.rbPinsSPI.Tag = "SPI_SCLK_MOSI";
            this.rbPinsSPI.Text = "SCLK/MOSI";
            this.rbPinsSPI.UseVisualStyleBackColor = true;
            // 
            // rbPinsISSP
            // 
            this.rbPinsISSP.AutoSize = true;
            this.rbPinsISSP.Location = new System.Drawing.Point(7, 38);
            this.rbPinsISSP.Name = "rbPinsISSP";
            this.rbPinsISSP.Size = new System.Drawing.Size(79, 17);
            this.rbPinsISSP.TabIndex = 2;
            this.rbPinsISSP.Tag = "ISSP_CLK_DATA";
            this.rbPinsISSP.Text = "CLK/DATA";
            this.rbPinsISSP.UseVisualStyleBackColor = true;
            // 
            // rbPinsI2C
            // 
            this.rbPinsI2C.AutoSize = true;
            this.rbPinsI2C.Checked = true;
            this.rbPinsI2C.Location = new System.Drawing.Point(7, 18);
            this.rbPinsI2C.Name = "rbPinsI2C";
            this.rbPinsI2C.Size = new System.Drawing.Size(72, 17);
            this.rbPinsI2C.TabIndex = 0;
            this.rbPinsI2C.TabStop = true;
            this.rbPinsI2C.Tag = "I2C_SCL_SDA";
            this.rbPinsI2C.Text = "SCL/SDA";
            this.rbPinsI2C.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rb400K);
            this.groupBox3.Controls.Add(this.rb100K);
            this.groupBox3.Controls.Add(this.rb50K);
            this.groupBox3.Controls.Add(this.rb1MHz);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox3.Location = new System.Drawing.Point(6, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(79, 102);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "I2C Speed";
            // 
            // rb400K
            // 
            this.rb400K.AutoSize = true;
            this.rb400K.Location = new System.Drawing.Point(6, 37);
            this.rb400K.Name = "rb400K";
            this.rb400K.Size = new System.Drawing.Size(65, 17);
            this.rb400K.TabIndex = 14;
            this.rb400K.Tag = "400000";
            this.rb400K.Text = "400 kHz";
            this.rb400K.UseVisualStyleBackColor = true;
            // 
            // rb100K
            // 
            this.rb100K.AutoSize = true;
            this.rb100K.Checked = true;
            this.rb100K.Location = new System.Drawing.Point(6, 58);
            this.rb100K.Name = "rb100K";
            this.rb100K.Size = new System.Drawing.Size(65, 17);
            this.rb100K.TabIndex = 15;
            this.rb100K.TabStop = true;
            this.rb100K.Tag = "100000";
            this.rb100K.Text = "100 kHz";
            this.rb100K.UseVisualStyleBackColor = true;
            // 
            // rb50K
            // 
            this.rb50K.AutoSize = true;
            this.rb50K.Location = new System.Drawing.Point(6, 78);
            this.rb50K.Name = "rb50K";
            this.rb50K.Size = new System.Drawing.Size(59, 17);
            this.rb50K.TabIndex = 16;
            this.rb50K.Tag = "50000";
            this.rb50K.Text = "50 kHz";
            this.rb50K.UseVisualStyleBackColor = true;
            // 
            // rb1MHz
            // 
            this.rb1MHz.AutoSize = true;
            this.rb1MHz.Location = new System.Drawing.Point(6, 17);
            this.rb1MHz.Name = "rb1MHz";
            this.rb1MHz.Size = new System.Drawing.Size(56, 17);
            this.rb1MHz.TabIndex = 17;
            this.rb1MHz.Tag = "1000000";
            this.rb1MHz.Text = "1 MHz";
            this.rb1MHz.UseVisualStyleBackColor = true;
            // 
            // lI2C
            // 
            this.lI2C.AutoSize = true;
            this.lI2C.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lI2C.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lI2C.Location = new System.Drawing.Point(427, 4);
            this.lI2C.Name = "lI2C";
            this.lI2C.Size = new System.Drawing.Size(23, 13);
            this.lI2C.TabIndex = 0;
            this.lI2C.Text = "I2C";
            this.lI2C.Visible = false;
            // 
            // ctrl_DVKProg1_SPI
            // 
            this.ctrl_DVKProg1_SPI.Controls.Add(this.groupBox6);
            this.ctrl_DVKProg1_SPI.Controls.Add(this.cbFreq);
            this.ctrl_DVKProg1_SPI.Controls.Add(this.gbMode);
            this.ctrl_DVKProg1_SPI.Controls.Add(this.groupBox5);
            this.ctrl_DVKProg1_SPI.Controls.Add(this.lFreq);
            this.ctrl_DVKProg1_SPI.Location = new System.Drawing.Point(4, 214);
            this.ctrl_DVKProg1_SPI.Name = "ctrl_DVKProg1_SPI";
            this.ctrl_DVKProg1_SPI.Size = new System.Drawing.Size(188, 203);
            this.ctrl_DVKProg1_SPI.TabIndex = 4;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.rbExt_SPI);
            this.groupBox6.Controls.Add(this.rbInt_SPI);
            this.groupBox6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox6.Location = new System.Drawing.Point(4, 34);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(93, 58);
            this.groupBox6.TabIndex = 11;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Power";
            // 
            // rbExt_SPI
            // 
            this.rbExt_SPI.AutoSize = true;
            this.rbExt_SPI.Location = new System.Drawing.Point(7, 37);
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
            this.rbInt_SPI.Location = new System.Drawing.Point(7, 17);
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
            "8000000",
            "6000000",
            "4000000",
            "3000000",
            "2400000",
            "2000000",
            "1714286",
            "1500000",
            "1333333",
            "1200000",
            "1090909",
            "1000000",
            "923077",
            "857143",
            "800000",
            "750000",
            "705882",
            "666667",
            "631579",
            "600000",
            "571429",
            "545455",
            "521739",
            "500000",
            "480000",
            "461538",
            "444444",
            "428571",
            "413793",
            "400000",
            "387097",
            "375000",
            "363636",
            "352941",
            "342857",
            "333333",
            "324324",
            "315789",
            "307692",
            "300000",
            "292683",
            "285714",
            "279070",
            "272727",
            "266667",
            "260870",
            "255319",
            "250000",
            "244898",
            "240000",
            "235294",
            "230769",
            "226415",
            "222222",
            "218182",
            "214286",
            "210526",
            "206897",
            "203390",
            "200000",
            "196721",
            "193548",
            "190476",
            "187500",
            "184615",
            "181818",
            "179104",
            "176471",
            "173913",
            "171429",
            "169014",
            "166667",
            "164384",
            "162162",
            "160000",
            "157895",
            "155844",
            "153846",
            "151899",
            "150000",
            "148148",
            "146341",
            "144578",
            "142857",
            "141176",
            "139535",
            "137931",
            "136364",
            "134831",
            "133333",
            "131868",
            "130435",
            "129032",
            "127660",
            "126316",
            "125000",
            "123711",
            "122449",
            "121212",
            "120000",
            "118812",
            "117647",
            "116505",
            "115385",
            "114286",
            "113208",
            "112150",
            "111111",
            "110092",
            "109091",
            "108108",
            "107143",
            "106195",
            "105263",
            "104348",
            "103448",
            "102564",
            "101695",
            "100840",
            "100000",
            "99174",
            "98361",
            "97561",
            "96774",
            "96000",
            "95238",
            "94488",
            "93750",
            "93023",
            "92308",
            "91603",
            "90909",
            "90226",
            "89552",
            "88889",
            "88235",
            "87591",
            "86957",
            "86331",
            "85714",
            "85106",
            "84507",
            "83916",
            "83333",
            "82759",
            "82192",
            "81633",
            "81081",
            "80537",
            "80000",
            "79470",
            "78947",
            "78431",
            "77922",
            "77419",
            "76923",
            "76433",
            "75949",
            "75472",
            "75000",
            "74534",
            "74074",
            "73620",
            "73171",
            "72727",
            "72289",
            "71856",
            "71429",
            "71006",
            "70588",
            "70175",
            "69767",
            "69364",
            "68966",
            "68571",
            "68182",
            "67797",
            "67416",
            "67039",
            "66667",
            "66298",
            "65934",
            "65574",
            "65217",
            "64865",
            "64516",
            "64171",
            "63830",
            "63492",
            "63158",
            "62827",
            "62500",
            "62176",
            "61856",
            "61538",
            "61224",
            "60914",
            "60606",
            "60302",
            "60000",
            "59701",
            "59406",
            "59113",
            "58824",
            "58537",
            "58252",
            "57971",
            "57692",
            "57416",
            "57143",
            "56872",
            "56604",
            "56338",
            "56075",
            "55814",
            "55556",
            "55300",
            "55046",
            "54795",
            "54545",
            "54299",
            "54054",
            "53812",
            "53571",
            "53333",
            "53097",
            "52863",
            "52632",
            "52402",
            "52174",
            "51948",
            "51724",
            "51502",
            "51282",
            "51064",
            "50847",
            "50633",
            "50420",
            "50209",
            "50000",
            "49793",
            "49587",
            "49383",
            "49180",
            "48980",
            "48780",
            "48583",
            "48387",
            "48193",
            "48000",
            "47809",
            "47619",
            "47431",
            "47244",
            "47059"});
            this.cbFreq.Location = new System.Drawing.Point(96, 7);
            this.cbFreq.Name = "cbFreq";
            this.cbFreq.Size = new System.Drawing.Size(90, 21);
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
            this.gbMode.Location = new System.Drawing.Point(102, 34);
            this.gbMode.Name = "gbMode";
            this.gbMode.Size = new System.Drawing.Size(82, 124);
            this.gbMode.TabIndex = 7;
            this.gbMode.TabStop = false;
            this.gbMode.Text = "Mode";
            // 
            // rbMode03
            // 
            this.rbMode03.AutoSize = true;
            this.rbMode03.Location = new System.Drawing.Point(8, 86);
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
            this.rbMode02.Location = new System.Drawing.Point(8, 63);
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
            this.rbMode01.Location = new System.Drawing.Point(8, 40);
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
            this.rbMode00.Location = new System.Drawing.Point(8, 17);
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
            this.groupBox5.Location = new System.Drawing.Point(4, 99);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(93, 58);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Shift Direction";
            // 
            // rbLSB
            // 
            this.rbLSB.AutoSize = true;
            this.rbLSB.Location = new System.Drawing.Point(8, 37);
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
            this.rbMSB.Location = new System.Drawing.Point(8, 17);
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
            this.lFreq.Location = new System.Drawing.Point(5, 10);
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
            this.lSPI.Location = new System.Drawing.Point(197, 214);
            this.lSPI.Name = "lSPI";
            this.lSPI.Size = new System.Drawing.Size(24, 13);
            this.lSPI.TabIndex = 0;
            this.lSPI.Text = "SPI";
            this.lSPI.Visible = false;
            // 
            // ControlsDVKProg1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(449, 421);
            this.Controls.Add(this.ctrl_DVKProg1_SPI);
            this.Controls.Add(this.ctrl_DVKProg1_I2C);
            this.Controls.Add(this.ctrl_DVKProg1_SWD);
            this.Controls.Add(this.lI2C);
            this.Controls.Add(this.lSWD);
            this.Controls.Add(this.lSPI);
            this.Enabled = false;
            this.Name = "ControlsDVKProg1";
            this.RightToLeftLayout = true;
            this.Text = "Settings_DVKProg1";
            this.ctrl_DVKProg1_SWD.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ctrl_DVKProg1_I2C.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.gbTTBridgeI2CPins.ResumeLayout(false);
            this.gbTTBridgeI2CPins.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ctrl_DVKProg1_SPI.ResumeLayout(false);
            this.ctrl_DVKProg1_SPI.PerformLayout();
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
    }
}
