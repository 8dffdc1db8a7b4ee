/*
 * Turns a BelmeRixConfiguration into a name-to-text dictionary of code parameters, all of it in
 * the constructor. In profile mode the connectable case first assigns GATT handles, then records
 * the GATT roles and walks the server roles to build the attribute database, its handle defines
 * and a flat byte array of attribute values. Every profile mode then records the GAP role, and
 * every mode records the GAP, security, advertising and packet settings before the zero defaults.
 * All writes go through Add, so CyApiUtils.AddToParameterDictionary decides how a repeated name is
 * handled.
 */
using BLE_v3_64.Profiles;
using System;
using System.Collections.Generic;
using System.Text;

namespace BLE_v3_64.API_Generation
{
    /// <summary>
    /// Builds the code parameters (macros) the component's API files are generated with: GAP and
    /// GATT roles, the GATT database with its handles and attribute values, the GAP, security,
    /// advertising and connection settings. Parameters a configuration does not produce get
    /// defaults, so every macro the API files name has a value.
    /// </summary>
    public class CyApiCodeGen
    {
        /// <summary>
        /// Each string is the key its value is stored under in CodeParameterDictionary; changing
        /// one changes the key, not the value.
        /// </summary>
        public const string GAP_ROLE_PARAM = "GAP_ROLE";
        public const string GATT_ROLE_PARAM = "GATT_ROLE";
        public const string GATT_CLIENT_INST_COUNT_PARAM = "GattClientInstCount";
        public const string DEFINES_PARAM = "Defines";
        public const string GATT_DB_PARAM = "gattDB";
        public const string GATT_DB_SIZE_PARAM = "GattDBSize";
        public const string ATT_VALUES_PARAM = "AttValues";
        public const string MAX_CHAR_LENGTH_PARAM = "GattDBMaxValueLen";
        public const string TOTAL_SERVICE_COUNT_PARAM = "TotalServiceCount";
        public const string DEVICE_ADDRESS_PARAM = "DeviceAddress";
        public const string SILICON_DEVICE_ADDRESS_PARAM = "SiliconDeviceAddressEnabled";
        public const string MTU_SIZE_PARAM = "MTUSize";
        public const string TX_POWER_LEVEL_ADV_PARAM = "TxPowerLevelAdv";
        public const string TX_POWER_LEVEL_CONN_PARAM = "TxPowerLevelConn";
        public const string MAX_TX_PAYLOAD_SIZE_PARAM = "MaxTxPayloadSize";
        public const string MAX_RX_PAYLOAD_SIZE_PARAM = "MaxRxPayloadSize";
        public const string SECURITY_MODE_PARAM = "SecurityMode";
        public const string SECURITY_LEVEL_PARAM = "SecurityLevel";
        public const string SECURITY_IO_CAPABILITY_PARAM = "SecurityIOCapability";
        public const string SECURITY_BONDING_PARAM = "SecurityBonding";
        public const string SECURITY_ENC_KEY_SIZE_PARAM = "SecurityEncryptionKeySize";
        public const string SECURITY_PAIRING_PROPERTIES_PARAM = "SecurityPairingProperties";
        public const string SECURITY_MAX_BONDED_DEVICES_PARAM = "SecurityMaxBondedDevices";
        public const string SECURITY_MAX_WHITELIST_SIZE_PARAM = "SecurityMaxWhitelistSize";
        public const string ADV_TYPE_PARAM = "AdvType";
        public const string ADV_DATA_PARAM = "AdvertisingData";
        public const string ADV_DATA_LENGTH_PARAM = "AdvertisingDataLength";
        public const string SCAN_RSP_DATA_PARAM = "ScanResponseData";
        public const string SCAN_RSP_DATA_LENGTH_PARAM = "ScanResponseDataLength";
        public const string FAST_ADV_INTERVAL_MIN_PARAM = "FastAdvIntervalMin";
        public const string FAST_ADV_INTERVAL_MAX_PARAM = "FastAdvIntervalMax";
        public const string FAST_ADV_TIMEOUT_PARAM = "FastAdvTimeout";
        public const string CONNECTION_INTERVAL_MIN_PARAM = "ConnectionIntervalMin";
        public const string CONNECTION_INTERVAL_MAX_PARAM = "ConnectionIntervalMax";
        public const string CONNECTION_SLAVE_LATENCY_PARAM = "ConnectionSlaveLatency";
        public const string CONNECTION_TIMEOUT_PARAM = "ConnectionTimeout";

