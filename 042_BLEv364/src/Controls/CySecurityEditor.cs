/*
 * Edits the security part of the GAP configuration through six combo boxes and a numeric field,
 * writing each user change straight into GapConfig.SecurityConfig and saving it through
 * m_parameters. The constructor fills the combos from enum-to-text dictionaries built from
 * resource strings and sets the key size range. UpdateUI later copies the stored configuration
 * into the controls, validates it and refreshes which controls are enabled. User edits reach the
 * configuration only while m_parameters.GlobalEditMode is true, and a single handler serves every
 * combo by checking which one sent the event. The security level choices depend on the selected
 * mode, so picking a mode rebuilds the level combo.
 */
using System;
using System.Collections.Generic;
using BLE_v3_64.Profiles;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using System.Windows.Forms;
using CyControlsUtils = BLE_v3_64.CyUtils;

namespace BLE_v3_64.Controls
{
    /// <summary>
    /// This class represents authentication properties editor.
    /// </summary>
    public partial class CySecurityEditor : CyGapEditorBase
    {
        #region Properties

        public override string Title
        {
            get { return ResourceGen.SecurityTitle; }
        }
        #endregion

        #region Members

        /// <summary>
        /// Each dictionary maps an enum value to its display text and is the list a combo is filled
        /// from.
        /// </summary>
        private Dictionary<CyESecurityMode, string> m_cbSecurityModeDictionary = new Dictionary<CyESecurityMode, string>();
        /// <summary>
        /// The level 1 dictionary keeps every level, while the level 2 dictionary loses two entries
        /// in InitComboBoxes; UpdateSecurityLevelComboBox swaps between the two.
        /// </summary>
        private Dictionary<CyESecurityLevel, string> m_cbSecurityLevel1Dictionary = new Dictionary<CyESecurityLevel, string>();
        private Dictionary<CyESecurityLevel, string> m_cbSecurityLevel2Dictionary = new Dictionary<CyESecurityLevel, string>();
        private Dictionary<CyEIOCapability, string> m_cbIOCapabilityDictionary = new Dictionary<CyEIOCapability, string>();
        private Dictionary<CyEBonding, string> m_cbBondingDictionary = new Dictionary<CyEBonding, string>();
        /// <summary>
        /// Shared by the strict pairing and keypress notification combos, which both offer the same
        /// yes/no choice.
        /// </summary>
        private Dictionary<CyEYesNo, string> m_cbYesNoDictionary = new Dictionary<CyEYesNo, string>();
        #endregion

        #region .ctor

        public CySecurityEditor(CyParameters parameters, ErrorProvider errorProvider)
            : base(parameters, errorProvider)
        {
            // Must run first, because InitComboBoxes and InitNumeric fill controls that
            // InitializeComponent creates.
            InitializeComponent();

            InitComboBoxes();
            InitNumeric();
        }

        private void InitComboBoxes()
        {
            // Security mode
            m_cbSecurityMode.DataSource = null;
            m_cbSecurityModeDictionary = CyUtils.GetEnumDictionary<CyESecurityMode>(ResourceGen.EnumSecurityMode);
            CyUtils.FillComboFromDictionary(m_cbSecurityMode, m_cbSecurityModeDictionary);

            // Security level
            m_cbSecurityLevel.DataSource = null;
            m_cbSecurityLevel1Dictionary = CyUtils.GetEnumDictionary<CyESecurityLevel>(ResourceGen.EnumSecurityLevel1);
            m_cbSecurityLevel2Dictionary = CyUtils.GetEnumDictionary<CyESecurityLevel>(ResourceGen.EnumSecurityLevel2);
            // Under any mode other than SECURITY_MODE_1, NO_SECURITY and SECURE_CONNECTIONS are
            // not offered.
            m_cbSecurityLevel2Dictionary.Remove(CyESecurityLevel.NO_SECURITY);
            m_cbSecurityLevel2Dictionary.Remove(CyESecurityLevel.SECURE_CONNECTIONS);
            // The combo starts with the mode 1 list; UpdateUI replaces it with the list for the
            // stored mode.
            CyUtils.FillComboFromDictionary(m_cbSecurityLevel, m_cbSecurityLevel1Dictionary);

            // IO capabilities
            m_cbIOCapabilities.DataSource = null;
            m_cbIOCapabilityDictionary = CyUtils.GetEnumDictionary<CyEIOCapability>(ResourceGen.EnumIOCapability);
            CyUtils.FillComboFromDictionary(m_cbIOCapabilities, m_cbIOCapabilityDictionary);

            // Bonding
            m_cbBonding.DataSource = null;
            m_cbBondingDictionary = CyUtils.GetEnumDictionary<CyEBonding>(ResourceGen.EnumBonding);
            CyUtils.FillComboFromDictionary(m_cbBonding, m_cbBondingDictionary);

			// Strict pairing
			m_cbStrictPairing.DataSource = null;
            m_cbYesNoDictionary = CyUtils.GetEnumDictionary<CyEYesNo>(ResourceGen.EnumYesNo);
			CyUtils.FillComboFromDictionary<CyEYesNo>(m_cbStrictPairing, m_cbYesNoDictionary);

			// Keypress Notifications
			m_cbKeypressNotifications.DataSource = null;
			CyUtils.FillComboFromDictionary<CyEYesNo>(m_cbKeypressNotifications, m_cbYesNoDictionary);
        }


