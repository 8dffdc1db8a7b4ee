/*
 * Static bit helpers on int values, used for reading and building bitstream fields. GetBits masks
 * out a field from start to end inclusive and can shift it down to bit 0. The nibble helpers split
 * and join the low byte. ReverseNibble is built from GetBit and SetBit.
 */
namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    // All static methods
    internal static class CyPkBVBitUtility
    {
        public static bool GetBit(int word, int n)
        {
            return (((word >> n) & 1) == 1);
        }

        public static void SetBit(ref int word, int n)
        {
            word |= (1 << n);
        }

        public static int GetBits(int word, int start, int end)
        {
            return GetBits(word, start, end, true);
        }

        /// <summary>
        /// Converts a byte address and bit number into a flat bit index; byte 3, bit 5 gives 29.
        /// </summary>
        public static int GetBitAddress(int byteAddr, int nbit)
        {
            return (byteAddr*8 + nbit);
        }

        public static int GetBits(int word, int start, int end, bool shiftRight)
        {
            // The mask has end-start+1 ones starting at start. For 0xAB with start 4 and end 7,
            // the mask is 0xF0, val is 0xA0, and the shifted result is 0xA. A full 0..31 request
            // gives mask 0 because C# masks the shift count to 5 bits.
            var bitMask = ((1 << (end - start + 1)) - 1) << start;
            var val = word & bitMask;
            if (shiftRight) return val >> start;
            return val;
        }

        public static int GetLowerNibble(int word)
        {
            var val = word & 0x0F;
            return (val);
        }

        public static int GetUpperNibble(int word)
        {
            var val = (word & 0xF0) >> 4;
            return (val);
        }

        public static int CombineNibbles(int lower, int upper)
        {
            var val = (upper << 4);
            val |= lower;
            return (val);
        }

        /// <summary>
        /// lower is bit 0 and upper is bit 1, so (true, false) gives 1 and (false, true) gives 2.
        /// </summary>
        public static int CombineBits(bool lower, bool upper)
        {
            if (lower)
            {
                if (!upper) return (1);
                return (3);
            }
            if (!upper) return (0);
            return (2);
        }

        /// <summary>
        /// Mirrors the low 4 bits and ignores higher bits, so 0b0001 becomes 0b1000 and 0b0110
        /// stays 0b0110.
        /// </summary>
        public static int ReverseNibble(int word)
        {
            var first = 0;
            for (var i = 0; i < 4; i++)
            {
                if (GetBit(word, i)) SetBit(ref first, 3 - i);
            }
            return (first);
        }
    }
}
