/*
 * Holds a design's BLE GAP settings: device address, MTU and payload sizes, TX power, security
 * settings and per-role configurations, all shaped for XML serialization. CyGapConfigurationP4 is
 * a single-role form, and one CyGapConfiguration constructor migrates it by wrapping its role in a
 * list and copying its advertisement or scan settings into the first configuration of that role.
 * CyGapConfiguration keeps four public role lists next to four private caches. ChangeGapRole
 * clears the lists of dropped roles and refills re-added roles from the caches, so configurations
 * created in the same object come back after a role is toggled off and on. Role configurations are
 * named from a resource label plus their position, and deletions renumber them. Advertisement
 * packets are lists of AD structures whose length byte is derived from their data.
 */
using BLE_PDL_v2_10.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLE_PDL_v2_10.Profiles
{
    /// <summary>
    /// The XML type name CyGapConfiguration maps to this class, while the multi-role class below
    /// uses CyGapConfiguration_T2, so the two shapes are told apart by element type name.
    /// </summary>
    [System.Xml.Serialization.XmlType("CyGapConfiguration")]
    public class CyGapConfigurationP4
    {
        public const string DEVICE_ADDRESS_SEPARATOR = "-";
        /// <summary>
        /// Payload size bounds (27 to 251, default 27); the byte setters below accept any value and
        /// do not check them.
        /// </summary>
        public const byte MAX_PAYLOAD_SIZE_MIN = 27;
        public const byte MAX_PAYLOAD_SIZE_MAX = 251;
        public const byte MAX_PAYLOAD_SIZE_DEFAULT = 27;

        /// <summary>
        /// Serialized under the element name DevAddress rather than the property name.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DevAddress")]
        public string DeviceAddress
        {
            get;
            set;
        }

        public bool SiliconGeneratedAddress
        {
            get;
            set;
        }

        public UInt16 MtuSize
        {
            get;
            set;
        }

        public Byte MaxTxPayloadSize
        {
            get;
            set;
        }

        public Byte MaxRxPayloadSize
        {
            get;
            set;
        }

        public SByte TxPowerLevel
        {
            get;
            set;
        }

        public SByte TxPowerLevelConnection
        {
            get;
            set;
        }

        public SByte TxPowerLevelAdvScan
        {
            get;
            set;
        }

        public CySecurityConfiguration SecurityConfig
        {
            get;
            set;
        }

        public CyAdvertisementConfiguration AdvertisementConfig
        {
            get;
            set;
        }

        public CyScanConfiguration ScanConfig
        {
            get;
            set;
        }

        public CyAdvertisementPacket AdvertisementPacket
        {
            get;
            set;
        }

        public CyAdvertisementPacket ScanResponsePacket
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults: a 12-hex-digit address with no separator, MTU 23, both payload sizes 27, both
        /// TX power levels 0 and a silicon-generated address. TxPowerLevel is not set and stays 0.
        /// </summary>
        public CyGapConfigurationP4()
        {
            SecurityConfig = new CySecurityConfiguration();
            AdvertisementConfig = new CyAdvertisementConfiguration();
            ScanConfig = new CyScanConfiguration();
            // Only the advertisement packet starts with a flags AD structure; the scan response
            // packet is created empty by its constructor.
            AdvertisementPacket = new CyAdvertisementPacket(CyEAdvertisementPacketType.ADVERTISEMENT);
            ScanResponsePacket = new CyAdvertisementPacket(CyEAdvertisementPacketType.SCAN_RESPONSE);
            DeviceAddress = "00A050000000";
            MtuSize = 23;
            MaxTxPayloadSize = 27;
            MaxRxPayloadSize = 27;
            TxPowerLevelAdvScan = 0;
            TxPowerLevelConnection = 0;
            SiliconGeneratedAddress = true;
        }
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlType("CyGapConfiguration_T2")]
    public class CyGapConfiguration
    {
        public const string DEVICE_ADDRESS_SEPARATOR = "-";
        public const byte MAX_PAYLOAD_SIZE_MIN = 27;
        public const byte MAX_PAYLOAD_SIZE_MAX = 251;
        public const byte MAX_PAYLOAD_SIZE_DEFAULT = 27;
        public const bool LE_2_MBPS_DEFAULT = false;

        /// <summary>
        /// Every configuration made by AddNewGapRoleConfig goes into both the public list and the
        /// matching cache. ChangeGapRole clears the public list but leaves the cache, and
        /// RestoreGapRoleConfig re-adds from the cache. Configurations put straight into the public
        /// lists through their setters are not added here.
        /// </summary>
        private List<BLE_PDL_v2_10.Profiles.CyPeripheralConfiguration> m_cachedPeripheralConfigList;
        private List<BLE_PDL_v2_10.Profiles.CyCentralConfiguration> m_cachedCentralConfigList;
        private List<BLE_PDL_v2_10.Profiles.CyPeripheralConfiguration> m_cachedBroadcasterConfigList;
        private List<BLE_PDL_v2_10.Profiles.CyCentralConfiguration> m_cachedObserverConfigList;

        public string DeviceAddress
        {
            get;
            set;
        }

        /// <summary>
        /// When true, GetFullDeviceAddress shows the lower six digits as X instead of the stored
        /// value; GetDeviceAddressByteListValue still uses the stored digits.
        /// </summary>
        public bool SiliconGeneratedAddress
        {
            get;
            set;
        }

        public UInt16 MtuSize
        {
            get;
            set;
        }

        /// <summary>
        /// Paired with MAX_PAYLOAD_SIZE_MIN/MAX, but the setter does not clamp to them.
        /// </summary>
        public Byte MaxTxPayloadSize
        {
            get;
            set;
        }

        public Byte MaxRxPayloadSize
        {
            get;
            set;
        }

        public SByte TxPowerLevelConnection
        {
            get;
            set;
        }

        public SByte TxPowerLevelAdvScan
        {
            get;
            set;
        }

        public bool Le2Mbps
        {
            get;
            set;
        }

        public bool LePing
        {
            get;
            set;
        }
        
        public bool TxPowerCalRetention
        {
            get;
            set;
        }

        // Global security configuration (default configuration)
        public CySecurityConfiguration SecurityConfig
        {
            get;
            set;
        }

        // Additional security configuration (unique configurations for different security keys)
        public List<CySecurityConfiguration> AdditionalSecurityConfigList
        {
            get;
            set;
        }

        public List<CyPeripheralConfiguration> PeripheralConfigList
        {
            get;
            set;
        }

        public List<CyCentralConfiguration> CentralConfigList
        {
            get;
            set;
        }

        public List<CyPeripheralConfiguration> BroadcasterConfigList
        {
            get;
            set;
        }

        public List<CyCentralConfiguration> ObserverConfigList
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a new list on every read: peripheral configurations first, then broadcaster ones.
        /// The items are the stored objects, but adding or removing in the returned list leaves
        /// both stored lists unchanged.
        /// </summary>
        public List<CyPeripheralConfiguration> MixedPeripheralBroadcasterConfigList
        {
            get
            {
                List<CyPeripheralConfiguration> list = new List<CyPeripheralConfiguration>(PeripheralConfigList);
                list.AddRange(BroadcasterConfigList);
                return list;
            }   
        }

        /// <summary>
        /// Same as the peripheral/broadcaster merge: a fresh list with central configurations
        /// first, then observer ones.
        /// </summary>
        public List<CyCentralConfiguration> MixedCentralObserverConfigList
        {
            get
            {
                List<CyCentralConfiguration> list = new List<CyCentralConfiguration>(CentralConfigList);
                list.AddRange(ObserverConfigList);
                return list;
            }
        }

        public List<CyEGapRole> GapRoles
        {
            get;
            set;
        }

        /// <summary>
        /// Plain membership test, so a PERIPHERAL_AND_CENTRAL entry in GapRoles does not make this
        /// or IsGapRoleCentral true.
        /// </summary>
        public bool IsGapRolePeripheral
        {
            get { return GapRoles.Contains(CyEGapRole.PERIPHERAL); }
        }
        
        public bool IsGapRoleCentral
        {
            get { return GapRoles.Contains(CyEGapRole.CENTRAL); }
        }

        public bool IsGapRoleBroadcaster
        {
            get { return GapRoles.Contains(CyEGapRole.BROADCASTER); }
        }

        public bool IsGapRoleObserver
        {
            get { return GapRoles.Contains(CyEGapRole.OBSERVER); }
        }

        /// <summary>
        /// A design holding only BROADCASTER and/or OBSERVER roles, or no roles at all, counts as
        /// nonconnectable.
        /// </summary>
        public bool IsGapRoleConnectable
        {
            get { return (IsGapRolePeripheral || IsGapRoleCentral); }
        }

        public bool IsGapRoleNonconnectable
        {
            get { return (!IsGapRoleConnectable); }
        }

        /// <summary>
        /// Starts with no roles and no role configurations; Le2Mbps, LePing and TxPowerCalRetention
        /// keep the bool default false, which equals LE_2_MBPS_DEFAULT. Every list and cache is
        /// created here, so the members below can use them without null checks.
        /// </summary>
        public CyGapConfiguration()
        {
            GapRoles = new List<CyEGapRole>();
            PeripheralConfigList = new List<CyPeripheralConfiguration>();
            CentralConfigList = new List<CyCentralConfiguration>();
            BroadcasterConfigList = new List<CyPeripheralConfiguration>();
            ObserverConfigList = new List<CyCentralConfiguration>();

            m_cachedPeripheralConfigList = new List<CyPeripheralConfiguration>();
            m_cachedCentralConfigList = new List<CyCentralConfiguration>();
            m_cachedBroadcasterConfigList = new List<CyPeripheralConfiguration>();
            m_cachedObserverConfigList = new List<CyCentralConfiguration>();

            SecurityConfig = new CySecurityConfiguration();
            AdditionalSecurityConfigList = new List<CySecurityConfiguration>();

            DeviceAddress = "00A050000000";
            MtuSize = 23;
            MaxTxPayloadSize = 27;
            MaxRxPayloadSize = 27;
            TxPowerLevelAdvScan = 0;
            TxPowerLevelConnection = 0;
            SiliconGeneratedAddress = true;
        }

        /// <summary>
        /// The flag is not read; any call gives one PERIPHERAL role with one peripheral
        /// configuration at index 0, also put in the cache. GapRoles is filled directly here, not
        /// through ChangeGapRole.
        /// </summary>
        public CyGapConfiguration(bool isDefault) :
            this()
        {
            GapRoles.Add(CyEGapRole.PERIPHERAL);
            AddNewGapRoleConfig(CyEGapRole.PERIPHERAL);
        }

        public CyGapConfiguration(CyGapConfigurationP4 gapConfigP4, CyEGapRole gapRole)
            : this()
        {
            // We migrated the GapRole member variable to a list of roles, so that CyGapConfiguration_T2
            // supports multiple roles. So we need to wrap the selected GAP role in a list here.
            ChangeGapRole(new List<CyEGapRole> { gapRole });
            DeviceAddress = gapConfigP4.DeviceAddress;
            MtuSize = gapConfigP4.MtuSize;
            MaxTxPayloadSize = gapConfigP4.MaxTxPayloadSize;
            MaxRxPayloadSize = gapConfigP4.MaxRxPayloadSize;
            TxPowerLevelAdvScan = gapConfigP4.TxPowerLevelAdvScan;
            TxPowerLevelConnection = gapConfigP4.TxPowerLevelConnection;
            SiliconGeneratedAddress = gapConfigP4.SiliconGeneratedAddress;
            Le2Mbps = LE_2_MBPS_DEFAULT;

            // A null security configuration in the source keeps the default one made by this().
            if (gapConfigP4.SecurityConfig != null)
            {
                SecurityConfig = gapConfigP4.SecurityConfig;
            }

            // Copy P4 design advertisement and scan parameters to the role configuration
            switch (gapRole) 
            {
                case CyEGapRole.PERIPHERAL:
                    // After ChangeGapRole this list holds exactly one configuration. Each piece is
                    // copied only when present, so the fresh configuration's own defaults fill any
                    // null.
                    if (PeripheralConfigList.Count > 0)
                    {
                        if (gapConfigP4.AdvertisementConfig != null)
                            PeripheralConfigList[0].AdvertisementConfig = gapConfigP4.AdvertisementConfig;
                        if (gapConfigP4.AdvertisementPacket != null)
                            PeripheralConfigList[0].AdvertisementPacket = gapConfigP4.AdvertisementPacket;
                        if (gapConfigP4.ScanResponsePacket != null)
                            PeripheralConfigList[0].ScanResponsePacket = gapConfigP4.ScanResponsePacket;
                    }
                    break;
                case CyEGapRole.CENTRAL:
                    if ((gapConfigP4.ScanConfig != null) && (CentralConfigList.Count > 0))
                    {
                        CentralConfigList[0].ScanConfig = gapConfigP4.ScanConfig;
                    }
                    break;
                case CyEGapRole.BROADCASTER:
                    if (BroadcasterConfigList.Count > 0)
                    {
                        if (gapConfigP4.AdvertisementConfig != null)
                            BroadcasterConfigList[0].AdvertisementConfig = gapConfigP4.AdvertisementConfig;
                        if (gapConfigP4.AdvertisementPacket != null)
                            BroadcasterConfigList[0].AdvertisementPacket = gapConfigP4.AdvertisementPacket;
                        if (gapConfigP4.ScanResponsePacket != null)
                            BroadcasterConfigList[0].ScanResponsePacket = gapConfigP4.ScanResponsePacket;
                    }
                    break;
                case CyEGapRole.OBSERVER:
                    if ((gapConfigP4.ScanConfig != null) && (ObserverConfigList.Count > 0))
                    {
                        ObserverConfigList[0].ScanConfig = gapConfigP4.ScanConfig;
                    }
                    break;
                case CyEGapRole.PERIPHERAL_AND_CENTRAL:
                    break;
            }
        }

        /// <summary>
        /// Instance form of the formatter that can also mask the address. Example: DeviceAddress
        /// "00A050000000" gives "00A050-000000". With SiliconGeneratedAddress it is cut after the
        /// separator to "00A050-" and padded to "00A050-XXXXXX". Masking happens only when the
        /// formatted length is exactly 13, that is a stored address of at most 12 characters; a
        /// longer one is returned unmasked.
        /// </summary>
        public string GetFullDeviceAddress()
        {
            string fullAddress = GetFullDeviceAddress(DeviceAddress);
            if ((SiliconGeneratedAddress) && (fullAddress.Length == 13))
            {
                fullAddress = fullAddress.Remove(fullAddress.IndexOf("-") + 1);
                fullAddress = fullAddress.PadRight(13, 'X');
            }
            return fullAddress;
        }

        /// <summary>
        /// Right-pads with '0' to 12 characters, then inserts "-" at position 6. Null becomes
        /// "000000-000000"; "ABC" becomes "ABC000-000000". Input longer than 12 characters is not
        /// cut, so the separator still lands after the sixth character.
        /// </summary>
        public static string GetFullDeviceAddress(string devAddress)
        {
            string fullAddress = devAddress;
            if (fullAddress == null)
            {
                fullAddress = "";
            }

            fullAddress = fullAddress.PadRight(12, '0');
            fullAddress = fullAddress.Insert(6, DEVICE_ADDRESS_SEPARATOR);

            return fullAddress;
        }

        public List<byte> GetDeviceAddressByteListValue()
        {
            return GetDeviceAddressByteListValue(DeviceAddress);
        }

        /// <summary>
        /// Formats with the static overload and removes the separator, then hands the remaining hex
        /// text to CyUtils.ConvertHexStrToByteList. The byte order and parsing come from that
        /// helper. The silicon-generated X mask is never applied on this path.
        /// </summary>
        public static List<byte> GetDeviceAddressByteListValue(string devAddress)
        {
            string fullAddress = GetFullDeviceAddress(devAddress);
            fullAddress = fullAddress.Replace(DEVICE_ADDRESS_SEPARATOR, "");
            List<byte> byteList = CyUtils.ConvertHexStrToByteList(fullAddress);
            return byteList;
        }
        /// <summary>
        /// The argument is copied, so later changes to the caller's list do not affect GapRoles.
        /// Missing role configurations are restored first, and lists of roles not in the new set
        /// are cleared after. Existing non-empty lists are kept as they are. Example: switching
        /// {PERIPHERAL} to {CENTRAL} restores or creates a central configuration and clears the
        /// peripheral list. The peripheral cache is kept, so switching back brings the same objects
        /// back.
        /// </summary>
        public void ChangeGapRole(List<CyEGapRole> gapRoles)
        {
            GapRoles = new List<CyEGapRole>(gapRoles);
            if (GapRoles.Contains(CyEGapRole.PERIPHERAL) && (PeripheralConfigList.Count == 0))
            {
                RestoreGapRoleConfig(CyEGapRole.PERIPHERAL);
            }
            if (GapRoles.Contains(CyEGapRole.BROADCASTER) && (BroadcasterConfigList.Count == 0))
            {
                RestoreGapRoleConfig(CyEGapRole.BROADCASTER);
            }
            if (GapRoles.Contains(CyEGapRole.CENTRAL) && (CentralConfigList.Count == 0))
            {
                RestoreGapRoleConfig(CyEGapRole.CENTRAL);
            }
            if (GapRoles.Contains(CyEGapRole.OBSERVER) && (ObserverConfigList.Count == 0))
            {
                RestoreGapRoleConfig(CyEGapRole.OBSERVER);
            }
            if (!GapRoles.Contains(CyEGapRole.PERIPHERAL))
            {
                PeripheralConfigList.Clear();
            }
            if (!GapRoles.Contains(CyEGapRole.BROADCASTER))
            {
                BroadcasterConfigList.Clear();
            }
            if (!GapRoles.Contains(CyEGapRole.CENTRAL))
            {
                CentralConfigList.Clear();
            }
            if (!GapRoles.Contains(CyEGapRole.OBSERVER))
            {
                ObserverConfigList.Clear();
            }
        }

        /// <summary>
        /// The new configuration gets the list's current count as its index, so its name suffix
        /// matches its position. It is added to both the list and the cache and returned as Object
        /// for the caller to cast. PERIPHERAL_AND_CENTRAL adds nothing and returns null.
        /// </summary>
        public Object AddNewGapRoleConfig(CyEGapRole gapRole)
        {
            Object retVal = null;

            switch (gapRole)
            {
                case CyEGapRole.PERIPHERAL:
                    CyPeripheralConfiguration peripheralConfig = new CyPeripheralConfiguration(CyEGapRole.PERIPHERAL, PeripheralConfigList.Count);
                    PeripheralConfigList.Add(peripheralConfig);
                    m_cachedPeripheralConfigList.Add(peripheralConfig);
                    retVal = peripheralConfig;
                    break;
                case CyEGapRole.CENTRAL:
                    CyCentralConfiguration centralConfig = new CyCentralConfiguration(CyEGapRole.CENTRAL, CentralConfigList.Count);
                    CentralConfigList.Add(centralConfig);
                    m_cachedCentralConfigList.Add(centralConfig);
                    retVal = centralConfig;
                    break;
                case CyEGapRole.BROADCASTER:
                    CyPeripheralConfiguration broadcasterConfig = new CyPeripheralConfiguration(CyEGapRole.BROADCASTER, BroadcasterConfigList.Count);
                    BroadcasterConfigList.Add(broadcasterConfig);
                    m_cachedBroadcasterConfigList.Add(broadcasterConfig);
                    retVal = broadcasterConfig;
                    break;
                case CyEGapRole.OBSERVER:
                    CyCentralConfiguration observerConfig = new CyCentralConfiguration(CyEGapRole.OBSERVER, ObserverConfigList.Count);
                    ObserverConfigList.Add(observerConfig);
                    m_cachedObserverConfigList.Add(observerConfig);
                    retVal = observerConfig;
                    break;
                case CyEGapRole.PERIPHERAL_AND_CENTRAL:
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Handles the peripheral and broadcaster lists, which both hold CyPeripheralConfiguration.
        /// It removes the configuration from the list and the cache, then renames the rest by
        /// position: names ending 0, 1, 2 become 0, 1 after deleting 1. A configuration with any
        /// other GapRole is ignored. Removing one that is absent does not throw, and the
        /// renumbering still runs.
        /// </summary>
        public void DeleteGapRoleConfig(CyPeripheralConfiguration peripheralConfig)
        {
            switch (peripheralConfig.GapRole)
            {
                case CyEGapRole.PERIPHERAL:
                    PeripheralConfigList.Remove(peripheralConfig);
                    m_cachedPeripheralConfigList.Remove(peripheralConfig);
                    for (int i = 0; i < PeripheralConfigList.Count; i++)
                    {
                        PeripheralConfigList[i].UpdateIndexInName(i);
                    }
                    break;
                case CyEGapRole.BROADCASTER:
                    BroadcasterConfigList.Remove(peripheralConfig);
                    m_cachedBroadcasterConfigList.Remove(peripheralConfig);
                    for (int i = 0; i < BroadcasterConfigList.Count; i++)
                    {
                        BroadcasterConfigList[i].UpdateIndexInName(i);
                    }
                    break;
            }
        }

        /// <summary>
        /// Central and observer counterpart of the overload above: the same removal from list and
        /// cache, and the same renumbering to positions 0..n-1.
        /// </summary>
        public void DeleteGapRoleConfig(CyCentralConfiguration centralConfig)
        {
            switch (centralConfig.GapRole)
            {
                case CyEGapRole.CENTRAL:
                    CentralConfigList.Remove(centralConfig);
                    m_cachedCentralConfigList.Remove(centralConfig);
                    for (int i = 0; i < CentralConfigList.Count; i++)
                    {
                        CentralConfigList[i].UpdateIndexInName(i);
                    }
                    break;
                case CyEGapRole.OBSERVER:
                    ObserverConfigList.Remove(centralConfig);
                    m_cachedObserverConfigList.Remove(centralConfig);
                    for (int i = 0; i < ObserverConfigList.Count; i++)
                    {
                        ObserverConfigList[i].UpdateIndexInName(i);
                    }
                    break;
            }
        }

        /// <summary>
        /// Called only when the role's list is empty, so adding the whole cache cannot create
        /// duplicates. With an empty cache it creates one new configuration, and
        /// AddNewGapRoleConfig also adds that to the cache. Cached configurations keep the names
        /// they last had.
        /// </summary>
        private void RestoreGapRoleConfig(CyEGapRole gapRole)
        {
            switch (gapRole)
            {
                case CyEGapRole.PERIPHERAL:
                    if (m_cachedPeripheralConfigList.Count == 0)
                    {
                        AddNewGapRoleConfig(CyEGapRole.PERIPHERAL);
                    }
                    else
                    {
                        PeripheralConfigList.AddRange(m_cachedPeripheralConfigList);
                    }
                    break;
                case CyEGapRole.CENTRAL:
                    if (m_cachedCentralConfigList.Count == 0)
                    {
                        AddNewGapRoleConfig(CyEGapRole.CENTRAL);
                    }
                    else
                    {
                        CentralConfigList.AddRange(m_cachedCentralConfigList);
                    }
                    break;
                case CyEGapRole.BROADCASTER:
                    if (m_cachedBroadcasterConfigList.Count == 0)
                    {
                        AddNewGapRoleConfig(CyEGapRole.BROADCASTER);
                    }
                    else
                    {
                        BroadcasterConfigList.AddRange(m_cachedBroadcasterConfigList);
                    }
                    break;
                case CyEGapRole.OBSERVER:
                    if (m_cachedObserverConfigList.Count == 0)
                    {
                        AddNewGapRoleConfig(CyEGapRole.OBSERVER);
                    }
                    else
                    {
                        ObserverConfigList.AddRange(m_cachedObserverConfigList);
                    }
                    break;
                case CyEGapRole.PERIPHERAL_AND_CENTRAL:
                    break;
            }
        }

        /// <summary>
        /// Additional configurations go to a separate list; the global SecurityConfig is never
        /// replaced or affected here.
        /// </summary>
        public CySecurityConfiguration AddNewSecurityConfig()
        {
            CySecurityConfiguration securityConfig = new CySecurityConfiguration();
            AdditionalSecurityConfigList.Add(securityConfig);
            return securityConfig;
        }

        public void DeleteSecurityConfig(CySecurityConfiguration securityConfig)
        {
            AdditionalSecurityConfigList.Remove(securityConfig);
        }

        public static string GetSecurityConfigDisplayName(int index)
        {
            // Produces the resource label, a space and the index exactly as given, with no offset
            // applied.
            return string.Format("{0} {1}", ResourceGen.TreeNodeLabelSecurityConfig, index);
        }
    }

    /// <summary>
    /// Shared base for role configurations: a display name of the form "&lt;role label&gt;
    /// &lt;index&gt;" plus the role it belongs to. The parameterless constructor leaves both unset.
    /// </summary>
    public class CyGapRoleConfigBase
    {
        public string Name
        {
            get;
            set;
        }

        public CyEGapRole GapRole
        {
            get;
            set;
        }

        public CyGapRoleConfigBase()
        {
        }

        public CyGapRoleConfigBase(CyEGapRole gapRole)
            : this()
        {
            // GapRole must be set before GetName, which reads it to pick the label.
            GapRole = gapRole;
            Name = GetName(0);
        }

        public CyGapRoleConfigBase(CyEGapRole gapRole, int index)
            : this(gapRole)
        {
            // Replaces the index-0 name set by the chained constructor with the real index.
            Name = GetName(index);
        }

        private string GetName(int index)
        {
            return string.Format("{0} {1}", GetGapRoleNodeText(GapRole), index);
        }

        /// <summary>
        /// Uses the current GapRole, so renumbering after a delete keeps each configuration's role
        /// label.
        /// </summary>
        public void UpdateIndexInName(int index)
        {
            Name = GetName(index);
        }
        
        /// <summary>
        /// PERIPHERAL_AND_CENTRAL, and any value not listed, yields an empty label, so the name
        /// comes out as a space followed by the index.
        /// </summary>
        private string GetGapRoleNodeText(CyEGapRole gapRole)
        {
            string nodeText = "";
            switch (gapRole)
            {
                case CyEGapRole.PERIPHERAL:
                    nodeText = ResourceGen.TreeNodeLabelPeripheralRole;
                    break;
                case CyEGapRole.CENTRAL:
                    nodeText = ResourceGen.TreeNodeLabelCentralRole;
                    break;
                case CyEGapRole.BROADCASTER:
                    nodeText = ResourceGen.TreeNodeLabelBroadcasterRole;
                    break;
                case CyEGapRole.OBSERVER:
                    nodeText = ResourceGen.TreeNodeLabelObserverRole;
                    break;
                case CyEGapRole.PERIPHERAL_AND_CENTRAL:
                    break;
            }
            return nodeText;
        }
    }

    /// <summary>
    /// Used for both the PERIPHERAL and BROADCASTER roles; GapRole tells which.
    /// </summary>
    [System.Serializable]
    public class CyPeripheralConfiguration : CyGapRoleConfigBase
    {
        public CyAdvertisementConfiguration AdvertisementConfig
        {
            get;
            set;
        }

        public CyAdvertisementPacket AdvertisementPacket
        {
            get;
            set;
        }

        public CyAdvertisementPacket ScanResponsePacket
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves all three packet and advertisement properties null.
        /// </summary>
        private CyPeripheralConfiguration()
        {
        }

        public CyPeripheralConfiguration(CyEGapRole gapRole, int index)
            : base(gapRole, index)
        {
            // The role is passed on, so a broadcaster starts non-discoverable and scannable, while
            // a peripheral keeps the limited, connectable undirected defaults.
            AdvertisementConfig = new CyAdvertisementConfiguration(gapRole);
            AdvertisementPacket = new CyAdvertisementPacket(CyEAdvertisementPacketType.ADVERTISEMENT);
            ScanResponsePacket = new CyAdvertisementPacket(CyEAdvertisementPacketType.SCAN_RESPONSE);

            // Runs last, after the advertisement config and both packets are assigned, so the
            // editor helper receives a fully built configuration.
            CyAdvPacketEditor.UpdatePacketADType(CyEADType.FLAGS, this.AdvertisementPacket, null, this);
        }
    }

    /// <summary>
    /// Used for both the CENTRAL and OBSERVER roles; GapRole tells which.
    /// </summary>
    [System.Serializable]
    public class CyCentralConfiguration : CyGapRoleConfigBase
    {
        public CyScanConfiguration ScanConfig
        {
            get;
            set;
        }

        private CyCentralConfiguration()
        {
        }

        public CyCentralConfiguration(CyEGapRole gapRole, int index)
            : base(gapRole, index)
        {
            ScanConfig = new CyScanConfiguration(gapRole);
        }
    }

    /// <summary>
    /// A packet is an ordered list of AD structures serialized as length, type and data bytes.
    /// Nothing here checks the total against MAX_PACKET_LENGTH.
    /// </summary>
    [System.Serializable]
    public class CyAdvertisementPacket
    {
        public const int MAX_PACKET_LENGTH = 31;
        public const byte BR_EDR_NOT_SUPPORTED = 0x04;
        /// <summary>
        /// Selects the low two bits of a flags byte.
        /// </summary>
        public const byte DISCOVERABLE_MODE_MASK = 0x03;

        /// <summary>
        /// Initialized at the field, so even the private parameterless constructor leaves Items as
        /// an empty list rather than null; the three IncludedServices lists stay null on that path.
        /// </summary>
        private List<CyADStructure> m_items = new List<CyADStructure>();

        public CyEAdvertisementPacketType PacketType
        {
            get;
            set;
        }

        public List<CyADStructure> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        public List<int> IncludedServicesServiceUuid
        {
            get;
            set;
        }

        public List<int> IncludedServicesServiceSolicitation
        {
            get;
            set;
        }

        public List<int> IncludedServicesServiceData
        {
            get;
            set;
        }
        
        private CyAdvertisementPacket()
        {
        }

        /// <summary>
        /// The flags structure is added before the IncludedServices lists are created, and only for
        /// ADVERTISEMENT packets.
        /// </summary>
        public CyAdvertisementPacket(CyEAdvertisementPacketType packetType)
        {
            PacketType = packetType;
            if (PacketType == CyEAdvertisementPacketType.ADVERTISEMENT)
            {
                CreateDefaultFlagAdStructure();
            }

            IncludedServicesServiceUuid = new List<int>();
            IncludedServicesServiceSolicitation = new List<int>();
            IncludedServicesServiceData = new List<int>();
        }

        /// <summary>
        /// Each item contributes ADLength, then ADType, then its data. Example: the default flags
        /// item with data {0x04} adds three bytes: 0x02 (type byte plus one data byte), the FLAGS
        /// type value and 0x04.
        /// </summary>
        public List<byte> GetPacketAsByteList()
        {
            List<byte> buffer = new List<byte>();
            for (int i = 0; i < Items.Count; i++)
            {
                buffer.Add(Items[i].ADLength);
                buffer.Add(Items[i].ADType);
                buffer.AddRange(Items[i].ADData);
            }
            return buffer;
        }

        private void CreateDefaultFlagAdStructure()
        {
            CyADStructure item = new CyADStructure();
            item.ADType = (byte)CyEADType.FLAGS;

            // BR/EDR-Not-Supported is enabled by default
            item.ADData.Add(BR_EDR_NOT_SUPPORTED);
            Items.Add(item);
        }
    }

    [System.Serializable]
    public class CyADStructure
    {
        private byte m_adType;
        private List<byte> m_adData = new List<byte>();

        public byte ADType
        {
            get { return m_adType; }
            set { m_adType = value; }
        }

        /// <summary>
        /// Hidden from XML; the bytes travel through XmlData as hex text. The getter returns the
        /// live list, so callers edit the structure in place.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<byte> ADData
        {
            get { return m_adData; }
        }

        /// <summary>
        /// Setting this replaces the backing list with a newly converted one, so a list reference
        /// taken earlier from ADData no longer belongs to this structure.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ADData")]
        public string XmlData
        {
            get { return CyUtils.ConvertByteListToDirectHexStr(ADData); }
            set { m_adData = CyUtils.ConvertDirectHexStrToByteList(value); }
        }

        /// <summary>
        /// Counts the type byte plus the data bytes, so 3 data bytes give 4, and a null or empty
        /// data list gives 1. The length byte itself is not counted.
        /// </summary>
        public byte ADLength
        {
            get
            {
                byte length = 1;
                if (m_adData != null)
                {
                    length += (byte)m_adData.Count;
                }
                return length;
            }
        }

        public CyADStructure()
        {
        }
    }

    /// <summary>
    /// Advertising timing and mode settings for a peripheral or broadcaster configuration. The API
    /// properties turn the interval values into integer form through
    /// CyScanConfiguration.GetApiTime.
    /// </summary>
    [System.Serializable]
    public class CyAdvertisementConfiguration
    {
        private CyEScanOperationMode m_advScanMode;
        private CyInterval m_advFastScanInterval;
        private CyInterval m_advReducedScanInterval;
        private CyEDiscoveryMode m_advDiscoveryMode;
        private CyEAdvertisingType m_advType;
        private CyEAdvFilterPolicy m_advFilterPolicy;
        /// <summary>
        /// Backs AdvChannelMap despite its field name.
        /// </summary>
        private CyEAdvChannelMap m_advChannelType;
        private UInt16 m_advFastTimeout;
        private UInt16 m_advReducedTimeout;
        private bool m_enableReducedAdvertising;

        public CyEScanOperationMode AdvScanMode
        {
            get { return m_advScanMode; }
            set { m_advScanMode = value; }
        }

        public CyInterval AdvFastScanInterval
        {
            get { return m_advFastScanInterval; }
            set { m_advFastScanInterval = value; }
        }

        public CyInterval AdvReducedScanInterval
        {
            get { return m_advReducedScanInterval; }
            set { m_advReducedScanInterval = value; }
        }

        public CyEDiscoveryMode AdvDiscoveryMode
        {
            get { return m_advDiscoveryMode; }
            set { m_advDiscoveryMode = value; }
        }

        public CyEAdvertisingType AdvType
        {
            get { return m_advType; }
            set { m_advType = value; }
        }

        public CyEAdvFilterPolicy AdvFilterPolicy
        {
            get { return m_advFilterPolicy; }
            set { m_advFilterPolicy = value; }
        }

        public CyEAdvChannelMap AdvChannelMap
        {
            get { return m_advChannelType; }
            set { m_advChannelType = value; }
        }

        public UInt16 AdvFastTimeout
        {
            get { return m_advFastTimeout; }
            set { m_advFastTimeout = value; }
        }

        public UInt16 AdvReducedTimeout
        {
            get { return m_advReducedTimeout; }
            set { m_advReducedTimeout = value; }
        }

        /// <summary>
        /// Derived value, so it is excluded from XML. It is the midpoint of the fast interval: 20.0
        /// and 30.0 give 25.0.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double AdvInterval
        {
            get { return (AdvFastScanInterval.Minimum + AdvFastScanInterval.Maximum) / 2.0; }
        }

        /// <summary>
        /// XmlSerializer omits this element when the value is true. A document without it keeps the
        /// true set by InitAdvertisementParameters during construction.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool EnableReducedAdvertising
        {
            get { return m_enableReducedAdvertising; }
            set { m_enableReducedAdvertising = value; }
        }

        /// <summary>
        /// All three API properties use the same 0.625 factor with CyScanConfiguration.GetApiTime:
        /// the two interval forms return a CyIntervalInt, and AdvIntervalApi uses the midpoint and
        /// returns a UInt16.
        /// </summary>
        public CyIntervalInt AdvFastScanIntervalApi
        {
            get { return CyScanConfiguration.GetApiTime(AdvFastScanInterval, 0.625); }
        }

        public CyIntervalInt AdvReducedScanIntervalApi
        {
            get { return CyScanConfiguration.GetApiTime(AdvReducedScanInterval, 0.625); }
        }
        
        public UInt16 AdvIntervalApi
        {
            get { return CyScanConfiguration.GetApiTime(AdvInterval, 0.625); }
        }
        
        public CyAdvertisementConfiguration()
        {
            InitAdvertisementParameters();
        }

        /// <summary>
        /// this() first sets the general defaults; the role-aware call then resets them and applies
        /// any role-specific changes.
        /// </summary>
        public CyAdvertisementConfiguration(CyEGapRole gapRole)
            : this()
        {
            InitAdvertisementParameters(gapRole);
        }

        /// <summary>
        /// Resets every field except m_advScanMode, which keeps its current value (the enum default
        /// on a new object). New interval objects replace the old ones, so references taken from
        /// AdvFastScanInterval or AdvReducedScanInterval earlier are no longer used.
        /// </summary>
        public void InitAdvertisementParameters()
        {
            m_advFastScanInterval = new CyInterval();
            m_advReducedScanInterval = new CyInterval();

            m_advFastTimeout = 30;
            m_advReducedTimeout = 150;
            m_advFastScanInterval.Minimum = 20.0;
            m_advFastScanInterval.Maximum = 30.0;
            m_advReducedScanInterval.Minimum = 1000.0;
            m_advReducedScanInterval.Maximum = 10240.0;
            m_enableReducedAdvertising = true;

            m_advChannelType = CyEAdvChannelMap.ALL;

            m_advDiscoveryMode = CyEDiscoveryMode.LIMITED;
            m_advType = CyEAdvertisingType.CONNECTABLE_UNDIRECTED;
            m_advFilterPolicy = CyEAdvFilterPolicy.SCAN_REQUEST_ANY_CONNECT_REQUEST_ANY;
        }

        /// <summary>
        /// Only BROADCASTER changes the general defaults, switching to non-discoverable, scannable
        /// advertising; every other role keeps limited discovery with connectable undirected
        /// advertising.
        /// </summary>
        public void InitAdvertisementParameters(CyEGapRole gapRole)
        {
            InitAdvertisementParameters();
            if (gapRole == CyEGapRole.BROADCASTER)
            {
                m_advDiscoveryMode = CyEDiscoveryMode.NON_DISCOVERABLE;
                m_advType = CyEAdvertisingType.SCANNABLE;
            }
        }
    }
}
