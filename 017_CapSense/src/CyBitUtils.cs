/*
 * Reads and writes bit fields inside a 32-bit unsigned value and splits bytes into 4-bit nibbles;
 * each field operation first checks that the field lies within bits 0 to 31, and field writes are
 * built from single-bit setting.
 */
using System;

namespace CapSense
{
	public static class CyBitUtils
	{
		/// <summary>
		/// Rejects negative inputs and fields that run past bit 31, so start 30 with count 3
		/// throws.
		/// </summary>
		private static void CheckBounds(int startBit, int bitCount)
		{
			if (startBit < 0 || bitCount < 0 || startBit + bitCount > 32)
			{
				throw new ArgumentOutOfRangeException();
			}
		}

		public static uint SetBitState(uint value, int bitIndex, bool setBit)
		{
			CheckBounds(bitIndex, 1);
			uint num = (uint)(1 << bitIndex);
			if (setBit)
			{
				value |= num;
			}
			else
			{
				value &= ~num;
			}
			return value;
		}

		public static uint ClearBits(uint value, int startBit, int bitCount)
		{
			CheckBounds(startBit, bitCount);
			for (int i = startBit; i < startBit + bitCount; i++)
			{
				value = SetBitState(value, i, false);
			}
			return value;
		}

		public static uint ApplyMask(uint value, uint mask, int startBit, int bitCount)
		{
			CheckBounds(startBit, bitCount);
			// A count of 32 skips trimming because C# masks the shift count, so 1 << 32 would give
			// 1 and an empty mask.
			if (bitCount < 32)
			{
				mask &= (uint)((1 << bitCount) - 1);
			}
			value = ClearBits(value, startBit, bitCount);
			uint num = mask << startBit;
			value |= num;
			return value;
		}

		public static uint GetBitFieldValue(uint value, int startBit, int bitCount)
		{
			CheckBounds(startBit, bitCount);
			uint num = value >> startBit;
			// Example: value 0xB4, start 2, count 3 shifts to 0x2D, which masked with 7 gives 5.
			uint num2 = (uint)((bitCount < 32) ? ((1 << bitCount) - 1) : -1);
			return num & num2;
		}

		public static uint[] GetNibbles(byte[] byteBuf)
		{
			uint[] array = new uint[byteBuf.Length * 2];
			for (int i = 0; i < byteBuf.Length; i++)
			{
				// The low nibble comes first, so 0xA5 gives 5 then 10.
				array[2 * i] = (uint)(byteBuf[i] & 15);
				array[2 * i + 1] = (uint)(byteBuf[i] >> 4 & 15);
			}
			return array;
		}

		public static uint[] GetNibbles(uint value)
		{
			// The bytes come out in the platform's byte order.
			byte[] bytes = BitConverter.GetBytes(value);
			return CyBitUtils.GetNibbles(bytes);
		}
	}
}
