/*
 * A Windows Forms dialog for configuring a PLL in one of two modes: automatic (a desired frequency
 * plus an optimization choice) or manual (feedback, reference and output dividers). It also shows
 * the resulting actual frequency. The constructor fixes labels, ranges and data bindings. Init
 * loads stored values, and every change to a hooked control then runs Solve, which calls the
 * solver, writes the result back into the controls and shows any error on the active mode's radio
 * button. Solve, Init and disposal detach the handlers while they work, so HookupEvents and
 * UnhookEvents must stay exact mirrors.
 */
using System;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal partial class CyMxS40PLLConfigDialog : CyDialog
    {
        /// <summary>
        /// Handlers are attached only at the end, so none of the setup below triggers Solve. The
        /// divider ranges set here replace the designer's ranges: Fb 1–50 becomes 22–112, Ref 1–31
        /// becomes 1–18, and Out 1–255 becomes 2–16.
        /// </summary>
        public CyMxS40PLLConfigDialog(string clkDisplayName, string frefClkDisplayName, CyClkRange fref, string frefAccuracy,
            CyPLLSolver.LegalRange legalRange)
        {
            InitializeComponent();

            // Raises the buttons above the auto-sized table panel in z-order, so the panel cannot
            // cover them if it grows.
            cyCancelButton1.BringToFront();
            cyOkButton1.BringToFront();

            ClkDisplayName = clkDisplayName;
            FrefClkDisplayName = frefClkDisplayName;
            Fref = fref;
            Accuracy = frefAccuracy;
            LegalRange = legalRange;

            // Fref is stored as a range, so its period is converted to a frequency only for
            // display.
            CyFrequency frefDisplay = CyFrequency.PeriodToFreq(Fref.Period);
            m_frefLabel.Text = string.Format("{0} = {1} {2}", FrefClkDisplayName, frefDisplay, Accuracy);
            m_equationLabel.Text = string.Format("Freq = {0} * (Fb/Ref/Out)", FrefClkDisplayName);

            m_refLabel.Text = string.Format("Reference ({0} - {1}):", 1, 18);
            m_outLabel.Text = string.Format("Output ({0} - {1}):", 2, 16);

            // LowFrequency is still the designer default (unchecked) at this point, so the
            // feedback maximum starts at 112.
            UpdateFbRange();

            // Setup layout
            Size = new System.Drawing.Size(m_tableLayoutPanel.Width + 38, Size.Height);
            // The dialog is widened to the panel width plus 38, and the user cannot shrink it
            // below that.
            MinimumSize = Size;

            // The chained assignment sets Minimum first and then copies the same value to
            // UserMinimum.
            m_fbNumericUpDown.UserMinimum = m_fbNumericUpDown.Minimum = 22;
            m_refNumericUpDown.UserMaximum = m_refNumericUpDown.Maximum = 18;
            m_refNumericUpDown.UserMinimum = m_refNumericUpDown.Minimum = 1;
            m_outNumericUpDown.UserMaximum = m_outNumericUpDown.Maximum = 16;
            m_outNumericUpDown.UserMinimum = m_outNumericUpDown.Minimum = 2;

            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            // Solve attaches error text to whichever of these two radio buttons matches the
            // current mode.
            m_errorProvider.SetIconAlignment(m_automaticRadioButton, ErrorIconAlignment.MiddleRight);
            m_errorProvider.SetIconAlignment(m_manualRadioButton, ErrorIconAlignment.MiddleRight);

            // Automatic controls
            m_desiredFreqLabel.DataBindings.Add(new Binding("Enabled", m_automaticRadioButton, "Checked"));
            m_desiredFreqTextBox.DataBindings.Add(new Binding("Enabled", m_automaticRadioButton, "Checked"));
            m_optimizationLabel.DataBindings.Add(new Binding("Enabled", m_automaticRadioButton, "Checked"));
            m_optimizationComboBox.DataBindings.Add(new Binding("Enabled", m_automaticRadioButton, "Checked"));

            // The Optimization property casts SelectedIndex straight to the enum. That relies on
            // items being added in enum order and on the enum values running 0, 1, 2 and so on.
            foreach (var opt in Enum.GetValues(typeof (CyMxS40ClockInfoPLL.CyPLLSolverOptimization)))
            {
                m_optimizationComboBox.Items.Add(CyMxS40ClockInfoPLL.GetPLLOptimizationDisplayName(
                    (CyMxS40ClockInfoPLL.CyPLLSolverOptimization) opt));
            }

            // Manual controls
            m_frefLabel.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));
            m_equationLabel.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));

            m_fbLabel.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));
            m_fbNumericUpDown.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));

            m_refLabel.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));
            m_refNumericUpDown.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));

            m_outLabel.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));
            m_outNumericUpDown.DataBindings.Add(new Binding("Enabled", m_manualRadioButton, "Checked"));

            Text = string.Format("Configure {0}", clkDisplayName);
            HookupEvents();
        }
        
        private void PerformDispose()
        {
            UnhookEvents();
        }

        /// <summary>
        /// The feedback maximum is 56 in low-frequency mode and 112 otherwise. It is never set
        /// below the current value: with value 80 and low frequency on, Maximum becomes 80, not 56,
        /// so the control does not clamp the value.
        /// </summary>
        private void UpdateFbRange()
        {
            int fbMax = LowFrequency ? 56 : 112;
            m_fbLabel.Text = string.Format("Feedback ({0} - {1}):", 22, fbMax);
            m_fbNumericUpDown.UserMaximum = m_fbNumericUpDown.Maximum = Math.Max(m_fbNumericUpDown.Value, fbMax);
        }

        public CyFrequency DesiredFreq
        {
            get 
            {
                double desiredDisplayFreq;
                // The text is parsed as MHz. Any text that does not parse gives UndefinedFreq,
                // which Solve reports as an error.
                if (!double.TryParse(m_desiredFreqTextBox.Text, out desiredDisplayFreq))
                {
                    return CyFrequency.UndefinedFreq;
                }
                return new CyFrequency(desiredDisplayFreq, CyFrequency.MHZ_UNIT);
            }
            private set { m_desiredFreqTextBox.Text = value.GetFrequencyIn(CyFrequency.MHZ_UNIT).ToString(); }
        }
        public CyMxS40ClockInfoPLL.CyPLLSolverOptimization Optimization
        {
            // With no selection, SelectedIndex is -1, and that value is cast as is.
            get { return (CyMxS40ClockInfoPLL.CyPLLSolverOptimization)m_optimizationComboBox.SelectedIndex; }
            set { m_optimizationComboBox.SelectedIndex = (int) value; }
        }
        public int Feedback
        {
            get { return (int)m_fbNumericUpDown.GetRoundedValue(); }
            private set { m_fbNumericUpDown.SetValue(value); }
        }
        public int Reference
        {
            get { return (int)m_refNumericUpDown.GetRoundedValue(); }
            private set { m_refNumericUpDown.SetValue(value); }
        }
        public int Output
        {
            get { return (int)m_outNumericUpDown.GetRoundedValue(); }
            private set { m_outNumericUpDown.SetValue(value); }
        }
        public bool LowFrequency
        {
            get { return m_chkLowFrequency.Checked; }
            private set { m_chkLowFrequency.Checked = value; }
        }
        public bool Manual
        {
            get { return m_manualRadioButton.Checked; }
            private set { m_manualRadioButton.Checked = value; }
        }
        /// <summary>
        /// Handlers are detached while the values load, so Solve does not run on half-set state.
        /// UpdateFbRange runs after LowFrequency is set so the range matches the loaded mode. A
        /// single Solve at the end fills in the actual frequency.
        /// </summary>
        public void Init(CyFrequency desiredFreq, int feedback, int reference, int output,
            bool lowFrequency, bool manual, CyMxS40ClockInfoPLL.CyPLLSolverOptimization optimization)
        {
            UnhookEvents();
            DesiredFreq = desiredFreq;
            Feedback = feedback;
            Reference = reference;
            Output = output;
            LowFrequency = lowFrequency;
            Manual = manual;
            Optimization = optimization;
            UpdateFbRange();
            HookupEvents();

            Solve();
        }

        private void HookupEvents()
        {
            m_fbNumericUpDown.ValueChanged += m_changeHandler;
            m_refNumericUpDown.ValueChanged += m_changeHandler;
            m_outNumericUpDown.ValueChanged += m_changeHandler;
            m_chkLowFrequency.CheckedChanged += m_chkLowFrequency_CheckedChanged;
            m_desiredFreqTextBox.TextChanged += m_changeHandler;
            m_optimizationComboBox.SelectedValueChanged += m_changeHandler;
            // Only the automatic button is hooked. Both radio buttons sit in the same panel, so
            // checking Manual unchecks Automatic and still fires this event.
            m_automaticRadioButton.CheckedChanged += m_changeHandler;
        }
        private void UnhookEvents()
        {
            m_fbNumericUpDown.ValueChanged -= m_changeHandler;
            m_refNumericUpDown.ValueChanged -= m_changeHandler;
            m_outNumericUpDown.ValueChanged -= m_changeHandler;
            m_chkLowFrequency.CheckedChanged -= m_chkLowFrequency_CheckedChanged;
            m_desiredFreqTextBox.TextChanged -= m_changeHandler;
            m_optimizationComboBox.SelectedValueChanged -= m_changeHandler;
            m_automaticRadioButton.CheckedChanged -= m_changeHandler;
        }

        /// <summary>
        /// Detaching first matters because this method writes Feedback, Reference, Output,
        /// LowFrequency and DesiredFreq back into controls, and those writes would otherwise call
        /// Solve again. Both error icons are cleared so only the current result's error remains.
        /// </summary>
        private void Solve()
        {
            UnhookEvents();
            m_errorProvider.SetError(m_automaticRadioButton, null);
            m_errorProvider.SetError(m_manualRadioButton, null);

            CyPLLSolver.CyPLLSolvedData solvedData;
            CyErr err;
            // Manual mode checks the entered dividers. In automatic mode, text that will not parse
            // gives an error with no data, and the solver is skipped.
            if (Manual)
            {
                err = CyPLLSolver.SolveManual(Fref, LegalRange, Feedback, Reference, Output, LowFrequency, out solvedData);
            }
            else if (DesiredFreq == CyFrequency.UndefinedFreq)
            {
                err = new CyErr("Unable to parse the desired frequency. Enter a legal number.");
                solvedData = null;
            }
            else
            {
                err = CyPLLSolver.SolveAutomatic(DesiredFreq, LowFrequency, Optimization, Fref, LegalRange, out solvedData);
            }

            // The solver's dividers are written back, so automatic mode shows the chosen
            // Fb/Ref/Out. In manual mode the desired-frequency box is overwritten with the actual
            // frequency, so switching to Automatic starts from it.
            if (solvedData != null)
            {
                CyFrequency actualFrequency = CyFrequency.PeriodToFreq(solvedData.ActualPeriod);
                Feedback = solvedData.Feedback;
                Reference = solvedData.Reference;
                Output = solvedData.Output;
                LowFrequency = solvedData.LowFrequency;
                if (Manual)
                {
                    DesiredFreq = actualFrequency;
                }
                m_frequencyLabel.Text = string.Format("Actual frequency: {0} {1}", actualFrequency, Accuracy);
            }
            else
            {
                m_frequencyLabel.Text = "Actual frequency: ERROR";
            }
            // An error with ErrorId 10 leaves no icon, although the frequency label still depends
            // on whether solvedData was returned.
            if (err.IsNotOk && err.ErrorId != 10)
            {
                m_errorProvider.SetError(Manual ? m_manualRadioButton : m_automaticRadioButton, err.Message);
            }
            HookupEvents();
        }

        private void m_chkLowFrequency_CheckedChanged(object sender, EventArgs e)
        {
            // The range is updated before solving, so the new feedback maximum is already in place
            // when the solver's result is written back.
            UpdateFbRange();
            Solve();
        }
        private void m_changeHandler(object sender, EventArgs e)
        {
            Solve();
        }

        /// <summary>
        /// These fields are fixed at construction and feed every Solve call.
        /// </summary>
        private readonly string ClkDisplayName;
        private readonly string FrefClkDisplayName;
        private readonly CyClkRange Fref;
        private readonly string Accuracy;
        private readonly CyPLLSolver.LegalRange LegalRange;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the control handlers before the designer components are disposed.
                PerformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
