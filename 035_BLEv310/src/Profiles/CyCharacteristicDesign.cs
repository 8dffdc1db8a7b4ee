/*
 * Models the editable form of a characteristic: its fields, bit groups, properties, value ranges
 * and attribute permissions. CyFieldExt is built from a schema CyField. It walks the field's item
 * list to pick a value kind (basic, enum, bitfield or array) and the data format.
 * ConvertFieldValueToByteList then turns the current value into bytes, padded with zeros up to
 * ByteLength. CyBitExt entries hold the bit groups that ConvertBitValueToInt packs into one
 * integer. CyCharacteristicPropertyExt maps each property to names and a bit and ORs the present
 * ones into a property byte, while CyAttributePermission derives access from those properties,
 * copies security settings from a mode and level, and packs everything into a permission byte.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NorleNo.Extensions.Common;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// Field of a characteristic value. ValueType decides which member holds the current value:
    /// GeneralValue for BASIC, EnumValue for ENUM, BitFieldValue for BITFIELD, and ArrayValue (or
    /// GeneralValue as a fallback) for ARRAY.
    /// </summary>
    [Serializable]
    public class CyFieldExt
    {
        /// <summary>
        /// Starts as an empty string, matching the DefaultValue("") on GeneralValue, so
        /// XmlSerializer leaves an untouched value out of the saved XML.
        /// </summary>
        string m_generalValue = "";
        /// <summary>
        /// Not serialized (Active is XmlIgnore), so every object that is created or loaded starts
        /// active because of this initializer.
        /// </summary>
        bool m_active = true;

        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name
        {
            get { return this.m_name; }
            set { this.m_name = value; }
        }
        
        public CyEFormats DataFormat
        {
            get { return this.m_format; }
            set { this.m_format = value; }
        }

        public int ByteLength
        {
            get { return this.m_byteLength; }
            set { this.m_byteLength = value; }
        }

        public CyFieldRange Range
        {
            get { return this.m_range; }
            set { this.m_range = value; }
        }

        [System.ComponentModel.DefaultValue(CyEUnitUri.Unitless)]
        public CyEUnitUri Unit
        {
            get { return this.m_unit; }
            set { this.m_unit = value; }
        }

        [System.ComponentModel.DefaultValue(CyERequirement.Mandatory)]
        public CyERequirement FillRequirement
        {
            get { return this.m_fillRequirement; }
            set { this.m_fillRequirement = value; }
        }

        /// <summary>
        /// Not persisted. It is rebuilt from the schema by the CyField constructor or
        /// GetEnumDictionary, or from a characteristic list by
        /// UpdateEnumDictionaryWithCharacteristics.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<int, string> EnumDictionary
        {
            get { return this.m_enumDictionary; }
            set { this.m_enumDictionary = value; }
        }

        public CyEFieldValueType ValueType
        {
            get { return this.m_valueType; }
            set { this.m_valueType = value; }
        }

        /// <summary>
        /// Each bit group is written as a repeated "Bit" element directly under the field, with no
        /// wrapper element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Bit")]
        public List<CyBitExt> BitFieldValue
        {
            get { return this.m_bitFieldValue; }
            set { this.m_bitFieldValue = value; }
        }

        [System.ComponentModel.DefaultValue(0)]
        public int EnumValue
        {
            get { return this.m_enumValue; }
            set { this.m_enumValue = value; }
        }

        [System.ComponentModel.DefaultValue("")]
        public string GeneralValue
        {
            get { return this.m_generalValue; }
            set
            {
                this.m_generalValue = value;
            }
        }

        /// <summary>
        /// A null value has meaning here: for an ARRAY field, ConvertFieldValueToByteList falls
        /// back to parsing GeneralValue when this list is null.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public List<byte> ArrayValue
        {
            get { return this.m_arrayValue; }
            set { this.m_arrayValue = value; }
        }

        /// <summary>
        /// Not persisted; filled from the schema's AdditionalValues item in the CyField constructor
        /// and read by HasAdditionalValue.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<int, string> AdditionalValues
        {
            get { return this.m_additionalValues; }
            set { this.m_additionalValues = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool Active
        {
            get { return this.m_active; }
            set { this.m_active = value; }
        }

        
        CyEFieldValueType m_valueType;
        string m_name;
        int m_enumValue;
        List<CyBitExt> m_bitFieldValue;
        List<byte> m_arrayValue;
        Dictionary<int, string> m_enumDictionary;

        CyEFormats m_format;
        int m_byteLength;
        CyFieldRange m_range;
        CyEUnitUri m_unit;
        CyERequirement m_fillRequirement;
        Dictionary<int, string> m_additionalValues;

        /// <summary>
        /// A new field is a BASIC uint8 value. ByteLength is taken from the format through CyUtils,
        /// so it stays consistent with what ChangeDataFormat would compute.
        /// </summary>
        public CyFieldExt()
        {
            this.Name = "New field";
            this.ValueType = CyEFieldValueType.BASIC;
            this.DataFormat = CyEFormats.uint8;
            this.ByteLength = CyUtils.GetNumBytesInType(this.DataFormat);
        }

        /// <summary>
        /// Builds the field from a schema field. ValueType starts as BASIC and any later item may
        /// replace it: an Enumerations item that has entries sets ENUM, and a BitField item sets
        /// BITFIELD, so the last of these in the list wins. The array check after the loop
        /// overrides all of them.
        /// </summary>
        public CyFieldExt(CyField baseField)
        {
            this.Name = baseField.name;
            this.ValueType = CyEFieldValueType.BASIC;
            this.FillRequirement = baseField.FillRequirement;
            // ItemsElementName and Items are parallel arrays. The name at index i says how the
            // object at Items[i] must be cast, so Items must be at least as long as
            // ItemsElementName.
            for (int i = 0; i < baseField.ItemsElementName.Length; i++)
            {
                if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Format)
                {
                    this.DataFormat = (CyEFormats) baseField.Items[i];
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Enumerations)
                {
                    // Keys are converted to int. A repeated key makes Dictionary.Add throw
                    // ArgumentException. EnumValue is set to the first listed key, so a new enum
                    // field starts on its first choice.
                    CyEnumerationWithReserved list = (CyEnumerationWithReserved) baseField.Items[i];
                    this.EnumDictionary = new Dictionary<int, string>();
                    if (list.Enumeration != null)
                    {
                        for (int k = 0; k < list.Enumeration.Length; k++)
                        {
                            CyEnumeration enumeration = list.Enumeration[k];
                            this.EnumDictionary.Add(CyUtils.ConvertStrToInt(enumeration.key), enumeration.value);
                            if (k == 0)
                            {
                                this.EnumValue = CyUtils.ConvertStrToInt(enumeration.key);
                            }
                        }
                        // Set only when the Enumeration array is non-null. An empty, non-null
                        // array still gives ENUM, but with an empty dictionary and EnumValue left
                        // at 0.
                        this.ValueType = CyEFieldValueType.ENUM;
                    }
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.AdditionalValues)
                {
                    // GetAdditionalValues scans the whole item list again rather than using
                    // Items[i]. If several AdditionalValues items exist, the last one fills the
                    // dictionary each time.
                    this.AdditionalValues = this.GetAdditionalValues(baseField);
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.BitField)
                {
                    // The list is created even when Bit is null. ConvertBitValueToInt then sees an
                    // empty list and returns 0 instead of failing.
                    this.BitFieldValue = new List<CyBitExt>();
                    CyBitfieldBase base2 = (CyBitfieldBase) baseField.Items[i];
                    if (base2.Bit != null)
                    {
                        for (int j = 0; j < base2.Bit.Length; j++)
                        {
                            this.BitFieldValue.Add(new CyBitExt(base2.Bit[j]));
                        }
                    }
                    this.ValueType = CyEFieldValueType.BITFIELD;
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Minimum)
                {
                    // The range is created on first use, so a Minimum alone or a Maximum alone
                    // marks it declared. The other bound stays 0 from the CyFieldRange
                    // constructor; for example, only Maximum 100 gives a declared range of 0..100.
                    if (this.m_range == null)
                    {
                        this.m_range = new CyFieldRange();
                    }
                    this.Range.Minimum = Convert.ToDouble(baseField.Items[i]);
                    this.Range.IsDeclared = true;
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Maximum)
                {
                    if (this.m_range == null)
                    {
                        this.m_range = new CyFieldRange();
                    }
                    this.Range.Maximum = Convert.ToDouble(baseField.Items[i]);
                    this.Range.IsDeclared = true;
                }
                else if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Unit)
                {
                    this.Unit = (CyEUnitUri) baseField.Items[i];
                }
            }
            // Computed after the loop because the Format item can appear anywhere in the list. If
            // no Format item exists, DataFormat keeps the enum's default value.
            this.ByteLength = CyUtils.GetNumBytesInType(this.DataFormat);
            // Repeated fields and array formats hold a variable number of bytes. Setting
            // ByteLength to 0 turns off the zero padding in ConvertFieldValueToByteList, so the
            // output length is just the number of bytes held.
            if (baseField.Repeated || CyUtils.IsFormatArray(this.DataFormat))
            {
                this.ValueType = CyEFieldValueType.ARRAY;
                this.ArrayValue = new List<byte>();
                this.ByteLength = 0;
            }
        }

        /// <summary>
        /// Produces the field's bytes according to ValueType, then appends zeros until the list
        /// reaches ByteLength. A longer result is never cut down. The err values from the CyUtils
        /// helpers are not checked here, and the output list is used as returned.
        /// </summary>
        public List<byte> ConvertFieldValueToByteList()
        {
            List<byte> fieldValue = new List<byte>();
            // Width of one element of the format. ENUM and BITFIELD values are written at this
            // width, and ARRAY text is split into elements of this size.
            int numBytesInType = CyUtils.GetNumBytesInType(this.DataFormat);
            CyCustErr err;
            switch (this.ValueType)
            {
                case CyEFieldValueType.BASIC:
                    err = CyUtils.ParseFieldStringValue(this.GeneralValue, this.DataFormat, out fieldValue);
                    break;

                case CyEFieldValueType.BITFIELD:
                {
                    // All bit groups are packed into one uint, which is then written as
                    // numBytesInType bytes. Byte order is whatever ConvertIntToByteList produces.
                    uint bitVal = this.ConvertBitValueToInt();
                    fieldValue = CyUtils.ConvertIntToByteList(bitVal, numBytesInType);
                    break;
                }
                case CyEFieldValueType.ENUM:
                    // A one-byte enum is cast straight to byte, which keeps only the low 8 bits
                    // (for example, 0x1FF becomes 0xFF). Wider formats go through the
                    // integer-to-bytes helper.
                    if (numBytesInType != 1)
                    {
                        fieldValue.AddRange(CyUtils.ConvertIntToByteList(this.EnumValue, numBytesInType));
                    }
                    else
                    {
                        fieldValue.Add((byte) this.EnumValue);
                    }
                    break;

                case CyEFieldValueType.ARRAY:
                    // Bytes already held in ArrayValue take priority. GeneralValue is parsed only
                    // when ArrayValue is null.
                    if (this.ArrayValue != null)
                    {
                        fieldValue.AddRange(this.ArrayValue);
                    }
                    else
                    {
                        err = CyUtils.ConvertStringArrayToByteList(this.GeneralValue, numBytesInType, out fieldValue);
                    }
                    break;
            }
            // Example: ByteLength 4 and a parse that produced 2 bytes gives 2 appended zero bytes.
            // An ARRAY field has ByteLength 0, so nothing is added.
            for (int i = fieldValue.Count; i < this.ByteLength; i++)
            {
                fieldValue.Add(0);
            }
            return fieldValue;
        }

        /// <summary>
        /// Starts from 0 and writes each bit group's Value into Size bits starting at Index, in
        /// list order. BitFieldValue must not be null because Count is read directly. A negative
        /// Value is cast to uint unchanged in its bits.
        /// </summary>
        public uint ConvertBitValueToInt()
        {
            uint value = 0;
            for (int i = 0; i < this.BitFieldValue.Count; i++)
            {
                CyBitExt ext = this.BitFieldValue[i];
                value = CyUtils.SetBits(value, ext.Index, ext.Size, (uint) ext.Value);
            }
            return value;
        }

        /// <summary>
        /// Returns null unless the field is an ENUM. Otherwise it rebuilds a fresh dictionary from
        /// the schema's Enumerations item: null if there is no such item, and the last one if there
        /// are several. It does not assign EnumDictionary.
        /// </summary>
        public Dictionary<int, string> GetEnumDictionary(CyField baseField)
        {
            if (this.ValueType != CyEFieldValueType.ENUM)
            {
                return null;
            }
            Dictionary<int, string> dictionary = null;
            for (int i = 0; i < baseField.ItemsElementName.Length; i++)
            {
                if (baseField.ItemsElementName[i] == CyEItemsChoiceType.Enumerations)
                {
                    CyEnumerationWithReserved list = (CyEnumerationWithReserved) baseField.Items[i];
                    dictionary = new Dictionary<int, string>();
                    if (list.Enumeration != null)
                    {
                        for (int j = 0; j < list.Enumeration.Length; j++)
                        {
                            CyEnumeration enumeration = list.Enumeration[j];
                            dictionary.Add(CyUtils.ConvertStrToInt(enumeration.key), enumeration.value);
                        }
                    }
                }
            }
            return dictionary;
        }
        /// <summary>
        /// Same scan as GetEnumDictionary but for AdditionalValues, and without the value-type
        /// check, so it works for any kind of field. A repeated key makes Add throw.
        /// </summary>
        public Dictionary<int, string> GetAdditionalValues(CyField baseField)
        {
            Dictionary<int, string> dictionary = null;
            for (int i = 0; i < baseField.ItemsElementName.Length; i++)
            {
                if (baseField.ItemsElementName[i] == CyEItemsChoiceType.AdditionalValues)
                {
                    CyFieldAdditionalValues values = (CyFieldAdditionalValues)baseField.Items[i];
                    dictionary = new Dictionary<int, string>();
                    if (values.Enumeration != null)
                    {
                        for (int j = 0; j < values.Enumeration.Length; j++)
                        {
                            CyEnumeration enumeration = values.Enumeration[j];
                            dictionary.Add(CyUtils.ConvertStrToInt(enumeration.key), enumeration.value);
                        }
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// The value must be a plain decimal integer string for int.TryParse. For example, with
        /// AdditionalValues {255: "Unknown"}, "255" returns true, while "0xFF" or "abc" return
        /// false.
        /// </summary>
        public bool HasAdditionalValue(string value)
        {
            if (this.AdditionalValues == null || this.AdditionalValues.Count == 0)
            {
                return false;
            }
             int intValue;
             if (int.TryParse(value, out intValue))
             {
                 return (this.AdditionalValues.ContainsKey(intValue));
             }
            return false;
        }

        /// <summary>
        /// An existing dictionary is cleared and reused, not replaced, so any other holder of the
        /// same reference sees the new entries. Items are keyed by ID; when IDs repeat, the first
        /// item is kept and later ones are skipped.
        /// </summary>
        public void UpdateEnumDictionaryWithCharacteristics(List<CyProfileTreeItem> charList)
        {
            if (this.EnumDictionary != null)
            {
                this.EnumDictionary.Clear();
            }
            else
            {
                this.EnumDictionary = new Dictionary<int, string>();
            }
            for (int i = 0; i < charList.Count; i++)
            {
                var item = charList[i];
                if (!this.EnumDictionary.ContainsKey(item.ID))
                {
                    this.EnumDictionary.Add(item.ID, item.DisplayName);
                }
            }
        }

        /// <summary>
        /// Changing to an array format switches the field to ARRAY with ByteLength 0 and keeps any
        /// bytes already in ArrayValue. Leaving an array format while the field is ARRAY turns it
        /// back into BASIC and drops the array bytes. ENUM and BITFIELD fields keep their kind and
        /// only get the new width.
        /// </summary>
        public void ChangeDataFormat(CyEFormats newFormat)
        {
            this.DataFormat = newFormat;
            this.ByteLength = CyUtils.GetNumBytesInType(this.DataFormat);
            if (CyUtils.IsFormatArray(this.DataFormat))
            {
                this.ValueType = CyEFieldValueType.ARRAY;
                this.ByteLength = 0;
                if (this.ArrayValue == null)
                {
                    this.ArrayValue = new List<byte>();
                }
            }
            else if (this.ValueType == CyEFieldValueType.ARRAY)
            {
                this.ValueType = CyEFieldValueType.BASIC;
                this.ArrayValue = null;
            }
        }
    }

    /// <summary>
    /// One bit group of a bitfield: the starting bit Index, the width Size in bits, the current
    /// Value, and optional names for its values.
    /// </summary>
    [Serializable]
    public class CyBitExt
    {
        string m_name;
        byte m_index;
        byte m_size;
        int m_value;
        List<CyEnumeration> m_enumList;

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public byte Index
        {
            get { return this.m_index; }
            set { this.m_index = value; }
        }

        public byte Size
        {
            get { return this.m_size; }
            set { this.m_size = value; }
        }

        public int Value
        {
            get { return this.m_value; }
            set { this.m_value = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<int, string> EnumDictionary
        {
            get
            {
                // Built again from m_enumList on every read and not cached, so changes made to
                // EnumList appear on the next read.
                return CyUtils.ConvertListToDictionary(this.m_enumList, false);
            }
        }

        /// <summary>
        /// Saved as an "Enumerations" wrapper element that holds the list entries.
        /// </summary>
        [System.Xml.Serialization.XmlArray("Enumerations")]
        public List<CyEnumeration> EnumList
        {
            get { return this.m_enumList; }
            set { this.m_enumList = value; }
        }
        public CyBitExt()
        {
        }

        /// <summary>
        /// Constructor intenting to use when create CyBitExt from CyBitfieldBitBase
        /// </summary>
        public CyBitExt(CyBitfieldBitBase bit)
        {
            // The index and size strings are parsed as bytes. Text that does not parse, or a
            // number outside 0..255 such as "300" or "-1", leaves the value at 0.
            this.Name = bit.name;
            byte tempVal;
            if (byte.TryParse(bit.index, out tempVal))
            {
                this.Index = tempVal;
            }
            if (byte.TryParse(bit.size, out tempVal))
            {
                this.Size = tempVal;
            }
            this.m_enumList = new List<CyEnumeration>();
            // Only the first Enumerations entry of the schema bit is read. Its enumeration objects
            // are added to the list as the same references, not as new objects.
            if (bit.Enumerations != null && bit.Enumerations.Length > 0 && bit.Enumerations[0].Enumeration != null)
            {
                for (int i = 0; i < bit.Enumerations[0].Enumeration.Length; i++)
                {
                    CyEnumeration enumeration = bit.Enumerations[0].Enumeration[i];
                    this.EnumList.Add(enumeration);
                }
            }
        }

    }

    /// <summary>
    /// One characteristic property, with whether it is currently selected (Present) and whether the
    /// schema requires it (Mandatory).
    /// </summary>
    [Serializable]
    public class CyCharacteristicPropertyExt
    {
        CyECharacteristicProperties m_propertyType;
        bool m_present;
        bool m_mandatory;

        [System.Xml.Serialization.XmlAttribute("Type")]
        public CyECharacteristicProperties PropertyType
        {
            get { return this.m_propertyType; }
            set { this.m_propertyType = value; }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public bool Present
        {
            get { return this.m_present; }
            set { this.m_present = value; }
        }

        [System.Xml.Serialization.XmlAttribute()]
        public bool Mandatory
        {
            get { return this.m_mandatory; }
            set { this.m_mandatory = value; }
        }

        public CyCharacteristicPropertyExt()
        {
        }

        /// <summary>
        /// Mandatory properties start as present and optional ones start as absent.
        /// </summary>
        public CyCharacteristicPropertyExt(CyECharacteristicProperties propType, CyEPropertyRequirements requirement)
        {
            this.PropertyType = propType;
            this.Mandatory = (requirement == CyEPropertyRequirements.Mandatory);
            this.Present = this.Mandatory;
        }

        public string GetName(out string shortName)
        {
            return GetName(this.PropertyType, out shortName);
        }

        /// <summary>
        /// Returns the display name and sets a short tag. Any enum value not handled by the switch
        /// gives two empty strings.
        /// </summary>
        public static string GetName(CyECharacteristicProperties propertyType, out string shortName)
        {
            string name = "";
            shortName = "";
            switch (propertyType)
            {
                case CyECharacteristicProperties.BROADCAST:
                    name = "Broadcast";
                    shortName = "br";
                    break;

                case CyECharacteristicProperties.READ:
                    name = "Read";
                    shortName = "rd";
                    break;

                case CyECharacteristicProperties.WRITE_WITHOUT_RESPONSE:
                    name = "WriteWithoutResponse";
                    shortName = "wwr";
                    break;

                case CyECharacteristicProperties.WRITE:
                    name = "Write";
                    shortName = "wr";
                    break;

                case CyECharacteristicProperties.NOTIFY:
                    name = "Notify";
                    shortName = "ntf";
                    break;

                case CyECharacteristicProperties.INDICATE:
                    name = "Indicate";
                    shortName = "ind";
                    break;

                case CyECharacteristicProperties.AUTHENTICATED_SIGNED_WRITES:
                    name = "SignedWrite";
                    shortName = "asw";
                    break;

                case CyECharacteristicProperties.RELIABLE_WRITE:
                    name = "ReliableWrite";
                    shortName = "rwr";
                    break;

                case CyECharacteristicProperties.WRITABLE_AUXILIARIES:
                    name = "WritableAuxiliaries";
                    shortName = "wa";
                    break;
            }
            return name;
        }



        /// <summary>
        /// For most properties the enum value itself is the bit mask. RELIABLE_WRITE and
        /// WRITABLE_AUXILIARIES both map to 0x80, so having both present sets that bit only once.
        /// </summary>
        public byte GetPropertyBitValue()
        {
            byte value;
            if ((this.PropertyType == CyECharacteristicProperties.RELIABLE_WRITE) ||
               (this.PropertyType == CyECharacteristicProperties.WRITABLE_AUXILIARIES))
            {
                value = (byte)128; //same as API (BELMERIX_GATT_DB_EXT_PROP_RELIABLE_WRITE,BELMERIX_GATT_DB_EXT_PROP_WRITABLE_AUX}
            }
            else
            {
                value = (byte)this.PropertyType;
            }
            return value;
        }

        /// <summary>
        /// ORs together the bits of every present property and replaces comment with their short
        /// tags joined by commas, in list order. For example, Read and Notify present gives
        /// READ|NOTIFY and "rd,ntf". An empty list gives 0 and an empty string.
        /// </summary>
        public static byte GetValue(List<CyCharacteristicPropertyExt> propertyList, ref string comment)
        {
            byte value = 0;
            string shortName;
            List<string> nameList = new List<string>();
            for (int i = 0; i < propertyList.Count; i++)
            {
                var item = propertyList[i];
                if (propertyList[i].Present)
                {
                    value |= item.GetPropertyBitValue();
                    item.GetName(out shortName);
                    nameList.Add(shortName);
                }
            }
            comment = String.Join(",", nameList.ToArray());
            return value;
        }
    }

    /// <summary>
    /// A numeric value range. IsDeclared separates "no range given" from a real range of 0..0.
    /// </summary>
    [Serializable]
    public class CyFieldRange
    {
        double m_minimum;
        double m_maximum;
        bool m_isDeclared;

        public bool IsDeclared
        {
            get { return this.m_isDeclared; }
            set { this.m_isDeclared = value; }
        }

        public double Minimum
        {
            get { return this.m_minimum; }
            set { this.m_minimum = value; }
        }

        public double Maximum
        {
            get { return this.m_maximum; }
            set { this.m_maximum = value; }
        }

        public CyFieldRange()
        {
            this.m_minimum = 0;
            this.m_maximum = 0;
            this.m_isDeclared = false;
        }
        /// <summary>
        /// Giving explicit bounds always marks the range as declared.
        /// </summary>
        public CyFieldRange(long min, long max)
        {
            this.m_minimum = min;
            this.m_maximum = max;
            this.m_isDeclared = true;
        }
    }

    /// <summary>
    /// Access kind of an attribute plus separate read and write encryption, authentication and
    /// authorization settings, and auto-sync choices that control whether
    /// SynchronizeSecurityPermission may overwrite them.
    /// </summary>
    [Serializable]
    public class CyAttributePermission
    {
        /// <summary>
        /// Two separate index sets, one for read and write and one for the security kinds, both
        /// numbered from 0.
        /// </summary>
        public const int READ_INDEX = 0;
        public const int WRITE_INDEX = 1;
        
        public const int ENCRYPTION_INDEX = 0;
        public const int AUTHENTICATION_INDEX = 1;
        public const int AUTHORIZATION_INDEX = 2;
        public const int AUTOSYNC_INDEX = 3;
        
        CyEAccessPermission m_accessPermission;
        CyEEncryptionPermission m_encryptionPermissionRead;
        CyEAuthenticationPermission m_authenticationPermissionRead;
        CyEAuthorizationPermission m_authorizationPermissionRead;
        CyEEncryptionPermission m_encryptionPermissionWrite;
        CyEAuthenticationPermission m_authenticationPermissionWrite;
        CyEAuthorizationPermission m_authorizationPermissionWrite;
        CyEAutoSyncPermission m_autoSyncRead;
        CyEAutoSyncPermission m_autoSyncWrite;

        /// <summary>
        /// Each DefaultValue below matches what the parameterless constructor sets, so unchanged
        /// settings are left out of the saved XML.
        /// </summary>
        [DefaultValue(CyEAccessPermission.READ)]
        public CyEAccessPermission AccessPermission
        {
            get { return this.m_accessPermission; }
            set { this.m_accessPermission = value; }
        }

        [DefaultValue(CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED)]
        public CyEEncryptionPermission EncryptionPermissionRead
        {
            get { return this.m_encryptionPermissionRead; }
            set { this.m_encryptionPermissionRead = value; }
        }

        [DefaultValue(CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED)]
        public CyEAuthenticationPermission AuthenticationPermissionRead
        {
            get { return this.m_authenticationPermissionRead; }
            set { this.m_authenticationPermissionRead = value; }
        }

        [DefaultValue(CyEAuthorizationPermission.NO_AUTHORIZATION_REQUIRED)]
        public CyEAuthorizationPermission AuthorizationPermissionRead
        {
            get { return this.m_authorizationPermissionRead; }
            set { this.m_authorizationPermissionRead = value; }
        }

        [DefaultValue(CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED)]
        public CyEEncryptionPermission EncryptionPermissionWrite
        {
            get { return this.m_encryptionPermissionWrite; }
            set { this.m_encryptionPermissionWrite = value; }
        }

        [DefaultValue(CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED)]
        public CyEAuthenticationPermission AuthenticationPermissionWrite
        {
            get { return this.m_authenticationPermissionWrite; }
            set { this.m_authenticationPermissionWrite = value; }
        }

        [DefaultValue(CyEAuthorizationPermission.NO_AUTHORIZATION_REQUIRED)]
        public CyEAuthorizationPermission AuthorizationPermissionWrite
        {
            get { return this.m_authorizationPermissionWrite; }
            set { this.m_authorizationPermissionWrite = value; }
        }

        [DefaultValue(CyEAutoSyncPermission.DEFAULT)]
        public CyEAutoSyncPermission AutoSyncRead
        {
            get { return this.m_autoSyncRead; }
            set { this.m_autoSyncRead = value; }
        }

        [DefaultValue(CyEAutoSyncPermission.DEFAULT)]
        public CyEAutoSyncPermission AutoSyncWrite
        {
            get { return this.m_autoSyncWrite; }
            set { this.m_autoSyncWrite = value; }
        }
    
        /// <summary>
        /// Default permission: read-only with no security required, and both auto-sync choices on
        /// DEFAULT.
        /// </summary>
        public CyAttributePermission()
        {
            this.AccessPermission = CyEAccessPermission.READ;
            this.EncryptionPermissionRead = CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED;
            this.AuthenticationPermissionRead = CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED;
            this.AuthorizationPermissionRead = CyEAuthorizationPermission.NO_AUTHORIZATION_REQUIRED;
            this.EncryptionPermissionWrite = CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED;
            this.AuthenticationPermissionWrite = CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED;
            this.AuthorizationPermissionWrite = CyEAuthorizationPermission.NO_AUTHORIZATION_REQUIRED;
            this.AutoSyncRead = CyEAutoSyncPermission.DEFAULT;
            this.AutoSyncWrite = CyEAutoSyncPermission.DEFAULT;
        }

        /// <summary>
        /// Create object and initialize AccessPermission based on properties
        /// </summary>
        public CyAttributePermission(List<CyCharacteristicPropertyExt> properties)
            : this()
        {
            // Runs after this(), so access is the only setting that differs from the defaults.
            this.AccessPermission = GetAccessByProperties(properties);
        }

        /// <summary>
        /// Starts from the access value as a byte. NONE returns at once, with no security flags.
        /// Read-side flags are ORed in unless access is WRITE, and write-side flags unless access
        /// is READ, so READ_WRITE gets both sides.
        /// </summary>
        public byte GetPermissionApiValue()
        {
            byte permValue = (byte)this.AccessPermission;
            if (this.AccessPermission == CyEAccessPermission.NONE)
            {
                return permValue;
            }

            if (this.AccessPermission != CyEAccessPermission.WRITE)
            {
                permValue |= (byte)((byte)this.EncryptionPermissionRead | (byte)this.AuthenticationPermissionRead | (byte)this.AuthorizationPermissionRead);
            }
            if (this.AccessPermission != CyEAccessPermission.READ)
            {
                permValue |= (byte)((byte)this.EncryptionPermissionWrite | (byte)this.AuthenticationPermissionWrite | (byte)this.AuthorizationPermissionWrite);
            }
            // The low bits are added only for READ_WRITE when at least one security flag changed
            // the value. 0x01 is set if the read side has any flag and 0x02 if the write side
            // does. With no flags, permValue still equals the access value and this block is
            // skipped.
            if ((this.AccessPermission == CyEAccessPermission.READ_WRITE) && (permValue != (byte)this.AccessPermission))
            {
                if (((byte)this.EncryptionPermissionRead | (byte)this.AuthenticationPermissionRead | (byte)this.AuthorizationPermissionRead) > 0)
                {
                    permValue |= 0x01;
                }
                if (((byte)this.EncryptionPermissionWrite | (byte)this.AuthenticationPermissionWrite | (byte)this.AuthorizationPermissionWrite) > 0)
                {
                    permValue |= 0x02;
                }
            }
            return permValue;
        }

        /// <summary>
        /// Get the permission value for Characteristic/Descriptor 
        /// for the case if value is not specified in .cydwr.
        /// </summary>
        public static byte GetDefaultPermissionValue()
        {
            return 0x01;
        }

        /// <summary>
        /// Only READ, WRITE and WRITE_WITHOUT_RESPONSE are considered, and only when Present.
        /// Either write kind counts as write. For example, only NOTIFY present gives NONE, and READ
        /// plus WRITE_WITHOUT_RESPONSE gives READ_WRITE.
        /// </summary>
        public static CyEAccessPermission GetAccessByProperties(List<CyCharacteristicPropertyExt> properties)
        {
            CyEAccessPermission accessPermission = CyEAccessPermission.NONE;
            bool isRead = false;
            bool isWrite = false;
            for (int i = 0; i < properties.Count; i++)
            {
                if (properties[i].PropertyType == CyECharacteristicProperties.READ)
                {
                    if (properties[i].Present)
                    {
                        isRead = true;
                    }
                }
                else if ((properties[i].PropertyType == CyECharacteristicProperties.WRITE) ||
                    (properties[i].PropertyType == CyECharacteristicProperties.WRITE_WITHOUT_RESPONSE))
                {
                    if (properties[i].Present)
                    {
                        isWrite = true;
                    }
                }
            }
            if ((isRead == true) && (isWrite != false))
            {
                accessPermission = CyEAccessPermission.READ_WRITE;
            }
            else if (isRead == true)
            {
                accessPermission = CyEAccessPermission.READ;
            }
            else if (isWrite == true)
            {
                accessPermission = CyEAccessPermission.WRITE;
            }

            return accessPermission;
        }

        public void SynchronizeSecurityPermission(CyESecurityMode securityMode, CyESecurityLevel securityLevel, bool syncRead)
        {
            // The encryption requirement is used only in security mode 1. In any other mode, even
            // authenticated levels produce the no-encryption value.
            CyEEncryptionPermission dMode = (securityMode == CyESecurityMode.SECURITY_MODE_1) ? CyEEncryptionPermission.ENCRYPTION_REQUIRED : CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED;
            CyEEncryptionPermission encryptionPermission = CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED;
            CyEAuthenticationPermission authPermission = CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED;
            // A level not listed here keeps the starting values of no encryption and no
            // authentication.
            switch (securityLevel)
            {
                case CyESecurityLevel.NO_SECURITY:
                    encryptionPermission = CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED;
                    authPermission = CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED;
                    break;

                case CyESecurityLevel.UNAUTHENTICATED:
                    encryptionPermission = dMode;
                    authPermission = CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED;
                    break;

                case CyESecurityLevel.AUTHENTICATED:
                    encryptionPermission = dMode;
                    authPermission = CyEAuthenticationPermission.AUTHENTICATION_REQUIRED;
                    break;

                case CyESecurityLevel.SECURE_CONNECTIONS:
                    encryptionPermission = dMode;
                    authPermission = CyEAuthenticationPermission.SECURE_AUTHENTICATION_REQUIRED;
                    break;

            }
            // The read side is overwritten when AutoSyncRead is YES, or when it is DEFAULT and the
            // caller passes syncRead true. Authorization settings are never changed by this
            // method.
            if (((this.AutoSyncRead == CyEAutoSyncPermission.DEFAULT) && (syncRead != false)) ||
                (this.AutoSyncRead == CyEAutoSyncPermission.YES))
            {
                this.EncryptionPermissionRead = encryptionPermission;
                this.AuthenticationPermissionRead = authPermission;
            }
            // The write side follows GetAutoSyncWriteValue, so a DEFAULT setting always lets
            // writes be synchronized.
            if (this.GetAutoSyncWriteValue())
            {
                this.EncryptionPermissionWrite = encryptionPermission;
                this.AuthenticationPermissionWrite = authPermission;
            }
        }
       /// <summary>
       /// Func calculate autoSyncRead value based on Property and CustomizerType
       /// </summary>
       /// <param name="isGattChar">Indicate if checked attribute is Gatt Characteristic</param>
       /// <param name="isDescriptor">Indicate if checked attribute is Descriptor</param>
        public bool GetAutoSyncReadValue(bool isGattChar, bool isDescriptor)
        {
            // YES always syncs. DEFAULT syncs only attributes that are neither a GATT
            // characteristic nor a descriptor. The result fits the syncRead argument of
            // SynchronizeSecurityPermission.
            return (((this.AutoSyncRead == CyEAutoSyncPermission.DEFAULT) && (!isGattChar && !isDescriptor)) ||
                (this.AutoSyncRead == CyEAutoSyncPermission.YES));
        }
        public bool GetAutoSyncWriteValue()
        {
            // True for DEFAULT or YES; any other value of the enum returns false.
            return ((this.AutoSyncWrite == CyEAutoSyncPermission.DEFAULT) ||
                (this.AutoSyncWrite == CyEAutoSyncPermission.YES));
        }
    }
}
