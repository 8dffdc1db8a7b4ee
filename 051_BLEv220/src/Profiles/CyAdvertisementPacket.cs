/*
 * Holds an advertising or scan response payload as a list of AD structures. It flattens the list
 * into the length, type, data byte layout.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BLE_v2_20.Controls.Gap;

namespace BLE_v2_20.Profiles
{
    /// <summary>
    /// Represents a GAP Advertisement Packet.
    /// </summary>
    public class CyAdvertisementPacket
    {
        /// <summary>
        /// Leaves Items empty and PacketType at its default; XmlSerializer needs a public
        /// parameterless constructor.
        /// </summary>
        public CyAdvertisementPacket() { }

        public CyAdvertisementPacket(CyEAdvertisementPacketType packetType)
        {
            m_packetType = packetType;
            // Only advertisement packets start with a flags structure; scan responses start empty.
            if (m_packetType == CyEAdvertisementPacketType.ADVERTISEMENT)
            {
                //create Flag AD structure for advertisement packet
                CreateDefaultFlagAdStructure();
            }
        }

        #region Properties

        public CyEAdvertisementPacketType PacketType
        {
            get { return m_packetType; }
            set { m_packetType = value; }
        }

        public List<CyADStructure> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        #endregion

        #region Constants

        public const int MAX_PACKET_LENGTH = 31;
        public const byte BR_EDR_NOT_SUPPORTED = 4;
        public const byte DISCOVERABLE_MODE_MASK = 3;

        #endregion

        #region Methods

        public List<byte> GetPacketAsByteList()
        {
            List<byte> list = new List<byte>();

            for (int i = 0; i < Items.Count; i++)
            {
                // Each structure emits its length byte, then its type, then its data, so the
                // default flags structure gives 2, 1, 4.
                list.Add(Items[i].ADLength);
                list.Add(Items[i].ADType);
                list.AddRange(Items[i].ADData);
            }

            return list;
        }

        private void CreateDefaultFlagAdStructure()
        {
            CyADStructure adStructure = new CyADStructure();
            // Takes three bytes once flattened, out of the 31 that MAX_PACKET_LENGTH names.
            adStructure.ADType = 1;
            adStructure.ADData.Add(BR_EDR_NOT_SUPPORTED);
            Items.Add(adStructure);
        }

        #endregion

        #region Variables

        private CyEAdvertisementPacketType m_packetType;
        private List<CyADStructure> m_items = new List<CyADStructure>();

        #endregion
    }

}