        /// <summary>
        /// Rebuilds the level combo from the list for the current mode and keeps the stored level
        /// if that list still has it. For example, if the stored level is SECURE_CONNECTIONS and
        /// the mode changes away from SECURITY_MODE_1, that level is missing, so the first entry is
        /// selected instead.
        /// </summary>
        private void UpdateSecurityLevelComboBox()
        {
            // The level is read before the combo is rebound, because rebinding can raise
            // SelectedValueChanged and write a different level into the configuration.
            CyESecurityLevel oldSecurityLevel = GapConfig.SecurityConfig.SecurityLevel;

            // fill required security level
            m_cbSecurityLevel.DataSource = null;
            Dictionary<CyESecurityLevel, string> secLevelDictionary = GapConfig.SecurityConfig.SecurityMode == CyESecurityMode.SECURITY_MODE_1
                                                                          ? m_cbSecurityLevel1Dictionary
                                                                          : m_cbSecurityLevel2Dictionary;
            CyUtils.FillComboFromDictionary(m_cbSecurityLevel, secLevelDictionary);

            if (secLevelDictionary.ContainsKey(oldSecurityLevel))
            {
                m_cbSecurityLevel.SelectedValue = oldSecurityLevel;
            }
            else
            {
                // Use default
                m_cbSecurityLevel.SelectedIndex = 0;
            }
        }

        private void InitNumeric()
        {
            // Limits the key size to 7 through 16; the TextChanged handler checks typed text
            // against these same bounds.
            CyUtils.SetNumericMinMax(m_numEncryptionKeySize, 7, 16);
            m_numEncryptionKeySize.TextChanged += m_num_TextChanged;

            // The Tag holds the unit text from resources.
            m_numEncryptionKeySize.Tag = ResourceGen.UnitBytes;
        }

        #endregion
        #region Public methods
        /// <summary>
        /// The mode is set before the level combo is rebuilt, because the level list depends on the
        /// mode. Validation runs before UpdateEnableState, which reads the error text that
        /// validation sets on the keypress combo.
        /// </summary>
        public override void UpdateUI()
        {
            // Combo
            m_cbSecurityMode.SelectedValue = GapConfig.SecurityConfig.SecurityMode;
            UpdateSecurityLevelComboBox();

            // Yes/No
            m_cbStrictPairing.SelectedValue = GapConfig.SecurityConfig.StrictPairing ? CyEYesNo.YES : CyEYesNo.NO;
            m_cbKeypressNotifications.SelectedValue = GapConfig.SecurityConfig.KeypressNotifications ? CyEYesNo.YES : CyEYesNo.NO;

            // Other
            m_cbIOCapabilities.SelectedValue = GapConfig.SecurityConfig.IOCapability;
            m_cbBonding.SelectedValue = GapConfig.SecurityConfig.Bonding;
            CyUtils.SetNudValue(m_numEncryptionKeySize, GapConfig.SecurityConfig.EncryptionKeySize);

            ValidateAll();
            UpdateEnableState();
        }

        public override void ResetDefaults()
        {
            // Replaces the whole security configuration with a new default object and copies only
            // the link layer privacy setting from Ble256v2. The controls are not refreshed here.
            GapConfig.SecurityConfig = new CySecurityConfiguration
            {
                EnableLinkLayerPrivacy = m_parameters.Ble256v2
            };

            // Makes the profile's security permissions follow the default mode and level.
            m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(GapConfig.SecurityConfig.SecurityMode, GapConfig.SecurityConfig.SecurityLevel);
        }
        #endregion

        #region Private methods

        private void UpdateEnableState()
        {
            // True only for level SECURE_CONNECTIONS with IO capability KEYBOARD or
            // KEYBOARD_DISPLAY. For example, SECURE_CONNECTIONS with KEYBOARD enables the keypress
            // controls.
            bool enableWhenSCAndInputCapability =
                GapConfig.SecurityConfig.SecurityLevel == CyESecurityLevel.SECURE_CONNECTIONS &&
                (GapConfig.SecurityConfig.IOCapability == CyEIOCapability.KEYBOARD ||
                GapConfig.SecurityConfig.IOCapability == CyEIOCapability.KEYBOARD_DISPLAY);
            bool isKeypressNotificationsValid = string.IsNullOrEmpty(m_errorProvider.GetError(m_cbKeypressNotifications));
            // A keypress value that has an error stays editable even when the level and capability
            // condition is false.
            m_lblKeypressNotifications.Enabled = enableWhenSCAndInputCapability || !isKeypressNotificationsValid;
            m_cbKeypressNotifications.Enabled = enableWhenSCAndInputCapability || !isKeypressNotificationsValid;
        }

        # region Validation

        /// <summary>
        /// Validates all authentication parameters.
        /// </summary>
        private void ValidateAll()
        {
            ValidateSecurityLevel();
            ValidateKeypressNotifications();
        }

