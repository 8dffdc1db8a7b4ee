using System;
using System.Linq;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// Security configuration data structure.
    /// </summary>
    public class CySecurityConfiguration
    {
        #region Constants

        public const string AUTH_ERROR_NONE = "BELMERIX_GAP_AUTH_ERROR_NONE";
        public const Byte ENCRYPTION_SIZE_MIN = 7;
        public const Byte ENCRYPTION_SIZE_MAX = 16;
        public const Byte MAX_BONDED_DEVICES_MIN = 1;
        public const Byte MAX_BONDED_DEVICES_MAX = 64;
        public const Byte MAX_BONDED_DEVICES_DEFAULT = 8;
        public const Byte MAX_BONDED_DEVICES_2_30_AND_OLDER_DEFAULT = 4;

        public const Boolean AUTOPOPULATE_WHITELIST_DEFAULT = false;
        public const Boolean AUTOPOPULATE_WHITELIST_2_30_AND_OLDER_DEFAULT = true;
        public const Byte MAX_WHITELIST_SIZE_MIN = 8;
        public const Byte MAX_WHITELIST_SIZE_MAX = 64;
        public const Byte MAX_WHITELIST_SIZE_DEFAULT = 8;
        public const Byte MAX_WHITELIST_SIZE_2_30_AND_OLDER_DEFAULT = 8;
        public const Byte MAX_WHITELIST_SIZE_HARDWARE_MAX = 8;

        public const Boolean ENABLE_LL_PRIVACY_DEFAULT = true; // new in 3.10
        public const Boolean ENABLE_LL_PRIVACY_BLE128K_DEFAULT = false;
        public const Byte MAX_RESOLVABLE_DEVICES_MIN = 8;
        public const Byte MAX_RESOLVABLE_DEVICES_MAX = 8;
        public const Byte MAX_RESOLVABLE_DEVICES_DEFAULT = 8;

        /// <summary>
        /// Bit positions used in PairingProperties: bit 0 holds MITM and bit 1 holds keypress.
        /// </summary>
        public const int MITM_BIT = 0x00;
        public const int KEYPRESS_BIT = 0x01;

        #endregion

        #region API

        /// <summary>
        /// GAP Security mode specifier. Defines association and usage of security and pairing modes.
        /// </summary>
        public CyESecurityMode SecurityMode { get; set; }

        /// <summary>
        /// Parameter which specifies the security level for LE connection.
        /// Security level 4 is for LE Secure Connections.
        /// </summary>
        public CyESecurityLevel SecurityLevel { get; set; }

        /// <summary>
        /// Defines whether the pairing should be strict or not. Strict pairing when it is true
        /// overrides @BelmeRixGapAuthInfo.KeypressNotification and @BelmeRixGapAuthInfo.MitmProtection flags.
        /// </summary>
        public bool StrictPairing { get; set; }

        /// <summary>
        /// Keypress notifications to determine whether to send @BelmeRixEventHandler.BELMERIX_EVT_GAP_KEYINFO_EXCHNGE_CMPLT
        /// event, when an pair-keypress-request or pair-keypress-notification is received from the peer device.
        /// </summary>
        public bool KeypressNotifications { get; set; }

        /// <summary>
        /// IO capabilities of the Bluetooth Smart device.
        /// </summary>
        public CyEIOCapability IOCapability { get; set; }

        /// <summary>
        /// Pairing method used by Security Manager.
        /// </summary>
        public CyEPairingMethod PairingMethod { get; set; }

        /// <summary>
        /// Bonding mode of the device.
        /// </summary>
        public CyEBonding Bonding { get; set; }

        /// <summary>
        /// Maximum number of bonded devices.
        /// </summary>        
        public Byte MaxBondedDevices { get; set; }

        /// <summary>
        /// This is just the configurator term, it has no representation in API.
        /// Determines if the whitelist should be autopopulated with bonded devices.
        /// 
        /// If the setting is enabled, bonded devices are added to the whitelist after BELMERIX_GAP_AUTH_COMPLETE
        /// event is received. If there is no slot left for the device within the whitelist, it stays bonded -
        /// and thus connectable -, but is unable to set GATT notification and indication states in advertising state.            
        /// </summary>
        public bool AutoPopWhitelistBondedDev { get; set; }

        /// <summary>
        /// Maximum size of the whitelist.
        /// </summary>
        public Byte MaxWhitelistSize { get; set; }
                
        /// <summary>
        /// Defines whether the link layer (LL) privacy feature will be enabled or disabled (value 1UL - enable, value 0UL - disable).
        /// </summary>
        public bool EnableLinkLayerPrivacy { get; set; }

        /// <summary>
        /// Number of entries in the resolving list in the controller. Maximum value is 8UL.
        /// </summary>
        public Byte MaxResolvableDevices { get; set; }
        
        /// <summary>
        /// Minimal key length required for encryption of connection to peer device.
        /// </summary>
        public Byte EncryptionKeySize { get; set; }

        #endregion

        /// <summary>
        /// Indicates whether MITM protection has to be enabled or disabled.
        /// </summary>
        public bool MitmProtection { get { return IOCapability != CyEIOCapability.NO_INPUT_NO_OUTPUT; } }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CySecurityConfiguration()
        {
            // init general default values
            EncryptionKeySize = 16;
            // These general defaults are partly overwritten below: MaxBondedDevices ends at 4, and
            // AutoPopWhitelistBondedDev ends at true.
            MaxBondedDevices = MAX_BONDED_DEVICES_DEFAULT;
            MaxWhitelistSize = 8;
            MaxResolvableDevices = MAX_RESOLVABLE_DEVICES_DEFAULT;
      
            // init HW3-specific default values
            AutoPopWhitelistBondedDev = AUTOPOPULATE_WHITELIST_DEFAULT;

            // These assignments run last, so a new object carries the 2.30-and-older values, not
            // the *_DEFAULT constants.
            MaxBondedDevices = MAX_BONDED_DEVICES_2_30_AND_OLDER_DEFAULT;
            MaxWhitelistSize = MAX_WHITELIST_SIZE_2_30_AND_OLDER_DEFAULT;
            AutoPopWhitelistBondedDev = AUTOPOPULATE_WHITELIST_2_30_AND_OLDER_DEFAULT;
        }

        /// <summary>
        /// Initializes security config with fixed values - this is done in BLE Configurator versions prior
        /// to 2.45. In these versions, these values were defined in symbols during post-deserialization
        /// change and could differ from their min/max possible values, which caused component exceptions.
        /// Thus, these values are overridden with constants valid for all devices supporting BLE.
        /// </summary>
        public void InitConfig_2_30_Compatible()
        {
            // set default values for all HWs referred as 'SiMx'
            MaxBondedDevices = MAX_BONDED_DEVICES_2_30_AND_OLDER_DEFAULT;
            // Both constants equal 8, so only the bonded-device and whitelist auto-population
            // values really differ here.
            MaxWhitelistSize = MAX_WHITELIST_SIZE_2_30_AND_OLDER_DEFAULT;
       
            // set old values for HW3
            AutoPopWhitelistBondedDev = AUTOPOPULATE_WHITELIST_2_30_AND_OLDER_DEFAULT;
            // LL privacy is forced off on migration even though ENABLE_LL_PRIVACY_DEFAULT is true.
            EnableLinkLayerPrivacy = false;
        }

        /// <summary>
        /// Evaluates pairing property byte from specific bits.
        /// </summary>
        public Byte PairingProperties
        {
            get
            {
                // MITM goes in bit 0 and keypress in bit 1. For example, MITM with keypress gives
                // 0x03, and NO_INPUT_NO_OUTPUT without keypress gives 0x00.
                return (Byte)(CyUtils.ConvertBoolToByte(MitmProtection) |
                    (CyUtils.ConvertBoolToByte(KeypressNotifications) << 1));
            }
        }      

        /// <summary>
        /// API names of the security modes.
        /// </summary>
        public static readonly string[] ApiSecModeDef = new string[] { "BELMERIX_GAP_SEC_MODE_1", "BELMERIX_GAP_SEC_MODE_2" };

        /// <summary>
        /// API names of the security levels.
        /// </summary>
        public static readonly string[] ApiSecLevelDef = new string[] { "BELMERIX_GAP_SEC_LEVEL_1", "BELMERIX_GAP_SEC_LEVEL_2",
            "BELMERIX_GAP_SEC_LEVEL_3", "BELMERIX_GAP_SEC_LEVEL_4" };

        /// <summary>
        /// API names of the bonding modes.
        /// </summary>
        public static readonly string[] ApiBondingDef = new string[] { "BELMERIX_GAP_BONDING", "BELMERIX_GAP_BONDING_NONE" };
    }
}
