/*
 * Holds the GAP general settings editor: device address, the option to let the silicon supply the
 * address, device name, appearance, advertising/scan and connection TX power levels, and bond list
 * size. UpdateUI copies GapConfig and profile values into the controls. The event handlers write
 * user changes back only while m_parameters.GlobalEditMode is true, then persist them through
 * SaveGapConfig or SaveProfilesConfig and raise the matching change notification. Device name and
 * appearance live in the BLE profile rather than in GapConfig and are reached only through
 * GetDeviceName, SetDeviceName, GetAppearance and SetAppearance. Which controls are enabled
 * depends on the GAP and GATT roles and on whether the profile lookups succeed.
 */
using System;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using BLE_PDL_v2_10.Profiles;


namespace BLE_PDL_v2_10.Controls
{
    /// <summary>
    /// GapConfig, m_parameters and m_errorProvider are inherited from CyGapEditorBase and are used
    /// by every method here.
    /// </summary>
    public class CyDeviceAddressEditor : CyGapEditorBase
    {
        #region Constructors, destructors

        public override string Title { get { return ResourceGen.GapGeneralTitle; } }

        /// <summary>
        /// Ranges and combo items are set up here, before any UpdateUI call, because UpdateUI
        /// selects TX power by SelectedItem and that only matches items already in the list.
        /// </summary>
        public CyDeviceAddressEditor( CyParameters parameters, ErrorProvider errorProvider )
            : base( parameters, errorProvider )
        {
            InitializeComponent( );

            InitNumeric( );
            InitCombobox( );

            m_tbDeviceName.MaxLength = 248;
        }

        private void InitNumeric( )
        {
            // The bond list range is 1 to 128. m_num_TextChanged reads num.Minimum and num.Maximum
            // back from here, and the range keeps every accepted value within a byte.
            CyUtils.SetNumericMinMax( m_numMaxBondedDevices, 1, 128 );
            // This handler is attached here rather than in InitializeComponent, and it runs on
            // each text edit, not only on committed values.
            m_numMaxBondedDevices.TextChanged += new EventHandler( m_num_TextChanged );
        }

