using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.IO.Compression;
using System.Linq;
using BLE_PDL_v2_10.Controls;
using BLE_PDL_v2_10;
using System.Drawing;

namespace BLE_PDL_v2_10.Profiles
{

    #region CyProfileData
    public static class CyProfileData
    {
        #region Constants

        public static readonly char[] BYTE_ARRAY_SEPARATORS = new char[] { ' ', ':', ',' };

        #region Well-known profiles, services and characteristics

        /// <summary>
        /// Base UUID without separators, 32 hex characters. 16-bit UUIDs go at character index 4,
        /// and 32-bit UUIDs go at index 0.
        /// </summary>
        public const string BLUETOOTH_BASE_UUID = "0000000000001000800000805F9B34FB";
        public const string UUID_SEPARATOR = "-";

        public const string CUSTOM_PROFILE_ID = "org.bluetooth.profile.custom";
        public const string CUSTOM_SERVICE_ID = "org.bluetooth.service.custom";
        public const string CUSTOM_CHARACTERISTIC_ID = "org.bluetooth.characteristic.custom";
        public const string CUSTOM_DESCRIPTOR_ID = "org.bluetooth.descriptor.custom";






        //Services
        public const string GATT_SERVICE_ID = "org.bluetooth.service.generic_attribute"; //0x1801
        public const string GAP_SERVICE_ID = "org.bluetooth.service.generic_access";     //0x1800
        public const string HID_SERVICE_ID = "org.bluetooth.service.human_interface_device";//0x1812
        public const string BAS_SERVICE_ID = "org.bluetooth.service.battery_service"; //0x180F
 //0x1810
 //0x1803
 //0x1809
 //0x180D
 //0x1808
  //0x1805
 //0x1804
 //0x180A
 //0x1813
 //0x1802
 //0x1811
 //0x1814
 //0x1818
 //0x1816
 //0x1819
 //0x1807
 //0x180E
 //0x1806
 //0x181C
 //0x181F
 //0x181A
 
 //0x181E
 //0x181B
 //0x181D
 //0x1820
 //0x1825

        //Characteristics
        public const string DEVICE_NAME_CHAR_ID = "org.bluetooth.characteristic.gap.device_name";                           //0x2A00
        public const string APPEARANCE_CHAR_ID = "org.bluetooth.characteristic.gap.appearance";                           //0x2A01
        public const string DEVICE_NAME_CHARACTERISTIC_DISPLAYNAME = "Device Name";
        public const string APPEARANCE_CHARACTERISTIC_DISPLAYNAME = "Appearance";
 //0x2A04
  //0x2AA6
        public const string HID_REPORTMAP_CHAR_ID = "org.bluetooth.characteristic.report_map"; //0x2A4B
 //0x2A4D
 //0x2A22
 //0x2A32   
 //0x2A33  
 //0x2A4E
 //0x2A4A 
 //0x2A4C 
        public const string HEART_RATE_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.heart_rate_measurement"; //0x2A37
        public const string BLOOD_PRESSURE_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.blood_pressure_measurement"; //0x2A35
        public const string INTERMEDIATE_CUFF_PRESSURE_CHAR_ID = "org.bluetooth.characteristic.intermediate_cuff_pressure"; //0x2A36
        public const string TEMPERATURE_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.temperature_measurement"; //0x2A1C
        public const string INTERMEDIATE_TEMPERATURE_CHAR_ID = "org.bluetooth.characteristic.intermediate_temperature"; //0x2A1E
        public const string GLUCOSE_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.glucose_measurement"; //0x2A18
        public const string GLUCOSE_MEASUREMENT_CONTEXT_CHAR_ID = "org.bluetooth.characteristic.glucose_measurement_context"; //0x2A34
        public const string CGM_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.cgm_measurement"; //0x2AA7
        public const string CGM_FEATURE_CHAR_ID = "org.bluetooth.characteristic.cgm_feature"; //0x2AA8
        public const string CGM_STATUS_CHAR_ID = "org.bluetooth.characteristic.cgm_status"; //0x2AA9
        public const string CGM_SESSION_START_TIME_CHAR_ID = "org.bluetooth.characteristic.cgm_session_start_time"; //0x2AAA
 //0x2AAB
 //CRC - index 9
 //CRC - index 2
 //CRC - index 8
 //CRC - index 1
 //CRC - index 3
        public const string RSC_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.rsc_measurement";
        public const string CYCLING_POWER_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.cycling_power_measurement"; //0x2A63
        public const string CYCLING_POWER_VECTOR_CHAR_ID = "org.bluetooth.characteristic.cycling_power_vector"; //0x2A64
 //0x2A65
        public const string CSC_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.csc_measurement"; //0x2A5B
        public const string LOCATION_SPEED_CHAR_ID = "org.bluetooth.characteristic.location_and_speed"; //0x2A67
        public const string POSITION_QUALITY_CHAR_ID = "org.bluetooth.characteristic.position_quality"; //0x2A69
        public const string NAVIGATION_CHAR_ID = "org.bluetooth.characteristic.navigation"; //0x2A68
 //0x2AA4
                         //0x2A2B
 //0x2A0F
        public const string ANCS_CONTROL_POINT_CHAR_ID = "org.bluetooth.characteristic.ancs.control_point";
        public const string PRU_ALERT_CHAR_ID = "org.bluetooth.characteristic.pru_alert";
        public const string PLX_SPOT_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.plx_spot_check_measurement";
        public const string PLX_CONT_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.plx_continuous_measurement";

