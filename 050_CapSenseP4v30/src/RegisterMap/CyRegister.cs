/*
 * Models one register whose uint value can be split into named bit fields and written out as C
 * initialisers, #define macros or bytes. Append lays fields out from bit 0 upward and records each
 * field's start bit. Every assignment to Value then re-slices the new value into those fields.
 * CopyTo and CopyFrom convert between the value and little-endian bytes. The Generate* methods
 * write the value, or its address, offset, size and parameter ID, into a StringBuilder.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;


namespace CapSense_P4_v3_0.RegisterMap
{
    [DebuggerDisplay("Name={Name} Address={Address} Value={Value}")]
    public class CyRegister : CyRegItem
    {
        private readonly CyERegSize m_itemSize;
        private uint m_value;
        private string m_valueString;

        private List<CyRegBitField> m_bitFieldList;
        /// <summary>
        /// Marks the next free bit; each appended field starts here.
        /// </summary>
        private int m_endBit;

        /// <summary>
        /// With the default format, 5 is rendered as (5u). Callers may replace it, for example with
        /// (0x{0:X4}u), which turns 0x12 into (0x0012u).
        /// </summary>
        private string m_valueFormat = "({0}u)";

        public CyRegister(CyERegSize size)
        {
            m_itemSize = size;
            // Size is treated as a byte count wherever bits are computed (Size * 8).
            Size = (int)size;
        }

        public CyRegister(CyERegSize size, string baseName)
            : this(size)
        {
            BaseName = baseName;
        }

        public CyRegister(CyERegSize size, string baseName, string fieldName)
            : this(size, baseName)
        {
            FieldName = fieldName;
        }

        public CyRegister(CyERegSize size, string baseName, string fieldName, CyEAccess hostAccess)
            : this(size, baseName, fieldName)
        {
            HostAccess = hostAccess;
        }

        public override CyERegType RegType { get { return CyERegType.Register; } }

        public override CyERegSize ItemSize { get { return m_itemSize; } }

        public uint Value
        {
            get { return m_value; }
            // Every assignment, including the one made by CopyFrom, refreshes the child bit
            // fields.
            set
            {
                m_value = value;
                UpdateChildBitFieldValues();
            }
        }

        public string ValueFormat
        {
            get { return m_valueFormat; }
            set { m_valueFormat = value; }
        }

        /// <summary>
        /// An explicit string replaces the formatted value until it is set back to null.
        /// </summary>
        public string ValueString
        {
            get
            {
                if (m_valueString != null)
                {
                    return m_valueString;
                }

                return string.Format(m_valueFormat, m_value);
            }
            set { m_valueString = value; }
        }

        public List<CyRegBitField> BitFieldList
        {
            get { return m_bitFieldList; }
        }

        /// <summary>
        /// Fields are packed in call order. On a UInt16, appending 15 bits and then 1 bit puts the
        /// second field at StartBit 15. One more bit would give endBit 17 &gt; 16 and throw, before
        /// any field list or m_endBit change.
        /// </summary>
        public void Append(CyRegBitField bf)
        {
            if (m_bitFieldList == null)
            {
                m_bitFieldList = new List<CyRegBitField>();
            }

            int endBit = m_endBit + bf.BitCount;
            int maxBitSize = this.Size * 8;
                        
            if (endBit > maxBitSize)
            {
                throw new System.ArgumentException(@"bitSize");
            }

            m_bitFieldList.Add(bf);

            bf.StartBit = m_endBit;
            m_endBit += bf.BitCount;
            bf.Reg = this;
        }

        public void AppendReservedBits(int bitCount)
        {
            CyRegReservedBits reservedBits = new CyRegReservedBits(bitCount);

            Append(reservedBits);
        }

        /// <summary>
        /// Hands each field its slice of m_value through SetValueInternal. For example, 0x8005
        /// gives 5 to a 15-bit field at bit 0 and 1 to a 1-bit field at bit 15.
        /// </summary>
        private void UpdateChildBitFieldValues()
        {
            if (m_bitFieldList == null)
            {
                return;
            }

            foreach (CyRegBitField bitField in m_bitFieldList)
            {
                uint value = CyBitUtils.GetBitFieldValue(m_value, bitField.StartBit, bitField.BitCount);
                bitField.SetValueInternal(value);
            }
        }

        public override byte[] GetByteArray()
        {
            byte[] arr = new byte[this.Size];
            CopyTo(arr, 0);
            return arr;
        }

        public override void SetByteArray(byte[] src)
        {
            // The source array must match Size exactly, unlike CopyFrom, which accepts partial
            // input.
            if (src.Length != this.Size)
            {
                throw new System.ArgumentException(@"src");
            }
            CopyFrom(src, 0);
        }

        /// <summary>
        /// A register has no child items; its bit fields are reached through BitFieldList instead.
        /// </summary>
        public override IEnumerable<CyRegItem> GetChildItems()
        {
            yield break;
        }

        public override void GenerateRegInit(StringBuilder writer, int indent)
        {
            writer.AppendIndentFormatLine(indent, "{0},", Macro);
        }

        public override void GenerateRegMacro(StringBuilder writer, int align)
        {
            // A register marked SkipMacro gets no #define.
            if (SkipMacro == true)
            {
                return;
            }

            writer.AppendFormatAlign(align, "#define {0}", Macro);
            writer.AppendFormatLine(ValueString);
        }

        /// <summary>
        /// Writes four #define lines prefixed with the instance and register name: the API address,
        /// the offset, the size and the parameter ID from CyRegParamID.
        /// </summary>
        public override void GenerateRegisterMap(StringBuilder writer, string instanceName)
        {
            string ownerSym = string.Format(@"{0}_{1}", instanceName, this.Name);

            writer.AppendFormatAlign(60, "#define {0}_VALUE", ownerSym);
            writer.AppendFormatLine("({0})", this.ApiAddress);

            writer.AppendFormatAlign(60, "#define {0}_OFFSET", ownerSym);
            writer.AppendFormatLine("({0}u)", this.Address);
            
            writer.AppendFormatAlign(60, "#define {0}_SIZE", ownerSym);
            writer.AppendFormatLine("({0}u)", this.Size);

            writer.AppendFormatAlign(60, "#define {0}_PARAM_ID", ownerSym);
            writer.AppendFormatLine("(0x{0:X8}u)", CyRegParamID.GetParamID(this));
            
            writer.AppendLine();
        }

        /// <summary>
        /// Writes bytes in little-endian order: 0x1234 in a 2-byte register becomes 0x34, 0x12.
        /// Stops early if dest is too short.
        /// </summary>
        public void CopyTo(byte[] dest, int destIndex = 0)
        {
            for (int i = 0; i < this.Size && (destIndex + i) < dest.Length; i++)
            {
                dest[destIndex + i] = (byte)((this.Value >> (i * 8)) & 0xFF);
            }
        }

        /// <summary>
        /// Replaces only the bytes available in src from srcIndex onward and keeps the rest of the
        /// current value. It then assigns Value so the bit fields are refreshed.
        /// </summary>
        public void CopyFrom(byte[] src, int srcIndex = 0)
        {
            uint regValue = this.Value;
            
            for (int i = 0; i < this.Size && (srcIndex + i) < src.Length; i++)
            {
                regValue &= ~((uint)0xFF << (i * 8));
                regValue |= ((uint)src[srcIndex + i] << (i * 8));
            }

            this.Value = regValue;
        }
    }
}
