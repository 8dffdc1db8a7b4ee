/*
 * Keeps a BelmeRixConfiguration in step with the component's stored parameter symbols and relays
 * changes between the editor tabs. A constructor given a query or edit interface calls
 * LoadConfiguration. It reads symbols through GetValue, deserializes the stored profile and GAP
 * strings over a fresh configuration, and copies the separately stored symbols into it. The Save
 * methods write values back through SetValue, which writes only while GlobalEditMode is true and
 * an edit interface exists. The import methods turn GlobalEditMode off while the tabs refresh,
 * then turn it back on and write everything with SaveAll. The On...Changed methods forward updates
 * to whichever tab references are set.
 */
using System;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using BLE_v3_10.Controls;
using BLE_v3_10.Profiles;
using BLE_v3_10.Tabs;

namespace BLE_v3_10
{
    /// <summary>
    /// The tab properties are never assigned in this class, and each use of a tab below checks it
    /// for null first, so the class also works with no tabs attached.
    /// </summary>
    public class CyParameters
    {
        #region Constants

        /// <summary>
        /// Holds the whole profile as one serialized string, read by LoadConfiguration and written
        /// by SaveProfilesConfig.
        /// </summary>
        public const string P_PROFILE_CONFIG = "ProfileConfig";
        /// <summary>
        /// Holds the serialized GAP configuration; several of its fields also have their own
        /// symbols below, and LoadGAPSeparateParams lets those symbols win.
        /// </summary>
        public const string P_GAP_CONFIG = "GapConfig";
        public const string P_BAUDRATE = "HalBaudRate";
        public const string P_OPERATION_MODE = "Mode";
        public const string P_SHARING_MODE = "SharingMode";
        public const string P_IMPORT_FILE = "ImportFilePath";
        public const string P_USE_DEEP_SLEEP = "UseDeepSleep";
        public const string P_ENABLE_PA_CONTROL = "EnableExternalPAcontrol";
        public const string P_MAX_TX_PAYLOAD_SIZE = "LLMaxTxPayloadSize";
        public const string P_MAX_RX_PAYLOAD_SIZE = "LLMaxRxPayloadSize";
        public const string P_SECURITY_STRICT_PAIRING = "StrictPairing";
        public const string P_SECURITY_KEYPRESS_NOTIFICATIONS = "KeypressNotifications";
        public const string P_SECURITY_MAX_BONDED_DEVICES = "MaxBondedDevices";
        public const string P_SECURITY_AUTOPOPULATE_WHITELIST = "AutopopulateWhitelist";
        public const string P_SECURITY_MAX_WHITELIST_SIZE = "MaxWhitelistSize";
        public const string P_SECURITY_ENABLE_LL_PRIVACY = "EnableLinkLayerPrivacy";
        public const string P_SECURITY_MAX_RESOLVABLE_DEVICES = "MaxResolvableDevices";

        public const string P_L2CAP_NUM_CHANNELS = "L2capNumChannels";
        public const string P_L2CAP_NUM_PSM = "L2capNumPsm";
        public const string P_L2CAP_MTU_SIZE = "L2capMtuSize";
        public const string P_L2CAP_MPS_SIZE = "L2capMpsSize";
        public const string P_L2CAP_ENABLED = "EnableL2capLogicalChannels";

        public const string P_INSTANCE_NAME = "INSTANCE_NAME";

        /// <summary>
        /// SetValue appends this to unsigned integer values, so a byte 27 is written as the
        /// expression "27u".
        /// </summary>
        public const string UNSIGNED_PREFIX = "u";

        #endregion Constants

        #region Internal fields

        /// <summary>
        /// Null when the class is built from a query alone or with the parameterless constructor;
        /// SetValue then writes nothing.
        /// </summary>
        private readonly ICyInstEdit_v1 m_instEdit;
        /// <summary>
        /// Null only with the parameterless constructor; GetValue then returns default(T) for every
        /// parameter.
        /// </summary>
        private readonly ICyInstQuery_v1 m_instQuery;
        
        private ICyTabbedParamEditor m_editor;

