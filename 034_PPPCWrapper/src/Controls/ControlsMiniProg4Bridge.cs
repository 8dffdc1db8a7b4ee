/*
 * Builds a settings form for a MiniProg4 bridge with two panels, one for I2C (power and bus speed)
 * and one for SPI (power, clock rate, mode and shift direction), whose radio buttons carry their
 * value as a string in Tag. Other code reaches these public controls through the two adapters that
 * GetAllControls creates on first call and caches. UpdateSpiFrequencies passes a new clock list to
 * the SPI adapter in that cache, so GetAllControls has to run before it. The copy constructor
 * builds a fresh form with the same selections as an existing one.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    /// <summary>
    /// Control object used to build MiniProg4 Bridge interface
    /// </summary>
    public class ControlsMiniProg4Bridge : Form
    {
        /// <summary>
        /// Null until GetAllControls first runs; after that the same list is returned on each call.
        /// </summary>
        private List<IControlAdapter> m_controlAdapter;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Panel ctrl_MP4_I2C;
        public Label II2C;
        public GroupBox gbPowerI2C;
        /// <summary>
        /// Power Tags hold the voltage times 1000, e.g. 1.8 V is "1800", while External holds "0";
        /// 3.3 V starts checked.
        /// </summary>
        public RadioButton rb18V_I2C;
        public RadioButton rbExt_I2C;
        public RadioButton rb50V_I2C;
        public RadioButton rb33V_I2C;
        public RadioButton rb25V_I2C;
        /// <summary>
        /// I2C speed Tags hold the rate in Hz, e.g. 400 kHz is "400000", which starts checked.
        /// </summary>
        public RadioButton rb1MHz;
        public RadioButton rb400K;
        public GroupBox gbSpeedI2C;
        public RadioButton rb50K;
        public RadioButton rb100K;
        public Panel ctrl_MiniProg4_SPI;
        public GroupBox gbMode;
        /// <summary>
        /// Mode Tags hold "0" to "3"; Mode 00 starts checked.
        /// </summary>
        public RadioButton rbMode03;
        public RadioButton rbMode02;
        public RadioButton rbMode01;
        public RadioButton rbMode00;
        public Label lSPI;
        public GroupBox gbPowerSPI;
        public RadioButton rb18V_SPI;
        public RadioButton rbExt_SPI;
        public RadioButton rb50V_SPI;
        public RadioButton rb33V_SPI;
        public RadioButton rb25V_SPI;
        public Label lFreq;
        /// <summary>
        /// Drop-down list of clock rates in Hz as strings, from 32000000 down to 10000; the list
        /// style allows no typed entry.
        /// </summary>
        public ComboBox cbFreq;
        public GroupBox gbShiftDir;
        public RadioButton rbLSB;
        public RadioButton rbMSB;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlsMiniProg4Bridge"/> class.
        /// </summary>
        public ControlsMiniProg4Bridge()
        {
            InitializeComponent();
            cbFreq.SelectedIndex = 0; // Set default frequency to 32 MHz.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlsMiniProg4Bridge"/> class.
        /// </summary>
        /// <param name="oldControl">The old control.</param>
        public ControlsMiniProg4Bridge(ControlsMiniProg4Bridge oldControl)
        {
            InitializeComponent();
            
            // Set I2C controls
            this.rb1MHz.Checked = oldControl.rb1MHz.Checked;
            // Setting a radio button to true unchecks the others in its group box, so when the old
            // group has one checked button, copying each flag in turn leaves the same choice
            // checked here.
            this.rb400K.Checked = oldControl.rb400K.Checked;
            this.rb100K.Checked = oldControl.rb100K.Checked;
            this.rb50K.Checked = oldControl.rb50K.Checked;
            this.rb50V_I2C.Checked = oldControl.rb50V_I2C.Checked;
            this.rb33V_I2C.Checked = oldControl.rb33V_I2C.Checked;
            this.rb25V_I2C.Checked = oldControl.rb25V_I2C.Checked;
            this.rb18V_I2C.Checked = oldControl.rb18V_I2C.Checked;
            this.rbExt_I2C.Checked = oldControl.rbExt_I2C.Checked;

            // Set SPI controls
            this.rb50V_SPI.Checked = oldControl.rb50V_SPI.Checked;
            this.rb33V_SPI.Checked = oldControl.rb33V_SPI.Checked;
            this.rb25V_SPI.Checked = oldControl.rb25V_SPI.Checked;
            this.rb18V_SPI.Checked = oldControl.rb18V_SPI.Checked;
            this.rbExt_SPI.Checked = oldControl.rbExt_SPI.Checked;
            this.rbMSB.Checked = oldControl.rbMSB.Checked;
            this.rbLSB.Checked = oldControl.rbLSB.Checked;
            this.rbMode00.Checked = oldControl.rbMode00.Checked;
            this.rbMode01.Checked = oldControl.rbMode01.Checked;
            this.rbMode02.Checked = oldControl.rbMode02.Checked;
            this.rbMode03.Checked = oldControl.rbMode03.Checked;

            // Items are copied first so the index set below points at the same entry as in the old
            // form; an index beyond the list would throw.
            this.cbFreq.Items.Clear();
            foreach (var item in oldControl.cbFreq.Items)
            {
                this.cbFreq.Items.Add(item);
            }
            // An old index of -1 leaves nothing selected.
            cbFreq.SelectedIndex = oldControl.cbFreq.SelectedIndex;
        }

        /// <summary>
        /// Gets all controls.
        /// </summary>
        /// <returns>List of IControlAdapters</returns>
        public List<IControlAdapter> GetAllControls()
        {
            // The ?? assignment builds both adapters once, each given this form, so later calls
            // return the same adapter objects.
            return m_controlAdapter ?? (m_controlAdapter = new List<IControlAdapter>()
            {
                new AdapterMiniProg4I2C(this),
                new AdapterMiniProg4SPI(this),
            });
        }

        /// <summary>
        /// Updates the clock frequencies in the SPI settings page.
        /// </summary>
        /// <param name="frequenciesList">List of available frequencies.</param>
        public void UpdateSpiFrequencies(List<int> frequenciesList)
        {
            // Null or empty input is ignored and the current clock list stays.
            if (frequenciesList == null || frequenciesList.Count == 0)
            {
                return;
            }

            // Uses the cached list directly, so GetAllControls must have been called before this.
            foreach (var item in m_controlAdapter)
            {
                // The as cast yields null for the I2C adapter, which is skipped.
                AdapterMiniProg4SPI adapter = item as AdapterMiniProg4SPI;
                if (adapter != null)
                {
                    adapter.UpdateSpiFrequencies(frequenciesList);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Container-held components are released only on an explicit dispose; the base call
            // then disposes the form and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctrl_MP4_I2C = new Panel();
            this.gbSpeedI2C = new GroupBox();
            this.rb50K = new RadioButton();
            this.rb100K = new RadioButton();
            this.rb1MHz = new RadioButton();
            this.rb400K = new RadioButton();
            this.gbPowerI2C = new GroupBox();
            this.rb18V_I2C = new RadioButton();
            this.rbExt_I2C = new RadioButton();
            this.rb50V_I2C = new RadioButton();
            this.rb33V_I2C = new RadioButton();
            this.rb25V_I2C = new RadioButton();
            this.II2C = new Label();
            this.ctrl_MiniProg4_SPI = new Panel();
            this.gbShiftDir = new GroupBox();
            this.rbLSB = new RadioButton();
            this.rbMSB = new RadioButton();
            this.cbFreq = new ComboBox();
            this.lFreq = new Label();
            this.gbPowerSPI = new GroupBox();
            this.rb18V_SPI = new RadioButton();
            this.rbExt_SPI = new RadioButton();
            this.rb50V_SPI = new RadioButton();
            this.rb33V_SPI = new RadioButton();
            this.rb25V_SPI = new RadioButton();
            this.gbMode = new GroupBox();
            this.rbMode03 = new RadioButton();
            this.rbMode02 = new RadioButton();
            this.rbMode01 = new RadioButton();
            this.rbMode00 = new RadioButton();
            this.lSPI = new Label();
            this.ctrl_MP4_I2C.SuspendLayout();
            this.gbSpeedI2C.SuspendLayout();
            this.gbPowerI2C.SuspendLayout();
            this.ctrl_MiniProg4_SPI.SuspendLayout();
            this.gbShiftDir.SuspendLayout();
            this.gbPowerSPI.SuspendLayout();
            this.gbMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctrl_MP4_I2C
            // 
            this.ctrl_MP4_I2C.Controls.Add(this.gbSpeedI2C);
            this.ctrl_MP4_I2C.Controls.Add(this.gbPowerI2C);
            this.ctrl_MP4_I2C.Location = new Point(12, 253);
            this.ctrl_MP4_I2C.Name = "ctrl_MP4_I2C";
            this.ctrl_MP4_I2C.Size = new Size(188, 203);
            this.ctrl_MP4_I2C.TabIndex = 2;
            // 
            // gbSpeedI2C
            // 
            this.gbSpeedI2C.Controls.Add(this.rb50K);
            this.gbSpeedI2C.Controls.Add(this.rb100K);
            this.gbSpeedI2C.Controls.Add(this.rb1MHz);
            this.gbSpeedI2C.Controls.Add(this.rb400K);
            this.gbSpeedI2C.Location = new Point(91, 3);
            this.gbSpeedI2C.Name = "gbSpeedI2C";
            this.gbSpeedI2C.Size = new Size(94, 117);
            this.gbSpeedI2C.TabIndex = 9;
            this.gbSpeedI2C.TabStop = false;
            this.gbSpeedI2C.Text = "I2C Speed";
            // 
            // rb50K
            // 
            this.rb50K.AutoSize = true;
            this.rb50K.Location = new Point(6, 83);
            this.rb50K.Name = "rb50K";
            this.rb50K.Size = new Size(59, 17);
            this.rb50K.TabIndex = 10;
            this.rb50K.Tag = "50000";
            this.rb50K.Text = "50 kHz";
            this.rb50K.UseVisualStyleBackColor = true;
            // 
            // rb100K
            // 
            this.rb100K.AutoSize = true;
            this.rb100K.Location = new Point(6, 61);
            this.rb100K.Name = "rb100K";
            this.rb100K.Size = new Size(65, 17);
            this.rb100K.TabIndex = 9;
            this.rb100K.Tag = "100000";
            this.rb100K.Text = "100 kHz";
            this.rb100K.UseVisualStyleBackColor = true;
            // 
            // rb1MHz
            // 
            this.rb1MHz.AutoSize = true;
            this.rb1MHz.Location = new Point(6, 17);
            this.rb1MHz.Name = "rb1MHz";
            this.rb1MHz.Size = new Size(56, 17);
            this.rb1MHz.TabIndex = 4;
            this.rb1MHz.Tag = "1000000";
            this.rb1MHz.Text = "1 MHz";
            this.rb1MHz.UseVisualStyleBackColor = true;
            // 
            // rb400K
            // 
            this.rb400K.AutoSize = true;
            this.rb400K.Checked = true;
            this.rb400K.Location = new Point(6, 39);
            this.rb400K.Name = "rb400K";
            this.rb400K.Size = new Size(65, 17);
            this.rb400K.TabIndex = 8;
            this.rb400K.TabStop = true;
            this.rb400K.Tag = "400000";
            this.rb400K.Text = "400 kHz";
            this.rb400K.UseVisualStyleBackColor = true;
            // 
            // gbPowerI2C
            // 
            this.gbPowerI2C.Controls.Add(this.rb18V_I2C);
            this.gbPowerI2C.Controls.Add(this.rbExt_I2C);
            this.gbPowerI2C.Controls.Add(this.rb50V_I2C);
            this.gbPowerI2C.Controls.Add(this.rb33V_I2C);
            this.gbPowerI2C.Controls.Add(this.rb25V_I2C);
            this.gbPowerI2C.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.gbPowerI2C.ForeColor = SystemColors.ControlText;
            this.gbPowerI2C.Location = new Point(5, 3);
            this.gbPowerI2C.Name = "gbPowerI2C";
            this.gbPowerI2C.Size = new Size(79, 134);
            this.gbPowerI2C.TabIndex = 7;
            this.gbPowerI2C.TabStop = false;
            this.gbPowerI2C.Text = "Power";
            // 
            // rb18V_I2C
            // 
            this.rb18V_I2C.AutoSize = true;
            this.rb18V_I2C.Location = new Point(7, 87);
            this.rb18V_I2C.Name = "rb18V_I2C";
            this.rb18V_I2C.Size = new Size(50, 17);
            this.rb18V_I2C.TabIndex = 13;
            this.rb18V_I2C.Tag = "1800";
            this.rb18V_I2C.Text = "1.8 V";
            this.rb18V_I2C.UseVisualStyleBackColor = true;
            // 
            // rbExt_I2C
            // 
            this.rbExt_I2C.AutoSize = true;
            this.rbExt_I2C.Location = new Point(7, 110);
            this.rbExt_I2C.Name = "rbExt_I2C";
            this.rbExt_I2C.Size = new Size(63, 17);
            this.rbExt_I2C.TabIndex = 18;
            this.rbExt_I2C.Tag = "0";
            this.rbExt_I2C.Text = "External";
            this.rbExt_I2C.UseVisualStyleBackColor = true;
            // 
            // rb50V_I2C
            // 
            this.rb50V_I2C.AutoSize = true;
            this.rb50V_I2C.Location = new Point(7, 18);
            this.rb50V_I2C.Name = "rb50V_I2C";
            this.rb50V_I2C.Size = new Size(50, 17);
            this.rb50V_I2C.TabIndex = 10;
            this.rb50V_I2C.TabStop = true;
            this.rb50V_I2C.Tag = "5000";
            this.rb50V_I2C.Text = "5.0 V";
            this.rb50V_I2C.UseVisualStyleBackColor = true;
            // 
            // rb33V_I2C
            // 
            this.rb33V_I2C.AutoSize = true;
            this.rb33V_I2C.Checked = true;
            this.rb33V_I2C.Location = new Point(7, 41);
            this.rb33V_I2C.Name = "rb33V_I2C";
            this.rb33V_I2C.Size = new Size(50, 17);
            this.rb33V_I2C.TabIndex = 11;
            this.rb33V_I2C.TabStop = true;
            this.rb33V_I2C.Tag = "3300";
            this.rb33V_I2C.Text = "3.3 V";
            this.rb33V_I2C.UseVisualStyleBackColor = true;
            // 
            // rb25V_I2C
            // 
            this.rb25V_I2C.AutoSize = true;
            this.rb25V_I2C.Location = new Point(7, 64);
            this.rb25V_I2C.Name = "rb25V_I2C";
            this.rb25V_I2C.Size = new Size(50, 17);
            this.rb25V_I2C.TabIndex = 12;
            this.rb25V_I2C.Tag = "2500";
            this.rb25V_I2C.Text = "2.5 V";
            this.rb25V_I2C.UseVisualStyleBackColor = true;
            // 
            // II2C
            // 
            this.II2C.AutoSize = true;
            this.II2C.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(204)));
            this.II2C.ForeColor = SystemColors.Highlight;
            this.II2C.Location = new Point(215, 253);
            this.II2C.Name = "II2C";
            this.II2C.Size = new Size(23, 13);
            this.II2C.TabIndex = 3;
            this.II2C.Text = "I2C";
            this.II2C.Visible = false;
            // 
            // ctrl_MiniProg4_SPI
            // 
            this.ctrl_MiniProg4_SPI.Controls.Add(this.gbShiftDir);
            this.ctrl_MiniProg4_SPI.Controls.Add(this.cbFreq);
            this.ctrl_MiniProg4_SPI.Controls.Add(this.lFreq);
            this.ctrl_MiniProg4_SPI.Controls.Add(this.gbPowerSPI);
            this.ctrl_MiniProg4_SPI.Controls.Add(this.gbMode);
            this.ctrl_MiniProg4_SPI.Location = new Point(12, 26);
            this.ctrl_MiniProg4_SPI.Name = "ctrl_MiniProg4_SPI";
            this.ctrl_MiniProg4_SPI.Size = new Size(188, 203);
            this.ctrl_MiniProg4_SPI.TabIndex = 5;
            // 
            // gbShiftDir
            // 
            this.gbShiftDir.Controls.Add(this.rbLSB);
            this.gbShiftDir.Controls.Add(this.rbMSB);
            this.gbShiftDir.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.gbShiftDir.ForeColor = SystemColors.ControlText;
            this.gbShiftDir.Location = new Point(5, 158);
            this.gbShiftDir.Name = "gbShiftDir";
            this.gbShiftDir.Size = new Size(166, 42);
            this.gbShiftDir.TabIndex = 12;
            this.gbShiftDir.TabStop = false;
            this.gbShiftDir.Text = "Shift Direction";
            // 
            // rbLSB
            // 
            this.rbLSB.AutoSize = true;
            this.rbLSB.Location = new Point(92, 17);
            this.rbLSB.Name = "rbLSB";
            this.rbLSB.Size = new Size(67, 17);
            this.rbLSB.TabIndex = 1;
            this.rbLSB.Tag = "LSB";
            this.rbLSB.Text = "LSB First";
            this.rbLSB.UseVisualStyleBackColor = true;
            // 
            // rbMSB
            // 
            this.rbMSB.AutoSize = true;
            this.rbMSB.Checked = true;
            this.rbMSB.Location = new Point(7, 17);
            this.rbMSB.Name = "rbMSB";
            this.rbMSB.Size = new Size(70, 17);
            this.rbMSB.TabIndex = 0;
            this.rbMSB.TabStop = true;
            this.rbMSB.Tag = "MSB";
            this.rbMSB.Text = "MSB First";
            this.rbMSB.UseVisualStyleBackColor = true;
            // 
            // cbFreq
            // 
            this.cbFreq.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbFreq.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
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
            this.cbFreq.Location = new Point(96, 4);
            this.cbFreq.Name = "cbFreq";
            this.cbFreq.Size = new Size(90, 21);
            this.cbFreq.TabIndex = 11;
            // 
            // lFreq
            // 
            this.lFreq.AutoSize = true;
            this.lFreq.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.lFreq.Location = new Point(5, 7);
            this.lFreq.Name = "lFreq";
            this.lFreq.Size = new Size(93, 13);
            this.lFreq.TabIndex = 9;
            this.lFreq.Text = "Clock Speed (Hz):";
            // 
            // gbPowerSPI
            // 
            this.gbPowerSPI.Controls.Add(this.rb18V_SPI);
            this.gbPowerSPI.Controls.Add(this.rbExt_SPI);
            this.gbPowerSPI.Controls.Add(this.rb50V_SPI);
            this.gbPowerSPI.Controls.Add(this.rb33V_SPI);
            this.gbPowerSPI.Controls.Add(this.rb25V_SPI);
            this.gbPowerSPI.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.gbPowerSPI.ForeColor = SystemColors.ControlText;
            this.gbPowerSPI.Location = new Point(5, 30);
            this.gbPowerSPI.Name = "gbPowerSPI";
            this.gbPowerSPI.Size = new Size(79, 125);
            this.gbPowerSPI.TabIndex = 8;
            this.gbPowerSPI.TabStop = false;
            this.gbPowerSPI.Text = "Power";
            // 
            // rb18V_SPI
            // 
            this.rb18V_SPI.AutoSize = true;
            this.rb18V_SPI.Location = new Point(7, 78);
            this.rb18V_SPI.Name = "rb18V_SPI";
            this.rb18V_SPI.Size = new Size(50, 17);
            this.rb18V_SPI.TabIndex = 13;
            this.rb18V_SPI.Tag = "1800";
            this.rb18V_SPI.Text = "1.8 V";
            this.rb18V_SPI.UseVisualStyleBackColor = true;
            // 
            // rbExt_SPI
            // 
            this.rbExt_SPI.AutoSize = true;
            this.rbExt_SPI.Location = new Point(7, 98);
            this.rbExt_SPI.Name = "rbExt_SPI";
            this.rbExt_SPI.Size = new Size(63, 17);
            this.rbExt_SPI.TabIndex = 18;
            this.rbExt_SPI.Tag = "0";
            this.rbExt_SPI.Text = "External";
            this.rbExt_SPI.UseVisualStyleBackColor = true;
            // 
            // rb50V_SPI
            // 
            this.rb50V_SPI.AutoSize = true;
            this.rb50V_SPI.Location = new Point(7, 18);
            this.rb50V_SPI.Name = "rb50V_SPI";
            this.rb50V_SPI.Size = new Size(50, 17);
            this.rb50V_SPI.TabIndex = 10;
            this.rb50V_SPI.TabStop = true;
            this.rb50V_SPI.Tag = "5000";
            this.rb50V_SPI.Text = "5.0 V";
            this.rb50V_SPI.UseVisualStyleBackColor = true;
            // 
            // rb33V_SPI
            // 
            this.rb33V_SPI.AutoSize = true;
            this.rb33V_SPI.Checked = true;
            this.rb33V_SPI.Location = new Point(7, 38);
            this.rb33V_SPI.Name = "rb33V_SPI";
            this.rb33V_SPI.Size = new Size(50, 17);
            this.rb33V_SPI.TabIndex = 11;
            this.rb33V_SPI.TabStop = true;
            this.rb33V_SPI.Tag = "3300";
            this.rb33V_SPI.Text = "3.3 V";
            this.rb33V_SPI.UseVisualStyleBackColor = true;
            // 
            // rb25V_SPI
            // 
            this.rb25V_SPI.AutoSize = true;
            this.rb25V_SPI.Location = new Point(7, 58);
            this.rb25V_SPI.Name = "rb25V_SPI";
            this.rb25V_SPI.Size = new Size(50, 17);
            this.rb25V_SPI.TabIndex = 12;
            this.rb25V_SPI.Tag = "2500";
            this.rb25V_SPI.Text = "2.5 V";
            this.rb25V_SPI.UseVisualStyleBackColor = true;
            // 
            // gbMode
            // 
            this.gbMode.Controls.Add(this.rbMode03);
            this.gbMode.Controls.Add(this.rbMode02);
            this.gbMode.Controls.Add(this.rbMode01);
            this.gbMode.Controls.Add(this.rbMode00);
            this.gbMode.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.gbMode.ForeColor = SystemColors.ControlText;
            this.gbMode.Location = new Point(89, 30);
            this.gbMode.Name = "gbMode";
            this.gbMode.Size = new Size(82, 125);
            this.gbMode.TabIndex = 7;
            this.gbMode.TabStop = false;
            this.gbMode.Text = "Mode";
            // 
            // rbMode03
            // 
            this.rbMode03.AutoSize = true;
            this.rbMode03.Location = new Point(8, 87);
            this.rbMode03.Name = "rbMode03";
            this.rbMode03.Size = new Size(67, 17);
            this.rbMode03.TabIndex = 3;
            this.rbMode03.Tag = "3";
            this.rbMode03.Text = "Mode 03";
            this.rbMode03.UseVisualStyleBackColor = true;
            // 
            // rbMode02
            // 
            this.rbMode02.AutoSize = true;
            this.rbMode02.Location = new Point(8, 64);
            this.rbMode02.Name = "rbMode02";
            this.rbMode02.Size = new Size(67, 17);
            this.rbMode02.TabIndex = 2;
            this.rbMode02.Tag = "2";
            this.rbMode02.Text = "Mode 02";
            this.rbMode02.UseVisualStyleBackColor = true;
            // 
            // rbMode01
            // 
            this.rbMode01.AutoSize = true;
            this.rbMode01.Location = new Point(8, 41);
            this.rbMode01.Name = "rbMode01";
            this.rbMode01.Size = new Size(67, 17);
            this.rbMode01.TabIndex = 1;
            this.rbMode01.Tag = "1";
            this.rbMode01.Text = "Mode 01";
            this.rbMode01.UseVisualStyleBackColor = true;
            // 
            // rbMode00
            // 
            this.rbMode00.AutoSize = true;
            this.rbMode00.Checked = true;
            this.rbMode00.Location = new Point(8, 18);
            this.rbMode00.Name = "rbMode00";
            this.rbMode00.Size = new Size(67, 17);
            this.rbMode00.TabIndex = 0;
            this.rbMode00.TabStop = true;
            this.rbMode00.Tag = "0";
            this.rbMode00.Text = "Mode 00";
            this.rbMode00.UseVisualStyleBackColor = true;
            // 
            // lSPI
            // 
            this.lSPI.AutoSize = true;
            this.lSPI.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(204)));
            this.lSPI.ForeColor = SystemColors.Highlight;
            this.lSPI.Location = new Point(212, 26);
            this.lSPI.Name = "lSPI";
            this.lSPI.Size = new Size(24, 13);
            this.lSPI.TabIndex = 6;
            this.lSPI.Text = "SPI";
            this.lSPI.Visible = false;
            // 
            // ControlsMiniProg4Bridge
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(502, 511);
            this.Controls.Add(this.lSPI);
            this.Controls.Add(this.ctrl_MiniProg4_SPI);
            this.Controls.Add(this.II2C);
            this.Controls.Add(this.ctrl_MP4_I2C);
            this.Name = "ControlsMiniProg4Bridge";
            this.Text = "Settings_MP4_Bridge";
            this.ctrl_MP4_I2C.ResumeLayout(false);
            this.gbSpeedI2C.ResumeLayout(false);
            this.gbSpeedI2C.PerformLayout();
            this.gbPowerI2C.ResumeLayout(false);
            this.gbPowerI2C.PerformLayout();
            this.ctrl_MiniProg4_SPI.ResumeLayout(false);
            this.ctrl_MiniProg4_SPI.PerformLayout();
            this.gbShiftDir.ResumeLayout(false);
            this.gbShiftDir.PerformLayout();
            this.gbPowerSPI.ResumeLayout(false);
            this.gbPowerSPI.PerformLayout();
            this.gbMode.ResumeLayout(false);
            this.gbMode.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
