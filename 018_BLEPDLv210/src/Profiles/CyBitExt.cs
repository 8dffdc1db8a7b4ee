/*
 * Wraps one bitfield entry read from CyBitfieldBitBase: its name, starting bit, width, value and
 * the named values it can take. The converting constructor parses the index and size text and
 * copies the first enumeration group into EnumList, which is the part XML serialization stores.
 * EnumDictionary is derived from that list through CyUtils each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BLE_PDL_v2_10.Profiles
{
    /* This class is built from the auto-generated CyBitfieldBitBase class and provides bitfield enumeration list as Dictionary<> structure. */
    [Serializable]
    public class CyBitExt :
        ICloneable
    {
        #region Members

        private string m_name = null;
        private byte m_index = 0;
        private byte m_size = 0;
        private int m_value = 0;
        /// <summary>
        /// This is null after the parameterless constructor and a list (possibly empty) after the
        /// converting one. Clone copies it rather than sharing it.
        /// </summary>
        private List<CyEnumeration> m_enumList = null;

        #endregion

        /// <summary>
        /// Name of bitfield.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Starting bit index of bitfield.
        /// </summary>
        public byte Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        /// <summary>
        /// Size of bitfield.
        /// </summary>
        public byte Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        /// <summary>
        /// Bitfield value.
        /// </summary>
        public int Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Bitfield enumerations as Dictionary.
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, string> EnumDictionary
        {
            // Computed from EnumList on every read. XmlIgnore keeps it out of the serialized
            // output, which holds only the list.
            get
            {
                return CyUtils.ConvertListToDictionary(m_enumList, false);
            }
        }

        /// <summary>
        /// Bitfield enumerations as list of CyEnumeration class.
        /// </summary>
        [XmlArray("Enumerations")]
        public List<CyEnumeration> EnumList
        {
            get { return m_enumList; }
            set { m_enumList = value; }
        }

        #region Creation

        public CyBitExt()
        { }

        public CyBitExt(CyBitfieldBitBase bit)
        {
            Name = bit.name;

            byte uTemp;
            // Text that is missing, non-numeric or outside 0 to 255 fails TryParse and leaves
            // Index at 0. The same holds for Size below.
            if (Byte.TryParse(bit.index, out uTemp))
            {
                Index = uTemp;
            }

            if (Byte.TryParse(bit.size, out uTemp))
            {
                Size = uTemp;
            }

            m_enumList = new List<CyEnumeration>();
            // Only the first Enumerations group is read and any later groups are ignored. When
            // there is no group, the list stays empty rather than null.
            if (bit.Enumerations != null &&
                bit.Enumerations.Length > 0 &&
                bit.Enumerations[0].Enumeration != null)
            {
                for (int i = 0; i < bit.Enumerations[0].Enumeration.Length; i++)
                {
                    CyEnumeration e = bit.Enumerations[0].Enumeration[i];
                    EnumList.Add(e);
                }
            }
        }

        #endregion

        #region ICloneable

        public object Clone()
        {
            // Copying the list means adding or removing items on the clone leaves the source list
            // untouched. The CyEnumeration objects themselves are still shared between the two.
            CyBitExt bit = (CyBitExt)this.MemberwiseClone();
            if (m_enumList != null)
            {
                bit.m_enumList = new List<CyEnumeration>(m_enumList);
            }
            return bit;
        }

        #endregion

    }
}
