/*
 * Provides the editor control for the out-of-band crystal oscillator clock. It keeps its own copy
 * of the model's XTAL info in m_xtalInfo, loaded by PutModelDataInEditor and written back with the
 * enable state by PutEditorDataInModel. The Configure button edits a separate copy in a dialog and
 * writes it to the model only on OK. UpdateDisplayedSummary turns the XTAL settings into a summary
 * label limited to MAXDISPLAYEDLINES counted lines, with an ellipsis line when more settings
 * apply.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    internal class CyXtalControl : CyClkSourceControl<CyP35ClockModel>
    {
        #region Surrogate model properties

        /// <summary>
        /// Gets the XTAL clock info shown by this editor.
        /// </summary>
        public CyClockInfoXTAL Xtal
        {
            // Null until PutModelDataInEditor has loaded a copy from the model.
            get { return m_xtalInfo; }
        }

        /// <summary>
        /// Gets the XTAL clock id.
        /// </summary>
        public override string SignalId
        {
            get { return CyClockIds.P35.OutOfBandXTAL; }
        }

        /// <summary>
        /// Gets the XTAL clock name.
        /// </summary>
        public override string SignalName
        {
            get
            {
                // Falls back to "?XTAL?" when no model is attached or the model does not know the
                // XTAL id.
                return 
                    Model != null && Model.IsKnownClockID(SignalId) ? 
                    Model.GetClockDisplayName(SignalId) 
                    : "?XTAL?";
            }
        }

        #endregion

        #region General Editor properties

        public override bool Disablable
        {
            get { return true; }
        }

        /// <summary>
        /// The color used to indicate an enabled clock
        /// </summary>
        public override Color EnabledColor
        {
            get
            {
                return Color.CadetBlue;
            }
        }

        #endregion

        #region Constructors

        public CyXtalControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Clk Source Control overrides

        /// <summary>
        /// Modifies any data in the model clone using data the editor.
        /// </summary>
        /// <remarks>
        /// This method does not have to modify all the data, just the data known by this editor control.
        /// </remarks>
        protected override void PutEditorDataInModel()
        {
            // The enabled flag travels inside the XTAL info, so it is copied there before the info
            // goes to the model.
            Xtal.Enabled = ClockEnabled;
            Model.SetXtalInModel(Xtal);

            base.PutEditorDataInModel();
        }

        /// <summary>
        /// Modifies data in the editor using data in the model.
        /// </summary>
        /// <remarks>
        /// This method does not have to modify all the data shown, 
        /// just the data the editor, but should reflect the current values in the model clone.
        /// </remarks>
        protected override void PutModelDataInEditor()
        {
            // Works on a copy, so the model changes only when PutEditorDataInModel writes it back.
            m_xtalInfo = Model.GetXtalInfoCopy();

            // ClockEnabled is taken from the copy before the base refresh runs.
            ClockEnabled = m_xtalInfo.Enabled;

            base.PutModelDataInEditor();

            UpdateDisplayedSummary(); 
        }

        protected override string DisabledText
        {
            get { return cyp3fit.SysClkEditorXTALDisabedText; }
        }
        #endregion

        #region UI Events

        private void m_configButton_Click(object sender, EventArgs e)
        {
            // The dialog edits a fresh copy, so cancelling leaves the model unchanged.
            CyClockInfoXTAL clone = Model.GetXtalInfoCopy();

            using (CyXtalMHzEco configureEco = new CyXtalMHzEco(Model, clone))
            {
                if (configureEco.ShowDialog(this) == DialogResult.OK)
                {
                    Model.SetXtalInModel(clone);
                }
                UpdateDisplayedSummary();
            }
        }

        #endregion

        #region Display Logic

        /// <summary>
        /// Updates the summary displayed in the UI  
        /// </summary>
        private void UpdateDisplayedSummary()
        {
            // Counts summary lines after the frequency; the first line counts only when accuracy
            // is appended to it.
            uint displayedLineCount = 0;
            StringBuilder sb = new StringBuilder();

            // The frequency shown is derived from the desired period.
            CyFrequency freq = CyFrequency.PeriodToFreq(Xtal.DesiredPeriod);
            sb.Append("Freq: ").Append(freq.ToString()).Append(" ");

            switch (Xtal.AccuracyUnit)
            {
                case CyUnit.PPM:
                case CyUnit.PERCENT:
                    // Stored accuracy is a percentage; it is converted to PPM when the unit is
                    // PPM, otherwise shown as is.
                    double plus =
                        Xtal.AccuracyUnit == CyUnit.PPM ?
                        CyMath.ConvertPercentToPPM(Xtal.PlusAccuracyPercent) :
                        Xtal.PlusAccuracyPercent;

                    double minus =
                       Xtal.AccuracyUnit == CyUnit.PPM ?
                       CyMath.ConvertPercentToPPM(Xtal.MinusAccuracyPercent) :
                       Xtal.MinusAccuracyPercent;

                    // Equal bounds show as one value, e.g. "±50 PPM"; unequal ones as "-20, +50
                    // PPM".
                    if (CyBasic.DoubleEquals(plus, minus))
                    {
                        sb.Append("±").Append(plus);
                    }
                    else
                    {
                        sb.Append("-").Append(minus).Append(", +").Append(plus);
                    }

                    sb.Append(Xtal.AccuracyUnit == CyUnit.PPM ? " PPM" : "%");
                    ++displayedLineCount;
                    break;

                default:
                    break;
            }

            // Display other settins
            if (Xtal.UseCustomReferenceLevels && ++displayedLineCount <= MAXDISPLAYEDLINES)
            {
                sb.Append(Environment.NewLine);
                // Feedback is shown only with automatic gain control on; each value appears only
                // when a valid entry was found.
                if (Xtal.EnableAutomaticGainControl)
                {
                    CyDisplayValueErr<byte> displayValue;
                    Xtal.GetValidFeedbackEntries(Model, out displayValue);
                    if(displayValue.Entry != null)
                        sb.Append("Feedback: ").Append(displayValue.Entry.Value).Append(", ");
                }
                
                CyDisplayValueErr<byte> result;
                Xtal.GetValidWatchdogEntries(Model, out result);
                if(result.Entry != null)
                    sb.Append("Watchdog: ").Append(result.Entry.Value);
            }

            if (Xtal.UseCustomAMPIADJ && ++displayedLineCount <= MAXDISPLAYEDLINES)
            {
                sb.Append(Environment.NewLine);
                // Shown in hex; for example, a gain of 10 appears as "0xA".
                sb.Append("Amplifier Gain: 0x").Append(Xtal.CustomAMPIADJ.ToString("X"));
            }
            else if (++displayedLineCount <= MAXDISPLAYEDLINES)
            {
                sb.Append(Environment.NewLine);
                sb.Append("Cap. ");
                // Invariant culture keeps a period as the decimal separator whatever the user's
                // locale.
                sb.Append("Load: ").Append(Xtal.LoadCapacitancePF.ToString(CultureInfo.InvariantCulture));
                sb.Append(", ").Append("Shunt: ").Append(Xtal.ShuntCapacitancePF.ToString(CultureInfo.InvariantCulture));
            }

            if (Xtal.EnableAutomaticGainControl && ++displayedLineCount <= MAXDISPLAYEDLINES)
            {
                sb.Append(Environment.NewLine);
                sb.Append("Auto gain control enabled");
            }
        
            if (Xtal.EnableFaultRecovery && ++displayedLineCount <= MAXDISPLAYEDLINES)
            {
                sb.Append(Environment.NewLine);
                sb.Append("Fault recovery enabled");
            }

            if (Xtal.UseCustomStabilizationTimeout && ++displayedLineCount <= MAXDISPLAYEDLINES)
            {
                // The stored time is in microseconds and is divided by 1000 for display in ms.
                sb.Append(Environment.NewLine).Append("Stabilization timeout: ").
                    Append(Xtal.CustomStabilizationTimeUs / 1000).Append(" ms");
            }

            // Shown only when halting on a startup error is turned off.
            if (Xtal.HaltOnXTALStartupError == false && ++displayedLineCount <= MAXDISPLAYEDLINES)
            {
                sb.Append(Environment.NewLine).Append("Halt on error disabled");
            }
            
            if (Xtal.EnableOscillatorVoltagePumps && ++displayedLineCount <= MAXDISPLAYEDLINES)
            {
                sb.Append(Environment.NewLine).Append("Osc. voltage pumps enabled");
            }

            // Example: accuracy (1), reference levels (2), capacitance (3), auto gain (4) and
            // fault recovery (5) pushes the count past 4, so " ..." replaces the dropped line.
            if (displayedLineCount > MAXDISPLAYEDLINES)
            {
                sb.Append(Environment.NewLine).Append(" ...");
            }

            m_summaryLabel.Text = sb.ToString();
        }
        #endregion
      
        #region Cleanup

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;
        private Button m_configButton;
        private Label m_summaryLabel;

        /// <summary>
        /// Lays out the Configure button and the summary label on a fixed 245 by 140 control.
        /// </summary>
        private void InitializeComponent()
        {
            m_configButton = new Button();
            m_summaryLabel = new Label();
            SuspendLayout();
            // 
            // m_configButton
            // 
            m_configButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_configButton.AutoSize = true;
            m_configButton.BackColor = Color.Transparent;
            m_configButton.Location = new Point(158, 103);
            m_configButton.Name = "m_configButton";
            m_configButton.Size = new Size(79, 27);
            m_configButton.TabIndex = 12;
            m_configButton.Text = "Configure";
            m_configButton.UseVisualStyleBackColor = true;
            m_configButton.Click += m_configButton_Click;
            // 
            // m_summaryLabel
            // 
            m_summaryLabel.AutoEllipsis = true;
            m_summaryLabel.AutoSize = true;
            m_summaryLabel.BackColor = Color.Transparent;
            m_summaryLabel.Font = new Font("Microsoft Sans Serif", 7.8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            m_summaryLabel.Location = new Point(5, 34);
            m_summaryLabel.MaximumSize = new Size(212, 133);
            m_summaryLabel.Name = "m_summaryLabel";
            m_summaryLabel.Size = new Size(67, 17);
            m_summaryLabel.TabIndex = 13;
            m_summaryLabel.Text = "Summary";
            // 
            // CyXtalControl
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(m_configButton);
            Controls.Add(m_summaryLabel);
            Font = new Font("Microsoft Sans Serif", 7.8f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            MaximumSize = new Size(245, 140);
            MinimumSize = new Size(245, 140);
            Name = "CyXtalControl";
            Size = new Size(245, 140);
            Controls.SetChildIndex(m_summaryLabel, 0);
            Controls.SetChildIndex(m_configButton, 0);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        /// <summary>
        /// Limit on counted summary lines; anything counted beyond it is replaced by the ellipsis
        /// line.
        /// </summary>
        private const uint MAXDISPLAYEDLINES = 4;

        private CyClockInfoXTAL m_xtalInfo;
    }
}
