/*
 * Computes a 4-bit checksum by feeding the low nibble of each input value, XORed with the running
 * value, through a 16-entry lookup table.
 */
namespace CapSense
{
    public static class CyCrc4
    {
        private static readonly byte[] CrcTable = new byte[]
        {
            0x00, 0x09, 0x0B, 0x02, 0x0F, 0x06, 0x04, 0x0D, // 0x00 - 0x07
            0x07, 0x0E, 0x0C, 0x05, 0x08, 0x01, 0x03, 0x0A  // 0x08 - 0x0F
        };

        public static uint ComputeHash(uint[] nibbles)
        {
            uint crc = 0;

            foreach (uint nibbleVal in nibbles)
            {
                byte nibbleByte = (byte)nibbleVal;
                // crc is always 0 or a table entry below 0x10, so the index stays in 0..15; an
                // empty input returns 0.
                uint index = (uint)(crc ^ (nibbleByte & 0x0F));
                crc = CrcTable[index];
            }

            return crc;
        }
    }
}