        /// <summary>Parameters every configuration defines; those not generated are zero.</summary>
        public static readonly string[] MANDATORY_ZERO_PARAMS =
        {
            GAP_ROLE_PARAM, GATT_ROLE_PARAM, GATT_CLIENT_INST_COUNT_PARAM, GATT_DB_SIZE_PARAM,
            MAX_CHAR_LENGTH_PARAM, TOTAL_SERVICE_COUNT_PARAM, ADV_DATA_LENGTH_PARAM, SCAN_RSP_DATA_LENGTH_PARAM,
        };

        /// <summary>
        /// Attribute types written into the type column of database entries: 0x2800 is the fallback
        /// service declaration and 0x2803 marks every characteristic declaration entry.
        /// </summary>
        public const ushort UUID_PRIMARY_SERVICE = 0x2800;
        public const ushort UUID_SECONDARY_SERVICE = 0x2801;
        public const ushort UUID_CHARACTERISTIC = 0x2803;

        /// <summary>
        /// Type and array names written into the C array headers built by GenerateGattDB.
        /// </summary>
        private const string GATT_DB_ARRAY_NAME = "belmerix_gattDB";
        private const string GATT_DB_TYPE = "BELMERIX_GATTS_DB_T";
        private const string ATT_VALUES_ARRAY_NAME = "belmerix_attValues";

        private readonly BelmeRixConfiguration m_bleConfig;
        /// <summary>
        /// Filled only by the constructor; the property below hands out this same instance, not a
        /// copy.
        /// </summary>
        private readonly Dictionary<string, string> m_codeParameterDictionary = new Dictionary<string, string>();

        public Dictionary<string, string> CodeParameterDictionary
        {
            get { return m_codeParameterDictionary; }
        }

        /// <summary>
        /// Only the profile mode has a profile to generate; in the other modes only the GAP
        /// settings and the defaults are filled in.
        /// </summary>
        public CyApiCodeGen(BelmeRixConfiguration bleConfiguration)
        {
            m_bleConfig = bleConfiguration;
            // Outside profile mode no GAP role is generated, so GAP_ROLE ends up as the "0x00u"
            // default. A non-connectable profile likewise gets zeros for the GATT counts and
            // sizes, and has no Defines, gattDB or AttValues entry at all, since those names are
            // not in MANDATORY_ZERO_PARAMS.
            if (m_bleConfig.IsProfileMode)
            {
                if (m_bleConfig.IsProfileConnectableMode)
                {
                    // Handles first: the defines and the database read them.
                    CyApiUtils.GenerateHandles(m_bleConfig.Profile);
                    GenerateGattRole();
                    GenerateGattDB();
                }
                // Runs for connectable and non-connectable profiles alike, because both have a
                // Profile with a GapRole.
                GenerateGapRole();
            }
            // Runs in every mode; it returns early when there is no GapConfiguration.
            GenerateGapParams();
            GenerateDefaults();
        }

        private void Add(string name, string value)
        {
            CyApiUtils.AddToParameterDictionary(m_codeParameterDictionary, name, value);
        }

        private void GenerateGapRole()
        {
            Add(GAP_ROLE_PARAM, CyApiUtils.ConvertToHex((byte)m_bleConfig.Profile.GapRole));
        }