        /// <summary>
        /// Starts false, so no Save method or setter writes a symbol until a caller sets
        /// GlobalEditMode to true.
        /// </summary>
        private bool m_globalEditMode;
        private readonly CyProfileData m_profileData;
        /// <summary>
        /// Replaced on every LoadConfiguration and ImportConfiguration call; null after the
        /// parameterless constructor until LoadConfiguration runs.
        /// </summary>
        private BelmeRixConfiguration m_bleConfiguration;
        /// <summary>
        /// Set to true by SaveProfilesConfig; nothing in this class sets it back to false.
        /// </summary>
        private bool m_profileChanged;

        #endregion Internal fields

        #region public properties

        public ICyInstQuery_v1 InstQuery { get { return m_instQuery; } }

        public ICyTabbedParamEditor ParamEditor { get { return m_editor; } set { m_editor = value; } }

        public bool GlobalEditMode { get { return m_globalEditMode; } set { m_globalEditMode = value; } }

        public CyProfileData ProfileData { get { return m_profileData; }}

        public BelmeRixConfiguration BleConfiguration { get { return m_bleConfiguration; }}

        /*To indicate that the Profile dropdown has changed. This is used to reload Services and Characteristics
         * All the constructs like profile, services, characteristics, component, fields, field values will return 
         * false on equals checks as the value is from BleObjects array <Which is newly loaded> & cannot be compared 
         * against the deserialized value. Doing a ReferenceEquals to indicate that the profile dropdown has changed
         */

        public bool ProfileChanged { get { return m_profileChanged; } set { m_profileChanged = value; } }
        /// <summary>
        /// Any of these may be null; every method that uses one checks it first.
        /// </summary>
        public CyGeneralTab GeneralTab { get; set; }
        public CyProfilesTab ProfilesTab { get; set; }
        public CyGAPSettingsTab GapSettingsTab { get; set; }
        public CyL2capTab L2capTab { get; set; }
        public CyAdvancedTab AdvancedTab { get; set; }

        /*
         * This is a CyPSoC5-specific function. It returns
         * the value of the current instance name symbol. It is used
         * to save the original instance name before applying
         * global edit changes.
         */
        public string InstanceName { get { return GetValue<string>(P_INSTANCE_NAME); } }
        
        /// <summary>
        /// Returns a boolean value indicating that the device supports revB BLESS features.
        /// If no instQuery is available, it defaults to the 'true' case because the component
        /// is configured in the generic flow.
        /// </summary>
        public bool Ble256v2 { get { return InstQuery == null || InstQuery.DeviceQuery.GetFeatureVersion("m0s8bless") > 1; } }

        #endregion public properties

        #region Constructors

        /// <summary>
        /// Leaves the query, edit interface and configuration unset; BleConfiguration stays null
        /// until LoadConfiguration is called.
        /// </summary>
        public CyParameters()
        {
            m_profileData = new CyProfileData();
        }

        /// <summary>
        /// Both interfaces are assigned before LoadConfiguration runs, because every GetValue call
        /// made while loading reads through m_instQuery.
        /// </summary>
        private CyParameters(ICyInstQuery_v1 instQuery, ICyInstEdit_v1 instEdit)
            : this()
        {
            m_instQuery = instQuery;
            m_instEdit = instEdit;
            LoadConfiguration();
        }

        public CyParameters(ICyInstQuery_v1 instQuery)
            : this(instQuery, null)
        {
        }

        /// <summary>
        /// The edit interface is passed as the query as well, so reads and writes go to the same
        /// instance.
        /// </summary>
        public CyParameters(ICyInstEdit_v1 instEdit)
            : this(instEdit, instEdit)
        {
        }

        #endregion Constructors

        #region Parameter Setters / Getters

