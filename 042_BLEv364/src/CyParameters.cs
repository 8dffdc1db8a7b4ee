/*
 * Bridges the component's stored parameters and an in-memory BelmeRixConfiguration that the editor
 * tabs work on. Loading reads each named parameter through GetValue, deserializes the profile and
 * GAP strings, and copies separately stored GAP, security, L2CAP, UART, sharing and power settings
 * into the configuration. The Save methods go the other way, serializing objects or writing single
 * values through SetValue. The GlobalEditMode flag gates every parameter write, because SetValue
 * does nothing while it is false. The imports use this by switching it off while tabs refresh,
 * then switching it on before SaveAll writes the whole configuration back. The On... handlers
 * route change notifications to whichever tabs have been attached.
 */
using System;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using BLE_v3_64.Controls;
using BLE_v3_64.Profiles;
using BLE_v3_64.Tabs;


namespace BLE_v3_64
{
    /// <summary>
    /// Holds one component instance's parameter access and its configuration. The tab properties
    /// are filled in from outside and may stay null, so each direct call on a tab below checks it
    /// for null first.
    /// </summary>
    public class CyParameters
    {
        /// <summary>
        /// Parameter names read and written through GetValue and SetValue. Each must match a
        /// parameter the instance exposes, or GetValue returns the type's default.
        /// </summary>
        public const string P_PROFILE_CONFIG                    = "ProfileConfig";
        public const string P_GAP_CONFIG                        = "GapConfig";
        public const string P_HCI_MODE                          = "HciMode";
        public const string P_BAUDRATE                          = "HalBaudRate";
        public const string P_CTS_ENABLED                       = "HalCtsEnable";
        public const string P_RTS_ENABLED                       = "HalRtsEnable";
        public const string P_CTS_POLARITY                      = "HalCtsPolarity";
        public const string P_RTS_POLARITY                      = "HalRtsPolarity";
        public const string P_RTS_TRIGGER_LEVEL                 = "HalRtsTriggerLevel";
        public const string P_OPERATION_MODE                    = "Mode";
        public const string P_SHARING_MODE                      = "SharingMode";
        public const string P_IMPORT_FILE                       = "ImportFilePath";
        public const string P_MAX_TX_PAYLOAD_SIZE               = "LLMaxTxPayloadSize";
        public const string P_MAX_RX_PAYLOAD_SIZE               = "LLMaxRxPayloadSize";
        public const string P_SECURITY_STRICT_PAIRING           = "StrictPairing";
        public const string P_SECURITY_KEYPRESS_NOTIFICATIONS   = "KeypressNotifications";
        public const string P_SECURITY_MAX_BONDED_DEVICES       = "MaxBondedDevices";
        public const string P_SECURITY_AUTOPOPULATE_WHITELIST   = "AutopopulateWhitelist";
        public const string P_SECURITY_MAX_WHITELIST_SIZE       = "MaxWhitelistSize";
        public const string P_SECURITY_ENABLE_LL_PRIVACY        = "EnableLinkLayerPrivacy";
        public const string P_SECURITY_MAX_RESOLVABLE_DEVICES   = "MaxResolvableDevices";
        public const string P_L2CAP_NUM_CHANNELS	            = "L2capNumChannels";
        public const string P_L2CAP_NUM_PSM			            = "L2capNumPsm";
        public const string P_L2CAP_MTU_SIZE		            = "L2capMtuSize";
        public const string P_L2CAP_MPS_SIZE		            = "L2capMpsSize";
        public const string P_L2CAP_ENABLED		                = "EnableL2capLogicalChannels";
        public const string P_USE_DEEP_SLEEP                    = "UseDeepSleep";
        public const string P_ENABLE_PA_CONTROL = "EnableExternalPAcontrol";
        public const string P_ENABLE_PA_LNA_OUTPUT = "EnableExternalPaLnaOutput";
        public const string P_ENABLE_PA_TX_OUTPUT = "EnableExternalPaTxOutput";
        public const string P_ENABLE_LNA_RX_OUTPUT = "EnableExternalLnaRxOutput";
        public const string P_INSTANCE_NAME                     = "INSTANCE_NAME";
        /// <summary>
        /// Appended after the text of byte, ushort, uint and ulong values in SetValue, so a byte 27
        /// is written as 27u.
        /// </summary>
        public const string UNSIGNED_PREFIX = "u";
        #region Public Properties

        /// <summary>
        /// Null when the object is built with the parameterless constructor, and GetValue then
        /// returns defaults for every name.
        /// </summary>
        public ICyInstQuery_v1 InstQuery 
        {
            get 
            {
                return m_instQuery;
            }
        }

        /// <summary>
        /// Used by UpdateTabVisibility to show or hide tab pages by display name. While it is null,
        /// that method does nothing.
        /// </summary>
        public ICyTabbedParamEditor ParamEditor 
        {
            get 
            {
                return m_editor;
            }
            set 
            {
                m_editor = value;
            }
        }

