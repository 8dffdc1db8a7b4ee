/*
 * Links a component instance's stored parameters to the in-memory BLE configuration that the
 * editor tabs work on. Loading reads each named parameter through GetValue, deserializes the
 * profile and GAP strings, and copies the remaining values into the configuration. Saving goes the
 * other way: it serializes or copies values back through SetValue, which writes only while
 * GlobalEditMode is true and an edit interface exists. Imports replace or merge configuration data
 * with GlobalEditMode switched off, refresh the tabs, then switch it back on and save everything.
 * The On...Changed handlers pass change notifications between tabs and recompute which editor
 * pages are shown.
 */
using System;
using System.Collections.Generic;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using BLE_PDL_v2_10.Controls;
using BLE_PDL_v2_10.Profiles;
using BLE_PDL_v2_10.Tabs;

namespace BLE_PDL_v2_10
{
    /// <summary>
    /// One instance is shared with the tabs, which are attached through the settable tab
    /// properties; every handler checks the tab it calls for null, so any tab may be absent.
    /// </summary>
    public class CyParameters
    {
        #region Component parameters

        /// <summary>
        /// Parameter names used as keys by GetValue and SetValue; the two config parameters hold
        /// serialized profile and GAP objects as strings, and the others hold single values.
        /// </summary>
        public const string P_PROFILE_CONFIG = "ProfileConfig";
        public const string P_GAP_CONFIG = "GapConfig";

        public const string P_HCI_MODE = "HciMode";
        public const string P_BAUDRATE = "HalBaudRate";
        public const string P_CTS_ENABLED = "HalCtsEnable";
        public const string P_RTS_ENABLED = "HalRtsEnable";
        public const string P_CTS_POLARITY = "HalCtsPolarity";
        public const string P_RTS_POLARITY = "HalRtsPolarity";
        public const string P_RTS_TRIGGER_LEVEL = "HalRtsTriggerLevel";

        public const string P_OPERATION_MODE = "Mode";
        public const string P_CONNECTION_COUNT = "ConnectionCount";
        public const string P_SHARING_MODE = "SharingMode";

        public const string P_MAX_TX_PAYLOAD_SIZE = "LLMaxTxPayloadSize";
        public const string P_MAX_RX_PAYLOAD_SIZE = "LLMaxRxPayloadSize";
        public const string P_2_MBPS = "LE2Mbps";
        public const string P_TX_POWER_CAL_RETENTION = "RadioPowerCalibration";

        public const string P_SECURITY_STRICT_PAIRING = "StrictPairing";
        public const string P_SECURITY_KEYPRESS_NOTIFICATIONS = "KeypressNotifications";
        public const string P_SECURITY_MAX_BONDED_DEVICES = "MaxBondedDevices";
        public const string P_SECURITY_MAX_WHITELIST_SIZE = "MaxWhitelistSize";
        public const string P_SECURITY_ENABLE_LL_PRIVACY = "EnableLinkLayerPrivacy";
        public const string P_SECURITY_MAX_RESOLVABLE_DEVICES = "MaxResolvableDevices";

        public const string P_L2CAP_NUM_CHANNELS = "L2capNumChannels";
        public const string P_L2CAP_NUM_PSM = "L2capNumPsm";
        public const string P_L2CAP_MTU_SIZE = "L2capMtuSize";
        public const string P_L2CAP_MPS_SIZE = "L2capMpsSize";
        public const string P_L2CAP_ENABLED = "EnableL2capLogicalChannels";

        public const string P_USE_DEEP_SLEEP = "UseDeepSleep";
        public const string P_ENABLE_PA_LNA_OUTPUT = "EnableExternalPaLnaOutput";
        public const string P_ENABLE_PA_TX_OUTPUT = "EnableExternalPaTxOutput";
        public const string P_ENABLE_LNA_RX_OUTPUT = "EnableExternalLnaRxOutput";

        public const string P_INSTANCE_NAME = "INSTANCE_NAME";

        public const string P_STACK_MODE = "StackMode";
        public const string P_HOST_CORE = "HostCore";
        public const string P_HCI_CONTR_CORE = "HciContrCore";

        /// <summary>
        /// SetValue appends this after the number text for byte, UInt16, UInt32 and UInt64 values,
        /// so 27 is written as "27u".
        /// </summary>
        public const string UNSIGNED_PREFIX = "u"; //Prefix for unsigned value in parameter

        #endregion

        /// <summary>
        /// Null when built from a query only or with the parameterless constructor, which makes
        /// SetValue do nothing and the object read-only.
        /// </summary>
        private readonly ICyInstEdit_v1 m_instEdit;
        /// <summary>
        /// Source of every read; when null, every GetValue call returns default(T).
        /// </summary>
        private readonly ICyInstQuery_v1 m_instQuery;

