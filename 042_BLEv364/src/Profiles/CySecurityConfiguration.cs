/*
 * Holds the pairing and bonding settings used by the GAP configuration: security mode and level,
 * I/O capability, bonding, encryption key size, and bonded-device, whitelist and resolving list
 * sizes. The constants give the range and default for each size, plus the API macro names for
 * modes, levels and bonding. InitConfig_2_30_Compatible moves the bonding and whitelist settings
 * to the older defaults and turns link layer privacy off. PairingProperties packs the MITM and
 * keypress flags into one byte.
 */
using NorleNo.Extensions.Common;
using System;

namespace BLE_v3_64.Profiles
{
    [Serializable]
    public class CySecurityConfiguration
    {
        #region constants

        public const string AUTH_ERROR_NONE = "BELMERIX_GAP_AUTH_ERROR_NONE";
        /// <summary>
        /// The arrays list the API macro names in ascending order: mode 1 to 2, level 1 to 4, then
        /// bonding followed by no bonding.
        /// </summary>
        public static readonly string[] ApiSecModeDef = { "BELMERIX_GAP_SEC_MODE_1", "BELMERIX_GAP_SEC_MODE_2" };
        public static readonly string[] ApiSecLevelDef = { "BELMERIX_GAP_SEC_LEVEL_1", "BELMERIX_GAP_SEC_LEVEL_2", "BELMERIX_GAP_SEC_LEVEL_3", "BELMERIX_GAP_SEC_LEVEL_4" };
        public static readonly string[] ApiBondingDef = { "BELMERIX_GAP_BONDING", "BELMERIX_GAP_BONDING_NONE" };
        /// <summary>
        /// The encryption key size ranges from 7 to 16 bytes, and the constructor sets it to the
        /// maximum of 16.
        /// </summary>
        public const byte ENCRYPTION_SIZE_MIN = 7;
        public const byte ENCRYPTION_SIZE_MAX = 16;
        public const byte MAX_BONDED_DEVICES_MIN = 1;
        public const byte MAX_BONDED_DEVICES_MAX = 64;
        public const byte MAX_BONDED_DEVICES_DEFAULT = 8;
        public const byte MAX_BONDED_DEVICES_2_30_AND_OLDER_DEFAULT = 4;
        public const bool AUTOPOPULATE_WHITELIST_DEFAULT = false;
        public const bool AUTOPOPULATE_WHITELIST_2_30_AND_OLDER_DEFAULT = true;
        /// <summary>
        /// Whitelist sizes range from 8 to 64. The resolvable-device minimum and maximum are both
        /// 8, which fixes that size.
        /// </summary>
        public const byte MAX_WHITELIST_SIZE_MIN = 8;
        public const byte MAX_WHITELIST_SIZE_MAX = 64;
        public const byte MAX_WHITELIST_SIZE_DEFAULT = 8;
        public const byte MAX_WHITELIST_SIZE_2_30_AND_OLDER_DEFAULT = 8;
        public const byte MAX_WHITELIST_SIZE_HARDWARE_MAX = 8;

        public const bool ENABLE_LL_PRIVACY_DEFAULT = true;
        public const bool ENABLE_LL_PRIVACY_BLE128K_DEFAULT = false;
        public const byte MAX_RESOLVABLE_DEVICES_MIN = 8;
        public const byte MAX_RESOLVABLE_DEVICES_MAX = 8;
        public const byte MAX_RESOLVABLE_DEVICES_DEFAULT = 8;

        /// <summary>
        /// Bit positions within PairingProperties: MITM is in bit 0 and keypress notifications are
        /// in bit 1.
        /// </summary>
        public const int MITM_BIT = 0;
        public const int KEYPRESS_BIT = 1;
        #endregion

        #region public properties

        public CyESecurityMode SecurityMode { get; set; }

        public CyESecurityLevel SecurityLevel { get; set; }

        /// <summary>
        /// Enable/disable strict pairing 
        /// </summary>
        public bool StrictPairing { get; set; }

        /// <summary>
        /// Key Press notifications
        /// </summary>
        public bool KeypressNotifications { get; set; }

        /// <summary>
        /// I/O Capabilities
        /// </summary>
        public CyEIOCapability IOCapability { get; set; }

        /// <summary>
        /// Pairing method
        /// </summary>
        public CyEPairingMethod PairingMethod { get; set; }

        /// <summary>
        /// Bonding
        /// </summary>
        public CyEBonding Bonding { get; set; }

        public byte MaxBondedDevices { get; set; }

        public bool AutoPopWhitelistBondedDev { get; set; }

        public byte MaxWhitelistSize { get; set; }

        public bool EnableLinkLayerPrivacy { get; set; }

        public byte MaxResolvableDevices { get; set; }

        /// <summary>
        /// Encryption key size
        /// </summary>
        public byte EncryptionKeySize { get; set; }

        /// <summary>
        /// MITM protection
        /// </summary>        
        public bool MitmProtection
        {
            // MITM protection is derived rather than stored. It is true for every I/O capability
            // except NO_INPUT_NO_OUTPUT. Because it has no setter, XML serialization does not
            // write or restore it.
            get { return IOCapability != CyEIOCapability.NO_INPUT_NO_OUTPUT; }
        }

        #endregion

        #region Constructors

        public CySecurityConfiguration()
        {
            EncryptionKeySize = 16;
            MaxBondedDevices = MAX_BONDED_DEVICES_DEFAULT;
            MaxWhitelistSize = MAX_WHITELIST_SIZE_DEFAULT;
            MaxResolvableDevices = MAX_RESOLVABLE_DEVICES_DEFAULT;
            AutoPopWhitelistBondedDev = AUTOPOPULATE_WHITELIST_DEFAULT;

            MaxBondedDevices = MAX_BONDED_DEVICES_2_30_AND_OLDER_DEFAULT;
            MaxWhitelistSize = MAX_WHITELIST_SIZE_2_30_AND_OLDER_DEFAULT;
            AutoPopWhitelistBondedDev = AUTOPOPULATE_WHITELIST_2_30_AND_OLDER_DEFAULT;
        }
        #endregion

        /// <summary>
        /// Sets config parameters for backwards compatibility support for component 2.30 and older.
        /// </summary>
        public void InitConfig_2_30_Compatible()
        {
            // CyGapConfiguration.PostDeserialization calls this when non-empty saved XML lacks a
            // MaxBondedDevices element. Bonded devices drop to 4, the whitelist size is set to 8,
            // and whitelist auto-population is turned on.
            MaxBondedDevices = MAX_BONDED_DEVICES_2_30_AND_OLDER_DEFAULT;
            MaxWhitelistSize = MAX_WHITELIST_SIZE_2_30_AND_OLDER_DEFAULT;
            AutoPopWhitelistBondedDev = AUTOPOPULATE_WHITELIST_2_30_AND_OLDER_DEFAULT;
            /* Deactivate LL privacy. */
            EnableLinkLayerPrivacy = false;
        }

        public byte PairingProperties
        {
            // Shift binds tighter than OR, so the keypress value moves to bit 1 before it is
            // combined with the MITM value in bit 0. Each flag therefore keeps its own bit in the
            // result.
            get { return (byte)(CyUtils.ConvertBoolToByte(MitmProtection) | CyUtils.ConvertBoolToByte(KeypressNotifications) << 1); }
        }
    }
}
