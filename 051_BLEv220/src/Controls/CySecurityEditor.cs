/*
 * Edits the security settings of the GAP configuration through four drop-down lists and a numeric
 * box for the encryption key size. The constructor fills the lists and sets the numeric range
 * once. UpdateUI then copies the current GapConfig.SecurityConfig values into the controls. The
 * change handlers copy user edits back and save them, but only while m_parameters.GlobalEditMode
 * is set. The choice of security levels depends on the security mode, so a mode change rebuilds
 * the level list. A level change also pushes the mode and level into the profile's security
 * permissions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BLE_v2_20.Profiles;
using NorleNo.Extensions.Common;

namespace BLE_v2_20.Controls
{
    public partial class CySecurityEditor : CyGapEditorBase
    {
        #region Properties
        public override string Title
        {
            get { return "Security"; }
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Each dictionary maps an enum value to the text its combo box shows; UpdateUI selects
        /// items by passing the enum value itself as SelectedValue.
        /// </summary>
        private Dictionary<CyESecurityMode, string> m_cbSecurityModeDictionary = new Dictionary<CyESecurityMode, string>();
        private Dictionary<CyESecurityLevel, string> m_cbSecurityLevel1Dictionary = new Dictionary<CyESecurityLevel, string>();
        /// <summary>
        /// Options for any mode other than MODE_1, read from a separate resource; InitComboBoxes
        /// removes NO_SECURITY from it.
        /// </summary>
        private Dictionary<CyESecurityLevel, string> m_cbSecurityLevel2Dictionary = new Dictionary<CyESecurityLevel, string>();
        private Dictionary<CyEIOCapability, string> m_cbIOCapabilityDictionary = new Dictionary<CyEIOCapability, string>();
        private Dictionary<CyEPairingMethod, string> m_cbPairingMethodDictionary = new Dictionary<CyEPairingMethod, string>();
        private Dictionary<CyEBonding, string> m_cbBondingDictionary = new Dictionary<CyEBonding, string>();
        #endregion

        #region Constructor
        public CySecurityEditor(CyParameters parameters, ErrorProvider errorProvider)
            : base(parameters, errorProvider)
        {
            // The designer call must come first, because it creates the controls that
            // InitComboBoxes and InitNumeric fill; no configuration is shown until UpdateUI runs.
            InitializeComponent();
            InitComboBoxes();
            InitNumeric();
        }
        #endregion

        #region Initialization methods
        private void InitComboBoxes()
        {
            // Each list's binding is cleared before it is refilled; the level list starts with the
            // MODE_1 options until UpdateSecurityLevelComboBox swaps them.
            m_cbSecurityMode.DataSource = null;
            m_cbSecurityModeDictionary = CyUtils.GetEnumDictionary<CyESecurityMode>(ResourceGen.EnumSecurityMode);
            CyUtils.FillComboFromDictionary(m_cbSecurityMode, m_cbSecurityModeDictionary);

            m_cbSecurityLevel.DataSource = null;
            m_cbSecurityLevel1Dictionary = CyUtils.GetEnumDictionary<CyESecurityLevel>(ResourceGen.EnumSecurityLevel1);
            m_cbSecurityLevel2Dictionary = CyUtils.GetEnumDictionary<CyESecurityLevel>(ResourceGen.EnumSecurityLevel2);
            m_cbSecurityLevel2Dictionary.Remove(CyESecurityLevel.NO_SECURITY);
            CyUtils.FillComboFromDictionary(m_cbSecurityLevel, m_cbSecurityLevel1Dictionary);

            m_cbIOCapabilities.DataSource = null;
            m_cbIOCapabilityDictionary = CyUtils.GetEnumDictionary<CyEIOCapability>(ResourceGen.EnumIOCapability);
            CyUtils.FillComboFromDictionary(m_cbIOCapabilities, m_cbIOCapabilityDictionary);

            m_cbBonding.DataSource = null;
            m_cbBondingDictionary = CyUtils.GetEnumDictionary<CyEBonding>(ResourceGen.EnumBonding);
            CyUtils.FillComboFromDictionary(m_cbBonding, m_cbBondingDictionary);
        }

        /// <summary>
        /// Picks the level dictionary for the stored mode and keeps the stored level when it is
        /// still offered; for example, leaving MODE_1 while the level is NO_SECURITY finds no such
        /// key and falls back to the first entry.
        /// </summary>
        private void UpdateSecurityLevelComboBox()
        {
            // The level is read before the list is refilled, because refilling changes the
            // selection and in edit mode m_cb_SelectedValueChanged can then store that new
            // selection.
            CyESecurityLevel securityLevel = GapConfig.SecurityConfig.SecurityLevel;
            m_cbSecurityLevel.DataSource = null;
            Dictionary<CyESecurityLevel, string> dictionary = (GapConfig.SecurityConfig.SecurityMode == CyESecurityMode.MODE_1)
                ? m_cbSecurityLevel1Dictionary
                : m_cbSecurityLevel2Dictionary;
            CyUtils.FillComboFromDictionary(m_cbSecurityLevel, dictionary);
            if (dictionary.ContainsKey(securityLevel))
            {
                m_cbSecurityLevel.SelectedValue = securityLevel;
            }
            else
            {
                // In edit mode the selection change raised here stores this first entry as the new
                // level.
                m_cbSecurityLevel.SelectedIndex = 0;
            }
        }

        private void InitNumeric()
        {
            // The key size is kept between 7 and 16, so the byte cast in the value handler always
            // fits.
            CyUtils.SetNumericMinMax(m_numEncryptionKeySize, 7, 16);
            // TextChanged lets typed text be checked against the bounds set above before it
            // becomes Value, and marks it with the error provider when it falls outside them.
            this.m_numEncryptionKeySize.TextChanged += new EventHandler(m_numEncryptionKeySize_TextChanged);

            m_numEncryptionKeySize.Tag = ResourceGen.UnitBytes;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// The level list is rebuilt from the stored mode, and ValidateSecurityLevel runs last so
        /// the error mark matches the loaded values.
        /// </summary>
        public override void UpdateUI()
        {
            m_cbSecurityMode.SelectedValue = GapConfig.SecurityConfig.SecurityMode;
            UpdateSecurityLevelComboBox();
            m_cbIOCapabilities.SelectedValue = GapConfig.SecurityConfig.IOCapability;
            m_cbBonding.SelectedValue = GapConfig.SecurityConfig.Bonding;
            m_numEncryptionKeySize.Value = GapConfig.SecurityConfig.EncryptionKeySize;

            ValidateSecurityLevel();
        }

        public override void ResetDefaults()
        {
            // Replaces the whole configuration with a default instance and syncs the profile's
            // permissions to its default mode and level; the controls are not refreshed here, so
            // UpdateUI has to run afterwards.
            GapConfig.SecurityConfig = new CySecurityConfiguration();
            m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(GapConfig.SecurityConfig.SecurityMode, GapConfig.SecurityConfig.SecurityLevel);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Returns error 21 only for NO_INPUT_NO_OUTPUT combined with AUTHENTICATED, otherwise OK;
        /// an empty message clears the mark on the level list, so it stays current after each IO
        /// capability or level change.
        /// </summary>
        private CyCustErr ValidateSecurityLevel()
        {
            CyCustErr err = CyCustErr.OK;
            if (GapConfig.SecurityConfig.IOCapability == CyEIOCapability.NO_INPUT_NO_OUTPUT &&
                GapConfig.SecurityConfig.SecurityLevel == CyESecurityLevel.AUTHENTICATED)
            {
                err = new CyCustErr(21, ResourceGen.ErrorMsgSecurityLevelNA);
            }
            CyUtils.SetError(m_errorProvider, m_cbSecurityLevel, err.IsOK ? string.Empty : err.Message);
            return err;
        }
        #endregion

        #region Events
        /// <summary>
        /// Shared by all four lists and dispatched on sender; nothing is stored outside edit mode,
        /// and a null SelectedValue skips the store, though SaveGapConfig still runs.
        /// </summary>
        private void m_cb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                ComboBox cb = sender as System.Windows.Forms.ComboBox;
                if (cb.SelectedValue != null)
                {
                    if (cb == m_cbSecurityMode)
                    {
                        GapConfig.SecurityConfig.SecurityMode = CyUtils.GetComboValue<CyESecurityMode>(m_cbSecurityMode);
                        // Rebuilding the level list can change its selection, which re-enters this
                        // handler through the level branch.
                        UpdateSecurityLevelComboBox();
                    }
                    else if (cb == m_cbSecurityLevel)
                    {
                        GapConfig.SecurityConfig.SecurityLevel = CyUtils.GetComboValue<CyESecurityLevel>(m_cbSecurityLevel);

                        // Permissions depend on both mode and level, so they are synced only after
                        // the new level is stored; the profile configuration is saved and
                        // listeners are notified before the level is validated.
                        m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(GapConfig.SecurityConfig.SecurityMode, GapConfig.SecurityConfig.SecurityLevel);

                        m_parameters.SaveProfilesConfig();
                        m_parameters.OnSecurityLevelChanged();
                        ValidateSecurityLevel();
                    }
                    else if (cb == m_cbIOCapabilities)
                    {
                        GapConfig.SecurityConfig.IOCapability = CyUtils.GetComboValue<CyEIOCapability>(m_cbIOCapabilities);
                        ValidateSecurityLevel();
                    }
                    else if (cb == m_cbBonding)
                    {
                        GapConfig.SecurityConfig.Bonding = CyUtils.GetComboValue<CyEBonding>(m_cbBonding);
                    }
                }
                m_parameters.SaveGapConfig();
            }
        }

        private void m_numEncryptionKeySize_ValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.SecurityConfig.EncryptionKeySize = (byte)m_numEncryptionKeySize.Value;
                m_parameters.SaveGapConfig();
            }
        }

        private void m_numEncryptionKeySize_TextChanged(object sender, EventArgs e)
        {
            CyUtils.ValidateNumeric(m_numEncryptionKeySize, m_numEncryptionKeySize.Minimum, m_numEncryptionKeySize.Maximum, m_errorProvider);
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// The handlers are detached before the data sources are disposed, so tearing the lists
        /// down cannot call back into m_cb_SelectedValueChanged.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_cbSecurityLevel.SelectedValueChanged -= new System.EventHandler(this.m_cb_SelectedValueChanged);
                this.m_cbSecurityMode.SelectedValueChanged -= new System.EventHandler(this.m_cb_SelectedValueChanged);
                this.m_cbBonding.SelectedValueChanged -= new System.EventHandler(this.m_cb_SelectedValueChanged);
                this.m_cbIOCapabilities.SelectedValueChanged -= new System.EventHandler(this.m_cb_SelectedValueChanged);

                CyUtils.DisposeComboBoxDataSource(m_cbSecurityLevel);
                CyUtils.DisposeComboBoxDataSource(m_cbSecurityMode);
                CyUtils.DisposeComboBoxDataSource(m_cbBonding);
                CyUtils.DisposeComboBoxDataSource(m_cbIOCapabilities);
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
