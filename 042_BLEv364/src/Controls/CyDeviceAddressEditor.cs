/*
 * A settings panel that shows and edits the GAP general values: device address, device name,
 * appearance, MTU and payload sizes, TX power levels and link-layer privacy. UpdateUI copies
 * values from GapConfig and the profile into the controls, validates them, and then recomputes
 * which controls are enabled. The event handlers write back only while m_parameters.GlobalEditMode
 * is set, and then save the GAP config or, for name and appearance, the profiles config. Errors go
 * to the shared ErrorProvider, and UpdateEnableState reads the privacy error from it, so
 * validation has to run before it. Outside code calls OnGapRoleChanged, UpdateDeviceName and
 * UpdateAppearance to bring the panel back in step after changes made elsewhere.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using BLE_v3_64.Profiles;
using System.Collections.Generic;

namespace BLE_v3_64.Controls
{
    /// <summary>
    /// The GAP editor page; GapConfig, m_parameters and m_errorProvider come from CyGapEditorBase
    /// and are shared with the other editors.
    /// </summary>
    public class CyDeviceAddressEditor : CyGapEditorBase
    {
        #region Properties

        /// <summary>
        /// Page caption, taken from the generated resources.
        /// </summary>
        public override string Title { get { return ResourceGen.GapGeneralTitle; } }

        #endregion


        #region CTOR

        /// <summary>
        /// InitializeComponent has to run before InitNumeric and InitCombobox, because both of them
        /// use the controls it creates.
        /// </summary>
        public CyDeviceAddressEditor(CyParameters parameters, ErrorProvider errorProvider)
            : base(parameters, errorProvider)
        {
            InitializeComponent();
            InitNumeric();
            InitCombobox();

            //Max device name len
            m_tbDeviceName.MaxLength = 248;
        }

        private void InitNumeric()
        {
            // Limits are inclusive: MTU 23 to 512, and both payload sizes 27 to 251. These limits
            // also keep the later casts to ushort and byte in range.
            CyUtils.SetNumericMinMax(m_numMtuSize, 23d, 512d);
            CyUtils.SetNumericMinMax(m_numMaxTxPayloadSize, 27d, 251d);
            CyUtils.SetNumericMinMax(m_numMaxRxPayloadSize, 27d, 251d);

            // The designer does not hook these TextChanged handlers, so this is the only place the
            // three numeric boxes get wired.
            m_numMtuSize.TextChanged += m_num_TextChanged;
            m_numMaxTxPayloadSize.TextChanged += m_num_TextChanged;
            m_numMaxRxPayloadSize.TextChanged += m_num_TextChanged;

            m_numMtuSize.Tag = ResourceGen.UnitBytes;
            m_numMaxTxPayloadSize.Tag = ResourceGen.UnitBytes;
            m_numMaxRxPayloadSize.Tag = ResourceGen.UnitBytes;
        }

        private void InitCombobox()
        {
            // The appearance combo is keyed by int, and CyUtils.GetComboValue<int> reads that key
            // back in the SelectedValueChanged handler.
            Dictionary<int, string> d = CyProfileData.GetAppearanceDict();
            CyUtils.FillComboFromDictionary(m_cbAppearance, d);

            // Both power combos get the same TX_POWER_LEVEL_VALUES items. The handlers unbox
            // SelectedItem as sbyte, so each element must be a boxed sbyte.
            m_cbTxPowerLevelAdv.Items.Clear();
            for (int i = 0; i < CyProfileData.TX_POWER_LEVEL_VALUES.Length; i++)
            {
                m_cbTxPowerLevelAdv.Items.Add(CyProfileData.TX_POWER_LEVEL_VALUES[i]);
            }

            m_cbTxPowerLevelConn.Items.Clear();
            for (int i = 0; i < CyProfileData.TX_POWER_LEVEL_VALUES.Length; i++)
            {
                m_cbTxPowerLevelConn.Items.Add(CyProfileData.TX_POWER_LEVEL_VALUES[i]);
            }
        }
        #endregion


        #region INotifyPropertyChanged Members

        /// <summary>
        /// Loads every control from the stored configuration. The handlers fired by these
        /// assignments only persist values while GlobalEditMode is set.
        /// </summary>
        public override void UpdateUI()
        {
            UpdateDeviceAddressMask();
            m_mtbDeviceAddress.Text = GapConfig.DeviceAddress;
            m_chbAutogenAddress.Checked = GapConfig.SiliconGeneratedAddress;

            string deviceName;
            // The status is ignored here; if the profile has no name, whatever value comes out is
            // shown and UpdateEnableState disables the box.
            GetDeviceName(out deviceName);
            m_tbDeviceName.Text = deviceName;

            int appearance;
            GetAppearance(out appearance);
            CyUtils.SetComboValue(m_cbAppearance, appearance);

            CyUtils.SetNudValue(m_numMtuSize, GapConfig.MtuSize);
            CyUtils.SetNudValue(m_numMaxTxPayloadSize, GapConfig.MaxTxPayloadSize);
            CyUtils.SetNudValue(m_numMaxRxPayloadSize, GapConfig.MaxRxPayloadSize);

            m_cbTxPowerLevelAdv.SelectedItem = GapConfig.TxPowerLevelAdvScan;
            m_cbTxPowerLevelConn.SelectedItem = GapConfig.TxPowerLevelConnection;

            // LL privacy
            m_chbEnableLLPrivacy.Checked = GapConfig.SecurityConfig.EnableLinkLayerPrivacy;
            // Must come before UpdateEnableState, which decides whether the checkbox is enabled
            // from the error set here.
            ValidateLinkLayerPrivacy();

            UpdateEnableState();
            ValidateTxPowerLevel();
            // Stored sizes are turned into strings so the same routine serves both this call and
            // the numeric boxes' text.
            ValidateMaxPayloadSize(GapConfig.MaxTxPayloadSize.ToString(), GapConfig.MaxRxPayloadSize.ToString());
        }

        /// <summary>
        /// Resets GapConfig in memory. Name and appearance go through their setters, which skip the
        /// change when the profile has no such entry.
        /// </summary>
        public override void ResetDefaults()
        {
            GapConfig.DeviceAddress = "00A050000000";
            GapConfig.SiliconGeneratedAddress = true;
            GapConfig.MtuSize = 23;
            GapConfig.MaxTxPayloadSize = 27;
            GapConfig.MaxRxPayloadSize = 27;
            GapConfig.TxPowerLevelAdvScan = 0;
            GapConfig.TxPowerLevelConnection = 0;
            // The privacy default follows Ble256v2: enabled when it is true, disabled otherwise.
            GapConfig.SecurityConfig.EnableLinkLayerPrivacy = m_parameters.Ble256v2;

            SetDeviceName(string.Empty);
            SetAppearance(0);
        }

        /// <summary>
        /// Called when the GAP role changes, because role decides the enabled state and feeds the
        /// TX power check.
        /// </summary>
        public void OnGapRoleChanged()
        {
            UpdateEnableState();
            ValidateTxPowerLevel();
        }
        #endregion


        #region Local methods
        private void UpdateEnableState()
        {
            // True for any GATT role other than CLIENT. Name and appearance need this or a
            // peripheral GAP role, and they also need the profile to report the value.
            bool bIsClient = m_parameters.BleConfiguration.Profile.GetGattRoleType() != CyEGattRole.CLIENT;
            bool isPeripheralRole = m_parameters.BleConfiguration.Profile.IsGapRolePeripheral();
            // Broadcaster and observer roles disable the MTU and connection power controls.
            bool txPowerReadOnly = (m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER) ||
                                    m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.OBSERVER;

            //Device Name
            string name;
            // Existence comes from the returned status, not from the value, so an empty name still
            // counts as present.
            bool existName = GetDeviceName(out name) == CyCustErr.OK;

            //Appearance
            int apreaeranceval;
            bool existAppearance = GetAppearance(out apreaeranceval) == CyCustErr.OK;

            //The GAP device name and appearance can be written by a peripheral 
            //only if they present in the GAP service defined in the design.
            m_tbDeviceName.Enabled = (bIsClient || isPeripheralRole) && existName;
            m_lblDeviceName.Enabled = (bIsClient || isPeripheralRole) && existName;

            m_cbAppearance.Enabled = (bIsClient || isPeripheralRole) && existAppearance;
            m_lblAppearance.Enabled = (bIsClient || isPeripheralRole) && existAppearance;

            m_numMtuSize.Enabled = !txPowerReadOnly;
            m_lblMtuSize.Enabled = !txPowerReadOnly;
            m_cbTxPowerLevelConn.Enabled = !txPowerReadOnly;
            m_lblTxPowerLevelConn.Enabled = !txPowerReadOnly;

            //MaxTx-/RxPayloadSize
            bool validMaxTx = CyConfigValidation.ValidateMaxPayloadSize(GapConfig.MaxTxPayloadSize, m_parameters.Ble256v2) == CyCustErr.OK;
            bool validMaxRx = CyConfigValidation.ValidateMaxPayloadSize(GapConfig.MaxRxPayloadSize, m_parameters.Ble256v2) == CyCustErr.OK;
            // With Ble256v2 the payload controls are always enabled. Otherwise they are enabled
            // only while the stored size fails validation, so an invalid value can still be
            // corrected.
            m_lblMaxTxPayloadSize.Enabled = m_parameters.Ble256v2 ? true : !validMaxTx;
            m_lblMaxRxPayloadSize.Enabled = m_parameters.Ble256v2 ? true : !validMaxRx;
            m_numMaxTxPayloadSize.Enabled = m_parameters.Ble256v2 ? true : !validMaxTx;
            m_numMaxRxPayloadSize.Enabled = m_parameters.Ble256v2 ? true : !validMaxRx;

            // Reads the error that ValidateLinkLayerPrivacy last set. Without Ble256v2 the
            // checkbox stays enabled only while that error is shown.
            bool validLL = string.IsNullOrEmpty(m_errorProvider.GetError(m_chbEnableLLPrivacy));
            m_chbEnableLLPrivacy.Enabled = m_parameters.Ble256v2 ? true : !validLL;
        }

        /// <summary>
        /// Reloads the name from the profile, then rechecks enable state in case the name appeared
        /// or vanished.
        /// </summary>
        public void UpdateDeviceName()
        {
            string value;
            GetDeviceName(out value);
            m_tbDeviceName.Text = value;
            UpdateEnableState();
        }

        public void UpdateAppearance()
        {
            int value;
            GetAppearance(out value);
            // Only sets the combo when it differs from the profile value.
            if (CyUtils.GetComboValue<int>(m_cbAppearance) != value)
            {
                CyUtils.SetComboValue(m_cbAppearance, value);
            }
            UpdateEnableState();
        }
        
        /// <summary>
        /// In silicon-generated mode only the first six characters are editable, and the rest show
        /// as the mask literal XXXXXX. The stored address must then have at least six characters,
        /// or Substring throws.
        /// </summary>
        private void UpdateDeviceAddressMask()
        {
            string addr = GapConfig.DeviceAddress;
            if (GapConfig.SiliconGeneratedAddress)
            {
                m_mtbDeviceAddress.Mask = "AAAAAA-XXXXXX";
                m_mtbDeviceAddress.Text = addr.Substring(0, 6);
            }
            else
            {
                m_mtbDeviceAddress.Mask = "AAAAAA-AAAAAA";
                m_mtbDeviceAddress.Text = addr;
            }
        }

        private CyCustErr GetDeviceName(out string value)
        {
            return m_parameters.BleConfiguration.Profile.GetDeviceName(out value);
        }

        /// <summary>
        /// Does nothing when the name is unchanged or the profile reports no name entry. Otherwise
        /// it writes the name, raises the change notification and saves the profiles when
        /// GlobalEditMode is set.
        /// </summary>
        private void SetDeviceName(string deviceName)
        {
            string oldDeviceName;
            var status = GetDeviceName(out oldDeviceName);
            if (oldDeviceName == deviceName || status.IsNotOK)
            {
                return;
            }

            m_parameters.BleConfiguration.Profile.SetDeviceName(deviceName);
            m_parameters.OnDeviceNameChanged(true);

            if (m_parameters.GlobalEditMode)
            {
                m_parameters.SaveProfilesConfig();
            }
        }

        private CyCustErr GetAppearance(out int value)
        {
            return m_parameters.BleConfiguration.Profile.GetAppearance(out value);
        }

        /// <summary>
        /// Same pattern as SetDeviceName: no-op on equal value or failed lookup; otherwise write,
        /// notify, and save in GlobalEditMode.
        /// </summary>
        private void SetAppearance(int appearance)
        {            
            int oldValAppearance;
            var status = GetAppearance(out oldValAppearance);
            if (oldValAppearance == appearance || status.IsNotOK)
            {
                return;
            }

            m_parameters.BleConfiguration.Profile.SetAppearance(appearance);
            m_parameters.OnAppearanceChanged(true);

            if (m_parameters.GlobalEditMode)
            {
                m_parameters.SaveProfilesConfig();
            }
        }

        private bool ValidateDeviceAddress()
        {
            // Checks the raw masked text, which excludes literals but includes prompt characters
            // for unfilled positions.
            bool isCorrect = CyUtils.ContainsOnlyHexChars(m_mtbDeviceAddress.Text);
            string msg = isCorrect ? "" : ResourceGen.ErrorHexFormat;
            CyUtils.SetError(m_errorProvider, m_mtbDeviceAddress, msg);
            return isCorrect;
        }

        private void ValidateTxPowerLevel()
        {
            var status = CyConfigValidation.ValidateTxPowerLevel(m_parameters.BleConfiguration);

            // Both errors are cleared first, so at most one combo carries the message after a
            // failed check.
            CyUtils.SetError(m_errorProvider, m_cbTxPowerLevelAdv, string.Empty);
            CyUtils.SetError(m_errorProvider, m_cbTxPowerLevelConn, string.Empty);
            if (status.IsNotOK)
            {
                // When the advertising level equals 3, the error goes on the advertising combo;
                // otherwise it goes on the connection combo.
                Control c = (m_parameters.BleConfiguration.GapConfiguration.TxPowerLevelAdvScan == 3) ?
                                 m_cbTxPowerLevelAdv : m_cbTxPowerLevelConn;

                CyUtils.SetError(m_errorProvider, c, status.Message);
            }
        }

        /// <summary>
        /// A string that does not parse as a byte (for example "300") is skipped, leaving that
        /// control's payload error as it was; the range error then comes from ValidateNumeric.
        /// </summary>
        private void ValidateMaxPayloadSize(string maxTxPayloadStr, string maxRxPayloadStr)
        {
            byte maxTx;
            byte maxRx;

            CyCustErr res;

            if (byte.TryParse(maxTxPayloadStr, out maxTx))
            {
                res = CyConfigValidation.ValidateMaxPayloadSize(maxTx,  m_parameters.Ble256v2);
                CyUtils.SetError(m_errorProvider, m_numMaxTxPayloadSize, res.IsOK ? string.Empty : res.Message, false);
            }
            if (byte.TryParse(maxRxPayloadStr, out maxRx))
            {
                res = CyConfigValidation.ValidateMaxPayloadSize(maxRx, m_parameters.Ble256v2);
                CyUtils.SetError(m_errorProvider, m_numMaxRxPayloadSize, res.IsOK ? string.Empty : res.Message, false);
            }
        }
        
        private void ValidateLinkLayerPrivacy()
        {
            var status = CyConfigValidation.ValidateLinkLayerPrivacy(GapConfig.SecurityConfig, m_parameters.Ble256v2);
            CyUtils.SetError(m_errorProvider, m_chbEnableLLPrivacy, status.IsOK ? "" : status.Message);
        }

        #endregion


        #region UI events
        /// <summary>
        /// Validation runs every time; the address is stored and announced only when it is hex and
        /// GlobalEditMode is set.
        /// </summary>
        private void m_tbDeviceAddress_TextChanged(object sender, EventArgs e)
        {
            if (ValidateDeviceAddress())
            {
                if (m_parameters.GlobalEditMode)
                {
                    // Pads to 12 characters with '0'. In silicon-generated mode six entered
                    // characters such as 00A050 are stored as 00A050000000.
                    GapConfig.DeviceAddress = m_mtbDeviceAddress.Text.PadRight(12, '0');
                    m_parameters.SaveGapConfig();
                    m_parameters.OnDeviceAddressChanged();
                }
            }
        }

        /// <summary>
        /// Stores the flag, remasks the address box to match it, then saves.
        /// </summary>
        private void m_chbAutogenAddress_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.SiliconGeneratedAddress = m_chbAutogenAddress.Checked;
                UpdateDeviceAddressMask();
                m_parameters.SaveGapConfig();
            }
        }

        /// <summary>
        /// Shared by the MTU and both payload boxes; sender picks which field is written.
        /// </summary>
        private void m_num_TextChanged(object sender, EventArgs e)
        {
            NumericUpDown num = sender as NumericUpDown;

            CyUtils.ValidateNumeric(num, num.Minimum, num.Maximum, m_errorProvider);

            if (num == m_numMaxTxPayloadSize || num == m_numMaxRxPayloadSize)
            {
                // Both payload boxes are revalidated together from their current text, whichever
                // one changed.
                ValidateMaxPayloadSize(m_numMaxTxPayloadSize.Text, m_numMaxRxPayloadSize.Text);
            }

            if (m_parameters.GlobalEditMode)
            {
                string strVal = num.Text;

                int tmpMaxTxPayloadSize;
                // A value is stored only if it parses as an int and lies within the box's own
                // minimum and maximum; the casts below rely on those bounds.
                if (Int32.TryParse(strVal, out tmpMaxTxPayloadSize) && CyUtils.ValidateDoubleString(strVal, (double)num.Minimum, (double)num.Maximum))
                {
                    if (sender == m_numMtuSize)
                    { GapConfig.MtuSize = (ushort)tmpMaxTxPayloadSize; }
                    else if (sender == m_numMaxTxPayloadSize)
                    {
                        GapConfig.MaxTxPayloadSize = (byte)tmpMaxTxPayloadSize;
                        // The payload sizes are also copied to m_parameters after being stored in
                        // GapConfig.
                        m_parameters.MaxTxPayloadSize = GapConfig.MaxTxPayloadSize;
                    }
                    else if (sender == m_numMaxRxPayloadSize)
                        { GapConfig.MaxRxPayloadSize = (byte)tmpMaxTxPayloadSize;
                        m_parameters.MaxRxPayloadSize = GapConfig.MaxRxPayloadSize;
                    }
                    m_parameters.SaveGapConfig();
                }
            }
        }

        private void m_cbTxPowerLevel_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // Unboxes the selected item as sbyte, then saves, raises the power change
                // notification and revalidates.
                GapConfig.TxPowerLevelAdvScan = (sbyte)m_cbTxPowerLevelAdv.SelectedItem;
                m_parameters.SaveGapConfig();
                m_parameters.OnTxPowerLevelChanged();
                ValidateTxPowerLevel();
            }
        }
        private void m_cbTxPowerLevelConn_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // Stores and saves the connection level, then rechecks the power pair.
                GapConfig.TxPowerLevelConnection = (sbyte)m_cbTxPowerLevelConn.SelectedItem;
                m_parameters.SaveGapConfig();
                ValidateTxPowerLevel();
            }
        }

        private void m_tbDeviceName_TextChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // SetDeviceName ignores text equal to the current name, so reloading the same name
                // causes no save.
                SetDeviceName(m_tbDeviceName.Text);
            }
        }

        private void m_cbAppearance_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // The selected key is passed on, and SetAppearance drops it if it matches the
                // stored value.
                SetAppearance(CyUtils.GetComboValue<int>(m_cbAppearance));
            }
        }

        private void m_chbEnableLLPrivacy_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // Also copied to m_parameters. Validation must follow the save, and
                // UpdateEnableState must follow validation, so the checkbox's enabled state
                // reflects the new error.
                GapConfig.SecurityConfig.EnableLinkLayerPrivacy = m_chbEnableLLPrivacy.Checked;
                m_parameters.SecurityEnableLinkLayerPrivacy = GapConfig.SecurityConfig.EnableLinkLayerPrivacy;
                m_parameters.SaveGapConfig();
                ValidateLinkLayerPrivacy();
                UpdateEnableState();
            }
        }
        #endregion


        #region Component Designer generated code - DO NOT modify the code in this region!
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its mask switches between the full and six-character forms in UpdateDeviceAddressMask.
        /// </summary>
        private System.Windows.Forms.MaskedTextBox m_mtbDeviceAddress;
        private System.Windows.Forms.Label m_lblDeviceAddress;
        private System.Windows.Forms.Label m_lblNote;
        private System.Windows.Forms.PictureBox m_pbInfoIcon;
        private System.Windows.Forms.Label m_lblMtuSize;
        private System.Windows.Forms.NumericUpDown m_numMtuSize;
        private System.Windows.Forms.Label m_lblDeviceName;
        private System.Windows.Forms.TextBox m_tbDeviceName;
        private System.Windows.Forms.Label m_lblAppearance;
        private System.Windows.Forms.ComboBox m_cbAppearance;
        private System.Windows.Forms.GroupBox m_gbDeviceAddress;
        private System.Windows.Forms.CheckBox m_chbAutogenAddress;
        private System.Windows.Forms.Label m_lblTxPowerLevelAdv;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.ComboBox m_cbTxPowerLevelAdv;
        private System.Windows.Forms.ComboBox m_cbTxPowerLevelConn;
        private System.Windows.Forms.Label m_lblTxPowerLevelConn;
        private System.Windows.Forms.NumericUpDown m_numMaxRxPayloadSize;
        private System.Windows.Forms.NumericUpDown m_numMaxTxPayloadSize;
        private System.Windows.Forms.Label m_lblMaxRxPayloadSize;
        private System.Windows.Forms.Label m_lblMaxTxPayloadSize;
        private System.Windows.Forms.CheckBox m_chbEnableLLPrivacy;

        /// <summary>
        /// The appearance handler is detached before its data source is released, so a selection
        /// change during disposal cannot reach SetAppearance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_cbAppearance.SelectedValueChanged -= m_cbAppearance_SelectedValueChanged;
                CyUtils.DisposeComboBoxDataSource(m_cbAppearance);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies layout from the resource file, and wires the combo,
        /// checkbox and text handlers. Name, appearance, MTU, Tx and Rx payload, both power levels
        /// and the privacy checkbox sit in table rows 0 to 7.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyDeviceAddressEditor));
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_numMaxRxPayloadSize = new System.Windows.Forms.NumericUpDown();
            this.m_numMaxTxPayloadSize = new System.Windows.Forms.NumericUpDown();
            this.m_cbTxPowerLevelConn = new System.Windows.Forms.ComboBox();
            this.m_lblTxPowerLevelConn = new System.Windows.Forms.Label();
            this.m_lblMaxRxPayloadSize = new System.Windows.Forms.Label();
            this.m_lblMaxTxPayloadSize = new System.Windows.Forms.Label();
            this.m_lblDeviceName = new System.Windows.Forms.Label();
            this.m_lblAppearance = new System.Windows.Forms.Label();
            this.m_tbDeviceName = new System.Windows.Forms.TextBox();
            this.m_cbAppearance = new System.Windows.Forms.ComboBox();
            this.m_lblMtuSize = new System.Windows.Forms.Label();
            this.m_numMtuSize = new System.Windows.Forms.NumericUpDown();
            this.m_cbTxPowerLevelAdv = new System.Windows.Forms.ComboBox();
            this.m_lblTxPowerLevelAdv = new System.Windows.Forms.Label();
            this.m_gbDeviceAddress = new System.Windows.Forms.GroupBox();
            this.m_mtbDeviceAddress = new System.Windows.Forms.MaskedTextBox();
            this.m_chbAutogenAddress = new System.Windows.Forms.CheckBox();
            this.m_lblDeviceAddress = new System.Windows.Forms.Label();
            this.m_lblNote = new System.Windows.Forms.Label();
            this.m_pbInfoIcon = new System.Windows.Forms.PictureBox();
            this.m_chbEnableLLPrivacy = new System.Windows.Forms.CheckBox();
            this.m_tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxRxPayloadSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxTxPayloadSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMtuSize)).BeginInit();
            this.m_gbDeviceAddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbInfoIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_chbEnableLLPrivacy, 0, 7);
            this.m_tableLayoutPanel.Controls.Add(this.m_numMaxRxPayloadSize, 1, 4);
            this.m_tableLayoutPanel.Controls.Add(this.m_numMaxTxPayloadSize, 1, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbTxPowerLevelConn, 1, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblTxPowerLevelConn, 0, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblMaxRxPayloadSize, 0, 4);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblMaxTxPayloadSize, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblDeviceName, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblAppearance, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_tbDeviceName, 1, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbAppearance, 1, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblMtuSize, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_numMtuSize, 1, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbTxPowerLevelAdv, 1, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblTxPowerLevelAdv, 0, 5);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // m_numMaxRxPayloadSize
            // 
            resources.ApplyResources(this.m_numMaxRxPayloadSize, "m_numMaxRxPayloadSize");
            this.m_numMaxRxPayloadSize.Name = "m_numMaxRxPayloadSize";
            // 
            // m_numMaxTxPayloadSize
            // 
            resources.ApplyResources(this.m_numMaxTxPayloadSize, "m_numMaxTxPayloadSize");
            this.m_numMaxTxPayloadSize.Name = "m_numMaxTxPayloadSize";
            // 
            // m_cbTxPowerLevelConn
            // 
            resources.ApplyResources(this.m_cbTxPowerLevelConn, "m_cbTxPowerLevelConn");
            this.m_cbTxPowerLevelConn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbTxPowerLevelConn.FormattingEnabled = true;
            this.m_cbTxPowerLevelConn.Name = "m_cbTxPowerLevelConn";
            this.m_cbTxPowerLevelConn.SelectedValueChanged += new System.EventHandler(this.m_cbTxPowerLevelConn_SelectedValueChanged);
            // 
            // m_lblTxPowerLevelConn
            // 
            resources.ApplyResources(this.m_lblTxPowerLevelConn, "m_lblTxPowerLevelConn");
            this.m_lblTxPowerLevelConn.Name = "m_lblTxPowerLevelConn";
            // 
            // m_lblMaxRxPayloadSize
            // 
            resources.ApplyResources(this.m_lblMaxRxPayloadSize, "m_lblMaxRxPayloadSize");
            this.m_lblMaxRxPayloadSize.Name = "m_lblMaxRxPayloadSize";
            // 
            // m_lblMaxTxPayloadSize
            // 
            resources.ApplyResources(this.m_lblMaxTxPayloadSize, "m_lblMaxTxPayloadSize");
            this.m_lblMaxTxPayloadSize.Name = "m_lblMaxTxPayloadSize";
            // 
            // m_lblDeviceName
            // 
            resources.ApplyResources(this.m_lblDeviceName, "m_lblDeviceName");
            this.m_lblDeviceName.Name = "m_lblDeviceName";
            // 
            // m_lblAppearance
            // 
            resources.ApplyResources(this.m_lblAppearance, "m_lblAppearance");
            this.m_lblAppearance.Name = "m_lblAppearance";
            // 
            // m_tbDeviceName
            // 
            resources.ApplyResources(this.m_tbDeviceName, "m_tbDeviceName");
            this.m_tbDeviceName.Name = "m_tbDeviceName";
            this.m_tbDeviceName.TextChanged += new System.EventHandler(this.m_tbDeviceName_TextChanged);
            // 
            // m_cbAppearance
            // 
            resources.ApplyResources(this.m_cbAppearance, "m_cbAppearance");
            this.m_cbAppearance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbAppearance.FormattingEnabled = true;
            this.m_cbAppearance.Name = "m_cbAppearance";
            this.m_cbAppearance.SelectedValueChanged += new System.EventHandler(this.m_cbAppearance_SelectedValueChanged);
            // 
            // m_lblMtuSize
            // 
            resources.ApplyResources(this.m_lblMtuSize, "m_lblMtuSize");
            this.m_lblMtuSize.Name = "m_lblMtuSize";
            // 
            // m_numMtuSize
            // 
            resources.ApplyResources(this.m_numMtuSize, "m_numMtuSize");
            this.m_numMtuSize.Name = "m_numMtuSize";
            // 
            // m_cbTxPowerLevelAdv
            // 
            resources.ApplyResources(this.m_cbTxPowerLevelAdv, "m_cbTxPowerLevelAdv");
            this.m_cbTxPowerLevelAdv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbTxPowerLevelAdv.FormattingEnabled = true;
            this.m_cbTxPowerLevelAdv.Name = "m_cbTxPowerLevelAdv";
            this.m_cbTxPowerLevelAdv.SelectedValueChanged += new System.EventHandler(this.m_cbTxPowerLevel_SelectedValueChanged);
            // 
            // m_lblTxPowerLevelAdv
            // 
            resources.ApplyResources(this.m_lblTxPowerLevelAdv, "m_lblTxPowerLevelAdv");
            this.m_lblTxPowerLevelAdv.Name = "m_lblTxPowerLevelAdv";
            // 
            // m_gbDeviceAddress
            // 
            resources.ApplyResources(this.m_gbDeviceAddress, "m_gbDeviceAddress");
            this.m_gbDeviceAddress.Controls.Add(this.m_mtbDeviceAddress);
            this.m_gbDeviceAddress.Controls.Add(this.m_chbAutogenAddress);
            this.m_gbDeviceAddress.Controls.Add(this.m_lblDeviceAddress);
            this.m_gbDeviceAddress.Controls.Add(this.m_lblNote);
            this.m_gbDeviceAddress.Controls.Add(this.m_pbInfoIcon);
            this.m_gbDeviceAddress.Name = "m_gbDeviceAddress";
            this.m_gbDeviceAddress.TabStop = false;
            // 
            // m_mtbDeviceAddress
            // 
            resources.ApplyResources(this.m_mtbDeviceAddress, "m_mtbDeviceAddress");
            this.m_mtbDeviceAddress.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            this.m_mtbDeviceAddress.Name = "m_mtbDeviceAddress";
            this.m_mtbDeviceAddress.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePrompt;
            this.m_mtbDeviceAddress.TextChanged += new System.EventHandler(this.m_tbDeviceAddress_TextChanged);
            // 
            // m_chbAutogenAddress
            // 
            resources.ApplyResources(this.m_chbAutogenAddress, "m_chbAutogenAddress");
            this.m_chbAutogenAddress.Name = "m_chbAutogenAddress";
            this.m_chbAutogenAddress.UseVisualStyleBackColor = true;
            this.m_chbAutogenAddress.CheckedChanged += new System.EventHandler(this.m_chbAutogenAddress_CheckedChanged);
            // 
            // m_lblDeviceAddress
            // 
            resources.ApplyResources(this.m_lblDeviceAddress, "m_lblDeviceAddress");
            this.m_lblDeviceAddress.Name = "m_lblDeviceAddress";
            // 
            // m_lblNote
            // 
            resources.ApplyResources(this.m_lblNote, "m_lblNote");
            this.m_lblNote.Name = "m_lblNote";
            // 
            // m_pbInfoIcon
            // 
            this.m_pbInfoIcon.Image = ResourceGen.Information;
            resources.ApplyResources(this.m_pbInfoIcon, "m_pbInfoIcon");
            this.m_pbInfoIcon.Name = "m_pbInfoIcon";
            this.m_pbInfoIcon.TabStop = false;
            // 
            // m_chbEnableLLPrivacy
            // 
            resources.ApplyResources(this.m_chbEnableLLPrivacy, "m_chbEnableLLPrivacy");
            this.m_tableLayoutPanel.SetColumnSpan(this.m_chbEnableLLPrivacy, 2);
            this.m_chbEnableLLPrivacy.Name = "m_chbEnableLLPrivacy";
            this.m_chbEnableLLPrivacy.UseVisualStyleBackColor = true;
            this.m_chbEnableLLPrivacy.CheckedChanged += new System.EventHandler(this.m_chbEnableLLPrivacy_CheckedChanged);
            // 
            // CyDeviceAddressEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.m_gbDeviceAddress);
            this.Name = "CyDeviceAddressEditor";
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxRxPayloadSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxTxPayloadSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMtuSize)).EndInit();
            this.m_gbDeviceAddress.ResumeLayout(false);
            this.m_gbDeviceAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbInfoIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
