/*
 * Edits one security configuration through combo boxes and a numeric box, and writes every user
 * change straight into that configuration. ChangeConfig picks the target, either the configuration
 * passed in the control's Tag or the GAP configuration's own one, and UpdateUI copies its values
 * into the controls. SelectedValueChanged and TextChanged handlers write changes back only while
 * the parameters are in global edit mode, then revalidate, refresh the enable state and save the
 * GAP config. The security level list depends on the security mode, so changing the mode rebuilds
 * it. Level changes on the GAP configuration's own security settings are also pushed to the
 * profile's permissions.
 */
using NorleNo.Extensions.Gde;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BLE_PDL_v2_10.Profiles;
using NorleNo.Extensions.Common;

namespace BLE_PDL_v2_10.Controls
{
    public partial class CySecurityEditor : CyGapEditorBase
    {
        #region Properties
        public override string Title
        {
            get { return ResourceGen.SecurityTitle; }
        }

        private Profiles.CySecurityConfiguration m_securityConfig;
        /// <summary>
        /// Falls back to the GAP configuration's security settings until ChangeConfig has stored an
        /// explicit target, so the handlers always have a configuration to write to.
        /// </summary>
        private Profiles.CySecurityConfiguration SecurityConfig
        {
            get { return m_securityConfig ?? GapConfig.SecurityConfig; }
        }
        #endregion

        #region Constants

        /// <summary>
        /// Each dictionary maps enum values to display strings and is filled once in
        /// InitComboBoxes; the two level dictionaries are swapped into the level combo by security
        /// mode.
        /// </summary>
        Dictionary<CyESecurityMode, string> m_cbSecurityModeDictionary = new Dictionary<CyESecurityMode, string>();
        Dictionary<CyESecurityLevel, string> m_cbSecurityLevel1Dictionary = new Dictionary<CyESecurityLevel, string>();
        Dictionary<CyESecurityLevel, string> m_cbSecurityLevel2Dictionary = new Dictionary<CyESecurityLevel, string>();
        Dictionary<CyEIOCapability, string> m_cbIOCapabilityDictionary = new Dictionary<CyEIOCapability, string>();
        private Dictionary<CyEBonding, string> m_cbBondingDictionary = new Dictionary<CyEBonding, string>();
        Dictionary<CyEYesNo, string> m_cbYesNoDictionary = new Dictionary<CyEYesNo, string>();

        #endregion

        #region Constructor
        public CySecurityEditor(CyParameters parameters, ErrorProvider errorProvider) : base(parameters, errorProvider)
        {
            InitializeComponent();
            InitComboBoxes();
            InitNumeric();
        }

        /// <summary>
        /// Setting each DataSource to null first detaches any earlier binding before the combo is
        /// refilled from its dictionary.
        /// </summary>
        private void InitComboBoxes()
        {
            m_cbSecurityMode.DataSource = null;
            m_cbSecurityModeDictionary = CyUtils.GetEnumDictionary<CyESecurityMode>(ResourceGen.EnumSecurityMode);
            CyUtils.FillComboFromDictionary(m_cbSecurityMode, m_cbSecurityModeDictionary);

            m_cbSecurityLevel.DataSource = null;
            m_cbSecurityLevel1Dictionary = CyUtils.GetEnumDictionary<CyESecurityLevel>(ResourceGen.EnumSecurityLevel1);
            m_cbSecurityLevel2Dictionary = CyUtils.GetEnumDictionary<CyESecurityLevel>(ResourceGen.EnumSecurityLevel2);
            //remove NO_SECURITY
            m_cbSecurityLevel2Dictionary.Remove(CyESecurityLevel.NO_SECURITY);
            //remove SECURE_CONNECTIONS on mode 2 level 2
            m_cbSecurityLevel2Dictionary.Remove(CyESecurityLevel.SECURE_CONNECTIONS);
            // The level combo starts with the mode 1 list; UpdateSecurityLevelComboBox swaps lists
            // once a mode is known.
            CyUtils.FillComboFromDictionary(m_cbSecurityLevel, m_cbSecurityLevel1Dictionary);

            m_cbIOCapabilities.DataSource = null;
            m_cbIOCapabilityDictionary = CyUtils.GetEnumDictionary<CyEIOCapability>(ResourceGen.EnumIOCapability);
            CyUtils.FillComboFromDictionary(m_cbIOCapabilities, m_cbIOCapabilityDictionary);

            m_cbBonding.DataSource = null;
            m_cbBondingDictionary = CyUtils.GetEnumDictionary<CyEBonding>(ResourceGen.EnumBonding);
            CyUtils.FillComboFromDictionary(m_cbBonding, m_cbBondingDictionary);

            m_cbKeypressNotifications.DataSource = null;
            m_cbYesNoDictionary = CyUtils.GetEnumDictionary<CyEYesNo>(ResourceGen.EnumYesNo);
            CyUtils.FillComboFromDictionary(m_cbKeypressNotifications, m_cbYesNoDictionary);
        }