        private void InitCombobox( )
        {
            CyUtils.FillComboFromDictionary( m_cbAppearance, CyProfileData.GetAppearanceDict() );

            // Both power lists get the same values. The handlers unbox SelectedItem with (sbyte),
            // so the elements of TX_POWER_LEVEL_VALUES must be boxed sbyte or those casts throw
            // InvalidCastException.
            m_cbTxPowerLevelAdv.Items.Clear();
            for( int i = 0; i < CyProfileData.TX_POWER_LEVEL_VALUES.Length; i++ )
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


        #region Update UI

        /// <summary>
        /// Setting control values here raises their change handlers, which write back only while
        /// GlobalEditMode is true. The mask is set before the address text because the mask decides
        /// which characters the box accepts.
        /// </summary>
        public override void UpdateUI()
        {
            UpdateDeviceAddressMask( );
            m_mtbDeviceAddress.Text = GapConfig.DeviceAddress;
            m_chbAutogenAddress.Checked = GapConfig.SiliconGeneratedAddress;

            string name;
            GetDeviceName( out name );
            m_tbDeviceName.Text = name;

            int appearance;
            GetAppearance( out appearance );
            CyUtils.SetComboValue( m_cbAppearance, appearance );

            m_cbTxPowerLevelAdv.SelectedItem = GapConfig.TxPowerLevelAdvScan;
            m_cbTxPowerLevelConn.SelectedItem = GapConfig.TxPowerLevelConnection;

            CyUtils.SetNudValueExt( m_numMaxBondedDevices, GapConfig.SecurityConfig.BondListSize );

            // Enable state and TX power errors are computed after all values are loaded, since
            // both read the freshly stored configuration.
            UpdateEnableState( );
            ValidateTxPowerLevel();
        }

        /// <summary>
        /// Changes the model only; the controls show the new values after the next UpdateUI. The
        /// name and appearance setters skip unchanged values, and bond list size is not reset.
        /// </summary>
        public override void ResetDefaults()
        {
            GapConfig.DeviceAddress = "00A050000000";
            GapConfig.SiliconGeneratedAddress = true;
            GapConfig.TxPowerLevelAdvScan = 0;
            GapConfig.TxPowerLevelConnection = 0;
            SetDeviceName( string.Empty );
            SetAppearance( 0 );
        }

        /// <summary>
        /// Role changes affect both which fields apply and which power levels pass validation, so
        /// both are recomputed.
        /// </summary>
        public void OnGapRoleChanged()
        {
            UpdateEnableState();
            ValidateTxPowerLevel();
        }

        private void UpdateEnableState()
        {
            bool isAdvertised = GapConfig.IsGapRolePeripheral || GapConfig.IsGapRoleBroadcaster;
            bool isNonconnectable = GapConfig.IsGapRoleNonconnectable;
            // True when the GATT role is anything but CLIENT and the GAP role is connectable.
            bool isGapAndGap = m_parameters.BleConfiguration.Profile.GetGattRoleType() != CyEGattRole.CLIENT && GapConfig.IsGapRoleConnectable;
            
            string deviceName;
            bool nameValid = GetDeviceName( out deviceName ) == CyCustErr.OK;
            int appearance;
            bool appearValid = GetAppearance( out appearance ) == CyCustErr.OK;

            // Name and appearance are enabled only when the role advertises or isGapAndGap holds,
            // and the profile lookup also returned OK. Otherwise they stay disabled.
            m_tbDeviceName.Enabled = ( isGapAndGap || isAdvertised ? nameValid : false );
            m_lblDeviceName.Enabled = ( isGapAndGap || isAdvertised ? nameValid : false );
            m_cbAppearance.Enabled = ( isGapAndGap || isAdvertised ? appearValid : false );
            m_lblAppearance.Enabled = ( isGapAndGap || isAdvertised ? appearValid : false );
            // Connection power does not apply to non-connectable roles.
            m_cbTxPowerLevelConn.Enabled = ( !isNonconnectable );
            m_lblTxPowerLevelConn.Enabled = ( !isNonconnectable );
        }

        /// <summary>
        /// Setting Text raises m_tbDeviceName_TextChanged. SetDeviceName then finds the name
        /// unchanged and returns without saving.
        /// </summary>
        public void UpdateDeviceName()
        {
            string deviceName;
            GetDeviceName(out deviceName);

            m_tbDeviceName.Text = deviceName;

            UpdateEnableState();
        }

        public void UpdateAppearance()
        {
            int appearValue;
            GetAppearance(out appearValue);

            // The compare avoids raising SelectedValueChanged, which would otherwise call
            // SetAppearance again.
            if(CyUtils.GetComboValue<int>(m_cbAppearance) != appearValue)
            {
                CyUtils.SetComboValue(m_cbAppearance, appearValue);
            }
            
            UpdateEnableState();
        }

        /// <summary>
        /// In silicon-generated mode 'X' is not a MaskedTextBox mask element, so the lower half
        /// shows as fixed literals and only the first six characters are editable. Substring(0, 6)
        /// requires a stored address of at least six characters, which the 12-character default and
        /// the PadRight in the text handler provide.
        /// </summary>
        private void UpdateDeviceAddressMask()
        {
            string deviceAddress = GapConfig.DeviceAddress;
            if( GapConfig.SiliconGeneratedAddress )
            {
                m_mtbDeviceAddress.Mask = "AAAAAA-XXXXXX";
                m_mtbDeviceAddress.Text = deviceAddress.Substring( 0, 6 );
            }
            else
            {
                m_mtbDeviceAddress.Mask = "AAAAAA-AAAAAA";
                m_mtbDeviceAddress.Text = deviceAddress;
            }
        }
        #endregion


        #region Device name/address

        private CyCustErr GetDeviceName( out string value )
        {
            return m_parameters.BleConfiguration.Profile.GetDeviceName( out value );
        }

        /// <summary>
        /// Returns early when the profile lookup fails or the name is unchanged. Otherwise it
        /// stores the name, notifies listeners, and saves the profiles only in global edit mode.
        /// </summary>
        private void SetDeviceName( string deviceName )
        {
            string deviceNameCurrent;
            CyCustErr err = GetDeviceName( out deviceNameCurrent );
            if( err.IsNotOK || deviceNameCurrent == deviceName )
                return;

            m_parameters.BleConfiguration.Profile.SetDeviceName( deviceName );
            m_parameters.OnDeviceNameChanged( true );

            if(m_parameters.GlobalEditMode)
            {
                m_parameters.SaveProfilesConfig();
            }
        }
        #endregion


        #region Appearance

        private CyCustErr GetAppearance( out int value )
        {
            return m_parameters.BleConfiguration.Profile.GetAppearance( out value );
        }

        /// <summary>
        /// Same early-return, notify and save sequence as SetDeviceName, applied to the appearance
        /// value.
        /// </summary>
        private void SetAppearance( int appearance )
        {
            int appearanceCurrent;
            CyCustErr err = GetAppearance( out appearanceCurrent );
            if( appearanceCurrent == appearance || err.IsNotOK )
                return;

            m_parameters.BleConfiguration.Profile.SetAppearance( appearance );
            m_parameters.OnAppearanceChanged( true );

            if(m_parameters.GlobalEditMode)
            {
                m_parameters.SaveProfilesConfig();
            }
        }
        #endregion


        #region Validation

        /// <summary>
        /// With TextMaskFormat set to IncludePrompt, Text leaves out literals such as the hyphen
        /// but keeps the prompt character in unfilled positions. The 'A' mask accepts any
        /// alphanumeric character, so this check is what rejects letters beyond F.
        /// </summary>
        private bool ValidateDeviceAddress()
        {
            string deviceAddress = m_mtbDeviceAddress.Text;
            bool isValid = CyUtils.ContainsOnlyHexChars( deviceAddress );
            string err = ( isValid ? "" : ResourceGen.ErrorHexFormat );
            CyUtils.SetError( m_errorProvider, m_mtbDeviceAddress, err );
            return isValid;
        }

        private void ValidateTxPowerLevel()
        {
            // Both errors are cleared first so a level that has become valid loses its old
            // message. Each level is then checked on its own against the whole BLE configuration.
            CyUtils.SetError(m_errorProvider, m_cbTxPowerLevelAdv, string.Empty);
            CyUtils.SetError(m_errorProvider, m_cbTxPowerLevelConn, string.Empty);

            CyCustErr err = CyConfigValidation.ValidateTxPowerLevel( m_parameters.BleConfiguration, GapConfig.TxPowerLevelAdvScan );
            if( err.IsNotOK )
            {
                CyUtils.SetError( m_errorProvider, m_cbTxPowerLevelAdv, err.Message );
            }

            err = CyConfigValidation.ValidateTxPowerLevel(m_parameters.BleConfiguration, GapConfig.TxPowerLevelConnection );
            if (err.IsNotOK)
            {
                CyUtils.SetError(m_errorProvider, m_cbTxPowerLevelConn, err.Message );
            }
        }

        #endregion

        #region UI events

        /// <summary>
        /// The text is padded to 12 characters with '0' before it is stored. For example, in
        /// silicon-generated mode the editable text "00A050" is stored as "00A050000000".
        /// </summary>
        private void m_tbDeviceAddress_TextChanged( object sender, EventArgs e )
        {
            bool isValid = ValidateDeviceAddress();
            if( isValid && m_parameters.GlobalEditMode)
            {
                GapConfig.DeviceAddress = m_mtbDeviceAddress.Text.PadRight(12,'0');
                m_parameters.SaveGapConfig();
                m_parameters.OnDeviceAddressChanged();
            }
        }

        /// <summary>
        /// Rebuilding the mask from the stored address resets the text, which raises the address
        /// TextChanged handler and stores the padded text again.
        /// </summary>
        private void m_chbAutogenAddress_CheckedChanged( object sender, EventArgs e )
        {
            if(m_parameters.GlobalEditMode)
            {
                GapConfig.SiliconGeneratedAddress = m_chbAutogenAddress.Checked;
                UpdateDeviceAddressMask();
                m_parameters.SaveGapConfig();
            }
        }

        private void m_num_TextChanged(object sender, EventArgs e)
        {
            NumericUpDown num = sender as NumericUpDown;
            // The range error is shown on every keystroke, but the value is stored only when the
            // text parses as an int and lies within Minimum..Maximum.
            CyUtils.ValidateNumeric( num, num.Minimum, num.Maximum, m_errorProvider );

            if (m_parameters.GlobalEditMode)
            {
                string numStr = num.Text;
                int value;
                if (int.TryParse(numStr, out value))
                {
                    if (CyUtils.ValidateDoubleString(numStr, (double)num.Minimum, (double)num.Maximum))
                    {
                        if (sender == m_numMaxBondedDevices)
                        {
                            GapConfig.SecurityConfig.BondListSize = (byte)value;
                            // The new size is mirrored into m_parameters so other editors can read
                            // it.
                            m_parameters.SecurityMaxBondedDevices = GapConfig.SecurityConfig.BondListSize;
                            CyUtils.ValidateNumeric(num, m_numMaxBondedDevices.Minimum, m_numMaxBondedDevices.Maximum, m_errorProvider);
                        }

                        m_parameters.SaveGapConfig( );
                    }
                }
            }
        }

        /// <summary>
        /// Only the advertising level raises OnTxPowerLevelChanged; the connection handler saves
        /// without notifying.
        /// </summary>
        private void m_cbTxPowerLevel_SelectedValueChanged( object sender, EventArgs e )
        {
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.TxPowerLevelAdvScan = (sbyte)m_cbTxPowerLevelAdv.SelectedItem;
                m_parameters.SaveGapConfig( );
                m_parameters.OnTxPowerLevelChanged();

                ValidateTxPowerLevel();
            }
        }

