/*
 * Lets the user set up an FLL clock derived from one source clock, either automatically from a
 * desired frequency or manually from multiplier, reference and lock tolerance values. The caller
 * builds the dialog, then calls Init, which loads the values and runs Solve once. After that,
 * every edit to a watched control calls Solve through ValueChanged. Solve asks CyFLLSolver for a
 * result, writes the solved values back into the controls and shows the actual frequency or an
 * error. Solve detaches the event handlers while it writes, so its own updates do not start
 * another solve.
 */
using System;
using System.Windows.Forms;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal partial class CyMxS40FLLConfigDialog : CyDialog
    {
        #region Members

        private readonly ICyClockInfoQuery m_srcClk;
        private readonly CyClkRange m_srcClkRange;
        private readonly CyFLLSolver.LegalRange m_legalRange;
        private readonly bool m_isWco;

        #endregion

        #region Constructors

        public CyMxS40FLLConfigDialog(ICyClockInfoQuery srcClk, CyFLLSolver.LegalRange legalRange)
        {
            InitializeComponent();

            m_srcClk = srcClk;
            // Built once from the source clock's period and accuracy, and passed unchanged to
            // every solver call.
            m_srcClkRange = new CyClkRange(m_srcClk.ActualPeriod, m_srcClk.PlusAccuracyPercent, m_srcClk.MinusAccuracyPercent);
            // Compares the source clock ID against one fixed identifier. The result is only
            // forwarded to the solver.
            m_isWco = srcClk.SrcClkID == "3A033BA1-EB59-48AA-A483-E956063B58F7";
            m_legalRange = legalRange;

            m_lblSource.Text = string.Format("{0} = {1}", srcClk.DisplayName,
                CyClockInfo.GetFreqAccuracyStr(srcClk, "0.###", "0.###"));
            m_lblEquation.Text = string.Format("Freq = (({0} * Mult)/Ref)/2", srcClk.DisplayName);

            // The ranges shown in these labels match the Minimum and Maximum limits set on the
            // numeric controls in the designer file.
            m_lblMultiplier.Text = string.Format("Multiplier ({0} - {1}):", 1, 262143);
            m_lblDivRef.Text = string.Format("Reference ({0} - {1}):", 1, 8191);
            m_lblLockTolerance.Text = string.Format("Lock tolerance ({0} - {1}):", 0, 511);

            // Sets the form width to the table layout's width plus 38 pixels and keeps the height.
            // The next line makes this the smallest allowed size, so the dialog cannot shrink and
            // clip the table.
            Size = new System.Drawing.Size(m_tableLayoutPanel.Width + 38, Size.Height);
            MinimumSize = Size;

            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_errorProvider.SetIconAlignment(m_rbAuto, ErrorIconAlignment.MiddleRight);
            m_errorProvider.SetIconAlignment(m_rbManual, ErrorIconAlignment.MiddleRight);
            // Each Enabled binding ties a control to one radio button. The desired-frequency input
            // is active only in Automatic mode, and the source, equation, multiplier, reference
            // and tolerance controls only in Manual mode.
            m_txtDesiredFreq.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", m_rbAuto, "Checked"));
            m_lblDesiredFreq.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", m_rbAuto, "Checked"));
            m_lblSource.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", m_rbManual, "Checked"));
            m_lblEquation.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", m_rbManual, "Checked"));
            m_numMultiplier.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", m_rbManual, "Checked"));
            m_lblMultiplier.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", m_rbManual, "Checked"));
            m_numDivRef.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", m_rbManual, "Checked"));
            m_lblDivRef.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", m_rbManual, "Checked"));
            m_lblLockTolerance.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", m_rbManual, "Checked"));
            m_numLockTolerance.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", m_rbManual, "Checked"));

            HookupEvents();
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Called from Dispose so the handlers on the child controls are removed before the form
        /// goes away.
        /// </summary>
        private void PerformDispose()
        {
            UnhookEvents();
        }

        #endregion

        #region Properties

        public CyFrequency DesiredFreq
        {
            get
            {
                double dFreq;
                // Text that does not parse as a double yields CyFrequency.UndefinedFreq, and that
                // value is passed straight to SolveAutomatic.
                return double.TryParse(m_txtDesiredFreq.Text, out dFreq) ? new CyFrequency(dFreq, CyParamRange.MHZ) : CyFrequency.UndefinedFreq;
            }
            private set
            {
                // Shows the value in MHz with at most one decimal, so 24.0 MHz shows as "24" and
                // 12.34 MHz as "12.3".
                m_txtDesiredFreq.Text = value.GetFrequencyIn(CyParamRange.MHZ).ToString("0.#");
            }
        }

        public bool Manual
        {
            get { return m_rbManual.Checked; }
            set { m_rbManual.Checked = value; }
        }

        public int Multiplier
        {
            get { return (int) m_numMultiplier.GetRoundedValue(); }
            set { m_numMultiplier.Value = value; }
        }

        public int DivReference
        {
            get { return (int) m_numDivRef.GetRoundedValue(); }
            set { m_numDivRef.Value = value; }
        }

        public bool UseDivOutput { get; set; }

        public int LockTolerance
        {
            get { return (int) m_numLockTolerance.GetRoundedValue(); }
            set { m_numLockTolerance.Value = value; }
        }

        public void Init(CyFrequency desiredFreq, bool manual, int multiplier, int divRef, bool useDivOutput, int lockTolerance)
        {
            // Detaching the handlers here keeps each property set below from starting its own
            // solve. The single Solve call at the end then works on the full set of values.
            UnhookEvents();
            DesiredFreq = desiredFreq;
            Manual = manual;
            Multiplier = multiplier;
            DivReference = divRef;
            UseDivOutput = useDivOutput;
            LockTolerance = lockTolerance;
            HookupEvents();

            Solve();
        }

        #endregion

        #region Methods

        private void Solve()
        {
            UnhookEvents();
            // Clears any earlier error icons, so only the result of this solve is shown.
            m_errorProvider.SetError(m_rbAuto, null);
            m_errorProvider.SetError(m_rbManual, null);

            CyFLLSolver.CyFLLSolvedData data;
            CyErr err = Manual
                ? CyFLLSolver.SolveManual(m_srcClkRange, Multiplier, DivReference, LockTolerance, m_legalRange, m_isWco, out data)
                : CyFLLSolver.SolveAutomatic(DesiredFreq, m_srcClkRange, m_legalRange, m_isWco, out data);
            // A null result means no usable configuration, and the controls keep what the user
            // typed. Otherwise the solver's multiplier, reference and tolerance overwrite the
            // inputs.
            if (data != null)
            {
                CyFrequency actualFreq = new CyFrequency(data.ActualFreqMHz, CyParamRange.MHZ);
                Multiplier = data.Mult;
                DivReference = data.DivRef;
                LockTolerance = data.LockTolerance;
                // In Manual mode the disabled frequency box is filled with the computed frequency,
                // so switching back to Automatic starts from that value.
                if (Manual) DesiredFreq = actualFreq;

                string percDisplay = CyPercentTextBoxHelper.GetPercentRangeDisplay(data.Accuracy, data.Accuracy, "0.#");
                m_lblActualFreq.Text = string.Format("Actual frequency: {0} {1}%", data.ActualFreqMHz.ToString("0.#"), percDisplay);
            }
            else
            {
                m_lblActualFreq.Text = "Actual frequency: ERROR";
            }
            // A failing result is still reported beside the active mode's radio button unless its
            // ErrorId is 10. This can happen even when data was returned.
            if (err.IsNotOk && err.ErrorId != 10)
            {
                m_errorProvider.SetError(Manual ? m_rbManual : m_rbAuto, err.Message);
            }
            HookupEvents();
        }

        private void HookupEvents()
        {
            // Only the Automatic button is watched, since the Manual button is in the same
            // container and checking one unchecks the other.
            m_rbAuto.CheckedChanged += ValueChanged;
            m_txtDesiredFreq.TextChanged += ValueChanged;
            m_numMultiplier.ValueChanged += ValueChanged;
            m_numDivRef.ValueChanged += ValueChanged;
            m_numLockTolerance.ValueChanged += ValueChanged;
        }

        private void UnhookEvents()
        {
            m_rbAuto.CheckedChanged -= ValueChanged;
            m_txtDesiredFreq.TextChanged -= ValueChanged;
            m_numMultiplier.ValueChanged -= ValueChanged;
            m_numDivRef.ValueChanged -= ValueChanged;
            m_numLockTolerance.ValueChanged -= ValueChanged;
        }

        private void ValueChanged(object sender, EventArgs e)
        {
            Solve();
        }

        #endregion
    }
}