        /// <summary>
        /// Order matters: a fresh configuration is built first, the stored profile and GAP strings
        /// are laid over it, and the single-value symbols are applied last. So a separate symbol
        /// overrides the same value inside a serialized string.
        /// </summary>
        public void LoadConfiguration()
        {
            var profileParam = GetValue<string>(P_PROFILE_CONFIG);
            var gapParam = GetValue<string>(P_GAP_CONFIG);

            // Starts from the configuration built from BleObjects, so every part not overwritten
            // below keeps the values that constructor gives.
            m_bleConfiguration = new BelmeRixConfiguration(CyProfileData.BleObjects);
            m_bleConfiguration.OperationMode = GetValue<CyEOperationMode>(P_OPERATION_MODE);

            // When there is no stored profile, or it fails to deserialize, the profile from the
            // new BelmeRixConfiguration is kept as it is.
            if (!string.IsNullOrEmpty(profileParam))
            {
                // A null result is ignored, leaving the fresh profile in place.
                var profile = CyUtils.Deserialize<CyProfileExt>(profileParam,
                    CyProfileData.SerializerCyProfileExt);
                if (profile != null)
                {
                    profile.PostDeserialization(CyProfileData.BleObjects);
                    m_bleConfiguration.Profile = profile;
                }
            }

            if (!string.IsNullOrEmpty(gapParam))
            {
                var config = CyUtils.Deserialize<CyGapConfiguration>(gapParam,
                    CyProfileData.SerializerCyGapConfiguration);
                // The separate GAP symbols are copied onto the deserialized object before
                // PostDeserialization runs on it.
                LoadGAPSeparateParams(config);
                config.PostDeserialization(gapParam);
                m_bleConfiguration.GapConfiguration = config;
            }
            else
            {
                //serialized param doesn't exist, create from cygapsettingstab data
                LoadGAPSeparateParams(BleConfiguration.GapConfiguration);
                // Runs only when no GAP string is stored; if the device lacks the newer BLESS
                // feature version, link-layer privacy is switched off.
                InitDeviceDependentParameters(BleConfiguration.GapConfiguration);
            }

            // L2CAP settings have no serialized string; they are always rebuilt from their own
            // symbols.
            LoadL2capParams();

            // Pushes the GAP advertisement settings into the profile's PPCP. Right after
            // construction the tab properties are still null, so only the SetPpcp step has an
            // effect.
            OnGapPPCPCharChanged();
            LoadSharingSettings();
            LoadBaudRate();
            LoadUseDeepSleep();
            LoadEnablePAControl();
        }

        /// <summary>
        /// Copies the sharing mode and the stored import path into the configuration; a missing or
        /// invalid mode symbol gives the lowest enum value (see GetValue).
        /// </summary>
        public void LoadSharingSettings()
        {
            CyESharingMode sharingMode = GetValue<CyESharingMode>(P_SHARING_MODE);
            m_bleConfiguration.SharingMode = sharingMode;

            string importFilepath = GetValue<string>(P_IMPORT_FILE);
            m_bleConfiguration.ImportFilepath = importFilepath;
        }

        /// <summary>
        /// A missing baud-rate symbol yields 0.
        /// </summary>
        public void LoadBaudRate()
        {
            var baud = GetValue<uint>(P_BAUDRATE);
            m_bleConfiguration.HciConfiguration.BaudRate = baud;
        }

        public void LoadUseDeepSleep()
        {
            var useDeepSleep = GetValue<bool>(P_USE_DEEP_SLEEP);
            m_bleConfiguration.UseDeepSleep = useDeepSleep;
        }

        public void LoadEnablePAControl()
        {
            var externalPAControl = GetValue<bool>(P_ENABLE_PA_CONTROL);
            m_bleConfiguration.EnablePAControl = externalPAControl;
        }

        /// <summary>
        /// A new L2CAP object replaces any earlier one, so any L2CAP state held only in the
        /// configuration is lost on reload.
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
        /// These L2CAP properties read the committed symbol on every get and write through SetValue
        /// on every set, so a set does nothing unless GlobalEditMode is on and an edit interface
        /// exists.
        /// </summary>
        public byte L2capNumChannels
        {
            get
            {
                return GetValue<byte>(P_L2CAP_NUM_CHANNELS);
            }
            set
            {
                SetValue<byte>(P_L2CAP_NUM_CHANNELS, value);
            }
        }
        
        public byte L2capNumPsm
        {
            get
            {
                return GetValue<byte>(P_L2CAP_NUM_PSM);
            }
            set
            {
                SetValue<byte>(P_L2CAP_NUM_PSM, value);
            }
        }
        
        public UInt16 L2capMtuSize
        {
            get
            {
                return GetValue<UInt16>(P_L2CAP_MTU_SIZE);
            }
            set
            {
                SetValue<UInt16>(P_L2CAP_MTU_SIZE, value);
            }
        }
        
        public UInt16 L2capMpsSize
        {
            get
            {
                return GetValue<UInt16>(P_L2CAP_MPS_SIZE);
            }
            set
            {
                SetValue<UInt16>(P_L2CAP_MPS_SIZE, value);
            }
        }
        