        /// <summary>A GATT role counts when one of the profile's roles of that type holds a service.</summary>
        private void GenerateGattRole()
        {
            // gattRoles ORs together the RoleType values of the non-empty roles, so a profile with
            // a server and a client, each holding services, gets both bits. The client count is
            // byte arithmetic, so a total above 255 wraps modulo 256.
            byte gattRoles = 0;
            byte clientInstances = 0;
            foreach (CyProfileTreeItem node in m_bleConfig.Profile.Nodes)
            {
                // Every top-level node is cast to CyProfileRoleExt; a node of any other type
                // throws InvalidCastException.
                CyProfileRoleExt role = (CyProfileRoleExt)node;
                // A role with no services adds neither its role bit nor any client instances.
                if (role.Nodes.Count > 0)
                {
                    gattRoles |= (byte)role.RoleType;
                    if (role.RoleType == CyEGattRole.CLIENT)
                    {
                        clientInstances += (byte)role.Nodes.Count;
                    }
                }
            }
            Add(GATT_ROLE_PARAM, CyApiUtils.ConvertToHex(gattRoles));
            Add(GATT_CLIENT_INST_COUNT_PARAM, CyApiUtils.ConvertToHex(clientInstances));
        }

        /// <summary>
        /// One database entry per attribute of the server roles, in handle order: a service
        /// declaration, then per characteristic its declaration, its value and its descriptors.
        /// Each value lands in the attribute value array; the defines name every handle.
        /// </summary>
        private void GenerateGattDB()
        {
            // entries holds one formatted line per attribute in walk order. names collects the
            // service identifiers already used. valueOffset is the running byte position in the
            // value array, and maxValueLength is the longest single value seen.
            List<string> entries = new List<string>();
            StringBuilder defines = new StringBuilder();
            StringBuilder values = new StringBuilder();
            List<string> names = new List<string>();
            int serviceCount = 0;
            int maxValueLength = 0;
            int valueOffset = 0;

            foreach (CyProfileTreeItem roleNode in m_bleConfig.Profile.Nodes)
            {
                // Client roles describe remote services, so only the other roles produce database
                // entries.
                if (((CyProfileRoleExt)roleNode).RoleType == CyEGattRole.CLIENT)
                    continue;

                foreach (CyProfileTreeItem serviceNode in roleNode.Nodes)
                {
                    CyServiceExt service = (CyServiceExt)serviceNode;
                    serviceCount++;
                    // Only service names are made distinct against earlier ones; characteristic
                    // and descriptor names are prefixed with their service's name instead.
                    string serviceName = CyApiUtils.GetDistinctIndentifierName(CyApiUtils.GetIndentifierName(service), names);
                    names.Add(serviceName);
                    ushort serviceHandle = service.GattInfo.Handle;
                    // The service entry's end handle covers its whole subtree: characteristics,
                    // values and descriptors.
                    ushort serviceEnd = GetLastHandle(service);
                    string comment = string.Empty;
                    ushort declaration = CyProfileData.GetServiceDeclarationUUID(service.Declaration, ref comment);
                    // A declaration that GetServiceDeclarationUUID maps to 0 is written as a
                    // primary service.
                    if (declaration == 0)
                        declaration = UUID_PRIMARY_SERVICE;
                    defines.AppendLine(CyApiUtils.GenDefine(serviceName + "_SERVICE_HANDLE", CyApiUtils.ConvertToHex(serviceHandle)));
                    // Entry columns are handle, attribute type, end handle and the 16-bit UUID
                    // with a "0x" prefix and "u" suffix.
                    entries.Add(GenEntry(serviceHandle, declaration, serviceEnd, service.GetUUID(CyEUuidLength.BIT_16), service.Name));

                    foreach (CyProfileTreeItem charNode in service.Nodes)
                    {
                        CyCharacteristicExt characteristic = (CyCharacteristicExt)charNode;
                        string charName = serviceName + "_" + CyApiUtils.GetIndentifierName(characteristic);
                        ushort valueHandle = characteristic.GattInfo.Handle;
                        // The declaration is taken to occupy the handle right before the value
                        // handle. For example, a value handle of 0x000B gives 0x000A for both the
                        // DECL_HANDLE define and the declaration entry.
                        ushort declHandle = (ushort)(valueHandle - 1);
                        defines.AppendLine(CyApiUtils.GenDefine(charName + "_DECL_HANDLE", CyApiUtils.ConvertToHex(declHandle)));
                        defines.AppendLine(CyApiUtils.GenDefine(charName + "_CHAR_HANDLE", CyApiUtils.ConvertToHex(valueHandle)));
                        // The declaration entry ends at the characteristic's last descriptor
                        // handle, or at its value handle when it has no descriptors.
                        entries.Add(GenEntry(declHandle, UUID_CHARACTERISTIC, GetLastHandle(characteristic), characteristic.GetUUID(CyEUuidLength.BIT_16), characteristic.Name + " declaration"));
                        entries.Add(GenValueEntry(characteristic, valueHandle, ref valueOffset, values, ref maxValueLength));

                        foreach (CyProfileTreeItem descNode in characteristic.Nodes)
                        {
                            CyDescriptorExt descriptor = (CyDescriptorExt)descNode;
                            ushort descHandle = descriptor.GattInfo.Handle;
                            defines.AppendLine(CyApiUtils.GenDefine(charName + "_" + CyApiUtils.GetIndentifierName(descriptor) + "_DESC_HANDLE", CyApiUtils.ConvertToHex(descHandle)));
                            // Descriptors share valueOffset and maxValueLength with characteristic
                            // values, so all values are packed into one array in database order.
                            entries.Add(GenValueEntry(descriptor, descHandle, ref valueOffset, values, ref maxValueLength));
                        }
                    }
                }
            }

            StringBuilder db = new StringBuilder();
            db.AppendLine(CyApiUtils.GenArrayHeader(GATT_DB_TYPE, GATT_DB_ARRAY_NAME, entries.Count));
            for (int i = 0; i < entries.Count; i++)
            {
                db.AppendLine("    " + entries[i]);
            }
            db.Append("};");

            Add(DEFINES_PARAM, defines.ToString());
            Add(GATT_DB_PARAM, db.ToString());
            // These counts are cast down. More than 65535 entries would truncate GattDBSize, and
            // more than 255 services would truncate TotalServiceCount.
            Add(GATT_DB_SIZE_PARAM, CyApiUtils.ConvertToHex((ushort)entries.Count));
            // The header's element count is the final valueOffset, which is the total number of
            // value bytes written to values.
            Add(ATT_VALUES_PARAM, CyApiUtils.GenArrayHeader("uint8", ATT_VALUES_ARRAY_NAME, valueOffset) + Environment.NewLine + values.ToString() + "};");
            Add(MAX_CHAR_LENGTH_PARAM, CyApiUtils.ConvertToHex((ushort)maxValueLength));
            Add(TOTAL_SERVICE_COUNT_PARAM, CyApiUtils.ConvertToHex((byte)serviceCount));
        }

