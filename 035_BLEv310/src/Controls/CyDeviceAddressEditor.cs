/*******************************************************************************
* File Name: CyDeviceAddressEditor.cs
*
* Description: Editor component for configuration Device Address.
*
*******************************************************************************/

using System.Collections.Generic;
using System.Windows.Forms;
using BLE_v3_10.Profiles;
using NorleNo.Extensions.Common;
using BLE_v3_10.Generated;

namespace BLE_v3_10.Controls
{
    #region Class CyDeviceAddressEditor

    /// <summary>
    /// This is a bluetooth gap editor component that displays Device Address.
    /// </summary>
    public class CyDeviceAddressEditor : CyGapEditorBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CyDeviceAddressEditor"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="errorProvider">The error provider.</param>
        public CyDeviceAddressEditor(CyParameters parameters, ErrorProvider errorProvider)
            : base(parameters, errorProvider)
        {
            // InitializeComponent has to run first because it creates every control and wires the
            // designer event handlers. InitNumeric and InitCombobox then set ranges, extra
            // handlers and combo items on those controls.
            InitializeComponent(); // This method is needed for Visual Studio.
            InitNumeric();
            InitCombobox();

            // Set max characters for device name's textbox
            m_tbDeviceName.MaxLength = 248;
        }

        #endregion

        #region private consts

        /// <summary>
        /// Twelve hex digits with no separator, the same form the address handler stores after
        /// padding. ResetDefaults pairs it with SiliconGeneratedAddress set to true, so only its
        /// first six characters stay editable.
        /// </summary>
        private const string DEFAULT_DEVICE_ADDRESS = "00A050000000";

        #endregion

        #region public properties

        public override string Title 
        {
            // Taken from generated resources, so the heading follows the localized GAP general
            // title rather than anything in this class.
            get { return ResourceGen.GapGeneralTitle; }
        }

        #endregion

        #region private methods

        #region init

        /// <summary>
        /// Inits the NumericEdit's.
        /// </summary>
        private void InitNumeric()
        {
            // values from Bluetooth specification v.4.2, Vol.6 [Link Layer], 
            // section: 1.4. Packets, 2.4.2. Data Physical Channel PDUs

            CyUtils.SetNumericMinMax(m_numMtuSize, 23, 512);
            // Both payload boxes get the same 27 to 251 range. Whether a value above the minimum
            // is accepted is decided separately by ValidateMaxPayloadSize, which also depends on
            // Ble256v2.
            CyUtils.SetNumericMinMax(m_numMaxTxPayloadSize, 
                27, 251);                                                   // spec 4.2
            CyUtils.SetNumericMinMax(m_numMaxRxPayloadSize, 
                27, 251);                                                   // spec 4.2

            // One TextChanged handler serves all three boxes and only shows errors for typed text.
            // Writing to the configuration happens in the separate ValueChanged handlers wired by
            // the designer.
            m_numMtuSize.TextChanged += m_num_TextChanged;
            m_numMaxTxPayloadSize.TextChanged += m_num_TextChanged;
            m_numMaxRxPayloadSize.TextChanged += m_num_TextChanged;

            m_numMtuSize.Tag = ResourceGen.UnitBytes;
            m_numMaxTxPayloadSize.Tag = ResourceGen.UnitBytes;
            m_numMaxRxPayloadSize.Tag = ResourceGen.UnitBytes;
        }

        /// <summary>
        /// Initializes the comboboxes.
        /// </summary>
        private void InitCombobox()
        {
            // Starts empty, so the appearance combo ends up with no items when the profile lacks
            // the appearance characteristic or that characteristic has no fields.
            Dictionary<int, string> appearanceValues = new Dictionary<int, string>();
            CyCharacteristicExt characteristic =
                CyProfileData.GetGapCharacteristic(m_parameters.BleConfiguration.Profile, "org.bluetooth.characteristic.gap.appearance");
            if (characteristic != null && characteristic.FieldList.Count > 0)
            {
                // The first field's enum dictionary maps appearance codes to names.
                // GetComboValue<int> later reads the selected code back from the combo.
                appearanceValues = characteristic.FieldList[0].EnumDictionary;
            }

            CyUtils.FillComboFromDictionary(m_cbAppearance, appearanceValues);

            // Items are cleared before adding so a repeated call does not duplicate entries. Both
            // TX power combos receive the same value list, and the event handlers cast
            // SelectedItem straight to sbyte, so the list elements must be boxed sbyte values.
            m_cbTxPowerLevelAdv.Items.Clear();
            for (int i = 0; i < CyProfileData.TX_POWER_LEVEL_VALUES.Length; i++)
                m_cbTxPowerLevelAdv.Items.Add(CyProfileData.TX_POWER_LEVEL_VALUES[i]);

            m_cbTxPowerLevelConn.Items.Clear();
            for (int i = 0; i < CyProfileData.TX_POWER_LEVEL_VALUES.Length; i++)
                m_cbTxPowerLevelConn.Items.Add(CyProfileData.TX_POWER_LEVEL_VALUES[i]);
        }

