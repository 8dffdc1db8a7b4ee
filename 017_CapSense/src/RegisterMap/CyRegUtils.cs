/*
 * Static helpers for laying out register memory, formatting generated C text and checksumming a
 * span of registers. The size helpers map between byte counts, bit counts and CyERegSize, and
 * throw ArgumentException on unsupported values. The CRC helper copies the bytes of every item
 * that fits inside an offset range into a zero-filled buffer before hashing it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CapSense.RegisterMap
{
    public static class CyRegUtils
    {
        /// <summary>
        /// Rounds the offset up to the item's alignment. Offset 5 becomes 6 for UInt16 and 8 for
        /// UInt32, and stays 5 for UInt8.
        /// </summary>
        public static void AdjustOffset(CyERegSize itemSize, ref int offset)
        {
            switch (itemSize)
            {
                case CyERegSize.UInt16:
                    offset = ((offset + 1) / 2) * 2;
                    break;

                case CyERegSize.UInt32:
                    offset = ((offset + 3) / 4) * 4;
                    break;

                case CyERegSize.UInt8:
                    break;

                default:
                    throw new ArgumentException("itemSize");
            }
        }

        /// <summary>
        /// Sizes are compared by the enum's underlying value, and an empty sequence yields UInt8.
        /// </summary>
        public static CyERegSize GetMaxItemSize(IEnumerable<CyRegItem> regs)
        {
            CyERegSize maxSize = CyERegSize.UInt8;
            foreach (CyRegItem reg in regs)
            {
                if (reg.ItemSize > maxSize)
                {
                    maxSize = reg.ItemSize;
                }
            }
            return maxSize;
        }

        /// <summary>
        /// Gets the CyERegSize enum for a byte size. Throws
        /// an exception if the size is invalid.
        /// </summary>
        public static CyERegSize GetRegSize(int byteSize)
        {
            switch (byteSize)
            {
                case 1:
                    return CyERegSize.UInt8;
                case 2:
                    return CyERegSize.UInt16;
                case 4:
                    return CyERegSize.UInt32;
                default:
                    throw new ArgumentException("byteSize");
            }
        }

        /// <summary>
        /// Rounds up to whole bytes: 9 bits gives 2, 8 gives 1 and 0 gives 0.
        /// </summary>
        public static int GetByteSize(int bitSize)
        {
            return ((bitSize + 7) / 8);
        }

        public static string GetApiTypeForRegSize(CyERegSize regSize)
        {
            switch (regSize)
            {
                case CyERegSize.UInt8:
                    return "uint8";
                case CyERegSize.UInt16:
                    return "uint16";
                case CyERegSize.UInt32:
                    return "uint32";
                default:
                    throw new ArgumentException("size");
            }
        }

        /// <summary>
        /// The ranges are 0–8 for UInt8, 9–16 for UInt16 and 17–32 for UInt32. A negative count or
        /// one above 32 throws.
        /// </summary>
        public static CyERegSize GetRegSizeForBitCount(int bitCount)
        {
            if (bitCount < 0)
            {
                throw new ArgumentException("bitCount");
            }
            else if (bitCount <= 8)
            {
                return CyERegSize.UInt8;
            }
            else if (bitCount <= 16)
            {
                return CyERegSize.UInt16;
            }
            else if (bitCount <= 32)
            {
                return CyERegSize.UInt32;
            }
            else
            {
                throw new ArgumentException("bitCount");
            }
        }

        /// <summary>
        /// Splitting on both CR and LF with RemoveEmptyEntries keeps CRLF from producing empty
        /// lines. It also removes blank lines from the comment entirely.
        /// </summary>
        public static void GenerateRegGroupFieldComment(StringBuilder writer, string multiLineComment)
        {
            writer.AppendLine("    /**");
            string[] lines = multiLineComment.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                writer.AppendFormatLine("     *  {0}", line);
            }
            writer.AppendLine("     */");
        }

        /// <summary>
        /// Any access value other than RO or RW maps to "N/A".
        /// </summary>
        public static string GetHostAccessString(CyEAccess access)
        {
            switch (access)
            {
                case CyEAccess.RO:
                    return "R";
                case CyEAccess.RW:
                    return "R/W";
                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// The value is masked to the register width before printing with fixed digits. For
        /// example, 0x1234 as UInt8 prints "0x34u", and as UInt16 prints "0x1234u".
        /// </summary>
        public static string FormatRegValue(uint value, CyERegSize size)
        {
            switch (size)
            {
                case CyERegSize.UInt8:
                    return string.Format("0x{0:X2}u", value & Convert.ToUInt32(0xFF));
                case CyERegSize.UInt16:
                    return string.Format("0x{0:X4}u", value & Convert.ToUInt32(0xFFFF));
                case CyERegSize.UInt32:
                    return string.Format("0x{0:X8}u", value & Convert.ToUInt32(0xFFFFFFFF));
                default:
                    throw new ArgumentException("size");
            }
        }

        /// <summary>
        /// Only items lying entirely within the range are copied, each at Offset minus startOffset.
        /// Partly overlapping items are left out, so their bytes stay zero. Overlapping items are
        /// written in enumeration order, and equal offsets hash an empty buffer.
        /// </summary>
        public static ushort GetRegItemsCrc16(IEnumerable<CyRegItem> regItems, int startOffset, int endOffset)
        {
            if (startOffset > endOffset)
            {
                throw new ArgumentOutOfRangeException("startOffset exceeds endOffset");
            }

            byte[] buffer = new byte[endOffset - startOffset];
            foreach (var regItem in regItems)
            {
                if ((regItem.Offset >= startOffset) && ((regItem.Offset + regItem.Size) <= endOffset))
                {
                    byte[] regBuffer = regItem.GetByteArray();

                    Array.Copy(regBuffer, 0, buffer, regItem.Offset - startOffset, regBuffer.Length);
                }
            }

            return CyCrc16.ComputeHash(buffer);
        }
    }
}
