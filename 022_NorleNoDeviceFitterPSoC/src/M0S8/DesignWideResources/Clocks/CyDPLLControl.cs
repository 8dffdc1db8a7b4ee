/*
 * Editor control for the DPLL clock source: a numeric up-down holds the frequency in MHz, and a
 * label shows the accuracy. Load reads the model's desired frequency into the up-down, and save
 * passes it with the enable state to ConfigureDPLL. Any change in the up-down raises
 * OnEditorDataChanged through the handler wired in the constructor.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    using NorleNo.Common.Base;
    using NorleNo.Common.Base.Controls;
    using NorleNo.Device.FitLib.DesignWideResources.Clocks;
    using System.ComponentModel;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    // DPLL clock source
    internal class CyDPLLControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        private IContainer components;
        private Label m_freqLabel;
        private CyNumericUpDown m_freqNumericUpDown;
        private Label label1;
        private Label m_accuracyValueLabel;

        // Used by framework
        protected override void PutEditorDataInModel()
        {
            Model.ConfigureDPLL(Frequency, ClockEnabled);
            base.PutEditorDataInModel();
        }

        // Used by framework
        protected override void PutModelDataInEditor()
        {
            // Setting Frequency writes the up-down's Value. The ValueChanged handler is already
            // hooked at this point, so this load can also raise OnEditorDataChanged.
            Frequency = Model.GetClockDesiredFreq(SignalId);
            m_accuracyValueLabel.Text = GetAccuracyString();

            base.PutModelDataInEditor();
        }

        protected override string DisabledText
        {
            get { return cyp3fit.DPLL_DisabledText; }
        }

        public CyDPLLControl()
        {
            InitializeComponent();
            // Hooked once InitializeComponent has created the up-down; PreformDispose removes it
            // again.
            m_freqNumericUpDown.ValueChanged += m_freqNumericUpDown_ValueChanged;
        }

        private void PreformDispose()
        {
            m_freqNumericUpDown.ValueChanged -= m_freqNumericUpDown_ValueChanged;
        }

        private void m_freqNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        private static string GetAccuracyString()
        {
            // The accuracy comes from a static call, not from the model. The same value is passed
            // as both sides of the range, so the label shows one symmetric figure followed by a
            // percent sign.
            var accuracyPercent = CyM0S8ClockInfoDPLL.GetAccuracy();
            var accuracyPercentString = CyPercentTextBoxHelper.GetPercentRangeDisplay(accuracyPercent, accuracyPercent, "0.###");

            return accuracyPercentString + "%";
        }

        private CyFrequency Frequency
        {
            // The cast through int drops any fraction; for example, 47.9 in the up-down becomes 47
            // MHz.
            get
            { return new CyFrequency(((double)(int)m_freqNumericUpDown.Value), (byte)CyFrequency.Units.MHZ); }
            set
            {
                // Whatever unit the model's frequency uses, it is converted to MHz before being
                // written to the up-down.
                var frequencyMhz = value.GetFrequencyIn((byte)CyFrequency.Units.MHZ);
                m_freqNumericUpDown.Value = (decimal)frequencyMhz;
            }

        }

        override public string SignalId
        {
            get { return "FB066572-3C6A-4af1-9D7F-D812A1E61DCD"; }
        }

        override public string SignalName
        {
            get
            {
                // A missing model or an ID the model does not know yields the placeholder text.
                if (Model == null)
                    return "?DPLL?";
                if (!Model.IsKnownClockID(SignalId))
                    return "?DPLL?";

                return Model.GetClockDisplayName(SignalId);
            }
        }

        override public bool Disablable
        {
            get { return true; }
        }

        override public Color EnabledColor
        {
            get { return Color.FromArgb(255, 240, 50); }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                PreformDispose();
            }

            if( disposing && (components != null))
            {
                components.Dispose( );
            }
            
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent( )
        {
            this.m_freqLabel = new System.Windows.Forms.Label();
            this.m_freqNumericUpDown = new NorleNo.Common.Base.Controls.CyNumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.m_accuracyValueLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_freqNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // m_freqLabel
            // 
            this.m_freqLabel.AutoSize = true;
            this.m_freqLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_freqLabel.ForeColor = System.Drawing.Color.Black;
            this.m_freqLabel.Location = new System.Drawing.Point(5, 37);
            this.m_freqLabel.Name = "m_freqLabel";
            this.m_freqLabel.Size = new System.Drawing.Size(62, 13);
            this.m_freqLabel.TabIndex = 2;
            this.m_freqLabel.Text = "Freq (MHz):";
            // 
            // m_freqNumericUpDown
            // 
            this.m_freqNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_freqNumericUpDown.Location = new System.Drawing.Point(91, 37);
            this.m_freqNumericUpDown.Name = "m_freqCumericUpDown";
            this.m_freqNumericUpDown.Size = new System.Drawing.Size(61, 20);
            this.m_freqNumericUpDown.TabIndex = 3;
            this.m_freqNumericUpDown.UserMaximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.m_freqNumericUpDown.UserMinimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(5, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Accuracy:";
            // 
            // m_accuracyValueLabel
            // 
            this.m_accuracyValueLabel.AutoSize = true;
            this.m_accuracyValueLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_accuracyValueLabel.ForeColor = System.Drawing.Color.Black;
            this.m_accuracyValueLabel.Location = new System.Drawing.Point(88, 62);
            this.m_accuracyValueLabel.Name = "m_accuracyValueLabel";
            this.m_accuracyValueLabel.Size = new System.Drawing.Size(33, 13);
            this.m_accuracyValueLabel.TabIndex = 5;
            this.m_accuracyValueLabel.Text = "value";
            // 
            // CyDPLLControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_accuracyValueLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_freqLabel);
            this.Controls.Add(this.m_freqNumericUpDown);
            this.Name = "CyDPLLControl";
            this.Size = new System.Drawing.Size(165, 93);
            ((System.ComponentModel.ISupportInitialize)(this.m_freqNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