        #endregion

        #region get/set

        /// <summary>
        /// The early return stops an unchanged name from raising a second notification and a save.
        /// UpdateDeviceName writes the textbox, which fires TextChanged back into this method.
        /// </summary>
        private void SetDeviceName(string deviceName)
        {
            if (GetDeviceName() == deviceName)
                return;

            m_parameters.BleConfiguration.Profile.SetDeviceName(deviceName);
            // The profile is updated before listeners are notified, so anything reacting to
            // OnDeviceNameChanged reads the new name.
            m_parameters.OnDeviceNameChanged(true);

            // Save to Device Configurator
            if (m_parameters.GlobalEditMode)
                m_parameters.SaveProfilesConfig();
        }

        private string GetDeviceName()
        {
            return m_parameters.BleConfiguration.Profile.GetDeviceName();
        }

        /// <summary>
        /// Refreshes the textbox from the profile. If that fires TextChanged in global edit mode,
        /// SetDeviceName returns at once because the values already match.
        /// </summary>
        public void UpdateDeviceName()
        {
            m_tbDeviceName.Text = GetDeviceName();
        }

        /// <summary>
        /// Same pattern as SetDeviceName: skip when equal, write the profile, notify, then save
        /// only in global edit mode.
        /// </summary>
        private void SetAppearance(int appearance)
        {
            if (GetAppearance() == appearance)
                return;

            m_parameters.BleConfiguration.Profile.SetAppearance(appearance);
            m_parameters.OnAppearanceChanged(true);

            // Save to Device Configurator
            if (m_parameters.GlobalEditMode)
                m_parameters.SaveProfilesConfig();
        }

        private int GetAppearance()
        {
            return m_parameters.BleConfiguration.Profile.GetAppearance();
        }

        /// <summary>
        /// The combo is set only when its value differs. This avoids a SelectedValueChanged round
        /// trip when the profile and the UI already agree.
        /// </summary>
        public void UpdateAppearance()
        {
            int val = GetAppearance();
            int value = CyUtils.GetComboValue<int>(m_cbAppearance);
            if (value != val)
                CyUtils.SetComboValue(m_cbAppearance, val);
        }

        #endregion

        #region validation

        /// <summary>
        /// Only the character set is checked here, not the length. With TextMaskFormat set to
        /// IncludePrompt, Text leaves out the '-' literal, so a displayed "00A050-000000" is read
        /// as twelve characters. An empty error string clears any earlier mark.
        /// </summary>
        private bool ValidateDeviceAddress()
        {
            string deviceAddress = m_mtbDeviceAddress.Text;

            bool isValid = CyUtils.ContainsOnlyHexChars(deviceAddress);
            string error = isValid ? "" : ResourceGen.ErrorHexFormat;

            CyUtils.SetError(m_errorProvider, m_mtbDeviceAddress, error);
            return isValid;
        }

        /// <summary>
        /// Both combos are cleared first so at most one shows an error. The error goes on the
        /// advertising combo when TxPowerLevelAdvScan equals 3, and on the connection combo
        /// otherwise.
        /// </summary>
        private void ValidateTxPowerLevel()
        {
            CyCustErr err = CyConfigValidation.ValidateTxPowerLevel(m_parameters.BleConfiguration);
            CyUtils.SetError(m_errorProvider, m_cbTxPowerLevelAdv, string.Empty);
            CyUtils.SetError(m_errorProvider, m_cbTxPowerLevelConn, string.Empty);
            if (err.IsNotOK)
            {
                Control active = (m_parameters.BleConfiguration.GapConfiguration.TxPowerLevelAdvScan == 3) ? (Control)m_cbTxPowerLevelAdv : (Control)m_cbTxPowerLevelConn;
                CyUtils.SetError(m_errorProvider, active, err.Message);
            }
        }