 //0x2902
 //0x2903
 //0x2901
 //0x2900
 //0x2906
 //0x2904
        public const string AIOS_TIME_TRIGGER_DESC_ID = "org.bluetooth.descriptor.time_trigger_setting";
        public const string AIOS_VALUE_TRIGGER_DESC_ID = "org.bluetooth.descriptor.value_trigger_setting";

        /// <summary>
        /// Profiles, services, characteristics and descriptors IDs
        /// </summary>
        public static string[] BLE_IDS =
        {
            "org.bluetooth.profile.custom",
            "org.bluetooth.service.generic_access",
            "org.bluetooth.service.generic_attribute",
            "org.bluetooth.service.custom",
            "org.bluetooth.service.battery_service",
            "org.bluetooth.service.human_interface_device",
            "org.bluetooth.characteristic.gap.device_name",
            "org.bluetooth.characteristic.gap.appearance",
            "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters",
            "org.bluetooth.characteristic.gatt.service_changed",
            "org.bluetooth.characteristic.custom",
            "org.bluetooth.descriptor.gatt.client_characteristic_configuration",
            "org.bluetooth.descriptor.custom",
        };

        /// <summary>
        /// Profiles, services, characteristics and descriptors that are enabled by default.
        /// </summary>
        public static List<string> SUPPORTED_BLE_IDS = new List<string>()
        {
            "org.bluetooth.profile.custom",
            "org.bluetooth.service.generic_access",
            "org.bluetooth.service.generic_attribute",
            "org.bluetooth.service.custom",
            "org.bluetooth.characteristic.gap.device_name",
            "org.bluetooth.characteristic.gap.appearance",
            "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters",
            "org.bluetooth.characteristic.gatt.service_changed",
            "org.bluetooth.characteristic.custom",
            "org.bluetooth.descriptor.gatt.client_characteristic_configuration",
            "org.bluetooth.descriptor.custom",
        };

        /// <summary>
        /// Service shortcuts
        /// </summary>
        public static readonly Dictionary<string, string> SERVICE_SHORTCUT = new Dictionary<string, string>()
        {
            { "org.bluetooth.service.alert_notification", "ANS" },
            { "org.bluetooth.service.apple_notification_center", "ANCS" },
            { "org.bluetooth.service.automation_io", "AIOS" },
            { "org.bluetooth.service.battery_service", "BAS" },
            { "org.bluetooth.service.blood_pressure", "BLS" },
            { "org.bluetooth.service.body_composition", "BCS" },
            { "org.bluetooth.service.bond_management", "BMS" },
            { "org.bluetooth.service.bootloader", "BTS" },
            { "org.bluetooth.service.continuous_glucose_monitoring", "CGMS" },
            { "org.bluetooth.service.current_time", "CTS" },
            { "org.bluetooth.service.cycling_power", "CPS" },
            { "org.bluetooth.service.cycling_speed_and_cadence", "CSCS" },
            { "org.bluetooth.service.device_information", "DIS" },
            { "org.bluetooth.service.environmental_sensing", "ESS" },
            { "org.bluetooth.service.generic_access", "GAP" },
            { "org.bluetooth.service.generic_attribute", "GATT" },
            { "org.bluetooth.service.glucose", "GLS" },
            { "org.bluetooth.service.health_thermometer", "HTS" },
            { "org.bluetooth.service.heart_rate", "HRS" },
            { "org.bluetooth.service.http_proxy", "HPS" },
            { "org.bluetooth.service.human_interface_device", "HIDS" },
            { "org.bluetooth.service.immediate_alert", "IAS" },
            { "org.bluetooth.service.indoor_positioning", "IPS" },
            { "org.bluetooth.service.internet_protocol_support", "IPSS" },
            { "org.bluetooth.service.link_loss", "LLS" },
            { "org.bluetooth.service.location_and_navigation", "LNS" },
            { "org.bluetooth.service.next_dst_change", "NDCS" },
            { "org.bluetooth.service.object_transfer", "OTS" },
            { "org.bluetooth.service.phone_alert_status", "PASS" },
            { "org.bluetooth.service.pulse_oximeter", "PLXS" },
            { "org.bluetooth.service.reference_time_update", "RTUS" },
            { "org.bluetooth.service.running_speed_and_cadence", "RSCS" },
            { "org.bluetooth.service.scan_parameters", "SCPS" },
            { "org.bluetooth.service.sm.provisioning", "PVS" },
            { "org.bluetooth.service.sm.proxy", "PXS" },
            { "org.bluetooth.service.tx_power", "TPS" },
            { "org.bluetooth.service.user_data", "UDS" },
            { "org.bluetooth.service.weight_scale", "WSS" },
            { "org.bluetooth.service.wireless_power_transfer", "WPTS" },
            { "org.bluetooth.service.custom", "CUSTOM" },
        };

        #endregion Well-known profiles, services and characteristics

