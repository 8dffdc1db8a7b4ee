using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// A class with data and identifiers to be included in the advertisement packet.
    /// </summary>
    /// <see cref="https://www.bluetooth.org/en-us/specification/assigned-numbers/generic-access-profile">Bluetooth GAP page</see>
    /// <see cref="http://www.bluetooth.org/Technical/AssignedNumbers/generic_access_profile.htm">Generic Access Profile Assigned Numbers - Bluetooth Technology Website</see>
    public class CyADStructure
    {
        /// <summary>
        /// AD type byte of specific adv/scan.resp packet. Contains specific GAP parameter type.
        /// </summary>
        private Byte m_adType;

        /// <summary>
        /// AD type byte of specific adv/scan.resp packet. Contains specific GAP parameter type.
        /// </summary>
        public Byte ADType
        {
            get { return m_adType; }
            set { m_adType = value; }
        }

        /// <summary>
        /// Byte collection of GAP parameters. Collection length must be less or equal from 
        /// CyAdvertisementPacket.MAX_PACKET_LENGTH - 1.
        /// </summary>
        [XmlIgnore]
        public List<Byte> ADData
        {
            // Read-only; XML loading replaces the list through the XmlData setter, so a reference
            // held from before a load is no longer the current data.
            get { return m_adData; }
        }

        /// <summary>
        /// String representation of ADData, used for serialization of the class.
        /// </summary>
        [XmlElement("ADData")]
        public string XmlData
        {
            // ADData is stored in the XML as this hex string, because the byte list itself is
            // XmlIgnored.
            get { return CyUtils.ConvertByteListToDirectHexStr(ADData); }
            set { m_adData = CyUtils.ConvertDirectHexStrToByteList(value); }
        }

        /// <summary>
        /// Length of GAP parameter attribute. Must be less or equal from CyAdvertisementPacket.MAX_PACKET_LENGTH - 1.
        /// </summary>
        public Byte ADLength
        {
            // The length counts the type byte plus the data bytes, so 3 data bytes give 4. The
            // cast to Byte wraps if there are more than 254 data bytes.
            get { Byte length = 1; if (m_adData != null) { length += (Byte)m_adData.Count; } return length; }
        }

        /// <summary>
        /// Byte collection of GAP parameters. Collection length must be less or equal from 
        /// CyAdvertisementPacket.MAX_PACKET_LENGTH - 1. Private member for ADData getter/setter.
        /// </summary>
        private List<Byte> m_adData = new List<Byte>();
        
        /// <summary>
        /// Default constructor. 
        /// </summary>
        public CyADStructure()
        {
        }
    }
}
