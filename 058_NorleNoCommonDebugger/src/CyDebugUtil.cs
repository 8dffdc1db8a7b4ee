// Written from its callers (049's CyObjDumpParser, 057's targets): the absent debugger assembly.
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Db.DeviceDb.Catalog;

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

        /// <summary>
        /// The text of a quoted C string (as GDB/MI writes its streams and values): the quotes
        /// dropped and the escapes \n, \t, \r, \", \\ and octal \NNN undone. Text without quotes
        /// is unescaped as it is.
        /// </summary>
        public static string UnescapeCString(string text)
        {
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                text = text.Substring(1, text.Length - 2);
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c != '\\' || i + 1 == text.Length)
                {
                    sb.Append(c);
                    continue;
                }
                c = text[++i];
                if (c >= '0' && c <= '7')
                {
                    int value = 0;
                    for (int n = 0; n < 3 && i < text.Length && text[i] >= '0' && text[i] <= '7'; n++, i++)
                    {
                        value = value * 8 + (text[i] - '0');
                    }
                    i--;
                    sb.Append((char)value);
                    continue;
                }
                int escape = "ntrabfve".IndexOf(c);
                sb.Append(escape >= 0 ? "\n\t\r\a\b\f\v\x1b"[escape] : c);
            }
            return sb.ToString();
        }

        /// <summary>The number in up to four bytes, least significant first.</summary>
        public static uint CreateNumber(this byte[] data)
        {
            uint value = 0;
            for (int i = System.Math.Min(data.Length, 4) - 1; i >= 0; i--)
            {
                value = (value << 8) | data[i];
            }
            return value;
        }

        /// <summary>The four bytes of value, least significant first.</summary>
        public static byte[] GetBytes(uint value)
        {
            return System.BitConverter.GetBytes(value);
        }

        /// <summary>The family ids (the low 12 bits of the silicon id) of the catalog's devices of these architectures.</summary>
        public static ISet<ushort> FindFamilyIdsForArch(string[] architectures)
        {
            return new HashSet<ushort>(CyDcPlugin.GetAppPlugin().DeviceCatalog.Devices
                .Where(d => architectures.Contains(d.Family)).Select(d => (ushort)(d.GetSiliconID() & 0xFFF)));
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