        private ICyTabbedParamEditor m_editor;
        /// <summary>
        /// Write gate checked by SetValue, the Save methods and most change handlers; imports clear
        /// it while they rebuild state, so tab refreshes do not write half-updated values back.
        /// </summary>
        private bool m_globalEditMode;

        /// <summary>
        /// Replaced wholesale by LoadConfiguration and ImportConfiguration; stays null if
        /// LoadConfiguration never runs, as with the parameterless constructor.
        /// </summary>
        private BelmeRixConfiguration m_bleConfiguration;

        public ICyInstQuery_v1 InstQuery
        {
            get { return m_instQuery; }
        }

        public ICyTabbedParamEditor ParamEditor
        {
            get { return m_editor; }
            set { m_editor = value; }
        }

        public bool GlobalEditMode
        {
            get { return m_globalEditMode; }
            set { m_globalEditMode = value; }
        }

        public BelmeRixConfiguration BleConfiguration
        {
            get { return m_bleConfiguration; }
        }

        public CyGeneralTab GeneralTab { get; set; }
        public CyProfilesTab ProfilesTab { get; set; }
        public CyGAPSettingsTab GapSettingsTab { get; set; }
        public CyL2capTab L2capTab { get; set; }
        public CyLinkLayerTab LinkLayerTab { get; set; }
        public CyAdvancedTab AdvancedTab { get; set; }

        public string InstanceName
        {
            // A missing parameter or unreadable value gives null from GetValue, which is turned
            // into an empty string.
            get { return GetValue<string>(P_INSTANCE_NAME) ?? string.Empty; }
        }

        public bool IsSingleCore
        {
            // True only when the query reports exactly one core; a null query or a null core list
            // counts as not single-core.
            get { return (InstQuery != null && InstQuery.Cores != null && InstQuery.Cores.Length == 1); }
        }

        public CyEStackMode StackMode
        {
            get { return GetValue<CyEStackMode>(P_STACK_MODE); }
            set { SetValue(P_STACK_MODE, value); }
        }

        public CyECores HostCore
        {
            get { return GetValue<CyECores>(P_HOST_CORE); }
            set { SetValue(P_HOST_CORE, value); }
        }

        public CyECores HciContrCore
        {
            get { return GetValue<CyECores>(P_HCI_CONTR_CORE); }
            set { SetValue(P_HCI_CONTR_CORE, value); }
        }

        /// <summary>
        /// Defines the value of the CpuCore parameter.
        /// Note: combination DUAL_IPC + CM0+ is not supported.
        /// </summary>
        public CyEStackModeVsCore CpuCore
        {
            get
            {
                // Combines StackMode and HostCore into one value. ReleaseMode gives
                // ReleaseMode_CM0p when the host is CortexM0p and ReleaseMode_CM4 for any other
                // host. DualIPC gives DualIPC_CM4 only with CortexM4, so DualIPC plus CortexM0p
                // reads as Other, as does every other stack mode.
                switch (StackMode)
                {
                    case CyEStackMode.DualIPC:
                        return ((HostCore == CyECores.CortexM4) ? CyEStackModeVsCore.DualIPC_CM4 : CyEStackModeVsCore.Other);

                    case CyEStackMode.ReleaseMode:
                        return ((HostCore == CyECores.CortexM0p) ? CyEStackModeVsCore.ReleaseMode_CM0p : CyEStackModeVsCore.ReleaseMode_CM4);

                    default:
                        return CyEStackModeVsCore.Other;
                }
            }

            set
            {
                // Writes both parameters that the getter reads. Other has no case, so assigning it
                // leaves StackMode and HostCore unchanged. Both writes go through SetValue and are
                // dropped while GlobalEditMode is false.
                switch (value)
                {
                    case CyEStackModeVsCore.ReleaseMode_CM0p:
                        SetValue(P_STACK_MODE, CyEStackMode.ReleaseMode);
                        SetValue(P_HOST_CORE, CyECores.CortexM0p);
                        break;

                    case CyEStackModeVsCore.ReleaseMode_CM4:
                        SetValue(P_STACK_MODE, CyEStackMode.ReleaseMode);
                        SetValue(P_HOST_CORE, CyECores.CortexM4);
                        break;

                    case CyEStackModeVsCore.DualIPC_CM4:
                        SetValue(P_STACK_MODE, CyEStackMode.DualIPC);
                        SetValue(P_HOST_CORE, CyECores.CortexM4);
                        break;
                }
            }
        }

        public byte ConnectionCount
        {
            get { return GetValue<byte>(P_CONNECTION_COUNT); }
            set { SetValue(P_CONNECTION_COUNT, value); }
        }

        public CyESharingMode SharingMode
        {
            get { return GetValue<CyESharingMode>(P_SHARING_MODE); }
            set { SetValue(P_SHARING_MODE, value); }
        }