        /// <summary>The last handle inside an attribute group: its last descendant's, else its own.</summary>
        private static ushort GetLastHandle(CyProfileTreeItem item)
        {
            // Takes the highest handle anywhere below the item. For example, a service at 0x0001
            // with a characteristic value at 0x0003 and a descriptor at 0x0004 gives 0x0004.
            ushort last = item.GattInfo.Handle;
            foreach (CyProfileTreeItem child in item.Nodes)
            {
                last = Math.Max(last, GetLastHandle(child));
            }
            return last;
        }

        private static string GenEntry(ushort handle, ushort type, ushort endHandle, string uuid, string comment)
        {
            return CyApiUtils.GenArrayItemWithComment(string.Format("{{ {0}, {1}, {2}, {3} }}", CyApiUtils.ConvertToHex(handle),
                CyApiUtils.ConvertToHex(type), CyApiUtils.ConvertToHex(endHandle), "0x" + uuid + "u"), comment, false);
        }

        /// <summary>The value bytes go to the value array at the running offset the entry points at.</summary>
        private static string GenValueEntry(CyBaseCharDescExt item, ushort handle, ref int valueOffset, StringBuilder values, ref int maxValueLength)
        {
            // Value entries hold handle, UUID, byte length and offset. With a 2-byte value
            // followed by a 3-byte one, the second gets offset 2 and the running offset ends at 5,
            // with a maximum length of 3.
            List<byte> bytes = item.ConvertValueToByteList();
            string entry = CyApiUtils.GenArrayItemWithComment(string.Format("{{ {0}, 0x{1}u, {2}, {3} }}", CyApiUtils.ConvertToHex(handle),
                item.GetUUID(CyEUuidLength.BIT_16), CyApiUtils.ConvertToHex((ushort)bytes.Count), CyApiUtils.ConvertToHex((ushort)valueOffset)), item.Name, false);
            // A zero-length value still gets an entry, with length 0 and the current offset, but
            // adds no line to the value array.
            if (bytes.Count > 0)
            {
                values.AppendLine("    " + CyApiUtils.GenByteListStr(bytes) + ",");
            }
            valueOffset += bytes.Count;
            maxValueLength = Math.Max(maxValueLength, bytes.Count);
            return entry;
        }

