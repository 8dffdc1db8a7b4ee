/*
 * Holds the GAP security choices as enum properties plus an encryption key size. It also exposes
 * fixed tables of API define names and the allowed key size range.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using BLE_v2_20.Controls.Gap;

namespace BLE_v2_20.Profiles
{
    /// <summary>
    /// Class that contains GAP security configuration parameters.
    /// </summary>
    public class CySecurityConfiguration
    {
        /// <summary>
        /// Every enum property starts at its type's default value; only the key size gets an
        /// explicit starting value.
        /// </summary>
        public CySecurityConfiguration() { }

        #region Properties

        public CyESecurityMode SecurityMode
        {
            get { return m_securityMode; }
            set { m_securityMode = value; }
        }

        public CyESecurityLevel SecurityLevel
        {
            get { return m_securityLevel; }
            set { m_securityLevel = value; }
        }

        public CyEIOCapability IOCapability
        {
            get { return m_ioCapability; }
            set { m_ioCapability = value; }
        }

        public CyEPairingMethod PairingMethod
        {
            get { return m_pairingMethod; }
            set { m_pairingMethod = value; }
        }

        public CyEBonding Bonding
        {
            get { return m_bonding; }
            set { m_bonding = value; }
        }

        /// <summary>
        /// The setter takes any byte; it does not check the 7 to 16 range in the constants.
        /// </summary>
        public byte EncryptionKeySize
        {
            get { return m_encryptionKeySize; }
            set { m_encryptionKeySize = value; }
        }

        #endregion

        #region Constants

        /// <summary>
        /// Three lookup tables of define names, with two, three and two entries.
        /// </summary>
        public static readonly string[] ApiSecModeDef = new[] { "BELMERIX_GAP_SEC_MODE_1", "BELMERIX_GAP_SEC_MODE_2" };
        public static readonly string[] ApiSecLevelDef = new[] { "BELMERIX_GAP_SEC_LEVEL_1", "BELMERIX_GAP_SEC_LEVEL_2", "BELMERIX_GAP_SEC_LEVEL_3" };
        public static readonly string[] ApiBondingDef = new[] { "BELMERIX_GAP_BONDING", "BELMERIX_GAP_BONDING_NONE" };

        /// <summary>
        /// A single define name, kept apart from the tables.
        /// </summary>
        public const string AUTH_ERROR_NONE = "BELMERIX_GAP_AUTH_ERROR_NONE";
        public const byte ENCRYPTION_SIZE_MIN = 7;
        public const byte ENCRYPTION_SIZE_MAX = 16;

        #endregion

        #region Variables

        private CyESecurityMode m_securityMode;
        private CyESecurityLevel m_securityLevel;
        private CyEIOCapability m_ioCapability;
        private CyEPairingMethod m_pairingMethod;
        private CyEBonding m_bonding;
        /// <summary>
        /// Starts at the maximum of 16 rather than the minimum of 7.
        /// </summary>
        private byte m_encryptionKeySize = ENCRYPTION_SIZE_MAX;

        #endregion

    }
}