        /// <summary>
        /// Each size is parsed independently. Text that is not a byte, such as empty text, letters
        /// or "300", skips that box's check and leaves its previous error as it was. Valid sizes
        /// pass through the same Ble256v2-dependent rule.
        /// </summary>
        private void ValidateMaxPayloadSize(string maxTxPayloadStr, string maxRxPayloadStr)
        {
            byte val;

            // validate max tx payload size
            if (byte.TryParse(maxTxPayloadStr, out val))
            {
                CyCustErr err = CyConfigValidation.ValidateMaxPayloadSize(val, m_parameters.Ble256v2);
                CyUtils.SetError(m_errorProvider, m_numMaxTxPayloadSize, err.IsOK ? string.Empty : err.Message, false);
            }

            // validate max rx payload size
            if (byte.TryParse(maxRxPayloadStr, out val))
            {
                CyCustErr err = CyConfigValidation.ValidateMaxPayloadSize(val, m_parameters.Ble256v2);
                CyUtils.SetError(m_errorProvider, m_numMaxRxPayloadSize, err.IsOK ? string.Empty : err.Message, false);
            }
        }
        #endregion

        #region UI

        /// <summary>
        /// Updates the UI to latest configuration. This may happen when instanceName is changed.
        /// </summary>
        public override void UpdateUI()
        {
            // The mask is applied before Text is assigned, because a mask change reformats the
            // box. Setting Text may raise TextChanged, whose handler writes back to the
            // configuration only in global edit mode.
            UpdateDeviceAddressMask();

            m_mtbDeviceAddress.Text = GapConfig.DeviceAddress;
            m_chbAutogenAddress.Checked = GapConfig.SiliconGeneratedAddress;
            m_tbDeviceName.Text = GetDeviceName();
            CyUtils.SetNudValue(m_numMtuSize, GapConfig.MtuSize);
            CyUtils.SetNudValue(m_numMaxTxPayloadSize, GapConfig.MaxTxPayloadSize);
            CyUtils.SetNudValue(m_numMaxRxPayloadSize, GapConfig.MaxRxPayloadSize);
            m_cbTxPowerLevelAdv.SelectedItem = GapConfig.TxPowerLevelAdvScan;
            m_cbTxPowerLevelConn.SelectedItem = GapConfig.TxPowerLevelConnection;
            CyUtils.SetComboValue(m_cbAppearance, GetAppearance());

            UpdateEnableState();
            ValidateTxPowerLevel();
            // Stored values are passed as strings so the same method serves both this refresh and
            // the raw text coming from m_num_TextChanged.
            ValidateMaxPayloadSize(GapConfig.MaxTxPayloadSize.ToString(), GapConfig.MaxRxPayloadSize.ToString());
        }
        /// <summary>
        /// In a MaskedTextBox 'A' is a required alphanumeric position and 'X' is not a mask
        /// element. The six X characters are therefore fixed literals, and only the first six
        /// positions can be edited when the address is silicon generated.
        /// </summary>
        private void UpdateDeviceAddressMask()
        {
            string address = GapConfig.DeviceAddress;
            if (GapConfig.SiliconGeneratedAddress)
            {
                // Ignore last 6 remaining address bytes
                m_mtbDeviceAddress.Mask = "AAAAAA-XXXXXX";
                // Substring(0, 6) needs the stored address to hold at least six characters. In
                // this mode TextChanged pads the six editable characters with zeros, so "00A050"
                // would be stored as "00A050000000".
                m_mtbDeviceAddress.Text = address.Substring(0, 6);
            }
            else
            {
                m_mtbDeviceAddress.Mask = "AAAAAA-AAAAAA";
                m_mtbDeviceAddress.Text = address;
            }
        }

        /// <summary>
        /// The GAP fields are written straight into the configuration without a save, and the
        /// controls are not refreshed here. Device name and appearance go through their setters,
        /// which notify listeners and save in global edit mode.
        /// </summary>
        public override void ResetDefaults()
        {
            GapConfig.DeviceAddress = DEFAULT_DEVICE_ADDRESS;
            GapConfig.SiliconGeneratedAddress = true;
            GapConfig.MtuSize = 23;
            GapConfig.MaxTxPayloadSize = 27;
            GapConfig.MaxRxPayloadSize = 27;
            GapConfig.TxPowerLevelAdvScan = 0x00;
            GapConfig.TxPowerLevelConnection = 0x00;
            SetDeviceName(string.Empty);
            SetAppearance(0);
        }

