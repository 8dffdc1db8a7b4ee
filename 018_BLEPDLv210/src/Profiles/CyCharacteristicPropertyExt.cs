/*
 * Holds one GATT characteristic property together with two flags saying whether it is present and
 * whether it is mandatory; all three are stored as XML attributes. GetValue folds a list of these
 * into a single properties byte by OR-ing the bit of each present entry, and also builds a
 * comma-separated list of their long names. GetName supplies the long and short names for each
 * property type, and Clone gives an independent copy because every field is a value type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BLE_PDL_v2_10.Profiles
{
    /* This class extends Characteristic Properties information. */
    [Serializable]
    public class CyCharacteristicPropertyExt : ICloneable
    {
        #region Members

        private CyECharacteristicProperties m_propertyType;
        private Boolean m_present;
        private Boolean m_mandatory;

        #endregion

        /// <summary>
        /// Characteristic Property type.
        /// </summary>
        [XmlAttribute("Type")]
        public CyECharacteristicProperties PropertyType
        {
            get { return m_propertyType; }
            set { m_propertyType = value; }
        }

        /// <summary>
        /// Property is present flag.
        /// </summary>
        [XmlAttribute]
        public Boolean Present
        {
            get { return m_present; }
            set { m_present = value; }
        }

        /// <summary>
        /// Property is mandatory flag.
        /// </summary>
        [XmlAttribute]
        public Boolean Mandatory
        {
            get { return m_mandatory; }
            set { m_mandatory = value; }
        }

        #region Creation

        public CyCharacteristicPropertyExt()
        { }

        /// <summary>
        /// Mandatory is true only for CyEPropertyRequirements.Mandatory, and Present starts out
        /// equal to it. A mandatory property is therefore switched on from the start, while
        /// optional or excluded ones start switched off.
        /// </summary>
        public CyCharacteristicPropertyExt(CyECharacteristicProperties propType, CyEPropertyRequirements requirement)
        {
            this.PropertyType = propType;
            this.Mandatory = (requirement == CyEPropertyRequirements.Mandatory) ? true : false;
            this.Present = this.Mandatory;
        }

        #endregion

        public String GetName(out String shortName)
        {
            return GetName(this.PropertyType, out shortName);
        }

        /// <summary>
        /// Any property type not listed in the switch leaves both names as empty strings, so
        /// callers receive "" rather than an exception.
        /// </summary>
        public static String GetName(CyECharacteristicProperties propertyType, out String shortName)
        {
            String propName = "";
            shortName = "";

            switch (propertyType)
            {
                case CyECharacteristicProperties.BROADCAST:
                    propName = "Broadcast";
                    shortName = "br";
                    break;
                case CyECharacteristicProperties.READ:
                    propName = "Read";
                    shortName = "rd";
                    break;
                case CyECharacteristicProperties.WRITE_WITHOUT_RESPONSE:
                    propName = "WriteWithoutResponse";
                    shortName = "wwr";
                    break;
                case CyECharacteristicProperties.WRITE:
                    propName = "Write";
                    shortName = "wr";
                    break;
                case CyECharacteristicProperties.NOTIFY:
                    propName = "Notify";
                    shortName = "ntf";
                    break;
                case CyECharacteristicProperties.INDICATE:
                    propName = "Indicate";
                    shortName = "ind";
                    break;
                case CyECharacteristicProperties.AUTHENTICATED_SIGNED_WRITES:
                    propName = "SignedWrite";
                    shortName = "asw";
                    break;
                case CyECharacteristicProperties.RELIABLE_WRITE:
                    propName = "ReliableWrite";
                    shortName = "rwr";
                    break;
                case CyECharacteristicProperties.WRITABLE_AUXILIARIES:
                    propName = "WritableAuxiliaries";
                    shortName = "wa";
                    break;
            }
            return propName;
        }

        #region Value Modifiers

        /// <summary>
        /// The enum value itself is cast to a byte and used as the bit mask. RELIABLE_WRITE and
        /// WRITABLE_AUXILIARIES both map to the single bit 0x80 instead, so either one, or both,
        /// contribute only that one bit.
        /// </summary>
        public byte GetPropertyBitValue()
        {
            byte bValue;
            if (this.PropertyType == CyECharacteristicProperties.RELIABLE_WRITE ||
                this.PropertyType == CyECharacteristicProperties.WRITABLE_AUXILIARIES)
            {
                bValue = 0x80;
            }
            else
            {
                bValue = (byte)this.PropertyType;
            }

            return bValue;
        }

        /// <summary>
        /// Entries that are not present are skipped entirely. For example, if only ReliableWrite
        /// and WritableAuxiliaries are present, the result is 0x80 and comment becomes
        /// "ReliableWrite,WritableAuxiliaries". An empty list gives 0x00 and an empty comment.
        /// Whatever the caller passed in comment is always overwritten.
        /// </summary>
        public static byte GetValue(List<CyCharacteristicPropertyExt> propertyList, ref String comment)
        {
            byte value = 0x00;
            String propName = null;
            List<string> aPropList = new List<string>();

            for (int i = 0; i < propertyList.Count; i++)
            {
                CyCharacteristicPropertyExt prop = propertyList[i];
                if (propertyList[i].Present)
                {
                    value |= prop.GetPropertyBitValue();
                    prop.GetName(out propName);
                    aPropList.Add(propName);
                }
            }
            // Names are joined in list order, so the comment follows the order of propertyList
            // rather than the order of the bits.
            comment = String.Join(",", aPropList.ToArray());

            return value;
        }

        #endregion

        #region ICloneable

        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
