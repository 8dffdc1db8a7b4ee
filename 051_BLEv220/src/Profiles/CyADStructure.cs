/*
 * Holds one AD structure as a type byte plus data bytes. The data is saved as a hex string, and
 * the length byte is derived rather than stored.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BLE_v2_20.Profiles
{
    /// <summary>
    /// Represents a GAP AD Structure.
    /// </summary>
    public class CyADStructure
    {
        public CyADStructure() { }

        #region Properties

        public byte ADType
        {
            get { return m_adType; }
            set { m_adType = value; }
        }

        [XmlIgnore]
        public List<byte> ADData
        {
            get { return m_adData; }
        }

        /// <summary>
        /// XML serialization/deserialization of ADData.
        /// </summary>
        [XmlElement("ADData")]
        public string XmlData
        {
            // ADData is XmlIgnore, so this hex string is what the XML holds. The setter replaces
            // the list object rather than filling it.
            get { return CyUtils.ConvertByteListToDirectHexStr(ADData); }
            set { m_adData = CyUtils.ConvertDirectHexStrToByteList(value); }
        }

        public byte ADLength
        {
            get
            {
                // Counts the type byte plus each data byte: a type with 3 data bytes gives 4. The
                // length byte itself is not counted, and a null list counts as no data.
                byte length = 1; //AD type take 1 byte

                if (m_adData != null)
                {
                    length += (byte)m_adData.Count;
                }

                return length;
            }
        }
        #endregion

        #region Variables

        private byte m_adType;
        private List<byte> m_adData = new List<byte>();

        #endregion
    }
}
