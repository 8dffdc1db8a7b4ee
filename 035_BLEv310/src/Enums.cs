/*
 * Defines the integer enumerations that the BLE_v3_10 profile code uses for characteristic
 * properties, the layouts of characteristic flags and values, and device and security options.
 * Each *CharBits enum gives bit positions (the mask is 1 << value), while
 * CyECharacteristicProperties and CyEEncryptionPermission hold ready masks. Each *CharFields enum
 * gives ordinal indices of value fields, with FIRST/LAST pairs reserving a run of consecutive
 * indices for a multi-part field. The remaining enums are option lists whose numeric values come
 * from declaration order unless set explicitly, so reordering members changes their values.
 */
namespace BLE_v3_10
{
    namespace Profiles
    {
        /// <summary>
        /// Each member is a single distinct bit, so properties combine with bitwise OR, e.g. READ |
        /// NOTIFY = 0x0002 | 0x0010 = 0x0012; the highest mask, 0x0200, keeps every combination
        /// within the low ten bits.
        /// </summary>
        public enum CyECharacteristicProperties : int
        {
            BROADCAST = 0x0001,
            READ = 0x0002,
            WRITE_WITHOUT_RESPONSE = 0x0004,
            WRITE = 0x0008,
            NOTIFY = 0x0010,
            INDICATE = 0x0020,
            AUTHENTICATED_SIGNED_WRITES = 0x0040,
            EXTENDED_PROPERTIES = 0x0080,
            RELIABLE_WRITE = 0x0100,
            WRITABLE_AUXILIARIES = 0x0200
        }
        /// <summary>
        /// Values are bit positions, not masks: INST_TORQUE_MAGNITUDE_BIT = 3 corresponds to mask 1
        /// &lt;&lt; 3 = 0x08 in a flags value.
        /// </summary>
        public enum CyECpvCharBits : int
        {
            CRANK_REVOLUTION_BIT = 0,
            FIRST_CRANK_MEASUREMENT_ANGLE_BIT = 1,
            INST_FORCE_MAGNITUDE_BIT = 2,
            INST_TORQUE_MAGNITUDE_BIT = 3,
            NST_MEASUREMENT_DIRECTION_BIT = 4
        }
        /// <summary>
        /// FLAGS is index 0 and the data fields follow in order from 1; inserting a member
        /// renumbers every later field.
        /// </summary>
        public enum CyECpvCharFields : int
        {
            FLAGS = 0,
            CRANK_REVOLUTION_CUMULATIVE = 1,
            CRANK_REVOLUTION_LAST_EVENT_TIME = 2,
            FIRST_CRANK_MEASUREMENT_ANGLE = 3,
            INST_FORCE_MAGNITUDE = 4,
            INST_TORQUE_MAGNITUDE = 5
        }
        public enum CyEHrmCharBits : int
        {
            VALUE_FORMAT_BIT = 0,
            SENSOR_CONTACT_STATUS_BIT = 1,
            ENERGY_EXPENDED_STATUS_BIT = 2,
            RR_INTERVAL_STATUS_BIT = 3
        }
        /// <summary>
        /// HEART_RATE_MEASUREMENT_8 and HEART_RATE_MEASUREMENT_16 are separate indices, so each
        /// width has its own field slot.
        /// </summary>
        public enum CyEHrmCharFields : int
        {
            FLAGS = 0,
            HEART_RATE_MEASUREMENT_8 = 1,
            HEART_RATE_MEASUREMENT_16 = 2,
            ENERGY_EXPENDED = 3,
            RR_INTERVAL = 4
        }
        public enum CyEHtmCharBits : int
        {
            TEMPERATURE_UNITS_BIT = 0,
            TIME_STAMP_BIT = 1,
            TEMPERATURE_TYPE_BIT = 2
        }
        /// <summary>
        /// TIME_STAMP_FIRST = 3 and TIME_STAMP_LAST = 8 are both explicit and reserve indices 3
        /// through 8, six positions, which puts TEMPERATURE_TYPE at 9; a field added before them
        /// would require moving both bounds and TEMPERATURE_TYPE.
        /// </summary>
        public enum CyEHtmCharFields : int
        {
            FLAGS = 0,
            TEMPERATURE_VALUE_C = 1,
            TEMPERATURE_VALUE_F = 2,
            TIME_STAMP_FIRST = 3,
            TIME_STAMP_LAST = 8,
            TEMPERATURE_TYPE = 9
        }
        public enum CyERscCharBits : int
        {
            STRIDE_LENGTH_BIT = 0,
            TOTAL_DISTANCE_BIT = 1,
            WALK_RUN_STATUS_BIT = 2
        }
        public enum CyERscCharFields : int
        {
            FLAGS = 0,
            SPEED = 1,
            CADENCE = 2,
            STRIDE_LENGTH = 3,
            TOTAL_DISTANCE = 4
        }
        /// <summary>
        /// Positions 0 through 7 fill exactly one 8-bit flags value; all eight set gives 0xFF.
        /// </summary>
        public enum CyEPqCharBits : int
        {
            NUMBER_BEACONS_SOLUTION_BIT = 0,
            NUMBER_BEACONS_VIEW_BIT = 1,
            TIME_TO_FIRST_FIX_BIT = 2,
            EHPE_BIT = 3,
            EVPE_BIT = 4,
            HDOP_BIT = 5,
            VDOP_BIT = 6,
            POSITION_STATUS_BIT = 7
        }
        public enum CyEPqCharFields : int
        {
            FLAGS = 0,
            NUMBER_BEACONS_SOLUTION = 1,
            NUMBER_BEACONS_VIEW = 2,
            TIME_TO_FIRST_FIX = 3,
            EHPE = 4,
            EVPE = 5,
            HDOP = 6,
            VDOP = 7
        }
        /// <summary>
        /// Positions run up to 10, so HEADING_SOURCE_BIT maps to mask 0x400 and these flags need
        /// more than eight bits.
        /// </summary>
        public enum CyELsCharBits : int
        {
            INST_SPEED_BIT = 0,
            TOTAL_DISTANCE_BIT = 1,
            LOCATION_BIT = 2,
            ELEVATION_BIT = 3,
            HEADING_BIT = 4,
            ROLLING_TIME_BIT = 5,
            UTC_TIME_BIT = 6,
            POSITION_STATUS_BIT = 7,
            SPEED_DISTANCE_FORMAT_BIT = 8,
            ELEVATION_SOURCE_BIT = 9,
            HEADING_SOURCE_BIT = 10
        }
        /// <summary>
        /// UTC_TIME_FIRST = 8 through UTC_TIME_LAST = 13 reserve six consecutive indices at the end
        /// of the list.
        /// </summary>
        public enum CyELsCharFields : int
        {
            FLAGS = 0,
            INST_SPEED = 1,
            TOTAL_DISTANCE = 2,
            LOCATION_LATITUDE = 3,
            LOCATION_LONGITUDE = 4,
            ELEVATION = 5,
            HEADING = 6,
            ROLLING_TIME = 7,
            UTC_TIME_FIRST = 8,
            UTC_TIME_LAST = 13
        }
        /// <summary>
        /// Only positions 0 and 1 are named, giving masks 0x01 and 0x02.
        /// </summary>
        public enum CyEWcPruAlertCharBits : int
        {
            MODE_TRANSITION = 0,
            OTHER = 1
        }
        /// <summary>
        /// PRU_ALERT is index 0 and DEVICE_ADDRESS is index 1; unlike most Fields enums there is no
        /// FLAGS member.
        /// </summary>
        public enum CyEWcPruAlertCharFields : int
        {
            PRU_ALERT = 0,
            DEVICE_ADDRESS = 1
        }
        public enum CyENvgCharBits : int
        {
            REMAINING_DISTANCE_BIT = 0,
            REMAINING_VERTICAL_DISTANCE_BIT = 1,
            ESTIMATED_TIME_ARRIVAL_BIT = 2,
            POSITION_STATUS = 3,
            HEADING_STATUS = 4,
            NAVIGATION_INDICATOR_TYPE = 5,
            WAYPOINT_REACHED = 6,
            DESTINATION_REACHED = 7
        }
        /// <summary>
        /// ESTIMATED_TIME_ARRIVAL_FIRST = 5 through ESTIMATED_TIME_ARRIVAL_LAST = 10 span six
        /// indices, and no field follows them.
        /// </summary>
        public enum CyENvgCharFields : int
        {
            FLAGS = 0,
            BEARING = 1,
            HEADING = 2,
            REMAINING_DISTANCE = 3,
            REMAINING_VERTICAL_DISTANCE = 4,
            ESTIMATED_TIME_ARRIVAL_FIRST = 5,
            ESTIMATED_TIME_ARRIVAL_LAST = 10
        }
        /// <summary>
        /// Values 0, 1 and 2 are explicit, so the combined mode is its own value, not a bitwise OR
        /// of the other two.
        /// </summary>
        public enum CyEOperationMode : int
        {
            /*! Only Profile Mode is supported */
            Profile = 0,
            /*! Only Device Host Communication Mode is supported */
            HCI = 1,
            /*! Both Modes are supported */
            Profile_HCI = 2
        }
        /// <summary>
        /// PERIPHERAL_AND_CENTRAL evaluates to 0x1 | 0x2 = 0x3; BROADCASTER (0x4) and OBSERVER
        /// (0x8) are separate bits with no combined member.
        /// </summary>
        public enum CyEGapRole : int
        {
            /*! Peripheral role is supported in the GAP Controller */
            PERIPHERAL = 0x1,
            /*! Central role is supported in the GAP Controller */
            CENTRAL = 0x2,
            /*! Peripheral and Central roles are supported in the GAP Controller */
            PERIPHERAL_AND_CENTRAL = PERIPHERAL | CENTRAL,
            /*! Broadcaster role is supported in the GAP Controller */
            BROADCASTER = 0x4,
            /*! Observer role is supported in the GAP Controller */
            OBSERVER = 0x8
        };
        /// <summary>
        /// CLIENT_SERVER evaluates to 0x2 | 0x1 = 0x3, so masking it with SERVER or CLIENT yields a
        /// nonzero result.
        /// </summary>
        public enum CyEGattRole : int
        {
            /*! Server role is supported */
            SERVER = 0x1,
            /*! Client role is supported */
            CLIENT = 0x2,
            /*! Both Server and Client roles are supported */
            CLIENT_SERVER = (CLIENT | SERVER)
        };
        /// <summary>
        /// Implicit values make BOND = 0 and NO_BOND = 1; swapping their order would invert every
        /// stored setting.
        /// </summary>
        public enum CyEBonding : int
        {
            BOND,
            NO_BOND
        };
        /// <summary>
        /// NO = 0 and YES = 1, so (CyEYesNo)1 is YES and the default value of the type is NO.
        /// </summary>
        public enum CyEYesNo : int
        {
            NO,
            YES
        };
        /// <summary>
        /// Values are implicit, 0 for DISPLAY through 4 for KEYBOARD_DISPLAY, in declaration order.
        /// </summary>
        public enum CyEIOCapability : int
        {
            /*! Device is capable of displaying a 6-digit passkey */
            DISPLAY,
            /*! Device only needs to indicate whether the 6-digit passkey is correct */
            DISPLAY_YES_NO,
            /*! Device is capable of entering a 6-digit passkey */
            KEYBOARD,
            /*! Device has no ability to display or enter a 6-digit code and therefore should use Just Works */
            NO_INPUT_NO_OUTPUT,
            /*! Device is capable of displaying and entering a 6-digit passkey. */
            KEYBOARD_DISPLAY
        }
        /// <summary>
        /// Levels increase from 0 to 3 with strictness, so comparing the numeric values orders the
        /// requirements.
        /// </summary>
        public enum CyESecurityLevel : int
        {
            /*! No security requirement at all */
            NO_SECURITY = 0,
            /*! Security requirement is at least Unauthenticated */
            UNAUTHENTICATED = 1,
            /*! Security requirement is at least Authenticated */
            AUTHENTICATED = 2,
            /*! Security requirement is at least Authenticated and Secure Connections Only*/
            SECURE_CONNECTIONS = 3
        }
        /// <summary>
        /// Nonzero values equal the UUID size in bytes: 16 bits is 2 bytes (0x02), 32 bits is 4
        /// (0x04), and 128 bits is 16 (0x10).
        /// </summary>
        public enum CyEUuidLength : int
        {
            /*! No UUID */
            None = 0,
            /*! 16-bit UUID */
            BIT_16 = 0x02,
            /*! 32-bit UUID */
            BIT_32 = 0x04,
            /*! 128-bit UUID */
            BIT_128 = 0x10
        }
        /// <summary>
        /// Implicit values: NON_DISCOVERABLE = 0, LIMITED = 1, GENERAL = 2.
        /// </summary>
        public enum CyEDiscoveryMode : int
        {
            /*! The device is not discoverable */
            NON_DISCOVERABLE,
            /*! The device is in limited discoverable mode */
            LIMITED,
            /*! The device is in general discoverable mode */
            GENERAL
        }
        /// <summary>
        /// Implicit values 0 to 2, with NoneSharing as the default of the type.
        /// </summary>
        public enum CyESharingMode : int
        {
            /*! No Sharing, Entity of each sets will be created at initialization */
            NoneSharing,
            /*! Export entities from this file */
            ExportSharing,
            /*! Import entities from the specified file */
            ImportSharing
        }

