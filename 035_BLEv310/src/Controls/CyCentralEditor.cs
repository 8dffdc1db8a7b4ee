/*
 * Edits the scan settings of a GAP configuration, binding six numeric boxes, three combo boxes and
 * four check boxes to GapConfig.ScanConfig. The constructor builds the controls, then configures
 * the numerics and fills the combos; UpdateUI later copies the model into the controls and
 * recomputes which controls are enabled. In the other direction, each change handler writes to the
 * model and calls SaveGapConfig, but only while m_parameters.GlobalEditMode is true. Validation
 * runs through the shared m_errorProvider on every text change, and again whenever the
 * reduced-scan panel is enabled or disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BLE_v3_10.Profiles;

namespace BLE_v3_10.Controls
{
    /// <summary>
    /// Scan editor page built on CyGapEditorBase, which supplies m_parameters, m_errorProvider,
    /// GapConfig and ScanConfig.
    /// </summary>
    public class CyCentralEditor : CyGapEditorBase
    {
        private IContainer components;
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
        private Panel m_pnlReducedInterval;
        private NumericUpDown m_numScanReducedTimeout;
        private CheckBox m_chbScanFastTimeout;
        private CheckBox m_chbScanReducedTimeout;

        public override string Title
        {
            get { return "Scan settings"; }
        }

        /// <summary>
        /// The six numerics that ValidateAll walks; filled once in InitNumerics, in fast/reduced
        /// interval, window, timeout order.
        /// </summary>
        private readonly List<NumericUpDown> m_connNumericControls = new List<NumericUpDown>();

        /// <summary>
        /// Display text per discovery mode; rebuilt on each InitDiscoveryProcedureComboBox call, so
        /// its key set depends on the current GAP role.
        /// </summary>
        private Dictionary<CyEDiscoveryMode, string> m_cbDiscoveryModeDictionary = new Dictionary<CyEDiscoveryMode, string>();
        private Dictionary<CyEScanningState, string> m_cbScanningStateDictionary = new Dictionary<CyEScanningState, string>();
        private Dictionary<CyEScanFilterPolicy, string> m_cbScanFilterPolicyDictionary = new Dictionary<CyEScanFilterPolicy, string>();

        /// <summary>
        /// InitializeComponent must run first, because InitNumerics and InitComboBoxes work on the
        /// control instances it creates.
        /// </summary>
        public CyCentralEditor(CyParameters parameters, ErrorProvider errorProvider)
            : base(parameters, errorProvider)
        {
            InitializeComponent();
            InitNumerics();
            InitComboBoxes();
        }

        /// <summary>
        /// Sets up all six numerics: TextChanged is wired to validation, and the step and unit tag
        /// come from which box it is.
        /// </summary>
        private void InitNumerics()
        {
            m_connNumericControls.Add(m_numScanFastInterval);
            m_connNumericControls.Add(m_numScanReducedInterval);
            m_connNumericControls.Add(m_numScanFastWindow);
            m_connNumericControls.Add(m_numScanReducedWindow);
            m_connNumericControls.Add(m_numScanFastTimeout);
            m_connNumericControls.Add(m_numScanReducedTimeout);
            
            for (int i = 0; i < m_connNumericControls.Count; i++)
            {
                m_connNumericControls[i].TextChanged += numConnection_TextChanged;
                // These increments replace the ones set in InitializeComponent: 0.625 for interval
                // and window boxes, 1 for the two timeouts.
                m_connNumericControls[i].Increment = (decimal)GetNumericIncrement(m_connNumericControls[i]);
                // Timeouts are tagged with the seconds unit; intervals and windows with
                // milliseconds.
                m_connNumericControls[i].Tag = m_connNumericControls[i] == m_numScanFastTimeout || m_connNumericControls[i] == m_numScanReducedTimeout ? ResourceGen.UnitTimesec : ResourceGen.UnitTimems;
            }

            // Intervals and windows get 2.5 to 10240; timeouts get 1 to 65535, which always fits
            // the ushort casts in m_numConnection_ValueChanged.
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

            // The data source is cleared before each combo is refilled from a freshly built
            // enum-to-text dictionary.
            m_cbScanningState.DataSource = null;
            m_cbScanningStateDictionary = CyUtils.GetEnumDictionary<CyEScanningState>(ResourceGen.EnumScanningState);
            CyUtils.FillComboFromDictionary(m_cbScanningState, m_cbScanningStateDictionary);

            m_cbScanFilterPolicy.DataSource = null;
            m_cbScanFilterPolicyDictionary = CyUtils.GetEnumDictionary<CyEScanFilterPolicy>(ResourceGen.EnumScanFilterPolicy);
            CyUtils.FillComboFromDictionary(m_cbScanFilterPolicy, m_cbScanFilterPolicyDictionary);
        }

        /// <summary>
        /// Rebuilds the discovery procedure list for the current GAP role. Observers see every mode
        /// and are forced to NON_DISCOVERABLE; other roles lose NON_DISCOVERABLE and get the saved
        /// mode back.
        /// </summary>
        private void InitDiscoveryProcedureComboBox()
        {
            bool isGapRoleObserver = m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.OBSERVER;
            // The saved mode is read before the combo is cleared and refilled. The refill can
            // raise SelectedValueChanged, and in edit mode that handler writes ScanDiscoveryMode.
            CyEDiscoveryMode scanDiscoveryModeSaved = GapConfig.ScanConfig.ScanDiscoveryMode;

            m_cbScanDiscoveryProcedure.DataSource = null;
            m_cbDiscoveryModeDictionary = CyUtils.GetEnumDictionary<CyEDiscoveryMode>(ResourceGen.EnumDiscoveryProcedure);
            if (!isGapRoleObserver)
            {
                m_cbDiscoveryModeDictionary.Remove(CyEDiscoveryMode.NON_DISCOVERABLE);
            }
            CyUtils.FillComboFromDictionary(m_cbScanDiscoveryProcedure, m_cbDiscoveryModeDictionary);

            m_cbScanDiscoveryProcedure.SelectedValue = isGapRoleObserver ? CyEDiscoveryMode.NON_DISCOVERABLE : scanDiscoveryModeSaved;
        }

        /// <summary>
        /// Pushes the whole ScanConfig into the controls; called from outside whenever the model
        /// may have changed.
        /// </summary>
        public override void UpdateUI()
        {
            CyUtils.SetNudValue(m_numScanFastWindow, GapConfig.ScanConfig.ScanFastWindow);
            CyUtils.SetNudValue(m_numScanFastInterval, GapConfig.ScanConfig.ScanFastInterval);

            CyUtils.SetNudValue(m_numScanReducedWindow, GapConfig.ScanConfig.ScanReducedWindow);
            CyUtils.SetNudValue(m_numScanReducedInterval, GapConfig.ScanConfig.ScanReducedInterval);

            m_chbScanReducedEnabled.Checked = GapConfig.ScanConfig.EnableReducedScan;

            // A stored timeout of 0 means no timeout: the box is unchecked and shows 30 as a
            // starting value. Checking the box then stores 30 through
            // m_chbScanTimeout_CheckedChanged.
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

            // Same rule for the reduced timeout, with 150 shown when the stored value is 0.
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

            // Rebuilt rather than only reselected, because the GAP role decides which modes the
            // list holds.
            InitDiscoveryProcedureComboBox();

            m_cbScanningState.SelectedValue = GapConfig.ScanConfig.ScanningState;
            m_cbScanFilterPolicy.SelectedValue = GapConfig.ScanConfig.ScanFilterPolicy;
            m_chbDuplicateFiltering.Checked = GapConfig.ScanConfig.DuplicateFiltering;

            UpdateEnableState();
        }

        /// <summary>
        /// The reduced-scan check box is usable only while the fast timeout is enabled. The reduced
        /// panel additionally needs EnableReducedScan; its EnabledChanged handler then revalidates.
        /// </summary>
        private void UpdateEnableState()
        {
            bool isGapRoleObserver = m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.OBSERVER;

            // Observers have a fixed discovery procedure, so the combo and its label are disabled.
            m_cbScanDiscoveryProcedure.Enabled = !isGapRoleObserver;
            m_lblDiscoveryProcedure.Enabled = !isGapRoleObserver;

            m_chbScanReducedEnabled.Enabled = m_chbScanFastTimeout.Checked;
            m_pnlReducedInterval.Enabled = ScanConfig.EnableReducedScan && m_chbScanFastTimeout.Checked;

            m_numScanFastTimeout.Enabled = m_chbScanFastTimeout.Checked;
            m_numScanReducedTimeout.Enabled = m_chbScanReducedTimeout.Checked;
        }

        /// <summary>
        /// Only when IsGapRoleCentral returns true is the discovery list rebuilt and enable state
        /// refreshed; otherwise the page is left untouched.
        /// </summary>
        public void OnGapRoleChanged()
        {
            if (!m_parameters.BleConfiguration.Profile.IsGapRoleCentral())
            {
                return;
            }

            InitDiscoveryProcedureComboBox();

            UpdateEnableState();
        }

        /// <summary>
        /// Resets only the model; the controls show the defaults after the next UpdateUI.
        /// </summary>
        public override void ResetDefaults()
        {
            GapConfig.ScanConfig.InitScanParameters();
        }

        /// <summary>
        /// Runs a per-control range check first, then the cross-field checks, which can add errors
        /// to controls that passed the range check.
        /// </summary>
        private void ValidateAll()
        {
            for (int i = 0; i < m_connNumericControls.Count; i++)
            {
                NumericUpDown numeric = m_connNumericControls[i];
                CyUtils.ValidateNumeric(numeric, numeric.Minimum, numeric.Maximum, m_errorProvider);
            }
            ValidateIntervalWindowNumericPair(m_numScanFastInterval, m_numScanFastWindow);
            ValidateIntervalWindowNumericPair(m_numScanReducedInterval, m_numScanReducedWindow);
            ValidateTimeoutVsInterval(m_numScanFastTimeout, m_numScanFastInterval);
            ValidateTimeoutVsInterval(m_numScanReducedTimeout, m_numScanReducedInterval);
        }

        private void ValidateIntervalWindowNumericPair(NumericUpDown numInterval, NumericUpDown numWindow)
        {
            // The pair check runs only when neither box already has an error, so an earlier range
            // error is never replaced.
            if (string.IsNullOrEmpty(m_errorProvider.GetError(numInterval)) && 
                string.IsNullOrEmpty(m_errorProvider.GetError(numWindow)))
            {
                double windowValue;
                double intervalValue;
                bool isValid = true;
                // Text is parsed instead of reading Value, so the check sees what the user typed
                // before it is committed. If either parse fails, no error is added.
                isValid &= double.TryParse(numWindow.Text, out windowValue);
                isValid &= double.TryParse(numInterval.Text, out intervalValue);
                const double error = 0.00001;
                // The tolerance allows equal values despite floating error. Interval 10 with
                // window 10 passes; window 10.625 sets the window error.
                if (isValid && windowValue > intervalValue + error)
                {
                    CyUtils.SetError(m_errorProvider, numWindow, ResourceGen.ErrorScanWindowVsInterval, false);
                }
            }
        }

        /// <summary>
        /// Interval and window boxes step by 0.625; every other box steps by 1.
        /// </summary>
        private double GetNumericIncrement(NumericUpDown num)
        {
            double inc = 1;
            if (num == m_numScanFastInterval || num == m_numScanReducedInterval ||
                num == m_numScanFastWindow || num == m_numScanReducedWindow)
            {
                inc = 0.625;
            }
            return inc;
        }

        /// <summary>
        /// Snaps interval and window values to their 0.625 step, then in edit mode stores the value
        /// in the matching ScanConfig field and saves.
        /// </summary>
        private void m_numConnection_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown numericSender = (NumericUpDown)sender;
            double inc = GetNumericIncrement(numericSender);
            const double externalTolerance = 0.00001;
            // Comparing against a tolerance avoids an exact double equality test; only the
            // 0.625-step boxes are rounded and get their decimal places adjusted.
            if (Math.Abs(inc - 1) > externalTolerance)
            {
                RoundNumericValue(numericSender, inc);
                CyUtils.SetNumericDecimalPlaces(numericSender);
            }

            if (m_parameters.GlobalEditMode)
            {
                double val = (double)numericSender.Value;
                if (sender == m_numScanFastWindow)
                {
                    GapConfig.ScanConfig.ScanFastWindow = val;
                }
                else if (sender == m_numScanFastInterval)
                {
                    GapConfig.ScanConfig.ScanFastInterval = val;
                }
                else if (sender == m_numScanReducedWindow)
                {
                    GapConfig.ScanConfig.ScanReducedWindow = val;
                }
                else if (sender == m_numScanReducedInterval)
                {
                    GapConfig.ScanConfig.ScanReducedInterval = val;
                }
                else if (sender == m_numScanFastTimeout)
                {
                    // The ushort cast drops any fraction; the 65535 maximum set in InitNumerics
                    // keeps the value in range.
                    GapConfig.ScanConfig.ScanFastTimeout = (ushort)val;
                }
                else if (sender == m_numScanReducedTimeout)
                {
                    GapConfig.ScanConfig.ScanReducedTimeout = (ushort)val;
                }

                // Saved after every accepted change, even when the sender matched none of the
                // branches.
                m_parameters.SaveGapConfig();
            }
        }

        private void m_chbScanReducedParams_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // Stores the flag and then recomputes enable state, which enables or disables the
                // reduced-scan panel.
                ScanConfig.EnableReducedScan = m_chbScanReducedEnabled.Checked;
                m_parameters.SaveGapConfig();
                UpdateEnableState();
            }
        }

        private void m_cb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                ComboBox cbSender = sender as ComboBox;
                // A null SelectedValue, as can happen while a combo is being refilled, leaves the
                // model as it is, though SaveGapConfig still runs.
                if (cbSender.SelectedValue != null)
                {
                    if (cbSender == m_cbScanDiscoveryProcedure)
                    {
                        GapConfig.ScanConfig.ScanDiscoveryMode = CyUtils.GetComboValue<CyEDiscoveryMode>(m_cbScanDiscoveryProcedure);
                    }
                    else if (cbSender == m_cbScanningState)
                    {
                        GapConfig.ScanConfig.ScanningState = CyUtils.GetComboValue<CyEScanningState>(m_cbScanningState);
                    }
                    else if (cbSender == m_cbScanFilterPolicy)
                    {
                        GapConfig.ScanConfig.ScanFilterPolicy = CyUtils.GetComboValue<CyEScanFilterPolicy>(m_cbScanFilterPolicy);
                    }
                }

                m_parameters.SaveGapConfig();
            }
        }

        /// <summary>
        /// Shared TextChanged handler for all six numerics, so validation reruns on every
        /// keystroke.
        /// </summary>
        private void numConnection_TextChanged(object sender, EventArgs e)
        {
            ValidateAll();
        }

        private void m_chbDuplicateFiltering_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.ScanConfig.DuplicateFiltering = m_chbDuplicateFiltering.Checked;
                m_parameters.SaveGapConfig();
            }
        }

        /// <summary>
        /// Revalidates whenever the reduced panel is enabled or disabled by UpdateEnableState.
        /// </summary>
        private void m_pnlReducedInterval_EnabledChanged(object sender, EventArgs e)
        {
            ValidateAll();
        }

        /// <summary>
        /// A checked box stores the current numeric value as the timeout; an unchecked box stores
        /// 0, the same sentinel UpdateUI reads as disabled.
        /// </summary>
        private void m_chbScanTimeout_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                CheckBox cbSender = sender as CheckBox;
                if (sender == m_chbScanFastTimeout)
                {
                    ScanConfig.ScanFastTimeout = cbSender.Checked ? (ushort)m_numScanFastTimeout.Value : (ushort)0;
                    // Any change to the fast-timeout box clears reduced scan. This raises
                    // m_chbScanReducedParams_CheckedChanged, which stores EnableReducedScan as
                    // false and saves.
                    m_chbScanReducedEnabled.Checked = false;
                }
                else if (sender == m_chbScanReducedTimeout)
                {
                    ScanConfig.ScanReducedTimeout = cbSender.Checked ? (ushort)m_numScanReducedTimeout.Value : (ushort)0;
                }

                UpdateEnableState();
                ValidateAll();
                m_parameters.SaveGapConfig();
            }
        }

        /// <summary>
        /// The combo handlers are detached before the data sources are disposed, so any selection
        /// change raised during teardown never reaches m_cb_SelectedValueChanged.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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

        /// <summary>
        /// Creates, lays out and wires every control. The constructor calls InitNumerics afterward,
        /// and it replaces the numeric Increment values set here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyCentralEditor));
            this.m_gbScan = new System.Windows.Forms.GroupBox();
            this.m_pnlReducedInterval = new System.Windows.Forms.Panel();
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
            this.m_chbScanFastTimeout = new System.Windows.Forms.CheckBox();
            this.m_chbScanReducedTimeout = new System.Windows.Forms.CheckBox();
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
            // m_chbScanFastTimeout
            // 
            resources.ApplyResources(this.m_chbScanFastTimeout, "m_chbScanFastTimeout");
            this.m_chbScanFastTimeout.Name = "m_chbScanFastTimeout";
            this.m_chbScanFastTimeout.UseVisualStyleBackColor = true;
            this.m_chbScanFastTimeout.CheckedChanged += new System.EventHandler(this.m_chbScanTimeout_CheckedChanged);
            // 
            // m_chbScanReducedTimeout
            // 
            resources.ApplyResources(this.m_chbScanReducedTimeout, "m_chbScanReducedTimeout");
            this.m_chbScanReducedTimeout.Name = "m_chbScanReducedTimeout";
            this.m_chbScanReducedTimeout.UseVisualStyleBackColor = true;
            this.m_chbScanReducedTimeout.CheckedChanged += new System.EventHandler(this.m_chbScanTimeout_CheckedChanged);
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
    }
}
