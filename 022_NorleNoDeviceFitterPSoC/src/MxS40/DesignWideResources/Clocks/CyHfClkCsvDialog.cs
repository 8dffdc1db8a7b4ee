/*
 * Edits the clock-supervision ("CSV") settings of one HF clock: which supervisor clock to use,
 * frequency range detection with tolerance, measurement time and fault action, and clock loss
 * detection with window and action. The constructor fills the combo boxes, ties each dependent
 * control's Enabled state to its checkbox, runs one validation pass and only then attaches the
 * change handlers. CsvConfig is the main entry point: its getter builds a config from the
 * pass-through properties, and its setter detaches the handlers, pushes every value into the
 * controls, reattaches them and validates once. ValueChanged does all validation, using
 * m_comboItems, the model and the HF clock to put error icons on the supervisor combo and the
 * range checkbox.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;


using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

using NorleNo.Device.FitLib.DesignWideResources.Clocks;

using NorleNo.Extensions.Common;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{   
    // ------------------------------------------------------------------------
    internal partial class CyHfClkCsvDialog : CyDialog
    {
        // --------------------------------------------------------------------
        public CyHfClkCsvDialog(CyMxS40ClockModel model, CyMxS40ClockInfoHFCLK hfclk) : base()
        {
            // This must run first, because every later line uses controls that InitializeComponent
            // creates.
            InitializeComponent();
            
            // Replaces the designer's "Accuracy" group caption; the format gives "Clk_HF
            // tolerance".
            m_FreqAccuracyControl.GroupBoxText = string.Format(
                 "{0} tolerance", "Clk_HF");

            // Both references are kept because ValueChanged later looks up the supervisor clock in
            // the model and reads this clock's period and display name.
            m_model = model;
            m_hfclk = hfclk;

            // Fill in supervisor options
            // Two reasons to not offer a supervisor: (1) it does not exist, (2) it is disabled
            // Only exception is if current csv has disabled supervisor
            Dictionary<CyComboItem<CyMxS40ClockCSV.HfClkSupervisor>, bool>
                comboItems = new Dictionary<CyComboItem<CyMxS40ClockCSV.HfClkSupervisor>, bool>();

            // Each supervisor key maps to a clock ID string, which is used below to ask the model
            // for that clock.
            foreach ( CyMxS40ClockCSV.HfClkSupervisor supervisorKey
                in CyMxS40ClockCSV.HFClkSupervisorIDMap.Keys)
            {
                string s = CyMxS40ClockCSV.HFClkSupervisorIDMap[supervisorKey];   

                ICyClockInfoQuery query = model.GetClockInfoQueryByID(s);
                // A supervisor counts as valid only if the model returns a query for its ID and
                // that clock is enabled; a null query means the clock is not present.
                bool fValid = (query != null) && (query.Enabled);
                // An invalid supervisor is still offered when it is the one stored in this clock's
                // current config, so the existing setting can be shown; its false flag makes
                // ValueChanged report it.
                if (fValid || (hfclk.CsvConfigProp.Supervisor == supervisorKey))
                    comboItems.Add(
                        new CyComboItem<CyMxS40ClockCSV.HfClkSupervisor>(
                            supervisorKey, CyMxS40ClockCSV.GetString(supervisorKey)),
                            fValid);
            }

            // The dictionary keys are the same item objects that go into the combo, which lets
            // ValueChanged look up the selected item's validity flag directly.
            m_comboItems = comboItems;


            m_cboSupervisor.Items.Clear();
            foreach ( CyComboItem<CyMxS40ClockCSV.HfClkSupervisor> cbi 
                in m_comboItems.Keys)
            {
                m_cboSupervisor.Items.Add(cbi);
            }
            

            // RangeFaultAction casts SelectedIndex to the enum, so the order of these items must
            // match the FaultAction values.
            m_cboFreqFaultAction.Items.Clear();
            m_cboFreqFaultAction.Items.AddRange(
                CyMxS40ClockCSV.ComboBoxItemsForFaultAction(false));

            // The LossWindow property also casts SelectedIndex, so this list's order must match
            // the LossWindow enum.
            m_cboLossWindow.Items.Clear();
            m_cboLossWindow.Items.AddRange(
                CyMxS40ClockCSV.ComboBoxItemsForLossWindow());

            m_cboLossFaultAction.Items.Clear();
            m_cboLossFaultAction.Items.AddRange(
                CyMxS40ClockCSV.ComboBoxItemsForFaultAction(false));


            // Hook up control lock-down
            m_FreqAccuracyControl.DataBindings.Add(
                new Binding("Enabled", m_chkEnableRangeDetection, "Checked"));

            // Each binding keeps a control's Enabled state equal to the range checkbox's Checked
            // state, so unchecking it greys out the tolerance, range label, measurement time and
            // fault action together.
            m_lblHFClkRange.DataBindings.Add(
                new Binding("Enabled", m_chkEnableRangeDetection, "Checked"));

            m_tbFreqMeasureTime.DataBindings.Add(
                new Binding("Enabled", m_chkEnableRangeDetection, "Checked"));

            m_cboFreqFaultAction.DataBindings.Add(
                new Binding("Enabled", m_chkEnableRangeDetection, "Checked"));

            m_lblFreqMeasureTime.DataBindings.Add(
                new Binding("Enabled", m_chkEnableRangeDetection, "Checked"));

            m_lblFaultAction.DataBindings.Add(
                new Binding("Enabled", m_chkEnableRangeDetection, "Checked"));

            // The loss window and loss action controls follow the loss detection checkbox in the
            // same way.
            m_cboLossWindow.DataBindings.Add(
                new Binding("Enabled", m_chkEnableLossDetection, "Checked"));

            m_cboLossFaultAction.DataBindings.Add(
                new Binding("Enabled", m_chkEnableLossDetection, "Checked"));

            m_lblLossWindow.DataBindings.Add(
                new Binding("Enabled", m_chkEnableLossDetection, "Checked"));

            m_lblLossAction.DataBindings.Add(
                new Binding("Enabled", m_chkEnableLossDetection, "Checked"));


            // Update text descriptions
            ValueChanged(null, null);

            // Handlers are attached last, after the initial validation; the CsvConfig setter
            // detaches and reattaches this same set.
            HookupEvents();
        }

        // --------------------------------------------------------------------
        private void PerformDispose()
        {
            // Disconnect;
            UnhookEvents();
        }

        // --------------------------------------------------------------------
        #region CSV setting property pass throughs
        public CyMxS40ClockCSV.HfClkSupervisor Supervisor
        {
            get
            {
                // Returns the enum value carried by the selected combo item.
                return (m_cboSupervisor.SelectedItem as
                    CyComboItem<CyMxS40ClockCSV.HfClkSupervisor>).Item;
            }
            set
            {
                // Searches the combo by enum value; if no item carries the value, the current
                // selection stays as it was.
                foreach ( CyComboItem<CyMxS40ClockCSV.HfClkSupervisor> v
                    in m_cboSupervisor.Items)
                {
                    if ( v.Item == value)
                    {
                        m_cboSupervisor.SelectedItem = v;
                        break;
                    }
                }
            }
        }

        // --------------------------------------------------------------------
        public bool RangeDetectionEnabled
        {
            get { return m_chkEnableRangeDetection.Checked; }
            set { m_chkEnableRangeDetection.Checked = value; }
        }

        // --------------------------------------------------------------------
        public double RangeMeasureTimeUs
        {
            get
            {
                double valueParsed;
                // The text is parsed with the current culture; unparsable text, including an empty
                // box, gives NaN, which ValueChanged reports as a parse error.
                if (double.TryParse(m_tbFreqMeasureTime.Text, out valueParsed))
                    return valueParsed;
                return double.NaN;
            }
            // Writes the value with the current culture, so it parses back through the getter.
            set { m_tbFreqMeasureTime.Text = value.ToString(); }
        }

        // --------------------------------------------------------------------
        public double RangePlusTolerancePercent
        {
            // The tolerance is always exchanged in percent; the unit the control displays is set
            // separately through RangeToleranceUnit.
            get { return m_FreqAccuracyControl.PlusAccuracyAsPercent; }
            set { m_FreqAccuracyControl.PlusAccuracyAsPercent = value; }
        }

        // --------------------------------------------------------------------
        public double RangeMinusTolerancePercent
        {
            get { return m_FreqAccuracyControl.MinusAccuracyAsPercent; }
            set { m_FreqAccuracyControl.MinusAccuracyAsPercent = value; }
        }

        // --------------------------------------------------------------------
        public CyUnit RangeToleranceUnit
        {
            get { return m_FreqAccuracyControl.AccuracyUnit; }
            set { m_FreqAccuracyControl.AccuracyUnit = value; }
        }

        // --------------------------------------------------------------------
        public CyMxS40ClockCSV.FaultAction RangeFaultAction
        {
            // The index converts straight to the enum, for example index 2 gives FaultAction value
            // 2.
            get { return (CyMxS40ClockCSV.FaultAction)m_cboFreqFaultAction.SelectedIndex; }
            set { m_cboFreqFaultAction.SelectedIndex = (int)value; }
        }

        // --------------------------------------------------------------------
        public bool LossDetectionEnabled
        {
            get { return m_chkEnableLossDetection.Checked; }
            set { m_chkEnableLossDetection.Checked = value; }
        }

        // --------------------------------------------------------------------
        public CyMxS40ClockCSV.LossWindow LossWindow
        {
            get { return (CyMxS40ClockCSV.LossWindow)m_cboLossWindow.SelectedIndex; }
            set { m_cboLossWindow.SelectedIndex = (int)value; }
        }

        // --------------------------------------------------------------------
        public CyMxS40ClockCSV.FaultAction LossAction
        {
            get { return (CyMxS40ClockCSV.FaultAction)m_cboLossFaultAction.SelectedIndex; }
            set { m_cboLossFaultAction.SelectedIndex = (int)value; }
        }
        #endregion

        // --------------------------------------------------------------------
        public CyMxS40ClockInfoHFCLK.CsvConfig CsvConfig
        {
            get
            {
                // A new config is built from the controls on every read; nothing is cached between
                // reads.
                return new CyMxS40ClockInfoHFCLK.CsvConfig()
                {
                    Supervisor = Supervisor,

                    RangeDetectionEnabled = RangeDetectionEnabled,
                    RangeMeasureTimeUs = RangeMeasureTimeUs,
                    RangePlusTolerancePercent = RangePlusTolerancePercent,
                    RangeMinusTolerancePercent = RangeMinusTolerancePercent,
                    RangeToleranceUnit = RangeToleranceUnit,
                    RangeFaultAction = RangeFaultAction,
                   
                    LossDetectionEnabled = LossDetectionEnabled,
                    LossWindow = LossWindow,
                    LossAction = LossAction
                };
            }
            set
            {
                // Without this, each assignment below could fire ValueChanged while only some
                // values were applied, for example with range detection turned on before the
                // tolerances are set.
                UnhookEvents();

                // Configure the UI controls based on CSV settings
                Supervisor = value.Supervisor;
                
                RangeDetectionEnabled = value.RangeDetectionEnabled;
                RangeMeasureTimeUs = value.RangeMeasureTimeUs;
                RangePlusTolerancePercent = value.RangePlusTolerancePercent;
                RangeMinusTolerancePercent = value.RangeMinusTolerancePercent;
                RangeToleranceUnit = value.RangeToleranceUnit;
                RangeFaultAction = value.RangeFaultAction;

                LossDetectionEnabled = value.LossDetectionEnabled;
                LossWindow = value.LossWindow;
                LossAction = value.LossAction;

                HookupEvents();

                // A single validation pass after all values are in refreshes the range label and
                // the error icons.
                ValueChanged(null, null);
            }
        }

        // --------------------------------------------------------------------
        private void HookupEvents()
        {
            // Only inputs that ValueChanged reads are hooked; the fault action and loss window
            // combos do not affect validation.
            m_cboSupervisor.SelectedIndexChanged += new
                EventHandler(ValueChanged);
            
            m_chkEnableRangeDetection.CheckedChanged += new
                EventHandler(ValueChanged);

            m_FreqAccuracyControl.AccuracyChanged += new
                EventHandler(ValueChanged);

            m_tbFreqMeasureTime.TextChanged += new
                EventHandler(ValueChanged);

            m_chkEnableLossDetection.CheckedChanged += new
                EventHandler(ValueChanged);
        }

        // --------------------------------------------------------------------
        private void UnhookEvents()
        {
            // Removing with a new delegate works because delegates compare equal when they have
            // the same target and method.
            m_cboSupervisor.SelectedIndexChanged -= new
                EventHandler(ValueChanged);

            m_chkEnableRangeDetection.CheckedChanged -= new
                EventHandler(ValueChanged);

            m_FreqAccuracyControl.AccuracyChanged -= new
                EventHandler(ValueChanged);

            m_tbFreqMeasureTime.TextChanged -= new
                EventHandler(ValueChanged);

            m_chkEnableLossDetection.CheckedChanged -= new
                EventHandler(ValueChanged);
        }

        // --------------------------------------------------------------------
        private void ValueChanged(object sender, EventArgs e)
        {
            // An empty string passed to SetError clears the icon, so errors not set below are
            // cleared from earlier passes.
            string errStringSupervisor = string.Empty;
            string errStringRangeTime = string.Empty;

            // If both detections are off, nothing is checked and both errors are cleared.
            if ((RangeDetectionEnabled) || (LossDetectionEnabled))
            {
                // The selected item object is the dictionary key, so its flag shows whether the
                // chosen supervisor was present and enabled when the dialog was built.
                if (false == m_comboItems[((CyComboItem<CyMxS40ClockCSV.HfClkSupervisor>)m_cboSupervisor.SelectedItem)])
                {
                    errStringSupervisor = string.Format(
                        cyp3fit.DWR_Error_ClkSupervisorNotValid,
                        CyMxS40ClockCSV.GetString(Supervisor),
                        m_hfclk.DisplayName);
                }

                // The range label is only rewritten while range detection is on; otherwise it
                // keeps its last text.
                if (RangeDetectionEnabled)
                {
                    // The valid range comes from this clock's actual period widened by the minus
                    // and plus tolerance percentages.
                    CyClkRange clkRange = new CyClkRange(
                        m_hfclk.ActualPeriod,
                        RangeMinusTolerancePercent,
                        RangePlusTolerancePercent);

                    m_lblHFClkRange.Text = string.Format(
                        "(Valid range: {0})",
                        clkRange.ToStringRangeOnly());

                    // The measurement time is only checked against a valid supervisor, because
                    // solving needs that supervisor's frequency.
                    if (string.IsNullOrEmpty(errStringSupervisor))
                    {
                        if (double.IsNaN(RangeMeasureTimeUs))
                        {
                            errStringRangeTime =
                                "Unable to parse measurement time. Enter a legal number.";
                        }
                        else
                        {
                            CyErr err;
                            CyFreqCsvSolver.SolvedData solvedData;

                            // The supervisor's period is converted to a frequency for the solver.
                            ICyClockInfoQuery supervisorQuery = m_model.GetClockInfoQueryByID(
                                CyMxS40ClockCSV.HFClkSupervisorIDMap[Supervisor]);

                            // Only the error result is used; the solved data is discarded.
                            err = CyFreqCsvSolver.Solve(
                                CyFrequency.PeriodToFreq(supervisorQuery.ActualPeriod),
                                RangeMeasureTimeUs,
                                clkRange,
                                out solvedData);

                            if (err.IsNotOk)
                                errStringRangeTime = err.Message;
                        }
                    }
                } // End if (RangeDetectionEnabled)
            } // End if ((RangeDetectionEnabled) || (LossDetectionEnabled))

            // The supervisor error goes on the combo and the range or time error on the range
            // checkbox, so both can be shown at once.
            m_errorProvider.SetError(
                m_cboSupervisor, errStringSupervisor);

            m_errorProvider.SetError(
                m_chkEnableRangeDetection, errStringRangeTime);
        }
        
        // --------------------------------------------------------------------
        private CyMxS40ClockModel m_model;
        /// <summary>
        /// Holds every offered supervisor item with its validity flag, filled once in the
        /// constructor and read by ValueChanged.
        /// </summary>
        private Dictionary<CyComboItem<CyMxS40ClockCSV.HfClkSupervisor>, bool> m_comboItems;
        /// <summary>
        /// The clock being configured, read for its period and display name during validation.
        /// </summary>
        private CyMxS40ClockInfoHFCLK m_hfclk;


        // --------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on explicit disposal, before the designer components are
            // disposed.
            if (disposing)
            {
                this.PerformDispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
