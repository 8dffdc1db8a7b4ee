using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BLE_v2_20.Controls.Gap;

namespace BLE_v2_20.Profiles
{
    /// <summary>
    /// Class that contains GAP configuration parameters.
    /// </summary>
    public class CyGapConfiguration
    {
        /// <summary>
        /// Every nested configuration and both packets are created here, so a fresh instance never
        /// holds null children. Only the advertisement packet starts with a Flags AD structure.
        /// </summary>
        public CyGapConfiguration()
        {
            SecurityConfig = new CySecurityConfiguration();
            AdvertisementConfig = new CyAdvertisementConfiguration();
            ScanConfig = new CyScanConfiguration();
            AdvertisementPacket = new CyAdvertisementPacket(CyEAdvertisementPacketType.ADVERTISEMENT);
            ScanResponsePacket = new CyAdvertisementPacket(CyEAdvertisementPacketType.SCAN_RESPONSE);
            DeviceAddress = "00A050000000";
            MtuSize = 23;
            TxPowerLevelAdvScan = 0;
            TxPowerLevelConnection = 0;
            SiliconGeneratedAddress = true;
        }

        /// <summary>
        /// Call this after XML deserialization. Packet types are reset from their slot because the
        /// parameterless packet constructor leaves the type at its default, and a stored single
        /// power level is moved into the split fields.
        /// </summary>
        public void PostDeserialization()
        {
            AdvertisementPacket.PacketType = CyEAdvertisementPacketType.ADVERTISEMENT;
            ScanResponsePacket.PacketType = CyEAdvertisementPacketType.SCAN_RESPONSE;
            RestoreTxPowerLevel();
        }

        /// <summary>
        /// A nonzero TxPowerLevel is copied to both the connection and the advertising/scanning
        /// levels and then cleared. Clearing it makes a second call do nothing. A stored level of
        /// exactly 0 dBm cannot be told apart from "not set", but that gives the same result either
        /// way.
        /// </summary>
        private void RestoreTxPowerLevel()
        {
            if (TxPowerLevel != 0)
            {
                TxPowerLevelAdvScan = TxPowerLevel;
                TxPowerLevelConnection = TxPowerLevel;
                TxPowerLevel = 0;
            }
        }

        #region Constants

        public const string DEVICE_ADDRESS_SEPARATOR = "-";

        #endregion

        #region Properties

        /// <summary>
        /// Device address without type part. It may contain one or more 'X' symbols on the right that will be set by chip HW or random number generator.
        /// </summary>
        [XmlElement("DevAddress")]
        public string DeviceAddress
        {
            get { return m_deviceAddress; }
            set { m_deviceAddress = value; }
        }

        /// <summary>
        /// Flag that indicates whether BLE subsystem silicon should generate random device address automatically ('X' symbols in address on the right).
        /// </summary>
        public bool SiliconGeneratedAddress
        {
            get { return m_siliconGeneratedAddress; }
            set { m_siliconGeneratedAddress = value; }
        }

        /// <summary>
        /// Maximum supported by controller transmission unit size.
        /// </summary>
        public ushort MtuSize
        {
            get { return m_mtuSize; }
            set { m_mtuSize = value; }
        }

        /// <summary>
        /// Transmitter power level in dBm.
        /// </summary>
        public sbyte TxPowerLevel
        {
            get { return m_txPowerLevel; }
            set { m_txPowerLevel = value; }
        }

        /// <summary>
        /// Transmitter power level (in dBm) to be used by the BLE hardware for connection.
        /// </summary>
        public sbyte TxPowerLevelConnection
        {
            get { return m_txPowerLevelConnection; }
            set { m_txPowerLevelConnection = value; }
        }

        /// <summary>
        /// Transmitter power level (in dBm) to be used by the BLE hardware for advertising and scanning.
        /// </summary>
        public sbyte TxPowerLevelAdvScan
        {
            get { return m_txPowerLevelAdvScan; }
            set { m_txPowerLevelAdvScan = value; }
        }

        /// <summary>
        /// Security configuration.
        /// </summary>
        public CySecurityConfiguration SecurityConfig
        {
            get { return m_securityConfig; }
            set { m_securityConfig = value; }
        }

        /// <summary>
        /// Advertisement parameters configuration.
        /// </summary>
        public CyAdvertisementConfiguration AdvertisementConfig
        {
            get { return m_advertisementConfig; }
            set { m_advertisementConfig = value; }
        }

        /// <summary>
        /// Scan parameters configuration.
        /// </summary>
        public CyScanConfiguration ScanConfig
        {
            get { return m_scanConfig; }
            set { m_scanConfig = value; }
        }

        /// <summary>
        /// Advertised data.
        /// </summary>
        public CyAdvertisementPacket AdvertisementPacket
        {
            get { return m_advertisementPacket; }
            set { m_advertisementPacket = value; }
        }

        /// <summary>
        /// Scan response data.
        /// </summary>
        public CyAdvertisementPacket ScanResponsePacket
        {
            get { return m_scanResponsePacket; }
            set { m_scanResponsePacket = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// When SiliconGeneratedAddress is set, everything after the separator becomes 'X'. For
        /// example, "00A050123456" gives "00A050-XXXXXX".
        /// </summary>
        public string GetFullDeviceAddress()
        {
            string res = GetFullDeviceAddress(DeviceAddress);

            // Length 13 is 12 hex digits plus the separator. A longer input address leaves the
            // result untouched.
            if (SiliconGeneratedAddress && (res.Length == 13)) //check for "XXXXXX-XXXXXX" format
            {
                // remove the part after the separator
                res = res.Remove(res.IndexOf(DEVICE_ADDRESS_SEPARATOR) + 1);
                // pad any missing symbols with 'X'
                res = res.PadRight(13, 'X');
            }

            return res;
        }

        /// <summary>
        /// A null or short address is padded with '0' to 12 digits before the separator is inserted
        /// after the sixth. For example, "00A05" gives "00A050-000000". An address longer than 12
        /// characters is not truncated.
        /// </summary>
        public static string GetFullDeviceAddress(string devAddress)
        {
            string res = devAddress;
            if (res == null)
            {
                res = string.Empty;
            }
            res = res.PadRight(12, '0');
            res = res.Insert(6, DEVICE_ADDRESS_SEPARATOR);

            return res;
        }

        public List<byte> GetDeviceAddressByteListValue()
        {
            return GetDeviceAddressByteListValue(DeviceAddress);
        }

        /// <summary>
        /// The separator is stripped before the hex string is parsed into bytes. Any 'X' left in
        /// DeviceAddress is passed through to the hex conversion unchanged.
        /// </summary>
        public static List<byte> GetDeviceAddressByteListValue(string devAddress)
        {
            string hexValue = GetFullDeviceAddress(devAddress);
            hexValue = hexValue.Replace(DEVICE_ADDRESS_SEPARATOR, string.Empty);

            List<byte> list = CyUtils.ConvertHexStrToByteList(hexValue);

            return list;
        }

        #endregion

        #region Variables

        private string m_deviceAddress;
        private bool m_siliconGeneratedAddress;
        private ushort m_mtuSize;
        private sbyte m_txPowerLevel;
        private sbyte m_txPowerLevelConnection;
        private sbyte m_txPowerLevelAdvScan;
        private CySecurityConfiguration m_securityConfig;
        private CyAdvertisementConfiguration m_advertisementConfig;
        private CyScanConfiguration m_scanConfig;
        private CyAdvertisementPacket m_advertisementPacket;
        private CyAdvertisementPacket m_scanResponsePacket;

        #endregion
    }
}
