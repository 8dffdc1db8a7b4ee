using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// GAP (Generic Access) configuration. This configuration is valid for all user-defined operation
    /// modes (Profile, Profile+HCI and Custom) of BLE configuration.
    /// </summary>
    public class CyGapConfiguration
    {
        /// <summary>
        /// Separator mark for device address. It is BLE Configurator only mark, which is stored into
        /// BLE configuration file. It is never used in APIs.
        /// </summary>
        public const string DEVICE_ADDRESS_SEPARATOR = "-";

        /// <summary>
        /// Minimal value of MaxTxPayloadSize or MaxRxPayloadSize above which the DLE feature is used.
        /// </summary>
        public const Byte MAX_PAYLOAD_SIZE_MIN = 27;

        /// <summary>
        /// Maximal value of MaxTxPayloadSize or MaxRxPayloadSize.
        /// </summary>
        public const Byte MAX_PAYLOAD_SIZE_MAX = 251;

        /// <summary>
        /// Default value of MaxTxPayloadSize and MaxRxPayloadSize.
        /// </summary>
        public const Byte MAX_PAYLOAD_SIZE_DEFAULT = 27;

        /// <summary>
        /// 12-digit hex number, representing device address. 
        /// Formatted as LSB at left and MSB at right side of the number.
        /// </summary>
        [XmlElement("DevAddress")]
        public string DeviceAddress { get; set; }

        /// <summary>
        /// On silicon generated device address state.
        /// </summary>
        public bool SiliconGeneratedAddress { get; set; }
        
        /// <summary>
        /// Default Attribute Protocol Maximum Transmission Unit (MTU) size value. Default is 23.
        /// </summary>
        public UInt16 MtuSize { get; set; }

        /// <summary>
        /// The BLE maximum transmission payload size. Default is 27.
        /// </summary>
        public Byte MaxTxPayloadSize { get; set; }

        /// <summary>
        /// The BLE maximum receive payload size. Default is 27.
        /// </summary>
        public Byte MaxRxPayloadSize { get; set; }

        /// <summary>
        /// Container for old TX power level value. Preserved for compatibility purpose. 
        /// </summary>
        public SByte TxPowerLevel { get; set; }

        /// <summary>
        /// TXPower value for both advertising and scanning.
        /// </summary>
        public SByte TxPowerLevelAdvScan { get; set; }

        /// <summary>
        /// TXPower value for connection established.
        /// </summary>
        public SByte TxPowerLevelConnection { get; set; }
        
        /// <summary>
        /// Security configuration.
        /// </summary>
        public CySecurityConfiguration SecurityConfig { get; set; }
        
        /// <summary>
        /// Advertisement configuration.
        /// </summary>
        public CyAdvertisementConfiguration AdvertisementConfig { get; set; }

        /// <summary>
        /// Scan configuration.
        /// </summary>
        public CyScanConfiguration ScanConfig { get; set; }

        /// <summary>
        /// Advertisement packet.
        /// </summary>
        public CyAdvertisementPacket AdvertisementPacket { get; set; }

        /// <summary>
        /// Scan response packet.
        /// </summary>
        public CyAdvertisementPacket ScanResponsePacket { get; set; }

        /// <summary>
        /// Flag indicating that symbol parameters changed due to configuration migration.
        /// </summary>
        [XmlIgnore]
        public bool SymbolParametersModified
        {
            // Only PostDeserialization sets this, when it applies the 2.30 security migration, so
            // callers can see that values changed on load.
            get { return m_symbolParametersModified; }
        }

        /// <summary>
        /// Flag indicating that symbol parameters changed due to configuration migration.
        /// </summary>
        private bool m_symbolParametersModified = false;

        /// <summary>
        /// Default constructor is required for deserialization.
        /// </summary>
        public CyGapConfiguration()
        {
            // Every sub-object is created here so a configuration that lacks those XML elements
            // still has non-null members after deserialization.
            SecurityConfig = new CySecurityConfiguration();
            AdvertisementConfig = new CyAdvertisementConfiguration();
            ScanConfig = new CyScanConfiguration();

            // Only the advertisement packet gets the default Flags AD structure; the scan response
            // packet starts empty.
            AdvertisementPacket = new CyAdvertisementPacket(CyEAdvertisementPacketType.ADVERTISEMENT);
            ScanResponsePacket = new CyAdvertisementPacket(CyEAdvertisementPacketType.SCAN_RESPONSE);
            
            // Twelve hex digits with the least significant byte on the left, as the DeviceAddress
            // comment states.
            DeviceAddress = "00A050000000";
            MtuSize = 23;
            MaxTxPayloadSize = 27;
            MaxRxPayloadSize = 27;
            TxPowerLevelAdvScan = 0;
            TxPowerLevelConnection = 0;
            SiliconGeneratedAddress = true;
        }

        /// <summary>
        /// Modifies the object right after deserialization.
        /// </summary>
        /// <param name="serializedStr">Serialized configuration.</param>
        public void PostDeserialization(string serializedStr)
        {
            // The packet type is reset here, presumably because the deserializer builds each
            // packet through the parameterless constructor, where m_packetType keeps its default
            // value.
            AdvertisementPacket.PacketType = CyEAdvertisementPacketType.ADVERTISEMENT;
            ScanResponsePacket.PacketType = CyEAdvertisementPacketType.SCAN_RESPONSE;

            // Runs on every load; it has an effect only when an old file supplied a nonzero
            // TxPowerLevel.
            RestoreTxPowerLevel();

            // In BLE Configurator versions prior to 2.30, A few min/max values were modified in component's 
            // symbols which was incorrect. GAP config is being initialized with default values in such order to
            // prevent this value modification.
            bool migrationNeeded = !string.IsNullOrEmpty(serializedStr) && !serializedStr.Contains("<MaxBondedDevices>");
            if (migrationNeeded)
            {
                SecurityConfig.InitConfig_2_30_Compatible();
                m_symbolParametersModified = true;
            }
        }

        /// <summary>
        /// Checks if the old xml file uses 'TxPowerLevel' parameter. In that case, it copies the parameter into 
        /// 'TxpowerLevelAdvScan' and 'TxPowerLevelConnection' and clears the old one for the next save.
        /// </summary>
        private void RestoreTxPowerLevel()
        {
            // Zero means unset, so an old file whose power level really was 0 dBm needs no copy
            // anyway, because the new fields already default to 0.
            if (TxPowerLevel != 0)
            {
                TxPowerLevelAdvScan = TxPowerLevel;
                TxPowerLevelConnection = TxPowerLevel;
                // Cleared so the next save writes only the new fields, and this copy does not
                // repeat on the following load.
                TxPowerLevel = 0;    
            }
        }

        /// <summary>
        /// Returns device address formatted according to external needs.
        /// </summary>
        /// <returns>Device address as formatted string.</returns>
        public string GetFullDeviceAddress()
        {
            string formattedDevAddress = GetFullDeviceAddress(DeviceAddress);

            // remove last parts of device address because silicon generated address can differ on every silicon
            if (SiliconGeneratedAddress && formattedDevAddress.Length == 13) // 6*2 + 1
            {
                // Keeps the first half and the separator, then fills the rest with 'X', e.g.
                // "00A050-000000" becomes "00A050-XXXXXX".
                formattedDevAddress = formattedDevAddress.Remove(formattedDevAddress.IndexOf(DEVICE_ADDRESS_SEPARATOR) + 1);
                formattedDevAddress = formattedDevAddress.PadRight(13, 'X');
            }

            return formattedDevAddress;
        }

        /// <summary>
        /// Formats device address into two 3-byte halves separated by minus sign ('-').
        /// </summary>
        /// <param name="devAddress">address string to format</param>
        /// <returns>device address formatted as string</returns>
        public static string GetFullDeviceAddress(string devAddress)
        {
            string fullDevAddress = devAddress;

            // set empty address when null
            if (fullDevAddress == null)
            {
                // A null address becomes empty and is then padded to "000000-000000".
                fullDevAddress = "";
            }

            // pad with zeros to 12 characters if string is shorter than 12 characters
            fullDevAddress = fullDevAddress.PadRight(12, '0');

            // insert separator between 3. and 4. byte
            fullDevAddress = fullDevAddress.Insert(2 * 3, DEVICE_ADDRESS_SEPARATOR);

            // For example, "00A05" becomes "00A050000000" after padding and "00A050-000000" after
            // the separator is inserted. An input longer than 12 characters is not truncated.
            return fullDevAddress;
        }

        /// <summary>
        /// Converts device address from hex string to byte list.
        /// </summary>
        /// <returns>device address as list</returns>
        public List<Byte> GetDeviceAddressByteListValue()
        {
            return GetDeviceAddressByteListValue(DeviceAddress);
        }

        /// <summary>
        /// Converts device address from hex string to byte list.
        /// </summary>
        /// <param name="devAddress">Device address in hex string format</param>
        /// <returns>Device address as list</returns>
        public static List<Byte> GetDeviceAddressByteListValue(string devAddress)
        {
            string fullAddress = GetFullDeviceAddress(devAddress);
            // The separator is removed so only the hex digits are passed to the converter.
            fullAddress = fullAddress.Replace(DEVICE_ADDRESS_SEPARATOR, "");

            // Assume little endian
            List<Byte> addressBytes = CyUtils.ConvertHexStrToByteList(fullAddress);
            // Bytes come out in string order. Because the string stores the least significant byte
            // first, the list is little endian.
            return addressBytes;
        }
    }
}
