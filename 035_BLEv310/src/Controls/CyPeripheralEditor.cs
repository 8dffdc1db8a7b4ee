/*
 * Edits a BLE advertising configuration through combo boxes, numeric fields and check boxes, and
 * writes each user change back into the GAP settings. UpdateUI pushes the stored configuration
 * into the controls. The event handlers then write edits back only while
 * m_parameters.GlobalEditMode is true, and each write path ends in SaveGapConfig.
 * UpdateEnableState recomputes which controls are usable from the configuration and the two
 * timeout check boxes. ValidateAll re-checks all six numeric fields and sets error marks through
 * m_errorProvider after most edits. An advertising timeout of 0 is stored when its check box is
 * cleared, and UpdateUI reads 0 back as a cleared check box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BLE_v3_10.Profiles;
using NorleNo.Extensions.Common;

namespace BLE_v3_10.Controls
{
    /// <summary>
    /// The editor holds no copy of the configuration: every control reads from or writes into
    /// AdvertisementConfig or GapConfig.AdvertisementConfig when a handler or UpdateUI runs.
    /// </summary>
    public class CyPeripheralEditor : CyGapEditorBase
    {
        #region Constructors
        public CyPeripheralEditor(CyParameters parameters, ErrorProvider errorProvider)
            : base(parameters, errorProvider)
        {
            // The designer's Maximum of 10000 on each numeric is replaced by InitConnectionNumeric
            // afterwards, so these calls must stay after InitializeComponent.
            InitializeComponent();

            InitComboBoxes();
            InitConnectionNumeric();
        }
        #region Init
        /// <summary>
        /// Each combo is bound to a dictionary of enum value to display text, so SelectedValue
        /// carries the enum value itself.
        /// </summary>
        private void InitComboBoxes()
        {
            // Clearing DataSource first lets FillComboFromDictionary rebind a combo that may
            // already have a source.
            m_cbAdvDiscoveryMode.DataSource = null;
            m_cbDiscoveryModeDictionary = CyUtils.GetEnumDictionary<CyEDiscoveryMode>(ResourceGen.EnumDiscoveryMode);
            CyUtils.FillComboFromDictionary(m_cbAdvDiscoveryMode, m_cbDiscoveryModeDictionary);

            m_cbAdvType.DataSource = null;
            // Two advertising-type lists are kept. The connectable list drops the two directed
            // types. The non-connectable list also drops the undirected connectable type.
            // UpdateAdvertisementTypeComboBox swaps between them by discovery mode.
            m_cbAdvTypeDictConn = CyUtils.GetEnumDictionary<CyEAdvertisingType>(ResourceGen.EnumAdvertisingType);
            m_cbAdvTypeDictConn.Remove(CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED);
            m_cbAdvTypeDictConn.Remove(CyEAdvertisingType.CONNECTABLE_LOW_DIRECTED);
            m_cbAdvTypeDictNonConn = CyUtils.GetEnumDictionary<CyEAdvertisingType>(ResourceGen.EnumAdvertisingType);
            m_cbAdvTypeDictNonConn.Remove(CyEAdvertisingType.CONNECTABLE_UNDIRECTED);
            m_cbAdvTypeDictNonConn.Remove(CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED);
            m_cbAdvTypeDictNonConn.Remove(CyEAdvertisingType.CONNECTABLE_LOW_DIRECTED);
            // The connectable list is only the starting content; UpdateUI replaces it according to
            // the stored discovery mode.
            CyUtils.FillComboFromDictionary(m_cbAdvType, m_cbAdvTypeDictConn);

            m_cbAdvFilterPolicy.DataSource = null;
            m_cbAdvFilterPolicyDictionary = CyUtils.GetEnumDictionary<CyEAdvFilterPolicy>(ResourceGen.EnumAdvFilterPolicy);
            CyUtils.FillComboFromDictionary(m_cbAdvFilterPolicy, m_cbAdvFilterPolicyDictionary);

            m_cbChannelMap.DataSource = null;
            m_cbChannelMapDictionary = CyUtils.GetChannelsEnumDictionary(ResourceGen.EnumAdvChannelMap);
            CyUtils.FillComboFromDictionary(m_cbChannelMap, m_cbChannelMapDictionary);
        }

        private void InitConnectionNumeric()
        {
            // The order of this list sets the order in which ValidateAll checks the fields.
            m_connNumericControls.Add(m_numAdvFastIntervalMin);
            m_connNumericControls.Add(m_numAdvFastIntervalMax);
            m_connNumericControls.Add(m_numAdvReducedIntervalMin);
            m_connNumericControls.Add(m_numAdvReducedIntervalMax);
            m_connNumericControls.Add(m_numAdvFastTimeout);
            m_connNumericControls.Add(m_numAdvReducedTimeout);

            for (Int32 i = 0; i < m_connNumericControls.Count; i++)
            {
                // TextChanged is wired here rather than in the designer, so validation runs on
                // each keystroke and not only once a value is committed.
                m_connNumericControls[i].TextChanged += new EventHandler(numConnection_TextChanged);
                // Interval fields step in 0.625 units, the BLE advertising interval granularity;
                // timeouts step by 1.
                m_connNumericControls[i].Increment = (decimal)GetNumericIncrement(m_connNumericControls[i]);
                // The Tag holds a unit resource: the two timeouts get the UnitTimesec resource and
                // the four intervals get UnitTimems.
                m_connNumericControls[i].Tag = (m_connNumericControls[i] == m_numAdvFastTimeout || m_connNumericControls[i] == m_numAdvReducedTimeout) ? ResourceGen.UnitTimesec : ResourceGen.UnitTimems;
            }

            // Timeouts accept 1 to 65535. A timeout of 0 is not entered here; it is represented by
            // clearing the matching check box.
            CyUtils.SetNumericMinMax(m_numAdvFastTimeout, 1.0, 65535.0);
            CyUtils.SetNumericMinMax(m_numAdvReducedTimeout, 1.0, 65535.0);

            // The reduced intervals start at 1000 while the fast ones start at 20. For example, 20
            // equals 32 steps of 0.625.
            CyUtils.SetNumericMinMax(m_numAdvFastIntervalMin, 20.0, 10240.0);
            CyUtils.SetNumericMinMax(m_numAdvFastIntervalMax, 20.0, 10240.0);
            CyUtils.SetNumericMinMax(m_numAdvReducedIntervalMin, 1000.0, 10240.0);
            CyUtils.SetNumericMinMax(m_numAdvReducedIntervalMax, 1000.0, 10240.0);
        }
        #endregion Init
        #endregion Constructors

        #region Properties

        public override string Title
        {
            get { return "Advertisement settings"; }
        }

        #endregion Properties

        #region IDependable

        /// <summary>
        /// Loads the controls from AdvertisementConfig, then refreshes enable states and error
        /// marks. Setting the controls raises their change handlers, which write back only in edit
        /// mode.
        /// </summary>
        public override void UpdateUI()
        {
            m_cbAdvDiscoveryMode.SelectedValue = AdvertisementConfig.AdvDiscoveryMode;
            // The advertising-type list depends on the discovery mode, so it is rebuilt here
            // instead of simply being assigned.
            UpdateAdvertisementTypeComboBox();
            m_cbAdvFilterPolicy.SelectedValue = AdvertisementConfig.AdvFilterPolicy;
            m_cbChannelMap.SelectedValue = AdvertisementConfig.AdvChannelMap;

            CyUtils.SetNudValue(m_numAdvFastIntervalMin, AdvertisementConfig.AdvFastScanInterval.Minimum);
            CyUtils.SetNudValue(m_numAdvFastIntervalMax, AdvertisementConfig.AdvFastScanInterval.Maximum);
            CyUtils.SetNudValue(m_numAdvReducedIntervalMin, AdvertisementConfig.AdvReducedScanInterval.Minimum);
            CyUtils.SetNudValue(m_numAdvReducedIntervalMax, AdvertisementConfig.AdvReducedScanInterval.Maximum);
            m_chbSlowAdvInterval.Checked = AdvertisementConfig.EnableReducedAdvertising;
            // A stored timeout of 0 means the timeout is off. The box is cleared and the numeric
            // shows a placeholder (30 fast, 150 reduced) that is used if the user re-checks it.
            if (AdvertisementConfig.AdvFastTimeout == 0)
            {
                m_chbAdvFastTimeout.Checked = false;
                CyUtils.SetNudValue(m_numAdvFastTimeout, 30.0);
            }
            else
            {
                m_chbAdvFastTimeout.Checked = true;
                CyUtils.SetNudValue(m_numAdvFastTimeout, AdvertisementConfig.AdvFastTimeout);
            }
            if (AdvertisementConfig.AdvReducedTimeout == 0)
            {
                m_chbAdvReducedTimeout.Checked = false;
                CyUtils.SetNudValue(m_numAdvReducedTimeout, 150.0);
            }
            else
            {
                m_chbAdvReducedTimeout.Checked = true;
                CyUtils.SetNudValue(m_numAdvReducedTimeout, AdvertisementConfig.AdvReducedTimeout);
            }
            
            // Enable states come before validation because some checks depend on which fields are
            // enabled.
            UpdateEnableState();
            ValidateAll();
        }

        /// <summary>
        /// Only the configuration is reset here; the controls show the new values after UpdateUI
        /// runs.
        /// </summary>
        public override void ResetDefaults()
        {
            GapConfig.AdvertisementConfig.InitAdvertisementParameters();

            // A broadcaster is forced to non-discoverable after the generic defaults are applied,
            // overriding whatever InitAdvertisementParameters chose.
            if (m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER)
            {
                GapConfig.AdvertisementConfig.AdvDiscoveryMode = CyEDiscoveryMode.NON_DISCOVERABLE;
            }
        }

        #endregion IDependable

        #region Controls Update

        /// <summary>
        /// Rebuilds the type combo from the list matching the current discovery mode. It keeps the
        /// previous type when that list still contains it, otherwise it falls back to the first
        /// entry. For example, a connectable undirected type becomes entry 0 once the mode turns
        /// non-discoverable.
        /// </summary>
        private void UpdateAdvertisementTypeComboBox()
        {
            // The stored type is read before rebinding, because clearing and refilling the combo
            // can raise SelectedValueChanged and overwrite it.
            CyEAdvertisingType prevSelected = GapConfig.AdvertisementConfig.AdvType;

            m_cbAdvType.DataSource = null;
            var dict = (AdvertisementConfig.AdvDiscoveryMode == CyEDiscoveryMode.NON_DISCOVERABLE) ? m_cbAdvTypeDictNonConn : m_cbAdvTypeDictConn;
            CyUtils.FillComboFromDictionary(m_cbAdvType, dict);

            if (dict.ContainsKey(prevSelected))
            {
                m_cbAdvType.SelectedValue = prevSelected;
            }
            else
            {
                // Selecting index 0 raises SelectedValueChanged, which in edit mode stores that
                // type and runs the interval adjustment in m_cb_SelectedValueChanged.
                m_cbAdvType.SelectedIndex = 0;
            }

            UpdateEnableState();
        }

        #endregion Controls Update

        #region Numerics Update

        /// <summary>
        /// Returns 0.625 for the four interval fields and 1.0 for any other control.
        /// </summary>
        private double GetNumericIncrement(NumericUpDown num)
        {
            double ret = 1.0;
            if (num == m_numAdvFastIntervalMin || num == m_numAdvFastIntervalMax ||
                num == m_numAdvReducedIntervalMin || num == m_numAdvReducedIntervalMax)
            {
                ret = 0.625;
            }

            return ret;
        }

        #endregion Numerics Update

        #region Enable controls

        private void UpdateEnableState()
        {
            // The filter policy is usable only for the types that are not directed advertising.
            m_cbAdvFilterPolicy.Enabled = GapConfig.AdvertisementConfig.AdvType != CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED &&
                                          GapConfig.AdvertisementConfig.AdvType != CyEAdvertisingType.CONNECTABLE_LOW_DIRECTED;

            m_gbAdvInterval.Enabled = GapConfig.AdvertisementConfig.IsAdvIntervalEnabled;
            m_numAdvFastTimeout.Enabled = m_chbAdvFastTimeout.Checked;
            m_numAdvReducedTimeout.Enabled = m_chbAdvReducedTimeout.Checked;

            // The discovery-mode combo is locked only when the role is broadcaster and the mode is
            // already non-discoverable. That pins a broadcaster to the value OnGapRoleChanged or
            // ResetDefaults set.
            m_cbAdvDiscoveryMode.Enabled = (m_parameters.BleConfiguration.Profile.GapRole != CyEGapRole.BROADCASTER) ||
                                           (AdvertisementConfig.AdvDiscoveryMode != CyEDiscoveryMode.NON_DISCOVERABLE);
            // Reduced advertising can be switched on only while a fast timeout is set; its panel
            // needs both that box and the stored flag.
            m_chbSlowAdvInterval.Enabled = m_chbAdvFastTimeout.Checked;
            m_pnlReducedInterval.Enabled = AdvertisementConfig.EnableReducedAdvertising && m_chbAdvFastTimeout.Checked;
        }

        /// <summary>
        /// Does nothing unless the profile reports a peripheral role per IsGapRolePeripheral. For a
        /// broadcaster, setting the combo raises m_cb_SelectedValueChanged, which stores the mode
        /// in edit mode.
        /// </summary>
        public void OnGapRoleChanged()
        {
            if (!m_parameters.BleConfiguration.Profile.IsGapRolePeripheral())
            {
                return;
            }

            if (m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER)
            {
                m_cbAdvDiscoveryMode.SelectedValue = CyEDiscoveryMode.NON_DISCOVERABLE;
            }

            UpdateEnableState();
        }

        #endregion Enable controls

        #region GUI event handlers       

        /// <summary>
        /// First snaps fractional-step fields onto the 0.625 grid and adjusts their decimal places.
        /// Then, in edit mode, it stores the value in the field that matches the sender and saves.
        /// </summary>
        private void m_numConnection_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown num = (NumericUpDown)sender;

            Double incre = GetNumericIncrement(num);
            // The increment is compared with a tolerance instead of ==, so only the 0.625-step
            // interval fields are rounded.
            if (Math.Abs(incre - 1.0) > 0.00001)
            {
                RoundNumericValue(num, GetNumericIncrement(num));
                CyUtils.SetNumericDecimalPlaces(num);
            }

            if (m_parameters.GlobalEditMode)
            {
                Double val = (Double)num.Value;

                if (sender == m_numAdvFastIntervalMin)
                {
                    GapConfig.AdvertisementConfig.AdvFastScanInterval.Minimum = val;
                    // Only changes to the fast interval notify m_parameters through
                    // OnAdvIntervalChanged; reduced interval edits do not.
                    m_parameters.OnAdvIntervalChanged();
                }
                else if (sender == m_numAdvFastIntervalMax)
                {
                    GapConfig.AdvertisementConfig.AdvFastScanInterval.Maximum = val;
                    m_parameters.OnAdvIntervalChanged();
                }
                else if (sender == m_numAdvReducedIntervalMin)
                {
                    GapConfig.AdvertisementConfig.AdvReducedScanInterval.Minimum = val;
                }
                else if (sender == m_numAdvReducedIntervalMax)
                {
                    GapConfig.AdvertisementConfig.AdvReducedScanInterval.Maximum = val;
                }
                else if (sender == m_numAdvFastTimeout)
                {
                    // Timeouts are rounded to whole units before narrowing to UInt16, so 30.6 is
                    // stored as 31. The numeric's range of 1 to 65535 keeps the cast in range.
                    GapConfig.AdvertisementConfig.AdvFastTimeout = (UInt16)Math.Round(val);
                }
                else if (sender == m_numAdvReducedTimeout)
                {
                    GapConfig.AdvertisementConfig.AdvReducedTimeout = (UInt16)Math.Round(val);
                }

                m_parameters.SaveGapConfig();
            }
        }

        /// <summary>
        /// Handles all four combos. It ignores a null SelectedValue, which occurs while a combo is
        /// being rebound, and saves in every edit-mode call.
        /// </summary>
        private void m_cb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                ComboBox cb = sender as ComboBox;

                if (cb.SelectedValue != null)
                {
                    if (cb == m_cbAdvDiscoveryMode)
                    {
                        AdvertisementConfig.AdvDiscoveryMode = CyUtils.GetComboValue<CyEDiscoveryMode>(m_cbAdvDiscoveryMode);

                        m_parameters.OnDiscoveryModeChanged();
                        // A new discovery mode can remove the current advertising type from the
                        // allowed list, so the type combo is rebuilt right after the mode is
                        // stored.
                        UpdateAdvertisementTypeComboBox();
                    }
                    else if (cb == m_cbAdvType)
                    {
                        AdvertisementConfig.AdvType = CyUtils.GetComboValue<CyEAdvertisingType>(m_cbAdvType);

                        // If the new type raises the fast-interval lower bound from
                        // GetAdvIntervalMinFast, the numerics are moved. Setting their Value goes
                        // through m_numConnection_ValueChanged, which stores the value and calls
                        // OnAdvIntervalChanged.
                        if (AdvertisementConfig.AdvFastScanInterval.Minimum < (double)AdvertisementConfig.GetAdvIntervalMinFast())
                        {
                            m_numAdvFastIntervalMin.Value = (decimal)AdvertisementConfig.GetAdvIntervalMinFast();
                        }
                        // The maximum is compared against the minimum bound, but when it falls
                        // below that bound it is reset to GetAdvIntervalMaxFastDefault rather than
                        // to the bound itself.
                        if (AdvertisementConfig.AdvFastScanInterval.Maximum < (double)AdvertisementConfig.GetAdvIntervalMinFast())
                        {
                            m_numAdvFastIntervalMax.Value = (decimal)AdvertisementConfig.GetAdvIntervalMaxFastDefault();
                        }

                        UpdateEnableState();
                        ValidateAll();
                    }
                    else if (cb == m_cbAdvFilterPolicy)
                    {
                        AdvertisementConfig.AdvFilterPolicy = CyUtils.GetComboValue<CyEAdvFilterPolicy>(m_cbAdvFilterPolicy);
                    }
                    else if (cb == m_cbChannelMap)
                    {
                        AdvertisementConfig.AdvChannelMap = CyUtils.GetComboValue<CyEAdvChannelMap>(m_cbChannelMap);
                    }
                }
                m_parameters.SaveGapConfig();
            }
        }

        private void m_chbSlowAdvInterval_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                AdvertisementConfig.EnableReducedAdvertising = m_chbSlowAdvInterval.Checked;
                m_parameters.SaveGapConfig();
                UpdateEnableState();
            }
        }

        /// <summary>
        /// Shared by both timeout check boxes. When a box is checked, the numeric's value is
        /// stored; when it is cleared, 0 is stored. The decimal-to-UInt16 cast here truncates,
        /// unlike the rounding in m_numConnection_ValueChanged.
        /// </summary>
        private void m_chbAdvTimeout_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                CheckBox chb = sender as CheckBox;

                if (sender == m_chbAdvFastTimeout)
                {
                    AdvertisementConfig.AdvFastTimeout = (chb.Checked ? (UInt16)m_numAdvFastTimeout.Value : (UInt16)0);
                    // Any toggle of the fast timeout clears reduced advertising. This raises
                    // m_chbSlowAdvInterval_CheckedChanged, which stores false and saves before the
                    // rest of this handler runs.
                    m_chbSlowAdvInterval.Checked = false; 
                }
                else if (sender == m_chbAdvReducedTimeout)
                {
                    AdvertisementConfig.AdvReducedTimeout = (chb.Checked ? (UInt16)m_numAdvReducedTimeout.Value : (UInt16)0);
                }

                UpdateEnableState();
                ValidateAll();
                m_parameters.SaveGapConfig();
            }
        }

        private void numConnection_TextChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                ValidateAll();
            }
        }

        /// <summary>
        /// Wired to EnabledChanged on both the interval group box and the reduced-interval panel,
        /// so error marks are refreshed whenever those sections are enabled or disabled.
        /// </summary>
        private void m_gb_EnabledChanged(object sender, EventArgs e)
        {
            ValidateAll();
        }

        #endregion GUI event handlers

        #region Validation

        /// <summary>
        /// Checks each field against its own Minimum and Maximum. It then checks the min/max pairs,
        /// the presence of a timeout, the timeout maximum and each timeout against its interval
        /// minimum.
        /// </summary>
        private void ValidateAll()
        {
            for (Int32 i = 0; i < m_connNumericControls.Count; i++)
            {
                NumericUpDown currCtrl = m_connNumericControls[i];
                CyUtils.ValidateNumeric(currCtrl, currCtrl.Minimum, currCtrl.Maximum, m_errorProvider);
                if (currCtrl == m_numAdvFastIntervalMin || currCtrl == m_numAdvFastIntervalMax)
                {
                    // The fast-interval fields get a second range check whose lower bound comes
                    // from GetAdvIntervalMinFast, which depends on the advertising type.
                    CyUtils.ValidateNumeric(currCtrl, AdvertisementConfig.GetAdvIntervalMinFast(), currCtrl.Maximum, m_errorProvider);
                }
            }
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
            // A timeout-presence error is shown on the fast-timeout check box rather than on a
            // numeric field.
            CyUtils.SetError(m_errorProvider, m_chbAdvFastTimeout, err.IsOK ? string.Empty : err.Message, true);
        }

        private void ValidateAdvTimeoutMax()
        {
            Int32 val1, val2;
            Boolean ok = true;
            // The raw text is parsed instead of Value, so that text typed but not yet committed is
            // checked. The &= keeps evaluating the second parse even if the first fails.
            ok &= Int32.TryParse(m_numAdvFastTimeout.Text, out val1);
            ok &= Int32.TryParse(m_numAdvReducedTimeout.Text, out val2);
            
            // If either text is not a whole number (empty, or 12.5), this check is skipped and
            // both fields keep their previous marks.
            if (ok)
            {
                CyCustErr err = CyConfigValidation.ValidateAdvTimeoutMax(AdvertisementConfig, val1, val2);
                // Both timeout fields receive the same result, so one error marks both fields.
                CyUtils.SetError(m_errorProvider, m_numAdvFastTimeout, err.IsOK ? string.Empty : err.Message, false);
                CyUtils.SetError(m_errorProvider, m_numAdvReducedTimeout, err.IsOK ? string.Empty : err.Message, false);
            }
        }
        #endregion Validation

        #region Data members
        /// <summary>
        /// The six numeric fields that share the TextChanged wiring, the step and unit setup, and
        /// validation.
        /// </summary>
        readonly List<NumericUpDown> m_connNumericControls = new List<NumericUpDown>();

        /// <summary>
        /// These dictionaries are the bound data for the combos; the two advertising-type
        /// dictionaries are fixed subsets built in InitComboBoxes.
        /// </summary>
        Dictionary<CyEDiscoveryMode, String> m_cbDiscoveryModeDictionary = new Dictionary<CyEDiscoveryMode, string>();
        Dictionary<CyEAdvertisingType, String> m_cbAdvTypeDictConn = new Dictionary<CyEAdvertisingType, string>();
        Dictionary<CyEAdvertisingType, String> m_cbAdvTypeDictNonConn = new Dictionary<CyEAdvertisingType, string>();
        Dictionary<CyEAdvFilterPolicy, String> m_cbAdvFilterPolicyDictionary = new Dictionary<CyEAdvFilterPolicy, string>();
        Dictionary<CyEAdvChannelMap, String> m_cbChannelMapDictionary = new Dictionary<CyEAdvChannelMap, string>();
        private IContainer components;
        private ComboBox m_cbChannelMap;
        private Label m_lblChannelMap;
        private ComboBox m_cbAdvFilterPolicy;
        private Label m_lblFilterPolicy;
        private ComboBox m_cbAdvType;
        private Label label7;
        private ComboBox m_cbAdvDiscoveryMode;
        private Label label3;
        private NumericUpDown m_numAdvFastTimeout;
        private NumericUpDown m_numAdvReducedIntervalMin;
        private Label label35;
        private NumericUpDown m_numAdvFastIntervalMin;
        private Label label31;
        private Label label33;
        private NumericUpDown m_numAdvFastIntervalMax;
        private NumericUpDown m_numAdvReducedIntervalMax;
        private Label label29;
        private Label label20;
        private GroupBox m_gbAdvInterval;
        private CheckBox m_chbSlowAdvInterval;
        private NumericUpDown m_numAdvReducedTimeout;
        private Panel m_pnlReducedInterval;
        private CheckBox m_chbAdvFastTimeout;
        private CheckBox m_chbAdvReducedTimeout;
        #endregion Data members

        #region Dispose

        /// <summary>
        /// The combo handlers are detached before the data sources are released, so any selection
        /// change raised during release does not reach m_cb_SelectedValueChanged and SaveGapConfig.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                m_cbAdvDiscoveryMode.SelectedValueChanged -= new EventHandler(m_cb_SelectedValueChanged);
                m_cbAdvType.SelectedValueChanged -= new EventHandler(m_cb_SelectedValueChanged);
                m_cbAdvFilterPolicy.SelectedValueChanged -= new EventHandler(m_cb_SelectedValueChanged);
                m_cbChannelMap.SelectedValueChanged -= new EventHandler(m_cb_SelectedValueChanged);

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

        #endregion Dispose

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and lays out the controls and wires the ValueChanged, SelectedValueChanged,
        /// CheckedChanged and EnabledChanged handlers. The numeric limits set here are later
        /// overridden by InitConnectionNumeric.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyPeripheralEditor));
            m_numAdvFastTimeout = new System.Windows.Forms.NumericUpDown();
            m_cbChannelMap = new System.Windows.Forms.ComboBox();
            m_lblChannelMap = new System.Windows.Forms.Label();
            m_numAdvReducedIntervalMin = new System.Windows.Forms.NumericUpDown();
            m_cbAdvFilterPolicy = new System.Windows.Forms.ComboBox();
            label35 = new System.Windows.Forms.Label();
            m_lblFilterPolicy = new System.Windows.Forms.Label();
            m_numAdvFastIntervalMin = new System.Windows.Forms.NumericUpDown();
            label31 = new System.Windows.Forms.Label();
            label33 = new System.Windows.Forms.Label();
            m_cbAdvType = new System.Windows.Forms.ComboBox();
            m_numAdvFastIntervalMax = new System.Windows.Forms.NumericUpDown();
            label7 = new System.Windows.Forms.Label();
            m_numAdvReducedIntervalMax = new System.Windows.Forms.NumericUpDown();
            m_cbAdvDiscoveryMode = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            label29 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            m_gbAdvInterval = new System.Windows.Forms.GroupBox();
            m_pnlReducedInterval = new System.Windows.Forms.Panel();
            m_chbAdvReducedTimeout = new System.Windows.Forms.CheckBox();
            m_numAdvReducedTimeout = new System.Windows.Forms.NumericUpDown();
            m_chbAdvFastTimeout = new System.Windows.Forms.CheckBox();
            m_chbSlowAdvInterval = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(m_numAdvFastTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_numAdvReducedIntervalMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_numAdvFastIntervalMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_numAdvFastIntervalMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(m_numAdvReducedIntervalMax)).BeginInit();
            m_gbAdvInterval.SuspendLayout();
            m_pnlReducedInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(m_numAdvReducedTimeout)).BeginInit();
            SuspendLayout();
            // 
            // m_numAdvFastTimeout
            // 
            resources.ApplyResources(m_numAdvFastTimeout, "m_numAdvFastTimeout");
            m_numAdvFastTimeout.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            m_numAdvFastTimeout.Name = "m_numAdvFastTimeout";
            m_numAdvFastTimeout.ValueChanged += new System.EventHandler(m_numConnection_ValueChanged);
            // 
            // m_cbChannelMap
            // 
            m_cbChannelMap.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_cbChannelMap.FormattingEnabled = true;
            resources.ApplyResources(m_cbChannelMap, "m_cbChannelMap");
            m_cbChannelMap.Name = "m_cbChannelMap";
            m_cbChannelMap.SelectedValueChanged += new System.EventHandler(m_cb_SelectedValueChanged);
            // 
            // m_lblChannelMap
            // 
            resources.ApplyResources(m_lblChannelMap, "m_lblChannelMap");
            m_lblChannelMap.Name = "m_lblChannelMap";
            // 
            // m_numAdvReducedIntervalMin
            // 
            m_numAdvReducedIntervalMin.DecimalPlaces = 3;
            resources.ApplyResources(m_numAdvReducedIntervalMin, "m_numAdvReducedIntervalMin");
            m_numAdvReducedIntervalMin.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            m_numAdvReducedIntervalMin.Name = "m_numAdvReducedIntervalMin";
            m_numAdvReducedIntervalMin.ValueChanged += new System.EventHandler(m_numConnection_ValueChanged);
            // 
            // m_cbAdvFilterPolicy
            // 
            m_cbAdvFilterPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_cbAdvFilterPolicy.FormattingEnabled = true;
            resources.ApplyResources(m_cbAdvFilterPolicy, "m_cbAdvFilterPolicy");
            m_cbAdvFilterPolicy.Name = "m_cbAdvFilterPolicy";
            m_cbAdvFilterPolicy.SelectedValueChanged += new System.EventHandler(m_cb_SelectedValueChanged);
            // 
            // label35
            // 
            resources.ApplyResources(label35, "label35");
            label35.Name = "label35";
            // 
            // m_lblFilterPolicy
            // 
            resources.ApplyResources(m_lblFilterPolicy, "m_lblFilterPolicy");
            m_lblFilterPolicy.Name = "m_lblFilterPolicy";
            // 
            // m_numAdvFastIntervalMin
            // 
            m_numAdvFastIntervalMin.DecimalPlaces = 3;
            resources.ApplyResources(m_numAdvFastIntervalMin, "m_numAdvFastIntervalMin");
            m_numAdvFastIntervalMin.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            m_numAdvFastIntervalMin.Name = "m_numAdvFastIntervalMin";
            m_numAdvFastIntervalMin.ValueChanged += new System.EventHandler(m_numConnection_ValueChanged);
            // 
            // label31
            // 
            resources.ApplyResources(label31, "label31");
            label31.Name = "label31";
            // 
            // label33
            // 
            resources.ApplyResources(label33, "label33");
            label33.Name = "label33";
            // 
            // m_cbAdvType
            // 
            m_cbAdvType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_cbAdvType.FormattingEnabled = true;
            resources.ApplyResources(m_cbAdvType, "m_cbAdvType");
            m_cbAdvType.Name = "m_cbAdvType";
            m_cbAdvType.SelectedValueChanged += new System.EventHandler(m_cb_SelectedValueChanged);
            // 
            // m_numAdvFastIntervalMax
            // 
            m_numAdvFastIntervalMax.DecimalPlaces = 3;
            resources.ApplyResources(m_numAdvFastIntervalMax, "m_numAdvFastIntervalMax");
            m_numAdvFastIntervalMax.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            m_numAdvFastIntervalMax.Name = "m_numAdvFastIntervalMax";
            m_numAdvFastIntervalMax.ValueChanged += new System.EventHandler(m_numConnection_ValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // m_numAdvReducedIntervalMax
            // 
            m_numAdvReducedIntervalMax.DecimalPlaces = 3;
            resources.ApplyResources(m_numAdvReducedIntervalMax, "m_numAdvReducedIntervalMax");
            m_numAdvReducedIntervalMax.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            m_numAdvReducedIntervalMax.Name = "m_numAdvReducedIntervalMax";
            m_numAdvReducedIntervalMax.ValueChanged += new System.EventHandler(m_numConnection_ValueChanged);
            // 
            // m_cbAdvDiscoveryMode
            // 
            m_cbAdvDiscoveryMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_cbAdvDiscoveryMode.FormattingEnabled = true;
            resources.ApplyResources(m_cbAdvDiscoveryMode, "m_cbAdvDiscoveryMode");
            m_cbAdvDiscoveryMode.Name = "m_cbAdvDiscoveryMode";
            m_cbAdvDiscoveryMode.SelectedValueChanged += new System.EventHandler(m_cb_SelectedValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label29
            // 
            resources.ApplyResources(label29, "label29");
            label29.Name = "label29";
            // 
            // label20
            // 
            resources.ApplyResources(label20, "label20");
            label20.Name = "label20";
            // 
            // m_gbAdvInterval
            // 
            m_gbAdvInterval.Controls.Add(m_pnlReducedInterval);
            m_gbAdvInterval.Controls.Add(m_chbAdvFastTimeout);
            m_gbAdvInterval.Controls.Add(m_chbSlowAdvInterval);
            m_gbAdvInterval.Controls.Add(label20);
            m_gbAdvInterval.Controls.Add(m_numAdvFastTimeout);
            m_gbAdvInterval.Controls.Add(label29);
            m_gbAdvInterval.Controls.Add(m_numAdvFastIntervalMax);
            m_gbAdvInterval.Controls.Add(label31);
            m_gbAdvInterval.Controls.Add(m_numAdvFastIntervalMin);
            resources.ApplyResources(m_gbAdvInterval, "m_gbAdvInterval");
            m_gbAdvInterval.Name = "m_gbAdvInterval";
            m_gbAdvInterval.TabStop = false;
            m_gbAdvInterval.EnabledChanged += new System.EventHandler(m_gb_EnabledChanged);
            // 
            // m_pnlReducedInterval
            // 
            m_pnlReducedInterval.Controls.Add(m_chbAdvReducedTimeout);
            m_pnlReducedInterval.Controls.Add(label35);
            m_pnlReducedInterval.Controls.Add(m_numAdvReducedTimeout);
            m_pnlReducedInterval.Controls.Add(label33);
            m_pnlReducedInterval.Controls.Add(m_numAdvReducedIntervalMin);
            m_pnlReducedInterval.Controls.Add(m_numAdvReducedIntervalMax);
            resources.ApplyResources(m_pnlReducedInterval, "m_pnlReducedInterval");
            m_pnlReducedInterval.Name = "m_pnlReducedInterval";
            m_pnlReducedInterval.EnabledChanged += new System.EventHandler(m_gb_EnabledChanged);
            // 
            // m_chbAdvReducedTimeout
            // 
            resources.ApplyResources(m_chbAdvReducedTimeout, "m_chbAdvReducedTimeout");
            m_chbAdvReducedTimeout.Name = "m_chbAdvReducedTimeout";
            m_chbAdvReducedTimeout.UseVisualStyleBackColor = true;
            m_chbAdvReducedTimeout.CheckedChanged += new System.EventHandler(m_chbAdvTimeout_CheckedChanged);
            // 
            // m_numAdvReducedTimeout
            // 
            resources.ApplyResources(m_numAdvReducedTimeout, "m_numAdvReducedTimeout");
            m_numAdvReducedTimeout.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            m_numAdvReducedTimeout.Name = "m_numAdvReducedTimeout";
            m_numAdvReducedTimeout.ValueChanged += new System.EventHandler(m_numConnection_ValueChanged);
            // 
            // m_chbAdvFastTimeout
            // 
            resources.ApplyResources(m_chbAdvFastTimeout, "m_chbAdvFastTimeout");
            m_chbAdvFastTimeout.Name = "m_chbAdvFastTimeout";
            m_chbAdvFastTimeout.UseVisualStyleBackColor = true;
            m_chbAdvFastTimeout.CheckedChanged += new System.EventHandler(m_chbAdvTimeout_CheckedChanged);
            // 
            // m_chbSlowAdvInterval
            // 
            resources.ApplyResources(m_chbSlowAdvInterval, "m_chbSlowAdvInterval");
            m_chbSlowAdvInterval.Name = "m_chbSlowAdvInterval";
            m_chbSlowAdvInterval.UseVisualStyleBackColor = true;
            m_chbSlowAdvInterval.CheckedChanged += new System.EventHandler(m_chbSlowAdvInterval_CheckedChanged);
            // 
            // CyPeripheralEditor
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(m_gbAdvInterval);
            Controls.Add(m_cbChannelMap);
            Controls.Add(m_lblChannelMap);
            Controls.Add(m_cbAdvFilterPolicy);
            Controls.Add(m_lblFilterPolicy);
            Controls.Add(m_cbAdvType);
            Controls.Add(label7);
            Controls.Add(m_cbAdvDiscoveryMode);
            Controls.Add(label3);
            Name = "CyPeripheralEditor";
            ((System.ComponentModel.ISupportInitialize)(m_numAdvFastTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_numAdvReducedIntervalMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_numAdvFastIntervalMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_numAdvFastIntervalMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(m_numAdvReducedIntervalMax)).EndInit();
            m_gbAdvInterval.ResumeLayout(false);
            m_gbAdvInterval.PerformLayout();
            m_pnlReducedInterval.ResumeLayout(false);
            m_pnlReducedInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(m_numAdvReducedTimeout)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
