/*
 * Edits the advertisement settings of a peripheral GAP configuration in a WinForms panel.
 * ChangeConfig takes the configuration from Tag, and UpdateUI copies its values into the controls
 * with m_initialization set, so the change handlers do not write back while this happens. User
 * edits reach the handlers, which write into AdvertisementConfig, sometimes notify m_parameters,
 * and call SaveGapConfig, but only in GlobalEditMode. The combo boxes are filled from enum-to-text
 * dictionaries. The advertisement type combo swaps between two dictionaries depending on the
 * discovery mode. The six numeric controls share one text handler and one validation pass, and
 * errors appear through the ErrorProvider.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BLE_PDL_v2_10.Profiles;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;


namespace BLE_PDL_v2_10.Controls
{
    /// <summary>
    /// Advertisement editor on top of CyGapEditorBase. Every read and write goes through
    /// m_peripheralConfig, which ChangeConfig replaces.
    /// </summary>
    public class CyPeripheralEditor : CyGapEditorBase
    {
        #region Designer controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox m_cbChannelMap;
        private System.Windows.Forms.Label m_lblChannelMap;
        private System.Windows.Forms.ComboBox m_cbAdvFilterPolicy;
        private System.Windows.Forms.Label m_lblFilterPolicy;
        private System.Windows.Forms.ComboBox m_cbAdvType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox m_cbAdvDiscoveryMode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown m_numAdvFastTimeout;
        private System.Windows.Forms.NumericUpDown m_numAdvReducedIntervalMin;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.NumericUpDown m_numAdvFastIntervalMin;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.NumericUpDown m_numAdvFastIntervalMax;
        private System.Windows.Forms.NumericUpDown m_numAdvReducedIntervalMax;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.GroupBox m_gbAdvInterval;
        private System.Windows.Forms.CheckBox m_chbSlowAdvInterval;
        private System.Windows.Forms.NumericUpDown m_numAdvReducedTimeout;
        private System.Windows.Forms.Panel m_pnlReducedInterval;
        private System.Windows.Forms.CheckBox m_chbAdvFastTimeout;
        private System.Windows.Forms.CheckBox m_chbAdvReducedTimeout;
        #endregion

        #region Properties
        /// <summary>
        /// Reads through m_peripheralConfig on each access, so after ChangeConfig swaps the
        /// configuration every handler sees the new object.
        /// </summary>
        private CyAdvertisementConfiguration AdvertisementConfig
        {
            get { return m_peripheralConfig.AdvertisementConfig; }
        }

        private CyEGapRole GapRole
        {
            get { return m_peripheralConfig.GapRole; }
        }

        public override string Title
        {
            get { return "Advertisement settings"; }
        }
        #endregion

        #region Private members
        /// <summary>
        /// The six numeric controls that share num_TextChanged and are walked by ValidateAll.
        /// InitConnectionNumeric fills the list.
        /// </summary>
        private readonly List<NumericUpDown> m_connNumericControls = new List<NumericUpDown>();
        private Dictionary<CyEDiscoveryMode , string> m_cbDiscoveryModeDictionary = new Dictionary<CyEDiscoveryMode, string>();
        /// <summary>
        /// Choices offered when the device is discoverable. The two directed types are removed in
        /// InitComboBoxes.
        /// </summary>
        private Dictionary<CyEAdvertisingType, string> m_cbAdvTypeDictConn = new Dictionary<CyEAdvertisingType, string>();
        /// <summary>
        /// Choices offered for NON_DISCOVERABLE mode. All three connectable types are removed,
        /// leaving only the non-connectable ones.
        /// </summary>
        private Dictionary<CyEAdvertisingType, string> m_cbAdvTypeDictNonConn = new Dictionary<CyEAdvertisingType, string>();
        private Dictionary<CyEAdvFilterPolicy, string> m_cbAdvFilterPolicyDictionary = new Dictionary<CyEAdvFilterPolicy, string>();
        private Dictionary<CyEAdvChannelMap, string> m_cbChannelMapDictionary = new Dictionary<CyEAdvChannelMap, string>();
        /// <summary>
        /// Default peripheral configuration, used until ChangeConfig assigns the one from Tag.
        /// </summary>
        private CyPeripheralConfiguration m_peripheralConfig = new CyPeripheralConfiguration(CyEGapRole.PERIPHERAL, 0);
        #endregion
        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because it creates the controls that the two init
        /// methods fill and subscribe to.
        /// </summary>
        public CyPeripheralEditor(CyParameters parameters, ErrorProvider errorProvider)
        : base(parameters, errorProvider)
        {
            InitializeComponent();
            // initialize comboboxes and add NumericUpDown controls to controls dictionary
            InitComboBoxes();
            InitConnectionNumeric();
        }
        #endregion
        #region Initialization
        private void InitComboBoxes()
        {
            // Discovery mode
            m_cbAdvDiscoveryMode.DataSource = null;
            // Each dictionary maps an enum value to its display text taken from the resource list,
            // and the combo box shows that text while its SelectedValue is the enum.
            m_cbDiscoveryModeDictionary = CyUtils.GetEnumDictionary<CyEDiscoveryMode>(ResourceGen.EnumDiscoveryMode);
            CyUtils.FillComboFromDictionary(m_cbAdvDiscoveryMode, m_cbDiscoveryModeDictionary);
            /// Advertisement type for connectable role
            m_cbAdvType.DataSource = null;
            m_cbAdvTypeDictConn = CyUtils.GetEnumDictionary<CyEAdvertisingType>(ResourceGen.EnumAdvertisingType);
            // Removing both directed types means the discoverable list cannot offer them, although
            // UpdateEnableState still tests for them.
            m_cbAdvTypeDictConn.Remove(CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED);
            m_cbAdvTypeDictConn.Remove(CyEAdvertisingType.CONNECTABLE_LOW_DIRECTED);
            // Advertisement type for non-connectable role
            m_cbAdvTypeDictNonConn = CyUtils.GetEnumDictionary<CyEAdvertisingType>(ResourceGen.EnumAdvertisingType);
            m_cbAdvTypeDictNonConn.Remove(CyEAdvertisingType.CONNECTABLE_UNDIRECTED);
            m_cbAdvTypeDictNonConn.Remove(CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED);
            m_cbAdvTypeDictNonConn.Remove(CyEAdvertisingType.CONNECTABLE_LOW_DIRECTED);

            // The connectable list is only the initial fill. UpdateUI refills the combo box to
            // match the configuration's discovery mode.
            CyUtils.FillComboFromDictionary(m_cbAdvType, m_cbAdvTypeDictConn);
            // Advertisement filter policy
            m_cbAdvFilterPolicy.DataSource = null;
            m_cbAdvFilterPolicyDictionary = CyUtils.GetEnumDictionary<CyEAdvFilterPolicy>(ResourceGen.EnumAdvFilterPolicy);
            CyUtils.FillComboFromDictionary(m_cbAdvFilterPolicy, m_cbAdvFilterPolicyDictionary);
            // Channel Map
            m_cbChannelMap.DataSource = null;
            m_cbChannelMapDictionary = CyUtils.GetChannelsEnumDictionary(ResourceGen.EnumAdvChannelMap);
            CyUtils.FillComboFromDictionary(m_cbChannelMap, m_cbChannelMapDictionary);
        }

        private void InitConnectionNumeric()
        {
            m_connNumericControls.Add(m_numAdvFastIntervalMin);
            m_connNumericControls.Add(m_numAdvFastIntervalMax);
            m_connNumericControls.Add(m_numAdvReducedIntervalMin);
            m_connNumericControls.Add(m_numAdvReducedIntervalMax);
            m_connNumericControls.Add(m_numAdvFastTimeout);
            m_connNumericControls.Add(m_numAdvReducedTimeout);
            // initial settings for each control
            for (int i = 0; i < m_connNumericControls.Count; i++)
            {
                // The handler is attached to TextChanged, not ValueChanged, so typed text reaches
                // the configuration and validation before the control commits its Value.
                m_connNumericControls[i].TextChanged += num_TextChanged;   
                // Intervals step by 0.625 and timeouts by 1, as decided by GetNumericIncrement.
                m_connNumericControls[i].Increment = (decimal)GetNumericIncrement(m_connNumericControls[i]);
                // Tag holds the unit string: seconds for the two timeouts and milliseconds for the
                // four intervals.
                m_connNumericControls[i].Tag = (m_connNumericControls[i] == m_numAdvFastTimeout || 
                    m_connNumericControls[i] == m_numAdvReducedTimeout) ? 
                    ResourceGen.UnitTimesec : ResourceGen.UnitTimems;
            }

            // initial ranges and min,max values
            CyUtils.SetNumericMinMax(m_numAdvFastTimeout, 1, 65535);
            // The timeout upper bound 65535 is the largest UInt16, so the (UInt16) casts in
            // num_TextChanged and m_chbAdvTimeout_CheckedChanged cannot overflow for in-range
            // values.
            CyUtils.SetNumericMinMax(m_numAdvReducedTimeout, 1, 65535);
            CyUtils.SetNumericMinMax(m_numAdvFastIntervalMin, 20, 10240);
            CyUtils.SetNumericMinMax(m_numAdvFastIntervalMax, 20, 10240);
            // Reduced intervals start at 1000 ms, while fast intervals start at 20 ms. Both share
            // the 10240 ms ceiling.
            CyUtils.SetNumericMinMax(m_numAdvReducedIntervalMin, 1000, 10240);
            CyUtils.SetNumericMinMax(m_numAdvReducedIntervalMax, 1000, 10240);
        }

        #endregion
        #region public methods
        /// <summary>
        /// Update all the controls in GUI
        /// </summary>
        public override void UpdateUI()
        {
            // While true, every handler skips writing to the configuration, so setting the
            // controls below cannot echo back into it or trigger SaveGapConfig.
            m_initialization = true;
            // Comboboxes
            m_cbAdvDiscoveryMode.SelectedValue = AdvertisementConfig.AdvDiscoveryMode;
            // Refills the type combo from the configuration's discovery mode rather than from the
            // combo box, then selects the stored type or the first entry.
            UpdateAdvertisementTypeComboBox();     
            m_cbAdvFilterPolicy.SelectedValue = AdvertisementConfig.AdvFilterPolicy;
            m_cbChannelMap.SelectedValue = AdvertisementConfig.AdvChannelMap;
            // Numeric up/downs
            CyUtils.SetNudValue(m_numAdvFastIntervalMin, AdvertisementConfig.AdvFastScanInterval.Minimum);
            CyUtils.SetNudValue(m_numAdvFastIntervalMax, AdvertisementConfig.AdvFastScanInterval.Maximum);
            CyUtils.SetNudValue(m_numAdvReducedIntervalMin, AdvertisementConfig.AdvReducedScanInterval.Minimum);
            CyUtils.SetNudValue(m_numAdvReducedIntervalMax, AdvertisementConfig.AdvReducedScanInterval.Maximum);
            // Checkboxes
            m_chbSlowAdvInterval.Checked = AdvertisementConfig.EnableReducedAdvertising;
            // Fast Timeout checkbox and NUD control
            if (AdvertisementConfig.AdvFastTimeout == 0)
            {
                // A stored 0 means no fast timeout. The checkbox is cleared and the control shows
                // 30 as a placeholder, so checking the box later stores 30 through
                // m_chbAdvTimeout_CheckedChanged.
                m_chbAdvFastTimeout.Checked = false;
                CyUtils.SetNudValue(m_numAdvFastTimeout, 30);
            }
            else
            {
                m_chbAdvFastTimeout.Checked = true;
                CyUtils.SetNudValue(m_numAdvFastTimeout, AdvertisementConfig.AdvFastTimeout);
            }
            // Reduced Timeout checkbox and NUD control
            if (AdvertisementConfig.AdvReducedTimeout == 0)
            {
                m_chbAdvReducedTimeout.Checked = false;
                // Same scheme for the reduced timeout, with 150 as the placeholder shown when the
                // stored value is 0.
                CyUtils.SetNudValue(m_numAdvReducedTimeout, 150);
            }
            else
            {
                m_chbAdvReducedTimeout.Checked = true;
                CyUtils.SetNudValue(m_numAdvReducedTimeout, AdvertisementConfig.AdvReducedTimeout);
            }
            // Runs after the checkboxes are set because the enable rules read their Checked state.
            UpdateEnableState();
            ValidateAll();
            // Cleared last, so the enable and validation steps above also run without write-back.
            m_initialization = false;
        }

        public override void ChangeConfig()
        {
            // Any Tag that is not a CyPeripheralConfiguration, including null, falls back to a new
            // default peripheral configuration.
            m_peripheralConfig = Tag as CyPeripheralConfiguration ?? new CyPeripheralConfiguration(CyEGapRole.PERIPHERAL, 0);
            UpdateUI();
        }

        public override void ResetDefaults()
        {
            // Only the model is reinitialised for the current role. The controls are not refreshed
            // here.
            AdvertisementConfig.InitAdvertisementParameters(GapRole);
        }
        #region Private methods
        // Update Advertisement type combobox: we have two different dictionaries
        // Change type to non connectable type if discovery mode changed to non discoverable
        private void UpdateAdvertisementTypeComboBox()
        {
            // The type is read before the combo box is refilled, because refilling can raise
            // SelectedValueChanged and the handler may overwrite AdvType.
            CyEAdvertisingType type = AdvertisementConfig.AdvType;
            m_cbAdvType.DataSource = null;
            // NON_DISCOVERABLE gets the non-connectable list, and every other mode gets the
            // discoverable list.
            Dictionary<CyEAdvertisingType, string> dict = (AdvertisementConfig.AdvDiscoveryMode == CyEDiscoveryMode.NON_DISCOVERABLE) ?
                m_cbAdvTypeDictNonConn : m_cbAdvTypeDictConn;
            CyUtils.FillComboFromDictionary(m_cbAdvType, dict);
            // If the type is still present in new dictionary, set the value to the old ones
            if (dict.ContainsKey(type))
            {
                m_cbAdvType.SelectedValue = type;
            }
            else
            {
                // Otherwise select 1st
                m_cbAdvType.SelectedIndex = 0;
            }
            UpdateEnableState();
        }

        /// <summary>
        /// Returns 0.625 for the four interval controls and 1 for the timeouts. The result sets
        /// Increment and also decides whether m_numConnection_ValueChanged rounds.
        /// </summary>
        private double GetNumericIncrement(NumericUpDown num)
        {
            double inc = 1;
            if (num == m_numAdvFastIntervalMin || num == m_numAdvFastIntervalMax ||
                num == m_numAdvReducedIntervalMin || num == m_numAdvReducedIntervalMax)
            {
                // Advertisement interval has 0.625 ms increment step
                inc = 0.625;
            }
            return inc;
        }

        /// <summary>
        /// Updates the enable state of GUI controls
        /// </summary>
        private void UpdateEnableState()
        {
            // The filter policy is disabled only for the two directed advertising types.
            m_cbAdvFilterPolicy.Enabled = AdvertisementConfig.AdvType != CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED &&
                                          AdvertisementConfig.AdvType != CyEAdvertisingType.CONNECTABLE_LOW_DIRECTED;
            m_numAdvFastTimeout.Enabled = m_chbAdvFastTimeout.Checked;
            m_numAdvReducedTimeout.Enabled = m_chbAdvReducedTimeout.Checked;
            // Keep disable if the role is Broadcaster
            m_cbAdvDiscoveryMode.Enabled = !((GapRole == CyEGapRole.BROADCASTER) && (AdvertisementConfig.AdvDiscoveryMode == CyEDiscoveryMode.NON_DISCOVERABLE));
            m_chbSlowAdvInterval.Enabled = m_chbAdvFastTimeout.Checked;
            // Reduced advertising depends on the fast timeout. The slow-interval checkbox needs
            // the fast timeout checked, and the reduced panel also needs EnableReducedAdvertising.
            m_pnlReducedInterval.Enabled = AdvertisementConfig.EnableReducedAdvertising && m_chbAdvFastTimeout.Checked;
        }
        #endregion
        #endregion
        #region Handlers
        private void m_numConnection_ValueChanged(object sender, EventArgs e)
        {
            var num = (NumericUpDown)sender;
            double interval = GetNumericIncrement(num);
            // The increments are doubles, so they are compared with a tolerance. For example,
            // 0.625 differs from 1 by 0.375, so interval controls get rounded to the 0.625 grid,
            // while timeouts (increment 1) are left alone.
            if (Math.Abs(interval - 1) > 0.00001)
            {
                RoundNumericValue(num, GetNumericIncrement(num));
                CyUtils.SetNumericDecimalPlaces(num);
            }
        }

        private void num_TextChanged(object sender, EventArgs e)
        {
            // Validation runs on every keystroke, even during initialization, so error marks
            // follow the text as typed.
            ValidateAll();
            if (m_parameters.GlobalEditMode && !m_initialization)
            {
                var num = (NumericUpDown)sender;
                string s = num.Text;
                double value;
                // Only text that parses and lies inside the control's Minimum..Maximum is stored.
                // Otherwise the configuration keeps its previous value and ValidateAll shows the
                // error.
                if (Double.TryParse(s, out value) &&
                    CyUtils.ValidateDoubleString(s, (double) num.Minimum, (double) num.Maximum))
                {
                    if (sender == m_numAdvFastIntervalMin)
                    {
                        AdvertisementConfig.AdvFastScanInterval.Minimum = value;
                        // Only fast-interval changes notify m_parameters. Reduced-interval changes
                        // are just stored.
                        m_parameters.OnAdvIntervalChanged();
                    }
                    else if (sender == m_numAdvFastIntervalMax)
                    {
                        AdvertisementConfig.AdvFastScanInterval.Maximum = value;
                        m_parameters.OnAdvIntervalChanged();
                    }
                    else if (sender == m_numAdvReducedIntervalMin)
                    {
                        AdvertisementConfig.AdvReducedScanInterval.Minimum = value;
                    }
                    else if (sender == m_numAdvReducedIntervalMax)
                    {
                        AdvertisementConfig.AdvReducedScanInterval.Maximum = value;
                    }
                    else if (sender == m_numAdvFastTimeout)
                    {
                        // Timeouts are rounded to whole units before the cast, so 12.6 becomes 13.
                        AdvertisementConfig.AdvFastTimeout = (UInt16) Math.Round(value);
                    }
                    else if (sender == m_numAdvReducedTimeout)
                    {
                        AdvertisementConfig.AdvReducedTimeout = (UInt16) Math.Round(value);
                    }
                    // Saves after any accepted value, whichever control it came from.
                    m_parameters.SaveGapConfig();
                }
            }
        }

        private void m_cb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode && !m_initialization)
            {
                var cb = sender as ComboBox;
                // SelectedValue can be null, for example while a combo box is being refilled. No
                // field is updated then, but the save below still runs.
                if (cb.SelectedValue != null)
                {
                    if (cb == m_cbAdvDiscoveryMode)
                    {
                        AdvertisementConfig.AdvDiscoveryMode 
                            = CyUtils.GetComboValue<CyEDiscoveryMode>(m_cbAdvDiscoveryMode);
                        // After notifying, the type combo box is refilled, which may select a
                        // different type. For example, NON_DISCOVERABLE forces a non-connectable
                        // type.
                        m_parameters.OnDiscoveryModeChanged();
                        UpdateAdvertisementTypeComboBox();
                    }
                    else if (cb == m_cbAdvType)
                    {
                        AdvertisementConfig.AdvType = 
                            CyUtils.GetComboValue<CyEAdvertisingType>(m_cbAdvType);
                        // A new type can change whether the filter policy is enabled, so the
                        // enable state and errors are recomputed.
                        UpdateEnableState();
                        ValidateAll();
                    }
                    else if (cb == m_cbAdvFilterPolicy)
                    {
                        AdvertisementConfig.AdvFilterPolicy
                            = CyUtils.GetComboValue<CyEAdvFilterPolicy>(m_cbAdvFilterPolicy);
                    }
                    else if (cb == m_cbChannelMap)
                    {
                        AdvertisementConfig.AdvChannelMap
                            = CyUtils.GetComboValue<CyEAdvChannelMap>(m_cbChannelMap);
                    }
                }
                m_parameters.SaveGapConfig();
            }
        }

        private void m_chbSlowAdvInterval_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode && !m_initialization)
            {
                // The reduced-advertising flag is saved first, then the reduced panel's enable
                // state follows it.
                AdvertisementConfig.EnableReducedAdvertising = m_chbSlowAdvInterval.Checked;
                m_parameters.SaveGapConfig();
                UpdateEnableState();
            }
        }

        private void m_chbAdvTimeout_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode && !m_initialization)
            {
                var check = sender as CheckBox;
                if (sender == m_chbAdvFastTimeout)
                {
                    // Checking stores the control's current value, such as the 30 placeholder.
                    // Unchecking stores 0 and also clears the slow-interval checkbox, whose own
                    // handler then turns EnableReducedAdvertising off.
                    AdvertisementConfig.AdvFastTimeout = check.Checked ? (UInt16)m_numAdvFastTimeout.Value : (UInt16)0;
                    m_chbSlowAdvInterval.Checked = false;
                }
                else if (sender == m_chbAdvReducedTimeout)
                {
                    // Works the same as the fast timeout, but it does not touch the slow-interval
                    // checkbox.
                    AdvertisementConfig.AdvReducedTimeout = check.Checked ? (UInt16)m_numAdvReducedTimeout.Value : (UInt16)0;
                }
                UpdateEnableState();
                ValidateAll();
                m_parameters.SaveGapConfig();
            }
        }

        /// <summary>
        /// Attached to the group box and the reduced panel. ValidateAdvTimeoutMax depends on
        /// whether the timeout controls are Enabled, so an enable change requires a fresh
        /// validation.
        /// </summary>
        private void m_gb_EnabledChanged(object sender, EventArgs e)
        {
            ValidateAll();
        }
        #endregion
        #region Validation
        /// <summary>
        /// Checks each numeric control's range, then the min/max pairs, then the cross-field
        /// timeout rules, so later errors are set against the latest per-control state.
        /// </summary>
        private void ValidateAll()
        {
            for (int i = 0; i < m_connNumericControls.Count; i++)
            {
                var num = m_connNumericControls[i];
                CyUtils.ValidateNumeric(num, num.Minimum, num.Maximum, m_errorProvider);
                if (num == m_numAdvFastIntervalMin || num == m_numAdvFastIntervalMax)
                {
                    CyUtils.ValidateNumeric(num, num.Minimum, num.Maximum, m_errorProvider);
                }
            }
            // The fast and reduced intervals are each checked as a min/max pair.
            ValidateMinMaxNumericPair(m_numAdvFastIntervalMin, m_numAdvFastIntervalMax);
            ValidateMinMaxNumericPair(m_numAdvReducedIntervalMin, m_numAdvReducedIntervalMax);
            ValidateAdvTimeoutPresence();
            ValidateAdvTimeoutMax();
            ValidateTimeoutVsInterval(m_numAdvFastTimeout, m_numAdvFastIntervalMin);
            ValidateTimeoutVsInterval(m_numAdvReducedTimeout, m_numAdvReducedIntervalMin);
        }

        private void ValidateAdvTimeoutPresence()
        {
            CyCustErr err = CyConfigValidation.ValidateAdvTimeoutPresence(AdvertisementConfig);
            // The presence error is attached to the fast timeout checkbox. An empty message clears
            // it.
            CyUtils.SetError(m_errorProvider, m_chbAdvFastTimeout, err.IsOK ? String.Empty : err.Message, true);
        }

        private void ValidateAdvTimeoutMax()
        {
            // A disabled timeout control contributes 0 to the maximum-timeout check.
            int           fastTimeout    = 0;
            int           reducedTimeout = 0;
            bool          controlEnabled = true;
            if (m_numAdvFastTimeout.Enabled)
            {
                // Text that is not an integer, such as "12.5" or empty, makes controlEnabled
                // false. The check is then skipped and any earlier error stays in place.
                controlEnabled &= int.TryParse(m_numAdvFastTimeout.Text, out fastTimeout);
            }
            if (m_numAdvReducedTimeout.Enabled)
            {
                controlEnabled &= int.TryParse(m_numAdvReducedTimeout.Text, out reducedTimeout);
            }
            if (controlEnabled)
            {
                CyCustErr err = CyConfigValidation.ValidateAdvTimeoutMax(AdvertisementConfig, fastTimeout,
                                                                         reducedTimeout);
                // The same result message is set on both timeout controls, so one failure marks
                // both.
                CyUtils.SetError(m_errorProvider, m_numAdvFastTimeout, err.IsOK ? String.Empty : err.Message, false);
                CyUtils.SetError(m_errorProvider, m_numAdvReducedTimeout, err.IsOK ? String.Empty : err.Message, false);
            }
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The combo handlers are detached before the data sources are released, so the
                // combo boxes cannot reach m_cb_SelectedValueChanged while they are being
                // released.
                m_cbAdvDiscoveryMode.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbAdvType.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbAdvFilterPolicy.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbChannelMap.SelectedValueChanged -= m_cb_SelectedValueChanged;
                CyUtils.DisposeComboBoxDataSource(m_cbAdvDiscoveryMode);
                CyUtils.DisposeComboBoxDataSource(m_cbAdvType);
                CyUtils.DisposeComboBoxDataSource(m_cbAdvFilterPolicy);
                CyUtils.DisposeComboBoxDataSource(m_cbChannelMap);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Designer-built layout. Property values come from resources, and it wires every interval
        /// and timeout control to m_numConnection_ValueChanged, the combo boxes to
        /// m_cb_SelectedValueChanged, the checkboxes to their CheckedChanged handlers, and the
        /// group box and panel to m_gb_EnabledChanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyPeripheralEditor));
            this.m_numAdvFastTimeout = new System.Windows.Forms.NumericUpDown();
            this.m_cbChannelMap = new System.Windows.Forms.ComboBox();
            this.m_lblChannelMap = new System.Windows.Forms.Label();
            this.m_numAdvReducedIntervalMin = new System.Windows.Forms.NumericUpDown();
            this.m_cbAdvFilterPolicy = new System.Windows.Forms.ComboBox();
            this.label35 = new System.Windows.Forms.Label();
            this.m_lblFilterPolicy = new System.Windows.Forms.Label();
            this.m_numAdvFastIntervalMin = new System.Windows.Forms.NumericUpDown();
            this.label31 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.m_cbAdvType = new System.Windows.Forms.ComboBox();
            this.m_numAdvFastIntervalMax = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.m_numAdvReducedIntervalMax = new System.Windows.Forms.NumericUpDown();
            this.m_cbAdvDiscoveryMode = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.m_gbAdvInterval = new System.Windows.Forms.GroupBox();
            this.m_pnlReducedInterval = new System.Windows.Forms.Panel();
            this.m_chbAdvReducedTimeout = new System.Windows.Forms.CheckBox();
            this.m_numAdvReducedTimeout = new System.Windows.Forms.NumericUpDown();
            this.m_chbAdvFastTimeout = new System.Windows.Forms.CheckBox();
            this.m_chbSlowAdvInterval = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvFastTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvReducedIntervalMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvFastIntervalMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvFastIntervalMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvReducedIntervalMax)).BeginInit();
            this.m_gbAdvInterval.SuspendLayout();
            this.m_pnlReducedInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvReducedTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // m_numAdvFastTimeout
            // 
            resources.ApplyResources(this.m_numAdvFastTimeout, "m_numAdvFastTimeout");
            this.m_numAdvFastTimeout.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numAdvFastTimeout.Name = "m_numAdvFastTimeout";
            this.m_numAdvFastTimeout.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_cbChannelMap
            // 
            this.m_cbChannelMap.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbChannelMap.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbChannelMap, "m_cbChannelMap");
            this.m_cbChannelMap.Name = "m_cbChannelMap";
            this.m_cbChannelMap.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // m_lblChannelMap
            // 
            resources.ApplyResources(this.m_lblChannelMap, "m_lblChannelMap");
            this.m_lblChannelMap.Name = "m_lblChannelMap";
            // 
            // m_numAdvReducedIntervalMin
            // 
            this.m_numAdvReducedIntervalMin.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numAdvReducedIntervalMin, "m_numAdvReducedIntervalMin");
            this.m_numAdvReducedIntervalMin.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numAdvReducedIntervalMin.Name = "m_numAdvReducedIntervalMin";
            this.m_numAdvReducedIntervalMin.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_cbAdvFilterPolicy
            // 
            this.m_cbAdvFilterPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbAdvFilterPolicy.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbAdvFilterPolicy, "m_cbAdvFilterPolicy");
            this.m_cbAdvFilterPolicy.Name = "m_cbAdvFilterPolicy";
            this.m_cbAdvFilterPolicy.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // m_lblFilterPolicy
            // 
            resources.ApplyResources(this.m_lblFilterPolicy, "m_lblFilterPolicy");
            this.m_lblFilterPolicy.Name = "m_lblFilterPolicy";
            // 
            // m_numAdvFastIntervalMin
            // 
            this.m_numAdvFastIntervalMin.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numAdvFastIntervalMin, "m_numAdvFastIntervalMin");
            this.m_numAdvFastIntervalMin.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numAdvFastIntervalMin.Name = "m_numAdvFastIntervalMin";
            this.m_numAdvFastIntervalMin.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // m_cbAdvType
            // 
            this.m_cbAdvType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbAdvType.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbAdvType, "m_cbAdvType");
            this.m_cbAdvType.Name = "m_cbAdvType";
            this.m_cbAdvType.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // m_numAdvFastIntervalMax
            // 
            this.m_numAdvFastIntervalMax.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numAdvFastIntervalMax, "m_numAdvFastIntervalMax");
            this.m_numAdvFastIntervalMax.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numAdvFastIntervalMax.Name = "m_numAdvFastIntervalMax";
            this.m_numAdvFastIntervalMax.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // m_numAdvReducedIntervalMax
            // 
            this.m_numAdvReducedIntervalMax.DecimalPlaces = 3;
            resources.ApplyResources(this.m_numAdvReducedIntervalMax, "m_numAdvReducedIntervalMax");
            this.m_numAdvReducedIntervalMax.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numAdvReducedIntervalMax.Name = "m_numAdvReducedIntervalMax";
            this.m_numAdvReducedIntervalMax.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_cbAdvDiscoveryMode
            // 
            this.m_cbAdvDiscoveryMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbAdvDiscoveryMode.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbAdvDiscoveryMode, "m_cbAdvDiscoveryMode");
            this.m_cbAdvDiscoveryMode.Name = "m_cbAdvDiscoveryMode";
            this.m_cbAdvDiscoveryMode.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // m_gbAdvInterval
            // 
            this.m_gbAdvInterval.Controls.Add(this.m_pnlReducedInterval);
            this.m_gbAdvInterval.Controls.Add(this.m_chbAdvFastTimeout);
            this.m_gbAdvInterval.Controls.Add(this.m_chbSlowAdvInterval);
            this.m_gbAdvInterval.Controls.Add(this.label20);
            this.m_gbAdvInterval.Controls.Add(this.m_numAdvFastTimeout);
            this.m_gbAdvInterval.Controls.Add(this.label29);
            this.m_gbAdvInterval.Controls.Add(this.m_numAdvFastIntervalMax);
            this.m_gbAdvInterval.Controls.Add(this.label31);
            this.m_gbAdvInterval.Controls.Add(this.m_numAdvFastIntervalMin);
            resources.ApplyResources(this.m_gbAdvInterval, "m_gbAdvInterval");
            this.m_gbAdvInterval.Name = "m_gbAdvInterval";
            this.m_gbAdvInterval.TabStop = false;
            this.m_gbAdvInterval.EnabledChanged += new System.EventHandler(this.m_gb_EnabledChanged);
            // 
            // m_pnlReducedInterval
            // 
            this.m_pnlReducedInterval.Controls.Add(this.m_chbAdvReducedTimeout);
            this.m_pnlReducedInterval.Controls.Add(this.label35);
            this.m_pnlReducedInterval.Controls.Add(this.m_numAdvReducedTimeout);
            this.m_pnlReducedInterval.Controls.Add(this.label33);
            this.m_pnlReducedInterval.Controls.Add(this.m_numAdvReducedIntervalMin);
            this.m_pnlReducedInterval.Controls.Add(this.m_numAdvReducedIntervalMax);
            resources.ApplyResources(this.m_pnlReducedInterval, "m_pnlReducedInterval");
            this.m_pnlReducedInterval.Name = "m_pnlReducedInterval";
            this.m_pnlReducedInterval.EnabledChanged += new System.EventHandler(this.m_gb_EnabledChanged);
            // 
            // m_chbAdvReducedTimeout
            // 
            resources.ApplyResources(this.m_chbAdvReducedTimeout, "m_chbAdvReducedTimeout");
            this.m_chbAdvReducedTimeout.Name = "m_chbAdvReducedTimeout";
            this.m_chbAdvReducedTimeout.UseVisualStyleBackColor = true;
            this.m_chbAdvReducedTimeout.CheckedChanged += new System.EventHandler(this.m_chbAdvTimeout_CheckedChanged);
            // 
            // m_numAdvReducedTimeout
            // 
            resources.ApplyResources(this.m_numAdvReducedTimeout, "m_numAdvReducedTimeout");
            this.m_numAdvReducedTimeout.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.m_numAdvReducedTimeout.Name = "m_numAdvReducedTimeout";
            this.m_numAdvReducedTimeout.ValueChanged += new System.EventHandler(this.m_numConnection_ValueChanged);
            // 
            // m_chbAdvFastTimeout
            // 
            resources.ApplyResources(this.m_chbAdvFastTimeout, "m_chbAdvFastTimeout");
            this.m_chbAdvFastTimeout.Name = "m_chbAdvFastTimeout";
            this.m_chbAdvFastTimeout.UseVisualStyleBackColor = true;
            this.m_chbAdvFastTimeout.CheckedChanged += new System.EventHandler(this.m_chbAdvTimeout_CheckedChanged);
            // 
            // m_chbSlowAdvInterval
            // 
            resources.ApplyResources(this.m_chbSlowAdvInterval, "m_chbSlowAdvInterval");
            this.m_chbSlowAdvInterval.Name = "m_chbSlowAdvInterval";
            this.m_chbSlowAdvInterval.UseVisualStyleBackColor = true;
            this.m_chbSlowAdvInterval.CheckedChanged += new System.EventHandler(this.m_chbSlowAdvInterval_CheckedChanged);
            // 
            // CyPeripheralEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_gbAdvInterval);
            this.Controls.Add(this.m_cbChannelMap);
            this.Controls.Add(this.m_lblChannelMap);
            this.Controls.Add(this.m_cbAdvFilterPolicy);
            this.Controls.Add(this.m_lblFilterPolicy);
            this.Controls.Add(this.m_cbAdvType);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.m_cbAdvDiscoveryMode);
            this.Controls.Add(this.label3);
            this.Name = "CyPeripheralEditor";
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvFastTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvReducedIntervalMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvFastIntervalMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvFastIntervalMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvReducedIntervalMax)).EndInit();
            this.m_gbAdvInterval.ResumeLayout(false);
            this.m_gbAdvInterval.PerformLayout();
            this.m_pnlReducedInterval.ResumeLayout(false);
            this.m_pnlReducedInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAdvReducedTimeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
