/*
 * Edits the advertisement part of the GAP configuration through four combo boxes, three checkboxes
 * and six numeric controls, writing each accepted change straight into AdvertisementConfig and
 * then calling m_parameters.SaveGapConfig. UpdateUI pushes the stored configuration into the
 * controls, after which UpdateEnableState decides which controls are usable and ValidateAll sets
 * or clears the error marks. The control handlers leave the configuration alone unless
 * m_parameters.GlobalEditMode is set, although the numeric TextChanged handler validates either
 * way. The advertising-type list follows the discovery mode: non-discoverable mode shows the list
 * without any connectable types, and the two directed types are never offered. ValidateAll walks
 * m_connNumericControls, so it covers the numerics only after InitConnectionNumeric has filled
 * that list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using BLE_v3_64.Profiles;

namespace BLE_v3_64.Controls
{
    /// <summary>
    /// Advertisement parameters editor
    /// </summary>
    public class CyPeripheralEditor : CyGapEditorBase
    {
        #region Private fields

        /// <summary>
        /// The six interval and timeout numerics that share numConnection_TextChanged and the
        /// per-control checks in ValidateAll. The order in which they are added does not matter,
        /// because every handler identifies a control by reference.
        /// </summary>
        private readonly List<NumericUpDown> m_connNumericControls = new List<NumericUpDown>();

        private Dictionary<CyEDiscoveryMode, string> m_cbDiscoveryModeDictionary = new Dictionary<CyEDiscoveryMode, string>();
        /// <summary>
        /// Advertising-type lists for the two discovery-mode cases: the Conn list lacks only the
        /// two directed types, and the NonConn list also lacks CONNECTABLE_UNDIRECTED.
        /// UpdateAdvertisementTypeComboBox swaps between them.
        /// </summary>
        private Dictionary<CyEAdvertisingType, string> m_cbAdvTypeDictConn = new Dictionary<CyEAdvertisingType, string>();
        private Dictionary<CyEAdvertisingType, string> m_cbAdvTypeDictNonConn = new Dictionary<CyEAdvertisingType, string>();
        private Dictionary<CyEAdvFilterPolicy, string> m_cbAdvFilterPolicyDictionary = new Dictionary<CyEAdvFilterPolicy, string>();
        private Dictionary<CyEAdvChannelMap, string> m_cbChannelMapDictionary = new Dictionary<CyEAdvChannelMap, string>();

        #endregion

        #region Properties

        public override string Title { get { return "Advertisement settings"; } }

        #endregion

        #region Constructor

        public CyPeripheralEditor(CyParameters parameters, ErrorProvider errorProvider)
            : base(parameters, errorProvider)
        {
            // The designer controls must exist before the combos are filled and the numerics are
            // registered.
            InitializeComponent();

            InitComboBoxes();
            InitConnectionNumeric();
        }

        private void InitComboBoxes()
        {
            // The old data source is cleared before each combo is refilled from a dictionary that
            // maps an enum value to its display text.
            m_cbAdvDiscoveryMode.DataSource = null;
            m_cbDiscoveryModeDictionary = CyUtils.GetEnumDictionary<CyEDiscoveryMode>(ResourceGen.EnumDiscoveryMode);
            CyUtils.FillComboFromDictionary(m_cbAdvDiscoveryMode, m_cbDiscoveryModeDictionary);

            m_cbAdvType.DataSource = null;
            m_cbAdvTypeDictConn = CyUtils.GetEnumDictionary<CyEAdvertisingType>(ResourceGen.EnumAdvertisingType);
            // Directed types are removed from both lists, so the user can never pick them here;
            // UpdateEnableState still allows for them if they come from the stored configuration.
            m_cbAdvTypeDictConn.Remove(CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED);
            m_cbAdvTypeDictConn.Remove(CyEAdvertisingType.CONNECTABLE_LOW_DIRECTED);
            m_cbAdvTypeDictNonConn = CyUtils.GetEnumDictionary<CyEAdvertisingType>(ResourceGen.EnumAdvertisingType);
            m_cbAdvTypeDictNonConn.Remove(CyEAdvertisingType.CONNECTABLE_UNDIRECTED);
            m_cbAdvTypeDictNonConn.Remove(CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED);
            m_cbAdvTypeDictNonConn.Remove(CyEAdvertisingType.CONNECTABLE_LOW_DIRECTED);
            // Starts with the connectable list; UpdateUI later swaps in the right list for the
            // stored discovery mode.
            CyUtils.FillComboFromDictionary(m_cbAdvType, m_cbAdvTypeDictConn);

            m_cbAdvFilterPolicy.DataSource = null;
            m_cbAdvFilterPolicyDictionary = CyUtils.GetEnumDictionary<CyEAdvFilterPolicy>(ResourceGen.EnumAdvFilterPolicy);
            CyUtils.FillComboFromDictionary(m_cbAdvFilterPolicy, m_cbAdvFilterPolicyDictionary);

            m_cbChannelMap.DataSource = null;
            m_cbChannelMapDictionary = CyUtils.GetChannelsEnumDictionary(ResourceGen.EnumAdvChannelMap);
            CyUtils.FillComboFromDictionary(m_cbChannelMap, m_cbChannelMapDictionary);
        }

        #region Numeric controls

        /// <summary>
        /// Registers the numerics for shared handling and sets their step, unit tag and range.
        /// These ranges replace the designer Maximum of 10000 on every control.
        /// </summary>
        private void InitConnectionNumeric()
        {
            m_connNumericControls.Add(m_numAdvFastIntervalMin);
            m_connNumericControls.Add(m_numAdvFastIntervalMax);
            m_connNumericControls.Add(m_numAdvReducedIntervalMin);
            m_connNumericControls.Add(m_numAdvReducedIntervalMax);
            m_connNumericControls.Add(m_numAdvFastTimeout);
            m_connNumericControls.Add(m_numAdvReducedTimeout);

            for (int i = 0; i < m_connNumericControls.Count; i++)
            {
                // TextChanged is wired here, while ValueChanged is wired in InitializeComponent,
                // so typed text and spin changes reach both handlers.
                m_connNumericControls[i].TextChanged += numConnection_TextChanged;
                // Interval controls step by 0.625 and timeouts by 1; see GetNumericIncrement.
                m_connNumericControls[i].Increment = (decimal)GetNumericIncrement(m_connNumericControls[i]);
                // Timeout controls in sec
                m_connNumericControls[i].Tag = (m_connNumericControls[i] == m_numAdvFastTimeout ||
                    m_connNumericControls[i] == m_numAdvReducedTimeout) ? ResourceGen.UnitTimesec : ResourceGen.UnitTimems;
            }

            // Advertising timeouts 1 to 65535 sec
            CyUtils.SetNumericMinMax(m_numAdvFastTimeout, 1.0, 65535.0);
            CyUtils.SetNumericMinMax(m_numAdvReducedTimeout, 1.0, 65535.0);
            // 20 to 10240 ms 
            CyUtils.SetNumericMinMax(m_numAdvFastIntervalMin, 20.0, 10240.0);
            CyUtils.SetNumericMinMax(m_numAdvFastIntervalMax, 20.0, 10240.0);
            // Reduced intervals have a floor of 1000 ms, compared with 20 ms for the fast
            // intervals.
            CyUtils.SetNumericMinMax(m_numAdvReducedIntervalMin, 1000.0, 10240.0);
            CyUtils.SetNumericMinMax(m_numAdvReducedIntervalMax, 1000.0, 10240.0);
        }

        #endregion
        #endregion

        #region Private methods

        #region Overrides

        /// <summary>
        /// Updates controls with new values
        /// </summary>
        public override void UpdateUI()
        {
            // Reads every value from AdvertisementConfig rather than from the controls.
            m_cbAdvDiscoveryMode.SelectedValue = AdvertisementConfig.AdvDiscoveryMode;
            // The type combo is rebuilt instead of just being selected, so that its item list
            // matches the stored discovery mode.
            UpdateAdvertisementTypeComboBox();
            m_cbAdvFilterPolicy.SelectedValue = AdvertisementConfig.AdvFilterPolicy;
            m_cbChannelMap.SelectedValue = AdvertisementConfig.AdvChannelMap;
            // Advertisement interval
            CyUtils.SetNudValue(m_numAdvFastIntervalMin, AdvertisementConfig.AdvFastScanInterval.Minimum);
            CyUtils.SetNudValue(m_numAdvFastIntervalMax, AdvertisementConfig.AdvFastScanInterval.Maximum);
            CyUtils.SetNudValue(m_numAdvReducedIntervalMin, AdvertisementConfig.AdvReducedScanInterval.Minimum);
            CyUtils.SetNudValue(m_numAdvReducedIntervalMax, AdvertisementConfig.AdvReducedScanInterval.Maximum);
            m_chbSlowAdvInterval.Checked = AdvertisementConfig.EnableReducedAdvertising;
            // A stored timeout of 0 means disabled. The box is unchecked and the numeric shows a
            // placeholder (30 for fast, 150 for reduced), so checking the box later stores that
            // value through m_chbAdvTimeout_CheckedChanged.
            if (AdvertisementConfig.AdvFastTimeout == 0)
            {
                m_chbAdvFastTimeout.Checked = false;
                CyUtils.SetNudValue(m_numAdvFastTimeout, 30.0);
            }
            else
            {
                // Fast timeout enabled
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
                // Reduced timeout enabled
                m_chbAdvReducedTimeout.Checked = true;
                CyUtils.SetNudValue(m_numAdvReducedTimeout, AdvertisementConfig.AdvReducedTimeout);
            }

            // Enable state depends on profile
            UpdateEnableState();
            // Validation runs after the enable state is set, because a disabled group box or panel
            // changes what is validated.
            ValidateAll();
        }

        /// <summary>
        /// Resets customizer parameters to default.
        /// </summary>
        public override void ResetDefaults()
        {
            // Advertisements
            GapConfig.AdvertisementConfig.InitAdvertisementParameters();

            // Only the configuration is reset here; the controls show the new values only once
            // UpdateUI runs. For a broadcaster the discovery mode is forced to non-discoverable,
            // which matches OnGapRoleChanged and the discovery-mode lock in UpdateEnableState.
            if (m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER)
            {
                GapConfig.AdvertisementConfig.AdvDiscoveryMode = CyEDiscoveryMode.NON_DISCOVERABLE;
            }
        }
        /// <summary>
        /// Update the contents of the Advertisement Type combobox
        /// </summary>
        private void UpdateAdvertisementTypeComboBox()
        {
            // The current type is captured before the combo is cleared and refilled, so the
            // previous choice can be restored if the new list still holds it.
            CyEAdvertisingType oldAdvType = GapConfig.AdvertisementConfig.AdvType;
            m_cbAdvType.DataSource = null;
            Dictionary<CyEAdvertisingType, string> advTypeDict = (AdvertisementConfig.AdvDiscoveryMode == CyEDiscoveryMode.NON_DISCOVERABLE) ?
                m_cbAdvTypeDictNonConn : m_cbAdvTypeDictConn;
            CyUtils.FillComboFromDictionary(m_cbAdvType, advTypeDict);
            // Example: switching to NON_DISCOVERABLE while the type is CONNECTABLE_UNDIRECTED
            // finds no such key in the non-connectable list, so the first entry is selected
            // instead.
            if (advTypeDict.ContainsKey(oldAdvType))
            {
                m_cbAdvType.SelectedValue = oldAdvType;
            }
            else
            {
                m_cbAdvType.SelectedIndex = 0;
            }
            // A changed type can switch the filter policy on or off, so the enable state is
            // recomputed.
            UpdateEnableState();
        }
        /// <summary>
        /// Gets numeric increment value (0.625 ms for interval and 1 for other)
        /// </summary>
        /// <param name="num">Numeric control the increment value required</param>
        /// <returns>Value of the numeric increment</returns>
        private double GetNumericIncrement(NumericUpDown num)
        {
            // A 0.625 step makes interval values multiples of 0.625 ms; for example, the 20 ms
            // floor is 32 steps and the 10240 ms ceiling is 16384 steps.
            double increment = 1;

            // Advertisements interval
            if (num == m_numAdvFastIntervalMin || num == m_numAdvFastIntervalMax ||
                num == m_numAdvReducedIntervalMin || num == m_numAdvReducedIntervalMax)
            {
                increment = 0.625;
            }

            return increment;
        }

        /// <summary>
        /// Updates editor state depends on GAP and GATT roles
        /// </summary>
        private void UpdateEnableState()
        {
            // The filter policy can be edited only for non-directed advertising types.
            m_cbAdvFilterPolicy.Enabled = ((GapConfig.AdvertisementConfig.AdvType != CyEAdvertisingType.CONNECTABLE_HIGH_DIRECTED) &&
                (GapConfig.AdvertisementConfig.AdvType != CyEAdvertisingType.CONNECTABLE_LOW_DIRECTED));
            m_gbAdvInterval.Enabled = GapConfig.AdvertisementConfig.IsAdvIntervalEnabled;
            m_numAdvFastTimeout.Enabled = m_chbAdvFastTimeout.Checked;
            m_numAdvReducedTimeout.Enabled = m_chbAdvReducedTimeout.Checked;
            // The discovery mode stays editable unless the role is broadcaster and the mode is
            // already non-discoverable.
            m_cbAdvDiscoveryMode.Enabled = m_parameters.BleConfiguration.Profile.GapRole != CyEGapRole.BROADCASTER ||
                AdvertisementConfig.AdvDiscoveryMode != CyEDiscoveryMode.NON_DISCOVERABLE;
            // Reduced advertising makes sense only after a fast timeout, so its checkbox needs the
            // fast timeout checked, and the reduced panel also needs EnableReducedAdvertising.
            m_chbSlowAdvInterval.Enabled = m_chbAdvFastTimeout.Checked;
            m_pnlReducedInterval.Enabled = AdvertisementConfig.EnableReducedAdvertising && m_chbAdvFastTimeout.Checked;
        }
        #endregion

        #endregion

        #region Public methods
        /// <summary>
        /// Event handler for GAP role changing
        /// </summary>
        public void OnGapRoleChanged()
        {
            // Returns at once when the profile check fails, so the controls are left as they are.
            if (!m_parameters.BleConfiguration.Profile.IsGapRolePeripheral())
            {
                return;
            }
            // Setting SelectedValue goes through m_cb_SelectedValueChanged, which stores the mode
            // and rebuilds the type list when edit mode is on.
            if (m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER)
            {
                // Advertisement_Discovery_Mode has to be non-discoverable mode for broadscasting mode
                m_cbAdvDiscoveryMode.SelectedValue = CyEDiscoveryMode.NON_DISCOVERABLE;
            }
            UpdateEnableState();
        }
        #endregion

        #region Control handlers

        /// <summary>
        /// Runs on spin or value changes. Only interval controls pass the check below, because only
        /// their increment differs from 1.
        /// </summary>
        private void m_numConnection_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown nud = (NumericUpDown)sender;

            // If spin is pressed, the value changed by a unit of increment
            // Converting value truncated to unit of increment (rounding to the closest increment)
            if (Math.Abs(GetNumericIncrement(nud) - 1.0) > 0.00001)
            {
                RoundNumericValue(nud, GetNumericIncrement(nud));
                CyUtils.SetNumericDecimalPlaces(nud);
            }
        }

        /// <summary>
        /// Handle editing in connection numeric controls and updates
        /// component parameters if value is valid
        /// </summary>
        private void numConnection_TextChanged(object sender, EventArgs e)
        {
            // Validation runs on every keystroke, even outside edit mode, so error marks track the
            // typed text.
            ValidateAll();
            if (m_parameters.GlobalEditMode)
            {
                NumericUpDown nud = (NumericUpDown)sender;
                string val = nud.Text;
                double d;
                // Text is stored only if it parses and lies within the control's Minimum and
                // Maximum; text out of range stays unsaved and is flagged by ValidateAll above.
                if (double.TryParse(val, out d) && CyUtils.ValidateDoubleString(val, (double)nud.Minimum, (double)nud.Maximum))
                {
                    if (sender == m_numAdvFastIntervalMin)
                    {
                        GapConfig.AdvertisementConfig.AdvFastScanInterval.Minimum = d;
                        // Only fast-interval changes notify m_parameters; reduced-interval changes
                        // are only saved.
                        m_parameters.OnAdvIntervalChanged();
                    }
                    else if (sender == m_numAdvFastIntervalMax)
                    {
                        GapConfig.AdvertisementConfig.AdvFastScanInterval.Maximum = d;
                        m_parameters.OnAdvIntervalChanged();
                    }
                    else if (sender == m_numAdvReducedIntervalMin)
                    {
                        GapConfig.AdvertisementConfig.AdvReducedScanInterval.Minimum = d;
                    }
                    else if (sender == m_numAdvReducedIntervalMax)
                    {
                        GapConfig.AdvertisementConfig.AdvReducedScanInterval.Maximum = d;
                    }
                    else if (sender == m_numAdvFastTimeout)
                    {
                        // Timeouts are rounded to whole seconds before the ushort cast; the 1 to
                        // 65535 range set in InitConnectionNumeric keeps them within UInt16.
                        // Math.Round rounds halves to even, so 2.5 becomes 2.
                        GapConfig.AdvertisementConfig.AdvFastTimeout = (UInt16)Math.Round(d);
                    }
                    else if (sender == m_numAdvReducedTimeout)
                    {
                        GapConfig.AdvertisementConfig.AdvReducedTimeout = (UInt16)Math.Round(d);
                    }
                    m_parameters.SaveGapConfig();
                }
            }
        }

        private void m_cb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                ComboBox cb = sender as ComboBox;

                // When SelectedValue is null no setting changes, but the configuration is still
                // saved below.
                if (cb.SelectedValue != null)  // should never be null
                {
                    if (cb == m_cbAdvDiscoveryMode)
                    {
                        // OnDiscoveryModeChanged runs before the type list is rebuilt, and the
                        // rebuild then picks the list for the new mode.
                        AdvertisementConfig.AdvDiscoveryMode = CyUtils.GetComboValue<CyEDiscoveryMode>(m_cbAdvDiscoveryMode);
                        m_parameters.OnDiscoveryModeChanged();
                        UpdateAdvertisementTypeComboBox();
                    }
                    else if (cb == m_cbAdvType)
                    {
                        // The type decides whether the filter policy is enabled, so the enable
                        // state and the checks are refreshed at once.
                        AdvertisementConfig.AdvType = CyUtils.GetComboValue<CyEAdvertisingType>(m_cbAdvType);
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
                // The enable state is refreshed after saving so that the reduced-interval panel
                // follows the new flag.
                AdvertisementConfig.EnableReducedAdvertising = m_chbSlowAdvInterval.Checked;
                m_parameters.SaveGapConfig();
                UpdateEnableState();
            }
        }

        private void m_chbAdvTimeout_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                CheckBox cb = sender as CheckBox;
                if (sender == m_chbAdvFastTimeout)
                {
                    // Checking the box stores the numeric's current value and unchecking it stores
                    // 0. Either change also clears the slow-interval checkbox, which goes through
                    // its own handler and turns EnableReducedAdvertising off.
                    AdvertisementConfig.AdvFastTimeout = cb.Checked ? (ushort)m_numAdvFastTimeout.Value : (ushort)0;
                    m_chbSlowAdvInterval.Checked = false;
                }
                else if (sender == m_chbAdvReducedTimeout)
                {
                    AdvertisementConfig.AdvReducedTimeout = cb.Checked ? (ushort)m_numAdvReducedTimeout.Value : (ushort)0;
                }
                UpdateEnableState();
                ValidateAll();
                m_parameters.SaveGapConfig();
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// Wired to both the interval group box and the reduced panel, so enabling or disabling
        /// either one rechecks all fields.
        /// </summary>
        private void m_gb_EnabledChanged(object sender, EventArgs e)
        {
            ValidateAll();
        }

        /// <summary>
        /// Calls all validations
        /// </summary>
        private void ValidateAll()
        {
            // Validates individual numeric controls
            for (int i = 0; i < m_connNumericControls.Count; i++)
            {
                // Timeouts are checked against an upper bound of 32767, while interval controls
                // use their own Maximum.
                NumericUpDown nud = m_connNumericControls[i];
                if (nud == m_numAdvFastTimeout || nud == m_numAdvReducedTimeout)
                {
                    CyUtils.ValidateNumeric(nud, nud.Minimum, 32767m, m_errorProvider);
                }
                else
                {
                    CyUtils.ValidateNumeric(nud, nud.Minimum, nud.Maximum, m_errorProvider);
                }
            }

            // Validates min max pairs of numerics
            ValidateMinMaxNumericPair(m_numAdvFastIntervalMin, m_numAdvFastIntervalMax);
            ValidateMinMaxNumericPair(m_numAdvReducedIntervalMin, m_numAdvReducedIntervalMax);

            ValidateAdvTimeoutPresence();
            ValidateAdvTimeoutTotalMax();
            // Checks each timeout against the minimum interval of the same pair.
            ValidateTimeoutVsInterval(m_numAdvFastTimeout, m_numAdvFastIntervalMin);
            ValidateTimeoutVsInterval(m_numAdvReducedTimeout, m_numAdvReducedIntervalMin);
        }

        private void ValidateAdvTimeoutPresence()
        {
            // The single result is spread over the two checkboxes by error id. Each checkbox whose
            // id does not match is cleared explicitly, so an old message does not remain.
            CyCustErr err = CyConfigValidation.ValidateAdvTimeoutPresence(AdvertisementConfig);

            // Error ids 17 and 19 are shown on the fast-timeout checkbox.
            if (err.IsNotOK && (err.ErrorId == 17 || err.ErrorId == 19))
            {
                CyUtils.SetError(m_errorProvider, m_chbAdvFastTimeout,  err.Message, true);
            }
            else
            {
                CyUtils.SetError(m_errorProvider, m_chbAdvFastTimeout,  string.Empty, true);
            }
            if (err.IsNotOK && err.ErrorId == 18)
            {
                CyUtils.SetError(m_errorProvider, m_chbAdvReducedTimeout,  err.Message, true);
            }
            else
            {
                CyUtils.SetError(m_errorProvider, m_chbAdvReducedTimeout,  string.Empty, true);
            }
        }

        private void ValidateAdvTimeoutTotalMax()
        {
            int fastTimeout, reducedTimeout;

            // Uses the typed text rather than the stored values. If either text is not a whole
            // number, neither control's mark is touched here.
            if (int.TryParse(m_numAdvFastTimeout.Text, out fastTimeout) &&
                int.TryParse(m_numAdvReducedTimeout.Text, out reducedTimeout))
            {
                CyCustErr err = CyConfigValidation.ValidateAdvTimeoutMax(AdvertisementConfig, fastTimeout, reducedTimeout);
                // Only error id 16 is reported here; any other failure is treated as OK so this
                // check does not show messages that belong to other checks.
                if (err.IsNotOK && err.ErrorId != 16)
                {
                    err = CyCustErr.OK;
                }
                // The same message goes on both timeout numerics, because the check concerns the
                // two values together.
                CyUtils.SetError(m_errorProvider, m_numAdvFastTimeout, err.IsOK ? string.Empty : err.Message, false);
                CyUtils.SetError(m_errorProvider, m_numAdvReducedTimeout, err.IsOK ? string.Empty : err.Message, false);
            }
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The combo handlers are detached before the data sources are released, so
                // releasing them cannot run m_cb_SelectedValueChanged against the configuration.
                m_cbAdvDiscoveryMode.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbAdvType.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbAdvFilterPolicy.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbChannelMap.SelectedValueChanged -= m_cb_SelectedValueChanged;

                CyUtils.DisposeComboBoxDataSource(m_cbAdvDiscoveryMode);
                CyUtils.DisposeComboBoxDataSource(m_cbAdvType);
                CyUtils.DisposeComboBoxDataSource(m_cbAdvFilterPolicy);
                CyUtils.DisposeComboBoxDataSource(m_cbChannelMap);
            }

            // components holds any designer-created components and is disposed only on an explicit
            // Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated
        private IContainer components;
        private Label m_lblFilterPolicy;
        private Label m_lblChannelMap;
        private NumericUpDown m_numAdvFastTimeout;
        private NumericUpDown m_numAdvReducedIntervalMin;
        private NumericUpDown m_numAdvFastIntervalMin;
        private Label label31;
        private Label label33;
        private NumericUpDown m_numAdvFastIntervalMax;
        private Label label7;
        private NumericUpDown m_numAdvReducedIntervalMax;
        private Label label3;
        private Label label29;
        private Label label20;
        private Label label35;
        private ComboBox m_cbAdvDiscoveryMode;
        private ComboBox m_cbChannelMap;
        private GroupBox m_gbAdvInterval;
        private ComboBox m_cbAdvFilterPolicy;
        private ComboBox m_cbAdvType;
        private CheckBox m_chbSlowAdvInterval;
        private NumericUpDown m_numAdvReducedTimeout;
        private Panel m_pnlReducedInterval;
        private CheckBox m_chbAdvFastTimeout;
        private CheckBox m_chbAdvReducedTimeout;
        /// <summary>
        /// Builds the layout from resources. The 10000 maximums set here are overridden by
        /// InitConnectionNumeric. The interval numerics show 3 decimal places so that 0.625 steps
        /// display fully, for example 20.625.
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
            // $this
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
