using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    class CyWcoControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        System.ComponentModel.IContainer components = null;

        const int IDX_HIGH_POWER = 0;
        const int IDX_LOW_POWER = 1;

        const int IDX_CLOCK_NORMAL = 0;
        const int IDX_CLOCK_BYPASS = 1;

        protected override string DisabledText => cyp3fit.WCO_DisabledText;
        public override string SignalId => "238B4C77-851C-44d4-8040-C396F09E3440";

        public override string SignalName
        {
            get
            {
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?WCO?";

                return Model.GetClockDisplayName(SignalId);
            }
        }

        protected override string Title => SignalName + " (32.768 kHz)";

        public override bool Disablable
        {
            get
            {
                return true;
            }
        }

        public override System.Drawing.Color EnabledColor
        {
            get
            {
                return System.Drawing.Color.CadetBlue;
            }
        }

        protected override void PutEditorDataInModel()
        {
            Model.ConfigureWCO(m_accuracyControl.Data, ClockEnabled, HighPower, Bypass);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            CyM0S8ClockInfoWCO myInfo = Model.GetClockInfo<CyM0S8ClockInfoWCO>(SignalId);           
            ClockEnabled = Model.GetClockEnabled(SignalId);
            AccuracyUnit = myInfo.AccuracyDisplayUnit;
            PlusAccuracyPercent = Model.GetClockPlusAccuracyPercent(SignalId);
            MinusAccuracyPercent = Model.GetClockMinusAccuracyPercent(SignalId);

            HighPower = myInfo.HighPower;
            Bypass = myInfo.Bypass;
            m_cboPowerMode.Enabled = myInfo.SupportsLowPowerMode;

            base.PutModelDataInEditor();
        }

        public CyWcoControl()
        {
            InitializeComponent();
            m_cboPowerMode.Items.Add("High power");
            m_cboPowerMode.Items.Add("Low power");
            m_cboClockPort.Items.Add("Normal (wco_in/out)");
            m_cboClockPort.Items.Add("Bypass (wco_in)");

            m_accuracyControl.AccuracyChanged += m_accuracyControl_AccuracyChanged;
            m_cboPowerMode.SelectedIndexChanged += m_cboPowerMode_SelectedIndexChanged;
            m_cboClockPort.SelectedIndexChanged += m_cboClockPort_SelectedIndexChanged;
        }

        private void PreformDispose()
        {
            m_accuracyControl.AccuracyChanged -= m_accuracyControl_AccuracyChanged;
            m_cboPowerMode.SelectedIndexChanged -= m_cboPowerMode_SelectedIndexChanged;
            m_cboClockPort.SelectedIndexChanged -= m_cboClockPort_SelectedIndexChanged;
        }

        void m_accuracyControl_AccuracyChanged(object sender, System.EventArgs e)
        {
            OnEditorDataChanged(System.EventArgs.Empty);
        }

        void m_cboPowerMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnEditorDataChanged(System.EventArgs.Empty);
        }

        void m_cboClockPort_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnEditorDataChanged(System.EventArgs.Empty);
        }

        public double PlusAccuracyPercent
        {
            get
            {
                return m_accuracyControl.PlusAccuracyAsPercent;
            }

            set
            {
                m_accuracyControl.PlusAccuracyAsPercent = value;
            }
        }

        public double MinusAccuracyPercent
        {
            get
            {
                return m_accuracyControl.MinusAccuracyAsPercent;
            }

            set
            {
                m_accuracyControl.MinusAccuracyAsPercent = value;
            }
        }

        public CyUnit AccuracyUnit
        {
            get
            {
                return m_accuracyControl.AccuracyUnit;
            }

            set
            {
                m_accuracyControl.AccuracyUnit = value;
            }
        }

        public bool HighPower
        {
            get
            {
                return m_cboPowerMode.SelectedIndex == IDX_HIGH_POWER; 
            }

            set
            {
                m_cboPowerMode.SelectedIndex = value ? IDX_HIGH_POWER : IDX_LOW_POWER;
            }
        }

        public bool Bypass
        {
            get
            {
                return m_cboClockPort.SelectedIndex == IDX_CLOCK_BYPASS;
            }

            set
            {
                m_cboClockPort.SelectedIndex = value ? IDX_CLOCK_BYPASS : IDX_CLOCK_NORMAL;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) PreformDispose();
            if (disposing && (components != null)) 
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblPowerMode = new System.Windows.Forms.Label();
            this.m_cboPowerMode = new System.Windows.Forms.ComboBox();
            this.m_lblClockPort = new System.Windows.Forms.Label();
            this.m_cboClockPort = new System.Windows.Forms.ComboBox();
            this.m_accuracyControl = new NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAccuracyControl();
            this.SuspendLayout();
            // 
            // m_lblPowerMode
            // 
            this.m_lblPowerMode.AutoSize = true;
            this.m_lblPowerMode.BackColor = System.Drawing.Color.Transparent;
            this.m_lblPowerMode.ForeColor = System.Drawing.Color.Black;
            this.m_lblPowerMode.Location = new System.Drawing.Point(5, 33);
            this.m_lblPowerMode.Name = "m_lblPowerMode";
            this.m_lblPowerMode.Size = new System.Drawing.Size(83, 17);
            this.m_lblPowerMode.TabIndex = 5;
            this.m_lblPowerMode.Text = "Power Mode:";
            // 
            // m_cboPowerMode
            // 
            this.m_cboPowerMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cboPowerMode.FormattingEnabled = true;
            this.m_cboPowerMode.Location = new System.Drawing.Point(80, 30);
            this.m_cboPowerMode.Name = "m_cboPowerMode";
            this.m_cboPowerMode.Size = new System.Drawing.Size(176, 24);
            this.m_cboPowerMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboPowerMode.TabIndex = 6;
            // 
            // m_lblClockPort
            // 
            this.m_lblClockPort.AutoSize = true;
            this.m_lblClockPort.BackColor = System.Drawing.Color.Transparent;
            this.m_lblClockPort.ForeColor = System.Drawing.Color.Black;
            this.m_lblClockPort.Location = new System.Drawing.Point(5, 57);
            this.m_lblClockPort.Name = "m_lblClockPort";
            this.m_lblClockPort.Size = new System.Drawing.Size(83, 17);
            this.m_lblClockPort.TabIndex = 7;
            this.m_lblClockPort.Text = "Clock Port:";
            // 
            // m_cboClockPort
            // 
            this.m_cboClockPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cboClockPort.FormattingEnabled = true;
            this.m_cboClockPort.Location = new System.Drawing.Point(80, 54);
            this.m_cboClockPort.Name = "m_cboPowerMode";
            this.m_cboClockPort.Size = new System.Drawing.Size(176, 24);
            this.m_cboClockPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboClockPort.TabIndex = 8;
            // 
            // m_accuracyControl
            // 
            this.m_accuracyControl.AccuracyUnit = ((NorleNo.Device.FitLib.DesignWideResources.Clocks.CyUnit)(NorleNo.Device.FitLib.DesignWideResources.Clocks.CyUnit.PPM));
            this.m_accuracyControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_accuracyControl.BackColor = System.Drawing.Color.Transparent;
            this.m_accuracyControl.ForeColor = System.Drawing.Color.Black;
            this.m_accuracyControl.Location = new System.Drawing.Point(8, 76);
            this.m_accuracyControl.Margin = new System.Windows.Forms.Padding(2);
            this.m_accuracyControl.MinusAccuracyAsPercent = 0;
            this.m_accuracyControl.Name = "m_accuracyControl";
            this.m_accuracyControl.PlusAccuracyAsPercent = 0;
            this.m_accuracyControl.Size = new System.Drawing.Size(248, 45);
            this.m_accuracyControl.TabIndex = 9;
            // 
            // CyWcoControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_lblPowerMode);
            this.Controls.Add(this.m_cboPowerMode);
            this.Controls.Add(this.m_lblClockPort);
            this.Controls.Add(this.m_cboClockPort);
            this.Controls.Add(this.m_accuracyControl);
            this.Name = "CyWcoControl";
            this.Size = new System.Drawing.Size(266, 128);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        private NorleNo.Device.FitLib.DesignWideResources.Clocks.CyAccuracyControl m_accuracyControl;
        private System.Windows.Forms.Label m_lblPowerMode;
        private System.Windows.Forms.ComboBox m_cboPowerMode;
        private System.Windows.Forms.Label m_lblClockPort;
        private System.Windows.Forms.ComboBox m_cboClockPort;
    }
}
