using System;
using System.Linq;
using System.Text;

namespace CapSense_P4_v3_0
{
    public static class CyBitUtils
    {
        /// <summary>
        /// A simple method to verify bit-indexing bounds
        /// </summary>
        private static void CheckBounds(int startBit, int bitCount)
        {
            // bitCount may be zero. The field must fit in 32 bits. For example, startBit 30 with
            // bitCount 3 throws.
            if ((startBit < 0) || (bitCount < 0) || (startBit + bitCount > 32))
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Set (or clear) a single bit state
        /// </summary>
        public static uint SetBitState(uint value, int bitIndex, bool setBit)
        {
            CheckBounds(bitIndex, 1);

            // Safe from shift wrap because CheckBounds limits bitIndex to the range 0 to 31.
            uint mask = (1U << bitIndex);

            if (setBit)
            {
                value |= mask;
            }
            else
            {
                value &= ~mask;
            }

            return value;
        }

        /// <summary>
        /// Clears a number of bits to 0.
        /// </summary>
        public static uint ClearBits(uint value, int startBit, int bitCount)
        {
            CheckBounds(startBit, bitCount);

            // Clearing one bit at a time still honours the bounds. bitCount 0 leaves value
            // unchanged.
            for (int i = startBit, length = startBit + bitCount; i < length; ++i)
            {
                value = SetBitState(value, i, false);
            }

            return value;
        }

        /// <summary>
        /// Applies a mask to a start bit for a bit count. Caller is responsible for setting
        /// the mask field to 0 or 1.
        /// </summary>
        public static uint ApplyMask(uint value, uint mask, int startBit, int bitCount)
        {
            CheckBounds(startBit, bitCount);

            // clear bits that would fall outside scope of bitCount
            if (bitCount < 32)
            {
                // Example: ApplyMask(0xFF, 0x5, 4, 2) trims the mask to 0x1, clears bits 4 to 5 to
                // give 0xCF, then ORs in 0x10 to give 0xDF.
                mask &= (1U << bitCount) - 1U;
            }

            value = ClearBits(value, startBit, bitCount);

            uint target = mask << startBit;
            value |= target;

            return value;
        }

        /// <summary>
        /// Retrieves a bit field value from the value.
        /// </summary>
        /// <param name="value">The value to retrieve the bit field from.</param>
        /// <param name="startBit">The start bit of the bit field.</param>
        /// <param name="bitCount">The number of bits in the bit field.</param>
        public static uint GetBitFieldValue(uint value, int startBit, int bitCount)
        {
            CheckBounds(startBit, bitCount);

            uint field = (value >> startBit);
            // For bitCount 32, -1 cast to uint gives all ones. For bitCount 31, 1 << 31 overflows
            // to int.MinValue, and subtracting 1 gives 0x7FFFFFFF, which is the correct mask.
            uint mask = (uint)(bitCount < 32 ? ((1 << (int)bitCount) - 1) : -1);

            // Example: value 0xABCD with startBit 4 and bitCount 8 gives 0xBC.
            field &= mask;

            return field;
        }

        /// <summary>
        /// Retrieve an array of decimal values in range 0-15 for every 4 bits from the byteBuffer.
        /// </summary>
        public static uint[] GetNibbles(byte[] byteBuf)
        {
            // Each byte yields two entries, low nibble first. For example, byte 0xAB gives 0xB and
            // then 0xA. An empty buffer gives an empty array.
            uint[] nibbles = new uint[byteBuf.Length * 2];

            for (int i = 0; i < byteBuf.Length; ++i)
            {
                nibbles[2 * i] = (uint)byteBuf[i] & 0xF;
                nibbles[2 * i + 1] = ((uint)byteBuf[i] >> 4) & 0xF;
            }

            return nibbles;
        }

        /// <summary>
        /// Retrieve an array of decimal values in range 0-15 for every 4 bits from the uint32 value.
        /// LSB will be value[0], MSB will be value[7].
        /// </summary>
        public static uint[] GetNibbles(uint value)
        {
            // BitConverter uses machine byte order. The LSB-first result described above holds on
            // little-endian hosts.
            return CyBitUtils.GetNibbles(BitConverter.GetBytes(value));
        }
    }
}