        public Boolean L2capEnabled
        {
            get
            {
                return GetValue<bool>(P_L2CAP_ENABLED);
            }
            set
            {
                SetValue<bool>(P_L2CAP_ENABLED, value);
            }
        }

        /// <summary>
        /// The caller must pass a non-null configuration whose SecurityConfig exists; each value
        /// comes straight from its symbol through the accessors below.
        /// </summary>
        public void LoadGAPSeparateParams(CyGapConfiguration gapConfig)
        {
            /*Only a few params (9) are directly mapped with the symbols
             * as directly reading and writing to the symbols from GAP settings tab 
             * which results in super slow behavior. */
            gapConfig.MaxTxPayloadSize          = MaxTxPayloadSize;
            gapConfig.MaxRxPayloadSize          = MaxRxPayloadSize;
            gapConfig.SecurityConfig.StrictPairing = SecurityStrictPairing;
            gapConfig.SecurityConfig.KeypressNotifications = SecurityKeypressNotifications;
            gapConfig.SecurityConfig.MaxBondedDevices = SecurityMaxBondedDevices;
            gapConfig.SecurityConfig.AutoPopWhitelistBondedDev = SecurityAutopopulateWhitelist;
            gapConfig.SecurityConfig.MaxWhitelistSize = SecurityMaxWhitelistSize;
            gapConfig.SecurityConfig.EnableLinkLayerPrivacy = SecurityEnableLinkLayerPrivacy;
            // The resolvable-device count is always set to 8 here, whatever the symbol holds. The
            // symbol is only tested for zero: a symbol of 0 with privacy stored true gives privacy
            // false and a count of 8. A later SaveGAPSeparateParams then writes 8 back to the
            // symbol.
            gapConfig.SecurityConfig.MaxResolvableDevices = 8;

            if (SecurityMaxResolvableDevices == 0)
            {
                gapConfig.SecurityConfig.EnableLinkLayerPrivacy = false;
            }
        }

        /// <summary>
        /// Only called from LoadConfiguration when no GAP string is stored.
        /// </summary>
        private void InitDeviceDependentParameters(CyGapConfiguration gapConfig)
        {
            if (!Ble256v2)
            {
                gapConfig.SecurityConfig.EnableLinkLayerPrivacy = false;
            }
        }

        #region Global Parameters accessors

        /// <summary>
        /// Each getter reads the committed symbol, returning 0 or false if it is missing or
        /// unreadable. Each setter commits immediately through SetValue, subject to the
        /// GlobalEditMode check.
        /// </summary>
        public byte MaxTxPayloadSize
        {
            get
            {
                return GetValue<byte>(P_MAX_TX_PAYLOAD_SIZE);
            }
            set
            {
                SetValue<byte>(P_MAX_TX_PAYLOAD_SIZE, value);
            }
        }

        public byte MaxRxPayloadSize
        {
            get
            {
                return GetValue<byte>(P_MAX_RX_PAYLOAD_SIZE);
            }
            set
            {
                SetValue<byte>(P_MAX_RX_PAYLOAD_SIZE, value);
            }
        }

        public bool SecurityStrictPairing
        {
            get
            {
                return GetValue<bool>(P_SECURITY_STRICT_PAIRING);
            }
            set
            {
                SetValue<bool>(P_SECURITY_STRICT_PAIRING, value);
            }
        }

        public bool SecurityKeypressNotifications
        {
            get
            {
                return GetValue<bool>(P_SECURITY_KEYPRESS_NOTIFICATIONS);
            }
            set
            {
                SetValue<bool>(P_SECURITY_KEYPRESS_NOTIFICATIONS, value);
            }
        }

        public byte SecurityMaxBondedDevices
        {
            get
            {
                return GetValue<byte>(P_SECURITY_MAX_BONDED_DEVICES);
            }
            set
            {
                SetValue<byte>(P_SECURITY_MAX_BONDED_DEVICES, value);
            }
        }

        public bool SecurityAutopopulateWhitelist
        {
            get
            {
                return GetValue<bool>(P_SECURITY_AUTOPOPULATE_WHITELIST);
            }
            set
            {
                SetValue<bool>(P_SECURITY_AUTOPOPULATE_WHITELIST, value);
            }
        }