        private void ValidateSecurityLevel()
        {
            // The rules live in CyConfigValidation; an empty message clears the error icon on the
            // combo.
            CyCustErr err = CyConfigValidation.ValidateSecurityLevel(GapConfig.SecurityConfig);
            CyUtils.SetError(m_errorProvider, m_cbSecurityLevel, err.IsOK ? "" : err.Message);
        }

        private void ValidateKeypressNotifications()
        {
            CyCustErr err = CyConfigValidation.ValidateKeypressNotifications(GapConfig.SecurityConfig);
            CyUtils.SetError(m_errorProvider, m_cbKeypressNotifications, err.IsOK ? "" : err.Message);
        }

        #endregion
        #endregion
        #region Events handlers
        /// <summary>
        /// Every combo uses this handler, and it does nothing unless global edit mode is on. When
        /// SelectedValue is null, no field is written, but validation, enable state and the GAP
        /// save still run.
        /// </summary>
        private void m_cb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                ComboBox cb = sender as ComboBox;
                if (cb.SelectedValue != null)       // don't want to do NullRef exception
                {
                    if (cb == m_cbSecurityMode)
                    {
                        GapConfig.SecurityConfig.SecurityMode = CyUtils.GetComboValue<CyESecurityMode>(m_cbSecurityMode);
                        // Rebuilding the level list can change the selected level, and that change
                        // comes back through this handler as a level change.
                        UpdateSecurityLevelComboBox();
                    }
                    else if (cb == m_cbSecurityLevel)
                    {
                        GapConfig.SecurityConfig.SecurityLevel = CyUtils.GetComboValue<CyESecurityLevel>(m_cbSecurityLevel);
                        // A level change also updates the profile permissions and saves the
                        // profile configuration, which is separate from the GAP save further down.
                        m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(GapConfig.SecurityConfig.SecurityMode, GapConfig.SecurityConfig.SecurityLevel);
                        m_parameters.SaveProfilesConfig();
                        m_parameters.OnSecurityLevelChanged();
                    }
                    else if (cb == m_cbStrictPairing)
                    {
                        GapConfig.SecurityConfig.StrictPairing = CyUtils.GetComboValue<CyEYesNo>(m_cbStrictPairing) == CyEYesNo.YES;
                        // The strict pairing and keypress flags are also mirrored into
                        // m_parameters properties.
                        m_parameters.SecurityStrictPairing = GapConfig.SecurityConfig.StrictPairing;
                    }
                    else if (cb == m_cbIOCapabilities)
                    {
                        GapConfig.SecurityConfig.IOCapability = CyUtils.GetComboValue<CyEIOCapability>(m_cbIOCapabilities);
                    }
                    else if (cb == m_cbKeypressNotifications)
                    {
                        GapConfig.SecurityConfig.KeypressNotifications = CyUtils.GetComboValue<CyEYesNo>(m_cbKeypressNotifications) == CyEYesNo.YES;
                        m_parameters.SecurityKeypressNotifications = GapConfig.SecurityConfig.KeypressNotifications;
                    }
                    else if (cb == m_cbBonding)
                    {
                        GapConfig.SecurityConfig.Bonding = CyUtils.GetComboValue<CyEBonding>(m_cbBonding);
                    }
                }

                // Runs after every combo change, because a change in level, IO capability or
                // keypress setting can add or clear errors and enable or disable the keypress
                // controls.
                ValidateAll();
                UpdateEnableState();
                m_parameters.SaveGapConfig();
            }
        }


        private void m_num_TextChanged(object sender, EventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;
            // Validation runs even outside edit mode, so an out-of-range value is flagged either
            // way.
            CyUtils.ValidateNumeric(nud, nud.Minimum, nud.Maximum, m_errorProvider);
            if (m_parameters.GlobalEditMode)
            {
                string text = nud.Text;
                byte value;

                // The value is stored only if the text parses as a byte and lies within the
                // numeric's bounds. For example, "20" parses but is above 16, so it is not stored,
                // and "300" fails the byte parse.
                if (byte.TryParse(text, out value) && CyControlsUtils.ValidateDoubleString(text, (double)nud.Minimum, (double)nud.Maximum))
                {
                    if (sender == m_numEncryptionKeySize)
                    {
                        GapConfig.SecurityConfig.EncryptionKeySize = value;
                    }
                    // Saves after any accepted value.
                    m_parameters.SaveGapConfig();
                }            
            }
        }
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks the shared handler from four combos and releases their bound data
                // sources before the designer components are disposed.
                m_cbSecurityLevel.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbSecurityMode.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbBonding.SelectedValueChanged -= m_cb_SelectedValueChanged;
                m_cbIOCapabilities.SelectedValueChanged -= m_cb_SelectedValueChanged;
                CyUtils.DisposeComboBoxDataSource(m_cbSecurityLevel);
                CyUtils.DisposeComboBoxDataSource(m_cbSecurityMode);
                CyUtils.DisposeComboBoxDataSource(m_cbBonding);
                CyUtils.DisposeComboBoxDataSource(m_cbIOCapabilities);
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
