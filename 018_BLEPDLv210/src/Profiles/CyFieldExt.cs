/*
 * Holds one field of a characteristic or descriptor value, built either with defaults or from a
 * parsed field definition, together with its format, length, range, unit and current value. The
 * value lives in one of four places, and ValueType decides which one is read: GeneralValue text
 * for BASIC, EnumValue for ENUM, BitFieldValue for BITFIELD, and ArrayValue or GeneralValue for
 * ARRAY. ConvertFieldValueToByteList turns the current value into bytes padded to the field's
 * length. ChangeDataFormat keeps ValueType, ByteLength and ArrayValue consistent when the format
 * changes. Clone produces an independent deep copy. The enum and additional dictionaries are not
 * kept by XML serialization, but GetEnumDictionary and GetAdditionalValues can rebuild them from
 * the definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BLE_PDL_v2_10.API_Generation;
using System.ComponentModel;

namespace BLE_PDL_v2_10.Profiles
{
    /// <summary>
    /// Only the storage member that matches ValueType is meaningful. The other storage members may
    /// be null or hold stale data after a type change.
    /// </summary>
    [Serializable]
    public class CyFieldExt : ICloneable
    {
        /// <summary>
        /// Selects which value member ConvertFieldValueToByteList reads. Both constructors set it,
        /// and ChangeDataFormat may switch it to or from ARRAY.
        /// </summary>
        private CyEFieldValueType m_valueType;
        private String m_name;
        private int m_enumValue;
        /// <summary>
        /// Stays null unless a BitField item was read or a value was assigned. ConvertBitValueToInt
        /// dereferences it without a null check.
        /// </summary>
        private List<CyBitExt> m_bitFieldValue;
        /// <summary>
        /// Non-null only for ARRAY fields created by the definition constructor or by
        /// ChangeDataFormat. When it is null, an ARRAY field is encoded by parsing GeneralValue
        /// instead.
        /// </summary>
        private List<byte> m_arrayValue;
        /// <summary>
        /// Keys are the integer enum values, and values are their display names.
        /// </summary>
        private Dictionary<int, string> m_enumDictionary;

        private CyEFormats m_format;
        /// <summary>
        /// Holds the byte count of a scalar format. ConvertFieldValueToByteList uses it as the
        /// minimum output length for non-array types.
        /// </summary>
        private int m_byteLength;
        /// <summary>
        /// Stays null unless the definition has a Minimum or Maximum item, so callers must check
        /// for null before reading Range.
        /// </summary>
        private CyFieldRange m_range;
        private CyEFieldUnits m_unit;
        private CyERequirement m_fillRequirement;

        //One-time declared SIG values to be used in combobox of CharacteristicExtControl (Mapped by SpecificationExtController for ease)
        private Dictionary<int, string> m_additionalValues;

        /// <summary>
        /// Name is written as an XML attribute rather than a child element.
        /// </summary>
        [XmlAttribute("Name")]
        public String Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public CyEFormats DataFormat
        {
            get { return m_format; }
            set { m_format = value; }
        }

        public int ByteLength
        {
            get { return m_byteLength; }
            set { m_byteLength = value; }
        }

        public CyFieldRange Range
        {
            get { return m_range; }
            set { m_range = value; }
        }

        /// <summary>
        /// XmlSerializer leaves out any value equal to its DefaultValue. On reading, a missing
        /// element keeps whatever the constructor set.
        /// </summary>
        [DefaultValue(CyEFieldUnits.Unitless)]
        public CyEFieldUnits Unit
        {
            get { return m_unit; }
            set { m_unit = value; }
        }

        [DefaultValue(CyERequirement.Mandatory)]
        public CyERequirement FillRequirement
        {
            get { return m_fillRequirement; }
            set { m_fillRequirement = value; }
        }

        [XmlIgnore]
        public Dictionary<int, string> EnumDictionary
        {
            get { return m_enumDictionary; }
            set { m_enumDictionary = value; }
        }

        public CyEFieldValueType ValueType
        {
            get { return m_valueType; }
            set { m_valueType = value; }
        }

        /// <summary>
        /// Each bit is written as a repeated Bit element with no wrapping list element.
        /// </summary>
        [XmlElement("Bit")]
        public List<CyBitExt> BitFieldValue
        {
            get { return m_bitFieldValue; }
            set{ m_bitFieldValue = value; }
        }

        [DefaultValue(0)]
        public int EnumValue
        {
            get { return m_enumValue; }
            set { m_enumValue = value; }
        }

        /// <summary>
        /// Holds the text form of a BASIC value. It is also the source for ARRAY fields when
        /// ArrayValue is null.
        /// </summary>
        private string m_generalValue = "";
        [DefaultValue("")]
        public string GeneralValue
        {
            get 
            {
                return m_generalValue; 
            }
            set
            {
                m_generalValue = value;
            }
        }

        /// <summary>
        /// Starts true. It is not serialized, so a deserialized field always starts active.
        /// </summary>
        private bool m_active = true;
        

        [DefaultValue(null)]
        public List<byte> ArrayValue
        {
            get { return m_arrayValue; }
            set { m_arrayValue = value; }
        }

        [XmlIgnore]
        public Dictionary<int, string> AdditionalValues
        {
            get { return m_additionalValues; }
            set { m_additionalValues = value; }
        }

        /// VIEW PURPOSE
        [XmlIgnore]
        public bool Active
        {
            get { return m_active; }
            set { m_active = value; }
        }

        /// <summary>
        /// Gives a one-byte uint8 BASIC field. XmlSerializer also needs this parameterless
        /// constructor to deserialize the type.
        /// </summary>
        public CyFieldExt()
        {
            this.Name = "New field";
            this.ValueType = CyEFieldValueType.BASIC;
            this.DataFormat = CyEFormats.uint8;
            this.ByteLength = CyUtils.GetNumBytesInType(this.DataFormat);
        }

        /// <summary>
        /// Builds the field from its definition items in their listed order. A later Format item
        /// overrides an earlier one, and each Enumerations or BitField item replaces the previous
        /// dictionary or bit list.
        /// </summary>
        public CyFieldExt(CyField baseField)
        {
            this.Name = baseField.name;
            this.ValueType = CyEFieldValueType.BASIC;
            this.FillRequirement = baseField.FillRequirement;
            for (int i = 0; i < baseField.ItemsElementName.Length; ++i)
            {
                if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Format)
                {
                    // The cast assumes the item stored beside a Format element is a CyEFormats
                    // value, and it throws if it is not.
                    this.DataFormat = (CyEFormats)baseField.Items[i];
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Enumerations)
                {
                    // When the Enumeration list is null, the dictionary stays empty and ValueType
                    // is not switched to ENUM.
                    CyEnumerationWithReserved enumStruct = (CyEnumerationWithReserved)baseField.Items[i];
                    this.EnumDictionary = new Dictionary<int, string>();

                    if (enumStruct.Enumeration != null)
                    {
                        for (int j = 0; j < enumStruct.Enumeration.Length; ++j)
                        {
                            CyEnumeration enm = enumStruct.Enumeration[j];
                            EnumDictionary.Add(CyUtils.ConvertStrToInt(enm.key), enm.value);
                            if (j == 0)
                            {
                                // The first listed enum key becomes the initial selection.
                                EnumValue = CyUtils.ConvertStrToInt(enm.key);
                            }
                        }
                        this.ValueType = CyEFieldValueType.ENUM;
                    }
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.AdditionalEnumerations)
                {
                    // GetAdditionalValues scans every item again and keeps the last
                    // AdditionalEnumerations entry. Repeated entries therefore all resolve to that
                    // same last one.
                    AdditionalValues = GetAdditionalValues(baseField);
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.BitField)
                {
                    // A null Bit array still leaves an empty list and makes the field BITFIELD, so
                    // ConvertBitValueToInt returns 0 for it.
                    BitFieldValue = new List<CyBitExt>();
                    CyBitfieldBase bitfVal = (CyBitfieldBase)baseField.Items[i];
                    if (bitfVal.Bit != null)
                    {
                        for (int j = 0; j < bitfVal.Bit.Length; ++j)
                        {
                            this.BitFieldValue.Add(new CyBitExt(bitfVal.Bit[j]));
                        }
                    }
                    this.ValueType = CyEFieldValueType.BITFIELD;
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Minimum)
                {
                    // One range object is shared by Minimum and Maximum and created by whichever
                    // comes first. With only a Minimum of 5, the range is 5 to 0 and is marked
                    // declared.
                    if (m_range == null)
                    {
                        m_range = new CyFieldRange();
                    }
                    this.Range.Minimum = Convert.ToDouble(baseField.Items[i]);
                    this.Range.IsDeclared = true;
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Maximum)
                {
                    if (m_range == null)
                    {
                        m_range = new CyFieldRange();
                    }
                    this.Range.Maximum = Convert.ToDouble(baseField.Items[i]);
                    this.Range.IsDeclared = true;
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Unit)
                {
                    Unit = (CyEFieldUnits)baseField.Items[i];
                }
            }
            // The length is computed after the loop, so it reflects the last Format item. With no
            // Format item, it reflects the DataFormat value the field already held.
            this.ByteLength = CyUtils.GetNumBytesInType(this.DataFormat);
            // Repeated or array-format fields turn into arrays, whatever value type was set above.
            // ByteLength then counts elements rather than bytes, starting at 0.
            if (baseField.Repeated || CyUtils.IsFormatArray(this.DataFormat))
            {
                this.ValueType = CyEFieldValueType.ARRAY;
                this.ArrayValue = new List<byte>();
                this.ByteLength = 0;
            }
        }

        public List<byte> ConvertFieldValueToByteList()
        {
            // In the BASIC case and in the ARRAY case without ArrayValue, an out parameter
            // replaces this list.
            List<byte> byteList = new List<byte>();
            // The byte size of the format decides how wide a bitfield or enum value is written.
            int finalByteSize = CyUtils.GetNumBytesInType(this.DataFormat);
            // Non-array types need at least ByteLength bytes. The ARRAY case overrides this below.
            int resultingLength = this.ByteLength;
            switch (this.ValueType)
            {
                case CyEFieldValueType.BASIC:
                    // How malformed text is handled is decided inside
                    // CyUtils.ParseFieldStringValue, and any shortfall is padded afterwards.
                    CyUtils.ParseFieldStringValue(this.GeneralValue, this.DataFormat, out byteList);
                    break;
                case CyEFieldValueType.BITFIELD:
                    // The packed bits are written across the full width of the format, so a uint16
                    // bitfield gives 2 bytes in the order CyUtils.ConvertIntToByteList uses.
                    byteList = CyUtils.ConvertIntToByteList(ConvertBitValueToInt(), finalByteSize);
                    break;
                case CyEFieldValueType.ENUM:
                    if (finalByteSize == 1)
                    {
                        // The cast keeps only the low byte. For example, EnumValue 300 (0x12C) is
                        // written as 44 (0x2C).
                        byteList.Add((byte)this.EnumValue);
                    }
                    else
                    {
                        byteList.AddRange(CyUtils.ConvertIntToByteList(EnumValue, finalByteSize));
                    }
                    break;
                case CyEFieldValueType.ARRAY:
                    if (this.ArrayValue != null)
                    {
                        // The bytes are copied, so the returned list does not alias ArrayValue.
                        byteList.AddRange(ArrayValue);
                    }
                    else
                    {
                        // The element width in bits is passed so the text can be split into
                        // elements of that size.
                        CyUtils.ConvertStringArrayToByteList(this.GeneralValue, CyUtils.GetNumBitsInType(this.DataFormat), out byteList);
                    }
                    // For arrays the length is bits per element times element count, rounded up to
                    // whole bytes. For example, 12-bit elements with ByteLength 3 give 36 bits,
                    // which is 5 bytes.
                    resultingLength = (int)Math.Ceiling(CyUtils.GetNumBitsInType(this.DataFormat) * this.ByteLength / 8.0);
                    break;
            }
            // Shorter results are padded with zero bytes up to the required length; longer ones
            // are never truncated.
            for (int i = byteList.Count; i < resultingLength; ++i)
            {
                // For example, a uint16 value whose parse yields a single byte gets one zero byte
                // appended, giving 2 bytes.
                byteList.Add(0);
            }
            return byteList;
        }

        /// <summary>
        /// Each bit entry is written at its index and width; entries that overlap are overwritten
        /// by later ones.
        /// </summary>
        public UInt32 ConvertBitValueToInt()
        {
            // Bits not covered by any entry stay 0.
            UInt32 bitValue = 0;
            for (int i = 0; i < this.BitFieldValue.Count; ++i)
            {
                CyBitExt tempBit = this.BitFieldValue[i];
                // Each entry's Value is cast to UInt32 before CyUtils.SetBits places Size bits at
                // Index.
                bitValue = CyUtils.SetBits(bitValue, tempBit.Index, tempBit.Size, (UInt32)tempBit.Value);
            }
            return bitValue;
        }

        /// <summary>
        /// Reads the definition without touching EnumDictionary. It returns null for non-ENUM
        /// fields or when no Enumerations item exists. When there are several such items, the last
        /// one wins.
        /// </summary>
        public Dictionary<int, string> GetEnumDictionary(CyField baseField)
        {
            if (this.ValueType != CyEFieldValueType.ENUM)
            {
                return null;
            }
            Dictionary<int, string> temp = null;
            for (int i = 0; i < baseField.ItemsElementName.Length; ++i)
            {
                if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Enumerations)
                {
                    CyEnumerationWithReserved enumStruct = (CyEnumerationWithReserved)baseField.Items[i];
                    temp = new Dictionary<int, string>();
                    if (enumStruct.Enumeration != null)
                    {
                        for (int j = 0; j < enumStruct.Enumeration.Length; ++j)
                        {
                            CyEnumeration enm = enumStruct.Enumeration[j];
                            // Duplicate keys in the definition make Add throw here and in
                            // GetAdditionalValues.
                            temp.Add(CyUtils.ConvertStrToInt(enm.key), enm.value);
                        }
                    }
                }
            }
            return temp;
        }

        /// <summary>
        /// Returns null when the definition has no AdditionalEnumerations item, and the last such
        /// item wins. A non-null result may still be empty.
        /// </summary>
        public Dictionary<int, string> GetAdditionalValues(CyField baseField)
        {
            Dictionary<int, string> res = null;
            for (int i = 0; i < baseField.ItemsElementName.Length; ++i)
            {
                if (baseField.ItemsElementName[i] == CyEItemsChoiceType.AdditionalEnumerations)
                {
                    CyFieldAdditionalValues additionalStruct = (CyFieldAdditionalValues)baseField.Items[i];
                    res = new Dictionary<int, string>();
                    if (additionalStruct.Enumeration != null)
                    {
                        for (int j = 0; j < additionalStruct.Enumeration.Length; ++j)
                        {
                            CyEnumeration enm = additionalStruct.Enumeration[j];
                            res.Add(CyUtils.ConvertStrToInt(enm.key), enm.value);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Only the keys of AdditionalValues are matched, never the display names.
        /// </summary>
        public bool HasAdditionalValue(string value)
        {
            if (AdditionalValues == null || AdditionalValues.Count == 0)
            {
                return false;
            }
            int intVal;
            // Only integer text can match; other input returns false.
            if (int.TryParse(value, out intVal))
            {
                if (AdditionalValues.ContainsKey(intVal))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the enum choices with the characteristics keyed by tree ID. When two share an
        /// ID, the first one is kept.
        /// </summary>
        public void UpdateEnumDictionaryWithCharacteristics(List<CyProfileTreeItem> charList)
        {
            // The dictionary is cleared in place, so any other holder of the same reference sees
            // the new contents. A clone holds its own copy.
            if (this.EnumDictionary != null)
            {
                EnumDictionary.Clear();
            }
            else
            {
                this.EnumDictionary = new Dictionary<int, string>();
            }
            // Tree IDs become the enum keys and display names become the labels, in list order. An
            // empty list leaves an empty dictionary.
            for (int i = 0; i < charList.Count; ++i)
            {
                if (!EnumDictionary.ContainsKey(charList[i].ID))
                {
                    EnumDictionary.Add(charList[i].ID, charList[i].DisplayName);
                }
            }
        }

        /// <summary>
        /// DataFormat is set first so that ByteLength and the array check both use the new format.
        /// </summary>
        public void ChangeDataFormat(CyEFormats newFormat)
        {
            this.DataFormat = newFormat;
            this.ByteLength = CyUtils.GetNumBytesInType(this.DataFormat);
            // Moving into an array format keeps existing array bytes. Moving out of one drops them
            // and goes back to BASIC, even when the field was an enum or bitfield before it became
            // an array.
            if (CyUtils.IsFormatArray(this.DataFormat))
            {
                // An array starts with zero elements. Existing ArrayValue bytes are kept when
                // moving between array formats.
                this.ValueType = CyEFieldValueType.ARRAY;
                this.ByteLength = 0;
                if (this.ArrayValue == null)
                {
                    this.ArrayValue = new List<byte>();
                }
            }
            else
            {
                if (this.ValueType == CyEFieldValueType.ARRAY)
                {
                    // An enum or bitfield field stays as it is when moving between scalar formats.
                    // Only a field leaving ARRAY is reset.
                    this.ValueType = CyEFieldValueType.BASIC;
                    this.ArrayValue = null;
                }
            }
        }
        
        #region ICLONABLE

        /// <summary>
        /// Value-type members and strings need no extra copying. Every reference member that can be
        /// changed is copied below.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone shares references, so ranges, dictionaries, lists and bits are
            // copied again below to keep the clone independent.
            CyFieldExt newField = (CyFieldExt)MemberwiseClone();
            if (Range != null)
            {
                // CyFieldRange.Clone is a memberwise copy, which is enough because it holds only
                // doubles and a flag.
                newField.Range = (CyFieldRange)this.Range.Clone();
            }

            if (EnumDictionary != null)
            {
                newField.EnumDictionary = new Dictionary<int, string>(EnumDictionary);
            }

            if (ArrayValue != null)
            {
                newField.ArrayValue = new List<byte>(ArrayValue);
            }
            if (AdditionalValues != null)
            {
                newField.AdditionalValues = new Dictionary<int, string>(AdditionalValues);
            }
            if (BitFieldValue != null)
            {
                // A new list is needed, and each bit is cloned through its own Clone, so editing a
                // bit in the copy leaves the source unchanged.
                newField.BitFieldValue = new List<CyBitExt>();
                for (int i = 0; i < BitFieldValue.Count; ++i)
                {
                    newField.BitFieldValue.Add((CyBitExt)BitFieldValue[i].Clone());
                }
            }
            return newField;
        }
        #endregion
    }
}