        /// <summary>
        /// Gate for writing: while false, SetValue and the Save... methods that check it skip their
        /// work, and most change handlers skip tab updates. It starts false, so the
        /// LoadConfiguration call in the constructor writes nothing back.
        /// </summary>
        public bool GlobalEditMode 
        {
            get 
            {
                return m_globalEditMode;
            }
            set 
            {
                m_globalEditMode = value;
            }
        }

        /// <summary>
        /// Rebuilt by LoadConfiguration and replaced as a whole by ImportConfiguration. It stays
        /// null until one of them runs.
        /// </summary>
        public BelmeRixConfiguration BleConfiguration 
        {
            get 
            {
                return m_bleConfiguration;
            }
        }

        /// <summary>
        /// Set to true by SaveProfilesConfig after it writes the profile. Nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool ProfileChanged 
        {
            get 
            {
                return m_profileChanged;
            }
            set 
            {
                m_profileChanged = value;
            }
        }

        public CyGeneralTab GeneralTab { get; set; }

        public CyProfilesTab ProfilesTab { get; set; }

        public CyGAPSettingsTab GapSettingsTab  { get; set; }

        public CyL2capTab L2capTab  { get; set; }

        public CyAdvancedTab AdvancedTab  { get; set; }

        /// <summary>
        /// Null when there is no query or no such parameter.
        /// </summary>
        public string InstanceName 
        {
            get 
            {
                return GetValue<string>(P_INSTANCE_NAME);
            }
        }

        /// <summary>
        /// True when the block feature version is 2 or more. For example, version 2 gives true here
        /// but false for BleII, and version 0 (no query) gives false for both.
        /// </summary>
        public bool Ble256v2 
        {
            get 
            {
                return (GetBleIpBlockVersion(InstQuery) > 1);
            }
        }

