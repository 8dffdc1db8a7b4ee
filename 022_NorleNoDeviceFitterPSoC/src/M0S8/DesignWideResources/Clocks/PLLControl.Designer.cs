using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    class CyPLLControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        System.ComponentModel.IContainer components = null;

        public override string SignalName
        {
            get
            {
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?PLL?";

                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override bool Disablable
        {
            get
            {
                return true;
            }
        }

        protected override void PutEditorDataInModel()
        {
            CyM0S8ClockInfoPLL myInfo = (CyM0S8ClockInfoPLL) Model.GetClockInfoQueryByID(SignalId);
            Model.ConfigurePLL(SignalId, myInfo.DesiredFrequency, myInfo.P, myInfo.Q, myInfo.PQEnteredManually, ClockEnabled);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            CyM0S8ClockInfoPLL myInfo = (CyM0S8ClockInfoPLL) Model.GetClockInfoQueryByID(SignalId);
            double plusPercent = Model.GetClockPlusAccuracyPercent(SignalId);
            double minusPercent = Model.GetClockMinusAccuracyPercent(SignalId);
            string accuracyDisplay = CyPercentTextBoxHelper.GetPercentRangeDisplay(minusPercent, plusPercent, "0.###") + "%";
            CyFrequency actualFreq = Model.GetClockActualFreq(SignalId);

            m_freqLabel.Text = myInfo.PQEnteredManually ? 
                                string.Format("P: {0}     Q:{1}", myInfo.P, myInfo.Q) :
                                string.Format("Desired: {0}", myInfo.DesiredFrequency);
            m_actualFreqLabel.Text = string.Format("Actual: {0} {1}", actualFreq, accuracyDisplay);
            base.PutModelDataInEditor();
        }

        protected CyPLLControl()
        {
            InitializeComponent();

            m_configButton.Click += m_configButton_Click;
        }

        private void PreformDispose()
        {
            m_configButton.Click -= m_configButton_Click;
        }

        void m_configButton_Click(object sender, System.EventArgs e)
        {
            CyM0S8ClockInfoPLL myInfo = (CyM0S8ClockInfoPLL)Model.GetClockInfoQueryByID(SignalId);
            string sourceClockId = Model.GetSourceClockId(SignalId);
            double minusPercent = Model.GetClockMinusAccuracyPercent(sourceClockId);
            double plusPercent = Model.GetClockPlusAccuracyPercent(sourceClockId);
            string accuracyDisplay = CyPercentTextBoxHelper.GetPercentRangeDisplay(minusPercent, plusPercent, "0.###") + "%";
            CyClkRange sourcePeriodRangeNS = new CyClkRange(Model.GetClockActualFreq(sourceClockId).ToPeriodfs(), minusPercent, plusPercent);

            using (CyPLLConfigDialog dlg = new CyPLLConfigDialog(Model.GetClockDisplayName(SignalId),
                                                                 Model.GetClockDisplayName(sourceClockId),
                                                                 sourcePeriodRangeNS, accuracyDisplay,
                                                                 CyM0S8ClockInfoPLL.LegalPllInputMin, CyM0S8ClockInfoPLL.LegalPllInputMax,
                                                                 CyM0S8ClockInfoPLL.LegalPllOutputMin, CyM0S8ClockInfoPLL.LegalPllOutputMax,
                                                                 CyM0S8ClockInfoPLL.LegalDeviceMax(Model)))
            {
                dlg.Init(Model.GetClockDesiredFreq(SignalId), myInfo.P, myInfo.Q, myInfo.PQEnteredManually);

                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    Model.ConfigurePLL(SignalId, dlg.DesiredFreq, dlg.P, dlg.Q, dlg.ManualPQ, ClockEnabled);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) PreformDispose();
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_freqLabel = new System.Windows.Forms.Label();
            this.m_configButton = new System.Windows.Forms.Button();
            this.m_actualFreqLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_freqLabel
            // 
            this.m_freqLabel.AutoSize = true;
            this.m_freqLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_freqLabel.Location = new System.Drawing.Point(3, 31);
            this.m_freqLabel.Name = "m_freqLabel";
            this.m_freqLabel.Size = new System.Drawing.Size(61, 17);
            this.m_freqLabel.TabIndex = 2;
            this.m_freqLabel.Text = "Desired:";
            // 
            // m_configButton
            // 
            this.m_configButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.m_configButton.BackColor = System.Drawing.Color.Transparent;
            this.m_configButton.Location = new System.Drawing.Point(120, 63);
            this.m_configButton.Name = "m_configButton";
            this.m_configButton.Size = new System.Drawing.Size(77, 25);
            this.m_configButton.TabIndex = 5;
            this.m_configButton.Text = "Configure";
            this.m_configButton.UseVisualStyleBackColor = false;
            // 
            // m_actualFreqLabel
            // 
            this.m_actualFreqLabel.AutoSize = true;
            this.m_actualFreqLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_actualFreqLabel.Location = new System.Drawing.Point(3, 48);
            this.m_actualFreqLabel.Name = "m_actualFreqLabel";
            this.m_actualFreqLabel.Size = new System.Drawing.Size(51, 17);
            this.m_actualFreqLabel.TabIndex = 6;
            this.m_actualFreqLabel.Text = "Actual:";
            // 
            // CyPLLControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_actualFreqLabel);
            this.Controls.Add(this.m_configButton);
            this.Controls.Add(this.m_freqLabel);
            this.Name = "CyPLLControl";
            this.Size = new System.Drawing.Size(205, 95);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        private System.Windows.Forms.Label m_freqLabel;
        private System.Windows.Forms.Button m_configButton;
        private System.Windows.Forms.Label m_actualFreqLabel;
    }
    
    class CyPll0Control : CyPLLControl
    {
        protected override string DisabledText => cyp3fit.PLL0_DisabledText;

        public override string SignalId => "4A9DE5A6-9EF0-42af-BC8C-37DA5E390898";

        public override System.Drawing.Color EnabledColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(153, 122, 54);
            }
        }
    }

    class CyPll1Control : CyPLLControl
    {
        protected override string DisabledText => cyp3fit.PLL1_DisabledText;

        public override string SignalId => "3CF048D2-8DE2-48ce-836E-C46FE3B10287";

        public override System.Drawing.Color EnabledColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(157, 204, 88);
            }
        }
    }
}
