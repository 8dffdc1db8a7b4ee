/*
 * A Windows Forms editor that shows and edits the scan settings of a central or observer GAP
 * configuration. ChangeConfig takes the configuration from Tag, and UpdateUI copies its values
 * into the controls with m_initialization set, so the handlers those changes trigger neither write
 * back nor save. Once loading is done, each user edit is written into ScanConfig and saved through
 * m_parameters.SaveGapConfig, but only in global edit mode. Every numeric text change also runs
 * ValidateAll, which first range-checks each field and then the cross-field rules.
 * UpdateEnableState keeps the enabled state of dependent controls in line with the checkboxes and
 * the role.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BLE_PDL_v2_10.Profiles;

namespace BLE_PDL_v2_10.Controls
{
    /// <summary>
    /// Represents control used to edit Central configuration
    /// </summary>
    public class CyCentralEditor : CyGapEditorBase
    {
        #region Scanning fields
        /// <summary>
        /// Scan configuration property
        /// </summary>
        CyScanConfiguration ScanConfig
        {
            // Reads through m_centralConfig on every access, so once ChangeConfig replaces the
            // configuration, all handlers write into the new one.
            get { return m_centralConfig.ScanConfig; }
        }
        #endregion

        /// <summary>
        /// Used to store the NumericUpDown controls of the scan parameters
        /// </summary>
        readonly List<NumericUpDown> m_connNumericControls = new List<NumericUpDown>();

        #region Dictionaries
        /// <summary>
        /// Dictionary with Discovery Modes and their respective string descriptions for Combo Boxes
        /// </summary>
        Dictionary<CyEDiscoveryMode, String> m_cbDiscoveryModeDictionary = new Dictionary<CyEDiscoveryMode, string>();

        /// <summary>
        /// Dictionary with Scanning States and their respective string descriptions for Combo Boxes
        /// </summary>
        Dictionary<CyEScanningState, String> m_cbScanningStateDictionary = new Dictionary<CyEScanningState, string>();

        /// <summary>
        /// Dictionary with Scan Filter Policies and their respective string descriptions for Combo Boxes
        /// </summary>
        Dictionary<CyEScanFilterPolicy, String> m_cbScanFilterPolicyDictionary = new Dictionary<CyEScanFilterPolicy, string>();
        #endregion

        /// <summary>
        /// The Central configuration
        /// </summary>
        CyCentralConfiguration m_centralConfig = new CyCentralConfiguration(CyEGapRole.CENTRAL, 0);

        /// <summary>
        /// Indicates GAP Role
        /// </summary>
        CyEGapRole GapRole { get { return m_centralConfig.GapRole; } }

        /// <summary>
        /// Title of the editor
        /// </summary>
        public override string Title
        {
            get { return "Scan settings"; }
        }

        /// <summary>
        /// Main constructor for the Central editor
        /// </summary>
        /// <param name="parameters">Galdenia parameters needed for Central editor</param>
        /// <param name="errorProvider">Error provider to provide visual notification based on input data evaluation</param>
        public CyCentralEditor(CyParameters parameters, ErrorProvider errorProvider) : base(parameters, errorProvider)
        {
            // InitializeComponent must run first because it creates the controls that the next two
            // calls fill. The discovery combo is filled later, in UpdateUI, because its items
            // depend on the GAP role.
            InitializeComponent();
            InitNumerics();
            InitComboBoxes();
        }

        #region Initialization
        /// <summary>
        /// Initializes all of NumericUpDown controls
        /// </summary>
        private void InitNumerics()
        {
            // Add Connection Numerics
            m_connNumericControls.Add(m_numScanFastInterval);
            // This list drives the handler wiring and increments here and the range checks in
            // ValidateAll, so a new scan numeric must be added here to take part.
            m_connNumericControls.Add(m_numScanReducedInterval);
            m_connNumericControls.Add(m_numScanFastWindow);
            m_connNumericControls.Add(m_numScanReducedWindow);
            m_connNumericControls.Add(m_numScanFastTimeout);
            m_connNumericControls.Add(m_numScanReducedTimeout);

            // Init Connection numerics
            for (int i = 0; i < m_connNumericControls.Count; i++)
            {
                // TextChanged fires on every keystroke, so validation and saving follow typed text
                // before the control commits its Value.
                m_connNumericControls[i].TextChanged += numConnection_TextChanged;
                m_connNumericControls[i].Increment = (decimal)GetNumericIncrement(m_connNumericControls[i]);
                // The Tag holds a unit string: seconds for the two timeouts and milliseconds for
                // the interval and window fields.
                m_connNumericControls[i].Tag = m_connNumericControls[i] == m_numScanFastTimeout || m_connNumericControls[i] == m_numScanReducedTimeout
                                                   ? ResourceGen.UnitTimesec : ResourceGen.UnitTimems;
            }

            // Initialize min/max values
            CyUtils.SetNumericMinMax(m_numScanFastInterval, 2.5, 10240);
            // The interval and window ranges are whole steps of 0.625: 2.5 is 4 steps and 10240 is
            // 16384 steps.
            CyUtils.SetNumericMinMax(m_numScanReducedInterval, 2.5, 10240);
            CyUtils.SetNumericMinMax(m_numScanFastWindow, 2.5, 10240);
            CyUtils.SetNumericMinMax(m_numScanReducedWindow, 2.5, 10240);
            // The 1 to 65535 range matches the (ushort) casts applied when timeouts are stored.
            CyUtils.SetNumericMinMax(m_numScanFastTimeout, 1, 65535);
            CyUtils.SetNumericMinMax(m_numScanReducedTimeout, 1, 65535);
        }

        /// <summary>
        /// Initializes all of ComboBoxes
        /// </summary>
        void InitComboBoxes()
        {
            // The DataSource is cleared before it is rebound so the combo can take the new
            // dictionary.
            m_cbScanningState.DataSource = null;
            m_cbScanningStateDictionary = CyUtils.GetEnumDictionary<CyEScanningState>(ResourceGen.EnumScanningState);
            CyUtils.FillComboFromDictionary<CyEScanningState>(m_cbScanningState, m_cbScanningStateDictionary);

            m_cbScanFilterPolicy.DataSource = null;
            m_cbScanFilterPolicyDictionary = CyUtils.GetEnumDictionary<CyEScanFilterPolicy>(ResourceGen.EnumScanFilterPolicy);
            CyUtils.FillComboFromDictionary<CyEScanFilterPolicy>(m_cbScanFilterPolicy, m_cbScanFilterPolicyDictionary);
        }

        /// <summary>
        /// Initializes Discovery Procedure Combo Box
        /// </summary>
        void InitDiscoveryProcedureComboBox()
        {
            // Only a pure observer role is treated specially here and in UpdateEnableState.
            bool isOnlyObserver = GapRole == CyEGapRole.OBSERVER;
            // The mode is read before the combo is rebuilt, so the value restored afterwards is
            // the one from the configuration.
            CyEDiscoveryMode savedMode = ScanConfig.ScanDiscoveryMode;
            
            // Prepare ComboBox
            m_cbScanDiscoveryProcedure.DataSource = null;
            m_cbDiscoveryModeDictionary = CyUtils.GetEnumDictionary<CyEDiscoveryMode>(ResourceGen.EnumDiscoveryProcedure);
            if (!isOnlyObserver)
            {
                // NON_DISCOVERABLE is offered only to an observer, so a central cannot choose it.
                m_cbDiscoveryModeDictionary.Remove(CyEDiscoveryMode.NON_DISCOVERABLE);
            }
            CyUtils.FillComboFromDictionary<CyEDiscoveryMode>(m_cbScanDiscoveryProcedure, m_cbDiscoveryModeDictionary);
            // An observer is always shown NON_DISCOVERABLE whatever was stored. UpdateEnableState
            // also disables the combo for that role.
            m_cbScanDiscoveryProcedure.SelectedValue = isOnlyObserver ? CyEDiscoveryMode.NON_DISCOVERABLE : savedMode;
        }
        #endregion

        #region Updating UI, Initialization
        /// <summary>
        /// Updates UI accodring to data saved in current Central configuration
        /// </summary>
        public override void UpdateUI()
        {
            // While this flag is true, every handler skips writing and saving, so loading values
            // into the controls does not change or save the configuration.
            m_initialization = true;

            // Update Scan
            CyUtils.SetNudValue(m_numScanFastWindow, ScanConfig.ScanFastWindow);
            CyUtils.SetNudValue(m_numScanFastInterval, ScanConfig.ScanFastInterval);
            CyUtils.SetNudValue(m_numScanReducedWindow, ScanConfig.ScanReducedWindow);
            CyUtils.SetNudValue(m_numScanReducedInterval, ScanConfig.ScanReducedInterval);
            m_chbScanReducedEnabled.Checked = ScanConfig.EnableReducedScan;

            // A stored timeout of 0 means the timeout is off. The box is unchecked and shows 30 so
            // that checking it later starts from a usable value. For example, a stored 60 instead
            // gives a checked box showing 60.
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

            // The same rule applies to the reduced timeout, with 150 as the value shown when it is
            // off.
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

            // The discovery combo is rebuilt on every refresh because its item list depends on the
            // current role.
            InitDiscoveryProcedureComboBox();
            m_cbScanningState.SelectedValue = ScanConfig.ScanningState;
            m_cbScanFilterPolicy.SelectedValue = ScanConfig.ScanFilterPolicy;
            m_chbDuplicateFiltering.Checked = ScanConfig.DuplicateFiltering;

            // UpdateEnableState runs after the checkboxes are set because it reads their Checked
            // states.
            UpdateEnableState();
            m_initialization = false;
        }

        /// <summary>
        /// Changes current Central configuration
        /// </summary>
        public override void ChangeConfig()
        {
            // If Tag is not a central configuration, a fresh CENTRAL one is used so that
            // ScanConfig and GapRole never dereference null.
            m_centralConfig = Tag as CyCentralConfiguration ?? new CyCentralConfiguration(CyEGapRole.CENTRAL, 0);
            UpdateUI();
        }

        /// <summary>
        /// Updates state of controls
        /// </summary>
        private void UpdateEnableState()
        {
            bool isOnlyObserver = GapRole == CyEGapRole.OBSERVER;

            m_cbScanDiscoveryProcedure.Enabled = !isOnlyObserver;
            // Reduced scanning can only be switched while the fast timeout is on.
            m_chbScanReducedEnabled.Enabled = m_chbScanFastTimeout.Checked;
            // The reduced panel follows the stored EnableReducedScan value, not the checkbox, and
            // also requires the fast timeout to be on.
            m_pnlReducedInterval.Enabled = ScanConfig.EnableReducedScan && m_chbScanFastTimeout.Checked;
            m_numScanFastTimeout.Enabled = m_chbScanFastTimeout.Checked;
            m_numScanReducedTimeout.Enabled = m_chbScanReducedTimeout.Checked;
        }

        /// <summary>
        /// Restores current Central configuration to default
        /// </summary>
        public override void ResetDefaults()
        {
            // This resets only the model. The controls show the new values only after UpdateUI
            // runs.
            ScanConfig.InitScanParameters(GapRole);
        }
        #endregion

        #region Validating
        /// <summary>
        /// Validates UI data checking boarders and H/W restrictions
        /// </summary>
        private void ValidateAll()
        {
            for (int i = 0; i < m_connNumericControls.Count; i++)
            {
                NumericUpDown control = m_connNumericControls[i];
                // Each field's range check runs first, so the pair checks below can tell whether a
                // field already has an error.
                CyUtils.ValidateNumeric(control, control.Minimum, control.Maximum, m_errorProvider);
            }

            // The window rule is applied to each pair: fast window against fast interval, and
            // reduced window against reduced interval.
            ValidateIntervalWindowNumericPair(m_numScanFastInterval, m_numScanFastWindow);
            ValidateIntervalWindowNumericPair(m_numScanReducedInterval, m_numScanReducedWindow);
            // Each timeout is checked against the interval of its own phase.
            ValidateTimeoutVsInterval(m_numScanFastTimeout, m_numScanFastInterval);
            ValidateTimeoutVsInterval(m_numScanReducedTimeout, m_numScanReducedInterval);
        }

        /// <summary>
        /// Interval - Window pair validation
        /// </summary>
        /// <param name="numInterval">numInterval</param>
        /// <param name="numWindow">numWindow</param>
        private void ValidateIntervalWindowNumericPair(NumericUpDown numInterval, NumericUpDown numWindow)
        {
            // The pair is compared only when neither control already has an error, so an existing
            // range message is not replaced.
            if (string.IsNullOrEmpty(m_errorProvider.GetError(numInterval)) && string.IsNullOrEmpty(m_errorProvider.GetError(numWindow)))
            {
                double valWin, valInterv;
                bool bWin, bInterval, all;

                // The displayed Text is parsed, not Value, so the check sees what the user typed
                // even before it is committed.
                bWin = double.TryParse(numWindow.Text, out valWin);

                bInterval = double.TryParse(numInterval.Text, out valInterv);
           
                all  = bWin;
                all &= bInterval;

                // The 1e-5 tolerance lets equal values pass despite floating-point noise. A window
                // of 10 with an interval of 10 passes, while a window of 30 with an interval of 20
                // gets the error.
                if(all && valWin > valInterv + 1e-5)
                {
                    CyUtils.SetError(m_errorProvider, numWindow, ResourceGen.ErrorScanWindowVsInterval, false);
                }
            }
        }
        #endregion
        #region Utils
        /// <summary>
        /// Returns increment according to specified NumericUpDown control
        /// </summary>
        /// <param name="num">NumericUpDown control</param>
        /// <returns>Correct increment</returns>
        private double GetNumericIncrement(NumericUpDown num)
        {
            double increment = 1.0;
            // Interval and window fields move in steps of 0.625, and every other field moves in
            // steps of 1.
            if (num == m_numScanFastInterval || num == m_numScanReducedInterval || num == m_numScanFastWindow || num == m_numScanReducedWindow)
            {
                increment = 0.625;
            }
            return increment;
        }
        #endregion

        #region Events
        /// <summary>
        /// Fixes value of NumericUpDown according to its increment (only fixes interval->time fields)
        /// </summary>
        private void m_numConnection_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown num = (NumericUpDown) sender;
            double increment = GetNumericIncrement(num);
            // Rounding applies only when the increment is not 1. For example, an interval gives
            // |0.625 − 1| = 0.375, which is over 1e-5, so it is rounded, while a timeout gives 0
            // and is left unchanged.
            if(Math.Abs(increment - 1) > 1e-5)
            {
                RoundNumericValue(num, increment);
                CyUtils.SetNumericDecimalPlaces(num);
            }
        }

        /// <summary>
        /// Event handler for IntervalOrTimeboxes
        /// </summary>
        private void numConnection_TextChanged(object sender, EventArgs e)
        {
            // Validation runs before the edit-mode check, so error marks are also refreshed during
            // UpdateUI and outside edit mode.
            ValidateAll();

            if (m_parameters.GlobalEditMode && !m_initialization)
            {
                NumericUpDown num = (NumericUpDown) sender;

                string input = num.Text;
                double value;
                bool isValid1, isValid2;
                isValid1 = double.TryParse(input, out value);
                // The second check runs only if parsing succeeded, and it also requires the text
                // to lie within the control's own Minimum and Maximum.
                isValid2 = isValid1 && CyUtils.ValidateDoubleString(input, (double)num.Minimum, (double)num.Maximum);

                if (isValid1 && isValid2)
                {
                    // The sender picks the single ScanConfig field to update. Text that fails
                    // either check leaves the configuration unchanged and unsaved.
                    if (sender == m_numScanFastWindow)
                    {
                        ScanConfig.ScanFastWindow = value;
                    }
                    else if (sender == m_numScanFastInterval)
                    {
                        ScanConfig.ScanFastInterval = value;
                    }
                    else if (sender == m_numScanReducedWindow)
                    {
                        ScanConfig.ScanReducedWindow = value;
                    }
                    else if (sender == m_numScanReducedInterval)
                    {
                        ScanConfig.ScanReducedInterval = value;
                    }
                    else if (sender == m_numScanFastTimeout)
                    {
                        // The cast truncates, so 12.9 becomes 12. The 1 to 65535 range set in
                        // InitNumerics keeps the value within ushort.
                        ScanConfig.ScanFastTimeout = (ushort)value;
                    }
                    else if (sender == m_numScanReducedTimeout)
                    {
                        ScanConfig.ScanReducedTimeout = (ushort)value;
                    }
                    m_parameters.SaveGapConfig();
                }
            }
        }

        /// <summary>
        /// Event handler for CheckBox with ReducedParams
        /// </summary>
        private void m_chbScanReducedParams_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode && !m_initialization)
            {
                ScanConfig.EnableReducedScan = m_chbScanReducedEnabled.Checked;
                m_parameters.SaveGapConfig();
                // After the model changes, the enabled state is recomputed because the reduced
                // panel depends on EnableReducedScan.
                UpdateEnableState();
            }
        }

        /// <summary>
        /// Event handler for SelectedValueChanged of ComboBoxes
        /// </summary>
        private void m_cb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode && !m_initialization)
            {
                ComboBox cb = sender as ComboBox;
                // When nothing is selected, no field is written.
                if (cb.SelectedValue != null)
                {
                    if (cb == m_cbScanDiscoveryProcedure)
                    {
                        ScanConfig.ScanDiscoveryMode = CyUtils.GetComboValue<CyEDiscoveryMode>(m_cbScanDiscoveryProcedure);
                    }
                    else if (cb == m_cbScanningState)
                    {
                        ScanConfig.ScanningState = CyUtils.GetComboValue<CyEScanningState>(m_cbScanningState);
                    }
                    else if (cb == m_cbScanFilterPolicy)
                    {
                        ScanConfig.ScanFilterPolicy = CyUtils.GetComboValue<CyEScanFilterPolicy>(m_cbScanFilterPolicy);
                    }
                }
                // The save runs in edit mode even when the selection was null and nothing was
                // written.
                m_parameters.SaveGapConfig();
            }
        }

        /// <summary>
        /// Event handler for DuplicateFiltering checkbox
        /// </summary>
        private void m_chbDuplicateFiltering_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode && !m_initialization)
            {
                ScanConfig.DuplicateFiltering = m_chbDuplicateFiltering.Checked;
                m_parameters.SaveGapConfig();
            }
        }

        private void m_pnlReducedInterval_EnabledChanged(object sender, EventArgs e)
        {
            // Validation runs again whenever the reduced panel is enabled or disabled.
            ValidateAll();
        }

        /// <summary>
        /// Event handler for Timeout checkboxes
        /// </summary>
        private void m_chbScanTimeout_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode && !m_initialization)
            {
                CheckBox ch = sender as CheckBox;

                // Scan Timeouts
                if (sender == m_chbScanFastTimeout)
                {
                    // Unchecking stores 0, which UpdateUI reads as timeout off. The numeric keeps
                    // its value, so checking the box again stores that value again.
                    ScanConfig.ScanFastTimeout = ch.Checked ? (ushort)m_numScanFastTimeout.Value : (ushort)0;
                    // Turning the fast timeout on or off always clears the reduced-scan checkbox.
                    // Because m_initialization is false here, that handler also sets
                    // EnableReducedScan to false and saves.
                    m_chbScanReducedEnabled.Checked = false;
                }
                else if (sender == m_chbScanReducedTimeout)
                {
                    ScanConfig.ScanReducedTimeout = ch.Checked ? (ushort)m_numScanReducedTimeout.Value : (ushort)0;
                }
                // The enabled state is updated before validation, and saving comes last, after
                // both.
                UpdateEnableState();
                ValidateAll();
                m_parameters.SaveGapConfig();
            }
        }
        #endregion

        #region Others
        #region Disposing and C# Generated Code
        /// <summary>
        /// Disposes this Central editor
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The combo handlers are detached before the data sources are released, so
                // releasing them cannot run m_cb_SelectedValueChanged against the configuration.
                m_cbScanDiscoveryProcedure.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbScanningState.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbScanFilterPolicy.SelectedValueChanged -= m_cb_SelectedValueChanged;

                CyUtils.DisposeComboBoxDataSource(m_cbScanDiscoveryProcedure);
                CyUtils.DisposeComboBoxDataSource(m_cbScanningState);
                CyUtils.DisposeComboBoxDataSource(m_cbScanFilterPolicy);
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base class disposes last, after this editor's own handlers and resources have
            // been released.
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        #region Scanning controls
        /// <summary>
        /// Designer-created controls. Their names also serve as the keys that
        /// resources.ApplyResources uses to load layout and text.
        /// </summary>
        private GroupBox m_gbScan;
        private NumericUpDown m_numScanFastInterval;
        private Label label34;
        private NumericUpDown m_numScanReducedInterval;
        private NumericUpDown m_numScanReducedWindow;
        private Label label4;
        private Label label5;
        private NumericUpDown m_numScanFastWindow;
        private Label label2;
        private Label label1;
        private ComboBox m_cbScanDiscoveryProcedure;
        private Label m_lblDiscoveryProcedure;
        private NumericUpDown m_numScanFastTimeout;
        private CheckBox m_chbDuplicateFiltering;
        private ComboBox m_cbScanningState;
        private Label m_lblScanningState;
        private CheckBox m_chbScanReducedEnabled;
        private ComboBox m_cbScanFilterPolicy;
        private Label m_lblFilterPolicy;
        /// <summary>
        /// This panel holds the reduced interval, window and timeout controls, so disabling it
        /// disables all of them together.
        /// </summary>
        private Panel m_pnlReducedInterval;
        private NumericUpDown m_numScanReducedTimeout;
        private CheckBox m_chbScanFastTimeout;
        private CheckBox m_chbScanReducedTimeout;
        #endregion
        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyCentralEditor));
            this.m_gbScan = new System.Windows.Forms.GroupBox();
            this.m_chbScanFastTimeout = new System.Windows.Forms.CheckBox();
            this.m_pnlReducedInterval = new System.Windows.Forms.Panel();
            this.m_chbScanReducedTimeout = new System.Windows.Forms.CheckBox();
            this.m_numScanReducedTimeout = new System.Windows.Forms.NumericUpDown();
            this.m_numScanReducedInterval = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.m_numScanReducedWindow = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.m_numScanFastInterval = new System.Windows.Forms.NumericUpDown();
            this.m_numScanFastTimeout = new System.Windows.Forms.NumericUpDown();
            this.m_numScanFastWindow = new System.Windows.Forms.NumericUpDown();
            this.m_chbScanReducedEnabled = new System.Windows.Forms.CheckBox();
            this.label34 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_cbScanDiscoveryProcedure = new System.Windows.Forms.ComboBox();
            this.m_lblDiscoveryProcedure = new System.Windows.Forms.Label();
            this.m_chbDuplicateFiltering = new System.Windows.Forms.CheckBox();
            this.m_cbScanningState = new System.Windows.Forms.ComboBox();
            this.m_lblScanningState = new System.Windows.Forms.Label();
            this.m_cbScanFilterPolicy = new System.Windows.Forms.ComboBox();
            this.m_lblFilterPolicy = new System.Windows.Forms.Label();
            this.m_gbScan.SuspendLayout();
            this.m_pnlReducedInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastWindow)).BeginInit();
            this.SuspendLayout();
            // 
            // m_gbScan
            // 
            this.m_gbScan.Controls.Add(this.m_chbScanFastTimeout);
            this.m_gbScan.Controls.Add(this.m_pnlReducedInterval);
            this.m_gbScan.Controls.Add(this.m_numScanFastInterval);
            this.m_gbScan.Controls.Add(this.m_numScanFastTimeout);
            this.m_gbScan.Controls.Add(this.m_numScanFastWindow);
            this.m_gbScan.Controls.Add(this.m_chbScanReducedEnabled);
            this.m_gbScan.Controls.Add(this.label34);
            this.m_gbScan.Controls.Add(this.label2);
            this.m_gbScan.Controls.Add(this.label1);
            resources.ApplyResources(this.m_gbScan, "m_gbScan");
            this.m_gbScan.Name = "m_gbScan";
            this.m_gbScan.TabStop = false;
            // 
            // m_chbScanFastTimeout
            // 
            resources.ApplyResources(this.m_chbScanFastTimeout, "m_chbScanFastTimeout");
            this.m_chbScanFastTimeout.Name = "m_chbScanFastTimeout";
            this.m_chbScanFastTimeout.UseVisualStyleBackColor = true;
            this.m_chbScanFastTimeout.CheckedChanged += new System.EventHandler(this.m_chbScanTimeout_CheckedChanged);
            // 
            // m_pnlReducedInterval
            // 
            this.m_pnlReducedInterval.Controls.Add(this.m_chbScanReducedTimeout);
            this.m_pnlReducedInterval.Controls.Add(this.m_numScanReducedTimeout);
            this.m_pnlReducedInterval.Controls.Add(this.m_numScanReducedInterval);
            this.m_pnlReducedInterval.Controls.Add(this.label5);
            this.m_pnlReducedInterval.Controls.Add(this.m_numScanReducedWindow);
            this.m_pnlReducedInterval.Controls.Add(this.label4);
            resources.ApplyResources(this.m_pnlReducedInterval, "m_pnlReducedInterval");
            this.m_pnlReducedInterval.Name = "m_pnlReducedInterval";
            this.m_pnlReducedInterval.EnabledChanged += new System.EventHandler(this.m_pnlReducedInterval_EnabledChanged);
            // 
            // m_chbScanReducedTimeout
            // 
            resources.ApplyResources(this.m_chbScanReducedTimeout, "m_chbScanReducedTimeout");
            this.m_chbScanReducedTimeout.Name = "m_chbScanReducedTimeout";
            this.m_chbScanReducedTimeout.UseVisualStyleBackColor = true;
            this.m_chbScanReducedTimeout.CheckedChanged += new System.EventHandler(this.m_chbScanTimeout_CheckedChanged);
            // 
            // m_numScanReducedTimeout
            // 
            this.m_numScanReducedTimeout.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.m_numScanReducedTimeout, "m_numScanReducedTimeout");
            this.m_numScanReducedTimeout.Name = "m_numScanReducedTimeout";
            this.m_numScanReducedTimeout.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numScanReducedInterval
            // 
            this.m_numScanReducedInterval.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numScanReducedInterval, "m_numScanReducedInterval");
            this.m_numScanReducedInterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numScanReducedInterval.Name = "m_numScanReducedInterval";
            this.m_numScanReducedInterval.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // m_numScanReducedWindow
            // 
            this.m_numScanReducedWindow.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numScanReducedWindow, "m_numScanReducedWindow");
            this.m_numScanReducedWindow.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numScanReducedWindow.Name = "m_numScanReducedWindow";
            this.m_numScanReducedWindow.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_numScanFastInterval
            // 
            this.m_numScanFastInterval.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numScanFastInterval, "m_numScanFastInterval");
            this.m_numScanFastInterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numScanFastInterval.Name = "m_numScanFastInterval";
            this.m_numScanFastInterval.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numScanFastTimeout
            // 
            this.m_numScanFastTimeout.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.m_numScanFastTimeout, "m_numScanFastTimeout");
            this.m_numScanFastTimeout.Name = "m_numScanFastTimeout";
            this.m_numScanFastTimeout.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_numScanFastWindow
            // 
            this.m_numScanFastWindow.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numScanFastWindow, "m_numScanFastWindow");
            this.m_numScanFastWindow.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numScanFastWindow.Name = "m_numScanFastWindow";
            this.m_numScanFastWindow.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_chbScanReducedEnabled
            // 
            resources.ApplyResources(this.m_chbScanReducedEnabled, "m_chbScanReducedEnabled");
            this.m_chbScanReducedEnabled.Name = "m_chbScanReducedEnabled";
            this.m_chbScanReducedEnabled.UseVisualStyleBackColor = true;
            this.m_chbScanReducedEnabled.CheckedChanged += new System.EventHandler(this.m_chbScanReducedParams_CheckedChanged);
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_cbScanDiscoveryProcedure
            // 
            this.m_cbScanDiscoveryProcedure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbScanDiscoveryProcedure.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbScanDiscoveryProcedure, "m_cbScanDiscoveryProcedure");
            this.m_cbScanDiscoveryProcedure.Name = "m_cbScanDiscoveryProcedure";
            this.m_cbScanDiscoveryProcedure.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // m_lblDiscoveryProcedure
            // 
            resources.ApplyResources(this.m_lblDiscoveryProcedure, "m_lblDiscoveryProcedure");
            this.m_lblDiscoveryProcedure.Name = "m_lblDiscoveryProcedure";
            // 
            // m_chbDuplicateFiltering
            // 
            resources.ApplyResources(this.m_chbDuplicateFiltering, "m_chbDuplicateFiltering");
            this.m_chbDuplicateFiltering.Name = "m_chbDuplicateFiltering";
            this.m_chbDuplicateFiltering.UseVisualStyleBackColor = true;
            this.m_chbDuplicateFiltering.CheckedChanged += new System.EventHandler(this.m_chbDuplicateFiltering_CheckedChanged);
            // 
            // m_cbScanningState
            // 
            this.m_cbScanningState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbScanningState.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbScanningState, "m_cbScanningState");
            this.m_cbScanningState.Name = "m_cbScanningState";
            this.m_cbScanningState.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // m_lblScanningState
            // 
            resources.ApplyResources(this.m_lblScanningState, "m_lblScanningState");
            this.m_lblScanningState.Name = "m_lblScanningState";
            // 
            // m_cbScanFilterPolicy
            // 
            this.m_cbScanFilterPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbScanFilterPolicy.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbScanFilterPolicy, "m_cbScanFilterPolicy");
            this.m_cbScanFilterPolicy.Name = "m_cbScanFilterPolicy";
            this.m_cbScanFilterPolicy.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // m_lblFilterPolicy
            // 
            resources.ApplyResources(this.m_lblFilterPolicy, "m_lblFilterPolicy");
            this.m_lblFilterPolicy.Name = "m_lblFilterPolicy";
            // 
            // CyCentralEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_cbScanFilterPolicy);
            this.Controls.Add(this.m_cbScanningState);
            this.Controls.Add(this.m_cbScanDiscoveryProcedure);
            this.Controls.Add(this.m_lblFilterPolicy);
            this.Controls.Add(this.m_lblScanningState);
            this.Controls.Add(this.m_chbDuplicateFiltering);
            this.Controls.Add(this.m_lblDiscoveryProcedure);
            this.Controls.Add(this.m_gbScan);
            this.Name = "CyCentralEditor";
            this.m_gbScan.ResumeLayout(false);
            this.m_gbScan.PerformLayout();
            this.m_pnlReducedInterval.ResumeLayout(false);
            this.m_pnlReducedInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanReducedWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numScanFastWindow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
