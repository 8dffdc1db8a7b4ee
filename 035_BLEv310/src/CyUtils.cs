/*
 * Converts between user-entered strings and byte lists for a BLE configuration editor. The strings
 * can be decimal, "0x" hex, separated byte arrays, UUIDs or URIs, and numeric byte lists are
 * little-endian. It also parses and range-checks field values per format, maps enum values to
 * ';'-separated resource text, and wraps small WinForms and table-view chores. Field validation
 * starts in ValidateFieldValue, which hands the text to ParseFieldStringValue or
 * ConvertStringArrayToByteList. Those build on the hex predicates, the byte-list converters and
 * GetNumBytesInType, and range checks then use GetIntegerTypeRange with EPS slack. No mutable
 * state is shared; the only shared values are the separator and EPS constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Text;
using System.Drawing.Design;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Gde.Controls;
using NorleNo.Toolkit.TableView_v1;
using BLE_v3_10.Profiles;
using BLE_v3_10.Controls;
using BLE_v3_10.Controls.Dialogs;
using BLE_v3_10.Controls.Editors;

namespace BLE_v3_10
{
    public static class CyUtils
    {
        /// <summary>
        /// Separates the entries of a resource string; entry i is paired with the i-th value that
        /// Enum.GetValues returns in the enum helpers below.
        /// </summary>
        public const char RESOURCE_SEPARATOR_CHAR = ';';
        public const double EPS = 1e-5;  // Epsilon value for float/double comparison
        
        #region Helper Functions

        // Convert a string to its corresponding Enum type
        public static T ConvertStringToEnum<T>(string value)
        {
            // Parsing ignores case, so "channel_39" and "CHANNEL_39" give the same member. A name
            // that is not in T, or a null value, makes Enum.Parse throw, and a numeric string
            // yields that underlying value even when no member is declared for it.
            T result = (T)Enum.Parse(typeof(T), value, true);

            return result;
        }

        // Creates a dictionary from two arrays:
        //  Key is taken from the first array (an enum values array)
        //  Value is taken from the second array (strings from configuration file)
        public static Dictionary<T, string> GetEnumDictionary<T>(string descriptions)
        {
            // The result is empty rather than partial when the number of ';' entries differs from
            // the number of enum values. When the counts match, entry i is paired with the i-th
            // value of Enum.GetValues, which sorts values by their underlying number, not by
            // declaration order.
            Dictionary<T, string> dict = new Dictionary<T, string>();

            // Split the resource string by ';' into an array
            string[] resources = descriptions.Split(RESOURCE_SEPARATOR_CHAR);
            
            // Get T enum values and copy them to array
            T[] arr = (T[])Enum.GetValues(typeof(T));

            // Quit to prevent a possible exception
            if (arr.Length != resources.Length)
                return dict;

            // Fill the dictionary with enum values as Key (without white spaces), and string values as Value
            for (int i = 0; i < arr.Length; i++)
            {
                dict.Add(arr[i], resources[i].Trim());
            }

            return dict;
        }

        // Creates a dictionary specifically for advertising channels, combining 37 and 38 channels
        public static Dictionary<CyEAdvChannelMap, string> GetChannelsEnumDictionary(string descriptions)
        {
            // Pairs entries the same way as GetEnumDictionary except at CHANNEL_37_38 and
            // CHANNEL_39, whose descriptions are stored under the neighbouring enum value. When
            // CHANNEL_39 sorts directly after CHANNEL_37_38, the two descriptions end up swapped
            // between those keys. CHANNEL_37_38 must not be the last value and CHANNEL_39 must not
            // be the first, or arr[i ± 1] throws. A neighbour that is also added at its own
            // position makes Dictionary.Add throw on the duplicate key.
            Dictionary<CyEAdvChannelMap, string> dict = new Dictionary<CyEAdvChannelMap, string>();

            // Split the resource string by ';' into an array
            string[] resources = descriptions.Split(RESOURCE_SEPARATOR_CHAR);

            // Get T enum values and copy them to array
            CyEAdvChannelMap[] arr = (CyEAdvChannelMap[])Enum.GetValues(typeof(CyEAdvChannelMap));

            // Quit to prevent a possible exception
            if (arr.Length != resources.Length)
                return dict;

            // Fill the dictionary with enum values as Key (without white spaces), and string values as Value
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] == CyEAdvChannelMap.CHANNEL_37_38)
                {
                    // Stores this position's description under the next enum value.
                    dict.Add(arr[i + 1], resources[i].Trim());
                    continue;
                }
                if (arr[i] == CyEAdvChannelMap.CHANNEL_39)
                {
                    dict.Add(arr[i - 1], resources[i].Trim());
                    continue;
                }

                dict.Add(arr[i], resources[i].Trim());
            }

            return dict;
        }

        /// <summary>
        /// Finds the description by position: the index of enumValue within Enum.GetValues selects
        /// the ';' entry of res, and values are matched by ToString. It returns an empty string
        /// when the value is not found or res has too few entries. Unlike GetEnumDictionary, a
        /// count mismatch does not discard the other entries.
        /// </summary>
        public static string GetEnumDescriptionFromRes<T>(T enumValue, string res)
        {
            string description = "";
            string[] resources = res.Split(RESOURCE_SEPARATOR_CHAR);

            // Get T enum values and copy them to array
            T[] arr = (T[])Enum.GetValues(typeof(T));

            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i].ToString() == enumValue.ToString() && resources.Length > i)
                {
                    description = resources[i].Trim();
                    break;
                }
            }

            return description;
        }

        /// <summary>
        /// Writes value into a bit field of initialValue: GetMask clears the field's old bits, then
        /// value shifted to startBit is ORed in. Example: SetBits(0xFF, 4, 2, 1) gives mask 0x30,
        /// 0xFF &amp; ~0x30 = 0xCF, and OR 0x10 gives 0xDF. value is not masked to length, so
        /// callers must pass a value that fits in length bits, or the extra bits land above the
        /// field.
        /// </summary>
        public static uint SetBits(uint initialValue, int startBit, int length, uint value)
        {
            uint mask = CyUtils.GetMask(startBit, length);
            uint updatedValue = (initialValue & ~mask) | (value << startBit);

            return updatedValue;
        }

        /// <summary>
        /// Builds a run of length ones starting at startBit, e.g. GetMask(4, 2) = 0x30 and
        /// GetMask(0, 8) = 0xFF; length 0 gives 0. C# keeps only the low five bits of a uint shift
        /// count, so startBit + length must stay at or below 32 for the bits to land where
        /// intended.
        /// </summary>
        public static uint GetMask(int startBit, int length)
        {
            uint mask = 0;
            for (int i = 0; i < length; i++)
            {
                mask |= (1u << (startBit + i));
            }

            return mask;
        }

        // Convert array string value into list of field's byte values 
        // Each line must be a string of hex or decimal numbers that must fit to numBytes (if hex)
        // If not any other Format numBytes param is ignored
        public static CyCustErr ConvertStringArrayToByteList(string text, int numBytes, out List<byte> result)
        {
            // Returns OK or ErrorWrongFormatArray and fills result with numBytes little-endian
            // bytes per element. Every token is read as hex, with or without "0x", so "10" is 0x10
            // = 16, not ten. A bad token sets the error but the loop goes on, so result still
            // holds the bytes of the good tokens. Empty or all-separator text gives an empty list
            // and OK.
            CyCustErr ret = CyCustErr.OK;

            result = new List<byte>();
            
            // Split the line using separator characters
            List<string> listStrValues = new List<string>(text.Split(CyProfileData.BYTE_ARRAY_SEPARATORS));
            // Tokens that are empty after trimming, from adjacent or trailing separators, are
            // dropped; RemoveAt(i--) keeps the index on the element that slid into position i.
            for (int i = 0; i < listStrValues.Count; ++i)
            {
                listStrValues[i] = listStrValues[i].Trim();
                if (string.IsNullOrEmpty(listStrValues[i]))
                {
                    listStrValues.RemoveAt(i--);
                }
            }

            // If the line is a hex array we check if hex values fit to numBytes
            if (listStrValues.Count == 1 && numBytes == 1 && IsHexStr(listStrValues[0]))
            {
                // A single "0x" token with one-byte elements is taken as one multi-byte blob, so
                // "0x0102" yields [0x02, 0x01] instead of failing the one-byte limit.
                result = ConvertHexStrToByteList(listStrValues[0]);
            }
            else
            {
                // Calculate maximum value in bytes for each value in array
                ulong maxValueInByte = (numBytes >= 8) ? ulong.MaxValue : (1UL << (numBytes * 8)) - 1;

                // The per-element limit is 2^(8*numBytes) - 1, e.g. 0xFFFF for numBytes 2.
                // numBytes of 8 or more is capped at ulong.MaxValue because a 64-bit shift would
                // wrap, and numBytes 0 gives a limit of 0, so only zero-valued tokens pass.
                for (int i = 0; i < listStrValues.Count; ++i)
                {
                    string lineValue = listStrValues[i];

                    ulong value = 0;
                    bool correctValueFormat = false;

                    // Get value from each line item
                    // if it's hex - convert hex to value
                    if (ContainsOnlyHexChars(lineValue) || IsHexStr(lineValue))
                    {
                        // A parse failure, such as more than 16 hex digits, leaves
                        // correctValueFormat false.
                        if (ConvertHexStrToUInt64(lineValue, out value) == CyCustErr.OK)
                        {
                            correctValueFormat = true;
                        }
                    }

                    // Check if value fits to number of bytes for array element
                    if (correctValueFormat && (value > maxValueInByte))
                    {
                        correctValueFormat = false;
                    }

                    // if values are OK convert it to byte list and add to result list
                    if (correctValueFormat)
                    {
                        // Exactly numBytes bytes are appended per element, e.g. 0x1234 with
                        // numBytes 2 appends [0x34, 0x12].
                        result.AddRange(CyUtils.ConvertIntToByteList(value, numBytes));
                    }
                    // Otherwise return wrong data format error
                    else
                    {
                        ret = new CyCustErr(ResourceGen.ErrorWrongFormatArray);
                    }
                }
            }

            return ret;
        }

        // Check that the string is a valid array of byte values
        public static CyCustErr ValidateStringArray(string text)
        {
            // Runs the same conversion with one-byte elements and discards the bytes. Every token
            // must therefore be hex within 0x00–0xFF, unless the text is a single "0x" token of
            // any length.
            CyCustErr ret = CyCustErr.OK;
            List<byte> _byteList;
            ret = ConvertStringArrayToByteList(text, 1, out _byteList);

            return ret;
        }

        // Convert an integer value to list of bytes
        // Bytes in array litle endian!!!
        // numBytes defines how many bytes to be used to represent value 
        public static List<byte> ConvertIntToByteList(ulong value, int numBytes)
        {
            // Emits exactly numBytes bytes, least significant first, and drops higher bytes:
            // 0x123456 with numBytes 2 gives [0x56, 0x34], and 0x12 with numBytes 3 gives [0x12,
            // 0x00, 0x00]. Above 8 the shift count wraps modulo 64 and the low bytes repeat, so
            // numBytes is meant to stay within 0–8.
            List<byte> lst = new List<byte>(); // bytes list (result)

            for (int i = 0; i < numBytes; i++)
			{
                lst.Add((byte)((value >> (i * 8)) & 0xFF));
			}

            return lst;
        }

        public static List<byte> ConvertIntToByteList(long value, int numBytes)
        {
            // In the signed variant, >> is arithmetic on long, so negative values fill the upper
            // bytes with the sign. For example, -2 with numBytes 2 gives [0xFE, 0xFF], its two's
            // complement form.
            List<byte> lst = new List<byte>(); // bytes list (result)

            for (int i = 0; i < numBytes; i++)
            {
                lst.Add((byte)((value >> (i * 8)) & 0xFF));
            }

            return lst;
        }

        // Represent long value with fewer bytes if possible
        public static List<byte> ConvertIntToByteList(long value)
        {
            // Builds all eight little-endian bytes, then strips zero bytes from the most
            // significant end while keeping at least one. So 0x0100 gives [0x00, 0x01], 0 gives
            // [0x00], and any negative value keeps all eight because its top byte is 0xFF.
            List<byte> lst = new List<byte>(); // bytes list (result)

            for (int i = 0; i < 8; i++)
            {
                lst.Add((byte)((value >> (i * 8)) & 0xFF));
            }

            // Keep last byte 00 of 0x0000 only if there are no other bytes
            for (int j = lst.Count - 1; (j >= 1); j--)
            {
                if (lst[j] == 0)
                {
                    lst.RemoveAt(j);
                }
                else
                {
                    break;
                }
            }
            
            return lst;
        }

        public static List<byte> ConvertHexStrToByteList(string str)
        {
            // Turns a big-endian hex string into a little-endian byte list: "0x123" loses its
            // prefix, is padded to "0123", read as [0x01, 0x23] and reversed to [0x23, 0x01]. Only
            // a lowercase "0x" prefix is removed, and any non-hex character returns an empty list
            // instead of throwing.
            List<byte> lst = new List<byte>(); // bytes list (result)
            if (String.IsNullOrEmpty(str))
                return lst;

            // Remove 0x
            if (str.StartsWith("0x"))
            {
                str = str.Remove(0, String.Concat("0x").Length);
            }

            // 123 => 0123
            if (str.Length % 2 == 1)
            {
                str = str.Insert(0, "0");
            }

            if (!ContainsOnlyHexChars(str))
                return lst;

            // Convert string to hex bytes array  
            for (int i = 0; i < str.Length; i += 2)
            {
                byte num = Convert.ToByte(str.Substring(i, 2), 16);
                lst.Add(num);
            }

            // Reverse bytes array
            lst.Reverse();

            return lst;
        }

        // Convert list of hex vales (bytes) to string representation
        // values are added into the resulting list in little endian form. For at example: 100 => [0x00, 0x64] 
        public static string ConvertByteListToHexStr(List<byte> byteList)
        {
            // Undoes ConvertHexStrToByteList, minus the prefix: bytes are written from the last
            // element down, so [0x64, 0x00] becomes "0064". An empty list gives an empty string.
            StringBuilder sb = new StringBuilder();

            for (int i = byteList.Count - 1; i >= 0 ; i--)
            {
                sb.Append(byteList[i].ToString("X2"));
            }

            return sb.ToString();
        }

        // Convert list of values (bytes) to string representation with setting divider character
        // Values are added into the resulting list 
        public static string ConvertByteListToDirectHexStr(List<byte> byteList)
        {
            // Writes bytes in list order, each as two uppercase hex digits followed by ':', so
            // [0x01, 0xAB] is "01:AB:" before the final trim. That trim strips separator
            // characters from both ends.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < byteList.Count; i++)
            {
                sb.Append(byteList[i].ToString("X2"));
                sb.Append(":");
            }

            return sb.ToString().Trim(CyProfileData.BYTE_ARRAY_SEPARATORS);
        }

        // Convert string representation to list of values (bytes) 
        // 0x01:02:03 => [0x01, 0x02, 0x03]
        public static List<byte> ConvertDirectHexStrToByteList(string str)
        {
            // Every "0x" in the string is removed, not just a leading one, so "0x01:0x02" also
            // parses. Each remaining token is read as one hex byte; a token with more than two
            // digits or a non-hex character makes Convert.ToByte throw, and that exception reaches
            // the caller.
            str = str.Replace("0x", "");

            List<byte> lst = new List<byte>();
            if (String.IsNullOrEmpty(str))
                return lst;

            string[] listBytesStr = str.Split(CyProfileData.BYTE_ARRAY_SEPARATORS, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < listBytesStr.Length; i++)
            {
                byte num = Convert.ToByte(listBytesStr[i], 16);
                lst.Add(num);
            }


            return lst;
        }

        public static int ConvertStrToInt(string str)
        {           
            // Decimal is tried first, so "10" is ten. Only strings that int.TryParse rejects, such
            // as "1A" or "0x1A", fall back to hex (26), and a string that is neither gives 0.
            int result = 0;
            bool isDecimalType = int.TryParse(str, out result);
            if (!isDecimalType)
            {
                result = ConvertHexStrToInt(str);
            }

            return result;
        }

        public static int ConvertHexStrToInt(string str)
        {
            // Accepts "0x"-prefixed or bare hex; anything else returns 0. Convert.ToInt32 with
            // base 16 reads eight digits as a two's complement bit pattern, so "FFFFFFFF" gives
            // -1, and more than eight digits throws.
            int result = 0;
            if (IsHexStr(str) || ContainsOnlyHexChars(str))
            {
                str = str.Replace("0x", "");
                result = Convert.ToInt32(str, 16);
            }

            return result;
        }
        public static CyCustErr ConvertHexStrToUInt64(string s, out ulong res)
        {
            // Reports a failure as a CyCustErr carrying the exception message instead of throwing,
            // with res left at 0. Up to sixteen hex digits fit, e.g. "0xFFFFFFFFFFFFFFFF" is
            // ulong.MaxValue.
            res = 0;
            try
            {
                res = Convert.ToUInt64(s.Replace("0x", "").Trim(), 16);
            }
            catch (Exception e)
            {
                return new CyCustErr(e.Message);
            }

            return CyCustErr.OK;
        }

        public static bool IsHexChar(char c)
        {
            // Accepts both letter cases.
            return (("ABCDEFabcdef0123456789").IndexOf(c) != -1);
        }

        public static bool IsHexStr(string str)
        {
            // True only for a lowercase "0x" followed by at least one hex digit; "0x" alone,
            // "0X1F" and a bare "1F" are all false.
            bool res = false;
            if (str.StartsWith("0x") && (str.Length > 2))
            {
                res = true;
                for (int i = 2; i < str.Length; i++)
                    res &= (IsHexChar(str[i]));
            }

            return res;
        }

        public static bool ContainsOnlyHexChars(string str)
        {
            // An empty string counts as all-hex and returns true. A string with a "0x" prefix
            // returns false because 'x' is not a hex digit, which is why callers test both this
            // and IsHexStr.
            bool res = true;
            for (int i = 0; i < str.Length; i++)
                res &= (IsHexChar(str[i]));

            return res;
        }

        /// <summary>
        /// Rounds a float32 to the 16-bit IEEE 754 half-precision bit pattern: 1 sign bit, 5
        /// exponent bits and 10 fraction bits. The sign moves from bit 31 to bit 15, and adding
        /// 0x1000 to the magnitude rounds at the highest of the 13 fraction bits that are dropped.
        /// Example: 1.0f is 0x3F800000; adding 0x1000 and subtracting 0x38000000 gives 0x07801000,
        /// and shifting right by 13 gives 0x3C00, which is half-precision 1.0.
        /// </summary>
        public static ushort ConvertToSFloat(float floatValue)
        {
            // Extract bytes from float
            byte[] floatBytes = BitConverter.GetBytes(floatValue);
            int intValue = BitConverter.ToInt32(floatBytes, 0);

            // Convert from float32 to float16
            int sign = (intValue >> 16) & 0x8000;  // sign only
            int appr = (intValue & 0x7fffffff) + 0x1000;  // incremented by rounding bit

            if (appr >= 0x47800000)  // (>=65520) may overflow
            {
                if ((intValue & 0x7fffffff) >= 0x47800000)  // was value +-Infinity or NaN?
                {
                    if (appr < 0x7f800000)  // was value +-Infinity?
                        return (ushort)(sign | 0x7c00);  // make it +-Infinity
                    return (ushort)(sign | 0x7c00 | ((intValue & 0x007fffff) >> 0x0d));  // remains +-Infinity or NaN
                }
                return (ushort)(sign | 0x7bff);  // unrounded not quite assigned to float32 max
            }

            // Subtracting 0x38000000 (112 << 23) moves the exponent from the float32 bias of 127
            // to the half-precision bias of 15, and >> 13 drops the extra fraction bits. A
            // rounding carry may step into the exponent, which still gives the correctly rounded
            // value.
            if (appr >= 0x38800000)  // (>=0.000061035f156) may remain normalized
                return (ushort)(sign | (appr - 0x38000000) >> 0x0d);

            if (appr < 0x33000000)  // result will be +-zero?
                return (ushort)sign;  // make it +-zero

            // result will be denormalized
            int shift = (intValue & 0x7fffffff) >> 0x17;  // extract biased exponent
            // For tiny magnitudes the implicit leading 1 (0x800000) is restored. A rounding
            // increment is added, then the 24-bit significand is shifted right by 126 minus the
            // biased exponent, which gives a subnormal half-precision fraction.
            return (ushort)(sign | ((((intValue & 0x7fffff) | 0x800000) + (0x800000 >> shift - 0x66)) >> (0x7e - shift)));
        }

        public static byte ConvertBoolToByte(bool value)
        {
           return (value) ? (byte)0x01 : (byte)0x00;
        }

        /// <summary>
        /// Decodes URI bytes as UTF-8 text. With schemeMandatory, the low byte of the first decoded
        /// character is looked up in uriMapDict and replaced by the mapped prefix, and the two
        /// bytes of that UTF-16 unit are skipped. Example with a map entry 0x10 → "ab:": bytes
        /// [0x10, 0x63] become UTF-16 [0x10, 0x00, 0x63, 0x00], giving "ab:" + "c". A scheme byte
        /// missing from the map is dropped and no prefix is added.
        /// </summary>
        public static string ConvertByteListToUriStr(List<byte> byteList, Dictionary<int, string> uriMapDict, bool schemeMandatory)
        {
            if (byteList.Count == 0)
                return string.Empty;

            string uriStr = string.Empty;
            // The default UTF-8 decoder turns invalid sequences into U+FFFD rather than throwing.
            // Any non-empty input therefore yields at least one two-byte UTF-16 unit, so
            // utf8value[0] below exists.
            byte[] utf8value = Encoding.Convert(Encoding.UTF8, Encoding.Unicode, byteList.ToArray());
            int scemeLength = (schemeMandatory)? 0x02 : 0;

            // Extract Scheme
            if (schemeMandatory)
            {
                int scemeValue = utf8value[0];
                if (uriMapDict.ContainsKey(scemeValue))
                {
                    uriStr = uriMapDict[scemeValue];
                }
                else if (utf8value.Length >= 0x02 && utf8value[0] == 0x01)
                {
                    // Scheme id = 0x01 indicates scheme which is not form uriMapDict yet
                } 
            }

            // if (schemeMandatory), utf8value[0] - represent the Scheme, utf8value[1] - Scheme id        
            // Extract URI without Scheme, second part of URI value
            if (utf8value.Length > scemeLength)
            {
                byte[] btVal = new byte[utf8value.Length - scemeLength];
                Array.Copy(utf8value, scemeLength, btVal, 0, btVal.Length);
                uriStr = uriStr + Encoding.Unicode.GetString(btVal);
            }

            return uriStr;
        }

        /// <summary>
        /// Reverses ConvertByteListToUriStr: a recognised scheme prefix is replaced by one
        /// character whose code is the map key, the rest of the text follows, and the whole is
        /// re-encoded as UTF-8. A key below 0x80 thus becomes a single leading byte; with no match
        /// the leading byte is 0x01. Example with 0x10 → "ab:": "ab:c" gives UTF-16 [0x10, 0x00,
        /// 0x63, 0x00] and UTF-8 [0x10, 0x63]. Null or empty input returns an empty list.
        /// </summary>
        public static List<byte> ConvertUriToByteList(string uri, Dictionary<int, string> uriMapDict)
        {
            if (string.IsNullOrEmpty(uri))
                return new List<byte>();

            // Check URI's scheme is in list of know URI Schemes where uriMapDict is the list
            // In that case return Scheme and set reduce uri without Scheme
            byte[] Scheme = new byte[0x02] { 0x01, 0x00 }; // {scheme id, scheme value}
            // Each entry is tested against the uri as already shortened by earlier matches, so a
            // later match strips a further prefix and its key overwrites the scheme byte. Only the
            // low byte of each key is kept.
            foreach (KeyValuePair<int, string> entry in uriMapDict)
            {
                if (uri.StartsWith(entry.Value))
                {
                    Scheme[0] = (byte)entry.Key;  // write schem Id
                    uri = uri.Substring(entry.Value.Length); // Remove Scheme from uri
                }
            }

            // Convert uri(without Scheme) to byte
            byte[] uriBt = Encoding.Unicode.GetBytes(uri);
          
            byte[] unicodeBt = new byte[Scheme.Length + uriBt.Length];
            Scheme.CopyTo(unicodeBt, 0);
            uriBt.CopyTo(unicodeBt, Scheme.Length);

            // UTF8 bytes
            byte[] utf8value = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, unicodeBt);

            return utf8value.ToList();
        }
        /// <summary>
        /// Produces one label per byte so labels line up with the raw bytes. A byte below 0xC2 is
        /// decoded alone. A byte of 0xC2 or more is taken as the lead of a two-byte UTF-8 sequence:
        /// it is decoded with the next byte and listed twice, with " [0]" and " [1]". Only position
        /// 0 is decoded as a scheme byte. A lead byte in the last position ends the loop and leaves
        /// that byte without a label.
        /// </summary>
        public static List<string> GetUriDescription(List<byte> byteList, Dictionary<int, string> uriMapDict)
        {
            List<string> strValueList = new List<string>();
            int index = 0;
            while (index < byteList.Count)
            {               
               if (byteList[index] < 0xC2)
               {
                   strValueList.Add(ConvertByteListToUriStr(new List<byte>() { byteList[index] }, uriMapDict, index == 0));
                   index += 0x01;
               }
               else if (index + 1 < byteList.Count)
               {
                   string str12 = ConvertByteListToUriStr(new List<byte>() {byteList[index], byteList[index + 1] }, uriMapDict, index == 0);
                   strValueList.Add(str12 + " [0]");
                   strValueList.Add(str12 + " [1]");
                   index += 0x02;
               }
               else
               {
                   break;
               }
            }
            return strValueList;
        }

        /// <summary>
        /// Array fields are converted with the element width of DataFormat, other fields go through
        /// ParseFieldStringValue. For integer formats with a BASIC value, the number is then
        /// checked against the declared Range, or the format's natural range, with EPS slack. An
        /// out-of-range value passes if HasAdditionalValue accepts it; otherwise the result becomes
        /// a warning. Exceptions thrown during this range check are caught and leave the earlier
        /// result in place.
        /// </summary>
        public static CyCustErr ValidateFieldValue(CyFieldExt field)
        {
            List<byte> byteList;
            CyCustErr ret;
            if (field.ValueType == CyEFieldValueType.ARRAY)
            {
                ret = ConvertStringArrayToByteList(field.GeneralValue, CyUtils.GetNumBytesInType(field.DataFormat), out byteList);
            }
            else
            ret = ParseFieldStringValue(field.GeneralValue, field.DataFormat, out byteList);

            if (ret.IsOK && IsIntegerType(field.DataFormat))
            {
                // check value limits
                if (field.ValueType == CyEFieldValueType.BASIC)
                {
                    if (!string.IsNullOrEmpty(field.GeneralValue))
                    {
                        try
                        {
                            bool isUnsigned = IsIntegerUnsignedType(field.DataFormat);
                            CyInterval range;
                            // A declared Range takes priority over the limits implied by the
                            // format.
                            if (field.Range != null && field.Range.IsDeclared)
                            {
                                range = new CyInterval(field.Range.Minimum, field.Range.Maximum);
                            }
                            else
                            {
                                // for integer types get the range from format
                                range = GetIntegerTypeRange(field.DataFormat);
                            }

                            if (isUnsigned)
                            {
                                ulong uLong;
                                // Hex text is turned into a number from the bytes the parse above
                                // produced, while decimal text is parsed again. A negative or
                                // oversized decimal therefore makes ulong.Parse throw into the
                                // catch below, and the range check is skipped.
                                if (CyUtils.IsHexStr(field.GeneralValue))
                                {
                                    uLong = CyHidReportItem.ConvertByteListToUInt(byteList);
                                }
                                else
                                {
                                    uLong = ulong.Parse(field.GeneralValue);
                                }

                                // The ulong is compared in double arithmetic. Example: uint8 with
                                // no declared range and text "300" parses to [0x2C] without error,
                                // but 300 > 255 + EPS, so a warning is returned unless "300" is an
                                // additional value.
                                if (uLong < range.Minimum - CyUtils.EPS ||
                                    uLong > range.Maximum + CyUtils.EPS)
                                {
                                    // Check Value limits for additional values
                                    if (!field.HasAdditionalValue(uLong.ToString()))
                                        ret = new CyCustErr(CyResult.WARNING, ResourceGen.ErrorValueOutOfRange);
                                }
                            }
                            else
                            {
                                long lon;
                                if (CyUtils.IsHexStr(field.GeneralValue))
                                {
                                    // value is unsigned -> extend the sign
                                    lon = CyHidReportItem.ConvertByteListToInt(byteList, isUnsigned);
                                }
                                else
                                {
                                    lon = long.Parse(field.GeneralValue);
                                }

                                // Example: sint8 with text "-129" is below -128 - EPS and gives a
                                // warning unless "-129" is an additional value.
                                if (lon < range.Minimum - CyUtils.EPS ||
                                    lon > range.Maximum + CyUtils.EPS)
                                    // Check Value limits for additional values
                                {
                                    if (!field.HasAdditionalValue(lon.ToString()))
                                        ret = new CyCustErr(CyResult.WARNING, ResourceGen.ErrorValueOutOfRange);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            // If field value string is more then ByteLength field must be set to OutLine
            if (field.DataFormat == CyEFormats.utf8s && field.GeneralValue.Length > field.ByteLength)
            {
                // This length check runs last and replaces any earlier result. It compares the
                // number of characters, not the number of UTF-8 bytes, with ByteLength.
                ret = new CyCustErr(ResourceGen.ErrorCellValueExceedLength);
            }

            return ret;
        }

        /// <summary>
        /// Checks the format only: value is parsed as format and the bytes are discarded, with no
        /// range or length limits applied.
        /// </summary>
        public static CyCustErr ValidateFieldValue(string value, CyEFormats format)
        {
            List<byte> byteList;
            return ParseFieldStringValue(value, format, out byteList);
        }

        // Convert a string value to list of bytes
        // Bytes in array (except UTF8S Format!) litle endian!!!
        // Each byte represent a decimal number in string: str = "256" res = {00, 01)
        // For float only full notation allowed (e.g. "1.0", not "1")
        // For short value creation only!
        public static CyCustErr ParseFieldStringValue(string value, CyEFormats format, out List<byte> byteList)
        {
            // Null or empty input is OK with an empty list. Exceptions from bool.Parse,
            // float.Parse, double.Parse and the converters are caught below and returned as a
            // CyCustErr instead of propagating. Formats the switch does not name, such as duint16
            // and gatt_uuid, return OK with an empty list.
            CyCustErr ret = CyCustErr.OK;
            byteList = new List<byte>();
            
            if (String.IsNullOrEmpty(value))
                return ret;

            try
            {
                switch (format)
                {
                    case CyEFormats.boolean:
                        bool boolVal = bool.Parse(value);
                        // bool.Parse accepts "true" or "false" in any case, and BitConverter
                        // writes a bool as the single byte 0x01 or 0x00.
                        byteList.AddRange(BitConverter.GetBytes(boolVal));
                        break;

                    case CyEFormats.Item2bit:
                    case CyEFormats.Item4bit:
                    case CyEFormats.nibble:
                    case CyEFormats.Item8bit:
                    case CyEFormats.Item16bit:
                    case CyEFormats.Item24bit:
                    case CyEFormats.Item32bit:
                    case CyEFormats.uint8:
                    case CyEFormats.uint12:
                    case CyEFormats.uint16:
                    case CyEFormats.uint24:
                    case CyEFormats.uint32:
                    case CyEFormats.uint40:
                    case CyEFormats.uint48:
                    case CyEFormats.uint64:
                        ulong vu;
                        // Decimal text is stored in exactly the format's byte width, truncating
                        // higher bytes: "256" as uint16 gives [0x00, 0x01], but as uint8 gives
                        // [0x00]. Hex text keeps the length of its digits, so "0x1" as uint16
                        // gives the single byte [0x01]. Range checking is left to
                        // ValidateFieldValue.
                        bool ret1 = ulong.TryParse(value, out vu);
                        if (ret1)
                        {
                            byteList = ConvertIntToByteList(vu, GetNumBytesInType(format));
                        }
                        else if (IsHexStr(value))
                        {
                            byteList = ConvertHexStrToByteList(value);
                        }
                        else
                        {
                            ret = new CyCustErr(CyResult.ERROR, ResourceGen.ErrorWrongValueFormat);
                        }
                        break;

                    case CyEFormats.uint128:
                    case CyEFormats.sint128:
                        // 128-bit values are accepted only as "0x" hex. The list is rejected when
                        // it is longer than 16 bytes, and for sint128 also when it has exactly 16
                        // bytes and element 0 exceeds 0x7F.
                        if (IsHexStr(value))
                        {
                            byteList = ConvertHexStrToByteList(value);
                            if (byteList.Count > 16 || (format == CyEFormats.sint128 && byteList.Count == 16 && byteList[0] > 0x7F))
                            {
                                ret = new CyCustErr(CyResult.ERROR, ResourceGen.ErrorWrongValueFormat);
                            }
                        }
                        else
                        {
                            ret = new CyCustErr(CyResult.ERROR, ResourceGen.ErrorWrongValueFormatHex);
                        }
                        break;

                    case CyEFormats.characteristic:
                    case CyEFormats.struct_t:
                    case CyEFormats.regcertdatalist:
                    case CyEFormats.variable:
                        // These formats take any "0x" hex string, with no length limit.
                        if (IsHexStr(value))
                        {
                            byteList = ConvertHexStrToByteList(value);
                        }
                        else
                        {
                            ret = new CyCustErr(CyResult.ERROR, ResourceGen.ErrorWrongValueFormatHex);
                        }
                        break;

                    case CyEFormats.sint8:
                    case CyEFormats.sint12:
                    case CyEFormats.sint16:
                    case CyEFormats.sint24:
                    case CyEFormats.sint32:
                    case CyEFormats.sint48:
                    case CyEFormats.sint64:
                        long vs;
                        // Uses the same decimal-then-hex order as the unsigned case; negative
                        // decimals get two's complement bytes, e.g. "-1" as sint16 gives [0xFF,
                        // 0xFF].
                        bool ret2 = long.TryParse(value, out vs);
                        if (ret2)
                        {
                            byteList = ConvertIntToByteList(vs, GetNumBytesInType(format));
                        }
                        else if (IsHexStr(value))
                        {
                            byteList = ConvertHexStrToByteList(value);
                        }
                        else
                        {
                            ret = new CyCustErr(CyResult.ERROR, ResourceGen.ErrorWrongValueFormat);
                        }
                        break;

                    case CyEFormats.float32:
                    case CyEFormats.FLOAT:
                        // float.Parse follows the current culture, so the decimal separator
                        // depends on the user's settings. The four bytes come out in
                        // BitConverter's machine byte order.
                        float fValue = float.Parse(value);
                        byteList.AddRange(BitConverter.GetBytes(fValue));
                        break;
                        
                    case CyEFormats.SFLOAT:
                        float fValueSFloat = float.Parse(value);
                        // ConvertToSFloat reduces the value to 16 bits, which are stored as two
                        // bytes.
                        ushort usValue = ConvertToSFloat(fValueSFloat);
                        byteList.AddRange(BitConverter.GetBytes(usValue));
                        break;

                    case CyEFormats.float64:
                        double fValue2 = double.Parse(value);
                        byteList.AddRange(BitConverter.GetBytes(fValue2));
                        break;

                    case CyEFormats.utf8s:
                        // Text is stored as encoded, with no byte reversal and no terminator;
                        // utf16s uses Encoding.Unicode, which is UTF-16 little-endian.
                        byteList.AddRange(Encoding.UTF8.GetBytes(value));
                        break;

                    case CyEFormats.utf16s:
                        byteList.AddRange(Encoding.Unicode.GetBytes(value));
                        break;

                    case CyEFormats.uint8_array_sig:
                    case CyEFormats.sint16_array:
                    case CyEFormats.uint8_array:
                        List<byte> arrayList;
                        // Delegates with the element width from GetNumBytesInType, so sint16_array
                        // elements are two bytes each.
                        ret = ConvertStringArrayToByteList(value, GetNumBytesInType(format), out arrayList);
                        if (ret.IsOK)
                        {
                            byteList.AddRange(arrayList);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                ret = new CyCustErr(e);
            }
            return ret;
        }

        // get a range of values by Txt encoding for integer types
        public static CyInterval GetIntegerTypeRange(CyEFormats format)
        {
            // Formats with no case keep max at 0 and get the unbounded interval (Double.MinValue,
            // Double.MaxValue), which is how non-integer formats escape range limits. Example:
            // uint16 gives [0, 65535] and sint12 gives [-2048, 2047]. The limits are doubles, so
            // the 64-bit ones are rounded to the nearest representable double.
            CyInterval ret = new CyInterval(Double.MinValue, Double.MaxValue);
            double min = 0;
            double max = 0;

            switch (format)
            {
                case CyEFormats.Item2bit:
                    max = 2 *2 -1;
                    break;
                case CyEFormats.Item4bit:
                case CyEFormats.nibble:
                    max = 2 * 2 * 2 * 2 - 1;
                    break;
                case CyEFormats.Item8bit:
                    max = 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 - 1;
                    break;
                case CyEFormats.Item16bit:
                    max = 2.0 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 - 1;
                    break;
                case CyEFormats.Item24bit:
                    max = 16777215;
                    break;
                case CyEFormats.Item32bit:
                    max = 4294967295;
                    break;
                case CyEFormats.uint8:
                    max = 255;
                    break;
                case CyEFormats.uint12:
                    max = 4095;
                    break;
                case CyEFormats.uint16:
                    max = 65535;
                    break;
                case CyEFormats.uint24:
                    max = 16777215;
                    break;
                case CyEFormats.uint32:
                    max = 4294967295;
                    break;
                case CyEFormats.uint40:
                    max = 1099511627775;
                    break;
                case CyEFormats.uint48:
                    max = 281474976710655;
                    break;
                case CyEFormats.uint64:
                    max = 18446744073709551615;
                    break;


                case CyEFormats.sint8:
                    min = - (2 * 2 * 2 * 2 * 2 * 2 * 2);
                    max = 2 * 2 * 2 * 2 * 2 * 2 * 2 - 1;
                    break;
                case CyEFormats.sint12:
                    min = -2048;
                    max = 2047;
                    break;
                case CyEFormats.sint16:
                    min = -(2.0 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2);
                    max = 2.0 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 * 2 - 1;
                    break;
                case CyEFormats.sint24:
                    min = -8388608;
                    max = 8388607;
                    break;
                case CyEFormats.sint32:
                    min = -2147483648;
                    max = 2147483647;
                    break;
                case CyEFormats.sint48:
                    min = -140737488355328;
                    max = 140737488355327;
                    break;
                case CyEFormats.sint64:
                    min = -9223372036854775808;
                    max = 9223372036854775808;
                    break;
            }

            // max == 0 marks that no case matched, because every matched case sets a non-zero max.
            if (max != 0)
                ret = new CyInterval(min, max);
            return ret;
        }

        /// <summary>
        /// Covers the formats of IsIntegerUnsignedType plus the signed ones. uint128 and sint128
        /// are in neither, so ValidateFieldValue applies no range check to them.
        /// </summary>
        public static bool IsIntegerType(CyEFormats format)
        {
            bool ret = IsIntegerUnsignedType(format);
            switch (format)
            {
                case CyEFormats.sint8:
                case CyEFormats.sint12:
                case CyEFormats.sint16:
                case CyEFormats.sint24:
                case CyEFormats.sint32:
                case CyEFormats.sint48:
                case CyEFormats.sint64:
                    ret = true;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Bit-field formats (Item2bit to Item32bit and nibble) count as unsigned integers too.
        /// </summary>
        public static bool IsIntegerUnsignedType(CyEFormats format)
        {
            bool ret = false;
            switch (format)
            {
                case CyEFormats.Item2bit:
                case CyEFormats.Item4bit:
                case CyEFormats.nibble:
                case CyEFormats.Item8bit:
                case CyEFormats.Item16bit:
                case CyEFormats.Item24bit:
                case CyEFormats.Item32bit:
                case CyEFormats.uint8:
                case CyEFormats.uint12:
                case CyEFormats.uint16:
                case CyEFormats.uint24:
                case CyEFormats.uint32:
                case CyEFormats.uint40:
                case CyEFormats.uint48:
                case CyEFormats.uint64:
                    ret = true;
                    break;
                case CyEFormats.uint8_array_sig:
                default:
                    ret = false;
                    break;
            }
            return ret;
        }

        // Return string like "[0]" for index = 0
        public static string FormatArrayIndex(int index)
        {
	        return "[" + index.ToString() + "]";
        }

        // Returns number of bytes in CyEFormats field type
        // returns 0 if cannot be defined
        public static int GetNumBytesInType(CyEFormats format)
        {
            // The result is the numBytes argument for ConvertIntToByteList and
            // ConvertStringArrayToByteList. For scalar formats it is the stored width: 12-bit
            // formats round up to 2 bytes and sub-byte formats to 1. For array and opaque formats
            // it is the element width. Text formats, and formats without a case, give 0.
            int numBytes = 0;
            switch (format)
            {
                case CyEFormats.boolean:
                case CyEFormats.Item2bit:
                case CyEFormats.Item4bit:
                case CyEFormats.nibble:
                case CyEFormats.Item8bit:
                case CyEFormats.uint8:
                case CyEFormats.sint8:
                    numBytes = 1;
                    break;
                
                case CyEFormats.Item16bit:
                case CyEFormats.uint16:
                case CyEFormats.sint16:
                    numBytes = 2;
                    break;
                
                case CyEFormats.Item24bit:
                case CyEFormats.uint24:
                case CyEFormats.sint24:
                    numBytes = 3;
                    break;
                
                case CyEFormats.Item32bit:
                case CyEFormats.uint32:
                case CyEFormats.sint32:
                    numBytes = 4;
                    break;

                case CyEFormats.uint12:
                case CyEFormats.sint12:
                    numBytes = 2;
                    break;

                case CyEFormats.uint40:
                    numBytes = 5;
                    break;
                
                case CyEFormats.uint48:
                case CyEFormats.sint48:
                    numBytes = 6;
                    break;
                
                case CyEFormats.uint64:
                case CyEFormats.sint64:
                    numBytes = 8;
                    break;

                case CyEFormats.uint128:
                case CyEFormats.sint128:
                    numBytes = 16;
                    break;

                case CyEFormats.float32:
                case CyEFormats.FLOAT:
                    numBytes = 4;
                    break;

                case CyEFormats.SFLOAT:
                    numBytes = 2;
                    break;

                case CyEFormats.float64:
                    numBytes = 8;
                    break;

                case CyEFormats.duint16:
                    numBytes = 2;
                    break;

                case CyEFormats.utf8s:
                case CyEFormats.utf16s:
                    numBytes = 0;
                    break;

                case CyEFormats.uint8_array_sig:
                case CyEFormats.characteristic:
                case CyEFormats.struct_t:
                case CyEFormats.regcertdatalist:
                case CyEFormats.variable:
                case CyEFormats.uint8_array:
                    numBytes = 1;
                    break;

                case CyEFormats.sint16_array:
                    numBytes = 2;
                    break;

                case CyEFormats.gatt_uuid:
                    numBytes = 2;
                    break;

            }
            return numBytes;
        }

        // Returns number of bits in CyEFormats field type
        // returns 0 if cannot be defined
        public static int GetNumBitsInType(CyEFormats format)
        {
            // Gives the bit width per format, e.g. Item2bit 2, uint12 12, uint40 40. Array and
            // opaque formats give the element width in bits, and text or unlisted formats give 0.
            int numBits = 0;
            switch (format)
            {
                case CyEFormats.Item2bit:
                    numBits = 2;
                    break;

                case CyEFormats.Item4bit:
                case CyEFormats.nibble:
                    numBits = 4;
                    break;

                case CyEFormats.boolean:
                case CyEFormats.Item8bit:
                case CyEFormats.uint8:
                case CyEFormats.sint8:
                    numBits = 8;
                    break;

                case CyEFormats.Item16bit:
                case CyEFormats.uint16:
                case CyEFormats.sint16:
                    numBits = 16;
                    break;

                case CyEFormats.Item24bit:
                case CyEFormats.uint24:
                case CyEFormats.sint24:
                    numBits = 24;
                    break;

                case CyEFormats.Item32bit:
                case CyEFormats.uint32:
                case CyEFormats.sint32:
                    numBits = 32;
                    break;

                case CyEFormats.uint12:
                case CyEFormats.sint12:
                    numBits = 12;
                    break;

                case CyEFormats.uint40:
                    numBits = 40;
                    break;

                case CyEFormats.uint48:
                case CyEFormats.sint48:
                    numBits = 48;
                    break;

                case CyEFormats.uint64:
                case CyEFormats.sint64:
                    numBits = 64;
                    break;

                case CyEFormats.uint128:
                case CyEFormats.sint128:
                    numBits = 128;
                    break;

                case CyEFormats.float32:
                case CyEFormats.SFLOAT:
                case CyEFormats.FLOAT:
                    numBits = 32;
                    break;

                case CyEFormats.float64:
                    numBits = 64;
                    break;

                case CyEFormats.duint16:
                    numBits = 16;
                    break;

                case CyEFormats.utf8s:
                case CyEFormats.utf16s:
                    numBits = 0;
                    break;

                case CyEFormats.uint8_array_sig:
                case CyEFormats.characteristic:
                case CyEFormats.struct_t:
                case CyEFormats.regcertdatalist:
                case CyEFormats.variable:
                case CyEFormats.uint8_array:
                    numBits = 8;
                    break;

                case CyEFormats.sint16_array:
                    numBits = 16;
                    break;

                case CyEFormats.gatt_uuid:
                    numBits = 16;
                    break;
            }
            return numBits;
        }

        public static bool IsFormatDataLengthVariable(CyEFormats format)
        {
            // True for text, opaque and array formats, whose byte count comes from the value
            // rather than from a fixed width.
            if ((format == CyEFormats.utf8s) ||
                (format == CyEFormats.utf16s) ||
                (format == CyEFormats.characteristic) ||
                (format == CyEFormats.struct_t) ||
                (format == CyEFormats.regcertdatalist) ||
                (format == CyEFormats.variable) ||
                (format == CyEFormats.sint16_array) ||
                (format == CyEFormats.uint8_array) ||
                (format == CyEFormats.uint8_array_sig))
            {
                return true;
        }
            else
            {
                return false;
            }
        }

        public static bool IsFormatArray(CyEFormats format)
        {
            // Covers only the three array formats, each a separated list of elements parsed by
            // ConvertStringArrayToByteList.
            if ((format == CyEFormats.sint16_array) ||
                (format == CyEFormats.uint8_array) ||
                (format == CyEFormats.uint8_array_sig))
            {
                return true;
		    }
            else
			{
                return false;
            }
        }

        // Fill Combo Box from Dictionary 
        public static void FillComboFromDictionary<T>(ComboBox cb, Dictionary<T, string> dict)
        {
            // Each combo item becomes a KeyValuePair<T, string>, with Key as the value and Value
            // as the displayed text; GetComboValue relies on this when it casts SelectedItem.
            // DisposeComboBoxDataSource later releases the BindingSource.
            cb.DataSource = new BindingSource(dict, null);
            cb.ValueMember = "Key";
            cb.DisplayMember = "Value";
        }

        public static void SetComboValue(ComboBox cb, object value)
        {
            // SelectedValue is matched against item Keys through ValueMember, so this works only
            // on a combo bound by FillComboFromDictionary.
            cb.SelectedValue = value;
        }

        // Get Combo Box Value
        public static T GetComboValue<T>(ComboBox cb)
        {
            // No selection returns default(T), which for an enum is its zero value, so callers
            // cannot tell "nothing selected" from that member.
            if (cb.SelectedItem == null)
            {
                return default(T);
            }
            else
            {
                return ((KeyValuePair<T, string>)cb.SelectedItem).Key;
            }
        }

        public static void SetNudValue(NumericUpDown nud, double value)
        {
            // Clamps value into the control's Minimum..Maximum so assigning Value does not throw
            // ArgumentOutOfRangeException. The decimal cast itself throws OverflowException for
            // NaN, infinity or values beyond decimal's range.
            decimal limitedValue = (decimal)value;
            if (limitedValue < nud.Minimum)
            {
                limitedValue = nud.Minimum;
            }
            else if (limitedValue > nud.Maximum)
            {
                limitedValue = nud.Maximum;
            }

            nud.Value = limitedValue;
        }

        public static void SetNumericMinMax(NumericUpDown num, double min, double max)
        {
            // Maximum is assigned before Minimum. NumericUpDown pulls the other limit and Value
            // along when a new limit crosses them, so the pair ends as given provided min <= max.
            num.Maximum = (decimal)max;
            num.Minimum = (decimal)min;
        }

        public static void SetNumericDecimalPlaces(NumericUpDown num)
        {
            // Picks the fewest decimal places, from 0 to 2, that show the current value within
            // EPS, and falls back to 3: 5.0 → 0, 1.25 → 2, 1.2345 → 3.
            int decPlaces = 3;
            double val = (double)num.Value;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(val - Math.Round(val, i)) < CyUtils.EPS)
                {
                    decPlaces = i;
                    break;
                }
            }
            num.DecimalPlaces = decPlaces;
        }

        public static bool ValidateDoubleString(string text, double min, double max)
        {
            double val;
            // Parsing follows the current culture, and unparsable text is rejected. The EPS slack
            // lets values slightly outside the limits pass; with max 10, "10.000001" is accepted.
            bool ret = double.TryParse(text, out val);
            if (ret)
            {
                if (val < min - EPS || val > max + EPS)
                    ret = false;
            }
            
            return ret;
        }

        public static bool ValidateNumeric(NumericUpDown num, double min, double max, ErrorProvider errProvider)
        {
            // Checks the typed text rather than Value, so input the control has not yet committed
            // is covered. The message uses min, max and the control's Tag as a display name, and
            // an empty message clears any previous error.
            bool ret = ValidateDoubleString(num.Text, min, max);
            string name = (num.Tag != null) ? num.Tag.ToString() : "";
            string strMsg = (ret) ? "" : String.Format(ResourceGen.MsgValueRange, min, max, name);

            SetError(errProvider, num, strMsg);
            return ret;
        }

        public static bool ValidateNumeric(NumericUpDown num, decimal min, decimal max, ErrorProvider errProvider)
        {
            return CyUtils.ValidateNumeric(num, (double)min, (double)max, errProvider);
        }

        public static string GetCellValueString(CyTableViewCell cell)
        {
            if (cell.Value == null)
                return String.Empty;

            return cell.Value.ToString();
        }

        public static bool GetCellValueBool(CyTableViewCheckBoxCell cell)
        {
            // A null value reads as unchecked. Other values go through Convert.ToBoolean, so the
            // string "True" or a non-zero number also count as checked.
            return (cell.Value == null)? false : Convert.ToBoolean(cell.Value);            
        }

        public static T GetCellValueEnum<T>(CyTableViewComboBoxCell cell)
        {
            // Cells filled from an enum dictionary hold KeyValuePair<T, string> values; anything
            // else, including null, returns default(T).
            if (cell.Value is KeyValuePair<T, string>)
                return ((KeyValuePair<T, string>)cell.Value).Key;
            else
            {
                return default(T);
            }
        }

        // Set Cell value to value
        // Cell itself is then constructed from the corresponding ToString
        public static void SetCellValueEnum<T>(CyTableViewComboBoxCell cell, T value)
        {
            // Items are matched by ToString, so the caller's T need not be the exact boxed type;
            // with no match the selection is left unchanged. Every item must be a KeyValuePair<T,
            // string>, or the foreach cast throws.
            foreach (KeyValuePair<T, string> kvp in cell.Items)
            {
                if (kvp.Key.ToString() == value.ToString())
                {
                    cell.SelectedItem = kvp;
                    break;
                }
            }
        }

        // Set cell value and check limits
        public static void SetCellValueNumeric(CyTableViewNumericUpDownCell cell, decimal value)
        {
            if (value < cell.MinValue)
            {
                value = cell.MinValue;
            }
            else if (value > cell.MaxValue)
            {
                value = cell.MaxValue;
            }

            cell.ValueAsDecimal = value;
        }

        // Calculate width of Drop-down list by max text width
        // Scroll bar width is added to avoid list scrolling
        public static int CalculateDropDownWidth<T>(CyTableViewComboBoxCell cbcell, Font fnt)
        {
            // The width is the widest item text measured in fnt plus the vertical scroll bar
            // width, so the longest entry is not clipped when the list scrolls. Items must be
            // KeyValuePair<T, string>.
            int width = 0;
            for (int i = 0; i < cbcell.Items.Count; i++ )
            {
                string str = ((KeyValuePair<T, string>)cbcell.Items[i]).Value;
                int len = TextRenderer.MeasureText(str, fnt).Width;
                if (len > width)
                    width = len;
            }

            width += (SystemInformation.VerticalScrollBarWidth);

            return width;
        }

        // Handle CheckedList of the runtime parameters
        // Read checked values and their indexes from the the current list
        // Rebuild the list
        // Set previously read items and indexes as checked
        // serviceList - new valaues for the list
        public static void UpdateServiceCheckedList(CyTableViewRow parentRow, List<CyProfileTreeItem> serviceList, bool hasChildRow)
        {
            // Rebuilds parentRow's children from serviceList while keeping the user's selections.
            // Checked rows are remembered by their Tag object and, with hasChildRow, by the text
            // in cell 1 of their single child row. After the rebuild, a row is re-checked only if
            // its Tag is the same object, compared by reference, so new service instances lose
            // their check marks.
            List<CyProfileTreeItem> checkedServices = new List<CyProfileTreeItem>();
            List<string> checkedDIncluded = new List<string>();
            CyTableViewRow currentRow = null;
            
            // Read all checked items and their indexes from the current list
            for (int i = 0; i < parentRow.Rows.Count; i++)
            {
                if (parentRow.Rows[i].Checked &&
                    parentRow.Rows[i].Tag != null)
                {
                    checkedServices.Add((CyProfileTreeItem)parentRow.Rows[i].Tag);
                    
                    if (hasChildRow && parentRow.Rows[i].Rows.Count == 1)
                    {
                        checkedDIncluded.Add(((CyTableViewTextCell)parentRow.Rows[i].Rows[0].Cells[1]).Text);
                    }
                    else
                        checkedDIncluded.Add(String.Empty);
                }
                else if (parentRow.Rows[i].Tag == null)
                {
                    // A row with no Tag is the free-entry row, and the last such row is kept. When
                    // serviceList is empty it is re-added as the same object.
                    currentRow = parentRow.Rows[i];
                }
            }

            // Remove all elements from the list
            parentRow.OwningTable.SuspendBoundsUpdates();
            // Bounds updates stay suspended until the rebuild and the re-checking are done.
            parentRow.Rows.Clear();

            for (int k = 0; k < serviceList.Count; k++ )
            {
                // Each service gets a checkable header row tagged with the service object, which
                // is what the restore loop matches against.
                CyTableViewRow headerRow = CyFieldBaseRow.CreateHeaderRow(serviceList[k].ToString(), CyFieldBaseRow.m_defaultColor);

                headerRow.ShowCheckBox = true;
                headerRow.Tag = serviceList[k];
                parentRow.Rows.Add(headerRow);

                if (hasChildRow)
                {
                    CyTableViewRow leaf = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", true);
                    headerRow.Rows.Add(leaf);
                    headerRow.Expanded = false;
                }
            }

            // Add element which allow to put user value
            if (serviceList.Count == 0)
            {
                if (currentRow != null)
                    parentRow.Rows.Add(currentRow);
                else
                {
                    // With no kept free-entry row, a new checkable "Service UUID" row with no Tag
                    // is created, plus an empty data child when hasChildRow is set.
                    currentRow = CyAdvParamView.CreateTextRow("Service UUID", "", true);
                    currentRow.ShowCheckBox = true;
                    parentRow.Rows.Add(currentRow);

                    if (hasChildRow)
                    {
                        CyTableViewRow leafChild = CyAdvParamView.CreateTextRow(ResourceGen.CellTextData, "", true);
                        currentRow.Rows.Add(leafChild);
                        currentRow.Expanded = false;
                    }
                }
            }
            
            // Restore checked items in correct order and indexes
            // Restore Included proprietary profile
            for (int i = 0; i < checkedServices.Count; i++)
            {
                for (int j = 0; j < parentRow.Rows.Count; j++)
                {
                    // checkedDIncluded[i] lines up with checkedServices[i] because both lists were
                    // appended together; rows that match no remembered Tag stay unchecked.
                    if (parentRow.Rows[j].Tag == checkedServices[i])
                    {
                        parentRow.Rows[j].Checked = true;

                        // Restore Included proprietary profile
                        if (hasChildRow)
                        {
                            ((CyTableViewTextCell)parentRow.Rows[j].Rows[0].Cells[1]).Text = checkedDIncluded[i];
                        }
                    }
                }
            }

            parentRow.OwningTable.ResumeBoundsUpdates();

        }

        public static String Serialize<T>(T obj)
        {
            // Creates a new XmlSerializer for T on each call; the overload that takes a serializer
            // lets callers reuse one.
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            return Serialize<T>(obj, serializer);
        }

        public static String Serialize<T>(T obj, XmlSerializer serializer)
        {
            string serializedXml = "";

            using (StringWriter sw = new StringWriter())
            {
                try
                {
                    // Serialization errors are ignored, and whatever the writer holds at that
                    // point, possibly an empty string, is returned.
                    serializer.Serialize(sw, obj);
                }
                catch
                {
                }

                serializedXml = sw.ToString();
            }

            return serializedXml;
        }

        public static T Deserialize<T>(string serializedXml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            return Deserialize<T>(serializedXml, serializer);
        }

        public static T Deserialize<T>(string serializedXml, XmlSerializer serializer)
        {
            T obj = default(T);
            using (StringReader sr = new StringReader(serializedXml))
            {
                try
                {
                    // XmlSerializer reports malformed XML or a type mismatch as
                    // InvalidOperationException, which yields default(T); other exception types
                    // still propagate.
                    obj = (T)serializer.Deserialize(sr);
                }
                catch (InvalidOperationException)
                {
                    // A deserialization error occured, return null
                }
            }
            return obj;
        }

        public static string HexByteStr(byte value)
        {
            // Prints two uppercase hex digits after "0x", e.g. 10 → "0x0A".
            return String.Format("0x{0:X2}", value);
        }

        public static string HexUshortStr(ushort value)
        {
            // Prints four digits, e.g. 10 → "0x000A".
            return String.Format("0x{0:X4}", value);
        }

        public static byte HexStrToByte(string s)
        {
            byte res = 0;
            try
            {
                // Any failure, such as more than two digits or non-hex text, returns 0, which
                // looks the same as a parsed "0x00".
                res = Convert.ToByte(s.Replace("0x", "").Trim(), 16);
            }
            catch
            {
            }

            return res;
        }

        public static UInt64 HexStrToUInt64(String s)
        {
            UInt64 res = 0;
            try
            {
                // As with HexStrToByte, any failure returns 0, here for up to sixteen hex digits.
                res = Convert.ToUInt64(s.Replace("0x", "").Trim(), 16);
            }
            catch
            {
            }

            return res;
        }

        // Convert UUID string to list of bytes in little endian order
        public static List<byte> UUIDToHexByteList(string s, int uuidByteLength)
        {
            // Reads s as big-endian hex and returns uuidByteLength bytes, least significant first.
            // Dashes are removed, then the text is cut to 2 × uuidByteLength characters keeping
            // the leftmost ones, or padded on the left with '0'. Example with length 2: "1800" →
            // [0x00, 0x18], and "18" → "0018" → [0x18, 0x00]. A non-hex pair stops the loop and
            // returns only the bytes already converted.
            List<byte> lst = new List<byte>();
            if (String.IsNullOrEmpty(s))
                return lst;

            int maxByteLength = uuidByteLength * 2; // 4 characters for 16-bit uuid, 32 for 128-bit
            // Remove "-"
            s = s.Replace("-", "");

            // If string length is more than uuidByteLength then cut it
            if (s.Length > maxByteLength)
            {
                s = s.Substring(0, maxByteLength);
            }
            else
            {
                s = s.PadLeft(maxByteLength, '0');
            }

            try
            {
                for (int i = 0; i < (uuidByteLength); i++)
                {
                    // Inserting each byte at index 0 reverses the order, which gives little
                    // endian.
                    lst.Insert(0, Convert.ToByte(s.Substring(i * 2, 2), 16));
                }
            }
            catch
            {

            }

            return lst;

        }

        public static string HexByteListToUUID(List<byte> byteList)
        {
            // Prints the little-endian list as big-endian uppercase hex, undoing
            // UUIDToHexByteList, e.g. [0x00, 0x18] → "1800".
            return ConvertByteListToHexStr(byteList);
        }

        // Check if two UUIDs are equal
        // Both values are converted into 128bit format
        // then compared their values
        public static bool UuidEqual(string uuid1, string uuid2)
        {
            // Convert both UUID's to 128bit UUID format
            CyProfileData.ConvertUuidStrTo128bitFormat(ref uuid1);
            CyProfileData.ConvertUuidStrTo128bitFormat(ref uuid2);

            // Convert both uuid's to hex byte lists and compare
            List<byte> l1 = CyUtils.UUIDToHexByteList(uuid1, 16);
            // Lists of equal length are compared byte by byte, so two empty lists compare equal;
            // lists of different length are unequal.
            List<byte> l2 = CyUtils.UUIDToHexByteList(uuid2, 16);

            bool eq = true;
            if (l1.Count == l2.Count)
            {
                for (int i = 0; i < l1.Count; i++)
                {
                    if (l1[i] != l2[i])
                    {
                        eq = false;
                        break;
                    }
                }
            }
            else
            {
                eq = false;
            }

            return eq;
        }

        // Parse UUID string. Validate and convert to one of those formats:
        // 0x1000 -> "1000"
        // 1006652a288bb0806d4c67a541aa4e49 -> "1006652A288BB0806D4C67A541AA4E49"
        // 1905a77f4202cca6b74a0ba2e2b94103 -> "1905A77F4202CCA6B74A0BA2E2B94103"
        public static bool ParseUUID(ref string uuid, out CyEUuidLength uuidLength)
        {
            // uuid is passed by ref and has already lost its dashes and "0x" when a later check
            // returns false. Only 4, 8 or 32 hex digits pass, and uuidLength is set by casting the
            // byte count (2, 4 or 16) to CyEUuidLength. The round trip through UUIDToHexByteList
            // and HexByteListToUUID normalises to uppercase with no prefix, e.g. "0x180a" →
            // "180A".
            uuidLength = CyEUuidLength.BIT_16;
            if (String.IsNullOrEmpty(uuid))
                return false;

            uuid = uuid.Replace("-", "");

            if (uuid.StartsWith("0x"))
            {
               uuid = uuid.Remove(0, "0x".Length);
            }

            // Not Hex string
            if (!ContainsOnlyHexChars(uuid))
                return false;

            // only 2, 4 or 16 bytes allowed
            if (uuid.Length != 4 && uuid.Length != 8 && uuid.Length != 32)
                return false;

            uuidLength = (CyEUuidLength)(uuid.Length / 2);
            uuid = CyUtils.HexByteListToUUID(CyUtils.UUIDToHexByteList(uuid, (int)uuidLength));

            return true;
        }

        // Convert input list ot dictionary
        // Parm hex - if items position calculated from hex string
        public static Dictionary<int, string> ConvertListToDictionary(List<CyEnumeration> inputList, bool hex)
        {
            // Null input returns null, not an empty dictionary. With hex set, keys are parsed as
            // bare hex digits (NumberStyles.HexNumber rejects a "0x" prefix), otherwise as
            // decimal. Entries with unparsable keys are skipped, and for a repeated key the first
            // entry is kept.
            Dictionary<int, String> dict = null;
            if (inputList != null)
            {
                dict = new Dictionary<int, string>();
                for (int i = 0; i < inputList.Count; i++)
                {
                    int index;
                    bool indexValid = hex ?
                        Int32.TryParse(inputList[i].key, System.Globalization.NumberStyles.HexNumber, null, out index) :
                        Int32.TryParse(inputList[i].key, out index);

                    if (indexValid && !dict.ContainsKey(index))
                        dict.Add(index, inputList[i].value);
                }
            }
            return dict;
        }

        public static void SetError(ErrorProvider errorProvider, Control control, string message, bool overwrite)
        {
            // A disabled control always has its error cleared, whatever message was passed. With
            // overwrite false, an existing non-empty error is kept, so the first reported problem
            // stays visible.
            if (control.Enabled == false)
            {
                errorProvider.SetError(control, String.Empty);
                return;
            }

            if (!String.IsNullOrEmpty(errorProvider.GetError(control)) && !overwrite)
                return;

            errorProvider.SetError(control, message);
        }

        // Set Error for an UI element with overwriting existing error message
        public static void SetError(ErrorProvider errorProvider, Control control, string message)
        {
            SetError(errorProvider, control, message, true);
        }

        public static string GetXml(string name)
        {
            // Maps '.' and '-' to '_' before the lookup, e.g. "a.b-c" → "a_b_c". GetObject returns
            // null for an unknown name, and the ToString call then throws NullReferenceException.
            return ResourceGen.ResourceManager.GetObject(name.Replace(".", "_").Replace("-", "_")).ToString();
        }

        public static bool IsValidIdentifier(string s)
        {
            // Follows the C# code provider's rules, so keywords such as "class" and strings
            // starting with a digit are rejected. A new provider is created on every call.
            return System.CodeDom.Compiler.CodeDomProvider.CreateProvider("C#").IsValidIdentifier(s);
        }

        public static string ConvertToIdentifier(string s)
        {
            // Spaces become underscores and letters become upper case, which also stops C#
            // keywords from matching, since those are lower case. If the result is still invalid,
            // every character that is not a letter, digit or '_' is stripped: "my-name 2" →
            // "MY-NAME_2" → "MYNAME_2". A string that stays invalid, such as one starting with a
            // digit, gives String.Empty.
            string s2 = s.Replace(" ", "_").ToUpper();

            if (IsValidIdentifier(s2))
                return s2;

            for (int i = 0; i < s2.Length; i++)
            {
                if (!Char.IsLetterOrDigit(s2[i]) && s2[i] != '_')
                {
                    // Replace removes every occurrence of that character at once, and i--
                    // re-examines the character that moved into position i.
                    s2 = s2.Replace(s2[i].ToString(), "");
                    i--;
                }
            }

            if (CyUtils.IsValidIdentifier(s2))
                return s2;

            return String.Empty;
        }

        // Converts dictionary to ordered dictionary
        public static System.Collections.Specialized.OrderedDictionary ConvertDictionaryToOrderedDict<T, U>(Dictionary<T, U> inputDict)
        {
            // Entries are added in the source dictionary's enumeration order, and a Dictionary
            // does not promise any particular order.
            System.Collections.Specialized.OrderedDictionary retDict = new System.Collections.Specialized.OrderedDictionary();
            foreach (var entry in inputDict)
            {
                retDict.Add(entry.Key, entry.Value);
            }

            return retDict;
        }

        public static void DisposeComboBoxDataSource(ComboBox cb)
        {
            // The combo is detached before its BindingSource is disposed, so the control no longer
            // points at a disposed source; a null combo or another data source type is left as it
            // is.
            if ((cb != null) && (cb.DataSource is BindingSource))
            {
                BindingSource bs = (cb.DataSource as BindingSource);
                cb.DataSource = null;
                bs.Dispose();
            }
        }

        // Get Item name along with item type as a string
        public static string GetItemNamePrefixStr(CyProfileTreeItem item)
        {
            // Returns "<DisplayName> <type label>: ". When the StringID matches none of the four
            // object types the label is empty, giving "<DisplayName> : ".
            return item.DisplayName + " " + GetItemTypeText(item) + ": ";
        }

        // Get string type for [profile, service, characteristic, descriptor]
        private static string GetItemTypeText(CyProfileTreeItem item)
        {
            string type = "";
            // The type comes from the item's StringID, not from its runtime class.
            CyEBleOblectType t = CyProfileData.GetBleObjectType(item.StringID);
            switch (t)
            {
                case CyEBleOblectType.PROFILE:
                    type = ResourceGen.TreeNodeLabelProfile;
                    break;
                case CyEBleOblectType.SERVICE:
                    type = ResourceGen.TreeNodeLabelService;
                    break;
                case CyEBleOblectType.CHARACTERISTIC:
                    type = ResourceGen.TreeNodeLabelCharacteristic;
                    break;
                case CyEBleOblectType.DESCRIPTOR:
                    type = ResourceGen.TreeNodeLabelDescriptor;
                    break;
            }
            return type;
        }

        public static string CreateDesignPersistantPath(ICyInstEdit_v1 instEdit, string filePath)
        {
            // Without an instance editor, filePath is returned unchanged; otherwise the editor's
            // CreateDesignPersistantPath result is returned.
            string ret = filePath;

            if (instEdit != null)
            {
                ret = instEdit.CreateDesignPersistantPath(filePath);
            }
    
            return ret;
        }

        #endregion
    }
}
