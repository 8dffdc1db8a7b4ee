/*
 * Holds one advertising data structure: a type byte plus a payload. The payload is kept in memory
 * as a byte list and written to XML as a hex string. The structure also computes the length byte
 * that goes in front of it when packets are assembled.
 */
using System.Collections.Generic;
using NorleNo.Extensions.Common;
using System.Xml.Serialization;

namespace BLE_v3_64.Profiles
{
    [System.Serializable]
    public class CyADStructure
    {
        #region private members

        /// <summary>AD type that determines the type of the payload.</summary>
        private byte m_adType;

        /// <summary>AD data</summary>
        private List<byte> m_adData = new List<byte>();

        #endregion

        #region public properties

        public byte ADType
        {
            get { return m_adType; }
            set { m_adType = value; }
        }
        /// <summary>AD data</summary>
        [XmlIgnore]
        public List<byte> ADData
        {
            // Only a getter is exposed. Callers add bytes to the returned list in place, and the
            // list is swapped out only when XmlData is set.
            get { return m_adData; }
        }

        /// <summary>AD data</summary>
        [XmlElement("ADData")]
        public string XmlData
        {
            get { return CyUtils.ConvertByteListToDirectHexStr(ADData); }
            set { m_adData = CyUtils.ConvertDirectHexStrToByteList(value); }
        }
        /// <summary>
        /// The length counts the type byte plus the payload. For example, a single flags byte gives
        /// 2, and a null list still yields 1.
        /// </summary>
        public byte ADLength
        {
            get
            {
                byte ret = 1;
                if (m_adData != null)
                {
                    ret += (byte)m_adData.Count;
                }
                return ret;
            }
        }
        #endregion
    }
}