        /// <summary>
        /// ENCRYPTION_REQUIRED is 0x01 &lt;&lt; 0x03 = 0x08, a single bit at position 3, so it can
        /// be ORed into a permission value; NO_ENCRYPTION_REQUIRED adds no bits.
        /// </summary>
        public enum CyEEncryptionPermission : int
        {
            /*!No encryption required. */
            NO_ENCRYPTION_REQUIRED = 0x00,
            /*!Encryption of the link required. */
            ENCRYPTION_REQUIRED = 0x01 << 0x03,
        };
            
        /// <summary>
        /// FLAGS = 0, SEQUENCE_NUMBER = 1 and BASE_TIME_FIRST = 2, and BASE_TIME_LAST is pinned to
        /// 7 so the base time spans six indices; the members after it continue implicitly,
        /// TIME_OFFSET = 8 up to SENSOR_STATUS = 13.
        /// </summary>
        public enum CyEGlmCharFields : int
        {
            FLAGS,
            SEQUENCE_NUMBER,
            BASE_TIME_FIRST,
            BASE_TIME_LAST = 7,
            TIME_OFFSET,
            CONCENTRATION_KG,
            CONCENTRATION_MOL,
            TYPE,
            SAMPLE_LOCATION,
            SENSOR_STATUS
        };
        /// <summary>
        /// Bit positions 0 to 4; CONTEXT_INFO_BIT corresponds to mask 0x10.
        /// </summary>
        public enum CyEGlmCharBits : int
        {
            TIME_OFFSET_BIT = 0,
            CONCENTRATION_TYPE_SAMPLE_BIT = 1,
            CONCENTRATION_UNITS_BIT = 2,
            SENSOR_STATUS_BIT = 3,
            CONTEXT_INFO_BIT = 4
        };
        /// <summary>
        /// All values are implicit, from FLAGS = 0 to HBA1C = 13, so the order of members defines
        /// the indices.
        /// </summary>
        public enum CyEGlcCharFields : int
        {
            FLAGS,
            SEQUENCE_NUMBER,
            EXTENDED_FLAGS,
            CARBOHYDRATE_ID,
            CARBOHYDRATE,
            MEAL,
            TESTER,
            HEALTH,
            EXERCISE_DURATION,
            EXERCISE_INTENSITY,
            MEDICATION_ID,
            MEDICATION_KG,
            MEDICATION_LITER,
            HBA1C
        };
        /// <summary>
        /// Positions 0 to 7 fill one flags byte; EXTENDED_FLAGS_BIT corresponds to mask 0x80.
        /// </summary>
        public enum CyEGlcCharBits : int
        {
            CARBOHYDRATE_BIT = 0,
            MEAL_BIT = 1,
            HEALTH_BIT = 2,
            EXERCISE_BIT = 3,
            MEDICATION_BIT = 4,
            MEDICATION_UNITS_BIT = 5,
            HBA1C_BIT = 6,
            EXTENDED_FLAGS_BIT = 7
        };
        /// <summary>
        /// Implicit indices run from FLAGS = 0 to ACCUMULATED_ENERGY = 16, with each extreme value
        /// split into separate MAX and MIN indices.
        /// </summary>
        public enum CyECpmCharFields : int
        {
            FLAGS,
            INSTANTANEOUS_POWER,
            PEDAL_POWER_BALANCE,
            ACCUMULATED_TORQUE,
            WHEEL_REVOLUTION_CUMULATIVE,
            WHEEL_REVOLUTION_LAST_EVENT_TIME,
            CRANK_REVOLUTION_CUMULATIVE,
            CRANK_REVOLUTION_LAST_EVENT_TIME,
            EXTREME_FORCE_MAGN_MAX,
            EXTREME_FORCE_MAGN_MIN,
            EXTREME_TORQUE_MAGN_MAX,
            EXTREME_TORQUE_MAGN_MIN,
            EXTREME_ANGLES_MAX,
            EXTREME_ANGLES_MIN,
            TOP_DEAD_SPOT_ANGLE,
            BOTTOM_DEAD_SPOT_ANGLE,
            ACCUMULATED_ENERGY
        };
        /// <summary>
        /// Positions reach 12, so OFFSET_COMPENSATION_INDICATOR corresponds to mask 0x1000 and
        /// these flags need more than one byte.
        /// </summary>
        public enum CyECpmCharBits : int
        {
            PEDAL_POWER_BALANCE_BIT = 0,
            PEDAL_POWER_BALANCE_REF_BIT = 1,
            ACCUMULATED_TORQUE_BIT = 2,
            ACCUMULATED_TORQUE_SOURCE_BIT = 3,
            WHEEL_REVOLUTION_BIT = 4,
            CRANK_REVOLUTION_BIT = 5,
            EXTREME_FORCE_MAGN_BIT = 6,
            EXTREME_TORQUE_MAGN_BIT = 7,
            EXTREME_ANGLES_BIT = 8,
            TOP_DEAD_SPOT_ANGLE_BIT = 9,
            BOTTOM_DEAD_SPOT_ANGLE_BIT = 10,
            ACCUMULATED_ENERGY_BIT = 11,
            OFFSET_COMPENSATION_INDICATOR = 12
        };
        /// <summary>
        /// Implicit indices 0 to 4, with FLAGS first.
        /// </summary>
        public enum CyECscmCharFields : int
        {
            FLAGS,
            WHEEL_REVOLUTION_CUMULATIVE,
            WHEEL_REVOLUTION_LAST_EVENT_TIME,
            CRANK_REVOLUTION_CUMULATIVE,
            CRANK_REVOLUTION_LAST_EVENT_TIME
        };
        /// <summary>
        /// Only two positions, giving masks 0x01 and 0x02.
        /// </summary>
        public enum CyECscmCharBits : int
        {
            WHEEL_REVOLUTION_BIT = 0,
            CRANK_REVOLUTION_BIT = 1,
        };

