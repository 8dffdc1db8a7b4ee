/*
 * Edits the GAP settings of the BLE configuration: the device address and its silicon-generated
 * flag, MTU size and two TX power levels are kept in GapConfig, while device name and appearance
 * are kept in the first field of GAP characteristics of the profile. UpdateUI copies stored values
 * into the controls. The change handlers write back only while m_parameters.GlobalEditMode is
 * true, then save and raise the matching notification. ResetDefaults writes defaults to the stored
 * values without refreshing the controls. Control enablement depends on the GAP and GATT roles and
 * is recomputed through OnGapRoleChanged.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using BLE_v2_20.Profiles;

namespace BLE_v2_20.Controls
{
    /// <summary>
    /// Customizer control that provides UI for modifying the device address.
    /// </summary>
    public class CyDeviceAddressEditor : CyGapEditorBase
    {
        #region Constructor

        /// <summary>
        /// InitializeComponent has to run first because InitNumeric and InitCombobox work on the
        /// controls it creates.
        /// </summary>
        public CyDeviceAddressEditor(CyParameters parameters, ErrorProvider errorProvider) : base(parameters, errorProvider)
        {
            InitializeComponent();

            InitNumeric();
            InitCombobox();

            m_tbDeviceName.MaxLength = 248;

        }

        private void InitNumeric()
        {
            // The MTU range is 23 to 512, so the cast to UInt16 in the ValueChanged handler cannot
            // overflow; the TextChanged handler validates typed text against these same bounds.
            CyUtils.SetNumericMinMax(m_numMtuSize, 23d, 512d);
            m_numMtuSize.TextChanged += new EventHandler(m_numMtuSize_TextChanged);
        }

        private void InitCombobox()
        {
            var items = new Dictionary<int, string>();
            // Appearance choices come from the enum dictionary of the appearance characteristic's
            // first field; if the characteristic is missing or has no fields, the combo is filled
            // from an empty dictionary.
            CyCharacteristicExt characteristic = CyProfileData.GetGapCharacteristic(m_parameters.BleConfiguration.Profile, "org.bluetooth.characteristic.gap.appearance");
            if (characteristic != null && characteristic.FieldList.Count > 0)
            {
                items = characteristic.FieldList[0].EnumDictionary;
            }

            CyUtils.FillComboFromDictionary(m_cbAppearance, items);

            // fill tx power level combo boxes with items
            m_cbTxPowerLevelAdv.Items.Clear();
            // The raw values are added as items, and the handlers later unbox SelectedItem with a
            // cast to sbyte, so the array elements must be sbyte or those casts throw.
            for (int index = 0; index < CyProfileData.TX_POWER_LEVEL_VALUES.Length; ++index)
            {
                m_cbTxPowerLevelAdv.Items.Add(CyProfileData.TX_POWER_LEVEL_VALUES[index]);
            }

            m_cbTxPowerLevelConn.Items.Clear();
            for (int index = 0; index < CyProfileData.TX_POWER_LEVEL_VALUES.Length; ++index)
            {
                m_cbTxPowerLevelConn.Items.Add(CyProfileData.TX_POWER_LEVEL_VALUES[index]);
            }
        }

        #endregion

        #region Overriden Properties

        public override string Title
        {
            get
            {
                return "General";
            }
        }

        #endregion

        #region Superclass overrides

        public override void UpdateUI()
        {
            // The mask is set before Text because it decides which characters the box accepts;
            // setting the controls fires their change handlers, which write back only in global
            // edit mode.
            UpdateDeviceAddressMask();
            m_mtbDeviceAddress.Text = GapConfig.DeviceAddress;
            m_chbAutogenAddress.Checked = GapConfig.SiliconGeneratedAddress;
            m_tbDeviceName.Text = GetDeviceName();
            CyUtils.SetNudValue(m_numMtuSize, GapConfig.MtuSize);
            m_cbTxPowerLevelAdv.SelectedItem = GapConfig.TxPowerLevelAdvScan;
            m_cbTxPowerLevelConn.SelectedItem = GapConfig.TxPowerLevelConnection;
            CyUtils.SetComboValue(m_cbAppearance, GetAppearance());
            UpdateEnableState();
        }

        /// <summary>
        /// Sets parameters in the customizer to default values.
        /// </summary>
        public override void ResetDefaults()
        {
            // These are twelve hex digits, and the MTU default is the lowest value of the numeric
            // range.
            GapConfig.DeviceAddress = "00A050000000";
            GapConfig.SiliconGeneratedAddress = true;
            GapConfig.MtuSize = 23;
            GapConfig.TxPowerLevelAdvScan = 0;
            GapConfig.TxPowerLevelConnection = 0;
            // Name and appearance go through their setters, so the profile is changed, notified
            // and saved only when the value actually differs.
            SetDeviceName(string.Empty);
            SetAppearance(0);
        }

        #endregion

        public void OnGapRoleChanged()
        {
            UpdateEnableState();
        }

        private void UpdateEnableState()
        {
            // True for every GATT role except CLIENT; name and appearance stay editable then, and
            // otherwise only for a GAP peripheral, so a GATT client that is not a peripheral gets
            // them disabled.
            bool isGattCentral = m_parameters.BleConfiguration.Profile.GetGattRoleType() != CyEGattRole.CLIENT;
            bool isGapPeripheral = m_parameters.BleConfiguration.Profile.IsGapRolePeripheral();
            bool isBroadcastOrObserver =
                m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER ||
                m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.OBSERVER;

            m_tbDeviceName.Enabled = isGattCentral ? true : isGapPeripheral;
            m_lblDeviceName.Enabled = isGattCentral ? true : isGapPeripheral;
            m_cbAppearance.Enabled = isGattCentral ? true : isGapPeripheral;
            m_lblAppearance.Enabled = isGattCentral ? true : isGapPeripheral;

            // Broadcaster and observer are non-connecting roles, so MTU and connection TX power
            // are disabled for them; the advertising TX power combo is never disabled here.
            m_numMtuSize.Enabled = !isBroadcastOrObserver;
            m_lblMtuSize.Enabled = !isBroadcastOrObserver;

            m_cbTxPowerLevelConn.Enabled = !isBroadcastOrObserver;
            m_lblTxPowerLevelConn.Enabled = !isBroadcastOrObserver;
        }

        public void UpdateDeviceName()
        {
            m_tbDeviceName.Text = GetDeviceName();
        }

        public void UpdateAppearance()
        {
            int appearance = GetAppearance();
            // The combo is only set when it differs, which avoids firing the selection handler for
            // no change.
            if (CyUtils.GetComboValue<int>(m_cbAppearance) != appearance)
            {
                CyUtils.SetComboValue(m_cbAppearance, appearance);
            }
        }

        private bool ValidateDeviceAddress()
        {
            string address = m_mtbDeviceAddress.Text;

            // Only the characters are checked, not the length; because TextMaskFormat is
            // IncludePrompt, Text drops the mask literals but keeps prompt characters for unfilled
            // positions, and those count in the check.
            bool valid = CyUtils.ContainsOnlyHexChars(address);
            string errMessage = valid ? string.Empty : ResourceGen.ErrorHexFormat;
            CyUtils.SetError(m_errorProvider, m_mtbDeviceAddress, errMessage);

            return valid;
        }

        private void UpdateDeviceAddressMask()
        {
            string addressString = GapConfig.DeviceAddress;
            if (GapConfig.SiliconGeneratedAddress)
            {
                // In silicon-generated mode only the first six characters can be edited, and the
                // rest of the mask is literal text; Substring throws if the stored address has
                // fewer than six characters.
                m_mtbDeviceAddress.Mask = "AAAAAA-XXXXXX";
                m_mtbDeviceAddress.Text = addressString.Substring(0, 6);
            }
            else
            {
                m_mtbDeviceAddress.Mask = "AAAAAA-AAAAAA";
                m_mtbDeviceAddress.Text = addressString;
            }
        }


        private string GetDeviceName()
        {
            string deviceName = string.Empty;
            CyCharacteristicExt characteristic = CyProfileData.GetGapCharacteristic(m_parameters.BleConfiguration.Profile, "org.bluetooth.characteristic.gap.device_name");
            if (characteristic != null && characteristic.FieldList.Count > 0)
            {
                // Returns an empty string when the characteristic or its field is missing.
                deviceName = characteristic.FieldList[0].GeneralValue;
            }
            return deviceName;
        }

        private int GetAppearance()
        {
            int appearance = 0;
            CyCharacteristicExt characteristic = CyProfileData.GetGapCharacteristic(m_parameters.BleConfiguration.Profile, "org.bluetooth.characteristic.gap.appearance");
            if (characteristic != null && characteristic.FieldList.Count > 0)
            {
                // Returns 0 when the characteristic or its field is missing.
                appearance = characteristic.FieldList[0].EnumValue;
            }
            return appearance;
        }

        private void SetDeviceName(string deviceName)
        {
            if (GetDeviceName() == deviceName)
            {
                return;
            }
            CyCharacteristicExt characteristic = CyProfileData.GetGapCharacteristic(m_parameters.BleConfiguration.Profile, "org.bluetooth.characteristic.gap.device_name");
            if (characteristic != null && characteristic.FieldList.Count > 0)
            {
                characteristic.FieldList[0].GeneralValue = deviceName;
                // ByteLength is set to the string's character count.
                characteristic.FieldList[0].ByteLength = deviceName.Length;
                // The notification and save happen only when the characteristic exists; if it is
                // missing, the call does nothing.
                m_parameters.OnDeviceNameChanged(true);
                if (m_parameters.GlobalEditMode)
                {
                    m_parameters.SaveProfilesConfig();
                }
            }
        }

        private void SetAppearance(int appearance)
        {
            if (GetAppearance() == appearance)
            {
                return;
            }

            CyCharacteristicExt characteristic = CyProfileData.GetGapCharacteristic(m_parameters.BleConfiguration.Profile, "org.bluetooth.characteristic.gap.appearance");
            if (characteristic != null && characteristic.FieldList.Count > 0)
            {
                characteristic.FieldList[0].EnumValue = appearance;
                m_parameters.OnAppearanceChanged(true);
                if (m_parameters.GlobalEditMode)
                {
                    m_parameters.SaveProfilesConfig();
                }
            }
        }

        // Event handlers

        private void m_tbDeviceAddress_TextChanged(object sender, EventArgs e)
        {
            // The error indicator is updated even outside global edit mode, and only hex-valid
            // text is stored.
            bool deviceAddressValid = ValidateDeviceAddress();

            if (deviceAddressValid && m_parameters.GlobalEditMode)
            {
                // In silicon-generated mode Text holds only the six-character prefix, so it is
                // padded; for example "00A050" is stored as "00A050000000".
                GapConfig.DeviceAddress = m_mtbDeviceAddress.Text.PadRight(12, '0');
                m_parameters.SaveGapConfig();
                m_parameters.OnDeviceAddressChanged();
            }
        }

        private void m_chbAutogenAddress_CheckedChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.SiliconGeneratedAddress = m_chbAutogenAddress.Checked;
                // Resetting the mask rewrites the address text, and that fires the address
                // handler; for example, switching to silicon-generated with "00A050123456" keeps
                // "00A050" and stores "00A050000000".
                UpdateDeviceAddressMask();
                m_parameters.SaveGapConfig();
            }
        }

        private void m_numMtuSize_TextChanged(object sender, EventArgs e)
        {
            // Only shows or clears the range error; storing is left to the ValueChanged handler.
            CyUtils.ValidateNumeric(m_numMtuSize, m_numMtuSize.Minimum, m_numMtuSize.Maximum, m_errorProvider);
        }

        private void m_numMtuSize_ValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                // Math.Round on a decimal rounds halves to even.
                GapConfig.MtuSize = (UInt16)Math.Round(m_numMtuSize.Value);
                m_parameters.SaveGapConfig();
            }
        }

        private void m_cbTxPowerLevel_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.TxPowerLevelAdvScan = (sbyte)m_cbTxPowerLevelAdv.SelectedItem;
                m_parameters.SaveGapConfig();
                // Only the advertising power raises a change notification; the connection handler
                // below only saves.
                m_parameters.OnTxPowerLevelChanged();
            }
        }

        private void m_cbTxPowerLevelConn_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.TxPowerLevelConnection = (sbyte)m_cbTxPowerLevelConn.SelectedItem;
                m_parameters.SaveGapConfig();
            }
        }

        private void m_tbDeviceName_TextChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                SetDeviceName(m_tbDeviceName.Text);
            }
        }

        private void m_cbAppearance_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                SetAppearance(CyUtils.GetComboValue<int>(m_cbAppearance));
            }
        }
 
        #region Codegen generated code

        /// <summary> Removes event handlers. Disposes mandatory for memory management so
        /// on parameter window close all components but parameters are destroyed
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The appearance handler is detached before its data source is released, so the
            // release cannot trigger a write to the profile.
            if (disposing)
            {
                m_cbAppearance.SelectedValueChanged -= new EventHandler(m_cbAppearance_SelectedValueChanged);
                CyUtils.DisposeComboBoxDataSource(m_cbAppearance);
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyDeviceAddressEditor));
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_lblDeviceName = new System.Windows.Forms.Label();
            this.m_lblAppearance = new System.Windows.Forms.Label();
            this.m_tbDeviceName = new System.Windows.Forms.TextBox();
            this.m_cbAppearance = new System.Windows.Forms.ComboBox();
            this.m_lblMtuSize = new System.Windows.Forms.Label();
            this.m_numMtuSize = new System.Windows.Forms.NumericUpDown();
            this.m_cbTxPowerLevelAdv = new System.Windows.Forms.ComboBox();
            this.m_cbTxPowerLevelConn = new System.Windows.Forms.ComboBox();
            this.m_lblTxPowerLevelConn = new System.Windows.Forms.Label();
            this.m_lblTxPowerLevelAdv = new System.Windows.Forms.Label();
            this.m_gbDeviceAddress = new System.Windows.Forms.GroupBox();
            this.m_mtbDeviceAddress = new System.Windows.Forms.MaskedTextBox();
            this.m_chbAutogenAddress = new System.Windows.Forms.CheckBox();
            this.m_lblDeviceAddress = new System.Windows.Forms.Label();
            this.m_lblNote = new System.Windows.Forms.Label();
            this.m_pbInfoIcon = new System.Windows.Forms.PictureBox();
            this.m_tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMtuSize)).BeginInit();
            this.m_gbDeviceAddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbInfoIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_lblDeviceName, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblAppearance, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_tbDeviceName, 1, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbAppearance, 1, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblMtuSize, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_numMtuSize, 1, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbTxPowerLevelAdv, 1, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbTxPowerLevelConn, 1, 4);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblTxPowerLevelConn, 0, 4);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblTxPowerLevelAdv, 0, 3);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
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
            this.m_cbTxPowerLevelAdv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbTxPowerLevelAdv.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbTxPowerLevelAdv, "m_cbTxPowerLevelAdv");
            this.m_cbTxPowerLevelAdv.Name = "m_cbTxPowerLevelAdv";
            this.m_cbTxPowerLevelAdv.SelectedValueChanged += new System.EventHandler(this.m_cbTxPowerLevel_SelectedValueChanged);
            // 
            // m_cbTxPowerLevelConn
            // 
            this.m_cbTxPowerLevelConn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbTxPowerLevelConn.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbTxPowerLevelConn, "m_cbTxPowerLevelConn");
            this.m_cbTxPowerLevelConn.Name = "m_cbTxPowerLevelConn";
            this.m_cbTxPowerLevelConn.SelectedValueChanged += new System.EventHandler(this.m_cbTxPowerLevelConn_SelectedValueChanged);
            // 
            // m_lblTxPowerLevelConn
            // 
            resources.ApplyResources(this.m_lblTxPowerLevelConn, "m_lblTxPowerLevelConn");
            this.m_lblTxPowerLevelConn.Name = "m_lblTxPowerLevelConn";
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
            this.m_pbInfoIcon.Image = global::BLE_v2_20.ResourceGen.Information;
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
            ((System.ComponentModel.ISupportInitialize)(this.m_numMtuSize)).EndInit();
            this.m_gbDeviceAddress.ResumeLayout(false);
            this.m_gbDeviceAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbInfoIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Designer-created controls, all assigned in InitializeComponent; no code may touch them
        /// before that runs.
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

        #endregion
    }
}