        //UUIDs
        public const ushort UUID_PRIMARY_SERVICE = 0x2800;
        public const ushort UUID_SECONDARY_SERVICE = 0x2801;


        public const int UUID_16BIT_STRING_LENGTH = 4;
        public const int UUID_32BIT_STRING_LENGTH = 8;
        public const int UUID_128BIT_STRING_LENGTH = 32;
        /// <summary>
        /// Character offset in BLUETOOTH_BASE_UUID where a 16-bit UUID is placed, that is, after 4
        /// leading characters.
        /// </summary>
        public const int UUID_16BIT_START_INDEX = 4;
        public const int UUID_32BIT_START_INDEX = 0;
        /// <summary>
        /// BLE_IDS lists the 25 profile IDs, including the custom profile, before the services.
        /// Adding or removing a profile ID moves this index and shifts every shortcut lookup.
        /// </summary>


        /// <summary>
        /// Allowed TX power levels in dBm, in ascending order.
        /// </summary>
        public static sbyte[] TX_POWER_LEVEL_VALUES = new sbyte[] { -18, -12, -6, -3, -2, -1, 0, 3 };

        // GAP constants







 // timeout limits

 // timeout limits













        

        #region AD Type Constants

/// <summary>
/// AD Type Flags
/// </summary>
public const byte AD_FLAGS = 0x01;

/// <summary>
/// AD Type 16-bit service UUIDs (more available)
/// </summary>
public const byte AD_SERVICE_UUID_INCOMPLETE_16 = 0x02;

/// <summary>
/// AD Type 16-bit service UUIDs
/// </summary>
public const byte AD_SERVICE_UUID_COMPLETE_16 = 0x03;

/// <summary>
/// AD Type 32-bit service UUIDs (more available)
/// </summary>
public const byte AD_SERVICE_UUID_INCOMPLETE_32 = 0x04;

/// <summary>
/// AD Type 32-bit service UUIDs
/// </summary>
public const byte AD_SERVICE_UUID_COMPLETE_32 = 0x05;

/// <summary>
/// AD Type 128-bit service UUIDs (more available)
/// </summary>
public const byte AD_SERVICE_UUID_INCOMPLETE_128 = 0x06;

/// <summary>
/// AD Type 128-bit service UUIDs
/// </summary>
public const byte AD_SERVICE_UUID_COMPLETE_128 = 0x07;

/// <summary>
/// AD Type Short local name
/// </summary>
public const byte AD_SHORT_LOCAL_NAME = 0x08;

/// <summary>
/// AD Type Complete local name
/// </summary>
public const byte AD_COMPLETE_LOCAL_NAME = 0x09;

/// <summary>
/// AD Type Tx Power Level
/// </summary>
public const byte AD_TX_POWER_LEVEL = 0x0A;

/// <summary>
/// AD Type SM TK value
/// </summary>
public const byte AD_SECURITY_MANAGER_TK_VALUE = 0x10;

/// <summary>
/// AD Type Slave Connection Interval Range
/// </summary>
public const byte AD_SLAVE_CONN_INTERVAL_RANGE = 0x12;

/// <summary>
/// AD Type 16-bit service UUIDs
/// </summary>
public const byte AD_SERVICE_SOLICITATION_16 = 0x14;

/// <summary>
/// AD Type 32-bit service UUIDs
/// </summary>
public const byte AD_SERVICE_SOLICITATION_32 = 0x1F;

/// <summary>
/// AD Type 128-bit service UUIDs
/// </summary>
public const byte AD_SERVICE_SOLICITATION_128 = 0x15;

/// <summary>
/// AD Type Service Data 16-bit UUID
/// </summary>
public const byte AD_SERVICE_DATA_16 = 0x16;

/// <summary>
/// AD Type Service Data 32-bit UUID
/// </summary>
public const byte AD_SERVICE_DATA_32 = 0x20;

/// <summary>
/// AD Type Service Data 128-bit UUID
/// </summary>
public const byte AD_SERVICE_DATA_128 = 0x21;

/// <summary>
/// AD Type Public Target Address
/// </summary>
public const byte AD_PUBLIC_TARGET_ADDRESS = 0x17;

/// <summary>
/// AD Type Random Target Address
/// </summary>
public const byte AD_RANDOM_TARGET_ADDRESS = 0x18;

/// <summary>
/// AD Type Appearance
/// </summary>
public const byte AD_APPEARANCE = 0x19;

/// <summary>
/// AD Type Advertising Interval
/// </summary>
public const byte AD_ADVERTISING_INTERVAL = 0x1A;

/// <summary>
/// AD Type LE Bluetooth Device Address
/// </summary>
public const byte AD_BLUETOOTH_DEVICE_ADDRESS = 0x1B;

/// <summary>
/// AD Type LE Role
/// </summary>
public const byte AD_ROLE = 0x1C;

/// <summary>
/// AD Type URI
/// </summary>
public const byte AD_URI = 0x24;

/// <summary>
/// AD Type Manufacturer Specific Data
/// </summary>
public const byte AD_MANUFACTURER_DATA = 0xFF;

public const byte AD_SM_PACKET = 0xF0;

public const byte AD_SM_BEACON = 0xF1;

public const byte AD_SM_PROVISIONING = 0xF2;

/// <summary>
/// AD Type Indoor Positioning
/// </summary>
public const byte AD_INDOOR_POSITIONING = 0x25;

#endregion // AD Type Constants

private static bool? m_enableAllProfiles = null;

