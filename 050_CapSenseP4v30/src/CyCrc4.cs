/*
 * Computes a 4-bit CRC over a sequence of values. Only the low four bits of each value are used;
 * they are XORed with the previous result to index a 16-entry table. An empty input gives 0.
 */
namespace CapSense_P4_v3_0
{
    public static class CyCrc4
    {
        public static uint ComputeHash(uint[] nibbles)
        {
            uint curNibble, accum = 0;

            foreach (uint val in nibbles)
            {
                byte data = (byte)val;

                curNibble = accum ^ (uint)(data & 0xF);
                accum = CrcTable[curNibble];
            }

            return accum;
        }

        private static readonly byte[] CrcTable =
        {
            0x00, 0x09, 0x0B, 0x02, 0x0F, 0x06, 0x04, 0x0D,
            0x07, 0x0E, 0x0C, 0x05, 0x08, 0x01, 0x03, 0x0A
        };
    }
}
