/*
 * Fills a name-to-text dictionary with the parameters of the component's API files from one BLE
 * configuration, all during construction. The constructor runs the role and service generators
 * only in profile mode, then the GAP and security generators, then a pass of zero defaults. Each
 * generator writes through Add into the same dictionary. Most values become hex byte text through
 * CyApiUtils; the TX power levels and the total service count are written in decimal.
 * GenerateDeviceAddress is public and static and turns an address string into a C byte-array
 * initializer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using BLE_v3_10.Profiles;

namespace BLE_v3_10.API_Generation
{
    /// <summary>
    /// Builds the code parameters (macro name to C text) the API files of the component are
    /// filled with from the BLE configuration: GAP and GATT roles, the services of the GATT
    /// database with their indexes and UUIDs, device address, radio and security settings.
    /// </summary>
    public class CyApiCodeGen
    {
        public const string GAP_ROLE_PARAM = "GAP_ROLE";
        public const string GATT_ROLE_PARAM = "GATT_ROLE";
        public const string DEFINES_PARAM = "Defines";
        public const string TOTAL_SERVICE_COUNT_PARAM = "TotalServiceCount";
        public const string SERVER_SERVICE_COUNT_PARAM = "ServerServiceCount";
        public const string CLIENT_SERVICE_COUNT_PARAM = "ClientServiceCount";
        public const string DEVICE_ADDRESS_PARAM = "DeviceAddress";
        public const string SILICON_DEVICE_ADDRESS_PARAM = "SiliconDeviceAddressEnabled";
        public const string TX_POWER_LEVEL_ADV_PARAM = "TxPowerLevelAdv";
        public const string TX_POWER_LEVEL_CONN_PARAM = "TxPowerLevelConn";
        public const string MAX_TX_PAYLOAD_SIZE_PARAM = "MaxTxPayloadSize";
        public const string MAX_RX_PAYLOAD_SIZE_PARAM = "MaxRxPayloadSize";
        public const string SECURITY_MODE_PARAM = "SecurityMode";
        public const string SECURITY_LEVEL_PARAM = "SecurityLevel";
        public const string SECURITY_IO_CAPABILITY_PARAM = "SecurityIOCapability";
        public const string SECURITY_PAIRING_METHOD_PARAM = "SecurityPairingMethod";
        public const string SECURITY_BONDING_PARAM = "SecurityBonding";
        public const string SECURITY_STRICT_PAIRING_PARAM = "StrictPairing";
        public const string SECURITY_KEYPRESS_PARAM = "KeypressNotifications";
        public const string SECURITY_MITM_PROTECTION_PARAM = "MitmProtection";
        public const string SECURITY_MAX_BONDED_DEVICES_PARAM = "MaxBondedDevices";
        public const string SECURITY_MAX_WHITELIST_SIZE_PARAM = "MaxWhitelistSize";
        public const string SECURITY_ENABLE_LL_PRIVACY_PARAM = "EnableLinkLayerPrivacy";
        public const string SECURITY_MAX_RESOLVABLE_DEVICES_PARAM = "MaxResolvableDevices";
        public const string SECURITY_ENCRYPTION_KEY_SIZE_PARAM = "EncryptionKeySize";

        private readonly BelmeRixConfiguration m_bleConfig;
        /// <summary>
        /// Filled only by the constructor. The property below returns this same instance, so a
        /// caller's changes reach it.
        /// </summary>
        private readonly Dictionary<string, string> m_codeParameterDictionary = new Dictionary<string, string>();

        public Dictionary<string, string> CodeParameterDictionary
        {
            get { return m_codeParameterDictionary; }
        }

        /// <summary>
        /// Without profile mode only the GAP and radio parameters are generated; the service
        /// parameters stay at zero.
        /// </summary>
        public CyApiCodeGen(BelmeRixConfiguration bleConfiguration)
        {
            m_bleConfig = bleConfiguration;
            // Roles and service defines exist only for a profile; otherwise
            // GenerateRestDefaultParameters supplies their zeros.
            if (m_bleConfig.IsProfileMode)
            {
                GenerateRoles();
                GenerateServiceDefines();
            }
            // These three run in every mode, and the defaults pass comes last.
            GenerateGapParams();
            GenerateSecurityParams();
            GenerateRestDefaultParameters();
        }

        private void Add(string name, string value)
        {
            // Every parameter passes through CyApiUtils, so duplicate names are handled there, not
            // here.
            CyApiUtils.AddToParameterDictionary(m_codeParameterDictionary, name, value);
        }

        private void GenerateRoles()
        {
            CyProfileExt profile = m_bleConfig.Profile;
            // The GAP role enum is cast to a byte and written as hex.
            Add(GAP_ROLE_PARAM, CyApiUtils.ConvertToHex((byte)profile.GapRole));

            // A GATT role is present when the profile holds at least one service in that role.
            byte gattRole = 0;
            // Flags combine with OR: a profile with both server and client services gets both role
            // bits, and one with neither keeps 0.
            if (profile.GetAllServices(CyEGattRole.SERVER).Count > 0)
                gattRole |= (byte)CyEGattRole.SERVER;
            if (profile.GetAllServices(CyEGattRole.CLIENT).Count > 0)
                gattRole |= (byte)CyEGattRole.CLIENT;
            Add(GATT_ROLE_PARAM, CyApiUtils.ConvertToHex(gattRole));
        }

        /// <summary>
        /// One index and one UUID define per server service, in profile order; two services with
        /// the same name get distinct identifiers.
        /// </summary>
        private void GenerateServiceDefines()
        {
            List<CyProfileTreeItem> servers = m_bleConfig.Profile.GetAllServices(CyEGattRole.SERVER);
            List<CyProfileTreeItem> clients = m_bleConfig.Profile.GetAllServices(CyEGattRole.CLIENT);
            StringBuilder sb = new StringBuilder();
            List<string> names = new List<string>();
            // i is the service's position among the server services, so the first server service
            // gets index 0 as a hex byte.
            for (int i = 0; i < servers.Count; i++)
            {
                // names holds every identifier already given, so a repeated service name is
                // checked against the earlier ones and given a distinct identifier.
                string name = CyApiUtils.GetDistinctIndentifierName(CyApiUtils.GetIndentifierName(servers[i]), names);
                names.Add(name);
                sb.AppendLine(CyApiUtils.GenDefine(name + "_SERVICE_INDEX", CyApiUtils.ConvertToHex((byte)i)));
                // A service without a UUID gets only its index define.
                if (!string.IsNullOrEmpty(servers[i].UUID))
                    sb.AppendLine(CyApiUtils.GenDefine(name + "_SERVICE_UUID", CyApiUtils.FormatUuidApi(servers[i].UUID)));
            }
            // AppendLine leaves a newline after the last define, and TrimEnd removes it. With no
            // server services this is an empty string.
            Add(DEFINES_PARAM, sb.ToString().TrimEnd('\r', '\n'));
            Add(SERVER_SERVICE_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)servers.Count));
            // Client services are only counted; they get no index or UUID defines.
            Add(CLIENT_SERVICE_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)clients.Count));
            // Decimal, not hex: for example, 3 server and 2 client services give "5".
            Add(TOTAL_SERVICE_COUNT_PARAM, (servers.Count + clients.Count).ToString());
        }

        private void GenerateGapParams()
        {
            CyGapConfiguration gap = m_bleConfig.GapConfiguration;
            Add(DEVICE_ADDRESS_PARAM, GenerateDeviceAddress(gap.DeviceAddress));
            Add(SILICON_DEVICE_ADDRESS_PARAM, CyApiUtils.ConvertBoolToHex(gap.SiliconGeneratedAddress));
            // InvariantCulture keeps this text the same whatever the machine's culture.
            Add(TX_POWER_LEVEL_ADV_PARAM, gap.TxPowerLevelAdvScan.ToString(CultureInfo.InvariantCulture));
            Add(TX_POWER_LEVEL_CONN_PARAM, gap.TxPowerLevelConnection.ToString(CultureInfo.InvariantCulture));
            Add(MAX_TX_PAYLOAD_SIZE_PARAM, CyApiUtils.ConvertToHex(gap.MaxTxPayloadSize));
            Add(MAX_RX_PAYLOAD_SIZE_PARAM, CyApiUtils.ConvertToHex(gap.MaxRxPayloadSize));
        }

        private void GenerateSecurityParams()
        {
            CySecurityConfiguration sec = m_bleConfig.GapConfiguration.SecurityConfig;
            Add(SECURITY_MODE_PARAM, CyApiUtils.ConvertToHex((byte)sec.SecurityMode));
            Add(SECURITY_LEVEL_PARAM, CyApiUtils.ConvertToHex((byte)sec.SecurityLevel));
            Add(SECURITY_IO_CAPABILITY_PARAM, CyApiUtils.ConvertToHex((byte)sec.IOCapability));
            Add(SECURITY_PAIRING_METHOD_PARAM, CyApiUtils.ConvertToHex((byte)sec.PairingMethod));
            Add(SECURITY_BONDING_PARAM, CyApiUtils.ConvertToHex((byte)sec.Bonding));
            Add(SECURITY_STRICT_PAIRING_PARAM, CyApiUtils.ConvertBoolToHex(sec.StrictPairing));
            Add(SECURITY_KEYPRESS_PARAM, CyApiUtils.ConvertBoolToHex(sec.KeypressNotifications));
            Add(SECURITY_MITM_PROTECTION_PARAM, CyApiUtils.ConvertBoolToHex(sec.MitmProtection));
            Add(SECURITY_MAX_BONDED_DEVICES_PARAM, CyApiUtils.ConvertToHex(sec.MaxBondedDevices));
            Add(SECURITY_MAX_WHITELIST_SIZE_PARAM, CyApiUtils.ConvertToHex(sec.MaxWhitelistSize));
            Add(SECURITY_ENABLE_LL_PRIVACY_PARAM, CyApiUtils.ConvertBoolToHex(sec.EnableLinkLayerPrivacy));
            Add(SECURITY_MAX_RESOLVABLE_DEVICES_PARAM, CyApiUtils.ConvertToHex(sec.MaxResolvableDevices));
            Add(SECURITY_ENCRYPTION_KEY_SIZE_PARAM, CyApiUtils.ConvertToHex(sec.EncryptionKeySize));
        }

        /// <summary>
        /// Parameters the API files always use get zero when the configuration gave none.
        /// </summary>
        private void GenerateRestDefaultParameters()
        {
            // The four role and count names get the hex zero "0x00u", the total gets the decimal
            // "0" and the defines get empty text, matching how each is formatted above.
            foreach (string name in new string[] { GAP_ROLE_PARAM, GATT_ROLE_PARAM, SERVER_SERVICE_COUNT_PARAM, CLIENT_SERVICE_COUNT_PARAM })
                Add(name, "0x00u");
            Add(TOTAL_SERVICE_COUNT_PARAM, "0");
            Add(DEFINES_PARAM, string.Empty);
        }

        /// <summary>
        /// The address is written most significant byte first ("00A050000001" or with ':'
        /// separators); the C array holds its six bytes least significant first.
        /// </summary>
        public static string GenerateDeviceAddress(string address)
        {
            // Colons, dashes and surrounding spaces are removed, and null counts as empty.
            string hex = (address ?? string.Empty).Replace(":", "").Replace("-", "").Trim();
            List<byte> bytes = new List<byte>();
            // Pairs are read from the end backwards, so the array comes out least significant byte
            // first. For example, "00A050000001" gives 01, 00, 00, 50, A0, 00. Only the last six
            // pairs of a longer string are read, and a pair that is not hex makes byte.Parse throw
            // FormatException.
            for (int i = hex.Length - 2; i >= 0 && bytes.Count < 6; i -= 2)
                bytes.Add(byte.Parse(hex.Substring(i, 2), NumberStyles.HexNumber));
            // A short or empty address is padded with zero bytes at the high end, so the array
            // always has six bytes; null gives six zeros.
            while (bytes.Count < 6)
                bytes.Add(0);
            return "{" + CyApiUtils.GenByteListStr(bytes) + "}";
        }
    }
}
