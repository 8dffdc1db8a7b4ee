using System.Collections.Generic;

namespace BLE_v3_64.Profiles
{
    /// <summary>
    /// One advertisement or scan response payload, made of AD structures in order.
    /// </summary>
    [System.Serializable]
    public class CyAdvertisementPacket
    {
        #region constants

        /// <summary>
        /// Payload size cap in bytes for legacy advertising; this class does not enforce it.
        /// </summary>
        public const int MAX_PACKET_LENGTH =     31;
        public const byte BR_EDR_NOT_SUPPORTED = 4;
        public const byte DISCOVERABLE_MODE_MASK = 0x03;

        #endregion

        #region private members

        /// <summary>Stores the type of the packet - advertisement data or response data.</summary>
        private CyEAdvertisementPacketType m_packetType;

        #endregion

        #region public properties

        public CyEAdvertisementPacketType PacketType
        {
            get { return m_packetType; }
            set { m_packetType = value; }
        }

        /// <summary>
        /// Items (AD structures) in the AD list.
        /// </summary>
        private List<CyADStructure> m_items = new List<CyADStructure>();
        /// <summary>
        /// List of all items (AD structures) in the AD list.
        /// </summary>
        public List<CyADStructure> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }
        /// <summary>
        /// List selected service UUIDs to advertisement packet.
        /// </summary>
        public List<int> IncludedServicesServiceUuid { get; set; }

        /// <summary>
        /// List selected service data to advertisement packet.
        /// </summary>
        public List<int> IncludedServicesServiceData { get; set; }

        /// <summary>
        /// List Service solicitation UUIDs to advetisement packet.
        /// </summary>
        public List<int> IncludedServicesServiceSolicitation { get; set; }
        #endregion

        public CyAdvertisementPacket()
        {
        }
        public CyAdvertisementPacket(CyEAdvertisementPacketType packetType)
        {
            m_packetType = packetType;
            if (m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT)
            {
                // Only advertisement packets start with a Flags structure; scan responses start
                // empty.
                CreateDefaultFlagAdStructure();
            }
            IncludedServicesServiceUuid = new List<int>();
            IncludedServicesServiceSolicitation = new List<int>();
            IncludedServicesServiceData = new List<int>();
        }

        /// <summary>
        /// Serializes each structure as length, type, then data. The default Flags structure gives
        /// 02 01 04.
        /// </summary>
        public List<byte> GetPacketAsByteList()
        {
            List<byte> ret = new List<byte>();
            for (int i = 0; i < Items.Count; i++)
            {
                ret.Add(Items[i].ADLength);
                ret.Add(Items[i].ADType);
                ret.AddRange(Items[i].ADData);
            }
            return ret;
        }

        private void CreateDefaultFlagAdStructure()
        {
            CyADStructure flags = new CyADStructure();
            flags.ADType = 1; // Flags
            // Value 4 sets only the "BR/EDR not supported" flag bit. The discoverable-mode bits
            // under DISCOVERABLE_MODE_MASK start cleared.
            flags.ADData.Add(BR_EDR_NOT_SUPPORTED); //Bit mask
            Items.Add(flags);
        }
    }
}