        public bool BleII 
        {
            get 
            {
                return IsBleII(InstQuery);
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Null for the query-only constructor, so SetValue never writes for such an object.
        /// </summary>
        private readonly ICyInstEdit_v1 m_instEdit;
        private readonly ICyInstQuery_v1 m_instQuery;
        private ICyTabbedParamEditor m_editor = null;
        private bool m_globalEditMode = false;
        private BelmeRixConfiguration m_bleConfiguration = null;
        private bool m_profileChanged = false;

        #endregion

        #region Public Methods
        /// <summary>
        /// Needs a feature version of 3 or more.
        /// </summary>
        public static bool IsBleII(ICyInstQuery_v1 instQuery)
        {
            return (CyParameters.GetBleIpBlockVersion(instQuery) > 2);
        }

        /// <summary>
        /// Asks the device for the version of the named feature. A null query gives 0, which makes
        /// both Ble256v2 and BleII false.
        /// </summary>
        public static int GetBleIpBlockVersion(ICyInstQuery_v1 instQuery)
        {
            if (instQuery != null)
            {
                return instQuery.DeviceQuery.GetFeatureVersion("m0s8bless");
            }
            return 0;
        }

        /// <summary>
        /// Leaves both interfaces and the configuration null and loads nothing. BleConfiguration
        /// must be set through LoadConfiguration or ImportConfiguration before anything uses it.
        /// </summary>
        public CyParameters()
        {
        }

        /// <summary>
        /// Shared by the public constructors. It stores both interfaces before calling
        /// LoadConfiguration, because every GetValue in that method reads through m_instQuery.
        /// </summary>
        private CyParameters(ICyInstQuery_v1 instQuery, ICyInstEdit_v1 instEdit) : this()
        {
            m_instQuery = instQuery;
            m_instEdit = instEdit;

            LoadConfiguration();
        }

        /// <summary>
        /// For read-only use: without an edit interface, SetValue skips all writes.
        /// </summary>
        public CyParameters(ICyInstQuery_v1 instQuery) : this(instQuery, null)
        {
        }

        /// <summary>
        /// Passes the edit interface as the query as well, so one object both reads and writes
        /// parameters.
        /// </summary>
        public CyParameters(ICyInstEdit_v1 instEdit) : this(instEdit, instEdit)
        {
        }

        /// <summary>
        /// Builds a fresh configuration from stored parameters in a fixed order. The profile and
        /// GAP objects come first, because OnGapPPCPCharChanged reads BleConfiguration.Profile and
        /// GapConfiguration. A failed deserialization does not throw: it shows an error box and
        /// leaves that part as the new configuration made it.
        /// </summary>
        public void LoadConfiguration()
        {
            // Load profile configuration
            string profileConfigValue = GetValue<string>(P_PROFILE_CONFIG);
            string gapConfigValue = GetValue<string>(P_GAP_CONFIG);

            // Replaces any earlier configuration object, so state held only in the previous one is
            // dropped.
            m_bleConfiguration = new BelmeRixConfiguration(CyProfileData.BleObjects);
            // A stored value that is not a defined member falls back, in GetValue, to the enum's
            // lowest member.
            m_bleConfiguration.OperationMode = GetValue <CyEOperationMode>(P_OPERATION_MODE);

            // An empty or missing string keeps whatever profile the new configuration starts with.
            if (!string.IsNullOrEmpty(profileConfigValue))
            {
                CyProfileExt profile =
                    CyUtils.Deserialize<CyProfileExt>(profileConfigValue, CyProfileData.SerializerCyProfileExt);

                // Deserialize can return null for unreadable text. Both that case and a throwing
                // PostDeserialization lead to the same error box.
                if (profile != null)
                {
                    try
                    {
                        profile.PostDeserialization(CyProfileData.BleObjects);
                        m_bleConfiguration.Profile = profile;
                    }
                    catch (Exception)
                    {
                        CyUtils.ShowErrorMessageBox(
                            string.Format(ResourceGen.ErrorLoadConfiguration,
                                ResourceGen.ProfileStr));
                    }
                }
                else
                {
                    CyUtils.ShowErrorMessageBox(
                        string.Format(ResourceGen.ErrorLoadConfiguration,
                            ResourceGen.ProfileStr));
                }
            }

            if (!string.IsNullOrEmpty(gapConfigValue))
            {
                CyGapConfiguration gapConfig =
                    CyUtils.Deserialize<CyGapConfiguration>(gapConfigValue,
                        CyProfileData.SerializerCyGapConfiguration);

                if (gapConfig != null)
                {
                    try
                    {
                        // The separately stored payload and security parameters are copied into
                        // the object before PostDeserialization runs; that call also receives the
                        // raw string.
                        LoadGAPSeparateParams(gapConfig);
                        gapConfig.PostDeserialization(gapConfigValue);
                        m_bleConfiguration.GapConfiguration = gapConfig;
                    }
                    catch (Exception)
                    {
                        CyUtils.ShowErrorMessageBox(
                            string.Format(ResourceGen.ErrorLoadConfiguration,
                                ResourceGen.GapStr));
                    }
                }
                else
                {
                    CyUtils.ShowErrorMessageBox(
                            string.Format(ResourceGen.ErrorLoadConfiguration,
                                ResourceGen.GapStr));
                    // Deserialization failed, so the separate parameters go into the
                    // configuration's existing GAP object instead.
                    LoadGAPSeparateParams(BleConfiguration.GapConfiguration);
                }
            }
            else
            {
                // With no stored GAP string, the existing GAP object gets the separate parameters.
                // This is the only branch that forces link-layer privacy off for older blocks.
                LoadGAPSeparateParams(BleConfiguration.GapConfiguration);
                InitDeviceDependentParameters(BleConfiguration.GapConfiguration);
            }
            // L2CAP values come only from their own separate parameters, never from a serialized
            // string.
            LoadL2capParams();
            OnGapPPCPCharChanged();
            LoadSharingSettings();
            LoadUartSettings();
            LoadAdvancedParameters();
        }

        /// <summary>
        /// Copies the sharing mode and the import path exactly as stored. Unlike SaveSharingMode,
        /// it converts no path.
        /// </summary>
        public void LoadSharingSettings()
        {
            CyESharingMode sharingMode = GetValue<CyESharingMode>(P_SHARING_MODE);
            m_bleConfiguration.SharingMode = sharingMode;

            string importFile = GetValue<string>(P_IMPORT_FILE);
            m_bleConfiguration.ImportFilepath = importFile;
        }

        /// <summary>
        /// Reads each UART setting separately. A missing or unreadable one becomes 0, false or the
        /// enum's lowest member.
        /// </summary>
        public void LoadUartSettings()
        {
            m_bleConfiguration.HciConfiguration.HciMode =
                GetValue<CyEHciInterface>(P_HCI_MODE);
            m_bleConfiguration.HciConfiguration.BaudRate =
                GetValue<uint>(P_BAUDRATE);
            m_bleConfiguration.HciConfiguration.EnableCts =
                GetValue<bool>(P_CTS_ENABLED);
            m_bleConfiguration.HciConfiguration.EnableRts =
                GetValue<bool>(P_RTS_ENABLED);
            m_bleConfiguration.HciConfiguration.CtsPolarity =
                GetValue<CyEUartPolarityType>(P_CTS_POLARITY);
            m_bleConfiguration.HciConfiguration.RtsPolarity =
                GetValue<CyEUartPolarityType>(P_RTS_POLARITY);
            m_bleConfiguration.HciConfiguration.RtsTriggerLevel =
                GetValue<byte>(P_RTS_TRIGGER_LEVEL);
        }

        public void LoadAdvancedParameters()
        {
            m_bleConfiguration.UseDeepSleep = GetValue<bool>(P_USE_DEEP_SLEEP);
            m_bleConfiguration.EnablePAControl = GetValue<bool>(P_ENABLE_PA_CONTROL);
        }

        /// <summary>
        /// Always creates a new L2CAP object, so earlier L2CAP state is dropped. Each property
        /// getter used here reads the stored parameter.
        /// </summary>
        public void LoadL2capParams()
        {
            m_bleConfiguration.L2capConfiguration = new CyL2capConfiguration();
            m_bleConfiguration.L2capConfiguration.NumChannels = L2capNumChannels;
            m_bleConfiguration.L2capConfiguration.NumPsm = L2capNumPsm;
            m_bleConfiguration.L2capConfiguration.MtuSize = L2capMtuSize;
            m_bleConfiguration.L2capConfiguration.MpsSize = L2capMpsSize;
            m_bleConfiguration.L2capConfiguration.L2capEnabled = L2capEnabled;
        }


        /// <summary>
        /// Backed directly by the instance parameter: get reads the committed value, and set writes
        /// and commits through SetValue only in edit mode.
        /// </summary>
        public byte L2capNumChannels
        {
            get { return GetValue<byte>(P_L2CAP_NUM_CHANNELS); }
            set { SetValue(P_L2CAP_NUM_CHANNELS, value); }
        }


        public byte L2capNumPsm
        {
            get { return GetValue<byte>(P_L2CAP_NUM_PSM); }
            set { SetValue(P_L2CAP_NUM_PSM, value); }
        }


        public ushort L2capMtuSize
        {
            get { return GetValue<ushort>(P_L2CAP_MTU_SIZE); }
            set { SetValue(P_L2CAP_MTU_SIZE, value); }
        }


        public ushort L2capMpsSize
        {
            get { return GetValue<ushort>(P_L2CAP_MPS_SIZE); }
            set { SetValue(P_L2CAP_MPS_SIZE, value); }
        }
        public bool L2capEnabled
        {
            get { return GetValue<bool>(P_L2CAP_ENABLED); }
            set { SetValue(P_L2CAP_ENABLED, value); }
        }


        /// <summary>
        /// Overwrites payload sizes and security settings in the given GAP object with the
        /// separately stored parameters. The resolvable-device count is not copied but set to 8,
        /// and the stored count matters only when it is 0, which turns privacy off. Example: stored
        /// privacy true with count 0 gives privacy false and count 8.
        /// </summary>
        public void LoadGAPSeparateParams(CyGapConfiguration gapConfig)
        {
            gapConfig.MaxTxPayloadSize = MaxTxPayloadSize;
            gapConfig.MaxRxPayloadSize = MaxRxPayloadSize;

            gapConfig.SecurityConfig.StrictPairing = SecurityStrictPairing;
            gapConfig.SecurityConfig.KeypressNotifications = SecurityKeypressNotifications;
            gapConfig.SecurityConfig.MaxBondedDevices = SecurityMaxBondedDevices;
            gapConfig.SecurityConfig.AutoPopWhitelistBondedDev = SecurityAutopopulateWhitelist;
            gapConfig.SecurityConfig.MaxWhitelistSize = SecurityMaxWhitelistSize;
            gapConfig.SecurityConfig.EnableLinkLayerPrivacy = SecurityEnableLinkLayerPrivacy;
            gapConfig.SecurityConfig.MaxResolvableDevices = 8;
            if (SecurityMaxResolvableDevices == (byte)0)
            {
                gapConfig.SecurityConfig.EnableLinkLayerPrivacy = false;
            }
        }

        /// <summary>
        /// Forces privacy off when the block version is below 2 (Ble256v2 false), which includes
        /// the case where there is no query.
        /// </summary>
        private void InitDeviceDependentParameters(CyGapConfiguration gapConfig)
        {
            if (!Ble256v2)
            {
                gapConfig.SecurityConfig.EnableLinkLayerPrivacy = false;
            }
        }

        /// <summary>
        /// Stored as a byte, so SetValue writes a value of 100 as 100u.
        /// </summary>
        public byte MaxTxPayloadSize
        {
            get { return GetValue<byte>(P_MAX_TX_PAYLOAD_SIZE); }
            set { SetValue(P_MAX_TX_PAYLOAD_SIZE, value); }
        }

        public byte MaxRxPayloadSize
        {
            get { return GetValue<byte>(P_MAX_RX_PAYLOAD_SIZE); }
            set { SetValue(P_MAX_RX_PAYLOAD_SIZE, value); }
        }

        public bool SecurityStrictPairing
        {
            get { return GetValue<bool>(P_SECURITY_STRICT_PAIRING);}
            set { SetValue(P_SECURITY_STRICT_PAIRING, value);}
        }

        public bool SecurityKeypressNotifications
        {
            get { return GetValue<bool>(P_SECURITY_KEYPRESS_NOTIFICATIONS);}
            set { SetValue(P_SECURITY_KEYPRESS_NOTIFICATIONS, value);}
        }

        public byte SecurityMaxBondedDevices
        {
            get { return GetValue<byte>(P_SECURITY_MAX_BONDED_DEVICES); }
            set { SetValue(P_SECURITY_MAX_BONDED_DEVICES, value); }
        }

        public bool SecurityAutopopulateWhitelist
        {
            get { return GetValue<bool>(P_SECURITY_AUTOPOPULATE_WHITELIST); }
            set { SetValue(P_SECURITY_AUTOPOPULATE_WHITELIST, value); }
        }

        public byte SecurityMaxWhitelistSize
        {
            get { return GetValue<byte>(P_SECURITY_MAX_WHITELIST_SIZE); }
            set { SetValue(P_SECURITY_MAX_WHITELIST_SIZE, value); }
        }

        public bool SecurityEnableLinkLayerPrivacy
        {
            get { return GetValue<bool>(P_SECURITY_ENABLE_LL_PRIVACY); }
            set { SetValue(P_SECURITY_ENABLE_LL_PRIVACY, value); }
        }

        /// <summary>
        /// When loading, this value is only tested for 0 in LoadGAPSeparateParams;
        /// SyncGapSymbolParamsWithConfig compares it with the configuration.
        /// </summary>
        public byte SecurityMaxResolvableDevices
        {
            get { return GetValue<byte>(P_SECURITY_MAX_RESOLVABLE_DEVICES); }
            set { SetValue(P_SECURITY_MAX_RESOLVABLE_DEVICES, value); }
        }

        /// <summary>
        /// Null input is ignored, and edit mode is left unchanged. Edit mode is off while
        /// RestoreConfiguration runs and the tabs refresh, so their updates write no parameters
        /// halfway through. It is switched on again even after an error, and SaveAll then writes
        /// whichever configuration is current: the old one if the restore threw before the
        /// assignment.
        /// </summary>
        public void ImportConfiguration(BelmeRixConfiguration bleConfig)
        {
            if (bleConfig == null) return;
            GlobalEditMode = false;
            try
            {
                bleConfig.RestoreConfiguration(CyProfileData.BleObjects);
                // Assigned only after RestoreConfiguration returns without throwing.
                m_bleConfiguration = bleConfig;
                // Tab pages are shown or hidden for the imported mode and role before the tabs
                // redraw.
                UpdateTabVisibility();
                if (GeneralTab != null) GeneralTab.UpdateUI();
                if (GapSettingsTab != null) GapSettingsTab.UpdateUI();
                if (L2capTab != null) L2capTab.UpdateUI();
                if (AdvancedTab != null) AdvancedTab.UpdateUI();
            }
            catch (Exception)
            {
                CyUtils.ShowErrorMessageBox(ResourceGen.ErrorImportConfiguration);
            }
            GlobalEditMode = true;
            SaveAll();
        }
        
        /// <summary>
        /// Replaces only the profile and redraws the general and GAP tabs with edit mode off. The
        /// later steps run even when the import failed. OnGapRoleChanged comes after edit mode
        /// returns, because it does nothing while edit mode is off. The L2CAP reset, done only for
        /// the listed profile ID, comes before SaveAll, so the reset values are saved.
        /// </summary>
        public void ImportProfile(CyProfileExt profile)
        {
            if (profile == null) return;
            GlobalEditMode = false;
            try
            {
                profile.PostDeserialization(CyProfileData.BleObjects);
                m_bleConfiguration.Profile = profile;
                if (GeneralTab != null) GeneralTab.UpdateUI();
                if (GapSettingsTab != null) GapSettingsTab.UpdateUI();
            }
            catch (Exception)
            {
                CyUtils.ShowErrorMessageBox(ResourceGen.ErrorImportConfiguration);
            }
            GlobalEditMode = true;
            OnGapRoleChanged();
            if (L2capTab != null && profile.StringID == "org.bluetooth.profile.internet_protocol_support")
            {
                L2capTab.ResetToDefault(true);
            }
            SaveAll();
        }

        /// <summary>
        /// Serializes the whole profile into one string parameter and marks ProfileChanged. Outside
        /// edit mode it does nothing.
        /// </summary>
        public void SaveProfilesConfig()
        {
            if (GlobalEditMode)
            {
                var data = CyUtils.Serialize(BleConfiguration.Profile,
                    CyProfileData.SerializerCyProfileExt);
                SetValue(P_PROFILE_CONFIG, data);
                ProfileChanged = true;
            }
        }

        /// <summary>
        /// GAP settings that are also stored separately are written by SaveGAPSeparateParams.
        /// </summary>
        public void SaveGapConfig()
        {
            if (GlobalEditMode)
            {
                string data = CyUtils.Serialize(BleConfiguration.GapConfiguration,
                    CyProfileData.SerializerCyGapConfiguration);
                SetValue(P_GAP_CONFIG, data);
            }
        }

        /// <summary>
        /// Copies payload and security values from the GAP object into their own parameters,
        /// including the actual resolvable-device count. It has no edit-mode check of its own;
        /// SetValue skips the writes outside edit mode.
        /// </summary>
        public void SaveGAPSeparateParams()
        {
            CyGapConfiguration gapConfig = m_bleConfiguration.GapConfiguration;

            MaxTxPayloadSize = gapConfig.MaxTxPayloadSize;
            MaxRxPayloadSize = gapConfig.MaxRxPayloadSize;

            SecurityStrictPairing = gapConfig.SecurityConfig.StrictPairing;
            SecurityKeypressNotifications = gapConfig.SecurityConfig.KeypressNotifications;
            SecurityMaxBondedDevices = gapConfig.SecurityConfig.MaxBondedDevices;
            SecurityAutopopulateWhitelist = gapConfig.SecurityConfig.AutoPopWhitelistBondedDev;
            SecurityMaxWhitelistSize = gapConfig.SecurityConfig.MaxWhitelistSize;
            SecurityEnableLinkLayerPrivacy = gapConfig.SecurityConfig.EnableLinkLayerPrivacy;
            SecurityMaxResolvableDevices = gapConfig.SecurityConfig.MaxResolvableDevices;
        }

        /// <summary>
        /// Writes the resolvable-device count and the privacy flag only when they differ from the
        /// stored values, so an unchanged value causes no commit.
        /// </summary>
        public void SyncGapSymbolParamsWithConfig()
        {
            if (GlobalEditMode)
            {
                if (SecurityMaxResolvableDevices != BleConfiguration.GapConfiguration.SecurityConfig.MaxResolvableDevices)
                {
                    SecurityMaxResolvableDevices = BleConfiguration.GapConfiguration.SecurityConfig.MaxResolvableDevices;
                }

                if (SecurityEnableLinkLayerPrivacy != BleConfiguration.GapConfiguration.SecurityConfig.EnableLinkLayerPrivacy)
                {
                    SecurityEnableLinkLayerPrivacy = BleConfiguration.GapConfiguration.SecurityConfig.EnableLinkLayerPrivacy;
                }
            }
        }

        /// <summary>
        /// Writes each UART setting separately. Enums are stored as their ToString text, and the
        /// unsigned baud rate and trigger level get the u suffix.
        /// </summary>
        public void SaveHciConfig()
        {
            if (GlobalEditMode)
            {
                SetValue(P_HCI_MODE,
                    BleConfiguration.HciConfiguration.HciMode);
                SetValue(P_BAUDRATE,
                    BleConfiguration.HciConfiguration.BaudRate);
                SetValue(P_CTS_ENABLED,
                    BleConfiguration.HciConfiguration.EnableCts);
                SetValue(P_RTS_ENABLED,
                    BleConfiguration.HciConfiguration.EnableRts);
                SetValue(P_CTS_POLARITY,
                    BleConfiguration.HciConfiguration.CtsPolarity);
                SetValue(P_RTS_POLARITY,
                    BleConfiguration.HciConfiguration.RtsPolarity);
                SetValue(P_RTS_TRIGGER_LEVEL,
                    BleConfiguration.HciConfiguration.RtsTriggerLevel);
            }
        }

        public void SaveOperationMode()
        {
            if (GlobalEditMode)
            {
                SetValue(P_OPERATION_MODE, BleConfiguration.OperationMode);
            }

        }

        /// <summary>
        /// Before the import path is stored, it goes through CreateDesignPersistantPath with the
        /// edit interface. LoadSharingSettings reads it back as stored.
        /// </summary>
        public void SaveSharingMode()
        {
            if (GlobalEditMode)
            {
                SetValue(P_SHARING_MODE, BleConfiguration.SharingMode);
                SetValue(P_IMPORT_FILE, CyUtils.CreateDesignPersistantPath(m_instEdit, BleConfiguration.ImportFilepath));
            }

        }

        public void SaveUseDeepSleep()
        {
            if (GlobalEditMode)
            {
                SetValue(P_USE_DEEP_SLEEP,
                    BleConfiguration.UseDeepSleep);
            }
        }

        public void SaveEnablePAControl()
        {
            if (GlobalEditMode)
            {
                SetValue(P_ENABLE_PA_CONTROL,
                    BleConfiguration.EnablePAControl);
            }
        }

        public void SaveEnablePaLnaOutputParams()
        {
            if (GlobalEditMode)
            {
            }
        }


        /// <summary>
        /// Like SaveGAPSeparateParams, this relies on SetValue alone for the edit-mode check.
        /// </summary>
        public void SaveL2capParams()
        {
            L2capNumChannels = m_bleConfiguration.L2capConfiguration.NumChannels;
            L2capNumPsm = m_bleConfiguration.L2capConfiguration.NumPsm;
            L2capMtuSize = m_bleConfiguration.L2capConfiguration.MtuSize;
            L2capMpsSize = m_bleConfiguration.L2capConfiguration.MpsSize;
            L2capEnabled = m_bleConfiguration.L2capConfiguration.L2capEnabled;

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Writes every part of the configuration. Each step checks edit mode itself or through
        /// SetValue, so calling this outside edit mode writes nothing.
        /// </summary>
        private void SaveAll()
        {
            SaveOperationMode();
            SaveSharingMode();
            SaveProfilesConfig();
            SaveGapConfig();
            SaveHciConfig();
            SaveUseDeepSleep();
            SaveEnablePAControl();
            SaveEnablePaLnaOutputParams();
            SaveGAPSeparateParams();
            SaveL2capParams();
        }

        private T GetValue<T>(string paramName)
        {
            return GetValue<T>(m_instQuery, paramName);
        }

        /// <summary>
        /// Returns default(T) when there is no query or no such parameter. For an enum type, a
        /// failed read or a number with no matching member yields the first member listed by
        /// Enum.GetValues, the one with the smallest value. For example, a stored 7 for an enum
        /// defining 0 to 3 gives the member with value 0. Other types return default(T) on any read
        /// error, so 0, false or null cannot be told apart from stored values.
        /// </summary>
        public static T GetValue<T>(ICyInstQuery_v1 instQuery, string paramName)
        {
            if (instQuery == null || !instQuery.ContainsParam(paramName))
            {
                return default(T);
            }
            CyCompDevParam param = instQuery.GetCommittedParam(paramName);
            T t = default(T);
            CyCustErr err = CyCustErr.OK;
            // True only for enum types; a nullable enum takes the other branch.
            if (typeof(T).BaseType == typeof(Enum))
            {
                err = param.TryGetValueAs<T>(out t);
                if (err == null || !err.IsOK || !Enum.IsDefined(typeof(T), t))
                {
                    t = (T)Enum.GetValues(typeof(T)).GetValue(0);
                    // Reset so that the shared error check below keeps the fallback member.
                    err = CyCustErr.OK;
                }
            }
            else
            {
                err = param.TryGetValueAs<T>(out t);
            }
            if (err == null || !err.IsOK)
            {
                return default(T);
            }
            return t;
        }

        /// <summary>
        /// Turns the value into expression text. Bools are lower-cased (True becomes true) and
        /// unsigned integers get the u suffix (byte 27 becomes 27u). Null becomes an empty string,
        /// and anything else uses its ToString text. The commit happens only when SetParamExpr
        /// accepts the text, so each accepted call is committed on its own.
        /// </summary>
        private void SetValue<T>(string paramName, T value)
        {
            if (GlobalEditMode && m_instEdit != null)
            {
                string strVal = string.Empty;
                if (value != null)
                {
                    strVal = value.ToString();
                    if (value is bool)
                    {
                        strVal = strVal.ToLower();
                    }
                    if (value is byte ||
                        value is ushort ||
                        value is uint ||
                        value is ulong)
                    {
                        strVal += UNSIGNED_PREFIX;
                    }
                }

                if (m_instEdit.SetParamExpr(paramName, strVal))
                {
                    m_instEdit.CommitParamExprs();
                }
            }

        }

        /// <summary>
        /// Does nothing until the editor, the profiles tab and the GAP tab are all attached. In HCI
        /// mode the profiles, GAP and L2CAP pages are hidden. Otherwise the GAP page is shown, and
        /// the profiles and L2CAP pages appear only for roles other than broadcaster and observer.
        /// Pages are found by display name, and the general and advanced pages are never touched.
        /// </summary>
        public void UpdateTabVisibility()
        {
            if (ParamEditor == null ||
                ProfilesTab == null ||
                GapSettingsTab == null)
            {
                return;
            }

            // Operation Mode changed
            if (BleConfiguration.IsHciMode)
            {
                // Hide tabs 
                m_editor.HideCustomPage(ResourceGen.ProfilesTabDisplayName);
                m_editor.HideCustomPage(ResourceGen.GapSettingsTabDisplayName);
                m_editor.HideCustomPage(ResourceGen.L2capTabDisplayName);
            }
            else
            {
                m_editor.ShowCustomPage(ResourceGen.GapSettingsTabDisplayName);
                // Hide services tab
                if (BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER ||
                    BleConfiguration.Profile.GapRole == CyEGapRole.OBSERVER)
                {
                    m_editor.HideCustomPage(ResourceGen.ProfilesTabDisplayName);
                    m_editor.HideCustomPage(ResourceGen.L2capTabDisplayName);
                }
                else
                {
                    m_editor.ShowCustomPage(ResourceGen.ProfilesTabDisplayName);
                    m_editor.ShowCustomPage(ResourceGen.L2capTabDisplayName);
                }
            }

        }

        #endregion

        #region Symbols Events Handling

        /// <summary>
        /// Only refreshes tab visibility; it does not save the mode.
        /// </summary>
        public void OnComponentModeChanged()
        {
            UpdateTabVisibility();
        }

        /// <summary>
        /// Like most handlers here, it skips work outside edit mode or before the GAP tab is
        /// attached, so notifications raised during loading or import are ignored.
        /// </summary>
        public void OnServiceListChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
            {
                GapSettingsTab.UpdateServiceList();
            }
        }

        /// <summary>
        /// The profiles tab refresh depends only on the flag and on the tab being attached, not on
        /// edit mode.
        /// </summary>
        public void OnDeviceNameChanged(bool updateProfileTab)
        {
            if (GapSettingsTab != null && GlobalEditMode)
            {
                GapSettingsTab.UpdateDeviceName();
            }
            if (updateProfileTab && ProfilesTab != null)
            {
                ProfilesTab.RefreshSelectedNodeData();
            }
        }

        public void OnAppearanceChanged(bool updateProfileTab)
        {
            if (GapSettingsTab != null && GlobalEditMode)
            {
                GapSettingsTab.UpdateAppearance();
            }
            if (updateProfileTab && ProfilesTab != null)
            {
                ProfilesTab.RefreshSelectedNodeData();
            }
        }

        /// <summary>
        /// Each of the handlers from here to OnAdvIntervalChanged refreshes one advertisement data
        /// type in the GAP tab.
        /// </summary>
        public void OnIpsCharChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
            {
                GapSettingsTab.UpdateADType(CyEADType.INDOOR_POSITIONING);
            }
        }

        public void OnDiscoveryModeChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
            {
                GapSettingsTab.UpdateADType(CyEADType.FLAGS);
            }
        }