        /// <summary>
        /// Rebuilds the level list for the current mode and keeps the configured level if the new
        /// list offers it. The level is read before the combo is cleared, because clearing and
        /// refilling can raise SelectedValueChanged, and in edit mode that handler writes the
        /// combo's value into SecurityConfig.
        /// </summary>
        private void UpdateSecurityLevelComboBox()
        {
            CyESecurityLevel savedValue = SecurityConfig.SecurityLevel;

            m_cbSecurityLevel.DataSource = null;
            Dictionary<CyESecurityLevel, string> dict = SecurityConfig.SecurityMode == CyESecurityMode.SECURITY_MODE_1 ? m_cbSecurityLevel1Dictionary : m_cbSecurityLevel2Dictionary;
            CyUtils.FillComboFromDictionary(m_cbSecurityLevel, dict);
            
            if (dict.ContainsKey(savedValue))
            {
                m_cbSecurityLevel.SelectedValue = savedValue;
            }
            else
            {
                // Example: the mode switches to 2 while the level is SECURE_CONNECTIONS, which the
                // mode 2 list lacks, so the first entry is selected. In edit mode the handler then
                // stores that entry as the new level.
                m_cbSecurityLevel.SelectedIndex = 0;
            }
        }
        #endregion

        private void InitNumeric()
        {
            // Key sizes are limited to 7 through 16; the Tag carries the unit text for the box.
            CyUtils.SetNumericMinMax(m_numEncryptionKeySize, 7, 16);
            m_numEncryptionKeySize.TextChanged += m_num_TextChanged;
            m_numEncryptionKeySize.Tag = ResourceGen.UnitBytes;
        }

        /// <summary>
        /// The mode is applied before the level list is rebuilt, because the rebuild picks its list
        /// from SecurityConfig.SecurityMode. Validation runs before UpdateEnableState, since the
        /// enable state reads the error text that validation sets.
        /// </summary>
        public override void UpdateUI()
        {
            m_cbSecurityMode.SelectedValue = SecurityConfig.SecurityMode;
            UpdateSecurityLevelComboBox();
            m_cbKeypressNotifications.SelectedValue = SecurityConfig.KeypressNotifications ? CyEYesNo.YES : CyEYesNo.NO;
            m_cbIOCapabilities.SelectedValue = SecurityConfig.IOCapability;
            m_cbBonding.SelectedValue = SecurityConfig.Bonding;
            CyUtils.SetNudValue(m_numEncryptionKeySize, SecurityConfig.EncryptionKeySize);
            ValidateAll();
            UpdateEnableState();
        }

        public override void ResetDefaults()
        {
            // Permissions are synchronised only when the target is the GAP configuration's own
            // security settings, not a configuration passed in through Tag.
            SecurityConfig.InitSecurityConfiguration();
            if (SecurityConfig == GapConfig.SecurityConfig)
            {
                m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(SecurityConfig.SecurityMode, SecurityConfig.SecurityLevel);
            }
        }

        /// <summary>
        /// Function updates enable state of certain controls based on other control state.
        /// </summary>
        void UpdateEnableState()
        {
            // Keypress notifications apply only to SECURE_CONNECTIONS with KEYBOARD or
            // KEYBOARD_DISPLAY capability. For example, SECURE_CONNECTIONS with KEYBOARD enables
            // the controls, while NO_SECURITY with KEYBOARD disables them.
            bool enableKeypress = (SecurityConfig.SecurityLevel == CyESecurityLevel.SECURE_CONNECTIONS) &&
                                   ((SecurityConfig.IOCapability == CyEIOCapability.KEYBOARD) || (SecurityConfig.IOCapability == CyEIOCapability.KEYBOARD_DISPLAY));
            // This flag is true when the combo has no error text, so its negation keeps the
            // controls enabled whenever an error is shown and the user can still change the value.
            bool isNotificationError = string.IsNullOrEmpty(m_errorProvider.GetError(m_cbKeypressNotifications));
            m_lblKeypressNotifications.Enabled = enableKeypress || (!isNotificationError);
            m_cbKeypressNotifications.Enabled = enableKeypress || (!isNotificationError);
        }

        public override void ChangeConfig()
        {
            // A Tag that is not a security configuration, including a null one, selects the GAP
            // configuration's settings.
            m_securityConfig = Tag as Profiles.CySecurityConfiguration ?? GapConfig.SecurityConfig;
            UpdateUI();
        }

