/*
 * Holds a catalog of Bluetooth LE profile, service, characteristic and descriptor definitions,
 * along with the constants and helpers that other code uses to check and convert GATT data.
 * Constructing an instance walks BLE_IDS, loads each ID's XML through CyProfileRes, deserializes
 * it with a cached XmlSerializer, and stores the result in the static BleObjects dictionary. The
 * constructor also fills the static advertising-type map. Static helpers such as
 * GetUuidByStringID, ServicePresentInProfile and GetMultInstServicesUuid read BleObjects, so an
 * instance must be created before they are called. The only per-instance state is the all-profiles
 * flag, which GetBleObjectsIDList uses to filter the profile and service lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.Drawing;
using BLE_v3_10.Controls;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// Mixes instance and static members. The constructor fills shared static state: the object
    /// catalog, once per process, and the advertising-type map, rebuilt on each construction. The
    /// instance itself keeps only the flag read from the environment.
    /// </summary>
    public class CyProfileData
    {
        /// <summary>
        /// Return enable all profiles env variable
        /// </summary>
        /// <returns>Enable status</returns>
        private bool GetEnableAllProfiles()
        {
            // The variable is read once per instance, from the constructor, so changing it later
            // has no effect on an instance that already exists.
            string enabled = Environment.GetEnvironmentVariable("BELMERIX_ENABLE_ALL_PROFILES");
            // Only presence is checked, so any non-empty value enables all profiles, including "0"
            // or "false". An unset variable or an empty string leaves the flag off.
            return !string.IsNullOrEmpty(enabled);
        }

        #region Constants
        /// <summary>
        /// This is the Bluetooth base UUID written as 32 hex characters with no hyphens.
        /// ConvertUuidStrTo128bitFormat copies it and overwrites characters 4 to 7 with a 16-bit
        /// UUID, or characters 0 to 7 with a 32-bit UUID.
        /// </summary>
        public const string BLUETOOTH_BASE_UUID = "0000000000001000800000805F9B34FB";
        
        /// <summary>
        /// ConvertUuidStrTo128bitFormat removes every occurrence before checking length. A
        /// hyphenated 36-character UUID therefore becomes 32 characters and is treated as 128-bit.
        /// </summary>
        public const string UUID_SEPARATOR = "-";

        public static readonly char[] BYTE_ARRAY_SEPARATORS = new char[] { ' ', ':', ',' };

        /// <summary>
        /// Holds eight signed values in ascending order. The value 0 sits at index 6.
        /// </summary>
        public static sbyte[] TX_POWER_LEVEL_VALUES = {-18, -12, -6, -3, -2, -1, 0, 3};
        
        /// <summary>
        /// IsCustomBleObjectStringID compares against these four IDs. Each one also appears as the
        /// last entry of its group in BLE_IDS and, for profile and service, in SUPPORTED_BLE_IDS.
        /// </summary>
        public const string CUSTOM_PROFILE_ID = "org.bluetooth.profile.custom";
        public const string CUSTOM_SERVICE_ID = "org.bluetooth.service.custom";
        public const string CUSTOM_CHARACTERISTIC_ID = "org.bluetooth.characteristic.custom";
        public const string CUSTOM_DESCRIPTOR_ID = "org.bluetooth.descriptor.custom";

        public const string HID_PROFILE_ID = "org.bluetooth.profile.hid_over_gatt";
        /// <summary>
        /// These role indices start at 1. No HID index 0 is defined here.
        /// </summary>
        public const int HID_ROLE_BOOT_INDEX = 1;
        public const int HID_ROLE_REPORT_INDEX = 2;
        public const int HID_ROLE_BOOTREPORT_INDEX = 3;

        public const string CPP_PROFILE_ID = "org.bluetooth.profile.cycling_power";
        /// <summary>
        /// The server role is index 0 and the broadcaster role is index 1.
        /// </summary>
        public const int CPP_SERVER_ROLE_INDEX = 0;
        public const int CPP_BROADCASTER_ROLE_INDEX = 1;

        /// <summary>
        /// A negative value that cannot be a valid array index, so it can be told apart from every
        /// real role index.
        /// </summary>
        public const int EMPTY_SERVER_ROLE_INDEX = -1;

        public const string IPSP_PROFILE_ID = "org.bluetooth.profile.internet_protocol_support";
        public const string WSP_PROFILE_ID = "org.bluetooth.profile.weight_scale";
        public const string BOOTLOADER_PROFILE_ID = "org.bluetooth.profile.bootloader";

        public const string GATT_SERVICE_ID = "org.bluetooth.service.generic_attribute";
        public const string GAP_SERVICE_ID = "org.bluetooth.service.generic_access";
        public const string HID_SERVICE_ID = "org.bluetooth.service.human_interface_device";
        public const string BAS_SERVICE_ID = "org.bluetooth.service.battery_service";
        public const string BLS_SERVICE_ID = "org.bluetooth.service.blood_pressure";
        public const string LLS_SERVICE_ID = "org.bluetooth.service.link_loss";
        public const string HTS_SERVICE_ID = "org.bluetooth.service.health_thermometer";
        public const string HRS_SERVICE_ID = "org.bluetooth.service.heart_rate";
        public const string GLS_SERVICE_ID = "org.bluetooth.service.glucose";
        public const string CTS_SERVICE_ID = "org.bluetooth.service.current_time";
        public const string TPS_SERVICE_ID = "org.bluetooth.service.tx_power";
        public const string DIS_SERVICE_ID = "org.bluetooth.service.device_information";
        public const string SCS_SERVICE_ID = "org.bluetooth.service.scan_parameters";
        public const string IAS_SERVICE_ID = "org.bluetooth.service.immediate_alert";
        public const string ANS_SERVICE_ID = "org.bluetooth.service.alert_notification";
        public const string RSCS_SERVICE_ID = "org.bluetooth.service.running_speed_and_cadence";
        public const string CPS_SERVICE_ID = "org.bluetooth.service.cycling_power";
        public const string CSCS_SERVICE_ID = "org.bluetooth.service.cycling_speed_and_cadence";
        public const string LNS_SERVICE_ID = "org.bluetooth.service.location_and_navigation";
        public const string NSCS_SERVICE_ID = "org.bluetooth.service.next_dst_change";
        public const string PASS_SERVICE_ID = "org.bluetooth.service.phone_alert_status";
        public const string RTUS_SERVICE_ID = "org.bluetooth.service.reference_time_update";
        public const string UDS_SERVICE_ID = "org.bluetooth.service.user_data";
        public const string CGMS_SERVICE_ID = "org.bluetooth.service.continuous_glucose_monitoring";
        
        public const string ESS_SERVICE_ID = "org.bluetooth.service.environmental_sensing";
        
        public const string BTS_SERVICE_ID = "org.bluetooth.service.bootloader";
        public const string BMS_SERVICE_ID = "org.bluetooth.service.bond_management";
        public const string BCS_SERVICE_ID = "org.bluetooth.service.body_composition";
        public const string WSS_SERVICE_ID = "org.bluetooth.service.weight_scale";
        public const string IPSS_SERVICE_ID = "org.bluetooth.service.internet_protocol_support";
        public const string WPTS_SERVICE_ID = "org.bluetooth.service.wireless_power_transfer";
        
        public const string ANCS_SERVICE_ID = "org.bluetooth.service.apple_notification_center";
        
        public const string IPS_SERVICE_ID = "org.bluetooth.service.indoor_positioning";
        public const string HPS_SERVICE_ID = "org.bluetooth.service.http_proxy";

        public const string DEVICE_NAME_CHAR_ID = "org.bluetooth.characteristic.gap.device_name";
        public const string APPEARANCE_CHAR_ID = "org.bluetooth.characteristic.gap.appearance";
        public const string PERPREFCONPARAMS_CHAR_ID = "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters";
        public const string CENTRALADDRRESOLUTION_CHAR_ID = "org.bluetooth.characteristic.gap.central_address_resolution";
        
        public const string HID_REPORTMAP_CHAR_ID = "org.bluetooth.characteristic.report_map";
        public const string HID_REPORT_CHAR_ID = "org.bluetooth.characteristic.report";
        public const string HID_BOOTKEYBOARDINPUT_CHAR_ID = "org.bluetooth.characteristic.boot_keyboard_input_report";
        public const string HID_BOOTKEYBOARDOUTPUT_CHAR_ID = "org.bluetooth.characteristic.boot_keyboard_output_report";
        public const string HID_BOOTMOUSEINPUT_CHAR_ID = "org.bluetooth.characteristic.boot_mouse_input_report";
        public const string HID_PROTOCOLMODE_CHAR_ID = "org.bluetooth.characteristic.protocol_mode";
        public const string HID_HIDINFORMATION_CHAR_ID = "org.bluetooth.characteristic.hid_information";
        public const string HID_HIDCONTROLPOINT_CHAR_ID = "org.bluetooth.characteristic.hid_control_point";
        
        public const string HEART_RATE_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.heart_rate_measurement";
        public const string BLOOD_PRESSURE_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.blood_pressure_measurement";
        public const string INTERMEDIATE_CUFF_PRESSURE_CHAR_ID = "org.bluetooth.characteristic.intermediate_cuff_pressure";
        public const string TEMPERATURE_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.temperature_measurement";
        public const string INTERMEDIATE_TEMPERATURE_CHAR_ID = "org.bluetooth.characteristic.intermediate_temperature";
        public const string GLUCOSE_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.glucose_measurement";
        public const string GLUCOSE_MEASUREMENT_CONTEXT_CHAR_ID = "org.bluetooth.characteristic.glucose_measurement_context";
        public const string CGM_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.cgm_measurement";
        public const string CGM_FEATURE_CHAR_ID = "org.bluetooth.characteristic.cgm_feature";
        public const string CGM_STATUS_CHAR_ID = "org.bluetooth.characteristic.cgm_status";
        public const string CGM_SESSION_START_TIME_CHAR_ID = "org.bluetooth.characteristic.cgm_session_start_time";
        public const string CGM_SESSION_RUN_TIME_CHAR_ID = "org.bluetooth.characteristic.cgm_session_run_time";

        public const int CGM_MEASUREMENT_CRC_FIELD_INDEX = 9;
        public const int CGM_STATUS_CRC_FIELD_INDEX = 2;
        public const int CGM_SESSION_START_TIME_CRC_FIELD_INDEX = 8;
        public const int CGM_SESSION_RUN_TIME_CRC_FIELD_INDEX = 1;
        public const int CGM_FEATURE_CRC_FIELD_INDEX = 3;

        public const string RSC_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.rsc_measurement";
        public const string CYCLING_POWER_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.cycling_power_measurement";
        public const string CYCLING_POWER_VECTOR_CHAR_ID = "org.bluetooth.characteristic.cycling_power_vector";
        public const string CSC_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.csc_measurement";
        public const string LOCATION_SPEED_CHAR_ID = "org.bluetooth.characteristic.location_and_speed";
        public const string POSITION_QUALITY_CHAR_ID = "org.bluetooth.characteristic.position_quality";
        public const string NAVIGATION_CHAR_ID = "org.bluetooth.characteristic.navigation";
        
        public const string BOND_MANAGEMENT_CONTROL_POINT_CHAR_ID = "org.bluetooth.characteristic.bond_management_control_point";
        public const string CURRENT_TIME_CHAR_ID = "org.bluetooth.characteristic.current_time";
        public const string LOCAL_TIME_CHAR_ID = "org.bluetooth.characteristic.local_time_information";

        public const string ANCS_CONTROL_POINT_CHAR_ID = "org.bluetooth.characteristic.ancs.control_point";

        public const string PRU_ALERT_CHAR_ID = "org.bluetooth.characteristic.pru_alert";
        
        public const string EXTERNALREPORTREF_DESC_ID = "org.bluetooth.descriptor.external_report_reference";
        public const string REPORTREF_DESC_ID = "org.bluetooth.descriptor.report_reference"; 
        public const string CLIENTCHARCONFIG_DESC_ID = "org.bluetooth.descriptor.gatt.client_characteristic_configuration";
        public const string SERVERCHARCONFIG_DESC_ID = "org.bluetooth.descriptor.gatt.server_characteristic_configuration";
        public const string CHARUSERDESC_DESC_ID = "org.bluetooth.descriptor.gatt.characteristic_user_description";
        public const string EXTPROPERTIES_DESC_ID = "org.bluetooth.descriptor.gatt.characteristic_extended_properties";
        public const string VALIDRANGE_DESC_ID = "org.bluetooth.descriptor.valid_range";
        
        public const string ES_CONFIGURATION_DESC_ID = "org.bluetooth.descriptor.es_configuration";
        public const string ES_MEASUREMENT_DESC_ID = "org.bluetooth.descriptor.es_measurement";
        public const string ES_TRIGGER_SETTING_DESC_ID = "org.bluetooth.descriptor.es_trigger_setting";

        /// <summary>
        /// XmlSerializer instances are costly to build, so each one is created once and shared.
        /// LoadBleObject uses the profile, service, characteristic and descriptor serializers,
        /// choosing among them by the prefix of the ID.
        /// </summary>
        public readonly static XmlSerializer SerializerCyProfile = new XmlSerializer(typeof(CyProfile));
        public readonly static XmlSerializer SerializerCyProfileRole = new XmlSerializer(typeof(CyProfileRole));
        public readonly static XmlSerializer SerializerCyService = new XmlSerializer(typeof(CyService));
        public readonly static XmlSerializer SerializerCyCharacteristic = new XmlSerializer(typeof(CyCharacteristic));
        public readonly static XmlSerializer SerializerCyDescriptor = new XmlSerializer(typeof(CyDescriptor));
        public readonly static XmlSerializer SerializerCyProfileExt = new XmlSerializer(typeof(CyProfileExt));
        public readonly static XmlSerializer SerializerCyGapConfiguration = new XmlSerializer(typeof(CyGapConfiguration));
        public readonly static XmlSerializer SerializerCyHciConfiguration = new XmlSerializer(typeof(CyHciConfiguration));
        public readonly static XmlSerializer SerializerCyL2capConfiguration = new XmlSerializer(typeof(CyL2capConfiguration));
        
        /* Constants used in parsing UUID data */
        public const string DEFAULT_DEVICE_ADDRESS = "00A050000000";
        /* Constants used in uuid-vs-string ID conversion */
        public const int UUID_16BIT_STRING_LENGTH = 4;
        /// <summary>
        /// Hex-character lengths: 4, 8 and 32 characters encode 2, 4 and 16 bytes, at two
        /// characters per byte. ConvertUuidStrTo128bitFormat chooses its case by comparing the
        /// hyphen-free length against these values.
        /// </summary>
        public const int UUID_32BIT_STRING_LENGTH = 8;
        public const int UUID_128BIT_STRING_LENGTH = 32;
        public const int UUID_16BIT_BYTE_LENGTH = 2;
        public const int UUID_32BIT_BYTE_LENGTH = 4;
        public const int UUID_128BIT_BYTE_LENGTH = 16;
        /// <summary>
        /// A 16-bit UUID fills characters 4 to 7 of BLUETOOTH_BASE_UUID. A 32-bit UUID fills
        /// characters 0 to 7.
        /// </summary>
        public const int UUID_16BIT_START_INDEX = 4;
        public const int UUID_32BIT_START_INDEX = 0;
        
        /// <summary>
        /// These bounds are inclusive: 0 and 512.
        /// </summary>
        public const int FIELD_LENGTH_MIN = 0;
        public const int FIELD_LENGTH_MAX = 512;
       
        public const int HID_BOOTKEYBOARD_CHAR_LEN = 8;
        public const int HID_BOOTMOUSE_CHAR_LEN = 3;

        /// <summary>
        /// Order matters. The 22 profile IDs occupy indices 0 to 21, and services start at
        /// SERVICE_FIRST_ID_INDEX in the same order as SERVICE_SHORTCUT, because GetServiceShortcut
        /// pairs the two arrays by position. FillBleObjects loads every entry through
        /// CyProfileRes.GetXml when the catalog is first built. GetBleObjectType classifies each
        /// entry by its "org.bluetooth.&lt;kind&gt;" prefix, so each ID must keep that form.
        /// </summary>
        public static string[] BLE_IDS = {

        // Profiles:
        "org.bluetooth.profile.alert_notification",
        "org.bluetooth.profile.blood_pressure",
        "org.bluetooth.profile.bootloader",
        "org.bluetooth.profile.continuous_glucose_monitoring",
        "org.bluetooth.profile.cycling_power",
        "org.bluetooth.profile.cycling_speed_and_cadence",
        "org.bluetooth.profile.environmental_sensing",
        "org.bluetooth.profile.find_me",
        "org.bluetooth.profile.glucose",
        "org.bluetooth.profile.health_thermometer",
        "org.bluetooth.profile.heart_rate",
        "org.bluetooth.profile.hid_over_gatt",
        "org.bluetooth.profile.internet_protocol_support",
        "org.bluetooth.profile.location_and_navigation",
        "org.bluetooth.profile.phone_alert_status",
        "org.bluetooth.profile.proximity",
        "org.bluetooth.profile.running_speed_and_cadence",
        "org.bluetooth.profile.scan_parameters",
        "org.bluetooth.profile.time",
        "org.bluetooth.profile.weight_scale",
        "org.bluetooth.profile.wireless_power_transfer",
        "org.bluetooth.profile.custom",
        // Services:
        //PROFL_ANS
        "org.bluetooth.service.alert_notification",      
        "org.bluetooth.service.apple_notification_center",      
        "org.bluetooth.service.battery_service",
        //PROFL_BLS
        "org.bluetooth.service.blood_pressure",
        //PROFL_BCS
        "org.bluetooth.service.body_composition",
        //PROFL_BMS
        "org.bluetooth.service.bond_management",
        //PROFL_BTS
        "org.bluetooth.service.bootloader",
        //PROFL_CGMS
        "org.bluetooth.service.continuous_glucose_monitoring",
        //PROFL_CTS
        "org.bluetooth.service.current_time",
        //PROFL_CPS
        "org.bluetooth.service.cycling_power",
        //PROFL_CSCS
        "org.bluetooth.service.cycling_speed_and_cadence",
        //PROFL_DIS
        "org.bluetooth.service.device_information",
        //PROFL_ESS
        "org.bluetooth.service.environmental_sensing",
        //PROFL_GAP
        "org.bluetooth.service.generic_access",
        //PROFL_GATT
        "org.bluetooth.service.generic_attribute",
        //PROFL_GLS
        "org.bluetooth.service.glucose",
        //PROFL_HTS
        "org.bluetooth.service.health_thermometer",
        //PROFL_HRS
        "org.bluetooth.service.heart_rate",
        //PROFL_HPS
        "org.bluetooth.service.http_proxy",
        //PROFL_HIDS_BOOT
        //PROFL_HIDS_REPORT
        "org.bluetooth.service.human_interface_device",
        //PROFL_IAS
        "org.bluetooth.service.immediate_alert",
        //PROFL_IPS
        "org.bluetooth.service.indoor_positioning",
        //PROFL_IPSS
        "org.bluetooth.service.internet_protocol_support",
        //PROFL_LLS
        "org.bluetooth.service.link_loss",
        //PROFL_LNS
        "org.bluetooth.service.location_and_navigation",
        //PROFL_NDCS
        "org.bluetooth.service.next_dst_change",
        //PROFL_PASS
        "org.bluetooth.service.phone_alert_status",
        //PROFL_RTUS
        "org.bluetooth.service.reference_time_update",
        //PROFL_RSCS
        "org.bluetooth.service.running_speed_and_cadence",
        //PROFL_SPS
        "org.bluetooth.service.scan_parameters",
        //PROFL_TPS
        "org.bluetooth.service.tx_power",
        //PROFL_UDS
        "org.bluetooth.service.user_data",
        //PROFL_WSS
        "org.bluetooth.service.weight_scale",
        //PROFL_WPTS
        "org.bluetooth.service.wireless_power_transfer",
        "org.bluetooth.service.custom",

        // Characteristics: (In alphabetical order)
        "org.bluetooth.characteristic.aerobic_heart_rate_lower_limit",
        "org.bluetooth.characteristic.aerobic_heart_rate_upper_limit",
        "org.bluetooth.characteristic.aerobic_threshold",
        "org.bluetooth.characteristic.age",
        "org.bluetooth.characteristic.alert_category_id",
        "org.bluetooth.characteristic.alert_category_id_bit_mask",
        "org.bluetooth.characteristic.alert_level",
        "org.bluetooth.characteristic.alert_notification_control_point",
        "org.bluetooth.characteristic.alert_status",
        "org.bluetooth.characteristic.altitude",
        "org.bluetooth.characteristic.anaerobic_heart_rate_lower_limit",
        "org.bluetooth.characteristic.anaerobic_heart_rate_upper_limit",
        "org.bluetooth.characteristic.anaerobic_threshold",
        "org.bluetooth.characteristic.ancs.control_point",
        "org.bluetooth.characteristic.ancs.data_source",
        "org.bluetooth.characteristic.ancs.notification_source",
        "org.bluetooth.characteristic.apparent_wind_direction",
        "org.bluetooth.characteristic.apparent_wind_speed",
        "org.bluetooth.characteristic.barometric_pressure_trend",
        "org.bluetooth.characteristic.battery_level",
        "org.bluetooth.characteristic.bootloader_command",
        "org.bluetooth.characteristic.blood_pressure_feature",
        "org.bluetooth.characteristic.blood_pressure_measurement",
        "org.bluetooth.characteristic.body_composition_feature",
        "org.bluetooth.characteristic.body_composition_measurement",
        "org.bluetooth.characteristic.body_sensor_location",
        "org.bluetooth.characteristic.bond_management_control_point",
        "org.bluetooth.characteristic.bond_management_feature",
        "org.bluetooth.characteristic.boot_keyboard_input_report",
        "org.bluetooth.characteristic.boot_keyboard_output_report",
        "org.bluetooth.characteristic.boot_mouse_input_report",
        "org.bluetooth.characteristic.cgm_feature",
        "org.bluetooth.characteristic.cgm_measurement",
        "org.bluetooth.characteristic.cgm_session_run_time",
        "org.bluetooth.characteristic.cgm_session_start_time",
        "org.bluetooth.characteristic.cgm_specific_ops_control_point",
        "org.bluetooth.characteristic.cgm_status",
        "org.bluetooth.characteristic.csc_feature",
        "org.bluetooth.characteristic.csc_measurement",
        "org.bluetooth.characteristic.current_time",
        "org.bluetooth.characteristic.cycling_power_control_point",
        "org.bluetooth.characteristic.cycling_power_feature",
        "org.bluetooth.characteristic.cycling_power_measurement",
        "org.bluetooth.characteristic.cycling_power_vector",
        "org.bluetooth.characteristic.database_change_increment",
        "org.bluetooth.characteristic.date_of_birth",
        "org.bluetooth.characteristic.date_of_threshold_assessment",
        "org.bluetooth.characteristic.date_time",
        "org.bluetooth.characteristic.day_date_time",
        "org.bluetooth.characteristic.day_of_week",
        "org.bluetooth.characteristic.descriptor_value_changed",
        "org.bluetooth.characteristic.dew_point",
        "org.bluetooth.characteristic.dst_offset",
        "org.bluetooth.characteristic.elevation",
        "org.bluetooth.characteristic.email_address",
        "org.bluetooth.characteristic.exact_time_256",
        "org.bluetooth.characteristic.fat_burn_heart_rate_lower_limit",
        "org.bluetooth.characteristic.fat_burn_heart_rate_upper_limit",
        "org.bluetooth.characteristic.firmware_revision_string",
        "org.bluetooth.characteristic.first_name",
        "org.bluetooth.characteristic.five_zone_heart_rate_limits",
        "org.bluetooth.characteristic.floor_number",
        "org.bluetooth.characteristic.gap.appearance",
        "org.bluetooth.characteristic.gap.central_address_resolution",
        "org.bluetooth.characteristic.gap.device_name",
        "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters",
        "org.bluetooth.characteristic.gap.peripheral_privacy_flag",
        "org.bluetooth.characteristic.gap.reconnection_address",
        "org.bluetooth.characteristic.gatt.service_changed",
        "org.bluetooth.characteristic.gender",
        "org.bluetooth.characteristic.glucose_feature",
        "org.bluetooth.characteristic.glucose_measurement",
        "org.bluetooth.characteristic.glucose_measurement_context",
        "org.bluetooth.characteristic.gust_factor",
        "org.bluetooth.characteristic.hardware_revision_string",
        "org.bluetooth.characteristic.heart_rate_control_point",
        "org.bluetooth.characteristic.heart_rate_max",
        "org.bluetooth.characteristic.heart_rate_measurement",
        "org.bluetooth.characteristic.heat_index",
        "org.bluetooth.characteristic.height",
        "org.bluetooth.characteristic.hid_control_point",
        "org.bluetooth.characteristic.hid_information",
        "org.bluetooth.characteristic.hip_circumference",
        "org.bluetooth.characteristic.http_control_point",
        "org.bluetooth.characteristic.http_entity_body",
        "org.bluetooth.characteristic.http_headers",
        "org.bluetooth.characteristic.http_status_code",
        "org.bluetooth.characteristic.https_security",
        "org.bluetooth.characteristic.humidity",
        "org.bluetooth.characteristic.ieee_11073-20601_regulatory_certification_data_list",
        "org.bluetooth.characteristic.indoor_positioning_configuration",
        "org.bluetooth.characteristic.intermediate_cuff_pressure",
        "org.bluetooth.characteristic.intermediate_temperature",
        "org.bluetooth.characteristic.irradiance",
        "org.bluetooth.characteristic.language",
        "org.bluetooth.characteristic.last_name",
        "org.bluetooth.characteristic.latitude",
        "org.bluetooth.characteristic.ln_control_point",
        "org.bluetooth.characteristic.ln_feature",
        "org.bluetooth.characteristic.local_east_coordinate",
        "org.bluetooth.characteristic.local_north_coordinate",
        "org.bluetooth.characteristic.local_time_information",
        "org.bluetooth.characteristic.location_and_speed",
        "org.bluetooth.characteristic.location_name",
        "org.bluetooth.characteristic.longitude",
        "org.bluetooth.characteristic.magnetic_declination",
        "org.bluetooth.characteristic.magnetic_flux_density_2D",
        "org.bluetooth.characteristic.magnetic_flux_density_3D",
        "org.bluetooth.characteristic.manufacturer_name_string",
        "org.bluetooth.characteristic.maximum_recommended_heart_rate",
        "org.bluetooth.characteristic.measurement_interval",
        "org.bluetooth.characteristic.model_number_string",
        "org.bluetooth.characteristic.navigation",
        "org.bluetooth.characteristic.new_alert",
        "org.bluetooth.characteristic.pnp_id",
        "org.bluetooth.characteristic.pollen_concentration",
        "org.bluetooth.characteristic.position_quality",
        "org.bluetooth.characteristic.pressure",
        "org.bluetooth.characteristic.protocol_mode",
        "org.bluetooth.characteristic.pru_alert",
        "org.bluetooth.characteristic.pru_control",
        "org.bluetooth.characteristic.pru_dynamic_parameter",
        "org.bluetooth.characteristic.pru_static_parameter",
        "org.bluetooth.characteristic.ptu_static_parameter",
        "org.bluetooth.characteristic.rainfall",
        "org.bluetooth.characteristic.record_access_control_point",
        "org.bluetooth.characteristic.reference_time_information",
        "org.bluetooth.characteristic.report",
        "org.bluetooth.characteristic.report_map",
        "org.bluetooth.characteristic.resting_heart_rate",
        "org.bluetooth.characteristic.ringer_control_point",
        "org.bluetooth.characteristic.ringer_setting",
        "org.bluetooth.characteristic.rsc_feature",
        "org.bluetooth.characteristic.rsc_measurement",
        "org.bluetooth.characteristic.sc_control_point",
        "org.bluetooth.characteristic.scan_interval_window",
        "org.bluetooth.characteristic.scan_refresh",
        "org.bluetooth.characteristic.sensor_location",
        "org.bluetooth.characteristic.serial_number_string",
        "org.bluetooth.characteristic.software_revision_string",
        "org.bluetooth.characteristic.sport_type_for_aerobic_and_anaerobic_thresholds",
        "org.bluetooth.characteristic.supported_new_alert_category",
        "org.bluetooth.characteristic.supported_unread_alert_category",
        "org.bluetooth.characteristic.system_id",
        "org.bluetooth.characteristic.temperature",
        "org.bluetooth.characteristic.temperature_measurement",
        "org.bluetooth.characteristic.temperature_type",
        "org.bluetooth.characteristic.three_zone_heart_rate_limits",
        "org.bluetooth.characteristic.time_accuracy",
        "org.bluetooth.characteristic.time_source",
        "org.bluetooth.characteristic.time_update_control_point",
        "org.bluetooth.characteristic.time_update_state",
        "org.bluetooth.characteristic.time_with_dst",
        "org.bluetooth.characteristic.time_zone",
        "org.bluetooth.characteristic.true_wind_direction",
        "org.bluetooth.characteristic.true_wind_speed",
        "org.bluetooth.characteristic.two_zone_heart_rate_limit",
        "org.bluetooth.characteristic.tx_power_level",
        "org.bluetooth.characteristic.unread_alert_status",
        "org.bluetooth.characteristic.uncertainty",
        "org.bluetooth.characteristic.uri",
        "org.bluetooth.characteristic.user_control_point",
        "org.bluetooth.characteristic.user_index",
        "org.bluetooth.characteristic.uv_index",
        "org.bluetooth.characteristic.vo2_max",
        "org.bluetooth.characteristic.waist_circumference",
        "org.bluetooth.characteristic.weight",
        "org.bluetooth.characteristic.weight_measurement",
        "org.bluetooth.characteristic.weight_scale_feature",
        "org.bluetooth.characteristic.wind_chill",
        "org.bluetooth.characteristic.custom",

        // Descriptors:
        "org.bluetooth.descriptor.external_report_reference",
        "org.bluetooth.descriptor.gatt.characteristic_aggregate_format",
        "org.bluetooth.descriptor.gatt.characteristic_extended_properties",
        "org.bluetooth.descriptor.gatt.characteristic_presentation_format",
        "org.bluetooth.descriptor.gatt.characteristic_user_description",
        "org.bluetooth.descriptor.gatt.client_characteristic_configuration",
        "org.bluetooth.descriptor.gatt.server_characteristic_configuration",
        "org.bluetooth.descriptor.report_reference",
        "org.bluetooth.descriptor.valid_range",
        "org.bluetooth.descriptor.es_configuration",
        "org.bluetooth.descriptor.es_measurement",
        "org.bluetooth.descriptor.es_trigger_setting",
        "org.bluetooth.descriptor.custom",
        };

        /// <summary>
        /// Equals the number of profile entries at the head of BLE_IDS. Adding or removing a
        /// profile shifts the services and requires changing this value, or GetServiceShortcut will
        /// return the wrong abbreviation.
        /// </summary>
        public const int SERVICE_FIRST_ID_INDEX = 22;

        /// <summary>
        /// IDs offered by GetBleObjectsIDList for profiles and services when
        /// BELMERIX_ENABLE_ALL_PROFILES is unset. Characteristic and descriptor lists are never
        /// filtered by this list.
        /// </summary>
        public static List<string> SUPPORTED_BLE_IDS = new List<string>
        {"org.bluetooth.profile.alert_notification",
        "org.bluetooth.profile.blood_pressure",
        "org.bluetooth.profile.bootloader",
        "org.bluetooth.profile.continuous_glucose_monitoring",
        "org.bluetooth.profile.cycling_power",
        "org.bluetooth.profile.cycling_speed_and_cadence",
        "org.bluetooth.profile.environmental_sensing",
        "org.bluetooth.profile.find_me",
        "org.bluetooth.profile.glucose",
        "org.bluetooth.profile.health_thermometer",
        "org.bluetooth.profile.heart_rate",
        "org.bluetooth.profile.hid_over_gatt",
        "org.bluetooth.profile.internet_protocol_support",
        "org.bluetooth.profile.location_and_navigation",
        "org.bluetooth.profile.phone_alert_status",
        "org.bluetooth.profile.proximity",
        "org.bluetooth.profile.running_speed_and_cadence",
        "org.bluetooth.profile.scan_parameters",
        "org.bluetooth.profile.time",
        "org.bluetooth.profile.weight_scale",
        "org.bluetooth.profile.wireless_power_transfer",
        "org.bluetooth.profile.custom",
        ANS_SERVICE_ID,      
        "org.bluetooth.service.apple_notification_center",      
        BAS_SERVICE_ID,
        BLS_SERVICE_ID,
        "org.bluetooth.service.body_composition",
        "org.bluetooth.service.bond_management",
        "org.bluetooth.service.bootloader",
        "org.bluetooth.service.continuous_glucose_monitoring",
        CTS_SERVICE_ID,
        CPS_SERVICE_ID,
        CSCS_SERVICE_ID,
        DIS_SERVICE_ID,
        ESS_SERVICE_ID,
        "org.bluetooth.service.generic_access",
        "org.bluetooth.service.generic_attribute",
        "org.bluetooth.service.glucose",
        HTS_SERVICE_ID,
        HRS_SERVICE_ID,
        "org.bluetooth.service.http_proxy",
        HID_SERVICE_ID,
        "org.bluetooth.service.immediate_alert",
        "org.bluetooth.service.internet_protocol_support",
        LLS_SERVICE_ID,
        "org.bluetooth.service.location_and_navigation",
        "org.bluetooth.service.next_dst_change",
        "org.bluetooth.service.phone_alert_status",
        "org.bluetooth.service.reference_time_update",
        RSCS_SERVICE_ID,
        SCS_SERVICE_ID,
        TPS_SERVICE_ID,
        "org.bluetooth.service.user_data",
        "org.bluetooth.service.weight_scale",
        "org.bluetooth.service.wireless_power_transfer",
        "org.bluetooth.service.custom",
        };

        /// <summary>
        /// Holds 35 entries, one for each service in BLE_IDS from index 22 onward. For example,
        /// "org.bluetooth.service.battery_service" sits at index 24, and 24 − 22 = 2 selects "BAS".
        /// </summary>
        public static string[] SERVICE_SHORTCUT = {
        "ANS", "ANCS", "BAS", "BLS", "BCS", "BMS", "BTS", "CGMS", "CTS", "CPS", "CSCS", "DIS", "ESS", "GAP", "GATT", "GLS", "HTS", "HRS", "HPS", "HIDS", "IAS", "IPS", "IPSS", "LLS", "LNS", "NDCS", "PASS", "RTUS", "RSCS", "SCPS", "TPS", "UDS", "WSS", "WPTS", "CUSTOM"        
        };
        
        /// <summary>
        /// These are the 16-bit GATT attribute-type UUIDs defined by the Bluetooth specification
        /// for service, include and characteristic declarations and for the standard descriptors.
        /// GetServiceDeclarationUUID returns one of the first two.
        /// </summary>
        public const ushort UUID_PRIMARY_SERVICE = 0x2800;
        public const ushort UUID_SECONDARY_SERVICE = 0x2801;
        public const ushort UUID_INCLUDE = 0x2802;
        public const ushort UUID_CHARACTERISTIC = 0x2803;
        public const ushort UUID_CHAR_EXT_PROPERTIES = 0x2900;
        public const ushort UUID_CHAR_USER_DESC = 0x2901;
        public const ushort UUID_CLIENT_CHAR_CONFIG_DESC = 0x2902;
        public const ushort UUID_SERVER_CHAR_CONFIG_DESC = 0x2903;
        public const ushort UUID_CHAR_FORMAT_DESC = 0x2904;
        public const ushort UUID_CLIENT_CHAR_CONFIG_AGGR_FORMAT_DESC = 0x2905;

        /// <summary>
        /// These are positions 0 to 2 for the server, client and client-and-server roles.
        /// </summary>
        public const int CUSTOM_ROLE_SERVER_INDEX = 0;
        public const int CUSTOM_ROLE_CLIENT_INDEX = 1;
        public const int CUSTOM_ROLE_CLIENT_SERVER_INDEX = 2;

        /// <summary>
        /// Holds the characteristic's position index and the indices of its four fields.
        /// PPCP_FIELD_COUNT is 4, matching field indices 0 to 3.
        /// </summary>
        public const int PERPREFCONPARAMS_CHAR_INDEX = 2;
        public const int MIN_CONNECTION_INTERVAL_FIELD_INDEX = 0;
        public const int MAX_CONNECTION_INTERVAL_FIELD_INDEX = 1;
        public const int SLAVE_LATENCY_FIELD_INDEX = 2;
        public const int CONNECTION_TIMEOUT_FIELD_INDEX = 3;
        public const int PPCP_FIELD_COUNT = 4;

        /// <summary>
        /// The fixed base term in CalculateChecksumExcudeSize. The size that method returns is
        /// never smaller than this value plus 3.
        /// </summary>
        public const int STACK_FLASH_SIZE = 633;
        #endregion

        #region GAP/Connection Parameters

        /// <summary>
        /// TX_POWER_LEVEL_DEFAULT is 0, which is the value at index 6 of TX_POWER_LEVEL_VALUES.
        /// </summary>
        public const sbyte TX_POWER_LEVEL_DEFAULT = 0;
        public const int TX_POWER_LEVEL_SHARED = 3; 
        
        /// <summary>
        /// Max length of device name 248 bytes according to spec.
        /// </summary>
        public const int DEVICE_NAME_MAX_LENGTH = 248;

        /// <summary>
        /// A 6-byte address written as hex takes 12 characters. DEFAULT_DEVICE_ADDRESS has exactly
        /// that length.
        /// </summary>
        public const int DEVICE_ADDRESS_BYTE_LENGTH = 6;
        public const int DEVICE_ADDRESS_STRING_LENGTH = 12;
        
        // BtspecV2.1.EDR_[vol3]_[A Generic Access Profile].pdf - Page 49
        public const double TIME_INTERVAL_MULT_ADV_SCAN = 0.625;
        
        // BtspecV2.1.EDR_[vol3]_[A Generic Access Profile].pdf - Page 53
        public const double TIME_INTERVAL_MULT_CONN = 1.25;
        /// <summary>
        /// The Bluetooth specification counts advertising and scan times in 0.625 ms units,
        /// connection intervals in 1.25 ms units and supervision timeouts in 10 ms units. Dividing
        /// milliseconds by the matching multiplier gives the unit count, so 1.25 ms of connection
        /// interval is 1 unit and 100 ms of timeout is 10 units.
        /// </summary>
        public const double TIME_MULT_CONN_TIMEOUT = 10;
        
        // BtspecV2.1.EDR_[vol3]_[A Generic Access Profile].pdf - Page 52
        /// <summary>
        /// The advertising interval for undirected and directed advertising shall be at least 20 ms 
        /// for connectable advertising events.
        /// 
        /// The advertising interval for non-connectable advertising events shall be at least 100 ms.
        /// </summary>
        public const double ADV_INTERVAL_MIN_FAST = 20;
        /// <summary>
        /// Both bounds are in milliseconds. 20 ms is 32 units and 100 ms is 160 units at 0.625 ms
        /// per unit.
        /// </summary>
        public const double ADV_INTERVAL_MIN_FAST_NONCONN = 100;
        /// <summary>
        /// The advertising interval for all advertising shall be no more than 10.24s.
        /// </summary>
        public const double ADV_INTERVAL_MAX_FAST = 10240;
        /// <summary>
        /// Max ADV_IND interval 30ms according to spec.
        /// </summary>
        public const double ADV_INTERVAL_MAX_FAST_DEFAULT = 30;
        /// <summary>
        /// Max ADV_NONCONN_IND interval 150ms according to spec.
        /// </summary>
        public const double ADV_INTERVAL_MAX_FAST_NONCONN_DEFAULT = 150;

        /// <summary>
        /// Slave shall advertise at an interval of no more than 1.0 second and no less than 1.28 seconds for reduced power consumption.
        /// </summary>
        public const double ADV_INTERVAL_MIN_REDUCED = 1000;
        /// <summary>
        /// Spans 1000 to 10240 ms. 10240 ms is 16384 units of 0.625 ms.
        /// </summary>
        public const double ADV_INTERVAL_MAX_REDUCED = 10240;

        /// <summary>
        /// Covers every advertising mode, from 20 to 10240 ms, which is 32 to 16384 units. The
        /// default equals the maximum.
        /// </summary>
        public const double ADV_INTERVAL_MIN = 20;
        public const double ADV_INTERVAL_MAX = 10240;
        public const double ADV_INTERVAL_DEFAULT = 10240;

        /// <summary>
        /// Timeouts are ushort values from 1 to 65535. TIMEOUT_UNDEFINED, defined below as 0, lies
        /// outside this range, so it cannot be mistaken for a real timeout.
        /// </summary>
        public const ushort ADV_TIMEOUT_MIN = 0x0001;
        public const ushort ADV_TIMEOUT_MAX = 0xFFFF;

        /// <summary>
        /// The fast and reduced defaults are 30 and 150. ADV_TOTAL_LIMITED_TIMEOUT_MAX is 180,
        /// which equals their sum.
        /// </summary>
        public const ushort ADV_FAST_TIMEOUT_DEFAULT = 30;
        public const ushort ADV_REDUCED_TIMEOUT_DEFAULT = 150;
        public const ushort ADV_TOTAL_LIMITED_TIMEOUT_MAX = 180;

        // BtspecV2.1.EDR_[vol3]_[A Generic Access Profile].pdf - Page 56
        public const double SCAN_INTERVAL_MIN_FAST = 2.5;
        /// <summary>
        /// 2.5 ms is 4 units of 0.625 ms, and 10240 ms is 16384 units.
        /// </summary>
        public const double SCAN_INTERVAL_MAX_FAST = 10240; //Max (non-periodical) Scan Interval = 10.24s
        public const double SCAN_INTERVAL_FAST = 30; //in BLE Studio 1.0
        public const double SCAN_INTERVAL_MIN_REDUCED = 2.5;
        public const double SCAN_INTERVAL_MIN_REDUCED_DEFAULT = 1280;
        public const double SCAN_INTERVAL_MAX_REDUCED = 10240; //Max (non-periodical) Scan Interval = 10.24s

        /// <summary>
        /// The window uses the same 2.5 to 10240 ms span as the scan interval. The fast default of
        /// 30 ms is 48 units.
        /// </summary>
        public const double SCAN_WINDOW_MIN = 2.5;
        public const double SCAN_WINDOW_MAX = 10240;
        public const double SCAN_WINDOW_FAST = 30; //in BLE Studio 1.0
        public const double SCAN_WINDOW_REDUCED = 1125; //in BLE Studio 1.0

        /// <summary>
        /// Uses the same 1 to 65535 range and the same 30 and 150 defaults as the advertising
        /// timeouts.
        /// </summary>
        public const ushort SCAN_TIMEOUT_FAST_DEFAULT = 30;
        public const ushort SCAN_TIMEOUT_REDUCED_DEFAULT = 150;
        public const ushort SCAN_TIMEOUT_MIN = 0x0001;
        public const ushort SCAN_TIMEOUT_MAX = 0xFFFF;

        /// <summary>
        /// The discovery timeout allows 0, unlike SCAN_TIMEOUT_MIN.
        /// </summary>
        public const double SCAN_LIM_DISC_TIMEOUT = 10;
        public const double SCAN_GEN_DISC_TIMEOUT = 10;
        public const double SCAN_DISC_TIMEOUT_MIN = 0;
        public const double SCAN_DISC_TIMEOUT_MAX = 0xFFFF;

        /// <summary>
        /// Zero sits below both ADV_TIMEOUT_MIN and SCAN_TIMEOUT_MIN, which makes it available as a
        /// "no value" marker.
        /// </summary>
        public const ushort TIMEOUT_UNDEFINED = 0x0000;

        // min and max connection intervals
        public const double CONN_INTERVAL_RANGE_MIN = 7.5;   // 7.5ms
        /// <summary>
        /// At 1.25 ms per unit, 7.5 ms is 6 units and 4000 ms is 3200 units. The default maximum of
        /// 50 ms is 40 units.
        /// </summary>
        public const double CONN_INTERVAL_RANGE_MAX = 4000;  // 4s
        /// <summary>
        /// Maximum conn interval (50 default BelmeRixCommonConfigParam.maxConnInterval)
        /// </summary>
        public const double CONN_INTERVAL_RANGE_MAX_DEFAULT = 50;
        
        // BtspecV2.1.EDR_[vol3]_[A Generic Access Profile].pdf - Page 58
        /// <summary>
        /// If CONN_INTERVAL_MIN is set to 0xFFFF, then CONN_INTERVAL_MAX shall also be set to 0xFFFF.  
        /// This indicates that the peripheral has no specific minimum conection interval.
        /// </summary>
        public const double CONN_INTERVAL_RANGE_UNDEFINED = 0xFFFF * 1.25d;

        // BtspecV2.1.EDR_[vol3]_[A Generic Access Profile].pdf - Page 58
        /// <summary>
        /// SlaveLatency for the connection in number of connection events 
        /// shall be in the range of 0 to ((Conn. Sup Timeout in ms / (Conn Interval Max in ms * 2)) – 1)		
        /// (reference: BluetoothSpecification_v4_0_r4.pdf, pag. 1590)
        /// </summary>
        public const int SLAVE_LATENCY_MIN = 0;
        /// <summary>
        /// The inclusive range is 0 to 499, with a default of 0.
        /// </summary>
        public const int SLAVE_LATENCY_MAX = 499;
        public const int SLAVE_LATENCY_DEFAULT = 0;
        
        /// <summary>
        /// At 10 ms per unit, 100 ms is 10 units and 32000 ms is 3200 units. The 10000 ms default
        /// is 1000 units.
        /// </summary>
        public const double CONN_TIMEOUT_MIN = 100;
        public const double CONN_TIMEOUT_MAX = 32000; // 32 seconds
        public const double CONN_TIMEOUT_DEFAULT = 10*1000; // 10 seconds
        /// <summary>
        /// The raw value 0xFFFF scaled by the 10 ms timeout multiplier gives 65535 × 10 = 655350.
        /// CONN_INTERVAL_RANGE_UNDEFINED follows the same pattern: 65535 × 1.25 = 81918.75.
        /// </summary>
        public const double CONN_TIMEOUT_UNDEFINED = 0xFFFF * 10;

        /// <summary>
        /// The unscaled form of the undefined marker, before any millisecond multiplier is applied.
        /// </summary>
        public const ushort CONNECTION_VALUE_UNDEFINED = 0xFFFF;

        #endregion

        #region Local Name
        /// <summary>
        /// Local device name is stored in an array of GAP configuration
        /// </summary>
        public const sbyte TX_POWER_MIN = -127;
        /// <summary>
        /// The sbyte range here stops at −127 rather than −128.
        /// </summary>
        public const sbyte TX_POWER_MAX = 127;

        /// <summary>
        /// Bounds a local name length of 1 to 29, and both bounds are stored as sbyte.
        /// </summary>
        public const sbyte LOCAL_NAME_MIN = 1;
        public const sbyte LOCAL_NAME_MAX = 29;
        #endregion

        #region Wireless Power Transfer

        /// <summary>
        /// Covers −20 to +10 and is signed.
        /// </summary>
        public const sbyte WPT_PRU_PWR_MIN = -20;
        public const sbyte WPT_PRU_PWR_MAX = +10;

        /// <summary>
        /// Covers −5 to +1 and is signed.
        /// </summary>
        public const sbyte WPT_PRU_GAIN_MIN = -5;
        public const sbyte WPT_PRU_GAIN_MAX = +1;

        /// <summary>
        /// Byte offsets 0x02 to 0x05.
        /// </summary>
        public const byte WPT_TIMESET_OFFSET = 0x02;
        public const byte WPT_OVPSTATUS_OFFSET = 0x03;
        public const byte WPT_REBOOT_OFFSET = 0x04;
        public const byte WPT_IMPEDANCESHIFT_OFFSET = 0x05;
       
        /// <summary>
        /// Evaluates to 0x03, the same offset as WPT_OVPSTATUS_OFFSET.
        /// </summary>
        public const byte WPT_PRU_PWR_OFFSET = 0x02 + 0x01;
        /// <summary>
        /// 0b11111 is 31, the largest value in five bits.
        /// </summary>
        public const byte WPT_PRU_PWR_UNDEFINED = 0b11111;
        /// <summary>
        /// 0b00111 is 7, which equals WPT_PRU_GAIN_MASK, so the undefined gain survives masking
        /// unchanged.
        /// </summary>
        public const byte WPT_PRU_GAIN_UNDEFINED = 0b00111;
        /// <summary>
        /// Keeps the low three bits. For example, 0x2D &amp; 0x07 = 0x05.
        /// </summary>
        public const byte WPT_PRU_GAIN_MASK = 0b00000111;
    
        /// <summary>
        /// A 4-byte length, with the RSSI and flag bytes at offsets 2 and 3.
        /// </summary>
        public const byte WPT_SERVICE_DATA_LENGTH = 4;
        public const byte WPT_RSSI_BYTE_OFFSET = 0x02;
        public const byte WPT_ADVFLAGS_BYTE_OFFSET = 0x03;

        #endregion

        #region ATT MTU Size
        /// <summary>
        /// 23 is the default ATT MTU in the Bluetooth specification, and 512 is the upper bound
        /// used here.
        /// </summary>
        public const ushort MTU_SIZE_MIN = 23;
        public const ushort MTU_SIZE_MAX = 512; 
        #endregion

        #region Advertisement Data
        /// <summary>
        /// These are advertising-data type codes from the Bluetooth assigned numbers.
        /// InitADTypeIDDictionary maps each code to a CyEADType, and several codes share one
        /// category.
        /// </summary>
        public const byte AD_FLAGS = 0x01;
        public const byte AD_SERVICE_UUID_INCOMPLETE_16 = 0x02;
        public const byte AD_SERVICE_UUID_COMPLETE_16 = 0x03;
        public const byte AD_SERVICE_UUID_INCOMPLETE_32 = 0x04;
        public const byte AD_SERVICE_UUID_COMPLETE_32 = 0x05;
        public const byte AD_SERVICE_UUID_INCOMPLETE_128 = 0x06;
        public const byte AD_SERVICE_UUID_COMPLETE_128 = 0x07;
        public const byte AD_SHORT_LOCAL_NAME = 0x08;
        public const byte AD_COMPLETE_LOCAL_NAME = 0x09;
        public const byte AD_TX_POWER_LEVEL = 0x0A;
        public const byte AD_SECURITY_MANAGER_TK_VALUE = 0x10;
        public const byte AD_SLAVE_CONN_INTERVAL_RANGE = 0x12;
        public const byte AD_SERVICE_SOLICITATION_16 = 0x14;
        /// <summary>
        /// The 32-bit solicitation code 0x1F is out of numeric order with the 16-bit code 0x14 and
        /// the 128-bit code 0x15, so these constants must not be treated as a contiguous range.
        /// </summary>
        public const byte AD_SERVICE_SOLICITATION_32 = 0x1F;
        public const byte AD_SERVICE_SOLICITATION_128 = 0x15;
        public const byte AD_SERVICE_DATA_16 = 0x16;
        public const byte AD_SERVICE_DATA_32 = 0x20;
        public const byte AD_SERVICE_DATA_128 = 0x21;
        public const byte AD_PUBLIC_TARGET_ADDRESS = 0x17;
        public const byte AD_RANDOM_TARGET_ADDRESS = 0x18;
        public const byte AD_APPEARANCE = 0x19;
        public const byte AD_ADVERTISING_INTERVAL = 0x1A;
        public const byte AD_BLUETOOTH_DEVICE_ADDRESS = 0x1B;
        public const byte AD_ROLE = 0x1C;
        public const byte AD_URI = 0x24;
        /// <summary>
        /// 0xFF is the manufacturer-specific data type.
        /// </summary>
        public const byte AD_MANUFACTURER_DATA = 0xFF;
        #endregion
        
        /// <summary>
        /// Assigned only in the constructor. It is read only by GetBleObjectsIDList.
        /// </summary>
        private readonly bool m_enableAllProfiles;

        #region Constructor

        /// <summary>
        /// The catalog fill, the flag read and the map rebuild do not depend on one another. All
        /// three must run before any static lookup that uses BleObjects or AdTypeIdDict.
        /// </summary>
        public CyProfileData()
        {
            // Fills the static catalog only the first time any instance is constructed. Later
            // instances reuse the same dictionary.
            FillBleObjects();

            m_enableAllProfiles = GetEnableAllProfiles();

            // Rebuilds the shared static map on every construction, which affects every other
            // instance as well.
            InitADTypeIDDictionary();
        }  
        #endregion

        #region Methods

        /// <summary>
        /// Classifies an ID by prefix. It tests enum values in declaration order and returns the
        /// first whose prefix the ID starts with. For example, "org.bluetooth.characteristic.age"
        /// matches "org.bluetooth.characteristic" and returns CHARACTERISTIC.
        /// </summary>
        public static CyEBleOblectType GetBleObjectType(string id)
        {
            // A null or empty ID, like an ID that matches no prefix, falls back to PROFILE.
            if (string.IsNullOrEmpty(id))
            {
                return CyEBleOblectType.PROFILE;
            }

            CyEBleOblectType bleObjectType = CyEBleOblectType.PROFILE;
            string bleObjectPrefix;
            // Iterate throught all blebject types and define type by blebbject ID.     
            foreach (CyEBleOblectType type in Enum.GetValues(typeof(CyEBleOblectType)))
            {
                bleObjectPrefix = GetBleObjectPrefix(type);
                if (id.StartsWith(bleObjectPrefix))
                {
                    bleObjectType = type;
                    break;
                }
            }

            return bleObjectType;
        }

        /// <summary>
        /// Builds the prefix "org.bluetooth." followed by the lowercase kind name.
        /// </summary>
        private static string GetBleObjectPrefix(CyEBleOblectType bleObjectType)
        {
            string prefix = "org.bluetooth.";

            switch (bleObjectType)
            {
                case CyEBleOblectType.PROFILE:
                    {
                        prefix += "profile";
                        break;
                    }
                case CyEBleOblectType.SERVICE:
                    {
                        prefix += "service";
                        break;
                    } 
                case CyEBleOblectType.CHARACTERISTIC:
                    {
                        prefix += "characteristic";
                        break;
                    }
                case CyEBleOblectType.DESCRIPTOR:
                    {
                        prefix += "descriptor";
                        break;
                    } 
                // Any enum value without a case keeps the bare "org.bluetooth." prefix. Every
                // catalog ID starts with that prefix, so GetBleObjectType would pick such a value
                // if it came before the matching kind in declaration order.
                default:
                    {
                        break;
                    }
            }
          
            return prefix;
        } 

        /// <summary>
        /// Builds the static catalog keyed by ID string. Each entry of BLE_IDS is loaded and
        /// deserialized before the duplicate check, and the first object stored for an ID is kept.
        /// </summary>
        private void FillBleObjects()
        {
            // The static field survives across instances, so this guard ensures the XML is parsed
            // only once per process.
            if (m_bleObjects != null)
            {
                return;
            }
            m_bleObjects = new Dictionary<string, ICyBaseBleObject>();

            foreach (string bleId in BLE_IDS)
            {
                ICyBaseBleObject res = LoadBleObject(bleId);
                if (!BleObjects.ContainsKey(bleId))
                {
                    BleObjects.Add(bleId, res);
                }
            }       
        } 

        /// <summary>
        /// Fetches the XML for an ID and deserializes it into the type chosen by the ID's prefix.
        /// GetBleObjectType never returns a value outside the four handled kinds for IDs in
        /// BLE_IDS, as long as the enum has only those kinds.
        /// </summary>
        private static ICyBaseBleObject LoadBleObject(string id)
        {
            string xml = CyProfileRes.GetXml(id);

            CyEBleOblectType bleObjectType = GetBleObjectType(id);

            ICyBaseBleObject blebject = null;

            switch (bleObjectType)
            {
                case CyEBleOblectType.PROFILE:
                    {
                        blebject = CyUtils.Deserialize<CyProfile>(xml, SerializerCyProfile);
                        break;
                    }
                case CyEBleOblectType.SERVICE:
                    {
                        blebject = CyUtils.Deserialize<CyService>(xml, SerializerCyService);
                        break;
                    }
                case CyEBleOblectType.CHARACTERISTIC:
                    {
                        blebject = CyUtils.Deserialize<CyCharacteristic>(xml, SerializerCyCharacteristic);
                        break;
                    }
                case CyEBleOblectType.DESCRIPTOR:
                    {
                        blebject = CyUtils.Deserialize<CyDescriptor>(xml, SerializerCyDescriptor);
                        break;
                    }
                // For any other kind, the method returns null, and that null is stored in the
                // catalog under the ID.
                default:
                    {
                        break;
                    }
            }
            return blebject;
        }
        
        /// <summary>
        /// Returns an ID-to-display-name map for one kind of object, in the catalog's enumeration
        /// order.
        /// </summary>
        public Dictionary<string, string> GetBleObjectsIDList(CyEBleOblectType objType)
        {
            Dictionary<string, string> res = new Dictionary<string, string>();
            foreach (KeyValuePair<string, ICyBaseBleObject> ble in BleObjects)
            {
                if (GetBleObjectType(ble.Key) == objType)
                {
                    // Profiles and services not listed in SUPPORTED_BLE_IDS are skipped unless the
                    // environment flag is on. The comparison is an exact string match.
                    if ((objType == CyEBleOblectType.SERVICE || 
                         objType == CyEBleOblectType.PROFILE) && 
                        (!SUPPORTED_BLE_IDS.Contains(ble.Key) &&
                         !m_enableAllProfiles)
                        )
                    {
                        continue;
                    }
                    // Dictionary.Add is safe here because the keys come from BleObjects, which has
                    // no duplicate keys.
                    res.Add(ble.Key, ble.Value.name);
                }
            }
            return res;
        }

        #region Service Declarations

        /// <summary>
        /// Maps a service declaration kind to its GATT attribute type and sets the matching
        /// resource comment through the ref parameter.
        /// </summary>
        public static ushort GetServiceDeclarationUUID(CyEServiceDeclaration serviceDeclaration, 
            ref string comment)
        {
            ushort serviceUUID = 0;
           
            switch (serviceDeclaration)
            {
                // Both primary kinds use the primary-service attribute type 0x2800.
                case CyEServiceDeclaration.PrimarySingleInstance:
                case CyEServiceDeclaration.Primary:
                    serviceUUID = UUID_PRIMARY_SERVICE;
                    comment = ResourceGen.CommentPrimaryService;
                    break;

                // PrimaryOfSecondary shares the 0x2801 secondary-service type with Secondary.
                case CyEServiceDeclaration.Secondary:
                case CyEServiceDeclaration.PrimaryOfSecondary:
                    serviceUUID = UUID_SECONDARY_SERVICE;
                    comment = ResourceGen.CommentSecondaryService;
                    break;
            }

            // For any enum value not listed, the method returns 0 and leaves the caller's comment
            // unchanged.
            return serviceUUID;
        }
        #endregion
        
        #region Helper Functions 
        /// <summary>
        /// Check whether the characteristic is report map to set report map settings
        /// </summary>
        /// <param name="characteristic"></param>
        /// <returns></returns>
        public static bool IsReportMapCharacteristic(CyBaseCharDescExt characteristic) 
        {
            // An exact ordinal comparison of the characteristic's string ID against the report map
            // ID.
            return characteristic.StringID == HID_REPORTMAP_CHAR_ID;
        }

        /// <summary>
        /// A null node returns false rather than throwing. Otherwise the result depends only on the
        /// node's own string ID, not on its ancestors.
        /// </summary>
        public static bool IsCustomBleObject(CyProfileTreeItem node)
        {
            if (node == null)
            {
                return false;
            }
            return IsCustomBleObjectStringID(node.StringID);
        }

        /// <summary>
        /// Matches the four custom IDs of every kind. A standard object placed under a custom
        /// parent is not counted.
        /// </summary>
        public static bool IsCustomBleObjectStringID(string stringID)
        {
            return stringID == CUSTOM_PROFILE_ID || stringID == CUSTOM_SERVICE_ID ||
                stringID == CUSTOM_CHARACTERISTIC_ID || stringID == CUSTOM_DESCRIPTOR_ID;
        }

        /// <summary>
        /// Walks up Parent links until it finds a node whose ID is the custom service, or reaches
        /// the root. The starting node must not be null, because StringID is read before any null
        /// check.
        /// </summary>
        public static bool BelongsToCustomService(CyProfileTreeItem node)
        {
            // If node belongs to custom service, then service stringID should be org.bluetooth.service.custom
            if (node.StringID == CUSTOM_SERVICE_ID)
            {
                return true;
            }

            // Each call moves one level up, so the recursion depth equals the node's depth in the
            // tree.
            if (node.Parent != null)
            {
                return BelongsToCustomService(node.Parent);
            }

            return false;
        }

        /// <summary>
        /// Only the generic access and generic attribute service IDs match.
        /// </summary>
        public static bool IsGapGattService(string stringID)
        {
            return (stringID == GAP_SERVICE_ID) || (stringID == GATT_SERVICE_ID);
        }

        /// <summary>
        /// True when the node is the GAP or GATT service, or a direct child of one. A deeper
        /// descendant, such as a descriptor under a GAP characteristic, does not count.
        /// </summary>
        public static bool IsGapGattNode(CyProfileTreeItem node)
        {
            // A root node returns false even if its own ID is a GAP or GATT service.
            if (node == null || node.Parent == null)
            {
                return false;
            }

            return IsGapGattService(node.StringID) || IsGapGattService(node.Parent.StringID);
        }

        /// <summary>
        /// Looks up the catalog UUID for a service string ID and checks whether any service in the
        /// profile has an equal UUID. The match is by UUID, not by string ID, so a custom service
        /// that carries the same UUID also counts.
        /// </summary>
        public static bool ServicePresentInProfile(CyProfileExt profile, string serviceID)
        {
            // An ID missing from the catalog gives an empty UUID, and the method returns false
            // without scanning.
            string uuid = GetUuidByStringID(serviceID);
            if (string.IsNullOrEmpty(uuid))
            {
                return false;
            }
            
            bool profileServicePresent = false;
            List<CyProfileTreeItem> serviceTreeItems = profile.GetAllServices();
            for (int i = 0; i < serviceTreeItems.Count; i++)
            {
                if (CyUtils.UuidEqual(serviceTreeItems[i].UUID, uuid))
                {
                    profileServicePresent = true;
                    break;
                }
            }
                      
            return profileServicePresent;
        }

        /// <summary>
        /// Returns the UUID recorded in the catalog for an ID, or an empty string if the ID is
        /// unknown. BleObjects must already be filled by a constructed instance.
        /// </summary>
        public static string GetUuidByStringID(string stringID)
        {
            string uuid = string.Empty;

            if (BleObjects.ContainsKey(stringID))
            {
                uuid = BleObjects[stringID].uuid;
            }

            return uuid;
        }

        /// <summary>
        /// Custom nodes always pass. For any other node, the UUID stored on the node must equal the
        /// catalog UUID for its string ID. An ID missing from the catalog yields an empty UUID for
        /// CyUtils.UuidEqual to compare.
        /// </summary>
        public static bool ServiceUuidStringIdEqual(CyProfileTreeItem service)
        {
            string uuid = GetUuidByStringID(service.StringID);

            return IsCustomBleObject(service) || CyUtils.UuidEqual(uuid, service.UUID);
        }
        
        /// <summary>
        /// Finds the position of the ID in BLE_IDS and subtracts SERVICE_FIRST_ID_INDEX to index
        /// SERVICE_SHORTCUT. An ID that is not found returns an empty string.
        /// </summary>
        public static string GetServiceShortcut(string serviceID)
        {
            string shortcut = "";
            // The loop scans the whole array without stopping at a match.
            for (int i = 0; i < BLE_IDS.Length; i++)
            {
                // For a profile ID the index goes negative, and for a characteristic or descriptor
                // ID it passes 34. Both throw IndexOutOfRangeException, which the empty catch
                // swallows, leaving an empty shortcut.
                try
                {
                    if (BLE_IDS[i] == serviceID)
                    {
                        shortcut = SERVICE_SHORTCUT[i- SERVICE_FIRST_ID_INDEX];
                    }
                }
                catch { }
            }
            return shortcut;
        }

        /// <summary>
        /// Searches only the direct children of the GAP service. It returns null when the profile
        /// has no GAP service or no child has the given ID.
        /// </summary>
        public static CyCharacteristicExt GetGapCharacteristic(CyProfileExt profile, string stringID)
        {
            CyCharacteristicExt ch = null;
            CyProfileTreeItem service = profile.GetGapService();
            if (service != null)
            {
                for (int i = 0; i < service.Nodes.Count; i++)
                {
                    if (service.Nodes[i].StringID == stringID)
                    {
                        // The cast assumes every matching child of the GAP service is a
                        // CyCharacteristicExt. Any other node type would throw
                        // InvalidCastException.
                        ch = (CyCharacteristicExt)service.Nodes[i];
                        break;
                    }
                }
            }
            return ch;
        }
        
        /// <summary>
        /// An exact-match membership test over 21 characteristic IDs. Any other ID, including
        /// custom ones, returns false.
        /// </summary>
        public static bool IsConditionalCharacteristic(string stringID)
        {
            return stringID == HEART_RATE_MEASUREMENT_CHAR_ID ||
                   stringID == INTERMEDIATE_CUFF_PRESSURE_CHAR_ID ||
                   stringID == BLOOD_PRESSURE_MEASUREMENT_CHAR_ID ||
                   stringID == TEMPERATURE_MEASUREMENT_CHAR_ID ||
                   stringID == INTERMEDIATE_TEMPERATURE_CHAR_ID ||
                   stringID == GLUCOSE_MEASUREMENT_CHAR_ID ||
                   stringID == GLUCOSE_MEASUREMENT_CONTEXT_CHAR_ID ||
                   stringID == RSC_MEASUREMENT_CHAR_ID ||
                   stringID == CYCLING_POWER_MEASUREMENT_CHAR_ID ||
                   stringID == CYCLING_POWER_VECTOR_CHAR_ID ||
                   stringID == CSC_MEASUREMENT_CHAR_ID ||
                   stringID == LOCATION_SPEED_CHAR_ID ||
                   stringID == NAVIGATION_CHAR_ID ||
                   stringID == POSITION_QUALITY_CHAR_ID ||
                   stringID == ANCS_CONTROL_POINT_CHAR_ID ||
                   stringID == PRU_ALERT_CHAR_ID ||
                   stringID == CGM_MEASUREMENT_CHAR_ID ||
                   stringID == CGM_FEATURE_CHAR_ID ||
                   stringID == CGM_STATUS_CHAR_ID ||
                   stringID == CGM_SESSION_START_TIME_CHAR_ID ||
                   stringID == CGM_SESSION_RUN_TIME_CHAR_ID;
        }
        
		/// <summary>
		/// Normalizes a UUID string in place to 32 hex characters based on the Bluetooth base UUID,
		/// and returns the length class that was detected. For example, "180F" is 16-bit and
		/// becomes "0000180F00001000800000805F9B34FB".
		/// </summary>
		public static CyEUuidLength ConvertUuidStrTo128bitFormat(ref string inputUuid)
        {
            // A null or empty input returns BIT_16 and leaves the reference unchanged.
            if (string.IsNullOrEmpty(inputUuid))
            {
                return CyEUuidLength.BIT_16;
            }
            // Remove any '-' that may separator
            inputUuid = inputUuid.Replace(UUID_SEPARATOR, "");
			// After hyphens are removed, an exact length of 4, 8 or 32 sets the class directly.
			// Shorter lengths are left-padded with '0' up to the next size.
			CyEUuidLength uuidLength = CyEUuidLength.BIT_16;
            
            if (inputUuid.Length == UUID_16BIT_STRING_LENGTH)
            {
                uuidLength = CyEUuidLength.BIT_16;
            }
            else if (inputUuid.Length == UUID_32BIT_STRING_LENGTH)
            {
                uuidLength = CyEUuidLength.BIT_32;
            }
            else if (inputUuid.Length == UUID_128BIT_STRING_LENGTH)
            {
				uuidLength = CyEUuidLength.BIT_128;
            }
			else if (inputUuid.Length < UUID_16BIT_STRING_LENGTH)
            {
                // Handles inputs of 1 to 3 characters. For example, "F" becomes "000F" and is
                // treated as 16-bit.
                inputUuid = inputUuid.PadLeft(UUID_16BIT_STRING_LENGTH, '0');
                uuidLength = CyEUuidLength.BIT_16;
            }
			else if (inputUuid.Length < UUID_32BIT_STRING_LENGTH)
            {
                // Handles inputs of 5 to 7 characters. For example, "12345A" becomes "0012345A"
                // and is treated as 32-bit.
                inputUuid = inputUuid.PadLeft(UUID_32BIT_STRING_LENGTH, '0');
                uuidLength = CyEUuidLength.BIT_32;
            }
            else if (inputUuid.Length < UUID_128BIT_STRING_LENGTH)
            {
                // Handles inputs of 9 to 31 characters, which are left-padded to 32 and treated as
                // 128-bit.
                inputUuid = inputUuid.PadLeft(UUID_128BIT_STRING_LENGTH, '0');
				uuidLength = CyEUuidLength.BIT_128;
            }
            else
            {
                // Handles inputs longer than 32 characters, keeping only the first 32.
                inputUuid = inputUuid.Remove(UUID_128BIT_STRING_LENGTH);
				uuidLength = CyEUuidLength.BIT_128;
            }

            // Copies the base UUID so the constant itself is never altered.
            string uuid128 = BLUETOOTH_BASE_UUID;
            switch (uuidLength)
            {
                case CyEUuidLength.BIT_16:
                    // At this point inputUuid is exactly 4 characters, so the removal takes out
                    // characters 4 to 7 of the base and the insertion puts the short UUID there.
                    // The total length stays 32.
                    uuid128 = uuid128.Remove(UUID_16BIT_START_INDEX, inputUuid.Length);
                    uuid128 = uuid128.Insert(UUID_16BIT_START_INDEX, inputUuid);
                    break;
                case CyEUuidLength.BIT_32:
                    // Replaces characters 0 to 7 with the 8-character UUID. The base's remaining
                    // characters, from index 8 onward, are kept.
                    uuid128 = uuid128.Remove(UUID_32BIT_START_INDEX, inputUuid.Length);
                    uuid128 = uuid128.Insert(UUID_32BIT_START_INDEX, inputUuid);
                    break;
                case CyEUuidLength.BIT_128:
                    // A 128-bit input replaces the base entirely.
                    uuid128 = inputUuid;
                    break;
            }
            // The caller's variable receives the full 32-character form. The return value tells
            // how much of that form came from the input.
            inputUuid = uuid128;
            return uuidLength;
        }

        /// <summary>
        /// Returns the catalog UUIDs of the battery and HID services, in that order.
        /// </summary>
        public static List<string> GetMultInstServicesUuid()
        {
            List<string> multInstStackUuidList = new List<string>();

            string[] services = new string[] { BAS_SERVICE_ID, HID_SERVICE_ID };
            
            for (int i = 0; i < services.Length; i++)
            {
                // The indexer throws KeyNotFoundException if either ID is missing. BleObjects must
                // be filled before this runs.
                CyService service = (CyService)BleObjects[services[i]];
                multInstStackUuidList.Add(service.uuid);
            }

            return multInstStackUuidList;
        }
        #endregion

        /// <summary>
        /// Counts client characteristic configuration descriptors across the profile's external
        /// characteristics. A null profile returns 0.
        /// </summary>
        public static int GetCccdDescCount(CyProfileExt profile)
        {
            if (profile == null)
            {
                return 0;
            }
            int cccdCount = 0;
            // Calculate the number of CCCD that we have

            List<CyProfileTreeItem> externalChars = profile.GetAllExternalCharacteristics(string.Empty);
            // Each external characteristic is cast to CyCharacteristicExt, and each of its
            // children to CyDescriptorExt. A node of any other type would throw
            // InvalidCastException.
            for (int i = 0; i < externalChars.Count; i++)
            {
                CyCharacteristicExt cccdServiceChar = (CyCharacteristicExt)externalChars[i];

                for (int j = 0; j < cccdServiceChar.Nodes.Count; j++)
                {
                    CyDescriptorExt cccdServiceDesc = (CyDescriptorExt)cccdServiceChar.Nodes[j];

                    // Only the exact CCCD string ID is counted. Other descriptors are ignored.
                    if (cccdServiceDesc.StringID == CLIENTCHARCONFIG_DESC_ID)
                    {
                        cccdCount++;
                    }
                }
            }
            return cccdCount;
        }

        /// <summary>
        /// Computes a size from the profile's CCCD count and the bonded-device limit. The result is
        /// STACK_FLASH_SIZE + (maxBondedDevices + 1) × bondListSize + 2.
        /// </summary>
        public static uint CalculateChecksumExcudeSize(CyProfileExt profile, int maxBondedDevices)
        {
            int cccdCount = GetCccdDescCount(profile);
    
            // Its very tricky to calculate the exact size of flash silicon will need. 
            // This is an experimental estimation of minimal checksummable size. 
            int bondListSize = cccdCount == 0 ? 1 : cccdCount * 2;
            // Example: with 3 CCCDs and 4 bonded devices, bondListSize is 6 and this term is 5 × 6
            // = 30, giving 633 + 30 + 2 = 665. With no CCCDs, bondListSize is 1 and the total
            // becomes 633 + 5 + 2 = 640.
            int bondListArrsize = (maxBondedDevices + 1) * bondListSize;

            int CurntSize = STACK_FLASH_SIZE + bondListArrsize + 2;

            return (uint)CurntSize;
        }

        /// <summary>
        /// True only for the internet protocol support and weight scale profile IDs.
        /// </summary>
        public static bool HasServerAndClientGattRole(CyProfileTreeItem profile)
        { 
            return profile.StringID == IPSP_PROFILE_ID || profile.StringID == WSP_PROFILE_ID;
        }

        /// <summary>
        /// Returns a role named "Server" with an empty, non-null service array, so callers can
        /// iterate it without a null check.
        /// </summary>
        public static CyProfileRole CreateDefaultProfileRole()
        {
            return new CyProfileRole()
            {
                name = "Server",
                Service = new CyProfileRoleServiceBase[] { }
            };
        }

        /// <summary>
        /// Fills the shared code-to-category map. Clear comes first because the map is static and
        /// each new instance runs this again; without it, Dictionary.Add would throw
        /// ArgumentException on the first code already present.
        /// </summary>
        private void InitADTypeIDDictionary()
        {
           
            AdTypeIdDict.Clear();

            AdTypeIdDict.Add(AD_FLAGS, CyEADType.FLAGS);
            // The six service UUID codes from 0x02 to 0x07 all map to SERVICE_UUID, so the 16, 32
            // and 128-bit and complete or incomplete variants cannot be told apart through this
            // map.
            AdTypeIdDict.Add(AD_SERVICE_UUID_INCOMPLETE_16, CyEADType.SERVICE_UUID);
            AdTypeIdDict.Add(AD_SERVICE_UUID_COMPLETE_16, CyEADType.SERVICE_UUID);
            AdTypeIdDict.Add(AD_SERVICE_UUID_INCOMPLETE_32, CyEADType.SERVICE_UUID);
            AdTypeIdDict.Add(AD_SERVICE_UUID_COMPLETE_32, CyEADType.SERVICE_UUID);
            AdTypeIdDict.Add(AD_SERVICE_UUID_INCOMPLETE_128, CyEADType.SERVICE_UUID);
            AdTypeIdDict.Add(AD_SERVICE_UUID_COMPLETE_128, CyEADType.SERVICE_UUID);
            AdTypeIdDict.Add(AD_SHORT_LOCAL_NAME, CyEADType.LOCAL_NAME);
            AdTypeIdDict.Add(AD_COMPLETE_LOCAL_NAME, CyEADType.LOCAL_NAME);
            AdTypeIdDict.Add(AD_TX_POWER_LEVEL, CyEADType.TX_POWER_LEVEL);
            AdTypeIdDict.Add(AD_SECURITY_MANAGER_TK_VALUE, CyEADType.SERVICE_MANAGER_TK_VALUE);
            AdTypeIdDict.Add(AD_SLAVE_CONN_INTERVAL_RANGE, CyEADType.SLAVE_CONN_INTERVAL); 
            AdTypeIdDict.Add(AD_SERVICE_SOLICITATION_16, CyEADType.SERVICE_SOLICITATION);
            AdTypeIdDict.Add(AD_SERVICE_SOLICITATION_32, CyEADType.SERVICE_SOLICITATION);
            AdTypeIdDict.Add(AD_SERVICE_SOLICITATION_128, CyEADType.SERVICE_SOLICITATION);
            AdTypeIdDict.Add(AD_SERVICE_DATA_16, CyEADType.SERVICE_DATA);
            AdTypeIdDict.Add(AD_SERVICE_DATA_32, CyEADType.SERVICE_DATA);
            AdTypeIdDict.Add(AD_SERVICE_DATA_128, CyEADType.SERVICE_DATA);
            AdTypeIdDict.Add(AD_APPEARANCE, CyEADType.APPEARANCE);
            AdTypeIdDict.Add(AD_PUBLIC_TARGET_ADDRESS, CyEADType.PUBLIC_TARGET_ADDRESS);
            AdTypeIdDict.Add(AD_RANDOM_TARGET_ADDRESS, CyEADType.RANDOM_TARGET_ADDRESS);
            AdTypeIdDict.Add(AD_ADVERTISING_INTERVAL, CyEADType.ADVERTISING_INTERVAL);
            AdTypeIdDict.Add(AD_BLUETOOTH_DEVICE_ADDRESS, CyEADType.BLUETOOTH_DEVICE_ADDRESS);
            AdTypeIdDict.Add(AD_ROLE, CyEADType.ROLE);
            AdTypeIdDict.Add(AD_URI, CyEADType.URI);
            AdTypeIdDict.Add(AD_MANUFACTURER_DATA, CyEADType.MANUFACTURER_DATA);
            
        }

        /// <summary>
        /// Looks up the category for an advertising-data type code.
        /// </summary>
        public static CyEADType GetADTypeByID(byte id)
        {
            if (AdTypeIdDict.ContainsKey(id))
            {
                return AdTypeIdDict[id];
            }

            // Unknown codes, and every code before any instance has been constructed, return
            // FLAGS. That makes them indistinguishable from a real 0x01 code.
            return CyEADType.FLAGS;
        }

        #endregion

        #region Fields
       
        /// <summary>
        /// The static readonly reference is fixed, but the contents are rebuilt by each constructor
        /// call.
        /// </summary>
        public static readonly Dictionary<byte, CyEADType> AdTypeIdDict = new Dictionary<byte, CyEADType>();

        /// <summary>
        /// Null until the first instance is constructed, after which it is never replaced.
        /// </summary>
        private static Dictionary<string, ICyBaseBleObject> m_bleObjects;

        /// <summary>
        /// Exposes the live dictionary, not a copy, so callers that add or remove entries change
        /// the catalog for all users.
        /// </summary>
        public static Dictionary<string, ICyBaseBleObject> BleObjects
        {
            get { return m_bleObjects; }
        }
        #endregion
    }
}