        /// <summary>
        /// Internal flag to override default profile selection mechanism. If true, all profiles are enabled.
        /// This is to be used for development purpose only.
        /// </summary>
        private static bool EnableAllProfiles
        {
            get {
                // The environment variable is read only once per process. Any non-empty value
                // turns the override on, and later changes to the variable are ignored.
                if (!m_enableAllProfiles.HasValue)
                {
                    string var = Environment.GetEnvironmentVariable("BELMERIX_ENABLE_ALL_PROFILES");
                    m_enableAllProfiles = (!string.IsNullOrEmpty(var));
                }
                return m_enableAllProfiles.Value;
            }
        }

        #endregion Constants

        #region BLE objects

        /// <summary>
        /// Dictionary of predefined BLE objects (lazy load on demand):
        ///     key - object ID;
        ///     value - BLE object
        /// </summary>
        private static volatile Dictionary<string, ICyBaseBleObject> m_bleObjects = null;

        /// <summary>
        /// Dictionary of predefined BLE objects (lazy load on demand):
        ///     key - object ID;
        ///     value - BLE object
        /// </summary>
        public static Dictionary<string, ICyBaseBleObject> BleObjects 
        { 
            get
            {
                // Double-checked lazy loading: the unlocked check avoids locking once the
                // dictionary exists. The field is volatile so other threads see only a fully built
                // dictionary.
                if (m_bleObjects == null)
                {
                    lock (m_syncObj)
                    {
                        if (m_bleObjects == null)
                        {
                            // The dictionary is filled in a local variable and published only at
                            // the end. Other threads therefore never see it half built.
                            Dictionary<string, ICyBaseBleObject> bleObjectsTmp = new Dictionary<string, ICyBaseBleObject>();

                            for (int i = 0; i < BLE_IDS.Length; ++i)
                            {
                                // Every ID in BLE_IDS is deserialized the first time the property
                                // is read. This is why the first access is the expensive one.
                                ICyBaseBleObject obj = LoadBleObject(BLE_IDS[i]);

                                // Duplicate IDs in BLE_IDS are skipped, so the first loaded object
                                // for an ID is the one kept.
                                if (!bleObjectsTmp.ContainsKey(BLE_IDS[i]))
                                {
                                    bleObjectsTmp.Add(BLE_IDS[i], obj);
                                }
                            }

                            m_bleObjects = bleObjectsTmp;
                        }
                    }
                }

                return m_bleObjects;
            }
        }

        public static CyEBleOblectType GetBleObjectType(string id)
        {
            // Null or empty IDs are classed as profiles rather than throwing.
            if (string.IsNullOrEmpty(id))
            {
                return CyEBleOblectType.PROFILE;
            }

            CyEBleOblectType type = CyEBleOblectType.PROFILE;

            // Each prefix is compared in the order the enum is declared, and the first match wins.
            // An ID with no known prefix stays PROFILE.
            foreach (CyEBleOblectType t in Enum.GetValues(typeof(CyEBleOblectType)))
            {
                string prefix = GetBleObjectPrefix(t);

                if (id.StartsWith(prefix))
                {
                    type = t;
                    break;
                }
            }

            return type;
        }

        private static string GetBleObjectPrefix(CyEBleOblectType bleObjectType)
        {
            string prefix = "org.bluetooth.";

            switch (bleObjectType)
            {
                case CyEBleOblectType.PROFILE:
                    prefix += "profile";
                    break;
                case CyEBleOblectType.SERVICE:
                    prefix += "service";
                    break;
                case CyEBleOblectType.CHARACTERISTIC:
                    prefix += "characteristic";
                    break;
                case CyEBleOblectType.DESCRIPTOR:
                    prefix += "descriptor";
                    break;
            }

            return prefix;
        }

        private static ICyBaseBleObject LoadBleObject(string id)
        {
            string strData = CyUtils.GetXml(id);

            CyEBleOblectType objType = GetBleObjectType(id);
            // If the type is not matched by any case, null is returned and stored in BleObjects
            // under that ID.
            ICyBaseBleObject obj = null;

            switch (objType)
            {
                case CyEBleOblectType.PROFILE:
                    obj = (CyProfile)CyUtils.Deserialize<CyProfile>(strData, SerializerCyProfile);
                    break;
                case CyEBleOblectType.SERVICE:
                    obj = (CyService)CyUtils.Deserialize<CyService>(strData, SerializerCyService);
                    break;
                case CyEBleOblectType.CHARACTERISTIC:
                    obj = (CyCharacteristic)CyUtils.Deserialize<CyCharacteristic>(strData, SerializerCyCharacteristic);
                    break;
                case CyEBleOblectType.DESCRIPTOR:
                    obj = (CyDescriptor)CyUtils.Deserialize<CyDescriptor>(strData, SerializerCyDescriptor);
                    break;
            }

            return obj;
        }