        public byte SecurityMaxWhitelistSize
        {
            get
            {
                return GetValue<byte>(P_SECURITY_MAX_WHITELIST_SIZE);
            }
            set
            {
                SetValue<byte>(P_SECURITY_MAX_WHITELIST_SIZE, value);
            }
        }

        public bool SecurityEnableLinkLayerPrivacy
        {
            get
            {
                return GetValue<bool>(P_SECURITY_ENABLE_LL_PRIVACY);
            }
            set
            {
                SetValue<bool>(P_SECURITY_ENABLE_LL_PRIVACY, value);
            }
        }

        public byte SecurityMaxResolvableDevices
        {
            get
            {
                return GetValue<byte>(P_SECURITY_MAX_RESOLVABLE_DEVICES);
            }
            set
            {
                SetValue<byte>(P_SECURITY_MAX_RESOLVABLE_DEVICES, value);
            }
        }
        #endregion Global Parameters accessors

        /*Called when the user attempts to import a BCF file*/
        public void ImportConfiguration(BelmeRixConfiguration bleConfig)
        {
            // A null import is ignored and leaves the current configuration and GlobalEditMode
            // unchanged.
            if (bleConfig == null)
            {
                return;
            }
            // While this is false, every Save method and setter reached during the tab refresh
            // writes nothing; the symbols are written once by SaveAll after it is turned back on.
            GlobalEditMode = false;
            // The imported object is prepared against BleObjects before it replaces the current
            // configuration, so the tabs refreshed below see the prepared object.
            bleConfig.RestoreConfiguration(CyProfileData.BleObjects);
            m_bleConfiguration = bleConfig;

            // The imported operation mode or GAP role may differ, so tab visibility is
            // recalculated before the tabs redraw.
            UpdateTabVisibility();
            if (GeneralTab != null)
            {
                GeneralTab.UpdateUI();
            }
            if (GapSettingsTab != null)
            {
                GapSettingsTab.UpdateUI();
            }
            if (L2capTab != null)
            {
                L2capTab.UpdateUI();
            }
            
            GlobalEditMode = true;
            SaveAll();
        }

        /// <summary>
        /// Replaces only the profile; the GAP, HCI and L2CAP parts of the current configuration are
        /// kept.
        /// </summary>
        public void ImportProfile(CyProfileExt profile)
        {
            if (profile == null)
            {
                return;
            }
            GlobalEditMode = false;
            profile.PostDeserialization(CyProfileData.BleObjects);
            m_bleConfiguration.Profile = profile;
            
            if (this.GeneralTab != null)
            {
                GeneralTab.UpdateUI();
            }
            if (GapSettingsTab != null)
            {
                GapSettingsTab.UpdateUI();
            }

            GlobalEditMode = true;
            // Called after GlobalEditMode is back on because OnGapRoleChanged does nothing while
            // it is off.
            OnGapRoleChanged();
            // Only a profile with this exact string ID resets the L2CAP tab.
            if (L2capTab != null && profile.StringID == "org.bluetooth.profile.internet_protocol_support")
            {
                L2capTab.ResetToDefault(true);
            }
            SaveAll();
        }

        /// <summary>
        /// Writes the profile string and raises ProfileChanged only in global edit mode; otherwise
        /// neither happens.
        /// </summary>
        public void SaveProfilesConfig()
        {
            if (GlobalEditMode)
            {
                var serializedVal = CyUtils.Serialize<CyProfileExt>(BleConfiguration.Profile,
                    CyProfileData.SerializerCyProfileExt);

                SetValue<string>(P_PROFILE_CONFIG, serializedVal);
                ProfileChanged = true;
            }
            return;
        }

        public void SaveGapConfig()
        {
            if (GlobalEditMode)
            {
                var serializedVal = CyUtils.Serialize<CyGapConfiguration>(BleConfiguration.GapConfiguration,
                    CyProfileData.SerializerCyGapConfiguration);
                SetValue<string>(P_GAP_CONFIG, serializedVal);
            }
            return;
        }

