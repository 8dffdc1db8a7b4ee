/*
 * Shows and edits the security part of the GAP configuration through combo boxes, numeric fields
 * and check boxes. UpdateUI copies GapConfig.SecurityConfig into the controls, validates it and
 * sets which controls accept input. The change handlers work the other way: each one writes an
 * edit into the configuration, mirrors several values onto m_parameters and saves, but only while
 * m_parameters.GlobalEditMode is true. The list of security levels depends on the security mode,
 * so choosing a mode rebuilds the level combo, and a level change also updates profile security
 * permissions. Validation results are kept in the shared ErrorProvider and read back by
 * UpdateEnableState, so validation has to run before the enable state is refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BLE_v3_10.Profiles;
using NorleNo.Extensions.Common;
using NorleNo.UI.Common;

namespace BLE_v3_10.Controls
{
    /// <summary>
    /// Security settings page. GapConfig, m_parameters and m_errorProvider are not declared in this
    /// class and come from CyGapEditorBase.
    /// </summary>
    public class CySecurityEditor : CyGapEditorBase
    {
        #region Override properties

        public override string Title { get { return ResourceGen.SecurityTitle; } }

        #endregion

        #region Private members
        /// <summary>
        /// Each dictionary maps enum values to display text that CyUtils.GetEnumDictionary builds
        /// from a resource string, and it supplies the items of one combo box.
        /// </summary>
        private Dictionary<CyESecurityMode, string> m_cbSecurityModeDictionary = new Dictionary<CyESecurityMode, string>();
        /// <summary>
        /// Holds every level named in its resource. The level 2 list below is built from a second
        /// resource and then loses NO_SECURITY and SECURE_CONNECTIONS, so security mode 2 never
        /// offers those two levels.
        /// </summary>
        private Dictionary<CyESecurityLevel, string> m_cbSecurityLevel1Dictionary = new Dictionary<CyESecurityLevel, string>();
        private Dictionary<CyESecurityLevel, string> m_cbSecurityLevel2Dictionary = new Dictionary<CyESecurityLevel, string>();
        private Dictionary<CyEIOCapability, string> m_cbIOCapabilityDictionary = new Dictionary<CyEIOCapability, string>();
        private Dictionary<CyEBonding, string> m_cbBondingDictionary = new Dictionary<CyEBonding, string>();
        /// <summary>
        /// Filled once and shared by both the strict pairing combo and the keypress notifications
        /// combo.
        /// </summary>
        private Dictionary<CyEYesNo, string> m_cbYesNoDictionary = new Dictionary<CyEYesNo, string>();
        #endregion

        #region Construction / Destruction
        /// <summary>
        /// InitializeComponent must run first because the init helpers fill and configure the
        /// controls it creates. InitNumeric also reads GapConfig.SecurityConfig to set the
        /// whitelist minimum.
        /// </summary>
        public CySecurityEditor(CyParameters parameters, ErrorProvider errorProvider)
            : base(parameters, errorProvider)
        {
            InitializeComponent();

            InitComboBoxes();
            InitNumeric();
        }

        /// <summary>
        /// DataSource is cleared before each fill to drop any earlier binding. The level combo
        /// starts with the mode 1 list and is rebuilt by UpdateSecurityLevelComboBox once the
        /// stored mode is known.
        /// </summary>
        private void InitComboBoxes()
        {
            m_cbSecurityMode.DataSource = null;
            m_cbSecurityModeDictionary = CyUtils.GetEnumDictionary<CyESecurityMode>(ResourceGen.EnumSecurityMode);
            CyUtils.FillComboFromDictionary(m_cbSecurityMode, m_cbSecurityModeDictionary);

            m_cbSecurityLevel.DataSource = null;
            m_cbSecurityLevel1Dictionary = CyUtils.GetEnumDictionary<CyESecurityLevel>(ResourceGen.EnumSecurityLevel1);
            m_cbSecurityLevel2Dictionary = CyUtils.GetEnumDictionary<CyESecurityLevel>(ResourceGen.EnumSecurityLevel2);
            m_cbSecurityLevel2Dictionary.Remove(CyESecurityLevel.NO_SECURITY);
            m_cbSecurityLevel2Dictionary.Remove(CyESecurityLevel.SECURE_CONNECTIONS);
            CyUtils.FillComboFromDictionary(m_cbSecurityLevel, m_cbSecurityLevel1Dictionary);

            m_cbIOCapabilities.DataSource = null;
            m_cbIOCapabilityDictionary = CyUtils.GetEnumDictionary<CyEIOCapability>(ResourceGen.EnumIOCapability);
            CyUtils.FillComboFromDictionary(m_cbIOCapabilities, m_cbIOCapabilityDictionary);            

            m_cbBonding.DataSource = null;
            m_cbBondingDictionary = CyUtils.GetEnumDictionary<CyEBonding>(ResourceGen.EnumBonding);
            CyUtils.FillComboFromDictionary(m_cbBonding, m_cbBondingDictionary);

            m_cbStrictPairing.DataSource = null;
            m_cbYesNoDictionary = CyUtils.GetEnumDictionary<CyEYesNo>(ResourceGen.EnumYesNo);
            CyUtils.FillComboFromDictionary(m_cbStrictPairing, m_cbYesNoDictionary);

            m_cbKeypressNotifications.DataSource = null;
            CyUtils.FillComboFromDictionary(m_cbKeypressNotifications, m_cbYesNoDictionary);
        }

        /// <summary>
        /// Rebuilds the level combo from the list that matches the stored security mode, then
        /// reselects the stored level if that list contains it.
        /// </summary>
        private void UpdateSecurityLevelComboBox()
        {
            // Read before the list is rebuilt, so the final selection comes from the stored level
            // and not from whatever the rebuilt combo happens to select.
            CyESecurityLevel securityLevel = GapConfig.SecurityConfig.SecurityLevel;

            m_cbSecurityLevel.DataSource = null;
            var dict = GapConfig.SecurityConfig.SecurityMode == CyESecurityMode.SECURITY_MODE_1 ? m_cbSecurityLevel1Dictionary : m_cbSecurityLevel2Dictionary;
            CyUtils.FillComboFromDictionary(m_cbSecurityLevel, dict);

            if (dict.ContainsKey(securityLevel))
            {
                m_cbSecurityLevel.SelectedValue = securityLevel;
            }
            else
            {
                // Example: with mode 2 and a stored level of NO_SECURITY, which the mode 2 list
                // lacks, the first remaining entry is selected. If edit mode is on, the change
                // handler can then store that entry as the new level.
                m_cbSecurityLevel.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Sets the numeric ranges and hooks text validation. The ValueChanged handlers are wired
        /// in InitializeComponent instead.
        /// </summary>
        private void InitNumeric()
        {
            CyUtils.SetNumericMinMax(m_numMaxBondedDevices,    1, 64);
            // The lower bound is 8 unless the stored whitelist size is smaller. A stored size of 5
            // gives a range of 5 to 64, so the stored value still fits.
            CyUtils.SetNumericMinMax(m_numMaxWhitelistSize,    Math.Min((byte)8, GapConfig.SecurityConfig.MaxWhitelistSize), 64);
            // Minimum and maximum are equal, so this field can only hold 8.
            CyUtils.SetNumericMinMax(m_numMaxResolvableDevices, 8, 8);
            CyUtils.SetNumericMinMax(m_numEncryptionKeySize,    7, 16);

            m_numMaxBondedDevices.TextChanged += m_num_TextChanged;
            m_numMaxWhitelistSize.TextChanged += m_num_TextChanged;
            m_numMaxResolvableDevices.TextChanged += m_num_TextChanged;
            m_numEncryptionKeySize.TextChanged += m_num_TextChanged;
            // Replaces the empty Tag set in InitializeComponent, which ran earlier in the
            // constructor.
            m_numEncryptionKeySize.Tag = ResourceGen.UnitBytes;
        }

        /// <summary>
        /// Detaches the shared handler from four combos and disposes their data sources before the
        /// designer container and the base class are disposed.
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

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region  Public members
        /// <summary>
        /// Order matters here. The mode is selected first, and the level list is then chosen from
        /// the stored mode. ValidateAll runs before UpdateEnableState because UpdateEnableState
        /// reads the error texts that validation writes.
        /// </summary>
        public override void UpdateUI()
        {
            m_cbSecurityMode.SelectedValue = GapConfig.SecurityConfig.SecurityMode;
            UpdateSecurityLevelComboBox();
            // Booleans are shown as the YES or NO entries of the shared yes/no dictionary.
            m_cbStrictPairing.SelectedValue = (CyEYesNo)((GapConfig.SecurityConfig.StrictPairing) ? CyEYesNo.YES : CyEYesNo.NO);
            m_cbKeypressNotifications.SelectedValue = (CyEYesNo)((GapConfig.SecurityConfig.KeypressNotifications) ? CyEYesNo.YES : CyEYesNo.NO);
            m_cbIOCapabilities.SelectedValue = GapConfig.SecurityConfig.IOCapability;
            m_cbBonding.SelectedValue = GapConfig.SecurityConfig.Bonding;

            CyUtils.SetNudValue(m_numMaxBondedDevices, GapConfig.SecurityConfig.MaxBondedDevices);
            m_chbAutoPopulateWhitelist.Checked = GapConfig.SecurityConfig.AutoPopWhitelistBondedDev;
            CyUtils.SetNudValue(m_numMaxWhitelistSize, GapConfig.SecurityConfig.MaxWhitelistSize);
            m_chbEnableLLPrivacy.Checked = GapConfig.SecurityConfig.EnableLinkLayerPrivacy;
            CyUtils.SetNudValue(m_numMaxResolvableDevices, GapConfig.SecurityConfig.MaxResolvableDevices);
            CyUtils.SetNudValue(m_numEncryptionKeySize, GapConfig.SecurityConfig.EncryptionKeySize);

            ValidateAll();
            UpdateEnableState();
            UpdateMaxWhitelistSizeLabel();
        }

        /// <summary>
        /// Replaces the whole security configuration with a new default object instead of resetting
        /// its fields one by one.
        /// </summary>
        public override void ResetDefaults()
        {
            GapConfig.SecurityConfig = new CySecurityConfiguration();
            // Link layer privacy defaults to on exactly when Ble256v2 is set.
            GapConfig.SecurityConfig.EnableLinkLayerPrivacy = m_parameters.Ble256v2;
            // Resynchronises profile permissions with the default mode and level so they match the
            // reset configuration.
            m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(GapConfig.SecurityConfig.SecurityMode, GapConfig.SecurityConfig.SecurityLevel);
        }
        #endregion
        #region Private members

        #region UI helper methods
        /// <summary>
        /// Sets which controls accept input. Most are disabled unconditionally here; only keypress
        /// notifications and link layer privacy depend on the configuration or on current errors.
        /// </summary>
        private void UpdateEnableState()
        {
            // True only for SECURE_CONNECTIONS combined with KEYBOARD or KEYBOARD_DISPLAY. For
            // example, SECURE_CONNECTIONS with any other IO capability leaves it false, and the
            // keypress controls are then disabled unless they show an error.
            bool autoPopulateWhitelist = GapConfig.SecurityConfig.SecurityLevel == CyESecurityLevel.SECURE_CONNECTIONS &&
                (GapConfig.SecurityConfig.IOCapability == CyEIOCapability.KEYBOARD || GapConfig.SecurityConfig.IOCapability == CyEIOCapability.KEYBOARD_DISPLAY);

            m_numMaxBondedDevices.Enabled = false;
            m_lblMaxBondedDevices.Enabled = false;

            m_chbAutoPopulateWhitelist.Enabled = false;

            m_lblMaxWhitelistSize.Enabled = false;
            m_numMaxWhitelistSize.Enabled = false;

            m_lblStrictPairing.Enabled = false;
            m_cbStrictPairing.Enabled = false;

            // A control that currently shows an error stays enabled so the user can change the
            // value that causes it, even when the rule above would disable it.
            bool partiallyEnabled = !String.IsNullOrEmpty(m_errorProvider.GetError(m_cbKeypressNotifications));
            m_lblKeypressNotifications.Enabled = autoPopulateWhitelist || partiallyEnabled;
            m_cbKeypressNotifications.Enabled = autoPopulateWhitelist || partiallyEnabled;

            bool partiallyEnabled2 = !String.IsNullOrEmpty(m_errorProvider.GetError(m_chbEnableLLPrivacy));
            // Enabled when Ble256v2 is set, or when the privacy check box carries a validation
            // error.
            m_chbEnableLLPrivacy.Enabled = m_parameters.Ble256v2 || partiallyEnabled2;

            m_lblMaxResolvableDevices.Enabled = false;
            m_numMaxResolvableDevices.Enabled = false;
        }

        private void UpdateMaxWhitelistSizeLabel()
        {
            // Example: a stored size of 8 shows the hardware label, while 9 shows the hybrid
            // label.
            m_lblMaxWhitelistSize.Text = (GapConfig.SecurityConfig.MaxWhitelistSize <= 8) ? ResourceGen.LblMaxWhitelistSizeHardware : ResourceGen.LblMaxWhitelistSizeHybrid;
        }
        #endregion
        #region Validations methods
        /// <summary>
        /// Each validator writes its error text to the error provider against its own control, or
        /// an empty string when the check passes.
        /// </summary>
        private void ValidateAll()
        {
            ValidateSecurityLevel();
            ValidateStrictPairing();
            ValidateKeypressNotifications();
            ValidateLinkLayerPrivacy();
            ValidateMaxWhitelistSize();
        }

        private void ValidateSecurityLevel()
        {
            CyCustErr err = CyConfigValidation.ValidateSecurityLevel(GapConfig.SecurityConfig);
            CyUtils.SetError(m_errorProvider, m_cbSecurityLevel, (err.IsOK) ? "" : err.Message);
        }

        private void ValidateStrictPairing()
        {
            CyCustErr err = CyConfigValidation.ValidateStrictPairing(GapConfig.SecurityConfig);
            CyUtils.SetError(m_errorProvider, m_cbStrictPairing, (err.IsOK) ? "" : err.Message);
        }

        private void ValidateKeypressNotifications()
        {
            CyCustErr err = CyConfigValidation.ValidateKeypressNotifications(GapConfig.SecurityConfig);
            CyUtils.SetError(m_errorProvider, m_cbKeypressNotifications, (err.IsOK) ? "" : err.Message);
        }

        private void ValidateLinkLayerPrivacy()
        {
            CyCustErr err = CyConfigValidation.ValidateLinkLayerPrivacy(GapConfig.SecurityConfig, m_parameters.Ble256v2);
            CyUtils.SetError(m_errorProvider, m_chbEnableLLPrivacy, (err.IsOK) ? "" : err.Message);
        }

        private void ValidateMaxWhitelistSize()
        {
            // Passes the raw Text of both numeric fields rather than their Value, so it can check
            // text the user is still typing.
            CyCustErr err = CyConfigValidation.ValidateMaxWhitelistSize(GapConfig.SecurityConfig, m_numMaxBondedDevices.Text, m_numMaxWhitelistSize.Text);
            CyUtils.SetError(m_errorProvider, m_numMaxWhitelistSize, (err.IsOK) ? "" : err.Message);
        }

        public static CyCustErr ValidateMaxWhitelistSize(string slaveLatencyText, string intervalMaxText, string connTimeoutText)
        {
            CyCustErr err = CyCustErr.OK;

            bool ok = true;
            double slaveLatency;
            ok &= Double.TryParse(slaveLatencyText, out slaveLatency);
            double intervalMax;
            ok &= Double.TryParse(intervalMaxText, out intervalMax);
            double connTimeout;
            ok &= Double.TryParse(connTimeoutText, out connTimeout);

            if (ok)
            {
                if ((connTimeout - 10e-6) <= (1 + slaveLatency) * intervalMax * 2)
                {
                    err = new CyCustErr(14, String.Format(ResourceGen.SupervisionTimeoutError, (1 + slaveLatency) * intervalMax * 2));
                }
            }

            return err;
        }
        #endregion
        #region Event handlers
        /// <summary>
        /// Shared by all combo boxes; the sender identifies which field changed. While
        /// GlobalEditMode is false nothing is written, validated or saved.
        /// </summary>
        private void m_cb_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode == true)
            {
                ComboBox cb = sender as ComboBox;
                // A null SelectedValue skips the write, but validation and saving still run.
                if (cb.SelectedValue != null)
                {
                    if (cb == m_cbSecurityMode)
                    {
                        GapConfig.SecurityConfig.SecurityMode = (CyESecurityMode)CyUtils.GetComboValue<CyESecurityMode>(m_cbSecurityMode);
                        // Rebuilding the level list can change the level combo's selection, which
                        // comes back into this handler through the level branch.
                        UpdateSecurityLevelComboBox();
                    }
                    else if (cb == m_cbSecurityLevel)
                    {
                        // The level is stored before the sync call because that call reads it from
                        // the configuration. Profiles are saved and listeners notified afterwards.
                        GapConfig.SecurityConfig.SecurityLevel = CyUtils.GetComboValue<CyESecurityLevel>(m_cbSecurityLevel);
                        m_parameters.BleConfiguration.Profile.SynchronizeSecurityPermission(GapConfig.SecurityConfig.SecurityMode, GapConfig.SecurityConfig.SecurityLevel);
                        m_parameters.SaveProfilesConfig();
                        m_parameters.OnSecurityLevelChanged();
                    }
                    else if (cb == m_cbIOCapabilities)
                    {
                        GapConfig.SecurityConfig.IOCapability = CyUtils.GetComboValue<CyEIOCapability>(m_cbIOCapabilities);
                    }
                    else if (cb == m_cbStrictPairing)
                    {
                        GapConfig.SecurityConfig.StrictPairing = (CyUtils.GetComboValue<CyEYesNo>(m_cbStrictPairing) == CyEYesNo.YES) ? true : false;
                        // Mirrored onto m_parameters so both copies hold the same value.
                        m_parameters.SecurityStrictPairing = GapConfig.SecurityConfig.StrictPairing;
                    }
                    else if (cb == m_cbKeypressNotifications)
                    {
                        GapConfig.SecurityConfig.KeypressNotifications = (CyUtils.GetComboValue<CyEYesNo>(m_cbKeypressNotifications) == CyEYesNo.YES) ? true : false;
                        m_parameters.SecurityKeypressNotifications = GapConfig.SecurityConfig.KeypressNotifications;
                    }
                    else if (cb == m_cbBonding)
                    {
                        GapConfig.SecurityConfig.Bonding = CyUtils.GetComboValue<CyEBonding>(m_cbBonding);
                    }
                }

                // Runs for every combo so errors and enable state follow cross-field rules, such
                // as IO capability affecting keypress notifications.
                ValidateAll();
                UpdateEnableState();
                m_parameters.SaveGapConfig();
            }
        }

        /// <summary>
        /// The byte casts stay in range because InitNumeric caps every field at 64 or lower.
        /// </summary>
        private void m_num_ValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode == true)
            {
                if (sender == m_numMaxBondedDevices)
                {
                    GapConfig.SecurityConfig.MaxBondedDevices = (byte)m_numMaxBondedDevices.Value;
                    m_parameters.SecurityMaxBondedDevices = GapConfig.SecurityConfig.MaxBondedDevices;
                    // The bonded device count takes part in whitelist validation, so that check is
                    // rerun here.
                    ValidateMaxWhitelistSize();
                }
                else if (sender == m_numMaxWhitelistSize)
                {
                    GapConfig.SecurityConfig.MaxWhitelistSize = (byte)m_numMaxWhitelistSize.Value;
                    m_parameters.SecurityMaxWhitelistSize = GapConfig.SecurityConfig.MaxWhitelistSize;
                    // The label is updated first and then validation runs; both use the new size.
                    UpdateMaxWhitelistSizeLabel();
                    ValidateMaxWhitelistSize();
                }
                else if (sender == m_numMaxResolvableDevices)
                {
                    GapConfig.SecurityConfig.MaxResolvableDevices = (byte)m_numMaxResolvableDevices.Value;
                    m_parameters.SecurityMaxResolvableDevices = GapConfig.SecurityConfig.MaxResolvableDevices;
                }
                else if (sender == m_numEncryptionKeySize)
                {
                    GapConfig.SecurityConfig.EncryptionKeySize = (byte)m_numEncryptionKeySize.Value;
                }

                m_parameters.SaveGapConfig();
            }
        }

        /// <summary>
        /// Runs on every text change, regardless of GlobalEditMode. The typed text is checked
        /// against the field's own range, then the whitelist rule is rechecked from the text of
        /// both fields.
        /// </summary>
        private void m_num_TextChanged(object sender, EventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;
            CyUtils.ValidateNumeric(nud, nud.Minimum, nud.Maximum, m_errorProvider);
            ValidateMaxWhitelistSize();
        }

        /// <summary>
        /// Writes, mirrors and saves the setting, then revalidates the whitelist size and refreshes
        /// the enable state.
        /// </summary>
        private void m_chbAutoPopulateWhitelist_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode == true)
            {
                GapConfig.SecurityConfig.AutoPopWhitelistBondedDev = m_chbAutoPopulateWhitelist.Checked;
                m_parameters.SecurityAutopopulateWhitelist = GapConfig.SecurityConfig.AutoPopWhitelistBondedDev;
                m_parameters.SaveGapConfig();
                ValidateMaxWhitelistSize();
                UpdateEnableState();
            }
        }

        /// <summary>
        /// Only the privacy validator is rerun, and UpdateEnableState runs after it because it
        /// reads that validator's error to decide whether the check box stays enabled.
        /// </summary>
        private void m_chbEnableLLPrivacy_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode == true)
            {
                GapConfig.SecurityConfig.EnableLinkLayerPrivacy = m_chbEnableLLPrivacy.Checked;
                m_parameters.SecurityEnableLinkLayerPrivacy = GapConfig.SecurityConfig.EnableLinkLayerPrivacy;
                m_parameters.SaveGapConfig();
                ValidateLinkLayerPrivacy();
                UpdateEnableState();
            }
        }
        #endregion
        #region Component designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private System.Windows.Forms.ComboBox m_cbSecurityMode;
        private System.Windows.Forms.Label m_lblSecurityMode;
        private System.Windows.Forms.NumericUpDown m_numEncryptionKeySize;
        private System.Windows.Forms.Label m_lblEncryptionKeySize;
        private System.Windows.Forms.ComboBox m_cbBonding;
        private System.Windows.Forms.Label m_lblBonding;
        private System.Windows.Forms.ComboBox m_cbIOCapabilities;
        private System.Windows.Forms.ComboBox m_cbSecurityLevel;
        /// <summary>
        /// Based on their table positions, label14 labels the security level row and label15 labels
        /// the IO capability row.
        /// </summary>
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.Label m_lblMaxResolvableDevices;
        private System.Windows.Forms.NumericUpDown m_numMaxBondedDevices;
        private System.Windows.Forms.Label m_lblStrictPairing;
        private System.Windows.Forms.ComboBox m_cbStrictPairing;
        private System.Windows.Forms.Label m_lblMaxBondedDevices;
        private System.Windows.Forms.Label m_lblMaxWhitelistSize;
        private System.Windows.Forms.CheckBox m_chbAutoPopulateWhitelist;
        private System.Windows.Forms.NumericUpDown m_numMaxResolvableDevices;
        private System.Windows.Forms.NumericUpDown m_numMaxWhitelistSize;
        private System.Windows.Forms.Panel m_invisiblePanel;
        private System.Windows.Forms.CheckBox m_chbEnableLLPrivacy;
        private System.Windows.Forms.ComboBox m_cbKeypressNotifications;
        private System.Windows.Forms.Label m_lblKeypressNotifications;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CySecurityEditor));
            this.m_cbSecurityMode = new System.Windows.Forms.ComboBox();
            this.m_lblSecurityMode = new System.Windows.Forms.Label();
            this.m_numEncryptionKeySize = new System.Windows.Forms.NumericUpDown();
            this.m_lblEncryptionKeySize = new System.Windows.Forms.Label();
            this.m_cbBonding = new System.Windows.Forms.ComboBox();
            this.m_lblBonding = new System.Windows.Forms.Label();
            this.m_cbIOCapabilities = new System.Windows.Forms.ComboBox();
            this.m_cbSecurityLevel = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_cbKeypressNotifications = new System.Windows.Forms.ComboBox();
            this.m_lblKeypressNotifications = new System.Windows.Forms.Label();
            this.m_chbEnableLLPrivacy = new System.Windows.Forms.CheckBox();
            this.m_chbAutoPopulateWhitelist = new System.Windows.Forms.CheckBox();
            this.m_numMaxWhitelistSize = new System.Windows.Forms.NumericUpDown();
            this.m_numMaxBondedDevices = new System.Windows.Forms.NumericUpDown();
            this.m_lblStrictPairing = new System.Windows.Forms.Label();
            this.m_cbStrictPairing = new System.Windows.Forms.ComboBox();
            this.m_lblMaxBondedDevices = new System.Windows.Forms.Label();
            this.m_lblMaxWhitelistSize = new System.Windows.Forms.Label();
            this.m_numMaxResolvableDevices = new System.Windows.Forms.NumericUpDown();
            this.m_lblMaxResolvableDevices = new System.Windows.Forms.Label();
            this.m_invisiblePanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.m_numEncryptionKeySize)).BeginInit();
            this.m_tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxWhitelistSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxBondedDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxResolvableDevices)).BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.m_cbSecurityMode, "m_cbSecurityMode");
            this.m_cbSecurityMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbSecurityMode.FormattingEnabled = true;
            this.m_cbSecurityMode.Name = "m_cbSecurityMode";
            this.m_cbSecurityMode.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            resources.ApplyResources(this.m_lblSecurityMode, "m_lblSecurityMode");
            this.m_lblSecurityMode.Name = "m_lblSecurityMode";
            resources.ApplyResources(this.m_numEncryptionKeySize, "m_numEncryptionKeySize");
            this.m_numEncryptionKeySize.Name = "m_numEncryptionKeySize";
            this.m_numEncryptionKeySize.Tag = "";
            this.m_numEncryptionKeySize.ValueChanged += new System.EventHandler(this.m_num_ValueChanged);
            resources.ApplyResources(this.m_lblEncryptionKeySize, "m_lblEncryptionKeySize");
            this.m_lblEncryptionKeySize.Name = "m_lblEncryptionKeySize";
            resources.ApplyResources(this.m_cbBonding, "m_cbBonding");
            this.m_cbBonding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbBonding.FormattingEnabled = true;
            this.m_cbBonding.Name = "m_cbBonding";
            this.m_cbBonding.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            resources.ApplyResources(this.m_lblBonding, "m_lblBonding");
            this.m_lblBonding.Name = "m_lblBonding";
            resources.ApplyResources(this.m_cbIOCapabilities, "m_cbIOCapabilities");
            this.m_cbIOCapabilities.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbIOCapabilities.FormattingEnabled = true;
            this.m_cbIOCapabilities.Name = "m_cbIOCapabilities";
            this.m_cbIOCapabilities.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            resources.ApplyResources(this.m_cbSecurityLevel, "m_cbSecurityLevel");
            this.m_cbSecurityLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbSecurityLevel.DropDownWidth = 370;
            this.m_cbSecurityLevel.FormattingEnabled = true;
            this.m_cbSecurityLevel.Name = "m_cbSecurityLevel";
            this.m_cbSecurityLevel.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_cbKeypressNotifications, 1, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblKeypressNotifications, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_chbEnableLLPrivacy, 0, 9);
            this.m_tableLayoutPanel.Controls.Add(this.m_chbAutoPopulateWhitelist, 0, 7);
            this.m_tableLayoutPanel.Controls.Add(this.m_numMaxWhitelistSize, 1, 8);
            this.m_tableLayoutPanel.Controls.Add(this.m_numMaxBondedDevices, 1, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblSecurityMode, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbSecurityMode, 1, 0);
            this.m_tableLayoutPanel.Controls.Add(this.label14, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbSecurityLevel, 1, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblBonding, 0, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbBonding, 1, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblStrictPairing, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbStrictPairing, 1, 2);
            this.m_tableLayoutPanel.Controls.Add(this.label15, 0, 4);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbIOCapabilities, 1, 4);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblMaxBondedDevices, 0, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblMaxWhitelistSize, 0, 8);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblEncryptionKeySize, 0, 11);
            this.m_tableLayoutPanel.Controls.Add(this.m_numEncryptionKeySize, 1, 11);
            this.m_tableLayoutPanel.Controls.Add(this.m_numMaxResolvableDevices, 1, 10);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblMaxResolvableDevices, 0, 10);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            resources.ApplyResources(this.m_cbKeypressNotifications, "m_cbKeypressNotifications");
            this.m_cbKeypressNotifications.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbKeypressNotifications.FormattingEnabled = true;
            this.m_cbKeypressNotifications.Name = "m_cbKeypressNotifications";
            this.m_cbKeypressNotifications.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            resources.ApplyResources(this.m_lblKeypressNotifications, "m_lblKeypressNotifications");
            this.m_lblKeypressNotifications.Name = "m_lblKeypressNotifications";
            resources.ApplyResources(this.m_chbEnableLLPrivacy, "m_chbEnableLLPrivacy");
            this.m_tableLayoutPanel.SetColumnSpan(this.m_chbEnableLLPrivacy, 2);
            this.m_chbEnableLLPrivacy.Name = "m_chbEnableLLPrivacy";
            this.m_chbEnableLLPrivacy.UseVisualStyleBackColor = true;
            this.m_chbEnableLLPrivacy.CheckedChanged += new System.EventHandler(this.m_chbEnableLLPrivacy_CheckedChanged);
            resources.ApplyResources(this.m_chbAutoPopulateWhitelist, "m_chbAutoPopulateWhitelist");
            this.m_tableLayoutPanel.SetColumnSpan(this.m_chbAutoPopulateWhitelist, 2);
            this.m_chbAutoPopulateWhitelist.Name = "m_chbAutoPopulateWhitelist";
            this.m_chbAutoPopulateWhitelist.UseVisualStyleBackColor = true;
            this.m_chbAutoPopulateWhitelist.CheckedChanged += new System.EventHandler(this.m_chbAutoPopulateWhitelist_CheckedChanged);
            resources.ApplyResources(this.m_numMaxWhitelistSize, "m_numMaxWhitelistSize");
            this.m_numMaxWhitelistSize.Name = "m_numMaxWhitelistSize";
            this.m_numMaxWhitelistSize.Tag = "";
            this.m_numMaxWhitelistSize.ValueChanged += new System.EventHandler(this.m_num_ValueChanged);
            resources.ApplyResources(this.m_numMaxBondedDevices, "m_numMaxBondedDevices");
            this.m_numMaxBondedDevices.Name = "m_numMaxBondedDevices";
            this.m_numMaxBondedDevices.Tag = "";
            this.m_numMaxBondedDevices.ValueChanged += new System.EventHandler(this.m_num_ValueChanged);
            resources.ApplyResources(this.m_lblStrictPairing, "m_lblStrictPairing");
            this.m_lblStrictPairing.Name = "m_lblStrictPairing";
            resources.ApplyResources(this.m_cbStrictPairing, "m_cbStrictPairing");
            this.m_cbStrictPairing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbStrictPairing.FormattingEnabled = true;
            this.m_cbStrictPairing.Name = "m_cbStrictPairing";
            this.m_cbStrictPairing.SelectedValueChanged += new System.EventHandler(this.m_cb_SelectedValueChanged);
            resources.ApplyResources(this.m_lblMaxBondedDevices, "m_lblMaxBondedDevices");
            this.m_lblMaxBondedDevices.Name = "m_lblMaxBondedDevices";
            resources.ApplyResources(this.m_lblMaxWhitelistSize, "m_lblMaxWhitelistSize");
            this.m_lblMaxWhitelistSize.Name = "m_lblMaxWhitelistSize";
            resources.ApplyResources(this.m_numMaxResolvableDevices, "m_numMaxResolvableDevices");
            this.m_numMaxResolvableDevices.Name = "m_numMaxResolvableDevices";
            this.m_numMaxResolvableDevices.Tag = "";
            this.m_numMaxResolvableDevices.ValueChanged += new System.EventHandler(this.m_num_ValueChanged);
            resources.ApplyResources(this.m_lblMaxResolvableDevices, "m_lblMaxResolvableDevices");
            this.m_lblMaxResolvableDevices.Name = "m_lblMaxResolvableDevices";
            resources.ApplyResources(this.m_invisiblePanel, "m_invisiblePanel");
            this.m_invisiblePanel.Name = "m_invisiblePanel";
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.m_tableLayoutPanel);
            base.Controls.Add(this.m_invisiblePanel);
            base.Name = "CySecurityEditor";
            ((System.ComponentModel.ISupportInitialize)(this.m_numEncryptionKeySize)).EndInit();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxWhitelistSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxBondedDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxResolvableDevices)).EndInit();
            base.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
