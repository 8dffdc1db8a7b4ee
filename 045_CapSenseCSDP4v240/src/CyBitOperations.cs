/*
 * Sets a single bit or a shifted group of bits in an unsigned integer passed by ref, and tests
 * whether a given bit is set.
 */
using System;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// provide utilitu for only bit operation
    /// </summary>
    public static class CyBitOperations
    {
        #region for uint
        public static void AddBit(ref UInt32 val, int pos)
        {
            val = val | (((UInt32)1) << pos);
        }
        #endregion

        #region for ushort
        public static void AddBit(ref ushort val, int pos)
        {
            val = (ushort)(val | (ushort)(1 << pos));
        }
        #endregion

        public static void AddBitRange(ref UInt32 val, UInt32 sourse, int pos)
        {
            // sourse is ORed in without clearing first, so bits already set stay set; e.g. val
            // 0x01, sourse 0x3, pos 4 gives 0x31.
            val = val | (sourse << pos);
        }

        public static Boolean IsTrue(UInt32 val, int pos)
        {
            return (((1 << pos) & val) > 0);
        }
    }
}