        private void m_cbTxPowerLevelConn_SelectedValueChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                GapConfig.TxPowerLevelConnection = (sbyte)m_cbTxPowerLevelConn.SelectedItem;
                m_parameters.SaveGapConfig();

                ValidateTxPowerLevel();
            }
        }

        /// <summary>
        /// Typing goes through SetDeviceName, so text equal to the stored name causes no save or
        /// notification.
        /// </summary>
        private void m_tbDeviceName_TextChanged( object sender, EventArgs e )
        {
            if (m_parameters.GlobalEditMode)
            {
                SetDeviceName(m_tbDeviceName.Text);
            }
        }

        private void m_cbAppearance_SelectedValueChanged( object sender, EventArgs e )
        {
            if (m_parameters.GlobalEditMode)
            {
                SetAppearance(CyUtils.GetComboValue<int>(m_cbAppearance));
            }
        }
        #endregion

        /// <summary>
        /// Clean up resources
        /// </summary>
        /// <param name="disposing">True if managed ressources should be deleted</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // The handler is detached before the data source is released, so releasing it
                // cannot reach SetAppearance.
                m_cbAppearance.SelectedValueChanged -= m_cbAppearance_SelectedValueChanged;
                CyUtils.DisposeComboBoxDataSource( m_cbAppearance );
            }

            if( disposing && ( components != null ) )
            {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Layout and text come from the resource file. The change handlers wired here fire
        /// whenever code sets a control's value, not only on user input.
        /// </summary>
        private void InitializeComponent( )
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( CyDeviceAddressEditor ) );
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_cbTxPowerLevelConn = new System.Windows.Forms.ComboBox();
            this.m_lblTxPowerLevelConn = new System.Windows.Forms.Label();
            this.m_lblDeviceName = new System.Windows.Forms.Label();
            this.m_lblAppearance = new System.Windows.Forms.Label();
            this.m_tbDeviceName = new System.Windows.Forms.TextBox();
            this.m_cbAppearance = new System.Windows.Forms.ComboBox();
            this.m_cbTxPowerLevelAdv = new System.Windows.Forms.ComboBox();
            this.m_lblTxPowerLevelAdv = new System.Windows.Forms.Label();
            this.m_lblMaxBondedDevices = new System.Windows.Forms.Label();
            this.m_numMaxBondedDevices = new System.Windows.Forms.NumericUpDown();
            this.m_gbDeviceAddress = new System.Windows.Forms.GroupBox();
            this.m_mtbDeviceAddress = new System.Windows.Forms.MaskedTextBox();
            this.m_chbAutogenAddress = new System.Windows.Forms.CheckBox();
            this.m_lblDeviceAddress = new System.Windows.Forms.Label();
            this.m_lblNote = new System.Windows.Forms.Label();
            this.m_pbInfoIcon = new System.Windows.Forms.PictureBox();
            this.m_tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxBondedDevices)).BeginInit();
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
            this.m_tableLayoutPanel.Controls.Add(this.m_cbTxPowerLevelAdv, 1, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_cbTxPowerLevelConn, 1, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_numMaxBondedDevices, 1, 4);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblTxPowerLevelAdv, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblTxPowerLevelConn, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_lblMaxBondedDevices, 0, 4);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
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
            // m_lblMaxBondedDevices
            // 
            resources.ApplyResources(this.m_lblMaxBondedDevices, "m_lblMaxBondedDevices");
            this.m_lblMaxBondedDevices.Name = "m_lblMaxBondedDevices";
            // 
            // m_numMaxBondedDevices
            // 
            resources.ApplyResources(this.m_numMaxBondedDevices, "m_numMaxBondedDevices");
            this.m_numMaxBondedDevices.Name = "m_numMaxBondedDevices";
            this.m_numMaxBondedDevices.Tag = "";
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
            this.m_pbInfoIcon.Image = global::BLE_PDL_v2_10.ResourceGen.Information;
            resources.ApplyResources(this.m_pbInfoIcon, "m_pbInfoIcon");
            this.m_pbInfoIcon.Name = "m_pbInfoIcon";
            this.m_pbInfoIcon.TabStop = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.m_gbDeviceAddress);
            this.Name = "CyDeviceAddressEditor";
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxBondedDevices)).EndInit();
            this.m_gbDeviceAddress.ResumeLayout(false);
            this.m_gbDeviceAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbInfoIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// InitializeComponent never assigns this field, so the null check in Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MaskedTextBox m_mtbDeviceAddress;
        private System.Windows.Forms.Label m_lblDeviceAddress;
        private System.Windows.Forms.Label m_lblNote;
        private System.Windows.Forms.PictureBox m_pbInfoIcon;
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
        private System.Windows.Forms.Label m_lblMaxBondedDevices;
        /// <summary>
        /// Its range and TextChanged handler are set in InitNumeric, not here.
        /// </summary>
        private System.Windows.Forms.NumericUpDown m_numMaxBondedDevices;
    }
}