        private void GenerateGapParams()
        {
            CyGapConfiguration gap = m_bleConfig.GapConfiguration;
            // Without a GapConfiguration no GAP, security, advertising or packet parameter is
            // added; the two packet lengths then come only from the zero defaults.
            if (gap == null)
                return;

            Add(DEVICE_ADDRESS_PARAM, GenerateDeviceAddress(gap.DeviceAddress));
            Add(SILICON_DEVICE_ADDRESS_PARAM, gap.SiliconGeneratedAddress ? "0x01u" : "0x00u");
            Add(MTU_SIZE_PARAM, CyApiUtils.ConvertToHex(gap.MtuSize));
            // The transmit power levels are written with ToString rather than as hex constants.
            Add(TX_POWER_LEVEL_ADV_PARAM, gap.TxPowerLevelAdvScan.ToString());
            Add(TX_POWER_LEVEL_CONN_PARAM, gap.TxPowerLevelConnection.ToString());
            Add(MAX_TX_PAYLOAD_SIZE_PARAM, CyApiUtils.ConvertToHex(gap.MaxTxPayloadSize));
            Add(MAX_RX_PAYLOAD_SIZE_PARAM, CyApiUtils.ConvertToHex(gap.MaxRxPayloadSize));

            CySecurityConfiguration security = gap.SecurityConfig;
            if (security != null)
            {
                // Each lookup indexes a table by the enum's integer value, so a value past the
                // table's end throws IndexOutOfRangeException.
                Add(SECURITY_MODE_PARAM, CySecurityConfiguration.ApiSecModeDef[(int)security.SecurityMode]);
                Add(SECURITY_LEVEL_PARAM, CySecurityConfiguration.ApiSecLevelDef[(int)security.SecurityLevel]);
                Add(SECURITY_IO_CAPABILITY_PARAM, CyApiUtils.IO_CAPABILITY_API_CONSTANTS[(int)security.IOCapability]);
                Add(SECURITY_BONDING_PARAM, CySecurityConfiguration.ApiBondingDef[(int)security.Bonding]);
                Add(SECURITY_ENC_KEY_SIZE_PARAM, CyApiUtils.ConvertToHex(security.EncryptionKeySize));
                Add(SECURITY_PAIRING_PROPERTIES_PARAM, CyApiUtils.ConvertToHex(security.PairingProperties));
                Add(SECURITY_MAX_BONDED_DEVICES_PARAM, CyApiUtils.ConvertToHex(security.MaxBondedDevices));
                Add(SECURITY_MAX_WHITELIST_SIZE_PARAM, CyApiUtils.ConvertToHex(security.MaxWhitelistSize));
            }

            CyAdvertisementConfiguration adv = gap.AdvertisementConfig;
            if (adv != null)
            {
                Add(ADV_TYPE_PARAM, CyApiUtils.ADV_TYPE_API_CONSTANTS[(int)adv.AdvType]);
                Add(FAST_ADV_INTERVAL_MIN_PARAM, CyApiUtils.ConvertToHex(adv.AdvFastScanIntervalApi.Minimum));
                Add(FAST_ADV_INTERVAL_MAX_PARAM, CyApiUtils.ConvertToHex(adv.AdvFastScanIntervalApi.Maximum));
                Add(FAST_ADV_TIMEOUT_PARAM, CyApiUtils.ConvertToHex(adv.AdvFastTimeoutApi));
                Add(CONNECTION_INTERVAL_MIN_PARAM, CyApiUtils.ConvertToHex(adv.ConnectionIntervalApi.Minimum));
                Add(CONNECTION_INTERVAL_MAX_PARAM, CyApiUtils.ConvertToHex(adv.ConnectionIntervalApi.Maximum));
                Add(CONNECTION_SLAVE_LATENCY_PARAM, CyApiUtils.ConvertToHex((ushort)adv.ConnectionSlaveLatency));
                Add(CONNECTION_TIMEOUT_PARAM, CyApiUtils.ConvertToHex(adv.ConnectionTimeoutApi));
            }
            // The packets are handled independently of the security and advertising sections; only
            // a null packet is skipped.
            AddPacket(gap.AdvertisementPacket, ADV_DATA_PARAM, ADV_DATA_LENGTH_PARAM);
            AddPacket(gap.ScanResponsePacket, SCAN_RSP_DATA_PARAM, SCAN_RSP_DATA_LENGTH_PARAM);
        }

