/*
 * Shows and edits the central-role scan settings held in GapConfig.ScanConfig, saving each
 * accepted change through m_parameters.SaveGapConfig. The constructor builds the controls, then
 * wires the six numerics and fills the combo boxes. UpdateUI later copies the stored values into
 * the controls and ends with UpdateEnableState. Every handler that writes the configuration first
 * returns unless m_parameters.GlobalEditMode is set, so values that UpdateUI pushes in are not
 * written back while that flag is off. A stored timeout of 0 means the timeout is off and is shown
 * as an unchecked box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BLE_v3_64.Profiles;

namespace BLE_v3_64.Controls
{
    /************************   Central GAP editor Form   ************************/

    public partial class CyCentralEditor : CyGapEditorBase
    {
        /// <summary>
        /// Caption text for this editor page, fixed whatever the configuration holds.
        /// </summary>
        public override string Title
        {
            get 
            {
                return "Scan settings";
            }
        }

        #region Variables

        /// <summary>
        /// Holds the six scan numerics in a fixed order; InitNumerics wires them and ValidateAll
        /// walks them.
        /// </summary>
        private readonly List<NumericUpDown> m_connNumericControls = new List<NumericUpDown>();

        /// <summary>
        /// Enum-to-display-text maps behind the three combo boxes, rebuilt from resource strings
        /// during initialization.
        /// </summary>
        Dictionary<CyEDiscoveryMode, string> m_cbDiscoveryModeDictionary =
            new Dictionary<CyEDiscoveryMode, string>();

        private Dictionary<CyEScanningState, string> m_cbScanningStateDictionary =
            new Dictionary<CyEScanningState, string>();

        private Dictionary<CyEScanFilterPolicy, string> m_cbScanFilterPolicyDictionary =
            new Dictionary<CyEScanFilterPolicy, string>();

        #endregion

        #region Init

        public CyCentralEditor(CyParameters parameters, ErrorProvider errorProvider) : base(parameters, errorProvider)
        {
            // The controls must exist before InitNumerics and InitComboBoxes touch them, so the
            // designer setup runs first.
            InitializeComponent();
            InitNumerics();
            InitComboBoxes();
        }

        private void InitNumerics()
        {
            m_connNumericControls.Add(m_numScanFastInterval);
            m_connNumericControls.Add(m_numScanReducedInterval);
            m_connNumericControls.Add(m_numScanFastWindow);
            m_connNumericControls.Add(m_numScanReducedWindow);
            m_connNumericControls.Add(m_numScanFastTimeout);
            m_connNumericControls.Add(m_numScanReducedTimeout);

            for (var i = 0; i < m_connNumericControls.Count; i++)
            {
                // Every numeric edit triggers a full revalidation and, in edit mode, a save
                // through numConnection_TextChanged.
                m_connNumericControls[i].TextChanged += numConnection_TextChanged;
                // Replaces the designer increment: 0.625 for intervals and windows, 1 for both
                // timeouts.
                m_connNumericControls[i].Increment = (decimal)GetNumericIncrement(m_connNumericControls[i]);
                // Timeouts are tagged with the seconds unit and the intervals and windows with the
                // milliseconds unit.
                m_connNumericControls[i].Tag =
                    (m_connNumericControls[i] == m_numScanFastTimeout || m_connNumericControls[i] == m_numScanReducedTimeout) ?
                    ResourceGen.UnitTimesec : ResourceGen.UnitTimems;
            }

            // Intervals and windows get bounds 2.5 to 10240, and timeouts get 1 to 65535.
            CyUtils.SetNumericMinMax(m_numScanFastInterval, 2.5, 10240);
            CyUtils.SetNumericMinMax(m_numScanReducedInterval, 2.5, 10240);
            CyUtils.SetNumericMinMax(m_numScanFastWindow, 2.5, 10240);
            CyUtils.SetNumericMinMax(m_numScanReducedWindow, 2.5, 10240);
            CyUtils.SetNumericMinMax(m_numScanFastTimeout, 1, 65535);
            CyUtils.SetNumericMinMax(m_numScanReducedTimeout, 1, 65535);
        }

        private void InitComboBoxes()
        {
            InitDiscoveryProcedureComboBox();

            m_cbScanningState.DataSource = null;
            m_cbScanningStateDictionary = CyUtils.GetEnumDictionary<CyEScanningState>(
                ResourceGen.EnumScanningState);

            CyUtils.FillComboFromDictionary(m_cbScanningState, m_cbScanningStateDictionary);

            m_cbScanFilterPolicy.DataSource = null;
            m_cbScanFilterPolicyDictionary = CyUtils.GetEnumDictionary<CyEScanFilterPolicy>(
                ResourceGen.EnumScanFilterPolicy);

            CyUtils.FillComboFromDictionary(m_cbScanFilterPolicy, m_cbScanFilterPolicyDictionary);
        }

        private void InitDiscoveryProcedureComboBox()
        {
            var isGapRoleObserver = m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.OBSERVER;
            // Read before the combo is rebuilt, so the value restored below is the one stored
            // beforehand.
            var tempDiscoveryMode = GapConfig.ScanConfig.ScanDiscoveryMode;

            m_cbScanDiscoveryProcedure.DataSource = null;
            m_cbDiscoveryModeDictionary = CyUtils.GetEnumDictionary<CyEDiscoveryMode>(
                ResourceGen.EnumDiscoveryProcedure);

            // NON_DISCOVERABLE is offered only to the observer role; every other role loses that
            // entry.
            if (!isGapRoleObserver)
            {
                m_cbDiscoveryModeDictionary.Remove(CyEDiscoveryMode.NON_DISCOVERABLE);
            }

            CyUtils.FillComboFromDictionary(m_cbScanDiscoveryProcedure, m_cbDiscoveryModeDictionary);

            // An observer is always forced to NON_DISCOVERABLE, and UpdateEnableState then
            // disables the combo; other roles get the stored mode back.
            m_cbScanDiscoveryProcedure.SelectedValue = isGapRoleObserver ? 
                CyEDiscoveryMode.NON_DISCOVERABLE : tempDiscoveryMode;
        }

        #endregion

        public override void UpdateUI()
        {
            CyUtils.SetNudValue(m_numScanFastWindow, GapConfig.ScanConfig.ScanFastWindow);
            CyUtils.SetNudValue(m_numScanFastInterval, GapConfig.ScanConfig.ScanFastInterval);
            CyUtils.SetNudValue(m_numScanReducedWindow, GapConfig.ScanConfig.ScanReducedWindow);
            CyUtils.SetNudValue(m_numScanReducedInterval, GapConfig.ScanConfig.ScanReducedInterval);

            m_chbScanReducedEnabled.Checked = GapConfig.ScanConfig.EnableReducedScan;

            // A stored fast timeout of 0 unchecks the box and shows 30 in the disabled numeric as
            // a starting value for when it is checked again.
            if (ScanConfig.ScanFastTimeout == 0)
            {
                m_chbScanFastTimeout.Checked = false;
                CyUtils.SetNudValue(m_numScanFastTimeout, 30);
            }
            else
            {
                m_chbScanFastTimeout.Checked = true;
                CyUtils.SetNudValue(m_numScanFastTimeout, ScanConfig.ScanFastTimeout);
            }

            // The reduced timeout follows the same rule, with a starting value of 150.
            if (ScanConfig.ScanReducedTimeout == 0)
            {
                m_chbScanReducedTimeout.Checked = false;
                CyUtils.SetNudValue(m_numScanReducedTimeout, 150);
            }
            else
            {
                m_chbScanReducedTimeout.Checked = true;
                CyUtils.SetNudValue(m_numScanReducedTimeout, ScanConfig.ScanReducedTimeout);
            }

            // The discovery combo is rebuilt instead of just reselected, because the GAP role
            // decides which entries it holds.
            InitDiscoveryProcedureComboBox();
            m_cbScanningState.SelectedValue = GapConfig.ScanConfig.ScanningState;
            m_cbScanFilterPolicy.SelectedValue = GapConfig.ScanConfig.ScanFilterPolicy;

            m_chbDuplicateFiltering.Checked = GapConfig.ScanConfig.DuplicateFiltering;

            // Runs last so that enable states reflect the checkbox values set above.
            UpdateEnableState();
        }

        private void UpdateEnableState()
        {
            var scanProcedureObserver = m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.OBSERVER;

            m_cbScanDiscoveryProcedure.Enabled = !scanProcedureObserver;
            m_lblDiscoveryProcedure.Enabled = !scanProcedureObserver;

            // Reduced scanning can only be switched on while the fast timeout is enabled. For
            // example, with the fast timeout unchecked, the reduced checkbox and its panel are
            // both disabled, whatever EnableReducedScan holds.
            m_chbScanReducedEnabled.Enabled = m_chbScanFastTimeout.Checked;
            m_pnlReducedInterval.Enabled = ScanConfig.EnableReducedScan && m_chbScanFastTimeout.Checked;

            m_numScanFastTimeout.Enabled = m_chbScanFastTimeout.Checked;
            m_numScanReducedTimeout.Enabled = m_chbScanReducedTimeout.Checked;
        }

        public void OnGapRoleChanged()
        {
            // The refresh is skipped unless the profile is in the central role.
            if (!m_parameters.BleConfiguration.Profile.IsGapRoleCentral()) return;

            InitDiscoveryProcedureComboBox();

            UpdateEnableState();
        }

        public override void ResetDefaults()
        {
            // Only the configuration is reset here; the controls change when UpdateUI next runs.
            GapConfig.ScanConfig.InitScanParameters();
        }

        #region Validation

        private void ValidateAll()
        {
            for (var i = 0; i < m_connNumericControls.Count; i++)
            {
                var num = m_connNumericControls[i];
                if (num == m_numScanFastTimeout || num == m_numScanReducedTimeout)
                {
                    // Timeouts are checked against 0x7FFF (32767) rather than the control maximum
                    // of 65535, so a value such as 40000 can be entered but is flagged.
                    CyUtils.ValidateNumeric(num, num.Minimum, (decimal)0x7FFF, m_errorProvider);
                }
                else
                {
                    CyUtils.ValidateNumeric(num, num.Minimum, num.Maximum, m_errorProvider);
                }
            }

            CyUtils.ValidateNumeric(m_numScanFastTimeout, m_numScanFastTimeout.Minimum,
                (decimal)0x7FFF, m_errorProvider);

            CyUtils.ValidateNumeric(m_numScanReducedTimeout, m_numScanReducedTimeout.Minimum,
                (decimal)0x7FFF, m_errorProvider);

            // The pair checks run after the per-field checks because they look at the errors those
            // checks leave.
            ValidateIntervalWindowNumericPair(m_numScanFastInterval, m_numScanFastWindow);
            ValidateIntervalWindowNumericPair(m_numScanReducedInterval, m_numScanReducedWindow);
            ValidateTimeoutVsInterval(m_numScanFastTimeout, m_numScanFastInterval);
            ValidateTimeoutVsInterval(m_numScanReducedTimeout, m_numScanReducedInterval);
        }

        private void ValidateIntervalWindowNumericPair(NumericUpDown numInterval,
            NumericUpDown numWindow)
        {
            var valid = true;
            // If either field already carries an error, the window-against-interval comparison is
            // skipped so that the first error is not overwritten.
            if (!string.IsNullOrEmpty(m_errorProvider.GetError(numInterval)) ||
                    !string.IsNullOrEmpty(m_errorProvider.GetError(numWindow)))
                valid = false;

            double windValue;
            double intervalValue;
            // The 0.00001 tolerance absorbs rounding in the parsed text. With an interval of 10, a
            // window of 10 passes and a window of 10.625 sets the error on the window field.
            if (valid && (double.TryParse(numWindow.Text, out windValue)) && (Double.TryParse(numInterval.Text, out intervalValue)) &&
                (windValue > intervalValue + 0.00001))
            {
                CyUtils.SetError(m_errorProvider, numWindow, ResourceGen.ErrorScanWindowVsInterval, false);
            }
        }
        #endregion

        #region Control Events

        private double GetNumericIncrement(NumericUpDown num)
        {
            var increment = 1.0;
            if (num == m_numScanFastInterval || num == m_numScanReducedInterval ||
                    num == m_numScanFastWindow || num == m_numScanReducedWindow)
            {
                // 0.625 matches the step to which RoundNumericValue snaps interval and window
                // values.
                increment = 0.625;
            }
            return increment;
        }

        private void m_numConnection_ValueChanged(object sender, EventArgs e)
        {
            var numControl = (NumericUpDown)sender;
            var increment = GetNumericIncrement(numControl);

            // Round up the value here based on the increment.
            if (Math.Abs(increment - 1.0) > 0.00001)
            {
                RoundNumericValue(numControl, increment);
                CyUtils.SetNumericDecimalPlaces(numControl);
            }
        }

        private void numConnection_TextChanged(object sender, EventArgs e)
        {
            // Validation runs before the edit-mode check, so error marks appear even when nothing
            // is saved.
            ValidateAll();
            if (!m_parameters.GlobalEditMode)
                return;

            var control = (NumericUpDown)sender;

            var text = control.Text;
            double value;
            var isValid = double.TryParse(text, out value);
            // The text must parse and lie within the control's own Minimum and Maximum; otherwise
            // the configuration is left unchanged.
            isValid = isValid && CyUtils.ValidateDoubleString(text, (double)control.Minimum, (double)control.Maximum);

            // Save new value to BLE component configuration parameter.
            if (isValid)
            {
                if (sender == m_numScanFastWindow)
                {
                    GapConfig.ScanConfig.ScanFastWindow = value;
                }
                else if (sender == m_numScanFastInterval)
                {
                    GapConfig.ScanConfig.ScanFastInterval = value;
                }
                else if (sender == m_numScanReducedWindow)
                {
                    GapConfig.ScanConfig.ScanReducedWindow = value;
                }
                else if (sender == m_numScanReducedInterval)
                {
                    GapConfig.ScanConfig.ScanReducedInterval = value;
                }
                else if (sender == m_numScanFastTimeout)
                {
                    // Timeouts are stored as whole numbers, so 30.4 is saved as 30.
                    GapConfig.ScanConfig.ScanFastTimeout = (UInt16)Math.Round(value);
                }
                else if (sender == m_numScanReducedTimeout)
                {
                    GapConfig.ScanConfig.ScanReducedTimeout = (UInt16)Math.Round(value);
                }
                m_parameters.SaveGapConfig();
            }
        }

        private void m_chbScanReducedParams_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_parameters.GlobalEditMode)
                return;

            // This handler also runs when m_chbScanTimeout_CheckedChanged clears the checkbox, so
            // turning the fast timeout on or off resets EnableReducedScan.
            ScanConfig.EnableReducedScan = m_chbScanReducedEnabled.Checked;

            m_parameters.SaveGapConfig();

            UpdateEnableState();
        }

        private void m_cb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (!m_parameters.GlobalEditMode)
                return;

            var cb = sender as ComboBox;
            // A null selection, which can occur while a combo is being rebuilt, writes nothing,
            // but the configuration is still saved below.
            if (cb.SelectedValue != null)
            {
                if (cb == m_cbScanDiscoveryProcedure)
                {
                    GapConfig.ScanConfig.ScanDiscoveryMode = CyUtils.GetComboValue<CyEDiscoveryMode>(m_cbScanDiscoveryProcedure);
                }
                else if (cb == m_cbScanningState)
                {
                    GapConfig.ScanConfig.ScanningState = CyUtils.GetComboValue<CyEScanningState>(m_cbScanningState);
                }
                else if (cb == m_cbScanFilterPolicy)
                {
                    GapConfig.ScanConfig.ScanFilterPolicy = CyUtils.GetComboValue<CyEScanFilterPolicy>(m_cbScanFilterPolicy);
                }
            }

            m_parameters.SaveGapConfig();
        }

        private void m_chbDuplicateFiltering_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_parameters.GlobalEditMode)
                return;

            GapConfig.ScanConfig.DuplicateFiltering = m_chbDuplicateFiltering.Checked;
            m_parameters.SaveGapConfig();
        }

        #endregion
        private void m_pnlReducedInterval_EnabledChanged(object sender, EventArgs e)
        {
            // Showing or hiding the reduced parameters can change which fields need checking, so
            // everything is revalidated.
            ValidateAll();
        }

        private void m_chbScanTimeout_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_parameters.GlobalEditMode)
                return;

            var chb = sender as CheckBox;

            if (sender == m_chbScanFastTimeout)
            {
                // Unchecking stores 0 as the disabled marker; checking stores the current numeric
                // value, cast to ushort.
                ScanConfig.ScanFastTimeout = chb.Checked ? (ushort)m_numScanFastTimeout.Value : (ushort)0;
                // Changing the fast timeout always clears reduced scanning, whether the box was
                // checked or unchecked.
                m_chbScanReducedEnabled.Checked = false;
            }
            else if (sender == m_chbScanReducedTimeout)
            {
                ScanConfig.ScanReducedTimeout = chb.Checked ? (ushort)m_numScanReducedTimeout.Value : (ushort)0;
            }

            // Enable states are refreshed before validating, so that disabled controls are in
            // their final state when the checks run.
            UpdateEnableState();
            ValidateAll();
            m_parameters.SaveGapConfig();
        }
        #region Disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handlers are detached first, so that disposing the data sources cannot raise
                // SelectedValueChanged and write to the configuration.
                m_cbScanDiscoveryProcedure.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbScanningState.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbScanFilterPolicy.SelectedValueChanged -= m_cb_SelectedValueChanged;

                CyUtils.DisposeComboBoxDataSource(m_cbScanDiscoveryProcedure);
                CyUtils.DisposeComboBoxDataSource(m_cbScanningState);
                CyUtils.DisposeComboBoxDataSource(m_cbScanFilterPolicy);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