        public static int GetMxBleIpBlockVersion(ICyInstQuery_v1 instQuery)
        {
            // Returns 0 when no query is given; otherwise returns the device's reported version
            // for the named feature.
            return (instQuery != null) ? instQuery.DeviceQuery.GetFeatureVersion("mxbless") : 0;
        }

        #region Constructors

        /// <summary>
        /// Leaves both interfaces null and does not load, so BleConfiguration stays null until
        /// LoadConfiguration is called.
        /// </summary>
        public CyParameters()
        {
        }

        /// <summary>
        /// Shared by the public constructors; the configuration is loaded at once from the
        /// committed parameters.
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
        /// The edit interface is passed as both query and editor, so the same instance is read from
        /// and written to.
        /// </summary>
        public CyParameters(ICyInstEdit_v1 instEdit)
            : this(instEdit, instEdit)
        {
        }

        #endregion

        #region Load parameters

        public void LoadConfiguration()
        {
            string config = GetValue<string>(P_PROFILE_CONFIG);
            string gapConfig = GetValue<string>(P_GAP_CONFIG);
            // A fresh configuration is built on each call, so edits that existed only in the
            // previous in-memory configuration are discarded.
            m_bleConfiguration = new BelmeRixConfiguration(CyProfileData.BleObjects);
            m_bleConfiguration.OperationMode = GetValue<CyEOperationMode>(P_OPERATION_MODE);

            // An empty profile string skips deserialization and keeps the profile the new
            // configuration starts with. A string that deserializes to null, or whose
            // PostDeserialization throws, shows the profile error message and also keeps that
            // profile.
            if (!string.IsNullOrEmpty(config))
            {
                CyProfileExt profile = CyUtils.Deserialize<CyProfileExt>(config, CyProfileData.SerializerCyProfileExt);
                if (profile != null)
                {
                    try
                    {
                        profile.PostDeserialization(CyProfileData.BleObjects);
                        m_bleConfiguration.Profile = profile;
                    }
                    catch (Exception)
                    {
                        CyUtils.ShowErrorMessageBox(string.Format(ResourceGen.ErrorLoadConfiguration, ResourceGen.ProfileStr));
                    }
                }
                else
                {
                    CyUtils.ShowErrorMessageBox(string.Format(ResourceGen.ErrorLoadConfiguration, ResourceGen.ProfileStr));
                }
            }

            if (!string.IsNullOrEmpty(gapConfig))
            {
                // The GAP string is handled the same way, except that the separate parameters are
                // copied into the deserialized object before it is assigned. As a result, the
                // individual link layer and security parameters override the values the serialized
                // string held. If that copy throws, the message is shown and the existing
                // GapConfiguration is kept without the separate values.
                var gap = CyUtils.Deserialize<CyGapConfiguration>(gapConfig, CyProfileData.SerializerCyGapConfiguration);
                if (gap != null)
                {
                    try
                    {
                        LoadGAPSeparateParams(gap);
                        m_bleConfiguration.GapConfiguration = gap;
                    }
                    catch (Exception)
                    {
                        CyUtils.ShowErrorMessageBox(string.Format(ResourceGen.ErrorLoadConfiguration, ResourceGen.GapStr));
                    }
                }
                else
                {
                    CyUtils.ShowErrorMessageBox(string.Format(ResourceGen.ErrorLoadConfiguration, ResourceGen.GapStr));
                    // Without a usable GAP string, the configuration's current GAP object still
                    // receives the separately stored values.
                    LoadGAPSeparateParams(BleConfiguration.GapConfiguration);
                }
            }
            else
            {
                LoadGAPSeparateParams(BleConfiguration.GapConfiguration);
            }

            // These run after the GAP step and write into m_bleConfiguration, so they depend on
            // the configuration created above.
            LoadGeneralParameters();
            LoadL2capParams();
            LoadAdvancedParameters();
        }

        public void LoadGeneralParameters()
        {
            // Read through the properties below, which fall back to defaults when the parameter is
            // missing.
            m_bleConfiguration.ConnectionCount = ConnectionCount;
            m_bleConfiguration.SharingMode = SharingMode;
            LoadUartSettings();
            LoadCpuCore();
        }

        public void LoadUartSettings()
        {
            // Each HCI UART setting comes from its own parameter; a missing or unreadable value
            // becomes 0, false, or the first defined polarity value.
            m_bleConfiguration.HciConfiguration.BaudRate = GetValue<uint>(P_BAUDRATE);
            m_bleConfiguration.HciConfiguration.EnableCts = GetValue<bool>(P_CTS_ENABLED);
            m_bleConfiguration.HciConfiguration.EnableRts = GetValue<bool>(P_RTS_ENABLED);
            m_bleConfiguration.HciConfiguration.CtsPolarity = GetValue<CyEUartPolarityType>(P_CTS_POLARITY);
            m_bleConfiguration.HciConfiguration.RtsPolarity = GetValue<CyEUartPolarityType>(P_RTS_POLARITY);
            m_bleConfiguration.HciConfiguration.RtsTriggerLevel = GetValue<byte>(P_RTS_TRIGGER_LEVEL);
        }

