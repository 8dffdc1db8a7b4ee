/*
 * Configures a PLL, either from a desired output frequency (automatic) or from explicit P and Q
 * values (manual), and shows the resulting actual frequency. The constructor stores the clock
 * limits, labels the reference clock, sets the P and Q ranges, ties each input group's Enabled
 * state to its radio button, and hooks events last. Init loads the starting values with events
 * unhooked, then runs Solve once. After that, any change to P, Q, the desired-frequency text or
 * the mode radio buttons calls Solve. Solve unhooks events while it writes results back into those
 * same controls, so its own writes do not call it again.
 */
using System;
using System.Windows.Forms;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    using Common = NorleNo.Common;

    internal partial class CyPLLConfigDialog : Common.Base.Controls.CyDialog
    {
        private readonly string ClkDisplayName;
        private readonly string FrefClkDisplayName;
        private readonly CyClkRange Fref;
        private readonly string Accuracy;
        private readonly CyClkRange LegalFrefMin;
        private readonly CyClkRange LegalFrefMax;
        private readonly CyClkRange LegalPllOutputMin;
        private readonly CyClkRange LegalPllOutputMax;
        private readonly CyClkRange LegalDeviceMax;

        public CyPLLConfigDialog(
            string clkDisplayName,
            string frefClkDisplayName,
            CyClkRange fref,
            string frefAccuracy,
            CyClkRange legalFrefMin,
            CyClkRange legalFrefMax,
            CyClkRange legalPllOutputMin,
            CyClkRange legalPllOutputMax,
            CyClkRange legalDeviceMax)
        {
            InitializeComponent();

            ClkDisplayName = clkDisplayName;
            FrefClkDisplayName = frefClkDisplayName;
            Fref = fref;
            Accuracy = frefAccuracy;
            LegalFrefMin = legalFrefMin;
            LegalFrefMax = legalFrefMax;
            LegalPllOutputMin = legalPllOutputMin;
            LegalPllOutputMax = legalPllOutputMax;
            LegalDeviceMax = legalDeviceMax;

            // The reference clock is stored as a period, so it is converted to a frequency for
            // display; the accuracy string is appended as given.
            var frefFreq = Common.Base.CyFrequency.PeriodToFreq(Fref.Period);
            m_frefLabel.Text = string.Format("{0} = {1} {2}", FrefClkDisplayName, frefFreq, Accuracy);

            m_equationLabel.Text = string.Format("Frequency = {0} * (P/Q)", FrefClkDisplayName);

            // The Q limits depend on the reference clock and come from the solver, while the P
            // limits are fixed here at 4 to 259.
            int minQ = CyPLLSolver.CalcMinQ(Fref);
            int maxQ = CyPLLSolver.CalcMaxQ(Fref);
            m_qLabel.Text = string.Format("Q ({0} - {1}):", minQ, maxQ);

            int minP = 4;
            int maxP = 259;
            m_pLabel.Text = string.Format("P ({0} - {1}):", minP, maxP);

            // The chained assignment sets both Maximum and UserMaximum to the same value,
            // replacing the designer's 0 to 100 defaults.
            m_qNumericUpDown.UserMaximum
                = m_qNumericUpDown.Maximum
                = maxQ;
            m_qNumericUpDown.UserMinimum
                = m_qNumericUpDown.Minimum
                = minQ;

            m_pNumericUpDown.UserMaximum
                = m_pNumericUpDown.Maximum
                = maxP;
            m_pNumericUpDown.UserMinimum
                = m_pNumericUpDown.Minimum
                = minP;

            // Solve reports errors by attaching the error icon to a radio button, so the icon is
            // placed to the right of each one.
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_errorProvider.SetIconAlignment(m_automaticRadioButton, ErrorIconAlignment.MiddleRight);
            m_errorProvider.SetIconAlignment(m_manualRadioButton, ErrorIconAlignment.MiddleRight);

            // These bindings enable only the inputs of the checked mode. Both radio buttons sit in
            // the same panel, so checking one unchecks the other and the two input groups switch
            // together.
            m_desiredFreqLabel.DataBindings.Add(new Binding("Enabled", m_automaticRadioButton, "Checked"));
            m_desiredFreqTextBox.DataBindings.Add(new Binding("Enabled", m_automaticRadioButton, "Checked"));

            m_pLabel.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));
            m_pNumericUpDown.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));
            m_qLabel.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));
            m_qNumericUpDown.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));
            m_frefLabel.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));
            m_equationLabel.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));

            Text = string.Format("Configure {0}", clkDisplayName);

            // Events are hooked only after setup, so the label, range and binding changes above do
            // not run Solve.
            HookupEvents();
        }

        #region Dispose

        /// <summary>
        /// Called from Dispose when disposing, so the handlers are removed before the controls go
        /// away.
        /// </summary>
        private void PerformDispose()
        {
            UnhookEvents();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The text is parsed with the current culture and scaled with exponent 6 both when read
        /// and when written, so for example "48" round-trips as 48. Text that does not parse,
        /// including empty text, yields UndefinedFreq.
        /// </summary>
        public Common.Base.CyFrequency DesiredFreq
        {
            get
            {
                double freq;
                if (double.TryParse(m_desiredFreqTextBox.Text, out freq))
                {
                    return new Common.Base.CyFrequency(freq, 6);
                }
                return Common.Base.CyFrequency.UndefinedFreq;
            }
            private set
            {
                m_desiredFreqTextBox.Text = value.GetFrequencyIn(6).ToString();
            }
        }

        public int P
        {
            // The up-down value is rounded before the cast, so a fractional value does not
            // truncate.
            get { return (int)m_pNumericUpDown.GetRoundedValue(); }
            private set { m_pNumericUpDown.SetValue(value); }
        }

        public int Q
        {
            get { return (int)m_qNumericUpDown.GetRoundedValue(); }
            private set { m_qNumericUpDown.SetValue(value); }
        }

        public bool ManualPQ
        {
            get { return m_manualRadioButton.Checked; }
            private set { m_manualRadioButton.Checked = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Events are unhooked while the four values are set. Otherwise each setter would run Solve
        /// on half-loaded state, for example the new P with the old Q. A single Solve then runs on
        /// the complete inputs.
        /// </summary>
        public void Init(Common.Base.CyFrequency desiredFreq, int p, int q, bool manualPQ)
        {
            UnhookEvents();
            DesiredFreq = desiredFreq;
            P = p;
            Q = q;
            ManualPQ = manualPQ;
            HookupEvents();
            Solve();
        }

        private void HookupEvents()
        {
            m_pNumericUpDown.ValueChanged += m_pNumericUpDown_ValueChanged;
            m_qNumericUpDown.ValueChanged += m_qNumericUpDown_ValueChanged;
            m_desiredFreqTextBox.TextChanged += m_desiredFreqTextBox_TextChanged;
            m_automaticRadioButton.CheckedChanged += m_automaticRadioButton_CheckedChanged;
        }

        private void UnhookEvents()
        {
            m_pNumericUpDown.ValueChanged -= m_pNumericUpDown_ValueChanged;
            m_qNumericUpDown.ValueChanged -= m_qNumericUpDown_ValueChanged;
            m_desiredFreqTextBox.TextChanged -= m_desiredFreqTextBox_TextChanged;
            m_automaticRadioButton.CheckedChanged -= m_automaticRadioButton_CheckedChanged;
        }

        /// <summary>
        /// Old error icons are cleared first, so only the current result's error is shown.
        /// </summary>
        private void Solve()
        {
            UnhookEvents();
            m_errorProvider.SetError(m_automaticRadioButton, null);
            m_errorProvider.SetError(m_manualRadioButton, null);

            Common.Base.CyErr err;
            CyPLLSolver.CyPLLSolvedData solution;
            if (ManualPQ)
            {
                err = CyPLLSolver.Solve(ClkDisplayName, Fref,
                    LegalFrefMin, LegalFrefMax,
                    LegalPllOutputMin, LegalPllOutputMax, LegalDeviceMax,
                    P, Q,
                    out solution);
            }
            else if (DesiredFreq == Common.Base.CyFrequency.UndefinedFreq)
            {
                // An unparseable desired frequency is reported without calling the solver, which
                // leaves no solution and shows ERROR.
                err = new Common.Base.CyErr("Unable to parse the desired frequency. Enter a legal number.");
                solution = null;
            }
            else
            {
                err = CyPLLSolver.Solve(ClkDisplayName, DesiredFreq, Fref,
                    LegalFrefMin, LegalFrefMax,
                    LegalPllOutputMin, LegalPllOutputMax, LegalDeviceMax,
                    out solution);
            }
            // The frequency label depends only on the solution, and the error icon depends only on
            // err, so each is updated independently of the other.
            if (solution != null)
            {
                var actualFreq = Common.Base.CyFrequency.PeriodToFreq(solution.ActualPeriod);
                // Writing back P and Q snaps the up-downs to the values the solver chose.
                P = solution.P;
                Q = solution.Q;
                if (ManualPQ)
                {
                    // In manual mode the text box mirrors the computed frequency, so switching to
                    // automatic starts from the current result.
                    DesiredFreq = actualFreq;
                }

                m_frequencyLabel.Text = string.Format("Actual frequency: {0} {1}", actualFreq, Accuracy);
            }
            else
            {
                m_frequencyLabel.Text = "Actual frequency: ERROR";
            }

            if (err.IsNotOk)
            {
                // The error goes on the radio button of the active mode.
                m_errorProvider.SetError((ManualPQ ? m_manualRadioButton : m_automaticRadioButton), err.Message);
            }
            HookupEvents();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only the automatic button is hooked. Because the two buttons are exclusive, switching to
        /// either mode changes this button and fires this handler.
        /// </summary>
        private void m_automaticRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            Solve();
        }

        private void m_qNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            Solve();
        }

        private void m_pNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            Solve();
        }

        private void m_desiredFreqTextBox_TextChanged(object sender, EventArgs e)
        {
            Solve();
        }

        #endregion
    }
}