        /// <summary>
        /// Updates the enable/disable state based on user values
        /// </summary>
        private void UpdateEnableState()
        {
            // Device name and appearance are disabled only when the GATT role is client and the
            // GAP role is not peripheral. For example, client plus peripheral stays enabled, and
            // server plus central also stays enabled.
            bool isPeripheral = m_parameters.BleConfiguration.Profile.IsGapRolePeripheral();
            bool isNotClient = m_parameters.BleConfiguration.Profile.GetGattRoleType() != CyEGattRole.CLIENT;
            // Broadcaster and observer are grouped together. Either one disables MTU size and
            // connection TX power, since those settings only apply when a connection is possible.
            bool isBroadcaster = m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER ||
                m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.OBSERVER;

            // update UI
            m_tbDeviceName.Enabled = isNotClient ? true : isPeripheral;
            m_lblDeviceName.Enabled = isNotClient ? true : isPeripheral;
            m_cbAppearance.Enabled = isNotClient ? true : isPeripheral;
            m_lblAppearance.Enabled = isNotClient ? true : isPeripheral;
            m_numMtuSize.Enabled = !isBroadcaster;
            m_lblMtuSize.Enabled = !isBroadcaster;
            m_cbTxPowerLevelConn.Enabled = !isBroadcaster;
            m_lblTxPowerLevelConn.Enabled = !isBroadcaster;

            // Validity is judged on the stored configuration, not on typed text. When Ble256v2 is
            // false, a stored size that passes validation locks its box, while a failing size
            // keeps it editable so it can be corrected.
            bool maxTxPayloadSizeValid = (CyConfigValidation.ValidateMaxPayloadSize(GapConfig.MaxTxPayloadSize, m_parameters.Ble256v2) == CyCustErr.OK);
            bool maxRxPayloadSizeValid = (CyConfigValidation.ValidateMaxPayloadSize(GapConfig.MaxRxPayloadSize, m_parameters.Ble256v2) == CyCustErr.OK);

            // without extended payload support, keep the payload size editable only while it is invalid
            m_lblMaxTxPayloadSize.Enabled = m_parameters.Ble256v2 || (!maxTxPayloadSizeValid);
            m_lblMaxRxPayloadSize.Enabled = m_parameters.Ble256v2 || (!maxRxPayloadSizeValid);
            m_numMaxTxPayloadSize.Enabled = m_parameters.Ble256v2 || (!maxTxPayloadSizeValid);
            m_numMaxRxPayloadSize.Enabled = m_parameters.Ble256v2 || (!maxRxPayloadSizeValid);
        }

        #endregion

        #region public functions

        /// <summary>
        /// Called when user changes the GAP Role in GapRoleControl
        /// </summary>
        public void OnGapRoleChanged()
        {
            // A role change can alter which controls are enabled and what TX power validation
            // reports, so both checks run again. Stored values are not reloaded.
            UpdateEnableState();
            ValidateTxPowerLevel();
        }

        #endregion

        #region event handlers

        private void m_tbDeviceAddress_TextChanged(object sender, System.EventArgs e)
        {
            // Validation runs on every change so the error mark follows the text. The
            // configuration is only written for valid hex in global edit mode.
            bool valid = ValidateDeviceAddress();
            if (valid && m_parameters.GlobalEditMode) // validate format and only on changes made from UI
            {
                // PadRight fills missing trailing digits with '0', so a shorter text is stored as
                // twelve characters.
                GapConfig.DeviceAddress = m_mtbDeviceAddress.Text.PadRight(12, '0');
                m_parameters.SaveGapConfig();
                // The configuration is saved before listeners are notified, so they see the
                // persisted address.
                m_parameters.OnDeviceAddressChanged();
            }
        }

        private void m_chbAutogenAddress_CheckedChanged(object sender, System.EventArgs e)
        {
            // only on changes made from UI
            if (m_parameters.GlobalEditMode)
            {
                // The flag is stored before UpdateDeviceAddressMask runs, because that method
                // reads SiliconGeneratedAddress to choose the mask. The Text it sets can in turn
                // trigger the address handler's padded save.
                GapConfig.SiliconGeneratedAddress = m_chbAutogenAddress.Checked;
                UpdateDeviceAddressMask();
                m_parameters.SaveGapConfig();
            }
        }

        /// <summary>
        /// Called when numerics minimum and maximum values need to be checked.
        /// </summary>
        private void m_num_TextChanged(object sender, System.EventArgs e)
        {
            // Only the three NumericUpDown boxes subscribe to this handler, so the cast always
            // yields a box. Text is checked because typed text can sit outside Minimum and Maximum
            // before it is committed to Value.
            NumericUpDown nud = sender as NumericUpDown;

            CyUtils.ValidateNumeric(nud, nud.Minimum, nud.Maximum, m_errorProvider);

            // validate max size of possible payload
            if (nud == m_numMaxTxPayloadSize || nud == m_numMaxRxPayloadSize)
                ValidateMaxPayloadSize(m_numMaxTxPayloadSize.Text, m_numMaxRxPayloadSize.Text);
        }