        /// <summary>
        /// A single field, PROPERTIES, at index 0.
        /// </summary>
        public enum CyEExtPropDescFields : int
        {
            PROPERTIES,
        };
        /// <summary>
        /// Positions 0 and 1 within the descriptor's own value, unlike the masks 0x0100 and 0x0200
        /// that CyECharacteristicProperties uses for the same two properties.
        /// </summary>
        public enum CyEExtPropDescBits : int
        {
            RELIABLE_WRITE_BIT = 0,
            WRITEABLE_AUX_BIT = 1
        };
        /// <summary>
        /// Codes run consecutively from 0x0001 to 0x0024 with no gaps; no member has value 0, so
        /// default(CyEErrorCodes) matches no named code.
        /// </summary>
        public enum CyEErrorCodes : int
        {
            FIELD_VALUE_FORMAT_WRONG = 0x0001,
            FIELD_VALUE_OUT_OF_RANGE = 0x0002,
            CHARACTERISTIC_VALUE_WRONG = 0x0003,
            DESCRIPTOR_VALUE_WRONG = 0x0004,
            CIRCULAR_SERVICE_INCLUDE = 0x0005,
            MULT_SERVICE_INSTANCE = 0x0006,
            SECONDARY_SERVICE_NO_INCLUDE = 0x0007,
            WRONG_UUID = 0x0008,
            NO_SCCD_DESCRIPTOR = 0x0009,
            NO_CCCD_DESCRIPTOR = 0x000A,
            NO_EXTPROP_DESCRIPTOR = 0x000B,
            INTERVAL_MIN_MAX_COMPARE = 0x000C,
            FAST_INTERVAL_MINIMUM = 0x000D,
            CONN_SUPERVISON_TIMEOUT = 0x000E,
            MAX_LIMITED_ADV_TIMEOUT = 0x000F,
            LIMITED_ADV_TIMEOUT_PRESENCE = 0x0010,
            ADV_PACKET_TOO_LONG = 0x0011,
            SCN_PACKET_TOO_LONG = 0x0012,
            EMPTY_AD_TYPE_ENTRY = 0x0013,
            AD_TYPE_INCLUDED_TWICE = 0x0014,
            SECURITY_LEVEL_NA = 0x0015,
            SECURITY_LEVEL_42 = 0x0016,
            WHITELIST_GREATER_BONDEDDEV = 0x0017,
            LINK_LAYER_PRIVACY_42 = 0x0018,
            STRICT_PAIRING = 0x0019,
            KEYPRESS_NOTIFICATIONS = 0x001A,
            TX_POWER_LEVEL_3_DBM = 0x001B,
            MAX_PAYLOAD_SIZE_42 = 0x001C,
            ES_CONFIG_DESC_ABSENT = 0x001D,
            ES_CONFIG_DESC_PRESENT = 0x001E,
            ES_TRIGGER_CONFIG_DESC_PERMISSION_DIFF = 0x001F,
            ES_WRITEAUX_NOT_SET = 0x0020,
            L2CAP_MPS_SIZE_GREATER_MTU = 0x0021,
            L2CAP_MTU_SIZE_MAX_EXCEED = 0x0022,
            L2CAP_MPS_SIZE_MAX_EXCEED = 0x0023,
            L2CAP_NUMCHANNELS_OUT_OF_RANGE = 0x0024
        };
        /// <summary>
        /// Implicit values: JUST_WORKS = 0, PAIRING_KEY_ENTRY = 1, OOB_PAIRING = 2.
        /// </summary>
        public enum CyEPairingMethod : int
        {
            /*! Automatically pair without code */
            JUST_WORKS,
            /*! Device must enter the entity's pairing key */
            PAIRING_KEY_ENTRY,
            /*! Devices will use a secure out-of-band method to authenticate */
            OOB_PAIRING
        };
        /// <summary>
        /// SECURITY_MODE_1 = 0 and SECURITY_MODE_2 = 1, so the numeric value is one less than the
        /// mode number in the name.
        /// </summary>
        public enum CyESecurityMode : int
        {
            SECURITY_MODE_1,
            SECURITY_MODE_2
        };
        /// <summary>
        /// MINIMUM is index 0 and MAXIMUM is index 1.
        /// </summary>
        public enum CyEValidRangeDescFields : int
        {
            MINIMUM,
            MAXIMUM
        };
        /// <summary>
        /// Implicit values 0 to 3, with BASIC as the default of the type.
        /// </summary>
        public enum CyEFieldValueType : int
        {
            BASIC,
            BITFIELD,
            ENUM,
            ARRAY
        };
        /// <summary>
        /// TIME_STAMP_FIRST is implicitly 7 and TIME_STAMP_LAST is pinned to 12, which reserves six
        /// indices; PULSE_RATE, USER_ID and MEASUREMENT_STATUS then take 13, 14 and 15.
        /// </summary>
        public enum CyEBlmCharFields : int
        {
            FLAGS,
            VALUE_SYSTOLIC_MMHG,
            VALUE_DIASTOLIC_MMHG,
            VALUE_MEAN_ARTERIAL_PRESSURE_MMHG,
            VALUE_SYSTOLIC_KPA,
            VALUE_DIASTOLIC_KPA,
            VALUE_MEAN_ARTERIAL_PRESSURE_KPA,
            TIME_STAMP_FIRST,
            TIME_STAMP_LAST = 12,
            PULSE_RATE,
            USER_ID,
            MEASUREMENT_STATUS
        };
        /// <summary>
        /// ACCEPT_ALL_ADV_PACKETS = 0 is the default of the type.
        /// </summary>
        public enum CyEScanFilterPolicy : int
        {
            ACCEPT_ALL_ADV_PACKETS,
            ACCEPT_ONLY_WHITELIST
        };
        /// <summary>
        /// FAST_CONNECTION = 0 and REDUCED_POWER = 1.
        /// </summary>
        public enum CyEScanOperationMode : int
        {
            FAST_CONNECTION,
            REDUCED_POWER
        };
        /// <summary>
        /// No underlying type is given, so C# uses int: PASSIVE = 0 and ACTIVE = 1.
        /// </summary>
        public enum CyEScanningState
        {
            PASSIVE,
            ACTIVE
        }
        /// <summary>
        /// The underlying type is int by default, and the seven characteristics are numbered 0 to 6
        /// in declaration order.
        /// </summary>
        public enum CyECgmsChars
        {
            CGM_MEASUREMENT,
            CGM_FEATURE,
            CGM_STATUS,
            CGM_SESSION_START_TIME,
            CGM_SESSION_RUN_TIME,
            RECORD_ACCESS_CONTROL_POINT,
            CGM_SPECIFIC_OPS_CONTROL_POINT
        };
        /// <summary>
        /// Positions reach 16, so CGM_QUALITY_BIT corresponds to mask 0x10000 and the feature bits
        /// do not fit in 16 bits.
        /// </summary>
        public enum CyECgmsFeatureBits
        {
            CALIBRATION_BIT = 0,
            PATIENT_HIGH_LOW_BIT = 1,
            HYPO_ALERTS_BIT = 2,
            HYPER_ALERTS_BIT = 3,
            RATE_ALERTS_BIT = 4,
            DEVICE_SPECIFIC_ALERT_BIT = 5,
            SENSOR_MALFUNCTION_BIT = 6,
            SENSOR_TEMP_HIGH_LOW_BIT = 7,
            SENSOR_RESULT_HIGH_LOW = 8,
            LOW_BATTERY_BIT = 9,
            SENSOR_TYPE_ERROR_BIT = 10,
            GENERAL_DEVICE_FAULT_BIT = 11,
            E2E_CRC_BIT = 12,
            MULTIPLE_BOND_BIT = 13,
            MULTIPLE_SESSIONS_BIT = 14,
            CGM_TREND_INFO_BIT = 15,
            CGM_QUALITY_BIT = 16
        };
        /// <summary>
        /// Implicit indices 0 to 3, with the feature bits field first and E2E_CRC last.
        /// </summary>
        public enum CyECgmsFeatureCharFields
        {
            CGM_FEATURE,
            CGM_TYPE,
            CGM_SAMPLE_LOCATION,
            E2E_CRC
        };
        /// <summary>
        /// Positions 0 to 4; the three SENSOR_STATUS_ANUNCIATION bits correspond to masks 0x04,
        /// 0x08 and 0x10.
        /// </summary>
        public enum CyECgmsMeasurementBits
        {
            CGM_TREND_INFO_BIT = 0,
            CGM_QUALITY_BIT = 1,
            SENSOR_STATUS_ANUNCIATION_WARNING_BIT = 2,
            SENSOR_STATUS_ANUNCIATION_CALTEMP_BIT = 3,
            SENSOR_STATUS_ANUNCIATION_STATUS_BIT = 4
        };
        /// <summary>
        /// Unlike the other Fields enums, SIZE takes index 0 and FLAGS moves to 1, so each later
        /// field index is one higher than its position after the flags.
        /// </summary>
        public enum CyECgmsMeasurementCharFields
        {
            SIZE,
            FLAGS,
            CGM_GLUCOSE_CONCENTRATION,
            TIME_OFFSET,
            SENSOR_STATUS_ANUNCIATION_WARNING,
            SENSOR_STATUS_ANUNCIATION_CALTEMP,
            SENSOR_STATUS_ANUNCIATION_STATUS,
            CGM_TREND_INFO,
            CGM_QUALITY,
            E2E_CRC
        };
    } // namespace Profiles
} // namespace BLE_v3_10
