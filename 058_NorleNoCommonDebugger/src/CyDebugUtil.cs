// Written from its callers (049's CyObjDumpParser): the absent debugger assembly.
namespace NorleNo.Common.Debugger
{
    public static class CyDebugUtil
    {
        /// <summary>
        /// Converts ASCII hex digits, two a byte ("c3e8" gives C3 E8), into bytes. The conversion
        /// stops at the first pair that is not two hex digits.
        /// </summary>
        public static void FromHex(byte[] hex, out byte[] data)
        {
            int count = 0;
            while (2 * count + 1 < hex.Length && HexValue(hex[2 * count]) >= 0 && HexValue(hex[2 * count + 1]) >= 0)
            {
                count++;
            }
            data = new byte[count];
            for (int i = 0; i < count; i++)
            {
                data[i] = (byte)((HexValue(hex[2 * i]) << 4) | HexValue(hex[2 * i + 1]));
            }
        }

        private static int HexValue(byte c)
        {
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= 'a' && c <= 'f') return c - 'a' + 10;
            if (c >= 'A' && c <= 'F') return c - 'A' + 10;
            return -1;
        }
    }
}