        public static Dictionary<string, string> GetBleObjectsIDList(CyEBleOblectType objType)
        {
            Dictionary<string, string> lst = new Dictionary<string, string>();

            foreach (KeyValuePair<string, ICyBaseBleObject> kvp in BleObjects)
            {
                if (GetBleObjectType(kvp.Key) == objType)
                {
                    // profiles and services are listed only if they are supported
                    if ((objType != CyEBleOblectType.PROFILE && objType != CyEBleOblectType.SERVICE) || SUPPORTED_BLE_IDS.Contains(kvp.Key) || EnableAllProfiles)
                    {
                        // This line reads name from each loaded object, so an ID whose definition
                        // failed to load to a non-null object would throw here.
                        lst.Add(kvp.Key, kvp.Value.name);
                    }
                }
            }

            return lst;
        }

        public static ushort GetServiceDeclarationUUID(CyEServiceDeclaration serviceDeclaration, ref string comment)
        {
            ushort uuid = 0;

            switch (serviceDeclaration)
            {
                case CyEServiceDeclaration.PrimarySingleInstance:
                case CyEServiceDeclaration.Primary:
                    uuid = UUID_PRIMARY_SERVICE;
                    comment = ResourceGen.CommentPrimaryService;
                    break;
                // Both included and external declarations use the Secondary Service UUID. Any
                // other value leaves the UUID at 0 and the comment untouched.
                case CyEServiceDeclaration.Secondary:
                    uuid = UUID_SECONDARY_SERVICE;
                    comment = ResourceGen.CommentSecondaryService;
                    break;
            }

            return uuid;
        }

        /// <summary>
        /// Determines whether the given characteristic
        /// is Report Map characteristic.
        /// </summary>
        /// <param name="characteristic">
        /// Characteristic to be checked.
        /// </param>
        /// <returns>
        /// true or false.
        /// </returns>
        public static bool IsReportMapCharacteristic(CyBaseCharDescExt characteristic)
        {
            return characteristic.StringID == CyProfileData.HID_REPORTMAP_CHAR_ID;
        }

        /// <summary>
        /// Determines whether the specified node is custom ble
        /// object. Is is possible by checking node.StringID with
        /// custom strings
        /// </summary>
        /// <param name="node"></param>
        /// <returns>
        /// True or false.
        /// </returns>
        public static bool IsCustomBleObject(CyProfileTreeItem node)
        {
            if (node == null)
                return false;

            // The check is an exact string comparison with the four custom IDs, so it is
            // case-sensitive.
            return IsCustomBleObjectStringID(node.StringID);
        }

        public static bool IsCustomBleObjectStringID(string stringID)
        {
            return stringID == CyProfileData.CUSTOM_PROFILE_ID
                || stringID == CyProfileData.CUSTOM_SERVICE_ID
                || stringID == CyProfileData.CUSTOM_CHARACTERISTIC_ID
                || stringID == CyProfileData.CUSTOM_DESCRIPTOR_ID;                
        }

        /// <summary>
        /// Recursively checks if the node belongs to custom service
        /// </summary>
        /// <param name="node"></param>
        /// <returns>
        /// True or false
        /// </returns>
        public static bool BelongsToCustomService(CyProfileTreeItem node)
        {
            // If the parent node is custom service then return true
            if (node.StringID == CUSTOM_SERVICE_ID)
                return true;

            // Else recurse again
            else if (node.Parent != null)
                return BelongsToCustomService(node.Parent);

            return false;
        }

        /// <summary>
        /// Determines whether the specified string ID is gap service or gatt service.
        /// </summary>
        /// <param name="stringID">The ID.</param>
        /// <returns>
        /// True or false.
        /// </returns>
        public static bool IsGapGattService(string stringID)
        {
            return ((stringID == CyProfileData.GAP_SERVICE_ID) || (stringID == CyProfileData.GATT_SERVICE_ID));
        }

        /// <summary>
        /// Determines whether the specified node is gap service or gatt service.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>
        /// True or false.
        /// </returns>
        public static bool IsGapGattNode(CyProfileTreeItem node)
        {
            // A node with no parent is reported as not belonging to GAP/GATT, even if it is itself
            // the GAP or GATT service.
            if (node == null || node.Parent == null)
            {
                return false;
            }

            // Matches either the service node itself or a direct child, such as a characteristic.
            // Deeper descendants, such as descriptors, are not matched.
            return IsGapGattService(node.StringID) || IsGapGattService(node.Parent.StringID);
        }

        /// <summary>
        /// Determines whether the specified service is present in the supplied profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="serviceID">The service ID.</param>
        /// <returns>
        ///   <c>true</c> if present; otherwise, <c>false</c>.
        /// </returns>
        public static bool ServicePresentInProfile(CyProfileExt profile, string serviceID)
        {
            string uuid = GetUuidByStringID(serviceID);
            // An unknown service ID has no UUID, so it is never reported as present.
            if (string.IsNullOrEmpty(uuid))
            {
                return false;
            }

            bool present = false;
            List<CyProfileTreeItem> services = profile.GetAllServices();
            for (int i = 0; i < services.Count; i++)
            {
                // Services are compared by UUID, not by string ID, so a custom service with a
                // matching UUID also counts.
                if (CyUtils.UuidEqual(services[i].UUID, uuid))
                {
                    present = true;
                    break;
                }
            }

            return present;
        }

