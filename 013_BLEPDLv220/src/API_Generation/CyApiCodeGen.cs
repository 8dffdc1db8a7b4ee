/*
 * Builds, from one BLE configuration, the text of C declarations, defines and numeric settings,
 * and stores each piece under a template parameter name in one shared string dictionary. All work
 * happens in the constructor. In profile mode, GenerateCode first lays out the GATT database,
 * which writes attribute handles back onto the profile tree. It then builds service defines and
 * handle structs that read those handles, followed by GAP, security, peripheral and central data.
 * GenerateRestDefaultParameters always runs last and supplies values only for mandatory names that
 * no earlier step produced.
 */
using BLE_PDL_v2_10.Profiles;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BLE_PDL_v2_10.API_Generation
{
    /// <summary>
    /// Holds only the configuration and the parameter dictionary, and does all generation inside
    /// the constructor. An instance is therefore built once per configuration and afterwards only
    /// read through CodeParameterDictionary.
    /// </summary>
    public class CyApiCodeGen
    {
        /// <summary>
        /// Field slots of each cy_stc_ble_gap_auth_info_t initializer emitted by GenerateAuthInfo.
        /// As with the other field enums here, Enum.GetValues sizes the CyApiStruct from the member
        /// count, and member order is the order in which fields are written. Inserting or
        /// reordering members therefore changes the generated C initializer.
        /// </summary>
        private enum CyEAuthInfoType
        {
            SECURITY = 0,
            BONDING,
            E_KEY_SIZE,
            AUTH_ERR,
            PAIRING,
        }

        /// <summary>
        /// Slots of the cy_stc_ble_gapp_adv_params_t entry built per peripheral configuration. Each
        /// slot holds a designated initializer, and every member here must be filled by
        /// GenerateGappAdvConfigParam so that no slot stays empty.
        /// </summary>
        private enum CyEFieldsAdvConfigType
        {
            FAST_ADV_INTERVAL_MIN = 0,
            FAST_ADV_INTERVAL_MAX,
            FAST_ADV_TIMEOUT,
            SLOW_ADV_ENABLE,
            SLOW_ADV_INTERVAL_MIN,
            SLOW_ADV_INTERVAL_MAX,
            SLOW_ADV_TIMEOUT,
        }

        /// <summary>
        /// The two slots of each cy_ble_attValuesLen entry: the value length first, then the
        /// pointer into a value or UUID array.
        /// </summary>
        public enum CyEFieldsAttFmt
        {
            LENGTH = 0,
            ATT_FMT
        }

        /// <summary>
        /// Slots of each custom client characteristic entry. CHAR_UUID_FORMAT must stay directly
        /// after CHAR_UUID, because GenerateUUIDGenStructItems writes the UUID pointer at the index
        /// it is given and the format byte at the next one.
        /// </summary>
        private enum CyEFieldsCustomCharacteristic
        {
            CHAR_HANDLE = 0,
            CHAR_END_HANDLE,
            CHAR_UUID,
            CHAR_UUID_FORMAT,
            CHAR_PROPERTY,
            DESC_COUNT,
            DESC_LIST,
        }

        /// <summary>
        /// DESC_UUID_FORMAT must follow DESC_UUID for the same reason as in the characteristic
        /// enum: GenerateUUIDGenStructItems fills two consecutive slots.
        /// </summary>
        private enum CyEFieldsCustomDescriptor
        {
            DESC_HANDLE = 0,
            DESC_UUID,
            DESC_UUID_FORMAT,
        }

        /// <summary>
        /// SERVICE_UUID_FORMAT must follow SERVICE_UUID. CHAR_LIST holds the address of this
        /// service's first entry in the shared client characteristic array.
        /// </summary>
        private enum CyEFieldsCustomService
        {
            SERVICE_HANDLE = 0,
            SERVICE_UUID,
            SERVICE_UUID_FORMAT,
            CHAR_COUNT,
            CHAR_LIST,
        }

        /// <summary>
        /// Two slots shared by the advertising data and scan response entries: the data array
        /// padded to 31 bytes, then the unpadded length.
        /// </summary>
        private enum CyEFieldsDiscoveryDataType
        {
            ADVERTISING_DATA = 0,
            ADVERTISING_DATA_LENGTH
        }

        /// <summary>
        /// Slots of the cy_stc_ble_gapc_disc_info_t entries, one per central or observer
        /// configuration, filled in GenerateDiscoveryInfo.
        /// </summary>
        private enum CyEFieldsDiscoveryInfoType
        {
            DISC_PROCEDURE = 0,
            SCAN_TYPE,
            SCAN_INTERVAL,
            SCAN_WINDOW,
            OWN_ADDR_TYPE,
            SCAN_FILTER_POLICY,
            SCAN_TIMEOUT,
            FILTER_DUPLICATES,
        }

        /// <summary>
        /// Slots of each discovery mode info entry. The three middle slots hold addresses of the
        /// entries at the same index in the discovery param, discovery data and scan response
        /// arrays.
        /// </summary>
        private enum CyEFieldsDiscoveryModeInfoType
        {
            DISC_MODE,
            ADV_PARAM,
            ADV_DATA,
            SCAN_RSP_DATA,
            ADV_TO,
        }

        /// <summary>
        /// Slot order of cy_stc_ble_gapp_disc_param_t. GenerateDiscoveryParam fills the slots by
        /// literal indexes 0 to 7, so this order and those indexes must stay in step.
        /// </summary>
        private enum CyEFieldsDiscoveryParamType
        {
            ADVERTISING_INTERVAL_MIN = 0,
            ADVERTISING_INTERVAL_MAX,
            ADVERTISING_TYPE,
            OWN_ADDR_TYPE,
            DIRECT_ADDR_TYPE,
            DIRECT_ADDR,
            ADVERTISING_CHANNEL_MAP,
            ADVERTISING_FILTER_POLICY,
        }

        /// <summary>
        /// Slots of the single cy_stc_ble_flash_storage_t initializer emitted in GenerateGattDB.
        /// </summary>
        private enum CyEFieldsFlashStorage
        {
            STACK_FLASH_PTR = 0,
            ATT_VALUES_CCCD_FLASH_MEMORY,
            CCCD_COUNT,
            BONDED_DEV_COUNT,
        }

        /// <summary>
        /// Slots of a GATT database entry. The declaration and value enums both have five members
        /// and share indexes 0 to 3, and UUID and VALUE both name slot 4. The code therefore
        /// indexes any entry with members of either enum.
        /// </summary>
        private enum CyEFieldsGattDBTypeDecl
        {
            ATT_HANDLE = 0,
            ATT_TYPE,
            PERMISSION,
            END_HANDLE,
            UUID
        }

        /// <summary>
        /// Value-entry view of the same five slots. Slot 4 carries either the inline UUID or the
        /// length-and-pointer text.
        /// </summary>
        private enum CyEFieldsGattDBTypeValue
        {
            ATT_HANDLE = 0,
            ATT_TYPE,
            PERMISSION,
            END_HANDLE,
            VALUE
        }

        /// <summary>
        /// The three handles of one HID report entry. Any that are not found are emitted as
        /// CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE.
        /// </summary>
        private enum CyEFieldsHidReport
        {
            REPORT_CHAR_HANDLE = 0,
            CLIENT_CHAR_CONFIG_DESC_HANDLE,
            REPORT_REFERENCE_DESC_HANDLE,
        }

        /// <summary>
        /// Fixed positions of the three boot report entries inside the HID service struct.
        /// GenerateHidServiceStruct fills every position, inserting an all-invalid entry where the
        /// characteristic is absent.
        /// </summary>
        private enum CyEFieldsHidReportBoot
        {
            BOOT_KEYBOARD_INPUT_RPT_CHAR = 0,
            BOOT_KEYBOARD_OUTPUT_RPT_CHAR,
            BOOT_MOUSE_INPUT_RPT_CHAR,
        }

        /// <summary>
        /// Slots of one HID service struct in emission order. Any slot still empty after the
        /// characteristics are scanned is set to the invalid handle value.
        /// </summary>
        private enum CyEFieldsHidService
        {
            HID_SERVICE_HANDLE = 0,
            PROTOCOL_MODE_CHAR_HANDLE,
            REPORT_CHAR_COUNT,
            REPORT_CHAR_INFO,
            BOOT_RPT_CHAR_INFO,
            REPORT_MAP_CHAR_HANDLE,
            REPORT_MAP_EXTRR_DESC_HANDLE,
            HID_INFORMATION_CHAR_HANDLE,
            HID_CONTROL_POINT_CHAR_HANDLE,
        }

        /// <summary>
        /// Slots of the cy_stc_ble_gapc_scan_params_t entry built per central or observer
        /// configuration by GenerateGapcScanConfigParam.
        /// </summary>
        private enum CyEFieldsScanConfigType
        {
            FAST_SCAN_INTERVAL,
            FAST_SCAN_WINDOW,
            FAST_SCAN_TIMEOUT,
            SLOW_SCAN_ENABLE,
            SLOW_SCAN_INTERVAL,
            SLOW_SCAN_WINDOW,
            SLOW_SCAN_TIMEOUT,
            CONNECTION_INTERVAL_MIN,
            CONNECTION_INTERVAL_MAX,
            CONNECTION_SLAVE_LATENCY,
            CONNECTION_TIMEOUT,
        }

        /// <summary>
        /// Two slots holding a UUID reference and its format byte.
        /// </summary>
        public enum CyEFieldsUuid
        {
            UUID = 0,
            UUID_FORMAT,
        }

        /// <summary>
        /// Selects which field enum sizes a database entry in GenerateGattDBType.
        /// </summary>
        private enum CyEGattDBFieldType
        {
            DECLARATION, VALUE
        }
        /// <summary>
        /// Slots of attribute value and UUID value entries: the value text, then the stored byte
        /// count written twice.
        /// </summary>
        public enum CyFieldsAttValue
        {
            VAL = 0,
            LEN,
            ACTUAL_LEN
        }

        /// <summary>
        /// Names every template parameter that must exist even when no generation step produced it.
        /// GenerateRestDefaultParameters adds each missing one with the text "0x00u". A name
        /// already in the dictionary, whether from an earlier step or an earlier pass of that loop,
        /// is skipped. The initializer may use constants declared further down because they are
        /// compile-time constants.
        /// </summary>
        public static readonly string[] MANDATORY_ZERO_PARAMS =
            {
                HID_SERVICE_SERVER_COUNT_PARAM,
                HID_SERVICE_CLIENT_COUNT_PARAM,
                HID_REPORT_SERVER_COUNT_PARAM,
                HID_REPORT_CLIENT_COUNT_PARAM,
                BAS_SERVICE_SERVER_COUNT_PARAM,
                BAS_SERVICE_CLIENT_COUNT_PARAM,
                CUSTOM_SERVICE_SERVER_COUNT_PARAM,
                CUSTOM_SERVICE_CLIENT_COUNT_PARAM,
                TOTAL_SERVICE_COUNT_PARAM,
                CUSTOM_SERVICE_CHAR_COUNT_PARAM,
                CUSTOM_SERVICE_DESC_COUNT_PARAM,
                RELIABLE_WRITE_CHAR_COUNT_PARAM,
                RELIABLE_WRITE_CHAR_LENGTH_PARAM,
                SERVICE_ESSC_CHAR_COUNT_PARAM,
                SERVICE_AIOSC_CHAR_COUNT_PARAM,
                GATT_DB_SIZE_PARAM,
                MAX_CHAR_LENGTH_PARAM,
                GAP_ROLE_PARAM,
                GATT_ROLE_PARAM,
                GATT_CLIENT_INST_COUNT_PARAM,
                ATT_VALUE_CCCD_ARRAY_SIZE_PARAM,
                ATT_VALUE_LEN_ARRAY_SIZE_PARAM,
                SCAN_FAST_INTERVAL_PARAM,
                SCAN_FAST_WINDOW_PARAM,
                SCAN_FAST_TIMEOUT_PARAM,
                SCAN_REDUCED_INTERVAL_PARAM,
                SCAN_REDUCED_WINDOW_PARAM,
                SCAN_REDUCED_TIMEOUT_PARAM,
                SCAN_REDUCED_ENABLED_PARAM,
                SCAN_FAST_INTERVAL_PARAM,
                SCAN_FAST_WINDOW_PARAM,
                SCAN_FAST_TIMEOUT_PARAM,
                SCAN_REDUCED_INTERVAL_PARAM,
                SCAN_REDUCED_WINDOW_PARAM,
                SCAN_REDUCED_TIMEOUT_PARAM,
                SCAN_REDUCED_ENABLED_PARAM,
                GAP_PERIPHERAL_COUNT_PARAM,
                GAP_BROADCASTER_COUNT_PARAM,
                GAP_CENTRAL_COUNT_PARAM,
                GAP_OBSERVER_COUNT_PARAM,
                SILICON_DEVICE_ADDRESS_PARAM,
                TX_POWER_LEVEL_ADV_PARAM,
                TX_POWER_LEVEL_CONN_PARAM,
                MAX_TX_PAYLOAD_SIZE_PARAM,
                MAX_RX_PAYLOAD_SIZE_PARAM,
                CONNECTION_INTERVAL_MIN_PARAM,
                CONNECTION_INTERVAL_MAX_PARAM,
                CONNECTION_SLAVE_LATENCY_PARAM,
                CONNECTION_TIMEOUT_PARAM,
                SECURITY_LEVEL_PARAM,
                SECURITY_IO_CAPABILITY_PARAM,
                SECURITY_PAIRING_METHOD_PARAM,
                SECURITY_BONDING_PARAM,
                SECURITY_STRICT_PAIRING_PARAM,
                SECURITY_KEYPRESS_PARAM,
                SECURITY_MITM_PROTECTION_PARAM,
                SECURITY_MAX_BONDED_DEVICES_PARAM,
                SECURITY_MAX_WHITELIST_SIZE_PARAM,
                SECURITY_MAX_RESOLVABLE_DEVICES_PARAM,
                SECURITY_ENABLE_LL_PRIVACY_PARAM,
                SECURITY_AUTH_INFO_COUNT_PARAM
            };

        /// <summary>
        /// Mandatory names whose defaults are not zero. GenerateRestDefaultParameters picks each
        /// value with a switch on the name, so a name added here needs a matching case; otherwise
        /// it is stored as an empty string.
        /// </summary>
        public static readonly string[] MANDATORY_CUSTOM_PARAMS =
            {
                DEVICE_ADDRESS_PARAM,
                MTU_SIZE_PARAM,
                SERVICE_CALLBACK_REQUIRED_COUNT_PARAM
            };

        private const string DEFINES_PARAM = "Defines";
        private const string CUSTOM_DEFINES_PARAM = "CustomDefines";
        private const string HID_SERVICE_SERVER_COUNT_PARAM = "HidsSCount";
        private const string HID_SERVICE_CLIENT_COUNT_PARAM = "HidsCCount";
        private const string HID_REPORT_SERVER_COUNT_PARAM = "HidsSReportCount";
        private const string HID_REPORT_CLIENT_COUNT_PARAM = "HidsCReportCount";
        private const string HID_REPORT_INDEXES_PARAM = "HidsReportCharIndex";
        /// <summary>
        /// Templates with a {0} are completed by GetAPIServiceParamName. It inserts the service
        /// shortcut with the first letter upper case and the rest lower case.
        /// </summary>
        private const string SERVICE_INDEX_PARAM = "{0}ServiceIndex";
        private const string BAS_SERVICE_SERVER_COUNT_PARAM = "BasSCount";
        private const string BAS_SERVICE_CLIENT_COUNT_PARAM = "BasCCount";
        private const string CUSTOM_SERVICE_SERVER_COUNT_PARAM = "CustomSCount";
        private const string CUSTOM_SERVICE_CLIENT_COUNT_PARAM = "CustomCCount";
        private const string TOTAL_SERVICE_COUNT_PARAM = @"TotalServiceCount";
        private const string SERVICE_CALLBACK_REQUIRED_COUNT_PARAM = @"ServiceCallbackCount";
        private const string CUSTOM_SERVICE_CHAR_COUNT_PARAM = "CustomMaxCharacteristicCount";
        private const string CUSTOM_SERVICE_DESC_COUNT_PARAM = "CustomMaxDescriptorCount";
        /// <summary>
        /// Takes two arguments: the capitalised shortcut and "s" or "c". For example, a shortcut
        /// "ABC" on a server gives "AbcsCharCount".
        /// </summary>
        private const string SERVICE_CHAR_COUNT_PARAM = "{0}{1}CharCount";
        private const string SERVICE_ESSC_CHAR_COUNT_PARAM = "EsscCharCount";
        private const string SERVICE_AIOSC_CHAR_COUNT_PARAM = "AioscCharCount";
        private const string RELIABLE_WRITE_CHAR_COUNT_PARAM = "ReliableWriteCharCount";
        private const string RELIABLE_WRITE_CHAR_LENGTH_PARAM = "ReliableWriteCharLength";
        private const string SERVICE_MULT_INST_PARAM = "{0}MultipleInst";
        private const string SERVICE_STRUCT_PARAM = "{0}Server";
        private const string SERVICE_CLIENT_STRUCT_PARAM = "{0}Client";
        private const string SERVICE_SERVER_SUFFIX = "_SERVER";
        private const string SERVICE_CLIENT_SUFFIX = "_CLIENT";
        private const string GATT_DB_PARAM = "gattDB";
        private const string GATT_DB_SIZE_PARAM = "GattDBSize";
        private const string MAX_CHAR_LENGTH_PARAM = "GattDBMaxValueLen";
        private const string GAP_ROLE_PARAM = "GAP_ROLE";
        private const string GATT_ROLE_PARAM = "GATT_ROLE";
        private const string GATT_CLIENT_INST_COUNT_PARAM = "GattClientInstCount";
        private const string ATT_VALUE_CCCD_ARRAY_SIZE_PARAM = "AttValueCCCDArraySize";
        private const string ATT_UUID_128_ARRAY_DECL_NAME = "AttUuid128Declaration";
        private const string ATT_VALUE_LEN_ARRAY_SIZE_PARAM = "AttValuesLenArraySize";
        private const string FLASH_STORAGE_PARAM = "FlashStorage";
        private const string SCAN_FAST_INTERVAL_PARAM = "ScanFastInterval";
        private const string SCAN_FAST_WINDOW_PARAM = "ScanFastWindow";
        private const string SCAN_FAST_TIMEOUT_PARAM = "ScanFastTimeout";
        private const string SCAN_REDUCED_INTERVAL_PARAM = "ScanReducedInterval";
        private const string SCAN_REDUCED_WINDOW_PARAM = "ScanReducedWindow";
        private const string SCAN_REDUCED_TIMEOUT_PARAM = "ScanReducedTimeout";
        private const string SCAN_REDUCED_ENABLED_PARAM = "ScanReducedEnabled";
        private const string GAP_PERIPHERAL_PARAM = "GapPeripheral";
        private const string GAP_CENTRAL_PARAM = "GapCentral";
        private const string GAP_PERIPHERAL_COUNT_PARAM = "GapPeripheralCount";
        private const string GAP_BROADCASTER_COUNT_PARAM = "GapBroadcasterCount";
        private const string GAP_CENTRAL_COUNT_PARAM = "GapCentralCount";
        private const string GAP_OBSERVER_COUNT_PARAM = "GapObserverCount";
        private const string GAP_DEFINES_PARAM = "GapDefines";
        private const string DEVICE_ADDRESS_PARAM = "DeviceAddress";
        private const string SILICON_DEVICE_ADDRESS_PARAM = "SiliconDeviceAddressEnabled";
        private const string MTU_SIZE_PARAM = "MTUSize";
        private const string TX_POWER_LEVEL_ADV_PARAM = "TxPowerLevelAdv";
        private const string TX_POWER_LEVEL_CONN_PARAM = "TxPowerLevelConn";
        private const string MAX_TX_PAYLOAD_SIZE_PARAM = "MaxTxPayloadSize";
        private const string MAX_RX_PAYLOAD_SIZE_PARAM = "MaxRxPayloadSize";
        private const string CONNECTION_INTERVAL_MIN_PARAM = "ConnectionIntervalMin";
        private const string CONNECTION_INTERVAL_MAX_PARAM = "ConnectionIntervalMax";
        private const string CONNECTION_SLAVE_LATENCY_PARAM = "ConnectionSlaveLatency";
        private const string CONNECTION_TIMEOUT_PARAM = "ConnectionTimeout";
        private const string SECURITY_AUTH_INFO_PARAM = "AuthInfo";
        private const string SECURITY_AUTH_INFO_COUNT_PARAM = "AuthInfoCount";
        private const string SECURITY_LEVEL_PARAM = "SecurityLevel";
        private const string SECURITY_IO_CAPABILITY_PARAM = "SecurityIOCapability";
        private const string SECURITY_PAIRING_METHOD_PARAM = "SecurityPairingMethod";
        private const string SECURITY_BONDING_PARAM = "SecurityBonding";
        private const string SECURITY_STRICT_PAIRING_PARAM = "SecurityStrictPairing";
        private const string SECURITY_KEYPRESS_PARAM = "SecurityKeypressNotifications";
        private const string SECURITY_MITM_PROTECTION_PARAM = "SecurityMitmProtection";
        private const string SECURITY_MAX_BONDED_DEVICES_PARAM = "SecurityMaxBondedDevices";
        private const string SECURITY_MAX_WHITELIST_SIZE_PARAM = "SecurityMaxWhitelistSize";
        private const string SECURITY_MAX_RESOLVABLE_DEVICES_PARAM = "SecurityMaxResolvableDevices";
        private const string SECURITY_ENABLE_LL_PRIVACY_PARAM = "SecurityEnableLLPrivacy";
        /// <summary>
        /// Prefix text that embeds a conditional expression on CY_CONST_CONFIG, choosing "const "
        /// or nothing. It is copied verbatim into generated declarations, and CY_STATIC_CONST puts
        /// "static " before it.
        /// </summary>
        public const string CY_CONST = "`=$CY_CONST_CONFIG ? \"const \" : \"\"`";
        public const string CY_STATIC_CONST = "static `=$CY_CONST_CONFIG ? \"const \" : \"\"`";
        private const string ADV_CONFIG_PARAM_TYPE = "cy_stc_ble_gapp_adv_params_t";
        private const string SCAN_CONFIG_PARAM_TYPE = "cy_stc_ble_gapc_scan_params_t";
        private const string DISCOVERY_PARAM_TYPE = "cy_stc_ble_gapp_disc_param_t";
        private const string DISCOVERY_DATA_TYPE = "cy_stc_ble_gapp_disc_data_t";
        private const string SCAN_RSP_DATA_TYPE = "cy_stc_ble_gapp_scan_rsp_data_t";
        private const string DISCOVERY_INFO_TYPE = "cy_stc_ble_gapc_disc_info_t";
        private const string DISCOVERY_MODE_INFO_TYPE = "cy_stc_ble_gapp_disc_mode_info_t";
        private const string AUTH_INFO_TYPE = "cy_stc_ble_gap_auth_info_t";
        private const string ADV_CONFIG_PARAM_NAME = "cy_ble_gappAdvConfig";
        private const string SCAN_CONFIG_PARAM_NAME = "cy_ble_gapcScanConfig";
        private const string DISCOVERY_PARAM_NAME = "cy_ble_discoveryParam";
        private const string DISCOVERY_DATA_NAME = "cy_ble_discoveryData";
        private const string SCAN_RSP_DATA_NAME = "cy_ble_scanRspData";
        private const string DISCOVERY_INFO_NAME = "cy_ble_discoveryInfo";
        private const string DISCOVERY_MODE_INFO_NAME = "cy_ble_discoveryModeInfo";
        private const string AUTH_INFO_NAME = "cy_ble_authInfo";
        private const string ATT_VALUE_TYPE = "CY_BLE_ATT_VALUE_T";
        private const string GATT_ATT_VALUE_LEN_TYPE = "cy_stc_ble_gatts_att_gen_val_len_t";
        private const string GATT_DB_STRUCT_TYPE = "cy_stc_ble_gatts_db_t";
        private const string CUSTOM_CLIENT_SERVICE_TYPE = "cy_stc_ble_customc_t";
        private const string CUSTOM_CLIENT_CHAR_TYPE = "cy_stc_ble_customc_char_t";
        private const string CUSTOM_CLIENT_DESC_TYPE = "cy_stc_ble_customc_desc_t";
        /// <summary>
        /// These four templates take the lower-case service shortcut. For example, "abc" gives the
        /// type cy_stc_ble_abcs_t and the variable cy_ble_abcs, with "c" in place of "s" on the
        /// client side.
        /// </summary>
        private const string SERVICE_STRUCT_TYPE = "cy_stc_ble_{0}s_t";
        private const string SERVICE_CLIENT_STRUCT_TYPE = "cy_stc_ble_{0}c_t";
        private const string SERVICE_STRUCT_NAME = "cy_ble_{0}s";
        private const string SERVICE_CLIENT_STRUCT_NAME = "cy_ble_{0}c";
        private const string HID_REPORT_STRUCT_TYPE = "cy_stc_ble_hidss_report_t";
        /// <summary>
        /// Name of one HID service's report array. {0} is the 1-based HID counter from
        /// GenerateServiceInfo, so reports of the first HID service go into
        /// cy_ble_hids1ReportArray.
        /// </summary>
        private const string HID_REPORT_STRUCT_NAME = "cy_ble_hids{0}ReportArray";
        private const string SERVICE_INDEX_SUFFIX = "_SERVICE_INDEX";
        private const string SERVICE_HANDLE_SUFFIX = "_SERVICE_HANDLE";
        private const string CHAR_INDEX_SUFFIX = "_CHAR_INDEX";
        private const string CHAR_HANDLE_SUFFIX = "_CHAR_HANDLE";
        private const string CHAR_DECL_HANDLE_SUFFIX = "_DECL_HANDLE";
        private const string DESC_INDEX_SUFFIX = "_DESC_INDEX";
        private const string DESC_HANDLE_SUFFIX = "_DESC_HANDLE";
        private const string SERVICE_INDEX_ENUM_TYPE = "cy_en_ble_{0}s_indexes_t";
        private const string GATT_DB_ARRAY_NAME = "cy_ble_gattDB";
        private const string ATT_VALUE_ARRAY_NAME = "cy_ble_attValues";
        private const string ATT_VALUE_CCCD_ARRAY_NAME = "cy_ble_attValuesCCCD";
        private const string ATT_VALUE_LEN_ARRAY_NAME = "cy_ble_attValuesLen";
        private const string ATT_VALUE_CCCD_INIT_ARRAY_NAME = "cy_ble_attValuesCCCDFlashMemory";
        private const string ATT_UUID_128_ARRAY_NAME = "cy_ble_attUuid128";
        private const string ATT_UUID_32_ARRAY_NAME = "cy_ble_attUuid32";
        private const string CUSTOM_UUID_128_ARRAY_NAME = "cy_ble_customUuid128";
        private const string CUSTOM_UUID_16_ARRAY_NAME = "cy_ble_customUuid16";
        private const string CUSTOM_CLIENT_SERVICES_ARRAY_NAME = "cy_ble_customCServ";
        private const string CUSTOM_CLIENT_CHARACTERISTICS_ARRAY_NAME = "cy_ble_customCChar";
        private const string CUSTOM_CLIENT_DESCRIPTORS_ARRAY_NAME = "cy_ble_customCDesc";
        /// <summary>
        /// {0} is the power level in dBm, with "-" replaced by "NEG_"; see GenerateTxPowerLevel.
        /// </summary>
        private const string TX_POWER_LEVEL_API_ENUM_VALUE = "CY_BLE_LL_PWR_LVL_{0}_DBM";
        private const string TX_POWER_LEVEL_API_ENUM_MAX_VALUE = "CY_BLE_LL_PWR_LVL_MAX";
        private const string CUSTOM_C_SERVICE_COUNT_DEF = "CY_BLE_CUSTOMC_SERVICE_COUNT";
        /// <summary>
        /// Permission word flags set in GetPermission. The characteristic property byte occupies
        /// bits 16 to 23, and these flags sit above it in bits 24 to 27, so they never overlap the
        /// properties.
        /// </summary>
        private const UInt32 GATT_DB_ATTR_CHAR_VAL_RD_EVENT = 0x01000000u;
        private const UInt32 GATT_DB_CCCD_ATTR = 0x02000000u;
        private const UInt32 GATT_ATT_VALUE_UUIT_32 = 0x04000000u;
        private const UInt32 GATT_ATT_VALUE_UUIT_128 = 0x08000000u;
        /// <summary>
        /// Serves two purposes. It is the shift that places the property byte into the permission
        /// word, and it is the count 16 used where 128-bit UUID bytes are produced or their length
        /// is written.
        /// </summary>
        private const Int32 PROPERTIES_OFFSET = 16;
        private const byte DUPLICATE_FILTERING_OFF = 0;
        private const byte DUPLICATE_FILTERING_ON = 1;
        /// <summary>
        /// Format codes written into custom client entries. The comment text set at the end of
        /// GenerateUUIDGenStructItems states the same mapping.
        /// </summary>
        private const byte UUID_FORMAT_16_BIT = 1;
        private const byte UUID_FORMAT_128_BIT = 2;
        /// <summary>
        /// Column width to which database value texts are padded so that the emitted table lines
        /// up.
        /// </summary>
        private const Int32 GATT_DB_RIGHT_ALIGN = 43;

        /// <summary>
        /// The configuration read by every generator. The GATT database pass also writes handles
        /// into its profile nodes' GattInfo, so the configuration is mutated during construction.
        /// </summary>
        private BLE_PDL_v2_10.Profiles.BelmeRixConfiguration m_bleConfig;
        /// <summary>
        /// Returns the live dictionary rather than a copy. Generators write both through this
        /// property and through the field behind it, which are the same object.
        /// </summary>
        public Dictionary<string, string> CodeParameterDictionary
        {
            get
            {
                return m_codeParameterDictionary;
            }
        }
        private Dictionary<string, string> m_codeParameterDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Profile mode runs the full generation. Otherwise only defaults are produced, and the
        /// device address default then comes from GetDeviceAddressByteListValue with an empty
        /// string. Defaults run in both modes and fill only names still missing, so they must come
        /// after GenerateCode.
        /// </summary>
        public CyApiCodeGen(Profiles.BelmeRixConfiguration bleConfiguration)
        {
            m_bleConfig = bleConfiguration;
            if (m_bleConfig.IsProfileMode)
            {
                GenerateCode();
            }
            GenerateRestDefaultParameters();
        }

        /// <summary>
        /// Order matters here. GenerateGattDB assigns Handle and DeclarationHandle on services,
        /// characteristics and descriptors, and the struct builders and custom defines reached from
        /// GenerateServiceInfo read those values. Running them first would emit whatever handles
        /// the profile tree held before.
        /// </summary>
        private void GenerateCode()
        {
            // The GATT database, service data and, further down, security data are produced only
            // for connectable GAP roles. For other roles their mandatory names fall back to zero
            // in GenerateRestDefaultParameters.
            if (m_bleConfig.GapConfiguration.IsGapRoleConnectable)
            {
                GenerateGattDB();
                GenerateGattDefines();
                GenerateServiceDefines();
                GenerateServiceInfo();
            }

            // GAP role bits, device address, MTU, power levels, payload sizes and per-role counts
            // are written for every role mix.
            GenerateGapRoleValue();
            GenerateGeneralGapParams();
            GenerateGapDefines(m_bleConfig.GapConfiguration);

            if (m_bleConfig.GapConfiguration.IsGapRoleConnectable)
            {
                GenerateSecurityParams();
                GenerateAuthInfo();
            }

            // Peripheral and broadcaster configurations are handled together through one mixed
            // list, so a single array index covers both roles.
            if (m_bleConfig.GapConfiguration.IsGapRolePeripheral ||
                m_bleConfig.GapConfiguration.IsGapRoleBroadcaster)
            {
                GeneratePeripheralStructs(m_bleConfig.GapConfiguration.MixedPeripheralBroadcasterConfigList);
            }

            if (m_bleConfig.GapConfiguration.IsGapRoleCentral ||
                m_bleConfig.GapConfiguration.IsGapRoleObserver)
            {
                GenerateCentralStructs(m_bleConfig.GapConfiguration);
            }
        }

        /// <summary>
        /// Runs after GenerateCode in every mode. The first pass gives each zero-default name that
        /// is still absent the value "0x00u". The second pass gives the three custom names computed
        /// defaults, again only when they are absent.
        /// </summary>
        private void GenerateRestDefaultParameters()
        {
            for (int i = 0; i < MANDATORY_ZERO_PARAMS.Length; i++)
            {
                if (!CodeParameterDictionary.ContainsKey(MANDATORY_ZERO_PARAMS[i]))
                {
                    CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, MANDATORY_ZERO_PARAMS[i], "0x00u");
                }
            }

            for (int i = 0; i < MANDATORY_CUSTOM_PARAMS.Length; i++)
            {
                if (!CodeParameterDictionary.ContainsKey(MANDATORY_CUSTOM_PARAMS[i]))
                {
                    // Stays empty if a name in MANDATORY_CUSTOM_PARAMS has no case below.
                    string defaultValue = string.Empty;
                    switch (MANDATORY_CUSTOM_PARAMS[i])
                    {
                        case DEVICE_ADDRESS_PARAM:
                            // GenerateDeviceAddress also stores SILICON_DEVICE_ADDRESS_PARAM as a
                            // side effect.
                            defaultValue = GenerateDeviceAddress();
                            break;
                        case MTU_SIZE_PARAM:
                            // Default MTU of 512, used when GenerateGeneralGapParams did not run.
                            defaultValue = CyApiUtils.ConvertToHex((ushort)512);
                            break;
                        case SERVICE_CALLBACK_REQUIRED_COUNT_PARAM:
                            // Default callback count of 1, the same lower bound that
                            // GenerateServiceInfo applies.
                            defaultValue = CyApiUtils.ConvertToHex((byte)1);
                            break;
                    }

                    CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, MANDATORY_CUSTOM_PARAMS[i], defaultValue);
                }
            }
        }

        /// <summary>
        /// ORs the byte value of every configured GAP role into one byte. With no roles the result
        /// is zero.
        /// </summary>
        private void GenerateGapRoleValue()
        {
            byte gapRole = 0;
            for (int i = 0; i < m_bleConfig.GapConfiguration.GapRoles.Count; i++)
            {
                gapRole |= (byte)m_bleConfig.GapConfiguration.GapRoles[i];
            }

            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, GAP_ROLE_PARAM, CyApiUtils.ConvertToHex(gapRole));
        }

        /// <summary>
        /// ORs the role type of each role node that holds at least one instance into GATT_ROLE. It
        /// also writes the profile's client instance count, truncated to a byte.
        /// </summary>
        private void GenerateGattDefines()
        {
            byte gattRoles = 0;
            for (int i = 0; i < m_bleConfig.Profile.Nodes.Count; i++)
            {
                BLE_PDL_v2_10.Profiles.CyEGattRole roleType = ((BLE_PDL_v2_10.Profiles.CyProfileRoleExt)m_bleConfig.Profile.Nodes[i]).RoleType;
                if (m_bleConfig.Profile.GetRoleInstCount(roleType) > 0) //Profile has at least one item
                {
                    gattRoles |= (byte)roleType;
                }
            }

            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, CyApiCodeGen.GATT_ROLE_PARAM, CyApiUtils.ConvertToHex(gattRoles));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, CyApiCodeGen.GATT_CLIENT_INST_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)m_bleConfig.Profile.ClientInstCount));
        }

        /// <summary>
        /// Emits bare defines for the profile's services. Each distinct service ID gets one define,
        /// plus a _SERVER or _CLIENT variant the first time that ID appears in each role. For
        /// example, three HID servers and one HID client give three lines: the shortcut,
        /// shortcut_SERVER and shortcut_CLIENT. It also writes the total service count.
        /// </summary>
        private void GenerateServiceDefines()
        {
            StringBuilder sbDefines = new StringBuilder();
            List<BLE_PDL_v2_10.Profiles.CyProfileTreeItem> services = m_bleConfig.Profile.GetAllServices();
            List<string> processedServices = new List<string>();
            List<string> serverInst = new List<string>();
            List<string> clientInst = new List<string>();
            for (int i = 0; i < services.Count; i++)
            {
                string serviceID = services[i].StringID;
                string shortcut = Profiles.CyProfileData.GetServiceShortcut(serviceID);
                // The three lists are kept separately so that a service appearing in both roles
                // still gets both role suffixes, but each only once.
                if (!processedServices.Contains(serviceID))
                {
                    sbDefines.AppendLine(CyApiUtils.GenDefineNoValue(shortcut));
                    processedServices.Add(serviceID);
                }
                if ((services[i].GetGattRoleType() == Profiles.CyEGattRole.SERVER) &&
                    !serverInst.Contains(serviceID))
                {
                    sbDefines.AppendLine(CyApiUtils.GenDefineNoValue(shortcut + SERVICE_SERVER_SUFFIX));
                    serverInst.Add(serviceID);
                }
                if ((services[i].GetGattRoleType() == Profiles.CyEGattRole.CLIENT) &&
                    !clientInst.Contains(serviceID))
                {
                    sbDefines.AppendLine(CyApiUtils.GenDefineNoValue(shortcut + SERVICE_CLIENT_SUFFIX));
                    clientInst.Add(serviceID);
                }
            }
            // Trailing line breaks are trimmed, so the template decides the spacing after the
            // block.
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, DEFINES_PARAM, sbDefines.ToString().TrimEnd(new char[] { '\r', '\n' }));

            // Counts every child of every role node, server and client alike, including repeats of
            // one service. Unlike the callback count below, repeats are not merged.
            int totalServicesCount = 0;
            for (int i = 0; i < m_bleConfig.Profile.Nodes.Count; i++)
            {
                totalServicesCount += m_bleConfig.Profile.Nodes[i].Nodes.Count;
            }
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, TOTAL_SERVICE_COUNT_PARAM, totalServicesCount.ToString());
        }

        /// <summary>
        /// Walks the profile services plus the GAP and GATT services. Per service kind, it either
        /// writes a server struct under its own parameter, collects data for HID, BAS and custom
        /// services, or counts client instances. After the loop it writes counts, multi-instance
        /// lines, index enums, custom service data and the callback count. The handles it emits are
        /// the ones GenerateGattDB assigned.
        /// </summary>
        private void GenerateServiceInfo()
        {
            List<CyApiStruct> hidStructList = new List<CyApiStruct>();
            List<CyApiStruct> basStructList = new List<CyApiStruct>();
            List<Profiles.CyServiceExt> customServerServices = new List<Profiles.CyServiceExt>();
            List<Profiles.CyServiceExt> customClientServices = new List<Profiles.CyServiceExt>();
            byte hidServerCount = 0;
            byte hidClientCount = 0;
            byte hidReportClientCount = 0;
            byte hidReportServerCount = 0;
            byte tempClientCount = 0;
            byte hidServiceIndex = 0;
            byte basServerCount = 0;
            // Shared by HID and BAS servers, so index macro names stay unique across both service
            // kinds.
            List<string> legalNames = new List<string>();
            List<string> hidIndexList = new List<string>();
            List<string> basIndexList = new List<string>();
            List<BLE_PDL_v2_10.Profiles.CyProfileTreeItem> services = m_bleConfig.Profile.GetAllServices();
            BLE_PDL_v2_10.Profiles.CyProfileTreeItem gapService = m_bleConfig.Profile.GetGapService();
            BLE_PDL_v2_10.Profiles.CyProfileTreeItem gattService = m_bleConfig.Profile.GetGattService();
            // GAP and GATT services are appended after the profile services, so they are processed
            // last; they are removed again before the callback count is taken.
            if (gapService != null)
            {
                services.Add(gapService);
            }
            if (gattService != null)
            {
                services.Add(gattService);
            }
            for (int i = 0; i < services.Count; i++)
            {
                BLE_PDL_v2_10.Profiles.CyServiceExt service = (BLE_PDL_v2_10.Profiles.CyServiceExt)services[i];
                string serviceID = service.StringID;
                string structName = GetAPIServiceParamName(serviceID, SERVICE_STRUCT_PARAM);
                string clientStructName = GetAPIServiceParamName(serviceID, SERVICE_CLIENT_STRUCT_PARAM);
                bool isServer = (service.GetGattRoleType() == Profiles.CyEGattRole.SERVER);
                // hidServiceIndex counts HID services of both roles, starting at 1, and names the
                // report array of a server instance. The report counts keep the largest number of
                // Report characteristics seen on each side.
                if (serviceID == "org.bluetooth.service.human_interface_device")
                {
                    hidServiceIndex++;
                    byte reportCharCount = GetReportCharCount(services[i]);
                    if (isServer)
                    {
                        // The unique name is added to legalNames first and then read back as the
                        // list's last item to build NAME_SERVICE_INDEX.
                        legalNames.Add(GenerateServiceMacroName(services[i], legalNames));
                        hidIndexList.Add(legalNames[legalNames.Count - 1] + SERVICE_INDEX_SUFFIX);
                        hidServerCount++;
                        hidReportServerCount = Math.Max(reportCharCount, hidReportServerCount);
                        hidStructList.Add(GenerateHidServiceStruct(service, hidServiceIndex));
                    }
                    else
                    {
                        hidClientCount++;
                        hidReportClientCount = Math.Max(reportCharCount, hidReportClientCount);
                    }
                }
                else if (serviceID == "org.bluetooth.service.battery_service")
                {
                    if (isServer)
                    {
                        legalNames.Add(GenerateServiceMacroName(services[i], legalNames));
                        basIndexList.Add(legalNames[legalNames.Count - 1] + SERVICE_INDEX_SUFFIX);
                        basServerCount++;
                        // BAS servers use the flat layout from GenerateServiceStruct1. All BAS
                        // structs are collected and written together after the loop.
                        basStructList.Add(GenerateServiceStruct1(service));
                    }
                    else
                    {
                        tempClientCount++;
                    }
                }
                else if (serviceID == "org.bluetooth.service.heart_rate" || serviceID == "org.bluetooth.service.device_information")
                {
                    // device_information is matched here first, so it takes the
                    // GenerateServiceStruct2 layout. Client instances of these services get no
                    // struct.
                    if (isServer)
                    {
                        CyApiStruct apiStruct = GenerateServiceStruct2(service);
                        CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, structName, apiStruct.ToString());
                    }
                }
                else if (serviceID == "org.bluetooth.service.link_loss" ||
                    serviceID == "org.bluetooth.service.immediate_alert" ||
                    serviceID == "org.bluetooth.service.current_time" ||
                    serviceID == "org.bluetooth.service.tx_power" ||
                    serviceID == "org.bluetooth.service.device_information" ||
                    serviceID == "org.bluetooth.service.scan_parameters" ||
                    serviceID == "org.bluetooth.service.reference_time_update" ||
                    serviceID == "org.bluetooth.service.next_dst_change" ||
                    serviceID == "org.bluetooth.service.tx_power" ||
                    serviceID == "org.bluetooth.service.generic_attribute" ||
                    serviceID == "org.bluetooth.service.generic_access")
                {
                    // Each server of these services gets the flat layout: the service handle, then
                    // each expected characteristic handle followed by its expected descriptor
                    // handles.
                    if (isServer)
                    {
                        CyApiStruct apiStruct = GenerateServiceStruct1(service);
                        CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, structName, apiStruct.ToString());
                    }
                }
                else if ((serviceID == "org.bluetooth.service.health_thermometer") ||
                         (serviceID == "org.bluetooth.service.glucose") ||
                         (serviceID == "org.bluetooth.service.running_speed_and_cadence") ||
                         (serviceID == "org.bluetooth.service.alert_notification") ||
                         (serviceID == "org.bluetooth.service.blood_pressure") ||
                         (serviceID == "org.bluetooth.service.location_and_navigation") ||
                         (serviceID == "org.bluetooth.service.cycling_power") ||
                         (serviceID == "org.bluetooth.service.cycling_speed_and_cadence") ||
                         (serviceID == "org.bluetooth.service.phone_alert_status") ||
                         (serviceID == "org.bluetooth.service.user_data") ||
                         (serviceID == "org.bluetooth.service.continuous_glucose_monitoring") ||
                         (serviceID == "org.bluetooth.service.bootloader") ||
                         (serviceID == "org.bluetooth.service.weight_scale") ||
                         (serviceID == "org.bluetooth.service.body_composition") ||
                         (serviceID == "org.bluetooth.service.bond_management") ||
                         (serviceID == "org.bluetooth.service.wireless_power_transfer") ||
                         (serviceID == "org.bluetooth.service.apple_notification_center") ||
                         (serviceID == "org.bluetooth.service.indoor_positioning") ||
                         (serviceID == "org.bluetooth.service.http_proxy"))
                {
                    if (isServer)
                    {
                        // These services use the nested layout from GenerateServiceStruct3, in
                        // which each expected characteristic carries a descriptor array.
                        CyApiStruct apiStruct = GenerateServiceStruct3(service);
                        CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, structName, apiStruct.ToString());
                    }
                }
                else if (serviceID == "org.bluetooth.service.pulse_oximeter")
                {
                    if (isServer)
                    {
                        CyApiStruct apiStruct = GenerateServiceStruct3New(service);
                        CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, structName, apiStruct.ToString());
                    }
                }
                else if ((serviceID == "org.bluetooth.service.environmental_sensing")
                    || (serviceID == "org.bluetooth.service.automation_io"))
                {
                    // ESS and AIOS produce their full output in both roles and write it under the
                    // server or client struct name.
                    GenerateServiceStruct4(service, CodeParameterDictionary, isServer ? structName : clientStructName, isServer, m_bleConfig.Profile.ClientInstCount);
                }
                else if (serviceID == "org.bluetooth.service.internet_protocol_support")
                {
                    //This service has no custom code generation, other code generation works generically
                }
                else if (serviceID == "org.bluetooth.service.custom")
                {
                    if (isServer)
                    {
                        // Custom services are only collected here. Their structs and defines are
                        // generated after the loop, so the counts and maximums cover all of them.
                        customServerServices.Add(service);
                    }
                    else
                    {
                        customClientServices.Add(service);
                        // Each client custom service adds one multi-instance line holding its
                        // 16-bit UUID, or 0x0000u when the UUID is not 16-bit.
                        CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, GetAPIServiceParamName("org.bluetooth.service.custom", SERVICE_MULT_INST_PARAM), GenerateCustomMultipleInstanceEntry(service));
                    }
                }
            }
            // The client HID and BAS counts feed GenerateMultipleServiceInstanceEntry, which
            // writes one line fewer than the count it receives.
            CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, GetAPIServiceParamName("org.bluetooth.service.human_interface_device", SERVICE_MULT_INST_PARAM), GenerateMultipleServiceInstanceEntry("org.bluetooth.service.human_interface_device", hidClientCount));
            CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, GetAPIServiceParamName("org.bluetooth.service.battery_service", SERVICE_MULT_INST_PARAM), GenerateMultipleServiceInstanceEntry("org.bluetooth.service.battery_service", tempClientCount));

            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, HID_SERVICE_SERVER_COUNT_PARAM, CyApiUtils.ConvertToHex(hidServerCount));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, HID_SERVICE_CLIENT_COUNT_PARAM, CyApiUtils.ConvertToHex(hidClientCount));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, HID_REPORT_SERVER_COUNT_PARAM, CyApiUtils.ConvertToHex(hidReportServerCount));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, HID_REPORT_CLIENT_COUNT_PARAM, CyApiUtils.ConvertToHex(hidReportClientCount));

            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, BAS_SERVICE_SERVER_COUNT_PARAM, CyApiUtils.ConvertToHex(basServerCount));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, BAS_SERVICE_CLIENT_COUNT_PARAM, CyApiUtils.ConvertToHex(tempClientCount));

            // BAS structs are written with AddToParameterDictionary, but HID structs are appended.
            // This is because GenerateHidServiceStruct already appended the report arrays under
            // the same name, so the report arrays precede the HID service structs in the output.
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, GetAPIServiceParamName("org.bluetooth.service.battery_service", SERVICE_STRUCT_PARAM), CyApiUtils.GenStructListMultiLine(basStructList));
            CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, GetAPIServiceParamName("org.bluetooth.service.human_interface_device", SERVICE_STRUCT_PARAM), CyApiUtils.GenStructListMultiLine(hidStructList));

            // An index enum is emitted only when at least one server instance exists. Its type
            // name comes from SERVICE_INDEX_ENUM_TYPE in lower case.
            if (basIndexList.Count > 0)
            {
                CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, GetAPIServiceParamName("org.bluetooth.service.battery_service", SERVICE_INDEX_PARAM), CyApiUtils.GenEnum(basIndexList, GetAPIServiceParamName("org.bluetooth.service.battery_service", SERVICE_INDEX_ENUM_TYPE).ToLower()));
            }
            if (hidIndexList.Count > 0)
            {
                CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, GetAPIServiceParamName("org.bluetooth.service.human_interface_device", SERVICE_INDEX_PARAM), CyApiUtils.GenEnum(hidIndexList, GetAPIServiceParamName("org.bluetooth.service.human_interface_device", SERVICE_INDEX_ENUM_TYPE).ToLower()));
            }
            // The report index defines were appended once per HID server inside
            // GenerateHidServiceStruct. They are passed to TrimParameterFromDictionary only after
            // all have been added.
            CyApiUtils.TrimParameterFromDictionary(CodeParameterDictionary, HID_REPORT_INDEXES_PARAM);

            // Both counts are truncated to a byte.
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, CUSTOM_SERVICE_SERVER_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)customServerServices.Count));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, CUSTOM_SERVICE_CLIENT_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)customClientServices.Count));
            GenerateCustomServiceServerData(customServerServices);
            GenerateCustomServiceClientData(customClientServices);
            // Server custom services come first in the combined list, then client ones.
            List<Profiles.CyServiceExt> allCustomServices = new List<Profiles.CyServiceExt>(customServerServices);
            allCustomServices.AddRange(customClientServices);
            GenerateCustomServiceDefines(allCustomServices);
            // The callback count is the number of distinct service IDs other than GAP and GATT,
            // and never below 1. For example, HID, HID, BAS, GAP and GATT give two.
            List<string> serviceResolverParams = services.Select(x => x.StringID).Distinct().ToList();
            serviceResolverParams.Remove("org.bluetooth.service.generic_access");
            serviceResolverParams.Remove("org.bluetooth.service.generic_attribute");
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SERVICE_CALLBACK_REQUIRED_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)Math.Max(1, serviceResolverParams.Count)));
        }

        /// <summary>
        /// Turns a service ID into a parameter name. The shortcut is lower-cased, its first letter
        /// is upper-cased, and the result is placed into baseParamName. For example, a shortcut
        /// "ABC" with "{0}Server" gives "AbcServer".
        /// </summary>
        private string GetAPIServiceParamName(string serviceID, string baseParamName)
        {
            string serviceShortcut = Profiles.CyProfileData.GetServiceShortcut(serviceID).ToLower();
            serviceShortcut = serviceShortcut[0].ToString().ToUpper() + serviceShortcut.Substring(1);
            string paramName = String.Format(baseParamName, serviceShortcut);
            return paramName;
        }

        /// <summary>
        /// Counts the direct children whose ID is the Report characteristic; every child is treated
        /// as a characteristic. The result is returned as a byte.
        /// </summary>
        private byte GetReportCharCount(Profiles.CyProfileTreeItem service)
        {
            byte reportCharCount = 0;
            for (int i = 0; i < service.Nodes.Count; i++)
            {
                if (((Profiles.CyCharacteristicExt)service.Nodes[i]).StringID == "org.bluetooth.characteristic.report")
                {
                    reportCharCount++;
                }
            }
            return reportCharCount;
        }

        /// <summary>
        /// Builds one HID server struct. As side effects, it appends this service's report arrays
        /// to the HID server parameter and its report index defines to HID_REPORT_INDEXES_PARAM.
        /// serviceIndex picks the report array name, so several HID services do not collide.
        /// </summary>
        private CyApiStruct GenerateHidServiceStruct(Profiles.CyServiceExt service, int serviceIndex)
        {
            List<CyApiStruct> reportStructList = new List<CyApiStruct>();
            // Three fixed boot report positions. Any that are still null after the scan are filled
            // with an entry whose handles are all invalid, so the struct always has all three.
            CyApiStruct[] bootReports = new CyApiStruct[3];
            StringBuilder reportIndexes = new StringBuilder();
            string serviceNameIndex = CyApiUtils.GetIndentifierName(service);
            string cy_stc_ble_Xs_t = string.Format(SERVICE_STRUCT_TYPE, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower());
            CyApiStruct apiStruct = new CyApiStruct(string.Format(SERVICE_STRUCT_NAME, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower()), CY_STATIC_CONST + cy_stc_ble_Xs_t, Enum.GetValues(typeof(CyEFieldsHidService)).Length);

            apiStruct.Items[(int)CyEFieldsHidService.HID_SERVICE_HANDLE] = CyApiUtils.ConvertToHex(service.GattInfo.Handle);
            apiStruct.Comments[(int)CyEFieldsHidService.HID_SERVICE_HANDLE] = "Handle of the HID service";

            apiStruct.Items[(int)CyEFieldsHidService.REPORT_CHAR_COUNT] = CyApiUtils.ConvertToHex(GetReportCharCount(service));
            apiStruct.Comments[(int)CyEFieldsHidService.REPORT_CHAR_COUNT] = "Number of report characteristics";

            // Points at the report array name built from serviceIndex, the same name
            // GenerateHidServiceReportStruct gives this service's report entries.
            apiStruct.Items[(int)CyEFieldsHidService.REPORT_CHAR_INFO] = String.Format(HID_REPORT_STRUCT_NAME, serviceIndex);
            apiStruct.Comments[(int)CyEFieldsHidService.REPORT_CHAR_INFO] = "Information about report characteristics";

            apiStruct.Comments[(int)CyEFieldsHidService.PROTOCOL_MODE_CHAR_HANDLE] = "Handle of the Protocol Mode characteristic";
            apiStruct.Comments[(int)CyEFieldsHidService.REPORT_MAP_CHAR_HANDLE] = "Handle of the Report Map characteristic";
            apiStruct.Comments[(int)CyEFieldsHidService.REPORT_MAP_EXTRR_DESC_HANDLE] = "Handle of the Report Map External Report Reference descriptor";
            apiStruct.Comments[(int)CyEFieldsHidService.HID_INFORMATION_CHAR_HANDLE] = "Handle of the HID Information characteristic";

            apiStruct.Comments[(int)CyEFieldsHidService.BOOT_RPT_CHAR_INFO] = "Information about boot report characteristics";
            apiStruct.Comments[(int)CyEFieldsHidService.HID_CONTROL_POINT_CHAR_HANDLE] = "Handle of the HID Control Point characteristic";
            // The report index block starts with a comment naming the service, followed by one
            // define per Report characteristic.
            reportIndexes.AppendLine("    " + CyApiUtils.InsertComment(service.DisplayName + " service Report characteristics indexes"));
            for (int i = 0; i < service.Nodes.Count; i++)
            {
                BLE_PDL_v2_10.Profiles.CyCharacteristicExt characteristic = (BLE_PDL_v2_10.Profiles.CyCharacteristicExt)service.Nodes[i];
                string characteristicStringId = characteristic.StringID;
                switch (characteristicStringId)
                {
                    case "org.bluetooth.characteristic.protocol_mode":
                        apiStruct.Items[(int)CyEFieldsHidService.PROTOCOL_MODE_CHAR_HANDLE] = CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle);
                        break;
                    case "org.bluetooth.characteristic.report_map":
                        apiStruct.Items[(int)CyEFieldsHidService.REPORT_MAP_CHAR_HANDLE] = CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle);
                        // Only the External Report Reference descriptor of the Report Map is
                        // recorded. If several match, the last one wins.
                        for (int j = 0; j < characteristic.Nodes.Count; j++)
                        {
                            if (characteristic.Nodes[j].StringID == "org.bluetooth.descriptor.external_report_reference")
                            {
                                apiStruct.Items[(int)CyEFieldsHidService.REPORT_MAP_EXTRR_DESC_HANDLE] = CyApiUtils.ConvertToHex(characteristic.Nodes[j].GattInfo.Handle);
                            }
                        }
                        break;
                    case "org.bluetooth.characteristic.hid_information":
                        apiStruct.Items[(int)CyEFieldsHidService.HID_INFORMATION_CHAR_HANDLE] = CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle);
                        break;
                    case "org.bluetooth.characteristic.hid_control_point":
                        apiStruct.Items[(int)CyEFieldsHidService.HID_CONTROL_POINT_CHAR_HANDLE] = CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle);
                        break;
                    case "org.bluetooth.characteristic.report":
                        // Report characteristics are numbered in the order in which they appear
                        // among the service's children.
                        reportStructList.Add(GenerateHidServiceReportStruct(characteristic, serviceIndex));
                        string name = serviceNameIndex + "_" + CyApiUtils.GetIndentifierName(characteristic);
                        string comment = String.Format(" /* {0} characteristic index */", characteristic.DisplayName);
                        // The first report maps to CY_BLE_HIDS_REPORT and later ones add an
                        // offset. For example, the third report gives "CY_BLE_HIDS_REPORT + 2u".
                        string value = reportStructList.Count == 1 ? "CY_BLE_HIDS_REPORT" : "CY_BLE_HIDS_REPORT + " + (reportStructList.Count - 1) + "u";
                        reportIndexes.AppendLine(CyApiUtils.GenDefine(name, value) + comment);
                        break;
                    case "org.bluetooth.characteristic.boot_keyboard_input_report":
                        bootReports[(int)CyEFieldsHidReportBoot.BOOT_KEYBOARD_INPUT_RPT_CHAR] = GenerateHidServiceReportStruct(characteristic, serviceIndex);
                        break;
                    case "org.bluetooth.characteristic.boot_keyboard_output_report":
                        bootReports[(int)CyEFieldsHidReportBoot.BOOT_KEYBOARD_OUTPUT_RPT_CHAR] = GenerateHidServiceReportStruct(characteristic, serviceIndex);
                        break;
                    case "org.bluetooth.characteristic.boot_mouse_input_report":
                        bootReports[(int)CyEFieldsHidReportBoot.BOOT_MOUSE_INPUT_RPT_CHAR] = GenerateHidServiceReportStruct(characteristic, serviceIndex);
                        break;
                }
            }
            // Absent boot reports are built with a null characteristic, which
            // GenerateHidServiceReportStruct turns into an entry with three invalid handles.
            for (int i = 0; i < bootReports.Length; i++)
            {
                if (bootReports[i] == null)
                {
                    bootReports[i] = GenerateHidServiceReportStruct(null, serviceIndex);
                }
            }
            apiStruct.Items[(int)CyEFieldsHidService.BOOT_RPT_CHAR_INFO] = CyApiUtils.GenPartStructListMultiLine(new List<CyApiStruct>(bootReports), "        ");

            // A slot that no characteristic filled, such as Protocol Mode on a service without it,
            // gets the invalid handle value instead of being left empty in the C initializer.
            for (int i = 0; i < apiStruct.Items.Count; i++)
            {
                if (string.IsNullOrEmpty(apiStruct.Items[i]))
                {
                    apiStruct.Items[i] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";
                }
            }
            // The report array of this HID service is written now, followed by a line break.
            // GenerateServiceInfo appends the service structs under the same name after its loop.
            CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, GetAPIServiceParamName("org.bluetooth.service.human_interface_device", SERVICE_STRUCT_PARAM), CyApiUtils.GenStructListMultiLine(reportStructList) + Environment.NewLine);
            CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, HID_REPORT_INDEXES_PARAM, reportIndexes.ToString());
            return apiStruct;
        }

        /// <summary>
        /// Builds one report entry holding the characteristic value handle, its CCCD handle and its
        /// Report Reference handle, each defaulting to the invalid value. A null characteristic
        /// gives an entry with all three invalid; this is used for missing boot reports. Every
        /// entry of one HID service carries the same array name.
        /// </summary>
        private CyApiStruct GenerateHidServiceReportStruct(BLE_PDL_v2_10.Profiles.CyCharacteristicExt characteristic, int serviceIndex)
        {
            CyApiStruct apiStruct = new CyApiStruct(string.Format(HID_REPORT_STRUCT_NAME, serviceIndex), CY_STATIC_CONST + HID_REPORT_STRUCT_TYPE, Enum.GetValues(typeof(CyEFieldsHidReport)).Length);

            apiStruct.Items[(int)CyEFieldsHidReport.REPORT_CHAR_HANDLE] = (characteristic != null) ? CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle) : "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";
            apiStruct.Comments[(int)CyEFieldsHidReport.REPORT_CHAR_HANDLE] = "Handle of the Report characteristic value";

            apiStruct.Items[(int)CyEFieldsHidReport.CLIENT_CHAR_CONFIG_DESC_HANDLE] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";
            apiStruct.Items[(int)CyEFieldsHidReport.REPORT_REFERENCE_DESC_HANDLE] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";
            apiStruct.Comments[(int)CyEFieldsHidReport.CLIENT_CHAR_CONFIG_DESC_HANDLE] = "Handle of the Client Characteristic Configuration descriptor";
            apiStruct.Comments[(int)CyEFieldsHidReport.REPORT_REFERENCE_DESC_HANDLE] = "Handle of the Report Reference descriptor";

            if (characteristic != null)
            {
                for (int i = 0; i < characteristic.Nodes.Count; i++)
                {
                    // Every child is cast to CyDescriptorExt. Only CCCD and Report Reference are
                    // recorded, and a later match overwrites an earlier one.
                    BLE_PDL_v2_10.Profiles.CyDescriptorExt descriptor = (BLE_PDL_v2_10.Profiles.CyDescriptorExt)characteristic.Nodes[i];
                    switch (descriptor.StringID)
                    {
                        //No more descriptors are supported
                        case "org.bluetooth.descriptor.gatt.client_characteristic_configuration":
                            apiStruct.Items[(int)CyEFieldsHidReport.CLIENT_CHAR_CONFIG_DESC_HANDLE] = CyApiUtils.ConvertToHex(descriptor.GattInfo.Handle);
                            break;
                        case "org.bluetooth.descriptor.report_reference":
                            apiStruct.Items[(int)CyEFieldsHidReport.REPORT_REFERENCE_DESC_HANDLE] = CyApiUtils.ConvertToHex(descriptor.GattInfo.Handle);
                            break;
                    }
                }
            }
            return apiStruct;
        }

        /// <summary>
        /// Emits instanceCount - 1 placeholder lines, each with both handles invalid and the
        /// service UUID constant. One or zero instances give an empty string, and three give two
        /// lines.
        /// </summary>
        private string GenerateMultipleServiceInstanceEntry(string serviceID, Int32 instanceCount)
        {
            StringBuilder sb = new StringBuilder();

            String serviceShortcut = CyProfileData.GetServiceShortcut(serviceID);
            for (int i = 0; i < instanceCount - 1; i++)
            {
                sb.Append("        ");
                // The doubled braces are escapes, so each line reads {{INVALID, INVALID},
                // CY_BLE_UUID_<shortcut>_SERVICE}, with the trailing comma.
                sb.AppendFormat("{{{{{0}, {0}}}, CY_BLE_UUID_{1}_SERVICE}},", "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE", serviceShortcut).AppendLine();
            }
            // Trim removes the indent of the first line and the final line break.
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Produces one indented placeholder line for a client custom service. It keeps its
        /// trailing line break, so successive appends land on separate lines.
        /// </summary>
        private string GenerateCustomMultipleInstanceEntry(Profiles.CyServiceExt service)
        {
            StringBuilder sb = new StringBuilder();

            string UUID = service.UUIDLength == BLE_PDL_v2_10.Profiles.CyEUuidLength.BIT_16 ? CyApiUtils.FormatUuidApi(service.GetUUID(BLE_PDL_v2_10.Profiles.CyEUuidLength.BIT_16)) : "0x0000u";
            sb.Append("        ");
            sb.AppendFormat("{{{{{0}, {0}}}, {1}}},", "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE", UUID).AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Returns the identifier name of the service, or that name with _2, _3 and so on appended
        /// until it is not in existingNames. For example, with NAME and NAME_2 present the result
        /// is NAME_3. The caller must add the result to the list itself.
        /// </summary>
        private string GenerateServiceMacroName(Profiles.CyProfileTreeItem service, List<string> existingNames)
        {
            string serviceName = CyApiUtils.GetIndentifierName(service);
            string serviceNameIndex = serviceName;
            // Starts at 2, so the first repeat becomes NAME_2 while the original keeps the bare
            // name.
            int appendix = 2;
            while (existingNames.Contains(serviceNameIndex))
            {
                serviceNameIndex = serviceName + "_" + (appendix++).ToString();
            }
            return serviceNameIndex;
        }

        /// <summary>
        /// Same scheme as GenerateServiceMacroName, but the candidate is parentName_childName. It
        /// is used for characteristics under a service name and for descriptors under a
        /// characteristic name.
        /// </summary>
        private string GenerateCharacteristicMacroName(Profiles.CyProfileTreeItem characteristic, string parentName, List<string> existingNames)
        {
            string charName = CyApiUtils.GetIndentifierName(characteristic);
            charName = parentName + "_" + charName;
            string charNameIndex = charName;
            int appendix = 2;
            while (existingNames.Contains(charNameIndex))
            {
                charNameIndex = charName + "_" + (appendix++).ToString();
            }
            return charNameIndex;
        }

        /// <summary>
        /// Flat layout: the service handle, then, for each characteristic that
        /// GetServiceBaseCharacteristics expects, its handle followed by one slot per expected
        /// descriptor. Two expected characteristics, the first with one descriptor, give four
        /// fields. Attributes not present in the profile keep the invalid handle value.
        /// </summary>
        private CyApiStruct GenerateServiceStruct1(Profiles.CyServiceExt service)
        {
            string cy_stc_ble_Xs_t = string.Format(SERVICE_STRUCT_TYPE, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower());
            string cy_ble_Xs = string.Format(SERVICE_STRUCT_NAME, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower());
            CyServiceCharacteristicsCharacteristic[] baseCharacteristics = service.GetServiceBaseCharacteristics();
            // The field count must equal the number of slots filled below: one for the service,
            // one per expected characteristic and one per expected descriptor.
            int fieldCount = 1 + baseCharacteristics.Length;
            for (int i = 0; i < baseCharacteristics.Length; i++)
            {
                CyServiceCharacteristicsCharacteristic baseChar = baseCharacteristics[i];
                if (baseChar != null && baseChar.Descriptors != null)
                {
                    fieldCount += baseChar.Descriptors.Length;  //Add number of assumed descriptors by service
                }
            }
            CyApiStruct structStruct = new CyApiStruct(cy_ble_Xs, CY_STATIC_CONST + cy_stc_ble_Xs_t, fieldCount);

            int idx = 0;
            structStruct.Items[idx] = CyApiUtils.ConvertToHex(service.GattInfo.Handle);
            structStruct.Comments[idx++] = string.Format(ResourceGen.ApiCommentServiceHandle, Profiles.CyProfileData.GetServiceShortcut(service.StringID));
            for (int i = 0; i < baseCharacteristics.Length; i++)
            {
                Profiles.CyCharacteristicExt characteristic = null;
                CyServiceCharacteristicsCharacteristic charAssumption = baseCharacteristics[i];
                structStruct.Items[idx] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE"; //Assume attribute not found
                // Takes the first child whose ID matches the expected type; later instances of the
                // same characteristic are not used.
                for (int j = 0; j < service.Nodes.Count; j++)
                {
                    if (service.Nodes[j].StringID == charAssumption.type)
                    {
                        characteristic = (Profiles.CyCharacteristicExt)service.Nodes[j];
                        structStruct.Items[idx] = CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle);
                        break;
                    }
                }
                structStruct.Comments[idx++] = string.Format(ResourceGen.ApiCommentCharacteristicHandle, charAssumption.name);

                //Black-box case - descriptor not found in given characteristic
                if (charAssumption.Descriptors != null)
                {
                    for (int j = 0; j < charAssumption.Descriptors.Length; j++)
                    {
                        CyServiceCharacteristicDescriptorBase descAssumption = charAssumption.Descriptors[j];
                        structStruct.Items[idx] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";
                        // Descriptors are searched only when the characteristic was found.
                        // Otherwise all its descriptor slots stay invalid but still receive their
                        // comments.
                        if (characteristic != null)
                        {
                            for (int k = 0; k < characteristic.Nodes.Count; k++)
                            {
                                if (characteristic.Nodes[k].StringID == descAssumption.type)
                                {
                                    Profiles.CyDescriptorExt descriptor = (Profiles.CyDescriptorExt)characteristic.Nodes[k];
                                    structStruct.Items[idx] = CyApiUtils.ConvertToHex(descriptor.GattInfo.Handle);
                                    break;
                                }
                            }
                        }
                        structStruct.Comments[idx++] = string.Format(ResourceGen.ApiCommentDescriptorHandle, descAssumption.name);
                    }
                }
            }
            return structStruct;
        }

        /// <summary>
        /// Like GenerateServiceStruct1, except that all characteristic handles go into one nested
        /// array in the second field, followed by the expected descriptor handles laid out flat.
        /// For example, expected characteristics A and B with one and two descriptors give five
        /// fields: the service handle, {A, B}, then three descriptor handles.
        /// </summary>
        private CyApiStruct GenerateServiceStruct2(Profiles.CyServiceExt service)
        {
            string cy_stc_ble_Xs_t = string.Format(SERVICE_STRUCT_TYPE, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower());
            string cy_ble_Xs = string.Format(SERVICE_STRUCT_NAME, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower());
            CyServiceCharacteristicsCharacteristic[] baseCharacteristics = service.GetServiceBaseCharacteristics();
            int charCount = baseCharacteristics.Length;
            int descCount = 0;
            for (int i = 0; i < baseCharacteristics.Length; i++)
            {
                CyServiceCharacteristicsCharacteristic baseChar = baseCharacteristics[i];
                if (baseChar != null && baseChar.Descriptors != null)
                {
                    descCount += baseChar.Descriptors.Length;  //Add number of assumed descriptors by service
                }
            }
            // One field for the service handle plus one per expected descriptor; the increment
            // adds the nested characteristic-handle array.
            int charHandlesCount = 1 + descCount;
            charHandlesCount++; //Array of characteristic handles
            CyApiStruct structStruct = new CyApiStruct(cy_ble_Xs, CY_STATIC_CONST + cy_stc_ble_Xs_t, charHandlesCount);
            CyApiStruct charHandlesStruct = new CyApiStruct(cy_ble_Xs, CY_CONST + cy_stc_ble_Xs_t, charCount);

            int charHandlesIndex = 0;
            for (int i = 0; i < baseCharacteristics.Length; i++)
            {
                Profiles.CyCharacteristicExt characteristic = null;
                CyServiceCharacteristicsCharacteristic charAssumption = baseCharacteristics[i];
                charHandlesStruct.Items[charHandlesIndex] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE"; //Assume attribute not found
                for (int j = 0; j < service.Nodes.Count; j++)
                {
                    if (service.Nodes[j].StringID == charAssumption.type)
                    {
                        characteristic = (Profiles.CyCharacteristicExt)service.Nodes[j];
                        charHandlesStruct.Items[charHandlesIndex] = CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle);
                        break;
                    }
                }
                charHandlesStruct.Comments[charHandlesIndex++] = string.Format(ResourceGen.ApiCommentCharacteristicHandle, charAssumption.name);
            }
            // Only the body of this helper struct is used. It is rendered without a header, with
            // the surrounding spaces and commas trimmed, so it nests inside the outer initializer.
            string charHandles = CyApiUtils.GenStructWithoutHeader(charHandlesStruct, "    ").Trim(new char[] { ' ', ',' });


            int idx = 0;
            structStruct.Items[idx] = CyApiUtils.ConvertToHex(service.GattInfo.Handle);
            structStruct.Comments[idx++] = string.Format(ResourceGen.ApiCommentServiceHandle, Profiles.CyProfileData.GetServiceShortcut(service.StringID));

            structStruct.Items[idx++] = charHandles;
            // A second pass over the expected characteristics finds each one again and fills the
            // descriptor slots in the same order in which their count was taken.
            for (int i = 0; i < baseCharacteristics.Length; i++)
            {
                Profiles.CyCharacteristicExt characteristic = null;
                CyServiceCharacteristicsCharacteristic charAssumption = baseCharacteristics[i];
                for (int j = 0; j < service.Nodes.Count; j++)
                {
                    if (service.Nodes[j].StringID == charAssumption.type)
                    {
                        characteristic = (Profiles.CyCharacteristicExt)service.Nodes[j];
                        break;
                    }
                }

                //Black-box case - descriptor not found in given characteristic
                if (charAssumption.Descriptors != null)
                {
                    for (int j = 0; j < charAssumption.Descriptors.Length; j++)
                    {
                        CyServiceCharacteristicDescriptorBase descAssumption = charAssumption.Descriptors[j];
                        structStruct.Items[idx] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";
                        if (characteristic != null)
                        {
                            for (int k = 0; k < characteristic.Nodes.Count; k++)
                            {
                                if (characteristic.Nodes[k].StringID == descAssumption.type)
                                {
                                    Profiles.CyDescriptorExt descriptor = (Profiles.CyDescriptorExt)characteristic.Nodes[k];
                                    structStruct.Items[idx] = CyApiUtils.ConvertToHex(descriptor.GattInfo.Handle);
                                    break;
                                }
                            }
                        }
                        structStruct.Comments[idx++] = string.Format(ResourceGen.ApiCommentDescriptorHandle, descAssumption.name);
                    }
                }
            }
            return structStruct;
        }

        /// <summary>
        /// Nested layout: the outer struct holds the service handle and one array with an entry per
        /// expected characteristic. Each entry holds the characteristic handle and the descriptor
        /// handles, padded to the largest descriptor count of any expected characteristic, so all
        /// entries share one shape. Attributes not present in the profile stay invalid.
        /// </summary>
        private CyApiStruct GenerateServiceStruct3(Profiles.CyServiceExt service)
        {
            string cy_stc_ble_Xs_t = string.Format(SERVICE_STRUCT_TYPE, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower());
            string cy_ble_Xs = string.Format(SERVICE_STRUCT_NAME, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower());
            CyServiceCharacteristicsCharacteristic[] baseCharacteristics = service.GetServiceBaseCharacteristics();
            int charCount = baseCharacteristics.Length;
            int maxDescCount = 0;
            for (int i = 0; i < baseCharacteristics.Length; i++)
            {
                CyServiceCharacteristicsCharacteristic baseChar = baseCharacteristics[i];
                if (baseChar != null && baseChar.Descriptors != null)
                {
                    maxDescCount = Math.Max(maxDescCount, baseChar.Descriptors.Length);  //Add max assumed number of descriptors by service
                }
            }
            const int charCrossRefFieldCount = 1;
            // Only two outer fields exist; the whole per-characteristic array goes into the second
            // one as nested text.
            CyApiStruct structStruct = new CyApiStruct(cy_ble_Xs, CY_STATIC_CONST + cy_stc_ble_Xs_t, 1 + charCrossRefFieldCount); //1 = service serviceHandle
            structStruct.Items[0] = CyApiUtils.ConvertToHex(service.GattInfo.Handle);
            structStruct.Comments[0] = string.Format(ResourceGen.ApiCommentServiceHandle, Profiles.CyProfileData.GetServiceShortcut(service.StringID));

            CyApiStruct charCrossRefStruct = new CyApiStruct(cy_ble_Xs, cy_stc_ble_Xs_t, charCount);

            for (int i = 0; i < baseCharacteristics.Length; i++)
            {
                // For glucose and blood pressure, when no expected characteristic has more than
                // one descriptor, descriptor handles sit directly after the characteristic handle.
                // Every other case nests them in an array that forms the entry's second field.
                bool fixedCountAssumption = (maxDescCount <= 1) && ((service.StringID == "org.bluetooth.service.glucose") || (service.StringID == "org.bluetooth.service.blood_pressure"));
                // The flat case has 1 + maxDescCount fields, and the nested case always has two:
                // the handle and the descriptor array.
                int fieldCount = (fixedCountAssumption) ? 1 + maxDescCount : 2;

                CyApiStruct charStruct = new CyApiStruct(cy_ble_Xs, cy_stc_ble_Xs_t, fieldCount);
                // Sized to maxDescCount for every characteristic, so one with fewer expected
                // descriptors still emits invalid handles in the remaining slots. For example,
                // with maxDescCount 2, a characteristic with none gives {INVALID, INVALID}.
                CyApiStruct charInnerStruct = new CyApiStruct(cy_ble_Xs, cy_stc_ble_Xs_t, maxDescCount);

                Profiles.CyCharacteristicExt characteristic = null;
                CyServiceCharacteristicsCharacteristic charAssumption = baseCharacteristics[i];
                charStruct.Items[0] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE"; //Assume attribute not found
                charStruct.Comments[0] = string.Format(ResourceGen.ApiCommentCharacteristicHandle, charAssumption.name);
                charStruct.Comment = charAssumption.name + " characteristic";
                for (int j = 0; j < service.Nodes.Count; j++)
                {
                    if (service.Nodes[j].StringID == charAssumption.type)
                    {
                        characteristic = (Profiles.CyCharacteristicExt)service.Nodes[j];
                        charStruct.Items[0] = CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle);
                        charStruct.Comment = characteristic.DisplayName + " characteristic";
                        break;
                    }
                }
                for (int j = 0; j < maxDescCount; j++)
                {
                    charInnerStruct.Items[j] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";
                }
                charInnerStruct.Comment = "Array of Descriptors handles";

                if (charAssumption.Descriptors != null)
                {
                    for (int j = 0; j < charAssumption.Descriptors.Length; j++)
                    {

                        CyServiceCharacteristicDescriptorBase descAssumption = charAssumption.Descriptors[j];
                        if (characteristic != null)
                        {
                            for (int k = 0; k < characteristic.Nodes.Count; k++)
                            {
                                if (characteristic.Nodes[k].StringID == descAssumption.type)
                                {
                                    Profiles.CyDescriptorExt descriptor = (Profiles.CyDescriptorExt)characteristic.Nodes[k];
                                    charInnerStruct.Items[j] = CyApiUtils.ConvertToHex(descriptor.GattInfo.Handle);
                                    break;
                                }
                            }
                        }
                        charInnerStruct.Comments[j] = string.Format(ResourceGen.ApiCommentDescriptorHandle, descAssumption.name);
                    }
                }

                if (fixedCountAssumption)
                {
                    for (int j = 0; j < charInnerStruct.Items.Count; j++)
                    {
                        charStruct.Items[1 + j] = charInnerStruct.Items[j];
                        charStruct.Comments[1 + j] = charInnerStruct.Comments[j];
                    }
                }
                else
                {
                    // The descriptor array is rendered as nested text with a deeper indent and
                    // placed in the second field.
                    charStruct.Items[1] = CyApiUtils.GenStructWithoutHeader(charInnerStruct, "            ").Trim(new char[] { ' ', ',' });
                }
                charCrossRefStruct.Items[i] = CyApiUtils.GenStructWithoutHeader(charStruct, "        ").Trim(new char[] { ' ', ',' });
            }
            structStruct.Items[1] = CyApiUtils.GenStructWithoutHeader(charCrossRefStruct, "    ").Trim(new char[] { ' ', ',' });
            return structStruct;
        }

        /// <summary>
        /// Variant of the nested layout used for pulse oximeter that writes named fields:
        /// serviceHandle, then one charInfo[i] per expected characteristic holding charHandle and
        /// descrHandle[0] up to descrHandle[maxDescCount - 1]. For example, three expected
        /// characteristics with maxDescCount 2 give four outer fields, each inner one having three.
        /// </summary>
        private CyApiStruct GenerateServiceStruct3New(Profiles.CyServiceExt service)
        {
            string cy_stc_ble_Xs_t = string.Format(SERVICE_STRUCT_TYPE, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower());
            string cy_ble_Xs = string.Format(SERVICE_STRUCT_NAME, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower());
            CyServiceCharacteristicsCharacteristic[] baseCharacteristics = service.GetServiceBaseCharacteristics();
            int charCount = baseCharacteristics.Length;
            int maxDescCount = 0;
            for (int i = 0; i < baseCharacteristics.Length; i++)
            {
                CyServiceCharacteristicsCharacteristic baseChar = baseCharacteristics[i];
                if (baseChar != null && baseChar.Descriptors != null)
                {
                    maxDescCount = Math.Max(maxDescCount, baseChar.Descriptors.Length);  //Add max assumed number of descriptors by service
                }
            }

            int fieldCount = 1 + charCount;
            CyApiStruct structStruct = new CyApiStruct(cy_ble_Xs, CY_STATIC_CONST + cy_stc_ble_Xs_t, fieldCount); //1 = service serviceHandle
            structStruct.FieldNames[0] = "serviceHandle";
            structStruct.Items[0] = CyApiUtils.ConvertToHex(service.GattInfo.Handle);
            structStruct.Comments[0] = string.Format(ResourceGen.ApiCommentServiceHandle, Profiles.CyProfileData.GetServiceShortcut(service.StringID));

            CyApiStruct charCrossRefStruct = new CyApiStruct(cy_ble_Xs, cy_stc_ble_Xs_t, charCount);

            for (int i = 0; i < baseCharacteristics.Length; i++)
            {
                int innerFieldCount = 1 + maxDescCount;
                CyApiStruct charInnerStruct = new CyApiStruct(cy_ble_Xs, cy_stc_ble_Xs_t, innerFieldCount);
                CyApiStruct descCrossRefStruct = new CyApiStruct(cy_ble_Xs, cy_stc_ble_Xs_t, maxDescCount);

                Profiles.CyCharacteristicExt characteristic = null;
                CyServiceCharacteristicsCharacteristic charAssumption = baseCharacteristics[i];
                charInnerStruct.FieldName = string.Format("charInfo[{0}]", i);
                charInnerStruct.FieldNames[0] = "charHandle";
                charInnerStruct.Items[0] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE"; //Assume attribute not found
                charInnerStruct.Comments[0] = string.Format(ResourceGen.ApiCommentCharacteristicHandle, charAssumption.name);
                charInnerStruct.Comment = charAssumption.name + " characteristic";
                for (int j = 0; j < service.Nodes.Count; j++)
                {
                    if (service.Nodes[j].StringID == charAssumption.type)
                    {
                        characteristic = (Profiles.CyCharacteristicExt)service.Nodes[j];
                        charInnerStruct.Items[0] = CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle);
                        charInnerStruct.Comment = characteristic.DisplayName + " characteristic";
                        break;
                    }
                }

                // Descriptor slots are pre-filled with invalid handles, so unmatched positions are
                // still emitted.
                for (int j = 0; j < maxDescCount; j++)
                {
                    descCrossRefStruct.FieldNames[j] = string.Format("descrHandle[{0}]", j);
                    descCrossRefStruct.Items[j] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";
                }

                if (charAssumption.Descriptors != null)
                {
                    for (int j = 0; j < charAssumption.Descriptors.Length; j++)
                    {
                        CyServiceCharacteristicDescriptorBase descAssumption = charAssumption.Descriptors[j];
                        if (characteristic != null)
                        {
                            for (int k = 0; k < characteristic.Nodes.Count; k++)
                            {
                                if (characteristic.Nodes[k].StringID == descAssumption.type)
                                {
                                    Profiles.CyDescriptorExt descriptor = (Profiles.CyDescriptorExt)characteristic.Nodes[k];
                                    descCrossRefStruct.Items[j] = CyApiUtils.ConvertToHex(descriptor.GattInfo.Handle);
                                    break;
                                }
                            }
                        }
                        descCrossRefStruct.Comments[j] = string.Format(ResourceGen.ApiCommentDescriptorHandle, descAssumption.name);
                    }
                }

                // Copies the descriptor slots in after the characteristic handle, each shifted by
                // one position.
                for (int j = 0; j < descCrossRefStruct.Items.Count; j++)
                {
                    charInnerStruct.FieldNames[1 + j] = descCrossRefStruct.FieldNames[j];
                    charInnerStruct.Items[1 + j] = descCrossRefStruct.Items[j];
                    charInnerStruct.Comments[1 + j] = descCrossRefStruct.Comments[j];
                }

                charCrossRefStruct.Items[i] = CyApiUtils.GenStructWithoutHeader(charInnerStruct, "    ").Trim(new char[] { ' ', ',' });
            }

            // Copies each rendered characteristic entry into its own outer field after
            // serviceHandle, instead of nesting all of them in one field as GenerateServiceStruct3
            // does.
            for (int k = 0; k < charCrossRefStruct.Items.Count; k++)
            {
                structStruct.Items[1 + k] = charCrossRefStruct.Items[k];
                structStruct.Comments[1 + k] = charCrossRefStruct.Comments[k];
            }

            return structStruct;
        }

        /// <summary>
        /// Writes the full text for ESS or AIOS in either role under serviceParamName: instance
        /// arrays per characteristic, an array of instance counts per expected characteristic, and
        /// the service struct, repeated once per client instance on the client side. Unlike the
        /// other builders, it collects every child that matches an expected type, so two instances
        /// of one characteristic are both emitted. It also writes the characteristic count
        /// parameter.
        /// </summary>
        private void GenerateServiceStruct4(Profiles.CyServiceExt service, Dictionary<string, string> codeParameterDictionary, string serviceParamName, bool isServer, int clientInstCount)
        {
            // charCount holds the service shortcut here. For example, with "ABC" on a server the
            // names become cy_stc_ble_abcs_char_t, cy_ble_abcsCharInstances and the prefix
            // abcsCharIdx.
            string charCount = Profiles.CyProfileData.GetServiceShortcut(service.StringID);
            string typeSuffix = isServer ? "s" : "c";
            string xsChar = string.Format("cy_stc_ble_{0}{1}_char_t", charCount.ToLower(), typeSuffix.ToLower());
            string charStructName = string.Format("cy_ble_{0}{1}CharInstances", charCount.ToLower(), typeSuffix);
            string charleStructPrefix = string.Format("{0}{1}CharIdx", charCount.ToLower(), typeSuffix);
            string charCountParameter = String.Format(SERVICE_CHAR_COUNT_PARAM, GetAPIServiceParamName(service.StringID, "{0}"), isServer ? "s" : "c");

            StringBuilder sb = new StringBuilder();
            string ccs_stc_ble_Xs_t = string.Format(isServer ? SERVICE_STRUCT_TYPE : SERVICE_CLIENT_STRUCT_TYPE, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower());
            string cy_ble_Xs = string.Format(isServer ? SERVICE_STRUCT_NAME : SERVICE_CLIENT_STRUCT_NAME, Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToLower());
            // The server service struct uses the conditional const prefix; client structs are
            // plain static.
            string staticType = isServer ? CY_STATIC_CONST : "static ";
            CyServiceCharacteristicsCharacteristic[] baseCharacteristics = service.GetServiceBaseCharacteristics();
            int charArryItemCount = baseCharacteristics.Length;
            int maxDescCount = 0;
            for (int i = 0; i < baseCharacteristics.Length; i++)
            {
                CyServiceCharacteristicsCharacteristic baseChar = baseCharacteristics[i];
                if (baseChar != null && baseChar.Descriptors != null)
                {
                    maxDescCount = Math.Max(maxDescCount, baseChar.Descriptors.Length);  //Add max assumed number of descriptors by service
                }
            }

            // One byte per expected characteristic, holding how many matching instances the
            // service has.
            List<byte> charElementCount = new List<byte>();

            const int serviceServerFieldCount = 2;
            CyApiStruct serviceStruct = new CyApiStruct(cy_ble_Xs, staticType + ccs_stc_ble_Xs_t, serviceServerFieldCount);
            // The service struct is written as designated initializer text. Its second field
            // receives the characteristic reference list after the loop.
            serviceStruct.Items[0] = ".serviceHandle" + "   = " + CyApiUtils.ConvertToHex(service.GattInfo.Handle);
            serviceStruct.Comments[0] = string.Format(ResourceGen.ApiCommentServiceHandle, Profiles.CyProfileData.GetServiceShortcut(service.StringID));

            CyApiStruct charCrossRefStruct = new CyApiStruct(cy_ble_Xs, ccs_stc_ble_Xs_t, charArryItemCount);

            for (int i = 0; i < baseCharacteristics.Length; i++)
            {
                int innerFieldCount = 2;

                CyApiStruct charStruct = new CyApiStruct(cy_ble_Xs, ccs_stc_ble_Xs_t, 1);
                // Defaults used when no instance is found: NULL on the server, and a designated
                // NULL pointer on the client.
                charStruct.Items[0] = isServer ? "NULL" : string.Format(".charInfoAddr[{0}] = {{.charInfoPtr = {1}}}", i, "NULL");
                charStruct.Comments[0] = string.Format(ResourceGen.ApiCommentCharacteristicHandle, baseCharacteristics[i].name);
                List<CyApiStruct> charInnerStruct = new List<CyApiStruct>();
                Profiles.CyCharacteristicExt characteristic = null;
                CyServiceCharacteristicsCharacteristic charAssumption = baseCharacteristics[i];
                // There is no break here. Every child matching the expected type becomes one more
                // instance struct named with the prefix plus i, so all instances of one
                // characteristic share that name.
                for (int j = 0; j < service.Nodes.Count; j++)
                {
                    if (service.Nodes[j].StringID == charAssumption.type)
                    {
                        characteristic = (Profiles.CyCharacteristicExt)service.Nodes[j];
                        CyApiStruct _charInnerStruct = new CyApiStruct(charleStructPrefix + i, "static " + xsChar, innerFieldCount);
                        charInnerStruct.Add(_charInnerStruct);

                        CyApiStruct descCrossRefStruct = new CyApiStruct(cy_ble_Xs, ccs_stc_ble_Xs_t, maxDescCount);
                        _charInnerStruct.Comments[0] = string.Format(ResourceGen.ApiCommentCharacteristicHandle, characteristic.DisplayName);
                        if (isServer)
                        {
                            _charInnerStruct.Items[0] = CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle);
                            // On the server, the pointer targets element 0 of this
                            // characteristic's instance array.
                            charStruct.Items[0] = string.Format("&{0}{1}[0]", charleStructPrefix, i);
                        }
                        else
                        {
                            // On the client, the pointer keeps a literal $index, replaced later
                            // once per client instance. For characteristic 0 this gives
                            // &abccCharIdx0[0][0], &abccCharIdx0[1][0] and so on.
                            charStruct.Items[0] = string.Format(".charInfoAddr[{0}] = {{.charInfoPtr = &{1}{0}[$index][0]}}", i, charleStructPrefix);
                        }
                        for (int k = 0; k < maxDescCount; k++)
                        {
                            descCrossRefStruct.Items[k] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";
                        }
                        descCrossRefStruct.Comment = "Array of Descriptors handles";

                        if (charAssumption.Descriptors != null)
                        {
                            // Records descriptor nodes already placed. When the expected list
                            // names one descriptor type twice, the second slot then takes the next
                            // matching node rather than the same one.
                            List<Profiles.CyProfileTreeItem> addedDescriptors = new List<Profiles.CyProfileTreeItem>();
                            for (int k = 0; k < charAssumption.Descriptors.Length; k++)
                            {
                                CyServiceCharacteristicDescriptorBase descAssumption = charAssumption.Descriptors[k];
                                if (descAssumption != null)
                                {
                                    for (int l = 0; l < characteristic.Nodes.Count; l++)
                                    {
                                        if (characteristic.Nodes[l].StringID == descAssumption.type && !addedDescriptors.Contains(characteristic.Nodes[l]))
                                        {
                                            Profiles.CyDescriptorExt descriptor = (Profiles.CyDescriptorExt)characteristic.Nodes[l];
                                            descCrossRefStruct.Items[k] = CyApiUtils.ConvertToHex(descriptor.GattInfo.Handle);
                                            addedDescriptors.Add(descriptor);
                                            break;
                                        }
                                    }
                                    descCrossRefStruct.Comments[k] = string.Format(ResourceGen.ApiCommentDescriptorHandle, descAssumption.name);
                                }
                            }
                        }
                        _charInnerStruct.Items[1] = CyApiUtils.GenStructWithoutHeader(descCrossRefStruct, "            ").Trim(new char[] { ' ', ',' });
                    }
                    // Runs for every child examined, not only for matches. The result is the same
                    // each time, because charStruct changes only on a match.
                    if (isServer)
                    {
                        charCrossRefStruct.Items[i] = CyApiUtils.GenStructWithoutHeader(charStruct, "        ").Trim(new char[] { ' ', ',' });
                    }
                    else
                    {
                        charCrossRefStruct.Items[i] = charStruct.Items[0];
                        charCrossRefStruct.Comments[i] = charStruct.Comments[0];
                    }
                }
                // The count is recorded even when it is zero, which keeps the count array aligned
                // with the expected characteristics.
                charElementCount.Add((byte)charInnerStruct.Count); //How many instances of given characteristic there are
                if (charInnerStruct.Count > 0)
                {
                    sb.AppendLine(CyApiUtils.InsertComment(baseCharacteristics[i].name + " characteristic data"));
                    if (isServer)
                    {
                        sb.AppendLine(CyApiUtils.GenStructListMultiLine(charInnerStruct));
                    }
                    else
                    {
                        CyApiStruct firstStruct = charInnerStruct[0];
                        // On the client, only a declaration is written: a two-dimensional array
                        // sized by CY_BLE_CONFIG_GATTC_COUNT and the instance count, with no
                        // initializer.
                        sb.AppendLine(CyApiUtils.GenArrayHeaderDecl2D(firstStruct.StructType, firstStruct.StructName, "CY_BLE_CONFIG_GATTC_COUNT", CyApiUtils.ConvertToHex((byte)charInnerStruct.Count)));
                    }
                }
            }
            if (isServer)
            {
                serviceStruct.Items[1] = CyApiUtils.GenStructWithoutHeader(charCrossRefStruct, "    ").Trim(new char[] { ' ', ',' });
            }
            else
            {
                // The client text also loses braces and line breaks at its ends, because its items
                // are designated pointer initializers rather than nested structs.
                serviceStruct.Items[1] = CyApiUtils.GenStructWithoutHeader(charCrossRefStruct, "    ").Trim(new char[] { '{', '}', ' ', ',', '\r', '\n' });
            }

            // The count array takes the opposite prefixes from the service struct: plain static on
            // the server and conditional const on the client.
            string prefix = isServer ? "static " : CY_STATIC_CONST;
            string stringID = Profiles.CyProfileData.GetServiceShortcut(service.StringID).ToUpper();
            sb.AppendLine(CyApiUtils.InsertComment("Number of " + stringID + " characteristics instances"));
            sb.AppendLine(CyApiUtils.GenArrayHeader(prefix + "uint8_t", charStructName, baseCharacteristics.Length));
            sb.AppendLine(CyApiUtils.SplitStringLine(CyApiUtils.GenByteListStr(charElementCount), 4, 120).ToString());
            sb.AppendLine("};");
            sb.AppendLine();
            if (isServer)
            {
                sb.AppendLine(serviceStruct.ToString());
            }
            else
            {
                List<CyApiStruct> serviceClientStructs = new List<CyApiStruct>();
                // One copy of the client struct is made per GATT client instance, with $index
                // replaced by the copy's number, so each copy points at its own row of the
                // instance arrays.
                for (int j = 0; j < clientInstCount; j++)
                {
                    CyApiStruct temp = new CyApiStruct(serviceStruct);
                    temp.Items[1] = temp.Items[1].Replace("$index", j.ToString());
                    serviceClientStructs.Add(temp);
                }
                string gatts = CyApiUtils.GenStructListMultiLine(serviceClientStructs);
                // Removes a comma that directly follows a closing comment marker in the rendered
                // list.
                gatts = gatts.Replace("*/,", "*/");
                sb.AppendLine(gatts);
            }

            // Both dictionary arguments refer to the same dictionary object.
            CyApiUtils.AddToParameterDictionary(codeParameterDictionary, serviceParamName, sb.ToString());
            // The count covers every characteristic child of the service, all instances included.
            // For example, two instances of one characteristic plus one of another give three.
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, charCountParameter, CyApiUtils.ConvertToHex((byte)service.Nodes.Count));
        }

        /// <summary>
        /// Builds the server-side custom service array. Every service gets the same number of
        /// characteristic entries, and every characteristic the same number of descriptor slots,
        /// both being the maximums across the list; missing positions are padded with invalid
        /// handles. For example, services with three and one characteristics both get three
        /// entries, and the second service's last two are invalid.
        /// </summary>
        private void GenerateCustomServiceServerData(List<Profiles.CyServiceExt> customServiceList)
        {
            if (customServiceList == null)
            {
                return;
            }

            // Both maximums count all children, whatever their type.
            int serviceMaxChars = 0;
            int charMaxDescs = 0;
            for (int i = 0; i < customServiceList.Count; i++)
            {
                if (customServiceList[i].Nodes.Count > serviceMaxChars)
                {
                    serviceMaxChars = customServiceList[i].Nodes.Count;
                }
                for (int j = 0; j < customServiceList[i].Nodes.Count; j++)
                {
                    if (customServiceList[i].Nodes[j].Nodes.Count > charMaxDescs)
                    {
                        charMaxDescs = customServiceList[i].Nodes[j].Nodes.Count;
                    }
                }
            }

            // These counts are written before the clamp below, so with no custom services they are
            // zero while the arrays still get one slot each.
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, CUSTOM_SERVICE_CHAR_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)serviceMaxChars));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, CUSTOM_SERVICE_DESC_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)charMaxDescs));
            // Keeps at least one characteristic entry and one descriptor slot per service, so no
            // emitted initializer list is empty.
            serviceMaxChars = Math.Max(1, serviceMaxChars);
            charMaxDescs = Math.Max(1, charMaxDescs);

            string cyStcBleCustomsType = string.Format(SERVICE_STRUCT_TYPE, Profiles.CyProfileData.GetServiceShortcut("org.bluetooth.service.custom").ToLower());
            string belmeRixCustomsName = string.Format(SERVICE_STRUCT_NAME, Profiles.CyProfileData.GetServiceShortcut("org.bluetooth.service.custom").ToLower());
            List<CyApiStruct> serviceList = new List<CyApiStruct>();
            for (int i = 0; i < customServiceList.Count; i++)
            {
                Profiles.CyServiceExt service = customServiceList[i];
                if (service.GetGattRoleType() != CyEGattRole.CLIENT)
                {
                    CyApiStruct serviceStruct = new CyApiStruct(belmeRixCustomsName, CY_STATIC_CONST + cyStcBleCustomsType, 2); //2 = Service Handle + Characteristic List
                    List<CyApiStruct> serviceCharacteristics = new List<CyApiStruct>();
                    serviceStruct.Comment = service.DisplayName + " service";
                    serviceStruct.Items[0] = CyApiUtils.ConvertToHex(service.GattInfo.Handle);
                    serviceStruct.Comments[0] = string.Format(ResourceGen.ApiCommentServiceHandle, service.DisplayName);
                    for (int j = 0; j < serviceMaxChars; j++)
                    {
                        // The name and type are empty because only the rendered body of this
                        // struct is nested into its service.
                        CyApiStruct charStruct = new CyApiStruct(string.Empty, string.Empty, 2);// 2 = Characteristic Handle + Descriptor List
                        CyApiStruct descStruct = new CyApiStruct(string.Empty, string.Empty, charMaxDescs);
                        descStruct.Comment = "Array of Descriptors handles";

                        Profiles.CyCharacteristicExt characteristic = null;
                        // Positions beyond this service's own characteristics get an invalid
                        // handle and no descriptors.
                        if (j < service.Nodes.Count)
                        {
                            characteristic = (Profiles.CyCharacteristicExt)service.Nodes[j];
                            charStruct.Comment = characteristic.DisplayName + " characteristic";
                            charStruct.Items[0] = CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle);
                            charStruct.Comments[0] = string.Format(ResourceGen.ApiCommentCharacteristicHandle, characteristic.DisplayName);
                        }
                        else
                        {
                            charStruct.Items[0] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";
                        }

                        // Descriptors are taken by position among the characteristic's children,
                        // not by type.
                        for (int k = 0; k < charMaxDescs; k++)
                        {
                            if (characteristic != null && k < characteristic.Nodes.Count)
                            {
                                Profiles.CyDescriptorExt descriptor = (Profiles.CyDescriptorExt)characteristic.Nodes[k];
                                descStruct.Items[k] = CyApiUtils.ConvertToHex(descriptor.GattInfo.Handle);
                                descStruct.Comments[k] = string.Format(ResourceGen.ApiCommentDescriptorHandle, descriptor.DisplayName);
                            }
                            else
                            {
                                descStruct.Items[k] = "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE";
                            }
                        }
                        charStruct.Items[1] = CyApiUtils.GenStructWithoutHeader(descStruct, "                ").Trim(new char[] { ' ', ',' });
                        serviceCharacteristics.Add(charStruct);
                    }

                    serviceStruct.Items[1] = serviceMaxChars > 0 ? CyApiUtils.GenPartStructListMultiLine(serviceCharacteristics, "        ") : "{ }";


                    serviceList.Add(serviceStruct);
                }
            }
            // The header text is written even when the list holds no service.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("/* This array contains attribute handles for the defined Custom Services and their characteristics and descriptors.");
            sb.AppendLine("   The array index definitions are located in the BLE_custom.h file. */");
            sb.Append(CyApiUtils.GenStructListMultiLine(serviceList));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, GetAPIServiceParamName("org.bluetooth.service.custom", SERVICE_STRUCT_PARAM), sb.ToString());
        }

        /// <summary>
        /// Builds the client-side custom service data as flat arrays: the UUID arrays, then the
        /// descriptor, characteristic and service entries, with each later array taking addresses
        /// in the earlier ones. Handles are emitted as invalid placeholders, and each entry points
        /// at its UUID in the custom 16-bit or 128-bit array by position.
        /// </summary>
        private void GenerateCustomServiceClientData(List<Profiles.CyServiceExt> customServiceList)
        {
            // Nothing is written when there are no client services, so the client struct parameter
            // stays absent.
            if (customServiceList == null || customServiceList.Count == 0)
            {
                return;
            }

            int serviceMaxChars = 0;
            int charMaxDescs = 0;
            for (int i = 0; i < customServiceList.Count; i++)
            {
                if (customServiceList[i].Nodes.Count > serviceMaxChars)
                {
                    serviceMaxChars = customServiceList[i].Nodes.Count;
                }
                for (int j = 0; j < customServiceList[i].Nodes.Count; j++)
                {
                    if (customServiceList[i].Nodes[j].Nodes.Count > charMaxDescs)
                    {
                        charMaxDescs = customServiceList[i].Nodes[j].Nodes.Count;
                    }
                }
            }

            List<CyApiStruct> serviceList = new List<CyApiStruct>();
            List<CyApiStruct> charList = new List<CyApiStruct>();
            List<CyApiStruct> descList = new List<CyApiStruct>();
            List<CyApiStruct> uuid128List = new List<CyApiStruct>();
            List<CyApiStruct> uuid16List = new List<CyApiStruct>();
            // Running positions in the shared characteristic and descriptor arrays. Each service
            // or characteristic points at its first child, and the position then moves on by its
            // child count.
            int charIndex = 0;
            int descIndex = 0;
            for (int i = 0; i < customServiceList.Count; i++)
            {
                Profiles.CyServiceExt service = customServiceList[i];
                int charCount = service.Nodes.Count;
                CyApiStruct serviceClientStruct = new CyApiStruct(CUSTOM_CLIENT_SERVICES_ARRAY_NAME, CUSTOM_CLIENT_SERVICE_TYPE, Enum.GetValues(typeof(CyEFieldsCustomService)).Length);
                serviceList.Add(serviceClientStruct);
                serviceClientStruct.Items[(int)CyEFieldsCustomService.SERVICE_HANDLE] = String.Format(".customServHandle = {{{0}}}", "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE");
                // The last argument pads field names so the equals signs line up. The values 17,
                // 24 and 11 match the widest field names of the service, characteristic and
                // descriptor entries.
                GenerateUUIDGenStructItems(service, serviceClientStruct, (int)CyEFieldsCustomService.SERVICE_UUID, 17, uuid128List, uuid16List);
                serviceClientStruct.Items[(int)CyEFieldsCustomService.CHAR_COUNT] = String.Format(".charCount        = {0}", CyApiUtils.ConvertToHex((byte)charCount));
                // For example, a service with two characteristics points at cy_ble_customCChar[0],
                // and the service after it points at [2]. A service with none gets NULL.
                serviceClientStruct.Items[(int)CyEFieldsCustomService.CHAR_LIST] = String.Format(".customServChar   = {0}", charCount == 0 ? "NULL" : "&" + CUSTOM_CLIENT_CHARACTERISTICS_ARRAY_NAME + "[" + charIndex + "]");
                charIndex += charCount;

                serviceClientStruct.Comments[(int)CyEFieldsCustomService.SERVICE_HANDLE] = "Custom Service handle";
                serviceClientStruct.Comments[(int)CyEFieldsCustomService.CHAR_COUNT] = "Number of characteristics";
                serviceClientStruct.Comments[(int)CyEFieldsCustomService.CHAR_LIST] = "Custom Service Characteristics";
                serviceClientStruct.Comment = service.DisplayName;

                for (int j = 0; j < charCount; j++)
                {
                    CyApiStruct charClientStruct = new CyApiStruct(CUSTOM_CLIENT_CHARACTERISTICS_ARRAY_NAME, "static " + CUSTOM_CLIENT_CHAR_TYPE, Enum.GetValues(typeof(CyEFieldsCustomCharacteristic)).Length);
                    charList.Add(charClientStruct);
                    Profiles.CyCharacteristicExt characteristic = (Profiles.CyCharacteristicExt)service.Nodes[j];
                    int descCount = characteristic.Nodes.Count;
                    charClientStruct.Items[(int)CyEFieldsCustomCharacteristic.CHAR_HANDLE] = String.Format(".customServCharHandle    = {{{0}}}", "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE");
                    charClientStruct.Items[(int)CyEFieldsCustomCharacteristic.CHAR_END_HANDLE] = String.Format(".customServCharEndHandle = {{{0}}}", "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE");
                    GenerateUUIDGenStructItems(characteristic, charClientStruct, (int)CyEFieldsCustomCharacteristic.CHAR_UUID, 24, uuid128List, uuid16List);
                    charClientStruct.Items[(int)CyEFieldsCustomCharacteristic.CHAR_PROPERTY] = String.Format(".properties              = {{{0}}}", CyApiUtils.ConvertToHex((byte)0));
                    charClientStruct.Items[(int)CyEFieldsCustomCharacteristic.DESC_COUNT] = String.Format(".descCount               = {0}", CyApiUtils.ConvertToHex((byte)descCount));
                    // For example, characteristics with 1, 0 and 2 descriptors, in that order, get
                    // &cy_ble_customCDesc[0], NULL and &cy_ble_customCDesc[1].
                    charClientStruct.Items[(int)CyEFieldsCustomCharacteristic.DESC_LIST] = String.Format(".customServCharDesc      = {0}", descCount == 0 ? "NULL" : "&" + CUSTOM_CLIENT_DESCRIPTORS_ARRAY_NAME + "[" + descIndex + "]");
                    descIndex += descCount;

                    charClientStruct.Comments[(int)CyEFieldsCustomCharacteristic.CHAR_HANDLE] = "Characteristic handle";
                    charClientStruct.Comments[(int)CyEFieldsCustomCharacteristic.CHAR_END_HANDLE] = "Characteristic end handle";
                    charClientStruct.Comments[(int)CyEFieldsCustomCharacteristic.CHAR_PROPERTY] = "Characteristic properties";
                    charClientStruct.Comments[(int)CyEFieldsCustomCharacteristic.DESC_COUNT] = "Number of descriptors";
                    charClientStruct.Comments[(int)CyEFieldsCustomCharacteristic.DESC_LIST] = "Characteristic Descriptors";
                    charClientStruct.Comment = characteristic.DisplayName;

                    for (int k = 0; k < descCount; k++)
                    {
                        CyApiStruct descClientStruct = new CyApiStruct(CUSTOM_CLIENT_DESCRIPTORS_ARRAY_NAME, "static " + CUSTOM_CLIENT_DESC_TYPE, Enum.GetValues(typeof(CyEFieldsCustomDescriptor)).Length);
                        descList.Add(descClientStruct);
                        Profiles.CyDescriptorExt descriptor = (Profiles.CyDescriptorExt)characteristic.Nodes[k];
                        descClientStruct.Items[(int)CyEFieldsCustomDescriptor.DESC_HANDLE] = String.Format(".descHandle = {{{0}}}", "CY_BLE_GATT_INVALID_ATTR_HANDLE_VALUE");
                        GenerateUUIDGenStructItems(descriptor, descClientStruct, (int)CyEFieldsCustomDescriptor.DESC_UUID, 11, uuid128List, uuid16List);

                        descClientStruct.Comments[(int)CyEFieldsCustomDescriptor.DESC_HANDLE] = "Descriptor handle";
                        descClientStruct.Comment = descriptor.DisplayName;
                    }
                }
            }
            // Each UUID array is written only when it has entries.
            StringBuilder sb = new StringBuilder();
            if (uuid128List.Count > 0)
            {
                string decl128;
                sb.AppendLine(CyApiUtils.GenUuidArray(uuid128List, BLE_PDL_v2_10.Profiles.CyEUuidLength.BIT_128, out decl128, false));
                sb.AppendLine();
            }
            if (uuid16List.Count > 0)
            {
                string decl16;
                sb.AppendLine(CyApiUtils.GenUuidArray(uuid16List, BLE_PDL_v2_10.Profiles.CyEUuidLength.BIT_16, out decl16, false));
                sb.AppendLine();
            }
            // Each array is emitted before the array whose entries take its addresses.
            sb.AppendLine(CyApiUtils.GenStructListMultiLine(descList));
            sb.AppendLine(CyApiUtils.GenStructListMultiLine(charList));
            string serviceStructList = CyApiUtils.GenStructListMultiLine(serviceList);
            // The size text of the service array is replaced with CY_BLE_CUSTOMC_SERVICE_COUNT by
            // ReplaceArraySizeWithDefine.
            serviceStructList = CyApiUtils.ReplaceArraySizeWithDefine(serviceStructList, CUSTOM_C_SERVICE_COUNT_DEF);
            sb.AppendLine(serviceStructList);
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, GetAPIServiceParamName("org.bluetooth.service.custom", SERVICE_CLIENT_STRUCT_PARAM), sb.ToString());
        }

        /// <summary>
        /// Emits index and handle defines for every custom service, characteristic and descriptor.
        /// Servers and clients keep separate name lists, so one service may appear in both roles,
        /// and client names get a CUSTOMC_ prefix. Handle defines are written only for servers,
        /// whose handles were assigned during the GATT database pass. Index defines come first,
        /// then handle defines.
        /// </summary>
        private void GenerateCustomServiceDefines(List<Profiles.CyServiceExt> customServiceList)
        {
            if (customServiceList == null)
            {
                return;
            }

            string customGattsArrayIndex = string.Format(SERVICE_STRUCT_NAME, Profiles.CyProfileData.GetServiceShortcut("org.bluetooth.service.custom").ToLower());
            string customGattcArrayIndex = CUSTOM_CLIENT_SERVICES_ARRAY_NAME;

            List<string> legalNamesServer = new List<string>();
            List<string> legalNamesClient = new List<string>();

            StringBuilder indexesStrBuilder = new StringBuilder();
            StringBuilder handlesStrBuilder = new StringBuilder();

            for (int i = 0; i < customServiceList.Count; i++)
            {
                Profiles.CyServiceExt service = customServiceList[i];
                bool isGattServer = service.GetGattRoleType() == Profiles.CyEGattRole.SERVER;
                // Characteristic and descriptor names go into the same list as service names, so a
                // collision anywhere within one role receives the _2, _3 suffix.
                List<string> legalNames = isGattServer ? legalNamesServer : legalNamesClient;

                string serviceName = GenerateServiceMacroName(service, legalNames);
                if (!isGattServer)
                {
                    // The prefix is added after the uniqueness check, and the prefixed name is the
                    // one stored, so characteristic names under it also start with CUSTOMC_.
                    serviceName = "CUSTOMC_" + serviceName;
                }
                string comment = " /* Index of " + service.DisplayName + " service in the " + (isGattServer ? customGattsArrayIndex : customGattcArrayIndex) + " array */";
                string handleComment = " /* Handle of " + service.DisplayName + " service */";

                string defineName = serviceName + SERVICE_INDEX_SUFFIX;
                string handleDefineName = serviceName + SERVICE_HANDLE_SUFFIX;

                legalNames.Add(serviceName);
                // The loop position becomes the service index define, truncated to a byte.
                indexesStrBuilder.AppendLine(CyApiUtils.GenDefine(defineName, CyApiUtils.ConvertToHex((byte)i)) + comment);
                if (isGattServer)
                {
                    handlesStrBuilder.AppendLine(CyApiUtils.GenDefine(handleDefineName, CyApiUtils.ConvertToHex(service.GattInfo.Handle)) + handleComment);
                }

                for (int j = 0; j < service.Nodes.Count; j++)
                {
                    Profiles.CyCharacteristicExt characteristic = (Profiles.CyCharacteristicExt)service.Nodes[j];
                    // The characteristic name is built on the service name, giving SERVICE_CHAR;
                    // descriptor names build on that, giving SERVICE_CHAR_DESC.
                    string charName = GenerateCharacteristicMacroName(characteristic, serviceName, legalNames);
                    string charIndexName = charName + CHAR_INDEX_SUFFIX;
                    string charHandleName = charName + CHAR_HANDLE_SUFFIX;
                    string charDeclHandleName = charName + CHAR_DECL_HANDLE_SUFFIX;
                    legalNames.Add(charName);
                    comment = " /* Index of " + characteristic.DisplayName + " characteristic */";
                    handleComment = " /* Handle of " + characteristic.DisplayName + " characteristic */";
                    string declHandleComment = " /* Handle of " + characteristic.DisplayName + " characteristic declaration */";
                    // Characteristic and descriptor indexes restart at zero within each parent.
                    indexesStrBuilder.AppendLine(CyApiUtils.GenDefine(charIndexName, CyApiUtils.ConvertToHex((byte)j)) + comment);
                    if (isGattServer)
                    {
                        // The declaration and value handles come from GattInfo, as set by
                        // GenerateGattDBCharDecl and GenerateGattDBCharValue.
                        handlesStrBuilder.AppendLine(CyApiUtils.GenDefine(charDeclHandleName, CyApiUtils.ConvertToHex(characteristic.GattInfo.DeclarationHandle)) + declHandleComment);
                        handlesStrBuilder.AppendLine(CyApiUtils.GenDefine(charHandleName, CyApiUtils.ConvertToHex(characteristic.GattInfo.Handle)) + handleComment);
                    }

                    for (int k = 0; k < characteristic.Nodes.Count; k++)
                    {
                        Profiles.CyDescriptorExt descriptor = (Profiles.CyDescriptorExt)characteristic.Nodes[k];
                        string descName = GenerateCharacteristicMacroName(descriptor, charName, legalNames);
                        string descIndexName = descName + DESC_INDEX_SUFFIX;
                        string descHandleName = descName + DESC_HANDLE_SUFFIX;
                        legalNames.Add(descName);
                        comment = " /* Index of " + descriptor.DisplayName + " descriptor */";
                        handleComment = " /* Handle of " + descriptor.DisplayName + " descriptor */";

                        indexesStrBuilder.AppendLine(CyApiUtils.GenDefine(descIndexName, CyApiUtils.ConvertToHex((byte)k)) + comment);

                        if (isGattServer)
                        {
                            handlesStrBuilder.AppendLine(CyApiUtils.GenDefine(descHandleName, CyApiUtils.ConvertToHex(descriptor.GattInfo.Handle)) + handleComment);
                        }
                    }
                }
                indexesStrBuilder.AppendLine();
                handlesStrBuilder.AppendLine();
            }
            // Indexes and handles are joined with an extra line break between them.
            CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, CUSTOM_DEFINES_PARAM, indexesStrBuilder.ToString() + Environment.NewLine + handlesStrBuilder.ToString());
        }

        /// <summary>
        /// Returns the device address bytes as text. On every call it also stores the
        /// silicon-generated address flag as 0 or 1. In non-profile mode the address comes from the
        /// static helper called with an empty string.
        /// </summary>
        private string GenerateDeviceAddress()
        {
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SILICON_DEVICE_ADDRESS_PARAM, CyApiUtils.ConvertToHex(Convert.ToByte(m_bleConfig.GapConfiguration.SiliconGeneratedAddress)));
            if (!m_bleConfig.IsProfileMode)
            {
                return CyApiUtils.GenByteListStr(Profiles.CyGapConfiguration.GetDeviceAddressByteListValue(string.Empty));
            }
            else
            {
                return CyApiUtils.GenByteListStr(m_bleConfig.GapConfiguration.GetDeviceAddressByteListValue());
            }
        }

        /// <summary>
        /// Maps a power level in dBm to an API enum name. A level of 4 gives CY_BLE_LL_PWR_LVL_MAX,
        /// -12 gives CY_BLE_LL_PWR_LVL_NEG_12_DBM, and 0 gives CY_BLE_LL_PWR_LVL_0_DBM.
        /// </summary>
        private string GenerateTxPowerLevel(bool isConnectionTxPowerLevel)
        {
            sbyte txPowerLevel = isConnectionTxPowerLevel ? m_bleConfig.GapConfiguration.TxPowerLevelConnection : m_bleConfig.GapConfiguration.TxPowerLevelAdvScan;
            if (txPowerLevel == 4)
            {
                return TX_POWER_LEVEL_API_ENUM_MAX_VALUE;
            }
            else
            {
                // The invariant culture keeps the minus sign as "-", so the replacement with NEG_
                // always matches.
                string txPowerLevelString = txPowerLevel.ToString(System.Globalization.CultureInfo.InvariantCulture);
                txPowerLevelString = txPowerLevelString.Replace("-", "NEG_");
                return String.Format(TX_POWER_LEVEL_API_ENUM_VALUE, txPowerLevelString);
            }
        }

        /// <summary>
        /// The address and MTU written here are already present when the defaults pass runs, so its
        /// fallbacks are not used.
        /// </summary>
        private void GenerateGeneralGapParams()
        {
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, DEVICE_ADDRESS_PARAM, GenerateDeviceAddress());
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, MTU_SIZE_PARAM, CyApiUtils.ConvertToHex(m_bleConfig.GapConfiguration.MtuSize));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, TX_POWER_LEVEL_ADV_PARAM, GenerateTxPowerLevel(false));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, TX_POWER_LEVEL_CONN_PARAM, GenerateTxPowerLevel(true));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, MAX_TX_PAYLOAD_SIZE_PARAM, CyApiUtils.ConvertToHex(m_bleConfig.GapConfiguration.MaxTxPayloadSize));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, MAX_RX_PAYLOAD_SIZE_PARAM, CyApiUtils.ConvertToHex(m_bleConfig.GapConfiguration.MaxRxPayloadSize));
        }

        /// <summary>
        /// Copies the main security configuration into separate parameters. IO capability is looked
        /// up in a table indexed by the enum's byte value; the other settings become hex values or
        /// 0/1 flags.
        /// </summary>
        private void GenerateSecurityParams()
        {
            CySecurityConfiguration securityConfig = m_bleConfig.GapConfiguration.SecurityConfig;
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_LEVEL_PARAM, CyApiUtils.ConvertToHex((byte)securityConfig.SecurityLevel));
            // The enum's byte value is used directly as the table index, so the enum values and
            // the table order must agree.
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_IO_CAPABILITY_PARAM, CyApiUtils.IO_CAPABILITY_API_CONSTANTS[(int)(byte)securityConfig.IOCapability]);
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_PAIRING_METHOD_PARAM, CyApiUtils.ConvertToHex((byte)securityConfig.PairingMethod));
            bool bonding = securityConfig.Bonding == CyEBonding.NO_BONDING || m_bleConfig.GapConfiguration.AdditionalSecurityConfigList.Any(x => x.Bonding == CyEBonding.BOND);
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_BONDING_PARAM, CyApiUtils.ConvertToHex(bonding ? (byte)0 : (byte)1));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_STRICT_PAIRING_PARAM, CyApiUtils.ConvertBoolToHex(securityConfig.StrictPairing));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_KEYPRESS_PARAM, CyApiUtils.ConvertBoolToHex(securityConfig.KeypressNotifications));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_MITM_PROTECTION_PARAM, CyApiUtils.ConvertBoolToHex(securityConfig.MitmProtection));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_MAX_BONDED_DEVICES_PARAM, CyApiUtils.ConvertToHex(securityConfig.BondListSize));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_MAX_WHITELIST_SIZE_PARAM, CyApiUtils.ConvertToHex(securityConfig.WhitelistSize));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_ENABLE_LL_PRIVACY_PARAM, CyApiUtils.ConvertBoolToHex(securityConfig.EnableLinkLayerPrivacy));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_MAX_RESOLVABLE_DEVICES_PARAM, CyApiUtils.ConvertToHex(securityConfig.ResolvingListSize));
        }

        /// <summary>
        /// Writes the number of configurations for each GAP role, each truncated to a byte.
        /// </summary>
        private void GenerateGapDefines(CyGapConfiguration gapConfig)
        {
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, GAP_PERIPHERAL_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)gapConfig.PeripheralConfigList.Count));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, GAP_BROADCASTER_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)gapConfig.BroadcasterConfigList.Count));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, GAP_CENTRAL_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)gapConfig.CentralConfigList.Count));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, GAP_OBSERVER_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)gapConfig.ObserverConfigList.Count));
        }

        /// <summary>
        /// Builds five arrays with one entry per peripheral or broadcaster configuration, in list
        /// order. Entry i of each array belongs to the same configuration, which lets discovery
        /// mode info entry i point at the others by index. It also appends AD structure offset
        /// defines and one index define per configuration to GAP_DEFINES_PARAM.
        /// </summary>
        private void GeneratePeripheralStructs(List<CyPeripheralConfiguration> peripheralConfigList)
        {
            List<CyApiStruct> gappAdvConfigStructList = new List<CyApiStruct>();
            List<CyApiStruct> discoveryParamStructList = new List<CyApiStruct>();
            List<CyApiStruct> discoeryDataStructList = new List<CyApiStruct>();
            List<CyApiStruct> scanRspDataStructList = new List<CyApiStruct>();
            List<CyApiStruct> discoveryModeInfoStructList = new List<CyApiStruct>();

            for (int i = 0; i < peripheralConfigList.Count; i++)
            {
                gappAdvConfigStructList.Add(GenerateGappAdvConfigParam(peripheralConfigList[i]));
                discoveryParamStructList.Add(GenerateDiscoveryParam(peripheralConfigList[i]));
                discoeryDataStructList.Add(GenerateDiscoveryData(peripheralConfigList[i]));
                scanRspDataStructList.Add(GenerateScanRspData(peripheralConfigList[i]));
                discoveryModeInfoStructList.Add(GenerateDiscoveryModeInfo(peripheralConfigList[i], i));
            }

            StringBuilder sb = new StringBuilder();
            // Each array is followed by a blank line, and the mode info array is preceded by a
            // fixed explanatory comment.
            sb.AppendLine(CyApiUtils.GenStructListMultiLine(gappAdvConfigStructList)).AppendLine();
            sb.AppendLine(CyApiUtils.GenStructListMultiLine(discoveryParamStructList)).AppendLine();
            sb.AppendLine(CyApiUtils.GenStructListMultiLine(discoeryDataStructList)).AppendLine();
            sb.AppendLine(CyApiUtils.GenStructListMultiLine(scanRspDataStructList)).AppendLine();
            sb.AppendLine("/* This array of type cy_stc_ble_gapp_disc_mode_info_t is present only when the \r\n   BLE component is configured for Peripheral or Broadcaster GAP roles. \r\n   It contains the Advertisement settings and also the Advertisement and \r\n   Scan response data parameters entered in the customizer. This variable\r\n   can be used by advanced users to change Advertisement settings,\r\n   Advertisement or Scan response data in runtime. \r\n*/\r\n" + CyApiUtils.GenStructListMultiLine(discoveryModeInfoStructList));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, GAP_PERIPHERAL_PARAM, sb.ToString());

            StringBuilder sb2 = new StringBuilder();
            // All packet offset defines are written first, then all configuration index defines.
            for (uint i = 0; i < peripheralConfigList.Count; i++)
            {
                sb2.Append(GeneratePacketIndexes(peripheralConfigList[(int)i].AdvertisementPacket, Profiles.CyEAdvertisementPacketType.ADVERTISEMENT, i));
                sb2.Append(GeneratePacketIndexes(peripheralConfigList[(int)i].ScanResponsePacket, Profiles.CyEAdvertisementPacketType.SCAN_RESPONSE, i));
            }
            for (uint i = 0; i < peripheralConfigList.Count; i++)
            {
                sb2.AppendLine(GenerateArrayElementDefine(peripheralConfigList[(int)i].Name, i));
            }
            CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, GAP_DEFINES_PARAM, sb2.ToString());
        }

        /// <summary>
        /// Writes the fast and slow advertising intervals and timeouts as designated initializers.
        /// The field names are padded to 35 characters so the values line up.
        /// </summary>
        private CyApiStruct GenerateGappAdvConfigParam(Profiles.CyPeripheralConfiguration peripheralConfig)
        {
            Profiles.CyAdvertisementConfiguration advConfig = peripheralConfig.AdvertisementConfig;
            CyApiStruct apiStruct = new CyApiStruct(ADV_CONFIG_PARAM_NAME, "static " + ADV_CONFIG_PARAM_TYPE, Enum.GetValues(typeof(CyEFieldsAdvConfigType)).Length);
            apiStruct.Items[(int)CyEFieldsAdvConfigType.FAST_ADV_INTERVAL_MIN] = String.Format(".{0}= {1}", "fastAdvIntervalMin".PadRight(35), CyApiUtils.ConvertToHex(advConfig.AdvFastScanIntervalApi.Minimum));
            apiStruct.Items[(int)CyEFieldsAdvConfigType.FAST_ADV_INTERVAL_MAX] = String.Format(".{0}= {1}", "fastAdvIntervalMax".PadRight(35), CyApiUtils.ConvertToHex(advConfig.AdvFastScanIntervalApi.Maximum));
            apiStruct.Items[(int)CyEFieldsAdvConfigType.FAST_ADV_TIMEOUT] = String.Format(".{0}= {1}", "fastAdvTimeOut".PadRight(35), CyApiUtils.ConvertToHex(advConfig.AdvFastTimeout));
            apiStruct.Items[(int)CyEFieldsAdvConfigType.SLOW_ADV_ENABLE] = String.Format(".{0}= {1}", "slowAdvEnable".PadRight(35), CyApiUtils.ConvertBoolToHex(advConfig.EnableReducedAdvertising));
            apiStruct.Items[(int)CyEFieldsAdvConfigType.SLOW_ADV_INTERVAL_MIN] = String.Format(".{0}= {1}", "slowAdvIntervalMin".PadRight(35), CyApiUtils.ConvertToHex(advConfig.AdvReducedScanIntervalApi.Minimum));
            apiStruct.Items[(int)CyEFieldsAdvConfigType.SLOW_ADV_INTERVAL_MAX] = String.Format(".{0}= {1}", "slowAdvIntervalMax".PadRight(35), CyApiUtils.ConvertToHex(advConfig.AdvReducedScanIntervalApi.Maximum));
            apiStruct.Items[(int)CyEFieldsAdvConfigType.SLOW_ADV_TIMEOUT] = String.Format(".{0}= {1}", "slowAdvTimeOut".PadRight(35), CyApiUtils.ConvertToHex(advConfig.AdvReducedTimeout));
            apiStruct.Comment = peripheralConfig.Name;
            return apiStruct;
        }

        /// <summary>
        /// Fills the eight slots by position: the fast interval minimum and maximum, the
        /// advertising type from a lookup table, own and direct address types fixed at 0, the
        /// device address as the direct address, then the channel map and filter policy.
        /// </summary>
        private CyApiStruct GenerateDiscoveryParam(Profiles.CyPeripheralConfiguration peripheralConfig)
        {
            Profiles.CyAdvertisementConfiguration advConfig = peripheralConfig.AdvertisementConfig;
            Profiles.CyIntervalInt advInterval = advConfig.AdvFastScanIntervalApi;

            CyApiStruct apiStruct = new CyApiStruct(DISCOVERY_PARAM_NAME, DISCOVERY_PARAM_TYPE, Enum.GetValues(typeof(CyEFieldsDiscoveryParamType)).Length);
            apiStruct.Items[0] = CyApiUtils.ConvertToHex(advInterval.Minimum);
            apiStruct.Items[1] = CyApiUtils.ConvertToHex(advInterval.Maximum);
            apiStruct.Items[2] = CyApiUtils.ADV_TYPE_API_CONSTANTS[(int)(byte)advConfig.AdvType];
            apiStruct.Items[3] = CyApiUtils.ConvertToHex((byte)0);
            apiStruct.Items[4] = CyApiUtils.ConvertToHex((byte)0);
            // GenerateDeviceAddress also rewrites the silicon address flag each time it is called.
            apiStruct.Items[5] = CyApiUtils.InsertBracketsNoSpace(GenerateDeviceAddress());
            apiStruct.Items[6] = CyApiUtils.ConvertToHex((byte)advConfig.AdvChannelMap);
            apiStruct.Items[7] = CyApiUtils.ConvertToHex((byte)advConfig.AdvFilterPolicy);

            apiStruct.Comments[(int)CyEFieldsDiscoveryParamType.ADVERTISING_INTERVAL_MIN] = "uint16_t advertising_interval_min";
            apiStruct.Comments[(int)CyEFieldsDiscoveryParamType.ADVERTISING_INTERVAL_MAX] = "uint16_t advertising_interval_max";
            apiStruct.Comments[(int)CyEFieldsDiscoveryParamType.ADVERTISING_TYPE] = "uint8_t advertising_type";
            apiStruct.Comments[(int)CyEFieldsDiscoveryParamType.OWN_ADDR_TYPE] = "uint8_t own_addr_type";
            apiStruct.Comments[(int)CyEFieldsDiscoveryParamType.DIRECT_ADDR_TYPE] = "uint8_t direct_addr_type";
            apiStruct.Comments[(int)CyEFieldsDiscoveryParamType.DIRECT_ADDR] = "uint8_t* direct_addr";
            apiStruct.Comments[(int)CyEFieldsDiscoveryParamType.ADVERTISING_CHANNEL_MAP] = "uint8_t advertising_channel_map";
            apiStruct.Comments[(int)CyEFieldsDiscoveryParamType.ADVERTISING_FILTER_POLICY] = "uint8_t advertising_filter_policy";
            apiStruct.Comment = peripheralConfig.Name;
            return apiStruct;
        }

        /// <summary>
        /// Pads the advertising bytes with zeros to 31 bytes, the legacy advertising payload size,
        /// while the length slot keeps the real count. For example, a 7-byte packet gets 24 zero
        /// bytes and a length of 7.
        /// </summary>
        private CyApiStruct GenerateDiscoveryData(Profiles.CyPeripheralConfiguration peripheralConfig)
        {
            List<byte> byteList = peripheralConfig.AdvertisementPacket.GetPacketAsByteList();
            int byteCount = byteList.Count;
            for (int i = byteList.Count; i < 31; i++)
            {
                byteList.Add(0);
            }
            string packet = CyApiUtils.GenByteListStr(byteList);
            packet = CyApiUtils.InsertBrackets(packet);

            // Wraps the byte list over several lines for the array initializer.
            packet = CyApiUtils.SplitStringLine(packet, 8, 60).ToString().Trim();

            CyApiStruct apiStruct = new CyApiStruct(DISCOVERY_DATA_NAME, DISCOVERY_DATA_TYPE, Enum.GetValues(typeof(CyEFieldsDiscoveryDataType)).Length);
            apiStruct.Items[(int)CyEFieldsDiscoveryDataType.ADVERTISING_DATA] = packet;
            apiStruct.Items[(int)CyEFieldsDiscoveryDataType.ADVERTISING_DATA_LENGTH] = CyApiUtils.ConvertToHex((byte)byteCount);

            apiStruct.Comments[(int)CyEFieldsDiscoveryDataType.ADVERTISING_DATA] = "uint8_t advertising_data[CY_BLE_MAX_ADV_DATA_LEN]";
            apiStruct.Comments[(int)CyEFieldsDiscoveryDataType.ADVERTISING_DATA_LENGTH] = "uint8_t adv_data_length";
            apiStruct.Comment = peripheralConfig.Name;

            return apiStruct;
        }

        /// <summary>
        /// Same steps as GenerateDiscoveryData, applied to the scan response packet, which is also
        /// padded to 31 bytes.
        /// </summary>
        private CyApiStruct GenerateScanRspData(Profiles.CyPeripheralConfiguration peripheralConfig)
        {
            List<byte> byteList = peripheralConfig.ScanResponsePacket.GetPacketAsByteList();
            int byteCount = byteList.Count;
            for (int i = byteList.Count; i < 31; i++)
            {
                byteList.Add(0);
            }
            string packet = CyApiUtils.GenByteListStr(byteList);
            packet = CyApiUtils.InsertBrackets(packet);

            packet = CyApiUtils.SplitStringLine(packet, 8, 60).ToString().Trim();

            CyApiStruct apiStruct = new CyApiStruct(SCAN_RSP_DATA_NAME, SCAN_RSP_DATA_TYPE, Enum.GetValues(typeof(CyEFieldsDiscoveryDataType)).Length);
            apiStruct.Items[(int)CyEFieldsDiscoveryDataType.ADVERTISING_DATA] = packet;
            apiStruct.Items[(int)CyEFieldsDiscoveryDataType.ADVERTISING_DATA_LENGTH] = CyApiUtils.ConvertToHex((byte)byteCount);

            apiStruct.Comments[(int)CyEFieldsDiscoveryDataType.ADVERTISING_DATA] = "uint8_t scan_rsp_data[CY_BLE_MAX_SCAN_RSP_DATA_LEN]";
            apiStruct.Comments[(int)CyEFieldsDiscoveryDataType.ADVERTISING_DATA_LENGTH] = "uint8_t scan_rsp_data_length";
            apiStruct.Comment = peripheralConfig.Name;
            return apiStruct;
        }

        /// <summary>
        /// Emits one define per AD structure giving its byte offset in the packet. Offsets grow by
        /// ADLength + 1 because each structure starts with a length byte: lengths 2 and 5 give
        /// offsets 0 and 3, and a third structure would start at 9. Names carry the packet kind,
        /// the configuration index and the AD type name.
        /// </summary>
        private string GeneratePacketIndexes(Profiles.CyAdvertisementPacket packet, Profiles.CyEAdvertisementPacketType packetType, uint index)
        {
            StringBuilder sb = new StringBuilder();
            string adTypeStringTemplate = packetType == Profiles.CyEAdvertisementPacketType.ADVERTISEMENT ? "ADV_PKT_{0}_INDEX_{1}" : "SCN_PKT_{0}_INDEX_{1}";
            uint defineValue = 0;
            List<string> legalNames = new List<string>();
            for (int i = 0; i < packet.Items.Count; i++)
            {
                byte adType = packet.Items[i].ADType;
                Controls.CyEADType adTypeEnum = Profiles.CyProfileData.GetADTypeByID(adType);
                string adTypeString = String.Format(adTypeStringTemplate, index, adTypeEnum);
                if (adTypeEnum == Controls.CyEADType.SERVICE_UUID
                    || adTypeEnum == Controls.CyEADType.SERVICE_SOLICITATION)
                {
                    string type = "";
                    // Service UUID and solicitation AD types are told apart by their raw type
                    // byte, which selects the size suffix _16, _32 or _128.
                    if (adType == 0x14
                        || adType == 0x03
                        || adType == 0x02)
                    {
                        type = "_16";
                    }
                    else if (adType == 0x1F
                             || adType == 0x05
                             || adType == 0x04)
                    {
                        type = "_32";
                    }
                    else if (adType == 0x15
                       || adType == 0x07
                       || adType == 0x06)
                    {
                        type = "_128";
                    }
                    adTypeString = adTypeString + type;
                }
                else if (adTypeEnum == Controls.CyEADType.SERVICE_DATA)
                {
                    // Service data names add the described UUID, made distinct within this packet,
                    // so two entries for one service still get separate defines.
                    string name = Controls.CyAdvPacketEditor.GetServiceUuidDesc(packet.Items[i], packet.IncludedServicesServiceData, m_bleConfig);
                    adTypeString = adTypeString + "_" + CyUtils.ConvertToIdentifier(name);
                    adTypeString = CyApiUtils.GetDistinctIndentifierName(adTypeString, legalNames);
                    legalNames.Add(adTypeString);
                }
                string value = CyApiUtils.ConvertToHex(defineValue, true, true);
                sb.AppendLine(CyApiUtils.GenDefine(adTypeString, value));
                defineValue += packet.Items[i].ADLength + 1u;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Turns a configuration name into the identifier NAME_INDEX, defined as the given
        /// position.
        /// </summary>
        private string GenerateArrayElementDefine(string configName, uint index)
        {
            string name = CyUtils.ConvertToIdentifier(configName) + "_INDEX";
            string value = CyApiUtils.ConvertToHex(index, true, true);
            return CyApiUtils.GenDefine(name, value);
        }

        private CyApiStruct GenerateDiscoveryModeInfo(Profiles.CyPeripheralConfiguration peripheralConfig, int index)
        {
            CyApiStruct apiStruct = new CyApiStruct(DISCOVERY_MODE_INFO_NAME, DISCOVERY_MODE_INFO_TYPE, Enum.GetValues(typeof(CyEFieldsDiscoveryModeInfoType)).Length);
            // The discovery mode is 0 for broadcasters; other roles use the configured mode.
            byte discMode = peripheralConfig.GapRole == Profiles.CyEGapRole.BROADCASTER ? (byte)0 : (byte)(int)peripheralConfig.AdvertisementConfig.AdvDiscoveryMode;
            apiStruct.Items[(int)CyEFieldsDiscoveryModeInfoType.DISC_MODE] = CyApiUtils.ConvertToHex(discMode);
            // Formats in two steps. The first builds "&{0}[i]" with the index fixed, and the
            // second fills in each array name, so index 2 gives &cy_ble_discoveryParam[2] and
            // likewise for the other arrays.
            string format = string.Format("&{{0}}[{0}]", index);
            apiStruct.Items[(int)CyEFieldsDiscoveryModeInfoType.ADV_PARAM] = string.Format(format, DISCOVERY_PARAM_NAME);
            apiStruct.Items[(int)CyEFieldsDiscoveryModeInfoType.ADV_DATA] = string.Format(format, DISCOVERY_DATA_NAME);
            apiStruct.Items[(int)CyEFieldsDiscoveryModeInfoType.SCAN_RSP_DATA] = string.Format(format, SCAN_RSP_DATA_NAME);
            // The advertising timeout written here is the fast advertising timeout.
            apiStruct.Items[(int)CyEFieldsDiscoveryModeInfoType.ADV_TO] = CyApiUtils.ConvertToHex(peripheralConfig.AdvertisementConfig.AdvFastTimeout);

            apiStruct.Comments[(int)CyEFieldsDiscoveryModeInfoType.DISC_MODE] = "uint8_t discMode";
            apiStruct.Comments[(int)CyEFieldsDiscoveryModeInfoType.ADV_TO] = "uint16_t advTo";
            apiStruct.Comment = peripheralConfig.Name;
            return apiStruct;
        }

        /// <summary>
        /// Writes the scan configuration entries and then the discovery info entries for every
        /// central or observer configuration, in list order, under GAP_CENTRAL_PARAM. It then
        /// appends one index define per configuration to GAP_DEFINES_PARAM.
        /// </summary>
        private void GenerateCentralStructs(CyGapConfiguration gapConfig)
        {
            List<CyApiStruct> gapcScanConfigStructList = new List<CyApiStruct>();

            for (int i = 0; i < gapConfig.MixedCentralObserverConfigList.Count; i++)
            {
                gapcScanConfigStructList.Add(GenerateGapcScanConfigParam(gapConfig.MixedCentralObserverConfigList[i]));
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(CyApiUtils.GenStructListMultiLine(gapcScanConfigStructList)).AppendLine();
            CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, CyApiCodeGen.GAP_CENTRAL_PARAM, sb.ToString());

            GenerateDiscoveryInfo(gapConfig.MixedCentralObserverConfigList);

            StringBuilder sb2 = new StringBuilder();
            for (uint i = 0; i < gapConfig.MixedCentralObserverConfigList.Count; i++)
            {
                sb2.AppendLine(GenerateArrayElementDefine(gapConfig.MixedCentralObserverConfigList[(int)i].Name, i));
            }
            CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, GAP_DEFINES_PARAM, sb2.ToString());
        }

        /// <summary>
        /// Writes designated initializers, with names padded to 35 characters, for fast and slow
        /// scanning and for the connection parameters.
        /// </summary>
        private CyApiStruct GenerateGapcScanConfigParam(Profiles.CyCentralConfiguration centralConfig)
        {
            Profiles.CyScanConfiguration scanConfig = centralConfig.ScanConfig;
            CyApiStruct apiStruct = new CyApiStruct(SCAN_CONFIG_PARAM_NAME, "static " + SCAN_CONFIG_PARAM_TYPE, Enum.GetValues(typeof(CyEFieldsScanConfigType)).Length);
            apiStruct.Items[(int)CyEFieldsScanConfigType.FAST_SCAN_INTERVAL] = string.Format(".{0}= {1}", "fastScanInterval".PadRight(35), CyApiUtils.ConvertToHex(scanConfig.ScanFastIntervalApi));
            apiStruct.Items[(int)CyEFieldsScanConfigType.FAST_SCAN_WINDOW] = string.Format(".{0}= {1}", "fastScanWindow".PadRight(35), CyApiUtils.ConvertToHex(scanConfig.ScanFastWindowApi));
            apiStruct.Items[(int)CyEFieldsScanConfigType.FAST_SCAN_TIMEOUT] = string.Format(".{0}= {1}", "fastScanTimeOut".PadRight(35), CyApiUtils.ConvertToHex(scanConfig.ScanFastTimeout));
            apiStruct.Items[(int)CyEFieldsScanConfigType.SLOW_SCAN_ENABLE] = string.Format(".{0}= {1}", "slowScanEnabled".PadRight(35), CyApiUtils.ConvertBoolToHex(scanConfig.EnableReducedScan));
            apiStruct.Items[(int)CyEFieldsScanConfigType.SLOW_SCAN_INTERVAL] = string.Format(".{0}= {1}", "slowScanInterval".PadRight(35), CyApiUtils.ConvertToHex(scanConfig.ScanReducedIntervalApi));
            apiStruct.Items[(int)CyEFieldsScanConfigType.SLOW_SCAN_WINDOW] = string.Format(".{0}= {1}", "slowScanWindow".PadRight(35), CyApiUtils.ConvertToHex(scanConfig.ScanReducedWindowApi));
            apiStruct.Items[(int)CyEFieldsScanConfigType.SLOW_SCAN_TIMEOUT] = string.Format(".{0}= {1}", "slowScanTimeOut".PadRight(35), CyApiUtils.ConvertToHex(scanConfig.ScanReducedTimeout));
            apiStruct.Items[(int)CyEFieldsScanConfigType.CONNECTION_INTERVAL_MIN] = string.Format(".{0}= {1}", "gapcConnectionIntervalMin".PadRight(35), CyApiUtils.ConvertToHex(scanConfig.ConnectionIntervalApi.Minimum));
            apiStruct.Items[(int)CyEFieldsScanConfigType.CONNECTION_INTERVAL_MAX] = string.Format(".{0}= {1}", "gapcConnectionIntervalMax".PadRight(35), CyApiUtils.ConvertToHex(scanConfig.ConnectionIntervalApi.Maximum));
            apiStruct.Items[(int)CyEFieldsScanConfigType.CONNECTION_SLAVE_LATENCY] = string.Format(".{0}= {1}", "gapcConnectionSlaveLatency".PadRight(35), CyApiUtils.ConvertToHex((ushort)scanConfig.ConnectionSlaveLatency));
            apiStruct.Items[(int)CyEFieldsScanConfigType.CONNECTION_TIMEOUT] = string.Format(".{0}= {1}", "gapcConnectionTimeOut".PadRight(35), CyApiUtils.ConvertToHex(scanConfig.ConnectionTimeoutApi));
            apiStruct.Comment = centralConfig.Name;
            return apiStruct;
        }

        /// <summary>
        /// Builds one discovery info entry per configuration from its fast scan interval, window
        /// and timeout. Observers get discovery procedure 0, the own address type is always 0, and
        /// duplicate filtering becomes 1 or 0.
        /// </summary>
        private void GenerateDiscoveryInfo(List<CyCentralConfiguration> centralConfigList)
        {
            List<CyApiStruct> structList = new List<CyApiStruct>();
            for (int i = 0; i < centralConfigList.Count; i++)
            {
                Profiles.CyCentralConfiguration config = centralConfigList[i];
                Profiles.CyScanConfiguration scanConfig = config.ScanConfig;
                ushort interval = scanConfig.ScanFastIntervalApi;
                ushort window = scanConfig.ScanFastWindowApi;

                CyApiStruct apiStruct = new CyApiStruct(DISCOVERY_INFO_NAME, DISCOVERY_INFO_TYPE, Enum.GetValues(typeof(CyEFieldsDiscoveryInfoType)).Length);
                apiStruct.Items[(int)CyEFieldsDiscoveryInfoType.DISC_PROCEDURE] = config.GapRole == Profiles.CyEGapRole.OBSERVER ? CyApiUtils.ConvertToHex((byte)0) : CyApiUtils.ConvertToHex((byte)(int)scanConfig.ScanDiscoveryMode);
                apiStruct.Items[(int)CyEFieldsDiscoveryInfoType.SCAN_TYPE] = CyApiUtils.ConvertToHex((byte)(int)scanConfig.ScanningState);
                apiStruct.Items[(int)CyEFieldsDiscoveryInfoType.SCAN_INTERVAL] = CyApiUtils.ConvertToHex(interval);
                apiStruct.Items[(int)CyEFieldsDiscoveryInfoType.SCAN_WINDOW] = CyApiUtils.ConvertToHex(window);
                apiStruct.Items[(int)CyEFieldsDiscoveryInfoType.OWN_ADDR_TYPE] = CyApiUtils.ConvertToHex((byte)0);
                apiStruct.Items[(int)CyEFieldsDiscoveryInfoType.SCAN_FILTER_POLICY] = CyApiUtils.ConvertToHex((byte)(int)scanConfig.ScanFilterPolicy);
                apiStruct.Items[(int)CyEFieldsDiscoveryInfoType.SCAN_TIMEOUT] = CyApiUtils.ConvertToHex(scanConfig.ScanFastTimeout);
                apiStruct.Items[(int)CyEFieldsDiscoveryInfoType.FILTER_DUPLICATES] = CyApiUtils.ConvertToHex(scanConfig.DuplicateFiltering ? DUPLICATE_FILTERING_ON : DUPLICATE_FILTERING_OFF);

                apiStruct.Comments[(int)CyEFieldsDiscoveryInfoType.DISC_PROCEDURE] = "discProcedure";
                apiStruct.Comments[(int)CyEFieldsDiscoveryInfoType.SCAN_TYPE] = "scanType";
                apiStruct.Comments[(int)CyEFieldsDiscoveryInfoType.SCAN_INTERVAL] = "scanInterval";
                apiStruct.Comments[(int)CyEFieldsDiscoveryInfoType.SCAN_WINDOW] = "scanWindow";
                apiStruct.Comments[(int)CyEFieldsDiscoveryInfoType.OWN_ADDR_TYPE] = "ownAddrType";
                apiStruct.Comments[(int)CyEFieldsDiscoveryInfoType.SCAN_FILTER_POLICY] = "scanFilterPolicy";
                apiStruct.Comments[(int)CyEFieldsDiscoveryInfoType.SCAN_TIMEOUT] = "scanTO";
                apiStruct.Comments[(int)CyEFieldsDiscoveryInfoType.FILTER_DUPLICATES] = "filterDuplicates";
                structList.Add(apiStruct);
            }

            CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, CyApiCodeGen.GAP_CENTRAL_PARAM, "/* This array of type cy_stc_ble_gapc_disc_info_t is present only when  \r\n   the BLE component is configured for Central or Observer GAP roles.  \r\n   It contains the Scan settings entered in the customizer.  \r\n   This variable can be used by advanced users to change Scan  \r\n   settings in runtime.\r\n*/\r\n" + CyApiUtils.GenStructListMultiLine(structList));
        }

        /// <summary>
        /// Emits one authentication info entry per security configuration, the main one first and
        /// then the additional ones. Each entry gets a NAME_INDEX define built from
        /// GetSecurityConfigDisplayName(i), and the total count is written as well.
        /// </summary>
        private void GenerateAuthInfo()
        {
            List<CySecurityConfiguration> securityConfigList = new List<CySecurityConfiguration>();
            // The main configuration always comes first, so its index define is 0.
            securityConfigList.Add(m_bleConfig.GapConfiguration.SecurityConfig);
            securityConfigList.AddRange(m_bleConfig.GapConfiguration.AdditionalSecurityConfigList);

            StringBuilder sb = new StringBuilder();
            List<CyApiStruct> authInfoList = new List<CyApiStruct>();
            for (int i = 0; i < securityConfigList.Count; i++)
            {
                CyApiStruct authInfo = new CyApiStruct(AUTH_INFO_NAME, AUTH_INFO_TYPE, Enum.GetValues(typeof(CyEAuthInfoType)).Length);
                authInfoList.Add(authInfo);
                CySecurityConfiguration securityConfig = securityConfigList[i];
                // Mode and level are looked up in definition tables indexed by the enum values and
                // ORed in the generated text.
                authInfo.Items[(int)CyEAuthInfoType.SECURITY] = ".security = " + string.Format("({0} | {1} )", CySecurityConfiguration.ApiSecModeDef[(int)securityConfig.SecurityMode], CySecurityConfiguration.ApiSecLevelDef[(int)securityConfig.SecurityLevel]);
                authInfo.Items[(int)CyEAuthInfoType.BONDING] = ".bonding = " + CySecurityConfiguration.ApiBondingDef[(int)securityConfig.Bonding];
                authInfo.Items[(int)CyEAuthInfoType.E_KEY_SIZE] = ".ekeySize = " + CyApiUtils.ConvertToHex(securityConfig.EncryptionKeySize);
                authInfo.Items[(int)CyEAuthInfoType.AUTH_ERR] = ".authErr = CY_BLE_GAP_AUTH_ERROR_NONE";
                authInfo.Items[(int)CyEAuthInfoType.PAIRING] = ".pairingProperties = " + CyApiUtils.ConvertToHex(securityConfig.PairingProperties);
                string comment = CyGapConfiguration.GetSecurityConfigDisplayName(i);
                authInfo.Comment = comment;
                sb.AppendLine(GenerateArrayElementDefine(comment, (uint)i));
            }
            sb.AppendLine();
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_AUTH_INFO_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)securityConfigList.Count));
            CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, SECURITY_AUTH_INFO_PARAM, CyApiUtils.GenStructListMultiLine(authInfoList));
            CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, GAP_DEFINES_PARAM, sb.ToString());
        }

        /// <summary>
        /// Lays out the GATT database for all server roles. Handles are assigned in order from 1:
        /// the service declaration, its include declarations, then for each characteristic its
        /// declaration, value and descriptors. The same pass fills the value, CCCD, value-length
        /// and 128-bit UUID arrays, and writes the handles onto the profile nodes for later steps.
        /// </summary>
        private void GenerateGattDB()
        {
            try
            {
                List<CyApiStruct> gattDBElements = new List<CyApiStruct>();
                List<CyApiStruct> attValueElements = new List<CyApiStruct>();
                List<CyApiStruct> attValueCccdElements = new List<CyApiStruct>();
                List<CyApiStruct> attValueLenElements = new List<CyApiStruct>();
                List<CyApiStruct> uuid128ValueElements = new List<CyApiStruct>();
                Profiles.CyProfileExt profile = m_bleConfig.Profile;

                // Handle 0 is not a valid ATT handle, so numbering starts at 1.
                ushort handleCounter = 1;
                // attValueCounter is a byte offset into cy_ble_attValues; offsetServerCCCD is a
                // separate byte offset into the CCCD arrays.
                ushort attValueCounter = 0;
                ushort offsetServerCCCD = 0;
                // The next index in cy_ble_attValuesLen. Every addition to attValueLenElements is
                // paired with exactly one increment of this counter, in the same order, so the
                // indexes written into database entries match the emitted list.
                ushort attValueLenCounter = 0;
                // uuidCounter is the next free slot in the 128-bit UUID array, and uuidCurCounter
                // is the slot of the UUID added last. uuidCurCounter is read only for items whose
                // UUID is not 16-bit, and for those it was just set.
                ushort uuidCounter = 0;
                ushort uuidCurCounter = 0;

                ushort maxCharLength = 0;
                ushort numberOfReliableChars = 0;
                ushort totalReliableCharsLength = 0;

                for (int i = 0; i < profile.Nodes.Count; i++)
                {
                    Profiles.CyProfileRoleExt role = (Profiles.CyProfileRoleExt)profile.Nodes[i];
                    // Client roles get no database entries and no handles.
                    if (role.RoleType != Profiles.CyEGattRole.CLIENT)
                    {
                        for (int j = 0; j < profile.Nodes[i].Nodes.Count; j++)
                        {
                            Profiles.CyServiceExt service = (Profiles.CyServiceExt)profile.Nodes[i].Nodes[j];
                            // 32-bit UUIDs are stored in the same 128-bit array in 128-bit form.
                            // They are added before the entry that refers to them is built.
                            if (service.UUIDLength == CyEUuidLength.BIT_128 || service.UUIDLength == CyEUuidLength.BIT_32)
                            {
                                uuid128ValueElements.Add(GenerateUUIDValue(service.GetUUID(CyEUuidLength.BIT_128), CyEUuidLength.BIT_128, service.DisplayName, true));
                                uuidCurCounter = uuidCounter++;
                            }
                            CyApiStruct serviceInst = GenerateGattDBServiceInst(role, service, ref handleCounter, ref attValueLenCounter, attValueLenElements, uuidCurCounter);
                            gattDBElements.Add(serviceInst);

                            // Include declarations take the handles right after the service
                            // declaration. Their values hold only node IDs until
                            // SetIncludedServicesHandles runs.
                            gattDBElements.AddRange(GenerateGattDBIncludedServiceDecl(service, ref handleCounter));

                            for (int k = 0; k < service.Nodes.Count; k++)
                            {
                                Profiles.CyCharacteristicExt characteristic = (Profiles.CyCharacteristicExt)service.Nodes[k];
                                if (characteristic.UUIDLength == CyEUuidLength.BIT_128 || characteristic.UUIDLength == CyEUuidLength.BIT_32)
                                {
                                    uuid128ValueElements.Add(GenerateUUIDValue(characteristic.GetUUID(CyEUuidLength.BIT_128), CyEUuidLength.BIT_128, characteristic.DisplayName, true));
                                    uuidCurCounter = uuidCounter++;
                                }
                                gattDBElements.Add(GenerateGattDBCharDecl(characteristic, ref handleCounter, ref attValueLenCounter, attValueLenElements, uuidCurCounter));

                                // The value length is the number of bytes GenerateAttValue added
                                // to the value array. GenerateAttValue must run before
                                // GenerateGattDBCharValue, because it appends the length entry
                                // that the value entry's index points to.
                                ushort oldAttValueCounter = attValueCounter;
                                attValueElements.Add(GenerateAttValue(characteristic, ref attValueCounter, attValueLenElements));
                                ushort length = (ushort)(attValueCounter - oldAttValueCounter);

                                CyApiStruct charInstance = GenerateGattDBCharValue(characteristic, length, ref handleCounter, ref attValueLenCounter);
                                maxCharLength = Math.Max(maxCharLength, length);
                                // Characteristics with the reliable write property are counted,
                                // and their value lengths are summed.
                                if (characteristic.IsPropertyPresent(CyECharacteristicProperties.RELIABLE_WRITE))
                                {
                                    numberOfReliableChars++;
                                    totalReliableCharsLength += length;
                                }
                                gattDBElements.Add(charInstance);

                                for (int l = 0; l < characteristic.Nodes.Count; l++)
                                {
                                    Profiles.CyDescriptorExt descriptor = (Profiles.CyDescriptorExt)characteristic.Nodes[l];
                                    // CCCD values go to their own array with their own byte
                                    // offset; all other descriptors share the value array with the
                                    // characteristics.
                                    if (descriptor.StringID == "org.bluetooth.descriptor.gatt.client_characteristic_configuration")
                                    {
                                        oldAttValueCounter = offsetServerCCCD;
                                        attValueCccdElements.Add(GenerateAttValue(descriptor, ref offsetServerCCCD, attValueLenElements));
                                        length = (ushort)(offsetServerCCCD - oldAttValueCounter);
                                    }
                                    else
                                    {
                                        oldAttValueCounter = attValueCounter;
                                        attValueElements.Add(GenerateAttValue(descriptor, ref attValueCounter, attValueLenElements));
                                        length = (ushort)(attValueCounter - oldAttValueCounter);
                                    }

                                    // GenerateAttValue appends 16 UUID bytes to descriptors with a
                                    // non-16-bit UUID, so the length reported here drops them. For
                                    // example, an 18-byte stored value becomes 2.
                                    if ((descriptor.UUIDLength != CyEUuidLength.BIT_16) && length >= PROPERTIES_OFFSET)
                                    {
                                        length -= (ushort)PROPERTIES_OFFSET;
                                    }

                                    gattDBElements.Add(GenerateGattDBCharValue(descriptor, length, ref handleCounter, ref attValueLenCounter));
                                    maxCharLength = Math.Max(maxCharLength, length);
                                }

                                // Sets the value entry's end handle to the last handle used by
                                // this characteristic. Without descriptors, that is the value
                                // handle itself.
                                SetEndHandle(charInstance, (ushort)(handleCounter - 1));
                            }

                            // The service entry ends at the last handle used by anything it
                            // contains. For example, service 1, characteristic declaration 2,
                            // value 3 and one CCCD at 4 give an end handle of 4.
                            SetEndHandle(serviceInst, (ushort)(handleCounter - 1));
                        }
                        //Cross reference for included services. This reference cannot be created immediately due to requirement to reference all service handles
                        SetIncludedServicesHandles(gattDBElements, profile);
                    }
                }

                StringBuilder sb = new StringBuilder();
                int cccdCount;
                // The value array size also depends on the bond list size and the connection
                // count, through GetFlashStorageArraySize.
                sb.AppendLine(CyApiUtils.GenCharDataArray(attValueElements, false, CyApiUtils.GetFlashStorageArraySize(m_bleConfig.GapConfiguration.SecurityConfig.BondListSize, m_bleConfig.ConnectionCount), out cccdCount));

                cccdCount = 0;
                StringBuilder sbFlash = new StringBuilder();

                // The struct name is a placeholder because only the body is rendered; the
                // declaration line is written by hand below.
                CyApiStruct flashStorageStruct = new CyApiStruct("?", "cy_stc_ble_flash_storage_t", Enum.GetValues(typeof(CyEFieldsFlashStorage)).Length);
                List<byte> dummyByteArray = new List<byte>();
                dummyByteArray.Add(0);
                // The stack flash area is emitted as a one-byte zero array.
                flashStorageStruct.Items[(int)CyEFieldsFlashStorage.STACK_FLASH_PTR] = CyApiUtils.SplitStringLine(CyApiUtils.InsertBrackets(CyApiUtils.GenByteListStr(dummyByteArray)), 8, 120).ToString().Trim();
                // The CCCD initial values, indented to nest inside the flash struct. This call
                // sets cccdCount, which feeds both the CCCD count field and the CCCD array size
                // parameter.
                flashStorageStruct.Items[(int)CyEFieldsFlashStorage.ATT_VALUES_CCCD_FLASH_MEMORY] = CyApiUtils.InsertIndent(CyApiUtils.GenCharDataArray(attValueCccdElements, true, CyApiUtils.GetFlashStorageArraySize(m_bleConfig.GapConfiguration.SecurityConfig.BondListSize, m_bleConfig.ConnectionCount), out cccdCount), "        ");
                flashStorageStruct.Items[(int)CyEFieldsFlashStorage.CCCD_COUNT] = CyApiUtils.ConvertToHex((uint)cccdCount, true, true);
                flashStorageStruct.Items[(int)CyEFieldsFlashStorage.BONDED_DEV_COUNT] = CyApiUtils.ConvertToHex((uint)CyApiUtils.GetFlashStorageArraySize(m_bleConfig.GapConfiguration.SecurityConfig.BondListSize, m_bleConfig.ConnectionCount), true, true);
                flashStorageStruct.Comments[(int)CyEFieldsFlashStorage.CCCD_COUNT] = "CY_BLE_GATT_DB_CCCD_COUNT";
                flashStorageStruct.Comments[(int)CyEFieldsFlashStorage.BONDED_DEV_COUNT] = "";

                sbFlash.AppendLine();
                // The flash storage exists only under CY_BLE_MODE_PROFILE and is placed in the
                // .cy_em_eeprom section, aligned to a flash row.
                sbFlash.AppendLine("#if(CY_BLE_MODE_PROFILE)\r\n    CY_SECTION(\".cy_em_eeprom\") CY_ALIGN(CY_FLASH_SIZEOF_ROW) static const cy_stc_ble_flash_storage_t cy_ble_flashStorage =");
                sbFlash.Append(CyApiUtils.GenStructWithoutHeader(flashStorageStruct, "    ").Trim(new char[] { ',' })).AppendLine(";");
                sbFlash.AppendLine("#endif /* (CY_BLE_MODE_PROFILE) */");
                CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, FLASH_STORAGE_PARAM, sbFlash.ToString());

                // The RAM CCCD array is declared without an initializer, and only when
                // CY_BLE_GATT_DB_CCCD_COUNT is non-zero.
                sb.AppendLine("#if(CY_BLE_GATT_DB_CCCD_COUNT != 0u)");
                sb.AppendLine(CyApiUtils.GenArrayHeaderDecl("static uint8_t", ATT_VALUE_CCCD_ARRAY_NAME, "CY_BLE_GATT_DB_CCCD_COUNT"));
                sb.AppendLine("#endif /* CY_BLE_GATT_DB_CCCD_COUNT != 0u */");
                CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, ATT_VALUE_CCCD_ARRAY_SIZE_PARAM, CyApiUtils.ConvertToHex((uint)cccdCount, true, true));
                sb.AppendLine();

                // The UUID array and its separate declaration text are written only when some
                // service or characteristic has a non-16-bit UUID.
                if (uuid128ValueElements.Count > 0)
                {
                    string decl128;
                    sb.AppendLine(CyApiUtils.GenUuidArray(uuid128ValueElements, CyEUuidLength.BIT_128, out decl128, true));
                    sb.AppendLine();
                    CyApiUtils.AppendToParameterDictionary(CodeParameterDictionary, ATT_UUID_128_ARRAY_DECL_NAME, decl128);
                }
                CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, ATT_VALUE_LEN_ARRAY_SIZE_PARAM, CyApiUtils.ConvertToHex((uint)attValueLenElements.Count, true, true));
                string attValueLen = CyApiUtils.GenStructList(attValueLenElements);
                sb.AppendLine(attValueLen);
                sb.AppendLine();
                // The emitted order is value array, CCCD declaration, UUID array, length array,
                // then the database, so each array precedes the arrays whose entries point into
                // it.
                sb.AppendLine(CyApiUtils.GenStructList(gattDBElements));
                CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, GATT_DB_PARAM, sb.ToString());

                // The database size is the entry count, one entry per handle. The maximum value
                // length and the reliable write totals come from the pass above.
                CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, GATT_DB_SIZE_PARAM, CyApiUtils.ConvertToHex((ushort)gattDBElements.Count));
                CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, MAX_CHAR_LENGTH_PARAM, CyApiUtils.ConvertToHex(maxCharLength));
                CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, RELIABLE_WRITE_CHAR_COUNT_PARAM, CyApiUtils.ConvertToHex(numberOfReliableChars));
                CyApiUtils.AddToParameterDictionary(CodeParameterDictionary, RELIABLE_WRITE_CHAR_LENGTH_PARAM, CyApiUtils.ConvertToHex(totalReliableCharsLength));
            }
            catch (Exception)
            {
                //Swallow
            }
        }

        /// <summary>
        /// Creates a five-slot database entry with only the handle filled. Both field enums have
        /// five members, so the field type does not change the size.
        /// </summary>
        private CyApiStruct GenerateGattDBType(ushort handle, CyEGattDBFieldType fieldType)
        {
            int count = (fieldType == CyEGattDBFieldType.DECLARATION) ? Enum.GetValues(typeof(CyEFieldsGattDBTypeDecl)).Length : Enum.GetValues(typeof(CyEFieldsGattDBTypeValue)).Length;
            CyApiStruct apiStruct = new CyApiStruct(GATT_DB_ARRAY_NAME, CY_STATIC_CONST + GATT_DB_STRUCT_TYPE, count);
            apiStruct.Items[(int)CyEFieldsGattDBTypeDecl.ATT_HANDLE] = CyApiUtils.ConvertToHex(handle);
            return apiStruct;
        }

        /// <summary>
        /// Assigns the next handle to the service as both its declaration and value handle, and
        /// builds its entry. The type comes from the declaration kind, the permission is the
        /// default plus the 128-bit flag, and the UUID is written either inline (16-bit) or through
        /// the length array. SetEndHandle sets the end handle once the service's contents are laid
        /// out.
        /// </summary>
        private CyApiStruct GenerateGattDBServiceInst(Profiles.CyProfileRoleExt role, Profiles.CyServiceExt service, ref ushort handleCounter, ref ushort attValueLenCounter, List<CyApiStruct> attValueLenElements, ushort uuidCounter)
        {
            service.GattInfo.DeclarationHandle = handleCounter;
            service.GattInfo.Handle = handleCounter;
            CyApiStruct apiStruct = GenerateGattDBType(handleCounter++, CyEGattDBFieldType.VALUE);

            string postComment = "";
            // GetServiceDeclarationUUID also returns a text describing the declaration, which is
            // used as the slot comment.
            apiStruct.Items[(int)CyEFieldsGattDBTypeDecl.ATT_TYPE] = CyApiUtils.ConvertToHex(Profiles.CyProfileData.GetServiceDeclarationUUID(service.Declaration, ref postComment));
            apiStruct.Comments[(int)CyEFieldsGattDBTypeDecl.ATT_TYPE] = postComment;
            uint uuid128State = Profiles.CyAttributePermission.GetDefaultPermissionValue() | GetUuid128Bits(service);
            apiStruct.Items[(int)CyEFieldsGattDBTypeDecl.PERMISSION] = CyApiUtils.ConvertToHex(uuid128State);
            apiStruct.Items[(int)CyEFieldsGattDBTypeDecl.UUID] = GenerateUUIDEntry(service, ref attValueLenCounter, attValueLenElements, uuidCounter).PadRight(GATT_DB_RIGHT_ALIGN);

            return apiStruct;
        }

        /// <summary>
        /// Emits one include declaration (type 0x2802) per included service that resolves to a
        /// service node. Each takes one handle, which is also its end handle. The value slot
        /// temporarily stores the included node's ID, because that service may not have a handle
        /// yet.
        /// </summary>
        private List<CyApiStruct> GenerateGattDBIncludedServiceDecl(Profiles.CyServiceExt parentService, ref ushort handleCounter)
        {
            List<CyApiStruct> apiStructList = new List<CyApiStruct>();
            if (parentService.IncludedServices == null)
            {
                return apiStructList;
            }

            Profiles.CyProfileTreeItem profileRoot = parentService.GetRootTreeItem();
            for (int i = 0; i < parentService.IncludedServices.Count; i++)
            {
                // The lookup goes through the tree root, so any service in the profile can be
                // included. IDs that do not resolve to a service are skipped and take no handle.
                Profiles.CyProfileTreeItem includedServiceNode = profileRoot.GetNodeByID(parentService.IncludedServices[i]);
                if (includedServiceNode is Profiles.CyServiceExt)
                {
                    Profiles.CyServiceExt includedService = includedServiceNode as Profiles.CyServiceExt;
                    CyApiStruct apiStruct = GenerateGattDBType(handleCounter, CyEGattDBFieldType.VALUE);
                    apiStruct.Items[(int)CyEFieldsGattDBTypeValue.ATT_TYPE] = CyApiUtils.ConvertToHex((UInt16)0x2802);
                    apiStruct.Comments[(int)CyEFieldsGattDBTypeValue.ATT_TYPE] = "Included service";
                    uint uuid128State = Profiles.CyAttributePermission.GetDefaultPermissionValue() | GetUuid128Bits(includedService);
                    apiStruct.Items[(int)CyEFieldsGattDBTypeValue.PERMISSION] = CyApiUtils.ConvertToHex(uuid128State);
                    apiStruct.Items[(int)CyEFieldsGattDBTypeValue.END_HANDLE] = CyApiUtils.ConvertToHex(handleCounter++);
                    apiStruct.Items[(int)CyEFieldsGattDBTypeValue.VALUE] = parentService.IncludedServices[i].ToString();
                    apiStructList.Add(apiStruct);
                }
            }
            return apiStructList;
        }

        /// <summary>
        /// Replaces the node IDs stored in include declarations with "{{handle, NULL}}", using the
        /// handles assigned by now, padded to the common column width. It runs after each server
        /// role's services have been laid out.
        /// </summary>
        private void SetIncludedServicesHandles(List<CyApiStruct> gattDBElements, Profiles.CyProfileTreeItem profileNode)
        {
            for (int i = 0; i < gattDBElements.Count; i++)
            {
                // Include entries are recognised by the text of their type slot, so it must be
                // formatted exactly as in GenerateGattDBIncludedServiceDecl.
                if (gattDBElements[i].Items[(int)CyEFieldsGattDBTypeValue.ATT_TYPE] == CyApiUtils.ConvertToHex((UInt16)0x2802))
                {
                    int id = Convert.ToInt32(gattDBElements[i].Items[(int)CyEFieldsGattDBTypeValue.VALUE]);
                    Profiles.CyProfileTreeItem includedService = profileNode.GetNodeByID(id);
                    if (includedService is Profiles.CyServiceExt)
                    {
                        Profiles.CyServiceExt service = includedService as Profiles.CyServiceExt;
                        gattDBElements[i].Items[(int)CyEFieldsGattDBTypeValue.VALUE] = string.Format("{{{{{0}, NULL}}}}", CyApiUtils.ConvertToHex(service.GattInfo.Handle)).PadRight(GATT_DB_RIGHT_ALIGN);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the UUID value text for a service or characteristic declaration. A 16-bit UUID
        /// is written inline as {{uuid, NULL}}. Any other UUID goes through the next length-array
        /// entry, which is added here pointing at element uuidCounter of cy_ble_attUuid128 with
        /// length 16.
        /// </summary>
        private string GenerateUUIDEntry(Profiles.CyProfileTreeItem item, ref ushort attValueLenCounter, List<CyApiStruct> attValueLenElements, ushort uuidCounter)
        {
            string value = string.Empty;
            if (item.UUIDLength == CyEUuidLength.BIT_16)
            {
                value = string.Format("{{{{{0}, NULL}}}}", CyApiUtils.FormatUuidApi(item.UUID));
            }
            else
            {
                // 0x0010u is the 16-byte length of a 128-bit UUID, and the post-increment keeps
                // attValueLenCounter paired with the entry added next.
                value = string.Format("{{{{0x0010u, (void *)&{0}[{1}]}}}}", ATT_VALUE_LEN_ARRAY_NAME, attValueLenCounter++);
                attValueLenElements.Add(GenerateAttValueLen(uuidCounter, PROPERTIES_OFFSET, item.DisplayName + " UUID", ATT_UUID_128_ARRAY_NAME));
            }
            return value;
        }

        /// <summary>
        /// Builds a characteristic declaration (type 0x2803) at the next handle and records it as
        /// the characteristic's DeclarationHandle. The value takes the following handle, and the
        /// descriptors take the handles after it.
        /// </summary>
        private CyApiStruct GenerateGattDBCharDecl(Profiles.CyCharacteristicExt characteristic, ref ushort handleCounter, ref ushort attValueLenCounter, List<CyApiStruct> attValueLenElements, ushort uuidCounter)
        {
            characteristic.GattInfo.DeclarationHandle = handleCounter;
            CyApiStruct apiStruct = GenerateGattDBType(handleCounter++, CyEGattDBFieldType.DECLARATION);
            apiStruct.Items[(int)CyEFieldsGattDBTypeDecl.ATT_TYPE] = CyApiUtils.ConvertToHex((UInt16)0x2803);
            apiStruct.Comments[(int)CyEFieldsGattDBTypeDecl.ATT_TYPE] = "Characteristic";
            string comment;
            uint uuid128State = GetPermission(characteristic, true, out comment);
            apiStruct.Items[(int)CyEFieldsGattDBTypeDecl.PERMISSION] = CyApiUtils.ConvertToHex(uuid128State);
            apiStruct.Comments[(int)CyEFieldsGattDBTypeDecl.PERMISSION] = comment;
            // Counts the characteristic's children. The end handle is the value handle plus that
            // count: a declaration at 5 with two descriptors has its value at 6 and ends at 8.
            int componentCount = 0;
            for (int i = 0; i < characteristic.Nodes.Count; i++)
            {
                componentCount++;
            }
            apiStruct.Items[(int)CyEFieldsGattDBTypeDecl.END_HANDLE] = CyApiUtils.ConvertToHex((UInt16)(handleCounter + componentCount));
            apiStruct.Items[(int)CyEFieldsGattDBTypeDecl.UUID] = GenerateUUIDEntry(characteristic, ref attValueLenCounter, attValueLenElements, uuidCounter).PadRight(GATT_DB_RIGHT_ALIGN);

            return apiStruct;
        }

        /// <summary>
        /// Builds a 32-bit permission word from three parts. It starts with the base permission and
        /// adds the property byte in bits 16 to 23. For non-declarations it also sets the read
        /// event flag, the CCCD flag when the item is itself a CCCD, and the 128-bit flag for a
        /// non-16-bit UUID. For example, properties 0x0A contribute 0x000A0000.
        /// </summary>
        private uint GetPermission(Profiles.CyBaseCharDescExt characteristic, bool isDeclaration, out string comment)
        {
            comment = "";
            UInt32 uUIDPermission = 0;
            characteristic.SynchronizePermissionVsProperties();
            // Declarations always use the default permission. Values use the explicit Permission
            // when it is set; otherwise access is derived from the properties.
            uUIDPermission = isDeclaration ? Profiles.CyAttributePermission.GetDefaultPermissionValue() : (characteristic.Permission == null ) ? Profiles.CyAttributePermission.GetPermissionByAccessPermission(Profiles.CyAttributePermission.GetAccessByProperties(characteristic.Properties)) : characteristic.Permission.GetPermissionApiValue();
            byte properties = Profiles.CyCharacteristicPropertyExt.GetValue(characteristic.Properties, ref comment);
            uUIDPermission |= ((UInt32)properties) << PROPERTIES_OFFSET;
            if (!isDeclaration)
            {
                uUIDPermission |= GATT_DB_ATTR_CHAR_VAL_RD_EVENT;
                if (GetCccdCharBit(characteristic))
                {
                    uUIDPermission |= GATT_DB_CCCD_ATTR;
                }
                uUIDPermission |= GetUuid128Bits(characteristic);
            }
            return uUIDPermission;
        }

        /// <summary>
        /// Builds a value entry for a characteristic or descriptor at the next handle and records
        /// that handle in the item's GattInfo. Its value slot holds the value length and a pointer
        /// to the current length-array entry, which the caller must have added just before through
        /// GenerateAttValue.
        /// </summary>
        private CyApiStruct GenerateGattDBCharValue(Profiles.CyBaseCharDescExt characteristic, ushort valueLength, ref ushort handleCounter, ref ushort charRefCounter)
        {
            characteristic.GattInfo.Handle = handleCounter;
            CyApiStruct apiStruct = GenerateGattDBType(handleCounter, CyEGattDBFieldType.VALUE);
            apiStruct.Items[(int)CyEFieldsGattDBTypeValue.ATT_TYPE] = CyApiUtils.FormatUuidApi(characteristic.GetUUID(CyEUuidLength.BIT_16));
            apiStruct.Comments[(int)CyEFieldsGattDBTypeValue.ATT_TYPE] = characteristic.DisplayName;
            string comment;
            uint uuid128State = GetPermission(characteristic, false, out comment);
            apiStruct.Items[(int)CyEFieldsGattDBTypeValue.PERMISSION] = CyApiUtils.ConvertToHex(uuid128State);
            apiStruct.Comments[(int)CyEFieldsGattDBTypeValue.PERMISSION] = comment;
            // The end handle starts as the entry's own handle; for characteristic values,
            // SetEndHandle later widens it to cover the descriptors.
            apiStruct.Items[(int)CyEFieldsGattDBTypeValue.END_HANDLE] = CyApiUtils.ConvertToHex(handleCounter++);
            // Produces text of the form {{length, (void *)&cy_ble_attValuesLen[n]}}, padded to the
            // common column width.
            apiStruct.Items[(int)CyEFieldsGattDBTypeValue.VALUE] = string.Format("{{{{{0}, (void *)&{1}[{2}]}}}}", CyApiUtils.ConvertToHex(valueLength), ATT_VALUE_LEN_ARRAY_NAME, charRefCounter++).PadRight(GATT_DB_RIGHT_ALIGN);

            return apiStruct;
        }

        /// <summary>
        /// Overwrites the end-handle slot with the given handle; it is used for both service
        /// entries and characteristic value entries.
        /// </summary>
        private static void SetEndHandle(CyApiStruct apiStruct, ushort handle)
        {
            apiStruct.Items[(int)CyEFieldsGattDBTypeValue.END_HANDLE] = CyApiUtils.ConvertToHex(handle);
        }

        /// <summary>
        /// Converts an item's value to initializer text and adds a length-array entry pointing at
        /// the item's byte offset, then advances the offset by the stored byte count. Report maps,
        /// text values and plain bytes each use a different rendering. Descriptors with a
        /// non-16-bit UUID also store their 16 UUID bytes after the value.
        /// </summary>
        private CyApiStruct GenerateAttValue(Profiles.CyBaseCharDescExt item, ref ushort attValueCounter, List<CyApiStruct> attValueLenElements)
        {
            bool isString = item.ValueIsString();
            List<byte> byteList = item.ConvertValueToByteList();
            bool isReportMapChar = Profiles.CyProfileData.IsReportMapCharacteristic(item);
            string valueStr = isReportMapChar ? CyApiUtils.GenHidReport(byteList) : (isString ? CyApiUtils.GenCharArrayPartStr(byteList) : CyApiUtils.GenByteListPartStr(byteList));
            // The length entry uses the item's own value length, while the LEN slots below use the
            // stored byte count, including any appended UUID.
            ushort valueAuthLength = item.GetApiActualValueLength();
            if (item is Profiles.CyDescriptorExt && item.UUIDLength != CyEUuidLength.BIT_16)
            {
                List<byte> uuid128AsBytes = CyUtils.UUIDToHexByteList(item.GetUUID(CyEUuidLength.BIT_128), PROPERTIES_OFFSET);
                byteList.AddRange(uuid128AsBytes);
                valueStr += CyApiUtils.GenByteListPartStr(uuid128AsBytes);
            }
            valueStr = CyApiUtils.SplitStringLine(valueStr, 0, 120).ToString();
            // A CCCD's length entry points into the RAM CCCD array, while its value is emitted
            // under the flash-memory array name.
            string attValueArrayName = item.StringID == "org.bluetooth.descriptor.gatt.client_characteristic_configuration" ? ATT_VALUE_CCCD_ARRAY_NAME : ATT_VALUE_ARRAY_NAME;
            attValueLenElements.Add(GenerateAttValueLen(attValueCounter, valueAuthLength, item.DisplayName, attValueArrayName));
            // Keeps offsets contiguous: a 3-byte value at offset 10 moves the counter to 13.
            attValueCounter += (ushort)byteList.Count;
            attValueArrayName = item.StringID == "org.bluetooth.descriptor.gatt.client_characteristic_configuration" ? ATT_VALUE_CCCD_INIT_ARRAY_NAME : ATT_VALUE_ARRAY_NAME;
            CyApiStruct apiStruct = new CyApiStruct(attValueArrayName, ATT_VALUE_TYPE, Enum.GetValues(typeof(CyFieldsAttValue)).Length);
            apiStruct.Items[(int)CyFieldsAttValue.VAL] = valueStr;
            apiStruct.Items[(int)CyFieldsAttValue.LEN] = CyApiUtils.ConvertToHex((ushort)byteList.Count);
            apiStruct.Items[(int)CyFieldsAttValue.ACTUAL_LEN] = CyApiUtils.ConvertToHex((ushort)byteList.Count);
            if (item.StringID != "org.bluetooth.descriptor.gatt.client_characteristic_configuration")
            {
                apiStruct.Comment = item.DisplayName;
            }
            return apiStruct;
        }

        /// <summary>
        /// Builds one length-array entry: the length, and a pointer to element attValueCounter of
        /// the named array. That element is a byte offset for value arrays and a slot index for the
        /// UUID array.
        /// </summary>
        private CyApiStruct GenerateAttValueLen(ushort attValueCounter, ushort length, string name, string attValueArrayName)
        {
            CyApiStruct apiStruct = new CyApiStruct(ATT_VALUE_LEN_ARRAY_NAME, "static " + GATT_ATT_VALUE_LEN_TYPE, Enum.GetValues(typeof(CyEFieldsAttFmt)).Length);
            apiStruct.Items[(int)CyEFieldsAttFmt.LENGTH] = CyApiUtils.ConvertToHex(length);
            apiStruct.Items[(int)CyEFieldsAttFmt.ATT_FMT] = string.Format("(void *)&{0}[{1}]", attValueArrayName, attValueCounter);
            apiStruct.Comment = name;
            return apiStruct;
        }

        /// <summary>
        /// Builds one UUID array entry. GATT database UUIDs are byte arrays in cy_ble_attUuid128,
        /// or in cy_ble_attUuid32 when they are not 128-bit. Custom client UUIDs go to
        /// cy_ble_customUuid128 or cy_ble_customUuid16 with struct types. A 16-bit UUID is written
        /// as a UUID constant and the others as byte lists, bracketed for custom ones.
        /// </summary>
        private CyApiStruct GenerateUUIDValue(string uuid, CyEUuidLength uuidLength, string name, bool gattDb)
        {
            string uuid128 = gattDb ? (uuidLength == CyEUuidLength.BIT_128 ? ATT_UUID_128_ARRAY_NAME : ATT_UUID_32_ARRAY_NAME) : (uuidLength == CyEUuidLength.BIT_128 ? CUSTOM_UUID_128_ARRAY_NAME : CUSTOM_UUID_16_ARRAY_NAME);
            string type = gattDb ? "uint8_t" : (uuidLength == CyEUuidLength.BIT_128 ? "cy_stc_ble_uuid128_t" : "cy_ble_uuid16_t");

            CyApiStruct apiStruct = new CyApiStruct(uuid128, type, Enum.GetValues(typeof(CyFieldsAttValue)).Length);
            List<byte> byteList = CyUtils.UUIDToHexByteList(uuid, (int)uuidLength);
            string value = uuidLength == CyEUuidLength.BIT_16 ? CyApiUtils.FormatUuidApi(uuid) : CyApiUtils.GenByteListStr(byteList);
            if (!gattDb && uuidLength != CyEUuidLength.BIT_16)
            {
                value = CyApiUtils.InsertBracketsNoSpace(value);
            }
            apiStruct.Items[(int)CyFieldsAttValue.VAL] = value;
            apiStruct.Items[(int)CyFieldsAttValue.LEN] = CyApiUtils.ConvertToHex((ushort)byteList.Count);
            apiStruct.Items[(int)CyFieldsAttValue.ACTUAL_LEN] = CyApiUtils.ConvertToHex((ushort)byteList.Count);
            apiStruct.Comment = name;

            return apiStruct;
        }

        /// <summary>
        /// Fills two consecutive slots: a pointer to the item's UUID in the custom 16-bit or
        /// 128-bit array, added here, and the format byte. The pointer index is the list count
        /// after the addition minus one.
        /// </summary>
        private void GenerateUUIDGenStructItems(Profiles.CyProfileTreeItem item, CyApiStruct parentStruct, int firstIndex, int padCount, List<CyApiStruct> uuid128Structs, List<CyApiStruct> uuid16Structs)
        {
            // The format slot must directly follow the UUID slot in the parent's field enum.
            int index2 = firstIndex; int index3 = firstIndex + 1;
            if (item.UUIDLength == CyEUuidLength.BIT_16)
            {
                uuid16Structs.Add(GenerateUUIDValue(item.GetUUID(CyEUuidLength.BIT_16), CyEUuidLength.BIT_16, item.DisplayName, false));
                string uuid = "(const cy_ble_uuid16_t *) &" + CUSTOM_UUID_16_ARRAY_NAME + "[" + (uuid16Structs.Count - 1) + "]";
                string format = CyApiUtils.ConvertToHex((byte)UUID_FORMAT_16_BIT);
                parentStruct.Comments[index2] = "16-bit UUID";
                parentStruct.Items[index2] = string.Format(".{0}= {1}", "uuid".PadRight(padCount, ' '), uuid);
                parentStruct.Items[index3] = string.Format(".{0}= {1}", "uuidFormat".PadRight(padCount, ' '), format);
            }
            else
            {
                uuid128Structs.Add(GenerateUUIDValue(item.GetUUID(CyEUuidLength.BIT_128), CyEUuidLength.BIT_128, item.DisplayName, false));
                string uuid = "(const cy_stc_ble_uuid128_t *) &" + CUSTOM_UUID_128_ARRAY_NAME + "[" + (uuid128Structs.Count - 1) + "]";
                string format = CyApiUtils.ConvertToHex((byte)UUID_FORMAT_128_BIT);
                parentStruct.Comments[index2] = "128-bit UUID";
                parentStruct.Items[index2] = string.Format(".{0}= {1}", "uuid".PadRight(padCount, ' '), uuid);
                parentStruct.Items[index3] = string.Format(".{0}= {1}", "uuidFormat".PadRight(padCount, ' '), format);
            }
            parentStruct.Comments[index3] = "UUID Format - 16-bit (0x01) or 128-bit (0x02)";
        }

        /// <summary>
        /// Any UUID that is not 16-bit, including a 32-bit one, gets the 128-bit flag, matching how
        /// such UUIDs are stored in the 128-bit array.
        /// </summary>
        private UInt32 GetUuid128Bits(Profiles.CyProfileTreeItem item)
        {
            if (item.UUIDLength != CyEUuidLength.BIT_16)
            {
                return GATT_ATT_VALUE_UUIT_128;
            }
            else
            {
                return 0u;
            }
        }

        /// <summary>
        /// True only when the item is itself a CCCD. GetPermission uses this to set
        /// GATT_DB_CCCD_ATTR.
        /// </summary>
        private bool GetCccdCharBit(Profiles.CyBaseCharDescExt descriptor)
        {
            return descriptor.StringID == "org.bluetooth.descriptor.gatt.client_characteristic_configuration";
        }
    }
}
