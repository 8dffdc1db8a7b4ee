/*
 * Models one 8-, 16- or 32-bit register and the C text generated for it. Bit fields are packed
 * upward from bit 0, and setting Value pushes the matching bits into every field. Byte conversion
 * is little-endian in both directions. The extension methods let callers read and write
 * possibly-null registers with type conversion.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace CapSense.RegisterMap
{
    #region Register Class

    [DebuggerDisplay("Name={Name} Address={Address} Value={Value}")]
    public class CyRegister : CyRegItem
    {
        private readonly CyERegSize m_itemSize;
        private uint m_value;
        private string m_valueFormat = "({0}u)";
        private string m_valueString;
        private List<CyRegBitField> m_bitFieldList;
        /// <summary>
        /// m_endBit is the next free bit position, which is where the next appended field starts.
        /// </summary>
        private int m_endBit;

        public CyRegister(CyERegSize size)
        {
            m_itemSize = size;
            // The numeric value of the size enum is used as the byte count for buffers and for the
            // bit limit in Append.
            Size = (int)size;
        }

        public CyRegister(CyERegSize size, string baseName) : this(size)
        {
            BaseName = baseName;
        }

        public CyRegister(CyERegSize size, string baseName, string fieldName) : this(size, baseName)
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

        /// <summary>
        /// Each assignment, including the one made by CopyFrom, refreshes all child bit-field
        /// values.
        /// </summary>
        public uint Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
                UpdateChildBitFieldValues();
            }
        }

        public string ValueFormat
        {
            get
            {
                return m_valueFormat;
            }
            set
            {
                m_valueFormat = value;
            }
        }

        /// <summary>
        /// An explicit string overrides the formatted value. Setting it back to null restores
        /// formatting, so value 5 shows as "(5u)" again.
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
            set
            {
                m_valueString = value;
            }
        }

        public List<CyRegBitField> BitFieldList { get { return m_bitFieldList; } }

        /// <summary>
        /// Fields are placed one after another. On a UInt8 register, a 3-bit field and then a 5-bit
        /// field start at bits 0 and 3 and fill all 8 bits, so any further field throws. A newly
        /// appended field receives its value only on the next Value assignment.
        /// </summary>
        public void Append(CyRegBitField bf)
        {
            if (m_bitFieldList == null)
            {
                m_bitFieldList = new List<CyRegBitField>();
            }

            int mbl = m_endBit + (int)bf.BitCount;
            int ml = Size * 8;
            if (mbl > ml)
            {
                throw new ArgumentException("bitSize");
            }

            m_bitFieldList.Add(bf);
            bf.StartBit = m_endBit;
            m_endBit += (int)bf.BitCount;
            bf.Reg = this;
        }

        /// <summary>
        /// Reserved bits take up space in the bit layout so that later fields start at the right
        /// position.
        /// </summary>
        public void AppendReservedBits(int bitCount)
        {
            CyRegReservedBits rb = new CyRegReservedBits(bitCount);
            this.Append(rb);
        }

        private void UpdateChildBitFieldValues()
        {
            if (m_bitFieldList == null)
            {
                return;
            }

            foreach (var bf in m_bitFieldList)
            {
                uint value = CyBitUtils.GetBitFieldValue(m_value, bf.StartBit,
                    bf.BitCount);

                bf.SetValueInternal(value);
            }
        }

        public override byte[] GetByteArray()
        {
            byte[] buffer = new byte[Size];
            CopyTo(buffer);
            return buffer;
        }

        /// <summary>
        /// The source length must equal Size exactly, otherwise ArgumentException is thrown.
        /// </summary>
        public override void SetByteArray(byte[] src)
        {
            if (src.Length != Size)
            {
                throw new ArgumentException("src");
            }

            CopyFrom(src);
        }

        public override IEnumerable<CyRegItem> GetChildItems()
        {
            yield break;
        }

        /// <summary>
        /// Writes the register's macro name followed by a comma as its initializer entry.
        /// </summary>
        public override void GenerateRegInit(StringBuilder writer, int indent)
        {
            writer.AppendIndentFormatLine(indent, "{0},", Macro);
        }

        public override void GenerateRegMacro(StringBuilder writer, int align)
        {
            if (SkipMacro)
            {
                return;
            }

            writer.AppendFormatAlign(align, "#define {0}", Macro);
            writer.AppendFormatLine(ValueString);
        }

        /// <summary>
        /// Emits VALUE, OFFSET, SIZE and PARAM_ID macros named after the instance and register. For
        /// instance "CapSense" and register "STATUS", this gives macros such as
        /// "CapSense_STATUS_OFFSET". The parameter ID is printed as eight hex digits.
        /// </summary>
        public override void GenerateRegisterMap(StringBuilder writer, string instanceName)
        {
            const int macroAlign = 60;
            const string valueStringFormat = "({0})";
            const string offsetStringFormat = "({0}u)";
            const string paramIDFormat = "(0x{0:X8}u)";

            string fullName = string.Format("{0}_{1}", instanceName, Name);

            writer.AppendFormatAlign(macroAlign, "#define {0}_VALUE", fullName);
            writer.AppendFormatLine(valueStringFormat, ApiAddress);

            writer.AppendFormatAlign(macroAlign, "#define {0}_OFFSET", fullName);
            writer.AppendFormatLine(offsetStringFormat, Address);

            writer.AppendFormatAlign(macroAlign, "#define {0}_SIZE", fullName);
            writer.AppendFormatLine(offsetStringFormat, Size);

            writer.AppendFormatAlign(macroAlign, "#define {0}_PARAM_ID", fullName);
            writer.AppendFormatLine(paramIDFormat, CyRegParamID.GetParamID(this));

            writer.AppendLine();
        }

        /// <summary>
        /// The least significant byte goes first, so 0x1234 in a UInt16 writes 0x34 and then 0x12.
        /// Copying stops at the end of dest, so a short buffer receives only the low bytes.
        /// </summary>
        public void CopyTo(byte[] dest, int destIndex = 0)
        {
            for (int i = 0; (i < Size) && (destIndex + i < dest.Length); ++i)
            {
                dest[destIndex + i] = (byte)((m_value >> (i * 8)) & 0xFF);
            }
        }

        /// <summary>
        /// Only the bytes available in src are replaced, and the remaining high bytes keep their
        /// current value. The result is assigned through Value so the bit fields update.
        /// </summary>
        public void CopyFrom(byte[] src, int srcIndex = 0)
        {
            uint regValue = m_value;
            for (int i = 0; (i < Size) && (srcIndex + i < src.Length); ++i)
            {
                regValue &= ~((uint)0xFF << (i * 8));
                regValue |= (((uint)src[srcIndex + i]) << (i * 8));
            }

            Value = regValue;
        }
    }

    #endregion

    #region CyRegisterExt Class

    public static class CyRegisterExt
    {
        /// <summary>
        /// A null register is ignored. If the value cannot be converted to uint, the register is
        /// left unchanged without any error.
        /// </summary>
        public static void SetValue<T>(this CyRegister reg, T value)
        {
            if (reg == null)
            {
                return;
            }

            uint uintValue;
            if (CyUtils.TryGetValueAs<uint>(value, out uintValue))
            {
                reg.Value = uintValue;
            }
        }

        public static void SetValue(this CyRegister reg, uint regValue)
        {
            if (reg == null)
            {
                return;
            }

            reg.Value = regValue;
        }

        /// <summary>
        /// A null register returns origValue. A value that cannot be converted to T throws
        /// CyRegisterValueException.
        /// </summary>
        public static T GetValue<T>(this CyRegister reg, T origValue)
        {
            if (reg == null)
            {
                return origValue;
            }

            T value;
            if (CyUtils.TryGetValueAs<T>(reg.Value, out value))
            {
                return value;
            }

            throw new CyRegisterValueException(reg);
        }

        /// <summary>
        /// The uint overload returns Value directly, with no conversion step.
        /// </summary>
        public static uint GetValue(this CyRegister reg, uint origValue)
        {
            if (reg == null)
            {
                return origValue;
            }

            return reg.Value;
        }
    }

    #endregion

    /// <summary>
    /// Carries the register whose value could not be converted, so the caller can identify it.
    /// </summary>
    public class CyRegisterValueException : Exception
    {
        public CyRegister Reg { get; private set; }

        public CyRegisterValueException(CyRegister reg)
        {
            Reg = reg;
        }
    }
}
