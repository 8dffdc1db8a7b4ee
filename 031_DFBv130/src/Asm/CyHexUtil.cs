/*
 * Parses hexadecimal text into integers and formats bytes as hex text. Every parse first goes
 * through IsHexString, which strips a lowercase 0x prefix by rewriting the caller's string and
 * checks each character against a sorted digit table. Length limits are then measured on the
 * stripped text, while error messages quote the string as originally given.
 */
using System;
using System.Text;

namespace DFB_v1_30.Asm
{
    public static class CyHexUtil
    {
        private static readonly char[] HEX_CHARS;

        static CyHexUtil()
        {
            HEX_CHARS = "0123456789ABCDEF".ToCharArray();
            // Binary search in IsHexChar needs the table in ascending order, and sorting keeps
            // that true if the table text changes.
            Array.Sort<char>(HEX_CHARS);
        }

        public static bool IsHexChar(char c)
        {
            // Upper-casing lets a-f match the A-F entries of the table.
            c = Char.ToUpper(c);
            return Array.BinarySearch<char>(HEX_CHARS, c) >= 0;
        }

        private static bool IsValidHexCharLength(String hexString, int length)
        {
            return hexString == null || hexString.Length > length ? false : true;
        }

        public static int GetHexValue(String hexString)
        {
            String tmp = hexString;
            if (IsHexString(ref hexString))
            {
                // Convert.ToInt32 with base 16 reads eight digits as two's complement, so FFFFFFFF
                // gives -1, and values beyond 32 bits throw OverflowException.
                return Convert.ToInt32(hexString, 16);
            }
            else
            {
                throw new ArgumentException(String.Format(Properties.Resources.HexUtilChInvalid, tmp));
            }
        }

        public static int GetHexValue(String hexString, int maxLength)
        {
            String tmp = hexString;
            if (IsHexString(ref hexString))
            {
                if (IsValidHexCharLength(hexString, maxLength))
                {
                    return Convert.ToInt32(hexString, 16);

                }
                else
                {
                    throw new ArgumentOutOfRangeException(String.Format(Properties.Resources.HexUtilChLimit, tmp, maxLength.ToString()));
                }
            }
            else
            {
                throw new ArgumentException(String.Format(Properties.Resources.HexUtilChInvalid, tmp));
            }
        }

        public static int GetHexValue(String hexStringMS, String hexStringLS, int stringLengths)
        {
            String tmpMS = hexStringMS;
            String tmpLS = hexStringLS;
            if (!IsHexString(ref hexStringMS))
            {
                throw new ArgumentException(String.Format(Properties.Resources.HexUtilChInvalid, tmpMS));
            }
            if (!IsHexString(ref hexStringLS))
            {
                throw new ArgumentException(String.Format(Properties.Resources.HexUtilChInvalid, tmpLS));
            }
            if (hexStringLS.Length > stringLengths)
            {
                throw new ArgumentOutOfRangeException(String.Format(Properties.Resources.HexUtilChLimit, tmpLS, stringLengths.ToString()));
            }
            if (hexStringMS.Length > stringLengths)
            {
                throw new ArgumentOutOfRangeException(String.Format(Properties.Resources.HexUtilChLimit, tmpMS, stringLengths.ToString()));
            }
            // The low part is left-padded to the full field width so it keeps its place. Example:
            // MS 1, LS 2 and width 4 give 10002, which is 65538.
            String combinedHex = hexStringMS + hexStringLS.PadLeft(stringLengths, '0');
            return Convert.ToInt32(combinedHex, 16);
        }

        public static String ToString(byte[] bytes)
        {
            // An empty array is rejected with the same exception as null.
            if (bytes == null || bytes.Length == 0)
            {
                throw new ArgumentNullException("bytes");
            }
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                // Two uppercase digits per byte, so {0x0A, 0xFF} becomes 0AFF.
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        public static bool IsHexString(ref string hexString)
        {
            // Only the lowercase 0x prefix is removed; with 0X the X fails the digit check.
            if (hexString.StartsWith("0x"))
            {
                hexString = hexString.Substring(2);
            }
            foreach (char c in hexString)
            {
                if (!IsHexChar(c))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