        /// <summary>
        /// Has no mode check of its own, but each assignment goes through a setter and so through
        /// SetValue, which skips the write when GlobalEditMode is off.
        /// </summary>
        public void SaveGAPSeparateParams()
        {
            var gapConfig = m_bleConfiguration.GapConfiguration;
            MaxTxPayloadSize                    = gapConfig.MaxTxPayloadSize;
            MaxRxPayloadSize                    = gapConfig.MaxRxPayloadSize;
            SecurityStrictPairing               = gapConfig.SecurityConfig.StrictPairing;
            SecurityKeypressNotifications       = gapConfig.SecurityConfig.KeypressNotifications;
            SecurityMaxBondedDevices            = gapConfig.SecurityConfig.MaxBondedDevices;
            SecurityAutopopulateWhitelist       = gapConfig.SecurityConfig.AutoPopWhitelistBondedDev;
            SecurityMaxWhitelistSize            = gapConfig.SecurityConfig.MaxWhitelistSize;
            SecurityEnableLinkLayerPrivacy      = gapConfig.SecurityConfig.EnableLinkLayerPrivacy;
            SecurityMaxResolvableDevices        = gapConfig.SecurityConfig.MaxResolvableDevices;
        }

        /// <summary>
        /// Writes only the two privacy-related symbols, and only when they differ from the
        /// configuration, so unchanged values cost no SetParamExpr and commit.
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

        public void SaveHciConfig()
        {
            if (GlobalEditMode)
            {
                SetValue<uint>(P_BAUDRATE, BleConfiguration.HciConfiguration.BaudRate);
            }
        }

        public void SaveOperationMode()
        {
            if (GlobalEditMode)
            {
                SetValue<CyEOperationMode>(P_OPERATION_MODE, BleConfiguration.OperationMode);
            }
        }

        public void SaveSharingMode()
        {
            if (GlobalEditMode)
            {
                CyESharingMode sharingMode = BleConfiguration.SharingMode;
                SetValue<CyESharingMode>(P_SHARING_MODE, sharingMode);
                // The path is converted with CreateDesignPersistantPath before storing, so the
                // symbol does not hold the raw ImportFilepath text.
                string imppath = CyUtils.CreateDesignPersistantPath(m_instEdit, 
                    BleConfiguration.ImportFilepath);
                SetValue<string>(P_IMPORT_FILE, imppath);
            }
        }

        public void SaveUseDeepSleep()
        {
            if (GlobalEditMode)
            {
                var useDeepSleep = BleConfiguration.UseDeepSleep;
                SetValue<bool>(P_USE_DEEP_SLEEP, useDeepSleep);
            }
        }
        
        public void SaveEnablePAControl()
        {
            if (GlobalEditMode)
            {
                var enableExternalPAControl = BleConfiguration.EnablePAControl;
                SetValue<bool>(P_ENABLE_PA_CONTROL, enableExternalPAControl);
            }
        }

        /// <summary>
        /// Called only by the two import methods after GlobalEditMode is set to true. The separate
        /// GAP symbols are written last, after the GAP string.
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
            SaveGAPSeparateParams();
        }

        /// <summary>
        /// Instance shortcut that reads through this object's query; with a null query every call
        /// returns default(T).
        /// </summary>
        private T GetValue<T>(string paramName)
        {
            return GetValue<T>(m_instQuery, paramName);
        }

        public static T GetValue<T>(ICyInstQuery_v1 instQuery, string paramName)
        {
            // A missing parameter or missing query gives default(T), for example 0 for byte or
            // false for bool.
            if (instQuery == null || !instQuery.ContainsParam(paramName))
            {
                return default(T);
            }
            // Reads the committed value, so an expression set but not yet committed is not seen.
            CyCompDevParam param = instQuery.GetCommittedParam(paramName);
            T retValue = default(T);
            CyCustErr err;

            //Enums are serialized as strings by TryGetValueAs, but se Enum.IsDefined wont work on a string.
            //Convert the string to Enum value and then test if its a valid Enum value, set it to default otherwise
            if (typeof(T).BaseType == typeof(Enum))
            {
                // For an enum T, a value that converts but is not a declared member fails the
                // IsDefined check just like a failed conversion.
                err = param.TryGetValueAs<T>(out retValue);
                if (err != null && err.IsOK && Enum.IsDefined(typeof(T), retValue))
                {
                    //No-op as Enum was loaded with proper value
                }
                else
                {
                    // Enum.GetValues is ordered by underlying value, so the fallback is the member
                    // with the lowest value, not default(T); the error is cleared so that value is
                    // returned.
                    retValue = (T)Enum.GetValues(typeof(T)).GetValue(0);
                    err = CyCustErr.OK;
                }
            }
            else
            {
                // For other types a conversion error falls through to default(T) below.
                err = param.TryGetValueAs<T>(out retValue);
            }

            if (err != null && err.IsOK)
            {
                return retValue;
            }
            return default(T);
        }