        private void AddPacket(CyAdvertisementPacket packet, string dataParam, string lengthParam)
        {
            if (packet == null)
                return;
            List<byte> bytes = packet.GetPacketAsByteList();
            Add(dataParam, CyApiUtils.GenByteListStr(bytes));
            // The length is cast to byte, so a packet longer than 255 bytes would have its length
            // wrap.
            Add(lengthParam, CyApiUtils.ConvertToHex((byte)bytes.Count));
        }

        /// <summary>"00A050-000000" becomes the six address bytes, least significant first.</summary>
        private static string GenerateDeviceAddress(string address)
        {
            // The separator is removed first, and a null address is treated as empty, which yields
            // six zero bytes.
            string hex = (address ?? string.Empty).Replace(CyGapConfiguration.DEVICE_ADDRESS_SEPARATOR, string.Empty);
            List<byte> bytes = new List<byte>();
            // Walks the hex string from its end two digits at a time. "00A050000000" gives 00, 00,
            // 00, 50, A0, 00, least significant first. A non-hex pair makes Convert.ToByte throw
            // FormatException.
            for (int i = hex.Length - 2; i >= 0; i -= 2)
            {
                bytes.Add(Convert.ToByte(hex.Substring(i, 2), 16));
            }
            // Short addresses are padded with zeros at the most significant end; longer ones are
            // not trimmed.
            while (bytes.Count < 6)
            {
                bytes.Add(0);
            }
            return CyApiUtils.GenByteListStr(bytes);
        }

        /// <summary>Runs last: a value the generation already set is kept.</summary>
        private void GenerateDefaults()
        {
            // Only the eight names in MANDATORY_ZERO_PARAMS get a default; every other parameter
            // exists only if its generator added it.
            foreach (string name in MANDATORY_ZERO_PARAMS)
            {
                Add(name, "0x00u");
            }
        }
    }
}