        public void LoadCpuCore()
        {
            // CpuCore is derived from StackMode and HostCore rather than read from one parameter;
            // see the property above.
            m_bleConfiguration.CpuCore = CpuCore;
            m_bleConfiguration.HciContrCore = HciContrCore;
        }

        public void LoadAdvancedParameters()
        {
            // Missing or unreadable flags read as false.
            m_bleConfiguration.AdvancedConfiguration.UseDeepSleep = GetValue<bool>(P_USE_DEEP_SLEEP);
            m_bleConfiguration.AdvancedConfiguration.EnablePaLnaOutput = GetValue<bool>(P_ENABLE_PA_LNA_OUTPUT);
            m_bleConfiguration.AdvancedConfiguration.EnablePaTxOutput = GetValue<bool>(P_ENABLE_PA_TX_OUTPUT);
            m_bleConfiguration.AdvancedConfiguration.EnableLnaRxOutput = GetValue<bool>(P_ENABLE_LNA_RX_OUTPUT);
        }

        public void LoadL2capParams()
        {
            // The L2CAP configuration object is replaced on each load instead of being updated in
            // place.
            m_bleConfiguration.L2capConfiguration = new CyL2capConfiguration();
            m_bleConfiguration.L2capConfiguration.NumChannels = L2capNumChannels;
            m_bleConfiguration.L2capConfiguration.NumPsm = L2capNumPsm;
            m_bleConfiguration.L2capConfiguration.MtuSize = L2capMtuSize;
            m_bleConfiguration.L2capConfiguration.MpsSize = L2capMpsSize;
            m_bleConfiguration.L2capConfiguration.L2capEnabled = L2capEnabled;
        }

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

        public UInt16 L2capMtuSize
        {
            get { return GetValue<UInt16>(P_L2CAP_MTU_SIZE); }
            set { SetValue(P_L2CAP_MTU_SIZE, value); }
        }

        public UInt16 L2capMpsSize
        {
            get { return GetValue<UInt16>(P_L2CAP_MPS_SIZE); }
            set { SetValue(P_L2CAP_MPS_SIZE, value); }
        }

        public bool L2capEnabled
        {
            get { return GetValue<bool>(P_L2CAP_ENABLED); }
            set { SetValue(P_L2CAP_ENABLED, value); }
        }

        public void LoadGAPSeparateParams(CyGapConfiguration gapConfig)
        {
            // Writes into the given object in place; callers pass either a freshly deserialized
            // GAP object or the configuration's current one. A null gapConfig or SecurityConfig
            // throws NullReferenceException.
            gapConfig.SecurityConfig.StrictPairing = SecurityStrictPairing;
            gapConfig.SecurityConfig.KeypressNotifications = SecurityKeypressNotifications;
            gapConfig.SecurityConfig.BondListSize = SecurityMaxBondedDevices;
            gapConfig.SecurityConfig.WhitelistSize = SecurityMaxWhitelistSize;

            // LoadDefaultTabsParameters calls this second half on its own.
            LoadLinkLayerParams(gapConfig);
        }

        public void LoadLinkLayerParams(CyGapConfiguration gapConfig)
        {
            gapConfig.MaxTxPayloadSize = MaxTxPayloadSize;
            gapConfig.MaxRxPayloadSize = MaxRxPayloadSize;
            gapConfig.Le2Mbps = Le2Mbps;
            gapConfig.TxPowerCalRetention = TxPowerCalRetention;

            // The link layer privacy flag and resolving list size live in SecurityConfig but are
            // loaded here with the link layer values, not with the pairing settings above.
            gapConfig.SecurityConfig.EnableLinkLayerPrivacy = SecurityEnableLinkLayerPrivacy;
            gapConfig.SecurityConfig.ResolvingListSize = SecurityMaxResolvableDevices;
        }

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

        public bool Le2Mbps
        {
            get { return GetValue<bool>(P_2_MBPS); }
            set { SetValue(P_2_MBPS, value); }
        }

        public bool TxPowerCalRetention
        {
            get { return GetValue<bool>(P_TX_POWER_CAL_RETENTION); }
            set { SetValue(P_TX_POWER_CAL_RETENTION, value); }
        }

        public bool SecurityStrictPairing
        {
            get { return GetValue<bool>(P_SECURITY_STRICT_PAIRING); }
            set { SetValue(P_SECURITY_STRICT_PAIRING, value); }
        }

        public bool SecurityKeypressNotifications
        {
            get { return GetValue<bool>(P_SECURITY_KEYPRESS_NOTIFICATIONS); }
            set { SetValue(P_SECURITY_KEYPRESS_NOTIFICATIONS, value); }
        }

