using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;

namespace BLE_v3_64.Profiles
{
    /// <summary>
    /// GAP settings: device address, payload and MTU sizes, transmit power, security, advertising
    /// and scanning.
    /// </summary>
    [System.Serializable]
    public class CyGapConfiguration
    {
        #region constants

        public const string DEVICE_ADDRESS_SEPARATOR = "-";
        public const byte MAX_PAYLOAD_SIZE_MIN = 27;
        public const byte MAX_PAYLOAD_SIZE_MAX = 251;
        /// <summary>
        /// Payload sizes are bytes within 27..251; the constructor uses the minimum.
        /// </summary>
        public const byte MAX_PAYLOAD_SIZE_DEFAULT = 27;

        #endregion

        #region private members

        /// <summary>Flag indicating that some parameters in symbol file were update and
        /// it is necessary to generate new symboldefs.h file.</summary>
        private bool m_symbolParametersModified;

        #endregion

        #region public properties

        /// <summary>Get and Set the Device Address.</summary>
        [XmlElement("DevAddress")]
        public string DeviceAddress { get; set; }

        /// <summary>
        /// Get and set a flag to check if device address is enabled for silicon generated address.
        /// </summary>
        public bool SiliconGeneratedAddress { get; set; }

        /// <summary>Get and Set the MTU size.</summary>
        public ushort MtuSize { get; set; }
        public byte MaxTxPayloadSize { get; set; }
        public byte MaxRxPayloadSize { get; set; }

        /// <summary>Get and Set the Tx Power Level of the Component.</summary>
        public sbyte TxPowerLevel { get; set; }
        public sbyte TxPowerLevelConnection { get; set; }
        public sbyte TxPowerLevelAdvScan { get; set; }
        /// <summary>Get and Set the Security Configuration object.</summary>
        public CySecurityConfiguration SecurityConfig { get; set; }

        /// <summary>Get and Set the Advertisement Configuration object.</summary>
        public CyAdvertisementConfiguration AdvertisementConfig { get; set; }

        /// <summary>Get and Set the Scan Configuration component.</summary>
        public CyScanConfiguration ScanConfig { get; set; }

        /// <summary>Get and Set the Advertisement Packet.</summary>
        public CyAdvertisementPacket AdvertisementPacket { get; set; }

        /// <summary>Get and Set the Scan Response Packet.</summary>
        public CyAdvertisementPacket ScanResponsePacket { get; set; }

        #endregion

        /// <summary>
        /// Flag indicating that some parameters in symbol file were updated and it is necessary to update it.
        /// </summary>
        [XmlIgnore]
        public bool SymbolParametersModified
        {
            get { return m_symbolParametersModified; }
        }


        #region Constructors

        public CyGapConfiguration()
        {
            SecurityConfig = new CySecurityConfiguration();
            AdvertisementConfig = new CyAdvertisementConfiguration();
            ScanConfig = new CyScanConfiguration();
            AdvertisementPacket = new CyAdvertisementPacket(CyEAdvertisementPacketType.ADVERTISEMENT);
            ScanResponsePacket = new CyAdvertisementPacket(CyEAdvertisementPacketType.SCAN_RESPONSE);
            // Twelve hex digits with no separator; GetFullDeviceAddress inserts the separator
            // after the sixth.
            DeviceAddress = "00A050000000";
            MtuSize = 23;
            MaxTxPayloadSize = MAX_PAYLOAD_SIZE_MIN;
            MaxRxPayloadSize = MAX_PAYLOAD_SIZE_MIN;
            TxPowerLevelAdvScan = 0;
            TxPowerLevelConnection = 0;
            SiliconGeneratedAddress = true;
        }

        #endregion

        /// <summary>
        /// Initializes the BLE parameters.
        /// </summary>
        /// <param name="serializedStr">Serialized xml string.</param>
        public void PostDeserialization(string serializedStr)
        {
            // Packet types are set again after loading XML, since the saved data may not restore
            // the field the constructor assigned.
            AdvertisementPacket.PacketType = CyEAdvertisementPacketType.ADVERTISEMENT;
            ScanResponsePacket.PacketType = CyEAdvertisementPacketType.SCAN_RESPONSE;
            // Must run on every load so a value from the older single TxPowerLevel is moved into
            // the split fields.
            RestoreTxPowerLevel();
            /* In 2.30 we had property AutoPopWhitelistBondedDevices, in newer
               versions we have replaced it with MaxBonded = 8, MaxWl = 8 and AutoPopulation = false. */
            if (!string.IsNullOrEmpty(serializedStr) && !serializedStr.Contains("<MaxBondedDevices>"))
            {
                SecurityConfig.InitConfig_2_30_Compatible();
                // Tells the caller to regenerate the symbol definitions because security defaults
                // changed.
                m_symbolParametersModified = true;
            }
        }

        /// <summary>
        /// For backward compatibility. Retores TxPower for ADV and Connection mode separately.
        /// </summary>
        private void RestoreTxPowerLevel()
        {
            // A nonzero legacy value overwrites both new levels once and is then cleared, so later
            // loads leave them alone. A legacy value of 0 cannot be told apart from "not set" and
            // is never copied.
            if (TxPowerLevel != 0)
            {
                TxPowerLevelAdvScan = TxPowerLevel;
                TxPowerLevelConnection = TxPowerLevel;
                TxPowerLevel = 0;
            }
        }

        /// <summary>
        /// Returns the address formatted with a separator. When the silicon generates the address,
        /// only the first six digits are kept and the rest are masked: "00A050-000000" becomes
        /// "00A050-XXXXXX".
        /// </summary>
        public string GetFullDeviceAddress()
        {
            string devAddress = GetFullDeviceAddress(DeviceAddress);
            // The length check means 13 characters (12 hex digits plus the separator); longer
            // strings are returned without masking.
            if (SiliconGeneratedAddress && devAddress.Length == 13)
            {
                devAddress = devAddress.Remove(devAddress.IndexOf(DEVICE_ADDRESS_SEPARATOR) + 1);
                devAddress = devAddress.PadRight(13, 'X');
            }

            return devAddress;
        }

        /// <summary>
        /// Null is treated as empty, and short input is padded with zeros on the right: "ABC"
        /// becomes "ABC000-000000". Longer input is not truncated.
        /// </summary>
        public static string GetFullDeviceAddress(string devAddress)
        {
            string ret = devAddress;
            if (ret == null)
            {
                ret = "";
            }

            ret = ret.PadRight(12, '0');
            ret = ret.Insert(6, DEVICE_ADDRESS_SEPARATOR);
            return ret;
        }

        public List<byte> GetDeviceAddressByteListValue()
        {
            return GetDeviceAddressByteListValue(DeviceAddress);
        }

        /// <summary>
        /// The separator is removed before hex conversion, so a 12-digit address gives 6 bytes in
        /// string order.
        /// </summary>
        public static List<byte> GetDeviceAddressByteListValue(string devAddress)
        {
            return CyUtils.ConvertHexStrToByteList(GetFullDeviceAddress(devAddress).Replace(DEVICE_ADDRESS_SEPARATOR, ""));
        }
    }
}
