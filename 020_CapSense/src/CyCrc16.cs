/*
 * Computes a 16-bit table-driven CRC over a byte array, starting from zero. Each byte is fed in
 * four bits at a time, high nibble first and then low nibble, through the 16-entry table.
 */
namespace CapSense
{
    public static class CyCrc16
    {
        private static readonly ushort[] CrcTable =
        {
            0x0000, 0xAC9A, 0xF5AE, 0x5934,
            0x47C6, 0xEB5C, 0xB268, 0x1EF2,
            0x8F8C, 0x2316, 0x7A22, 0xD6B8,
            0xC84A, 0x64D0, 0x3DE4, 0x917E
        };

        public static ushort ComputeHash(byte[] byteBuffer)
        {
            uint nibble;
            uint crc = 0;
            foreach (var by in byteBuffer)
            {
                // The top four bits of the running CRC are XORed with the incoming nibble to pick
                // the table entry. The left shift by four makes room for the next step, and the
                // final cast keeps only the low 16 bits.
                nibble = ((crc >> 12) ^ ((uint)by >> 4)) & 0x0f;
                crc = CrcTable[nibble] ^ (crc << 4);

                nibble = ((crc >> 12) ^ by) & 0x0f;
                crc = CrcTable[nibble] ^ (crc << 4);
            }
            return (ushort)crc;
        }
    }
}
