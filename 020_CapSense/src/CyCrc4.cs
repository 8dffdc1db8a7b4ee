/*
 * Computes a 4-bit table-driven CRC over a sequence of values, starting from zero. Every table
 * entry is 0–15, so the result is always 0–15, and an empty input gives 0.
 */
namespace CapSense
{
    public static class CyCrc4
    {
        private static readonly byte[] CrcTable =
        {
            0, 9, 11, 2, 15, 6, 4, 13,
            7, 14, 12, 5, 8, 1, 3, 10
        };

        public static uint ComputeHash(uint[] nibbles)
        {
            uint nibble;
            uint crc = 0;
            foreach (uint n in nibbles)
            {
                // The byte cast and the mask keep only bits 0–3, so 0x1A contributes 0xA.
                var by = (byte)n;
                nibble = crc ^ (by & 0x0fu);
                crc = CrcTable[nibble];
            }
            return crc;
        }
    }
}