        public static string GetUuidByStringID(string stringID)
        {
            // Returns an empty string when the ID is not among the loaded objects.
            string uuid = string.Empty;

            if (CyProfileData.BleObjects.ContainsKey(stringID))
            {
                uuid = CyProfileData.BleObjects[stringID].uuid;
            }

            return uuid;
        }

        /// <summary>
        /// Determines whether [is service UUID string ID equal]
        /// [the specified service] i.e. the object defined by the specified UUID
        /// from 'well-known' services is the same as BLE object defined by the 
        /// string ID.
        /// </summary>
        /// <param name="service"></param>
        /// <returns>
        ///   <c>true</c> if [is service UUID string ID equal] [the specified service];
        /// otherwise, <c>false</c>.
        /// </returns>
        public static bool ServiceUuidStringIdEqual(CyProfileTreeItem service)
        {
            string bleObjectUuid = GetUuidByStringID(service.StringID);

            // Custom services always pass. Other services pass only when their UUID equals the
            // well-known UUID for their string ID.
            return CyProfileData.IsCustomBleObject(service) || CyUtils.UuidEqual(bleObjectUuid, service.UUID);
        }

        /// <summary>
        /// Gets the service shortcut.
        /// </summary>
        /// <param name="serviceID"></param>
        /// <returns>
        ///    Service shortcut
        /// </returns>
        public static string GetServiceShortcut(string serviceID)
        {
            string serviceShortcut;
            return SERVICE_SHORTCUT.TryGetValue(serviceID, out serviceShortcut) ? serviceShortcut : "";
        }

        /// <summary>
        /// Gets the specified Gap Service characteristic
        /// </summary>
        /// <param name="profile">profile</param>
        /// <param name="stringID">stringID of the requested GAP service</param>
        /// <returns>Gap Service Characteristic</returns>
        public static CyCharacteristicExt GetGapCharacteristic(CyProfileExt profile, string stringID)
        {
            CyCharacteristicExt gap = null;
            CyProfileTreeItem gapService = profile.GetGapService();
            if (gapService != null)
            {
                for (int i = 0; i < gapService.Nodes.Count; i++)
                {
                    if (gapService.Nodes[i].StringID == stringID)
                    {
                        // The cast assumes every child of the GAP service is a characteristic.
                        // Null is returned when the GAP service or the characteristic is missing.
                        gap = (CyCharacteristicExt) gapService.Nodes[i];
                        break;
                    }
                }
            }
            return gap;
        }
                
        /// <summary>
        /// Determines whether [is conditional characteristic] [the specified string ID].
        /// </summary>
        /// <param name="stringID">The string ID.</param>
        /// <returns>
        ///   <c>true</c> if [is conditional characteristic] [the specified string ID]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsConditionalCharacteristic(string stringID)
        {
            return ((stringID == CyProfileData.HEART_RATE_MEASUREMENT_CHAR_ID) ||
                    (stringID == CyProfileData.INTERMEDIATE_CUFF_PRESSURE_CHAR_ID) ||
                    (stringID == CyProfileData.BLOOD_PRESSURE_MEASUREMENT_CHAR_ID) ||
                    (stringID == CyProfileData.TEMPERATURE_MEASUREMENT_CHAR_ID) ||
                    (stringID == CyProfileData.INTERMEDIATE_TEMPERATURE_CHAR_ID) ||
                    (stringID == CyProfileData.GLUCOSE_MEASUREMENT_CHAR_ID) ||
                    (stringID == CyProfileData.GLUCOSE_MEASUREMENT_CONTEXT_CHAR_ID) ||
                    (stringID == CyProfileData.RSC_MEASUREMENT_CHAR_ID) ||
                    (stringID == CyProfileData.CYCLING_POWER_MEASUREMENT_CHAR_ID) ||
                    (stringID == CyProfileData.CYCLING_POWER_VECTOR_CHAR_ID) ||
                    (stringID == CyProfileData.CSC_MEASUREMENT_CHAR_ID) ||
                    (stringID == CyProfileData.LOCATION_SPEED_CHAR_ID) ||
                    (stringID == CyProfileData.NAVIGATION_CHAR_ID) ||
                    (stringID == CyProfileData.POSITION_QUALITY_CHAR_ID) ||
                    (stringID == CyProfileData.ANCS_CONTROL_POINT_CHAR_ID) ||
                    (stringID == CyProfileData.PRU_ALERT_CHAR_ID) ||
                    (stringID == CyProfileData.CGM_MEASUREMENT_CHAR_ID) ||
                    (stringID == CyProfileData.CGM_FEATURE_CHAR_ID) ||
                    (stringID == CyProfileData.CGM_STATUS_CHAR_ID) ||
                    (stringID == CyProfileData.CGM_SESSION_START_TIME_CHAR_ID) ||
                    (stringID == CyProfileData.CGM_MEASUREMENT_CHAR_ID) ||
                    (stringID == CyProfileData.PLX_CONT_MEASUREMENT_CHAR_ID) ||
                    (stringID == CyProfileData.PLX_SPOT_MEASUREMENT_CHAR_ID) ||
                    (stringID == CyProfileData.AIOS_VALUE_TRIGGER_DESC_ID) ||
                    (stringID == CyProfileData.AIOS_TIME_TRIGGER_DESC_ID));
        }

