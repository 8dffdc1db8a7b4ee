namespace CapSense
{
    /// <summary>
    /// 16-bit CRC over a byte array, processed four bits at a time through a 16-entry table.
    /// </summary>
    public static class CyCrc16
    {
        private static readonly ushort[] CrcTable =
        {
            0x0000, 0xAC9A, 0xF5AE, 0x5934,
            0x47C6, 0xEB5C, 0xB268, 0x1EF2,
            0x8F8C, 0x2316, 0x7A22, 0xD6B8,
            0xC84A, 0x64D0, 0x3DE4, 0x917E
        };

        /// <summary>
        /// Create a hash of the bytes passed in byteBuffer.
        /// The hash is CrcTable based and processes each byte one nibble at a time.
        /// </summary>
        /// <param name="byteBuffer">byte to hash</param>
        /// <returns>16-bit hash value</returns>
        public static ushort ComputeHash(byte[] byteBuffer)
        {
            uint uiIndex;
            // Starts at zero, so an empty buffer returns 0. Because CrcTable[0] is 0, leading zero
            // bytes leave the hash at 0.
            uint hashValue = 0x0000;

            foreach (byte currentByte in byteBuffer)
            {
                // The high nibble goes first: the top four bits of the hash are XORed with it to
                // pick the table entry.
                uiIndex = ((hashValue >> 12) ^ (uint)(currentByte >> 4)) & 0x0F;
                // The shift pushes bits above 16, so the mask keeps the hash within 16 bits.
                hashValue = (uint)((CrcTable[uiIndex] ^ (hashValue << 4)) & 0xFFFF);

                // Next comes the low nibble. Only the bottom four bits of the byte survive the
                // mask.
                uiIndex = ((hashValue >> 12) ^ (currentByte)) & 0x0F;
                hashValue = (uint)((CrcTable[uiIndex] ^ (hashValue << 4)) & 0xFFFF);
            }

            return (ushort)(hashValue & 0xFFFF);
        }
    }
}
