using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// Advertisement data packet, can be of advertisement or scan response type, according to configuration.
    /// </summary>
    public class CyAdvertisementPacket
    {
        #region Constants

        /// <summary>
        /// Maximum packet length of advertisement or scan response packet. Total length must be less
        /// than or equal to 31 bytes.
        /// </summary>
        public const int MAX_PACKET_LENGTH = 31;

        /// <summary>
        /// GAP Controller not support BR/EDR, so BR/EDR should be disbled.
        /// </summary>
        public const Byte BR_EDR_NOT_SUPPORTED = 0x04;

        /// <summary>
        /// Bit mask for discoverable mode in advertisement flag AD structure.
        /// </summary>
        public const Byte DISCOVERABLE_MODE_MASK = 0x03;

        #endregion

        #region Enums
        
        /// <summary>
        /// Advertisement packet type as defined in Bluetooth Specification 4.0 vol 3, part C, 11.1.
        /// </summary>
        private CyEAdvertisementPacketType m_packetType;

        /// <summary>
        /// Advertisement packet type as defined in Bluetooth Specification 4.0 vol 3, part C, 11.1.
        /// </summary>
        public CyEAdvertisementPacketType PacketType
        {
            // Not serialized meaningfully on its own; GAP PostDeserialization forces the correct
            // type after each load.
            get { return m_packetType; }
            set { m_packetType = value; }
        }

        /// <summary>
        /// Collection of AD structures (GAP, service data...)
        /// </summary>
        public List<CyADStructure> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        /// <summary>
        /// References to ADStructures inserted by profiles in scanresponse.
        /// </summary>
        public List<int> IncludedServicesServiceUuid { get; set; }

        /// <summary>
        /// Holds references to AD structures inserted by profiles, like the two lists beside it.
        /// </summary>
        public List<int> IncludedServicesServiceSolicitation { get; set; }

        /// <summary>
        /// References to ADStructures inserted by profiles in scanresponse.
        /// </summary>
        public List<int> IncludedServicesServiceData { get; set; }

        #endregion

        #region Members
                
        /// <summary>
        /// Collection of AD structures (GAP, service data...)
        /// </summary>
        private List<CyADStructure> m_items = new List<CyADStructure>();

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CyAdvertisementPacket()
        {
        }

        /// <summary>
        /// Detailed constructor.
        /// </summary>
        /// <param name="packetType">Packet type.</param>
        public CyAdvertisementPacket(CyEAdvertisementPacketType packetType)
        {
            // Only the typed constructor creates the included-services lists; after the
            // parameterless one they stay null until the XML fills them.
            m_packetType = packetType;
            if (m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT)
            {
                // Only advertisement packets get the Flags structure; scan responses start with no
                // items.
                CreateDefaultFlagAdStructure();
            }

            IncludedServicesServiceUuid = new List<int>();
            IncludedServicesServiceSolicitation = new List<int>();
            IncludedServicesServiceData = new List<int>();
        }
        #endregion

        /// <summary>
        /// Converts whole packet into byte list with data according to specification predefined format. 
        /// </summary>
        /// <returns>Byte list representing packet.</returns>
        public List<Byte> GetPacketAsByteList()
        {
            List<Byte> packetArray = new List<Byte>();

            // insert all AD structures (AD length + AD type + AD data)
            for (int i = 0; i < Items.Count; ++i)
            {
                // Each AD structure is written as length, type, then data, so it takes ADLength +
                // 1 bytes. The total is not checked against MAX_PACKET_LENGTH here.
                packetArray.Add(Items[i].ADLength);
                packetArray.Add(Items[i].ADType);

                // works for empty AD data as well
                packetArray.AddRange(Items[i].ADData);
            }

            return packetArray;
        }

        /// <summary>
        /// Create default flag AD structure with 'BR/EDR not supported' flag.
        /// </summary>
        private void CreateDefaultFlagAdStructure()
        {
            CyADStructure flagSection = new CyADStructure();
            // AD type 0x01 is the Flags type; its single data byte starts as BR_EDR_NOT_SUPPORTED,
            // and the discoverable bits (DISCOVERABLE_MODE_MASK) are clear.
            flagSection.ADType = 0x01;
            flagSection.ADData.Add(BR_EDR_NOT_SUPPORTED);
            Items.Add(flagSection);
        }
    }
}