        public byte SecurityMaxBondedDevices
        {
            get { return GetValue<byte>(P_SECURITY_MAX_BONDED_DEVICES); }
            set { SetValue(P_SECURITY_MAX_BONDED_DEVICES, value); }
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

        public byte SecurityMaxResolvableDevices
        {
            get { return GetValue<byte>(P_SECURITY_MAX_RESOLVABLE_DEVICES); }
            set { SetValue(P_SECURITY_MAX_RESOLVABLE_DEVICES, value); }
        }

        public void LoadDefaultTabsParameters(BelmeRixConfiguration bleConfig)
        {
            // Reapplies only the link layer and privacy parameters to the given configuration's
            // GAP object; the pairing flags, bond list size and whitelist size are left as they
            // are.
            LoadLinkLayerParams(bleConfig.GapConfiguration);
        }

        #endregion

        #region Import & Save

        public void ImportConfiguration(BelmeRixConfiguration bleConfig)
        {
            // A null configuration is ignored and nothing is saved.
            if (bleConfig == null)
                return;

            // Turned off so the tab UpdateUI calls below cannot write through SetValue or trigger
            // guarded handlers while the configuration is swapped.
            GlobalEditMode = false;

            try
            {
                // RestoreConfiguration runs before the assignment, so if it throws,
                // m_bleConfiguration still holds the previous configuration.
                bleConfig.RestoreConfiguration(CyProfileData.BleObjects);
                m_bleConfiguration = bleConfig;

                // Update Tab visibility and UI
                UpdateTabVisibility();
                if (GeneralTab != null)
                    GeneralTab.UpdateUI();

                if (ProfilesTab != null)
                    ProfilesTab.UpdateUI();

                if (GapSettingsTab != null)
                    GapSettingsTab.UpdateUI();

                if (L2capTab != null)
                    L2capTab.UpdateUI();

                if (AdvancedTab != null)
                    AdvancedTab.UpdateUI();
            }
            catch (Exception)
            {
                CyUtils.ShowErrorMessageBox(ResourceGen.ErrorImportConfiguration);
            }

            // Runs even after a failed import; in that case SaveAll writes the previous
            // configuration back to the parameters.
            GlobalEditMode = true;
            SaveAll();
        }

        public void ImportProfile(CyProfileExt importedProfile)
        {
            // A null profile is ignored and nothing is saved.
            if (importedProfile == null)
                return;

            GlobalEditMode = false;

            int i;
            // Empties each top-level role node of the current profile but keeps the role nodes
            // themselves; the imported children are added under them below.
            for (i = 0; i < m_bleConfiguration.Profile.Nodes.Count; i++)
            {
                m_bleConfiguration.Profile.Nodes[i].Nodes.Clear();
            }

            List<CyProfileTreeItem> serverTreeItems = new List<CyProfileTreeItem>();
            List<CyProfileTreeItem> clientTreeItems = new List<CyProfileTreeItem>();

            // Collects the children of every imported server node into one list and the children
            // of every client node into another; nodes with neither role contribute nothing.
            for (int ind = 0; ind < importedProfile.Nodes.Count; ind++)
            {
                CyProfileTreeItem node = importedProfile.Nodes[ind];
                if (node.GetGattRoleType() == CyEGattRole.SERVER)
                {
                    serverTreeItems.AddRange(node.Nodes);
                }
                else if (node.GetGattRoleType() == CyEGattRole.CLIENT)
                {
                    clientTreeItems.AddRange(node.Nodes);
                }
            }

            // Each current node of a role receives the full list for that role, so two server
            // nodes here would both get every imported server item.
            for (int ind = 0; ind < m_bleConfiguration.Profile.Nodes.Count; ind++)
            {
                CyProfileTreeItem node = m_bleConfiguration.Profile.Nodes[ind];
                if (node.GetGattRoleType() == CyEGattRole.SERVER)
                {
                    node.Nodes.AddRange(serverTreeItems);
                }
                else if (node.GetGattRoleType() == CyEGattRole.CLIENT)
                {
                    node.Nodes.AddRange(clientTreeItems);
                }
            }

            // Keeps at least one client instance when client items were imported. For example, two
            // client services with an imported count of 0 give a count of 1, while an imported
            // count of 3 is copied as 3.
            if (clientTreeItems.Count > 0 && importedProfile.ClientInstCount == 0)
            {
                m_bleConfiguration.Profile.ClientInstCount = 1;
            }
            else
            {
                m_bleConfiguration.Profile.ClientInstCount = importedProfile.ClientInstCount;
            }

            try
            {
                // Rebuilds derived profile data against the BLE object definitions after the
                // merge; a failure shows the import error, but the merged nodes stay in place.
                m_bleConfiguration.Profile.PostDeserialization(CyProfileData.BleObjects);
                if (ProfilesTab != null)
                    ProfilesTab.UpdateUI();
            }
            catch (Exception)
            {
                CyUtils.ShowErrorMessageBox(ResourceGen.ErrorImportConfiguration);
            }

            // Turned back on before OnServiceListChanged, which does nothing while the mode is
            // off.
            GlobalEditMode = true;

            OnServiceListChanged();

            // If the imported profile contains the Internet Protocol Support service, the L2CAP
            // tab is reset to its defaults before everything is saved.
            if (L2capTab != null && importedProfile.ContainsService("org.bluetooth.service.internet_protocol_support"))
                L2capTab.ResetToDefault(true);

            SaveAll();
        }

        public void SaveProfilesConfig()
        {
            if (GlobalEditMode)
            {
                // Serialized only while GlobalEditMode is true; the GAP string below follows the
                // same rule.
                string profileString = CyUtils.Serialize(BleConfiguration.Profile, CyProfileData.SerializerCyProfileExt);
                SetValue(P_PROFILE_CONFIG, profileString);
            }
        }

        public void SaveGapConfig()
        {
            if (GlobalEditMode)
            {
                string gapString = CyUtils.Serialize(BleConfiguration.GapConfiguration, CyProfileData.SerializerCyGapConfiguration);
                SetValue(P_GAP_CONFIG, gapString);
            }
        }

        public void SaveGapSeparateParams()
        {
            // Has no GlobalEditMode check of its own; each property setter goes through SetValue,
            // which drops the write while the mode is off. Reverses LoadGAPSeparateParams and
            // LoadLinkLayerParams together.
            var gapConfig = m_bleConfiguration.GapConfiguration;

            MaxTxPayloadSize = gapConfig.MaxTxPayloadSize;
            MaxRxPayloadSize = gapConfig.MaxRxPayloadSize;
            Le2Mbps = gapConfig.Le2Mbps;
            TxPowerCalRetention = gapConfig.TxPowerCalRetention;

            SecurityStrictPairing = gapConfig.SecurityConfig.StrictPairing;
            SecurityKeypressNotifications = gapConfig.SecurityConfig.KeypressNotifications;
            SecurityMaxBondedDevices = gapConfig.SecurityConfig.BondListSize;
            SecurityMaxWhitelistSize = gapConfig.SecurityConfig.WhitelistSize;

            SecurityEnableLinkLayerPrivacy = gapConfig.SecurityConfig.EnableLinkLayerPrivacy;
            SecurityMaxResolvableDevices = gapConfig.SecurityConfig.ResolvingListSize;
        }

        public void SaveHciConfig()
        {
            if (GlobalEditMode)
            {
                // Reverses LoadUartSettings and writes the same six parameters.
                SetValue(P_BAUDRATE, BleConfiguration.HciConfiguration.BaudRate);
                SetValue(P_CTS_ENABLED, BleConfiguration.HciConfiguration.EnableCts);
                SetValue(P_RTS_ENABLED, BleConfiguration.HciConfiguration.EnableRts);
                SetValue(P_CTS_POLARITY, BleConfiguration.HciConfiguration.CtsPolarity);
                SetValue(P_RTS_POLARITY, BleConfiguration.HciConfiguration.RtsPolarity);
                SetValue(P_RTS_TRIGGER_LEVEL, BleConfiguration.HciConfiguration.RtsTriggerLevel);
            }
        }

        public void SaveOperationMode()
        {
            if (GlobalEditMode)
            {
                SetValue(P_OPERATION_MODE, BleConfiguration.OperationMode);
            }
        }

        public void SaveGeneralParameters()
        {
            if (GlobalEditMode)
            {
                SaveOperationMode();
                SaveHciConfig();
                // CpuCore splits back into StackMode and HostCore; an Other value writes neither.
                ConnectionCount = BleConfiguration.ConnectionCount;
                SharingMode = BleConfiguration.SharingMode;
                CpuCore = BleConfiguration.CpuCore;
                HciContrCore = BleConfiguration.HciContrCore;
            }
        }

        public void SaveAdvancedParameters()
        {
            // Each of the two helpers applies its own GlobalEditMode check.
            SaveUseDeepSleep();
            SaveEnablePaLnaOutputParams();
        }

        public void SaveUseDeepSleep()
        {
            if (GlobalEditMode)
            {
                SetValue(P_USE_DEEP_SLEEP, BleConfiguration.AdvancedConfiguration.UseDeepSleep);
            }
        }

        public void SaveEnablePaLnaOutputParams()
        {
            if (GlobalEditMode)
            {
                SetValue(P_ENABLE_PA_LNA_OUTPUT, BleConfiguration.AdvancedConfiguration.EnablePaLnaOutput);
                SetValue(P_ENABLE_PA_TX_OUTPUT, BleConfiguration.AdvancedConfiguration.EnablePaTxOutput);
                SetValue(P_ENABLE_LNA_RX_OUTPUT, BleConfiguration.AdvancedConfiguration.EnableLnaRxOutput);
            }
        }

        public void SaveL2capConfig()
        {
            // Like SaveGapSeparateParams, relies on the gate in SetValue rather than its own
            // check.
            L2capNumChannels = m_bleConfiguration.L2capConfiguration.NumChannels;
            L2capNumPsm = m_bleConfiguration.L2capConfiguration.NumPsm;
            L2capMtuSize = m_bleConfiguration.L2capConfiguration.MtuSize;
            L2capMpsSize = m_bleConfiguration.L2capConfiguration.MpsSize;
            L2capEnabled = m_bleConfiguration.L2capConfiguration.L2capEnabled;
        }

        private void SaveAll()
        {
            // Runs general, profile, GAP string, L2CAP, advanced, and then the separate GAP
            // parameters; SetValue commits each write on its own.
            SaveGeneralParameters();
            SaveProfilesConfig();
            SaveGapConfig();
            SaveL2capConfig();
            SaveAdvancedParameters();
            SaveGapSeparateParams();
        }

        #endregion

        #region Common methods
        
        /// <summary>
        /// Virtual, so a derived class can replace where values come from.
        /// </summary>
        protected virtual T GetValue<T>(string paramName)
        {
            return GetValue<T>(m_instQuery, paramName);
        }

        public static T GetValue<T>(ICyInstQuery_v1 instQuery, string paramName)
        {
            // A missing parameter or null query gives default(T): 0, false, null, or for an enum
            // the value 0, which need not be a defined member.
            if (instQuery == null || !instQuery.ContainsParam(paramName))
            {
                return default(T);
            }

            CyCompDevParam param = instQuery.GetCommittedParam(paramName);
            T val = default(T);
            CyCustErr err = CyCustErr.OK;

            // Enums are detected by their base type being System.Enum.
            if (typeof(T).BaseType == typeof(System.Enum))
            {
                err = param.TryGetValueAs(out val);
                // A failed read, or a number that is not a defined member, falls back to the first
                // entry of Enum.GetValues. The error is then cleared so that this fallback is
                // returned instead of default(T).
                if (err == null || !err.IsOK || !Enum.IsDefined(typeof(T), val))
                {
                    val = (T)System.Enum.GetValues(typeof(T)).
                        GetValue(0);
                    err = CyCustErr.OK;
                }
            }
            else
            {
                // Other types return default(T) on any read error, including a null error object.
                err = param.TryGetValueAs(out val);
            }

            if (err == null || !err.IsOK)
            {
                return default(T);
            }

            return val;
        }

        protected virtual void SetValue<T>(string paramName, T value)
        {
            // Writes happen only in edit mode and only with an edit interface; otherwise the call
            // does nothing and reports nothing.
            if (GlobalEditMode && m_instEdit != null)
            {
                // A null value is written as an empty expression.
                string val = string.Empty;

                if (value != null)
                {
                    val = value.ToString();
                    if (value is bool)
                    {
                        // bool.ToString gives "True" or "False"; lower-casing turns these into
                        // "true" or "false".
                        val = val.ToLower();
                    }

                    // Only these four unsigned types get the suffix. Signed integers and enums are
                    // written as their plain ToString text, which for a defined enum value is its
                    // member name.
                    if (value is byte || value is UInt16 || value is UInt32 || value is UInt64)
                    {
                        val += UNSIGNED_PREFIX;
                    }
                }

                // Each parameter is committed right after its expression is accepted; a rejected
                // expression is not committed.
                if (m_instEdit.SetParamExpr(paramName, val))
                {
                    m_instEdit.CommitParamExprs();
                }
            }
        }
        #endregion

        #region Tabs syncronization

        public void UpdateTabVisibility()
        {
            // Does nothing until the editor and both the Profiles and GAP tabs are attached.
            if (ParamEditor == null || ProfilesTab == null || GapSettingsTab == null)
                return;

            switch (BleConfiguration.OperationMode)
            {
                // HCI mode hides all six listed custom pages, including both SM pages.
                case CyEOperationMode.HCI:
                    m_editor.HideCustomPage(ResourceGen.ProfilesTabDisplayName);
                    m_editor.HideCustomPage(ResourceGen.GapSettingsTabDisplayName);
                    m_editor.HideCustomPage(ResourceGen.LinkLayerTabDisplayName);
                    m_editor.HideCustomPage(ResourceGen.L2capTabDisplayName);
                    m_editor.HideCustomPage(ResourceGen.SmTreeTabDisplayName);
                    m_editor.HideCustomPage(ResourceGen.SmTabDisplayName);
                    break;

                // Other modes show the GAP and link layer pages; this branch leaves the two SM
                // pages untouched.
                default:
                    m_editor.ShowCustomPage(ResourceGen.GapSettingsTabDisplayName);
                    m_editor.ShowCustomPage(ResourceGen.LinkLayerTabDisplayName);

                    // A non-connectable GAP role hides the profile and L2CAP pages; any other role
                    // shows them.
                    if (BleConfiguration.GapConfiguration.IsGapRoleNonconnectable)
                    {
                        m_editor.HideCustomPage(ResourceGen.ProfilesTabDisplayName);
                        m_editor.HideCustomPage(ResourceGen.L2capTabDisplayName);
                    }
                    else
                    {
                        m_editor.ShowCustomPage(ResourceGen.ProfilesTabDisplayName);
                        m_editor.ShowCustomPage(ResourceGen.L2capTabDisplayName);
                    }
                    break;
            }
        }

        /// <summary>
        /// Called when MODE Param Changed 
        /// Update TabVisibility
        /// </summary>
        public void OnComponentModeChanged()
        {
            // Only recomputes visibility from BleConfiguration.OperationMode, so the new mode must
            // already be stored there.
            UpdateTabVisibility();
        }

        public void OnServiceListChanged()
        {
            // Like most handlers here, skipped while GlobalEditMode is false, which keeps tabs
            // from refreshing during imports.
            if (GapSettingsTab != null && GlobalEditMode)
                GapSettingsTab.UpdateServiceList();
        }

        public void OnDeviceNameChanged(bool updateProfileTab)
        {
            if (GapSettingsTab != null && GlobalEditMode)
                GapSettingsTab.UpdateDeviceName();

            // The Profiles tab refresh depends only on the flag and the tab, not on
            // GlobalEditMode.
            if (updateProfileTab && ProfilesTab != null)
                ProfilesTab.RefreshSelectedNodeData();
        }

        public void OnAppearanceChanged(bool updateProfileTab)
        {
            if (GapSettingsTab != null && GlobalEditMode)
                GapSettingsTab.UpdateAppearance();

            if (updateProfileTab && ProfilesTab != null)
                ProfilesTab.RefreshSelectedNodeData();
        }

        public void OnGapPPCPCharChanged()
        {
            // Not gated by GlobalEditMode, so it also runs while an import is in progress.
            if (GapSettingsTab != null)
                GapSettingsTab.UpdateSlaveConnInt();
        }

        public void OnIpsCharChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
                GapSettingsTab.UpdateStaticADType(CyEADType.INDOOR_POSITIONING);
        }

