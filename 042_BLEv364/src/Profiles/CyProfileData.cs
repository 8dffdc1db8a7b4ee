/*
 * Central catalog of Bluetooth Low Energy identifiers and limits for the profile editor: string
 * IDs of profiles, services, characteristics and descriptors, GATT declaration UUIDs, advertising
 * data type codes, and ranges for GAP, advertising, scan and connection settings. On first access,
 * BleObjects loads each ID's GATT XML and deserializes it with a serializer chosen from the ID's
 * prefix. GetUuidByStringID, GetBleObjectsIDList, GetAppearanceDict and GetMultInstServicesUuid
 * all read through that dictionary. Other helpers classify profile tree nodes by StringID or by
 * parent chain, expand UUID text to 128-bit form over the base UUID, and size the checksum
 * exclusion area from counted CCCD descriptors.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.IO.Compression;
using System.Linq;
using BLE_v3_64.Controls;
using BLE_v3_64;
using System.Drawing;

namespace BLE_v3_64.Profiles
{
    /// <summary>
    /// UUID length
    /// </summary>
    public enum CyEUuidLength : byte
    {
        /// <summary>
        /// Each member's value is the UUID's size in bytes, so a cast to byte gives the byte count:
        /// BIT_16 is 2, BIT_32 is 4 and BIT_128 is 16, matching the UUID_*BIT_BYTE_LENGTH constants
        /// further down.
        /// </summary>
        BIT_16 = 2,
        BIT_32 = 4,
        BIT_128 = 16
    };

    #region CyProfileData
    public static class CyProfileData
    {
        #region Constants

        /// <summary>
        /// Characters accepted between bytes when byte arrays are written as text, so space-,
        /// colon- and comma-separated forms can all be split with one call. The field is readonly,
        /// but the array's elements can still be changed by any caller.
        /// </summary>
        public static readonly char[] BYTE_ARRAY_SEPARATORS = new char[] { ' ', ':', ',' };

        #region Well-known profiles, services and characteristics

        /// <summary>
        /// Thirty-two hex digits with no separators, the form ConvertUuidStrTo128bitFormat works
        /// in. Short UUIDs are written into a copy of this string at UUID_16BIT_START_INDEX or
        /// UUID_32BIT_START_INDEX, and the constant itself is never modified.
        /// </summary>
        public const string BLUETOOTH_BASE_UUID = "0000000000001000800000805F9B34FB";
        /// <summary>
        /// Removed from input UUID text before its length is measured, so a dashed 128-bit UUID of
        /// 36 characters is reduced to its 32 hex digits.
        /// </summary>
        public const string UUID_SEPARATOR = "-";

        /// <summary>
        /// These four custom IDs are what IsCustomBleObjectStringID compares against, and
        /// CUSTOM_SERVICE_ID is also the stop condition for BelongsToCustomService. All four also
        /// appear in BLE_IDS, so custom objects get a loaded definition just like well-known ones.
        /// </summary>
        public const string CUSTOM_PROFILE_ID = "org.bluetooth.profile.custom";
        public const string CUSTOM_SERVICE_ID = "org.bluetooth.service.custom";
        public const string CUSTOM_CHARACTERISTIC_ID = "org.bluetooth.characteristic.custom";
        public const string CUSTOM_DESCRIPTOR_ID = "org.bluetooth.descriptor.custom";
        /// <summary>
        /// The CamelCase names from here to UuidCpsVectorChar are second names for constants
        /// declared elsewhere in this class, so each pair always holds the same string. Const
        /// references to later declarations are resolved at compile time, so the declaration order
        /// does not matter.
        /// </summary>
        public const string CustomServiceId = CUSTOM_SERVICE_ID;
        public const string UuidEssServ = ESS_SERVICE_ID;
        public const string UuidAioServ = AIOS_SERVICE_ID;
        public const string UuidCpsServ = CPS_SERVICE_ID;
        public const string UuidAioDigital = AIOS_DIGITAL_CHAR_ID;
        public const string UuidAioAggregate = AIOS_AGGREGATE_CHAR_ID;
        public const string UuidCpsFeatureChar = CYCLING_POWER_FEATURE_CHAR_ID;
        public const string UuidCpsMeasurementChar = CYCLING_POWER_MEASUREMENT_CHAR_ID;
        public const string UuidCpsVectorChar = CYCLING_POWER_VECTOR_CHAR_ID;

        /// <summary>
        /// HID role index constants; their values start at 1, while the cycling power and custom
        /// role indexes start at 0.
        /// </summary>
        public const string HID_PROFILE_ID = "org.bluetooth.profile.hid_over_gatt";
        public const int HID_ROLE_BOOT_INDEX = 1;
        public const int HID_ROLE_REPORT_INDEX = 2;
        public const int HID_ROLE_BOOTREPORT_INDEX = 3;

        public const string CPP_PROFILE_ID = "org.bluetooth.profile.cycling_power";
        public const int CPP_SERVER_ROLE_INDEX = 0;
        public const int CPP_BROADCASTER_ROLE_INDEX = 1;
        /// <summary>
        /// -1 lies below every role index defined here, so it cannot be confused with
        /// CPP_SERVER_ROLE_INDEX, which is 0.
        /// </summary>
        public const int EMPTY_SERVER_ROLE_INDEX = -1;

        /// <summary>
        /// This ID and WSP_PROFILE_ID are the only two profile IDs for which
        /// HasServerAndClientGattRole returns true.
        /// </summary>
        public const string IPSP_PROFILE_ID = "org.bluetooth.profile.internet_protocol_support";

        public const string WSP_PROFILE_ID = "org.bluetooth.profile.weight_scale";

        public const string BOOTLOADER_PROFILE_ID = "org.bluetooth.profile.bootloader";

        //Services
        public const string GATT_SERVICE_ID = "org.bluetooth.service.generic_attribute"; //0x1801
        /// <summary>
        /// GAP_SERVICE_ID and GATT_SERVICE_ID together form the set tested by IsGapGattService and,
        /// through it, by IsGapGattNode.
        /// </summary>
        public const string GAP_SERVICE_ID = "org.bluetooth.service.generic_access";     //0x1800
        public const string HID_SERVICE_ID = "org.bluetooth.service.human_interface_device";//0x1812
        /// <summary>
        /// BAS_SERVICE_ID and HID_SERVICE_ID are the two IDs whose UUIDs GetMultInstServicesUuid
        /// returns.
        /// </summary>
        public const string BAS_SERVICE_ID = "org.bluetooth.service.battery_service"; //0x180F
        public const string BLS_SERVICE_ID = "org.bluetooth.service.blood_pressure"; //0x1810
        public const string LLS_SERVICE_ID = "org.bluetooth.service.link_loss"; //0x1803
        public const string HTS_SERVICE_ID = "org.bluetooth.service.health_thermometer"; //0x1809
        public const string HRS_SERVICE_ID = "org.bluetooth.service.heart_rate"; //0x180D
        public const string GLS_SERVICE_ID = "org.bluetooth.service.glucose"; //0x1808
        public const string CTS_SERVICE_ID = "org.bluetooth.service.current_time";  //0x1805
        public const string TPS_SERVICE_ID = "org.bluetooth.service.tx_power"; //0x1804
        public const string DIS_SERVICE_ID = "org.bluetooth.service.device_information"; //0x180A
        public const string SCS_SERVICE_ID = "org.bluetooth.service.scan_parameters"; //0x1813
        public const string IAS_SERVICE_ID = "org.bluetooth.service.immediate_alert"; //0x1802
        public const string ANS_SERVICE_ID = "org.bluetooth.service.alert_notification"; //0x1811
        public const string RSCS_SERVICE_ID = "org.bluetooth.service.running_speed_and_cadence"; //0x1814
        public const string CPS_SERVICE_ID = "org.bluetooth.service.cycling_power"; //0x1818
        public const string CSCS_SERVICE_ID = "org.bluetooth.service.cycling_speed_and_cadence"; //0x1816
        public const string LNS_SERVICE_ID = "org.bluetooth.service.location_and_navigation"; //0x1819
        public const string NSCS_SERVICE_ID = "org.bluetooth.service.next_dst_change"; //0x1807
        public const string PASS_SERVICE_ID = "org.bluetooth.service.phone_alert_status"; //0x180E
        public const string RTUS_SERVICE_ID = "org.bluetooth.service.reference_time_update"; //0x1806
        public const string UDS_SERVICE_ID = "org.bluetooth.service.user_data"; //0x181C
        public const string CGMS_SERVICE_ID = "org.bluetooth.service.continuous_glucose_monitoring"; //0x181F
        public const string ESS_SERVICE_ID = "org.bluetooth.service.environmental_sensing"; //0x181A
        public const string BTS_SERVICE_ID = "org.bluetooth.service.bootloader"; 
        public const string BMS_SERVICE_ID = "org.bluetooth.service.bond_management"; //0x181E
        public const string BCS_SERVICE_ID = "org.bluetooth.service.body_composition"; //0x181B
        public const string WSS_SERVICE_ID = "org.bluetooth.service.weight_scale"; //0x181D
        public const string IPSS_SERVICE_ID = "org.bluetooth.service.internet_protocol_support"; //0x1820
        public const string WPTS_SERVICE_ID = "org.bluetooth.service.wireless_power_transfer";
        public const string ANCS_SERVICE_ID = "org.bluetooth.service.apple_notification_center";
        public const string IPS_SERVICE_ID = "org.bluetooth.service.indoor_positioning";
        public const string HPS_SERVICE_ID = "org.bluetooth.service.http_proxy";
        public const string AIOS_SERVICE_ID = "org.bluetooth.service.automation_io";
        public const string PLXS_SERVICE_ID = "org.bluetooth.service.pulse_oximeter";
        public const string OTS_SERVICE_ID = "org.bluetooth.service.object_transfer"; //0x1825

        //Characteristics
        public const string DEVICE_NAME_CHAR_ID = "org.bluetooth.characteristic.gap.device_name";                           //0x2A00
        /// <summary>
        /// Key into BleObjects used by GetAppearanceDict, which reads the enum of this
        /// characteristic's first field.
        /// </summary>
        public const string APPEARANCE_CHAR_ID = "org.bluetooth.characteristic.gap.appearance";                           //0x2A01
        public const string PERPREFCONPARAMS_CHAR_ID = "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters"; //0x2A04
        public const string CENTRALADDRRESOLUTION_CHAR_ID = "org.bluetooth.characteristic.gap.central_address_resolution";  //0x2AA6
        /// <summary>
        /// IsReportMapCharacteristic compares a characteristic's StringID against this value.
        /// </summary>
        public const string HID_REPORTMAP_CHAR_ID = "org.bluetooth.characteristic.report_map"; //0x2A4B
        public const string HID_REPORT_CHAR_ID = "org.bluetooth.characteristic.report"; //0x2A4D
        public const string HID_BOOTKEYBOARDINPUT_CHAR_ID = "org.bluetooth.characteristic.boot_keyboard_input_report"; //0x2A22
        public const string HID_BOOTKEYBOARDOUTPUT_CHAR_ID = "org.bluetooth.characteristic.boot_keyboard_output_report"; //0x2A32   
        public const string HID_BOOTMOUSEINPUT_CHAR_ID = "org.bluetooth.characteristic.boot_mouse_input_report"; //0x2A33  
        public const string HID_PROTOCOLMODE_CHAR_ID = "org.bluetooth.characteristic.protocol_mode"; //0x2A4E
        public const string HID_HIDINFORMATION_CHAR_ID = "org.bluetooth.characteristic.hid_information"; //0x2A4A 
        public const string HID_HIDCONTROLPOINT_CHAR_ID = "org.bluetooth.characteristic.hid_control_point"; //0x2A4C 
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
        public const string CGM_SESSION_RUN_TIME_CHAR_ID = "org.bluetooth.characteristic.cgm_session_run_time"; //0x2AAB
        /// <summary>
        /// These five constants give the position of the CRC field within each CGM characteristic's
        /// field list. The values differ from one characteristic to the next because each
        /// characteristic has its own field layout.
        /// </summary>
        public const int CGM_MEASUREMENT_CRC_FIELD_INDEX = 9; //CRC - index 9
        public const int CGM_STATUS_CRC_FIELD_INDEX = 2; //CRC - index 2
        public const int CGM_SESSION_START_TIME_CRC_FIELD_INDEX = 8; //CRC - index 8
        public const int CGM_SESSION_RUN_TIME_CRC_FIELD_INDEX = 1; //CRC - index 1
        public const int CGM_FEATURE_CRC_FIELD_INDEX = 3; //CRC - index 3
        /// <summary>
        /// One of the IDs matched by IsConditionalCharacteristic.
        /// </summary>
        public const string RSC_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.rsc_measurement";
        public const string CYCLING_POWER_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.cycling_power_measurement"; //0x2A63
        public const string CYCLING_POWER_VECTOR_CHAR_ID = "org.bluetooth.characteristic.cycling_power_vector"; //0x2A64
        public const string CYCLING_POWER_FEATURE_CHAR_ID = "org.bluetooth.characteristic.cycling_power_feature"; //0x2A65
        public const string CSC_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.csc_measurement"; //0x2A5B
        public const string LOCATION_SPEED_CHAR_ID = "org.bluetooth.characteristic.location_and_speed"; //0x2A67
        public const string POSITION_QUALITY_CHAR_ID = "org.bluetooth.characteristic.position_quality"; //0x2A69
        public const string NAVIGATION_CHAR_ID = "org.bluetooth.characteristic.navigation"; //0x2A68
        public const string BOND_MANAGEMENT_CONTROL_POINT_CHAR_ID = "org.bluetooth.characteristic.bond_management_control_point"; //0x2AA4
        public const string CURRENT_TIME_CHAR_ID = "org.bluetooth.characteristic.current_time";                         //0x2A2B
        public const string LOCAL_TIME_CHAR_ID = "org.bluetooth.characteristic.local_time_information"; //0x2A0F
        /// <summary>
        /// ANCS_CONTROL_POINT_CHAR_ID and PRU_ALERT_CHAR_ID also belong to the set that
        /// IsConditionalCharacteristic matches, alongside the measurement characteristics.
        /// </summary>
        public const string ANCS_CONTROL_POINT_CHAR_ID = "org.bluetooth.characteristic.ancs.control_point";
        public const string PRU_ALERT_CHAR_ID = "org.bluetooth.characteristic.pru_alert";
        public const string IPS_CONFIGURATION_CHAR_ID = "org.bluetooth.characteristic.indoor_positioning_configuration";
        public const string IPS_LATITUDE_CHAR_ID = "org.bluetooth.characteristic.latitude";
        public const string IPS_LONGITUDE_CHAR_ID = "org.bluetooth.characteristic.longitude";
        public const string IPS_LOCAL_NORTH_COORD_CHAR_ID = "org.bluetooth.characteristic.local_north_coordinate";
        public const string IPS_LOCAL_EAST_COORD_CHAR_ID = "org.bluetooth.characteristic.local_east_coordinate";
        public const string IPS_FLOOR_NUMBER_CHAR_ID = "org.bluetooth.characteristic.floor_number";
        public const string IPS_ALTITUDE_CHAR_ID = "org.bluetooth.characteristic.altitude";
        public const string IPS_UNCERTAINTY_CHAR_ID = "org.bluetooth.characteristic.uncertainty";
        public const string PLX_SPOT_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.plx_spot_check_measurement";
        public const string PLX_CONT_MEASUREMENT_CHAR_ID = "org.bluetooth.characteristic.plx_continuous_measurement";
        public const string AIOS_DIGITAL_CHAR_ID = "org.bluetooth.characteristic.digital";
        public const string AIOS_ANALOG_CHAR_ID = "org.bluetooth.characteristic.analog";
        public const string AIOS_AGGREGATE_CHAR_ID = "org.bluetooth.characteristic.aggregate";
        public const string OTS_FILTER_CHAR_ID = "org.bluetooth.characteristic.object_list_filter";
        public const string BOOTLOADER_COMMAND_ID = "org.bluetooth.characteristic.bootloader_command";
        /// <summary>
        /// Index and length of the data field within the bootloader command characteristic's
        /// fields.
        /// </summary>
        public const int BTS_COMMAND_DATA_FIELD_INDEX = 3;
        public const int BTS_COMMAND_DATA_FIELD_LENGTH = 265;

        //Descriptors
        public const string EXTERNALREPORTREF_DESC_ID = "org.bluetooth.descriptor.external_report_reference"; //0x2907
        public const string REPORTREF_DESC_ID = "org.bluetooth.descriptor.report_reference"; //0x2908
        /// <summary>
        /// GetCccdDescCount counts descriptors whose StringID equals this value, and that count
        /// drives CalculateChecksumExcudeSize.
        /// </summary>
        public const string CLIENTCHARCONFIG_DESC_ID = "org.bluetooth.descriptor.gatt.client_characteristic_configuration"; //0x2902
        public const string SERVERCHARCONFIG_DESC_ID = "org.bluetooth.descriptor.gatt.server_characteristic_configuration"; //0x2903
        public const string CHARUSERDESC_DESC_ID = "org.bluetooth.descriptor.gatt.characteristic_user_description"; //0x2901
        public const string EXTPROPERTIES_DESC_ID = "org.bluetooth.descriptor.gatt.characteristic_extended_properties"; //0x2900
        public const string VALIDRANGE_DESC_ID = "org.bluetooth.descriptor.valid_range"; //0x2906
        public const string CHARPRESFORMAT_DESC_ID = "org.bluetooth.descriptor.gatt.characteristic_presentation_format"; //0x2904
        public const string ES_CONFIGURATION_DESC_ID = "org.bluetooth.descriptor.es_configuration";
        public const string ES_MEASUREMENT_DESC_ID = "org.bluetooth.descriptor.es_measurement";
        public const string ES_TRIGGER_SETTING_DESC_ID = "org.bluetooth.descriptor.es_trigger_setting";
        public const string AIOS_NUMBER_DIGITALS_DESC_ID = "org.bluetooth.descriptor.number_of_digitals";
        /// <summary>
        /// The AIOS time trigger and value trigger descriptor IDs are matched by
        /// IsConditionalCharacteristic even though they are descriptor IDs, so that method can
        /// answer true for descriptors as well.
        /// </summary>
        public const string AIOS_TIME_TRIGGER_DESC_ID = "org.bluetooth.descriptor.time_trigger_setting";
        public const string AIOS_VALUE_TRIGGER_DESC_ID = "org.bluetooth.descriptor.value_trigger_setting";

        /// <summary>
        /// Profiles, services, characteristics and descriptors IDs
        /// </summary>
        public static string[] BLE_IDS =
        {
            "org.bluetooth.profile.alert_notification",
            "org.bluetooth.profile.automation_io",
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
            "org.bluetooth.profile.object_transfer",
            "org.bluetooth.profile.phone_alert_status",
            "org.bluetooth.profile.proximity",
            "org.bluetooth.profile.pulse_oximeter",
            "org.bluetooth.profile.running_speed_and_cadence",
            "org.bluetooth.profile.scan_parameters",
            "org.bluetooth.profile.time",
            "org.bluetooth.profile.weight_scale",
            "org.bluetooth.profile.wireless_power_transfer",
            "org.bluetooth.profile.custom",
            "org.bluetooth.service.alert_notification",
            "org.bluetooth.service.apple_notification_center",
            "org.bluetooth.service.automation_io",
            "org.bluetooth.service.battery_service",
            "org.bluetooth.service.blood_pressure",
            "org.bluetooth.service.body_composition",
            "org.bluetooth.service.bond_management",
            "org.bluetooth.service.bootloader",
            "org.bluetooth.service.continuous_glucose_monitoring",
            "org.bluetooth.service.current_time",
            "org.bluetooth.service.cycling_power",
            "org.bluetooth.service.cycling_speed_and_cadence",
            "org.bluetooth.service.device_information",
            "org.bluetooth.service.environmental_sensing",
            "org.bluetooth.service.generic_access",
            "org.bluetooth.service.generic_attribute",
            "org.bluetooth.service.glucose",
            "org.bluetooth.service.health_thermometer",
            "org.bluetooth.service.heart_rate",
            "org.bluetooth.service.http_proxy",
            "org.bluetooth.service.human_interface_device",
            "org.bluetooth.service.immediate_alert",
            "org.bluetooth.service.indoor_positioning",
            "org.bluetooth.service.internet_protocol_support",
            "org.bluetooth.service.link_loss",
            "org.bluetooth.service.location_and_navigation",
            "org.bluetooth.service.next_dst_change",
            "org.bluetooth.service.object_transfer",
            "org.bluetooth.service.phone_alert_status",
            "org.bluetooth.service.pulse_oximeter",
            "org.bluetooth.service.reference_time_update",
            "org.bluetooth.service.running_speed_and_cadence",
            "org.bluetooth.service.scan_parameters",
            "org.bluetooth.service.sm.provisioning",
            "org.bluetooth.service.sm.proxy",
            "org.bluetooth.service.tx_power",
            "org.bluetooth.service.user_data",
            "org.bluetooth.service.weight_scale",
            "org.bluetooth.service.wireless_power_transfer",
            "org.bluetooth.service.custom",
            "org.bluetooth.characteristic.aerobic_heart_rate_lower_limit",
            "org.bluetooth.characteristic.aerobic_heart_rate_upper_limit",
            "org.bluetooth.characteristic.aerobic_threshold",
            "org.bluetooth.characteristic.age",
            "org.bluetooth.characteristic.aggregate",
            "org.bluetooth.characteristic.alert_category_id",
            "org.bluetooth.characteristic.alert_category_id_bit_mask",
            "org.bluetooth.characteristic.alert_level",
            "org.bluetooth.characteristic.alert_notification_control_point",
            "org.bluetooth.characteristic.alert_status",
            "org.bluetooth.characteristic.altitude",
            "org.bluetooth.characteristic.anaerobic_heart_rate_lower_limit",
            "org.bluetooth.characteristic.anaerobic_heart_rate_upper_limit",
            "org.bluetooth.characteristic.anaerobic_threshold",
            "org.bluetooth.characteristic.analog",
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
            "org.bluetooth.characteristic.digital",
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
            "org.bluetooth.characteristic.gap.resolvable_private_address_only",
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
            "org.bluetooth.characteristic.object_action_control_point",
            "org.bluetooth.characteristic.object_changed",
            "org.bluetooth.characteristic.object_first_created",
            "org.bluetooth.characteristic.object_id",
            "org.bluetooth.characteristic.object_last_modified",
            "org.bluetooth.characteristic.object_list_control_point",
            "org.bluetooth.characteristic.object_list_filter",
            "org.bluetooth.characteristic.object_name",
            "org.bluetooth.characteristic.object_properties",
            "org.bluetooth.characteristic.object_size",
            "org.bluetooth.characteristic.object_type",
            "org.bluetooth.characteristic.ots_feature",
            "org.bluetooth.characteristic.plx_continuous_measurement",
            "org.bluetooth.characteristic.plx_features",
            "org.bluetooth.characteristic.plx_spot_check_measurement",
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
            "org.bluetooth.characteristic.sm.provisioning_data",
            "org.bluetooth.characteristic.sm.proxy_data",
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
            "org.bluetooth.descriptor.external_report_reference",
            "org.bluetooth.descriptor.gatt.characteristic_aggregate_format",
            "org.bluetooth.descriptor.gatt.characteristic_extended_properties",
            "org.bluetooth.descriptor.gatt.characteristic_presentation_format",
            "org.bluetooth.descriptor.gatt.characteristic_user_description",
            "org.bluetooth.descriptor.gatt.client_characteristic_configuration",
            "org.bluetooth.descriptor.gatt.server_characteristic_configuration",
            "org.bluetooth.descriptor.number_of_digitals",
            "org.bluetooth.descriptor.report_reference",
            "org.bluetooth.descriptor.time_trigger_setting",
            "org.bluetooth.descriptor.valid_range",
            "org.bluetooth.descriptor.value_trigger_setting",
            "org.bluetooth.descriptor.es_configuration",
            "org.bluetooth.descriptor.es_measurement",
            "org.bluetooth.descriptor.es_trigger_setting",
            "org.bluetooth.descriptor.custom",
        };

        /// <summary>
        /// Profiles, services, characteristics and descriptors that are enabled by default.
        /// </summary>
        public static List<string> SUPPORTED_BLE_IDS = new List<string>()
        {
            "org.bluetooth.profile.alert_notification",
            "org.bluetooth.profile.automation_io",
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
            "org.bluetooth.profile.object_transfer",
            "org.bluetooth.profile.phone_alert_status",
            "org.bluetooth.profile.proximity",
            "org.bluetooth.profile.pulse_oximeter",
            "org.bluetooth.profile.running_speed_and_cadence",
            "org.bluetooth.profile.scan_parameters",
            "org.bluetooth.profile.time",
            "org.bluetooth.profile.weight_scale",
            "org.bluetooth.profile.wireless_power_transfer",
            "org.bluetooth.profile.custom",
            "org.bluetooth.service.alert_notification",
            "org.bluetooth.service.apple_notification_center",
            "org.bluetooth.service.automation_io",
            "org.bluetooth.service.battery_service",
            "org.bluetooth.service.blood_pressure",
            "org.bluetooth.service.body_composition",
            "org.bluetooth.service.bond_management",
            "org.bluetooth.service.bootloader",
            "org.bluetooth.service.continuous_glucose_monitoring",
            "org.bluetooth.service.current_time",
            "org.bluetooth.service.cycling_power",
            "org.bluetooth.service.cycling_speed_and_cadence",
            "org.bluetooth.service.device_information",
            "org.bluetooth.service.environmental_sensing",
            "org.bluetooth.service.generic_access",
            "org.bluetooth.service.generic_attribute",
            "org.bluetooth.service.glucose",
            "org.bluetooth.service.health_thermometer",
            "org.bluetooth.service.heart_rate",
            "org.bluetooth.service.http_proxy",
            "org.bluetooth.service.human_interface_device",
            "org.bluetooth.service.immediate_alert",
            "org.bluetooth.service.indoor_positioning",
            "org.bluetooth.service.internet_protocol_support",
            "org.bluetooth.service.link_loss",
            "org.bluetooth.service.location_and_navigation",
            "org.bluetooth.service.next_dst_change",
            "org.bluetooth.service.object_transfer",
            "org.bluetooth.service.phone_alert_status",
            "org.bluetooth.service.pulse_oximeter",
            "org.bluetooth.service.reference_time_update",
            "org.bluetooth.service.running_speed_and_cadence",
            "org.bluetooth.service.scan_parameters",
            "org.bluetooth.service.tx_power",
            "org.bluetooth.service.user_data",
            "org.bluetooth.service.weight_scale",
            "org.bluetooth.service.wireless_power_transfer",
            "org.bluetooth.service.custom",
        };

        /// <summary>
        /// Service shortcuts
        /// </summary>
        public static string[] SERVICE_SHORTCUT =
        { 
            "ANS",
            "ANCS",
            "AIOS",
            "BAS",
            "BLS",
            "BCS",
            "BMS",
            "BTS",
            "CGMS",
            "CTS",
            "CPS",
            "CSCS",
            "DIS",
            "ESS",
            "GAP",
            "GATT",
            "GLS",
            "HTS",
            "HRS",
            "HPS",
            "HIDS",
            "IAS",
            "IPS",
            "IPSS",
            "LLS",
            "LNS",
            "NDCS",
            "OTS",
            "PASS",
            "PLXS",
            "RTUS",
            "RSCS",
            "SCPS",
            "PVS",
            "PXS",
            "TPS",
            "UDS",
            "WSS",
            "WPTS",
            "CUSTOM"
        };

        #endregion Well-known profiles, services and characteristics

        //UUIDs
        public const ushort UUID_PRIMARY_SERVICE = 0x2800;
        /// <summary>
        /// GetServiceDeclarationUUID returns 0x2800 for regular services and this 0x2801 for
        /// included and external ones. 0x2802 and 0x2803 are the include and characteristic
        /// declaration types.
        /// </summary>
        public const ushort UUID_SECONDARY_SERVICE = 0x2801;
        public const ushort UUID_INCLUDE = 0x2802;
        public const ushort UUID_CHARACTERISTIC = 0x2803;

        /// <summary>
        /// 16-bit descriptor type UUIDs from 0x2900 to 0x2905. The first five match the hex values
        /// noted beside the string-ID descriptor constants above; for example,
        /// CLIENTCHARCONFIG_DESC_ID and UUID_CLIENT_CHAR_CONFIG_DESC are both 0x2902.
        /// </summary>
        public const ushort UUID_CHAR_EXT_PROPERTIES = 0x2900;
        public const ushort UUID_CHAR_USER_DESC = 0x2901;
        public const ushort UUID_CLIENT_CHAR_CONFIG_DESC = 0x2902;
        public const ushort UUID_SERVER_CHAR_CONFIG_DESC = 0x2903;
        public const ushort UUID_CHAR_FORMAT_DESC = 0x2904;
        public const ushort UUID_CLIENT_CHAR_CONFIG_AGGR_FORMAT_DESC = 0x2905;

        /// <summary>
        /// Twelve hex characters, which equals DEVICE_ADDRESS_STRING_LENGTH (6 bytes times 2
        /// characters per byte).
        /// </summary>
        public const string DEFAULT_DEVICE_ADDRESS = "00A050000000";
        /// <summary>
        /// Hex-digit counts of UUID text after dashes are removed; each is twice the matching byte
        /// length below. ConvertUuidStrTo128bitFormat uses them both as exact-length matches and as
        /// padding targets.
        /// </summary>
        public const int UUID_16BIT_STRING_LENGTH = 4;
        public const int UUID_32BIT_STRING_LENGTH = 8;
        public const int UUID_128BIT_STRING_LENGTH = 32;
        /// <summary>
        /// Byte counts equal to the CyEUuidLength member values.
        /// </summary>
        public const int UUID_16BIT_BYTE_LENGTH = 2;
        public const int UUID_32BIT_BYTE_LENGTH = 4;
        public const int UUID_128BIT_BYTE_LENGTH = 16;
        /// <summary>
        /// Positions in BLUETOOTH_BASE_UUID where shorter UUIDs are written. A 16-bit UUID replaces
        /// characters 4 to 7 and a 32-bit UUID replaces characters 0 to 7, so both land in the
        /// first eight hex digits.
        /// </summary>
        public const int UUID_16BIT_START_INDEX = 4;
        public const int UUID_32BIT_START_INDEX = 0;
        /// <summary>
        /// Bounds for a field length, 0 to 512; the upper bound equals MTU_SIZE_MAX.
        /// </summary>
        public const int FIELD_LENGTH_MIN = 0;
        public const int FIELD_LENGTH_MAX = 512;
        /// <summary>
        /// Fixed lengths of 8 and 3 for the boot keyboard and boot mouse report characteristics.
        /// </summary>
        public const int HID_BOOTKEYBOARD_CHAR_LEN = 8;
        public const int HID_BOOTMOUSE_CHAR_LEN = 3;
        /// <summary>
        /// BLE_IDS starts with 25 profile IDs, so index 25 holds the first service.
        /// GetServiceShortcut subtracts this value to index SERVICE_SHORTCUT, which works only
        /// while that array lists one shortcut per service, in the same order as the service block
        /// of BLE_IDS (40 entries each). Adding a profile to BLE_IDS means raising this value, and
        /// adding a service means inserting its shortcut at the matching position.
        /// </summary>
        public const int SERVICE_FIRST_ID_INDEX = 25; // index of the first service in BLE_IDS

        /// <summary>
        /// Indexes for the custom profile's server, client and client-plus-server roles, starting
        /// at 0.
        /// </summary>
        public const int CUSTOM_ROLE_SERVER_INDEX = 0;
        public const int CUSTOM_ROLE_CLIENT_INDEX = 1;
        public const int CUSTOM_ROLE_CLIENT_SERVER_INDEX = 2;

        /// <summary>
        /// TX_POWER_LEVEL_VALUES lists eight allowed levels in ascending order; the default of 0 is
        /// the entry at index 6.
        /// </summary>
        public const sbyte TX_POWER_LEVEL_DEFAULT = 0;
        public const int TX_POWER_LEVEL_SHARED = 3;
        /// <summary>
        /// This array field is not readonly and its elements are writable, so an edit made anywhere
        /// changes the list seen by every user of this class.
        /// </summary>
        public static sbyte[] TX_POWER_LEVEL_VALUES = new sbyte[] { -18, -12, -6, -3, -2, -1, 0, 3 };

        // GAP constants

        public const int DEVICE_NAME_MAX_LENGTH = 248;

        // The Device Address Length is the number of bytes this address can have.
        public const int DEVICE_ADDRESS_BYTE_LENGTH = 6;

        // The number of characters in the Device Address string.
        public const int DEVICE_ADDRESS_STRING_LENGTH = DEVICE_ADDRESS_BYTE_LENGTH * 2;

        // Multiplier for the Slave Connection Interval Range and connection parameters. The value is fixed at 1.25 ms in the BLE standard
        // The Advertising and Scan Intervals is 0.625 ms in the BLE standard
        public const double TIME_INTERVAL_MULT_ADV_SCAN = 0.625;

        /// <summary>
        /// Connection intervals are counted in 1.25 ms units: CONN_INTERVAL_RANGE_MIN of 7.5 ms is
        /// 6 units, CONN_INTERVAL_RANGE_MAX of 4000 ms is 3200 units, and the 50 ms default is 40
        /// units. Advertising and scan times use 0.625 ms units instead; for example, 20 ms is 32
        /// units.
        /// </summary>
        public const double TIME_INTERVAL_MULT_CONN = 1.25;

        // The Connection Parameter multiplier for Supervision Timeout
        public const double TIME_MULT_CONN_TIMEOUT = 10.0;

        /// <summary>
        /// Fast advertising intervals span 20 to 10240 ms, which is 32 to 16384 units of
        /// TIME_INTERVAL_MULT_ADV_SCAN; the 30 ms default maximum is 48 units. Reduced advertising
        /// starts at 1000 ms, which is 1600 units.
        /// </summary>
        public const double ADV_INTERVAL_MIN_FAST = 20.0;
        public const double ADV_INTERVAL_MAX_FAST = 10240.0;
        public const double ADV_INTERVAL_MAX_FAST_DEFAULT = 30.0;
        public const double ADV_INTERVAL_MIN_REDUCED = 1000.0;
        public const double ADV_INTERVAL_MAX_REDUCED = 10240.0;
        /// <summary>
        /// General advertising interval bounds, the same as the fast range; the default sits at the
        /// maximum of 10240 ms.
        /// </summary>
        public const double ADV_INTERVAL_MIN = 20.0;
        public const double ADV_INTERVAL_MAX = 10240.0;
        public const double ADV_INTERVAL_DEFAULT = 10240.0;
        /// <summary>
        /// Timeouts fit in a ushort, from 1 to 65535, with a separate 32767 ceiling for the seconds
        /// variant. The value 0 is kept for TIMEOUT_UNDEFINED.
        /// </summary>
        public const ushort ADV_TIMEOUT_MIN = 1; // timeout limits
        public const ushort ADV_TIMEOUT_MAX = 65535;
        public const ushort ADV_TIMEOUT_SEC_MAX = 32767;
        public const ushort ADV_FAST_TIMEOUT_DEFAULT = 30;
        public const ushort ADV_REDUCED_TIMEOUT_DEFAULT = 150;
        public const ushort ADV_TOTAL_LIMITED_TIMEOUT_MAX = 180;

        /// <summary>
        /// Scan intervals start at 2.5 ms, which is 4 units of 0.625 ms, and end at 10240 ms. The
        /// reduced default minimum of 1280 ms is 2048 units.
        /// </summary>
        public const double SCAN_INTERVAL_MIN_FAST = 2.5;
        public const double SCAN_INTERVAL_MAX_FAST = 10240.0;
        public const double SCAN_INTERVAL_FAST = 30.0;
        public const double SCAN_INTERVAL_MIN_REDUCED = 2.5;
        public const double SCAN_INTERVAL_MIN_REDUCED_DEFAULT = 1280.0;
        public const double SCAN_INTERVAL_MAX_REDUCED = 10240.0;
        public const double SCAN_WINDOW_MIN = 2.5;
        public const double SCAN_WINDOW_MAX = 10240.0;
        public const double SCAN_WINDOW_FAST = 30.0;
        /// <summary>
        /// The reduced scan window of 1125 ms is 1800 units of 0.625 ms. The fast window equals the
        /// fast interval of 30 ms, so fast scanning listens for the whole interval.
        /// </summary>
        public const double SCAN_WINDOW_REDUCED = 1125.0;
        public const ushort SCAN_TIMEOUT_FAST_DEFAULT = 30;
        public const ushort SCAN_TIMEOUT_REDUCED_DEFAULT = 150;
        public const ushort SCAN_TIMEOUT_MIN = 1; // timeout limits
        public const ushort SCAN_TIMEOUT_MAX = 65535;
        public const ushort SCAN_TIMEOUT_SEC_MAX = 32767;

        /// <summary>
        /// Discovery timeouts are doubles ranging from 0 to 65535, with 10 as the default for both
        /// limited and general discovery.
        /// </summary>
        public const double SCAN_LIM_DISC_TIMEOUT = 10.0;
        public const double SCAN_GEN_DISC_TIMEOUT = 10.0;
        public const double SCAN_DISC_TIMEOUT_MIN = 0.0;
        public const double SCAN_DISC_TIMEOUT_MAX = 65535.0;

        /// <summary>
        /// 0x0000 is the undefined marker for timeouts, while CONNECTION_VALUE_UNDEFINED uses
        /// 0xFFFF. They are different sentinels and must not be swapped.
        /// </summary>
        public const ushort TIMEOUT_UNDEFINED = 0x0000;

        public const double CONN_INTERVAL_RANGE_MIN = 7.5;
        public const double CONN_INTERVAL_RANGE_MAX = 4000.0;
        public const double CONN_INTERVAL_RANGE_MAX_DEFAULT = 50.0;
        /// <summary>
        /// Equals 65535 × 1.25, that is CONNECTION_VALUE_UNDEFINED scaled by
        /// TIME_INTERVAL_MULT_CONN, so an undefined raw interval maps to exactly this double.
        /// </summary>
        public const double CONN_INTERVAL_RANGE_UNDEFINED = 81918.75;

        /// <summary>
        /// Slave latency is a plain count from 0 to 499, with no time multiplier applied.
        /// </summary>
        public const int SLAVE_LATENCY_MIN = 0;
        public const int SLAVE_LATENCY_MAX = 499;
        public const int SLAVE_LATENCY_DEFAULT = 0;

        /// <summary>
        /// Supervision timeout bounds of 100 to 32000 ms are 10 to 3200 units of
        /// TIME_MULT_CONN_TIMEOUT; the 10000 ms default is 1000 units.
        /// </summary>
        public const double CONN_TIMEOUT_MIN = 100.0;
        public const double CONN_TIMEOUT_MAX = 32000.0;
        public const double CONN_TIMEOUT_DEFAULT = 10000.0;
        /// <summary>
        /// 65535 × 10 = 655350, the 0xFFFF sentinel scaled by the timeout multiplier, mirroring
        /// CONN_INTERVAL_RANGE_UNDEFINED.
        /// </summary>
        public const double CONN_TIMEOUT_UNDEFINED = 65535 * TIME_MULT_CONN_TIMEOUT;

        public const ushort CONNECTION_VALUE_UNDEFINED = 0xFFFF;

        /// <summary>
        /// TX power bounds cover the whole sbyte range except -128.
        /// </summary>
        public const sbyte TX_POWER_MIN = -127;
        public const sbyte TX_POWER_MAX = 127;

        /// <summary>
        /// Local name length bounds of 1 to 29.
        /// </summary>
        public const sbyte LOCAL_NAME_MIN = 1;
        public const sbyte LOCAL_NAME_MAX = 29;

        public const ushort MANUFACTURER_COMPANY_ID_MIN = 0;
        public const ushort MANUFACTURER_COMPANY_ID_MAX = 65535;
        /// <summary>
        /// The default company ID of 0xFFFF equals MANUFACTURER_COMPANY_ID_MAX.
        /// </summary>
        public const ushort MANUFACTURER_COMPANY_ID_DEFAULT = 0xFFFF;

        public const sbyte WPT_PRU_PWR_MIN = -20;
        public const sbyte WPT_PRU_PWR_MAX = 10;

        public const sbyte WPT_PRU_GAIN_MIN = -5;
        public const sbyte WPT_PRU_GAIN_MAX = 1;

        public const byte WPT_TIMESET_OFFSET = 2;
        public const byte WPT_OVPSTATUS_OFFSET = 3;
        public const byte WPT_REBOOT_OFFSET = 4;
        public const byte WPT_IMPEDANCESHIFT_OFFSET = 5;

        public const byte WPT_PRU_PWR_OFFSET = 3;
        public const byte WPT_PRU_PWR_UNDEFINED = 0x1F;
        public const byte WPT_PRU_GAIN_UNDEFINED = 0x7;
        /// <summary>
        /// The mask keeps the low three bits, and WPT_PRU_GAIN_UNDEFINED has all three of them set.
        /// WPT_PRU_PWR_UNDEFINED (0x1F) likewise sets all five low bits.
        /// </summary>
        public const byte WPT_PRU_GAIN_MASK = 0x7;
        
        // Service Data length for Wireless Power Transfer when included in AD
        public const byte WPT_SERVICE_DATA_LENGTH = 4;
        /// <summary>
        /// Byte offsets 2 and 3 both fall inside WPT_SERVICE_DATA_LENGTH of 4 bytes.
        /// </summary>
        public const byte WPT_RSSI_BYTE_OFFSET = 2;
        public const byte WPT_ADVFLAGS_BYTE_OFFSET = 3;
        /// <summary>
        /// ATT MTU bounds of 23 to 512.
        /// </summary>
        public const ushort MTU_SIZE_MIN = 23;
        public const ushort MTU_SIZE_MAX = 512;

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

/// <summary>
/// The three AD_SM_ codes have no entry in AdTypeIdDict, so GetADTypeByID returns FLAGS for them.
/// </summary>
public const byte AD_SM_PACKET = 0xF0;

public const byte AD_SM_BEACON = 0xF1;

public const byte AD_SM_PROVISIONING = 0xF2;

/// <summary>
/// AD Type Indoor Positioning
/// </summary>
public const byte AD_INDOOR_POSITIONING = 0x25;

#endregion // AD Type Constants

/// <summary>
/// Backing cache for EnableAllProfiles: it is null until the first read and afterwards holds the
/// stored result, so the environment is normally queried once per process.
/// </summary>
private static bool? m_enableAllProfiles = null;

        /// <summary>
        /// Internal flag to override default profile selection mechanism. If true, all profiles are enabled.
        /// This is to be used for development purpose only.
        /// </summary>
        private static bool EnableAllProfiles
        {
            get {
                // Only the first read consults the environment; later reads return the stored
                // value even if the variable changes while the program runs.
                if (!m_enableAllProfiles.HasValue)
                {
                    string var = Environment.GetEnvironmentVariable("BELMERIX_ENABLE_ALL_PROFILES");
                    // Any non-empty value turns the flag on, so even a value such as 0 or false
                    // enables all profiles. An unset or empty variable leaves the flag off.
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
                // Double-checked lazy build: the unlocked null test skips the lock once the
                // dictionary exists, and the second test inside the lock stops a thread that was
                // waiting from building the dictionary again. The field is volatile, so other
                // threads see the finished reference.
                if (m_bleObjects == null)
                {
                    lock (m_syncObj)
                    {
                        if (m_bleObjects == null)
                        {
                            // The dictionary is built in a local and published only after every ID
                            // is loaded, so no reader can see a half-filled dictionary through
                            // m_bleObjects.
                            Dictionary<string, ICyBaseBleObject> bleObjectsTmp = new Dictionary<string, ICyBaseBleObject>();

                            for (int i = 0; i < BLE_IDS.Length; ++i)
                            {
                                // LoadBleObject runs for every entry of BLE_IDS, including any
                                // repeats, so the first access pays for deserializing all the XML
                                // definitions at once.
                                ICyBaseBleObject obj = LoadBleObject(BLE_IDS[i]);

                                // On a repeated ID the first loaded object is kept and later ones
                                // are dropped, which keeps Add from throwing on a duplicate key.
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
            // A null or empty ID is classed as PROFILE without scanning.
            if (string.IsNullOrEmpty(id))
            {
                return CyEBleOblectType.PROFILE;
            }

            // PROFILE is also the answer when no prefix matches, so an ID outside the
            // org.bluetooth. namespace is treated as a profile.
            CyEBleOblectType type = CyEBleOblectType.PROFILE;

            // Enum.GetValues yields the members in ascending order of their values, and the first
            // matching prefix wins. For example, org.bluetooth.service.heart_rate matches
            // org.bluetooth.service and gives SERVICE. An enum member with no case in
            // GetBleObjectPrefix gets the bare org.bluetooth. prefix, which every ID in BLE_IDS
            // starts with.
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
            // The prefix is built with no trailing dot, so org.bluetooth.service would also match
            // a longer word after org.bluetooth. that begins with service.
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
            // Fetches the GATT XML text for the ID from CyProfileRes, then picks the matching
            // serializer from the ID's prefix.
            string strData = CyProfileRes.GetGattXml(id);

            CyEBleOblectType objType = GetBleObjectType(id);
            ICyBaseBleObject obj = null;

            // Each case deserializes into its concrete class with the shared serializer field. An
            // object type without a case leaves obj null, and that null is what BleObjects stores.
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
            // Maps each string ID to the object's name for one object type. It enumerates the full
            // BleObjects dictionary, so the first call builds it.
            Dictionary<string, string> lst = new Dictionary<string, string>();

            foreach (KeyValuePair<string, ICyBaseBleObject> kvp in BleObjects)
            {
                // Each key is classified again by its prefix, and only keys of the requested type
                // go on.
                if (GetBleObjectType(kvp.Key) == objType)
                {
                    // profiles and services are listed only if they are supported
                    if ((objType != CyEBleOblectType.PROFILE && objType != CyEBleOblectType.SERVICE) || SUPPORTED_BLE_IDS.Contains(kvp.Key) || EnableAllProfiles)
                    {
                        // BleObjects holds no duplicate keys, so Add cannot throw here. For
                        // example, org.bluetooth.service.sm.proxy is in BLE_IDS but not in
                        // SUPPORTED_BLE_IDS, so a SERVICE list omits it unless EnableAllProfiles
                        // is on. Characteristics and descriptors are listed regardless of
                        // SUPPORTED_BLE_IDS.
                        lst.Add(kvp.Key, kvp.Value.name);
                    }
                }
            }

            return lst;
        }

        public static ushort GetServiceDeclarationUUID(CyEServiceDeclaration serviceDeclaration, ref string comment)
        {
            // For any declaration kind without a case below, 0 is returned and comment is left as
            // the caller passed it.
            ushort uuid = 0;

            switch (serviceDeclaration)
            {
                case CyEServiceDeclaration.REGULAR:
                    uuid = UUID_PRIMARY_SERVICE;
                    // comment is set through the ref parameter alongside the returned UUID, and
                    // its text comes from ResourceGen.
                    comment = ResourceGen.CommentPrimaryService;
                    break;
                // INCLUDED and EXTERNAL share the secondary service declaration UUID 0x2801; only
                // REGULAR gets the primary 0x2800.
                case CyEServiceDeclaration.INCLUDED:
                case CyEServiceDeclaration.EXTERNAL:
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
            // Compares by StringID only, so a characteristic is recognised by its ID whatever UUID
            // it carries. characteristic must not be null.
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
            // A null node is not custom; the actual check is delegated to
            // IsCustomBleObjectStringID.
            if (node == null)
                return false;

            return IsCustomBleObjectStringID(node.StringID);
        }

        public static bool IsCustomBleObjectStringID(string stringID)
        {
            // Exact, case-sensitive string equality against the four custom IDs; null or any other
            // string gives false.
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

            // Reached only at a root node that is not the custom service. The walk checks the node
            // itself first, so a custom service node returns true for itself, and a characteristic
            // or descriptor returns true when any ancestor is a custom service. node must not be
            // null.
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
            // Plain equality with the GAP and GATT service IDs; a null ID gives false.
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
            // A node without a parent returns false here, even if its own ID is the GAP or GATT
            // service.
            if (node == null || node.Parent == null)
            {
                return false;
            }

            // Only the node and its direct parent are checked. A characteristic directly under the
            // GAP service matches through its parent, but a descriptor two levels below does not,
            // unless its own ID is one of the two services.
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
            // Resolves the well-known service's UUID through BleObjects; an unknown ID yields an
            // empty string and an immediate false.
            string uuid = GetUuidByStringID(serviceID);
            if (string.IsNullOrEmpty(uuid))
            {
                return false;
            }

            bool present = false;
            // Services are matched by UUID with CyUtils.UuidEqual, not by StringID, so any service
            // whose UUID equals the well-known one counts as present, whatever its StringID.
            List<CyProfileTreeItem> services = profile.GetAllServices();
            for (int i = 0; i < services.Count; i++)
            {
                if (CyUtils.UuidEqual(services[i].UUID, uuid))
                {
                    // Stops at the first match, because only presence matters, not the number of
                    // matching services.
                    present = true;
                    break;
                }
            }

            return present;
        }

        public static string GetUuidByStringID(string stringID)
        {
            // An empty string is the result for any ID not in BleObjects, and callers such as
            // ServicePresentInProfile test for it. A null stringID reaches Dictionary.ContainsKey,
            // which throws ArgumentNullException.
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
            // For an ID unknown to BleObjects this UUID is empty, and the result then depends on
            // how UuidEqual treats an empty string.
            string bleObjectUuid = GetUuidByStringID(service.StringID);

            // Custom objects short-circuit to true without comparing UUIDs. For any other object,
            // the node's UUID must equal the one loaded for its StringID.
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
            // An empty string is returned for anything that is not a service ID in BLE_IDS.
            string serviceShortcut = "";

            // The loop continues after a match, so if an ID appeared twice, the later index would
            // decide the result.
            for (int i = 0; i < CyProfileData.BLE_IDS.Length; i++)
            {
                try
                {
                    if (CyProfileData.BLE_IDS[i] == serviceID)
                    {
                        // Maps a BLE_IDS index to a shortcut by subtracting
                        // SERVICE_FIRST_ID_INDEX. For example, org.bluetooth.service.heart_rate is
                        // at index 43, and 43 − 25 = 18 selects HRS. Profile IDs give a negative
                        // index, and characteristic or descriptor IDs give an index past the 40
                        // shortcuts. Both throw IndexOutOfRangeException, which the catch
                        // swallows, leaving the result empty.
                        serviceShortcut = CyProfileData.SERVICE_SHORTCUT[i - SERVICE_FIRST_ID_INDEX];
                    }
                }
                catch { }
            }
            return serviceShortcut;
        }

        /// <summary>
        /// Gets the specified Gap Service characteristic
        /// </summary>
        /// <param name="profile">profile</param>
        /// <param name="stringID">stringID of the requested GAP service</param>
        /// <returns>Gap Service Characteristic</returns>
        public static CyCharacteristicExt GetGapCharacteristic(CyProfileExt profile, string stringID)
        {
            // Looks only at the direct children of the service returned by GetGapService. Null is
            // returned when there is no GAP service or no child with the given StringID.
            CyCharacteristicExt gap = null;
            CyProfileTreeItem gapService = profile.GetGapService();
            if (gapService != null)
            {
                for (int i = 0; i < gapService.Nodes.Count; i++)
                {
                    if (gapService.Nodes[i].StringID == stringID)
                    {
                        // The matching child is cast, so a node with that ID that is not a
                        // CyCharacteristicExt raises InvalidCastException.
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
            // A membership test over a fixed list that mixes characteristic IDs, such as heart
            // rate and cycling power measurement, with the AIOS time trigger and value trigger
            // descriptor IDs. Any other ID, including null, gives false.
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
            // Null or empty input returns BIT_16 and leaves inputUuid untouched, so a null stays
            // null.
            if (string.IsNullOrEmpty(inputUuid))
            {
                return CyEUuidLength.BIT_16;
            }

            // Dashes are removed before measuring, so 0000180D-0000-1000-8000-00805F9B34FB shrinks
            // from 36 to 32 characters and is taken as a full 128-bit UUID.
            inputUuid = inputUuid.Replace(UUID_SEPARATOR, ""); //Remove the '-' character

            CyEUuidLength inputUuidLength = CyEUuidLength.BIT_16;
            // Exact lengths of 4, 8 and 32 choose the size directly; other lengths are padded up
            // to the next size or cut down.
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
                // Fewer than 4 digits are left-padded with zeros; for example, D becomes 000D and
                // is handled as 16-bit.
                inputUuid = inputUuid.PadLeft(UUID_16BIT_STRING_LENGTH, '0');
                inputUuidLength = CyEUuidLength.BIT_16;
            }
            else if (inputUuid.Length < UUID_32BIT_STRING_LENGTH)
            {
                // Five to seven digits are padded to 8 and treated as 32-bit; for example, 12345
                // becomes 00012345.
                inputUuid = inputUuid.PadLeft(UUID_32BIT_STRING_LENGTH, '0');
                inputUuidLength = CyEUuidLength.BIT_32;
            }
            else if (inputUuid.Length < UUID_128BIT_STRING_LENGTH)
            {
                // Nine to 31 digits are padded to 32 and used as the whole 128-bit UUID.
                inputUuid = inputUuid.PadLeft(UUID_128BIT_STRING_LENGTH, '0');
                inputUuidLength = CyEUuidLength.BIT_128;
            }
            else //(inputUuid.Length > UUID_128BIT_STRING_LENGTH)
            {
                // With more than 32 digits, everything after the first 32 characters is dropped.
                inputUuid = inputUuid.Remove(UUID_128BIT_STRING_LENGTH);
                inputUuidLength = CyEUuidLength.BIT_128;
            }

            // Characters are not checked as hex digits; the text is only measured, padded and
            // spliced into a copy of the base.
            string temp = CyProfileData.BLUETOOTH_BASE_UUID;
            switch (inputUuidLength)
            {
                case CyEUuidLength.BIT_16:
                    // Remove followed by Insert at index 4 overwrites the base's four-digit slot,
                    // so 180D yields 0000180D00001000800000805F9B34FB. The removed length equals
                    // inputUuid.Length, which is 4 here after padding, so the result stays 32
                    // characters.
                    temp = temp.Remove(UUID_16BIT_START_INDEX, inputUuid.Length);
                    temp = temp.Insert(UUID_16BIT_START_INDEX, inputUuid);
                    break;
                case CyEUuidLength.BIT_32:
                    // The 32-bit value replaces the first eight digits, so 12345678 yields
                    // 1234567800001000800000805F9B34FB.
                    temp = temp.Remove(UUID_32BIT_START_INDEX, inputUuid.Length);
                    temp = temp.Insert(UUID_32BIT_START_INDEX, inputUuid);
                    break;
                case CyEUuidLength.BIT_128:
                    // A 128-bit input is used as it stands, without comparing it to the base.
                    temp = inputUuid;
                    break;
            }

            // inputUuid is overwritten with the 32-digit form, so the caller loses the short text
            // it passed, while the return value records the original size.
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
            // BAS and HID are the two services listed, and their UUIDs come from the loaded
            // definitions in BleObjects, in that order.
            string[] strStringIds = { CyProfileData.BAS_SERVICE_ID, CyProfileData.HID_SERVICE_ID };

            for (int i = 0; i < strStringIds.Length; i++)
            {
                // Indexing throws KeyNotFoundException if either ID is missing from BleObjects,
                // and the cast expects a CyService.
                CyService bleObj = (CyService)BleObjects[strStringIds[i]];
                lst.Add(bleObj.uuid);
            }

            return lst;
        }        

        /// <summary>
        /// Gets the count of descriptors of type 'cccd'
        /// </summary>
        /// <param name="profile"></param>
        /// <returns>
        /// Count of descriptors
        /// </returns>
        public static int GetCccdDescCount(CyProfileExt profile)
        {
            // A null profile counts zero CCCDs.
            if (profile == null)
            {
                return 0;
            }

            int count = 0;
            // GetAllExternalCharacteristics is called with an empty string, and every returned
            // item is cast to CyCharacteristicExt.
            List<CyProfileTreeItem> lst = profile.GetAllExternalCharacteristics(string.Empty);

            for (int i = 0; i < lst.Count; i++)
            {
                CyCharacteristicExt charact = (CyCharacteristicExt)lst[i];
                for (int j = 0; j < charact.Nodes.Count; j++)
                {
                    // Each child node of a characteristic is read as a descriptor and compared by
                    // StringID with the client characteristic configuration ID, so a
                    // characteristic with two CCCDs adds two to the count.
                    if ((charact.Nodes[j] as CyDescriptorExt).StringID == CLIENTCHARCONFIG_DESC_ID)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        public static uint CalculateChecksumExcudeSize(CyProfileExt profile, int maxBondedDevices)
        {
            // The size grows with the CCCD count and with the number of bond slots.
            int cccdCount = CyProfileData.GetCccdDescCount(profile);
            // Two bytes per CCCD, with one byte as the floor when there are none.
            int attrSize = (cccdCount == 0) ? 1 : (cccdCount * 2);
            // One copy per bonded device plus one more; for example, maxBondedDevices of 4 gives 5
            // copies.
            int lenCount = (maxBondedDevices + 1) * attrSize;

            // Example: 3 CCCDs and 4 bonded devices give attrSize 6 and lenCount 5 × 6 = 30, so
            // the result is 633 + 30 + 2 = 665. With no CCCDs, the same devices give 633 + 5 + 2 =
            // 640. The sum is computed as an int and then cast to uint.
            return (uint)(CyProfileData.STACK_FLASH_SIZE + lenCount + 2);
        }

        /// <summary>
        /// Check if the profile needs to be instantiated as client and server.
        /// </summary>
        /// <param name="profile">Profile to be checked</param>
        /// <returns>True or False</returns>
        public static bool HasServerAndClientGattRole(CyProfileTreeItem profile)
        {
            // Only the IPSP and weight scale profiles return true. The test is by StringID, and
            // profile must not be null.
            return profile.StringID == CyProfileData.IPSP_PROFILE_ID || profile.StringID == CyProfileData.WSP_PROFILE_ID;
        }

        public static CyProfileRole CreateDefaultProfileRole()
        {
            // A new role is built on every call, so a caller can edit the one it gets without
            // affecting any other.
            CyProfileRole newRole = new CyProfileRole();
            // The role name Server is fixed text, not a resource string.
            newRole.name = "Server";
            // An empty array rather than null lets callers enumerate Service without a null check.
            newRole.Service = new CyProfileRoleServiceBase[0];
            return newRole;
        }        

        #endregion BLE objects

        #region Appearance

        public static Dictionary<int, string> GetAppearanceDict()
        {
            // Starts empty and is returned empty when the appearance characteristic is not loaded
            // or has no fields.
            Dictionary<int, string> enumList = new Dictionary<int, string>();

            if (CyProfileData.BleObjects.ContainsKey(CyProfileData.APPEARANCE_CHAR_ID))
            {
                CyCharacteristic appearCharct = (CyCharacteristic)CyProfileData.BleObjects[CyProfileData.APPEARANCE_CHAR_ID];

                if (appearCharct.Value.Length != 0)
                {
                    // Only the first field of the appearance characteristic is wrapped in
                    // CyFieldExt, and its EnumDictionary replaces the empty dictionary as the
                    // result.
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
            // Looks the code up in AdTypeIdDict; the several UUID, local name, solicitation and
            // service data codes each map to one shared value kind.
            if (AdTypeIdDict.ContainsKey(id))
            {
                return AdTypeIdDict[id];
            }

            // FLAGS doubles as the fallback, so an unknown code such as AD_SM_PACKET (0xF0) cannot
            // be told apart from a real Flags entry by this result alone.
            return CyEADType.FLAGS;
        }

        #region GATT ServiceHandleRanges

        /// <summary>
        /// Each serializer is built once per type and shared. LoadBleObject uses the profile,
        /// service, characteristic and descriptor serializers. As static readonly fields they are
        /// initialized before the BleObjects getter first runs.
        /// </summary>
        public static readonly XmlSerializer SerializerCyProfile = new XmlSerializer(typeof(CyProfile));
        public static readonly XmlSerializer SerializerCyProfileRole = new XmlSerializer(typeof(CyProfileRole));
        public static readonly XmlSerializer SerializerCyService = new XmlSerializer(typeof(CyService));
        public static readonly XmlSerializer SerializerCyCharacteristic = new XmlSerializer(typeof(CyCharacteristic));
        public static readonly XmlSerializer SerializerCyDescriptor = new XmlSerializer(typeof(CyDescriptor));
        public static readonly XmlSerializer SerializerCyProfileExt = new XmlSerializer(typeof(CyProfileExt));

        public const int PERPREFCONPARAMS_CHAR_INDEX = 2;        

        /// <summary>
        /// Serializers for the GAP, HCI and L2CAP configuration classes, also created once and
        /// shared.
        /// </summary>
        public static readonly XmlSerializer SerializerCyGapConfiguration = new XmlSerializer(typeof(CyGapConfiguration));
        public static readonly XmlSerializer SerializerCyHciConfiguration = new XmlSerializer(typeof(CyHciConfiguration));
        public static readonly XmlSerializer SerializerCyL2capConfiguration = new XmlSerializer(typeof(CyL2capConfiguration));

        /// <summary>
        /// Field positions 0 to 3 inside the peripheral preferred connection parameters
        /// characteristic, with PPCP_FIELD_COUNT giving the total of four.
        /// </summary>
        public const int MIN_CONNECTION_INTERVAL_FIELD_INDEX = 0;
        public const int MAX_CONNECTION_INTERVAL_FIELD_INDEX = 1;
        public const int SLAVE_LATENCY_FIELD_INDEX = 2;
        public const int CONNECTION_TIMEOUT_FIELD_INDEX = 3;
        public const int PPCP_FIELD_COUNT = 4;
        /// <summary>
        /// Fixed base of 633 that CalculateChecksumExcudeSize adds before the CCCD-dependent
        /// length.
        /// </summary>
        public const int STACK_FLASH_SIZE = 633; //Size of Stack which resides on flash

        #endregion // GATT ServiceHandleRanges

        #endregion Appearance

        #region Locals
        /// <summary>
        /// Lock object used while building BleObjects. It is declared last, but static field
        /// initializers run before the getter can take the lock, so it is never null there.
        /// </summary>
        private static object m_syncObj = new object();
        #endregion
    }
    #endregion CyProfileData
}
