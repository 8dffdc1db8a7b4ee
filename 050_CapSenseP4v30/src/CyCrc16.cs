/*
 * Computes a 16-bit CRC over a byte array one nibble at a time, high nibble before low, through a
 * 16-entry lookup table; an empty array gives 0.
 */
namespace CapSense_P4_v3_0
{
    public static class CyCrc16
    {
        public static ushort ComputeHash(byte[] byteBuffer)
        {
            uint curNibble, accum = 0;

            foreach (byte curByte in byteBuffer)
            {
                curNibble = (accum >> 12 ^ (uint)(curByte >> 4)) & 0xF;
                accum = CrcTable[curNibble] ^ (accum << 4);

                curNibble = (accum >> 12 ^ curByte) & 0xF;
                accum = CrcTable[curNibble] ^ (accum << 4);
            }

            // Bits that pile up above bit 15 never reach the masked index, and this cast drops
            // them.
            return (ushort)accum;
        }

        private static readonly ushort[] CrcTable =
        {
            0x0000, 0xAC9A, 0xF5AE, 0x5934, 0x47C6, 0xEB5C, 0xB268, 0x1EF2,
            0x8F8C, 0x2316, 0x7A22, 0xD6B8, 0xC84A, 0x64D0, 0x3DE4, 0x917E
        };
    }
}
