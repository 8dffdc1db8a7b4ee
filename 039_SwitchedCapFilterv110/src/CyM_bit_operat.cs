/*
 * Sets and tests one bit of an int by position: bit n has the value 1 << n, so bit 0 is 1.
 */
namespace SwitchedCapFilter_v1_10
{
    /// <summary>Single bits of the display-settings word.</summary>
    public static class CyM_bit_operat
    {
        public static void AddBit(ref int value, int bit)
        {
            value |= 1 << bit;
        }

        public static bool IsTrue(int value, int bit)
        {
            return (value & (1 << bit)) != 0;
        }
    }
}
