/*
 * Two table-driven checksums. CyCrc16 folds each byte into a 16-bit state high nibble first, and
 * CyCrc4 folds the low nibble of each input value into a 4-bit state.
 */
using System;


namespace CapSense
{
    public static class CyCrc16
    {
        /// <summary>
        /// Each nibble step XORs the nibble with state bits 12 to 15 to pick a table entry, then
        /// shifts the state left by 4 and XORs in that entry; only the low 16 bits are returned. An
        /// empty buffer gives 0.
        /// </summary>
        public static ushort ComputeHash(byte[] byteBuffer)
        {
            uint checksum = 0;
            UInt32 val;
            foreach (byte byteVar in byteBuffer)
            {
                val = ((checksum >> 12) ^ (UInt32)(byteVar >> 4)) & 0x0f;
                checksum = CrcTable[val] ^ (checksum << 4);

                val = ((checksum >> 12) ^ (UInt32)byteVar) & 0x0f;
                checksum = CrcTable[val] ^ (checksum << 4);
            }

            return (ushort)checksum;
        }

        static readonly ushort[] CrcTable =
        {
            0X0000, 0XAC9A, 0XF5AE, 0X5934, 0X47C6, 0XEB5C, 0XB268, 0X1EF2,
            0X8F8C, 0X2316, 0X7A22, 0XD6B8, 0XC84A, 0X64D0, 0X3DE4, 0X917E
        };
    }

    public static class CyCrc4
    {
        public static uint ComputeHash(uint[] nibbles)
        {
            uint checksumVal = 0;
            uint val;
            foreach (uint uintVar in nibbles)
            {
                byte byteVar = (byte)uintVar;
                // Because & binds tighter than ^, only the value's low nibble is mixed in. The
                // state is always a table entry from 0 to 15, so the index stays in range.
                val = (checksumVal) ^ (uint)byteVar & 0x0f;
                checksumVal = CrcTable[val];
            }
            return checksumVal;
        }

        static readonly byte[] CrcTable =
        {
            0x0, 0x9, 0xB, 0x2, 0xF, 0x6, 0x4, 0xD,
            0x7, 0xE, 0xC, 0x5, 0x8, 0x1, 0x3, 0xA
        };
    }
}