        public void OnDeviceAddressChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
            {
                GapSettingsTab.UpdateADType(CyEADType.BLUETOOTH_DEVICE_ADDRESS);
            }
        }

        public void OnTxPowerLevelChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
            {
                GapSettingsTab.UpdateADType(CyEADType.TX_POWER_LEVEL);
            }
        }

        public void OnAdvIntervalChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
            {
                GapSettingsTab.UpdateADType(CyEADType.ADVERTISING_INTERVAL);
            }
        }

        /// <summary>
        /// Calls OnServiceListChanged first. Then the GAP tab switches role, and the profiles tab
        /// adds or removes the PPCP characteristic before redrawing. Nothing happens outside edit
        /// mode.
        /// </summary>
        public void OnGapRoleChanged()
        {
            if (GlobalEditMode)
            {
                OnServiceListChanged();
                if (GapSettingsTab != null)
                {
                    GapSettingsTab.ChangeGapRole();
                }
                if (ProfilesTab != null)
                {
                    ProfilesTab.AddRemovePPCPCharacteristic();
                    ProfilesTab.RefreshSelectedNodeData();
                }
            }
        }

        /// <summary>
        /// Runs whatever the edit mode.
        /// </summary>
        public void OnSecurityLevelChanged()
        {
            if (ProfilesTab != null)
            {
                ProfilesTab.RefreshSelectedNodeData();
            }
        }

        /// <summary>
        /// Unlike the other handlers, it changes the profile itself and runs in any mode. That lets
        /// it take effect when LoadConfiguration calls it while edit mode is still off.
        /// BleConfiguration must already be set.
        /// </summary>
        public void OnGapPPCPCharChanged()
        {
            // Setting it every time because we don't have any event when PPCP char changes
            BleConfiguration.Profile.SetPpcp(BleConfiguration.GapConfiguration.AdvertisementConfig);
            if (GapSettingsTab != null)
            {
                GapSettingsTab.UpdateADType(CyEADType.SLAVE_CONN_INTERVAL);
            }

            if (ProfilesTab != null)
            {
                ProfilesTab.RefreshSelectedNodeData();
            }
        }

        /// <summary>
        /// Runs whatever the edit mode.
        /// </summary>
        public void OnHandleChanged()
        {
            if (GapSettingsTab != null)
            {
                GapSettingsTab.UpdateWpHandle();
            }
        }

        /// <summary>
        /// Verifies if the bootloader service is present in the profile.
        /// </summary>        
        /// <returns>An error if the verification fails.</returns>
        public CyCustErr IsBootloaderSupport()
        {
            // Starts as the error and becomes OK only when the profile is in connectable mode and
            // contains the service with the given ID.
            CyCustErr error = new CyCustErr(ResourceGen.MsgNoBootloaderSupport);

            if (BleConfiguration.IsProfileConnectableMode)
            {
                if (CyProfileData.ServicePresentInProfile(BleConfiguration.Profile, "org.bluetooth.service.bootloader"))
                {
                    error = CyCustErr.OK;
                }
            }

            return error;
        }

        #endregion
    }
}