        /// <summary>
        /// Called when the value of m_numMtuSize has changed.
        /// </summary>
        private void m_numMtuSize_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // Value is a decimal already limited to 23 to 512 by the control, so the rounded
                // result fits a ushort. Math.Round on a decimal rounds midpoints to even.
                GapConfig.MtuSize = (ushort)System.Math.Round(m_numMtuSize.Value);
                m_parameters.SaveGapConfig();
            }            
        }

        /// <summary>
        /// Called when the value of m_numMaxTxPayloadSize or m_numMaxRxPayloadSize has changed.
        /// </summary>
        private void m_numMaxPayloadSize_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // Both payload boxes share this handler, so the sender decides which size is
                // written. The payload range of 27 to 251 always fits a byte.
                if (sender == m_numMaxTxPayloadSize)
                {
                    GapConfig.MaxTxPayloadSize = (byte)System.Math.Round(m_numMaxTxPayloadSize.Value);
                    // The size is copied into m_parameters as well as GapConfig, keeping the
                    // parameters' own copy in step with the configuration.
                    m_parameters.MaxTxPayloadSize = GapConfig.MaxTxPayloadSize;
                }

                if (sender == m_numMaxRxPayloadSize)
                {
                    GapConfig.MaxRxPayloadSize = (byte)System.Math.Round(m_numMaxRxPayloadSize.Value);
                    m_parameters.MaxRxPayloadSize = GapConfig.MaxRxPayloadSize;
                }

                m_parameters.SaveGapConfig();
            }
        }

        private void m_cbTxPowerLevel_SelectedValueChanged(object sender, System.EventArgs e)
        {
            // only on changes made from UI
            if (m_parameters.GlobalEditMode)
            {
                // Unboxing SelectedItem to sbyte requires a selected item that is a boxed sbyte;
                // any other type throws. Only the advertising level raises OnTxPowerLevelChanged;
                // the connection handler below does not.
                GapConfig.TxPowerLevelAdvScan = (sbyte)m_cbTxPowerLevelAdv.SelectedItem;
                m_parameters.SaveGapConfig();
                m_parameters.OnTxPowerLevelChanged();
                // Validation runs after the save because ValidateTxPowerLevel reads the levels
                // from BleConfiguration, not from the combos.
                ValidateTxPowerLevel();
            }
        }

        private void m_cbTxPowerLevelConn_SelectedValueChanged(object sender, System.EventArgs e)
        {
            // only on changes made from UI
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.TxPowerLevelConnection = (sbyte)m_cbTxPowerLevelConn.SelectedItem;
                m_parameters.SaveGapConfig();
                ValidateTxPowerLevel();
            }
        }

        private void m_tbDeviceName_TextChanged(object sender, System.EventArgs e)
        {
            // only on changes made from UI
            if (m_parameters.GlobalEditMode)
            {
                // SetDeviceName does the equality check, profile write, notification and save, so
                // every keystroke in edit mode goes through it.
                SetDeviceName(m_tbDeviceName.Text);
            }
        }

        private void m_cbAppearance_SelectedValueChanged(object sender, System.EventArgs e)
        {
            // only on changes made from UI
            if (m_parameters.GlobalEditMode)
            {
                // The selected dictionary key, the appearance code, is passed on, not the
                // displayed name.
                SetAppearance(CyUtils.GetComboValue<int>(m_cbAppearance));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is detached before the combo's data source is released, so releasing
                // it cannot call back into SetAppearance.
                m_cbAppearance.SelectedValueChanged -= m_cbAppearance_SelectedValueChanged;
                CyUtils.DisposeComboBoxDataSource(m_cbAppearance);
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer container; it stays null unless the designer adds components, which is why
        /// Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support.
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
            this.m_numMaxRxPayloadSize.ValueChanged += new System.EventHandler(this.m_numMaxPayloadSize_ValueChanged);
            // 
            // m_numMaxTxPayloadSize
            // 
            resources.ApplyResources(this.m_numMaxTxPayloadSize, "m_numMaxTxPayloadSize");
            this.m_numMaxTxPayloadSize.Name = "m_numMaxTxPayloadSize";
            this.m_numMaxTxPayloadSize.ValueChanged += new System.EventHandler(this.m_numMaxPayloadSize_ValueChanged);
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
            this.m_numMtuSize.ValueChanged += new System.EventHandler(this.m_numMtuSize_ValueChanged);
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

        /// <summary>
        /// Designer-created controls. They exist only after InitializeComponent, which is why the
        /// constructor calls it before InitNumeric and InitCombobox touch them.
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

        #endregion
    }
    #endregion
}