        /// <summary>
        /// Convert the input uuid string to 128-bit format. Return the uuid length (16, 32 or 128 bits)
        /// </summary>
        /// <param name="inputUuid"></param>
        /// <returns>
        ///    Uuid length
        /// </returns>
        public static CyEUuidLength ConvertUuidStrTo128bitFormat(ref string inputUuid)
        {
            // A null or empty string is returned unchanged and reported as 16-bit. It is not
            // expanded with the base UUID.
            if (string.IsNullOrEmpty(inputUuid))
            {
                return CyEUuidLength.BIT_16;
            }

            // Separators are stripped before the length checks. This means
            // "0000180f-0000-1000-8000-00805f9b34fb" is measured as 32 characters.
            inputUuid = inputUuid.Replace(UUID_SEPARATOR, ""); //Remove the '-' character

            CyEUuidLength inputUuidLength = CyEUuidLength.BIT_16;
            if (inputUuid.Length == UUID_16BIT_STRING_LENGTH)
            {
                inputUuidLength = CyEUuidLength.BIT_16;
            }
            else if (inputUuid.Length == UUID_32BIT_STRING_LENGTH)
            {
                inputUuidLength = CyEUuidLength.BIT_32;
            }
            else if (inputUuid.Length == UUID_128BIT_STRING_LENGTH)
            {
                inputUuidLength = CyEUuidLength.BIT_128;
            }
            else if (inputUuid.Length < UUID_16BIT_STRING_LENGTH)
            {
                // A string of up to 3 characters is left-padded with zeros to 4 and treated as
                // 16-bit. For example, "F" becomes "000F".
                inputUuid = inputUuid.PadLeft(UUID_16BIT_STRING_LENGTH, '0');
                inputUuidLength = CyEUuidLength.BIT_16;
            }
            else if (inputUuid.Length < UUID_32BIT_STRING_LENGTH)
            {
                // Lengths 5 to 7 are left-padded to 8 characters and treated as 32-bit. For
                // example, "12345" becomes "00012345".
                inputUuid = inputUuid.PadLeft(UUID_32BIT_STRING_LENGTH, '0');
                inputUuidLength = CyEUuidLength.BIT_32;
            }
            else if (inputUuid.Length < UUID_128BIT_STRING_LENGTH)
            {
                // Lengths 9 to 31 are left-padded to 32 characters and treated as a full 128-bit
                // value, not merged into the base UUID.
                inputUuid = inputUuid.PadLeft(UUID_128BIT_STRING_LENGTH, '0');
                inputUuidLength = CyEUuidLength.BIT_128;
            }
            else //(inputUuid.Length > UUID_128BIT_STRING_LENGTH)
            {
                // Inputs longer than 32 hex characters are cut to their first 32, and the result
                // is then treated as a full 128-bit UUID.
                inputUuid = inputUuid.Remove(UUID_128BIT_STRING_LENGTH);
                inputUuidLength = CyEUuidLength.BIT_128;
            }

            string temp = CyProfileData.BLUETOOTH_BASE_UUID;
            switch (inputUuidLength)
            {
                case CyEUuidLength.BIT_16:
                    // The 4 characters at index 4 of the base UUID are replaced. For example,
                    // "180F" gives "0000180F00001000800000805F9B34FB". Remove and Insert use the
                    // same length, so the result always stays 32 characters long.
                    temp = temp.Remove(UUID_16BIT_START_INDEX, inputUuid.Length);
                    temp = temp.Insert(UUID_16BIT_START_INDEX, inputUuid);
                    break;
                case CyEUuidLength.BIT_32:
                    // The first 8 characters of the base UUID are replaced by the 32-bit value.
                    // The rest of the base UUID is kept.
                    temp = temp.Remove(UUID_32BIT_START_INDEX, inputUuid.Length);
                    temp = temp.Insert(UUID_32BIT_START_INDEX, inputUuid);
                    break;
                case CyEUuidLength.BIT_128:
                    temp = inputUuid;
                    break;
            }

            // The ref argument always ends up as a 32-character string without separators, except
            // in the empty-input case above.
            inputUuid = temp;

            return inputUuidLength;
        }

        /// <summary>
        /// Gets the mult inst services uuid.
        /// </summary>
        /// <returns></returns> 
        public static List<string> GetMultInstServicesUuid()
        {
            List<string> lst = new List<string>();
            string[] strStringIds = { CyProfileData.BAS_SERVICE_ID, CyProfileData.HID_SERVICE_ID };

            for (int i = 0; i < strStringIds.Length; i++)
            {
                // The indexer throws if either service ID is missing from BleObjects. Both IDs are
                // in BLE_IDS, so both are loaded.
                CyService bleObj = (CyService)BleObjects[strStringIds[i]];
                lst.Add(bleObj.uuid);
            }

            return lst;
        }        




        

        #endregion BLE objects

        #region Appearance

