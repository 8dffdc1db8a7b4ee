/*
 * Static helpers for register layout and C code output: they align offsets, map byte and bit
 * counts to 8, 16 or 32-bit register sizes, and format type names, access strings, doc comments
 * and hex values.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CapSense_P4_v3_0.RegisterMap
{
	public static class CyRegUtils
	{
		/// <summary>
		/// Rounds the offset up to a multiple of the item size; offset 5 becomes 6 for UInt16 and 8
		/// for UInt32.
		/// </summary>
		public static void AdjustOffset(CyERegSize itemSize, ref int offset)
		{
			switch (itemSize)
			{
				case CyERegSize.UInt8:
					break;
				case CyERegSize.UInt16:
					offset = ((offset + 1) / 2) * 2;
					break;
				case CyERegSize.UInt32:
					offset = ((offset + 3) / 4) * 4;
					break;
				default:
					throw new ArgumentException("itemSize");
			}
		}
		/// <summary>
		/// Compares enum values, so an empty sequence yields UInt8, and otherwise the largest enum
		/// value wins.
		/// </summary>
		public static CyERegSize GetMaxItemSize(IEnumerable<CyRegItem> regs)
		{
			CyERegSize size = CyERegSize.UInt8;
			foreach (CyRegItem item in regs)
				if (item.ItemSize > size)
					size = item.ItemSize;
			return size;
		}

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
		/// Rounds up to whole bytes: 9 bits give 2 bytes, 0 bits give 0.
		/// </summary>
		public static int GetByteSize(int bitSize)
		{
			return (bitSize + 7) / 8;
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
		/// Boundaries are inclusive: 8 bits give UInt8, 9 give UInt16, 32 give UInt32, and 33 or a
		/// negative count throws.
		/// </summary>
		public static CyERegSize GetRegSizeForBitCount(int bitCount)
		{
			if (bitCount < 0)
				throw new ArgumentException("bitCount");

			if (bitCount <= 8)
				return CyERegSize.UInt8;
			if (bitCount <= 16)
				return CyERegSize.UInt16;
			if (bitCount <= 32)
				return CyERegSize.UInt32;
			throw new ArgumentException("bitCount");
		}

		public static void GenerateRegGroupFieldComment(StringBuilder writer, string multiLineComment)
		{
			writer.AppendLine("    /**");
			// Splitting on both CR and LF with empty entries removed turns CRLF endings into
			// single lines and drops blank lines.
			string[] lines = multiLineComment.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string line in lines)
				writer.AppendFormatLine("     *  {0}", line);
			writer.AppendLine("     */");
		}

		public static string GetHostAccessString(CyEAccess access)
		{
			switch (access)
			{
				case CyEAccess.RO:
					return "R";
				case CyEAccess.RW:
					return "R/W";
				// Any access value other than RO or RW is printed as "N/A" instead of throwing.
				default:
					return "N/A";
			}
		}
		/// <summary>
		/// The value is masked to the register width before printing; 0x1234 as UInt8 gives
		/// "0x34u".
		/// </summary>
		public static string FormatRegValue(uint value, CyERegSize size)
		{
			switch (size)
			{
				case CyERegSize.UInt8:
					return string.Format("0x{0:X2}u", value & 0xFF);
				case CyERegSize.UInt16:
					return string.Format("0x{0:X4}u", value & 0xFFFF);
				case CyERegSize.UInt32:
					return string.Format("0x{0:X8}u", value & 0xFFFFFFFF);
				default:
					throw new ArgumentException("size");
			}
		}
	}
}
