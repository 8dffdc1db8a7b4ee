namespace BLE_v3_64
{
    namespace Profiles
    {
        /// <summary>
        /// Values are single-bit masks that can be ORed together, for example READ | NOTIFY =
        /// 0x0012, and are tested with a bitwise AND. Every new value must be a power of two that
        /// no other member uses.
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
        /// Profile_HCI is 2 and is not the OR of Profile and HCI, so these values cannot be
        /// combined as bit masks.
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
        /// PERIPHERAL and CENTRAL are separate bits, so PERIPHERAL_AND_CENTRAL is their OR (0x3).
        /// BROADCASTER (0x4) and OBSERVER (0x8) take higher bits so that none of them collides with
        /// the combined value.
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
        /// CLIENT_SERVER is the OR of both roles (0x3), so a test for either role with a bitwise
        /// AND also matches it.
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
        /// BOND is 0 here, the reverse of CyEYesNo where NO is 0, so a cast between the two enums
        /// would flip the meaning.
        /// </summary>
        public enum CyEBonding : int
        {
            BONDING,
            NO_BONDING
        };
        /// <summary>
        /// NO is 0 and YES is 1, so a cast to int gives the usual false and true numbers.
        /// </summary>
        public enum CyEYesNo : int
        {
            NO,
            YES
        };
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
        /// Levels climb in strength, so an ordered comparison such as level &gt;= AUTHENTICATED
        /// asks for at least that level.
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
        public enum CyEDiscoveryMode : int
        {
            /*! The device is not discoverable */
            NON_DISCOVERABLE,
            /*! The device is in limited discoverable mode */
            LIMITED,
            /*! The device is in general discoverable mode */
            GENERAL
        }
        public enum CyESharingMode : int
        {
            /*! No Sharing, Entity of each sets will be created at initialization */
            NoneSharing,
            /*! Export entities from this file */
            ExportSharing,
            /*! Import entities from the specified file */
            ImportSharing,
            NONE = NoneSharing
        }

        /// <summary>
        /// ENCRYPTION_REQUIRED is 1 shifted left by 3, which is 0x08, so it takes bit 3 of the
        /// permission value and can be ORed with masks on other bits.
        /// </summary>
        public enum CyEEncryptionPermission : int
        {
            /*!No encryption required. */
            NO_ENCRYPTION_REQUIRED = 0x00,
            /*!Encryption of the link required. */
            ENCRYPTION_REQUIRED = 0x01 << 0x03,
        };
            

        public enum CyEExtPropDescFields : int
        {
            PROPERTIES,
        };
        /// <summary>
        /// These are positions: RELIABLE_WRITE_BIT gives mask 0x1 and WRITEABLE_AUX_BIT gives mask
        /// 0x2.
        /// </summary>
        public enum CyEExtPropDescBits : int
        {
            RELIABLE_WRITE_BIT = 0,
            WRITEABLE_AUX_BIT = 1
        };
        public enum CyEPairingMethod : int
        {
            /*! Automatically pair without code */
            JUST_WORKS,
            /*! Device must enter the entity's pairing key */
            PAIRING_KEY_ENTRY,
            /*! Devices will use a secure out-of-band method to authenticate */
            OOB_PAIRING
        };
        public enum CyESecurityMode : int
        {
            SECURITY_MODE_1,
            SECURITY_MODE_2
        };
        public enum CyEFieldValueType : int
        {
            BASIC,
            BITFIELD,
            ENUM,
            ARRAY,
            DEFINED = BASIC
        };
        public enum CyEScanFilterPolicy : int
        {
            ACCEPT_ALL_ADV_PACKETS,
            ACCEPT_ONLY_WHITELIST
        };
        public enum CyEScanOperationMode : int
        {
            FAST_CONNECTION,
            REDUCED_POWER
        };
        public enum CyEScanningState
        {
            PASSIVE,
            ACTIVE
        }
        /// <summary>
        /// Positions run from 0 to 16, so these feature bits need at least 17 bits and do not fit
        /// in 16 bits.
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
    } // namespace Profiles
} // namespace BLE_v3_64