        void ValidateAll()
        {
            ValidateSecurityLevel();
            ValidateKeypressNotifications();
        }

        void ValidateSecurityLevel()
        {
            CyCustErr err = CyConfigValidation.ValidateSecurityLevel(SecurityConfig);
            // An empty message clears any error shown on the combo.
            CyUtils.SetError(m_errorProvider, m_cbSecurityLevel, err.IsOK ? "" : err.Message);
        }

        void ValidateKeypressNotifications()
        {
            CyCustErr err = CyConfigValidation.ValidateKeypressNotifications(SecurityConfig);
            CyUtils.SetError(m_errorProvider, m_cbKeypressNotifications, err.IsOK ? "" : err.Message);
        }

        #region UI Events
        private void m_cb_SelectedValueChanged(object sender, EventArgs e)
        {
            // Outside global edit mode, changes, including those caused by refilling combos, leave
            // the configuration untouched.
            if (m_parameters.GlobalEditMode)
            {
                var cb = sender as ComboBox;
                // SelectedValue is null while a combo is being cleared or refilled. Such events
                // skip the write but still revalidate and save.
                if (cb.SelectedValue != null)
                {
                    if (cb == m_cbSecurityMode)
                    {
                        SecurityConfig.SecurityMode = CyUtils.GetComboValue<CyESecurityMode>(m_cbSecurityMode);
                        // Rebuilding the level list can raise this handler again for the level
                        // combo, which stores the level that survives the mode change.
                        UpdateSecurityLevelComboBox();
                    }
                    else if (cb == m_cbSecurityLevel)
                    {
                        SecurityConfig.SecurityLevel = CyUtils.GetComboValue<CyESecurityLevel>(m_cbSecurityLevel);
                        if (SecurityConfig == GapConfig.SecurityConfig)
                        {
                            m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(SecurityConfig.SecurityMode, SecurityConfig.SecurityLevel);
                        }
                        // A level change also saves the profiles config and notifies the
                        // parameters, since the level feeds the profile's permissions.
                        m_parameters.SaveProfilesConfig();
                        m_parameters.OnSecurityLevelChanged();
                    }
                    else if (cb == m_cbIOCapabilities)
                    {
                        SecurityConfig.IOCapability = CyUtils.GetComboValue<CyEIOCapability>(m_cbIOCapabilities);
                    }
                    else if (cb == m_cbKeypressNotifications)
                    {
                        SecurityConfig.KeypressNotifications = CyUtils.GetComboValue<CyEYesNo>(m_cbKeypressNotifications) == CyEYesNo.YES;
                        // The flag is mirrored onto the parameters as well as the configuration.
                        m_parameters.SecurityKeypressNotifications = SecurityConfig.KeypressNotifications;
                    }
                    else if (cb == m_cbBonding)
                    {
                        SecurityConfig.Bonding = CyUtils.GetComboValue<CyEBonding>(m_cbBonding);
                    }
                }
                ValidateAll();
                UpdateEnableState();
                m_parameters.SaveGapConfig();
            }
        }

        private void m_num_TextChanged(object sender, EventArgs e)
        {
            var num = sender as NumericUpDown;
            // The range check and its error marking run even outside edit mode.
            CyUtils.ValidateNumeric(num, num.Minimum, num.Maximum, m_errorProvider);
            if (m_parameters.GlobalEditMode)
            {
                string text = num.Text;
                byte value;
                // Only text that parses as a byte and lies within the box's range is stored. For
                // example, "17" parses but exceeds 16, and "300" fails the byte parse, so neither
                // is stored or saved.
                if (Byte.TryParse(text, out value) && CyUtils.ValidateDoubleString(text, (double)num.Minimum,(double)num.Maximum))
                {
                    if (sender == m_numEncryptionKeySize)
                    {
                        SecurityConfig.EncryptionKeySize = value;
                    }
                    m_parameters.SaveGapConfig();
                }
            }
        }
        #endregion

        #region Utils
        /// <summary>
        /// Handlers are detached before the combo data sources are disposed, so that disposal does
        /// not route change events into the configuration.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_cbSecurityLevel.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbSecurityMode.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbBonding.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbIOCapabilities.SelectedValueChanged -= m_cb_SelectedValueChanged;
                CyUtils.DisposeComboBoxDataSource(m_cbSecurityLevel);
                CyUtils.DisposeComboBoxDataSource(m_cbSecurityMode);
                CyUtils.DisposeComboBoxDataSource(m_cbBonding);
                CyUtils.DisposeComboBoxDataSource(m_cbIOCapabilities);
            }
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }
        #endregion
    }
}