        public static Dictionary<int, string> GetAppearanceDict()
        {
            Dictionary<int, string> enumList = new Dictionary<int, string>();

            if (CyProfileData.BleObjects.ContainsKey(CyProfileData.APPEARANCE_CHAR_ID))
            {
                CyCharacteristic appearCharct = (CyCharacteristic)CyProfileData.BleObjects[CyProfileData.APPEARANCE_CHAR_ID];

                // The appearance enumeration is taken from the first value field only. If the
                // characteristic has no fields, the dictionary stays empty.
                if (appearCharct.Value.Length != 0)
                {
                    CyFieldExt appearanceField = new CyFieldExt(appearCharct.Value[0]);
                    enumList = appearanceField.EnumDictionary;              
                }
            }

            return enumList;
        }

        /// <summary>
        /// Dictionary of AD sub-items where:
        /// key - AD field type identifier
        /// value - type of the value field 
        /// </summary>
        public static readonly Dictionary<byte, CyEADType> AdTypeIdDict = new Dictionary<byte, CyEADType>()
        {
            { AD_FLAGS, CyEADType.FLAGS },
            { AD_SERVICE_UUID_INCOMPLETE_16, CyEADType.SERVICE_UUID },
            { AD_SERVICE_UUID_COMPLETE_16, CyEADType.SERVICE_UUID },
            { AD_SERVICE_UUID_INCOMPLETE_32, CyEADType.SERVICE_UUID },
            { AD_SERVICE_UUID_COMPLETE_32, CyEADType.SERVICE_UUID },
            { AD_SERVICE_UUID_INCOMPLETE_128, CyEADType.SERVICE_UUID },
            { AD_SERVICE_UUID_COMPLETE_128, CyEADType.SERVICE_UUID },
            { AD_SHORT_LOCAL_NAME, CyEADType.LOCAL_NAME },
            { AD_COMPLETE_LOCAL_NAME, CyEADType.LOCAL_NAME },
            { AD_TX_POWER_LEVEL, CyEADType.TX_POWER_LEVEL },
            { AD_SECURITY_MANAGER_TK_VALUE, CyEADType.SERVICE_MANAGER_TK_VALUE },
            { AD_SLAVE_CONN_INTERVAL_RANGE, CyEADType.SLAVE_CONN_INTERVAL },
            { AD_SERVICE_SOLICITATION_16, CyEADType.SERVICE_SOLICITATION },
            { AD_SERVICE_SOLICITATION_32, CyEADType.SERVICE_SOLICITATION },
            { AD_SERVICE_SOLICITATION_128, CyEADType.SERVICE_SOLICITATION },
            { AD_SERVICE_DATA_16, CyEADType.SERVICE_DATA },
            { AD_SERVICE_DATA_32, CyEADType.SERVICE_DATA },
            { AD_SERVICE_DATA_128, CyEADType.SERVICE_DATA },
            { AD_APPEARANCE, CyEADType.APPEARANCE },
            { AD_PUBLIC_TARGET_ADDRESS, CyEADType.PUBLIC_TARGET_ADDRESS },
            { AD_RANDOM_TARGET_ADDRESS, CyEADType.RANDOM_TARGET_ADDRESS },
            { AD_ADVERTISING_INTERVAL, CyEADType.ADVERTISING_INTERVAL },
            { AD_BLUETOOTH_DEVICE_ADDRESS, CyEADType.BLUETOOTH_DEVICE_ADDRESS },
            { AD_ROLE, CyEADType.ROLE },
            { AD_URI, CyEADType.URI},
            { AD_MANUFACTURER_DATA, CyEADType.MANUFACTURER_DATA }, 
            { AD_INDOOR_POSITIONING, CyEADType.INDOOR_POSITIONING }
        };

        /// <summary>
        /// Gets the type of the AD value field by the AD field type identifier.
        /// </summary>
        /// <param name="id">AD field type identifier</param>
        /// <returns>Type of the value field; FLAGS if the identifier is unknown</returns>
        public static CyEADType GetADTypeByID(byte id)
        {
            if (AdTypeIdDict.ContainsKey(id))
            {
                return AdTypeIdDict[id];
            }

            // Unknown AD type identifiers fall back to FLAGS rather than failing.
            return CyEADType.FLAGS;
        }

        #region GATT ServiceHandleRanges

        public static readonly XmlSerializer SerializerCyProfile = new XmlSerializer(typeof(CyProfile));
        public static readonly XmlSerializer SerializerCyService = new XmlSerializer(typeof(CyService));
        public static readonly XmlSerializer SerializerCyCharacteristic = new XmlSerializer(typeof(CyCharacteristic));
        public static readonly XmlSerializer SerializerCyDescriptor = new XmlSerializer(typeof(CyDescriptor));
        public static readonly XmlSerializer SerializerCyProfileExt = new XmlSerializer(typeof(CyProfileExt));

        

        public static readonly XmlSerializer SerializerCyGapConfiguration = new XmlSerializer(typeof(CyGapConfiguration));

 //Size of Stack which resides on flash

        #endregion // GATT ServiceHandleRanges

        #endregion Appearance

        #region Locals
        /// <summary>
        /// This lock object is assigned when the static fields are initialized, before BleObjects
        /// can be read.
        /// </summary>
        private static object m_syncObj = new object();
        #endregion
    }
    #endregion CyProfileData
}