        public void OnDiscoveryModeChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
                GapSettingsTab.UpdateStaticADType(CyEADType.FLAGS);
        }

        public void OnDeviceAddressChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
                GapSettingsTab.UpdateStaticADType(CyEADType.BLUETOOTH_DEVICE_ADDRESS);
        }

        public void OnTxPowerLevelChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
            {
                // Tx power affects two advertising data types, so both are refreshed.
                GapSettingsTab.UpdateStaticADType(CyEADType.TX_POWER_LEVEL);
                GapSettingsTab.UpdateStaticADType(CyEADType.INDOOR_POSITIONING);
            }
        }

        public void OnAdvIntervalChanged()
        {
            if (GapSettingsTab != null && GlobalEditMode)
                GapSettingsTab.UpdateStaticADType(CyEADType.ADVERTISING_INTERVAL);
        }

        public void OnGapRoleChanged()
        {
            // Updates the GAP tab, then the Profiles tab's PPCP characteristic and selection, then
            // page visibility, because the new role can hide or show the profile and L2CAP pages.
            if (GlobalEditMode)
            {
                if (GapSettingsTab != null)
                    GapSettingsTab.ChangeGapRole();

                if (ProfilesTab != null)
                {
                    ProfilesTab.AddRemovePPCPCharacteristic();
                    ProfilesTab.RefreshSelectedNodeData();
                }

                UpdateTabVisibility();
            }
        }

        public void OnSharingModeChanged()
        {
            if (ProfilesTab != null && GlobalEditMode)
                ProfilesTab.OnSharingModeChanged();
        }

        public void OnConnectionCountChanged()
        {
            if (ProfilesTab != null && GlobalEditMode)
                ProfilesTab.OnConnectionCountChanged();
        }

        public void OnSecurityLevelChanged()
        {
            // Not gated by GlobalEditMode.
            if (ProfilesTab != null)
                ProfilesTab.RefreshSelectedNodeData();
        }

        public void OnHandleChanged()
        {
            // Not gated by GlobalEditMode.
            if (GapSettingsTab != null)
                GapSettingsTab.UpdateWpHandle();
        }

        public CyCustErr IsBootloaderSupport()
        {
            // Only for 'Connectable' Mode and OTA bootloader included
            var result = new CyCustErr(ResourceGen.MsgNoBootloaderSupport);
            // The result stays the no-support error unless the profile is in connectable mode and
            // contains the bootloader service; in that case OK is returned.
            if (BleConfiguration.IsProfileConnectableMode &&
                CyProfileData.ServicePresentInProfile(BleConfiguration.Profile, "org.bluetooth.service.bootloader"))
            {
                result = CyCustErr.OK;
            }

            return result;
        }
        #endregion
    }
}