        /// <summary>
        /// For committing Global Parameters , no need for Global mode check adding it to be sure
        /// that the values are not getting overwritten by Global Edit
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="paramName"></param>
        /// <param name="value"></param>
        private void SetValue<T>(string paramName, T value)
        {
            // Writes nothing without an edit interface or outside global edit mode. A bool true
            // becomes "true", a UInt16 23 becomes "23u", an enum becomes its member name, and null
            // becomes an empty string.
            if (GlobalEditMode && m_instEdit != null)
            {
                string val = string.Empty;
                if (value != null)
                {
                    val = value.ToString();
                    if (value is bool) val = val.ToLower();
                    if (value is byte || value is UInt16 || value is UInt32 || value is UInt64) val += UNSIGNED_PREFIX;
                }
                // Each accepted expression is committed at once, so every setter call is its own
                // commit; a rejected expression is not committed.
                if (m_instEdit.SetParamExpr(paramName, val))
                {
                    m_instEdit.CommitParamExprs();
                }
            }
            return;
        }
        #endregion Parameter Setters / Getters

        #region Parameter Updates

        /// <summary>
        /// Does nothing unless the editor and both the Profiles and GAP tabs are set. HCI mode
        /// hides the Profiles, GAP and L2CAP pages. Otherwise the GAP page is shown, and the
        /// Profiles and L2CAP pages are hidden for broadcaster or observer roles and shown for all
        /// other roles.
        /// </summary>
        public void UpdateTabVisibility()
        {
            if (ParamEditor == null || ProfilesTab == null || GapSettingsTab == null)
            {
                return;
            }
            if (BleConfiguration.OperationMode == CyEOperationMode.HCI)
            {
                m_editor.HideCustomPage(ResourceGen.ProfilesTabDisplayName);
                m_editor.HideCustomPage(ResourceGen.GapSettingsTabDisplayName);
                m_editor.HideCustomPage(ResourceGen.L2capTabDisplayName);
            }
            else
            {
                m_editor.ShowCustomPage(ResourceGen.GapSettingsTabDisplayName);
                if(BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER ||
                   BleConfiguration.Profile.GapRole == CyEGapRole.OBSERVER )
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

        /// <summary>
        /// This and the relays below update the GAP tab only in global edit mode, so tab refreshes
        /// during an import do not cascade.
        /// </summary>
        public void OnServiceListChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
            {
                GapSettingsTab.UpdateServiceList();
            }
        }

        /// <summary>
        /// The profile-tab refresh does not depend on GlobalEditMode, only on the flag and the tab
        /// being set.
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
        /// Refreshes the service list first, then the GAP role, then adds or removes the PPCP
        /// characteristic before redrawing the selected profile node.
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
        /// Runs in any mode, unlike the GAP-tab relays above.
        /// </summary>
        public void OnSecurityLevelChanged()
        {
            if (ProfilesTab != null)
            {
                ProfilesTab.RefreshSelectedNodeData();
            }
        }

        /// <summary>
        /// SetPpcp runs whether or not any tab is set, which is why LoadConfiguration can call this
        /// before the tabs exist.
        /// </summary>
        public void OnGapPPCPCharChanged()
        {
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
        /// Runs regardless of GlobalEditMode.
        /// </summary>
        public void OnHandleChanged()
        {
            if (GapSettingsTab != null)
            {
                GapSettingsTab.UpdateWpHandle();
            }
        }

        /// <summary>
        /// Returns OK only when the profile is in connectable mode and contains the bootloader
        /// service; otherwise it returns an error carrying the no-bootloader message.
        /// </summary>
        public CyCustErr IsBootloaderSupport()
        {
            CyCustErr err = new CyCustErr(ResourceGen.MsgNoBootloaderSupport);
            if (BleConfiguration.IsProfileConnectableMode &&
                CyProfileData.ServicePresentInProfile(BleConfiguration.Profile, "org.bluetooth.service.bootloader"))
            {
                err = CyCustErr.OK;
            }
            return err;
        }
        #endregion
    }
}
