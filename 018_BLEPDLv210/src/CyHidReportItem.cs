/*
 * Represents one HID descriptor item as raw bytes: a prefix byte whose low two bits are a size
 * code, followed by the little-endian data. A static table links each CyEReportItem to its prefix
 * and value kind, and the lookup methods scan it. Items are built either from a name alone, with
 * callers appending bytes, or by encoding an Int64 into as few bytes as fit. GetValue decodes the
 * data back, sign-extending for logical and physical minimum and maximum, and SetValue rebuilds
 * the bytes and their size code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BLE_PDL_v2_10.API_Generation;

namespace BLE_PDL_v2_10
{
    public class CyHidReportItem
    {
        #region Constants

        const Int32 HID_ITEM_DATA_NAME_INDEX = 0;
        const Int32 HID_ITEM_DATA_PREFIX_INDEX = 1;
        const Int32 HID_ITEM_DATA_KIND_INDEX = 2;
        /// <summary>
        /// The low two bits of the prefix byte hold the size code for the data that follows.
        /// </summary>
        const Byte SIZE_MASK = 0x03;

        /// <summary>
        /// Clears the size bits so all size variants of one tag compare equal, e.g. 0x05, 0x06 and
        /// 0x07 all mask to USAGE_PAGE's 0x04.
        /// </summary>
        public const Byte PREFIX_MASK = 0xFC;

        public const Byte VALUE_LIST_MIN_SIZE = 2;

        /// <summary>
        /// Each row is the enum name text, the prefix as a hex string with size bits zero, and kind
        /// text converted to CyEHidReportItemKind; lookups scan the rows in order and stop at the
        /// first match.
        /// </summary>
        static readonly string[,] HID_ITEM_DATA = {
              { CyEReportItem.USAGE.ToString(),             "0x08", "List" }
            , { CyEReportItem.USAGE_PAGE.ToString(),        "0x04", "List" }
            , { CyEReportItem.USAGE_MINIMUM.ToString(),     "0x18", "Int" }
            , { CyEReportItem.USAGE_MAXIMUM.ToString(),     "0x28", "Int" }
            , { CyEReportItem.DESIGNATOR_INDEX.ToString(),  "0x38", "Int" }
            , { CyEReportItem.DESIGNATOR_MINIMUM.ToString(),"0x48", "Int" }
            , { CyEReportItem.DESIGNATOR_MAXIMUM.ToString(),"0x58", "Int" }
            , { CyEReportItem.STRING_INDEX.ToString(),      "0x78", "Int" }
            , { CyEReportItem.STRING_MINIMUM.ToString(),    "0x88", "Int" }
            , { CyEReportItem.STRING_MAXIMUM.ToString(),    "0x98", "Int" }
            , { CyEReportItem.COLLECTION.ToString(),        "0xA0", "List" }
            , { CyEReportItem.END_COLLECTION.ToString(),    "0xC0", "None" }
            , { CyEReportItem.INPUT.ToString(),             "0x80", "Bits" }
            , { CyEReportItem.OUTPUT.ToString(),            "0x90", "Bits" }
            , { CyEReportItem.FEATURE.ToString(),           "0xB0", "Bits" }
            , { CyEReportItem.LOGICAL_MINIMUM.ToString(),   "0x14", "Int" }
            , { CyEReportItem.LOGICAL_MAXIMUM.ToString(),   "0x24", "Int" }
            , { CyEReportItem.PHYSICAL_MINIMUM.ToString(),  "0x34", "Int" }
            , { CyEReportItem.PHYSICAL_MAXIMUM.ToString(),  "0x44", "Int" }
            , { CyEReportItem.UNIT_EXPONENT.ToString(),     "0x54", "List" }
            , { CyEReportItem.UNIT.ToString(),              "0x64", "Unit" }
            , { CyEReportItem.REPORT_SIZE.ToString(),       "0x74", "Int" }
            , { CyEReportItem.REPORT_ID.ToString(),         "0x84", "Int" }
            , { CyEReportItem.REPORT_COUNT.ToString(),      "0x94", "Int" }
            , { CyEReportItem.PUSH.ToString(),              "0xA4", "None" }
            , { CyEReportItem.POP.ToString(),               "0xB4", "None" }
            , { CyEReportItem.DELIMITER.ToString(),         "0xA8", "List" }
            , { CyEReportItem.CUSTOM.ToString(),            "0x00", "Custom" }
        };
        #endregion


        #region Members

        String m_description;
        Byte m_prefix;
        CyEHidReportItemKind m_kind;
        public readonly CyEReportItem Name;
        /// <summary>
        /// Raw item bytes: index 0 is the prefix with size bits, the rest are little-endian data.
        /// </summary>
        List<Byte> m_value = null;
        #endregion


        #region Public properties

        public String Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public Byte Prefix
        {
            get { return m_prefix; }
            set { m_prefix = value; }
        }

        public CyEHidReportItemKind Kind
        {
            get { return this.m_kind; }
            set { this.m_kind = value; }
        }

        public List<Byte> Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
        #endregion


        #region Constructors

        public CyHidReportItem()
        {
            this.m_value = new List<byte>();
        }

        /// <summary>
        /// Prefix and kind come from the table, but Value stays empty; the byte parsers append the
        /// prefix byte and data themselves.
        /// </summary>
        public CyHidReportItem(CyEReportItem name): this()
        {
            this.Name = name;
            this.m_description = "";
            this.m_prefix = GetPrefixByName(this.Name);
            this.m_kind = GetItemKind();
        }

        /// <summary>
        /// Encodes an integer: the first byte is prefix | size, so size is the 0-3 size code, not a
        /// byte count. INT and CUSTOM kinds get the shortest two's-complement bytes, other kinds
        /// all eight bytes; the list is then cut to what the size code allows. Example:
        /// LOGICAL_MAXIMUM, prefix 0x24, size 1, value 127 gives 7F, so Value is 25 7F.
        /// </summary>
        public CyHidReportItem(CyEReportItem name, Byte prefix, Byte size, Int64 value, String desc)
            : this(name)
        {
            this.m_description = desc;
            this.m_prefix = prefix;

            // This must come before the trim loop, because GetItemSize reads the size code from
            // Value[0].
            m_value.Add((Byte)(prefix | size));

            List<Byte> byteList;
            if (this.m_kind == CyEHidReportItemKind.INT || this.m_kind == CyEHidReportItemKind.CUSTOM)
            {
                byteList = ConvertIntToByteList(value, IsUnsigned());
            }
            else
            {
                byteList = new List<Byte>(BitConverter.GetBytes(value));
            }

            // set length equal to size bit value
            while ((byteList.Count > 0) && (byteList.Count > GetItemSize() - 1))
            {
                byteList.RemoveAt(byteList.Count - 1);
            }
            m_value.AddRange(byteList.ToArray());
        }
        #endregion


        #region Private methods

        /// <summary>
        /// Returns NONE when the name has no row or its kind text cannot be converted.
        /// </summary>
        private static CyEHidReportItemKind GetItemKind(CyEReportItem name)
        {
            CyEHidReportItemKind kind = CyEHidReportItemKind.NONE;

            //search prefix data
            int prefixDataIndex = GetItemIndex(name);
            
            try
            {
                if (prefixDataIndex >= 0)
                {
                    kind = CyUtils.ConvertStringToEnum<CyEHidReportItemKind>(HID_ITEM_DATA[prefixDataIndex, HID_ITEM_DATA_KIND_INDEX]);
                }
            }
            catch
            {
                // nothing
            }

            return kind;
        }


        private CyEHidReportItemKind GetItemKind()
        {
            return GetItemKind(Name);
        }

        /// <summary>
        /// Byte.MaxValue marks an item with no bytes; GetItemSize maps it to length 0.
        /// </summary>
        public Byte GetSizeBitValue()
        {
            if (Value == null || Value.Count == 0)
                return Byte.MaxValue;
            return (Byte)(Value[0] & SIZE_MASK);
        }

        /// <summary>
        /// Derives the size code from the number of data bytes: 0, 1 and 2 map to themselves and 4
        /// maps to 3, since code 3 stands for four bytes.
        /// </summary>
        public Byte CalculateSizeBitValue()
        {
            Byte size = (Byte)(Value.Count - 1);
            if (size == 4)
            {
                // due to specification we have no 4 bytes size n value, we need set 0x7FFFFFFF !.
                size = 3;
            }
            return size;
        }

        /// <summary>
        /// Total item length including the prefix: codes 0, 1, 2 and 3 give 1, 2, 3 and 5 bytes;
        /// any other value gives 0.
        /// </summary>
        public Byte GetItemSize()
        {
            Byte size = 0;
            switch (GetSizeBitValue())
            {
                case 0:
                    size = 1;
                    break;
                case 1:
                    size = 2;
                    break;
                case 2:
                    size = 3;
                    break;
                case 3:
                    size = 5;
                    break;
            }
            return size;
        }

        #endregion


        #region Static methods

        /// <summary>
        /// Both the argument and each table prefix are masked before comparison, so 0x95 becomes
        /// 0x94 and resolves to REPORT_COUNT; an unmatched prefix gives CUSTOM.
        /// </summary>
        public static CyEReportItem GetNameByPrefix(Byte prefix)
        {
            CyEReportItem name = CyEReportItem.CUSTOM;
            prefix &= PREFIX_MASK;
            for (int x = 0; x < HID_ITEM_DATA.GetLength(0); x++)
            {
                Byte val = (Byte)(CyUtils.HexStrToByte(HID_ITEM_DATA[x, HID_ITEM_DATA_PREFIX_INDEX]) & PREFIX_MASK);
                if (val == prefix)
                {
                    name = CyUtils.ConvertStringToEnum<CyEReportItem>(HID_ITEM_DATA[x, HID_ITEM_DATA_NAME_INDEX]);
                    break;
                }
            }
            return name;
        }



        /// <summary>
        /// Controls sign extension in GetValue and the extra sign byte in ConvertIntToByteList;
        /// every other name decodes as unsigned.
        /// </summary>
        public Boolean IsUnsigned()
        {
            // LOGICAL MINIMUM, LOGICAL MAXIMUM, PHYSICAL MINIMUM, PHYSICAL MAXIMUM 
            // may be negative ( isUnsigned == false )
            return !(
                Name == CyEReportItem.LOGICAL_MINIMUM ||
                Name == CyEReportItem.LOGICAL_MAXIMUM ||
                Name == CyEReportItem.PHYSICAL_MINIMUM ||
                Name == CyEReportItem.PHYSICAL_MAXIMUM
                );
        }

        /// <summary>
        /// Rebuilds Value as Prefix followed by the data, then ORs in the size code from the data
        /// count; for CUSTOM with data, the given list is the whole item and its first byte becomes
        /// Prefix. Example: Prefix 0x74 with data 08 gives 74 08, code 1, result 75 08. The OR only
        /// sets bits, so Prefix must have its size bits clear.
        /// </summary>
        public void SetValue(List<Byte> value)
        {
            this.Value = new List<Byte>();
            this.Value.Add(this.Prefix);
            if (value != null)
            {
                this.Value.AddRange(value);
            }

            if (this.Name == CyEReportItem.CUSTOM && value != null && value.Count > 0)
            {
                this.Value = new List<byte>(value);
                this.Prefix = value[0];
            }

            this.Value[0] = (Byte)(this.Value[0] | this.CalculateSizeBitValue());
        }


        /// <summary>
        /// Decodes a copy of the data bytes, since ConvertByteListToInt pads the list it is given;
        /// Value itself is left unchanged.
        /// </summary>
        public Int64 GetValue()
        {
            Int64 val = 0;
            if (this.Value == null || this.Value.Count < VALUE_LIST_MIN_SIZE)
                return val;

            List<byte> temp = new List<Byte>(this.Value);
            temp.RemoveAt(0);
            val = ConvertByteListToInt(temp, IsUnsigned());
            return val;
        }




        private static Byte GetPrefixByName(CyEReportItem name)
        {
            Byte temp = 0;
            int prefixDataIndex = GetItemIndex(name);

            try
            {
                if (prefixDataIndex >= 0)
                {
                    temp = CyUtils.HexStrToByte(HID_ITEM_DATA[prefixDataIndex, HID_ITEM_DATA_PREFIX_INDEX]);
                }
            }
            catch
            {
                // nothing
            }

            return temp;
        }

        private static Int32 GetItemIndex(CyEReportItem name)
        {
            Int32 temp = -1;

            for (int x = 0; x < HID_ITEM_DATA.GetLength(0); x++)
            {
                if (HID_ITEM_DATA[x, HID_ITEM_DATA_NAME_INDEX] == name.ToString())
                {
                    temp = x;
                    break;
                }
            }

            return temp;
        }


        /// <summary>
        /// Reads up to eight little-endian bytes into an Int64. When signed and the last byte's top
        /// bit is set, the list is padded with 0xFF, otherwise with 0x00, so FF decodes as -1
        /// signed and 255 unsigned. The argument list is extended in place; an empty list gives 0.
        /// </summary>
        public static Int64 ConvertByteListToInt(List<Byte> byteList, Boolean isUnsigned)
        {
            Int64 val = 0;
            Boolean isNegative = false;
            if (byteList.Count > 0)
            {
                if (!isUnsigned && byteList[byteList.Count - 1] >= Math.Pow(2, 7))
                {
                    isNegative = true;
                }

                for (int x = byteList.Count; x < sizeof(Int64); x++)
                {
                    if (!isNegative)
                    {
                        byteList.Add(0);
                    }
                    else
                    {
                        byteList.Add(255);
                    }
                }
                val = BitConverter.ToInt64(byteList.ToArray(), 0);

            }
            return val;
        }

        /// <summary>
        /// Zero-pads the argument in place to eight bytes and reads it as UInt64; an empty list
        /// gives 0.
        /// </summary>
        public static UInt64 ConvertByteListToUInt(List<Byte> byteList)
        {
            UInt64 val = 0;

            if (byteList.Count > 0)
            {

                for (int x = byteList.Count; x < sizeof(UInt64); x++)
                {
                    byteList.Add(0);
                }
                val = BitConverter.ToUInt64(byteList.ToArray(), 0);

            }
            return val;
        }


        /// <summary>
        /// Produces the shortest little-endian form of val. Trailing 0x00 (non-negative) or 0xFF
        /// (negative) bytes are removed down to one byte, then signed values get a sign byte when
        /// the top bit would be misread: 200 trims to C8 and, since 200 &gt;= 128, becomes C8 00;
        /// -128 trims to 80 and becomes 80 FF.
        /// </summary>
        public static List<Byte> ConvertIntToByteList(Int64 val, Boolean isUnsigned)
        {
            List<Byte> byteList = new List<Byte>(BitConverter.GetBytes(val));
            if (val >= 0)
            {
                // remove tail 0x00
                while (byteList[byteList.Count - 1] == 0x00 && byteList.Count > 1)
                {
                    byteList.RemoveAt(byteList.Count - 1);
                }
            }
            else
            {
                // remove tail 0xFF
                while (byteList[byteList.Count - 1] == 0xFF && byteList.Count > 1)
                {
                    byteList.RemoveAt(byteList.Count - 1);
                }
            }

            if (!isUnsigned && (Math.Abs(val) >= Math.Pow(2, byteList.Count * 8 - 1)))
            {
                if (val >= 0)
                {
                    byteList.Add(0x00);
                }
                else
                {
                    byteList.Add(0xFF);
                }
            }

            // special case min = 0x8000 we predict 0xFFFF !!
            if (byteList.Count == 3)
            {
                if (val >= 0)
                {
                    byteList.Add(0x00);
                }
                else
                {
                    byteList.Add(0xFF);
                }
            }
            return byteList;
        }

        #endregion
    }

}
