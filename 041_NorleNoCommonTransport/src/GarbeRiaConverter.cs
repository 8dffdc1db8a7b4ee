// Written from its callers (049's CyObjDumpParser and CyElfFileGenerator).
using System;

namespace NorleNo.Common.Transport
{
    /// <summary>
    /// Byte order of a target's data.
    /// </summary>
    public enum GarbeRiaEncoding
    {
        LittleEndian = 0,
        LITTLE_ENDIAN = 0,
        BigEndian = 1,
        BIG_ENDIAN = 1,
    }

    /// <summary>
    /// Converts numbers to bytes in a given byte order.
    /// </summary>
    public static class GarbeRiaConverter
    {
        public static byte[] GetBytes(uint value, GarbeRiaEncoding encoding)
        {
            return Order(BitConverter.GetBytes(value), encoding);
        }

        public static byte[] GetBytes(ushort value, GarbeRiaEncoding encoding)
        {
            return Order(BitConverter.GetBytes(value), encoding);
        }

        public static uint GetUnsignedInteger(byte[] bytes, GarbeRiaEncoding encoding)
        {
            return BitConverter.ToUInt32(Order((byte[])bytes.Clone(), encoding), 0);
        }

        private static byte[] Order(byte[] bytes, GarbeRiaEncoding encoding)
        {
            if (BitConverter.IsLittleEndian != (encoding == GarbeRiaEncoding.LittleEndian))
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }
    }
}
